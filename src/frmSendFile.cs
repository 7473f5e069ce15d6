/*
 * Lists the plot's Muestreo files whose lap number is 0 and sends the selected ones, either by
 * mail as one zip or by copying them, zipped or not, to a place the user picks. Both send paths
 * first empty a Temp folder beside the executable. They can then render a screen capture into it:
 * the plot image with the loaded-Muestreo table drawn over it. A zip is built there as
 * Archivos.zip through zipearArchivos, which reads each path from the hidden first column of the
 * selected rows, and a frmEspera window shows while zipping and copying. Temporary files the copy
 * path leaves behind are removed by the next send or by Salir.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Drawing.Drawing2D;
using ICSharpCode.SharpZipLib.Zip;

namespace CSampler_Pro
{
    public partial class frmSendFile : Form
    {
        public frmSendFile(ixlefenPlot tinchoplot)
        {
            InitializeComponent();

            tp = tinchoplot;
        }

        /// <summary>
        /// Plot that supplies the Muestreo list, plus the table control and the image used for the
        /// capture.
        /// </summary>
        public ixlefenPlot tp;
        /// <summary>
        /// Wait window, replaced by a new frmEspera each time one is shown.
        /// </summary>
        frmEspera pantallaEspera;

        private void frmSendFile_Load(object sender, EventArgs e)
        {
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;

            // Must run before any borraArchivosTemp call, because Directory.GetFiles throws when
            // the Temp folder is missing.
            creaCarpetaTemp();

            listaArchivosCargados.HeaderStyle = ColumnHeaderStyle.Clickable;
            listaArchivosCargados.View = View.Details;
            listaArchivosCargados.Columns.Add("Path");
            listaArchivosCargados.Columns.Add("Archivo");
            listaArchivosCargados.Columns.Add("Fecha/Hora");
            listaArchivosCargados.Columns.Add("Duración");
            listaArchivosCargados.Columns.Add("Piloto");
            listaArchivosCargados.Columns.Add("Vueltas");
            // Column 0 keeps the full file path hidden at width 0; zipping and plain copying read
            // it back from each selected row's Text.
            listaArchivosCargados.Columns[0].Width = 0;

            muestraListaArchivosCargados();
        }

        /// <summary>
        /// Rebuilds the rows from tp.getLista(), adding one per Muestreo whose getNroVuelta()
        /// parses as 0, with its file name, date/time, duration, pilot and total laps.
        /// </summary>
        public void muestraListaArchivosCargados()
        {
            listaArchivosCargados.Items.Clear();
            List<Muestreo> listaMuestreos = tp.getLista();

            for (int i = 0; i < listaMuestreos.Count(); i++)
            {
                string archivoPath = listaMuestreos[i].getArchivoPla();
                string numero = (i + 1).ToString();
                string archivoNombre = Path.GetFileName(archivoPath);
                string fecha = listaMuestreos[i].getFechaHora();
                string piloto = listaMuestreos[i].getPiloto();
                string motor = listaMuestreos[i].getMotor();
                string lugar = listaMuestreos[i].getLugar();
                string circuito = listaMuestreos[i].getCircuito();
                string vehiculo = listaMuestreos[i].getVehiculoDESC();
                string vueltas = listaMuestreos[i].getCantTotalVueltas().ToString();
                string nroVuelta = listaMuestreos[i].getNroVuelta().ToString();
                string duracion = listaMuestreos[i].getDuracionString();
                string modEquipo = listaMuestreos[i].getModEquipo();
                string serNumber = listaMuestreos[i].getNroSerie();
                string firmware = listaMuestreos[i].getVersFirmware();
                string protocolo = listaMuestreos[i].getProtocolo();
                string comment = listaMuestreos[i].getComentarios();

                ListViewItem item = new ListViewItem();
                item.Text = archivoPath;
                item.SubItems.Add(archivoNombre);
                item.SubItems.Add(fecha);
                item.SubItems.Add(duracion);
                item.SubItems.Add(piloto);
                item.SubItems.Add(vueltas);

                if (int.Parse(nroVuelta) == 0)
                    listaArchivosCargados.Items.Add(item);
            }

            listaArchivosCargados.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
            listaArchivosCargados.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
            listaArchivosCargados.AutoResizeColumn(3, ColumnHeaderAutoResizeStyle.ColumnContent);
            listaArchivosCargados.AutoResizeColumn(4, ColumnHeaderAutoResizeStyle.ColumnContent);
            // The laps column is sized to its header rather than to its numbers.
            listaArchivosCargados.AutoResizeColumn(5, ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        private void botonSalir_Click(object sender, EventArgs e)
        {
            // Deletes the temporary capture and zip before the form goes away.
            borraArchivosTemp();
            // Closing first ends the modal loop, which enables the other windows again. Under Mono,
            // disposing alone leaves them disabled.
            this.Close();
            this.Dispose();
        }

        private void botonEnviarEmail_Click(object sender, EventArgs e)
        {
            // Clears Temp first so that a capture or zip from an earlier send cannot be attached.
            borraArchivosTemp();

            // An empty list and an empty selection both end here with the same message.
            if (listaArchivosCargados.Items.Count == 0)
            {
                MessageBox.Show("No hay archivos seleccionados...");
                return;
            }

            if (listaArchivosCargados.SelectedItems.Count == 0)
            {
                MessageBox.Show("No hay archivos seleccionados...");
                return;
            }

            // Mail always sends a zip, so the option is forced on and stays checked for later
            // copies.
            opcionComprimir.Checked = true;

            string pathImagenFileTemp = getCarpetaTemp() + "\\Captura.jpg";

            this.Cursor = Cursors.WaitCursor;

            if (opcionInluirCapturaPantalla.Checked)
            {
                try
                {
                    // Draws the table control into its own bitmap and lets tp paint the table rows
                    // onto it. It then overlays the result on a copy of tp.getImagen(), left edge
                    // at getzonaGrafXizq() and top at 0.
                    Bitmap graphImgTablaMuestreos = new Bitmap(tp.getTablaMuestreosCargados().Width, tp.getTablaMuestreosCargados().Height);

                    tp.getTablaMuestreosCargados().DrawToBitmap(graphImgTablaMuestreos, new Rectangle(0, 0, tp.getTablaMuestreosCargados().Width, tp.getTablaMuestreosCargados().Height));
                    tp.dibujaFilasTablaMuestreos(graphImgTablaMuestreos);

                    Bitmap image = new Bitmap(tp.getImagen());

                    Graphics g = Graphics.FromImage(image);
                    // SourceCopy replaces the target pixels with the table's instead of blending
                    // them.
                    g.CompositingMode = CompositingMode.SourceCopy;
                    // libgdiplus clears the rest of the image unless the copy is clipped to the table.
                    g.SetClip(new Rectangle(tp.getzonaGrafXizq(), 0, graphImgTablaMuestreos.Width, graphImgTablaMuestreos.Height));
                    g.DrawImage(graphImgTablaMuestreos, tp.getzonaGrafXizq(), 0);

                    // Saved through a managed stream, which maps the "\\" path like every other file
                    // here; a bare file name goes to libgdiplus as it is. PNG is what Save(name) writes.
                    using (FileStream archivoCaptura = File.Create(pathImagenFileTemp))
                        image.Save(archivoCaptura, System.Drawing.Imaging.ImageFormat.Png);

                    g.Dispose();
                    image.Dispose();

                    graphImgTablaMuestreos.Dispose();
                }
                catch (Exception e2)
                {
                    // A failed capture restores the cursor and stops the send before anything is
                    // zipped.
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("Error al capturar pantalla: " + e2.Message.ToString());
                    return;
                }
            }
            else
                pathImagenFileTemp = "";

            // An empty pathImagenFileTemp tells zipearArchivos and the cleanup steps that there is
            // no capture.
            string pathZipFile = getCarpetaTemp() + "\\Archivos.zip";

            // Shown modeless and refreshed at once so its message paints before zipping blocks the
            // UI thread.
            pantallaEspera = new frmEspera();
            pantallaEspera.cerrarAhora = false;
            pantallaEspera.setMensaje("Comprimiendo archivos...");
            pantallaEspera.TopMost = true;
            pantallaEspera.AllowTransparency = true;
            pantallaEspera.Opacity = 1;
            pantallaEspera.Show();
            pantallaEspera.Refresh();

            // On failure cerrarAhora is set without a Close call, and the method returns after
            // restoring the cursor.
            if (!zipearArchivos(pathZipFile, pathImagenFileTemp))
            {
                pantallaEspera.cerrarAhora = true;
                this.Cursor = Cursors.Default;
                MessageBox.Show("Error al crear archivo ZIP...");
                return;
            }

            pantallaEspera.cerrarAhora = true;
            pantallaEspera.Close();

            try
            {
                // Builds a mail message with a subject and Archivos.zip attached, then shows it;
                // the zip stays in Temp until the next send or Salir clears it.
                MapiMailMessage message = new MapiMailMessage("Archivos CSampler Pro", "");
                message.Recipients.Add("@");
                message.Files.Add(pathZipFile);
                message.ShowDialog();
            }
            catch (Exception e3)
            {
                // Any mail error restores the cursor and ends the send.
                this.Cursor = Cursors.Default;
                MessageBox.Show("Error: " + e3.Message.ToString());
                return;
            }

            this.Cursor = Cursors.Default;
        }

        private void botonCopiarA_Click(object sender, EventArgs e)
        {
            // Same Temp clearing and selection checks as botonEnviarEmail_Click, and the same
            // capture below.
            borraArchivosTemp();

            if (listaArchivosCargados.Items.Count == 0)
            {
                MessageBox.Show("No hay archivos seleccionados...");
                return;
            }

            if (listaArchivosCargados.SelectedItems.Count == 0)
            {
                MessageBox.Show("No hay archivos seleccionados...");
                return;
            }

            string pathImagenFileTemp = getCarpetaTemp() + "\\Captura.jpg";

            this.Cursor = Cursors.WaitCursor;

            if (opcionInluirCapturaPantalla.Checked)
            {
                try
                {
                    Bitmap graphImgTablaMuestreos = new Bitmap(tp.getTablaMuestreosCargados().Width, tp.getTablaMuestreosCargados().Height);

                    tp.getTablaMuestreosCargados().DrawToBitmap(graphImgTablaMuestreos, new Rectangle(0, 0, tp.getTablaMuestreosCargados().Width, tp.getTablaMuestreosCargados().Height));
                    tp.dibujaFilasTablaMuestreos(graphImgTablaMuestreos);

                    Bitmap image = new Bitmap(tp.getImagen());

                    Graphics g = Graphics.FromImage(image);
                    g.CompositingMode = CompositingMode.SourceCopy;
                    // libgdiplus clears the rest of the image unless the copy is clipped to the table.
                    g.SetClip(new Rectangle(tp.getzonaGrafXizq(), 0, graphImgTablaMuestreos.Width, graphImgTablaMuestreos.Height));
                    g.DrawImage(graphImgTablaMuestreos, tp.getzonaGrafXizq(), 0);

                    // Through a managed stream, as in botonEnviarEmail_Click.
                    using (FileStream archivoCaptura = File.Create(pathImagenFileTemp))
                        image.Save(archivoCaptura, System.Drawing.Imaging.ImageFormat.Png);

                    g.Dispose();
                    image.Dispose();

                    graphImgTablaMuestreos.Dispose();
                }
                catch (Exception e2)
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("Error al capturar pantalla: " + e2.Message.ToString());
                    return;
                }
            }
            else
                pathImagenFileTemp = "";

            // With compression the files go into one zip that is then copied to a chosen name;
            // without it each selected file is copied into a chosen folder.
            if (opcionComprimir.Checked)
            {
                string pathZipFile = getCarpetaTemp() + "\\Archivos.zip";

                pantallaEspera = new frmEspera();
                pantallaEspera.cerrarAhora = false;
                pantallaEspera.setMensaje("Comprimiendo archivos...");
                pantallaEspera.TopMost = true;
                pantallaEspera.AllowTransparency = true;
                pantallaEspera.Opacity = 1;
                pantallaEspera.Show();
                pantallaEspera.Refresh();

                if (!zipearArchivos(pathZipFile, pathImagenFileTemp))
                {
                    pantallaEspera.cerrarAhora = true;
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("Error al crear archivo ZIP...");
                    return;
                }

                pantallaEspera.cerrarAhora = true;
                pantallaEspera.Close();

                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Title = "Grabar Archivo Como...";
                saveFileDialog1.Filter = "Archivos ZIP (*.zip)|*.*";
                saveFileDialog1.RestoreDirectory = true;
                saveFileDialog1.AddExtension = true;
                saveFileDialog1.OverwritePrompt = true;
                saveFileDialog1.DefaultExt = "zip";

                // Cancel takes the else branch, which deletes the temp zip and capture and returns
                // without the success message.
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string ext = System.IO.Path.GetExtension(saveFileDialog1.FileName);
                    string nombre = saveFileDialog1.FileName;

                    // Appends .zip unless the name already ends with it in any case: "datos"
                    // becomes "datos.zip", "datos.ZIP" stays as it is, and "datos.txt" becomes
                    // "datos.txt.zip".
                    if (ext.ToString().ToLower() != ".zip")
                    {
                        ext = ".zip";
                        nombre = nombre + ext;
                    }

                    pantallaEspera = new frmEspera();
                    pantallaEspera.cerrarAhora = false;
                    pantallaEspera.setMensaje("Copiando archivo ZIP...");
                    pantallaEspera.TopMost = true;
                    pantallaEspera.AllowTransparency = true;
                    pantallaEspera.Opacity = 1;
                    pantallaEspera.Show();
                    pantallaEspera.Refresh();

                    try
                    {
                        // Overwrites an existing target, which OverwritePrompt has already let the
                        // user confirm.
                        File.Copy(pathZipFile, nombre, true);
                    }
                    catch (Exception e4)
                    {
                        // On a failed copy the temp files are deleted before the copy error is
                        // shown; if deleting also fails, only that error is shown.
                        pantallaEspera.cerrarAhora = true;
                        try
                        {
                            File.Delete(pathZipFile);
                            if (pathImagenFileTemp != "")
                                File.Delete(pathImagenFileTemp);
                        }
                        catch (Exception e6)
                        {
                            this.Cursor = Cursors.Default;
                            MessageBox.Show("Error al borrar archivos temporales: " + e6.Message.ToString());
                            return;
                        }

                        this.Cursor = Cursors.Default;
                        MessageBox.Show("Error al copiar el archivo: " + e4.Message.ToString());
                        return;
                    }

                    pantallaEspera.cerrarAhora = true;
                    pantallaEspera.Close();

                    // After a good copy the temp zip and capture are removed, and a failure here
                    // skips the success message.
                    try
                    {
                        File.Delete(pathZipFile);
                        if (pathImagenFileTemp != "")
                            File.Delete(pathImagenFileTemp);
                    }
                    catch (Exception e5)
                    {
                        this.Cursor = Cursors.Default;
                        MessageBox.Show("Error al borrar archivos temporales: " + e5.Message.ToString());
                        return;
                    }
                }
                else
                {
                    try
                    {
                        File.Delete(pathZipFile);
                        if (pathImagenFileTemp != "")
                            File.Delete(pathImagenFileTemp);
                    }
                    catch (Exception e8)
                    {
                        this.Cursor = Cursors.Default;
                        MessageBox.Show("Error al borrar archivos temporales: " + e8.Message.ToString());
                        return;
                    }

                    this.Cursor = Cursors.Default;
                    return;
                }
            }
            else
            {
                string carpetaDestino = "";
                FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    carpetaDestino = folderBrowserDialog1.SelectedPath;

                // A cancelled folder dialog leaves carpetaDestino empty, which ends the copy.
                if (carpetaDestino == "")
                {
                    this.Cursor = Cursors.Default;
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                string archivoNombre = "";
                
                try
                {
                    // Each selected file goes into the folder under its own name, overwriting a
                    // file of that name; the first failure stops the rest and jumps to the catch
                    // below.
                    for (int i = 0; i <= listaArchivosCargados.SelectedItems.Count - 1; i++)
                    {
                        string archivoPath = listaArchivosCargados.SelectedItems[i].Text.ToString();
                        archivoNombre = Path.GetFileName(archivoPath);
                        File.Copy(archivoPath, carpetaDestino + "\\" + archivoNombre, true);
                    }

                    if (opcionInluirCapturaPantalla.Checked)
                    {
                        // When the capture exists in Temp the user names its copy, with .jpg added
                        // as for the zip name. Cancelling here ends without the success message
                        // after the data files are already copied.
                        if (File.Exists(pathImagenFileTemp))
                        {
                            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                            saveFileDialog1.Title = "Grabar Archivo Como...";
                            saveFileDialog1.Filter = "Archivos JPG (*.jpg)|*.*";
                            saveFileDialog1.RestoreDirectory = true;
                            saveFileDialog1.AddExtension = true;
                            saveFileDialog1.OverwritePrompt = true;
                            saveFileDialog1.InitialDirectory = carpetaDestino;
                            saveFileDialog1.DefaultExt = "jpg";

                            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                            {
                                string ext = System.IO.Path.GetExtension(saveFileDialog1.FileName);
                                string nombre = saveFileDialog1.FileName;

                                if (ext.ToString().ToLower() != ".jpg")
                                {
                                    ext = ".jpg";
                                    nombre = nombre + ext;
                                }

                                File.Copy(pathImagenFileTemp, nombre, true);
                            }
                            else
                            {
                                this.Cursor = Cursors.Default;
                                return;
                            }
                        }
                        else
                            File.Copy(pathImagenFileTemp, carpetaDestino + "\\" + getSiguienteNombreArchivoCaptura(carpetaDestino), true);
                    }
                }
                catch (Exception e7)
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("Error al copiar archivo/s: " + e7.Message.ToString());
                    return;
                }
            }

            this.Cursor = Cursors.Default;

            // Reached only when every step of the chosen path succeeded.
            MessageBox.Show("Archivo/s copiado/s exitosamente...");
        }

        /// <summary>
        /// Writes one entry per selected row to Archivos.zip, named by file name only and dated
        /// now, plus the capture when its path is not empty. Each file is read whole into memory
        /// before its entry is written. Level 1 is the fastest, lightest setting on SharpZipLib's
        /// 0–9 scale. Any exception gives false; reaching Finish and Close gives true.
        /// </summary>
        private bool zipearArchivos(string pathZipFile, string pathImagenFileTemp)
        {
            try
            {
                int nivelCompresion = 1;
                // Disposed when the try block is left, by an exception too, so a failed zip does not
                // keep Archivos.zip open.
                using ZipOutputStream zip = new ZipOutputStream(File.Create(pathZipFile));
                zip.SetLevel(nivelCompresion);

                for (int i = 0; i <= listaArchivosCargados.SelectedItems.Count - 1; i++)
                {
                    string archivoPath = listaArchivosCargados.SelectedItems[i].Text.ToString();
                    ZipEntry entrada = new ZipEntry(Path.GetFileName(archivoPath));
                    entrada.DateTime = DateTime.Now;

                    using (FileStream archivo = File.OpenRead(archivoPath))
                    {
                        byte[] datos = new byte[archivo.Length];
                        archivo.Read(datos, 0, datos.Length);
                        entrada.Size = archivo.Length;
                        archivo.Close();

                        zip.PutNextEntry(entrada);
                        zip.Write(datos, 0, datos.Length);
                    }
                }

                if (pathImagenFileTemp != "")
                {
                    ZipEntry entradaImagen = new ZipEntry(Path.GetFileName(pathImagenFileTemp));
                    entradaImagen.DateTime = DateTime.Now;

                    using (FileStream archivoImagen = File.OpenRead(pathImagenFileTemp))
                    {
                        byte[] datosImagen = new byte[archivoImagen.Length];
                        archivoImagen.Read(datosImagen, 0, datosImagen.Length);
                        entradaImagen.Size = archivoImagen.Length;
                        archivoImagen.Close();

                        zip.PutNextEntry(entradaImagen);
                        zip.Write(datosImagen, 0, datosImagen.Length);
                    }
                }

                zip.Finish();
                zip.Close();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates Temp beside the executable if it is missing; getCarpetaTemp builds the same
        /// path.
        /// </summary>
        public void creaCarpetaTemp()
        {
            string pathTemp = Path.GetDirectoryName(Application.ExecutablePath) + "\\Temp";

            if (!Directory.Exists(pathTemp))
                Directory.CreateDirectory(pathTemp);
        }

        public string getCarpetaTemp()
        {
            return Path.GetDirectoryName(Application.ExecutablePath) + "\\Temp";
        }

        /// <summary>
        /// Deletes every file directly inside Temp and leaves subfolders alone; a file that cannot
        /// be deleted throws and stops the rest.
        /// </summary>
        public void borraArchivosTemp()
        {
            Array.ForEach(Directory.GetFiles(getCarpetaTemp() + "\\"), delegate(string path) { File.Delete(path); });
        }

        /// <summary>
        /// Returns the first free capture name in carpeta, as a file name only. If Captura.jpg and
        /// Captura_1.jpg exist, the loop tries Captura_1.jpg, then Captura_2.jpg, and returns
        /// "Captura_2.jpg".
        /// </summary>
        public string getSiguienteNombreArchivoCaptura(string carpeta)
        {
            string archivoCaptura = carpeta + "\\Captura.jpg";

            int jj = 1;

            while (File.Exists(archivoCaptura))
            {
                archivoCaptura = carpeta + "\\Captura_" + jj.ToString() + ".jpg";
                jj++;
            }

            return Path.GetFileName(archivoCaptura);
        }
    }
}
