namespace CSampler_Pro
{
    partial class frmDatosGraficar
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
            this.barraBotones = new System.Windows.Forms.ToolStrip();
            this.botonExpandirTodo = new System.Windows.Forms.ToolStripButton();
            this.botonContraerTodo = new System.Windows.Forms.ToolStripButton();
            this.botonConfiguracion = new System.Windows.Forms.ToolStripButton();
            this.arbolDatos = new System.Windows.Forms.TreeView();
            this.barraBotones.SuspendLayout();
            this.SuspendLayout();
            // 
            // barraBotones
            // 
            this.barraBotones.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.barraBotones.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.barraBotones.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.botonExpandirTodo,
            this.botonContraerTodo,
            this.botonConfiguracion});
            this.barraBotones.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.barraBotones.Location = new System.Drawing.Point(0, 0);
            this.barraBotones.Name = "barraBotones";
            this.barraBotones.Size = new System.Drawing.Size(284, 25);
            this.barraBotones.TabIndex = 0;
            // 
            // botonExpandirTodo
            // 
            this.botonExpandirTodo.Image = global::CSampler_Pro.Properties.Resources.Expandir_Todo;
            this.botonExpandirTodo.Name = "botonExpandirTodo";
            this.botonExpandirTodo.Size = new System.Drawing.Size(71, 22);
            this.botonExpandirTodo.Text = "Expandir";
            this.botonExpandirTodo.ToolTipText = "Expandir Todo";
            this.botonExpandirTodo.Click += new System.EventHandler(this.botonExpandirTodo_Click);
            // 
            // botonContraerTodo
            // 
            this.botonContraerTodo.Image = global::CSampler_Pro.Properties.Resources.Contraer_Todo;
            this.botonContraerTodo.Name = "botonContraerTodo";
            this.botonContraerTodo.Size = new System.Drawing.Size(71, 22);
            this.botonContraerTodo.Text = "Contraer";
            this.botonContraerTodo.ToolTipText = "Contraer Todo";
            this.botonContraerTodo.Click += new System.EventHandler(this.botonContraerTodo_Click);
            // 
            // botonConfiguracion
            // 
            this.botonConfiguracion.Image = global::CSampler_Pro.Properties.Resources.Configuracion_Datos_Graficar;
            this.botonConfiguracion.Name = "botonConfiguracion";
            this.botonConfiguracion.Size = new System.Drawing.Size(85, 22);
            this.botonConfiguracion.Text = "Configurar";
            this.botonConfiguracion.ToolTipText = "Configurar los datos a mostrar";
            this.botonConfiguracion.Click += new System.EventHandler(this.botonConfiguracion_Click);
            // 
            // arbolDatos
            // 
            this.arbolDatos.CheckBoxes = true;
            this.arbolDatos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.arbolDatos.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.arbolDatos.Location = new System.Drawing.Point(0, 25);
            this.arbolDatos.Name = "arbolDatos";
            this.arbolDatos.Size = new System.Drawing.Size(284, 473);
            this.arbolDatos.TabIndex = 1;
            this.arbolDatos.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.arbolDatos_BeforeSelect);
            this.arbolDatos.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.arbolDatos_AfterCheck);
            // 
            // frmDatosGraficar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 498);
            this.Controls.Add(this.arbolDatos);
            this.Controls.Add(this.barraBotones);
            this.KeyPreview = true;
            this.Name = "frmDatosGraficar";
            this.Text = "Datos a Graficar";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDatosGraficar_FormClosed);
            this.Load += new System.EventHandler(this.frmDatosGraficar_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDatosGraficar_KeyDown);
            this.barraBotones.ResumeLayout(false);
            this.barraBotones.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ToolStrip barraBotones;
        private System.Windows.Forms.ToolStripButton botonExpandirTodo;
        private System.Windows.Forms.ToolStripButton botonContraerTodo;
        private System.Windows.Forms.ToolStripButton botonConfiguracion;
        private System.Windows.Forms.TreeView arbolDatos;
    }
}
