/*
 * A modal dialog that shows read-only figures for one channel and lets the user change that
 * channel's line color and decimal digits on the plot object. On Load it fills the information
 * labels from the channel and seeds the color swatch and spinner from the plot's current
 * per-channel settings. Picking a color only updates a local field. Nothing is written to the plot
 * until OK, which saves both settings and redraws; Cancel just closes.
 */
using System;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public class frmPropiedadesCanal : Form
    {
        private readonly Canal   _canal;
        private readonly ixlefenPlot _tp;

        /// <summary>
        /// Pending color, kept between picks and written to the plot only in btnOK_Click.
        /// </summary>
        private System.Drawing.Color _colorSeleccionado;

        private System.ComponentModel.IContainer components;
        private GroupBox grpInformacion;
        private GroupBox grpConfiguracion;
        private Label lblNombre;
        private Label lblNombreVal;
        private Label lblID;
        private Label lblIDVal;
        private Label lblUnidad;
        private Label lblUnidadVal;
        private Label lblHz;
        private Label lblHzVal;
        private Label lblMuestras;
        private Label lblMuestrasVal;
        private Label lblMinimo;
        private Label lblMinimoVal;
        private Label lblMaximo;
        private Label lblMaximoVal;
        private Label lblMedia;
        private Label lblMediaVal;
        private Label lblArchivo;
        private Label lblArchivoVal;
        private Label lblColor;
        private Button btnColor;
        private Label lblDecimales;
        private NumericUpDown spinDecimales;
        private Button btnOK;
        private Button btnCancelar;

        /// <summary>
        /// Only stores the references; the channel and plot are not read until the Load event.
        /// </summary>
        public frmPropiedadesCanal(Canal canal, ixlefenPlot tp)
        {
            InitializeComponent();
            _canal = canal;
            _tp    = tp;
        }

        private void frmPropiedadesCanal_Load(object sender, EventArgs e)
        {
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            poblarInformacion();
            inicializarConfiguracion();
        }

        // ===========================
        // Información (read-only)
        // ===========================
        private void poblarInformacion()
        {
            lblNombreVal.Text    = _canal.getNombre();
            lblIDVal.Text        = _canal.getID();
            lblUnidadVal.Text    = _canal.getUnidad();
            lblHzVal.Text        = _canal.getMuestrasPorSeg().ToString() + " Hz";
            lblMuestrasVal.Text  = _canal.getCantMuestras().ToString();
            // G6 keeps at most six significant digits, e.g. 3.14159265 shows as 3.14159.
            lblMinimoVal.Text    = _canal.getMinimo().ToString("G6");
            lblMaximoVal.Text    = _canal.getMaximo().ToString("G6");
            lblMediaVal.Text     = _canal.getMedia().ToString("G6");
            // Shows just the file name of the stored path, dropping its folders.
            lblArchivoVal.Text   = System.IO.Path.GetFileName(_canal.getArchivoPla());
        }

        // ===========================
        // Configuración
        // ===========================
        private void inicializarConfiguracion()
        {
            _colorSeleccionado = _tp.getColorParaCanal(_canal.getID());
            btnColor.BackColor = _colorSeleccionado;

            // NumericUpDown throws if this value falls outside the 0 to 10 range set in
            // InitializeComponent.
            spinDecimales.Value = _tp.getDecimalesParaCanal(_canal.getID());
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = _colorSeleccionado;
                // If the dialog is cancelled, the previous color and swatch are kept.
                if (cd.ShowDialog() == DialogResult.OK)
                {
                    _colorSeleccionado = cd.Color;
                    btnColor.BackColor = _colorSeleccionado;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string canalID = _canal.getID();

            _tp.setColorParaCanal(canalID, _colorSeleccionado);

            int decimales = (int)spinDecimales.Value;
            // Digits equal to the plot's global value are passed as null rather than as a number;
            // e.g. with a global value of 3, choosing 3 passes null and choosing 4 passes 4.
            if (decimales == _tp.getDigitosDecimales())
                _tp.setDecimalesParaCanal(canalID, null);
            else
                _tp.setDecimalesParaCanal(canalID, decimales);

            // Redraws after both settings are stored, so the plot shows the new color and digits
            // together.
            _tp.graficaPlot(true);

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rows sit at y = filaInicial + altoFila * n, so the last row (n = 8) lands at 20 + 22 * 8
        /// = 196, inside the 218-high group. AcceptButton and CancelButton tie Enter and Esc to OK
        /// and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpInformacion = new GroupBox();
            this.grpConfiguracion = new GroupBox();
            this.lblNombre = new Label();
            this.lblNombreVal = new Label();
            this.lblID = new Label();
            this.lblIDVal = new Label();
            this.lblUnidad = new Label();
            this.lblUnidadVal = new Label();
            this.lblHz = new Label();
            this.lblHzVal = new Label();
            this.lblMuestras = new Label();
            this.lblMuestrasVal = new Label();
            this.lblMinimo = new Label();
            this.lblMinimoVal = new Label();
            this.lblMaximo = new Label();
            this.lblMaximoVal = new Label();
            this.lblMedia = new Label();
            this.lblMediaVal = new Label();
            this.lblArchivo = new Label();
            this.lblArchivoVal = new Label();
            this.lblColor = new Label();
            this.btnColor = new Button();
            this.lblDecimales = new Label();
            this.spinDecimales = new NumericUpDown();
            this.btnOK = new Button();
            this.btnCancelar = new Button();
            this.grpInformacion.SuspendLayout();
            this.grpConfiguracion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinDecimales)).BeginInit();
            this.SuspendLayout();

            // grpInformacion
            this.grpInformacion.Location = new System.Drawing.Point(8, 8);
            this.grpInformacion.Name = "grpInformacion";
            this.grpInformacion.Size = new System.Drawing.Size(364, 218);
            this.grpInformacion.TabStop = false;
            this.grpInformacion.Text = "Información";

            int colEtiqueta = 10;
            int colValor    = 120;
            int filaInicial = 20;
            int altoFila    = 22;

            this.lblNombre.AutoSize = true;
            this.lblNombre.Location = new System.Drawing.Point(colEtiqueta, filaInicial);
            this.lblNombre.Text = "Nombre:";
            this.lblNombreVal.AutoSize = true;
            this.lblNombreVal.Location = new System.Drawing.Point(colValor, filaInicial);
            this.lblNombreVal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);

            this.lblID.AutoSize = true;
            this.lblID.Location = new System.Drawing.Point(colEtiqueta, filaInicial + altoFila);
            this.lblID.Text = "ID:";
            this.lblIDVal.AutoSize = true;
            this.lblIDVal.Location = new System.Drawing.Point(colValor, filaInicial + altoFila);

            this.lblUnidad.AutoSize = true;
            this.lblUnidad.Location = new System.Drawing.Point(colEtiqueta, filaInicial + altoFila * 2);
            this.lblUnidad.Text = "Unidad:";
            this.lblUnidadVal.AutoSize = true;
            this.lblUnidadVal.Location = new System.Drawing.Point(colValor, filaInicial + altoFila * 2);

            this.lblHz.AutoSize = true;
            this.lblHz.Location = new System.Drawing.Point(colEtiqueta, filaInicial + altoFila * 3);
            this.lblHz.Text = "Sample Rate:";
            this.lblHzVal.AutoSize = true;
            this.lblHzVal.Location = new System.Drawing.Point(colValor, filaInicial + altoFila * 3);

            this.lblMuestras.AutoSize = true;
            this.lblMuestras.Location = new System.Drawing.Point(colEtiqueta, filaInicial + altoFila * 4);
            this.lblMuestras.Text = "Muestras:";
            this.lblMuestrasVal.AutoSize = true;
            this.lblMuestrasVal.Location = new System.Drawing.Point(colValor, filaInicial + altoFila * 4);

            this.lblMinimo.AutoSize = true;
            this.lblMinimo.Location = new System.Drawing.Point(colEtiqueta, filaInicial + altoFila * 5);
            this.lblMinimo.Text = "Mínimo:";
            this.lblMinimoVal.AutoSize = true;
            this.lblMinimoVal.Location = new System.Drawing.Point(colValor, filaInicial + altoFila * 5);

            this.lblMaximo.AutoSize = true;
            this.lblMaximo.Location = new System.Drawing.Point(colEtiqueta, filaInicial + altoFila * 6);
            this.lblMaximo.Text = "Máximo:";
            this.lblMaximoVal.AutoSize = true;
            this.lblMaximoVal.Location = new System.Drawing.Point(colValor, filaInicial + altoFila * 6);

            this.lblMedia.AutoSize = true;
            this.lblMedia.Location = new System.Drawing.Point(colEtiqueta, filaInicial + altoFila * 7);
            this.lblMedia.Text = "Media:";
            this.lblMediaVal.AutoSize = true;
            this.lblMediaVal.Location = new System.Drawing.Point(colValor, filaInicial + altoFila * 7);

            this.lblArchivo.AutoSize = true;
            this.lblArchivo.Location = new System.Drawing.Point(colEtiqueta, filaInicial + altoFila * 8);
            this.lblArchivo.Text = "Archivo:";
            this.lblArchivoVal.AutoSize = true;
            this.lblArchivoVal.Location = new System.Drawing.Point(colValor, filaInicial + altoFila * 8);
            this.lblArchivoVal.MaximumSize = new System.Drawing.Size(230, 0);

            this.grpInformacion.Controls.AddRange(new Control[] {
                this.lblNombre, this.lblNombreVal,
                this.lblID, this.lblIDVal,
                this.lblUnidad, this.lblUnidadVal,
                this.lblHz, this.lblHzVal,
                this.lblMuestras, this.lblMuestrasVal,
                this.lblMinimo, this.lblMinimoVal,
                this.lblMaximo, this.lblMaximoVal,
                this.lblMedia, this.lblMediaVal,
                this.lblArchivo, this.lblArchivoVal });

            // grpConfiguracion
            this.grpConfiguracion.Location = new System.Drawing.Point(8, 234);
            this.grpConfiguracion.Name = "grpConfiguracion";
            this.grpConfiguracion.Size = new System.Drawing.Size(364, 110);
            this.grpConfiguracion.TabStop = false;
            this.grpConfiguracion.Text = "Configuración";

            this.lblColor.AutoSize = true;
            this.lblColor.Location = new System.Drawing.Point(colEtiqueta, 24);
            this.lblColor.Text = "Color de línea:";

            this.btnColor.FlatStyle = FlatStyle.Flat;
            this.btnColor.Location = new System.Drawing.Point(colValor, 20);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(22, 22);
            this.btnColor.TabIndex = 0;
            this.btnColor.UseVisualStyleBackColor = false;
            this.btnColor.Click += new EventHandler(this.btnColor_Click);

            this.lblDecimales.AutoSize = true;
            this.lblDecimales.Location = new System.Drawing.Point(colEtiqueta, 56);
            this.lblDecimales.Text = "Dígitos Decimales:";

            this.spinDecimales.Location = new System.Drawing.Point(colValor, 53);
            this.spinDecimales.Maximum = 10M;
            this.spinDecimales.Minimum = 0M;
            this.spinDecimales.Name = "spinDecimales";
            this.spinDecimales.Size = new System.Drawing.Size(50, 20);
            this.spinDecimales.TabIndex = 1;

            this.btnOK.Location = new System.Drawing.Point(198, 80);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancelar.Location = new System.Drawing.Point(279, 80);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(75, 23);
            this.btnCancelar.TabIndex = 4;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.Click += new EventHandler(this.btnCancelar_Click);

            this.grpConfiguracion.Controls.AddRange(new Control[] {
                this.lblColor, this.btnColor,
                this.lblDecimales, this.spinDecimales,
                this.btnOK, this.btnCancelar });

            // frmPropiedadesCanal
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancelar;
            this.ClientSize = new System.Drawing.Size(380, 352);
            this.Controls.AddRange(new Control[] { this.grpInformacion, this.grpConfiguracion });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPropiedadesCanal";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Propiedades del Canal";
            this.Load += new EventHandler(this.frmPropiedadesCanal_Load);

            this.grpInformacion.ResumeLayout(false);
            this.grpInformacion.PerformLayout();
            this.grpConfiguracion.ResumeLayout(false);
            this.grpConfiguracion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinDecimales)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
