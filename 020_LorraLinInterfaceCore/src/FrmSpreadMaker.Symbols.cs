/*
 * Holds the symbol side of a two-leg strategy form. Properties classify the buy and sell legs
 * (exchange, segment, index, option kind) by looking up the typed symbol through DataManager, and
 * fall back to the combo's SymbolType when no info is known. Other properties read or write form
 * inputs such as the coefficient, quantities, time pickers and spread method. Text, leave and
 * security events on the symbol combos run a fixed chain: ask the backend for strategy values,
 * then refresh labels, captions, warnings and validation under the _selfUpdate lock, and signal
 * deferred recalculation. The selected SpreadMethod decides which underlying controls show, how
 * Invert is derived and which rollover and book-depth rules apply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Interface.Core.Feeding;

using IxnoZa.Structures;

using LorraLin.Common.Utils;
using LorraLin.Common.UI;

using LorraLin.Logging;
using LorraLin.Common;


namespace LorraLin.Interface.Core {
    /// <summary>
    /// Form padrão para todas as estratégias que operam mais de
    /// um papel (spread, convex spread, box spread, etc).
    /// </summary>
    internal partial class FrmSpreadMaker : FrmStrategyBase,IOrderForm {
        #region Properties

        /// <summary>
        /// With no StockInfo for the sell text, an Unknown symbol type counts as an F-option, so an
        /// unresolved symbol is treated as one rather than excluded.
        /// </summary>
        internal bool SellIsFOption {
            get {
                StockInfo si = DataManager.GetInfo(cmbSellSymbol.Text);

                if(si != null) {

                    return si.MarketSegment == MarketSegmentEF.FOPTION;
                }
                else {
                    // Unknown here means the combo could not classify the text yet; returning true
                    // keeps the permissive answer until real info arrives.
                    if(cmbSellSymbol.SymbolType == SymbolType.Unknown) {
                        return true;
                    }
                    else {
                        return Utils.IsFOption(cmbSellSymbol.SymbolType);
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup-then-fallback as SellIsFOption but tests the exchange; an unresolved buy
        /// symbol with Unknown type counts as BOVESPA.
        /// </summary>
        internal bool BuyIsBvsp {
            get {
                StockInfo si = DataManager.GetInfo(cmbBuySymbol.Text);

                if(si != null) {

                    return si.Exchange == Exchange.BOVESPA;
                }
                else {
                    if(cmbBuySymbol.SymbolType == SymbolType.Unknown) {
                        return true;
                    }
                    else {
                        return Utils.IsBvsp(cmbBuySymbol.SymbolType);
                    }
                }

            }
        }

        internal bool SellIsBvsp {
            get {
                StockInfo si = DataManager.GetInfo(cmbSellSymbol.Text);

                if(si != null) {

                    return si.Exchange == Exchange.BOVESPA;
                }
                else {
                    if(cmbSellSymbol.SymbolType == SymbolType.Unknown) {
                        return true;
                    }
                    else {
                        return Utils.IsBvsp(cmbSellSymbol.SymbolType);
                    }
                }

            }
        }

        /// <summary>
        /// Unlike the exchange checks, an Unknown type is not treated as a match here: without
        /// info, only the two index symbol types give true.
        /// </summary>
        internal bool BuyIsIndex {
            get {
                StockInfo si = DataManager.GetInfo(cmbBuySymbol.Text);

                if(si != null) {

                    return si.SecuritySubType == EFSecuritySubType.Index;
                }
                else {
                    return cmbBuySymbol.SymbolType == SymbolType.BvspIndex ||
                           cmbBuySymbol.SymbolType == SymbolType.BmfIndexFut;
                }

            }
        }

        internal bool SellIsIndex {
            get {
                StockInfo si = DataManager.GetInfo(cmbSellSymbol.Text);

                if(si != null) {

                    return si.SecuritySubType == EFSecuritySubType.Index;
                }
                else {
                    return cmbSellSymbol.SymbolType == SymbolType.BvspIndex ||
                           cmbSellSymbol.SymbolType == SymbolType.BmfIndexFut;
                }

            }
        }

        /// <summary>
        /// Both segment properties delegate to GetSegment with the current text and combo type, so
        /// they change as the user types.
        /// </summary>
        internal MarketSegmentEF BuySegment {
            get {
                return GetSegment(cmbBuySymbol.Text, cmbBuySymbol.SymbolType);
            }
        }

        internal MarketSegmentEF SellSegment {
            get {
                return GetSegment(cmbSellSymbol.Text, cmbSellSymbol.SymbolType);
            }
        }

        /// <summary>
        /// Can be null when DataManager has no info for the typed text; callers must check.
        /// </summary>
        internal StockInfo BuyInfo {
            get {
                return DataManager.GetInfo(cmbBuySymbol.Text);
            }
        }

        internal StockInfo SellInfo {
            get {
                return DataManager.GetInfo(cmbSellSymbol.Text);
            }
        }

        /// <summary>
        /// Write-only; formats the quantity with grouping and no decimals, e.g. 1500 becomes
        /// "1,500" under a provider that groups with commas.
        /// </summary>
        internal int PartialQuantity {
            set {
                txtPartialQty.Text = value.ToString("N0", im.Get<IFormatProvider>());
            }
        }

        /// <summary>
        /// The getter reflects only the picker, while the setter also toggles its label and the
        /// execution-start checkbox so all three move together.
        /// </summary>
        internal bool StartTimeEnabled {
            get {
                return dtpStartTime.Enabled;
            }
            set {
                lblStartTime.Enabled = value;
                chkUseExecutionStartTime.Enabled = value;
                dtpStartTime.Enabled = value;
            }
        }

        internal bool EndTimeEnabled {
            get {
                // True while either the picker or its checkbox is enabled, so it can differ from
                // what was last set only if one of them is changed elsewhere.
                return dtpEndTime.Enabled || chkEndTime.Enabled;
            }
            set {
                dtpEndTime.Enabled = value;
                chkEndTime.Enabled = value;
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

        /// <summary>
        /// Parses txtCoef with the injected format provider, allowing surrounding spaces, a sign,
        /// decimals and grouping, so "-1,234.5" yields -1234.5 under a comma-grouping provider.
        /// </summary>
        internal double Coefficient {
            get {
                IFormatProvider provider = im.Get<IFormatProvider>();
                double result = 0;

                if(double.TryParse(txtCoef.Text, System.Globalization.NumberStyles.AllowLeadingWhite |
                                                 System.Globalization.NumberStyles.AllowTrailingWhite |
                                                 System.Globalization.NumberStyles.AllowLeadingSign |
                                                 System.Globalization.NumberStyles.AllowDecimalPoint |
                                                 System.Globalization.NumberStyles.AllowThousands,
                                                 provider,
                                                 out result)) {
                    return result;
                }
                else {
                    // double.MinValue marks an unparsable or empty box; callers must compare
                    // against it instead of treating it as a real coefficient.
                    return double.MinValue;
                }
            }
        }

        /// <summary>
        /// Write-only and shares txtCoef with Coefficient and InputVolatility, writing five
        /// decimals, e.g. 0.5 becomes "0.50000".
        /// </summary>
        internal double Tolerance {
            set {
                txtCoef.Text = value.ToString("N5", im.Get<IFormatProvider>());
            }
        }

        internal SpreadMethod Method {
            get {
                // With nothing selected the method defaults to Spread, so every switch on Method
                // below sees Spread in that case.
                if(cmbMethod.SelectedItem == null) {
                    return SpreadMethod.Spread;
                }
                else {
                    return ((DataItem<SpreadMethod>)cmbMethod.SelectedItem).Value;
                }
            }

            set {
                DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, value);
            }
        }

        /// <summary>
        /// Decides whether Invert is derived from the legs instead of the checkbox.
        /// </summary>
        private bool IsLongMinusShort
        {
            get
            {
                switch (Method)
                {
                    // Both PUC methods are long-minus-short regardless of the symbols entered.
                    case SpreadMethod.PUClongXcallshortMinDollar:
                    case SpreadMethod.PUClongXcallshortMinVol:
                    {
                        return true;                        
                    }
                    // SpreadLS qualifies only when both trimmed symbols resolve and DataManager
                    // marks each leg as long-minus-short; one unknown leg gives false.
                    case SpreadMethod.SpreadLS:
                    {
                        StockInfo buyInfo = DataManager.GetInfo(cmbBuySymbol.Text.Trim());
                        StockInfo sellInfo = DataManager.GetInfo(cmbSellSymbol.Text.Trim());

                        if (buyInfo == null || sellInfo == null)
                            return false;

                        if (!DataManager.IsLongMinusShort(buyInfo))
                            return false;

                        return DataManager.IsLongMinusShort(sellInfo);
                    }
                }
                return false;
            }
        }



        /// <summary>
        /// Despite its name, returns the checked state of chkRevertTol, not a visibility flag.
        /// </summary>
        public bool RevertTolVisible
        {
            get { return chkRevertTol.Checked; } 
        }

        /// <summary>
        /// When IsLongMinusShort holds, the direction comes from the legs; the checkbox is
        /// consulted only if that branch breaks out without a result.
        /// </summary>
        internal bool Invert {
            get {
                if(IsLongMinusShort) {
                    switch(Method) {
                        // For SpreadLS with both maturities set, the spread is inverted when the
                        // sell leg matures after the buy leg; a missing date on either leg falls
                        // through to the checkbox.
                        case SpreadMethod.SpreadLS:
                        StockInfo bi = DataManager.GetInfo(cmbBuySymbol.Text.Trim());
                        StockInfo si = DataManager.GetInfo(cmbSellSymbol.Text.Trim());


                        if(bi != null && si != null) {

                            if(bi.MaturityDate != DateTime.MinValue &&
                               si.MaturityDate != DateTime.MinValue) {

                                return si.MaturityDate > bi.MaturityDate;
                            }
                        }

                        break;
                        // For the PUC methods the checkbox is ignored: the result is true when the
                        // sell leg resolves and its Asset is not "DAP", otherwise false.
                        case SpreadMethod.PUClongXcallshortMinDollar:
                        case SpreadMethod.PUClongXcallshortMinVol:
                        StockInfo sell = DataManager.GetInfo(cmbSellSymbol.Text.Trim());

                        if (sell != null && sell.Asset != "DAP")
                            return true;

                        return false;
                    }
                }

                // Also reached for all other methods and for SpreadLS legs without usable
                // maturities.
                return chkInvert.Checked;
            }

            set {
                chkInvert.Checked = value;
            }
        }

        /// <summary>
        /// The getter is true if either percentage panel is visible.
        /// </summary>
        protected bool PercentualPartialQtyVisible {
            get {
                return pnlBidPQty.Visible || pnlAskPQty.Visible;
            }

            set {
                // For SpreadStiff and SpreadMakerCross all four quantity panels are hidden
                // whatever value is passed, and the getter will then read false.
                bool hideForceExposure = Strategy == UiStrategy.SpreadStiff || 
                                         Strategy == UiStrategy.SpreadMakerCross;
                if (hideForceExposure)
                {
                    pnlBidPQty.Visible = false;
                    pnlAskPQty.Visible = false;
                    
                    pnlBuyJumpQty.Visible = false;
                    pnlSellJumpQty.Visible = false;

                    return;
                }

                // Otherwise the percentage panels and the jump-quantity panels are mutually
                // exclusive: showing one pair hides the other.
                pnlBidPQty.Visible = value;
                pnlAskPQty.Visible = value;

                pnlBuyJumpQty.Visible = !value;
                pnlSellJumpQty.Visible = !value;
            }
        }

        /// <summary>
        /// Reads the same txtCoef box as Coefficient but parses with the default culture rules and
        /// no injected provider, returning double.MinValue when parsing fails.
        /// </summary>
        protected double InputVolatility {
            get {
                double inputVol;

                if(!double.TryParse(txtCoef.Text, out inputVol)) {
                    return double.MinValue;
                }

                // Non-negative input is taken as a percentage and scaled by one hundredth, e.g. 25
                // becomes about 0.25; negative values are returned unscaled.
                if(inputVol >= 0) {
                    inputVol *= 0.01f;
                }

                return inputVol;
            }
        }

        /// <summary>
        /// Parses with grouping allowed but no sign, decimals or surrounding spaces, so "1,000"
        /// parses under a comma-grouping provider while " 1000" or "10.5" yields 0.
        /// </summary>
        protected long SellQty {
            get {
                IFormatProvider provider = im.Get<IFormatProvider>();
                long sellQty;

                if(long.TryParse(txtSellQty.Text, System.Globalization.NumberStyles.AllowThousands,
                                 provider, out sellQty)) {

                    return sellQty;
                }
                else {
                    // Zero stands for both an empty box and unparsable text; callers cannot tell
                    // them apart.
                    return 0;
                }
            }
        }

        protected long BuyQty {
            get {
                IFormatProvider provider = im.Get<IFormatProvider>();
                long buyQty;

                if(long.TryParse(txtBuyQty.Text, System.Globalization.NumberStyles.AllowThousands,
                                 provider, out buyQty)) {

                    return buyQty;
                }
                else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Every set ends with UpdateGainLossVisibility, so the gain/loss controls are recomputed
        /// whether or not visibility actually changed.
        /// </summary>
        public bool StopCoefVisible {
            get {
                return Utils.IsVisible(pnlStopCoef);
            }
            set {
                Boolean boolchanged = !(this.pnlStopCoef.Visible == value);

                this.pnlStopCoef.Visible = value;

                UpdateGainLossVisibility();
            }
        }

        /// <summary>
        /// Reading is true if either side's simulation table is shown; setting always moves both
        /// together.
        /// </summary>
        private bool SimulationBookVisible {
            get {
                return tlpBuySimul.Visible || tlpSellSimul.Visible;
            }
            set {
                tlpBuySimul.Visible = value;
                tlpSellSimul.Visible = value;
            }
        }

        /// <summary>
        /// True as soon as either stop field has non-blank text, so a half-filled stop still counts
        /// as filled.
        /// </summary>
        private bool StopFilled {
            get {
                return txtStopCoefTrigger.Text.Trim().Length != 0 || 
                       txtStopCoefSend.Text.Trim().Length != 0;
            }
        }

        /// <summary>
        /// Null while no strategy object is attached, thanks to the null-conditional access.
        /// </summary>
        public string ComparerSymbol {
            get {
                return _strat?.ComparerSymbol;
            }
        }

        public string InvComparerSymbol {
            get {
                return _strat?.InvComparerSymbol;
            }
        }

        /// <summary>
        /// Wraps the comparer for display, e.g. "X" becomes " (X)" with a leading space; null or
        /// empty comparer gives null rather than an empty string.
        /// </summary>
        public string ComparerSymbolInsideParens {
            get {
                string comparerSymbol = ComparerSymbol;

                if (!string.IsNullOrEmpty(comparerSymbol))
                    return " (" + comparerSymbol + ")";

                return null;
            }
        }

        public string InvComparerSymbolInsideParens {
            get {
                string comparerSymbol = InvComparerSymbol;

                if (!string.IsNullOrEmpty(comparerSymbol))
                    return " (" + comparerSymbol + ")";

                return null;
            }
        }

        #endregion


        #region Initialization

        /// <summary>
        /// Verifica se o form handles estratégias do estilo
        /// dois pés.<br/>Retortna <b><i>true</i></b> se está habilitado
        /// para emitir ordem de spread.<br/><br/>
        /// Retorna <b><i>false</i></b> caso contrário.
        /// </summary>
        public static bool Handles(UiStrategy strategy) {
            // Decision is delegated entirely to Utils.IsTwoLegSpread.
            return Utils.IsTwoLegSpread(strategy);
        }

        #endregion


        #region Event handlers

        /// <summary>
        /// Buy and sell text handlers run the same sequence; only the underlying caption they
        /// refresh differs.
        /// </summary>
        private void cmbBuySymbol_TextChanged(object sender, EventArgs e) {
            // Called before taking the lock because RequestStrategyValues returns early while
            // _selfUpdate is locked; moving it inside would stop backend requests on typing.
            CheckRequestStrategyValues();

            // The lock marks the following updates as internal so handlers reacting to them can
            // skip re-entrant work until the using block ends.
            using(_selfUpdate.CreateLock()) {
                _updateToleranceControlsSignal.Signal();

                UpdateBuyAndSellLabels();

                // Clearing the ignore state lets coefficient warnings the user dismissed for the
                // previous symbol show again for the new one.
                ParentFrmOrder.UcWarning.ClearWarningIgnore(COEFFICIENT_INTO_MARKET_WARNING);
                ParentFrmOrder.UcWarning.ClearWarningIgnore(COEFFICIENT_OUTOF_MARKET_WARNING);

                // A fresh CancelEventArgs is passed only to satisfy the signature; the cancel
                // result is not read here.
                ValidateSymbols(new CancelEventArgs());
                UpdateBuyUnderlyingCaption();

                // Recalculation is signalled rather than run, so it happens after label and
                // validation updates have settled.
                _updateCalcsSignal.Signal();

                BlockGainSpreadOnFractionarySymbols();

                CheckSymbolEnableVisible();
            }

        }

        private void cmbSellSymbol_TextChanged(object sender, EventArgs e) {
            CheckRequestStrategyValues();

            using(_selfUpdate.CreateLock()) {
                _updateToleranceControlsSignal.Signal();

                UpdateBuyAndSellLabels();

                ParentFrmOrder.UcWarning.ClearWarningIgnore(COEFFICIENT_INTO_MARKET_WARNING);
                ParentFrmOrder.UcWarning.ClearWarningIgnore(COEFFICIENT_OUTOF_MARKET_WARNING);

                ValidateSymbols(new CancelEventArgs());
                UpdateSellUnderlyingCaption();

                _updateCalcsSignal.Signal();

                BlockGainSpreadOnFractionarySymbols();

                CheckSymbolEnableVisible();
            }
        }

        /// <summary>
        /// Leaving a symbol combo commits the entry and runs the heavier per-side checks that
        /// typing does not.
        /// </summary>
        private void cmbBuySymbol_Leave(object sender, EventArgs e) {
            BuySymbolChanged();
        }

        private void cmbSellSymbol_Leave(object sender, EventArgs e) {
            SellSymbolChanged();
        }

        /// <summary>
        /// A valid buy security only refreshes control visibility; the buy-side change chain runs
        /// on leave.
        /// </summary>
        private void cmbBuySymbol_ValidSecuritySet(object sender, ISecurity sec, ISecurity prevSec) {
            CheckSymbolEnableVisible();
        }

        /// <summary>
        /// A valid sell security runs the full sell-side change chain before refreshing control
        /// visibility.
        /// </summary>
        private void cmbSellSymbol_ValidSecuritySet(object sender, ISecurity sec, ISecurity prevSec) {
            SellSymbolChanged();
            CheckSymbolEnableVisible();
        }

        /// <summary>
        /// Underlying edits refresh the caption first, then may request values because the
        /// underlying joins the requested symbol list when its panel is visible.
        /// </summary>
        private void cmbBuyUndSymbol_TextChanged(object sender, EventArgs e) {
            UpdateBuyUnderlyingCaption();
            CheckRequestStrategyValues();
            UpdateBuyAndSellLabels();
        }

        private void cmbSellUndSymbol_TextChanged(object sender, EventArgs e) {
            UpdateSellUnderlyingCaption();
            CheckRequestStrategyValues();
            UpdateBuyAndSellLabels();
        }

        private void chkBuySymbol_CheckedChanged(object sender, EventArgs e) {
            UpdateBuyAndSellLabels();
        }

        private void chkSellSymbol_CheckedChanged(object sender, EventArgs e) {
            UpdateBuyAndSellLabels();
        }

        #endregion


        #region Protected

        /// <summary>
        /// Decides from Method which leg symbol and underlying controls are enabled and visible;
        /// underlying controls default to hidden unless the Gain branch turns them on.
        /// </summary>
        private void CheckSymbolEnableVisible() {
            bool buyUndEnabledVisible = false;
            bool sellUndEnabledVisible = false;

            switch(Method) {
                // Plain and LS spreads never expose the extra symbol controls.
                case SpreadMethod.Spread:
                case SpreadMethod.SpreadLS:
                BuySymbolEnableVisible = false;
                SellSymbolEnableVisible = false;
                break;
                // For the PUC vol method, a leg's control shows only when that leg's Asset is
                // "DI1" and the protocol version is at least 92.
                case SpreadMethod.PUClongXcallshortMinVol:
                {
                    StockInfo buyInfo  = DataManager.GetInfoOrDefault(cmbBuySymbol.Text);
                    StockInfo sellInfo = DataManager.GetInfoOrDefault(cmbSellSymbol.Text);
                    int protocolVersion = ProtocolVersion;

                    BuySymbolEnableVisible = buyInfo.Asset == "DI1" && protocolVersion >= 92;
                    SellSymbolEnableVisible = sellInfo.Asset == "DI1" && protocolVersion >= 92;
                }
                    break;
                // Gain methods expose symbol controls only for non-option legs, and only when the
                // protocol version is at least 100.
                case SpreadMethod.Gain:
                case SpreadMethod.GainLS:
                {
                    int protocolVersion = ProtocolVersion;

                    if (protocolVersion >= 100)
                    {
                        bool buyIsOption = BuyIsOption;
                        bool sellIsOption = SellIsOption;

                        BuySymbolEnableVisible = !buyIsOption;
                        SellSymbolEnableVisible = !sellIsOption;

                        // Both underlying controls appear together in this case, whichever leg is
                        // the option.
                        buyUndEnabledVisible = sellUndEnabledVisible = true;
                    }
                    else
                    {
                        BuySymbolEnableVisible = false;
                        SellSymbolEnableVisible = false;
                    }
                }

                break;
                default:
                BuySymbolEnableVisible = false;
                SellSymbolEnableVisible = false;
                break;
            }

            // Applied after the switch so every method, including default, sets the underlying
            // visibility.
            BuySymbolUndEnableVisible = buyUndEnabledVisible;
            SellSymbolUndEnableVisible = sellUndEnabledVisible;
        }

        /// <summary>
        /// Order matters: the stock/option check may rewrite symbols before DI, work-day, quantity
        /// and method-list updates read them.
        /// </summary>
        private void BuySymbolChanged() {
            CheckIfStockOrOptionSymbolEntered(cmbBuySymbol, cmbBuySymbol.SymbolType,
                                              cmbBuyUndSymbol, SymbolType.Unknown,
                                              cmbSellSymbol, cmbSellSymbol.SymbolType,
                                              OrderSide.Buy);

            // Both sides' work-day controls are refreshed because they depend on the pair, not
            // just on the buy leg.
            CheckDiSymbols();
            UpdateBuyWorkDaysControls();
            CheckUpdateBuyQtyFromMult();
            UpdateSellWorkDaysControls();
            UpdateCmbSpreadMethod();

            switch (Method)
            {
                // Only the PUC vol method needs the DAP start-gain price box, which must follow
                // the tick rules of the DI1 leg.
                case SpreadMethod.PUClongXcallshortMinVol:
                {
                    StockInfo buyInfo  = DataManager.GetInfoOrDefault(cmbBuySymbol.Text);
                    StockInfo sellInfo = DataManager.GetInfoOrDefault(cmbSellSymbol.Text);
                    // If the buy leg is DI1 the box is configured from the buy combo, otherwise
                    // from the sell combo, on the assumption the other leg is the DI1 one.
                    if (buyInfo.Asset == "DI1")
                    {
                        _utils.ReconfigurePriceCtrl(txtDapPriceStartGain, cmbBuySymbol);
                    }
                    else
                    {
                        _utils.ReconfigurePriceCtrl(txtDapPriceStartGain, cmbSellSymbol);
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Mirrors BuySymbolChanged with sides swapped, and also signals a deferred work-day
        /// visibility update, which the buy chain does not.
        /// </summary>
        private void SellSymbolChanged() {
            CheckIfStockOrOptionSymbolEntered(cmbSellSymbol, cmbSellSymbol.SymbolType,
                                              cmbSellUndSymbol, SymbolType.Unknown,
                                              cmbBuySymbol, cmbBuySymbol.SymbolType,
                                              OrderSide.Sell);

            CheckDiSymbols();
            UpdateSellWorkDaysControls();
            CheckUpdateSellQtyFromMult();
            UpdateBuyWorkDaysControls();
            _updateWorkDaysVisibilitySignal.Signal();
            UpdateCmbSpreadMethod();
        }

        private void UpdateBuyUnderlyingCaption() {
            UpdateUnderlyingCaption(lblBuyUnderlyingQty, cmbBuyUndSymbol, 
                                    cmbBuySymbol.Text.Trim(), OrderSide.Buy);
        }

        private void UpdateSellUnderlyingCaption() {
            UpdateUnderlyingCaption(lblSellUnderlyingQty, cmbSellUndSymbol,
                                    cmbSellSymbol.Text.Trim(), OrderSide.Sell);
        }

        /// <summary>
        /// Builds the label for a leg's underlying quantity from the option on the same leg: for a
        /// call or a non-option it names the opposite side, for a put it abbreviates the same side
        /// and appends " (put)".
        /// </summary>
        private void UpdateUnderlyingCaption(Label lblUndSymbol, ComboBox cmbUndSymbol, string otherSym, OrderSide side) {
            string putPar = "";
            StockInfo otherInfo = GetOptionInfo(otherSym);
            string sideAb;

            // A null result covers both an unresolved symbol and a symbol that is not an option,
            // so both are treated like a call.
            if(otherInfo == null || otherInfo.OptionType == PutOrCall.Call) {
                sideAb = Utils.GetSideName(Utils.Inv(side));
            }
            else {
                sideAb = Utils.GetSideAbreviation(side) + ".";
                putPar = " (put)";
            }

            string undSym = cmbUndSymbol.Text.Trim();

            // With an underlying typed the label names it; otherwise it falls back to a generic
            // underlying caption built from resources.
            if(!string.IsNullOrEmpty(undSym)) {
                lblUndSymbol.Text = Properties.Resources.Quantity4 + sideAb + " " + undSym + putPar;
            }
            else {
                lblUndSymbol.Text = string.Format("{0} {1} {2}{3}",
                                                  Properties.Resources.Quantity4,
                                                  Properties.Resources.UnderlyingSecurityAbrev8.ToLower(),
                                                  sideAb, putPar);
            }
        }

        // **DI como legs
        private void CheckDiSymbols() {
            // The OrDefault lookups let the check read IsPxInPoints even when a typed symbol does
            // not resolve.
            ISecurity buySec = DataManager.GetSecurityOrDefault(cmbBuySymbol.Text.Trim());
            ISecurity sellSec = DataManager.GetSecurityOrDefault(cmbSellSymbol.Text.Trim());

            // Only when both legs are priced in points are the financial-limit and gain/loss
            // controls hidden; nothing here shows them again when that stops being true.
            if(buySec.IsPxInPoints && sellSec.IsPxInPoints) {
                SetControlSystemInvisible(_financialLimitHc);
                SetControlSystemInvisible(_gainLossHc);
            }
        }

        /// <summary>
        /// Used only by the Roll method. If the chosen leg is itself a rollover instrument, it is
        /// split into its two futures; otherwise the matching rollover instrument for the two legs
        /// is looked up and placed in the buy underlying.
        /// </summary>
        private void CheckRolloverSymbol(OrderSide side) {
            if(Method != SpreadMethod.Roll) {
                return;
            }

            StockInfo si;

            // The side says which combo holds the symbol to inspect; Unspecified or any other
            // value does nothing.
            switch(side) {
                case OrderSide.Buy:
                si = DataManager.GetInfo(cmbBuySymbol.Text.Trim());
                break;
                case OrderSide.Sell:
                si = DataManager.GetInfo(cmbSellSymbol.Text.Trim());
                break;
                case OrderSide.Unspecified:
                default:
                return;
            }

            if(si != null && si.Rollover) {
                switch(side) {
                    case OrderSide.Buy:
                    // Buying the rollover means buying its long future and selling its short one.
                    BuySymbol = si.FutureLong;
                    SellSymbol = si.FutureShort;
                    break;
                    case OrderSide.Sell:
                    // Selling the rollover reverses the legs: buy the short future, sell the long
                    // one.
                    BuySymbol = si.FutureShort;
                    SellSymbol = si.FutureLong;
                    break;
                }
            }
            else {
                string symA = cmbBuySymbol.Text.Trim();
                string symB = cmbSellSymbol.Text.Trim();
                string roll = GetRolloverSymbol(symA, symB);

                // A found rollover goes into the buy underlying and the sell underlying is
                // cleared, so only one underlying is ever set; the grid is refreshed and the
                // earlier error removed.
                if(roll != null) {
                    cmbBuyUndSymbol.Text = roll;
                    cmbSellUndSymbol.Text = "";
                    _gridLayout.RefreshAllItems();
                    _errorValidator.ValidateSuccess(cmbBuyUndSymbol);
                }
                else {
                    // No match leaves the underlying untouched and flags it with an error naming
                    // both legs.
                    _errorValidator.ValidateError(cmbBuyUndSymbol, 
                                                  string.Format(Properties.Resources.NoRolloverSecurityForXandY,
                                                                symA, symB));
                }
            }
        }

        /// <summary>
        /// Returns the first BmfFut rollover whose short and long futures match the two symbols in
        /// either order, or null when none does.
        /// </summary>
        private string GetRolloverSymbol(string symA, string symB) {
            // The securities map is enumerated under its sync root so it cannot change during the
            // scan.
            using(Safe.Lock(DataManager.SecuritiesSyncRoot)) {
                var nms = DataManager.GetSecurities(SymbolType.BmfFut);

                foreach(StockInfo si in nms.Values) {
                    if(si.Rollover) {
                        if((si.FutureShort == symA && si.FutureLong == symB) ||
                           (si.FutureLong == symA && si.FutureShort == symB)) {

                            return si.Symbol;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Verifica se todas as lernas tem pelo menos 3 caracteres,
        /// e então pede valores da estratégia para o backend.
        /// </summary>
        private void CheckRequestStrategyValues() {
            // Requests are sent only once both legs have at least 3 characters; the length is
            // measured before trimming, so padding spaces count.
            if(cmbBuySymbol.Text.Length >= 3 && cmbSellSymbol.Text.Length >= 3) {
                RequestStrategyValues();
            }
        }

        /// <summary>
        /// Pede valores para o backend pra estratégia de
        /// spread.
        /// </summary>
        private void RequestStrategyValues() {
            // Sends the current set of leg and underlying symbols to the strategy value service
            // and asks for fresh values only if that set changed.
            IStrategyValueRequest requestor = im.Get<IStrategyValueRequest>();
            FrmOrder order = ParentFrmOrder;

            // A missing parent form raises an exception instead of silently skipping the request.
            if (order == null) {
                throw new NullReferenceException("ParentFrmOrder not assigned to FrmSpreadMaker");
            }
            // When either symbol control is disabled on the parent form, no request is made.
            if (order.DisabledControls.ContainsKey("BuySymbol") || order.DisabledControls.ContainsKey("SellSymbol")) {
                return;
            }

            // Skipped during internal updates so programmatic symbol changes do not trigger
            // requests.
            if(_selfUpdate.Locked) {
                return;
            }

            // Records the last symbols sent, untrimmed, before the trimmed list is built.
            _buySymbol = cmbBuySymbol.Text;
            _sellSymbol = cmbSellSymbol.Text;

            // Precisamos mandar o expect de todos os ativos selecionados
            // aqui, inclusive o Underlying
            List<string> symbols = new List<string>();

            symbols.Add(cmbBuySymbol.Text.Trim());
            symbols.Add(cmbSellSymbol.Text.Trim());

            string buyUnd;

            // An underlying is included only while its panel is visible, even if its text is
            // empty.
            if (pnlBuyUndSymbol.Visible) {
                buyUnd = cmbBuyUndSymbol.Text.Trim();
                symbols.Add(buyUnd);
            }

            string sellUnd;

            if (pnlSellUndSymbol.Visible) {
                sellUnd = cmbSellUndSymbol.Text.Trim();
                symbols.Add(sellUnd);
            }

            // SetSymbols reports whether the list differs from the previous one; this avoids
            // repeated requests while the same pair is re-entered.
            var changed = requestor.SetSymbols(symbols);

            if (changed) {
                requestor.RequestStrategyValues();
            }
        }

        /// <summary>
        /// Adds or removes the warning about proclaiming on the stock leg of Gain methods; the call
        /// is timed by a stopwatch guardian for the whole body.
        /// </summary>
        private void ValidateBookDepths() {
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, $"{nameof(FrmSpreadMaker)}.{nameof(ValidateBookDepths)}()"))
            {
                if (ParentFrmOrder == null)
                    return;

                bool addBookDepthWarning = false;

                switch (Method)
                {
                    case SpreadMethod.GainLS:
                    case SpreadMethod.Gain:
                    {
                        // The check only applies when proclaiming is on; in every other case the
                        // warning is removed at the end.
                        if (chkProclaim.Checked)
                        {
                            int buyBookDepth = 0;
                            int sellBookDepth = 0;

                            // A missing selection counts as depth 0, which never triggers the
                            // warning.
                            if (cmbBuyBookDepth.SelectedItem != null)
                            {
                                buyBookDepth = ((DataItem<int>)cmbBuyBookDepth.SelectedItem).Value;
                            }

                            if (cmbSellBookDepth.SelectedItem != null)
                            {
                                sellBookDepth = ((DataItem<int>)cmbSellBookDepth.SelectedItem).Value;
                            }

                            bool stockAsked = false;

                            // Stock bought against an option sold with depth above 0 warns, unless
                            // a loaded order already had that same depth in BookDepth2, so
                            // reopening an order does not warn again.
                            if (BuyIsStock && SellIsOption && buyBookDepth > 0)
                            {
                                if (_loadedVirtualOrder == null || _loadedVirtualOrder.BookDepth2 != buyBookDepth)
                                {
                                    stockAsked = true;
                                }
                            }

                            // The mirrored case checks the sell depth against BookDepth1 of the
                            // loaded order.
                            if (SellIsStock && BuyIsOption && sellBookDepth > 0)
                            {
                                if (_loadedVirtualOrder == null || _loadedVirtualOrder.BookDepth1 != sellBookDepth)
                                {
                                    stockAsked = true;
                                }
                            }

                            // The warning is keyed by a constant so later calls can remove it.
                            if (stockAsked)
                            {
                                ParentFrmOrder.UcWarning.AddWarning(BUY_SELL_VOL_STOCK_PROCLAIM_WARNING,
                                    "Evite apregoar na perna da ação numa operação de compra/venda de VOL. " +
                                    "Apregoe apenas na perna menos líquida (opção), caso contrário aumentará " +
                                    "o risco de que o Robô desperne e seja obrigado a tomar uma oferta " +
                                    "significativamente pior.");

                                addBookDepthWarning = true;
                            }
                        }
                    }
                    break;
                    case SpreadMethod.Spread:
                    case SpreadMethod.SpreadLS:
                    default:
                    break;

                }

                // Runs for every method, so changing the method or unchecking proclaim clears a
                // warning left from before.
                if (!addBookDepthWarning)
                {

                    ParentFrmOrder.UcWarning.RemoveWarning(BUY_SELL_VOL_STOCK_PROCLAIM_WARNING);
                }
            }
        }
        #endregion
    }
}
