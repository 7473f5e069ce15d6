namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        public void graficaGPStracking()
        {
        }

        public void liberaRecursosGPStracking()
        {
        }

        public void dividirEnVueltas()
        {
        }
    }
}
