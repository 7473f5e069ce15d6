namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        // frmMain's apretarModoEjeX... methods set the mode and the buttons, mark the project
        // modified and redraw; the view is restarted here first, in the new unit.
        public void expresaEjeXenTiempo()
        {
            modoEjeX = EJE_X_MODOTIEMPO;
            reiniciaVistaEjeX();
            formularioMain.apretarModoEjeXtiempo();
        }

        public void expresaEjeXenDistancia()
        {
            modoEjeX = EJE_X_MODODISTANCIA;
            reiniciaVistaEjeX();
            formularioMain.apretarModoEjeXdistancia();
        }

        // The window, the cursors, the zoom history and the per-file offsets are kept in axis
        // units (ms or metres), so none of them carries over: the view shows the whole range in
        // the new unit, with the cursors at 3% and 97% of it as after a zoom out.
        void reiniciaVistaEjeX()
        {
            ajustaTiempoDistanciaTotal();
            tiempoDistanciaIzqPantalla = 0;
            tiempoDistanciaDerPantalla = tiempoDistanciaTotal;
            tiempoDistanciaCursor1 = tiempoDistanciaTotal * 3 / 100;
            tiempoDistanciaCursor2 = tiempoDistanciaTotal * 97 / 100;
            clearZooms();
            ResetarPosTodos();
            deltaOffsetNecesitaActualizacion = true;
        }
    }
}
