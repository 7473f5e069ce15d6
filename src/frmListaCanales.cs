/*
 * Lists the channels of every sampling held by the plot object, narrowed by the search box, so
 * they can be dragged out, sorted, recolored and edited. muestraListadoCanales rebuilds all
 * columns and rows from scratch, and it is called again after every search edit, column-menu
 * toggle and accepted properties dialog. The optional Unit, Hz and ID columns follow a bit mask
 * stored in the plot, which the ☰ button's menu flips. Each row keeps its channel ID in Tag for
 * later lookups, and the color column is owner-drawn as a swatch taken from its subitem's Tag.
 * Resize places every control by percentages of the client area.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public partial class frmListaCanales : Form
    {
        /// <summary>
        /// The value is -1 while the pointer is over the name column (no tooltip) and 1 elsewhere.
        /// This keeps SetToolTip from running on every mouse move.
        /// </summary>
        private int ultimoIndiceTooltip = -1;
        /// <summary>
        /// The ListView uses this object whenever Sort is called. ColumnClick changes its column
        /// and order.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter;
        private ToolTip toolTipColor;
        /// <summary>
        /// Made in code rather than the designer. It is null until the constructor adds it, and
        /// Resize relies on that.
        /// </summary>
        private Button botonColumnas;
        // The last context menu shown, by a channel row or the column button.
        private ContextMenuStrip menuAnterior;

        public ixlefenPlot tp;

        public frmListaCanales(ixlefenPlot tinchoplot)
        {
            InitializeComponent();
            this.lvwColumnSorter = new ListViewColumnSorter();
            this.listadoCanales.ListViewItemSorter = lvwColumnSorter;
            tp = tinchoplot;
            // With OwnerDraw on, the list raises the three draw events below. Headers and most
            // cells are handed back to default drawing, and only the color column is painted here.
            this.listadoCanales.OwnerDraw = true;
            this.listadoCanales.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(listadoCanales_DrawColumnHeader);
            this.listadoCanales.DrawItem += new DrawListViewItemEventHandler(listadoCanales_DrawItem);
            this.listadoCanales.DrawSubItem += new DrawListViewSubItemEventHandler(listadoCanales_DrawSubItem);
            this.listadoCanales.MouseMove += new MouseEventHandler(listadoCanales_MouseMove);

            botonColumnas = new Button();
            botonColumnas.Text = "☰";
            botonColumnas.Click += new EventHandler(botonColumnas_Click);
            this.Controls.Add(botonColumnas);

            toolTipColor = new ToolTip();
            toolTipColor.InitialDelay = 400;
        }

        private void frmListaCanales_Load(object sender, EventArgs e)
        {
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;
            // The minimum size is set here rather than in the constructor, after the window has
            // been centered.
            this.MinimumSize = new Size(200, 200);
            muestraListadoCanales();
        }

        public void muestraListadoCanales()
        {
            // Matching is a lower-case substring test, so "temp" matches "Oil TEMP".
            string filtro = buscar.Text.ToLower();

            // Clear & configurar columnas
            listadoCanales.Clear();
            listadoCanales.View = View.Details;
            listadoCanales.Columns.Add("Canal");
            listadoCanales.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            listadoCanales.Columns.Add("Color").Width = 50;

            // Bit 1 shows Unit, bit 2 shows Hz and bit 4 shows ID. For example, a mask of 5 shows
            // Unit and ID. Optional columns are always added in this order, and the subitems
            // further down follow the same order so the cells line up.
            int cols = tp.getColumnasListaCanales();
            bool showUnit = (cols & 1) != 0;
            bool showHz = (cols & 2) != 0;
            bool showID = (cols & 4) != 0;

            if (showUnit)
                listadoCanales.Columns.Add("Unidad").Width = 60;
            if (showHz)
                listadoCanales.Columns.Add("Hz").Width = 50;
            if (showID)
                listadoCanales.Columns.Add("ID").Width = 55;

            // Propiedades ListView
            listadoCanales.AllowColumnReorder = false;
            listadoCanales.FullRowSelect = true;
            listadoCanales.MultiSelect = false;

            int numMuestreos = tp.getCantMuestreos();
            listadoCanales.Columns[0].Width = 200;

            // Listas locales
            var nombresFiltrados = new List<string>();
            // Kept in step with nombresFiltrados: the same index is the same channel.
            var canalesFuente = new List<Canal>();

            for (int k = 0; k < numMuestreos; k++)
            {
                Muestreo mstreo = tp.getMuestreo(k);
                int numCanalesEnMstreo = mstreo.getCantCanales();
                for (int l = 0; l < numCanalesEnMstreo; l++)
                {
                    Canal fuente = mstreo.getCanal(l);
                    string nombreCanal = fuente.getNombre();

                    // An empty filter accepts every name. Otherwise the name must contain the
                    // filter text, ignoring case.
                    if (filtro == "" || nombreCanal.ToLower().IndexOf(filtro) != -1)
                    {
                        bool yaEsta = false;
                        // A linear search for the name. The first channel found with a name, in
                        // sampling order, is the one listed, and later channels with the same name
                        // are skipped.
                        for (int j = 0; j < nombresFiltrados.Count; j++)
                        {
                            if (nombresFiltrados[j] == nombreCanal)
                            {
                                yaEsta = true;
                                break;
                            }
                        }

                        // Blank names, repeats and channels for which the plot's estaCanalCargado
                        // returns true are left out.
                        if (nombreCanal.Trim().Length > 0 &&
                            !yaEsta &&
                            !tp.estaCanalCargado(nombreCanal))
                        {
                            nombresFiltrados.Add(nombreCanal);
                            canalesFuente.Add(fuente);
                        }
                    }
                }
            }

            for (int m = 0; m < nombresFiltrados.Count; m++)
            {
                var lvItem = new ListViewItem();
                lvItem.Text = nombresFiltrados[m];
                // The ID, not the name, is what the right-click menu and the double-click pass to
                // getCanalPorID.
                lvItem.Tag = canalesFuente[m].getID();

                var colorSub = new ListViewItem.ListViewSubItem();
                // This subitem has no text. Its color lives only in Tag and is drawn by
                // listadoCanales_DrawSubItem.
                colorSub.Tag = tp.getColorParaCanal(canalesFuente[m].getID());

                // Subitem color
                lvItem.SubItems.Add(colorSub);

                if (showUnit)
                    lvItem.SubItems.Add(canalesFuente[m].getUnidad());
                if (showHz)
                    lvItem.SubItems.Add(canalesFuente[m].getMuestrasPorSeg().ToString());
                if (showID)
                    lvItem.SubItems.Add(canalesFuente[m].getID());

                listadoCanales.Items.Add(lvItem);
            }

            if (listadoCanales.Items.Count > 0)
                listadoCanales.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);

            // Only the direction is reset here. SortColumn is kept, so after a search the list
            // stays sorted by the last column clicked.
            lvwColumnSorter.Order = SortOrder.Ascending;
            listadoCanales.Sort();
        }

        private void botonSalir_Click(object sender, EventArgs e)
        {
            tp.cierraFormulario("formlistacanales");
            Dispose();
        }

        private void listadoCanales_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Evitar Sort en columna de color
            if (e.Column == 1)
                return;

            // Clicking the current column again flips the direction. Clicking another column
            // starts it ascending.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                    lvwColumnSorter.Order = SortOrder.Descending;
                else
                    lvwColumnSorter.Order = SortOrder.Ascending;
            }
            else
            {
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }
            listadoCanales.Sort();
        }

        private void buscar_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is Enter. FindItemWithText returns the first row whose text begins with
            // the typed text.
            if (e.KeyChar == 13)
            {
                ListViewItem it = listadoCanales.FindItemWithText(buscar.Text);
                if (it != null)
                {
                    listadoCanales.Focus();
                    listadoCanales.Items[it.Index].Selected = true;
                    listadoCanales.Items[it.Index].Focused = true;
                    // Scrolls so the found row is at the top.
                    listadoCanales.TopItem = it;
                }
            }
        }

        private void listadoCanales_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu opens only when the press lands on a row.
                ListViewItem item = listadoCanales.GetItemAt(e.X, e.Y);
                if (item == null)
                    return;

                string canalID = item.Tag as string;
                Canal canal = tp.getCanalPorID(canalID);
                if (canal == null)
                    return;


                // -------- Menú contextual --------

                ContextMenuStrip ctx = new ContextMenuStrip();
                // The previous menu has closed by now and is disposed as this one replaces it.
                if (menuAnterior != null)
                    menuAnterior.Dispose();
                menuAnterior = ctx;

                ToolStripMenuItem opt = new ToolStripMenuItem("Propiedades del Canal");
                // The handler keeps the channel found at press time. After the dialog returns OK,
                // the whole list is rebuilt so edits such as a new color show.
                opt.Click += (s, args) =>
                {
                    using (var f = new frmPropiedadesCanal(canal, tp))
                    {
                        if (f.ShowDialog(this) == DialogResult.OK)
                        {
                            // Forzar refresco inmediato
                            muestraListadoCanales();
                        }
                    }
                };
                ctx.Items.Add(opt);
                // Shown at the press point, in the list's own coordinates.
                ctx.Show(listadoCanales, e.Location);
            }
            else if (e.Button == MouseButtons.Left)
            {
                // The second press of a double-click is left to MouseDoubleClick.
                if (e.Clicks == 1)
                {
                    // Single click → drag & marcar seleccionado
                    ListViewItem item = listadoCanales.GetItemAt(e.X, e.Y);
                    if (item == null)
                        return;
                    // DoDragDrop does not return until the drag ends, so the selection is painted
                    // first.
                    item.Selected = true;
                    listadoCanales.Refresh();
                    String canal = item.Text.ToString();
                    // The data dragged is the channel name as text, offered for copying.
                    this.DoDragDrop(canal, DragDropEffects.Copy);
                    // Mono's drag loop swallows the button-up, and Mono's list handles this press in an
                    // inner control only after this handler; without a button-up it keeps the pressed
                    // item, and a later press on the empty part of a shorter list (after a search) is
                    // sent to that item's old row and throws. So the inner control gets the button-up
                    // then. Windows has no such control.
                    Control filas = Herramientas.filasDeListView(listadoCanales);
                    // BeginInvoke queues the call, so it runs after this handler and the list's
                    // own handling of the press. Reflection is used because OnMouseUp is
                    // protected, and it is passed the same event arguments. When the lookup finds
                    // no inner control, nothing is sent.
                    if (filas != null)
                        BeginInvoke(new Action(() => typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(filas, new object[] { e })));
                }
            }
        }

        private void listadoCanales_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Raised on the button-up, after the list has had it: Mono counts clicks up to the
            // button-up, so a dialog shown from MouseDown took it and every later press came with
            // Clicks == 2. The first press of a double-click has already gone through the drag.
            // Doble-clic → abrir propiedades
            ListViewItem item = listadoCanales.GetItemAt(e.X, e.Y);
            // The same two lookups as the right-click menu, ending quietly when there is no row or
            // no channel.
            if (item == null)
                return;

            string canalID = item.Tag as string;
            Canal canal = tp.getCanalPorID(canalID);
            if (canal == null)
                return;

            using (var f = new frmPropiedadesCanal(canal, tp))
            {
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // Forzar refresco inmediato
                    muestraListadoCanales();
                }
            }
        }

        private void buscar_TextChanged(object sender, EventArgs e)
        {
            // The rebuild already keeps only matching rows, so the loop below selects the first
            // row after sorting. With an empty filter, IndexOf returns 0 for every row, so the
            // first row is highlighted as well.
            string filtro = buscar.Text.ToLower();
            muestraListadoCanales();

            // Resetear colores
            for (int i = 0; i < listadoCanales.Items.Count; i++)
            {
                // Clears the highlight left by the previous search.
                listadoCanales.Items[i].BackColor = Color.White;
                listadoCanales.Items[i].ForeColor = Color.Black;
            }
            for (int i = 0; i < listadoCanales.Items.Count; i++)
            {
                if (listadoCanales.Items[i].Text.ToLower().IndexOf(filtro) != -1)
                {
                    listadoCanales.TopItem = listadoCanales.Items[i];
                    listadoCanales.Items[i].Selected = true;
                    listadoCanales.Items[i].Focused = true;
                    listadoCanales.Items[i].BackColor = SystemColors.MenuHighlight;
                    listadoCanales.Items[i].ForeColor = Color.White;
                    // Returns focus to the search box so typing can go on after the row is
                    // selected.
                    buscar.Focus();
                    break;
                }
            }
        }

        private void listadoCanales_Enter(object sender, EventArgs e)
        {
            // Entering the list removes the search highlight, leaving only the normal selection.
            for (int i = 0; i < listadoCanales.Items.Count; i++)
            {
                listadoCanales.Items[i].BackColor = Color.White;
                listadoCanales.Items[i].ForeColor = Color.Black;
            }
        }

        private void frmListaCanales_FormClosed(object sender, FormClosedEventArgs e)
        {
            tp.cierraFormulario("formlistacanales");
        }

        private void frmListaCanales_Resize(object sender, EventArgs e)
        {
            // Mono rescales the form inside InitializeComponent, before the constructor adds the button.
            if (botonColumnas == null)
                return;
            // Positions scale with the client size. For example, a 354×498 client area puts the
            // label at Top 14 and Left 3.
            labelCanalesDisponibles.Top = (this.ClientRectangle.Height * 3) / 100;
            labelCanalesDisponibles.Left = this.ClientRectangle.Width / 100;

            buscar.Top = labelCanalesDisponibles.Top + labelCanalesDisponibles.Height + 5;
            buscar.Left = labelCanalesDisponibles.Left;
            // The search box takes 70% of the width, and the ☰ button fills the gap after it up to
            // 99% of the width.
            buscar.Width = (this.ClientRectangle.Width * 70) / 100;

            botonColumnas.Top = buscar.Top;
            botonColumnas.Left = buscar.Left + buscar.Width + 5;
            botonColumnas.Width = (this.ClientRectangle.Width * 99) / 100 - botonColumnas.Left;
            botonColumnas.Height = buscar.Height;

            listadoCanales.Top = buscar.Top + buscar.Height + 5;
            listadoCanales.Left = labelCanalesDisponibles.Left;
            listadoCanales.Width = (this.ClientRectangle.Width * 99) / 100;
            // The list takes the remaining height, leaving room for the exit button and 10 pixels
            // of spacing.
            listadoCanales.Height = this.ClientRectangle.Height - listadoCanales.Top - botonSalir.Height - 10;

            botonSalir.Top = listadoCanales.Top + listadoCanales.Height + 5;
            // The exit button is centered horizontally under the list.
            botonSalir.Left = (this.ClientRectangle.Width / 2) - (botonSalir.Width / 2);
        }

        private void frmListaCanales_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys typed in the search box are text, not window shortcuts.
            if (buscar.Focused)
                return;
            // These are the same shortcuts the GPS window uses, caught through KeyPreview.
            if (e.KeyCode == Keys.D)
            {
                tp.abreFormularios("formdatosgraficar");
            }
            if (e.KeyCode == Keys.L)
            {
                tp.abreFormularios("formlistacanales");
            }
            if (e.KeyCode == Keys.G)
            {
                tp.abreFormularios("formgpstracking");
            }
        }

        private void listadoCanales_MouseMove(object sender, MouseEventArgs e)
        {
            // The tooltip is shown whenever the pointer is to the right of the name column, over
            // any row or empty space.
            int columna0 = listadoCanales.Columns[0].Width;
            if (e.X < columna0)
            {
                if (ultimoIndiceTooltip != -1)
                {
                    toolTipColor.SetToolTip(listadoCanales, "");
                    ultimoIndiceTooltip = -1;
                }
            }
            else
            {
                if (ultimoIndiceTooltip == -1)
                {
                    toolTipColor.SetToolTip(listadoCanales, "Click para cambiar color");
                }
                ultimoIndiceTooltip = 1;
            }
        }

        private void listadoCanales_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Headers are not custom-painted.
            e.DrawDefault = true;
        }

        private void listadoCanales_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // El dibujo se hace por subitem
        }

        private void listadoCanales_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // 1) Para la primera columna de texto, deja el comportamiento estándar
            if (e.ColumnIndex == 0)
            {
                e.DrawDefault = true;
                return;
            }

            // 2) Omitir todas las columnas > 1 (p. ej. “Unidad / Hz / ID”)
            if (e.ColumnIndex >= 2)
            {
                // The Unit, Hz and ID cells are text only, so default drawing is enough.
                e.DrawDefault = true;
                return;
            }

            // A partir de aquí asumimos que e.ColumnIndex == 1
            //    y dibujaremos un color en el subitem existente.

            // 1) Fondo de selección o fondo normal
            if (e.Item.Selected)
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            else
                e.DrawBackground();

            // 2) Comprobar que hay más de un subitem (índice 0 = Text principal) y recuperar el color
            if (e.Item.SubItems.Count > 1 && e.Item.SubItems[1].Tag is Color)
            {
                // The swatch is drawn only when the subitem's Tag is a Color. Otherwise only the
                // background is painted.
                Color c = (Color)e.Item.SubItems[1].Tag;

                int cuadroSize = 10;
                // Centers a 10-pixel square in the cell. For example, bounds at (200, 20) that are
                // 50×17 give x = 220 and y = 23.
                int x = e.Bounds.Left + (e.Bounds.Width - cuadroSize) / 2;
                int y = e.Bounds.Top + (e.Bounds.Height - cuadroSize) / 2;

                Rectangle r = new Rectangle(x, y, cuadroSize, cuadroSize);
                using (SolidBrush b = new SolidBrush(c))
                {
                    e.Graphics.FillRectangle(b, r);
                }

                // Borde gris alrededor del cuadrado
                e.Graphics.DrawRectangle(Pens.Gray, r);
            }
        }

        private void botonColumnas_Click(object sender, EventArgs e)
        {
            // The mask read here only sets the check marks. Each click reads the mask again and
            // flips one bit with XOR, so 3 ^ 2 = 1 hides Hz and keeps Unit.
            int cols = tp.getColumnasListaCanales();
            ContextMenuStrip cms = new ContextMenuStrip();
            // The previous menu has closed by now and is disposed as this one replaces it.
            if (menuAnterior != null)
                menuAnterior.Dispose();
            menuAnterior = cms;

            ToolStripMenuItem iUnidad = new ToolStripMenuItem("Unidad");
            // The check mark is not toggled by the item itself. It comes from the mask when the
            // menu is built again.
            iUnidad.CheckOnClick = false;
            iUnidad.Checked = (cols & 1) != 0;
            iUnidad.Click += (s, ev) =>
            {
                tp.setColumnasListaCanales(tp.getColumnasListaCanales() ^ 1);
                // Flags the project as modified, then rebuilds the list so the column appears or
                // disappears at once.
                tp.setModificadoProyecto(true);
                muestraListadoCanales();
            };

            ToolStripMenuItem iHz = new ToolStripMenuItem("Frecuencia [Hz]");
            iHz.CheckOnClick = false;
            iHz.Checked = (cols & 2) != 0;
            iHz.Click += (s, ev) =>
            {
                tp.setColumnasListaCanales(tp.getColumnasListaCanales() ^ 2);
                tp.setModificadoProyecto(true);
                muestraListadoCanales();
            };

            ToolStripMenuItem iID = new ToolStripMenuItem("ID");
            iID.CheckOnClick = false;
            iID.Checked = (cols & 4) != 0;
            iID.Click += (s, ev) =>
            {
                tp.setColumnasListaCanales(tp.getColumnasListaCanales() ^ 4);
                tp.setModificadoProyecto(true);
                muestraListadoCanales();
            };

            cms.Items.Add(iUnidad);
            cms.Items.Add(iHz);
            cms.Items.Add(iID);
            // Opened at the cursor's screen position, not relative to the button.
            cms.Show(Cursor.Position);
        }
    }
}
