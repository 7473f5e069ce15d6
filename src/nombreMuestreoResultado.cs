/*
 * Lets the user define calculated channels that are built from the plot's existing channels, and
 * lists or removes the ones already defined. Load rebuilds every list and the grid from the plot
 * and clears the inputs, and it also runs as a refresh after each successful add or delete. The
 * user chooses a base channel, an operation, extra channels and up to three values; Add packs them
 * into an OperationSetting and hands it to agregarCanal. The grid's "Quitar" button calls
 * eliminarCanal with the row's hidden reference. Closing tells the plot the form is gone through
 * cierraFormulario.
 */
using System;
using System.Windows.Forms;
using static CSampler_Pro.ixlefenPlot;
using System.Linq;
using System.Collections.Generic;

namespace CSampler_Pro
{
    public partial class nombreMuestreoResultado : Form
    {
        public ixlefenPlot tp;
        /// <summary>
        /// Local copy of the plot's channels, filled on Load and searched by name when the base
        /// channel changes.
        /// </summary>
        private List<TpChannel> channels = new List<TpChannel>();

        public nombreMuestreoResultado(ixlefenPlot tinchoplot)
        {
            InitializeComponent();
            tp = tinchoplot;
        }

        private void frmOperacionesMatematicas_Load(object sender, EventArgs e)
        {
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;
            tablaCanales.ReadOnly = true;
            tablaCanales.CellBorderStyle = DataGridViewCellBorderStyle.RaisedHorizontal;
            tablaCanales.AllowUserToAddRows = false;
            tablaCanales.RowHeadersVisible = false;
            tablaCanales.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            tablaCanales.Rows.Clear();
            lstOperations.Items.Clear();
            // Items are enum values and are later turned back into enums with Enum.TryParse on
            // their ToString text, so an item's text must stay the exact enum name.
            lstOperations.Items.Add(MathUtils.OPERATION.SUBTRACTION);

            cmbChannel.Items.Clear();
            channels = tp.getChannelsList();
            lstSelChannels.Items.Clear();
            lstChannels.Items.Clear();
            foreach (TpChannel ch in channels)
            {
                cmbChannel.Items.Add(ch.name);
                lstChannels.Items.Add(ch.name);
            }


            // Each row stores calc.name in the hidden colRef column, which the delete handler
            // passes to eliminarCanal. Values and channel lists are shown joined with ", ".
            foreach (CalcChannel calc in tp.getCalcCh())
            {
                tablaCanales.Rows.Add(calc.name, calc.name + " (" + calc.unit + ")", calc.op.operation.ToString(),
                    string.Join(", ", calc.op.value), string.Join(", ", calc.op.chList), "Quitar");
            }

            txtID.Text = txtName.Text = txtUnit.Text = txtSampling.Text = "";
            // Called with null arguments to reset the value inputs. The operations list was just
            // refilled with nothing selected, so the handler hides every value control, clears
            // lblOperation and disables Add.
            lstOperations_SelectedIndexChanged(sender, null);

        }

        private void frmOperacionesMatematicas_FormClosed(object sender, FormClosedEventArgs e)
        {
            tp.cierraFormulario("formoperacionesmatematicas");
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Repeats the EnableAddBotton condition, so the method does nothing if it is called
            // while its inputs are incomplete.
            if (txtName.Text == "" || cmbChannel.SelectedIndex < 0 || lstOperations.SelectedIndex < 0)
            {
                return;
            }
            MathUtils.OPERATION operation;
            if (!Enum.TryParse(lstOperations.SelectedItem.ToString(), out operation))
            {
                return;
            }

            // The first element is the base channel's ID from txtID, followed by the names in
            // lstSelChannels in list order.
            List<string> chList = new List<string>();
            chList.Add(txtID.Text);
            foreach (object item in lstSelChannels.Items)
            {
                chList.Add(item.ToString());
            }

            // The nesting keeps the values positional: value 2 is read only when value 1 is
            // visible, and value 3 only when value 2 is. For example, LPF gives [cutoff,
            // iterations].
            List<double> values = new List<double>();
            if (nupValue1.Visible)
            {
                values.Add((double)nupValue1.Value);
                if (nupValue2.Visible)
                {
                    values.Add((double)nupValue2.Value);
                    if (nupValue3.Visible)
                    {
                        values.Add((double)nupValue3.Value);
                    }
                }
            }

            MathUtils.OperationSetting operationSetting = new MathUtils.OperationSetting
            {
                operation = operation,
                chList = chList,
                value = values
            };


            // An ADDITION with a positive second value defines three channels: the plain addition,
            // then "-Plus" and "-Minus" channels that multiply the new channel by 1 ±
            // value[1]/100.
            if (operation == MathUtils.OPERATION.ADDITION && operationSetting.value.Count > 1 && operationSetting.value[1] > 0)
            {
                const string sufijoPlus = "-Plus";
                const string sufijoMinus = "-Minus";
                string name = txtName.Text;
                string unit = txtUnit.Text;
                // A second value of 10 gives 0.1, so "-Plus" multiplies by 1.1 and "-Minus" by
                // 0.9.
                double percentage = operationSetting.value[1] / 100;

                // Original
                operationSetting.value = new List<double>
                {
                    operationSetting.value[0]
                };
                // Only value[0] is kept for the base addition. Each of the three agregarCanal
                // calls reloads the form on its own success. The Plus and Minus channels are still
                // attempted, naming the new channel in their chList, when this call returns null.
                if (tp.agregarCanal(name, unit, operationSetting, true) != null)
                {
                    frmOperacionesMatematicas_Load(sender, null);
                }

                // Plus
                MathUtils.OperationSetting operationSettingPlus = new MathUtils.OperationSetting
                {
                    operation = MathUtils.OPERATION.MULTIPLICATION,
                    chList = new List<string>() { name },
                    value = new List<double>() { 1 + percentage },
                };
                if (tp.agregarCanal(name + sufijoPlus, unit, operationSettingPlus, true) != null)
                {
                    frmOperacionesMatematicas_Load(sender, null);
                }

                // Minus
                MathUtils.OperationSetting operationSettingMinus = new MathUtils.OperationSetting
                {
                    operation = MathUtils.OPERATION.MULTIPLICATION,
                    chList = new List<string>() { name },
                    value = new List<double>() { 1 - percentage },
                };
                if (tp.agregarCanal(name + sufijoMinus, unit, operationSettingMinus, true) != null)
                {
                    frmOperacionesMatematicas_Load(sender, null);
                }
            }
            else
            {
                // Any other case defines a single channel, using the setting exactly as built
                // above.
                if (tp.agregarCanal(txtName.Text, txtUnit.Text, operationSetting, true) != null)
                {
                    frmOperacionesMatematicas_Load(sender, null);
                }
            }
        }

