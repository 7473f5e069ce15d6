/*
 * Keeps a panel's name, content type, report type, title rectangle coordinates and an ordered list
 * of Grupo, and lays the groups out as equal horizontal bands of a drawing area. When Delta T is
 * active and grupoDeltaT is set, that extra group is drawn above the rest without being in Grupos.
 * Renderable indices then run one higher than list indices: renderable 0 is the Delta T group and
 * renderable k is Grupos[k - 1]. Methods that take renderable indices subtract that offset, while
 * getGrupo and borraGrupo take list positions. Adding or deleting a group runs recalculaGrupos
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CSampler_Pro
{
    public class Panel
    {
        private string nombre;
        private int cantGrupos;
        private int x1NombrePanel, y1NombrePanel, x2NombrePanel, y2NombrePanel;
        public const int CONTENIDO_GRAFICO_XY = 1;
        public const int CONTENIDO_REPORTES = 2;
        private int tipoContenido;
        public const int REPORTE_RESUMEN_GENERAL_POR_MOTOR = 1;
        public const int REPORTE_EVENTOS_POR_MOTOR = 2;
        private int tipoReporte;

        /// <summary>
        /// cantGrupos is kept equal to Grupos.Count after each add and delete.
        /// </summary>
        private List<Grupo> Grupos;

        // Grupo ficticio para el offset Delta T (no existe en los datos, solo en la pantalla)
        private bool deltaTActiva;
        private Grupo grupoDeltaT;
        private bool showDeltaOffset = true;

        /// <summary>
        /// Starts empty, as an XY graph panel with the general summary report selected.
        /// </summary>
        public Panel(ixlefenPlot tp)
        {
            this.nombre = "";
            this.cantGrupos = 0;
            this.Grupos = new List<Grupo>();
            this.tipoContenido = CONTENIDO_GRAFICO_XY;
            this.tipoReporte = REPORTE_RESUMEN_GENERAL_POR_MOTOR;
        }

        /// <summary>
        /// Takes renderable indices. The two groups trade numbers and the list is sorted again by
        /// number, so they trade places: with numbers 0, 1, 2 at positions 0 to 2, swapping 0 and 2
        /// gives 2, 1, 0, and the sort moves the former last group to the front. Out-of-range
        /// indices do nothing.
        /// </summary>
        public void IntercambiaGrupos(int indiceGrupo1, int indiceGrupo2)
        {
            // Evitar swap que involucre el grupo ficticio de Delta T
            if (deltaTActiva && grupoDeltaT != null)
            {
                if (indiceGrupo1 == 0 || indiceGrupo2 == 0) return;
            }

            int offset = (deltaTActiva && grupoDeltaT != null) ? 1 : 0;
            int idx1 = indiceGrupo1 - offset;
            int idx2 = indiceGrupo2 - offset;

            if (idx1 < 0 || idx1 >= Grupos.Count || idx2 < 0 || idx2 >= Grupos.Count) return;

            int auxiliarNroGrupo = Grupos[idx1].getNroGrupo();
            Grupos[idx1].setNroGrupo(Grupos[idx2].getNroGrupo());
            Grupos[idx2].setNroGrupo(auxiliarNroGrupo);
            Grupos.Sort(delegate (Grupo x, Grupo y)
            {
                if (x.getNroGrupo() < y.getNroGrupo()) return -1;
                else if (x.getNroGrupo() > y.getNroGrupo()) return 1;
                return 0;
            });

        }

        public void setNombre(string n) { this.nombre = n; }
        public string getNombre() { return this.nombre; }
        public void setX1NombrePanel(int x) { this.x1NombrePanel = x; }
        public void setY1NombrePanel(int y) { this.y1NombrePanel = y; }
        public void setX2NombrePanel(int x) { this.x2NombrePanel = x; }
        public void setY2NombrePanel(int y) { this.y2NombrePanel = y; }
        public int getX1NombrePanel() { return this.x1NombrePanel; }
        public int getY1NombrePanel() { return this.y1NombrePanel; }
        public int getX2NombrePanel() { return this.x2NombrePanel; }
        public int getY2NombrePanel() { return this.y2NombrePanel; }
        /// <summary>
        /// Takes a list position, not a group number; getCantGrupos leaves out the Delta T group.
        /// </summary>
        public Grupo getGrupo(int nroGrupo) { return (this.Grupos[nroGrupo]); }
        public int getCantGrupos() { return (this.Grupos.Count()); }

        public int getCantGruposRenderizables()
        {
            int offset = (deltaTActiva && grupoDeltaT != null) ? 1 : 0;
            return (this.Grupos.Count + offset);
        }

        /// <summary>
        /// While the Delta T group shows, index 0 is that group; otherwise indices map one to one
        /// onto Grupos.
        /// </summary>
        public Grupo getGrupoRenderable(int idx)
        {
            if (deltaTActiva && grupoDeltaT != null)
            {
                if (idx == 0) return grupoDeltaT;
                return Grupos[idx - 1];
            }
            return Grupos[idx];
        }

        public bool esIndiceDeltaT(int idxRenderable)
        {
            return deltaTActiva && grupoDeltaT != null && idxRenderable == 0;
        }

        /// <summary>
        /// The Delta T group can't be deleted here; other indices are shifted to list positions and
        /// passed to borraGrupo.
        /// </summary>
        public void borraGrupoRenderable(int idxRenderable, int yInicioZonaGraficable, int altoZonaGraficable)
        {
            if (esIndiceDeltaT(idxRenderable)) return;
            int offset = (deltaTActiva && grupoDeltaT != null) ? 1 : 0;
            int idxReal = idxRenderable - offset;
            if (idxReal >= 0 && idxReal < Grupos.Count)
                borraGrupo(idxReal, yInicioZonaGraficable, altoZonaGraficable);
        }

        public void agregaGrupo(float yInicioZonaGraficable, float altoZonaGraficable)
        {
            // Máximo 8 grupos en total, incluido el ficticio de Delta T
            int totalGrupos = cantGrupos + ((deltaTActiva && grupoDeltaT != null) ? 1 : 0);
            if (totalGrupos >= 8)
                return;

            // The new group's number is one above the highest in use, so it stays unique after
            // deletions and IntercambiaGrupos can still swap it.
            Grupo nuevoGrupo = new Grupo(this.cantGrupos == 0 ? 0 : this.Grupos.Max(g => g.getNroGrupo()) + 1);
            this.Grupos.Add(nuevoGrupo);
            this.cantGrupos = this.Grupos.Count();

            this.recalculaGrupos(yInicioZonaGraficable, altoZonaGraficable);
        }

        /// <summary>
        /// nroGrupo is a list position; the loop removes that entry only when it lies within 0 to
        /// cantGrupos - 1, and does nothing otherwise.
        /// </summary>
        public void borraGrupo(int nroGrupo, int yInicioZonaGraficable, int altoZonaGraficable)
        {
            if (this.cantGrupos == 0)
                return;
            for (int i=0; i<this.cantGrupos; i++)
            {
                if (i == nroGrupo)
                {
                    this.Grupos.Remove(this.Grupos[i]);
                    this.cantGrupos = this.Grupos.Count();
                    this.recalculaGrupos(yInicioZonaGraficable, altoZonaGraficable);
                    break;
                }
            }
        }

        public void recalculaGrupos(float yInicioZonaGraficable, float altoZonaGraficable)
        {
            int totalVisibles = this.cantGrupos + ((deltaTActiva && grupoDeltaT != null) ? 1 : 0);
            if (totalVisibles == 0)
                return;

            // Every visible group gets the same height. With an area of 400 starting at y 50,
            // Delta T plus 3 groups get 100 each, or 25 percent: Delta T spans 50 to 150 and the
            // groups span 150 to 250, 250 to 350 and 350 to 450.
            float alturaPorGrupo = altoZonaGraficable / totalVisibles;
            float porcHeightGrupo = alturaPorGrupo * 100 / altoZonaGraficable;
            float acum = yInicioZonaGraficable;

            // Grupo ficticio arriba si está activo
            if (deltaTActiva && grupoDeltaT != null)
            {
                this.grupoDeltaT.setyArriba(acum);
                this.grupoDeltaT.setyAbajo(acum + alturaPorGrupo);
                this.grupoDeltaT.setPorcAltoGrupo(porcHeightGrupo);
                acum += alturaPorGrupo;
            }

            for (int i=0; i<this.cantGrupos; i++)
            {
                this.Grupos[i].setyArriba(acum);
                this.Grupos[i].setyAbajo(acum + alturaPorGrupo);
                this.Grupos[i].setPorcAltoGrupo(porcHeightGrupo);
                acum += alturaPorGrupo;
            }
        }

        public void setTipoContenido(int tc) { this.tipoContenido = tc; }
        public int getTipoContenido() { return this.tipoContenido; }

        public void setTipoReporte(int tr) { this.tipoReporte = tr; }
        public int getTipoReporte() { return this.tipoReporte; }

        /// <summary>
        /// Neither this nor setGrupoDeltaT lays the bands out again, so recalculaGrupos has to run
        /// afterwards for the layout to include or drop the Delta T group.
        /// </summary>
        public void setDeltaTActiva(bool activa) { this.deltaTActiva = activa; }
        public bool getDeltaTActiva() { return this.deltaTActiva; }
        public void setGrupoDeltaT(Grupo g) { this.grupoDeltaT = g; }
        public Grupo getGrupoDeltaT() { return this.grupoDeltaT; }
        public void setShowDeltaOffset(bool show) { this.showDeltaOffset = show; }
        public bool getShowDeltaOffset() { return this.showDeltaOffset; }
    }


    // Panel content types that the drawing code compares with Panel.getTipoContenido.
    public static class tipoPanel
    {
        /// <summary>
        /// Equal to CONTENIDO_REPORTES, so a panel set to report content counts as this type.
        /// </summary>
        public const int PANEL_TIPO_PLANILLAS = Panel.CONTENIDO_REPORTES;
    }
}
