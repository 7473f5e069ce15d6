using System;
using System.Windows.Forms;

namespace CSampler_Pro
{
    /// <summary>
    /// Small "please wait" window shown while files are zipped or copied. Setting cerrarAhora
    /// closes it at the next tick of its timer, so a caller may set it and return without Close.
    /// </summary>
    public class frmEspera : Form
    {
        public bool cerrarAhora;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label mensaje;
        private System.Windows.Forms.Timer timerCerrar;

        public frmEspera()
        {
            InitializeComponent();
        }

        public void setMensaje(string mensaje)
        {
            this.mensaje.Text = mensaje;
        }

        private void timerCerrar_Tick(object sender, EventArgs e)
        {
            // Close is tried on every tick, since it does nothing while a message box keeps this
            // window disabled; closing disposes the timer.
            if (cerrarAhora)
                Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mensaje = new System.Windows.Forms.Label();
            this.timerCerrar = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            //
            // mensaje
            //
            this.mensaje.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mensaje.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.mensaje.Text = "Espere por favor...";
            this.mensaje.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // timerCerrar
            //
            this.timerCerrar.Enabled = true;
            this.timerCerrar.Interval = 100;
            this.timerCerrar.Tick += new System.EventHandler(this.timerCerrar_Tick);
            //
            // frmEspera
            //
            this.ClientSize = new System.Drawing.Size(300, 70);
            this.Controls.Add(this.mensaje);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Espere...";
            this.ResumeLayout(false);
        }
    }
}
