namespace CSampler_Pro
{
    partial class frmListaCanales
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
            this.botonSalir = new System.Windows.Forms.Button();
            this.buscar = new System.Windows.Forms.TextBox();
            this.listadoCanales = new System.Windows.Forms.ListView();
            this.labelCanalesDisponibles = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // botonSalir
            // 
            this.botonSalir.Location = new System.Drawing.Point(146, 468);
            this.botonSalir.Name = "botonSalir";
            this.botonSalir.Size = new System.Drawing.Size(71, 23);
            this.botonSalir.TabIndex = 3;
            this.botonSalir.Text = "&Salir";
            this.botonSalir.UseVisualStyleBackColor = true;
            this.botonSalir.Click += new System.EventHandler(this.botonSalir_Click);
            // 
            // buscar
            // 
            this.buscar.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buscar.Location = new System.Drawing.Point(12, 31);
            this.buscar.Name = "buscar";
            this.buscar.Size = new System.Drawing.Size(205, 21);
            this.buscar.TabIndex = 0;
            this.buscar.TextChanged += new System.EventHandler(this.buscar_TextChanged);
            this.buscar.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.buscar_KeyPress);
            // 
            // listadoCanales
            // 
            this.listadoCanales.Location = new System.Drawing.Point(12, 57);
            this.listadoCanales.Name = "listadoCanales";
            this.listadoCanales.Size = new System.Drawing.Size(326, 405);
            this.listadoCanales.TabIndex = 2;
            this.listadoCanales.UseCompatibleStateImageBehavior = false;
            this.listadoCanales.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listadoCanales_ColumnClick);
            this.listadoCanales.Enter += new System.EventHandler(this.listadoCanales_Enter);
            this.listadoCanales.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listadoCanales_MouseDown);
            this.listadoCanales.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listadoCanales_MouseDoubleClick);
            // 
            // labelCanalesDisponibles
            // 
            this.labelCanalesDisponibles.AutoSize = true;
            this.labelCanalesDisponibles.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCanalesDisponibles.Location = new System.Drawing.Point(9, 14);
            this.labelCanalesDisponibles.Name = "labelCanalesDisponibles";
            this.labelCanalesDisponibles.Size = new System.Drawing.Size(121, 13);
            this.labelCanalesDisponibles.TabIndex = 11;
            this.labelCanalesDisponibles.Text = "Canales Disponibles:";
            // 
            // frmListaCanales
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 498);
            this.Controls.Add(this.buscar);
            this.Controls.Add(this.listadoCanales);
            this.Controls.Add(this.labelCanalesDisponibles);
            this.Controls.Add(this.botonSalir);
            this.KeyPreview = true;
            this.Name = "frmListaCanales";
            this.Text = "Lista de Canales";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmListaCanales_FormClosed);
            this.Load += new System.EventHandler(this.frmListaCanales_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmListaCanales_KeyDown);
            this.Resize += new System.EventHandler(this.frmListaCanales_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Button botonSalir;
        private System.Windows.Forms.TextBox buscar;
        private System.Windows.Forms.ListView listadoCanales;
        private System.Windows.Forms.Label labelCanalesDisponibles;
    }
}
