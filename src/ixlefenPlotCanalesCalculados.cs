using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CSampler_Pro
{
    public partial class ixlefenPlot
    {
        /// <summary>
        /// The physical channels of the visible principal recording (load order 0), which are the
        /// channels a calculation can start from. Empty when no recording is visible.
        /// </summary>
        public List<TpChannel> getChannelsList()
        {
            List<TpChannel> canales = new List<TpChannel>();
            int principal = getIndiceMuestreoPrincipalVisible();
            if (principal == -1)
            {
                return canales;
            }

            Muestreo m = Muestreos[principal];
            for (int c = 0; c < m.getCantCanales(); c++)
            {
                Canal canal = m.getCanal(c);
                if (canal.getEsCanalFisico())
                {
                    canales.Add(new TpChannel
                    {
                        id = canal.getID(),
                        name = canal.getNombre(),
                        unit = canal.getUnidad(),
                        sampling = canal.getMuestrasPorSeg(),
                        loaded = estaCanalCargado(canal.getNombre()),
                        op = canal.opSetting
                    });
                }
            }
            return canales;
        }

        public List<CalcChannel> getCalcCh()
        {
            return calculatedChs;
        }

        /// <summary>
        /// Defines a calculated channel and places it on the visible principal recording. Returns
        /// null, after a message, when the name is empty or already used by another channel, or
        /// when the principal recording has no source channel chList[0].
        /// </summary>
        public CalcChannel agregarCanal(string name, string unit, MathUtils.OperationSetting op, bool actualizar)
        {
            string nombre = (name ?? "").Trim();
            if (nombre == "")
            {
                MessageBox.Show("Debe ingresar un nombre para el canal.", "Operaciones Matemáticas", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            // The name is the calculated channel's ID and the group filter that shows it, so it
            // must not match any calculated or recorded channel.
            bool usado = calculatedChs.Exists(it => string.Equals(it.name, nombre, StringComparison.OrdinalIgnoreCase));
            for (int i = 0; i < getCantMuestreos() && !usado; i++)
            {
                for (int c = 0; c < Muestreos[i].getCantCanales() && !usado; c++)
                {
                    usado = string.Equals(Muestreos[i].getCanal(c).getNombre().Trim(), nombre, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(Muestreos[i].getCanal(c).getID().Trim(), nombre, StringComparison.OrdinalIgnoreCase);
                }
            }
            if (usado)
            {
                MessageBox.Show("Ya existe un canal con el nombre " + nombre + ".", "Operaciones Matemáticas", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            int principal = getIndiceMuestreoPrincipalVisible();
            if (op == null || op.chList == null || op.chList.Count == 0 || principal == -1 ||
                Muestreos[principal].getIndiceDeCanal(op.chList[0]) == -1)
            {
                MessageBox.Show("El canal de origen no está en el archivo principal visible.", "Operaciones Matemáticas", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            CalcChannel calc = new CalcChannel { name = nombre, unit = unit, op = op };
            calculatedChs.Add(calc);
            agregaCanalCalculadoAMuestreo(calc, Muestreos[principal]);

            if (actualizar)
            {
                refrescaInterface();
                refrescaGrafico();
            }
            return calc;
        }

        /// <summary>
        /// Removes the calculated channel named id from the definitions, from every recording and
        /// from every group (its filter included). Returns false when no such channel is defined.
        /// </summary>
        public bool eliminarCanal(string id)
        {
            CalcChannel calc = calculatedChs.Find(it => it.name == id);
            if (calc == null)
            {
                return false;
            }
            calculatedChs.Remove(calc);

            for (int i = 0; i < getCantMuestreos(); i++)
            {
                for (int c = Muestreos[i].getCantCanales() - 1; c >= 0; c--)
                {
                    if (!Muestreos[i].getCanal(c).getEsCanalFisico() && Muestreos[i].getCanal(c).getNombre() == id)
                    {
                        Muestreos[i].removeChannel(c);
                    }
                }
            }

            for (int p = 0; p < getCantPaneles(); p++)
            {
                for (int g = 0; g < Paneles[p].getCantGruposRenderizables(); g++)
                {
                    Paneles[p].getGrupoRenderable(g).borraFiltro(id);
                    Paneles[p].getGrupoRenderable(g).recalculaMaxMinGrupo();
                }
            }

            refrescaInterface();
            graficaPlot(true);
            return true;
        }

        /// <summary>
        /// Keeps the calculated channels on the visible principal recording only: they are taken
        /// off every other recording and added to the principal where missing. Does nothing when
        /// no channel is defined.
        /// </summary>
        public void RecargarCanalesCalculados()
        {
            if (calculatedChs.Count == 0)
            {
                return;
            }

            int principal = getIndiceMuestreoPrincipalVisible();
            for (int i = 0; i < getCantMuestreos(); i++)
            {
                if (i == principal)
                {
                    continue;
                }
                for (int c = Muestreos[i].getCantCanales() - 1; c >= 0; c--)
                {
                    if (!Muestreos[i].getCanal(c).getEsCanalFisico())
                    {
                        Muestreos[i].removeChannel(c);
                    }
                }
            }

            if (principal == -1)
            {
                return;
            }
            foreach (CalcChannel calc in calculatedChs)
            {
                bool presente = false;
                for (int c = 0; c < Muestreos[principal].getCantCanales() && !presente; c++)
                {
                    presente = !Muestreos[principal].getCanal(c).getEsCanalFisico() && Muestreos[principal].getCanal(c).getNombre() == calc.name;
                }
                if (!presente)
                {
                    agregaCanalCalculadoAMuestreo(calc, Muestreos[principal]);
                }
            }
        }

        /// <summary>
        /// The visualised channel with that ID and load order in any group of the panel, or null.
        /// </summary>
        public Canal GetCanalPanel(int panel, string id, int ordenCarga)
        {
            for (int g = 0; g < Paneles[panel].getCantGruposRenderizables(); g++)
            {
                Canal canal = Paneles[panel].getGrupoRenderable(g).getCanalPorId(id, ordenCarga);
                if (canal != null)
                {
                    return canal;
                }
            }
            return null;
        }

        /// <summary>
        /// The visible recording with load order 0, or -1. Hidden recordings may keep a stale order.
        /// </summary>
        private int getIndiceMuestreoPrincipalVisible()
        {
            for (int i = 0; i < getCantMuestreos(); i++)
            {
                if (Muestreos[i].getVisible() && Muestreos[i].getOrdenCarga() == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Appends to m a non-physical channel named after calc that shares the times and distances
        /// of its source channel. Its own samples stay zero and it starts hidden, so the plot draws
        /// it only through its opSetting, from the source channels of P and A1.
        /// </summary>
        private void agregaCanalCalculadoAMuestreo(CalcChannel calc, Muestreo m)
        {
            int indiceFuente = m.getIndiceDeCanal(calc.op.chList[0]);
            if (indiceFuente == -1)
            {
                return;
            }
            Canal fuente = m.getCanal(indiceFuente);

            Canal canal = new Canal();
            canal.setEsCanalFisico(false);
            canal.opSetting = calc.op;
            canal.setID(calc.name);
            canal.setNombre(calc.name);
            canal.setUnidad(calc.unit);
            canal.setArchivoPla(fuente.getArchivoPla());
            canal.setNroVuelta(fuente.getNroVuelta());
            canal.setMuestrasPorSeg(fuente.getMuestrasPorSeg());
            canal.setCantMuestras(fuente.getCantMuestras());
            canal.setTiempos(fuente.getTiempos());
            canal.setDistancias(fuente.getDistancias());
            canal.setMuestras(new float[fuente.getTiempos().Length]);
            canal.setTieneTiempos(fuente.getTieneTiempos());
            canal.setTieneDistancias(fuente.getTieneDistancias());
            canal.setOrdenCargaMuestreo(m.getOrdenCarga());
            canal.setColorCanal(getColorParaCanal(calc.name));
            m.addChannel(canal);
        }
    }
}
