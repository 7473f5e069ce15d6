/*
 * Hosts a picture box on which the ixlefenPlot object passed to the constructor draws a GPS track.
 * The form only supplies the drawing surface: the plot reaches it through the getters and is asked
 * to redraw after Load and after each resize. Closing the window hands control back to the plot,
 * which is told that the form closed, releases what it holds for it and drops its reference. The
 * picture's pop-up menu and the D, L and G keys forward requests to the same plot object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public partial class frmGPStracking : Form
    {
        public ixlefenPlot tp;

        /// <summary>
        /// Captured in Load. Resize keeps the window at their width-to-height ratio, and a zero
        /// width means Load has not run yet.
        /// </summary>
        private int anchoOriginal;
        private int altoOriginal;
        // The last context menu shown over the picture.
        private ContextMenuStrip menuAnterior;

        public frmGPStracking(ixlefenPlot tinchoplot)
        {
            InitializeComponent();
            this.MinimumSize = new Size(200, 200);
            tp = tinchoplot;
        }

        private void frmGPStracking_Load(object sender, EventArgs e)
        {
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // Centers the window on the primary screen's working area. For example, a working
            // height of 1040 and a form height of 300 give a Top of 370.
            this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;

            // Captura tamaño original
            anchoOriginal = this.Width;
            altoOriginal = this.Height;

            // The first draw comes after the size is captured, so the plot reads the picture's
            // final size.
            tp.graficaGPStracking();
        }

        private void frmGPStracking_Resize(object sender, EventArgs e)
        {
            // Mono rescales the form inside InitializeComponent, before Load captures the size.
            if (anchoOriginal == 0)
                return;
            int nuevoAncho = this.Width;
            // The height follows the width at the original ratio. For example, an original size of
            // 300×278 with the width dragged to 600 gives 556. Integer division drops any
            // fraction.
            int nuevoAlto = (altoOriginal * nuevoAncho) / anchoOriginal;

            this.Width = nuevoAncho;
            this.Height = nuevoAlto;

            // The picture is stretched over the whole client area so that getAnchoImagen and
            // getAltoImagen report the new size before the plot redraws.
            imagen.Left = 0;
            imagen.Top = 0;
            imagen.Width = this.ClientSize.Width;
            imagen.Height = this.ClientSize.Height;

            tp.graficaGPStracking();
        }

        private void frmGPStracking_FormClosed(object sender, FormClosedEventArgs e)
        {
            tp.cierraFormulario("formgpstracking");
            tp.liberaRecursosGPStracking();
            tp.setGpsTrackingPointerNull();
        }

        public Graphics getGraphics()
        {
            // A new Graphics is returned on each call and is the caller's to dispose. Drawing done
            // through it is not kept by the PictureBox, so it is lost on repaint.
            return imagen.CreateGraphics();
        }

        public int getAnchoImagen()
        {
            return imagen.Width;
        }

        public int getAltoImagen()
        {
            return imagen.Height;
        }

        public PictureBox getPicture()
        {
            return imagen;
        }

        private void imagen_MouseUp(object sender, MouseEventArgs e)
        {
            // Built on every button release, whichever mouse button it was.
            ContextMenuStrip subMenuPopUp = new ContextMenuStrip();
            // The previous menu has closed by now and is disposed as this one replaces it.
            if (menuAnterior != null)
                menuAnterior.Dispose();
            menuAnterior = subMenuPopUp;
            var it = subMenuPopUp.Items.Add("Dividir en Vueltas");
            it.Click += SubMenuPopUp_ClickItem;
            System.Drawing.Point mposition = Control.MousePosition;
            subMenuPopUp.Show(mposition.X, mposition.Y);
        }
        private void SubMenuPopUp_ClickItem(System.Object sender, System.EventArgs e)
        {
            // Items are told apart only by their text, so this string must match the label added
            // in imagen_MouseUp.
            if ((((System.Windows.Forms.ToolStripMenuItem)sender).Text == "Dividir en Vueltas"))
            {
                tp.dividirEnVueltas();
            }
        }

        private void frmGPStracking_KeyDown(object sender, KeyEventArgs e)
        {
            // These are the same shortcuts the channel list window uses. KeyPreview lets the form
            // see them first.
            if (e.KeyCode == Keys.D)
            {
                tp.abreFormularios("formdatosgraficar");
            }
            if (e.KeyCode == Keys.L)
            {
                tp.abreFormularios("formlistacanales");
            }
            if (e.KeyCode == Keys.G)
            {
                tp.abreFormularios("formgpstracking");
            }
        }
    }
}
