/*
 * Builds a Windows Forms dialog with two detail-mode lists: one for groups and channels with
 * scale, maximum and minimum columns, and one for available channels, plus a search box and
 * buttons. The constructor builds the controls and keeps the ixlefenPlot it is given, then Load
 * sets the icon, centers the window and adds the list columns. Salir closes the form by disposing
 * it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CSampler_Pro
{
    public class frmCanalesPorGrupos : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView gruposCanales;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListView canalesDisponibles;
        private System.Windows.Forms.TextBox buscar;
        private System.Windows.Forms.Button botonBuscar;
        private System.Windows.Forms.Button botonSalir;
        private System.Windows.Forms.Button botonAceptar;
        private System.Windows.Forms.Button botonAgregarGrupo;
        private System.Windows.Forms.Button borrarGrupo;
        private System.Windows.Forms.Button botonLimpiarLista;
        private System.Windows.Forms.Button botonBorrarCanal;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Public, so callers can reach the plot this form was opened with.
        /// </summary>
        public ixlefenPlot tp;

        /// <summary>
        /// InitializeComponent must run first so the controls exist before Load configures them.
        /// </summary>
        public frmCanalesPorGrupos(ixlefenPlot tinchoplot)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            tp = tinchoplot;
        }

        private void botonSalir_Click(object sender, System.EventArgs e)
        {
            // Disposing closes the form and, through the override below, also releases the
            // designer's components container.
            this.Dispose();
        }

        private void frmCanalesPorGrupos_Load(object sender, System.EventArgs e)
        {
            // The icon is taken from the running executable, so the dialog shows the application's
            // own icon.
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);

            // Centers on the primary screen's working area, not on the owner window; for example,
            // a 1000-pixel-high area and a 500-pixel form give Top = 250.
            this.Top = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            this.Left = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;

            //ListView de grupos
            gruposCanales.View = View.Details;
            // Column indexes 0 to 3 below depend on this add order.
            gruposCanales.Columns.Add("Grupo/Canal");
            gruposCanales.Columns.Add("Escala");
            gruposCanales.Columns.Add("Máximo");
            gruposCanales.Columns.Add("Mínimo");
            gruposCanales.Columns[0].Width = 110;
            gruposCanales.Columns[1].Width = 100;
            gruposCanales.Columns[2].Width = 70;
            gruposCanales.Columns[3].Width = 70;
            gruposCanales.AllowColumnReorder = false;
            gruposCanales.FullRowSelect = true;
            // Full-row, single selection means a click selects one whole row at most.
            gruposCanales.MultiSelect = false;

            //ListView de canales disponibles:
            canalesDisponibles.View = View.Details;
            canalesDisponibles.Columns.Add("Canal");
            canalesDisponibles.Columns[0].Width = 110;
            // Unlike the group list, this list lets the user drag its column into a new order.
            canalesDisponibles.AllowColumnReorder = true;
            canalesDisponibles.FullRowSelect = true;
            canalesDisponibles.MultiSelect = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer leaves components null when nothing needs it, so the check avoids a
            // null dereference.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCanalesPorGrupos));
            this.label1 = new System.Windows.Forms.Label();
            this.gruposCanales = new System.Windows.Forms.ListView();
            this.label2 = new System.Windows.Forms.Label();
            this.canalesDisponibles = new System.Windows.Forms.ListView();
            this.buscar = new System.Windows.Forms.TextBox();
            this.botonBuscar = new System.Windows.Forms.Button();
            this.botonSalir = new System.Windows.Forms.Button();
            this.botonAceptar = new System.Windows.Forms.Button();
            this.botonAgregarGrupo = new System.Windows.Forms.Button();
            this.borrarGrupo = new System.Windows.Forms.Button();
            this.botonLimpiarLista = new System.Windows.Forms.Button();
            this.botonBorrarCanal = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(14, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Grupos / Canales:";
            // 
            // gruposCanales
            // 
            this.gruposCanales.Location = new System.Drawing.Point(12, 42);
            this.gruposCanales.Name = "gruposCanales";
            this.gruposCanales.Size = new System.Drawing.Size(407, 319);
            this.gruposCanales.TabIndex = 0;
            this.gruposCanales.UseCompatibleStateImageBehavior = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(431, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(121, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Canales Disponibles:";
            // 
            // canalesDisponibles
            // 
            this.canalesDisponibles.Location = new System.Drawing.Point(434, 69);
            this.canalesDisponibles.Name = "canalesDisponibles";
            this.canalesDisponibles.Size = new System.Drawing.Size(326, 292);
            this.canalesDisponibles.TabIndex = 5;
            this.canalesDisponibles.UseCompatibleStateImageBehavior = false;
            // 
            // buscar
            // 
            this.buscar.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buscar.Location = new System.Drawing.Point(434, 43);
            this.buscar.Name = "buscar";
            this.buscar.Size = new System.Drawing.Size(205, 21);
            this.buscar.TabIndex = 3;
            // 
            // botonBuscar
            // 
            this.botonBuscar.Image = ((System.Drawing.Image)(resources.GetObject("botonBuscar.Image")));
            this.botonBuscar.Location = new System.Drawing.Point(643, 42);
            this.botonBuscar.Name = "botonBuscar";
            this.botonBuscar.Size = new System.Drawing.Size(25, 22);
            this.botonBuscar.TabIndex = 4;
            this.botonBuscar.UseVisualStyleBackColor = true;
            // 
            // botonSalir
            // 
            this.botonSalir.Location = new System.Drawing.Point(424, 419);
            this.botonSalir.Name = "botonSalir";
            this.botonSalir.Size = new System.Drawing.Size(71, 23);
            this.botonSalir.TabIndex = 9;
            this.botonSalir.Text = "&Salir";
            this.botonSalir.UseVisualStyleBackColor = true;
            this.botonSalir.Click += new System.EventHandler(this.botonSalir_Click);
            // 
            // botonAceptar
            // 
            this.botonAceptar.Location = new System.Drawing.Point(347, 419);
            this.botonAceptar.Name = "botonAceptar";
            this.botonAceptar.Size = new System.Drawing.Size(71, 23);
            this.botonAceptar.TabIndex = 8;
            this.botonAceptar.Text = "&Aceptar";
            this.botonAceptar.UseVisualStyleBackColor = true;
            // 
            // botonAgregarGrupo
            // 
            this.botonAgregarGrupo.Location = new System.Drawing.Point(105, 367);
            this.botonAgregarGrupo.Name = "botonAgregarGrupo";
            this.botonAgregarGrupo.Size = new System.Drawing.Size(71, 34);
            this.botonAgregarGrupo.TabIndex = 1;
            this.botonAgregarGrupo.Text = "A&gregar Grupo";
            this.botonAgregarGrupo.UseVisualStyleBackColor = true;
            // 
            // borrarGrupo
            // 
            this.borrarGrupo.Location = new System.Drawing.Point(182, 367);
            this.borrarGrupo.Name = "borrarGrupo";
            this.borrarGrupo.Size = new System.Drawing.Size(71, 34);
            this.borrarGrupo.TabIndex = 2;
            this.borrarGrupo.Text = "&Borrar Grupo";
            this.borrarGrupo.UseVisualStyleBackColor = true;
            // 
            // botonLimpiarLista
            // 
            this.botonLimpiarLista.Location = new System.Drawing.Point(520, 367);
            this.botonLimpiarLista.Name = "botonLimpiarLista";
            this.botonLimpiarLista.Size = new System.Drawing.Size(71, 34);
            this.botonLimpiarLista.TabIndex = 6;
            this.botonLimpiarLista.Text = "Limpiar Lista";
            this.botonLimpiarLista.UseVisualStyleBackColor = true;
            // 
            // botonBorrarCanal
            // 
            this.botonBorrarCanal.Location = new System.Drawing.Point(597, 367);
            this.botonBorrarCanal.Name = "botonBorrarCanal";
            this.botonBorrarCanal.Size = new System.Drawing.Size(71, 34);
            this.botonBorrarCanal.TabIndex = 7;
            this.botonBorrarCanal.Text = "&Borrar Canal";
            this.botonBorrarCanal.UseVisualStyleBackColor = true;
            // 
            // frmCanalesPorGrupos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(770, 448);
            this.Controls.Add(this.botonLimpiarLista);
            this.Controls.Add(this.botonBorrarCanal);
            this.Controls.Add(this.botonAgregarGrupo);
            this.Controls.Add(this.borrarGrupo);
            this.Controls.Add(this.botonAceptar);
            this.Controls.Add(this.botonSalir);
            this.Controls.Add(this.botonBuscar);
            this.Controls.Add(this.buscar);
            this.Controls.Add(this.canalesDisponibles);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.gruposCanales);
            this.Controls.Add(this.label1);
            this.Name = "frmCanalesPorGrupos";
            this.Text = "Canales por Grupos";
            this.Load += new System.EventHandler(this.frmCanalesPorGrupos_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
