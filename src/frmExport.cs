/*
 * Lets the user pick physical channels of the master recording, a sample rate and a target file,
 * then writes them to CSV. Load fills canales and the checklist in step from the master. Exportar
 * checks that a channel and a file were given, chooses the recording to export, and maps the
 * checked items to that recording's channels by ID. It then calls DataExportImport.ExportAdqCSV
 * and reports success or the exception in a message box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace CSampler_Pro
{
    /// <summary>
    /// Exports chosen channels of the master recording to a CSV file through
    /// DataExportImport.ExportAdqCSV, at a rate of 1 to 1000 Hz, with or without a time column.
    /// </summary>
    public class frmExport : Form
    {
        private ixlefenPlot tp;
        // Channels shown in listaCanales, in the same order as its items.
        private List<Canal> canales = new List<Canal>();

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckedListBox listaCanales;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown muestreoHz;
        private System.Windows.Forms.CheckBox opcionTiempo;
        private System.Windows.Forms.CheckBox opcionArchivoCompleto;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox archivo;
        private System.Windows.Forms.Button botonArchivo;
        private System.Windows.Forms.Button botonExportar;
        private System.Windows.Forms.Button botonSalir;

        public frmExport(ixlefenPlot tp)
        {
            InitializeComponent();
            this.tp = tp;
        }

        private void frmExport_Load(object sender, EventArgs e)
        {
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            Top = (Screen.PrimaryScreen.WorkingArea.Height - Height) / 2;
            Left = (Screen.PrimaryScreen.WorkingArea.Width - Width) / 2;

            // Calculated channels are left out: their own samples are not the values they plot.
            Muestreo master = tp.getMuestreo(tp.getIndiceMuestreoMaster());
            for (int c = 0; c < master.getCantCanales(); c++)
            {
                if (master.getCanal(c).getEsCanalFisico())
                {
                    canales.Add(master.getCanal(c));
                    listaCanales.Items.Add(master.getCanal(c).getNombre() + " (" + master.getCanal(c).getUnidad() + ")");
                }
            }
            // Left empty so the user has to choose or type a target before Exportar will run.
            archivo.Text = "";
        }

        private void botonArchivo_Click(object sender, EventArgs e)
        {
            string archivoPla = tp.getMuestreo(tp.getIndiceMuestreoMaster()).getArchivoPla();
            SaveFileDialog dlg = new SaveFileDialog();
            // The dialog opens beside the master's .pla file with the same base name, so a
            // recording "ensayo.pla" suggests "ensayo.csv".
            dlg.InitialDirectory = Path.GetDirectoryName(archivoPla);
            dlg.Title = "Especifique el nombre del Archivo";
            dlg.Filter = "Archivo CSV|*.csv";
            dlg.FilterIndex = 1;
            dlg.DefaultExt = "csv";
            dlg.OverwritePrompt = true;
            dlg.FileName = Path.GetFileNameWithoutExtension(archivoPla) + ".csv";
            if (dlg.ShowDialog() != DialogResult.Cancel)
            {
                archivo.Text = dlg.FileName;
            }
        }

        private void botonExportar_Click(object sender, EventArgs e)
        {
            if (listaCanales.CheckedIndices.Count == 0)
            {
                MessageBox.Show("Debe seleccionar al menos un canal.", "Exportar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Trim makes a name made only of spaces count as missing.
            if (archivo.Text.Trim() == "")
            {
                MessageBox.Show("Debe indicar el archivo a generar.", "Exportar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // ExportAdqCSV does not read full_file: the whole file is the master's whole-session
            // entry (lap 0 of the same recording), otherwise the master is exported as it stands.
            Muestreo muestreo = tp.getMuestreo(tp.getIndiceMuestreoMaster());
            if (opcionArchivoCompleto.Checked)
            {
                // The first lap-0 entry with the same .pla path wins; if none is loaded, the
                // master itself is exported.
                for (int i = 0; i < tp.getCantMuestreos(); i++)
                {
                    if (tp.getMuestreo(i).getArchivoPla() == muestreo.getArchivoPla() && tp.getMuestreo(i).getNroVuelta() == 0)
                    {
                        muestreo = tp.getMuestreo(i);
                        break;
                    }
                }
            }

            // The checked channels are taken from that recording by ID.
            List<Canal> elegidos = new List<Canal>();
            foreach (int indice in listaCanales.CheckedIndices)
            {
                // The index is looked up again because the chosen recording may not be the one
                // listaCanales was built from; a channel that recording lacks (-1) is left out.
                int c = muestreo.getIndiceDeCanal(canales[indice].getID());
                if (c != -1)
                {
                    elegidos.Add(muestreo.getCanal(c));
                }
            }

            // The control keeps the rate between 1 and 1000, so the cast to uint cannot overflow;
            // it starts at 10 Hz with the time column on.
            DataExportImport.ExportOptions opciones = new DataExportImport.ExportOptions
            {
                sampling = (uint)muestreoHz.Value,
                time = opcionTiempo.Checked,
                full_file = opcionArchivoCompleto.Checked
            };

            try
            {
                // The wait cursor is put back on both paths; on failure the form stays open, so
                // the user can change the options and try again.
                Cursor.Current = Cursors.WaitCursor;
                DataExportImport.ExportAdqCSV(archivo.Text, muestreo, elegidos, opciones);
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Exportación finalizada: " + archivo.Text, "Exportar", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("No se pudo exportar el archivo: " + ex.Message, "Exportar", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void botonSalir_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds the controls and attaches the handlers; frmExport_Load is attached here, so
        /// canales is filled when the form loads, after the constructor has set tp.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.listaCanales = new System.Windows.Forms.CheckedListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.muestreoHz = new System.Windows.Forms.NumericUpDown();
            this.opcionTiempo = new System.Windows.Forms.CheckBox();
            this.opcionArchivoCompleto = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.archivo = new System.Windows.Forms.TextBox();
            this.botonArchivo = new System.Windows.Forms.Button();
            this.botonExportar = new System.Windows.Forms.Button();
            this.botonSalir = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.muestreoHz)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Canales:";
            this.listaCanales.CheckOnClick = true;
            this.listaCanales.FormattingEnabled = true;
            this.listaCanales.Location = new System.Drawing.Point(15, 25);
            this.listaCanales.Name = "listaCanales";
            this.listaCanales.Size = new System.Drawing.Size(220, 214);
            this.listaCanales.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(250, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Muestreo (Hz):";
            this.muestreoHz.Location = new System.Drawing.Point(334, 25);
            this.muestreoHz.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.muestreoHz.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.muestreoHz.Name = "muestreoHz";
            this.muestreoHz.Size = new System.Drawing.Size(70, 20);
            this.muestreoHz.TabIndex = 3;
            this.muestreoHz.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.opcionTiempo.AutoSize = true;
            this.opcionTiempo.Checked = true;
            this.opcionTiempo.Location = new System.Drawing.Point(253, 58);
            this.opcionTiempo.Name = "opcionTiempo";
            this.opcionTiempo.Size = new System.Drawing.Size(137, 17);
            this.opcionTiempo.TabIndex = 4;
            this.opcionTiempo.Text = "Incluir columna de tiempo";
            this.opcionTiempo.UseVisualStyleBackColor = true;
            this.opcionArchivoCompleto.AutoSize = true;
            this.opcionArchivoCompleto.Location = new System.Drawing.Point(253, 84);
            this.opcionArchivoCompleto.Name = "opcionArchivoCompleto";
            this.opcionArchivoCompleto.Size = new System.Drawing.Size(106, 17);
            this.opcionArchivoCompleto.TabIndex = 5;
            this.opcionArchivoCompleto.Text = "Archivo completo";
            this.opcionArchivoCompleto.UseVisualStyleBackColor = true;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 252);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Archivo:";
            this.archivo.Location = new System.Drawing.Point(64, 249);
            this.archivo.Name = "archivo";
            this.archivo.Size = new System.Drawing.Size(300, 20);
            this.archivo.TabIndex = 7;
            this.botonArchivo.Location = new System.Drawing.Point(370, 247);
            this.botonArchivo.Name = "botonArchivo";
            this.botonArchivo.Size = new System.Drawing.Size(34, 23);
            this.botonArchivo.TabIndex = 8;
            this.botonArchivo.Text = "...";
            this.botonArchivo.UseVisualStyleBackColor = true;
            this.botonArchivo.Click += new System.EventHandler(this.botonArchivo_Click);
            this.botonExportar.Location = new System.Drawing.Point(250, 284);
            this.botonExportar.Name = "botonExportar";
            this.botonExportar.Size = new System.Drawing.Size(75, 23);
            this.botonExportar.TabIndex = 9;
            this.botonExportar.Text = "&Exportar";
            this.botonExportar.UseVisualStyleBackColor = true;
            this.botonExportar.Click += new System.EventHandler(this.botonExportar_Click);
            this.botonSalir.Location = new System.Drawing.Point(329, 284);
            this.botonSalir.Name = "botonSalir";
            this.botonSalir.Size = new System.Drawing.Size(75, 23);
            this.botonSalir.TabIndex = 10;
            this.botonSalir.Text = "&Salir";
            this.botonSalir.UseVisualStyleBackColor = true;
            this.botonSalir.Click += new System.EventHandler(this.botonSalir_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 320);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listaCanales);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.muestreoHz);
            this.Controls.Add(this.opcionTiempo);
            this.Controls.Add(this.opcionArchivoCompleto);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.archivo);
            this.Controls.Add(this.botonArchivo);
            this.Controls.Add(this.botonExportar);
            this.Controls.Add(this.botonSalir);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExport";
            this.Text = "Exportar a CSV";
            this.Load += new System.EventHandler(this.frmExport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.muestreoHz)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
