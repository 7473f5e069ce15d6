/*
 * Builds the program's main MDI window: one toolbar whose buttons each pass work to the
 * ixlefenPlot kept in TP. The constructor creates TP together with a frmPrincipal child and links
 * the two in both directions. Most handlers change a setting through TP, mark the project modified
 * with setModificadoProyecto(true), and then redraw with graficaPlot(true), in that order. The
 * new, open, reset and close paths first ask whether to save when modificadoProyecto reports
 * changes, and Cancel stops them. The checkable buttons mirror state held in TP, actualizaBotones
 * copies that state back onto the bar, and a nested renderer paints five of those buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public class frmMain : Form
    {
        /// <summary>
        /// Assigned once in the constructor and never reassigned in this form; every handler below
        /// calls into it.
        /// </summary>
        public ixlefenPlot TP;
        private IContainer components;
        private ToolStrip barraBotones;
        private ToolStripButton botonNuevoProyecto;
        private ToolStripButton botonAbrirProyecto;
        private ToolStripButton botonGrabarProyecto;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton botonCargarDescargarArchivos;
        private ToolStripButton botonDatosAGraficar;
        private ToolStripButton botonListaDeCanales;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton botonZoomOut;
        private ToolStripButton botonZoomTotal;
        private ToolStripButton botonZoomEntreCursores;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton botonPrecision;
        private ToolStripButton botonEjeXtiempo;
        private ToolStripButton botonEjeXdistancia;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton botonMostrarCircuito;
        private ToolStripButton botonGPStracking;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton botonGrabarProyectoComo;
        private ToolStripButton botonImprimir;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton botonMarcas;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton botonDesplazarArchivo1;
        private ToolStripButton botonDesplazarArchivo2;
        private ToolStripButton botonActivarDesactivarScroll;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton botonEnviarArchivos;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton botonResetearTodo;
        private ToolStripButton botonGraficoXY;
        private ToolStripButton botonReportes;
        private ToolStripSeparator toolStripButton1;
        private ToolStripButton botonOrganizarVentanasCascada;
        private ToolStripButton botonOrganizarVentanasHorizontal;
        private ToolStripButton botonOrganizarVentanasVertical;
        private ToolStripButton botonReorganizarVentanas;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripButton botonOperacionesMatematicas;
        /// <summary>
        /// Unlike the other buttons this one is public, so code outside the form can read or set
        /// its Checked state.
        /// </summary>
        public ToolStripButton botonDeltaT;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripButton btnExport;
        private ToolStripButton botonAyuda;

        /// <summary>
        /// Order matters here. The renderer can only be set once InitializeComponent has built the
        /// bar. TP must exist before the child receives it through setIxlefenPlot and before
        /// getTituloFormMain supplies the window title.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            barraBotones.RenderMode = ToolStripRenderMode.Professional;
            // The custom renderer changes only the background of five named checkable buttons;
            // every other item keeps the professional look.
            barraBotones.Renderer = new RenderDeBarraBotones();

            int alto = this.Size.Height;
            int barraAlto = barraBotones.Size.Height;
            float alturaCelda = 4f;
            barraBotones.Visible = true;

            frmPrincipal destino = new frmPrincipal();
            this.TP = new ixlefenPlot(this, destino, 1f, 1f, alturaCelda, 1f, 12f, 3.5f, 7f, 2f, 10f);
            // TP receives this form and the child, and the child then receives TP back, so each
            // side can reach the other.
            destino.setIxlefenPlot(this.TP);
            // WinForms throws if MdiParent names a form that is not yet an MDI container, so this
            // assignment must come before the next line.
            this.IsMdiContainer = true;
            destino.MdiParent = this;
            // Mono places a child shown before its parent exists at the default location, over
            // the position reacomodaFormularios gives it in Load, unless it is placed by hand.
            destino.StartPosition = FormStartPosition.Manual;
            destino.Show();
            this.WindowState = FormWindowState.Maximized;
            string titulo = this.TP.getTituloFormMain();
            this.Text = titulo;

            // deshabilitar botones deslizables
            botonActivarDesactivarScroll.CheckOnClick = true;
            botonDesplazarArchivo1.CheckOnClick = true;
            botonDesplazarArchivo2.CheckOnClick = true;
            // Both shift buttons start disabled. Only botonActivarDesactivarScroll_CheckedChanged
            // and actualizaBotones ever enable them.
            botonDesplazarArchivo1.Enabled = false;
            botonDesplazarArchivo2.Enabled = false;

            // boton de panel select
            botonGraficoXY.CheckOnClick = true;
            // With CheckOnClick set, a click flips Checked and raises CheckedChanged, and the
            // panel-type handlers do their work there rather than in Click.
            botonReportes.CheckOnClick = true;
        }

        /// <summary>
        /// Runs after the constructor. It starts an empty project and then disables the axis button
        /// for the current mode, so the other mode's button stays clickable. Window layout comes
        /// last.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.MinimumSize = new Size(800, 600);
            // New stays disabled after a fresh project starts; a save, a save-as or an open
            // enables it again.
            botonNuevoProyecto.Enabled = false;
            this.TP.nuevoProyecto();

            if (this.TP.getModoEjeX() == ixlefenPlot.MODO_EN_TIEMPOS)
            {
                botonEjeXtiempo.Enabled = false;
                botonEjeXdistancia.Enabled = true;
            }
            else
            {
                botonEjeXtiempo.Enabled = true;
                botonEjeXdistancia.Enabled = false;
            }

            // This runs after the child was shown with a manual start position, so the layout set
            // here is the one that remains.
            TP.reacomodaFormularios();
        }

        /// <summary>
        /// Reads the toolbar's height at call time, so the value follows any relayout of the bar
        /// rather than the designed 25.
        /// </summary>
        public int getAltoBarraBotones()
        {
            return this.barraBotones.Height;
        }

        private void frmMain_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Uses the same save prompt as open, reset and close. Cancel aborts. Yes saves in place by
        /// passing false, exactly as the plain Save button does. No falls through and the changes
        /// are dropped.
        /// </summary>
        private void botonNuevoProyecto_Click(object sender, EventArgs e)
        {
            if (TP.modificadoProyecto())
            {
                switch (MessageBox.Show("El proyecto actual ha sido modificado ¿ Desea grabarlo ?", "Confirmación", MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        this.TP.grabaProyecto(false, 1.03f);
                        break;
                }
            }
            this.botonNuevoProyecto.Enabled = false;
            // If the scroll toggle was checked, unchecking it runs its handler's else branch. That
            // branch resets both file offsets and re-enables the shift buttons, and the next two
            // lines disable them again, so this order must stay.
            this.botonActivarDesactivarScroll.Checked = false;
            this.botonDesplazarArchivo1.Enabled = false;
            this.botonDesplazarArchivo2.Enabled = false;
            this.TP.setMostrarDesplazarTiemposDistancias(false);
            this.botonDesplazarArchivo1.Checked = false;
            this.botonDesplazarArchivo2.Checked = false;
            this.TP.setModoEjeX(ixlefenPlot.MODO_EN_TIEMPOS);
            // Looks items up by Name. InitializeComponent gives each button its field name, so
            // these are the same buttons as the botonEjeX fields.
            barraBotones.Items["botonEjeXtiempo"].Enabled = false;
            barraBotones.Items["botonEjeXdistancia"].Enabled = true;
            // Starts the new project last, after the axis mode has been reset to time.
            this.TP.nuevoProyecto();
        }

        private void botonGrabarProyecto_Click(object sender, EventArgs e)
        {
            // Saves to the current project path, because false is passed; the save-as handler
            // passes true.
            this.TP.grabaProyecto(false, 1.03f);
            this.botonNuevoProyecto.Enabled = true;
        }

        /// <summary>
        /// The three toggles are unchecked before cargaProyecto, so their CheckedChanged handlers
        /// run against the old project. The graph and the side windows are then refreshed for the
        /// loaded one.
        /// </summary>
        private void botonAbrirProyecto_Click(object sender, EventArgs e)
        {
            if (TP.modificadoProyecto())
            {
                switch (MessageBox.Show("El proyecto actual ha sido modificado ¿ Desea grabarlo ?", "Confirmación", MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        this.TP.grabaProyecto(false, 1.03f);
                        break;
                }
            }
            this.botonActivarDesactivarScroll.Checked = false;
            this.botonDesplazarArchivo1.Checked = false;
            this.botonDesplazarArchivo2.Checked = false;
            this.TP.cargaProyecto();
            this.TP.refrescaGrafico();
            this.TP.refrescaInterface();
            this.botonNuevoProyecto.Enabled = true;
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A project with no changes closes without any prompt.
            if (!TP.modificadoProyecto())
                return;
            switch (MessageBox.Show("El proyecto actual ha sido modificado ¿ Desea grabarlo ?", "Confirmación", MessageBoxButtons.YesNoCancel))
            {
                case DialogResult.Cancel:
                    // Setting Cancel keeps the main form open. No lets it close without saving.
                    e.Cancel = true;
                    break;
                case DialogResult.No:
                    break;
                case DialogResult.Yes:
                    this.TP.grabaProyecto(false, 1.03f);
                    break;
            }
        }

        // ===== Slots de botones de la barra =====

        private void botonCargarDescargarArchivos_Click(object sender, EventArgs e)
        {
            // A form shown with ShowDialog is hidden rather than disposed when it closes, so the
            // using block disposes it.
            using (frmFileManager frm = new frmFileManager(TP))
                frm.ShowDialog();
            // After the dialog closes, the visible channels are recomputed and the project is
            // marked modified, whatever the dialog did.
            TP.actualizaCanalesVisualizadosSegunFiltros();
            // Salir may have made the first recording visible; the side windows show that too.
            TP.refrescaInterface();
            TP.setModificadoProyecto(true);
            TP.graficaPlot(true);
        }

        private void botonDatosAGraficar_Click(object sender, EventArgs e)
        {
            // abreFormularios takes a lowercase key naming the window to open. The refresh and
            // redraw below run as soon as that call returns.
            TP.abreFormularios("formdatosgraficar");
            TP.refrescaGrafico();
            TP.setModificadoProyecto(true);
            TP.graficaPlot(true);
        }

        private void botonListaDeCanales_Click(object sender, EventArgs e)
        {
            TP.abreFormularios("formlistacanales");
            TP.setModificadoProyecto(true);
            TP.refrescaGrafico();
        }

        private void botonZoomOut_Click(object sender, EventArgs e)
        {
            // A null from popZoom makes the click do nothing.
            Zoom zoom = this.TP.popZoom();
            if (zoom != null)
            {
                this.TP.setTiempoDistanciaIzqPantalla(zoom.getTiempoDistanciaDesde());
                this.TP.setTiempoDistanciaDerPantalla(zoom.getTiempoDistanciaHasta());
                // The cursors are placed 3% and 97% across the restored window. For a window of 10
                // to 30 the difference is 20, so the cursors land at 10.6 and 29.4.
                float difference = Math.Abs((float)(zoom.getTiempoDistanciaHasta() - zoom.getTiempoDistanciaDesde()));
                this.TP.setTiempoDistanciaCursor1(zoom.getTiempoDistanciaDesde() + difference * 3f / 100f);
                this.TP.setTiempoDistanciaCursor2(zoom.getTiempoDistanciaDesde() + difference * 97f / 100f);
                this.TP.setModificadoProyecto(true);
                this.TP.graficaPlot(true);
            }
        }

        private void botonZoomTotal_Click(object sender, EventArgs e)
        {
            // The window becomes 0 to the total computed after ajustaTiempoDistanciaTotal.
            TP.ajustaTiempoDistanciaTotal();
            TP.setTiempoDistanciaIzqPantalla(0f);
            TP.setTiempoDistanciaDerPantalla(TP.getTiempoDistanciaTotal());
            // When the total is 0, the handler returns after setting both edges but before
            // clearing the zoom stack or redrawing, so any stored zooms survive.
            if (this.TP.getTiempoDistanciaDerPantalla() == 0.0)
                return;
            this.TP.clearZooms();
            this.TP.setModificadoProyecto(true);
            this.TP.graficaPlot(true);
        }

        private void botonZoomEntreCursores_Click(object sender, EventArgs e)
        {
            // Equal cursor pixel positions leave no span to zoom into. The window itself is
            // computed from the cursor times or distances, not from these pixels.
            if (this.TP.getXcursor1() == this.TP.getXcursor2())
                return;
            // The current window is pushed before it changes, so that botonZoomOut_Click can later
            // return to it.
            this.TP.pushZoom(this.TP.getTiempoDistanciaIzqPantalla(), this.TP.getTiempoDistanciaDerPantalla());
            // The window snaps outward to whole multiples of getTiempoSegmentoChico. With a
            // segment of 0.5 and cursors at 1.3 and 2.1, it becomes 1.0 to 2.5. The right edge
            // always gains a segment, so a cursor at 2.0 also gives 2.5. The int cast truncates
            // toward zero.
            // Cursor 2 may lie left of cursor 1, so the left edge comes from the left cursor and
            // the right edge from the right one.
            float tiempoDistanciaIzq = (float)((int)((double)Math.Min(this.TP.getTiempoDistanciaCursor1(), this.TP.getTiempoDistanciaCursor2()) / (double)this.TP.getTiempoSegmentoChico()) * (double)this.TP.getTiempoSegmentoChico());
            float tiempoDistanciaDer = (float)(((int)((double)Math.Max(this.TP.getTiempoDistanciaCursor1(), this.TP.getTiempoDistanciaCursor2()) / (double)this.TP.getTiempoSegmentoChico()) + 1) * (double)this.TP.getTiempoSegmentoChico());
            this.TP.setTiempoDistanciaIzqPantalla(tiempoDistanciaIzq);
            this.TP.setTiempoDistanciaDerPantalla(tiempoDistanciaDer);
            this.TP.setModificadoProyecto(true);
            this.TP.graficaPlot(true);
        }

        private void botonPrecision_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current number of decimal digits. When it closes, the
            // project is marked modified and redrawn, whatever the user chose.
            frmPrecision frmPrecision = new frmPrecision(this.TP, this.TP.getDigitosDecimales());
            frmPrecision.ShowDialog();
            this.TP.setModificadoProyecto(true);
            this.TP.graficaPlot(true);
        }

        private void botonEjeXtiempo_Click(object sender, EventArgs e)
        {
            // These two handlers do not mark or redraw here; they only swap the axis buttons. The
            // button for the active mode is always the disabled one.
            this.TP.expresaEjeXenTiempo();
            this.botonEjeXtiempo.Enabled = false;
            this.botonEjeXdistancia.Enabled = true;
        }

        private void botonEjeXdistancia_Click(object sender, EventArgs e)
        {
            this.TP.expresaEjeXenDistancia();
            this.botonEjeXtiempo.Enabled = true;
            this.botonEjeXdistancia.Enabled = false;
        }

        /// <summary>
        /// Sets the mode directly through setModoEjeX rather than expresaEjeXenTiempo, then marks
        /// the project modified and redraws. The distance variant below mirrors it.
        /// </summary>
        public void apretarModoEjeXtiempo()
        {
            this.TP.setModoEjeX(ixlefenPlot.MODO_EN_TIEMPOS);
            this.botonEjeXtiempo.Enabled = false;
            this.botonEjeXdistancia.Enabled = true;
            this.TP.setModificadoProyecto(true);
            this.TP.graficaPlot(true);
        }

        public void apretarModoEjeXdistancia()
        {
            this.TP.setModoEjeX(ixlefenPlot.MODO_EN_DISTANCIAS);
            this.botonEjeXtiempo.Enabled = true;
            this.botonEjeXdistancia.Enabled = false;
            this.TP.setModificadoProyecto(true);
            this.TP.graficaPlot(true);
        }

        /// <summary>
        /// Copies TP state onto the bar. The shift and scroll checks are only ever set to true
        /// here, never cleared, so a button that is already checked stays checked.
        /// </summary>
        public void actualizaBotones()
        {
            if (TP.getModoEjeX() == ixlefenPlot.MODO_EN_TIEMPOS)
            {
                botonEjeXtiempo.Enabled = false;
                botonEjeXdistancia.Enabled = true;
            }
            else
            {
                botonEjeXtiempo.Enabled = true;
                botonEjeXdistancia.Enabled = false;
            }

            // botones mover el gráfico

            botonDesplazarArchivo1.Enabled = false;
            botonDesplazarArchivo2.Enabled = false;
            bool moviendoArchivo1 = TP.getMoviendoArchivo1();
            bool moviendoArchivo2 = TP.getMoviendoArchivo2();
            if (TP.getMostrarDesplazarTiemposDistancias())
            {
                // Setting Checked raises that button's CheckedChanged handler whenever the value
                // actually changes, so syncing the bar also runs the handler logic.
                this.botonActivarDesactivarScroll.Checked = true;
                this.botonDesplazarArchivo1.Enabled = true;
                this.botonDesplazarArchivo2.Enabled = true;
            }
            if (moviendoArchivo1)
            {
                this.botonDesplazarArchivo1.Checked = true;
            }
            if (moviendoArchivo2)
            {
                this.botonDesplazarArchivo2.Checked = true;
            }

            // botones selección de panel
            if (TP.getPanel(TP.getPanelActual()).getTipoContenido() == Panel.CONTENIDO_GRAFICO_XY)
            {
                botonGraficoXY.Checked = true;
                botonReportes.Checked = false;
            }
            if (TP.getPanel(TP.getPanelActual()).getTipoContenido() == Panel.CONTENIDO_REPORTES)
            {
                botonGraficoXY.Checked = false;
                botonReportes.Checked = true;
            }
        }

        private void botonMostrarCircuito_Click(object sender, EventArgs e)
        {
            this.TP.setMostrarCircuito(!this.TP.getMostrarcircuito());
            this.TP.setModificadoProyecto(true);
            this.TP.graficaPlot(true);
        }

        private void botonGPStracking_Click(object sender, EventArgs e)
        {
            // Any of three guards stops the handler silently: no recordings, a master index of -1,
            // or no visible recordings.
            if (TP.getCantMuestreos() == 0)
                return;
            if (TP.getIndiceMuestreoMaster() == -1)
                return;
            if (TP.getCantMuestreosVisibles() == 0)
                return;
            TP.abreFormularios("formgpstracking");
            this.TP.setModificadoProyecto(true);
            this.TP.graficaPlot(true);
        }

        private void botonGrabarProyectoComo_Click(object sender, EventArgs e)
        {
            this.TP.grabaProyecto(true, 1.03f);
            this.botonNuevoProyecto.Enabled = true;
        }

        private void botonImprimir_Click(object sender, EventArgs e)
        {
            this.TP.ImprimeGrafico();
        }

        private void botonMarcas_Click(object sender, EventArgs e)
        {
            // Each click creates a new modeless frmMarcas and keeps it above other windows.
            frmMarcas FMarcas = new frmMarcas(TP);
            FMarcas.Show();
            FMarcas.TopMost = true;
        }

        /// <summary>
        /// Runs on every change of Checked, whether from a click or from code. When switched on
        /// with fewer than two recordings, the button unchecks itself, which re-enters this handler
        /// through the else branch. With two or more recordings, both shift buttons become
        /// available but neither is active.
        /// </summary>
        private void botonActivarDesactivarScroll_CheckedChanged(object sender, EventArgs e)
        {
            if (this.botonActivarDesactivarScroll.Checked)
            {
                this.botonDesplazarArchivo1.Enabled = false;
                this.botonDesplazarArchivo2.Enabled = false;
                this.botonDesplazarArchivo1.Checked = false;
                this.botonDesplazarArchivo2.Checked = false;
                if (this.TP.getCantMuestreos() < 2)
                    this.botonActivarDesactivarScroll.Checked = false;
                else
                {
                    this.botonDesplazarArchivo1.Enabled = true;
                    this.botonDesplazarArchivo2.Enabled = true;
                    this.botonDesplazarArchivo1.Checked = false;
                    this.botonDesplazarArchivo2.Checked = false;
                    this.TP.setModificadoProyecto(true);
                    // Checked is true on this path, so TP is told to show the scroll controls.
                    this.TP.setMostrarDesplazarTiemposDistancias(this.botonActivarDesactivarScroll.Checked);
                    this.TP.setDesplazandoArchivo1(false);
                    this.TP.setDesplazandoArchivo2(false);
                    this.TP.graficaPlot(true);
                }
            }
            else
            {
                this.botonDesplazarArchivo1.Enabled = true;
                this.botonDesplazarArchivo2.Enabled = true;
                this.botonDesplazarArchivo1.Checked = false;
                this.botonDesplazarArchivo2.Checked = false;
                // Turning scroll off calls ResetearPosArchivo1 and ResetearPosArchivo2 before the
                // flag is cleared and the graph redrawn.
                this.TP.ResetearPosArchivo1();
                this.TP.ResetearPosArchivo2();
                this.TP.setMostrarDesplazarTiemposDistancias(this.botonActivarDesactivarScroll.Checked);
                this.TP.graficaPlot(true);
            }
        }

        private void botonDesplazarArchivo1_CheckedChanged(object sender, EventArgs e)
        {
            // Buttons 1 and 2 exclude each other: checking one unchecks the other, which runs that
            // button's else branch. Button 1 uses slot 0. When the slot holds -1,
            // frmSelectArchivoDesplazar asks for a file.
            if (this.botonDesplazarArchivo1.Checked)
            {
                this.botonDesplazarArchivo2.Checked = false;
                if (this.TP.getArchivoDesplazar(0) == -1)
                    new frmSelectArchivoDesplazar(this.TP, 0).ShowDialog();
                if (this.TP.getArchivoDesplazar(0) == -1)
                {
                    // If the slot is still -1 after the dialog, the button unchecks itself and
                    // this handler runs again with Checked false.
                    this.botonDesplazarArchivo1.Checked = false;
                }
                else
                {
                    this.TP.setDesplazandoArchivo1(true);
                    this.TP.setDesplazandoArchivo2(false);
                    this.TP.graficaPlot(true);
                }
            }
            else
                this.TP.setDesplazandoArchivo1(false);
        }

        private void botonDesplazarArchivo2_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the button 1 handler, using slot 1.
            if (this.botonDesplazarArchivo2.Checked)
            {
                this.botonDesplazarArchivo1.Checked = false;
                if (this.TP.getArchivoDesplazar(1) == -1)
                    new frmSelectArchivoDesplazar(this.TP, 1).ShowDialog();
                if (this.TP.getArchivoDesplazar(1) == -1)
                {
                    this.botonDesplazarArchivo2.Checked = false;
                }
                else
                {
                    this.TP.setDesplazandoArchivo1(false);
                    this.TP.setDesplazandoArchivo2(true);
                    this.TP.graficaPlot(true);
                }
            }
            else
                this.TP.setDesplazandoArchivo2(false);
        }

        /// <summary>
        /// Modal; the handler returns only once frmSendFile closes.
        /// </summary>
        private void botonEnviarArchivos_Click(object sender, EventArgs e) =>
            new frmSendFile(this.TP).ShowDialog();

        /// <summary>
        /// Follows the same steps as botonNuevoProyecto_Click, except that the New button's enabled
        /// state is left as it is.
        /// </summary>
        private void botonResetearTodo_Click(object sender, EventArgs e)
        {
            if (TP.modificadoProyecto())
            {
                switch (MessageBox.Show("El proyecto actual ha sido modificado ¿ Desea grabarlo ?", "Confirmación", MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        this.TP.grabaProyecto(false, 1.03f);
                        break;
                }
            }
            botonActivarDesactivarScroll.Checked = false;
            botonDesplazarArchivo1.Enabled = false;
            botonDesplazarArchivo2.Enabled = false;
            TP.setMostrarDesplazarTiemposDistancias(false);
            botonDesplazarArchivo1.Checked = false;
            botonDesplazarArchivo2.Checked = false;
            TP.setModoEjeX(ixlefenPlot.MODO_EN_TIEMPOS);
            barraBotones.Items["botonEjeXtiempo"].Enabled = false;
            barraBotones.Items["botonEjeXdistancia"].Enabled = true;
            TP.nuevoProyecto();
        }

        private void botonReportes_CheckedChanged(object sender, EventArgs e)
        {
            // The two panel buttons act as a radio pair. Checking Reportes unchecks XY, and XY's
            // else branch sets Reportes to true again; it is already true, so no further event
            // fires. Clicking the checked button clears it, and the else branch checks the other
            // button, switching the panel type.
            if (botonReportes.Checked)
            {
                botonGraficoXY.Checked = false;
                this.TP.getPanel(TP.getPanelActual()).setTipoContenido(Panel.CONTENIDO_REPORTES);
                TP.graficaPlot(true);
            }
            else
            {
                botonGraficoXY.Checked = true;
            }
        }

        private void botonGraficoXY_CheckedChanged(object sender, EventArgs e)
        {
            if (botonGraficoXY.Checked)
            {
                // The panel content is set and redrawn before Reportes is unchecked. That uncheck
                // re-enters the Reportes handler, which finds XY already checked.
                this.TP.getPanel(TP.getPanelActual()).setTipoContenido(Panel.CONTENIDO_GRAFICO_XY);
                TP.graficaPlot(true);
                botonReportes.Checked = false;
            }
            else
            {
                botonReportes.Checked = true;
            }
        }

        private void botonOrganizarVentanasCascada_Click(object sender, EventArgs e) =>
            this.LayoutMdi(MdiLayout.Cascade);

        private void botonOrganizarVentanasHorizontal_Click(object sender, EventArgs e) =>
            this.LayoutMdi(MdiLayout.TileVertical);

        private void botonOrganizarVentanasVertical_Click(object sender, EventArgs e) =>
            this.LayoutMdi(MdiLayout.TileHorizontal);

        private void botonReorganizarVentanas_Click(object sender, EventArgs e)
        {
            // The same layout call is the last step of Load.
            TP.reacomodaFormularios();
        }

        private void botonOperacionesMatematicas_Click(object sender, EventArgs e)
        {
            TP.abreFormularios("formoperacionesmatematicas");
        }

        private void botonDeltaT_Click(object sender, EventArgs e)
        {
            // CheckOnClick flips Checked before Click is raised, so Checked here is already the
            // new state.
            if (this.botonDeltaT.Checked)
                this.TP.ActivarDeltaT();
            else
                this.TP.DesactivarDeltaT();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Any negative master index blocks export and shows a message instead.
            if (TP.getIndiceMuestreoMaster() < 0)
            {
                MessageBox.Show("Debe establezca el archivo principal.");
                return;
            }

            using (frmExport frm = new frmExport(TP))
            {
                frm.ShowDialog();
            }
        }

        private void botonAyuda_Click(object sender, EventArgs e)
        {
            try
            {
                // The path is built from the assembly's folder and a backslash-joined file name.
                string manual = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Manual_CSampler.pdf";
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // Mono tries to run a document instead of opening it, so the manual is handed
                    // to the desktop's opener; a missing manual fails as Process.Start does.
                    if (!File.Exists(manual))
                        throw new FileNotFoundException(manual);
                    // The surrounding quotes keep a path that contains spaces together as one
                    // argument.
                    System.Diagnostics.Process.Start("xdg-open", "\"" + manual.Replace('\\', Path.DirectorySeparatorChar) + "\"");
                }
                else
                    System.Diagnostics.Process.Start(manual); // Abre con visor predeterminado
            }
            catch (Exception)
            {
                // Any exception ends here with a single message, including a missing manual or a
                // failed launch.
                MessageBox.Show("Ayuda no disponible.");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent here never creates components, so the null check is what lets
            // this line pass.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the bar. Items appear in the AddRange order, and each button's Name matches its
        /// field name, which the renderer and the Items lookups rely on. Checkable buttons
        /// subscribe to CheckedChanged, the others to Click, and images come from the form's
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmMain));
            barraBotones = new ToolStrip();
            botonNuevoProyecto = new ToolStripButton();
            botonAbrirProyecto = new ToolStripButton();
            botonGrabarProyecto = new ToolStripButton();
            botonGrabarProyectoComo = new ToolStripButton();
            botonResetearTodo = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            botonCargarDescargarArchivos = new ToolStripButton();
            botonDatosAGraficar = new ToolStripButton();
            botonListaDeCanales = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            botonZoomOut = new ToolStripButton();
            botonZoomTotal = new ToolStripButton();
            botonZoomEntreCursores = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            botonPrecision = new ToolStripButton();
            botonEjeXtiempo = new ToolStripButton();
            botonEjeXdistancia = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            botonMostrarCircuito = new ToolStripButton();
            botonGPStracking = new ToolStripButton();
            toolStripSeparator5 = new ToolStripSeparator();
            botonImprimir = new ToolStripButton();
            toolStripSeparator6 = new ToolStripSeparator();
            botonMarcas = new ToolStripButton();
            toolStripSeparator7 = new ToolStripSeparator();
            botonActivarDesactivarScroll = new ToolStripButton();
            botonDesplazarArchivo1 = new ToolStripButton();
            botonDesplazarArchivo2 = new ToolStripButton();
            toolStripSeparator8 = new ToolStripSeparator();
            botonEnviarArchivos = new ToolStripButton();
            btnExport = new ToolStripButton();
            toolStripSeparator9 = new ToolStripSeparator();
            botonGraficoXY = new ToolStripButton();
            botonReportes = new ToolStripButton();
            toolStripButton1 = new ToolStripSeparator();
            botonOrganizarVentanasCascada = new ToolStripButton();
            botonOrganizarVentanasHorizontal = new ToolStripButton();
            botonOrganizarVentanasVertical = new ToolStripButton();
            botonReorganizarVentanas = new ToolStripButton();
            toolStripSeparator10 = new ToolStripSeparator();
            botonOperacionesMatematicas = new ToolStripButton();
            botonDeltaT = new ToolStripButton();
            toolStripSeparator11 = new ToolStripSeparator();
            botonAyuda = new ToolStripButton();
            barraBotones.SuspendLayout();
            SuspendLayout();
            barraBotones.Items.AddRange(new ToolStripItem[]
            {
                (ToolStripItem)botonNuevoProyecto,
                (ToolStripItem)botonAbrirProyecto,
                (ToolStripItem)botonGrabarProyecto,
                (ToolStripItem)botonGrabarProyectoComo,
                (ToolStripItem)botonResetearTodo,
                (ToolStripItem)toolStripSeparator1,
                (ToolStripItem)botonCargarDescargarArchivos,
                (ToolStripItem)botonDatosAGraficar,
                (ToolStripItem)botonListaDeCanales,
                (ToolStripItem)toolStripSeparator2,
                (ToolStripItem)botonZoomOut,
                (ToolStripItem)botonZoomTotal,
                (ToolStripItem)botonZoomEntreCursores,
                (ToolStripItem)toolStripSeparator3,
                (ToolStripItem)botonPrecision,
                (ToolStripItem)botonEjeXtiempo,
                (ToolStripItem)botonEjeXdistancia,
                (ToolStripItem)toolStripSeparator4,
                (ToolStripItem)botonMostrarCircuito,
                (ToolStripItem)botonGPStracking,
                (ToolStripItem)toolStripSeparator5,
                (ToolStripItem)botonImprimir,
                (ToolStripItem)toolStripSeparator6,
                (ToolStripItem)botonMarcas,
                (ToolStripItem)toolStripSeparator7,
                (ToolStripItem)botonActivarDesactivarScroll,
                (ToolStripItem)botonDesplazarArchivo1,
                (ToolStripItem)botonDesplazarArchivo2,
                (ToolStripItem)toolStripSeparator8,
                (ToolStripItem)botonEnviarArchivos,
                (ToolStripItem)btnExport,
                (ToolStripItem)toolStripSeparator9,
                (ToolStripItem)botonGraficoXY,
                (ToolStripItem)botonReportes,
                (ToolStripItem)toolStripButton1,
                (ToolStripItem)botonOrganizarVentanasCascada,
                (ToolStripItem)botonOrganizarVentanasHorizontal,
                (ToolStripItem)botonOrganizarVentanasVertical,
                (ToolStripItem)botonReorganizarVentanas,
                (ToolStripItem)toolStripSeparator10,
                (ToolStripItem)botonOperacionesMatematicas,
                (ToolStripItem)botonDeltaT,
                (ToolStripItem)toolStripSeparator11,
                (ToolStripItem)botonAyuda
            });

            barraBotones.Location = new Point(0, 0);
            barraBotones.Name = "barraBotones";
            barraBotones.Padding = new Padding(0);
            barraBotones.Size = new Size(979, 25);
            barraBotones.Stretch = true;
            barraBotones.TabIndex = 0;

            botonNuevoProyecto.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonNuevoProyecto.Image = (Image)resources.GetObject("botonNuevoProyecto.Image");
            botonNuevoProyecto.ImageTransparentColor = Color.Magenta;
            botonNuevoProyecto.Name = "botonNuevoProyecto";
            botonNuevoProyecto.Size = new Size(23, 22);
            botonNuevoProyecto.ToolTipText = "Nuevo Proyecto";
            botonNuevoProyecto.Click += new EventHandler(botonNuevoProyecto_Click);

            botonAbrirProyecto.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonAbrirProyecto.Image = (Image)resources.GetObject("botonAbrirProyecto.Image");
            botonAbrirProyecto.ImageTransparentColor = Color.Magenta;
            botonAbrirProyecto.Name = "botonAbrirProyecto";
            botonAbrirProyecto.Size = new Size(23, 22);
            botonAbrirProyecto.ToolTipText = "Abrir Proyecto";
            botonAbrirProyecto.Click += new EventHandler(botonAbrirProyecto_Click);

            botonGrabarProyecto.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonGrabarProyecto.Image = (Image)resources.GetObject("botonGrabarProyecto.Image");
            botonGrabarProyecto.ImageTransparentColor = Color.Magenta;
            botonGrabarProyecto.Name = "botonGrabarProyecto";
            botonGrabarProyecto.Size = new Size(23, 22);
            botonGrabarProyecto.Text = "Grabar Proyecto";
            botonGrabarProyecto.Click += new EventHandler(botonGrabarProyecto_Click);

            botonGrabarProyectoComo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonGrabarProyectoComo.Image = (Image)resources.GetObject("botonGrabarProyectoComo.Image");
            botonGrabarProyectoComo.ImageTransparentColor = Color.Magenta;
            botonGrabarProyectoComo.Name = "botonGrabarProyectoComo";
            botonGrabarProyectoComo.Size = new Size(23, 22);
            botonGrabarProyectoComo.Text = "toolStripButton1";
            botonGrabarProyectoComo.ToolTipText = "Guardar Proyecto como";
            botonGrabarProyectoComo.Click += new EventHandler(botonGrabarProyectoComo_Click);

            botonResetearTodo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonResetearTodo.Image = (Image)resources.GetObject("botonResetearTodo.Image");
            botonResetearTodo.ImageTransparentColor = Color.Magenta;
            botonResetearTodo.Name = "botonResetearTodo";
            botonResetearTodo.Size = new Size(23, 22);
            botonResetearTodo.ToolTipText = "Resetear/Borrar Todo";
            botonResetearTodo.Click += new EventHandler(botonResetearTodo_Click);

            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 25);

            botonCargarDescargarArchivos.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonCargarDescargarArchivos.Image = (Image)resources.GetObject("botonCargarDescargarArchivos.Image");
            botonCargarDescargarArchivos.ImageTransparentColor = Color.Magenta;
            botonCargarDescargarArchivos.Name = "botonCargarDescargarArchivos";
            botonCargarDescargarArchivos.Size = new Size(23, 22);
            botonCargarDescargarArchivos.Text = "toolStripButton1";
            botonCargarDescargarArchivos.ToolTipText = "Cargar / Descargar Archivos";
            botonCargarDescargarArchivos.Click += new EventHandler(botonCargarDescargarArchivos_Click);

            botonDatosAGraficar.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonDatosAGraficar.Image = (Image)resources.GetObject("botonDatosAGraficar.Image");
            botonDatosAGraficar.ImageTransparentColor = Color.Magenta;
            botonDatosAGraficar.Name = "botonDatosAGraficar";
            botonDatosAGraficar.Size = new Size(23, 22);
            botonDatosAGraficar.Text = "toolStripButton1";
            botonDatosAGraficar.ToolTipText = "Datos a Graficar";
            botonDatosAGraficar.Click += new EventHandler(botonDatosAGraficar_Click);

            botonListaDeCanales.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonListaDeCanales.Image = (Image)resources.GetObject("botonListaDeCanales.Image");
            botonListaDeCanales.ImageTransparentColor = Color.Magenta;
            botonListaDeCanales.Name = "botonListaDeCanales";
            botonListaDeCanales.Size = new Size(23, 22);
            botonListaDeCanales.Text = "toolStripButton1";
            botonListaDeCanales.ToolTipText = "Lista de Canales";
            botonListaDeCanales.Click += new EventHandler(botonListaDeCanales_Click);

            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 25);

            botonZoomOut.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonZoomOut.Image = (Image)resources.GetObject("botonZoomOut.Image");
            botonZoomOut.ImageTransparentColor = Color.Magenta;
            botonZoomOut.Name = "botonZoomOut";
            botonZoomOut.Size = new Size(23, 22);
            botonZoomOut.Text = "toolStripButton1";
            botonZoomOut.ToolTipText = "Zoom Out";
            botonZoomOut.Click += new EventHandler(botonZoomOut_Click);

            botonZoomTotal.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonZoomTotal.Image = (Image)resources.GetObject("botonZoomTotal.Image");
            botonZoomTotal.ImageTransparentColor = Color.Magenta;
            botonZoomTotal.Name = "botonZoomTotal";
            botonZoomTotal.Size = new Size(23, 22);
            botonZoomTotal.Text = "toolStripButton1";
            botonZoomTotal.ToolTipText = "Zoom Total";
            botonZoomTotal.Click += new EventHandler(botonZoomTotal_Click);

            botonZoomEntreCursores.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonZoomEntreCursores.Image = (Image)resources.GetObject("botonZoomEntreCursores.Image");
            botonZoomEntreCursores.ImageTransparentColor = Color.Magenta;
            botonZoomEntreCursores.Name = "botonZoomEntreCursores";
            botonZoomEntreCursores.Size = new Size(23, 22);
            botonZoomEntreCursores.Text = "Zoom entre Cursores";
            botonZoomEntreCursores.Click += new EventHandler(botonZoomEntreCursores_Click);

            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(6, 25);

            botonPrecision.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonPrecision.Image = (Image)resources.GetObject("botonPrecision.Image");
            botonPrecision.ImageTransparentColor = Color.Magenta;
            botonPrecision.Name = "botonPrecision";
            botonPrecision.Size = new Size(23, 22);
            botonPrecision.Text = "toolStripButton1";
            botonPrecision.ToolTipText = "Precisión";
            botonPrecision.Click += new EventHandler(botonPrecision_Click);

            botonEjeXtiempo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonEjeXtiempo.Image = (Image)resources.GetObject("botonEjeXtiempo.Image");
            botonEjeXtiempo.ImageTransparentColor = Color.Magenta;
            botonEjeXtiempo.Name = "botonEjeXtiempo";
            botonEjeXtiempo.Size = new Size(23, 22);
            botonEjeXtiempo.Text = "toolStripButton1";
            botonEjeXtiempo.ToolTipText = "EJE X Tiempo";
            botonEjeXtiempo.Click += new EventHandler(botonEjeXtiempo_Click);

            botonEjeXdistancia.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonEjeXdistancia.Image = (Image)resources.GetObject("botonEjeXdistancia.Image");
            botonEjeXdistancia.ImageTransparentColor = Color.Magenta;
            botonEjeXdistancia.Name = "botonEjeXdistancia";
            botonEjeXdistancia.Size = new Size(23, 22);
            botonEjeXdistancia.Text = "Eje X Distancia";
            botonEjeXdistancia.Click += new EventHandler(botonEjeXdistancia_Click);

            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(6, 25);

            botonMostrarCircuito.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonMostrarCircuito.Image = (Image)resources.GetObject("botonMostrarCircuito.Image");
            botonMostrarCircuito.ImageTransparentColor = Color.Magenta;
            botonMostrarCircuito.Name = "botonMostrarCircuito";
            botonMostrarCircuito.Size = new Size(23, 22);
            botonMostrarCircuito.Text = "toolStripButton1";
            botonMostrarCircuito.ToolTipText = "Mostrar Circuito";
            botonMostrarCircuito.Click += new EventHandler(botonMostrarCircuito_Click);

            botonGPStracking.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonGPStracking.Image = (Image)resources.GetObject("botonGPStracking.Image");
            botonGPStracking.ImageTransparentColor = Color.Magenta;
            botonGPStracking.Name = "botonGPStracking";
            botonGPStracking.Size = new Size(23, 22);
            botonGPStracking.Text = "toolStripButton1";
            botonGPStracking.ToolTipText = "GPS Tracking";
            botonGPStracking.Click += new EventHandler(botonGPStracking_Click);

            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(6, 25);

            botonImprimir.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonImprimir.Image = (Image)resources.GetObject("botonImprimir.Image");
            botonImprimir.ImageTransparentColor = Color.Magenta;
            botonImprimir.Name = "botonImprimir";
            botonImprimir.Size = new Size(23, 22);
            botonImprimir.Text = "toolStripButton1";
            botonImprimir.ToolTipText = "Imprimir";
            botonImprimir.Click += new EventHandler(botonImprimir_Click);

            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new Size(6, 25);

            botonMarcas.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonMarcas.Image = (Image)resources.GetObject("botonMarcas.Image");
            botonMarcas.ImageTransparentColor = Color.Magenta;
            botonMarcas.Name = "botonMarcas";
            botonMarcas.Size = new Size(23, 22);
            botonMarcas.Text = "toolStripButton1";
            botonMarcas.ToolTipText = "Marcas";
            botonMarcas.Click += new EventHandler(botonMarcas_Click);

            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new Size(6, 25);

            botonActivarDesactivarScroll.CheckOnClick = true;
            botonActivarDesactivarScroll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonActivarDesactivarScroll.Image = (Image)resources.GetObject("botonActivarDesactivarScroll.Image");
            botonActivarDesactivarScroll.ImageTransparentColor = Color.Magenta;
            botonActivarDesactivarScroll.Name = "botonActivarDesactivarScroll";
            botonActivarDesactivarScroll.Size = new Size(23, 22);
            botonActivarDesactivarScroll.ToolTipText = "Activar/Desactivar Scroll";
            botonActivarDesactivarScroll.CheckedChanged += new EventHandler(botonActivarDesactivarScroll_CheckedChanged);

            botonDesplazarArchivo1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonDesplazarArchivo1.Image = (Image)resources.GetObject("botonDesplazarArchivo1.Image");
            botonDesplazarArchivo1.ImageTransparentColor = Color.Magenta;
            botonDesplazarArchivo1.Name = "botonDesplazarArchivo1";
            botonDesplazarArchivo1.Size = new Size(23, 22);
            botonDesplazarArchivo1.ToolTipText = "Desplazar Archivo 1";
            botonDesplazarArchivo1.CheckedChanged += new EventHandler(botonDesplazarArchivo1_CheckedChanged);

            botonDesplazarArchivo2.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonDesplazarArchivo2.Image = (Image)resources.GetObject("botonDesplazarArchivo2.Image");
            botonDesplazarArchivo2.ImageTransparentColor = Color.Magenta;
            botonDesplazarArchivo2.Name = "botonDesplazarArchivo2";
            botonDesplazarArchivo2.Size = new Size(23, 22);
            botonDesplazarArchivo2.ToolTipText = "Desplazar Archivo 2";
            botonDesplazarArchivo2.CheckedChanged += new EventHandler(botonDesplazarArchivo2_CheckedChanged);

            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new Size(6, 25);

            botonEnviarArchivos.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonEnviarArchivos.Image = (Image)resources.GetObject("botonEnviarArchivos.Image");
            botonEnviarArchivos.ImageTransparentColor = Color.Magenta;
            botonEnviarArchivos.Name = "botonEnviarArchivos";
            botonEnviarArchivos.Size = new Size(23, 22);
            botonEnviarArchivos.ToolTipText = "Enviar Archivos";
            botonEnviarArchivos.Click += new EventHandler(botonEnviarArchivos_Click);

            btnExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnExport.Image = (Image)resources.GetObject("btnExport.Image");
            btnExport.ImageTransparentColor = Color.Magenta;
            btnExport.Name = "btnExport";
            btnExport.Size = new Size(23, 22);
            btnExport.ToolTipText = "Exportar";
            btnExport.Click += new EventHandler(btnExport_Click);

            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new Size(6, 25);

            botonGraficoXY.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonGraficoXY.Image = (Image)resources.GetObject("botonGraficoXY.Image");
            botonGraficoXY.ImageTransparentColor = Color.Magenta;
            botonGraficoXY.Name = "botonGraficoXY";
            botonGraficoXY.Size = new Size(23, 22);
            botonGraficoXY.Text = "toolStripButton1";
            botonGraficoXY.ToolTipText = "Panel Tipo Grafixo XY";
            botonGraficoXY.CheckedChanged += new EventHandler(botonGraficoXY_CheckedChanged);

            botonReportes.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonReportes.Image = (Image)resources.GetObject("botonReportes.Image");
            botonReportes.ImageTransparentColor = Color.Magenta;
            botonReportes.Name = "botonReportes";
            botonReportes.Size = new Size(23, 22);
            botonReportes.Text = "toolStripButton1";
            botonReportes.ToolTipText = "Panel Tipo Reporte";
            botonReportes.CheckedChanged += new EventHandler(botonReportes_CheckedChanged);

            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Size = new Size(6, 25);

            botonOrganizarVentanasCascada.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonOrganizarVentanasCascada.Image = (Image)resources.GetObject("botonOrganizarVentanasCascada.Image");
            botonOrganizarVentanasCascada.ImageTransparentColor = Color.Magenta;
            botonOrganizarVentanasCascada.Name = "botonOrganizarVentanasCascada";
            botonOrganizarVentanasCascada.Size = new Size(23, 22);
            botonOrganizarVentanasCascada.Text = "Organizacion de Ventanas En Cascada";
            botonOrganizarVentanasCascada.ToolTipText = "Organizar Ventanas en Cascada";
            botonOrganizarVentanasCascada.Click += new EventHandler(botonOrganizarVentanasCascada_Click);

            botonOrganizarVentanasHorizontal.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonOrganizarVentanasHorizontal.Image = (Image)resources.GetObject("botonOrganizarVentanasHorizontal.Image");
            botonOrganizarVentanasHorizontal.ImageTransparentColor = Color.Magenta;
            botonOrganizarVentanasHorizontal.Name = "botonOrganizarVentanasHorizontal";
            botonOrganizarVentanasHorizontal.Size = new Size(23, 22);
            botonOrganizarVentanasHorizontal.Text = "Organizacion de Ventanas Horizontal";
            botonOrganizarVentanasHorizontal.Click += new EventHandler(botonOrganizarVentanasHorizontal_Click);

            botonOrganizarVentanasVertical.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonOrganizarVentanasVertical.Image = (Image)resources.GetObject("botonOrganizarVentanasVertical.Image");
            botonOrganizarVentanasVertical.ImageTransparentColor = Color.Magenta;
            botonOrganizarVentanasVertical.Name = "botonOrganizarVentanasVertical";
            botonOrganizarVentanasVertical.Size = new Size(23, 22);
            botonOrganizarVentanasVertical.Text = "Organizacion de Ventanas Vertical";
            botonOrganizarVentanasVertical.ToolTipText = "Organizacion de Ventanas Vertical";
            botonOrganizarVentanasVertical.Click += new EventHandler(botonOrganizarVentanasVertical_Click);

            botonReorganizarVentanas.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonReorganizarVentanas.Image = (Image)resources.GetObject("botonReorganizarVentanas.Image");
            botonReorganizarVentanas.ImageTransparentColor = Color.Magenta;
            botonReorganizarVentanas.Name = "botonReorganizarVentanas";
            botonReorganizarVentanas.Size = new Size(23, 22);
            botonReorganizarVentanas.Text = "Reorganizar Ventanas";
            botonReorganizarVentanas.Click += new EventHandler(botonReorganizarVentanas_Click);

            toolStripSeparator10.Name = "toolStripSeparator10";
            toolStripSeparator10.Size = new Size(6, 25);

            botonOperacionesMatematicas.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonOperacionesMatematicas.Image = (Image)resources.GetObject("botonOperacionesMatematicas.Image");
            botonOperacionesMatematicas.ImageTransparentColor = Color.Magenta;
            botonOperacionesMatematicas.Name = "botonOperacionesMatematicas";
            botonOperacionesMatematicas.Size = new Size(23, 22);
            botonOperacionesMatematicas.Text = "Operaciones Matemáticas";
            botonOperacionesMatematicas.ToolTipText = "Operaciones Matemáticas entre Canales";
            botonOperacionesMatematicas.Click += new EventHandler(botonOperacionesMatematicas_Click);

            botonDeltaT.DisplayStyle = ToolStripItemDisplayStyle.Text;
            botonDeltaT.ImageTransparentColor = Color.Magenta;
            botonDeltaT.Name = "botonDeltaT";
            botonDeltaT.Size = new Size(23, 22);
            botonDeltaT.Text = "ΔT";
            botonDeltaT.ToolTipText = "Delta-T";
            botonDeltaT.Click += new EventHandler(botonDeltaT_Click);
            botonDeltaT.CheckOnClick = true;


            toolStripSeparator11.Name = "toolStripSeparator11";
            toolStripSeparator11.Size = new Size(6, 25);

            botonAyuda.DisplayStyle = ToolStripItemDisplayStyle.Image;
            botonAyuda.Image = (Image)resources.GetObject("botonAyuda.Image");
            botonAyuda.ImageTransparentColor = Color.Magenta;
            botonAyuda.Name = "botonAyuda";
            botonAyuda.Size = new Size(23, 22);
            botonAyuda.Text = "Ayuda";
            botonAyuda.Click += new EventHandler(botonAyuda_Click);

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(979, 492);
            Controls.Add((Control)barraBotones);
            Name = "frmMain";
            StartPosition = FormStartPosition.CenterScreen;
            FormClosing += new FormClosingEventHandler(frmMain_FormClosing);
            Load += new EventHandler(frmMain_Load);
            Resize += new EventHandler(frmMain_Resize);
            barraBotones.ResumeLayout(false);
            barraBotones.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        // ===== Renderer de barra =====
        public class RenderDeBarraBotones : ToolStripProfessionalRenderer
        {
            /// <summary>
            /// Five buttons, matched by Name, get their own background. It is dark gray when
            /// checked, the normal hover look when only selected, and plain control color
            /// otherwise, so a checked button stays marked even under the pointer.
            /// </summary>
            protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
            {
                if (e.Item.Name.ToString().CompareTo("botonActivarDesactivarScroll") != 0 &&
                    e.Item.Name.ToString().CompareTo("botonDesplazarArchivo1") != 0 &&
                    e.Item.Name.ToString().CompareTo("botonDesplazarArchivo2") != 0 &&
                    e.Item.Name.ToString().CompareTo("botonGraficoXY") != 0 &&
                    e.Item.Name.ToString().CompareTo("botonReportes") != 0)
                {
                    base.OnRenderButtonBackground(e);
                    return;
                }
                if ((e.Item as ToolStripButton).Checked)
                {
                    // Coordinates are relative to the item, and the rectangle is one pixel
                    // narrower and shorter than the item.
                    Rectangle bounds = new Rectangle(0, 0, e.Item.Size.Width - 1, e.Item.Size.Height - 1);
                    e.Graphics.FillRectangle(Brushes.DarkGray, bounds);
                }
                else if (e.Item.Selected)
                {
                    base.OnRenderButtonBackground(e);
                }
                else
                {
                    Rectangle bounds = new Rectangle(0, 0, e.Item.Size.Width - 1, e.Item.Size.Height - 1);
                    e.Graphics.FillRectangle(SystemBrushes.Control, bounds);
                }
            }
        }
    }
}
