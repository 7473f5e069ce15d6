using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        /// <summary>
        /// Draws the GPS tracking window, when it is open: the track of each visible recording with
        /// GPS in its colour, a marker at cursor 1 (and at cursor 2 when shown), and the
        /// start/finish line across the master's track at cursor 1, which dividirEnVueltas uses.
        /// All tracks share one mapping, from the smallest to the largest latitude and longitude
        /// of their GPS channels.
        /// </summary>
        public void graficaGPStracking()
        {
            if (GPStracking == null)
            {
                return;
            }

            int ancho = GPStracking.getAnchoImagen();
            int alto = GPStracking.getAltoImagen();
            // A Bitmap cannot be created with a zero width or height.
            if (ancho == 0 || alto == 0)
            {
                return;
            }

            if (gpsTrackingBitmapOculto == null || gpsTrackingBitmapOculto.Width != ancho || gpsTrackingBitmapOculto.Height != alto)
            {
                liberaRecursosGPStracking();
                gpsTrackingBitmapOculto = new Bitmap(ancho, alto);
                gGPStrackingOculta = Graphics.FromImage(gpsTrackingBitmapOculto);
            }
            gGPStrackingOculta.Clear(Color.Black);
            lineaCortacircuito = new List<puntoLineaCortaCircuito>();

            // The track keeps a margin of half a start/finish line, so the line and the markers
            // fit at the edges.
            int margen = largoMediaRectaCortaCircuito;
            bool hayGPS = false;
            float minLat = 0, maxLat = 0, minLong = 0, maxLong = 0;
            for (int m = 0; m < getCantMuestreos(); m++)
            {
                if (!Muestreos[m].getVisible() || !Muestreos[m].getTieneInfoGPS())
                {
                    continue;
                }
                Canal lat = Muestreos[m].getCanal(Muestreos[m].getIndiceCanalGPSLatitude());
                Canal lon = Muestreos[m].getCanal(Muestreos[m].getIndiceCanalGPSLongitude());
                if (!hayGPS || lat.getMinimo() < minLat) minLat = lat.getMinimo();
                if (!hayGPS || lat.getMaximo() > maxLat) maxLat = lat.getMaximo();
                if (!hayGPS || lon.getMinimo() < minLong) minLong = lon.getMinimo();
                if (!hayGPS || lon.getMaximo() > maxLong) maxLong = lon.getMaximo();
                hayGPS = true;
            }

            if (hayGPS)
            {
                GPS gps = new GPS(minLat, maxLat, minLong, maxLong, ancho - 2 * margen, alto - 2 * margen);
                // The tracks first, so every marker is drawn over them.
                for (int m = 0; m < getCantMuestreos(); m++)
                {
                    if (!Muestreos[m].getVisible() || !Muestreos[m].getTieneInfoGPS())
                    {
                        continue;
                    }
                    List<Point> recorrido = new List<Point>();
                    int cantPuntos = (int)Muestreos[m].getCanal(Muestreos[m].getIndiceCanalGPSLongitude()).getCantMuestras();
                    for (int i = 0; i < cantPuntos; i++)
                    {
                        if (esPuntoGPSValido(Muestreos[m], i))
                        {
                            recorrido.Add(getPuntoGPStracking(gps, margen, Muestreos[m], i));
                        }
                    }
                    if (recorrido.Count > 1)
                    {
                        gGPStrackingOculta.DrawLines(new Pen(Muestreos[m].getColorMuestreo(), 1), recorrido.ToArray());
                    }
                }

                for (int m = 0; m < getCantMuestreos(); m++)
                {
                    if (!Muestreos[m].getVisible() || !Muestreos[m].getTieneInfoGPS())
                    {
                        continue;
                    }
                    int indice1 = getIndiceMuestraGPSenCursor(Muestreos[m], tiempoDistanciaCursor1);
                    if (indice1 != -1 && esPuntoGPSValido(Muestreos[m], indice1))
                    {
                        Point p1 = getPuntoGPStracking(gps, margen, Muestreos[m], indice1);
                        if (m == getIndiceMuestreoMaster())
                        {
                            dibujaLineaCortaCircuito(gps, margen, Muestreos[m], indice1);
                        }
                        gGPStrackingOculta.FillEllipse(Brushes.Yellow, p1.X - 4, p1.Y - 4, 9, 9);
                        gGPStrackingOculta.DrawEllipse(new Pen(Color.Red, 2), p1.X - 5, p1.Y - 5, 10, 10);
                    }
                    if (visibleCursor2)
                    {
                        int indice2 = getIndiceMuestraGPSenCursor(Muestreos[m], tiempoDistanciaCursor2);
                        if (indice2 != -1 && esPuntoGPSValido(Muestreos[m], indice2))
                        {
                            Point p2 = getPuntoGPStracking(gps, margen, Muestreos[m], indice2);
                            gGPStrackingOculta.FillEllipse(Brushes.Cyan, p2.X - 4, p2.Y - 4, 9, 9);
                            gGPStrackingOculta.DrawEllipse(new Pen(Color.Blue, 2), p2.X - 5, p2.Y - 5, 10, 10);
                        }
                    }
                }
            }

            GPStracking.getPicture().Image = gpsTrackingBitmapOculto;
            GPStracking.getPicture().Refresh();
        }

        /// <summary>
        /// The last sample of the recording's GPS channels at or before the cursor, in time or in
        /// distance as the X axis shows, with the recording's shift added as the plot adds it. -1
        /// when the cursor comes before the first sample.
        /// </summary>
        private int getIndiceMuestraGPSenCursor(Muestreo muestreo, float tiempoDistanciaCursor)
        {
            Canal lat = muestreo.getCanal(muestreo.getIndiceCanalGPSLatitude());
            float posicion = tiempoDistanciaCursor + muestreo.getScrollX();
            int indice = -1;
            for (int i = 0; i < (int)lat.getCantMuestras(); i++)
            {
                float actual = (modoEjeX == MODO_EN_TIEMPOS) ? lat.getTiempo(i) : lat.getDistancia(i);
                if (actual > posicion)
                {
                    break;
                }
                indice = i;
            }
            return indice;
        }

        /// <summary>
        /// A sample is on the track when both coordinates lie within the minimum and maximum of
        /// their channels, which leave out the samples without a fix.
        /// </summary>
        private bool esPuntoGPSValido(Muestreo muestreo, int i)
        {
            Canal lat = muestreo.getCanal(muestreo.getIndiceCanalGPSLatitude());
            Canal lon = muestreo.getCanal(muestreo.getIndiceCanalGPSLongitude());
            if (i >= (int)lat.getCantMuestras() || i >= (int)lon.getCantMuestras())
            {
                return false;
            }
            return lat.getMuestra(i) >= lat.getMinimo() && lat.getMuestra(i) <= lat.getMaximo()
                && lon.getMuestra(i) >= lon.getMinimo() && lon.getMuestra(i) <= lon.getMaximo();
        }

        private Point getPuntoGPStracking(GPS gps, int margen, Muestreo muestreo, int i)
        {
            float latitud = muestreo.getCanal(muestreo.getIndiceCanalGPSLatitude()).getMuestra(i);
            float longitud = muestreo.getCanal(muestreo.getIndiceCanalGPSLongitude()).getMuestra(i);
            return new Point(margen + gps.getXdeLongitud(longitud), margen + gps.getYdeLatitud(latitud));
        }

        /// <summary>
        /// Draws the start/finish line through the master's sample at cursor 1, square to the
        /// track there on the screen and largoMediaRectaCortaCircuito long on each side, and keeps
        /// its two ends, with their latitude and longitude, in lineaCortacircuito.
        /// </summary>
        private void dibujaLineaCortaCircuito(GPS gps, int margen, Muestreo muestreo, int indice)
        {
            Point centro = getPuntoGPStracking(gps, margen, muestreo, indice);
            int cantPuntos = (int)muestreo.getCanal(muestreo.getIndiceCanalGPSLatitude()).getCantMuestras();
            // The direction of the track is taken between the nearest samples on either side
            // that fall on another pixel.
            Point antes = centro;
            for (int i = indice - 1; i >= 0 && antes == centro; i--)
            {
                if (esPuntoGPSValido(muestreo, i)) antes = getPuntoGPStracking(gps, margen, muestreo, i);
            }
            Point despues = centro;
            for (int i = indice + 1; i < cantPuntos && despues == centro; i++)
            {
                if (esPuntoGPSValido(muestreo, i)) despues = getPuntoGPStracking(gps, margen, muestreo, i);
            }
            double dx = despues.X - antes.X;
            double dy = despues.Y - antes.Y;
            double largo = Math.Sqrt(dx * dx + dy * dy);
            if (largo == 0)
            {
                return;
            }
            int ox = (int)Math.Round(-dy * largoMediaRectaCortaCircuito / largo);
            int oy = (int)Math.Round(dx * largoMediaRectaCortaCircuito / largo);
            foreach (Point extremo in new Point[] { new Point(centro.X + ox, centro.Y + oy), new Point(centro.X - ox, centro.Y - oy) })
            {
                lineaCortacircuito.Add(new puntoLineaCortaCircuito(extremo.X, extremo.Y, gps.getLatitudDeY(extremo.Y - margen), gps.getLongitudDeX(extremo.X - margen)));
            }
            gGPStrackingOculta.DrawLine(new Pen(Color.White, 2), lineaCortacircuito[0].getX(), lineaCortacircuito[0].getY(), lineaCortacircuito[1].getX(), lineaCortacircuito[1].getY());
        }

        /// <summary>
        /// Frees the GPS tracking window's bitmap and its graphics.
        /// </summary>
        public void liberaRecursosGPStracking()
        {
            if (gGPStrackingOculta != null)
            {
                gGPStrackingOculta.Dispose();
                gGPStrackingOculta = null;
            }
            if (gpsTrackingBitmapOculto != null)
            {
                gpsTrackingBitmapOculto.Dispose();
                gpsTrackingBitmapOculto = null;
            }
        }

        /// <summary>
        /// Splits the master's file into laps at each time its GPS track crosses the start/finish
        /// line that the GPS tracking window draws at cursor 1. The file's earlier per-lap entries
        /// are removed, and one entry per crossing is added as agregaMuestreo adds them from lap
        /// records. Without a master, GPS information, a line or a crossing it says so and
        /// changes nothing.
        /// </summary>
        public void dividirEnVueltas()
        {
            int indiceMaster = getIndiceMuestreoMaster();
            if (indiceMaster == -1)
            {
                MessageBox.Show("No hay un archivo principal para dividir en vueltas...");
                return;
            }
            // The whole-session entry of the master's file is split, even when the master is one
            // of its laps.
            Muestreo muestreo = Muestreos[indiceMaster];
            foreach (Muestreo elemento in Muestreos)
            {
                if (elemento.getArchivoPla().ToLower().Equals(muestreo.getArchivoPla().ToLower()) && elemento.getNroVuelta() == 0)
                {
                    muestreo = elemento;
                }
            }
            if (!muestreo.getTieneInfoGPS())
            {
                MessageBox.Show("El archivo principal no tiene información GPS...");
                return;
            }
            if (lineaCortacircuito == null || lineaCortacircuito.Count < 2)
            {
                MessageBox.Show("Ubique el cursor 1 sobre el recorrido del archivo principal...");
                return;
            }

            Canal lat = muestreo.getCanal(muestreo.getIndiceCanalGPSLatitude());
            Canal lon = muestreo.getCanal(muestreo.getIndiceCanalGPSLongitude());
            // The line runs from (x1, y1) to (x2, y2), in degrees of longitude and latitude.
            double x1 = lineaCortacircuito[0].getLongitud();
            double y1 = lineaCortacircuito[0].getLatitud();
            double rx = lineaCortacircuito[1].getLongitud() - x1;
            double ry = lineaCortacircuito[1].getLatitud() - y1;

            // A crossing is a step of the track from one side of the line to the other (a point
            // on the line counts as the positive side) that meets the line between its ends. It
            // is placed at the sample after the step.
            List<int> cruces = new List<int>();
            int anterior = -1;
            for (int i = 0; i < (int)lat.getCantMuestras(); i++)
            {
                if (!esPuntoGPSValido(muestreo, i))
                {
                    continue;
                }
                if (anterior != -1)
                {
                    double ax = lon.getMuestra(anterior), ay = lat.getMuestra(anterior);
                    double sx = lon.getMuestra(i) - ax, sy = lat.getMuestra(i) - ay;
                    double ladoAnterior = rx * (ay - y1) - ry * (ax - x1);
                    double ladoActual = rx * (ay + sy - y1) - ry * (ax + sx - x1);
                    if ((ladoAnterior < 0) != (ladoActual < 0))
                    {
                        double u = ((ax - x1) * sy - (ay - y1) * sx) / (rx * sy - ry * sx);
                        if (u >= 0 && u <= 1)
                        {
                            cruces.Add(i);
                        }
                    }
                }
                anterior = i;
            }
            if (cruces.Count == 0)
            {
                MessageBox.Show("El recorrido del archivo principal no cruza la línea del cursor 1...");
                return;
            }

            // Lap n runs from crossing n to crossing n+1; the last one to the end of the session.
            CAMPO_LAPS campoLaps = new CAMPO_LAPS();
            campoLaps.setNroVueltas(cruces.Count);
            for (int n = 0; n < cruces.Count; n++)
            {
                int fin = (n + 1 < cruces.Count) ? cruces[n + 1] : (int)lat.getCantMuestras() - 1;
                float tiempoFin = (n + 1 < cruces.Count) ? lat.getTiempo(fin) : muestreo.getDuracionLong();
                Lap vuelta = new Lap();
                vuelta.setOffTime((uint)lat.getTiempo(cruces[n]));
                vuelta.setTime((uint)(tiempoFin - lat.getTiempo(cruces[n])));
                vuelta.setDistance((uint)(lat.getDistancia(fin) - lat.getDistancia(cruces[n])));
                vuelta.setTipo(0);
                campoLaps.agregaVuelta(vuelta);
            }

            List<int> vueltasPrevias = new List<int>();
            foreach (Muestreo elemento in Muestreos)
            {
                if (elemento.getArchivoPla().ToLower().Equals(muestreo.getArchivoPla().ToLower()) && elemento.getNroVuelta() != 0)
                {
                    vueltasPrevias.Add(elemento.getNroVuelta());
                }
            }
            foreach (int nroVuelta in vueltasPrevias)
            {
                borraMuestreo(muestreo.getArchivoPla(), nroVuelta);
            }

            agregaMuestreosPorVuelta(muestreo, campoLaps, cruces.Count);

            PRY_modificadoProyectoActual = true;
            refrescaGrafico();
            refrescaInterface();
        }
    }
}
