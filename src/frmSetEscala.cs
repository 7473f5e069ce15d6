/*
 * Dialog that sets how one group of an ixlefenPlot's current panel is scaled, either automatically
 * or between a typed minimum and maximum. On load it shows the group's present mode and bounds.
 * Aceptar writes the chosen mode and bounds back to the group, redraws with graficaPlot(true) and
 * closes, while Salir only closes. Each access goes through getPanel(getPanelActual()), so it acts
 * on whichever panel is current at that moment.
 */
using System;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.Drawing;
using System.Timers;

namespace CSampler_Pro {
    public class frmSetEscala : Form {
        public ixlefenPlot tp;
        /// <summary>
        /// Index of the group passed to getGrupoRenderable on every read and write.
        /// </summary>
        int nroGrupo;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton opcionAutomatica;
        private System.Windows.Forms.RadioButton opcionManual;
        private System.Windows.Forms.TextBox minimo;
        private System.Windows.Forms.TextBox maximo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button botonAceptar;
        private System.Windows.Forms.Button botonSalir;

        /// <summary>
        /// InitializeComponent runs before the plot is stored, and no handler that reads it fires
        /// during setup: only opcionAutomatica is checked there, and CheckedChanged is wired on
        /// opcionManual.
        /// </summary>
        public frmSetEscala(ixlefenPlot t, int g) {
            InitializeComponent();
            tp = t;
            nroGrupo = g;
        }

        private void botonSalir_Click(object sender, EventArgs e) {
            Close();
        }

        private void frmSetEscala_Load(object sender, EventArgs e) {
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            Top = (Screen.PrimaryScreen.WorkingArea.Height - Height) / 2;
            Left = (Screen.PrimaryScreen.WorkingArea.Width - Width) / 2;
            if (tp.getPanel(tp.getPanelActual()).getGrupoRenderable(nroGrupo).getEscalaAutomatica()) {
                opcionAutomatica.Checked = true;
                return;
            }
            // Because opcionAutomatica starts checked, this raises opcionManual_CheckedChanged,
            // which fills both boxes with unrounded bounds; the next two lines then overwrite them
            // with rounded text, so their order matters.
            opcionManual.Checked = true;
            // For example a minimum of 1.23456 with 2 decimal digits shows as 1.23; ToString uses
            // the current culture, as the later TryParse does.
            minimo.Text = Math.Round((double)tp.getPanel(tp.getPanelActual()).getGrupoRenderable(nroGrupo).getMinimoGrupo(), tp.getDigitosDecimales()).ToString();
            maximo.Text = Math.Round((double)tp.getPanel(tp.getPanelActual()).getGrupoRenderable(nroGrupo).getMaximoGrupo(), tp.getDigitosDecimales()).ToString();
        }

        private void botonAceptar_Click(object sender, EventArgs e) {
            if (opcionAutomatica.Checked) {
                tp.getPanel(tp.getPanelActual()).getGrupoRenderable(nroGrupo).setEscalaAutomatica(true);
                tp.getPanel(tp.getPanelActual()).getGrupoRenderable(nroGrupo).recalculaMaxMinGrupo();
            }
            if (opcionManual.Checked) {
                float min = 0;
                // An empty or unparsable box is refused and the dialog stays open, rather than
                // counting as zero. Parsing uses the current culture.
                bool minValido = float.TryParse(minimo.Text, out min);
                float max = 0;
                if (!float.TryParse(maximo.Text, out max) || !minValido) {
                    MessageBox.Show("Valor MINIMO o MAXIMO no válido...");
                    return;
                }
                // Equal bounds pass unchanged; min 10 and max 5 are reported and stored as min 5,
                // max 10.
                if (min > max) {
                    MessageBox.Show("Valor MINIMO mayor a valor MAXIMO, se invertirán los valores ingresados...");
                    float a = max;
                    max = min;
                    min = a;
                }
                tp.getPanel(tp.getPanelActual()).getGrupoRenderable(nroGrupo).setMinimoGrupo(min);
                tp.getPanel(tp.getPanelActual()).getGrupoRenderable(nroGrupo).setMaximoGrupo(max);
                tp.getPanel(tp.getPanelActual()).getGrupoRenderable(nroGrupo).setEscalaAutomatica(false);
            }
            // Reached after either option, so automatic and manual changes both redraw; failed
            // validation has already returned and skips this.
            tp.graficaPlot(true);
            // Close ends ShowDialog; a Dispose here leaves the other windows disabled under Mono.
            Close();
        }

