/*
 * Draws the plot view of the current panel. It first lays out the header, the panel-name strip and
 * the stacked group bands from percentage margins. It then draws axes, scales, marks and every
 * visible channel into the off-screen bitmap pantallaPlotOculta, and finally draws cursors,
 * per-channel numeric readouts and the GPS circuit straight onto the control. A full pass also
 * stores state that later partial passes read: band bounds on each group and one value per screen
 * pixel on each channel. The values +9999999 and -9999999 serve throughout as markers for a
 * missing value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        /// <summary>
        /// Draws everything for Paneles[panelActual]. With recalcularGrafico true, every layer is
        /// redrawn into a newly allocated bitmap. With false, the bitmap and the per-channel cursor
        /// buffers from the last full pass are reused, only the axis unit caption is painted into
        /// the bitmap again, and the cursors, readouts and circuit are drawn on top once more.
        /// </summary>
        public unsafe void graficaPlot(bool recalcularGrafico)
        {
            // tam1 and tam2 are scratch values that hold unrelated quantities in turn:
            // percentages, pixel heights, then tick lengths. Read each use where it is assigned.
            float tam1, tam2, margenIzqFiltros = 0f, margenSupFiltros = 0f;
            int xInicioLecturas = 0;
            int fNombres, ind;
            int strXmaximo;
            // One Herramientas instance formats every time label drawn in this call.
            Herramientas herr = new Herramientas();
            int altoSeccionGrupos;

            // A control with no width or height has nothing to draw on, and a Bitmap cannot be
            // created with a zero dimension, so the method does nothing until the control has a
            // size.
            if(this.pantallaPlot.Width == 0 || this.pantallaPlot.Height == 0)
            {
                //aun no esta visible
                return;
            }

            // The empty catch discards any exception thrown while the delta-T curve or the toolbar
            // button is refreshed, so drawing goes on regardless. The steps after this block index
            // Paneles[panelActual] without the guard used here, so the method still expects a
            // valid current panel.
            try
            {
                if(Paneles != null && Paneles.Count > panelActual && Paneles[ panelActual ] != null)
                {
                    //actualiza la curva de deltaT si esta activa
                    if(Paneles[ panelActual ].getDeltaTActiva())
                    {
                        // Runs only when the current panel has delta-T switched on, and before
                        // anything is drawn in this call.
                        ActualizarCurvaDeltaT();
                    }

                    // Actualizar el estado del botón deltaT en el menú principal
                    if(formularioMain != null && formularioMain.botonDeltaT != null)
                    {
                        // The button belongs to the main form. When this method runs on another
                        // thread, the change is marshalled with Invoke, which waits until the UI
                        // thread has applied it. On the UI thread the property is set directly.
                        if(formularioMain.InvokeRequired)
                        {
                            formularioMain.Invoke(new MethodInvoker(() =>
                            {
                                formularioMain.botonDeltaT.Checked = Paneles[ panelActual ].getDeltaTActiva();
                            }));
                        }
                        else
                        {
                            formularioMain.botonDeltaT.Checked = Paneles[ panelActual ].getDeltaTActiva();
                        }
                    }
                }
            }
            catch { }

            // Only a full redraw disposes the old bitmap and allocates a new one. A call with
            // false draws on the bitmap left by the last full pass, so the first call must pass
            // true. The new bitmap takes the control's size as it is now, before the layout lines
            // below resize the control.
            if(recalcularGrafico)
            {
                if(pantallaPlotOculta != null)
                {
                    pantallaPlotOculta.Dispose();
                }
                pantallaPlotOculta = new Bitmap(pantallaPlot.Width, pantallaPlot.Height);
            }

            //carga variables de distancias pts y tiempos:
            pantallaPlot.Left = (int)controlPorcMargenIzq * formulario.ClientSize.Width / 100;
            // The (int) cast binds to the percentage alone, so the percentage is truncated first
            // and the rest uses integer division. A top margin of 5.7% on a 600-pixel client area
            // gives 5 * 600 / 100 = 30 pixels. Every control_ and zonaGraf_ bound below follows
            // the same pattern.
            pantallaPlot.Top = (int)controlPorcMargenSup * formulario.ClientSize.Height / 100;
            tam1 = 100 - controlPorcMargenIzq - controlPorcMargenDer;
            pantallaPlot.Width = (int)tam1 * formulario.ClientSize.Width / 100;
            tam1 = 100 - controlPorcMargenSup - controlPorcMargenInf;
            pantallaPlot.Height = (int)tam1 * formulario.ClientSize.Height / 100;

            // control_xIzq, control_xDer, control_ySup and control_yInf give the control's
            // rectangle in form client coordinates. Every zonaGraf_ value computed next is an
            // offset inside the control, which is also the coordinate space of the bitmap.
            control_xIzq = (int)controlPorcMargenIzq * formulario.ClientSize.Width / 100;
            tam1 = 100 - controlPorcMargenIzq - controlPorcMargenDer;
            control_xDer = control_xIzq + ((int)tam1 * formulario.ClientSize.Width / 100);
            control_ySup = (int)controlPorcMargenSup * formulario.ClientSize.Height / 100;
            tam1 = 100 - controlPorcMargenSup - controlPorcMargenInf;
            control_yInf = control_ySup + ((int)tam1 * formulario.ClientSize.Height / 100);

            // The header strip and the panel-name strip are percentages of the control height.
            // With a 500-pixel control, 6% and 4% give zonaGraf_ySeparaEncabezDeNombrePaneles = 30
            // and zonaGraf_ySup = 50, so the group bands start 50 pixels below the control's top.
            tam1 = (control_yInf - control_ySup) * (int)zonaGraf_porcAltoEncabezado / 100;
            tam2 = (control_yInf - control_ySup) * (int)zonaGraf_porcAltoNombrePanel / 100;
            zonaGraf_ySeparaEncabezDeNombrePaneles = (int)tam1;
            zonaGraf_ySup = (int)tam1 + (int)tam2;
            // The plot zone's left edge is a percentage of the control width, measured from the
            // control's own left side rather than from the form.
            zonaGraf_xIzq = (control_xDer - control_xIzq) * (int)zonaGraf_porcMargenIzq / 100;
            tam1 = 100 - zonaGraf_porcMargenDer - zonaGraf_porcMargenIzq;
            zonaGraf_xDer = zonaGraf_xIzq + ((control_xDer - control_xIzq) * (int)tam1 / 100);

            // When the shifted axes are shown, the bottom margin grows by 7 points of height if
            // two or more samplings are visible and by 4 points otherwise. This leaves room for
            // the extra axis rows drawn under the main axis.
            if (!mostrarDesplazarTiemposDistancias)
            {
                zonaGraf_yInf = (control_yInf - control_ySup) - ((control_yInf - control_ySup) * (int)zonaGraf_porcMargenInf / 100);
            }
            else
            {
                if(cantMuestreosVisibles >= 2)
                {
                    zonaGraf_yInf = (control_yInf - control_ySup) - ((control_yInf - control_ySup) * (int)(zonaGraf_porcMargenInf + 7f) / 100);
                }
                else
                {
                    zonaGraf_yInf = (control_yInf - control_ySup) - ((control_yInf - control_ySup) * (int)(zonaGraf_porcMargenInf + 4f) / 100);
                }
            }

            // The axis is cut into about ten large segments of a normalized size, each split into
            // four small ones. If the view spans 10000 units and getSegmentoNormalizado(1000)
            // returns 1000, the small segment is 250 units and tam1 is 10. A 1000-pixel zone then
            // gets 100 pixels per large segment, 25 per small segment and 10 units per pixel.
            anchoZonaGraficable = zonaGraf_xDer - zonaGraf_xIzq;
            altoZonaGraficable = zonaGraf_yInf - zonaGraf_ySup;
            tiempoTotalMostrado = Math.Abs(tiempoDistanciaDerPantalla - tiempoDistanciaIzqPantalla);
            tiempoSegmentoGrande = getSegmentoNormalizado(tiempoTotalMostrado / 10);
            tiempoSegmentoChico = tiempoSegmentoGrande / 4;
            tam1 = tiempoTotalMostrado / tiempoSegmentoGrande;
            pixelesSegmentoGrande = (int)(anchoZonaGraficable / tam1);
            pixelesSegmentoChico = (int)(pixelesSegmentoGrande / 4);
            tiemposDistanciasPorPixel = tiempoSegmentoChico / pixelesSegmentoChico;
            // tam1 becomes 1% of the plot zone height and tam2 3% of it. From here on they are the
            // lengths of small and large ticks and the vertical offset of axis labels. A 400-pixel
            // zone gives 4 and 12 pixels.
            tam1 = altoZonaGraficable * (float)1.0 / (float)100;
            tam2 = tam1 * 3;
            float tiempo, tiempoTemporal;
            float tiempoInicioPantalla = tiempoDistanciaIzqPantalla;

            // The cursor pixels are computed only after the zone bounds and
            // tiemposDistanciasPorPixel have been set for this call, so they follow the new scale.
            xCursor1 = getPixeldeTiempoDistancia(tiempoDistanciaCursor1);
            xCursor2 = getPixeldeTiempoDistancia(tiempoDistanciaCursor2);

            // pantallaGr draws straight onto the control and is used for the overlays after the
            // bitmap is shown. pantallaOcultaGr draws into the bitmap. Both are disposed near the
            // end of the method.
            Graphics pantallaGr = pantallaPlot.CreateGraphics();
            Graphics pantallaOcultaGr = Graphics.FromImage(pantallaPlotOculta);

            if(recalcularGrafico)
            {
                // Clears the bitmap to the background colour. It then fits the muestreosCargados
                // control into the header above the plot zone: as wide as the zone, and 2% of the
                // control height shorter than the header.
                pantallaOcultaGr.Clear(colorFondo);
                muestreosCargados.Location = new Point(zonaGraf_xIzq, 0);
                muestreosCargados.Visible = true;
                muestreosCargados.Size = new Size((zonaGraf_xDer - zonaGraf_xIzq), zonaGraf_ySeparaEncabezDeNombrePaneles - (control_yInf - control_ySup) * 2 / 100);
                muestreosCargados.Show();

                // Frames the plot zone from the top of the control down to zonaGraf_yInf. The
                // header separator and the panel-name strip are drawn inside this frame.
                Pen pln = new Pen(colorLineasLimites, 1);

                //rectangulo principal
                pantallaOcultaGr.DrawLine(pln, zonaGraf_xIzq, 0, zonaGraf_xIzq, zonaGraf_yInf);
                pantallaOcultaGr.DrawLine(pln, zonaGraf_xDer, 0, zonaGraf_xDer, zonaGraf_yInf);
                pantallaOcultaGr.DrawLine(pln, zonaGraf_xIzq, 0, zonaGraf_xDer, 0);
                pantallaOcultaGr.DrawLine(pln, zonaGraf_xIzq, zonaGraf_yInf, zonaGraf_xDer, zonaGraf_yInf);

                //linea separadora del encabezado
                pantallaOcultaGr.DrawLine(pln, zonaGraf_xIzq, zonaGraf_ySeparaEncabezDeNombrePaneles, zonaGraf_xDer, zonaGraf_ySeparaEncabezDeNombrePaneles);

                //llena la caja de la seccion de nombres de paneles
                Pen plnNombresPaneles = new Pen(colorFondoNombrePaneles, 1);
                // The strip fill is inset by one pixel on every side, so the frame and the
                // separator lines stay visible.
                SolidBrush brHueco = new SolidBrush(colorFondoNombrePaneles);
                pantallaOcultaGr.FillRectangle(brHueco, new Rectangle(zonaGraf_xIzq + 1, zonaGraf_ySeparaEncabezDeNombrePaneles + 1, (zonaGraf_xDer - zonaGraf_xIzq - 2), zonaGraf_ySup - zonaGraf_ySeparaEncabezDeNombrePaneles - 1));

                //linea separadora de sección headers y section grupos
                pantallaOcultaGr.DrawLine(pln, zonaGraf_xIzq, zonaGraf_ySup, zonaGraf_xDer, zonaGraf_ySup);

                pantallaOcultaGr.SetClip(new Rectangle(zonaGraf_xIzq + 1, zonaGraf_ySeparaEncabezDeNombrePaneles + 1, (zonaGraf_xDer - zonaGraf_xIzq - 1), zonaGraf_ySup - zonaGraf_ySeparaEncabezDeNombrePaneles - 1));
                // SetClip replaces the previous clip. From here on, drawing on the bitmap is
                // limited to a control-sized rectangle offset by one pixel.
                pantallaOcultaGr.SetClip(new Rectangle(control_xIzq + 1, control_ySup + 1, control_xDer - control_xIzq, control_yInf - control_ySup));
            }

            float altoGrupoNominal;
            if(recalcularGrafico)
            {
                // Adds up the height percentages of every group but the last and gives the last
                // group whatever is left of 100, so the bands fill the zone. Groups of 30% and 30%
                // leave 40% for a third group.
                altoGrupoNominal = 0;
                for(int indGrupo = 0; indGrupo < Paneles[ panelActual ].getCantGruposRenderizables() - 1; indGrupo++)
                {
                    altoGrupoNominal = altoGrupoNominal + Paneles[ panelActual ].getGrupoRenderable(indGrupo).getPorcAltoGrupo();
                }

                //el ultimo grupo es por diferencia con 100%
                Paneles[ panelActual ].getGrupoRenderable(Paneles[ panelActual ].getCantGruposRenderizables() - 1).setPorcAltoGrupo(100 - altoGrupoNominal);
            }

            if(recalcularGrafico)
            {
                int altoGrafico, r, yArribaGrafico;

                //plotea lineas separadoras
                int cantGruposTotal = Paneles[ panelActual ].getCantGruposRenderizables();
                // Stacks the bands top to bottom from zonaGraf_ySup and stores each band's top and
                // bottom on its group for the later passes. Heights are truncated to whole pixels.
                // A 400-pixel zone starting at 50, split 30, 30 and 40, gives bands from 50 to
                // 170, 170 to 290 and 290 to 450.
                yArribaGrafico = zonaGraf_ySup;
                Pen plnSeparaGrupos = new Pen(Color.FromArgb(180, 180, 180), 3);
                for(r = 0; r < cantGruposTotal; r++)
                {
                    altoGrafico = (int)((Paneles[ panelActual ].getGrupoRenderable(r).getPorcAltoGrupo() * (zonaGraf_yInf - zonaGraf_ySup) / 100));

                    Paneles[ panelActual ].getGrupoRenderable(r).setyArriba(yArribaGrafico);
                    Paneles[ panelActual ].getGrupoRenderable(r).setyAbajo(yArribaGrafico + altoGrafico);
                    yArribaGrafico = yArribaGrafico + altoGrafico;

                    // A thick grey separator goes under every band except the last one, which ends
                    // on the frame's bottom line.
                    if(r < cantGruposTotal - 1)
                    {
                        pantallaOcultaGr.DrawLine(plnSeparaGrupos, zonaGraf_xIzq, yArribaGrafico, zonaGraf_xDer, yArribaGrafico);
                    }
                }
            }

            SizeF ancho;
            string txt;

            //plotear todos los nombres de los paneles
            if(recalcularGrafico)
            {
                // Lays out the panel names as a row of cells, from primerPanelMostrado rightwards.
                // The current panel's name is drawn in red, and each cell's bounds are recorded on
                // its panel.
                int cantPaneles = Paneles.Count();

                Font fntNombresPaneles = new Font("Tahoma", 8, FontStyle.Regular);
                SolidBrush sbrNombresPaneles = new SolidBrush(colorLetrasNombrePaneles);
                SolidBrush sbrNombresPanelesMarcado = new SolidBrush(Color.Red);

                int xActual = zonaGraf_xIzq;

                Pen plnParaSeparadoresNombresPaneles = new Pen(Color.Black, 1);

                //seccion de nombres de paneles
                mostrarFlechitasNombresPaneles = false;
                ultimoPanelMostrado = -1;
                for(fNombres = primerPanelMostrado; fNombres < cantPaneles; fNombres++)
                {
                    txt = "  " + Paneles[ fNombres ].getNombre() + "  ";
                    string txt2 = "**" + Paneles[ fNombres ].getNombre() + "**";
                    // The cell width is measured on the name wrapped in asterisks, while the text
                    // drawn is the name padded with two spaces on each side. The text is centred
                    // vertically in the strip.
                    ancho = pantallaOcultaGr.MeasureString(txt2, fntNombresPaneles);

                    Paneles[ fNombres ].setX1NombrePanel(xActual);

                    if(fNombres == panelActual)
                    {
                        pantallaOcultaGr.DrawString(txt, fntNombresPaneles, sbrNombresPanelesMarcado, new PointF(xActual, zonaGraf_ySeparaEncabezDeNombrePaneles + ((zonaGraf_ySup - zonaGraf_ySeparaEncabezDeNombrePaneles - ancho.Height) / 2)));
                    }
                    else
                    {
                        pantallaOcultaGr.DrawString(txt, fntNombresPaneles, sbrNombresPaneles, new PointF(xActual, zonaGraf_ySeparaEncabezDeNombrePaneles + ((zonaGraf_ySup - zonaGraf_ySeparaEncabezDeNombrePaneles - ancho.Height) / 2)));
                    }

                    xActual = xActual + (int)ancho.Width;
                    // The scroll arrows are needed when a cell ends past the right edge of the
                    // zone, or when the row starts after the first panel. Once one cell passes the
                    // edge, every later cell does too, so ultimoPanelMostrado keeps being
                    // overwritten and ends at the last index visited.
                    if(xActual > zonaGraf_xDer || primerPanelMostrado > 0)
                    {
                        mostrarFlechitasNombresPaneles = true;
                        ultimoPanelMostrado = fNombres;
                    }

                    Paneles[ fNombres ].setX2NombrePanel(xActual);

                    //limite entre nombre de panel y otro
                    pantallaOcultaGr.DrawLine(plnParaSeparadoresNombresPaneles, xActual, zonaGraf_ySeparaEncabezDeNombrePaneles, xActual, zonaGraf_ySup); //separador
                    Paneles[ fNombres ].setY1NombrePanel(zonaGraf_ySeparaEncabezDeNombrePaneles);
                    Paneles[ fNombres ].setY2NombrePanel(zonaGraf_ySup);
                }

                // When no overflow occurred, ultimoPanelMostrado becomes the last panel drawn. If
                // primerPanelMostrado is not below the panel count, the loop body never runs and
                // the value becomes primerPanelMostrado minus one.
                if(ultimoPanelMostrado == -1)
                {
                    ultimoPanelMostrado = fNombres - 1;
                }

                // The arrows take the right end of the strip. A box two arrow widths wide is
                // refilled with the strip colour, then the left arrow is drawn in its first half
                // and the right arrow in its second half.
                if(mostrarFlechitasNombresPaneles)
                {
                    //dibuja flechitas izq-der
                    string flechaIzq = Convert.ToChar('◄').ToString();
                    string flechaDer = Convert.ToChar('►').ToString();
                    SizeF dimFlecha = pantallaOcultaGr.MeasureString(flechaIzq, new Font("Arial", 8, FontStyle.Regular));

                    pantallaOcultaGr.FillRectangle(new SolidBrush(colorFondoNombrePaneles), new Rectangle(zonaGraf_xDer - 1 - (int)dimFlecha.Width * 2, zonaGraf_ySeparaEncabezDeNombrePaneles + 1, zonaGraf_xDer - (zonaGraf_xDer - 1 - (int)dimFlecha.Width * 2), zonaGraf_ySup - zonaGraf_ySeparaEncabezDeNombrePaneles - 1));

                    pantallaOcultaGr.DrawString(flechaIzq, new Font("Arial", 8, FontStyle.Regular), sbrNombresPaneles, new PointF(zonaGraf_xDer - 1 - (int)dimFlecha.Width * 2, zonaGraf_ySeparaEncabezDeNombrePaneles + ((zonaGraf_ySup - zonaGraf_ySeparaEncabezDeNombrePaneles - dimFlecha.Height) / 2)));
                    pantallaOcultaGr.DrawString(flechaDer, new Font("Arial", 8, FontStyle.Regular), sbrNombresPaneles, new PointF(zonaGraf_xDer - 1 - (int)dimFlecha.Width, zonaGraf_ySeparaEncabezDeNombrePaneles + ((zonaGraf_ySup - zonaGraf_ySeparaEncabezDeNombrePaneles - dimFlecha.Height) / 2)));

                    // The bounds of both arrows, each spanning the full strip height, go into the
                    // flechaIzq_ and flechaDer_ fields. They are written only when the arrows are
                    // shown, so otherwise they keep their earlier values.
                    flechaIzq_xi = zonaGraf_xDer - 1 - (int)dimFlecha.Width * 2;
                    flechaIzq_yarr = zonaGraf_ySeparaEncabezDeNombrePaneles;
                    flechaIzq_xd = zonaGraf_xDer - 1 - (int)dimFlecha.Width;
                    flechaIzq_yaba = zonaGraf_ySup;

                    flechaDer_xi = zonaGraf_xDer - 1 - (int)dimFlecha.Width;
                    flechaDer_yarr = zonaGraf_ySeparaEncabezDeNombrePaneles;
                    flechaDer_xd = zonaGraf_xDer - 1;
                    flechaDer_yaba = zonaGraf_ySup;
                }
            }

            //plotea tiempos o pts
            SizeF tam;
            // The unit caption goes to the left of the axis start, level with the axis labels, on
            // every call including partial ones. In two of the three cases the width is measured
            // with an extra '*', which pushes the caption a little further left of zonaGraf_xIzq.
            int porcLetras = 6;
            if(modoEjeX == MODO_EN_TIEMPOS)
            {
                if(baseDeTiempo == 1000L)
                {
                    tam = pantallaOcultaGr.MeasureString("(" + "hh:mm:ss" + ")" + Convert.ToChar('*'), new Font("Tahoma", 7, FontStyle.Regular));
                    pantallaOcultaGr.DrawString("(" + "hh:mm:ss" + ")", new Font("Tahoma", 7, FontStyle.Regular), new SolidBrush(Color.Black), zonaGraf_xIzq - tam.Width, zonaGraf_yInf + tam2);
                }
                else
                {
                    tam = pantallaOcultaGr.MeasureString("(" + "hh:mm:ss,ms" + ")", new Font("Tahoma", porcLetras, FontStyle.Regular));
                    pantallaOcultaGr.DrawString("(" + "hh:mm:ss,ms" + ")", new Font("Tahoma", porcLetras, FontStyle.Regular), new SolidBrush(Color.Black), zonaGraf_xIzq - tam.Width, zonaGraf_yInf + tam2);
                }
            }
            else
            {
                tam = pantallaOcultaGr.MeasureString("(" + "mts" + ")" + Convert.ToChar('*'), new Font("Tahoma", porcLetras + 1, FontStyle.Regular));
                pantallaOcultaGr.DrawString("(" + "mts" + ")", new Font("Tahoma", porcLetras + 1, FontStyle.Regular), new SolidBrush(Color.Black), zonaGraf_xIzq - tam.Width, zonaGraf_yInf + tam2);
            }

            //plotea tiempos o puntos debajo
            float xp;
            float xpDesplazado;
            int xp2Desplazado;

            if(recalcularGrafico)
            {
                // The position of the first tick comes from the left-edge value expressed in
                // pixels. With the left edge at 1000 units and 10 units per pixel, xp is 100. With
                // 25-pixel small segments, xp2 is 4 and recorrerDesde is 0, so the first tick sits
                // at zonaGraf_xIzq with counter n = 4.
                xp = tiempoInicioPantalla / tiemposDistanciasPorPixel;
                int xp2 = (int)(xp / pixelesSegmentoChico);
                int recorrerDesde = (int)xp - (xp2 * (int)pixelesSegmentoChico);

                float xPixel;
                int n;

                n = xp2;
                // Walks the axis one small segment at a time. Each tick gets a short mark of
                // length tam1. When guides are on, it also gets a light vertical guide, except at
                // the zone's left edge.
                for(xPixel = recorrerDesde + zonaGraf_xIzq; xPixel < zonaGraf_xDer; xPixel = xPixel + pixelesSegmentoChico) //xp=tiempos en milisegundos que caracteriza una divisiones del eje: tiempo o distancia
                {

                    //dibuja ticks chicos
                    if(n < 0)
                    {
                        // The int cast truncates toward zero, so n is negative only when the left
                        // edge lies at least one full small segment before zero. In that case the
                        // loop stops at once and no ticks are drawn.
                        break;
                    }
                    // Converts the tick's pixel back to axis units, counting from the left-edge
                    // pixel xp. In the example the first tick reads (100 + 0) * 10 = 1000, and the
                    // next large tick, 100 pixels further on, reads 2000.
                    tiempo = (xp + (xPixel - zonaGraf_xIzq)) * tiemposDistanciasPorPixel;

                    pantallaOcultaGr.DrawLine(new Pen(Color.Black, 1), (int)xPixel, zonaGraf_yInf, (int)xPixel, zonaGraf_yInf + tam1);
                    if(muestraGuiasVerticales)
                    {
                        if(xPixel != zonaGraf_xIzq)
                        {
                            pantallaOcultaGr.DrawLine(new Pen(Color.FromArgb(240, 240, 240), 1), (int)xPixel, zonaGraf_yInf - 1, (int)xPixel, zonaGraf_ySup + 1);
                        }
                    }

                    // Every tick whose counter is a multiple of 4 is a large tick, with a mark of
                    // length tam2 and a label. In time mode, herr.milisegs_a_tiempo formats the
                    // label when baseDeTiempo is 1000 and herr.microsegs_a_tiempo formats it for
                    // any other base. In distance mode the label is the raw number.
                    if(n % 4 == 0)
                    {
                        pantallaOcultaGr.DrawLine(new Pen(Color.Black, 1), (int)xPixel, zonaGraf_yInf, (int)xPixel, zonaGraf_yInf + tam2);

                        if(modoEjeX == MODO_EN_TIEMPOS)
                        {
                            if(baseDeTiempo == 1000L)
                            {
                                pantallaOcultaGr.DrawString(herr.milisegs_a_tiempo((long)tiempo), new Font("Tahoma", 6, FontStyle.Regular), new SolidBrush(Color.Black), xPixel, zonaGraf_yInf + tam2);
                            }
                            else
                            {
                                pantallaOcultaGr.DrawString(herr.microsegs_a_tiempo((long)tiempo), new Font("Tahoma", porcLetras, FontStyle.Regular), new SolidBrush(Color.Black), xPixel, zonaGraf_yInf + tam2);
                            }
                        }
                        else
                        {
                            pantallaOcultaGr.DrawString(tiempo.ToString(), new Font("Tahoma", porcLetras, FontStyle.Regular), new SolidBrush(Color.Black), xPixel, zonaGraf_yInf + tam2);
                        }
                    }
                    n++;
                }

                //dibuja muestreos muestreo1 ppal
                if(mostrarDesplazarTiemposDistancias)
                {
                    // Under the main axis, one extra axis row is drawn for the first visible
                    // sampling and a second for the second one. Each row is shifted by that
                    // sampling's getScrollX, so its ticks show positions on that sampling's own
                    // timeline.
                    float desplaz = 0;
                    float posicionYdesplazador = 0;
                    string textoDesplazamiento = "";
                    string textoDesplazamientoTiempoDistancia = "";
                    float xPixel2 = 0;

                    if(cantMuestreosVisibles >= 1)
                    {
                        // The first extra row sits two large-tick lengths below the main axis.
                        posicionYdesplazador = zonaGraf_yInf + tam2 * 2;

                        // The sampling's label and scroll value are drawn only when
                        // indiceArchivo1Desplazar points at a visible sampling. Otherwise desplaz
                        // stays 0 and the row repeats the main axis values. The label is 'P  ' for
                        // load order 0, and 'A' followed by the order number for any other order.
                        if(indiceArchivo1Desplazar != -1 && Muestreos[ indiceArchivo1Desplazar ].getVisible())
                        {
                            desplaz = Muestreos[ indiceArchivo1Desplazar ].getScrollX();

                            if(Muestreos[ indiceArchivo1Desplazar ].getOrdenCarga() == 0)
                            {
                                textoDesplazamiento = "P  ";
                            }
                            else
                            {
                                textoDesplazamiento = "A" + Muestreos[ indiceArchivo1Desplazar ].getOrdenCarga().ToString();
                            }

                            Font fuen = new Font("Tahoma", 6);
                            SizeF sizeText = pantallaOcultaGr.MeasureString(textoDesplazamiento + Convert.ToChar('*'), fuen);

                            // TextRenderer fills the label's background with the sampling's colour
                            // and writes the text in white, ending just left of the axis start.
                            // The scroll value is then drawn further to the left.
                            TextRenderer.DrawText(pantallaOcultaGr, textoDesplazamiento, fuen, new Point(zonaGraf_xIzq - (int)sizeText.Width, (int)posicionYdesplazador), Color.White, Muestreos[ indiceArchivo1Desplazar ].getColorMuestreo());

                            if(modoEjeX == MODO_EN_TIEMPOS)
                            {
                                Herramientas herr2 = new Herramientas();
                                if(baseDeTiempo == 1000L)
                                {
                                    // The scroll value is rounded to digitosDecimales, truncated
                                    // to a whole number of units, and then formatted by the same
                                    // formatter choice as the main axis labels.
                                    textoDesplazamientoTiempoDistancia = herr2.milisegs_a_tiempo((long)Math.Round(Muestreos[ indiceArchivo1Desplazar ].getScrollX(), digitosDecimales));
                                }
                                else
                                {
                                    textoDesplazamientoTiempoDistancia = herr2.microsegs_a_tiempo((long)Math.Round(Muestreos[ indiceArchivo1Desplazar ].getScrollX(), digitosDecimales));
                                }
                                herr2 = null;
                            }
                            else
                            {
                                textoDesplazamientoTiempoDistancia = Math.Round(Muestreos[ indiceArchivo1Desplazar ].getScrollX(), digitosDecimales).ToString();
                            }
                            SizeF tam3 = pantallaOcultaGr.MeasureString(textoDesplazamientoTiempoDistancia, fuen);
                            pantallaOcultaGr.DrawString(textoDesplazamientoTiempoDistancia, fuen, new SolidBrush(Color.Black), zonaGraf_xIzq - sizeText.Width - (int)tam3.Width, (int)posicionYdesplazador);
                        }

                        pantallaOcultaGr.DrawLine(new Pen(Color.Black, 1), zonaGraf_xIzq, posicionYdesplazador, zonaGraf_xDer, posicionYdesplazador);
                        // Same tick positioning as the main axis, but with the sampling's scroll
                        // added to the left edge. With the left edge at 1000, a scroll of 250 and
                        // 10 units per pixel, xpDesplazado is 125, xp2Desplazado is 5 and
                        // recorrerDesde is 0. The first tick reads 1250, and the first large tick
                        // comes three ticks later, reading 2000.
                        xpDesplazado = (tiempoInicioPantalla + desplaz) / tiemposDistanciasPorPixel;
                        xp2Desplazado = (int)(xpDesplazado / pixelesSegmentoChico);
                        recorrerDesde = (int)xpDesplazado - (xp2Desplazado * (int)pixelesSegmentoChico);
                        int n3 = xp2Desplazado;

                        for(xPixel2 = recorrerDesde + zonaGraf_xIzq; xPixel2 < zonaGraf_xDer; xPixel2 = xPixel2 + pixelesSegmentoChico) //xp=tiempos en milisegundos que caracteriza una divisiones del eje: tiempo o distancia
                        {

                            //dibuja ticks chicos
                            tiempo = (xpDesplazado + (xPixel2 - zonaGraf_xIzq)) * tiemposDistanciasPorPixel;

                            pantallaOcultaGr.DrawLine(new Pen(Color.Black, 1), (int)xPixel2, posicionYdesplazador, (int)xPixel2, posicionYdesplazador + tam1);

                            if(n3 % 4 == 0)
                            {
                                pantallaOcultaGr.DrawLine(new Pen(Color.Black, 1), (int)xPixel2, posicionYdesplazador, (int)xPixel2, posicionYdesplazador + tam2);

                                if(modoEjeX == MODO_EN_TIEMPOS)
                                {
                                    if(baseDeTiempo == 1000L)
                                    {
                                        pantallaOcultaGr.DrawString(herr.milisegs_a_tiempo((long)tiempo), new Font("Tahoma", 6, FontStyle.Regular), new SolidBrush(Color.Black), xPixel2, posicionYdesplazador + tam2);
                                    }
                                    else
                                    {
                                        pantallaOcultaGr.DrawString(herr.microsegs_a_tiempo((long)tiempo), new Font("Tahoma", porcLetras, FontStyle.Regular), new SolidBrush(Color.Black), xPixel2, posicionYdesplazador + tam2);
                                    }
                                }
                                else
                                {
                                    pantallaOcultaGr.DrawString(tiempo.ToString(), new Font("Tahoma", porcLetras, FontStyle.Regular), new SolidBrush(Color.Black), xPixel2, posicionYdesplazador + tam2);
                                }
                            }
                            n3++;
                        }
                    }
                    //dibuja muestreos muestreo2 ppal
                    if(cantMuestreosVisibles >= 2)
                    {
                        // The second extra row sits tam2 * 3.75 below the main axis, under the
                        // first row.
                        posicionYdesplazador = zonaGraf_yInf + tam2 * (float)2.5 * 1.5f;
                        float desplaz2 = 0;
                        if(indiceArchivo2Desplazar != -1 && Muestreos[ indiceArchivo2Desplazar ].getVisible())
                        {
                            desplaz2 = Muestreos[ indiceArchivo2Desplazar ].getScrollX();

                            if(Muestreos[ indiceArchivo2Desplazar ].getOrdenCarga() == 0)
                            {
                                textoDesplazamiento = "P  ";
                            }
                            else
                            {
                                textoDesplazamiento = "A" + Muestreos[ indiceArchivo2Desplazar ].getOrdenCarga().ToString();
                            }

                            Font fuen = new Font("Tahoma", 6);
                            SizeF sizeText = pantallaOcultaGr.MeasureString(textoDesplazamiento + Convert.ToChar('*'), fuen);

                            TextRenderer.DrawText(pantallaOcultaGr, textoDesplazamiento, fuen, new Point(zonaGraf_xIzq - (int)sizeText.Width, (int)posicionYdesplazador), Color.White, Muestreos[ indiceArchivo2Desplazar ].getColorMuestreo());

                            // In this row the scroll value is printed as the rounded number in
                            // both axis modes, without the time formatting used in the first row.
                            textoDesplazamientoTiempoDistancia = Math.Round(Muestreos[ indiceArchivo2Desplazar ].getScrollX(), digitosDecimales).ToString();
                            SizeF tam3 = pantallaOcultaGr.MeasureString(textoDesplazamientoTiempoDistancia, fuen);
                            pantallaOcultaGr.DrawString(textoDesplazamientoTiempoDistancia, fuen, new SolidBrush(Color.Black), zonaGraf_xIzq - sizeText.Width - (int)tam3.Width, (int)posicionYdesplazador);
                        }

                        pantallaOcultaGr.DrawLine(new Pen(Color.Black, 1), zonaGraf_xIzq, posicionYdesplazador, zonaGraf_xDer, posicionYdesplazador);
                        xpDesplazado = (tiempoInicioPantalla + desplaz2) / tiemposDistanciasPorPixel;
                        xp2Desplazado = (int)(xpDesplazado / pixelesSegmentoChico);
                        recorrerDesde = (int)xpDesplazado - (xp2Desplazado * (int)pixelesSegmentoChico);
                        int n4 = xp2Desplazado;

                        for(xPixel = recorrerDesde + zonaGraf_xIzq; xPixel < zonaGraf_xDer; xPixel = xPixel + pixelesSegmentoChico) //xp=tiempos en milisegundos que caracteriza una divisiones del eje: tiempo o distancia
                        {

                            //dibuja ticks chicos
                            tiempo = (xpDesplazado + (xPixel - zonaGraf_xIzq)) * tiemposDistanciasPorPixel;

                            pantallaOcultaGr.DrawLine(new Pen(Color.Black, 1), (int)xPixel, posicionYdesplazador, (int)xPixel, posicionYdesplazador + tam1);

                            if(n4 % 4 == 0)
                            {
                                pantallaOcultaGr.DrawLine(new Pen(Color.Black, 1), (int)xPixel, posicionYdesplazador, (int)xPixel, posicionYdesplazador + tam2);

                                if(modoEjeX == MODO_EN_TIEMPOS)
                                {
                                    if(baseDeTiempo == 1000L)
                                    {
                                        pantallaOcultaGr.DrawString(herr.milisegs_a_tiempo((long)tiempo), new Font("Tahoma", 6, FontStyle.Regular), new SolidBrush(Color.Black), xPixel, posicionYdesplazador + tam2);
                                    }
                                    else
                                    {
                                        pantallaOcultaGr.DrawString(herr.microsegs_a_tiempo((long)tiempo), new Font("Tahoma", porcLetras, FontStyle.Regular), new SolidBrush(Color.Black), xPixel, posicionYdesplazador + tam2);
                                    }
                                }
                                else
                                {
                                    pantallaOcultaGr.DrawString(tiempo.ToString(), new Font("Tahoma", porcLetras, FontStyle.Regular), new SolidBrush(Color.Black), xPixel, posicionYdesplazador + tam2);
                                }
                            }
                            n4++;
                        }
                    }
                }

                //escala vertical de cada grupo
                for(ind = 0; ind < Paneles[ panelActual ].getCantGruposRenderizables(); ind++)
                {
                    // Draws a tick scale left of each band, based on the group's minimum and
                    // maximum.
                    float minimoGrupoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMinimoGrupo();
                    float maximoGrupoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMaximoGrupo();
                    float escalaActual = maximoGrupoActual - minimoGrupoActual;

                    float yArribaActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyArriba();
                    float yAbajoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyAbajo();
                    float altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    // The band margins are percentages of the whole plot zone height, not of the
                    // band. altoGrupoActual becomes the band height left between the margins,
                    // which is the span mapped from the group's minimum to its maximum.
                    float margenInferior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenInf()) / 100f;
                    float margenSuperior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenSup()) / 100f;
                    altoGrupoActual = Math.Abs(yAbajoActual - margenInferior - (yArribaActual + margenSuperior));

                    // A group whose range still holds +9999999 and -9999999 gets no scale.
                    if(minimoGrupoActual != +9999999 && maximoGrupoActual != -9999999)
                    {
                        // A flat range is widened by 0.5 on each side so the divisions by
                        // escalaActual below have a non-zero divisor. A constant 3 becomes the
                        // range 2.5 to 3.5.
                        if(escalaActual == 0)
                        {
                            minimoGrupoActual = minimoGrupoActual - 0.5f;
                            maximoGrupoActual = maximoGrupoActual + 0.5f;
                            escalaActual = maximoGrupoActual - minimoGrupoActual;
                        }

                        // The tick step is the value covered by 1% of the zone height, normalized
                        // by getSegmentoNormalizado. If that returns -1, the raw step is used. A
                        // 400-pixel zone, a 200-pixel band and a range of 0 to 100 give 4 pixels
                        // per 1%, 0.5 units per pixel and a raw step of 2.
                        float unPorcientoAlto = 1f * (zonaGraf_yInf - zonaGraf_ySup) / 100f;
                        float valoresPorPixel = escalaActual / altoGrupoActual;
                        float valorSegmento = unPorcientoAlto * valoresPorPixel;
                        float segmentoEscala = getSegmentoNormalizado(valorSegmento);
                        if(segmentoEscala == -1)
                        {
                            segmentoEscala = valorSegmento;
                        }

                        int contadorTicks = 0;
                        // The first tick is the step multiple found by truncating minimum / step
                        // toward zero. Ticks then climb until one would lie above the band's top
                        // margin. Each tick's y maps its value to pixels, with the minimum at the
                        // bottom margin.
                        int indiceTick = (int)(minimoGrupoActual / segmentoEscala);
                        float valorTick = indiceTick * segmentoEscala;
                        float yTick = yAbajoActual - margenInferior - ((valorTick - minimoGrupoActual) * altoGrupoActual / escalaActual);
                        while(yTick > yArribaActual + margenSuperior)
                        {
                            valorTick = indiceTick * segmentoEscala;
                            yTick = yAbajoActual - margenInferior - ((valorTick - minimoGrupoActual) * altoGrupoActual / escalaActual);
                            pantallaOcultaGr.DrawLine(new Pen(Color.Black, 1), zonaGraf_xIzq - tam1, yTick, zonaGraf_xIzq, yTick);
                            contadorTicks++;
                            // Every fourth tick drawn, counted from the first, gets a
                            // double-length mark, an optional horizontal guide and a label. With
                            // minimum 0 and step 2, the labels read 6, 14, 22 and so on.
                            if(contadorTicks == 4)
                            {
                                contadorTicks = 0;
                                pantallaOcultaGr.DrawLine(new Pen(Color.Black, 1), zonaGraf_xIzq - tam1 * 2, yTick, zonaGraf_xIzq, yTick);
                                if(muestraGuiasHorizontales)
                                {
                                    pantallaOcultaGr.DrawLine(new Pen(Color.FromArgb(240, 240, 240), 1), zonaGraf_xIzq + 1, yTick, zonaGraf_xDer - 1, yTick);
                                }

                                // Delta-T groups always show 3 decimals and other groups show
                                // digitosDecimales. The invariant culture keeps '.' as the decimal
                                // separator whatever the system locale is.
                                int decimalesEscala = Paneles[ panelActual ].esIndiceDeltaT(ind) ? 3 : digitosDecimales;
                                string textoEscala = Math.Round(valorTick, decimalesEscala).ToString("F" + decimalesEscala.ToString(), CultureInfo.InvariantCulture);
                                SizeF tamEscala = pantallaOcultaGr.MeasureString(textoEscala, new Font("Tahoma", 7, FontStyle.Regular));
                                pantallaOcultaGr.DrawString(textoEscala, new Font("Tahoma", 7, FontStyle.Regular), new SolidBrush(Color.Black), zonaGraf_xIzq - tam1 * 2 - tamEscala.Width, yTick - 5);
                            }
                            indiceTick++;
                        }

                        //eje cero del grupo
                        if(Paneles[ panelActual ].getGrupoRenderable(ind).getResaltaEjeCero() || (minimoGrupoActual <= 0 && maximoGrupoActual >= 0 && escalaActual > 0))
                        {
                            // The zero line is drawn when the group asks for it or when its range
                            // crosses zero. It is drawn only if zero lies inside the band or at
                            // most 2 pixels outside it. yCero uses the widened range, so a flat
                            // range at 0, now -0.5 to 0.5, puts the line in the middle of the
                            // band.
                            float yCero = yAbajoActual - margenInferior - ((0 - minimoGrupoActual) * altoGrupoActual / escalaActual);
                            if(yCero >= yArribaActual + margenSuperior - 2 && yCero <= yAbajoActual - margenInferior + 2)
                            {
                                // A highlighted zero line takes the group's colour and thickness.
                                // Otherwise it is a 1-pixel grey line.
                                int grosorEjeCero = Paneles[ panelActual ].getGrupoRenderable(ind).getResaltaEjeCero() ? Paneles[ panelActual ].getGrupoRenderable(ind).getGrosorEjeCero() : 1;
                                Color colorEjeCero = Paneles[ panelActual ].getGrupoRenderable(ind).getResaltaEjeCero() ? Paneles[ panelActual ].getGrupoRenderable(ind).getColorEjeCero() : Color.FromArgb(128, 128, 128);
                                // Antialiasing is switched off around this one line so it lands on
                                // a whole pixel row. The previous mode is restored right
                                // afterwards.
                                SmoothingMode suavizadoPrevio = pantallaOcultaGr.SmoothingMode;
                                pantallaOcultaGr.SmoothingMode = SmoothingMode.None;
                                pantallaOcultaGr.DrawLine(new Pen(colorEjeCero, grosorEjeCero), zonaGraf_xIzq + 1, (int)Math.Round(yCero), zonaGraf_xDer - 1, (int)Math.Round(yCero));
                                pantallaOcultaGr.SmoothingMode = suavizadoPrevio;
                            }
                        }
                    }
                }
            }

            // Restores the control-sized clip. This also runs on partial calls, before the filter
            // labels are measured.
            pantallaOcultaGr.SetClip(new Rectangle(control_xIzq + 1, control_ySup + 1, control_xDer - control_xIzq, control_yInf - control_ySup));

            //lista de filtros de cada grupo y ancho maximo de sus nombres
            strXmaximo = -1;
            // For each group, lists its filter names downwards from the top of the band and tracks
            // the widest one. The width is needed on every call because the cursor readouts start
            // to the right of it, but the labels themselves are painted only on a full redraw.
            for(ind = 0; ind < Paneles[ panelActual ].getCantGruposRenderizables(); ind++)
            {
                float yArribaActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyArriba();
                float yAbajoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyAbajo();
                float altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                // The left gap is 0.5% of the zone width and the top gap is 0.35% of the band
                // height, so an 800-pixel zone gets a 4-pixel gap. When there are no groups,
                // margenIzqFiltros stays 0 for xInicioLecturas.
                margenIzqFiltros = anchoZonaGraficable * 0.5f / 100;
                margenSupFiltros = altoGrupoActual * 0.35f / 100;

                int yFiltro = (int)yArribaActual + (int)margenSupFiltros;
                for(int fpla = 0; fpla < Paneles[ panelActual ].getGrupoRenderable(ind).getCantFiltros(); fpla++)
                {
                    // When the group has channels, the unit of its first channel is added in
                    // parentheses to every filter name, so all labels in a group show the same
                    // unit.
                    string texto = Paneles[ panelActual ].getGrupoRenderable(ind).getFiltro(fpla);
                    if(Paneles[ panelActual ].getGrupoRenderable(ind).getCantCanalesVisualizados() > 0)
                    {
                        texto = texto + " (" + Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(0).getUnidad() + ")";
                    }
                    SizeF tamFiltro = pantallaOcultaGr.MeasureString(texto, new Font("Tahoma", 7, FontStyle.Regular));
                    // Each label gets a light grey band across the whole zone, then red text on
                    // top.
                    if(recalcularGrafico)
                    {
                        pantallaOcultaGr.FillRectangle(new SolidBrush(Color.FromArgb(240, 240, 240)), new Rectangle(zonaGraf_xIzq + 1, yFiltro, (int)anchoZonaGraficable - 2, (int)tamFiltro.Height));
                        pantallaOcultaGr.DrawString(texto, new Font("Tahoma", 7, FontStyle.Regular), new SolidBrush(Color.Red), zonaGraf_xIzq + margenIzqFiltros, yFiltro);
                    }
                    // strXmaximo keeps the largest left gap plus label width. It starts at -1 and
                    // stays there when no group has filters.
                    if(margenIzqFiltros + tamFiltro.Width > strXmaximo)
                    {
                        strXmaximo = (int)margenIzqFiltros + (int)tamFiltro.Width;
                    }
                    yFiltro = yFiltro + (int)tamFiltro.Height;
                }
            }
            // xInicioLecturas is the x where the per-channel cursor readouts start, just to the right
            // of the widest filter label.
            xInicioLecturas = zonaGraf_xIzq + (int)margenIzqFiltros + strXmaximo;

            // Draws each group's marks as horizontal lines in their own colours, using the same
            // value-to-pixel mapping as the scale.
            if(recalcularGrafico)
            {
                //grafica las marcas de cada grupo..
                for(ind = 0; ind < Paneles[ panelActual ].getCantGruposRenderizables(); ind++)
                {
                    float minimoGrupoActual, yMovible;
                    float valor;

                    minimoGrupoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMinimoGrupo();
                    float escalaActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMaximoGrupo() - minimoGrupoActual;

                    float yArribaActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyArriba();
                    float yAbajoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyAbajo();
                    float altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    float margenInferior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenInf()) / 100f;
                    float margenSuperior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenSup()) / 100f;
                    yArribaActual = (yArribaActual + margenSuperior);
                    yAbajoActual = (yAbajoActual - margenInferior);
                    altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    for(int fm = 0; fm < Paneles[ panelActual ].getGrupoRenderable(ind).getCantMarcas(); fm++)
                    {
                        valor = Paneles[ panelActual ].getGrupoRenderable(ind).getMarca(fm).getValor();
                        Color cMarca = Paneles[ panelActual ].getGrupoRenderable(ind).getMarca(fm).getColor();
                        // Suppose the band between its margins runs from y 60 to 260, the range is
                        // 0 to 100 and the mark is at 25. The line then falls at 260 - 25 * 200 /
                        // 100 = 210.
                        yMovible = yAbajoActual - (((valor - minimoGrupoActual) * altoGrupoActual) / escalaActual);
                        pantallaOcultaGr.DrawLine(new Pen(cMarca, 1), zonaGraf_xIzq + 1, yMovible, zonaGraf_xDer - 1, yMovible);
                    }
                }
            }

            if(recalcularGrafico)
            {
                // Plots each group's channels. A channel's samples are reduced to one value per
                // screen pixel, and gaps are filled according to the channel's interpolation. The
                // pixel values are stored on the channel for the cursor code, and the result is
                // drawn as a polyline.
                for(ind = 0; ind < Paneles[ panelActual ].getCantGruposRenderizables(); ind++)
                {
                    float minimoGrupoActual;

                    minimoGrupoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMinimoGrupo();
                    float maximoGrupoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMaximoGrupo();
                    float escalaActual = maximoGrupoActual - minimoGrupoActual;

                    float yArribaActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyArriba();
                    float yAbajoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyAbajo();
                    float altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    float margenInferior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenInf()) / 100f;
                    float margenSuperior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenSup()) / 100f;
                    yArribaActual = (yArribaActual + margenSuperior);
                    yAbajoActual = (yAbajoActual - margenInferior);
                    altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    //resetear los valores de los canalesa visualizar
                    Paneles[ panelActual ].getGrupoRenderable(ind).limpiaValoresYdeCanalesVisualizados();
                    // Clips drawing to the band between its margins, plus 3 pixels above and
                    // below, so curves leaving the range are cut off close to the band.
                    pantallaOcultaGr.SetClip(new Rectangle(zonaGraf_xIzq, (int)yArribaActual - 3, (zonaGraf_xDer - zonaGraf_xIzq), (int)(yAbajoActual - yArribaActual + 6)));

                    //indices de los canales a plotear ordenados por mostrar primero el canal seleccionado 
                    int[] indicesCanales;
                    // Builds the drawing order so that the channel at getIndiceCanalGraficarEncima
                    // is drawn last and ends up on top. With four channels and index 1, the order
                    // is 0, 2, 3, 1.
                    int cantCanalesGrupo = Paneles[ panelActual ].getGrupoRenderable(ind).getCantCanalesVisualizados();
                    indicesCanales = new int[cantCanalesGrupo];

                    // An index beyond the channel count is reset to 0 on the group itself before
                    // the order is built.
                    if(Paneles[ panelActual ].getGrupoRenderable(ind).getIndiceCanalGraficarEncima() > cantCanalesGrupo - 1)
                    {
                        Paneles[ panelActual ].getGrupoRenderable(ind).setIndiceCanalGraficarEncima(0);
                    }

                    int cantidadCanalesAlFinal = 0;
                    for(int irecor = 0; irecor < cantCanalesGrupo; irecor++)
                    {
                        if(irecor != Paneles[ panelActual ].getGrupoRenderable(ind).getIndiceCanalGraficarEncima())
                        {
                            indicesCanales[ cantidadCanalesAlFinal ] = irecor;
                            cantidadCanalesAlFinal++;
                        }
                    }

                    // An empty group leaves the array empty, and the plotting loop below does
                    // nothing.
                    if(cantCanalesGrupo > 0)
                    {
                        indicesCanales[ cantCanalesGrupo - 1 ] = Paneles[ panelActual ].getGrupoRenderable(ind).getIndiceCanalGraficarEncima();
                    }

                    //ploteando por orden
                    for(int irecor = 0; irecor < Paneles[ panelActual ].getGrupoRenderable(ind).getCantCanalesVisualizados(); irecor++)
                    {
                        // In time mode a channel only has to be visible. In distance mode it must
                        // also carry distance data.
                        int indiceCanalActual = indicesCanales[ irecor ];

                        //si el canal está visible ok, si no no hace nada
                        if((modoEjeX == MODO_EN_TIEMPOS && Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getVisibleCanal()) ||
                            (modoEjeX == MODO_EN_DISTANCIAS && Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getVisibleCanal() && Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTieneDistancias()))
                        {
                            // desplazamiento is the channel's own scroll. It is added to the
                            // screen edges when samples are looked up, so a scrolled channel shows
                            // a different stretch of its data under the same axis.
                            float desplazamiento = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getScrollX();
                            float CantMuest = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getCantMuestras();
                            int muestrasPorSeg = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getMuestrasPorSeg();
                            float ultimoTiempo;
                            if(modoEjeX == MODO_EN_TIEMPOS)
                            {
                                ultimoTiempo = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo((int)CantMuest - 1);
                            }
                            else
                            {
                                ultimoTiempo = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia((int)CantMuest - 1);
                            }

                            // A last time or distance of zero is treated as unfilled space at the
                            // end. The scan walks back over the zeros and shrinks CantMuest. For
                            // 10 samples whose last three are zero, CantMuest becomes 7 and
                            // ultimoTiempo becomes sample 6's value.
                            if(ultimoTiempo == 0 && CantMuest > 1)
                            {
                                //busca hacia atras hasta q encuentre un tiempo distinto de cero
                                long c = (int)CantMuest - 1, c2 = 0;

                                if(modoEjeX == MODO_EN_TIEMPOS)
                                {
                                    for(; (c >= 0) && (Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo((int)c) == 0); c--, c2++) { }
                                }
                                else
                                {
                                    for(; (c >= 0) && (Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia((int)c) == 0); c--, c2++) { }
                                }

                                CantMuest = CantMuest - c2;

                                if(modoEjeX == MODO_EN_TIEMPOS)
                                {
                                    ultimoTiempo = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo((int)CantMuest - 1);
                                }
                                else
                                {
                                    ultimoTiempo = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia((int)CantMuest - 1);
                                }
                            }

                            // A channel whose data ends before the shifted left edge draws
                            // nothing.
                            if(tiempoDistanciaIzqPantalla + desplazamiento <= ultimoTiempo)
                            {
                                int indice, muestrasYpixelesDeLaPantalla;
                                // pixelInicioPantalla is the shifted left edge expressed as an
                                // absolute pixel count. Sample pixels are taken relative to it, so
                                // relative pixel 0 lands on zonaGraf_xIzq.
                                int pixelInicioPantalla = (int)((tiempoDistanciaIzqPantalla + desplazamiento) / tiemposDistanciasPorPixel);

                                if(modoEjeX == MODO_EN_TIEMPOS)
                                {
                                    muestrasYpixelesDeLaPantalla = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getMuestrasPorSeg();
                                    // In time mode the start index is first estimated from the
                                    // sample rate. A shifted left edge of 2000, 100 samples per
                                    // second and baseDeTiempo 1000 give index 200. The int cast
                                    // applies to the time only, and the scan that follows only
                                    // moves forward from this estimate.
                                    indiceMuestraDesde = (int)(tiempoDistanciaIzqPantalla + desplazamiento) * muestrasYpixelesDeLaPantalla / (int)baseDeTiempo;
                                    float tiempoTemporal2 = getTiempoDistanciaDePixel(zonaGraf_xDer);
                                    indiceMuestraHasta = (int)tiempoTemporal2 * muestrasYpixelesDeLaPantalla / (int)baseDeTiempo;
                                    if(indiceMuestraDesde < 0)
                                    {
                                        indiceMuestraDesde = 0;
                                    }
                                    if(indiceMuestraHasta < 0)
                                    {
                                        indiceMuestraHasta = 0;
                                    }

                                    // The forward scans settle indiceMuestraDesde on the first
                                    // sample at or after the shifted left edge. They settle
                                    // indiceMuestraHasta on the first sample at or after the
                                    // shifted right edge, or on CantMuest when there is none. The
                                    // estimated end index computed above is replaced by this scan.
                                    for(indice = indiceMuestraDesde; (indice < CantMuest) && (Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo(indice) < tiempoDistanciaIzqPantalla + desplazamiento); indice++) { }

                                    indiceMuestraDesde = indice;
                                    for(indice = indiceMuestraDesde; (indice < CantMuest) && (Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo(indice) < tiempoDistanciaDerPantalla + desplazamiento); indice++) { }
                                    indiceMuestraHasta = indice;
                                }
                                else
                                {
                                    // Distance mode has no rate-based estimate, so both scans
                                    // start from sample 0.
                                    indiceMuestraDesde = 0;
                                    for(indice = indiceMuestraDesde; (indice < CantMuest) && (Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia(indice) < tiempoDistanciaIzqPantalla + desplazamiento); indice++) { }
                                    indiceMuestraDesde = indice;

                                    indiceMuestraHasta = indiceMuestraDesde;
                                    for(indice = indiceMuestraDesde; (indice < CantMuest) && (Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia(indice) < tiempoDistanciaDerPantalla + desplazamiento); indice++) { }
                                    indiceMuestraHasta = indice;
                                }

                                if(indiceMuestraDesde < 0)
                                {
                                    indiceMuestraDesde = 0;
                                }
                                if(indiceMuestraHasta < 0)
                                {
                                    indiceMuestraHasta = 0;
                                }

                                //agregado de margenes izq y der para los valores de tiempos y distancias
                                if(indiceMuestraDesde > 0)
                                {
                                    // One extra sample is taken on the left and five on the right
                                    // so the curve runs past both edges. The end index is then
                                    // clamped to the last counted sample.
                                    indiceMuestraDesde = indiceMuestraDesde - 1;
                                }

                                indiceMuestraHasta = indiceMuestraHasta + 5;
                                if(indiceMuestraHasta > CantMuest - 1)
                                {
                                    indiceMuestraHasta = (int)CantMuest - 1;
                                }

                                //bordes de las muestras a mostrar
                                if(modoEjeX == MODO_EN_TIEMPOS)
                                {
                                    // The pixel span comes from the time or distance of the first
                                    // and last selected samples. If the last one reads zero, a
                                    // scan steps back to the nearest non-zero entry, stopping at
                                    // index 0.
                                    tiempoTemporal = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo(indiceMuestraDesde);
                                    if(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo(indiceMuestraHasta) == 0)
                                    {
                                        int escaneador = indiceMuestraHasta;
                                        for(; Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo(escaneador) == 0 && escaneador > 0; escaneador--) { }
                                        tiempo = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo(escaneador);
                                    }
                                    else
                                    {
                                        tiempo = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo(indiceMuestraHasta);
                                    }
                                }
                                else
                                {
                                    tiempoTemporal = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia(indiceMuestraDesde);
                                    if(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia(indiceMuestraHasta) == 0)
                                    {
                                        int escaneador = indiceMuestraHasta;
                                        for(; Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia(escaneador) == 0 && escaneador > 0; escaneador--) { }
                                        tiempo = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia(escaneador);
                                    }
                                    else
                                    {
                                        tiempo = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia(indiceMuestraHasta);
                                    }
                                }
                                // Both ends become pixels relative to the shifted left edge. When
                                // the extra left sample lies before the edge, the first end is 0
                                // or negative.
                                int indicePixelPantallaDesde = (int)(tiempoTemporal / tiemposDistanciasPorPixel) - pixelInicioPantalla;
                                int indicePixelPantallaHasta = (int)(tiempo / tiemposDistanciasPorPixel) - pixelInicioPantalla;

                                //array donde se van a volcar los puntos finales para ploteo de lineas
                                float cantTotalPixeles = Math.Abs(indicePixelPantallaHasta - indicePixelPantallaDesde + 1);
                                // Holds one PixelPantalla per pixel in the span. With ends at
                                // pixels -1 and 798 the array has 800 entries, and entry k stands
                                // for relative pixel k - 1.
                                PixelPantalla[] pixelesPantalla = new PixelPantalla[(int)cantTotalPixeles];
                                for(int fpixel = 0; fpixel < cantTotalPixeles; fpixel++)
                                {
                                    pixelesPantalla[ fpixel ] = new PixelPantalla();
                                }

                                // MedidoMin, MedidoMax and MedidoMed collect the minimum, maximum
                                // and mean of the chosen pixel values. They are stored on the
                                // channel for the readouts shown later.
                                float MedidoMin = +9999999;
                                float MedidoMax = -9999999;
                                float MedidoMed = 0;
                                float sumaMedidos = 0;
                                float cantidadMuestras = (indiceMuestraHasta - indiceMuestraDesde + 1);
                                float ValorActual = -1;

                                int pixelActual, cortar;

                                // Each selected sample updates the bucket of the pixel it falls
                                // on. A negative time or distance counts as absolute pixel 0
                                // before being made relative.
                                for(int fm = indiceMuestraDesde; fm <= indiceMuestraHasta; fm++)
                                {
                                    if(modoEjeX == MODO_EN_TIEMPOS)
                                    {
                                        if(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo(fm) < 0)
                                        {
                                            pixelActual = 0;
                                        }
                                        else
                                        {
                                            pixelActual = (int)(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo(fm) / tiemposDistanciasPorPixel);
                                        }
                                        ValorActual = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getTiempo(fm);
                                    }
                                    else
                                    {
                                        if(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia(fm) < 0)
                                        {
                                            pixelActual = 0;
                                        }
                                        else
                                        {
                                            pixelActual = (int)(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia(fm) / tiemposDistanciasPorPixel);
                                        }
                                        ValorActual = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getDistancia(fm);
                                    }
                                    pixelActual = pixelActual - pixelInicioPantalla;

                                    // A sample whose pixel falls outside the array changes neither
                                    // the buckets nor the visible statistics.
                                    if((pixelActual - indicePixelPantallaDesde) >= 0 && (pixelActual - indicePixelPantallaDesde) <= cantTotalPixeles - 1)
                                    {
                                        // Each bucket keeps its lowest and highest sample, plus
                                        // their y positions, using the same value-to-pixel mapping
                                        // as the scale.
                                        if(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getMuestra(fm) < pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorMinimoElegido())
                                        {
                                            pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].setValorMinimoElegido(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getMuestra(fm));
                                            pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].setyValorMinimoElegido(yAbajoActual - ((Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getMuestra(fm) - minimoGrupoActual) * altoGrupoActual / escalaActual));
                                        }
                                        if(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getMuestra(fm) > pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorMaximoElegido())
                                        {
                                            pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].setValorMaximoElegido(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getMuestra(fm));
                                            pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].setyValorMaximoElegido(yAbajoActual - ((Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getMuestra(fm) - minimoGrupoActual) * altoGrupoActual / escalaActual));
                                        }

                                        // A pixel's chosen value is whichever of its extremes lies
                                        // nearer its own group bound, with the maximum winning a
                                        // tie. In a 0 to 100 group, a bucket holding 10 and 60
                                        // keeps 10, because 10 is 10 away from the minimum while
                                        // 60 is 40 away from the maximum.
                                        float distanciaAMax = Math.Abs(pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorMaximoElegido() - maximoGrupoActual);
                                        float distanciaAMin = Math.Abs(pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorMinimoElegido() - minimoGrupoActual);

                                        if(distanciaAMax <= distanciaAMin)
                                        {
                                            pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].setValorElegido(pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorMaximoElegido());
                                            pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].setyValorElegido(yAbajoActual - ((pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorElegido() - minimoGrupoActual) * altoGrupoActual / escalaActual));
                                        }
                                        else
                                        {
                                            pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].setValorElegido(pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorMinimoElegido());
                                            pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].setyValorElegido(yAbajoActual - ((pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorElegido() - minimoGrupoActual) * altoGrupoActual / escalaActual));
                                        }

                                        // The channel's visible minimum and maximum, and the time
                                        // or distance of the sample that set them, are updated
                                        // whenever a chosen value goes beyond them.
                                        if(pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorElegido() < MedidoMin)
                                        {
                                            MedidoMin = pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorElegido();
                                            Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).setTiempoDistanciaMinimoVisible(ValorActual);
                                        }
                                        if(pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorElegido() > MedidoMax)
                                        {
                                            MedidoMax = pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorElegido();
                                            Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).setTiempoDistanciaMaximoVisible(ValorActual);
                                        }

                                        sumaMedidos = sumaMedidos + pixelesPantalla[ pixelActual - indicePixelPantallaDesde ].getValorElegido();

                                        // The sum adds the bucket's chosen value once per in-range
                                        // sample, and the mean divides it by the number of
                                        // selected samples. A pixel holding many samples therefore
                                        // weighs more. The three statistics are written to the
                                        // channel after every in-range sample.
                                        if(cantidadMuestras != 0)
                                        {
                                            MedidoMed = sumaMedidos / cantidadMuestras;
                                        }

                                        Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).setMinimoVisible(MedidoMin);
                                        Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).setMaximoVisible(MedidoMax);
                                        Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).setMediaVisible(MedidoMed);
                                    }
                                }

                                Color cActual = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getColorCanal();

                                //si muestra peso propio, plotea los puntos originales de la curva

                                if(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getMostrarMuestrasOriginales())
                                {
                                    // When original samples are shown, each pixel with a value
                                    // gets a small square: a 1-by-1 rectangle placed one pixel up
                                    // and left of the point, drawn with a 3-pixel pen.
                                    int cantPixelesConValor = 0;
                                    for(cortar = indicePixelPantallaDesde; cortar <= indicePixelPantallaHasta; cortar++)
                                    {
                                        // A chosen value still equal to +9999999 counts here, and
                                        // in the interpolation steps below, as a pixel that
                                        // received no sample.
                                        if(pixelesPantalla[ cortar - indicePixelPantallaDesde ].getValorElegido() != +9999999)
                                        {
                                            cantPixelesConValor++;
                                        }
                                    }

                                    Rectangle[] rectangulosMuestras = new Rectangle[cantPixelesConValor];
                                    int actRect = 0;
                                    for(cortar = indicePixelPantallaDesde; cortar <= indicePixelPantallaHasta; cortar++)
                                    {
                                        if(pixelesPantalla[ cortar - indicePixelPantallaDesde ].getValorElegido() != +9999999)
                                        {
                                            rectangulosMuestras[ actRect ].X = cortar - 1 + zonaGraf_xIzq;
                                            rectangulosMuestras[ actRect ].Y = (int)pixelesPantalla[ cortar - indicePixelPantallaDesde ].getYvalorElegido() - 1;
                                            rectangulosMuestras[ actRect ].Width = 1;
                                            rectangulosMuestras[ actRect ].Height = 1;
                                            actRect++;
                                        }
                                    }
                                    Pen pp = new Pen(new SolidBrush(cActual), 3);
                                    pantallaOcultaGr.DrawRectangles(pp, rectangulosMuestras);
                                }

                                //muestra puntos interpolados con línea recta
                                if(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getInterpolacion() == GraficoInterpolacion.Lineas)
                                {
                                    // Linear mode fills each run of empty pixels that lies between
                                    // two pixels holding values. xi marks the first empty pixel of
                                    // a run, and the run closes at the next filled pixel. A run at
                                    // the very first pixel is not started, and a run reaching the
                                    // end of the array stays empty.
                                    int xi = -1;
                                    int xf = -1;

                                    for(cortar = indicePixelPantallaDesde; cortar <= indicePixelPantallaHasta; cortar++)
                                    {
                                        if(pixelesPantalla[ cortar - indicePixelPantallaDesde ].getValorElegido() == +9999999)
                                        {
                                            if(cortar != indicePixelPantallaDesde)
                                            {
                                                if(xi == -1)
                                                {
                                                    xi = cortar - indicePixelPantallaDesde;
                                                }
                                                else
                                                {
                                                    xf = cortar - indicePixelPantallaDesde;
                                                }
                                            }
                                        }
                                        else if(xi != -1)
                                        {
                                            xf = cortar - indicePixelPantallaDesde - 1;

                                            // If both neighbours of the run truncate to the same
                                            // y, every pixel in the run copies the left neighbour.
                                            // Otherwise each pixel takes its y from getYlineaBres,
                                            // computed between the two neighbour points.
                                            if(xi > 0 && (long)pixelesPantalla[ xi - 1 ].getYvalorElegido() == (long)pixelesPantalla[ xf + 1 ].getYvalorElegido())
                                            {
                                                float valorAhelar = pixelesPantalla[ xi - 1 ].getValorElegido();
                                                float valorYoriginalAhelar = pixelesPantalla[ xi - 1 ].getYvalorElegido();
                                                for(int fg = xi; fg <= xf; fg++)
                                                {
                                                    pixelesPantalla[ fg ].setValorElegido(valorAhelar);
                                                    pixelesPantalla[ fg ].setyValorElegido(valorYoriginalAhelar);
                                                    pixelesPantalla[ fg ].setValorMaximoElegido(valorAhelar);
                                                    pixelesPantalla[ fg ].setyValorMaximoElegido(valorYoriginalAhelar);
                                                    pixelesPantalla[ fg ].setValorMinimoElegido(valorAhelar);
                                                    pixelesPantalla[ fg ].setyValorMinimoElegido(valorYoriginalAhelar);
                                                }
                                            }
                                            else
                                            {
                                                for(int fg = xi; fg <= xf; fg++)
                                                {
                                                    long yAct = getYlineaBres(xi, (long)pixelesPantalla[ xi - 1 ].getYvalorElegido(), xf, (long)pixelesPantalla[ xf + 1 ].getYvalorElegido(), fg);
                                                    // The y is turned back into a value by inverting the
                                                    // scale mapping. With the band bottom at 300, a
                                                    // height of 200 and a range of 0 to 100, y 250 gives
                                                    // (300 - 250) * 100 / 200 + 0 = 25.
                                                    float valorAct = ((-yAct + yAbajoActual) * escalaActual / altoGrupoActual) + minimoGrupoActual;

                                                    pixelesPantalla[ fg ].setValorElegido(valorAct);
                                                    pixelesPantalla[ fg ].setyValorElegido(yAct);
                                                    pixelesPantalla[ fg ].setValorMaximoElegido(valorAct);
                                                    pixelesPantalla[ fg ].setyValorMaximoElegido(yAct);
                                                    pixelesPantalla[ fg ].setValorMinimoElegido(valorAct);
                                                    pixelesPantalla[ fg ].setyValorMinimoElegido(yAct);
                                                }
                                            }

                                            xi = -1; xf = -1;
                                        }
                                    }
                                }

                                //muestra puntos interpolados con bezier
                                if(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getInterpolacion() == GraficoInterpolacion.Bezier)
                                {
                                    // Bezier mode fits a SplineCubico through all filled pixels
                                    // and evaluates it at the empty ones. Nothing is done when no
                                    // pixel has a value.
                                    int puntosCurvados = 0;

                                    for(int fg = indicePixelPantallaDesde; fg <= indicePixelPantallaHasta; fg++)
                                    {
                                        if(pixelesPantalla[ fg - indicePixelPantallaDesde ].getValorElegido() != +9999999)
                                        {
                                            puntosCurvados++;
                                        }
                                    }

                                    if(puntosCurvados > 0)
                                    {
                                        // The knots are the filled pixels in order, with x the
                                        // relative pixel and y the pixel's chosen y.
                                        SplineCubico Curva = new SplineCubico(puntosCurvados);
                                        int index2 = 0;
                                        for(int fg = indicePixelPantallaDesde; fg <= indicePixelPantallaHasta; fg++)
                                        {
                                            if(pixelesPantalla[ fg - indicePixelPantallaDesde ].getValorElegido() != +9999999)
                                            {
                                                Curva.setX(index2, fg);
                                                Curva.setY(index2, pixelesPantalla[ fg - indicePixelPantallaDesde ].getYvalorElegido());
                                                index2++;
                                            }
                                        }
                                        Curva.calculaParamsSplineCubico();

                                        // nroRecta is one less than the number of knots passed so
                                        // far. It is 0 before the first knot and is capped at the
                                        // last knot index. It is passed to getPuntoCurva together
                                        // with the pixel.
                                        int nroRecta = -1;
                                        for(int fg = indicePixelPantallaDesde; fg <= indicePixelPantallaHasta; fg++)
                                        {
                                            if(pixelesPantalla[ fg - indicePixelPantallaDesde ].getValorElegido() == +9999999)
                                            {
                                                if(nroRecta == -1)
                                                {
                                                    nroRecta = 0;
                                                }
                                                if(nroRecta > puntosCurvados - 1)
                                                {
                                                    nroRecta = puntosCurvados - 1;
                                                }

                                                float yCurvada = Curva.getPuntoCurva(nroRecta, fg);
                                                float valorCurvado = ((-yCurvada + yAbajoActual) * escalaActual / altoGrupoActual) + minimoGrupoActual;
                                                pixelesPantalla[ fg - indicePixelPantallaDesde ].setValorElegido(valorCurvado);
                                                pixelesPantalla[ fg - indicePixelPantallaDesde ].setyValorElegido(yCurvada);
                                                pixelesPantalla[ fg - indicePixelPantallaDesde ].setValorMaximoElegido(valorCurvado);
                                                pixelesPantalla[ fg - indicePixelPantallaDesde ].setyValorMaximoElegido(yCurvada);
                                                pixelesPantalla[ fg - indicePixelPantallaDesde ].setValorMinimoElegido(valorCurvado);
                                                pixelesPantalla[ fg - indicePixelPantallaDesde ].setyValorMinimoElegido(yCurvada);
                                            }
                                            else
                                            {
                                                nroRecta++;
                                            }
                                        }
                                    }
                                }

                                //graficando las lineas finales
                                int primerPixelConValor = -1, ultimoPixelConValor = -1;
                                // Finds the first and last pixels holding a value. The cursor
                                // buffer is refilled and the line drawn only when these differ,
                                // that is, when at least two pixels carry values.
                                for(int fm = 0; fm < cantTotalPixeles; fm++)
                                {
                                    if(pixelesPantalla[ fm ].getValorElegido() != +9999999)
                                    {
                                        if(primerPixelConValor == -1)
                                        {
                                            primerPixelConValor = fm;
                                        }
                                        ultimoPixelConValor = fm;
                                    }
                                }

                                // pausa is the number of points kept per pixel, and both
                                // assignments here set it to 1.
                                int pausa = 1;

                                if(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getUnaMuestraXpunto())
                                {
                                    pausa = 1;
                                }
                                if(primerPixelConValor != -1 && primerPixelConValor != ultimoPixelConValor)
                                {
                                    // pts holds one point per pixel of the span, at zonaGraf_xIzq
                                    // plus the relative pixel, with y taken from the pixel's
                                    // chosen value.
                                    Point[] pts = new Point[(int)cantTotalPixeles * pausa];
                                    // The channel's cursor buffer is sized to the number of pixels
                                    // in the span before it is filled below.
                                    Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).reservaMemoriaValoresYcursor((int)cantTotalPixeles);

                                    int fmt = 0;
                                    for(int fm = indicePixelPantallaDesde; fm <= indicePixelPantallaHasta; fm++)
                                    {
                                        pts[ fmt ] = new Point(fm + zonaGraf_xIzq, (int)pixelesPantalla[ fm - indicePixelPantallaDesde ].getYvalorElegido());
                                        pts[ fmt ] = new Point(fm + zonaGraf_xIzq, (int)pixelesPantalla[ fm - indicePixelPantallaDesde ].getyValorMaximoElegido());
                                        pts[ fmt ] = new Point(fm + zonaGraf_xIzq, (int)pixelesPantalla[ fm - indicePixelPantallaDesde ].getYvalorMinimoElegido());
                                        pts[ fmt ] = new Point(fm + zonaGraf_xIzq, (int)pixelesPantalla[ fm - indicePixelPantallaDesde ].getYvalorElegido());
                                        fmt++;

                                        if(pausa == 4)
                                        {
                                            pts[ fmt ] = new Point(fm + zonaGraf_xIzq, (int)pixelesPantalla[ fm - indicePixelPantallaDesde ].getYvalorElegido());
                                            pts[ fmt ] = new Point(fm + zonaGraf_xIzq, (int)pixelesPantalla[ fm - indicePixelPantallaDesde ].getyValorMaximoElegido());
                                            pts[ fmt ] = new Point(fm + zonaGraf_xIzq, (int)pixelesPantalla[ fm - indicePixelPantallaDesde ].getYvalorMinimoElegido());
                                            pts[ fmt ] = new Point(fm + zonaGraf_xIzq, (int)pixelesPantalla[ fm - indicePixelPantallaDesde ].getYvalorElegido());
                                            fmt++;
                                        }

                                        // Values are stored under the relative pixel fm, not under
                                        // the array index, because the cursor code reads them back
                                        // at xCursor - zonaGraf_xIzq. Pixels left of the zone
                                        // start, and those at or past cantTotalPixeles, are not
                                        // stored.
                                        if(fm >= 0 && fm < cantTotalPixeles)
                                        {
                                            Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).setValorYcursor(fm, pixelesPantalla[ fm - indicePixelPantallaDesde ].getValorElegido());
                                        }
                                    }

                                    //plotea solo entre el primer y el ultimo punto con valor
                                    Point[] ptss = new Point[(ultimoPixelConValor - primerPixelConValor + 1) * pausa];
                                    // ptss copies only the points from the first to the last pixel
                                    // holding a value, so empty stretches at the ends are not
                                    // drawn.
                                    int indp = 0;
                                    for(int f2 = primerPixelConValor; f2 <= ultimoPixelConValor; f2++)
                                    {
                                        int posParaCopiarPuntos = f2 * pausa;
                                        for(int fpausa = 0; fpausa < pausa; fpausa++)
                                        {
                                            ptss[ indp ].X = pts[ posParaCopiarPuntos ].X;
                                            ptss[ indp ].Y = pts[ posParaCopiarPuntos ].Y;
                                            indp++;
                                            posParaCopiarPuntos++;
                                        }
                                    }

                                    // With interpolation Ninguna the polyline is skipped, which
                                    // leaves only the optional sample squares.
                                    if(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(indiceCanalActual).getInterpolacion() != GraficoInterpolacion.Ninguna)
                                    {
                                        Pen p2 = new Pen(new SolidBrush(cActual), 0.5f);
                                        pantallaOcultaGr.DrawLines(p2, ptss);
                                        p2.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
                // A second pass over the groups, run only after every channel's cursor buffer has
                // been filled above. Each channel with an opSetting is rebuilt from the buffers of
                // two auxiliary channels and plotted scaled to its own range.
                for(ind = 0; ind < Paneles[ panelActual ].getCantGruposRenderizables(); ind++)
                {
                    float minimoGrupoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMinimoGrupo();
                    Paneles[ panelActual ].getGrupoRenderable(ind).getMaximoGrupo();
                    float yArribaActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyArriba();
                    float yAbajoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyAbajo();
                    float altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    float margenInferior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenInf()) / 100f;
                    float margenSuperior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenSup()) / 100f;
                    yArribaActual = (yArribaActual + margenSuperior);
                    yAbajoActual = (yAbajoActual - margenInferior);
                    altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    // Uses the same band clip as the channel pass.
                    pantallaOcultaGr.SetClip(new Rectangle(zonaGraf_xIzq, (int)yArribaActual - 3, (zonaGraf_xDer - zonaGraf_xIzq), (int)(yAbajoActual - yArribaActual + 6)));

                    //grafica los delta t de los paneles que asi lo requieran
                    for(int i1 = 0, cantidadCanalesGrupo = Paneles[ panelActual ].getGrupoRenderable(ind).getCantCanalesVisualizados(); i1 < cantidadCanalesGrupo; i1++)
                    {
                        Canal canalActual = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(i1);
                        // Only channels whose opSetting lists at least one entry in chList are
                        // handled. GetCanalPanel is called with that first entry and 0, then with
                        // 1, to get the two auxiliary channels.
                        if(canalActual.opSetting != null && canalActual.opSetting.chList.Count > 0)
                        {
                            //es un tipo delta t, se toman los dos canales auxiliares del panel
                            Canal auxiliarActual = GetCanalPanel(panelActual, canalActual.opSetting.chList[ 0 ], 0);
                            Canal auxiliarPrevio = GetCanalPanel(panelActual, canalActual.opSetting.chList[ 0 ], 1);

                            // If either auxiliary channel is missing, the channel is skipped and
                            // its cursor buffer keeps whatever the previous pass stored.
                            if(auxiliarActual != null && auxiliarPrevio != null)
                            {
                                //parece valido el deltaT, ahora graficamos los puntos del state calculado.
                                int cantPixeles = auxiliarActual.getCantPixelesCanal();
                                // The cursor buffer is cleared and resized to the first auxiliary
                                // channel's pixel count, so it lines up pixel for pixel with that
                                // channel.
                                canalActual.borraMemoriaValoresYcursor();
                                canalActual.reservaMemoriaValoresYcursor(cantPixeles);

                                Point[] ptsDeltaT = new Point[cantPixeles];

                                //escanea todos los puntos del canal actual midiendo el maximo y el minimo
                                float maxYCurso = -100000000;
                                float minYCurso = +100000000;

                                // The first pass finds the range of the combined values and stores
                                // it on the channel with setMaximo and setMinimo. For SUBTRACTION,
                                // the second channel's value is subtracted only at pixels that the
                                // second channel also has.
                                for(int j1 = 0; j1 < cantPixeles; j1++)
                                {
                                    float valBase = auxiliarActual.getValorYcursor(j1);
                                    if(canalActual.opSetting.operation == MathUtils.OPERATION.SUBTRACTION && j1 < auxiliarPrevio.getCantPixelesCanal())
                                    {
                                        valBase = valBase - auxiliarPrevio.getValorYcursor(j1);
                                    }
                                    if(valBase > maxYCurso)
                                    {
                                        maxYCurso = valBase;
                                    }
                                    if(valBase < minYCurso)
                                    {
                                        minYCurso = valBase;
                                    }
                                }
                                canalActual.setMaximo(maxYCurso);
                                canalActual.setMinimo(minYCurso);

                                // The second pass stores each combined value as the channel's
                                // cursor value and maps it into the band.
                                for(int j1 = 0; j1 < cantPixeles; j1++)
                                {
                                    float valBase = auxiliarActual.getValorYcursor(j1);
                                    if(canalActual.opSetting.operation == MathUtils.OPERATION.SUBTRACTION && j1 < auxiliarPrevio.getCantPixelesCanal())
                                    {
                                        valBase = valBase - auxiliarPrevio.getValorYcursor(j1);
                                    }

                                    canalActual.setValorYcursor(j1, valBase);
                                    double porcAltoActual = 0;
                                    if(maxYCurso != minYCurso)
                                    {
                                        // Values are scaled to the channel's own range, not the
                                        // group's. With a range of 2 to 6, a value of 4 gives a
                                        // fraction of 0.5 and lands halfway down the band. A flat
                                        // series leaves the fraction at 0, so every point sits on
                                        // the bottom edge.
                                        porcAltoActual = ((valBase - minYCurso) / (maxYCurso - minYCurso));
                                    }
                                    // canvasYactual counts down from the band top between the
                                    // margins, so fraction 1 is the top and fraction 0 the bottom.
                                    int canvasYactual = (int)altoGrupoActual - (int)(porcAltoActual * altoGrupoActual);

                                    ptsDeltaT[ j1 ].X = j1 + zonaGraf_xIzq;
                                    ptsDeltaT[ j1 ].Y = canvasYactual + (int)yArribaActual;
                                }
                                if(canalActual.getInterpolacion() != GraficoInterpolacion.Ninguna)
                                {
                                    Pen p2 = new Pen(new SolidBrush(canalActual.getColorCanal()), 0.5f);
                                    pantallaOcultaGr.DrawLines(p2, ptsDeltaT);
                                    p2.Dispose();
                                }
                            }


                        }
                    }
                }
                //limpia la zona graf
                pantallaOcultaGr.SetClip(new Rectangle(control_xIzq + 1, control_ySup + 1, control_xDer - control_xIzq, control_yInf - control_ySup));

                // The vuelta row sits in the header, 2% of the control height above the panel-name
                // strip, and begins with the caption 'Vueltas '.
                altoSeccionGrupos = zonaGraf_ySeparaEncabezDeNombrePaneles - ((control_yInf - control_ySup) * 2 / 100);

                pantallaOcultaGr.DrawString("Vueltas " , new Font("Tahoma", 8), new SolidBrush(Color.Black), new Point(zonaGraf_xIzq, altoSeccionGrupos));

                //para ploteaer vueltas:
                SizeF tamVueltas = pantallaOcultaGr.MeasureString("Vueltas" + Convert.ToChar('*'), new Font("Tahoma", 8));
                // The vuelta cells start right after the caption, whose width is measured with an
                // extra '*' to leave a small gap.
                int zonaPosibleDeVueltas = zonaGraf_xIzq + (int)tamVueltas.Width;
                int indiceMuestreo, nroVuelta;
                int indiceLineaDesde = -1;
                int indiceLineaHasta = -1;
                float porcDesdeXvuelta = 0;
                float porcHastaXvuelta = 0;
                float xPosDesdePlotVuelta = -1;
                float xPosHastaPlotVuelta = -1;

                // Only the master sampling's vueltas are drawn. When there is no master (-1) or it
                // has no vueltas, the row shows just the caption.
                indiceMuestreo = getIndiceMuestreoMaster();

                if(indiceMuestreo != -1)
                {
                    if(Muestreos[ indiceMuestreo ].getCantTotalVueltas() >= 1)
                    {
                        SizeF tamVuelta = pantallaOcultaGr.MeasureString(Muestreos[ indiceMuestreo ].getCantTotalVueltas().ToString(), new Font("Tahoma", 8));
                        // The remaining width is split equally and truncated to whole pixels: 4
                        // vueltas over 402 pixels give cells of 100.
                        int anchoCadaXvueltaCalculado = (zonaGraf_xDer - zonaPosibleDeVueltas) / Muestreos[ indiceMuestreo ].getCantTotalVueltas();

                        for(nroVuelta = 1; nroVuelta <= Muestreos[ indiceMuestreo ].getCantTotalVueltas(); nroVuelta++)
                        {
                            float xDesde2 = 0;

                            if(modoEjeX == MODO_EN_TIEMPOS)
                            {
                                // Vueltas are numbered from 1. xDesde2 is where this vuelta
                                // starts, in the current axis unit.
                                xDesde2 = Muestreos[ indiceMuestreo ].getTiempoInicioVuelta(nroVuelta);
                            }
                            else
                            {
                                xDesde2 = Muestreos[ indiceMuestreo ].getDistanciaInicioVuelta(nroVuelta);
                            }

                            // ajustaTiempoDistanciaTotal is called once per vuelta, before the
                            // screen edges are compared with that vuelta's span.
                            ajustaTiempoDistanciaTotal();

                            if(modoEjeX == MODO_EN_TIEMPOS)
                            {
                                // The first vuelta whose span contains the left screen edge
                                // becomes indiceLineaDesde, and porcDesdeXvuelta records how far
                                // into it the edge lies. A zero-length vuelta gives 0. The span
                                // uses the duration in time mode and the vuelta distance
                                // otherwise.
                                if(tiempoDistanciaIzqPantalla >= xDesde2 && tiempoDistanciaIzqPantalla <= (xDesde2 + Muestreos[ indiceMuestreo ].getDuracionVuelta(nroVuelta)) && indiceLineaDesde == -1)
                                {
                                    indiceLineaDesde = nroVuelta;
                                    if(Muestreos[ indiceMuestreo ].getDuracionVuelta(nroVuelta) == 0f)
                                    {
                                        porcDesdeXvuelta = 0;
                                    }
                                    else
                                    {
                                        // A vuelta starting at 60000 and lasting 80000, with the
                                        // left edge at 80000, gives (80000 - 60000) * 100 / 80000
                                        // = 25%.
                                        porcDesdeXvuelta = ((tiempoDistanciaIzqPantalla - xDesde2) * 100 / Muestreos[ indiceMuestreo ].getDuracionVuelta(nroVuelta));
                                    }
                                }
                            }
                            else
                            {
                                if(tiempoDistanciaIzqPantalla >= xDesde2 && tiempoDistanciaIzqPantalla <= (xDesde2 + Muestreos[ indiceMuestreo ].getDistanciaVuelta(nroVuelta)) && indiceLineaDesde == -1)
                                {
                                    indiceLineaDesde = nroVuelta;
                                    if(Muestreos[ indiceMuestreo ].getDistanciaVuelta(nroVuelta) == 0f)
                                    {
                                        porcDesdeXvuelta = 0;
                                    }
                                    else
                                    {
                                        porcDesdeXvuelta = ((tiempoDistanciaIzqPantalla - xDesde2) * 100 / Muestreos[ indiceMuestreo ].getDistanciaVuelta(nroVuelta));
                                    }
                                }
                            }

                            //para ver si la tengo que cerrar en esta vuelta, la condición es que el tiempo o distancia de la derecha de la pantalla se encuentre dentro de la vuelta,
                            //cuando pasa eso, se cierra el cálculo de porcentajes contra la misma vuelta donde se detuvo el punto de la derecha de la pantalla
                            if(nroVuelta == Muestreos[ indiceMuestreo ].getCantTotalVueltas())
                            {
                                //tiene que ser la ultima vuelta
                                if(tiempoDistanciaDerPantalla >= xDesde2 && indiceLineaHasta == -1)
                                {
                                    // For the last vuelta, the right edge only has to be at or
                                    // after its start. The box then ends at the end of that
                                    // vuelta's cell (100%), or at the cell's start for a
                                    // zero-length vuelta.
                                    indiceLineaHasta = nroVuelta;
                                    {
                                        if(modoEjeX == MODO_EN_TIEMPOS)
                                        {
                                            if(Muestreos[ indiceMuestreo ].getDuracionVuelta(nroVuelta) == 0f)
                                            {
                                                porcHastaXvuelta = 0;
                                            }
                                            else
                                            {
                                                porcHastaXvuelta = 100;
                                            }
                                        }
                                        else
                                        {
                                            if(Muestreos[ indiceMuestreo ].getDistanciaVuelta(nroVuelta) == 0f)
                                            {
                                                porcHastaXvuelta = 0;
                                            }
                                            else
                                            {
                                                porcHastaXvuelta = 100;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if(modoEjeX == MODO_EN_TIEMPOS)
                                {
                                    // For the other vueltas, the right edge must fall inside the
                                    // span, and porcHastaXvuelta records how far into it the edge
                                    // lies, as for the left edge.
                                    if(tiempoDistanciaDerPantalla >= xDesde2 && tiempoDistanciaDerPantalla <= (xDesde2 + Muestreos[ indiceMuestreo ].getDuracionVuelta(nroVuelta)) && indiceLineaHasta == -1)
                                    {
                                        indiceLineaHasta = nroVuelta;
                                        if(Muestreos[ indiceMuestreo ].getDuracionVuelta(nroVuelta) == 0f)
                                        {
                                            porcHastaXvuelta = 0;
                                        }
                                        else
                                        {
                                            porcHastaXvuelta = ((tiempoDistanciaDerPantalla - xDesde2) * 100 / Muestreos[ indiceMuestreo ].getDuracionVuelta(nroVuelta));
                                        }
                                    }
                                }
                                else
                                {
                                    if(tiempoDistanciaDerPantalla >= xDesde2 && tiempoDistanciaDerPantalla <= (xDesde2 + Muestreos[ indiceMuestreo ].getDistanciaVuelta(nroVuelta)) && indiceLineaHasta == -1)
                                    {
                                        indiceLineaHasta = nroVuelta;
                                        if(Muestreos[ indiceMuestreo ].getDistanciaVuelta(nroVuelta) == 0f)
                                        {
                                            porcHastaXvuelta = 0;
                                        }
                                        else
                                        {
                                            porcHastaXvuelta = ((tiempoDistanciaDerPantalla - xDesde2) * 100 / Muestreos[ indiceMuestreo ].getDistanciaVuelta(nroVuelta));
                                        }
                                    }
                                }
                            }

                            // Every vuelta start that falls on screen is also marked by a dashed
                            // vertical line across the plot zone at its pixel.
                            if(xDesde2 >= tiempoDistanciaIzqPantalla && xDesde2 <= tiempoDistanciaDerPantalla)
                            {
                                float[] dashValues = { 2, 2, 2, 2 };
                                Pen dashedPen = new Pen(Color.Black, 1);
                                dashedPen.DashPattern = dashValues;
                                pantallaOcultaGr.DrawLine(dashedPen, new Point(((int)getPixeldeTiempoDistancia(xDesde2)), zonaGraf_ySup), (new Point(((int)getPixeldeTiempoDistancia(xDesde2)), zonaGraf_yInf)));
                            }

                            // Each cell begins with a vertical separator. The vuelta number is
                            // centred in the cell using the width of the highest vuelta number.
                            pantallaOcultaGr.DrawLine(new Pen(Color.Black, 1), new Point(zonaPosibleDeVueltas, altoSeccionGrupos), new Point(zonaPosibleDeVueltas, zonaGraf_ySeparaEncabezDeNombrePaneles));
                            pantallaOcultaGr.DrawString(nroVuelta.ToString(), new Font("Tahoma", 8), new SolidBrush(Color.Black), new Point(zonaPosibleDeVueltas + (anchoCadaXvueltaCalculado - (int)tamVuelta.Width) / 2, altoSeccionGrupos));

                            // The box ends are placed inside their cells by the recorded
                            // percentages. In the 100-pixel example, 25% into the second cell is
                            // 125 pixels right of the first cell's start.
                            if(nroVuelta == indiceLineaDesde)
                            {
                                xPosDesdePlotVuelta = zonaPosibleDeVueltas + ((anchoCadaXvueltaCalculado) * porcDesdeXvuelta / 100);
                            }

                            if(nroVuelta == indiceLineaHasta)
                            {
                                xPosHastaPlotVuelta = zonaPosibleDeVueltas + ((anchoCadaXvueltaCalculado) * porcHastaXvuelta / 100);
                            }

                            zonaPosibleDeVueltas = zonaPosibleDeVueltas + anchoCadaXvueltaCalculado;
                        }
                    }
                }

                //plotea los limites de vuelta LVM
                if(xPosDesdePlotVuelta != -1 && xPosHastaPlotVuelta != -1)
                {
                    // A green box across the vuelta row marks the visible stretch. It is drawn
                    // only when both screen edges were matched to a vuelta.
                    pantallaOcultaGr.DrawRectangle(new Pen(Color.Green, 2), xPosDesdePlotVuelta, altoSeccionGrupos, xPosHastaPlotVuelta - xPosDesdePlotVuelta, zonaGraf_ySeparaEncabezDeNombrePaneles - altoSeccionGrupos);
                }
            }

            // Shows the bitmap on the control and repaints it before the overlays. From here on,
            // drawing goes through pantallaGr onto the control rather than into the bitmap; only
            // the circuit step below changes the bitmap's clip.
            pantallaPlot.Image = pantallaPlotOculta;
            pantallaPlot.Refresh();

            //cursor 1
            if(visibleCursor1)
            {
                // Cursor 1 is a red line across the plot zone. Its position is written at
                // control_yInf - 50, starting at the zone's left edge.
                pantallaGr.DrawLine(new Pen(Color.Red, 1), new Point((int)xCursor1, zonaGraf_ySup), new Point((int)xCursor1, zonaGraf_yInf));
                if(modoEjeX == MODO_EN_TIEMPOS)
                {
                    if(baseDeTiempo == 1000L)
                    {
                        string extra = "";
                        int indMaster = getIndiceMuestreoMaster();
                        if(indMaster != -1)
                        {
                            // When baseDeTiempo is 1000 and a master sampling exists, the text
                            // gains a clock time. This is the master's getFechaHora text, parsed
                            // with the exact pattern dd/MM/yyyy HH:mm:ss, plus the cursor value in
                            // milliseconds. Text of any other shape makes ParseExact throw a
                            // FormatException, which this method does not catch.
                            DateTime tim = DateTime.ParseExact(Muestreos[ indMaster ].getFechaHora(), "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                            DateTime rtcCursor = tim.AddMilliseconds(tiempoDistanciaCursor1);
                            extra = "  /  RTC: " + rtcCursor.ToString();
                        }
                        pantallaGr.DrawString("Tiempo: " + herr.milisegs_a_tiempo((long)tiempoDistanciaCursor1) + extra, new Font("Tahoma", 8), new SolidBrush(Color.Red), new Point(zonaGraf_xIzq, control_yInf - 50));
                    }
                    else
                    {
                        pantallaGr.DrawString("Tiempo: " + herr.microsegs_a_tiempo((long)tiempoDistanciaCursor1), new Font("Tahoma", 8), new SolidBrush(Color.Red), new Point(zonaGraf_xIzq, control_yInf - 50));
                    }
                }
                else
                {
                    pantallaGr.DrawString("Distancia: " + tiempoDistanciaCursor1, new Font("Tahoma", 8), new SolidBrush(Color.Red), new Point(zonaGraf_xIzq, control_yInf - 50));
                }

                //marca el valor del cursor en cada canal de cada grupo
                for(ind = 0; ind < Paneles[ panelActual ].getCantGruposRenderizables(); ind++)
                {
                    float minimoGrupoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMinimoGrupo();
                    float escalaActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMaximoGrupo() - minimoGrupoActual;
                    float yArribaActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyArriba();
                    float yAbajoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyAbajo();
                    float altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    float margenInferior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenInf()) / 100f;
                    float margenSuperior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenSup()) / 100f;
                    yArribaActual = (yArribaActual + margenSuperior);
                    yAbajoActual = (yAbajoActual - margenInferior);
                    altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    for(int fcanal = 0; fcanal < Paneles[ panelActual ].getGrupoRenderable(ind).getCantCanalesVisualizados(); fcanal++)
                    {
                        // Each channel's value under the cursor is read from its cursor buffer at
                        // pixel xCursor1 - zonaGraf_xIzq. Pixel 0 and pixels beyond the buffer are
                        // skipped.
                        if((int)xCursor1 - zonaGraf_xIzq > 0 && (int)xCursor1 - zonaGraf_xIzq < Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getCantPixelesCanal())
                        {
                            float valorCursor = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getValorYcursor((int)xCursor1 - zonaGraf_xIzq);
                            // Values equal to either marker, or exactly 0, get no mark. Any other
                            // value gets a red dash, 6 pixels wide and 3 thick, centred on the
                            // cursor line.
                            if(valorCursor != +9999999 && valorCursor != -9999999 && valorCursor != 0)
                            {
                                // Uses the same value-to-pixel mapping between the band margins as
                                // the curves.
                                float yCursor = yAbajoActual - ((valorCursor - minimoGrupoActual) * altoGrupoActual / escalaActual);
                                pantallaGr.DrawLine(new Pen(Color.Red, 3), new Point((int)xCursor1 - 3, (int)yCursor), new Point((int)xCursor1 + 3, (int)yCursor));
                            }
                        }
                    }
                }
            }

            if(visibleCursor2)
            {
                // diferencia is cursor 2 minus cursor 1. It is written after the glyph drawn at
                // 45% of the zone width left of the right edge.
                float diferencia = tiempoDistanciaCursor2 - tiempoDistanciaCursor1;
                pantallaGr.DrawLine(new Pen(Color.Blue, 1), new Point((int)xCursor2, zonaGraf_ySup), new Point((int)xCursor2, zonaGraf_yInf));
                if(modoEjeX == MODO_EN_TIEMPOS)
                {
                    if(baseDeTiempo == 1000L)
                    {
                        string extra = "";
                        int indMaster = getIndiceMuestreoMaster();
                        if(indMaster != -1)
                        {
                            DateTime tim = DateTime.ParseExact(Muestreos[ indMaster ].getFechaHora(), "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                            DateTime rtcCursor = tim.AddMilliseconds(tiempoDistanciaCursor2);
                            extra = "  /  RTC: " + rtcCursor.ToString();
                        }
                        // Without a clock suffix, the cursor 2 text starts 12% of the zone width
                        // left of the right edge. With the suffix it starts at 24%, so the longer
                        // text fits.
                        if(extra == "")
                        {
                            pantallaGr.DrawString("Tiempo: " + herr.milisegs_a_tiempo((long)tiempoDistanciaCursor2) + extra, new Font("Tahoma", 8), new SolidBrush(Color.Blue), new Point((int)(zonaGraf_xDer - (anchoZonaGraficable * 12 / 100)), control_yInf - 50));
                        }
                        else
                        {
                            pantallaGr.DrawString("Tiempo: " + herr.milisegs_a_tiempo((long)tiempoDistanciaCursor2) + extra, new Font("Tahoma", 8), new SolidBrush(Color.Blue), new Point((int)(zonaGraf_xDer - (anchoZonaGraficable * 24 / 100)), control_yInf - 50));
                        }
                        pantallaGr.DrawString("X", new Font("Lucida Bright Math Symbol", 7), new SolidBrush(Color.Black), new PointF((int)(zonaGraf_xDer - (anchoZonaGraficable * 45 / 100)), control_yInf - 50));

                        // A negative difference is formatted from its absolute value, with ' - '
                        // in front.
                        if(diferencia >= 0)
                        {
                            pantallaGr.DrawString(herr.milisegs_a_tiempo((long)diferencia), new Font("Tahoma", 7), new SolidBrush(Color.Black), new PointF((int)(zonaGraf_xDer - (anchoZonaGraficable * 44 / 100)), control_yInf - 50));
                        }
                        else
                        {
                            pantallaGr.DrawString(" - " + herr.milisegs_a_tiempo((long)Math.Abs(diferencia)), new Font("Tahoma", 7), new SolidBrush(Color.Black), new PointF((int)(zonaGraf_xDer - (anchoZonaGraficable * 44 / 100)), control_yInf - 50));
                        }
                    }
                    else
                    {
                        pantallaGr.DrawString("Tiempo: " + herr.microsegs_a_tiempo((long)tiempoDistanciaCursor2), new Font("Tahoma", 8), new SolidBrush(Color.Blue), new Point((int)(zonaGraf_xDer - (anchoZonaGraficable * 12 / 100)), control_yInf - 50));
                        pantallaGr.DrawString("X", new Font("Lucida Bright Math Symbol", 7), new SolidBrush(Color.Black), new PointF((int)(zonaGraf_xDer - (anchoZonaGraficable * 45 / 100)), control_yInf - 50));
                        if(diferencia >= 0)
                        {
                            pantallaGr.DrawString(herr.microsegs_a_tiempo((long)diferencia), new Font("Tahoma", 7), new SolidBrush(Color.Black), new PointF((int)(zonaGraf_xDer - (anchoZonaGraficable * 44 / 100)), control_yInf - 50));
                        }
                        else
                        {
                            pantallaGr.DrawString(" - " + herr.microsegs_a_tiempo((long)Math.Abs(diferencia)), new Font("Tahoma", 7), new SolidBrush(Color.Black), new PointF((int)(zonaGraf_xDer - (anchoZonaGraficable * 44 / 100)), control_yInf - 50));
                        }
                    }
                }
                else
                {
                    pantallaGr.DrawString("Distancia: " + tiempoDistanciaCursor2, new Font("Tahoma", 8), new SolidBrush(Color.Blue), new Point((int)(zonaGraf_xDer - (anchoZonaGraficable * 12 / 100)), control_yInf - 50));
                    pantallaGr.DrawString("X", new Font("Lucida Bright Math Symbol", 7), new SolidBrush(Color.Black), new PointF((int)(zonaGraf_xDer - (anchoZonaGraficable * 45 / 100)), control_yInf - 50));
                    if(diferencia >= 0)
                    {
                        pantallaGr.DrawString(diferencia.ToString(), new Font("Tahoma", 7), new SolidBrush(Color.Black), new PointF((int)(zonaGraf_xDer - (anchoZonaGraficable * 44 / 100)), control_yInf - 50));
                    }
                    else
                    {
                        pantallaGr.DrawString(" - " + Math.Abs(diferencia).ToString(), new Font("Tahoma", 7), new SolidBrush(Color.Black), new PointF((int)(zonaGraf_xDer - (anchoZonaGraficable * 44 / 100)), control_yInf - 50));
                    }
                }

                //marca el valor del cursor en cada canal de cada grupo
                for(ind = 0; ind < Paneles[ panelActual ].getCantGruposRenderizables(); ind++)
                {
                    // Draws the same marks as for cursor 1, in blue at xCursor2.
                    float minimoGrupoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMinimoGrupo();
                    float escalaActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMaximoGrupo() - minimoGrupoActual;
                    float yArribaActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyArriba();
                    float yAbajoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyAbajo();
                    float altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    float margenInferior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenInf()) / 100f;
                    float margenSuperior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenSup()) / 100f;
                    yArribaActual = (yArribaActual + margenSuperior);
                    yAbajoActual = (yAbajoActual - margenInferior);
                    altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    for(int fcanal = 0; fcanal < Paneles[ panelActual ].getGrupoRenderable(ind).getCantCanalesVisualizados(); fcanal++)
                    {
                        if((int)xCursor2 - zonaGraf_xIzq > 0 && (int)xCursor2 - zonaGraf_xIzq < Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getCantPixelesCanal())
                        {
                            float valorCursor = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getValorYcursor((int)xCursor2 - zonaGraf_xIzq);
                            if(valorCursor != +9999999 && valorCursor != -9999999 && valorCursor != 0)
                            {
                                float yCursor = yAbajoActual - ((valorCursor - minimoGrupoActual) * altoGrupoActual / escalaActual);
                                pantallaGr.DrawLine(new Pen(Color.Blue, 3), new Point((int)xCursor2 - 3, (int)yCursor), new Point((int)xCursor2 + 3, (int)yCursor));
                            }
                        }
                    }
                }
            }

            //ancho de referencia para los valores numericos
            SizeF anchoNumero = pantallaGr.MeasureString("99999999.99999", new Font("Tahoma", 7, FontStyle.Regular));

            //plotea el valor del cursor en cada canal de cada grupo
            if(getIndiceMuestreoMaster() != -1)
            {
                // Writes numeric readouts for each channel whose name equals one of its group's
                // filter labels, one row per filter, starting at xInicioLecturas. Nothing is
                // written without a master sampling, because each channel is compared with the
                // master's file and vuelta.
                for(ind = 0; ind < Paneles[ panelActual ].getCantGruposRenderizables(); ind++)
                {
                    float minimoGrupoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMinimoGrupo();
                    float maximoGrupoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getMaximoGrupo();
                    float yArribaActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyArriba();
                    float yAbajoActual = Paneles[ panelActual ].getGrupoRenderable(ind).getyAbajo();
                    float altoGrupoActual = Math.Abs(yAbajoActual - yArribaActual);

                    float margenInferior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenInf()) / 100f;
                    float margenSuperior = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[ panelActual ].getGrupoRenderable(ind).getPorcMargenSup()) / 100f;

                    //calcula celdas
                    tam1 = anchoZonaGraficable * (float)0.5 / 100;
                    tam2 = altoGrupoActual * (float)0.35 / 100;

                    //listita de filtros, plot rojo normal
                    SizeF tam4 = pantallaGr.MeasureString("XX", new Font("Tahoma", 7));
                    // anchoFinalRef is the width of one cell in the block at the right end: the
                    // width of 'XX' plus that of '*9999999*' followed by digitosDecimales eights.
                    // The block takes three cells ending at the zone's right edge, and readout
                    // columns must end before it starts.
                    SizeF tam5 = pantallaGr.MeasureString("*9999999*" + new string('8', digitosDecimales), new Font("Tahoma", 7));
                    int anchoFinalRef = (int)tam4.Width + (int)tam5.Width;
                    int altoFinalRef = (int)tam5.Height;

                    // Rows start at the top of the band and move down by one label height per
                    // filter, in step with the filter labels.
                    int yPostemporal = (int)yArribaActual;

                    for(int fpla = 0; fpla < Paneles[ panelActual ].getGrupoRenderable(ind).getCantFiltros(); fpla++)
                    {
                        string texto = Paneles[ panelActual ].getGrupoRenderable(ind).getFiltro(fpla);
                        SizeF tampla = pantallaGr.MeasureString(texto, new Font("Tahoma", 7, FontStyle.Regular));

                        // xLectura restarts for each filter row and advances per matching channel,
                        // so several channels whose names equal the same filter share one row.
                        int xLectura = xInicioLecturas;
                        for(int fcanal = 0; fcanal < Paneles[ panelActual ].getGrupoRenderable(ind).getCantCanalesVisualizados(); fcanal++)
                        {
                            string archivoPlaMaster = Muestreos[ getIndiceMuestreoMaster() ].getArchivoPla();
                            int vuelta = Muestreos[ getIndiceMuestreoMaster() ].getNroVuelta();
                            string archivoPlaCanal = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getArchivoPla();
                            int vueltac = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getNroVuelta();
                            bool sonDelMismoArchivoYvuelta = false;

                            string nombre1 = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getNombre();
                            string unidad = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getUnidad();
                            string IDCanal = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getID();
                            Color cactual = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getColorCanal();

                            // A channel belongs to the master's file and vuelta when the two
                            // getArchivoPla strings compare equal and the vuelta numbers match.
                            // Only such channels get the two-cursor columns and the block at the
                            // right end.
                            if(archivoPlaMaster.CompareTo(archivoPlaCanal) == 0 && vuelta == vueltac)
                            {
                                sonDelMismoArchivoYvuelta = true;
                            }
                            else
                            {
                                sonDelMismoArchivoYvuelta = false;
                            }

                            float refer;
                            // A cursor outside the channel's buffer yields +9999999, which the
                            // formatting below prints as '-'.
                            if((int)xCursor1 - zonaGraf_xIzq > 0 && (int)xCursor1 - zonaGraf_xIzq < Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getCantPixelesCanal())
                            {
                                refer = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getValorYcursor((int)xCursor1 - zonaGraf_xIzq);
                            }
                            else
                            {
                                refer = +9999999;
                            }

                            float refer2;
                            if((int)xCursor2 - zonaGraf_xIzq > 0 && (int)xCursor2 - zonaGraf_xIzq < Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getCantPixelesCanal())
                            {
                                refer2 = Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getValorYcursor((int)xCursor2 - zonaGraf_xIzq);
                            }
                            else
                            {
                                refer2 = +9999999;
                            }

                            if(nombre1.CompareTo(texto) == 0)
                            {
                                string referencia1, referencia2;
                                if(refer != 9999999)
                                {
                                    // Channels with unit 'seg' are multiplied by 1000 and
                                    // formatted by herr.milisegs_a_tiempo. Other channels are
                                    // rounded to 3 decimals in delta-T groups, or to
                                    // getDecimalesParaCanal otherwise, and printed with the
                                    // invariant culture.
                                    if(unidad == "seg")
                                    {
                                        referencia1 = herr.milisegs_a_tiempo((long)(refer * 1000));
                                    }
                                    else
                                    {
                                        int decis = Paneles[ panelActual ].esIndiceDeltaT(ind) ? 3 : getDecimalesParaCanal(IDCanal);
                                        referencia1 = Math.Round(refer, decis).ToString("F" + decis.ToString(), CultureInfo.InvariantCulture);
                                    }
                                }
                                else
                                {
                                    referencia1 = "-";
                                }

                                if(refer2 != 9999999)
                                {
                                    if(unidad == "seg")
                                    {
                                        referencia2 = herr.milisegs_a_tiempo((long)(refer2 * 1000));
                                    }
                                    else
                                    {
                                        int decis = Paneles[ panelActual ].esIndiceDeltaT(ind) ? 3 : getDecimalesParaCanal(IDCanal);
                                        referencia2 = Math.Round(refer2, decis).ToString("F" + decis.ToString(), CultureInfo.InvariantCulture);
                                    }
                                }
                                else
                                {
                                    referencia2 = "-";
                                }

                                // The difference is cursor 1 minus cursor 2. If only cursor 1
                                // falls inside the buffer, it shows cursor 1's text. If only
                                // cursor 2 does, it shows cursor 2's text with '-' in front. If
                                // neither does, it shows '-'.
                                string diferencia = "-";
                                if(referencia1 == "-" && referencia2 == "-")
                                {
                                    diferencia = "-";
                                }
                                else
                                {
                                    if(refer != 9999999 && refer2 == 9999999)
                                    {
                                        diferencia = referencia1;
                                    }
                                    else if(refer == 9999999 && refer2 != 9999999)
                                    {
                                        diferencia = "-" + referencia2;
                                    }
                                    else if(refer != 9999999 && refer2 != 9999999)
                                    {
                                        // With 12.5 at cursor 1, 10 at cursor 2 and 2 decimals,
                                        // the difference reads 2.50.
                                        float valDiferencia = refer - refer2;
                                        if(unidad == "seg")
                                        {
                                            diferencia = herr.milisegs_a_tiempo((long)(valDiferencia * 1000));
                                        }
                                        else
                                        {
                                            int decis = Paneles[ panelActual ].esIndiceDeltaT(ind) ? 3 : getDecimalesParaCanal(IDCanal);
                                            diferencia = Math.Round(valDiferencia, decis).ToString("F" + decis.ToString(), CultureInfo.InvariantCulture);
                                        }
                                    }
                                    else
                                    {
                                        diferencia = "-";
                                    }
                                }

                                // When cursor 2 is visible, a channel of the master's file and
                                // vuelta gets three columns: cursor 1 in red after a red 'Ӏ',
                                // cursor 2 in blue after a blue 'Ӏ', and the difference after '∆'.
                                // Every other channel gets a single column with the cursor 1 value
                                // in the channel's colour.
                                if(sonDelMismoArchivoYvuelta && visibleCursor2)
                                {
                                    // A column is drawn only if it ends before the min/max/mean
                                    // block, but xLectura still advances, so the later columns keep
                                    // their positions.
                                    if(xLectura + (int)anchoNumero.Width <= zonaGraf_xDer - (anchoFinalRef * 3))
                                    {
                                        pantallaGr.DrawString("Ӏ", new Font("Segoe UI", 7), new SolidBrush(Color.Red), new PointF(xLectura, yPostemporal));
                                        pantallaGr.DrawString(referencia1, new Font("Tahoma", 7), new SolidBrush(Color.Red), new PointF(xLectura + (int)tam4.Width, yPostemporal));
                                    }
                                    // Each column advances by the fixed width of '99999999.99999'
                                    // plus the marker width, so columns line up from row to row
                                    // whatever the values are.
                                    xLectura = xLectura + (int)anchoNumero.Width + (int)tam4.Width;

                                    if(xLectura + (int)anchoNumero.Width <= zonaGraf_xDer - (anchoFinalRef * 3))
                                    {
                                        pantallaGr.DrawString("Ӏ", new Font("Segoe UI", 7), new SolidBrush(Color.Blue), new PointF(xLectura, yPostemporal));
                                        pantallaGr.DrawString(referencia2, new Font("Tahoma", 7), new SolidBrush(Color.Blue), new PointF(xLectura + (int)tam4.Width, yPostemporal));
                                    }
                                    xLectura = xLectura + (int)anchoNumero.Width + (int)tam4.Width;

                                    if(xLectura + (int)anchoNumero.Width <= zonaGraf_xDer - (anchoFinalRef * 3))
                                    {
                                        pantallaGr.DrawString("∆", new Font("Segoe UI", 7), new SolidBrush(Color.Blue), new PointF(xLectura, yPostemporal));
                                        pantallaGr.DrawString(diferencia, new Font("Tahoma", 7), new SolidBrush(Color.Blue), new PointF(xLectura + (int)tam4.Width, yPostemporal));
                                    }
                                    xLectura = xLectura + (int)anchoNumero.Width;
                                }
                                else
                                {
                                    if(xLectura + (int)anchoNumero.Width <= zonaGraf_xDer - (anchoFinalRef * 3))
                                    {
                                        pantallaGr.DrawString(referencia1, new Font("Tahoma", 7), new SolidBrush(cactual), new PointF(xLectura, yPostemporal));
                                    }
                                    xLectura = xLectura + (int)anchoNumero.Width;
                                }

                                // When enabled, the block at the right end shows the visible
                                // minimum, maximum and mean stored during the last full pass. Each
                                // value follows its own glyph in its own colour, one cell apart.
                                if(sonDelMismoArchivoYvuelta && mostrarMaximoMinimoMedia)
                                {
                                    int decismaxmin = Paneles[ panelActual ].esIndiceDeltaT(ind) ? 3 : getDecimalesParaCanal(IDCanal);
                                    string maximo;
                                    string minimo;
                                    string media;
                                    if(unidad == "seg")
                                    {
                                        minimo = herr.milisegs_a_tiempo((long)(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getMinimoVisibleCanal() * 1000));
                                        maximo = herr.milisegs_a_tiempo((long)(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getMaximoVisibleCanal() * 1000));
                                        media = herr.milisegs_a_tiempo((long)(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getMediaVisibleCanal() * 1000));
                                    }
                                    else
                                    {
                                        minimo = Math.Round(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getMinimoVisibleCanal(), decismaxmin).ToString("F" + decismaxmin.ToString(), CultureInfo.InvariantCulture);
                                        maximo = Math.Round(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getMaximoVisibleCanal(), decismaxmin).ToString("F" + decismaxmin.ToString(), CultureInfo.InvariantCulture);
                                        media = Math.Round(Paneles[ panelActual ].getGrupoRenderable(ind).getCanalVisualizado(fcanal).getMediaVisibleCanal(), decismaxmin).ToString("F" + decismaxmin.ToString(), CultureInfo.InvariantCulture);
                                    }

                                    int xMaxMinMed = zonaGraf_xDer - (anchoFinalRef * 3);
                                    pantallaGr.DrawString("X", new Font("Lucida Bright Math Symbol", 7), new SolidBrush(Color.Blue), new PointF(xMaxMinMed, yPostemporal));
                                    pantallaGr.DrawString(minimo, new Font("Tahoma", 7), new SolidBrush(cactual), new PointF(xMaxMinMed + (int)tam4.Width, yPostemporal));

                                    xMaxMinMed = xMaxMinMed + anchoFinalRef;
                                    pantallaGr.DrawString("W", new Font("Lucida Bright Math Symbol", 7), new SolidBrush(Color.Red), new PointF(xMaxMinMed, yPostemporal));
                                    pantallaGr.DrawString(maximo, new Font("Tahoma", 7), new SolidBrush(cactual), new PointF(xMaxMinMed + (int)tam4.Width, yPostemporal));

                                    xMaxMinMed = xMaxMinMed + anchoFinalRef;
                                    pantallaGr.DrawString("¡", new Font("Lucida Bright Math Symbol", 7), new SolidBrush(Color.Orange), new PointF(xMaxMinMed, yPostemporal));
                                    pantallaGr.DrawString(media, new Font("Tahoma", 7), new SolidBrush(cactual), new PointF(xMaxMinMed + (int)tam4.Width, yPostemporal));
                                }
                            }
                        }
                        // The row advances by the filter label's height whether or not any channel
                        // matched.
                        yPostemporal = yPostemporal + (int)tampla.Height;
                    }
                }
            }

            //plotea circuito y resaltado de circuito en posición del punto principal del muestreo master!

            if(mostrarCircuito)
            {
                //dibuja circuito del muestreo master
                indiceMuestreoMostrarCircuito = getIndiceMuestreoMaster();
                // The circuit is drawn only for a master sampling that has GPS information. It is
                // a path of the latitude and longitude samples inside a box in the plot zone, with
                // a dot at cursor 1's position.
                if(indiceMuestreoMostrarCircuito != -1)
                {
                    if(Muestreos[ indiceMuestreoMostrarCircuito ].getTieneInfoGPS())
                    {
                        pantallaOcultaGr.SetClip(new Rectangle(zonaGraf_xIzq, zonaGraf_ySup + 1, zonaGraf_xDer - zonaGraf_xIzq, zonaGraf_yInf - zonaGraf_ySup));
                        int lat = Muestreos[ indiceMuestreoMostrarCircuito ].getIndiceCanalGPSLatitude();
                        int longi = Muestreos[ indiceMuestreoMostrarCircuito ].getIndiceCanalGPSLongitude();
                        // The point count comes from the longitude channel and is also used to
                        // index the latitude arrays, so both channels must hold at least that many
                        // samples.
                        int cantPuntos = (int)Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(longi).getCantMuestras();
                        Point[] circuito = new Point[cantPuntos];
                        // Raw pointers give direct access to each channel's time, distance and
                        // sample arrays, which is why the method is declared unsafe.
                        float* lati = Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(lat).getPunteroTiempos();
                        float* latd = Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(lat).getPunteroDistancias();
                        float* latm = Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(lat).getPunteroMuestras();
                        float* loni = Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(longi).getPunteroTiempos();
                        float* lond = Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(longi).getPunteroDistancias();
                        float* lonm = Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(longi).getPunteroMuestras();
                        float difLati = Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(lat).getMaximo() - Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(lat).getMinimo();
                        float difLongi = Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(longi).getMaximo() - Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(longi).getMinimo();

                        // When xGraficoCircuito is -1 or a stored size is negative, the box
                        // becomes 200 pixels wide, tall enough to keep the latitude-to-longitude
                        // ratio, and centred in the plot zone. Otherwise the stored box is kept. A
                        // latitude span of 0.01 and a longitude span of 0.02 give a height of 100.
                        if(xGraficoCircuito == -1 || anchoGraficoCircuito < 0 || altoGraficoCircuito < 0)
                        {
                            anchoGraficoCircuito = 200;
                            altoGraficoCircuito = (anchoGraficoCircuito * difLati) / difLongi;
                            xGraficoCircuito = zonaGraf_xIzq + (anchoZonaGraficable / 2) - (anchoGraficoCircuito / 2);
                            yGraficoCircuito = zonaGraf_ySup + (altoZonaGraficable / 2) - altoGraficoCircuito / 2;
                        }
                        // Degrees per pixel on each axis. In the example both come to 0.0001.
                        float latitudPorPixel = difLati / altoGraficoCircuito;
                        float longitudPorPixel = difLongi / anchoGraficoCircuito;
                        int ptos = 0;
                        float yActual = 0;
                        float xActual = 0;
                        float duracionMuestreo;
                        float latitudCursor, longitudCursor;

                        // Only points whose latitude time is within the sampling's getDuracionLong
                        // are added, in sample order.
                        duracionMuestreo = Muestreos[ indiceMuestreoMostrarCircuito ].getDuracionLong();

                        float origenLatitud = Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(lat).getMinimo();
                        float origenLongitud = Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(longi).getMinimo();

                        for(int i1 = 0; i1 < cantPuntos; i1++)
                        {
                            if(lati[ i1 ] <= duracionMuestreo)
                            {
                                float latitudActual = latm[ i1 ];
                                float longitudActual = lonm[ i1 ];
                                // Longitude runs left to right from the box's left edge, and
                                // latitude runs bottom to top from the box's bottom edge. At the
                                // example scale, a point 0.005 above the minimum latitude sits 50
                                // pixels above the bottom.
                                float xpx = xGraficoCircuito + ((longitudActual - origenLongitud) / longitudPorPixel);
                                float ypx = yGraficoCircuito + altoGraficoCircuito - ((latitudActual - origenLatitud) / latitudPorPixel);

                                circuito[ ptos ].X = (int)xpx;
                                circuito[ ptos ].Y = (int)ypx;
                                ptos++;

                                // The dot follows the latest point whose time is at or before
                                // cursor 1, or whose distance is in distance mode. The x and y are
                                // updated by separate tests on the two channels' arrays, so each
                                // coordinate advances on its own.
                                if(modoEjeX == MODO_EN_TIEMPOS)
                                {
                                    if(lati[ i1 ] <= tiempoDistanciaCursor1)
                                    {
                                        longitudCursor = lonm[ i1 ];
                                        xActual = xGraficoCircuito + ((longitudCursor - origenLongitud) / longitudPorPixel);
                                    }

                                    if(loni[ i1 ] <= tiempoDistanciaCursor1)
                                    {
                                        latitudCursor = latm[ i1 ];
                                        yActual = yGraficoCircuito + altoGraficoCircuito - ((latitudCursor - origenLatitud) / latitudPorPixel);
                                    }
                                }
                                else
                                {
                                    if(latd[ i1 ] <= tiempoDistanciaCursor1)
                                    {
                                        latitudCursor = latm[ i1 ];
                                        yActual = yGraficoCircuito + altoGraficoCircuito - ((latitudCursor - Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(lat).getMinimo()) / latitudPorPixel);
                                    }

                                    if(lond[ i1 ] <= tiempoDistanciaCursor1)
                                    {
                                        longitudCursor = lonm[ i1 ];
                                        xActual = xGraficoCircuito + ((longitudCursor - Muestreos[ indiceMuestreoMostrarCircuito ].getCanal(longi).getMinimo()) / longitudPorPixel);
                                    }
                                }
                            }
                        }
                        // The path uses the sampling's colour at alpha 80, so it stays faint over
                        // the curves.
                        Color ctt = Muestreos[ indiceMuestreoMostrarCircuito ].getColorMuestreo();
                        Pen pc = new Pen(Color.FromArgb(80, (int)ctt.R, (int)ctt.G, (int)ctt.B));
                        pantallaGr.DrawLines(pc, circuito);
                        // The ellipse's top-left corner is the cursor point, so the dot sits
                        // slightly right of and below the exact position.
                        pantallaGr.DrawEllipse(new Pen(Color.Black, 2), xActual, yActual, 8, 8);
                        pantallaGr.FillEllipse(Brushes.Red, xActual, yActual, 7, 7);

                    }
                }
                // Restores the control-sized clip on the bitmap's Graphics.
                pantallaOcultaGr.SetClip(new Rectangle(control_xIzq + 1, control_ySup + 1, control_xDer - control_xIzq, control_yInf - control_ySup));
            }

            // graficaGPStracking runs after the overlays and before both Graphics objects are
            // disposed.
            graficaGPStracking();

            // Releases both Graphics objects. The bitmap itself stays assigned to the control as
            // its image.
            pantallaGr.Dispose();
            pantallaOcultaGr.Dispose();

            //dibujar el reporte
            if(Paneles[ panelActual ].getTipoContenido() == tipoPanel.PANEL_TIPO_PLANILLAS)
            {
                // Panels of type PANEL_TIPO_PLANILLAS show reportePanel over the plot zone. On a
                // full redraw it is resized to the zone, filled by armaReporte, added to the
                // control and brought to the front. A partial call leaves it as it was, and any
                // other panel type hides it.
                if(recalcularGrafico)
                {
                    reportePanel.Left = zonaGraf_xIzq; reportePanel.Top = zonaGraf_ySup; reportePanel.Width = (int)anchoZonaGraficable; reportePanel.Height = (int)altoZonaGraficable; reportePanel.Visible = true;
                    armaReporte();

                    pantallaPlot.Controls.Add(reportePanel);
                    reportePanel.BringToFront();
                }
            }
            else
            {
                reportePanel.Visible = false;
            }
        }
    }
}
