/*
 * Rebuilds the plot's project state from a binary project file in one of four layouts, one loader
 * method per layout. Each loader first resets the project with nuevoProyecto and then reads fields
 * with a BinaryReader in the exact order they were written. Recordings are reopened by path
 * through agregaMuestreo. If any path fails, Muestreos is cleared and every per-recording and
 * per-channel value is still read but not applied, so panels, groups, filters and view settings
 * are still restored. After the panels are rebuilt, each loader checks the saved visible window
 * against the total length, refreshes the views, redraws the plot, and records the file's path and
 * name in the window title. Each newer layout builds on the one before: V101 adds marks per group,
 * V102 adds scroll values and a shift block, and V103 adds delta-T flags per panel.
 */
namespace CSampler_Pro
{
    partial class ixlefenPlot
    {
        /// <summary>
        /// Loads the oldest layout: recording paths, per-recording and per-channel settings, axis
        /// and display flags, the visible window, and panels whose groups carry scale settings and
        /// filter names but no marks. Any exception while reading is shown in a message box, and
        /// the project path and title are then not set to this file.
        /// </summary>
        public void cargaProyectoV100(string pathArchivo)
        {
            // The project is reset before anything is read, so every value below is applied to an
            // empty state. A read that fails midway leaves that reset state plus whatever was
            // applied before the exception.
            nuevoProyecto();
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // The file is opened read-only with FileShare.Read, so other readers may hold it
                // open at the same time. A missing or locked file throws here and ends in the
                // catch block.
                System.IO.FileStream fs = new System.IO.FileStream(pathArchivo,
                            System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                // Every field below must be read in the order it was written. A skipped or extra
                // read shifts all later values and usually ends in a nonsense count or an
                // end-of-stream exception.
                System.IO.BinaryReader sr = new System.IO.BinaryReader(fs);

                // The leading single-precision value is consumed so that the next read starts at
                // the recording count.
                float version = sr.ReadSingle();

                // This count is followed by one length-prefixed string per recording, in the form
                // BinaryReader.ReadString expects.
                int cantMuestreos = sr.ReadInt32();//cantidad muestreos

                // This flag stays true only if agregaMuestreo reports success for every path. A
                // single failure switches the whole load to interface-only mode.
                bool todosCargados = true;
                string rutaArchivo;
                for (int i = 0; i < cantMuestreos; i++)
                {
                    rutaArchivo = sr.ReadString();
                    // The loop keeps going after a failure so that every path string is consumed
                    // and the stream stays aligned for the sections after it.
                    if (!agregaMuestreo(rutaArchivo))
                        todosCargados = false;
                }

                // Clearing Muestreos also discards the recordings that did load, so none of them
                // receives the per-recording settings below.
                if (!todosCargados)
                {
                    System.Windows.Forms.MessageBox.Show("Algun archivo del proyecto no puede cargarse porque ya no existe o fue movido, se cargará SOLO LA INTERFACE PERSONALIZADA del proyecto...");
                    Muestreos.Clear();
                }

                int cantMuestreos2 = sr.ReadInt32();//cantidad muestreos2

                int visible, ordenCarga, colorM;
                for (int i = 0; i < cantMuestreos2; i++)
                {
                    visible = sr.ReadInt32();
                    // Only a 1 makes the recording visible. Any other value leaves the recording's
                    // visibility as agregaMuestreo left it.
                    if (todosCargados && visible == 1)
                        setVisibleMuestreo(i, true);
                    ordenCarga = sr.ReadInt32();
                    if (todosCargados)
                        Muestreos[i].setOrdenCarga(ordenCarga);
                    colorM = sr.ReadInt32();
                    // Color.FromArgb unpacks the stored 32-bit ARGB value; for example, 0xFF00FF00
                    // gives opaque green.
                    if (todosCargados)
                        Muestreos[i].setColorMuestreo(System.Drawing.Color.FromArgb(colorM), true);
                }

                int cantCh, visibleCh, resEnYpixels, interpolacion, tieneMuestrasOriginales;
                // Channel settings come as a second pass after all recording records, not
                // interleaved with them. Each recording's block starts with its own channel count.
                for (int i = 0; i < cantMuestreos2; i++)
                {
                    cantCh = sr.ReadInt32();

                    for (int j = 0; j < cantCh; j++)
                    {
                        // Each channel record is four 32-bit integers in this order: visibility,
                        // resEnYpixels, interpolation and the original-samples flag.
                        visibleCh = sr.ReadInt32();
                        // getCanal(j) relies on each loaded recording having at least cantCh
                        // channels whenever all recordings loaded.
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setVisibleCanal(visibleCh == 1);
                        resEnYpixels = sr.ReadInt32();

                        interpolacion = sr.ReadInt32();
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setInterpolacion(interpolacion);

                        tieneMuestrasOriginales = sr.ReadInt32();
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setMostrarMuestrasOriginales(tieneMuestrasOriginales == 1);
                    }
                }

                // The stored decimal-digit count is assigned as read, with no range check.
                int cantDigitosDecimales = sr.ReadInt32();
                digitosDecimales = cantDigitosDecimales;

                // A 0 selects the time axis; every other value, not just 1, selects the distance
                // axis.
                int modoPlot = sr.ReadInt32();
                if (modoPlot == 0)
                    modoEjeX = EJE_X_MODOTIEMPO;
                else
                    modoEjeX = EJE_X_MODODISTANCIA;

                // Only an exact 1 turns on the maximum, minimum and mean markers; any other stored
                // value turns them off.
                int markMaxMinMed = sr.ReadInt32();
                if (markMaxMinMed == 1)
                    mostrarMaximoMinimoMedia = true;
                else
                    mostrarMaximoMinimoMedia = false;

                // Same rule as above: only a 1 shows the circuit.
                int mostrarC = sr.ReadInt32();
                if (mostrarC == 1)
                    mostrarCircuito = true;
                else
                    mostrarCircuito = false;

                // Left edge, right edge and total length of the X axis, in the units of the
                // selected axis mode. These are checked again after the panels are built.
                tiempoDistanciaIzqPantalla = sr.ReadSingle();
                tiempoDistanciaDerPantalla = sr.ReadSingle();
                tiempoDistanciaTotal = sr.ReadSingle();

                int cantPaneles = sr.ReadInt32();

                // Panels are rebuilt from scratch, so after Add the new panel sits at index i and
                // Paneles[i] refers to p.
                Paneles.Clear();
                float porcentaje;
                string nombPanel = "";
                int cantGrupos;
                for (int i = 0; i < cantPaneles; i++)
                {
                    // Each panel record is its name, its group count, then one settings block per
                    // group.
                    Panel p = new Panel(this);
                    nombPanel = sr.ReadString();
                    p.setNombre(nombPanel);

                    cantGrupos = sr.ReadInt32();

                    Paneles.Add(p);
                    // All groups are created first at the full plot height, zonaGraf_yInf -
                    // zonaGraf_ySup + 1; for example, ySup 40 and yInf 439 give 400 pixels. The
                    // second loop then addresses them by index and applies their stored
                    // proportions.
                    for (int j = 0; j < cantGrupos; j++)
                    {
                        Paneles[i].agregaGrupo(zonaGraf_ySup, zonaGraf_yInf - zonaGraf_ySup + 1);
                    }

                    for (int j = 0; j < cantGrupos; j++)
                    {
                        // Each group block holds an auto-scale flag where only 1 means on, then
                        // five single-precision values (top margin, bottom margin, height share,
                        // maximum, minimum), then its filter list.
                        int iEscalaAutomatica = sr.ReadInt32();

                        if (iEscalaAutomatica == 1)
                            Paneles[i].getGrupoRenderable(j).setEscalaAutomatica(true);
                        else
                            Paneles[i].getGrupoRenderable(j).setEscalaAutomatica(false);

                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcMargenSup(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcMargenInf(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcAltoGrupo(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setMaximoGrupo(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setMinimoGrupo(porcentaje);

                        //filtros de este grupo

                        int cantFiltros;
                        string filtro;
                        // The filter count is followed by that many length-prefixed filter names.
                        cantFiltros = sr.ReadInt32();

                        for (int k = 0; k < cantFiltros; k++)
                        {
                            filtro = sr.ReadString();

                            // Only the text before the first '(' is kept, so "Temp (C)" becomes
                            // "Temp " with its trailing space. A name without a parenthesis passes
                            // through unchanged.
                            filtro = filtro.Split('(')[0];//saco informacion entre parentesis

                            Paneles[i].getGrupoRenderable(j).agregaFiltro(filtro);
                        }
                    }
                }

                // Copies of the saved window are taken before ajustaTiempoDistanciaTotal runs, so
                // they can be put back if they fit the total that call leaves.
                float izqAux, derAux;
                izqAux = tiempoDistanciaIzqPantalla;
                derAux = tiempoDistanciaDerPantalla;

                ajustaTiempoDistanciaTotal();
                // The saved window is kept only if its right edge is positive, no greater than the
                // new total and to the right of the left edge. For example, left 10 and right 60
                // with a total of 120 is kept, while a total of 45 resets the view to 0 through
                // 45.
                if (derAux > 0 && derAux <= tiempoDistanciaTotal && izqAux < derAux)
                {
                    tiempoDistanciaIzqPantalla = izqAux;// permitieron escala
                    tiempoDistanciaDerPantalla = derAux;// permitieron escala
                }
                else
                {
                    tiempoDistanciaIzqPantalla = 0;
                    tiempoDistanciaDerPantalla = tiempoDistanciaTotal;
                }

                // A right edge of 0 would mean there is no data; ajustaTiempoDistanciaTotal falls
                // back to one minute or one metre, so this return, which would also skip the
                // bookkeeping after the try block, is not taken.
                if (tiempoDistanciaDerPantalla == 0)
                {
                    sr.Close();
                    fs.Close();
                    return;//nos aseguramos que haya datos en Muestreos
                }

                // Zooms are cleared first, then the channel list, the loaded recordings and the
                // master colors are refreshed. graficaPlot(true) comes last so that it draws with
                // everything set above.
                clearZooms();
                actualizaCanalesVisualizadosSegunFiltros();
                muestraMuestreosCargados();
                actualizaColoresFiltrosMuestreoMaster();
                graficaPlot(true);

                // The reader and stream are closed on this path and on the early return above.
                sr.Close();
                fs.Close();
            }
            catch (System.Exception ex)
            {
                // The normal cursor is restored and the full exception text is shown. The method
                // then returns before the bookkeeping below, so the path, file name and title are
                // not set to this file.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                System.Windows.Forms.MessageBox.Show("Error al Leer Archivo: " + ex.ToString());
                return;
            }

            // This is reached only after a successful read.
            PRY_modificadoProyectoActual = false;
            // On success the project is marked unmodified and the full path and bare file name are
            // stored. For a path ending in ensayo.prj, the window title becomes "ensayo.prj: "
            // followed by tituloFormMain.
            PRY_pathCompletoArchivoProyectoActual = pathArchivo;
            PRY_nombreArchivoProyectoActual = System.IO.Path.GetFileName(pathArchivo);
            formulario.Text = PRY_nombreArchivoProyectoActual + ": " + tituloFormMain;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        /// <summary>
        /// Reads the cargaProyectoV100 layout plus, after each group's filter list, a list of
        /// marks, each made of a single-precision position and a packed ARGB color. Failure
        /// handling, the window check and the final redraw work as in the older loader.
        /// </summary>
        public void cargaProyectoV101(string pathArchivo)
        {
            nuevoProyecto();
            try
            {
                // The wait cursor is set before the file is opened and is reset to the default
                // only in the catch block.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                System.IO.FileStream fs = new System.IO.FileStream(pathArchivo,
                          System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                System.IO.BinaryReader sr = new System.IO.BinaryReader(fs);

                float version = sr.ReadSingle();

                // The paths come first, one length-prefixed string per recording, before any
                // settings.
                int cantMuestreos = sr.ReadInt32();//cantidad muestreos

                bool todosCargados = true;
                string rutaArchivo;
                for (int i = 0; i < cantMuestreos; i++)
                {
                    rutaArchivo = sr.ReadString();
                    if (!agregaMuestreo(rutaArchivo))
                        todosCargados = false;
                }

                if (!todosCargados)
                {
                    // After this message only the interface part of the file is applied, because
                    // Muestreos is emptied.
                    System.Windows.Forms.MessageBox.Show("Algun archivo del proyecto no puede cargarse porque ya no existe o fue movido, se cargará SOLO LA INTERFACE PERSONALIZADA del proyecto...");
                    Muestreos.Clear();
                }

                int cantMuestreos2 = sr.ReadInt32();//cantidad muestreos2

                int visible, ordenCarga, colorM;
                for (int i = 0; i < cantMuestreos2; i++)
                {
                    // The same three-integer record per recording as in the oldest layout. The
                    // values are read but discarded when any path failed.
                    visible = sr.ReadInt32();
                    if (todosCargados && visible == 1)
                        setVisibleMuestreo(i, true);
                    ordenCarga = sr.ReadInt32();
                    if (todosCargados)
                        Muestreos[i].setOrdenCarga(ordenCarga);
                    colorM = sr.ReadInt32();
                    if (todosCargados)
                        Muestreos[i].setColorMuestreo(System.Drawing.Color.FromArgb(colorM), true);
                }
                int cantCh, visibleCh, tieneMuestrasOriginales, interpolacion;
                for (int i = 0; i < cantMuestreos2; i++)
                {
                    // Each channel record is still four integers wide; the second one is read only
                    // to move past it.
                    cantCh = sr.ReadInt32();

                    for (int j = 0; j < cantCh; j++)
                    {
                        visibleCh = sr.ReadInt32();
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setVisibleCanal(visibleCh == 1);
                        //ignoro resEnYPixels
                        int ignoroResEnYPixels = sr.ReadInt32();

                        // Interpolation is passed on as a raw integer, and its meaning is left to
                        // setInterpolacion.
                        interpolacion = sr.ReadInt32();
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setInterpolacion(interpolacion);

                        tieneMuestrasOriginales = sr.ReadInt32();
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setMostrarMuestrasOriginales(tieneMuestrasOriginales == 1);
                    }
                }
                int cantDigitosDecimales = sr.ReadInt32();
                digitosDecimales = cantDigitosDecimales;

                // A 0 gives the time axis; anything else gives the distance axis.
                int modoPlot = sr.ReadInt32();
                if (modoPlot == 0)
                    modoEjeX = EJE_X_MODOTIEMPO;
                else
                    modoEjeX = EJE_X_MODODISTANCIA;

                int markMaxMinMed = sr.ReadInt32();
                if (markMaxMinMed == 1)
                    mostrarMaximoMinimoMedia = true;
                else
                    mostrarMaximoMinimoMedia = false;

                int mostrarC = sr.ReadInt32();
                if (mostrarC == 1)
                    mostrarCircuito = true;
                else
                    mostrarCircuito = false;

                // The three window values are overwritten after ajustaTiempoDistanciaTotal if they
                // do not fit the total.
                tiempoDistanciaIzqPantalla = sr.ReadSingle();
                tiempoDistanciaDerPantalla = sr.ReadSingle();
                tiempoDistanciaTotal = sr.ReadSingle();

                int cantPaneles = sr.ReadInt32();

                // Panels are cleared and added in file order, so Paneles[i] is the panel just
                // created.
                Paneles.Clear();
                float porcentaje;
                string nombPanel = "";
                int cantGrupos;
                for (int i = 0; i < cantPaneles; i++)
                {
                    Panel p = new Panel(this);
                    nombPanel = sr.ReadString();
                    p.setNombre(nombPanel);

                    cantGrupos = sr.ReadInt32();

                    Paneles.Add(p);
                    for (int j = 0; j < cantGrupos; j++)
                    {
                        // Groups get the full plot height here; their stored margins and height
                        // share are applied in the next loop.
                        Paneles[i].agregaGrupo(zonaGraf_ySup, zonaGraf_yInf - zonaGraf_ySup + 1);
                    }

                    for (int j = 0; j < cantGrupos; j++)
                    {
                        int iEscalaAutomatica = sr.ReadInt32();

                        if (iEscalaAutomatica == 1)
                            Paneles[i].getGrupoRenderable(j).setEscalaAutomatica(true);
                        else
                            Paneles[i].getGrupoRenderable(j).setEscalaAutomatica(false);

                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcMargenSup(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcMargenInf(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcAltoGrupo(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setMaximoGrupo(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setMinimoGrupo(porcentaje);

                        //filtros de este grupo

                        int cantFiltros;
                        string filtro;
                        cantFiltros = sr.ReadInt32();

                        for (int k = 0; k < cantFiltros; k++)
                        {
                            filtro = sr.ReadString();

                            // The name is cut at the first '(' as in the oldest layout, and the
                            // space before the parenthesis is kept in this layout.
                            filtro = filtro.Split('(')[0];

                            Paneles[i].getGrupoRenderable(j).agregaFiltro(filtro);
                        }
                        //marcas de este grupo

                        int cantMarcas;
                        float marcaTiempo;
                        int marcaColor;

                        // Marks follow the filters inside each group block: cantMarcas pairs, each
                        // a single-precision position and a 32-bit color.
                        cantMarcas = sr.ReadInt32();

                        for (int k = 0; k < cantMarcas; k++)
                        {
                            marcaTiempo = sr.ReadSingle();
                            marcaColor = sr.ReadInt32();
                            // For example, a stored position 12.5 with color 0xFFFF0000 is added
                            // as a mark at 12.5 in opaque red.
                            Paneles[i].getGrupoRenderable(j).agregaMarca(marcaTiempo, System.Drawing.Color.FromArgb(marcaColor));
                        }
                    }
                }

                float izqAux, derAux;
                izqAux = tiempoDistanciaIzqPantalla;
                derAux = tiempoDistanciaDerPantalla;

                // The saved window, copied just above, is compared against the total this call
                // leaves.
                ajustaTiempoDistanciaTotal();
                // If the saved window fails any of the three checks, the view is reset to the
                // whole length from 0 to the total.
                if (derAux > 0 && derAux <= tiempoDistanciaTotal && izqAux < derAux)
                {
                    tiempoDistanciaIzqPantalla = izqAux;// permitieron escala
                    tiempoDistanciaDerPantalla = derAux;// permitieron escala
                }
                else
                {
                    tiempoDistanciaIzqPantalla = 0;
                    tiempoDistanciaDerPantalla = tiempoDistanciaTotal;
                }
                if (tiempoDistanciaDerPantalla == 0)
                {
                    sr.Close();
                    fs.Close();
                    return;//nos aseguramos que haya datos en Muestreos
                }

                // The refresh order matches cargaProyectoV100, and the plot is drawn last.
                clearZooms();
                actualizaCanalesVisualizadosSegunFiltros();
                muestraMuestreosCargados();
                actualizaColoresFiltrosMuestreoMaster();
                graficaPlot(true);
                sr.Close();
                fs.Close();
            }
            catch (System.Exception ex)
            {
                // Read errors of any kind, including a count that runs past the end of the file,
                // are shown here with their full text.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                System.Windows.Forms.MessageBox.Show("Error al Leer Archivo: " + ex.ToString());
                return;
            }

            PRY_modificadoProyectoActual = false;
            PRY_pathCompletoArchivoProyectoActual = pathArchivo;
            // The title is built from the file name only, without its folder.
            PRY_nombreArchivoProyectoActual = System.IO.Path.GetFileName(pathArchivo);
            formulario.Text = PRY_nombreArchivoProyectoActual + ": " + tituloFormMain;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        /// <summary>
        /// Reads the cargaProyectoV101 layout with three additions: horizontal and vertical scroll
        /// values per recording, a block for shifting the times or distances of two recordings
        /// right after the view window, and removal of one trailing space from filter names.
        /// </summary>
        public void cargaProyectoV102(string pathArchivo)
        {
            nuevoProyecto();
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                System.IO.FileStream fs = new System.IO.FileStream(pathArchivo,
                            System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                System.IO.BinaryReader sr = new System.IO.BinaryReader(fs);

                // The leading value is consumed so that the recording count is read next.
                float version = sr.ReadSingle();

                int cantMuestreos = sr.ReadInt32();//cantidad muestreos

                bool todosCargados = true;
                string rutaArchivo;
                for (int i = 0; i < cantMuestreos; i++)
                {
                    rutaArchivo = sr.ReadString();
                    // Every path is read even after a failure, so the stream stays aligned.
                    if (!agregaMuestreo(rutaArchivo))
                        todosCargados = false;
                }

                if (!todosCargados)
                {
                    System.Windows.Forms.MessageBox.Show("Algun archivo del proyecto no puede cargarse porque ya no existe o fue movido, se cargará SOLO LA INTERFACE PERSONALIZADA del proyecto...");
                    // From here on, per-recording values are read but not applied.
                    Muestreos.Clear();
                }

                int cantMuestreos2 = sr.ReadInt32();//cantidad muestreos2

                int visible, ordenCarga, colorM;
                // Each recording record now ends with two single-precision scroll values, X then
                // Y, making five fields per recording.
                float scrollX, scrollY;
                for (int i = 0; i < cantMuestreos2; i++)
                {
                    visible = sr.ReadInt32();
                    if (todosCargados && visible == 1)
                        setVisibleMuestreo(i, true);
                    ordenCarga = sr.ReadInt32();
                    if (todosCargados)
                        Muestreos[i].setOrdenCarga(ordenCarga);
                    colorM = sr.ReadInt32();
                    if (todosCargados)
                        Muestreos[i].setColorMuestreo(System.Drawing.Color.FromArgb(colorM), true);
                    scrollX = sr.ReadSingle();
                    if (todosCargados)
                        Muestreos[i].setScrollX(scrollX);
                    scrollY = sr.ReadSingle();
                    if (todosCargados)
                        Muestreos[i].setScrollY(scrollY);
                }
                int cantCh, visibleCh, tieneMuestrasOriginales, interpolacion;
                for (int i = 0; i < cantMuestreos2; i++)
                {
                    // The channel block for each recording starts with its channel count, followed
                    // by four integers per channel.
                    cantCh = sr.ReadInt32();

                    for (int j = 0; j < cantCh; j++)
                    {
                        visibleCh = sr.ReadInt32();
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setVisibleCanal(visibleCh == 1);
                        //ignoro resEnYPixels
                        int ignoroResEnYPixels = sr.ReadInt32();

                        interpolacion = sr.ReadInt32();
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setInterpolacion(interpolacion);

                        tieneMuestrasOriginales = sr.ReadInt32();
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setMostrarMuestrasOriginales(tieneMuestrasOriginales == 1);
                    }
                }
                int cantDigitosDecimales = sr.ReadInt32();
                digitosDecimales = cantDigitosDecimales;

                // As in the older layouts, 0 means time and any other value means distance.
                int modoPlot = sr.ReadInt32();
                if (modoPlot == 0)
                    modoEjeX = EJE_X_MODOTIEMPO;
                else
                    modoEjeX = EJE_X_MODODISTANCIA;

                int markMaxMinMed = sr.ReadInt32();
                if (markMaxMinMed == 1)
                    mostrarMaximoMinimoMedia = true;
                else
                    mostrarMaximoMinimoMedia = false;

                int mostrarC = sr.ReadInt32();
                if (mostrarC == 1)
                    mostrarCircuito = true;
                else
                    mostrarCircuito = false;

                // Like the older layouts, the window values are followed here by the shift block,
                // which they lack.
                tiempoDistanciaIzqPantalla = sr.ReadSingle();
                tiempoDistanciaDerPantalla = sr.ReadSingle();
                tiempoDistanciaTotal = sr.ReadSingle();

                // The shift block is four 32-bit integers: show flag, first and second recording
                // index, and which recording is being shifted.
                int mostrarDesplazar = sr.ReadInt32();
                mostrarDesplazarTiemposDistancias = (mostrarDesplazar == 1);

                // The indices are stored as read, with no check against the number of loaded
                // recordings.
                indiceArchivo1Desplazar = sr.ReadInt32();
                indiceArchivo2Desplazar = sr.ReadInt32();

                // 0 means neither recording is being shifted, 1 means the first, and any other
                // value, for example 2 or -1, means the second. The two flags are never both true.
                int archivoDesplazando = sr.ReadInt32();
                if (archivoDesplazando == 0)
                {
                    desplazandoArchivo1 = false;
                    desplazandoArchivo2 = false;
                }
                else if (archivoDesplazando == 1)
                {
                    desplazandoArchivo1 = true;
                    desplazandoArchivo2 = false;
                }
                else
                {
                    desplazandoArchivo1 = false;
                    desplazandoArchivo2 = true;
                }
                // Only the interface is loaded then: no recording is left to shift.
                if (!todosCargados)
                {
                    mostrarDesplazarTiemposDistancias = desplazandoArchivo1 = desplazandoArchivo2 = false;
                    indiceArchivo1Desplazar = indiceArchivo2Desplazar = -1;
                }
                //******comienzo paneles
                int cantPaneles = sr.ReadInt32();

                // Panels are rebuilt in file order, so Paneles[i] is the panel just added.
                Paneles.Clear();
                float porcentaje;
                string nombPanel = "";
                int cantGrupos;
                for (int i = 0; i < cantPaneles; i++)
                {
                    Panel p = new Panel(this);
                    nombPanel = sr.ReadString();
                    p.setNombre(nombPanel);

                    cantGrupos = sr.ReadInt32();

                    Paneles.Add(p);
                    for (int j = 0; j < cantGrupos; j++)
                    {
                        // All groups of the panel exist before the next loop configures group j by
                        // index.
                        Paneles[i].agregaGrupo(zonaGraf_ySup, zonaGraf_yInf - zonaGraf_ySup + 1);
                    }

                    for (int j = 0; j < cantGrupos; j++)
                    {
                        int iEscalaAutomatica = sr.ReadInt32();

                        if (iEscalaAutomatica == 1)
                            Paneles[i].getGrupoRenderable(j).setEscalaAutomatica(true);
                        else
                            Paneles[i].getGrupoRenderable(j).setEscalaAutomatica(false);

                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcMargenSup(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcMargenInf(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcAltoGrupo(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setMaximoGrupo(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setMinimoGrupo(porcentaje);
                        //filtros de este grupo

                        int cantFiltros;
                        string filtro;
                        cantFiltros = sr.ReadInt32();

                        for (int k = 0; k < cantFiltros; k++)
                        {
                            filtro = sr.ReadString();

                            // A name such as "Temp (C)" is cut to "Temp " here.
                            filtro = filtro.Split('(')[0];//saco informacion entre parentesis
                            // Only one trailing space is removed, so "Temp (C)" ends as "Temp",
                            // while "Temp  (C)" with two spaces keeps one.
                            if (filtro.Substring(filtro.Length - 1) == " ")//si el ultimo caracter de filtro es espacio
                                filtro = filtro.Substring(0, filtro.Length - 1);//quito espacio
                            Paneles[i].getGrupoRenderable(j).agregaFiltro(filtro);
                        }
                        //marcas de este grupo

                        int cantMarcas;
                        float marcaTiempo;
                        int marcaColor;

                        // The mark list follows the filters in each group: a count, then position
                        // and color pairs.
                        cantMarcas = sr.ReadInt32();

                        for (int k = 0; k < cantMarcas; k++)
                        {
                            marcaTiempo = sr.ReadSingle();
                            marcaColor = sr.ReadInt32();
                            Paneles[i].getGrupoRenderable(j).agregaMarca(marcaTiempo, System.Drawing.Color.FromArgb(marcaColor));
                        }
                    }
                }

                float izqAux, derAux;
                izqAux = tiempoDistanciaIzqPantalla;
                derAux = tiempoDistanciaDerPantalla;

                // The saved edges, copied above, are restored only if they fit the total this call
                // leaves.
                ajustaTiempoDistanciaTotal();
                if (derAux > 0 && derAux <= tiempoDistanciaTotal && izqAux < derAux)
                {
                    tiempoDistanciaIzqPantalla = izqAux;// permitieron escala
                    tiempoDistanciaDerPantalla = derAux;// permitieron escala
                }
                else
                {
                    tiempoDistanciaIzqPantalla = 0;
                    tiempoDistanciaDerPantalla = tiempoDistanciaTotal;
                }
                if (tiempoDistanciaDerPantalla == 0)
                {
                    sr.Close();
                    fs.Close();
                    return;//nos aseguramos que haya datos en Muestreos
                }

                // Zooms are cleared before the views refresh, and the plot is redrawn last.
                clearZooms();
                actualizaCanalesVisualizadosSegunFiltros();
                muestraMuestreosCargados();
                actualizaColoresFiltrosMuestreoMaster();
                graficaPlot(true);
                sr.Close();
                fs.Close();
            }
            catch (System.Exception ex)
            {
                // The cursor is reset here; the message carries the exception's full text, and the
                // bookkeeping below is skipped.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                System.Windows.Forms.MessageBox.Show("Error al Leer Archivo: " + ex.ToString());
                return;
            }

            PRY_modificadoProyectoActual = false;
            // The path and file name are stored only after a read with no exception.
            PRY_pathCompletoArchivoProyectoActual = pathArchivo;
            PRY_nombreArchivoProyectoActual = System.IO.Path.GetFileName(pathArchivo);
            formulario.Text = PRY_nombreArchivoProyectoActual + ": " + tituloFormMain;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        /// <summary>
        /// Reads the cargaProyectoV102 layout followed by one flag per panel that tells whether
        /// delta-T is active. The master color refresh becomes actualizaColorMuestreoMaster
        /// followed by autoToggleColorUnico. The flags are applied before the final graficaPlot, so
        /// the plot is drawn once with delta-T already on.
        /// </summary>
        public void cargaProyectoV103(string pathArchivo)
        {
            nuevoProyecto();
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                System.IO.FileStream fs = new System.IO.FileStream(pathArchivo,
                            System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                System.IO.BinaryReader sr = new System.IO.BinaryReader(fs);

                // The version value is consumed, which puts the reader at the recording count.
                float version = sr.ReadSingle();

                int cantMuestreos = sr.ReadInt32();//cantidad muestreos

                bool todosCargados = true;
                string rutaArchivo;
                for (int i = 0; i < cantMuestreos; i++)
                {
                    rutaArchivo = sr.ReadString();
                    if (!agregaMuestreo(rutaArchivo))
                        todosCargados = false;
                }

                if (!todosCargados)
                {
                    System.Windows.Forms.MessageBox.Show("Algun archivo del proyecto no puede cargarse porque ya no existe o fue movido, se cargará SOLO LA INTERFACE PERSONALIZADA del proyecto...");
                    Muestreos.Clear();
                }

                int cantMuestreos2 = sr.ReadInt32();//cantidad muestreos2

                int visible, ordenCarga, colorM;
                float scrollX, scrollY;
                // Five fields are read per recording, including the two scroll values, whether or
                // not they are applied.
                for (int i = 0; i < cantMuestreos2; i++)
                {
                    visible = sr.ReadInt32();
                    if (todosCargados && visible == 1)
                        setVisibleMuestreo(i, true);
                    ordenCarga = sr.ReadInt32();
                    if (todosCargados)
                        Muestreos[i].setOrdenCarga(ordenCarga);
                    colorM = sr.ReadInt32();
                    if (todosCargados)
                        Muestreos[i].setColorMuestreo(System.Drawing.Color.FromArgb(colorM), true);
                    scrollX = sr.ReadSingle();
                    if (todosCargados)
                        Muestreos[i].setScrollX(scrollX);
                    scrollY = sr.ReadSingle();
                    if (todosCargados)
                        Muestreos[i].setScrollY(scrollY);
                }
                int cantCh, visibleCh, tieneMuestrasOriginales, interpolacion;
                for (int i = 0; i < cantMuestreos2; i++)
                {
                    // The channel count precedes each recording's four-integer channel records.
                    cantCh = sr.ReadInt32();

                    for (int j = 0; j < cantCh; j++)
                    {
                        visibleCh = sr.ReadInt32();
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setVisibleCanal(visibleCh == 1);
                        //ignoro resEnYPixels
                        int ignoroResEnYPixels = sr.ReadInt32();

                        interpolacion = sr.ReadInt32();
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setInterpolacion(interpolacion);

                        tieneMuestrasOriginales = sr.ReadInt32();
                        if (todosCargados)
                            Muestreos[i].getCanal(j).setMostrarMuestrasOriginales(tieneMuestrasOriginales == 1);
                    }
                }
                int cantDigitosDecimales = sr.ReadInt32();
                digitosDecimales = cantDigitosDecimales;

                int modoPlot = sr.ReadInt32();
                if (modoPlot == 0)
                    modoEjeX = EJE_X_MODOTIEMPO;
                else
                    modoEjeX = EJE_X_MODODISTANCIA;

                int markMaxMinMed = sr.ReadInt32();
                if (markMaxMinMed == 1)
                    mostrarMaximoMinimoMedia = true;
                else
                    mostrarMaximoMinimoMedia = false;

                int mostrarC = sr.ReadInt32();
                if (mostrarC == 1)
                    mostrarCircuito = true;
                else
                    mostrarCircuito = false;

                tiempoDistanciaIzqPantalla = sr.ReadSingle();
                tiempoDistanciaDerPantalla = sr.ReadSingle();
                tiempoDistanciaTotal = sr.ReadSingle();

                // The shift block follows the window values, as in cargaProyectoV102.
                int mostrarDesplazar = sr.ReadInt32();
                mostrarDesplazarTiemposDistancias = (mostrarDesplazar == 1);

                indiceArchivo1Desplazar = sr.ReadInt32();
                indiceArchivo2Desplazar = sr.ReadInt32();

                // 0 means no recording is being shifted, 1 the first, and any other value the
                // second.
                int archivoDesplazando = sr.ReadInt32();
                if (archivoDesplazando == 0)
                {
                    desplazandoArchivo1 = false;
                    desplazandoArchivo2 = false;
                }
                else if (archivoDesplazando == 1)
                {
                    desplazandoArchivo1 = true;
                    desplazandoArchivo2 = false;
                }
                else
                {
                    desplazandoArchivo1 = false;
                    desplazandoArchivo2 = true;
                }
                // Only the interface is loaded then: no recording is left to shift.
                if (!todosCargados)
                {
                    mostrarDesplazarTiemposDistancias = desplazandoArchivo1 = desplazandoArchivo2 = false;
                    indiceArchivo1Desplazar = indiceArchivo2Desplazar = -1;
                }
                //******comienzo paneles
                int cantPaneles = sr.ReadInt32();

                // After Clear, each Add puts the new panel at index i.
                Paneles.Clear();
                float porcentaje;
                string nombPanel = "";
                int cantGrupos;
                for (int i = 0; i < cantPaneles; i++)
                {
                    Panel p = new Panel(this);
                    nombPanel = sr.ReadString();
                    p.setNombre(nombPanel);

                    cantGrupos = sr.ReadInt32();

                    Paneles.Add(p);
                    for (int j = 0; j < cantGrupos; j++)
                    {
                        Paneles[i].agregaGrupo(zonaGraf_ySup, zonaGraf_yInf - zonaGraf_ySup + 1);
                    }

                    for (int j = 0; j < cantGrupos; j++)
                    {
                        int iEscalaAutomatica = sr.ReadInt32();

                        if (iEscalaAutomatica == 1)
                            Paneles[i].getGrupoRenderable(j).setEscalaAutomatica(true);
                        else
                            Paneles[i].getGrupoRenderable(j).setEscalaAutomatica(false);

                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcMargenSup(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcMargenInf(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setPorcAltoGrupo(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setMaximoGrupo(porcentaje);
                        porcentaje = sr.ReadSingle();
                        Paneles[i].getGrupoRenderable(j).setMinimoGrupo(porcentaje);
                        //filtros de este grupo

                        int cantFiltros;
                        string filtro;
                        cantFiltros = sr.ReadInt32();

                        for (int k = 0; k < cantFiltros; k++)
                        {
                            filtro = sr.ReadString();

                            // The name keeps only the text before the first '('.
                            filtro = filtro.Split('(')[0];//saco informacion entre parentesis
                            // One trailing space left by the cut is removed, so "Temp (C)" becomes
                            // "Temp".
                            if (filtro.Substring(filtro.Length - 1) == " ")//si el ultimo caracter de filtro es espacio
                                filtro = filtro.Substring(0, filtro.Length - 1);//quito espacio
                            Paneles[i].getGrupoRenderable(j).agregaFiltro(filtro);
                        }
                        //marcas de este grupo

                        int cantMarcas;
                        float marcaTiempo;
                        int marcaColor;

                        // A count of mark pairs, each a position and an ARGB color, follows the
                        // filters.
                        cantMarcas = sr.ReadInt32();

                        for (int k = 0; k < cantMarcas; k++)
                        {
                            marcaTiempo = sr.ReadSingle();
                            marcaColor = sr.ReadInt32();
                            Paneles[i].getGrupoRenderable(j).agregaMarca(marcaTiempo, System.Drawing.Color.FromArgb(marcaColor));
                        }
                    }
                }

                float izqAux, derAux;
                izqAux = tiempoDistanciaIzqPantalla;
                derAux = tiempoDistanciaDerPantalla;

                // The file's window is kept only if it still fits the total after this call.
                ajustaTiempoDistanciaTotal();
                if (derAux > 0 && derAux <= tiempoDistanciaTotal && izqAux < derAux)
                {
                    tiempoDistanciaIzqPantalla = izqAux;// permitieron escala
                    tiempoDistanciaDerPantalla = derAux;// permitieron escala
                }
                else
                {
                    tiempoDistanciaIzqPantalla = 0;
                    tiempoDistanciaDerPantalla = tiempoDistanciaTotal;
                }
                // When this return is taken, the delta-T flags at the end of the file are not
                // read.
                if (tiempoDistanciaDerPantalla == 0)
                {
                    sr.Close();
                    fs.Close();
                    return;//nos aseguramos que haya datos en Muestreos
                }

                clearZooms();
                actualizaCanalesVisualizadosSegunFiltros();
                muestraMuestreosCargados();
                // Unlike the older loaders, the master color is refreshed by
                // actualizaColorMuestreoMaster and then passed to autoToggleColorUnico.
                actualizaColorMuestreoMaster();
                autoToggleColorUnico();
                // The delta-T flags are the last data in the file and are read after the view
                // refresh: one 32-bit integer per panel, with 1 meaning on.
                int cantPanelesDeltaT = sr.ReadInt32();
                // A count of 0 gives an empty array and no panel is changed; a negative count
                // throws in the array allocation and is reported by the catch block.
                bool[] panelesDeltaT = new bool[cantPanelesDeltaT];
                for (int i = 0; i < cantPanelesDeltaT; i++)
                {
                    panelesDeltaT[i] = (sr.ReadInt32() == 1);
                }

                // ActivarDeltaT works on panelActual, so the current panel is saved, switched to
                // each flagged panel in turn, and restored afterwards.
                int backupPanel = panelActual;
                // The loop stops at the shorter of the flag count and the panel count; for
                // example, 4 flags with 3 panels use only the first 3.
                for (int i = 0; i < panelesDeltaT.Length && i < getCantPaneles(); i++)
                {
                    if (panelesDeltaT[i])
                    {
                        panelActual = i;
                        ActivarDeltaT();
                    }
                }
                // The panel selected before the loop is restored before the plot is drawn.
                panelActual = backupPanel;
                // A single redraw follows the delta-T activation, so every flagged panel is shown
                // with it on.
                graficaPlot(true);
                sr.Close();
                fs.Close();
            }
            catch (System.Exception ex)
            {
                // The cursor is reset and the error shown; the project path and title below are
                // left unchanged.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                System.Windows.Forms.MessageBox.Show("Error al Leer Archivo: " + ex.ToString());
                return;
            }

            PRY_modificadoProyectoActual = false;
            PRY_pathCompletoArchivoProyectoActual = pathArchivo;
            // For a path ending in ensayo.prj, the stored name is ensayo.prj, and it leads the
            // window title.
            PRY_nombreArchivoProyectoActual = System.IO.Path.GetFileName(pathArchivo);
            formulario.Text = PRY_nombreArchivoProyectoActual + ": " + tituloFormMain;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }
    }
}
