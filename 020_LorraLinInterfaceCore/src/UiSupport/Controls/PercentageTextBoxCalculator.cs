/*
 * Keeps a percent text box and a price text box in step with a reference total. Editing the
 * percent sets the price to the total shifted by that percent, snapped to the symbol's minimum
 * price increment; editing the price sets the percent. Both directions share one BoolLock, so a
 * call made while either recalculation is running returns at once. Each call also records the
 * edited box and restyles the pair: the edited box turns black and regular, the derived box dark
 * gray and bold.
 */
using LorraLin.Common.Utils;
using IxnoZa.Structures;
using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.UiSupport.Controls
{
    internal class PercentageTextBoxCalculator
    {
        private OrderFormUtils orderFormUtils = new OrderFormUtils();
        private BoolLock _selfUpdate = new BoolLock();
        private LastTypedControlFeedback _lastTyped = new LastTypedControlFeedback();

        #region Public methods

        public PercentageTextBoxCalculator()
        {
        }

        /// <summary>
        /// Receives a percent rate and recalculates the value.
        /// </summary>
        public void PercentToValue(TextBox total, TextBox percent, TextBox price, CmbSymbolWithType symbol, IFormatProvider fp, bool inverter)
        {
            // Calls made while a recalculation holds the lock are ignored, because this method's
            // own text writes could otherwise start another pass.
            if (_selfUpdate.Locked)
            {
                return;
            }
            using (_selfUpdate.CreateLock())
            {
                StockInfo stockInfo = DataManager.GetInfoOrDefault(symbol.Text);
                _lastTyped.SetLastTyped(percent);
                _lastTyped.ChangeColorByStatic(percent, price);
                double percVal = orderFormUtils.ParseDouble(percent.Text);
                double totalVal = orderFormUtils.ParseDouble(total.Text);
                // An empty percent or total clears the price first, and the NaN checks below
                // decide whether a new price is still written.
                if (percent.Text == "" || total.Text == "")
                {
                    price.Text = "";
                }
                if (double.IsNaN(percVal))
                {
                    return;
                }
                if (double.IsNaN(totalVal))
                {
                    return;
                }
                // The inverter flips the direction of the shift, so a percent of 5 is applied as
                // -5.
                if (inverter) percVal *= -1;
                // Example: percent 5 and total 200 give (105 * 200) / 100 = 210.
                var newPriceVal = (((percVal + 100) * totalVal) / 100);
                // Rounds to the nearest multiple of the increment: 210.03 with an increment of
                // 0.05 gives 4200.6, which rounds to 4201, so the price is 210.05.
                newPriceVal = Math.Round(newPriceVal / ((SecurityInfo)stockInfo).MinPriceIncrement) * ((SecurityInfo)stockInfo).MinPriceIncrement;
                price.Text = Utils.PrintPrice(symbol.Text, newPriceVal);
            }
        }

        /// <summary>
        /// Receives a change in value and recalculates the percent rate.
        /// </summary>
        public void ValueToPercent(TextBox total, TextBox price, TextBox percent, CmbSymbolWithType symbol, IFormatProvider fp, bool inverter)
        {
            if (_selfUpdate.Locked)
            {
                return;
            }
            using (_selfUpdate.CreateLock())
            {
                _lastTyped.SetLastTyped(price);
                _lastTyped.ChangeColorByStatic(price, percent);
                double priceVal = orderFormUtils.ParseDouble(price.Text);
                double totalVal = orderFormUtils.ParseDouble(total.Text);
                // A zero total would divide by zero in the formula below, so the percent is
                // cleared instead.
                if (double.IsNaN(totalVal) || double.IsNaN(priceVal) || totalVal == 0)
                {
                    percent.Text = "";
                    return;
                }
                // Example: price 210 and total 200 give (21000 / 200) - 100 = 5.
                double dblPercentVal = ((priceVal * 100) / totalVal) - 100;
                percent.Text = Utils.PrintPercent(symbol.Text, totalVal, dblPercentVal, fp);
                if (inverter)
                {
                    // Negates the formatted percent, mirroring the sign flip in PercentToValue.
                    percent.Text = ChangePercentSignal(percent.Text, fp);
                }
            }
        }

        /// <summary>
        /// Checks if the last typed is txtBox.
        /// </summary>
        /// <param name="txtBox">The txtBox.</param>
        /// <returns>bool</returns>
        public bool CheckLastTyped(TextBox txtBox)
        {
            return _lastTyped.CheckLastTyped(txtBox);
        }

        /// <summary>
        /// Changes the percent signal.
        /// </summary>
        /// <param name="percentTextBox">The percent text box.</param>
        /// <param name="fp">The provider.</param>
        /// <returns>string</returns>
        public string ChangePercentSignal(string percentTextBox, IFormatProvider fp)
        {
            // Reparses the text and negates it; the result is formatted with double's default
            // format under fp.
            double percentVal = orderFormUtils.ParseDouble(percentTextBox);
            percentVal *= -1;
            return percentVal.ToString(fp);
        }

        #endregion Public methods
    }
}
