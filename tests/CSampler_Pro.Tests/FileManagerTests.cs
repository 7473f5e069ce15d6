/*
 * Tests the file manager form and the loading of recordings. Recordings are generated with PlaFile
 * into a per-test temp folder. agregaMuestreo adds one entry for the whole session (lap number 0)
 * followed by one entry per lap. The tests check lap numbering, how each lap's channels are cut,
 * the file list and its sorting, the folder tree, double-click unloading and drag-and-drop. When
 * the form has to be opened modally from the main window, ConGestor uses the same timer pattern as
 * the other UI tests: the tick drives the visible form, captures any failure, and closes it so the
 * modal call returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

using static CSampler_Pro.Tests.Programa;

namespace CSampler_Pro.Tests
{
    // The file manager (frmFileManager) and the loading of recordings with their laps.
    public class FileManagerTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "filemanager_" + Guid.NewGuid().ToString("N"));

        public FileManagerTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }


        /// <summary>
        /// Returns the full path, which some tests pass straight to agregaMuestreo.
        /// </summary>
        string Escribir(string nombre, PlaFile p)
        {
            string path = Path.Combine(dir, nombre);
            p.Write(path);
            return path;
        }

        // Opens the file manager with the toolbar button, runs accion on it while it is shown, then
        // leaves it with its Salir button.
        static void ConGestor(frmMain ventana, Action<frmFileManager> accion)
        {
            ExceptionDispatchInfo error = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var fm = Application.OpenForms.OfType<frmFileManager>().FirstOrDefault(f => f.Visible);
                if (fm == null) return;
                // Stopping first keeps the action from running again while it pumps messages.
                timer.Stop();
                try { accion(fm); }
                catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
                try { Llamar(fm, "botonSalir_Click", null, EventArgs.Empty); }
                catch (Exception ex) { error = error ?? ExceptionDispatchInfo.Capture(ex); fm.Close(); }
            };
            timer.Start();
            // Blocks until the file manager closes.
            Llamar(ventana, "botonCargarDescargarArchivos_Click", null, EventArgs.Empty);
            timer.Dispose();
            error?.Throw();
        }

        [Fact]
        public void CargaDosArchivosConSusVueltasQuitaUnoYAlSalirMuestraElPrimero()
        {
            var a = PlaFile.Simple(laps: 2); a.Piloto = "A. Uno";
            // b starts one hour after a, so b is the newer file and comes first in the lists.
            var b = PlaFile.Simple(laps: 3); b.Piloto = "B. Dos"; b.Inicio = a.Inicio.AddHours(1);
            Escribir("a.pla", a);
            Escribir("b.pla", b);

            using (frmMain ventana = Programa.Abrir())
            {
                ConGestor(ventana, fm =>
                {
                    // Loads the folder into the tree and lists its recordings.
                    fm.cargaPathEnTreeView(dir);
                    ListView lista = Campo<ListView>(fm, "listaArchivos");
                    ListView cargados = Campo<ListView>(fm, "listaArchivosCargados");
                    Assert.Equal(2, lista.Items.Count);

                    foreach (ListViewItem fila in lista.Items) fila.Selected = true;
                    Llamar(fm, "botonAgregar_Click", null, EventArgs.Empty);
                    // Newest first: b (session + 3 laps), then a (session + 2 laps).
                    Assert.Equal(new[] { "0", "1", "2", "3", "0", "1", "2" }, cargados.Items.Cast<ListViewItem>().Select(f => f.SubItems[10].Text));
                    // Seven entries: b's session plus 3 laps, then a's session plus 2 laps.
                    Assert.Equal(7, ventana.TP.getLista().Count);

                    // Selects only b's rows, so removing them leaves only a's entries.
                    foreach (ListViewItem fila in cargados.Items) fila.Selected = fila.SubItems[2].Text == "b.pla";
                    Llamar(fm, "botonQuitar_Click", null, EventArgs.Empty);
                    // What remains is a's session and its two laps.
                    Assert.Equal(3, cargados.Items.Count);
                    Assert.All(ventana.TP.getLista(), m => Assert.Equal("a.pla", Path.GetFileName(m.getArchivoPla())));
                });

                // After Salir, the first remaining entry has been made visible.
                Assert.True(ventana.TP.getLista()[0].getVisible());
                Assert.True(ventana.Enabled);
            }
        }

        [Fact]
        public void ListaSoloLosArchivosQueElLectorAceptaConSusDatosYOrdenaPorColumna()
        {
            var a = PlaFile.Simple(laps: 1); a.Piloto = "Zeta";
            // b starts one day after a, so it is listed first.
            var b = PlaFile.Simple(laps: 1); b.Piloto = "Alfa"; b.Inicio = a.Inicio.AddDays(1);
            // A recording with firmware "0" must not be listed.
            var viejo = PlaFile.Simple(laps: 1); viejo.Firmware = "0";
            // Firmware 0.9 is also left out of the list, yet it loads by other means (see below).
            var v09 = PlaFile.Simple(laps: 2); v09.Firmware = "0.9";
            Escribir("a.pla", a);
            Escribir("b.pla", b);
            Escribir("viejo.pla", viejo);
            string pathV09 = Escribir("v09.pla", v09);
            // An empty folder, used to check that the list is cleared.
            Directory.CreateDirectory(Path.Combine(dir, "vacia"));

            using (frmMain ventana = Programa.Abrir())
            using (var fm = new frmFileManager(ventana.TP))
            {
                fm.Show();
                ListView lista = Campo<ListView>(fm, "listaArchivos");

                fm.cargaPathEnTreeView(Path.Combine(dir, "vacia"));
                Assert.Empty(lista.Items);

                fm.cargaPathEnTreeView(dir);
                // Newest first; columns: path, date, file, driver, engine, duration, comments.
                Assert.Equal(new[] { "b.pla", "a.pla" }, lista.Items.Cast<ListViewItem>().Select(f => f.SubItems[2].Text));
                ListViewItem fila = lista.Items[1];
                // The date column shows the recording's start as year/month/day with a 24-hour
                // time.
                Assert.Equal("2024/03/16 10:15:00", fila.SubItems[1].Text);
                Assert.Equal("Zeta", fila.SubItems[3].Text);
                // The duration column uses the same formatting helper the program uses.
                Assert.Equal(new Herramientas().milisegs_a_tiempo(a.Duracion), fila.SubItems[5].Text);

                // The first click on the driver column sorts ascending, and a second click on the
                // same column reverses the order.
                Llamar(fm, "listaArchivos_ColumnClick", lista, new ColumnClickEventArgs(3));
                Assert.Equal(new[] { "Alfa", "Zeta" }, lista.Items.Cast<ListViewItem>().Select(f => f.SubItems[3].Text));
                Llamar(fm, "listaArchivos_ColumnClick", lista, new ColumnClickEventArgs(3));
                Assert.Equal(new[] { "Zeta", "Alfa" }, lista.Items.Cast<ListViewItem>().Select(f => f.SubItems[3].Text));

                // Version 0.9 is below 1 whatever the machine's number format: loaded by other
                // means, its laps are not read.
                Assert.True(ventana.TP.agregaMuestreo(pathV09));
                // Only the session entry is added, with no lap entries.
                Assert.Single(ventana.TP.getLista());
            }
        }

        [Fact]
        public void SinCanalS04CadaRegistroDeVueltaEsUnaVuelta()
        {
            var p = PlaFile.Simple(laps: 3);
            // Renaming the channel id removes the lap-number channel while keeping its data.
            p.Canales.Single(c => c.Id == "S04").Id = "S14";
            string path = Escribir("sin_s04.pla", p);

            using (frmMain ventana = Programa.Abrir())
            using (var fm = new frmFileManager(ventana.TP))
            {
                fm.Show();
                fm.cargaPathEnTreeView(dir);
                // The file is still listed without that channel.
                Assert.Equal("sin_s04.pla", Campo<ListView>(fm, "listaArchivos").Items.Cast<ListViewItem>().Single().SubItems[2].Text);

                Assert.True(ventana.TP.agregaMuestreo(path));
                // Laps then come from the lap records alone: the session as 0, then laps 1 to 3.
                Assert.Equal(new[] { 0, 1, 2, 3 }, ventana.TP.getLista().Select(m => m.getNroVuelta()));
            }
        }

        [Fact]
        public void NumeroDeVueltaConSaltosSeRenumeraSeguidoYDaLaCantidadDeVueltas()
        {
            // Without lap records the lap count comes from PTC LapNumber, here 0, 3, 6 for laps 0..2.
            var p = PlaFile.Simple(laps: 3);
            // With no lap records, only the lap-number channel is left to count laps.
            p.Vueltas.Clear();
            PlaCanal nroVuelta = p.Canales.Single(c => c.Id == "S04");
            // Multiplies the lap numbers by 3: 0, 1, 2 become 0, 3, 6.
            nroVuelta.Valores = nroVuelta.Valores.Select(v => v * 3).ToArray();

            using (frmMain ventana = Programa.Abrir())
            {
                Assert.True(ventana.TP.agregaMuestreo(Escribir("saltos.pla", p)));
                Muestreo m = ventana.TP.getLista().Single();
                Canal canal = m.getCanal(m.getIndiceDeCanal("S04"));
                // Reads back every sample of the loaded lap-number channel.
                float[] valores = Enumerable.Range(0, (int)canal.getCantMuestras()).Select(canal.getMuestra).ToArray();
                // The gaps are removed on loading: 0, 3, 6 come back as 0, 1, 2.
                Assert.Equal(nroVuelta.Valores.Select(v => v / 3), valores);
                // The lap count is the number of distinct lap values.
                Assert.Equal(3, m.getCantTotalVueltas());
            }
        }

        [Fact]
        public void ElArbolRecorreLasCarpetasDeEstaMaquinaYLasUnidades()
        {
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            using (frmMain ventana = Programa.Abrir())
            using (var fm = new frmFileManager(ventana.TP))
            {
                fm.Show();
                TreeView arbol = Campo<TreeView>(fm, "exploraCarpetas");

                fm.cargaPathEnTreeView(dir);
                TreeNode nodo = arbol.Nodes[0];
                // The top node is the root of the temp folder's path.
                Assert.Equal(Path.GetPathRoot(dir), nodo.Tag);
                while (nodo.Nodes.Count == 1 && nodo.Nodes[0].Text != "sub") nodo = nodo.Nodes[0];
                Assert.Equal(Path.GetFileName(dir), nodo.Text);
                Assert.Equal("sub", nodo.Nodes[0].Text);

                // Double-clicking a subfolder shows it with the chain of its parents above it.
                fm.cargaPathEnTreeView((string)nodo.Nodes[0].Tag);
                nodo = arbol.Nodes[0];
                while (nodo.Nodes.Count > 0) nodo = nodo.Nodes[0];
                Assert.Equal("sub", nodo.Text);
                Assert.Equal(Path.GetFileName(dir), nodo.Parent.Text);

                // Choosing a drive shows its root.
                ComboBox discos = Campo<ComboBox>(fm, "discos");
                // Changing the selected drive reloads the tree at that drive's root.
                discos.SelectedIndex = 5;
                Assert.Equal(discos.Text, arbol.Nodes[0].Tag);
                Assert.NotEmpty(arbol.Nodes[0].Nodes);
                // Only one level is loaded: none of the drive's folders has been expanded yet.
                Assert.All(arbol.Nodes[0].Nodes.Cast<TreeNode>(), n => Assert.Empty(n.Nodes));
            }
        }

        [Fact]
        public void CadaVueltaTieneTodosLosCanalesConTiemposDesdeCero()
        {
            // The lap report covers only 3 of the 8 channels; every lap entry still gets all 8.
            var p = PlaFile.Simple(laps: 3);
            p.CantVueltas = "3";
            var reporte = PlaFile.Simple(laps: 3);
            reporte.CantVueltas = "3";
            // The report recording keeps only its first 3 channels, so its lap block covers 3
            // channels.
            reporte.Canales = reporte.Canales.Take(3).ToList();
            byte[] conReporte = reporte.ToBytes();
            reporte.Vueltas.Clear();
            // The lap block is the bytes that the lap records add at the end of the file:
            // everything beyond the length of the same recording written without them.
            byte[] bloqueResult = conReporte.Skip(reporte.ToBytes().Length).ToArray();
            // Keeps the lap records, so each lap's end time can be compared below.
            var vueltas = p.Vueltas.ToList();
            p.Vueltas.Clear();
            byte[] sinResult = p.ToBytes();
            sinResult[6]++;
            string path = Path.Combine(dir, "vueltas.pla");
            // The file is the 8-channel recording with no laps, followed by the 3-channel lap
            // block.
            File.WriteAllBytes(path, sinResult.Concat(bloqueResult).ToArray());

            using (frmMain ventana = Programa.Abrir())
            {
                Assert.True(ventana.TP.agregaMuestreo(path));
                var lista = ventana.TP.getLista();
                // The session plus 3 laps.
                Assert.Equal(4, lista.Count);
                for (int v = 1; v <= 3; v++)
                {
                    Muestreo vuelta = lista[v];
                    Assert.Equal(v, vuelta.getNroVuelta());
                    Assert.Equal(8, vuelta.getCantCanales());
                    // Its distance is one lap of 1000 m, counted from the lap's start.
                    Assert.InRange(vuelta.getDistanciaTotal(), 1000f, 1010f);
                    for (int c = 0; c < 8; c++)
                    {
                        Canal canal = vuelta.getCanal(c);
                        Assert.NotNull(canal);
                        Assert.True(canal.getCantMuestras() > 1);
                        // Every lap's times are rebased so that its first sample is at 0.
                        Assert.Equal(0f, canal.getTiempo(0));
                        // The lap runs from its start sample to the last sample before the next lap.
                        float fin = canal.getTiempo((int)canal.getCantMuestras() - 1);
                        // One sample period in ms, used as the tolerance; for example, 10 Hz gives
                        // 100 ms.
                        float periodo = 1000f / canal.getMuestrasPorSeg();
                        // The end time, counted from the lap's start, must be within one period of
                        // the lap record's Tiempo.
                        Assert.InRange(fin, vueltas[v - 1].Tiempo - periodo, vueltas[v - 1].Tiempo + periodo);
                    }
                }
            }
        }

        [Fact]
        public void ElCargadorAnteriorCortaCadaVueltaDesdeSuPrimeraMuestra()
        {
            // RPM starts 10 ms after the other channels: it has no sample at lap 1's start.
            var p = PlaFile.Simple(laps: 3);
            PlaCanal rpm = p.Canales.Single(c => c.Id == "IN1");
            // Shifts every RPM sample 10 ms later.
            rpm.Tiempos = rpm.Tiempos.Select(t => t + 10).ToArray();
            string path = Escribir("anterior.pla", p);

            using (frmMain ventana = Programa.Abrir())
            {
                // The older loader must succeed without showing any dialog.
                Assert.Empty(Programa.Responder(DialogResult.OK, () => Assert.True(ventana.TP.agregaMuestreo_old(path))));
                var lista = ventana.TP.getLista();
                Assert.Equal(4, lista.Count);
                for (int v = 1; v <= 3; v++)
                {
                    Muestreo vuelta = lista[v];
                    // PTC LapNumber holds v - 1 all through lap v, and nothing of the laps before.
                    Canal nroVuelta = vuelta.getCanal(1);
                    Assert.All(Enumerable.Range(0, (int)nroVuelta.getCantMuestras()), i => Assert.Equal(v - 1, nroVuelta.getMuestra(i)));
                    // Channel index 5 is also rebased to start at 0.
                    Assert.Equal(0f, vuelta.getCanal(5).getTiempo(0));
                    // The lower bound is looser here than for the current loader.
                    Assert.InRange(vuelta.getDistanciaTotal(), 950f, 1010f);
                    // The session entry records each lap's start distance: about 0, 1000 and 2000
                    // m for laps 1 to 3.
                    Assert.InRange(lista[0].getDistanciaInicioVuelta(v), (v - 1) * 1000f, (v - 1) * 1000f + 10);
                }
            }
        }

        [Fact]
        public void DobleClicSobreUnArchivoCargadoLoDescargaConTodasSusVueltas()
        {
            Escribir("a.pla", PlaFile.Simple(laps: 2));
            using (frmMain ventana = Programa.Abrir())
            using (var fm = new frmFileManager(ventana.TP))
            {
                fm.Show();
                fm.cargaPathEnTreeView(dir);
                ListView lista = Campo<ListView>(fm, "listaArchivos");
                lista.Items[0].Selected = true;
                // A click count of 2 makes the handler treat the press as a double-click.
                var dobleClic = new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0);

                Llamar(fm, "listaArchivos_MouseDown", lista, dobleClic);
                // The first double-click loads the file: the session plus 2 laps.
                Assert.Equal(3, ventana.TP.getLista().Count);

                // A second double-click on the same file reports that it was already loaded and
                // unloads it along with all its laps.
                string[] dialogos = Programa.Responder(DialogResult.OK, () => Llamar(fm, "listaArchivos_MouseDown", lista, dobleClic));
                Assert.Contains(dialogos, d => d.Contains("ya fu"));
                Assert.Empty(ventana.TP.getLista());
                Assert.Empty(Campo<ListView>(fm, "listaArchivosCargados").Items);
            }
        }

        [Fact]
        public void ArchivosSoltadosDesdeElExploradorSeRechazanYElTextoDeLaListaSeCarga()
        {
            string a = Escribir("a.pla", PlaFile.Simple(laps: 1));
            using (frmMain ventana = Programa.Abrir())
            using (var fm = new frmFileManager(ventana.TP))
            {
                fm.Show();
                ListView cargados = Campo<ListView>(fm, "listaArchivosCargados");
                // As the toolkit does: DragDrop follows only when DragEnter accepted the data.
                foreach (var datos in new[] { new DataObject(DataFormats.FileDrop, new[] { a }), new DataObject(DataFormats.Text, a) })
                {
                    // Copy is allowed and the effect starts as None, so only DragEnter can accept
                    // the drop.
                    var arrastre = new DragEventArgs(datos, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
                    Llamar(fm, "listaArchivosCargados_DragEnter", cargados, arrastre);
                    if (arrastre.Effect != DragDropEffects.None)
                        Llamar(fm, "listaArchivosCargados_DragDrop", cargados, arrastre);
                    // A file dropped from the explorer loads nothing. Text holding the path loads
                    // the session plus its one lap. The count carries over from the first pass,
                    // which left it at 0.
                    Assert.Equal(datos.GetDataPresent(DataFormats.Text) ? 2 : 0, ventana.TP.getLista().Count);
                }
            }
        }
    }
}
