/*
 * Checks the main window's startup layout, the new, reset and window-arrangement buttons, and
 * closing with unsaved changes. Each test opens a fresh frmMain through Programa.Abrir and presses
 * toolbar buttons with Programa.Pulsar. When a confirmation is expected, it wraps the press in
 * Programa.Responder, whose returned list shows how many dialogs appeared and what they said.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CSampler_Pro.Tests
{
    public class ProgramaTests
    {
        /// <summary>
        /// Sets the private modified flag directly, so the tests reach the save prompt without
        /// making a real edit. If the field name did not match, GetField would return null and
        /// SetValue would throw.
        /// </summary>
        private static void marcarModificado(ixlefenPlot tp)
        {
            typeof(ixlefenPlot).GetField("PRY_modificadoProyectoActual", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tp, true);
        }

        [Fact]
        public void AlIniciarAbreGraficoYVentanasLaterales()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                // Startup opens four MDI children: the data, plot, channel list and GPS windows.
                Assert.Equal(4, ventana.MdiChildren.Length);
                Form datos = ventana.MdiChildren.Single(f => f is frmDatosGraficar);
                Form grafico = ventana.MdiChildren.Single(f => f is frmPrincipal);
                Assert.Contains(ventana.MdiChildren, f => f is frmListaCanales);
                Assert.Contains(ventana.MdiChildren, f => f is frmGPStracking);
                Assert.Equal(0, datos.Left);
                // The data window sits at the left edge, and the plot window starts exactly where
                // the data window ends.
                Assert.Equal(datos.Width, grafico.Left);
                // An unsaved project shows "Sin Nombre: " before the main title.
                Assert.Equal("Sin Nombre: " + ventana.TP.getTituloFormMain(), grafico.Text);
            }
        }

        /// <summary>
        /// Both buttons must ask the same question and leave the project in the same empty state.
        /// </summary>
        [Theory]
        [InlineData("botonNuevoProyecto")]
        [InlineData("botonResetearTodo")]
        public void NuevoYResetearPreguntanSiHayCambiosYVacianElProyecto(string boton)
        {
            string archivo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "nuevo-" + System.Guid.NewGuid().ToString("N") + ".pla");
            PlaFile.Simple(laps: 1).Write(archivo);
            using (frmMain ventana = Programa.Abrir())
            {
                Assert.True(ventana.TP.agregaMuestreo(archivo));
                ventana.TP.setVisibleMuestreo(0, true);
                ventana.TP.refrescaInterface();
                ventana.TP.getPanel(0).setNombre("Otro");
                marcarModificado(ventana.TP);

                // Cancel answers the single prompt and leaves the project still modified.
                Assert.Single(Programa.Responder(DialogResult.Cancel, () => Programa.Pulsar(ventana, boton)));
                Assert.True(ventana.TP.modificadoProyecto());

                // No discards the changes without saving, so the project is emptied.
                string[] dialogos = Programa.Responder(DialogResult.No, () => Programa.Pulsar(ventana, boton));

                Assert.Contains("modificado", Assert.Single(dialogos));
                Assert.False(ventana.TP.modificadoProyecto());
                // The renamed panel is back to its default name, which shows the panels were
                // rebuilt.
                Assert.Equal("Panel 1", ventana.TP.getPanel(0).getNombre());
                // The side windows no longer list the recording or its channels.
                Assert.Empty(ventana.MdiChildren.OfType<frmDatosGraficar>().Single().Controls.OfType<TreeView>().Single().Nodes);
                Assert.Empty(ventana.MdiChildren.OfType<frmListaCanales>().Single().Controls.OfType<ListView>().Single().Items);
            }
        }

        [Fact]
        public void BotonesDeVentanasOrganizanLasVentanas()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                Form grafico = ventana.MdiChildren.Single(f => f is frmPrincipal);
                Form datos = ventana.MdiChildren.Single(f => f is frmDatosGraficar);

                Programa.Pulsar(ventana, "botonOrganizarVentanasCascada");
                // Cascading moves the plot window off the data window's right edge.
                Assert.NotEqual(datos.Width, grafico.Left);

                Programa.Pulsar(ventana, "botonOrganizarVentanasHorizontal");
                // After this button, no two children share a Left coordinate; after the next, no
                // two share a Top.
                Assert.Equal(ventana.MdiChildren.Length, ventana.MdiChildren.Select(f => f.Left).Distinct().Count());

                Programa.Pulsar(ventana, "botonOrganizarVentanasVertical");
                Assert.Equal(ventana.MdiChildren.Length, ventana.MdiChildren.Select(f => f.Top).Distinct().Count());

                Programa.Pulsar(ventana, "botonReorganizarVentanas");
                // Reorganizing restores the startup layout asserted in
                // AlIniciarAbreGraficoYVentanasLaterales.
                Assert.Equal(0, datos.Left);
                Assert.Equal(datos.Width, grafico.Left);
            }
        }

        [Fact]
        public void CerrarConProyectoModificadoPreguntaYCancelarLoMantieneAbierto()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                marcarModificado(ventana.TP);

                // Close is called inside Responder so that the prompt it raises is answered with
                // Cancel.
                string[] dialogos = Programa.Responder(DialogResult.Cancel, () => ventana.Close());

                Assert.Contains("modificado", Assert.Single(dialogos));
                // Cancel stops the close: the window is neither disposed nor hidden.
                Assert.False(ventana.IsDisposed);
                Assert.True(ventana.Visible);
            }
        }
    }
}
