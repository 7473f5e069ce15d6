/*
 * Shows a small dialog where the user picks how many decimal digits, from 0 to 10, the plot should
 * display. The constructor keeps the plot object and the current digit count. Load fills the combo
 * box with eleven entries in ascending order, so an item's index equals its digit count, and
 * preselects the current value. Aceptar passes the chosen index to the plot and redraws it, while
 * Salir only redraws. Both buttons then close and dispose the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;    

namespace CSampler_Pro
{
    public partial class frmPrecision : Form
    {

        /// <summary>
        /// Plot whose precision this dialog reads and changes, and which it redraws on either
        /// button.
        /// </summary>
        public ixlefenPlot tp;
        /// <summary>
        /// Digit count to preselect, stored until Load can apply it to the combo box.
        /// </summary>
        int nroDigitosDecimales;


        public frmPrecision(ixlefenPlot tinchoplot, int nd)
        {
            InitializeComponent();
            tp = tinchoplot;
            nroDigitosDecimales = nd;

        }

        private void frmPrecision_Load(object sender, EventArgs e)
        {
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;
            opcionesPrecision.Items.Add(" 0 Dígitos Decimales");
            opcionesPrecision.Items.Add(" 1 Dígitos Decimales");
            opcionesPrecision.Items.Add(" 2 Dígitos Decimales");
            opcionesPrecision.Items.Add(" 3 Dígitos Decimales");
            opcionesPrecision.Items.Add(" 4 Dígitos Decimales");
            opcionesPrecision.Items.Add(" 5 Dígitos Decimales");
            opcionesPrecision.Items.Add(" 6 Dígitos Decimales");
            opcionesPrecision.Items.Add(" 7 Dígitos Decimales");
            opcionesPrecision.Items.Add(" 8 Dígitos Decimales");
            opcionesPrecision.Items.Add(" 9 Dígitos Decimales");
            opcionesPrecision.Items.Add("10 Dígitos Decimales");

            // The digit count doubles as the item index, so it must lie between 0 and 10 or equal
            // -1 (no selection), because ComboBox rejects any other index.
            opcionesPrecision.SelectedIndex = nroDigitosDecimales;
        }

        private void botonSalir_Click(object sender, EventArgs e)
        {
            // Salir redraws without changing the precision. Closing first ends the modal loop,
            // which enables the other windows again; under Mono, disposing alone leaves them
            // disabled.
            tp.graficaPlot(true);
            this.Close();
            this.Dispose();
        }

        private void botonAceptar_Click(object sender, EventArgs e)
        {
            // The index is the digit count because the items were added from 0 to 10; for example,
            // picking " 3 Dígitos Decimales" sends 3. With DropDownList style the user can only
            // pick one of these eleven items.
            tp.setPrecision(opcionesPrecision.SelectedIndex);
            tp.graficaPlot(true);
            this.Close();
            this.Dispose();
        }

    }
}
