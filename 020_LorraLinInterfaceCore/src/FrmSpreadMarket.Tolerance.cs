/*
 * Validates the tolerance and partial-quantity inputs of the spread order form. Each buy/sell
 * tolerance change or validation re-runs one shared check, which shows or clears a warning on the
 * parent order form. The division tolerance boxes and the per-leg partial quantities report
 * through the form's error validator. Errors are set on a specific control so the validator can
 * mark that field.
 */
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Properties;
using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMarket : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Sets a warning when either leg's tolerance exceeds five price increments of that leg's
        /// symbol, and clears it only when both are within range. For example, with an increment of
        /// 0.01 the limit is 0.05, so a tolerance of 0.06 adds the warning.
        /// </summary>
        private void ValidateBuySellTol()
        {
            StockInfo buyLegInfo = DataManager.GetInfoOrDefault(cmbBuySymbol.Text);
            StockInfo sellLegInfo = DataManager.GetInfoOrDefault(cmbSellSymbol.Text);

            // The float product is cast to decimal so it can be compared with the spinner value.
            if (nudBuyTol.Value > (decimal)(buyLegInfo.MinPriceIncrement * 5.0f)
                || nudSellTol.Value > (decimal)(sellLegInfo.MinPriceIncrement * 5.0f))
            {
                ParentFrmOrder.UcWarning.AddWarning(
                    BUY_SELL_TOLL_TOO_HIGH,
                    UcWarning.WarningOptions.AllowIgnoreOnGroup,
                    Resources.BuySelltollTooHigh);
                return;
            }

            // Clears a warning left by an earlier out-of-range value once both legs pass.
            ParentFrmOrder.UcWarning.RemoveWarning(BUY_SELL_TOLL_TOO_HIGH);
        }

        private void nudBuyTol_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateBuySellTol();
        }

        private void txtSellDivisionTol_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A disabled box is marked valid, so it cannot leave a stale error behind.
            if (!txtSellDivisionTol.Enabled)
            {
                _errorValidator.ValidateSuccess(txtSellDivisionTol);
                return;
            }

            if (string.IsNullOrEmpty(txtSellDivisionTol.Text))
            {
                _errorValidator.ValidateError(txtSellDivisionTol, Resources.FieldMustBeFilled, txtSellDivisionTol.Text);
                return;
            }

            // Text that is filled in must parse as a number of at least zero; the label text names
            // the field in the message.
            _errorValidator.ValidateDoubleWithName(txtSellDivisionTol, txtSellDivisionTol.Text, Validator.Compare.IsGreaterOrEqual, 0, lblSellDivisionTol.Text);
        }

        private void txtBuyDivisionTol_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!txtBuyDivisionTol.Enabled)
            {
                _errorValidator.ValidateSuccess(txtBuyDivisionTol);
                return;
            }

            if (string.IsNullOrEmpty(txtBuyDivisionTol.Text))
            {
                _errorValidator.ValidateError(txtBuyDivisionTol, Resources.FieldMustBeFilled, txtBuyDivisionTol.Text);
                return;
            }

            _errorValidator.ValidateDoubleWithName(txtBuyDivisionTol, txtBuyDivisionTol.Text, Validator.Compare.IsGreaterOrEqual, 0, lblBuyDivisionTol.Text);
        }

        private void nudSellTol_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateBuySellTol();
        }

        private void nudBuyTol_ValueChanged(object sender, EventArgs e)
        {
            ValidateBuySellTol();
        }

        private void nudSellTol_ValueChanged(object sender, EventArgs e)
        {
            ValidateBuySellTol();
        }

        /// <summary>
        /// Checks the legs' partial quantities against the sell quantity, and reports any error on
        /// the first leg's partial-quantity control.
        /// </summary>
        private bool ValidatePartialQtys(EventArgs e)
        {
            int totalPartialQty = 0;
            int minPartialQty = int.MaxValue;

            for (int i = 0; i < ucSymbolList.NumLegs; i++)
            {
                // Despite the variable's name, this keeps the largest partial quantity, not a sum.
                if (totalPartialQty < (int)ucSymbolList.Legs[i].nudPartialQty.Value)
                {
                    totalPartialQty = (int)ucSymbolList.Legs[i].nudPartialQty.Value;
                }

                if (minPartialQty > (int)ucSymbolList.Legs[i].nudPartialQty.Value)
                {
                    minPartialQty = (int)ucSymbolList.Legs[i].nudPartialQty.Value;
                }
            }

            int sellQty = _utils.ParseIntOrDefault(txtSellQty.Text, 0);

            // Any leg at zero or below fails first, before the sell-quantity comparison. With no
            // legs the minimum stays at int.MaxValue, so this check passes.
            if (minPartialQty <= 0)
            {
                _errorValidator.ValidateError(ucSymbolList.Legs[0].nudPartialQty, string.Format(Resources.ValuesOfX0MustBeGreaterThanX1, Resources.PartialQty8, "0"));
                return true;
            }

            // For example, legs of 3 and 5 with a sell quantity of 4 fail, because 4 is less than
            // the largest value, 5.
            if (sellQty < totalPartialQty)
            {
                _errorValidator.ValidateError(ucSymbolList.Legs[0].nudPartialQty, string.Format(Resources.ValueX0MustBeLessThanTheBiggerValueAtX1, Resources.PartialQty8, lblSellQty.Text));
            }
            else
            {
                _errorValidator.ValidateSuccess(ucSymbolList.Legs[0].nudPartialQty);
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the form's designer components before the base class cleans up.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
