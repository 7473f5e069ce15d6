namespace CSampler_Pro
{
    partial class nombreMuestreoResultado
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
            this.label2 = new System.Windows.Forms.Label();
            this.tablaCanales = new System.Windows.Forms.DataGridView();
            this.botonSalir = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lstOperations = new System.Windows.Forms.ListBox();
            this.lblValue1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblUnit = new System.Windows.Forms.Label();
            this.txtUnit = new System.Windows.Forms.TextBox();
            this.cmbChannel = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtSampling = new System.Windows.Forms.TextBox();
            this.lblValue2 = new System.Windows.Forms.Label();
            this.lblValue3 = new System.Windows.Forms.Label();
            this.nupValue1 = new System.Windows.Forms.NumericUpDown();
            this.nupValue2 = new System.Windows.Forms.NumericUpDown();
            this.nupValue3 = new System.Windows.Forms.NumericUpDown();
            this.lstChannels = new System.Windows.Forms.ListBox();
            this.lstSelChannels = new System.Windows.Forms.ListBox();
            this.lblOperation = new System.Windows.Forms.Label();
            this.colRef = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOperation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValues = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colChannels = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDelete = new System.Windows.Forms.DataGridViewButtonColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.txtID = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.tablaCanales)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupValue1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupValue2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupValue3)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 14);
            this.label2.TabIndex = 2;
            this.label2.Text = "Canales:";
            // 
            // tablaCanales
            // 
            this.tablaCanales.AllowUserToAddRows = false;
            this.tablaCanales.AllowUserToDeleteRows = false;
            this.tablaCanales.AllowUserToResizeRows = false;
            this.tablaCanales.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tablaCanales.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRef,
            this.colName,
            this.colOperation,
            this.colValues,
            this.colChannels,
            this.colDelete});
            this.tablaCanales.Location = new System.Drawing.Point(15, 26);
            this.tablaCanales.Name = "tablaCanales";
            this.tablaCanales.ReadOnly = true;
            this.tablaCanales.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tablaCanales.Size = new System.Drawing.Size(533, 149);
            this.tablaCanales.TabIndex = 3;
            this.tablaCanales.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.tablaCanales_CellContentClick);
            // 
            // botonSalir
            // 
            this.botonSalir.Location = new System.Drawing.Point(663, 361);
            this.botonSalir.Name = "botonSalir";
            this.botonSalir.Size = new System.Drawing.Size(75, 25);
            this.botonSalir.TabIndex = 6;
            this.botonSalir.Text = "&Salir";
            this.botonSalir.UseVisualStyleBackColor = true;
            this.botonSalir.Click += new System.EventHandler(this.botonSalir_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(539, 363);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 25);
            this.btnAdd.TabIndex = 7;
            this.btnAdd.Text = "Agregar";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lstOperations
            // 
            this.lstOperations.FormattingEnabled = true;
            this.lstOperations.Location = new System.Drawing.Point(15, 229);
            this.lstOperations.Name = "lstOperations";
            this.lstOperations.Size = new System.Drawing.Size(135, 173);
            this.lstOperations.TabIndex = 8;
            this.lstOperations.SelectedIndexChanged += new System.EventHandler(this.lstOperations_SelectedIndexChanged);
            // 
            // lblValue1
            // 
            this.lblValue1.AutoSize = true;
            this.lblValue1.Location = new System.Drawing.Point(430, 213);
            this.lblValue1.Name = "lblValue1";
            this.lblValue1.Size = new System.Drawing.Size(40, 13);
            this.lblValue1.TabIndex = 11;
            this.lblValue1.Text = "Valor 1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(541, 212);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Nombre";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(541, 231);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(99, 20);
            this.txtName.TabIndex = 12;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(643, 213);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(41, 13);
            this.lblUnit.TabIndex = 15;
            this.lblUnit.Text = "Unidad";
            // 
            // txtUnit
            // 
            this.txtUnit.Location = new System.Drawing.Point(646, 232);
            this.txtUnit.Name = "txtUnit";
            this.txtUnit.Size = new System.Drawing.Size(92, 20);
            this.txtUnit.TabIndex = 14;
            // 
            // cmbChannel
            // 
            this.cmbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbChannel.FormattingEnabled = true;
            this.cmbChannel.Location = new System.Drawing.Point(15, 202);
            this.cmbChannel.Name = "cmbChannel";
            this.cmbChannel.Size = new System.Drawing.Size(135, 21);
            this.cmbChannel.TabIndex = 16;
            this.cmbChannel.SelectedIndexChanged += new System.EventHandler(this.cmbChannel_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 186);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 13);
            this.label5.TabIndex = 17;
            this.label5.Text = "Canal";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(643, 262);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(73, 13);
            this.label7.TabIndex = 21;
            this.label7.Text = "Muestreo (Hz)";
            // 
            // txtSampling
            // 
            this.txtSampling.Location = new System.Drawing.Point(643, 281);
            this.txtSampling.Name = "txtSampling";
            this.txtSampling.ReadOnly = true;
            this.txtSampling.Size = new System.Drawing.Size(75, 20);
            this.txtSampling.TabIndex = 20;
            // 
            // lblValue2
            // 
            this.lblValue2.AutoSize = true;
            this.lblValue2.Location = new System.Drawing.Point(430, 262);
            this.lblValue2.Name = "lblValue2";
            this.lblValue2.Size = new System.Drawing.Size(40, 13);
            this.lblValue2.TabIndex = 23;
            this.lblValue2.Text = "Valor 2";
            // 
            // lblValue3
            // 
            this.lblValue3.AutoSize = true;
            this.lblValue3.Location = new System.Drawing.Point(430, 310);
            this.lblValue3.Name = "lblValue3";
            this.lblValue3.Size = new System.Drawing.Size(40, 13);
            this.lblValue3.TabIndex = 25;
            this.lblValue3.Text = "Valor 3";
            // 
            // nupValue1
            // 
            this.nupValue1.DecimalPlaces = 2;
            this.nupValue1.Enabled = false;
            this.nupValue1.Location = new System.Drawing.Point(433, 232);
            this.nupValue1.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nupValue1.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.nupValue1.Name = "nupValue1";
            this.nupValue1.Size = new System.Drawing.Size(72, 20);
            this.nupValue1.TabIndex = 26;
            // 
            // nupValue2
            // 
            this.nupValue2.DecimalPlaces = 2;
            this.nupValue2.Enabled = false;
            this.nupValue2.Location = new System.Drawing.Point(433, 281);
            this.nupValue2.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nupValue2.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.nupValue2.Name = "nupValue2";
            this.nupValue2.Size = new System.Drawing.Size(72, 20);
            this.nupValue2.TabIndex = 27;
            // 
            // nupValue3
            // 
            this.nupValue3.DecimalPlaces = 2;
            this.nupValue3.Enabled = false;
            this.nupValue3.Location = new System.Drawing.Point(433, 326);
            this.nupValue3.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nupValue3.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.nupValue3.Name = "nupValue3";
            this.nupValue3.Size = new System.Drawing.Size(72, 20);
            this.nupValue3.TabIndex = 28;
            // 
            // lstChannels
            // 
            this.lstChannels.Enabled = false;
            this.lstChannels.FormattingEnabled = true;
            this.lstChannels.Location = new System.Drawing.Point(165, 217);
            this.lstChannels.Name = "lstChannels";
            this.lstChannels.Size = new System.Drawing.Size(120, 186);
            this.lstChannels.TabIndex = 30;
            this.lstChannels.SelectedIndexChanged += new System.EventHandler(this.lstChannels_SelectedIndexChanged);
            // 
            // lstSelChannels
            // 
            this.lstSelChannels.Enabled = false;
            this.lstSelChannels.FormattingEnabled = true;
            this.lstSelChannels.Location = new System.Drawing.Point(296, 216);
            this.lstSelChannels.Name = "lstSelChannels";
            this.lstSelChannels.Size = new System.Drawing.Size(120, 186);
            this.lstSelChannels.TabIndex = 31;
            this.lstSelChannels.SelectedIndexChanged += new System.EventHandler(this.lstSelChannels_SelectedIndexChanged);
            // 
            // lblOperation
            // 
            this.lblOperation.AutoSize = true;
            this.lblOperation.Location = new System.Drawing.Point(162, 201);
            this.lblOperation.Name = "lblOperation";
            this.lblOperation.Size = new System.Drawing.Size(16, 13);
            this.lblOperation.TabIndex = 32;
            this.lblOperation.Text = "...";
            // 
            // colRef
            // 
            this.colRef.HeaderText = "Ref";
            this.colRef.Name = "colRef";
            this.colRef.ReadOnly = true;
            this.colRef.Visible = false;
            // 
            // colName
            // 
            this.colName.HeaderText = "Canal";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 80;
            // 
            // colOperation
            // 
            this.colOperation.HeaderText = "Operación";
            this.colOperation.Name = "colOperation";
            this.colOperation.ReadOnly = true;
            // 
            // colValues
            // 
            this.colValues.HeaderText = "Valores";
            this.colValues.Name = "colValues";
            this.colValues.ReadOnly = true;
            // 
            // colChannels
            // 
            this.colChannels.HeaderText = "Canales";
            this.colChannels.Name = "colChannels";
            this.colChannels.ReadOnly = true;
            this.colChannels.Width = 150;
            // 
            // colDelete
            // 
            this.colDelete.HeaderText = "";
            this.colDelete.Name = "colDelete";
            this.colDelete.ReadOnly = true;
            this.colDelete.Width = 50;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(541, 262);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 13);
            this.label1.TabIndex = 34;
            this.label1.Text = "ID";
            // 
            // txtID
            // 
            this.txtID.Location = new System.Drawing.Point(541, 281);
            this.txtID.Name = "txtID";
            this.txtID.ReadOnly = true;
            this.txtID.Size = new System.Drawing.Size(75, 20);
            this.txtID.TabIndex = 33;
            // 
            // nombreMuestreoResultado
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(755, 416);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.lblOperation);
            this.Controls.Add(this.lstSelChannels);
            this.Controls.Add(this.lstChannels);
            this.Controls.Add(this.nupValue3);
            this.Controls.Add(this.nupValue2);
            this.Controls.Add(this.nupValue1);
            this.Controls.Add(this.lblValue3);
            this.Controls.Add(this.lblValue2);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtSampling);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmbChannel);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.txtUnit);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblValue1);
            this.Controls.Add(this.lstOperations);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.botonSalir);
            this.Controls.Add(this.tablaCanales);
            this.Controls.Add(this.label2);
            this.Name = "nombreMuestreoResultado";
            this.Text = "Operaciones Matemáticas entre Canales";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmOperacionesMatematicas_FormClosed);
            this.Load += new System.EventHandler(this.frmOperacionesMatematicas_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tablaCanales)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupValue1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupValue2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupValue3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridView tablaCanales;
        private System.Windows.Forms.Button botonSalir;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ListBox lstOperations;
        private System.Windows.Forms.Label lblValue1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.TextBox txtUnit;
        private System.Windows.Forms.ComboBox cmbChannel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtSampling;
        private System.Windows.Forms.Label lblValue2;
        private System.Windows.Forms.Label lblValue3;
        private System.Windows.Forms.NumericUpDown nupValue1;
        private System.Windows.Forms.NumericUpDown nupValue2;
        private System.Windows.Forms.NumericUpDown nupValue3;
        private System.Windows.Forms.ListBox lstChannels;
        private System.Windows.Forms.ListBox lstSelChannels;
        private System.Windows.Forms.Label lblOperation;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRef;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOperation;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValues;
        private System.Windows.Forms.DataGridViewTextBoxColumn colChannels;
        private System.Windows.Forms.DataGridViewButtonColumn colDelete;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtID;
    }
}
