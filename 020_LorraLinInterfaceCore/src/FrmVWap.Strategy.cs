/*
 * Configures a single-leg order-entry panel for a set of trading strategies, showing, enabling and
 * labelling its controls according to the chosen strategy and the server's protocol version or
 * feature level. Assigning Strategy is the main entry point: it runs one long pass that resets
 * controls to a default state, applies per-strategy switches, and then calls a chain of Update
 * helpers so dependent fields follow. Flags in ParentFrmOrder.DisabledControls can block controls
 * that a strategy would otherwise enable. The form also exposes quantities, ticket parameters and
 * multi-edit columns to its owner. The ParentFrmOrder setter wires the owning form in before the
 * other members use it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BitflagDic = System.Collections.Generic.Dictionary<string, string>;
using System.Xml;
using System.Web;
using LorraLin.ClientServer.Binary;
using Features = EFMsgs.Version.Features;
using XmlNode = System.Xml.XmlNode;
using LorraLin.Interface.Core.Properties;
using LorraLin.App.Fix;
using DataItemStrategy = LorraLin.Common.Utils.DataItem<LorraLin.Interface.Core.UiStrategy>;
using Telerik.WinControls.UI;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using DataItemDateTime = LorraLin.Common.Utils.DataItem<System.DateTime>;
using static LorraLin.Common.Utils.ObjectArrayWrapper;
using System.Net.Mail;
using LorraLin.ClientServer.Binary.MD;
using System.Timers;

namespace LorraLin.Interface.Core {
    internal partial class FrmVWap : FrmStrategyBase, IOrderForm {

        /// <summary>
        /// Rebuilds the panel's control state for the new strategy, so every strategy-dependent
        /// control is set here and not by earlier selections.
        /// </summary>
        public override UiStrategy Strategy {
            get {
                return base.Strategy;
            }
            set {
                // The base value is stored first so helpers called below that read Strategy see
                // the new value.
                base.Strategy = value;
                
                // pv comes from the robot client connection, while later checks read the form's
                // ProtocolVersion or ProtocolFeatures; the thresholds below are compared against
                // whichever one each line reads.
                var pv = ClientManager.RobotClient.ProtocolVersion;
                var disabledControls = ParentFrmOrder.DisabledControls;
                // Both lock flags end up as the Enabled state of the max/min volume participation
                // controls, so true means enabled; they start true only when the owning form has
                // not listed the control as disabled, and strategy cases below may clear them.
                var lockMaxVolume = !disabledControls.ContainsKey("MaxVolumeParticipation");
                var lockMinVolume = !disabledControls.ContainsKey("MinVolumeParticipation");
                lblPartialQty.Enabled = false;
                nudPartialQty.Enabled = false;
                // Proclaim can only be toggled while no virtual order has been loaded into the
                // form.
                chkProclaim.Enabled = _loadedVirtualOrder == null;
                {
                    // The second partial quantity row is shown only for BestOfferSniper on
                    // protocol 78 or later; its label text is set regardless so it is ready when
                    // shown.
                    var visible = value == UiStrategy.BestOfferSniper && pv >= 78;
                    lblPartialQty2.Visible = visible;
                    nudPartialQty2.Visible = visible;
                    flpPartialQty2.Visible = visible;
                    lblPartialQty2.Text = Properties.Resources.PartialQty8 + " (" + Properties.Resources.SniperStrategy + ")";
                }
                // MaxShow, partial quantity and the conditional parameter panel start disabled or
                // hidden; the strategy switches further down switch them back on only where they
                // apply.
                lblMaxShow.Enabled = false;
                txtMaxShow.Enabled = false;
                chkMaxShow.Enabled = false;
                pnlCondParams.Visible = false;
                UpdateFinancialLimEnabled();
                UpdateWorkDaysRateAndVwapPeriodControls();

                //  Carrega a lista de ativos para esta estratégia.
                OrderFormUtils.SymbolTypeListOptions options = new OrderFormUtils.SymbolTypeListOptions();
                // ParticipateOption narrows the symbol type list to the three option types; every
                // other strategy keeps the default options.
                if(value == UiStrategy.ParticipateOption) {
                    options.SetOnly(SymbolType.BvspOption, SymbolType.BmfOption, SymbolType.BmfFOption);
                }
                _utils.ConfigureSymbolTypeCtrl(cmbSymbolType, options);

                UpdatePriceLimitFeedback();

                var maintainPriceEnabled = false;
                // Picks the partial quantity label and decides whether the maintain-price checkbox
                // is offered; only the best-offer family offers it.
                switch (value) {
                    case UiStrategy.Iceberg: {
                        lblPartialQty.Text = Resources.MaxShowRobot;
                        break;
                    }
                    case UiStrategy.TwapBestOffer:
                    case UiStrategy.BestOfferSniper: {
                        maintainPriceEnabled = true;
                        lblPartialQty.Text = Properties.Resources.PartialQty8 + " (" + Properties.Resources.BestOfferStrategy + ")";
                        break;
                    }
                    case UiStrategy.BestOffer: {
                        maintainPriceEnabled = true;
                        lblPartialQty.Text = Properties.Resources.PartialQty8;
                        break;
                    }
                    default: {
                        lblPartialQty.Text = Properties.Resources.PartialQty8;
                        break;
                    }
                }
                // Pushes the new label text into the validator so error messages use the current
                // caption.
                _errorValidator.UpdateControlLabelText(nudPartialQty, lblPartialQty);

                chkMaintainPrice.Visible = maintainPriceEnabled;
                // The checkbox stays visible on older servers but cannot be changed below protocol
                // 64.
                chkMaintainPrice.Enabled = (pv >= 64);

                // Both time fields are enabled only when the owning form allows both; otherwise
                // their previous state is kept, and the DirectOrder family case below can still
                // override each one.
                if (ParentFrmOrder.IsControlEnabled("StartTime") && ParentFrmOrder.IsControlEnabled("EndTime")) {
                    StartEndTimeEnabled = true;
                }
                // The too-small jump quantity check is skipped only for the two sniper strategies.
                _utils.ValidateJumpQtyTooSmall = value != UiStrategy.Sniper && value != UiStrategy.BestOfferSniper;
                // Market-on-reserved style strategies start earlier than the chosen time by the
                // user's configured offset, stored as a negative difference; for example a
                // configured 5 minutes gives 00:00:00 minus 5 minutes, an AutoStartTimeDiff of
                // -00:05:00. All other strategies use no offset.
                switch (value) {
                    case UiStrategy.MarketOnReserved:
                    case UiStrategy.MarketOnOpen:
                    case UiStrategy.MarketOnReservedParticipate: {
                        var diffBase = Config.User.SubtractStartTimeMarketOnReserved;
                        var newDiff = new TimeSpan(0, 0, 0);
                        _timeUpdate.AutoStartTimeDiff = newDiff.Subtract(diffBase);
                        break;
                    }
                    default: {
                        _timeUpdate.AutoStartTimeDiff = TimeSpan.Zero;
                        break;
                    }
                }

                UpdateProclaimOnlyBestOffer();
                UpdateVolParticControls();
                UpdateIgnoreTunnelVisibility();
                UpdateOnlyGoodForControls();
                UpdateMaxTimeSpan();
                UpdateIncrementFieldsOnIceberg();

                switch (value) {
                    case UiStrategy.BestOffer:
                    case UiStrategy.TwapBestOffer:
                    case UiStrategy.BestOfferSniper: {
                        chkForceCompletion.Text = Resources.TakeCounteroffer;
                        break;
                    }
                    default: {
                        chkForceCompletion.Text = Resources.ForceCompletion;
                        break;
                    }
                }
                chkForceCompletion.Visible = IsForceCompletionVisible;

                {
                    // Despite its name, skipFarFrom true means the last-price and ask/bid
                    // variation fields are enabled. Below protocol 69 it stays false for every
                    // strategy; from 69 it is true only for strategies outside the listed set;
                    // from 72 BestPrice and BestOffer are switched on as well. For example Vwap on
                    // protocol 69 enables them, Iceberg does not, and BestOffer needs 72.
                    var skipFarFrom = false;
                    if (ProtocolVersion >= 69) {
                        switch(value) {
                            case UiStrategy.BestPrice:
                            case UiStrategy.BestOffer:
                            case UiStrategy.DirectOrder:
                            case UiStrategy.MarketOnReserved:
                            case UiStrategy.MarketOnClose:
                            case UiStrategy.MarketOnOpen:
                            case UiStrategy.Iceberg:
                            case UiStrategy.BestOfferSniper:
                            case UiStrategy.OnSchedule:
                            case UiStrategy.Shortfall:
                            case UiStrategy.DirectOrderCross:
                            case UiStrategy.SniperCrossOTD:
                            case UiStrategy.InvisibleOrder: {
                                break;
                            }
                            default: {
                                skipFarFrom = true;
                                break;
                            }
                        }
                    }
                    if (ProtocolVersion >= 72) {
                        switch (value) {
                            case UiStrategy.BestPrice:
                            case UiStrategy.BestOffer: {
                                skipFarFrom = true;
                                break;
                            }
                        }
                    }

                    // Two copies are kept because the last-price pair and the ask/bid field can
                    // each be blocked separately by the owning form.
                    var activeFarFrom = skipFarFrom;
                    var activeFarFromP = skipFarFrom; 
                    
                    if(ParentFrmOrder.DisabledControls.ContainsKey("LastPriceMaxPercentVar")) {
                        activeFarFrom = false;
                    }
                    if(ParentFrmOrder.DisabledControls.ContainsKey("AskBidMaxPercentVar")) {
                        activeFarFromP = false;
                    }

                    lblLastPriceMaxIncVar.Enabled = activeFarFrom;
                    txtLastPriceMaxIncVar.Enabled = activeFarFrom;
                    lblLastPriceMaxPercentVar.Enabled = activeFarFrom;
                    txtLastPriceMaxPercentVar.Enabled = activeFarFrom;
                    lblAskBidMaxPercentVar.Enabled = activeFarFromP;
                    txtAskBidMaxPercentVar.Enabled = activeFarFromP;
                }

                // v is the form's protocol version, reused by the remaining version checks in this
                // setter.
                var v = ProtocolVersion;
                switch (value) {
                    // Sniper unlocks partial quantity and turns Proclaim off and locks it there.
                    case UiStrategy.Sniper: {
                        lockMaxVolume = false;
                        lockMinVolume = false;
                        chkResetVolume.Visible = false;
                        chkProclaim.Enabled = false;
                        chkProclaim.Checked = false;

                        lblPartialQty.Enabled = true;
                        nudPartialQty.Enabled = true;

                        break;
                    }
                    // Best-offer style strategies and Iceberg force Proclaim on and lock it, and
                    // unlock partial quantity.
                    case UiStrategy.BestOffer:
                    case UiStrategy.TwapBestOffer:
                    case UiStrategy.Iceberg:
                    case UiStrategy.BestOfferSniper: {
                        lockMaxVolume = false;
                        lockMinVolume = false;
                        chkResetVolume.Visible = false;
                        chkProclaim.Checked = true;
                        chkProclaim.Enabled = false;

                        lblPartialQty.Enabled = true;
                        nudPartialQty.Enabled = true;
                        
                        break;
                    }
                    // Schedule and participation strategies re-enable MaxShow only from protocol
                    // 51 and only when the owning form has not disabled it; nothing else is
                    // changed for them here.
                    case UiStrategy.Vwap:
                    case UiStrategy.Twap:
                    case UiStrategy.Vwap2:
                    case UiStrategy.VwapDynamic:
                    case UiStrategy.Twap2:
                    case UiStrategy.VolumePartic:
                    case UiStrategy.ParticipateOption:
                    case UiStrategy.BestPrice:
                    case UiStrategy.MarketOnReservedParticipate: {
                        if (!ParentFrmOrder.DisabledControls.ContainsKey("MaxShow")) {
                            var e = (ClientManager.RobotClient.ProtocolVersion >= 51);
                            lblMaxShow.Enabled = e;
                            txtMaxShow.Enabled = e;
                            chkMaxShow.Enabled = e;
                        }
                        break;
                    }
                    case UiStrategy.MarketOnReserved:
                    case UiStrategy.MarketOnClose:
                    case UiStrategy.MarketOnOpen: {
                        // Max volume participation stays editable for MarketOnReserved and
                        // MarketOnOpen from protocol 76; MarketOnClose always locks it.
                        switch (value) {
                            case UiStrategy.MarketOnReserved:
                            case UiStrategy.MarketOnOpen: {
                                lockMaxVolume = v >= 76;
                                break;
                            }
                            default: {
                                lockMaxVolume = false;
                                break;
                            }
                        }

                        lockMinVolume = false;
                        chkResetVolume.Visible = false;
                        chkProclaim.Checked = true;
                        chkProclaim.Enabled = false;
                        
                        lblPartialQty.Enabled = false;
                        nudPartialQty.Enabled = false;

                        break;
                    }
                    // Direct-style strategies have no cash limit and no partial quantity. Start
                    // time is locked for DirectOrder and DirectOrderCross, and end time only for
                    // DirectOrderCross; for example OnSchedule keeps both, DirectOrder keeps only
                    // the end time.
                    case UiStrategy.DirectOrder:
                    case UiStrategy.OnSchedule:
                    case UiStrategy.DirectOrderCross:
                    case UiStrategy.InvisibleOrder: {
                        lblFinancialLim.Enabled = false;
                        txtFinancialLim.Enabled = false;

                        lockMaxVolume = false;
                        lockMinVolume = false;
                        chkResetVolume.Visible = false;
                        chkProclaim.Checked = false;
                        chkProclaim.Enabled = false;

                        lblPartialQty.Enabled = false;
                        nudPartialQty.Enabled = false;

                        if (!ParentFrmOrder.DisabledControls.ContainsKey("MaxShow")) {
                            lblMaxShow.Enabled = true;
                            txtMaxShow.Enabled = true;
                            chkMaxShow.Enabled = true;
                        }

                        StartTimeEnabled = (value != UiStrategy.DirectOrder && value != UiStrategy.DirectOrderCross);
                        EndTimeEnabled = value != UiStrategy.DirectOrderCross;

                        break;
                    }
                    // The cash limit follows the SniperCrossOTD_Limit feature level, except in
                    // basket import where its state is left as it was.
                    case UiStrategy.SniperCrossOTD: {
                        {
                            if(!ParentFrmOrder.IsBasketImport) {
                                lblFinancialLim.Enabled = ProtocolFeatures >= Features.SniperCrossOTD_Limit;
                                txtFinancialLim.Enabled = ProtocolFeatures >= Features.SniperCrossOTD_Limit;
                            }
                        }
                        lockMaxVolume = false;
                        lockMinVolume = false;
                        chkResetVolume.Visible = false;
                        chkProclaim.Checked = false;
                        chkProclaim.Enabled = false;

                        lblPartialQty.Enabled = false;
                        nudPartialQty.Enabled = false;

                        if(!ParentFrmOrder.DisabledControls.ContainsKey("MaxShow")) {
                            lblMaxShow.Enabled = true;
                            txtMaxShow.Enabled = true;
                            chkMaxShow.Enabled = true;
                        }

                        break;
                    }
                    // Shortfall is the only strategy that shows the conditional parameters panel,
                    // which was hidden at the start of this setter.
                    case UiStrategy.Shortfall: {
                        pnlCondParams.Visible = true;
                        lockMaxVolume = false;
                        lockMinVolume = false;
                        break;
                    }
                }

                // The end date row appears for the best-price and best-offer family from protocol
                // 92 and for OnSchedule from 94; every other strategy hides it.
                bool showEndDate;
                switch(value) {
                    case UiStrategy.BestPrice:
                    case UiStrategy.BestOffer:
                    case UiStrategy.Iceberg:
                    case UiStrategy.BestOfferSniper:
                    case UiStrategy.SniperCrossOTD: {
                            showEndDate = v >= 92;
                            break;
                        }
                    case UiStrategy.OnSchedule: {
                            showEndDate = v >= 94;
                            break;
                        }
                    default: {
                            showEndDate = false;
                            break;
                        }
                }
                chkEndDate.Visible = showEndDate;
                dtpEndDate.Visible = showEndDate;
                flpEndDate.Visible = showEndDate;

                UpdateHedgeSymbol();
                // Runs the hedge symbol text handler directly so controls that depend on the hedge
                // symbol are refreshed without a user edit.
                cmbHedgeSymbol_TextChanged(null, null);

                // A second MaxShow pass for strategies not covered above, again honouring the
                // owning form's disabled list.
                if (!ParentFrmOrder.DisabledControls.ContainsKey("MaxShow")) {
                    switch(value) {
                        case UiStrategy.BestOffer:
                        case UiStrategy.TwapBestOffer:
                        case UiStrategy.MarketOnReserved:
                        case UiStrategy.MarketOnClose:
                        case UiStrategy.MarketOnOpen:
                        case UiStrategy.Iceberg:
                        case UiStrategy.BestOfferSniper: {
                            lblMaxShow.Enabled = true;
                            txtMaxShow.Enabled = true;
                            chkMaxShow.Enabled = true;
                            break;
                        }
                    }
                }

                var showPriceLimitCheck = false;
                if (value == UiStrategy.OnSchedule) {
                    showPriceLimitCheck = ProtocolVersion >= 98;
                }
                chkPriceLimit.Visible = showPriceLimitCheck;
                if (tlpPriceLimit.ColumnStyles.Count > 0) // Mono loads no column styles from resources
                    tlpPriceLimit.ColumnStyles[0].Width = showPriceLimitCheck ? 24 : 16;

                UpdateSniperPxMultiedit();

                UpdateClientLabels();
                UpdateJumpLimPrices();
                UpdateJumpQtyVisibility();
                UpdateAvgPriceLimitVisibility();

                // Cross strategies hide the MaxShow row entirely, even where an earlier step
                // enabled it.
                var hideMax = (value == UiStrategy.DirectOrderCross || value == UiStrategy.SniperCrossOTD);
                lblMaxShow.Visible = !hideMax;
                txtMaxShow.Visible = !hideMax;
                chkMaxShow.Visible = !hideMax;
                flpMaxShow.Visible = !hideMax;

                // The computed lock flags take effect only when max/min volume participation is
                // enabled for the form; otherwise these controls keep their current state.
                if (_maxMinVolParticEnabled) {
                    lblMaxVolumePartic.Enabled = lockMaxVolume;
                    txtMaxVolumePartic.Enabled = lockMaxVolume;
                    lblMinVolumePartic.Enabled = lockMinVolume;
                    txtMinVolumePartic.Enabled = lockMinVolume;
                }

                // For Iceberg with the JumpVolLim feature the same flags also drive visibility, so
                // a locked field disappears instead of greying out.
                if (this.Strategy == UiStrategy.Iceberg
                    && ProtocolFeatures >= Features.JumpVolLim
                ) {
                    lblMaxVolumePartic.Visible = lockMaxVolume;
                    txtMaxVolumePartic.Visible = lockMaxVolume;
                    flpMaxVolumePartic.Visible = lockMaxVolume;
                    lblMinVolumePartic.Visible = lockMinVolume;
                    txtMinVolumePartic.Visible = lockMinVolume;
                    flpMinVolumePartic.Visible = lockMinVolume;
                }

                // Runs again after the volume participation controls have taken their final state
                // in this setter.
                UpdateJumpLimPrices();

                var showAggressiveProclaim = v >= 94 && value == UiStrategy.Iceberg;
                chkAggressiveProclaim.Visible = showAggressiveProclaim;

                // The swap button follows the hedge symbol combo's visibility as set by
                // UpdateHedgeSymbol above.
                btnSwap.Visible = cmbHedgeSymbol.Visible;

                UpdateOnlineHelp();
                UpdateIncrementFieldsHelp();
                UpdateStrategyHelp();
                UpdateWouldFieldsVisibility();
                // Runs the Proclaim handler directly because Proclaim may have been set in code
                // above, which this pass treats as a change.
                chkProclaim_CheckedChanged(null, null);
                UpdateControlsBackColor();

                // Size recalculation goes last so it sees every visibility change made above.
                ScheduleUpdateFormSize();
            }
        }

        bool IOrderForm.AllowResizing {
            get { return false; }
        }

        bool IOrderForm.Proclaim {
            get {
                return chkProclaim.Checked;
            }
            set {
                chkProclaim.Checked = value;
            }
        }

        /// <summary>
        /// A checked but hidden fraction checkbox counts as not using fractions.
        /// </summary>
        public override bool UseFraction {
            get {
                return chkUseFraction.Visible && chkUseFraction.Checked;
            }
        }

        /// <summary>
        /// Only leg 0 exists on this form; any other index logs an error and leaves the text
        /// unchanged. The quantity is formatted with no decimal places and group separators through
        /// the injected format provider, so 1500.0 becomes 1,500 under a culture that uses a comma
        /// separator.
        /// </summary>
        public void SetQuantity(int legIndex, double qty) {
            var qtyStr = qty.ToString("N0", im.Get<IFormatProvider>());
            if(legIndex == 0) {
                txtOrderQty.Text = qtyStr;
            } else {
                Log.Error("Invalid legIndex={0} in FrmVwap when setting Qty", legIndex);
            }
        }

        /// <summary>
        /// Formats the cash amount with the current symbol's price formatting and writes it into
        /// the financial limit field; as with quantity, only leg 0 is accepted.
        /// </summary>
        public override void SetCashQty(int legIndex, double cashQty) {
            var cashQtyStr = Utils.PrintPrice(cmbSymbol.Text, cashQty);
            if(legIndex == 0) {
                txtFinancialLim.Text = cashQtyStr;
            } else {
                Log.Error("Invalid legIndex={0} in FrmVwap when setting CashQty", legIndex);
            }
        }

        bool IOrderForm.Handles(UiStrategy strategy) {
            return Handles(strategy);
        }

        /// <summary>
        /// Holds at most one entry, the selected price limit type by enum name; with nothing
        /// selected the dictionary is empty.
        /// </summary>
        public override BitflagDic TicketParams {
            get {
                var dic = new BitflagDic();
                var priceLimitType = (DataItem<PriceLimitTypeEnum>)cmbPriceLimitType.SelectedItem;
                if(priceLimitType != null) {
                    dic[PriceLimitTypeParam] = priceLimitType.Value.ToString();
                }
                return dic;
            }
            set {
                // Keys other than the price limit type are ignored. Enum.Parse throws if the
                // stored value is not a member name of PriceLimitTypeEnum.
                foreach(var pair in value) {
                    if(pair.Key == PriceLimitTypeParam) {
                        var enumValue = (PriceLimitTypeEnum)Enum.Parse(typeof(PriceLimitTypeEnum), pair.Value);
                        DataItem<PriceLimitTypeEnum>.SetSelectedItem(cmbPriceLimitType, enumValue);
                    }
                }
            }
        }

        /// <summary>
        /// Only a visible price range control saves its preferences.
        /// </summary>
        public override void SavePreferences() {
            if(ucPriceRange.Visible) {
                ucPriceRange.SavePreferences();
            }
        }


        /// <summary>
        /// Returns a lock from the shared self-update guard; callers dispose it to release the
        /// lock.
        /// </summary>
        public IDisposable CreateSelfUpdateLock() {
            return _selfUpdate.CreateLock();
        }

        /// <summary>
        /// Must be given a non-null form, since its OnlineHelp and OrderSideChanged event are used
        /// at once. The utilities and time updater receive the form before the navigator and help
        /// texts are built from it, and the side-change handler is subscribed to the new form on
        /// each assignment.
        /// </summary>
        public override FrmOrder ParentFrmOrder {
            set {
                base.ParentFrmOrder = value;
                _utils.ParentFrmOrder = value;
                _timeUpdate.OnlineHelp = value.OnlineHelp;
                value.OrderSideChanged += OrderSideChanged;
                CreateNavigator();
                UpdateOnlineHelp();
                UpdateIncrementFieldsHelp();
                UpdateEstimatedQtyAndVolume();
            }
        }

        /// <summary>
        /// The getter reads only the checkbox panel's border; the setter applies the border to two
        /// panels and paints distinct colours on each area when on, and sets them back to
        /// transparent when off.
        /// </summary>
        public override bool ShowBordersAndPanels {
            get {
                return flpCheckBoxes.BorderStyle == BorderStyle.FixedSingle;
            }
            set {
                var borderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None;
                flpCheckBoxes.BorderStyle = borderStyle;
                flpWorkDays.BorderStyle = borderStyle;

                if (value) {
                    foreach (Control item in flpCheckBoxes.Controls) {
                        item.BackColor = Color.LightBlue;
                    }
                    flpCheckBoxes.BackColor = Color.LightGreen;
                    flpWorkDays.BackColor = Color.LightCoral;
                    lblRate.BackColor = Color.LightSalmon;
                    txtRate.BackColor = Color.LightSeaGreen;
                    lblRateSource.BackColor = Color.LightSkyBlue;

                    chkStartTime.BackColor = Color.LightSalmon;
                    lblEndTime.BackColor = Color.LightSeaGreen;
                } else {
                    foreach (Control item in flpCheckBoxes.Controls) {
                        item.BackColor = Color.Transparent;
                    }
                    flpCheckBoxes.BackColor = Color.Transparent;
                    flpWorkDays.BackColor = Color.Transparent;
                    lblRate.BackColor = Color.Transparent;
                    txtRate.BackColor = Color.Transparent;
                    lblRateSource.BackColor = Color.Transparent;

                    chkStartTime.BackColor = Color.Transparent;
                    lblEndTime.BackColor = Color.Transparent;
                }
            }
        }
        #region "atributos"

        public List<string> Symbols {
            get {
                return _symbols;
            }
            set {
                _symbols = value;
            }
        }
        /// <summary>
        /// The getter returns the stored field, which this setter does not assign; the setter only
        /// selects the matching item in the combo.
        /// </summary>
        internal PriceLimitTypeEnum PriceLimitType {
            get {
                return _priceLimitType;
            }
            set {
                DataItem<PriceLimitTypeEnum>.SetSelectedItem(cmbPriceLimitType, value);
            }
        }
        /// <summary>
        /// Reports true if either time is enabled. Setting it always enables the start time and
        /// applies the value to the end time only, so assigning false leaves the getter still
        /// returning true.
        /// </summary>
        internal bool StartEndTimeEnabled {
            get {
                return StartTimeEnabled || EndTimeEnabled;
            }
            set {
                StartTimeEnabled = true;
                EndTimeEnabled = value;
            }
        }
        /// <summary>
        /// The getter reads only the picker; the setter also drives the start time checkbox.
        /// </summary>
        internal bool StartTimeEnabled {
            get {
                return dtpStartTime.Enabled;
            }
            set {
                chkStartTime.Enabled = value;
                dtpStartTime.Enabled = value;
            }
        }
        /// <summary>
        /// Counts as enabled when either the end time picker or the end-of-day checkbox is enabled.
        /// </summary>
        internal bool EndTimeEnabled {
            get {
                return dtpEndTime.Enabled || chkUseEndOfDay.Enabled;
            }
            set {
                lblEndTime.Enabled = value;
                dtpEndTime.Enabled = value;
                chkUseEndOfDay.Enabled = value;
            }
        }
        internal bool EndDateEnabled {
            get {
                return dtpEndDate.Enabled;
            }
            set {
                chkEndDate.Enabled = value;
                dtpEndDate.Enabled = value;
            }
        }

        bool WorkDaysVisible {
            set {
                flpWorkDays.Visible = value;
            }
        }
        bool WorkDaysEnabled {
            set {
                flpWorkDays.Enabled = value;
            }
        }
        /// <summary>
        /// Visibility covers the rate's layout panel as well, while RateEnabled below leaves that
        /// panel alone.
        /// </summary>
        public bool RateVisible {
            set {
                flpRate.Visible = value;
                lblRate.Visible = value;
                txtRate.Visible = value;
                lblRateSource.Visible = value;
            }
        }
        public bool RateEnabled {
            set {
                lblRate.Enabled = value;
                txtRate.Enabled = value;
                lblRateSource.Enabled = value;
            }
        }
        public bool VwapPeriodVisible {
            set {
                lblVwapInterval.Visible = value;
                nudVwapInterval.Visible = value;
                flpVwapInterval.Visible = value;
            }
        }
        public bool VwapPeriodEnabled {
            get {
                return nudVwapInterval.Enabled;
            }
            set {
                lblVwapInterval.Enabled = value;
                nudVwapInterval.Enabled = value;
            }
        }
        /// <summary>
        /// Returns false while no owning form has been assigned.
        /// </summary>
        public bool IsCrossStrategy {
            get {
                if (ParentFrmOrder == null)
                    return false;
                return ParentFrmOrder.IsCrossStrategy;
            }
        }

        /// <summary>
        /// The start sniper price needs protocol 77 for schedule, participation and Iceberg
        /// strategies, and 101 for the market-on-reserved/close family; every other strategy lacks
        /// it.
        /// </summary>
        public bool HasStartSniperPx {
            get {
                switch (this.Strategy) {
                    case UiStrategy.Vwap:
                    case UiStrategy.Twap:
                    case UiStrategy.Vwap2:
                    case UiStrategy.VwapDynamic:
                    case UiStrategy.Twap2:
                    case UiStrategy.VolumePartic:
                    case UiStrategy.Iceberg: {
                        return ProtocolVersion >= 77;
                    }
                    case UiStrategy.MarketOnReserved:
                    case UiStrategy.MarketOnClose:
                    case UiStrategy.MarketOnReservedParticipate: {
                        return ProtocolVersion >= 101;
                    }
                    default: {
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same version rule as the price through HasStartSniperPx, so
        /// MarketOnReservedParticipate needs protocol 101 while Vwap needs 77. MarketOnReserved and
        /// MarketOnClose never get the quantity even where they get the price.
        /// </summary>
        public bool HasStartSniperQty {
            get {
                switch (this.Strategy) {
                    case UiStrategy.Vwap:
                    case UiStrategy.Twap:
                    case UiStrategy.Vwap2:
                    case UiStrategy.VwapDynamic:
                    case UiStrategy.Twap2:
                    case UiStrategy.VolumePartic:
                    case UiStrategy.Iceberg:
                    case UiStrategy.MarketOnReservedParticipate: {
                        return HasStartSniperPx; // a versão de protocolo a ser considerada é a mesma que define o início da sniper da qtd
                    }
                    default: {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// For the Vwap and Twap family the field exists only from protocol 87 and only while
        /// Proclaim is checked; VolumePartic needs 105, and TwapBestOffer depends on the
        /// BasketTwapBest feature level.
        /// </summary>
        public bool HasPartQtdStartBOffer {
            get {
                switch (Strategy) {
                    case UiStrategy.Vwap:
                    case UiStrategy.Twap:
                    case UiStrategy.Vwap2:
                    case UiStrategy.VwapDynamic:
                    case UiStrategy.Twap2: {
                        return ProtocolVersion >= 87 && chkProclaim.Checked;
                    }
                    case UiStrategy.VolumePartic: {
                        return ProtocolVersion >= 105;
                    }
                    case UiStrategy.TwapBestOffer: {
                        return ProtocolFeatures >= Features.BasketTwapBest;
                    }
                    default: {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Hidden for sniper, direct, market-on and cross strategies, shown for BestOffer and
        /// BestOfferSniper only from protocol 68, and shown for every other strategy.
        /// </summary>
        public bool IsForceCompletionVisible {
            get {
                switch (Strategy) {
                    case UiStrategy.Sniper:
                    case UiStrategy.DirectOrder:
                    case UiStrategy.MarketOnReserved:
                    case UiStrategy.MarketOnClose:
                    case UiStrategy.MarketOnOpen:
                    case UiStrategy.Iceberg:
                    case UiStrategy.OnSchedule:
                    case UiStrategy.DirectOrderCross:
                    case UiStrategy.SniperCrossOTD: {
                        return false;
                    }
                    case UiStrategy.BestOffer:
                    case UiStrategy.BestOfferSniper: {
                        return ProtocolVersion >= 68;
                    }
                    default: {
                        return true;
                    }
                }
            }
        }
        #endregion atributos
        #region "Métodos"

        /// <summary>
        /// Lists the strategies this form can configure; anything else returns false so another
        /// form is chosen.
        /// </summary>
        public static bool Handles(UiStrategy strategy) {
            switch (strategy) {
                case UiStrategy.Vwap:
                case UiStrategy.Twap:
                case UiStrategy.Vwap2:
                case UiStrategy.VwapDynamic:
                case UiStrategy.Twap2:
                case UiStrategy.VolumePartic:
                case UiStrategy.ParticipateOption:
                case UiStrategy.BestPrice:
                case UiStrategy.BestOffer:
                case UiStrategy.Sniper:
                case UiStrategy.TwapBestOffer:
                case UiStrategy.DirectOrder:
                case UiStrategy.MarketOnReserved:
                case UiStrategy.MarketOnClose:
                case UiStrategy.MarketOnOpen:
                case UiStrategy.Iceberg:
                case UiStrategy.BestOfferSniper:
                case UiStrategy.OnSchedule:
                case UiStrategy.Shortfall:
                case UiStrategy.DirectOrderCross:
                case UiStrategy.SniperCrossOTD:
                case UiStrategy.InvisibleOrder:
                case UiStrategy.MarketOnReservedParticipate: {
                    return true;
                }
                default: {
                    return false;
                }
            }
        }

        public override bool IsMultiEditSupported() {
            return true;
        }
        /// <summary>
        /// Registers each editable control as a named multi-edit column, most edited through a text
        /// box. The side column is added by the owning form right after the symbol column.
        /// </summary>
        public override bool InitMultiEdit(IMultiEdit multiEdit) {
            multiEdit.AddColumnControl(cmbSymbol, "Symbol", "Ativo", MultiEditOptions.UseTextBox);

            ParentFrmOrder.InitMultiEditSide();

            multiEdit.AddColumnControl(chkPriceLimit, "HasPriceLimit", string.Format(Resources.HasX, Resources.PriceLimitTitle), MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtPriceLimit, "PriceLimit", Resources.PriceLimitTitle, MultiEditOptions.UseTextBox);

            multiEdit.AddColumnControl(txtOrderQty, "OrderQty", Resources.Quantity4, MultiEditOptions.UseTextBox);

            multiEdit.AddColumnControl(cmbClient, "Client", "Cliente", MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(cmbClient2, "Client2", "Cliente 2", MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtMaxShow, "MaxShow", lblMaxShow.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtFinancialLim, "FinancialLim", Resources.CashQty, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtRate, "Rate", lblRate.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudWorkDays, "WorkDays", lblWorkDays.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudVwapInterval, "VwapInterval", lblVwapInterval.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtMaxVolumePartic, "MaxVolumePartic", lblMaxVolumePartic.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtMinVolumePartic, "MinVolumePartic", lblMinVolumePartic.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtJumpLimQtyTrades, "JumpLimQtyTrades", lblJumpLimQtyTrades.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtMaxReplacement, "MaxReplacement", lblMaxReplacement.Text, MultiEditOptions.UseTextBox);
            // Both start sniper columns are skipped when their cell is empty, so a blank entry
            // leaves the value as it was.
            multiEdit.AddColumnControl(txtPriceStartSniper, START_SNIPER_PX, Properties.Resources.StartSniperPxTitle, MultiEditOptions.UseTextBox | MultiEditOptions.IgnoreOnEmpty); 
            multiEdit.AddColumnControl(txtStartSniperQty, START_SNIPER_QTY, Properties.Resources.StartSniperQtyTitle, MultiEditOptions.UseTextBox | MultiEditOptions.IgnoreOnEmpty);

            var ctrlLastPriceMerIncVar = multiEdit.AddColumnControl(txtLastPriceMaxIncVar, "LastPriceMaxIncVar", Resources.LastPriceMaxIncVarTitle, MultiEditOptions.UseTextBox);
            var ctrlLastPriceMerPercentVar = multiEdit.AddColumnControl(txtLastPriceMaxPercentVar, "LastPriceMaxPercentVar", lblLastPriceMaxPercentVar.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtAskBidMaxPercentVar, "AskBidMaxPercentVar", lblAskBidMaxPercentVar.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtPartQtdStartBOffer, "PartQtdStartBOffer", Resources.PartQtdStartBOfferTitle, MultiEditOptions.UseTextBox);
            // The two last-price variation columns get extra validation handlers.
            ctrlLastPriceMerIncVar.Validation += OnLastPriceMaxIncVar_MultiEditValidaion;
            ctrlLastPriceMerPercentVar.Validation += OnLastPriceMaxPercentVar_MultiEditValidaion;

            // Called after both start sniper columns exist, so it can update them.
            UpdateSniperPxMultiedit();

            multiEdit.AddColumnControl(nudJumpQty, "JumpQty", lblJumpQty.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtChangeInterval, "ChangeInterval", lblChangeInterval.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudPartialQty, "PartialQty", lblPartialQty.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudPartialQty2, "PartialQty2", lblPartialQty2.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(cmbHedgeSymbol, "HedgeSymbol", lblHedgeSymbol.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(txtHedgeRatio, "HedgeRatio", lblHedgeRatio.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(chkProclaim, "Proclaim", chkProclaim.Text);
            multiEdit.AddColumnControl(chkMaintainPrice, "MaintainPrice", chkMaintainPrice.Text);
            multiEdit.AddColumnControl(chkProclaimOnlyBestOffer, "ProclaimOnlyBestOffer", chkProclaimOnlyBestOffer.Text);
            multiEdit.AddColumnControl(chkResetVolume, "ResetVolume", chkResetVolume.Text);
            multiEdit.AddColumnControl(chkJumpLimPrices, "JumpLimPrices", lblJumpLimPrices.Text);
            multiEdit.AddColumnControl(chkAddDirect, "AddDirect", chkAddDirect.Text);
            multiEdit.AddColumnControl(chkAddSameBuySellPs, "AddSameBuySellPs", lblAddSameBuySellPs.Text);
            multiEdit.AddColumnControl(chkForceCompletion, "ForceCompletion", chkForceCompletion.Text);
            multiEdit.AddColumnControl(chkAggressiveProclaim, "AggressiveProclaim", chkAggressiveProclaim.Text);

            multiEdit.AddColumnControl(dtpStartTime, "StartTime", Properties.Resources.StartTimeTitle, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(dtpEndTime, "EndTime", Properties.Resources.EndTimeTitle, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(cmbMaxTimeSpan, "MaxTimeSpan", Properties.Resources.MaxTimeSpan, MultiEditOptions.UseTextBox);

            // Only VoMultiEditItem instances report value updates back to this form; other
            // multi-edit implementations are used without that hook.
            var voMultiEdit = multiEdit as VoMultiEditItem;
            if(voMultiEdit != null) {
                voMultiEdit.ValueUpdated += OnVMultiEditValueUpdated;
            }
            return true;
        }
        #endregion
    }
}
