namespace CSampler_Pro
{
    partial class frmGPStracking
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
            this.imagen = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.imagen)).BeginInit();
            this.SuspendLayout();
            // 
            // imagen
            // 
            this.imagen.BackColor = System.Drawing.Color.Black;
            this.imagen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imagen.Location = new System.Drawing.Point(3, 4);
            this.imagen.Name = "imagen";
            this.imagen.Size = new System.Drawing.Size(280, 257);
            this.imagen.TabIndex = 0;
            this.imagen.TabStop = false;
            this.imagen.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imagen_MouseUp);
            // 
            // frmGPStracking
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.imagen);
            this.KeyPreview = true;
            this.Name = "frmGPStracking";
            this.Text = "GPS Tracking";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmGPStracking_FormClosed);
            this.Load += new System.EventHandler(this.frmGPStracking_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmGPStracking_KeyDown);
            this.Resize += new System.EventHandler(this.frmGPStracking_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.imagen)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.PictureBox imagen;
    }
}
