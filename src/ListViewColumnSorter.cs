/*
 * A ListView sorter: while Order is None every pair compares equal; otherwise the texts in the
 * chosen column are compared ignoring case, and the result is negated for descending order.
 */
using System.Collections;
using System.Windows.Forms;

namespace CSampler_Pro
{
    // Compares two ListView items by the text of the column being sorted.
    public class ListViewColumnSorter : IComparer
    {
        public int SortColumn { get; set; }

        public SortOrder Order { get; set; } = SortOrder.None;

        private readonly CaseInsensitiveComparer comparador = new CaseInsensitiveComparer();

        public int Compare(object x, object y)
        {
            if (Order == SortOrder.None)
                return 0;

            int resultado = comparador.Compare(textoColumna((ListViewItem)x), textoColumna((ListViewItem)y));

            return Order == SortOrder.Ascending ? resultado : -resultado;
        }

        private string textoColumna(ListViewItem item)
        {
            // A row with fewer subitems than SortColumn compares as empty text, so it sorts first
            // when ascending.
            return SortColumn < item.SubItems.Count ? item.SubItems[SortColumn].Text : "";
        }
    }
}
