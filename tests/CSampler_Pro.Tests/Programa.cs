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
            frmMain ventana = new frmMain();
            ventana.Show();
            Application.DoEvents();
            return ventana;
        }

        // Clicks a toolbar button of the main window, as a user does.
        public static void Pulsar(frmMain ventana, string boton)
        {
            ((ToolStripItem)typeof(frmMain).GetField(boton, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(ventana)).PerformClick();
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
