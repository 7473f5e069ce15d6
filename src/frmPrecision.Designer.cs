namespace CSampler_Pro
{
    partial class frmPrecision
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.opcionesPrecision = new System.Windows.Forms.ComboBox();
            this.botonSalir = new System.Windows.Forms.Button();
            this.botonAceptar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Precisión:";
            // 
            // opcionesPrecision
            // 
            this.opcionesPrecision.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.opcionesPrecision.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionesPrecision.FormattingEnabled = true;
            this.opcionesPrecision.Location = new System.Drawing.Point(71, 7);
            this.opcionesPrecision.Name = "opcionesPrecision";
            this.opcionesPrecision.Size = new System.Drawing.Size(139, 21);
            this.opcionesPrecision.TabIndex = 0;
            // 
            // botonSalir
            // 
            this.botonSalir.Location = new System.Drawing.Point(118, 53);
            this.botonSalir.Name = "botonSalir";
            this.botonSalir.Size = new System.Drawing.Size(71, 23);
            this.botonSalir.TabIndex = 2;
            this.botonSalir.Text = "&Salir";
            this.botonSalir.UseVisualStyleBackColor = true;
            this.botonSalir.Click += new System.EventHandler(this.botonSalir_Click);
            // 
            // botonAceptar
            // 
            this.botonAceptar.Location = new System.Drawing.Point(41, 53);
            this.botonAceptar.Name = "botonAceptar";
            this.botonAceptar.Size = new System.Drawing.Size(71, 23);
            this.botonAceptar.TabIndex = 1;
            this.botonAceptar.Text = "&Aceptar";
            this.botonAceptar.UseVisualStyleBackColor = true;
            this.botonAceptar.Click += new System.EventHandler(this.botonAceptar_Click);
            // 
            // frmPrecision
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(227, 81);
            this.Controls.Add(this.botonAceptar);
            this.Controls.Add(this.botonSalir);
            this.Controls.Add(this.opcionesPrecision);
            this.Controls.Add(this.label1);
            this.Name = "frmPrecision";
            this.Text = "Precisión Numérica";
            this.Load += new System.EventHandler(this.frmPrecision_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox opcionesPrecision;
        private System.Windows.Forms.Button botonSalir;
        private System.Windows.Forms.Button botonAceptar;

    }
}
