/*
 * Swing-trade order ticket: the user enters a symbol, quantity, client account, a time window and
 * four price groups (entry, gain, reduction, stop), and the gain and stop prices have percentage
 * boxes beside them. ImportVirtualOrder copies a VirtualOrder into the boxes and BuildVirtualOrder
 * reads the boxes back into a new one. The IRegistry constructor wires the validators, TimeUpdate,
 * OrderFormUtils and input masks, and the Load handler then configures each control, which needs
 * ParentFrmOrder to be set first. TextChanged handlers keep each price and its percentage in step
 * through four PercentageTextBoxCalculator fields. Validating handlers check fields against one
 * another, with every comparison mirrored when OrderSide is Sell.
 */
using EClientServerProtocolVersion = EFMsgs.Version.Features;
using IxnoZa.Structures;
using LorraLin.ClientServer;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.UiSupport.Controls;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Strategy form that also serves as an IOrderForm, so the hosting order window can drive it
    /// through that interface as well as through the FrmStrategyBase overrides.
    /// </summary>
    internal class FrmSwingTrade : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Key of the single warning entry in ParentFrmOrder.UcWarning; ValidateTriggerSendPx adds
        /// and removes under this same key, so at most one such warning is shown at a time.
        /// </summary>
        const string SendPxConservativeTriggerPxWarning = "SEND_PX_CONSERVATIVE_TRIGGER_PX";
        /// <summary>
        /// Lock object whose CreateLock result is held by a using block while ImportVirtualOrder
        /// writes the boxes; CreateSelfUpdateLock hands the same kind of lock to callers.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();
        /// <summary>
        /// Kept only so Dispose can detach OnStrategyValueUpdated; it is null until the Load
        /// handler runs and again after disposal.
        /// </summary>
        private IStrategyValueRequest _strategyValueRequest;
        /// <summary>
        /// Binds the start-time, end-time and end-date pickers and their check boxes to the error
        /// validator; EnableControl later sets ForceCheckEndDate on it.
        /// </summary>
        TimeUpdate _timeUpdate;

        #region Ctors
        /// <summary>
        /// Builds only the designer controls; validators, TimeUpdate, the order utilities and input
        /// masks are set up only by the IRegistry overload.
        /// </summary>
        public FrmSwingTrade()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent has to run first, because every later step passes the controls it
        /// creates to TimeUpdate, the validators and the masks. InitControlNames runs last so that
        /// the side-dependent labels are written after all of that wiring exists.
        /// </summary>
        public FrmSwingTrade(IRegistry context)
            : base(context)
        {
            InitializeComponent();

            // One format provider is shared by both validators and the thousands-separator masks,
            // so parsing and display follow the same culture rules.
            IFormatProvider formatProvider = im.Get<IFormatProvider>();
            // Errors go to errorProvider through _errorValidator; warnings get their own validator
            // over warningProvider further down, so the two kinds of message stay apart.
            _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            _errorValidator.FormatProvider = formatProvider;

            _timeUpdate = new TimeUpdate(context);
            _timeUpdate.Validator = _errorValidator;
            _timeUpdate.DtpStartTime = this.dtpStartTime;
            _timeUpdate.DtpEndTime = this.dtpEndTime;
            _timeUpdate.DtpEndDate = this.dtpEndDate;
            // Each picker is paired with its check box here; the boolean flags are passed to
            // TimeUpdate as given.
            _timeUpdate.SetChkEndDate(chkEndDate, true);
            _timeUpdate.SetChkStartTime(chkStartTime, true, false);
            _timeUpdate.SetChkUntilEndOfDay(chkEndTime, true, true);


            _warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
            _warningValidator.FormatProvider = formatProvider;

            OrderFormUtils u = new OrderFormUtils();

            // All four ListBmf flags are cleared before Init is called, so Init already sees the
            // reduced symbol options.
            u.SymbolTypeOptions.ListBmfOptions = false;
            u.SymbolTypeOptions.ListBmfIndex = false;
            u.SymbolTypeOptions.ListBmfFutures = false;
            u.SymbolTypeOptions.ListBmfOther = false;
            u.UpdateStrategyVakuesOnSymbolUpdate = true;

            // WarningValidator and WarningProvider are assigned before Init so they are in place
            // when Init runs with the error validator and TimeUpdate.
            u.WarningValidator = _warningValidator;
            u.WarningProvider = warningProvider;
            u.Init(im, errorProvider, _errorValidator, _timeUpdate);
            // Hands the configured utilities to the base as OrderUtils; the ParentFrmOrder setter
            // later passes the parent window on to the same object.
            OrderUtils = u;

            // A single mask handler is shared by the four percentage boxes.
            ThousandsSepInputMaskHandler m = new ThousandsSepInputMaskHandler(formatProvider);

            // The InputMask instances are not kept in fields; only their construction over each
            // percentage box and the shared handler is used here.
            new InputMask(new TextBoxTextControl(this.txtGainTriggerPxPercent), m);
            new InputMask(new TextBoxTextControl(this.txtGainSendPxPercent), m);
            new InputMask(new TextBoxTextControl(this.txtStopTriggerPxPercent), m);
            new InputMask(new TextBoxTextControl(this.txtStopSendPxPercent), m);

            // Writes fixed captions and, through OnOrderSideChanged, the captions that depend on
            // the order side.
            InitControlNames();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Comparison used when a field must be at or above the other on a buy. It mirrors to
        /// IsLessOrEqual on a sell, and any other side falls back to the buy result. Example: gain
        /// trigger 11.00 against reduction trigger 10.50 passes IsGreaterOrEqual on a buy, while on
        /// a sell the same pair is checked with IsLessOrEqual and fails.
        /// </summary>
        public Validator.Compare GreaterOrEqualIfBuying
        {
            get
            {
                switch (OrderSide)
                {
                    case IxnoZa.Structures.OrderSide.Buy:
                        return Validator.Compare.IsGreaterOrEqual;
                    case IxnoZa.Structures.OrderSide.Sell:
                        return Validator.Compare.IsLessOrEqual;
                }

                return Validator.Compare.IsGreaterOrEqual;
            }
        }

        /// <summary>
        /// Strict form of the rule above: IsGreater on a buy, IsLess on a sell, IsGreater for any
        /// other side. ValidateEntryReduction uses it for the reduction send against the entry
        /// send.
        /// </summary>
        public Validator.Compare GreaterIfBuying
        {
            get
            {
                switch (OrderSide)
                {
                    case IxnoZa.Structures.OrderSide.Buy:
                        return Validator.Compare.IsGreater;
                    case IxnoZa.Structures.OrderSide.Sell:
                        return Validator.Compare.IsLess;
                }

                return Validator.Compare.IsGreater;
            }
        }

        /// <summary>
        /// IsLessOrEqual on a buy and IsGreaterOrEqual on a sell, with the buy result for any other
        /// side. The entry checks use it for entry trigger against entry send, and the market-price
        /// check starts from it.
        /// </summary>
        public Validator.Compare LessOrEqualIfBuying
        {
            get
            {
                switch (OrderSide)
                {
                    case IxnoZa.Structures.OrderSide.Buy:
                        return Validator.Compare.IsLessOrEqual;
                    case IxnoZa.Structures.OrderSide.Sell:
                        return Validator.Compare.IsGreaterOrEqual;
                }

                return Validator.Compare.IsLessOrEqual;
            }
        }

        /// <summary>
        /// IsLess on a buy, IsGreater on a sell, IsLess otherwise. ValidateEntryGain uses it for
        /// entry against gain, and the entry handler uses it for entry send against gain send.
        /// </summary>
        public Validator.Compare LessIfBuying
        {
            get
            {
                switch (OrderSide)
                {
                    case IxnoZa.Structures.OrderSide.Buy:
                        return Validator.Compare.IsLess;
                    case IxnoZa.Structures.OrderSide.Sell:
                        return Validator.Compare.IsGreater;
                }

                return Validator.Compare.IsLess;
            }
        }

        /// <summary>
        /// True only when both reduction price boxes are blank after trimming; the reduction
        /// percentage box is not looked at. The reduction checks return success early when this
        /// holds.
        /// </summary>
        public bool ReductionEmpty
        {
            get
            {
                return (txtReductionTriggerPx.Text.Trim().Length == 0)
                    && (txtReductionSendPx.Text.Trim().Length == 0);
            }
        }

        /// <summary>
        /// The getter reads only the picker, while the setter enables or disables the picker and
        /// its check box together.
        /// </summary>
        internal bool StartTimeEnabled
        {
            get
            {
                return dtpStartTime.Enabled;
            }
            set
            {
                chkStartTime.Enabled = value;
                dtpStartTime.Enabled = value;
            }
        }

        /// <summary>
        /// The getter reports true when either the picker or its check box is enabled; the setter
        /// moves both together.
        /// </summary>
        internal bool EndTimeEnabled
        {
            get
            {
                return dtpEndTime.Enabled || chkEndTime.Enabled;
            }
            set
            {
                dtpEndTime.Enabled = value;
                chkEndTime.Enabled = value;
            }
        }

        /// <summary>
        /// Same pattern as StartTimeEnabled: the getter reads the picker only, and the setter sets
        /// the check box and the picker.
        /// </summary>
        internal bool EndDateEnabled
        {
            get
            {
                return dtpEndDate.Enabled;
            }
            set
            {
                chkEndDate.Enabled = value;
                dtpEndDate.Enabled = value;
            }
        }

        /// <summary>
        /// This ticket has a single symbol, so the getter returns a one-element sequence of the
        /// combo text and the setter keeps only the first element. An empty sequence makes First
        /// throw InvalidOperationException.
        /// </summary>
        public IEnumerable<string> Symbols
        {
            get
            {
                return SingleEnumerable.Create(cmbSymbol.Text);
            }

            set
            {
                cmbSymbol.Text = value.First();
            }
        }

        /// <summary>
        /// Mirrors Symbols for the symbol type: a one-element list out, and only the first element
        /// used in.
        /// </summary>
        public List<SymbolType> SymbolTypes
        {
            get
            {
                return ArrayUtils.ToList(cmbSymbol.SymbolType);
            }
            set
            {
                cmbSymbol.SymbolType = value.First();
            }
        }

        /// <summary>
        /// Always reports false, and the setter discards what it is given.
        /// </summary>
        public bool Proclaim
        {
            get
            {
                return false;
            }
            set
            {
                // Atributo sem uso
            }
        }

        /// <summary>
        /// Write-only; it sets the combo text directly, whereas NewVirtualOrder and
        /// ImportVirtualOrder go through AssignClientAccount.
        /// </summary>
        public string ClientAccount
        {
            set
            {
                cmbClient.Text = value;
            }
        }

        /// <summary>
        /// Explicit IOrderForm member that simply forwards to the control's own Visible property.
        /// </summary>
        bool IOrderForm.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        /// <summary>
        /// The parent must be assigned before the Load event, because InitHelp, CreateNavigator and
        /// the basket-import checks all read it there. The setter stores the parent in the base,
        /// passes it to OrderUtils and subscribes OnOrderSideChanged on it; assigning null throws
        /// at the subscription.
        /// </summary>
        public override FrmOrder ParentFrmOrder
        {
            get
            {
                return base.ParentFrmOrder;
            }
            set
            {
                base.ParentFrmOrder = value;
                OrderUtils.ParentFrmOrder = value;
                value.OrderSideChanged += OnOrderSideChanged;
            }
        }

        /// <summary>
        /// Nothing is stored. The getter returns the base value, and the setter only logs an error
        /// when asked for any strategy other than SwingTrade.
        /// </summary>
        public override UiStrategy Strategy
        {
            get
            {
                return base.Strategy;
            }
            set
            {
                if (value != UiStrategy.SwingTrade)
                {
                    Log.Error("Invalid Strategy '{0}' to Swing Trade Ticket", value);
                }
            }
        }

        /// <summary>
        /// No-op member required by IOrderForm.
        /// </summary>
        public void UpdateForm() { }

        /// <summary>
        /// No-op member required by IOrderForm.
        /// </summary>
        public void TicketClosed() { }

        /// <summary>
        /// The default client from Config is applied only when the client box is empty and a
        /// default exists, so a client the user already chose is kept.
        /// </summary>
        public void NewVirtualOrder()
        {
            if (cmbClient.Text == "" && Config.User.DefaultClient != null)
            {
                _utils.AssignClientAccount(cmbClient, Config.User.DefaultClient, Resources.Default);
            }

            _utils.NewVirtualOrder();
        }

        /// <summary>
        /// After the base handles the loaded order, the client is always locked. If DataManager
        /// reports that real orders were already sent for it, the quantity, both entry prices, the
        /// price-break option and the symbol are locked too. Gain, reduction and stop stay
        /// editable.
        /// </summary>
        public override void SetVirtualOrderLoaded(IxnoZa.Structures.VirtualOrder vo)
        {
            base.SetVirtualOrderLoaded(vo);

            cmbClient.Enabled = false;

            if (DataManager.GetRealOrdersSent(vo))
            {
                txtOrderQty.Enabled = false;
                txtEntrySendPx.Enabled = false;
                txtEntryTriggerPx.Enabled = false;
                chkOnPriceBreak.Enabled = false;
                cmbSymbol.Enabled = false;
            }
        }

        /// <summary>
        /// Overrides the base with an empty body, so nothing of the base runs before an import.
        /// </summary>
        public override void SetVirtualOrderLoadedBeforeImport(IxnoZa.Structures.VirtualOrder vo) { }

        /// <summary>
        /// Copies a VirtualOrder into the boxes while the self-update lock is held, then fills the
        /// percentage boxes from the imported prices. Every price guarded by float.IsNaN leaves its
        /// box untouched when NaN, so earlier text stays rather than being cleared.
        /// </summary>
        public override void ImportVirtualOrder(IxnoZa.Structures.VirtualOrder vo, ImportOptions options)
        {
            base.ImportVirtualOrder(vo, options);

            using (_selfUpdate.CreateLock())
            {
                // An order with no symbols leaves the symbol box set to null text.
                string symbol = vo.Symbols.Count > 0 ? vo.Symbols[0] : null;
                cmbSymbol.Text = symbol;

                if (vo.OrderQtys.Count > 0)
                {
                    this.txtOrderQty.Text = vo.OrderQtys[0].ToString();
                }

                // Both exchange accounts are offered to AssignClientAccount, which picks what goes
                // into the combo.
                _utils.AssignClientAccount(this.cmbClient, vo.BVSPAccount, vo.BMFAccount, Resources.ImportVirtualOrder);

                _utils.TimeUpdate.Import(vo);

                // PriceLimits[0] feeds the entry trigger and PriceLimits[1] the entry send; a list
                // with a single element fills only the trigger.
                if (vo.PriceLimits.Count > 0)
                {
                    this.txtEntryTriggerPx.Text = _utils.PrintPrice(cmbSymbol.Text, vo.PriceLimits[0]);
                }

                if (vo.PriceLimits.Count > 1)
                {
                    this.txtEntrySendPx.Text = _utils.PrintPrice(cmbSymbol.Text, vo.PriceLimits[1]);
                }

                if (!float.IsNaN(vo.PriceStartGain))
                {
                    this.txtGainTriggerPx.Text = _utils.PrintPrice(symbol, vo.PriceStartGain);
                }

                if (!float.IsNaN(vo.PriceSendOrderGain))
                {
                    this.txtGainSendPx.Text = _utils.PrintPrice(symbol, vo.PriceSendOrderGain);
                }

                // The side is set on the parent before the lock is released, so the CheckOrderType
                // call below already reads the imported side.
                this.ParentFrmOrder.Side = vo.OrderSide;

                if (!float.IsNaN(vo.PriceStartReduction))
                {
                    this.txtReductionTriggerPx.Text = _utils.PrintPrice(symbol, vo.PriceStartReduction);
                }

                if (!float.IsNaN(vo.PriceSendOrderReduction))
                {
                    this.txtReductionSendPx.Text = _utils.PrintPrice(symbol, vo.PriceSendOrderReduction);
                }

                // MaxLeftPercent has no NaN guard, so it is always printed into the reduction
                // percentage box.
                this.txtReductionPerc.Text = _utils.PrintPrice(symbol, vo.MaxLeftPercent);

                if (!float.IsNaN(vo.PriceStopLoss))
                {
                    this.txtStopTriggerPx.Text = _utils.PrintPrice(symbol, vo.PriceStopLoss);
                }

                if (!float.IsNaN(vo.PriceSendOrderLoss))
                {
                    this.txtStopSendPx.Text = _utils.PrintPrice(symbol, vo.PriceSendOrderLoss);
                }

                this.chkFollowProclaim.Checked = vo.FollowProclaim;
                this.chkOnPriceBreak.Checked = vo.OnPriceBreak;
            }

            // Only after the lock is released are the percentages derived. The gain trigger % and
            // stop trigger % are taken relative to the entry trigger, the gain send % relative to
            // the gain trigger, and the stop send % relative to the stop trigger. Each is computed
            // only when its price box is not empty.
            bool inverter = false;
            inverter = CheckOrderType(inverter);

            if (this.txtGainTriggerPx.Text != string.Empty)
            {
                _typedGainTrigger.ValueToPercent(this.txtEntryTriggerPx, this.txtGainTriggerPx, this.txtGainTriggerPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }
            if (this.txtGainSendPx.Text != string.Empty)
            {
                _typedGainSend.ValueToPercent(this.txtGainTriggerPx, this.txtGainSendPx, this.txtGainSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }
            if (this.txtStopSendPx.Text != string.Empty)
            {
                _typedStopSend.ValueToPercent(this.txtStopTriggerPx, this.txtStopSendPx, this.txtStopSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }
            if (this.txtStopTriggerPx.Text != string.Empty)
            {
                _typedStopTrigger.ValueToPercent(this.txtEntryTriggerPx, this.txtStopTriggerPx, this.txtStopTriggerPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }
        }

        /// <summary>
        /// Builds a new SwingTradeLimit VirtualOrder from the boxes; this is the reverse of
        /// ImportVirtualOrder.
        /// </summary>
        public IxnoZa.Structures.VirtualOrder BuildVirtualOrder(ExportOptions options)
        {
            IxnoZa.Structures.VirtualOrder vo = new IxnoZa.Structures.VirtualOrder();
            vo.TargetStrategy = IxnoZa.Structures.StrategyAlgorithm.SwingTradeLimit;
            ArrayUtils.SetElem(vo.Symbols, 0, cmbSymbol.Text, null);
            // Both leg lists are cleared before AddRolloverLegs, so the order ends up holding only
            // the legs added for the current symbol and side.
            vo.LegSymbols.Clear();
            vo.LegSides.Clear();
            _utils.AddRolloverLegs(cmbSymbol.Text, ParentFrmOrder.Side, ref vo);
            // A blank or unreadable quantity gives 0.
            vo.OrderQty = _utils.ParseLongOrDefault(txtOrderQty.Text, 0);

            FrmOrder parentFrmOrder = ParentFrmOrder;
            // The client account is copied only while the parent reports the ClientAccount control
            // as enabled; otherwise the order keeps its default account fields.
            if (parentFrmOrder.IsControlEnabled("ClientAccount"))
            {
                _utils.GetClientAccount(cmbClient, ref vo);
            }

            _utils.TimeUpdate.Export(vo, options);

            // Blank price boxes become NaN, the same value ImportVirtualOrder skips, so a build
            // followed by an import leaves those boxes alone.
            vo.PriceLimit = _utils.ParseDouble(txtEntryTriggerPx.Text, double.NaN);
            vo.PriceLimit2 = _utils.ParseDouble(txtEntrySendPx.Text, double.NaN);

            vo.PriceStartGain = _utils.ParseFloatOrDefault(txtGainTriggerPx.Text, float.NaN);
            vo.PriceSendOrderGain = _utils.ParseFloatOrDefault(txtGainSendPx.Text, float.NaN);

            vo.OrderSide = ParentFrmOrder.Side;

            vo.PriceStartReduction = _utils.ParseFloatOrDefault(txtReductionTriggerPx.Text, float.NaN);
            vo.PriceSendOrderReduction = _utils.ParseFloatOrDefault(txtReductionSendPx.Text, float.NaN);

            vo.PriceStopLoss = _utils.ParseFloatOrDefault(txtStopTriggerPx.Text, float.NaN);
            vo.PriceSendOrderLoss = _utils.ParseFloatOrDefault(txtStopSendPx.Text, float.NaN);

            // Unlike the prices, a blank reduction percentage defaults to 0 rather than NaN.
            vo.MaxLeftPercent = _utils.ParseFloatOrDefault(txtReductionPerc.Text, 0);
            vo.FollowProclaim = chkFollowProclaim.Checked;
            // OnPriceBreak is written only when the check box is enabled, that is, when the
            // protocol allows it and it was not locked on load; otherwise the new VirtualOrder's
            // own initial value is kept.
            if (chkOnPriceBreak.Enabled)
            {
                vo.OnPriceBreak = chkOnPriceBreak.Checked;
            }

            return vo;
        }

        public override void FocusFirstControlOnActivate() { cmbSymbol.Focus(); }

        /// <summary>
        /// Returns the same kind of disposable lock that ImportVirtualOrder holds; disposing the
        /// result releases it.
        /// </summary>
        public IDisposable CreateSelfUpdateLock()
        {
            return _selfUpdate.CreateLock();
        }
        /// <summary>
        /// Static test for whether this ticket serves the given strategy; only SwingTrade matches.
        /// </summary>
        public static bool Handles(UiStrategy strategy)
        {
            return strategy == UiStrategy.SwingTrade;
        }
        /// <summary>
        /// Explicit interface form that forwards to the static Handles.
        /// </summary>
        bool IOrderForm.Handles(UiStrategy strategy)
        {
            return FrmSwingTrade.Handles(strategy);
        }

        /// <summary>
        /// The ticket has one leg, so only index 0 writes the quantity box and any other index is
        /// logged. The value is formatted with double.ToString under the current culture, so 100
        /// becomes "100" and 0.5 becomes "0.5" or "0,5".
        /// </summary>
        public void SetQuantity(int legIndex, double qty)
        {
            if (legIndex == 0)
            {
                txtOrderQty.Text = qty.ToString();
            }
            else
            {
                Log.Error("Invalid legIndex={0} on FrmSwingTrade.SetQuantity()");
            }
        }

        /// <summary>
        /// Returns null, so there are no default columns for multi-edit.
        /// </summary>
        public List<string> GetMultiEditColumnDefault()
        {
            return null;
        }

        /// <summary>
        /// Adds nothing to the base validation.
        /// </summary>
        public override string ValidateFields()
        {
            return base.ValidateFields();
        }
        #endregion

        #region UserHiddenMenuItems

        /// <summary>
        /// Enables or disables a named field with its label and writes the given text into it. For
        /// gain and stop fields the same text also goes into the matching percentage box. found is
        /// true for every name handled here, and base.EnableControl still runs afterwards for every
        /// name except EndDate. A warning is logged only when neither this method nor the base
        /// knows the name.
        /// </summary>
        public override bool EnableControl(string controlName, string text, bool enabled)
        {
            bool found = true;

            switch (controlName)
            {
                case "OrderQty":
                    lblOrderQty.Enabled = enabled;
                    txtOrderQty.Enabled = enabled;
                    txtOrderQty.Text = text;
                    break;
                case "Symbol":
                    lblSymbol.Enabled = enabled;
                    cmbSymbol.Enabled = enabled;
                    cmbSymbol.Text = text;
                    break;
                case "ClientAccount":
                    lblClient.Enabled = enabled;
                    cmbClient.Enabled = enabled;
                    // The account goes through AssignClientAccount and is then also written
                    // straight into the combo text.
                    _utils.AssignClientAccount(cmbClient, text);
                    cmbClient.Text = text;
                    break;
                case "EntryTriggerPx":
                    lblEntryTriggerPx.Enabled = enabled;
                    txtEntryTriggerPx.Enabled = enabled;
                    txtEntryTriggerPx.Text = text;
                    break;
                case "EntrySendPx":
                    lblEntrySendPx.Enabled = enabled;
                    txtEntrySendPx.Enabled = enabled;
                    txtEntrySendPx.Text = text;
                    break;
                case "GainSendPx":
                    lblGainSendPx.Enabled = enabled;
                    txtGainSendPx.Enabled = enabled;
                    txtGainSendPx.Text = text;
                    lblGainSendPxPercent.Enabled = enabled;
                    txtGainSendPxPercent.Enabled = enabled;
                    txtGainSendPxPercent.Text = text;
                    break;
                case "GainTriggerPx":
                    lblGainTriggerPx.Enabled = enabled;
                    txtGainTriggerPx.Enabled = enabled;
                    txtGainTriggerPx.Text = text;
                    lblGainTriggerPxPercent.Enabled = enabled;
                    txtGainTriggerPxPercent.Enabled = enabled;
                    txtGainTriggerPxPercent.Text = text;
                    break;
                case "ReductionTriggerPx":
                    lblReductionTriggerPx.Enabled = enabled;
                    txtReductionTriggerPx.Enabled = enabled;
                    txtReductionTriggerPx.Text = text;
                    break;
                case "ReductionSendPx":
                    lblReductionSendPx.Enabled = enabled;
                    txtReductionSendPx.Enabled = enabled;
                    txtReductionSendPx.Text = text;
                    break;
                case "ReductionPerc":
                    lblReductionPerc.Enabled = enabled;
                    txtReductionPerc.Enabled = enabled;
                    txtReductionPerc.Text = text;
                    break;
                case "StopTriggerPx":
                    lblStopTriggerPx.Enabled = enabled;
                    txtStopTriggerPx.Enabled = enabled;
                    txtStopTriggerPx.Text = text;
                    lblStopTriggerPxPercent.Enabled = enabled;
                    txtStopTriggerPxPercent.Enabled = enabled;
                    txtStopTriggerPxPercent.Text = text;
                    break;
                case "StopSendPx":
                    lblStopSendPx.Enabled = enabled;
                    txtStopSendPx.Enabled = enabled;
                    txtStopSendPx.Text = text;
                    lblStopSendPxPercent.Enabled = enabled;
                    txtStopSendPxPercent.Enabled = enabled;
                    txtStopSendPxPercent.Text = text;
                    break;
                // The caption gets the text appended. In a basket import the picker shows a blank
                // via the " " custom format; otherwise it is reset to today's date at midnight.
                case "StartTime":
                    StartTimeEnabled = enabled;
                    chkStartTime.Text = Resources.StartTimeTitle + " " + text;
                    if (ParentFrmOrder.IsBasketImport)
                    {
                        dtpStartTime.Format = DateTimePickerFormat.Custom;
                        dtpStartTime.CustomFormat = " ";
                    }
                    else
                    {
                        dtpStartTime.Value = DateTime.Today;
                    }
                    break;
                // The picker is changed only when text equals VirtualOrderImporter.MULTIPLE. A
                // basket import blanks it; otherwise a value equal to today's midnight is moved
                // one second later, so it reads 00:00:01.
                case "EndTime":
                    EndTimeEnabled = enabled;
                    chkEndTime.Text = Resources.EndTimeTitle + " " + text;
                    if (text == VirtualOrderImporter.MULTIPLE)
                    {
                        if (ParentFrmOrder.IsBasketImport)
                        {
                            dtpEndTime.Format = DateTimePickerFormat.Custom;
                            dtpEndTime.CustomFormat = " ";
                        }
                        else
                        {
                            DateTime today = DateTime.Today;
                            if (dtpEndTime.Value == today)
                            {
                                dtpEndTime.Value = today.AddSeconds(1);
                            }
                        }
                    }
                    break;
                // ForceCheckEndDate is set whatever text arrives. The early return true means
                // base.EnableControl and the warning check below are never reached for EndDate.
                case "EndDate":
                    EndDateEnabled = enabled;
                    chkEndDate.Text = Resources.EndDateTitle + " " + text;
                    _timeUpdate.ForceCheckEndDate = true;
                    if (text == VirtualOrderImporter.MULTIPLE && ParentFrmOrder.IsBasketImport)
                    {
                        dtpEndDate.Format = DateTimePickerFormat.Custom;
                        dtpEndDate.CustomFormat = " ";
                    }
                    return true;
                default:
                    found = false;
                    break;
            }

            // The base is always consulted, and |= keeps found true when this class already
            // handled the name.
            found |= base.EnableControl(controlName, text, enabled);

            if (!found)
            {
                Log.Warning("Control not found on FrmSwingTrade.EnableControl( '{0}', text='{1}' )", controlName, text);
            }

            return found;
        }

        /// <summary>
        /// Load handler. It relies on ParentFrmOrder having been assigned, and it needs the labels
        /// written by InitControlNames so the help titles can be built. It configures the controls
        /// through the utilities, registers validated groups, attaches sign changers, subscribes to
        /// strategy value updates and sets the protocol- and basket-dependent enabled states.
        /// </summary>
        private void FrmSwingTrade_Load(object sender, EventArgs e)
        {
            InitHelp();
            CreateNavigator();

            _utils.ConfigureSymbolCtrl(cmbSymbol, true);
            _utils.ConfigureProportionalQtyCtrl(txtOrderQty, cmbSymbol);
            _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient);
            // Each price box is tied to the symbol combo and given its caption resource.
            _utils.ConfigurePriceCtrl(txtEntryTriggerPx, cmbSymbol, Resources.EntryTriggerPx);
            _utils.ConfigurePriceCtrl(txtEntrySendPx, cmbSymbol, Resources.EntrySendPx);
            _utils.ConfigurePriceCtrl(txtGainTriggerPx, cmbSymbol, Resources.GainTriggerPx);
            _utils.ConfigurePriceCtrl(txtGainSendPx, cmbSymbol, Resources.GainSendPx);
            _utils.ConfigurePriceCtrl(txtReductionTriggerPx, cmbSymbol, Resources.ReductionTriggerPx);
            _utils.ConfigurePriceCtrl(txtReductionSendPx, cmbSymbol, Resources.ReductionSendPx);
            _utils.ConfigurePriceCtrl(txtStopTriggerPx, cmbSymbol, Resources.StopTrigger);
            _utils.ConfigurePriceCtrl(txtStopSendPx, cmbSymbol, Resources.StopSend);

            {
                // Validated controls are registered in four groups: header, entry with gain,
                // reduction, and stop.
                var ctrs = new Control[]
                {
                    cmbSymbol, cmbClient, 
                    txtOrderQty
                };

                _utils.AddValidatedControls(ctrs);
            }
            {
                var ctrs = new Control[]
                {
                    txtEntryTriggerPx, txtEntrySendPx,
                    txtGainTriggerPx, txtGainSendPx
                };

                _utils.AddValidatedControls(ctrs);
            }
            {
                var ctrs = new Control[]
                {
                    txtReductionTriggerPx, txtReductionSendPx, 
                    txtReductionPerc
                };

                _utils.AddValidatedControls(ctrs);
            }
            {
                var ctrs = new Control[]
                {
                    txtStopTriggerPx, txtStopSendPx
                };

                _utils.AddValidatedControls(ctrs);
            }

            IFormatProvider formatProvider = im.Get<IFormatProvider>();
            // The four percentage boxes get a sign changer, which lets a percentage be entered as
            // a move below or above its base price.
            PlusMinusSignChanger.AssignTo(this.txtGainTriggerPxPercent, formatProvider);
            PlusMinusSignChanger.AssignTo(this.txtGainSendPxPercent, formatProvider);
            PlusMinusSignChanger.AssignTo(this.txtStopTriggerPxPercent, formatProvider);
            PlusMinusSignChanger.AssignTo(this.txtStopSendPxPercent, formatProvider);

            // The subscription is stored in _strategyValueRequest so that Dispose can detach it.
            IStrategyValueRequest svr = im.Get<IStrategyValueRequest>();
            svr.StrategyValueUpdated += OnStrategyValueUpdated;
            _strategyValueRequest = svr;

            // The price-break option is enabled only when the negotiated ProtocolFeatures value is
            // at least allowPriceTriggerBreak.
            chkOnPriceBreak.Enabled = ProtocolFeatures >= EClientServerProtocolVersion.allowPriceTriggerBreak;

            
            // In a basket import all four percentage boxes start disabled. ChangePercentState,
            // which the Validating handlers run, also writes Enabled on these same boxes.
            if (ParentFrmOrder.IsBasketImport)
            {
                txtStopTriggerPxPercent.Enabled = false;
                txtStopSendPxPercent.Enabled = false;
                txtGainSendPxPercent.Enabled = false;
                txtGainTriggerPxPercent.Enabled = false;
            }

        }

        /// <summary>
        /// The price-break option inverts the comparison against the market price, so toggling it
        /// re-runs that check.
        /// </summary>
        private void chkOnPriceBreak_CheckedChanged(object sender, EventArgs e)
        {
            ValidateEntryAndMarketPrice();
        }
        
        /// <summary>
        /// The gain trigger % is recomputed against the entry trigger, then the gain send side
        /// follows whichever of its two boxes CheckLastTyped reports. Example: if 2 was last typed
        /// in the gain send % box, a new gain trigger rewrites the gain send price from that 2; if
        /// the price was last typed, its % is recomputed instead.
        /// </summary>
        private void txtGainTriggerPx_TextChanged(object sender, EventArgs e)
        {
            // CheckOrderType ignores its argument, so the false here has no effect; the result is
            // true only for Sell.
            bool inverter = false;
            inverter = CheckOrderType(inverter);
            _typedGainTrigger.ValueToPercent(this.txtEntryTriggerPx, this.txtGainTriggerPx, this.txtGainTriggerPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            if (_typedGainSend.CheckLastTyped(this.txtGainSendPx))
            {
                _typedGainSend.ValueToPercent(this.txtGainTriggerPx, this.txtGainSendPx, this.txtGainSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }else if (_typedGainSend.CheckLastTyped(this.txtGainSendPxPercent))
            {
                _typedGainSend.PercentToValue(this.txtGainTriggerPx, this.txtGainSendPxPercent, this.txtGainSendPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }
        }

        /// <summary>
        /// Editing the gain send price only refreshes its percentage against the gain trigger.
        /// </summary>
        private void txtGainSendPx_TextChanged(object sender, EventArgs e)
        {
            bool inverter = false;
            inverter = CheckOrderType(inverter);
            _typedGainSend.ValueToPercent(this.txtGainTriggerPx, this.txtGainSendPx, this.txtGainSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
        }

        /// <summary>
        /// The gain trigger price is recomputed from the typed % and the entry trigger, and then
        /// the gain send pair is resynchronised the same way as when the gain trigger price is
        /// typed.
        /// </summary>
        private void txtGainTriggerPxPercent_TextChanged(object sender, EventArgs e)
        {
            bool inverter = false;
            inverter = CheckOrderType(inverter);
            _typedGainTrigger.PercentToValue(this.txtEntryTriggerPx, this.txtGainTriggerPxPercent, this.txtGainTriggerPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);            
            if (_typedGainSend.CheckLastTyped(this.txtGainSendPx))
            {
                _typedGainSend.ValueToPercent(this.txtGainTriggerPx, this.txtGainSendPx, this.txtGainSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }else if (_typedGainSend.CheckLastTyped(this.txtGainSendPxPercent))
            {
                _typedGainSend.PercentToValue(this.txtGainTriggerPx, this.txtGainSendPxPercent, this.txtGainSendPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }
        }

        /// <summary>
        /// A typed gain send % rewrites the gain send price from the gain trigger.
        /// </summary>
        private void txtGainSendPxPercent_TextChanged(object sender, EventArgs e)
        {
            bool inverter = false;
            inverter = CheckOrderType(inverter);
            _typedGainSend.PercentToValue(this.txtGainTriggerPx, this.txtGainSendPxPercent, this.txtGainSendPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);           
        }

        /// <summary>
        /// A typed stop send % rewrites the stop send price from the stop trigger.
        /// </summary>
        private void txtStopSendPxPercent_TextChanged(object sender, EventArgs e)
        {
            bool inverter = false;
            inverter = CheckOrderType(inverter);
            _typedStopSend.PercentToValue(this.txtStopTriggerPx, this.txtStopSendPxPercent, this.txtStopSendPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
        }

        /// <summary>
        /// Editing the stop send price only refreshes its percentage against the stop trigger.
        /// </summary>
        private void txtStopSendPx_TextChanged(object sender, EventArgs e)
        {
            bool inverter = false;
            inverter = CheckOrderType(inverter);
            _typedStopSend.ValueToPercent(this.txtStopTriggerPx, this.txtStopSendPx, this.txtStopSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
        }

        /// <summary>
        /// The stop trigger price is derived from the typed % and the entry trigger; the stop send
        /// pair then follows whichever of its boxes was typed last.
        /// </summary>
        private void txtStopTriggerPxPercent_TextChanged(object sender, EventArgs e)
        {
            bool inverter = false;
            inverter = CheckOrderType(inverter);
            _typedStopTrigger.PercentToValue(this.txtEntryTriggerPx, this.txtStopTriggerPxPercent, this.txtStopTriggerPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            if (_typedStopSend.CheckLastTyped(this.txtStopSendPx))
            {
                _typedStopSend.ValueToPercent(this.txtStopTriggerPx, this.txtStopSendPx, this.txtStopSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }
            else if (_typedStopSend.CheckLastTyped(this.txtStopSendPxPercent))
            {
                _typedStopSend.PercentToValue(this.txtStopTriggerPx, this.txtStopSendPxPercent, this.txtStopSendPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }
        }

        /// <summary>
        /// Editing the stop trigger price refreshes its % against the entry trigger and then
        /// resynchronises the stop send pair.
        /// </summary>
        private void txtStopTriggerPx_TextChanged(object sender, EventArgs e)
        {
            bool inverter = false;
            inverter = CheckOrderType(inverter);
            _typedStopTrigger.ValueToPercent(this.txtEntryTriggerPx, this.txtStopTriggerPx, this.txtStopTriggerPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            if (_typedStopSend.CheckLastTyped(this.txtStopSendPx))
            {
                _typedStopSend.ValueToPercent(this.txtStopTriggerPx, this.txtStopSendPx, this.txtStopSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }
            else if (_typedStopSend.CheckLastTyped(this.txtStopSendPxPercent))
            {
                _typedStopSend.PercentToValue(this.txtStopTriggerPx, this.txtStopSendPxPercent, this.txtStopSendPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
            }
        }

        /// <summary>
        /// Entry trigger edits ripple into both the gain chain and the stop chain. In each chain,
        /// whichever non-empty trigger box was typed last keeps its value: a typed % moves the
        /// price, and a typed price moves the %. The send box is then handled the same way from the
        /// updated trigger. Only this box drives the chains; the entry send box has no TextChanged
        /// handler.
        /// </summary>
        private void txtEntryTriggerPx_TextChanged(object sender, EventArgs e)
        {
            bool inverter = false;
            inverter = CheckOrderType(inverter);
            if (txtGainTriggerPxPercent.Text != "" && _typedGainTrigger.CheckLastTyped(this.txtGainTriggerPxPercent))
            {
                _typedGainTrigger.PercentToValue(this.txtEntryTriggerPx, this.txtGainTriggerPxPercent, this.txtGainTriggerPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                if (txtGainSendPxPercent.Text != "" && _typedGainSend.CheckLastTyped(this.txtGainSendPxPercent))
                {
                    _typedGainSend.PercentToValue(this.txtGainTriggerPx, this.txtGainSendPxPercent, this.txtGainSendPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                }
                else if (txtGainSendPx.Text != "" && _typedGainSend.CheckLastTyped(this.txtGainSendPx))
                {
                    _typedGainSend.ValueToPercent(this.txtGainTriggerPx, this.txtGainSendPx, this.txtGainSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                }
            }else if (txtGainTriggerPx.Text != "" && _typedGainTrigger.CheckLastTyped(this.txtGainTriggerPx))
            {
                _typedGainTrigger.ValueToPercent(this.txtEntryTriggerPx, this.txtGainTriggerPx, this.txtGainTriggerPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                if (txtGainSendPxPercent.Text != "" && _typedGainSend.CheckLastTyped(this.txtGainSendPxPercent))
                {
                    _typedGainSend.PercentToValue(this.txtGainTriggerPx, this.txtGainSendPxPercent, this.txtGainSendPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                }
                else if (txtGainSendPx.Text != "" && _typedGainSend.CheckLastTyped(this.txtGainSendPx))
                {
                    _typedGainSend.ValueToPercent(this.txtGainTriggerPx, this.txtGainSendPx, this.txtGainSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                }
            }
            if (txtStopTriggerPxPercent.Text != "" && _typedStopTrigger.CheckLastTyped(this.txtStopTriggerPxPercent))
            {
                _typedStopTrigger.PercentToValue(this.txtEntryTriggerPx, this.txtStopTriggerPxPercent, this.txtStopTriggerPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                if (txtStopSendPxPercent.Text != "" && _typedStopSend.CheckLastTyped(this.txtStopSendPxPercent))
                {
                    _typedStopSend.PercentToValue(this.txtStopTriggerPx, this.txtStopSendPxPercent, this.txtStopSendPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                }
                else if (txtStopSendPx.Text != "" && _typedStopSend.CheckLastTyped(this.txtStopSendPx))
                {
                    _typedStopSend.ValueToPercent(this.txtStopTriggerPx, this.txtStopSendPx, this.txtStopSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                }
            }
            else if (txtStopTriggerPx.Text != "" && _typedStopTrigger.CheckLastTyped(this.txtStopTriggerPx))
            {
                _typedStopTrigger.ValueToPercent(this.txtEntryTriggerPx, this.txtStopTriggerPx, this.txtStopTriggerPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                if (txtStopSendPxPercent.Text != "" && _typedStopSend.CheckLastTyped(this.txtStopSendPxPercent))
                {
                    _typedStopSend.PercentToValue(this.txtStopTriggerPx, this.txtStopSendPxPercent, this.txtStopSendPx, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                }
                else if (txtStopSendPx.Text != "" && _typedStopSend.CheckLastTyped(this.txtStopSendPx))
                {
                    _typedStopSend.ValueToPercent(this.txtStopTriggerPx, this.txtStopSendPx, this.txtStopSendPxPercent, this.cmbSymbol, im.Get<IFormatProvider>(), inverter);
                }
            }
        }

        /// <summary>
        /// Rewrites captions for the current side. On a buy the entry trigger caption gets the buy
        /// word and the gain, reduction and stop triggers get the sell word; a sell swaps them. Any
        /// other side leaves null suffixes, which string concatenation treats as empty text.
        /// Cross-field checks are re-run only once the parent exists and reports Initialized, so
        /// the call made from the constructor changes captions only.
        /// </summary>
        private void OnOrderSideChanged()
        {
            IxnoZa.Structures.OrderSide side = OrderSide;
            string buy, sell;
            switch (side)
            {
                case IxnoZa.Structures.OrderSide.Buy:
                    buy = " " + Resources.Buy1;
                    sell = " " + Resources.Sell1;
                    break;

                case IxnoZa.Structures.OrderSide.Sell:
                    buy = " " + Resources.Sell1;
                    sell = " " + Resources.Buy1;
                    break;

                default:
                    buy = null;
                    sell = null;
                    break;
            }
            lblEntryTriggerPx.Text = Resources.EntryTriggerPx + buy + " ($)";
            lblEntrySendPx.Text = Resources.EntrySendPx + " ($)";
            lblGainTriggerPx.Text = Resources.GainTriggerPx + sell + " ($)";
            lblGainSendPx.Text = Resources.GainSendPx + " ($)";
            lblGainTriggerPxPercent.Text = Resources.Percent;
            lblGainSendPxPercent.Text = Resources.Percent;
            lblReductionTriggerPx.Text = Resources.ReductionTriggerPx + sell + " ($)";
            lblReductionSendPx.Text = Resources.ReductionSendPx + " ($)";
            lblReductionPerc.Text = Resources.ReductionPerc;
            lblStopTriggerPx.Text = Resources.StopTrigger + sell + " ($)";
            lblStopSendPx.Text = Resources.StopSend + " ($)";
            lblStopTriggerPxPercent.Text = Resources.Percent;
            lblStopSendPxPercent.Text = Resources.Percent;

            if ((ParentFrmOrder != null) && ParentFrmOrder.Initialized)
            {
                ValidateEntryGain();
                ValidateGainReduction();
                ValidateEntryReduction();
            }
        }

        /// <summary>
        /// Opens the strategy article in the default browser through Process.Start.
        /// </summary>
        private void lblAboutStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://suporte.example/hc/pt-br/articles/5066885842587-Swing-Trade");
        }

        /// <summary>
        /// Shared Validating handler for both entry boxes. When both are disabled their errors are
        /// cleared and nothing else runs. For symbols flagged NoNegativePrice, the entry and gain
        /// prices must be above zero first. The checks then run in order: market price, entry
        /// against reduction, and the pairwise rules, each stage stopping at the first failure.
        /// Example on a buy: entry trigger 10.00 with entry send 10.05 passes LessOrEqualIfBuying,
        /// but a gain send of 10.00 then fails LessIfBuying against the entry send of 10.05.
        /// </summary>
        private void txtEntry_Validating(object sender, CancelEventArgs e)
        {
            if ((txtEntryTriggerPx.Enabled == false) && (txtEntrySendPx.Enabled == false))
            {
                _errorValidator.ValidateSuccess(txtEntryTriggerPx);
                _errorValidator.ValidateSuccess(txtEntrySendPx);

                return;
            }

            StockInfo entry = DataManager.GetInfoOrDefault(cmbSymbol.Text.Trim());

            if (entry.NoNegativePrice)
            {
                if (!ValidateEntryGreaterThanZero())
                {
                    return;
                }
                if (!ValidateGainGreaterThanZero())
                {
                    return;
                }
            }

            // ChangePercentState runs before the comparisons, so a negative price disables the
            // percentage boxes even if a later check fails.
            ChangePercentState();

            if (!ValidateEntryAndMarketPrice())
            {
                return;
            }

            if (!ValidateEntryReduction())
            {
                return;
            }

            Validator.Compare comp = LessOrEqualIfBuying;
            const bool allowByPass = true;
            ValidateAllFilled(txtEntryTriggerPx, lblEntryTriggerPx.Text, txtEntrySendPx, lblEntrySendPx.Text, comp, allowByPass);
            ValidateAllFilled(txtEntrySendPx, lblEntrySendPx.Text, txtGainSendPx, lblGainSendPx.Text, LessIfBuying, allowByPass);
        }

        /// <summary>
        /// Validating handler for the gain prices and, through txtGainPercent_Validating, the gain
        /// percentages. It checks that gain prices are positive for NoNegativePrice symbols, then
        /// entry against gain, then gain against reduction. Finally it checks the entry pair and
        /// the gain pair, where on a buy the gain trigger must be at or above the gain send.
        /// </summary>
        private void txtGain_Validating(object sender, CancelEventArgs e)
        {
            StockInfo entry = DataManager.GetInfoOrDefault(cmbSymbol.Text.Trim());

            if ((entry.NoNegativePrice) && !ValidateGainGreaterThanZero())
            {
                return;
            }

            ChangePercentState();

            if (!ValidateEntryGain())
            {
                return;
            }

            if (!ValidateGainReduction())
            {
                return;
            }

            Validator.Compare comp = LessOrEqualIfBuying;
            const bool allowByPass = true;
            ValidateAllFilled(txtEntryTriggerPx, lblEntryTriggerPx.Text, txtEntrySendPx, lblEntrySendPx.Text, comp, allowByPass);
            ValidateAllFilled(txtGainTriggerPx, lblGainTriggerPx.Text, txtGainSendPx, lblGainSendPx.Text, GreaterOrEqualIfBuying, allowByPass);
        }

        /// <summary>
        /// Percentage boxes reuse the gain price validation, since their values end up in the gain
        /// price boxes.
        /// </summary>
        private void txtGainPercent_Validating(object sender, CancelEventArgs e)
        {
            txtGain_Validating(sender, e);
        }

        /// <summary>
        /// Opens the tutorial video in the default browser through Process.Start.
        /// </summary>
        private void lblLinkYoutube_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.youtube.com/watch?v=TEt8hwl1grk&");
        }

        /// <summary>
        /// With both reduction prices blank, all three reduction boxes are cleared, including the
        /// percentage. Otherwise the percentage, when enabled, must lie strictly between 0 and 100:
        /// 50 passes, while 0 and 100 fail. Reduction is then checked against entry and gain, and
        /// on a buy the reduction trigger must be at or above the reduction send, unless both are
        /// blank.
        /// </summary>
        private void txtReduction_Validating(object sender, CancelEventArgs e)
        {
            if (ReductionEmpty)
            {
                _errorValidator.ValidateSuccess(txtReductionTriggerPx);
                _errorValidator.ValidateSuccess(txtReductionSendPx);
                _errorValidator.ValidateSuccess(txtReductionPerc);

                return;
            }

            StockInfo entry = DataManager.GetInfoOrDefault(cmbSymbol.Text.Trim());

            if ((entry.NoNegativePrice) && !ValidateReductionGreaterThanZero())
            {
                return;
            }

            ChangePercentState();

            if (!txtReductionPerc.Enabled)
            {
                _errorValidator.ValidateSuccess(txtReductionPerc);
            }
            else
            {
                _errorValidator.ValidateDoubleWithName(txtReductionPerc, txtReductionPerc.Text, Validator.Compare.IsGreater, 0, Validator.Compare.IsLess, 100, lblReductionPerc.Text);
            }

            if (!ValidateEntryReduction())
            {
                return;
            }

            if (!ValidateGainReduction())
            {
                return;
            }

            ValidateAllEmptyOrFilled(txtReductionTriggerPx, lblReductionTriggerPx.Text, txtReductionSendPx, lblReductionSendPx.Text, GreaterOrEqualIfBuying, true);
        }

        /// <summary>
        /// The stop trigger is compared with the gain trigger only when both parse. It must be
        /// below the gain trigger on a buy and above it otherwise; this local choice treats every
        /// non-Buy side like Sell. Example on a buy: gain trigger 11.00 with stop trigger 9.00
        /// passes, and 11.50 fails. The trigger/send warning is refreshed afterwards in every case.
        /// </summary>
        private void txtStopTriggerPx_Validating(object sender, CancelEventArgs e)
        {
            ChangePercentState();

            // validating other fields
            IxnoZa.Structures.OrderSide side = OrderSide;
            double stopTriggerPx = _utils.ParseDouble(txtStopTriggerPx.Text, double.NaN);
            double stopSendPx = _utils.ParseDouble(txtStopSendPx.Text, double.NaN);
            double gainTriggerPx = _utils.ParseDouble(txtGainTriggerPx.Text, double.NaN);
            bool gainTriggerPxFilled = !double.IsNaN(gainTriggerPx);
            bool stopTriggerPxFieldFilled = !double.IsNaN(stopTriggerPx);

            if (stopTriggerPxFieldFilled)
            {
                Validator.Compare comp;
                if (side == IxnoZa.Structures.OrderSide.Buy)
                {
                    comp = Validator.Compare.IsLess;
                }
                else
                {
                    comp = Validator.Compare.IsGreater;
                }

                if (gainTriggerPxFilled)
                {
                    _errorValidator.ValidateDoubleWithName(txtStopTriggerPx, txtStopTriggerPx.Text, lblStopTriggerPx.Text, comp, gainTriggerPx, lblGainTriggerPx.Text);
                }
            }

            ValidateStopTriggerSendPx();
        }

        /// <summary>
        /// Blank boxes count as 0 here, while unreadable text becomes NaN. On a buy the stop send
        /// is accepted outright when it is below the entry send, at or below a stop trigger that is
        /// set and non-zero. Otherwise, when the entry send is a number, it must simply be below
        /// it. Example on a buy: entry send 10.00, stop trigger 9.00 and stop send 8.90 succeed at
        /// once; with the trigger blank it counts as 0, the shortcut is skipped and 8.90 &lt; 10.00
        /// is checked instead. Sell mirrors every comparison.
        /// </summary>
        private void txtStopSendPx_Validating(object sender, CancelEventArgs e)
        {            
            ChangePercentState();

            double stopSendPx = 0;
            double stopTriggerPx = 0;
            double entrySend = 0;
            if ((string.IsNullOrEmpty(txtStopTriggerPx.Text) == false))
            {
                stopTriggerPx = _utils.ParseDouble(txtStopTriggerPx.Text, double.NaN);
            }
            if ((string.IsNullOrEmpty(txtStopSendPx.Text) == false))
            {
                stopSendPx = _utils.ParseDouble(txtStopSendPx.Text, double.NaN);
            }
            if (string.IsNullOrEmpty(txtEntrySendPx.Text) == false)
            {
                entrySend = _utils.ParseDouble(txtEntrySendPx.Text, double.NaN);
            }

            ValidateStopTriggerSendPx();

            IxnoZa.Structures.OrderSide sideField = OrderSide;

            bool stopSendPxFieldFilled = (string.IsNullOrEmpty(txtStopSendPx.Text) == false);
            if (stopSendPxFieldFilled)
            {
                if (sideField == IxnoZa.Structures.OrderSide.Buy)
                {
                    if (stopSendPx < entrySend && stopSendPx <= stopTriggerPx && stopTriggerPx != 0 && !double.IsNaN(stopTriggerPx))
                    {
                        _errorValidator.ValidateSuccess(txtStopSendPx);
                        return;
                    }

                    if (!double.IsNaN(entrySend))
                    {
                        _errorValidator.ValidateDoubleWithName(txtStopSendPx, stopSendPx, Validator.Compare.IsLess, entrySend, lblStopSendPx.Text, lblEntrySendPx.Text);
                    }
                    return;
                }
                else if (sideField == IxnoZa.Structures.OrderSide.Sell)
                {
                    if (stopSendPx > entrySend && stopSendPx >= stopTriggerPx && stopTriggerPx != 0 && !double.IsNaN(stopTriggerPx))
                    {
                        _errorValidator.ValidateSuccess(txtStopSendPx);
                        return;
                    }
                    if (!double.IsNaN(entrySend))
                    {
                        _errorValidator.ValidateDoubleWithName(txtStopSendPx, stopSendPx, Validator.Compare.IsGreater, entrySend, lblStopSendPx.Text, lblEntrySendPx.Text);
                    }
                    return;
                }
            }

            // Reached when the stop send is blank or the side is neither Buy nor Sell.
            _errorValidator.ValidateSuccess(txtStopSendPx);
        }

        /// <summary>
        /// A percentage edit changes both stop prices, so both stop checks run.
        /// </summary>
        private void txtStopPercent_Validating(object sender, CancelEventArgs e)
        {
            txtStopTriggerPx_Validating(sender, e);
            txtStopSendPx_Validating(sender, e);
        }

        /// <summary>
        /// With no strategy value yet there is nothing to compare against, so the check passes.
        /// Otherwise the entry trigger is compared with the last price: at or below it on a buy,
        /// and inverted by price break. Example on a buy with a last price of 20.00: an entry
        /// trigger of 21.00 fails without price break and passes with it. A failure marks the box
        /// as allowed to bypass its error.
        /// </summary>
        private bool ValidateEntryAndMarketPrice(IxnoZa.Structures.StrategyValue sv)
        {
            if (sv == null)
            {
                return true;
            }

            Validator.Compare comp = LessOrEqualIfBuying;
            if (chkOnPriceBreak.Checked)
            {
                comp = Validator.Inv(comp);
            }

            string marketLabel = Resources.CurrentMarketPrice;
            double last = Utils.GetLastPriceDouble(sv);

            bool successOrBypass = _errorValidator.IsSuccess(txtEntryTriggerPx) || _errorValidator.GetAllowErrorBypass(txtEntryTriggerPx);
            bool success = _errorValidator.ValidateDoubleWithName(txtEntryTriggerPx, txtEntryTriggerPx.Text, lblEntryTriggerPx.Text, comp, last, marketLabel);
            if (!success)
            {
                _errorValidator.SetAllowErrorBypass(txtEntryTriggerPx);
            }

            return success;
        }

        /// <summary>
        /// Shows or clears the single warning for the given trigger/send pair. It warns when, on a
        /// buy, the trigger is below the send, or on any other side, above it. Example on a buy:
        /// trigger 9.00 with send 9.10 warns, and send 8.90 clears it. A blank or unreadable box
        /// becomes NaN, every comparison with NaN is false, and the warning is removed.
        /// </summary>
        private void ValidateTriggerSendPx(System.Windows.Forms.TextBox txtTrigger,
                                         string triggerTitle,
                                         System.Windows.Forms.TextBox txtSend,
                                         string sendTitle)
        {
            if (ParentFrmOrder == null)
            {
                return;
            }

            double triggerDbl = _utils.ParseDouble(txtTrigger.Text, double.NaN);
            double sendDbl = _utils.ParseDouble(txtSend.Text, double.NaN);

            bool showWarning = (OrderSide == IxnoZa.Structures.OrderSide.Buy
                ? triggerDbl < sendDbl
                : triggerDbl > sendDbl);

            if (showWarning)
            {
                ParentFrmOrder.UcWarning.AddWarning(
                    SendPxConservativeTriggerPxWarning,
                     string.Format(Resources.SendPriceXInXIsLessAgressiveThanTriggerPriceXInX,
                        Utils.PrintPrice(cmbSymbol.Text, triggerDbl),
                        triggerTitle,
                        Utils.PrintPrice(cmbSymbol.Text, sendDbl),
                        sendTitle));
            }
            else
            {
                ParentFrmOrder.UcWarning.RemoveWarning(SendPxConservativeTriggerPxWarning);
            }
        }

        /// <summary>
        /// Only the stop pair is run through the trigger/send warning.
        /// </summary>
        private void ValidateStopTriggerSendPx()
        {
            ValidateTriggerSendPx(txtStopTriggerPx, lblStopTriggerPx.Text, txtStopSendPx, lblStopSendPx.Text);
        }

        /// <summary>
        /// Looks up the current strategy value for the trimmed symbol and runs the market-price
        /// check with it; this is also the overload queued by OnStrategyValueUpdated and the one
        /// called on a side or price-break change.
        /// </summary>
        private bool ValidateEntryAndMarketPrice()
        {
            IStrategyValueRequest svr = im.Get<IStrategyValueRequest>();
            IxnoZa.Structures.StrategyValue sv = svr.GetStrategyValue(cmbSymbol.Text.Trim());
            return ValidateEntryAndMarketPrice(sv);
        }

        /// <summary>
        /// The &amp;= form still runs the second check after the first fails, so both pairs get
        /// their error marks. On a buy the entry trigger must be below the gain trigger, and the
        /// entry send below the gain send.
        /// </summary>
        private bool ValidateEntryGain()
        {
            bool result = true;

            const bool allowByPass = true;
            result = ValidateAllFilled(txtEntryTriggerPx, lblEntryTriggerPx.Text, txtGainTriggerPx, lblGainTriggerPx.Text, LessIfBuying, allowByPass);
            result &= ValidateAllFilled(txtEntrySendPx, lblEntrySendPx.Text, txtGainSendPx, lblGainSendPx.Text, LessIfBuying, allowByPass);

            return result;
        }

        /// <summary>
        /// A disabled box is cleared and counts as valid. The second argument is the box's text,
        /// which must parse to a value above 0, so 0.01 passes and 0 or -1 fail.
        /// </summary>
        private bool ValidateGreaterThanZero(TextBox txtA, string nameA, string label)
        {
            if (txtA.Enabled == false)
            {
                _errorValidator.ValidateSuccess(txtA);
                return true;
            }

            return _errorValidator.ValidateDoubleWithName(txtA, nameA, Validator.Compare.IsGreater, 0, label);
        }

        /// <summary>
        /// Both gain boxes are always checked, so each one shows its own error.
        /// </summary>
        private bool ValidateGainGreaterThanZero()
        {
            bool result = true;

            result = ValidateGreaterThanZero(txtGainTriggerPx, txtGainTriggerPx.Text, lblGainTriggerPx.Text);
            result &= ValidateGreaterThanZero(txtGainSendPx, txtGainSendPx.Text, lblGainSendPx.Text);

            return result;
        }

        /// <summary>
        /// Both entry boxes are always checked.
        /// </summary>
        private bool ValidateEntryGreaterThanZero()
        {
            bool result = true;

            result = ValidateGreaterThanZero(txtEntryTriggerPx, txtEntryTriggerPx.Text, lblEntryTriggerPx.Text);
            result &= ValidateGreaterThanZero(txtEntrySendPx, txtEntrySendPx.Text, lblEntrySendPx.Text);

            return result;
        }

        /// <summary>
        /// Both reduction boxes are always checked.
        /// </summary>
        private bool ValidateReductionGreaterThanZero()
        {
            bool result = true;

            result = ValidateGreaterThanZero(txtReductionTriggerPx, txtReductionTriggerPx.Text, lblReductionTriggerPx.Text);
            result &= ValidateGreaterThanZero(txtReductionSendPx, txtReductionSendPx.Text, lblReductionSendPx.Text);

            return result;
        }

        /// <summary>
        /// Skipped when both reduction prices are blank. There is no bypass here: on a buy the
        /// reduction trigger must be at or above the entry trigger, and the reduction send strictly
        /// above the entry send.
        /// </summary>
        private bool ValidateEntryReduction()
        {
            if (ReductionEmpty)
            {
                return true;
            }

            bool result = true;
            const bool allowByPass = false;
            result = ValidateAllFilled(txtReductionTriggerPx, lblReductionTriggerPx.Text, txtEntryTriggerPx, lblEntryTriggerPx.Text, GreaterOrEqualIfBuying, allowByPass);
            result &= ValidateAllFilled(txtReductionSendPx, lblReductionSendPx.Text, txtEntrySendPx, lblEntrySendPx.Text, GreaterIfBuying, allowByPass);

            return result;
        }

        /// <summary>
        /// Skipped when both reduction prices are blank. On a buy the gain trigger must be at or
        /// above the reduction trigger, and the gain send at or above the reduction send; a sell
        /// mirrors both.
        /// </summary>
        private bool ValidateGainReduction()
        {
            if (ReductionEmpty)
            {
                return true;
            }

            bool result = true;
            const bool allowByPass = true;
            result = ValidateAllFilled(txtGainTriggerPx, lblGainTriggerPx.Text, txtReductionTriggerPx, lblReductionTriggerPx.Text, GreaterOrEqualIfBuying, allowByPass);
            result &= ValidateAllFilled(txtGainSendPx, lblGainSendPx.Text, txtReductionSendPx, lblReductionSendPx.Text, GreaterOrEqualIfBuying, allowByPass);

            return result;
        }

        /// <summary>
        /// Two blank boxes count as valid and have their errors cleared; otherwise both must
        /// satisfy the paired comparison.
        /// </summary>
        private bool ValidateAllEmptyOrFilled(TextBox txtA, string nameA, TextBox txtB, string nameB, Validator.Compare comp, bool allowByPass)
        {
            if ((txtA.Text.Trim().Length == 0) && (txtB.Text.Trim().Length == 0))
            {
                _errorValidator.ValidateSuccess(txtA);
                _errorValidator.ValidateSuccess(txtB);
                return true;
            }

            return ValidateAllFilled(txtA, nameA, txtB, nameB, comp, allowByPass);
        }

        /// <summary>
        /// Checks A against B with comp and B against A with the inverse, so each box carries its
        /// own error. Before checking, it records which boxes are currently failing without bypass;
        /// afterwards every other box is marked as bypass-allowed. Disabled boxes are then cleared,
        /// and an enabled box whose partner is disabled is validated only as a number. The returned
        /// value still comes from the paired checks.
        /// </summary>
        private bool ValidateAllFilled(TextBox txtA, string nameA, TextBox txtB, string nameB, Validator.Compare comp, bool allowByPass)
        {
            bool allowTriggerError = false;
            bool allowSendPxError = false;
            if (allowByPass)
            {
                allowTriggerError = !_errorValidator.IsSuccess(txtA) && !_errorValidator.GetAllowErrorBypass(txtA);
                allowSendPxError = !_errorValidator.IsSuccess(txtB) && !_errorValidator.GetAllowErrorBypass(txtB);
            }

            StockInfo entry = DataManager.GetInfoOrDefault(cmbSymbol.Text.Trim());
            string newSymbol = entry.Symbol;
            // The validator's symbol is updated only when the lookup yields a non-empty symbol, so
            // an unknown text keeps the previous one.
            if (!string.IsNullOrEmpty(newSymbol))
            {
                _errorValidator.Symbol = newSymbol;
            }

            bool result = _errorValidator.ValidateDoubleWithName(txtA, txtA.Text, nameA, comp, txtB.Text, nameB);
            result &= _errorValidator.ValidateDoubleWithName(txtB, txtB.Text, nameB, Validator.Inv(comp), txtA.Text, nameA);

            if (allowByPass)
            {
                if (!allowTriggerError)
                {
                    _errorValidator.SetAllowErrorBypass(txtA);
                }
                if (!allowSendPxError)
                {
                    _errorValidator.SetAllowErrorBypass(txtB);
                }
            }

            if ((txtA.Enabled == false) && (txtB.Enabled == true))
            {
                _errorValidator.ValidateDoubleWithName(txtB, txtB.Text, nameB);
                _errorValidator.ValidateSuccess(txtA);
            }
            if ((txtA.Enabled == true) && (txtB.Enabled == false))
            {
                _errorValidator.ValidateDoubleWithName(txtA, txtA.Text, nameA);
                _errorValidator.ValidateSuccess(txtB);
            }

            if ((txtA.Enabled == false) && (txtB.Enabled == false))
            {
                _errorValidator.ValidateSuccess(txtA);
                _errorValidator.ValidateSuccess(txtB);
            }

            return result;
        }

        /// <summary>
        /// Fixed captions are set here; the side-dependent captions come from OnOrderSideChanged,
        /// which InitHelp relies on afterwards.
        /// </summary>
        private void InitControlNames()
        {
            lblSymbol.Text = Resources.Symbol;
            lblOrderQty.Text = Resources.Quantity;
            lblClient.Text = Resources.ClientAccount;
            lblAboutStrategy.Text = string.Format(Resources.AboutTheStrategyX, Utils.GetStrategyName(UiStrategy.SwingTrade));
            chkFollowProclaim.Text = Resources.WaitCompleteEntry;
            chkOnPriceBreak.Text = Resources.OnPriceBreakTitle;

            OnOrderSideChanged();
        }

        /// <summary>
        /// Registers help texts and label links on the parent's OnlineHelp, so ParentFrmOrder must
        /// be set. The percentage titles drop the last three characters of the price caption and
        /// append the percentage caption: "Gain send ($)" becomes "Gain send " followed by that
        /// caption. This relies on the " ($)" suffix written by OnOrderSideChanged; a caption
        /// shorter than three characters would make Remove throw.
        /// </summary>
        private void InitHelp()
        {
            UcOnlineHelp onlineHelp = ParentFrmOrder.OnlineHelp;

            onlineHelp.SetHelpText(cmbSymbol, OnlineHelpTexts.Symbol);
            onlineHelp.SetHelpText(txtOrderQty, OnlineHelpTexts.OrderQty);
            onlineHelp.SetHelpText(cmbClient, OnlineHelpTexts.ClientAccount);

            onlineHelp.SetRelatedControl(cmbSymbol, lblSymbol);
            onlineHelp.SetRelatedControl(txtOrderQty, lblOrderQty);
            onlineHelp.SetRelatedControl(cmbClient, lblClient);

            onlineHelp.SetHelpText(txtEntryTriggerPx, Resources.EntryTriggerPx, Resources.EntryTriggerPxHelp, OnlineHelpTexts.Mandatory);
            onlineHelp.SetHelpText(txtEntrySendPx, lblEntrySendPx.Text, Resources.EntrySendPxHelp, OnlineHelpTexts.Mandatory);
            
            onlineHelp.SetHelpText(chkOnPriceBreak, chkOnPriceBreak.Text, Resources.OnPriceBreakHelp, null);
            onlineHelp.SetHelpText(chkFollowProclaim, chkFollowProclaim.Text, Resources.WaitCompleteEntryHelp, null);
            onlineHelp.SetRelatedControl(txtEntryTriggerPx, lblEntryTriggerPx);
            onlineHelp.SetRelatedControl(txtEntrySendPx, lblEntrySendPx);

            onlineHelp.SetHelpText(txtStopTriggerPx, Resources.StopTrigger, Resources.StopTriggerPxHelp, OnlineHelpTexts.Optional);
            onlineHelp.SetHelpText(txtStopSendPx, lblStopSendPx.Text, Resources.StopTriggerSendHelp, null);
            onlineHelp.SetRelatedControl(txtStopTriggerPx, lblStopTriggerPx);
            onlineHelp.SetRelatedControl(txtStopSendPx, lblStopSendPx);

            onlineHelp.SetHelpText(txtGainTriggerPx, Resources.GainTriggerPx, Resources.GainTriggerPxHelp, OnlineHelpTexts.Mandatory);
            onlineHelp.SetHelpText(txtGainSendPx, lblGainSendPx.Text, Resources.GainSendPxHelp, null);
            onlineHelp.SetRelatedControl(txtGainTriggerPx, lblGainTriggerPx);
            onlineHelp.SetRelatedControl(txtGainSendPx, lblGainSendPx);

            onlineHelp.SetHelpText(txtReductionTriggerPx, Resources.ReductionTriggerPx, Resources.ReductionTriggerPxHelp, OnlineHelpTexts.Optional);
            onlineHelp.SetHelpText(txtReductionSendPx, lblReductionSendPx.Text, Resources.ReductionSendPxHelp, null);
            onlineHelp.SetHelpText(txtReductionPerc, lblReductionPerc.Text, Resources.ReductionPercHelp, null);
            onlineHelp.SetRelatedControl(txtGainTriggerPx, lblGainTriggerPx);
            onlineHelp.SetRelatedControl(txtGainSendPx, lblGainSendPx);

            onlineHelp.SetHelpText(dtpStartTime, OnlineHelpTexts.StartTime);
            onlineHelp.SetHelpText(dtpEndTime, OnlineHelpTexts.EndTime);
            onlineHelp.SetHelpText(dtpEndDate, OnlineHelpTexts.EndDate);

            onlineHelp.SetHelpText(lblAboutStrategy, lblAboutStrategy.Text, Resources.StrategySwingTrade, null);
            onlineHelp.SetHelpText(lblLinkYoutube, lblLinkYoutube.Text, Resources.YoutubeHelp, null);
            onlineHelp.SetHelpText(txtGainSendPxPercent, lblGainSendPx.Text.Remove(lblGainSendPx.Text.Length - 3) + lblGainSendPxPercent.Text, string.Format(Resources.PxPercent, lblGainTriggerPx.Text, lblGainSendPx.Text), null);
            onlineHelp.SetRelatedControl(txtGainSendPxPercent, lblGainSendPxPercent);
            onlineHelp.SetHelpText(txtStopSendPxPercent, lblStopSendPx.Text.Remove(lblStopSendPx.Text.Length - 3) + lblStopSendPxPercent.Text, string.Format(Resources.PxPercent, lblStopTriggerPx.Text, lblStopSendPx.Text), null);
            onlineHelp.SetRelatedControl(txtStopSendPxPercent, lblStopSendPxPercent);
            onlineHelp.SetHelpText(txtGainTriggerPxPercent, lblGainTriggerPx.Text.Remove(lblGainTriggerPx.Text.Length - 3) + lblGainTriggerPxPercent.Text, string.Format(Resources.PxPercent, lblEntryTriggerPx.Text, lblGainTriggerPx.Text), null);
            onlineHelp.SetRelatedControl(txtGainTriggerPxPercent, lblGainTriggerPxPercent);
            onlineHelp.SetHelpText(txtStopTriggerPxPercent, lblStopTriggerPx.Text.Remove(lblStopTriggerPx.Text.Length - 3) + lblStopTriggerPxPercent.Text, string.Format(Resources.PxPercent, lblEntryTriggerPx.Text, lblStopTriggerPx.Text), null);
            onlineHelp.SetRelatedControl(txtStopTriggerPxPercent, lblStopTriggerPxPercent);
        }

        /// <summary>
        /// Keyboard navigation follows this list from header to stop fields and then the time
        /// pickers, inside the parent's top-level form; the navigator is not stored in a field.
        /// </summary>
        private void CreateNavigator()
        {
            var navigator = new AutoKeyboardNavigator();
            navigator.ParentForm = this.ParentFrmOrder.GetTopLevelForm();

            navigator.AddControl(cmbSymbol);
            navigator.AddControl(txtOrderQty);
            navigator.AddControl(cmbClient);

            navigator.AddControl(txtEntryTriggerPx);
            navigator.AddControl(txtEntrySendPx);
            navigator.AddControl(this.chkFollowProclaim);

            navigator.AddControl(txtGainTriggerPx);
            navigator.AddControl(txtGainTriggerPxPercent);
            navigator.AddControl(txtGainSendPx);
            navigator.AddControl(txtGainSendPxPercent);

            navigator.AddControl(txtReductionTriggerPx);
            navigator.AddControl(this.txtReductionSendPx);
            navigator.AddControl(this.txtReductionPerc);

            navigator.AddControl(this.txtStopTriggerPx);
            navigator.AddControl(this.txtStopTriggerPxPercent);
            navigator.AddControl(txtStopSendPx);
            navigator.AddControl(this.txtStopSendPxPercent);

            navigator.AddControl(this.dtpStartTime);
            navigator.AddControl(this.dtpEndTime);
            navigator.AddControl(this.dtpEndDate);
        }

        /// <summary>
        /// Any negative value in the eight price boxes disables all four percentage boxes;
        /// otherwise all four are enabled. Example: a stop trigger of -1.50 disables the gain
        /// percentages too.
        /// </summary>
        private void ChangePercentState()
        {
            bool isNegative = _utils.ParseDouble(txtEntrySendPx.Text) < 0 || _utils.ParseDouble(txtEntryTriggerPx.Text) < 0 ||
                _utils.ParseDouble(txtGainTriggerPx.Text) < 0 || _utils.ParseDouble(txtGainSendPx.Text) < 0 ||
                _utils.ParseDouble(txtStopTriggerPx.Text) < 0 || _utils.ParseDouble(txtStopSendPx.Text) < 0 ||
                _utils.ParseDouble(txtReductionTriggerPx.Text) < 0 || _utils.ParseDouble(txtReductionSendPx.Text) < 0;
            if (isNegative)
            {
                txtGainTriggerPxPercent.Enabled = false;
                txtGainSendPxPercent.Enabled = false;
                txtStopTriggerPxPercent.Enabled = false;
                txtStopSendPxPercent.Enabled = false;
                return;
            }
            txtGainTriggerPxPercent.Enabled = true;
            txtGainSendPxPercent.Enabled = true;
            txtStopTriggerPxPercent.Enabled = true;
            txtStopSendPxPercent.Enabled = true;
        }

        /// <summary>
        /// BeginInvoke queues the market-price check on the form's UI thread, whichever thread
        /// raised the update, and the payload sv is not used; the check fetches the value itself.
        /// </summary>
        private void OnStrategyValueUpdated(object sender, IxnoZa.Structures.StrategyValue sv)
        {
            BeginInvoke(new Func<bool>(ValidateEntryAndMarketPrice));
        }
        /// <summary>
        /// Returns true only for Sell; the value passed in never affects the result.
        /// </summary>
        private bool CheckOrderType(bool inverter)
        {
            switch (OrderSide)
            {
                case IxnoZa.Structures.OrderSide.Buy:
                    return inverter = false;
                case IxnoZa.Structures.OrderSide.Sell:
                    return inverter = true;
            }
            return inverter = false;
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Besides disposing designer components, the strategy value subscription is removed so
            // the request object stops calling into this form.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing && (_strategyValueRequest != null))
            {
                _strategyValueRequest.StrategyValueUpdated -= OnStrategyValueUpdated;
                _strategyValueRequest = null;
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSwingTrade));
            this.cmbSymbol = new LorraLin.Interface.Core.CmbSymbolWithType();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.cmbClient = new LorraLin.Interface.Core.CmbClientAccount();
            this.lblClient = new System.Windows.Forms.Label();
            this.txtOrderQty = new System.Windows.Forms.TextBox();
            this.lblOrderQty = new System.Windows.Forms.Label();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.chkStartTime = new System.Windows.Forms.CheckBox();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.chkEndTime = new System.Windows.Forms.CheckBox();
            this.chkEndDate = new System.Windows.Forms.CheckBox();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.lblEntryTriggerPx = new System.Windows.Forms.Label();
            this.txtEntryTriggerPx = new System.Windows.Forms.TextBox();
            this.lblEntrySendPx = new System.Windows.Forms.Label();
            this.txtEntrySendPx = new System.Windows.Forms.TextBox();
            this.lblGainTriggerPx = new System.Windows.Forms.Label();
            this.lblGainSendPx = new System.Windows.Forms.Label();
            this.txtGainTriggerPx = new System.Windows.Forms.TextBox();
            this.txtGainSendPx = new System.Windows.Forms.TextBox();
            this.lblReductionTriggerPx = new System.Windows.Forms.Label();
            this.lblReductionSendPx = new System.Windows.Forms.Label();
            this.txtReductionTriggerPx = new System.Windows.Forms.TextBox();
            this.txtReductionSendPx = new System.Windows.Forms.TextBox();
            this.lblReductionPerc = new System.Windows.Forms.Label();
            this.txtReductionPerc = new System.Windows.Forms.TextBox();
            this.chkFollowProclaim = new System.Windows.Forms.CheckBox();
            this.lblStopTriggerPx = new System.Windows.Forms.Label();
            this.lblStopSendPx = new System.Windows.Forms.Label();
            this.txtStopTriggerPx = new System.Windows.Forms.TextBox();
            this.txtStopSendPx = new System.Windows.Forms.TextBox();
            this.pnlEntry = new System.Windows.Forms.Panel();
            this.chkOnPriceBreak = new System.Windows.Forms.CheckBox();
            this.pnlGain = new System.Windows.Forms.Panel();
            this.lblGainSendPxPercent = new System.Windows.Forms.Label();
            this.lblGainTriggerPxPercent = new System.Windows.Forms.Label();
            this.txtGainSendPxPercent = new System.Windows.Forms.TextBox();
            this.txtGainTriggerPxPercent = new System.Windows.Forms.TextBox();
            this.pnlStop = new System.Windows.Forms.Panel();
            this.lblStopTriggerPxPercent = new System.Windows.Forms.Label();
            this.lblStopSendPxPercent = new System.Windows.Forms.Label();
            this.txtStopTriggerPxPercent = new System.Windows.Forms.TextBox();
            this.txtStopSendPxPercent = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.picAboutStrategy = new System.Windows.Forms.PictureBox();
            this.lblLinkYoutube = new System.Windows.Forms.LinkLabel();
            this.picYoutube = new System.Windows.Forms.PictureBox();
            this.lblAboutStrategy = new System.Windows.Forms.LinkLabel();
            this.pnlGain.SuspendLayout();
            this.pnlStop.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picYoutube)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbSymbol
            // 
            this.cmbSymbol.AllowResizeDropDown = true;
            this.cmbSymbol.ControlSize = new System.Drawing.Size(150, 150);
            this.cmbSymbol.CustomFilterText = null;
            this.cmbSymbol.DropSize = new System.Drawing.Size(121, 106);
            this.warningProvider.SetIconAlignment(this.cmbSymbol, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.cmbSymbol, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.cmbSymbol.Location = new System.Drawing.Point(28, 27);
            this.cmbSymbol.Name = "cmbSymbol";
            this.cmbSymbol.SelectionStart2 = 0;
            this.cmbSymbol.Size = new System.Drawing.Size(138, 21);
            this.cmbSymbol.TabIndex = 1;
            // 
            // lblSymbol
            // 
            this.lblSymbol.AutoSize = true;
            this.lblSymbol.Location = new System.Drawing.Point(22, 13);
            this.lblSymbol.Name = "lblSymbol";
            this.lblSymbol.Size = new System.Drawing.Size(51, 13);
            this.lblSymbol.TabIndex = 0;
            this.lblSymbol.Text = "# Symbol";
            // 
            // cmbClient
            // 
            this.cmbClient.AllowListUpdates = true;
            this.cmbClient.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbClient.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbClient.CreateVirtualClientForTypedAccount = false;
            this.cmbClient.DefaultSelectedIndex = -1;
            this.cmbClient.DropDownWidth = 290;
            this.cmbClient.DuplicateOnAllExchangesForSingleTypedAccount = false;
            this.cmbClient.Exchange = LorraLin.Fix.Exchange.Undefined;
            this.cmbClient.FirstItemIsAllItems = false;
            this.cmbClient.FormattingEnabled = true;
            this.cmbClient.HasBmf = true;
            this.cmbClient.HasBvsp = true;
            this.warningProvider.SetIconAlignment(this.cmbClient, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.cmbClient, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.cmbClient.IsAllClientsSelected = false;
            this.cmbClient.ListGroups = false;
            this.cmbClient.Location = new System.Drawing.Point(351, 27);
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.ShowBlankClient = false;
            this.cmbClient.Size = new System.Drawing.Size(116, 21);
            this.cmbClient.TabIndex = 5;
            // 
            // lblClient
            // 
            this.lblClient.AutoSize = true;
            this.lblClient.Location = new System.Drawing.Point(348, 13);
            this.lblClient.Name = "lblClient";
            this.lblClient.Size = new System.Drawing.Size(43, 13);
            this.lblClient.TabIndex = 4;
            this.lblClient.Text = "# Client";
            // 
            // txtOrderQty
            // 
            this.warningProvider.SetIconAlignment(this.txtOrderQty, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.txtOrderQty, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtOrderQty.Location = new System.Drawing.Point(195, 27);
            this.txtOrderQty.Name = "txtOrderQty";
            this.txtOrderQty.Size = new System.Drawing.Size(138, 20);
            this.txtOrderQty.TabIndex = 3;
            // 
            // lblOrderQty
            // 
            this.lblOrderQty.AutoSize = true;
            this.lblOrderQty.Location = new System.Drawing.Point(192, 13);
            this.lblOrderQty.Name = "lblOrderQty";
            this.lblOrderQty.Size = new System.Drawing.Size(56, 13);
            this.lblOrderQty.TabIndex = 2;
            this.lblOrderQty.Text = "# Quantity";
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStartTime.Location = new System.Drawing.Point(504, 27);
            this.dtpStartTime.Margin = new System.Windows.Forms.Padding(15, 1, 3, 0);
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.Size = new System.Drawing.Size(100, 20);
            this.dtpStartTime.TabIndex = 36;
            // 
            // chkStartTime
            // 
            this.chkStartTime.AutoEllipsis = true;
            this.chkStartTime.BackColor = System.Drawing.Color.Transparent;
            this.chkStartTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkStartTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkStartTime.Location = new System.Drawing.Point(504, 9);
            this.chkStartTime.Margin = new System.Windows.Forms.Padding(15, 0, 3, 0);
            this.chkStartTime.Name = "chkStartTime";
            this.chkStartTime.Size = new System.Drawing.Size(100, 17);
            this.chkStartTime.TabIndex = 35;
            this.chkStartTime.Text = "# Start time";
            this.chkStartTime.UseVisualStyleBackColor = false;
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpEndTime.Location = new System.Drawing.Point(504, 79);
            this.dtpEndTime.Margin = new System.Windows.Forms.Padding(15, 1, 3, 0);
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
            this.dtpEndTime.Size = new System.Drawing.Size(100, 20);
            this.dtpEndTime.TabIndex = 38;
            // 
            // chkEndTime
            // 
            this.chkEndTime.AutoEllipsis = true;
            this.chkEndTime.BackColor = System.Drawing.Color.Transparent;
            this.chkEndTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkEndTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkEndTime.Location = new System.Drawing.Point(504, 61);
            this.chkEndTime.Margin = new System.Windows.Forms.Padding(15, 0, 3, 0);
            this.chkEndTime.Name = "chkEndTime";
            this.chkEndTime.Size = new System.Drawing.Size(100, 17);
            this.chkEndTime.TabIndex = 37;
            this.chkEndTime.Text = "# End time";
            this.chkEndTime.UseVisualStyleBackColor = false;
            // 
            // chkEndDate
            // 
            this.chkEndDate.AutoEllipsis = true;
            this.chkEndDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkEndDate.Location = new System.Drawing.Point(504, 115);
            this.chkEndDate.Margin = new System.Windows.Forms.Padding(15, 6, 3, 0);
            this.chkEndDate.Name = "chkEndDate";
            this.chkEndDate.Size = new System.Drawing.Size(100, 17);
            this.chkEndDate.TabIndex = 39;
            this.chkEndDate.Text = "# EndDate";
            this.chkEndDate.UseVisualStyleBackColor = true;
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEndDate.Location = new System.Drawing.Point(504, 131);
            this.dtpEndDate.Margin = new System.Windows.Forms.Padding(15, 1, 3, 12);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.Size = new System.Drawing.Size(100, 20);
            this.dtpEndDate.TabIndex = 40;
            // 
            // lblEntryTriggerPx
            // 
            this.lblEntryTriggerPx.AutoSize = true;
            this.lblEntryTriggerPx.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblEntryTriggerPx.Location = new System.Drawing.Point(25, 66);
            this.lblEntryTriggerPx.Name = "lblEntryTriggerPx";
            this.lblEntryTriggerPx.Size = new System.Drawing.Size(87, 13);
            this.lblEntryTriggerPx.TabIndex = 7;
            this.lblEntryTriggerPx.Text = "# Entry trigger px";
            // 
            // txtEntryTriggerPx
            // 
            this.warningProvider.SetIconAlignment(this.txtEntryTriggerPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.txtEntryTriggerPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtEntryTriggerPx.Location = new System.Drawing.Point(28, 82);
            this.txtEntryTriggerPx.Name = "txtEntryTriggerPx";
            this.txtEntryTriggerPx.Size = new System.Drawing.Size(138, 20);
            this.txtEntryTriggerPx.TabIndex = 7;
            this.txtEntryTriggerPx.TextChanged += new System.EventHandler(this.txtEntryTriggerPx_TextChanged);
            this.txtEntryTriggerPx.Validating += new System.ComponentModel.CancelEventHandler(this.txtEntry_Validating);
            // 
            // lblEntrySendPx
            // 
            this.lblEntrySendPx.AutoSize = true;
            this.lblEntrySendPx.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblEntrySendPx.Location = new System.Drawing.Point(25, 123);
            this.lblEntrySendPx.Name = "lblEntrySendPx";
            this.lblEntrySendPx.Size = new System.Drawing.Size(88, 13);
            this.lblEntrySendPx.TabIndex = 17;
            this.lblEntrySendPx.Text = "# Send trigger px";
            // 
            // txtEntrySendPx
            // 
            this.warningProvider.SetIconAlignment(this.txtEntrySendPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.txtEntrySendPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtEntrySendPx.Location = new System.Drawing.Point(28, 138);
            this.txtEntrySendPx.Name = "txtEntrySendPx";
            this.txtEntrySendPx.Size = new System.Drawing.Size(138, 20);
            this.txtEntrySendPx.TabIndex = 17;
            this.txtEntrySendPx.Validating += new System.ComponentModel.CancelEventHandler(this.txtEntry_Validating);
            // 
            // lblGainTriggerPx
            // 
            this.lblGainTriggerPx.AutoSize = true;
            this.lblGainTriggerPx.BackColor = System.Drawing.Color.Honeydew;
            this.lblGainTriggerPx.Location = new System.Drawing.Point(192, 66);
            this.lblGainTriggerPx.Name = "lblGainTriggerPx";
            this.lblGainTriggerPx.Size = new System.Drawing.Size(85, 13);
            this.lblGainTriggerPx.TabIndex = 9;
            this.lblGainTriggerPx.Text = "# Gain trigger px";
            // 
            // lblGainSendPx
            // 
            this.lblGainSendPx.AutoSize = true;
            this.lblGainSendPx.BackColor = System.Drawing.Color.Honeydew;
            this.lblGainSendPx.Location = new System.Drawing.Point(192, 123);
            this.lblGainSendPx.Name = "lblGainSendPx";
            this.lblGainSendPx.Size = new System.Drawing.Size(79, 13);
            this.lblGainSendPx.TabIndex = 19;
            this.lblGainSendPx.Text = "# Gain send px";
            // 
            // txtGainTriggerPx
            // 
            this.warningProvider.SetIconAlignment(this.txtGainTriggerPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.txtGainTriggerPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtGainTriggerPx.Location = new System.Drawing.Point(195, 82);
            this.txtGainTriggerPx.Name = "txtGainTriggerPx";
            this.txtGainTriggerPx.Size = new System.Drawing.Size(95, 20);
            this.txtGainTriggerPx.TabIndex = 9;
            this.txtGainTriggerPx.TextChanged += new System.EventHandler(this.txtGainTriggerPx_TextChanged);
            this.txtGainTriggerPx.Validating += new System.ComponentModel.CancelEventHandler(this.txtGain_Validating);
            // 
            // txtGainSendPx
            // 
            this.warningProvider.SetIconAlignment(this.txtGainSendPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.txtGainSendPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtGainSendPx.Location = new System.Drawing.Point(195, 138);
            this.txtGainSendPx.Name = "txtGainSendPx";
            this.txtGainSendPx.Size = new System.Drawing.Size(95, 20);
            this.txtGainSendPx.TabIndex = 19;
            this.txtGainSendPx.TextChanged += new System.EventHandler(this.txtGainSendPx_TextChanged);
            this.txtGainSendPx.Validating += new System.ComponentModel.CancelEventHandler(this.txtGain_Validating);
            // 
            // lblReductionTriggerPx
            // 
            this.lblReductionTriggerPx.AutoSize = true;
            this.lblReductionTriggerPx.BackColor = System.Drawing.Color.Honeydew;
            this.lblReductionTriggerPx.Location = new System.Drawing.Point(165, 7);
            this.lblReductionTriggerPx.Name = "lblReductionTriggerPx";
            this.lblReductionTriggerPx.Size = new System.Drawing.Size(112, 13);
            this.lblReductionTriggerPx.TabIndex = 13;
            this.lblReductionTriggerPx.Text = "# Reduction trigger px";
            // 
            // lblReductionSendPx
            // 
            this.lblReductionSendPx.AutoSize = true;
            this.lblReductionSendPx.BackColor = System.Drawing.Color.Honeydew;
            this.lblReductionSendPx.Location = new System.Drawing.Point(165, 64);
            this.lblReductionSendPx.Name = "lblReductionSendPx";
            this.lblReductionSendPx.Size = new System.Drawing.Size(106, 13);
            this.lblReductionSendPx.TabIndex = 23;
            this.lblReductionSendPx.Text = "# Reduction send px";
            // 
            // txtReductionTriggerPx
            // 
            this.warningProvider.SetIconAlignment(this.txtReductionTriggerPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.txtReductionTriggerPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtReductionTriggerPx.Location = new System.Drawing.Point(351, 82);
            this.txtReductionTriggerPx.Name = "txtReductionTriggerPx";
            this.txtReductionTriggerPx.Size = new System.Drawing.Size(116, 20);
            this.txtReductionTriggerPx.TabIndex = 13;
            this.txtReductionTriggerPx.Validating += new System.ComponentModel.CancelEventHandler(this.txtReduction_Validating);
            // 
            // txtReductionSendPx
            // 
            this.warningProvider.SetIconAlignment(this.txtReductionSendPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.txtReductionSendPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtReductionSendPx.Location = new System.Drawing.Point(351, 138);
            this.txtReductionSendPx.Name = "txtReductionSendPx";
            this.txtReductionSendPx.Size = new System.Drawing.Size(116, 20);
            this.txtReductionSendPx.TabIndex = 23;
            this.txtReductionSendPx.Validating += new System.ComponentModel.CancelEventHandler(this.txtReduction_Validating);
            // 
            // lblReductionPerc
            // 
            this.lblReductionPerc.AutoSize = true;
            this.lblReductionPerc.BackColor = System.Drawing.Color.Honeydew;
            this.lblReductionPerc.Location = new System.Drawing.Point(1, 14);
            this.lblReductionPerc.Name = "lblReductionPerc";
            this.lblReductionPerc.Size = new System.Drawing.Size(77, 13);
            this.lblReductionPerc.TabIndex = 21;
            this.lblReductionPerc.Text = "# Reduction %";
            // 
            // txtReductionPerc
            // 
            this.warningProvider.SetIconAlignment(this.txtReductionPerc, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.txtReductionPerc, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtReductionPerc.Location = new System.Drawing.Point(351, 195);
            this.txtReductionPerc.Name = "txtReductionPerc";
            this.txtReductionPerc.Size = new System.Drawing.Size(116, 20);
            this.txtReductionPerc.TabIndex = 33;
            this.txtReductionPerc.Validating += new System.ComponentModel.CancelEventHandler(this.txtReduction_Validating);
            // 
            // chkFollowProclaim
            // 
            this.chkFollowProclaim.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkFollowProclaim.Location = new System.Drawing.Point(504, 164);
            this.chkFollowProclaim.Name = "chkFollowProclaim";
            this.chkFollowProclaim.Size = new System.Drawing.Size(111, 30);
            this.chkFollowProclaim.TabIndex = 41;
            this.chkFollowProclaim.Text = "# Wait complete entry";
            this.chkFollowProclaim.UseVisualStyleBackColor = true;
            // 
            // lblStopTriggerPx
            // 
            this.lblStopTriggerPx.AutoSize = true;
            this.lblStopTriggerPx.BackColor = System.Drawing.Color.MistyRose;
            this.lblStopTriggerPx.Location = new System.Drawing.Point(6, 7);
            this.lblStopTriggerPx.Name = "lblStopTriggerPx";
            this.lblStopTriggerPx.Size = new System.Drawing.Size(85, 13);
            this.lblStopTriggerPx.TabIndex = 24;
            this.lblStopTriggerPx.Text = "# Stop trigger px";
            // 
            // lblStopSendPx
            // 
            this.lblStopSendPx.AutoSize = true;
            this.lblStopSendPx.BackColor = System.Drawing.Color.MistyRose;
            this.lblStopSendPx.Location = new System.Drawing.Point(173, 7);
            this.lblStopSendPx.Name = "lblStopSendPx";
            this.lblStopSendPx.Size = new System.Drawing.Size(79, 13);
            this.lblStopSendPx.TabIndex = 26;
            this.lblStopSendPx.Text = "# Stop send px";
            // 
            // txtStopTriggerPx
            // 
            this.warningProvider.SetIconAlignment(this.txtStopTriggerPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.txtStopTriggerPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtStopTriggerPx.Location = new System.Drawing.Point(28, 195);
            this.txtStopTriggerPx.Name = "txtStopTriggerPx";
            this.txtStopTriggerPx.Size = new System.Drawing.Size(95, 20);
            this.txtStopTriggerPx.TabIndex = 25;
            this.txtStopTriggerPx.TextChanged += new System.EventHandler(this.txtStopTriggerPx_TextChanged);
            this.txtStopTriggerPx.Validating += new System.ComponentModel.CancelEventHandler(this.txtStopTriggerPx_Validating);
            // 
            // txtStopSendPx
            // 
            this.warningProvider.SetIconAlignment(this.txtStopSendPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.txtStopSendPx, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtStopSendPx.Location = new System.Drawing.Point(195, 195);
            this.txtStopSendPx.Name = "txtStopSendPx";
            this.txtStopSendPx.Size = new System.Drawing.Size(95, 20);
            this.txtStopSendPx.TabIndex = 29;
            this.txtStopSendPx.TextChanged += new System.EventHandler(this.txtStopSendPx_TextChanged);
            this.txtStopSendPx.Validating += new System.ComponentModel.CancelEventHandler(this.txtStopSendPx_Validating);
            // 
            // pnlEntry
            // 
            this.pnlEntry.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlEntry.Location = new System.Drawing.Point(19, 59);
            this.pnlEntry.Name = "pnlEntry";
            this.pnlEntry.Size = new System.Drawing.Size(156, 107);
            this.pnlEntry.TabIndex = 50;
            // 
            // chkOnPriceBreak
            // 
            this.chkOnPriceBreak.BackColor = System.Drawing.Color.WhiteSmoke;
            this.chkOnPriceBreak.Location = new System.Drawing.Point(28, 103);
            this.chkOnPriceBreak.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.chkOnPriceBreak.Name = "chkOnPriceBreak";
            this.chkOnPriceBreak.Size = new System.Drawing.Size(113, 17);
            this.chkOnPriceBreak.TabIndex = 15;
            this.chkOnPriceBreak.Text = "# OnPriceBreak";
            this.chkOnPriceBreak.UseVisualStyleBackColor = false;
            this.chkOnPriceBreak.CheckedChanged += new System.EventHandler(this.chkOnPriceBreak_CheckedChanged);
            // 
            // pnlGain
            // 
            this.pnlGain.BackColor = System.Drawing.Color.Honeydew;
            this.pnlGain.Controls.Add(this.lblGainSendPxPercent);
            this.pnlGain.Controls.Add(this.lblGainTriggerPxPercent);
            this.pnlGain.Controls.Add(this.lblReductionTriggerPx);
            this.pnlGain.Controls.Add(this.lblReductionSendPx);
            this.pnlGain.Location = new System.Drawing.Point(183, 59);
            this.pnlGain.Name = "pnlGain";
            this.pnlGain.Size = new System.Drawing.Size(296, 107);
            this.pnlGain.TabIndex = 51;
            // 
            // lblGainSendPxPercent
            // 
            this.lblGainSendPxPercent.AutoSize = true;
            this.lblGainSendPxPercent.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblGainSendPxPercent.Location = new System.Drawing.Point(107, 64);
            this.lblGainSendPxPercent.Name = "lblGainSendPxPercent";
            this.lblGainSendPxPercent.Size = new System.Drawing.Size(25, 13);
            this.lblGainSendPxPercent.TabIndex = 21;
            this.lblGainSendPxPercent.Text = "# %";
            // 
            // lblGainTriggerPxPercent
            // 
            this.lblGainTriggerPxPercent.AutoSize = true;
            this.lblGainTriggerPxPercent.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblGainTriggerPxPercent.Location = new System.Drawing.Point(107, 7);
            this.lblGainTriggerPxPercent.Name = "lblGainTriggerPxPercent";
            this.lblGainTriggerPxPercent.Size = new System.Drawing.Size(25, 13);
            this.lblGainTriggerPxPercent.TabIndex = 11;
            this.lblGainTriggerPxPercent.Text = "# %";
            // 
            // txtGainSendPxPercent
            // 
            this.txtGainSendPxPercent.Location = new System.Drawing.Point(293, 138);
            this.txtGainSendPxPercent.Name = "txtGainSendPxPercent";
            this.txtGainSendPxPercent.Size = new System.Drawing.Size(40, 20);
            this.txtGainSendPxPercent.TabIndex = 21;
            this.txtGainSendPxPercent.TextChanged += new System.EventHandler(this.txtGainSendPxPercent_TextChanged);
            this.txtGainSendPxPercent.Validating += new System.ComponentModel.CancelEventHandler(this.txtGainPercent_Validating);
            // 
            // txtGainTriggerPxPercent
            // 
            this.txtGainTriggerPxPercent.Location = new System.Drawing.Point(293, 82);
            this.txtGainTriggerPxPercent.Name = "txtGainTriggerPxPercent";
            this.txtGainTriggerPxPercent.Size = new System.Drawing.Size(40, 20);
            this.txtGainTriggerPxPercent.TabIndex = 11;
            this.txtGainTriggerPxPercent.TextChanged += new System.EventHandler(this.txtGainTriggerPxPercent_TextChanged);
            this.txtGainTriggerPxPercent.Validating += new System.ComponentModel.CancelEventHandler(this.txtGainPercent_Validating);
            // 
            // pnlStop
            // 
            this.pnlStop.BackColor = System.Drawing.Color.MistyRose;
            this.pnlStop.Controls.Add(this.lblStopTriggerPxPercent);
            this.pnlStop.Controls.Add(this.lblStopSendPxPercent);
            this.pnlStop.Controls.Add(this.lblStopSendPx);
            this.pnlStop.Controls.Add(this.lblStopTriggerPx);
            this.pnlStop.Location = new System.Drawing.Point(19, 172);
            this.pnlStop.Name = "pnlStop";
            this.pnlStop.Size = new System.Drawing.Size(325, 51);
            this.pnlStop.TabIndex = 52;
            // 
            // lblStopTriggerPxPercent
            // 
            this.lblStopTriggerPxPercent.AutoSize = true;
            this.lblStopTriggerPxPercent.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblStopTriggerPxPercent.Location = new System.Drawing.Point(104, 9);
            this.lblStopTriggerPxPercent.Name = "lblStopTriggerPxPercent";
            this.lblStopTriggerPxPercent.Size = new System.Drawing.Size(25, 13);
            this.lblStopTriggerPxPercent.TabIndex = 80;
            this.lblStopTriggerPxPercent.Text = "# %";
            // 
            // lblStopSendPxPercent
            // 
            this.lblStopSendPxPercent.AutoSize = true;
            this.lblStopSendPxPercent.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblStopSendPxPercent.Location = new System.Drawing.Point(271, 9);
            this.lblStopSendPxPercent.Name = "lblStopSendPxPercent";
            this.lblStopSendPxPercent.Size = new System.Drawing.Size(25, 13);
            this.lblStopSendPxPercent.TabIndex = 22;
            this.lblStopSendPxPercent.Text = "# %";
            // 
            // txtStopTriggerPxPercent
            // 
            this.txtStopTriggerPxPercent.Location = new System.Drawing.Point(126, 195);
            this.txtStopTriggerPxPercent.Name = "txtStopTriggerPxPercent";
            this.txtStopTriggerPxPercent.Size = new System.Drawing.Size(40, 20);
            this.txtStopTriggerPxPercent.TabIndex = 27;
            this.txtStopTriggerPxPercent.TextChanged += new System.EventHandler(this.txtStopTriggerPxPercent_TextChanged);
            this.txtStopTriggerPxPercent.Validating += new System.ComponentModel.CancelEventHandler(this.txtStopPercent_Validating);
            // 
            // txtStopSendPxPercent
            // 
            this.txtStopSendPxPercent.Location = new System.Drawing.Point(293, 195);
            this.txtStopSendPxPercent.Name = "txtStopSendPxPercent";
            this.txtStopSendPxPercent.Size = new System.Drawing.Size(40, 20);
            this.txtStopSendPxPercent.TabIndex = 31;
            this.txtStopSendPxPercent.TextChanged += new System.EventHandler(this.txtStopSendPxPercent_TextChanged);
            this.txtStopSendPxPercent.Validating += new System.ComponentModel.CancelEventHandler(this.txtStopPercent_Validating);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Honeydew;
            this.panel4.Controls.Add(this.lblReductionPerc);
            this.panel4.Location = new System.Drawing.Point(347, 165);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(132, 58);
            this.panel4.TabIndex = 53;
            // 
            // warningProvider
            // 
            this.warningProvider.ContainerControl = this;
            this.warningProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("warningProvider.Icon")));
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // picAboutStrategy
            // 
            this.picAboutStrategy.Image = global::LorraLin.Interface.Core.Properties.Resources.symbol_information;
            this.picAboutStrategy.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picAboutStrategy.Location = new System.Drawing.Point(499, 196);
            this.picAboutStrategy.Name = "picAboutStrategy";
            this.picAboutStrategy.Size = new System.Drawing.Size(17, 16);
            this.picAboutStrategy.TabIndex = 74;
            this.picAboutStrategy.TabStop = false;
            // 
            // lblLinkYoutube
            // 
            this.lblLinkYoutube.AutoSize = true;
            this.lblLinkYoutube.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lblLinkYoutube.LinkColor = System.Drawing.Color.Black;
            this.lblLinkYoutube.Location = new System.Drawing.Point(517, 224);
            this.lblLinkYoutube.Name = "lblLinkYoutube";
            this.lblLinkYoutube.Size = new System.Drawing.Size(105, 13);
            this.lblLinkYoutube.TabIndex = 43;
            this.lblLinkYoutube.TabStop = true;
            this.lblLinkYoutube.Text = "Assista nosso tutorial";
            this.lblLinkYoutube.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLinkYoutube_LinkClicked);
            // 
            // picYoutube
            // 
            this.picYoutube.Image = global::LorraLin.Interface.Core.Properties.Resources.youtube_icon;
            this.picYoutube.Location = new System.Drawing.Point(499, 221);
            this.picYoutube.Name = "picYoutube";
            this.picYoutube.Size = new System.Drawing.Size(20, 20);
            this.picYoutube.TabIndex = 77;
            this.picYoutube.TabStop = false;
            // 
            // lblAboutStrategy
            // 
            this.lblAboutStrategy.ActiveLinkColor = System.Drawing.Color.DodgerBlue;
            this.lblAboutStrategy.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lblAboutStrategy.LinkColor = System.Drawing.Color.Black;
            this.lblAboutStrategy.Location = new System.Drawing.Point(516, 197);
            this.lblAboutStrategy.Name = "lblAboutStrategy";
            this.lblAboutStrategy.Size = new System.Drawing.Size(112, 28);
            this.lblAboutStrategy.TabIndex = 42;
            this.lblAboutStrategy.TabStop = true;
            this.lblAboutStrategy.Text = "# Sobre \'Spread - Long Short\'";
            this.lblAboutStrategy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAboutStrategy_LinkClicked);
            // 
            // FrmSwingTrade
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(632, 256);
            this.Controls.Add(this.chkOnPriceBreak);
            this.Controls.Add(this.txtReductionPerc);
            this.Controls.Add(this.lblAboutStrategy);
            this.Controls.Add(this.txtStopTriggerPxPercent);
            this.Controls.Add(this.txtGainTriggerPx);
            this.Controls.Add(this.txtReductionTriggerPx);
            this.Controls.Add(this.txtStopSendPxPercent);
            this.Controls.Add(this.txtGainSendPxPercent);
            this.Controls.Add(this.txtEntrySendPx);
            this.Controls.Add(this.txtStopSendPx);
            this.Controls.Add(this.txtReductionSendPx);
            this.Controls.Add(this.txtGainTriggerPxPercent);
            this.Controls.Add(this.picYoutube);
            this.Controls.Add(this.lblLinkYoutube);
            this.Controls.Add(this.picAboutStrategy);
            this.Controls.Add(this.txtStopTriggerPx);
            this.Controls.Add(this.dtpEndDate);
            this.Controls.Add(this.lblGainTriggerPx);
            this.Controls.Add(this.lblEntryTriggerPx);
            this.Controls.Add(this.lblGainSendPx);
            this.Controls.Add(this.txtGainSendPx);
            this.Controls.Add(this.pnlStop);
            this.Controls.Add(this.lblEntrySendPx);
            this.Controls.Add(this.txtEntryTriggerPx);
            this.Controls.Add(this.chkFollowProclaim);
            this.Controls.Add(this.chkEndDate);
            this.Controls.Add(this.chkEndTime);
            this.Controls.Add(this.chkStartTime);
            this.Controls.Add(this.dtpEndTime);
            this.Controls.Add(this.dtpStartTime);
            this.Controls.Add(this.txtOrderQty);
            this.Controls.Add(this.cmbClient);
            this.Controls.Add(this.lblOrderQty);
            this.Controls.Add(this.lblClient);
            this.Controls.Add(this.lblSymbol);
            this.Controls.Add(this.cmbSymbol);
            this.Controls.Add(this.pnlEntry);
            this.Controls.Add(this.pnlGain);
            this.Controls.Add(this.panel4);
            this.Name = "FrmSwingTrade";
            this.Sides = new IxnoZa.Structures.OrderSide[0];
            this.Text = "FrmSwingTrade";
            this.UserHiddenControlNames = ((System.Collections.Generic.List<string>)(resources.GetObject("$this.UserHiddenControlNames")));
            this.Load += new System.EventHandler(this.FrmSwingTrade_Load);
            this.pnlGain.ResumeLayout(false);
            this.pnlGain.PerformLayout();
            this.pnlStop.ResumeLayout(false);
            this.pnlStop.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picYoutube)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion

        #region Controls

        private CmbSymbolWithType cmbSymbol;
        private System.Windows.Forms.Label lblSymbol;
        private CmbClientAccount cmbClient;
        private System.Windows.Forms.Label lblClient;
        private System.Windows.Forms.TextBox txtOrderQty;
        private System.Windows.Forms.Label lblOrderQty;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.CheckBox chkStartTime;
        private System.Windows.Forms.DateTimePicker dtpEndTime;
        private System.Windows.Forms.CheckBox chkEndTime;
        private System.Windows.Forms.CheckBox chkEndDate;
        private System.Windows.Forms.DateTimePicker dtpEndDate;
        private System.Windows.Forms.Label lblEntryTriggerPx;
        private System.Windows.Forms.TextBox txtEntryTriggerPx;
        private System.Windows.Forms.Label lblEntrySendPx;
        private System.Windows.Forms.TextBox txtEntrySendPx;
        private System.Windows.Forms.Label lblGainTriggerPx;
        private System.Windows.Forms.Label lblGainSendPx;
        private System.Windows.Forms.TextBox txtGainTriggerPx;
        private System.Windows.Forms.TextBox txtGainSendPx;
        private System.Windows.Forms.Label lblReductionTriggerPx;
        private System.Windows.Forms.Label lblReductionSendPx;
        private System.Windows.Forms.TextBox txtReductionTriggerPx;
        private System.Windows.Forms.TextBox txtReductionSendPx;
        private System.Windows.Forms.Label lblReductionPerc;
        private System.Windows.Forms.TextBox txtReductionPerc;
        private System.Windows.Forms.CheckBox chkFollowProclaim;
        private System.Windows.Forms.Label lblStopTriggerPx;
        private System.Windows.Forms.Label lblStopSendPx;
        private System.Windows.Forms.TextBox txtStopTriggerPx;
        private System.Windows.Forms.TextBox txtStopSendPx;
        private System.Windows.Forms.Panel pnlEntry;
        private System.Windows.Forms.Panel pnlGain;
        private System.Windows.Forms.Panel pnlStop;
        private System.Windows.Forms.Panel panel4;
        /// <summary>
        /// Separate error providers keep warnings, driven by _warningValidator, apart from errors,
        /// driven by _errorValidator.
        /// </summary>
        private System.Windows.Forms.ErrorProvider warningProvider;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox chkOnPriceBreak;
        private System.Windows.Forms.PictureBox picAboutStrategy;
        private System.Windows.Forms.LinkLabel lblLinkYoutube;
        private System.Windows.Forms.PictureBox picYoutube;
        private System.Windows.Forms.LinkLabel lblAboutStrategy;
        private System.Windows.Forms.TextBox txtGainTriggerPxPercent;
        private System.Windows.Forms.TextBox txtGainSendPxPercent;
        private System.Windows.Forms.TextBox txtStopSendPxPercent;
        private System.Windows.Forms.TextBox txtStopTriggerPxPercent;
        private System.Windows.Forms.Label lblGainSendPxPercent;
        private System.Windows.Forms.Label lblGainTriggerPxPercent;
        private System.Windows.Forms.Label lblStopTriggerPxPercent;
        private System.Windows.Forms.Label lblStopSendPxPercent;

        /// <summary>
        /// Each calculator remembers which of its price and percentage boxes was typed last, and
        /// CheckLastTyped reads this to choose which box keeps its value. This one serves the gain
        /// send pair, relative to the gain trigger.
        /// </summary>
        private PercentageTextBoxCalculator _typedGainSend = new PercentageTextBoxCalculator();
        /// <summary>
        /// Gain trigger pair, relative to the entry trigger.
        /// </summary>
        private PercentageTextBoxCalculator _typedGainTrigger = new PercentageTextBoxCalculator();
        /// <summary>
        /// Stop trigger pair, relative to the entry trigger.
        /// </summary>
        private PercentageTextBoxCalculator _typedStopTrigger = new PercentageTextBoxCalculator();
        /// <summary>
        /// Stop send pair, relative to the stop trigger.
        /// </summary>
        private PercentageTextBoxCalculator _typedStopSend = new PercentageTextBoxCalculator();
        #endregion
    }
}
