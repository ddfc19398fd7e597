using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// The spread ticket's work-day controls (shown for the legs whose symbol is priced by work
    /// days, filled automatically from the option calculator while Auto is checked) and the
    /// coefficient check.
    /// </summary>
    internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
    {
        private void UpdateBuyWorkDaysControls()
        {
            UpdateWorkDaysControls(cmbBuySymbol, chkBuyAutoWorkDays, lblBuyWorkDays, nudBuyWorkDays, OrderSide.Buy);
        }

        private void UpdateSellWorkDaysControls()
        {
            UpdateWorkDaysControls(cmbSellSymbol, chkSellAutoWorkDays, lblSellWorkDays, nudSellWorkDays, OrderSide.Sell);
        }

        private void UpdateWorkDaysControls(ComboBox cmbSymbol, CheckBox chkAuto, Label lblTitle, NumericUpDown nud, OrderSide side)
        {
            // Nothing to compute before the form is attached to its ticket.
            if (ParentFrmOrder == null || _utils == null)
                return;
            bool workDaysDependant = Utils.IsWorkDaysDependant(DataManager.GetSymbolType(cmbSymbol.Text.Trim()));
            _utils.UpdateAutoWorkDays(cmbSymbol, chkAuto, lblTitle, nud, workDaysDependant, GetOptionsCalculator(side, false));
        }

        /// <summary>Changes made while the box is hidden do not recompute.</summary>
        private void chkBuyAutoWorkDays_CheckedChanged(object sender, EventArgs e)
        {
            if (chkBuyAutoWorkDays.Visible)
                UpdateBuyWorkDaysControls();
        }

        private void chkSellAutoWorkDays_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSellAutoWorkDays.Visible)
                UpdateSellWorkDaysControls();
        }

        /// <summary>The number can be typed only when Auto applies and is off.</summary>
        private void chkBuyAutoWorkDays_EnabledChanged(object sender, EventArgs e)
        {
            nudBuyWorkDays.Enabled = chkBuyAutoWorkDays.Enabled && !chkBuyAutoWorkDays.Checked;
        }

        private void chkSellAutoWorkDays_EnabledChanged(object sender, EventArgs e)
        {
            nudSellWorkDays.Enabled = chkSellAutoWorkDays.Enabled && !chkSellAutoWorkDays.Checked;
        }

        /// <summary>The work days enter the option calculations.</summary>
        private void nudBuyWorkDays_ValueChanged(object sender, EventArgs e)
        {
            _updateCalcsSignal.Signal();
        }

        private void nudSellWorkDays_ValueChanged(object sender, EventArgs e)
        {
            _updateCalcsSignal.Signal();
        }

        /// <summary>
        /// Each work-day panel is shown when its symbol (leg or underlying) is priced by work days.
        /// </summary>
        private void UpdateWorkDaysVisibility()
        {
            pnlBuyWorkDays.Visible = IsWorkDaysDependant(cmbBuySymbol);
            pnlSellWorkDays.Visible = IsWorkDaysDependant(cmbSellSymbol);
            pnlBuyUndWorkDays.Visible = IsWorkDaysDependant(cmbBuyUndSymbol);
            pnlSellUndWorkDays.Visible = IsWorkDaysDependant(cmbSellUndSymbol);
        }

        private static bool IsWorkDaysDependant(Control cmbSymbol)
        {
            string symbol = cmbSymbol.Text.Trim();
            return symbol.Length != 0 && Utils.IsWorkDaysDependant(DataManager.GetSymbolType(symbol));
        }

        /// <summary>
        /// The coefficient must be a number, unless the ticket disabled it. Called with null
        /// arguments too.
        /// </summary>
        private void txtCoef_Validating(object sender, CancelEventArgs e)
        {
            if (ParentFrmOrder != null && ParentFrmOrder.DisabledControls.ContainsKey("Coefficient"))
                _errorValidator.ValidateSuccess(txtCoef);
            else
                _errorValidator.ValidateDoubleWithName(txtCoef, txtCoef.Text, lblCoefTitle.Text);
        }
    }
}
