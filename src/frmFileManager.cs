/*
 * A Windows Forms dialog for browsing folders for .pla sample files and loading them into, or
 * unloading them from, the ixlefenPlot passed to the constructor. Choosing a shortcut or drive in
 * the combo, or double-clicking a folder, calls cargaPathEnTreeView. That method rebuilds the
 * folder tree and calls muestraArchivos to fill the upper browse list. Loading goes through
 * tp.agregaMuestreo, from the buttons, a double-click or a drag onto the lower list, and unloading
 * goes through tp.borraMuestreo. After each change muestraListaArchivosCargados rebuilds the lower
 * list from tp.getLista and turns loaded browse rows red. Both lists keep the full file path in a
 * hidden zero-width first column, which the handlers read back as the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Timers;
using System.Globalization;
using CSampler_Pro.Properties;

using Newtonsoft.Json;

namespace CSampler_Pro
{
    public class frmFileManager : System.Windows.Forms.Form
    {
        #region definicion de variables globales
        private int iconoNodoRaiz;

        /// <summary>
        /// The plot object that owns the loaded samples. Every load, unload, visibility change and
        /// redraw in this form is a call on it, and the lower list is only a view of tp.getLista.
        /// </summary>
        public ixlefenPlot tp;

        /// <summary>
        /// Sorter for the browse list only. The constructor attaches it, and Load sets its starting
        /// column and order.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter;

        /// <summary>
        /// Created anew on each right-click in the loaded list and disposed in menuPopUp_ClickItem,
        /// so it holds only the menu currently open.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip MenuPopUp;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView exploraCarpetas;
        private System.Windows.Forms.ImageList imagenesTreeView;
        private System.Windows.Forms.ComboBox discos;
        private System.Windows.Forms.ImageList imagenesDiscos;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ListView listaArchivos;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView listaArchivosCargados;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button botonSalir;
        private System.Windows.Forms.Label memoriaDisponible;
        private System.Windows.Forms.Button botonAgregarTodos;
        private System.Windows.Forms.Button botonAgregar;
        private System.Windows.Forms.Button botonQuitar;
        private System.Windows.Forms.Button botonQuitarTodos;
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// The special-folder paths are resolved once, when the form is built. discos_TextChanged
        /// maps the first five combo entries to these paths.
        /// </summary>
        private string pathEscritorio = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        private string pathDocumentos = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        private string pathImagenes = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        private string pathMusica = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
        private string pathVideos = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
        /// <summary>
        /// Shown only while a batch of files is being loaded. Its Maximum is set to the number of
        /// files, and it goes up by one per file.
        /// </summary>
        private System.Windows.Forms.ProgressBar barraProgreso;
        #endregion

        /// <summary>
        /// Only stores the plot and attaches the sorter. Columns, combo items and the first folder
        /// are all set up in frmFileManager_Load, so none of them exist before the form loads.
        /// </summary>
        public frmFileManager(ixlefenPlot tinchoplot)
        {
            InitializeComponent();

            this.lvwColumnSorter = new ListViewColumnSorter();
            this.listaArchivos.ListViewItemSorter = this.lvwColumnSorter;

            tp = tinchoplot;
        }

        /// <summary>
        /// Sets up both list views and the drive combo, then opens the saved folder. It ends by
        /// filling the loaded list and the memory label from the plot's current samples.
        /// </summary>
        private void frmFileManager_Load(object sender, EventArgs e)
        {
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            // Centres the form in the primary screen's working area, which excludes the taskbar.
            this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;

            #region inicializa lista de archivos
            this.listaArchivos.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.listaArchivos.View = System.Windows.Forms.View.Details;
            // Column 0 holds the full path and gets width 0 below, so it is hidden. Handlers read
            // it back as SubItems[0] to identify the file.
            this.listaArchivos.Columns.Add("Path");
            this.listaArchivos.Columns.Add("Fecha/Hora");
            this.listaArchivos.Columns.Add("Archivo");
            this.listaArchivos.Columns.Add("Piloto");
            this.listaArchivos.Columns.Add("Motor");
            this.listaArchivos.Columns.Add("Duración");
            this.listaArchivos.Columns.Add("Comentarios");
            this.listaArchivos.Columns[0].Width = 0;
            this.listaArchivos.Columns[1].Width = 130;
            this.listaArchivos.Columns[2].Width = 160;
            this.listaArchivos.Columns[3].Width = 110;
            this.listaArchivos.Columns[4].Width = 100;
            this.listaArchivos.Columns[5].Width = 110;
            this.listaArchivos.Columns[6].Width = 100;
            this.listaArchivos.AllowColumnReorder = true;
            this.listaArchivos.FullRowSelect = true;
            this.listaArchivos.MultiSelect = true;

            // Starts sorted newest first on the date column. The dates are written year first
            // (yyyy/MM/dd HH:mm:ss), so their text order matches time order.
            lvwColumnSorter.SortColumn = 1;
            lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Descending;
            #endregion

            #region inicializa lista de archivos descargados
            this.listaArchivosCargados.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.listaArchivosCargados.View = System.Windows.Forms.View.Details;
            // The position of each column must match the order of SubItems.Add in
            // muestraListaArchivosCargados. Index 10, "Nro Vuelta", is read by the unload and
            // selection handlers.
            this.listaArchivosCargados.Columns.Add("Path");
            this.listaArchivosCargados.Columns.Add("Orden");
            this.listaArchivosCargados.Columns.Add("Archivo");
            this.listaArchivosCargados.Columns.Add("Fecha/Hora");
            this.listaArchivosCargados.Columns.Add("Piloto");
            this.listaArchivosCargados.Columns.Add("Motor");
            this.listaArchivosCargados.Columns.Add("Lugar");
            this.listaArchivosCargados.Columns.Add("Circuito");
            this.listaArchivosCargados.Columns.Add("Vehiculo");
            this.listaArchivosCargados.Columns.Add("Vueltas");
            this.listaArchivosCargados.Columns.Add("Nro Vuelta");
            this.listaArchivosCargados.Columns.Add("Duración");
            this.listaArchivosCargados.Columns.Add("Equipo");
            this.listaArchivosCargados.Columns.Add("Nro Serie");
            this.listaArchivosCargados.Columns.Add("Firmware");
            this.listaArchivosCargados.Columns.Add("Protocolo");
            this.listaArchivosCargados.Columns.Add("Comentarios");
            this.listaArchivosCargados.Columns[0].Width = 0;
            // Columns 1 to 16 are sized to their headers. Column 0 keeps width 0.
            for (int x = 1; x <= 16; x++)
            {
                this.listaArchivosCargados.AutoResizeColumn(x, ColumnHeaderAutoResizeStyle.HeaderSize);
            }
            this.listaArchivosCargados.AllowColumnReorder = true;
            this.listaArchivosCargados.FullRowSelect = true;
            #endregion

            #region inicializar discos
            // Items 0 to 4 are the fixed folder shortcuts and drives start at index 5.
            // discos_DrawItem relies on this split.
            this.discos.DropDownStyle = ComboBoxStyle.DropDownList;
            this.discos.DrawMode = DrawMode.OwnerDrawVariable;
            this.discos.Items.Add("Escritorio");
            this.discos.Items.Add("Mis Documentos");
            this.discos.Items.Add("Imágenes");
            this.discos.Items.Add("Música");
            this.discos.Items.Add("Videos");
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                this.discos.Items.Add(drive.Name);
            }
            // Setting the index raises SelectedIndexChanged, which is wired to discos_TextChanged.
            // That loads the Desktop first, and the saved folder below then replaces it.
            this.discos.SelectedIndex = 0;
            #endregion

            #region expolorador carpetas
            this.exploraCarpetas.ImageList = this.imagenesTreeView;
            this.exploraCarpetas.ShowPlusMinus = false;
            // An empty setting means nothing was saved yet, so the process's current directory is
            // used.
            string path = Settings.Default.carpetaArchivos;
            if (path == "")
            {
                cargaPathEnTreeView(Directory.GetCurrentDirectory());
            }
            else
            {
                cargaPathEnTreeView(path);
            }
            #endregion

            // Lets the DragEnter and DragDrop handlers receive paths dragged from the browse list.
            this.listaArchivosCargados.AllowDrop = true;

            muestraListaArchivosCargados();
            muestraMemoriaDisponible();
        }

        /// <summary>
        /// Reads the OS "Available MBytes" counter once and disposes it. The designer creates this
        /// label hidden, so the text is set even when it is not shown.
        /// </summary>
        public void muestraMemoriaDisponible()
        {
            using (PerformanceCounter counter = new PerformanceCounter("Memory", "Available MBytes"))
                this.memoriaDisponible.Text = "Memoria Disponible: " + counter.NextValue().ToString() + "Mb";
        }

        /// <summary>
        /// Rebuilds the lower list from scratch in the order of tp.getLista. The "Orden" column is
        /// that position, 1-based, so the third sample shows "3". Lap 0 rows are bold and lap rows
        /// are regular.
        /// </summary>
        public void muestraListaArchivosCargados()
        {
            this.listaArchivosCargados.Items.Clear();
            List<Muestreo> la = tp.getLista();

            for (int x = 0; x < la.Count(); x++)
            {
                #region carga nueva lista
                string path     = la[x].getArchivoPla();
                string orden    = (x + 1).ToString();
                string fName    = Path.GetFileName(path);
                string hora     = la[x].getFechaHora();
                string piloto   = la[x].getPiloto();
                string motor    = la[x].getMotor();
                string lugar    = la[x].getLugar();
                string circuito = la[x].getCircuito();
                string vehiculo = la[x].getVehiculoDESC();
                string vueltas  = la[x].getCantTotalVueltas().ToString();
                string nroVuelta= la[x].getNroVuelta().ToString();
                string duracion = la[x].getDuracionString();
                string equipo   = la[x].getModEquipo();
                string nroSerie = la[x].getNroSerie();
                string firmware = la[x].getVersFirmware();
                string protocolo= la[x].getProtocolo();
                string comments = la[x].getComentarios();
                #endregion
                
                Color fColor = Color.Black;
                Color bColor = Color.LightGray;

                ListViewItem fila = new ListViewItem();

                // The sample's date must be exactly dd/MM/yyyy HH:mm:ss, or ParseExact throws
                // FormatException. It is rewritten as yyyy/MM/dd HH:mm:ss to match the browse
                // list.
                hora = DateTime.ParseExact(hora, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture).ToString("yyyy/MM/dd HH:mm:ss");

                fila.Text = path;
                fila.SubItems.Add(orden);
                fila.SubItems.Add(fName);
                fila.SubItems.Add(hora);
                fila.SubItems.Add(piloto);
                fila.SubItems.Add(motor);
                fila.SubItems.Add(lugar);
                fila.SubItems.Add(circuito);
                fila.SubItems.Add(vehiculo);
                fila.SubItems.Add(vueltas);
                fila.SubItems.Add(nroVuelta);
                fila.SubItems.Add(duracion);
                fila.SubItems.Add(equipo);
                fila.SubItems.Add(nroSerie);
                fila.SubItems.Add(firmware);
                fila.SubItems.Add(protocolo);
                fila.SubItems.Add(comments);

                fila.ForeColor = fColor;
                fila.BackColor = bColor;
                // nroVuelta comes from an int getter, so this parse always succeeds. A lap number
                // of 0 marks a whole-file sample, and the selection handlers treat that row as the
                // head of its file's group.
                if (int.Parse(nroVuelta) == 0)
                {
                    // The font is built from the browse list's font, not this list's. Both are the
                    // same Tahoma 8.25 in the designer.
                    fila.Font = new Font(this.listaArchivos.Font, FontStyle.Bold);
                }
                else
                {
                    fila.Font = new Font(this.listaArchivos.Font, FontStyle.Regular);
                }

                // Gives every subitem the same grey background and black text as the row.
                for (int s = 0; s < fila.SubItems.Count; s++)
                {
	                fila.SubItems[s].BackColor = bColor;
                    fila.SubItems[s].ForeColor = fColor;
                }

                this.listaArchivosCargados.Items.Add(fila);
            }

            // Only the content-heavy columns are refitted after filling. Lap count and lap number
            // (9 and 10) stay at header width.
            this.listaArchivosCargados.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
            this.listaArchivosCargados.AutoResizeColumn(3, ColumnHeaderAutoResizeStyle.ColumnContent);
            this.listaArchivosCargados.AutoResizeColumn(4, ColumnHeaderAutoResizeStyle.ColumnContent);
            this.listaArchivosCargados.AutoResizeColumn(5, ColumnHeaderAutoResizeStyle.ColumnContent);
            this.listaArchivosCargados.AutoResizeColumn(6, ColumnHeaderAutoResizeStyle.ColumnContent);
            this.listaArchivosCargados.AutoResizeColumn(9, ColumnHeaderAutoResizeStyle.HeaderSize);
            this.listaArchivosCargados.AutoResizeColumn(10, ColumnHeaderAutoResizeStyle.HeaderSize);
            this.listaArchivosCargados.AutoResizeColumn(11, ColumnHeaderAutoResizeStyle.ColumnContent);

            // The red marks in the browse list depend on what is loaded, so they are refreshed
            // here. The browse list is then re-sorted with the sorter's current column and order.
            marcaArchivosCargados();
            this.listaArchivos.Sort();
        }

        /// <summary>
        /// Shows one folder. It builds a single chain of tree nodes from the path's root down to
        /// the folder and adds that folder's direct subfolders beneath it. It then replaces the
        /// tree's contents and lists the folder's .pla files.
        /// </summary>
        public void cargaPathEnTreeView(string path)
        {
            #region corrección del Path
            string dirx     = path;
            // Listing the directories is only a probe. If it fails for any reason (the folder is
            // missing, access is denied, the path is malformed), the current directory is shown
            // instead.
            try
            {
                string[] ss = Directory.GetDirectories(path);
            }
            catch (Exception)
            {
                dirx = Directory.GetCurrentDirectory();
            }
            bool dr     = ((this.discos.SelectedIndex>=0)&&(this.discos.SelectedIndex<=4)) ?  true : false;
            #endregion

            #region crea los nodos a partir del Path
            // Splits the path on backslashes and builds a single chain of nodes down to the
            // folder. "C:\Datos\Sesiones" gives the nodes "C:\", "Datos", "Sesiones" with Tags
            // "C:\", "C:\Datos\" and "C:\Datos\Sesiones\". Empty segments, such as the one after a
            // trailing backslash, are skipped. Where the separator is '/', the path is split on it
            // too, and the empty first segment of "/tmp/x" gives the root node "/".
            string[] nodos = dirx.Split(new char[] { '\\', Path.DirectorySeparatorChar });
            string n;
            TreeNode nodoRaiz = null;
            TreeNode nodoAnt = null;
            TreeNode nodoCarpeta = null;
            int cantNodos = nodos.Count();
            for (int t = 0; t < cantNodos; t++)
            {
                n = nodos[t];
                if ((n.Length > 0) || (t == 0))
                {
                    if (t == 0)
                    {
                        // The separator is appended so the Tag names the drive root. A bare "C:"
                        // would refer to the drive's current directory. A network path
                        // ("\\server\share") keeps both of its leading backslashes.
                        string raiz = dirx.StartsWith(@"\\") ? @"\\" : n + Path.DirectorySeparatorChar;
                        nodoRaiz = new TreeNode(raiz);
                        nodoRaiz.Tag = raiz;
                        nodoAnt = nodoRaiz;
                        nodoCarpeta = nodoRaiz;
                    }
                    else
                    {
                        nodoCarpeta = new TreeNode(n);
                        // Tags of non-root nodes always end with a backslash. The Tag is read back
                        // as a path by exploraCarpetas_NodeMouseDoubleClick and by
                        // Directory.GetDirectories below.
                        nodoCarpeta.Tag = nodoAnt.Tag.ToString()+n+@"\";
                        nodoAnt.Nodes.Add(nodoCarpeta);
                        nodoAnt = nodoCarpeta;
                    }
                }
            }
            #endregion

            // After the chain loop, nodoCarpeta is the deepest node, the folder being shown, not the
            // top of the tree. Only its direct subfolders are added.
            string[] pathsCarpetas = Directory.GetDirectories(nodoCarpeta.Tag.ToString());
            TreeNode nodoTemp = null;
            for (int i = 0; i < pathsCarpetas.Count(); i++)
            {
                #region carga los paths de las carpetas de segundo nivel
                // The node text is the last segment of the full path, so
                // "C:\Datos\Sesiones\Vuelta1" shows as "Vuelta1".
                string[] tempNodos = pathsCarpetas[i].Split(new char[] { '\\', Path.DirectorySeparatorChar });
                nodoTemp = new TreeNode(tempNodos[tempNodos.Count()-1]);
                // Subfolder tags are the full paths returned by GetDirectories, with no trailing
                // backslash. Double-clicking one passes that path back into this method.
                nodoTemp.Tag = pathsCarpetas[i];

                nodoCarpeta.Nodes.Add(nodoTemp);
                #endregion
            }

            #region completa datos del TreeView
            // The whole tree is replaced on each call. Only the chain to the current folder and
            // its children ever exist, so navigating up means double-clicking an ancestor node.
            this.exploraCarpetas.Nodes.Clear();
            this.exploraCarpetas.ImageIndex = 0;
            this.exploraCarpetas.SelectedImageIndex = 0;
            this.exploraCarpetas.ImageList = this.imagenesTreeView;
            nodoRaiz.ImageIndex = 3;
            this.exploraCarpetas.Nodes.Add(nodoRaiz);
            // ExpandAll raises AfterExpand for each expanded node. exploraCarpetas_AfterExpand
            // then gives it the open-folder image and gives the top node image 3.
            this.exploraCarpetas.ExpandAll();
            this.exploraCarpetas.EndUpdate();
            // This runs after ExpandAll, so the top node ends up selected even though AfterExpand
            // moves the selection to each node as it expands.
            this.exploraCarpetas.SelectedNode = nodoRaiz;
            #endregion

            string pathArchivos = nodoCarpeta.Tag.ToString();
            // Files are listed from the deepest node, the folder that was asked for or the
            // fallback folder, not from the top of the tree.
            muestraArchivos(pathArchivos);
        }

        /// <summary>
        /// Fills the browse list with the .pla files directly in the folder, not in its subfolders.
        /// Each file is opened and its header read for date, pilot, engine, comments and duration.
        /// A file is listed only when INFO GRAL field 8 parses to 1 or more.
        /// </summary>
        private void muestraArchivos(string pathArchivos)
        {
            string[] archivos = Directory.GetFiles(pathArchivos, "*.pla");
            this.listaArchivos.Items.Clear();

            for (int i = 0; i < archivos.Count(); i++)
            {
                #region carga los archivos
                archivoTaldavoLitePLA af = new archivoTaldavoLitePLA(archivos[i]);

                string path = archivos[i];
                string fName = Path.GetFileName(archivos[i]);
                // These reads open each file on every folder change. Large folders therefore cost
                // one file parse per .pla.
                string hora = af.getBloqueDATOSMUESTREOS_FechaHoraInicio();
                string piloto = af.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 1);
                string motor = af.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 2);
                string comments = af.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 14);
                float mas;
                try
                {
                    // '.' or ',' is the decimal mark, whatever the culture. Unparsable text falls
                    // back to 0.100, which the check below treats as not listable.
                    mas = float.Parse(af.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 8).Replace(",", "."), CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    mas = 0.100f;
                }
                // The time base decides the unit of the duration. With 1000 the duration is
                // converted as milliseconds, so 90000 is read as 90 s. Any other value converts it
                // as microseconds.
                int baseT = af.getBaseTiempoPARAMPLOT();
                
                long durac 		= af.getBloqueDATOSMUESTREOS_Duracion();
                string duracion;
                Herramientas x 	= new Herramientas();
                if (baseT == 1000)
                {
                    duracion = x.milisegs_a_tiempo(durac);
                }
                else
                {
                    duracion = x.microsegs_a_tiempo(durac);
                }
                #endregion

                // Example: field text "2,5" becomes 2.5 and the file is listed. "0.5", or text
                // that fails to parse and falls back to 0.100, is skipped.
                if (mas >= 1)
                {
                    #region llena la variable de salida
                    // This parse is outside the try. A header date in any other format throws out
                    // of muestraArchivos, and the rows added before it stay in the list.
                    DateTime d = DateTime.ParseExact(hora, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);

                    ListViewItem fila = new ListViewItem();
                    fila.Text = path;
                    fila.SubItems.Add(d.ToString("yyyy/MM/dd HH:mm:ss"));
                    fila.SubItems.Add(fName);
                    fila.SubItems.Add(piloto);
                    fila.SubItems.Add(motor);
                    fila.SubItems.Add(duracion);
                    fila.SubItems.Add(comments);
                    this.listaArchivos.Items.Add(fila);
                    #endregion
                }
            }

            // Rows whose path is already loaded in the plot turn red.
            marcaArchivosCargados();
        }

        /// <summary>
        /// Makes the double-clicked folder the new current folder, rebuilding the tree around it.
        /// The path is saved to settings so frmFileManager_Load reopens it next time.
        /// </summary>
        private void exploraCarpetas_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            string path = e.Node.Tag.ToString();
            cargaPathEnTreeView(path);
            this.exploraCarpetas.SelectedNode = e.Node;
            Settings.Default.carpetaArchivos = path;
            Settings.Default.Save();
        }

        /// <summary>
        /// Owner-draws each combo entry as an icon followed by its text. Shortcuts 0 to 4 use
        /// images 7 to 11 of imagenesDiscos. Drives pick images 0 to 6 by DriveType.
        /// </summary>
        private void discos_DrawItem(object sender, DrawItemEventArgs e)
        {
            string itemText = "";
            if (e.Index != -1)
            {
                #region inicializa los iconos
                // Index -1 is skipped because it is drawn when there is no item to show.
                e.DrawBackground();
                e.DrawFocusRectangle();

                if (e.Index <= 4)
                {
                    #region cuando son carpetas compartidas
                    switch (e.Index)
                    {
                        case 0:
                            {
                                itemText = "Escritorio";
                                e.Graphics.DrawImage(this.imagenesDiscos.Images[7], e.Bounds.Left, e.Bounds.Top);
                                break;
                            }

                        case 1:
                            {
                                itemText = "Mis Documentos";
                                e.Graphics.DrawImage(this.imagenesDiscos.Images[8], e.Bounds.Left, e.Bounds.Top);
                                break;
                            }

                        case 2:
                            {
                                itemText = "Imágenes";
                                e.Graphics.DrawImage(this.imagenesDiscos.Images[9], e.Bounds.Left, e.Bounds.Top);
                                break;
                            }

                        case 3:
                            {
                                itemText = "Música";
                                e.Graphics.DrawImage(this.imagenesDiscos.Images[10], e.Bounds.Left, e.Bounds.Top);
                                break;
                            }

                        case 4:
                            {
                                itemText = "Videos";
                                e.Graphics.DrawImage(this.imagenesDiscos.Images[11], e.Bounds.Left, e.Bounds.Top);
                                break;
                            }
                    }
                    #endregion
                }
                else
                {
                    #region cuando son discos
                    // Drive entries hold the drive name added in Load, such as "C:\". Constructing
                    // a DriveInfo from it lets the icon follow the drive type.
                    itemText = this.discos.Items[e.Index].ToString();
                    DriveInfo di = new DriveInfo(itemText);
                    if (di.DriveType == DriveType.Fixed)
                    {
                        e.Graphics.DrawImage(this.imagenesDiscos.Images[0], e.Bounds.Left, e.Bounds.Top);
                    }
                    if (di.DriveType == DriveType.CDRom)
                    {
                        e.Graphics.DrawImage(this.imagenesDiscos.Images[1], e.Bounds.Left, e.Bounds.Top);
                    }
                    if (di.DriveType == DriveType.Removable)
                    {
                        e.Graphics.DrawImage(this.imagenesDiscos.Images[2], e.Bounds.Left, e.Bounds.Top);
                    }
                    if (di.DriveType == DriveType.Network)
                    {
                        e.Graphics.DrawImage(this.imagenesDiscos.Images[3], e.Bounds.Left, e.Bounds.Top);
                    }
                    if (di.DriveType == DriveType.Ram)
                    {
                        e.Graphics.DrawImage(this.imagenesDiscos.Images[4], e.Bounds.Left, e.Bounds.Top);
                    }
                    if (di.DriveType == DriveType.Unknown)
                    {
                        e.Graphics.DrawImage(this.imagenesDiscos.Images[5], e.Bounds.Left, e.Bounds.Top);
                    }
                    if (di.DriveType == DriveType.NoRootDirectory)
                    {
                        e.Graphics.DrawImage(this.imagenesDiscos.Images[6], e.Bounds.Left, e.Bounds.Top);
                    }
                    #endregion
                }

                // The text starts one icon width to the right, using image 0's width for every
                // entry. It is drawn 2 pixels down from the item's top.
                e.Graphics.DrawString(itemText, e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + (this.imagenesDiscos.Images[0].Width), e.Bounds.Top + 2);
                #endregion
            }
        }

        /// <summary>
        /// Handles SelectedIndexChanged despite its name. The combo text is matched against the
        /// shortcut labels added in Load, so those strings must stay identical. Any other text is
        /// treated as a drive root.
        /// </summary>
        private void discos_TextChanged(object sender, EventArgs e)
        {
            string path = this.discos.Text;

            switch(path)
            {
                case "Escritorio":
                    {
                        #region carga Escritorio
                        path = this.pathEscritorio;
                        cargaPathEnTreeView(path);
                        #endregion
                        return;
                    }

                case "Mis Documentos":
                    {
                        #region carga Mis Documentos
                        path = this.pathDocumentos;
                        cargaPathEnTreeView(path);
                        #endregion
                        return;
                    }

                case "Imágenes":
                    {
                        #region carga Imágenes
                        path = this.pathImagenes;
                        cargaPathEnTreeView(path);
                        #endregion
                        return;
                    }

                case "Música":
                    {
                        #region carga Música
                        path = this.pathMusica;
                        cargaPathEnTreeView(path);
                        #endregion
                        return;
                    }

                case "Videos":
                    {
                        #region carga Videos
                        path = this.pathVideos;
                        cargaPathEnTreeView(path);
                        #endregion
                        return;
                    }

                default:
                    {
                        // A drive that is not ready, such as an empty CD drive, shows an error.
                        // The tree and lists keep showing the previous folder.
                        DriveInfo drInfos = new DriveInfo(path);
                        if (!drInfos.IsReady)
                        {
                            MessageBox.Show("La Unidad No esta Lista...", "Error");
                            return;
                        }
                        break;
                    }
            }

            cargaPathEnTreeView(path);
        }

        /// <summary>
        /// Clicking the current sort column flips its order. Clicking another column sorts by it
        /// ascending.
        /// </summary>
        private void listaArchivos_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if the clicked column is already the column that is being sorted.
            if (e.Column == this.lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (this.lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    this.lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.lvwColumnSorter.SortColumn = e.Column;
                this.lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.listaArchivos.Sort();
        }

        /// <summary>
        /// If samples are loaded but none is visible, the first one is made visible and the plot
        /// refreshed before graficaPlot(true) runs.
        /// </summary>
        private void botonSalir_Click(object sender, EventArgs e)
        {
            if ((tp.getCantMuestreos() > 0) && (tp.getCantMuestreosVisibles() == 0))
            {
                tp.setVisibleMuestreo(0, true);
                tp.muestraMuestreosCargados();
                tp.refrescaGrafico();
            }
            tp.graficaPlot(true);
            // Closing first ends the modal loop, which enables the other windows again. Under Mono,
            // disposing alone leaves them disabled.
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// A single left click starts a drag of the selected paths. A double click loads the one
        /// selected file.
        /// </summary>
        private void listaArchivos_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (e.Clicks == 1)
                {
                    #region arrastra
                    // DoDragDrop blocks until the drag ends or is cancelled, so the double-click
                    // branch below is only reached on a separate MouseDown.
                    System.Windows.Forms.ListView.SelectedListViewItemCollection sitems = this.listaArchivos.SelectedItems;
                    if (sitems.Count == 0)
                    {
                        return;
                    }
                    string items = "";
                    for (int x = 0; x < sitems.Count; x++)
                    {
                        // The paths are joined with '*' because it cannot appear in a Windows file
                        // name. "A.pla" and "B.pla" become "A.pla*B.pla" once the trailing '*' is
                        // removed. listaArchivosCargados_DragDrop splits the text on the same
                        // character.
                        items += sitems[x].Text + "*";
                    }
                    items = items.Remove(items.Length-1, 1);

                    this.DoDragDrop(items, DragDropEffects.Copy);
                    #endregion
                }

                if (e.Clicks == 2)
                {
                    #region doble click
                    // Acts only when exactly one row is selected. Zero or several selected rows do
                    // nothing.
                    if (this.listaArchivos.SelectedItems.Count != 1)
                    {
                        return;
                    }

                    string plaFileName = this.listaArchivos.SelectedItems[0].SubItems[0].Text;
                    // When agregaMuestreo returns false, every sample of that file is removed
                    // through borraTodosMuestreosDePLA. The same pattern is used by the drop
                    // handler and both add buttons.
                    if (!tp.agregaMuestreo(plaFileName))
                    {
                        tp.borraTodosMuestreosDePLA(plaFileName);
                    }

                    tp.refrescaGrafico();
                    tp.refrescaInterface();

                    muestraListaArchivosCargados();
                    #endregion
                }
            }
        }

        private void listaArchivosCargados_DragEnter(object sender, DragEventArgs e)
        {
            // Only text is accepted, as Copy: the format built by the browse list's drag. Other
            // data, such as files dragged from the file explorer, is refused. Its content is only
            // read on drop.
            e.Effect = e.Data.GetDataPresent(DataFormats.Text) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Loads each '*'-separated path from the dragged text in order, advancing the progress bar
        /// per file. The plot is redrawn once at the end, not after each file.
        /// </summary>
        private void listaArchivosCargados_DragDrop(object sender, DragEventArgs e)
        {
            string datosLeidos = e.Data.GetData(DataFormats.Text).ToString();
            string[] plaFileNames = datosLeidos.Split('*');
            if (plaFileNames.Count() == 0)
            {
                return;
            }

            this.barraProgreso.Minimum = 0;
            this.barraProgreso.Maximum = plaFileNames.Count();
            this.barraProgreso.Value = 0;
            this.barraProgreso.Visible = true;
            for (int f = 0; f < plaFileNames.Count(); f++)
            {
                if (!tp.agregaMuestreo(plaFileNames[f]))
                {
                    tp.borraTodosMuestreosDePLA(plaFileNames[f]);
                }
                this.barraProgreso.Value += 1;
            }

            tp.refrescaGrafico();
            tp.refrescaInterface();

            this.barraProgreso.Visible = false;
            this.barraProgreso.Refresh();
            muestraListaArchivosCargados();
            muestraMemoriaDisponible();

            // Clears the browse selection so the files just loaded are not dragged or added again
            // by accident.
            for (int u = 0; u < this.listaArchivos.Items.Count; u++)
            {
                this.listaArchivos.Items[u].Selected = false;
            }
        }

        /// <summary>
        /// A right-click on a non-empty list builds a fresh menu with three fixed labels.
        /// menuPopUp_ClickItem dispatches on those labels. A left click only takes focus.
        /// </summary>
        private void listaArchivosCargados_MouseDown(object sender, MouseEventArgs e)
        {
            this.listaArchivosCargados.Focus();
            if (this.listaArchivosCargados.Items.Count == 0)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                this.MenuPopUp = new ContextMenuStrip();
                this.MenuPopUp.Items.Add("Descargar Archivo");
                this.MenuPopUp.Items.Add("Descargar TODOS");
                this.MenuPopUp.Items.Add("Abrir ubicación del Archivo");
                this.MenuPopUp.AutoClose = true;
                this.MenuPopUp.ItemClicked += new ToolStripItemClickedEventHandler(this.menuPopUp_ClickItem);
                this.MenuPopUp.Show(this.listaArchivosCargados, e.Location);
            }
        }
        /// <summary>
        /// The menu is closed and disposed before acting, so each right-click starts with a new
        /// one. The text comparisons must match the labels added in
        /// listaArchivosCargados_MouseDown.
        /// </summary>
        private void menuPopUp_ClickItem(object sender, ToolStripItemClickedEventArgs e)
        {
            this.MenuPopUp.Close();
            this.MenuPopUp.Dispose();

            if (e.ClickedItem.Text == "Descargar Archivo")
            {
                descargaArchivosSeleccionados();
            }

            if (e.ClickedItem.Text == "Descargar TODOS")
            {
                for (int t = 0; t < this.listaArchivosCargados.Items.Count; t++)
                {
                    this.listaArchivosCargados.Items[t].Selected = true;
                }
                descargaArchivosSeleccionados();
            }

            if (e.ClickedItem.Text == "Abrir ubicación del Archivo")
            {
                if (this.listaArchivosCargados.SelectedIndices.Count == 0)
                {
                    return;
                }
                // Uses only the first selected row. explorer.exe's /select switch opens the file's
                // folder with that file highlighted.
                int index = this.listaArchivosCargados.SelectedIndices[0];
                string path = this.listaArchivosCargados.Items[index].SubItems[0].Text;
                Process.Start("explorer.exe", string.Format("/select,\"{0}\"", path));
            }
        }

        private void listaArchivosCargados_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                descargaArchivosSeleccionados();
            }
        }

        /// <summary>
        /// Removes each selected row's sample, identified by its path (column 0) and lap number
        /// (column 10). The list, memory label and plot are refreshed afterwards.
        /// </summary>
        private void descargaArchivosSeleccionados()
        {
            int cantSels = this.listaArchivosCargados.SelectedIndices.Count;
            if (cantSels == 0)
            {
                MessageBox.Show("No hay ningun archivo de muestreo seleccionado para descargar...");
                return;
            }

            int index;
            string fName;
            // The list is not rebuilt until after the loop, so SelectedIndices still refers to the
            // same rows while each sample is removed.
            for (int i = 0; i < cantSels; i++)
            {
                #region borra muestreo (1 por 1)
                index = this.listaArchivosCargados.SelectedIndices[i];
                fName = this.listaArchivosCargados.Items[index].SubItems[0].Text;
                string numVuelta = this.listaArchivosCargados.Items[index].SubItems[10].Text;
                tp.borraMuestreo(fName, Int32.Parse(numVuelta));
                #endregion
            }

            muestraListaArchivosCargados();
            muestraMemoriaDisponible();
            tp.refrescaGrafico();
            tp.refrescaInterface();
        }

        /// <summary>
        /// After a click, the selection grows to cover every row of the clicked row's file,
        /// starting from the file's lap 0 row. Rows are only added to the selection, never
        /// deselected.
        /// </summary>
        private void listaArchivosCargados_MouseUp(object sender, MouseEventArgs e)
        {
            this.listaArchivosCargados.Focus();
            if (this.listaArchivosCargados.Items.Count == 0)
            {
                return;
            }

            ListViewItem itemActual = this.listaArchivosCargados.GetItemAt(e.X, e.Y);

            if (itemActual == null)
            {
                return;
            }

            int idx = itemActual.Index;
            string f = this.listaArchivosCargados.Items[idx].SubItems[0].Text;
            // Example: rows 4 to 7 belong to file F and row 4 is lap 0. Clicking row 6 finds row 4
            // and selects rows 4 to 7. Clicking row 4 selects from row 4 onward directly.
            if(Int32.Parse(this.listaArchivosCargados.Items[idx].SubItems[10].Text) == 0)
            {
                // es un muestreo normal, se seleccionan todos los demas muestreos (vueltas) del mismo archivo
                for (int i = idx; i < this.listaArchivosCargados.Items.Count; i++)
                {
                    if (this.listaArchivosCargados.Items[i].SubItems[0].Text == f)
                    {
                        this.listaArchivosCargados.Items[i].Selected = true;
                    }
                }
            }
            else
            {
                // es un muestreo con vueltas, se busca que columna es el inicio de la lista
                int li = -1;
                for (int i = 0; i < this.listaArchivosCargados.Items.Count; i++)
                {
                    string ft = this.listaArchivosCargados.Items[i].SubItems[0].Text;
                    int vu = Int32.Parse(this.listaArchivosCargados.Items[i].SubItems[10].Text);
                    if ((ft == f) && (vu == 0))
                    {
                        li = i;
                        // Setting i to Count ends the loop at the first lap 0 row for this file.
                        i = this.listaArchivosCargados.Items.Count;
                    }
                }
                // If the file has no lap 0 row, only the clicked row stays selected.
                if (li != -1)
                { 
                    // se encontro, se procede a seleccionar la lista
                    for (int i = li; i < this.listaArchivosCargados.Items.Count; i++)
                    {
                        if (this.listaArchivosCargados.Items[i].SubItems[0].Text == f)
                        {
                            this.listaArchivosCargados.Items[i].Selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The same group selection as listaArchivosCargados_MouseUp, run when Up or Down is
        /// released. It uses the first selected row rather than the row under the mouse.
        /// </summary>
        private void listaArchivosCargados_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Down))
            {
                this.listaArchivosCargados.Focus();
                if (this.listaArchivosCargados.Items.Count == 0)
                {
                    return;
                }

                if (this.listaArchivosCargados.SelectedItems.Count == 0)
                {
                    return;
                }

                ListViewItem itemActual = this.listaArchivosCargados.SelectedItems[0];

                if (itemActual == null)
                {
                    return;
                }

                int idx = itemActual.Index;
                string f = this.listaArchivosCargados.Items[idx].SubItems[0].Text;
                if(Int32.Parse(this.listaArchivosCargados.Items[idx].SubItems[10].Text) == 0)
                {
                    // es un muestreo normal, se seleccionan todos los demas muestreos (vueltas) del mismo archivo
                    for (int i = idx; i < this.listaArchivosCargados.Items.Count; i++)
                    {
                        if (this.listaArchivosCargados.Items[i].SubItems[0].Text == f)
                        {
                            this.listaArchivosCargados.Items[i].Selected = true;
                        }
                    }
                }
                else
                {
                    // es un muestreo con vueltas, se busca que columna es el inicio de la lista
                    int li = -1;
                    for (int i = 0; i < this.listaArchivosCargados.Items.Count; i++)
                    {
                        string ft = this.listaArchivosCargados.Items[i].SubItems[0].Text;
                        int vu = Int32.Parse(this.listaArchivosCargados.Items[i].SubItems[10].Text);
                        if ((ft == f) && (vu == 0))
                        {
                            li = i;
                            i = this.listaArchivosCargados.Items.Count;
                        }
                    }
                    if (li != -1)
                    {
                        // se encontro, se procede a seleccionar la lista
                        for (int i = li; i < this.listaArchivosCargados.Items.Count; i++)
                        {
                            if (this.listaArchivosCargados.Items[i].SubItems[0].Text == f)
                            {
                                this.listaArchivosCargados.Items[i].Selected = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads each selected browse row's file into the plot, showing progress. The plot is
        /// redrawn once, then the loaded list is rebuilt and the browse selection cleared.
        /// </summary>
        private void botonAgregar_Click(object sender, EventArgs e)
        {
            if (this.listaArchivos.SelectedItems.Count == 0)
            {
                MessageBox.Show("Debe seleccionar algun/os archivos/s...");
                return;
            }

            this.barraProgreso.Minimum = 0;
            this.barraProgreso.Maximum = this.listaArchivos.SelectedItems.Count;
            this.barraProgreso.Value = 0;
            this.barraProgreso.Visible = true;

            #region carga los archivos a graficar
            for (int i = 0; i < this.listaArchivos.SelectedItems.Count; i++)
            {
                string plaFileName = this.listaArchivos.SelectedItems[i].SubItems[0].Text;
                if (!tp.agregaMuestreo(plaFileName))
                {
                    tp.borraTodosMuestreosDePLA(plaFileName);
                }
                this.barraProgreso.Value += 1;
            }
            this.barraProgreso.Visible = false;
            this.barraProgreso.Refresh();
            #endregion

            #region refresca el plot
            tp.refrescaGrafico();
            tp.refrescaInterface();
            #endregion

            muestraListaArchivosCargados();

            for (int u = 0; u < this.listaArchivos.Items.Count; u++)
            {
                this.listaArchivos.Items[u].Selected = false;
            }
        }
        
        /// <summary>
        /// Selects every loaded row and unloads them through the shared path. A message is shown
        /// instead when the list is empty.
        /// </summary>
        private void botonQuitarTodos_Click(object sender, EventArgs e)
        {
            if (this.listaArchivosCargados.Items.Count == 0)
            {
                MessageBox.Show("No hay ningun muestreo por descargar...");
                return;
            }

            for (int t = 0; t < this.listaArchivosCargados.Items.Count; t++)
            {
                this.listaArchivosCargados.Items[t].Selected = true;
            }
            descargaArchivosSeleccionados();
        }

        /// <summary>
        /// Selects every listed file, then loads them as botonAgregar_Click does. The progress bar
        /// here is hidden after the plot redraw.
        /// </summary>
        private void botonAgregarTodos_Click(object sender, EventArgs e)
        {
            if (this.listaArchivos.Items.Count == 0)
            {
                MessageBox.Show("No hay ningun muestreo para cargar...");
                return;
            }

            for (int i = 0; i < this.listaArchivos.Items.Count; i++)
            {
                this.listaArchivos.Items[i].Selected = true;
            }

            this.barraProgreso.Minimum = 0;
            this.barraProgreso.Maximum = this.listaArchivos.SelectedItems.Count;
            this.barraProgreso.Value = 0;
            this.barraProgreso.Visible = true;
            #region carga los archivos a graficar
            for (int i = 0; i < this.listaArchivos.SelectedItems.Count; i++)
            {
                string plaFileName = this.listaArchivos.SelectedItems[i].SubItems[0].Text;
                if (!tp.agregaMuestreo(plaFileName))
                {
                    tp.borraTodosMuestreosDePLA(plaFileName);
                }
                this.barraProgreso.Value += 1;
            }
            #endregion

            #region refresca el plot
            tp.refrescaGrafico();
            tp.refrescaInterface();
            #endregion
            this.barraProgreso.Visible = false;
            this.barraProgreso.Refresh();
            muestraListaArchivosCargados();

            for (int u = 0; u < this.listaArchivos.Items.Count; u++)
            {
                this.listaArchivos.Items[u].Selected = false;
            }
        }

        private void botonQuitar_Click(object sender, EventArgs e)
        {
            descargaArchivosSeleccionados();
        }

        /// <summary>
        /// Colours each browse row red when tp reports its path as loaded, and black otherwise.
        /// Rows are matched by the hidden path column.
        /// </summary>
        public void marcaArchivosCargados()
        {
            #region marca en el color rojo los archivos cargados
            for (int i = 0; i < this.listaArchivos.Items.Count; i++)
            {
                string pathdelArchivo = this.listaArchivos.Items[i].SubItems[0].Text;
                if(tp.estaMuestreoCargado(pathdelArchivo))
                {
                    this.listaArchivos.Items[i].ForeColor = Color.Red;
                }
                else
                {
                    this.listaArchivos.Items[i].ForeColor = Color.Black;
                }
            }
            #endregion
        }

        /// <summary>
        /// Gives the expanded node the open-folder image. It then walks up to the top node and
        /// gives it image 3. When the top node itself expands, it gets image 1 and then image 3
        /// again, so the top node always ends with image 3.
        /// </summary>
        private void exploraCarpetas_AfterExpand(object sender, TreeViewEventArgs e)
        {
            e.Node.ImageIndex = 1;
            e.Node.SelectedImageIndex = 1;

            TreeNode nod = e.Node;
            while (nod.Parent != null)
            {
                nod = nod.Parent;
            }
            if (nod != null)
            {
                nod.ImageIndex = 3;
                nod.SelectedImageIndex = 3;
            }

            // Expanding moves the selection to that node. After ExpandAll in cargaPathEnTreeView
            // the selection is reset to the top node.
            this.exploraCarpetas.SelectedNode = e.Node;
        }

        /// <summary>
        /// Disposes the components container, which owns the image lists, the timer and the
        /// tooltip, then the form's controls through the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The combo's SelectedIndexChanged is wired to discos_TextChanged, the
        /// browse list gets sorting, drag and double-click handlers, and the loaded list gets drop,
        /// key and mouse handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFileManager));
            this.exploraCarpetas = new System.Windows.Forms.TreeView();
            this.imagenesTreeView = new System.Windows.Forms.ImageList(this.components);
            this.discos = new System.Windows.Forms.ComboBox();
            this.imagenesDiscos = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.listaArchivos = new System.Windows.Forms.ListView();
            this.label1 = new System.Windows.Forms.Label();
            this.listaArchivosCargados = new System.Windows.Forms.ListView();
            this.label2 = new System.Windows.Forms.Label();
            this.botonSalir = new System.Windows.Forms.Button();
            this.memoriaDisponible = new System.Windows.Forms.Label();
            this.botonAgregarTodos = new System.Windows.Forms.Button();
            this.botonAgregar = new System.Windows.Forms.Button();
            this.botonQuitar = new System.Windows.Forms.Button();
            this.botonQuitarTodos = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.barraProgreso = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // exploraCarpetas
            // 
            this.exploraCarpetas.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.exploraCarpetas.ImageIndex = 0;
            this.exploraCarpetas.ImageList = this.imagenesTreeView;
            this.exploraCarpetas.Location = new System.Drawing.Point(12, 40);
            this.exploraCarpetas.Name = "exploraCarpetas";
            this.exploraCarpetas.SelectedImageIndex = 0;
            this.exploraCarpetas.Size = new System.Drawing.Size(277, 193);
            this.exploraCarpetas.TabIndex = 0;
            this.exploraCarpetas.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.exploraCarpetas_AfterExpand);
            this.exploraCarpetas.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.exploraCarpetas_NodeMouseDoubleClick);
            // 
            // imagenesTreeView
            // 
            this.imagenesTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagenesTreeView.ImageStream")));
            this.imagenesTreeView.TransparentColor = System.Drawing.Color.Transparent;
            this.imagenesTreeView.Images.SetKeyName(0, "Carpeta Cerrada.png");
            this.imagenesTreeView.Images.SetKeyName(1, "Carpeta Abierta.png");
            this.imagenesTreeView.Images.SetKeyName(2, "Carpeta Seleccionada.png");
            this.imagenesTreeView.Images.SetKeyName(3, "Escritorio.png");
            this.imagenesTreeView.Images.SetKeyName(4, "Mis documentos.png");
            this.imagenesTreeView.Images.SetKeyName(5, "Imagenes.png");
            this.imagenesTreeView.Images.SetKeyName(6, "Musica.png");
            this.imagenesTreeView.Images.SetKeyName(7, "Videos.png");
            // 
            // discos
            // 
            this.discos.FormattingEnabled = true;
            this.discos.Location = new System.Drawing.Point(12, 12);
            this.discos.Name = "discos";
            this.discos.Size = new System.Drawing.Size(203, 21);
            this.discos.TabIndex = 2;
            this.discos.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.discos_DrawItem);
            this.discos.SelectedIndexChanged += new System.EventHandler(this.discos_TextChanged);
            // 
            // imagenesDiscos
            // 
            this.imagenesDiscos.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagenesDiscos.ImageStream")));
            this.imagenesDiscos.TransparentColor = System.Drawing.Color.Transparent;
            this.imagenesDiscos.Images.SetKeyName(0, "Disco Duro.png");
            this.imagenesDiscos.Images.SetKeyName(1, "CD.png");
            this.imagenesDiscos.Images.SetKeyName(2, "USB.png");
            this.imagenesDiscos.Images.SetKeyName(3, "Network.png");
            this.imagenesDiscos.Images.SetKeyName(4, "RamDrive.png");
            this.imagenesDiscos.Images.SetKeyName(5, "Unknown.png");
            this.imagenesDiscos.Images.SetKeyName(6, "Not Root Directory.png");
            this.imagenesDiscos.Images.SetKeyName(7, "Escritorio.png");
            this.imagenesDiscos.Images.SetKeyName(8, "Mis documentos.png");
            this.imagenesDiscos.Images.SetKeyName(9, "Imagenes.png");
            this.imagenesDiscos.Images.SetKeyName(10, "Musica.png");
            this.imagenesDiscos.Images.SetKeyName(11, "Videos.png");
            // 
            // listaArchivos
            // 
            this.listaArchivos.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listaArchivos.FullRowSelect = true;
            this.listaArchivos.HideSelection = false;
            this.listaArchivos.Location = new System.Drawing.Point(295, 40);
            this.listaArchivos.Name = "listaArchivos";
            this.listaArchivos.Size = new System.Drawing.Size(713, 179);
            this.listaArchivos.TabIndex = 3;
            this.listaArchivos.UseCompatibleStateImageBehavior = false;
            this.listaArchivos.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listaArchivos_ColumnClick);
            this.listaArchivos.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listaArchivos_MouseDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(295, 222);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(369, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Solo se soportan archivos de equipos con Firmware version v1.0 o superior.";
            // 
            // listaArchivosCargados
            // 
            this.listaArchivosCargados.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listaArchivosCargados.HideSelection = false;
            this.listaArchivosCargados.Location = new System.Drawing.Point(12, 261);
            this.listaArchivosCargados.Name = "listaArchivosCargados";
            this.listaArchivosCargados.Size = new System.Drawing.Size(996, 275);
            this.listaArchivosCargados.TabIndex = 5;
            this.listaArchivosCargados.UseCompatibleStateImageBehavior = false;
            this.listaArchivosCargados.DragDrop += new System.Windows.Forms.DragEventHandler(this.listaArchivosCargados_DragDrop);
            this.listaArchivosCargados.DragEnter += new System.Windows.Forms.DragEventHandler(this.listaArchivosCargados_DragEnter);
            this.listaArchivosCargados.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listaArchivosCargados_KeyDown);
            this.listaArchivosCargados.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listaArchivosCargados_KeyUp);
            this.listaArchivosCargados.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listaArchivosCargados_MouseDown);
            this.listaArchivosCargados.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listaArchivosCargados_MouseUp);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 245);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(164, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Lista de archivos cargados:";
            // 
            // botonSalir
            // 
            this.botonSalir.Location = new System.Drawing.Point(455, 542);
            this.botonSalir.Name = "botonSalir";
            this.botonSalir.Size = new System.Drawing.Size(71, 23);
            this.botonSalir.TabIndex = 7;
            this.botonSalir.Text = "&Salir";
            this.botonSalir.UseVisualStyleBackColor = true;
            this.botonSalir.Click += new System.EventHandler(this.botonSalir_Click);
            // 
            // memoriaDisponible
            // 
            this.memoriaDisponible.AutoSize = true;
            this.memoriaDisponible.Location = new System.Drawing.Point(295, 15);
            this.memoriaDisponible.Name = "memoriaDisponible";
            this.memoriaDisponible.Size = new System.Drawing.Size(105, 13);
            this.memoriaDisponible.TabIndex = 8;
            this.memoriaDisponible.Text = "Memoria Disponible: ";
            this.memoriaDisponible.Visible = false;
            // 
            // botonAgregarTodos
            // 
            this.botonAgregarTodos.Image = ((System.Drawing.Image)(resources.GetObject("botonAgregarTodos.Image")));
            this.botonAgregarTodos.Location = new System.Drawing.Point(873, 222);
            this.botonAgregarTodos.Name = "botonAgregarTodos";
            this.botonAgregarTodos.Size = new System.Drawing.Size(43, 33);
            this.botonAgregarTodos.TabIndex = 9;
            this.toolTip1.SetToolTip(this.botonAgregarTodos, "Agregar Todos");
            this.botonAgregarTodos.UseVisualStyleBackColor = true;
            this.botonAgregarTodos.Click += new System.EventHandler(this.botonAgregarTodos_Click);
            // 
            // botonAgregar
            // 
            this.botonAgregar.Image = ((System.Drawing.Image)(resources.GetObject("botonAgregar.Image")));
            this.botonAgregar.Location = new System.Drawing.Point(833, 222);
            this.botonAgregar.Name = "botonAgregar";
            this.botonAgregar.Size = new System.Drawing.Size(43, 33);
            this.botonAgregar.TabIndex = 10;
            this.toolTip1.SetToolTip(this.botonAgregar, "Agregar");
            this.botonAgregar.UseVisualStyleBackColor = true;
            this.botonAgregar.Click += new System.EventHandler(this.botonAgregar_Click);
            // 
            // botonQuitar
            // 
            this.botonQuitar.Image = ((System.Drawing.Image)(resources.GetObject("botonQuitar.Image")));
            this.botonQuitar.Location = new System.Drawing.Point(925, 222);
            this.botonQuitar.Name = "botonQuitar";
            this.botonQuitar.Size = new System.Drawing.Size(43, 33);
            this.botonQuitar.TabIndex = 12;
            this.toolTip1.SetToolTip(this.botonQuitar, "Quitar");
            this.botonQuitar.UseVisualStyleBackColor = true;
            this.botonQuitar.Click += new System.EventHandler(this.botonQuitar_Click);
            // 
            // botonQuitarTodos
            // 
            this.botonQuitarTodos.Image = ((System.Drawing.Image)(resources.GetObject("botonQuitarTodos.Image")));
            this.botonQuitarTodos.Location = new System.Drawing.Point(965, 222);
            this.botonQuitarTodos.Name = "botonQuitarTodos";
            this.botonQuitarTodos.Size = new System.Drawing.Size(43, 33);
            this.botonQuitarTodos.TabIndex = 11;
            this.toolTip1.SetToolTip(this.botonQuitarTodos, "Quitar Todos");
            this.botonQuitarTodos.UseVisualStyleBackColor = true;
            this.botonQuitarTodos.Click += new System.EventHandler(this.botonQuitarTodos_Click);
            // 
            // barraProgreso
            // 
            this.barraProgreso.ForeColor = System.Drawing.Color.OrangeRed;
            this.barraProgreso.Location = new System.Drawing.Point(195, 245);
            this.barraProgreso.Name = "barraProgreso";
            this.barraProgreso.Size = new System.Drawing.Size(632, 10);
            this.barraProgreso.TabIndex = 13;
            this.barraProgreso.Visible = false;
            // 
            // frmFileManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1020, 577);
            this.Controls.Add(this.barraProgreso);
            this.Controls.Add(this.botonQuitar);
            this.Controls.Add(this.botonQuitarTodos);
            this.Controls.Add(this.botonAgregar);
            this.Controls.Add(this.botonAgregarTodos);
            this.Controls.Add(this.memoriaDisponible);
            this.Controls.Add(this.botonSalir);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.listaArchivosCargados);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listaArchivos);
            this.Controls.Add(this.discos);
            this.Controls.Add(this.exploraCarpetas);
            this.Name = "frmFileManager";
            this.Text = "Gestor de Archivos";
            this.Load += new System.EventHandler(this.frmFileManager_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