        private void botonSalir_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void cmbChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbChannel.SelectedIndex >= 0)
            {
                // Matches by display name, so when names repeat the first matching channel wins.
                TpChannel channel = channels.FirstOrDefault(it => it.name == cmbChannel.SelectedItem.ToString());
                if (channel != null)
                {
                    txtID.Text = channel.id;
                    txtUnit.Text = channel.unit;
                    txtSampling.Text = channel.sampling.ToString();
                    lblUnit.Text = "Unidad (" + channel.unit + ")";
                }
            } else
            {
                // With no base channel selected, the fields it fills are blanked and the unit
                // label loses its suffix.
                txtID.Text = txtSampling.Text = txtUnit.Text = "";
                lblUnit.Text = "Unidad";
            }

            EnableAddBotton();
        }

        /// <summary>
        /// Add requires a name, a base channel and an operation; extra channels and values are
        /// optional.
        /// </summary>
        private void EnableAddBotton()
        {
            btnAdd.Enabled = txtName.Text != "" && cmbChannel.SelectedIndex >= 0 && lstOperations.SelectedIndex >= 0;
        }

        private void lstOperations_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableAddBotton();
            // Every value control and label goes back to its hidden default first, so controls
            // from a previously chosen operation never stay visible.
            nupValue1.Visible = nupValue2.Visible = nupValue3.Visible = false;
            lblValue1.Visible = lblValue2.Visible = lblValue3.Visible = false;
            lblValue1.Text = "Valor 1";
            lblValue2.Text = "Valor 2";
            lblValue3.Text = "Valor 3";
            lblOperation.Text = "";

            if (lstOperations.SelectedItem == null)
            {
                return;
            }
            MathUtils.OPERATION operation;
            if (!Enum.TryParse(lstOperations.SelectedItem.ToString(), out operation))
            {
                return;
            }
            // Arithmetic operations use one value, LPF and HPF use a cutoff and an iteration
            // count, and MOVING_AVERAGE uses a period and a percentage. ABS and any other
            // operation show no value inputs.
            switch (operation) {
                case MathUtils.OPERATION.ADDITION:
                case MathUtils.OPERATION.SUBTRACTION:
                case MathUtils.OPERATION.MULTIPLICATION:
                case MathUtils.OPERATION.DIVISION:
                    nupValue1.Visible = true;
                    lblValue1.Visible = true;
                    break;

                case MathUtils.OPERATION.LPF:
                case MathUtils.OPERATION.HPF:
                    nupValue1.Visible = nupValue2.Visible = true;
                    lblValue1.Visible = lblValue2.Visible = true;
                    lblValue1.Text = "Frecuencia corte (Hz)";
                    lblValue2.Text = "Reiteraciones";
                    break;

                case MathUtils.OPERATION.MOVING_AVERAGE:
                    nupValue1.Visible = nupValue2.Visible = true;
                    lblValue1.Visible = lblValue2.Visible = true;
                    lblValue1.Text = "Periodo (samples)";
                    lblValue2.Text = "Porcentaje";
                    break;

                case MathUtils.OPERATION.ABS:

                    break;
            }
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            EnableAddBotton();
        }

        private void tablaCanales_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            const string COL_NAME = "colDelete";
            // RowIndex of -1 is the column header, so clicks on it are ignored.
            if (tablaCanales.Columns[e.ColumnIndex].Name == COL_NAME && e.RowIndex >= 0)
            {
                // colRef holds the calculated channel's name, which was written into that column
                // on Load.
                string id = tablaCanales.Rows[e.RowIndex].Cells["colRef"].Value.ToString();
                if (tp.eliminarCanal(id))
                {
                    frmOperacionesMatematicas_Load(sender, null);
                }
            }
        }

        /// <summary>
        /// Clicking a name moves it between the available and selected lists, so each name sits in
        /// only one of the two lists at a time.
        /// </summary>
        private void lstChannels_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstChannels.SelectedItem != null)
            {
                lstSelChannels.Items.Add(lstChannels.SelectedItem);
                lstChannels.Items.Remove(lstChannels.SelectedItem);
            }
        }

        /// <summary>
        /// Clicking a selected name moves it back to the available list.
        /// </summary>
        private void lstSelChannels_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstSelChannels.SelectedItem != null)
            {
                lstChannels.Items.Add(lstSelChannels.SelectedItem);
                lstSelChannels.Items.Remove(lstSelChannels.SelectedItem);
            }
        }
    }
}
