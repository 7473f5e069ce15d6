/*
 * Converts between screen pixels and the time-or-distance X axis, and holds the view window, a
 * stack of zoom steps and two cursors whose pixel and axis positions are stored separately. It
 * keeps the Muestreo list in step with the panels: setVisibleMuestreo gives each visible entry a
 * load order that doubles as its index into ColoresMuestreos and recalculates group ranges, then
 * calls ajustaTiempoDistanciaTotal and RecargarCanalesCalculados, while muestraMuestreosCargados
 * lists the visible entries two per row in that order. cantMuestreosVisibles is shared state that
 * has to match the number of visible entries. nuevoProyecto rebuilds an empty project with one
 * panel, and cargaProyecto reads a version header and hands the file to the loader for that
 * version before resetting group margins and redrawing. Two Bresenham routines give either a
 * line's points or the y at one x.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CsvHelper;
using System.Security.Cryptography;



namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        //pasa de pixel a tiempo o distancia
        public float getTiempoDistanciaDePixel(float pixel)
        {
            //esto solo es valido cuando estoy trabajando en el border interno de la picturebox cuando field of view es valido
            return ((float)Math.Round(tiempoDistanciaIzqPantalla / tiemposDistanciasPorPixel) + (pixel - zonaGraf_xIzq)) * tiemposDistanciasPorPixel;
        }

        //pasa de tiempo o distancia a pixel
        public float getPixeldeTiempoDistancia(float tiempoDistancia)
        {
            // Inverse of getTiempoDistanciaDePixel, except that one rounds the left edge to whole
            // pixel steps and this one does not, so a round trip can land up to half a pixel off.
            // Example: zonaGraf_xIzq 50, left edge 1000, 10 units per pixel. The value 1500 gives
            // 50 + 500 / 10 = 100, and pixel 100 maps back to (100 + 50) * 10 = 1500. Values left
            // of the window give pixels below zonaGraf_xIzq, and nothing is clamped.
            return zonaGraf_xIzq + (tiempoDistancia - tiempoDistanciaIzqPantalla) / tiemposDistanciasPorPixel;
        }

        /// <summary>
        /// Plain setter. The window edges and the total are only stored, so nothing here redraws or
        /// checks that the left edge stays below the right one.
        /// </summary>
        public void setTiempoDistanciaIzqPantalla(float ti)
        {
            tiempoDistanciaIzqPantalla = ti;
        }

        public void setTiempoDistanciaDerPantalla(float td)
        {
            tiempoDistanciaDerPantalla = td;
        }

        /// <summary>
        /// ajustaTiempoDistanciaTotal overwrites this value from the displayed channels whenever
        /// visibility changes.
        /// </summary>
        public void setTiempoDistanciaTotal(float tt)
        {
            tiempoDistanciaTotal = tt;
        }

        public float getTiempoDistanciaIzqPantalla()
        {
            return tiempoDistanciaIzqPantalla;
        }

        public float getTiempoDistanciaDerPantalla()
        {
            return tiempoDistanciaDerPantalla;
        }

        public float getTiempoDistanciaTotal()
        {
            return tiempoDistanciaTotal;
        }

        //hacemos zoom tamaño: td->th
        public void pushZoom(float td, float th)
        {
            // Zooms is a stack, so popZoom hands back the most recently pushed pair first.
            Zooms.Push(new Zoom(td, th));
        }

        public Zoom popZoom()
        {
            // An empty stack yields null instead of throwing, so callers must test the result
            // before using it.
            if (Zooms.Count() == 0)
            {
                return null;
            }

            return Zooms.Pop();
        }

        public void clearZooms()
        {
            // nuevoProyecto calls this, so zoom history never carries over into a new project.
            Zooms.Clear();
        }

        ///////////////
        //para cursores
        ///////////////
        public bool estaVisibleCursor1()
        {
            return visibleCursor1;
        }

        public void setVisibleCursor1(bool valor)
        {
            visibleCursor1 = valor;
        }

        public float getXcursor1()
        {
            return xCursor1;
        }

        /// <summary>
        /// The pixel position and the axis position of a cursor are separate fields, and setting
        /// one does not update the other, so callers have to keep them in step. nuevoProyecto, for
        /// instance, leaves xCursor1 at 0 while putting the cursor's axis value at half the initial
        /// window.
        /// </summary>
        public void setXCursor1(float valor)
        {
            xCursor1 = valor;
        }

        public float getTiempoDistanciaCursor1()
        {
            return tiempoDistanciaCursor1;
        }

        public void setTiempoDistanciaCursor1(float valor)
        {
            tiempoDistanciaCursor1 = valor;
        }

        public bool estaVisibleCursor2()
        {
            return visibleCursor2;
        }

        public void setVisibleCursor2(bool valor)
        {
            visibleCursor2 = valor;
        }

        public float getXcursor2()
        {
            return xCursor2;
        }

        public void setXCursor2(float valor)
        {
            xCursor2 = valor;
        }

        public float getTiempoDistanciaCursor2()
        {
            return tiempoDistanciaCursor2;
        }

        public void setTiempoDistanciaCursor2(float valor)
        {
            tiempoDistanciaCursor2 = valor;
        }

        public int getCantMuestreos()
        {
            return Muestreos.Count();
        }

        public Muestreo getMuestreo(int m)
        {
            // There is no bounds check here. The index must lie within 0 to getCantMuestreos() -
            // 1, unlike setVisibleMuestreo, which returns quietly on a bad index.
            return Muestreos[m];
        }

        public int getCantPaneles()
        {
            return Paneles.Count();
        }

        public Panel getPanel(int p)
        {
            // The index must lie within 0 to getCantPaneles() - 1.
            return Paneles[p];
        }

        //esta pregunta es para verificar que aún no fue incluido ese canal en ese panel
        public bool estaCanalCargado(string canal)
        {
            //se supone que todos los canales cargados son del mismo tipo (del mismo panel)
            //por eso solo debo verificar si esta en el panel actual.
            for (int j = 0; j < Paneles[panelActual].getCantGruposRenderizables(); j++)
            {
                // Returns on the first matching group. A current panel with no groups answers
                // false.
                if (Paneles[panelActual].getGrupoRenderable(j).existeFiltro(canal))
                {
                    return true; //ya esta cargado!!
                }
            }

            return false;
        }

        //candado para evitar la recarga repetida del mismo muestreo..!!
        public bool estaMuestreoCargado(string archivoPLA)
        {

            // Compares file paths case-insensitively by lowering both sides, across every entry
            // whether visible or not. The lap number is ignored, so any lap of the same file
            // counts as loaded. archivoPLA must not be null.
            return Muestreos.Any(element => element.getArchivoPla().ToLower().Equals(archivoPLA.ToLower()));
        }

        /// <summary>
        /// Algoritmo Bresenham modificacado 
        /// http://forums.codeguru.com/showthread.php?534256-Bresenham-Straight-Line-Drawing-Algorithm&p=1992210#post1992210
        /// </summary>
        private long getYlineaBres(long InitialX, long InitialY, long FinalX, long FinalY, long xParametro)
        {


            // Returns the y that the walk from the initial to the final point reaches at x =
            // xParametro. Despite their names, shortLen starts as |dx| and longLen as |dy|. When
            // the line is steeper than 45 degrees, the initial coordinates, lengths and steps are
            // swapped so the loop always advances one unit along the major axis per step.
            bool yLonger = false;
            long shortLen = Math.Abs(FinalX - InitialX);
            long longLen = Math.Abs(FinalY - InitialY);
            long decInc, incVal;


            long shortInc = (FinalX - InitialX > 0) ? 1 : -1;
            if ((FinalY - InitialY) > 0)
            {
                incVal = 1;
            }
            else
            {
                incVal = -1;
            }
            longLen = Math.Abs(FinalY - InitialY);

            // Steep case: InitialX now holds the y coordinate and InitialY holds x. That is why
            // the match test inside the loop compares xParametro with InitialY and returns
            // InitialX. FinalX and FinalY are not swapped.
            if (longLen > shortLen)
            {
                yLonger = true;
                long swap = InitialX;
                InitialX = InitialY;
                InitialY = swap;

                swap = shortLen;
                shortLen = longLen;
                longLen = swap;

                swap = shortInc;
                shortInc = incVal;
                incVal = swap;

            }

            // Decision term of the integer algorithm: 2 * minor - major. Example for (0,0) to
            // (4,2): 2 * 2 - 4 = 0, so the first step also moves the minor coordinate.
            decInc = longLen * 2 - shortLen;

            // Walks the major-axis positions from the start up to one before the end. Trace for
            // (0,0) to (4,2) with xParametro 2: at x = 0, y moves to 1 and x to 1; at x = 1, x
            // moves to 2; at x = 2 the test matches and returns 1. On a steep line several points
            // share one x, and the first one reached is returned.
            for (long i = 0; i <= (shortLen - 1); i++)
            {
                //
                // produce o retorna y dependiendo del parámetro
                //
                if (yLonger)
                {
                    if (xParametro == InitialY)
                    {
                        return InitialX;
                    }
                }
                else
                {
                    if (xParametro == InitialX)
                    {
                        return InitialY;
                    }
                }

                //
                // Actualizo Y
                // 
                while (decInc >= 0)
                {
                    // Advances the minor coordinate as often as the error term allows, taking 2 *
                    // major off each time, so the term is below zero before the major step.
                    InitialY += incVal;
                    decInc -= shortLen * 2;
                }

                //
                // actualizo X
                //
                InitialX += shortInc;

                // Adds back 2 * minor after each major step, as in the standard integer form.
                decInc += longLen * 2;
            }

            // The end point is checked after the loop. This also covers a zero-length line, where
            // the loop never runs.
            if (xParametro == FinalX)
            {
                return FinalY;
            }

            // Reached when xParametro lies outside the span of x values between the two points, so
            // no position matched.
            return 0;
        }




        public static IEnumerable<Point> getLineaBres(int x0, int y0, int x1, int y1)
        {
            // Yields every integer point of the segment, both ends included, one per step along
            // the longer axis, so there are max(|dx|, |dy|) + 1 points. Steep lines are walked
            // with x and y swapped, and the yield swaps them back.
            bool steep = Math.Abs(y1 - y0) > Math.Abs(x1 - x0);
            if (steep)
            {
                int t;
                t = x0; // swap x0 and y0
                x0 = y0;
                y0 = t;
                t = x1; // swap x1 and y1
                x1 = y1;
                y1 = t;
            }
            // Endpoints are exchanged when needed so that x always increases. In that case the
            // points come out from the second given point toward the first.
            if (x0 > x1)
            {
                int t;
                t = x0; // swap x0 and x1
                x0 = x1;
                x1 = t;
                t = y0; // swap y0 and y1
                y0 = y1;
                y1 = t;
            }
            int dx = x1 - x0;
            int dy = Math.Abs(y1 - y0);
            // Starting the error at half of dx centres the choice of when y steps. Trace for (0,0)
            // to (3,1): it yields (0,0) and (1,0); the error then drops below zero, so y becomes
            // 1, giving (2,1) and (3,1).
            int error = dx / 2;
            int ystep = (y0 < y1) ? 1 : -1;
            int y = y0;
            for (int x = x0; x <= x1; x++)
            {
                // Because this is an iterator, nothing runs until the caller enumerates the
                // result, and each enumeration recomputes the points.
                yield return new Point((steep ? y : x), (steep ? x : y));
                error = error - dy;
                if (error < 0)
                {
                    y += ystep;
                    error += dx;
                }
            }
        }

        //esto configura la cantidad de digitos mostrados a izquierda y derecha
        public void setPrecision(int nd)
        {
            // Only stores the value; getDigitosDecimales returns it unchanged.
            digitosDecimales = nd;
        }

        //retorna el segmento normalizado mas cercano a lo que estamos pidiendo
        public float getSegmentoNormalizado(float segmento)
        {
            // Scans the first 54 entries of segmentoNormalizado for the one closest to the
            // request, so the table must hold at least that many. An exact match returns at once,
            // and the strict < keeps the earliest entry on ties. Example: with neighbouring
            // entries 2 and 5, a request of 3.4 differs by 1.4 and 1.6, so 2 wins.
            int segmentoActual = -1;
            int i;
            float diferencia, menordiferencia = 9999999;

            for (i = 0; i < 54; i++)
            {
                diferencia = Math.Abs(segmento - segmentoNormalizado[i]);
                if (diferencia == 0)
                {
                    return segmentoNormalizado[i];
                }

                if (diferencia < menordiferencia)
                {
                    menordiferencia = diferencia;
                    segmentoActual = i;
                }
            }

            // -1 results only when no entry came within 9999999 of the request, or when the
            // request is NaN and every comparison fails.
            if (segmentoActual != -1)
            {
                return segmentoNormalizado[segmentoActual];
            }

            return -1;
        }


        //lo llama un control personalizado que esta en el formulario CalculoDesvioEntreArchivos
        public void setArchivoDesplazar(int archivo, int indiceArchivoMuestreo)
        {
            // Slots 0 and 1 hold the two Muestreo indices being compared. Any other archivo value
            // changes nothing, but the plot is still redrawn.
            if (archivo == 0)
            {
                indiceArchivo1Desplazar = indiceArchivoMuestreo;
            }
            if (archivo == 1)
            {
                indiceArchivo2Desplazar = indiceArchivoMuestreo;
            }

            graficaPlot(true);
        }

        public int getArchivoDesplazar(int archivo)
        {
            // Any value other than 0 reads the second slot.
            return archivo == 0 ? indiceArchivo1Desplazar : indiceArchivo2Desplazar;
        }

        public int getPanelActual()
        {
            return panelActual;
        }

        public int getDigitosDecimales()
        {
            return digitosDecimales;
        }

        public void muestraMuestreosCargados()
        {

            // Indices of the visible entries are packed at the front of an array sized for all
            // entries. Later steps read cantMuestreosVisibles rather than cursor, so that counter
            // must equal the number of visible entries.
            int[] muestreosVisibles = new int[getCantMuestreos()];

            //almacenar los muestreos visibles.
            int cursor = 0;
            for (int j = 0; j < getCantMuestreos(); j++)
            {
                if (Muestreos[j].getVisible())
                {
                    muestreosVisibles[cursor] = j;
                    cursor++;
                }
            }

            //si la cantidad de muestreos visibles es 0 se vacia la lista
            if (cantMuestreosVisibles == 0)
            {
                // ListView.Clear drops columns as well as items. That is why the rebuild further
                // down can add its four columns afresh each time without them piling up.
                muestreosCargados.Clear();
            }

            if (cantMuestreosVisibles > 0)
            {

                // Ordenar los muestreos por orden de carga para mostrarlos en el orden deseado
                bool hecho = true;
                // Bubble sort of the packed indices by load order, repeated until a pass makes no
                // swap, so order 0 comes first. Example: visible indices 0, 1, 2 with orders 2, 0,
                // 1 end as 1, 2, 0.
                while (hecho)
                {
                    hecho = false;
                    for (int j = 0; j < (cantMuestreosVisibles - 1); j++)
                    {
                        if (Muestreos[muestreosVisibles[j + 1]].getOrdenCarga() < Muestreos[muestreosVisibles[j]].getOrdenCarga())
                        {
                            int aux = muestreosVisibles[j + 1];
                            muestreosVisibles[j + 1] = muestreosVisibles[j];
                            muestreosVisibles[j] = aux;
                            hecho = true;
                        }
                    }

                }

                muestreosCargados.Clear();
                // Four headerless columns: the label and description of the first entry in a row,
                // then the label and description of the second.
                muestreosCargados.HeaderStyle = ColumnHeaderStyle.None;
                muestreosCargados.View = View.Details;
                muestreosCargados.Columns.Add("");
                muestreosCargados.Columns.Add("");
                muestreosCargados.Columns.Add("");
                muestreosCargados.Columns.Add("");

                muestreosCargados.AllowColumnReorder = false;
                muestreosCargados.FullRowSelect = false;
                muestreosCargados.MultiSelect = false;

                // Hallar la cantidad de filas a mostrar
                int filas = cantMuestreosVisibles / 2;
                // Entries go two to a row. Example: five visible entries give filas 2 and resto 1,
                // so the rows pair positions 0-1 and 2-3, and position 4 gets a row of its own
                // further down.
                int resto = cantMuestreosVisibles % 2;
                int m1 = -1;
                int m2 = -1;

                for (int j = 0; j < (filas * 2); j = j + 2)
                {
                    m1 = muestreosVisibles[j];
                    m2 = muestreosVisibles[j + 1];

                    String s1;
                    // Load order 0 is labelled P, and any other order n is labelled A followed by
                    // n, for example A3.
                    if (Muestreos[m1].getOrdenCarga() == 0)
                    {
                        s1 = "P";
                    }
                    else
                    {
                        s1 = "A" + Muestreos[m1].getOrdenCarga();
                    }

                    String s2;
                    if (Muestreos[m2].getOrdenCarga() == 0)
                    {
                        s2 = "P";
                    }
                    else
                    {
                        s2 = "A" + Muestreos[m2].getOrdenCarga();
                    }


                    String d1 = System.IO.Path.GetFileName(Muestreos[m1].getArchivoPla());
                    String n1;
                    // Lap number 0 is shown as a single lap instead of a number.
                    if (Muestreos[m1].getNroVuelta() == 0)
                    {
                        n1 = "Vuelta Unica";
                    }
                    else
                    {
                        n1 = "Vuelta: " + Muestreos[m1].getNroVuelta();
                    }
                    String du1 = Muestreos[m1].getDuracionString();
                    String f1 = Muestreos[m1].getFechaHora();
                    String p1 = Muestreos[m1].getPiloto();
                    String ci1 = Muestreos[m1].getCircuito();
                    Color cm1 = Muestreos[m1].getColorMuestreo();
                    // Description text: lap, duration, date and time, pilot and circuit, joined by
                    // commas.
                    String muestreo1 = n1 + ", " + du1 + ", " + f1 + ", " + p1 + ", " + ci1;

                    String d2 = System.IO.Path.GetFileName(Muestreos[m2].getArchivoPla());
                    String n2;
                    if (Muestreos[m2].getNroVuelta() == 0)
                    {
                        n2 = "Vuelta Unica";
                    }
                    else
                    {
                        n2 = "Vuelta: " + Muestreos[m2].getNroVuelta();
                    }
                    String du2 = Muestreos[m2].getDuracionString();
                    String f2 = Muestreos[m2].getFechaHora();
                    String p2 = Muestreos[m2].getPiloto();
                    String ci2 = Muestreos[m2].getCircuito();
                    Color cm2 = Muestreos[m2].getColorMuestreo();
                    String muestreo2 = n2 + ", " + du2 + ", " + f2 + ", " + p2 + ", " + ci2;


                    ListViewItem l = new ListViewItem();
                    // Turning off the item style lets each cell keep its own colours. The item
                    // colour paints only the first label cell, subitem 2 gets the second entry's
                    // colour, and the description cells keep the list defaults.
                    l.UseItemStyleForSubItems = false;
                    l.BackColor = cm1;
                    l.ForeColor = Color.White;
                    l.Text = s1;
                    l.SubItems.Add(muestreo1);
                    l.SubItems.Add(s2);
                    l.SubItems.Add(muestreo2);
                    l.SubItems[2].BackColor = cm2;
                    l.SubItems[2].ForeColor = Color.White;

                    muestreosCargados.Items.Add(l);

                }

                // Columns are sized to content after the paired rows. With a single visible entry
                // no paired row exists, so the resize is repeated after that entry's own row is
                // added.
                muestreosCargados.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
                muestreosCargados.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
                muestreosCargados.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
                muestreosCargados.AutoResizeColumn(3, ColumnHeaderAutoResizeStyle.ColumnContent);

                // The odd entry out, the last one in load order, gets a row that fills only the
                // first two columns.
                if (resto > 0)
                {
                    int j = (filas * 2);

                    m1 = muestreosVisibles[j];

                    if (Muestreos[m1].getVisible())
                    {

                        String t1;
                        if (Muestreos[m1].getOrdenCarga() == 0)
                        {
                            t1 = "P";
                        }
                        else
                        {
                            t1 = "A" + Muestreos[m1].getOrdenCarga();
                        }

                        String d1 = System.IO.Path.GetFileName(Muestreos[m1].getArchivoPla());
                        String n1;
                        if (Muestreos[m1].getNroVuelta() == 0)
                        {
                            n1 = "Vuelta Unica";
                        }
                        else
                        {
                            n1 = "Vuelta: " + Muestreos[m1].getNroVuelta();
                        }
                        String du1 = Muestreos[m1].getDuracionString();
                        String f1 = Muestreos[m1].getFechaHora();
                        String p1 = Muestreos[m1].getPiloto();
                        String ci1 = Muestreos[m1].getCircuito();
                        Color cm1 = Muestreos[m1].getColorMuestreo();
                        String muestreo1 = n1 + ", " + du1 + ", " + f1 + ", " + p1 + ", " + ci1;


                        ListViewItem l = new ListViewItem();
                        l.UseItemStyleForSubItems = false;
                        l.BackColor = cm1;
                        l.ForeColor = Color.White;

                        l.Text = t1;
                        l.SubItems.Add(muestreo1);

                        muestreosCargados.Items.Add(l);

                        muestreosCargados.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
                        muestreosCargados.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
                        muestreosCargados.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
                        muestreosCargados.AutoResizeColumn(3, ColumnHeaderAutoResizeStyle.ColumnContent);
                    }

                }

            }
        }


        /// <summary>
        /// Shows or hides one Muestreo. Showing appends it after the highest load order among
        /// visible entries; hiding shifts later visible orders down by one, and each moved entry
        /// takes the colour at its new order. In both cases the group ranges are recalculated
        /// first, and ajustaTiempoDistanciaTotal and RecargarCanalesCalculados run last so they see
        /// the new visibility.
        /// </summary>
        public void setVisibleMuestreo(int indiceMuestreo, bool valorVisible)
        {
            // An empty list, an index out of range, or a request that matches the current state
            // each return without changing anything and skip the recalculations at the end.
            if (getCantMuestreos() == 0)
            {
                return;
            }

            if (indiceMuestreo < 0 || indiceMuestreo > getCantMuestreos() - 1)
            {
                return;
            }

            if (valorVisible == Muestreos[indiceMuestreo].getVisible())
            {
                return;
            }

            if (valorVisible)
            {
                //PASAR A VISIBLE

                if (cantMuestreosVisibles == 0) //si no habia muestreos visibles entonces debo actualizar el colormuestreo maestro si esta tildado en el formulario
                {
                    // The first entry made visible takes order 0 and colour slot 0, the reference
                    // position.
                    Muestreos[indiceMuestreo].setOrdenCarga(0);
                    Muestreos[indiceMuestreo].setColorMuestreo(ColoresMuestreos[0].getColorMuestreo(), true);
                    ColoresMuestreos[0].setColorUsado(true);
                    actualizaColorMuestreoMaster(); //si es que esta asi en el formulario principal
                    aplicaColorUnicoPrincipalSiActivo(); //si se ha seleccionado que tenga colores homogeneos

                }
                else
                {
                    // The maximum is taken over visible entries only, because hidden ones can keep
                    // stale orders. Example: visible orders 0, 1, 2 give this entry order 3 and
                    // colour slot 3, so ColoresMuestreos needs as many slots as there can be
                    // visible entries.
                    int ordenCargaMaximo = -1;
                    int o;
                    for (o = 0; o < getCantMuestreos(); o++)
                    {
                        if (Muestreos[o].getVisible() && Muestreos[o].getOrdenCarga() > ordenCargaMaximo)
                        {
                            ordenCargaMaximo = Muestreos[o].getOrdenCarga();
                        }
                    }

                    Muestreos[indiceMuestreo].setOrdenCarga(ordenCargaMaximo + 1);
                    Muestreos[indiceMuestreo].setColorMuestreo(ColoresMuestreos[(ordenCargaMaximo + 1)].getColorMuestreo(), true);
                    ColoresMuestreos[(ordenCargaMaximo + 1)].setColorUsado(true);
                }

                Muestreos[indiceMuestreo].setVisible(true);
                // Kept in step here because muestraMuestreosCargados relies on this counter.
                cantMuestreosVisibles += 1;

                //obtengo el maximo y el minimo para todos los canales que componen los grupos renderizables
                int q;

                //======PANEL ORIGINAL
                for (q = 0; q < Paneles.Count(); q++)
                {
                    // Ranges are recalculated in every group of every panel, not only the current
                    // one.
                    for (int j = 0; j < Paneles[q].getCantGruposRenderizables(); j++)
                    {

                        Paneles[q].getGrupoRenderable(j).recalculaMaxMinGrupo();
                    }
                }
                //====FIN PANEL ORIGINAL
            }
            else
            {
                //PASAR A INVISIBLE
                if (cantMuestreosVisibles != 0)
                {
                    //el muestreo que sale, puede estar en la mitad de los demas
                    //por lo tanto asegurarse que se tenga que actualizar. Los demas se actualizan hacia atras.
                    {
                        // The leaving entry is still visible at this point; its visibility is
                        // cleared only further down. The reference branch's loop therefore
                        // includes it.
                        int nroMuestreoSale = Muestreos[indiceMuestreo].getOrdenCarga();

                        // Reference leaving: every visible entry, this one included, moves down
                        // one order and takes the colour of its new slot. This entry drops to -1
                        // and gets no colour, and the entry that had order 1 becomes the new
                        // reference. Example: orders 0, 1, 2 become -1, 0, 1.
                        if (nroMuestreoSale == 0)
                        {
                            //este esta quitando la referencia! deberia cambiar la referencia

                            for (int o = 0; o < getCantMuestreos(); o++)
                            {
                                if (Muestreos[o].getVisible())
                                {
                                    ColoresMuestreos[Muestreos[o].getOrdenCarga()].setColorUsado(false);
                                    Muestreos[o].setOrdenCarga(Muestreos[o].getOrdenCarga() - 1);

                                    if (Muestreos[o].getOrdenCarga() != -1)
                                    {
                                        Muestreos[o].setColorMuestreo(ColoresMuestreos[(Muestreos[o].getOrdenCarga())].getColorMuestreo(), true);
                                        ColoresMuestreos[Muestreos[o].getOrdenCarga()].setColorUsado(true);
                                    }
                                }
                            }

                            // getIndiceMuestreoMaster looks for order 0 after the shift. -1 means
                            // no other entry was visible, so slot 0 is simply released.
                            if (getIndiceMuestreoMaster() == -1) //no hay mas muestreos
                            {
                                ColoresMuestreos[0].setColorUsado(false);
                            }
                            else
                            {
                                // The new reference is given colour slot 0 explicitly, and the
                                // main form's master colour and the single-colour option are
                                // refreshed, as when the first entry is shown.
                                ColoresMuestreos[Muestreos[getIndiceMuestreoMaster()].getOrdenCarga()].setColorUsado(false);
                                Muestreos[getIndiceMuestreoMaster()].setColorMuestreo(ColoresMuestreos[0].getColorMuestreo(), true);
                                ColoresMuestreos[0].setColorUsado(true);
                                actualizaColorMuestreoMaster();
                                aplicaColorUnicoPrincipalSiActivo();
                            }


                        }
                        else
                        {
                            //se actualizan solo los que entran despues de este
                            // Its colour is freed first; a later sample moving into its order
                            // takes it again.
                            ColoresMuestreos[nroMuestreoSale].setColorUsado(false);
                            // Example: with orders 0, 1, 2, 3, hiding order 1 moves the entries at
                            // 2 and 3 to 1 and 2, and they take colour slots 1 and 2. The hidden
                            // entry keeps its old order; the show branch and the list read orders
                            // only from visible entries.
                            for (int o = 0; o < getCantMuestreos(); o++)
                            {
                                if (Muestreos[o].getVisible() && Muestreos[o].getOrdenCarga() > nroMuestreoSale)
                                {
                                    ColoresMuestreos[Muestreos[o].getOrdenCarga()].setColorUsado(false);
                                    Muestreos[o].setOrdenCarga(Muestreos[o].getOrdenCarga() - 1);
                                    Muestreos[o].setColorMuestreo(ColoresMuestreos[(Muestreos[o].getOrdenCarga())].getColorMuestreo(), true);
                                    ColoresMuestreos[Muestreos[o].getOrdenCarga()].setColorUsado(true);
                                }
                            }

                        }

                    }

                }

                //se esta usando este muestreo para calcular los desvios entre dos archivos
                if (indiceMuestreo == indiceArchivo1Desplazar || indiceMuestreo == indiceArchivo2Desplazar)
                {
                    // Hiding either compared entry switches off the offset display and empties
                    // both slots.
                    mostrarDesplazarTiemposDistancias = false;
                    indiceArchivo1Desplazar = -1;
                    indiceArchivo2Desplazar = -1;
                }


                // The early return guarantees the entry is visible here, and this runs before
                // setVisible(false) below, so the count drops by one. Moving that call above this
                // check would skip the decrement.
                if (Muestreos[indiceMuestreo].getVisible()) //estaba visible y lo estamos pasando a invisible, por eso hay que decrementar cantidad de visibles
                {
                    cantMuestreosVisibles--;
                    if (cantMuestreosVisibles == 0)
                    {
                        mostrarDesplazarTiemposDistancias = false;
                        indiceArchivo1Desplazar = -1;
                        indiceArchivo2Desplazar = -1;
                    }
                }

                //se esta mostrando el circuito..
                if (indiceMuestreo == indiceMuestreoMostrarCircuito)
                {
                    // Keeps the circuit view from pointing at a hidden entry.
                    indiceMuestreoMostrarCircuito = -1;
                }

                //al pasarlo a invisible debo borrar del grupo los canales que tuvieran este muestreo
                Muestreos[indiceMuestreo].setVisible(false);
                // File name and lap identify this entry's channels, which are removed from every
                // group before that group's range is recalculated.
                string nombreArchivoPLA = Muestreos[indiceMuestreo].getArchivoPla();
                int nroVuelta = Muestreos[indiceMuestreo].getNroVuelta();

                //deberia actualizar el maximo y el minimo para todos los canales que componen los grupos renderizables
                int q;

                //======PANEL ORIGINAL
                for (q = 0; q < Paneles.Count(); q++)
                {
                    for (int j = 0; j < Paneles[q].getCantGruposRenderizables(); j++)
                    {
                        Paneles[q].getGrupoRenderable(j).borraCanalesDeArchivo(nombreArchivoPLA, nroVuelta);

                        Paneles[q].getGrupoRenderable(j).recalculaMaxMinGrupo();
                    }
                }
                //====FIN PANEL ORIGINAL
            }

            //actualizar el máximo tiempo o distancia
            ajustaTiempoDistanciaTotal();

            // Runs for both branches after the group ranges are current, since the total is taken
            // from the channels still displayed.
            RecargarCanalesCalculados();
        }

        public int getIndiceMuestreoMaster()
        {
            // Linear scan over all entries, visible or not. It returns the first index whose load
            // order is 0, or -1 when none has it.
            for (int i = 0; i < getCantMuestreos(); i++)
            {
                if (Muestreos[i].getOrdenCarga() == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        public int getCantMuestreosVisibles()
        {
            return cantMuestreosVisibles;
        }

        public void setIndiceMuestreoMostrarCircuito(int c)
        {
            indiceMuestreoMostrarCircuito = c;
        }

        public int getIndiceMuestreoMostrarCircuito()
        {
            return indiceMuestreoMostrarCircuito;
        }

        public Color getColorMuestreo(int nroMuestreo)
        {
            return ColoresMuestreos[nroMuestreo].getColorMuestreo();
        }

        //al iniciar los muestreos el tiempoDistanciaTotal es 0, con esto se establece el máximo entre todos los muestreos    
        public void ajustaTiempoDistanciaTotal()
        {

            // Resets to 0, then takes the largest total over every displayed channel of every
            // group in every panel: duration when modoEjeX is MODO_EN_TIEMPOS, distance otherwise.
            // Because the running maximum starts at 0, channels reporting 0 or less never raise
            // it.
            tiempoDistanciaTotal = 0;

            //hallar el tiempo/distancia máximo entre todos los canales mostrados
            for (int p = 0; p < getCantPaneles(); p++)
            {

                for (int i = 0; i < Paneles[p].getCantGruposRenderizables(); i++)
                {
                    for (int j = 0; j < Paneles[p].getGrupoRenderable(i).getCantCanalesVisualizados(); j++)
                    {
                        if (modoEjeX == MODO_EN_TIEMPOS)
                        {
                            if (Paneles[p].getGrupoRenderable(i).getCanalVisualizado(j).getDuracionTotal() > tiempoDistanciaTotal)
                            {
                                tiempoDistanciaTotal = Paneles[p].getGrupoRenderable(i).getCanalVisualizado(j).getDuracionTotal();
                            }

                        }
                        else
                        {
                            if (Paneles[p].getGrupoRenderable(i).getCanalVisualizado(j).getDistanciaTotal() > tiempoDistanciaTotal)
                            {
                                tiempoDistanciaTotal = Paneles[p].getGrupoRenderable(i).getCanalVisualizado(j).getDistanciaTotal();
                            }

                        }
                    }
                }
            }

            //por las dudas verifico cual es el max tiempo o distancia en todos los muestreos
            if (tiempoDistanciaTotal == 0)
            {

                // With no channels displayed, the fallback order is: a fixed default when no
                // entries exist; otherwise the largest duration or distance among visible entries;
                // and the fixed default again if that is still 0. The result is therefore always
                // above 0. Example: no channels and visible durations 45000 and 80000 give 80000.
                if (getCantMuestreos() == 0)
                {
                    if (modoEjeX == MODO_EN_TIEMPOS)
                    {
                        tiempoDistanciaTotal = 60000; //1 minuto
                    }
                    else
                    {
                        tiempoDistanciaTotal = 1000; //1 mts
                    }
                }
                else
                {
                    tiempoDistanciaTotal = 0;
                    for (int i = 0; i < getCantMuestreos(); i++)
                    {
                        if (Muestreos[i].getVisible())
                        {
                            if (modoEjeX == MODO_EN_TIEMPOS)
                            {
                                if (Muestreos[i].getDuracionLong() > tiempoDistanciaTotal)
                                {
                                    tiempoDistanciaTotal = Muestreos[i].getDuracionLong();
                                }
                            }
                            else
                            {
                                if (Muestreos[i].getDistanciaTotal() > tiempoDistanciaTotal)
                                {
                                    tiempoDistanciaTotal = Muestreos[i].getDistanciaTotal();
                                }
                            }
                        }
                    }
                }

                if (tiempoDistanciaTotal == 0)
                {
                    if (modoEjeX == MODO_EN_TIEMPOS)
                    {
                        tiempoDistanciaTotal = 60000; //1 minuto
                    }
                    else
                    {
                        tiempoDistanciaTotal = 1000; //1 mts
                    }
                }


            }

        }

        public string getTituloFormMain()
        {
            return tituloFormMain;
        }

        public void nuevoProyecto()
        {
            // Resets the project to an unnamed, unmodified state with no file path, and the window
            // title is rebuilt from this name.
            PRY_modificadoProyectoActual = false;
            PRY_nombreArchivoProyectoActual = "Sin Nombre";
            PRY_pathCompletoArchivoProyectoActual = "";

            //poner titulo de la aplicacion
            formulario.Text = PRY_nombreArchivoProyectoActual + ": " + tituloFormMain;

            //borramos los muestreos
            Muestreos.Clear();

            //borramos los paneles que hubiera
            Paneles.Clear();

            //vamos a operar en modo tiempo (1) 
            modoEjeX = EJE_X_MODOTIEMPO;

            //precisión del ms por defecto
            baseDeTiempo = 1000;


            // The initial window runs from 0 to 10000 with a total of 60000.
            // ajustaTiempoDistanciaTotal replaces the total once entries become visible.
            tiempoDistanciaIzqPantalla = 0;
            tiempoDistanciaDerPantalla = 10000; //10 segundos o 10 mts ...? 
            tiempoDistanciaTotal = 60000; //60 segundos o 1 minuto o 1000mts?

            //en caso de cargar un proyecto estos valores cambian, cuando hago... proyectoNuevo 
            cantMuestreosVisibles = 0;
            // The comparison slots and the circuit index use -1 for none, matching the checks in
            // setVisibleMuestreo.
            mostrarDesplazarTiemposDistancias = false;
            indiceArchivo1Desplazar = -1;
            indiceArchivo2Desplazar = -1;
            haciendoZoom = false;
            resizandoGrupo = false;

            indiceMuestreoMostrarCircuito = -1;
            mostrarCircuito = false;

            cantMuestreosVisibles = 0;

            archivoSeleccionado = "";
            nroVueltaSeleccionada = 0;


            mostrarFlechitasNombresPaneles = false;

            haciendoZoom = false;

            moviendoCursor1 = false;
            mouseSobreCursor1 = false;
            moviendoCursor2 = false;
            mouseSobreCursor2 = false;
            resizandoGrupo = false;
            mouseSobreLineaSeparadoraGrupos = false;

            // Zoom history from the previous project is dropped.
            clearZooms();

            //se inicia reservando el primer panel ocupando toda la pantalla
            Panel p = new Panel(this);
            p.setNombre("Panel 1");

            // One group fills the plotting area from zonaGraf_ySup to zonaGraf_yInf inclusive,
            // hence the + 1. For example, 20 to 419 gives a height of 400.
            p.agregaGrupo(zonaGraf_ySup, zonaGraf_yInf - zonaGraf_ySup + 1);

            Paneles.Add(p);

            // Both indices point at the only panel. estaCanalCargado indexes Paneles with
            // panelActual, so this index must stay valid.
            primerPanelMostrado = 0;
            panelActual = 0;

            visibleCursor1 = true;
            visibleCursor2 = false;
            xCursor1 = 0;
            xCursor2 = 0;
            // Cursor 1 starts at the middle of the initial window, 10000 / 2 = 5000, while its
            // pixel field stays 0.
            tiempoDistanciaCursor1 = tiempoDistanciaDerPantalla / 2;
            tiempoDistanciaCursor2 = 0;

            mostrarFlechitasNombresPaneles = false;
            haciendoZoom = false;
            moviendoCursor1 = false;
            mouseSobreCursor1 = false;
            moviendoCursor2 = false;
            mouseSobreCursor2 = false;
            resizandoGrupo = false;
            mouseSobreLineaSeparadoraGrupos = false;

            // With cantMuestreosVisibles at 0 this empties the list. The list refresh and the
            // redraw come after the new panel is in Paneles, so both see the reset state.
            muestraMuestreosCargados();

            graficaPlot(true);

            formularioMain.actualizaBotones();

            // The side windows still list the recordings of the project left behind.
            refrescaInterface();
        }

        //si lo estoy usando de modo plugin no puedo esconderlo en este caso
        public void setGpsTrackingPointerNull()
        {
            // Drops this object's reference only; nothing is closed or disposed here.
            GPStracking = null;
        }

        public void cargaProyecto()
        {
            // version stays 0 when the dialog is cancelled, so no loader matches, but the margin
            // reset and the redraw below still run.
            float version = 0;
            string NombreArchivo = "";
            string DirProyectos = CSampler_Pro.Properties.Settings.Default.carpetaProyectos;

            // An empty saved folder falls back to the process's current directory.
            if (DirProyectos == "")
            {
                DirProyectos = Directory.GetCurrentDirectory();
            }

            //obtener el nombre del archivo a cargar
            OpenFileDialog OpenFileDialog1 = new OpenFileDialog();
            OpenFileDialog1.InitialDirectory = DirProyectos;
            OpenFileDialog1.Title = "Especifique el nombre del Archivo";
            OpenFileDialog1.Filter = "CSampler Project File|*.cpf";
            OpenFileDialog1.FilterIndex = 1;

            if (OpenFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                FileStream f = null;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    NombreArchivo = OpenFileDialog1.FileName;
                    // The chosen file's folder replaces the saved one, but it is written to
                    // settings only after the header has been read.
                    DirProyectos = System.IO.Path.GetDirectoryName(NombreArchivo);

                    //abrimos el archivo
                    f = new FileStream(NombreArchivo, FileMode.Open, FileAccess.Read, FileShare.Read);
                    // Only the first four bytes are read, as a single-precision float. The file is
                    // then closed, and the matching loader is handed the path.
                    BinaryReader reader = new BinaryReader(f);

                    //obtengo la version
                    version = reader.ReadSingle();

                    reader.Close();
                    f.Close();

                    Properties.Settings.Default.carpetaProyectos = DirProyectos;
                    // Saving persists the folder so the next dialog opens there.
                    Properties.Settings.Default.Save();
                }
                catch (Exception Exc)
                {
                    // On any failure, including a file shorter than four bytes, the stream is
                    // closed if it was opened, the cursor is restored and the error is shown. The
                    // early return skips the loaders, the margin reset and the redraw.
                    f?.Close();
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Error al Leer Archivo: " + Exc.ToString());
                    return;
                }
            }


            // Exact float equality against four known header values. A header that matches none
            // loads nothing and shows no message, yet the steps below still run.
            if (version == 1.00f)
            {
                cargaProyectoV100(NombreArchivo);
            }
            if (version == 1.01f)
            {
                cargaProyectoV101(NombreArchivo);
            }
            if (version == 1.02f)
            {
                cargaProyectoV102(NombreArchivo);
            }
            if (version == 1.03f)
            {
                cargaProyectoV103(NombreArchivo);
            }


            // After loading, every group in every panel gets top and bottom margins of 2, whatever
            // the loader set.
            for (int j = 0; j < Paneles.Count(); j++)
            {
                for (int i = 0; i < Paneles[j].getCantGruposRenderizables(); i++)
                {
                    Paneles[j].getGrupoRenderable(i).setPorcMargenSup(2);
                    Paneles[j].getGrupoRenderable(i).setPorcMargenInf(2);
                }
            }

            graficaPlot(true);

            formularioMain.actualizaBotones();


            // The wait cursor set before reading is restored only here. On the cancel path it was
            // never changed.
            Cursor.Current = Cursors.Default;

        }



    }

}
