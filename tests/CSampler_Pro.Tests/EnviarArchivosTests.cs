/*
 * Tests sending the loaded recordings by e-mail as a zip. The main window's send button opens
 * frmSendFile modally, so each UI test starts a 50 ms WinForms timer before pressing that button.
 * On the first tick that finds the send form visible, the timer stops, the tick drives the form,
 * and then it presses Salir so the modal call can return. A failure inside the tick is captured
 * with ExceptionDispatchInfo and rethrown after the modal call, because an exception thrown in the
 * tick would surface inside the message loop and not in the test. Each instance works in its own
 * temp folder and points CSAMPLER_MAIL_DIR at a subfolder of it; Dispose clears the variable and
 * deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

using static CSampler_Pro.Tests.Programa;

namespace CSampler_Pro.Tests
{
    // Sending the loaded recordings as a zip by e-mail (frmSendFile, MapiMailMessage). The mail
    // program is the MAPI32.DLL stand-in, which writes each message into CSAMPLER_MAIL_DIR.
    public class EnviarArchivosTests : IDisposable
    {
        /// <summary>
        /// The Guid suffix gives every test instance a separate folder, so runs never share written
        /// messages or zips.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "enviar_" + Guid.NewGuid().ToString("N"));
        readonly string correo;

        public EnviarArchivosTests()
        {
            Directory.CreateDirectory(dir);
            // The mail folder is not created here. The last test puts a plain file at this path so
            // that a folder cannot be made under it.
            correo = Path.Combine(dir, "correo");
            // Environment variables are process-wide, which is why Dispose sets this one back to
            // null before deleting the folder.
            Environment.SetEnvironmentVariable("CSAMPLER_MAIL_DIR", correo);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("CSAMPLER_MAIL_DIR", null);
            Directory.Delete(dir, true);
        }


        [Fact]
        public void EnviarEmailComprimeLasGrabacionesSeleccionadasYLasAdjuntaAUnMensajeNuevo()
        {
            using (var ventana = Programa.Abrir())
            {
                string a = Path.Combine(dir, "a.pla"), b = Path.Combine(dir, "b.pla");
                PlaFile.Simple(laps: 1).Write(a);
                // The second recording has two laps and a different driver, so its bytes differ
                // from the first file and the byte comparison below can tell them apart.
                var pb = PlaFile.Simple(laps: 2); pb.Piloto = "M. Gomez"; pb.Write(b);
                // Both files must load, so that the send form lists exactly two rows to select.
                Assert.True(ventana.TP.agregaMuestreo(a));
                Assert.True(ventana.TP.agregaMuestreo(b));

                // Both are assigned inside the tick and read after the modal call returns. If
                // either is still null, the tick never got that far.
                string[] entradas = null, vistos = null;
                ExceptionDispatchInfo error = null;
                // The timer keeps ticking until the send form is visible, then stops itself so
                // that its body runs only once.
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // A form that exists but is not yet visible is skipped, and a later tick tries
                    // again.
                    var envio = Application.OpenForms.OfType<frmSendFile>().FirstOrDefault(f => f.Visible);
                    if (envio == null) return;
                    timer.Stop();
                    try
                    {
                        var lista = Campo<ListView>(envio, "listaArchivosCargados");
                        Assert.Equal(2, lista.Items.Count);
                        foreach (ListViewItem item in lista.Items) item.Selected = true;
                        Campo<CheckBox>(envio, "opcionInluirCapturaPantalla").Checked = true;
                        // Responder answers with OK any dialog shown during the click. The test
                        // later requires its returned list to be empty, so a successful send must
                        // show no dialog at all.
                        vistos = Programa.Responder(DialogResult.OK, () => Llamar(envio, "botonEnviarEmail_Click", null, EventArgs.Empty));

                        // The wait form must already be closed when the click handler returns.
                        Assert.Empty(Application.OpenForms.OfType<frmEspera>());
                        // Single fails if zero or several message files were written, so the send
                        // produces exactly one message.
                        string[] mensaje = File.ReadAllLines(Directory.GetFiles(correo).Single());
                        Assert.Equal("Subject: Archivos CSampler Pro", mensaje[0]);
                        Assert.Equal("To: @", mensaje[1]);
                        // Cuts out the path between the "Attachment: " prefix and the "
                        // (Archivos.zip)" suffix. For example, "Attachment: /tmp/e/Archivos.zip
                        // (Archivos.zip)" gives "/tmp/e/Archivos.zip".
                        string zip = mensaje[2].Substring("Attachment: ".Length, mensaje[2].Length - "Attachment: ".Length - " (Archivos.zip)".Length);
                        Assert.EndsWith("Archivos.zip", zip);
                        using (var z = new ZipFile(zip))
                        {
                            entradas = z.Cast<ZipEntry>().Select(en => en.Name).ToArray();
                            // Compares b.pla with its zip entry byte for byte; the reader reads
                            // exactly as many bytes as the file on disk holds.
                            Assert.Equal(File.ReadAllBytes(b), new BinaryReader(z.GetInputStream(z.GetEntry("b.pla"))).ReadBytes((int)new FileInfo(b).Length));
                            // The capture keeps the plot around the recordings table pasted on it.
                            using (var captura = new System.Drawing.Bitmap(z.GetInputStream(z.GetEntry("Captura.jpg"))))
                                Assert.Equal(System.Drawing.Color.White.ToArgb(), captura.GetPixel(captura.Width / 2, captura.Height - 1).ToArgb());
                        }
                    }
                    catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
                    // Runs even after a failure, so the modal form still closes and the call on
                    // the main window can return.
                    Llamar(envio, "botonSalir_Click", null, EventArgs.Empty);
                };
                timer.Start();
                // Blocks while the send form is shown modally; the timer keeps ticking inside that
                // form's message loop.
                Llamar(ventana, "botonEnviarArchivos_Click", null, EventArgs.Empty);
                timer.Dispose();
                // Rethrows the captured failure with its original stack trace.
                error?.Throw();

                Assert.Empty(vistos);
                // Entry order is part of the check: both recordings in load order, then the screen
                // capture.
                Assert.Equal(new[] { "a.pla", "b.pla", "Captura.jpg" }, entradas);
                // The main window must be enabled again once the send form has closed.
                Assert.True(ventana.Enabled);
            }
        }

        [Fact]
        public void UnaGrabacionQueFaltaAlComprimirAvisaYNoDejaElZipAbierto()
        {
            using (var ventana = Programa.Abrir())
            {
                string a = Path.Combine(dir, "a.pla");
                PlaFile.Simple(laps: 1).Write(a);
                Assert.True(ventana.TP.agregaMuestreo(a));

                string[] vistos = null;
                string abiertos = null;
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    var envio = Application.OpenForms.OfType<frmSendFile>().FirstOrDefault(f => f.Visible);
                    if (envio == null) return;
                    timer.Stop();
                    Campo<ListView>(envio, "listaArchivosCargados").Items[0].Selected = true;
                    // The file is deleted after its row has been selected, so it is still listed
                    // but gone when the zip is built.
                    File.Delete(a);
                    vistos = Programa.Responder(DialogResult.OK, () => Llamar(envio, "botonEnviarEmail_Click", null, EventArgs.Empty));
                    // The files this process holds open, as Linux lists them.
                    var ls = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("ls", "-l /proc/" + System.Diagnostics.Process.GetCurrentProcess().Id + "/fd") { UseShellExecute = false, RedirectStandardOutput = true });
                    // Output is read before WaitForExit, so the child process cannot block on a
                    // full pipe.
                    abiertos = ls.StandardOutput.ReadToEnd();
                    ls.WaitForExit();
                    Llamar(envio, "botonSalir_Click", null, EventArgs.Empty);
                };
                timer.Start();
                Llamar(ventana, "botonEnviarArchivos_Click", null, EventArgs.Empty);
                timer.Dispose();

                // Deleting the file must lead to exactly this error text among the dialogs
                // answered.
                Assert.Contains(": Error al crear archivo ZIP...", vistos);
                // ls -l shows each descriptor's target path, so the zip must not appear among the
                // files the process still holds after the failure.
                Assert.DoesNotContain("Archivos.zip", abiertos);
            }
        }

        /// <summary>
        /// Calls MapiMailMessage directly, without any form, to check how it reports a failing mail
        /// call.
        /// </summary>
        [Fact]
        public void UnCodigoDeErrorDeMapiSeVuelveUnaExcepcion()
        {
            // The stand-in cannot make its mail folder under a file and answers MAPI_E_FAILURE.
            File.WriteAllText(correo, "");
            // The new mail folder path lies under the file written just above, so the folder
            // cannot be created.
            Environment.SetEnvironmentVariable("CSAMPLER_MAIL_DIR", Path.Combine(correo, "x"));
            var mensaje = new MapiMailMessage("Asunto", "");
            // Uses the same "@" recipient that the first test finds in the message's To line.
            mensaje.Recipients.Add("@");

            // ShowDialog must turn the error code into a plain Exception whose message names the
            // failure.
            var ex = Assert.Throws<Exception>(() => mensaje.ShowDialog());
            Assert.Contains("General MAPI failure", ex.Message);
        }
    }
}
