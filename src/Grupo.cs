/*
 * Maps latitude and longitude to pixel positions of a bitmap and back, measures distances between
 * coordinate pairs, and keeps the state of one plot group. GPS is fixed when built: the bounding
 * box and the bitmap size set the degrees per pixel, and pixel (0,0) is the top-left corner at
 * maximum latitude and minimum longitude. Grupo keeps channel-name filters, the channels that pass
 * them, value marks and display settings. Channels enter only through agregaCanalSiEstaEnFiltro,
 * so a filter must exist first, and removing a filter also drops its channels.
 * recalculaMaxMinGrupo derives the group's vertical range from its channels under automatic
 * scaling, and the range getters widen a flat range.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CSampler_Pro
{
    /// <summary>
    /// Every conversion uses the bounds and degrees per pixel computed in the constructor, and
    /// nothing changes them afterwards.
    /// </summary>
    public class GPS
    {
        private float minimaLatitud;
        private float maximaLatitud;
        private float minimaLongitud;
        private float maximaLongitud;
        /// <summary>
        /// Degrees of longitude per pixel column and of latitude per pixel row; either is zero when
        /// the bounds coincide on that axis, which the pixel getters check before dividing.
        /// </summary>
        private float gradosPorPixelEnX;
        private float gradosPorPixelEnY;
        private int anchoBitmap;
        private int altoBitmap;

        private float lat0;
        private float long0;

        public GPS(float minLat, float maxLat, float minLong, float maxLong, int anchoImagen, int altoImagen)
        {
            minimaLatitud = minLat;
            maximaLatitud = maxLat;
            minimaLongitud = minLong;
            maximaLongitud = maxLong;
            anchoBitmap = anchoImagen;
            altoBitmap = altoImagen;
            // Example: longitudes -60 to -58 on a 256-pixel-wide bitmap give 2 / 256 = 0.0078125
            // degrees per column.
            gradosPorPixelEnX = (maximaLongitud - minimaLongitud) / anchoBitmap;
            gradosPorPixelEnY = (maximaLatitud - minimaLatitud) / altoBitmap;
            //Valores lat0 y long0 son los valores de latitud y longitud que se asignan
            //a la dimensión correspondiente en el píxel (0,0).
            lat0 = maximaLatitud + 0 * gradosPorPixelEnY;
            // The zero multiples add nothing, so lat0 is simply the maximum latitude and long0 the
            // minimum longitude.
            long0 = minimaLongitud - 0 * gradosPorPixelEnX;
        }

        /// <summary>
        /// Counts pixel steps from long0, truncated toward zero and made non-negative; with
        /// 0.0078125 degrees per column, -59.5 gives 0.5 / 0.0078125 = 64. A flat longitude range
        /// returns 0 instead of dividing.
        /// </summary>
        public int getXdeLongitud(float longitud)
        {
            if (gradosPorPixelEnX == 0)
            {
                return 0;
            }
            return System.Math.Abs((int)((longitud - long0) / gradosPorPixelEnX));
        }

        /// <summary>
        /// Latitudes below lat0 give a negative quotient, so Abs turns it into a row counted
        /// downward. Example: latitudes 10 to 20 over 40 rows give 0.25 degrees per row, and 15
        /// gives |(15 - 20) / 0.25| = 20.
        /// </summary>
        public int getYdeLatitud(float latitud)
        {
            if (gradosPorPixelEnY == 0)
            {
                return 0;
            }
            return System.Math.Abs((int)((latitud - lat0) / gradosPorPixelEnY));
        }

        /// <summary>
        /// Gives the longitude of the column's left edge, because getXdeLongitud truncates; with
        /// 0.0078125 degrees per column, x = 64 maps back to -59.5.
        /// </summary>
        public float getLongitudDeX(int x)
        {
            return (float)(x * gradosPorPixelEnX + long0);
        }

        public float getLatitudDeY(int y)
        {
            // Rows count downward from lat0, the maximum latitude, as in getYdeLatitud.
            return (float)(lat0 - y * gradosPorPixelEnY);
        }

        /// <summary>
        /// Haversine distance using an Earth radius of 6367.45 km, multiplied by 1000 so the result
        /// is in metres; longitude comes before latitude in the arguments.
        /// </summary>
        public float distanciaEntrePuntos(float long1, float lat1, float long2, float lat2)
        {
            double latRad1 = (double)lat1 * System.Math.PI / 180.0;
            double lonRad1 = (double)long1 * System.Math.PI / 180.0;
            double latRad2 = (double)lat2 * System.Math.PI / 180.0;
            double lonDiff = (double)long2 * System.Math.PI / 180.0 - lonRad1;
            // a is the haversine of the central angle, and 2 * Atan2(sqrt(a), sqrt(1 - a)) turns
            // it back into that angle.
            double a = System.Math.Pow(System.Math.Sin((latRad2 - latRad1) / 2.0), 2.0) + System.Math.Cos(latRad1) * System.Math.Cos(latRad2) * System.Math.Pow(System.Math.Sin(lonDiff / 2.0), 2.0);
            double anguloCentral = 2.0 * System.Math.Atan2(System.Math.Sqrt(a), System.Math.Sqrt(1.0 - a));
            return (float)(6367.45 * anguloCentral * 1000.0);
        }

        /// <summary>
        /// Same haversine formula kept in double precision with radius 6371, so the result is in
        /// kilometres rather than the metres of distanciaEntrePuntos; longitude again precedes
        /// latitude.
        /// </summary>
        public double distanciaEntrePuntos2(double lon1, double lat1, double lon2, double lat2)
        {
            double R = 6371;
            double dLat = deg2rad(lat2 - lat1);
            double dLon = deg2rad(lon2 - lon1);
            double a =
              System.Math.Sin(dLat / 2) * System.Math.Sin(dLat / 2) +
              System.Math.Cos(deg2rad(lat1)) * System.Math.Cos(deg2rad(lat2)) *
              System.Math.Sin(dLon / 2) * System.Math.Sin(dLon / 2);
            double c = 2 * System.Math.Atan2(System.Math.Sqrt(a), System.Math.Sqrt(1 - a));
            return R * c;
        }

        private double deg2rad(double deg)
        {
            return (deg * System.Math.PI / 180);
        }
        private double rad2deg(double rad)
        {
            return rad / System.Math.PI * 180;
        }
    }

    //El grupo es donde el canal tiene coordenadas de valores de dibujo y
    //un color asociado
    public class Grupo
    {
        private float yArriba;
        private float yAbajo;
        private float porcMargenSup;
        private float porcMargenInf;
        private float porcAltoGrupo;
        /// <summary>
        /// Starts at inverted sentinels, minimum 9999999 and maximum -9999999, the same values
        /// recalculaMaxMinGrupo resets to, so the first channel scanned replaces both.
        /// </summary>
        private float minimoGrupo;
        private float maximoGrupo;
        private int nroGrupo;
        /// <summary>
        /// Each shown channel passes the name filter in filtroCanalesElegidos and is unique by
        /// getNombre, getArchivoPla and getNroVuelta.
        /// </summary>
        private List<Canal> canalesVisualizados;
        private List<string> filtroCanalesElegidos;
        /// <summary>
        /// Marks have distinct values, compared by exact float equality, and are looked up by that
        /// value.
        /// </summary>
        private List<Marca> marcas;
        private int indiceCanalGraficarEncima;
        private Color colorEjeCero = Color.Gray;
        private int grosorEjeCero = 1;
        private bool escalaAutomatica;
        private bool esGrupoDeltaS01;
        private bool resaltaEjeCero;

        public Grupo(int nro)
        {
            filtroCanalesElegidos = new List<string>();
            canalesVisualizados = new List<Canal>();
            marcas = new List<Marca>();
            maximoGrupo = -9999999.0f;
            minimoGrupo = 9999999.0f;
            porcMargenSup = 2.0f; //2%
            porcMargenInf = 2.0f; //2%
            indiceCanalGraficarEncima = 0;
            escalaAutomatica = true;
            nroGrupo = nro;
        }

        public void setyArriba(float valorY)
        {
            yArriba = valorY;
        }

        public void setyAbajo(float valorY)
        {
            yAbajo = valorY;
        }

        public void setPorcMargenSup(float porc)
        {
            porcMargenSup = porc;
        }

        public void setPorcMargenInf(float porc)
        {
            porcMargenInf = porc;
        }

        public void setPorcAltoGrupo(float porc)
        {
            porcAltoGrupo = porc;
        }

        public void setMaximoGrupo(float vm)
        {
            maximoGrupo = vm;
        }

        public void setMinimoGrupo(float vm)
        {
            minimoGrupo = vm;
        }

        public void setNroGrupo(int nro)
        {
            nroGrupo = nro;
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when a mark with exactly this value already
        /// exists.
        /// </summary>
        public bool agregaMarca(float valor, Color c)
        {
            if (marcas.Exists(element => element.getValor() == valor) == false)
            {
                Marca m = new Marca(valor, c);
                marcas.Add(m);
                return true;
            }
            return false;
        }

        public void borraMarca(float valor)
        {
            marcas.RemoveAll(element => element.getValor() == valor);
        }

        public void borraTodasLasMarcas()
        {
            marcas.Clear();
        }

        /// <summary>
        /// Checks the new value first so values stay unique, which also returns false when the new
        /// value equals the searched one. Only the first match changes, and false also means no
        /// mark had the searched value.
        /// </summary>
        public bool cambiaValorMarca(float valorMarcaBuscar, float valorNuevoMarca)
        {
            if (marcas.Exists(element => element.getValor() == valorNuevoMarca) == true)
            {
                //El valor nuevo de marca no puede ser añadido porque existe
                return false;
            }

            for (int i = 0; i < marcas.Count; i++)
            {
                if (marcas[i].getValor() == valorMarcaBuscar)
                {
                    marcas[i].setValor(valorNuevoMarca);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only the first match is recoloured, which covers all of them while values stay unique.
        /// </summary>
        public void cambiaColorMarca(float valor, Color c)
        {
            for (int i = 0; i < marcas.Count; i++)
            {
                if (marcas[i].getValor() == valor)
                {
                    marcas[i].setColor(c);
                    break;
                }
            }
        }

        /// <summary>
        /// Accepts a channel only if its getNombre is among the filters, so agregaFiltro must run
        /// first; a channel already present with the same name, getArchivoPla and getNroVuelta is
        /// not added again.
        /// </summary>
        public void agregaCanalSiEstaEnFiltro(Canal C)
        {
            string nombreCanal = C.getNombre();
            if (existeFiltro(nombreCanal))
            {
                //Controlo si no existe la combinación ya en la lista. No debería ocurrir.
                if (canalesVisualizados.Exists(element => element.getNombre() == nombreCanal &&
                    element.getArchivoPla().CompareTo(C.getArchivoPla()) == 0 &&
                    element.getNroVuelta() == C.getNroVuelta()) == false)
                {
                    canalesVisualizados.Add(C);
                }
            }
        }

        /// <summary>
        /// Drops every shown channel matching both archivo and numVuelta; the filters stay, so
        /// channels with those names can be added again.
        /// </summary>
        public void borraCanalesDeArchivo(string archivo, int numVuelta)
        {
            canalesVisualizados.RemoveAll(element => element.getArchivoPla().CompareTo(archivo) == 0 && element.getNroVuelta() == numVuelta);
        }

        public void setIndiceCanalGraficarEncima(int i)
        {
            indiceCanalGraficarEncima = i;
        }

        public void setEscalaAutomatica(bool valor)
        {
            escalaAutomatica = valor;
        }

        public float getyArriba()
        {
            return yArriba;
        }

        public float getyAbajo()
        {
            return yAbajo;
        }

        public float getPorcMargenSup()
        {
            return porcMargenSup;
        }

        public float getPorcMargenInf()
        {
            return porcMargenInf;
        }

        public float getPorcAltoGrupo()
        {
            return porcAltoGrupo;
        }

        public float getMaximoGrupo()
        {
            // A flat range, which a manual scale can set, is widened by 0.5 on each side as
            // recalculaMaxMinGrupo does, so the span the plot divides by is never zero.
            return maximoGrupo == minimoGrupo ? maximoGrupo + 0.5f : maximoGrupo;
        }

        /// <summary>
        /// Example: with maximum and minimum both 3, this returns 2.5 and getMaximoGrupo returns
        /// 3.5, while the stored fields keep 3.
        /// </summary>
        public float getMinimoGrupo()
        {
            return maximoGrupo == minimoGrupo ? minimoGrupo - 0.5f : minimoGrupo;
        }

        /// <summary>
        /// Filters are channel names compared with string.CompareTo, and a duplicate is ignored.
        /// </summary>
        public void agregaFiltro(string filtro)
        {
            if (filtroCanalesElegidos.Exists(element => element.CompareTo(filtro) == 0))
            {
                //Ya existe no debo agregarlo.
                return;
            }
            filtroCanalesElegidos.Add(filtro);
        }

        /// <summary>
        /// Removing a filter also removes every shown channel of that name, so shown channels keep
        /// passing the filter; an unknown name does nothing.
        /// </summary>
        public void borraFiltro(string filtro)
        {
            if (filtroCanalesElegidos.Exists(element => element.CompareTo(filtro) == 0))
            {
                filtroCanalesElegidos.Remove(filtro);
                canalesVisualizados.RemoveAll(element => element.getNombre() == filtro);
            }
        }

        /// <summary>
        /// Clears filters and channels together; marks and scale settings remain.
        /// </summary>
        public void borraTodosLosCanales()
        {
            filtroCanalesElegidos.Clear();
            canalesVisualizados.Clear();
        }

        public string getFiltro(int indice)
        {
            return filtroCanalesElegidos[indice];
        }

        public int getCantFiltros()
        {
            return filtroCanalesElegidos.Count();
        }

        public bool existeFiltro(string filtro)
        {
            return filtroCanalesElegidos.Exists(element => element.CompareTo(filtro) == 0);
        }

        /// <summary>
        /// Returns the first shown channel with this name and this getOrdenCargaMuestreo value, or
        /// null when none matches; getCanalPorId does the same using getID.
        /// </summary>
        public Canal getCanal(string filtro, int orden)
        {
            return canalesVisualizados.
                FirstOrDefault(e => e.getNombre().Equals(filtro) && e.getOrdenCargaMuestreo() == orden);
        }

        public Canal getCanalPorId(string filtro, int orden)
        {
            return canalesVisualizados.
                FirstOrDefault(e => e.getID().Equals(filtro) && e.getOrdenCargaMuestreo() == orden);
        }

        public int getCantCanalesVisualizados()
        {
            return canalesVisualizados.Count();
        }

        /// <summary>
        /// The index follows the list order, which ordenaCanalesVisualizadosSegunOrdenCarga can
        /// change; an out-of-range index throws ArgumentOutOfRangeException.
        /// </summary>
        public Canal getCanalVisualizado(int c)
        {
            return canalesVisualizados[c];
        }

        /// <summary>
        /// The channels stay in the list; only their stored values and cursor are dropped through
        /// borraMemoriaValoresYcursor.
        /// </summary>
        public void limpiaValoresYdeCanalesVisualizados()
        {
            for (int i = 0; i < canalesVisualizados.Count(); i++)
            {
                //Invalida el canal:
                canalesVisualizados[i].borraMemoriaValoresYcursor();
            }
        }

        public int getIndiceCanalGraficarEncima()
        {
            return indiceCanalGraficarEncima;
        }

        public bool getEscalaAutomatica()
        {
            return escalaAutomatica;
        }

        public void setEsGrupoDeltaS01(bool es)
        {
            esGrupoDeltaS01 = es;
        }

        public bool getEsGrupoDeltaS01()
        {
            return esGrupoDeltaS01;
        }

        public int getNroGrupo()
        {
            return nroGrupo;
        }
        public void setResaltaEjeCero(bool resalta)
        {
            resaltaEjeCero = resalta;
        }

        public bool getResaltaEjeCero()
        {
            return resaltaEjeCero;
        }

        public void setColorEjeCero(Color color)
        {
            colorEjeCero = color;
        }

        public Color getColorEjeCero()
        {
            return colorEjeCero;
        }

        public void setGrosorEjeCero(int grosor)
        {
            grosorEjeCero = grosor;
        }

        public int getGrosorEjeCero()
        {
            return grosorEjeCero;
        }

        /// <summary>
        /// Does nothing under a manual scale, so values from setMaximoGrupo and setMinimoGrupo
        /// stand. Otherwise it takes the largest getMaximo and smallest getMinimo of the shown
        /// channels: ranges [1, 4] and [-2, 3] give -2 to 4, and one flat channel at 5 gives 4.5 to
        /// 5.5.
        /// </summary>
        public void recalculaMaxMinGrupo()
        {
            if (escalaAutomatica)
            {
                if (canalesVisualizados.Count() > 0)
                {
                    maximoGrupo = -9999999.0f;
                    minimoGrupo = 9999999.0f;
                    for (int i = 0; i < canalesVisualizados.Count(); i++)
                    {
                        if (canalesVisualizados[i].getMaximo() > maximoGrupo)
                        {
                            maximoGrupo = canalesVisualizados[i].getMaximo();
                        }

                        if (canalesVisualizados[i].getMinimo() < minimoGrupo)
                        {
                            minimoGrupo = canalesVisualizados[i].getMinimo();
                        }
                    }

                    if (maximoGrupo - minimoGrupo == 0)
                    {
                        minimoGrupo = minimoGrupo - 0.5f;
                        maximoGrupo = maximoGrupo + 0.5f;
                    }
                }
                else
                {
                    // With no channels the range is set to the widest span, the reverse of the
                    // starting sentinels.
                    maximoGrupo = 9999999.0f;
                    minimoGrupo = -9999999.0f;
                }
            }
        }

        /// <summary>
        /// Sorts ascending by getOrdenCargaMuestreo; List.Sort is not stable, so channels with
        /// equal order may change places.
        /// </summary>
        public void ordenaCanalesVisualizadosSegunOrdenCarga()
        {
            canalesVisualizados.Sort(delegate (Canal x, Canal y)
            {
                if (x.getOrdenCargaMuestreo() < y.getOrdenCargaMuestreo())
                {
                    return -1;
                }
                else if (x.getOrdenCargaMuestreo() == y.getOrdenCargaMuestreo())
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            });
        }

        public int getCantMarcas()
        {
            return marcas.Count();
        }

        public Marca getMarca(int m)
        {
            return marcas[m];
        }

    }

}
