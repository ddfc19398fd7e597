using LorraLinProtocolFeatures = EFMsgs.Version.Features;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Form to create a virtual order with a specific strategy to be used in a ticket.
    /// The corresponding strategy is LinearGradientStrategy.
    /// </summary>
    /// <seealso cref="LorraLin.Interface.Core.FrmStrategyBase" />
    /// <seealso cref="LorraLin.Interface.Core.IOrderForm" />
    internal partial class FrmLinearGradient : FrmStrategyBase, IOrderForm
    {
        private enum DiffType
        {
            Difference = 0,
            Percentage = 1,
        }

        /// <summary>
        /// Vertical gap in pixels that ResizeControls keeps between stacked controls when it packs
        /// the time panel; it is also the extra upward shift given to lblMaxLoss.
        /// </summary>
        private const int SUBTRACT_Y_LOCATION = 20;
        /// <summary>
        /// Interval put into nudInterval when feedback is switched on while the interval is still
        /// zero.
        /// </summary>
        private const int CHANGE_INTERVAL_CONST = 30;
        /// <summary>
        /// Order passed to SetVirtualOrderLoaded. BuildVirtualOrder copies it so that fields this
        /// form does not show survive an export. While it is null, BuildVirtualOrder starts from an
        /// empty order.
        /// </summary>
        private IxnoZa.Structures.VirtualOrder _loadedVirtualOrder = null;
        private TimeUpdate _timeUpdate;
        /// <summary>
        /// Strategy created by ImportVirtualOrder around the imported order. Validating handlers
        /// change its VirtualOrder in place, and they return without validating while it or its
        /// order is null.
        /// </summary>
        private LinearGradientStrategy _strat = null;

        /// <summary>
        /// Field names for strategy validation. They match the cases of GetControlByName, so each
        /// error can be placed on a control. This set checks price limit and difference only, for
        /// when feedback is off.
        /// </summary>
        private ValidateOptions _pxOrderDiffOptions = new ValidateOptions(new[] { "PriceLimit",
            "OrderDiff" });
        /// <summary>
        /// Same as the set above plus DifferenceTol2, used while chkFeedback is checked.
        /// </summary>
        private ValidateOptions _pxOrderDiffTol2Options = new ValidateOptions(new[] { "PriceLimit",
            "OrderDiff", "DifferenceTol2" });
        /// <summary>
        /// Adds the stop price and price increment to the difference checks; ValidatePrices and
        /// UpdateForm use it while feedback is off.
        /// </summary>
        private ValidateOptions _pxOrderDiffStopLossOptions = new ValidateOptions(new[] { "PriceLimit",
            "OrderDiff", "PriceStopLoss", "OrderLossIncMoney" });
        /// <summary>
        /// All five field names, used by ValidatePrices and UpdateForm while feedback is on.
        /// </summary>
        private ValidateOptions _pxOrderDiffTol2StopLossOptions = new ValidateOptions(new[] { "PriceLimit",
            "OrderDiff", "DifferenceTol2", "PriceStopLoss", "OrderLossIncMoney" });

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FrmLinearGradient" /> class.
        /// </summary>
        /// <param name="context">The registry context.</param>
        public FrmLinearGradient(IRegistry context) : base(context)
        {
            // Windows generated call, needed for Visual Studio designer usability.
            InitializeComponent();

            // Initializes validator
            _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            // The warning validator reports through warningProvider, separate from errorProvider,
            // so warnings and errors show their own icons on the same controls.
            _errorValidator.FormatProvider = im.Get<IFormatProvider>();
            _warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
            _warningValidator.FormatProvider = im.Get<IFormatProvider>();

            // Initializes time update.
            _timeUpdate = new TimeUpdate(context);
            // TimeUpdate reports time errors through the error validator. It is given the time
            // pickers and suspend box before its start, end date and end-of-day check boxes are
            // configured below.
            _timeUpdate.Validator = _errorValidator;
            _timeUpdate.DtpStartTime = dtpStartTime;
            _timeUpdate.DtpSuspendTime = dtpSuspendTime;
            _timeUpdate.ChkSuspendTime = chkSuspendTime;
            _timeUpdate.DtpEndTime = dtpEndTime;
            _timeUpdate.DtpEndDate = dtpEndDate;
            _timeUpdate.SetChkStartTime(chkStartTime, true, false);
            _timeUpdate.SetChkEndDate(chkEndDate, true);
            _timeUpdate.SetChkUntilEndOfDay(chkEndTime, false, true);

            // Initializes OrderFormUtils.
            _utils = new OrderFormUtils();
            // OrderFormUtils and TimeUpdate end up holding references to each other, and
            // OrderUtils exposes the same instance to the base form.
            _utils.Init(context, errorProvider, _errorValidator, _timeUpdate);
            _utils.WarningValidator = _warningValidator;
            _utils.WarningProvider = warningProvider;
            _timeUpdate.OrderFormUtils = _utils;
            OrderUtils = _utils;
            _utils.ConfigureSymbolCtrl(cmbSymbol, cmbSymbolType, true);
            _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient);
            // Quantity per level is checked as compulsory and against the fat finger limit. The
            // price controls below get lighter option sets, where 0 combines no flags at all.
            _utils.ConfigureProportionalQtyCtrl(nudPartialQty, cmbSymbol, OrderFormUtils.ValidationOptions.CheckCompulsory |
                OrderFormUtils.ValidationOptions.CheckFatFinger);
            _utils.ConfigurePriceDiffCtrl(nudOrderDiffOrPriceLimit2, cmbSymbol, false);
            _utils.ConfigurePriceDiffCtrl(nudOrderLossIncMoney, cmbSymbol, true);
            _utils.ConfigurePriceCtrl(nudPriceStartGain, cmbSymbol, OrderFormUtils.ValidationOptions.NotNull);
            _utils.ConfigurePriceCtrl(nudPriceLimit, cmbSymbol, OrderFormUtils.ValidationOptions.CheckCompulsory);
            _utils.ConfigurePriceCtrl(nudDifferenceTol2, cmbSymbol, OrderFormUtils.ValidationOptions.CheckCompulsory);
            _utils.ConfigurePriceCtrl(nudPriceStopLoss, cmbSymbol, 0);
            _utils.ConfigurePriceCtrl(nudFinGain, cmbSymbol, 0);
            _utils.ConfigurePriceCtrl(nudFinIncGain, cmbSymbol, 0);
            // These are the controls OrderFormUtils validates as a group; nudInterval, nudFinGain,
            // nudFinIncGain and nudBvspFee are not among them.
            _utils.AddValidatedControls(cmbSymbol, cmbClient, nudMaxExposure, nudPartialQty, nudDifferenceTol2, nudOrderDiffOrPriceLimit2, nudOrderLossIncMoney, nudPriceStartGain, 
                nudPriceLimit, nudPriceStopLoss, dtpStartTime, dtpEndTime, dtpSuspendTime, cmbSymbolType);
            // Listens on the inner text box rather than ValueChanged, so EnableChkKeepFirstPrice
            // reacts to each keystroke in the price limit field.
            Utils.GetNumericUpDownTextBox(nudPriceLimit).TextChanged += nudPriceLimit_TextChanged;

            // Captions are set from resources after InitializeComponent, so they replace the
            // designer text before AfterConstructorInit runs last.
            InitControlNames();

            AfterConstructorInit();
        }
        #endregion

        #region Window events

        /// <summary>
        /// Updates the order side of the loaded strategy and validates its fields again.
        /// </summary>
        void IOrderForm.UpdateForm()
        {
            // Runs only after an import has created _strat and once a parent ticket is attached.
            // The ticket's side is copied into the strategy's order first, so validation sees the
            // current side.
            if (_strat != null && _strat.VirtualOrder != null && ParentFrmOrder != null)
            {
                _strat.VirtualOrder.OrderSide = ParentFrmOrder.OrderSide;
                if (!chkFeedback.Checked)
                {
                    ValidateAndApplyErrors(_strat, _pxOrderDiffStopLossOptions);
                }
                else
                {
                    ValidateAndApplyErrors(_strat, _pxOrderDiffTol2StopLossOptions);
                }
            }
        }
        #endregion

        #region Form methods
        /// <summary>
        /// Notifies the Form that the ticket is being closed.
        /// </summary>
        void IOrderForm.TicketClosed()
        {
        }
        
        /// <summary>
        /// Notifies the Form that a new virtual order is being created and that 
        /// all fields should be discarded.
        /// </summary>
        void IOrderForm.NewVirtualOrder()
        {
            // Shared utils state is reset first, then the symbol list is refreshed for the now
            // empty form.
            _utils.NewVirtualOrder();
            _utils.UpdateSymbols(cmbSymbol, cmbSymbolType);
        }

        /// <summary>
        /// Returns the virtual order corresponding to all information in the form.
        /// </summary>
        IxnoZa.Structures.VirtualOrder IOrderForm.BuildVirtualOrder(ExportOptions options)
        {
            IxnoZa.Structures.VirtualOrder vo;

            // Copying the loaded order keeps every field this form does not edit; the lines below
            // overwrite only what the form shows.
            if (_loadedVirtualOrder != null)
            {
                vo = new IxnoZa.Structures.VirtualOrder(_loadedVirtualOrder);
            }
            else
            {
                vo = new IxnoZa.Structures.VirtualOrder();
            }

            vo.TargetStrategy = Utils.FromUiStrategy(UiStrategy.LinearGradient);
            vo.OrderSide = ParentFrmOrder.OrderSide;
            // Symbols, legs and sides are cleared before refilling, because a copied order would
            // otherwise keep the loaded lists. AddRolloverLegs then adds legs for the typed symbol
            // and the ticket side.
            vo.Symbols.Clear();
            vo.Symbols.Add(cmbSymbol.Text.Trim());
            vo.Symbols.Add(cmbSymbol.Text.Trim());
            vo.LegSymbols.Clear();
            vo.LegSides.Clear();
            _utils.AddRolloverLegs(cmbSymbol.Text.Trim(), ParentFrmOrder.OrderSide, ref vo);

            // Quantities are parsed from the text, so an empty or unparseable field yields 0.
            vo.MaxExposure = _utils.ParseIntOrDefault(nudMaxExposure.Text, 0);
            vo.PartialQty = _utils.ParseIntOrDefault(nudPartialQty.Text, 0);
            _utils.GetClientAccount(cmbClient, ref vo);

            vo.PriceStartGain = (float)nudPriceStartGain.Value;
            vo.PriceLimit = (double)nudPriceLimit.Value;
            vo.PriceStopLoss = (float)nudPriceStopLoss.Value;
            // The increment is parsed from the text and becomes NaN when that fails, the value
            // ImportVirtualOrder shows as an empty field.
            vo.OrderLossIncMoney = _utils.ParseFloatOrDefault(nudOrderLossIncMoney.Text, float.NaN);
            // One control serves both modes. With order difference selected, the same value goes
            // to the buy and sell differences. Otherwise it becomes PriceLimit2, and the
            // differences keep what the copied order held.
            if (rbtOrderDiff.Checked)
            {
                vo.OrderBuyDif = _utils.ParseFloatOrDefault(nudOrderDiffOrPriceLimit2.Text, 0);
                vo.OrderSellDif = vo.OrderBuyDif;
            }
            else
            {
                vo.PriceLimit2 = _utils.ParseDouble(nudOrderDiffOrPriceLimit2.Text, 0);
            }
            vo.BVSPfee = (double)nudBvspFee.Value;
            vo.UseBVSPfee = chkBvspFee.Checked;

            vo.FinGain = (double)nudFinGain.Value;
            vo.FinIncGain = (double)nudFinIncGain.Value;

            // A time is exported when its box is checked or when SuppressAutoFields is not set. It
            // becomes DateTime.MinValue only with that flag and an unchecked box, so
            // ExportOptions.None always yields the picker values.
            if (chkStartTime.Checked || (options & ExportOptions.SuppressAutoFields) == 0)
            {
                vo.StartTime = dtpStartTime.Value;
            }
            else
            {
                vo.StartTime = DateTime.MinValue;
            }

            if (chkEndTime.Checked || (options & ExportOptions.SuppressAutoFields) == 0)
            {
                vo.Endtime = dtpEndTime.Value;
            }
            else
            {
                vo.Endtime = DateTime.MinValue;
            }

            // Suspend time depends only on its box, whatever the export options.
            if (chkSuspendTime.Checked)
            {
                vo.SuspendTime = dtpSuspendTime.Value;
            }
            else
            {
                vo.SuspendTime = DateTime.MinValue;
            }
            vo.EndDayTime = _timeUpdate.EndDayTime;

            // Slot 0 is set to Sell and slot 1 to Buy, independent of the ticket side assigned
            // above.
            ArrayUtils.SetElem(vo.OrderSides, 0, IxnoZa.Structures.OrderSide.Sell, default(IxnoZa.Structures.OrderSide));
            ArrayUtils.SetElem(vo.OrderSides, 1, IxnoZa.Structures.OrderSide.Buy, default(IxnoZa.Structures.OrderSide));

            // Optional flags are written only when their control is enabled. Features that OnLoad
            // or the feedback state disabled keep the copied or default value instead of a stale
            // check mark.
            if (chkPreservationStop.Enabled)
            {
                vo.UsegainZeroF = chkPreservationStop.Checked;
            }

            if (chkKeepProclaim.Enabled)
            {
                vo.KeepProclaim = chkKeepProclaim.Checked;
            }

            if (chkKeepFirstPrice.Enabled)
            {
                vo.KeepFirstlim_price = chkKeepFirstPrice.Checked;
            }

            if (chkKeepAveragePrice.Enabled)
            {
                vo.KeepAveragePrice = chkKeepAveragePrice.Checked;
            }

            if (chkFeedback.Enabled)
            {
                vo.AutoSetPriceLimit = chkFeedback.Checked;
            }

            // Interval and tolerance are enabled only while feedback is checked. A disabled parent
            // panel also makes them report disabled, so with feedback off or the panel hidden the
            // copied values are kept.
            if (nudInterval.Enabled)
            {
                vo.ChangeInterval = (int)nudInterval.Value;
            }
            if (nudDifferenceTol2.Enabled)
            {
                vo.DifferenceTol2 = (double)nudDifferenceTol2.Value;
            }
            return vo;
        }

        /// <summary>
        /// Ticket name label will be set.
        /// </summary>
        /// <param name="vo">The vo.</param>
        public override void SetVirtualOrderLoaded(IxnoZa.Structures.VirtualOrder vo)
        {
            base.SetVirtualOrderLoaded(vo);

            // Kept for BuildVirtualOrder. After loading, the symbol is locked and the unselected
            // mode button is disabled, so neither the order's symbol nor its difference mode can
            // change while the selected button stays usable.
            _loadedVirtualOrder = vo;

            cmbSymbol.Enabled = false;
            if (!rbtOrderDiff.Checked)
                rbtOrderDiff.Enabled = false;
            if (!rbtPriceLimit2.Checked)
                rbtPriceLimit2.Enabled = false;
        }

        /// <summary>
        /// Imports the virtual order showing correspondent controls and assigning fields.
        /// </summary>
        /// <param name="vo">The virtual order to be imported.</param>
        /// <param name="options">Import options.</param>
        void IOrderForm.ImportVirtualOrder(IxnoZa.Structures.VirtualOrder vo, ImportOptions options)
        {
            // A new strategy wraps the imported order; it is the object the Validating handlers
            // later edit.
            _strat = new LinearGradientStrategy(vo, im);
            string symbol = null;

            // Only the first symbol is shown, and the symbol type and proportional quantities are
            // refreshed from it.
            if (vo.Symbols.Count >= 1)
            {
                symbol = vo.Symbols[0];
                cmbSymbol.Text = symbol;
                _utils.CheckSymbolType(cmbSymbol, cmbSymbolType);
                _utils.ResetProportionalQtys(cmbSymbol);
            }
            // Accounts are assigned only if at least one is present, leaving the combo untouched
            // for orders without accounts.
            if (!string.IsNullOrEmpty(vo.BVSPAccount) || !string.IsNullOrEmpty(vo.BMFAccount))
            {
                _utils.AssignClientAccount(cmbClient, vo.BVSPAccount, vo.BMFAccount, Resources.ImportVirtualOrder);
            }
            // NumericUpDown rejects values below Minimum with an exception. An order with
            // MaxExposure 0 therefore shows the minimum of 1.
            if ((decimal)vo.MaxExposure >= nudMaxExposure.Minimum)
            {
                nudMaxExposure.Value = (decimal)vo.MaxExposure;
            }
            else
            {
                nudMaxExposure.Value = nudMaxExposure.Minimum;
            }
            nudPartialQty.Value = (decimal)vo.PartialQty;
            AssignValueUnlessNaN(nudOrderLossIncMoney, vo.OrderLossIncMoney);
            // A non-NaN PriceLimit2 marks fixed exit price mode. The radio button is set before
            // the value because its CheckedChanged handler blanks the shared field; setting the
            // value first would erase the imported number.
            if (!double.IsNaN(vo.PriceLimit2))
            {
                rbtPriceLimit2.Checked = true;
                AssignValueUnlessNaN(nudOrderDiffOrPriceLimit2, vo.PriceLimit2);
            }
            else
            {
                rbtOrderDiff.Checked = true;
                AssignValueUnlessNaN(nudOrderDiffOrPriceLimit2, vo.OrderBuyDif);
            }

            // The shared field can show only one difference, so buy and sell differences that are
            // more than 1e-5 apart are logged as a critical error.
            if (Math.Abs(vo.OrderBuyDif - vo.OrderSellDif) > 1e-5)
            {
                Log.CriticalError("Different values for OrderBuyDif ({0}) and OrderSellDif ({1}) in ticket '{2}'",
                    vo.OrderBuyDif, vo.OrderSellDif, this.Text);
            }

            // A start gain whose magnitude is below 1e-10 counts as unset and becomes NaN, which
            // shows as an empty field. For example, 0 gives an empty box while 0.5 is shown.
            float priceStartGain = vo.PriceStartGain;
            if (Math.Abs(priceStartGain) < 1e-10)
            {
                priceStartGain = float.NaN;
            }

            AssignValueUnlessNaN(nudPriceStartGain, priceStartGain);

            AssignValueUnlessNaN(nudPriceLimit, vo.PriceLimit);
            AssignValueUnlessNaN(nudPriceStopLoss, vo.PriceStopLoss);
            AssignValueUnlessNaN(nudFinGain, vo.FinGain);
            AssignValueUnlessNaN(nudFinIncGain, vo.FinIncGain);
            // An interval of 0 leaves the current control value; DifferenceTol2 is assigned only
            // when it is not NaN.
            if (vo.ChangeInterval != 0)
            {
                nudInterval.Value = (decimal)vo.ChangeInterval;
            }
            if (!double.IsNaN(vo.DifferenceTol2))
            {
                nudDifferenceTol2.Value = (decimal)vo.DifferenceTol2;
            }

            // Setting chkFeedback fires its handler, which enables interval and tolerance and may
            // put in the default interval when it is still zero.
            chkFeedback.Checked = vo.AutoSetPriceLimit;
            AssignValueUnlessNaN(nudBvspFee, vo.BVSPfee);
            chkBvspFee.Checked = vo.UseBVSPfee;
            chkPreservationStop.Checked = vo.UsegainZeroF;
            chkKeepProclaim.Checked = vo.KeepProclaim;
            chkKeepAveragePrice.Checked = vo.KeepAveragePrice;
            chkKeepFirstPrice.Checked = vo.KeepFirstlim_price;
            // Times are imported last, through TimeUpdate, which owns the time pickers and their
            // check boxes.
            _timeUpdate.Import(vo);
        }

        /// <summary>
        /// Enables a control with a sepecific text.
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <param name="text">Text</param>
        /// <param name="enabled">Enable</param>
        /// <returns>True if success.</returns>
        public override bool EnableControl(string controlName, string text, bool enabled)
        {
            // Handles the two names this form owns and passes any other name to the base form. For
            // Symbol, the text is written even when the control is being disabled, for example the
            // multi-edit placeholder.
            switch (controlName)
            {
                case "Symbol":
                    cmbSymbol.Enabled = enabled;
                    lblSymbol.Enabled = enabled;
                    cmbSymbol.Text = text;
                    return true;
                // The end date caption becomes the end date title followed by the given text, and
                // TimeUpdate is told to force the end date check.
                case "EndDate":
                    chkEndDate.Enabled = true;
                    chkEndDate.Text = Resources.EndDateTitle + " " + text;
                    _timeUpdate.ForceCheckEndDate = true;
                    return true;
                default:
                    return base.EnableControl(controlName, text, enabled);
            }
        }
        #endregion

        #region IOrderForm properties

        /// <summary>
        /// Sets a strategy for this form.
        /// </summary>
        UiStrategy IOrderForm.Strategy
        {
            // Assigning a strategy only refreshes online help and stores nothing. ParentFrmOrder
            // must already be set, because UpdateOnlineHelp reads its OnlineHelp.
            set
            {
                UpdateOnlineHelp();
            }
        }

        /// <summary>
        /// Not used in this strategy.
        /// </summary>
        int IOrderForm.JumpQty
        {
            set { }
        }

        /// <summary>
        /// Not used in this strategy.
        /// </summary>
        double IOrderForm.PriceLimit
        {
            set { }
        }

        /// <summary>
        /// Client account used.
        /// </summary>
        string IOrderForm.ClientAccount
        {
            set
            {
                _utils.AssignClientAccount(cmbClient, value);
            }
        }

        /// <summary>
        /// Symbols names used.
        /// </summary>
        IEnumerable<string> IOrderForm.Symbols
        {
            get
            {
                return new[] { cmbSymbol.Text };
            }
            // Only the first symbol is used, and First throws InvalidOperationException on an
            // empty sequence.
            set
            {
                cmbSymbol.Text = value.First();
            }
        }

        /// <summary>
        /// Symbol types used.
        /// </summary>
        List<SymbolType> IOrderForm.SymbolTypes
        {
            get
            {
                // The list always holds exactly one type, read from cmbSymbolType.
                var res = new List<SymbolType>(1);
                res.Add(_utils.GetSymbolType(cmbSymbolType));
                return res;
            }
            set
            {
                // An empty list leaves the symbol type unchanged.
                if (value.Count >= 1)
                {
                    _utils.SetSymbolType(cmbSymbolType, value[0]);
                }
            }
        }

        /// <summary>
        /// Legs description, the same as the symbols.
        /// </summary>
        IEnumerable<string> IOrderForm.LegsDescription
        {
            get { return ((IOrderForm)this).Symbols; }
        }

        /// <summary>
        /// Not used in this strategy.
        /// </summary>
        bool IOrderForm.AllowResizing
        {
            get { return false; }
        }

        /// <summary>
        /// Proclaim state in user interface.
        /// </summary>
        bool IOrderForm.Proclaim
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the hidden spread methods.
        /// </summary>
        /// <value>
        /// The hidden spread methods.
        /// </value>
        List<SpreadMethod> IOrderForm.HiddenSpreadMethods
        {
            get { return new List<SpreadMethod>(); }
            set { }
        }

        /// <summary>
        /// Visibility of the form.
        /// </summary>
        bool IOrderForm.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
        #endregion IOrderForm properties

        #region FrmStrategyBase methods

        /// <summary>
        /// Assign the quantity for a leg individually.
        /// </summary>
        /// <param name="legIndex">Leg index.</param>
        /// <param name="qty">Quantity.</param>
        public void SetQuantity(int legIndex, double qty)
        {
            // Quantities per leg are not taken by this form; the call is only logged.
            Log.Error("FrmLinearGradient can't have it's quantity assigned", legIndex);
        }

        /// <summary>
        /// Indicates if the form supports the strategy requested.
        /// </summary>
        /// <param name="strategy">Strategy type.</param>
        /// <returns>True if it supports the strategy.</returns>
        bool IOrderForm.Handles(UiStrategy strategy)
        {
            // Forwards to the static Handles, which accepts only LinearGradient.
            return Handles(strategy);
        }

        /// <summary>
        /// Locks fields to indicate that a self update is in progress.
        /// </summary>
        /// <returns>An object with a dispose which will release the lock.</returns>
        public IDisposable CreateSelfUpdateLock()
        {
            return null;
        }
        #endregion FrmStrategyBase methods

        #region FrmStrategyBase properties
        /// <summary>
        /// Sets the parent form orderGetter/setter.
        /// </summary>
        /// <value>
        /// The parent form order.
        /// </value>
        public override FrmOrder ParentFrmOrder
        {
            set
            {
                // Sets the parent on the base form and on OrderFormUtils, then subscribes to side
                // changes and builds keyboard navigation, which needs the parent.
                base.ParentFrmOrder = value;
                _utils.ParentFrmOrder = value;
                value.OrderSideChanged += OnOrderSideChanged;
                CreateNavigator();
            }
        }

        /// <summary>
        /// Gets the stop-loss price or decimal.MinValue when there is none.
        /// </summary>
        private decimal StopTriggerPrice
        {
            get
            {
                // decimal.MinValue is the no-stop marker that UpdateMaxLossAndPrices tests. A
                // nonzero stop is returned as is. A zero Value counts as a stop only when the
                // symbol allows negative prices and the field text is not blank. So text "0" on
                // such a symbol gives a stop at 0, while a blank field, or a symbol with
                // NoNegativePrice, gives no stop.
                if (nudPriceStopLoss.Value != 0)
                {
                    return nudPriceStopLoss.Value;
                }
                else
                {
                    var info = DataManager.GetInfoOrDefault(cmbSymbol.Text);
                    if (info.NoNegativePrice)
                    {
                        return decimal.MinValue;
                    }
                    if (nudPriceStopLoss.Text.IsNullOrWhiteSpace())
                    {
                        return decimal.MinValue;
                    }
                    return nudPriceStopLoss.Value;
                }
            }
        }
        #endregion

        #region Public static methods

        /// <summary>
        /// Indicates if contains the strategy requested.
        /// </summary>
        /// <param name="strategy">Strategy type.</param>
        /// <returns>True if it contains the strategy.</returns>
        public static bool Handles(UiStrategy strategy)
        {
            return strategy == UiStrategy.LinearGradient;
        }
        #endregion Public static methods

        #region Multi-Edit

        public override bool IsMultiEditSupported()
        {
            return true;
        }

        public override bool InitMultiEdit(IMultiEdit multiEdit)
        {
            // Each column ties a control to a field name and caption. The shared difference
            // control is registered twice, as OrderDiff and as PriceLimit2, because it holds
            // whichever mode is selected.
            multiEdit.AddColumnControl(cmbSymbol, "Symbol", Resources.Symbol, MultiEditOptions.UseTextBox);
            ParentFrmOrder.InitMultiEditSide();
            multiEdit.AddColumnControl(cmbClient, "Client", Resources.Client, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudMaxExposure, "MaxExposure", Resources.NumberOfLevelsTitle, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudPartialQty, "PartialQty", lblPartialQty.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudOrderLossIncMoney, "OrderLossIncMoney", lblOrderLossIncMoney.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudOrderDiffOrPriceLimit2, "OrderDiff", rbtOrderDiff.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudOrderDiffOrPriceLimit2, "PriceLimit2", rbtPriceLimit2.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudPriceStartGain, "PriceStartGain", lblPriceStartGain.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudPriceLimit, "PriceLimit", lblPriceLimit.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudPriceStopLoss, "PriceStopLoss", lblPriceStopLoss.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudFinGain, "FinGain", lblFinGain.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudFinIncGain, "FinIncGain", lblFinIncGain.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(nudBvspFee, "BvspFee", chkBvspFee.Text, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(dtpStartTime, "StartTime", Resources.StartTimeTitle, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(dtpSuspendTime, "SuspendTime", Resources.SuspendTimeTitle, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(dtpEndTime, "EndTime", Resources.EndTimeTitle, MultiEditOptions.UseTextBox);
            multiEdit.AddColumnControl(dtpEndDate, "EndDate", Resources.EndDateTitle);

            multiEdit.ColumnUpdated += OnMultiEditColumnUpdated;
            return true;
        }

        private void OnMultiEditColumnUpdated(object sender, MultiEditEventArgs e)
        {
            var newValue = "";
            // An editable column, once updated, gets the VirtualOrderImporter.MULTIPLE
            // placeholder, and the field is disabled through the parent form.
            if (e.Column.Editable)
            {
                newValue = VirtualOrderImporter.MULTIPLE;
                ParentFrmOrder.EnableControl(e.Column.Name, newValue, false);
            }
        }

        /// <summary>
        /// Gets the columns default selection for presets.
        /// </summary>
        /// <returns>A list with controls names.</returns>
        public List<string> GetMultiEditColumnDefault()
        {
            // Default preset selection; the names must match those given to AddColumnControl in
            // InitMultiEdit.
            var res = new List<string>();
            res.Add("Symbol");
            res.Add("PartialQty");
            res.Add("MaxExposure");
            res.Add("OrderLossIncMoney");
            res.Add("OrderDiff");
            res.Add("PriceStartGain");
            res.Add("PriceLimit");
            res.Add("PriceStopLoss");
            return res;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Based on the onLoadEvent.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // ProtocolVersion is read once, and each threshold below disables the controls whose
            // fields need a newer protocol.
            int protocolVersion = ProtocolVersion;

            if (protocolVersion < 82)
            {
                chkBvspFee.Enabled = false;
                nudBvspFee.Enabled = false;
                lblFinGain.Enabled = false;
                nudFinGain.Enabled = false;
                lblFinIncGain.Enabled = false;
                nudFinIncGain.Enabled = false;
            }

            // Below 84 the suspend box is also unchecked, so BuildVirtualOrder exports
            // DateTime.MinValue for the suspend time.
            if (protocolVersion < 84)
            {
                chkSuspendTime.Checked = false;
                chkSuspendTime.Enabled = false;
                dtpSuspendTime.Enabled = false;
            }

            // Below 86 fixed exit price mode cannot be chosen, leaving order difference as the
            // only selectable mode; BuildVirtualOrder also skips the disabled check boxes.
            if (protocolVersion < 86)
            {
                chkPreservationStop.Enabled = false;
                rbtPriceLimit2.Enabled = false;
                chkKeepProclaim.Enabled = false;
            }

            // The end date controls are hidden, not just disabled, below version 92.
            bool enablePxEfEndDate = protocolVersion >= 92;
            chkEndDate.Visible = enablePxEfEndDate;
            dtpEndDate.Visible = enablePxEfEndDate;

            // Without Protocol107 the auto price limit panel is hidden and disabled, and
            // ResizeControls first closes the gap it leaves. Disabling the panel disables its
            // children too, so BuildVirtualOrder skips feedback, interval and tolerance.
            if (ProtocolFeatures < LorraLinProtocolFeatures.Protocol107)
            {
                ResizeControls();
                pnlAutoSetPriceLimit.Visible = false;
                pnlAutoSetPriceLimit.Enabled = false;
            }
            // Runs after the protocol checks because it depends on ProtocolVersion and on the
            // selected mode.
            UpdateKeepAveragePrice();
        }

        private void ResizeControls()
        {
            // reajust is how far the time panel reaches below the quantity panel, and subtracting
            // it makes both panels end at the same Y. For example, a time panel at Y 100 with
            // height 300 ends at 400; a quantity panel ending at 350 gives reajust 50 and a new
            // height of 250.
            int selectPanelStartEndTimeBottom = pnlStartEndTime.Location.Y + pnlStartEndTime.Height;
            int selectPanelQtyBottom = pnlQty.Location.Y + pnlQty.Height;
            int reajust = selectPanelStartEndTimeBottom - selectPanelQtyBottom;
            int newHeight = pnlStartEndTime.Height - reajust;
            // The calls run top to bottom because each one places a control relative to the
            // control just moved above it. Another order would measure from stale positions.
            ReajustLocation(dtpStartTime, chkSuspendTime, dtpSuspendTime);
            ReajustLocation(dtpSuspendTime, chkEndTime, dtpEndTime);
            ReajustLocation(dtpEndTime, chkEndDate, dtpEndDate);
            ReajustLocation(dtpEndDate, lblAboutStrategy, picAboutStrategy);
            ReajustLocation(lblAboutStrategy, lblMaxLoss, null);
            // lblMaxLoss, already placed below the about link, is lifted another
            // SUBTRACT_Y_LOCATION pixels.
            lblMaxLoss.Location = new Point(lblMaxLoss.Location.X, (lblMaxLoss.Location.Y - SUBTRACT_Y_LOCATION));
            pnlStartEndTime.Size = new Size(pnlStartEndTime.Width, newHeight);
            // lblPriceLevels takes the hidden panel's Y, and the form shrinks by that panel's
            // height.
            lblPriceLevels.Location = new Point(lblPriceLevels.Location.X, pnlAutoSetPriceLimit.Location.Y);
            Size = new Size(this.Width, this.Size.Height - pnlAutoSetPriceLimit.Height);
        }

        private void ReajustLocation(Control baseControl, Control controlToChange, Control auxControlToChange)
        {
            // Moves controlToChange so its top sits SUBTRACT_Y_LOCATION pixels below the bottom of
            // baseControl, and shifts auxControlToChange by the same amount. For example, a base
            // at Y 40 with height 20 gives a target of 80, so a control at Y 110 moves up by 30 to
            // 80. A control above the target gets a negative number and moves down.
            int rajustPixeulsNumber = controlToChange.Location.Y - (baseControl.Location.Y + baseControl.Height + SUBTRACT_Y_LOCATION);
            controlToChange.Location = new Point(controlToChange.Location.X, controlToChange.Location.Y - rajustPixeulsNumber);
            if (auxControlToChange != null)
            {
                auxControlToChange.Location = new Point(auxControlToChange.Location.X, auxControlToChange.Location.Y - rajustPixeulsNumber);
            }
        }

        private void cmbSymbol_TextChanged(object sender, EventArgs e)
        {
            using (Utils.Stopwatch.StartGuardian("FrmLinearGradient.cmbSymbol_TextChanged()"))
            {
                int decimalplaces = 2;
                decimal increment = 0.01M;

                // GetInfo can return null for an unknown or partly typed symbol. The PriceLimit2
                // minimum is still updated, but the tolerance settings stay as they were.
                StockInfo info = DataManager.GetInfo(cmbSymbol.Text.Trim());
                UpdatePriceLimit2Minimum();

                if (info != null)
                {
                    // The tolerance field follows the symbol's tick: its decimals come from
                    // TickSizeDenominator and each step is one MinPriceIncrement.
                    decimalplaces = info.TickSizeDenominator;
                    increment = (decimal)info.MinPriceIncrement;
                    nudDifferenceTol2.DecimalPlaces = decimalplaces;
                    nudDifferenceTol2.Increment = (decimal)info.MinPriceIncrement;
                    // A zero or negative tolerance is seeded with one tick, only with Protocol107,
                    // where the tolerance panel is shown.
                    if (nudDifferenceTol2.Value <= 0 && ProtocolFeatures >= LorraLinProtocolFeatures.Protocol107)
                    {
                        nudDifferenceTol2.Value = (decimal)info.MinPriceIncrement;
                    }
                }
            }
        }

        private void nudMaxExposure_ValueChanged(object sender, EventArgs e)
        {
            using (Utils.Stopwatch.StartGuardian("FrmLinearGradient.nudMaxExposure_ValueChanged()"))
            {
                // Level count and per-level quantity both feed the estimate, so a change to either
                // recomputes the labels.
                UpdateMaxExposureTitle();
                UpdateMaxLossAndPrices();
            }
        }

        private void nudPartialQty_ValueChanged(object sender, EventArgs e)
        {
            using (Utils.Stopwatch.StartGuardian("FrmLinearGradient.nudPartialQty_ValueChanged()"))
            {
                UpdateMaxExposureTitle();
                UpdateMaxLossAndPrices();
            }
        }
        
        private void nudBvspFee_ValueChanged(object sender, EventArgs e)
        {
            // Editing the fee turns fee use on. Checking the box also fires UpdateMaxLoss, so the
            // estimate can be recomputed twice.
            chkBvspFee.Checked = true;
            UpdateMaxLossAndPrices();
        }

        private void nudMaxExposure_Validating(object sender, CancelEventArgs e)
        {
            // The permission check runs first. If it fails, its error stays and is not overwritten
            // by the greater-than-zero check.
            if (!CheckValidateMaxValuePermission(nudMaxExposure, nudMaxExposure.Value, 
                lblMaxExposure.Text, "Robot.Strategy.LinearGradient.MaxNumLevels."))
            {
                return;
            }
            _errorValidator.ValidateDecimal(nudMaxExposure, Validator.Compare.IsGreater, 0);
        }

        private void nudPartialQty_Validating(object sender, CancelEventArgs e)
        {
            // Checks run in order and && stops at the first failure, leaving that check's error
            // shown; ValidateSuccess runs only when all four pass. The permission check counts
            // lots: with RoundLot 100 and quantity 500 the value compared is 5, and the message
            // multiplies both numbers back by 100.
            var info = DataManager.GetInfoOrDefault(cmbSymbol.Text);
            if (CheckValidateMaxValuePermission(nudPartialQty, nudPartialQty.Value / (decimal)info.RoundLot, (decimal)info.RoundLot, 
                lblPartialQty.Text, "Robot.Strategy.LinearGradient.MaxLevelQty.") &&
                _utils.ValidateQtyRoundLot(nudPartialQty) &&
                _errorValidator.ValidateDecimal(nudPartialQty, Validator.Compare.IsGreater, 0) &&
                _utils.ValidateQtyFatFinger(nudPartialQty, e))
            {
                _errorValidator.ValidateSuccess(nudPartialQty);
            }
        }

        private void rbtOrderDiff_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both buttons of the pair, so only the button becoming
            // checked acts. The shared field is cleared because its number meant something else in
            // the other mode.
            if (!rbtOrderDiff.Checked)
                return;

            rbtOrderDiff.ForeColor = Color.Black;
            rbtPriceLimit2.ForeColor = Color.DimGray;

            Utils.GetNumericUpDownTextBox(nudOrderDiffOrPriceLimit2).Text = "";

            UpdateKeepAveragePrice();
            UpdatePriceLimit2Minimum();

            ParentFrmOrder.OnlineHelp.SetRelatedControl(nudOrderDiffOrPriceLimit2, rbtOrderDiff);
        }

        private void rbtPriceLimit2_CheckedChanged(object sender, EventArgs e)
        {
            if (!rbtPriceLimit2.Checked)
                return;

            rbtOrderDiff.ForeColor = Color.DimGray;
            rbtPriceLimit2.ForeColor = Color.Black;

            // The minimum is reset to 0 first, then UpdatePriceLimit2Minimum applies the minimum
            // that price mode needs for the symbol.
            nudOrderDiffOrPriceLimit2.Minimum = 0;
            Utils.GetNumericUpDownTextBox(nudOrderDiffOrPriceLimit2).Text = "";

            UpdateKeepAveragePrice();
            UpdatePriceLimit2Minimum();
            ClearRiceLimit2();

            ParentFrmOrder.OnlineHelp.SetRelatedControl(nudOrderDiffOrPriceLimit2, rbtPriceLimit2);
        }

        private void nudOrderDiffOrPriceLimit2_Validating(object sender, CancelEventArgs e)
        {
            // Does nothing until ImportVirtualOrder has created _strat. OnOrderSideChanged calls
            // it with null arguments, and sender and e are not read.
            if (_strat == null || _strat.VirtualOrder == null)
                return;
            
            IxnoZa.Structures.VirtualOrder vo = _strat.VirtualOrder;
            // NaN in PriceLimit2 marks order difference mode, the same rule ImportVirtualOrder
            // uses to pick the radio button. In price mode the difference is zeroed.
            if (rbtOrderDiff.Checked)
            {
                vo.OrderBuyDif = (float)nudOrderDiffOrPriceLimit2.Value;
                vo.PriceLimit2 = double.NaN;
            }
            else
            {
                vo.OrderBuyDif = 0;
                vo.PriceLimit2 = (double)nudOrderDiffOrPriceLimit2.Value;
            }

            // The tolerance is included in validation only while feedback is checked.
            if (!chkFeedback.Checked)
            {
                ValidateAndApplyErrors(_strat, _pxOrderDiffOptions);
            }
            else
            {
                ValidateAndApplyErrors(_strat, _pxOrderDiffTol2Options);
            }
        }

        private void lblAboutStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the strategy's help article with the shell's default handler.
            System.Diagnostics.Process.Start("https://support.example/hc/pt-br/articles/5066657825435-Gradiente-Linear");
        }

        private void chkFeedback_CheckedChanged(object sender, EventArgs e)
        {
            // Interval and tolerance follow the feedback box, and the keep-first-price box is
            // re-evaluated because it also requires feedback.
            bool chkFeedbackStatus = chkFeedback.Checked;
            lblInterval.Enabled = chkFeedbackStatus;
            nudInterval.Enabled = chkFeedbackStatus;
            lblDifferenceTol2.Enabled = chkFeedbackStatus;
            nudDifferenceTol2.Enabled = chkFeedbackStatus;
            EnableChkKeepFirstPrice();
            // A zero interval is replaced with CHANGE_INTERVAL_CONST when feedback is turned on;
            // unchecking leaves the value as it is.
            if (chkFeedbackStatus && nudInterval.Value == 0) { 
                nudInterval.Value = CHANGE_INTERVAL_CONST;
            }
        }

        private void EnableChkKeepFirstPrice()
        {
            // Reads the inner text box, so the state follows what is typed. Text that fails to
            // parse in the current culture leaves 0, so an empty field disables the box. It is
            // enabled only for a limit above 1e-5, with feedback checked and Protocol108.
            string priceLimit = Utils.GetNumericUpDownTextBox(nudPriceLimit).Text;
            double priceLimitDouble = 0;
            double.TryParse(priceLimit, out priceLimitDouble);
            bool enableChkKeepFirstPrice = priceLimitDouble > 1e-5 
                && chkFeedback.Checked && (ProtocolFeatures >= LorraLinProtocolFeatures.Protocol108);
            chkKeepFirstPrice.Enabled = enableChkKeepFirstPrice;
        }

        private void nudDifferenceTol_Validating(object sender, CancelEventArgs e)
        {
            if (_strat == null || _strat.VirtualOrder == null)
                return;

            IxnoZa.Structures.VirtualOrder vo = _strat.VirtualOrder;
            // A zero tolerance is stored as NaN, meaning unset. With feedback off, the tolerance
            // is always NaN and is left out of validation.
            if (chkFeedback.Checked)
            {
                if (nudDifferenceTol2.Value != 0)
                {
                    vo.DifferenceTol2 = (double)nudDifferenceTol2.Value;
                } else
                {
                    vo.DifferenceTol2 = double.NaN;
                }
                ValidateAndApplyErrors(_strat, _pxOrderDiffTol2Options);
            } else
            {
                vo.DifferenceTol2 = double.NaN;
                ValidateAndApplyErrors(_strat, _pxOrderDiffOptions);
            }
        }


        /// <summary>
        /// Gets the control by name.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns></returns>
        protected override Control GetControlByName(string fieldName)
        {
            // Maps field names from the ValidateOptions sets to the controls that show their
            // errors. An unknown name is logged and yields null.
            switch (fieldName)
            {
                case "OrderDiff":
                    return nudOrderDiffOrPriceLimit2;
                case "PriceLimit":
                    return nudPriceLimit;
                case "PriceStopLoss":
                    return nudPriceStopLoss;
                case "OrderLossIncMoney":
                    return nudOrderLossIncMoney;
                case "DifferenceTol2":
                    return nudDifferenceTol2;
                default:
                    Log.Error("GetControlByName() unknown field '{0} on {1}.'", fieldName, this.GetType().Name);
                    return null;
            }
        }
        #endregion

        #region Private properties
        private void CreateNavigator()
        {
            // Navigation order: symbol, client, the difference, increment, level and price fields,
            // then the three time pickers.
            var keyb = new AutoKeyboardNavigator();
            keyb.ParentForm = ParentFrmOrder;
            keyb.AddControls(cmbSymbol, cmbClient, nudOrderDiffOrPriceLimit2, nudOrderLossIncMoney, 
                nudMaxExposure, nudPartialQty, nudPriceStartGain, nudPriceLimit, nudPriceStopLoss,
                dtpStartTime, dtpSuspendTime, dtpEndTime);
        }

        private void AssignValueUnlessNaN(NumericUpDown nud, float value)
        {
            // A NaN shows as an empty field: Value is first set to 0 so the control holds a
            // defined number, then the text is blanked. A value outside the control's Minimum and
            // Maximum makes the Value setter throw.
            using (Utils.Stopwatch.StartGuardian(string.Format("FrmLinearGradient.AssignValueUnlessNaN( nud.Name={0}, value={1} )",
                nud.Name, value)))
            {
                if (!float.IsNaN(value))
                {
                    nud.Value = (decimal)value;
                }
                else
                {
                    nud.Value = 0;
                    nud.Text = "";
                }
            }
        }

        /// <summary>
        /// Same as the float overload, for double fields such as PriceLimit, FinGain and BVSPfee.
        /// </summary>
        private void AssignValueUnlessNaN(NumericUpDown nud, double value)
        {
            using (Utils.Stopwatch.StartGuardian(string.Format("FrmLinearGradient.AssignValueUnlessNaN( nud.Name={0}, value={1} )",
                nud.Name, value)))
            {
                if (!double.IsNaN(value))
                {
                    nud.Value = (decimal)value;
                }
                else
                {
                    nud.Value = 0;
                    nud.Text = "";
                }
            }
        }

        private void InitControlNames()
        {
            lblAboutStrategy.Text = string.Format(Resources.AboutTheStrategyX, Utils.GetStrategyName(UiStrategy.LinearGradient));
            lblSymbol.Text = Resources.Symbol;
            lblClient.Text = Resources.Client;
            lblOrderLossIncMoney.Text = Resources.PriceIncrement;
            // Edits one virtual order for the linear gradient strategy as a child form of a
            // ticket, turning controls into order fields and back. The constructor binds
            // validators, TimeUpdate and OrderFormUtils to the controls. ImportVirtualOrder fills
            // the controls and creates _strat, and BuildVirtualOrder reads them into a copy of the
            // loaded order. Validating handlers write single fields into _strat.VirtualOrder and
            // rerun strategy validation with an option set chosen by chkFeedback; they do nothing
            // until an import has happened. Changes to level inputs recompute the estimated loss
            // and price-level labels, and OnLoad disables features the server protocol lacks.
            rbtOrderDiff.Text = LinearGradientStrategy.OrderDiffTitle;
            rbtPriceLimit2.Text = LinearGradientStrategy.PriceLimit2Title;
            lblPartialQty.Text = Resources.PerLevelQtyTitle;
            lblPriceLimit.Text = LinearGradientStrategy.PriceLimitTitle;
            lblPriceStartGain.Text = Resources.GainCashQty;
            lblPriceStopLoss.Text = Resources.StopPrice;
            chkBvspFee.Text = Resources.BrokerFeeTitle;
            lblFinIncGain.Text = Resources.FinIncGainTitle;
            lblFinGain.Text = Resources.FinGainTitle;
            chkKeepProclaim.Text = Resources.KeepProclaimTitle;
            chkKeepAveragePrice.Text = Resources.KeepAveragePriceTitle;
            chkKeepFirstPrice.Text = Resources.KeepFirstPriceTitle;
            chkFeedback.Text = Resources.FeedbackTitle;
            lblInterval.Text = Resources.ChangeIntervalTitle;
            lblDifferenceTol2.Text = Resources.Difference;
            // lblMaxLoss stays empty until UpdateMaxLossAndPrices first fills it.
            lblMaxLoss.Text = "";
            UpdateMaxExposureTitle();
        }

        /// <summary>
        /// Update lblMaxLoss and lblPriceLevels.
        /// </summary>
        private void UpdateMaxLossAndPrices()
        {
            // All inputs come straight from the controls; triggerPrice is decimal.MinValue when
            // there is no stop.
            var info = DataManager.GetInfoOrDefault(cmbSymbol.Text);
            var side = OrderSide;
            int numLevels = (int)nudMaxExposure.Value;
            int lastLevel = numLevels;
            decimal perLevelQty = nudPartialQty.Value;
            decimal maxLoss = 0;
            decimal fulfilledQty = 0;
            decimal priceLimit1 = nudPriceLimit.Value;
            decimal priceInc = nudOrderLossIncMoney.Value;
            var priceLevels = new SeparatorStringBuilder(", ");
            var partialQtyInfo = new StringBuilder(Resources.CashQty4, Resources.CashQty4.Length + 8);
            decimal totalValue = 0;
            decimal triggerPrice = StopTriggerPrice;

            // Walks away from the first price: a buy steps down by the increment and a sell steps
            // up. The walk stops at the first level that reaches the stop, and lastLevel records
            // how many levels were kept. For a buy at 10 with increment 0.5, 4 levels and stop
            // 8.9, prices 10, 9.5 and 9 are kept; 8.5 is at or below the stop, so lastLevel is 3.
            for (int i = 0; i < numLevels; ++i)
            {
                decimal entryPrice;
                decimal level;

                if (side == IxnoZa.Structures.OrderSide.Buy)
                {
                    entryPrice = priceLimit1 - i * priceInc;
                    if (triggerPrice != decimal.MinValue && entryPrice <= triggerPrice)
                    {
                        lastLevel = i;
                        break;
                    }
                    level = Utils.CalcVolume(info, entryPrice, perLevelQty);
                    priceLevels.Append(Utils.PrintPrice(info, entryPrice));
                }
                else
                {
                    decimal exitPrice = priceLimit1 + i * priceInc;
                    if (triggerPrice != decimal.MinValue && exitPrice >= triggerPrice)
                    {
                        lastLevel = i;
                        break;
                    }
                    // Sell levels add negative volumes, so maxLoss falls for sells and rises for
                    // buys; totalValue sums absolute volumes for the fee.
                    level = -Utils.CalcVolume(info, exitPrice, perLevelQty);
                    priceLevels.Append(Utils.PrintPrice(info, exitPrice));
                }

                // The text shows the first level's volume and, when the loop reaches it, the last
                // level's, joined by the range resource. A stop before the last level leaves only
                // the first.
                if (i == 0 || i == numLevels - 1)
                {
                    if (i == 0)
                    {
                        partialQtyInfo.Append(" ");
                    }
                    else
                    {
                        partialQtyInfo.Append(" " + Resources.ToRefValuesXToY.ToLower() + " ");
                    }
                    partialQtyInfo.Append(Utils.PrintPrice(info, Math.Abs(level)));
                }

                maxLoss += level;
                totalValue += Math.Abs(level);
            }

            partialQtyInfo.Append(" " + Resources.Total + ": ");
            partialQtyInfo.Append(Utils.PrintPrice(info, totalValue));
            lblPartialQtyInfo.Text = partialQtyInfo.ToString();

            decimal stopLossLevel;
            // With a stop, the filled quantity is the kept levels times the per-level quantity,
            // priced at the stop. For example, lastLevel 3 and 100 per level give 300. That volume
            // is subtracted for a buy and added for a sell, and totalValue grows either way.
            if (triggerPrice != decimal.MinValue)
            {
                fulfilledQty = lastLevel * perLevelQty;
                stopLossLevel = Utils.CalcVolume(info, nudPriceStopLoss.Value, fulfilledQty);
                if (side == IxnoZa.Structures.OrderSide.Buy)
                {
                    maxLoss -= stopLossLevel;
                    totalValue += stopLossLevel;
                }
                else
                {
                    maxLoss += stopLossLevel;
                    totalValue += stopLossLevel;
                }
            }

            // Tooltip text writes out the stop volume formula with the current numbers.
            var SLTooltip = string.Format("{0} * {1} * {2}", nudPriceStopLoss.Value, lastLevel, perLevelQty);
            string intervalStrBuild;
            if (OrderSide == IxnoZa.Structures.OrderSide.Buy)
            {
                intervalStrBuild = string.Format("( SUM( ( {0} - i * {1} ) * {2} ) | i=1 to i={3} )", Utils.PrintPrice(info, priceLimit1),
                    Utils.PrintPrice(info, priceInc), Utils.PrintQuantity(info, perLevelQty), lastLevel);
            } else
            {
                intervalStrBuild = string.Format("( SUM( ( {0} + i * {1} ) * {2} ) | i=1 to i={3} )", Utils.PrintPrice(info, priceLimit1),
                    Utils.PrintPrice(info, priceInc), Utils.PrintQuantity(info, perLevelQty), lastLevel);
            }
            // The buy tooltip reads levels minus stop and the sell tooltip stop minus levels,
            // matching the signs applied to maxLoss.
            var lossTooltip = OrderSide == IxnoZa.Structures.OrderSide.Buy ? intervalStrBuild + " - " + SLTooltip : SLTooltip + " - " + intervalStrBuild;
            if (chkBvspFee.Checked)
            {
                // The fee is a percent of totalValue: 10000 traded with fee 0.01 adds 10000 * 0.01
                // * 0.01 = 1 to maxLoss.
                maxLoss += totalValue * nudBvspFee.Value * (decimal)0.01;
                lossTooltip += string.Format(" - {0} * ( 1+{1}% )", totalValue, nudBvspFee.Value);
            }

            var maxLossText = new StringBuilder(Math.Max(Resources.EstimatedLoss.Length,
                Resources.EstimatedLossWithoutStop.Length) + 6);
            if (triggerPrice != decimal.MinValue)
            {
                maxLossText.Append(Resources.EstimatedLoss);
            }
            else
            {
                maxLossText.Append(Resources.EstimatedLossWithoutStop);
            }
            maxLossText.Append(": ");
            // A sell without a stop shows the unlimited resource instead of a number. A buy
            // without a stop, and any order with a stop, shows the computed amount.
            if (triggerPrice != decimal.MinValue || side == IxnoZa.Structures.OrderSide.Buy)
            {
                maxLossText.Append(Utils.PrintPrice(cmbSymbol.Text, maxLoss, CultureInfo.CurrentCulture));
            }
            else
            {
                maxLossText.Append(Resources.UnlimitedFem);
            }

            // lastLevel below numLevels means the walk broke at the stop, and the message goes
            // into both the label and the tooltip.
            if (lastLevel < numLevels)
            {
                // stop-loss triggered
                var stopLevelMsg = " (" + string.Format(Resources.StoppedAtLevelX0OfX1, lastLevel, numLevels) + ")";
                maxLossText.Append(stopLevelMsg);
                lossTooltip += stopLevelMsg;
            }

            lblMaxLoss.Text = maxLossText.ToString();
            toolTip.SetToolTip(lblMaxLoss, lossTooltip);

            // Prices are shown only when at least one level was kept, so zero levels or a stop at
            // the first price hides the label.
            if (priceLevels.Length > 0)
            {
                priceLevels.Insert(0, Resources.Prices);
                if (lastLevel < numLevels)
                {
                    priceLevels.Append(" (" + Resources.Stop + ")");
                }
                lblPriceLevels.Text = priceLevels.ToString();
                lblPriceLevels.Visible = true;
            }
            else
            {
                lblPriceLevels.Visible = false;
            }
        }

        private void UpdateMaxLoss(object sender, EventArgs e)
        {
            // Shared handler wired to price limit, stop, increment and the fee box.
            UpdateMaxLossAndPrices();
        }

        private void nudPriceLimit_TextChanged(object sender, EventArgs e)
        {
            EnableChkKeepFirstPrice();
        }

        private void nudPriceLimit_Validating(object sender, CancelEventArgs e)
        {
            // Price limit validation also refreshes the keep-first-price box, which depends on the
            // limit.
            ValidatePrices();
            EnableChkKeepFirstPrice();
        }

        private void nudPriceStopLoss_KeyUp(object sender, KeyEventArgs e)
        {
            // Backspace that empties the field sets Value to 0 explicitly and revalidates, so the
            // stop counts as cleared at once, stored by ValidatePrices as NaN.
            if (e.KeyCode == Keys.Back && nudPriceStopLoss.Text == "")
            {
                nudPriceStopLoss.Value = 0;
                ValidatePrices(nudPriceStopLoss, null);
            }
        }

        public override string ValidateFields()
        {
            // Base validation comes first, and its errors are returned without consulting the
            // strategy. Otherwise an order is built through the parent with ExportOptions.None, so
            // times are included, and fully validated. The results appear only through the
            // providers, since null is returned.
            string errors = base.ValidateFields();
            if (!string.IsNullOrEmpty(errors))
            {
                return errors;
            }

            IxnoZa.Structures.VirtualOrder builtVo = ParentFrmOrder.BuildVirtualOrder(ExportOptions.None);
            // Reuses the imported strategy when there is one but replaces its VirtualOrder with
            // the built one, so later Validating handlers edit the built order.
            LinearGradientStrategy strat = _strat ?? new LinearGradientStrategy(builtVo, im);
            strat.VirtualOrder = builtVo;
            ValidateAndApplyErrors(strat);

            return null;
        }

        private void ValidatePrices(object sender, CancelEventArgs e)
        {
            ValidatePrices();
        }

        private void ValidatePrices()
        {
            // Copies the three price fields into the strategy's order, turning 0 into NaN so a
            // zero field counts as unset; a stop of 0, for example, becomes NaN. Does nothing
            // before an import.
            if (_strat == null || _strat.VirtualOrder == null)
                return;
            IxnoZa.Structures.VirtualOrder vo = _strat.VirtualOrder;
            if (nudPriceLimit.Value != 0)
            {
                vo.PriceLimit = (double)nudPriceLimit.Value;
            } else
            {
                vo.PriceLimit = double.NaN;
            }
            if (nudPriceStopLoss.Value != 0)
            {
                vo.PriceStopLoss = (float)nudPriceStopLoss.Value;
            }
            else
            {
                vo.PriceStopLoss = float.NaN;
            }
            if (nudOrderLossIncMoney.Value != 0)
            {
                vo.OrderLossIncMoney = (float)nudOrderLossIncMoney.Value;
            }
            else
            {
                vo.OrderLossIncMoney = float.NaN;
            }
            if (!chkFeedback.Checked)
            {
                ValidateAndApplyErrors(_strat, _pxOrderDiffStopLossOptions);
            }
            else
            {
                ValidateAndApplyErrors(_strat, _pxOrderDiffTol2StopLossOptions);
            }
        }

        private void UpdateMaxExposureTitle()
        {
            decimal maxExposure = nudMaxExposure.Value;
            decimal partialQty = nudPartialQty.Value;
            // The caption is always the level-count title from resources.
            lblMaxExposure.Text = Resources.NumberOfLevelsTitle;
        }

        /// <summary>
        /// Checks if value is under group policy set limits.
        /// </summary>
        /// <param name="control">Control to set error if GPO denies the value.</param>
        /// <param name="value">Value to check.</param>
        /// <param name="mult">A multiplier for values and error message.</param>
        /// <param name="controlName">Control name to use in error message text.</param>
        /// <param name="permPrefix">Permission prefix.</param>
        private bool CheckValidateMaxValuePermission(Control control, decimal value, decimal mult, string controlName, string permPrefix)
        {
            // Permissions named permPrefix plus a number set limits; the largest numeric suffix
            // wins, and non-numeric suffixes are ignored. Suffixes 10 and 50 give a limit of 50,
            // so 60 fails with an error naming the permission ending in 50. With no matching
            // permission, or none numeric, the check passes.
            decimal maxValue = decimal.MinValue;
            string maxPermName = null;

            var perms = im.Get<PermissionSet>();
            var maxPerms = perms.GetPermissionsStartingWith(permPrefix);

            if (maxPerms.Count == 0) // No permissions set
            {
                return true;
            }

            if (maxPerms.Count > 0)
            {
                foreach (var perm in maxPerms)
                {
                    string strValue = perm.Substring(permPrefix.Length);
                    decimal number;
                    if (decimal.TryParse(strValue, out number))
                    {
                        if (number > maxValue)
                        {
                            maxValue = number;
                            maxPermName = perm;
                        }
                    }
                }
            }

            // A value equal to the limit passes. The message scales both the value and the limit
            // by mult.
            if (maxValue != decimal.MinValue && value > maxValue)
            {
                _errorValidator.ValidateError(control, string.Format(Resources.ValueX0OfControlX1MustBeMoreOrEqualThanX2,
                    value * mult, controlName, maxValue * mult) + ". " + 
                    string.Format(Resources.Permission + ": " + maxPermName));
                return false;
            }

            return true;
        }

        private bool CheckValidateMaxValuePermission(Control control, decimal value, string controlName, string permPrefix)
        {
           // Overload without scaling, passing mult 1.
           return CheckValidateMaxValuePermission(control, value, 1, controlName, permPrefix);
        }

        private void OnOrderSideChanged()
        {
            // A side change flips the level direction, so the estimate is recomputed and the
            // prices and difference field revalidated. The control picked here is passed as
            // sender, which ValidatePrices does not read.
            Control control;
            if (ParentFrmOrder != null)
                control = ParentFrmOrder.OrderSideControl;
            else
                control = nudPriceLimit;
            UpdateMaxLossAndPrices();
            ValidatePrices(control, null);
            nudOrderDiffOrPriceLimit2_Validating(null, null);
        }

        private void UpdateOnlineHelp()
        {
            // Needs ParentFrmOrder set. Label texts lose '&', which WinForms uses as the mnemonic
            // marker. Each input gets a title, a help text and a Mandatory or Optional note, and
            // SetRelatedControl links it to its label.
            var onlineHelp = ParentFrmOrder.OnlineHelp;

            onlineHelp.SetHelpText(cmbSymbol, OnlineHelpTexts.Symbol);
            onlineHelp.SetRelatedControl(cmbSymbol, lblSymbol);

            onlineHelp.SetHelpText(cmbClient, OnlineHelpTexts.SingleClientAccount);
            onlineHelp.SetRelatedControl(cmbClient, lblClient);

            onlineHelp.SetHelpText(nudPriceLimit, lblPriceLimit.Text.Replace("&", ""), "Preço a partir do qual as ofertas de entrada serão colocadas no mercado.", "(" + Resources.Mandatory + ")");
            onlineHelp.SetHelpText(nudPriceStopLoss, lblPriceStopLoss.Text.Replace("&", ""), "Preço em pontos que se atingido, zera posições abertas ao preço de mercado e cancela ofertas de abertura de posição que estejam pendentes.", "(" + Resources.Optional + ")");
            onlineHelp.SetRelatedControl(nudPriceLimit, lblPriceLimit);
            onlineHelp.SetRelatedControl(nudPriceStopLoss, lblPriceStopLoss);

            onlineHelp.SetHelpText(nudDifferenceTol2, Resources.Difference, Resources.LinearGradientDifferenceHelpText, "(" + Resources.Optional + ")");
            onlineHelp.SetRelatedControl(nudDifferenceTol2, lblDifferenceTol2);

            onlineHelp.SetHelpText(nudOrderLossIncMoney, lblOrderLossIncMoney.Text.Replace("&", ""), "Valor a ser acrescido para definir o preço de entrada de cada nível.", "(" + Resources.Mandatory + ")");
            onlineHelp.SetHelpText(rbtPriceLimit2, rbtPriceLimit2.Text.Replace("&", ""), "Preço fixo de ganho / saída. O mesmo preço será usado para todos os níveis de preço de entrada.", "(" + Resources.Optional + ")");
            onlineHelp.SetHelpText(rbtOrderDiff, rbtOrderDiff.Text.Replace("&", ""), "Ganho a ser obtido, será usado para calcular o preço de saída para cada oferta colocada em resposta à execução a um nível de entrada.", "(" + Resources.Mandatory + ")");
            onlineHelp.SetHelpText(chkKeepProclaim, chkKeepProclaim.Text.Replace("&", ""), "Se marcado, novas ofertas de entrada serão recolocadas para posições / níveis fechados com ganho.", "(" + Resources.Optional + ")");
            onlineHelp.SetRelatedControl(nudOrderLossIncMoney, lblOrderLossIncMoney);

            onlineHelp.SetHelpText(nudFinIncGain, Resources.FinIncGainTitle.Replace("&", ""), "Configuração de ganho total “móvel”. Valor que será acrescido ao Ganho fin. Mínimo.", "(" + Resources.Optional + ")");
            onlineHelp.SetRelatedControl(nudFinIncGain, lblFinIncGain);

            onlineHelp.SetHelpText(nudFinGain, Resources.FinGainTitle.Replace("&", ""), Resources.FinGainHelp, "(" + Resources.Optional + ")");
            onlineHelp.SetRelatedControl(nudFinGain, lblFinGain);

            onlineHelp.SetHelpText(chkPreservationStop, chkPreservationStop.Text.Replace("&", ""), Resources.PreservationStopHelp , "(" + Resources.Optional + ")");

            onlineHelp.SetHelpText(nudInterval, Resources.ChangeIntervalTitle, Resources.LinearGradientIntervalHelpText,  "(" + Resources.Optional + ")");

            onlineHelp.SetRelatedControl(nudInterval, lblInterval);

            onlineHelp.SetHelpText(nudMaxExposure, lblMaxExposure.Text.Replace("&", ""), "Número de níveis de preço de entrada e consequentemente de saída, salvo quando a opção ‘Preço ganho (retorno)’ for usada, quando teremos todas as ofertas num mesmo preço.", "(" + Resources.Optional + ")");
            onlineHelp.SetHelpText(nudPartialQty, lblPartialQty.Text.Replace("&", ""), "Quantidade alocada em cada nível / preço de entrada.", "(" + Resources.Optional + ")");
            onlineHelp.SetRelatedControl(nudMaxExposure, lblMaxExposure);
            onlineHelp.SetRelatedControl(nudPartialQty, lblPartialQty);

            onlineHelp.SetHelpText(nudPriceStartGain, lblPriceStartGain.Text.Replace("&", ""), "Ganho financeiro em reais desejado na operação. Caso seja atingido, todas as posições em aberto serão fechadas a mercado e ofertas de abertura de novas posições serão canceladas.", "(" + Resources.Optional + ")");

            onlineHelp.SetHelpText(nudBvspFee, chkBvspFee.Text.Replace("&", ""), "Emolumentos / custos operacionais a considerar no cálculo de ganho. Campo deve ser preenchido com a estimativa em percentual do que é custo em uma operação. Valor padrão: 0,01%. Atenção: Se o valor deste campo for preenchido muito alto a operação pode nunca apresentar lucro na interface.", "(" + Resources.Optional + ")");
            onlineHelp.SetHelpText(chkKeepAveragePrice, chkKeepAveragePrice.Text.Replace("&", ""), "Se ativo, Robô alterará as ofertas manuais de retorno de forma a mantê-las à mesma distância média da outra ponta.", "(" + Resources.Optional + ")");

            onlineHelp.SetRelatedControl(nudPriceStartGain, lblPriceStartGain);
            onlineHelp.SetRelatedControl(nudBvspFee, chkBvspFee);

            onlineHelp.SetHelpText(lblAboutStrategy, lblAboutStrategy.Text, Resources.LinearGradientStrategyHelp, null);

            // chkKeepProclaim and chkKeepAveragePrice get a second SetHelpText call here, this
            // time with resource texts.
            onlineHelp.SetHelpText(chkKeepProclaim, Resources.KeepProclaimTitle, Resources.KeepProclaimHelp, "(" + Resources.Optional + ")");
            onlineHelp.SetHelpText(chkKeepAveragePrice, Resources.KeepAveragePriceTitle, Resources.KeepAveragePriceHelp, "(" + Resources.Optional + ")");
        }

        private void UpdatePriceLimit2Minimum()
        {
            ISecurity info = FeedDataMngr.GetSecurityBySymbolOrDefault(cmbSymbol.Text.Trim());

            // In fixed price mode the field holds a price. Symbols allowing negative prices get a
            // very low floor, and others need at least one tick, so a tick of 0.01 makes 0.01 the
            // lowest accepted price.
            if (rbtPriceLimit2.Checked)
            {
                if (info.AllowNegativePx)
                {
                    nudOrderDiffOrPriceLimit2.Minimum = -1000000000000;
                }
                else
                {
                    nudOrderDiffOrPriceLimit2.Minimum = (decimal)info.MinPriceIncrement;
                }
            }
            else if (rbtOrderDiff.Checked)
            {
                // In difference mode the floor is 0. The text is saved before the change, and a
                // field that was blank is blanked again afterwards.
                string oldvalue = nudOrderDiffOrPriceLimit2.Text;
                nudOrderDiffOrPriceLimit2.Minimum = 0;
                if (oldvalue.IsNullOrWhiteSpace())
                {
                    nudOrderDiffOrPriceLimit2.Text = "";
                }
            }
        }

        private void ClearRiceLimit2()
        {
            nudOrderDiffOrPriceLimit2.Text = "";
        }

        private void UpdateKeepAveragePrice()
        {
            // Keep average price needs protocol 86 and order difference mode; it is refreshed on
            // mode changes and in OnLoad.
            chkKeepAveragePrice.Enabled = ProtocolVersion >= 86 && rbtOrderDiff.Checked;
        }

        #endregion


    }
}
