namespace CSampler_Pro
{
    partial class frmConfiguracionDatos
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.botonDesmarcarTodos = new System.Windows.Forms.Button();
            this.botonMarcarTodos = new System.Windows.Forms.Button();
            this.opcionComentarios = new System.Windows.Forms.CheckBox();
            this.opcionEvento = new System.Windows.Forms.CheckBox();
            this.opcionSesion = new System.Windows.Forms.CheckBox();
            this.opcionVueltas = new System.Windows.Forms.CheckBox();
            this.opcionDuracion = new System.Windows.Forms.CheckBox();
            this.opcionDescVehiculo = new System.Windows.Forms.CheckBox();
            this.opcionIDvehiculo = new System.Windows.Forms.CheckBox();
            this.opcionVersionDeFirmware = new System.Windows.Forms.CheckBox();
            this.opcionNroSerieDeEquipo = new System.Windows.Forms.CheckBox();
            this.opcionModeloDeEquipo = new System.Windows.Forms.CheckBox();
            this.opcionProtocolo = new System.Windows.Forms.CheckBox();
            this.opcionMotor = new System.Windows.Forms.CheckBox();
            this.opcionCircuito = new System.Windows.Forms.CheckBox();
            this.opcionLugar = new System.Windows.Forms.CheckBox();
            this.opcionFechaHora = new System.Windows.Forms.CheckBox();
            this.opcionNombreDePiloto = new System.Windows.Forms.CheckBox();
            this.opcionNombreDeArchivo = new System.Windows.Forms.CheckBox();
            this.botonSalir = new System.Windows.Forms.Button();
            this.botonGrabar = new System.Windows.Forms.Button();
            this.muestra = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.groupBox1.Controls.Add(this.botonDesmarcarTodos);
            this.groupBox1.Controls.Add(this.botonMarcarTodos);
            this.groupBox1.Controls.Add(this.opcionComentarios);
            this.groupBox1.Controls.Add(this.opcionEvento);
            this.groupBox1.Controls.Add(this.opcionSesion);
            this.groupBox1.Controls.Add(this.opcionVueltas);
            this.groupBox1.Controls.Add(this.opcionDuracion);
            this.groupBox1.Controls.Add(this.opcionDescVehiculo);
            this.groupBox1.Controls.Add(this.opcionIDvehiculo);
            this.groupBox1.Controls.Add(this.opcionVersionDeFirmware);
            this.groupBox1.Controls.Add(this.opcionNroSerieDeEquipo);
            this.groupBox1.Controls.Add(this.opcionModeloDeEquipo);
            this.groupBox1.Controls.Add(this.opcionProtocolo);
            this.groupBox1.Controls.Add(this.opcionMotor);
            this.groupBox1.Controls.Add(this.opcionCircuito);
            this.groupBox1.Controls.Add(this.opcionLugar);
            this.groupBox1.Controls.Add(this.opcionFechaHora);
            this.groupBox1.Controls.Add(this.opcionNombreDePiloto);
            this.groupBox1.Controls.Add(this.opcionNombreDeArchivo);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(2, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(561, 161);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Tag = "0";
            // 
            // botonDesmarcarTodos
            // 
            this.botonDesmarcarTodos.BackColor = System.Drawing.SystemColors.Control;
            this.botonDesmarcarTodos.Location = new System.Drawing.Point(290, 130);
            this.botonDesmarcarTodos.Name = "botonDesmarcarTodos";
            this.botonDesmarcarTodos.Size = new System.Drawing.Size(118, 25);
            this.botonDesmarcarTodos.TabIndex = 18;
            this.botonDesmarcarTodos.Text = "&Desmarcar Todos";
            this.botonDesmarcarTodos.UseVisualStyleBackColor = false;
            this.botonDesmarcarTodos.Click += new System.EventHandler(this.botonDesmarcarTodos_Click);
            // 
            // botonMarcarTodos
            // 
            this.botonMarcarTodos.BackColor = System.Drawing.SystemColors.Control;
            this.botonMarcarTodos.Location = new System.Drawing.Point(166, 130);
            this.botonMarcarTodos.Name = "botonMarcarTodos";
            this.botonMarcarTodos.Size = new System.Drawing.Size(118, 25);
            this.botonMarcarTodos.TabIndex = 17;
            this.botonMarcarTodos.Text = "&Marcar Todos";
            this.botonMarcarTodos.UseVisualStyleBackColor = false;
            this.botonMarcarTodos.Click += new System.EventHandler(this.botonMarcarTodos_Click);
            // 
            // opcionComentarios
            // 
            this.opcionComentarios.AutoSize = true;
            this.opcionComentarios.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionComentarios.Location = new System.Drawing.Point(15, 112);
            this.opcionComentarios.Name = "opcionComentarios";
            this.opcionComentarios.Size = new System.Drawing.Size(101, 18);
            this.opcionComentarios.TabIndex = 16;
            this.opcionComentarios.Tag = "0";
            this.opcionComentarios.Text = "Comentarios.";
            this.opcionComentarios.UseVisualStyleBackColor = true;
            this.opcionComentarios.CheckedChanged += new System.EventHandler(this.opcionComentarios_CheckedChanged);
            // 
            // opcionEvento
            // 
            this.opcionEvento.AutoSize = true;
            this.opcionEvento.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionEvento.Location = new System.Drawing.Point(430, 89);
            this.opcionEvento.Name = "opcionEvento";
            this.opcionEvento.Size = new System.Drawing.Size(66, 18);
            this.opcionEvento.TabIndex = 15;
            this.opcionEvento.Tag = "0";
            this.opcionEvento.Text = "Evento.";
            this.opcionEvento.UseVisualStyleBackColor = true;
            this.opcionEvento.CheckedChanged += new System.EventHandler(this.opcionEvento_CheckedChanged);
            // 
            // opcionSesion
            // 
            this.opcionSesion.AutoSize = true;
            this.opcionSesion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionSesion.Location = new System.Drawing.Point(309, 89);
            this.opcionSesion.Name = "opcionSesion";
            this.opcionSesion.Size = new System.Drawing.Size(67, 18);
            this.opcionSesion.TabIndex = 14;
            this.opcionSesion.Tag = "0";
            this.opcionSesion.Text = "Sesión.";
            this.opcionSesion.UseVisualStyleBackColor = true;
            this.opcionSesion.CheckedChanged += new System.EventHandler(this.opcionSesion_CheckedChanged);
            // 
            // opcionVueltas
            // 
            this.opcionVueltas.AutoSize = true;
            this.opcionVueltas.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionVueltas.Location = new System.Drawing.Point(166, 89);
            this.opcionVueltas.Name = "opcionVueltas";
            this.opcionVueltas.Size = new System.Drawing.Size(71, 18);
            this.opcionVueltas.TabIndex = 13;
            this.opcionVueltas.Tag = "0";
            this.opcionVueltas.Text = "Vueltas.";
            this.opcionVueltas.UseVisualStyleBackColor = true;
            this.opcionVueltas.CheckedChanged += new System.EventHandler(this.opcionVueltas_CheckedChanged);
            // 
            // opcionDuracion
            // 
            this.opcionDuracion.AutoSize = true;
            this.opcionDuracion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionDuracion.Location = new System.Drawing.Point(14, 89);
            this.opcionDuracion.Name = "opcionDuracion";
            this.opcionDuracion.Size = new System.Drawing.Size(77, 18);
            this.opcionDuracion.TabIndex = 12;
            this.opcionDuracion.Tag = "0";
            this.opcionDuracion.Text = "Duración.";
            this.opcionDuracion.UseVisualStyleBackColor = true;
            this.opcionDuracion.CheckedChanged += new System.EventHandler(this.opcionDuracion_CheckedChanged);
            // 
            // opcionDescVehiculo
            // 
            this.opcionDescVehiculo.AutoSize = true;
            this.opcionDescVehiculo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionDescVehiculo.Location = new System.Drawing.Point(430, 66);
            this.opcionDescVehiculo.Name = "opcionDescVehiculo";
            this.opcionDescVehiculo.Size = new System.Drawing.Size(127, 18);
            this.opcionDescVehiculo.TabIndex = 11;
            this.opcionDescVehiculo.Tag = "0";
            this.opcionDescVehiculo.Text = "DESC. de Vehiculo.";
            this.opcionDescVehiculo.UseVisualStyleBackColor = true;
            this.opcionDescVehiculo.CheckedChanged += new System.EventHandler(this.opcionDescVehiculo_CheckedChanged);
            // 
            // opcionIDvehiculo
            // 
            this.opcionIDvehiculo.AutoSize = true;
            this.opcionIDvehiculo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionIDvehiculo.Location = new System.Drawing.Point(309, 66);
            this.opcionIDvehiculo.Name = "opcionIDvehiculo";
            this.opcionIDvehiculo.Size = new System.Drawing.Size(89, 18);
            this.opcionIDvehiculo.TabIndex = 10;
            this.opcionIDvehiculo.Tag = "0";
            this.opcionIDvehiculo.Text = "ID Vehiculo.";
            this.opcionIDvehiculo.UseVisualStyleBackColor = true;
            this.opcionIDvehiculo.CheckedChanged += new System.EventHandler(this.opcionIDvehiculo_CheckedChanged);
            // 
            // opcionVersionDeFirmware
            // 
            this.opcionVersionDeFirmware.AutoSize = true;
            this.opcionVersionDeFirmware.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionVersionDeFirmware.Location = new System.Drawing.Point(166, 66);
            this.opcionVersionDeFirmware.Name = "opcionVersionDeFirmware";
            this.opcionVersionDeFirmware.Size = new System.Drawing.Size(142, 18);
            this.opcionVersionDeFirmware.TabIndex = 9;
            this.opcionVersionDeFirmware.Tag = "0";
            this.opcionVersionDeFirmware.Text = "Versión de Firmware";
            this.opcionVersionDeFirmware.UseVisualStyleBackColor = true;
            this.opcionVersionDeFirmware.CheckedChanged += new System.EventHandler(this.opcionVersionDeFirmware_CheckedChanged);
            // 
            // opcionNroSerieDeEquipo
            // 
            this.opcionNroSerieDeEquipo.AutoSize = true;
            this.opcionNroSerieDeEquipo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionNroSerieDeEquipo.Location = new System.Drawing.Point(14, 66);
            this.opcionNroSerieDeEquipo.Name = "opcionNroSerieDeEquipo";
            this.opcionNroSerieDeEquipo.Size = new System.Drawing.Size(157, 18);
            this.opcionNroSerieDeEquipo.TabIndex = 8;
            this.opcionNroSerieDeEquipo.Tag = "0";
            this.opcionNroSerieDeEquipo.Text = "Nro. de Serie de Equipo.";
            this.opcionNroSerieDeEquipo.UseVisualStyleBackColor = true;
            this.opcionNroSerieDeEquipo.CheckedChanged += new System.EventHandler(this.opcionNroSerieDeEquipo_CheckedChanged);
            // 
            // opcionModeloDeEquipo
            // 
            this.opcionModeloDeEquipo.AutoSize = true;
            this.opcionModeloDeEquipo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionModeloDeEquipo.Location = new System.Drawing.Point(430, 43);
            this.opcionModeloDeEquipo.Name = "opcionModeloDeEquipo";
            this.opcionModeloDeEquipo.Size = new System.Drawing.Size(127, 18);
            this.opcionModeloDeEquipo.TabIndex = 7;
            this.opcionModeloDeEquipo.Tag = "0";
            this.opcionModeloDeEquipo.Text = "Modelo de Equipo.";
            this.opcionModeloDeEquipo.UseVisualStyleBackColor = true;
            this.opcionModeloDeEquipo.CheckedChanged += new System.EventHandler(this.opcionModeloDeEquipo_CheckedChanged);
            // 
            // opcionProtocolo
            // 
            this.opcionProtocolo.AutoSize = true;
            this.opcionProtocolo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionProtocolo.Location = new System.Drawing.Point(309, 43);
            this.opcionProtocolo.Name = "opcionProtocolo";
            this.opcionProtocolo.Size = new System.Drawing.Size(82, 18);
            this.opcionProtocolo.TabIndex = 6;
            this.opcionProtocolo.Tag = "0";
            this.opcionProtocolo.Text = "Protocolo.";
            this.opcionProtocolo.UseVisualStyleBackColor = true;
            this.opcionProtocolo.CheckedChanged += new System.EventHandler(this.opcionProtocolo_CheckedChanged);
            // 
            // opcionMotor
            // 
            this.opcionMotor.AutoSize = true;
            this.opcionMotor.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionMotor.Location = new System.Drawing.Point(166, 43);
            this.opcionMotor.Name = "opcionMotor";
            this.opcionMotor.Size = new System.Drawing.Size(61, 18);
            this.opcionMotor.TabIndex = 5;
            this.opcionMotor.Tag = "0";
            this.opcionMotor.Text = "Motor.";
            this.opcionMotor.UseVisualStyleBackColor = true;
            this.opcionMotor.CheckedChanged += new System.EventHandler(this.opcionMotor_CheckedChanged);
            // 
            // opcionCircuito
            // 
            this.opcionCircuito.AutoSize = true;
            this.opcionCircuito.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionCircuito.Location = new System.Drawing.Point(14, 43);
            this.opcionCircuito.Name = "opcionCircuito";
            this.opcionCircuito.Size = new System.Drawing.Size(72, 18);
            this.opcionCircuito.TabIndex = 4;
            this.opcionCircuito.Tag = "0";
            this.opcionCircuito.Text = "Circuito.";
            this.opcionCircuito.UseVisualStyleBackColor = true;
            this.opcionCircuito.CheckedChanged += new System.EventHandler(this.opcionCircuito_CheckedChanged);
            // 
            // opcionLugar
            // 
            this.opcionLugar.AutoSize = true;
            this.opcionLugar.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionLugar.Location = new System.Drawing.Point(431, 20);
            this.opcionLugar.Name = "opcionLugar";
            this.opcionLugar.Size = new System.Drawing.Size(60, 18);
            this.opcionLugar.TabIndex = 3;
            this.opcionLugar.Tag = "0";
            this.opcionLugar.Text = "Lugar.";
            this.opcionLugar.UseVisualStyleBackColor = true;
            this.opcionLugar.CheckedChanged += new System.EventHandler(this.opcionLugar_CheckedChanged);
            // 
            // opcionFechaHora
            // 
            this.opcionFechaHora.AutoSize = true;
            this.opcionFechaHora.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionFechaHora.Location = new System.Drawing.Point(309, 19);
            this.opcionFechaHora.Name = "opcionFechaHora";
            this.opcionFechaHora.Size = new System.Drawing.Size(95, 18);
            this.opcionFechaHora.TabIndex = 2;
            this.opcionFechaHora.Tag = "0";
            this.opcionFechaHora.Text = "Fecha / Hora.";
            this.opcionFechaHora.UseVisualStyleBackColor = true;
            this.opcionFechaHora.CheckedChanged += new System.EventHandler(this.opcionFechaHora_CheckedChanged);
            // 
            // opcionNombreDePiloto
            // 
            this.opcionNombreDePiloto.AutoSize = true;
            this.opcionNombreDePiloto.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionNombreDePiloto.Location = new System.Drawing.Point(166, 19);
            this.opcionNombreDePiloto.Name = "opcionNombreDePiloto";
            this.opcionNombreDePiloto.Size = new System.Drawing.Size(124, 18);
            this.opcionNombreDePiloto.TabIndex = 1;
            this.opcionNombreDePiloto.Tag = "0";
            this.opcionNombreDePiloto.Text = "Nombre de Piloto.";
            this.opcionNombreDePiloto.UseVisualStyleBackColor = true;
            this.opcionNombreDePiloto.CheckedChanged += new System.EventHandler(this.opcionNombreDePiloto_CheckedChanged);
            // 
            // opcionNombreDeArchivo
            // 
            this.opcionNombreDeArchivo.AutoSize = true;
            this.opcionNombreDeArchivo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.opcionNombreDeArchivo.Location = new System.Drawing.Point(14, 20);
            this.opcionNombreDeArchivo.Name = "opcionNombreDeArchivo";
            this.opcionNombreDeArchivo.Size = new System.Drawing.Size(135, 18);
            this.opcionNombreDeArchivo.TabIndex = 0;
            this.opcionNombreDeArchivo.Tag = "0";
            this.opcionNombreDeArchivo.Text = "Nombre de Archivo.";
            this.opcionNombreDeArchivo.UseVisualStyleBackColor = true;
            this.opcionNombreDeArchivo.CheckedChanged += new System.EventHandler(this.opcionNombreDeArchivo_CheckedChanged);
            // 
            // botonSalir
            // 
            this.botonSalir.Location = new System.Drawing.Point(292, 266);
            this.botonSalir.Name = "botonSalir";
            this.botonSalir.Size = new System.Drawing.Size(75, 25);
            this.botonSalir.TabIndex = 6;
            this.botonSalir.Text = "&Salir";
            this.botonSalir.UseVisualStyleBackColor = true;
            this.botonSalir.Click += new System.EventHandler(this.botonSalir_Click);
            // 
            // botonGrabar
            // 
            this.botonGrabar.Location = new System.Drawing.Point(211, 266);
            this.botonGrabar.Name = "botonGrabar";
            this.botonGrabar.Size = new System.Drawing.Size(75, 25);
            this.botonGrabar.TabIndex = 5;
            this.botonGrabar.Text = "&Grabar";
            this.botonGrabar.UseVisualStyleBackColor = true;
            this.botonGrabar.Click += new System.EventHandler(this.botonGrabar_Click);
            // 
            // muestra
            // 
            this.muestra.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.muestra.Location = new System.Drawing.Point(4, 187);
            this.muestra.Name = "muestra";
            this.muestra.Size = new System.Drawing.Size(558, 69);
            this.muestra.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(5, 166);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 15);
            this.label1.TabIndex = 8;
            this.label1.Text = "Muestra:";
            // 
            // frmConfiguracionDatos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(567, 294);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.muestra);
            this.Controls.Add(this.botonSalir);
            this.Controls.Add(this.botonGrabar);
            this.Controls.Add(this.groupBox1);
            this.Name = "frmConfiguracionDatos";
            this.Text = "Configuración";
            this.Load += new System.EventHandler(this.frmConfiguracionDatos_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox opcionNombreDeArchivo;
        private System.Windows.Forms.CheckBox opcionCircuito;
        private System.Windows.Forms.CheckBox opcionLugar;
        private System.Windows.Forms.CheckBox opcionFechaHora;
        private System.Windows.Forms.CheckBox opcionNombreDePiloto;
        private System.Windows.Forms.CheckBox opcionModeloDeEquipo;
        private System.Windows.Forms.CheckBox opcionProtocolo;
        private System.Windows.Forms.CheckBox opcionMotor;
        private System.Windows.Forms.CheckBox opcionIDvehiculo;
        private System.Windows.Forms.CheckBox opcionVersionDeFirmware;
        private System.Windows.Forms.CheckBox opcionNroSerieDeEquipo;
        private System.Windows.Forms.CheckBox opcionDescVehiculo;
        private System.Windows.Forms.CheckBox opcionComentarios;
        private System.Windows.Forms.CheckBox opcionEvento;
        private System.Windows.Forms.CheckBox opcionSesion;
        private System.Windows.Forms.CheckBox opcionVueltas;
        private System.Windows.Forms.CheckBox opcionDuracion;
        private System.Windows.Forms.Button botonDesmarcarTodos;
        private System.Windows.Forms.Button botonMarcarTodos;
        private System.Windows.Forms.Button botonSalir;
        private System.Windows.Forms.Button botonGrabar;
        private System.Windows.Forms.Label muestra;
        private System.Windows.Forms.Label label1;
    }
}
