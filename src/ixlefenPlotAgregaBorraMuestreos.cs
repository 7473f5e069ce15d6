/*
 * Loads sampler files into the shared Muestreos list and removes them again, keeping the scroll
 * and circuit selection indices and the shown list in step with the list. Loading turns away a
 * path already present, a missing file or a refused time base, then appends the whole-file entry.
 * When the file's result block holds lap records, it also appends one entry per lap, with every
 * channel cut to that lap's time window. Lap entries carry the source path, so removal by path
 * takes them too. Removals end by calling muestraMuestreosCargados and then
 * ajustaTiempoDistanciaTotal.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        /// <summary>
        /// Returns true once the file's entries are in Muestreos. Returns false after a message box
        /// when the path is already loaded, the file is missing, the time base is refused, or a
        /// lapped file lacks the S06 or S01 channel. The time-base check also sets baseDeTiempo, so
        /// it must run before any lap entry is built.
        /// </summary>
        public bool agregaMuestreo(String archivoPLA)
        {
            bool yaExiste = false;
            Muestreo auxMuestreo = null;

            yaExiste = false;
            // The check compares lower-cased full paths, so "C:\Data\A.PLA" and "c:\data\a.pla"
            // count as the same file. Per-lap entries carry the same path as their whole-file
            // entry, so either kind triggers the refusal.
            foreach (Muestreo elemento1 in Muestreos)
            {
                if (elemento1.getArchivoPla().ToLower().Equals(archivoPLA.ToLower()))
                {
                    yaExiste = true;
                }
            }

            if (yaExiste == true)
            {
                MessageBox.Show("El archivo " + Path.GetFileName(archivoPLA) + " ya fué cargado...");
                return false;
            }

            // File.Exists gives false both for a missing path and for one that cannot be read,
            // which is why the message names both cases.
            if (File.Exists(archivoPLA) == false)
            {
                MessageBox.Show("El archivo " + Path.GetFileName(archivoPLA) + " no existe o es inaccesible...");
                return false;
            }

            // The entry is built from the path before the time-base test, because the test needs
            // the time base that this entry reports.
            auxMuestreo = new Muestreo(archivoPLA);
            // sePuedeAgregarMuestreo decides on the new entry's time base. Only on acceptance is
            // the entry appended and baseDeTiempo set to that same value, so a refused file
            // changes neither.
            if (sePuedeAgregarMuestreo(auxMuestreo.getBaseTiempo()))
            {
                // se puede agregar el muestreo nuevo
                Muestreos.Add(auxMuestreo);
                baseDeTiempo = auxMuestreo.getBaseTiempo();
            }
            else
            {
                auxMuestreo = null;
                MessageBox.Show("No se puede agregar archivos con base de tiempo destintas...");
                return false;
            }

            // Lap entries are made only when the result block exists, reports a lap field, and
            // that field counts more than zero laps. Otherwise the whole-file entry added above is
            // the only one.
            BLOQUE_RESULTADO auxBloque = auxMuestreo.getBloqueResultado();
            if (auxBloque != null)
            {
                CAMPO_LAPS auxCampoLaps = auxBloque.getCampoLaps();
                int cantCampoLaps = 0;
                // cantCampoLaps stays 0 unless getTieneCampoLaps is true, so the lap field's count
                // is read only when the block says the field is there.
                if (auxBloque.getTieneCampoLaps() == true)
                {
                    cantCampoLaps = auxCampoLaps.getNroVueltas();
                }
                if (cantCampoLaps > 0)
                {
                    // A getIndiceDeCanal result of -1 is treated as a missing channel. The
                    // messages name S06 as PTCrunLapTime and S01 as PTCLapTime, and a lapped file
                    // needs both before it is split.
                    if(auxMuestreo.getIndiceDeCanal("S06")==-1)
                    {
                        MessageBox.Show("El archivo " + Path.GetFileName(archivoPLA) + " no puede cargarse porque no contiene el canal PTCrunLapTime...");
                        return false;
                    }
                    if (auxMuestreo.getIndiceDeCanal("S01") == -1)
                    {
                        MessageBox.Show("El archivo " + Path.GetFileName(archivoPLA) + " no puede cargarse porque no contiene el canal PTCLapTime...");
                        return false;
                    }


                    // Splitting uses the lap records from the result block, not channel contents,
                    // to find each lap's time window.
                    agregaMuestreosPorVuelta(auxMuestreo, auxCampoLaps, cantCampoLaps);
                }
            }
            // This also returns true for a file without laps, where only the whole-file entry was
            // added.
            return true;
        }

        /// <summary>
        /// Adds one entry per lap after the whole-session entry auxMuestreo, cutting each channel
        /// at the lap records' start times. Also stores the lap count and each lap's start time
        /// and distance on auxMuestreo.
        /// </summary>
        private void agregaMuestreosPorVuelta(Muestreo auxMuestreo, CAMPO_LAPS auxCampoLaps, int cantCampoLaps)
        {
            // tiene laps, crear un muestreo por cada vuelta
            int indiceLaptime = auxMuestreo.getIndiceDeCanal("R02");
            // If R02 or R03 is absent, its index is -1. No channel index then matches it in the
            // copy loop, so no zero samples are replaced for that channel.
            int indiceLapdist = auxMuestreo.getIndiceDeCanal("R03");
            // The whole-file entry stores the lap count, with lap 0 starting at time 0 and
            // distance 0. Slots 1 through cantCampoLaps are filled inside the loop below.
            auxMuestreo.setCantTotalVueltas(cantCampoLaps);
            auxMuestreo.setNroVuelta(0);
            auxMuestreo.setTipoVuelta(0);
            auxMuestreo.setTiempoInicioVuelta(0, 0);
            auxMuestreo.setDistanciaInicioVuelta(0, 0);
            // offset sums the lap records' distances, so each lap's start distance is the total of
            // the laps before it. For example, distances 500 and 520 give lap 1 a start of 0, lap
            // 2 a start of 500, and leave offset at 1020.
            uint offset = 0;

            // indice is the 1-based lap number, and the matching lap record sits at indice - 1 in
            // the lap field.
            for (int indice = 1; indice <= cantCampoLaps; indice++)
            {
                uint duracionVuelta = auxCampoLaps.getVuelta(indice - 1).getTime();
                uint distanciaVuelta = auxCampoLaps.getVuelta(indice - 1).getDistance();
                // The start time recorded for the lap is the record's off time as given, not a sum
                // of the earlier durations.
                auxMuestreo.setTiempoInicioVuelta(indice, (float)auxCampoLaps.getVuelta(indice - 1).getOffTime());
                auxMuestreo.setDistanciaInicioVuelta(indice, (float)offset);
                offset += distanciaVuelta;
                // The per-lap entry is built from an empty path, and every header field is then
                // copied from the whole-file entry. The path copy is what lets the duplicate check
                // and removal by path find this entry.
                Muestreo muestreo1Vuelta = new Muestreo("");
                muestreo1Vuelta.setTieneInfoGPS(false);
                muestreo1Vuelta.setIndiceCanalGPSLongitude(auxMuestreo.getIndiceCanalGPSLongitude());
                muestreo1Vuelta.setIndiceCanalGPSLatitude(auxMuestreo.getIndiceCanalGPSLatitude());
                // The GPS flag is set only when both the latitude and longitude channel indices
                // are non-negative.
                if ((muestreo1Vuelta.getIndiceCanalGPSLatitude() >= 0) && (muestreo1Vuelta.getIndiceCanalGPSLongitude() >= 0))
                {
                    muestreo1Vuelta.setTieneInfoGPS(true);
                }

                muestreo1Vuelta.setArchivoPla(auxMuestreo.getArchivoPla());
                muestreo1Vuelta.setFechaHora(auxMuestreo.getFechaHora());
                muestreo1Vuelta.setCircuito(auxMuestreo.getCircuito());
                muestreo1Vuelta.setLugar(auxMuestreo.getLugar());
                muestreo1Vuelta.setPiloto(auxMuestreo.getPiloto());
                muestreo1Vuelta.setMotor(auxMuestreo.getMotor());
                muestreo1Vuelta.setVehiculoID(auxMuestreo.getVehiculoID());
                muestreo1Vuelta.setVehiculoDESC(auxMuestreo.getVehiculoDESC());
                // Each per-lap entry reports exactly one lap, its own lap number, and the type
                // taken from its lap record.
                muestreo1Vuelta.setCantTotalVueltas(1);
                muestreo1Vuelta.setNroVuelta(indice);
                muestreo1Vuelta.setTipoVuelta((int)auxCampoLaps.getVuelta(indice - 1).getTipo());
                muestreo1Vuelta.setBaseTiempo(auxMuestreo.getBaseTiempo());
                muestreo1Vuelta.setComentarios(auxMuestreo.getComentarios());
                muestreo1Vuelta.setModEquipo(auxMuestreo.getModEquipo());
                muestreo1Vuelta.setNroSerie(auxMuestreo.getNroSerie());
                muestreo1Vuelta.setVersFirmware(auxMuestreo.getVersFirmware());
                muestreo1Vuelta.setProtocolo(auxMuestreo.getProtocolo());
                muestreo1Vuelta.setSesion(auxMuestreo.getSesion());
                muestreo1Vuelta.setEvento(auxMuestreo.getEvento());
                muestreo1Vuelta.setCantCanales(auxMuestreo.getCantCanales());
                // This is called only after setCantCanales has given the channel count. The
                // per-channel storage is then reserved channel by channel inside the loop below.
                muestreo1Vuelta.reservaMemoriaCanalesMuestreoVuelta();
                // Distance and duration start from the lap record. The distance can rise later
                // when the copied channel distances span more.
                muestreo1Vuelta.setDistanciaTotal((float)distanciaVuelta);
                muestreo1Vuelta.setDuracion(duracionVuelta);
                Herramientas herram = new Herramientas();
                // A time base of 1000 formats the record's duration as milliseconds, and any other
                // base formats it as microseconds. The numeric duration is stored unchanged either
                // way.
                if (muestreo1Vuelta.getBaseTiempo() == 1000)
                {
                    muestreo1Vuelta.setDuracionString (herram.milisegs_a_tiempo(duracionVuelta));
                }
                else
                {
                    muestreo1Vuelta.setDuracionString(herram.microsegs_a_tiempo(duracionVuelta));
                }

                // procesar cada canal
                // de cada canal del muestreo original, buscar y crear los canales del muestreo por vuelta
                int cantCanales = auxMuestreo.getCantCanales();
                // Each channel is cut on its own sample times, so channels sampled at different
                // rates get different sample counts for the same lap.
                for (int indiceCanal = 0; indiceCanal < cantCanales; indiceCanal++)
                {
                    Canal canAux = auxMuestreo.getCanal(indiceCanal);
                    // These sentinel values are stored as they are when the lap window copies no
                    // samples for this channel.
                    float minimo = 9999999f;
                    float maximo = -9999999f;
                    float media = 0;
                    float auxsuma = 0;
                    int indiceInicio = -1;
                    int indiceFin = -1;
                    int cantMuestras = (int)canAux.getCantMuestras();
                    // The lap's window runs from its own record's off time to the next record's
                    // off time. The last lap's end stays at 100000000, so it normally reaches the
                    // channel's final sample.
                    float offTime = (float)auxCampoLaps.getVuelta(indice - 1).getOffTime();
                    float offTimeFin = 100000000;
                    if (indice < cantCampoLaps)
                    {
                        offTimeFin = (float)auxCampoLaps.getVuelta(indice).getOffTime();
                    }
                    float tiempoActual = 0;
                    float muestraActual = 0;

                    // corrección del algorito de búsqueda de indiceInicio e indiceFin
                    //  en caso que no haya periodos estables en el canal analizado
                    for (int indiceMuestra = 0; indiceMuestra < cantMuestras; indiceMuestra++)
                    {
                        // indiceInicio ends on the last sample at or before the lap start, and
                        // indiceFin on the last sample at or before the lap end. For example, with
                        // times 0, 100, 200, 300, 400, a start of 150 and an end of 320, the
                        // result is indices 1 to 3. A following lap starting at 320 also begins at
                        // index 3, so a boundary sample can fall in both laps.
                        tiempoActual = canAux.getTiempo(indiceMuestra);
                        if (tiempoActual <= offTime)
                        {
                            indiceInicio = indiceMuestra;
                        }
                        // The loop breaks at the first sample past the end, so samples after it
                        // are never read.
                        if (tiempoActual > offTimeFin)
                        {
                            indiceFin = indiceMuestra - 1;
                            break;
                        }
                    }
                    // With no sample at or before the start, the lap begins at the channel's first
                    // sample. With no sample past the end, it runs to the channel's last sample.
                    if (indiceInicio == -1)
                    {
                        indiceInicio = 0;
                    }
                    if (indiceFin == -1)
                    {
                        indiceFin = cantMuestras - 1;
                    }

                   // redefinición del tamaño total de la vuelta para ese canal
                    int nuevaCantidadMuestras = indiceFin - indiceInicio + 1;
                    // The count is inclusive, so indices 1 to 3 give 3 samples. The channel slot
                    // is reserved first, and its buffers are sized to the count, before the copy
                    // loops write positions 0 to count - 1.
                    muestreo1Vuelta.reservaMemoriaCanal(indiceCanal);
                    Canal canalVuelta = muestreo1Vuelta.getCanal(indiceCanal); // canal del muestreo destino
                    canalVuelta.setNroVuelta(indice);
                    canalVuelta.setCantMuestras((uint)nuevaCantidadMuestras);
                    canalVuelta.reservaMemoriaBuffers(nuevaCantidadMuestras);

                    canalVuelta.setArchivoPla(canAux.getArchivoPla());
                    canalVuelta.setFechaHoraInicioRTC(canAux.getFechaHoraInicioRTC());
                    canalVuelta.setID(canAux.getID());
                    canalVuelta.setNombre(canAux.getNombre());
                    canalVuelta.setUnidad(canAux.getUnidad());
                    canalVuelta.setSUBID(canAux.getSUBID());
                    canalVuelta.setTipoMuestra(canAux.getTipoMuestra());
                    canalVuelta.setMuestrasPorSeg(canAux.getMuestrasPorSeg());
                    // Scroll positions start at zero for the new lap channel rather than copying
                    // the source channel's.
                    canalVuelta.setScrollX(0);
                    canalVuelta.setScrollY(0);

                    // primero guardar los tiempos del canal
                    canalVuelta.setTieneTiempos(false);
                    // Times are rebased to the lap's first sample, so source times 100, 200 and
                    // 300 become 0, 100 and 200. TieneTiempos turns true if any raw source time in
                    // the window is non-zero.
                    float tiempo0 = canAux.getTiempo(indiceInicio);
                    int indiceActual = indiceInicio;
                    int indiceActualN = 0;
                    while (indiceActual <= indiceFin)
                    {
                        float auxActual = canAux.getTiempo(indiceActual);
                        if (auxActual != 0)
                        {
                            muestreo1Vuelta.getCanal(indiceCanal).setTieneTiempos(true);
                        }
                        muestreo1Vuelta.getCanal(indiceCanal).setTiempo(auxActual - tiempo0, indiceActualN);
                        indiceActual++;
                        indiceActualN++;
                    }



                    // segundo guardar las muestras del canal
                    indiceActual = indiceInicio;
                    indiceActualN = 0;
                    canAux.getMuestra(0);
                    while (indiceActual <= indiceFin)
                    {

                        muestraActual = canAux.getMuestra(indiceActual);
                        // For the R02 and R03 channels, a zero sample is replaced by the channel's
                        // maximum when that is above zero, otherwise by its minimum when that is
                        // below zero. For example, a maximum of 95.2 turns each zero into 95.2,
                        // and a zero stays zero when the maximum is at most 0 and the minimum at
                        // least 0.
                        if ((indiceCanal == indiceLapdist) || (indiceCanal == indiceLaptime))
                        {
                            if (muestraActual == 0)
                            {
                                if (canAux.getMaximo() > 0)
                                {
                                    muestraActual = canAux.getMaximo();
                                }
                                else if (canAux.getMinimo() < 0)
                                {
                                    muestraActual = canAux.getMinimo();
                                }
                            }
                        }
                        // Sum, maximum and minimum are taken after that replacement, so they
                        // describe the values actually stored in the lap channel.
                        auxsuma += muestraActual;
                        if (muestraActual > maximo)
                        {
                            maximo = muestraActual;
                        }
                        if (muestraActual < minimo)
                        {
                            minimo = muestraActual;
                        }
                        muestreo1Vuelta.getCanal(indiceCanal).setMuestra(muestraActual, indiceActualN);
                        indiceActual++;
                        indiceActualN++;
                    }
                    // The mean is the sum over the inclusive sample count. For example, samples 2,
                    // 4 and 6 give 12 / 3 = 4, and an empty window stores 0.
                    if (nuevaCantidadMuestras == 0)
                    {
                        media = 0;
                    }
                    else
                    {
                        media = auxsuma / nuevaCantidadMuestras;
                    }
                    muestreo1Vuelta.getCanal(indiceCanal).setMaximo(maximo);
                    muestreo1Vuelta.getCanal(indiceCanal).setMinimo(minimo);
                    muestreo1Vuelta.getCanal(indiceCanal).setMedia(media);

                    // tercero guardar los tiempos RTC del canal
                    indiceActual = indiceInicio;
                    indiceActualN = 0;
                    // RTC times are copied without rebasing, unlike the lap times above. The flag
                    // turns true if any of them is non-zero.
                    muestreo1Vuelta.getCanal(indiceCanal).setTieneTiemposRTC(false);
                    while (indiceActual <= indiceFin)
                    {
                        float auxActual = canAux.getTiempoRTC(indiceActual);
                        if (auxActual != 0)
                        {
                            muestreo1Vuelta.getCanal(indiceCanal).setTieneTiemposRTC(true);
                        }
                        muestreo1Vuelta.getCanal(indiceCanal).setTiempoRTC(auxActual, indiceActualN);
                        indiceActual++;
                        indiceActualN++;
                    }

                    //cuarto guardar las distancias del canal
                    indiceActual = indiceInicio;
                    indiceActualN = 0;
                    // Distances are rebased to the lap's first sample. DistanciaTotal
                    // starts at the lap record's distance but is raised to any larger rebased
                    // distance seen, so it can slightly exceed the lap length.
                    float distancia0 = canAux.getDistancia(indiceInicio);
                    // The distance flag turns true if any raw source distance in the window is
                    // non-zero, even when every rebased value is zero.
                    muestreo1Vuelta.getCanal(indiceCanal).setTieneDistancias(false);
                    while (indiceActual <= indiceFin)
                    {
                        float auxActual = canAux.getDistancia(indiceActual);
                        if(auxActual!=0)
                        {
                            muestreo1Vuelta.getCanal(indiceCanal).setTieneDistancias(true);
                        }
                        if ((auxActual - distancia0) > muestreo1Vuelta.getDistanciaTotal())
                        {
                            muestreo1Vuelta.setDistanciaTotal(auxActual - distancia0);
                        }
                        muestreo1Vuelta.getCanal(indiceCanal).setDistancia((auxActual - distancia0), indiceActualN);
                        indiceActual++;
                        indiceActualN++;
                    }
                }

                // guardo el nuevo muestreo por vuelta
                Muestreos.Add(muestreo1Vuelta);


            }
        }


        /// <summary>
        /// Loads a file as agregaMuestreo does, but splits it into laps differently. Lap windows
        /// come from the samples of a channel named "ptc lapnumber", and lap durations come from
        /// the S06 and S01 channels. It ends by refreshing the shown list, and returns false if a
        /// lap has no lapnumber samples. Lap entries added before that return stay in the list.
        /// </summary>
        public bool agregaMuestreo_old(String archivoPLA)
        {
            bool yaExiste = false;
            Muestreo auxMuestreo = null;

            yaExiste = false;
            foreach (Muestreo elemento1 in Muestreos)
            {
                if (elemento1.getArchivoPla().ToLower().Equals(archivoPLA.ToLower()))
                {
                    yaExiste = true;
                }
            }

            if (yaExiste == true)
            {
                MessageBox.Show("El archivo " + Path.GetFileName(archivoPLA) + " ya fué cargado...");
                return false;
            }

            if (File.Exists(archivoPLA) == false)
            {
                MessageBox.Show("El archivo " + Path.GetFileName(archivoPLA) + " no existe o es inaccesible...");
                return false;
            }

            auxMuestreo = new Muestreo(archivoPLA);
            if (sePuedeAgregarMuestreo(auxMuestreo.getBaseTiempo()))
            {
                // se puede agregar el muestreo nuevo
                Muestreos.Add(auxMuestreo);
                baseDeTiempo = auxMuestreo.getBaseTiempo();
            }
            else
            {
                auxMuestreo = null;
                MessageBox.Show("No se puede agregar archivos con base de tiempo destintas...");
                return false;
            }

            // Splitting runs for every entry except one that reports exactly one lap and lap
            // number 0.
            if (auxMuestreo.getCantTotalVueltas() != 1 || auxMuestreo.getNroVuelta() != 0) //hay vueltas -> hay que tener en cuenta el eliminar offen time que hay en todas las vueltas excepto 1
            {
                // verifico si existen los canales necesarios
                int indicePTCrunLapTime = auxMuestreo.getIndiceDeCanal("S06");
                if (indicePTCrunLapTime == -1)
                {
                    MessageBox.Show("El archivo " + Path.GetFileName(archivoPLA) + " no puede cargarse porque no contiene el canal PTCrunLapTime...");
                    return false;
                }
                int indicePTCLapTime = auxMuestreo.getIndiceDeCanal("S01");
                if (indicePTCLapTime == -1)
                {
                    MessageBox.Show("El archivo " + Path.GetFileName(archivoPLA) + " no puede cargarse porque no contiene el canal PTCLapTime...");
                    return false;
                }
                // eliminar los offentime
                float tiempoTotal = 0; // en ms
                // tiempoInicio and tiempoFin are reset for each lap before its search, and
                // distanciaInicio is taken with the lap's first sample.
                float tiempoInicio = -1; //en ms
                float tiempoFin = -1; // en ms
                float distanciaInicio = -1; // en m
                // Slot 0 of the lap start times and distances is set to zero before the lap loop
                // fills slots 1 onward.
                auxMuestreo.setTiempoInicioVuelta(0, 0);
                auxMuestreo.setDistanciaInicioVuelta(0, 0);

                // The lap count is read again on each pass from the whole-file entry.
                for (int indice = 1; indice <= auxMuestreo.getCantTotalVueltas(); indice++)
                {
                    // Lap 1 starts at time 0, and each later lap starts at tiempoTotal, the sum of
                    // the earlier laps' durations in ms. For example, durations of 62000 and 61500
                    // make lap 3 start at 123500. At this point distanciaInicio still holds the
                    // previous lap's value.
                    if (indice == 1)
                    {
                        auxMuestreo.setTiempoInicioVuelta(indice, 0);
                        auxMuestreo.setDistanciaInicioVuelta(indice, 0);
                    }
                    else
                    {
                        auxMuestreo.setTiempoInicioVuelta(indice, tiempoTotal);
                        auxMuestreo.setDistanciaInicioVuelta(indice, distanciaInicio);
                    }
                    int duracion = 0;
                    Muestreo muestreoVuelta = new Muestreo("");
                    muestreoVuelta.setTieneInfoGPS(false);
                    muestreoVuelta.setIndiceCanalGPSLongitude(auxMuestreo.getIndiceCanalGPSLongitude());
                    muestreoVuelta.setIndiceCanalGPSLatitude(auxMuestreo.getIndiceCanalGPSLatitude());
                    if ((muestreoVuelta.getIndiceCanalGPSLatitude() >= 0) && (muestreoVuelta.getIndiceCanalGPSLongitude() >= 0))
                    {
                        muestreoVuelta.setTieneInfoGPS(true);
                    }
                    muestreoVuelta.setArchivoPla(auxMuestreo.getArchivoPla());
                    muestreoVuelta.setFechaHora(auxMuestreo.getFechaHora());
                    muestreoVuelta.setCircuito(auxMuestreo.getCircuito());
                    muestreoVuelta.setLugar(auxMuestreo.getLugar());
                    muestreoVuelta.setPiloto(auxMuestreo.getPiloto());
                    muestreoVuelta.setMotor(auxMuestreo.getMotor());
                    muestreoVuelta.setVehiculoID(auxMuestreo.getVehiculoID());
                    muestreoVuelta.setVehiculoDESC(auxMuestreo.getVehiculoDESC());
                    muestreoVuelta.setCantTotalVueltas(1);
                    muestreoVuelta.setNroVuelta(indice);
                    muestreoVuelta.setBaseTiempo(auxMuestreo.getBaseTiempo());
                    muestreoVuelta.setComentarios(auxMuestreo.getComentarios());
                    muestreoVuelta.setModEquipo(auxMuestreo.getModEquipo());
                    muestreoVuelta.setNroSerie(auxMuestreo.getNroSerie());
                    muestreoVuelta.setVersFirmware(auxMuestreo.getVersFirmware());
                    muestreoVuelta.setProtocolo(auxMuestreo.getProtocolo());
                    muestreoVuelta.setSesion(auxMuestreo.getSesion());
                    muestreoVuelta.setEvento(auxMuestreo.getEvento());
                    muestreoVuelta.setCantCanales(auxMuestreo.getCantCanales());
                    muestreoVuelta.reservaMemoriaCanalesMuestreoVuelta();
                    muestreoVuelta.setDistanciaTotal(0);


                    // busco los delimitadores de la vuelta -> tiempos
                    tiempoInicio = -1;
                    tiempoFin = -1;
                    for (int indice2 = 0; indice2 < muestreoVuelta.getCantCanales(); indice2++)
                    {
                        // The channel name is matched lower-cased. Lap indice corresponds to
                        // lapnumber value indice - 1, and the window spans the first to the last
                        // sample that has that value. For example, values 0, 0, 1, 1, 1, 2 at
                        // times 0, 10, 20, 30, 40, 50 give lap 2 the window 20 to 40.
                        if (auxMuestreo.getCanal(indice2).getNombre().ToLower().CompareTo("ptc lapnumber") == 0)
                        {
                            
                            int cantidadMuestras = (int)auxMuestreo.getCanal(indice2).getCantMuestras();
                            for (int indice3 = 0; indice3 < cantidadMuestras; indice3++) //buscar en cada canal la vuelta
                            {
                                if (auxMuestreo.getCanal(indice2).getMuestra(indice3) == (indice - 1))
                                {
                                    if (tiempoInicio == -1)
                                    {
                                        tiempoInicio = auxMuestreo.getCanal(indice2).getTiempo(indice3);
                                        distanciaInicio = auxMuestreo.getCanal(indice2).getDistancia(indice3);
                                    }
                                    tiempoFin = auxMuestreo.getCanal(indice2).getTiempo(indice3);
                                }
                            }
                        }
                    }
                    if(tiempoInicio==-1)
                    {
                        MessageBox.Show("El archivo " + Path.GetFileName(archivoPLA) + " no puede cargarse porque tiene un error en el canal PTC LAPNUMBER...");
                        return false;
                    }
                    // The lap's start distance is known only now, once its first sample is found.
                    auxMuestreo.setDistanciaInicioVuelta(indice, distanciaInicio);

                    // busco la duración de la vuelta
                    float tiempoVuelta = 0; // en ms
                    // Lap 1 takes the first non-zero S06 sample, the last lap takes the final S01
                    // sample, and any middle lap takes the first S06 sample timed after its window
                    // end. Each value is scaled by 1000 into the ms noted on tiempoVuelta and
                    // added to tiempoTotal.
                    if (indice == 1)
                    {
                        for (int indice2 = 0; indice2 < auxMuestreo.getCanal(indicePTCrunLapTime).getCantMuestras(); indice2++)
                        {
                            if( auxMuestreo.getCanal(indicePTCrunLapTime).getMuestra(indice2)!=0)
                            {
                                tiempoVuelta = auxMuestreo.getCanal(indicePTCrunLapTime).getMuestra(indice2) * 1000;
                                tiempoTotal = tiempoTotal + tiempoVuelta;
                                break;
                            }
                        }
                    }
                    else if (indice == auxMuestreo.getCantTotalVueltas())
                    {
                        int indice2 = (int)auxMuestreo.getCanal(indicePTCLapTime).getCantMuestras();
                        tiempoVuelta = auxMuestreo.getCanal(indicePTCLapTime).getMuestra(indice2 - 1) * 1000;
                        tiempoTotal = tiempoTotal + tiempoVuelta;
                    }
                    else
                    {
                        for (int indice2 = 0; indice2 < auxMuestreo.getCanal(indicePTCrunLapTime).getCantMuestras(); indice2++)
                        {
                            if (auxMuestreo.getCanal(indicePTCrunLapTime).getTiempo(indice2) > tiempoFin)
                            {
                                tiempoVuelta = auxMuestreo.getCanal(indicePTCrunLapTime).getMuestra(indice2) * 1000;
                                tiempoTotal = tiempoTotal + tiempoVuelta;
                                break;
                            }
                        }
                    }

                    // The duration is truncated to whole units before being stored and formatted.
                    duracion = (int)tiempoVuelta;
                    muestreoVuelta.setDuracion(duracion);
                    Herramientas herram = new Herramientas();
                    // As in the lap-record path, a time base of 1000 formats the duration as
                    // milliseconds, and any other base as microseconds.
                    if(muestreoVuelta.getBaseTiempo()==1000)
                    {
                        muestreoVuelta.setDuracionString( herram.milisegs_a_tiempo(duracion));
                    }
                    else
                    {
                        muestreoVuelta.setDuracionString(herram.microsegs_a_tiempo(duracion));
                    }
                    

                    // busco el resto de los datos de la vuelta
                    int cantidadDeCanales = muestreoVuelta.getCantCanales();
                    for (int indice2 = 0; indice2 < cantidadDeCanales; indice2++)
                    {
                        float minimo = 9999999;
                        float maximo = -9999999;
                        float media = 0;
                        float auxsuma = 0;
                        int indiceInicio = -1;
                        int indiceFin = -1;
                        int cantMuestras = (int)auxMuestreo.getCanal(indice2).getCantMuestras();
                        // This is the same window search as in agregaMuestreosPorVuelta, but
                        // bounded by the lapnumber times. Setting indice3 to cantMuestras ends the
                        // loop at the first sample past the end.
                        for (int indice3=0;indice3< cantMuestras; indice3++)
                        {
                            if( auxMuestreo.getCanal(indice2).getTiempo(indice3)<=tiempoInicio)
                            {
                                indiceInicio = indice3;
                            }
                            if (auxMuestreo.getCanal(indice2).getTiempo(indice3) > tiempoFin)
                            {
                                indiceFin = indice3-1;
                                indice3 = cantMuestras;
                            }
                        }
                        // As in agregaMuestreo, a channel with no sample at or before the start
                        // begins at index 0.
                        if (indiceInicio == -1)
                        {
                            indiceInicio = 0;
                        }
                        if (indiceFin==-1)
                        {
                            indiceFin = cantMuestras - 1;
                        }
                        // The count is inclusive, so it covers indiceInicio through indiceFin.
                        int nuevaCantidadMuestras = indiceFin-indiceInicio+1;

                        muestreoVuelta.reservaMemoriaCanal(indice2);

                        muestreoVuelta.getCanal(indice2).setNroVuelta(indice);
                        muestreoVuelta.getCanal(indice2).setCantMuestras((uint)nuevaCantidadMuestras);
                        muestreoVuelta.getCanal(indice2).reservaMemoriaBuffers(nuevaCantidadMuestras);
                        muestreoVuelta.getCanal(indice2).setArchivoPla(auxMuestreo.getCanal(indice2).getArchivoPla());
                        muestreoVuelta.getCanal(indice2).setFechaHoraInicioRTC(auxMuestreo.getCanal(indice2).getFechaHoraInicioRTC());
                        muestreoVuelta.getCanal(indice2).setID(auxMuestreo.getCanal(indice2).getID());
                        muestreoVuelta.getCanal(indice2).setNombre(auxMuestreo.getCanal(indice2).getNombre());
                        muestreoVuelta.getCanal(indice2).setUnidad(auxMuestreo.getCanal(indice2).getUnidad());
                        muestreoVuelta.getCanal(indice2).setSUBID(auxMuestreo.getCanal(indice2).getSUBID());
                        muestreoVuelta.getCanal(indice2).setTipoMuestra(auxMuestreo.getCanal(indice2).getTipoMuestra());
                        muestreoVuelta.getCanal(indice2).setMuestrasPorSeg(auxMuestreo.getCanal(indice2).getMuestrasPorSeg());
                        muestreoVuelta.getCanal(indice2).setScrollX(0);
                        muestreoVuelta.getCanal(indice2).setScrollY(0);

                        // primero guardar los tiempos del canal
                        int indiceActual = 0;
                        muestreoVuelta.getCanal(indice2).setTieneTiempos(false);
                        float auxactual = 0;
                        for (int indice3 = indiceInicio; indice3 <= indiceFin; indice3++)
                        {
                            auxactual = auxMuestreo.getCanal(indice2).getTiempo(indice3);
                            if (auxactual != 0)
                            {
                                muestreoVuelta.getCanal(indice2).setTieneTiempos(true);
                            }
                            // Each time is rebased on the source time at indiceInicio, so the
                            // lap's first sample reads 0.
                            muestreoVuelta.getCanal(indice2).setTiempo(auxactual - auxMuestreo.getCanal(indice2).getTiempo(indiceInicio), indiceActual);
                            indiceActual = indiceActual + 1;
                        }

                        // segundo guardar las muestras del canal
                        indiceActual = 0;
                        float auxActual = 0;
                        // auxAnterior starts from the channel's sample 0 of the whole file. When a
                        // sample's jump from it exceeds twice the running mean jump, a zero GPS
                        // latitude or longitude sample is replaced by auxAnterior. Any other
                        // jumping sample is kept as read.
                        float auxAnterior = auxMuestreo.getCanal(indice2).getMuestra(0);
                        float auxDiferencia = 0;
                        float auxAcumulado = 0;
                        for (int indice3 = indiceInicio; indice3 <= indiceFin; indice3++)
                        {
                            auxActual = auxMuestreo.getCanal(indice2).getMuestra(indice3);
                            auxDiferencia = Math.Abs(auxActual - auxAnterior);
                            auxAcumulado = auxAcumulado + auxDiferencia;
                            float auxPromedio = auxAcumulado / indice3;
                            if (auxDiferencia > auxPromedio * 2)
                            {
                                if ((auxMuestreo.getCanal(indice2).getNombre().ToLower().CompareTo("gps latitude") == 0) && (auxActual == 0))
                                {
                                    auxActual = auxAnterior;
                                    auxAnterior = auxActual;
                                }
                                else if ((auxMuestreo.getCanal(indice2).getNombre().ToLower().CompareTo("gps longitude") == 0) && (auxActual == 0))
                                {
                                    auxActual = auxAnterior;
                                    auxAnterior = auxActual;
                                }
                            }
                            else
                            {
                                auxActual = auxMuestreo.getCanal(indice2).getMuestra(indice3);
                            }
                            // Sum, maximum and minimum use the value after that replacement, and
                            // the same value is stored in the lap channel.
                            auxsuma = auxsuma + auxActual; // para media y máximo y mínimo
                            if (auxActual > maximo)
                            {
                                maximo = auxActual;
                            }
                            if ((auxActual < (minimo)))
                            {
                                minimo = auxActual;
                            }
                            muestreoVuelta.getCanal(indice2).setMuestra(auxActual, indiceActual);
                            indiceActual = indiceActual + 1;
                        }
                        if (nuevaCantidadMuestras == 0)
                        {
                            media = 0;
                        }
                        else
                        {
                            media = auxsuma / nuevaCantidadMuestras;
                        }
                        muestreoVuelta.getCanal(indice2).setMaximo(maximo);
                        muestreoVuelta.getCanal(indice2).setMinimo(minimo);
                        muestreoVuelta.getCanal(indice2).setMedia(media);

                        // tercero guardar los tiempos RTC del canal
                        indiceActual = 0;
                        // RTC times are copied without rebasing, and the flag turns true if any of
                        // them is non-zero.
                        muestreoVuelta.getCanal(indice2).setTieneTiemposRTC(false);
                        for (int indice3 = indiceInicio; indice3 <= indiceFin; indice3++)
                        {
                            auxactual = auxMuestreo.getCanal(indice2).getTiempoRTC(indice3);
                            if (auxactual != 0)
                            {
                                muestreoVuelta.getCanal(indice2).setTieneTiemposRTC(true);
                            }
                            muestreoVuelta.getCanal(indice2).setTiempoRTC(auxactual, indiceActual);
                            indiceActual = indiceActual + 1;
                        }

                        //cuarto guardar las distancias del canal
                        indiceActual = 0;
                        // Distances are rebased to the window's first sample. DistanciaTotal
                        // starts at 0 for this entry and is raised to the largest rebased distance
                        // found in any channel.
                        muestreoVuelta.getCanal(indice2).setTieneDistancias(false);
                        for (int indice3 = indiceInicio; indice3 <= indiceFin; indice3++)
                        {
                            auxactual = auxMuestreo.getCanal(indice2).getDistancia(indice3);
                            if ( auxactual != 0)
                            {
                                muestreoVuelta.getCanal(indice2).setTieneDistancias(true);
                            }
                            if ((auxactual - auxMuestreo.getCanal(indice2).getDistancia(indiceInicio)) > muestreoVuelta.getDistanciaTotal())
                            {
                                muestreoVuelta.setDistanciaTotal(auxactual - auxMuestreo.getCanal(indice2).getDistancia(indiceInicio));
                            }
                            muestreoVuelta.getCanal(indice2).setDistancia((auxactual - auxMuestreo.getCanal(indice2).getDistancia(indiceInicio)), indiceActual);
                            indiceActual = indiceActual + 1;
                        }
                    }

                    // guardo el nuevo muestreo por vuelta
                    Muestreos.Add(muestreoVuelta);


                }
                if (auxMuestreo.getBloqueResultado() != null)
                {
                    if (auxMuestreo.getBloqueResultado().getTieneCampoLaps() == true)
                    {
                        for (int indice = 1; indice < auxMuestreo.getBloqueResultado().getCampoLaps().getNroVueltas(); indice++)
                        {
                            auxMuestreo.getBloqueResultado().getCampoLaps().getVuelta(indice).getTime();
                            auxMuestreo.getBloqueResultado().getCampoLaps().getVuelta(indice).getDistance();
                        }
                    }
                }

            }
            

            // This refreshes the shown list after the entries are added, whether or not the file
            // was split into laps.
            muestraMuestreosCargados();

            return true;
        }

        /// <summary>
        /// Removes the whole-session entry and every per-lap entry of a file, matching the path
        /// case-insensitively. Before removal it clears any scroll or circuit selection pointing at
        /// a removed index and hides that entry. Exceptions from that pass are swallowed, and
        /// removal still happens. Selections on the entries kept follow them to their new places.
        /// </summary>
        public void borraTodosMuestreosDePLA(String archivoPLA)
        {
            // First pass over the list: for each index whose path matches, clear any scroll or
            // circuit selection pointing there and hide the entry. Nothing is removed yet, so
            // these indices still address the list as it was.
            try
            {
                for (int indice = 0; indice < getCantMuestreos(); indice++)
                {
                    if (Muestreos[indice].getArchivoPla().ToLower().Equals(archivoPLA.ToLower()))
                    {
                        if (indiceArchivo1Desplazar == indice)
                        {
                            indiceArchivo1Desplazar = -1;
                        }
                        if (indiceArchivo2Desplazar == indice)
                        {
                            indiceArchivo2Desplazar = -1;
                        }
                        if (indiceMuestreoMostrarCircuito == indice)
                        {
                            indiceMuestreoMostrarCircuito = -1;
                        }
                        setVisibleMuestreo(indice, false);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // The kept selections are captured as entries before removal. ElementAtOrDefault gives
            // null for an index of -1, and IndexOf looks each entry up again afterwards. For
            // example, if index 5 was selected and indices 1 to 3 are removed, the selection
            // becomes 2.
            Muestreo desplazar1 = Muestreos.ElementAtOrDefault(indiceArchivo1Desplazar);
            Muestreo desplazar2 = Muestreos.ElementAtOrDefault(indiceArchivo2Desplazar);
            Muestreo circuito = Muestreos.ElementAtOrDefault(indiceMuestreoMostrarCircuito);
            // The same lower-cased path match removes the whole-file entry and every per-lap entry
            // of the file in one call.
            Muestreos.RemoveAll(element => element.getArchivoPla().ToLower().Equals(archivoPLA.ToLower()));
            indiceArchivo1Desplazar = Muestreos.IndexOf(desplazar1);
            indiceArchivo2Desplazar = Muestreos.IndexOf(desplazar2);
            indiceMuestreoMostrarCircuito = Muestreos.IndexOf(circuito);

            // The shown list is refreshed first, and then ajustaTiempoDistanciaTotal is called on
            // the reduced list.
            muestraMuestreosCargados();

            ajustaTiempoDistanciaTotal();

        }

        /// <summary>
        /// Removes entries whose path matches case-insensitively and whose lap number equals
        /// nroVuelta, and returns true if any was removed. A nroVuelta of 0 selects the whole-file
        /// entry and leaves that file's per-lap entries in place. An exception ends the loop, and
        /// ok keeps whatever value it had reached.
        /// </summary>
        public bool borraMuestreo(String archivoPLA, int nroVuelta)
        {
            bool ok = false;
            try
            {
                for (int indice = 0; indice < getCantMuestreos(); indice++)
                {
                    // A matching entry has its selections cleared and is hidden before it is
                    // removed, so those calls still see it at indice.
                    if ( (Muestreos[indice].getArchivoPla().ToLower().Equals(archivoPLA.ToLower()) ) && ( Muestreos[indice].getNroVuelta()==nroVuelta) )
                    {
                        if (indiceArchivo1Desplazar == indice)
                        {
                            indiceArchivo1Desplazar = -1;
                        }
                        if (indiceArchivo2Desplazar == indice)
                        {
                            indiceArchivo2Desplazar = -1;
                        }
                        if (indiceMuestreoMostrarCircuito == indice)
                        {
                            indiceMuestreoMostrarCircuito = -1;
                        }
                        setVisibleMuestreo(indice, false);
                        Muestreos.Remove(Muestreos[indice]);
                        // The later entries move down one place, and the selections on them follow.
                        if (indiceArchivo1Desplazar > indice)
                        {
                            // For example, with a selection at index 4 and the entry at index 2
                            // removed, the selection moves to 3.
                            indiceArchivo1Desplazar--;
                        }
                        if (indiceArchivo2Desplazar > indice)
                        {
                            indiceArchivo2Desplazar--;
                        }
                        if (indiceMuestreoMostrarCircuito > indice)
                        {
                            indiceMuestreoMostrarCircuito--;
                        }
                        ok = true;
                    }
                }
            }
            catch (Exception ex)
            {

            }

            // As in borraTodosMuestreosDePLA, the shown list is refreshed and then
            // ajustaTiempoDistanciaTotal is called, even when nothing matched.
            muestraMuestreosCargados();

            ajustaTiempoDistanciaTotal();

            return ok;

        }

        /// <summary>
        /// This returns the list object itself, so changes a caller makes to it change the entries
        /// this class works on.
        /// </summary>
        public List<Muestreo> getLista()
        {
            return Muestreos;
        }


        /// <summary>
        /// Counts entries whose lap number is 0; agregaMuestreosPorVuelta gives that number to the
        /// whole-file entry. If Muestreos is null, Count gives null, the comparison is false, and
        /// the result is 0.
        /// </summary>
        public int cantidadArchivos()
        {
            int cantidad = 0;
            for (int indice = 0; indice < Muestreos?.Count; indice++)
            {
                if (Muestreos[indice].getNroVuelta() == 0)
                {
                    cantidad++;
                }
            }
            return cantidad;
        }


    }
}
