/*
 * Builds a robot order from the spread ticket's controls, and feeds symbols, quantities and flags
 * back into those controls. SetVirtualOrderLoaded stores the last loaded order, NewVirtualOrder
 * clears it, and BuildVirtualOrder starts each build from that stored order when there is one.
 * BuildVirtualOrder then overwrites the order field by field, passing the spread method's
 * tolerances to ExportCoefficients and blank price limits to ReadPriceLimit. Per-leg lists are
 * cleared before they are filled, so they hold two entries, or four when underlying values are
 * given. The remaining members forward directly to the form's controls or helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// The spread ticket's IOrderForm members: the order is built from the fields in the order
    /// ImportVirtualOrder reads them (legs sell, buy, sell underlying, buy underlying).
    /// </summary>
    internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Builds the robot order from the ticket. A loaded order is the starting point, so fields
        /// the ticket does not show keep their loaded values.
        /// </summary>
        VirtualOrder IOrderForm.BuildVirtualOrder(ExportOptions options)
        {
            var iform = im.Get<IFormatProvider>();
            // With no stored order, which is the case after NewVirtualOrder, a default
            // VirtualOrder is the base. Either way _loadedVirtualOrder itself is not assigned to,
            // so building several times in a row starts from the same point each time.
            VirtualOrder vo = _loadedVirtualOrder != null ? new VirtualOrder(_loadedVirtualOrder) : new VirtualOrder();
            vo.TargetStrategy = Utils.FromUiStrategy(Strategy);

            // Symbols: sell, buy, then the underlyings when either is given.
            vo.Symbols.Clear();
            vo.Symbols.Add(cmbSellSymbol.Text.Trim());
            vo.Symbols.Add(cmbBuySymbol.Text.Trim());
            string sellUnd = cmbSellUndSymbol.Text.Trim();
            string buyUnd = cmbBuyUndSymbol.Text.Trim();
            // Both underlyings are appended together even when only one is filled, so slots 2 and
            // 3 always mean sell and buy underlying. For example, sellUnd "X" with buyUnd "" gives
            // four symbols, the last one empty.
            if (sellUnd.Length != 0 || buyUnd.Length != 0)
            {
                vo.Symbols.Add(sellUnd);
                vo.Symbols.Add(buyUnd);
            }

            // Unchecked symbols are fake ones (not traded).
            vo.FakeSymbols = new List<string>();
            if (!chkSellSymbol.Checked)
                vo.FakeSymbols.Add(cmbSellSymbol.Text.Trim());
            if (!chkBuySymbol.Checked)
                vo.FakeSymbols.Add(cmbBuySymbol.Text.Trim());
            // An empty underlying is never listed as fake. An unchecked main symbol is listed even
            // when its text is empty.
            if (!chkSellUndSymbol.Checked && sellUnd.Length != 0)
                vo.FakeSymbols.Add(sellUnd);
            if (!chkBuyUndSymbol.Checked && buyUnd.Length != 0)
                vo.FakeSymbols.Add(buyUnd);

            _utils.GetClientAccount(cmbClient, ref vo);
            // When the second client combo is hidden, vo keeps whatever second account the base
            // order carried.
            if (cmbClient2.Visible)
                _utils.GetClientAccount2(cmbClient2, ref vo);

            // OrderQty and SecondOrderQty are slots 0 and 1 of OrderQtys: cleared first, then set.
            vo.OrderQtys.Clear();
            vo.OrderQty = _utils.ParseLongOrDefault(txtSellQty.Text, 0);
            vo.SecondOrderQty = _utils.ParseLongOrDefault(txtBuyQty.Text, 0);
            // The underlying quantities go in after slots 0 and 1, which the two setters above
            // fill, so they land in slots 2 and 3. Either being non-zero adds both: sell 100 and
            // buy 0 gives four entries. The cast to long drops any fraction.
            if (nudSellUnderlyingQty.Value != 0 || nudBuyUnderlyingQty.Value != 0)
            {
                vo.OrderQtys.Add((long)nudSellUnderlyingQty.Value);
                vo.OrderQtys.Add((long)nudBuyUnderlyingQty.Value);
            }

            vo.FinancialLims.Clear();
            // Empty or unparsable text reads as 0. Both limits at 0 leave FinancialLims empty
            // rather than holding two zeros.
            float sellFinancial = _utils.ParseFloatOrDefault(txtSellFinancial.Text, 0);
            float buyFinancial = _utils.ParseFloatOrDefault(txtBuyFinancial.Text, 0);
            if (sellFinancial != 0 || buyFinancial != 0)
            {
                vo.FinancialLims.Add(sellFinancial);
                vo.FinancialLims.Add(buyFinancial);
            }

            vo.StartTime = dtpStartTime.Value;
            vo.Endtime = dtpEndTime.Value;
            // A suspend picker at exactly 00:00:00 leaves SuspendTime as the base order had it.
            if (dtpSuspendTime.Value.TimeOfDay.Ticks != 0)
                vo.SuspendTime = dtpSuspendTime.Value;
            // This runs after the start, end and suspend times are set, so anything it writes to
            // vo is applied after them.
            _timeUpdate.Export(vo, options);

            vo.Proclaim = chkProclaim.Checked;
            vo.ProclaimExtraOrder = chkProclaimExtraOrder.Checked;
            vo.KeepExtraOrder = chkKeepExtraOrder.Checked;
            vo.SpreadTwapEffect = chkSpreadTwapEffect.Checked;
            vo.InvertOnInterface = Invert;
            vo.InterfaceMultiplier = _formulaMult;

            vo.WorkDays.Clear();
            // The slot numbers passed here match the symbol positions. Slots 2 and 3 depend on the
            // same underlying-symbol test as the Symbols list, not on the underlying quantities.
            _utils.GetWorkDays(vo, 0, nudSellWorkDays, chkSellAutoWorkDays, options);
            _utils.GetWorkDays(vo, 1, nudBuyWorkDays, chkBuyAutoWorkDays, options);
            if (sellUnd.Length != 0 || buyUnd.Length != 0)
            {
                _utils.GetWorkDays(vo, 2, nudSellUndWorkDays, chkSellUndAutoWorkDays, options);
                _utils.GetWorkDays(vo, 3, nudBuyUndWorkDays, chkBuyUndAutoWorkDays, options);
            }

            // JumpQtys always ends with exactly two entries, with nothing for the underlyings.
            vo.JumpQtys.Clear();
            vo.JumpQtys.Add((int)nudSellJumpQty.Value);
            vo.JumpQtys.Add((int)nudBuyJumpQty.Value);
            // When the panel is hidden, AskPQty and BidPQty keep the base order's values.
            if (pnlAskPQty.Visible)
            {
                vo.AskPQty = (float)nudAskPQty.Value;
                vo.BidPQty = (float)nudBidPQty.Value;
            }

            // This sets SpreadMethod and the tolerance fields for that method.
            ExportCoefficients(vo);

            vo.Rate = _utils.ParseFloatOrDefault(txtSellRate.Text, 0);
            vo.Rate2 = _utils.ParseFloatOrDefault(txtBuyRate.Text, 0);
            vo.Rate3 = _utils.ParseFloatOrDefault(txtSellUndRate.Text, 0);
            vo.Rate4 = _utils.ParseFloatOrDefault(txtBuyUndRate.Text, 0);
            vo.PartialQty = _utils.ParseIntOrDefault(txtPartialQty.Text, 0);
            vo.ChangeInterval = _utils.ParseIntOrDefault(txtChangeInterval.Text, 0);
            vo.MinQty = _utils.ParseIntOrDefault(txtMinQty.Text, 0);
            vo.MaxExposure = _utils.ParseIntOrDefault(txtMaxExposure.Text, 0);
            vo.BuyPriceTol = (float)nudBuyTol.Value;
            vo.SellPriceTol = (float)nudSellTol.Value;
            vo.CompensateSigma = chkCompensateCoef.Checked;
            vo.ExecOnlyOnPrice = chkExecOnlyOnPrice.Checked;
            vo.RespectBookDepth = chkRespectBookDepth.Checked;
            vo.UseLargerLotMargin = chkUseLargerLotMargin.Checked;
            vo.FollowProclaim = chkFollowProclaim.Checked;
            vo.NotCancelProclaimOffer = chkNotCancelProclaimOffer.Checked;
            vo.AddDirects = chkAddDirects.Checked;
            vo.OnlyTopOffer = chkOnlyTopOffer.Checked;
            vo.AggressiveProclaim = chkAggressiveProclaim.Checked;
            vo.JumpLimPrices = chkJumpLimPrices.Checked;
            vo.KeepAveragePrice = chkKeepAveragePrice.Checked;
            vo.SuspendSpreadClose = chkSuspendSpreadClose.Checked;
            vo.MaintainPrice = chkMaintainPrice.Checked;
            vo.IgnoreTunnel = chkIgnoreTunnel.Checked;
            vo.SpreadCloseInterval = _utils.ParseIntOrDefault(txtSpreadCloseInterval.Text, 0);
            // Empty or unparsable text gives -1 here, where the other intervals default to 0.
            vo.SpreadStopInterval = _utils.ParseIntOrDefault(txtSpreadStopInterval.Text, -1);
            vo.MaxReplacement = _utils.ParseIntOrDefault(txtMaxReplacement.Text, 0);
            // A blank box leaves the base value. Otherwise the text is divided by 100, so "1.5"
            // becomes 0.015; unparsable text becomes NaN / 100, which is NaN.
            if (txtFirstTradeAsLimPrice.Text.Trim().Length != 0)
                vo.FirstTradeAsLimPrice = _utils.ParseFloatOrDefault(txtFirstTradeAsLimPrice.Text, float.NaN) / 100;

            vo.MaxVolumeParticipations = new List<float> { (float)nudSellMaxVolumeParticipation.Value, (float)nudBuyMaxVolumeParticipation.Value };
            // Book depths are exported only while Proclaim is checked; otherwise the base values
            // stay.
            if (vo.Proclaim)
            {
                vo.BookDepth1 = OrderFormUtils.GetBookDepth(cmbSellBookDepth);
                vo.BookDepth2 = OrderFormUtils.GetBookDepth(cmbBuyBookDepth);
            }

            vo.InterfaceQtyMultipliers.Clear();
            // There are always two multipliers, with 0 for unparsable text.
            vo.InterfaceQtyMultipliers.Add(_utils.ParseDouble(txtSellQtyMult.Text, 0));
            vo.InterfaceQtyMultipliers.Add(_utils.ParseDouble(txtBuyQtyMult.Text, 0));

            // All four adders are always sent, including the underlying ones when no underlying
            // symbols are given.
            vo.Adders = new List<double> { (double)nudSellAdder.Value, (double)nudBuyAdder.Value, (double)nudSellUnderlyingAdder.Value, (double)nudBuyUnderlyingAdder.Value };

            // A blank limit box becomes NaN, while a typed 0 stays 0.
            vo.PriceLimit = ReadPriceLimit(nudSellPriceLimit);
            vo.PriceLimit2 = ReadPriceLimit(nudBuyPriceLimit);
            vo.PriceLimit3 = ReadPriceLimit(nudSellMaxPriceLimit);
            vo.PriceLimit4 = ReadPriceLimit(nudBuyMinPriceLimit);

            // The guard skips building the string.Join text when tracing is off.
            if (Log.HasTrace)
                Log.Trace("FrmSpreadMaker.BuildVirtualOrder( options={0} ) Symbols={1} Method={2}", options, string.Join(",", vo.Symbols), vo.SpreadMethod);
            return vo;
        }

        /// <summary>
        /// The method and its coefficients, the inverse of ImportVirtualOrder: the coefficient
        /// box holds the value as shown (inverted and multiplied for display).
        /// </summary>
        private void ExportCoefficients(VirtualOrder vo)
        {
            SpreadMethod method = Method;
            vo.SpreadMethod = method;
            // double.MinValue marks a box with no value. It is tested for the stop and loss boxes
            // below, while coef and revertTol are stored even when they carry it.
            double coef = _utils.ParseDoubleOrMinValue(txtCoef.Text);
            // Revert applies only when the box is checked and its text is not blank.
            bool revert = chkRevertTol.Checked && txtRevertTol.Text.Trim().Length != 0;
            double revertTol = _utils.ParseDoubleOrMinValue(txtRevertTol.Text);
            double stopCoef = _utils.ParseDoubleOrMinValue(txtStopCoefTrigger.Text);
            double lossCoef = _utils.ParseDoubleOrMinValue(txtStopCoefSend.Text);
            switch (method)
            {
                case SpreadMethod.Difference:
                case SpreadMethod.WeightedDiff:
                case SpreadMethod.WeightedDiffByVar2:
                case SpreadMethod.FormulaBT4:
                case SpreadMethod.VolFormulaWeightedDiffMult:
                case SpreadMethod.WeightedDiffByHistMult2:
                case SpreadMethod.FormulaBT5:
                case SpreadMethod.BuyDiffSellVolMult:
                case SpreadMethod.DifferenceCompensation:
                    // Only WeightedDiffByHistMult2 writes the plain DifferenceTol and
                    // RevertDifferenceTol; every other method writes the Inversible fields. The
                    // stop and loss values always go to Inversible fields.
                    bool plain = method == SpreadMethod.WeightedDiffByHistMult2;
                    if (plain)
                        vo.DifferenceTol = coef;
                    else
                        vo.InversibleDifferenceTol = coef;
                    // With revert on, the stop and loss boxes feed the revert-on-stop and
                    // revert-on-loss fields. With revert off, they feed the plain stop and loss
                    // fields, so the same two boxes target different fields.
                    if (revert)
                    {
                        if (plain)
                            vo.RevertDifferenceTol = revertTol;
                        else
                            vo.InversibleRevertDifferenceTol = revertTol;
                        if (stopCoef != double.MinValue)
                            vo.InversibleRevertDifferenceTolOnStop = stopCoef;
                        if (lossCoef != double.MinValue)
                            vo.InversibleRevertDifferenceTolOnLoss = lossCoef;
                    }
                    else
                    {
                        if (stopCoef != double.MinValue)
                            vo.InversibleStopDifferenceTol = stopCoef;
                        if (lossCoef != double.MinValue)
                            vo.InversibleLossDifferenceTol = lossCoef;
                    }
                    break;
                case SpreadMethod.Ratio:
                case SpreadMethod.Division:
                case SpreadMethod.WeightedDivision:
                    // Only the coefficient depends on WeightedDivision. The revert tolerance goes
                    // to InversibleRevertDivisionTol for all three methods.
                    if (method == SpreadMethod.WeightedDivision)
                        vo.DivisionTol = coef;
                    else
                        vo.InversibleDivisionTol = coef;
                    if (revert)
                    {
                        vo.InversibleRevertDivisionTol = revertTol;
                        if (stopCoef != double.MinValue)
                            vo.InversibleRevertDivisionTolOnStop = stopCoef;
                        if (lossCoef != double.MinValue)
                            vo.InversibleRevertDivisionTolOnLoss = lossCoef;
                    }
                    else
                    {
                        if (stopCoef != double.MinValue)
                            vo.InversibleStopDivisionTol = stopCoef;
                        if (lossCoef != double.MinValue)
                            vo.InversibleLossDivisionTol = lossCoef;
                    }
                    break;
                case SpreadMethod.ImpliedVol2:
                case SpreadMethod.F2:
                    // The sigma tolerance is typed as a percentage: "2" becomes 0.02f. Blank text
                    // leaves the base value, and unparsable text gives 0.
                    if (txtCoef.Text.Trim().Length != 0)
                        vo.InversibleSigmaTol = (float)(_utils.ParseDouble(txtCoef.Text, 0) / 100);
                    // The second sigma tolerance is read only for F2.
                    if (method == SpreadMethod.F2 && txtSigmaTol2.Text.Trim().Length != 0)
                        vo.InversibleSigmaTol2 = (float)(_utils.ParseDouble(txtSigmaTol2.Text, 0) / 100);
                    break;
            }
            // DifferenceTol2 is set for every method, including ones the switch does not list.
            // Unparsable text gives NaN.
            if (txtCoef2.Text.Trim().Length != 0)
                vo.DifferenceTol2 = _utils.ParseDouble(txtCoef2.Text, double.NaN);
        }

        private double ReadPriceLimit(NumericUpDown nud)
        {
            // NumericUpDown.Value always holds a number, so blankness is judged from the inner
            // text box's text.
            return Utils.GetNumericUpDownTextBox(nud).Text.Trim().Length == 0 ? double.NaN : (double)nud.Value;
        }

        string IOrderForm.ClientAccount
        {
            // This property is write-only, and the account is only assigned to the combo.
            set { _utils.AssignClientAccount(cmbClient, value); }
        }

        bool IOrderForm.Proclaim
        {
            get { return chkProclaim.Checked; }
            set { chkProclaim.Checked = value; }
        }

        bool IOrderForm.Handles(UiStrategy strategy)
        {
            return Handles(strategy);
        }

        void IOrderForm.TicketClosed()
        {
        }

        void IOrderForm.UpdateForm()
        {
            UpdateInterface();
        }

        /// <summary>Sell symbol first, then buy, as ImportVirtualOrder reads them.</summary>
        IEnumerable<string> IOrderForm.Symbols
        {
            // The getter returns untrimmed text and only the two main legs; BuildVirtualOrder
            // trims the same text.
            get { return new[] { cmbSellSymbol.Text, cmbBuySymbol.Text }; }
            set
            {
                // Entries beyond the second are ignored. A shorter sequence leaves the buy symbol
                // unchanged.
                if (value.Count() >= 1)
                    cmbSellSymbol.Text = value.ElementAt(0);
                if (value.Count() >= 2)
                    cmbBuySymbol.Text = value.ElementAt(1);
            }
        }

        List<SymbolType> IOrderForm.SymbolTypes
        {
            get { return new List<SymbolType> { cmbSellSymbol.SymbolType, cmbBuySymbol.SymbolType }; }
            set
            {
                // This follows the same rule as Symbols: index 0 is sell, index 1 is buy, and
                // extra entries are ignored.
                if (value.Count >= 1)
                    cmbSellSymbol.SymbolType = value[0];
                if (value.Count >= 2)
                    cmbBuySymbol.SymbolType = value[1];
            }
        }

        /// <summary>Leg 0 is the sell quantity and leg 1 the buy quantity.</summary>
        public void SetQuantity(int legIndex, double qty)
        {
            // "N0" rounds to a whole number formatted with the provider's group separators, so
            // 1500.4 shows as 1500 with a separator.
            string text = qty.ToString("N0", im.Get<IFormatProvider>());
            // Any index other than 0 or 1 is logged as an error and no box changes.
            if (legIndex == 0)
                txtSellQty.Text = text;
            else if (legIndex == 1)
                txtBuyQty.Text = text;
            else
                Log.Error("Invalid legIndex={0} in FrmSpreadMaker when setting Qty", legIndex);
        }

        void IOrderForm.NewVirtualOrder()
        {
            Log.Trace("FrmSpreadMaker.IOrderForm.NewVirtualOrder()");
            // Clearing the stored order makes the next BuildVirtualOrder start from a default
            // order.
            _loadedVirtualOrder = null;
            CheckRequestStrategyValues();
            // Each symbol combo is re-enabled unless the parent form's DisabledControls holds its
            // key.
            if (!ParentFrmOrder.DisabledControls.ContainsKey("BuySymbol"))
                cmbBuySymbol.Enabled = true;
            if (!ParentFrmOrder.DisabledControls.ContainsKey("SellSymbol"))
                cmbSellSymbol.Enabled = true;
            FocusFirstControlOnActivate(cmbSellSymbol);
            _utils.NewVirtualOrder();
            _timeUpdate.OnNew();
        }

        /// <summary>The loaded order is kept: BuildVirtualOrder starts from it.</summary>
        public override void SetVirtualOrderLoaded(VirtualOrder vo)
        {
            // The base class handles the order first, and then the order is kept as the starting
            // point for later builds.
            base.SetVirtualOrderLoaded(vo);
            _loadedVirtualOrder = vo;
        }
    }
}
