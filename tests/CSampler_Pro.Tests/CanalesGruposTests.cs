/*
 * Exercises the channel list, the plot's groups and panels, value marks and the channel property
 * and scale dialogs. The window has two copies of a simple recording loaded, and lap 0 of each is
 * visible. Private fields and handlers are reached by name through the statically imported
 * Programa helpers Campo and Llamar. Mouse, key, drag-drop and menu events are raised directly
 * instead of through real input. The constructor saves the user's config file, writes both
 * recordings and opens the window; Dispose closes it and puts the config back. ConDialogo drives
 * modal dialogs with a timer, and LineaDeColor and pixel scans of the off-screen plot bitmap check
 * what was drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using static CSampler_Pro.Tests.Programa;

namespace CSampler_Pro.Tests
{
    // Channel list, groups, panels, marks and channel properties, with two recordings visible.
    public class CanalesGruposTests : IDisposable
    {
        /// <summary>
        /// Public is included so one flag set finds a field whatever its visibility.
        /// </summary>
        const BindingFlags Privado = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly string dir = Path.Combine(Path.GetTempPath(), "canales_" + Guid.NewGuid().ToString("N"));
        readonly string configUsuario = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CSamplerPro", "app_config.json");
        readonly string configGuardada;
        readonly frmMain ventana;
        readonly ixlefenPlot tp;

        public CanalesGruposTests()
        {
            // Channel properties are kept in the user's app_config.json: restored in Dispose.
            configGuardada = File.Exists(configUsuario) ? File.ReadAllText(configUsuario) : null;
            Directory.CreateDirectory(dir);
            var a = PlaFile.Simple(); a.Write(Path.Combine(dir, "a.pla"));
            var b = PlaFile.Simple(); b.Piloto = "M. Gomez"; b.Write(Path.Combine(dir, "b.pla"));
            ventana = Programa.Abrir();
            tp = ventana.TP;
            foreach (string f in new[] { "a.pla", "b.pla" })
            {
                Assert.True(tp.agregaMuestreo(Path.Combine(dir, f)));
                // After each load, every loaded entry is scanned and only those coming from this
                // file with lap number 0 are made visible.
                for (int i = 0; i < tp.getCantMuestreos(); i++)
                    if (tp.getMuestreo(i).getArchivoPla().EndsWith(f) && tp.getMuestreo(i).getNroVuelta() == 0)
                        tp.setVisibleMuestreo(i, true);
            }
            tp.refrescaGrafico();
            tp.refrescaInterface();
            // Pending window messages are pumped so the list and plot are laid out before any test
            // reads them.
            Application.DoEvents();
        }

        public void Dispose()
        {
            ventana.Dispose();
            // When no config existed before the test, any file the tests created is deleted
            // instead of restored.
            if (configGuardada != null) File.WriteAllText(configUsuario, configGuardada);
            else if (File.Exists(configUsuario)) File.Delete(configUsuario);
            Directory.Delete(dir, true);
        }


        frmListaCanales Lista => Campo<frmListaCanales>(tp, "formListaCanales");
        string[] CanalesEnLista => Campo<ListView>(Lista, "listadoCanales").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        /// <summary>
        /// Group indexes are relative to whichever panel is current, not always panel 0.
        /// </summary>
        Grupo Grupo(int g) => tp.getPanel(tp.getPanelActual()).getGrupoRenderable(g);
        /// <summary>
        /// The handler receives only a new item carrying the label, so its text is all that selects
        /// the command.
        /// </summary>
        void Menu(string item) => Llamar(tp, "SubMenuPopUp_ClickItem", new ToolStripMenuItem(item), EventArgs.Empty);

        // Drops a channel name on the plot with the pointer at (x, y) of the plot, as the list's drag does.
        void Soltar(string canal, float x, float y)
        {
            // The event args carry coordinates 0,0, so the drop point is given by moving the real
            // pointer to the plot pixel first.
            Cursor.Position = Campo<PictureBox>(tp, "pantallaPlot").PointToScreen(new Point((int)x, (int)y));
            Llamar(tp, "formulario_DragDrop", Campo<Form>(tp, "formulario"), new DragEventArgs(new DataObject(DataFormats.Text, canal), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        /// <summary>
        /// Horizontal middle of the plot area, a point between the left and right edges of the
        /// drawing zone.
        /// </summary>
        float XMedio => (Campo<int>(tp, "zonaGraf_xIzq") + Campo<int>(tp, "zonaGraf_xDer")) / 2f;
        /// <summary>
        /// Vertical middle of the group's band, so the drop lands inside group g.
        /// </summary>
        void SoltarEnGrupo(string canal, int g) => Soltar(canal, XMedio, (Grupo(g).getyArriba() + Grupo(g).getyAbajo()) / 2);

        // While accion runs, the first modal form of type T gets enDialogo; message boxes are
        // answered OK. Returns the message boxes' texts.
        static string[] ConDialogo<T>(Action<T> enDialogo, Action accion) where T : Form
        {
            var vistos = new List<string>();
            bool hecho = false;
            var timer = new Timer { Interval = 50 };
            // A Windows Forms timer ticks on the UI thread, and a modal dialog's message loop
            // keeps it ticking while accion is blocked.
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Run after the tick, so a message box it opens gets answered too.
                    if (f is T && !hecho) { hecho = true; f.BeginInvoke(new Action(() => enDialogo((T)f))); }
                    else if (!(f is T))
                    {
                        // Message boxes expose their text through a private msgbox_text field when
                        // present; other modal forms fall back to their title.
                        var texto = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        vistos.Add(texto != null ? (string)texto.GetValue(f) : f.Text);
                        f.DialogResult = DialogResult.OK;
                    }
                }
            };
            timer.Start();
            try { accion(); }
            finally { timer.Stop(); timer.Dispose(); }
            Assert.True(hecho, typeof(T).Name + " no se abrió");
            return vistos.ToArray();
        }

        // Finds a row of the group's band where every probed x of the plot bitmap has colour c.
        bool LineaDeColor(int g, Color c)
        {
            Bitmap bmp = Campo<Bitmap>(tp, "pantallaPlotOculta");
            // Probes sit 5 px inside each edge of the drawing zone plus the centre, and a row only
            // counts when all three match exactly in ARGB.
            int x1 = Campo<int>(tp, "zonaGraf_xIzq") + 5, x2 = Campo<int>(tp, "zonaGraf_xDer") - 5;
            for (int y = (int)Grupo(g).getyArriba(); y < (int)Grupo(g).getyAbajo(); y++)
                if (new[] { x1, (x1 + x2) / 2, x2 }.All(x => bmp.GetPixel(x, y).ToArgb() == c.ToArgb()))
                    return true;
            return false;
        }

        [Fact]
        public void SoltarCanalEnGrupoMuestraUnaCurvaPorRegistroYLoSacaDeLaLista()
        {
            Assert.Contains("RPM", CanalesEnLista);

            SoltarEnGrupo("RPM", 0);

            // One RPM curve per visible recording, two here, taken from different files.
            Assert.Equal(2, Grupo(0).getCantCanalesVisualizados());
            Assert.All(Enumerable.Range(0, 2), i => Assert.Equal("RPM", Grupo(0).getCanalVisualizado(i).getNombre()));
            Assert.NotEqual(Grupo(0).getCanalVisualizado(0).getArchivoPla(), Grupo(0).getCanalVisualizado(1).getArchivoPla());
            Assert.DoesNotContain("RPM", CanalesEnLista);
        }

        [Fact]
        public void SoltarDebajoDelGraficoCreaGrupoYRepetirCanalAvisa()
        {
            SoltarEnGrupo("RPM", 0);
            // Three pixels below the bottom of the plot area lies under every group, which creates
            // a new group holding the dropped channel.
            Soltar("Corr Speed", XMedio, Campo<int>(tp, "zonaGraf_yInf") + 3);

            Assert.Equal(2, tp.getPanel(0).getCantGrupos());
            Assert.True(Grupo(1).existeFiltro("Corr Speed"));
            Assert.Equal(2, Grupo(1).getCantCanalesVisualizados());

            // RPM is already plotted in group 0, so dropping it on group 1 yields a warning naming
            // it and adds nothing.
            string[] avisos = Programa.Responder(DialogResult.OK, () => SoltarEnGrupo("RPM", 1));
            Assert.Contains(avisos, t => t.Contains("RPM"));
            Assert.False(Grupo(1).existeFiltro("RPM"));
        }

        [Fact]
        public void BuscarAchicaLaListaMientrasSeEscribeYVacioMuestraTodo()
        {
            TextBox buscar = Campo<TextBox>(Lista, "buscar");
            int todos = CanalesEnLista.Length;

            buscar.Text = "r";
            Assert.True(CanalesEnLista.Length < todos);
            // Every remaining name contains an "r" when lower-cased, so the filter ignores case.
            Assert.All(CanalesEnLista, n => Assert.Contains("r", n.ToLower()));
            buscar.Text = "rpm";
            Assert.Equal(new[] { "RPM" }, CanalesEnLista);
            buscar.Text = "";
            Assert.Equal(todos, CanalesEnLista.Length);
        }

        [Fact]
        public void TeclasDeVentanaNoSeUsanAlEscribirEnLaBusqueda()
        {
            Form datos = Campo<Form>(tp, "formDatosGraficar");
            datos.Close();
            // The form is closed and tp's reference cleared, so the later null check starts from a
            // state with no data form.
            tp.cierraFormulario("formdatosgraficar");
            Lista.Activate();
            TextBox buscar = Campo<TextBox>(Lista, "buscar");
            buscar.Focus();
            Application.DoEvents();
            Assert.True(buscar.Focused);

            // With the search box focused, the D shortcut must be ignored; the same key with the
            // list focused opens the data form.
            Llamar(Lista, "frmListaCanales_KeyDown", Lista, new KeyEventArgs(Keys.D));
            Assert.Null(Campo<Form>(tp, "formDatosGraficar"));

            Campo<ListView>(Lista, "listadoCanales").Focus();
            Llamar(Lista, "frmListaCanales_KeyDown", Lista, new KeyEventArgs(Keys.D));
            Assert.NotNull(Campo<Form>(tp, "formDatosGraficar"));
        }

        [Fact]
        public void ClickEnColumnaOrdenaYOtroClickInvierte()
        {
            var orden = CanalesEnLista.OrderBy(n => n, StringComparer.OrdinalIgnoreCase).ToArray();
            // The list starts sorted by name ignoring case.
            Assert.Equal(orden, CanalesEnLista);

            Llamar(Lista, "listadoCanales_ColumnClick", null, new ColumnClickEventArgs(0));

            Assert.Equal(orden.AsEnumerable().Reverse(), CanalesEnLista);
        }

        [Fact]
        public void ColumnasExtraSegunBitsUnidadHzId()
        {
            // 6 yields the Color, Hz and ID columns and no unit column, as the asserted headers
            // show.
            tp.setColumnasListaCanales(6);
            Lista.muestraListadoCanales();

            ListView lv = Campo<ListView>(Lista, "listadoCanales");
            Assert.Equal(new[] { "Canal", "Color", "Hz", "ID" }, lv.Columns.Cast<ColumnHeader>().Select(c => c.Text));
            ListViewItem rpm = lv.Items.Cast<ListViewItem>().First(i => i.Text == "RPM");
            Assert.Equal(new[] { "20", "IN1" }, new[] { rpm.SubItems[2].Text, rpm.SubItems[3].Text });
        }

        [Fact]
        public void PropiedadesPorDobleClickCambianElColorDeLaCurvaYSeGuardan()
        {
            ListView lv = Campo<ListView>(Lista, "listadoCanales");
            ListViewItem item = lv.Items.Cast<ListViewItem>().First(i => i.Text == "Distance");
            Color elegido = Color.FromArgb(255, 1, 200, 3);

            ConDialogo<frmPropiedadesCanal>(f =>
            {
                // The chosen colour is written straight into the dialog's private field, skipping
                // its colour picker.
                f.GetType().GetField("_colorSeleccionado", Privado).SetValue(f, elegido);
                Campo<NumericUpDown>(f, "spinDecimales").Value = 4;
                Campo<Button>(f, "btnOK").PerformClick();
            }, () => Llamar(Lista, "listadoCanales_MouseDoubleClick", lv, new MouseEventArgs(MouseButtons.Left, 2, item.Bounds.X + 5, item.Bounds.Y + 3, 0)));

            SoltarEnGrupo("Distance", 0);
            string id = "S05";
            // The colour and decimals are stored per channel id, S05, which is also what the saved
            // config file contains.
            Assert.Equal(elegido.ToArgb(), tp.getColorParaCanal(id).ToArgb());
            Assert.Equal(4, tp.getDecimalesParaCanal(id));
            Assert.Contains("\"S05\"", File.ReadAllText(configUsuario));
            Canal principal = tp.getMuestreo(tp.getIndiceMuestreoMaster()).getCanal(tp.getMuestreo(tp.getIndiceMuestreoMaster()).getIndiceDeCanal("S05"));
            Assert.Equal(elegido.ToArgb(), principal.getColorCanal().ToArgb());
            Bitmap bmp = Campo<Bitmap>(tp, "pantallaPlotOculta");
            // Scans every pixel of the off-screen plot for the chosen colour, proving the curve
            // was redrawn with it.
            Assert.Contains(Enumerable.Range(0, bmp.Width).SelectMany(x => Enumerable.Range(0, bmp.Height).Select(y => new Point(x, y))),
                p => bmp.GetPixel(p.X, p.Y).ToArgb() == elegido.ToArgb());
        }

        [Fact]
        public void PulsacionConClicksDosNoAbrePropiedades()
        {
            // Mono reports every press after a double-click with Clicks == 2 until the list gets a button-up.
            ListView lv = Campo<ListView>(Lista, "listadoCanales");
            Rectangle r = lv.Items.Cast<ListViewItem>().First(i => i.Text == "RPM").Bounds;

            // Cancel is the answer prepared for any dialog; an empty result means the press opened
            // none.
            Assert.Empty(Programa.Responder(DialogResult.Cancel, () => Llamar(Lista, "listadoCanales_MouseDown", lv, new MouseEventArgs(MouseButtons.Left, 2, r.X + 5, r.Y + 3, 0))));
        }

        [Fact]
        public void EscalaManualCambiaElRangoYAutomaticaLoRecalcula()
        {
            SoltarEnGrupo("RPM", 0);
            // The Escala command acts on the group recorded as under the mouse, so it is set by
            // reflection to group 0.
            typeof(ixlefenPlot).GetField("grupoMouseEnPanelActual", Privado).SetValue(tp, 0);
            float maxDatos = Grupo(0).getMaximoGrupo();

            string[] avisos = ConDialogo<frmSetEscala>(f =>
            {
                Campo<RadioButton>(f, "opcionManual").Checked = true;
                Campo<TextBox>(f, "minimo").Text = "9000";
                Campo<TextBox>(f, "maximo").Text = "1000";
                Campo<Button>(f, "botonAceptar").PerformClick();
            }, () => Menu("Escala"));

            // Minimum 9000 above maximum 1000 raises a single warning and the two limits are
            // stored swapped.
            Assert.Single(avisos);
            Assert.Equal(1000f, Grupo(0).getMinimoGrupo());
            Assert.Equal(9000f, Grupo(0).getMaximoGrupo());
            Assert.False(Grupo(0).getEscalaAutomatica());
            // Both windows must be usable again once the dialog closes.
            Assert.True(ventana.Enabled && Lista.Enabled);

            ConDialogo<frmSetEscala>(f =>
            {
                Campo<RadioButton>(f, "opcionAutomatica").Checked = true;
                Campo<Button>(f, "botonAceptar").PerformClick();
            }, () => Menu("Escala"));
            Assert.True(Grupo(0).getEscalaAutomatica());
            // Back on automatic, the maximum returns to the data maximum read before the manual
            // change.
            Assert.Equal(maxDatos, Grupo(0).getMaximoGrupo());
        }

        [Fact]
        public void EscalaManualConMinimoIgualAlMaximoDibujaLaCurvaEnElMedio()
        {
            SoltarEnGrupo("PTC LapNumber", 0);
            typeof(ixlefenPlot).GetField("grupoMouseEnPanelActual", Privado).SetValue(tp, 0);
            ConDialogo<frmSetEscala>(f =>
            {
                Campo<RadioButton>(f, "opcionManual").Checked = true;
                Campo<TextBox>(f, "minimo").Text = "1";
                Campo<TextBox>(f, "maximo").Text = "1";
                Campo<Button>(f, "botonAceptar").PerformClick();
            }, () => Menu("Escala"));

            // The second lap reads 1, the middle of the scale drawn from 0.5 to 1.5.
            Bitmap bmp = Campo<Bitmap>(tp, "pantallaPlotOculta");
            // The margin is 2% of the plot area's height, kept inside both edges of the group
            // band; for a 500 px area it is 10 px.
            float margen = (Campo<int>(tp, "zonaGraf_yInf") - Campo<int>(tp, "zonaGraf_ySup")) * 2 / 100f;
            int medio = (int)((Grupo(0).getyArriba() + margen + Grupo(0).getyAbajo() - margen) / 2);
            // 90% of the total time or distance falls within the second lap, and three rows around
            // the middle are checked for any curve colour.
            int x = (int)tp.getPixeldeTiempoDistancia(tp.getTiempoDistanciaTotal() * 0.9f);
            var colores = Enumerable.Range(0, Grupo(0).getCantCanalesVisualizados()).Select(c => Grupo(0).getCanalVisualizado(c).getColorCanal().ToArgb()).ToList();
            Assert.Contains(Enumerable.Range(medio - 1, 3), yy => colores.Contains(bmp.GetPixel(x, yy).ToArgb()));
        }

        [Fact]
        public void EnLaEscalaManualPasanLasTeclasDeCopiarYPegarYLoEscritoReemplazaLaSeleccion()
        {
            SoltarEnGrupo("RPM", 0);
            typeof(ixlefenPlot).GetField("grupoMouseEnPanelActual", Privado).SetValue(tp, 0);
            var rechazadas = new List<string>();

            ConDialogo<frmSetEscala>(f =>
            {
                TextBox minimo = Campo<TextBox>(f, "minimo");
                minimo.Text = "-5";
                // Ctrl+A, Ctrl+C, Ctrl+V, Ctrl+X; then a '-' typed over the selected '-'.
                foreach (char c in "\u0001\u0003\u0016\u0018-")
                {
                    // Selecting the first character before each key makes the final '-' replace
                    // the existing one.
                    minimo.Select(0, 1);
                    var tecla = new KeyPressEventArgs(c);
                    Llamar(f, "minimo_KeyPress", minimo, tecla);
                    // A key marked Handled was rejected, and its character code is recorded.
                    if (tecla.Handled) rechazadas.Add(((int)c).ToString());
                }
                Campo<Button>(f, "botonSalir").PerformClick();
            }, () => Menu("Escala"));

            Assert.Empty(rechazadas);
        }

        [Fact]
        public void AgregarYBorrarGrupoDesdeElMenu()
        {
            Menu("Agregar Grupo");
            Assert.Equal(2, tp.getPanel(0).getCantGrupos());

            // Borrar Grupo acts on the group under the mouse, here the new group 1.
            typeof(ixlefenPlot).GetField("grupoMouseEnPanelActual", Privado).SetValue(tp, 1);
            Menu("Borrar Grupo");
            Assert.Equal(1, tp.getPanel(0).getCantGrupos());
            // The last group of a panel stays.
            Menu("Borrar Grupo");
            Assert.Equal(1, tp.getPanel(0).getCantGrupos());
        }

        [Fact]
        public void MoverGrupoIntercambiaAunDespuesDeBorrarUno()
        {
            var panel = new Panel(tp);
            for (int i = 0; i < 3; i++) panel.agregaGrupo(0, 300);
            panel.getGrupo(0).agregaFiltro("A");
            panel.getGrupo(2).agregaFiltro("C");
            // After deleting group 1, groups A and C remain; the group added next becomes index 2
            // and receives D.
            panel.borraGrupo(1, 0, 300);
            panel.agregaGrupo(0, 300);
            panel.getGrupo(2).agregaFiltro("D");

            // The swap uses positions after the deletion, so index 1 (C) and index 2 (D) exchange.
            panel.IntercambiaGrupos(1, 2);

            Assert.Equal(new[] { "A", "D", "C" }, Enumerable.Range(0, 3).Select(i => panel.getGrupo(i).getFiltro(0)));
        }

        [Fact]
        public void AgregarRenombrarSeleccionarYBorrarPanel()
        {
            Menu("Agregar Panel");
            Assert.Equal(2, tp.getCantPaneles());
            Assert.Equal("Panel 2", tp.getPanel(1).getNombre());

            Panel p2 = tp.getPanel(1);
            // A click in the middle of panel 2's name area selects that panel.
            tp.pantallaPlot_botonMouseDown(null, new MouseEventArgs(MouseButtons.Left, 1, (p2.getX1NombrePanel() + p2.getX2NombrePanel()) / 2, (p2.getY1NombrePanel() + p2.getY2NombrePanel()) / 2, 0));
            Assert.Equal(1, tp.getPanelActual());

            Menu("Modificar Nombre Panel Actual");
            TextBox caja = Campo<TextBox>(tp, "TextBoxNombrePanel");
            caja.Text = "Frenos";
            // Enter in the name box commits the text and removes the box, which leaves the field
            // null.
            Llamar(tp, "keyPressNombrePanel", caja, new KeyPressEventArgs('\r'));
            Assert.Equal("Frenos", tp.getPanel(1).getNombre());
            Assert.Null(Campo<TextBox>(tp, "TextBoxNombrePanel"));

            // An empty name is kept as typed.
            Menu("Modificar Nombre Panel Actual");
            caja = Campo<TextBox>(tp, "TextBoxNombrePanel");
            caja.Text = "";
            // A click elsewhere on the plot commits the edit too, here with an empty text.
            tp.pantallaPlot_botonMouseDown(null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.Equal("", tp.getPanel(1).getNombre());

            Menu("Borrar Panel Actual");
            Assert.Equal(1, tp.getCantPaneles());
            Assert.Equal(0, tp.getPanelActual());
            // With only one panel left, Borrar Panel Actual keeps it.
            Menu("Borrar Panel Actual");
            Assert.Equal(1, tp.getCantPaneles());
        }

        [Fact]
        public void MarcaAgregadaEnFrmMarcasSeDibujaAtravesDelGrupo()
        {
            SoltarEnGrupo("RPM", 0);
            Color color = Color.FromArgb(255, 3, 2, 1);
            float valor = (float)Math.Round((Grupo(0).getMinimoGrupo() + Grupo(0).getMaximoGrupo()) / 2);
            Llamar(ventana, "botonMarcas_Click", null, EventArgs.Empty);
            frmMarcas marcas = Application.OpenForms.OfType<frmMarcas>().Single();
            DataGridView tabla = Campo<DataGridView>(marcas, "tablaMarcas");

            Llamar(marcas, "btnAgregar_Click", null, EventArgs.Empty);
            Llamar(marcas, "btnAgregar_Click", null, EventArgs.Empty);
            // The value is written with the invariant culture so the decimal text does not depend
            // on the machine's locale.
            tabla[1, 0].Value = valor.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The row's back colour is the mark colour that LineaDeColor later looks for in group
            // 0's band.
            tabla.Rows[0].DefaultCellStyle.BackColor = color;
            Llamar(marcas, "botonGrabar_Click", null, EventArgs.Empty);
            Llamar(marcas, "botonSalir_Click", null, EventArgs.Empty);

            // The empty second row is dropped.
            Assert.Equal(1, tp.getPanel(0).getGrupo(0).getCantMarcas());
            Assert.Equal(valor, tp.getPanel(0).getGrupo(0).getMarca(0).getValor());
            Assert.True(LineaDeColor(0, color));
        }

        [Fact]
        public void SuprimirBorraSoloLaMarcaSeleccionada()
        {
            Llamar(ventana, "botonMarcas_Click", null, EventArgs.Empty);
            frmMarcas marcas = Application.OpenForms.OfType<frmMarcas>().Single();
            DataGridView tabla = Campo<DataGridView>(marcas, "tablaMarcas");
            foreach (string v in new[] { "10", "20", "30" })
            {
                Llamar(marcas, "btnAgregar_Click", null, EventArgs.Empty);
                tabla[1, tabla.Rows.Count - 1].Value = v;
            }
            // Row 1, the "20" row, is the one Delete must remove.
            tabla.CurrentCell = tabla[1, 1];

            // The key goes through the grid, which raises KeyDown and then does its own handling.
            Llamar(tabla, "OnKeyDown", new KeyEventArgs(Keys.Delete));

            Assert.Equal(new[] { "10", "30" }, tabla.Rows.Cast<DataGridViewRow>().Select(f => (string)f.Cells[1].Value));
            Llamar(marcas, "botonSalir_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void ValoresSinNumeroNoRompenOrdenarNiGrabar()
        {
            Llamar(ventana, "botonMarcas_Click", null, EventArgs.Empty);
            frmMarcas marcas = Application.OpenForms.OfType<frmMarcas>().Single();
            DataGridView tabla = Campo<DataGridView>(marcas, "tablaMarcas");
            // Row 0 holds 30 and rows 1 and 3 hold text that is not a number.
            foreach (string v in new[] { "30", "-", "9", ".", "10" })
            {
                Llamar(marcas, "btnAgregar_Click", null, EventArgs.Empty);
                tabla[1, tabla.Rows.Count - 1].Value = v;
            }

            // Sorting the value column compares numbers; a lone "-" is left to the grid's own comparison.
            // (Mono's grid does not raise SortCompare, so the handler is called as Windows' grid does.)
            var numeros = new DataGridViewSortCompareEventArgs(tabla.Columns[1], "9", "10", 2, 4);
            var menos = new DataGridViewSortCompareEventArgs(tabla.Columns[1], "-", "10", 1, 4);
            Llamar(marcas, "tablaMarcas_SortCompare", tabla, numeros);
            Llamar(marcas, "tablaMarcas_SortCompare", tabla, menos);
            // Compared as numbers, 9 sorts before 10 (-1); a plain text comparison would put "10"
            // first.
            Assert.True(numeros.Handled && numeros.SortResult == -1);
            Assert.False(menos.Handled);

            // Backspace on a cell not being edited opens its editor empty.
            tabla.CurrentCell = tabla[1, 0];
            Llamar(marcas, "tablaMarcas_KeyPress", tabla, new KeyPressEventArgs('\b'));
            // Backspace empties row 0 before saving.
            Assert.Equal("", tabla.EditingControl.Text);
            tabla.EndEdit();

            Llamar(marcas, "botonGrabar_Click", null, EventArgs.Empty);
            // Saving keeps only numeric rows: row 0 was emptied, and "-" and "." are dropped,
            // leaving 9 and 10 in row order.
            Assert.Equal(new[] { 9f, 10f }, Enumerable.Range(0, tp.getPanel(0).getGrupo(0).getCantMarcas()).Select(i => tp.getPanel(0).getGrupo(0).getMarca(i).getValor()));
            Llamar(marcas, "botonSalir_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void OcultarMaxMinMedYLineasGuia()
        {
            Menu("Ocultar Max, Min y Med.");
            Assert.False(Campo<bool>(tp, "mostrarMaximoMinimoMedia"));
            Menu("Mostrar Max, Min y Med.");
            Assert.True(Campo<bool>(tp, "mostrarMaximoMinimoMedia"));

            // Each guide item toggles its setting, and one press of each turns both guides off.
            Menu("Lineas Horizontales");
            Menu("Lineas Verticales");
            Assert.False(Campo<bool>(tp, "muestraGuiasHorizontales"));
            Assert.False(Campo<bool>(tp, "muestraGuiasVerticales"));
        }

        [Fact]
        public void MenuDeCanalOcultaAlFrenteInterpolaYMuestrasOriginales()
        {
            SoltarEnGrupo("RPM", 0);
            // Marks the second curve of group 0 as the one the channel menu acts on.
            typeof(ixlefenPlot).GetField("menuCanalGrupoSeleccionado", Privado).SetValue(tp, 0);
            typeof(ixlefenPlot).GetField("menuCanalIndiceCanalSeleccionado", Privado).SetValue(tp, 1);
            Canal c = Grupo(0).getCanalVisualizado(1);

            Menu("Ocultar Canal");
            Assert.False(c.getVisibleCanal());
            Menu("Mostrar Canal");
            Assert.True(c.getVisibleCanal());
            Menu("Mostrar al Frente");
            Assert.Equal(1, Grupo(0).getIndiceCanalGraficarEncima());
            Menu("Splines Cúbicos");
            // The asserted interpolation codes are 2 for cubic splines, 0 for none and 1 for
            // linear.
            Assert.Equal(2, c.getInterpolacion());
            Menu("No Interpolar");
            Assert.Equal(0, c.getInterpolacion());
            Menu("Ver Muestras Originales");
            Assert.True(c.getMostrarMuestrasOriginales());
            Menu("Lineal");
            Assert.Equal(1, c.getInterpolacion());
        }

        [Fact]
        public void BorrarTodosLosCanalesDeUnNombreLosDevuelveALaLista()
        {
            SoltarEnGrupo("RPM", 0);
            typeof(ixlefenPlot).GetField("menuCanalGrupoSeleccionado", Privado).SetValue(tp, 0);
            // The menu label quotes the selected filter name, so the filter field and the label
            // must agree.
            typeof(ixlefenPlot).GetField("menuCanalFiltroSeleccionado", Privado).SetValue(tp, "RPM");

            Menu("Borrar todos los canales con \"RPM\"");

            // Removing the filter also removes its curves from every recording and returns RPM to
            // the channel list.
            Assert.Equal(0, Grupo(0).getCantFiltros());
            Assert.Equal(0, Grupo(0).getCantCanalesVisualizados());
            Assert.Contains("RPM", CanalesEnLista);
        }

        [Fact]
        public void ArrastrarSeparadorCambiaElAltoDeLosGrupos()
        {
            Menu("Agregar Grupo");
            // Away from the cursors, which take the pointer first.
            tp.setVisibleCursor1(false);
            tp.setVisibleCursor2(false);
            float borde = Grupo(0).getyAbajo();
            int x = (int)XMedio;

            // The pointer first moves onto the border with no button pressed, then presses there,
            // as real input would.
            tp.pantallaPlot_MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, x, (int)borde, 0));
            tp.pantallaPlot_botonMouseDown(null, new MouseEventArgs(MouseButtons.Left, 1, x, (int)borde, 0));
            Assert.True(Campo<bool>(tp, "resizandoGrupo"));
            tp.pantallaPlot_MouseMove(null, new MouseEventArgs(MouseButtons.Left, 0, x, (int)borde + 60, 0));
            tp.pantallaPlot_botonMouseUp(null, new MouseEventArgs(MouseButtons.Left, 1, x, (int)borde + 60, 0));

            // The release point is 60 px lower, so the border lands within 5 px of that distance.
            Assert.InRange(Grupo(0).getyAbajo(), borde + 55, borde + 65);
            // Group 1's top follows group 0's bottom, so no gap or overlap appears between the
            // bands.
            Assert.Equal(Grupo(0).getyAbajo(), Grupo(1).getyArriba());
            Assert.False(Campo<bool>(tp, "resizandoGrupo"));
        }
    }
}
