/*
 * Handles keyboard and mouse input on the plot: closing a loaded sample from the list, panning and
 * zooming the visible time/distance window, moving the two cursors, shifting one file against the
 * others, resizing the circuit image, and dragging the boundary between stacked channel groups.
 * The handlers share view state on the class, mainly the window edges
 * tiempoDistanciaIzqPantalla/tiempoDistanciaDerPantalla, the two cursor positions and each
 * sample's horizontal scroll. After changing that state they call graficaPlot to redraw. The
 * mouse-move handler reads mode flags such as moviendoCircuito, moviendoCursor1/2, haciendoZoom
 * and resizandoGrupo. It writes hover flags, resize limits and group indices for the next press to
 * use. Most changes also set PRY_modificadoProyectoActual so the project counts as modified.
 */
using CSampler_Pro.Properties;
using CsvHelper;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.CodeDom;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ToolTip = System.Windows.Forms.ToolTip;


namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        /// <summary>
        /// On Delete, finds the highlighted row in the loaded-samples list and hides the matching
        /// sample. A row counts as highlighted when SubItems[1] has the MenuHighlight back color,
        /// which takes the label from column 0. It also counts when SubItems[3] has that color,
        /// which takes the label from column 2.
        /// </summary>
        public void muestreosCargados_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (getCantMuestreos() == 0)
                {
                    return;
                }

                if (getIndiceMuestreoMaster() == -1)
                {
                    return;
                }

                string cadenaBuscada = "";
                // Only the first highlighted cell found is used; assigning Items.Count to i ends
                // the loop right after the match.
                for (int i = 0; i < muestreosCargados.Items.Count; i++)
                {
                    if (muestreosCargados.Items[i].SubItems[1].BackColor == SystemColors.MenuHighlight)
                    {
                        cadenaBuscada = muestreosCargados.Items[i].Text;
                        i = muestreosCargados.Items.Count;
                    }
                    else if (muestreosCargados.Items[i].SubItems.Count > 2 && muestreosCargados.Items[i].SubItems[3].BackColor == SystemColors.MenuHighlight)
                    {
                        cadenaBuscada = muestreosCargados.Items[i].SubItems[2].Text;
                        i = muestreosCargados.Items.Count;
                    }
                }
                // No highlighted row means nothing was selected, so the key is ignored.
                if (cadenaBuscada == "")
                {
                    return;
                }

                // En cadenaBuscada hay un "P" o un "M<num>"
                int ordenCargaBuscado = -1;
                // The label "P" maps to load order 0; any other label drops its first character
                // and parses the rest, so "M3" gives 3. int.Parse throws if the rest is not a
                // number.
                if (cadenaBuscada.CompareTo("P") == 0)
                {
                    ordenCargaBuscado = 0;
                }
                else
                {
                    ordenCargaBuscado = int.Parse(cadenaBuscada.Substring(1, cadenaBuscada.Length - 1));
                }

                // Averiguamos el indice en Muestreos
                int indiceACerrar = -1;
                // Takes the first visible sample with that load order; hidden samples are skipped,
                // so a sample already closed cannot be matched again.
                for (int i = 0; i < getCantMuestreos(); i++)
                {
                    if (Muestreos[i].getVisible() && Muestreos[i].getOrdenCarga() == ordenCargaBuscado)
                    {
                        indiceACerrar = i;
                        i = getCantMuestreos();
                    }
                }
                if (indiceACerrar == -1)
                {
                    return;
                }

                // Lo cerramos
                setVisibleMuestreo(indiceACerrar, false);
                // The sample is only hidden, not removed from Muestreos, so indices into Muestreos
                // stay valid. Its channels, identified by file and lap number, are removed from
                // every group of every panel, and each group's min/max is recomputed so the
                // vertical scaling no longer includes the removed data.
                for (int i = 0; i < Paneles.Count(); i++)
                {
                    for (int j = 0; j < Paneles[i].getCantGruposRenderizables(); j++)
                    {
                        Paneles[i].getGrupoRenderable(j).borraCanalesDeArchivo(Muestreos[indiceACerrar].getArchivoPla(), Muestreos[indiceACerrar].getNroVuelta());
                        Paneles[i].getGrupoRenderable(j).recalculaMaxMinGrupo();
                    };

                }

                // Rebuilds the list first so the closed row disappears, then redraws the plot and
                // the rest of the interface.
                muestraMuestreosCargados();
                refrescaGrafico();
                refrescaInterface();

            }
        }

        /// <summary>
        /// Each key block below is a separate if, not else-if, so one press can run several blocks.
        /// With no file being shifted, Ctrl+Right pans the window and then the plain Right block
        /// also moves cursor 1. Subtract while moving the circuit shrinks the image and then also
        /// pops a zoom.
        /// </summary>
        public void pantallaPlot_KeyDown(object sender, KeyEventArgs e)
        {
            // Pan step is one fortieth of the visible span; for a window 0..80 this gives 2, and
            // the larger step used with Ctrl is 4 times that, 8.
            float porcMov = (tiempoDistanciaDerPantalla - tiempoDistanciaIzqPantalla) / 40;
            float porcMovShift = porcMov * 4;

            float porcMovZoom = porcMov;

            // The letter shortcuts run only when the panel-name text box is absent or hidden, so
            // typing a name does not open forms; the other keys below are not guarded this way.
            if (TextBoxNombrePanel == null || TextBoxNombrePanel.Visible == false)
            {
                // Atajos de forms
                if (e.KeyCode == Keys.D)
                {
                    abreFormularios("formdatosgraficar");
                }
                else if (e.KeyCode == Keys.L)
                {
                    abreFormularios("formlistacanales");
                }

                else if (e.KeyCode == Keys.G)
                {
                    abreFormularios("formgpstracking");
                }

                else if (e.KeyCode == Keys.J)
                {
                    toggleColorUnicoPrincipal();
                }


            }

            // Zoom
            if (e.Control && e.KeyCode == Keys.Up)
            {
                // The total is refreshed first so the clamp on the right edge uses the current
                // data length.
                ajustaTiempoDistanciaTotal();
                pushZoom(tiempoDistanciaIzqPantalla, tiempoDistanciaDerPantalla);
                float tiempoDesde = tiempoDistanciaCursor1 - tiempoTotalMostrado * 35 / 100;
                float tiempoHasta = tiempoDistanciaCursor1 + tiempoTotalMostrado * 35 / 100;
                int cantPasos = (int)(tiempoDesde / porcMovZoom);
                tiempoDistanciaIzqPantalla = cantPasos * porcMovZoom;
                if (tiempoDistanciaIzqPantalla <= 0)
                {
                    tiempoDistanciaIzqPantalla = 0;
                }

                cantPasos = (int)(tiempoHasta / porcMovZoom);
                tiempoDistanciaDerPantalla = cantPasos * porcMovZoom;
                if (tiempoDistanciaDerPantalla > tiempoDistanciaTotal)
                {
                    tiempoDistanciaDerPantalla = tiempoDistanciaTotal;
                }


                graficaPlot(true);
            }

            // Dezoom
            if (e.Control && e.KeyCode == Keys.Down)
            {
                ajustaTiempoDistanciaTotal();
                pushZoom(tiempoDistanciaIzqPantalla, tiempoDistanciaDerPantalla);
                float tiempoDesde = tiempoDistanciaCursor1 - tiempoTotalMostrado * 65 / 100;
                float tiempoHasta = tiempoDistanciaCursor1 + tiempoTotalMostrado * 65 / 100;
                int cantPasos = (int)(tiempoDesde / porcMovZoom);
                tiempoDistanciaIzqPantalla = cantPasos * porcMovZoom;
                if (tiempoDistanciaIzqPantalla <= 0)
                {
                    tiempoDistanciaIzqPantalla = 0;
                }

                cantPasos = (int)(tiempoHasta / porcMovZoom);
                tiempoDistanciaDerPantalla = cantPasos * porcMovZoom;
                if (tiempoDistanciaDerPantalla > tiempoDistanciaTotal)
                {
                    tiempoDistanciaDerPantalla = tiempoDistanciaTotal;
                }

                graficaPlot(true);

            }

            // Reducir/Aumentar tamaño de imagen de circuito
            if (e.KeyCode == Keys.Add && moviendoCircuito)
            {
                if (anchoGraficoCircuito >= anchoZonaGraficable || altoGraficoCircuito >= altoZonaGraficable)
                    return;
                anchoGraficoCircuito++;
                altoGraficoCircuito++;
                PRY_modificadoProyectoActual = true;
                graficaPlot(false);

            }

            // Subtract shrinks the circuit image by one pixel per side, stopping at 50 pixels. The
            // later Subtract block still runs afterwards unless this one returned.
            if (e.KeyCode == Keys.Subtract && moviendoCircuito)
            {
                if (anchoGraficoCircuito <= 50 || altoGraficoCircuito <= 50)
                    return;
                anchoGraficoCircuito--;
                altoGraficoCircuito--;
                PRY_modificadoProyectoActual = true;
                graficaPlot(false);
            }

            // Dezoom
            if (e.KeyCode == Keys.Subtract)
            {

                // popZoom returns the window saved by an earlier Ctrl+Up/Down, or null when the
                // stack is empty, in which case nothing changes.
                Zoom zoomAnterior = popZoom();
                if (zoomAnterior != null)
                {
                    tiempoDistanciaIzqPantalla = zoomAnterior.getTiempoDistanciaDesde();
                    tiempoDistanciaDerPantalla = zoomAnterior.getTiempoDistanciaHasta();

                    float tiempoTotal = Math.Abs(zoomAnterior.getTiempoDistanciaHasta() - zoomAnterior.getTiempoDistanciaDesde());

                    // Cursors are placed just inside the restored window at 3% and 97% of its
                    // width; for a window 20..120 they land at 23 and 117.
                    tiempoDistanciaCursor1 = zoomAnterior.getTiempoDistanciaDesde() + tiempoTotal * 3 / 100;
                    tiempoDistanciaCursor2 = zoomAnterior.getTiempoDistanciaDesde() + tiempoTotal * 97 / 100;

                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);

                }
            }


            // Mostrar todos los datos con click de la tecla T
            if (e.KeyCode == Keys.T)
            {
                // T shows the whole recording from 0 to the total. When the total is 0 there is no
                // data, and it returns before the zoom history is cleared.
                ajustaTiempoDistanciaTotal();
                tiempoDistanciaIzqPantalla = 0;
                tiempoDistanciaDerPantalla = tiempoDistanciaTotal;
                if (tiempoDistanciaDerPantalla == 0)
                {
                    return;
                }

                clearZooms();

                PRY_modificadoProyectoActual = true;
                graficaPlot(true);

            }

            // 1 toggles cursor 1 and, whether it turns on or off, moves it to the mouse's
            // time/distance. If the mouse is horizontally outside the drawable area, it goes to
            // pixel anchoZonaGraficable/2 instead.
            if (e.KeyCode == Keys.D1 || e.KeyCode == Keys.NumPad1)
            {

                Point posicionMouse = System.Windows.Forms.Control.MousePosition;
                Point pointClient = pantallaPlot.PointToClient(posicionMouse);

                visibleCursor1 = !visibleCursor1;
                if (pointClient.X < zonaGraf_xIzq || pointClient.X > zonaGraf_xDer)
                {
                    tiempoDistanciaCursor1 = getTiempoDistanciaDePixel(anchoZonaGraficable / 2);
                }
                else
                {
                    tiempoDistanciaCursor1 = getTiempoDistanciaDePixel(pointClient.X);
                }
                graficaPlot(false);

            }

            // 2 does the same for cursor 2.
            if (e.KeyCode == Keys.D2 || e.KeyCode == Keys.NumPad2)
            {
                Point posicionMouse = System.Windows.Forms.Control.MousePosition;
                Point pointClient = pantallaPlot.PointToClient(posicionMouse);

                visibleCursor2 = !visibleCursor2;
                if (pointClient.X < zonaGraf_xIzq || pointClient.X > zonaGraf_xDer)
                {
                    tiempoDistanciaCursor2 = getTiempoDistanciaDePixel(anchoZonaGraficable / 2);
                }
                else
                {
                    tiempoDistanciaCursor2 = getTiempoDistanciaDePixel(pointClient.X);
                }

                graficaPlot(false);

            }

            // Ctrl+Right, when a file is being shifted (file 1 checked first), changes that
            // sample's scroll by the large step and returns. Going right subtracts from the
            // scroll. Otherwise it pans the window and both cursors right by the large step. This
            // only happens while the right edge is below the total, and there is no clamp, so the
            // last step can pass the end.
            if (e.Control && e.KeyCode == Keys.Right)
            {
                if (desplazandoArchivo1 && indiceArchivo1Desplazar != -1)
                {
                    Muestreos[indiceArchivo1Desplazar].setScrollX(Muestreos[indiceArchivo1Desplazar].getScrollX() + -porcMovShift);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (desplazandoArchivo2 && indiceArchivo2Desplazar != -1)
                {
                    Muestreos[indiceArchivo2Desplazar].setScrollX(Muestreos[indiceArchivo2Desplazar].getScrollX() + -porcMovShift);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }


                if (tiempoDistanciaDerPantalla < tiempoDistanciaTotal)
                {
                    tiempoDistanciaIzqPantalla += porcMovShift;
                    tiempoDistanciaDerPantalla += porcMovShift;
                    tiempoDistanciaCursor1 += porcMovShift;
                    tiempoDistanciaCursor2 += porcMovShift;
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                }

            }

            // Ctrl + RePag
            if (e.Control && e.KeyCode == Keys.Prior)
            {
                if (desplazandoArchivo1 && indiceArchivo1Desplazar != -1)
                {
                    Muestreos[indiceArchivo1Desplazar].setScrollX(Muestreos[indiceArchivo1Desplazar].getScrollX() + -tiempoTotalMostrado);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (desplazandoArchivo2 && indiceArchivo2Desplazar != -1)
                {
                    Muestreos[indiceArchivo2Desplazar].setScrollX(Muestreos[indiceArchivo2Desplazar].getScrollX() + -tiempoTotalMostrado);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }
                if (tiempoDistanciaDerPantalla < tiempoDistanciaTotal)
                {
                    tiempoDistanciaIzqPantalla += tiempoTotalMostrado;
                    tiempoDistanciaDerPantalla += tiempoTotalMostrado;
                    tiempoDistanciaCursor1 += tiempoTotalMostrado;
                    tiempoDistanciaCursor2 += tiempoTotalMostrado;
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                }

            }

            // Shift+Right works like Ctrl+Right with the small step, one fortieth of the span.
            if (e.Shift && e.KeyCode == Keys.Right)
            {
                if (desplazandoArchivo1 && indiceArchivo1Desplazar != -1)
                {
                    Muestreos[indiceArchivo1Desplazar].setScrollX(Muestreos[indiceArchivo1Desplazar].getScrollX() + -porcMov);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (desplazandoArchivo2 && indiceArchivo2Desplazar != -1)
                {
                    Muestreos[indiceArchivo2Desplazar].setScrollX(Muestreos[indiceArchivo2Desplazar].getScrollX() + -porcMov);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (tiempoDistanciaDerPantalla < tiempoDistanciaTotal)
                {
                    tiempoDistanciaIzqPantalla += porcMov;
                    tiempoDistanciaDerPantalla += porcMov;
                    tiempoDistanciaCursor1 += porcMov;
                    tiempoDistanciaCursor2 += porcMov;
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                }




            }

            // Shift+Left shifts the file or pans left by the small step. The step is cut down to
            // the current left edge so the window stops exactly at 0; with a left edge of 1 and a
            // step of 2, it moves by 1.
            if (e.Shift && e.KeyCode == Keys.Left)
            {
                if (desplazandoArchivo1 && indiceArchivo1Desplazar != -1)
                {
                    Muestreos[indiceArchivo1Desplazar].setScrollX(Muestreos[indiceArchivo1Desplazar].getScrollX() + porcMov);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (desplazandoArchivo2 && indiceArchivo2Desplazar != -1)
                {
                    Muestreos[indiceArchivo2Desplazar].setScrollX(Muestreos[indiceArchivo2Desplazar].getScrollX() + porcMov);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (tiempoDistanciaIzqPantalla - porcMov < 0)
                {
                    porcMov = tiempoDistanciaIzqPantalla;
                }

                tiempoDistanciaIzqPantalla -= porcMov;
                tiempoDistanciaDerPantalla -= porcMov;
                tiempoDistanciaCursor1 -= porcMov;
                tiempoDistanciaCursor2 -= porcMov;
                PRY_modificadoProyectoActual = true;
                graficaPlot(true);
            }

            // Ctrl + Flecha izquierda
            if (e.Control && e.KeyCode == Keys.Left)
            {
                if (desplazandoArchivo1 && indiceArchivo1Desplazar != -1)
                {
                    Muestreos[indiceArchivo1Desplazar].setScrollX(Muestreos[indiceArchivo1Desplazar].getScrollX() + porcMovShift); 
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (desplazandoArchivo2 && indiceArchivo2Desplazar != -1)
                {
                    Muestreos[indiceArchivo2Desplazar].setScrollX(Muestreos[indiceArchivo2Desplazar].getScrollX() + porcMovShift);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (tiempoDistanciaIzqPantalla - porcMovShift < 0)
                {
                    porcMovShift = tiempoDistanciaIzqPantalla;
                }

                tiempoDistanciaIzqPantalla -= porcMovShift;
                tiempoDistanciaDerPantalla -= porcMovShift;
                tiempoDistanciaCursor1 -= porcMovShift;
                tiempoDistanciaCursor2 -= porcMovShift;
                PRY_modificadoProyectoActual = true;
                graficaPlot(true);
            }
            // Ctrl + AvPag
            if (e.Control && e.KeyCode == Keys.Next)
            {
                if (desplazandoArchivo1 && indiceArchivo1Desplazar != -1)
                {
                    Muestreos[indiceArchivo1Desplazar].setScrollX(Muestreos[indiceArchivo1Desplazar].getScrollX() + tiempoTotalMostrado);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (desplazandoArchivo2 && indiceArchivo2Desplazar != -1)
                {
                    Muestreos[indiceArchivo2Desplazar].setScrollX(Muestreos[indiceArchivo2Desplazar].getScrollX() + tiempoTotalMostrado);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (tiempoDistanciaIzqPantalla - tiempoTotalMostrado < 0)
                {
                    tiempoTotalMostrado = tiempoDistanciaIzqPantalla;
                }

                tiempoDistanciaIzqPantalla -= tiempoTotalMostrado;
                tiempoDistanciaDerPantalla -= tiempoTotalMostrado;
                tiempoDistanciaCursor1 -= tiempoTotalMostrado;
                tiempoDistanciaCursor2 -= tiempoTotalMostrado;
                PRY_modificadoProyectoActual = true;
                graficaPlot(true);
            }


            // Flecha hacia la derecha
            if (e.KeyCode == Keys.Right)
            {
                if (desplazandoArchivo1 && indiceArchivo1Desplazar != -1)
                {
                    Muestreos[indiceArchivo1Desplazar].setScrollX(Muestreos[indiceArchivo1Desplazar].getScrollX() + -tiemposDistanciasPorPixel);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (desplazandoArchivo2 && indiceArchivo2Desplazar != -1)
                {
                    Muestreos[indiceArchivo2Desplazar].setScrollX(Muestreos[indiceArchivo2Desplazar].getScrollX() + -tiemposDistanciasPorPixel);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (tiempoDistanciaCursor1 + tiemposDistanciasPorPixel < getTiempoDistanciaDePixel(zonaGraf_xDer))
                {
                    tiempoDistanciaCursor1 += tiemposDistanciasPorPixel;
                    graficaPlot(true);
                }
            }

            // Flecha hacia la izquierda
            if (e.KeyCode == Keys.Left)
            {

                if (desplazandoArchivo1 && indiceArchivo1Desplazar != -1)
                {
                    Muestreos[indiceArchivo1Desplazar].setScrollX(Muestreos[indiceArchivo1Desplazar].getScrollX() + tiemposDistanciasPorPixel);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (desplazandoArchivo2 && indiceArchivo2Desplazar != -1)
                {
                    Muestreos[indiceArchivo2Desplazar].setScrollX(Muestreos[indiceArchivo2Desplazar].getScrollX() + tiemposDistanciasPorPixel);
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                    return;
                }

                if (tiempoDistanciaCursor1 - tiemposDistanciasPorPixel > getTiempoDistanciaDePixel(zonaGraf_xIzq))
                {
                    tiempoDistanciaCursor1 -= tiemposDistanciasPorPixel;
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                }

            }

            // Flecha hacia arriba
            if (e.KeyCode == Keys.Up)
            {
                if (tiempoDistanciaCursor2 + tiemposDistanciasPorPixel < getTiempoDistanciaDePixel(zonaGraf_xDer))
                {
                    tiempoDistanciaCursor2 += tiemposDistanciasPorPixel;
                    PRY_modificadoProyectoActual = true;
                    graficaPlot(true);
                }
            }

            // Flecha hacia abajo

            if (e.KeyCode == Keys.Down && tiempoDistanciaCursor2 - tiemposDistanciasPorPixel > getTiempoDistanciaDePixel(zonaGraf_xIzq))
            {
                tiempoDistanciaCursor2 -= tiemposDistanciasPorPixel;
                PRY_modificadoProyectoActual = true;
                graficaPlot(true);
            }


        }

        /// <summary>
        /// A new sample can be added when none is loaded or when every loaded sample has the same
        /// time base; the first mismatch returns false. Samples hidden with Delete are still in
        /// Muestreos, so they also count.
        /// </summary>
        public bool sePuedeAgregarMuestreo(long baseTiempo)
        {
            // Si el vector de graficos esta vacio se lo puede agregar
            if (Muestreos.Count == 0)
            {
                return true;
            }


            for (int i = 0; i < Muestreos.Count; i++)
            {
                if (Muestreos[i].getBaseTiempo() != baseTiempo)
                {
                    return false;
                }
            }

            return true;

        }

        private void pantallaPlot_Paint(object sender, PaintEventArgs e)
        {

        }


        public long getBaseDeTiempo()
        {
            return this.baseDeTiempo;
        }

        /// <summary>
        /// Places the plot control from percentage margins of the form's client size. The cast to
        /// int applies to the percentage before multiplying, so fractional margins are truncated: a
        /// 5.7% left margin on a 1000-pixel form gives 5*1000/100 = 50.
        /// </summary>
        public void resize()
        {
            pantallaPlot.Left = (int)controlPorcMargenIzq * formulario.ClientSize.Width / 100;
            pantallaPlot.Top = (int)controlPorcMargenSup * formulario.ClientSize.Height / 100;

            float porcAnchoGrafica = 100 - controlPorcMargenIzq - controlPorcMargenDer;
            pantallaPlot.Width = (int)porcAnchoGrafica * formulario.ClientSize.Width / 100;

            float porcAltoGrafica = 100 - controlPorcMargenSup - controlPorcMargenInf;
            pantallaPlot.Height = (int)porcAltoGrafica * formulario.ClientSize.Height / 100;
            graficaPlot(true);
        }

        
        /// <summary>
        /// Checks run in order of priority: moving the circuit image, dragging a cursor, hover over
        /// a cursor, the zoom rubber band, resizing a group, and hover over a group separator.
        /// Earlier cases return before later ones run.
        /// </summary>
        public void pantallaPlot_MouseMove(Object sender, MouseEventArgs e)
        {

            if (moviendoCircuito)
            {
                // The image follows the mouse only while it fits entirely inside the drawable
                // area. A redraw happens even when the position was rejected.
                if (e.X >= zonaGraf_xIzq && e.X + anchoGraficoCircuito <= zonaGraf_xDer && e.Y >= zonaGraf_ySup && e.Y <= zonaGraf_yInf - altoGraficoCircuito)
                {
                    xGraficoCircuito = e.X;
                    yGraficoCircuito = e.Y;
                }
                PRY_modificadoProyectoActual = true;
                graficaPlot(false);
                return;
            }

            if (!haciendoZoom && !resizandoGrupo)
            {
                // While dragging a cursor, the position is updated only inside the drawable area.
                // Cursor 1 takes priority if both flags are set, and for cursor 2 the pixel x is
                // also stored.
                if (moviendoCursor1 || moviendoCursor2)
                {
                    if (e.X >= zonaGraf_xIzq && e.X <= zonaGraf_xDer && e.Y >= zonaGraf_ySup && e.Y <= zonaGraf_yInf)
                    {
                        if (moviendoCursor1)
                        {
                            tiempoDistanciaCursor1 = getTiempoDistanciaDePixel(e.X);
                            PRY_modificadoProyectoActual = true;
                            graficaPlot(false);
                            return;
                        }
                        else if (moviendoCursor2)
                        {
                            xCursor2 = e.X;
                            tiempoDistanciaCursor2 = getTiempoDistanciaDePixel(e.X);
                            PRY_modificadoProyectoActual = true;
                            graficaPlot(false);
                            return;
                        }
                    }
                }
            }

            // When nothing is being dragged, being within 2 pixels of a visible cursor's x shows
            // the horizontal resize pointer and sets its hover flag. Cursor 1 is checked first,
            // and the return skips the separator check.
            if (!haciendoZoom && !moviendoCursor1 && !moviendoCursor2 && !resizandoGrupo)
            {
                mouseSobreCursor1 = false;
                mouseSobreCursor2 = false;
                if (e.X >= zonaGraf_xIzq && e.X <= zonaGraf_xDer && e.Y >= zonaGraf_ySup && e.Y <= zonaGraf_yInf)
                {
                    if (visibleCursor1 && e.X >= xCursor1 - 2 && e.X <= xCursor1 + 2)
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeWE;
                        mouseSobreCursor1 = true;
                        mouseSobreCursor2 = false;
                        return;
                    }

                    if (visibleCursor2 && e.X >= xCursor2 - 2 && e.X <= xCursor2 + 2)
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeWE;
                        mouseSobreCursor1 = false;
                        mouseSobreCursor2 = true;
                        return;
                    }
                }
            }


            // FillReversibleRectangle inverts screen pixels, so drawing the same rectangle twice
            // restores them. The old band is drawn again to erase it, the end x is updated, then
            // the new band is drawn. Dragging left of the start gives a negative width.
            if (haciendoZoom)
            {
                // Vuelvo a borrar lo anterior
                if (e.X >= zonaGraf_xIzq && e.X <= zonaGraf_xDer && e.Y >= zonaGraf_ySup && e.Y <= zonaGraf_yInf)
                {
                    // Borro el cuadrado anterior
                    ControlPaint.FillReversibleRectangle(pantallaPlot.RectangleToScreen(new System.Drawing.Rectangle((int)xDesdeZoom, zonaGraf_ySup, (int)xHastaZoom - (int)xDesdeZoom, zonaGraf_yInf - zonaGraf_ySup)), Color.Black);
                    xHastaZoom = e.X;
                    // Pinto el nuevo
                    ControlPaint.FillReversibleRectangle(pantallaPlot.RectangleToScreen(new System.Drawing.Rectangle((int)xDesdeZoom, zonaGraf_ySup, (int)xHastaZoom - (int)xDesdeZoom, zonaGraf_yInf - zonaGraf_ySup)), Color.Black);

                }
            }

            // While resizing, the shared boundary of the two adjacent groups moves to the mouse y,
            // but only strictly between the limits set when hover began.
            if (resizandoGrupo)
            {
                if (e.Y > limiteResizeYarribaGrupo && e.Y < limiteResizeYabajoGrupo)
                {
                    // The plot is redrawn before the guide line is drawn on top, so the previous
                    // line is wiped.
                    graficaPlot(false);
                    Graphics g = pantallaPlot.CreateGraphics();
                    Paneles[panelActual].getGrupoRenderable(grupoArribaResize).setyAbajo(e.Y);
                    Paneles[panelActual].getGrupoRenderable(grupoAbajoResize).setyArriba(e.Y);

                    float altoGArriba = Paneles[panelActual].getGrupoRenderable(grupoArribaResize).getyAbajo() - Paneles[panelActual].getGrupoRenderable(grupoArribaResize).getyArriba();
                    float altoGAbajo = Paneles[panelActual].getGrupoRenderable(grupoAbajoResize).getyAbajo() - Paneles[panelActual].getGrupoRenderable(grupoAbajoResize).getyArriba();
                    // Heights become percentages of the drawable height. With the area spanning
                    // 100..500 and groups 100..300 and 300..500, moving to 250 gives 150 and 250
                    // pixels, or 37.5% and 62.5%.
                    Paneles[panelActual].getGrupoRenderable(grupoArribaResize).setPorcAltoGrupo((altoGArriba * 100) / (zonaGraf_yInf - zonaGraf_ySup));
                    Paneles[panelActual].getGrupoRenderable(grupoAbajoResize).setPorcAltoGrupo((altoGAbajo * 100) / (zonaGraf_yInf - zonaGraf_ySup));


                    Pen p = new Pen(Color.FromArgb(180, 180, 180), 3);
                    g.DrawLine(p, zonaGraf_xIzq, e.Y, zonaGraf_xDer, e.Y);
                    p.Dispose();
                    g.Dispose();


                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeNS;
                }

                // Returns even when the mouse is outside the limits, so the separator hover check
                // does not run during a resize.
                return;
            }



            // The hover flag is cleared on every move and set again only if the pointer is still
            // on a separator.
            mouseSobreLineaSeparadoraGrupos = false;
            if (!haciendoZoom && !moviendoCursor1 && !moviendoCursor2 && !resizandoGrupo)
            {
                if (e.X >= zonaGraf_xIzq && e.X <= zonaGraf_xDer && e.Y >= zonaGraf_ySup && e.Y <= zonaGraf_yInf)
                {

                    // The loop stops before the last group, because the bottom of the last group
                    // has no group below it to resize against. Without a break, a later matching
                    // boundary overrides an earlier one.
                    for (int i = 0; i < Paneles[panelActual].getCantGruposRenderizables() - 1; i++)
                    {
                        float yArriba = Paneles[panelActual].getGrupoRenderable(i).getyArriba();

                        float yAbajo = Paneles[panelActual].getGrupoRenderable(i).getyAbajo();


                        // Valido si esta sobre la linea de yAbajo
                        if (e.Y >= yAbajo - 2 && e.Y <= yAbajo + 2)
                        {
                            mouseSobreLineaSeparadoraGrupos = true;
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeNS;
                            // The limits keep the boundary 50 pixels below the upper group's top
                            // and 50 pixels above the lower group's bottom, so neither group can
                            // shrink below 50 pixels.
                            limiteResizeYarribaGrupo = yArriba + 50; // Un poco arriba no se permite bajar
                            limiteResizeYabajoGrupo = Paneles[panelActual].getGrupoRenderable(i + 1).getyAbajo() - 50; // Un poco abajo no se permite bajar;
                            grupoArribaResize = i;
                            grupoAbajoResize = i + 1;
                        }

                    }

                }

                return;
            }

        }
    }

}
