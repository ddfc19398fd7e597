/*
 * Builds and shows quantity and cash estimates for a two-leg spread order form. UpdateQtyEstimates
 * first clears the estimate labels and refreshes the larger-lot feedback. It then picks an
 * estimate by spread method: a ratio-based quantity for FairDiff, a duration/forward suggestion
 * through CheckSuggestDI1Qty for the fixed-difference and two-leg ratio methods, or a delta-based
 * ratio when exactly one leg is an option. UpdateQtyEstimateVisibility then shows or hides label
 * rows depending on whether they hold text. CalcGainFromDiff and CalcDiffFromGain convert between
 * the difference in a coefficient box and a cash gain, and both share the _selfUpdate lock so that
 * writing one box by code does not recompute the other. The _hasLargerLot flag drives a warning on
 * the parent order form.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using EFMsgs;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
{
    #region Trigger-driven Methods

    /// <summary>
    /// Updates the quantity estimate of the selected prices.
    /// </summary>
    private void UpdateQtyEstimates()
    {
        // Every failure inside is caught at the end, logged with the parent form's title and not
        // rethrown, so a bad estimate never escapes the triggering UI event.
        try
        {
            // The "DURATION" marker is written by CheckSuggestDI1Qty when it shows a suggestion.
            // Under a master multi-edit that method returns false without rebuilding anything, so
            // the existing suggestion labels are left as they are instead of being cleared below.
            if (ParentFrmOrder != null && ParentFrmOrder.MultiEdit != null &&
                ParentFrmOrder.MultiEdit.IsMasterMultiEdit && _txtAutoQtyCalculation.Text == "DURATION")
            {
                return;
            }

            // GetInfo can yield null here. These values are passed to UpdateLargerLotFeedback,
            // which checks for null, and are only read for contract multipliers after a null
            // check.
            StockInfo buyInfo = DataManager.GetInfo(cmbBuySymbol.Text.Trim());
            StockInfo sellInfo = DataManager.GetInfo(cmbSellSymbol.Text.Trim());
            SpreadMethod method = Method;

            // Default values in case there is no match in the switch below.
            _buySellRatio = 0;
            // Everything is cleared before any branch runs, so every early return below leaves no
            // estimate text or tooltip from a previous call.
            toolTip.SetToolTip(lblBuyEstimatedQty0, "");
            toolTip.SetToolTip(lblSellEstimatedQty0, "");
            lblBuyEstimatedQty0.Text = "";
            lblBuyEstimatedQty1.Text = "";
            lblSellEstimatedQty0.Text = "";
            lblSellEstimatedQty1.Text = "";
            Utils.SetFontUnderline(lblBuyEstimatedQty0, false);
            Utils.SetFontUnderline(lblSellEstimatedQty0, false);

            // This runs before the method switch, so the larger-lot text it may put into the row-0
            // labels can be overwritten by the estimates computed below.
            UpdateLargerLotFeedback(buyInfo, sellInfo);

            // If both qty multipliers are being used, the link to estimate an alternative
            // is hidden (a second qty link is being shown).
            if (GetQtyByMultVisible(OrderSide.Buy) || GetQtyByMultVisible(OrderSide.Sell))
            {
                Log.Trace("FrmSpreadMaker.CheckSuggestDI1Qty() - Multiplier already assigned.");
                // Visibility is still refreshed so that the labels just cleared are hidden.
                UpdateQtyEstimateVisibility();
                return;
            }

            switch (method)
            {
                case SpreadMethod.FairDiff:
                    #region Calc Fair Diff
                    {
                        string newTxtSymbol;
                        string newLinkSymbol;
                        decimal newValue;
                        decimal typedQty;
                        // In this method txtCoef holds the ratio. If it does not parse, the labels
                        // stay empty and control falls through to the option section.
                        if (!decimal.TryParse(txtCoef.Text, out newValue))
                        {
                            break;
                        }

                        Label linkLbl;
                        // When buyIsNewLink ends up true, the ratio is inverted before the
                        // quantity is calculated. It starts as Invert for the case where the buy
                        // quantity is typed, and the sell-typed branch flips it.
                        var buyIsNewLink = Invert;
                        // If buy is set and sell is empty: manipulate the diff after selecting the quantity for buy.
                        if (!StringUtils.IsNullOrWhiteSpace(txtBuyQty.Text) &&
                            StringUtils.IsNullOrWhiteSpace(txtSellQty.Text))
                        {
                            if (!decimal.TryParse(txtBuyQty.Text.Trim(), out typedQty))
                            {
                                break;
                            }
                            linkLbl = lblSellEstimatedQty0;
                            newTxtSymbol = cmbBuySymbol.Text.Trim();
                            newLinkSymbol = cmbSellSymbol.Text.Trim();
                        }
                        // Else if sell is set and buy is empty: manipulate the diff after selecting the quantity for sell.
                        else if (!StringUtils.IsNullOrWhiteSpace(txtSellQty.Text) &&
                                 StringUtils.IsNullOrWhiteSpace(txtBuyQty.Text) &&
                                 decimal.TryParse(txtSellQty.Text.Trim(), out typedQty))
                        {
                            // With the sell quantity typed, the buy leg becomes the one to
                            // estimate, so both the inversion flag and the target label swap
                            // sides.
                            buyIsNewLink = !Invert;
                            linkLbl = lblBuyEstimatedQty0;
                            newTxtSymbol = cmbSellSymbol.Text.Trim();
                            newLinkSymbol = cmbBuySymbol.Text.Trim();
                        }
                        // Qty is already selected: can't change quantity.
                        else
                        {
                            break;
                        }

                        StockInfo newTxtInfo = DataManager.GetInfoOrDefault(newTxtSymbol);
                        // newLinkInfo is only used to format the printed quantity of the estimated
                        // leg.
                        StockInfo newLinkInfo = DataManager.GetInfoOrDefault(newLinkSymbol);
                        // The inversion is skipped for near-zero ratios to avoid a huge or
                        // infinite value. For example, a ratio of 0.5 with buyIsNewLink set
                        // becomes 2.0.
                        if (buyIsNewLink && Math.Abs(newValue) > 0.00001m)
                        {
                            newValue = 1.0m/newValue;
                        }

                        string errMsg;
                        // The typed leg's symbol, the estimated leg's symbol, the ratio and the
                        // typed quantity produce the other leg's quantity. Any message returned in
                        // errMsg becomes the tooltip of the estimate label.
                        decimal newQty = Utils.CalcQuantityFromRatio(newTxtSymbol, newLinkSymbol, newValue,
                            typedQty, out errMsg);
                        linkLbl.Text = Resources.EstimatedQty8 + ": " + Utils.PrintQuantity(newLinkInfo, newQty);
                        toolTip.SetToolTip(linkLbl, errMsg);
                    }
                    #endregion Calc Fair Diff
                    // Leaving the switch leads into the option-delta section, which only acts when
                    // exactly one leg is an option.
                    break;
                case SpreadMethod.FixedDiffAuto:
                case SpreadMethod.FixedRatio2L:
                case SpreadMethod.FixedRatio2M:
                    #region Calc Fixed Diff Auto and Fixed Ratio 2 Legs
                    {
                        // A true result means the duration/forward suggestion has already written
                        // the labels and refreshed visibility.
                        if (CheckSuggestDI1Qty(method))
                            return;

                        #region Fixed Diff Auto simulation
                        // This applies only to an order not loaded from a virtual order. When
                        // exactly one quantity is typed, the other leg's label says the robot will
                        // assign its quantity at creation, with the typed quantity formatted into
                        // the message.
                        if (_loadedVirtualOrder == null)
                        {
                            if (txtBuyQty.Text.Trim().Length > 0 && txtSellQty.Text.Trim().Length == 0)
                            {
                                lblSellEstimatedQty0.Text = String.Format(Resources.RobotWillAssignQtyOnOrderCreation,
                                    txtBuyQty.Text.Trim());
                            }

                            if (txtBuyQty.Text.Trim().Length == 0 && txtSellQty.Text.Trim().Length > 0)
                            {
                                lblBuyEstimatedQty0.Text = String.Format(Resources.RobotWillAssignQtyOnOrderCreation,
                                    txtSellQty.Text.Trim());
                            }
                        }
                        #endregion Fixed Diff Auto simulation
                    }
                    #endregion Calc Fixed Diff Auto and Fixed Ratio 2 Legs
                    // Returns before the option-delta section below.
                    return;

                case SpreadMethod.VolStrat2L:
                case SpreadMethod.VolStrat2M:
                    {
                        // The volatility methods clear the duration marker and continue into the
                        // delta-based estimate below.
                        _txtAutoQtyCalculation.Text = null;
                    }
                    break;

                default:
                    {
                        // Any other method gets no estimate. The labels stay empty from the reset
                        // above.
                        Log.Trace("FrmSpreadMaker.UpdateQtyEstimates() - Can't calculate estimates for Method={0}",
                            method);
                        _txtAutoQtyCalculation.Text = null;
                        return;
                    }
            }

            // Volatility calculations based on Fixed.
            if (BuyIsOption != SellIsOption)
            {
                // Reached only when exactly one leg is an option. Quantities are parsed with
                // thousands separators using the injected format provider, and empty or
                // unparseable text counts as 0.
                IFormatProvider formatProvider = im.Get<IFormatProvider>();
                if (!int.TryParse(txtBuyQty.Text, NumberStyles.AllowThousands, formatProvider, out int buyQty))
                {
                    buyQty = 0;
                }
                if (!int.TryParse(txtSellQty.Text, NumberStyles.AllowThousands, formatProvider, out int sellQty))
                {
                    sellQty = 0;
                }

                // Exactly one typed quantity is needed. With none there is nothing to scale, and
                // with both there is no unknown leg to estimate.
                if (buyQty == 0 && sellQty == 0)
                {
                    return;
                }

                if (buyQty != 0 && sellQty != 0)
                {
                    Log.Trace(
                        "FrmSpreadMaker.UpdateQtyEstimates() - Qty can't be calculated for VOL method with both buy and sell qtys zero.",
                        method);
                    return;
                }

                // Update delta if method is volume based.
                if (method == SpreadMethod.VolStrat2L || method == SpreadMethod.VolStrat2M)
                {
                    // Percentual adjustment only at this moment.
                    if (!float.TryParse(txtCoef.Text, out var diff))
                    {
                        // An unparseable coefficient becomes -1, so the delta update is skipped
                        // and _buySellRatio keeps the 0 from the reset, which produces no
                        // estimate.
                        diff = -1;
                    }
                    if (diff >= 0)
                    {
                        // The coefficient is read as a percentage, so 25 becomes 0.25 and is
                        // passed as the last argument of ComputeGreeks.
                        float norDiff = diff * 0.01f;

                        // orderSide names the option leg. Given the outer check, one of the two
                        // branches is taken.
                        OrderSide orderSide = OrderSide.None;
                        if (BuyIsOption)
                        {
                            orderSide = OrderSide.Buy;
                        }
                        else if (SellIsOption)
                        {
                            orderSide = OrderSide.Sell;
                        }

                        OptionsCalculator calc = GetOptionsCalculator(orderSide, false);
                        if (calc == null)
                        {
                            Log.Trace("FrmSpreadMaker.UpdateQtyEstimates() - Can't instance options calculator.");
                            return;
                        }

                        // Only delta is used. The other four outputs are discarded.
                        calc.ComputeGreeks(out float delta, out _, out _, out _, out _, norDiff);
                        if (delta != 0)
                        {
                            // Multipliers default to 1 when stock info is missing, which makes
                            // deltaMult equal delta. For example, delta 0.5 with sellMult 100 and
                            // buyMult 1 gives deltaMult 50.
                            double buyMult = 1;
                            double sellMult = 1;
                            if (buyInfo != null)
                            {
                                buyMult = buyInfo.ContractMultiplier;
                            }
                            if (sellInfo != null)
                            {
                                sellMult = sellInfo.ContractMultiplier;
                            }

                            double deltaMult = delta * sellMult / buyMult;

                            // Sell estimate = buyQty / _buySellRatio and buy estimate = sellQty *
                            // _buySellRatio. With the sell leg as the option and deltaMult 0.5,
                            // sellQty 200 gives a buy estimate of 100. With the buy leg as the
                            // option, the ratio is 1/0.5 = 2, so buyQty 100 gives a sell estimate
                            // of 50.
                            if (SellIsOption)
                            {
                                _buySellRatio = deltaMult;

                                // The shorter formula is used in the tooltip when the multipliers
                                // leave delta unchanged, that is, within 0.00001.
                                if (Math.Abs(delta - deltaMult) < 0.00001)
                                {
                                    _buySellRatioTooltip = string.Format("delta * sellQty = {0} * {1}", deltaMult, txtBuyQty.Text);
                                }
                                else
                                {
                                    _buySellRatioTooltip = string.Format("delta * sellQty * sellContractMult / buyContractMult = {0} * {1} * {2} * {3}", deltaMult, txtSellQty.Text, sellMult, buyMult);
                                }
                            }
                            else
                            {
                                _buySellRatio = 1/deltaMult;

                                if (Math.Abs(delta - deltaMult) < 0.00001)
                                {
                                    _buySellRatioTooltip = string.Format("delta * buyQty = {0} * {1}", deltaMult, txtBuyQty.Text);
                                }
                                else
                                {
                                    _buySellRatioTooltip = string.Format("delta * buyQty * buyContractMult / sellContractMult = {0} * {1} * {2} * {3}", deltaMult, txtBuyQty.Text, buyMult, sellMult);
                                }
                            }

                            Log.Trace("FrmSpreadMaker.UpdateQtyEstimates() - _buySellRatio={0} delta={1} adjustedDelta={2}",
                                _buySellRatio, delta, deltaMult);
                        }
                        else
                        {
                            Log.Trace(
                                "FrmSpreadMaker.UpdateQtyEstimates() - Can't estimate qty with delta=0.");
                        }
                    }
                }

                // deltaMult can be 0 even with a non-zero delta, for example when sellMult is 0,
                // and its inverse is then infinite. No estimate is shown in that case.
                if (Double.IsInfinity(_buySellRatio))
                {
                    return;
                }

                // A ratio still at 0 means no delta was computed, so no estimate is written.
                if (_buySellRatio != 0)
                {
                    double qEstimate;
                    if (buyQty != 0)
                    {
                        qEstimate = buyQty / _buySellRatio;
                        // N0 formats with group separators and no decimals. The same string is
                        // pushed to the multi-edit so the second leg receives the estimate.
                        var qEstimateStr = qEstimate.ToString("N0");

                        lblSellEstimatedQty0.Text = Resources.Estimated4 + ": " + qEstimateStr;
                        toolTip.SetToolTip(lblSellEstimatedQty0, _buySellRatioTooltip);

                        // MULTILEG: Updates the subvalue of the second leg.
                        if (ParentFrmOrder.MultiEdit != null)
                        {
                            ParentFrmOrder.MultiEdit.SetSubValue("SellQty", qEstimateStr);
                        }
                    }
                    else if (sellQty != 0)
                    {
                        qEstimate = sellQty * _buySellRatio;
                        var qEstimateStr = qEstimate.ToString("N0");

                        lblBuyEstimatedQty0.Text = Resources.Estimated4 + ": " + qEstimateStr;
                        toolTip.SetToolTip(lblBuyEstimatedQty0, _buySellRatioTooltip);

                        // MULTILEG: Updates the subvalue of the second leg.
                        if (ParentFrmOrder.MultiEdit != null)
                        {
                            ParentFrmOrder.MultiEdit.SetSubValue("BuyQty", qEstimateStr);
                        }
                    }
                }
            }

            // Reached after the FairDiff and volatility paths. Each label row's visibility is set
            // from whether it now holds text.
            UpdateQtyEstimateVisibility();
        }
        catch (Exception e)
        {
            // ParentFrmOrder.Text identifies which order form failed in the log.
            Log.Exception("Unexpected error calculating Qty Estimate. {0}", e, ParentFrmOrder.Text);
        }
    }

    /// <summary>
    /// Buy and sell labels of the same row toggle together. Row 0 is visible when either side's
    /// row-0 label has text, and row 1 likewise, so a single-sided estimate still shows both
    /// labels.
    /// </summary>
    private void UpdateQtyEstimateVisibility()
    {
        bool atLeastOne = lblBuyEstimatedQty0.Text.Length != 0 || lblSellEstimatedQty0.Text.Length != 0;
        bool atLeastOne1 = lblBuyEstimatedQty1.Text.Length != 0 || lblSellEstimatedQty1.Text.Length != 0;

        lblBuyEstimatedQty0.Visible = atLeastOne;
        lblBuyEstimatedQty1.Visible = atLeastOne1;

        lblSellEstimatedQty0.Visible = atLeastOne;
        lblSellEstimatedQty1.Visible = atLeastOne1;
    }

    /// <summary>
    /// Compares the two quantities in round lots and flags when they differ. Missing stock info, a
    /// quantity below 0.00001 (empty or zero) or equal lot counts turn the feedback off through
    /// SetLargerLotOff.
    /// </summary>
    private void UpdateLargerLotFeedback(StockInfo buyInfo, StockInfo sellInfo)
    {
        if (buyInfo == null || sellInfo == null)
        {
            SetLargerLotOff();
            return;
        }

        try
        {
            // Ignore if quantities are empty.
            double buyQty = BuyQty;
            double sellQty = SellQty;
            if (buyQty < 0.00001 || sellQty < 0.00001)
            {
                SetLargerLotOff();
                return;
            }

            // Compare taking lot size into consideration.
            buyQty /= buyInfo.RoundLot;
            sellQty /= sellInfo.RoundLot;

            if (buyQty != sellQty)
            {
                #region Both Warnings

                Color color = Color.Black;
                if (buyQty > sellQty)
                {
                    // Tag can hold a multiplier stored by CheckSuggestDI1Qty. It is cleared
                    // because the label now carries the larger-lot text instead.
                    lblBuyEstimatedQty0.Tag = null;
                    lblBuyEstimatedQty0.Text = Resources.LargerLot + ": " + buyQty.ToString() + " / " + sellQty.ToString();
                    lblSellEstimatedQty0.Visible = true;
                }
                else
                {
                    lblSellEstimatedQty0.Tag = null;
                    lblSellEstimatedQty0.Text = Resources.LargerLot + ": " + sellQty.ToString() + " / " + buyQty.ToString();
                    lblSellEstimatedQty0.Visible = true;
                }

                #endregion Both Warnings
 
                // Both check boxes are shown bold while a larger lot exists. SetLargerLotOff
                // restores gray and regular weight.
                chkFollowProclaim.ForeColor = color;
                chkUseLargerLotMargin.ForeColor = color;
                Utils.SetFontBold(chkFollowProclaim, true);
                Utils.SetFontBold(chkUseLargerLotMargin, true);

                // The warning is refreshed only on the transition into the larger-lot state, so
                // repeated calls with the same mismatch do not re-add it.
                if (!_hasLargerLot)
                {
                    _hasLargerLot = true;
                    UpdateLargerLotWarning();
                }
            }
            else
            {
                SetLargerLotOff();
            }
        }
        catch (Exception e)
        {
            Log.Exception("Unexpected error calculating buy and sell proportions", e);
        }
    }

    /// <summary>
    /// Does nothing when the flag is already off, so repeated calls leave fonts and warnings alone.
    /// Otherwise it clears the flag, grays both check boxes and lets UpdateLargerLotWarning remove
    /// the warning.
    /// </summary>
    private void SetLargerLotOff()
    {
        var hasLargerLot = _hasLargerLot;
        if (hasLargerLot == false)
            return;
        _hasLargerLot = false;

        var color = Color.Gray;
        chkFollowProclaim.ForeColor = color;
        chkUseLargerLotMargin.ForeColor = color;
        Utils.SetFontBold(chkFollowProclaim, false);
        Utils.SetFontBold(chkUseLargerLotMargin, false);

        UpdateLargerLotWarning();
    }

    /// <summary>
    /// The warning keyed by LARGER_LOT_CHECKS_OFF stays only while a larger lot exists and neither
    /// check box is ticked. Its text is formatted with the captions of both check boxes.
    /// </summary>
    private void UpdateLargerLotWarning()
    {
        if (_hasLargerLot == false || chkFollowProclaim.Checked || chkUseLargerLotMargin.Checked)
        {
            ParentFrmOrder.UcWarning.RemoveWarning(LARGER_LOT_CHECKS_OFF);
        }
        else
        {
            ParentFrmOrder.UcWarning.AddWarning(
                LARGER_LOT_CHECKS_OFF,
                string.Format(Resources.LargerLotChecksOff,
                    chkFollowProclaim.Text,
                    chkUseLargerLotMargin.Text)
            );
        }
    }

    /// <summary>
    /// If both financial futures assets are involved (DI1 and DAP)
    /// and a method that uses ratios is selected, suggest quantities
    /// to be sold and bought base on financial futures market convention.
    /// </summary>
    /// <param name="method"></param>
    /// <returns></returns>
    private bool CheckSuggestDI1Qty(SpreadMethod method)
    {
        // Returns true only when it has taken over the estimate labels. That requires both legs to
        // have asset DI1 or DAP, different maturity dates and a strategy value for each symbol.
        // Every false return lets UpdateQtyEstimates fall back to its own text, and exceptions are
        // logged and also return false.
        try
        {
            // A master multi-edit returns before the marker is cleared, which is the state
            // UpdateQtyEstimates checks for at its start.
            if (ParentFrmOrder != null && ParentFrmOrder.MultiEdit != null &&
                ParentFrmOrder.MultiEdit.IsMasterMultiEdit)
            {
                return false;
            }

            // From here on, the "DURATION" marker is set again only where a suggestion is actually
            // written.
            _txtAutoQtyCalculation.Text = null;

            StockInfo buyInfo = DataManager.GetInfoOrDefault(BuySymbol);
            StockInfo sellInfo = DataManager.GetInfoOrDefault(SellSymbol);
            // GetInfoOrDefault is used for both legs, and the asset of each must match one of the
            // two literals.
            var baseAssetSymbol = buyInfo.Asset;
            if (baseAssetSymbol != "DI1" && baseAssetSymbol != "DAP")
            {
                Log.Trace("FrmSpreadMaker.CheckSuggestDI1Qty() - Buy symbol is not DI1 or DAP.");
                return false;
            }

            var oppositeAssetSymbol = sellInfo.Asset;
            if (oppositeAssetSymbol != "DI1" && oppositeAssetSymbol != "DAP")
            {
                Log.Trace("FrmSpreadMaker.CheckSuggestDI1Qty() Sell symbol is not DI1 or DAP.");
                return false;
            }

            StockInfo shortMaturityInfo;
            StockInfo longMaturityInfo;
            double shortMaturityQty;
            Label shortMaturityQtyLabel, longMaturityQtyLabel;
            TextBox txtShortMaturityMult, txtShortMaturityQty;
            OrderSide shortMaturityOrderSide;
            LabelLink longMaturityLabelLink;

            // If buy leg symbol is of longer maturity then
            // the sell leg symbol, buy symbol should be
            // calculated based on sell symbol quantities.
            if (buyInfo.MaturityDate > sellInfo.MaturityDate)
            {
                // In this branch the short* variables hold the buy leg, which has the later
                // maturity, and its quantity. The estimates are written into the sell labels, and
                // txtShortMaturityQty points at the sell box, which is later checked for
                // emptiness.
                shortMaturityInfo = buyInfo;
                longMaturityInfo = sellInfo;
                shortMaturityQty = BuyQty;
                shortMaturityQtyLabel = lblSellEstimatedQty0;
                longMaturityQtyLabel = lblSellEstimatedQty1;
                txtShortMaturityMult = txtSellQtyMult;
                txtShortMaturityQty = txtSellQty;
                shortMaturityOrderSide = OrderSide.Sell;
                longMaturityLabelLink = _buyEstimatedQty1LabelLink;

                // The short maturity proportions are dependant of short maturity labas for now.
                _sellEstimatedQty1LabelLink.Enabled = false;
            }
            // Else if sell leg symbol is of longer maturity then
            // the buy leg symbol, sell symbol should be calculated
            // based on buy symbol quantities.
            else if (sellInfo.MaturityDate > buyInfo.MaturityDate)
            {
                // The mirror case: the short* variables hold the sell leg and its quantity, and
                // the estimates go to the buy labels.
                shortMaturityInfo = sellInfo;
                longMaturityInfo = buyInfo;
                shortMaturityQty = SellQty;
                shortMaturityQtyLabel = lblBuyEstimatedQty0;
                longMaturityQtyLabel = lblBuyEstimatedQty1;
                txtShortMaturityMult = txtBuyQtyMult;
                txtShortMaturityQty = txtBuyQty;
                shortMaturityOrderSide = OrderSide.Buy;
                longMaturityLabelLink = _sellEstimatedQty1LabelLink;
                if (_buyEstimatedQty1LabelLink != null)
                {
                    _buyEstimatedQty1LabelLink.Enabled = false;
                }
            }
            // If both legs have the same maturity, no suggestion can be made.
            else
            {
                // Equal maturity dates give no pair to compare, so no suggestion is made.
                _txtAutoQtyCalculation.Text = null;
                Log.Trace("FrmSpreadMaker.CheckSuggestDI1Qty() - No short symbol detected.");
                return false;
            }

            // The current time comes from the injected time source, and CalcAutoWorkDays turns
            // each maturity into a count of work days from now.
            ITimeSource timeSource = im.Get<ITimeSource>();
            DateTime currentDateTime = timeSource.GetCurrentDateTime();

            string errMsg = null;
            int shortMaturityWorkDays = OrderFormUtils.CalcAutoWorkDays(shortMaturityInfo, currentDateTime, _utils, ref errMsg);
            int longMaturityWorkDays = OrderFormUtils.CalcAutoWorkDays(longMaturityInfo, currentDateTime, _utils, ref errMsg);

            var sr = im.Get<IStrategyValueRequest>();
            // Last prices are read from each symbol's strategy value. Without both, the suggestion
            // cannot be built.
            StrategyValue shortMaturityStrategyValue = GetRecentOrOldStrategyValue(sr, shortMaturityInfo.Symbol);
            StrategyValue longMaturityStrategyValue = GetRecentOrOldStrategyValue(sr, longMaturityInfo.Symbol);
            if (shortMaturityStrategyValue == null || longMaturityStrategyValue == null)
            {
                Log.Trace("FrmSpreadMaker.CheckSuggestDI1Qty() - At least one StrategyValue is not present. FrmText={0}",
                    GetFormOrderTitle());
                return false;
            }

            float shortMaturityPrice = Utils.GetLastPrice(shortMaturityStrategyValue);
            float longMaturityPrice = Utils.GetLastPrice(longMaturityStrategyValue);

            // Each leg's time length t is its work days divided by 252, and its value is 100000 *
            // (1 + p/100)^(-t). For example, p = 10 and t = 1 give about 90909.09.
            double timeLength1 = shortMaturityWorkDays / 252.0d;
            double timeLength2 = longMaturityWorkDays / 252.0d;

            double value1 = Math.Pow(1 + shortMaturityPrice * 0.01d, -timeLength1);
            double value2 = Math.Pow(1 + longMaturityPrice * 0.01d, -timeLength2);
            value1 *= 100000;
            value2 *= 100000;

            // Each value is recomputed with the rate raised by 0.01. saycDuration is the base
            // leg's value change divided by the other leg's change, so changes of 9 and 18 give
            // 0.5, meaning half the base quantity. It is stored in the Tag of the row-0 label.
            double difference = 0.01d;
            double valuePo1 = Math.Pow(1 + (shortMaturityPrice + difference) * 0.01d, shortMaturityWorkDays / -252.0d);
            double valuePo2 = Math.Pow(1 + (longMaturityPrice + difference) * 0.01d, longMaturityWorkDays / -252.0d);
            valuePo1 *= 100000;
            valuePo2 *= 100000;

            var dirty = value1 - valuePo1;
            var dirty2 = value2 - valuePo2;

            var saycDuration = (dirty / dirty2);
            shortMaturityQtyLabel.Tag = saycDuration;


            // yield1 and yield2 mix both rates with exponents built from t1/(t1−t2) and
            // t2/(t1−t2), and yield3 and yield4 are 10·t·(1+p/100)^(−t−1) for each leg. yield5 =
            // (yield2/yield4)/(yield1/yield3) is the multiplier stored in the row-1 label's Tag
            // and shown as the Forward suggestion.
            double yield1 = Math.Pow(1 + longMaturityPrice * 0.01d, - timeLength2 / (timeLength1 - timeLength2)) *
                timeLength1 / (timeLength1 - timeLength2) *
                Math.Pow(1 + shortMaturityPrice * 0.01d, timeLength1 / (timeLength1 - timeLength2) - 1);

            double yield2 = -Math.Pow(1 + shortMaturityPrice * 0.01d, timeLength1 / (timeLength1 - timeLength2)) *
                (-timeLength2 / (timeLength1 - timeLength2)) *
                Math.Pow(1 + longMaturityPrice * 0.01d, -timeLength2 / (timeLength1 - timeLength2) - 1);

            double yield3 = 10 * timeLength1 * Math.Pow(1 + shortMaturityPrice * 0.01d, -timeLength1 - 1);
            double yield4 = 10 * timeLength2 * Math.Pow(1 + longMaturityPrice * 0.01d, -timeLength2 - 1);

            double yield = yield1 / yield3;
            double yield5 = yield2 / yield4 / yield;
            longMaturityQtyLabel.Tag = yield5;

            // There are three outcomes. A non-zero base quantity gives rounded quantities. A zero
            // base quantity with the other box empty shows the bare multipliers. A zero base
            // quantity with the other box filled clears the labels, tags and link, and true is
            // still returned in that case.
            if (Math.Abs(shortMaturityQty) > 0.00001)
            {
                // Activates the link.
                if (longMaturityLabelLink != null)
                {
                    longMaturityLabelLink.Enabled = true;
                }

                // Calculate suggestion based on market duration convention.
                double qty1 = shortMaturityQty * saycDuration;
                double qty2 = shortMaturityQty * yield5;

                // Updates the normalization of the second stock.
                longMaturityInfo = DataManager.GetInfo(longMaturityInfo.Symbol);
                if (longMaturityInfo != null)
                {
                    qty1 = Math.Round(qty1 / longMaturityInfo.RoundLot) * longMaturityInfo.RoundLot;
                    qty2 = Math.Round(qty2 / longMaturityInfo.RoundLot) * longMaturityInfo.RoundLot;
                }

                // Estimate the quantity of the unknown leg.
                shortMaturityQtyLabel.Text = Resources.Duration + ": " + qty1.ToString();
                longMaturityQtyLabel.Text = Resources.Forward + ": " + qty2.ToString();
                // The marker signals to UpdateQtyEstimates that a duration suggestion is on
                // screen.
                _txtAutoQtyCalculation.Text = "DURATION";

                Log.Trace(
                    "FrmSpreadMaker.CheckSuggestDI1Qty() - Suggested by duration {0} = {1} x {2}. By forward {3} = {4} x {2}. FrmText={5}.",
                    qty1, saycDuration, shortMaturityQty, qty2, yield5, GetFormOrderTitle());
            }
            // No quantity, just the multiplier.
            else if (string.IsNullOrEmpty(txtShortMaturityQty.Text))
            {
                // Activates the link.
                if (longMaturityLabelLink != null)
                {
                    longMaturityLabelLink.Enabled = true;
                }

                // Multipliers are shown with four decimals, for example ×0.5000, so the user can
                // apply them once a quantity is typed.
                shortMaturityQtyLabel.Text = Resources.Duration + ": ×" + saycDuration.ToString("N4");
                longMaturityQtyLabel.Text = Resources.Forward + ": ×" + yield5.ToString("N4");
                _txtAutoQtyCalculation.Text = "DURATION";

                Log.Trace("FrmSpreadMaker.CheckSuggestDI1Qty() - Suggested x{0}: {1}. FrmText={2}.",
                    saycDuration, shortMaturityQtyLabel.Text, GetFormOrderTitle());
            }
            else
            {
                Log.Trace(
                    "FrmSpreadMaker.CheckSuggestDI1Qty() - Suggested by duration x{0}. By forward x{1}. FrmText={2}.",
                    saycDuration, yield5, GetFormOrderTitle());

                // Deactivates the link.
                if (longMaturityLabelLink != null)
                {
                    longMaturityLabelLink.Enabled = false;
                }

                // Tags are cleared together with the text so no stale multiplier is left attached
                // to an empty label.
                shortMaturityQtyLabel.Text = "";
                shortMaturityQtyLabel.Tag = null;
                longMaturityQtyLabel.Text = "";
                longMaturityQtyLabel.Tag = null;
            }

            UpdateQtyEstimateVisibility();
            return true;
        }
        catch (Exception e)
        {
            Log.Exception("Unexpected error calculating suggested DI1 quantities '{0}'.", e, ParentFrmOrder.Text);
            return false;
        }
    }

    /// <summary>
    /// Gain = -diff * qty / mult, with diff negated first when invert is set and mult skipped when
    /// it is 1. For example, diff 0.5 and qty 200 give -100, or 100 inverted, and -50 with mult 2.
    /// A quantity of 0 yields NaN instead of 0.
    /// </summary>
    private static double CalcCashGainFromDiff(double diff, double qty, double mult, bool invert)
    {
        if (invert)
        {
            diff = -diff;
        }

        if (qty == 0)
        {
            return Double.NaN;
        }

        double estimation = -diff * qty;
        if (mult != 1)
        {
            estimation /= mult;
        }

        return estimation;
    }

    /// <summary>
    /// The multiplier is forced to 1 unless the difference is weighted, and the inversion follows
    /// the form's Invert setting.
    /// </summary>
    private double CalcCashGainFromDiff(double diff, double qty, double mult)
    {
        if (!IsWeightedDifference())
        {
            mult = 1;
        }

        return CalcCashGainFromDiff(diff, qty, mult, Invert);
    }

    /// <summary>
    /// Calculates the cash gain with the costs put in the tab "Priços".
    /// </summary>
    /// <param name="txtCoef"></param>
    /// <param name="txtCashGain"></param>
    private void CalcGainFromDiff(TextBox txtCoef, TextBox txtCashGain)
    {
        // The stopwatch guardian times this call. The reversion fields are reset to null/NaN
        // first, so any early return leaves no stale reversion estimate.
        using (var sw = MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMaker.UpdateGainLossEstimates()"))
        {
            _reversionGain = null;
            _reversionCashGain = double.NaN;
            _reversionCash = double.NaN;

            Color alertColor = Color.Gray;
            bool useBoldFont = false;
            // Unparseable quantities become -1. The gain uses the sell quantity and falls back to
            // the buy quantity when the sell quantity is not positive.
            double buyQty = _utils.ParseLongOrDefault(txtBuyQty.Text, -1);
            double sellQty = _utils.ParseLongOrDefault(txtSellQty.Text, -1);
            // This also empties txtCash when the cash panel is hidden.
            bool visibleControls = UpdateGainLossVisibility();
            double qty = sellQty;
            // Double.MinValue is the parse-failure sentinel, and on failure even the reversion
            // label styling is left unchanged.
            double value = _utils.ParseDouble(txtCoef.Text, Double.MinValue);
            if (value == Double.MinValue)
            {
                Log.Trace("UpdateGainLoseEstimates() - txtCoef.Text='{0}' (can't parse double)", this.txtCoef.Text);
                return;
            }

            if (qty <= 0)
            {
                qty = buyQty;
            }

            double gain = Double.NaN;
            double revGain = double.NaN;
            // Gain is computed only with the cash panel visible and a positive quantity. It is
            // written under the _selfUpdate lock, so CalcDiffFromGain, which returns while the
            // lock is held, does not convert the new cash text back into a difference.
            if (visibleControls && qty > 0)
            {
                using (_selfUpdate.CreateLock())
                {
                    try
                    {
                        gain = CalcCashGainFromDiff(value, qty, _formulaMult);
                        txtCashGain.Text = _utils.PrintPriceDifference(cmbBuySymbol.Text, cmbSellSymbol.Text, gain);

                        Log.Trace(
                            "UpdateGainLoseEstimates( {5} ) - txtGainLoss.Text={0} diff={1} qty={2} " +
                            "IsWeightedDifference()={3} _formulaMult={4}",
                            txtCash.Text, value, qty, IsWeightedDifference(), _formulaMult, txtCoef.Name);
                    }
                    catch (Exception e)
                    {
                        Log.Warning("Error updating gain/loss estimation: " + e);
                    }
                }
            }

            SpreadMethod method = Method;
            if (RevertTolVisible)
            {
                // Reversion is measured from the tolerance in txtRevertTol. An unparseable
                // tolerance leaves revGain as NaN, so no reversion text or alert is produced.
                IFormatProvider formatProvider = im.Get<IFormatProvider>();
                switch (method)
                {
                    case SpreadMethod.FixedDiff:
                    case SpreadMethod.FixedDiffAuto:
                    case SpreadMethod.BalOscIBOV:
                    case SpreadMethod.FixedRatio2M:
                    case SpreadMethod.BalOscIND:
                        double tol = _utils.ParseDouble(txtRevertTol.Text, double.NaN);
                        if (!double.IsNaN(tol))
                        {
                            // For example, a difference of 1.2 with tolerance 1.5 gives revGain
                            // 0.3, or -0.3 when inverted, which then triggers the alert styling
                            // below.
                            if (!Invert)
                            {
                                revGain = tol - value;
                            }
                            else
                            {
                                revGain = value - tol;
                            }

                            _reversionGain = Utils.PrintPriceDifference(cmbBuySymbol.Text, cmbSellSymbol.Text, revGain,
                                formatProvider);

                            // Reversion cash is the cash gain of the negated tolerance, added to
                            // the entry gain. It is only computed when the entry gain itself was
                            // computed.
                            if (!double.IsNaN(gain))
                            {
                                _reversionCash = CalcCashGainFromDiff(-tol, qty, _formulaMult);
                                _reversionCashGain = _reversionCash + gain;
                            }
                        }
                        break;

                    case SpreadMethod.FairDiff:
                        tol = _utils.ParseDouble(txtRevertTol.Text, double.NaN);
                        if (!double.IsNaN(tol))
                        {
                            double perRev;
                            if (!Invert)
                            {
                                // Percentage reversion: a ratio of 1.25 with tolerance 1.0 gives
                                // 0.8, which is -20.00 %. With Invert set it gives 1.25, which is
                                // 25.00 %.
                                perRev = tol / value;
                            }
                            else
                            {
                                perRev = value / tol;
                            }

                            revGain = (perRev - 1) * 100;
                            _reversionGain = revGain.ToString("N2") + " %";
                        }
                        break;
                }
            }

            // A negative reversion gain is shown bold in Firebrick. Otherwise the label uses
            // regular gray.
            if (!double.IsNaN(revGain) && revGain < 0)
            {
                useBoldFont = true;
                alertColor = Color.Firebrick;
            }

            Utils.SetFontBold(lblRevertInfo, useBoldFont);
            lblRevertInfo.ForeColor = alertColor;
        }
    }

    /// <summary>
    /// equalQtys also holds when either quantity is unparseable (-1). The cash panel shows for
    /// FixedDiffAuto with equal quantities, or for FixedDiff unless the strategy is SpreadStiff or
    /// SpreadMakerCross, and the hidden-control setting overrides both. For example, FixedDiffAuto
    /// with buy 100 and sell 200 hides it.
    /// </summary>
    private bool UpdateGainLossVisibility()
    {
        double buyQty = _utils.ParseLongOrDefault(txtBuyQty.Text, -1);
        double sellQty = _utils.ParseLongOrDefault(txtSellQty.Text, -1);
        bool equalQtys = buyQty == sellQty || buyQty == -1 || sellQty == -1;
        bool isStiff = Strategy == UiStrategy.SpreadStiff || Strategy == UiStrategy.SpreadMakerCross;

        // Diff Percentage. Typically it is hidden when qty are different but estimated.
        bool visibleControls = (Method == SpreadMethod.FixedDiffAuto && equalQtys) ||
                               (Method == SpreadMethod.FixedDiff && !isStiff);
        if (IsControlHidden(_gainLossHc))
        {
            visibleControls = false;
        }

        flpCash.Visible = visibleControls;

        if (!visibleControls)
        {
            txtCash.Text = "";
        }

        return visibleControls;
    }

    /// <summary>
    /// Skips when another update already holds the lock, which stops the difference and cash boxes
    /// from recomputing each other in a loop.
    /// </summary>
    private void CalcGainFromDiffUnlessSelfUpdate(TextBox txtDiff, TextBox txtCashGain)
    {
        if (_selfUpdate.Locked)
        {
            return;
        }

        using (_selfUpdate.CreateLock())
        {
            CalcGainFromDiff(txtDiff, txtCashGain);
        }
    }

    private void CalcGainFromDiffUnlessSelfUpdate()
    {
        // Calls from other threads are re-posted to the UI thread with BeginInvoke, but only while
        // the form's handle exists and it is not disposing. Otherwise the call is dropped.
        if (InvokeRequired)
        {
            if (Created && !Disposing)
            {
                BeginInvoke(new DelegVoid(CalcGainFromDiffUnlessSelfUpdate));
            }

            return;
        }

        CalcGainFromDiffUnlessSelfUpdate(txtCoef, txtCash);
    }

    /// <summary>
    /// Unlike the Unless variant, this runs even when the lock is already held.
    /// </summary>
    private void CalcGainFromDiff()
    {
        using (_selfUpdate.CreateLock())
        {
            CalcGainFromDiff(txtCoef, txtCash);
        }
    }

    /// <summary>
    /// Calculates the diff (first level) based on the cash (second level).
    /// </summary>
    public static double CalcDiffFromGain(double gain, double qty, double mult, bool invert,
        StockInfo buyInfo, StockInfo sellInfo)
    {
        // Inverse of CalcCashGainFromDiff: diff = -gain * mult / qty, negated when invert is set.
        // For example, gain -100 with qty 200 and mult 1 gives 0.5. The result is then rounded by
        // RoundDiffPreservingGainEstimate, which receives the gain before the multiplier was
        // applied.
        double gain1 = gain;
        gain *= mult;
        double diff = -gain / qty;

        if (invert)
        {
            diff = -diff;
        }

        diff = RoundDiffPreservingGainEstimate(diff, qty, gain1, mult, invert, buyInfo, sellInfo);

        return diff;
    }

    /// <summary>
    /// The legs' stock info is looked up from the combo box text and the form's Invert setting is
    /// applied. The multiplier is used as passed.
    /// </summary>
    private double CalcDiffFromGain(double gain, double qty, double mult)
    {
        StockInfo buyInfo = DataManager.GetInfo(cmbBuySymbol.Text);
        StockInfo sellInfo = DataManager.GetInfo(cmbSellSymbol.Text);
        return CalcDiffFromGain(gain, qty, mult, Invert, buyInfo, sellInfo);
    }

    /// <summary>
    /// An unparseable gain leaves txtDiff untouched, and a zero quantity skips the write. The
    /// difference is written with the current culture's default formatting.
    /// </summary>
    private static void CalcDiffFromGain(TextBox txtDiff, TextBox txtGain, double qty, double mult,
        bool invert, StockInfo buyInfo, StockInfo sellInfo, OrderFormUtils utils)
    {
        Log.Trace("FrmSpreadMaker.CalcDiffFromCash( {0}, {1}.Text={2} )", txtDiff.Name, txtGain.Name, txtGain.Text);

        double gain = utils.ParseDouble(txtGain.Text, Double.MinValue);
        if (gain == Double.MinValue)
        {
            return;
        }

        if (qty != 0)
        {
            double diff = CalcDiffFromGain(gain, qty, mult, invert, buyInfo, sellInfo);
            string txt = diff.ToString();
            txtDiff.Text = txt;
        }
    }

    /// <summary>
    /// Calculates the diff based on the cash gain.
    /// </summary>
    private void CalcDiffFromGain(TextBox txtDiff, TextBox txtGain)
    {
        // Returns while the lock is held. The multiplier applies only for weighted differences,
        // and the quantity is the sell quantity, falling back to the buy quantity when the sell
        // quantity is 0 or unparseable.
        if (_selfUpdate.Locked)
        {
            return;
        }

        double mult = 1;
        if (IsWeightedDifference())
        {
            mult = _formulaMult;
        }

        double buyQty = _utils.ParseDouble(txtBuyQty.Text, 0);
        double sellQty = _utils.ParseDouble(txtSellQty.Text, 0);
        if (sellQty == 0)
        {
            sellQty = buyQty;
        }

        StockInfo buyInfo = DataManager.GetInfo(cmbBuySymbol.Text);
        StockInfo sellInfo = DataManager.GetInfo(cmbSellSymbol.Text);
        using (_selfUpdate.CreateLock())
        {
            // The lock taken above keeps the write into txtDiff from triggering
            // CalcGainFromDiffUnlessSelfUpdate.
            CalcDiffFromGain(txtDiff, txtGain, sellQty, mult, Invert, buyInfo, sellInfo, _utils);

            // Updates since. The event txtDiff_TextChanged isn't activated for automatic changes.
            if (txtDiff == txtCoef)
            {
                txtCoef_Validating(null, null);
            }

            // Update reversion gain estimation.
            if (sellQty == 0)
            {
                // A sellQty still 0 after the fallback means neither quantity was usable, so no
                // difference was written, and only the tolerance controls are refreshed.
                UpdateToleranceControls();
            }
        }
    }
    #endregion Trigger-driven Methods
}
}
