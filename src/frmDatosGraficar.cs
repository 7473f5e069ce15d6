using System.Windows.Forms;

namespace CSampler_Pro
{
    public class frmDatosGraficar : Form
    {
        private ixlefenPlot tp;

        public frmDatosGraficar(ixlefenPlot tp)
        {
            this.tp = tp;
        }

        public void refrescaDatos()
        {
        }
    }
}
