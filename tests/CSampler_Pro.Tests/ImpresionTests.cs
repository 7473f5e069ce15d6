/*
 * Checks that the chart prints and that the help button works, by driving the real main window.
 * The first test loads a temporary .pla recording with the "Corr Speed" filter. It then runs the
 * plot's private Tmpdoc_Print handler into an in-memory preview page and counts pixels where the
 * margins and the screen-to-page scale place the table and the curve. The second test answers the
 * preview and printer dialogs from a timer while ImprimeGrafico blocks. The help tests put a
 * recording xdg-open script first on PATH, or move the manual away, and check what the button
 * does.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CSampler_Pro.Tests
{
    public class ImpresionTests
    {
        /// <summary>
        /// Counts the pixels of zona for which condicion holds, reading each one with GetPixel.
        /// Right and Bottom are exclusive, so a 10×5 zone tests 50 pixels, and zona must lie inside
        /// the bitmap.
        /// </summary>
        private static int contar(Bitmap pagina, Rectangle zona, Func<Color, bool> condicion)
        {
            int n = 0;
            for (int x = zona.Left; x < zona.Right; x++)
                for (int y = zona.Top; y < zona.Bottom; y++)
                    if (condicion(pagina.GetPixel(x, y)))
                        n++;
            return n;
        }

        [Fact]
        public void LaPaginaImpresaMuestraElGraficoYLaTablaDeArchivos()
        {
            // A fresh Guid in the name keeps repeated or parallel runs from sharing the temporary
            // recording.
            string archivo = Path.Combine(Path.GetTempPath(), "impresion-" + Guid.NewGuid().ToString("N") + ".pla");
            PlaFile.Simple(laps: 1).Write(archivo);

            using (frmMain ventana = Programa.Abrir())
            {
                ixlefenPlot tp = ventana.TP;
                // Once loaded, index 0 is the whole recording and later indices are its laps.
                Assert.True(tp.agregaMuestreo(archivo));
                tp.setVisibleMuestreo(0, true);
                tp.getPanel(0).getGrupoRenderable(0).agregaFiltro("Corr Speed");
                // Both refreshes run before printing, so the image and table sizes read below
                // already reflect the loaded file.
                tp.refrescaGrafico();
                tp.refrescaInterface();

                var documento = new PrintDocument();
                Rectangle margenes = Rectangle.Empty;
                // Tmpdoc_Print is not public, so a handler is bound to tp by method name. Handlers
                // run in the order added, so the plot draws its page before the next handler
                // records the margins.
                documento.PrintPage += (PrintPageEventHandler)Delegate.CreateDelegate(typeof(PrintPageEventHandler), tp, "Tmpdoc_Print");
                documento.PrintPage += (s, e) => margenes = e.MarginBounds;
                // A PreviewPrintController renders each page to an image in memory, so Print needs
                // no printer.
                var vista = new PreviewPrintController();
                documento.PrintController = vista;
                documento.Print();

                // The first preview page is copied into a Bitmap so that GetPixel can read it.
                Bitmap pagina = new Bitmap(vista.GetPreviewPageInfo()[0].Image);
                // These are the factors from the on-screen plot image to the printable area; for
                // example, a 1000 px wide image printed into 800 px of margins gives escalaX =
                // 0.8.
                float escalaX = (float)margenes.Width / tp.getImagen().Width;
                float escalaY = (float)margenes.Height / tp.getImagen().Height;
                ListView tabla = tp.getTablaMuestreosCargados();
                // The table is expected at the top margin, shifted right by the scaled left edge
                // of the graph zone. With getzonaGrafXizq = 60 and escalaX = 0.8, it starts 48 px
                // right of margenes.Left.
                Rectangle zonaTabla = new Rectangle(margenes.Left + (int)(tp.getzonaGrafXizq() * escalaX), margenes.Top, (int)(tabla.Width * escalaX), (int)(tabla.Height * escalaY));
                // The curve is searched from 10 px below the table down to the bottom margin,
                // across the table's width.
                Rectangle zonaGrafico = Rectangle.FromLTRB(zonaTabla.Left, zonaTabla.Bottom + 10, zonaTabla.Right, margenes.Bottom);

                // The table's row (file label and description) is drawn over the plot, and the
                // speed curve in its colour below it.
                Color colorCurva = tp.getPanel(0).getGrupoRenderable(0).getCanalVisualizado(0).getColorCanal();
                // More than 50 pixels darker than 100 in every channel are taken as the row's
                // printed text.
                Assert.True(contar(pagina, zonaTabla, c => c.R < 100 && c.G < 100 && c.B < 100) > 50);
                // A pixel counts as curve colour when its summed channel differences stay below
                // 60, so a pixel off by 20 in each channel (sum 60) does not count. More than 300
                // such pixels are required.
                Assert.True(contar(pagina, zonaGrafico, c => Math.Abs(c.R - colorCurva.R) + Math.Abs(c.G - colorCurva.G) + Math.Abs(c.B - colorCurva.B) < 60) > 300);
            }
        }
    
        [Fact]
        public void ConfigurarImpresoraEnLaVistaPreviaEditaElDocumento()
        {
            string archivo = Path.Combine(Path.GetTempPath(), "impresora-" + Guid.NewGuid().ToString("N") + ".pla");
            PlaFile.Simple(laps: 1).Write(archivo);
            using (frmMain ventana = Programa.Abrir())
            {
                Assert.True(ventana.TP.agregaMuestreo(archivo));
                Form vista = null;
                Exception error = null;
                decimal copias = 0;
                // A Windows Forms timer ticks on the UI thread, so it keeps firing inside the
                // modal loop of the preview that ImprimeGrafico opens.
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // The open forms are copied to a list first, because closing a dialog changes
                    // Application.OpenForms during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        // The vista check makes the preview be handled only once, although the
                        // timer keeps ticking until it is disposed.
                        if (f is PrintPreviewDialog && vista == null)
                        {
                            // The document asks for two copies; its "Configurar Impresora" button, then the preview is closed.
                            vista = f;
                            ((PrintPreviewDialog)f).Document.PrinterSettings.Copies = 2;
                            // BeginInvoke lets this tick return before the handler opens the
                            // printer dialog, so the same timer can answer that dialog in the else
                            // branch.
                            f.BeginInvoke(new Action(() =>
                            {
                                // Exceptions are kept in error and asserted only after
                                // ImprimeGrafico returns. A failure inside the handler arrives
                                // wrapped by reflection's Invoke.
                                try { Programa.Llamar(f, "ConfiguracionImpresora", null, EventArgs.Empty); }
                                catch (Exception ex) { error = ex; }
                                // Closing the preview ends the modal call, which lets
                                // ImprimeGrafico return.
                                f.Close();
                            }));
                        }
                        else if (!(f is PrintPreviewDialog))
                        {
                            // The printer dialog shows the document's settings. (Mono's OK fails on its page range.)
                            copias = f.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<NumericUpDown>()).Single().Value;
                            // Single throws unless the dialog has exactly one Cancel button.
                            f.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
                        }
                    }
                };
                timer.Start();
                // This call blocks until the timer closes the preview.
                ventana.TP.ImprimeGrafico();
                timer.Dispose();

                Assert.Null(error);
                // The printer dialog showed the 2 copies set on the preview's document, so it
                // edits that document's settings.
                Assert.Equal(2, copias);
            }
            File.Delete(archivo);
        }

        [Fact]
        public void AyudaAbreElManualConElVisorDelEscritorio()
        {
            string carpeta = Path.Combine(Path.GetTempPath(), "visor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            string pedido = Path.Combine(carpeta, "pedido.txt");
            File.WriteAllText(Path.Combine(carpeta, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + pedido + "\n");
            // The script must be executable before the click, so the test waits for chmod to exit.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(carpeta, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // With the temporary folder first on PATH, its script is found before any installed
            // xdg-open; the colon is the Unix separator.
            Environment.SetEnvironmentVariable("PATH", carpeta + ":" + path);
            try
            {
                using (frmMain ventana = Programa.Abrir())
                {
                    // An empty result means no modal dialog opened while the button was pressed.
                    Assert.Empty(Programa.Responder(DialogResult.OK, () => Programa.Pulsar(ventana, "botonAyuda")));
                    // The viewer runs as its own process, so the test polls for up to 50 × 100 ms
                    // = 5 s.
                    for (int i = 0; i < 50 && !File.Exists(pedido); i++)
                        System.Threading.Thread.Sleep(100);
                    string manual = Path.Combine(Path.GetDirectoryName(typeof(frmMain).Assembly.Location), "Manual_CSampler.pdf");
                    // The path passed to the viewer is the manual beside the program's assembly,
                    // and the file itself starts with the PDF signature.
                    Assert.Equal(manual, File.ReadAllText(pedido).Trim());
                    Assert.StartsWith("%PDF", File.ReadAllText(manual));
                }
            }
            finally
            {
                // PATH is restored in finally, even when an assertion fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void SinManualAyudaDiceQueNoEstaDisponible()
        {
            string manual = Path.Combine(Path.GetDirectoryName(typeof(frmMain).Assembly.Location), "Manual_CSampler.pdf");
            // The manual is renamed, not deleted, so finally can put it back.
            File.Move(manual, manual + ".quitado");
            try
            {
                using (frmMain ventana = Programa.Abrir())
                    Assert.Equal(new[] { ": Ayuda no disponible." }, Programa.Responder(DialogResult.OK, () => Programa.Pulsar(ventana, "botonAyuda")));
            }
            finally
            {
                File.Move(manual + ".quitado", manual);
            }
        }
    }
}
