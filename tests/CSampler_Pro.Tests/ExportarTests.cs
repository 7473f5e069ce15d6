/*
 * Tests CSV export through frmExport. Each test writes a generated recording, loads it into the
 * main window's plot (TP) and makes one entry visible. Exportar then fills the export form's
 * controls and clicks Exportar while Responder answers any dialogs with OK. The CSV is read back
 * row by row and checked at fixed positions: metadata rows near the top, the header row that
 * starts with "Time (s)", and one data row per sampling step.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CSampler_Pro.Tests
{
    public class ExportarTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "export_" + Guid.NewGuid().ToString("N"));

        public ExportarTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Find searches nested controls as well. Indexing [0] throws if no control has that name.
        /// </summary>
        static T Control<T>(Form f, string nombre) where T : Control => (T)f.Controls.Find(nombre, true)[0];

        // Opens the export form on the program's master and presses Exportar with the given
        // channels ticked, options and file name (as the save dialog leaves it in the box).
        static string[] Exportar(frmMain ventana, string csv, int hz, bool completo, params string[] canales)
        {
            using (var form = new frmExport(ventana.TP))
            {
                form.Show();
                var lista = Control<CheckedListBox>(form, "listaCanales");
                for (int i = 0; i < lista.Items.Count; i++)
                    lista.SetItemChecked(i, canales.Any(c => lista.Items[i].ToString().StartsWith(c + " (")));
                Control<NumericUpDown>(form, "muestreoHz").Value = hz;
                Control<CheckBox>(form, "opcionTiempo").Checked = true;
                Control<CheckBox>(form, "opcionArchivoCompleto").Checked = completo;
                Control<TextBox>(form, "archivo").Text = csv;
                // Callers search the dialog texts returned here for the outcome message.
                return Programa.Responder(DialogResult.OK, () => Control<Button>(form, "botonExportar").PerformClick());
            }
        }

        /// <summary>
        /// Splits each line on commas and strips the surrounding quotes, so a value that contains a
        /// comma would be split in two.
        /// </summary>
        static string[][] Filas(string csv) =>
            File.ReadAllLines(csv).Select(l => l.Split(',').Select(x => x.Trim('"')).ToArray()).ToArray();

        [Fact]
        public void ExportaDosCanalesA10HzConTiempo()
        {
            // 2 s: Corr Speed at 20 Hz = ms / 10, RPM at 10 Hz = 1000 + ms.
            var t20 = Enumerable.Range(0, 40).Select(i => i * 50f).ToArray();
            var t10 = Enumerable.Range(0, 20).Select(i => i * 100f).ToArray();
            var p = new PlaFile { Duracion = 2000 };
            p.Canales.Add(new PlaCanal("S02", "Corr Speed", "km/h", 20, t20, t20.Select(x => x / 10).ToArray(), t20));
            p.Canales.Add(new PlaCanal("IN1", "RPM", "rpm", 10, t10, t10.Select(x => 1000 + x).ToArray(), t10));
            p.Canales.Add(new PlaCanal("S05", "Distance", "m", 10, t10, t10, t10));
            string pla = Path.Combine(dir, "exp.pla"), csv = Path.Combine(dir, "exp.csv");
            p.Write(pla);

            using (frmMain ventana = Programa.Abrir())
            {
                Assert.True(ventana.TP.agregaMuestreo(pla));
                // Making entry 0 visible makes it the master, which is the entry the export form
                // reads.
                ventana.TP.setVisibleMuestreo(0, true);

                // With no channel ticked, the form warns the user and writes no file.
                Assert.Contains(Exportar(ventana, csv, 10, false), d => d.Contains("al menos un canal"));
                Assert.False(File.Exists(csv));

                Assert.Contains(Exportar(ventana, csv, 10, false, "Corr Speed", "RPM"), d => d.Contains("finalizada"));
            }

            string[][] filas = Filas(csv);
            Assert.Equal(new[] { "File", "exp.pla" }, filas[1]);
            Assert.Equal(new[] { "Driver", "J. Perez" }, filas[2]);
            Assert.Equal(new[] { "Sampling (Hz)", "10" }, filas[15]);
            // The header row is found by its first cell and not by a fixed index, so the data rows
            // are everything after it.
            int h = Array.FindIndex(filas, f => f[0] == "Time (s)");
            Assert.Equal(new[] { "Time (s)", "Corr Speed (km/h)", "RPM (rpm)" }, filas[h]);
            var datos = filas.Skip(h + 1).ToArray();
            Assert.Equal(20, datos.Length);
            // Row 5 at 10 Hz is 0.5 s, that is 500 ms: Corr Speed is 500 / 10 = 50 and RPM is 1000
            // + 500 = 1500.
            Assert.Equal(new[] { "0.500", "50", "1500" }, datos[5]);
            // The last of 20 rows is 1.9 s (190 and 2900). The 20 Hz channel therefore appears
            // only at every second sample.
            Assert.Equal(new[] { "1.900", "190", "2900" }, datos[19]);
        }

        [Fact]
        public void ArchivoCompletoExportaLaSesionDeLaVueltaPrincipal()
        {
            string pla = Path.Combine(dir, "vueltas.pla"), csv = Path.Combine(dir, "v.csv");
            PlaFile.Simple(laps: 2).Write(pla);

            using (frmMain ventana = Programa.Abrir())
            {
                Assert.True(ventana.TP.agregaMuestreo(pla));
                ventana.TP.setVisibleMuestreo(1, true);   // lap 1 is the master
                long sesion = ventana.TP.getMuestreo(0).getDuracionLong(), vuelta = ventana.TP.getMuestreo(1).getDuracionLong();
                // The session must exceed the lap by more than 5 s, so the two row counts below
                // cannot be equal.
                Assert.True(sesion > vuelta + 5000);

                Exportar(ventana, csv, 1, false, "RPM");
                // 19 rows are metadata plus the header. At 1 Hz the data rows are the duration in
                // ms rounded up to whole seconds, for example 61500 ms gives 62 rows.
                Assert.Equal((vuelta + 999) / 1000, Filas(csv).Length - 19);
                Exportar(ventana, csv, 1, true, "RPM");
                // With the complete-file option, the same lap as master exports the whole
                // session's length.
                Assert.Equal((sesion + 999) / 1000, Filas(csv).Length - 19);
            }
        }
    }
}
