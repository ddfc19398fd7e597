/*
 * Copies a VirtualOrder into the spread-maker order form's controls, as this form's override of
 * the order-import entry point. Nothing happens unless the import options include edited fields.
 * Symbols are written first, because the later steps read the symbol combo text to format
 * financial limits and ratios and to match fake symbols. Each list on the order is read by
 * position: sell leg, then buy leg, then sell and buy underlyings. Missing or sentinel values
 * either clear a field or leave it as it was. Errors from client-account setup and
 * quantity-multiplier visibility are logged and held so the rest of the form still fills, and the
 * last one held is rethrown at the very end.
 */
using Features = EFMsgs.Version.Features;
using System;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
    {
        #region IOrderForm members

        public override void ImportVirtualOrder(VirtualOrder vo, ImportOptions options)
        {
            // The whole import runs inside a disposable scope labelled with the method name, and
            // the nested scopes further down carry their own labels.
            using (Utils.Stopwatch.StartGuardian("FrmSpreadMaker.ImportVirtualOrder()"))
            {
                // The format provider is fetched once and used for every number written below that
                // passes it explicitly.
                var iform = im.Get<IFormatProvider>();
                // Holds a caught exception so it can be rethrown after every other field has been
                // populated; a later catch overwrites an earlier one.
                Exception ex = null;
                // Without the EditedFields flag the method returns before touching any control and
                // before calling the base import.
                if ((options & ImportOptions.EditedFields) == 0)
                    return;
                // The lock object lives only for this block, so it spans just the symbol
                // assignments and fake-symbol handling. The client-account steps run outside it,
                // and a second lock is taken for the quantities.
                using (_selfUpdate.CreateLock())
                {
                    // Symbols[0] is the sell leg. When the list is empty, the sell text is cleared
                    // unless it currently starts with "<", in which case it is kept.
                    if (vo.Symbols.Count > 0)
                    {
                        cmbSellSymbol.Text = vo.Symbols[0];
                        // Only ResetProportionalQtys runs for the sell leg. The buy leg below also
                        // calls UpdateProportionalQtys before its reset.
                        _utils.ResetProportionalQtys(cmbSellSymbol);
                        // The time update is refreshed only for a non-blank symbol and never while
                        // the parent form is in multi-edit.
                        if (cmbSellSymbol.Text.Trim().Length != 0 && !ParentFrmOrder.IsMultiEdit)
                            _utils.UpdateTimeUpdate();
                        cmbSellSymbol.CallBaseTextChanged();
                    }
                    else
                    {
                        if (!cmbSellSymbol.Text.StartsWith("<"))
                            cmbSellSymbol.Text = "";
                    }
                    // Symbols[1] is the buy leg, handled like the sell leg, with the same rule for
                    // text starting with "<".
                    if (vo.Symbols.Count > 1)
                    {
                        cmbBuySymbol.Text = vo.Symbols[1];
                        _utils.UpdateProportionalQtys(cmbBuySymbol);
                        _utils.ResetProportionalQtys(cmbBuySymbol);
                        if (cmbBuySymbol.Text.Trim().Length != 0 && !ParentFrmOrder.IsMultiEdit)
                            _utils.UpdateTimeUpdate();
                        cmbBuySymbol.CallBaseTextChanged();
                    }
                    else
                    {
                        if (!cmbBuySymbol.Text.StartsWith("<"))
                            cmbBuySymbol.Text = "";
                    }
                    // Symbols[2] is the sell underlying. It is trimmed, and the second argument is
                    // true only when the trimmed text is non-empty.
                    if (vo.Symbols.Count > 2)
                    {
                        string text = vo.Symbols[2].Trim();
                        cmbSellUndSymbol.SetText(text, !string.IsNullOrEmpty(text));
                    }
                    // Symbols[3] is the buy underlying. With fewer than four symbols, the buy
                    // underlying copies whatever the sell underlying shows, even text left over
                    // from before when the list has two or fewer entries.
                    if (vo.Symbols.Count > 3)
                    {
                        string text = vo.Symbols[3].Trim();
                        cmbBuyUndSymbol.SetText(text, !string.IsNullOrEmpty(text));
                    }
                    else
                    {
                        string text = cmbSellUndSymbol.Text;
                        cmbBuyUndSymbol.SetText(text, !string.IsNullOrEmpty(text));
                    }
                    // Each fake symbol is matched against the combo texts set above, so this loop
                    // must run after them. A match unchecks the leg's checkbox and sets its
                    // enable/visible flag.
                    if (vo.FakeSymbols != null)
                        for (int i = 0; i < vo.FakeSymbols.Count; i++)
                        {
                            bool setOk = false;
                            string symbol = vo.FakeSymbols[i];

                            // The sell match is tried first and then the buy match. Only when
                            // neither leg matches are the two underlyings checked, and both can
                            // match the same symbol.
                            if (cmbSellSymbol.Text == symbol)
                            {
                                setOk = true;
                                chkSellSymbol.Checked = false;
                                SellSymbolEnableVisible = true;
                            }
                            else
                            if (cmbBuySymbol.Text == symbol)
                            {
                                setOk = true;
                                chkBuySymbol.Checked = false;
                                BuySymbolEnableVisible = true;
                            }
                            else
                            {
                                if (cmbBuyUndSymbol.Text == symbol)
                                {
                                    setOk = true;
                                    chkBuyUndSymbol.Checked = false;
                                    BuySymbolUndEnableVisible = true;
                                }
                                if (cmbSellUndSymbol.Text == symbol)
                                {
                                    setOk = true;
                                    chkSellUndSymbol.Checked = false;
                                    SellSymbolUndEnableVisible = true;
                                }
                            }

                            // An unmatched fake symbol is only logged with the full symbol list,
                            // and the import continues.
                            if (!setOk)
                                Log.Error("Error loading RobotOrder. FakeSymbol '{0}' was not loaded. Symbols: {1}",
                                    symbol,
                                    Print.PrintEnumerable(vo.Symbols, ", "));
                        }
                }
                // Client assignment failures are caught so the remaining fields still load; the
                // exception is kept in ex.
                try
                {
                    // If either primary account is non-null, both go to AssignClientAccount; with
                    // both null the client text is cleared.
                    if (vo.BVSPAccount != null || vo.BMFAccount != null)
                        _utils.AssignClientAccount(cmbClient, vo.BVSPAccount, vo.BMFAccount, Resources.ImportVirtualOrder);
                    else
                        cmbClient.Text = "";
                    // The second client is set only when one of its accounts is non-empty. Its
                    // list is refreshed first with ForceUpdateList. The second client is never
                    // cleared here.
                    if (!string.IsNullOrEmpty(vo.BVSPAccount2) || !string.IsNullOrEmpty(vo.BMFAccount2))
                    {
                        cmbClient2.ForceUpdateList();
                        cmbClient2.SetClient(vo.BVSPAccount2, vo.BMFAccount2, Resources.ImportVirtualOrder);
                    }
                }
                catch (Exception exc)
                {
                    ex = exc;
                    Log.Exception("Error setting client account on FrmSpread", exc);
                }
                using (_selfUpdate.CreateLock())
                {
                    // Quantities use the "N0" format with the form's provider, so 1500 becomes
                    // "1,500" when the provider groups thousands with commas. Zero clears the box
                    // unless its text starts with "<".
                    if (vo.OrderQty != 0)
                        txtSellQty.Text = vo.OrderQty.ToString("N0", iform);
                    else
                    {
                        if (!txtSellQty.Text.StartsWith("<"))
                            txtSellQty.Text = "";
                    }
                    if (vo.SecondOrderQty != 0)
                        txtBuyQty.Text = vo.SecondOrderQty.ToString("N0", iform);
                    else
                    {
                        if (!txtBuyQty.Text.StartsWith("<"))
                            txtBuyQty.Text = "";
                    }
                }
                // FinancialLims[0] is sell and [1] is buy. Each is printed with its leg's symbol
                // text, and a missing or zero entry clears the box.
                if (vo.FinancialLims.Count >= 2 && vo.FinancialLims[1] != 0)
                    txtBuyFinancial.Text = _utils.PrintPrice(cmbBuySymbol.Text, vo.FinancialLims[1]);
                else
                    txtBuyFinancial.Text = "";
                if (vo.FinancialLims.Count >= 1 && vo.FinancialLims[0] != 0)
                    txtSellFinancial.Text = _utils.PrintPrice(cmbSellSymbol.Text, vo.FinancialLims[0]);
                else
                    txtSellFinancial.Text = "";
                // The start, end and end-of-day times are delegated to the time-update helper.
                _timeUpdate.ImportStartTime(vo);
                _timeUpdate.ImportEndTime(vo);
                _timeUpdate.ImportEndDayTime(vo);
                // DateTime.MinValue means no suspend time; otherwise the time is rebuilt on
                // today's date and the picker keeps its previous value when absent.
                if (vo.SuspendTime != DateTime.MinValue)
                    dtpSuspendTime.Value = Utils.CreateTodayDateTime(vo.SuspendTime);
                // This refresh depends on the buy symbol text, which is final by this point.
                if (cmbBuySymbol.Text.Trim().Length != 0 && !ParentFrmOrder.IsMultiEdit)
                    _utils.UpdateTimeUpdate();
                chkProclaim.Checked = vo.Proclaim;
                chkProclaimExtraOrder.Checked = vo.ProclaimExtraOrder;
                chkKeepExtraOrder.Checked = vo.KeepExtraOrder;
                chkSpreadTwapEffect.Checked = vo.SpreadTwapEffect;
                // The twap-effect control is shown only when the flag is on; this block never
                // hides it.
                if (chkSpreadTwapEffect.Checked)
                    SetControlSystemVisible(_spreadTwapEfafectHc, true);
                // Invert follows the order's InvertOnInterface flag, which also drives the
                // negation and reciprocal of the gain coefficient further down.
                Invert = vo.InvertOnInterface;

                using (Utils.Stopwatch.StartGuardian("FrmSpreadMaker.ImportVirtualOrder() -> set work days"))
                {
                    // -1 means no explicit work-day count. Negative or missing entries stay -1, so
                    // WorkDays [3, -2] gives sell 3 and -1 for buy and both underlyings.
                    int workDaysSell = -1, workDaysBuy = -1, workDaysSellUnd = -1, workDaysBuyUnd = -1;
                    if (vo.WorkDays.Count >= 1 && vo.WorkDays[0] >= 0)
                        workDaysSell = vo.WorkDays[0];
                    if (vo.WorkDays.Count >= 2 && vo.WorkDays[1] >= 0)
                        workDaysBuy = vo.WorkDays[1];
                    if (vo.WorkDays.Count >= 3 && vo.WorkDays[2] >= 0)
                        workDaysSellUnd = vo.WorkDays[2];
                    if (vo.WorkDays.Count >= 4 && vo.WorkDays[3] >= 0)
                        workDaysBuyUnd = vo.WorkDays[3];

                    // Each leg gets its own up-down, auto checkbox and calculator. The underlying
                    // legs reuse the Sell and Buy calculators of their matching side.
                    using (Utils.Stopwatch.StartGuardian("_utils.SetWorkDays( nudSellWorkDays )"))
                        _utils.SetWorkDays(nudSellWorkDays, chkSellAutoWorkDays,
                            GetOptionsCalculator(OrderSide.Sell, false), workDaysSell);
                    using (Utils.Stopwatch.StartGuardian("_utils.SetWorkDays( nudBuyWorkDays )"))
                        _utils.SetWorkDays(nudBuyWorkDays, chkBuyAutoWorkDays,
                            GetOptionsCalculator(OrderSide.Buy, false), workDaysBuy);
                    using (Utils.Stopwatch.StartGuardian("_utils.SetWorkDays( nudSellUndWorkDays )"))
                        _utils.SetWorkDays(nudSellUndWorkDays, chkSellUndAutoWorkDays,
                            GetOptionsCalculator(OrderSide.Sell, false), workDaysSellUnd);
                    using (Utils.Stopwatch.StartGuardian("_utils.SetWorkDays( nudBuyUndWorkDays )"))
                        _utils.SetWorkDays(nudBuyUndWorkDays, chkBuyUndAutoWorkDays,
                            GetOptionsCalculator(OrderSide.Buy, false), workDaysBuyUnd);
                }

                // Jump quantities at index 0 (sell) and 1 (buy) are cast to decimal; a missing
                // entry resets the control to 0.
                if (vo.JumpQtys.Count > 0)
                    nudSellJumpQty.Value = (decimal)vo.JumpQtys[0];
                else
                    nudSellJumpQty.Value = 0;
                if (vo.JumpQtys.Count > 1)
                    nudBuyJumpQty.Value = (decimal)vo.JumpQtys[1];
                else
                    nudBuyJumpQty.Value = 0;
                // If either the ask or the bid value is non-zero, both panels are shown with their
                // values and both jump-quantity panels are hidden. Otherwise only the two panels
                // are hidden, and the jump panels keep their visibility.
                if (vo.AskPQty != 0 || vo.BidPQty != 0)
                {
                    pnlAskPQty.Visible = true;
                    pnlBidPQty.Visible = true;
                    nudAskPQty.Value = (decimal)vo.AskPQty;
                    nudBidPQty.Value = (decimal)vo.BidPQty;
                    pnlBuyJumpQty.Visible = false;
                    pnlSellJumpQty.Visible = false;
                }
                else
                {
                    pnlAskPQty.Visible = false;
                    pnlBidPQty.Visible = false;
                }
                // Only indices 2 and 3 of OrderQtys are read here, as the underlying quantities.
                // The main leg quantities come from OrderQty and SecondOrderQty above.
                if (vo.OrderQtys.Count > 2)
                    nudSellUnderlyingQty.Value = (decimal)vo.OrderQtys[2];
                else
                    nudSellUnderlyingQty.Value = 0;
                if (vo.OrderQtys.Count > 3)
                    nudBuyUnderlyingQty.Value = (decimal)vo.OrderQtys[3];
                else
                    nudBuyUnderlyingQty.Value = 0;
                // The multiplier formula is refreshed before _formulaMult takes the imported
                // value. SetAMult applies that value near the end, and only for weighted
                // difference.
                UpdateWeightedDiffMultFormula();
                _formulaMult = vo.InterfaceMultiplier;

                // The imported method is recorded as the user's choice. Both coefficient boxes are
                // blanked first, so any method not handled below leaves them empty and leaves the
                // method combo unchanged.
                SpreadMethod method = vo.SpreadMethod;
                _userSetMethod = method;
                txtCoef.Text = "";
                txtRevertTol.Text = "";
                // Stop and loss texts are built per method, then written together after the
                // switch. Empty means absent.
                string stopCoef = "", lossCoef = "";
                bool setRevertTol = false;
                string gainCoef = "";
                switch (method)
                {
                    // Difference-style methods: double.MinValue in DifferenceTol means no
                    // coefficient. Every method in this group except WeightedDiffByHistMult2 shows
                    // the Inversible values, and that one shows the raw tolerances.
                    case SpreadMethod.Difference:
                    case SpreadMethod.WeightedDiff:
                    case SpreadMethod.WeightedDiffByVar2:
                    case SpreadMethod.FormulaBT4:
                    case SpreadMethod.VolFormulaWeightedDiffMult:
                    case SpreadMethod.WeightedDiffByHistMult2:
                    case SpreadMethod.FormulaBT5:
                    case SpreadMethod.BuyDiffSellVolMult:
                        DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, vo.SpreadMethod);
                        if (vo.DifferenceTol != double.MinValue)
                            if (method != SpreadMethod.WeightedDiffByHistMult2)
                                txtCoef.Text = vo.InversibleDifferenceTol.ToString(iform);
                            else
                                txtCoef.Text = vo.DifferenceTol.ToString(iform);
                        // NaN in RevertDifferenceTol means no revert tolerance. This also picks
                        // where the stop and loss texts come from.
                        setRevertTol = !double.IsNaN(vo.RevertDifferenceTol);
                        if (setRevertTol)
                            if (method != SpreadMethod.WeightedDiffByHistMult2)
                                txtRevertTol.Text = vo.InversibleRevertDifferenceTol.ToString(iform);
                            else
                                txtRevertTol.Text = vo.RevertDifferenceTol.ToString(iform);
                        // Without a revert tolerance, stop comes from the nullable
                        // StopDifferenceTol and loss from LossDifferenceTol, where 0 means unset.
                        // With one, both come from the revert-on-stop/loss values, where NaN means
                        // unset.
                        if (!setRevertTol)
                        {
                            if (vo.StopDifferenceTol != null)
                                stopCoef = vo.InversibleStopDifferenceTol.Value.ToString(iform);
                            if (vo.LossDifferenceTol != 0)
                                lossCoef = vo.InversibleLossDifferenceTol.ToString(iform);
                        }
                        else
                        {
                            if (!double.IsNaN(vo.RevertDifferenceTolOnStop))
                                stopCoef = vo.InversibleRevertDifferenceTolOnStop.ToString(iform);
                            if (!double.IsNaN(vo.RevertDifferenceTolOnLoss))
                                lossCoef = vo.InversibleRevertDifferenceTolOnLoss.ToString(iform);
                        }
                        break;
                    // Compensation only fills the main coefficient. It uses ToString without the
                    // form's provider and sets no revert, stop or loss values.
                    case SpreadMethod.DifferenceCompensation:
                        DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, vo.SpreadMethod);
                        if (vo.DifferenceTol != double.MinValue)
                            txtCoef.Text = vo.InversibleDifferenceTol.ToString();
                        break;
                    // Ratio-style methods format values at or above 0.1 as price ratios of buy
                    // over sell symbols, and values below 0.1 as plain numbers. For example, 0.05
                    // is written as "0.05" through the provider.
                    case SpreadMethod.Ratio:
                    case SpreadMethod.Division:
                    case SpreadMethod.WeightedDivision:
                        DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, vo.SpreadMethod);
                        if (vo.DivisionTol != double.MinValue)
                        {
                            // users are the ones who update DivisionTol, so it will always
                            // be inverted on interface

                            if (method != SpreadMethod.WeightedDivision)
                            {
                                // Ratio and Division show the Inversible tolerance, and
                                // WeightedDivision shows the raw DivisionTol.
                                if (vo.InversibleDivisionTol >= 0.1)
                                    txtCoef.Text = _utils.PrintPriceRatio(cmbBuySymbol.Text, cmbSellSymbol.Text, (vo.InversibleDivisionTol));
                                else
                                    txtCoef.Text = vo.InversibleDivisionTol.ToString(iform);
                            }
                            else
                            {
                                if (vo.DivisionTol >= 0.1)
                                    txtCoef.Text = _utils.PrintPriceRatio(cmbBuySymbol.Text, cmbSellSymbol.Text, (vo.DivisionTol));
                                else
                                    txtCoef.Text = vo.DivisionTol.ToString(iform);
                            }
                        }
                        // The revert tolerance always uses the Inversible value, whatever the
                        // ratio method, with the same 0.1 threshold.
                        setRevertTol = !double.IsNaN(vo.RevertDivisionTol);
                        if (setRevertTol)
                        {
                            double revTol = vo.InversibleRevertDivisionTol;
                            if (revTol >= 0.1)
                                txtRevertTol.Text = _utils.PrintPriceRatio(cmbBuySymbol.Text, cmbSellSymbol.Text, (revTol));
                            else
                                txtRevertTol.Text = (revTol).ToString(iform);
                        }
                        // Stop and loss always go through PrintPriceRatio, with no 0.1 threshold.
                        // Zero means unset without revert, and NaN means unset with revert.
                        if (!setRevertTol)
                        {
                            if (vo.StopDivisionTol != 0)
                                stopCoef = _utils.PrintPriceRatio(cmbBuySymbol.Text, cmbSellSymbol.Text, vo.InversibleStopDivisionTol);
                            if (vo.LossDivisionTol != 0)
                                lossCoef = _utils.PrintPriceRatio(cmbBuySymbol.Text, cmbSellSymbol.Text, vo.InversibleLossDivisionTol);
                        }
                        else
                        {
                            if (!double.IsNaN(vo.RevertDivisionTolOnStop))
                                stopCoef = _utils.PrintPriceRatio(cmbBuySymbol.Text, cmbSellSymbol.Text, vo.InversibleRevertDivisionTolOnStop);
                            if (!double.IsNaN(vo.RevertDivisionTolOnLoss))
                                lossCoef = _utils.PrintPriceRatio(cmbBuySymbol.Text, cmbSellSymbol.Text, vo.InversibleRevertDivisionTolOnLoss);
                        }
                        break;
                    // float.MinValue in SigmaTol means no volatility coefficient; otherwise it is
                    // printed as a volatility.
                    case SpreadMethod.ImpliedVol2:
                        DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.ImpliedVol2);
                        if (vo.SigmaTol != float.MinValue)
                            txtCoef.Text = _utils.PrintVol(vo.InversibleSigmaTol);
                        break;
                    case SpreadMethod.F2:
                        DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.F2);
                        // F2 also has a second volatility. Zero clears its box, and its value is
                        // printed as a volatility.
                        if (vo.SigmaTol2 != 0)
                            txtSigmaTol2.Text = _utils.PrintVol(vo.InversibleSigmaTol2);
                        else
                            txtSigmaTol2.Text = "";
                        if (vo.SigmaTol != float.MinValue)
                            txtCoef.Text = _utils.PrintVol(vo.InversibleSigmaTol);
                        break;
                }

                // The revert checkbox is only ever checked here, never unchecked.
                if (setRevertTol)
                    chkRevertTol.Checked = true;

                // NaN means no second coefficient, and the box then keeps its previous text.
                if (!double.IsNaN(vo.DifferenceTol2))
                    txtCoef2.Text = vo.DifferenceTol2.ToString(iform);
                txtStopCoefTrigger.Text = stopCoef;
                txtStopCoefSend.Text = lossCoef;
                // The stop panel is shown when either the stop or the loss text is non-empty, and
                // hidden when both are empty.
                pnlStopCoef.Visible = !string.IsNullOrEmpty(stopCoef) || !string.IsNullOrEmpty(lossCoef);

                // When the revert tolerance is not visible, the text-changed handler is invoked
                // directly with null sender and arguments.
                if (!RevertTolVisible)
                    txtRevertTol_TextChanged(null, null);

                // Gain coefficients are read only when the protocol features reach
                // SpreadGainCoefSet. Otherwise txtCoefWould and its panel are left untouched.
                if (ProtocolFeatures >= Features.SpreadGainCoefSet)
                {
                    switch (method)
                    {
                        case SpreadMethod.Difference:
                        case SpreadMethod.WeightedDiff:
                            DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, vo.SpreadMethod);
                            // For difference methods, an inverted order flips the sign, so 0.25
                            // shows as "-0.25". NaN leaves the gain text empty.
                            double coefGain;
                            if (!double.IsNaN(vo.GainDifferenceTol))
                            {
                                coefGain = vo.GainDifferenceTol;
                                if (vo.InvertOnInterface)
                                    coefGain = -1 * coefGain;
                                gainCoef = coefGain.ToString(iform);
                            }

                            break;
                        case SpreadMethod.Division:
                            DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, vo.SpreadMethod);
                            // For Division, an inverted order takes the reciprocal, so 2 becomes
                            // 0.5 before being printed as a price ratio.
                            double divGain;
                            if (!double.IsNaN(vo.GainDivisionTol))
                            {
                                divGain = vo.GainDivisionTol;
                                if (vo.InvertOnInterface)
                                    divGain = 1 / divGain;
                                gainCoef = _utils.PrintPriceRatio(cmbBuySymbol.Text, cmbSellSymbol.Text, divGain);
                            }

                            break;
                    }
                    // Methods not listed in this switch leave the gain text empty, which hides its
                    // panel.
                    txtCoefWould.Text = gainCoef;
                    flpCoefWould.Visible = !string.IsNullOrEmpty(gainCoef);
                }

                // Rates use six decimals ("N6"), so 0.5 becomes "0.500000" under a period-decimal
                // provider. The sell and buy rates clear on zero, and the underlying rates below
                // are left as they were.
                if (vo.Rate != 0)
                    txtSellRate.Text = vo.Rate.ToString("N6", iform);
                else
                    txtSellRate.Text = "";
                if (vo.Rate2 != 0)
                    txtBuyRate.Text = vo.Rate2.ToString("N6", iform);
                else
                    txtBuyRate.Text = "";
                if (vo.Rate3 != 0)
                    txtSellUndRate.Text = vo.Rate3.ToString("N6", iform);
                if (vo.Rate4 != 0)
                    txtBuyUndRate.Text = vo.Rate4.ToString("N6", iform);

                // Partial quantity and change interval are cleared on zero. MinQty is always
                // written, so zero shows as "0", and MaxExposure is written only when non-zero.
                if (vo.PartialQty != 0)
                    txtPartialQty.Text = vo.PartialQty.ToString("N0", iform);
                else
                    txtPartialQty.Text = "";
                if (vo.ChangeInterval != 0)
                    txtChangeInterval.Text = vo.ChangeInterval.ToString(iform);
                else
                    txtChangeInterval.Text = "";
                txtMinQty.Text = vo.MinQty.ToString("N0", iform);
                if (vo.MaxExposure != 0)
                    txtMaxExposure.Text = vo.MaxExposure.ToString(iform);
                // Casting to decimal and assigning to up-downs can throw when a value falls
                // outside the control's range. Exceptions here are not caught, so they leave the
                // rest of the form unfilled.
                nudBuyTol.Value = (decimal)vo.BuyPriceTol;
                nudSellTol.Value = (decimal)vo.SellPriceTol;
                chkCompensateCoef.Checked = vo.CompensateSigma;
                chkExecOnlyOnPrice.Checked = vo.ExecOnlyOnPrice;
                chkProclaim.Checked = vo.Proclaim;
                chkRespectBookDepth.Checked = vo.RespectBookDepth;
                chkUseLargerLotMargin.Checked = vo.UseLargerLotMargin;
                chkFollowProclaim.Checked = vo.FollowProclaim;
                chkNotCancelProclaimOffer.Checked = vo.NotCancelProclaimOffer;
                chkAddDirects.Checked = vo.AddDirects;
                chkOnlyTopOffer.Checked = vo.OnlyTopOffer;

                chkAggressiveProclaim.Checked = vo.AggressiveProclaim;
                chkJumpLimPrices.Checked = vo.JumpLimPrices;
                chkKeepAveragePrice.Checked = vo.KeepAveragePrice;
                chkSuspendSpreadClose.Checked = vo.SuspendSpreadClose;
                // Each optional control is made visible when its flag is set. This method never
                // hides them.
                if (vo.AggressiveProclaim)
                    SetControlSystemVisible(_agressiveProclaimHc, true);
                if (vo.JumpLimPrices)
                    SetControlSystemVisible(_jumpLimPricesHc, true);
                if (vo.KeepAveragePrice)
                    SetControlSystemVisible(_keepAveragePriceHc, true);
                // The suspend-close control also needs the IgnoreTunnel protocol feature.
                if (vo.KeepAveragePrice && ProtocolFeatures >= Features.IgnoreTunnel)
                    SetControlSystemVisible(_suspendSpreadCloseHc, true);

                // NaN means no start-gain price and clears the box. The max-percent value is
                // always written with the current culture.
                if (!float.IsNaN(vo.PriceStartGain))
                    txtDapPriceStartGain.Text = vo.PriceStartGain.ToString();
                else
                    txtDapPriceStartGain.Text = "";
                txtDapLastPriceMaxPercentVar.Text = vo.LastPriceMaxPercentVar.ToString();
                chkMaintainPrice.Checked = vo.MaintainPrice;
                if (vo.MaintainPrice)
                    chkMaintainPrice.Visible = true;
                chkIgnoreTunnel.Checked = vo.IgnoreTunnel;
                if (vo.IgnoreTunnel)
                    chkIgnoreTunnel.Visible = true;
                // The fraction is shown as a percentage, so 0.015 shows as "1.5", and its panel is
                // revealed. NaN defers to UpdateFirstTradeAsLimPrice.
                if (!float.IsNaN(vo.FirstTradeAsLimPrice))
                {
                    txtFirstTradeAsLimPrice.Text = (vo.FirstTradeAsLimPrice * 100).ToString();
                    flpFirstTradeAsLimPrice.Visible = true;
                }
                else
                {
                    UpdateFirstTradeAsLimPrice();
                }
                // Close interval is skipped on zero, while stop interval is written for any
                // non-negative value, including zero.
                if (vo.SpreadCloseInterval != 0)
                    txtSpreadCloseInterval.Text = vo.SpreadCloseInterval.ToString("N0", iform);
                if (vo.SpreadStopInterval >= 0)
                    txtSpreadStopInterval.Text = vo.SpreadStopInterval.ToString("N0", iform);
                // The increment is skipped when NaN or zero. Otherwise it uses "N", which rounds
                // to the provider's default number of decimal places.
                if (!float.IsNaN(vo.SpreadCloseIncrement))
                    if (vo.SpreadCloseIncrement != 0)
                    txtSpreadCloseIncrement.Text = (vo.SpreadCloseIncrement).ToString("N", iform);

                // A null participation list leaves both controls unchanged; each entry is set
                // through SetNudValueForceMinMax.
                if (vo.MaxVolumeParticipations != null)
                {
                    if (vo.MaxVolumeParticipations.Count >= 1)
                        Utils.SetNudValueForceMinMax(nudSellMaxVolumeParticipation,
                            (decimal)vo.MaxVolumeParticipations[0]);
                    if (vo.MaxVolumeParticipations.Count >= 2)
                        Utils.SetNudValueForceMinMax(nudBuyMaxVolumeParticipation,
                            (decimal)vo.MaxVolumeParticipations[1]);
                }
                if (vo.MaxReplacement != 0)
                    txtMaxReplacement.Text = vo.MaxReplacement.ToString("N0", iform);
                else
                    txtMaxReplacement.Text = "";
                // Index 0 feeds sell and index 2 feeds buy, and index 1 is not read here. A
                // missing entry resets the control to 0.
                if (vo.LJumpLimQtyTrades != null)
                {
                    if (vo.LJumpLimQtyTrades.Count > 0)
                        nudJumpLimQtyTradesSell.Value = (decimal)vo.LJumpLimQtyTrades[0];
                    else
                        nudJumpLimQtyTradesSell.Value = 0;
                    if (vo.LJumpLimQtyTrades.Count > 2)
                        nudJumpLimQtyTradesBuy.Value = (decimal)vo.LJumpLimQtyTrades[2];
                    else
                        nudJumpLimQtyTradesBuy.Value = 0;
                }
                // Book depths are applied only for orders that proclaim.
                if (vo.Proclaim)
                {
                    // For an existing order (non-zero ID), overriding stays on only while
                    // replacing and not editing a quick order. Otherwise override applies only to
                    // new orders, so ID 0 without replacing gives true and ID 42 without replacing
                    // gives false.
                    bool overrideBookDepth = vo.VirtualOrderID != 0;
                    if (ParentFrmOrder.IsEditingQuickOrder || !ParentFrmOrder.IsReplacing)
                        overrideBookDepth = vo.VirtualOrderID == 0;
                    OrderFormUtils.SetBookDepth(cmbSellBookDepth, vo.BookDepth1, overrideBookDepth);
                    OrderFormUtils.SetBookDepth(cmbBuyBookDepth, vo.BookDepth2, overrideBookDepth);
                }

                // At most one multiplier side is shown. Sell wins when both are non-zero. Failures
                // are logged and stored in ex.
                try
                {
                    if (vo.InterfaceQtyMultipliers.Count >= 1 && vo.InterfaceQtyMultipliers[0] != 0)
                    {
                        txtSellQtyMult.Text = vo.InterfaceQtyMultipliers[0].ToString();
                        SetQtyByMultVisible(OrderSide.Sell, true, false);
                    }
                    else
                    if (vo.InterfaceQtyMultipliers.Count >= 2 && vo.InterfaceQtyMultipliers[1] != 0)
                    {
                        txtBuyQtyMult.Text = vo.InterfaceQtyMultipliers[1].ToString();
                        SetQtyByMultVisible(OrderSide.Buy, true, false);
                    }
                }
                catch (Exception exc)
                {
                    ex = exc;
                    Log.Exception("Error setting QtyByMult visibility on FrmSpread", exc);
                }

                // A null adder list leaves all four controls unchanged. Otherwise any missing
                // index resets its control to 0.
                if (vo.Adders != null)
                {
                    if (vo.Adders.Count >= 1)
                        nudSellAdder.Value = (decimal)vo.Adders[0];
                    else
                        nudSellAdder.Value = 0;
                    if (vo.Adders.Count >= 2)
                        nudBuyAdder.Value = (decimal)vo.Adders[1];
                    else
                        nudBuyAdder.Value = 0;
                    if (vo.Adders.Count >= 3)
                        nudSellUnderlyingAdder.Value = (decimal)vo.Adders[2];
                    else
                        nudSellUnderlyingAdder.Value = 0;
                    if (vo.Adders.Count >= 4)
                        nudBuyUnderlyingAdder.Value = (decimal)vo.Adders[3];
                    else
                        nudBuyUnderlyingAdder.Value = 0;
                }

                // NaN blanks the up-down's text box directly instead of changing its value. The
                // next line passes the same price limit through AssignValueIfNotNaN again.
                if (!double.IsNaN(vo.PriceLimit))
                    nudSellPriceLimit.Value = (decimal)vo.PriceLimit;
                else
                    Utils.GetNumericUpDownTextBox(nudSellPriceLimit).Text = "";
                AssignValueIfNotNaN(nudSellPriceLimit, vo.PriceLimit);
                AssignValueIfNotNaN(nudBuyPriceLimit, vo.PriceLimit2);
                AssignValueIfNotNaN(nudSellMaxPriceLimit, vo.PriceLimit3);
                AssignValueIfNotNaN(nudBuyMinPriceLimit, vo.PriceLimit4);

                // For weighted difference, the imported multiplier must match an entry in the
                // formula combo. When it does not, every item is logged as [description;value].
                if (IsWeightedDifference())
                {
                    bool set = SetAMult(_formulaMult);
                    if (!set)
                    {
                        var items = new System.Text.StringBuilder();
                        foreach (DataItem<double> item in _aMultFormula.ComboBox.Items)
                            items.AppendFormat("[{0};{1}] ", item.Description, item.Value);
                        Log.Error("Unable to apply formula multipliers ({0}). ComboBox items: {1}", _formulaMult, items);
                    }
                }

                // Missing Leg (Trava de Perna)
                if (vo.MissLegQtys != null)
                {
                    if (vo.MissLegQtys.Count > 0)
                    {
                        nudSellMissLegQty.Value = (decimal)(vo.MissLegQtys[0]);
                    }
                    if (vo.MissLegQtys.Count > 1)
                    {
                        nudBuyMissLegQty.Value = (decimal)(vo.MissLegQtys[1]);
                    }
                }
                if (vo.MissLegPartials != null)
                {
                    if (vo.MissLegPartials.Count > 0)
                    {
                        nudSellPartialMissLegQty.Value = (decimal)(vo.MissLegPartials[0]);
                    }
                    if (vo.MissLegPartials.Count > 1)
                    {
                        nudBuyPartialMissLegQty.Value = (decimal)(vo.MissLegPartials[1]);
                    }
                }

                // Validation and feedback run only after every field is filled, so they see the
                // final values.
                _utils.TimeUpdate.ValidateEndTime(true);
                ValidateBookDepths();
                CalcGainFromDiffUnlessSelfUpdate();
                CheckSymbolEnableVisible();
                UpdateGainLossVisibility();
                UpdateFormulaFeedbacks();
                // In multi-edit for the buy-vol and sell-vol strategies, the PutOrCall column is
                // made editable.
                if (ParentFrmOrder != null && ParentFrmOrder.MultiEdit != null)
                {
                    if (ParentFrmOrder.Strategy == UiStrategy.SpreadBuyVol ||
                        ParentFrmOrder.Strategy == UiStrategy.SpreadSellVol)
                        ParentFrmOrder.MultiEdit.SetColumnEditable("PutOrCall", true);
                }

                // The base import runs after the form-specific fields. The gain and formula
                // feedbacks are recomputed afterwards, so they also reflect whatever the base
                // sets.
                base.ImportVirtualOrder(vo, options);
                CalcGainFromDiff();
                UpdateFormulaFeedbacks();

                // A held exception is rethrown only here, after the form is populated as far as
                // possible.
                if (ex != null)
                    throw ex;

            }
        }

        #endregion
    }
}
