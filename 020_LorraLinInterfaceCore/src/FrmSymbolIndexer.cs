/*
 * Backs an order-ticket panel for the SymbolIndexer and SniperSymbolIndexer strategies, where a
 * main symbol is priced by a formula of terms from other symbols, each with a pre-multiplier,
 * post-multiplier and adder. BuildVirtualOrder reads the controls into a VirtualOrder, and
 * ImportVirtualOrder writes one back into them. The _selfUpdate lock is held during programmatic
 * updates so that text-change and selection handlers skip their side effects, such as
 * strategy-value requests and saving user config. ParentFrmOrder must be assigned before the
 * strategy-dependent setup runs: visibility, labels, sizing and the navigator all read its
 * Strategy. Protocol-version checks gate which fields are shown, read and written.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using EFMsgs;
using LorraLin.Common.Utils;
using LorraLin.Common.Containers;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Distributes specified quantity of the order in interative proportions.
    /// </summary>
    internal class FrmSymbolIndexer : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Builds the designer controls, then wires registries, validators, time handling and
        /// per-control validation rules. InitializeComponent has to run first because every later
        /// step configures controls it creates.
        /// </summary>
        public FrmSymbolIndexer(IRegistry context) : base(context)
        {
            InitializeComponent();

            // One composite request wraps the context's value request, and two sub-requests feed
            // it: svr1 replaces the entry in the shared context, and svr2 is handed only to the
            // formula control.
            _svr = new CompositeStrategyValueRequest(context.Get<IStrategyValueRequest>());
            SubStrategyValueRequest svr2 = new SubStrategyValueRequest(_svr);
            // Holds the format provider so the input masks created below parse thousands
            // separators the same way the validators do.
            IFormatProvider formatProvider = im.Get<IFormatProvider>();

            SubStrategyValueRequest svr1 = new SubStrategyValueRequest(_svr);
            ((IWriteableRegistry)context).Set<IStrategyValueRequest>(svr1);

            // Records the designer height as the baseline that UpdateSize later shrinks from.
            _formHeight = Height;

            // The formula control gets its own registry, chained to the form's context, that
            // overrides only IStrategyValueRequest with svr2; other lookups still reach the shared
            // context.
            DictionaryRegistry vfContext = new DictionaryRegistry();
            vfContext.ChainedRegistry = context;
            vfContext.Set<IStrategyValueRequest>(svr2);
            ucFormula.Context = vfContext;

            // Two validators share one format provider but report to different providers, errors
            // and warnings, so each kind of message gets its own icon.
            _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            _errorValidator.FormatProvider = im.Get<IFormatProvider>();

            _warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
            _warningValidator.FormatProvider = im.Get<IFormatProvider>();

            // TimeUpdate is given every time-related control and the error validator before Update
            // runs, because Update works on the controls it was given.
            _timeUpdate = new TimeUpdate(im);
            _timeUpdate.Validator = _errorValidator;
            _timeUpdate.SetChkStartTime(chkStartTime, true, false);
            _timeUpdate.DtpEndTime = dtpEndTime;
            _timeUpdate.DtpEndDate = dtpEndDate;
            _timeUpdate.DtpStartTime = dtpStartTime;
            _timeUpdate.ErrorProvider = errorProvider;
            _timeUpdate.SetChkUntilEndOfDay(chkEndTime, true, true);
            _timeUpdate.SetChkEndDate(chkEndDate, true);
            _timeUpdate.TimeSource = im.Get<ITimeSource>();
            _timeUpdate.Update();

            // Init receives the validator and TimeUpdate built above, so they must exist first;
            // OrderUtils exposes the same instance to the base form.
            _utils = new OrderFormUtils();
            _utils.WarningValidator = _warningValidator;
            _utils.WarningProvider = warningProvider;
            _utils.Init(context, errorProvider, _errorValidator, _timeUpdate);
            OrderUtils = _utils;

            nudPriceLimit.Text = ""; // Just to force an articial PriceLimit without an actual value

            // Each Configure call binds a control to the symbol combo where its rules (lot size,
            // tick, price) depend on the selected security.
            _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient, 0);
            _utils.ConfigureSymbolCtrl(cmbSymbol, cmbSymbolType, true);
            _utils.ConfigureProportionalQtyCtrl(txtOrderQty, cmbSymbol, (OrderFormUtils.ValidationOptions)408);
            _utils.ConfigureProportionalQtyCtrl(nudPartialQty, cmbSymbol, OrderFormUtils.ValidationOptions.Tick);
            _utils.ConfigurePriceCtrl(nudPriceLimit, cmbSymbol, false);
            _utils.ConfigurePercentageCtrl(nudMaxVolumeParticipation, true);
            _utils.ConfigureJumpQtyCtrl(nudJumpQty, cmbSymbol, true);

            // Registers the controls that the shared utils validate together as a group.
            _utils.AddValidatedControls(txtOrderQty, cmbSymbol, cmbClient, cmbExecOption, nudJumpQty, txtLastPriceMaxPercentVar, txtLastPriceMaxIncVar,txtAskBidMaxPercentVar,ucFormula);

            _utils.ToolTip = toolTip;

            // One mask handler is shared by the five free-text numeric boxes so that all of them
            // accept the same thousands-separator format.
            var inputMaskHandler = new ThousandsSepInputMaskHandler(formatProvider);
            new InputMask(new TextBoxTextControl(txtFirstTradeAsLimPrice), inputMaskHandler);
            new InputMask(new TextBoxTextControl(txtLastPriceMaxPercentVar), inputMaskHandler);
            new InputMask(new TextBoxTextControl(txtLastPriceMaxIncVar), inputMaskHandler);
            new InputMask(new TextBoxTextControl(txtAskBidMaxPercentVar), inputMaskHandler);
            new InputMask(new TextBoxTextControl(txtFinancialLim), inputMaskHandler);

            ucFormula.SymbolsUpdated += OnFormulaSymbolsUpdated;
            // Fills the execution-option combo once at construction. ParentFrmOrder is not yet set
            // here, so the side-dependent captions are built with side 0.
            UpdateExecOptions();
        }

        /// <summary>
        /// Starts from a copy of a loaded order when there is one, so fields this form does not
        /// show still carry over. All list fields are then rebuilt from the controls.
        /// </summary>
        VirtualOrder IOrderForm.BuildVirtualOrder(ExportOptions options)
        {
            VirtualOrder vo;
            if (_loadedVirtualOrder != null)
            {
                vo = new VirtualOrder(_loadedVirtualOrder);
            }
            else
            {
                vo = new VirtualOrder();
            }

            StrategyAlgorithm sa = Utils.FromUiStrategy(ParentFrmOrder.Strategy);
            vo.TargetStrategy = sa;
            // The parallel lists are cleared before refilling, so a copied order cannot keep stale
            // legs or coefficients.
            vo.AMult.Clear();
            vo.BMult.Clear();
            vo.Adders.Clear();
            vo.Symbols.Clear();
            vo.LegSides.Clear();
            vo.LegSymbols.Clear();
            // Symbols[0] is always the main symbol; the formula terms are appended after it.
            vo.Symbols.Add(cmbSymbol.Text.Trim());

            // Rollover legs are added for the main symbol and side before the formula terms are
            // appended.
            _utils.AddRolloverLegs(cmbSymbol.Text, ParentFrmOrder.OrderSide, ref vo);

            // Each term adds one symbol plus one entry in BMult, AMult and Adders, so these three
            // lists stay the same length as the term count.
            foreach (var term in ucFormula.Terms)
            {
                vo.Symbols.Add(term.Symbol.EditControl.Text.Trim());
                vo.BMult.Add(_utils.ParseDoubleOrMinValue(term.PreMultiplier.EditControl.Text));
                vo.AMult.Add(_utils.ParseDoubleOrMinValue(term.PostMultiplier.EditControl.Text));
                vo.Adders.Add(_utils.ParseDoubleOrMinValue(term.Adder.EditControl.Text));
            }

            vo.OrderQty = _utils.ParseLongOrDefault(txtOrderQty.Text, 0);
            vo.PartialQty = _utils.ParseIntOrDefault(nudPartialQty.Text, 0);
            _utils.GetClientAccount(cmbClient, ref vo);
            vo.OrderSide = ParentFrmOrder.OrderSide;
            vo.ChangeInterval = _utils.ParseIntOrDefault(nudChangeInterval.Text, 0);
            vo.StartTime = dtpStartTime.Value;
            vo.Endtime = dtpEndTime.Value;
            vo.EndDayTime = _timeUpdate.EndDayTime;
            // An empty replacement box falls back to 1000.
            vo.MaxReplacement = _utils.ParseIntOrDefault(nudMaxReplacement.Text, 1000);
            vo.Proclaim = true;


            // Price limit and volume participation go into the order only from protocol 69; this
            // matches the Strategy setter, which disables both controls below that version.
            if (ProtocolVersion >= 69)
            {
                // An empty price-limit box is stored as NaN rather than zero.
                if (nudPriceLimit.Text.Trim().Length != 0)
                {
                    vo.PriceLimit = _utils.ParseDouble(nudPriceLimit.Text, double.NaN);
                }
                else
                {
                    vo.PriceLimit = double.NaN;
                }
                vo.MaxVolumeParticipation = (float)nudMaxVolumeParticipation.Value;
            }
            if (ProtocolVersion >= 104)
            {
                // The field is written when the copied order already had a nonzero value, so an
                // edit can clear it, or when the box is visible and has text. Otherwise the copied
                // value stays.
                if (Math.Abs(vo.LastPriceMaxPercentVar) > 1e-05 || (txtLastPriceMaxPercentVar.Visible && !string.IsNullOrEmpty(txtLastPriceMaxPercentVar.Text)))
                {
                    vo.LastPriceMaxPercentVar = _utils.ParseFloatOrDefault(txtLastPriceMaxPercentVar.Text, 0f);
                }
                if (txtFirstTradeAsLimPrice.Visible && txtFirstTradeAsLimPrice.Text.Trim().Length != 0)
                {
                    // The box holds a percentage and the order stores a fraction: typing 1.5
                    // stores 0.015. ImportVirtualOrder multiplies by 100 to reverse this.
                    vo.FirstTradeAsLimPrice = _utils.ParseFloatOrDefault(txtFirstTradeAsLimPrice.Text, 0f) * 0.01f;
                }
                else
                {
                    vo.FirstTradeAsLimPrice = float.NaN;
                }
                // Same rule as above, but here the unset marker is NaN rather than zero, so the
                // test is IsNaN and the parse default is NaN.
                if (!float.IsNaN(vo.LastPriceMaxIncVar) || (txtLastPriceMaxIncVar.Visible && !string.IsNullOrEmpty(txtLastPriceMaxIncVar.Text)))
                {
                    vo.LastPriceMaxIncVar = _utils.ParseFloatOrDefault(txtLastPriceMaxIncVar.Text, float.NaN);
                }
                if (Math.Abs(vo.AskBidMaxPercentVar) > 1e-05 || (txtAskBidMaxPercentVar.Visible && !string.IsNullOrEmpty(txtAskBidMaxPercentVar.Text)))
                {
                    vo.AskBidMaxPercentVar = _utils.ParseFloatOrDefault(txtAskBidMaxPercentVar.Text, 0f);
                }
                vo.FinancialLim = _utils.ParseFloatOrDefault(txtFinancialLim.Text, 0f);
                // Only one jump quantity is sent, replacing any list copied from a loaded order.
                vo.JumpQtys.Clear();
                vo.JumpQtys.Add(_utils.ParseIntOrDefault(nudJumpQty.Text, 0));
                // Fractional trading is sent only while its checkbox is actually visible, matching
                // the UseFraction property.
                vo.UseFraction = Utils.IsVisible(chkUseFraction) && chkUseFraction.Checked;
            }

            // The cast assumes the combo always has a DataItem selected, which UpdateExecOptions
            // sets up.
            ExecutionOption execOption = ((DataItem<ExecutionOption>)cmbExecOption.SelectedItem).Value;
            // Quick-order exports keep OppositeSide/SameSide as chosen; other exports resolve them
            // to a concrete Bid or Ask for the current side.
            if ((options & ExportOptions.QuickOrderFields) == 0)
            {
                execOption = FilterRobotCompatibleOps(execOption);
            }
            vo.ExecutionOption = execOption;

            return vo;
        }

        /// <summary>
        /// Writes an order into the controls under the self-update lock so the change handlers stay
        /// quiet. A single strategy-value request is issued once the lock is released.
        /// </summary>
        void IOrderForm.ImportVirtualOrder(VirtualOrder vo, ImportOptions options)
        {
            string symbol0 = "";
            bool editedFields = (options & ImportOptions.EditedFields) != 0;

            using (_selfUpdate.CreateLock())
            {
                // Symbol type and proportional quantities are reset only when the first symbol is
                // non-empty.
                if (vo.Symbols.Count >= 1)
                {
                    symbol0 = vo.Symbols[0];
                    cmbSymbol.Text = symbol0;

                    if (!string.IsNullOrEmpty(cmbSymbol.Text))
                    {
                        _utils.CheckSymbolType(cmbSymbol, cmbSymbolType);
                        _utils.ResetProportionalQtys(cmbSymbol);
                    }
                }

                var security = FeedDataMngr.GetSecurityBySymbolOrDefault(cmbSymbol.Text);
                var formatProvider = im.Get<IFormatProvider>(); 

                // Grows the formula to one term per non-main symbol. With zero symbols, Count - 1
                // is -1, so nothing is added.
                while (ucFormula.Terms.Count < vo.Symbols.Count - 1)
                {
                    ucFormula.AddSymbol();
                }

                // Trims terms beyond Symbols.Count - 1, keeping at least one. An order with no
                // symbols keeps up to two terms.
                int desiredNumTerms = (vo.Symbols.Count == 0) ? 2 : Math.Max(1, vo.Symbols.Count - 1);
                while (ucFormula.Terms.Count > desiredNumTerms)
                {
                    ucFormula.RemoveLastSymbol();
                }

                // Term t takes Symbols[t + 1], and BMult/AMult/Adders at index t. Each coefficient
                // list is guarded separately, so shorter lists leave that term's existing text
                // unchanged.
                for (int t = 0; t < vo.Symbols.Count - 1; ++t)
                {
                    ucFormula.Terms[t].Symbol.EditControl.Text = vo.Symbols[t + 1];

                    if (vo.BMult.Count > t)
                        ucFormula.Terms[t].PreMultiplier.EditControl.Text = vo.BMult[t].ToString(formatProvider);
                    if (vo.AMult.Count > t)
                        ucFormula.Terms[t].PostMultiplier.EditControl.Text = vo.AMult[t].ToString(formatProvider);
                    if (vo.Adders.Count > t)
                        ucFormula.Terms[t].Adder.EditControl.Text = vo.Adders[t].ToString(formatProvider);
                }


                // A zero quantity shows as an empty box rather than "0"; 5000 renders with the
                // provider's group separator.
                if (vo.OrderQty != 0)
                    txtOrderQty.Text = vo.OrderQty.ToString("N0", formatProvider);
                else
                    txtOrderQty.Text = "";

                if (vo.PartialQty != 0)
                {
                    nudPartialQty.Value = vo.PartialQty;
                }
                else
                {
                    nudPartialQty.Text = "";
                }

                // The price-variation fields are only imported from protocol 104, mirroring
                // BuildVirtualOrder.
                if (ProtocolVersion >= 104)
                {
                    if (Math.Abs(vo.LastPriceMaxPercentVar) > 1e-05)
                    {
                        txtLastPriceMaxPercentVar.Text = vo.LastPriceMaxPercentVar.ToString("N4", formatProvider);
                    }
                    if (!float.IsNaN(vo.FirstTradeAsLimPrice))
                    {
                        // Converts the stored fraction back to a percentage: 0.015 becomes 1.5 and
                        // is formatted with four decimals.
                        txtFirstTradeAsLimPrice.Text = (vo.FirstTradeAsLimPrice * 100f).ToString("N4",formatProvider);
                        FirstTradeAsLimPrice = true;
                    }
                    else
                    {
                        txtFirstTradeAsLimPrice.Text = "";
                        FirstTradeAsLimPrice = false;
                    }
                    if (!float.IsNaN(vo.LastPriceMaxIncVar))
                    {
                        txtLastPriceMaxIncVar.Text = vo.LastPriceMaxIncVar.ToString("N4", formatProvider);
                        LastPriceMaxIncVarVisible = true;
                    }
                    else
                    {
                        txtLastPriceMaxIncVar.Text = "";
                        LastPriceMaxIncVarVisible = false;
                    }
                    // A zero ask/bid variation hides the row but keeps whatever text was in the
                    // box.
                    if (Math.Abs(vo.AskBidMaxPercentVar) > 1e-05)
                    {
                        txtAskBidMaxPercentVar.Text = vo.AskBidMaxPercentVar.ToString("N4", formatProvider);
                        AskBidMaxPercentVarVisible = true;
                    }
                    else
                    {
                        AskBidMaxPercentVarVisible = false;
                    }                    
                    // The last-price percent row is hidden only when it is empty and one of the
                    // other two variation boxes has text, so at least one variation row stays
                    // visible.
                    if (txtLastPriceMaxPercentVar.Text == "" && (txtLastPriceMaxIncVar.Text != "" || txtAskBidMaxPercentVar.Text != ""))
                    {
                        LastPriceMaxPercentVarVisible = false;
                    }
                    else
                    {
                        LastPriceMaxPercentVarVisible = true;
                    }
                    // A zero financial limit clears the box only when the parent has not listed
                    // FinancialLim among its disabled controls, so a value the parent set stays.
                    if (vo.FinancialLim != 0f)
                        txtFinancialLim.Text = _utils.PrintPrice(symbol0, vo.FinancialLim);
                    else if (!ParentFrmOrder.DisabledControls.ContainsKey("FinancialLim"))
                        txtFinancialLim.Text = "";
                    // With no jump quantity, an enabled control is reset to 0 and a disabled one
                    // is blanked.
                    if (vo.JumpQtys.Count >= 1)
                        nudJumpQty.Text = vo.JumpQtys[0].ToString("N0", formatProvider);
                    else if (nudJumpQty.Enabled)
                        nudJumpQty.Value = 0;
                    else
                        nudJumpQty.Text = "";

                    using (_selfUpdate.CreateLock())
                    {
                        chkUseFraction.Checked = vo.UseFraction;
                    }
                    // The fraction checkbox is forced visible when the order uses fractions; it is
                    // never hidden here.
                    if (vo.UseFraction)
                    {
                        chkUseFraction.Visible = true;
                    }
                }

                // The client account is reassigned only when the order carries at least one
                // account.
                if (vo.BVSPAccount != null || vo.BMFAccount != null)
                {
                    _utils.AssignClientAccount(cmbClient, vo.BVSPAccount, vo.BMFAccount, Resources.ImportVirtualOrder);
                }

                nudChangeInterval.Value = vo.ChangeInterval;
                // Only the time of day is kept from the order; the date is moved to today.
                dtpStartTime.Value = Utils.CreateTodayDateTime(vo.StartTime);
                dtpEndTime.Value = Utils.CreateTodayDateTime(vo.Endtime);
                _timeUpdate.ImportEndDayTime(vo);
                nudMaxReplacement.Value = vo.MaxReplacement;

                DataItem<ExecutionOption>.SetSelectedItem(cmbExecOption, vo.ExecutionOption);

                // A zero participation leaves the control's current value unchanged.
                if (vo.MaxVolumeParticipation != 0)
                {
                    nudMaxVolumeParticipation.Value = (decimal)vo.MaxVolumeParticipation;
                }

                // The price limit is copied only when it is valid for the resolved security, so
                // NaN or an out-of-range value leaves the control unchanged.
                if (_utils.IsValidPx(security, vo.PriceLimit))
                {
                    nudPriceLimit.Value = (decimal)vo.PriceLimit;
                }                

                // Tells the formula editor that focus has left it, so any term being edited is
                // closed.
                ucFormula.NotifyOutsideClick();
            }

            // Issued after the lock is released; inside it, cmbSymbol_TextChanged returned early
            // and made no request.
            IStrategyValueRequest svq = im.Get<IStrategyValueRequest>();
            svq.RequestStrategyValues();
        }

        bool IOrderForm.Handles(UiStrategy strategy)
        {
            return Handles(strategy);
        }

        /// <summary>
        /// Resets the shared order state and then refreshes the symbol list for the current symbol
        /// type.
        /// </summary>
        void IOrderForm.NewVirtualOrder()
        {
            _utils.NewVirtualOrder();
            _utils.UpdateSymbols(cmbSymbol, cmbSymbolType);
        }

        /// <summary>
        /// A loaded order fixes its symbols and formula: the main symbol, the formula and the
        /// fraction choice become read-only, and the order is kept as the base for
        /// BuildVirtualOrder.
        /// </summary>
        public override void SetVirtualOrderLoaded(VirtualOrder vo)
        {
            base.SetVirtualOrderLoaded(vo);
            _loadedVirtualOrder = vo;
            cmbSymbol.Enabled = false;
            ucFormula.Editable = false;
            chkUseFraction.Enabled = false;
        }

        /// <summary>
        /// Both setters ignore the value; jump quantity and price limit are taken only from this
        /// form's own controls.
        /// </summary>
        int IOrderForm.JumpQty { set {} }

        double IOrderForm.PriceLimit { set {} }

        /// <summary>
        /// Delegates account selection to the shared utils.
        /// </summary>
        string IOrderForm.ClientAccount { set { _utils.AssignClientAccount(cmbClient, value); } }

        /// <summary>
        /// Exposes only the main symbol; setting takes the first element and throws if the sequence
        /// is empty.
        /// </summary>
        IEnumerable<string> IOrderForm.Symbols
        {
            get { return new[] { cmbSymbol.Text }; }
            set { cmbSymbol.Text = value.First(); }
        }

        /// <summary>
        /// Always returns exactly one entry; setting ignores every element after the first.
        /// </summary>
        List<SymbolType> IOrderForm.SymbolTypes
        {
            get
            {
                var result = new List<SymbolType>(1);
                result.Add(_utils.GetSymbolType(cmbSymbolType));
                return result;
            }
            set
            {
                if (value.Count >= 1)
                    _utils.SetSymbolType(cmbSymbolType, value[0]);
            }
        }

        /// <summary>
        /// Leg descriptions are the same single main symbol.
        /// </summary>
        IEnumerable<string> IOrderForm.LegsDescription
        {
            get { return ((IOrderForm)this).Symbols; }
        }

        bool IOrderForm.AllowResizing { get { return false; } }

        /// <summary>
        /// Always reports true, matching BuildVirtualOrder, which always sets Proclaim.
        /// </summary>
        bool IOrderForm.Proclaim { get { return true; }  set { /* Parameter ignored */ } }

        void IOrderForm.TicketClosed()
        {
            // Nothing to do here...
        }

        /// <summary>
        /// Below protocol 69 the price limit and volume participation controls are disabled, since
        /// BuildVirtualOrder does not send them to older protocols.
        /// </summary>
        UiStrategy IOrderForm.Strategy
        {
            set
            {
                if (ProtocolVersion < 69)
                {
                    nudPriceLimit.Enabled = false;
                    nudMaxVolumeParticipation.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds the execution options, which picks up a changed order side or protocol version.
        /// </summary>
        void IOrderForm.UpdateForm()
        {
            UpdateExecOptions();
        }

        /// <summary>
        /// Only leg 0 exists on this form; any other index is logged and ignored. The value is
        /// formatted with "N0" using the thread's current culture, so 1234.6 becomes 1,235 under an
        /// en-US culture.
        /// </summary>
        public void SetQuantity(int legIndex, double qty)
        {
            if (legIndex != 0)
            {
                Log.Error("Invalid legIndex={0} in FrmSymbolIndexer", legIndex);
                return;
            }

            this.txtOrderQty.Text = qty.ToString("N0");
        }

        /// <summary>
        /// Returns false for every control name and changes nothing.
        /// </summary>
        bool IOrderForm.EnableControl(string controlName, string text, bool enabled)
        {
            return false;
        }

        /// <summary>
        /// Order matters: the base setter runs first because the init calls below read
        /// ParentFrmOrder's OnlineHelp and Strategy, and UpdateSize needs the strategy set.
        /// </summary>
        public override FrmOrder ParentFrmOrder
        {
            set
            {
                base.ParentFrmOrder = value;
                _utils.ParentFrmOrder = value;
                _timeUpdate.OnlineHelp = value.OnlineHelp;
                _utils.AddValidatedControl(ParentFrmOrder.StrategyControl);
                InitOnlineHelp();
                CreateNavigator();
                InitVisibilityByStrategy();
                InitControlNames();
                UpdateSize();
            }
        }

        /// <summary>
        /// Default columns for multi-edit: side, symbol, quantity and the buy/sell symbols.
        /// </summary>
        public List<string> GetMultiEditColumnDefault()
        {
            return new List<string>() { "Side", "Symbol", "OrderQty", "BuySymbol", "SellSymbol" };
        }

        /// <summary>
        /// Lets callers hold the same lock this form uses, so their control updates also skip the
        /// change handlers.
        /// </summary>
        public IDisposable CreateSelfUpdateLock()
        {
            return _selfUpdate.CreateLock();
        }

        public void UpdateFormSize()
        {
            return;
        }

        /// <summary>
        /// The start-time checkbox's background colour doubles as the flag: any colour other than
        /// Transparent reads as true.
        /// </summary>
        public override bool ShowBordersAndPanels
        {
            get
            {
                return chkStartTime.BackColor != System.Drawing.Color.Transparent;
            }
            set
            {
                if (value)
                    chkStartTime.BackColor = System.Drawing.Color.LightSalmon;
                else
                    chkStartTime.BackColor = System.Drawing.Color.Transparent;
            }
        }

        /// <summary>
        /// Both indexer variants share this form; any other strategy returns false.
        /// </summary>
        public static bool Handles(UiStrategy strategy)
        {
            switch (strategy)
            {
                case UiStrategy.SymbolIndexer:
                case UiStrategy.SniperSymbolIndexer:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// True only when the checkbox is both visible and checked, so a hidden checked box counts
        /// as false.
        /// </summary>
        public override bool UseFraction
        {
            get
            {
                return chkUseFraction.Visible && chkUseFraction.Checked;
            }
        }

        /// <summary>
        /// Sets keyboard navigation across the main input controls in the given order.
        /// </summary>
        private void CreateNavigator()
        {
            AutoKeyboardNavigator navigator = new AutoKeyboardNavigator();
            navigator.ParentForm = ParentFrmOrder;
            navigator.AddControls(cmbSymbol, txtOrderQty, nudPartialQty, dtpStartTime, dtpEndTime, dtpEndDate, cmbClient, nudChangeInterval);
        }

        // Fills the ExecutionOption choices and updates the related controls
        private void UpdateExecOptions()
        {
            OrderSide side = 0;
            if (ParentFrmOrder != null)
                side = ParentFrmOrder.Side;

            // -1 marks "no previous selection", because clearing Items below would otherwise lose
            // the choice.
            ExecutionOption previousSelection = unchecked((ExecutionOption)(-1));
            if (cmbExecOption.SelectedItem != null)
                previousSelection = ((DataItem<ExecutionOption>)cmbExecOption.SelectedItem).Value;

            // Items are rebuilt each time because the OppositeSide/SameSide captions include the
            // side name, which can change.
            cmbExecOption.Items.Clear();

            int protocolVersion = ProtocolVersion;
            cmbExecOption.Items.Add(new DataItem<ExecutionOption>(ExecutionOption.LastTrade, "Último trade"));

            // Below protocol 61 only LastTrade is offered and the combo is disabled.
            if (protocolVersion >= 61)
            {
                cmbExecOption.Items.Add(new DataItem<ExecutionOption>(ExecutionOption.Bid, "Oferta de compra"));
                cmbExecOption.Items.Add(new DataItem<ExecutionOption>(ExecutionOption.Ask, "Oferta de venda"));
                cmbExecOption.Items.Add(new DataItem<ExecutionOption>(ExecutionOption.OppositeSide, string.Format("Contra-oferta ({0})", Utils.GetSideName(Utils.Inv(side)))));
                cmbExecOption.Items.Add(new DataItem<ExecutionOption>(ExecutionOption.SameSide, string.Format("Melhor oferta ({0})", Utils.GetSideName(side))));

                lblExecOption.Enabled = true;
                cmbExecOption.Enabled = true;
            }
            else
            {
                lblExecOption.Enabled = false;
                cmbExecOption.Enabled = false;
            }


           // End-date controls are shown only from protocol 92.
           bool groupOAvailable = protocolVersion >= 92;
            chkEndDate.Visible = groupOAvailable;
            dtpEndDate.Visible = groupOAvailable;

            // The lock stops cmbExecOption_SelectedIndexChanged from saving this programmatic
            // selection to user config. The earlier choice is restored if there was one; otherwise
            // the user's saved default is used.
            using (_selfUpdate.CreateLock())
            {
                if (previousSelection != unchecked((ExecutionOption)(-1)))
                    DataItem<ExecutionOption>.SetSelectedItem(cmbExecOption, previousSelection);
                else
                    DataItem<ExecutionOption>.SetSelectedItem(cmbExecOption, Config.User.SymbolIndexerExecutionOption);
            }
        }

        /// <summary>
        /// Updates the formula caption on every change, even while locked, so the caption stays
        /// correct during imports. Strategy values are requested only when unlocked and when
        /// SetSymbols reports that the symbol set changed.
        /// </summary>
        private void cmbSymbol_TextChanged(object sender, EventArgs e)
        {
            string symbol = cmbSymbol.Text.Trim();
            ucFormula.ResultText = string.Format("Pr( {0} ) = ", symbol);

            if( _selfUpdate.Locked)
                return;

            IStrategyValueRequest dynValueRequest = im.Get<IStrategyValueRequest>();
            var changed = dynValueRequest.SetSymbols(new SingleEnumerable<string>(symbol));
            if (changed)
                dynValueRequest.RequestStrategyValues();
            // Reached only when unlocked; re-evaluates fractional eligibility for the new symbol.
            UpdateUseFraction();
        }

        /// <summary>
        /// A click on the form's background closes any term editor that is open in the formula.
        /// </summary>
        private void FrmSymbolIndexer_Click(object sender, EventArgs e)
        {
            ucFormula.NotifyOutsideClick();
        }

        #region UI auto-suggestions

        /// <summary>
        /// On first show, the first formula term is expanded and its symbol editor is activated so
        /// the user can type at once. The hidden-editor handler shows a hint if the user leaves it
        /// empty.
        /// </summary>
        private void FrmSymbolIndexer_Shown(object sender, EventArgs e)
        {
            ucFormula.SetTermExpanded(0);
            LabelFormulaItem item0 = ucFormula.Terms[0].Symbol;
            item0.ActivateEditControl();
            item0.EditControlHidden += OnSymbol0Hidden;
        }

        /// <summary>
        /// Requires ParentFrmOrder, since the help panel belongs to it.
        /// </summary>
        private void InitOnlineHelp()
        {
            UcOnlineHelp help = ParentFrmOrder.OnlineHelp;
            help.SetHelpText(nudPriceLimit, OnlineHelpTexts.PriceLimit);
            help.SetRelatedControl(nudPriceLimit, lblPriceLimit);
            help.SetHelpText(lblAboutStrategy, lblAboutStrategy.Text, Resources.SimbolIndexerHelp, null);
        }

        /// <summary>
        /// Labels and menu items take their text from resources; the partial-quantity caption
        /// differs for the sniper variant.
        /// </summary>
        private void InitControlNames()
        {
            UiStrategy strategy = ParentFrmOrder.Strategy;
            lblPriceLimit.Text = Resources.PriceLimitTitle;
            lblAboutStrategy.Text = string.Format(Resources.AboutTheStrategyX, Utils.GetStrategyName(strategy));
            lblFirstTradeAsLimPrice.Text = Resources.FirstTradeAsLimPriceTitle;
            lblLastPriceMaxIncVar.Text = Resources.LastPriceMaxIncVarTitle;
            lblAskBidMaxPercentVar.Text = Resources.AskBidMaxPercentVarTitle;
            lblLastPriceMaxPercentVar.Text = Resources.LastPriceMaxPercentVarTitle;
            lblFinancialLim.Text = Resources.CashQty;
            lblJumpQty.Text = Resources.JumpQtyTitle12;
            tsiFirstTradeAsLimPrice.Text = Resources.FirstTradeAsLimPriceTitle;
            tsiLastPriceMaxPercentVar.Text = Resources.LastPriceMaxPercentVarTitle;
            tsiAskBidMaxPercentVar.Text = Resources.AskBidMaxPercentVarTitle;
            tsiLastPriceMaxIncVar.Text = Resources.LastPriceMaxIncVarTitle;
            if (strategy == UiStrategy.SniperSymbolIndexer)
                lblPartialQty.Text = Resources.PartialQtySniper;
            else
                lblPartialQty.Text = Resources.PartialQty;
        }

        /// <summary>
        /// The sniper variant shows the price-variation, financial-limit and jump rows and disables
        /// replacement count and change interval; the plain variant does the reverse.
        /// </summary>
        private void InitVisibilityByStrategy()
        {
            UiStrategy strategy = ParentFrmOrder.Strategy;
            bool sniper = strategy == UiStrategy.SniperSymbolIndexer;
            flpSniperPxLimit.Visible = sniper;
            flpFinancialLim.Visible = sniper;
            flpJumpQty.Visible = sniper;
            nudMaxReplacement.Enabled = !sniper;
            lblMaxReplacement.Enabled = !sniper;
            nudChangeInterval.Enabled = !sniper;
            lblChangeInterval.Enabled = !sniper;
        }

        /// <summary>
        /// A user choice is saved as the default; choices made under the lock are not. The formula
        /// side is then set from the resolved option: with a Buy order, OppositeSide resolves to
        /// Ask, which sets the formula side to Sell.
        /// </summary>
        private void cmbExecOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExecutionOption execOption = ((DataItem<ExecutionOption>)cmbExecOption.SelectedItem).Value;
            if (!_selfUpdate.Locked)
            {
                Config.User.SymbolIndexerExecutionOption = execOption;
            }
            switch(FilterRobotCompatibleOps(execOption))
            {
                case ExecutionOption.LastTrade:
                default:
                    ucFormula.Side = 0;
                    break;

                case ExecutionOption.Bid:
                    ucFormula.Side = OrderSide.Buy;
                    break;

                case ExecutionOption.Ask:
                    ucFormula.Side = OrderSide.Sell;
                    break;
            }
        }

        /// <summary>
        /// Maps the side-relative options to a concrete book side: OppositeSide is Ask for Buy and
        /// Bid for Sell, and SameSide is the reverse. With no parent or an unknown side, both fall
        /// back to LastTrade. Other options pass through unchanged.
        /// </summary>
        private ExecutionOption FilterRobotCompatibleOps(ExecutionOption op)
        {
            OrderSide side = 0;
            if (ParentFrmOrder != null)
                side = ParentFrmOrder.Side;

            switch(op)
            {
                case ExecutionOption.OppositeSide:
                    switch(side)
                    {
                        case OrderSide.Buy:
                            return ExecutionOption.Ask;

                        case OrderSide.Sell:
                            return ExecutionOption.Bid;
                    }
                    return ExecutionOption.LastTrade;

                case ExecutionOption.SameSide:
                    switch(side)
                    {
                        case OrderSide.Buy:
                            return ExecutionOption.Bid;

                        case OrderSide.Sell:
                            return ExecutionOption.Ask;
                    }
                    return ExecutionOption.LastTrade;
            }
            return op;
        }

        /// <summary>
        /// Shows a three-second hint just below the formula's top edge, but only when the first
        /// symbol editor closed empty, there is at most one term, and the form's handle has been
        /// created.
        /// </summary>
        private void OnSymbol0Hidden(object sender, Control control)
        {
            ComboBox cmbSymbol = control as ComboBox;
            if (cmbSymbol != null && cmbSymbol.Text.Length == 0 && ucFormula.Terms.Count <= 1 && Created)
            {
                toolTip.Show(Resources.ClickOverFormulaTermsToEdit, this, ucFormula.Left, ucFormula.Top + 26, 3000);
            }
        }

        private void OnFormulaSymbolsUpdated(object sender, IEnumerable<string> symbols)
        {
        }

        /// <summary>
        /// Opens the strategy help article through the shell.
        /// </summary>
        private void lblAboutStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://support.tradedesk.example/hc/pt-br/articles/5093762958619-Referenciado");
        }

        /// <summary>
        /// Syncs each menu checkmark with its field's current visibility before showing the menu
        /// below the clicked button.
        /// </summary>
        private void ShowPriceVarContextMenu(Control control)
        {
            tsiLastPriceMaxIncVar.Checked = txtLastPriceMaxIncVar.Visible;
            tsiLastPriceMaxPercentVar.Checked = txtLastPriceMaxPercentVar.Visible;
            tsiAskBidMaxPercentVar.Checked = txtAskBidMaxPercentVar.Visible;
            tsiFirstTradeAsLimPrice.Checked = txtFirstTradeAsLimPrice.Visible;
            ctxPriceVar.Show(control, 0, control.Height);
        }

        private void btnFirstTradeAsLimPrice_Click(object sender, EventArgs e)
        {
            ShowPriceVarContextMenu(btnFirstTradeAsLimPrice);
        }

        private void btnLastPriceMaxPercentVar_Click(object sender,EventArgs e)
        {
            ShowPriceVarContextMenu(btnLastPriceMaxPercentVar);
        }

        private void btnLastPriceMaxIncVar_Click(object sender, EventArgs e)
        {
            ShowPriceVarContextMenu(btnLastPriceMaxIncVar);
        }

        private void btnAskBidMaxPercentVar_Click(object sender, EventArgs e)
        {
            ShowPriceVarContextMenu(btnAskBidMaxPercentVar);
        }

        /// <summary>
        /// The getters read the text box's Visible, which is false whenever its row panel is
        /// hidden, while the setters toggle the row panel.
        /// </summary>
        public bool LastPriceMaxPercentVarVisible
        {
            get { return txtLastPriceMaxPercentVar.Visible; }
            set { flpLastPriceMaxPercentVar.Visible = value; }
        }

        public bool LastPriceMaxIncVarVisible
        {
            get { return txtLastPriceMaxIncVar.Visible; }
            set { flpLastPriceMaxIncVar.Visible = value; }
        }

        public bool AskBidMaxPercentVarVisible
        {
            get { return txtAskBidMaxPercentVar.Visible; }
            set { flpAskBidMaxPercentVar.Visible = value; }
        }

        public bool FirstTradeAsLimPrice
        {
            get { return txtFirstTradeAsLimPrice.Visible; }
            set { flpFirstTradeAsLimPrice.Visible = value; }
        }

        /// <summary>
        /// Counts how many of the four price-variation rows are shown; the menu handlers use it to
        /// keep at least one.
        /// </summary>
        public int CountVisibleTradeFields
        {
            get
            {
                int count = 0;

                if (LastPriceMaxPercentVarVisible)
                    ++count;
                if (LastPriceMaxIncVarVisible)
                    ++count;
                if (AskBidMaxPercentVarVisible)
                    ++count;
                if (FirstTradeAsLimPrice)
                    ++count;

                return count;
            }
        }

        /// <summary>
        /// CheckOnClick has already toggled Checked before Click fires. If that toggle would hide
        /// the last visible row, the checkmark is restored and nothing changes. The same pattern
        /// repeats for the other three items.
        /// </summary>
        private void tsiFirstTradeAsLimPrice_Click(object sender, EventArgs e)
        {
            if (!tsiFirstTradeAsLimPrice.Checked && CountVisibleTradeFields <= 1)
            {
                tsiFirstTradeAsLimPrice.Checked = true;
                return;
            }
            FirstTradeAsLimPrice = tsiFirstTradeAsLimPrice.Checked;
            UpdateSize();
        }

        private void tsiLastPriceMaxPercentVar_Click(object sender, EventArgs e)
        {
            if (!tsiLastPriceMaxPercentVar.Checked && CountVisibleTradeFields <= 1)
            {
                tsiLastPriceMaxPercentVar.Checked = true;
                return;
            }
            LastPriceMaxPercentVarVisible = tsiLastPriceMaxPercentVar.Checked;
            UpdateSize();
        }

        private void tsiLastPriceMaxIncVar_Click(object sender, EventArgs e)
        {
            if (!tsiLastPriceMaxIncVar.Checked && CountVisibleTradeFields <= 1)
            {
                tsiLastPriceMaxIncVar.Checked = true;
                return;
            }
            LastPriceMaxIncVarVisible = tsiLastPriceMaxIncVar.Checked;
            UpdateSize();
        }

        private void tsiAskBidMaxPercentVar_Click(object sender, EventArgs e)
        {
            if (!tsiAskBidMaxPercentVar.Checked && CountVisibleTradeFields <= 1)
            {
                tsiAskBidMaxPercentVar.Checked = true;
                return;
            }
            AskBidMaxPercentVarVisible = tsiAskBidMaxPercentVar.Checked;
            UpdateSize();
        }

        #endregion

        #region Validation        

        /// <summary>
        /// Last-price percent and last-price increment are mutually exclusive. Each box, when
        /// non-empty and enabled, fails if the other has text; otherwise it must parse to a number
        /// greater than or equal to 0. Disabled boxes always pass.
        /// </summary>
        private void ValidateLastPriceControls()
        {
            if (!_utils.ErrorValidator.ValidateEmpty(txtLastPriceMaxPercentVar))
            {
                if (!txtLastPriceMaxPercentVar.Enabled)
                {
                    _utils.ErrorValidator.ValidateSuccess(txtLastPriceMaxPercentVar);
                }
                else if (txtLastPriceMaxIncVar.Text.Trim().Length != 0)
                {
                    // Filling both is still allowed when exactly one of the two boxes is visible,
                    // since the hidden one cannot be edited.
                    if ((!txtLastPriceMaxPercentVar.Visible && txtLastPriceMaxIncVar.Visible) ||
                        (!txtLastPriceMaxIncVar.Visible && txtLastPriceMaxPercentVar.Visible))
                    {
                        _utils.ErrorValidator.ValidateSuccess(txtLastPriceMaxPercentVar);
                    }
                    else
                    {
                        _utils.ErrorValidator.ValidateError(txtLastPriceMaxPercentVar, Resources.FieldCannotBeFilledAtTheSameTimeAsX, lblLastPriceMaxIncVar.Text);
                    }
                }
                else
                {
                    _utils.ErrorValidator.ValidateDouble(txtLastPriceMaxPercentVar, txtLastPriceMaxPercentVar.Text, Validator.Compare.IsGreaterOrEqual, 0.0);
                }
            }
            if (!_utils.ErrorValidator.ValidateEmpty(txtLastPriceMaxIncVar))
            {
                if (!txtLastPriceMaxIncVar.Enabled)
                {
                    _utils.ErrorValidator.ValidateSuccess(txtLastPriceMaxIncVar);
                }
                else if (txtLastPriceMaxPercentVar.Text.Trim().Length != 0)
                {
                    // Unlike the percent box, this check has no visibility exception: any text in
                    // the percent box fails the increment box.
                    _utils.ErrorValidator.ValidateError(txtLastPriceMaxIncVar, Resources.FieldCannotBeFilledAtTheSameTimeAsX, lblLastPriceMaxPercentVar.Text);
                }
                else
                {
                    _utils.ErrorValidator.ValidateDouble(txtLastPriceMaxIncVar, txtLastPriceMaxIncVar.Text, Validator.Compare.IsGreaterOrEqual, 0.0);
                }
            }
        }

        private void txtFirstTradeAsLimPrice_Validating(object sender, CancelEventArgs e)
        {
            // An empty box ends validation here, leaving the field unset (NaN when the order is
            // built).
            if (_errorValidator.ValidateEmpty(txtFirstTradeAsLimPrice))
                return;
            // The percentage must lie strictly between -100 and 100, so both -100 and 100 are
            // rejected.
            _errorValidator.ValidateDouble(txtFirstTradeAsLimPrice, txtFirstTradeAsLimPrice.Text, Validator.Compare.IsGreater, -100.0, Validator.Compare.IsLess, 100.0);
        }

        private void txtLastPriceMaxPercentVar_Validating(object sender, CancelEventArgs e)
        {
            ValidateLastPriceControls();
        }

        private void txtLastPriceMaxIncVar_Validating(object sender, CancelEventArgs e)
        {
            ValidateLastPriceControls();
        }

        #endregion

        /// <summary>
        /// Shrinks the form from its designer height. The plain variant removes the whole height of
        /// the sniper price panel, which it hides. The sniper variant removes only the panel's
        /// unused space: a maximum of 120 with an actual height of 60 shrinks the form by 60.
        /// </summary>
        private void UpdateSize()
        {
            UiStrategy strategy = ParentFrmOrder.Strategy;

            if (strategy == UiStrategy.SymbolIndexer)
            {
                int diff = flpSniperPxLimit.MaximumSize.Height;
                Height = _formHeight - diff;
            }

            if (strategy == UiStrategy.SniperSymbolIndexer)
            {
                int diff = flpSniperPxLimit.MaximumSize.Height - flpSniperPxLimit.Height;
                Height = _formHeight - diff;
            }
        }

        /// <summary>
        /// Each row's visibility change resizes the form so hidden rows leave no gap.
        /// </summary>
        private void flpAskBidMaxPercentVar_VisibleChanged(object sender, EventArgs e)
        {
            UpdateSize();
        }

        private void flpLastPriceMaxIncVar_VisibleChanged(object sender, EventArgs e)
        {
            UpdateSize();
        }

        private void flpLastPriceMaxPercentVar_VisibleChanged(object sender, EventArgs e)
        {
            UpdateSize();
        }

        private void flpFirstTradeAsLimPrice_VisibleChanged(object sender, EventArgs e)
        {
            UpdateSize();
        }
        
        /// <summary>
        /// Treats an empty symbol or the "Pr( &lt;Ativo&gt; )" placeholder as missing. anyEmpty
        /// keeps an error already set on the formula from being cleared by a later filled term: for
        /// terms [empty, X] the formula error stays, while for [X, empty] it is set after X's
        /// success.
        /// </summary>
        private void ucFormula_Validating(object sender, CancelEventArgs e)
        {
            string err = string.Format(Resources.ValueOfControlMustBeFilled, Resources.SymbolFormula);
            bool anyEmpty = false;
            foreach (var term in ucFormula.Terms)
            {
                if (string.IsNullOrEmpty(term.Symbol.Control.Text) || term.Symbol.Control.Text == "Pr( <Ativo> )")
                {
                    anyEmpty = true;
                    _errorValidator.ValidateError(ucFormula, err);
                    errorProvider.SetIconAlignment(term.Symbol.Control, ErrorIconAlignment.MiddleLeft);
                    _errorValidator.ValidateError(term.Symbol.Control, err);
                }
                else
                {
                    if (!anyEmpty)
                        _errorValidator.ValidateSuccess(ucFormula);
                    _errorValidator.ValidateSuccess(term.Symbol.Control);
                }
            }
        }

        /// <summary>
        /// Quantity and financial limit are mutually exclusive. A non-null sender makes this a real
        /// event, so the financial box is re-checked too; the null sender passed in return stops
        /// the two handlers from calling each other forever.
        /// </summary>
        private void txtOrderQty_Validating(object sender, CancelEventArgs e)
        {
            if (sender != null)
                txtFinancialLim_Validating(null, null);

            if (!txtOrderQty.Enabled )
                return;

            // An empty quantity is accepted when a financial limit is set.
            if (txtOrderQty.Text.Trim().Length == 0 && txtFinancialLim.Text.Trim().Length != 0)
            {
                if (!e.Cancel)
                {
                    _errorValidator.ValidateSuccess(txtOrderQty);
                }
            }
            else if (txtOrderQty.Text.Trim().Length != 0 && txtFinancialLim.Text.Trim().Length != 0)
            {
                // Both filled is an error, and focus stays on the field.
                _errorValidator.ValidateError(txtOrderQty, "Não preencha a quantidade e o financeiro. Ela será calculada e atualizada\ncontinuamente pelo Robô para ficar abaixo do financeiro informado.");
                e.Cancel = true;
            }
            else
            {
                // Otherwise the quantity must be an integer above 0 and must pass the fat-finger
                // check, which runs only when the first check passes.
                e.Cancel = !_errorValidator.ValidateInt(txtOrderQty, Validator.Compare.IsGreater, 0);

                if (!e.Cancel)
                    e.Cancel |= !_utils.ValidateQtyFatFinger(txtOrderQty, e);
            }
        }

        /// <summary>
        /// Mirror of the quantity rule. A real event re-validates the quantity with the same event
        /// args, passing a null sender so that handler does not call back here.
        /// </summary>
        private void txtFinancialLim_Validating(object sender, CancelEventArgs e)
        {
            if (sender != null)
                txtOrderQty_Validating(null, e);

            // A disabled box always passes.
            if (!txtFinancialLim.Enabled )
            {
                _errorValidator.ValidateSuccess(txtFinancialLim);
                return;
            }

            const double minimumFinancialLim = 0;
        
            // An empty limit is accepted when a quantity is set.
            if (txtFinancialLim.Text.Trim().Length == 0 && txtOrderQty.Text.Trim().Length != 0)
            {
                _errorValidator.ValidateSuccess(txtFinancialLim);
                return;
            }

            var permissions = im.Get<PermissionSet>();
            // From protocol 68, a cash-quantity limit requires the "Robot.Order.CashQty"
            // permission; without it the field fails without checking the value.
            if (ProtocolVersion >= 68 && !permissions.Has("Robot.Order.CashQty"))
            {
                _errorValidator.ValidateError(txtFinancialLim, Resources.FieldNotAllowedNoPermission, "Robot.Order.CashQty");
                return;
            }

            // The limit must be above 0 and then also goes through the cash fat-finger check.
            _errorValidator.ValidateDouble(txtFinancialLim, txtFinancialLim.Text, Validator.Compare.IsGreater, minimumFinancialLim);
            _utils.ValidateCashQtyFatFinger(txtFinancialLim, e);
        }                

        /// <summary>
        /// Records that the user touched the fraction checkbox, so later automatic updates can
        /// respect that choice.
        /// </summary>
        private void chkUseFraction_Click(object sender, EventArgs e)
        {
            _fractionByUser = true;
        }

        private void chkUseFraction_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Re-evaluates the fraction checkbox from strategy, symbol, quantity and financial limit.
        /// It runs on each change to symbol, quantity or financial text.
        /// </summary>
        private void UpdateUseFraction()
        {
            _utils.UpdateUseFraction(_selfUpdate, Strategy, chkUseFraction, cmbSymbol.Text, lblOrderQty, null, txtOrderQty.Text, txtFinancialLim.Text, _fractionByUser);
        }
        
        private void txtOrderQty_TextChanged(object sender, EventArgs e)
        {
            UpdateUseFraction();
        }

        private void txtFinancialLim_TextChanged(object sender, EventArgs e)
        {
            UpdateUseFraction();
        }

        /// <summary>
        /// Releases the designer components container before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies localized resources and wires every event handler used
        /// above; layout is suspended until all children are added.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmSymbolIndexer));
            lblSymbol = new Label();
            cmbSymbol = new ComboBox();
            cmbSymbolType = new ComboBox();
            lblOrderQty = new Label();
            lblPartialQty = new Label();
            nudPartialQty = new NumericUpDown();
            lblChangeInterval = new Label();
            nudChangeInterval = new NumericUpDown();
            cmbClient = new ComboBox();
            lblClient = new Label();
            errorProvider = new ErrorProvider(components);
            nudMaxReplacement = new NumericUpDown();
            nudJumpQty = new NumericUpDown();
            txtOrderQty = new TextBox();
            txtFirstTradeAsLimPrice = new TextBox();
            txtLastPriceMaxPercentVar = new TextBox();
            txtLastPriceMaxIncVar = new TextBox();
            txtAskBidMaxPercentVar = new TextBox();
            txtFinancialLim = new TextBox();
            ucFormula = new UcIndexerFormula();
            chkUseFraction = new CheckBox();
            lblMaxReplacement = new Label();
            cmbExecOption = new ComboBox();
            lblExecOption = new Label();
            lblMaxVolumeParticipation = new Label();
            nudMaxVolumeParticipation = new NumericUpDown();
            lblPriceLimit = new Label();
            nudPriceLimit = new NumericUpDown();
            toolTip = new ToolTip(components);
            warningProvider = new ErrorProvider(components);
            dtpStartTime = new DateTimePicker();
            chkStartTime = new CheckBox();
            chkEndTime = new CheckBox();
            dtpEndTime = new DateTimePicker();
            chkEndDate = new CheckBox();
            dtpEndDate = new DateTimePicker();
            picAboutStrategy = new PictureBox();
            lblAboutStrategy = new LinkLabel();
            flpFirstTradeAsLimPrice = new FlowLayoutPanel();
            lblFirstTradeAsLimPrice = new Label();
            btnFirstTradeAsLimPrice = new Button();
            flpLastPriceMaxPercentVar = new FlowLayoutPanel();
            lblLastPriceMaxPercentVar = new Label();
            btnLastPriceMaxPercentVar = new Button();
            flpSniperPxLimit = new FlowLayoutPanel();
            flpLastPriceMaxIncVar = new FlowLayoutPanel();
            lblLastPriceMaxIncVar = new Label();
            btnLastPriceMaxIncVar = new Button();
            flpAskBidMaxPercentVar = new FlowLayoutPanel();
            lblAskBidMaxPercentVar = new Label();
            btnAskBidMaxPercentVar = new Button();
            flpFinancialLim = new FlowLayoutPanel();
            lblFinancialLim = new Label();
            flpJumpQty = new FlowLayoutPanel();
            lblJumpQty = new Label();
            ctxPriceVar = new ContextMenuStrip(components);
            tsiFirstTradeAsLimPrice = new ToolStripMenuItem();
            tsiLastPriceMaxPercentVar = new ToolStripMenuItem();
            tsiLastPriceMaxIncVar = new ToolStripMenuItem();
            tsiAskBidMaxPercentVar = new ToolStripMenuItem();
            ((ISupportInitialize)nudPartialQty).BeginInit();
            ((ISupportInitialize)nudChangeInterval).BeginInit();
            ((ISupportInitialize)errorProvider).BeginInit();
            ((ISupportInitialize)nudMaxReplacement).BeginInit();
            ((ISupportInitialize)nudJumpQty).BeginInit();
            ((ISupportInitialize)nudMaxVolumeParticipation).BeginInit();
            ((ISupportInitialize)nudPriceLimit).BeginInit();
            ((ISupportInitialize)warningProvider).BeginInit();
            ((ISupportInitialize)picAboutStrategy).BeginInit();
            flpFirstTradeAsLimPrice.SuspendLayout();
            flpLastPriceMaxPercentVar.SuspendLayout();
            flpSniperPxLimit.SuspendLayout();
            flpLastPriceMaxIncVar.SuspendLayout();
            flpAskBidMaxPercentVar.SuspendLayout();
            flpFinancialLim.SuspendLayout();
            flpJumpQty.SuspendLayout();
            ctxPriceVar.SuspendLayout();
            SuspendLayout();
            // 
            // lblSymbol
            // 
            resources.ApplyResources(lblSymbol, "lblSymbol");
            lblSymbol.BackColor = System.Drawing.Color.Transparent;
            lblSymbol.Name = "lblSymbol";
            // 
            // cmbSymbol
            // 
            cmbSymbol.AutoCompleteMode = AutoCompleteMode.Suggest;
            cmbSymbol.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbSymbol.FormattingEnabled = true;
            errorProvider.SetIconAlignment(cmbSymbol, (ErrorIconAlignment)resources.GetObject("cmbSymbol.IconAlignment"));
            resources.ApplyResources(cmbSymbol, "cmbSymbol");
            cmbSymbol.Name = "cmbSymbol";
            cmbSymbol.TextChanged += new EventHandler(cmbSymbol_TextChanged);
            // 
            // cmbSymbolType
            // 
            cmbSymbolType.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(cmbSymbolType, "cmbSymbolType");
            cmbSymbolType.FormattingEnabled = true;
            cmbSymbolType.Name = "cmbSymbolType";
            // 
            // lblOrderQty
            // 
            resources.ApplyResources(lblOrderQty, "lblOrderQty");
            lblOrderQty.BackColor = System.Drawing.Color.Transparent;
            lblOrderQty.Name = "lblOrderQty";
            // 
            // lblPartialQty
            // 
            resources.ApplyResources(lblPartialQty, "lblPartialQty");
            lblPartialQty.BackColor = System.Drawing.Color.Transparent;
            lblPartialQty.Name = "lblPartialQty";
            // 
            // nudPartialQty
            // 
            errorProvider.SetIconAlignment(nudPartialQty, (ErrorIconAlignment)resources.GetObject("nudPartialQty.IconAlignment"));
            resources.ApplyResources(nudPartialQty, "nudPartialQty");
            nudPartialQty.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            nudPartialQty.Name = "nudPartialQty";
            // 
            // lblChangeInterval
            // 
            resources.ApplyResources(lblChangeInterval, "lblChangeInterval");
            lblChangeInterval.BackColor = System.Drawing.Color.Transparent;
            lblChangeInterval.Name = "lblChangeInterval";
            // 
            // nudChangeInterval
            // 
            errorProvider.SetIconAlignment(nudChangeInterval, (ErrorIconAlignment)resources.GetObject("nudChangeInterval.IconAlignment"));
            resources.ApplyResources(nudChangeInterval, "nudChangeInterval");
            nudChangeInterval.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            nudChangeInterval.Name = "nudChangeInterval";
            // 
            // cmbClient
            // 
            cmbClient.FormattingEnabled = true;
            errorProvider.SetIconAlignment(cmbClient, (ErrorIconAlignment)resources.GetObject("cmbClient.IconAlignment"));
            resources.ApplyResources(cmbClient, "cmbClient");
            cmbClient.Name = "cmbClient";
            cmbClient.Sorted = true;
            // 
            // lblClient
            // 
            resources.ApplyResources(lblClient, "lblClient");
            lblClient.BackColor = System.Drawing.Color.Transparent;
            lblClient.Name = "lblClient";
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // nudMaxReplacement
            // 
            errorProvider.SetIconAlignment(nudMaxReplacement, (ErrorIconAlignment)resources.GetObject("nudMaxReplacement.IconAlignment"));
            nudMaxReplacement.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            resources.ApplyResources(nudMaxReplacement, "nudMaxReplacement");
            nudMaxReplacement.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            nudMaxReplacement.Name = "nudMaxReplacement";
            // 
            // nudJumpQty
            // 
            errorProvider.SetIconAlignment(nudJumpQty, (ErrorIconAlignment)resources.GetObject("nudJumpQty.IconAlignment"));
            warningProvider.SetIconAlignment(nudJumpQty, (ErrorIconAlignment)resources.GetObject("nudJumpQty.IconAlignment1"));
            resources.ApplyResources(nudJumpQty, "nudJumpQty");
            nudJumpQty.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            nudJumpQty.Name = "nudJumpQty";
            // 
            // txtOrderQty
            // 
            warningProvider.SetIconAlignment(txtOrderQty, (ErrorIconAlignment)resources.GetObject("txtOrderQty.IconAlignment"));
            errorProvider.SetIconAlignment(txtOrderQty, (ErrorIconAlignment)resources.GetObject("txtOrderQty.IconAlignment1"));
            resources.ApplyResources(txtOrderQty, "txtOrderQty");
            txtOrderQty.Name = "txtOrderQty";
            txtOrderQty.TextChanged += new EventHandler(txtOrderQty_TextChanged);
            txtOrderQty.Validating += new CancelEventHandler(txtOrderQty_Validating);
            // 
            // txtFirstTradeAsLimPrice
            // 
            warningProvider.SetIconAlignment(txtFirstTradeAsLimPrice, (ErrorIconAlignment)resources.GetObject("txtFirstTradeAsLimPrice.IconAlignment"));
            errorProvider.SetIconAlignment(txtFirstTradeAsLimPrice, (ErrorIconAlignment)resources.GetObject("txtFirstTradeAsLimPrice.IconAlignment1"));
            resources.ApplyResources(txtFirstTradeAsLimPrice, "txtFirstTradeAsLimPrice");
            txtFirstTradeAsLimPrice.Name = "txtFirstTradeAsLimPrice";
            txtFirstTradeAsLimPrice.Validating += new CancelEventHandler(txtFirstTradeAsLimPrice_Validating);
            // 
            // txtLastPriceMaxPercentVar
            // 
            warningProvider.SetIconAlignment(txtLastPriceMaxPercentVar, (ErrorIconAlignment)resources.GetObject("txtLastPriceMaxPercentVar.IconAlignment"));
            errorProvider.SetIconAlignment(txtLastPriceMaxPercentVar, (ErrorIconAlignment)resources.GetObject("txtLastPriceMaxPercentVar.IconAlignment1"));
            resources.ApplyResources(txtLastPriceMaxPercentVar, "txtLastPriceMaxPercentVar");
            txtLastPriceMaxPercentVar.Name = "txtLastPriceMaxPercentVar";
            txtLastPriceMaxPercentVar.Validating += new CancelEventHandler(txtLastPriceMaxPercentVar_Validating);
            // 
            // txtLastPriceMaxIncVar
            // 
            warningProvider.SetIconAlignment(txtLastPriceMaxIncVar, (ErrorIconAlignment)resources.GetObject("txtLastPriceMaxIncVar.IconAlignment"));
            errorProvider.SetIconAlignment(txtLastPriceMaxIncVar, (ErrorIconAlignment)resources.GetObject("txtLastPriceMaxIncVar.IconAlignment1"));
            resources.ApplyResources(txtLastPriceMaxIncVar, "txtLastPriceMaxIncVar");
            txtLastPriceMaxIncVar.Name = "txtLastPriceMaxIncVar";
            txtLastPriceMaxIncVar.Validating += new CancelEventHandler(txtLastPriceMaxIncVar_Validating);
            // 
            // txtAskBidMaxPercentVar
            // 
            warningProvider.SetIconAlignment(txtAskBidMaxPercentVar, (ErrorIconAlignment)resources.GetObject("txtAskBidMaxPercentVar.IconAlignment"));
            errorProvider.SetIconAlignment(txtAskBidMaxPercentVar, (ErrorIconAlignment)resources.GetObject("txtAskBidMaxPercentVar.IconAlignment1"));
            resources.ApplyResources(txtAskBidMaxPercentVar, "txtAskBidMaxPercentVar");
            txtAskBidMaxPercentVar.Name = "txtAskBidMaxPercentVar";
            // 
            // txtFinancialLim
            // 
            warningProvider.SetIconAlignment(txtFinancialLim, (ErrorIconAlignment)resources.GetObject("txtFinancialLim.IconAlignment"));
            errorProvider.SetIconAlignment(txtFinancialLim, (ErrorIconAlignment)resources.GetObject("txtFinancialLim.IconAlignment1"));
            resources.ApplyResources(txtFinancialLim, "txtFinancialLim");
            txtFinancialLim.Name = "txtFinancialLim";
            txtFinancialLim.TextChanged += new EventHandler(txtFinancialLim_TextChanged);
            txtFinancialLim.Validating += new CancelEventHandler(txtFinancialLim_Validating);
            // 
            // ucFormula
            // 
            resources.ApplyResources(ucFormula, "ucFormula");
            ucFormula.Context = null;
            ucFormula.Editable = true;
            errorProvider.SetIconAlignment(ucFormula, (ErrorIconAlignment)resources.GetObject("ucFormula.IconAlignment"));
            warningProvider.SetIconAlignment(ucFormula, (ErrorIconAlignment)resources.GetObject("ucFormula.IconAlignment1"));
            ucFormula.Name = "ucFormula";
            ucFormula.ResultText = "Pr( Ativo ) = ";
            ucFormula.Side = 0;
            ucFormula.Validating += new CancelEventHandler(ucFormula_Validating);
            // 
            // chkUseFraction
            // 
            resources.ApplyResources(chkUseFraction, "chkUseFraction");
            warningProvider.SetIconAlignment(chkUseFraction, (ErrorIconAlignment)resources.GetObject("chkUseFraction.IconAlignment"));
            errorProvider.SetIconAlignment(chkUseFraction, (ErrorIconAlignment)resources.GetObject("chkUseFraction.IconAlignment1"));
            chkUseFraction.Name = "chkUseFraction";
            chkUseFraction.UseVisualStyleBackColor = true;
            chkUseFraction.CheckedChanged += new EventHandler(chkUseFraction_CheckedChanged);
            chkUseFraction.Click += new EventHandler(chkUseFraction_Click);
            // 
            // lblMaxReplacement
            // 
            resources.ApplyResources(lblMaxReplacement, "lblMaxReplacement");
            lblMaxReplacement.BackColor = System.Drawing.Color.Transparent;
            lblMaxReplacement.Name = "lblMaxReplacement";
            // 
            // cmbExecOption
            // 
            cmbExecOption.AutoCompleteMode = AutoCompleteMode.Suggest;
            cmbExecOption.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbExecOption.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbExecOption.FormattingEnabled = true;
            resources.ApplyResources(cmbExecOption, "cmbExecOption");
            cmbExecOption.Name = "cmbExecOption";
            cmbExecOption.SelectedIndexChanged += new EventHandler(cmbExecOption_SelectedIndexChanged);
            cmbExecOption.TextChanged += new EventHandler(cmbSymbol_TextChanged);
            // 
            // lblExecOption
            // 
            resources.ApplyResources(lblExecOption, "lblExecOption");
            lblExecOption.BackColor = System.Drawing.Color.Transparent;
            lblExecOption.Name = "lblExecOption";
            // 
            // lblMaxVolumeParticipation
            // 
            resources.ApplyResources(lblMaxVolumeParticipation, "lblMaxVolumeParticipation");
            lblMaxVolumeParticipation.BackColor = System.Drawing.Color.Transparent;
            lblMaxVolumeParticipation.Name = "lblMaxVolumeParticipation";
            // 
            // nudMaxVolumeParticipation
            // 
            nudMaxVolumeParticipation.DecimalPlaces = 2;
            resources.ApplyResources(nudMaxVolumeParticipation, "nudMaxVolumeParticipation");
            nudMaxVolumeParticipation.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            nudMaxVolumeParticipation.Name = "nudMaxVolumeParticipation";
            // 
            // lblPriceLimit
            // 
            resources.ApplyResources(lblPriceLimit, "lblPriceLimit");
            lblPriceLimit.BackColor = System.Drawing.Color.Transparent;
            lblPriceLimit.Name = "lblPriceLimit";
            // 
            // nudPriceLimit
            // 
            resources.ApplyResources(nudPriceLimit, "nudPriceLimit");
            nudPriceLimit.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            nudPriceLimit.Name = "nudPriceLimit";
            // 
            // toolTip
            // 
            toolTip.ShowAlways = true;
            // 
            // warningProvider
            // 
            warningProvider.ContainerControl = this;
            resources.ApplyResources(warningProvider, "warningProvider");
            // 
            // dtpStartTime
            // 
            dtpStartTime.Format = DateTimePickerFormat.Time;
            resources.ApplyResources(dtpStartTime, "dtpStartTime");
            dtpStartTime.Name = "dtpStartTime";
            dtpStartTime.ShowUpDown = true;
            // 
            // chkStartTime
            // 
            chkStartTime.AutoEllipsis = true;
            chkStartTime.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(chkStartTime, "chkStartTime");
            chkStartTime.Name = "chkStartTime";
            chkStartTime.UseVisualStyleBackColor = false;
            // 
            // chkEndTime
            // 
            chkEndTime.AutoEllipsis = true;
            chkEndTime.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(chkEndTime, "chkEndTime");
            chkEndTime.Name = "chkEndTime";
            chkEndTime.UseVisualStyleBackColor = false;
            // 
            // dtpEndTime
            // 
            dtpEndTime.Format = DateTimePickerFormat.Time;
            resources.ApplyResources(dtpEndTime, "dtpEndTime");
            dtpEndTime.Name = "dtpEndTime";
            dtpEndTime.ShowUpDown = true;
            // 
            // chkEndDate
            // 
            chkEndDate.AutoEllipsis = true;
            resources.ApplyResources(chkEndDate, "chkEndDate");
            chkEndDate.Name = "chkEndDate";
            chkEndDate.UseVisualStyleBackColor = true;
            // 
            // dtpEndDate
            // 
            dtpEndDate.Format = DateTimePickerFormat.Short;
            resources.ApplyResources(dtpEndDate, "dtpEndDate");
            dtpEndDate.Name = "dtpEndDate";
            // 
            // picAboutStrategy
            // 
            picAboutStrategy.Image = Resources.symbol_information;
            resources.ApplyResources(picAboutStrategy, "picAboutStrategy");
            picAboutStrategy.Name = "picAboutStrategy";
            picAboutStrategy.TabStop = false;
            // 
            // lblAboutStrategy
            // 
            resources.ApplyResources(lblAboutStrategy, "lblAboutStrategy");
            lblAboutStrategy.LinkBehavior = LinkBehavior.HoverUnderline;
            lblAboutStrategy.LinkColor = System.Drawing.Color.Black;
            lblAboutStrategy.Name = "lblAboutStrategy";
            lblAboutStrategy.TabStop = true;
            lblAboutStrategy.LinkClicked += new LinkLabelLinkClickedEventHandler(lblAboutStrategy_LinkClicked);
            // 
            // flpFirstTradeAsLimPrice
            // 
            flpFirstTradeAsLimPrice.Controls.Add(lblFirstTradeAsLimPrice);
            flpFirstTradeAsLimPrice.Controls.Add(btnFirstTradeAsLimPrice);
            flpFirstTradeAsLimPrice.Controls.Add(txtFirstTradeAsLimPrice);
            resources.ApplyResources(flpFirstTradeAsLimPrice, "flpFirstTradeAsLimPrice");
            flpFirstTradeAsLimPrice.Name = "flpFirstTradeAsLimPrice";
            flpFirstTradeAsLimPrice.VisibleChanged += new EventHandler(flpFirstTradeAsLimPrice_VisibleChanged);
            // 
            // lblFirstTradeAsLimPrice
            // 
            resources.ApplyResources(lblFirstTradeAsLimPrice, "lblFirstTradeAsLimPrice");
            lblFirstTradeAsLimPrice.BackColor = System.Drawing.Color.Transparent;
            lblFirstTradeAsLimPrice.Name = "lblFirstTradeAsLimPrice";
            // 
            // btnFirstTradeAsLimPrice
            // 
            btnFirstTradeAsLimPrice.FlatAppearance.BorderSize = 0;
            btnFirstTradeAsLimPrice.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(btnFirstTradeAsLimPrice, "btnFirstTradeAsLimPrice");
            btnFirstTradeAsLimPrice.Name = "btnFirstTradeAsLimPrice";
            btnFirstTradeAsLimPrice.TabStop = false;
            btnFirstTradeAsLimPrice.UseVisualStyleBackColor = true;
            btnFirstTradeAsLimPrice.Click += new EventHandler(btnFirstTradeAsLimPrice_Click);
            // 
            // flpLastPriceMaxPercentVar
            // 
            flpLastPriceMaxPercentVar.Controls.Add(lblLastPriceMaxPercentVar);
            flpLastPriceMaxPercentVar.Controls.Add(btnLastPriceMaxPercentVar);
            flpLastPriceMaxPercentVar.Controls.Add(txtLastPriceMaxPercentVar);
            resources.ApplyResources(flpLastPriceMaxPercentVar, "flpLastPriceMaxPercentVar");
            flpLastPriceMaxPercentVar.Name = "flpLastPriceMaxPercentVar";
            flpLastPriceMaxPercentVar.VisibleChanged += new EventHandler(flpLastPriceMaxPercentVar_VisibleChanged);
            // 
            // lblLastPriceMaxPercentVar
            // 
            resources.ApplyResources(lblLastPriceMaxPercentVar, "lblLastPriceMaxPercentVar");
            lblLastPriceMaxPercentVar.BackColor = System.Drawing.Color.Transparent;
            lblLastPriceMaxPercentVar.Name = "lblLastPriceMaxPercentVar";
            // 
            // btnLastPriceMaxPercentVar
            // 
            btnLastPriceMaxPercentVar.FlatAppearance.BorderSize = 0;
            btnLastPriceMaxPercentVar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(btnLastPriceMaxPercentVar, "btnLastPriceMaxPercentVar");
            btnLastPriceMaxPercentVar.Name = "btnLastPriceMaxPercentVar";
            btnLastPriceMaxPercentVar.TabStop = false;
            btnLastPriceMaxPercentVar.UseVisualStyleBackColor = true;
            btnLastPriceMaxPercentVar.Click += new EventHandler(btnLastPriceMaxPercentVar_Click);
            // 
            // flpSniperPxLimit
            // 
            resources.ApplyResources(flpSniperPxLimit, "flpSniperPxLimit");
            flpSniperPxLimit.Controls.Add(flpFirstTradeAsLimPrice);
            flpSniperPxLimit.Controls.Add(flpLastPriceMaxPercentVar);
            flpSniperPxLimit.Controls.Add(flpLastPriceMaxIncVar);
            flpSniperPxLimit.Controls.Add(flpAskBidMaxPercentVar);
            flpSniperPxLimit.Name = "flpSniperPxLimit";
            // 
            // flpLastPriceMaxIncVar
            // 
            flpLastPriceMaxIncVar.Controls.Add(lblLastPriceMaxIncVar);
            flpLastPriceMaxIncVar.Controls.Add(btnLastPriceMaxIncVar);
            flpLastPriceMaxIncVar.Controls.Add(txtLastPriceMaxIncVar);
            resources.ApplyResources(flpLastPriceMaxIncVar, "flpLastPriceMaxIncVar");
            flpLastPriceMaxIncVar.Name = "flpLastPriceMaxIncVar";
            flpLastPriceMaxIncVar.VisibleChanged += new EventHandler(flpLastPriceMaxIncVar_VisibleChanged);
            // 
            // lblLastPriceMaxIncVar
            // 
            resources.ApplyResources(lblLastPriceMaxIncVar, "lblLastPriceMaxIncVar");
            lblLastPriceMaxIncVar.BackColor = System.Drawing.Color.Transparent;
            lblLastPriceMaxIncVar.Name = "lblLastPriceMaxIncVar";
            // 
            // btnLastPriceMaxIncVar
            // 
            btnLastPriceMaxIncVar.FlatAppearance.BorderSize = 0;
            btnLastPriceMaxIncVar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(btnLastPriceMaxIncVar, "btnLastPriceMaxIncVar");
            btnLastPriceMaxIncVar.Name = "btnLastPriceMaxIncVar";
            btnLastPriceMaxIncVar.TabStop = false;
            btnLastPriceMaxIncVar.UseVisualStyleBackColor = true;
            btnLastPriceMaxIncVar.Click += new EventHandler(btnLastPriceMaxIncVar_Click);
            // 
            // flpAskBidMaxPercentVar
            // 
            flpAskBidMaxPercentVar.Controls.Add(lblAskBidMaxPercentVar);
            flpAskBidMaxPercentVar.Controls.Add(btnAskBidMaxPercentVar);
            flpAskBidMaxPercentVar.Controls.Add(txtAskBidMaxPercentVar);
            resources.ApplyResources(flpAskBidMaxPercentVar, "flpAskBidMaxPercentVar");
            flpAskBidMaxPercentVar.Name = "flpAskBidMaxPercentVar";
            flpAskBidMaxPercentVar.VisibleChanged += new EventHandler(flpAskBidMaxPercentVar_VisibleChanged);
            // 
            // lblAskBidMaxPercentVar
            // 
            resources.ApplyResources(lblAskBidMaxPercentVar, "lblAskBidMaxPercentVar");
            lblAskBidMaxPercentVar.BackColor = System.Drawing.Color.Transparent;
            lblAskBidMaxPercentVar.Name = "lblAskBidMaxPercentVar";
            // 
            // btnAskBidMaxPercentVar
            // 
            btnAskBidMaxPercentVar.FlatAppearance.BorderSize = 0;
            btnAskBidMaxPercentVar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(btnAskBidMaxPercentVar, "btnAskBidMaxPercentVar");
            btnAskBidMaxPercentVar.Name = "btnAskBidMaxPercentVar";
            btnAskBidMaxPercentVar.TabStop = false;
            btnAskBidMaxPercentVar.UseVisualStyleBackColor = true;
            btnAskBidMaxPercentVar.Click += new EventHandler(btnAskBidMaxPercentVar_Click);
            // 
            // flpFinancialLim
            // 
            flpFinancialLim.Controls.Add(lblFinancialLim);
            flpFinancialLim.Controls.Add(txtFinancialLim);
            resources.ApplyResources(flpFinancialLim, "flpFinancialLim");
            flpFinancialLim.Name = "flpFinancialLim";
            // 
            // lblFinancialLim
            // 
            resources.ApplyResources(lblFinancialLim, "lblFinancialLim");
            lblFinancialLim.BackColor = System.Drawing.Color.Transparent;
            lblFinancialLim.Name = "lblFinancialLim";
            // 
            // flpJumpQty
            // 
            flpJumpQty.Controls.Add(lblJumpQty);
            flpJumpQty.Controls.Add(nudJumpQty);
            resources.ApplyResources(flpJumpQty, "flpJumpQty");
            flpJumpQty.Name = "flpJumpQty";
            // 
            // lblJumpQty
            // 
            resources.ApplyResources(lblJumpQty, "lblJumpQty");
            lblJumpQty.BackColor = System.Drawing.Color.Transparent;
            lblJumpQty.Name = "lblJumpQty";
            // 
            // ctxPriceVar
            // 
            ctxPriceVar.ImageScalingSize = new System.Drawing.Size(20, 20);
            ctxPriceVar.Items.AddRange(new ToolStripItem[] {
                tsiFirstTradeAsLimPrice,
                tsiLastPriceMaxPercentVar,
                tsiLastPriceMaxIncVar,
                tsiAskBidMaxPercentVar});
            ctxPriceVar.Name = "ctxPriceVar";
            resources.ApplyResources(ctxPriceVar, "ctxPriceVar");
            // 
            // tsiFirstTradeAsLimPrice
            // 
            tsiFirstTradeAsLimPrice.CheckOnClick = true;
            tsiFirstTradeAsLimPrice.Name = "tsiFirstTradeAsLimPrice";
            resources.ApplyResources(tsiFirstTradeAsLimPrice, "tsiFirstTradeAsLimPrice");
            tsiFirstTradeAsLimPrice.Click += new EventHandler(tsiFirstTradeAsLimPrice_Click);
            // 
            // tsiLastPriceMaxPercentVar
            // 
            tsiLastPriceMaxPercentVar.CheckOnClick = true;
            tsiLastPriceMaxPercentVar.Name = "tsiLastPriceMaxPercentVar";
            resources.ApplyResources(tsiLastPriceMaxPercentVar, "tsiLastPriceMaxPercentVar");
            tsiLastPriceMaxPercentVar.Click += new EventHandler(tsiLastPriceMaxPercentVar_Click);
            // 
            // tsiLastPriceMaxIncVar
            // 
            tsiLastPriceMaxIncVar.CheckOnClick = true;
            tsiLastPriceMaxIncVar.Name = "tsiLastPriceMaxIncVar";
            resources.ApplyResources(tsiLastPriceMaxIncVar, "tsiLastPriceMaxIncVar");
            tsiLastPriceMaxIncVar.Click += new EventHandler(tsiLastPriceMaxIncVar_Click);
            // 
            // tsiAskBidMaxPercentVar
            // 
            tsiAskBidMaxPercentVar.CheckOnClick = true;
            tsiAskBidMaxPercentVar.Name = "tsiAskBidMaxPercentVar";
            resources.ApplyResources(tsiAskBidMaxPercentVar, "tsiAskBidMaxPercentVar");
            tsiAskBidMaxPercentVar.Click += new EventHandler(tsiAskBidMaxPercentVar_Click);
            // 
            // FrmSymbolIndexer
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            Controls.Add(chkUseFraction);
            Controls.Add(txtOrderQty);
            Controls.Add(flpFinancialLim);
            Controls.Add(flpSniperPxLimit);
            Controls.Add(flpJumpQty);
            Controls.Add(lblAboutStrategy);
            Controls.Add(picAboutStrategy);
            Controls.Add(chkEndDate);
            Controls.Add(dtpEndDate);
            Controls.Add(dtpStartTime);
            Controls.Add(chkStartTime);
            Controls.Add(chkEndTime);
            Controls.Add(dtpEndTime);
            Controls.Add(ucFormula);
            Controls.Add(cmbClient);
            Controls.Add(lblClient);
            Controls.Add(nudMaxReplacement);
            Controls.Add(lblMaxReplacement);
            Controls.Add(nudPriceLimit);
            Controls.Add(lblPriceLimit);
            Controls.Add(nudMaxVolumeParticipation);
            Controls.Add(lblMaxVolumeParticipation);
            Controls.Add(nudChangeInterval);
            Controls.Add(lblChangeInterval);
            Controls.Add(nudPartialQty);
            Controls.Add(lblPartialQty);
            Controls.Add(lblOrderQty);
            Controls.Add(lblExecOption);
            Controls.Add(lblSymbol);
            Controls.Add(cmbExecOption);
            Controls.Add(cmbSymbol);
            Controls.Add(cmbSymbolType);
            FormBorderStyle = FormBorderStyle.None;
            Name = "FrmSymbolIndexer";
            Sides = new OrderSide[0];
            UserHiddenControlNames = (List<string>)resources.GetObject("$this.UserHiddenControlNames");
            Shown += new EventHandler(FrmSymbolIndexer_Shown);
            Click += new EventHandler(FrmSymbolIndexer_Click);
            ((ISupportInitialize)nudPartialQty).EndInit();
            ((ISupportInitialize)nudChangeInterval).EndInit();
            ((ISupportInitialize)errorProvider).EndInit();
            ((ISupportInitialize)nudMaxReplacement).EndInit();
            ((ISupportInitialize)nudJumpQty).EndInit();
            ((ISupportInitialize)nudMaxVolumeParticipation).EndInit();
            ((ISupportInitialize)nudPriceLimit).EndInit();
            ((ISupportInitialize)warningProvider).EndInit();
            ((ISupportInitialize)picAboutStrategy).EndInit();
            flpFirstTradeAsLimPrice.ResumeLayout(false);
            flpFirstTradeAsLimPrice.PerformLayout();
            flpLastPriceMaxPercentVar.ResumeLayout(false);
            flpLastPriceMaxPercentVar.PerformLayout();
            flpSniperPxLimit.ResumeLayout(false);
            flpLastPriceMaxIncVar.ResumeLayout(false);
            flpLastPriceMaxIncVar.PerformLayout();
            flpAskBidMaxPercentVar.ResumeLayout(false);
            flpAskBidMaxPercentVar.PerformLayout();
            flpFinancialLim.ResumeLayout(false);
            flpFinancialLim.PerformLayout();
            flpJumpQty.ResumeLayout(false);
            flpJumpQty.PerformLayout();
            ctxPriceVar.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Owns the error and warning providers, the tooltip and the context menu so Dispose can
        /// release them together.
        /// </summary>
        private IContainer components;
        private Label lblSymbol;
        private ComboBox cmbSymbol;
        private ComboBox cmbSymbolType;
        private Label lblOrderQty;
        private Label lblPartialQty;
        private NumericUpDown nudPartialQty;
        private Label lblChangeInterval;
        private NumericUpDown nudChangeInterval;
        private ComboBox cmbClient;
        private Label lblClient;
        private ErrorProvider errorProvider;
        private NumericUpDown nudMaxReplacement;
        private Label lblMaxReplacement;
        private UcIndexerFormula ucFormula;
        private ToolTip toolTip;
        private Label lblExecOption;
        private ComboBox cmbExecOption;
        private NumericUpDown nudMaxVolumeParticipation;
        private Label lblMaxVolumeParticipation;
        private NumericUpDown nudPriceLimit;
        private Label lblPriceLimit;
        private ErrorProvider warningProvider;
        private DateTimePicker dtpStartTime;
        private CheckBox chkStartTime;
        private CheckBox chkEndTime;
        private DateTimePicker dtpEndTime;
        private CheckBox chkEndDate;
        private DateTimePicker dtpEndDate;
        private PictureBox picAboutStrategy;
        private LinkLabel lblAboutStrategy;
        private FlowLayoutPanel flpFirstTradeAsLimPrice;
        private Label lblFirstTradeAsLimPrice;
        private Button btnFirstTradeAsLimPrice;
        private TextBox txtFirstTradeAsLimPrice;
        private FlowLayoutPanel flpSniperPxLimit;
        private FlowLayoutPanel flpLastPriceMaxPercentVar;
        private Button btnLastPriceMaxPercentVar;
        private TextBox txtLastPriceMaxPercentVar;
        private Label lblLastPriceMaxPercentVar;
        private FlowLayoutPanel flpLastPriceMaxIncVar;
        private Label lblLastPriceMaxIncVar;
        private Button btnLastPriceMaxIncVar;
        private TextBox txtLastPriceMaxIncVar;
        private FlowLayoutPanel flpAskBidMaxPercentVar;
        private Label lblAskBidMaxPercentVar;
        private Button btnAskBidMaxPercentVar;
        private TextBox txtAskBidMaxPercentVar;
        /// <summary>
        /// Designer height captured in the constructor; UpdateSize always computes from this value,
        /// never from the current height.
        /// </summary>
        private int _formHeight;
        private FlowLayoutPanel flpFinancialLim;
        private Label lblFinancialLim;
        private TextBox txtFinancialLim;
        private FlowLayoutPanel flpJumpQty;
        private Label lblJumpQty;
        private NumericUpDown nudJumpQty;
        private ContextMenuStrip ctxPriceVar;
        private ToolStripMenuItem tsiFirstTradeAsLimPrice;
        private ToolStripMenuItem tsiLastPriceMaxPercentVar;
        private ToolStripMenuItem tsiLastPriceMaxIncVar;
        private ToolStripMenuItem tsiAskBidMaxPercentVar;
        /// <summary>
        /// Set by SetVirtualOrderLoaded and copied as the starting point of each built order.
        /// </summary>
        private VirtualOrder _loadedVirtualOrder;
        /// <summary>
        /// Held while controls are filled by code, so handlers can tell those changes from user
        /// edits.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();
        private TimeUpdate _timeUpdate;
        /// <summary>
        /// Composite value request shared by the form's and the formula's sub-requests.
        /// </summary>
        private CompositeStrategyValueRequest _svr;
        private TextBox txtOrderQty;
        private CheckBox chkUseFraction;
        /// <summary>
        /// Becomes true once the user clicks the fraction checkbox and is never reset here.
        /// </summary>
        private bool _fractionByUser;

        /// <summary>
        /// Forwards the interface's Visible to the form's own Visible property.
        /// </summary>
        bool IOrderForm.Visible
        {
             get { return this.Visible; }
             set { this.Visible = value; }
        }
    }
}
