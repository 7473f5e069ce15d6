/*
 * Lets the user pick which fields of a recording go into its one-line description, and in what
 * order, and keeps that choice in the application settings. Each checkbox's Tag holds its field's
 * position as a string, with "0" meaning unticked. Ticking a box gives it the highest Tag plus
 * one, so fields line up in the order they were ticked. On Load, cargaOpciones copies the saved
 * positions into Checked and Tag. Each CheckedChanged handler renumbers its own box and calls
 * actualizaMuestra, which passes all 17 Tags to textoMuestreo to preview recording 0 from tp.
 * Nothing is persisted until grabaOpciones runs from Grabar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Linq;

namespace CSampler_Pro
{
    public partial class frmConfiguracionDatos : Form
    {
        /// <summary>
        /// Supplies the recording that actualizaMuestra previews, through getMuestreo(0). It must
        /// be set before Load, because the handlers that fire inside cargaOpciones already call
        /// actualizaMuestra.
        /// </summary>
        public ixlefenPlot tp;
        //-----------------------------------------------------------------------
        public frmConfiguracionDatos(ixlefenPlot tinchoplot)
        {
            // The designer code sets every Tag to "0" and attaches the handlers but never changes
            // Checked, so no handler runs here while tp is still unset. The "0" Tags are also what
            // let getUltimaOpcionElegida parse every box on the first tick.
            InitializeComponent();
            //----  
            tp = tinchoplot;
            //---- 
        }
        //-----------------------------------------------------------------------
        private void frmConfiguracionDatos_Load(object sender, EventArgs e)
        {
            // Reuses the executable's own icon, so this window matches the application.
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // Centres the form on the primary screen's working area. For example, a working area
            // 1040 pixels high and a form 333 pixels high give Top = (1040 - 333) / 2 = 353, with
            // integer division dropping any half pixel.
            this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;
            //----------
            cargaOpciones();
            // Runs after cargaOpciones has written the final saved Tags, so the preview reflects
            // them rather than the interim numbers the handlers assigned while loading. When every
            // saved value is "0", no handler fires at all, and this call alone fills the preview,
            // leaving it empty.
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void botonSalir_Click(object sender, EventArgs e)
        {
            // Closes the form without calling grabaOpciones, so ticks not saved with Grabar are
            // discarded. Close, not Dispose: under Mono a dialog disposed inside ShowDialog leaves
            // the main window disabled.
            Close();
        }
        //-----------------------------------------------------------------------
        public void cargaOpciones()
        {
            //----
            if (Properties.Settings.Default.opcionNombreArchivo.Trim() == "")
                Properties.Settings.Default.opcionNombreArchivo = "0";
            //----
            if (Properties.Settings.Default.opcionNombreDePiloto.Trim() == "")
                Properties.Settings.Default.opcionNombreDePiloto = "0";
            //----
            if (Properties.Settings.Default.opcionFechaHora.Trim() == "")
                Properties.Settings.Default.opcionFechaHora = "0";
            //----
            if (Properties.Settings.Default.opcionLugar.Trim() == "")
                Properties.Settings.Default.opcionLugar = "0";
            //----
            if (Properties.Settings.Default.opcionCircuito.Trim() == "")
                Properties.Settings.Default.opcionCircuito = "0";
            //----
            if (Properties.Settings.Default.opcionMotor.Trim() == "")
                Properties.Settings.Default.opcionMotor = "0";
            //----
            if (Properties.Settings.Default.opcionProtocolo.Trim() == "")
                Properties.Settings.Default.opcionProtocolo = "0";
            //----
            if (Properties.Settings.Default.opcionModeloEquipo.Trim() == "")
                Properties.Settings.Default.opcionModeloEquipo = "0";
            //----
            if (Properties.Settings.Default.opcionNroSerieEquipo.Trim() == "")
                Properties.Settings.Default.opcionNroSerieEquipo = "0";
            //----
            if (Properties.Settings.Default.opcionVersionFirmware.Trim() == "")
                Properties.Settings.Default.opcionVersionFirmware = "0";
            //----
            if (Properties.Settings.Default.opcionIdVehiculo.Trim() == "")
                Properties.Settings.Default.opcionIdVehiculo = "0";
            //----
            if (Properties.Settings.Default.opcionDescVehiculo.Trim() == "")
                Properties.Settings.Default.opcionDescVehiculo = "0";
            //----
            if (Properties.Settings.Default.opcionDuracion.Trim() == "")
                Properties.Settings.Default.opcionDuracion = "0";
            //----
            if (Properties.Settings.Default.opcionVueltas.Trim() == "")
                Properties.Settings.Default.opcionVueltas = "0";
            //----
            if (Properties.Settings.Default.opcionSesion.Trim() == "")
                Properties.Settings.Default.opcionSesion = "0";
            //----
            if (Properties.Settings.Default.opcionEvento.Trim() == "")
                Properties.Settings.Default.opcionEvento = "0";
            //----
            if (Properties.Settings.Default.opcionComentarios.Trim() == "")
                Properties.Settings.Default.opcionComentarios = "0";
            //----
            Properties.Settings.Default.Save();
            //----
            string vOpcionNombreArchivo = Properties.Settings.Default.opcionNombreArchivo;
            // These reads come after the blanks were replaced by "0" and saved, so each value is
            // either "0" (field off) or a stored position number.
            string vOpcionNombreDePiloto = Properties.Settings.Default.opcionNombreDePiloto;
            string vOpcionFechaHora = Properties.Settings.Default.opcionFechaHora;
            string vOpcionLugar = Properties.Settings.Default.opcionLugar;
            string vOpcionCircuito = Properties.Settings.Default.opcionCircuito;
            string vOpcionMotor = Properties.Settings.Default.opcionMotor;
            string vOpcionProtocolo = Properties.Settings.Default.opcionProtocolo;
            string vOpcionModeloEquipo = Properties.Settings.Default.opcionModeloEquipo;
            string vOpcionNroSerieEquipo = Properties.Settings.Default.opcionNroSerieEquipo;
            string vOpcionVersionFirmware = Properties.Settings.Default.opcionVersionFirmware;
            string vOpcionIdVehiculo = Properties.Settings.Default.opcionIdVehiculo;
            string vOpcionDescVehiculo = Properties.Settings.Default.opcionDescVehiculo;
            string vOpcionDuracion = Properties.Settings.Default.opcionDuracion;
            string vOpcionVueltas = Properties.Settings.Default.opcionVueltas;
            string vOpcionSesion = Properties.Settings.Default.opcionSesion;
            string vOpcionEvento = Properties.Settings.Default.opcionEvento;
            string vOpcionComentarios = Properties.Settings.Default.opcionComentarios;
            //----
            opcionNombreDeArchivo.Checked = vOpcionNombreArchivo != "0";
            // Tag is assigned after Checked on purpose. Turning a box on fires its handler, which
            // sets Tag to the highest Tag so far plus one. This line then overwrites that with the
            // saved position. In the reverse order the handler would win and the saved order would
            // be lost. A box whose value is "0" stays unticked, raises no event and keeps "0".
            opcionNombreDeArchivo.Tag = vOpcionNombreArchivo;
            //----
            opcionNombreDePiloto.Checked = vOpcionNombreDePiloto != "0";
            // Same order as above: Checked first so the handler's interim number is replaced by
            // the stored position.
            opcionNombreDePiloto.Tag = vOpcionNombreDePiloto;
            //----
            opcionFechaHora.Checked = vOpcionFechaHora != "0";
            opcionFechaHora.Tag = vOpcionFechaHora;
            //----
            opcionLugar.Checked = vOpcionLugar != "0";
            opcionLugar.Tag = vOpcionLugar;
            //----
            opcionCircuito.Checked = vOpcionCircuito != "0";
            opcionCircuito.Tag = vOpcionCircuito;
            //----
            opcionMotor.Checked = vOpcionMotor != "0";
            opcionMotor.Tag = vOpcionMotor;
            //----
            opcionProtocolo.Checked = vOpcionProtocolo != "0";
            opcionProtocolo.Tag = vOpcionProtocolo;
            //----
            opcionModeloDeEquipo.Checked = vOpcionModeloEquipo != "0";
            opcionModeloDeEquipo.Tag = vOpcionModeloEquipo;
            //----
            opcionNroSerieDeEquipo.Checked = vOpcionNroSerieEquipo != "0";
            opcionNroSerieDeEquipo.Tag = vOpcionNroSerieEquipo;
            //----
            opcionVersionDeFirmware.Checked = vOpcionVersionFirmware != "0";
            opcionVersionDeFirmware.Tag = vOpcionVersionFirmware;
            //----
            opcionIDvehiculo.Checked = vOpcionIdVehiculo != "0";
            opcionIDvehiculo.Tag = vOpcionIdVehiculo;
            //----
            opcionDescVehiculo.Checked = vOpcionDescVehiculo != "0";
            opcionDescVehiculo.Tag = vOpcionDescVehiculo;
            //----
            opcionDuracion.Checked = vOpcionDuracion != "0";
            opcionDuracion.Tag = vOpcionDuracion;
            //----
            opcionVueltas.Checked = vOpcionVueltas != "0";
            opcionVueltas.Tag = vOpcionVueltas;
            //----
            opcionSesion.Checked = vOpcionSesion != "0";
            opcionSesion.Tag = vOpcionSesion;
            //----
            opcionEvento.Checked = vOpcionEvento != "0";
            opcionEvento.Tag = vOpcionEvento;
            //----
            opcionComentarios.Checked = vOpcionComentarios != "0";
            // After this last box, every Tag equals its saved setting and Checked is true exactly
            // where that setting is not "0".
            opcionComentarios.Tag = vOpcionComentarios;
        }
        //-----------------------------------------------------------------------
        public void actualizaMuestra()
        {
            // Shows recording 0 with the positions ticked here, saved or not.
            muestra.Text = textoMuestreo(tp.getMuestreo(0),
                opcionNombreDeArchivo.Tag.ToString(),
                opcionNombreDePiloto.Tag.ToString(),
                opcionFechaHora.Tag.ToString(),
                opcionLugar.Tag.ToString(),
                opcionCircuito.Tag.ToString(),
                opcionMotor.Tag.ToString(),
                opcionProtocolo.Tag.ToString(),
                opcionModeloDeEquipo.Tag.ToString(),
                opcionNroSerieDeEquipo.Tag.ToString(),
                opcionVersionDeFirmware.Tag.ToString(),
                opcionIDvehiculo.Tag.ToString(),
                opcionDescVehiculo.Tag.ToString(),
                opcionDuracion.Tag.ToString(),
                opcionVueltas.Tag.ToString(),
                opcionSesion.Tag.ToString(),
                opcionEvento.Tag.ToString(),
                opcionComentarios.Tag.ToString());
        }
        //-----------------------------------------------------------------------
        /// <summary>
        /// The description of one recording, also the text of each entry in frmDatosGraficar.
        /// posiciones holds each field's position in the order of the checkboxes: file name,
        /// driver, date/time, place, circuit, engine, protocol, equipment model, serial number,
        /// firmware, vehicle ID, vehicle description, duration, laps, session, event, comments.
        /// </summary>
        public static string textoMuestreo(Muestreo m, params string[] posiciones)
        {
            // Rebuilt from scratch on every call. For each position from 1 to the highest tag,
            // the fields whose tag equals that position are appended with ", ". Positions can pass
            // 17, since a re-ticked box gets the highest tag plus one.
            string texto = "";
            // Every entry must parse as an integer, or int.Parse throws FormatException. An empty
            // array makes Max throw. When all positions are "0", ultima is 0, the loop below never
            // runs and the method returns "". At least 17 entries are needed, since indexes 0 to
            // 16 are read.
            int ultima = posiciones.Max(p => int.Parse(p.Trim()));
            //----
            for (int i = 1; i <= ultima; i++)
            {
                if (int.Parse(posiciones[0].Trim()) == i)
                    texto = texto + (Path.GetFileName(m.getArchivoPla())) + ", ";
                //----
                if (int.Parse(posiciones[1].Trim()) == i)
                    texto = texto + m.getPiloto() + ", ";
                //----
                if (int.Parse(posiciones[2].Trim()) == i)
                    texto = texto + m.getFechaHora() + ", ";
                //----
                if (int.Parse(posiciones[3].Trim()) == i)
                    texto = texto + m.getLugar() + ", ";
                //----
                if (int.Parse(posiciones[4].Trim()) == i)
                    texto = texto + m.getCircuito() + ", ";
                //----
                if (int.Parse(posiciones[5].Trim()) == i)
                    texto = texto + m.getMotor() + ", ";
                //----
                if (int.Parse(posiciones[6].Trim()) == i)
                    texto = texto + m.getProtocolo() + ", ";
                //----
                if (int.Parse(posiciones[7].Trim()) == i)
                    texto = texto + m.getModEquipo() + ", ";
                //----
                if (int.Parse(posiciones[8].Trim()) == i)
                    texto = texto + m.getNroSerie() + ", ";
                //----
                if (int.Parse(posiciones[9].Trim()) == i)
                    texto = texto + m.getVersFirmware() + ", "; 
                //----
                if (int.Parse(posiciones[10].Trim()) == i)
                    texto = texto + m.getVehiculoID() + ", ";
                //----
                if (int.Parse(posiciones[11].Trim()) == i)
                    texto = texto + m.getVehiculoDESC() + ", ";
                //----
                if (int.Parse(posiciones[12].Trim()) == i)
                    texto = texto + m.getDuracionString() + ", ";
                //----
                if (int.Parse(posiciones[13].Trim()) == i)
                    texto = texto + m.getCantTotalVueltas().ToString() + ", ";
                //----
                if (int.Parse(posiciones[14].Trim()) == i)
                    texto = texto + m.getSesion() + ", ";
                //----
                if (int.Parse(posiciones[15].Trim()) == i)
                    texto = texto + m.getEvento() + ", ";
                //----
                if (int.Parse(posiciones[16].Trim()) == i)
                    texto = texto + m.getComentarios() + ", ";
            }
            // texto is empty only when no field was chosen. Any appended field leaves at least ",
            // " in it, which trims to "," and not to "", so the comma test below is reached
            // whenever something was written.
            if (texto.Trim() != "")
            {
                texto = texto.Remove(texto.Length - 2, 2) + ".";
            }
            // The result is either "" or ends in "."; a field whose value is empty still leaves
            // its ", " separator, so it shows as an empty slot between commas.
            return texto;
        }
        //-----------------------------------------------------------------------
        public void grabaOpciones()
        {
            //---- Nombre de archivo de muestreo.
            if (opcionNombreDeArchivo.Checked)
                Properties.Settings.Default.opcionNombreArchivo = opcionNombreDeArchivo.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionNombreArchivo = "0";
            //---- Nombre del Piloto.
            if (opcionNombreDePiloto.Checked)
                Properties.Settings.Default.opcionNombreDePiloto = opcionNombreDePiloto.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionNombreDePiloto = "0";
            //---- Fecha y Hora.
            if (opcionFechaHora.Checked)
                Properties.Settings.Default.opcionFechaHora = opcionFechaHora.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionFechaHora = "0";
            //---- Lugar.
            if (opcionLugar.Checked)
                Properties.Settings.Default.opcionLugar = opcionLugar.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionLugar = "0";
            //---- Circuito.
            if (opcionCircuito.Checked)
                Properties.Settings.Default.opcionCircuito = opcionCircuito.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionCircuito = "0";
            //---- Motor.
            if (opcionMotor.Checked)
                Properties.Settings.Default.opcionMotor = opcionMotor.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionMotor = "0";
            //---- El protocolo utilizado.
            if (opcionProtocolo.Checked)
                Properties.Settings.Default.opcionProtocolo = opcionProtocolo.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionProtocolo = "0";
            //----
            if (opcionModeloDeEquipo.Checked)
                Properties.Settings.Default.opcionModeloEquipo = opcionModeloDeEquipo.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionModeloEquipo = "0";
            //---- Nro. de serie del equipo.
            if (opcionNroSerieDeEquipo.Checked)
                Properties.Settings.Default.opcionNroSerieEquipo = opcionNroSerieDeEquipo.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionNroSerieEquipo = "0";
            //---- Version de Firmware.
            if (opcionVersionDeFirmware.Checked)
                Properties.Settings.Default.opcionVersionFirmware = opcionVersionDeFirmware.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionVersionFirmware = "0";
            //---- ID del bicho.
            if (opcionIDvehiculo.Checked)
                Properties.Settings.Default.opcionIdVehiculo = opcionIDvehiculo.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionIdVehiculo = "0";
            //---- El nombre del bicho.
            if (opcionDescVehiculo.Checked)
                Properties.Settings.Default.opcionDescVehiculo = opcionDescVehiculo.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionDescVehiculo = "0";
            //---- La duracion total del muestreo.
            if (opcionDuracion.Checked)
                Properties.Settings.Default.opcionDuracion = opcionDuracion.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionDuracion = "0";
            //---- La cantidad de vueltas.
            if (opcionVueltas.Checked)
                Properties.Settings.Default.opcionVueltas = opcionVueltas.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionVueltas = "0";
            //---- El número de la sesión.
            if (opcionSesion.Checked)
                Properties.Settings.Default.opcionSesion = opcionSesion.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionSesion = "0";
            //---- El número de evento.
            if (opcionEvento.Checked)
                Properties.Settings.Default.opcionEvento = opcionEvento.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionEvento = "0";
            //---- Comentarios generales.
            if (opcionComentarios.Checked)
                Properties.Settings.Default.opcionComentarios = opcionComentarios.Tag.ToString().Trim();
            else
                Properties.Settings.Default.opcionComentarios = "0";
            //----
            Properties.Settings.Default.Save();
        }
        //-----------------------------------------------------------------------
        private int getUltimaOpcionElegida()
        {
            // Starts below any real Tag. Since Tags are "0" or positive, the result is at least 0:
            // when every box is unticked it returns 0, so the next tick gets position 1. Tags are
            // parsed without Trim; int.Parse accepts surrounding spaces under its default number
            // style.
            int nro = -1;
            //----
            if (int.Parse(opcionNombreDeArchivo.Tag.ToString()) > nro) nro = int.Parse(opcionNombreDeArchivo.Tag.ToString());
            //----
            if (int.Parse(opcionNombreDePiloto.Tag.ToString()) > nro) nro = int.Parse(opcionNombreDePiloto.Tag.ToString());
            //----
            if (int.Parse(opcionFechaHora.Tag.ToString()) > nro) nro = int.Parse(opcionFechaHora.Tag.ToString());
            //----
            if (int.Parse(opcionLugar.Tag.ToString()) > nro) nro = int.Parse(opcionLugar.Tag.ToString());
            //----
            if (int.Parse(opcionCircuito.Tag.ToString()) > nro) nro = int.Parse(opcionCircuito.Tag.ToString());
            //----
            if (int.Parse(opcionMotor.Tag.ToString()) > nro) nro = int.Parse(opcionMotor.Tag.ToString());
            //----
            if (int.Parse(opcionProtocolo.Tag.ToString()) > nro) nro = int.Parse(opcionProtocolo.Tag.ToString());
            //----
            if (int.Parse(opcionModeloDeEquipo.Tag.ToString()) > nro) nro = int.Parse(opcionModeloDeEquipo.Tag.ToString());
            //----
            if (int.Parse(opcionNroSerieDeEquipo.Tag.ToString()) > nro) nro = int.Parse(opcionNroSerieDeEquipo.Tag.ToString());
            //----
            if (int.Parse(opcionVersionDeFirmware.Tag.ToString()) > nro) nro = int.Parse(opcionVersionDeFirmware.Tag.ToString());
            //----
            if (int.Parse(opcionIDvehiculo.Tag.ToString()) > nro) nro = int.Parse(opcionIDvehiculo.Tag.ToString());
            //----
            if (int.Parse(opcionDescVehiculo.Tag.ToString()) > nro) nro = int.Parse(opcionDescVehiculo.Tag.ToString());
            //----
            if (int.Parse(opcionDuracion.Tag.ToString()) > nro) nro = int.Parse(opcionDuracion.Tag.ToString());
            //----
            if (int.Parse(opcionVueltas.Tag.ToString()) > nro) nro = int.Parse(opcionVueltas.Tag.ToString());
            //----
            if (int.Parse(opcionSesion.Tag.ToString()) > nro) nro = int.Parse(opcionSesion.Tag.ToString());
            //----
            if (int.Parse(opcionEvento.Tag.ToString()) > nro) nro = int.Parse(opcionEvento.Tag.ToString());
            //----
            if (int.Parse(opcionComentarios.Tag.ToString()) > nro) nro = int.Parse(opcionComentarios.Tag.ToString());
            //----
            return nro;
        }
        //-----------------------------------------------------------------------
        private void opcionNombreDeArchivo_CheckedChanged(object sender, EventArgs e)
        {
            // A newly ticked box joins the end of the order. Its own Tag is still "0" while the
            // maximum is taken, so only the other ticked boxes count. For example, with other Tags
            // of 1 and 3, this box gets "4".
            if (opcionNombreDeArchivo.Checked)
                opcionNombreDeArchivo.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionNombreDeArchivo.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionNombreDePiloto_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern as the file-name box: highest Tag plus one on tick, "0" on untick, then
            // a fresh preview.
            if (opcionNombreDePiloto.Checked)
                opcionNombreDePiloto.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionNombreDePiloto.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionFechaHora_CheckedChanged(object sender, EventArgs e)
        {
            if (opcionFechaHora.Checked)
                opcionFechaHora.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionFechaHora.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionLugar_CheckedChanged(object sender, EventArgs e)
        {
            // This handler also runs during cargaOpciones whenever a saved value is not "0". The
            // number it assigns there is temporary, since cargaOpciones sets the Tag again right
            // after.
            if (opcionLugar.Checked)
                opcionLugar.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionLugar.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionCircuito_CheckedChanged(object sender, EventArgs e)
        {
            if (opcionCircuito.Checked)
                opcionCircuito.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionCircuito.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionMotor_CheckedChanged(object sender, EventArgs e)
        {
            if (opcionMotor.Checked)
                opcionMotor.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionMotor.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionProtocolo_CheckedChanged(object sender, EventArgs e)
        {
            // Unticking sets only this box to "0" and does not renumber the others. Ticks of 1, 2,
            // 3 followed by unticking the 2 leave 1 and 3, and textoMuestreo skips the empty pass
            // for 2.
            if (opcionProtocolo.Checked)
                opcionProtocolo.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionProtocolo.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionModeloDeEquipo_CheckedChanged(object sender, EventArgs e)
        {
            if (opcionModeloDeEquipo.Checked)
                opcionModeloDeEquipo.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionModeloDeEquipo.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionNroSerieDeEquipo_CheckedChanged(object sender, EventArgs e)
        {
            if (opcionNroSerieDeEquipo.Checked)
                opcionNroSerieDeEquipo.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionNroSerieDeEquipo.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionVersionDeFirmware_CheckedChanged(object sender, EventArgs e)
        {
            // Re-ticking never reuses a freed number. Ticking boxes A (1) and B (2), unticking A,
            // then ticking A again gives A "3", so A now follows B.
            if (opcionVersionDeFirmware.Checked)
                opcionVersionDeFirmware.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionVersionDeFirmware.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionIDvehiculo_CheckedChanged(object sender, EventArgs e)
        {
            if (opcionIDvehiculo.Checked)
                opcionIDvehiculo.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionIDvehiculo.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionDescVehiculo_CheckedChanged(object sender, EventArgs e)
        {
            if (opcionDescVehiculo.Checked)
                opcionDescVehiculo.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionDescVehiculo.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionDuracion_CheckedChanged(object sender, EventArgs e)
        {
            // Because the preview is rebuilt on every change, each click shows the result at once,
            // whether or not it has been saved.
            if (opcionDuracion.Checked)
                opcionDuracion.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionDuracion.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionVueltas_CheckedChanged(object sender, EventArgs e)
        {
            if (opcionVueltas.Checked)
                opcionVueltas.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionVueltas.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionSesion_CheckedChanged(object sender, EventArgs e)
        {
            if (opcionSesion.Checked)
                opcionSesion.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionSesion.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionEvento_CheckedChanged(object sender, EventArgs e)
        {
            // Setting Checked in code, as the Marcar and Desmarcar buttons do, also runs this
            // handler. Setting it to the value it already has raises no event and keeps the
            // existing position.
            if (opcionEvento.Checked)
                opcionEvento.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionEvento.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void opcionComentarios_CheckedChanged(object sender, EventArgs e)
        {
            if (opcionComentarios.Checked)
                opcionComentarios.Tag = (getUltimaOpcionElegida() + 1).ToString();
            else
                opcionComentarios.Tag = "0";
            //----
            actualizaMuestra();
        }
        //-----------------------------------------------------------------------
        private void botonGrabar_Click(object sender, EventArgs e)
        {
            // Saves the current ticks and positions but leaves the form open. Closing with Salir
            // afterwards keeps them, because they are already written to the settings.
            grabaOpciones();
        }
        //-----------------------------------------------------------------------
        private void botonMarcarTodos_Click(object sender, EventArgs e)
        {
            // Each assignment that actually changes a box fires its handler, so unticked boxes
            // receive consecutive positions after the current maximum, in the order of these
            // lines. Boxes that were already ticked keep their numbers. For example, with only
            // Lugar ticked at 1, file name becomes 2, driver 3, date/time 4, circuit 5, and so on
            // down to comments at 17. The preview is rebuilt once per box that changes.
            opcionNombreDeArchivo.Checked = true;
            opcionNombreDePiloto.Checked = true;
            opcionFechaHora.Checked = true;
            opcionLugar.Checked = true;
            opcionCircuito.Checked = true;
            opcionMotor.Checked = true;
            opcionProtocolo.Checked = true;
            opcionModeloDeEquipo.Checked = true;
            opcionNroSerieDeEquipo.Checked = true;
            opcionVersionDeFirmware.Checked = true;
            opcionIDvehiculo.Checked = true;
            opcionDescVehiculo.Checked = true;
            opcionDuracion.Checked = true;
            opcionVueltas.Checked = true;
            opcionSesion.Checked = true;
            opcionEvento.Checked = true;
            opcionComentarios.Checked = true;
        }
        //-----------------------------------------------------------------------
        private void botonDesmarcarTodos_Click(object sender, EventArgs e)
        {
            // Every changed box goes back to "0" through its handler, so the next tick starts
            // again at position 1. The settings keep their old values until Grabar is pressed.
            opcionNombreDeArchivo.Checked = false;
            opcionNombreDePiloto.Checked = false;
            opcionFechaHora.Checked = false;
            opcionLugar.Checked = false;
            opcionCircuito.Checked = false;
            opcionMotor.Checked = false;
            opcionProtocolo.Checked = false;
            opcionModeloDeEquipo.Checked = false;
            opcionNroSerieDeEquipo.Checked = false;
            opcionVersionDeFirmware.Checked = false;
            opcionIDvehiculo.Checked = false;
            opcionDescVehiculo.Checked = false;
            opcionDuracion.Checked = false;
            opcionVueltas.Checked = false;
            opcionSesion.Checked = false;
            opcionEvento.Checked = false;
            opcionComentarios.Checked = false;
        }
    }
}
