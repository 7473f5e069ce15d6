/*
 * Loads one recorded session file into memory. The constructor reads header text fields and
 * per-channel data through archivoTaldavoLitePLA, moving an offset by hand through the samples
 * block, and builds a Canal for each channel. After loading, a ptc lapnumber channel, if present,
 * is renumbered and sets the lap count. That count sizes the lap start arrays, which must be
 * filled through setTiempoInicioVuelta and setDistanciaInicioVuelta before getDuracionVuelta and
 * getDistanciaVuelta use them. Color, scroll, load order and visibility are stored here and pushed
 * to every channel. An object built from an empty path is filled instead through setters,
 * reservaMemoriaCanalesMuestreoVuelta and reservaMemoriaCanal.
 */
using System;


namespace CSampler_Pro
{
    public class Muestreo
    {
        private string archivoPLA;
        private string fechaHora;
        private string circuito;
        private string lugar;
        private string piloto;
        private string motor;
        private string vehiculoID;
        private string vehiculoDESC;
        /// <summary>
        /// At least 1 after the header read, then replaced by the lap-number channel's count when
        /// that channel exists.
        /// </summary>
        private int cantTotalVueltas;
        private int nroVuelta;
        private int tipoVuelta;
        private long duracion;
        private string duracionString;
        /// <summary>
        /// Largest raw distance reading found in any channel, used as the end point of the last lap
        /// in getDistanciaVuelta.
        /// </summary>
        private float distanciaTotal;
        private string comentarios;
        private string modEquipo;
        private string nroSerie;
        private string versFirmware;
        private string protocolo;
        private string sesion;
        private string evento;
        private System.Drawing.Color colorMuestreo;

        private long baseTiempo;// 1000 o 1000000

        private int cantCanales;
        private Canal[] Canales;

        private float scrollX;
        private float scrollY;
        /// <summary>
        /// Holds -1 from the constructor until setOrdenCarga assigns a value, which is also copied
        /// to each channel.
        /// </summary>
        private int ordenCarga;
        private bool visible;
        /// <summary>
        /// Indexed by lap number and sized one above the lap count, so index cantTotalVueltas is
        /// valid; the accessors below accept 0 to cantTotalVueltas.
        /// </summary>
        private float[] tiemposInicioVueltas;
        private float[] distanciasInicioVueltas;
        private bool tieneInfoGPS;
        private int indiceCanalGPSLatitude;
        private int indiceCanalGPSLongitude;
        /// <summary>
        /// br is handed out only while tieneBloqueResultados is true, so a file without the block
        /// yields null from getBloqueResultado.
        /// </summary>
        BLOQUE_RESULTADO br;
        bool tieneBloqueResultados;

