/*
 * Builds and refreshes Delta-T curves: for each visible auxiliary log, DeltaTCalculator computes
 * how much time it gains or loses against the visible principal log over the selected lap. Each
 * result is plotted as a virtual channel in a dedicated group of the current panel. ActivarDeltaT
 * attaches that group and forces a first build, and ActualizarCurvaDeltaT is the refresh entry
 * that spots changes in the visible logs. ActualizarCurvaDeltaOffsetT rebuilds the cached points
 * and channels, and ActualizarGrupoDeltaT then loads them into the group; the cache lists, dirty
 * flag and visibility hash are fields these methods share. The file also holds a print preview
 * dialog with page and printer setup buttons, a KeyPress filter that keeps a TextBox parseable as
 * a number, and a small range holder for zooms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using System.Security.Policy;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Permissions;
using Application = System.Windows.Forms.Application;
using CSampler_Pro;

namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        // ==================== DELTA-T: MÉTODOS PRINCIPALES ====================

        /// <summary>Activa el canal virtual Delta-T Offset entre archivo P (Principal) y A1 (Auxiliar 1).</summary>
        public void ActivarDeltaT()
        {
            // The count is only a first check; the lookups below also require a visible log with
            // load order 0 and another with load order 1.
            if (getCantMuestreos() < 2) {
                MessageBox.Show("Se necesitan al menos 2 archivos cargados (P y A1) para calcular Delta-T.", "Delta-T", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Each lookup returns the index of the first visible log with the wanted load order,
            // or -1 when there is none.
            int indMuestreoP = ObtenerIndiceMuestreoPrincipal();
            int indMuestreoA1 = ObtenerIndiceMuestreoAuxiliar(1);
            
            if (indMuestreoP == -1 || indMuestreoA1 == -1) {
                MessageBox.Show("No se encontraron los archivos P (Principal) y A1 (Auxiliar 1).", "Delta-T", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Verificar archivos principal y auxiliar
            Canal canalP_Distancia = ObtenerPrimerCanalConDistancia(Muestreos[indMuestreoP]);
            // Both logs need a channel with distances and times; the lookup prefers an S05
            // channel, then distance-like names, then any channel that has both.
            Canal canalA1_Distancia = ObtenerPrimerCanalConDistancia(Muestreos[indMuestreoA1]);

            if (canalP_Distancia == null || canalA1_Distancia == null) {
                MessageBox.Show("Los archivos no tienen datos de distancia necesarios para calcular Delta-T.", "Delta-T", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Counts the channels already shown on all panels before the Delta-T group is added,
            // so zero means the new curve will be the only thing drawn and the view is reset
            // further down.
            int numCanalesOriginalesVisibles = 0;
            for (int p = 0; p < getCantPaneles(); p++) {
                for (int g = 0; g < Paneles[p].getCantGruposRenderizables(); g++) {
                    numCanalesOriginalesVisibles += Paneles[p].getGrupoRenderable(g).getCantCanalesVisualizados();
                }
            }

            // --- Manejo del Grupo Delta-T ---
            Grupo grupoDT = Paneles[panelActual].getGrupoDeltaT();
            // An existing Delta-T group on the current panel is reused; a new one is built only
            // when none is attached.
            if (grupoDT == null) {
                grupoDT = new Grupo(999);
                Paneles[panelActual].setGrupoDeltaT(grupoDT);
            }
            // The group highlights its zero line in grey with thickness 1, so positive and
            // negative deltas read against it.
            grupoDT.setResaltaEjeCero(true);
            grupoDT.setGrosorEjeCero(1);
            grupoDT.setColorEjeCero(Color.FromArgb(180, 180, 180)); // Gris

            // The height passed is the inclusive pixel span of the plot area; for example, ySup 20
            // and yInf 419 give 400.
            Paneles[panelActual].recalculaGrupos(zonaGraf_ySup, zonaGraf_yInf - zonaGraf_ySup + 1);

            Paneles[panelActual].setDeltaTActiva(true);
            // Layout is computed again once the panel is flagged active, so the space given to
            // groups follows the new state.
            Paneles[panelActual].recalculaGrupos(zonaGraf_ySup, zonaGraf_yInf - zonaGraf_ySup + 1);
            

            // Forzar la generación inicial
            this.deltaOffsetNecesitaActualizacion = true;
            // Setting the dirty flag first forces ActualizarCurvaDeltaOffsetT to rebuild even when
            // the visibility hash has not changed.
            ActualizarCurvaDeltaT();

            // Si es la primera vez que se activa (no había gráficos previos), cancelar el zoom y centrar en la curva Delta-T
            if (numCanalesOriginalesVisibles == 0) {
                // With nothing else on screen, the visible window is widened to the full time or
                // distance range and the zoom history is dropped; an old zoom could otherwise
                // leave the new curve out of view.
                ajustaTiempoDistanciaTotal();
                tiempoDistanciaIzqPantalla = 0;
                tiempoDistanciaDerPantalla = tiempoDistanciaTotal;
                clearZooms();
            }
        
            // Marcar como modificado
            this.PRY_modificadoProyectoActual = true;
            // Repaints at once so the new group and its curves appear.
            graficaPlot(true);
        }

        /// <summary>Desactiva el canal virtual Delta-T.</summary>
        public void DesactivarDeltaT()
        {
            // Does nothing when Delta-T is already off on the current panel, so a repeated call
            // leaves the project unmarked.
            if (!Paneles[panelActual].getDeltaTActiva()) {
                return;
            }

            // Liberar recursos del grupo Delta-T
            Paneles[panelActual].setGrupoDeltaT(null);
            // The group is detached and the flag cleared before layout is recomputed, so the
            // remaining groups take back its vertical space.
            Paneles[panelActual].setDeltaTActiva(false);

            // Reposicionar verticalmente los grupos restantes
            Paneles[panelActual].recalculaGrupos(zonaGraf_ySup, zonaGraf_yInf - zonaGraf_ySup + 1);

            // Limpiar canal virtual delta-offset múltiple
            canalesDeltaOffsetVirtual = new List<Canal>();
            // Both lists are replaced with empty ones. A later activation rebuilds them, because
            // the offset method also rebuilds whenever the cache is empty.
            datosDeltaOffsetCache = new List<List<DeltaTPoint>>();

            // Marcar como modificado
            this.PRY_modificadoProyectoActual = true;

            // Disparar repintado
            graficaPlot(true); 
        }

        /// <summary>Asegura el recálculo dinámico de Delta-T Offset al refrescar vistas.</summary>
        public void ActualizarCurvaDeltaT()
        {
            // Returns at once when the current panel has Delta-T off.
            if (!Paneles[panelActual].getDeltaTActiva()) {
                return;
            }

            // CRÍTICO: Detectar cambios en visibilidad de archivos (P, A1, A2, A3, etc.)
            // Construir hash combinando: visibilidad + número de vuelta + ordenCarga + scroll
            int nuevoHash = 0;
            // The hash is a plain sum over visible logs of the file's hash, lap number times 7,
            // load order times 13 and scroll times 1000. Hiding a log, picking another lap,
            // reordering or scrolling usually changes it; for example, scroll 2.5 adds 2500.
            for (int i = 0; i < Muestreos.Count; i++) {
                if (Muestreos[i].getVisible()) {
                    nuevoHash += Muestreos[i].getArchivoPla().GetHashCode();
                    nuevoHash += Muestreos[i].getNroVuelta() * 7;
                    nuevoHash += Muestreos[i].getOrdenCarga() * 13; // CRÍTICO: incluir ordenCarga
                    nuevoHash += (int)(Muestreos[i].getScrollX() * 1000f);
                }
            }
            
            // Si el hash cambió, marcar caché como sucio para regenerar
            if (nuevoHash != this.deltaTVisibilidadHash) {
                // A changed hash marks the cache dirty and becomes the baseline for the next
                // comparison.
                this.deltaOffsetNecesitaActualizacion = true;
                this.deltaTVisibilidadHash = nuevoHash;
            }

            // Without a visible principal that has a distance channel, there is no reference, so
            // the cache and the group are left as they are.
            int indMuestreoP = ObtenerIndiceMuestreoPrincipal();
            if (indMuestreoP == -1) {
                return;
            }

            Canal canalP = ObtenerPrimerCanalConDistancia(Muestreos[indMuestreoP]);
            if (canalP == null) {
                return;
            }

            // Rebuilds only when dirty or empty, but reloads the group in either case.
            ActualizarCurvaDeltaOffsetT();
        }

        /// <summary>Actualiza los puntos del Grupo Delta-T existente con los canales virtuales actuales.</summary>
        private void ActualizarGrupoDeltaT(List<List<DeltaTPoint>> cache, List<Canal> canales, int indiceMuestreoP)
        {
            // cache and canales are parallel lists filled together, so index i of one matches
            // index i of the other.
            Grupo grupo = Paneles[panelActual].getGrupoDeltaT();
            if (grupo == null) {
                return;
            }

            // Starting from an empty group drops curves of logs that are hidden or no longer
            // produce a result.
            grupo.borraTodosLosCanales();

            for (int i = 0; i < cache.Count; i++) {
                List<DeltaTPoint> puntos = cache[i];
                Canal canalVirtual = canales[i];
                
                // The channel's name is registered as a filter first so that
                // agregaCanalSiEstaEnFiltro accepts it.
                grupo.agregaFiltro(canalVirtual.getNombre());
                grupo.agregaCanalSiEstaEnFiltro(canalVirtual);
            }

            // Scale limits are recomputed from the channels just added.
            grupo.recalculaMaxMinGrupo();
        }

        // ==================== DELTA OFFSET ====================

        /// <summary>Delta T Offset: recalcula una curva Delta-T por cada archivo auxiliar visible respecto del principal.</summary>
        public void ActualizarCurvaDeltaOffsetT()
        {
            int indMuestreoP = ObtenerIndiceMuestreoPrincipal();
            if (indMuestreoP == -1) return;

            // Rebuilds when marked dirty or when nothing is cached. A build that yields no curve
            // leaves the cache empty, so later calls keep rebuilding until one curve exists.
            if (deltaOffsetNecesitaActualizacion || datosDeltaOffsetCache.Count == 0) {
                datosDeltaOffsetCache.Clear();
                canalesDeltaOffsetVirtual.Clear();

                Muestreo muestreoP = Muestreos[indMuestreoP];
                Canal canalP_Distancia = ObtenerPrimerCanalConDistancia(muestreoP);
                // Returning here leaves the dirty flag set, so the next call tries again.
                if (canalP_Distancia == null) return;

                for (int j = 0; j < Muestreos.Count; j++) {
                    Muestreo muestreoAux = Muestreos[j];
                    // Every visible log with load order above 0 gets its own curve against P, so
                    // A2, A3 and later logs are compared as well as A1.
                    if (!muestreoAux.getVisible() || muestreoAux.getOrdenCarga() <= 0) continue;

                    Canal canalAux_Distancia = ObtenerPrimerCanalConDistancia(muestreoAux);
                    if (canalAux_Distancia == null) continue;

                    // --- Extract inner LAP times (Only inside LAP) ---
                    float startTimeP = -1f;
                    // -1 means no lap window was found yet; the fallback below then uses the whole
                    // recording span.
                    float endTimeP = -1f;
                    float startTimeA = -1f;
                    float endTimeA = -1f;

                    float baseTimestampP = muestreoP.getBaseTiempo();
                    float baseTimestampAux = muestreoAux.getBaseTiempo();

                    BLOQUE_RESULTADO bloqueP = muestreoP.getBloqueResultado();
                    if (bloqueP != null && bloqueP.getTieneCampoLaps()) {
                        int countP = bloqueP.getCampoLaps().getCantLaps();
                        // Lap numbers are 1-based and clamped at 0, so lap 3 reads index 2. For
                        // example, a lap with off time 120.5 and time 95.2 gives the window 120.5
                        // to 215.7.
                        int vueltaP = Math.Max(0, muestreoP.getNroVuelta() - 1);
                        if (vueltaP < countP) {
                            Lap lapP = bloqueP.getCampoLaps().getVuelta(vueltaP);
                            startTimeP = (float)lapP.getOffTime();
                            endTimeP = startTimeP + (float)lapP.getTime();
                        }
                    }
                    // Without a laps block or with an out-of-range lap, the window runs from the
                    // first to the last time of the distance channel.
                    if (startTimeP == -1f) {
                        startTimeP = canalP_Distancia.getTiempo(0);
                        endTimeP = canalP_Distancia.getTiempo((int)(canalP_Distancia.getCantMuestras() - 1));
                    }

                    BLOQUE_RESULTADO bloqueA = muestreoAux.getBloqueResultado();
                    if (bloqueA != null && bloqueA.getTieneCampoLaps()) {
                        int countA = bloqueA.getCampoLaps().getCantLaps();
                        int vueltaA = Math.Max(0, muestreoAux.getNroVuelta() - 1);
                        if (vueltaA < countA) {
                            Lap lapA = bloqueA.getCampoLaps().getVuelta(vueltaA);
                            startTimeA = (float)lapA.getOffTime();
                            endTimeA = startTimeA + (float)lapA.getTime();
                        }
                    }
                    if (startTimeA == -1f) {
                        startTimeA = canalAux_Distancia.getTiempo(0);
                        endTimeA = canalAux_Distancia.getTiempo((int)(canalAux_Distancia.getCantMuestras() - 1));
                    }

                    // An empty or reversed window in either log skips this log, so no curve is
                    // made for it.
                    if (endTimeP <= startTimeP || endTimeA <= startTimeA) continue;

                    float scrollP = muestreoP.getScrollX();
                    float scrollAux = muestreoAux.getScrollX();

                    // Both logs need a speed channel; without one in each, neither the scroll
                    // conversion nor the calculation runs for this pair.
                    Canal canalVel = IdentificarCanalVelocidad(muestreoP);
                    Canal canalVelAux = IdentificarCanalVelocidad(muestreoAux);
                    
                    // In distance mode, the scroll offsets are moved onto the calculator's
                    // speed-integrated distance scale; in time mode they are passed unchanged.
                    if (modoEjeX == MODO_EN_DISTANCIAS && canalVel != null && canalVelAux != null) {
                        // Convertir el desplazamiento en distancia a la distancia integrada desde la velocidad
                        if (scrollP > 0f && canalP_Distancia.getCantMuestras() > 1) {
                            // The scroll distance becomes a time through the distance channel's
                            // distance/time pairs, and that time becomes an integrated distance
                            // through the speed channel's times.
                            double[] tP = canalP_Distancia.getTiempos().Select(t => (double)t).ToArray();
                            double[] dP = canalP_Distancia.getDistancias().Select(d => (double)d).ToArray();
                            double[] tVel = canalVel.getTiempos().Select(t => (double)t).ToArray();
                            double[] dIntegP = DeltaTCalculator.IntegrateSpeed(canalVel, baseTimestampP);
                            scrollP = (float)DeltaTCalculator.Interpolate(DeltaTCalculator.Interpolate(scrollP, dP, tP), tVel, dIntegP);
                        }
                        // Same two-step conversion for the auxiliary log, using its own channels
                        // and base time.
                        if (scrollAux > 0f && canalAux_Distancia.getCantMuestras() > 1) {
                            double[] tA = canalAux_Distancia.getTiempos().Select(t => (double)t).ToArray();
                            double[] dA = canalAux_Distancia.getDistancias().Select(d => (double)d).ToArray();
                            double[] tVelA = canalVelAux.getTiempos().Select(t => (double)t).ToArray();
                            double[] dIntegA = DeltaTCalculator.IntegrateSpeed(canalVelAux, baseTimestampAux);
                            scrollAux = (float)DeltaTCalculator.Interpolate(DeltaTCalculator.Interpolate(scrollAux, dA, tA), tVelA, dIntegA);
                        }
                    }

                    if (canalVel != null && canalVelAux != null) {
                        // Lap windows, base times and scrolls of both logs go in; the result
                        // carries the delta points and the grid offset from the beacon used below.
                        DeltaTResult result = DeltaTCalculator.CalculateDeltaT(
                            canalVel,
                            canalVelAux,
                            startTimeP,
                            endTimeP,
                            startTimeA,
                            endTimeA,
                            baseTimestampP,
                            baseTimestampAux,
                            scrollP,
                            scrollAux,
                            modoEjeX);

                        List<DeltaTPoint> puntos = result.Points;
                        if (puntos != null && puntos.Count > 0) {
                            // In distance mode, point distances come out on P's speed-integrated
                            // scale; they are moved onto P's distance channel so the curve lines
                            // up with P's other channels.
                            if (modoEjeX == MODO_EN_DISTANCIAS) {
                                // Reexpresar las distancias de los puntos en la escala de distancia del archivo principal
                                Canal canalDistP = ObtenerPrimerCanalConDistancia(muestreoP);
                                if (canalDistP != null && canalDistP.getCantMuestras() > 1) {
                                    double[] tVelP = canalVel.getTiempos().Select(t => (double)t).ToArray();
                                    double[] dIntegP = DeltaTCalculator.IntegrateSpeed(canalVel, baseTimestampP);
                                    // Subtracting the integrated distance at the lap start makes
                                    // the lap begin at 0 on the integrated scale.
                                    double dGpsOffset = DeltaTCalculator.Interpolate(startTimeP, tVelP, dIntegP);
                                    double[] dIntegPCorr = dIntegP.Select(d => d - dGpsOffset).ToArray();

                                    List<double> distVuelta = new List<double>();
                                    List<double> tiemposVuelta = new List<double>();
                                    // Keeps only samples inside P's lap window, giving the lap's
                                    // integrated distance/time pairs.
                                    for (int i = 0; i < tVelP.Length; i++) {
                                        if (tVelP[i] >= startTimeP && tVelP[i] <= endTimeP) {
                                            distVuelta.Add(dIntegPCorr[i]);
                                            tiemposVuelta.Add(tVelP[i]);
                                        }
                                    }

                                    double maxDist = distVuelta.Count > 0 ? distVuelta.Max() : 0;
                                    // The lap pairs between 0 and maxDist are reduced to two
                                    // arrays, which serve below as the distance-to-time lookup
                                    // table.
                                    var lapMonotona = DeltaTCalculator.ExtractMonotonicLap(distVuelta.ToArray(), tiemposVuelta.ToArray(), 0, maxDist);

                                    double[] tDistP = canalDistP.getTiempos().Select(t => (double)t).ToArray();
                                    double[] dDistP = canalDistP.getDistancias().Select(d => (double)d).ToArray();
                                    // distInicio is P's channel distance at the lap start, the
                                    // origin for the re-expressed distances.
                                    double distInicio = DeltaTCalculator.Interpolate(startTimeP, tDistP, dDistP);

                                    // With fewer than two lookup points, nothing is remapped and
                                    // the calculator's distances are kept.
                                    if (lapMonotona.Item1.Length > 1) {
                                        // offsetBase is where the grid's own start lands on P's
                                        // scale. Subtracting it makes the grid start read 0; for
                                        // example, offsetBase 35 and a point mapped to 535 give
                                        // 500.
                                        double offsetBase = DeltaTCalculator.Interpolate(DeltaTCalculator.Interpolate(result.GridOffsetFromBeacon, lapMonotona.Item1, lapMonotona.Item2), tDistP, dDistP) - distInicio;
                                        foreach (DeltaTPoint punto in puntos) {
                                            // Each point goes from integrated distance to time
                                            // through the lap table, then to P's channel distance
                                            // through P's own table.
                                            double distPunto = DeltaTCalculator.Interpolate(DeltaTCalculator.Interpolate(result.GridOffsetFromBeacon + punto.Distance, lapMonotona.Item1, lapMonotona.Item2), tDistP, dDistP) - distInicio;
                                            punto.Distance = (float)(distPunto - offsetBase);
                                        }
                                    }
                                }
                            }

                            // Points and channel are added at the same index, which
                            // ActualizarGrupoDeltaT relies on.
                            datosDeltaOffsetCache.Add(puntos);
                            // The name carries the auxiliary's load order; for example, load order
                            // 2 gives "Delta-Offset (A2 - P)".
                            string nombreCanalAux = "Delta-Offset (A" + muestreoAux.getOrdenCarga() + " - P)";
                            // P's distance channel serves as the template and the auxiliary's
                            // color as the curve color, so each curve is drawn in the color of the
                            // log it compares.
                            canalesDeltaOffsetVirtual.Add(CrearCanalDeltaTVirtual(puntos, canalP_Distancia, nombreCanalAux, muestreoAux.getColorMuestreo()));
                        }
                    }
                }
                // Cleared only after every log has been tried.
                deltaOffsetNecesitaActualizacion = false;
            }

            // Without a Delta-T group on the panel, the cache is built but not shown.
            if (Paneles[panelActual].getGrupoDeltaT() != null) {
                ActualizarGrupoDeltaT(datosDeltaOffsetCache, canalesDeltaOffsetVirtual, indMuestreoP);
            }
        }

        /// <summary>Crea un canal virtual Delta-T plano (sin strided / batching).</summary>
        private Canal CrearCanalDeltaTVirtual(List<DeltaTPoint> deltaTData, Canal canalTemplate, string nombre, Color color)
        {
            Canal canalVirtual = new Canal();
            int cantPuntos = deltaTData.Count;
             // An empty point list yields a blank channel with no name, buffers or limits set.
             if (cantPuntos == 0) return canalVirtual;

            // Calcular frecuencia basada en el tiempo de vuelta principal
            float timeSpan = deltaTData.Last().MainLapTime - deltaTData.First().MainLapTime;
            // The span and the rate are each clamped to at least 1, so no division by zero or zero
            // rate occurs. For example, 500 points over 100 give 5000, and 10 points over 0.2 give
            // 10000.
            if (timeSpan < 1.0f) timeSpan = 1.0f;
            int mps = (int)(cantPuntos * 1000.0f / timeSpan);
            if (mps < 1) mps = 1;

            canalVirtual.setNombre(nombre);
            canalVirtual.setUnidad("s");
            canalVirtual.setID("DELTAT_CURVE");
            canalVirtual.setSUBID(255);
            canalVirtual.setTipoMuestra("Float");
            canalVirtual.setCantMuestras((uint)cantPuntos);
            canalVirtual.setMuestrasPorSeg(mps);
            canalVirtual.setInterpolacion(1);
            canalVirtual.setUnaMuestraXpunto(true);

            // Buffers for cantPuntos entries are reserved before the indexed setters below write
            // into them.
            canalVirtual.reservaMemoriaBuffers(cantPuntos);

            float minVal = float.MaxValue;
            float maxVal = float.MinValue;
            float sumaVal = 0;
            int conteoValido = 0;

            for (int i = 0; i < cantPuntos; i++) {
                float dist = deltaTData[i].Distance;
                float dVal = deltaTData[i].TimeDelta;
                float tiempoPlanaMasterVel = deltaTData[i].MainLapTime;

                // Flat arrays: simple direct assign and no complex mapping
                canalVirtual.setDistancia(dist, i);
                canalVirtual.setTiempo(tiempoPlanaMasterVel, i);
                canalVirtual.setMuestra(dVal, i);

                // Values equal to 9999999 or with magnitude 1000 or more are stored but left out
                // of the minimum, maximum and mean, so they don't stretch the scale.
                if (dVal != 9999999.0f && Math.Abs(dVal) < 1000f) {
                    if (dVal < minVal) minVal = dVal;
                    if (dVal > maxVal) maxVal = dVal;
                    sumaVal += dVal;
                    conteoValido++;
                }
            }

            if (conteoValido > 0) {
                canalVirtual.setMinimo(minVal);
                canalVirtual.setMaximo(maxVal);
                canalVirtual.setMedia(sumaVal / (float)conteoValido);
            } else {
                // When no value passes, a range of -1 to 1 with mean 0 is used, so the channel
                // still has a nonzero scale.
                canalVirtual.setMinimo(-1f);
                canalVirtual.setMaximo(1f);
                canalVirtual.setMedia(0f);
            }

            canalVirtual.setTieneDistancias(true);
            
            canalVirtual.setTieneTiempos(true);
            canalVirtual.setTieneTiemposRTC(false); // Prevent PC wall-clock override
            
            canalVirtual.setColorCanal(color);
            canalVirtual.setVisibleCanal(true);
            // Scroll starts at zero; both logs' scrolls were already fed to the calculator.
            canalVirtual.setScrollX(0f);
            canalVirtual.setScrollY(0f);
            
            // Copiar metadatos del canal plantilla
            canalVirtual.setArchivoPla(canalTemplate.getArchivoPla());
            canalVirtual.setNroVuelta(canalTemplate.getNroVuelta());
            canalVirtual.setFechaHoraInicioRTC(canalTemplate.getFechaHoraInicioRTC());

            return canalVirtual;
        }

        // ==================== MÉTODOS AUXILIARES ====================

        /// <summary>Obtiene el índice del Muestreo Principal (P, OrdenCarga == 0) entre los cargados.</summary>
        private int ObtenerIndiceMuestreoPrincipal()
        {
            // Hidden logs are skipped even when their load order is 0, so hiding P stops Delta-T
            // updates.
            for (int i = 0; i < Muestreos.Count; i++) {
                if (Muestreos[i].getVisible() && Muestreos[i].getOrdenCarga() == 0) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Obtiene el índice del Muestreo con el número de secuencia indicado referido a archivos visibles (A1=1, A2=2, etc., OrdenCarga).</summary>
        private int ObtenerIndiceMuestreoAuxiliar(int numeroAuxiliar)
        {
            // Same scan, but for load order numeroAuxiliar; for example, 1 finds A1.
            for (int i = 0; i < Muestreos.Count; i++) {
                if (Muestreos[i].getVisible() && Muestreos[i].getOrdenCarga() == numeroAuxiliar) {
                    return i;
                }
            }
            return -1; // No encontrado
        }

        /// <summary>Identifica el canal de velocidad en un archivo dado de forma agnóstica.</summary>
        private Canal IdentificarCanalVelocidad(Muestreo muestreo)
        {
            // Three passes run in priority order, and the first matching channel of a pass wins,
            // so a Corr Speed channel beats any unit or name match.
            if (muestreo == null) return null;

            // 1. Primero, intenta buscar el canal con nombre exacto ("Corr Speed")
            for (int c = 0; c < muestreo.getCantCanales(); c++) {
                Canal canal = muestreo.getCanal(c);
                if (canal.getNombre() != null && canal.getNombre().Trim().Equals("Corr Speed", StringComparison.OrdinalIgnoreCase)) {
                    return canal;
                }
            }

            // 2. Búsqueda por unidades físicas de velocidad (km/h, mph, m/s, kph)
            string[] unidadesVelocidad = new string[] { "km/h", "mph", "m/s", "kph" };
            // Units are lowercased and trimmed, then matched exactly, so " KM/H " matches but
            // "km/hr" does not.
            for (int c = 0; c < muestreo.getCantCanales(); c++) {
                Canal canal = muestreo.getCanal(c);
                if (canal.getUnidad() != null) {
                    string uni = canal.getUnidad().ToLower().Trim();
                    if (unidadesVelocidad.Contains(uni)) {
                        return canal;
                    }
                }
            }

            // 3. Búsqueda por nombre genérico
            string[] nombresVelocidad = new string[] { "velocidad", "velocity", "speed", "v", "gps speed" };
            // Names must equal a list entry after lowercasing and trimming, so a channel named "V"
            // counts but "Wheel Speed" does not.
            for (int c = 0; c < muestreo.getCantCanales(); c++) {
                Canal canal = muestreo.getCanal(c);
                if (canal.getNombre() != null) {
                    string nom = canal.getNombre().ToLower().Trim();
                    if (nombresVelocidad.Contains(nom)) {
                        return canal;
                    }
                }
            }

            return null;
        }

        /// <summary>Obtiene el primer canal que tenga datos de distancia válidos (preferencia S05/Distance).</summary>
        private Canal ObtenerPrimerCanalConDistancia(Muestreo muestreo)
        {
            // Every pass requires the channel to have both distances and times.
            if (muestreo == null) return null;

            // Búsqueda por ID S05
            for (int c = 0; c < muestreo.getCantCanales(); c++) {
                Canal canal = muestreo.getCanal(c);
                if (canal.getTieneDistancias() && canal.getTieneTiempos()) {
                    // The ignore-case test only accepts exactly S05, and the Contains test is
                    // case-sensitive, so "xS05" matches but "s05x" does not.
                    if (canal.getID() != null && (canal.getID().Equals("S05", StringComparison.OrdinalIgnoreCase) || canal.getID().Contains("S05"))) {
                        return canal;
                    }
                    if (canal.getNombre() != null && (canal.getNombre().Equals("S05", StringComparison.OrdinalIgnoreCase) || canal.getNombre().Contains("S05"))) {
                        return canal;
                    }
                }
            }

            // Fallback por nombres de distancia
            string[] nombresDistancia = new string[] { "Distance", "Distancia", "GPS Dist", "Corr Dist" };
            // Each channel is tried against the names with a case-sensitive substring test, so
            // "Corr Distance" matches through "Distance".
            for (int c = 0; c < muestreo.getCantCanales(); c++) {
                Canal canal = muestreo.getCanal(c);
                if (canal.getTieneDistancias() && canal.getTieneTiempos() && canal.getNombre() != null) {
                    foreach (string nom in nombresDistancia) {
                        if (canal.getNombre().Contains(nom)) return canal;
                    }
                }
            }

            // Último recurso: cualquier canal con distancias y tiempos
            for (int c = 0; c < muestreo.getCantCanales(); c++) {
                // The last pass takes the first channel with distances and times, whatever its
                // name.
                Canal canal = muestreo.getCanal(c);
                if (canal.getTieneDistancias() && canal.getTieneTiempos()) {
                    return canal;
                }
            }

            return null;
        }

        /// <summary>Obtiene la distancia máxima del recorrido en un canal.</summary>
        private float ObtenerDistanciaMaxima(Canal canal)
        {
            // A null, distance-less or empty channel gives 0.
            if (canal == null || !canal.getTieneDistancias() || canal.getCantMuestras() == 0) {
                return 0f;
            }
            // Reads the distance stored at the last sample; with 3 samples that is index 2.
            return canal.getDistancia((int)(canal.getCantMuestras() - 1));
        }

        /// <summary>
        /// Holds the name, unit and MathUtils operation setting of a calculated channel; it has no
        /// behavior.
        /// </summary>
        public class CalcChannel
        {
            public string name;
            public string unit;
            public MathUtils.OperationSetting op;
        }

        // Clase auxiliar para guardar los índices de los canales calculados graficados
        private class CanalCalculadoGraficados
        {
            /// <summary>
            /// Pairs a panel index with a list of group indices within that panel.
            /// </summary>
            public int panel;
            public List<int> grupos;
        }

        /// <summary>
        /// Holds id, name, unit, sampling, a loaded flag and an operation setting; it has no
        /// behavior.
        /// </summary>
        public class TpChannel
        {
            public string id, name, unit;
            public int sampling;
            public bool loaded;
            public MathUtils.OperationSetting op;
        }
    }


    /// <summary>
    /// Extends PrintPreviewDialog
    /// </summary>
    class ixlefenPrintPreviewDialog: PrintPreviewDialog
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ixlefenPrintPreviewDialog()
        {
            // When the preview has a ToolStrip named toolstrip1, item 9 is hidden and the two
            // setup buttons are appended after the existing items.
            if (Controls.ContainsKey("toolstrip1")) {
                ToolStrip ts = (ToolStrip)Controls["toolstrip1"];
                ts.Items[9].Visible = false;

                ToolStripButton tsbCPagina = new ToolStripButton();
                tsbCPagina.ToolTipText = "Configurar Página";
                tsbCPagina.Image = global::CSampler_Pro.Properties.Resources.PageSetup;
                tsbCPagina.Click += new EventHandler(ConfiguracionPagina);
                tsbCPagina.Visible = true;
                ts.Items.Add(tsbCPagina);

                ToolStripButton tsbCImpresora = new ToolStripButton();
                tsbCImpresora.ToolTipText = "Configurar Impresora";
                tsbCImpresora.Image = global::CSampler_Pro.Properties.Resources.PrinterSetup;
                tsbCImpresora.Click += new EventHandler(ConfiguracionImpresora);
                tsbCImpresora.Visible = true;
                ts.Items.Add(tsbCImpresora);
            }
            else
            {
                // Mono's preview has a ToolBar instead, whose print button prints nothing, and it
                // leaves the document on its preview controller; the document is printed here.
                foreach (Control c in Controls)
                    if (c is ToolBar)
                        ((ToolBar)c).ButtonClick += (s, e) =>
                        {
                            // Other toolbar buttons keep their own behavior; only the one whose
                            // tooltip is Print prints here.
                            if (e.Button.ToolTipText != "Print")
                                return;
                            // A StandardPrintController prints without a progress dialog.
                            Document.PrintController = new System.Drawing.Printing.StandardPrintController();
                            Document.Print();
                        };
            }
        }

        /// <summary>
        /// Configura el Tamaño y Forma de Página
        /// </summary>
        protected void ConfiguracionPagina(Object sender, EventArgs e)
        {
            // The dialog edits the previewed document's page settings directly. Its result is not
            // checked, so the preview is refreshed even after Cancel.
            PageSetupDialog pageSetupDialog2 = new PageSetupDialog();
            pageSetupDialog2.Document = Document;
            pageSetupDialog2.ShowDialog();

            // Invalidating makes the preview regenerate its pages with the new settings.
            PrintPreviewControl.InvalidatePreview();
        }

        /// <summary>
        /// Configura la Impresora
        /// </summary>
        protected void ConfiguracionImpresora(Object sender, EventArgs e)
        {
            PrintDialog printDialog1 = new PrintDialog();
            // Edits the printer settings of the previewed document, so the chosen printer and
            // options are the ones it prints with.
            printDialog1.Document = Document;
            printDialog1.ShowDialog();

            // The dialog result is ignored here too; the preview is regenerated either way.
            PrintPreviewControl.InvalidatePreview();
        }
    }


    public class Utils
    {
        /// <summary>
        /// Builds the text the key would produce and blocks the key unless that text parses as a
        /// double.
        /// </summary>
        public static void filterKeyDecimalNumber(object sender, KeyPressEventArgs e)
        {
            char chr = e.KeyChar;

            // Si es un TextBox
            if (sender.GetType() == typeof(TextBox)) {

                TextBox tb = (TextBox)sender;
                int position = tb.SelectionStart;

                // Si no es el separador decimal de Windows (.) no lo deja ingresar
                if (chr == '.' && chr.ToString() != Application.CurrentCulture.NumberFormat.NumberDecimalSeparator) {
                    e.Handled = true;
                    return;
                }

                // Si no es el separador decimal de Windows (,) no lo deja ingresar
                if (chr == ',' && chr.ToString() != Application.CurrentCulture.NumberFormat.NumberDecimalSeparator) {
                    e.Handled = true;
                    return;
                }

                // Deja hacer backspace, and lets through the other control keys (copy, paste, cut,
                // select all), which insert no character
                if (Char.IsControl(chr)) {
                    return;
                }

                string sFinal = tb.Text;

                // Si está todo seleccionado, borra todo
                if (tb.SelectionLength == sFinal.Length) {
                    // When the selection covers the whole text, an empty box included, the key
                    // starts a fresh text at position 0.
                    position = 0;
                    sFinal = "";
                } else {
                    // The typed character replaces the selected text
                    sFinal = sFinal.Remove(position, tb.SelectionLength);
                }

                // Chequeos del menos
                if (chr == '-') {
                    // A minus is only allowed as the first character; for example, with the caret
                    // at 2 in "12" it is blocked.
                    if (position != 0) {
                        e.Handled = true;
                        return;
                    }

                    // A lone minus in an empty box is accepted even though "-" alone would not
                    // parse, so a negative number can be started.
                    if (sFinal.Length == 0) {
                        return;
                    }
                }

                // With a period culture, "12.5" plus the key 3 at the end gives "12.53", which
                // parses and is allowed; a second period gives "12.5.", which fails and is
                // blocked.
                string sNuevoCont = sFinal.Insert(position, chr.ToString());

                double dNro = 0;

                if (!(Double.TryParse(sNuevoCont, out dNro))) {
                    e.Handled = true;
                }
            } else {
                // Any sender that is not exactly a TextBox, subclasses included, has every key
                // blocked.
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// Holds one from/to pair on the time or distance axis; both ends are set in the constructor
    /// and can be changed later, with no check on their order.
    /// </summary>
    public class Zoom
    {
        private float tiempoDistanciaDesde;
        private float tiempoDistanciaHasta;

        public Zoom(float tdd, float tdh)
        {
            tiempoDistanciaDesde = tdd;
            tiempoDistanciaHasta = tdh;
        }

        public void setTiempoDistanciaDesde(float tdd)
        {
            tiempoDistanciaDesde = tdd;
        }

        public void setTiempoDistanciaHasta(float tdh)
        {
            tiempoDistanciaHasta = tdh;
        }

        public float getTiempoDistanciaDesde()
        {
            return tiempoDistanciaDesde;
        }

        public float getTiempoDistanciaHasta()
        {
            return tiempoDistanciaHasta;
        }
    }

}
