using System;
namespace CSampler_Pro
{
    partial class frmMarcas
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox grupos;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridView tablaMarcas;
        private System.Windows.Forms.Button botonGrabar;
        private System.Windows.Forms.Button botonSalir;
        private System.Windows.Forms.Button Colores;
        private System.Windows.Forms.Button btnAgregar;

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
            if (disposing)
                fontFlechas.Dispose();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grupos = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tablaMarcas = new System.Windows.Forms.DataGridView();
            this.botonGrabar = new System.Windows.Forms.Button();
            this.botonSalir = new System.Windows.Forms.Button();
            this.Colores = new System.Windows.Forms.Button();
            this.btnAgregar = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.tablaMarcas)).BeginInit();
            this.SuspendLayout();
            // 
            // grupos
            // 
            this.grupos.FormattingEnabled = true;
            this.grupos.Location = new System.Drawing.Point(58, 12);
            this.grupos.Name = "grupos";
            this.grupos.Size = new System.Drawing.Size(214, 21);
            this.grupos.TabIndex = 0;
            this.grupos.SelectedIndexChanged += new System.EventHandler(this.grupos_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Grupos:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(119, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Marcas";
            // 
            // tablaMarcas
            // 
            this.tablaMarcas.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tablaMarcas.Location = new System.Drawing.Point(11, 73);
            this.tablaMarcas.Name = "tablaMarcas";
            this.tablaMarcas.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tablaMarcas.Size = new System.Drawing.Size(261, 214);
            this.tablaMarcas.TabIndex = 2;
            this.tablaMarcas.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.tablaMarcas_CellMouseClick);
            this.tablaMarcas.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.tablaMarcas_EditingControlShowing);
            this.tablaMarcas.SelectionChanged += new System.EventHandler(this.tablaMarcas_SelectionChanged);
            this.tablaMarcas.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.tablaMarcas_SortCompare);
            this.tablaMarcas.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tablaMarcas_KeyDown);
            this.tablaMarcas.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tablaMarcas_KeyPress);
            this.tablaMarcas.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tablaMarcas_MouseDoubleClick);
            // 
            // botonGrabar
            // 
            this.botonGrabar.Location = new System.Drawing.Point(106, 293);
            this.botonGrabar.Name = "botonGrabar";
            this.botonGrabar.Size = new System.Drawing.Size(75, 25);
            this.botonGrabar.TabIndex = 3;
            this.botonGrabar.Text = "&Grabar";
            this.botonGrabar.UseVisualStyleBackColor = true;
            this.botonGrabar.Click += new System.EventHandler(this.botonGrabar_Click);
            // 
            // botonSalir
            // 
            this.botonSalir.Location = new System.Drawing.Point(198, 293);
            this.botonSalir.Name = "botonSalir";
            this.botonSalir.Size = new System.Drawing.Size(75, 25);
            this.botonSalir.TabIndex = 4;
            this.botonSalir.Text = "&Salir";
            this.botonSalir.UseVisualStyleBackColor = true;
            this.botonSalir.Click += new System.EventHandler(this.botonSalir_Click);
            // 
            // Colores
            // 
            this.Colores.Image = global::CSampler_Pro.Properties.Resources.Datos_a_Graficar;
            this.Colores.Location = new System.Drawing.Point(12, 40);
            this.Colores.Name = "Colores";
            this.Colores.Size = new System.Drawing.Size(28, 27);
            this.Colores.TabIndex = 1;
            this.Colores.UseVisualStyleBackColor = true;
            this.Colores.Click += new System.EventHandler(this.Colores_Click);
            // 
            // btnAgregar
            // 
            this.btnAgregar.Location = new System.Drawing.Point(12, 293);
            this.btnAgregar.Name = "btnAgregar";
            this.btnAgregar.Size = new System.Drawing.Size(75, 25);
            this.btnAgregar.TabIndex = 6;
            this.btnAgregar.Text = "&Agregar";
            this.btnAgregar.UseVisualStyleBackColor = true;
            this.btnAgregar.Click += new System.EventHandler(this.btnAgregar_Click);
            // 
            // frmMarcas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 325);
            this.Controls.Add(this.btnAgregar);
            this.Controls.Add(this.Colores);
            this.Controls.Add(this.botonSalir);
            this.Controls.Add(this.botonGrabar);
            this.Controls.Add(this.tablaMarcas);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.grupos);
            this.Name = "frmMarcas";
            this.Text = "Marcas";
            this.Load += new System.EventHandler(this.frmMarcas_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tablaMarcas)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
