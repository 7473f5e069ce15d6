using System.Windows.Forms;

namespace CSampler_Pro
{
    public class frmEspera : Form
    {
        public bool cerrarAhora;

        public void setMensaje(string mensaje)
        {
        }
    }
}
