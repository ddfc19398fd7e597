/*
 * Labels the spread order form's controls from resources, sets up keyboard navigation and online
 * help, and keeps the form's spread method and leg symbol types in step with the parent order
 * ticket's strategy. Syncing runs both ways. When the ticket assigns Strategy,
 * UpdateUiFromStrategy selects a method and may force the leg symbol types. UpdateStrategyFromUi
 * goes the other way: it derives a strategy from the chosen method and symbols and pushes it to
 * the ticket. The field _lastSetUiStrategy holds the value this form last pushed, so the Strategy
 * setter can tell that value apart from one the ticket chose.
 */
using LorraLin.Broker;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using static LorraLin.Logging.Utils;
using System;
using System.Windows.Forms;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core {
    internal partial class FrmSpreadMaker: FrmStrategyBase, IOrderForm {
        /// <summary>
        /// Assigns display texts to labels and check boxes from Resources, so it has to run before
        /// any code that copies a label's Text, such as the help titles built in InitOnlineHelp.
        /// </summary>
        private void InitControlNames() {
            lblMaxReplacement.Text = Resources.MaxReplacementTitle;
            chkInvert.Text = Resources.InvertCoefficient;
            chkExecOnlyOnPrice.Text = Resources.ExecOnlyOnPriceTitle;
            chkFollowProclaim.Text = Resources.FollowProclaim;
            chkProclaimExtraOrder.Text = Resources.ProclaimExtraOrderTitle;
            chkKeepExtraOrder.Text = Resources.KeepExtraOrderTitle;
            chkRespectBookDepth.Text = Resources.RespectBookDepthTitle;
            chkUseLargerLotMargin.Text = Resources.UseLargerLotMarginTitle;
            chkNotCancelProclaimOffer.Text = Resources.NotCancelProclaimOfferTitle;
            chkSpreadTwapEffect.Text = Resources.SpreadTwapEffect;
            chkOnlyTopOffer.Text = Resources.OnlyTopOfferTitle;
            chkMaintainPrice.Text = Resources.MaintainPriceTitle;

            lblSuspendTime.Text = Resources.SuspendTimeTitle;
            lblBuyPriceLimit.Text = Resources.BuyPriceLimitTitle;
            lblSellPriceLimit.Text = Resources.SellPriceLimitTitle;
            lblBuyMinPriceLimit.Text = Resources.BuyMinPriceLimitTitle;
            lblSellMaxPriceLimit.Text = Resources.SellMaxPriceLimitTitle;
            lblSpreadCloseInterval.Text = Resources.SpreadCloseIntervalTitle16;

            lblClient.Text = Resources.Client;
            // The second client label reuses the client title with " 2 " appended, not a separate
            // resource.
            lblClient2.Text = Resources.Client + " 2 ";
            lblMaxExposure.Text = Resources.NumberOfSubdivisions;
            lblSpreadMethod.Text = Resources.SpreadMethodTitle;
            // Builds the partial quantity caption from two resources, for example a place-quantity
            // title followed by a space and the lower-cased word for sell.
            lblPartialQty.Text = Resources.PlaceQty8 + " " + Resources.Sell.ToLower();
            lblMinQty.Text = Resources.SellMinQtyTitle;
            lblDapLastPriceMaxPercentVar.Text = Resources.DapLastPriceMaxPercentVarTitle;
            lblDapPriceStartGain.Text = Resources.DapPriceStartGainTitle;
            lblFirstTradeAsLimPrice.Text = Resources.FirstTradeAsLimPriceTitle;
            lblBuyQty.Text = Resources.BuyQtyTitle8;
            chkIgnoreTunnel.Text = Resources.IgnoreTunnelTitle;
            chkAggressiveProclaim.Text = Resources.AgressiveProclaim;
            lblCoefWould.Text = Resources.CoefficientWould;
            chkKeepAveragePrice.Text = Resources.KeepAveragePriceCashTitle;
            chkSuspendSpreadClose.Text = Resources.SuspendSpreadCloseTitle;
            lblChangeInterval.Text = Resources.ChangeIntervalStiffMultilegTitle;
            // Uses the RevertTolTitle property below rather than a resource, because that title is
            // composed at run time.
            chkRevertTol.Text = RevertTolTitle;
            lblSpreadCloseIncrement.Text = Resources.CloseIncrement;
            lblCoef2.Text = Resources.StiffSpreadToleranceTitle;
            lblBuyMaxVolumeParticipation.Text = Resources.BuyMaxVolumeParticipation;
            lblSellMaxVolumeParticipation.Text = Resources.SellMaxVolumeParticipation;
            lblBuyMissLegQty.Text = Resources.BuyMissLegQty;
            lblSellMissLegQty.Text = Resources.SellMissLegQty;
            lblBuyJumpQty.Text = Resources.BuyJumpQty;
            lblSellJumpQty.Text = Resources.SellJumpQty;
            lblBuyBookDepth.Text = Resources.BuyBookDepth;
            lblSellBookDepth.Text = Resources.SellBookDepth;
            lblLinkYoutube.Text = Resources.LinkYoutube;
            chkCompensateCoef.Text = Resources.CompensateCoef;
            lblBuyPartialMissLegQty.Text = Resources.BuyPartialMissLegQty;
            lblSellPartialMissLegQty.Text = Resources.SellPartialMissLegQty;
            lblSpreadStopInterval.Text = Resources.StopIntervalTitle;

            // Lets the buy quantity label size itself to its text and span two columns of
            // tlpBuyQty, so a long title is not limited to one cell.
            lblBuyQty.AutoSize = true;
            lblBuyQty.Text = Resources.BuyQtyTitle8;
            tlpBuyQty.SetColumnSpan(lblBuyQty, 2);

            // Runs only after all texts above have been assigned.
            UpdateToleranceControls();
        }

        /// <summary>
        /// Lines up three controls horizontally with the column they belong under, copying only the
        /// X coordinate from the buy quantity table, the sell quantity table and the stop
        /// coefficient panel, and putting each at Y 0 in its own container.
        /// </summary>
        private void UpdateColHorizontalLocation() {
            pnlBuyPartialMissLegQty.Location = new System.Drawing.Point(this.tlpBuyQty.Location.X, 0);
            pnlSellPartialMissLegQty.Location = new System.Drawing.Point(this.tlpSellQty.Location.X, 0);
            flpSpreadStopInterval.Location = new System.Drawing.Point(this.pnlStopCoef.Location.X, 0);
        }

        /// <summary>
        /// Builds the revert tolerance title by putting the lower-cased exit gain text into the
        /// SetX format resource. It is static and internal, so other code can use the same title
        /// without an instance of this form.
        /// </summary>
        internal static string RevertTolTitle {
            get {
                return string.Format(Resources.SetX, Resources.ExitGain.ToLower());
            }
        }

        /// <summary>
        /// Creates a keyboard navigator tied to the parent order form and hands it the form's input
        /// controls in the order listed, covering symbols, quantities, method and coefficients,
        /// times, book depth, tolerances, and the option check boxes at the end.
        /// </summary>
        private void CreateNavigator() {
            AutoKeyboardNavigator navigator = new AutoKeyboardNavigator();
            navigator.ParentForm = ParentFrmOrder;
            navigator.AddControls(
                    cmbBuySymbol, cmbSellSymbol,
                    cmbClient,
                    txtBuyQty, txtBuyFinancial,
                    nudSellUnderlyingQty, txtSellQty, txtSellFinancial, nudBuyUnderlyingQty, txtPartialQty, txtMinQty,
                    cmbMethod, txtCoef, txtCoef2, txtChangeInterval, txtRevertTol, txtSpreadStopInterval, txtSpreadCloseInterval, txtSpreadCloseIncrement,
                    txtMaxReplacement, dtpStartTime, chkUseExecutionStartTime, dtpEndTime, dtpEndDate, txtBuyRate, txtSellRate,
                    cmbBuyBookDepth, cmbSellBookDepth, txtStopCoefTrigger, txtStopCoefSend,
                    cmbBuyUndSymbol, cmbSellUndSymbol,
                    nudBuyTol, nudSellTol, nudBuyMissLegQty, nudSellMissLegQty,
                    nudBuyWorkDays, nudBuyPartialMissLegQty, nudSellPartialMissLegQty, nudSellWorkDays, nudBuyJumpQty, nudSellJumpQty,
                    nudAskPQty, nudBidPQty, nudBuyAdder, nudSellAdder, nudBuyMaxVolumeParticipation, nudSellMaxVolumeParticipation,
                    txtCash, txtStopCoefTrigger, txtStopCoefSend,
                    chkInvert, chkCompensateCoef, chkProclaim, chkAddDirects, chkExecOnlyOnPrice, chkUseLargerLotMargin, chkFollowProclaim,
                    chkNotCancelProclaimOffer, chkProclaimExtraOrder, chkKeepExtraOrder, chkRespectBookDepth);
        }

        /// <summary>
        /// The strategy the ticket sets is applied to the form, unless this form worked it out
        /// itself from its method and symbols (UpdateStrategyFromUi).
        /// </summary>
        public override UiStrategy Strategy {
            // Reading the property returns the base value; only assignment has extra behaviour
            // here.
            get { return base.Strategy; }
            set {
                // The base value is always stored first, so GetStrategyForCurrentUi, which reads
                // Strategy, sees the new value even when the UI refresh below is skipped.
                base.Strategy = value;
                // Skips the UI refresh when the incoming value equals the one this form last
                // pushed in UpdateStrategyFromUi. For example, if the user's method and symbols
                // produced SpreadSkew and that was pushed, SpreadSkew coming back is stored but
                // leaves cmbMethod and the symbols as the user set them. While _lastSetUiStrategy
                // still holds SpreadSkew, any later assignment of SpreadSkew is also treated this
                // way.
                if (value != _lastSetUiStrategy)
                    UpdateUiFromStrategy();
            }
        }

        /// <summary>
        /// Applies the parent ticket's current strategy, read from ParentFrmOrder rather than from
        /// this form's property, to the method combo and the two leg symbol types. A leg's type is
        /// replaced only when it is not already of the required class, so an existing option, stock
        /// or future type is kept as it is.
        /// </summary>
        private void UpdateUiFromStrategy() {
            switch(ParentFrmOrder.Strategy) {
            case UiStrategy.SpreadLongshort:
                DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.LongShort);
                break;
            case UiStrategy.SpreadDifference:
                DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.Difference);
                break;
            // Buy-volatility case: the buy leg must be an option and the sell leg a stock, each
            // using the current defaults from _utils, with the TakerMaker method.
            case UiStrategy.SpreadBuyVol:
                if(!Utils.IsOption(cmbBuySymbol.SymbolType)) {
                    cmbBuySymbol.SymbolType = _utils.GetCurDefaultOption();
                }
                if(!Utils.IsStock(cmbSellSymbol.SymbolType)) {
                    cmbSellSymbol.SymbolType = _utils.GetCurDefaultStock();
                }
                DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.TakerMaker);
                break;
            // Sell-volatility case: the mirror of the case above, with a stock on the buy leg, an
            // option on the sell leg, and also TakerMaker.
            case UiStrategy.SpreadSellVol:
                if(!Utils.IsStock(cmbBuySymbol.SymbolType)) {
                    cmbBuySymbol.SymbolType = _utils.GetCurDefaultStock();
                }
                if(!Utils.IsOption(cmbSellSymbol.SymbolType)) {
                    cmbSellSymbol.SymbolType = _utils.GetCurDefaultOption();
                }
                DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.TakerMaker);
                break;
            // The stiff buy and sell volatility cases force the same symbol classes as the plain
            // volatility cases but select the SpreadStiff method.
            case UiStrategy.SpreadStiffBuyVol:
                if(!Utils.IsOption(cmbBuySymbol.SymbolType)) {
                    cmbBuySymbol.SymbolType = _utils.GetCurDefaultOption();
                }
                if(!Utils.IsStock(cmbSellSymbol.SymbolType)) {
                    cmbSellSymbol.SymbolType = _utils.GetCurDefaultStock();
                }
                DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.SpreadStiff);
                break;
            case UiStrategy.SpreadStiffSellVol:
                if(!Utils.IsStock(cmbBuySymbol.SymbolType)) {
                    cmbBuySymbol.SymbolType = _utils.GetCurDefaultStock();
                }
                if(!Utils.IsOption(cmbSellSymbol.SymbolType)) {
                    cmbSellSymbol.SymbolType = _utils.GetCurDefaultOption();
                }
                DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.SpreadStiff);
                break;
            // The future-volatility cases use the fixed BmfFOption and BmfFut types instead of the
            // _utils defaults.
            case UiStrategy.SpreadBuyFutureVol:
                if(!Utils.IsOption(cmbBuySymbol.SymbolType)) {
                    cmbBuySymbol.SymbolType = SymbolType.BmfFOption;
                }
                if(!Utils.IsFuture(cmbSellSymbol.SymbolType)) {
                    cmbSellSymbol.SymbolType = SymbolType.BmfFut;
                }
                DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.TakerMaker);
                break;
            case UiStrategy.SpreadSellFutureVol:
                if(!Utils.IsFuture(cmbBuySymbol.SymbolType)) {
                    cmbBuySymbol.SymbolType = SymbolType.BmfFut;
                }
                if(!Utils.IsOption(cmbSellSymbol.SymbolType)) {
                    cmbSellSymbol.SymbolType = SymbolType.BmfFOption;
                }
                DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.TakerMaker);
                break;
            // Skew needs options on both legs.
            case UiStrategy.SpreadSkew:
                if(!Utils.IsOption(cmbBuySymbol.SymbolType)) {
                    cmbBuySymbol.SymbolType = _utils.GetCurDefaultOption();
                }
                if(!Utils.IsOption(cmbSellSymbol.SymbolType)) {
                    cmbSellSymbol.SymbolType = _utils.GetCurDefaultOption();
                }
                DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.TakerMaker);
                break;
            // Rollover needs futures on both legs, both forced to BmfFut when they are not already
            // futures.
            case UiStrategy.ArbitrageRollover:
                if(!Utils.IsFuture(cmbBuySymbol.SymbolType)) {
                    cmbBuySymbol.SymbolType = SymbolType.BmfFut;
                }
                if(!Utils.IsFuture(cmbSellSymbol.SymbolType)) {
                    cmbSellSymbol.SymbolType = SymbolType.BmfFut;
                }
                DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.Rollover);
                break;
            // Any strategy not listed, including SpreadStiff, SpreadMakerCross and None, leaves
            // the method and symbols as they are.
            default:
                break;
            }
        }

        /// <summary>
        /// Works out which strategy the current method and symbols stand for. It returns None when
        /// there is no parent form yet or no method is selected, and callers treat None as "nothing
        /// to decide".
        /// </summary>
        private UiStrategy GetStrategyForCurrentUi() {
            if(ParentFrmOrder == null || cmbMethod.SelectedItem == null) {
                return UiStrategy.None;
            }
            UiStrategy strategy = Strategy;

            // The stiff strategies and maker-cross are returned unchanged, because method and
            // symbol types alone would not yield them; recomputing them here would replace them
            // with whatever the mapping gives.
            switch(strategy) {
            case UiStrategy.SpreadStiff:
            case UiStrategy.SpreadMakerCross:
            case UiStrategy.SpreadStiffSellVol:
            case UiStrategy.SpreadStiffBuyVol:
                return strategy;
            default:
                // Assumes the combo's items are DataItem<SpreadMethod>, the same item type that
                // UpdateUiFromStrategy selects.
                SpreadMethod method = ((DataItem<SpreadMethod>)cmbMethod.SelectedItem).Value;
                SymbolType buySymbolType = cmbBuySymbol.SymbolType;
                SymbolType sellSymbolType = cmbSellSymbol.SymbolType;
                // For all other strategies the mapping in Utils decides, using the method, both
                // symbol types and the typed symbol texts.
                UiStrategy newUiStrategy = Utils.GetSpreadUiStrategy(method, buySymbolType, sellSymbolType, cmbBuySymbol.Text, cmbSellSymbol.Text);
                return newUiStrategy;
            }
        }

        /// <summary>
        /// Pushes the strategy implied by the UI to the parent ticket and updates the validation
        /// state of the ticket's strategy control.
        /// </summary>
        private void UpdateStrategyFromUi() {

            UiStrategy newStrategy = GetStrategyForCurrentUi();
            // With None, both the push and the strategy-control validation are skipped, but
            // ValidateStrategy still runs.
            if(newStrategy != UiStrategy.None) {
                if(newStrategy != ParentFrmOrder.Strategy) {
                    // If the user picked the strategy explicitly and the user config forbids
                    // automatic changes, a mismatch is reported as an error on the strategy
                    // control. The method then returns early, so the ticket keeps its strategy and
                    // ValidateStrategy does not run.
                    if(ParentFrmOrder.StrategyPicked && Config.User.PreventStrategyAutoChange) {
                        _errorValidator.ValidateError(ParentFrmOrder.StrategyControl, Resources.InvalidStrategyForSymbolAndMethodCombination);
                        return;
                    } else {
                        // The pushed value is recorded before assigning the parent's strategy, so
                        // if that assignment reaches this form's Strategy setter, it already
                        // matches and the UI is not rewritten.
                        _lastSetUiStrategy = newStrategy;
                        ParentFrmOrder.Strategy = newStrategy;
                    }
                }
                // Clears any earlier error on the strategy control, both when the strategies
                // already matched and after a successful push.
                _errorValidator.ValidateSuccess(ParentFrmOrder.StrategyControl);
            }
            ValidateStrategy();
        }

        /// <summary>
        /// Registers help entries for the form's inputs with the parent form's online help control.
        /// Most entries take a title, usually the current label text, a help resource and a
        /// Mandatory or Optional tag, and SetRelatedControl ties each input's label to it. Because
        /// label texts are read here, InitControlNames must have run first.
        /// </summary>
        private void InitOnlineHelp() {
            UcOnlineHelp help = ParentFrmOrder.OnlineHelp;

            help.SetHelpText(cmbBuySymbol, lblBuySymbol.Text, Resources.BuySymbolHelp, OnlineHelpTexts.Mandatory);
            help.SetRelatedControl(cmbBuySymbol, lblBuySymbol);
            help.SetHelpText(cmbSellSymbol, lblSellSymbol.Text, Resources.SellSymbolHelp, OnlineHelpTexts.Mandatory);
            help.SetRelatedControl(cmbSellSymbol, lblSellSymbol);
            help.SetHelpText(chkBuySymbol, OnlineHelpTexts.FakeSymbol);
            help.SetHelpText(chkSellSymbol, OnlineHelpTexts.FakeSymbol);
            help.SetHelpText(nudBuyJumpQty, OnlineHelpTexts.JumpQtySpread);
            help.SetRelatedControl(nudBuyJumpQty, lblBuyJumpQty);
            // The sell-side jump quantity controls are tied to the buy-side help entry instead of
            // getting one of their own; work days below follow a similar pattern.
            help.SetRelatedControl(nudBuyJumpQty, nudSellJumpQty);
            help.SetRelatedControl(nudBuyJumpQty, lblSellJumpQty);

            help.SetHelpText(nudBuyWorkDays, OnlineHelpTexts.WorkDays);
            help.SetRelatedControl(nudBuyWorkDays, lblBuyWorkDays);
            help.SetRelatedControl(nudBuyWorkDays, nudSellWorkDays);
            help.SetRelatedControl(nudSellWorkDays, lblSellWorkDays);

            help.SetHelpText(nudBuyUnderlyingQty, lblBuyUnderlyingQty.Text, Resources.UnderlyingQtyHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(nudBuyUnderlyingQty, lblBuyUnderlyingQty);

            help.SetHelpText(nudSellUnderlyingQty, lblSellUnderlyingQty.Text, Resources.UnderlyingQtyHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(nudSellUnderlyingQty, lblSellUnderlyingQty);
            help.SetHelpText(cmbClient, OnlineHelpTexts.ClientAccount);
            help.SetRelatedControl(cmbClient, lblClient);

            help.SetHelpText(cmbBuyBookDepth, OnlineHelpTexts.BookDepth);
            help.SetRelatedControl(cmbBuyBookDepth, lblBuyBookDepth);

            // Starts from the shared order quantity help text and replaces its end tags. The
            // format uses only index 1, so the result is "(" followed by the
            // if-other-quantity-informed text and ")", and the Optional argument does not appear.
            UcOnlineHelp.HelpText helpText = OnlineHelpTexts.OrderQty;
            helpText.EndTags = string.Format("({1})", Resources.Optional, Resources.IfOtherBuyOrSellQtyInformed);
            // The same help text object serves both the buy and the sell quantity boxes.
            help.SetHelpText(txtBuyQty, helpText);
            help.SetRelatedControl(txtBuyQty, lblBuyQty);
            help.SetHelpText(txtSellQty, helpText);
            help.SetRelatedControl(txtSellQty, lblSellQty);

            help.SetHelpText(this.txtPartialQty, Resources.PlaceQty8, Resources.SellPartialQtyHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(this.txtPartialQty, this.lblPartialQty);

            help.SetHelpText(cmbSellBookDepth, OnlineHelpTexts.BookDepth);
            help.SetRelatedControl(cmbSellBookDepth, lblSellBookDepth);
            // The method help resource is converted with ToRtf and given no tag.
            help.SetHelpText(cmbMethod, lblSpreadMethod.Text, OnlineHelpTexts.ToRtf(Resources.SpreadMethodHelp), null);
            help.SetRelatedControl(cmbMethod, lblSpreadMethod);
            help.SetHelpText(chkRevertTol, chkRevertTol.Text, Resources.RevertTolCheckBoxHelp, OnlineHelpTexts.Optional);
            help.SetHelpText(txtRevertTol, lblRevertTolTitle.Text, Resources.RevertTolCofficientHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(txtRevertTol, lblRevertTolTitle);
            help.SetHelpText(txtCoef, lblCoefTitle.Text, Resources.SelCoefHelp, OnlineHelpTexts.Mandatory);
            help.SetRelatedControl(txtCoef, lblCoefTitle);
            help.SetHelpText(txtCoef2, lblCoef2.Text, Resources.StiffSpreadToleranceHelp, OnlineHelpTexts.Mandatory);
            help.SetRelatedControl(txtCoef2, lblCoef2);
            help.SetHelpText(txtSpreadCloseInterval, lblSpreadCloseInterval.Text, Resources.SpreadCloseIntervalHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(txtSpreadCloseInterval, lblSpreadCloseInterval);
            help.SetHelpText(nudBuyMissLegQty, lblBuyMissLegQty.Text, Resources.MissLegQty12, OnlineHelpTexts.Optional);
            help.SetRelatedControl(nudBuyMissLegQty, lblBuyMissLegQty);
            help.SetHelpText(nudSellMissLegQty, lblSellMissLegQty.Text, Resources.MissLegQty12, OnlineHelpTexts.Optional);
            help.SetRelatedControl(nudSellMissLegQty, lblSellMissLegQty);
            help.SetHelpText(nudBuyTol, lblBuyTol.Text, Resources.MaxMissLegPxHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(nudBuyTol, lblBuyTol);
            help.SetHelpText(nudSellTol, lblSellTol.Text, Resources.MaxMissLegPxHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(nudSellTol, lblSellTol);

            help.SetHelpText(txtMinQty, lblMinQty.Text, Resources.SellMinQtyHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(txtMinQty, lblMinQty);
            help.SetHelpText(nudBuyPriceLimit, lblBuyPriceLimit.Text, Resources.PriceLimitHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(nudBuyPriceLimit, lblBuyPriceLimit);
            help.SetHelpText(nudSellPriceLimit, lblSellPriceLimit.Text, Resources.PriceLimitHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(nudSellPriceLimit, lblSellPriceLimit);
            help.SetHelpText(lblJumpLimQtyTradesBuy, OnlineHelpTexts.JumpLimQtyTrades);
            help.SetHelpText(lblJumpLimQtyTradesSell, OnlineHelpTexts.JumpLimQtyTrades);
            // The stop coefficient entries are set by a separate method so they can be rebuilt on
            // their own.
            UpdateOnlineHelpOnMethod();
            help.SetHelpText(txtCash, lblCash.Text, Resources.GainLossHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(txtCash, lblCash);
            help.SetHelpText(txtBuyRate, OnlineHelpTexts.Rate);
            help.SetRelatedControl(txtBuyRate, lblBuyRate);
            help.SetHelpText(txtSellRate, OnlineHelpTexts.Rate);
            help.SetRelatedControl(txtSellRate, lblSellRate);
            help.SetHelpText(txtMaxReplacement, OnlineHelpTexts.MaxReplacement);
            help.SetRelatedControl(txtMaxReplacement, lblMaxReplacement);
            help.SetHelpText(txtBuyFinancial, OnlineHelpTexts.FinancialLim);
            help.SetRelatedControl(txtBuyFinancial, lblBuyFinancial);
            help.SetRelatedControl(txtBuyFinancial, txtSellFinancial);
            help.SetRelatedControl(txtBuyFinancial, lblSellFinancial);
            help.SetHelpText(nudBuyMaxVolumeParticipation, OnlineHelpTexts.MaxVolumeParticipation);
            help.SetHelpText(nudSellMaxVolumeParticipation, OnlineHelpTexts.MaxVolumeParticipation);
            help.SetHelpText(chkInvert, chkInvert.Text, Resources.InvertHelp, null);
            help.SetHelpText(chkProclaim, chkProclaim.Text, Resources.ProclaimHelp, null);
            help.SetHelpText(dtpStartTime, Resources.StartTimeTitle, Resources.StartTimeHelp, OnlineHelpTexts.Mandatory);
            help.SetRelatedControl(dtpStartTime, lblStartTime);
            help.SetHelpText(dtpEndTime, Resources.EndTimeTitle, Resources.EndTimeHelp, OnlineHelpTexts.Mandatory);
            // End time is tied to the end time check box rather than to a label.
            help.SetRelatedControl(dtpEndTime, this.chkEndTime);
            help.SetHelpText(this.chkUseExecutionStartTime, OnlineHelpTexts.UseExecutionStartTime);
            // Strips the "&" mnemonic marker from the check box caption so it does not show in the
            // help title.
            help.SetHelpText(this.chkSpreadTwapEffect, Resources.SpreadTwapEffect.Replace("&", ""), Resources.SpreadTwapEffectHelp, null);
            help.SetHelpText(this.dtpEndDate, OnlineHelpTexts.EndDate);
            help.SetRelatedControl(this.dtpEndDate, this.chkEndDate);
            help.SetHelpText(this.chkCompensateCoef, OnlineHelpTexts.CompensateCoef);
            help.SetHelpText(this.chkExecOnlyOnPrice, OnlineHelpTexts.ExecOnlyOnPrice);
            help.SetHelpText(this.chkUseLargerLotMargin, OnlineHelpTexts.UseLargerLotMargin);
            help.SetHelpText(this.chkFollowProclaim, OnlineHelpTexts.FollowProclaim);
            help.SetHelpText(this.chkNotCancelProclaimOffer, OnlineHelpTexts.NotCancelProclaimOffer);
            help.SetHelpText(this.chkProclaimExtraOrder, OnlineHelpTexts.ProclaimExtraOrder);
            help.SetHelpText(this.chkKeepExtraOrder, OnlineHelpTexts.KeepExtraOrder);
            help.SetHelpText(this.chkOnlyTopOffer, OnlineHelpTexts.OnlyTopOffer);
            help.SetHelpText(this.chkMaintainPrice, OnlineHelpTexts.MaintainPriceSpread);
            help.SetHelpText(chkIgnoreTunnel, OnlineHelpTexts.IgnoreTunnel);
            help.SetHelpText(chkRespectBookDepth, Resources.RespectBookDepthTitle, Resources.RespectBookDepthHelp, OnlineHelpTexts.Optional);
            help.SetHelpText(chkAddDirects, chkAddDirects.Text, Resources.AddDirects2LegsHelp, OnlineHelpTexts.Optional);
        }

        /// <summary>
        /// Sets help for the two stop coefficient boxes, where each text is formatted with the
        /// other box's current label text. The texts are captured at call time, so the method has
        /// to be called again after those labels change for the help to stay current.
        /// </summary>
        private void UpdateOnlineHelpOnMethod() {
            UcOnlineHelp help = ParentFrmOrder.OnlineHelp;
            help.SetHelpText(txtStopCoefTrigger, lblStopCoefTrigger.Text, string.Format(Resources.TriggerCoefHelp, lblStopCoefSend.Text), OnlineHelpTexts.Optional);
            help.SetRelatedControl(txtStopCoefTrigger, lblStopCoefTrigger);
            help.SetHelpText(txtStopCoefSend, lblStopCoefSend.Text, string.Format(Resources.LossCoefHelp, lblStopCoefTrigger.Text), OnlineHelpTexts.Optional);
            help.SetRelatedControl(txtStopCoefSend, lblStopCoefSend);
        }
    }
}
