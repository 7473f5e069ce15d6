/*
 * Holds one sampled channel: its identity and metadata, four per-sample float buffers (times,
 * values, RTC times and distances), summary statistics, and display settings such as colour,
 * panel, scroll and interpolation. reservaMemoriaBuffers allocates the four buffers together. The
 * indexed set* methods then fill them one element at a time, or setTiempos, setDistancias and
 * setMuestras replace an array outright. The unsafe pointer getters pin the current array through
 * one GCHandle per buffer, pin again whenever the array object has changed, and the finalizer
 * frees any handles still held. A separate per-pixel buffer, valoresYcursor, is sized and cleared
 * on its own.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using static CSampler_Pro.MathUtils;

namespace CSampler_Pro
{
    public class Canal
    {
        private string ID;
        private string nombre;
        private string unidad;
        private string archivoPLA;
        /// <summary>
        /// Only stored and returned here; the class never combines it with tiemposRTC.
        /// </summary>
        DateTime fechaHoraInicioParaRTC;
        /// <summary>
        /// Starts as true in the constructor; only setEsCanalFisico changes it.
        /// </summary>
        private bool esCanalFisico;

        private int nroVuelta;

        private byte SUB_ID;
        private string tipoMuestra;
        /// <summary>
        /// Loop bound for getDuracionTotal and getDistanciaTotal. It is set apart from the buffers,
        /// so it must not exceed the length passed to reservaMemoriaBuffers, or those scans index
        /// past the end of the arrays.
        /// </summary>
        private uint cantMuestras;

        // Valores a mostrar (calculados teniendo en cuenta el tipo neutro)
        private float maximo;
        private float minimo;
        private float media;

        /// <summary>
        /// The visible statistics are stored exactly as callers pass them; nothing in this class
        /// computes them from the buffers.
        /// </summary>
        private float maximoVisible;
        private float minimoVisible;
        private float mediaVisible;
        private float tiempoDistanciaMaximoVisible;
        private float tiempoDistanciaMinimoVisible;

        private float[] tiempos;
        private float[] muestras;          // Valores del canal de la sesión, en las unidades de tesis, desplazados a la posición neutra.
        private float[] tiemposRTC;
        private float[] distancias;
        
        /// <summary>
        /// Stored for callers only; the buffer accessors and the total-duration scans below read
        /// the arrays without consulting these flags.
        /// </summary>
        private bool tieneTiempos;
        private bool tieneDistancias;
        private bool tieneTiemposRTC;

        /// <summary>
        /// One value per screen pixel of the channel. It is null until reservaMemoriaValoresYcursor
        /// runs and again after borraMemoriaValoresYcursor; cantPixelesCanal tracks its length.
        /// </summary>
        private float[] valoresYcursor;
        private int cantPixelesCanal;

        // Valor en que fue asignada, según el DAT, en el sampleo
        private int muestrasPorSeg;

        // Si queremos tener eel máximo de resolución posible en amplitud para guardar la muestra, 
        // puede perderse la posición neutra!
        // Es decir, cuando hay un caso en que el rango desplazado no alcanza para que se encuentre el 0 de la axh
        // en el centro del rango desplazado, entonces ya no podemos utilizar la posición neutra
        // y debemos tomar el valor mínimo del rango.
        // Esto, además, hace que cuando se saque el rango desplazado 'hacia arriba' (eje -Y) ya no hay contenido 
        // para graficar.
        // Hay tres canales que se usan en AXH, que también utilizan el mínimo de su rango desplazado
        // y esto hace que la señal original se pierda en gran parte: RPM, EFECTO_FRENO y PRESION_FRENO.
        // Hasta poderlo modelar bien, opté por dejar de fijarnos en la posición neutra una vez desplazado el contenido.

        private Color colorCanal;
        private int panelGraficar;
        private int grupoGraficar;

        private float scrollX;
        private float scrollY;
        private bool visible;
        private int ordenCargaMuestreo;
        private int interpolacion;
        private bool mostrarMuestrasOriginales;
        private bool unaMuestraXpunto;
        public int indiceMuestraInicial { get; set; }
        public int indiceMuestraFinal { get; set; }
        public OperationSetting opSetting { get; set; }

        /// <summary>
        /// Leaves every buffer null, so reservaMemoriaBuffers or the array setters must run before
        /// any indexed access or pointer getter.
        /// </summary>
        public Canal() 
        {
            visible = false;
            tieneTiempos = false;
            tieneDistancias = false;
            tieneTiemposRTC = false;
            interpolacion = GraficoInterpolacion.Lineas;
            mostrarMuestrasOriginales = false;
            unaMuestraXpunto = false;
            esCanalFisico = true;        // Por defecto

           
        }
        /// <summary>
        /// Iterating copies of the GCHandle structs still frees the real handles, because each copy
        /// wraps the same underlying handle. This only happens when the object is collected, so
        /// arrays stay pinned until then unless the getters pin new arrays.
        /// </summary>
        ~Canal()
        {
            foreach (GCHandle fijacion in new[] { fijacionTiempos, fijacionDistancias, fijacionMuestras })
                if (fijacion.IsAllocated)
                    fijacion.Free();
        }

        /// <summary>
        /// Replaces all four arrays with zero-filled ones of the same length. For example, 1000
        /// gives four arrays of 1000 zeros. It does not update cantMuestras or the tiene* flags.
        /// Pinned handles keep holding the old arrays until the matching pointer getter is called
        /// again.
        /// </summary>
        public void reservaMemoriaBuffers(int cantMuestras)
        {
		    tiempos = new float[cantMuestras];
		    muestras = new float[cantMuestras];
		    tiemposRTC = new float[cantMuestras];
		    distancias = new float[cantMuestras];
        }

        /// <summary>
        /// The index must lie inside the allocated buffer; an index out of range throws, and
        /// calling before allocation fails on the null array. The other indexed setters and getters
        /// follow the same rule.
        /// </summary>
        public void setTiempo(float valor, int indice)
        {
            tiempos[indice] = valor;
        }
        public void setMuestra(float valor, int indice)
        {
            muestras[indice] = valor;
        }
        public void setTiempoRTC(float valor, int indice)
        {
            tiemposRTC[indice] = valor;
        }
        public void setDistancia(float valor, int indice)
        {
            distancias[indice] = valor;
        }
        public void setArchivoPla(string archivo)
        {
            this.archivoPLA = archivo;
        }

        public void setID(string valID)
        {
            this.ID = valID;
        }
        public void setNombre(string valNombre)
        {
            this.nombre = valNombre;
        }
        public void setUnidad(string valUnidad)
        {
            this.unidad = valUnidad;
        }
        public void setSUBID(byte subID)
        {
            this.SUB_ID = subID;
        }
        public void setTipoMuestra(string valTipoMuestra)
        {
            this.tipoMuestra = valTipoMuestra;
        }
        /// <summary>
        /// Only records the count; it does not resize or allocate any buffer.
        /// </summary>
        public void setCantMuestras(uint valCantMuestras)
        {
            this.cantMuestras = valCantMuestras;
        }
        public void setMaximo(float valMaximo)
        {
            this.maximo = valMaximo;
        }
        public void setMinimo(float valMinimo)
        {
            this.minimo = valMinimo;
        }
        public void setMedia(float valMedia)
        {
            this.media = valMedia;
        }

        public void setMuestrasPorSeg(int valMuestrasPorSeg)
        {
            this.muestrasPorSeg = valMuestrasPorSeg;
        }
        public void setColorCanal(Color valColorCanal)
        {
            this.colorCanal = valColorCanal;
        }
        public void setScrollX(float valScrollX)
        {
            this.scrollX = valScrollX;
        }
        public void setScrollY(float valScrollY)
        {
            this.scrollY = valScrollY;
        }
        public void setGrupoGraficar(int valGrupo)
        {
            this.grupoGraficar = valGrupo;
        }
        public void setPanelGraficar(int valPanel)
        {
            this.panelGraficar = valPanel;
        }

        public void setMaximoVisible(float valor)
        {
            this.maximoVisible = valor;
        }
        public void setMinimoVisible(float valor)
        {
            this.minimoVisible = valor;
        }
        public void setMediaVisible(float valor)
        {
            this.mediaVisible = valor;
        }
        public void setTiempoDistanciaMaximoVisible(float tiempo)
        {
            this.tiempoDistanciaMaximoVisible = tiempo;
        }
        public void setTiempoDistanciaMinimoVisible(float tiempo)
        {
            this.tiempoDistanciaMinimoVisible = tiempo;
        }

        public void setTieneTiempos(bool valor)
        {
            this.tieneTiempos = valor;
        }
        public void setTieneTiemposRTC(bool valor)
        {
            tieneTiemposRTC = valor;
        }
        public void setTieneDistancias(bool valor)
        {
            this.tieneDistancias = valor;
        }
        public void setNroVuelta(int nv)
        {
            this.nroVuelta = nv;
        }
        public void setInterpolacion(int i)
        {
            this.interpolacion = i;
        }
        public void setMostrarMuestrasOriginales(bool m)
        {
            this.mostrarMuestrasOriginales = m;
        }
        public void setUnaMuestraXpunto(bool m)
        {
            this.unaMuestraXpunto = m;
        }
        public void setFechaHoraInicioRTC(DateTime dt)
        {
            fechaHoraInicioParaRTC = dt;
        }
        
        public void setEsCanalFisico(bool cf)
        {
            esCanalFisico = cf;
        }



        public string getArchivoPla()
        {
            return this.archivoPLA;
        }
        public string getID()
        {
            return ID;
        }
        public string getNombre()
        {
            return nombre;
        }
        public string getUnidad()
        {
            return unidad;
        }
        public byte getSUBID()
        {
            return SUB_ID;
        }
        public string getTipoMuestra()
        {
            return tipoMuestra;
        }
        public uint getCantMuestras()
        {
            return cantMuestras;
        }
        public float getMaximo()
        {
            return maximo;
        }
        public float getMinimo()
        {
            return minimo;
        }
        public float getMedia()
        {
            return media;
        }

        public int getMuestrasPorSeg()
        {
            return this.muestrasPorSeg;
        }
        public Color getColorCanal()
        {
            return colorCanal;
        }
        public float getScrollX()
        {
            return scrollX;
        }
        public float getScrollY()
        {
            return scrollY;
        }
        public int getGrupoGraficar()
        {
            return this.grupoGraficar;
        }
        public int getPanelGraficar()
        {
            return this.panelGraficar;
        }
        public float[] getTiempos()
        {
            return tiempos;
        }
        /// <summary>
        /// Stores the caller's array reference as is, so later changes by the caller show through
        /// here. The tiempos array can now differ in length from the other buffers.
        /// </summary>
        public void setTiempos(float[] values)
        {
            this.tiempos = values;
        }
        // Pinned handles behind the float* getters; each is pinned again when its array is replaced.
        private GCHandle fijacionTiempos, fijacionDistancias, fijacionMuestras;

        /// <summary>
        /// The returned pointer stays valid only while fijacionTiempos still pins this array. After
        /// setTiempos or reservaMemoriaBuffers, the next call to this getter unpins the old array,
        /// and any earlier pointer becomes stale.
        /// </summary>
        public unsafe float* getPunteroTiempos()
        {
            return fijar(tiempos, ref fijacionTiempos);
        }
        public unsafe float* getPunteroDistancias()
        {
            return fijar(distancias, ref fijacionDistancias);
        }
        public unsafe float* getPunteroMuestras()
        {
            return fijar(muestras, ref fijacionMuestras);
        }
        /// <summary>
        /// Compares the handle's target by reference. On the first call it allocates a pinned
        /// handle. Later calls with the same array return the same address without allocating. When
        /// the array object has been replaced, it frees the old handle before pinning the new one,
        /// so each buffer holds at most one pinned handle at a time.
        /// </summary>
        private static unsafe float* fijar(float[] valores, ref GCHandle fijacion)
        {
            if (!fijacion.IsAllocated || fijacion.Target != valores)
            {
                if (fijacion.IsAllocated)
                    fijacion.Free();
                fijacion = GCHandle.Alloc(valores, GCHandleType.Pinned);
            }
            return (float*)fijacion.AddrOfPinnedObject();
        }
        public float[] getDistancias()
        {
            return distancias;
        }
        /// <summary>
        /// Replaces the distance array by reference, like setTiempos; the pinned handle catches up
        /// on the next getPunteroDistancias call.
        /// </summary>
        public void setDistancias(float[] values)
        {
            this.distancias = values;
        }
        public float[] getMuestras()
        {
            return muestras;
        }
        /// <summary>
        /// Replaces the sample array by reference; getPunteroMuestras pins the new array the next
        /// time it is called.
        /// </summary>
        public void setMuestras(float[] values)
        {
            this.muestras = values;
        }
        /// <summary>
        /// Discards any earlier per-pixel values. The new array starts at zeros, with a length
        /// equal to the pixel count.
        /// </summary>
        public void reservaMemoriaValoresYcursor(int cantPixelesPantalla)
        {
            valoresYcursor = new float[cantPixelesPantalla];
            this.cantPixelesCanal = cantPixelesPantalla;
        }
        /// <summary>
        /// After this call, setValorYcursor and getValorYcursor fail until the buffer is reserved
        /// again, and getCantPixelesCanal returns 0.
        /// </summary>
        public void borraMemoriaValoresYcursor()
        {
            valoresYcursor = null;
            this.cantPixelesCanal = 0;
        }
        /// <summary>
        /// pixelPantalla must be in the range 0 to cantPixelesCanal - 1.
        /// </summary>
        public void setValorYcursor(int pixelPantalla, float valor)
        {
            valoresYcursor[pixelPantalla] = valor;
        }
        public float getValorYcursor(int pixelPantalla)
        {
            return valoresYcursor[pixelPantalla];
        }
        public int getCantPixelesCanal()
        {
            return cantPixelesCanal;
        }

        
        public float getMinimoVisibleCanal()
        {
            return minimoVisible;
        }
        public float getMaximoVisibleCanal()
        {
            return maximoVisible;
        }
        public float getTiempoDistanciaMinimoVisibleCanal()
        {
            return this.tiempoDistanciaMinimoVisible;
        }
        public float getTiempoDistanciaMaximoVisibleCanal()
        {
            return this.tiempoDistanciaMaximoVisible;
        }
        public float getMediaVisibleCanal()
        {
            return mediaVisible;
        }

        public void setVisibleCanal(bool valor)
        {
            visible = valor;
        }
        public bool getVisibleCanal()
        {
            return visible;
        }

        public bool getTieneTiempos()
        {
            return tieneTiempos;
        }
        public bool getTieneDistancias()
        {
            return tieneDistancias;
        }
        public bool getTieneTiemposRTC()
        {
            return tieneTiemposRTC;
        }
        
        public int getNroVuelta()
        {
            return nroVuelta;
        }
        public void setOrdenCargaMuestreo(int o)
        {
            ordenCargaMuestreo = o;
        }
        public int getOrdenCargaMuestreo()
        {
            return ordenCargaMuestreo;
        }

        /// <summary>
        /// Scans backward from index cantMuestras - 1 and returns the first nonzero time, treating
        /// trailing zeros as unfilled. For example, tiempos {0, 0.5, 1.0, 0, 0} with cantMuestras 5
        /// returns 1.0. With cantMuestras 0, or all times zero, the loop finds nothing and the
        /// result is -1. A genuine final time of 0 cannot be told apart from an unfilled slot.
        /// </summary>
        public float getDuracionTotal()
        {
            // Si el canal tiene tiempos, el último tiempo es el último dato != 0
            for (int i = (int)cantMuestras - 1; i >= 0; i--)
            {
                if (tiempos[i] != 0)
                {
                    return tiempos[i];
                }
            }
            // Si no tiene tiempos, o son todos 0?, devuelvo -1
            return -1;
        }
        /// <summary>
        /// Same backward scan as getDuracionTotal, over distancias. For example, {0, 3, 7, 0} with
        /// cantMuestras 4 gives 7, and all zeros give -1.
        /// </summary>
        public float getDistanciaTotal()
        {
            // Si el canal tiene distancias, la última distancia es el último dato != 0
            for (int i = (int)cantMuestras - 1; i >= 0; i--)
            {
                if (distancias[i] != 0)
                {
                    return distancias[i];
                }
            }
            // Si no tiene distancias, o son todas 0?, devuelvo -1
            return -1;

        }
        public int getInterpolacion()
        {
            return this.interpolacion;
        }
        public bool getMostrarMuestrasOriginales()
        {
            return mostrarMuestrasOriginales;
        }
        public bool getUnaMuestraXpunto()
        {
            return unaMuestraXpunto;
        }
        public System.DateTime getFechaHoraInicioRTC()
        {
            return fechaHoraInicioParaRTC;
        }      
        public float getTiempo(int indice)
        {
            return tiempos[indice];
        }
        public float getMuestra(int indice)
        {
            return muestras[indice];
        }
        /// <summary>
        /// tiemposRTC has only element access; no whole-array setter or pointer getter exists for
        /// it, so reservaMemoriaBuffers is the only way to replace it.
        /// </summary>
        public float getTiempoRTC(int indice)
        {
            return tiemposRTC[indice];
        }
        public float getDistancia(int indice)
        {
            return distancias[indice];
        }
        public bool getEsCanalFisico()
        {
            return esCanalFisico;
        }
        
    }

    // Interpolation kinds that Canal.getInterpolacion returns and the channel menu sets.
    public static class GraficoInterpolacion
    {
        /// <summary>
        /// These are plain int constants, so setInterpolacion accepts any int and nothing here
        /// restricts it to these three values. The constructor picks Lineas.
        /// </summary>
        public const int Ninguna = 0;
        public const int Lineas = 1;
        public const int Bezier = 2;
    }
}
