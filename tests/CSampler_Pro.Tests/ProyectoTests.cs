/*
 * Each test gets its own temporary folder, and the program's project-folder setting points there
 * until Dispose restores it. xUnit builds a new instance per test, so the constructor and Dispose
 * wrap every test. Pla writes recordings into that folder. Contestar answers file dialogs, the
 * file-shift picker and message boxes from a timer while a button's modal work runs. Tecla sends
 * keys straight to the plot form's OnKeyDown, without focus or a real keyboard.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using static CSampler_Pro.Tests.Programa;

namespace CSampler_Pro.Tests
{
    // Projects (.cpf) save and open, shifting files with the arrow keys, Delta-T.
    public class ProyectoTests : IDisposable
    {
        const BindingFlags Priv = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// A Guid makes the folder unique to this test instance.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "proyecto-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The settings object is held as object and reached by reflection, because its type is
        /// internal to the program.
        /// </summary>
        readonly object settings;
        readonly string carpetaAnterior;

        public ProyectoTests()
        {
            Directory.CreateDirectory(dir);
            // Settings is internal to the program: the project folder is pointed at the temp folder.
            settings = typeof(ixlefenPlot).Assembly.GetType("CSampler_Pro.Properties.Settings").GetProperty("Default").GetValue(null);
            // The old folder is kept so Dispose can put it back.
            carpetaAnterior = (string)settings.GetType().GetProperty("carpetaProyectos").GetValue(settings);
            settings.GetType().GetProperty("carpetaProyectos").SetValue(settings, dir);
        }

        public void Dispose()
        {
            // Save runs after the old value is restored, so what is persisted is the previous
            // folder, not the temporary one.
            settings.GetType().GetProperty("carpetaProyectos").SetValue(settings, carpetaAnterior);
            settings.GetType().GetMethod("Save").Invoke(settings, null);
            // The recursive delete also removes the .pla and .cpf files the test wrote.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes the recording into the test folder and returns its full path.
        /// </summary>
        string Pla(string nombre, PlaFile pla) { string p = Path.Combine(dir, nombre); pla.Write(p); return p; }

        /// <summary>
        /// OnKeyDown is protected on Control, so it is invoked by reflection on the form from
        /// getFormulario. Modifiers travel inside the Keys value, as in Shift | Left.
        /// </summary>
        static void Tecla(ixlefenPlot tp, Keys k) => typeof(Control).GetMethod("OnKeyDown", Priv).Invoke(tp.getFormulario(), new object[] { new KeyEventArgs(k) });

        // Answers a file dialog with the given path, the file-shift picker with its A1 row, and
        // any message box with OK; returns what it answered.
        static string[] Contestar(string path, Action accion)
        {
            var vistos = new System.Collections.Generic.List<string>();
            // The timer polls open forms every 100 ms until accion returns.
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // Only visible modal forms are handled, so a dialog still being created is left
                // for a later tick.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    // A file dialog is recognised by a ComboBox of exactly that type with empty
                    // text, together with an Open or Save button.
                    var nombre = f.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.Text == "");
                    var boton = f.Controls.OfType<Button>().FirstOrDefault(c => c.Text == "Open" || c.Text == "Save");
                    var texto = f.GetType().GetField("msgbox_text", Priv);
                    // The picker is tested first, because it may also match the generic branch.
                    if (f is frmSelectArchivoDesplazar)
                    {
                        var lista = f.Controls.OfType<ListView>().First();
                        // First throws if the picker has no A1 row.
                        lista.Items.Cast<ListViewItem>().First(i => i.Text == "A1").Selected = true;
                        // The picker's rows are recorded in order, for example "picker: P,A1".
                        vistos.Add("picker: " + string.Join(",", lista.Items.Cast<ListViewItem>().Select(i => i.Text)));
                        f.Controls.OfType<Button>().First(b => b.Text.Contains("Aceptar")).PerformClick();
                    }
                    else if (nombre != null && boton != null)
                    {
                        // The path goes into the name box before the button is clicked. Callers
                        // pass null only when no file dialog is expected.
                        nombre.Text = path;
                        vistos.Add(boton.Text);
                        boton.PerformClick();
                    }
                    else
                    {
                        // Any other dialog is recorded as its title and message-box text, which is
                        // empty when the field is absent, and then closed with OK.
                        vistos.Add(f.Text + ": " + (texto != null ? texto.GetValue(f) : ""));
                        f.DialogResult = DialogResult.OK;
                    }
                }
            };
            t.Start();
            // The timer is stopped in finally so it cannot answer dialogs of the next test.
            try { accion(); } finally { t.Stop(); t.Dispose(); }
            return vistos.ToArray();
        }

        [Fact]
        public void GrabarResetearYAbrirDevuelveElMismoProyecto()
        {
            // a has two laps and b has three, so the indices are 0–2 for a and 3–6 for b.
            string a = Pla("a.pla", PlaFile.Simple(laps: 2)), b = Pla("b.pla", PlaFile.Simple(laps: 3));
            string cpf = Path.Combine(dir, "prueba.cpf");
            using (frmMain v = Programa.Abrir())
            {
                var tp = v.TP;
                tp.agregaMuestreo(a);
                tp.agregaMuestreo(b);                    // a: 0 (whole), 1, 2 (laps); b: 3 (whole), 4, 5, 6
                tp.setVisibleMuestreo(0, true);
                tp.setVisibleMuestreo(3, true);
                tp.getPanel(0).getGrupoRenderable(0).agregaFiltro("Corr Speed");
                // After the filter, the visible channels are recomputed: one per visible
                // recording, which is the 2 asserted later.
                tp.actualizaCanalesVisualizadosSegunFiltros();
                tp.getPanel(0).getGrupoRenderable(0).agregaMarca(150f, System.Drawing.Color.Blue);
                Campo<ToolStripButton>(v, "botonActivarDesactivarScroll").Checked = true;
                // With a null path, only the picker is answered; choosing A1 selects recording 3,
                // as asserted further down.
                Contestar(null, () => Campo<ToolStripButton>(v, "botonDesplazarArchivo1").Checked = true);
                Tecla(tp, Keys.Right);
                // Two Right presses shift recording 3 left, so its scroll becomes negative.
                Tecla(tp, Keys.Right);
                float desplazamiento = tp.getMuestreo(3).getScrollX();
                v.botonDeltaT.PerformClick();

                // The save dialog was the only dialog, and it received the .cpf path.
                Assert.Equal(new[] { "Save" }, Contestar(cpf, () => Pulsar(v, "botonGrabarProyecto")));
                Assert.True(File.Exists(cpf));
                // Saving does not change the project-folder setting.
                Assert.Equal(dir, (string)settings.GetType().GetProperty("carpetaProyectos").GetValue(settings));
                Pulsar(v, "botonResetearTodo");
                Assert.Equal(0, tp.getCantMuestreos());
                Assert.Equal(new[] { "Open" }, Contestar(cpf, () => Pulsar(v, "botonAbrirProyecto")));

                // All seven recordings return: 3 from a plus 4 from b.
                Assert.Equal(7, tp.getCantMuestreos());
                Assert.Equal(new[] { 0, 3 }, Enumerable.Range(0, 7).Where(i => tp.getMuestreo(i).getVisible()));
                // The load order is kept, so a's whole recording comes before b's.
                Assert.Equal(0, tp.getMuestreo(0).getOrdenCarga());
                Assert.Equal(1, tp.getMuestreo(3).getOrdenCarga());
                Panel p = tp.getPanel(0);
                Assert.Equal(1, p.getCantGrupos());
                Assert.Equal("Corr Speed", p.getGrupo(0).getFiltro(0));
                Assert.Equal(2, p.getGrupo(0).getCantCanalesVisualizados());
                Assert.Equal(150f, p.getGrupo(0).getMarca(0).getValor());
                Assert.True(tp.getMostrarDesplazarTiemposDistancias());
                Assert.Equal(3, tp.getArchivoDesplazar(0));
                Assert.True(tp.getDesplazandoArchivo1());
                Assert.True(desplazamiento < 0);
                // The saved shift is restored exactly, not reset to zero.
                Assert.Equal(desplazamiento, tp.getMuestreo(3).getScrollX());
                Assert.True(p.getDeltaTActiva());
                Assert.True(v.botonDeltaT.Checked);
                // The Delta-T channel is named after the two visible recordings, A1 against P.
                Assert.Equal("Delta-Offset (A1 - P)", p.getGrupoDeltaT().getCanalVisualizado(0).getNombre());
                // The window title now starts with the project's file name.
                Assert.StartsWith("prueba.cpf", tp.getFormulario().Text);
            }
        }

        [Fact]
        public void AbrirConDesplazamientoYSinSuSegundoArchivoCargaSoloLaInterface()
        {
            string a = Pla("a.pla", PlaFile.Simple(laps: 1)), b = Pla("b.pla", PlaFile.Simple(laps: 1));
            string cpf = Path.Combine(dir, "p.cpf");
            using (frmMain v = Programa.Abrir())
            {
                var tp = v.TP;
                tp.agregaMuestreo(a);
                tp.agregaMuestreo(b);                    // a: 0, 1; b: 2, 3
                tp.setVisibleMuestreo(0, true);
                tp.setVisibleMuestreo(2, true);
                tp.getPanel(0).getGrupoRenderable(0).agregaFiltro("Corr Speed");
                Pulsar(v, "botonActivarDesactivarScroll");
                Contestar(null, () => Pulsar(v, "botonDesplazarArchivo1"));
                Contestar(cpf, () => Pulsar(v, "botonGrabarProyecto"));
                // b is deleted after saving, so the project refers to a missing second file.
                File.Delete(b);

                // The program warns that only the interface is loaded, and no recordings are
                // loaded.
                Assert.Contains(Contestar(cpf, () => Pulsar(v, "botonAbrirProyecto")), m => m.Contains("SOLO LA INTERFACE"));
                Assert.Equal(0, tp.getCantMuestreos());
                Assert.Equal("Corr Speed", tp.getPanel(0).getGrupo(0).getFiltro(0));
                // The filter survives, but shift mode is off and its button is up.
                Assert.False(tp.getMostrarDesplazarTiemposDistancias());
                Assert.False(Campo<ToolStripButton>(v, "botonDesplazarArchivo1").Checked);
            }
        }

        [Fact]
        public void DeltaTDeDosVueltasTerminaEnSuDiferenciaDeTiempo()
        {
            PlaFile pla = PlaFile.Simple(laps: 2);
            string a = Pla("a.pla", pla);
            using (frmMain v = Programa.Abrir())
            {
                var tp = v.TP;
                tp.agregaMuestreo(a);
                tp.setVisibleMuestreo(1, true);          // lap 1: P
                tp.setVisibleMuestreo(2, true);          // lap 2: A1 (slower)
                v.botonDeltaT.PerformClick();

                Canal curva = tp.getPanel(0).getGrupoDeltaT().getCanalVisualizado(0);
                int n = (int)curva.getCantMuestras();
                // Lap times are divided by 1000 before comparison, so laps of 60000 and 61000 give
                // a 1.0 difference.
                float diferencia = (pla.Vueltas[1].Tiempo - pla.Vueltas[0].Tiempo) / 1000f;
                Assert.True(n > 900, "one point per metre of a 1000 m lap, got " + n);
                // The curve starts at 0 to two decimals and ends within 0.02 of the lap
                // difference.
                Assert.Equal(0f, curva.getMuestra(0), 2);
                Assert.True(Math.Abs(curva.getMuestra(n - 1) - diferencia) < 0.02f, curva.getMuestra(n - 1) + " vs " + diferencia);

                // A second click turns Delta-T off and removes its group.
                v.botonDeltaT.PerformClick();
                Assert.False(tp.getPanel(0).getDeltaTActiva());
                Assert.Null(tp.getPanel(0).getGrupoDeltaT());
            }
        }

        [Fact]
        public void DeltaTConUnSoloArchivoMuestraSuMensaje()
        {
            PlaFile pla = PlaFile.Simple(laps: 1);
            // With the laps cleared, only the whole recording is loaded, so a single recording is
            // visible.
            pla.Vueltas.Clear();
            string a = Pla("a.pla", pla);
            using (frmMain v = Programa.Abrir())
            {
                v.TP.agregaMuestreo(a);
                v.TP.setVisibleMuestreo(0, true);
                string[] mensajes = Programa.Responder(DialogResult.OK, () => v.botonDeltaT.PerformClick());
                Assert.Single(mensajes);
                // Exactly one message appears, and it asks for at least 2 files.
                Assert.Contains("al menos 2 archivos", mensajes[0]);
                Assert.False(v.TP.getPanel(0).getDeltaTActiva());
            }
        }

        [Fact]
        public void LasFlechasMuevenElArchivoElegidoYDesactivarLoVuelveACero()
        {
            string a = Pla("a.pla", PlaFile.Simple(laps: 1)), b = Pla("b.pla", PlaFile.Simple(laps: 1));
            using (frmMain v = Programa.Abrir())
            {
                var tp = v.TP;
                tp.agregaMuestreo(a);
                tp.agregaMuestreo(b);                    // a: 0, 1; b: 2, 3
                tp.setVisibleMuestreo(0, true);
                tp.setVisibleMuestreo(2, true);
                Pulsar(v, "botonActivarDesactivarScroll");
                // The picker lists the two visible recordings in load order; A1 is recording 2.
                Assert.Equal(new[] { "picker: P,A1" }, Contestar(null, () => Pulsar(v, "botonDesplazarArchivo1")));
                Assert.Equal(2, tp.getArchivoDesplazar(0));
                // The picker closed: Mono enables the other windows again.
                var hwnd = typeof(Form).Assembly.GetType("System.Windows.Forms.Hwnd");
                Assert.True((bool)hwnd.GetProperty("Enabled").GetValue(hwnd.GetMethod("ObjectFromHandle").Invoke(null, new object[] { v.Handle })));

                // The shift step per key is read from this private field.
                float porPixel = Campo<float>(tp, "tiemposDistanciasPorPixel");
                float cursor = tp.getTiempoDistanciaCursor1();
                Tecla(tp, Keys.Right);
                Tecla(tp, Keys.Right);
                Tecla(tp, Keys.Left);
                // Right, Right, Left leaves a net of one step. With porPixel = 0.5 the scroll goes
                // −0.5, −1.0, −0.5.
                Assert.Equal(-porPixel, tp.getMuestreo(2).getScrollX(), 3);
                // Only the chosen recording moves; the other one and cursor 1 stay put.
                Assert.Equal(0f, tp.getMuestreo(0).getScrollX());
                Assert.Equal(cursor, tp.getTiempoDistanciaCursor1());
                // Shifting marks the project as modified.
                Assert.True(tp.modificadoProyecto());

                // Turning shift mode off returns the chosen recording's scroll to 0.
                Pulsar(v, "botonActivarDesactivarScroll");
                Assert.False(tp.getMostrarDesplazarTiemposDistancias());
                Assert.Equal(0f, tp.getMuestreo(2).getScrollX());

                // Unticking the chosen file in Datos a Graficar forgets it while its button stays
                // down: Shift+Left then pans the view.
                Pulsar(v, "botonActivarDesactivarScroll");
                Contestar(null, () => Pulsar(v, "botonDesplazarArchivo1"));
                tp.setVisibleMuestreo(2, false);
                // −1 means that no recording is chosen.
                Assert.Equal(-1, tp.getArchivoDesplazar(0));
                tp.setTiempoDistanciaIzqPantalla(tp.getTiempoDistanciaTotal() / 2);
                // Showing the right half of the data leaves room for the view to pan left.
                tp.setTiempoDistanciaDerPantalla(tp.getTiempoDistanciaTotal());
                Tecla(tp, Keys.Shift | Keys.Left);
                Assert.True(tp.getTiempoDistanciaIzqPantalla() < tp.getTiempoDistanciaTotal() / 2);
            }
        }

        [Fact]
        public void QuitarUnaVueltaOUnArchivoDejaElegidoElMismoArchivoADesplazar()
        {
            Pla("a.pla", PlaFile.Simple(laps: 2));
            Pla("b.pla", PlaFile.Simple(laps: 2));
            using (frmMain v = Programa.Abrir())
            using (var fm = new frmFileManager(v.TP))
            {
                var tp = v.TP;
                fm.Show();
                // The file manager is shown, then pointed at the folder that holds a.pla and
                // b.pla.
                fm.cargaPathEnTreeView(dir);
                ListView lista = Campo<ListView>(fm, "listaArchivos");
                // A double-click loads the file selected, or unloads it when it is loaded.
                void DobleClic(string nombre)
                {
                    // Column 2 holds the file name; only the matching row stays selected.
                    foreach (ListViewItem fila in lista.Items) fila.Selected = fila.SubItems[2].Text == nombre;
                    // The private MouseDown handler is called with Clicks = 2 to act as a
                    // double-click. Contestar answers any dialog it raises.
                    Contestar(null, () => Llamar(fm, "listaArchivos_MouseDown", lista, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)));
                }
                DobleClic("a.pla");
                DobleClic("b.pla");                      // a: 0 (whole), 1, 2 (laps); b: 3 (whole), 4, 5
                tp.setVisibleMuestreo(0, true);
                tp.setVisibleMuestreo(3, true);
                Pulsar(v, "botonActivarDesactivarScroll");
                Contestar(null, () => Pulsar(v, "botonDesplazarArchivo1"));
                // The recording object is kept so the tests below can check it by identity.
                Muestreo elegido = tp.getMuestreo(3);
                Assert.Equal(3, tp.getArchivoDesplazar(0));

                // Quitar on the row of a's lap 1 (borraMuestreo): b moves to 2.
                ListView cargados = Campo<ListView>(fm, "listaArchivosCargados");
                // Column 10 holds the lap, so only a's lap 1 row is selected.
                foreach (ListViewItem fila in cargados.Items) fila.Selected = fila.SubItems[2].Text == "a.pla" && fila.SubItems[10].Text == "1";
                Llamar(fm, "botonQuitar_Click", null, EventArgs.Empty);
                // Removing one of six recordings leaves 5, and the chosen index now points at b's
                // whole recording at 2.
                Assert.Equal(5, tp.getCantMuestreos());
                Assert.Same(elegido, tp.getMuestreo(tp.getArchivoDesplazar(0)));

                // Unloading the rest of a (borraTodosMuestreosDePLA): b moves to 0.
                DobleClic("a.pla");
                // Unloading the rest of a removes its other two recordings, which leaves 3.
                Assert.Equal(3, tp.getCantMuestreos());
                Assert.Same(elegido, tp.getMuestreo(tp.getArchivoDesplazar(0)));
                Tecla(tp, Keys.Right);
                // The chosen recording still moves with the arrow keys after both removals.
                Assert.True(elegido.getScrollX() < 0);
            }
        }

        [Fact]
        public void GrabarAlResetearUnProyectoModificadoEscribeLaVersionActual()
        {
            string a = Pla("a.pla", PlaFile.Simple(laps: 1));
            string cpf = Path.Combine(dir, "p.cpf");
            using (frmMain v = Programa.Abrir())
            {
                v.TP.agregaMuestreo(a);
                v.TP.setVisibleMuestreo(0, true);
                // The project path is set by reflection so that saving writes to cpf without a
                // file dialog.
                typeof(ixlefenPlot).GetField("PRY_pathCompletoArchivoProyectoActual", Priv).SetValue(v.TP, cpf);
                v.TP.setModificadoProyecto(true);
                // Yes on the single "modified" prompt saves before the reset.
                string[] dialogos = Programa.Responder(DialogResult.Yes, () => Pulsar(v, "botonResetearTodo"));
                Assert.Single(dialogos);
                Assert.Contains("modificado", dialogos[0]);
                // The saved file begins with a single-precision float equal to 1.03.
                Assert.Equal(1.03f, BitConverter.ToSingle(File.ReadAllBytes(cpf), 0));
            }
        }
    }
}
