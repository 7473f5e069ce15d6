using System.Windows.Forms;

namespace CSampler_Pro
{
    public class frmFechasReportes : Form
    {
        private ixlefenPlot tp;

        public frmFechasReportes(ixlefenPlot tp)
        {
            this.tp = tp;
        }
    }

    public enum METODOS_ENUM
    {
        tCH_START_TEST
    }
}
