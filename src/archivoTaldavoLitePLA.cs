/*
 * Loads a whole file of named blocks into memory and reads typed values out of it by byte offset,
 * then parses the block named RESULT into a BLOQUE_RESULTADO during construction. The file starts
 * with six bytes that are skipped and a one-byte block count at offset 6. Blocks follow, each a
 * 10-byte name, a 4-byte size and that many data bytes. Inside a block, a count byte precedes
 * fields laid out as a 10-byte id, a 15-byte description, a 4-byte size and the data. Every lookup
 * walks this chain again from the file start, so no offsets are kept between calls and each getter
 * stands alone. The constructor reads the file and then runs cargaBloqueRESULTADOS, which calls
 * the INFO GRAL and MUESTREO getters before it walks RESULT.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;

namespace CSampler_Pro
{
    /// <summary>
    /// One instance holds one file's bytes for its whole lifetime. Readers never reopen the file,
    /// so later changes on disk are not seen, and escribeCadena changes only the in-memory copy.
    /// </summary>
    public class archivoTaldavoLitePLA
    {
        /// <summary>
        /// Length reported by FileInfo at construction. It is not updated afterwards, and
        /// leeCadenaHastaCero bounds its reads by the buffer length, not by this value.
        /// </summary>
        private Int64 tamArchivoPLA;
        /// <summary>
        /// Path given to the constructor, kept as passed.
        /// </summary>
        private String pathArchivoPLA;
        /// <summary>
        /// Whole file contents. Every lee* reader and escribeCadena index directly into this array,
        /// and getBufferArchivoPLA hands out the same array reference, so a write through either
        /// side is seen by the other.
        /// </summary>
        private Byte[] bufferArchivoPLA;

        //Info Global
        private BLOQUE_RESULTADO br;

        /// <summary>
        /// True only when cargaBloqueRESULTADOS returned 0 during construction; br exists either
        /// way.
        /// </summary>
        private bool TIENE_BLOQUE_RESULTADO;

        //---------------------------------------------------------------------
        public archivoTaldavoLitePLA(String path)
        {
            pathArchivoPLA = path;

            // FileInfo.Length throws FileNotFoundException when the path does not exist, so a
            // missing file fails here before any byte is read.
            FileInfo finfo = new FileInfo(pathArchivoPLA);
            this.tamArchivoPLA = finfo.Length;

            // If allocating a buffer of the file's size fails, a new OutOfMemoryException is
            // raised to the caller.
            try
            {
                this.bufferArchivoPLA = new Byte[this.tamArchivoPLA];
            }
            catch (OutOfMemoryException)
            {
                throw new OutOfMemoryException();
            }

            // The array from ReadAllBytes is the one all readers use; its length is the file size
            // at the moment of reading.
            this.bufferArchivoPLA = File.ReadAllBytes(pathArchivoPLA);

            // br must exist before cargaBloqueRESULTADOS runs, because that method adds hardware
            // channels and result fields to it.
            br = new BLOQUE_RESULTADO();

            // Exceptions from parsing, such as an index past the buffer end, are not caught here
            // and leave the constructor. Only the two -1 returns produce a false flag.
            if (this.cargaBloqueRESULTADOS() == 0)
            {
                this.TIENE_BLOQUE_RESULTADO = true;
            }
            else
            {
                this.TIENE_BLOQUE_RESULTADO = false;
            }
        }

        ~archivoTaldavoLitePLA()
        {
        }

        /// <summary>
        /// Returns the live array, not a copy, so a caller's changes affect every later read on
        /// this instance.
        /// </summary>
        public Byte[] getBufferArchivoPLA()
        {
            return this.bufferArchivoPLA;
        }

        //Metodos para leer datos
        public byte leeUnsignedByte(int offset, String Formato)
        {
            string.Compare(Formato, "I");
            // A single byte has no byte order, so Formato never changes the result. An offset
            // outside the buffer throws IndexOutOfRangeException.
            return this.bufferArchivoPLA[offset];
        }

        /// <summary>
        /// Reinterprets the byte as two's complement whatever Formato is: 127 stays 127, 200
        /// becomes 200 - 256 = -56, and 255 becomes -1.
        /// </summary>
        public SByte leeSignedByte(int offset, String Formato)
        {
            if (string.Compare(Formato, "I") == 0)
            {
                if (this.bufferArchivoPLA[offset] < 128)
                {
                    return (sbyte)this.bufferArchivoPLA[offset];
                }
                else
                {
                    return (sbyte)(this.bufferArchivoPLA[offset] - 256);
                }
            }
            if (this.bufferArchivoPLA[offset] < 128)
            {
                return (sbyte)this.bufferArchivoPLA[offset];
            }
            else
            {
                return (sbyte)(this.bufferArchivoPLA[offset] - 256);
            }
        }

        /// <summary>
        /// Reads two bytes. With "I", BitConverter takes them in the host's byte order; any other
        /// string swaps them first. On a little-endian host, bytes 0x12 0x34 then give 0x1234 =
        /// 4660 instead of 0x3412. An offset within one byte of the buffer end throws.
        /// </summary>
        public ushort leeUnsignedInt(int offset, String Formato)
        {
            if (string.Compare(Formato, "I") == 0)
            {
                return System.BitConverter.ToUInt16(this.bufferArchivoPLA, offset);
            }
            else
            {
                Byte[] aux = { this.bufferArchivoPLA[offset + 1], this.bufferArchivoPLA[offset] };
                return System.BitConverter.ToUInt16(aux, 0);
            }
        }

        /// <summary>
        /// Uses the same two-byte order rule as leeUnsignedInt but reads the value as signed. With
        /// a non-"I" Formato on a little-endian host, bytes 0xFF 0xFE give 0xFFFE = -2.
        /// </summary>
        public short leeSignedInt(int offset, String Formato)
        {
            if (string.Compare(Formato, "I") == 0)
            {
                return System.BitConverter.ToInt16(this.bufferArchivoPLA, offset);
            }
            else
            {
                Byte[] aux = { this.bufferArchivoPLA[offset + 1], this.bufferArchivoPLA[offset] };
                return System.BitConverter.ToInt16(aux, 0);
            }
        }

        /// <summary>
        /// Four-byte form of the same rule: a non-"I" Formato reverses all four bytes, so 00 00 01
        /// 00 reads as 256 on a little-endian host. Every block, field and parameter size in this
        /// class is read through here with "M".
        /// </summary>
        public UInt32 leeUnsignedLong(int offset, String Formato)
        {
            if (string.Compare(Formato, "I") == 0)
            {
                return System.BitConverter.ToUInt32(this.bufferArchivoPLA, offset);
            }
            else
            {
                Byte[] aux = {  this.bufferArchivoPLA[offset + 3],
                                this.bufferArchivoPLA[offset + 2],
                                this.bufferArchivoPLA[offset + 1],
                                this.bufferArchivoPLA[offset] };

                return System.BitConverter.ToUInt32(aux, 0);
            }
        }

        /// <summary>
        /// Signed counterpart of leeUnsignedLong with the same byte reversal. Four 0xFF bytes give
        /// -1.
        /// </summary>
        public Int32 leeSignedLong(int offset, String Formato)
        {
            if (string.Compare(Formato, "I") == 0)
            {
                return System.BitConverter.ToInt32(this.bufferArchivoPLA, offset);
            }
            else
            {
                Byte[] aux = {  this.bufferArchivoPLA[offset + 3],
                                this.bufferArchivoPLA[offset + 2],
                                this.bufferArchivoPLA[offset + 1],
                                this.bufferArchivoPLA[offset] };

                return System.BitConverter.ToInt32(aux, 0);
            }
        }


        /// <summary>
        /// For a non-"I" Formato, reverses the four bytes as leeSignedLong does and reinterprets
        /// them as an IEEE 754 single. Bytes 3F 80 00 00 read with "M" give 1.0 on a little-endian
        /// host.
        /// </summary>
        public float leeFloat(int offset, String Formato)
        {
            if (string.Compare(Formato, "I") == 0)
            {
                return System.BitConverter.ToSingle(this.bufferArchivoPLA, offset);
            }
            else
            {
                Byte[] aux = {  this.bufferArchivoPLA[offset + 3],
                                this.bufferArchivoPLA[offset + 2],
                                this.bufferArchivoPLA[offset + 1],
                                this.bufferArchivoPLA[offset] };

                return System.BitConverter.ToSingle(aux, 0);
            }
        }
        // lee una cadena asumiendo que es ascii y que termina en 0
        public unsafe String leeCadena(int offset)
        {
            // The text ends at the first zero byte or at the buffer end, whichever comes first.
            return this.leeCadenaHastaCero(offset);
        }

        private String leeCadenaHastaCero(int offset)
        {
            // An offset equal to the buffer length is accepted and yields an empty string.
            // Negative or larger offsets throw ArgumentOutOfRangeException.
            if (offset < 0 || offset > this.bufferArchivoPLA.Length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            // Searches forward from offset for the terminator. With none, the text runs to the
            // buffer end, so no field width limits it here; callers that need a width cut the text
            // afterwards.
            int fin = Array.IndexOf(this.bufferArchivoPLA, (byte)0, offset);
            if (fin < 0)
            {
                fin = this.bufferArchivoPLA.Length;
            }
            // Encoding.Default decodes the bytes, so characters above 127 depend on the platform's
            // default encoding. The zero terminator itself is not included.
            return Encoding.Default.GetString(this.bufferArchivoPLA, offset, fin - offset);
        }

        public unsafe String leeCadena(int offset, int cantCars)
        {
            string aux;
            // Reads the full zero-terminated text first and only then shortens it, so cantCars
            // limits the characters returned, not the bytes scanned.
            aux = this.leeCadenaHastaCero(offset);

            // Text "ABCDEF" with cantCars 4 returns "ABCD"; with cantCars 10 the 6-character text
            // comes back whole. A negative cantCars reaches Substring and throws.
            if (cantCars > aux.Length)
            {
                return (aux);
            }
            else
            {
                return (aux.Substring(0, cantCars));
            }
        }

        public void escribeCadena(int offset, String caracteres, int tamCampoDestino)
        {
            int tam = 0;
            // Copies at most tamCampoDestino characters: "HELLO" into a 3-byte field writes "HEL",
            // and "HI" into the same field writes 2 bytes.
            if (caracteres.Length > tamCampoDestino)
            {
                tam = tamCampoDestino;
            }
            else
            {
                tam = caracteres.Length;
            }

            byte[] aux = new byte[tam * 2];

            // No zero terminator is written, so bytes after the copied ones keep their old values.
            // Encoding.ASCII writes '?' for characters outside ASCII. A copy running past the
            // buffer end makes BlockCopy throw, and only the in-memory buffer changes.
            Buffer.BlockCopy(Encoding.ASCII.GetBytes(caracteres), 0, this.bufferArchivoPLA, offset, tam);
        }

        public void escribeFloat(int offset, float valor, String Formato)
        {
            if (string.Compare(Formato, "I") == 0)
            { }
        }


        /// <summary>
        /// Walks the block chain from the file start and returns the offset of the matching block's
        /// name, or -1 once every counted block has been passed. Names compare case-insensitively,
        /// so "result" finds "RESULT", and the first block with the name wins.
        /// </summary>
        public int getOffsetBloque(String nombreBloque)
        {
            int offset = 0;

            // Skips the six leading bytes. The block count is the byte at offset 6, and the first
            // block name starts at 7.
            offset += 2 + 4;

            Byte cant_bloques = this.leeUnsignedByte(offset, "M");

            offset += 1;

            // A block count of 0 skips the loop, so every name returns -1.
            for (int i = 1; i <= cant_bloques; i++)
            {
                String nombre = this.leeCadena(offset);
                if (string.Compare(nombreBloque.ToLower(), nombre.ToLower()) == 0)
                {
                    return offset;
                }
                else
                {
                    //salteo nombre bloque + tag
                    offset += 10;
                    UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
                    offset += 4; //salteo tamaño bloque

                    // For a block named at offset 7, the size is at 17 and the data at 21; a size
                    // of 100 puts the next block name at 121.
                    offset += (Int32)tam_bloque; //salteo datos del bloque
                }
            }
            return -1;
        }
        //------------------------------------------------------------------------------
        public Int32 getBaseDistanciaPARAMPLOT()
        {
            Int32 offset = this.getOffsetBloque("PARAMPLOT");
            // Returned when PARAMPLOT is absent or has no parameter with id B_DISTANC.
            Int32 base_dist = 1;

            if (offset != -1)
            {
                // Parameters follow the field layout: a 10-byte id, a 15-byte description (the 10
                // + 5 step below), a 4-byte size, then data whose first 4 bytes are read as the
                // value.
                offset += (10 + 4);
                Byte cant_params = this.leeUnsignedByte(offset, "M");
                offset += 1;

                for (Byte j = 1; j <= cant_params; j++)
                {
                    String id_param = this.leeCadena(offset);
                    offset += 10;
                    String param_desc = this.leeCadena(offset); // no se usa, efectivamente esta... 
                    // pero solo me interesa aqui saber cual es la base de distancia
                    offset += 10 + 5;
                    UInt32 tam_datos_param = this.leeUnsignedLong(offset, "M");
                    offset += 4; //salteo tamaño datos param
                    // The unsigned 4 bytes are cast to int without a check, so 0xFFFFFFFF comes
                    // back as -1.
                    Int32 valor_param = (int)leeUnsignedLong(offset, "M");

                    // Unlike block names, the id compare is exact and case-sensitive. The first
                    // matching parameter wins.
                    if (string.Compare(id_param, "B_DISTANC") == 0)
                    {
                        return valor_param;
                    }
                    // Adding the parameter's own size after its 4-byte size field lands on the
                    // next parameter's id.
                    offset += (Int32)tam_datos_param; //salteo datos param
                }
            }

            return base_dist;
        }


        public Int32 getBaseTiempoPARAMPLOT()
        {
            Int32 offset = this.getOffsetBloque("PARAMPLOT");
            // Returned when PARAMPLOT is absent or has no B_TIME parameter. Apart from this
            // default and the id matched, the walk is the same as in getBaseDistanciaPARAMPLOT.
            Int32 tiempo = 1000;

            if (offset != -1)
            {
                offset += (10 + 4);      //salteo "PARAMPLOT" + tamaño bloque
                Byte cant_params = this.leeUnsignedByte(offset, "M");
                offset += 1;

                for (Byte j = 1; j <= cant_params; j++)
                {
                    String id_param = this.leeCadena(offset);

                    offset += 10; //salteo id param(ej: B_TIME)
                    String param_desc = this.leeCadena(offset); //salteo descripcion param(ej: base de tiempo en milisegundos)
                    offset += 10 + 5;
                    UInt32 tam_datos_param = this.leeUnsignedLong(offset, "M");
                    offset += 4; //salteo tamaño datos param
                    Int32 valor_param = (int)leeUnsignedLong(offset, "M");

                    // Exact, case-sensitive match; the first B_TIME parameter wins.
                    if (String.Compare(id_param, "B_TIME") == 0)
                    {
                        return valor_param;
                    }
                    offset += (Int32)tam_datos_param; //salteo datos param
                }
            }
            return tiempo;
        }


        //-----------------------------------------------------------------------------
        public Int32 getOffsetDatosDeBLOQUE(String nombreBloque)
        {
            Int32 offset = this.getOffsetBloque(nombreBloque);
            if (offset == -1)
            {
                return -1;
            }
            // Data starts at the name offset + 10 + 4, so a block named at 7 has its data at 21.
            return offset + 10 + 4; //retorna offset de posicion de comienzo de datos
        }

        //----------------------------------------------------------------------
        public Int32 getTamDatosDeBLOQUE(String nombreBloque)
        {
            Int32 offset = this.getOffsetBloque(nombreBloque);
            if (offset == -1)
            {
                return -1;
            }

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            // Returns the block's data size as stored, not counting the 10-byte name or the 4-byte
            // size field.
            return (int)tam_bloque;
        }

        public Int32 getBloqueDATOSMUESTREOS_CANT_CANALES()
        {
            // Finds the CANALES field of MUESTREO and returns its first data byte. That byte is
            // the descriptor count the per-channel getters also read; -1 means no field is named
            // CANALES.
            Int32 offset = this.getOffsetBloque("MUESTREO");

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            // Field walk shared by all MUESTREO getters: a 10-byte id, a 15-byte description, a
            // 4-byte size, then the data. Ids match exactly and case-sensitively.
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String nombre_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                if (string.Compare(nombre_campo, "CANALES") == 0)
                {
                    return this.leeUnsignedByte(offset, "M");
                }
                offset += (Int32)tam_campo; //salteo campo
            }
            return -1;
        }
        public Int64 getBloqueDATOSMUESTREOS_Duracion()
        {
            // Returns the first 4 data bytes of the DURACION field as an unsigned value widened to
            // Int64, so -1 for a missing field cannot equal any stored value.
            Int32 offset = this.getOffsetBloque("MUESTREO");

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String nombre_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                if (string.Compare(nombre_campo, "DURACION") == 0)
                {
                    return this.leeUnsignedLong(offset, "M");
                }
                offset += (Int32)tam_campo; //salteo campo
            }

            return -1;
        }
        public String getBloqueDATOSMUESTREOS_FechaHoraInicio()
        {
            Int32 offset = this.getOffsetBloque("MUESTREO");

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String nombre_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                if (string.Compare(nombre_campo, "FH_INICIO") == 0)
                {
                    // FH_INICIO data is a 2-byte year, then one byte each for month, day, hour,
                    // minute and second: 7 bytes in all.
                    UInt32 aux_anio = this.leeUnsignedInt(offset, "M");
                    offset += 2;
                    UInt32 aux_mes = this.leeUnsignedByte(offset, "M");
                    offset += 1;
                    UInt32 aux_dia = this.leeUnsignedByte(offset, "M");
                    offset += 1;
                    UInt32 aux_hora = this.leeUnsignedByte(offset, "M");
                    offset += 1;
                    UInt32 aux_min = this.leeUnsignedByte(offset, "M");
                    offset += 1;
                    UInt32 aux_seg = this.leeUnsignedByte(offset, "M");
                    offset += 1;

                    String s_dia = aux_dia.ToString().PadLeft(2 - aux_dia.ToString().Length).ToString();
                    String s_mes = aux_mes.ToString().PadLeft(2 - aux_mes.ToString().Length).ToString();
                    String s_anio = aux_anio.ToString().PadLeft(4 - aux_anio.ToString().Length).ToString();
                    String s_hora = aux_hora.ToString().PadLeft(2 - aux_hora.ToString().Length).ToString();
                    String s_min = aux_min.ToString().PadLeft(2 - aux_min.ToString().Length).ToString();
                    String s_seg = aux_seg.ToString().PadLeft(2 - aux_seg.ToString().Length).ToString();

                    // Each part is zero-padded to a fixed width and joined as day/month/year
                    // hour:minute:second, so day 5 becomes "05" and year 987 becomes "0987".
                    return s_dia.PadLeft(2, '0') + "/" +
                        s_mes.PadLeft(2, '0') + "/" +
                        s_anio.PadLeft(4, '0') + " " +
                        s_hora.PadLeft(2, '0') + ":" +
                        s_min.PadLeft(2, '0') + ":" +
                        s_seg.PadLeft(2, '0');
                }
                offset += (Int32)tam_campo; //salteo campo
            }
            // An empty string means no field named FH_INICIO was found.
            return "";
        }

        public Int32 getBloqueDATOSMUESTREOS_freq_CANAL(int nroCanal)
        {
            Int32 offset = this.getOffsetBloque("MUESTREO");

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String nombre_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                if (string.Compare(nombre_campo, "CANALES") == 0)
                {
                    // CANALES data is a count byte followed by 30-byte descriptors: a 4-byte id, a
                    // 1-byte sub-id, a 15-byte name, a 7-byte unit, a 2-byte frequency and a
                    // 1-byte type. With the count at p, channel 1 starts at p + 1 and channel 2 at
                    // p + 31.
                    Byte cant_canales = this.leeUnsignedByte(offset, "M");
                    offset += 1;
                    for (Byte j = 1; j <= cant_canales; j++)
                    {
                        String id_canal = this.leeCadena(offset);
                        offset += 4; //salteo tag ID_CANAL
                        Byte sub_id_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        String nombre_canal = this.leeCadena(offset);
                        offset += 15;
                        String unidad_canal = this.leeCadena(offset);
                        offset += 7;
                        // The frequency is two bytes read in the swapped "M" order.
                        UInt32 freq_canal = this.leeUnsignedInt(offset, "M");
                        offset += 2;
                        Byte tipo_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        // nroCanal is 1-based. A value of 0, a negative value or one above the
                        // count falls through to the -1 below.
                        if (j == nroCanal)
                        {
                            return (Int32)freq_canal;
                        }
                    }
                    return (-1); // no channel nroCanal in the list
                }
                offset += (Int32)tam_campo; //salteo campo
            }
            return (-1);
        }
        public String getBloqueDATOSMUESTREOS_ID_CANAL(int nroCanal)
        {
            // Uses the same descriptor walk as getBloqueDATOSMUESTREOS_freq_CANAL. Returns the
            // zero-terminated id at the descriptor start, or "" when nroCanal is outside 1..count
            // or there is no CANALES field.
            Int32 offset = this.getOffsetBloque("MUESTREO");

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String nombre_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                if (string.Compare(nombre_campo, "CANALES") == 0)
                {
                    Byte cant_canales = this.leeUnsignedByte(offset, "M");
                    offset += 1;
                    for (Byte j = 1; j <= cant_canales; j++)
                    {
                        String id_canal = this.leeCadena(offset);
                        offset += 4; //salteo tag ID_CANAL
                        Byte sub_id_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        String nombre_canal = this.leeCadena(offset);
                        offset += 15;
                        String unidad_canal = this.leeCadena(offset);
                        offset += 7;
                        UInt32 freq_canal = this.leeUnsignedInt(offset, "M");
                        offset += 2;
                        Byte tipo_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        if (j == nroCanal)
                        {
                            return (id_canal);
                        }
                    }
                    return ""; // no channel nroCanal in the list
                }
                offset += (Int32)tam_campo; //salteo campo
            }
            return "";
        }
        public Int32 getBloqueDATOSMUESTREOS_SUB_ID_CANAL(int nroCanal)
        {
            // Returns the byte after the 4-byte id slot, which ranges over 0..255, so -1 is
            // distinct from any stored sub-id.
            Int32 offset = this.getOffsetBloque("MUESTREO");

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String nombre_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                if (string.Compare(nombre_campo, "CANALES") == 0)
                {
                    Byte cant_canales = this.leeUnsignedByte(offset, "M");
                    offset += 1;
                    for (Byte j = 1; j <= cant_canales; j++)
                    {
                        String id_canal = this.leeCadena(offset);
                        offset += 4; //salteo tag ID_CANAL
                        Byte sub_id_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        String nombre_canal = this.leeCadena(offset);
                        offset += 15;
                        String unidad_canal = this.leeCadena(offset);
                        offset += 7;
                        UInt32 freq_canal = this.leeUnsignedInt(offset, "M");
                        offset += 2;
                        Byte tipo_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        if (j == nroCanal)
                        {
                            return (sub_id_canal);
                        }
                    }
                    return (-1); // no channel nroCanal in the list
                }
                offset += (Int32)tam_campo; //salteo campo
            }
            return (-1);
        }
        public String getBloqueDATOSMUESTREOS_NOMBRE_CANAL(int nroCanal)
        {
            // Returns the zero-terminated name that starts 5 bytes into the descriptor (after the
            // id and sub-id), or "" when the channel is not found.
            Int32 offset = this.getOffsetBloque("MUESTREO");

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String nombre_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                if (string.Compare(nombre_campo, "CANALES") == 0)
                {
                    Byte cant_canales = this.leeUnsignedByte(offset, "M");
                    offset += 1;
                    for (Byte j = 1; j <= cant_canales; j++)
                    {
                        String id_canal = this.leeCadena(offset);
                        offset += 4; //salteo tag ID_CANAL
                        Byte sub_id_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        String nombre_canal = this.leeCadena(offset);
                        offset += 15;
                        String unidad_canal = this.leeCadena(offset);
                        offset += 7;
                        UInt32 freq_canal = this.leeUnsignedInt(offset, "M");
                        offset += 2;
                        Byte tipo_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        if (j == nroCanal)
                        {
                            return (nombre_canal);
                        }
                    }
                    return ""; // no channel nroCanal in the list
                }
                offset += (Int32)tam_campo; //salteo campo
            }
            return "";
        }
        public String getBloqueDATOSMUESTREOS_UNIDAD_CANAL(int nroCanal)
        {
            // Returns the unit text that starts 20 bytes into the descriptor (4 + 1 + 15), or ""
            // when the channel is not found.
            Int32 offset = this.getOffsetBloque("MUESTREO");

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String nombre_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                if (string.Compare(nombre_campo, "CANALES") == 0)
                {
                    Byte cant_canales = this.leeUnsignedByte(offset, "M");
                    offset += 1;
                    for (Byte j = 1; j <= cant_canales; j++)
                    {
                        String id_canal = this.leeCadena(offset);
                        offset += 4; //salteo tag ID_CANAL
                        Byte sub_id_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        String nombre_canal = this.leeCadena(offset);
                        offset += 15;
                        String unidad_canal = this.leeCadena(offset);
                        offset += 7;
                        UInt32 freq_canal = this.leeUnsignedInt(offset, "M");
                        offset += 2;
                        Byte tipo_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        if (j == nroCanal)
                        {
                            return (unidad_canal);
                        }
                    }
                    return ""; // no channel nroCanal in the list
                }
                offset += (Int32)tam_campo; //salteo campo
            }
            return "";
        }
        //------------------------------------------------------------------------------------------
        public String getBloqueDATOSMUESTREOS_TIPOMUESTRA_CANAL(int nroCanal)
        {
            // Reads the type byte at the end of the descriptor for channel nroCanal (1-based).
            Int32 offset = this.getOffsetBloque("MUESTREO");

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String nombre_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                if (string.Compare(nombre_campo, "CANALES") == 0)
                {
                    Byte cant_canales = this.leeUnsignedByte(offset, "M");
                    offset += 1;
                    for (Byte j = 1; j <= cant_canales; j++)
                    {
                        String id_canal = this.leeCadena(offset);
                        offset += 4; //salteo tag ID_CANAL
                        Byte sub_id_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        String nombre_canal = this.leeCadena(offset);
                        offset += 15;
                        String unidad_canal = this.leeCadena(offset);
                        offset += 7;
                        UInt32 freq_canal = this.leeUnsignedInt(offset, "M");
                        offset += 2;
                        Byte tipo_canal = this.leeUnsignedByte(offset, "M");
                        offset += 1;
                        if (j == nroCanal)
                        {
                            // The type byte becomes a one-character string by its character code,
                            // so 65 gives "A".
                            return ((Char)tipo_canal).ToString();
                        }
                    }
                    return ""; // no channel nroCanal in the list
                }
                offset += (Int32)tam_campo; //salteo campo
            }
            return "";
        }
        //---------------------------------------------------
        public Int32 getBloqueDATOSMUESTREOS_OffsetDatosMuestras()
        {
            Int32 offset = this.getOffsetBloque("MUESTREO");

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String nombre_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                if (string.Compare(nombre_campo, "DATOS") == 0)
                {
                    // Returns where the DATOS field's data starts, just past its 4-byte size, not
                    // where its header starts; -1 when no field is named DATOS.
                    return (offset);
                }
                offset += (Int32)tam_campo; //salteo campo
            }
            return -1;
        }
        //---------------------------------------------------
        public String getCAMPO_DE_BLOQUE_Id(String nombreBloque, int nroCampo)
        {
            // Works for any block name. The field whose 1-based position is nroCampo supplies the
            // result.
            Int32 offset = this.getOffsetBloque(nombreBloque);

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String id_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                // The match returns right after the id is read, before the description. A number
                // outside 1..count gives "".
                if (i == nroCampo)
                {
                    return (id_campo);
                }
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                offset += (Int32)tam_campo; //salteo campo
            }
            return "";
        }
        //----------------------------------------------------------------
        public String getCAMPO_DE_BLOQUE_Nombre(String nombreBloque, int nroCampo)
        {
            Int32 offset = this.getOffsetBloque(nombreBloque);

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String id_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                // Reads zero-terminated text at the start of the field's data, not the 15-byte
                // description. cargaBloqueRESULTADOS uses this to read fields 6, 7 and 8 of INFO
                // GRAL as text.
                String nombre_campo = this.leeCadena(offset);
                if (i == nroCampo)
                {
                    return (nombre_campo);
                }
                offset += (Int32)tam_campo; //salteo campo
            }
            return "";
        }
        //-----------------------------------------------
        public Int32 getCAMPO_DE_BLOQUE_offsetDatos(String nombreBloque, int nroCampo)
        {
            Int32 offset = this.getOffsetBloque(nombreBloque);

            //salteo nombre bloque y comienzo datos
            offset += 10;
            UInt32 tam_bloque = this.leeUnsignedLong(offset, "M");
            offset += 4; //salteo tamaño bloque

            Byte cant_campos = this.leeUnsignedByte(offset, "M");
            offset += 1;
            for (Byte i = 1; i <= cant_campos; i++)
            {
                String id_campo = this.leeCadena(offset);
                offset += 10; //busco tag campos
                String desc_campo = this.leeCadena(offset);
                offset += 15;
                UInt32 tam_campo = this.leeUnsignedLong(offset, "M");
                offset += 4; //salteo tamaño datos campo
                if (i == nroCampo)
                {
                    // Returns where field nroCampo's data starts; -1 when nroCampo is 0, negative
                    // or above the field count.
                    return (offset);
                }
                offset += (Int32)tam_campo; //salteo campo
            }
            return -1;
        }

        // OJO CON ESTO
        public unsafe Byte* getPunteroBufferArchivo()
        {
            return null;
        }
        //--------------------------------------------------
        // Dejo lugar para meter codigo propietario para unir vueltas
        private void unir_vuelta(ref Lap v_dest, Lap new_lap, int nroCanales, int nroReportes)
        {
            // Accumulates new_lap into v_dest. Time and distance add up, so laps of 40 and 45
            // merge into 85.
            v_dest.setTime(v_dest.getTime() + new_lap.getTime());
            //------
            v_dest.setDistance(v_dest.getDistance() + new_lap.getDistance());
            //------
            for (int i = 0; i < nroCanales; i++)
            {
                // Max and min keep the extremes. dif is then recomputed from them instead of being
                // combined, so it always equals the merged max minus the merged min.
                if (v_dest.getChannel(i).getMax() < new_lap.getChannel(i).getMax())
                {
                    v_dest.getChannel(i).setMax(new_lap.getChannel(i).getMax());
                }
                if (v_dest.getChannel(i).getMin() > new_lap.getChannel(i).getMin())
                {
                    v_dest.getChannel(i).setMin(new_lap.getChannel(i).getMin());
                }
                // med is averaged pairwise at each merge. Merging meds 10 and 20 gives 15, and
                // merging 30 next gives (15 + 30) / 2 = 22.5, so earlier records weigh less than
                // the last one.
                v_dest.getChannel(i).setMed((v_dest.getChannel(i).getMed() + new_lap.getChannel(i).getMed()) / 2);
                v_dest.getChannel(i).setDif(v_dest.getChannel(i).getMax() - v_dest.getChannel(i).getMin());
                // Counts add, so the merged count covers every record joined so far.
                v_dest.getChannel(i).setCount(v_dest.getChannel(i).getCount() + new_lap.getChannel(i).getCount());

                // The _h values exist only when each channel carries 10 reports, matching the
                // extra 20 bytes read in cargar_vuelta_resultado.
                if (nroReportes == 10)
                {
                    if (v_dest.getChannel(i).getMax_h() < new_lap.getChannel(i).getMax_h())
                    {
                        v_dest.getChannel(i).setMax_h(new_lap.getChannel(i).getMax_h());
                    }
                    if (v_dest.getChannel(i).getMin_h() > new_lap.getChannel(i).getMin_h())
                    {
                        v_dest.getChannel(i).setMin_h(new_lap.getChannel(i).getMin_h());
                    }
                    v_dest.getChannel(i).setMed_h((v_dest.getChannel(i).getMed_h() + new_lap.getChannel(i).getMed_h()) / 2);
                    v_dest.getChannel(i).setDif_h(v_dest.getChannel(i).getMax_h() - v_dest.getChannel(i).getMin_h());
                    v_dest.getChannel(i).setCount_h(v_dest.getChannel(i).getCount_h() + new_lap.getChannel(i).getCount_h());
                }
            }
        }


        //-------------------------------------
        //--------------------------------------
        private Lap cargar_vuelta_resultado(ref int offset, int nroCanales, int nroReportes, int nroDatosLaps)
        {
            // Reads one lap record starting at offset. Because offset is passed by ref, the
            // caller's offset is left at the next record.
            Lap l = new Lap();

            UInt32 off_time = 0;
            UInt32 time = 0;
            UInt32 dist = 0;
            UInt32 tipo = 0;

            // The header holds nroDatosLaps 4-byte values. The first four map to offset time,
            // time, distance and type; values beyond four are skipped, and with only 3 the type
            // stays 0.
            for (int j = 0; j < nroDatosLaps; j++)
            {
                if (j == 0)
                {
                    off_time = this.leeUnsignedLong(offset, "M");
                }
                else if (j == 1)
                {
                    time = this.leeUnsignedLong(offset, "M");
                }
                else if (j == 2)
                {
                    dist = this.leeUnsignedLong(offset, "M");
                }
                else if (j == 3)
                {
                    tipo = this.leeUnsignedLong(offset, "M");
                }
                offset += 4;
            }

            l.setOffTime(off_time);
            l.setTime(time);
            l.setDistance(dist);
            l.setTipo(tipo);

            for (int j = 0; j < nroCanales; j++)
            {
                Channel c = new Channel();

                // Each channel takes 24 bytes: a 4-character id and five 4-byte floats, plus five
                // more floats (20 bytes) when nroReportes is 10. For example, 3 header values and
                // 2 channels with 5 reports make 12 + 2 * 24 = 60 bytes.
                String id_canal = this.leeCadena(offset, 4);
                offset += 4;
                float canal_max = this.leeFloat(offset, "M");
                offset += 4;
                float canal_min = this.leeFloat(offset, "M");
                offset += 4;
                float canal_med = this.leeFloat(offset, "M");
                offset += 4;
                float canal_dif = this.leeFloat(offset, "M");
                offset += 4;
                float canal_count = this.leeFloat(offset, "M");
                offset += 4;

                c.setID(id_canal);
                c.setMax(canal_max);
                c.setMin(canal_min);
                c.setMed(canal_med);
                c.setDif(canal_dif);
                c.setCount(canal_count);

                if (nroReportes == 10)
                {
                    float canal_max_h = this.leeFloat(offset, "M");
                    offset += 4;
                    float canal_min_h = this.leeFloat(offset, "M");
                    offset += 4;
                    float canal_med_h = this.leeFloat(offset, "M");
                    offset += 4;
                    float canal_dif_h = this.leeFloat(offset, "M");
                    offset += 4;
                    float canal_count_h = this.leeFloat(offset, "M");
                    offset += 4;

                    c.setMax_h(canal_max_h);
                    c.setMin_h(canal_min_h);
                    c.setMed_h(canal_med_h);
                    c.setDif_h(canal_dif_h);
                    c.setCount_h(canal_count_h);
                }
                // Channels are added in file order, so channel index i in a Lap matches position i
                // in the record; unir_vuelta and the S04 lookup rely on this.
                l.agregaChannel(c);
            }
            return l;
        }
        /// <summary>
        /// Fills br from the RESULT block and returns 0. It returns -1 early when the version is
        /// below 1 or RESULT is absent; both -1 returns happen before anything is added to br.
        /// </summary>
        public Int32 cargaBloqueRESULTADOS()
        {
            Int32 offset;

            // para ver la version del taldavoLITE
            String textoVersion = this.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 8);
            float TaldavoLITEVer;
            try
            {
                // Commas become dots and the invariant culture is used, so "1,5" and "1.5" both
                // give 1.5. Text that does not parse becomes 0.1 and so fails the version check
                // below.
                TaldavoLITEVer = float.Parse(textoVersion.Replace(",", "."), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                TaldavoLITEVer = (float)0.1;
            }

            if (TaldavoLITEVer < 1)
            {
                return (-1);
            }
            // Field 6 of INFO GRAL is the instrument name, compared below after trimming and
            // lowering to choose how lap records are grouped.
            String instr = this.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 6);
            String instData = this.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 7);
            //------------------------
            String endianess = "";

            if (instr.Trim().ToLower() == "protecng")
            {
                endianess = "I";
            }
            else
            {
                endianess = "M"; //protecmxm- adash
            }

            //---------------------------
            offset = getOffsetBloque("RESULT");

            if (offset == -1)
            {
                return (-1);
            }
            // The MUESTREO CANALES descriptors are the hardware channels the result fields name by ID.
            for (int nroCanal = 1; nroCanal <= this.getBloqueDATOSMUESTREOS_CANT_CANALES(); nroCanal++)
            {
                // Each getter rescans MUESTREO from the file start for the same nroCanal, so the
                // four values stored in ch always come from one descriptor.
                CANAL_HARDWARE ch = new CANAL_HARDWARE();
                ch.setID_HARD(this.getBloqueDATOSMUESTREOS_ID_CANAL(nroCanal));
                ch.setNAME_CANAL(this.getBloqueDATOSMUESTREOS_NOMBRE_CANAL(nroCanal));
                ch.setFREQ_MUESTREO((UInt16)this.getBloqueDATOSMUESTREOS_freq_CANAL(nroCanal));
                ch.setUNIDAD(this.getBloqueDATOSMUESTREOS_UNIDAD_CANAL(nroCanal));
                this.br.agregaCanalHardware(ch);
            }
            //salteo nombre tag del bloque y tamaño del bloque
            offset += (10 + 4);
            Byte cant_campos_bloque = leeUnsignedByte(offset, "M");
            offset += 1;
            // Known fields are parsed item by item and their stored size is not used to advance.
            // The next field is therefore read exactly where parsing stopped, so the parsed layout
            // must use up the stated size.
            for (Byte i = 1; i <= cant_campos_bloque; i++)
            {
                // Field names are cut to 10 characters and compared exactly and case-sensitively.
                // A name matching none of the five known ones goes to the last branch and is
                // skipped by its stored size.
                String nombreCampo = leeCadena(offset, 10);
                offset += 10;
                if (nombreCampo == "LAPS")
                {
                    this.br.setTieneCampoLaps(true);
                    /**********Cargo LAPS************/
                    String descLaps = leeCadena(offset, 15);
                    offset += 15;
                    UInt32 tamLaps = leeUnsignedLong(offset, "M");
                    offset += 4;
                    CAMPO_LAPS l = this.br.getCampoLaps();
                    // LAPS data starts with the lap count, the channels per lap and the reports
                    // per channel, one byte each.
                    Byte cant_vueltas = leeUnsignedByte(offset, "M");
                    offset += 1;
                    Byte nCanales = leeUnsignedByte(offset, "M");
                    l.setNroCanalesPorVuelta(nCanales);
                    offset += 1;
                    Byte nReportesPorCanal = leeUnsignedByte(offset, "M");
                    l.setNroReportesPorCanal(nReportesPorCanal);
                    offset += 1;
                    Boolean tieneNdatosPorVuelta = false;
                    // Expected LAPS size without a per-lap data count: 3 count bytes plus, for
                    // each lap, three 4-byte values and, for each channel, 4 * reports + 4 bytes
                    // (24 for 5 reports, 44 for 10). For 2 laps, 3 channels and 5 reports that is
                    // 3 + 2 * (12 + 72) = 171; a larger stored size means an extra byte gives the
                    // number of 4-byte values per lap.
                    Int32 tamLapsSinNdatosPorVuelta = (3 + cant_vueltas * (12 + nCanales * (4 * nReportesPorCanal + 4)));
                    if (tamLaps > tamLapsSinNdatosPorVuelta)
                    {
                        tieneNdatosPorVuelta = true;
                    }
                    // The default of 3 matches the 12 header bytes per lap that the formula above
                    // assumes.
                    Byte nDatosPorVuelta = 3;
                    if (tieneNdatosPorVuelta)
                    {
                        nDatosPorVuelta = leeUnsignedByte(offset, "M");
                        offset += 1;
                    }
                    l.setNroDatosPorVuelta(nDatosPorVuelta);
                    //----------------------
                    Int32 vueltasValidas = 0;
                    Int32 posCanal = -1;
                    // Scans the first lap's channel list, just past its nDatosPorVuelta * 4 header
                    // bytes, for the channel id "S04". It steps 24 bytes per channel, or 44 with
                    // 10 reports, and posCanal stays -1 if no channel matches.
                    if (cant_vueltas > 0)
                    {
                        Int32 posList = offset;
                        posList = offset + (nDatosPorVuelta * 4);
                        for (Int32 j = 0; j < nCanales; j++)
                        {
                            String id = leeCadena(posList, 4);
                            posList += 24;
                            if (id == "S04")
                            {
                                posCanal = j;
                                break;
                            }
                            if (nReportesPorCanal == 10)
                            {
                                posList += 20;
                            }
                        }
                    }
                    //---------------------------------------------
                    Lap v = null;
                    // v holds the lap being built. It is added to l only when the next lap starts
                    // or after the loop, so merged records are folded into it first.
                    for (Int32 j = 1; j <= cant_vueltas; j++)
                    {
                        Lap laux;
                        laux = cargar_vuelta_resultado(ref offset, nCanales, nReportesPorCanal, nDatosPorVuelta);
                        // For these two instrument names, each record is its own lap and S04 is
                        // ignored.
                        if (instr.Trim().ToLower() == "addash" || instr.Trim().ToLower() == "adz")
                        {
                            vueltasValidas++;
                            if (v != null) //si no es nulo
                            {
                                l.agregaVuelta(v);
                            }
                            v = laux;
                        }
                        else
                        {
                            // Without an S04 lap-number channel nothing tells records apart, so each is a lap.
                            if (posCanal == -1 || laux.getChannel(posCanal).getMax() > vueltasValidas)
                            {
                                // Otherwise, a record opens a new lap when its S04 max exceeds the
                                // number of laps counted so far. S04 maxima of 1, 1 and 2 give lap
                                // 1 (1 > 0), then a merge (1 > 1 fails), then lap 2 (2 > 1).
                                vueltasValidas++;
                                if (v != null)
                                {
                                    l.agregaVuelta(v);
                                }
                                v = laux;
                            }
                            else
                            {
                                // A first record whose S04 max is not above 0 becomes the current
                                // lap instead of being merged into nothing, and the lap counter
                                // stays 0.
                                if (v == null)
                                {
                                    v = laux;
                                }
                                else
                                {
                                    unir_vuelta(ref v, laux, nCanales, nReportesPorCanal);
                                }
                            }
                        }
                    }
                    //ultima vuelta agrego
                    if (v != null)
                    {
                        l.agregaVuelta(v);
                    }
                    // The lap count is taken from the laps actually added, which can be fewer than
                    // the stored record count after merges.
                    l.setNroVueltas(l.getCantLaps());
                    //---------------------------------------------
                }
                else if (nombreCampo == "SCORING")
                {
                    /*******************CARGO SCORING******************/
                    this.br.setTieneCampoScoring(true);
                    String descScoring = leeCadena(offset, 15);
                    offset += 15;
                    UInt32 tamScoring = leeUnsignedLong(offset, "M");
                    offset += 4;
                    CAMPO_SCORING s = this.br.getCampoScoring();
                    Byte nReportes = leeUnsignedByte(offset, "M");
                    s.setNroReportes(nReportes);
                    offset += 1;
                    // Each report is a 4-character channel id, a float result, an item count byte
                    // and that many 2-byte values. A report with 3 items takes 4 + 4 + 1 + 6 = 15
                    // bytes.
                    for (Int32 j = 1; j <= nReportes; j++)
                    {
                        REPORT r = new REPORT();
                        String id_canal = leeCadena(offset, 4);
                        offset += 4;
                        float resultado = leeFloat(offset, "M");
                        offset += 4;
                        Int32 cantItems = leeUnsignedByte(offset, "M");
                        offset += 1;
                        r.setIDCANAL(id_canal);
                        r.setResultado(resultado);
                        r.setNroItems(cantItems);
                        for (Int32 k = 0; k < cantItems; k++)
                        {
                            UInt32 item = leeUnsignedInt(offset, "M");
                            offset += 2;
                            r.agregaValor(item);
                        }
                        s.agregaReporte(r);
                    }
                }
                else if (nombreCampo == "DATE")
                {
                    /***********************CARGO DATE**********************/
                    this.br.setTieneCampoDate(true);
                    String descDate = leeCadena(offset, 15);
                    offset += 15;
                    UInt32 tamDate = leeUnsignedLong(offset, "M");
                    offset += 4;
                    CAMPO_DATE d = this.br.getCampoDate();
                    Byte nDates = leeUnsignedByte(offset, "M");
                    d.setNroFechas(nDates);
                    offset += 1;
                    // DATE holds one channel id for all its dates, read once before them. Each
                    // date then takes 8 bytes: a 2-byte year, month, day, a 2-byte set time and a
                    // 2-byte use time.
                    String idCanalDate = leeCadena(offset, 4);
                    offset += 4;
                    d.setIDCANAL(idCanalDate);
                    for (Int32 j = 1; j <= nDates; j++)
                    {
                        FECHA fch = new FECHA();
                        ushort year = leeUnsignedInt(offset, "M");
                        offset += 2;
                        Byte month = leeUnsignedByte(offset, "M");
                        offset += 1;
                        Byte day = leeUnsignedByte(offset, "M");
                        offset += 1;
                        fch.setDATE(day, month, year);
                        ushort time_set = leeUnsignedInt(offset, "M");
                        offset += 2;
                        fch.setTIME_SET(time_set);
                        ushort time_use = leeUnsignedInt(offset, "M");
                        offset += 2;
                        fch.setTIME_USE(time_use);
                        d.agregaFecha(fch);
                    }
                }
                else if (nombreCampo == "COUNTER")
                {
                    /*****************************CARGO COUNTER*************/
                    this.br.setTieneCampoCounter(true);
                    String descCounter = leeCadena(offset, 15);
                    offset += 15;
                    UInt32 tamCounter = leeUnsignedLong(offset, "M");
                    offset += 4;
                    CAMPO_COUNTER c = this.br.getCampoCounter();
                    Byte nCounters = leeUnsignedByte(offset, "M");
                    c.setNroContadores(nCounters);
                    offset += 1;
                    // Each counter takes 8 bytes: a 4-character channel id and a 4-byte time.
                    for (Int32 j = 0; j < nCounters; j++)
                    {
                        COUNTER cnt = new COUNTER();
                        String idCanalCounter = leeCadena(offset, 4);
                        offset += 4;
                        cnt.setIDCANAL(idCanalCounter);
                        UInt32 time = leeUnsignedLong(offset, "M");
                        offset += 4;
                        cnt.setTIME(time);
                        c.agregaContador(cnt);
                    }

                }
                else if (nombreCampo == "ALARMAS")
                {
                    /******************CARGO ALARMAS********************/
                    this.br.setTieneCampoAlarmas(true);
                    String descAlarmas = leeCadena(offset, 15);
                    offset += 15;
                    UInt32 tamAlarmas = leeUnsignedLong(offset, "M");
                    offset += 4;
                    CAMPO_ALARMAS a = this.br.getCampoAlarmas();
                    Byte nAlarmas = leeUnsignedByte(offset, "M");
                    a.setNroAlarmas(nAlarmas);
                    offset += 1;
                    // Each alarm takes 5 bytes: a 4-character channel id and a status byte.
                    for (Int32 j = 0; j < nAlarmas; j++)
                    {
                        ALARMA alm = new ALARMA();
                        String idCanalAlarma = leeCadena(offset, 4);
                        offset += 4;
                        alm.setIDCANAL(idCanalAlarma);
                        Byte sts = leeUnsignedByte(offset, "M");
                        offset += 1;
                        alm.setSTATUS(sts);
                        a.agregaAlarma(alm);
                    }

                }
                else
                {
                    /**********OTRO******************/
                    String desc = leeCadena(offset, 15);
                    offset += 15;
                    UInt32 tamOtro = leeUnsignedLong(offset, "M");
                    offset += 4;
                    // Unknown fields are skipped by their stored size, which keeps the walk
                    // aligned whatever their contents are.
                    offset += (Int32)tamOtro;

                }
            }
            // Reaching here means every counted field was walked. This method never sets the
            // presence flag for a field that RESULT does not contain.
            return (0);
        }

        //---------------------------------
        public Boolean getTIENE_BLOQUE_RESULTADO()
        {
            // Reports the outcome of the parse done in the constructor; it is not recomputed.
            return (this.TIENE_BLOQUE_RESULTADO);
        }
        //---------------------------------
        public BLOQUE_RESULTADO getBloqueResultado()
        {
            // Returns the same BLOQUE_RESULTADO that was filled during construction. When
            // getTIENE_BLOQUE_RESULTADO is false, nothing from this file has been added to it.
            return (this.br);
        }
    }
}
