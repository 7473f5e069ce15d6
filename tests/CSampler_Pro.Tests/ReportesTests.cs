/*
 * Tests for the report panels and the date-range dialog. Each test opens the main window and
 * writes recordings into a temporary directory. It loads them through TP the same way the file
 * manager does, then switches to the report view. Finally it checks the rows, columns, painted
 * headers, subscribed handlers or stored dates. xUnit builds a new instance per test, so every
 * test gets its own directory, created by the constructor and removed by Dispose. Campo, Llamar,
 * Pulsar and Responder come from Programa through the static import and reach private members or
 * answer message boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using static CSampler_Pro.Tests.Programa;

namespace CSampler_Pro.Tests
{
    // Report panels: the general summary per engine, the events per engine and the date range.
    public class ReportesTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form adds 32 hex digits with no hyphens, so concurrent tests never share a
        /// directory.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "reportes_" + Guid.NewGuid().ToString("N"));

        public ReportesTests() { Directory.CreateDirectory(dir); }
        /// <summary>
        /// The recursive delete also removes the .pla files written by Cargar.
        /// </summary>
        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// These flags are needed to read the protected Events property of Component in the
        /// handler-count test.
        /// </summary>
        const BindingFlags Todo = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        // Loads the recordings as the file manager does and shows the first one.
        void Cargar(frmMain ventana, params (string Nombre, PlaFile Pla)[] archivos)
        {
            // Each recording is written under its own name before loading. Asserting on
            // agregaMuestreo makes a rejected file fail here rather than later in the report
            // assertions.
            foreach (var a in archivos)
            {
                string path = Path.Combine(dir, a.Nombre);
                a.Pla.Write(path);
                Assert.True(ventana.TP.agregaMuestreo(path));
            }
            // Only index 0 is made visible, and then the loaded list is refreshed.
            ventana.TP.setVisibleMuestreo(0, true);
            ventana.TP.muestraMuestreosCargados();
        }

        /// <summary>
        /// Builds a one-lap recording with the given engine and driver, appending each alarm as an
        /// (Id, Status) pair in the order given.
        /// </summary>
        static PlaFile Grabacion(string motor, string piloto, params (string Id, byte Status)[] alarmas)
        {
            var p = PlaFile.Simple(laps: 1);
            p.Motor = motor;
            p.Piloto = piloto;
            p.Alarmas.AddRange(alarmas);
            return p;
        }

        /// <summary>
        /// Calls the private popup handler directly with a fresh menu item, so the item text is the
        /// only thing that picks the report.
        /// </summary>
        static void MenuReporte(frmMain ventana, string item) =>
            Llamar(ventana.TP, "SubMenuPopUp_ClickItem", new ToolStripMenuItem(item), EventArgs.Empty);

        /// <summary>
        /// Turns each row into its subitem texts, mapping null to "" so empty cells compare equal
        /// to "".
        /// </summary>
        static string[][] Filas(ListView lista) =>
            lista.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text ?? "").ToArray()).ToArray();

        [Fact]
        public void PanelTipoReporteMuestraElResumenConUnaFilaPorGrabacionYColumnasConNombre()
        {
            using (var ventana = Programa.Abrir())
            {
                var a = PlaFile.Simple(laps: 1, extras: true);
                // 3,723,000 ms is 3,723 s, which is 1 h 2 min 3 s. That is why column 5 reads
                // 01:02:03,000.
                a.Contadores[0] = ("IN1", 3723000);
                Cargar(ventana, ("a.pla", a), ("b.pla", Grabacion("Motor 7", "M. Gomez")));

                Campo<ToolStripButton>(ventana, "botonReportes").PerformClick();

                ListView hoja = Campo<ListView>(ventana.TP, "reportePanel");
                Assert.True(hoja.Visible);
                // Only the first nine headers are checked, so any extra columns are allowed.
                Assert.Equal(new[] { "Archivo", "Motor", "Piloto", "N° Taldavo", "Tiempo de Prueba", "RPM", "Corr Speed", "Eventos", "% Scoring" },
                    hoja.Columns.Cast<ColumnHeader>().Take(9).Select(c => c.Text));
                var filas = Filas(hoja);
                Assert.Equal(2, filas.Length);
                Assert.Equal(new[] { "a.pla", "Motor 12", "J. Perez" }, filas[0].Take(3));
                Assert.Equal("01:02:03,000", filas[0][5]);
                // Only the alarm on S02 is an event: IN1 has status 0 and E11 is always left out.
                Assert.Equal("Corr Speed\n", filas[0][7]);
                Assert.Equal(new[] { "b.pla", "Motor 7", "M. Gomez" }, filas[1].Take(3));
                // Concatenating the two cells checks that both are empty in one assertion.
                Assert.Equal("", filas[1][5] + filas[1][7]);

                Campo<ToolStripButton>(ventana, "botonGraficoXY").PerformClick();
                // Switching to the XY plot must hide the report sheet.
                Assert.False(hoja.Visible);
            }
        }

        [Fact]
        public void EventosPorMotorListaLosEventosAgrupadosPorMotorYResumenPideLasFechas()
        {
            using (var ventana = Programa.Abrir())
            {
                // Two recordings share Motor 12. The expected rows put Motor 12 before Motor 7 and
                // keep load order inside a group. a.pla gives only Corr Speed because IN1 has
                // status 0 and E11 is excluded. c.pla gives RPM then PTC LapTime, following alarm
                // order.
                Cargar(ventana,
                    ("a.pla", Grabacion("Motor 12", "J. Perez", ("S02", 1), ("IN1", 0), ("E11", 1))),
                    ("b.pla", Grabacion("Motor 7", "M. Gomez", ("IN1", 2))),
                    ("c.pla", Grabacion("Motor 12", "A. Ruiz", ("IN1", 1), ("S01", 3))));
                Campo<ToolStripButton>(ventana, "botonReportes").PerformClick();

                MenuReporte(ventana, "Eventos por Motor");

                ListView hoja = Campo<ListView>(ventana.TP, "reportePanel");
                Assert.Equal(new[] { "Motor", "Archivo", "Piloto", "Evento" }, hoja.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Equal(new[]
                {
                    new[] { "Motor 12", "a.pla", "J. Perez", "Corr Speed" },
                    new[] { "Motor 12", "c.pla", "A. Ruiz", "RPM" },
                    new[] { "Motor 12", "c.pla", "A. Ruiz", "PTC LapTime" },
                    new[] { "Motor 7", "b.pla", "M. Gomez", "RPM" },
                }, Filas(hoja));

                // The from-date is remembered so the test can show that cancelling the dialog
                // leaves it unchanged.
                DateTime desde = ventana.TP.getFechaDesdeReportes();
                string[] vistos = Programa.Responder(DialogResult.Cancel, () => MenuReporte(ventana, "Resumen General por Motor"));

                Assert.Single(vistos);
                Assert.StartsWith("Fechas del Reporte", vistos[0]);
                Assert.Equal(desde, ventana.TP.getFechaDesdeReportes());
                // After the cancel, the sheet is back on the general summary, with Archivo first
                // and one row for each of the three recordings.
                Assert.Equal("Archivo", hoja.Columns[0].Text);
                Assert.Equal(3, hoja.Items.Count);
            }
        }

        // The header row as the screen shows it: reportePanel_DrawColumnHeader fills it yellow.
        static bool CabeceraVisible(ListView hoja)
        {
            // DoEvents lets pending painting finish first. CopyFromScreen reads real screen
            // pixels, so the sheet must be on screen and uncovered for row y=4 to show yellow.
            Application.DoEvents();
            using (var bmp = new Bitmap(hoja.Width, 8))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(hoja.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                return Enumerable.Range(0, bmp.Width).Any(x => bmp.GetPixel(x, 4).ToArgb() == Color.Yellow.ToArgb());
            }
        }

        [Fact]
        public void LaHojaMuestraSusCabecerasTrasCambiarDeTipoYVolverDeXY()
        {
            using (var ventana = Programa.Abrir())
            {
                Cargar(ventana, ("a.pla", PlaFile.Simple(laps: 1)));
                Pulsar(ventana, "botonReportes");
                ListView hoja = Campo<ListView>(ventana.TP, "reportePanel");

                // Headers must still be painted after the report type changes and after a round
                // trip through the XY view.
                MenuReporte(ventana, "Eventos por Motor");
                Assert.True(CabeceraVisible(hoja));

                Pulsar(ventana, "botonGraficoXY");
                Pulsar(ventana, "botonReportes");
                Assert.True(CabeceraVisible(hoja));
            }
        }

        [Fact]
        public void LosManejadoresDeLaHojaSeAgreganUnaSolaVezAunqueSeRedibuje()
        {
            using (var ventana = Programa.Abrir())
            {
                Cargar(ventana, ("a.pla", PlaFile.Simple(laps: 1, extras: true)));
                Campo<ToolStripButton>(ventana, "botonReportes").PerformClick();
                // Three redraws would give three subscriptions if the handlers were added on every
                // redraw.
                for (int i = 0; i < 3; i++)
                    ventana.TP.graficaPlot(true);

                ListView hoja = Campo<ListView>(ventana.TP, "reportePanel");
                // Event keys are private static fields: MouseUpEvent on Control and
                // DrawSubItemEvent on ListView. They index the list returned by the protected
                // Events property.
                var eventos = (EventHandlerList)typeof(Component).GetProperty("Events", Todo).GetValue(hoja);
                object clave(string nombre) => typeof(Control).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // reportePanel_MouseUp selects the row and pantallaPlot_botonMouseUp opens the menu.
                Assert.Equal(2, eventos[clave("MouseUpEvent")].GetInvocationList().Length);
                Assert.Single(eventos[typeof(ListView).GetField("DrawSubItemEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)].GetInvocationList());
            }
        }

        [Fact]
        public void ElDialogoDeFechasRechazaUnRangoInvertidoYAceptaUnoValido()
        {
            using (var ventana = Programa.Abrir())
            using (var dialogo = new frmFechasReportes(ventana.TP))
            {
                // The starting range is kept to show that a rejected range stores nothing.
                DateTime desde = ventana.TP.getFechaDesdeReportes(), hasta = ventana.TP.getFechaHastaReportes();
                dialogo.Show();
                // From 20 March to 16 March is inverted, so the dialog must refuse it.
                Campo<DateTimePicker>(dialogo, "fechaDesde").Value = new DateTime(2024, 3, 20);
                Campo<DateTimePicker>(dialogo, "fechaHasta").Value = new DateTime(2024, 3, 16);

                // The one message box is answered with OK. The dates stay as they were and the
                // dialog remains open.
                string[] vistos = Programa.Responder(DialogResult.OK, () => Campo<Button>(dialogo, "botonAceptar").PerformClick());

                Assert.Single(vistos);
                Assert.Equal(desde, ventana.TP.getFechaDesdeReportes());
                Assert.Equal(hasta, ventana.TP.getFechaHastaReportes());
                Assert.True(dialogo.Visible);

                // From 16 March 12:00 to 16 March is accepted because only the day counts. The
                // from-date becomes 16 March 00:00, and the to-date becomes the last tick of 16
                // March, one tick before 17 March.
                Campo<DateTimePicker>(dialogo, "fechaDesde").Value = new DateTime(2024, 3, 16, 12, 0, 0);
                Campo<Button>(dialogo, "botonAceptar").PerformClick();

                Assert.Equal(new DateTime(2024, 3, 16), ventana.TP.getFechaDesdeReportes());
                Assert.Equal(new DateTime(2024, 3, 17).AddTicks(-1), ventana.TP.getFechaHastaReportes());
                Assert.Equal(DialogResult.OK, dialogo.DialogResult);
            }
        }
    }
}