        /// <summary>
        /// An empty path returns at once, leaving Canales null and every count at zero, for objects
        /// that are built through the setters instead.
        /// </summary>
        public Muestreo(string pathArchivoPla)
        {
            this.ordenCarga = -1;
            this.tieneBloqueResultados = false;

            if (pathArchivoPla == "")
                return;
            try
            {
                this.visible = false;

                int cuentaOffsetBloqueMuestreos, i, j, cantMuestras;
                float valor;

                archivoTaldavoLitePLA laprotec = new archivoTaldavoLitePLA(pathArchivoPla);


                this.archivoPLA = pathArchivoPla;
                this.fechaHora = laprotec.getBloqueDATOSMUESTREOS_FechaHoraInicio();
                this.circuito = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 3);
                this.lugar = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 12);
                this.piloto = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 1);
                this.motor = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 2);
                this.vehiculoID = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 4);
                this.vehiculoDESC = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 5);
                // Lap count from header field 10: empty gives 1, unparsable text makes TryParse
                // store 0, which is raised to 1, and any negative number is raised to 1 as well.
                if (laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 10) == "")
                    this.cantTotalVueltas = 1;
                else
                {
                    int.TryParse(laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 10), out this.cantTotalVueltas);
                    if (this.cantTotalVueltas < 1)
                        this.cantTotalVueltas = 1;
                }


                this.nroVuelta = 0;
                this.duracion = laprotec.getBloqueDATOSMUESTREOS_Duracion();
                this.baseTiempo = laprotec.getBaseTiempoPARAMPLOT();// 1000 o 1000000
                Herramientas here = new Herramientas();
                // Only exactly 1000 selects the millisecond formatter; every other base, such as
                // 1000000, goes to the microsecond one.
                if (this.baseTiempo == 1000)
                    this.duracionString = here.milisegs_a_tiempo(this.duracion);
                else
                    this.duracionString = here.microsegs_a_tiempo(this.duracion);
                this.comentarios = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 14);
                this.modEquipo = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 6);
                this.nroSerie = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 7);
                this.versFirmware = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 8);
                this.protocolo = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 9);
                this.sesion = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 11);
                this.evento = laprotec.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 13);
                //Para poder ir al inicio del Bloque Muestreo
                cuentaOffsetBloqueMuestreos = laprotec.getBloqueDATOSMUESTREOS_OffsetDatosMuestras();
                // The offset starts at the samples block and is advanced by hand below, so each
                // read must be followed by its increment or every later channel is misread. Each
                // channel takes 18 units of header (two single-unit fields, a 4-unit count, three
                // 4-unit floats), then four runs of 4 units per sample: a 100-sample channel spans
                // 18 + 1600 = 1618 units.
                this.cantCanales = laprotec.getBloqueDATOSMUESTREOS_CANT_CANALES();
                this.Canales = new Canal[this.cantCanales];
                this.distanciaTotal = 0;



                this.tieneInfoGPS = false;
                this.indiceCanalGPSLatitude = -1;
                this.indiceCanalGPSLongitude = -1;

                //Lectura de los muestreos
                for (int nroCanal = 0; nroCanal < this.cantCanales; nroCanal++)
                {
                    // The reader numbers channels from 1, while the array is 0-based, hence the
                    // nroCanal + 1 in each call.
                    this.Canales[nroCanal] = new Canal();
                    this.Canales[nroCanal].setArchivoPla(this.archivoPLA);
                    // Parsed with invariant culture and the exact pattern dd/MM/yyyy HH:mm:ss; any
                    // other text throws, and the catch below ends the whole load.
                    this.Canales[nroCanal].setFechaHoraInicioRTC(DateTime.ParseExact(this.fechaHora,"dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                    this.Canales[nroCanal].setNroVuelta(0);
                    // The name is fetched once into nombreCanal for the lap-number and GPS name
                    // checks below.
                    string nombreCanal = laprotec.getBloqueDATOSMUESTREOS_NOMBRE_CANAL(nroCanal+1);
                    this.Canales[nroCanal].setID(laprotec.getBloqueDATOSMUESTREOS_ID_CANAL(nroCanal + 1));
                    this.Canales[nroCanal].setNombre(laprotec.getBloqueDATOSMUESTREOS_NOMBRE_CANAL(nroCanal + 1));
                    this.Canales[nroCanal].setUnidad(laprotec.getBloqueDATOSMUESTREOS_UNIDAD_CANAL(nroCanal + 1));
                    this.Canales[nroCanal].setSUBID((byte)laprotec.getBloqueDATOSMUESTREOS_SUB_ID_CANAL(nroCanal + 1));
                    this.Canales[nroCanal].setTipoMuestra(laprotec.getBloqueDATOSMUESTREOS_TIPOMUESTRA_CANAL(nroCanal + 1));
                    this.Canales[nroCanal].setMuestrasPorSeg(laprotec.getBloqueDATOSMUESTREOS_freq_CANAL(nroCanal+1));
                    this.Canales[nroCanal].setScrollX(0);
                    this.Canales[nroCanal].setScrollY(0);


                    // Steps over the one-unit sample type and channel mark fields, which are not
                    // read.
                    cuentaOffsetBloqueMuestreos++; //tipo de muestra
                    cuentaOffsetBloqueMuestreos++; //marca de canal
                    // The count is read as an int for the loop bounds and the buffer size, and
                    // buffers are reserved before any sample is stored.
                    cantMuestras = (int)laprotec.leeUnsignedLong(cuentaOffsetBloqueMuestreos, "I");
                    this.Canales[nroCanal].setCantMuestras(laprotec.leeUnsignedLong(cuentaOffsetBloqueMuestreos, "I"));
                    this.Canales[nroCanal].reservaMemoriaBuffers(cantMuestras);

                    cuentaOffsetBloqueMuestreos += 4;
                    //maximo tiempo para el canal nroCanal
                    valor = laprotec.leeFloat(cuentaOffsetBloqueMuestreos, "I");
                    //maximo valor de muestra para el canal nroCanal
                    float maximo = laprotec.leeFloat(cuentaOffsetBloqueMuestreos, "I");
                    // The header maximum, minimum and mean are stored now but replaced after the
                    // sample loop by values computed from the samples; maximo also feeds the
                    // lap-count check below.
                    this.Canales[nroCanal].setMaximo(maximo);
                    cuentaOffsetBloqueMuestreos += 4;
                    //Minimo valor de muestra para el canal nroCanal
                    valor = laprotec.leeFloat(cuentaOffsetBloqueMuestreos, "I");
                    this.Canales[nroCanal].setMinimo(valor);
                    cuentaOffsetBloqueMuestreos += 4;
                    //Media valor de muestra para el canal nroCanal
                    valor = laprotec.leeFloat(cuentaOffsetBloqueMuestreos, "I");
                    this.Canales[nroCanal].setMedia(valor);
                    cuentaOffsetBloqueMuestreos += 4;
                    // The lap-number channel overrides the header lap count. A maximum of 5 gives
                    // 6 laps, counting lap 0; the count is taken again once the laps are renumbered.
                    if (nombreCanal.ToLower().CompareTo("ptc lapnumber") == 0)
                        this.cantTotalVueltas = (int)maximo + 1;
                    // Matching is case-insensitive; if several channels share a GPS name, the last
                    // index is kept, and finding either name sets tieneInfoGPS.
                    if (nombreCanal.ToLower().CompareTo("gps latitude") == 0)
                    {
                        this.tieneInfoGPS = true;
                        this.indiceCanalGPSLatitude = nroCanal;
                    }
                    if (nombreCanal.ToLower().CompareTo("gps longitude") == 0)
                    {
                        this.tieneInfoGPS = true;
                        this.indiceCanalGPSLongitude = nroCanal;
                    }

                    //Tiempo de las muestras para el canal nroCanal
                    i = 0;

                    // The flag starts false and turns true on the first nonzero time, so an
                    // all-zero run counts as having no times; the RTC time and distance runs below
                    // use the same pattern.
                    this.Canales[nroCanal].setTieneTiempos(false);
                    for (j = 1; j <= cantMuestras; j++)
                    {                        
                        valor = laprotec.leeFloat(cuentaOffsetBloqueMuestreos, "I");
                        //need set
                        if(valor != 0)
                            this.Canales[nroCanal].setTieneTiempos(true);

                        cuentaOffsetBloqueMuestreos += 4;
                        this.Canales[nroCanal].setTiempo(valor, i);
                        i++;
                    }
                    //Valor de las muestras para el canal nroCanal
                    i = 0;
                    // The running min and max start at opposite sentinels so the first counted
                    // sample replaces both.
                    float minimoMuestras = (float)(9999999.00), maximoMuestras = (float)(-9999999.00);

                    float media = 0; 
                    float suma_valores = 0;

                    // valorPrevio is read at the first sample's offset, so the first pass has
                    // delta 0 and always takes the else branch.
                    float valorPrevio = laprotec.leeFloat(cuentaOffsetBloqueMuestreos, "I"); // guardo el primer valor
                    float delta = 0;
                    float promedioDelta = 0;
                    float delta_valores = 0;
                    bool esLatLon = false;
                    if (this.Canales[nroCanal].getNombre().ToLower().CompareTo("gps latitude") == 0)
                        esLatLon = true;
                    if (this.Canales[nroCanal].getNombre().ToLower().CompareTo("gps longitude") == 0)
                        esLatLon = true;
                    for (j = 1; j <= cantMuestras; j++)
                    {
                        valor = laprotec.leeFloat(cuentaOffsetBloqueMuestreos, "I");

                        delta = Math.Abs(valor - valorPrevio);

                        delta_valores += delta;
                        promedioDelta = delta_valores / j;

                        // A jump counts as an outlier when it exceeds twice the running mean of
                        // all deltas so far. For 10, 10, 14 the deltas are 0, 0, 4 with mean 4/3,
                        // and 4 > 2.67, so 14 is an outlier: it is kept as read, but valorPrevio
                        // stays 10. A replacement happens only on lat/lon channels and only for
                        // exactly 0.0, which takes the last accepted value.
                        if (delta > (promedioDelta * 2))
                        {
                            if (esLatLon && (valor == 0.0))// el enlace tiene un error en el que latitud de 0.0 es un valor inválido
                                valor = valorPrevio;
                        }
                        else
                        {
                            valorPrevio = laprotec.leeFloat(cuentaOffsetBloqueMuestreos, "I");
                        }
                        // The sum and the stored sample use the value after any 0.0 replacement,
                        // so a replaced sample counts as the previous accepted value.
                        suma_valores += valor;
                        // For lat/lon only samples that are nonzero and below -20 count toward min
                        // and max; the others still enter the sum, the mean and the buffer.
                        if (esLatLon)
                        {
                            if ((valor != 0) && (valor < - 20)) { //las 2 comparaciones son por los errores en el enlace
                                if (valor > maximoMuestras)
                                    maximoMuestras = valor;
                                if (valor < minimoMuestras)
                                    minimoMuestras = valor;
                            }
                        }
                        else
                        {
                            if (valor > maximoMuestras)
                                maximoMuestras = valor;
                            if (valor < minimoMuestras)
                                minimoMuestras = valor;
                        }



                        cuentaOffsetBloqueMuestreos += 4;
                        this.Canales[nroCanal].setMuestra(valor, i);
                        i++;
                    }
                    // With no samples the mean is 0 and min and max keep their sentinels on every
                    // channel; the reset to 0 applies only to lat/lon channels that have samples
                    // but none below -20.
                    if (cantMuestras == 0)
                        media = 0 ;
                    else
                    {
                        media = suma_valores/ cantMuestras;
                        if (esLatLon)
                        {
                            if (minimoMuestras == (float)(9999999.00))
                                minimoMuestras = 0;
                            if (maximoMuestras == (float)(-9999999.00))
                                maximoMuestras = 0;
                        }
                    }
                    this.Canales[nroCanal].setMaximo(maximoMuestras);
                    this.Canales[nroCanal].setMinimo(minimoMuestras);
                    this.Canales[nroCanal].setMedia(media);



                    //Tiempo RTC de las muestras para el canal nroCanal
                    i = 0;
                    this.Canales[nroCanal].setTieneTiemposRTC(false);
                    for (j = 1; j <= cantMuestras; j++)
                    {
                        valor = laprotec.leeFloat(cuentaOffsetBloqueMuestreos, "I");
                        if(valor != 0)//need set
                            this.Canales[nroCanal].setTieneTiemposRTC(true);

                        cuentaOffsetBloqueMuestreos += 4;
                        this.Canales[nroCanal].setTiempoRTC(valor, i);
                        i++;
                    }
                //Distancia recorrida en cada muestra del canal nroCanal
                    i = 0;
                    float distanciaActual = 0;
                    this.Canales[nroCanal].setTieneDistancias(false);
                    for (j = 1; j <= cantMuestras; j++)
                    {
                        valor = laprotec.leeFloat(cuentaOffsetBloqueMuestreos, "I");
                        if(valor != 0)//need set
                            this.Canales[nroCanal].setTieneDistancias(true);
                        // Uses the raw reading, before the clamp below, and spans all channels of
                        // the file.
                        if (valor > this.distanciaTotal)
                            this.distanciaTotal = valor;
                        cuentaOffsetBloqueMuestreos += 4;
                        // Stored distances never decrease: a reading below the previous stored one
                        // is replaced by that one, so 0, 5, 3, 8 is stored as 0, 5, 5, 8.
                        if (i == 0) {
                            this.Canales[nroCanal].setDistancia(valor, i);
                        } else {
                            if (valor < this.Canales[nroCanal].getDistancia(i - 1))
                            {
                                this.Canales[nroCanal].setDistancia(this.Canales[nroCanal].getDistancia(i - 1), i);
                            }
                            else
                            {
                                this.Canales[nroCanal].setDistancia(valor, i);
                            }
                        }
                        i++;
                    }
                }//end de todos los canales

                // Renumbers the ptc lapnumber samples so that each change of value gets the next
                // number from 1, comparing each sample with the last number assigned, not with the
                // previous raw value. For raw 0, 0, 3, 3, 7: at index 2, 3 differs from 0, so
                // nroVueltaPrevia becomes 1 and the run of 3s becomes 1; at index 4, 7 differs
                // from 1 and becomes 2. The result is 0, 0, 1, 1, 2 with a lap count of 3.
                float nroVuelta = (-1), nroVueltaPrevia = 0;
                for (int nroCanal = 0; nroCanal < this.cantCanales; nroCanal++)
                {
                    //El lap agrego por computadora manipula la muestra, para volver a poner las vueltas en su lugar
                    if (this.Canales[nroCanal].getNombre().ToLower().CompareTo("ptc lapnumber") == 0)
                    {
                        for (i = 0; i < this.Canales[nroCanal].getCantMuestras(); i++)
                        {
                            nroVuelta = this.Canales[nroCanal].getMuestra(i);
                            if (nroVuelta != nroVueltaPrevia)
                            {
                                nroVueltaPrevia++;
                                for (int k = i; k < this.Canales[nroCanal].getCantMuestras() && this.Canales[nroCanal].getMuestra(k) == nroVuelta; k++)
                                {
                                    this.Canales[nroCanal].setMuestra(nroVueltaPrevia, k);
                                    // The outer index is moved past the run that was just
                                    // renumbered.
                                    i++;
                                }
                                // The outer loop adds 1 more, so step back to check the sample
                                // after the run.
                                i--;
                            }
                        }
                        // Laps 0 to the last renumbered one, so gaps in the raw numbers add none.
                        this.cantTotalVueltas = (int)nroVueltaPrevia + 1;
                    }


                }
                //end of this.cantCanales

                this.tiemposInicioVueltas = new float[this.cantTotalVueltas + 1];
                // Both lap start arrays are sized here from the final lap count, after any
                // renumbering, and their values stay 0 until they are set through the lap start
                // setters.
                this.distanciasInicioVueltas = new float[this.cantTotalVueltas + 1];

                // The results block is read only here; getBloqueResultado returns br only while
                // this flag is true.
                this.tieneBloqueResultados = laprotec.getTIENE_BLOQUE_RESULTADO();
                this.br = laprotec.getBloqueResultado();

                laprotec = null;


            }
            catch (Exception err)
            {
                // Only the message is shown and nothing is rethrown, so the caller still receives
                // the object, filled up to the failing step.
                System.Windows.Forms.MessageBox.Show(err.Message.ToString());
            }

        }






        public string getArchivoPla() { return this.archivoPLA; }
        public string getFechaHora() { return this.fechaHora; }
        public string getCircuito() { return this.circuito; }
        public string getLugar() { return this.lugar; }
        public string getPiloto() { return this.piloto; }
        public string getMotor() { return this.motor; }
        public string getVehiculoID() { return this.vehiculoID; }
        public string getVehiculoDESC() { return this.vehiculoDESC; }
        public int getCantTotalVueltas() { return this.cantTotalVueltas; }
        public int getNroVuelta() { return this.nroVuelta; }
        public long getDuracionLong() { return this.duracion; }
        public string getDuracionString() { return this.duracionString; }
        public string getComentarios() { return this.comentarios; }
        public string getModEquipo() { return this.modEquipo; }
        public string getNroSerie() { return this.nroSerie; }
        public string getVersFirmware() { return this.versFirmware; }
        public string getProtocolo() { return this.protocolo; }
        public string getSesion() { return this.sesion; }
        public string getEvento() { return this.evento; }

        public long getBaseTiempo() { return this.baseTiempo; }

        public int getCantCanales() { return this.cantCanales; }

        /// <summary>
        /// The index is 0-based and unchecked; getCanales returns the array itself, so changes made
        /// through it reach this object.
        /// </summary>
        public Canal getCanal(int c) { return this.Canales[c]; }
        public Canal[] getCanales() { return this.Canales; }


        /// <summary>
        /// With modificaCanales false only the sampling color changes, and each channel keeps its
        /// own color.
        /// </summary>
        public void setColorMuestreo(System.Drawing.Color c, bool modificaCanales)
        {
            this.colorMuestreo = c;
            if (modificaCanales)
            {
                for (int i = 0; i < this.cantCanales; i++)
                {
                    this.Canales[i].setColorCanal(c);
                }
            }
        }
        public System.Drawing.Color getColorMuestreo() { return this.colorMuestreo; }
        public float getDistanciaTotal() { return this.distanciaTotal; }
        /// <summary>
        /// Scroll, load order and visibility are pushed to every channel, so these setters need all
        /// cantCanales entries of Canales to be filled.
        /// </summary>
        public void setScrollX(float valor)
        {
            this.scrollX = valor;
            for (int i = 0; i < this.cantCanales; i++)
                this.Canales[i].setScrollX(valor);
        }
        public void setScrollY(float valor)
        {
            this.scrollY = valor;
            for (int i = 0; i < this.cantCanales; i++) this.Canales[i].setScrollY(valor);
        }
        public float getScrollX() { return this.scrollX; }
        public float getScrollY() { return this.scrollY; }

        public void setArchivoPla(string a) { this.archivoPLA = a; }
        public void setFechaHora(string f) { this.fechaHora = f; }
        public void setCircuito(string c) { this.circuito = c; }
        public void setLugar(string l) { this.lugar = l; }
        public void setPiloto(string p) { this.piloto = p; }
        public void setMotor(string m) { this.motor = m; }
        public void setVehiculoID(string vid) { this.vehiculoID = vid; }
        public void setVehiculoDESC(string vd) { this.vehiculoDESC = vd; }
        /// <summary>
        /// Reallocates both lap start arrays for the new count, discarding any start times and
        /// distances stored before.
        /// </summary>
        public void setCantTotalVueltas(int ctv) { this.cantTotalVueltas = ctv; this.tiemposInicioVueltas = new float[this.cantTotalVueltas + 1]; this.distanciasInicioVueltas = new float[this.cantTotalVueltas + 1]; }
        public void setNroVuelta(int v) { this.nroVuelta = v; }
        public void setTipoVuelta(int v) { this.tipoVuelta = v; }
        public int getTipoVuelta() { return this.tipoVuelta; }
        public void setDuracion(long d) { this.duracion = d; }
        public void setDuracionString(string ds) { this.duracionString = ds; }
        public void setBaseTiempo(long bt) { this.baseTiempo = bt; }// 1000 o 1000000
        public void setComentarios(string c) { this.comentarios = c; }
        public void setModEquipo(string me) { this.modEquipo = me; }
        public void setNroSerie(string ns) { this.nroSerie = ns; }
        public void setVersFirmware(string vf) { this.versFirmware = vf; }
        public void setProtocolo(string p) { this.protocolo = p; }
        public void setSesion(string s) { this.sesion = s; }
        public void setEvento(string e) { this.evento = e; }
        /// <summary>
        /// Only records the count; reservaMemoriaCanalesMuestreoVuelta then allocates an array of
        /// that size.
        /// </summary>
        public void setCantCanales(int c) { this.cantCanales = c; }
        public void setDistanciaTotal(float d) { this.distanciaTotal = d; }
        /// <summary>
        /// Allocates cantCanales empty slots, each of which reservaMemoriaCanal must fill before
        /// the setters that loop over channels are used.
        /// </summary>
        public void reservaMemoriaCanalesMuestreoVuelta() { this.Canales = new Canal[this.cantCanales]; }
        public void reservaMemoriaCanal(int c) { this.Canales[c] = new Canal(); }
        public void setOrdenCarga(int valor) { this.ordenCarga = valor; for (int i = 0; i < this.cantCanales; i++) this.Canales[i].setOrdenCargaMuestreo(valor); }
        public int getOrdenCarga() { return this.ordenCarga; }
        public void setVisible(bool valor) { this.visible = valor; for (int i = 0; i < this.cantCanales; i++) this.Canales[i].setVisibleCanal(valor); }
        public bool getVisible() { return this.visible; }






        /// <summary>
        /// Lap numbers 0 to cantTotalVueltas inclusive match the array size; any other number is
        /// ignored without notice.
        /// </summary>
        public void setTiempoInicioVuelta(int nroVuelta, float tiempo)
        {
            if ((nroVuelta < 0) || (nroVuelta > this.cantTotalVueltas)) return;
            this.tiemposInicioVueltas[nroVuelta] = tiempo;
        }
        /// <summary>
        /// Returns -1 for a lap number outside 0 to cantTotalVueltas.
        /// </summary>
        public float getTiempoInicioVuelta(int nroVuelta)
        {
            if ((nroVuelta < 0) || (nroVuelta > this.cantTotalVueltas)) return (-1);
            return this.tiemposInicioVueltas[nroVuelta];
        }
        public void setDistanciaInicioVuelta(int nroVuelta, float distancia)
        {
            if ((nroVuelta < 0) || (nroVuelta > this.cantTotalVueltas))
                return;
            this.distanciasInicioVueltas[nroVuelta] = distancia;
        }
        public float getDistanciaInicioVuelta(int nroVuelta)
        {
            if ((nroVuelta < 0) || (nroVuelta > this.cantTotalVueltas))
                return (-1);
            return this.distanciasInicioVueltas[nroVuelta];
        }
        public void setTieneInfoGPS(bool valor)
        {
            this.tieneInfoGPS = valor;
        }
        public bool getTieneInfoGPS()
        {
            return this.tieneInfoGPS;
        }
        public void setIndiceCanalGPSLongitude(int c)
        {
            this.indiceCanalGPSLongitude = c;
        }
        public void setIndiceCanalGPSLatitude(int c)
        {
            this.indiceCanalGPSLatitude = c;
        }
        public int getIndiceCanalGPSLongitude()
        {
            return this.indiceCanalGPSLongitude;
        }
        public int getIndiceCanalGPSLatitude()
        {
            return this.indiceCanalGPSLatitude;
        }






        /// <summary>
        /// Laps count from 1: lap n starts at tiemposInicioVueltas[n], lap 1 runs from time 0 to
        /// the start of lap 2, and the last lap runs to the session duration. With 3 laps starting
        /// at 0, 60 and 130 and duracion 200, the laps last 60, 70 and 70. A single-lap session
        /// returns the full duration. Expects nroVuelta from 1 to cantTotalVueltas.
        /// </summary>
        public float getDuracionVuelta(int nroVuelta)
        {
            if (nroVuelta == 1) {
                if (this.cantTotalVueltas == 1)
                {
                    return (this.duracion);
                }
                else
                    return (this.tiemposInicioVueltas[2]);
            }
            else if (nroVuelta == this.cantTotalVueltas)
                return ((float)this.duracion - this.tiemposInicioVueltas[nroVuelta]);
            else
                return (this.tiemposInicioVueltas[nroVuelta + 1] - this.tiemposInicioVueltas[nroVuelta]);
        }

        /// <summary>
        /// Same rules as getDuracionVuelta, with the lap start distances and distanciaTotal in
        /// place of the times and the duration.
        /// </summary>
        public float getDistanciaVuelta(int nroVuelta)
        {
            if (nroVuelta == 1) {
                if (this.cantTotalVueltas == 1)
                {
                    return (this.distanciaTotal);
                }
                else
                    return (this.distanciasInicioVueltas[2]);
            }
            else if (nroVuelta == this.cantTotalVueltas)
                return (this.distanciaTotal - this.distanciasInicioVueltas[nroVuelta]);
            else
                return (this.distanciasInicioVueltas[nroVuelta + 1] - this.distanciasInicioVueltas[nroVuelta]);
        }

        public BLOQUE_RESULTADO getBloqueResultado()
        {
            if (!this.tieneBloqueResultados)
                return (null);
            return (this.br);
        }

        /// <summary>
        /// Matches on the channel ID, not the name, after trimming and lowercasing both sides;
        /// returns the first match or -1.
        /// </summary>
        public int getIndiceDeCanal(string nombre)
        {
            for (int i=0; i < this.cantCanales; i++)
            {
                if (this.Canales[i].getID().Trim().ToLower() == nombre.Trim().ToLower())
                {
                    return (i);
                }
            }
            return (-1);
        }


        /// <summary>
        /// Grows the array by one and keeps cantCanales equal to its length.
        /// </summary>
        public void addChannel(Canal ch) {
            Array.Resize(ref this.Canales, this.Canales.Length + 1);
            this.Canales[this.Canales.Length - 1] = ch;
            this.cantCanales = this.Canales.Length;
        }
        /// <summary>
        /// index must lie within 0 to Length - 1. The two copies take the entries before and after
        /// it: removing index 1 of 4 copies entry 0, then entries 2 and 3 into slots 1 and 2.
        /// </summary>
        public void removeChannel(int index)
        {
            Canal[] newChannels = new Canal[this.Canales.Length-1];
            Array.Copy(this.Canales, 0, newChannels, 0, index);
            Array.Copy(this.Canales, index + 1, newChannels, index, this.Canales.Length - index - 1);
            this.Canales = newChannels;
            this.cantCanales = this.Canales.Length;
        }

        

    }

}
