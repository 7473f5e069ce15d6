/*
 * Produces the bytes of a .pla recording for tests. PlaFile holds header texts, a start time, a
 * time base, a list of PlaCanal sample channels, optional PlaVuelta laps and extra RESULT lists,
 * and ToBytes serialises all of it into blocks made of name/description/length fields. Simple
 * fills a PlaFile with a synthetic lap session by integrating position per millisecond and
 * sampling every channel from that track. ConExtras appends fixed COUNTER, ALARMAS, DATE and
 * SCORING entries scaled by the duration. Multi-byte values are big-endian except the DATOS
 * payload, which is little-endian.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CSampler_Pro.Tests
{
    /// <summary>One MUESTREO channel. Times are in time-base units (ms with B_TIME 1000),
    /// distances in cumulative metres. RTC times may stay null (written as zeros).</summary>
    public class PlaCanal
    {
        /// <summary>
        /// Id, Nombre and Unidad go into 4-, 15- and 7-byte NUL-padded slots, so they must be ASCII
        /// of at most 3, 14 and 6 characters or ToBytes throws.
        /// </summary>
        public string Id, Nombre, Unidad = "";
        public byte SubId;
        /// <summary>
        /// Cast to a single byte both in the CANALES record and at the head of the channel's DATOS
        /// entry.
        /// </summary>
        public char Tipo = 'F';
        public int Hz;
        /// <summary>
        /// Tiempos, Valores and Distancias, and TiemposRTC when set, must share one length or
        /// ToBytes throws ArgumentException.
        /// </summary>
        public float[] Tiempos, Valores, Distancias, TiemposRTC;

        public PlaCanal(string id, string nombre, string unidad, int hz, float[] tiempos, float[] valores, float[] distancias)
        {
            Id = id; Nombre = nombre; Unidad = unidad; Hz = hz;
            Tiempos = tiempos; Valores = valores; Distancias = distancias;
        }
    }

    /// <summary>One RESULT/LAPS record (all values in time-base units / metres).</summary>
    public class PlaVuelta
    {
        /// <summary>
        /// Laps picks a channel's samples by time in [OffTime, OffTime + Tiempo), so OffTime is the
        /// lap start and Tiempo its length.
        /// </summary>
        public uint OffTime, Tiempo, Distancia, Tipo;
        public PlaVuelta(uint offTime, uint tiempo, uint distancia, uint tipo = 0)
        { OffTime = offTime; Tiempo = tiempo; Distancia = distancia; Tipo = tipo; }
    }

    /// <summary>
    /// Builds and writes a .pla recording (layout of shared/pla/FORMAT.md, same bytes as make_pla.py):
    /// header, INFO GRAL (14 positional texts), PARAMPLOT, MUESTREO and an optional RESULT block.
    /// </summary>
    public class PlaFile
    {
        // INFO GRAL, fields 1..14 (ASCII only; an empty value is written as a single NUL).
        public string Piloto = "J. Perez", Motor = "Motor 12", Circuito = "Circuito Test", VehiculoId = "27",
            VehiculoDesc = "Turismo", ModeloEquipo = "protecmxm", NroSerie = "TL-000123", Firmware = "1.0",
            Protocolo = "2", Sesion = "Entrenamiento 1", Lugar = "Buenos Aires", Evento = "Fecha 3", Comentarios = "archivo de test";
        /// <summary>INFO GRAL 10; null = number of laps (or "" without laps).</summary>
        public string CantVueltas;

        /// <summary>
        /// Packed as a big-endian 16-bit year followed by one byte each for month, day, hour,
        /// minute and second, 7 bytes in all.
        /// </summary>
        public DateTime Inicio = new DateTime(2024, 3, 16, 10, 15, 0);   // FH_INICIO
        public uint BaseTiempo = 1000;                                    // B_TIME (1000 = ms)
        /// <summary>DURACION in time-base units; 0 = the largest sample time (rounded up).</summary>
        public uint Duracion;
        public List<PlaCanal> Canales = new List<PlaCanal>();

        // RESULT block: written when any of these is non-empty.
        public List<PlaVuelta> Vueltas = new List<PlaVuelta>();
        /// <summary>
        /// Only 10 changes the layout by writing the five per-channel stats twice; any other value
        /// writes them once but is still stored in the LAPS header.
        /// </summary>
        public byte ReportesPorCanal = 5;                                 // LAPS nRep (5 or 10)
        /// <summary>
        /// Each entry is a 4-byte id slot plus a big-endian 32-bit value; the entry count must fit
        /// in one byte.
        /// </summary>
        public List<(string Id, uint Ms)> Contadores = new List<(string, uint)>();          // COUNTER
        public List<(string Id, byte Status)> Alarmas = new List<(string, byte)>();         // ALARMAS
        /// <summary>
        /// Written once ahead of all DATE entries, so every date shares this id.
        /// </summary>
        public string FechasCanalId = "IN1";                                                // DATE id
        /// <summary>
        /// Each date takes 8 bytes: 16-bit year, month, day, then Set and Use as 16-bit values; the
        /// time of day is dropped.
        /// </summary>
        public List<(DateTime Fecha, ushort Set, ushort Use)> Fechas = new List<(DateTime, ushort, ushort)>(); // DATE
        /// <summary>
        /// Each entry: id slot, big-endian float, item count byte, then each item as a 16-bit
        /// value.
        /// </summary>
        public List<(string Id, float Resultado, ushort[] Items)> Scoring = new List<(string, float, ushort[])>(); // SCORING
        /// <summary>
        /// Appended after the known RESULT fields with a fixed description; Datos is written as is.
        /// </summary>
        public List<(string Nombre, byte[] Datos)> OtrosCampos = new List<(string, byte[])>(); // unknown RESULT fields

        public void Write(string path) => File.WriteAllBytes(path, ToBytes());

        public byte[] ToBytes()
        {
            // Only channels with samples count, and with none DefaultIfEmpty gives 0; Ceiling
            // turns a last sample at 4999.5 into 5000.
            uint dur = Duracion != 0 ? Duracion
                : (uint)Math.Ceiling(Canales.Where(c => c.Tiempos.Length > 0).Select(c => (double)c.Tiempos.Max()).DefaultIfEmpty(0).Max());
            var blocks = new List<byte[]>();

            // Paired with infoNames by index, so both arrays must stay 14 long and in the same
            // order.
            string[] info = { Piloto, Motor, Circuito, VehiculoId, VehiculoDesc, ModeloEquipo, NroSerie, Firmware, Protocolo,
                CantVueltas ?? (Vueltas.Count > 0 ? Vueltas.Count.ToString() : ""), Sesion, Lugar, Evento, Comentarios };
            string[] infoNames = { "PILOTO", "MOTOR", "CIRCUITO", "VEHIC_ID", "VEHIC_DES", "EQUIPO", "NRO_SERIE", "FIRMWARE",
                "PROTOCOLO", "VUELTAS", "SESION", "LUGAR", "EVENTO", "COMENTAR" };
            // A NUL is appended to each value, so "27" becomes 3 bytes and an empty or null value
            // a single zero byte; the field name doubles as its description.
            blocks.Add(Bloque("INFO GRAL", info.Select((v, i) => Campo(infoNames[i], infoNames[i], Concat(Ascii(v ?? ""), new byte[1]))).ToArray()));

            blocks.Add(Bloque("PARAMPLOT", Campo("B_TIME", "base tiempo", U32(BaseTiempo)), Campo("B_DISTANC", "base distancia", U32(1))));

            var fh = Concat(U16((ushort)Inicio.Year), new[] { (byte)Inicio.Month, (byte)Inicio.Day, (byte)Inicio.Hour, (byte)Inicio.Minute, (byte)Inicio.Second });
            var can = new MemoryStream();
            // checked makes more than 255 channels throw OverflowException instead of wrapping the
            // count byte.
            can.WriteByte(checked((byte)Canales.Count));
            // Each record is 30 bytes: 4 id, 1 SubId, 15 name, 7 unit, 2 Hz, 1 Tipo.
            foreach (var c in Canales)
                Put(can, Str(c.Id, 4), new[] { c.SubId }, Str(c.Nombre, 15), Str(c.Unidad ?? "", 7), U16((ushort)c.Hz), new[] { (byte)c.Tipo });
            var dat = new MemoryStream();
            // BinaryWriter writes little-endian regardless of platform, unlike the encoders used
            // for every other field.
            var le = new BinaryWriter(dat);   // DATOS is little-endian
            foreach (var c in Canales)
            {
                int n = c.Valores.Length;
                if (c.Tiempos.Length != n || c.Distancias.Length != n || (c.TiemposRTC != null && c.TiemposRTC.Length != n))
                    throw new ArgumentException("channel " + c.Id + ": arrays of different length");
                // Entry header: Tipo, a zero byte, the 32-bit sample count, then max, min and mean
                // of Valores (all 0 with no samples), 14 bytes before the arrays.
                le.Write((byte)c.Tipo); le.Write((byte)0); le.Write((uint)n);
                le.Write(n > 0 ? c.Valores.Max() : 0f); le.Write(n > 0 ? c.Valores.Min() : 0f); le.Write(n > 0 ? c.Valores.Average() : 0f);
                // Four arrays of n floats follow in this fixed order, 16n bytes; 501 samples take
                // 8016 bytes.
                foreach (var a in new[] { c.Tiempos, c.Valores, c.TiemposRTC ?? new float[n], c.Distancias })
                    foreach (var f in a) le.Write(f);
            }
            // Flushed before ToArray so no buffered bytes are missing from the DATOS payload.
            le.Flush();
            blocks.Add(Bloque("MUESTREO", Campo("FH_INICIO", "fecha hora ini", fh), Campo("DURACION", "duracion", U32(dur)),
                Campo("CANALES", "canales", can.ToArray()), Campo("DATOS", "datos", dat.ToArray())));

            // One field per non-empty list, in this order; RESULT is omitted entirely when nothing
            // is added.
            var res = new List<byte[]>();
            if (Vueltas.Count > 0) res.Add(Campo("LAPS", "vueltas", Laps()));
            if (Contadores.Count > 0)
                res.Add(Campo("COUNTER", "contadores", Concat(new[] { N(Contadores.Count) }, Concat(Contadores.Select(x => Concat(Str(x.Id, 4), U32(x.Ms))).ToArray()))));
            if (Alarmas.Count > 0)
                res.Add(Campo("ALARMAS", "alarmas", Concat(new[] { N(Alarmas.Count) }, Concat(Alarmas.Select(x => Concat(Str(x.Id, 4), new[] { x.Status })).ToArray()))));
            if (Fechas.Count > 0)
                res.Add(Campo("DATE", "fechas", Concat(new[] { N(Fechas.Count) }, Str(FechasCanalId, 4), Concat(Fechas.Select(x =>
                    Concat(U16((ushort)x.Fecha.Year), new[] { (byte)x.Fecha.Month, (byte)x.Fecha.Day }, U16(x.Set), U16(x.Use))).ToArray()))));
            if (Scoring.Count > 0)
                res.Add(Campo("SCORING", "scoring", Concat(new[] { N(Scoring.Count) }, Concat(Scoring.Select(x =>
                    Concat(Str(x.Id, 4), F32(x.Resultado), new[] { N(x.Items.Length) }, Concat(x.Items.Select(U16).ToArray()))).ToArray()))));
            foreach (var o in OtrosCampos) res.Add(Campo(o.Nombre, "desconocido", o.Datos));
            if (res.Count > 0) blocks.Add(Bloque("RESULT", res.ToArray()));

            // 2 + 4 ignored header bytes, block count, blocks.
            return Concat(new byte[6], new[] { N(blocks.Count) }, Concat(blocks.ToArray()));
        }

        /// <summary>LAPS payload: nLaps, nCh (= all MUESTREO channels), nRep, nDatos=4, then per lap
        /// offTime/time/distance/tipo and per-channel max/min/mean/dif/count of the samples inside the lap.
        /// The "S04" entry holds the 0-based lap index, which the reader needs to grow record by record.</summary>
        byte[] Laps()
        {
            var ms = new MemoryStream();
            // nLaps and nCh go through the checked byte cast, so more than 255 laps or channels
            // throw.
            Put(ms, new[] { N(Vueltas.Count), N(Canales.Count), ReportesPorCanal, (byte)4 });
            for (int k = 0; k < Vueltas.Count; k++)
            {
                var v = Vueltas[k];
                Put(ms, U32(v.OffTime), U32(v.Tiempo), U32(v.Distancia), U32(v.Tipo));
                foreach (var c in Canales)
                {
                    // With no sample in the window DefaultIfEmpty yields a single 0, so max, min,
                    // mean and dif are 0 and count is 1.
                    var sel = c.Valores.Where((x, i) => c.Tiempos[i] >= v.OffTime && c.Tiempos[i] < v.OffTime + v.Tiempo).DefaultIfEmpty(0f).ToArray();
                    // For lap 2 (k = 1) S04 reports max, min and mean 1, dif 0, count 1.
                    if (c.Id.Trim() == "S04") sel = new[] { (float)k };
                    float mx = sel.Max(), mn = sel.Min();
                    var st = new[] { mx, mn, sel.Average(), mx - mn, sel.Length };
                    Put(ms, Str(c.Id, 4));
                    // With nRep 10 the same five floats repeat, 40 bytes per channel instead of
                    // 20, after the 4-byte id.
                    foreach (var f in ReportesPorCanal == 10 ? st.Concat(st) : st) Put(ms, F32(f));
                }
            }
            return ms.ToArray();
        }

        /// <summary>Adds COUNTER, ALARMAS, DATE and SCORING contents like make_pla.py --with-extras.</summary>
        public PlaFile ConExtras()
        {
            // Unlike ToBytes, the fallback here truncates the largest sample time instead of
            // rounding up.
            uint dur = Duracion != 0 ? Duracion : (uint)Canales.Where(c => c.Tiempos.Length > 0).Select(c => c.Tiempos.Max()).DefaultIfEmpty(0).Max();
            // For dur = 60000: IN1 gets 37200 and S02 gets 10800.
            Contadores.Add(("IN1", (uint)(dur * 0.62))); Contadores.Add(("S02", (uint)(dur * 0.18)));
            Alarmas.Add(("S02", 1)); Alarmas.Add(("IN1", 0)); Alarmas.Add(("E11", 1));
            // With a ms time base Use is whole minutes: 125000 gives 2.
            Fechas.Add((Inicio.Date, 10, (ushort)(dur / 60000)));
            Scoring.Add(("IN1", 87.5f, new ushort[] { 5, 2, 0 }));
            return this;
        }

        /// <summary>
        /// A short flying-start session on a closed circle of <paramref name="largoVuelta"/> metres
        /// around -34.694/-58.459: channels S01 PTC LapTime, S04 PTC LapNumber, S06 PTC RunLapTime,
        /// S05 Distance (all at <paramref name="hz"/>), S02 Corr Speed and IN1 RPM (2*hz),
        /// G01 GPS Latitude and G02 GPS Longitude (hz). Times in ms, RESULT/LAPS with one record per lap.
        /// </summary>
        public static PlaFile Simple(int laps = 2, int hz = 10, double largoVuelta = 1000, bool extras = false)
        {
            // At least one lap is needed because S01 reads starts[laps - 1] and Lap works within
            // laps.
            if (laps < 1 || hz < 1) throw new ArgumentOutOfRangeException(nameof(laps));
            const double lat0 = -34.694, lon0 = -58.459;
            // Integrate position at 1 ms: speed varies along the lap (two slow corners), pace per lap.
            var s = new List<double> { 0 };
            // starts[k] is the millisecond where lap k begins; starts[laps] is the end of the last
            // lap.
            var starts = new List<uint> { 0 };
            double pos = 0;
            while (starts.Count <= laps)
            {
                // Pace factor 1.00, 0.98, 0.96 for laps 0, 1, 2, then repeating.
                double f = 1.0 - 0.02 * ((starts.Count - 1) % 3);
                // Base 150 km/h is 41.67 m/s; the 4π cosine has two periods per lap, so speed
                // swings between 0.7 and 1.3 times base, slowest at 250 and 750 m of a 1000 m lap.
                double v = f * 150 / 3.6 * (1 + 0.3 * Math.Cos(4 * Math.PI * pos / largoVuelta));
                // Metres covered in one millisecond at v m/s.
                pos += v / 1000;
                s.Add(pos);
                // The first millisecond at or past the next boundary opens the next lap, so the
                // loop stops once laps + 1 boundaries exist.
                if (pos >= starts.Count * largoVuelta) starts.Add((uint)(s.Count - 1));
            }
            // s then has dur + 1 entries, so s[ms] is valid for every ms from 0 to dur.
            uint dur = starts[laps];
            // Central difference over ±1 ms, clamped at both ends; 1 m/ms is 3600 km/h, hence the
            // factor.
            double Spd(int ms) => (s[Math.Min(ms + 1, s.Count - 1)] - s[Math.Max(ms - 1, 0)]) / (Math.Min(ms + 1, s.Count - 1) - Math.Max(ms - 1, 0)) * 3600;
            // Index of the last lap start at or before ms, capped at laps - 1 so ms = dur still
            // falls in the last lap.
            int Lap(int ms) { int k = 0; while (k + 1 < laps && starts[k + 1] <= ms) k++; return k; }

            PlaCanal Canal(string id, string nombre, string unidad, int rate, Func<int, double> fn)
            {
                // dur 50000 at rate 10 gives 501 samples at 0, 100, …, 50000; long avoids overflow
                // and truncated times never exceed dur.
                int n = (int)(dur * (long)rate / 1000) + 1;
                var t = Enumerable.Range(0, n).Select(i => (int)((long)i * 1000 / rate)).ToArray();
                return new PlaCanal(id, nombre, unidad, rate, t.Select(x => (float)x).ToArray(),
                    t.Select(x => (float)fn(x)).ToArray(), t.Select(x => (float)s[x]).ToArray());
            }
            // Radius chosen so the circle's circumference equals the lap length.
            double R = largoVuelta / (2 * Math.PI);
            var p = new PlaFile();
            // Shows the previous completed lap's time in seconds, 0 during the first lap, and the
            // last lap's time at dur.
            p.Canales.Add(Canal("S01", "PTC LapTime", "seg", hz, ms => ms >= dur ? (dur - starts[laps - 1]) / 1000.0 : Lap(ms) > 0 ? (starts[Lap(ms)] - starts[Lap(ms) - 1]) / 1000.0 : 0));
            p.Canales.Add(Canal("S04", "PTC LapNumber", "", hz, ms => Lap(ms)));
            // Seconds elapsed since the current lap started.
            p.Canales.Add(Canal("S06", "PTC RunLapTime", "seg", hz, ms => (ms - starts[Lap(ms)]) / 1000.0));
            p.Canales.Add(Canal("S05", "Distance", "m", hz, ms => s[ms]));
            p.Canales.Add(Canal("S02", "Corr Speed", "km/h", 2 * hz, Spd));
            p.Canales.Add(Canal("IN1", "RPM", "rpm", 2 * hz, ms => 2800 + 28 * Spd(ms)));
            // North offset in metres turned into degrees at 111132.954 m per degree; one full
            // circle per lap.
            p.Canales.Add(Canal("G01", "GPS Latitude", "deg", hz, ms => lat0 + R * Math.Sin(2 * Math.PI * s[ms] / largoVuelta) / 111132.954));
            // East offset divided by the metres per degree of longitude at lat0.
            p.Canales.Add(Canal("G02", "GPS Longitude", "deg", hz, ms => lon0 + R * Math.Cos(2 * Math.PI * s[ms] / largoVuelta) / (111319.49 * Math.Cos(lat0 * Math.PI / 180))));
            for (int k = 0; k < laps; k++) p.Vueltas.Add(new PlaVuelta(starts[k], starts[k + 1] - starts[k], (uint)Math.Round(largoVuelta)));
            // Set explicitly so ToBytes writes the exact end instead of deriving it from sample
            // times.
            p.Duracion = dur;
            return extras ? p.ConExtras() : p;
        }

        // ---- big-endian / text encoders ----
        static byte N(int n) => checked((byte)n);
        static byte[] U16(ushort v) => new[] { (byte)(v >> 8), (byte)v };
        static byte[] U32(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        /// <summary>
        /// Reversed on little-endian hosts so floats come out big-endian like the integer encoders.
        /// </summary>
        static byte[] F32(float f) { var b = BitConverter.GetBytes(f); if (BitConverter.IsLittleEndian) Array.Reverse(b); return b; }
        static byte[] Ascii(string s) => s.All(ch => ch < 128) ? Encoding.ASCII.GetBytes(s) : throw new ArgumentException("ASCII only: " + s);

        /// <summary>Fixed-size NUL-padded slot holding at most size-1 characters.</summary>
        static byte[] Str(string s, int size)
        {
            var b = Ascii(s);
            // At most size - 1 characters keeps at least one trailing NUL; Resize pads the rest
            // with zeros.
            if (b.Length > size - 1) throw new ArgumentException($"'{s}' does not fit in {size} bytes");
            Array.Resize(ref b, size);
            return b;
        }

        /// <summary>
        /// Each field has a 29-byte head: 10 name, 15 description, 4 length.
        /// </summary>
        static byte[] Campo(string nombre, string desc, byte[] datos) => Concat(Str(nombre, 10), Str(desc, 15), U32((uint)datos.Length), datos);
        static byte[] Bloque(string nombre, params byte[][] campos)
        {
            // A block payload starts with its field count byte; the length written after the name
            // covers that byte too.
            var payload = Concat(new[] { N(campos.Length) }, Concat(campos));
            return Concat(Str(nombre, 10), U32((uint)payload.Length), payload);
        }
        static byte[] Concat(params byte[][] parts) => parts.SelectMany(x => x).ToArray();
        static void Put(Stream st, params byte[][] parts) { foreach (var b in parts) st.Write(b, 0, b.Length); }
    }
}