        /// <summary>
        /// Also raised when the manual option is unchecked, refilling the boxes from the group's
        /// stored bounds, so typed values that were not accepted are lost.
        /// </summary>
        private void opcionManual_CheckedChanged(object sender, EventArgs e) {
            minimo.Text = tp.getPanel(tp.getPanelActual()).getGrupoRenderable(nroGrupo).getMinimoGrupo().ToString();
            maximo.Text = tp.getPanel(tp.getPanelActual()).getGrupoRenderable(nroGrupo).getMaximoGrupo().ToString();
        }

        private void minimo_KeyPress(object sender, KeyPressEventArgs e) {
            Utils.filterKeyDecimalNumber(sender, e);
        }

        private void minimo_Enter(object sender, EventArgs e) {
            minimo.SelectAll();
        }

        private void maximo_KeyPress(object sender, KeyPressEventArgs e) {
            Utils.filterKeyDecimalNumber(sender, e);
        }

        private void maximo_Enter(object sender, EventArgs e) {
            maximo.SelectAll();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.opcionAutomatica = new System.Windows.Forms.RadioButton();
            this.opcionManual = new System.Windows.Forms.RadioButton();
            this.minimo = new System.Windows.Forms.TextBox();
            this.maximo = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.botonAceptar = new System.Windows.Forms.Button();
            this.botonSalir = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.opcionAutomatica.AutoSize = true;
            this.opcionAutomatica.Checked = true;
            this.opcionAutomatica.Location = new System.Drawing.Point(23, 15);
            this.opcionAutomatica.Name = "opcionAutomatica";
            this.opcionAutomatica.Size = new System.Drawing.Size(113, 17);
            this.opcionAutomatica.TabIndex = 0;
            this.opcionAutomatica.TabStop = true;
            this.opcionAutomatica.Text = "Escala Automática";
            this.opcionAutomatica.UseVisualStyleBackColor = true;
            this.opcionManual.AutoSize = true;
            this.opcionManual.Location = new System.Drawing.Point(23, 48);
            this.opcionManual.Name = "opcionManual";
            this.opcionManual.Size = new System.Drawing.Size(98, 17);
            this.opcionManual.TabIndex = 1;
            this.opcionManual.Text = "Escala Manual:";
            this.opcionManual.UseVisualStyleBackColor = true;
            this.opcionManual.CheckedChanged += new System.EventHandler(this.opcionManual_CheckedChanged);
            this.minimo.Location = new System.Drawing.Point(112, 71);
            this.minimo.MaxLength = 50;
            this.minimo.Name = "minimo";
            this.minimo.Size = new System.Drawing.Size(102, 20);
            this.minimo.TabIndex = 2;
            this.minimo.Enter += new System.EventHandler(this.minimo_Enter);
            this.minimo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.minimo_KeyPress);
            this.maximo.Location = new System.Drawing.Point(112, 97);
            this.maximo.MaxLength = 50;
            this.maximo.Name = "maximo";
            this.maximo.Size = new System.Drawing.Size(102, 20);
            this.maximo.TabIndex = 3;
            this.maximo.Enter += new System.EventHandler(this.maximo_Enter);
            this.maximo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.maximo_KeyPress);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(61, 74);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Mínimo:";
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(61, 100);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Máximo:";
            this.botonAceptar.Location = new System.Drawing.Point(66, 145);
            this.botonAceptar.Name = "botonAceptar";
            this.botonAceptar.Size = new System.Drawing.Size(71, 23);
            this.botonAceptar.TabIndex = 4;
            this.botonAceptar.Text = "&Aceptar";
            this.botonAceptar.UseVisualStyleBackColor = true;
            this.botonAceptar.Click += new System.EventHandler(this.botonAceptar_Click);
            this.botonSalir.Location = new System.Drawing.Point(143, 145);
            this.botonSalir.Name = "botonSalir";
            this.botonSalir.Size = new System.Drawing.Size(71, 23);
            this.botonSalir.TabIndex = 5;
            this.botonSalir.Text = "&Salir";
            this.botonSalir.UseVisualStyleBackColor = true;
            this.botonSalir.Click += new System.EventHandler(this.botonSalir_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(284, 183);
            base.Controls.Add(this.botonAceptar);
            base.Controls.Add(this.botonSalir);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.maximo);
            base.Controls.Add(this.minimo);
            base.Controls.Add(this.opcionManual);
            base.Controls.Add(this.opcionAutomatica);
            base.Name = "frmSetEscala";
            this.Text = "Escala";
            base.Load += new System.EventHandler(this.frmSetEscala_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
