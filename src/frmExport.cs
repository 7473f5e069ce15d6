using System.Windows.Forms;

namespace CSampler_Pro
{
    public class frmExport : Form
    {
        private ixlefenPlot tp;

        public frmExport(ixlefenPlot tp)
        {
            this.tp = tp;
        }
    }
}
