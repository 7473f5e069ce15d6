using System.Windows.Forms;
using Xunit;

namespace CSampler_Pro.Tests
{
    public class ProgramaTests
    {
        [Fact]
        public void AlIniciarAbreGraficoYVentanasLaterales()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                Assert.NotNull(ventana.TP);
                Assert.Equal(4, ventana.MdiChildren.Length);
                Assert.Contains(ventana.MdiChildren, f => f is frmPrincipal);
                Assert.Contains(ventana.MdiChildren, f => f is frmDatosGraficar);
                Assert.Contains(ventana.MdiChildren, f => f is frmListaCanales);
                Assert.Contains(ventana.MdiChildren, f => f is frmGPStracking);
            }
        }

        [Fact]
        public void CerrarConProyectoModificadoPreguntaYCancelarLoMantieneAbierto()
        {
            using (frmMain ventana = Programa.Abrir())
            {
                typeof(ixlefenPlot).GetField("PRY_modificadoProyectoActual", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(ventana.TP, true);

                string[] dialogos = Programa.Responder(DialogResult.Cancel, () => ventana.Close());

                Assert.Single(dialogos);
                Assert.Contains("modificado", dialogos[0]);
                Assert.False(ventana.IsDisposed);
                Assert.True(ventana.Visible);
            }
        }
    }
}
