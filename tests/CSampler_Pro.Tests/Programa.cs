using System;
using System.Linq;
using System.Windows.Forms;

namespace CSampler_Pro.Tests
{
    // Opens the program as Program.Main does, and answers its modal dialogs for a test.
    public static class Programa
    {
        public static frmMain Abrir()
        {
            // The real pointer is kept in a corner no window reaches, so it sends them no events.
            Cursor.Position = new System.Drawing.Point(Screen.PrimaryScreen.Bounds.Right - 1, Screen.PrimaryScreen.Bounds.Bottom - 1);
            frmMain ventana = new frmMain();
            ventana.Show();
            Application.DoEvents();
            return ventana;
        }

        private const System.Reflection.BindingFlags Miembros = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;

        // A field of a form or object, private ones included.
        public static T Campo<T>(object o, string nombre) => (T)o.GetType().GetField(nombre, Miembros).GetValue(o);

        // Calls a method of a form or object, private handlers included.
        public static object Llamar(object o, string metodo, params object[] args) => o.GetType().GetMethod(metodo, Miembros).Invoke(o, args);

        // Clicks a toolbar button of the main window, as a user does.
        public static void Pulsar(frmMain ventana, string boton)
        {
            Campo<ToolStripItem>(ventana, boton).PerformClick();
            Application.DoEvents();
        }

        // Answers every modal dialog (message boxes included) that opens while accion runs, and
        // returns the titles and texts it answered.
        public static string[] Responder(DialogResult respuesta, Action accion)
        {
            var vistos = new System.Collections.Generic.List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Mono's message box draws its text, kept in the field msgbox_text.
                    var texto = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    vistos.Add(f.Text + ": " + (texto != null ? texto.GetValue(f) : string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text))));
                    f.DialogResult = respuesta;
                }
            };
            timer.Start();
            try
            {
                accion();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return vistos.ToArray();
        }
    }
}
