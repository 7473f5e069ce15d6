/*
 * Tests the GPS track window (frmGPStracking) and the circuit display on the plot. Each test loads
 * a generated recording through Cargar, which also makes entry 0 the master, then redraws with
 * graficaPlot and reads pixels from the track window's picture. Esperado recomputes where a sample
 * should be drawn from the extremes of the latitude and longitude channels. HayColor accepts the
 * colour within one pixel, so the tests check both the mapping and the yellow cursor marker
 * without depending on exact rounding. The split-into-laps tests call the popup menu handler by
 * reflection, passing a menu item that carries the command's text.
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
    public class GPSTests : IDisposable
    {
        /// <summary>
        /// Private instance members are reached by reflection with these flags.
        /// </summary>
        const BindingFlags Privado = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly string dir = Path.Combine(Path.GetTempPath(), "gps_" + Guid.NewGuid().ToString("N"));

        public GPSTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        // Writes the recording, loads it as the file manager does and makes it visible (the master).
        Muestreo Cargar(frmMain ventana, PlaFile pla)
        {
            // The name comes from the current count, so a second load in the same test does not
            // overwrite the first file.
            string path = Path.Combine(dir, "r" + ventana.TP.getCantMuestreos() + ".pla");
            pla.Write(path);
            // Loading must show no dialog.
            Assert.Empty(Programa.Responder(DialogResult.OK, () => Assert.True(ventana.TP.agregaMuestreo(path))));
            ventana.TP.setVisibleMuestreo(0, true);
            return ventana.TP.getMuestreo(0);
        }

        static Bitmap Imagen(frmMain ventana) =>
            (Bitmap)ventana.MdiChildren.OfType<frmGPStracking>().Single().getPicture().Image;

        // Where sample i should be: a 10 px margin, column 0 the minimum longitude, row 0 the
        // maximum latitude, the box stretched over the picture.
        static Point Esperado(Bitmap bmp, Muestreo m, int i)
        {
            Canal lat = m.getCanal(m.getIndiceCanalGPSLatitude()), lon = m.getCanal(m.getIndiceCanalGPSLongitude());
            // Degrees per pixel over the picture less both margins. For example, a longitude span
            // of 0.004 on a 420 px picture gives 0.00001 per px, so a sample at minimum + 0.002
            // lands at x = 10 + 200 = 210.
            float gx = (lon.getMaximo() - lon.getMinimo()) / (bmp.Width - 20), gy = (lat.getMaximo() - lat.getMinimo()) / (bmp.Height - 20);
            // The y axis is inverted, so the maximum latitude is drawn at the top.
            return new Point(10 + (int)((lon.getMuestra(i) - lon.getMinimo()) / gx), 10 + (int)((lat.getMaximo() - lat.getMuestra(i)) / gy));
        }

        // True when the colour is at p or one pixel around it (float rounding).
        static bool HayColor(Bitmap bmp, Point p, Color c) =>
            Enumerable.Range(-1, 3).Any(dx => Enumerable.Range(-1, 3).Any(dy =>
                p.X + dx >= 0 && p.Y + dy >= 0 && p.X + dx < bmp.Width && p.Y + dy < bmp.Height && bmp.GetPixel(p.X + dx, p.Y + dy).ToArgb() == c.ToArgb()));

        [Fact]
        public void GPSTracking_DibujaElRecorridoYElMarcadorSigueAlCursor1()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                Muestreo m = Cargar(ventana, PlaFile.Simple(laps: 2));
                Canal lat = m.getCanal(m.getIndiceCanalGPSLatitude()), lon = m.getCanal(m.getIndiceCanalGPSLongitude());
                int n = (int)lat.getCantMuestras();

                ventana.TP.setTiempoDistanciaCursor1(12345f);
                ventana.TP.graficaPlot(false);
                Bitmap bmp = Imagen(ventana);

                // The samples at the edges of the box land on the margins, in the recording's colour.
                foreach (int i in new[] {
                    Enumerable.Range(0, n).OrderBy(k => lat.getMuestra(k)).First(), Enumerable.Range(0, n).OrderBy(k => lat.getMuestra(k)).Last(),
                    Enumerable.Range(0, n).OrderBy(k => lon.getMuestra(k)).First(), Enumerable.Range(0, n).OrderBy(k => lon.getMuestra(k)).Last() })
                {
                    Assert.True(HayColor(bmp, Esperado(bmp, m, i), m.getColorMuestreo()), "muestra " + i + " en " + Esperado(bmp, m, i));
                }
                // GPS samples come every 100 ms: cursor 1 at 12345 ms is on sample 123.
                Assert.True(HayColor(bmp, Esperado(bmp, m, 123), Color.Yellow));

                // 40000 ms is sample 400; the marker moves there and leaves no yellow at its old
                // place.
                ventana.TP.setTiempoDistanciaCursor1(40000f);
                ventana.TP.graficaPlot(false);
                bmp = Imagen(ventana);
                Assert.True(HayColor(bmp, Esperado(bmp, m, 400), Color.Yellow));
                Assert.False(HayColor(bmp, Esperado(bmp, m, 123), Color.Yellow));
            }
        }

        [Fact]
        public void GPSTracking_EnDistanciaElMarcadorSumaElDesplazamientoDelArchivo()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                Muestreo m = Cargar(ventana, PlaFile.Simple(laps: 2));
                Canal lat = m.getCanal(m.getIndiceCanalGPSLatitude());
                // The X axis switches to distance, so cursor 1 is read in metres.
                ventana.TP.setModoEjeX(ixlefenPlot.MODO_EN_DISTANCIAS);
                // Shifts the master 50 m along the X axis.
                m.setScrollX(50f);
                ventana.TP.setTiempoDistanciaCursor1(300f);
                ventana.TP.graficaPlot(false);

                // The last sample at or before 300 m plus the 50 m shift.
                int i = Enumerable.Range(0, (int)lat.getCantMuestras()).Last(k => lat.getDistancia(k) <= 350f);
                int sinDesplazar = Enumerable.Range(0, (int)lat.getCantMuestras()).Last(k => lat.getDistancia(k) <= 300f);
                Bitmap bmp = Imagen(ventana);
                Assert.True(HayColor(bmp, Esperado(bmp, m, i), Color.Yellow));
                Assert.False(HayColor(bmp, Esperado(bmp, m, sinDesplazar), Color.Yellow));
            }
        }

        [Fact]
        public void MostrarCircuito_DibujaElCircuitoDelPrincipalCentradoEnElGrafico()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                Cargar(ventana, PlaFile.Simple(laps: 1));
                // Calls the toolbar button's handler on the main window.
                typeof(frmMain).GetMethod("botonMostrarCircuito_Click", Privado).Invoke(ventana, new object[] { null, EventArgs.Empty });

                Assert.True(ventana.TP.getMostrarcircuito());
                // The circuit is drawn for the master entry.
                Assert.Equal(ventana.TP.getIndiceMuestreoMaster(), ventana.TP.getIndiceMuestreoMostrarCircuito());
                // Reads a private field of the plot and converts it to float.
                float Campo(string nombre) => Convert.ToSingle(typeof(ixlefenPlot).GetField(nombre, Privado).GetValue(ventana.TP));
                // The circuit's centre must lie within 1 px of the plot area's horizontal centre.
                Assert.InRange(Campo("xGraficoCircuito") + Campo("anchoGraficoCircuito") / 2 - (Campo("zonaGraf_xIzq") + Campo("zonaGraf_xDer")) / 2, -1f, 1f);
            }
        }

        [Fact]
        public void DividirEnVueltas_HaceUnaVueltaPorCadaCruceDeLaLineaDelCursor1()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                // Three times round a circle of 1000 m, recorded without lap records.
                PlaFile pla = PlaFile.Simple(laps: 3);
                pla.Vueltas.Clear();
                Muestreo m = Cargar(ventana, pla);
                // With no lap records, only the session entry is added.
                Assert.Equal(1, ventana.TP.getCantMuestreos());

                // Cursor 1 where the track is at 1500 m: it passes there at 500, 1500 and 2500 m.
                Canal lat = m.getCanal(m.getIndiceCanalGPSLatitude());
                // The first sample at or past 1500 m on the track.
                int enCursor = Enumerable.Range(0, (int)lat.getCantMuestras()).First(k => lat.getDistancia(k) >= 1500f);
                // Cursor 1 is set by that sample's time, because the axis is in time.
                ventana.TP.setTiempoDistanciaCursor1(lat.getTiempo(enCursor));
                ventana.TP.graficaPlot(false);

                frmGPStracking gps = ventana.MdiChildren.OfType<frmGPStracking>().Single();
                Assert.Empty(Programa.Responder(DialogResult.OK, () =>
                    typeof(frmGPStracking).GetMethod("SubMenuPopUp_ClickItem", Privado).Invoke(gps, new object[] { new ToolStripMenuItem("Dividir en Vueltas"), EventArgs.Empty })));

                // The split adds one entry per crossing: the session plus laps 1 to 3.
                Assert.Equal(new[] { 0, 1, 2, 3 }, Enumerable.Range(0, ventana.TP.getCantMuestreos()).Select(k => ventana.TP.getMuestreo(k).getNroVuelta()));
                Assert.Equal(3, m.getCantTotalVueltas());
                // Lap 2 starts where cursor 1 is.
                Assert.InRange(m.getTiempoInicioVuelta(2), lat.getTiempo(enCursor) - 200, lat.getTiempo(enCursor) + 200);
                // Splitting marks the project as modified.
                Assert.True(ventana.TP.modificadoProyecto());
            }
        }

        [Fact]
        public void DividirEnVueltas_SinGPSLoDiceYNoCambiaNada()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                PlaFile pla = PlaFile.Simple(laps: 2);
                // Removing every channel named GPS leaves no track to split.
                pla.Canales.RemoveAll(c => c.Nombre.StartsWith("GPS"));
                Cargar(ventana, pla);
                int cantidad = ventana.TP.getCantMuestreos();
                ventana.TP.graficaPlot(false);

                frmGPStracking gps = ventana.MdiChildren.OfType<frmGPStracking>().Single();
                string[] dialogos = Programa.Responder(DialogResult.OK, () =>
                    typeof(frmGPStracking).GetMethod("SubMenuPopUp_ClickItem", Privado).Invoke(gps, new object[] { new ToolStripMenuItem("Dividir en Vueltas"), EventArgs.Empty }));

                // Exactly one dialog, and it mentions GPS.
                Assert.Single(dialogos);
                Assert.Contains("GPS", dialogos[0]);
                // Neither the entries nor the project's modified flag change.
                Assert.Equal(cantidad, ventana.TP.getCantMuestreos());
                Assert.False(ventana.TP.modificadoProyecto());
            }
        }
    }
}
