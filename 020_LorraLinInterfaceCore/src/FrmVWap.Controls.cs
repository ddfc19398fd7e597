/*
 * Drives the control logic of the VWAP order form: it reacts to symbol, side, strategy and field
 * changes by working out which panels, labels and inputs are shown or enabled. Most update methods
 * read the current Strategy and the server protocol level (ProtocolVersion, ProtocolFeatures or
 * the robot client's version) and show a feature only when both the strategy and the protocol
 * level allow it. A symbol change runs through OnSymbolChanged, which rebuilds the symbol list
 * used for strategy-value requests and then calls the per-area updaters, most of which look up
 * StockInfo from DataManager. ParentFrmOrder supplies the strategy, side, online help and the map
 * of externally disabled controls; OnSymbolChanged and UpdateHedgeSymbol read it without a null
 * check, so they expect it to be set. Static helpers map a strategy to a hedge flag or to
 * validation messages for other code to use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Management.Instrumentation;

using System.Windows.Forms;

using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;

using IxnoZa.Structures;

using LorraLin.Common;
using Telerik.WinControls;
using LorraLin.Logging;
using Features = EFMsgs.Version.Features;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Classe que representa a tela de ordem VWAP.
    /// </summary>
    internal partial class FrmVWap : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Refreshes the "about strategy" link label and its online-help text from the parent
        /// form's strategy. With no parent the strategy stays None, so the label gets the generic
        /// text and no help text is registered.
        /// </summary>
        private void UpdateStrategyHelp()
        {
            var strategy = UiStrategy.None;
            if (ParentFrmOrder != null)
            {
                strategy = ParentFrmOrder.Strategy;
            }

            if (strategy != UiStrategy.None)
            {
                lblAboutStrategy.Text = string.Format(Properties.Resources.About_Strategy, Utils.GetStrategyName(strategy));
            }
            else
            {
                lblAboutStrategy.Text = Properties.Resources.AboutTheStrategy;
            }

            // Stays null for any strategy not listed in the switch, such as TwapBestOffer or
            // Shortfall, and that null is still passed to SetHelpText below.
            UcOnlineHelp.HelpText helpText = null;

            switch (strategy)
            {
                case UiStrategy.Vwap:
                case UiStrategy.Vwap2:
                case UiStrategy.VwapDynamic:
                    helpText = OnlineHelpTexts.StrategyVwap;
                    break;
                case UiStrategy.Twap:
                case UiStrategy.Twap2:
                    helpText = OnlineHelpTexts.StrategyTwap;
                    break;
                case UiStrategy.BestOffer:
                    helpText = OnlineHelpTexts.StrategyBestOffer;
                    break;
                case UiStrategy.BestOfferSniper:
                    helpText = OnlineHelpTexts.StrategyBestOfferSniper;
                    break;
                case UiStrategy.Sniper:
                    helpText = OnlineHelpTexts.StrategySniper;
                    break;
                case UiStrategy.Iceberg:
                    helpText = OnlineHelpTexts.StrategyIceberg;
                    break;
                case UiStrategy.VolumePartic:
                    helpText = OnlineHelpTexts.StrategyVolParticipation;
                    break;
                case UiStrategy.ParticipateOption:
                    helpText = OnlineHelpTexts.StrategyVolParticipationOption;
                    break;
                case UiStrategy.OnSchedule:
                    helpText = OnlineHelpTexts.StrategyOnSchedule;
                    break;
                case UiStrategy.DirectOrder:
                    helpText = OnlineHelpTexts.StrategyDirectOrder;
                    break;
                case UiStrategy.MarketOnClose:
                    helpText = OnlineHelpTexts.StrategyMarketOnClose;
                    break;
                case UiStrategy.MarketOnReserved:
                    helpText = OnlineHelpTexts.StrategyMarketOnReserved;
                    break;
                case UiStrategy.MarketOnOpen:
                    helpText = OnlineHelpTexts.StrategyMarketOnOpen;
                    break;
            }

            // The help text is registered through the parent's OnlineHelp component, so this step
            // is skipped without a parent even though the label text above was already set.
            if (ParentFrmOrder != null)
            {
                var otd = ParentFrmOrder.OnlineHelp;
                otd.SetHelpText(lblAboutStrategy, helpText);
                otd.SetRelatedControl(lblAboutStrategy, picAboutStrategy);
            }
        }

        /// <summary>
        /// Runs once the symbol text is settled: when typing with the dropdown closed, or when the
        /// dropdown closes. ParentFrmOrder must be set, because UpdateTitle is called on it without
        /// a check.
        /// </summary>
        private void OnSymbolChanged()
        {
            ParentFrmOrder.UpdateTitle();

            // The list is rebuilt only while the symbol combo is editable. When it is disabled,
            // _symbols keeps its earlier contents, and those are still passed to SetSymbols below.
            // The hedge symbol is added as the second entry only when its combo is visible and not
            // empty.
            if (cmbSymbol.Enabled)
            {
                _symbols.Clear();
                _symbols.Add(cmbSymbol.Text);
                if (Utils.IsVisible(cmbHedgeSymbol) && !string.IsNullOrEmpty(cmbHedgeSymbol.Text))
                {
                    _symbols.Add(cmbHedgeSymbol.Text);
                }
            }

            var symb = cmbSymbol.Text.Trim();
            var info = DataManager.GetInfo(symb);
            // For an unknown symbol, info is null, so the mini-symbol, strategy-value, tolerance
            // and hedge updates are skipped. The updaters after this block still run, and
            // UpdateRFQFieldsVisibility receives the null.
            if (info != null)
            {
                UpdateMinSymbol();
                var strVal = im.Get<IStrategyValueRequest>();
                // Strategy values are requested again only when SetSymbols reports that the set
                // changed. Confirming the same symbol a second time therefore does not send
                // another request.
                var hasChanged = strVal.SetSymbols(_symbols);
                if (hasChanged)
                {
                    strVal.RequestStrategyValues();
                }

                UpdateDifTolBestOffer(info);
                UpdateHedgeSymbol(info);
            }

            UpdateFinancialLimTitle();
            UpdatePriceLimitFeedback();
            UpdateIntervalInfo();
            UpdateUseFraction();
            UpdateRFQFieldsVisibility(info);

            // The price range control gets the raw combo text, while the DataManager lookups above
            // use the trimmed text.
            ucPriceRange.Symbol = cmbSymbol.Text;
            // Calls the validation handler directly with null sender and arguments, so the
            // price-limit type is checked again for the new symbol.
            cmbPriceLimitType_Validating(null, null);
        }

        /// <summary>
        /// While the dropdown is open, the text changes as the user browses the items, so
        /// OnSymbolChanged waits for DropDownClosed. Validation and the work-days/VWAP-period
        /// controls are updated on every change regardless.
        /// </summary>
        private void cmbSymbol_TextChanged(object sender, EventArgs e)
        {
            if (!cmbSymbol.DroppedDown)
            {
                OnSymbolChanged();
            }

            cmbPriceLimitType_Validating(null, null);
            UpdateWorkDaysRateAndVwapPeriodControls();
        }

        private void cmbSymbol_DropDownClosed(object sender, EventArgs e)
        {
            OnSymbolChanged();
        }

        /// <summary>
        /// Builds the financial-limit label from the symbol's currency. It shows the plain CashQty
        /// text when the currency is empty, unknown or "BRL"; otherwise it appends the currency, so
        /// "USD" gives "&lt;CashQty&gt; (USD)".
        /// </summary>
        private void UpdateFinancialLimTitle()
        {
            string currency = null;

            var symbol = cmbSymbol.Text.Trim();
            var info = DataManager.GetInfo(symbol);
            if (info != null)
            {
                currency = info.Currency;
            }

            if (string.IsNullOrEmpty(currency) || currency == "BRL")
            {
                lblFinancialLim.Text = Properties.Resources.CashQty;
            }
            else
            {
                lblFinancialLim.Text = Properties.Resources.CashQty + " (" + currency + ")";
            }
            // Tells the error validator that the label text changed, so its messages for
            // txtFinancialLim use the new title.
            _errorValidator.UpdateControlLabelText(txtFinancialLim, lblFinancialLim);
           
        }

        /// <summary>
        /// Sets the best-offer tolerance spinner to one price tick: the value, unless the user has
        /// edited it, plus the step and the decimal places. For example, MinPriceIncrement 0.01
        /// with TickSizeDenominator 2 gives value 0.01, step 0.01 and two decimals. Info must not
        /// be null.
        /// </summary>
        private void UpdateDifTolBestOffer(StockInfo info)
        {
            decimal minIncrement = (decimal)(info.MinPriceIncrement);
            // The flag is saved first and written back at the end, so the writes to Value,
            // Increment and DecimalPlaces made here leave the user-edited state as it was.
            bool prevChangedByUser = nudDifferenceTolBestOffer.ChangedByUser;
            if (!nudDifferenceTolBestOffer.ChangedByUser)
            {
                nudDifferenceTolBestOffer.Value = minIncrement;
            }
            nudDifferenceTolBestOffer.Increment = minIncrement;
            nudDifferenceTolBestOffer.DecimalPlaces = info.TickSizeDenominator;
            nudDifferenceTolBestOffer.ChangedByUser = prevChangedByUser;
        }

        private void cmbSymbol_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void FrmVWap_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        private void chkIsOption_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void UpdateSymbols()
        {
        }

        /// <summary>
        /// Atualiza o estado e visibilidade do LinkLabel referente aos jump lim prices.
        /// </summary>
        private void UpdateJumpLimPrices()
        {
            // Reads the version from ClientManager.RobotClient instead of the form's
            // ProtocolVersion property. The panel is enabled only from Version61, and never for
            // OnSchedule or MarketOnOpen.
            int version = ClientManager.RobotClient.ProtocolVersion;
            flpJumpLimPrices.Enabled = version >= (int)Features.Version61 &&
                Strategy != UiStrategy.OnSchedule && Strategy != UiStrategy.MarketOnOpen;

            lblJumpLimPrices.Text = Properties.Resources.JumpLimPrices;
            // With a price limit typed, the panel uses the normal text colour and the plain title.
            // With the field blank, the panel is greyed and the title adds the price-limit label
            // text in parentheses.
            if ((txtPriceLimit.Text.Trim().Length) != 0)
            {
                flpJumpLimPrices.ForeColor = SystemColors.ControlText;
            }
            else
            {
                flpJumpLimPrices.ForeColor = Color.DarkGray;
                lblJumpLimPrices.Text = string.Format(" {0} ({1})", Properties.Resources.JumpLimPrices,
                    lblPriceLimit.Text);
            }

            // Visibility depends only on whether either volume-participation text box is enabled,
            // separately from the enabled state set above.
            flpJumpLimPrices.Visible = txtMinVolumePartic.Enabled || txtMaxVolumePartic.Enabled;
        }

        /// <summary>
        /// Shows the checkbox only for BestOffer and BestOfferSniper, and enables it only from
        /// Version64 with a price limit that is not blank after trimming.
        /// </summary>
        private void UpdateProclaimOnlyBestOffer()
        {
            var strategy = Strategy;
            var bo = (strategy == UiStrategy.BestOffer || strategy == UiStrategy.BestOfferSniper);
            chkProclaimOnlyBestOffer.Visible = bo;
            chkProclaimOnlyBestOffer.Enabled = ProtocolVersion >= (int)Features.Version64 &&
                (txtPriceLimit.Text.Trim().Length != 0);//Por um motivo estranho é necessário o trim para funcionar. A propriedade txtPriceLimit.text.length reportava um ultimo caracter a mais.
        }

        private void cmbPriceLimitType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Caches the selected type before the calls below, so validation, feedback and
            // estimates all see the new value. The cast expects every combo item to be a
            // DataItem<PriceLimitTypeEnum>.
            _priceLimitType = ((DataItem<PriceLimitTypeEnum>)(cmbPriceLimitType.SelectedItem)).Value;
            txtPriceLimit_Validating(null, null);
            UpdatePriceLimitFeedback();
            UpdateEstimatedQtyAndVolume();
        }

        private void cmbSymbol_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cmbSymbolType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateWorkDaysRateAndVwapPeriodControls();
        }

        /// <summary>
        /// Rate and work-days inputs are shown and enabled together, only for ParticipateOption.
        /// The VWAP period is shown for VwapDynamic but enabled only from Version66.
        /// </summary>
        private void UpdateWorkDaysRateAndVwapPeriodControls()
        { 
            bool active = Strategy == UiStrategy.ParticipateOption;
            var isVwapDynamic = Strategy == UiStrategy.VwapDynamic;

            RateEnabled = active;
            WorkDaysEnabled = active;

            RateVisible = active;
            WorkDaysVisible = active;

            // The calculator argument is null when the symbol is unknown or has no underlying
            // symbol; see GetOptionsCalculator.
            _utils.UpdateAutoWorkDays(cmbSymbol, chkAutoWorkDays, lblWorkDays, nudWorkDays, active, GetOptionsCalculator(cmbSymbol.Text));

            VwapPeriodEnabled = isVwapDynamic && ProtocolVersion >= Convert.ToInt32(Features.Version66);
            VwapPeriodVisible = isVwapDynamic;
        }

        /// <summary>
        /// Builds a calculator for the option symbol, stamped with the current time from
        /// ITimeSource. It returns null instead when the symbol has no StockInfo or no
        /// UnderlyingSymbol, so callers get a calculator only for symbols with an underlying. The
        /// calculator and the time lookup are created before that check.
        /// </summary>
        private OptionsCalculator GetOptionsCalculator(string optionSymbol)
        {
            var optCalc = new OptionsCalculator {OptionSymbol = optionSymbol};
            optCalc.CurrentDateTime = im.Get<ITimeSource>().GetCurrentDateTime();
            var info = DataManager.GetInfo(optionSymbol);
            if (info == null || info.UnderlyingSymbol == null)
            {
                return null;
            }
            return optCalc;
        }

        private void chkAutoWorkDays_CheckedChanged(object sender, EventArgs e)
        {
            UpdateWorkDaysRateAndVwapPeriodControls();
        }

        private void btnCalendar_Click(object sender, EventArgs e)
        {
            // Passes the auto-work-days checkbox and the work-days spinner to the shared utility
            // along with the symbol text.
            _utils.ShowCalendar(cmbSymbol.Text, chkAutoWorkDays, nudWorkDays);
        }

        /// <summary>
        /// Click fires on user interaction but not on programmatic writes to Checked, so this flag
        /// records only choices the user made.
        /// </summary>
        private void chkUseFraction_Click(object sender, EventArgs e)
        {
            _fractionByUser = true;
        }

        /// <summary>
        /// The proclaim checkbox drives the max-replacement fields, the partial-quantity fields,
        /// the change interval, and then the dependent validation and visibility updates.
        /// </summary>
        private void chkProclaim_CheckedChanged(object sender, EventArgs e)
        {
            var chk = chkProclaim.Checked;
            lblMaxReplacement.Enabled = chk;
            txtMaxReplacement.Enabled = chk;

            var strategy = UiStrategy.None;
            if (ParentFrmOrder != null)
            {
                strategy = this.ParentFrmOrder.Strategy;
            }
            // Partial quantity follows the checkbox for BestOffer, Sniper, TwapBestOffer, Iceberg
            // and BestOfferSniper, and stays hidden for other strategies. SniperCrossOTD is the
            // exception: from Version76 it is shown whether or not the checkbox is checked.
            bool visible = false;
            switch (strategy)
            {
                case UiStrategy.BestOffer:
                case UiStrategy.Sniper:
                case UiStrategy.TwapBestOffer:
                case UiStrategy.Iceberg:
                case UiStrategy.BestOfferSniper:
                    visible = chk;
                    break;
            }
            if (ProtocolVersion >= (int)Features.Version76 && strategy == UiStrategy.SniperCrossOTD)
            {
                visible = true;
            }
            lblPartialQty.Visible = visible;
            lblPartialQty.Enabled = visible;
            nudPartialQty.Visible = visible;
            nudPartialQty.Enabled = visible;
            flpPartialQty.Visible = visible;

            // Change interval follows the checkbox by default. Twap always enables it. BestOffer,
            // BestOfferSniper and MarketOnReservedParticipate always disable it, and
            // MarketOnReservedParticipate also disables the proclaim checkbox itself.
            bool enabled = chk;
            if (ParentFrmOrder != null)
            {
                switch (this.ParentFrmOrder.Strategy)
                {
                    case UiStrategy.Twap:
                        enabled = true;
                        break;
                    case UiStrategy.BestOffer:
                    case UiStrategy.BestOfferSniper:
                    case UiStrategy.MarketOnReservedParticipate:
                        enabled = false;
                        if (ParentFrmOrder.Strategy == UiStrategy.MarketOnReservedParticipate)
                        {
                            chkProclaim.Enabled = false;
                        }
                        break;
                }
            }

            lblChangeInterval.Enabled = enabled;
            txtChangeInterval.Enabled = enabled;

            // Runs after the enabled states above are set, so the checks and visibility updates
            // that follow see the new values.
            ValidateMinVolParicAndProclaim();
            
            UpdateWouldFieldsVisibility();

            UpdateJumpQtyVisibility();
        }

        /// <summary>
        /// Sets the enabled state of jump quantity: Sniper always on, Iceberg always off, and all
        /// other strategies follow the proclaim checkbox. It does nothing without a parent, or when
        /// the parent lists "JumpQty0" in DisabledControls, so a control disabled from outside is
        /// never re-enabled here.
        /// </summary>
        private void UpdateJumpQtyVisibility()
        {
            if (ParentFrmOrder == null) { return; }
            if (ParentFrmOrder.DisabledControls.ContainsKey("JumpQty0")) { return; }

            switch (Strategy)
            {
                case UiStrategy.Sniper:
                    lblJumpQty.Enabled = true;
                    nudJumpQty.Enabled = true;
                    break;
                case UiStrategy.Iceberg:
                    lblJumpQty.Enabled = false;
                    nudJumpQty.Enabled = false;
                    break;
                default:
                    lblJumpQty.Enabled = chkProclaim.Checked;
                    nudJumpQty.Enabled = chkProclaim.Checked;
                    break;
            }
        }

        /// <summary>
        /// Atualiza volumes estimados e feedbacks que precisam de dados adicionais.
        /// </summary>
        private void OnStrategyValuesUpdated()
        {
            UpdateEstimatedQtyAndVolume();
            UpdatePriceLimitFeedback();
        }

        /// <summary>
        /// Clears the interval info label. It is called from the change-interval, start-time and
        /// end-time handlers and from the symbol-change path.
        /// </summary>
        private void UpdateIntervalInfo()
        {
            var strategy = Strategy;
            lblIntervalInfo.Text = "";
        }

        /// <summary>
        /// Any side other than Sell counts as aggressive-up for the price range. The hedge title
        /// and the iceberg increment labels depend on the side, so both are refreshed.
        /// </summary>
        private void OrderSideChanged()
        {
            if (ParentFrmOrder != null)
            {
                OrderSide side = ParentFrmOrder.Side;
                ucPriceRange.AgressiveIsUp = side != OrderSide.Sell;
                UpdateHedgeSymbol();
                UpdateIncrementFieldsOnIceberg();
            }
        }

        /// <summary>
        /// Needs a non-null info and parent. Visibility uses the same strategy and Version93 rule
        /// as HasHedge. The title shows the abbreviation of the side returned by Utils.Inv for the
        /// order side.
        /// </summary>
        private void UpdateHedgeSymbol(StockInfo info)
        {
            OrderSide side = ParentFrmOrder.Side;

            int version = ProtocolVersion;
            


            var strategy = Strategy;
            bool visible = (strategy == UiStrategy.Vwap || strategy == UiStrategy.Twap || strategy == UiStrategy.VwapDynamic ||
                strategy == UiStrategy.VolumePartic || strategy == UiStrategy.ParticipateOption ||strategy == UiStrategy.TwapBestOffer)
                && (version >= (int)Features.Version93);

            string title = Properties.Resources.HedgeSymbolTitle + " (" + Utils.GetSideAbreviation(Utils.Inv(side)) + ")";
            bool enabled = true;
            // A "DOL" currency hides the hedge controls and adds that tag to the title.
            if (!String.IsNullOrEmpty(info.Currency) && info.Currency == "DOL")
            {
                visible = false;
                title += " (DOL)";
            }
            // For basket imports the hedge controls are left as they are; otherwise the combo is
            // enabled, and visibility and title are applied.
            if (!ParentFrmOrder.IsBasketImport)
            {
                cmbHedgeSymbol.Enabled = enabled;
                lblHedgeSymbol.Visible = visible;
                flpHedgeSymbol.Visible = visible;
                cmbHedgeSymbol.Visible = visible;

                lblHedgeSymbol.Text = title;
            }
        }

        /// <summary>
        /// Static form of the hedge rule, so it can be checked without an open form. For example,
        /// Twap on a version below Version93 returns false, and Iceberg returns false on any
        /// version.
        /// </summary>
        public static bool HasHedge(UiStrategy strategy, int version)
        {
            return (strategy == UiStrategy.Vwap || strategy == UiStrategy.Twap || strategy == UiStrategy.VwapDynamic ||
             strategy == UiStrategy.VolumePartic || strategy == UiStrategy.ParticipateOption || strategy == UiStrategy.TwapBestOffer)
             && (version >= (int)Features.Version93);
        }

        /// <summary>
        /// Overload for callers without StockInfo at hand, such as OrderSideChanged. It looks up
        /// the trimmed symbol text through GetInfoOrDefault.
        /// </summary>
        private void UpdateHedgeSymbol()
        {
            UpdateHedgeSymbol(DataManager.GetInfoOrDefault(cmbSymbol.Text.Trim()));
        }

        /// <summary>
        /// The ignore-tunnel panel is shown only for SniperCrossOTD with ProtocolFeatures at 107 or
        /// above.
        /// </summary>
        private void UpdateIgnoreTunnelVisibility()
        {
            bool visible = false;
            switch (Strategy)
            {
                case UiStrategy.SniperCrossOTD:
                    visible = (int)ProtocolFeatures >= 107;
                    break;
                default:
                    visible = false;
                    break;
            }
            flpIgnoreTunnel.Visible = visible;
        }

        private void UpdateVolParticControls()
        {
            // Active when either volume-participation box has non-blank text. The listed
            // strategies (including None) and quick-order editing force it on regardless.
            bool active = txtMinVolumePartic.Text.Trim().Length > 0 ||
                          txtMaxVolumePartic.Text.Trim().Length > 0;
            switch (Strategy)
            {
                case UiStrategy.None:
                case UiStrategy.VolumePartic:
                case UiStrategy.ParticipateOption:
                case UiStrategy.Shortfall:
                case UiStrategy.MarketOnReservedParticipate:
                    active = true;
                    break;
            }
            if ((ParentFrmOrder != null) && ParentFrmOrder.IsEditingQuickOrder)
            {
                active = true;
            }
            // Each group has its own version gate: jump-lim-qty-trades and add-same-buy-sell need
            // Version67, and participate-own-volume needs Version71. On older versions they stay
            // hidden even when active. Add-direct has no version gate.
            if (ProtocolVersion >= (int)Features.Version67)
            {
                lblJumpLimQtyTrades.Visible = active;
                txtJumpLimQtyTrades.Visible = active;
                flpJumpLimQtyTrades.Visible = active;
                flpAddSameBuySellPs.Visible = active;
            }
            else
            {
                lblJumpLimQtyTrades.Visible = false;
                txtJumpLimQtyTrades.Visible = false;
                flpJumpLimQtyTrades.Visible = false;
                flpAddSameBuySellPs.Visible = false;
            }
            if (ProtocolVersion >= (int)Features.Version71)
            {
                chkParticipateOwnVolume.Visible = active;
            }
            else
            {
                chkParticipateOwnVolume.Visible = false;
            }
            chkAddDirect.Visible = active;

            ValidateMinVolParicAndProclaim();
        }

        /// <summary>
        /// Average price limit is shown for six strategies, only when ProtocolFeatures is 106 or
        /// above.
        /// </summary>
        private void UpdateAvgPriceLimitVisibility()
        {
            bool visible = false;
            switch (Strategy)
            {
                case UiStrategy.Vwap:
                case UiStrategy.Twap:
                case UiStrategy.VolumePartic:
                case UiStrategy.Sniper:
                case UiStrategy.TwapBestOffer:
                case UiStrategy.Iceberg:
                    visible = (int)ProtocolFeatures >= 106;
                    break;
            }
            flpAvgPriceLimit.Visible = visible;
        }

        /// <summary>
        /// RFQ fields are shown for DirectOrder, Iceberg and OnSchedule, only with known info,
        /// ProtocolFeatures at 107 or above, and market segment Fundos. A null info keeps them
        /// hidden.
        /// </summary>
        private void UpdateRFQFieldsVisibility(StockInfo info)
        {
            bool visible = false;
            switch (Strategy)
            {
                case UiStrategy.DirectOrder:
                case UiStrategy.Iceberg:
                case UiStrategy.OnSchedule:
                    if (info != null)
                    {
                        visible = ((int)ProtocolFeatures >= 107) && info.MarketSegment == MarketSegmentEF.Fundos;
                    }
                    break;
            }
            flpQuoteDuration.Visible = visible;
            flpQuoteID.Visible = visible;
            chkShowPrice.Visible = visible;
            chkShowQty.Visible = visible;
            chkShowSide.Visible = visible;
        }

        /// <summary>
        /// Only-good-for controls are shown for MarketOnClose, MarketOnReserved and
        /// MarketOnReservedParticipate from Version93.
        /// </summary>
        private void UpdateOnlyGoodForControls()
        {
            bool visible = false;
            switch (Strategy)
            {
                case UiStrategy.MarketOnClose:
                case UiStrategy.MarketOnReserved:
                case UiStrategy.MarketOnReservedParticipate:
                    var version = ProtocolVersion;
                    visible = (version >= (int)Features.Version93);
                    break;
            }
            lblOnlyGoodFor.Visible = visible;
            cmbOnlyGoodFor.Visible = visible;
            flpOnlyGoodFor.Visible = visible;
        }

        /// <summary>
        /// Decides whether the best-offer tolerance and the iceberg increment fields are shown, and
        /// sets the iceberg labels for the side. Best-offer strategies need version 73. Iceberg
        /// needs ProtocolFeatures 105: a buy gets the increment and maximum labels, a sell gets the
        /// decrement and minimum labels, and any other side keeps the earlier label text.
        /// </summary>
        private void UpdateIncrementFieldsOnIceberg()
        {
            var strategy = Strategy;
            var visibleDiffTolBo = false;
            var visibleDifferenceTolIceberg = false;
            var visiblepriceLimit2Iceberg = false;
            switch (strategy)
            {
                case UiStrategy.BestOffer:
                case UiStrategy.TwapBestOffer:
                case UiStrategy.BestOfferSniper:
                    // Compared with a plain number, not with a Features member as
                    // elsewhere.
                    if (ProtocolVersion >= 73)
                    {
                        visibleDiffTolBo = true;
                    }
                    break;
                case UiStrategy.Iceberg:
                    if ((int)ProtocolFeatures >= 105)
                    {
                        visibleDifferenceTolIceberg = true;
                        if (OrderSide == OrderSide.Buy)
                        {
                            lblDifferenceTolIceberg.Text = Properties.Resources.AutoIncrementPrice;
                        }
                        else if (OrderSide == OrderSide.Sell)
                        {
                            lblDifferenceTolIceberg.Text = Properties.Resources.AutoDecrementPrice;
                        }
                    }
                    
                    if ((int)ProtocolFeatures >= 105)
                    {
                        visiblepriceLimit2Iceberg = true;
                        if (OrderSide == OrderSide.Buy)
                        {
                            lblPriceLimit2Iceberg.Text = Properties.Resources.MaximumPriceIncrement;
                        }
                        else if (OrderSide == OrderSide.Sell)
                        {
                            lblPriceLimit2Iceberg.Text = Properties.Resources.MinimumPriceIncrement;
                        }
                    }
                    // txtDifferenceTolIceberg.Visible is read here before the visibility
                    // assignments below, so it reflects the state left by the previous call. When
                    // the condition holds, the price-limit and change-interval labels are renamed
                    // for the increment mode.
                    if (txtDifferenceTolIceberg.Text.Length != 0 && txtDifferenceTolIceberg.Visible)
                    {
                        lblPriceLimit.Text = Properties.Resources.InitialPriceInc;
                        lblChangeInterval.Text = Properties.Resources.IncrementInterval;
                    }
                    break;
            }

            lblPriceLimit2Iceberg.Visible = visiblepriceLimit2Iceberg;
            txtPriceLimit2Iceberg.Visible = visiblepriceLimit2Iceberg;
            flpPriceLimit2Iceberg.Visible = visiblepriceLimit2Iceberg;
            
            lblDifferenceTolBestOffer.Visible = visibleDiffTolBo;
            nudDifferenceTolBestOffer.Visible = visibleDiffTolBo;
            flpDiffTolBestOffer.Visible = visibleDiffTolBo;

            flpDifferenceTolIceberg.Visible = visibleDifferenceTolIceberg;
            lblDifferenceTolIceberg.Visible = visibleDifferenceTolIceberg;
            txtDifferenceTolIceberg.Visible = visibleDifferenceTolIceberg;

        }

        /// <summary>
        /// Sets up the mini-symbol selector for Vwap, Twap, Sniper, TwapBestOffer and Iceberg when
        /// ProtocolFeatures is 105 or above and the symbol is known. It looks up equivalent
        /// contracts in DataManager.MiniContracts using the trimmed symbol.
        /// </summary>
        private void UpdateMinSymbol()
        {
            UiStrategy strategy = Strategy;
            var visible = false;
            var symb = cmbSymbol.Text.Trim();
            var info = DataManager.GetInfo(symb);
            switch (strategy)
            {
                case UiStrategy.Vwap:
                case UiStrategy.Twap:
                case UiStrategy.Sniper:
                case UiStrategy.TwapBestOffer:
                case UiStrategy.Iceberg:
                    if ((int)ProtocolFeatures >= 105 && info != null)
                    {
                        var minis = DataManager.MiniContracts;
                        List<string> equivalentSymbols;
                        if (minis.TryGetValue(symb, out equivalentSymbols))
                        {
                            equivalentSymbols.Sort();
                            // With several equivalents, the first after sorting becomes the
                            // default label and the rest go into the context menu, each item's Tag
                            // holding its symbol. For example, [C, A, B] gives label A and menu
                            // items B and C. With one equivalent, the menu button is hidden and
                            // the label is set only if that entry is not empty.
                            if (equivalentSymbols.Count > 1)
                            {
                                btnMiniSymbol.Visible = true;
                                lblOperate.Text = Properties.Resources.OperateX0;
                                lblMiniSymbol.Text = equivalentSymbols[0];
                                pnlMiniSymbol.Visible = true;
                                ctxMiniSymbol.Items.Clear();
                                for (int i = 1; i < equivalentSymbols.Count; i++)
                                {
                                    var sym = equivalentSymbols[i].ToString();
                                    var item = new ToolStripMenuItem();
                                    item.Tag = sym;
                                    // The item text is the OperateX0 resource followed directly by
                                    // the symbol.
                                    item.Text = string.Format(Properties.Resources.OperateX0 + equivalentSymbols[i]);
                                    item.Click += OnMiniSymbolItemClick;
                                    ctxMiniSymbol.Items.Add(item);
                                }
                            }
                            else
                            {
                                btnMiniSymbol.Visible = false;
                                if (!String.IsNullOrEmpty(equivalentSymbols[0]))
                                {
                                    lblOperate.Text = Properties.Resources.OperateX0;
                                    lblMiniSymbol.Text = equivalentSymbols[0];
                                    pnlMiniSymbol.Visible = true;
                                }
                            }
                            // Set whenever the symbol has an entry in the map. The two assignments
                            // after the switch then override pnlMiniSymbol.Visible, so the panel
                            // is hidden for other strategies or for symbols without an entry.
                            visible = true;
                        }
                    }
                    break;
                default:
                    visible = false;
                    break;
            }
            chkMiniSymbol.Visible = visible;
            pnlMiniSymbol.Visible = visible;
           
        }

        /// <summary>
        /// Copies the chosen menu item's Tag symbol into the mini-symbol label; an empty Tag leaves
        /// the label unchanged.
        /// </summary>
        private void OnMiniSymbolItemClick(object sender, EventArgs e)
        {
            var item = ((ToolStripMenuItem) sender);
            var symbol = (string) item.Tag;
            if (!string.IsNullOrEmpty(symbol))
            {
                lblOperate.Text = Properties.Resources.OperateX0;
                lblMiniSymbol.Text = symbol;
                pnlMiniSymbol.Visible = true;
            }
        }

        private void btnMiniSymbol_Click(object sender, EventArgs e)
        {
            // Opens the menu just below the button by using the button height as the vertical
            // offset.
            ctxMiniSymbol.Show(btnMiniSymbol, 0, btnMiniSymbol.Height);
        }

        /// <summary>
        /// The max time span controls are shown for Vwap, Twap, VwapDynamic, Twap2 and
        /// TwapBestOffer from Version101.
        /// </summary>
        private void UpdateMaxTimeSpan()
        {
            var strategy = Strategy;
            int version = ProtocolVersion;
            var visible = (strategy == UiStrategy.Vwap ||
                strategy == UiStrategy.Twap ||
                strategy == UiStrategy.VwapDynamic ||
                strategy == UiStrategy.Twap2 ||
                strategy == UiStrategy.TwapBestOffer)
                && version >= (int)Features.Version101;

            lblMaxTimeSpan.Visible = visible;
            cmbMaxTimeSpan.Visible = visible;
            flpMaxTimeSpan.Visible = visible;
        }

        private void lblJumpLimPrices_Click(object sender, EventArgs e)
        {
            // Clicking the label toggles the checkbox only when its panel is visible and enabled,
            // so a feature that is off cannot be toggled through the label.
            if (flpJumpLimPrices.Visible && flpJumpLimPrices.Enabled)
            {
                chkJumpLimPrices.Checked = !chkJumpLimPrices.Checked;
            }
        }

        /// <summary>
        /// Second-client controls are shown only for cross strategies. When visible is false the
        /// &amp;&amp; stops before ParentFrmOrder is read. Otherwise the combo is enabled only if
        /// the parent disables neither "ClientAccount" nor "Client2" and no real order was executed
        /// for the loaded virtual order.
        /// </summary>
        private void UpdateClientLabels()
        {
            bool visible = IsCrossStrategy;
            var loadedOrder = _loadedVirtualOrder;
            var realOrderExists = (loadedOrder == null) ? false : 
                DataManager.GetRealOrdersExecuted(loadedOrder);

            lblClient2.Visible = visible;
            cmbClient2.Visible = visible;
            flpClient2.Visible = visible;
            cmbClient2.Enabled = visible && !ParentFrmOrder.DisabledControls.ContainsKey("ClientAccount") && !ParentFrmOrder.DisabledControls.ContainsKey("Client2") && !realOrderExists;
            if (!visible)
            {
                lblClient.Text = Properties.Resources.Client;
            }
            else
            {
                // Cross strategies number the two clients and mark them as buyer and seller, e.g.
                // "Client 1 (Buy)" and "Client 2 (Sell)" built from the resources.
                lblClient.Text = Properties.Resources.Client + " 1";
                lblClient2.Text = Properties.Resources.Client + " 2";
                if (visible)
                {
                    lblClient.Text += string.Format(" ({0})", Properties.Resources.Buy);
                    lblClient2.Text += string.Format(" ({0})", Properties.Resources.Sell);
                }
            }
        }

        private void txtChangeInterval_TextChanged(object sender, EventArgs e)
        {
            UpdateIntervalInfo();
        }

        private void dtpStartTime_ValueChanged(object sender, EventArgs e)
        {
            UpdateIntervalInfo();
        }

        private void dtpEndTime_ValueChanged(object sender, EventArgs e)
        {
            UpdateIntervalInfo();
        }

        /// <summary>
        /// Only a max-participation change also refreshes the price-limit appearance; both handlers
        /// then update the controls and check that min and max are not too close.
        /// </summary>
        private void txtMaxVolumePartic_TextChanged(object sender, EventArgs e)
        {
            UpdatePriceLimitsAppearance();
            UpdateVolParticControls();
            ValidateMinMaxVolParicTooNear();
        }

        private void txtMinVolumePartic_TextChanged(object sender, EventArgs e)
        {
            UpdateVolParticControls();
            ValidateMinMaxVolParicTooNear();
        }

        /// <summary>
        /// Retorna uma mensagem de erro se o campo Financial estiver habilitado para a estratégia.
        /// </summary>
        /// <param name="strategy">Estratégia usada como parâmetro.</param>
        /// <returns>Retorna uma mensagem de erro se o campo Financial estiver habilitado para a estratégia,
        /// retorno null caso o campo Financial esteja desabilitado.</returns>
        internal static string CheckFinancialEnable(UiStrategy strategy)
        {
            // Deny-list: the five listed strategies get FinancialNotAllowed with the strategy
            // name, and every other strategy, including None, gets null, meaning the field is
            // allowed.
            switch (strategy)
            {
                case UiStrategy.DirectOrder:
                case UiStrategy.OnSchedule:
                case UiStrategy.DirectOrderCross:
                case UiStrategy.SniperCrossOTD:
                case UiStrategy.InvisibleOrder:
                    return string.Format(Properties.Resources.FinancialNotAllowed, Utils.GetStrategyName(strategy));
            }
            return null;
        }

        /// <summary>
        /// Retorna uma mensagem de erro se o campo End Date estiver habilitado para a estratégia.
        /// </summary>
        /// <param name="strategy">Estratégia usada como parâmetro.</param>
        /// <returns>Retorna uma mensagem de erro se o campo End Date estiver habilitado para a estratégia,
        /// retorno null caso o campo End Date esteja desabilitado.</returns>
        internal static string CheckEndDateAvailable(UiStrategy strategy)
        {
            // Allow-list: the six listed strategies return null, and every other strategy,
            // including None, gets a message naming the End Date field and the strategy.
            switch (strategy)
            {
                case UiStrategy.BestOffer:
                case UiStrategy.Sniper:
                case UiStrategy.Iceberg:
                case UiStrategy.BestOfferSniper:
                case UiStrategy.OnSchedule:
                case UiStrategy.SniperCrossOTD:
                    return null;
            }
            return string.Format(Properties.Resources.FieldXNotAllowedToStrategyY, 
                Properties.Resources.EndDateTitle, Utils.GetStrategyName(strategy));
        }

        private void lblAddSameBuySellPs_Click(object sender, EventArgs e)
        {
            // Lets the label act as part of the checkbox by toggling it.
            chkAddSameBuySellPs.Checked = !chkAddSameBuySellPs.Checked;
        }

        /// <summary>
        /// Swaps the main and hedge symbols, only while both combos are editable. The main text is
        /// assigned first, so any TextChanged handling for it sees the hedge combo still holding
        /// the old hedge text. Exceptions during the swap are caught and discarded, leaving
        /// whatever texts were already assigned.
        /// </summary>
        private void btnSwap_Click(object sender, EventArgs e)
        {
            if (!cmbSymbol.Enabled || !cmbHedgeSymbol.Enabled) { return; }
            try
            {
                string symbol = cmbSymbol.Text;
                cmbSymbol.Text = cmbHedgeSymbol.Text;
                cmbHedgeSymbol.Text = symbol;
            }
            catch (Exception)
            {
               
            }
        }

        /// <summary>
        /// Opens the help article for the current strategy group through Process.Start. Strategies
        /// without their own case, including None, open the general directional-strategies article.
        /// </summary>
        private void lblAboutStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            switch (Strategy)
            {
                case UiStrategy.Vwap:
                case UiStrategy.Twap:
                case UiStrategy.Vwap2:
                case UiStrategy.VwapDynamic:
                case UiStrategy.Twap2:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5093445818267-TWAP-VWAP-Vol-Part-TWAP-Hist-Volume-Vol-Part-Op%C3%A7%C3%B5es-V-WAP-Hist-Volume-e-VWAP-Per%C3%ADodo-Din%C3%A2mico-");
                    break;
                case UiStrategy.VolumePartic:
                case UiStrategy.ParticipateOption:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5732851195163-Estrat%C3%A9gia-Volume-Participativa-POV-");
                    break;
                case UiStrategy.BestOffer:
                case UiStrategy.BestOfferSniper:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5071891801883-Best-Offer-e-Best-Offer-Sniper");
                    break;
                case UiStrategy.DirectOrder:
                case UiStrategy.OnSchedule:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5071701267867-Ordem-Simples-e-Agendada");
                    break;
                case UiStrategy.DirectOrderCross:
                case UiStrategy.SniperCrossOTD:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5091891153819-Cross-e-Cross-Sniper");
                    break;
                case UiStrategy.Sniper:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5093596523547-Sniper");
                    break;
                case UiStrategy.Iceberg:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5092015333275-Iceberg");
                    break;
                case UiStrategy.Shortfall:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5093559376667-Short-Fall");
                    break;
                case UiStrategy.MarketOnOpen:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5093867458587-Ordem-P%C3%B3s-Leil%C3%A3o-");
                    break;
                case UiStrategy.MarketOnReserved:
                case UiStrategy.MarketOnReservedParticipate:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5094139369627-Ordem-a-Leil%C3%A3o");
                    break;
                case UiStrategy.MarketOnClose:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5094027762331-Ordem-no-Fechamento");
                    break;
                case UiStrategy.InvisibleOrder:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5093505557531-Stop-Loss-Take-Profit");
                    break;
                default:
                    System.Diagnostics.Process.Start("https://help.orderdesk.example/hc/pt-br/articles/5068715927195-Estrat%C3%A9gias-Direcionais");
                    break;
            }
        }

        /// <summary>
        /// Disposes the components container only when disposing is true and it exists, then lets
        /// the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
