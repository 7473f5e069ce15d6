using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CSampler_Pro.Properties;

namespace CSampler_Pro
{
    public partial class frmDatosGraficar : Form
    {
        public ixlefenPlot tp;

        /// <summary>
        /// The recordings the tree was built from, in load order; a different list rebuilds it.
        /// </summary>
        private List<Muestreo> muestreosMostrados = new List<Muestreo>();

        /// <summary>
        /// Set while the tree is filled, so the ticks it sets do not change visibility.
        /// </summary>
        private bool actualizando;

        public frmDatosGraficar(ixlefenPlot tinchoplot)
        {
            InitializeComponent();
            tp = tinchoplot;
        }

        private void frmDatosGraficar_Load(object sender, EventArgs e)
        {
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;
            refrescaDatos();
        }

        /// <summary>
        /// Shows each loaded recording (its lap-0 entry) with its laps under it. The tree is only
        /// rebuilt when the loaded entries changed; texts, ticks, colours and labels are always
        /// brought up to date.
        /// </summary>
        public void refrescaDatos()
        {
            actualizando = true;
            arbolDatos.BeginUpdate();
            if (!muestreosMostrados.SequenceEqual(tp.getLista()))
            {
                // Recordings that were expanded stay expanded after the rebuild.
                List<Muestreo> expandidos = new List<Muestreo>();
                foreach (TreeNode nodo in arbolDatos.Nodes)
                {
                    if (nodo.IsExpanded)
                        expandidos.Add((Muestreo)nodo.Tag);
                }

                arbolDatos.Nodes.Clear();
                for (int i = 0; i < tp.getCantMuestreos(); i++)
                {
                    Muestreo m = tp.getMuestreo(i);
                    TreeNode nodo = new TreeNode();
                    nodo.Tag = m;
                    // A lap goes under the lap-0 entry of its file; that entry comes first in
                    // the list, because agregaMuestreo adds the laps right after it.
                    TreeNode padre = null;
                    if (m.getNroVuelta() != 0)
                    {
                        foreach (TreeNode n in arbolDatos.Nodes)
                        {
                            if (((Muestreo)n.Tag).getArchivoPla() == m.getArchivoPla())
                                padre = n;
                        }
                    }
                    if (padre != null)
                        padre.Nodes.Add(nodo);
                    else
                        arbolDatos.Nodes.Add(nodo);
                }

                foreach (TreeNode nodo in arbolDatos.Nodes)
                {
                    if (expandidos.Contains((Muestreo)nodo.Tag))
                        nodo.Expand();
                }
                muestreosMostrados = new List<Muestreo>(tp.getLista());
            }

            foreach (TreeNode nodo in arbolDatos.Nodes)
            {
                actualizaNodo(nodo);
                foreach (TreeNode vuelta in nodo.Nodes)
                    actualizaNodo(vuelta);
            }
            arbolDatos.EndUpdate();
            actualizando = false;

            // The configuration dialog shows recording 0 as its sample.
            botonConfiguracion.Enabled = tp.getCantMuestreos() > 0;
        }

        /// <summary>
        /// A visible entry shows its colour and its label as the recordings strip does: "P" for
        /// load order 0, "A" plus the order for the others.
        /// </summary>
        private void actualizaNodo(TreeNode nodo)
        {
            Muestreo m = (Muestreo)nodo.Tag;
            Settings s = Settings.Default;
            string texto = frmConfiguracionDatos.textoMuestreo(m, s.opcionNombreArchivo, s.opcionNombreDePiloto,
                s.opcionFechaHora, s.opcionLugar, s.opcionCircuito, s.opcionMotor, s.opcionProtocolo,
                s.opcionModeloEquipo, s.opcionNroSerieEquipo, s.opcionVersionFirmware, s.opcionIdVehiculo,
                s.opcionDescVehiculo, s.opcionDuracion, s.opcionVueltas, s.opcionSesion, s.opcionEvento,
                s.opcionComentarios);
            if (m.getNroVuelta() != 0)
                texto = "Vuelta: " + m.getNroVuelta() + ", " + texto;

            nodo.Checked = m.getVisible();
            if (m.getVisible())
            {
                string etiqueta = m.getOrdenCarga() == 0 ? "P" : "A" + m.getOrdenCarga();
                nodo.Text = etiqueta + " - " + texto;
                nodo.BackColor = m.getColorMuestreo();
                nodo.ForeColor = Color.White;
            }
            else
            {
                nodo.Text = texto;
                nodo.BackColor = Color.Empty;
                nodo.ForeColor = Color.Empty;
            }
        }

        private void arbolDatos_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (actualizando)
                return;
            tp.setVisibleMuestreo(tp.getLista().IndexOf((Muestreo)e.Node.Tag), e.Node.Checked);
            tp.refrescaGrafico();
            tp.refrescaInterface();
            tp.setModificadoProyecto(true);
        }

        private void arbolDatos_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Entries are ticked, not selected; a selection would hide an entry's colour.
            e.Cancel = true;
        }

        private void botonExpandirTodo_Click(object sender, EventArgs e)
        {
            arbolDatos.ExpandAll();
        }

        private void botonContraerTodo_Click(object sender, EventArgs e)
        {
            arbolDatos.CollapseAll();
        }

        private void botonConfiguracion_Click(object sender, EventArgs e)
        {
            frmConfiguracionDatos configuracion = new frmConfiguracionDatos(tp);
            configuracion.ShowDialog();
            configuracion.Dispose();
            // The dialog may have saved other fields or another order.
            refrescaDatos();
        }

        private void frmDatosGraficar_FormClosed(object sender, FormClosedEventArgs e)
        {
            tp.cierraFormulario("formdatosgraficar");
        }

        private void frmDatosGraficar_KeyDown(object sender, KeyEventArgs e)
        {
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
    }
}
