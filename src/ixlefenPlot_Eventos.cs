/*
 * Handles context-menu choices and mouse presses on the plot surface and on the loaded-sample list
 * of ixlefenPlot. SubMenuPopUp_ClickItem changes panels, groups, channels, zoom or sample state
 * based on the clicked item's text, and most branches then set PRY_modificadoProyectoActual and
 * redraw through graficaPlot. pantallaPlot_botonMouseDown decides what a press means: a group
 * drag, a commit of the panel name being edited, a jump to a max/min time, panel scrolling or
 * selection, a separator resize, a cursor drag, the start of a zoom, or a zoom to one lap. The
 * mode flags it sets stay in fields after it returns. The panel-name TextBox is created from the
 * menu and closed by Enter, by losing focus, or by the next press on the plot.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace CSampler_Pro
{
	public partial class ixlefenPlot
	{
		/// <summary>
		/// Finds the chosen action by comparing the clicked item's Text with fixed captions, so
		/// renaming a menu caption silently disables its branch. The checks are separate ifs and
		/// run in order, not as an else chain. Some use Contains, so a caption that embeds another
		/// caption's phrase would run both branches unless an earlier one returns. Most branches
		/// mark the project modified and call graficaPlot(true). The max/min toggles pass false
		/// instead.
		/// </summary>
		private void SubMenuPopUp_ClickItem(object sender, EventArgs e)
		{
			string nombreItem = (sender as ToolStripMenuItem).Text;

			if (nombreItem == "Cargar / Descargar Archivos")
			{
				using (frmFileManager ventana = new frmFileManager(this))
					ventana.ShowDialog();
				// After the file dialog closes, the visible channels are recomputed from the
				// filters before the redraw, because the set of loaded files may have changed.
				actualizaCanalesVisualizadosSegunFiltros();
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem == "Agregar Panel")
			{
				// The new panel is named from the count before it is added, so with 2 panels it
				// becomes "Panel 3". It starts with one group that spans the plot area from
				// zonaGraf_ySup to zonaGraf_yInf.
				Panel nuevoPanel = new Panel(this);
				nuevoPanel.setNombre("Panel " + (Paneles.Count() + 1).ToString());
				nuevoPanel.agregaGrupo(this.zonaGraf_ySup, this.zonaGraf_yInf - this.zonaGraf_ySup + 1);
				Paneles.Add(nuevoPanel);
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem == "Borrar Panel Actual")
			{
				// The last remaining panel is never removed.
				if (Paneles.Count() == 1) return;
				for (int ipanel = 0; ipanel < Paneles.Count(); ipanel++)
					if (ipanel == panelActual)
					{
						// The selection resets to panel 0 after the removal, because panelActual
						// could otherwise point past the end of the shortened list.
						Paneles.Remove(Paneles[ipanel]);
						panelActual = 0;
						this.PRY_modificadoProyectoActual = true;
						refrescaInterface();
						graficaPlot(true);
						return;
					}
			}
			if (nombreItem == "Agregar Grupo")
			{
				// The new group is laid out in the same vertical range of the plot area that
				// existing groups share.
				Paneles[panelActual].agregaGrupo(this.zonaGraf_ySup, this.zonaGraf_yInf - this.zonaGraf_ySup);
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem == "Borrar Grupo")
			{
				// One group must always remain, and the group to delete is the one last recorded
				// under the mouse, -1 meaning none.
				if (Paneles[panelActual].getCantGruposRenderizables() == 1) return;
				if (grupoMouseEnPanelActual == -1) return;
				Paneles[panelActual].borraGrupoRenderable(grupoMouseEnPanelActual, this.zonaGraf_ySup, this.zonaGraf_yInf - this.zonaGraf_ySup);
				this.PRY_modificadoProyectoActual = true;
				refrescaInterface();
				graficaPlot(true);
			}
			if (nombreItem == "Mover Grupo")
			{
				if (Paneles[panelActual].getCantGruposRenderizables() == 1) return;
				// Only arms the mode. The actual drag starts on the next press inside the plot
				// area, in pantallaPlot_botonMouseDown.
				moviendoGrupo = true;
				this.PRY_modificadoProyectoActual = true;
			}
			if (nombreItem == "Escala")
			{
				if (grupoMouseEnPanelActual == -1) return;
				// The scale dialog edits the group that was under the mouse when the menu opened.
				frmSetEscala ventana = new frmSetEscala(this, grupoMouseEnPanelActual);
				ventana.ShowDialog();
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem == "Modificar Nombre Panel Actual")
			{
				// Places an editable TextBox exactly over the panel's name label, sized from the
				// label's stored corners. The text is preselected so that typing replaces it.
				// Enter, focus loss, or a press on the plot writes the text back through
				// setNombre.
				string nombreActual = Paneles[panelActual].getNombre();
				int xNombrePanel = Paneles[panelActual].getX1NombrePanel();
				int yNombrePanel = Paneles[panelActual].getY1NombrePanel();
				int anchoNombrePanel = Paneles[panelActual].getX2NombrePanel() - xNombrePanel;
				int altoNombrePanel = Paneles[panelActual].getY2NombrePanel() - yNombrePanel;

				TextBoxNombrePanel = new TextBox();
				TextBoxNombrePanel.Visible = true;
				TextBoxNombrePanel.Left = xNombrePanel;
				TextBoxNombrePanel.Top = yNombrePanel;
				TextBoxNombrePanel.Width = anchoNombrePanel;
				TextBoxNombrePanel.Height = altoNombrePanel;
				TextBoxNombrePanel.MaxLength = 30;
				TextBoxNombrePanel.Text = nombreActual;
				TextBoxNombrePanel.Font = new Font("Tahoma", 8, FontStyle.Regular);
				TextBoxNombrePanel.BackColor = Color.White;
				TextBoxNombrePanel.SelectionStart = 0;
				TextBoxNombrePanel.SelectionLength = nombreActual.Length;
				TextBoxNombrePanel.KeyPress += new KeyPressEventHandler(keyPressNombrePanel);
				TextBoxNombrePanel.LostFocus += new EventHandler(lostFocusNombrePanel);
				pantallaPlot.Controls.Add(TextBoxNombrePanel);
				TextBoxNombrePanel.Focus();
				this.PRY_modificadoProyectoActual = true;
			}
			if (nombreItem == "Zoom Out")
			{
				// popZoom yields null when no earlier view was saved, and then nothing changes.
				Zoom zoomAnterior = popZoom();
				if (zoomAnterior != null )
				{
					tiempoDistanciaIzqPantalla = zoomAnterior.getTiempoDistanciaDesde();
					tiempoDistanciaDerPantalla = zoomAnterior.getTiempoDistanciaHasta();

					float distanciaTiempo = Math.Abs(zoomAnterior.getTiempoDistanciaHasta() - zoomAnterior.getTiempoDistanciaDesde());

					//recalculo donde deberian quedar los cursores

					this.tiempoDistanciaCursor1 = zoomAnterior.getTiempoDistanciaDesde() + distanciaTiempo * 3 / 100;
					// Cursors go 3% and 97% into the restored range. For example, with a range of
					// 10..30 the span is 20, so cursor 1 sits at 10.6 and cursor 2 at 29.4.
					this.tiempoDistanciaCursor2 = zoomAnterior.getTiempoDistanciaDesde() + distanciaTiempo * 97 / 100;

					this.PRY_modificadoProyectoActual = true;
					graficaPlot(true);					
				}
			}
			if (nombreItem == "Zoom Total")
			{
				// The view is set to 0..total before the zero check. With an empty total the view
				// stays at 0..0, and the zoom stack and redraw are skipped.
				ajustaTiempoDistanciaTotal();
				tiempoDistanciaIzqPantalla = 0;
				tiempoDistanciaDerPantalla = tiempoDistanciaTotal;
				if (tiempoDistanciaDerPantalla == 0)
					return;
				clearZooms();
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem == "Zoom Entre Cursores")
			{
				// Cursors at the same pixel would give no span to zoom into.
				if (xCursor1 == xCursor2)
					return;

				// The current view is saved first so that Zoom Out can return to it.
				pushZoom(tiempoDistanciaIzqPantalla, tiempoDistanciaDerPantalla);

				// The start snaps down and the end snaps up to the next multiple of
				// tiempoSegmentoChico. For example, with a step of 0.5 and cursors at 1.7 and 3.2,
				// the view becomes 1.5..3.5.
				// Cursor 1 may sit to the right of cursor 2, so the start comes from the left cursor
				// and the end from the right one.
				float ini = (int)(Math.Min(this.tiempoDistanciaCursor1, this.tiempoDistanciaCursor2) / this.tiempoSegmentoChico) * this.tiempoSegmentoChico;
				float fin = ((int)(Math.Max(this.tiempoDistanciaCursor1, this.tiempoDistanciaCursor2) / this.tiempoSegmentoChico) + 1) * this.tiempoSegmentoChico;
				tiempoDistanciaIzqPantalla = ini;
				tiempoDistanciaDerPantalla = fin;
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem == "Lista de Canales")
			{
				this.abreFormularios("formlistacanales");
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem == "Precisión")
			{
				frmPrecision ventana = new frmPrecision(this,this.digitosDecimales);
				ventana.ShowDialog();
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem == "Ocultar Max, Min y Med.")
			{
				mostrarMaximoMinimoMedia = false;
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(false);
			}
			if (nombreItem == "Mostrar Max, Min y Med.")
			{
				mostrarMaximoMinimoMedia = true;
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(false);
			}
			// These channel actions act on the group, filter and channel index stored in the
			// menuCanal fields when the channel menu was opened.
			if (nombreItem.Contains("Borrar todos los canales con"))
			{
				Paneles[panelActual].getGrupoRenderable(menuCanalGrupoSeleccionado).borraFiltro(menuCanalFiltroSeleccionado);
				this.PRY_modificadoProyectoActual = true;
				refrescaInterface();
				graficaPlot(true);
			}
			if (nombreItem.Contains("Mostrar Canal"))
			{
				Paneles[panelActual].getGrupoRenderable(menuCanalGrupoSeleccionado).getCanalVisualizado(menuCanalIndiceCanalSeleccionado).setVisibleCanal(true);
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem.Contains("Ocultar Canal"))
			{
				Paneles[panelActual].getGrupoRenderable(menuCanalGrupoSeleccionado).getCanalVisualizado(menuCanalIndiceCanalSeleccionado).setVisibleCanal(false);
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem.Contains("Mostrar al Frente"))
			{
				Paneles[panelActual].getGrupoRenderable(menuCanalGrupoSeleccionado).setIndiceCanalGraficarEncima(menuCanalIndiceCanalSeleccionado);
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem.Contains("EJE X expresado en DISTANCIA"))
			{
				// Returns so that no later caption check runs. The button states in the main form
				// are refreshed because the axis mode changed.
				expresaEjeXenDistancia();
				this.PRY_modificadoProyectoActual = true;
				this.formularioMain.actualizaBotones();

				return;
			}
			if (nombreItem.Contains("EJE X expresado en TIEMPO"))
			{
				expresaEjeXenTiempo();
				return;
			}

			if (nombreItem.Contains("Desplazar Tiempos/Distancias"))
			{
				// The toggle is kept even when no sample is visible. Only the redraw is skipped in
				// that case.
				mostrarDesplazarTiemposDistancias = !mostrarDesplazarTiemposDistancias;
				if (cantMuestreosVisibles == 0)
					return;

				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}

			if (nombreItem == "Especificar Archivo 1")
			{
				// The second argument selects which of the two shift slots the dialog fills: 0
				// here, 1 for Archivo 2.
				frmSelectArchivoDesplazar ventana = new frmSelectArchivoDesplazar(this, 0);
				ventana.ShowDialog();
			}

			if (nombreItem == "Mover Archivo 1")
			{
				// Moving file 1 always cancels moving file 2, but it is only enabled once a file
				// has been chosen for slot 1 (index not -1). The slot 2 branch mirrors this.
				if (indiceArchivo1Desplazar != -1)
					desplazandoArchivo1 = true;
				desplazandoArchivo2 = false;
			}

			if (nombreItem == "Detener Movimiento de Archivo 1")
			{
				desplazandoArchivo1 = false;
			}

			if ((nombreItem == "Resetear Archivo 1") && (indiceArchivo1Desplazar != -1))
			{
				// Resetting puts the chosen sample's horizontal shift back to 0.
				Muestreos[indiceArchivo1Desplazar].setScrollX(0);
				graficaPlot(true);
			}

			if (nombreItem == "Especificar Archivo 2")
			{
				frmSelectArchivoDesplazar ventana = new frmSelectArchivoDesplazar(this, 1);
				ventana.ShowDialog();
			}

			if (nombreItem == "Mover Archivo 2")
			{
				if (indiceArchivo2Desplazar != -1)
					desplazandoArchivo2 = true;
				desplazandoArchivo1 = false;
			}

			if (nombreItem == "Detener Movimiento de Archivo 2")
			{
				desplazandoArchivo2 = false;
			}

			if ((nombreItem == "Resetear Archivo 2") && (indiceArchivo2Desplazar != -1))
			{
				Muestreos[indiceArchivo2Desplazar].setScrollX(0);
				graficaPlot(true);
			}

			if (nombreItem == "Borrar Archivo")
			{
				// Hides the first sample whose file name and lap number match the selection.
				// Setting the index to the count ends the loop after the first match.
				for (int indiceMuestreo = 0; indiceMuestreo < getCantMuestreos(); indiceMuestreo++)
					if ((Muestreos[indiceMuestreo].getArchivoPla().CompareTo(archivoSeleccionado) == 0) && (Muestreos[indiceMuestreo].getNroVuelta() == nroVueltaSeleccionada))
					{
						setVisibleMuestreo(indiceMuestreo, false);
						indiceMuestreo = getCantMuestreos();
					}

				muestraMuestreosCargados();
				this.PRY_modificadoProyectoActual = true;
				refrescaGrafico();
				refrescaInterface();
			}

			if (nombreItem == "Establecer como PRINCIPAL")
			{
				// Stays -1 when no sample matches the selected file and lap, and is passed on in
				// that state.
				int	indiceMuestreo = -1;
				for (int iMuestreo = 0; iMuestreo < getCantMuestreos(); iMuestreo++)
					if ((Muestreos[iMuestreo].getArchivoPla().CompareTo(archivoSeleccionado) == 0) && (Muestreos[iMuestreo].getNroVuelta() == nroVueltaSeleccionada))
						{
							indiceMuestreo = iMuestreo;
							iMuestreo = getCantMuestreos();
						}
				convertirMuestreoEnMaster(indiceMuestreo);
				this.PRY_modificadoProyectoActual = true;
				refrescaGrafico();
				refrescaInterface();
			}

			if (nombreItem == "Color Único para Principal")
			{
				toggleColorUnicoPrincipal();
			}

			if (nombreItem == "Datos a Graficar")
			{
				abreFormularios("formdatosgraficar");
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}

			if (nombreItem == "Borrar TODOS los Archivos")
			{
				// Hides every visible sample. The loaded list is kept, but no sample remains
				// shown.
				for (int indiceMuestreo = 0; indiceMuestreo < getCantMuestreos(); indiceMuestreo++)
					if (Muestreos[indiceMuestreo].getVisible() == true)
						setVisibleMuestreo(indiceMuestreo, false);

				refrescaInterface();
				muestraMuestreosCargados();
				this.PRY_modificadoProyectoActual = true;
				refrescaGrafico();
				refrescaInterface();
			}

			if (nombreItem == "Mostrar Circuito")
			{
				mostrarCircuito = !mostrarCircuito;
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}

			if (nombreItem == "Mover Circuito")
			{
				moviendoCircuito = !moviendoCircuito;
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}

			if (nombreItem == "Lineas Horizontales")
			{
				muestraGuiasHorizontales = !muestraGuiasHorizontales;
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}
			if (nombreItem == "Lineas Verticales")
			{
				muestraGuiasVerticales = !muestraGuiasVerticales;
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}

			if (nombreItem == "GPS Tracking")
			{
				// Tracking needs at least one sample, a principal sample, and something visible.
				if (getCantMuestreos() == 0) return;
				if (getIndiceMuestreoMaster() == -1) return ;
				if (cantMuestreosVisibles == 0) return;

				abreFormularios("formgpstracking");
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(false);
			}

			if (nombreItem == "Lineal")
			{
				// The three interpolation branches and the original-samples toggle return right
				// away, so no caption checked after them runs.
				Paneles[panelActual].getGrupoRenderable(menuCanalGrupoSeleccionado).getCanalVisualizado(menuCanalIndiceCanalSeleccionado).setInterpolacion(GraficoInterpolacion.Lineas);
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
				return;
			}
			if (nombreItem == "Splines Cúbicos")
			{
				Paneles[panelActual].getGrupoRenderable(menuCanalGrupoSeleccionado).getCanalVisualizado(menuCanalIndiceCanalSeleccionado).setInterpolacion(GraficoInterpolacion.Bezier);
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
				return;
			}
			if (nombreItem == "No Interpolar")
			{
				Paneles[panelActual].getGrupoRenderable(menuCanalGrupoSeleccionado).getCanalVisualizado(menuCanalIndiceCanalSeleccionado).setInterpolacion(GraficoInterpolacion.Ninguna);
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
				return;
			}
			if (nombreItem == "Ver Muestras Originales")
			{
				// Flips the channel's flag by reading the current value and writing back its
				// negation.
				Paneles[panelActual].getGrupoRenderable(menuCanalGrupoSeleccionado).getCanalVisualizado(menuCanalIndiceCanalSeleccionado).setMostrarMuestrasOriginales(!Paneles[panelActual].getGrupoRenderable(menuCanalGrupoSeleccionado).getCanalVisualizado(menuCanalIndiceCanalSeleccionado).getMostrarMuestrasOriginales());
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
				return;
			}

			if (nombreItem == "Resumen General por Motor")
			{
				// The report type is set after the date dialog closes, whatever the dialog
				// returned.
				frmFechasReportes ventana = new frmFechasReportes(this);
				ventana.ShowDialog();

				Paneles[panelActual].setTipoReporte(Panel.REPORTE_RESUMEN_GENERAL_POR_MOTOR);
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}

			if (nombreItem == "Eventos por Motor")
			{
				Paneles[panelActual].setTipoReporte(Panel.REPORTE_EVENTOS_POR_MOTOR);
				this.PRY_modificadoProyectoActual = true;
				graficaPlot(true);
			}

		}
		/// <summary>
		/// Commits the edited name, disposes the box and clears TextBoxNombrePanel so that the
		/// plot's mouse handler no longer sees an open editor.
		/// </summary>
		private void lostFocusNombrePanel(object sender, EventArgs e)
		{
			// Disposing the focused box raises LostFocus again (Mono), so the handler is removed first.
			(sender as TextBox).LostFocus -= lostFocusNombrePanel;
			// The name is saved before Dispose, because the text is read from the box itself.
			Paneles[panelActual].setNombre((sender as TextBox).Text);
			(sender as TextBox).Dispose();
			TextBoxNombrePanel = null;
			formulario.Focus();
			graficaPlot(true);
		}
		private void keyPressNombrePanel(object sender, KeyPressEventArgs e)
		{
			// Only Enter (character 13) commits. It takes the same steps as losing focus.
			if (e.KeyChar == (char)13)
			{
				Paneles[panelActual].setNombre((sender as TextBox).Text);
				(sender as TextBox).Dispose();
				TextBoxNombrePanel = null;
				formulario.Focus();
				graficaPlot(true);
			}
		}		

		/// <summary>
		/// Handles a press on the plot and returns after the first case that matches. Case order:
		/// group drag, name commit, double-click on a max/min box, then left-button cases. Those go
		/// in this order: circuit move, panel arrows, panel label, separator, cursors, zoom start,
		/// lap strip.
		/// </summary>
		public void pantallaPlot_botonMouseDown(object sender, MouseEventArgs e)
		{
			// A click on the picture gives the keys back to the plot window (Mono leaves them with
			// the main window after a dialog closes).
			formulario.Focus();
			// In group-move mode the press picks the group whose vertical band contains the
			// pointer, stores it in moviendoGrupoInicial, and starts a drag with an empty payload.
			// DoDragDrop blocks until the drag ends.
			if (moviendoGrupo)
			{
				// Reads the live screen position and converts it to client coordinates instead of
				// using e.
				Point ptoMouse = Control.MousePosition;
				Point ptoControl = pantallaPlot.PointToClient(ptoMouse);
				if ((ptoControl.X >= this.zonaGraf_xIzq) && (ptoControl.X <= this.zonaGraf_xDer) && (ptoControl.Y >= this.zonaGraf_ySup) && (ptoControl.Y <= this.zonaGraf_yInf))
				{
					for (int igrupo = 0; igrupo < Paneles[panelActual].getCantGruposRenderizables(); igrupo++)
						if ((ptoControl.Y >= Paneles[panelActual].getGrupoRenderable(igrupo).getyArriba()) && (ptoControl.Y <= Paneles[panelActual].getGrupoRenderable(igrupo).getyAbajo()))
						{
							moviendoGrupoInicial = igrupo;
							formulario.DoDragDrop("", DragDropEffects.Copy);
						}
				}
				return;
			}

			// A press anywhere else closes an open name editor and keeps its text.
			if (TextBoxNombrePanel != null)
			{
				Paneles[panelActual].setNombre(TextBoxNombrePanel.Text);
				TextBoxNombrePanel.Dispose();
				TextBoxNombrePanel = null;
				formulario.Focus();
				graficaPlot(true);
			}

			// A left double-click inside a group checks the small max and min boxes drawn for each
			// filter in that group. The min box moves cursor 1 to the time or distance of the
			// visible minimum, the max box to that of the visible maximum.
			if ((e.Button == MouseButtons.Left) && (e.Clicks == 2))
			{
				// A c t i v o   l o s    m a x i m o s   y   m i n i m o s   d e    c a d a    c a n a l   v i s i b l e

				Graphics aux = Graphics.FromImage(pantallaPlotOculta);
				Font letras = new Font("Tahoma", 7);
				SizeF sizeAux1 = aux.MeasureString("XX", letras);
				// The box width is the measured width of "XX" plus a template number padded with
				// one '8' per decimal digit, so it grows with the precision setting. This keeps
				// the hit areas matched to the drawn text width.
				SizeF sizeAux2 = aux.MeasureString("*9999999*" + new String('8', digitosDecimales), letras);
				int anchoMaxCanal = (int)sizeAux1.Width + (int)sizeAux2.Width;
				int xDerecha = zonaGraf_xDer;
				if ((e.X >= this.zonaGraf_xIzq) && (e.X <= this.zonaGraf_xDer) && (e.Y >= this.zonaGraf_ySup) && (e.Y <= this.zonaGraf_yInf))
				{
					for (int igrupo = 0; igrupo < Paneles[panelActual].getCantGruposRenderizables(); igrupo++)
					{
						float minimo = Paneles[panelActual].getGrupoRenderable(igrupo).getMinimoGrupo();
						float maximo = Paneles[panelActual].getGrupoRenderable(igrupo).getMaximoGrupo();
						float area_ytop = Paneles[panelActual].getGrupoRenderable(igrupo).getyArriba();
						float area_ybottom = Paneles[panelActual].getGrupoRenderable(igrupo).getyAbajo();
						float area_height = Math.Abs(area_ybottom - area_ytop);
						float marginbottom = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[panelActual].getGrupoRenderable(igrupo).getPorcMargenInf() / 100);
						float margintop = ((zonaGraf_yInf - zonaGraf_ySup) * Paneles[panelActual].getGrupoRenderable(igrupo).getPorcMargenSup() / 100);
						float marginleft = (this.anchoZonaGraficable * 0.5F / 100);
						float margenSupFiltros = (area_height * 0.35F / 100);
						float altoEntreMargenes = Math.Abs(area_ybottom - (marginbottom) - (area_ytop + margintop));
						if ((e.Y >= Paneles[panelActual].getGrupoRenderable(igrupo).getyArriba()) && (e.Y <= Paneles[panelActual].getGrupoRenderable(igrupo).getyAbajo()))
						{
							// Filter rows start 0.35% of the group height below its top, and each
							// row is as tall as its filter text.
							int y = (int)area_ytop + (int)margenSupFiltros;
							for (int ifiltro = 0; ifiltro < Paneles[panelActual].getGrupoRenderable(igrupo).getCantFiltros(); ifiltro++)
							{
								// The min box starts three box widths left of the plot's right
								// edge, and the max box follows one box width later.
								int x = xDerecha - anchoMaxCanal * 3;
								string textoFiltro = Paneles[panelActual].getGrupoRenderable(igrupo).getFiltro(ifiltro);
								SizeF sizeAux = aux.MeasureString(textoFiltro, letras);
								float maxVisibleCanal = -1;
								float minVisibleCanal = -1;
								float tiempoDistanciaMaximoVisible= - 1;
								float tiempoDistanciaMinimoVisible = -1;
								// A filter is matched to a channel by name, ignoring case.
								for (int icanal = 0; icanal < Paneles[panelActual].getGrupoRenderable(igrupo).getCantCanalesVisualizados(); icanal++)
									if (Paneles[panelActual].getGrupoRenderable(igrupo).getCanalVisualizado(icanal).getNombre().ToLower() == textoFiltro.ToLower())
									{
										maxVisibleCanal = Paneles[panelActual].getGrupoRenderable(igrupo).getCanalVisualizado(icanal).getMaximoVisibleCanal();
										minVisibleCanal = Paneles[panelActual].getGrupoRenderable(igrupo).getCanalVisualizado(icanal).getMinimoVisibleCanal();
										tiempoDistanciaMaximoVisible = Paneles[panelActual].getGrupoRenderable(igrupo).getCanalVisualizado(icanal).getTiempoDistanciaMaximoVisibleCanal();
										tiempoDistanciaMinimoVisible = Paneles[panelActual].getGrupoRenderable(igrupo).getCanalVisualizado(icanal).getTiempoDistanciaMinimoVisibleCanal();
										break;
									}
								// -1 marks that no channel matched the filter. The search then
								// stops without moving the cursor.
								if (maxVisibleCanal == -1)
								{
									aux.Dispose();
									letras.Dispose();
									return;
								}
								if ((e.Y > y) && (e.Y < y + (int)sizeAux.Height) && (e.X > x) && (e.X < x + anchoMaxCanal))								{
									aux.Dispose();
									letras.Dispose();
									// The flag is set before the redraw, so the drawing code knows
									// the cursor was placed from a max/min box.
									tiempoDistanciaCursor1 = tiempoDistanciaMinimoVisible;
									seHizoDobleClickEnMaximoMinimoVisible = true;
									graficaPlot(true);
									return;
								}
								x = x + anchoMaxCanal;
								if ((e.Y > y) && (e.Y < y + (int)sizeAux.Height) && (e.X > x) && (e.X < x + anchoMaxCanal))
								{
									aux.Dispose();
									letras.Dispose();
									tiempoDistanciaCursor1 = tiempoDistanciaMaximoVisible;
									seHizoDobleClickEnMaximoMinimoVisible = true;
									graficaPlot(true);
									return;
								}

								y = y + (int)sizeAux.Height;
							}
						}
					}
				}
				aux.Dispose();
				letras.Dispose();
				return;
			}

			if (e.Button == MouseButtons.Left)
			{
				// While the circuit is being moved, a left press only ends that mode.
				if (moviendoCircuito)
				{
					moviendoCircuito = false;
					return;
				}

				//FLECHA IZQ
				tiempoUltimoMouseDownIzq = DateTime.Now;
				// The left arrow redraws itself on the hidden bitmap over a gray fill, which shows
				// it as pressed. It then shifts the window of visible panel names one step left,
				// never below index 0.
				if ((e.X >= this.flechaIzq_xi) && (e.X <= this.flechaIzq_xd) && (e.Y >= this.flechaIzq_yarr) && (e.Y <= this.flechaIzq_yaba))
				{
					// When the arrows are not shown, their area does not react.
					if (mostrarFlechitasNombresPaneles == false) return;
					Graphics graphicsAux = Graphics.FromImage(pantallaPlotOculta);
					string simbolo = Convert.ToChar(9668).ToString();
					SizeF sizeAux = graphicsAux.MeasureString(simbolo, new Font("Arial", 8, FontStyle.Regular));
					graphicsAux.FillRectangle(new SolidBrush(Color.FromArgb(150, 150, 150)), this.zonaGraf_xDer - (int)sizeAux.Width * 2, this.zonaGraf_ySeparaEncabezDeNombrePaneles + 1, (int)sizeAux.Width, this.zonaGraf_ySup - this.zonaGraf_ySeparaEncabezDeNombrePaneles - 1);
					var brushA = new SolidBrush(Color.Black);
					graphicsAux.DrawString(simbolo, new Font("Arial", 8, FontStyle.Regular), brushA, this.zonaGraf_xDer - 1 - (int)sizeAux.Width * 2, this.zonaGraf_ySeparaEncabezDeNombrePaneles + (this.zonaGraf_ySup - this.zonaGraf_ySeparaEncabezDeNombrePaneles - sizeAux.Height) / 2);
					pantallaPlot.Image = pantallaPlotOculta;
					graphicsAux.Dispose();
					if (ultimoPanelMostrado > 0)
						ultimoPanelMostrado--;
					if (primerPanelMostrado > 0)
						primerPanelMostrado--;
					refrescaInterface();
					graficaPlot(true);
					return;
				}

				//FLECHA DER
				if ((e.X >= this.flechaDer_xi) && (e.X <= this.flechaDer_xd) && (e.Y >= this.flechaDer_yarr) && (e.Y <= this.flechaDer_yaba))
				{
					if (mostrarFlechitasNombresPaneles == false) return;
					Graphics graphicsAux = Graphics.FromImage(pantallaPlotOculta);
					string simbolo = Convert.ToChar(9658).ToString();
					SizeF sizeAux = graphicsAux.MeasureString(simbolo, new Font("Arial", 8, FontStyle.Regular));
					graphicsAux.FillRectangle(new SolidBrush(Color.FromArgb(150,150,150)), this.zonaGraf_xDer - (int)sizeAux.Width, this.zonaGraf_ySeparaEncabezDeNombrePaneles+1, (int)sizeAux.Width, this.zonaGraf_ySup- this.zonaGraf_ySeparaEncabezDeNombrePaneles-1);
					var brushA = new SolidBrush(Color.Black);
					graphicsAux.DrawString(simbolo, new Font("Arial", 8, FontStyle.Regular), brushA, this.zonaGraf_xDer - 1 - (int)sizeAux.Width, this.zonaGraf_ySeparaEncabezDeNombrePaneles +(this.zonaGraf_ySup- this.zonaGraf_ySeparaEncabezDeNombrePaneles- sizeAux.Height) / 2);
					pantallaPlot.Image = pantallaPlotOculta;
					graphicsAux.Dispose();
					// The right arrow does the same to the right. Each bound is the last panel
					// index, checked separately for each end of the window.
					if (ultimoPanelMostrado < Paneles.Count() - 1)
						ultimoPanelMostrado++;
					if (primerPanelMostrado < Paneles.Count() - 1)
						primerPanelMostrado++;
					refrescaInterface();
					graficaPlot(true);
					return;
				}

				//PANEL SELECCIONADO
				for (int iPaneles = primerPanelMostrado; iPaneles <= ultimoPanelMostrado; iPaneles++)
					if ((e.X >= Paneles[iPaneles].getX1NombrePanel()) && (e.X <= Paneles[iPaneles].getX2NombrePanel()) && (e.Y >= Paneles[iPaneles].getY1NombrePanel()) && (e.Y <= Paneles[iPaneles].getY2NombrePanel()))
					{
						panelActual = iPaneles;

						//DESACTIVO RESIZING
						this.resizandoGrupo = false;

						//DESACTIVO CURSORES
						this.moviendoCursor1 = false;
						this.moviendoCursor2 = false;

						//DESACTIVO ZOOM
						this.haciendoZoom = false;
						this.mouseSobreLineaSeparadoraGrupos = false;
						this.mouseSobreCursor1 = false;
						this.mouseSobreCursor2 = false;
						this.formularioMain.actualizaBotones();
						refrescaInterface();
						graficaPlot(true);

						return;
					}

				// The hover flags were set by earlier mouse movement. A press while hovering a
				// separator or a cursor starts resizing or cursor dragging.
				if (mouseSobreLineaSeparadoraGrupos)
				{
					resizandoGrupo = true;
					return;
				}

				if (mouseSobreCursor1)
				{
					moviendoCursor1 = true;
					moviendoCursor2 = false;
					return;
				}

				if (mouseSobreCursor2)
				{
					moviendoCursor1 = false;
					moviendoCursor2 = true;
					return;
				}

				// When no other mode is active, a press inside the plot area starts a zoom
				// selection at a single pixel, with start and end equal.
				if ((haciendoZoom == false) && (resizandoGrupo == false) && (moviendoCursor1 == false) && (moviendoCursor2 == false))
					if ((e.X >= this.zonaGraf_xIzq) && (e.X <= this.zonaGraf_xDer) && (e.Y >= this.zonaGraf_ySup) && (e.Y <= this.zonaGraf_yInf))
					{
						this.xDesdeZoom = e.X;
						this.xHastaZoom = e.X;
						haciendoZoom = true;
						return;
					}

				// The lap strip is a band just above the panel-name header line, 2% of the control
				// height tall. It starts after the width of the label "Vueltas*".
				int y1Vueltas = this.zonaGraf_ySeparaEncabezDeNombrePaneles - (this.control_yInf - this.control_ySup) * 2/100;
				int y2Vueltas = this.zonaGraf_ySeparaEncabezDeNombrePaneles;
				Graphics auxGraphics = pantallaPlot.CreateGraphics();
				SizeF sizeColVueltasNombre = auxGraphics.MeasureString("Vueltas*", new Font("Tahoma", 8));
				int xVueltasIzq = this.zonaGraf_xIzq + (int)sizeColVueltasNombre.Width;

				// Without a principal sample there are no laps to click.
				int indiceMuestreo= getIndiceMuestreoMaster();
				if (indiceMuestreo == -1)
				{
					auxGraphics.Dispose();
					return;
				}

				SizeF sizeColVueltasValor = auxGraphics.MeasureString(Muestreos[indiceMuestreo].getCantTotalVueltas().ToString(), new Font("Tahoma", 8));
				// Every lap gets an equal integer width. For example, with 500 px and 4 laps each
				// lap is 125 px, so a click 300 px into the strip walks past laps 1 and 2 and
				// lands on lap 3.
				int espacioPorVuelta = (zonaGraf_xDer - xVueltasIzq) / Muestreos[indiceMuestreo].getCantTotalVueltas();
				auxGraphics.Dispose();

				//EN QUÉ VUELTA HIZO CLICK
				if ((e.X > xVueltasIzq) && (e.X < zonaGraf_xDer) && (e.Y > y1Vueltas) && (e.Y < y2Vueltas))
				{
					for (int ivuelta = 1; ivuelta <= Muestreos[indiceMuestreo].getCantTotalVueltas(); ivuelta++)
						if ((e.X > xVueltasIzq) && (e.X < xVueltasIzq + espacioPorVuelta))
						{
							int cantSegmentos = 0;
							if (modoEjeX == MODO_EN_TIEMPOS)
							{
								// The view is snapped to tiempoSegmentoChico. The start rounds
								// down, and the end is the snapped start plus the lap length,
								// rounded down, plus one step. For example, with a step of 1, a
								// start of 12.4 and a duration of 60.3, the view becomes 12..73.
								cantSegmentos = (int)(Muestreos[indiceMuestreo].getTiempoInicioVuelta(ivuelta) / tiempoSegmentoChico);
								this.tiempoDistanciaIzqPantalla = cantSegmentos * tiempoSegmentoChico;
								cantSegmentos = (int)((tiempoDistanciaIzqPantalla + Muestreos[indiceMuestreo].getDuracionVuelta(ivuelta)) / tiempoSegmentoChico);
								this.tiempoDistanciaDerPantalla = ((cantSegmentos + 1) * tiempoSegmentoChico);
							}
							else
							{
								// In distance mode the same snapping uses the lap's starting
								// distance and length.
								cantSegmentos = (int)(Muestreos[indiceMuestreo].getDistanciaInicioVuelta(ivuelta) / tiempoSegmentoChico);
								this.tiempoDistanciaIzqPantalla = cantSegmentos * tiempoSegmentoChico;
								cantSegmentos = (int)((tiempoDistanciaIzqPantalla + Muestreos[indiceMuestreo].getDistanciaVuelta(ivuelta)) / tiempoSegmentoChico);
								this.tiempoDistanciaDerPantalla = ((cantSegmentos + 1) * tiempoSegmentoChico);
							}
							graficaPlot(true);
							return;
						}
						else
							xVueltasIzq = xVueltasIzq + espacioPorVuelta;

				}
			}
		}

		/// <summary>
		/// Hit-tests the sample list by summing column widths and row heights instead of asking the
		/// ListView. It returns the index in Muestreos of the visible sample whose load order
		/// matches the clicked label, or -1. It also highlights the clicked cell after clearing
		/// earlier highlights.
		/// </summary>
		public int getIndiceMuestreoSeleccionado(int xMouse, int yMouse)
		{
			//RETORNA EL INDICE DE GRAFICABLE_MUESTREO SELECCIONADO, -1 PARA NINGUNO

			if (Muestreos.Count() == 0)
				return -1;

			// This local count hides the field of the same name and leaves the field unchanged.
			int cantMuestreosVisibles = 0;

			for (int indiceMuestreo = 0; indiceMuestreo < getCantMuestreos(); indiceMuestreo++)
				if (Muestreos[indiceMuestreo].getVisible() == true)
					cantMuestreosVisibles++;

			if (cantMuestreosVisibles == 0)
				return -1;

			for (int ifila = 0; ifila < muestreosCargados.Items.Count; ifila++)
			{
				muestreosCargados.Items[ifila].SubItems[1].BackColor = Color.White;
				if (muestreosCargados.Items[ifila].SubItems.Count > 2)
					muestreosCargados.Items[ifila].SubItems[3].BackColor = Color.White;
			}

			// The header height is taken as equal to the first item's height.
			int alturaHeader = muestreosCargados.Items[0].Bounds.Height;
			int alturaTotal = 0;

			for (int ifila = 0; ifila < muestreosCargados.Items.Count; ifila++)
				alturaTotal = alturaTotal + muestreosCargados.Items[ifila].Bounds.Height;
			alturaTotal += alturaHeader;

			int anchoTotal = 0;
			for (int icolumna = 0; icolumna < muestreosCargados.Columns.Count; icolumna++)
				anchoTotal = anchoTotal + muestreosCargados.Columns[icolumna].Width;

			if ((xMouse >= anchoTotal) || (yMouse >= alturaTotal))
				return -1;

			// QUÉ FILA

			int filaClickeada = 0;
			int columnaClickeada = 0;

			int topitoColumna = muestreosCargados.Columns[0].Width;
			int topitoFila = muestreosCargados.Items[0].Bounds.Height;

			// Walks the column edges until passing xMouse.
			while (xMouse > topitoColumna)
			{
				columnaClickeada++;
				topitoColumna = topitoColumna + muestreosCargados.Columns[columnaClickeada].Width;
			}

			// Walks the row bands the same way. The first band is item 0's height. For example,
			// with 17 px rows and y=40 the walk gives row 2. Passing the last row sets -1 and
			// forces the loop to end.
			while (yMouse > topitoFila)
			{
				filaClickeada++;
				if (filaClickeada > muestreosCargados.Items.Count - 1)
				{
					filaClickeada = -1;
					topitoFila = yMouse;
				}
				else
					topitoFila = topitoFila + muestreosCargados.Items[filaClickeada].Bounds.Height;
			}

			if (filaClickeada == -1)
				return -1;

			string strAux;
			// The first two columns map to the item text and highlight subitem 1. Later columns
			// map to subitem 2 and highlight subitem 3, but only when the row has those subitems.
			if (columnaClickeada < 2)
			{
				strAux = muestreosCargados.Items[filaClickeada].Text;
				muestreosCargados.Items[filaClickeada].SubItems[1].BackColor = SystemColors.MenuHighlight;
			}
			else
				if (muestreosCargados.Items[filaClickeada].SubItems.Count > 2)
				{
					strAux = muestreosCargados.Items[filaClickeada].SubItems[2].Text;
					muestreosCargados.Items[filaClickeada].SubItems[3].BackColor = SystemColors.MenuHighlight;
				}
				else
					return -1;

			int claveMuestreoClickeada = -1;
			// "P" is load order 0. Any other label drops its first character and parses the rest,
			// so a label such as X12 gives 12. A label without a number after its first character
			// makes int.Parse throw.
			if (strAux.CompareTo("P") == 0)
				claveMuestreoClickeada = 0;
			else
				claveMuestreoClickeada = int.Parse(strAux.Substring(1, strAux.Length - 1));

			for (int iMuestreo = 0; iMuestreo < getCantMuestreos(); iMuestreo++)
				if ((Muestreos[iMuestreo].getVisible() == true) && (Muestreos[iMuestreo].getOrdenCarga() == claveMuestreoClickeada))
					return iMuestreo;

			return -1;
		}
		public void muestreosCargados_botonMouseDown(object sender, MouseEventArgs e)
		{ 
			// Only a left double-click on a sample row makes it the principal sample. A single
			// click still updates the highlight through the hit-test.
			int indiceMuestreo = getIndiceMuestreoSeleccionado(e.X, e.Y);
			if (indiceMuestreo == -1) return;
			if ((e.Button == MouseButtons.Left) && (e.Clicks == 2))
			{
				convertirMuestreoEnMaster(indiceMuestreo);
				graficaPlot(true);
			}	
		}
	}
}
