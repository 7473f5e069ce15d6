/*
 * Lets the user pick one visible Muestreo from the ixlefenPlot passed in and stores its index in
 * one of the plot's ArchivoDesplazar slots. On load it gathers the indices of the visible
 * Muestreos, sorts them by load order and lists each one with a "P" or "A<n>" label, its date/time
 * and its pilot, colored with its Muestreo color. Accept turns the selected label back into a load
 * order, finds the matching visible index and writes it to the slot given to the constructor. It
 * refuses an index already held by slot 0 or 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public partial class frmSelectArchivoDesplazar : Form
    {
        /// <summary>
        /// Plot whose Muestreo list is read on load and whose ArchivoDesplazar slots are read and
        /// written on accept.
        /// </summary>
        public ixlefenPlot tp;
        private ListViewColumnSorter lvwColumnSorter;
        /// <summary>
        /// Slot index passed to tp.setArchivoDesplazar when the user accepts a row.
        /// </summary>
        private int nroArchivoDesplazarEspecificar;

        public frmSelectArchivoDesplazar(ixlefenPlot tinchoplot, int nroArc)
        {
            InitializeComponent();

            this.lvwColumnSorter = new ListViewColumnSorter();
            this.tp = tinchoplot;
            this.nroArchivoDesplazarEspecificar = nroArc;
        }

        private void frmSelectArchivoDesplazar_Load(object sender, EventArgs e)
        {
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // Centers the form in the primary screen's working area; e.g. a working area 1040 high
            // and a form 360 high give Top = 340.
            this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;

            listaArchivos.Clear();
            listaArchivos.HeaderStyle = ColumnHeaderStyle.Clickable;
            listaArchivos.View = View.Details;

            listaArchivos.Columns.Add("");
            listaArchivos.Columns.Add("Fecha/Hora");
            listaArchivos.Columns.Add("Piloto");
            
            // Column 0 holds the "P"/"A<n>" label that botonAceptar_Click reads back; it starts at
            // width 0 and is fitted to its content once the rows are added.
            listaArchivos.Columns[0].Width = 0;
            listaArchivos.Columns[1].Width = 130;
            listaArchivos.Columns[2].Width = 130;
            
            listaArchivos.AllowColumnReorder = true;
            listaArchivos.FullRowSelect = true;
            listaArchivos.MultiSelect = false;

            int lugaresUsados = tp.getCantMuestreosVisibles();
            int[] nrosArchivo = new int[tp.getCantMuestreos()];

            // Compacts the indices of visible Muestreos to the front of nrosArchivo, in list
            // order; the sort and the listing use only the first lugaresUsados entries, so they
            // rely on that count matching the number written here.
            int i2 = 0;
            for (int i = 0; i < tp.getCantMuestreos(); i++)
            {
                if (tp.getMuestreo(i).getVisible())
                {
                    nrosArchivo[i2] = i;
                    i2++;
                }
            }

            if (lugaresUsados > 0)
            {
                bool siguiente = true;

                // Bubble sort by getOrdenCarga ascending, repeating passes until one makes no
                // swap; e.g. load orders 2,0,1 become 0,2,1 then 0,1,2 in the first pass, and a
                // second pass with no swap ends it.
                while (siguiente)
                {
                    siguiente = false;

                    for (int i = 0; i < (lugaresUsados - 1); i++)
                    {
                        if (tp.getMuestreo(nrosArchivo[(i + 1)]).getOrdenCarga() < tp.getMuestreo(nrosArchivo[i]).getOrdenCarga())
                        {
                            int kk = nrosArchivo[(i + 1)];
                            nrosArchivo[(i + 1)] = nrosArchivo[i];
                            nrosArchivo[i] = kk;
                            siguiente = true;
                        }
                    }
                }
            }

            for (int i = 0; i < lugaresUsados; i++)
            {
                int ii = nrosArchivo[i];

                if (tp.getMuestreo(ii).getVisible())
                {
                    string numero = "";
                    // Load order 0 is labelled "P" and any other order n is "A" followed by n;
                    // botonAceptar_Click relies on this one-letter prefix.
                    if (tp.getMuestreo(ii).getOrdenCarga() == 0)
                        numero = "P";
                    else
                        numero = "A" + tp.getMuestreo(ii).getOrdenCarga().ToString();

                    string fecha = tp.getMuestreo(ii).getFechaHora();
                    string piloto = tp.getMuestreo(ii).getPiloto();
                    Color color = tp.getMuestreo(ii).getColorMuestreo();

                    ListViewItem item = new ListViewItem();
                    // With this false, sub-items keep their own style, so the colors set on the
                    // item apply to the first cell only.
                    item.UseItemStyleForSubItems = false;
                    item.BackColor = color;
                    item.ForeColor = Color.White;

                    item.Text = numero;
                    item.SubItems.Add(fecha);
                    item.SubItems.Add(piloto);
                    
                    listaArchivos.Items.Add(item);
                }
            }

            listaArchivos.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        private void botonSalir_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void botonAceptar_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so this returns only when nothing is selected.
            if (listaArchivos.SelectedItems.Count != 1)
                return;

            // Drops the one-letter prefix: "P" gives "" and becomes "0", and "A3" gives "3".
            string numero = listaArchivos.SelectedItems[0].SubItems[0].Text.Substring(1);
            if (numero == "")
                numero = "0";

            int pos = -1;

            // Takes the first visible Muestreo with that load order; setting i to the count ends
            // the loop once it is found.
            for (int i = 0; i < tp.getCantMuestreos(); i++)
            {
                if (tp.getMuestreo(i).getVisible())
                    if (tp.getMuestreo(i).getOrdenCarga() == int.Parse(numero))
                    {
                        pos = i;
                        i = tp.getCantMuestreos();
                    }
            }

            // With no visible match the dialog stays open and nothing changes.
            if (pos == -1)
                return;

            // One Muestreo cannot occupy both slots; this also rejects picking again the index
            // already in the slot being set.
            if ((tp.getArchivoDesplazar(0) == pos) || (tp.getArchivoDesplazar(1) == pos))
            {
                MessageBox.Show("Este archivo ya esta seleccionado...");
                return;
            }

            tp.setArchivoDesplazar(nroArchivoDesplazarEspecificar, pos);

            this.Close();
        }
    }
}
