/*
 * Saves the open project as a binary .cpf file and keeps per-channel color and decimal settings in
 * step between the configuration registry and the master sampling. It also prints the plot with
 * the loaded-files table laid over it, holds the file-shifting state, and builds two owner-drawn
 * report sheets from the samplings' result blocks. The methods share the Muestreos and Paneles
 * lists, the current panel, appConfig, the reportePanel list view and the PRY_ project fields. The
 * saved layout is a fixed sequence of values whose optional sections depend on the version number
 * written first, so any reader must consume the fields in exactly this order.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;


namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {

        /// <summary>
        /// Chooses the target file and then writes the project. With no current path, or when
        /// guardarComo is set, a save dialog picks the name; otherwise the current file is
        /// overwritten without asking. Sections are gated by VersionArchivo: marks from 1.01,
        /// scroll offsets and the shift block from 1.02, and deltaT flags from 1.03. For example,
        /// 1.02 writes the scroll values and the shift block but no deltaT list.
        /// </summary>
        public void grabaProyecto(bool guardarComo, float VersionArchivo)
        {
            string carpetaAplic;

            // The dialog starts in the folder remembered from the last successful save, or in the
            // user profile when none is stored.
            carpetaAplic = Properties.Settings.Default.carpetaProyectos;

            if (carpetaAplic == "")
            {
                carpetaAplic = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
            }

            string nombreArchivoGrabar = "";

            // Either condition opens the dialog; the non-short-circuit OR evaluates both operands,
            // which here has no side effects.
            if (PRY_pathCompletoArchivoProyectoActual == "" | guardarComo)
            {
                // no se cargo o genero ningun archivo -> Save File.
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.InitialDirectory = carpetaAplic;
                dlg.Title = "Especifique el nombre del Archivo";
                dlg.Filter = "CSampler Project File|*.cpf";
                dlg.FilterIndex = 1;
                dlg.OverwritePrompt = true;

                // Save As prefills the dialog with the current file name so the user can keep it
                // or change it.
                if (guardarComo)
                {
                    dlg.FileName = PRY_nombreArchivoProyectoActual;
                }

                // Only a result other than Cancel takes the chosen name; a cancelled dialog leaves
                // the name empty.
                if (dlg.ShowDialog()!=DialogResult.Cancel)
                {
                    nombreArchivoGrabar = dlg.FileName;
                }
            }
            else
            {
                // ya se cargo o se grabo un archivo el mismo se re-graba sin preguntar por su nombre
                nombreArchivoGrabar = PRY_pathCompletoArchivoProyectoActual;
            }

            // An empty name means the dialog was cancelled, so nothing is written and the project
            // path and modified flag stay as they were.
            if (nombreArchivoGrabar == "")
                return;

            if (nombreArchivoGrabar != "")

            {
                System.IO.FileStream objArchivo = null;
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    // The folder of the target file is remembered here but is only stored in the
                    // settings once the whole file has been written.
                    carpetaAplic = System.IO.Path.GetDirectoryName(nombreArchivoGrabar);

                    // FileMode.Create truncates an existing file, so a failure part way through
                    // leaves a shortened file behind.
                    objArchivo = new FileStream(nombreArchivoGrabar, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);

                    BinaryWriter objBinaryWriter = new BinaryWriter(objArchivo);

                    // The version comes first so that a reader knows which optional sections
                    // follow.
                    objBinaryWriter.Write((float)VersionArchivo);

                    // Only samplings whose lap number is 0 have their recording path listed. The
                    // count goes first, then the paths. For example, samplings with laps 0, 1 and
                    // 2 write a count of 1 and one path.
                    int cantArchivos = 0;

                    for (int b=0; b<getCantMuestreos();b++)
                    {
                        if (getMuestreo(b).getNroVuelta() == 0)
                            cantArchivos++;
                    }

                    objBinaryWriter.Write((int)cantArchivos);

                    for (int a = 0; a < getCantMuestreos(); a++)
                    {
                        if (getMuestreo(a).getNroVuelta() == 0)
                            objBinaryWriter.Write((string)Muestreos[a].getArchivoPla());
                    }

                    // The full sampling count follows, including samplings whose path was not
                    // listed, and one display record per sampling comes after it in Muestreos
                    // order.
                    objBinaryWriter.Write((int)getCantMuestreos());

                    for (int a=0; a<getCantMuestreos();a++)
                    {
                        // Booleans are stored as int 1 or 0 throughout the file, never as bool.
                        if (Muestreos[a].getVisible())
                            objBinaryWriter.Write((int)1);
                        else
                            objBinaryWriter.Write((int)0);

                        objBinaryWriter.Write((int)Muestreos[a].getOrdenCarga());
                        // The sampling color is stored as a single ARGB int.
                        objBinaryWriter.Write(Muestreos[a].getColorMuestreo().ToArgb());

                        // de la version 1.02 en mas;
                        if (VersionArchivo >= 1.02f)
                        {
                            objBinaryWriter.Write((float)Muestreos[a].getScrollX());
                            objBinaryWriter.Write((float)Muestreos[a].getScrollY());
                        }
                    }

                    for (int a = 0; a < getCantMuestreos(); a++)
                    {
                        // Each sampling's channel count comes before its channels, so a reader can
                        // walk the channel records without knowing the channel list. Calculated
                        // channels, always after the recorded ones, are left out: the loader reads
                        // back as many channels as the recording file itself holds.
                        int cantCanales = 0;
                        while (cantCanales < Muestreos[a].getCantCanales() && Muestreos[a].getCanal(cantCanales).getEsCanalFisico()) cantCanales++;
                        objBinaryWriter.Write((int)cantCanales);

                        for (int b = 0; b < cantCanales; b++)
                        {
                            if (Muestreos[a].getCanal(b).getVisibleCanal())
                                objBinaryWriter.Write((int)1);
                            else
                                objBinaryWriter.Write((int)0);

                            // A fixed 0 fills the second int of every channel record, which holds
                            // four ints in all. A reader must still consume it to stay aligned.
                            objBinaryWriter.Write((int)0);
                            objBinaryWriter.Write((int)Muestreos[a].getCanal(b).getInterpolacion());

                            if (Muestreos[a].getCanal(b).getMostrarMuestrasOriginales())
                                objBinaryWriter.Write((int)1);
                            else
                                objBinaryWriter.Write((int)0);
                        }
                    }

                    // Global display settings follow: decimals, x-axis mode (0 time, 1 distance),
                    // the min/max/mean and circuit flags, then the left, right and total
                    // time-or-distance floats.
                    objBinaryWriter.Write((int)this.digitosDecimales);

                    if (modoEjeX == MODO_EN_TIEMPOS)
                        objBinaryWriter.Write((int)0);      // modo tiempo.
                    else objBinaryWriter.Write((int)1);     // modo distancia

                    if (mostrarMaximoMinimoMedia)
                        objBinaryWriter.Write((int)1);
                    else objBinaryWriter.Write((int)0);

                    if (mostrarCircuito)
                        objBinaryWriter.Write((int)1);
                    else objBinaryWriter.Write((int)0);

                    objBinaryWriter.Write((float)tiempoDistanciaIzqPantalla);
                    objBinaryWriter.Write((float)tiempoDistanciaDerPantalla);
                    objBinaryWriter.Write((float)tiempoDistanciaTotal);

                    // de la version 1.02 en mas;
                    if (VersionArchivo >= 1.02f)
                    {
                        if (mostrarDesplazarTiemposDistancias)
                            objBinaryWriter.Write((int)1); // true
                        else objBinaryWriter.Write((int)0); // false

                        objBinaryWriter.Write((int)indiceArchivo1Desplazar);
                        objBinaryWriter.Write((int)indiceArchivo2Desplazar);

                        // The shifting state is packed into one int: 0 when neither file moves, 1
                        // for file 1, and 2 for file 2. If both flags are set, 1 is written.
                        if ((desplazandoArchivo1 == false) && (desplazandoArchivo2 == false))
                            objBinaryWriter.Write((int)(0));// Ninguno se mueve.
                        else if (desplazandoArchivo1 == true)
                                objBinaryWriter.Write((int)(1));// Mueve Archivo 1
                            else objBinaryWriter.Write((int)(2));// Mueve archivo 2
                    }

                    // Each panel is stored as its name and group count. Each group then stores an
                    // auto-scale flag, five floats, its filter count and filter strings, and from
                    // 1.01 its mark count with a value and ARGB color per mark.
                    objBinaryWriter.Write((int)this.getCantPaneles());

                    for (int a = 0; a < getCantPaneles(); a++)
                    {
                        objBinaryWriter.Write((string)Paneles[a].getNombre());
                        objBinaryWriter.Write((int)Paneles[a].getCantGrupos());

                        for (int b = 0; b < Paneles[a].getCantGrupos(); b++)
                        {
                            if (Paneles[a].getGrupo(b).getEscalaAutomatica())
                                objBinaryWriter.Write((int)1);
                            else objBinaryWriter.Write((int)0);

                            objBinaryWriter.Write((float)Paneles[a].getGrupo(b).getPorcMargenSup());
                            objBinaryWriter.Write((float)Paneles[a].getGrupo(b).getPorcMargenInf());
                            objBinaryWriter.Write((float)Paneles[a].getGrupo(b).getPorcAltoGrupo());
                            objBinaryWriter.Write((float)Paneles[a].getGrupo(b).getMaximoGrupo());
                            objBinaryWriter.Write((float)Paneles[a].getGrupo(b).getMinimoGrupo());

                            objBinaryWriter.Write((int)Paneles[a].getGrupo(b).getCantFiltros());

                            for (int c = 0; c < Paneles[a].getGrupo(b).getCantFiltros(); c++)
                            {
                                objBinaryWriter.Write((string)Paneles[a].getGrupo(b).getFiltro(c));
                            }

                            if (VersionArchivo >= 1.01f)
                            {
                                objBinaryWriter.Write((int)Paneles[a].getGrupo(b).getCantMarcas());

                                for (int d = 0; d < Paneles[a].getGrupo(b).getCantMarcas(); d++)
                                {
                                    float val = Paneles[a].getGrupo(b).getMarca(d).getValor();
                                    Color col = Paneles[a].getGrupo(b).getMarca(d).getColor();

                                    objBinaryWriter.Write((float)val);
                                    objBinaryWriter.Write((int)col.ToArgb());
                                }
                            }
                        }
                    }

                    // A partir de version 1.03 incorpora la bandera deltaT.
                    if (VersionArchivo >= 1.03f)
                    {
                        // The panel count is written again so the deltaT section can be read on
                        // its own after the panel records.
                        objBinaryWriter.Write((int)this.getCantPaneles());

                        for (int p = 0; p < getCantPaneles(); p++)
                            objBinaryWriter.Write(Paneles[p].getDeltaTActiva() == true ? (int)1 : (int)0);
                    }

                    // The writer and the file are closed before the folder is stored in the
                    // settings, so the remembered folder only changes after a complete write.
                    objBinaryWriter.Flush();
                    objBinaryWriter.Close();
                    objArchivo.Close();
                    Properties.Settings.Default.carpetaProyectos = carpetaAplic;
                    Properties.Settings.Default.Save();
                }

                catch (Exception e)
                {
                    // On failure the method returns before the project state is updated, so the
                    // modified flag stays set and the project path is left as it was. The file is
                    // closed; closing writes what is still buffered, which fails again on a full
                    // disk, and that repeat of the error is not reported.
                    try
                    {
                        objArchivo?.Close();
                    }
                    catch (IOException)
                    {
                    }
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    MessageBox.Show("Error al Escribir Archivo: " + e.ToString());
                    return;
                }
            }
            // Reached only after a successful write. Clearing the modified flag and storing the
            // path make the next plain save overwrite this file without a dialog, and the window
            // title shows the new name.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            PRY_modificadoProyectoActual = false;
            PRY_pathCompletoArchivoProyectoActual = nombreArchivoGrabar;
            PRY_nombreArchivoProyectoActual = Path.GetFileName(nombreArchivoGrabar);
            formulario.Text = PRY_nombreArchivoProyectoActual + ": " + tituloFormMain;
        } // grabaProyecto

        public bool modificadoProyecto()
        {
            return PRY_modificadoProyectoActual;
        }

        public void setModificadoProyecto(bool valor)
        {
            PRY_modificadoProyectoActual = valor;
        }

        public float getTiempoSegmentoChico()
        {
            return this.tiempoSegmentoChico;
        }

        public int getModoEjeX()
        {
            return this.modoEjeX;
        }

        public void setModoEjeX(int valor)
        {
            this.modoEjeX = valor;
        }

        public void setMostrarCircuito(bool valor)
        {
            this.mostrarCircuito = valor;
        }
        public bool getMostrarcircuito()
        {
            return this.mostrarCircuito;
        }

        public void setGPStrackingRef(frmGPStracking f)
        {
            this.GPStracking = f;
        }

        /// <summary>
        /// Makes the given sampling the master by swapping load order and color with the current
        /// master. Out-of-range indexes are ignored. When the given index is already the master,
        /// its load order stays the same and its color ends as it was, because the second color
        /// assignment restores the saved one.
        /// </summary>
        public void convertirMuestreoEnMaster(int indiceMuestreoConvertirMaster)
        {
            if ((indiceMuestreoConvertirMaster < 0) || (indiceMuestreoConvertirMaster > getCantMuestreos() - 1))
                return;

            // Encuentro el actual Master
            int master = getIndiceMuestreoMaster();

            // MUDA de posiciones:
            int ordenCarga1 = Muestreos[indiceMuestreoConvertirMaster].getOrdenCarga();
            Muestreos[indiceMuestreoConvertirMaster].setOrdenCarga(0);  // Master siempre tiene orden de carga 0.
            Muestreos[master].setOrdenCarga(ordenCarga1);

            // Intercambio colores tambien.
            System.Drawing.Color col1 = Muestreos[indiceMuestreoConvertirMaster].getColorMuestreo();
            Muestreos[indiceMuestreoConvertirMaster].setColorMuestreo(ColoresMuestreos[0].getColorMuestreo(), true);
            Muestreos[master].setColorMuestreo(col1, true);
            // Channel colors of the new master are reloaded from the registry, and single-color
            // mode is recomputed because it depends on the new master's lap number.
            actualizaColorMuestreoMaster();
            autoToggleColorUnico();

            muestraMuestreosCargados();
            refrescaGrafico();
            refrescaInterface();

            // Only the current panel's renderable groups have their displayed channels re-sorted
            // to follow the new load order.
            for (int i = 0; i < Paneles[panelActual].getCantGruposRenderizables(); i++)
            {
                Paneles[panelActual].getGrupoRenderable(i).ordenaCanalesVisualizadosSegunOrdenCarga();
            }
        }

        /// <summary>
        /// Copies each master channel's color into coloresCanalMuestreoMaster keyed by channel ID,
        /// so the colors are kept even when the master is later repainted in one color.
        /// </summary>
        public void actualizaColoresFiltrosMuestreoMaster()
        {
            int indiceMuestreoMaster = getIndiceMuestreoMaster();

            if (indiceMuestreoMaster == -1) // Nose cargo ningun archivo todavia;
                return;

            for (int k = 0; k < Muestreos[indiceMuestreoMaster].getCantCanales(); k++)
            {
                coloresCanalMuestreoMaster.setColorCanalMuestreoMaster(Muestreos[indiceMuestreoMaster].getCanal(k).getID(), Muestreos[indiceMuestreoMaster].getCanal(k).getColorCanal());
            }
        }

        /// <summary>
        /// Works in the opposite direction: registry colors are applied to the master's channels,
        /// and channels with no registry color keep the color they have.
        /// </summary>
        public void actualizaColorMuestreoMaster()
        {
            int indiceMuestreoMaster = getIndiceMuestreoMaster();
            if (indiceMuestreoMaster == -1) return;

            for (int k = 0; k < Muestreos[indiceMuestreoMaster].getCantCanales(); k++)
            {
                string canalID = Muestreos[indiceMuestreoMaster].getCanal(k).getID();
                if (appConfig.CanalPropsRegistry.HasColor(canalID))
                    Muestreos[indiceMuestreoMaster].getCanal(k).setColorCanal(appConfig.CanalPropsRegistry.GetColor(canalID));
            }
        }

        /// <summary>
        /// A per-channel setting in the registry overrides the global decimal count, which is the
        /// fallback for every other channel.
        /// </summary>
        public int getDecimalesParaCanal(string canalID)
        {
            if (appConfig.CanalPropsRegistry.HasDecimales(canalID))
                return appConfig.CanalPropsRegistry.GetDecimales(canalID);
            return digitosDecimales;
        }

        public bool hasDecimalesCanal(string canalID)
        {
            return appConfig.CanalPropsRegistry.HasDecimales(canalID);
        }

        /// <summary>
        /// Searches the samplings in list order and returns the first channel with that ID, or null
        /// when none matches. When several samplings share an ID, the earliest sampling wins.
        /// </summary>
        public Canal getCanalPorID(string canalID)
        {
            for (int i = 0; i < getCantMuestreos(); i++)
            {
                Muestreo m = getMuestreo(i);
                for (int j = 0; j < m.getCantCanales(); j++)
                {
                    if (m.getCanal(j).getID() == canalID)
                        return m.getCanal(j);
                }
            }
            return null;
        }

        public void setDecimalesParaCanal(string canalID, int? decimales)
        {
            appConfig.CanalPropsRegistry.SetDecimales(canalID, decimales);
        }

        public int getColumnasListaCanales()
        {
            return appConfig.ColumnasListaCanales;
        }

        /// <summary>
        /// The new column flags are saved to the configuration immediately.
        /// </summary>
        public void setColumnasListaCanales(int flags)
        {
            appConfig.ColumnasListaCanales = flags;
            appConfig.Save();
        }

        /// <summary>
        /// Acts only when single-color mode is on and a master exists. It paints the master with
        /// palette color 0 and redraws.
        /// </summary>
        public void aplicaColorUnicoPrincipalSiActivo()
        {
            if (!appConfig.ColorUnicoPrincipal) return;
            int master = getIndiceMuestreoMaster();
            if (master == -1) return;
            Muestreos[master].setColorMuestreo(ColoresMuestreos[0].getColorMuestreo(), true);
            this.graficaPlot(true);
        }

        /// <summary>
        /// Flips single-color mode and saves it. Turning it on first copies the master's channel
        /// colors out, so they are on record before the master's color is replaced. Turning it off
        /// restores the channel colors from the registry.
        /// </summary>
        public void toggleColorUnicoPrincipal()
        {
            appConfig.ColorUnicoPrincipal = !appConfig.ColorUnicoPrincipal;
            appConfig.Save();

            if (appConfig.ColorUnicoPrincipal)
            {
                actualizaColoresFiltrosMuestreoMaster();

                int indiceMuestreoMaster = getIndiceMuestreoMaster();
                if (indiceMuestreoMaster != -1)
                {
                    Muestreos[indiceMuestreoMaster].setColorMuestreo(ColoresMuestreos[0].getColorMuestreo(), true);
                }
            }
            else
            {
                actualizaColorMuestreoMaster();
            }

            this.graficaPlot(true);
        }

        /// <summary>
        /// Decides single-color mode from the master. A multi-lap master (lap above 0) with more
        /// than one visible sampling turns it on, and a master with lap 0 turns it off. A multi-lap
        /// master with at most one visible sampling keeps the current setting. The change is not
        /// saved to the configuration here.
        /// </summary>
        public void autoToggleColorUnico()
        {
            int indiceMuestreoMaster = getIndiceMuestreoMaster();
            if (indiceMuestreoMaster == -1) return;

            bool esMultivuelta = Muestreos[indiceMuestreoMaster].getNroVuelta() > 0;

            if (esMultivuelta && cantMuestreosVisibles > 1)
                appConfig.ColorUnicoPrincipal = true;
            else if (!esMultivuelta)
                appConfig.ColorUnicoPrincipal = false;

            if (appConfig.ColorUnicoPrincipal)
                aplicaColorUnicoPrincipalSiActivo();
            else
                actualizaColorMuestreoMaster();
        }

        /// <summary>
        /// The color is looked up first in the registry, then on the master channel with the same
        /// ID, and falls back to red when neither has it.
        /// </summary>
        public System.Drawing.Color getColorParaCanal(string canalID)
        {
            if (appConfig.CanalPropsRegistry.HasColor(canalID))
                return appConfig.CanalPropsRegistry.GetColor(canalID);

            int master = getIndiceMuestreoMaster();
            if (master != -1)
            {
                for (int j = 0; j < Muestreos[master].getCantCanales(); j++)
                {
                    if (Muestreos[master].getCanal(j).getID() == canalID)
                        return Muestreos[master].getCanal(j).getColorCanal();
                }
            }
            return Color.Red;
        }

        /// <summary>
        /// The chosen color goes to the registry and to coloresCanalMuestreoMaster. The first
        /// master channel with that ID shows it, except in single-color mode, where that channel is
        /// painted palette color 0 while the chosen color stays on record. The project is then
        /// marked modified and redrawn.
        /// </summary>
        public void setColorParaCanal(string canalID, Color color)
        {
            appConfig.CanalPropsRegistry.SetColor(canalID, color);

            coloresCanalMuestreoMaster.setColorCanalMuestreoMaster(canalID, color);

            int master = getIndiceMuestreoMaster();
            if (master != -1)
            {
                for (int j = 0; j < Muestreos[master].getCantCanales(); j++)
                {
                    if (Muestreos[master].getCanal(j).getID() == canalID)
                    {
                        Muestreos[master].getCanal(j).setColorCanal(color);
                        if (appConfig.ColorUnicoPrincipal)
                            Muestreos[master].getCanal(j).setColorCanal(ColoresMuestreos[0].getColorMuestreo());
                        break;
                    }
                }
            }

            PRY_modificadoProyectoActual = true;
            this.graficaPlot(true);
        }

        // ***************PRINT PREVIEW
        public void ImprimeGrafico()
        {
            PrintDocument tmpdoc = new PrintDocument();
            tmpdoc.PrintPage += new PrintPageEventHandler(Tmpdoc_Print);
            ixlefenPrintPreviewDialog ixlefenPvw = new ixlefenPrintPreviewDialog();
            ixlefenPvw.UseAntiAlias = true;

            ixlefenPvw.Document = tmpdoc;
            ixlefenPvw.ShowDialog();
        }

        /// <summary>
        /// Composes one page. The table control is rendered into a bitmap of its size and its rows
        /// are added, then it is pasted over a copy of the plot image at the plot area's left edge,
        /// top 0. The composite is scaled into the page margins. HasMorePages is never set, so a
        /// single page is printed.
        /// </summary>
        void Tmpdoc_Print(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Bitmap bm2print = new Bitmap(getTablaMuestreosCargados().Width, getTablaMuestreosCargados().Height);
            getTablaMuestreosCargados().DrawToBitmap(bm2print, new Rectangle(0, 0, getTablaMuestreosCargados().Width, getTablaMuestreosCargados().Height));
            dibujaFilasTablaMuestreos(bm2print);
            // A new bitmap copy is drawn on, so the on-screen plot image is not changed.
            Bitmap fondo = new Bitmap(getImagen());
            Graphics g = Graphics.FromImage(fondo);
            // SourceCopy replaces the pixels under the table, alpha included, instead of blending
            // the table with the plot beneath it.
            g.CompositingMode = CompositingMode.SourceCopy;
            // libgdiplus copies the source over the whole bitmap, clearing it outside the table,
            // unless the copy is clipped to the table.
            g.SetClip(new Rectangle(getzonaGrafXizq(), 0, bm2print.Width, bm2print.Height));
            // draw one image over the other
            g.DrawImage(bm2print, getzonaGrafXizq(), 0);
            // draw the combined image to the print document
            e.Graphics.DrawImage(fondo, e.MarginBounds);
            // The graphics object and both bitmaps are disposed on each page because a new set is
            // created for every page.
            g.Dispose();
            fondo.Dispose();
            bm2print.Dispose();
        }

        /// <summary>
        /// Mono draws a ListView's rows in an inner control that DrawToBitmap leaves out, so the
        /// rows of the loaded-files table are drawn onto its bitmap here. Elsewhere there is no
        /// such control and nothing is drawn.
        /// </summary>
        public void dibujaFilasTablaMuestreos(Bitmap tabla)
        {
            Control filas = Herramientas.filasDeListView(getTablaMuestreosCargados());
            // With no inner row control, or one of zero size, nothing is drawn; a Bitmap of zero
            // width or height cannot be created.
            if (filas == null || filas.Width <= 0 || filas.Height <= 0)
                return;
            using (Bitmap bmFilas = new Bitmap(filas.Width, filas.Height))
            using (Graphics g = Graphics.FromImage(tabla))
            {
                filas.DrawToBitmap(bmFilas, new Rectangle(0, 0, filas.Width, filas.Height));
                // The rows are drawn at the inner control's offset so they land where they sit
                // inside the table.
                g.DrawImage(bmFilas, filas.Left, filas.Top);
            }
        }

        //-------------- SCROLL DESPLAZAR TIEMPOS / DISTANCIAS


        public bool getMostrarDesplazarTiemposDistancias()
        {
            return mostrarDesplazarTiemposDistancias;
        }

        public void setMostrarDesplazarTiemposDistancias(bool valor)
        {
            mostrarDesplazarTiemposDistancias = valor;
        }

        public void setDesplazandoArchivo1(bool valor)
        {
            desplazandoArchivo1 = valor;
        }

        public void setDesplazandoArchivo2(bool valor)
        {
            desplazandoArchivo2 = valor;
        }

        public bool getDesplazandoArchivo1()
        {
            return desplazandoArchivo1;
        }

        public bool getDesplazandoArchivo2()
        {
            return desplazandoArchivo2;
        }

        /// <summary>
        /// Resets the horizontal offset of the file chosen for shifting; -1 means no file is
        /// chosen, and nothing changes.
        /// </summary>
        public void ResetearPosArchivo1()
        {
            if (indiceArchivo1Desplazar != -1)
                Muestreos[indiceArchivo1Desplazar].setScrollX(0);
        }

        public void ResetearPosArchivo2()
        {
            if (indiceArchivo2Desplazar != -1)
                Muestreos[indiceArchivo2Desplazar].setScrollX(0);
        }

        /// <summary>
        /// Clears the horizontal offset of every sampling, whether or not it was chosen for
        /// shifting.
        /// </summary>
        public void ResetarPosTodos()
        {
            for (int i = 0; i < getCantMuestreos(); i++)
                Muestreos[i].setScrollX(0);
        }

        /// <summary>
        /// Reads the same flag as getDesplazandoArchivo1; the same holds for file 2.
        /// </summary>
        public bool getMoviendoArchivo1()
        {
            return desplazandoArchivo1;
        }

        public bool getMoviendoArchivo2()
        {
            return desplazandoArchivo2;
        }

        public Image getImagen()
        {
            return pantallaPlot.Image;
        }

        public Form getFormulario()
        {
            return formulario;
        }

        public ListView getTablaMuestreosCargados()
        {
            return muestreosCargados;
        }

        public int getzonaGrafXizq()
        {
            return zonaGraf_xIzq;
        }

        /// <summary>
        /// The current panel's report type picks the sheet: 1 gives the general summary and 2 the
        /// events by engine. Any other value builds nothing and leaves the sheet as it was.
        /// </summary>
        public void armaReporte()
        {
            if (Paneles[panelActual].getTipoReporte() == 1)
                armaResumenGeneralPorMotor();

            if (Paneles[panelActual].getTipoReporte() == 2)
                armaEventosPorMotor();
        }

        /// <summary>
        /// Builds the column list first, in this order: five fixed headers, the counter channel
        /// names, "Eventos", "% Scoring", then the scoring item names. Names are kept in first-seen
        /// order across samplings. Then one row is filled per sampling that has a result block, and
        /// cells left unfilled stay null.
        /// </summary>
        private void armaResumenGeneralPorMotor()
        {

            List<string> listaCanal = new List<string>();

            // Cabeceras
            listaCanal.Add("Archivo");
            listaCanal.Add("Motor");
            listaCanal.Add("Piloto");
            listaCanal.Add("N° Taldavo");
            listaCanal.Add("Tiempo de Prueba");

            for (int i = 0; i < getCantMuestreos(); i++)
            {
                if (Muestreos[i].getBloqueResultado() != null)
                {
                    if (Muestreos[i].getBloqueResultado().getTieneCampoCounter() == true)
                    {
                        for (int j = 0; j < Muestreos[i].getBloqueResultado().getCampoCounter().getNroContadores(); j++)
                        {
                            // Busco idCanal

                            string IDCANAL = Muestreos[i].getBloqueResultado().getCampoCounter().getContador(j).getIDCANAL();
                            string NAME_CANAL = Muestreos[i].getBloqueResultado().getNAME_CANALfromID_HARD(IDCANAL);

                            // A name that is already present, including a fixed header, is not
                            // added again, so each name gets a single column.
                            if (listaCanal.Exists(delegate (string element) { return element.CompareTo(NAME_CANAL) == 0; }) == false)
                            {
                                listaCanal.Add(NAME_CANAL);
                            }
                        }
                    }
                }
            }

            listaCanal.Add("Eventos");
            listaCanal.Add("% Scoring");

            for (int i = 0; i < getCantMuestreos(); i++)
            {
                if (Muestreos[i].getBloqueResultado() != null)
                {
                    if (Muestreos[i].getBloqueResultado().getTieneCampoScoring() == true)
                    {
                        for (int j = 0; j < Muestreos[i].getBloqueResultado().getCampoScoring().getNroReportes(); j++)
                        {
                            string IDCANAL = Muestreos[i].getBloqueResultado().getCampoScoring().getReporte(j).getIDCANAL();
                            string NAME_CANAL = Muestreos[i].getBloqueResultado().getNAME_CANALfromID_HARD(IDCANAL);
                            float resultado = Muestreos[i].getBloqueResultado().getCampoScoring().getReporte(j).getResultado();

                            int nroItems = Muestreos[i].getBloqueResultado().getCampoScoring().getReporte(j).getNroItems();

                            for (int k = 0; k < nroItems; k++)
                            {
                                // Busco idCanal
                                string CanalEvento = Muestreos[i].getBloqueResultado().getNombreCanalEvento(k);
                                // Item column names come from the result block's event channel at
                                // item position k, not from the report's own channel.
                                string NAME_CANAL_CABECERA = Muestreos[i].getBloqueResultado().getNAME_CANALfromID_HARD(CanalEvento);

                                if (listaCanal.Exists(delegate (string element) { return element.CompareTo(NAME_CANAL_CABECERA) == 0; }) == false)
                                {
                                    listaCanal.Add(NAME_CANAL_CABECERA);
                                }
                            }
                        }
                    }
                }
            }

            // Cantidad de Datos
            int cantDatos = 0;

            // The row count uses the same result-block test as the filling loop, so the grid has
            // exactly one row per filled sampling.
            for (int i = 0; i < getCantMuestreos(); i++)
            {
                if (Muestreos[i].getBloqueResultado() != null)
                    cantDatos++;
            }

            int cantColumnas = listaCanal.Count();
            string[,] datos = new string[cantDatos, cantColumnas]; // inicializa todo en null

            // Carga Datos
            int n = 0;

            for (int i = 0; i < getCantMuestreos(); i++)
            {
                if (Muestreos[i].getBloqueResultado() != null)
                {
                    // Only the file name is shown, not the full recording path.
                    datos[n, 0] = System.IO.Path.GetFileName(Muestreos[i].getArchivoPla());
                    datos[n, 1] = Muestreos[i].getMotor();
                    datos[n, 2] = Muestreos[i].getPiloto();
                    datos[n, 3] = Muestreos[i].getNroSerie();

                    string canalTiempoDuracion = Muestreos[i].getBloqueResultado().getCANAL_IN_Calendario();
                    double tiempoDuracion = Muestreos[i].getBloqueResultado().getVALUE_IN_Calendario();

                    // determinar fecha/ hora inicio segun rango:
                    System.UInt32 tiempoInicio = 0;

                    for (int k = 0; k < Muestreos[i].getBloqueResultado().getCantCalendarios(); k++)
                    {
                        DateTime fecha = Muestreos[i].getBloqueResultado().getCalendario(k).getDATE();
                        string timeX = Muestreos[i].getBloqueResultado().getCalendario(k).getTIME_X().ToString();
                        int valor_x = Muestreos[i].getBloqueResultado().getCalendario(k).getVALUE_X();

                        if ((fecha >= getFechaDesdeReportes()) && (fecha <= getFechaHastaReportes()))
                        {
                            if (valor_x == (int)METODOS_ENUM.tCH_START_TEST)
                            {
                                tiempoInicio = Muestreos[i].getBloqueResultado().getCampoDate().getFecha(valor_x).getTIME_USE();
                            }
                        }
                    }

                    datos[n, 4] = tiempoInicio.ToString();

                    // Contadores
                    if (Muestreos[i].getBloqueResultado().getTieneCampoCounter() == true)
                    {
                        for (int j = 0; j < Muestreos[i].getBloqueResultado().getCampoCounter().getNroContadores(); j++)
                        {
                            // Busco idCanal

                            string IDCANAL = Muestreos[i].getBloqueResultado().getCampoCounter().getContador(j).getIDCANAL();
                            Herramientas h = new Herramientas();
                            // Counter times are turned from milliseconds into text and placed in
                            // the column named after their channel; a name with no column is
                            // skipped.
                            string tiempo = h.milisegs_a_tiempo(Muestreos[i].getBloqueResultado().getCampoCounter().getContador(j).getTIME());

                            string NAME_CANAL = Muestreos[i].getBloqueResultado().getNAME_CANALfromID_HARD(IDCANAL);
                            
                            int index = listaCanal.IndexOf(NAME_CANAL);

                            if (index != -1)
                                datos[n, index] = tiempo;
                        }
                    }

                    // Alarm names with a non-zero status, and a channel other than E11, are joined
                    // with a newline after each, so two alarms give a cell ending in a newline.
                    // With no such alarms the cell holds an empty string.
                    string canales = "";

                    for (int j = 0; j < Muestreos[i].getBloqueResultado().getCampoAlarmas().getNroAlarmas(); j++)
                    {
                        if ((Muestreos[i].getBloqueResultado().getCampoAlarmas().getAlarma(j).getSTATUS() != 0 && Muestreos[i].getBloqueResultado().getCampoAlarmas().getAlarma(j).getIDCANAL() != "E11"))
                        {
                            string IDCANAL = Muestreos[i].getBloqueResultado().getCampoAlarmas().getAlarma(j).getIDCANAL();
                            string NAME_CANAL = Muestreos[i].getBloqueResultado().getNAME_CANALfromID_HARD(IDCANAL);

                            // agrego un renglon a la celda String eventos.
                            canales = canales + NAME_CANAL + "\n";
                        }
                    }

                    int indexEventos = listaCanal.IndexOf("Eventos");


                    if (indexEventos != -1)
                        datos[n, indexEventos] = canales;


                    // Scoring
                    if (Muestreos[i].getBloqueResultado().getTieneCampoScoring() == true)
                    {
                        for (int j = 0; j < Muestreos[i].getBloqueResultado().getCampoScoring().getNroReportes(); j++)
                        {
                            string IDCANAL = Muestreos[i].getBloqueResultado().getCampoScoring().getReporte(j).getIDCANAL();
                            string NAME_CANAL = Muestreos[i].getBloqueResultado().getNAME_CANALfromID_HARD(IDCANAL);
                            float resultado = Muestreos[i].getBloqueResultado().getCampoScoring().getReporte(j).getResultado();

                            // With several scoring reports, each one overwrites "% Scoring", so
                            // the last report's result is what the row shows.
                            int index = listaCanal.IndexOf("% Scoring");

                            if (index != -1)
                                datos[n, index] = resultado.ToString() + " %";

                            int nroItems = Muestreos[i].getBloqueResultado().getCampoScoring().getReporte(j).getNroItems();

                            for (int k = 0; k < nroItems; k++)
                            {
                                // Busco idCanal

                                string CanalEvento = Muestreos[i].getBloqueResultado().getNombreCanalEvento(k);
                                string NAME_CANAL_CABECERA = Muestreos[i].getBloqueResultado().getNAME_CANALfromID_HARD(CanalEvento);

                                // Completa columna
                                float valorItem = (float)Muestreos[i].getBloqueResultado().getCampoScoring().getReporte(j).getValor(k);
                                int indexItem = listaCanal.IndexOf(NAME_CANAL_CABECERA);

                                if (indexItem != -1)
                                    datos[n, indexItem] = valorItem.ToString();
                            }
                        }
                    }

                    // The row index advances only for samplings with a result block, which keeps
                    // the rows contiguous in the grid.
                    n++;
                }
            }

            // ARMA ReportePanel

            preparaReportePanel(listaCanal);

            // Each row's first cell is the item text, and the other cells are sub-items. At each
            // step the color goes to column col-1, the one added a step earlier. So columns 0–3
            // are green, 4 blue-grey, 5–6 light cyan, 7 white on red, and 8 onward orange. The
            // last cell is made orange again on every pass.
            for (int row = 0; row < cantDatos; row++)
            {
                ListViewItem item = new ListViewItem();
                item.Text = datos[row, 0];
                item.BackColor = System.Drawing.Color.FromArgb(255, 234, 242, 221);
                item.UseItemStyleForSubItems = false;

                for (int col = 1; col < listaCanal.Count(); col++)
                {
                    item.SubItems.Add(datos[row, col]);

                    if (col <= 4)
                        item.SubItems[col - 1].BackColor = System.Drawing.Color.FromArgb(255, 234, 242, 221);

                    if (col == 5)
                        item.SubItems[col - 1].BackColor = System.Drawing.Color.FromArgb(255, 222, 226, 238);

                    if ((col > 5) && (col < 8))
                        item.SubItems[col - 1].BackColor = System.Drawing.Color.FromArgb(255, 222, 255, 255);

                    if (col == 8)
                    {
                        item.SubItems[col - 1].ForeColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
                        item.SubItems[col - 1].BackColor = System.Drawing.Color.FromArgb(255, 254, 0, 2);
                    }

                    if (col > 8)
                        item.SubItems[col - 1].BackColor = System.Drawing.Color.FromArgb(255, 253, 212, 182);

                    //Ultima columna siempre naranja:
                    item.SubItems[item.SubItems.Count-1].BackColor = System.Drawing.Color.FromArgb(255, 253, 212, 182);
                }

                reportePanel.Items.Add(item);
            }

            reportePanel.AllowColumnReorder = true;
            reportePanel.FullRowSelect = true;
            reportePanel.MultiSelect = false;
            //============= autocompleta ancho de columnas:

            reportePanel.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.HeaderSize);
            reportePanel.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.HeaderSize);
            reportePanel.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
            reportePanel.AutoResizeColumn(3, ColumnHeaderAutoResizeStyle.HeaderSize);
            reportePanel.AutoResizeColumn(4, ColumnHeaderAutoResizeStyle.ColumnContent);
            reportePanel.AutoResizeColumn(5, ColumnHeaderAutoResizeStyle.ColumnContent);
            reportePanel.AutoResizeColumn(6, ColumnHeaderAutoResizeStyle.ColumnContent);

            if (reportePanel.Columns.Count > 7)
            {
                reportePanel.AutoResizeColumn(7, ColumnHeaderAutoResizeStyle.ColumnContent);

                for (int i = 8; i < reportePanel.Columns.Count; i++)
                    reportePanel.AutoResizeColumn(i, ColumnHeaderAutoResizeStyle.HeaderSize);
            }

        }

        /// <summary>
        /// Header cells are painted yellow with the default text and a 2-pixel black border, in
        /// line with the grid look of the item and sub-item handlers.
        /// </summary>
        void reportePanel_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.Yellow, e.Bounds);
            e.DrawText(); // we'll use the standard text        
            using (Pen borde = new Pen(System.Drawing.Color.Black, 2))
            {
                e.Graphics.DrawRectangle(borde, e.Bounds);
            }

        }

        /// <summary>
        /// Paints the whole row's background and text, then its border; the cells are painted again
        /// by the sub-item handler.
        /// </summary>
        void reportePanel_DrawItem(object sender, System.Windows.Forms.DrawListViewItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawText();
            using (Pen borde = new Pen(System.Drawing.Color.Black, 2))
            {
                e.Graphics.DrawRectangle(borde, e.Bounds);
            }
        }

        // Pintura individual de subitems
        void reportePanel_DrawSubItem(object sender, System.Windows.Forms.DrawListViewSubItemEventArgs e)
        {
            e.DrawBackground();

            // Selected rows get the highlight fill and highlight text over the per-cell
            // background, so the selection shows despite the custom cell colors.
            if ((e.ItemState & ListViewItemStates.Selected) > 0)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                e.Graphics.DrawString(e.SubItem.Text, reportePanel.Font, SystemBrushes.HighlightText, e.Bounds);
            }
            else
            {
                e.Graphics.DrawString(e.SubItem.Text, reportePanel.Font, SystemBrushes.ControlText, e.Bounds);
            }

            using (Pen borde = new Pen(System.Drawing.Color.Black, 2))
            {
                e.Graphics.DrawRectangle(borde, e.Bounds);
            }
        }

        void reportePanel_MouseUp(object sender, MouseEventArgs e)
        {
            // The hit test uses x = 5, inside the first column, so a click anywhere along a row
            // finds that row and selects it.
            ListViewItem item = reportePanel.GetItemAt(5, e.Y);

            if (item != null)
            {
                // if this is selected, ensure it's drawn
                //  accordingly.
                item.Selected = true;
                item.Focused = true;
            }
        }

        /// <summary>
        /// Repaints a row once when the pointer first enters it. Invalidate raises the Invalidated
        /// handler, which clears every tag, so the tag must be set after the call. It then stops
        /// repeated repaints until the next invalidation.
        /// </summary>
        void reportePanel_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem item = reportePanel.GetItemAt(e.X, e.Y);

            if (item != null)
            {

                if (item.Tag == null)
                {
                    reportePanel.Invalidate(item.Bounds);

                    item.Tag = "tagged";
                }
            }
        }

        void reportePanel_Invalidated(object sender, InvalidateEventArgs e)
        {


            foreach (ListViewItem item in reportePanel.Items)
            {
                if (item == null) return;
                item.Tag = null;
            }
        }

        /// <summary>
        /// A width change repaints the whole list so the owner-drawn text and borders follow the
        /// new column sizes.
        /// </summary>
        void reportePanel_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            reportePanel.Invalidate();
        }

        /// <summary>
        /// Empties the report sheet and gives it the style and the columns both reports share.
        /// </summary>
        private void preparaReportePanel(List<string> listaCanal)
        {
            reportePanel.View = System.Windows.Forms.View.Details;
            reportePanel.GridLines = true;

            reportePanel.OwnerDraw = true;
            // The handlers are attached once, where reportePanel is created.

            reportePanel.Clear();
            reportePanel.Font = new Font("Tahoma", 8, FontStyle.Bold);
            reportePanel.HeaderStyle = ColumnHeaderStyle.Clickable;

            for (int col = 0; col < listaCanal.Count(); col++)
            {
                reportePanel.Columns.Add(listaCanal[col]);
            }
        }

        /// <summary>
        /// One row per event, grouped by engine in the order the engines are first seen. The events
        /// are the alarms the general summary counts: status not 0 and channel not E11.
        /// </summary>
        private void armaEventosPorMotor()
        {
            // Engines are listed in first-seen order among samplings with a result block. For each
            // engine, every sampling is scanned again and one row is added per qualifying alarm.
            // An engine whose samplings have no such alarm gives no rows, and the event cell is
            // white on red.
            List<string> listaCanal = new List<string>();

            // Cabeceras
            listaCanal.Add("Motor");
            listaCanal.Add("Archivo");
            listaCanal.Add("Piloto");
            listaCanal.Add("Evento");

            List<string> motores = new List<string>();

            for (int i = 0; i < getCantMuestreos(); i++)
            {
                if ((Muestreos[i].getBloqueResultado() != null) && (motores.Contains(Muestreos[i].getMotor()) == false))
                    motores.Add(Muestreos[i].getMotor());
            }

            // ARMA ReportePanel

            preparaReportePanel(listaCanal);

            for (int m = 0; m < motores.Count(); m++)
            {
                for (int i = 0; i < getCantMuestreos(); i++)
                {
                    if ((Muestreos[i].getBloqueResultado() == null) || (Muestreos[i].getMotor() != motores[m]))
                        continue;

                    for (int j = 0; j < Muestreos[i].getBloqueResultado().getCampoAlarmas().getNroAlarmas(); j++)
                    {
                        if ((Muestreos[i].getBloqueResultado().getCampoAlarmas().getAlarma(j).getSTATUS() != 0 && Muestreos[i].getBloqueResultado().getCampoAlarmas().getAlarma(j).getIDCANAL() != "E11"))
                        {
                            string IDCANAL = Muestreos[i].getBloqueResultado().getCampoAlarmas().getAlarma(j).getIDCANAL();
                            string NAME_CANAL = Muestreos[i].getBloqueResultado().getNAME_CANALfromID_HARD(IDCANAL);

                            ListViewItem item = new ListViewItem();
                            item.Text = motores[m];
                            item.BackColor = System.Drawing.Color.FromArgb(255, 234, 242, 221);
                            item.UseItemStyleForSubItems = false;

                            item.SubItems.Add(System.IO.Path.GetFileName(Muestreos[i].getArchivoPla()));
                            item.SubItems.Add(Muestreos[i].getPiloto());
                            item.SubItems.Add(NAME_CANAL);

                            item.SubItems[1].BackColor = System.Drawing.Color.FromArgb(255, 234, 242, 221);
                            item.SubItems[2].BackColor = System.Drawing.Color.FromArgb(255, 234, 242, 221);
                            item.SubItems[3].ForeColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
                            item.SubItems[3].BackColor = System.Drawing.Color.FromArgb(255, 254, 0, 2);

                            reportePanel.Items.Add(item);
                        }
                    }
                }
            }

            reportePanel.AllowColumnReorder = true;
            reportePanel.FullRowSelect = true;
            reportePanel.MultiSelect = false;
            //============= autocompleta ancho de columnas:

            for (int col = 0; col < reportePanel.Columns.Count; col++)
                reportePanel.AutoResizeColumn(col, ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        /// <summary>
        /// The report date range is compared inclusively at both ends when the summary picks the
        /// test start time.
        /// </summary>
        public void setFechaDesdeReportes(DateTime f)
        {
            fechaDesdeReportes = f;
        }

        public void setFechaHastaReportes(DateTime f)
        {
            fechaHastaReportes = f;
        }

        public DateTime getFechaDesdeReportes()
        {
            return fechaDesdeReportes;
        }

        public DateTime getFechaHastaReportes()
        {
            return fechaHastaReportes;
        }

    } // ixlefenPlot

} // CSampler_Pro
