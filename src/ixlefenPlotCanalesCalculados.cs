using System.Collections.Generic;

namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        public List<TpChannel> getChannelsList()
        {
            return new List<TpChannel>();
        }

        public List<CalcChannel> getCalcCh()
        {
            return calculatedChs;
        }

        public CalcChannel agregarCanal(string name, string unit, MathUtils.OperationSetting op, bool actualizar)
        {
            return null;
        }

        public bool eliminarCanal(string id)
        {
            return false;
        }

        public void RecargarCanalesCalculados()
        {
        }

        public Canal GetCanalPanel(int panel, string id, int ordenCarga)
        {
            return null;
        }
    }
}
