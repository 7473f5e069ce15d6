/*
 * Sets up and coordinates the main plot for loaded recordings in a Windows Forms app. The
 * constructor builds the picture box and the recordings list view inside the host form, derives
 * pixel bounds for the plot area from percentage margins, creates the first panel with one group,
 * seeds the color palette and fills blank display options in application settings. Side windows
 * are opened, positioned and forgotten through the same name keys in abreFormularios,
 * formularioAbierto and cierraFormulario. Dropping text on the form either swaps groups or adds a
 * channel filter to the group under the pointer; actualizaCanalesVisualizadosSegunFiltros then
 * pulls matching channels from visible recordings before graficaPlot redraws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using CSampler_Pro.Properties;

namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        /// <summary>
        /// Window title built once in the constructor from the product name and version.
        /// </summary>
        string tituloFormMain;

        /// <summary>
        /// Name and full path of the current project file; the constructor sets both to empty
        /// strings.
        /// </summary>
        string PRY_nombreArchivoProyectoActual;
        string PRY_pathCompletoArchivoProyectoActual;
        /// <summary>
        /// Marks the project as changed; every drop on the form sets it to true, even when the drop
        /// adds nothing.
        /// </summary>
        bool PRY_modificadoProyectoActual;

        /// <summary>
        /// Index of the recording whose circuit is shown, with -1 meaning none is chosen.
        /// </summary>
        int indiceMuestreoMostrarCircuito;

        bool muestraGuiasHorizontales;
        bool muestraGuiasVerticales;

        int nroVueltaSeleccionada;
        string archivoSeleccionado;

        /// <summary>
        /// Both list views are created in the constructor. muestreosCargados is placed inside the
        /// plot picture box, while reportePanel only gets its event handlers there.
        /// </summary>
        ListView muestreosCargados;
        ListView reportePanel;
        /// <summary>
        /// The report date range defaults to the month before construction up to the moment of
        /// construction.
        /// </summary>
        DateTime fechaDesdeReportes;
        DateTime fechaHastaReportes;


        /// <summary>
        /// The axis-mode constants and their MODO_ aliases share the values 1 and 2, so code that
        /// compares against either name gives the same result.
        /// </summary>
        public const int EJE_X_MODOTIEMPO = 1;
        public const int EJE_X_MODODISTANCIA = 2;
        public const int MODO_EN_TIEMPOS = EJE_X_MODOTIEMPO;
        public const int MODO_EN_DISTANCIAS = EJE_X_MODODISTANCIA;

        /// <summary>
        /// Current X-axis mode, either EJE_X_MODOTIEMPO or EJE_X_MODODISTANCIA; it starts in time
        /// mode.
        /// </summary>
        int modoEjeX;

        /// <summary>
        /// Panels hold render groups, and groups hold channel filters. Muestreos is the list of
        /// loaded recordings that actualizaCanalesVisualizadosSegunFiltros scans.
        /// </summary>
        List<Panel> Paneles;
        List<Muestreo> Muestreos;
        /// <summary>
        /// Palette of 2000 colors filled by the constructor: 20 fixed entries followed by random
        /// ones.
        /// </summary>
        List<ColorMuestreo> ColoresMuestreos;
        /// <summary>
        /// Set to 1000 in the constructor.
        /// </summary>
        long baseDeTiempo;

        // FORMULARIOS
        frmMain formularioMain;
        /// <summary>
        /// Side windows stay null until abreFormularios creates them and return to null through
        /// cierraFormulario.
        /// </summary>
        frmPrincipal formulario;
        frmGPStracking GPStracking;
        frmDatosGraficar formDatosGraficar;
        frmListaCanales formListaCanales;
        nombreMuestreoResultado formOperacionesMatematicas;



        // ZONA INTERFACE GRAFICA      
        PictureBox pantallaPlot;
        Bitmap pantallaPlotOculta;

        int digitosDecimales;



        /// <summary>
        /// Ladder of 54 step sizes in a 1, 2, 5 progression for each power of ten, from
        /// 0.0000000001 up to 50000000.
        /// </summary>
        float[] segmentoNormalizado;


        #region CONTROL
        // se va a utilizar para Control marco blanco
        // valores expresados como porcentaje del area de grafico
        float controlPorcMargenIzq;
        /// <summary>
        /// Margins of the picture box inside the host form, as percentages of the form's client
        /// size.
        /// </summary>
        float controlPorcMargenDer;
        float controlPorcMargenSup;
        float controlPorcMargenInf;

        /// <summary>
        /// Bounds of the picture box in form client pixels. The left and top edges match
        /// pantallaPlot.Left and Top.
        /// </summary>
        int control_xIzq;
        int control_xDer;
        int control_ySup;
        int control_yInf;
        #endregion

        #region ZONA_GRAFICA
        /// <summary>
        /// Percentages used to place the plot area inside the picture box. The header and
        /// panel-name heights are percentages of the box height, and the side margins are
        /// percentages of its width.
        /// </summary>
        float zonaGraf_porcAltoEncabezado;
        float zonaGraf_porcAltoNombrePanel;
        float zonaGraf_porcMargenIzq;
        float zonaGraf_porcMargenDer;
        float zonaGraf_porcMargenInf;
        /// <summary>
        /// Pixel bounds of the plot area, relative to the picture box rather than to the form. That
        /// is why drop handling compares them with points from pantallaPlot.PointToClient.
        /// </summary>
        int zonaGraf_ySeparaEncabezDeNombrePaneles;
        int zonaGraf_xIzq;
        int zonaGraf_xDer;
        int zonaGraf_ySup;
        int zonaGraf_yInf;

        /// <summary>
        /// Corner coordinates of the left and right arrows next to the panel names.
        /// </summary>
        int flechaIzq_xi;
        int flechaIzq_yarr;
        int flechaIzq_xd;
        int flechaIzq_yaba;

        int flechaDer_xi;
        int flechaDer_yarr;
        int flechaDer_xd;
        int flechaDer_yaba;

        bool mostrarFlechitasNombresPaneles;
        /// <summary>
        /// Indices into Paneles. The constructor sets the first shown panel and the current panel
        /// to 0 after it adds the only panel.
        /// </summary>
        int primerPanelMostrado;
        int ultimoPanelMostrado;
        int panelActual;

        TextBox TextBoxNombrePanel;


        Color colorLineasLimites;
        Color colorFondo;
        Color colorFondoNombrePaneles;
        Color colorLetrasNombrePaneles;

        #endregion

        #region ZOOM, RESIZE, RECORRER
        /// <summary>
        /// Mouse-interaction flags; all of them start false in the constructor.
        /// </summary>
        bool haciendoZoom;
        bool moviendoCursor1;
        bool mouseSobreCursor1;
        bool moviendoCursor2;
        bool mouseSobreCursor2;
        bool resizandoGrupo;
        bool mouseSobreLineaSeparadoraGrupos;
        bool mostrarDesplazarTiemposDistancias;
        /// <summary>
        /// Start and end X of a zoom selection.
        /// </summary>
        float xDesdeZoom;
        float xHastaZoom;
        /// <summary>
        /// Y limits and the indices of the two groups involved while the line between them is
        /// dragged.
        /// </summary>
        float limiteResizeYarribaGrupo;
        float limiteResizeYabajoGrupo;
        int grupoArribaResize;
        int grupoAbajoResize;
        #endregion

        #region TIEMPOS_DISTANCIAS
        /// <summary>
        /// Width and height of the drawable area. The drop handler uses the height both for the
        /// strip below the plot and as the height of a newly added group.
        /// </summary>
        float anchoZonaGraficable;
        float altoZonaGraficable;

        /// <summary>
        /// Visible axis window in time or distance units. It starts at 0 to 10000 out of a total of
        /// 60000.
        /// </summary>
        float tiemposDistanciasPorPixel;
        float tiempoDistanciaIzqPantalla;
        float tiempoDistanciaDerPantalla;
        float tiempoDistanciaTotal;
        float tiempoTotalMostrado;


        /// <summary>
        /// Small and large tick spacing, in axis units and in pixels.
        /// </summary>
        float tiempoSegmentoChico;
        float tiempoSegmentoGrande;
        float pixelesSegmentoChico;
        float pixelesSegmentoGrande;

        #region ZOOMS
        /// <summary>
        /// Stack of zoom states; clearZooms runs when the first channels appear after a drop.
        /// </summary>
        Stack<Zoom> Zooms;
        #endregion

        #endregion

        #region CURSORES
        /// <summary>
        /// Cursor 1 starts visible and cursor 2 hidden. Each cursor keeps both a pixel X and an
        /// axis value.
        /// </summary>
        bool visibleCursor1;
        float xCursor1;
        float tiempoDistanciaCursor1;


        bool visibleCursor2;
        float xCursor2;
        float tiempoDistanciaCursor2;
        #endregion

        #region RENDERIZADO_GRUPOS
        bool mostrarMaximoMinimoMedia;
        #endregion

        #region VARIABLES_MOVIM_CANALES
        /// <summary>
        /// Channel index, group and filter picked through the channel menu.
        /// </summary>
        int menuCanalIndiceCanalSeleccionado;
        int menuCanalGrupoSeleccionado;
        string menuCanalFiltroSeleccionado;

        /// <summary>
        /// Flags and recording indices for shifting one or two recordings along the axis; the
        /// indices start at -1, meaning none.
        /// </summary>
        bool desplazandoArchivo1;
        bool desplazandoArchivo2;
        int indiceArchivo1Desplazar;
        int indiceArchivo2Desplazar;

        DateTime tiempoUltimoMouseDownIzq;
        #endregion

        #region VARIABLES_MUEVE_GRUPO
        /// <summary>
        /// While moviendoGrupo is true, a drop on the form swaps the group at moviendoGrupoInicial
        /// with the group under the pointer instead of adding a channel.
        /// </summary>
        bool moviendoGrupo;
        int moviendoGrupoInicial;
        int moviendoGrupoFinal;
        #endregion

        #region VARIABLES circuitoGPS
        int cantMuestreosVisibles;


        /// <summary>
        /// Size and position of the circuit drawing, all -1 until set, and the flag for dragging
        /// it.
        /// </summary>
        bool mostrarCircuito;
        float anchoGraficoCircuito;
        float altoGraficoCircuito;
        float xGraficoCircuito;
        float yGraficoCircuito;
        bool moviendoCircuito;
        /// <summary>
        /// Half length of the short line drawn on the circuit, set to 10.
        /// </summary>
        int largoMediaRectaCortaCircuito;
        List<puntoLineaCortaCircuito> lineaCortacircuito;


        /// <summary>
        /// Group under the mouse in the current panel, or -1.
        /// </summary>
        int grupoMouseEnPanelActual;
        #endregion


        ColorCanalMuestreoMaster coloresCanalMuestreoMaster;
        CsamplerAppConfig appConfig;

        /// <summary>
        /// Bitmap and graphics used for the GPS tracking drawing.
        /// </summary>
        Bitmap gpsTrackingBitmapOculto;
        Graphics gGPStrackingOculta;

        /// <summary>
        /// Sample index range, with -1 at both ends until set.
        /// </summary>
        int indiceMuestraDesde;
        int indiceMuestraHasta;


        #region VARIABLES PARA PERSISTENCIA DE 'SOMETHING' AL HACER DOBLE CLICK SOBRE MAXIMO O MINIMO DE CANAL VISIBLE
        bool seHizoDobleClickEnMaximoMinimoVisible;
        #endregion

        // Offset virtual de ΔT para canales marcados
        private List<Canal> canalesDeltaOffsetVirtual;
        /// <summary>
        /// Cached ΔT points, one list per marked channel. refrescaGrafico sets
        /// deltaOffsetNecesitaActualizacion so the cache is rebuilt on the next redraw.
        /// </summary>
        private List<List<DeltaTPoint>> datosDeltaOffsetCache;
        private bool deltaOffsetNecesitaActualizacion;
        private int deltaTVisibilidadHash;

        /// <summary>
        /// Calculated channels, created empty in the constructor.
        /// </summary>
        private List<CalcChannel> calculatedChs;

        public ixlefenPlot(
            frmMain formMain,
            frmPrincipal form,
            float porcMIZ,
            float porcMD,
            float porcMS,
            float porcMINF,
            float porcAE,  // porcentaje de altura de encabezado
            float porcANP,  // porcentaje de altura zona nombre paneles
            float zonaGrafMI,  // porcentaje de margen izquierdo para area de grafico, el cual es contenido en porcMIZ, porcMD, porcMS, porcMINF
            float zonaGrafMD,  // porcentaje de margen derecho para area de grafico, el cual es contenido en porcMIZ, porcMD, porcMS, porcMINF
            float zonaGrafMINF // porcentaje de margen inferior para area de grafico, el cual es contenido en porcMIZ, porcMD, porcMS, porcMINF
            )
        {
            // Titulo de la aplicacion
            tituloFormMain = Application.ProductName + " v" + Application.ProductVersion;

            // Both dates come from DateTime.Now, so the default report range is the month before
            // the plot was created.
            fechaDesdeReportes = DateTime.Now.AddMonths(-1);
            fechaHastaReportes = DateTime.Now;


            colorLineasLimites = Color.Black;
            colorFondo = Color.White;
            colorFondoNombrePaneles = Color.FromArgb(240, 240, 240);
            colorLetrasNombrePaneles = Color.FromArgb(120, 120, 120);

            largoMediaRectaCortaCircuito = 10;

            indiceMuestraDesde = -1;
            indiceMuestraHasta = -1;

            calculatedChs = new List<CalcChannel>();

            grupoMouseEnPanelActual = -1;

            GPStracking = null;


            PRY_modificadoProyectoActual = false;
            PRY_nombreArchivoProyectoActual = "";
            PRY_pathCompletoArchivoProyectoActual = "";


            muestraGuiasHorizontales = true;
            muestraGuiasVerticales = true;

            indiceMuestreoMostrarCircuito = -1;
            mostrarCircuito = false;
            cantMuestreosVisibles = 0;
            archivoSeleccionado = "";
            nroVueltaSeleccionada = 0;

            muestreosCargados = new ListView();
            reportePanel = new ListView();
            // The report's handlers are attached here once; the report is rebuilt on every full redraw.
            reportePanel.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(reportePanel_DrawColumnHeader);
            reportePanel.DrawItem += new DrawListViewItemEventHandler(reportePanel_DrawItem);
            reportePanel.DrawSubItem += new DrawListViewSubItemEventHandler(reportePanel_DrawSubItem);

            reportePanel.MouseUp += new MouseEventHandler(reportePanel_MouseUp);
            reportePanel.MouseMove += new MouseEventHandler(reportePanel_MouseMove);
            reportePanel.ColumnWidthChanged += new ColumnWidthChangedEventHandler(reportePanel_ColumnWidthChanged);
            reportePanel.Invalidated += new InvalidateEventHandler(reportePanel_Invalidated);
            // Adds a second MouseUp handler, so after reportePanel_MouseUp runs, the plot's own
            // mouse-up logic runs for releases over the report.
            reportePanel.MouseUp += pantallaPlot_botonMouseUp;

            modoEjeX = EJE_X_MODOTIEMPO;

            // The table must keep its ascending order and its length of 54, because each entry is
            // assigned by fixed index.
            segmentoNormalizado = new float[54];
            segmentoNormalizado[0] = 0.0000000001f;
            segmentoNormalizado[1] = 0.0000000002f;
            segmentoNormalizado[2] = 0.0000000005f;
            segmentoNormalizado[3] = 0.000000001f;
            segmentoNormalizado[4] = 0.000000002f;
            segmentoNormalizado[5] = 0.000000005f;
            segmentoNormalizado[6] = 0.00000001f;
            segmentoNormalizado[7] = 0.00000002f;
            segmentoNormalizado[8] = 0.00000005f;
            segmentoNormalizado[9] = 0.0000001f;
            segmentoNormalizado[10] = 0.0000002f;
            segmentoNormalizado[11] = 0.0000005f;
            segmentoNormalizado[12] = 0.000001f;
            segmentoNormalizado[13] = 0.000002f;
            segmentoNormalizado[14] = 0.000005f;
            segmentoNormalizado[15] = 0.00001f;
            segmentoNormalizado[16] = 0.00002f;
            segmentoNormalizado[17] = 0.00005f;
            segmentoNormalizado[18] = 0.0001f;
            segmentoNormalizado[19] = 0.0002f;
            segmentoNormalizado[20] = 0.0005f;
            segmentoNormalizado[21] = 0.001f;
            segmentoNormalizado[22] = 0.002f;
            segmentoNormalizado[23] = 0.005f;
            segmentoNormalizado[24] = 0.01f;
            segmentoNormalizado[25] = 0.02f;
            segmentoNormalizado[26] = 0.05f;
            segmentoNormalizado[27] = 0.1f;
            segmentoNormalizado[28] = 0.2f;
            segmentoNormalizado[29] = 0.5f;
            segmentoNormalizado[30] = 1f;
            segmentoNormalizado[31] = 2f;
            segmentoNormalizado[32] = 5f;
            segmentoNormalizado[33] = 10f;
            segmentoNormalizado[34] = 20f;
            segmentoNormalizado[35] = 50f;
            segmentoNormalizado[36] = 100f;
            segmentoNormalizado[37] = 200f;
            segmentoNormalizado[38] = 500f;
            segmentoNormalizado[39] = 1000f;
            segmentoNormalizado[40] = 2000f;
            segmentoNormalizado[41] = 5000f;
            segmentoNormalizado[42] = 10000f;
            segmentoNormalizado[43] = 20000f;
            segmentoNormalizado[44] = 50000f;
            segmentoNormalizado[45] = 100000f;
            segmentoNormalizado[46] = 200000f;
            segmentoNormalizado[47] = 500000f;
            segmentoNormalizado[48] = 1000000f;
            segmentoNormalizado[49] = 2000000f;
            segmentoNormalizado[50] = 5000000f;
            segmentoNormalizado[51] = 10000000f;
            segmentoNormalizado[52] = 20000000f;
            segmentoNormalizado[53] = 50000000f;

            digitosDecimales = 2;

            mostrarMaximoMinimoMedia = true;

            // The initial window and total below are given as multiples of 1000.
            baseDeTiempo = 1000;

            tiempoDistanciaIzqPantalla = 0;
            tiempoDistanciaDerPantalla = 10 * 1000;
            tiempoDistanciaTotal = 60 * 1000;
            
            Zooms = new Stack<Zoom>();

            // cursores
            visibleCursor1 = true;
            visibleCursor2 = false;
            xCursor1 = 0;
            xCursor2 = 0;

            // Cursor 1 starts at the middle of the initial window, 10000 / 2 = 5000.
            tiempoDistanciaCursor1 = tiempoDistanciaDerPantalla / 2;
            tiempoDistanciaCursor2 = 0;

            mostrarFlechitasNombresPaneles = false;

            haciendoZoom = false;

            moviendoCursor1 = false;
            mouseSobreCursor1 = false;

            moviendoCursor2 = false;
            mouseSobreCursor2 = false;

            resizandoGrupo = false;
            mouseSobreLineaSeparadoraGrupos = false;

            #region VARIABLES_CONTROL_ZONA_GRAF
            controlPorcMargenIzq = porcMIZ;
            controlPorcMargenDer = porcMD;
            controlPorcMargenSup = porcMS;
            controlPorcMargenInf = porcMINF;

            zonaGraf_porcAltoEncabezado = porcAE;
            zonaGraf_porcAltoNombrePanel = porcANP;
            zonaGraf_porcMargenInf = zonaGrafMINF;
            zonaGraf_porcMargenDer = zonaGrafMD;
            zonaGraf_porcMargenIzq = zonaGrafMI;
            #endregion

            Muestreos = new List<Muestreo>();
            Paneles = new List<Panel>();
            ColoresMuestreos = new List<ColorMuestreo>();

            formulario = form;
            formularioMain = formMain;
            pantallaPlot = new PictureBox();

            // Turning off auto scaling keeps Windows Forms from resizing child controls, so the
            // pixel layout computed from ClientSize below stays as computed.
            form.AutoScaleMode = AutoScaleMode.None;

            pantallaPlot.Visible = true;
            // Each percentage is cast to int before multiplying, so fractions are dropped. With a
            // 1000 px wide client and margins of 2.5 and 1.5, Left = 2 * 1000 / 100 = 20, and
            // Width uses (int)96.0 = 96, giving 960.
            pantallaPlot.Left = (((int)controlPorcMargenIzq) * form.ClientSize.Width) / 100;
            pantallaPlot.Top = (((int)controlPorcMargenSup) * form.ClientSize.Height) / 100;
            float porcAncho = 100 - controlPorcMargenIzq - controlPorcMargenDer;
            pantallaPlot.Width = ((int)porcAncho * form.ClientSize.Width / 100);
            porcAncho = 100 - controlPorcMargenSup - controlPorcMargenInf;
            pantallaPlot.Height = ((int)porcAncho * form.ClientSize.Height / 100);
            
            pantallaPlot.BackColor = colorFondo;


            #region VARIABLES_CONTROL_ZONA_GRAF

            // These repeat the box geometry as edges. control_xDer = control_xIzq + width, so for
            // the example above it is 20 + 960 = 980.
            control_xIzq = (((int)controlPorcMargenIzq) * form.ClientSize.Width) / 100;
            
            porcAncho = 100 - controlPorcMargenIzq - controlPorcMargenDer;
            control_xDer = control_xIzq + ((int)porcAncho * form.ClientSize.Width / 100);
            control_ySup = (((int)controlPorcMargenSup) * form.ClientSize.Height) / 100;
            
            porcAncho = 100 - controlPorcMargenSup - controlPorcMargenInf;
            control_yInf = control_ySup + ((int)porcAncho * form.ClientSize.Height / 100);

            #endregion

            #region VARIABLES_AREA_GRAFICA
            // Header and panel-name heights come from the box height. With a 600 px box, 10% and
            // 5% give 60 and 30, so zonaGraf_ySup = 90.
            int _alturaEncabezado = ((control_yInf - control_ySup) * (int)zonaGraf_porcAltoEncabezado) / 100;
            int _alturaNombrePanel = ((control_yInf - control_ySup) * (int)zonaGraf_porcAltoNombrePanel) / 100;

            zonaGraf_ySeparaEncabezDeNombrePaneles = _alturaEncabezado;
            zonaGraf_ySup = zonaGraf_ySeparaEncabezDeNombrePaneles + _alturaNombrePanel;
            // Side margins also truncate the percentage. With a 960 px box and margins of 5 and 3,
            // xIzq = 960 * 5 / 100 = 48, and xDer = 48 + 960 * 92 / 100 = 931.
            zonaGraf_xIzq = ((control_xDer - control_xIzq) * (int)zonaGraf_porcMargenIzq) / 100;
            porcAncho = 100 - zonaGraf_porcMargenDer - zonaGraf_porcMargenIzq;
            zonaGraf_xDer = zonaGraf_xIzq + ((control_xDer - control_xIzq) * (int)porcAncho / 100);
            // The bottom edge is the box height minus its bottom margin: with 600 px and 4%, 600 -
            // 24 = 576.
            zonaGraf_yInf = (control_yInf - control_ySup) - ((control_yInf - control_ySup) * (int)zonaGraf_porcMargenInf / 100);
            #endregion


            pantallaPlot.MouseDown += new MouseEventHandler(pantallaPlot_botonMouseDown);
            pantallaPlot.MouseUp += new MouseEventHandler(pantallaPlot_botonMouseUp);
            pantallaPlot.Paint += new PaintEventHandler(pantallaPlot_Paint);
            pantallaPlot.MouseMove += new MouseEventHandler(pantallaPlot_MouseMove);

            // AllowDrop lets channels be dropped on the form. KeyPreview lets the form's KeyDown
            // handler see keys before the focused child control does.
            formulario.AllowDrop = true;
            formulario.KeyPreview = true;

            formulario.DragEnter += new DragEventHandler(formulario_DragEnter);
            formulario.DragDrop += new DragEventHandler(formulario_DragDrop);
            formulario.KeyDown += new System.Windows.Forms.KeyEventHandler(pantallaPlot_KeyDown);

            formulario.Controls.Add(pantallaPlot);



            #region AGREGA_PANEL1_A_PANELES
            Panel p1 = new Panel(this);
            p1.setNombre("Panel 1");
            // The first group covers the whole plot area, from zonaGraf_ySup to zonaGraf_yInf
            // inclusive, hence the +1 in its height.
            p1.agregaGrupo(zonaGraf_ySup, zonaGraf_yInf - zonaGraf_ySup + 1);
            Paneles.Add(p1);
            primerPanelMostrado = 0;
            panelActual = 0;
            #endregion

            // The ΔT offset state is created after the first panel and starts with nothing
            // pending.
            datosDeltaOffsetCache = new List<List<DeltaTPoint>>();
            canalesDeltaOffsetVirtual = new List<Canal>();
            deltaOffsetNecesitaActualizacion = false;
            deltaTVisibilidadHash = 0;

            #region CARGA_COLORES_MUESTREOS
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Red));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.DarkGreen));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Blue));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Orange));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Black));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Violet));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Brown));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.YellowGreen));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Magenta));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.DarkCyan));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Gray));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Pink));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.SkyBlue));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Coral));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.MediumAquamarine));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Olive));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.BurlyWood));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.CadetBlue));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.Tomato));
            ColoresMuestreos.Add(new ColorMuestreo(false, Color.LightSlateGray));

            // Indices 20 to 1999 get random colors, so those colors differ on each run. Only the
            // first 20 recordings get the fixed colors.
            Random r = new Random();
            for (int i = 20; i < 2000; i++)
            {
                ColoresMuestreos.Add(new ColorMuestreo(false, Color.FromArgb(r.Next(256), r.Next(256), r.Next(256))));
            }
            #endregion

            mostrarDesplazarTiemposDistancias = false;
            desplazandoArchivo1 = false;
            desplazandoArchivo2 = false;
            indiceArchivo1Desplazar = -1;
            indiceArchivo2Desplazar = -1;

            moviendoGrupo = false;
            moviendoGrupoInicial = 0;
            moviendoGrupoFinal = 0;

            muestreosCargados.MouseUp += new MouseEventHandler(muestreosCargados_botonMouseUp);
            muestreosCargados.MouseDown += new MouseEventHandler(muestreosCargados_botonMouseDown);
            muestreosCargados.KeyDown += new KeyEventHandler(muestreosCargados_KeyDown);

            // The recordings list lives inside the picture box, and BringToFront keeps it drawn
            // above the plot surface.
            pantallaPlot.Controls.Add(muestreosCargados);
            muestreosCargados.BringToFront();
            


            anchoGraficoCircuito = -1;
            altoGraficoCircuito = -1;
            xGraficoCircuito = -1;
            yGraficoCircuito = -1;
            moviendoCircuito = false;


            coloresCanalMuestreoMaster = new ColorCanalMuestreoMaster();
            // Loads the application configuration once per plot.
            appConfig = CsamplerAppConfig.Load();


            seHizoDobleClickEnMaximoMinimoVisible = false;

            String opNomArchivo = Settings.Default.opcionNombreArchivo;
            String opNomPiloto = Settings.Default.opcionNombreDePiloto;
            String opFechaHora = Settings.Default.opcionFechaHora;
            String opLugar = Settings.Default.opcionLugar;
            String opCircuito = Settings.Default.opcionCircuito;
            String opMotor = Settings.Default.opcionMotor;
            String opProtocolo = Settings.Default.opcionProtocolo;
            String OpModeloEquipo = Settings.Default.opcionModeloEquipo;
            String OpNroSerieEquipo = Settings.Default.opcionNroSerieEquipo;
            String OpVersionFirmware = Settings.Default.opcionVersionFirmware;
            String OpIdVehiculo = Settings.Default.opcionIdVehiculo;
            String OpDescVehiculo = Settings.Default.opcionDescVehiculo;
            String OpDuracion = Settings.Default.opcionDuracion;
            String OpVueltas = Settings.Default.opcionVueltas;
            String OpSesion = Settings.Default.opcionSesion;
            String OpEvento = Settings.Default.opcionEvento;
            String OpComentarios = Settings.Default.opcionComentarios;

            // Each blank or whitespace-only option is written back as "0" in both the setting and
            // its local copy, so the all-zero check below also catches options that started blank.
            if (opNomArchivo.Trim() == "") { Settings.Default.opcionNombreArchivo = "0"; opNomArchivo = "0"; }
            if (opNomPiloto.Trim() == "") { Settings.Default.opcionNombreDePiloto = "0"; opNomPiloto = "0"; }
            if (opFechaHora.Trim() == "") { Settings.Default.opcionFechaHora = "0"; opFechaHora = "0"; }
            if (opLugar.Trim() == "") { Settings.Default.opcionLugar = "0"; opLugar = "0"; }
            if (opCircuito.Trim() == "") { Settings.Default.opcionCircuito = "0"; opCircuito = "0"; }
            if (opMotor.Trim() == "") { Settings.Default.opcionMotor = "0"; opMotor = "0"; }
            if (opProtocolo.Trim() == "") { Settings.Default.opcionProtocolo = "0"; opProtocolo = "0"; }
            if (OpModeloEquipo.Trim() == "") { Settings.Default.opcionModeloEquipo = "0"; OpModeloEquipo = "0"; }
            if (OpNroSerieEquipo.Trim() == "") { Settings.Default.opcionNroSerieEquipo = "0"; OpNroSerieEquipo = "0"; }
            if (OpVersionFirmware.Trim() == "") { Settings.Default.opcionVersionFirmware = "0"; OpVersionFirmware = "0"; }
            if (OpIdVehiculo.Trim() == "") { Settings.Default.opcionIdVehiculo = "0"; OpIdVehiculo = "0"; }
            if (OpDescVehiculo.Trim() == "") { Settings.Default.opcionDescVehiculo = "0"; OpDescVehiculo = "0"; }
            if (OpDuracion.Trim() == "") { Settings.Default.opcionDuracion = "0"; OpDuracion = "0"; }
            if (OpVueltas.Trim() == "") { Settings.Default.opcionVueltas = "0"; OpVueltas = "0"; }
            if (OpSesion.Trim() == "") { Settings.Default.opcionSesion = "0"; OpSesion = "0"; }
            if (OpEvento.Trim() == "") { Settings.Default.opcionEvento = "0"; OpEvento = "0"; }
            if (OpComentarios.Trim() == "") { Settings.Default.opcionComentarios = "0"; OpComentarios = "0"; }

            // Only when all 17 options are "0" are four defaults applied: pilot name 1, date and
            // time 2, comments 3, file name 4. If any option is nonzero, the values are left
            // unchanged.
            if (opNomArchivo == "0" && opNomPiloto == "0" && opFechaHora == "0" && opLugar == "0" && opCircuito == "0" && opMotor == "0" && opProtocolo == "0" && OpModeloEquipo == "0" && OpNroSerieEquipo == "0" && OpVersionFirmware == "0" && OpIdVehiculo == "0" && OpDescVehiculo == "0" && OpDuracion == "0" && OpVueltas == "0" && OpSesion == "0" && OpEvento == "0" && OpComentarios == "0")
            {
                opNomPiloto = "1";
                opFechaHora = "2";
                OpComentarios = "3";
                opNomArchivo = "4";

                Settings.Default.opcionNombreDePiloto = opNomPiloto;
                Settings.Default.opcionFechaHora = opFechaHora;
                Settings.Default.opcionComentarios = OpComentarios;
                Settings.Default.opcionNombreArchivo = opNomArchivo;
            }

            // Saves on every construction, which persists any blanks turned into "0" even when the
            // defaults block did not run.
            Settings.Default.Save();
        }

        /// <summary>
        /// Tiles the side windows inside the main window. The order matters, because each step
        /// reads the widths or positions set by the ones before it.
        /// </summary>
        public void reacomodaFormularios()
        {
            // formulario de la izq...
            this.abreFormularios("formdatosgraficar");
            this.formDatosGraficar.Top = 0;
            this.formDatosGraficar.Left = 0;
            // The data window takes 18% of the main client width and the full height minus the
            // button bar and 5 px.
            this.formDatosGraficar.Width = (this.formularioMain.ClientSize.Width * 18) / 100;
            this.formDatosGraficar.Height = this.formularioMain.ClientSize.Height - this.formularioMain.getAltoBarraBotones() - 5;

            this.formulario.WindowState = FormWindowState.Normal;
            this.formulario.Top = 0;
            this.formulario.Left = this.formDatosGraficar.Width;
            // The plot form gets 65% of the width unless that leaves less than 200 px on the
            // right. With a width of 1000: left 180, plot 650, remainder 1000 - 180 - 650 - 5 =
            // 165, so the plot becomes 820 - 205 = 615. The floor of 350 applies when that result
            // is smaller.
            int anchoFormPrincipal = (this.formularioMain.ClientSize.Width * 65) / 100;
            if (((this.formularioMain.ClientSize.Width - this.formDatosGraficar.Width) - anchoFormPrincipal - 5) < 200)
            {
                anchoFormPrincipal = (this.formularioMain.ClientSize.Width - this.formDatosGraficar.Width) - 205;
                if (anchoFormPrincipal < 350)
                {
                    anchoFormPrincipal = 350;
                }
            }
            this.formulario.Width = anchoFormPrincipal;
            this.formulario.Height = this.formularioMain.ClientSize.Height - this.formularioMain.getAltoBarraBotones() - 5;

            // The GPS window keeps its own height and sits at the bottom right, above the button
            // bar, across whatever width is left.
            this.abreFormularios("formgpstracking");
            this.GPStracking.Left = this.formDatosGraficar.Width + this.formulario.Width;
            this.GPStracking.Width = this.formularioMain.ClientSize.Width - this.formDatosGraficar.Width - this.formulario.Width - 5;
            this.GPStracking.Top = this.formularioMain.ClientSize.Height - this.GPStracking.Height - this.formularioMain.getAltoBarraBotones() - 5;


            // The channel list fills the right column from the top down to the GPS window's top,
            // so the GPS window must be placed first.
            this.abreFormularios("formlistacanales");
            this.formListaCanales.Top = 0;
            this.formListaCanales.Left = this.formDatosGraficar.Width + this.formulario.Width;
            this.formListaCanales.Width = GPStracking.Width;
            this.formListaCanales.Height = GPStracking.Top;
        }

        /// <summary>
        /// Opens a side window once, as an MDI child of the main window, or brings the open one to
        /// the front. The field is set before Show because the window's Load calls back.
        /// </summary>
        public void abreFormularios(string nombre)
        {
            // Lookup goes through the same name keys as the switch below. A name without a case
            // yields null here and then returns at the default case without opening anything.
            Form abierto = formularioAbierto(nombre);
            if (abierto != null)
            {
                abierto.BringToFront();
                return;
            }

            switch (nombre)
            {
                case "formdatosgraficar": abierto = formDatosGraficar = new frmDatosGraficar(this); break;
                case "formlistacanales": abierto = formListaCanales = new frmListaCanales(this); break;
                case "formgpstracking": abierto = GPStracking = new frmGPStracking(this); break;
                case "formoperacionesmatematicas": abierto = formOperacionesMatematicas = new nombreMuestreoResultado(this); break;
                default: return;
            }

            // Making the window an MDI child keeps it inside the main window.
            abierto.MdiParent = formularioMain;
            abierto.Show();
        }

        private Form formularioAbierto(string nombre)
        {
            switch (nombre)
            {
                case "formdatosgraficar": return formDatosGraficar;
                case "formlistacanales": return formListaCanales;
                case "formgpstracking": return GPStracking;
                case "formoperacionesmatematicas": return formOperacionesMatematicas;
                default: return null;
            }
        }

        /// <summary>
        /// Forgets a side window; its callers close or dispose it.
        /// </summary>
        public void cierraFormulario(string nombre)
        {
            // Unknown names do nothing.
            switch (nombre)
            {
                case "formdatosgraficar": formDatosGraficar = null; break;
                case "formlistacanales": formListaCanales = null; break;
                case "formgpstracking": GPStracking = null; break;
                case "formoperacionesmatematicas": formOperacionesMatematicas = null; break;
            }
        }

        /// <summary>
        /// Brings the plot in line with the visible recordings and redraws it.
        /// </summary>
        public void refrescaGrafico()
        {
            // Filters are applied before the ΔT cache is marked stale and the plot is fully
            // redrawn, so the redraw sees the current channels.
            actualizaCanalesVisualizadosSegunFiltros();
            deltaOffsetNecesitaActualizacion = true;
            graficaPlot(true);
        }

        /// <summary>
        /// Refreshes the recordings strip and each side window that is open.
        /// </summary>
        public void refrescaInterface()
        {
            // Only windows still referenced are refreshed. The GPS tracking drawing is refreshed
            // on every call.
            muestraMuestreosCargados();
            if (formListaCanales != null)
                formListaCanales.muestraListadoCanales();
            if (formDatosGraficar != null)
                formDatosGraficar.refrescaDatos();
            graficaGPStracking();
        }

        private void formulario_DragEnter(object sender, DragEventArgs e)
        {
            // Any drag over the form is accepted as a copy; what is dropped is checked only in the
            // drop handler.
            e.Effect = DragDropEffects.Copy;
        }

        private void formulario_DragDrop(object sender, DragEventArgs e)
        {
            PRY_modificadoProyectoActual = true;

            // Group-move mode: the drop ends the move only when the pointer lands inside the plot
            // area on a group's vertical band. That group is swapped with the one where the move
            // started, and the plot is redrawn.
            if (this.moviendoGrupo)
            {
                // punto de mouse en "pantalla" (si pudiera obtener el formulario aqui no haria falta)
                Point p = Control.MousePosition;
                // devuelve la "pantalla" transformada en coordenadas de mi formulario
                Point p2 = pantallaPlot.PointToClient(p);

                if (p2.X >= zonaGraf_xIzq && p2.X <= zonaGraf_xDer && p2.Y >= zonaGraf_ySup && p2.Y <= zonaGraf_yInf)
                {
                    for (int i = 0; i < Paneles[panelActual].getCantGruposRenderizables(); i++)
                    {
                        if (p2.Y >= Paneles[panelActual].getGrupoRenderable(i).getyArriba() && p2.Y <= Paneles[panelActual].getGrupoRenderable(i).getyAbajo())
                        {
                            moviendoGrupo = false;
                            moviendoGrupoFinal = i;
                            Paneles[panelActual].IntercambiaGrupos(moviendoGrupoInicial, moviendoGrupoFinal);
                            this.graficaPlot(true);
                        }
                    }
                }
                return;
            }


            // The dropped text is the channel filter. Empty text does nothing apart from marking
            // the project as modified.
            String filtro = Convert.ToString(e.Data.GetData(DataFormats.Text));
            if (filtro.Length > 0)
            {
                // punto de mouse en "pantalla" (si pudiera obtener el formulario aqui no haria falta)
                Point p = Control.MousePosition;
                // devuelve la "pantalla" transformada en coordenadas de mi formulario
                Point p2 = pantallaPlot.PointToClient(p);

                if (p2.X >= zonaGraf_xIzq && p2.X <= zonaGraf_xDer && p2.Y >= zonaGraf_ySup && p2.Y <= zonaGraf_yInf)
                {
                    // Records whether a filter was actually added. Channels already being plotted
                    // are rejected with a message instead.
                    bool actualizarCanalesVisualizados = false;

                    if (p2.X >= zonaGraf_xIzq && p2.X <= zonaGraf_xDer && p2.Y >= zonaGraf_ySup && p2.Y <= zonaGraf_yInf)
                    {
                        // The group chosen is the one whose top to bottom band contains the drop
                        // point's Y in the current panel.
                        for (int i = 0; i < Paneles[panelActual].getCantGruposRenderizables(); i++)
                        {
                            if (p2.Y >= Paneles[panelActual].getGrupoRenderable(i).getyArriba() && p2.Y <= Paneles[panelActual].getGrupoRenderable(i).getyAbajo())
                            {
                                if (!estaCanalCargado(filtro))
                                {
                                    Paneles[panelActual].getGrupoRenderable(i).agregaFiltro(filtro);
                                    actualizarCanalesVisualizados = true;
                                }
                                else
                                {
                                    MessageBox.Show("El canal " + filtro + " ya se estra graficando...");
                                }
                            }
                        }
                    }


                    // Counts visible channels across all panels before filters are applied, so the
                    // code can detect the first channel appearing on an empty plot.
                    int totalCanalesVisibles = 0;
                    for (int j = 0; j < getCantPaneles(); j++)
                    {
                        for (int i = 0; i < Paneles[j].getCantGruposRenderizables(); i++)
                        {
                            totalCanalesVisibles += Paneles[j].getGrupoRenderable(i).getCantCanalesVisualizados();
                        }
                    }


                    // Applying filters here adds the new channel to its group, so the second count
                    // below includes it.
                    this.actualizaCanalesVisualizadosSegunFiltros();



                    if (actualizarCanalesVisualizados)
                    {
                        int totalCanalesVisibles2 = 0;
                        for (int j = 0; j < getCantPaneles(); j++)
                        {
                            for (int i = 0; i < Paneles[j].getCantGruposRenderizables(); i++)
                            {
                                totalCanalesVisibles2 += Paneles[j].getGrupoRenderable(i).getCantCanalesVisualizados();
                            }
                        }

                        // When the plot goes from no visible channels to some, the view jumps to
                        // the full range, 0 to tiempoDistanciaTotal, and zooms are cleared. If
                        // that total is 0, the method returns before clearing zooms and without
                        // refreshing the interface or redrawing.
                        if (totalCanalesVisibles == 0 && totalCanalesVisibles2 > 0)
                        {
                            ajustaTiempoDistanciaTotal();
                            this.tiempoDistanciaIzqPantalla = 0;
                            this.tiempoDistanciaDerPantalla = this.tiempoDistanciaTotal;
                            
                            if (this.tiempoDistanciaDerPantalla == 0)
                            {
                                return;
                            }

                            this.clearZooms();
                        }
                    }
                    this.refrescaInterface();
                    this.graficaPlot(true);
                    return;
                }


                // Drops not inside the plot area reach this point. The strip is 3% of the drawable
                // height, and only a Y between zonaGraf_yInf and zonaGraf_yInf plus two strips
                // passes the check below. For a 500 px drawable height that is up to 30 px under
                // the bottom edge.
                float alturaFranja = altoZonaGraficable * 1f / 100f * 3f;
                if (p2.X >= zonaGraf_xIzq && p2.X <= zonaGraf_xDer && p2.Y >= zonaGraf_ySup && p2.Y <= zonaGraf_yInf + alturaFranja * 2f)
                {
                    if (!estaCanalCargado(filtro))
                    {
                        // A drop in the strip creates a new group at the top of the plot area with
                        // the full drawable height, and puts the filter on it, the last group of
                        // the panel.
                        Paneles[panelActual].agregaGrupo(zonaGraf_ySup, altoZonaGraficable);
                        Paneles[panelActual].getGrupoRenderable(Paneles[panelActual].getCantGruposRenderizables() - 1).agregaFiltro(filtro);
                    }
                    else
                    {
                        MessageBox.Show("El canal " + filtro + " ya se estra graficando...");
                    }

                    this.refrescaInterface();
                    this.actualizaCanalesVisualizadosSegunFiltros();
                    this.graficaPlot(true);
                    return;
                }
            }
        }

        /// <summary>
        /// Matches every channel of every visible recording against each group's filters in every
        /// panel. Channels of hidden recordings are skipped, and the total range is adjusted at the
        /// end.
        /// </summary>
        public void actualizaCanalesVisualizadosSegunFiltros()
        {

            for (int i = 0; i < this.getCantPaneles(); i++)
            {
                for (int j = 0; j < Paneles[i].getCantGruposRenderizables(); j++)
                {
                    // Counted inside the group loop, so the list size is read again for each
                    // group.
                    int cantMuestCargados = Muestreos.Count();
                    for (int k = 0; k < cantMuestCargados; k++)
                    {
                        Muestreo m = getMuestreo(k);
                        if (m.getVisible())
                        {
                            int cantCanales = m.getCantCanales();
                            for (int l = 0; l < cantCanales; l++)
                            {
                                Canal c = m.getCanal(l);
                                Paneles[i].getGrupoRenderable(j).agregaCanalSiEstaEnFiltro(c);
                            }
                            // A group's maximum, minimum and channel order are recalculated after
                            // each visible recording's channels are offered, so the last visible
                            // recording leaves them final.
                            Paneles[i].getGrupoRenderable(j).recalculaMaxMinGrupo();
                            Paneles[i].getGrupoRenderable(j).ordenaCanalesVisualizadosSegunOrdenCarga();
                        }
                    }
                }
            }
            // Runs even when there are no panels or recordings, so the total axis range always
            // reflects the current data.
            this.ajustaTiempoDistanciaTotal();
        }
    }
}
