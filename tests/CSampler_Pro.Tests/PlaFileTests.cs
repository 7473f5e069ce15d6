using System;
using System.Globalization;
using System.IO;
using Xunit;

namespace CSampler_Pro.Tests
{
    public class PlaFileTests
    {
        [Fact]
        public void Simple_SeLeeConElLectorDelPrograma()
        {
            string dir = Path.Combine(Path.GetTempPath(), "plafile_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string path = Path.Combine(dir, "simple.pla");
                PlaFile.Simple(laps: 3, extras: true).Write(path);

                // Raw reader first: it throws instead of showing a message box like Muestreo does.
                var pla = new archivoTaldavoLitePLA(path);
                Assert.Equal(8, pla.getBloqueDATOSMUESTREOS_CANT_CANALES());
                Assert.Equal("J. Perez", pla.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 1));
                Assert.True(float.Parse(pla.getCAMPO_DE_BLOQUE_Nombre("INFO GRAL", 8), CultureInfo.InvariantCulture) >= 1);
                DateTime.ParseExact(pla.getBloqueDATOSMUESTREOS_FechaHoraInicio(), "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                Assert.True(pla.getTIENE_BLOQUE_RESULTADO());
                var br = pla.getBloqueResultado();
                Assert.Equal(3, br.getCampoLaps().getNroVueltas());
                Assert.Equal(8, br.getCampoLaps().getNroCanalesPorVuelta());
                Assert.Equal(2, br.getCampoCounter().getNroContadores());
                Assert.Equal(3, br.getCampoAlarmas().getNroAlarmas());
                Assert.Equal(87.5f, br.getCampoScoring().getReporte(0).getResultado());

                var m = new Muestreo(path);
                Assert.Equal(8, m.getCantCanales());
                Assert.Equal("J. Perez", m.getPiloto());
                Assert.True(m.getTieneInfoGPS());
                Assert.True(m.getCanal(m.getIndiceCanalGPSLatitude()).getMaximo() < -20);
                Assert.Equal(3, m.getCantTotalVueltas());
                Assert.Equal(1000, m.getBaseTiempo());
                Assert.True(m.getIndiceDeCanal("S01") >= 0 && m.getIndiceDeCanal("S06") >= 0);
                Assert.Equal(3, m.getBloqueResultado().getCampoLaps().getCantLaps());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
