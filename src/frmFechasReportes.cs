/*
 * Lets the user pick the reports' date range. The pickers start from tp's current range. Accepting
 * a valid range writes both ends back to tp and closes with OK, and cancelling closes without
 * touching tp.
 */
using System;
using System.Windows.Forms;

namespace CSampler_Pro
{
    /// <summary>
    /// Dialog that chooses the date range of the reports. It starts from the range held by tp and
    /// sets it only through botonAceptar; a start after the end is not accepted.
    /// </summary>
    public class frmFechasReportes : Form
    {
        private ixlefenPlot tp;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker fechaDesde;
        private System.Windows.Forms.DateTimePicker fechaHasta;
        private System.Windows.Forms.Button botonAceptar;
        private System.Windows.Forms.Button botonCancelar;

        public frmFechasReportes(ixlefenPlot tp)
        {
            InitializeComponent();
            this.tp = tp;

            fechaDesde.Value = tp.getFechaDesdeReportes();
            fechaHasta.Value = tp.getFechaHastaReportes();
        }

        private void botonAceptar_Click(object sender, EventArgs e)
        {
            // Only the days count: the range runs from the start of the first day to the end of
            // the last one.
            if (fechaDesde.Value.Date > fechaHasta.Value.Date)
            {
                MessageBox.Show("La fecha desde es posterior a la fecha hasta...");
                return;
            }

            tp.setFechaDesdeReportes(fechaDesde.Value.Date);
            // The end becomes the last tick of the chosen day, so the whole last day is in range:
            // picking day 5 gives day 6 at midnight minus one tick, which is day 5 at
            // 23:59:59.9999999.
            tp.setFechaHastaReportes(fechaHasta.Value.Date.AddDays(1).AddTicks(-1));

            DialogResult = DialogResult.OK;
            Close();
        }

        private void botonCancelar_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// AcceptButton and CancelButton tie Enter and Esc to the two button handlers, so both keys
        /// go through the same checks as a click.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.fechaDesde = new System.Windows.Forms.DateTimePicker();
            this.fechaHasta = new System.Windows.Forms.DateTimePicker();
            this.botonAceptar = new System.Windows.Forms.Button();
            this.botonCancelar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Text = "Desde:";
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 50);
            this.label2.Text = "Hasta:";
            //
            // fechaDesde
            //
            this.fechaDesde.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.fechaDesde.Location = new System.Drawing.Point(70, 14);
            this.fechaDesde.Size = new System.Drawing.Size(150, 20);
            //
            // fechaHasta
            //
            this.fechaHasta.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.fechaHasta.Location = new System.Drawing.Point(70, 46);
            this.fechaHasta.Size = new System.Drawing.Size(150, 20);
            //
            // botonAceptar
            //
            this.botonAceptar.Location = new System.Drawing.Point(40, 84);
            this.botonAceptar.Size = new System.Drawing.Size(80, 26);
            this.botonAceptar.Text = "Aceptar";
            this.botonAceptar.Click += new System.EventHandler(this.botonAceptar_Click);
            //
            // botonCancelar
            //
            this.botonCancelar.Location = new System.Drawing.Point(130, 84);
            this.botonCancelar.Size = new System.Drawing.Size(80, 26);
            this.botonCancelar.Text = "Cancelar";
            this.botonCancelar.Click += new System.EventHandler(this.botonCancelar_Click);
            //
            // frmFechasReportes
            //
            this.AcceptButton = this.botonAceptar;
            this.CancelButton = this.botonCancelar;
            this.ClientSize = new System.Drawing.Size(240, 124);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.fechaDesde);
            this.Controls.Add(this.fechaHasta);
            this.Controls.Add(this.botonAceptar);
            this.Controls.Add(this.botonCancelar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fechas del Reporte";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
