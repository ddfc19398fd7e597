/*
 * Wires the form's controls into a multi-edit grid, puts the legs in order when a grid row is
 * inserted, and draws the volatility-based spread formulas. InitMultiEdit links each control to a
 * column key, with header text built from resources. NotifyMultiEditRowInserted may swap the legs,
 * then refreshes strategy values and calculations. UpdateVolBuySellLabel handles one option leg
 * priced against a stock leg, and UpdateVolSkewLabel compares two option legs. Both get options
 * calculators, apply the price adders, compute volatility and write into the same shared labels
 * and formula controls before calling CalcPercentCoefficient. UpdateVolSkewLabel keeps
 * _skewStockSide between calls and may call itself once more under _recursiveUpdateVolSkewLabel.
 */
using System;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Strategy;
using IxnoZa.Structures;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core
{
    partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
    {
        #region init
        /// <summary>
        /// Registers every editable control with the multi-edit under a string key and always
        /// returns true. The keys must match exactly the ones passed later to SetGroup,
        /// AddValidation and SetColumnDefaultIncrement, or those calls target a different column.
        /// </summary>
        public override bool InitMultiEdit(IMultiEdit me)
        {
            // The guardian times the whole registration under the given label and is disposed when
            // the using block ends.
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMaker.InitMultiEdit()"))
            {
                // The two side text boxes are created anew on each call; they hold the Side1 and
                // Side2 column values that NotifyMultiEditRowInserted reads.
                _txtSide1 = new TextBox();
                _txtSide2 = new TextBox();

                // Taken here only for the EndDate column.
                IFormatProvider formatProvider = im.Get<IFormatProvider>();

                me.AddColumnControl(cmbBuySymbol, "BuySymbol", String.Format("{0} {1}", Resources.Symbol, Resources.Buy1), MultiEditOptions.UseTextBox);
                me.AddColumnControl(cmbSellSymbol, "SellSymbol", String.Format("{0} {1}", Resources.Symbol, Resources.Sell1), MultiEditOptions.UseTextBox);
                me.AddColumnControl(_txtSide1, "Side1", Resources.Side + " 1", MultiEditOptions.None);
                me.AddColumnControl(_txtSide2, "Side2", Resources.Side + " 2", MultiEditOptions.None);
                // Puts the buy and sell symbol columns in group 0; group 1 is made the same way
                // for the two stop coefficient columns further down.
                me.SetGroup(0, "BuySymbol", "SellSymbol");

                me.AddColumnControl(txtBuyQty, "BuyQty", String.Format("{0} {1}", Resources.Quantity4, Resources.Buy1));
                me.AddColumnControl(txtSellQty, "SellQty", String.Format("{0} {1}", Resources.Quantity4, Resources.Sell1));
                me.AddColumnControl(cmbBuyBookDepth, "BuyBookDepth", Resources.BuyDepthAbrev, MultiEditOptions.UseTextBox);
                me.AddColumnControl(cmbSellBookDepth, "SellBookDepth", Resources.SellDepthAbrev, MultiEditOptions.UseTextBox);
                me.AddColumnControl(cmbClient, "ClientAccount", Resources.Client, MultiEditOptions.UseTextBox);
                me.AddColumnControl(txtCoef, "Coefficient", Resources.Coefficient, MultiEditOptions.NumericData);
                me.AddColumnControl(txtCoef2, "Difference2", Resources.StiffSpreadToleranceTitle, MultiEditOptions.NumericData);
                me.AddColumnControl(txtStopCoefTrigger, "StopCoefTrigger", Resources.TriggerCoef, MultiEditOptions.NumericData);
                me.AddColumnControl(txtStopCoefSend, "StopCoefSend", Resources.StopCoef, MultiEditOptions.NumericData);
                me.AddColumnControl(txtRevertTol, "RevertTol", Resources.RevertTolTitle, MultiEditOptions.NumericData);
                me.SetGroup(1, "StopCoefTrigger", "StopCoefSend");
                me.AddColumnControl(nudBuyTol, "BuyTol", String.Format("{0} {1}", Resources.MaxMissLeg8, Resources.Buy1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(nudSellTol, "SellTol", String.Format("{0} {1}", Resources.MaxMissLeg8, Resources.Sell1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                // Financial columns and all the check boxes below are registered with
                // DisableMultiEdit.
                me.AddColumnControl(txtBuyFinancial, "BuyFinancial", String.Format("{0} {1}", Resources.Cash4, Resources.Buy1), MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(txtSellFinancial, "SellFinancial", String.Format("{0} {1}", Resources.Cash4, Resources.Sell1), MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(txtBuyRate, "BuyRate", String.Format("{0} {1}", Resources.Rates, Resources.Buy1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(txtSellRate, "SellRate", String.Format("{0} {1}", Resources.Rates, Resources.Sell1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(nudBuyWorkDays, "BuyWorkDays", String.Format("{0} {1}", Resources.WorkDaysAbrev8, Resources.Buy1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(nudSellWorkDays, "SellWorkDays", String.Format("{0} {1}", Resources.WorkDaysAbrev8, Resources.Sell1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(nudBuyJumpQty, "BuyJumpQty", String.Format("{0} {1}", Resources.JumpQtyTitle8, Resources.Buy1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(nudSellJumpQty, "SellJumpQty", String.Format("{0} {1}", Resources.JumpQtyTitle8, Resources.Sell1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(nudAskPQty, "AskPQty", String.Format("{0} {1}", Resources.PlaceQtyPerc8, Resources.Buy1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(nudBidPQty, "BidPQty", String.Format("{0} {1}", Resources.PlaceQtyPerc8, Resources.Sell1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(nudBuyMaxVolumeParticipation, "BuyMaxVolumeParticipation", String.Format("{0} {1}", Resources.MaxPartic8, Resources.Buy1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(nudSellMaxVolumeParticipation, "SellMaxVolumeParticipation", String.Format("{0} {1}", Resources.MaxPartic8, Resources.Sell1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(nudSellUnderlyingQty, "BuyUnderlyingQty", String.Format("{0} {1}", Resources.UnderlyingQty8, Resources.Buy1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(nudBuyUnderlyingQty, "SellUnderlyingQty", String.Format("{0} {1}", Resources.UnderlyingQty8, Resources.Sell1), MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(txtCash, "GainLoss", Resources.GainLoss, MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(txtPartialQty, "PartialQty", String.Format("{0} {1}", Resources.PlaceQty8, Resources.Sell1), MultiEditOptions.NumericData);
                me.AddColumnControl(txtMaxReplacement, "MaxReplacement", Resources.ReplAlert12, MultiEditOptions.NumericData | MultiEditOptions.UseTextBox);
                me.AddColumnControl(dtpStartTime, "StartTime", Resources.StartTimeTitle);
                me.AddColumnControl(dtpSuspendTime, "SuspendTime", Resources.SuspendTimeTitle);
                me.AddColumnControl(dtpEndTime, "EndTime", Resources.EndTimeTitle);
                me.AddColumnControl(dtpEndDate, "EndDate", Resources.EndDateTitle, formatProvider);

                me.AddColumnControl(chkInvert, "Invert", Resources.InvertCoefficient, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkCompensateCoef, "CompensateCoef", Resources.CompensateCoef12, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkAddDirects, "AddDirects", Resources.AddDirectsTitle, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkExecOnlyOnPrice, "ExecOnlyOnPrice", Resources.ExecOnlyOnPriceTitle, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkOnlyTopOffer, "OnlyTopOffer", Resources.OnlyTopOfferTitle, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkFollowProclaim, "FollowProclaim", Resources.FollowProclaim, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkProclaimExtraOrder, "ProclaimExtraOrder", Resources.ProclaimExtraOrderTitle, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkKeepExtraOrder, "KeepExtraOrder", Resources.KeepExtraOrderTitle, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkUseLargerLotMargin, "UseLargerLotMargin", Resources.UseLargerLotMarginTitle, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkRespectBookDepth, "RespectBookDepth", Resources.RespectBookDepthTitle, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkNotCancelProclaimOffer, "NotCancelProclaimOffer", Resources.NotCancelProclaimOfferTitle, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkSpreadTwapEffect, "SpreadTwapEffect", Resources.ExecOnlyOnPriceTitle, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkMaintainPrice, "MaintainPrice", Resources.ExecOnlyOnPriceTitle, MultiEditOptions.DisableMultiEdit);
                me.AddColumnControl(chkIgnoreTunnel, "IgnoreTunnel", Resources.ExecOnlyOnPriceTitle, MultiEditOptions.DisableMultiEdit);
                // Validation and the 0.25 default increment both apply to the Coefficient key
                // registered for txtCoef above.
                me.AddValidation("Coefficient", OnMultiEditCoefValidating);
                me.SetColumnDefaultIncrement("Coefficient", .25M);
                // For this column the key and the header are the same literal text.
                me.AddColumnControl(_txtAutoQtyCalculation, "AutoQtyCalculation", "AutoQtyCalculation", MultiEditOptions.UseTextBox | MultiEditOptions.DisableMultiEdit);
                // OnMultiEditColumnUpdated is subscribed on each call of this method.
                me.ColumnUpdated += OnMultiEditColumnUpdated;
            }
            return true;
        }
        #endregion init

        /// <summary>
        /// Runs after a grid row is inserted. If the first side text is "V" or "S" and the second
        /// is "C" or "B", SwapLegs runs and the two side texts are exchanged as well, so each text
        /// stays with the leg it belongs to. The null check covers the case where InitMultiEdit has
        /// not created the boxes yet.
        /// </summary>
        public override void NotifyMultiEditRowInserted()
        {
            Log.Trace("FrmSpreadMaker.NotifyMultiEditRowInserted()");
            if (_txtSide1 != null && _txtSide2 != null)
            {
                if (_txtSide1.Text == "V" || _txtSide1.Text == "S")
                {
                    if (_txtSide2.Text == "C" || _txtSide2.Text == "B")
                    {
                        SwapLegs();

                        string tempSide1 = _txtSide1.Text;
                        _txtSide1.Text = _txtSide2.Text;
                        _txtSide2.Text = tempSide1;
                    }
                }
            }
            // Strategy values are requested before the labels and gain estimate are recomputed.
            RequestStrategyValues();
            UpdateCalcs();

            //show stop coef if it was set
            if (!StringUtils.IsNullOrWhiteSpace(txtStopCoefSend.Text) || !StringUtils.IsNullOrWhiteSpace(txtStopCoefTrigger.Text))
            {
                StopCoefVisible = true;
            }
        }

        /// <summary>
        /// Fills the formula for a pair where one leg is an option and the other its stock. It
        /// returns false, leaving most labels as they were, when neither leg is an option, the
        /// calculator is missing or cannot compute, or volatility comes out negative. It returns
        /// true after all labels are written. strat only supplies the comparer symbol for the
        /// execution-condition text.
        /// </summary>
        private bool UpdateVolBuySellLabel(IStrategy strat)
        {
            if (Log.HasTrace)
                Log.Trace("FrmSpreadMakerVirtualOrder.UpdateVolLabel()");

            _equal0Formula.Text = "VOL =";

            // Both start at the double.MinValue sentinel, which CalcPercentCoefficient treats as
            // no market value.
            double vol = Double.MinValue;
            double baseVol = Double.MinValue;

            string option;
            string stockSymbol;
            OrderSide sideOfInterest;
            decimal optAdder;
            decimal stkAdder;
            // The buy leg wins when both are options. With an option on the buy side, option =
            // BuySymbol, stockSymbol = SellSymbol, optAdder comes from nudBuyAdder and stkAdder
            // from nudSellAdder. With an option on the sell side, the adders are taken the other
            // way round.
            if (BuyIsOption)
            {
                option = BuySymbol;
                stockSymbol = this.SellSymbol;
                sideOfInterest = OrderSide.Buy;
                optAdder = nudBuyAdder.Value;
                stkAdder = nudSellAdder.Value;
            }
            else if (SellIsOption)
            {
                option = SellSymbol;
                stockSymbol = this.BuySymbol;
                sideOfInterest = OrderSide.Sell;
                stkAdder = nudBuyAdder.Value;
                optAdder = nudSellAdder.Value;
            }
            else
                return false;
            string comparerSymbol = strat.ComparerSymbol;
            lblExecCondition.Text = String.Format("Executar sempre que VOL {0} VOL_SEL", comparerSymbol);

            // calc gives the main volatility; calc2, fetched with the extra true argument, feeds
            // lblCoefByLast under the LastAbrev4 label.
            var calc = GetOptionsCalculator(sideOfInterest);
            var calc2 = GetOptionsCalculator(sideOfInterest, true);
            // Adders shift the prices in both calculators before volatility is computed. A zero
            // adder changes nothing, and each calculator is null-checked separately.
            if (optAdder != 0)
            {
                if (calc != null)
                    calc.OptionPrice += (float)optAdder;
                if (calc2 != null)
                    calc2.OptionPrice += (float)optAdder;
            }
            if (stkAdder != 0)
            {
                if (calc != null)
                    calc.StockPrice += (float)stkAdder;
                if (calc2 != null)
                    calc2.StockPrice += (float)stkAdder;
            }

            // A missing or unusable calculator returns false. Only when a calculator exists with a
            // zero DiscreetRate are the FillRates prompt and label clears applied; in other cases
            // the labels keep their previous text.
            if (calc == null || !calc.CanComputeVolatility())
            {
                if (calc != null && calc.DiscreetRate == 0)  // rate ainda não preenchido
                {
                    lblCoef.Text = Resources.FillRates;
                    lblCoefByLast.Text = "";
                    lblAgressiveCoef.Visible = false;
                }
                return false;
            }

            // A leg's manual work days override the calculator only when that leg is not stock and
            // its auto box is unchecked. Because this is an else-if, a buy option with auto
            // checked falls through to the sell test. If the sell leg is stock, neither branch
            // runs and the calculator keeps its own work days.
            if (!BuyIsStock && !chkBuyAutoWorkDays.Checked)
            {
                calc.WorkDaysToMaturity = (int)nudBuyWorkDays.Value;
            }
            else if (!SellIsStock && !chkSellAutoWorkDays.Checked)
            {
                calc.WorkDaysToMaturity = (int)nudSellWorkDays.Value;
            }

            vol = calc.ComputeVolatility();
            baseVol = calc2.ComputeVolatility();
            // Only vol is tested; a negative value shows Error, hides the percentage label and
            // returns false.
            if (vol < 0)
            {
                lblCoef.Text = Resources.Error;
                lblCoefByLast.Text = "";
                lblAgressiveCoef.Visible = false;
                return false;
            }

            vol *= 100; // 40.75 ao invés de 0.4075
            baseVol *= 100; // 40.75 ao invés de 0.4075

            // stockValue supplies the market stock price used further down.
            IStrategyValueRequest svr = im.Get<IStrategyValueRequest>();
            StrategyValue optionValue = svr.GetStrategyValue(option);
            StrategyValue stockValue = svr.GetStrategyValue(stockSymbol);

            IFormatProvider formatProvider = im.Get<IFormatProvider>();
            lblCoef.SetValue(Resources.VolatilityAbrev + ": {0}", Utils.PrintVol(vol, formatProvider));
            lblCoefByLast.SetValue(Resources.LastAbrev4 + ": {0}", Utils.PrintVol(baseVol, formatProvider));
            SetCurSpreadTooltip(PrintVolCalc(calc), PrintVolCalc(calc2));

            // Compares the typed coefficient against the percent-scaled volatility.
            CalcPercentCoefficient(vol);

            // calc.OptionPrice already includes the adder, so subtracting it gives the unadjusted
            // price. For example, 1.50 after a 0.05 adder gives 1.45, which is printed with " + "
            // and the adder appended.
            double theoPrice = calc.OptionPrice;
            theoPrice -= (double)optAdder;// teórico

            float theoStockPrice = calc.StockPrice;
            double theoStock = theoStockPrice - (double)stkAdder;

            // cálculo teórico
            double stockPrice = Utils.GetPrice(stockValue, Utils.Inv(sideOfInterest));

            string sTheoPrice = Utils.PrintPrice(option, theoPrice);
            string stockTheoPrice = Utils.PrintPrice(stockSymbol, theoStock);

            // A negative adder is printed after " - " as its absolute value, so the text never
            // shows "+ -".
            if (optAdder > 0)
                sTheoPrice += " + " + Utils.PrintPrice(option, optAdder);
            else if (optAdder < 0)
                sTheoPrice += " - " + Utils.PrintPrice(option, -optAdder);
            if (stkAdder > 0)
                stockTheoPrice += " + " + Utils.PrintPrice(stockSymbol, stkAdder);
            else if (stkAdder < 0)
                stockTheoPrice += " - " + Utils.PrintPrice(stockSymbol, -stkAdder);

            // When the unadjusted calculator stock price differs from the market price by more
            // than 0.00001, stockSymbol becomes "symbol: price". From here on it is used only in
            // DetailsText.
            if (Math.Abs(theoStock - stockPrice) > 0.00001)
            {
                string sStockPrice = Utils.PrintPrice(stockSymbol, stockPrice);
                stockSymbol = String.Format("{0}: {1}", stockSymbol, sStockPrice);
            }

            _mrktDiffFormula.Text = vol.ToString("N4");
            _aPriceFormula.Text = String.Format("VOL( {0}; {1} )", sTheoPrice, stockTheoPrice);
            _aPriceFormula.DetailsText = String.Format("VOL( {0}; {1} )", option, stockSymbol);

            // The single VOL term needs no second price, operator or multipliers, so those formula
            // parts are hidden.
            _operationFormula.Visible = false;
            _bPriceFormula.Visible = false;
            _aMultFormula.Visible = false;
            _bMultFormula.Visible = false;
            // The greeks here use InputVolatility, not the vol just computed.
            lblGreeks.Text = Resources.Greeks + ": " + GetGreeksText(calc, this.InputVolatility);
            lblGreeks.Visible = true;

            return true;
        }

        /// <summary>
        /// Builds the skew formula for two option legs: the buy volatility minus the sell
        /// volatility, reversed when Invert is set. calc and calc2 are the buy and sell
        /// calculators; calc3 and calc4 are fetched with the extra true argument. It returns false
        /// when calc or calc2 is null, when either main volatility is negative, or when a second
        /// nested call is refused.
        /// </summary>
        private bool UpdateVolSkewLabel()
        {
            var calc = GetOptionsCalculator(OrderSide.Buy);
            var calc2 = GetOptionsCalculator(OrderSide.Sell);
            var calc3 = GetOptionsCalculator(OrderSide.Buy, true);
            var calc4 = GetOptionsCalculator(OrderSide.Sell, true);

            if (calc == null || calc2 == null)
            {
                return false;
            }

            // Prices are captured before the adders are applied, so the details text shows the raw
            // price and the adder separately through PrintPx.
            decimal optionBuyPrice = (decimal)calc.OptionPrice;
            decimal optionSellPrice = (decimal)calc2.OptionPrice;
            decimal underlyingBuyPrice = (decimal)calc.StockPrice;
            decimal underlyingSellPrice = (decimal)calc2.StockPrice;
            decimal buyPriceAdder = nudBuyAdder.Value;
            decimal sellPriceAdder = nudSellAdder.Value;
            decimal buyUndAdder = nudBuyUnderlyingAdder.Value;
            decimal sellUndAdder = nudSellUnderlyingAdder.Value;
            // Adders change only calc and calc2. calc3 and calc4 stay unadjusted, so coef2
            // compares volatilities without adders. Underlying prices use the underlying adder
            // controls, not the option adders.
            if (buyPriceAdder != 0)
            {
                calc.OptionPrice += (float)nudBuyAdder.Value;
            }
            if (sellPriceAdder != 0)
            {
                calc2.OptionPrice += (float)nudSellAdder.Value;
            }
            if (buyUndAdder != 0)
            {
                calc.StockPrice += (float)nudBuyUnderlyingAdder.Value;
            }
            if (sellUndAdder != 0)
            {
                calc2.StockPrice += (float)nudSellUnderlyingAdder.Value;
            }

            double volBuy = calc.ComputeVolatility();
            double volSell = calc2.ComputeVolatility();
            double volBuy2 = calc3.ComputeVolatility();
            double volSell2 = calc4.ComputeVolatility();

            string optionBuySymbol = cmbBuySymbol.Text.Trim();
            string optionSellSymbol = cmbSellSymbol.Text.Trim();

            // Instrument info for both options and both underlyings feeds PrintPx and the call/put
            // tests further down.
            var TELOPBuyPriceData = DataManager.GetInfo(optionBuySymbol);
            var TELOPSellPriceData = DataManager.GetInfo(optionSellSymbol);

            var TELOPUndBuyPriceData = DataManager.GetInfo(cmbBuyUndSymbol.Text);
            var TELOPUndSellPriceData = DataManager.GetInfo(cmbSellUndSymbol.Text);

            // Only the two adjusted volatilities are checked; volBuy2 and volSell2 are used as
            // computed.
            if (volBuy < 0)
            {
                return false;
            }
            if (volSell < 0)
            {
                return false;
            }

            volBuy *= 100;
            volSell *= 100;
            volBuy2 *= 100;
            volSell2 *= 100;
            IFormatProvider formatProvider = im.Get<IFormatProvider>();
            // Invert swaps every buy/sell pair together, so everything below, including coef,
            // labels, details and greeks, reads with the legs reversed. Any new buy/sell pair used
            // below must be swapped here as well, or its details would show the wrong leg.
            if (Invert)
            {
                Swap(ref volBuy, ref volSell);
                Swap(ref volBuy2, ref volSell2);
                Swap(ref calc, ref calc2);
                Swap(ref calc3, ref calc4);
                Swap(ref optionBuySymbol, ref optionSellSymbol);
                Swap(ref optionBuyPrice, ref optionSellPrice);
                Swap(ref underlyingBuyPrice, ref underlyingSellPrice);
                Swap(ref buyPriceAdder, ref sellPriceAdder);
                Swap(ref buyUndAdder, ref sellUndAdder);
                Swap(ref TELOPBuyPriceData, ref TELOPSellPriceData);
                Swap(ref TELOPUndBuyPriceData, ref TELOPUndSellPriceData);
            }
            string line0 = null;
            string line2 = null;
            // For example, volBuy 40.75 and volSell 38.50 give coef 2.25, shown as 2.2500; with
            // Invert set, coef is -2.25.
            double coef = volBuy - volSell;
            double coef2 = volBuy2 - volSell2;
            line0 = String.Format(formatProvider, "{0:N4}-{1:N4} = {2} - {3}",
                volBuy, volSell, PrintVolCalc(calc), PrintVolCalc(calc2));
            line2 = String.Format(formatProvider, "{0:N4}-{1:N4} = {2} - {3}",
                volBuy2, volSell2, PrintVolCalc(calc3), PrintVolCalc(calc4));
            lblCoef.SetValue(Resources.VolDiff6 + ": {0}", coef.ToString("N4"));
            lblCoefByLast.SetValue(Resources.VolDiff6 + " (" + Resources.LastAbrev4 + ")" + ": {0}", coef2.ToString("N4"));
            SetCurSpreadTooltip(line0, line2);

            CalcPercentCoefficient(coef);

            _mrktDiffFormula.Text = coef.ToString("N4");

            _aPriceFormula.Text = volBuy.ToString("N4");
            _aPriceFormula.DetailsText = "VOL( " + PrintPx(TELOPBuyPriceData, optionBuyPrice, buyPriceAdder) + "; " + PrintPx(TELOPUndBuyPriceData, underlyingBuyPrice, buyUndAdder) + " )";

            _operationFormula.Text = "-";

            _bPriceFormula.Text = volSell.ToString("N4");
            _bPriceFormula.DetailsText = "VOL( " + PrintPx(TELOPSellPriceData, optionSellPrice, sellPriceAdder) + "; " + PrintPx(TELOPUndSellPriceData, underlyingSellPrice, sellUndAdder) + " )";

            _aPriceFormula.Visible = true;
            _bPriceFormula.Visible = true;
            _operationFormula.Visible = true;
            _aMultFormula.Visible = false;
            _bMultFormula.Visible = false;
            // Volatilities go back to fractions, for example 40.75 to 0.4075, because
            // GetGreeksText and ComputeGreeks take them in that form.
            volBuy *= .01;
            volSell *= .01;
            volBuy2 *= .01;
            volSell2 *= .01;
            lblGreeks.Text = Resources.Greeks + ": " + GetGreeksText(calc, volBuy) + " " + GetGreeksText(calc2, volSell);
            lblGreeks.Visible = true;

            float buyDelta;
            float buyGamma;
            float buyVega;
            float buyTheta;
            float buyRho;
            // Each leg's greeks are computed with that leg's own adjusted volatility.
            bool ok = calc.ComputeGreeks(out buyDelta, out buyGamma, out buyVega, out buyTheta, out buyRho, (float)volBuy);
            float sellDelta;
            float sellGamma;
            float sellVega;
            float sellTheta;
            float sellRho;
            ok &= calc2.ComputeGreeks(out sellDelta, out sellGamma, out sellVega, out sellTheta, out sellRho, (float)volSell);

            // The leg with the larger delta becomes _skewStockSide, but only when either delta
            // passes its small threshold. Otherwise the field keeps the value from an earlier
            // call.
            if (buyDelta > 0.00001 || sellDelta > 0.000001)
            {
                if (buyDelta > sellDelta)
                    _skewStockSide = OrderSide.Buy;
                else
                    _skewStockSide = OrderSide.Sell;
            }
            // If either calculator's StockSide differs from _skewStockSide, the method runs again
            // so the calculators are fetched anew. The lock allows one nested level; a further
            // nested attempt logs an error and returns false.
            if (_skewStockSide != OrderSide.None)
            {
                if (calc.StockSide != _skewStockSide || calc2.StockSide != _skewStockSide)
                {
                    if (_recursiveUpdateVolSkewLabel.Locked)
                    {
                        Log.Error("FrmSpreadMaker.UpdateVolSkewLabel() was called a 2nd time recursivelly.");
                        return false;
                    }
                    using (_recursiveUpdateVolSkewLabel.CreateLock())
                        return UpdateVolSkewLabel();
                }
            }
            // The buy delta is negated unless the buy option is known to be a call, so missing
            // info counts as not a call. The sell delta is negated only when the sell option is
            // known to be a call. For example, a buy call with delta 0.5 stays 0.5, and a sell
            // call with delta 0.4 becomes -0.4.
            if (TELOPBuyPriceData == null || TELOPBuyPriceData.OptionType != PutOrCall.CALL)
            {
                buyDelta = -buyDelta;
            }
            if (TELOPSellPriceData != null && TELOPSellPriceData.OptionType == PutOrCall.CALL)
            {
                sellDelta = -sellDelta;
            }

            // When exactly one quantity is zero, the other is estimated so both legs carry equal
            // vega. For example, sellQty 1000, sellVega 0.20 and buyVega 0.25 give buyQty 800; the
            // tooltip shows the formula with these numbers. When both are zero or both are set,
            // the estimates and tooltips are cleared.
            long buyQty = BuyQty;
            long sellQty = SellQty;
            if (buyQty == 0 && sellQty != 0)
            {
                buyQty = (long)(sellQty * sellVega / buyVega);
                lblBuyEstimatedQty0.Text = buyQty.ToString("N0");
                lblSellEstimatedQty0.Text = "";
                
                toolTip.SetToolTip(lblBuyEstimatedQty0, $"sellQty * sellVega / buyVega = {sellQty} * {sellVega} / {buyVega}");
                toolTip.SetToolTip(lblSellEstimatedQty0, "");
            }
            else if (sellQty == 0 && buyQty != 0)
            {
                sellQty = (long)(buyQty * buyVega / sellVega);
                lblSellEstimatedQty0.Text = sellQty.ToString("N0");
                lblBuyEstimatedQty0.Text = "";

                toolTip.SetToolTip(lblSellEstimatedQty0, $"buyQty * buyVega / sellVega = {buyQty} * {buyVega} / {sellVega}");
                toolTip.SetToolTip(lblBuyEstimatedQty0, "");
            }
            else
            {
                lblBuyEstimatedQty0.Text = "";
                lblSellEstimatedQty0.Text = "";

                toolTip.SetToolTip(lblBuyEstimatedQty0, "");
                toolTip.SetToolTip(lblSellEstimatedQty0, "");
            }

            // The typed BuyQty and SellQty are used here, not the estimated quantities. When both
            // legs share an underlying, the two values are netted into one. For example, 800 × 0.5
            // = 400 and 1000 × -0.4 = -400 net to 0, which hides both labels.
            double buyUnderlyingQtyEstimate = BuyQty * buyDelta;
            double sellUnderlyingQtyEstimate = SellQty * sellDelta;
            if (calc.UnderlyingSymbol == calc2.UnderlyingSymbol)
            {
                buyUnderlyingQtyEstimate += sellUnderlyingQtyEstimate;
                sellUnderlyingQtyEstimate = buyUnderlyingQtyEstimate;
            }
            // Each label shows the absolute value of the estimate from the opposite leg, and it is
            // hidden when that estimate is zero.
            lblSellUnderlyingQtyEstimate.Text = Math.Abs(buyUnderlyingQtyEstimate).ToString("N0");
            lblBuyUnderlyingQtyEstimate.Text = Math.Abs(sellUnderlyingQtyEstimate).ToString("N0");
            lblSellUnderlyingQtyEstimate.Visible = buyUnderlyingQtyEstimate != 0;
            lblBuyUnderlyingQtyEstimate.Visible = sellUnderlyingQtyEstimate != 0;

            return true;
        }

        /// <summary>
        /// Recomputes what the symbols, rates, adders, inversion and formula multiplier feed: the
        /// current spread labels and the gain estimate.
        /// </summary>
        private void UpdateCalcs()
        {
            UpdateCurSpreadLabel();
            CalcGainFromDiffUnlessSelfUpdate();
        }

        /// <summary>
        /// Shows in lblAgressiveCoef how far the typed coefficient is from the market one, as a
        /// percentage of the market coefficient. Hidden while either is missing or zero.
        /// </summary>
        private void CalcPercentCoefficient(double marketCoef)
        {
            double coef = 0;
            // Visible only when the market coefficient is neither zero nor the double.MinValue
            // sentinel and the text parses as a nonzero double under the current culture. Dividing
            // by the absolute market value keeps the sign meaning the direction. Market 2.0 with
            // typed 2.5 gives 25.0%, and market -2.0 with typed -2.5 gives -25.0%.
            bool visible = marketCoef != 0 && marketCoef != double.MinValue && double.TryParse(txtCoef.Text, out coef) && coef != 0;
            if (visible)
                lblAgressiveCoef.Text = ((coef - marketCoef) / Math.Abs(marketCoef) * 100).ToString("N1") + "%";
            lblAgressiveCoef.Visible = visible;
        }

        /// <summary>
        /// Formats the calculator's inputs as two lines for the tooltips. The payout and normal
        /// distribution parts are fixed text, not read from calc.
        /// </summary>
        private string PrintVolCalc(OptionsCalculator calc)
        {
            return String.Format(
                "VOL(stkPrice={0:N2}, optPrice={1:N2}, workDays={2:N0}, strikePrice={3:N2},\n" +
                "rate={4:N4}, payout=0, optionType={5}, normalDist=(0,1)",
                calc.StockPrice, calc.OptionPrice,
                calc.WorkDaysToMaturity, calc.StrikePrice, calc.DiscreetRate,
                calc.OptionType.ToString());
        }
    }
}
