/*
 * Exercises the window that lists loaded recordings as a tree of file nodes with lap nodes under
 * them, through a real main window opened by Programa.Abrir. Each test writes .pla recordings into
 * its own temporary directory and loads them through ventana.TP. It then ticks nodes, presses the
 * configuration button or changes settings, and checks what is plotted, node texts and colours.
 * Modal dialogs are driven by a WinForms Timer that ticks inside the dialog's message loop, so a
 * PerformClick that opens one returns only after the tick has closed it. Changed settings are put
 * back in a finally block, because Settings.Default is one process-wide instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CSampler_Pro.Tests
{
    public class DatosGraficarTests : IDisposable
    {
        /// <summary>
        /// A GUID makes the directory unique; xUnit builds a new class instance for each test, so
        /// each test writes into a directory of its own.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "datosgraficar_" + Guid.NewGuid().ToString("N"));

        public DatosGraficarTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The recursive delete removes the .pla files that Cargar wrote; the window has
            // already been disposed by the test's using block.
            Directory.Delete(dir, true);
        }

        // Loads two recordings of two laps each, as the file manager does, and returns the window.
        private frmDatosGraficar Cargar(frmMain ventana)
        {
            foreach (string piloto in new[] { "J. Perez", "M. Gomez" })
            {
                // Two laps per recording is why every file node later has exactly two child nodes.
                PlaFile p = PlaFile.Simple(laps: 2);
                p.Piloto = piloto;
                // Substring(3) drops the initial, dot and space: "J. Perez" gives "Perez.pla" and
                // "M. Gomez" gives "Gomez.pla".
                string path = Path.Combine(dir, piloto.Substring(3) + ".pla");
                p.Write(path);
                // The load runs inside Programa.Responder with DialogResult.OK; agregaMuestreo
                // must report success and the collection Responder returns must be empty.
                Assert.Empty(Programa.Responder(DialogResult.OK, () => Assert.True(ventana.TP.agregaMuestreo(path))));
            }
            // The tree is inspected only after this refresh, which follows both loads.
            ventana.TP.refrescaInterface();
            // Single throws unless exactly one frmDatosGraficar is among the MDI children.
            return ventana.MdiChildren.OfType<frmDatosGraficar>().Single();
        }

        /// <summary>
        /// Only TreeViews placed directly in the form's Controls are searched, not nested ones.
        /// </summary>
        private static TreeView Arbol(frmDatosGraficar datos) => datos.Controls.OfType<TreeView>().Single();

        /// <summary>
        /// Items looks the button up by its Name and yields null if no item has that name.
        /// </summary>
        private static ToolStripItem BotonConfiguracion(frmDatosGraficar datos) =>
            datos.Controls.OfType<ToolStrip>().Single().Items["botonConfiguracion"];

        [Fact]
        public void TildarUnArchivoLoGraficaComoA1YDestildarloLoQuita()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                frmDatosGraficar datos = ventana.MdiChildren.OfType<frmDatosGraficar>().Single();
                // With nothing loaded the configuration button is off; after Cargar it must be on.
                Assert.False(BotonConfiguracion(datos).Enabled);

                datos = Cargar(ventana);
                Assert.True(BotonConfiguracion(datos).Enabled);
                TreeView arbol = Arbol(datos);
                Assert.Equal(2, arbol.Nodes.Count);
                Assert.All(arbol.Nodes.Cast<TreeNode>(), n => Assert.Equal(2, n.Nodes.Count));

                // With "Corr Speed" filtered into the first group of panel 0, ticked recordings
                // add that channel, which the checks below find by file path.
                Grupo grupo = ventana.TP.getPanel(0).getGrupoRenderable(0);
                grupo.agregaFiltro("Corr Speed");
                // Sample 3 is the one whose visibility follows the second file node, as the
                // assertions below show.
                string segundo = ventana.TP.getMuestreo(3).getArchivoPla();
                arbol.Nodes[0].Checked = true;
                arbol.Nodes[1].Checked = true;

                Assert.True(ventana.TP.getMuestreo(3).getVisible());
                Assert.Contains(Enumerable.Range(0, grupo.getCantCanalesVisualizados()), c => grupo.getCanalVisualizado(c).getArchivoPla() == segundo);
                // Once both files are ticked, the second one carries the "A1 - " prefix and its
                // node is painted with getColorMuestreo(1).
                Assert.StartsWith("A1 - ", arbol.Nodes[1].Text);
                Assert.Equal(ventana.TP.getColorMuestreo(1), arbol.Nodes[1].BackColor);
                // Ticking nodes counts as a change to the project.
                Assert.True(ventana.TP.modificadoProyecto());

                // A lap of the first recording is plotted on its own.
                arbol.Nodes[0].Nodes[1].Checked = true;
                Assert.True(ventana.TP.getMuestreo(2).getVisible());
                Assert.StartsWith("A2 - Vuelta: 2, ", arbol.Nodes[0].Nodes[1].Text);

                // Unticking the second recording removes it and the lap moves up to A1.
                arbol.Nodes[1].Checked = false;
                Assert.False(ventana.TP.getMuestreo(3).getVisible());
                // The channel read from the second file also leaves the group, not just the
                // visibility flag.
                Assert.DoesNotContain(Enumerable.Range(0, grupo.getCantCanalesVisualizados()), c => grupo.getCanalVisualizado(c).getArchivoPla() == segundo);
                Assert.StartsWith("A1 - Vuelta: 2, ", arbol.Nodes[0].Nodes[1].Text);
            }
        }

        [Fact]
        public void ClicDerechoEnUnaGrabacionGraficadaAbreSuMenuJuntoAlPuntero()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                // Ticking the first file node makes row 0 a plotted recording before the right
                // click.
                Arbol(Cargar(ventana)).Nodes[0].Checked = true;
                ListView tabla = ventana.TP.getTablaMuestreosCargados();
                // Half a row's height puts the click inside the first row, at x = 5.
                int y = tabla.Items[0].Bounds.Height / 2;

                // The mouse-up handler is called directly with a right-button event, as a right
                // click on the table delivers.
                ventana.TP.muestreosCargados_botonMouseUp(tabla, new MouseEventArgs(MouseButtons.Right, 1, 5, y, 0));

                // Mono keeps every ToolStrip it creates in ToolStripManager.toolstrips.
                var creados = (System.Collections.Generic.List<WeakReference>)typeof(ToolStripManager)
                    .GetField("toolstrips", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                // Dead WeakReferences give a null Target, which OfType drops; the last visible
                // menu whose first item matches is the one just opened.
                ContextMenuStrip menu = creados.Select(w => w.Target).OfType<ContextMenuStrip>()
                    .Last(m => m.Visible && m.Items.Count > 0 && m.Items[0].Text == "Establecer como PRINCIPAL");
                // The menu sits 20 pixels below the click in table coordinates: a 18-pixel row
                // gives y = 9 and the expected point (5, 29), mapped to the screen.
                Assert.Equal(tabla.PointToScreen(new System.Drawing.Point(5, y + 20)), menu.Location);
                // Closing the menu keeps it from staying open after the test.
                menu.Close();
            }
        }

        [Fact]
        public void ElTextoSigueElOrdenDeLasOpciones()
        {
            // The program's Settings class is internal to it.
            var s = (System.Configuration.ApplicationSettingsBase)typeof(frmMain).Assembly
                .GetType("CSampler_Pro.Properties.Settings").GetProperty("Default").GetValue(null);
            // Values are strings; the expected texts show the order they set: "1" circuit first,
            // "2" laps second, "3" pilot third, and "0" leaves out date, comments and file name.
            var nuevas = new[] { ("opcionNombreDePiloto", "3"), ("opcionFechaHora", "0"), ("opcionComentarios", "0"),
                ("opcionNombreArchivo", "0"), ("opcionCircuito", "1"), ("opcionVueltas", "2") };
            // Originals are read before any change, so the finally block can restore them even
            // when an assertion fails.
            var antes = nuevas.Select(n => (n.Item1, (string)s[n.Item1])).ToList();
            try
            {
                using (frmMain ventana = Programa.Abrir())
                {
                    frmDatosGraficar datos = Cargar(ventana);
                    foreach (var n in nuevas)
                        s[n.Item1] = n.Item2;
                    // The settings change after loading, so refrescaDatos is called to rebuild the
                    // node texts from them.
                    datos.refrescaDatos();

                    TreeView arbol = Arbol(datos);
                    Assert.Equal("Circuito Test, 2, M. Gomez.", arbol.Nodes[1].Text);
                    // A lap node prefixes "Vuelta: n, " and shows 1 in the laps field.
                    Assert.Equal("Vuelta: 1, Circuito Test, 1, M. Gomez.", arbol.Nodes[1].Nodes[0].Text);
                }
            }
            finally
            {
                foreach (var n in antes)
                    s[n.Item1] = n.Item2;
            }
        }

        [Fact]
        public void SalirDeLaConfiguracionDejaHabilitadaLaVentanaPrincipal()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                frmDatosGraficar datos = Cargar(ventana);
                // The configuration dialog is modal; this UI-thread timer is what presses Salir
                // while PerformClick below is waiting on it.
                var timer = new Timer { Interval = 50 };
                timer.Tick += (o, e) =>
                {
                    foreach (frmConfiguracionDatos f in Application.OpenForms.OfType<frmConfiguracionDatos>().ToList())
                    {
                        // Stopping before the click keeps a later tick from clicking again while
                        // the dialog closes.
                        timer.Stop();
                        f.Controls.OfType<Button>().Single(b => b.Text == "&Salir").PerformClick();
                    }
                };
                timer.Start();
                BotonConfiguracion(datos).PerformClick();
                timer.Dispose();

                // Leaving the dialog with Salir must leave the main window enabled.
                Assert.True(ventana.Enabled);
            }
        }

        [Fact]
        public void UnCampoVueltoATildarSigueEnLaMuestra()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                frmDatosGraficar datos = Cargar(ventana);
                // Filled inside the tick, while the dialog is still open.
                string muestra = null;
                var timer = new Timer { Interval = 50 };
                timer.Tick += (o, e) =>
                {
                    foreach (frmConfiguracionDatos f in Application.OpenForms.OfType<frmConfiguracionDatos>().ToList())
                    {
                        timer.Stop();
                        // All 17 boxes ticked in order, then the file name unticked and ticked again: position 18.
                        Programa.Llamar(f, "botonDesmarcarTodos_Click", null, EventArgs.Empty);
                        Programa.Llamar(f, "botonMarcarTodos_Click", null, EventArgs.Empty);
                        CheckBox archivo = Programa.Campo<CheckBox>(f, "opcionNombreDeArchivo");
                        archivo.Checked = false;
                        archivo.Checked = true;
                        // The sample label is read before Salir closes the dialog.
                        muestra = Programa.Campo<Label>(f, "muestra").Text;
                        f.Controls.OfType<Button>().Single(b => b.Text == "&Salir").PerformClick();
                    }
                };
                timer.Start();
                BotonConfiguracion(datos).PerformClick();
                timer.Dispose();

                // Ticked last, the file name ends the sample: the other fields, then ", ", the
                // name and a period.
                Assert.EndsWith(", " + Path.GetFileName(ventana.TP.getMuestreo(0).getArchivoPla()) + ".", muestra);
            }
        }
    }
}
