/*
 * Edits conditional orders (OCO and multi-sniper) as a list of symbol legs plus a client account,
 * partial quantity and optional start and end times, and converts them to and from a VirtualOrder.
 * The constructor wires the error and warning validators, a TimeUpdate for the two time pickers,
 * and an OrderFormUtils helper that most leg parsing goes through. ParentFrmOrder must be assigned
 * before the Strategy setter, ValidateFields or the online-help calls run, because those read
 * ParentFrmOrder. That setter also initialises the leg list and starts it with two legs. When an
 * existing order is loaded, SetVirtualOrderLoaded keeps it in _loadedVirtualOrder.
 * BuildVirtualOrder then uses it as a template, and ValidateQtyProportions uses it as the quantity
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using IxnoZa.Structures;

using LorraLin.Common.Utils;

using Logger = LorraLin.Logging.Log;

namespace LorraLin.Interface.Core {

    internal class FrmConditionOrders : FrmStrategyBase, IOrderForm {

        /// <summary>
        /// Floor for the client height in UpdateFormSize, 41 + 149 = 190 pixels.
        /// </summary>
        private const int MIN_HEIGHT = 41 + 149;
        /// <summary>
        /// Set only by SetVirtualOrderLoaded; while null, BuildVirtualOrder starts from an empty
        /// order and ValidateQtyProportions does nothing.
        /// </summary>
        private VirtualOrder _loadedVirtualOrder;
        private TimeUpdate _timeUpdate;

        private System.ComponentModel.IContainer components;
        private UcSymbolList ucSymbolList;
        private System.Windows.Forms.ComboBox cmbClient;
        private System.Windows.Forms.Label lblClient;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lblPartialQty;
        private System.Windows.Forms.NumericUpDown nudPartialQty;
        private System.Windows.Forms.PictureBox picAboutStrategy;
        private System.Windows.Forms.ErrorProvider warningProvider;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.TableLayoutPanel tlpAboutStrategy;
        private System.Windows.Forms.DateTimePicker dtpEndTime;
        private System.Windows.Forms.CheckBox chkEndTime;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.CheckBox chkStartTime;
        private System.Windows.Forms.Label lblDiv0;
        private System.Windows.Forms.LinkLabel lblAboutStrategy;

        public FrmConditionOrders(LorraLin.Common.Utils.IRegistry context) : base(context) {
            InitializeComponent();

            ucSymbolList.Width = 500;

            // Errors and warnings have separate validators and providers, so a warning icon never
            // blocks the error check in ValidateFields.
            this._errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            this._errorValidator.FormatProvider = Registry.Get<System.IFormatProvider>();

            this._warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
            this._errorValidator.FormatProvider = Registry.Get<System.IFormatProvider>();

            this._timeUpdate = new TimeUpdate(Registry);
            this._timeUpdate.Validator = _errorValidator;
            this._timeUpdate.DtpStartTime = dtpStartTime;
            this._timeUpdate.DtpEndTime = dtpEndTime;

            chkStartTime.Text = Properties.Resources.StartTimeTitle;

            // Start time is set up through TimeUpdate, and the end-time box is set up as an "until
            // end of day" checkbox; the flags are passed on as given.
            _timeUpdate.SetChkStartTime(chkStartTime, true, false);
            _timeUpdate.SetChkUntilEndOfDay(chkEndTime, true, true);

            // The helper is created after the validators and TimeUpdate because Init receives
            // both.
            _utils = new OrderFormUtils();
            _utils.Init(context, errorProvider, _errorValidator, _timeUpdate);
            _utils.WarningValidator = _warningValidator;
            _utils.WarningProvider = warningProvider;

            OrderUtils = _utils;

            // Hides the leg-list columns this form never reads; only symbol, side, quantity, price
            // and financial limit are used in BuildVirtualOrder.
            ucSymbolList.BookDepthVisible = false;
            ucSymbolList.WorkDaysVisible = false;
            ucSymbolList.WorkDays2Visible = false;
            ucSymbolList.MinParticipationVisible = false;
            ucSymbolList.RatesVisible = false;
            ucSymbolList.PriceVisible = true;
            ucSymbolList.MissLegQtysVisible = false;
            ucSymbolList.JumpQtyVisible = false;
            ucSymbolList.QtyMultVisible = false;
            ucSymbolList.MissLegPartialVisible = false;

            _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient, 0);
            _utils.AddValidatedControl(cmbClient);

            // Runs after the client combo is registered so the default validating settings cover
            // it.
            this._utils.ApplyDefaultValidatingSettings();

            AfterConstructorInit();
        }

        /// <summary>
        /// Counts only the legs the symbol list treats as effective, not the empty extra row.
        /// </summary>
        public override int NumValidLegs { get { return ucSymbolList.NumEffectiveLegs; } }

        /// <summary>
        /// When a loaded order exists, the proportion warning is refreshed first, then every leg
        /// re-validates before its error texts are read back from errorProvider.
        /// </summary>
        string IOrderForm.ValidateFields() {
            ValidateQtyProportions();
            ucSymbolList.ValidateControls();

            var lineErrors = new StringBuilder();
            // The flag is cleared once a leg with an error is found; a cleared flag makes the
            // method return the leg text instead of the base validation result.
            bool hasLineErrors = true;

            for (var i = 0; i < ucSymbolList.NumLegs; i++) {
                var leg = ucSymbolList.Legs[i];

                // A leg counts only if one of its four controls is enabled and carries an error.
                // Once it counts, all four error texts are listed, whether enabled or not. The
                // break means only the first such leg is reported, e.g. "{Line_Table} #2:
                // {Quantity}: {error}. ".
                if (leg.cmbSymbol.Enabled && !string.IsNullOrEmpty(errorProvider.GetError(leg.cmbSymbol))
                    || leg.rbtBuy.Enabled && !string.IsNullOrEmpty(errorProvider.GetError(leg.rbtBuy))
                    || leg.nudQty.Enabled && !string.IsNullOrEmpty(errorProvider.GetError(leg.nudQty))
                    || leg.nudPrice.Enabled && !string.IsNullOrEmpty(errorProvider.GetError(leg.nudPrice))) {

                    lineErrors.AppendFormat(Properties.Resources.Line_Table + " #{0}: ", i + 1);

                    if (!string.IsNullOrEmpty(errorProvider.GetError(leg.cmbSymbol))) {
                        lineErrors.AppendFormat("{0}: {1}. ", Properties.Resources.Symbol, errorProvider.GetError(leg.cmbSymbol));
                    }
                    if (!string.IsNullOrEmpty(errorProvider.GetError(leg.rbtBuy))) {
                        lineErrors.AppendFormat("{0} ({1}/{2}): {3}. ", Properties.Resources.Side, Properties.Resources.Buy1, Properties.Resources.Sell1, errorProvider.GetError(leg.rbtBuy));
                    }
                    if (!string.IsNullOrEmpty(errorProvider.GetError(leg.nudQty))) {
                        lineErrors.AppendFormat("{0}: {1}. ", Properties.Resources.Quantity, errorProvider.GetError(leg.nudQty));
                    }
                    if (!string.IsNullOrEmpty(errorProvider.GetError(leg.nudPrice))) {
                        lineErrors.AppendFormat("{0}: {1}. ", Utils.FromControlText(Properties.Resources.Price), errorProvider.GetError(leg.nudPrice));
                    }

                    hasLineErrors = false;
                    break;
                }
            }

            if (lineErrors.Length != 0) {
                Logger.Error("There are errors in MultiSniper ticket: {0}", lineErrors);
            }

            if (!hasLineErrors) {
                return lineErrors.ToString();
            }

            // Reached only when no leg has an error, so the base class checks the rest of the
            // form.
            return base.ValidateFields();
        }

        void IOrderForm.TicketClosed() {
        }

        /// <summary>
        /// This order form don't have optional controls, so return FALSE for any control name
        /// </summary>
        bool IOrderForm.EnableControl(string controlName, string text, bool enabled) {
            return false;
        }


        /// <summary>
        /// Partial quantity is enabled first and then turned off only for OCO, so a switch from OCO
        /// back to multi-sniper enables it again.
        /// </summary>
        UiStrategy IOrderForm.Strategy {
            set {
                lblPartialQty.Enabled = true;
                nudPartialQty.Enabled = true;

                // The link text is built as "Sobre '<strategy name>'", replacing the designer's
                // placeholder.
                lblAboutStrategy.Text = string.Format("Sobre '{0}'", Utils.GetStrategyName(value, false));
                UcOnlineHelp onlineHelp = ParentFrmOrder.OnlineHelp;

                switch (value) {
                case UiStrategy.Oco:
                    lblPartialQty.Enabled = false;
                    nudPartialQty.Enabled = false;

                    onlineHelp.SetHelpText(lblAboutStrategy, OnlineHelpTexts.StrategyOco);
                    break;

                case UiStrategy.MultiSniper:
                    onlineHelp.SetHelpText(lblAboutStrategy, OnlineHelpTexts.StrategyMultiSniper);
                    break;

                // These two strategies only get a help text here; Handles does not claim them.
                case UiStrategy.OtdSlices:
                case UiStrategy.OtdParticipation:
                    onlineHelp.SetHelpText(lblAboutStrategy, OnlineHelpTexts.StrategyOtd);
                    break;

                }
                ucSymbolList.UpdateSize();

                UpdateOnlineHelp();
            }
        }

        int IOrderForm.JumpQty { set { } }
        void IOrderForm.UpdateForm() { }
        /// <summary>
        /// Resets the times, asks the symbol list to refresh its symbols, and lets the helper clear
        /// its own state for the new order.
        /// </summary>
        void IOrderForm.NewVirtualOrder() {
            _timeUpdate.OnNew();
            ucSymbolList.ScheduleUpdateSymbols();
            ucSymbolList.ScrollDownOnNewLine = true;

            _utils.NewVirtualOrder();
        }

        VirtualOrder IOrderForm.BuildVirtualOrder(ExportOptions options) {

            VirtualOrder vo;

            // A loaded order is copied so fields this form does not edit (account details, other
            // settings) carry over. Its per-leg lists are cleared and rebuilt from the rows.
            // BookDepths and WorkDays are left empty.
            if (_loadedVirtualOrder != null) {
                vo = new VirtualOrder(_loadedVirtualOrder);
                vo.Symbols.Clear();
                vo.OrderSides.Clear();
                vo.OrderQtys.Clear();
                vo.BookDepths.Clear();
                vo.WorkDays.Clear();
                vo.PriceLimits.Clear();
                vo.FinancialLims.Clear();

                vo.LegSymbols.Clear();
                vo.LegSides.Clear();

            } else {
                vo = new VirtualOrder();
            }

            for( int i = 0; i < ucSymbolList.NumEffectiveLegs; i++) {
                var leg = ucSymbolList.Legs[i];
                OrderSide orderSide = OrderSide.Null;

                // Legs without data are skipped, so every list added to below gets one entry per
                // filled leg, and the lists stay aligned with each other.
                if (leg.HasData()) {
                    vo.Symbols.Add(leg.cmbSymbol.Text);

                    // Any leg whose buy button is not checked is sent as a sell.
                    if (leg.rbtBuy.Checked) {
                        orderSide = OrderSide.Buy;
                    } else {
                        orderSide = OrderSide.Sell;
                    }
                    vo.OrderSides.Add(orderSide);

                    _utils.AddRolloverLegs(leg.cmbSymbol.Text, orderSide, ref vo);

                    // An unparsable financial limit becomes NaN and a quantity becomes 0;
                    // ImportVirtualOrder shows both as blank.
                    vo.FinancialLims.Add(_utils.ParseFloatOrDefault(leg.nudFinancialLim.Text, float.NaN));
                    vo.OrderQtys.Add(_utils.ParseLongOrDefault(leg.nudQty.Text, 0L));

                    _utils.AddPriceToList(vo.PriceLimits, leg.nudPrice);
                }
            }

            // Disabled for OCO, so an OCO order keeps the template's or default partial quantity.
            if (nudPartialQty.Enabled) vo.PartialQty = (int)nudPartialQty.Value;

            // The picker value is used unless the box is unchecked and SuppressAutoFields is set.
            // Only that case writes DateTime.MinValue, which ImportVirtualOrder reads back as
            // unchecked.
            if (chkStartTime.Checked || (options & ExportOptions.SuppressAutoFields) == 0) {
                vo.StartTime = dtpStartTime.Value;
            } else {
                vo.StartTime = DateTime.MinValue;
            }

            if (chkEndTime.Checked || (options & ExportOptions.SuppressAutoFields) == 0) {
                vo.Endtime = dtpEndTime.Value;
            } else {
                vo.Endtime = DateTime.MinValue;
            }

            _utils.GetClientAccount(cmbClient, ref vo);

            // Only OCO and multi-sniper set TargetStrategy; any other strategy leaves the copied
            // or default value.
            switch (ParentFrmOrder.Strategy) {
            case UiStrategy.Oco:
                vo.TargetStrategy = StrategyAlgorithm.OCO;
                break;

            case UiStrategy.MultiSniper:
                vo.TargetStrategy = StrategyAlgorithm.MultiSniper;
                break;
            }

            return vo;
        }

        /// <summary>
        /// Symbols are trimmed and empty ones dropped, so an index in this list can differ from the
        /// leg index when a middle leg is blank.
        /// </summary>
        IEnumerable<string> IOrderForm.Symbols {
            get {
                List<string> list = new List<string>();
                for (int i = 0; i < ucSymbolList.NumEffectiveLegs; i++) {
                    string s = ucSymbolList.Legs[i].cmbSymbol.Text.Trim();
                    if (!string.IsNullOrEmpty(s)) {
                        list.Add(s);
                    }
                }
                return list;
            }
            // Adds legs as needed so each symbol gets a row; it never removes rows, and rows
            // beyond the given symbols keep their text.
            set {
                int i = 0;
                foreach (var s in value) {
                    if (ucSymbolList.NumLegs <= i) {
                        ucSymbolList.NumLegs = i + 1;
                    }
                    ucSymbolList.Legs[i].cmbSymbol.Text = s;
                    i++;
                }
            }
        }
        List<SymbolType> IOrderForm.SymbolTypes {
            get {
                var list = new List<SymbolType>(ucSymbolList.NumEffectiveLegs);
                foreach (var leg in ucSymbolList.EffectiveLegs) {
                    list.Add(leg.cmbSymbol.SymbolType);
                }
                return list;
            }
            // Assigns types in order and stops at whichever runs out first, the effective legs or
            // the given list.
            set {
                int i = 0;
                foreach (var leg in ucSymbolList.EffectiveLegs) {
                    if (value.Count <= i) break;
                    leg.cmbSymbol.SymbolType = value[i];
                    i++;
                }
            }
        }
        IEnumerable<string> IOrderForm.LegsDescription { get { return ((IOrderForm)this).Symbols; } }
        double IOrderForm.PriceLimit { set { } }
        string IOrderForm.ClientAccount {
            set {
                DataItem<string>.SetSelectedItemOrText(cmbClient, value);
            }
        }

        bool IOrderForm.Visible { get { return this.Visible; } set { this.Visible = value; } }
        bool IOrderForm.AllowResizing { get { return true; } }
        bool IOrderForm.Proclaim { get { return true; } set { } }
        /// <summary>
        /// Each get returns a new empty list; the setter ignores its value.
        /// </summary>
        List<SpreadMethod> IOrderForm.HiddenSpreadMethods { get { return new List<SpreadMethod>(); } set { } }

        public void SetQuantity(int legIndex, double qty) {
            Logger.Error("FrmConditionOrders can't have it's quantity assigned", legIndex);
        }

        bool IOrderForm.Handles(UiStrategy strategy) {
            return Handles(strategy);
        }

        /// <summary>
        /// Locks the leg structure and client of a loaded order, so only quantities, prices, sides
        /// and times stay editable. The stored order becomes the template and the quantity
        /// reference.
        /// </summary>
        public override void SetVirtualOrderLoaded(VirtualOrder vo) {
            base.SetVirtualOrderLoaded(vo);
            ucSymbolList.AutomaticExtraLeg = false;
            ucSymbolList.SymbolsEnabled = false;
            ucSymbolList.RemoveLegVisible = false;
            cmbClient.Enabled = false;

            _loadedVirtualOrder = vo;

            ucSymbolList.UpdateSize();
            UpdateFormSize();
        }

        /// <summary>
        /// Returns at once unless EditedFields is requested. Symbols and PriceLimits are indexed by
        /// every side position, so they must hold at least as many entries as OrderSides.
        /// </summary>
        void IOrderForm.ImportVirtualOrder(VirtualOrder vo, ImportOptions options) {
            if ((options & ImportOptions.EditedFields) == 0) {
                return;
            }

            int sides = vo.OrderSides.Count;

            // Shows at least two legs; e.g. an order with one side still gets a second row.
            ucSymbolList.NumLegs = Math.Max(2, sides);

            for (int i = 0; i < sides; i++) {
                ucSymbolList.Legs[i].cmbSymbol.Text = vo.Symbols[i];
                _utils.ResetProportionalQtys(ucSymbolList.Legs[i].cmbSymbol);
                var security = Feeding.FeedDataMngr.GetSecurityBySymbolOrDefault(ucSymbolList.Legs[i].cmbSymbol.Text.Trim());

                // Any side other than Buy checks the sell button.
                if (vo.OrderSides[i] == OrderSide.Buy) {
                    ucSymbolList.Legs[i].rbtBuy.Checked = true;
                } else {
                    ucSymbolList.Legs[i].rbtSell.Checked = true;
                }
                _utils.SetPrice(security, ucSymbolList.Legs[i].nudPrice, vo.PriceLimits[i]);

                _utils.UpdatePriceControlsFromSymbol(ucSymbolList.Legs[i].cmbSymbol);
            }

            nudPartialQty.Value = vo.PartialQty;

            // The account is assigned only when either exchange account is present, so an order
            // without accounts keeps the current selection.
            if (vo.BVSPAccount != null || vo.BMFAccount != null) {
                _utils.AssignClientAccount(cmbClient, vo.BVSPAccount, vo.BMFAccount, Properties.Resources.ImportVirtualOrder);
            }

            // MinValue means no time was set, so the checkbox is cleared. Any other value goes
            // through Utils.CreateTodayDateTime before it is shown.
            if (vo.StartTime != DateTime.MinValue) {
                dtpStartTime.Value = Utils.CreateTodayDateTime(vo.StartTime);
                chkStartTime.Checked = true;
            } else {
                chkStartTime.Checked = false;
            }

            if (vo.Endtime != DateTime.MinValue) {
                dtpEndTime.Value = Utils.CreateTodayDateTime(vo.Endtime);
                chkEndTime.Checked = true;
            } else {
                chkEndTime.Checked = false;
            }

            // Runs after all sides are set so each leg's buy/sell state reflects the imported
            // values.
            foreach (var leg in ucSymbolList.EffectiveLegs) {
                leg.UpdateBuySellState();
            }

            // This loop covers every leg shown, including a second row added by the Math.Max
            // above. The Count checks blank any leg the order has no value for.
            int numQtys = ucSymbolList.NumLegs;
            for (int i = 0; i < numQtys; i++) {
                if (vo.OrderQtys.Count > i && vo.OrderQtys[i] != 0) {
                    // Zero shows as blank; other quantities use "N0", e.g. 1500 shows as "1,500"
                    // under an English culture.
                    ucSymbolList.Legs[i].nudQty.Text = vo.OrderQtys[i].ToString("N0");
                } else {
                    ucSymbolList.Legs[i].nudQty.Text = "";
                }

                // Zero and NaN both show as blank; NaN is what BuildVirtualOrder stores for an
                // unparsable limit.
                if (vo.FinancialLims.Count > i && vo.FinancialLims[i] != 0f && !float.IsNaN(vo.FinancialLims[i])) {
                    var security = Feeding.FeedDataMngr.GetSecurityBySymbolOrDefault(ucSymbolList.Legs[i].cmbSymbol.Text.Trim());
                    _utils.SetPrice(security, ucSymbolList.Legs[i].nudFinancialLim, vo.FinancialLims[i]);
                } else {
                    ucSymbolList.Legs[i].nudFinancialLim.Text = "";
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConditionOrders));
            this.ucSymbolList = new UcSymbolList();
            this.cmbClient = new System.Windows.Forms.ComboBox();
            this.lblClient = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.nudPartialQty = new System.Windows.Forms.NumericUpDown();
            this.lblPartialQty = new System.Windows.Forms.Label();
            this.picAboutStrategy = new System.Windows.Forms.PictureBox();
            this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.lblDiv0 = new System.Windows.Forms.Label();
            this.chkStartTime = new System.Windows.Forms.CheckBox();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.chkEndTime = new System.Windows.Forms.CheckBox();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.tlpAboutStrategy = new System.Windows.Forms.TableLayoutPanel();
            this.lblAboutStrategy = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
            this.tlp.SuspendLayout();
            this.tlpAboutStrategy.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucSymbolList
            // 
            this.ucSymbolList.AutomaticExtraLeg = true;
            this.ucSymbolList.BackColor = System.Drawing.Color.White;
            this.ucSymbolList.BookDepthDefault = 0;
            this.ucSymbolList.BookDepthEnabled = true;
            this.ucSymbolList.BookDepthVisible = false;
            this.tlp.SetColumnSpan(this.ucSymbolList, 3);
            this.ucSymbolList.FillSymbols = true;
            this.ucSymbolList.HasBookDepth0 = true;
            this.ucSymbolList.JumpQtyDefault = 0;
            this.ucSymbolList.JumpQtyVisible = false;
            this.ucSymbolList.Location = new System.Drawing.Point(4, 4);
            this.ucSymbolList.ManualWorkDays = false;
            this.ucSymbolList.ManualWorkDays2 = false;
            this.ucSymbolList.Margin = new System.Windows.Forms.Padding(4);
            this.ucSymbolList.MaxBookDepth = 2147483647;
            this.ucSymbolList.MaxHeight = 2147483647;
            this.ucSymbolList.MaxLegs = 6;
            this.ucSymbolList.MissLegQtysVisible = false;
            this.ucSymbolList.Name = "ucSymbolList";
            this.ucSymbolList.OrderSideTitle = "B/S";
            this.ucSymbolList.QtyMultVisible = false;
            this.ucSymbolList.RatesVisible = false;
            this.ucSymbolList.RemoveLegVisible = true;
            this.ucSymbolList.ScrollDownOnNewLine = true;
            this.ucSymbolList.Size = new System.Drawing.Size(468, 59);
            this.ucSymbolList.TabIndex = 1;
            this.ucSymbolList.WorkDaysVisible = false;
            this.ucSymbolList.Resize += new System.EventHandler(this.ucSymbolList_Resize);
            // 
            // cmbClient
            // 
            this.cmbClient.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbClient, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.cmbClient.Location = new System.Drawing.Point(185, 105);
            this.cmbClient.Margin = new System.Windows.Forms.Padding(24, 3, 3, 18);
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.Size = new System.Drawing.Size(126, 21);
            this.cmbClient.TabIndex = 70;
            // 
            // lblClient
            // 
            this.lblClient.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblClient.AutoEllipsis = true;
            this.lblClient.BackColor = System.Drawing.Color.Transparent;
            this.lblClient.Location = new System.Drawing.Point(185, 87);
            this.lblClient.Margin = new System.Windows.Forms.Padding(24, 0, 3, 0);
            this.lblClient.Name = "lblClient";
            this.lblClient.Size = new System.Drawing.Size(125, 15);
            this.lblClient.TabIndex = 71;
            this.lblClient.Text = "Cliente";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.SetIconAlignment(this.nudPartialQty, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.nudPartialQty.Location = new System.Drawing.Point(185, 174);
            this.nudPartialQty.Margin = new System.Windows.Forms.Padding(24, 3, 3, 3);
            this.nudPartialQty.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudPartialQty.Name = "nudPartialQty";
            this.nudPartialQty.Size = new System.Drawing.Size(126, 20);
            this.nudPartialQty.TabIndex = 79;
            this.nudPartialQty.ThousandsSeparator = true;
            // 
            // lblPartialQty
            // 
            this.lblPartialQty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPartialQty.AutoEllipsis = true;
            this.lblPartialQty.BackColor = System.Drawing.Color.Transparent;
            this.lblPartialQty.Location = new System.Drawing.Point(185, 156);
            this.lblPartialQty.Margin = new System.Windows.Forms.Padding(24, 0, 3, 0);
            this.lblPartialQty.Name = "lblPartialQty";
            this.lblPartialQty.Size = new System.Drawing.Size(125, 15);
            this.lblPartialQty.TabIndex = 71;
            this.lblPartialQty.Text = "Quantidade parcial";
            // 
            // picAboutStrategy
            // 
            this.picAboutStrategy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picAboutStrategy.Image = global::LorraLin.Interface.Core.Properties.Resources.symbol_information;
            this.picAboutStrategy.Location = new System.Drawing.Point(10, 2);
            this.picAboutStrategy.Margin = new System.Windows.Forms.Padding(5, 2, 0, 3);
            this.picAboutStrategy.Name = "picAboutStrategy";
            this.picAboutStrategy.Size = new System.Drawing.Size(18, 18);
            this.picAboutStrategy.TabIndex = 82;
            this.picAboutStrategy.TabStop = false;
            // 
            // warningProvider
            // 
            this.warningProvider.ContainerControl = this;
            this.warningProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("warningProvider.Icon")));
            // 
            // tlp
            // 
            this.tlp.AutoSize = true;
            this.tlp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlp.ColumnCount = 3;
            this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlp.Controls.Add(this.ucSymbolList, 0, 0);
            this.tlp.Controls.Add(this.lblDiv0, 0, 1);
            this.tlp.Controls.Add(this.chkStartTime, 2, 2);
            this.tlp.Controls.Add(this.dtpStartTime, 2, 3);
            this.tlp.Controls.Add(this.chkEndTime, 2, 5);
            this.tlp.Controls.Add(this.dtpEndTime, 2, 6);
            this.tlp.Controls.Add(this.lblClient, 1, 2);
            this.tlp.Controls.Add(this.cmbClient, 1, 3);
            this.tlp.Controls.Add(this.lblPartialQty, 1, 5);
            this.tlp.Controls.Add(this.nudPartialQty, 1, 6);
            this.tlp.Controls.Add(this.tlpAboutStrategy, 2, 7);
            this.tlp.Location = new System.Drawing.Point(3, 2);
            this.tlp.Margin = new System.Windows.Forms.Padding(2);
            this.tlp.Name = "tlp";
            this.tlp.RowCount = 8;
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.Size = new System.Drawing.Size(530, 233);
            this.tlp.TabIndex = 83;
            // 
            // lblDiv0
            // 
            this.lblDiv0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(128)))), ((int)(((byte)(209)))));
            this.tlp.SetColumnSpan(this.lblDiv0, 3);
            this.lblDiv0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDiv0.Location = new System.Drawing.Point(3, 75);
            this.lblDiv0.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.lblDiv0.Name = "lblDiv0";
            this.lblDiv0.Size = new System.Drawing.Size(524, 1);
            this.lblDiv0.TabIndex = 80;
            // 
            // chkStartTime
            // 
            this.chkStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkStartTime.AutoEllipsis = true;
            this.chkStartTime.BackColor = System.Drawing.Color.Transparent;
            this.chkStartTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkStartTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkStartTime.Location = new System.Drawing.Point(338, 87);
            this.chkStartTime.Margin = new System.Windows.Forms.Padding(24, 3, 0, 0);
            this.chkStartTime.Name = "chkStartTime";
            this.chkStartTime.Size = new System.Drawing.Size(135, 15);
            this.chkStartTime.TabIndex = 86;
            this.chkStartTime.Text = "# Start time";
            this.chkStartTime.UseVisualStyleBackColor = false;
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStartTime.Location = new System.Drawing.Point(338, 105);
            this.dtpStartTime.Margin = new System.Windows.Forms.Padding(24, 3, 3, 28);
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.Size = new System.Drawing.Size(110, 20);
            this.dtpStartTime.TabIndex = 84;
            // 
            // chkEndTime
            // 
            this.chkEndTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkEndTime.AutoEllipsis = true;
            this.chkEndTime.BackColor = System.Drawing.Color.Transparent;
            this.chkEndTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkEndTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkEndTime.Location = new System.Drawing.Point(338, 156);
            this.chkEndTime.Margin = new System.Windows.Forms.Padding(24, 3, 26, 0);
            this.chkEndTime.Name = "chkEndTime";
            this.chkEndTime.Size = new System.Drawing.Size(112, 15);
            this.chkEndTime.TabIndex = 85;
            this.chkEndTime.Text = "# End time";
            this.chkEndTime.UseVisualStyleBackColor = false;
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpEndTime.Location = new System.Drawing.Point(338, 174);
            this.dtpEndTime.Margin = new System.Windows.Forms.Padding(24, 3, 26, 3);
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
            this.dtpEndTime.Size = new System.Drawing.Size(110, 20);
            this.dtpEndTime.TabIndex = 87;
            // 
            // tlpAboutStrategy
            // 
            this.tlpAboutStrategy.ColumnCount = 2;
            this.tlpAboutStrategy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAboutStrategy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpAboutStrategy.Controls.Add(this.lblAboutStrategy, 0, 0);
            this.tlpAboutStrategy.Controls.Add(this.picAboutStrategy, 0, 0);
            this.tlpAboutStrategy.Location = new System.Drawing.Point(316, 199);
            this.tlpAboutStrategy.Margin = new System.Windows.Forms.Padding(2);
            this.tlpAboutStrategy.Name = "tlpAboutStrategy";
            this.tlpAboutStrategy.RowCount = 1;
            this.tlpAboutStrategy.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAboutStrategy.Size = new System.Drawing.Size(135, 32);
            this.tlpAboutStrategy.TabIndex = 84;
            // 
            // lblAboutStrategy
            // 
            this.lblAboutStrategy.ActiveLinkColor = System.Drawing.Color.DodgerBlue;
            this.lblAboutStrategy.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAboutStrategy.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lblAboutStrategy.LinkColor = System.Drawing.Color.Black;
            this.lblAboutStrategy.Location = new System.Drawing.Point(29, 4);
            this.lblAboutStrategy.Margin = new System.Windows.Forms.Padding(1, 4, 3, 0);
            this.lblAboutStrategy.Name = "lblAboutStrategy";
            this.lblAboutStrategy.Size = new System.Drawing.Size(103, 28);
            this.lblAboutStrategy.TabIndex = 136;
            this.lblAboutStrategy.TabStop = true;
            this.lblAboutStrategy.Text = "# Sobre \'Estrategia\'";
            this.lblAboutStrategy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAboutStrategy_LinkClicked);
            // 
            // FrmConditionOrders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(534, 249);
            this.Controls.Add(this.tlp);
            this.Name = "FrmConditionOrders";
            this.Sides = new IxnoZa.Structures.OrderSide[0];
            this.Text = "FrmOco";
            this.UserHiddenControlNames = ((System.Collections.Generic.List<string>)(resources.GetObject("$this.UserHiddenControlNames")));
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
            this.tlp.ResumeLayout(false);
            this.tlpAboutStrategy.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Base is set first because UpdateOnlineHelp and CreateNavigator read ParentFrmOrder. The
        /// list must be initialised with the helper before NumLegs is set to its starting value of
        /// two.
        /// </summary>
        public override FrmOrder ParentFrmOrder {
            set {
                base.ParentFrmOrder = value;
                _utils.ParentFrmOrder = value;

                UpdateOnlineHelp();
                CreateNavigator();

                _utils.TimeUpdate = _timeUpdate;
                ucSymbolList.Init(_utils, ParentFrmOrder.OnlineHelp);
                ucSymbolList.NumLegs = 2;
            }
        }

        /// <summary>
        /// Default columns for multi-edit views of this form.
        /// </summary>
        public List<string> GetMultiEditColumnDefault() {
            return new List<string>() { "Side", "Symbol", "OrderQty", "BuySymbol", "SellSymbol" };
        }

        /// <summary>
        /// This form has no self-update lock; callers get null.
        /// </summary>
        public IDisposable CreateSelfUpdateLock() {
            return null;
        }

        # region Methods
        /// <summary>
        /// Sizes the form to the table plus margins. E.g. with tlp.Bottom = 235, Left = 3 and Width
        /// = 530: height 241, size 533 x 249. A bottom of 150 gives 156, which is raised to 190, so
        /// the height becomes 198. MinimumSize follows, so the user cannot shrink it below the
        /// layout.
        /// </summary>
        public void UpdateFormSize() {
            int height = tlp.Bottom + 6;
            int width = tlp.Width;
            if (height < MIN_HEIGHT) {
                height = MIN_HEIGHT;
            }
            var size = new Size(width + tlp.Left, height + 8);
            ClientSize = size;
            MinimumSize = size;
        }

        /// <summary>
        /// Static so the owning order form can pick this panel for a strategy before creating it.
        /// </summary>
        public static bool Handles(UiStrategy strategy) {
            if (strategy == UiStrategy.Oco
                || strategy == UiStrategy.MultiSniper) {
                return true;
            }
            return false;
        }
        #endregion

        private void UpdateOnlineHelp() {
            UcOnlineHelp onlineHelp = ParentFrmOrder.OnlineHelp;

            onlineHelp.SetHelpText(cmbClient, OnlineHelpTexts.ClientAccount);
            onlineHelp.SetRelatedControl(cmbClient, lblClient);

            onlineHelp.SetHelpText(nudPartialQty, OnlineHelpTexts.SpreadPartialQty);
            onlineHelp.SetRelatedControl(nudPartialQty, lblPartialQty);
        }

        /// <summary>
        /// The same key is removed and re-added, so each validation replaces the previous
        /// proportion warning instead of stacking copies.
        /// </summary>
        private readonly string QTY_PROPORTIONS_WARNING = "Qty Proportions";

        /// <summary>
        /// Checks that the edited quantities keep the loaded order's proportions, scaled from leg
        /// 0. E.g. loaded [100, 300] with 200 typed on leg 0 gives ratio 2, so leg 1 should be 600.
        /// 599 differs by 1 and warns about leg 2; 600 does not. Any exception only logs a warning,
        /// so validation goes on.
        /// </summary>
        private void ValidateQtyProportions() {
            if (_loadedVirtualOrder == null) return;
            ParentFrmOrder.UcWarning.RemoveWarning(QTY_PROPORTIONS_WARNING);

            try {
                if (ucSymbolList.NumEffectiveLegs == 0) return;
                var formatProvider = Registry.Get<System.IFormatProvider>();
                var x1 = _utils.ParseLongOrDefault(ucSymbolList.Legs[0].nudQty.Text, 0L);
                double ratio = (double)x1 / _loadedVirtualOrder.OrderQtys[0];
                for (int i = 1; i < ucSymbolList.NumEffectiveLegs; i++) {
                    // Legs beyond the loaded order's quantities have no reference and are skipped.
                    if (i >= _loadedVirtualOrder.OrderQtys.Count) continue;
                    var ox = ratio * _loadedVirtualOrder.OrderQtys[i];
                    var x2 = _utils.ParseLongOrDefault(ucSymbolList.Legs[i].nudQty.Text, 0L);
                    if (Math.Abs(x2 - ox) > 0.99999) {
                        ParentFrmOrder.UcWarning.AddWarning(QTY_PROPORTIONS_WARNING, string.Format(Properties.Resources.QtyProportionsWarning_LegX, i + 1));
                    }
                }
            } catch (Exception ex) {
                Logger.Warning("Error when validating qty proportions: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the keyboard order through the shared fields and the parent's strategy control, and
        /// hands the navigator to the symbol list.
        /// </summary>
        private void CreateNavigator() {
            var navigator = new AutoKeyboardNavigator();

            navigator.ParentForm = ParentFrmOrder;

            navigator.AddControl(cmbClient);

            navigator.AddControl(chkStartTime);
            navigator.AddControl(dtpStartTime);
            navigator.AddControl(chkEndTime);
            navigator.AddControl(dtpEndTime);

            navigator.AddControl(ParentFrmOrder.StrategyControl);

            ucSymbolList.Navigator = navigator;
        }
        private void ucSymbolList_Resize(object sender, EventArgs e) {
            // The leg list spans the table's columns, which Mono leaves out of the table's size (and
            // cuts the list to): the table takes the list's width.
            tlp.MinimumSize = new Size(ucSymbolList.Right + ucSymbolList.Margin.Right, 0);
            // After the table is widened, the form is resized to fit it.
            UpdateFormSize();
        }

        /// <summary>
        /// Opens the help article for OCO or multi-sniper; any other strategy does nothing.
        /// </summary>
        private void lblAboutStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            switch (this.Strategy) {
            case UiStrategy.Oco:
                Process.Start("https://support.example/hc/pt-br/articles/5073500015131-Condicional-Cancelamento-OCO-");
                break;

            case UiStrategy.MultiSniper:
                Process.Start("https://support.example/hc/pt-br/articles/5069540951707-Multi-sniper");
                break;
            }
        }
    }
}
