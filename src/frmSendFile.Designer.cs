namespace CSampler_Pro
{
    partial class frmSendFile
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
            this.label1 = new System.Windows.Forms.Label();
            this.listaArchivosCargados = new System.Windows.Forms.ListView();
            this.opcionInluirCapturaPantalla = new System.Windows.Forms.CheckBox();
            this.opcionComprimir = new System.Windows.Forms.CheckBox();
            this.botonSalir = new System.Windows.Forms.Button();
            this.botonCopiarA = new System.Windows.Forms.Button();
            this.botonEnviarEmail = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(315, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Archivos Cargados";
            // 
            // listaArchivosCargados
            // 
            this.listaArchivosCargados.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listaArchivosCargados.FullRowSelect = true;
            this.listaArchivosCargados.Location = new System.Drawing.Point(12, 25);
            this.listaArchivosCargados.Name = "listaArchivosCargados";
            this.listaArchivosCargados.Size = new System.Drawing.Size(689, 275);
            this.listaArchivosCargados.TabIndex = 0;
            this.listaArchivosCargados.UseCompatibleStateImageBehavior = false;
            // 
            // opcionInluirCapturaPantalla
            // 
            this.opcionInluirCapturaPantalla.AutoSize = true;
            this.opcionInluirCapturaPantalla.Location = new System.Drawing.Point(16, 312);
            this.opcionInluirCapturaPantalla.Name = "opcionInluirCapturaPantalla";
            this.opcionInluirCapturaPantalla.Size = new System.Drawing.Size(151, 17);
            this.opcionInluirCapturaPantalla.TabIndex = 1;
            this.opcionInluirCapturaPantalla.Text = "Incluir captura de pantalla.";
            this.opcionInluirCapturaPantalla.UseVisualStyleBackColor = true;
            // 
            // opcionComprimir
            // 
            this.opcionComprimir.AutoSize = true;
            this.opcionComprimir.Location = new System.Drawing.Point(16, 335);
            this.opcionComprimir.Name = "opcionComprimir";
            this.opcionComprimir.Size = new System.Drawing.Size(118, 17);
            this.opcionComprimir.TabIndex = 2;
            this.opcionComprimir.Text = "Comprimir Archivos.";
            this.opcionComprimir.UseVisualStyleBackColor = true;
            // 
            // botonSalir
            // 
            this.botonSalir.Location = new System.Drawing.Point(408, 378);
            this.botonSalir.Name = "botonSalir";
            this.botonSalir.Size = new System.Drawing.Size(71, 23);
            this.botonSalir.TabIndex = 5;
            this.botonSalir.Text = "&Salir";
            this.botonSalir.UseVisualStyleBackColor = true;
            this.botonSalir.Click += new System.EventHandler(this.botonSalir_Click);
            // 
            // botonCopiarA
            // 
            this.botonCopiarA.Location = new System.Drawing.Point(331, 378);
            this.botonCopiarA.Name = "botonCopiarA";
            this.botonCopiarA.Size = new System.Drawing.Size(71, 23);
            this.botonCopiarA.TabIndex = 4;
            this.botonCopiarA.Text = "&Copiar a";
            this.botonCopiarA.UseVisualStyleBackColor = true;
            this.botonCopiarA.Click += new System.EventHandler(this.botonCopiarA_Click);
            // 
            // botonEnviarEmail
            // 
            this.botonEnviarEmail.Location = new System.Drawing.Point(236, 378);
            this.botonEnviarEmail.Name = "botonEnviarEmail";
            this.botonEnviarEmail.Size = new System.Drawing.Size(89, 23);
            this.botonEnviarEmail.TabIndex = 3;
            this.botonEnviarEmail.Text = "Enviar &Email";
            this.botonEnviarEmail.UseVisualStyleBackColor = true;
            this.botonEnviarEmail.Click += new System.EventHandler(this.botonEnviarEmail_Click);
            // 
            // frmSendFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(713, 404);
            this.Controls.Add(this.botonEnviarEmail);
            this.Controls.Add(this.botonCopiarA);
            this.Controls.Add(this.botonSalir);
            this.Controls.Add(this.opcionComprimir);
            this.Controls.Add(this.opcionInluirCapturaPantalla);
            this.Controls.Add(this.listaArchivosCargados);
            this.Controls.Add(this.label1);
            this.Name = "frmSendFile";
            this.Text = "Enviar Archivos";
            this.Load += new System.EventHandler(this.frmSendFile_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView listaArchivosCargados;
        private System.Windows.Forms.CheckBox opcionInluirCapturaPantalla;
        private System.Windows.Forms.CheckBox opcionComprimir;
        private System.Windows.Forms.Button botonSalir;
        private System.Windows.Forms.Button botonCopiarA;
        private System.Windows.Forms.Button botonEnviarEmail;
    }
}
