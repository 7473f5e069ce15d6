/*
 * The constructor writes a unique temporary two-lap recording, opens the main window, loads and
 * shows that recording, then draws the full range; Dispose closes the window before deleting the
 * file. Private fields of the plot, such as the plot area bounds and the width of one pixel, are
 * read and set by reflection. The helpers turn fractions of the plot width into pixel positions
 * and build events for the handlers. Each test then compares Izq, Der, cursors and the zoom stack
 * with values computed from the same fields.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CSampler_Pro.Tests
{
    // X axis in time or distance, zoom, cursors, pan and precision, driven through the plot's own
    // handlers with a two-lap recording whose "Corr Speed" channel is plotted in the first group.
    public class EjeXZoomCursoresTests : IDisposable
    {
        /// <summary>
        /// Covers private and public instance members alike, so helpers can reach fields and
        /// handlers whatever their access.
        /// </summary>
        const BindingFlags BF = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        /// <summary>
        /// A GUID per test instance means tests never share the recording file.
        /// </summary>
        readonly string ruta = Path.Combine(Path.GetTempPath(), "ejex_" + Guid.NewGuid().ToString("N") + ".pla");
        readonly frmMain ventana;
        readonly ixlefenPlot tp;

        public EjeXZoomCursoresTests()
        {
            PlaFile.Simple(2).Write(ruta);
            ventana = Programa.Abrir();
            tp = ventana.TP;
            // Loading must succeed; sample 0 is then this recording, made visible on the next
            // line.
            Assert.True(tp.agregaMuestreo(ruta));
            tp.setVisibleMuestreo(0, true);
            // As a channel dropped on the plot: a group filter, then the whole range is shown.
            tp.getPanel(0).getGrupoRenderable(0).agregaFiltro("Corr Speed");
            // Filters only become plotted channels once this is called.
            tp.actualizaCanalesVisualizadosSegunFiltros();
            tp.setTiempoDistanciaIzqPantalla(0);
            tp.setTiempoDistanciaDerPantalla(tp.getTiempoDistanciaTotal());
            tp.graficaPlot(true);
        }

        public void Dispose()
        {
            // The window is disposed first so nothing still holds the file when it is deleted.
            ventana.Dispose();
            File.Delete(ruta);
        }

        /// <summary>
        /// A wrong field name makes GetField return null and the call throw NullReferenceException.
        /// </summary>
        T Campo<T>(string nombre) => (T)typeof(ixlefenPlot).GetField(nombre, BF).GetValue(tp);
        void SetCampo(string nombre, object valor) => typeof(ixlefenPlot).GetField(nombre, BF).SetValue(tp, valor);
        /// <summary>
        /// Calls a frmMain click handler with the window as sender, as a toolbar press would.
        /// </summary>
        void Boton(string manejador) => typeof(frmMain).GetMethod(manejador, BF).Invoke(ventana, new object[] { ventana, EventArgs.Empty });
        /// <summary>
        /// Calls the popup menu handler with a fresh item whose text is the option chosen.
        /// </summary>
        void Menu(string item) => typeof(ixlefenPlot).GetMethod("SubMenuPopUp_ClickItem", BF).Invoke(tp, new object[] { new ToolStripMenuItem(item), EventArgs.Empty });
        /// <summary>
        /// The sender is null; modifiers are or-ed into the key, e.g. Keys.Control | Keys.Up.
        /// </summary>
        void Tecla(Keys k) => tp.pantallaPlot_KeyDown(null, new KeyEventArgs(k));
        /// <summary>
        /// Coordinates are truncated to int, as mouse events carry whole pixels.
        /// </summary>
        MouseEventArgs Raton(float x, float y, int clicks = 1) => new MouseEventArgs(MouseButtons.Left, clicks, (int)x, (int)y, 0);
        float Izq => tp.getTiempoDistanciaIzqPantalla();
        float Der => tp.getTiempoDistanciaDerPantalla();
        /// <summary>
        /// Integer division: ySup 40 and yInf 401 give 220.
        /// </summary>
        float YMedio => (Campo<int>("zonaGraf_ySup") + Campo<int>("zonaGraf_yInf")) / 2;
        /// <summary>
        /// With xIzq 50 and a plottable width of 600, a fraction of 0.2 gives pixel 170.
        /// </summary>
        float PixelA(float fraccion) => Campo<int>("zonaGraf_xIzq") + Campo<float>("anchoZonaGraficable") * fraccion;

        void Ventana(float izq, float der)
        {
            tp.setTiempoDistanciaIzqPantalla(izq);
            tp.setTiempoDistanciaDerPantalla(der);
            tp.graficaPlot(true);
        }

        [Fact]
        public void EjeXEnDistanciaDesdeLaBarraYEnTiempoDesdeElMenu()
        {
            float duracion = tp.getTiempoDistanciaTotal();
            // A stacked zoom and a non-zero scroll are set first, so the switch can be seen to
            // clear both.
            tp.pushZoom(1000, 5000);
            tp.getMuestreo(0).setScrollX(700);

            Boton("botonEjeXdistancia_Click");

            Assert.Equal(ixlefenPlot.EJE_X_MODODISTANCIA, tp.getModoEjeX());
            Assert.Equal(0f, Izq);
            Assert.InRange(Der, 1990f, 2010f);             // two laps of 1000 m
            Assert.Equal(tp.getTiempoDistanciaTotal(), Der);
            Assert.InRange(tp.getTiempoDistanciaCursor1(), 0f, Der);
            // popZoom returns null once the zoom stack is empty.
            Assert.Null(tp.popZoom());
            Assert.Equal(0f, tp.getMuestreo(0).getScrollX());
            Assert.True(Campo<bool>("deltaOffsetNecesitaActualizacion"));
            Assert.True(tp.modificadoProyecto());
            var botones = (ToolStrip)typeof(frmMain).GetField("barraBotones", BF).GetValue(ventana);
            // The button of the mode in use is disabled and the other one enabled.
            Assert.False(botones.Items["botonEjeXdistancia"].Enabled);
            Assert.True(botones.Items["botonEjeXtiempo"].Enabled);

            Menu("EJE X expresado en TIEMPO");

            Assert.Equal(ixlefenPlot.EJE_X_MODOTIEMPO, tp.getModoEjeX());
            Assert.Equal(0f, Izq);
            // Back in time mode the window spans 0 to the duration read before the switch.
            Assert.Equal(duracion, Der);
            Assert.True(botones.Items["botonEjeXdistancia"].Enabled);
            Assert.False(botones.Items["botonEjeXtiempo"].Enabled);
        }

        [Fact]
        public void ZoomEntreCursoresYZoomOutDesdeLaBarra()
        {
            float total = Der;
            tp.setTiempoDistanciaCursor1(total * 0.3f);
            tp.setTiempoDistanciaCursor2(total * 0.6f);
            tp.graficaPlot(false);
            // The segment step both zoom edges snap to.
            float chico = tp.getTiempoSegmentoChico();

            Boton("botonZoomEntreCursores_Click");

            // Snapped outward to the small segment.
            Assert.Equal((int)(total * 0.3f / chico) * chico, Izq);
            // With total 100 and step 5, cursors 30 and 60 give Izq = 6 * 5 = 30 and Der = (12 +
            // 1) * 5 = 65: the start snaps down, the end one step past.
            Assert.Equal(((int)(total * 0.6f / chico) + 1) * chico, Der);

            Boton("botonZoomOut_Click");

            Assert.Equal(0f, Izq);
            Assert.Equal(total, Der);
            // Zoom out puts the cursors at 3 % and 97 % of the total, 3 and 97 for a total of 100,
            // to one decimal.
            Assert.Equal(total * 3 / 100, tp.getTiempoDistanciaCursor1(), 1);
            Assert.Equal(total * 97 / 100, tp.getTiempoDistanciaCursor2(), 1);

            // With cursor 2 left of cursor 1 the window is the same, both cursors inside it.
            tp.setTiempoDistanciaCursor1(total * 0.6f);
            tp.setTiempoDistanciaCursor2(total * 0.3f);
            tp.graficaPlot(false);
            Boton("botonZoomEntreCursores_Click");
            Assert.Equal((int)(total * 0.3f / chico) * chico, Izq, 3);
            Assert.Equal(((int)(total * 0.6f / chico) + 1) * chico, Der, 3);
        }

        [Fact]
        public void ZoomEntreCursoresEnElMismoLugarNoHaceNada()
        {
            tp.setTiempoDistanciaCursor1(Der / 2);
            tp.setTiempoDistanciaCursor2(Der / 2);
            tp.graficaPlot(false);
            float der = Der;

            // Both the toolbar button and the menu entry are tried; with equal cursors neither may
            // move the window or push a zoom.
            Boton("botonZoomEntreCursores_Click");
            Menu("Zoom Entre Cursores");

            Assert.Equal(0f, Izq);
            Assert.Equal(der, Der);
            Assert.Null(tp.popZoom());
        }

        [Fact]
        public void TeclaTMuestraTodoYBorraLosZooms()
        {
            float total = Der;
            // A pushed zoom and a narrowed window give T both a stack and a range to reset.
            tp.pushZoom(0, total);
            Ventana(total / 4, total / 2);

            Tecla(Keys.T);

            Assert.Equal(0f, Izq);
            Assert.Equal(total, Der);
            Assert.Null(tp.popZoom());
        }

        [Fact]
        public void ArrastrarConElRatonHaceZoomYPoneLosCursoresEnLosBordes()
        {
            float total = Der, chico = tp.getTiempoSegmentoChico();
            float x1 = PixelA(0.2f), x2 = PixelA(0.6f);

            // The expected edges snap like the cursor zoom: the start down to the step, the end up
            // one step past.
            float desde = (int)(tp.getTiempoDistanciaDePixel((int)x1) / chico) * chico;
            float hasta = ((int)(tp.getTiempoDistanciaDePixel((int)x2) / chico) + 1) * chico;
            tp.pantallaPlot_botonMouseDown(null, Raton(x1, YMedio));
            // Left held with zero clicks is what a drag delivers between press and release.
            tp.pantallaPlot_MouseMove(null, new MouseEventArgs(MouseButtons.Left, 0, (int)x2, (int)YMedio, 0));
            // Only a drag held longer than 300 ms zooms.
            SetCampo("tiempoUltimoMouseDownIzq", DateTime.Now.AddSeconds(-1));
            tp.pantallaPlot_botonMouseUp(null, Raton(x2, YMedio));

            Assert.Equal(desde, Izq, 1);
            Assert.Equal(hasta, Der, 1);
            Assert.Equal(Izq, tp.getTiempoDistanciaCursor1());
            Assert.Equal(Der, tp.getTiempoDistanciaCursor2());
            // The full window that was shown before the drag is on top of the zoom stack.
            Zoom anterior = tp.popZoom();
            Assert.Equal(total, anterior.getTiempoDistanciaHasta());
        }

        [Fact]
        public void CtrlArribaYAbajoHacenZoomAlrededorDelCursor1()
        {
            float total = Der;
            tp.setTiempoDistanciaCursor1(total / 2);
            tp.graficaPlot(true);

            // Cursor 1 sits in the middle, and Ctrl+Up must keep it inside a window 64 % to 73 %
            // of the total wide.
            Tecla(Keys.Control | Keys.Up);

            float ancho = Der - Izq;
            Assert.InRange(ancho, total * 0.64f, total * 0.73f);
            Assert.InRange(total / 2, Izq, Der);
            Assert.Equal(total, tp.popZoom().getTiempoDistanciaHasta());

            Ventana(total * 0.4f, total * 0.6f);
            // Ctrl+Down widens a 20 % window by 1.25 to 1.35 times: with a total of 100, from 20
            // to between 25 and 27.
            Tecla(Keys.Control | Keys.Down);

            Assert.InRange(Der - Izq, total * 0.2f * 1.25f, total * 0.2f * 1.35f);
            Assert.InRange(total / 2, Izq, Der);
        }

        [Fact]
        public void ArrastrarCursoresYMoverlosConLasFlechas()
        {
            tp.setVisibleCursor2(true);
            tp.setTiempoDistanciaCursor1(Der * 0.3f);
            tp.setTiempoDistanciaCursor2(Der * 0.7f);
            tp.graficaPlot(true);

            // Hover over cursor 1, press, drag, release.
            tp.pantallaPlot_MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, (int)tp.getXcursor1(), (int)YMedio, 0));
            tp.pantallaPlot_botonMouseDown(null, Raton(tp.getXcursor1(), YMedio));
            tp.pantallaPlot_MouseMove(null, new MouseEventArgs(MouseButtons.Left, 0, (int)PixelA(0.5f), (int)YMedio, 0));
            tp.pantallaPlot_botonMouseUp(null, Raton(PixelA(0.5f), YMedio));
            // The cursor lands exactly on the time or distance of the release pixel.
            Assert.Equal(tp.getTiempoDistanciaDePixel((int)PixelA(0.5f)), tp.getTiempoDistanciaCursor1());
            // The drag flag is cleared on release, so later moves no longer carry the cursor.
            Assert.False(Campo<bool>("moviendoCursor1"));

            // Cursor 2 was made visible above, so the same hover, press, drag and release moves
            // it.
            tp.pantallaPlot_MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, (int)tp.getXcursor2(), (int)YMedio, 0));
            tp.pantallaPlot_botonMouseDown(null, Raton(tp.getXcursor2(), YMedio));
            tp.pantallaPlot_MouseMove(null, new MouseEventArgs(MouseButtons.Left, 0, (int)PixelA(0.8f), (int)YMedio, 0));
            tp.pantallaPlot_botonMouseUp(null, Raton(PixelA(0.8f), YMedio));
            Assert.Equal(tp.getTiempoDistanciaDePixel((int)PixelA(0.8f)), tp.getTiempoDistanciaCursor2());

            // Arrows move cursor 1 (left/right) and cursor 2 (up/down) one pixel's worth.
            float paso = Campo<float>("tiemposDistanciasPorPixel");
            float c1 = tp.getTiempoDistanciaCursor1(), c2 = tp.getTiempoDistanciaCursor2();
            // Right twice and Left once is one step right for cursor 1; Down moves cursor 2 one
            // step back.
            Tecla(Keys.Right); Tecla(Keys.Right); Tecla(Keys.Left);
            Tecla(Keys.Down);
            Assert.Equal(c1 + paso, tp.getTiempoDistanciaCursor1(), 2);
            Assert.Equal(c2 - paso, tp.getTiempoDistanciaCursor2(), 2);

            // Keys 1 and 2 show and hide the cursors.
            Tecla(Keys.D1);
            // D1 hides cursor 1 and NumPad2 hides cursor 2; D2 then shows cursor 2 again.
            Tecla(Keys.NumPad2);
            Assert.False(tp.estaVisibleCursor1());
            Assert.False(tp.estaVisibleCursor2());
            Tecla(Keys.D2);
            Assert.True(tp.estaVisibleCursor2());
        }

        [Fact]
        public void DesplazarConShiftCtrlYPaginas()
        {
            float total = Der;
            Ventana(total * 0.2f, total * 0.4f);
            float ancho = Der - Izq, izq = Izq;

            // Shift moves by 1/40 of the width, Ctrl by 1/10, Ctrl+PageUp (Prior) by a whole width
            // and Ctrl+PageDown back: a width of 20 gives 0.5, 2 and 20.
            Tecla(Keys.Shift | Keys.Right);
            Assert.Equal(izq + ancho / 40, Izq, 1);
            Tecla(Keys.Control | Keys.Right);
            Assert.Equal(izq + ancho / 40 + ancho / 10, Izq, 1);
            Tecla(Keys.Control | Keys.Prior);
            Assert.Equal(izq + ancho / 40 + ancho / 10 + ancho, Izq, 1);
            Tecla(Keys.Control | Keys.Next);
            Assert.Equal(izq + ancho / 40 + ancho / 10, Izq, 1);
            // Every shift moves both edges, so the width never changes.
            Assert.Equal(ancho, Der - Izq, 1);
        }

        [Fact]
        public void DesplazarALaIzquierdaSeDetieneEnCero()
        {
            // Starting 10 past zero, any left shift larger than 10 has to stop at zero.
            Ventana(10, 10 + Der / 4);
            float der = Der;

            Tecla(Keys.Shift | Keys.Left);
            Assert.Equal(0f, Izq);
            // Der falls by exactly 10, so the clamped shift still kept the width.
            Assert.Equal(der - 10, Der, 1);
            Tecla(Keys.Control | Keys.Left);
            Assert.Equal(0f, Izq);
        }

        [Fact]
        public void ClickEnUnaVueltaHaceZoomAEsaVuelta()
        {
            // The master sample supplies the lap start and duration the window is checked against.
            Muestreo m = tp.getMuestreo(tp.getIndiceMuestreoMaster());
            float chico = tp.getTiempoSegmentoChico();
            // The strip sits just above the panel names; its right end is the last lap (2).
            tp.pantallaPlot_botonMouseDown(null, Raton(Campo<int>("zonaGraf_xDer") - 3, Campo<int>("zonaGraf_ySeparaEncabezDeNombrePaneles") - 2));

            float inicio = m.getTiempoInicioVuelta(2);
            // The start snaps down, so the real start lies within one step after Izq; step 5,
            // start 1002 and duration 998 give Izq 1000 and Der (399 + 1) * 5 = 2000.
            Assert.Equal((int)(inicio / chico) * chico, Izq);
            Assert.InRange(inicio, Izq, Izq + chico);
            Assert.Equal(((int)((Izq + m.getDuracionVuelta(2)) / chico) + 1) * chico, Der);
        }

        [Fact]
        public void DobleClickEnElMinimoLlevaElCursor1AlMinimo()
        {
            // The first plotted channel of the group, "Corr Speed".
            Canal canal = tp.getPanel(0).getGrupoRenderable(0).getCanalVisualizado(0);
            tp.setTiempoDistanciaCursor1(0);
            // The min and max cells are laid out from the plot's right edge as graficaPlot draws them.
            float ancho;
            using (Graphics g = Graphics.FromImage(Campo<Bitmap>("pantallaPlotOculta")))
                ancho = (int)g.MeasureString("XX", new Font("Tahoma", 7)).Width
                    + (int)g.MeasureString("*9999999*" + new string('8', tp.getDigitosDecimales()), new Font("Tahoma", 7)).Width;
            float y = tp.getPanel(0).getGrupoRenderable(0).getyArriba() + 5;
            // Three cells back from the right edge and half a cell in is the middle of the min
            // cell.
            float xMinimo = Campo<int>("zonaGraf_xDer") - ancho * 3 + ancho / 2;

            // Clicks = 2 in both events makes this a double click.
            tp.pantallaPlot_botonMouseDown(null, Raton(xMinimo, y, 2));
            tp.pantallaPlot_botonMouseUp(null, Raton(xMinimo, y, 2));

            Assert.Equal(canal.getTiempoDistanciaMinimoVisibleCanal(), tp.getTiempoDistanciaCursor1());
            // Cursor 1 started at 0, so a value above 0 shows it really moved.
            Assert.True(tp.getTiempoDistanciaCursor1() > 0);

            // Only that release is skipped: the next click places cursor 1 under the pointer.
            Point p = new Point((int)PixelA(0.25f), (int)YMedio);
            // The real pointer is put over p as well as passed in the events.
            Cursor.Position = Campo<PictureBox>("pantallaPlot").PointToScreen(p);
            tp.pantallaPlot_botonMouseDown(null, Raton(p.X, p.Y));
            tp.pantallaPlot_botonMouseUp(null, Raton(p.X, p.Y));
            Assert.Equal(tp.getTiempoDistanciaDePixel(p.X), tp.getTiempoDistanciaCursor1());

            // A second filter's row starts again at the min cell: its max cell gives its maximum.
            tp.getPanel(0).getGrupoRenderable(0).agregaFiltro("RPM");
            tp.actualizaCanalesVisualizadosSegunFiltros();
            tp.graficaPlot(true);
            Canal rpm = tp.getPanel(0).getGrupoRenderable(0).getCanalVisualizado(1);
            Assert.Equal("RPM", rpm.getNombre());
            // A row is the height of one channel name in Tahoma 7, truncated.
            float fila;
            using (Graphics g = Graphics.FromImage(Campo<Bitmap>("pantallaPlotOculta")))
                fila = (int)g.MeasureString("Corr Speed", new Font("Tahoma", 7)).Height;
            // One cell right and one row down is the second channel's max cell.
            tp.pantallaPlot_botonMouseDown(null, Raton(xMinimo + ancho, y + fila, 2));
            tp.pantallaPlot_botonMouseUp(null, Raton(xMinimo + ancho, y + fila, 2));
            Assert.Equal(rpm.getTiempoDistanciaMaximoVisibleCanal(), tp.getTiempoDistanciaCursor1());
            // The maximum must differ from the minimum, or the test could not tell which cell was
            // hit.
            Assert.NotEqual(rpm.getTiempoDistanciaMinimoVisibleCanal(), tp.getTiempoDistanciaCursor1());
        }

        [Fact]
        public void PrecisionCambiaLosDecimalesYDevuelveElControl()
        {
            // frmPrecision is modal; the tick picks option 4 and accepts while the button handler
            // waits.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (frmPrecision f in Application.OpenForms.OfType<frmPrecision>().ToList())
                {
                    ((ComboBox)f.Controls.Find("opcionesPrecision", true)[0]).SelectedIndex = 4;
                    ((Button)f.Controls.Find("botonAceptar", true)[0]).PerformClick();
                }
            };
            timer.Start();
            // The timer is disposed even if the handler throws.
            try
            {
                Boton("botonPrecision_Click");
            }
            finally
            {
                timer.Dispose();
            }

            Assert.Equal(4, tp.getDigitosDecimales());
            // The per-channel decimals, here for "S02", follow the new global precision.
            Assert.Equal(4, tp.getDecimalesParaCanal("S02"));
            Assert.Empty(Application.OpenForms.OfType<frmPrecision>());
            // After the dialog the main window must be enabled again.
            Assert.True(ventana.Enabled);

            // A click on the plot gives the keys back to the plot window (KeyPreview takes them there).
            tp.pantallaPlot_botonMouseDown(null, Raton(PixelA(0.5f), YMedio));
            Assert.True(Campo<Form>("formulario").ContainsFocus);
        }
    }
}
