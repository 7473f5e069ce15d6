using System;
using System.Drawing;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public partial class frmPrincipal : Form
    {
        public frmPrincipal()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 0x200 is the Win32 CS_NOCLOSE class style; OR-ing it into the window class greys out the
        /// title-bar close button and the system-menu Close item.
        /// </summary>
        private static readonly int CP_DISABLE_CLOSE_BUTTON = 0x200;
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams MyCp = base.CreateParams;
                MyCp.ClassStyle = MyCp.ClassStyle | CP_DISABLE_CLOSE_BUTTON;
                return MyCp;
            }
        }

        public ixlefenPlot TP;
        public void setIxlefenPlot(ixlefenPlot objetoIxlefenPlot)
        {
            TP = objetoIxlefenPlot;
        }

        /// <summary>
        /// TP must be set through setIxlefenPlot before any resize after construction, since this
        /// handler calls it directly.
        /// </summary>
        private void frmPrincipal_Resize(object sender, EventArgs e)
        {
            // Mono rescales the form inside InitializeComponent, before TP is set.
            if (TP == null)
                return;
            TP.resize();
        }

        private void frmPrincipal_Load(object sender, EventArgs e)
        {
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }
    }
}
