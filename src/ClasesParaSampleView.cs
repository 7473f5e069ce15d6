/*
 * Holds the in-memory form of a result block and the application's persistent settings.
 * BLOQUE_RESULTADO owns one each of the lap, scoring, date, counter and alarm fields, plus lists
 * of event channel names, hardware channels and calendar dates. Callers fill these through set and
 * agrega methods and read them back by index or, for hardware channels, by ID_HARD. Most declared
 * counts are stored apart from the lists they describe. CsamplerAppConfig loads and saves a JSON
 * file whose per-channel dictionary is edited through CanalPropsRegistry, which saves after each
 * change; the color classes map channel IDs to chart colors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.IO;
using System.Linq;

namespace CSampler_Pro
{
    //************** ESTRUCTURA BLOQUE RESULTADO  ************************************
    // Bloque de resultado estructura

    public class BLOQUE_RESULTADO
    {
        // Campo LAPs
        private CAMPO_LAPS cl;
        // Campo scoring
        private CAMPO_SCORING cs;
        // Campo Fecha
        private CAMPO_DATE cd;
        // Campo Contadores
        private CAMPO_COUNTER cc;
        // Campo Alarma
        private CAMPO_ALARMAS ca;
        //Determina si tiene campo LAPS
        private bool tieneCampoLAPS;
        // Determina si tiene campo SCORING
        private bool tieneCampoSCORING;
        // Determina si tiene campo DATE
        private bool tieneCampoDATE;
        // Determina si tiene campo COUNTER
        private bool tieneCampoCOUNTER;
        // Determina si tiene campo alarmas
        private bool tieneCampoALARMAS;
        // Cantidad de nombres de canales en Alarmas
        private int cantNombresCanalesEventos;
        /// <summary>
        /// Filled only by agregaNombreCanalEvento; its length is independent of
        /// cantNombresCanalesEventos, which changes only through its setter.
        /// </summary>
        private List<string> nombresCanalesEventos;
        // Cantidad de canales en hardware
        private int cantCanalesHardware;
        /// <summary>
        /// Searched by ID_HARD in the lookup methods below; when IDs repeat, the first entry added
        /// wins.
        /// </summary>
        private List<CANAL_HARDWARE> canalesHardware;
        // cantidad de calendarios en CAMPO FECHA
        private int cantCalendarios;
        /// <summary>
        /// Read back by position with getCalendario, in the order agregaCalendario added them.
        /// </summary>
        private List<FECHA_CALENDARIO> calendarios;
        // Canal de ingreso del calendario
        private string CANAL_IN_Calendario;
        private float VALUE_IN_Calendario;


        /// <summary>
        /// Every sub-field is created here whatever the tieneCampo flags say, so the getCampo
        /// methods never return null; the flags are what tell a caller whether a field carries
        /// data.
        /// </summary>
        public BLOQUE_RESULTADO()
        {
            // Construye campo LAPS
            cl = new CAMPO_LAPS();
            // Construye campo SCORING
            cs = new CAMPO_SCORING();
            // Campo FECHAS
            cd = new CAMPO_DATE();
            // Campo CONTADORES
            cc = new CAMPO_COUNTER();
            // Campo ALARMAS
            ca = new CAMPO_ALARMAS();
            // Inicializa en falso todos los campos existentes
            tieneCampoLAPS = false;
            tieneCampoSCORING = false;
            tieneCampoDATE = false;
            tieneCampoCOUNTER = false;
            tieneCampoALARMAS = false;

            // Lista de nombres de canales de eventos / alarmas
            nombresCanalesEventos = new List<string>();
            cantNombresCanalesEventos = 0;
            // Lista de canales de hardware
            canalesHardware = new List<CANAL_HARDWARE>();
            cantCanalesHardware = 0;
            // Lista de fechas (calendarios)
            calendarios = new List<FECHA_CALENDARIO>();
            cantCalendarios = 0;

        }

        // Establece el canal sobre el cual ingresa la fecha 
        public void setCANAL_IN_Calendario(string ci)
        {
            CANAL_IN_Calendario = ci;
        }

        public void setVALUE_IN_Calendario(float vi)
        {
            VALUE_IN_Calendario = vi;
        }

        public string getCANAL_IN_Calendario()
        {
            return CANAL_IN_Calendario;
        }

        public float getVALUE_IN_Calendario()
        {
            return VALUE_IN_Calendario;
        }

        // Cantidad de calendarios del campo calendario 
        public void setCantCalendarios(int c)
        {
            // Stores the declared count only and neither grows nor trims calendarios, so a count
            // larger than what was added makes getCalendario throw for the missing positions.
            cantCalendarios = c;
        }

        public int getCantCalendarios()
        {
            return cantCalendarios;
        }

        public FECHA_CALENDARIO getCalendario(int n)
        {
            // The index must be between 0 and the number added minus one, otherwise the list
            // throws ArgumentOutOfRangeException.
            return calendarios[n];
        }

        public void agregaCalendario(FECHA_CALENDARIO f)
        {
            calendarios.Add(f);
        }

        // Cantidad de nombres de canales de campo de eventos o alarmas 
        public void setCantNombresCanalesEventos(int c)
        {
            cantNombresCanalesEventos = c;
        }

        public int getCantNombresCanalesEventos()
        {
            return cantNombresCanalesEventos;
        }

        public string getNombreCanalEvento(int n)
        {
            // Past-the-end indexes yield an empty string instead of throwing: with 2 names stored,
            // n = 2 or n = 5 both return "". A negative n still throws.
            if (n >= nombresCanalesEventos.Count) return "";
            return nombresCanalesEventos[n];
        }

        public void agregaNombreCanalEvento(string n)
        {
            nombresCanalesEventos.Add(n);
        }

        // Cantidad de canales de hardware
        public void setCantCanalesHardware(int c)
        {
            cantCanalesHardware = c;
        }

        public int getCantCanalesHardware()
        {
            // Recomputes the count from the list, replacing whatever setCantCanalesHardware
            // stored; after setCantCanalesHardware(5) and three agregaCanalHardware calls, this
            // returns 3.
            cantCanalesHardware = canalesHardware.Count();
            return cantCanalesHardware;
        }

        public CANAL_HARDWARE getCanalHardware(int n)
        {
            return canalesHardware[n];
        }

        public void agregaCanalHardware(CANAL_HARDWARE c)
        {
            canalesHardware.Add(c);
        }

        public string getNAME_CANALfromID_HARD(string idhard)
        {
            // Find compares IDs with exact, case-sensitive string equality and returns the first
            // match or null; a missing ID gives an empty name.
            var retorno = canalesHardware.Find(element => element.getID_HARD() == idhard);
            if (retorno == null) return "";
            return retorno.getNAME_CANAL();
        }

        public UInt16 getFREQ_MUESTREOfromID_HARD(string idhard)
        {
            var retorno = canalesHardware.Find(element => element.getID_HARD() == idhard);
            // An unknown ID reports a frequency of 0, the same value a stored channel with
            // frequency 0 would report.
            if (retorno == null) return 0;
            return retorno.getFREQ_MUESTREO();
        }

        public string getUNIDADfromID_HARD(string idhard)
        {
            var retorno = canalesHardware.Find(element => element.getID_HARD() == idhard);
            // Same lookup as the two methods above; an unknown ID gives an empty unit string.
            if (retorno == null) return "";
            return retorno.getUNIDAD();
        }

        // Colocan en true la variable tieneCampoXXX
        public void setTieneCampoLaps(bool v)
        {
            // The flags are plain values with no link to the sub-fields; setting one to false
            // leaves the matching field's data in place.
            tieneCampoLAPS = v;
        }

        public bool getTieneCampoLaps()
        {
            return tieneCampoLAPS;
        }

        public void setTieneCampoAlarmas(bool a)
        {
            tieneCampoALARMAS = a;
        }

        public bool getTieneCampoAlarmas()
        {
            return tieneCampoALARMAS;
        }

        public void setTieneCampoScoring(bool s)
        {
            tieneCampoSCORING = s;
        }

        public bool getTieneCampoScoring()
        {
            return tieneCampoSCORING;
        }

        public void setTieneCampoDate(bool d)
        {
            tieneCampoDATE = d;
        }

        public bool getTieneCampoDate()
        {
            return tieneCampoDATE;
        }

        public void setTieneCampoCounter(bool c)
        {
            tieneCampoCOUNTER = c;
        }

        public bool getTieneCampoCounter()
        {
            return tieneCampoCOUNTER;
        }

        public CAMPO_LAPS getCampoLaps()
        {
            // Returns the owned instance itself, so changes made through it show up in this block.
            return cl;
        }

        public CAMPO_SCORING getCampoScoring()
        {
            return cs;
        }

        // Métodos para los campos del bloque respuesta

        public CAMPO_DATE getCampoDate()
        {
            return cd;
        }

        public CAMPO_COUNTER getCampoCounter()
        {
            return cc;
        }

        public CAMPO_ALARMAS getCampoAlarmas()
        {
            return ca;
        }



    }

    // Meaning of a calendar entry's VALUE_X, which is also the index of its entry in the DATE
    // field: the start-test date is the first one.
    public enum METODOS_ENUM
    {
        tCH_START_TEST = 0
    }

    /// <summary>
    /// Pairs a date with a VALUE_X code and a 16-bit TIME_X; DATE keeps the default DateTime value
    /// until setDATE is called.
    /// </summary>
    public class FECHA_CALENDARIO
    {
        private DateTime DATE;
        private int VALUE_X;
        /// <summary>
        /// Unsigned 16-bit, so 0 to 65535.
        /// </summary>
        private UInt16 TIME_X;

        public FECHA_CALENDARIO()
        {

        }

        public void setDATE(int dia, int mes, int anio)
        {
            // Out-of-range parts are replaced rather than rejected: setDATE(0, 13, 500) builds day
            // 1 of month 1 in the default year. Days up to 31 pass this check even for shorter
            // months, and the DateTime constructor then throws ArgumentOutOfRangeException, as
            // with day 31 and month 4.
            if ((dia <= 0)||(dia > 31)) dia = 1;
            if ((mes <= 0) || (mes > 12)) mes = 1;
            // Any year below 1000, zero and negatives included, falls back to one fixed default
            // year.
            if ((anio <= 0) || (anio < 1000)) anio = 2012;
            // N.B. en la definicion de la estructura de archivo binario CSampler se indica que los segundos a cero
            DATE = new DateTime(anio, mes, dia, 0, 0, 0);
        }

        public void setVALUE_X(int v)
        {
            VALUE_X = v;
        }

        public void setTIME_X(UInt16 t)
        {
            TIME_X = t;
        }

        public DateTime getDATE()
        {
            return DATE;
        }

        public int getVALUE_X()
        {
            return VALUE_X;
        }

        public UInt16 getTIME_X()
        {
            return TIME_X;
        }


    }

    /// <summary>
    /// One hardware channel description, found by BLOQUE_RESULTADO through ID_HARD; strings stay
    /// null and the frequency 0 until set.
    /// </summary>
    public class CANAL_HARDWARE
    {
        private string ID_HARD;
        private string NAME_CANAL;
        /// <summary>
        /// Sample rate as an unsigned 16-bit value, 0 to 65535.
        /// </summary>
        private UInt16 FREQ_MUESTREO;
        private string Unidad;

        public CANAL_HARDWARE()
        {

        }

        public void setID_HARD(String ih)
        {
            ID_HARD = ih;
        }

        public void setNAME_CANAL(String nc)
        {
            NAME_CANAL = nc;
        }

        public void setFREQ_MUESTREO(UInt16 fm)
        {
            FREQ_MUESTREO = fm;
        }

        public void setUNIDAD(String u)
        {
            Unidad = u;
        }

        public String getID_HARD()
        {
            return ID_HARD;
        }

        public String getNAME_CANAL()
        {
            return NAME_CANAL;
        }

        public UInt16 getFREQ_MUESTREO()
        {
            return FREQ_MUESTREO;
        }

        public String getUNIDAD()
        {
            return Unidad;
        }
    }

    // CAMPO SCORING

    public class CAMPO_SCORING
    {
        /// <summary>
        /// Declared report count, independent of how many REPORT objects were added; getReporte
        /// bounds come from the list, not from this number.
        /// </summary>
        private int nroReportes;
        private List<REPORT> reportes;

        public CAMPO_SCORING()
        {
            reportes = new List<REPORT>();
        }

        public void setNroReportes(int n)
        {
            nroReportes = n;
        }

        public int getNroReportes()
        {
            return nroReportes;
        }

        public void agregaReporte(REPORT r)
        {
            reportes.Add(r);
        }

        public REPORT getReporte(int r)
        {
            // Position in insertion order; an index outside the list throws
            // ArgumentOutOfRangeException.
            return reportes[r];
        }

    }

    /// <summary>
    /// One channel's scoring report: a single float result plus unsigned values read back by
    /// position.
    /// </summary>
    public class REPORT
    {
        private string ID_CANAL;
        private float resultado;
        /// <summary>
        /// Stored as given; agregaValor does not update it, so it can differ from the number of
        /// values actually held.
        /// </summary>
        private int nroItems;
        private List<uint> valores;

        public REPORT()
        {
            valores = new List<uint>();
        }

        public void setIDCANAL(string i)
        {
            ID_CANAL = i;
        }

        public void setResultado(float r)
        {
            resultado = r;
        }

        public void setNroItems(int n)
        {
            nroItems = n;
        }

        public void agregaValor(uint v)
        {
            valores.Add(v);
        }

        public String getIDCANAL()
        {
            return ID_CANAL;
        }

        public float getResultado()
        {
            return resultado;
        }

        public int getNroItems()
        {
            return nroItems;
        }

        public uint getValor(int indice)
        {
            // Same bounds rule as the other list getters: 0 to the number of values added minus
            // one.
            return valores[indice];
        }

    }
    ///////////////// FECHA

    //DATE indicator

    public class CAMPO_DATE
    {
        /// <summary>
        /// Declared count only; getFecha is bounded by the list filled through agregaFecha.
        /// </summary>
        private int nroFechas;
        /// <summary>
        /// A single channel ID shared by every date in this field, not one per FECHA.
        /// </summary>
        private string ID_CANAL;
        private List<FECHA> fechas;

        public CAMPO_DATE()
        {
            fechas = new List<FECHA>();
        }

        public void setNroFechas(int n)
        {
            nroFechas = n;
        }

        public void setIDCANAL(string i)
        {
            ID_CANAL = i;
        }

        public int getNroFechas()
        {
            return nroFechas;
        }
        
        public string getIDCANAL()
        {
            return ID_CANAL;
        }

        public void agregaFecha(FECHA f)
        {
            fechas.Add(f);
        }

        public FECHA getFecha(int indice)
        {
            return fechas[indice];
        }

    }

    /// <summary>
    /// A date paired with two unsigned 32-bit counters, TIME_SET and TIME_USE, each stored exactly
    /// as given.
    /// </summary>
    public class FECHA
    {
        private DateTime DATE;
        private UInt32 TIME_SET;
        private UInt32 TIME_USE;

        public FECHA()
        {

        }

        public void setDATE(int dia, int mes, int anio)
        {
            // Same clamping as FECHA_CALENDARIO.setDATE: a zero or out-of-range day or month
            // becomes 1, and a year below 1000 becomes the default year.
            if ((dia <= 0) || (dia > 31)) dia = 1;
            if ((mes <= 0) || (mes > 12)) mes = 1;
            if ((anio <= 0) || (anio < 1000)) anio = 2012;
            // N.B. en la definicion de la estructura de archivo binario CSampler se indica que los segundos a cero
            DATE = new DateTime(anio, mes, dia, 0, 0, 0);
        }

        public void setTIME_SET(UInt32 ts)
        {
            TIME_SET = ts;
        }

        public void setTIME_USE(UInt32 tu)
        {
            TIME_USE = tu;
        }

        public DateTime getDate()
        {
            return DATE;
        }

        public UInt32 getTIME_SET()
        {
            return TIME_SET;
        }

        public UInt32 getTIME_USE()
        {
            return TIME_USE;
        }


    }

    ////////////////// CAMPO CONTADORES

    public class CAMPO_COUNTER
    {
        /// <summary>
        /// Declared count kept apart from the contadores list; agregaContador does not change it.
        /// </summary>
        private int nroContadores;
        private List<COUNTER> contadores;

        public CAMPO_COUNTER()
        {
            contadores = new List<COUNTER>();
        }

        public void setNroContadores(int nc)
        {
            nroContadores = nc;
        }

        public int getNroContadores()
        {
            return nroContadores;
        }

        public void agregaContador(COUNTER c)
        {
            contadores.Add(c);
        }

        public COUNTER getContador(int indice)
        {
            return contadores[indice];
        }

    }

    /// <summary>
    /// One counter: a channel ID and a 32-bit unsigned time value.
    /// </summary>
    public class COUNTER
    {
        private string ID_CANAL;
        private UInt32 TIME;

        public COUNTER()
        {

        }

        public void setIDCANAL(string c)
        {
            ID_CANAL = c;
        }

        public string getIDCANAL()
        {
            return ID_CANAL;
        }

        public void setTIME(UInt32 t)
        {
            TIME = t;
        }

        public UInt32 getTIME()
        {
            return TIME;
        }
    }

    ////////////////// CAMPO Alarmas

    public class CAMPO_ALARMAS
    {
        /// <summary>
        /// Declared count kept apart from the alarmas list; agregaAlarma does not change it.
        /// </summary>
        private int nroAlarmas;
        private List<ALARMA> alarmas;

        public CAMPO_ALARMAS()
        {
            alarmas = new List<ALARMA>();
        }

        public void setNroAlarmas(int na)
        {
            nroAlarmas = na;
        }

        public int getNroAlarmas()
        {
            return nroAlarmas;
        }

        public void agregaAlarma(ALARMA a)
        {
            alarmas.Add(a);
        }

        public ALARMA getAlarma(int indice)
        {
            return alarmas[indice];
        }
    }

    public class ALARMA
    {
        private string ID_CANAL;
        /// <summary>
        /// Held as a byte, so 0 to 255; getSTATUS widens it to UInt32 without changing the value.
        /// </summary>
        private byte STATUS;

        public ALARMA()
        {

        }

        public void setIDCANAL(string c)
        {
            ID_CANAL = c;
        }

        public string getIDCANAL()
        {
            return ID_CANAL;
        }

        public void setSTATUS(byte s)
        {
            STATUS = s;
        }

        public UInt32 getSTATUS()
        {
            return STATUS;
        }

    }

    // ESTRUCTURA DEL CAMPO LAPS

    public class CAMPO_LAPS
    {
        // int32_t- the number of lap
        private int nroVueltas;
        // int16_t- the number of lap channels (FIXED)
        private int nroCanalesPorVuelta;
        // int16_t- the number of lap report (FIXED)
        private int nroReportesPorCanal;
        // uint32_t- the number of all datas per lap (channels *number of lap report)
        private int nroDatosPorVuelta;

        // Lista de vueltas
        private List<Lap> laps;

        public CAMPO_LAPS()
        {
            laps = new List<Lap>();
        }

        public void setNroVueltas(int nv)
        {
            nroVueltas = nv;
        }
        public void setNroCanalesPorVuelta(int ncv)
        {
            nroCanalesPorVuelta = ncv;
        }

        public void setNroDatosPorVuelta(int ncv)
        {
            nroDatosPorVuelta = ncv;
        }

        public void setNroReportesPorCanal(int nrc)
        {
            nroReportesPorCanal = nrc;
        }

        public void agregaVuelta(Lap v)
        {
            laps.Add(v);
        }

        public int getNroVueltas()
        {
            return nroVueltas;
        }

        public int getNroCanalesPorVuelta()
        {
            return nroCanalesPorVuelta;
        }

        public int getNroReportesPorCanal()
        {
            return nroReportesPorCanal;
        }

        /// <summary>
        /// Counts the Lap objects actually added, which can differ from the declared getNroVueltas
        /// value; loops over getVuelta stay in bounds only with this count.
        /// </summary>
        public int getCantLaps()
        {
            return laps.Count;
        }

        public Lap getVuelta(int nro)
        {
            return laps[nro];
        }
    }

    /// <summary>
    /// One lap: off-timer, timer, distance and log type as unsigned 32-bit values, plus its
    /// channels in the order they were added.
    /// </summary>
    public class Lap
    {
        // equiv off timer reg
        private UInt32 offTime;
        // equiv timer reg
        private UInt32 time;
        // equiv distance reg
        private UInt32 distance;
        // equiv log type
        private UInt32 tipo;
        // La cantidad de canales indicada en campo laps
        private List<Channel> canales;

        public Lap()
        {
            canales = new List<Channel>();
        }

        public void setOffTime(UInt32 ot)
        {
            offTime = ot;
        }

        public void setTime(UInt32 t)
        {
            time = t;
        }

        public void setDistance(UInt32 d)
        {
            distance = d;
        }

        public void setTipo(UInt32 t)
        {
            tipo = t;
        }

        public UInt32 getTipo()
        {
            return tipo;
        }

        public void agregaChannel(Channel c)
        {
            canales.Add(c);
        }

        /// <summary>
        /// Position in insertion order; nothing here checks it against the channel count declared
        /// in CAMPO_LAPS.
        /// </summary>
        public Channel getChannel(int c)
        {
            return canales[c];
        }

        public UInt32 getOffTime()
        {
            return offTime;
        }

        public UInt32 getTime()
        {
            return time;
        }

        public UInt32 getDistance()
        {
            return distance;
        }


    }

    // Un canal
    public class Channel
    {
        // ID del canal
        private string ID; // 8B string assci

        // valores del canal
        private float Max;
        /// <summary>
        /// Stored as floats exactly as passed in, Count included; nothing in this class derives one
        /// value from another.
        /// </summary>
        private float Min;
        private float Med;
        private float Dif;
        private float Count;

        // valores del canal tratados
        private float Max_h;
        /// <summary>
        /// The _h set is stored separately from the raw set, so writing one never changes the
        /// other.
        /// </summary>
        private float Min_h;
        private float Med_h;
        private float Dif_h;
        private float Count_h;

        /// <summary>
        /// All floats start at 0 and ID at null until the setters run.
        /// </summary>
        public Channel()
        {

        }

        public void setID(String i)
        {
            ID = i;
        }

        public void setMax(float m)
        {
            Max = m;
        }

        public void setMin(float m)
        {
            Min = m;
        }

        public void setMed(float m)
        {
            Med = m;
        }

        public void setDif(float d)
        {
            Dif = d;
        }

        public void setCount(float c)
        {
            Count = c;
        }

        public void setMax_h(float m)
        {
            Max_h = m;
        }

        public void setMin_h(float m)
        {
            Min_h = m;
        }

        public void setMed_h(float m)
        {
            Med_h = m;
        }

        public void setDif_h(float d)
        {
            Dif_h = d;
        }

        public void setCount_h(float c)
        {
            Count_h = c;
        }


        public string getID()
        {
            return ID;
        }

        public float getMax()
        {
            return Max;
        }

        public float getMin()
        {
            return Min;
        }

        public float getMed()
        {
            return Med;
        }

        public float getDif()
        {
            return Dif;
        }

        public float getCount()
        {
            return Count;
        }

        public float getMax_h()
        {
            return Max_h;
        }

        public float getMin_h()
        {
            return Min_h;
        }

        public float getMed_h()
        {
            return Med_h;
        }

        public float getDif_h()
        {
            return Dif_h;
        }

        public float getCount_h()
        {
            return Count_h;
        }
    }

    /// <summary>
    /// Per-channel JSON entry. Both properties are nullable so that an absent setting is null, and
    /// NullValueHandling.Ignore leaves a null property out of the written JSON instead of writing
    /// null.
    /// </summary>
    internal class CanalPropsDto
    {
        /// <summary>
        /// Kept as the 32-bit ARGB integer from Color.ToArgb, so alpha is stored along with red,
        /// green and blue.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("color", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Color { get; set; }

        /// <summary>Decimales de visualización; null = ausente.</summary>
        [Newtonsoft.Json.JsonProperty("decimales", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Decimales { get; set; }
    }

    /// <summary>
    /// Typed view over a dictionary it does not copy: reads and writes go to the instance passed
    /// in, so a caller sharing that dictionary sees each change at once.
    /// </summary>
    internal class CanalPropsRegistry
    {
        private readonly Dictionary<string, CanalPropsDto> _canales;
        /// <summary>
        /// Called after each stored change; in CsamplerAppConfig.Load it is Save, so every
        /// successful Set rewrites the whole settings file.
        /// </summary>
        private readonly Action _onChanged;

        public CanalPropsRegistry(Dictionary<string, CanalPropsDto> canales,
                                  Action onChanged)
        {
            _canales  = canales;
            _onChanged = onChanged;
        }

        public bool HasColor(string canalID)
        {
            // A null or empty ID is reported as having no color before it reaches the dictionary,
            // which rejects a null key.
            if (string.IsNullOrEmpty(canalID)) return false;
            return _canales.TryGetValue(canalID, out var dto) && dto.Color.HasValue;
        }

        /// <summary>
        /// Has no guard, so call HasColor first: a missing ID throws KeyNotFoundException, and an
        /// entry without a color throws InvalidOperationException from Nullable.Value. FromArgb
        /// rebuilds the color from the stored integer, so a named color comes back as an unnamed
        /// one with the same ARGB value.
        /// </summary>
        public System.Drawing.Color GetColor(string canalID)
            => System.Drawing.Color.FromArgb(_canales[canalID].Color.Value);

        public void SetColor(string canalID, System.Drawing.Color color)
        {
            // A null or empty ID is ignored and nothing is saved.
            if (string.IsNullOrEmpty(canalID)) return;
            // A missing entry is created before the color is written, so setting a color always
            // leaves an entry behind.
            if (!_canales.TryGetValue(canalID, out var dto))
            { dto = new CanalPropsDto(); _canales[canalID] = dto; }
            dto.Color = color.ToArgb();
            _onChanged();
        }

        public bool HasDecimales(string canalID)
        {
            if (string.IsNullOrEmpty(canalID)) return false;
            return _canales.TryGetValue(canalID, out var dto) && dto.Decimales.HasValue;
        }

        /// <summary>
        /// Same precondition as GetColor: check HasDecimales first, or a missing ID or a null value
        /// throws.
        /// </summary>
        public int GetDecimales(string canalID)
            => _canales[canalID].Decimales.Value;

        /// <summary>
        /// Passing null clears the setting. An existing entry keeps its Color, and its null
        /// Decimales is left out of the JSON. The entry stays in the dictionary even when both
        /// values end up null.
        /// </summary>
        public void SetDecimales(string canalID, int? decimales)
        {
            if (string.IsNullOrEmpty(canalID)) return;
            if (!_canales.TryGetValue(canalID, out var dto))
            {
                if (decimales == null) return;   // nada que quitar si ni existe
                dto = new CanalPropsDto();
                _canales[canalID] = dto;
            }
            // Reached for any non-null value, and for null only on an existing entry; only these
            // paths call onChanged.
            dto.Decimales = decimales;
            _onChanged();
        }
    }


    // Clase para almacenar los colores de los muestreos para los charts
    // Cada color debe aperecer en un único canal
    internal class ColorCanalMuestreoMaster
    {
        /// <summary>
        /// Parallel lists: an ID and its color share one index. Only setColorCanalMuestreoMaster
        /// adds to them, and it always adds to both, so their lengths stay equal.
        /// </summary>
        private List<string> listaIDs;
        private List<Color> listaColores;

        public ColorCanalMuestreoMaster()
        {
            listaIDs = new List<string>();
            listaColores = new List<Color>();
        }

        public void setColorCanalMuestreoMaster(string canalID, Color c) 
        {
            // A linear search using string equality. An existing ID has its color replaced in
            // place, so each ID appears at most once; setting A red, B blue, then A green leaves
            // IDs [A, B] with colors [green, blue].
            int indice = listaIDs.IndexOf(canalID);
            if (indice == -1) // no existe el canal
            {
                listaIDs.Add(canalID);
                listaColores.Add(c);
                return;
            }
            listaColores[indice] = c;
        }

        public bool existeColorCanalMuestreoMaster(string canalID)
        {
            int indice = listaIDs.IndexOf(canalID);
            return (indice != -1);
        }

        public Color getColorCanalMuestreoMaster(string canalID)
        {
            // An unknown ID gives index -1, and the list indexer then throws
            // ArgumentOutOfRangeException, so call existeColorCanalMuestreoMaster first.
            int indice = listaIDs.IndexOf(canalID);
            return listaColores[indice];
        }
        /// <summary>
        /// Together with getIdCanal and getColorCanal, this lets callers walk every pair in
        /// insertion order.
        /// </summary>
        public int getCantColores()
        {
            return listaIDs.Count;
        }

        public string getIdCanal(int indice)
        {
            return listaIDs[indice];
        }

        public Color getColorCanal(int indice)
        {
            return listaColores[indice];
        }

    }

    /// <summary>
    /// Settings stored as indented JSON. Only Load attaches CanalPropsRegistry, so an instance
    /// created with new has that property null.
    /// </summary>
    internal class CsamplerAppConfig
    {
        /// <summary>
        /// Left at 0 when the JSON lacks it or no file exists, as ColorUnicoPrincipal is left
        /// false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("columnasListaCanales")]
        public int ColumnasListaCanales { get; set; }

        [Newtonsoft.Json.JsonProperty("colorUnicoPrincipal")]
        public bool ColorUnicoPrincipal { get; set; }

        /// <summary>
        /// Capa de acceso tipada — no lleva atributos JSON porque
        /// gestiona el mismo Dictionary que Canales, no lo serializa por separado.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public CanalPropsRegistry CanalPropsRegistry { get; private set; }

        /// <summary>
        /// Propiedades por canal — nueva sección del JSON.
        /// Las claves son canalID (ej: "IN1", "OUT3").
        /// </summary>
        [Newtonsoft.Json.JsonProperty("canales")]
        public Dictionary<string, CanalPropsDto> Canales { get; set; }
            = new Dictionary<string, CanalPropsDto>();



        /// <summary>
        /// Computed once when the type is first used and shared by Load and Save; being private and
        /// static, it is not written to the JSON.
        /// </summary>
        private static readonly string RutaConfig = ResolveRutaConfig();

        // Carpeta de datos de la aplicación del usuario; si no existe, la del ejecutable
        private static string ResolveRutaConfig()
        {
            // ApplicationData is the per-user application data folder; if it resolves to empty,
            // the executable's folder is used instead, and the file sits in its own subfolder of
            // either.
            string carpeta = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (string.IsNullOrEmpty(carpeta))
                carpeta = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            return Path.Combine(carpeta, "CSamplerPro", "app_config.json");
        }

        public static CsamplerAppConfig Load()
        {
            CsamplerAppConfig cfg = null;

            // A missing file is not an error; it falls through to a default instance.
            if (System.IO.File.Exists(RutaConfig))
            {
                try
                {
                    string json = System.IO.File.ReadAllText(RutaConfig);
                    // Any read or parse failure is swallowed and treated like a missing file, and
                    // a file holding JSON null also yields null here.
                    cfg = Newtonsoft.Json.JsonConvert.DeserializeObject<CsamplerAppConfig>(json);
                }
                catch
                {
                    cfg = null;
                }
            }

            if (cfg == null)
                cfg = new CsamplerAppConfig();

            // JSON that sets canales to null overwrites the initialized dictionary, so it is
            // restored here. The registry must be built after this, because it holds the
            // dictionary by reference; assigning a new dictionary to Canales later would leave the
            // registry editing the old one.
            if (cfg.Canales == null)
                cfg.Canales = new Dictionary<string, CanalPropsDto>();

            // Construir la capa de acceso tipada sobre el Dictionary cargado
            cfg.CanalPropsRegistry = new CanalPropsRegistry(cfg.Canales, cfg.Save);

            return cfg;

        }

        /// <summary>
        /// Serializes the whole object, every Canales entry included, and replaces the file;
        /// CanalPropsRegistry is skipped by JsonIgnore. All exceptions, from creating the folder to
        /// writing, are swallowed, so a failed save leaves no trace and callers such as the
        /// registry setters never see an error.
        /// </summary>
        public void Save()
        {
            try
            {
                string carpeta = Path.GetDirectoryName(RutaConfig);
                // Creates the folder when it does not exist yet, as on a first save, so
                // WriteAllText does not fail on a missing directory.
                if (!Directory.Exists(carpeta))
                    Directory.CreateDirectory(carpeta);
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(this,
                                  Newtonsoft.Json.Formatting.Indented);
                System.IO.File.WriteAllText(RutaConfig, json);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Pairs a chart color with a used flag; the constructor sets both, and either can be changed
    /// on its own afterwards.
    /// </summary>
    public class ColorMuestreo
    {
        private bool usado;
        private Color colorAsignado;

        public ColorMuestreo(bool us, Color c)
        {
            usado = us;
            colorAsignado = c;
        }

        public void setColorUsado(bool us)
        {
            usado = us;
        }

        public void setColorMuestreo(Color c)
        {
            colorAsignado = c;
        }

        public bool getColorUsado()
        {
            return usado;
        }

        public Color getColorMuestreo()
        {
            return colorAsignado;
        }
    }
}
