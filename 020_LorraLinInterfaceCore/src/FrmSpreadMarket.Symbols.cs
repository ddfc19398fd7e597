/*
 * Handles the symbol side of a two-leg spread order form: it resolves market segments, labels the
 * buy and sell legs, validates the chosen symbols and rates, and builds option calculators from
 * live quotes. The TextChanged handlers of the two symbol combo boxes run under the _selfUpdate
 * lock, refresh the labels, clear the coefficient warnings and re-run ValidateSymbols. Leaving a
 * combo box runs the option-to-underlying auto-fill and then refreshes the work-day controls of
 * both legs. That refresh builds an OptionsCalculator per side, which reads prices from
 * IStrategyValueRequest and rates from the rate text boxes, and can discount a BMF future
 * underlying to present value. ParentFrmOrder, _utils and _errorValidator are shared by most
 * paths, and some methods return early or throw when one is missing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using EFMsgs;
using IxnoZa.Structures;
using IxnoZa.Util;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMarket: FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Resolves a symbol's market segment, with instrument data first and the combo's declared
        /// type as a fallback. For example, a symbol unknown to DataManager with type BmfIndexFut
        /// yields BmfFuture, and BmfOption yields BovespaOption.
        /// </summary>
        MarketSegmentEF GetSegment(String symbol, SymbolType type)
        {
            // Known instrument data wins over the type, so a listed symbol returns its own segment
            // whatever type is passed.
            var info = DataManager.GetInfo(symbol);
            if (info != null)
                return info.MarketSegment;

            switch (type)
            {
                case SymbolType.BvspStock:
                    return MarketSegmentEF.Bovespa;
                case SymbolType.BvspOption:
                    return MarketSegmentEF.BovespaOption;
                case SymbolType.BvspIndex:
                    return MarketSegmentEF.BovespaIndex;
                case SymbolType.BmfOption:
                    return MarketSegmentEF.BovespaOption;
                case SymbolType.BmfFOption:
                    return MarketSegmentEF.BmfFractionalOption;
                case SymbolType.BmfIndexFut:
                    return MarketSegmentEF.BmfFuture;
                case SymbolType.BmfFut:
                    return MarketSegmentEF.BmfFuture;
                default:
                    break;
            }

            // Any type not listed in the switch falls through to Unknown.
            return MarketSegmentEF.Unknown;
        }

        /// <summary>
        /// Resets the entry sides to buy for leg 0 and sell for leg 1, and sets fixed captions on
        /// the symbol labels. It then formats each rate caption with the typed symbol, or with the
        /// lowercase Buy or Sell resource text when no usable symbol is available.
        /// </summary>
        private void UpdateBuyAndSellLabels()
        {
            String bovespaSymbol = Resources.BovespaStock;
            String bmfSymbol = Resources.FutureStock;

            _entrySide0 = OrderSide.Buy;
            _entrySide1 = OrderSide.Sell;

            string buySym = Resources.Buy.ToLower();
            string sellSym = Resources.Sell.ToLower();

            // With no parent form, both rate captions keep the lowercase Buy and Sell defaults.
            if (ParentFrmOrder != null)
            {
                // A "BuySymbol" entry in DisabledControls forces the default text even when the
                // combo holds a symbol; the typed text is trimmed, so " ABC " shows as "ABC".
                if(!ParentFrmOrder.DisabledControls.ContainsKey("BuySymbol") && !string.IsNullOrEmpty(cmbBuySymbol.Text))
                {
                    buySym = cmbBuySymbol.Text.Trim();
                }
                if(!ParentFrmOrder.DisabledControls.ContainsKey("SellSymbol") && !string.IsNullOrEmpty(cmbSellSymbol.Text))
                {
                    sellSym = cmbSellSymbol.Text.Trim();
                }
            }

            // The symbol captions come from fixed resources and do not depend on what was typed.
            lblBuySymbol.Text = bovespaSymbol;
            lblSellSymbol.Text = bmfSymbol;

            lblBuyRate.Text = string.Format(Resources.RateForSymbolPerYear, buySym);
            lblSellRate.Text = string.Format(Resources.RateForSymbolPerYear, sellSym);
        }

        /// <summary>
        /// Auto-fills the other leg with an option's underlying. This only happens when this leg
        /// holds a Bovespa or BMF fractional option, the strategy is MarketMakerFuture, the option
        /// has a non-empty underlying, and the user has not edited the other combo.
        /// </summary>
        private void CheckIfStockOrOptionSymbolEntered(ComboBox cmb, SymbolType type, CmbSymbol2 otherComboBox, SymbolType otherType, OrderSide side)
        {
            StockInfo info = GetOptionInfo(cmb.Text.Trim());

            if (info == null) return;
            // An edit the user made to the other leg is never overwritten here.
            if (otherComboBox.ChangedByUser) return;

            MarketSegmentEF segment = info.MarketSegment;
            if ((segment == MarketSegmentEF.BovespaOption || segment == MarketSegmentEF.BmfFractionalOption))
            {
                UiStrategy strategy = ParentFrmOrder.Strategy;
                if (!(strategy == UiStrategy.MarketMakerFuture && !String.IsNullOrEmpty(info.UnderlyingSymbol)))
                    return;

                ParentFrmOrder.DisableExecuteTemporarily();
                // While a TextChanged handler of this form holds the lock, the other combo is not
                // written to, though execution is still paused and the rate still rechecked.
                if (!_selfUpdate.Locked)
                {
                    // Only a blank other combo is filled; existing text is kept.
                    if (StringUtils.IsNullOrWhiteSpace(otherComboBox.Text))
                        otherComboBox.SetText(info.UnderlyingSymbol, false);
                }

                // The rate check runs whether or not the text was filled.
                _utils.CheckRate(otherComboBox);
            }
        }

        /// <summary>
        /// Treats a symbol as an option only when DataManager knows it and its UnderlyingSymbol is
        /// not null; an empty string still passes this test.
        /// </summary>
        private StockInfo GetOptionInfo(String symbol)
        {
            StockInfo info = DataManager.GetInfo(symbol);
            if (info == null || info.UnderlyingSymbol == null) return null;
            return info;
        }

        /// <summary>
        /// Disables the sell-side miss-leg, partial miss-leg, tolerance and jump panels, the buy
        /// quantity layout, and the buy rate and work-day panels; nothing here enables them again.
        /// </summary>
        private void UpdateInterface()
        {
            pnlSellMissLegQty.Enabled = false;
            pnlSellPartialMissLegQty.Enabled = false;
            pnlSellTol.Enabled = false;
            pnlSellJumpQty.Enabled = false;
            tlpBuyQty.Enabled = false;

            pnlBuyRate.Enabled = false;
            pnlBuyWorkDays.Enabled = false;
        }

        private void cmbBuySymbol_TextChanged(object sender, EventArgs e)
        {
            // Runs before the lock is taken, so it sees the form outside the self-update state.
            CheckRequestStrategyValues();

            // Emptying the buy combo resets ChangedByUser, which lets the sell handler auto-fill
            // it again later.
            if (string.IsNullOrEmpty(cmbBuySymbol.Text))
                cmbBuySymbol.ChangedByUser = false;

            // Labels, warnings and validation run under the lock, so
            // CheckIfStockOrOptionSymbolEntered sees Locked and does not auto-fill during this
            // pass.
            using (_selfUpdate.CreateLock())
            {
                UpdateBuyAndSellLabels();
                // Clears the ignore state of both coefficient warnings, so they are judged afresh
                // for the new symbol pair.
                ParentFrmOrder.UcWarning.ClearWarningIgnore(COEFFICIENT_INTO_MARKET_WARNING);
				ParentFrmOrder.UcWarning.ClearWarningIgnore(COEFFICIENT_OUTOF_MARKET_WARNING);
				// The CancelEventArgs is local and dropped, so any cancel set by the expiry checks
				// has no effect; only the marks on _errorValidator remain.
				CancelEventArgs ee = new CancelEventArgs();
                ValidateSymbols(ee);
            }
        }

        private void cmbSellSymbol_TextChanged(object sender, EventArgs e)
        {
            CheckRequestStrategyValues();

            using (_selfUpdate.CreateLock())
            {
                UpdateBuyAndSellLabels();
                ParentFrmOrder.UcWarning.ClearWarningIgnore(COEFFICIENT_INTO_MARKET_WARNING);
				ParentFrmOrder.UcWarning.ClearWarningIgnore(COEFFICIENT_OUTOF_MARKET_WARNING);
				CancelEventArgs ee = new CancelEventArgs();

                ValidateSymbols(ee);

                // In MarketMakerFuture the buy leg follows the sell leg's underlying. For example,
                // selling an option whose underlying is "XYZ" sets the buy combo to "XYZ" unless
                // the user edited it; that assignment raises cmbBuySymbol_TextChanged, which
                // revalidates.
                if (Strategy == UiStrategy.MarketMakerFuture)
                {
                    StockInfo info = DataManager.GetInfo(cmbSellSymbol.Text);
                    if (info != null && !string.IsNullOrEmpty(info.UnderlyingSymbol) && !cmbBuySymbol.ChangedByUser)
                    {
                        cmbBuySymbol.Text = info.UnderlyingSymbol;
                    }
                    // Clearing the sell symbol also clears a buy symbol the user did not type.
                    if (string.IsNullOrEmpty(cmbSellSymbol.Text) && !cmbBuySymbol.ChangedByUser)
                    {
                        cmbBuySymbol.Text = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the symbol checks in a fixed order and records the errors per control on
        /// _errorValidator. The order is: not empty, not two BMF fractional options, option expiry
        /// day, the DI1/DAP rule for cross-rate methods, fractional permission, exchange
        /// permissions, and then the block-asset permission.
        /// </summary>
        private void ValidateSymbols(CancelEventArgs e)
        {
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMaker.ValidateSymbols()"))
            {
                String buySymbol = cmbBuySymbol.Text;
                // A blank leg is named by a placeholder such as "<" plus the BuySecurity text plus
                // ">" in the messages built below.
                if (String.IsNullOrEmpty(buySymbol.Trim()))
                    buySymbol = $"<{Resources.BuySecurity}>";

                String sellSymbol = cmbSellSymbol.Text;
                if (String.IsNullOrEmpty(sellSymbol.Trim()))
                    sellSymbol = $"<{Resources.SellSecurity}>";

                SymbolType buyJftType = cmbBuySymbol.SymbolType;
                SymbolType sellJftType = cmbSellSymbol.SymbolType;

                StockInfo buyInfo = DataManager.GetInfo(cmbBuySymbol.Text);
                StockInfo sellInfo = DataManager.GetInfo(cmbSellSymbol.Text);

                // Returns before any check when the validator is missing, so earlier marks stay on
                // the controls.
                if (_errorValidator == null)
                {
                    Log.Error("_errorValidator is null on FrmSpreadMaker.ValidateSymbols()");
                    return;
                }

                _errorValidator.ValidateNotEmptyWithName(cmbBuySymbol, Resources.BuySecurity, lblBuySymbol.Text);
                _errorValidator.ValidateNotEmptyWithName(cmbSellSymbol, Resources.SellSecurity, lblSellSymbol.Text);

                // Two BMF fractional options cannot be paired; both controls get the same error.
                if (buyJftType == SymbolType.BmfFOption
                    && sellJftType == SymbolType.BmfFOption)
                {
                    _errorValidator.ValidateError(cmbBuySymbol, Resources.CantOperateSkewOfFutureOptions);
                    _errorValidator.ValidateError(cmbSellSymbol, Resources.CantOperateSkewOfFutureOptions);
                }

                if (_utils == null)
                {
                    Log.Error("_utils is null on FrmSpreadMaker.ValidateSymbols()");
                    return;
                }

                _utils.cmbSymbol_ValidateOptionExpireDay(cmbBuySymbol, e);
                _utils.cmbSymbol_ValidateOptionExpireDay(cmbSellSymbol, e);

                // For the cross-rate methods each leg's asset must be DI1 or DAP, and an unknown
                // symbol fails. The two assets must also differ: DI1 with DAP passes, while DI1
                // with DI1 marks both legs.
                if (Method == SpreadMethod.DI1_IcpMinusCdi_CrossRates || Method == SpreadMethod.DAP_IcpMinusCdi_CrossRates)
                {
                    if (buyInfo == null || (buyInfo.Asset != "DI1" && buyInfo.Asset != "DAP"))
                    {
                        _errorValidator.ValidateError(cmbBuySymbol, string.Format(Resources.ConditionX0MustBeX1ForX2, buySymbol, "DI1 " + Resources.Or + " DAP", Resources.TaxRatio));
                    }
                    if (sellInfo == null || (sellInfo.Asset != "DI1" && sellInfo.Asset != "DAP"))
                    {
                        _errorValidator.ValidateError(cmbSellSymbol, string.Format(Resources.ConditionX0MustBeX1ForX2, sellSymbol, "DI1 " + Resources.Or + " DAP", Resources.TaxRatio));
                    }
                    if (buyInfo != null && sellInfo != null && buyInfo.Asset == sellInfo.Asset)
                    {
                        string sameOneErrorMessage = string.Format(Resources.X0AndX1CantBothBeX2, buySymbol, sellSymbol, buyInfo.Asset);
                        _errorValidator.ValidateError(cmbBuySymbol, sameOneErrorMessage);
                        _errorValidator.ValidateError(cmbSellSymbol, sameOneErrorMessage);
                    }
                }

                // && binds tighter than ||, so this reads "either known leg is fractional
                // Bovespa".
                if (buyInfo != null && buyInfo.MarketSegment == MarketSegmentEF.FractionalBovespa
                 || sellInfo != null && sellInfo.MarketSegment == MarketSegmentEF.FractionalBovespa)
                {
                    PermissionSet set = ip.Get<PermissionSet>();
                    if (set == null)
                    {
                        Log.Error("PermissionSet is null on FrmSpreadMaker.ValidateSymbols()");
                        return;
                    }

                    // Without the permission only one leg is marked, the buy leg when both are
                    // fractional.
                    if (!set.Has("Robot.Strategy.FractionaryArbitrage"))
                    {
                        if (buyInfo != null && buyInfo.MarketSegment == MarketSegmentEF.FractionalBovespa)
                        {
                            _errorValidator.ValidateError(cmbBuySymbol, Resources.NoPermission8 + ": Robot.Strategy.FractionaryArbitrage");
                        }
                        else if (sellInfo != null && sellInfo.MarketSegment == MarketSegmentEF.FractionalBovespa)
                        {
                            _errorValidator.ValidateError(cmbSellSymbol, Resources.NoPermission8 + ": Robot.Strategy.FractionaryArbitrage");
                        }
                    }
                }
                // &= does not short-circuit, so both legs are always checked and both get their
                // marks.
                bool success = _utils.ValidateSymbolExchangePermissions(cmbBuySymbol);
                success &= _utils.ValidateSymbolExchangePermissions(cmbSellSymbol);

                // The block-asset permission is checked only when both exchange checks passed.
                if (success)
                {
                    success &= _utils.CheckBlockAssetPermission("Robot.Strategy.Spread");
                }

                // success covers only the permission checks, not the earlier emptiness, asset or
                // expiry checks.
                if (success)
                {
                    _errorValidator.ValidateSuccess(cmbBuySymbol);
                    _errorValidator.ValidateSuccess(cmbSellSymbol);
                }
            }
        }

        private void cmbBuySymbol_Leave(object sender, EventArgs e)
        {
            // Leaving the combo runs the auto-fill and work-day refresh, which TextChanged does
            // not do.
            BuySymbolChanged();
        }

        private void cmbSellSymbol_Leave(object sender, EventArgs e)
        {
            SellSymbolChanged();
        }

        /// <summary>
        /// Both legs are refreshed because each side's calculator reads the other leg's work days
        /// and rates; the sell refresh is skipped during a basket import.
        /// </summary>
        private void BuySymbolChanged()
        {
            CheckIfStockOrOptionSymbolEntered(cmbBuySymbol, cmbBuySymbol.SymbolType, cmbSellSymbol, cmbSellSymbol.SymbolType, OrderSide.Buy);
            UpdateBuyWorkDaysControls();
            if (!this.ParentFrmOrder.IsBasketImport) UpdateSellWorkDaysControls();
        }

        /// <summary>
        /// Unlike the buy path, this refreshes both legs even during a basket import.
        /// </summary>
        private void SellSymbolChanged()
        {
            CheckIfStockOrOptionSymbolEntered(cmbSellSymbol, cmbSellSymbol.SymbolType, cmbBuySymbol, cmbBuySymbol.SymbolType, OrderSide.Sell);
            UpdateSellWorkDaysControls();
            UpdateBuyWorkDaysControls();
        }

        private void UpdateBuySymbols()
        {
            // A disabled combo keeps its current list, and no refresh is requested for it.
            if (!cmbBuySymbol.Enabled) return;
            _utils.ScheduleUpdateSymbols(cmbBuySymbol);
        }

        private void UpdateSellSymbols()
        {
            if (!cmbSellSymbol.Enabled) return;
            _utils.ScheduleUpdateSymbols(cmbSellSymbol);
        }

        private void FrmSpreadMarket_Shown(object sender, EventArgs e)
        {
            // Help texts are bound before the client-account and symbol-list refreshes are
            // scheduled.
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMaker.FrmSpreadMaker_Shown()"))
            {
                InitOnlineHelp();

                _utils.ScheduleUpdateClientAccounts();
                UpdateBuySymbols();
                UpdateSellSymbols();
            }
        }

        /// <summary>
        /// Registers the help text for each input and links each input to its label. The texts use
        /// the current label captions, and some buy-side controls also take the matching sell-side
        /// controls as related.
        /// </summary>
        private void InitOnlineHelp()
        {
            UcOnlineHelp onlineHelpButton = ParentFrmOrder.OnlineHelp;

            onlineHelpButton.SetHelpText(cmbBuySymbol, lblBuySymbol.Text, Resources.BuySymbolHelp, OnlineHelpTexts.Mandatory);
            onlineHelpButton.SetRelatedControl(cmbBuySymbol, lblBuySymbol);

            onlineHelpButton.SetHelpText(cmbSellSymbol, lblSellSymbol.Text, Resources.SellSymbolHelp, OnlineHelpTexts.Mandatory);
            onlineHelpButton.SetRelatedControl(cmbSellSymbol, lblSellSymbol);

            onlineHelpButton.SetHelpText(nudBuyJumpQty, OnlineHelpTexts.JumpQtySpread);
            onlineHelpButton.SetRelatedControl(nudBuyJumpQty, lblBuyJumpQty);
            // The sell jump quantity box and its label share the help entry of the buy jump
            // quantity box.
            onlineHelpButton.SetRelatedControl(nudBuyJumpQty, nudSellJumpQty);
            onlineHelpButton.SetRelatedControl(nudBuyJumpQty, lblSellJumpQty);

            onlineHelpButton.SetHelpText(nudBuyWorkDays, OnlineHelpTexts.WorkDays);
            onlineHelpButton.SetRelatedControl(nudBuyWorkDays, lblBuyWorkDays);
            onlineHelpButton.SetRelatedControl(nudBuyWorkDays, nudSellWorkDays);
            // The sell work-days label is tied to nudSellWorkDays, which is itself related to the
            // buy work-days help.
            onlineHelpButton.SetRelatedControl(nudSellWorkDays, lblSellWorkDays);

            onlineHelpButton.SetHelpText(cmbClient, OnlineHelpTexts.ClientAccount);
            onlineHelpButton.SetRelatedControl(cmbClient, lblClient);

            UcOnlineHelp.HelpText txtHelp = OnlineHelpTexts.OrderQty;
            // EndTags becomes the IfOtherBuyOrSellQtyInformed text in parentheses; the same
            // txtHelp value is then used for both quantity boxes.
            txtHelp.EndTags = string.Format("({1})", Resources.Optional, Resources.IfOtherBuyOrSellQtyInformed);

            onlineHelpButton.SetHelpText(txtBuyQty, txtHelp);
            onlineHelpButton.SetRelatedControl(txtBuyQty, lblBuyQty);

            onlineHelpButton.SetHelpText(txtSellQty, txtHelp);
            onlineHelpButton.SetRelatedControl(txtSellQty, lblSellQty);

            onlineHelpButton.SetHelpText(txtSpreadCloseInterval, lblSpreadCloseInterval.Text, Resources.SpreadCloseIntervalHelp, OnlineHelpTexts.Optional);
            onlineHelpButton.SetRelatedControl(txtSpreadCloseInterval, lblSpreadCloseInterval);

            onlineHelpButton.SetHelpText(nudBuyMissLegQty, lblBuyMissLegQty.Text, Resources.MissLegQty12, OnlineHelpTexts.Optional);
            onlineHelpButton.SetRelatedControl(nudBuyMissLegQty, lblBuyMissLegQty);
            onlineHelpButton.SetHelpText(nudSellMissLegQty, lblSellMissLegQty.Text, Resources.MissLegQty12, OnlineHelpTexts.Optional);
            onlineHelpButton.SetRelatedControl(nudSellMissLegQty, lblSellMissLegQty);

            onlineHelpButton.SetHelpText(nudBuyTol, lblBuyTol.Text, Resources.MaxMissLegPxHelp, OnlineHelpTexts.Optional);
            onlineHelpButton.SetRelatedControl(nudBuyTol, lblBuyTol);
            onlineHelpButton.SetHelpText(nudSellTol, lblSellTol.Text, Resources.MaxMissLegPxHelp, OnlineHelpTexts.Optional);
            onlineHelpButton.SetRelatedControl(nudSellTol, lblSellTol);

            onlineHelpButton.SetHelpText(nudBuyPartialMissLegQty, OnlineHelpTexts.PartialMissLegQty);
            onlineHelpButton.SetRelatedControl(nudBuyPartialMissLegQty, lblBuyPartialMissLegQty);
            onlineHelpButton.SetHelpText(nudSellPartialMissLegQty, OnlineHelpTexts.PartialMissLegQty);
            onlineHelpButton.SetRelatedControl(nudSellPartialMissLegQty, lblSellPartialMissLegQty);

            onlineHelpButton.SetHelpText(txtBuyRate, OnlineHelpTexts.Rate);
            onlineHelpButton.SetRelatedControl(txtBuyRate, lblBuyRate);
            onlineHelpButton.SetHelpText(txtSellRate, OnlineHelpTexts.Rate);
            onlineHelpButton.SetRelatedControl(txtSellRate, lblSellRate);

            onlineHelpButton.SetHelpText(txtMaxReplacement, OnlineHelpTexts.MaxReplacement);
            onlineHelpButton.SetRelatedControl(txtMaxReplacement, lblMaxReplacement);

            onlineHelpButton.SetHelpText(dtpStartTime, Resources.StartTimeTitle, Resources.StartTimeHelp, OnlineHelpTexts.Mandatory);
            onlineHelpButton.SetRelatedControl(dtpStartTime, lblStartTime);

            onlineHelpButton.SetHelpText(dtpEndTime, Resources.EndTimeTitle, Resources.EndTimeHelp, OnlineHelpTexts.Mandatory);
            onlineHelpButton.SetRelatedControl(dtpEndTime, chkEndTime);

            // These three checkboxes get help text with no related controls.
            onlineHelpButton.SetHelpText(chkUseExecutionStartTime, OnlineHelpTexts.UseExecutionStartTime);

            onlineHelpButton.SetHelpText(chkExecOnlyOnPrice, OnlineHelpTexts.ExecOnlyOnPrice);
            onlineHelpButton.SetHelpText(chkIgnoreTunnel, OnlineHelpTexts.IgnoreTunnel);
        }

        private void UpdateBuyWorkDaysControls()
        {
            UpdateWorkDaysControls(cmbBuySymbol, cmbBuySymbol.SymbolType, chkBuyAutoWorkDays, lblBuyWorkDays, nudBuyWorkDays, OrderSide.Buy);
        }

        private void UpdateSellWorkDaysControls()
        {
            UpdateWorkDaysControls(cmbSellSymbol, cmbSellSymbol.SymbolType, chkSellAutoWorkDays, lblSellWorkDays, nudSellWorkDays, OrderSide.Sell);
        }

        /// <summary>
        /// Builds the side's calculator from book prices, not last prices, and passes it to the
        /// overload below.
        /// </summary>
        private void UpdateWorkDaysControls(ComboBox cmbSymbol, SymbolType symbolType, CheckBox chkAuto, Label lblTitle, NumericUpDown nud, OrderSide side)
        {
            OptionsCalculator calc = GetOptionsCalculator(side, false);
            UpdateWorkDaysControls(cmbSymbol, symbolType, chkAuto, lblTitle, nud, calc);
        }

        private void btnBuyCalendar_Click(object sender, EventArgs e)
        {
            // The calendar reads the typed buy symbol and can update the buy auto checkbox and
            // work-days box.
            _utils.ShowCalendar(cmbBuySymbol.Text, chkBuyAutoWorkDays, nudBuyWorkDays);
        }

        void btnSellCalendar_Click(object sender, EventArgs e)
        {
            _utils.ShowCalendar(cmbSellSymbol.Text, chkSellAutoWorkDays, nudSellWorkDays);
        }

        /// <summary>
        /// Skips silently when there is no parent form, but throws when _utils or the combo is
        /// missing.
        /// </summary>
        private void UpdateWorkDaysControls(ComboBox cmbSymbol, SymbolType symbolType, CheckBox chkAuto, Label lblTitle, NumericUpDown nud, OptionsCalculator calc)
        {
            if (ParentFrmOrder == null)
                return;

            if (_utils == null)
            {
                throw new NullReferenceException("FrmSpreadMaker._utils is not assigned.");
            }

            if (cmbSymbol == null)
            {
                throw new NullReferenceException("FrmSpreadMaker: cmbSymbol is not assigned.");
            }
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMaker.UpdateWorkDaysControls()"))
            {
                // The type is looked up from the trimmed text, not from the symbolType argument.
                bool workDaysDependant = Utils.IsWorkDaysDependant(DataManager.GetSymbolType(cmbSymbol.Text.Trim()));

                // Work days follow the market only for a work-day-dependent symbol under
                // MarketMakerFuture.
                bool followMarket = workDaysDependant
                        && ParentFrmOrder.Strategy == UiStrategy.MarketMakerFuture;

                _utils.UpdateAutoWorkDays(cmbSymbol, chkAuto, lblTitle, nud, followMarket, calc);
            }
        }

        /// <summary>
        /// Builds a pricing snapshot of optSymbol against undSymbol for one side, and returns null
        /// when either symbol is empty. Missing quotes give a calculator with only its symbols, any
        /// manual work days and the current time.
        /// </summary>
        private OptionsCalculator GetOptionsCalculator(String optSymbol, String undSymbol, OrderSide side, Boolean useLastPrice)
        {
            if (String.IsNullOrEmpty(optSymbol) || String.IsNullOrEmpty(undSymbol)) return null;

            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMarket.GetOptionsCalculator()"))
            {
                OptionsCalculator result = new OptionsCalculator();

                result.OptionSymbol = optSymbol;
                result.UnderlyingSymbol = undSymbol;
                // -1 is only a starting value; each listed side overwrites it, and any other side
                // throws further down.
                int workDays = -1;
                switch (side)
                {
                    case OrderSide.Buy:
                        // WorkDaysToMaturity is set only from a manual entry on this side, while
                        // workDays takes the opposite leg's box for the discount below.
                        if(!chkBuyAutoWorkDays.Checked)
						{
							result.WorkDaysToMaturity = (int) nudBuyWorkDays.Value;
						}	
                        workDays = (int) nudSellWorkDays.Value;
                        break; 
                    case OrderSide.Sell:
                        if(!chkSellAutoWorkDays.Checked)
						{
							result.WorkDaysToMaturity = (int) nudSellWorkDays.Value;
						}	
                        workDays = (int) nudBuyWorkDays.Value;
                        break;
                }

                IStrategyValueRequest request = ip.Get<IStrategyValueRequest>();

                StrategyValue optionValue = request.GetStrategyValue(optSymbol);
                StrategyValue stockValue = request.GetStrategyValue(undSymbol);

                // With no quote for either symbol, prices and rates are left unset and only the
                // time is filled.
                if (optionValue == null || stockValue == null)
                {
                    result.CurrentDateTime = ip.Get<ITimeSource>().GetCurrentDateTime();
                    return result;
                }

                StockInfo info = DataManager.GetInfo(optSymbol);

				// Puts, and options DataManager does not know, price the underlying on the
				// opposite side. A buy of a put quotes the stock at the Sell side, and a buy of a
				// call at the Buy side.
				OrderSide symbolSide = (info == null || info.OptionType != PutOrCall.Call)
						? Utils.Inv(side)
						: side;
				
                float dailyRate;
                float underlyingDailyRate;

                switch (side)
                {
                    case OrderSide.Buy:
                        if (!useLastPrice)
                        {
                            result.OptionPrice = GetBuyPrice(optionValue);
							result.StockPrice = Utils.GetPrice(stockValue, symbolSide);
							result.StockSide = symbolSide;
							
                        }
                        else
                        {
                            // Last-price mode ignores the side, which is why StockSide is None.
                            result.OptionPrice = Utils.GetLastPrice(optionValue);
							
                            result.StockPrice = Utils.GetLastPrice(stockValue);
                            result.StockSide = OrderSide.None;
                        }
                        // This side's rate falls back to the other box, and the underlying rate
                        // takes the other box first. For example, buy "" and sell "12.5" gives
                        // both rates 12.5; an empty, unparsable or negative entry counts as
                        // missing.
                        dailyRate = _utils.ParseFloatOrDefault(txtBuyRate.Text, -1);
                        if (dailyRate < 0)
                            dailyRate = _utils.ParseFloatOrDefault(txtSellRate.Text, -1);
                        underlyingDailyRate = _utils.ParseFloatOrDefault(txtSellRate.Text, -1);
                        if (underlyingDailyRate < 0)
                            underlyingDailyRate = _utils.ParseFloatOrDefault(txtBuyRate.Text, -1);
                        break;
    
                    case OrderSide.Sell:
                        if (!useLastPrice)
                        {
                            result.OptionPrice = GetSellPrice(optionValue);
							result.StockPrice = Utils.GetPrice(stockValue, symbolSide);
							result.StockSide = symbolSide;
                        }
                        else
                        {
                            result.OptionPrice = Utils.GetLastPrice(optionValue);
                            
							result.StockPrice = Utils.GetLastPrice(stockValue);
                            result.StockSide = OrderSide.None;
                        }
                        dailyRate = _utils.ParseFloatOrDefault(txtSellRate.Text, -1);
                        if (dailyRate < 0)
                            dailyRate = _utils.ParseFloatOrDefault(txtBuyRate.Text, -1);
                        underlyingDailyRate = _utils.ParseFloatOrDefault(txtBuyRate.Text, -1);
                        if (underlyingDailyRate < 0)
                            underlyingDailyRate = _utils.ParseFloatOrDefault(txtSellRate.Text, -1);
                        break;
    
                    default:
                        // Reached only for a side other than Buy or Sell, after both quotes were
                        // found.
                        throw new ArgumentException("Impossível calcular prévia de valores. Não foi informado se papel está para compra ou venda.");
                }

                DateTime now = ip.Get<ITimeSource>().GetCurrentDateTime();
                result.CurrentDateTime = now;
                // A missing rate leaves DiscreetRate at the calculator's default.
                if (dailyRate >= 0)
                    result.DiscreetRate = dailyRate;

                StockInfo underlyingInfo = DataManager.GetInfo(undSymbol);
                // Only a BMF future underlying with a usable rate is discounted. Its price is brought to present
                // value over the other leg's work days, using that leg's rate after conversion to
                // a continuous rate.
                if (underlyingInfo != null && underlyingInfo.MarketSegment == MarketSegmentEF.BmfFuture && underlyingDailyRate >= 0)
                {
                    // workDays is the opposite leg's box value, read even when that leg's auto
                    // checkbox is on.
                    float numberOfWorkingDays = OptionsCalculator.NormalizeWorkDays(workDays);
                    float futureContinuousRate = OptionsCalculator.ToContinuousRate(underlyingDailyRate);
                    result.StockPrice = (float)WorkDays.ConvertToPresentPrice(result.StockPrice, numberOfWorkingDays, futureContinuousRate);
                }

                return result;
            }
        }

        /// <summary>
        /// The option is always this side's symbol and the underlying the other leg's; a side other
        /// than Buy or Sell gives null.
        /// </summary>
        private OptionsCalculator GetOptionsCalculator(OrderSide side, Boolean useLastPrice)
        {
            switch (side)
            {
                case OrderSide.Buy:
                    return GetOptionsCalculator(cmbBuySymbol.Text, cmbSellSymbol.Text, side, useLastPrice);
                case OrderSide.Sell:
                    return GetOptionsCalculator(cmbSellSymbol.Text, cmbBuySymbol.Text, side, useLastPrice);
                default: // isso deve ser impossivel
                    return null;
            }
        }        

        private void chkBuyAutoWorkDays_CheckedChanged(object sender, System.EventArgs e)
        {
            // Changes made while the checkbox is hidden do not refresh the work-day controls.
            if (!this.chkBuyAutoWorkDays.Visible) return;

            UpdateBuyWorkDaysControls();
        }

        private void chkSellAutoWorkDays_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.chkSellAutoWorkDays.Visible) return;

            UpdateSellWorkDaysControls();
        }

        private void txtBuyRate_Validating(object sender, CancelEventArgs e)
        {
            ValidateRates();
        }

        private void txtSellRate_Validating(object sender, CancelEventArgs e)
        {
            ValidateRates();
        }

        /// <summary>
        /// Both rates are checked together because whether one may be empty depends on the other.
        /// </summary>
        private void ValidateRates()
        {
            ValidateRate(txtBuyRate, txtSellRate, lblBuyRate);
            ValidateRate(txtSellRate, txtBuyRate, lblSellRate);
        }

        /// <summary>
        /// A disabled or hidden box passes. When the other box has text, an empty-check runs first
        /// and a true result ends validation; otherwise the text must be a number of at least 0.
        /// </summary>
        private void ValidateRate(TextBox txt, TextBox otherTxt, Label lblTxt)
        {
            if (!txt.Enabled || !txt.Visible)
            {
                _errorValidator.ValidateSuccess(txt);
                return;
            }

            if (otherTxt.Text.Trim().Length != 0 && _errorValidator.ValidateEmpty(txt, txt.Text))
                return;

            _errorValidator.ValidateDoubleWithName(txt,
                                                   txt.Text,
                                                   Validator.Compare.IsGreaterOrEqual, 0,
                                                   lblTxt.Text);
        }

        private void txtSpreadCloseInterval_Validating(object sender, CancelEventArgs e)
        {
            // A true result from the empty-check ends validation; otherwise the text must be an
            // integer of at least 0.
            if (_errorValidator.ValidateEmpty(txtSpreadCloseInterval))
                return;

            _errorValidator.ValidateInt(txtSpreadCloseInterval, Validator.Compare.IsGreaterOrEqual, 0);
        }

        private void txtMaxExposure_Validating(object sender, CancelEventArgs e)
        {
            // A disabled box passes; an enabled one must hold an integer strictly above 0, so 0
            // fails.
            if (!txtMaxExposure.Enabled)
            {
                _errorValidator.ValidateSuccess(txtMaxExposure);
                return;
            }

            _errorValidator.ValidateIntWithName(txtMaxExposure,
                                                 txtMaxExposure.Text,
                                                 Validator.Compare.IsGreater, 0,
                                                 lblMaxExposure.Text);
        }

        private void chkExecOnlyOnPrice_CheckedChanged(object sender, EventArgs e)
        {
            // Both tolerance panels are shown only while execution is limited to the price.
            var opVisible = chkExecOnlyOnPrice.Checked;
            pnlBuyTol.Visible = opVisible;
            pnlSellTol.Visible = opVisible;
        }
    }
}
