namespace CSampler_Pro
{
    partial class frmSelectArchivoDesplazar
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listaArchivos = new System.Windows.Forms.ListView();
            this.botonSalir = new System.Windows.Forms.Button();
            this.botonAceptar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listaArchivos
            // 
            this.listaArchivos.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listaArchivos.Location = new System.Drawing.Point(12, 12);
            this.listaArchivos.Name = "listaArchivos";
            this.listaArchivos.Size = new System.Drawing.Size(509, 277);
            this.listaArchivos.TabIndex = 0;
            this.listaArchivos.UseCompatibleStateImageBehavior = false;
            // 
            // botonSalir
            // 
            this.botonSalir.Location = new System.Drawing.Point(280, 295);
            this.botonSalir.Name = "botonSalir";
            this.botonSalir.Size = new System.Drawing.Size(71, 23);
            this.botonSalir.TabIndex = 2;
            this.botonSalir.Text = "&Salir";
            this.botonSalir.UseVisualStyleBackColor = true;
            this.botonSalir.Click += new System.EventHandler(this.botonSalir_Click);
            // 
            // botonAceptar
            // 
            this.botonAceptar.Location = new System.Drawing.Point(203, 295);
            this.botonAceptar.Name = "botonAceptar";
            this.botonAceptar.Size = new System.Drawing.Size(71, 23);
            this.botonAceptar.TabIndex = 1;
            this.botonAceptar.Text = "&Aceptar";
            this.botonAceptar.UseVisualStyleBackColor = true;
            this.botonAceptar.Click += new System.EventHandler(this.botonAceptar_Click);
            // 
            // frmSelectArchivoDesplazar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(533, 321);
            this.Controls.Add(this.botonAceptar);
            this.Controls.Add(this.botonSalir);
            this.Controls.Add(this.listaArchivos);
            this.Name = "frmSelectArchivoDesplazar";
            this.Text = "Archivos a Desplazar";
            this.Load += new System.EventHandler(this.frmSelectArchivoDesplazar_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listaArchivos;
        private System.Windows.Forms.Button botonSalir;
        private System.Windows.Forms.Button botonAceptar;
    }
}
