namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        public void expresaEjeXenTiempo()
        {
        }

        public void expresaEjeXenDistancia()
        {
        }
    }
}
