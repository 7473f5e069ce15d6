/*
 * Runs the calculated-channel feature end to end through the real main window. A fresh temporary
 * folder holds the recordings each test writes. Each window test loads two speed ramps with
 * different slopes, plots their speed and opens the math-operations form. It then fills and clicks
 * that form's controls by control name, and checks the table, the channel list, the plot group and
 * the recordings. One test calls MathUtils directly. The last test saves a project in one program
 * instance and reloads it in a fresh one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CSampler_Pro.Tests
{
    public class CanalesCalculadosTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder, which
        /// Dispose removes with everything in it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "calc_" + Guid.NewGuid().ToString("N"));

        public CanalesCalculadosTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        // A 10 s recording at 10 Hz: speed S02 = base + pendiente * seconds, distance S05.
        string Grabacion(string nombre, float pendiente)
        {
            // Times run 0, 100, …, 10000 (101 samples) and distance runs 0 to 500. With pendiente
            // 6, speed goes from 100 to 160; with 2, from 100 to 120.
            var t = Enumerable.Range(0, 101).Select(i => i * 100f).ToArray();
            var d = t.Select(x => x / 20f).ToArray();
            var p = new PlaFile();
            p.Canales.Add(new PlaCanal("S05", "Distance", "m", 10, t, d, d));
            p.Canales.Add(new PlaCanal("S02", "Corr Speed", "km/h", 10, t, t.Select(x => 100 + pendiente * x / 1000).ToArray(), d));
            string path = Path.Combine(dir, nombre);
            p.Write(path);
            return path;
        }

        // P and A1 of the same session visible, their speed plotted in group 0, and the form open.
        frmMain AbrirConVelocidad(out nombreMuestreoResultado form)
        {
            frmMain ventana = Programa.Abrir();
            // Load order decides the indexes: the steeper ramp P is recording 0 and A1 is
            // recording 1, which the later getCanalPorId calls rely on.
            Assert.True(ventana.TP.agregaMuestreo(Grabacion("p.pla", 6)));
            Assert.True(ventana.TP.agregaMuestreo(Grabacion("a1.pla", 2)));
            ventana.TP.setVisibleMuestreo(0, true);
            ventana.TP.setVisibleMuestreo(1, true);
            ventana.TP.getPanel(0).getGrupoRenderable(0).agregaFiltro("Corr Speed");
            ventana.TP.refrescaGrafico();
            ventana.TP.abreFormularios("formoperacionesmatematicas");
            // Single fails the test if the menu key opened no operations form or opened more than
            // one.
            form = ventana.MdiChildren.OfType<nombreMuestreoResultado>().Single();
            return ventana;
        }

        /// <summary>
        /// Find searches nested controls too; indexing [0] throws when the name is absent, so a
        /// renamed control fails loudly.
        /// </summary>
        static T Control<T>(Form f, string nombre) where T : Control => (T)f.Controls.Find(nombre, true)[0];

        // Fills the form as a user does (name, source channel, SUBTRACTION) and presses Agregar.
        static string[] Agregar(nombreMuestreoResultado form, string nombre)
        {
            Control<TextBox>(form, "txtName").Text = nombre;
            Control<ComboBox>(form, "cmbChannel").SelectedItem = "Corr Speed";
            Control<ListBox>(form, "lstOperations").SelectedIndex = 0;
            // Callers treat the returned strings as the texts of the message boxes answered during
            // the click, so an empty array means the add raised no warning.
            return Programa.Responder(DialogResult.OK, () => Control<Button>(form, "btnAdd").PerformClick());
        }

        static string[] FilasTabla(nombreMuestreoResultado form) =>
            Control<DataGridView>(form, "tablaCanales").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colRef"].Value.ToString()).ToArray();

        static string[] ListaCanales(frmMain ventana) =>
            Control<ListView>(ventana.MdiChildren.OfType<frmListaCanales>().Single(), "listadoCanales").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();

        [Fact]
        public void RestaDibujadaEsPMenosA1YQuitarLaBorra()
        {
            using (frmMain ventana = AbrirConVelocidad(out var form))
            {
                Assert.Empty(Agregar(form, "DifVel"));
                Assert.Equal(new[] { "DifVel" }, FilasTabla(form));
                Assert.Contains("DifVel", ListaCanales(ventana));

                // Dropping the channel name on a group adds it as a filter there.
                Grupo grupo = ventana.TP.getPanel(0).getGrupoRenderable(0);
                grupo.agregaFiltro("DifVel");
                ventana.TP.refrescaGrafico();

                // DifVel is looked up by name, while the two source curves are looked up by
                // channel id S02 and recording index 0 (P) and 1 (A1).
                Canal dif = grupo.getCanal("DifVel", 0), p = grupo.getCanalPorId("S02", 0), a1 = grupo.getCanalPorId("S02", 1);
                Assert.True(p.getCantPixelesCanal() > 100);
                Assert.Equal(p.getCantPixelesCanal(), dif.getCantPixelesCanal());
                // Equality is exact per pixel, so the calculated curve must be sampled on the same
                // pixel grid as its sources.
                for (int j = 0; j < dif.getCantPixelesCanal(); j++)
                    Assert.Equal(p.getValorYcursor(j) - a1.getValorYcursor(j), dif.getValorYcursor(j));
                // P - A1 = 4 km/h per second over 10 s.
                Assert.InRange(dif.getMaximo(), 39f, 41f);
                // At t = 0 both ramps read 100 km/h, so the difference starts at 0.
                Assert.InRange(dif.getMinimo(), -1f, 1f);

                var tabla = Control<DataGridView>(form, "tablaCanales");
                // The delete-column click handler is private, so it is invoked by reflection with
                // the colDelete column index and row 0, the only row.
                typeof(nombreMuestreoResultado).GetMethod("tablaCanales_CellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { tabla, new DataGridViewCellEventArgs(tabla.Columns["colDelete"].Index, 0) });

                Assert.Empty(FilasTabla(form));
                Assert.DoesNotContain("DifVel", ListaCanales(ventana));
                Assert.False(grupo.existeFiltro("DifVel"));
                Assert.Null(grupo.getCanal("DifVel", 0));
                Assert.Equal(-1, ventana.TP.getMuestreo(0).getIndiceDeCanal("DifVel"));
            }
        }

        /// <summary>
        /// Running maximum of 1,3,2,5,4 is 1,3,3,5,5, and the first entry is then replaced by 3.
        /// The running minimum of 5,3,4,1,2 is 5,3,3,1,1, and its first entry likewise becomes 3.
        /// </summary>
        [Fact]
        public void MaximoYMinimoAcumuladosYRegresionDeUnaSerieLarga()
        {
            // Index 0 copies index 1, as in the moving average.
            Assert.Equal(new double[] { 3, 3, 3, 5, 5 }, MathUtils.CalculateMaximum(new double[] { 1, 3, 2, 5, 4 }));
            Assert.Equal(new double[] { 3, 3, 3, 1, 1 }, MathUtils.CalculateMinimum(new double[] { 5, 3, 4, 1, 2 }));

            // 50000 samples on the line 2i + 1: the index squared passes int's range past 46340.
            double[] recta = Enumerable.Range(0, 50000).Select(i => 2.0 * i + 1).ToArray();
            MathUtils.CalculateLinearRegression(recta, out double pendiente, out double ordenada);
            Assert.Equal(2, pendiente, 6);
            Assert.Equal(1, ordenada, 3);
            // The range overload still yields intercept 1, so x is the absolute sample index, not
            // the offset from 10000.
            MathUtils.CalculateLinearRegression(recta, 10000, 49999, out pendiente, out ordenada);
            Assert.Equal(2, pendiente, 6);
            Assert.Equal(1, ordenada, 3);
        }

        [Fact]
        public void NombreRepetidoOVacioSeRechaza()
        {
            using (frmMain ventana = AbrirConVelocidad(out var form))
            {
                Assert.Empty(Agregar(form, "DifVel"));
                // The duplicate check ignores case and also covers existing channel names such as
                // the source channel itself.
                Assert.Contains(Agregar(form, "difvel"), d => d.Contains("Ya existe"));
                Assert.Contains(Agregar(form, "Corr Speed"), d => d.Contains("Ya existe"));
                Assert.Contains(Agregar(form, "   "), d => d.Contains("nombre"));
                Assert.Equal(new[] { "DifVel" }, FilasTabla(form));
                // None of the three rejected attempts added a row or a definition.
                Assert.Single(ventana.TP.getCalcCh());
            }
        }

        [Fact]
        public void AlOcultarElPrincipalElCanalPasaAlNuevoPrincipal()
        {
            using (frmMain ventana = AbrirConVelocidad(out var form))
            {
                Agregar(form, "DifVel");
                Assert.NotEqual(-1, ventana.TP.getMuestreo(0).getIndiceDeCanal("DifVel"));

                // Hiding recording 0 makes recording 1 the main one, and the calculated channel is
                // expected to move to it.
                ventana.TP.setVisibleMuestreo(0, false);

                Assert.Equal(-1, ventana.TP.getMuestreo(0).getIndiceDeCanal("DifVel"));
                Canal dif = ventana.TP.getMuestreo(1).getCanal(ventana.TP.getMuestreo(1).getIndiceDeCanal("DifVel"));
                Assert.False(dif.getEsCanalFisico());
                Assert.Equal(0, dif.getOrdenCargaMuestreo());
            }
        }

        [Fact]
        public void ProyectoGrabadoConCanalCalculadoSeVuelveACargar()
        {
            string proyecto = Path.Combine(dir, "proy.cpf");
            using (frmMain ventana = AbrirConVelocidad(out var form))
            {
                Agregar(form, "DifVel");
                ventana.TP.getPanel(0).getGrupoRenderable(0).agregaFiltro("DifVel");
                ventana.TP.refrescaGrafico();
                // The private current-project path is set by reflection so the save targets the
                // temporary file; 1.03f pairs with cargaProyectoV103 below.
                typeof(ixlefenPlot).GetField("PRY_pathCompletoArchivoProyectoActual", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ventana.TP, proyecto);
                Assert.Empty(Programa.Responder(DialogResult.OK, () => ventana.TP.grabaProyecto(false, 1.03f)));
            }

            // A fresh program has no calculated channel defined.
            using (frmMain ventana = Programa.Abrir())
            {
                // The S02 curve of recording 1 in group 0 shows that the plotted layout came back
                // along with both recordings.
                Assert.Empty(Programa.Responder(DialogResult.OK, () => ventana.TP.cargaProyectoV103(proyecto)));
                Assert.Equal(2, ventana.TP.getCantMuestreosVisibles());
                Assert.True(ventana.TP.getPanel(0).getGrupoRenderable(0).getCanalPorId("S02", 1) != null);
            }
        }
    }
}
