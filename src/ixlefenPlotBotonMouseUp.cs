/*
 * Handles mouse-button releases on two controls: the list of loaded samplings and the plot
 * surface. On the list, a right click records the file and lap of the sampling under the pointer
 * and opens a small menu. On the plot, a left release ends a group resize, a zoom drag or a cursor
 * drag, redraws two glyphs in the panel-name strip and places cursor 1. A right release hit-tests
 * the current panel's legend rows, value cells and offset rows, opens the menu for the first
 * match, and otherwise opens a general menu. The selection fields the menus depend on are set
 * before each menu opens, and most items are wired to SubMenuPopUp_ClickItem.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        /// <summary>
        /// getIndiceMuestreoSeleccionado maps the pointer position to an index into Muestreos, with
        /// -1 meaning no sampling is under it. Only a right release does anything here; left and
        /// middle releases are ignored.
        /// </summary>
        public void muestreosCargados_botonMouseUp(object sender, MouseEventArgs e)
        {
            int indice = this.getIndiceMuestreoSeleccionado(e.X, e.Y);
            if (indice == -1)
            {
                // no hago nada, podría hacer para que se nosotre el muestreo maestro
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                // The file and lap are saved to fields before the menu opens, so whichever item is
                // clicked later acts on the sampling that was under the pointer at release time.
                this.archivoSeleccionado = Muestreos[indice].getArchivoPla();
                this.nroVueltaSeleccionada = Muestreos[indice].getNroVuelta();

                ContextMenuStrip popUp = new ContextMenuStrip();
                // These items carry no tag or other data, only their text, and they share
                // SubMenuPopUp_ClickItem with the item added below.
                popUp.Items.Add("Establecer como PRINCIPAL").Click += this.SubMenuPopUp_ClickItem;


                // Agregar un ítem de menú tipo checkbox al popup
                ToolStripMenuItem itemColorUnico = new ToolStripMenuItem("Color Único para Principal");
                // Checked only mirrors appConfig.ColorUnicoPrincipal at the moment the menu is
                // built. CheckOnClick keeps its default of false, so clicking does not flip the
                // mark by itself.
                itemColorUnico.Checked = appConfig.ColorUnicoPrincipal; // Carga el estado actual
                itemColorUnico.Click += this.SubMenuPopUp_ClickItem;

                // Agregalo al menú popup
                popUp.Items.Add(itemColorUnico);


                popUp.Items.Add("Borrar Archivo").Click += this.SubMenuPopUp_ClickItem;
                popUp.Items.Add("Borrar TODOS los Archivos").Click += this.SubMenuPopUp_ClickItem;
                // Passing the control makes the point relative to muestreosCargados' client area.
                // The 20-pixel offset opens the menu just below the pointer.
                popUp.Show(muestreosCargados, e.X, e.Y + 20);
            }
        }



        /// <summary>
        /// Left releases run a priority chain in which each finished action returns early: group
        /// resize, then a zoom drag held longer than 300 ms, then a cursor drag. Only when none of
        /// these consumed the release do the glyph redraw and cursor-1 placement run. Right
        /// releases build context menus from hit tests against the current panel's layout.
        /// </summary>
        public void pantallaPlot_botonMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this.resizandoGrupo)
                {
                    // Ends a group-resize drag and flags the project as modified. It redraws with
                    // argument true and returns, so the release does not also move cursor 1.
                    this.resizandoGrupo = false;
                    this.PRY_modificadoProyectoActual = true;
                    this.graficaPlot(true);
                    return;
                }

                if (this.haciendoZoom)
                {
                    // The elapsed time is measured from the stored left-button press time. A
                    // release within 300 ms counts as a click rather than a zoom.
                    TimeSpan s = DateTime.Now - this.tiempoUltimoMouseDownIzq;
                    this.haciendoZoom = false;
                    // Drawing the same reversible rectangle a second time inverts the pixels back,
                    // which erases the band shown during the drag. The bounds must match exactly
                    // (xDesdeZoom to xHastaZoom, full graph height) or stray inverted pixels stay
                    // on screen. This runs before the 300 ms test, so the band is also removed for
                    // clicks.
                    ControlPaint.FillReversibleRectangle(this.pantallaPlot.RectangleToScreen(new Rectangle((int)this.xDesdeZoom, this.zonaGraf_ySup, (int)this.xHastaZoom - (int)this.xDesdeZoom, this.zonaGraf_yInf - this.zonaGraf_ySup)), Color.Black);

                    // Short presses skip this block and fall through to the cursor checks and
                    // cursor-1 placement below.
                    if (s.TotalMilliseconds > 300)
                    {
                        // A drag with no horizontal movement selects nothing, so it is ignored.
                        if (this.xDesdeZoom == (float)e.X)
                            return;

                        // Zooming stops once the visible span per graph pixel falls under 0.5. For
                        // example, 300 units over 800 pixels is 0.375, so the drag is ignored.
                        if ((this.tiempoDistanciaDerPantalla - this.tiempoDistanciaIzqPantalla) / this.anchoZonaGraficable < 0.5)
                            return;

                        // The press pixel is converted to a time or distance and truncated to a
                        // segment index, so the zoom snaps to whole segments of
                        // tiempoSegmentoChico. With a segment of 10, a press at 23 gives index 2
                        // and a start of 20.
                        int indicesel1 = (int)(this.getTiempoDistanciaDePixel(this.xDesdeZoom) / this.tiempoSegmentoChico);
                        float tiemposel1 = (float)indicesel1 * this.tiempoSegmentoChico;
                        int indicesel2 = 0;
                        // A release left of the graph area is clamped to its left edge, so
                        // dragging out past the left side zooms up to the first visible segment.
                        if ((float)e.X < this.zonaGraf_xIzq)
                        {
                            indicesel2 = (int)(this.getTiempoDistanciaDePixel((float)this.zonaGraf_xIzq) / this.tiempoSegmentoChico);
                        }
                        else
                        {
                            indicesel2 = (int)(this.getTiempoDistanciaDePixel((float)e.X) / this.tiempoSegmentoChico);
                        }
                        // The end is the end of the release's segment, so that segment is
                        // included. A release at 57 with segments of 10 gives index 5 and an end
                        // of 60, for a view of 20 to 60.
                        float tiemposel2 = (float)(indicesel2 + 1) * this.tiempoSegmentoChico;

                        // A drag from right to left gives the larger index first, so the edges
                        // are taken the other way round: the start rounds down from the release
                        // and the end takes the end of the press's segment.
                        if (indicesel1 > indicesel2)
                        {
                            // With a press at 57 and a release at 23, indices 5 and 2 give 20 to
                            // 60, the same view as the left-to-right drag.
                            tiemposel1 = (float)indicesel2 * this.tiempoSegmentoChico;
                            tiemposel2 = (float)(indicesel1 + 1) * this.tiempoSegmentoChico;
                        }

                        // An empty range would leave no width to draw, so no zoom is recorded.
                        if (tiemposel1 == tiemposel2)
                            return;

                        // The current bounds go to pushZoom before the next lines overwrite them;
                        // after those assignments the previous view could no longer be recovered.
                        this.pushZoom(this.tiempoDistanciaIzqPantalla, this.tiempoDistanciaDerPantalla);

                        this.tiempoDistanciaIzqPantalla = tiemposel1;
                        this.tiempoDistanciaDerPantalla = tiemposel2;
                        // Both cursors jump to the new edges of the zoomed view.
                        this.tiempoDistanciaCursor1 = tiemposel1;
                        this.tiempoDistanciaCursor2 = tiemposel2;
                        this.PRY_modificadoProyectoActual = true;
                        // After redrawing with true and then false, the method returns so the
                        // release does not also place cursor 1.
                        this.graficaPlot(true);
                        this.graficaPlot(false);
                        return;
                    }
                }

                // Ending either cursor drag clears both flags, so no drag state survives whichever
                // cursor was moved. Returning keeps the release from also moving cursor 1.
                if (this.moviendoCursor1)
                {
                    this.moviendoCursor1 = false;
                    this.moviendoCursor2 = false;
                    return;
                }

                if (this.moviendoCursor2)
                {
                    this.moviendoCursor1 = false;
                    this.moviendoCursor2 = false;
                    return;
                }

                // Redraws two glyphs at the right end of the panel-name strip, each over a
                // background box one glyph wide: the first at zonaGraf_xDer minus two glyph
                // widths, the second at zonaGraf_xDer minus one. Drawing goes to the off-screen
                // bitmap pantallaPlotOculta, which is then assigned to pantallaPlot.Image. No
                // return follows, so cursor placement still runs.
                if (this.mostrarFlechitasNombresPaneles)
                {
                    Graphics g = Graphics.FromImage(this.pantallaPlotOculta);
                    Font fuenteFlecha = new Font("Arial", 8f, FontStyle.Regular);
                    SolidBrush fondo = new SolidBrush(this.colorFondoNombrePaneles);
                    string carFlecha = Convert.ToChar(9668).ToString();
                    // The first glyph's measured size sets the width and vertical position of both
                    // boxes and both glyphs.
                    SizeF sizeFlecha = g.MeasureString(carFlecha, fuenteFlecha);
                    g.FillRectangle(fondo, this.zonaGraf_xDer - (int)sizeFlecha.Width * 2, this.zonaGraf_ySeparaEncabezDeNombrePaneles + 1, (int)sizeFlecha.Width, this.zonaGraf_ySup - this.zonaGraf_ySeparaEncabezDeNombrePaneles - 1);
                    SolidBrush b = new SolidBrush(this.colorLetrasNombrePaneles);
                    // Each glyph is centred vertically: strip top plus half of (strip height minus
                    // glyph height). A 20-pixel strip and a 12-pixel glyph put it 4 pixels below
                    // the strip top.
                    g.DrawString(carFlecha, fuenteFlecha, b, new PointF((float)(this.zonaGraf_xDer - 1 - (int)sizeFlecha.Width * 2), (float)this.zonaGraf_ySeparaEncabezDeNombrePaneles + ((float)(this.zonaGraf_ySup - this.zonaGraf_ySeparaEncabezDeNombrePaneles) - sizeFlecha.Height) / 2f));
                    this.pantallaPlot.Image = this.pantallaPlotOculta;
                    carFlecha = Convert.ToChar(9658).ToString();
                    g.FillRectangle(fondo, this.zonaGraf_xDer - (int)sizeFlecha.Width, this.zonaGraf_ySeparaEncabezDeNombrePaneles + 1, (int)sizeFlecha.Width, this.zonaGraf_ySup - this.zonaGraf_ySeparaEncabezDeNombrePaneles - 1);
                    g.DrawString(carFlecha, fuenteFlecha, b, new PointF((float)(this.zonaGraf_xDer - 1 - (int)sizeFlecha.Width), (float)this.zonaGraf_ySeparaEncabezDeNombrePaneles + ((float)(this.zonaGraf_ySup - this.zonaGraf_ySeparaEncabezDeNombrePaneles) - sizeFlecha.Height) / 2f));
                    this.pantallaPlot.Image = this.pantallaPlotOculta;
                    // The font, the brushes and the Graphics are GDI resources, so they are
                    // released here explicitly.
                    fuenteFlecha.Dispose();
                    fondo.Dispose();
                    b.Dispose();
                    g.Dispose();
                }


                // A release that follows a double click on the max/min display skips cursor
                // placement once. The flag is cleared after this block in every case, so only that
                // single release is suppressed.
                if (this.seHizoDobleClickEnMaximoMinimoVisible == false)
                {
                    // Obtener posición del mouse en coordenadas de pantalla
                    Point posPantalla = Control.MousePosition;
                    // Convertir a coordenadas relativas al control pantallaPlot
                    Point posRelativa = pantallaPlot.PointToClient(posPantalla);

                    // Cursor 1 becomes visible even when the pointer is outside the graph's
                    // horizontal span, but its position only changes when the pointer lies
                    // strictly between zonaGraf_xIzq and zonaGraf_xDer. The position comes from
                    // Control.MousePosition, the pointer now, not from e.X.
                    this.visibleCursor1 = true;
                    if (posRelativa.X > this.zonaGraf_xIzq && posRelativa.X < this.zonaGraf_xDer)
                        this.tiempoDistanciaCursor1 = this.getTiempoDistanciaDePixel(posRelativa.X);
                    this.graficaPlot(false);
                }
                seHizoDobleClickEnMaximoMinimoVisible = false;
            }

            // The right release first measures the legend layout. It then tests the pointer
            // against filter labels, value cells and the two offset rows, in that order, opening
            // the first matching menu; otherwise the general menu is shown.
            if (e.Button == MouseButtons.Right)
            {
                // Only panels holding an XY plot enable the plot-related items of the general
                // menu. For other content types those items are shown but disabled.
                bool tipoContenidoCanal = false;
                if (this.Paneles[this.panelActual].getTipoContenido() == Panel.CONTENIDO_GRAFICO_XY)
                    tipoContenidoCanal = true;

                // If no group has a filter, maxAnchoLeyendas and altoLeyendas stay -1. Then no
                // legend row or value cell can be hit below, and only the offset rows or the
                // general menu remain.
                int maxAnchoLeyendas = -1;
                int altoLeyendas = -1;
                int leftStringFiltro = 0;
                // A temporary Graphics from the control measures text in the same Tahoma 7 font
                // used here for the legend layout. It is disposed before any menu opens.
                Graphics g = this.pantallaPlot.CreateGraphics();
                Font letras = new Font("Tahoma", 7f);
                SizeF sizeXX = g.MeasureString("XX", letras);
                SizeF sizeNumero = g.MeasureString("*9999999*", letras);
                // anchoBorrar is the width of "XX" plus a wide numeric template, and it sets a
                // right-hand reserve. Value cells are only matched while they end before
                // zonaGraf_xDer minus three of these widths.
                int anchoBorrar = (int)sizeXX.Width + (int)sizeNumero.Width;

                // Finds the widest filter label across all groups of the current panel. xp is 0.5%
                // of the graphable width: with 800 pixels xp is 4, so a 60-pixel label makes
                // maxAnchoLeyendas 64 and leftStringFiltro zonaGraf_xIzq plus 68, where the value
                // cells begin.
                for (int iGrupo = 0; iGrupo < this.Paneles[this.panelActual].getCantGruposRenderizables(); iGrupo++)
                {
                    float minimoGrupo = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getMinimoGrupo();
                    float maximoGrupo = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getMaximoGrupo();
                    float yArribaPixel = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getyArriba();
                    float yAbajoPixel = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getyAbajo();
                    float altoPix = Math.Abs(yAbajoPixel - yArribaPixel);
                    float margenInferior = (float)(this.zonaGraf_yInf - this.zonaGraf_ySup) * ((float)this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getPorcMargenInf() / 100f);
                    float margenSuperior = (float)(this.zonaGraf_yInf - this.zonaGraf_ySup) * ((float)this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getPorcMargenSup() / 100f);
                    float xp = this.anchoZonaGraficable * 0.5f / 100f;
                    float yp = altoPix * 0.35f / 100f;
                    float altoEntreMargenes = Math.Abs(yAbajoPixel - margenInferior - (yArribaPixel + margenSuperior));
                    for (int iFil = 0; iFil < this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCantFiltros(); iFil++)
                    {
                        string categoria = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getFiltro(iFil);
                        SizeF sizeLetras = g.MeasureString(categoria, letras);
                        if (xp + sizeLetras.Width > (float)maxAnchoLeyendas)
                        {
                            maxAnchoLeyendas = (int)xp + (int)sizeLetras.Width;
                            // The row height is taken from the widest label only, and every legend
                            // row below is stepped by this height.
                            altoLeyendas = (int)sizeLetras.Height;
                            leftStringFiltro = this.zonaGraf_xIzq + (int)xp + maxAnchoLeyendas;
                        }
                    }
                }

                // The width of one value cell, measured from a wide numeric template.
                SizeF sizeMuestra = g.MeasureString("99999999.99999", letras);
                letras.Dispose();
                g.Dispose();
                // This is reset to -1 on every right release. It keeps a group index only when the
                // pointer is inside the graph area and inside a group's vertical span. The loop
                // has no break, so the last group containing the pointer is the one kept.
                this.grupoMouseEnPanelActual = -1;
                if (e.X >= this.zonaGraf_xIzq && e.X <= this.zonaGraf_xDer && e.Y >= this.zonaGraf_ySup && e.Y <= this.zonaGraf_yInf)
                {
                    for (int iGrupo = 0; iGrupo < this.Paneles[this.panelActual].getCantGruposRenderizables(); iGrupo++)
                    {
                        float minimoGrupo = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getMinimoGrupo();
                        float maximoGrupo = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getMaximoGrupo();
                        float yArribaPixel = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getyArriba();
                        float yAbajoPixel = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getyAbajo();
                        float altoPix = Math.Abs(yAbajoPixel - yArribaPixel);
                        float margenInferior = (float)(this.zonaGraf_yInf - this.zonaGraf_ySup) * ((float)this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getPorcMargenInf() / 100f);
                        float margenSuperior = (float)(this.zonaGraf_yInf - this.zonaGraf_ySup) * ((float)this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getPorcMargenSup() / 100f);
                        float xp = this.anchoZonaGraficable * 0.5f / 100f;
                        float yp = altoPix * 0.35f / 100f;
                        float altoEntreMargenes = Math.Abs(yAbajoPixel - margenInferior - (yArribaPixel + margenSuperior));
                        // Legend rows of the hit group start yp below its top, where yp is 0.35%
                        // of the group height. A group from 100 to 500 gives yp 1.4 and a first
                        // row at 101 after truncation.
                        if (e.Y >= this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getyArriba() && e.Y <= this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getyAbajo())
                        {
                            this.grupoMouseEnPanelActual = iGrupo;
                            int yLeyenda = (int)yArribaPixel + (int)yp;
                            // Each filter occupies one legend row. Its label is tested first, then
                            // the value cells of the channels whose name equals that filter.
                            for (int iFilaLeyenda = 0; iFilaLeyenda < this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCantFiltros(); iFilaLeyenda++)
                            {
                                string filtrocel = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getFiltro(iFilaLeyenda);
                                // primer filtro -> itemLeyendaBorrar
                                if (e.Y > yLeyenda && e.Y < yLeyenda + altoLeyendas && e.X > this.zonaGraf_xIzq && e.X < this.zonaGraf_xIzq + maxAnchoLeyendas)
                                {
                                    // The group and filter are stored before the menu shows, so
                                    // the delete item acts on this row.
                                    ContextMenuStrip popUp = new ContextMenuStrip();
                                    this.menuCanalGrupoSeleccionado = iGrupo;
                                    this.menuCanalFiltroSeleccionado = filtrocel;
                                    popUp.Items.Add("Borrar todos los canales con \"" + filtrocel + "\"").Click += this.SubMenuPopUp_ClickItem;
                                    // The menu is placed at the form's screen position plus the
                                    // pointer's coordinates within pantallaPlot.
                                    popUp.Show(this.formulario.Left + e.X, this.formulario.Top + e.Y);
                                    this.graficaPlot(false);
                                    return;
                                }

                                // Each row's cells restart at leftStringFiltro and move left to
                                // right, once per matching channel, in the order of the group's
                                // visualized channels.
                                int left_muestras = leftStringFiltro;
                                for (int iFilaMuestra = 0; iFilaMuestra < this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCantCanalesVisualizados(); iFilaMuestra++)
                                {
                                    // A channel from the master sampling's file gets the wide cell
                                    // when cursor 2 is visible; every other matching channel gets
                                    // a narrow cell.
                                    string archivoMaster = this.Muestreos[this.getIndiceMuestreoMaster()].getArchivoPla();
                                    string archivocel = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getArchivoPla();
                                    bool incluir_DT = false;
                                    string tagcel = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getNombre();
                                    // String.CompareTo returning 0 means equal under a
                                    // culture-sensitive comparison.
                                    if (archivoMaster.CompareTo(archivocel) == 0)
                                        incluir_DT = true;
                                    else
                                        incluir_DT = false;

                                    // Channels whose name differs from the row's filter are
                                    // skipped and do not advance left_muestras.
                                    if (tagcel.CompareTo(filtrocel) == 0)
                                    {
                                        if (incluir_DT && this.visibleCursor2)
                                        {
                                            // The wide cell covers three value widths and two "XX"
                                            // gaps; with a value width of 80 and a gap of 14 that
                                            // is 268 pixels. A cell whose start plus one value
                                            // width passes zonaGraf_xDer minus three anchoBorrar
                                            // is not matched.
                                            if (left_muestras + (int)sizeMuestra.Width <= this.zonaGraf_xDer - anchoBorrar * 3 && e.X > left_muestras && e.X < left_muestras + (int)sizeMuestra.Width * 3 + (int)sizeXX.Width * 2 && e.Y > yLeyenda && e.Y < yLeyenda + altoLeyendas)
                                            {
                                                ContextMenuStrip popUp = new ContextMenuStrip();
                                                this.menuCanalGrupoSeleccionado = iGrupo;
                                                this.menuCanalFiltroSeleccionado = filtrocel;
                                                // Group, filter and channel index are all stored
                                                // before the menu opens, so the shared click handler
                                                // runs after they hold this cell's values.
                                                this.menuCanalIndiceCanalSeleccionado = iFilaMuestra;
                                                // The first item's text names the action opposite to
                                                // the channel's current visibility.
                                                if (this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getVisibleCanal())
                                                {
                                                    popUp.Items.Add("Ocultar Canal").Click += this.SubMenuPopUp_ClickItem;
                                                }
                                                else
                                                {
                                                    popUp.Items.Add("Mostrar Canal").Click += this.SubMenuPopUp_ClickItem;
                                                }

                                                // no mostrar el ítem "Propiedades" si este es el ítem DELTA_T que aparece automáticamente agregado
                                                if (!this.Paneles[this.panelActual].esIndiceDeltaT(iGrupo))
                                                {
                                                    // The lambda captures this Canal, so the dialog
                                                    // edits the channel that was under the pointer even
                                                    // if the selection fields change later. Confirming
                                                    // the dialog with OK triggers a redraw with argument
                                                    // true.
                                                    ToolStripMenuItem itemPropiedades = new ToolStripMenuItem("Propiedades del Canal");
                                                    Canal canalSeleccionado = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra);
                                                    itemPropiedades.Click += (s2, args2) =>
                                                    {
                                                        using (frmPropiedadesCanal f = new frmPropiedadesCanal(canalSeleccionado, this))
                                                        {
                                                            if (f.ShowDialog(this.formulario) == DialogResult.OK)
                                                            {
                                                                this.graficaPlot(true);
                                                                return;
                                                            }
                                                        }
                                                    };
                                                    popUp.Items.Add(itemPropiedades);
                                                }

                                                popUp.Items.Add("Mostrar al Frente").Click += this.SubMenuPopUp_ClickItem;
                                                // The index is read before Add, so it is the
                                                // position of the new item. The count varies by one
                                                // depending on whether the properties item was
                                                // added.
                                                int itemInterpolacion = popUp.Items.Count;
                                                // Items.Add with text on a ContextMenuStrip creates
                                                // a ToolStripMenuItem, which is why the cast to
                                                // ToolStripDropDownItem for the submenu succeeds.
                                                popUp.Items.Add("Interpolación");
                                                (popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems.Add("Lineal").Click += this.SubMenuPopUp_ClickItem;
                                                (popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems.Add("Splines Cúbicos").Click += this.SubMenuPopUp_ClickItem;
                                                (popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems.Add("No Interpolar").Click += this.SubMenuPopUp_ClickItem;

                                                // The sub-items keep the order Lineal, Splines
                                                // Cúbicos, No Interpolar, so indices 0, 1 and 2
                                                // match Lineas, Bezier and Ninguna. At most one of
                                                // them gets the check.
                                                if (this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getInterpolacion() == GraficoInterpolacion.Lineas)
                                                    ((popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems[0] as ToolStripMenuItem).Checked = true;
                                                if (this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getInterpolacion() == GraficoInterpolacion.Bezier)
                                                    ((popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems[1] as ToolStripMenuItem).Checked = true;
                                                if (this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getInterpolacion() == GraficoInterpolacion.Ninguna)
                                                    ((popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems[2] as ToolStripMenuItem).Checked = true;

                                                // Same index-before-add pattern; the check mirrors
                                                // getMostrarMuestrasOriginales for this channel.
                                                int itemMuestrasOriginales = popUp.Items.Count;
                                                popUp.Items.Add("Ver Muestras Originales").Click += this.SubMenuPopUp_ClickItem;
                                                if (this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getMostrarMuestrasOriginales())
                                                    (popUp.Items[itemMuestrasOriginales] as ToolStripMenuItem).Checked = true;
                                                else
                                                    (popUp.Items[itemMuestrasOriginales] as ToolStripMenuItem).Checked = false;

                                                // The plot is redrawn after the menu is shown, and
                                                // the method returns so no other menu opens.
                                                popUp.Show(this.formulario.Left + e.X, this.formulario.Top + e.Y);
                                                this.graficaPlot(false);
                                                return;
                                            }
                                            // Advances past the wide cell: two value widths plus
                                            // two gaps plus one value width, the same 268 pixels
                                            // as the hit test.
                                            left_muestras += (int)sizeMuestra.Width + (int)sizeXX.Width;
                                            left_muestras += (int)sizeMuestra.Width + (int)sizeXX.Width;
                                            left_muestras += (int)sizeMuestra.Width;
                                        }
                                        else
                                        {
                                            // A narrow cell is exactly one value wide with no gap,
                                            // so adjacent narrow cells touch. The same right-hand
                                            // limit applies.
                                            if (left_muestras + (int)sizeMuestra.Width <= this.zonaGraf_xDer - anchoBorrar * 3 && e.X > left_muestras && e.X < left_muestras + (int)sizeMuestra.Width && e.Y > yLeyenda && e.Y < yLeyenda + altoLeyendas)
                                            {
                                                // The menu matches the wide-cell case item for item;
                                                // only the cell bounds that led here differ.
                                                ContextMenuStrip popUp = new ContextMenuStrip();
                                                this.menuCanalGrupoSeleccionado = iGrupo;
                                                this.menuCanalFiltroSeleccionado = filtrocel;
                                                this.menuCanalIndiceCanalSeleccionado = iFilaMuestra;
                                                if (this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getVisibleCanal())
                                                {
                                                    popUp.Items.Add("Ocultar Canal").Click += this.SubMenuPopUp_ClickItem;
                                                }
                                                else
                                                {
                                                    popUp.Items.Add("Mostrar Canal").Click += this.SubMenuPopUp_ClickItem;
                                                }

                                                // no mostrar el ítem "Propiedades" si este es el ítem DELTA_T que aparece automáticamente agregado
                                                if (!this.Paneles[this.panelActual].esIndiceDeltaT(iGrupo))
                                                {
                                                    ToolStripMenuItem itemPropiedades = new ToolStripMenuItem("Propiedades del Canal");
                                                    Canal canalSeleccionado = this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra);
                                                    itemPropiedades.Click += (s2, args2) =>
                                                    {
                                                        using (frmPropiedadesCanal f = new frmPropiedadesCanal(canalSeleccionado, this))
                                                        {
                                                            if (f.ShowDialog(this.formulario) == DialogResult.OK)
                                                            {
                                                                this.graficaPlot(true);
                                                                return;
                                                            }
                                                        }
                                                    };
                                                    popUp.Items.Add(itemPropiedades);
                                                }

                                                popUp.Items.Add("Mostrar al Frente").Click += this.SubMenuPopUp_ClickItem;
                                                int itemInterpolacion = popUp.Items.Count;
                                                popUp.Items.Add("Interpolación");
                                                (popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems.Add("Lineal").Click += this.SubMenuPopUp_ClickItem;
                                                (popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems.Add("Splines Cúbicos").Click += this.SubMenuPopUp_ClickItem;
                                                (popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems.Add("No Interpolar").Click += this.SubMenuPopUp_ClickItem;

                                                if (this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getInterpolacion() == GraficoInterpolacion.Lineas)
                                                    ((popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems[0] as ToolStripMenuItem).Checked = true;
                                                if (this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getInterpolacion() == GraficoInterpolacion.Bezier)
                                                    ((popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems[1] as ToolStripMenuItem).Checked = true;
                                                if (this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getInterpolacion() == GraficoInterpolacion.Ninguna)
                                                    ((popUp.Items[itemInterpolacion] as ToolStripDropDownItem).DropDownItems[2] as ToolStripMenuItem).Checked = true;

                                                int itemMuestrasOriginales = popUp.Items.Count;
                                                popUp.Items.Add("Ver Muestras Originales").Click += this.SubMenuPopUp_ClickItem;
                                                if (this.Paneles[this.panelActual].getGrupoRenderable(iGrupo).getCanalVisualizado(iFilaMuestra).getMostrarMuestrasOriginales())
                                                    (popUp.Items[itemMuestrasOriginales] as ToolStripMenuItem).Checked = true;
                                                else
                                                    (popUp.Items[itemMuestrasOriginales] as ToolStripMenuItem).Checked = false;

                                                popUp.Show(this.formulario.Left + e.X, this.formulario.Top + e.Y);
                                                this.graficaPlot(false);
                                                return;
                                            }
                                            // Advances by one value width, for example 80 pixels,
                                            // to the next matching channel's cell.
                                            left_muestras += (int)sizeMuestra.Width;
                                        }
                                    }
                                }

                                // Moves down to the next legend row, one altoLeyendas lower.
                                yLeyenda += altoLeyendas;
                            }
                        }
                    }
                }

                // The offset rows below the graph are each 3% of the graphable height. With a
                // height of 500, altoCelda is 15 and the first row starts 30 pixels below
                // zonaGraf_yInf.
                float altoCelda = this.altoZonaGraficable * 1f / 100f * 3f;
                float aPartirDeAbajo = (float)this.zonaGraf_yInf + altoCelda * 2f;

                // tiempos in, out entrs
                if (this.Muestreos.Count() > 0 && this.mostrarDesplazarTiemposDistancias)
                {
                    // The first row spans zonaGraf_yInf plus two to three altoCelda, for example
                    // 630 to 645 with zonaGraf_yInf at 600.
                    if (e.X >= this.zonaGraf_xIzq && e.X <= this.zonaGraf_xDer && e.Y >= aPartirDeAbajo && e.Y <= aPartirDeAbajo + altoCelda)
                    {
                        ContextMenuStrip popUp = new ContextMenuStrip();
                        popUp.Items.Add("Especificar Archivo 1").Click += this.SubMenuPopUp_ClickItem;
                        popUp.Show(this.formulario.Left + e.X, this.formulario.Top + e.Y);
                        return;
                    }

                    // The second row starts 3.75 altoCelda below zonaGraf_yInf. With the same
                    // numbers it spans 656.25 to 671.25, leaving a gap after the first row.
                    float aPartirDeAbajo2 = (float)this.zonaGraf_yInf + altoCelda * 2.5f * 1.5f;
                    if (e.X >= this.zonaGraf_xIzq && e.X <= this.zonaGraf_xDer && e.Y >= aPartirDeAbajo2 && e.Y <= aPartirDeAbajo2 + altoCelda)
                    {
                        ContextMenuStrip popUp = new ContextMenuStrip();
                        popUp.Items.Add("Especificar Archivo 2").Click += this.SubMenuPopUp_ClickItem;
                        popUp.Show(this.formulario.Left + e.X, this.formulario.Top + e.Y);
                        return;
                    }
                }

                // Parent items of the general menu are addressed by fixed indices 0 to 9 in
                // insertion order. Adding or removing one means renumbering every later index.
                ContextMenuStrip popUp2 = new ContextMenuStrip();
                popUp2.Items.Add("Cargar / Descargar Archivos").Click += this.SubMenuPopUp_ClickItem;
                popUp2.Items.Add("Datos a Graficar").Click += this.SubMenuPopUp_ClickItem;
                if (!tipoContenidoCanal)
                    popUp2.Items[1].Enabled = false;
                // This parent has no Click handler; only its sub-items act. They are addressed by
                // position: 0 precision, 1 axis mode, 2 statistics toggle.
                popUp2.Items.Add("Configuración General");
                (popUp2.Items[2] as ToolStripDropDownItem).DropDownItems.Add("Precisión").Click += this.SubMenuPopUp_ClickItem;
                if (!tipoContenidoCanal)
                    (popUp2.Items[2] as ToolStripDropDownItem).DropDownItems[0].Enabled = false;

                // The axis item's text names the mode to switch to, the opposite of the current
                // modoEjeX.
                if (this.modoEjeX == MODO_EN_TIEMPOS)
                    (popUp2.Items[2] as ToolStripDropDownItem).DropDownItems.Add("EJE X expresado en DISTANCIA").Click += this.SubMenuPopUp_ClickItem;
                else
                    (popUp2.Items[2] as ToolStripDropDownItem).DropDownItems.Add("EJE X expresado en TIEMPO").Click += this.SubMenuPopUp_ClickItem;
                if (!tipoContenidoCanal)
                    (popUp2.Items[2] as ToolStripDropDownItem).DropDownItems[1].Enabled = false;

                // The statistics item's text likewise names the opposite of the current
                // mostrarMaximoMinimoMedia state.
                if (this.mostrarMaximoMinimoMedia)
                    (popUp2.Items[2] as ToolStripDropDownItem).DropDownItems.Add("Ocultar Max, Min y Med.").Click += this.SubMenuPopUp_ClickItem;
                else
                    (popUp2.Items[2] as ToolStripDropDownItem).DropDownItems.Add("Mostrar Max, Min y Med.").Click += this.SubMenuPopUp_ClickItem;
                if (!tipoContenidoCanal)
                    (popUp2.Items[2] as ToolStripDropDownItem).DropDownItems[2].Enabled = false;

                // Grupos
                popUp2.Items.Add("Grupos");
                (popUp2.Items[3] as ToolStripDropDownItem).DropDownItems.Add("Agregar Grupo").Click += this.SubMenuPopUp_ClickItem;
                (popUp2.Items[3] as ToolStripDropDownItem).DropDownItems.Add("Borrar Grupo").Click += this.SubMenuPopUp_ClickItem;
                (popUp2.Items[3] as ToolStripDropDownItem).DropDownItems.Add("Mover Grupo").Click += this.SubMenuPopUp_ClickItem;
                (popUp2.Items[3] as ToolStripDropDownItem).DropDownItems.Add("Escala").Click += this.SubMenuPopUp_ClickItem;
                // Paneles, added next, is never disabled, so panels can be managed for any content
                // type.
                if (!tipoContenidoCanal)
                    popUp2.Items[3].Enabled = false;

                // Listado de Canales
                popUp2.Items.Add("Lista de Canales").Click += this.SubMenuPopUp_ClickItem;
                if (!tipoContenidoCanal)
                    popUp2.Items[4].Enabled = false;

                // Paneles
                popUp2.Items.Add("Paneles");
                (popUp2.Items[5] as ToolStripDropDownItem).DropDownItems.Add("Agregar Panel").Click += this.SubMenuPopUp_ClickItem;
                (popUp2.Items[5] as ToolStripDropDownItem).DropDownItems.Add("Borrar Panel Actual").Click += this.SubMenuPopUp_ClickItem;
                (popUp2.Items[5] as ToolStripDropDownItem).DropDownItems.Add("Modificar Nombre Panel Actual").Click += this.SubMenuPopUp_ClickItem;

                // Zoom;
                popUp2.Items.Add("Zoom");
                (popUp2.Items[6] as ToolStripDropDownItem).DropDownItems.Add("Zoom Out").Click += this.SubMenuPopUp_ClickItem;
                (popUp2.Items[6] as ToolStripDropDownItem).DropDownItems.Add("Zoom Total").Click += this.SubMenuPopUp_ClickItem;
                (popUp2.Items[6] as ToolStripDropDownItem).DropDownItems.Add("Zoom Entre Cursores").Click += this.SubMenuPopUp_ClickItem;
                if (!tipoContenidoCanal)
                    popUp2.Items[6].Enabled = false;

                // Circuito, ahora en +menu
                popUp2.Items.Add("Circuito");
                (popUp2.Items[7] as ToolStripDropDownItem).DropDownItems.Add("Mostrar Circuito").Click += this.SubMenuPopUp_ClickItem;
                if (!tipoContenidoCanal)
                    popUp2.Items[7].Enabled = false;

                // Mover Circuito appears only while the circuit is shown. As a result GPS Tracking
                // sits at sub-index 1 or 2 depending on that state.
                if (this.mostrarCircuito)
                {
                    ((popUp2.Items[7] as ToolStripDropDownItem).DropDownItems[0] as ToolStripMenuItem).Checked = true;
                    (popUp2.Items[7] as ToolStripDropDownItem).DropDownItems.Add("Mover Circuito").Click += this.SubMenuPopUp_ClickItem;
                }

                (popUp2.Items[7] as ToolStripDropDownItem).DropDownItems.Add("GPS Tracking").Click += this.SubMenuPopUp_ClickItem;

                // Líneas de guía
                popUp2.Items.Add("Líneas de Guia");
                (popUp2.Items[8] as ToolStripDropDownItem).DropDownItems.Add("Lineas Horizontales").Click += this.SubMenuPopUp_ClickItem;
                (popUp2.Items[8] as ToolStripDropDownItem).DropDownItems.Add("Lineas Verticales").Click += this.SubMenuPopUp_ClickItem;
                if (!tipoContenidoCanal)
                    popUp2.Items[8].Enabled = false;
                // Each guide-line item is checked only while its own flag is set; the two are
                // independent.
                if (this.muestraGuiasHorizontales)
                    ((popUp2.Items[8] as ToolStripDropDownItem).DropDownItems[0] as ToolStripMenuItem).Checked = true;
                if (this.muestraGuiasVerticales)
                    ((popUp2.Items[8] as ToolStripDropDownItem).DropDownItems[1] as ToolStripMenuItem).Checked = true;

                // Tipo Reporte
                if (this.getPanel(this.panelActual).getTipoContenido() == Panel.CONTENIDO_REPORTES)
                {
                    // This item is added only for report panels, as the tenth parent at index 9,
                    // with the current report type checked.
                    popUp2.Items.Add("Tipo Reporte");
                    (popUp2.Items[9] as ToolStripDropDownItem).DropDownItems.Add("Resumen General por Motor").Click += this.SubMenuPopUp_ClickItem;
                    (popUp2.Items[9] as ToolStripDropDownItem).DropDownItems.Add("Eventos por Motor").Click += this.SubMenuPopUp_ClickItem;
                    if (this.getPanel(this.panelActual).getTipoReporte() == Panel.REPORTE_RESUMEN_GENERAL_POR_MOTOR)
                        ((popUp2.Items[9] as ToolStripDropDownItem).DropDownItems[0] as ToolStripMenuItem).Checked = true;
                    if (this.getPanel(this.panelActual).getTipoReporte() == Panel.REPORTE_EVENTOS_POR_MOTOR)
                        ((popUp2.Items[9] as ToolStripDropDownItem).DropDownItems[1] as ToolStripMenuItem).Checked = true;
                }

                // The general menu opens at the form's screen position plus the pointer's
                // coordinates within pantallaPlot.
                popUp2.Show(this.formulario.Left + e.X, this.formulario.Top + e.Y);
            }
        }
    }
}
