/*
 * Edits the marks of one group of the current panel: each grid row keeps a number in the middle
 * "Valor" column and a color as its row back color, with arrow glyphs in the two side columns
 * marking the selected row. Picking a group in the combo reloads the grid from the panel, and
 * adding, editing, recoloring and deleting rows change only the grid. Grabar alone writes back: it
 * drops rows without a number, clears the group's marks and re-adds the remaining rows in grid
 * order. Cells enter edit only through code, and the editing text box filters keys down to digits,
 * one dot and a leading minus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public partial class frmMarcas : Form
    {
        /// <summary>
        /// Every read and write goes through tp.getPanel(tp.getPanelActual()), so each call uses
        /// whichever panel is current at that moment.
        /// </summary>
        public ixlefenPlot tp;
        /// <summary>
        /// Set to the grid's editing text box each time editing starts.
        /// </summary>
        private TextBox editingBox;
        // The arrows' font, shared by every selection and disposed with the form.
        private readonly Font fontFlechas = new Font("Arial", 8, FontStyle.Regular);

        public frmMarcas(ixlefenPlot tinchoplot)
        {
            InitializeComponent();
            editingBox = null;
            tp = tinchoplot;
        }

        // Event Handler methods
        private void frmMarcas_Load(object sender, EventArgs e)
        {
            this.Icon = Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
            // Centers the form on the primary screen's working area with integer division, e.g. a
            // 1040-pixel-high area and a 364-pixel form give Top 338.
            this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;

            // Cells open only through the BeginEdit calls here: F2, a left double click, or typing
            // an allowed key.
            tablaMarcas.EditMode = DataGridViewEditMode.EditProgrammatically;
            tablaMarcas.ColumnCount = 3;
            // Only column 1 holds data; SortCompare finds it by the name "Valor". Columns 0 and 2
            // are 20-pixel, read-only arrow columns.
            tablaMarcas.Columns[0].Name = "";
            tablaMarcas.Columns[1].Name = "Valor";
            tablaMarcas.Columns[2].Name = "";
            tablaMarcas.Columns[0].Width = 20;
            tablaMarcas.Columns[2].Width = 20;
            tablaMarcas.Columns[0].ReadOnly = true;
            tablaMarcas.Columns[2].ReadOnly = true;
            tablaMarcas.Columns[2].DefaultCellStyle.ForeColor = Color.DarkGray;
            tablaMarcas.CellBorderStyle = DataGridViewCellBorderStyle.RaisedHorizontal;
            tablaMarcas.AllowUserToAddRows = false;
            // Delete is tablaMarcas_KeyDown's alone: Mono runs the grid's own delete despite e.Handled.
            tablaMarcas.AllowUserToDeleteRows = false;
            tablaMarcas.RowHeadersVisible = false;
            tablaMarcas.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Selected rows keep their normal colors so that selection does not hide a mark's
            // color.
            tablaMarcas.DefaultCellStyle.SelectionForeColor = tablaMarcas.DefaultCellStyle.ForeColor;
            tablaMarcas.DefaultCellStyle.SelectionBackColor = tablaMarcas.DefaultCellStyle.BackColor;

            grupos.DropDownStyle = ComboBoxStyle.DropDownList;
            grupos.Items.Clear();

            // One entry per group, labeled from 1, so the combo's index is the index passed to
            // getGrupo.
            for (int i = 0; i < tp.getPanel(tp.getPanelActual()).getCantGrupos(); i++)
            {
                grupos.Items.Add("Grupo " + (i + 1).ToString());
            }

            // Setting SelectedIndex raises grupos_SelectedIndexChanged, which fills the grid. With
            // no groups the grid stays empty.
            if (grupos.Items.Count > 0)
                grupos.SelectedIndex = 0;

            dibujaFlechasFilaSeleccionada();
        }

        private void tablaMarcas_KeyDown(object sender, KeyEventArgs e)
        {
            // On an empty grid only Down acts, creating the first row.
            if (tablaMarcas.Rows.Count == 0 && e.KeyCode != Keys.Down)
                return;

            if (e.KeyCode == Keys.F2)
            {
                tablaMarcas.BeginEdit(true);
            }

            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                // Left and Right keep the current cell in the value column.
                tablaMarcas.CurrentCell = tablaMarcas[1, tablaMarcas.CurrentCellAddress.Y];
                e.Handled = true;
                return;
            }

            // Down appends an empty row only when there is no current row or the current row is
            // the last one. The current cell is then set to the last row in every case, so Down
            // from a middle row jumps to the end.
            if (e.KeyCode == Keys.Down)
            {
                if (tablaMarcas.CurrentRow == null)
                    tablaMarcas.Rows.Add();
                else if (tablaMarcas.CurrentRow == tablaMarcas.Rows[tablaMarcas.Rows.Count - 1])
                    tablaMarcas.Rows.Add();

                tablaMarcas.CurrentCell = tablaMarcas[1, tablaMarcas.Rows.Count - 1];
            }

            if (e.KeyCode == Keys.Delete)
            {
                if (tablaMarcas.CurrentRow == null)
                    return;
                // Removes the row holding the current cell. The removal stays in the grid until
                // Grabar.
                if (tablaMarcas.CurrentCell.RowIndex == tablaMarcas.Rows.Count - 1)
                    tablaMarcas.Rows.RemoveAt(tablaMarcas.Rows.Count - 1);
                else
                    tablaMarcas.Rows.RemoveAt(tablaMarcas.CurrentCell.RowIndex);

                e.Handled = true;
                return;
            }
        }

        private void tablaMarcas_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            TextBox tb = tablaMarcas.EditingControl as TextBox;
            if (tb == null)
            {
                // Columns made through ColumnCount are text box columns, so any other editor
                // breaks into the debugger and is left unfiltered.
                System.Diagnostics.Debugger.Break();
                return;
            }

            editingBox = tb;

            // The grid reuses the same editing box, so the handler is removed before it is added.
            tb.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
            tb.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
        }

        private void tb_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (tablaMarcas.EditingControl == null)
                return;

            string oldString = tablaMarcas.EditingControl.Text;

            // Allowed keys are digits, '.', '-' and backspace (8); anything else is swallowed.
            if (!Char.IsNumber(e.KeyChar) &&
                e.KeyChar != '.' &&
                e.KeyChar != '-' &&
                e.KeyChar != 8)
            {
                e.Handled = true;
                return;
            }

            // A second dot is refused, e.g. typing '.' into "1.5".
            if (e.KeyChar == '.' && oldString.IndexOf('.') != -1)
            {
                e.Handled = true;
                return;
            }

            if (e.KeyChar == '-')
            {
                // The minus is taken once and only with the caret at position 0, e.g. "5" with the
                // caret first becomes "-5", but '-' after "12" is refused.
                if (oldString.IndexOf('-') != -1 || (tablaMarcas.EditingControl as TextBox).SelectionStart > 0)
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        private void tablaMarcas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (tablaMarcas == null)
                return;

            Point p = tablaMarcas.CurrentCellAddress;

            // No current cell means there is nothing to edit.
            if (p.X == -1 || p.Y == -1)
                return;

            if (e.Button == MouseButtons.Left)
                tablaMarcas.BeginEdit(true);
        }

        private void tablaMarcas_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (tablaMarcas.Rows.Count == 0)
                return;

            // Moves typing into the value column when an arrow cell is current.
            if (tablaMarcas.CurrentCell.ColumnIndex != 1)
                tablaMarcas.CurrentCell = tablaMarcas[1, tablaMarcas.CurrentCell.RowIndex];

            // Typing a number key while not editing opens the editor with that key as its whole
            // text, replacing the old value, with the caret after it. Backspace opens it empty.
            if (Char.IsNumber(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == '-' || e.KeyChar == 8)
            {
                tablaMarcas.BeginEdit(true);
                (tablaMarcas.EditingControl as TextBox).Text = e.KeyChar == 8 ? "" : e.KeyChar.ToString();
                (tablaMarcas.EditingControl as TextBox).SelectionStart = 1;
                (tablaMarcas.EditingControl as TextBox).SelectionLength = 0;
            }
        }

        private void tablaMarcas_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // The value column is compared as numbers, not text, so "10" sorts after "9"; rows
            // with a null value or one that is not a number yet, such as a lone "-", keep the
            // default comparison.
            if (e.Column.Name != "Valor")
                return;

            if (e.CellValue1 == null || e.CellValue2 == null)
                return;

            float val1, val2;
            // Invariant culture and AllowThousands read "1,000" as 1000 and "2.5" as 2.5.
            if (!float.TryParse(e.CellValue1.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val1) ||
                !float.TryParse(e.CellValue2.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val2))
                return;

            if (val1 < val2)
                e.SortResult = -1;

            else if (val1 > val2)
                e.SortResult = 1;
            else
                e.SortResult = 0;

            e.Handled = true;
        }

        private void botonSalir_Click(object sender, EventArgs e)
        {
            // Redraws the plot and closes the form. Grid changes not saved with Grabar are lost,
            // and disposing also frees fontFlechas.
            tp.graficaPlot(true);
            this.Dispose();
        }

        private void grupos_SelectedIndexChanged(object sender, EventArgs e)
        {
            int grp = grupos.SelectedIndex;

            // Rows of the previous group are cleared without saving.
            tablaMarcas.Rows.Clear();

            for (int i = 0; i < tp.getPanel(tp.getPanelActual()).getGrupo(grp).getCantMarcas(); i++)
            {
                float value = tp.getPanel(tp.getPanelActual()).getGrupo(grp).getMarca(i).getValor();
                Color color = tp.getPanel(tp.getPanelActual()).getGrupo(grp).getMarca(i).getColor();

                tablaMarcas.Rows.Add();
                // The value is written in invariant culture, e.g. 2.5 as "2.5", so Grabar's
                // invariant parse reads it back unchanged.
                tablaMarcas[1, tablaMarcas.Rows.Count - 1].Value = value.ToString(CultureInfo.InvariantCulture);
                tablaMarcas.Rows[tablaMarcas.Rows.Count - 1].DefaultCellStyle.BackColor = color;
            }
        }

        private void botonGrabar_Click(object sender, EventArgs e)
        {
            float numero;
            for (int i = 0; i < tablaMarcas.Rows.Count; i++)
            {
                // Rows with no number, empty or a lone "-" or ".", are dropped before saving.
                if (tablaMarcas[1, i].Value == null || !float.TryParse(tablaMarcas[1, i].Value.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out numero))
                {
                    tablaMarcas.Rows.RemoveAt(i);
                    // Stepping back rechecks the row that moved into slot i, e.g. with rows "3",
                    // "-", "7" the "-" is removed and "7" is then checked at index 1.
                    i--;
                }
            }

            // The group is replaced as a whole, so the saved marks follow the grid's order,
            // including any sort.
            tp.getPanel(tp.getPanelActual()).getGrupo(grupos.SelectedIndex).borraTodasLasMarcas();

            for (int i = 0; i < tablaMarcas.Rows.Count; i++)
            {
                // Every row left here passed TryParse with the same styles float.Parse uses by
                // default, so this parse succeeds.
                float value = float.Parse(tablaMarcas[1, i].Value.ToString(), CultureInfo.InvariantCulture);
                // A row added here and never recolored has an unset back color, which is saved as
                // it is.
                Color color = tablaMarcas.Rows[i].DefaultCellStyle.BackColor;
                tp.getPanel(tp.getPanelActual()).getGrupo(grupos.SelectedIndex).agregaMarca(value, color);
            }
        }

        private void Colores_Click(object sender, EventArgs e)
        {
            // Color applies to exactly one row; with none or several selected, a message is shown
            // instead.
            if (tablaMarcas.SelectedRows.Count != 1)
            {
                MessageBox.Show("Debe seleccionar una marca...");
                return;
            }

            ColorDialog colorDialog = new ColorDialog();

            // Any dialog result other than Cancel applies the chosen color.
            if (colorDialog.ShowDialog() != DialogResult.Cancel)
                tablaMarcas.SelectedRows[0].DefaultCellStyle.BackColor = colorDialog.Color;
        }

        private void dibujaFlechasFilaSeleccionada()
        {
            // With nothing selected, the arrows of the last selection stay as they are.
            if (tablaMarcas.SelectedRows.Count == 0)
                return;

            // All arrows are cleared before the single selected row gets its pair.
            for (int i = 0; i < tablaMarcas.Rows.Count; i++)
            {
                tablaMarcas[0, i].Value = "";
                tablaMarcas[2, i].Value = "";
            }

            tablaMarcas.SelectedRows[0].Cells[2].Value = "◄";
            tablaMarcas.SelectedRows[0].Cells[2].Style.Font = fontFlechas;
            tablaMarcas.SelectedRows[0].Cells[0].Value = "►";
            tablaMarcas.SelectedRows[0].Cells[0].Style.Font = fontFlechas;
            // Lets the selected row keep its own mark color as its selection background.
            tablaMarcas.DefaultCellStyle.SelectionBackColor = tablaMarcas.SelectedRows[0].DefaultCellStyle.BackColor;
        }

        private void tablaMarcas_SelectionChanged(object sender, EventArgs e)
        {
            dibujaFlechasFilaSeleccionada();
        }

        private void tablaMarcas_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Row index -1 is the header row.
            if (e.RowIndex == -1)
                return;

            // A click on an arrow cell moves the current cell to that row's value, so F2, typing
            // and double click act on the number.
            if (e.ColumnIndex == 0 || e.ColumnIndex == 2)
                tablaMarcas.CurrentCell = tablaMarcas[1, e.RowIndex];
        }

        private void btnAgregar_Click(object sender, EventArgs e)
        {
            // Like Down, a row is appended only with no current row or on the last row, and focus
            // goes to the grid so the next keys reach it.
            if (tablaMarcas.CurrentRow == null)
            {
                tablaMarcas.Rows.Add();
                tablaMarcas.Focus();
            }
            else if (tablaMarcas.CurrentRow == tablaMarcas.Rows[tablaMarcas.Rows.Count - 1])
            {
                tablaMarcas.Rows.Add();
                tablaMarcas.Focus();
            }

            tablaMarcas.CurrentCell = tablaMarcas[1, tablaMarcas.Rows.Count - 1];
        }
    }
}
