/*
 * A Windows Forms ticket for a multi-leg spread strategy, built on FrmStrategyBase and IOrderForm.
 * The constructor wires shared error and warning validators into a TimeUpdate helper and an
 * OrderFormUtils helper, subscribes to the symbol list's leg events, and arranges the option
 * panels in a two-column GridLayout. It then turns options on or off by permission, configuration
 * and server protocol version. ValidateFields runs the form's own checks, then scans the legs for
 * errors left in errorProvider. It returns a message for the first failing leg and calls the base
 * validation only when no leg failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using System.Text;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Broker;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Interface.Core.UiControls;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm
    {

        const int MIN_HEIGHT = 290;
        const int MAX_HEIGHT = 700;

        IxnoZa.Structures.VirtualOrder _loadedVirtualOrder = null;

        bool _hasLargerLot = false;
        bool _longSymbolIsSell = false;

        BoolLock _selfUpdate = new BoolLock();

        bool _suspendTimeVisible = true;
        bool _revertInfoVisible = true;

        bool _revertDisabled = false;

        readonly string QTY_PROPORTIONS_WARNING = "Qty Proportions";
        readonly string TWO_LEGS_WARNING = "Multileg two legs";
        readonly string BMF_WAITLEG_WARNING = "Bmf WaitLeg";
        readonly string LARGER_LOT_CHECKS_OFF = "Larger Lot Checks Off";
        readonly string COEFFICIENT_INTO_MARKET_WARNING = "Spread Coefficient into Market";

        TimeUpdate _timeUpdate;
        TextBox _txtAutoQtyCalculation;

        SpreadStrategy _strat;

        GridLayout _gridLayout;

        GridLayout.ControlString _cs1, _cs2;
        string _reversionGain;


        /// <summary>
        /// NaN marks "no coefficient yet"; because NaN never compares equal to anything, tests on
        /// it must use double.IsNaN rather than ==.
        /// </summary>
        double _coef = double.NaN;

        List<UcSymbolList.LegControls> _changeToLegs = null;
        /// <summary>
        /// Four-entry side patterns filled at the end of the constructor: CVVC is Buy, Sell, Sell,
        /// Buy and VCCV is its mirror, Sell, Buy, Buy, Sell.
        /// </summary>
        List<OrderSide> _legsOrderSidesCVVC = new List<OrderSide>();
        List<OrderSide> _legsOrderSidesVCCV = new List<OrderSide>();
        /// <summary>
        /// UI signals bound to this form, each with a name and a callback attached in the
        /// constructor: estimated coefficient refresh, form size refresh and tolerance control
        /// refresh.
        /// </summary>
        UiSignal _updateEstCoefSignal;
        UiSignal _updateFormSize;
        UiSignal _updateToleranceControlsSignal;

        IContainer components;
        UcSymbolList ucSymbolList;
        ErrorProvider errorProvider;
        ToolTip formulaToolTip;
        ContextMenuStrip ctxEditLegs;
        ToolStripMenuItem tsiBuyLegs;
        ToolStripMenuItem tsiSellLegs;
        ToolStripMenuItem tsiAllLegs;
        ToolStripMenuItem tsiBookDepthLess1;
        ToolStripMenuItem tsiBookDepth0;
        ToolStripMenuItem tsiBookDepth1;
        ToolStripMenuItem tsiBookDepth2;
        ToolStripMenuItem tsiBookDepth3;
        ToolStripMenuItem tsiBookDepth4;
        ContextMenuStrip ctxChangeTo;
        ToolStripMenuItem tsiChangeBookDepthToLess1;
        ToolStripMenuItem tsiChangeBookDepthTo0;
        ToolStripMenuItem tsiChangeBookDepthTo1;
        ToolStripMenuItem tsiChangeBookDepthTo2;
        ToolStripMenuItem tsiChangeBookDepthTo3;
        ToolStripMenuItem tsiChangeBookDepthTo4;
        ToolStripMenuItem tsiChangeToBuy;
        ToolStripMenuItem tsiChangeToSell;
        ToolStripMenuItem inverterCompraVendaToolStripMenuItem;
        ErrorProvider warningProvider;
        MultilegFormula multilegFormula;
        Label lblFormula;
        Label lblSymbolOptionsTitle;
        ToolTip toolTip;
        Label lblDurationQty;
        Label lblForwardQty;
        FlowLayoutPanel flpSymbolOptions;
        Panel pnlAboutStrategy;
        LinkLabel lblAboutStrategy;
        PictureBox picAboutStrategy;
        Label lblFlyDerivateQty;
        FlowLayoutPanel flpMethod;
        Label lblMethod;
        ComboBox cmbMethod;
        CheckBox chkStopTol;
        CheckBox chkRevertTol;
        FlowLayoutPanel flpCoef;
        Label lblCoef;
        TextBox txtCoef;
        LblSelCoef lblEstCoef;
        LblSelCoef lblEstCoefByLast;
        FlowLayoutPanel flpCoef2;
        Label lblCoef2;
        TextBox txtCoef2;
        FlowLayoutPanel flpRevertTol;
        Label lblRevertTolTitle;
        TextBox txtRevertTol;
        Label lblRevertInfo;
        FlowLayoutPanel flpStopCoefTrigger;
        Label lblStopCoefTrigger;
        TextBox txtStopCoefTrigger;
        FlowLayoutPanel flpStopCoefSend;
        Label lblStopCoefSend;
        TextBox txtStopCoefSend;
        FlowLayoutPanel flpFirstTrade;
        Label lblFirstTradeAsLimPrice;
        TextBox txtFirstTradeAsLimPrice;
        FlowLayoutPanel flpChangeInterval;
        Label lblChangeInterval;
        TextBox txtChangeInterval;
        FlowLayoutPanel flpMaxExposure;
        Label lblMaxExposure;
        TextBox txtMaxExposure;
        FlowLayoutPanel flpMaxReplacement;
        Label lblMaxReplacement;
        TextBox txtMaxReplacement;
        FlowLayoutPanel flpPartialQty;
        Label lblPartialQty;
        NumericUpDown nudPartialQty;
        FlowLayoutPanel flpMinQty;
        Label lblMinQty;
        NumericUpDown nudMinQty;
        FlowLayoutPanel flpCloseInterval;
        Label lblSpreadCloseInterval;
        TextBox txtSpreadCloseInterval;
        FlowLayoutPanel flpUpdateUndSymbols;
        Button btnUpdateUndSymbols;
        FlowLayoutPanel flpStartTime;
        Label lblStartTime;
        DateTimePicker dtpStartTime;
        CheckBox chkUseExecutionStartTime;
        FlowLayoutPanel flpSuspendTime;
        Label lblSuspendTime;
        DateTimePicker dtpSuspendTime;
        FlowLayoutPanel flpEndTime;
        CheckBox chkEndTime;
        DateTimePicker dtpEndTime;
        FlowLayoutPanel flpEndDate;
        CheckBox chkEndDate;
        DateTimePicker dtpEndDate;
        FlowLayoutPanel flpClient;
        Label lblClient;
        CmbClientAccount cmbClient;
        FlowLayoutPanel flpClient2;
        Label lblClient2;
        CmbClientAccount cmbClient2;
        FlowLayoutPanel flpBroker;
        CheckBox chkCalculateBvspBrokerage;
        Panel pnlBvspFee;
        Label lblBvspFee;
        TextBox txtBvspFee;
        TextBox txtBvspBrokerageDeduction;
        Label lblBvspBrokerageDeduction;
        FlowLayoutPanel flpChkBoxes;
        CheckBox chkProclaim;
        CheckBox chkUseLargerLotMargin;
        CheckBox chkParticipateOwnVolume;
        FlowLayoutPanel flpJumpLimPrices;
        CheckBox chkJumpLimPrices;
        Label lblJumpLimPrices;
        CheckBox chkAggressiveProclaim;
        CheckBox chkCompensateCoef;
        CheckBox chkExecOnlyOnPrice;
        CheckBox chkInvert;
        CheckBox chkProclaimExtraOrder;
        CheckBox chkIgnoreTunnel;
        CheckBox chkAddDirects;
        CheckBox chkAddSameBuySellPs;
        CheckBox chkForceCompletion;
        CheckBox chkKeepExtraOrder;
        CheckBox chkOnlyTopOffer;
        CheckBox chkFollowProclaim;
        CheckBox chkNotCancelProclaimOffer;
        FlowLayoutPanel flpButtons;
        Button btnPaste;
        Button btnEditLegs;
        ToolStripSeparator toolStripMenuItem1;
        Panel pnlFormula;
        FlowLayoutPanel flpProclaim;
        Label lblProclaim;
        FlowLayoutPanel flpUseLargerLotMargin;
        Label lblUseLargerLotMargin;
        FlowLayoutPanel flpParticipateOwnVolume;
        Label lblParticipateOwnVolume;
        FlowLayoutPanel flpAggressiveProclaim;
        Label lblAggressiveProclaim;
        FlowLayoutPanel flpCompensateCoef;
        Label lblCompensateCoef;
        FlowLayoutPanel flpExecOnlyOnPrice;
        Label lblExecOnlyOnPrice;
        FlowLayoutPanel flpInvert;
        Label lblInvert;
        FlowLayoutPanel flpProclaimExtraOrder;
        Label lblProclaimExtraOrder;
        FlowLayoutPanel flpIgnoreTunnel;
        Label lblIgnoreTunnel;
        FlowLayoutPanel flpAddDirects;
        Label lblAddDirects;
        FlowLayoutPanel flpAddSameBuySellPs;
        Label lblAddSameBuySellPs;
        FlowLayoutPanel flpForceCompletion;
        Label lblForceCompletion;
        FlowLayoutPanel flpKeepExtraOrder;
        Label lblKeepExtraOrder;
        FlowLayoutPanel flpOnlyTopOffer;
        Label lblOnlyTopOffer;
        FlowLayoutPanel flpFollowProclaim;
        Label lblFollowProclaim;
        Label lblRevertTol;
        FlowLayoutPanel flowLayoutPanel1;
        FlowLayoutPanel flowLayoutPanel2;
        Label lblStopTol;
        FlowLayoutPanel flpMaxTimeSpan;
        Label lblMaxTimeSpan;
        ComboBox cmbMaxTimeSpan;
        FlowLayoutPanel flpSpreadStopInterval;
        Label lblSpreadStopInterval;
        TextBox txtSpreadStopInterval;
        FlowLayoutPanel flpSuspendSpreadClose;
        CheckBox chkSuspendSpreadClose;
        Label lblSuspendSpreadClose;

        /// <summary>
        /// Setup order matters: designer controls first, then validators, then helpers that use
        /// those validators, then event wiring, layout and feature gating, with sizing last.
        /// </summary>
        public FrmSpreadMultiLeg(IRegistry context)
            : base(context)
        {
            

            // Every designer field referenced below is null until this call creates it, so it must
            // stay first.
            InitializeComponent();
            // Validation runs when focus leaves a control, but focus may still move away from a
            // control that failed validation.
            AutoValidate = AutoValidate.EnableAllowFocusChange;
            _updateEstCoefSignal = new UiSignal(this, "FrmSpreadMultiLeg._updateEstDiffSignal");
            _updateEstCoefSignal.Callback += OnStrategyValueUpdated;

            _updateFormSize = new UiSignal(this, "FrmSpreadMultiLeg._updateFormSize");
            _updateFormSize.Callback += UpdateFormSize;

            // Two validators share the same format provider: one reports errors through
            // errorProvider and one reports warnings through warningProvider, so warnings appear
            // separately from blocking errors.
            _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            _errorValidator.FormatProvider = im.Get<IFormatProvider>();
            _warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
            _warningValidator.FormatProvider = im.Get<IFormatProvider>();

            // Every TimeUpdate control, checkbox option, error provider and time source is
            // assigned before Update runs at the end of this block.
            _timeUpdate = new TimeUpdate(im);
            _timeUpdate.Validator = _errorValidator;
            _timeUpdate.SetChkStartTime(chkUseExecutionStartTime, false, true);
            _timeUpdate.CmbMaxTimeSpan = cmbMaxTimeSpan;
            _timeUpdate.DtpEndTime = dtpEndTime;
            _timeUpdate.SetChkUntilEndOfDay(chkEndTime, true, true);
            _timeUpdate.DtpEndDate = dtpEndDate;
            _timeUpdate.SetChkEndDate(chkEndDate, true);
            _timeUpdate.DtpStartTime = dtpStartTime;
            _timeUpdate.SetLblStartTime(lblStartTime, false);
            _timeUpdate.DtpSuspendTime = dtpSuspendTime;
            _timeUpdate.ErrorProvider = errorProvider;
            _timeUpdate.TimeSource = im.Get<ITimeSource>();
            _timeUpdate.Update();

            // The helper receives the same errorProvider, validator and TimeUpdate, so errors it
            // sets are the ones ValidateFields later reads back from errorProvider.
            _utils = new OrderFormUtils();
            _utils.Init(context, errorProvider, _errorValidator, _timeUpdate);
            _utils.WarningProvider = warningProvider;
            _utils.WarningValidator = _warningValidator;
            OrderUtils = _utils; 
            // Indexes 0 and 1 bind the two client account combos to the first and second account
            // slots.
            _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient, 0);
            _utils.ConfigureClientAccountsCtrl(cmbClient2, lblClient2, 1);

            // The flags are OR-ed together, so both the positive and the not-null rules apply to
            // the replacement limit and the partial quantity.
            _utils.ConfigureQtyCtrl(txtMaxReplacement, OrderFormUtils.ValidationOptions.Positive | OrderFormUtils.ValidationOptions.NotNull);

            _utils.ConfigureQtyCtrl(nudPartialQty, OrderFormUtils.ValidationOptions.Positive | OrderFormUtils.ValidationOptions.NotNull);

            // Coefficients, tolerances, stop levels and intervals are all parsed and validated as
            // price values.
            _utils.ConfigurePriceCtrl(txtCoef);
            _utils.ConfigurePriceCtrl(txtCoef2);
            _utils.ConfigurePriceCtrl(txtRevertTol);
            _utils.ConfigurePriceCtrl(txtStopCoefSend);
            _utils.ConfigurePriceCtrl(txtStopCoefTrigger);
            _utils.ConfigurePriceCtrl(txtChangeInterval);
            _utils.ConfigurePriceCtrl(txtSpreadStopInterval);

            _utils.ConfigurePercentageCtrl(txtBvspFee, true);
            _utils.ConfigurePercentageCtrl(txtBvspBrokerageDeduction, true);

            // Registers every control that takes part in validation, including the symbol list,
            // the formula control and the end date checkbox.
            _utils.AddValidatedControls(txtCoef, txtCoef2, txtRevertTol, txtMaxReplacement, txtMaxExposure, cmbClient, cmbClient2, ucSymbolList, txtBvspFee, txtBvspBrokerageDeduction, multilegFormula, nudPartialQty, txtStopCoefTrigger, txtStopCoefSend, txtSpreadStopInterval, cmbMaxTimeSpan, dtpEndDate, btnUpdateUndSymbols, txtFirstTradeAsLimPrice, cmbMethod, txtSpreadCloseInterval, chkEndDate);

            // The default icon alignment is cleared before the default validating settings are
            // applied, so the settings are applied with no default alignment.
            _utils.DefaultIconAlignment = null;
            _utils.ApplyDefaultValidatingSettings();

            var server = im.Get<IServer>();

            // Leg-level changes in the symbol list (quantity, symbol, side, book depth, work days,
            // leg count, participation and price) are routed to this form's handlers. Quantity and
            // side validation share OnSideAndQtyValidate.
            ucSymbolList.QtyMultControlTextChanged += OnQtyMultControlTextChanged;
            ucSymbolList.QtyControlTextChanged += OnQtyControlTextChanged;
            ucSymbolList.QtyValidate += OnSideAndQtyValidate;
            ucSymbolList.QtyControlValueChanged += OnQtyControlValueChanged;
            ucSymbolList.SymbolControlTextChanged += OnSymbolControlTextChanged;
            ucSymbolList.SymbolControlLeave += OnSymbolControlLeave;
            ucSymbolList.SymbolControlIndexChanged += OnSymbolControlIndexChanged;
            ucSymbolList.SymbolControlValidating += OnSymbolControlValidating;
            ucSymbolList.SideChanged += OnSideChanged;
            ucSymbolList.SideValidate += OnSideAndQtyValidate;
            ucSymbolList.BookDepthIndexChanged += OnBookDepthChanged;
            ucSymbolList.WorkDaysChanged += OnWorkDaysChanged;
            ucSymbolList.NumLegsChanged += OnNumLegsChanged;
            ucSymbolList.MaxParticipationChanged += MaxParticipationValueChanged;
            ucSymbolList.MinParticipationChanged += MinParticipationValueChanged;
            // Book depth, auto-scroll on new lines and automatic symbol filling are turned off for
            // this ticket.
            ucSymbolList.BookDepthEnabled = false;
            ucSymbolList.ScrollDownOnNewLine = false;
            ucSymbolList.FillSymbols = false;
            ucSymbolList.PriceValueChanged += OnPriceValueChanged;


            // The text box is created in code rather than by the designer, and its TextChanged
            // event goes to txtAutoQtyCalculation_TextChanged.
            _txtAutoQtyCalculation = new TextBox();
            _txtAutoQtyCalculation.TextChanged += txtAutoQtyCalculation_TextChanged;
            LabelLink durationLink = new LabelLink(lblDurationQty);
            LabelLink forwardLink = new LabelLink(lblForwardQty);
            LabelLink flyLink = new LabelLink(lblFlyDerivateQty);

            // DateTime.Today is midnight of the current day, so the suspend picker starts with a
            // zero time part.
            dtpSuspendTime.Value = DateTime.Today;

            // Lays out this form's panels from offset 5, with a row-size error margin of 30.
            // OnGridLayoutAreaUpdated is notified when the area changes.
            _gridLayout = new GridLayout(this);
            _gridLayout.Start = 5;
            _gridLayout.ParentControl = this;
            _gridLayout.AreaUpdated += OnGridLayoutAreaUpdated;
            _gridLayout.RowSizeErrorMargin = 30;


            // Panels are listed top to bottom. Column 1 holds strategy parameters, and column 2
            // holds times, clients, brokerage, checkboxes, buttons and the about panel.
            var col1 = _gridLayout.CreateString(GridLayout.Direction.Vertical, flpMethod, flpCoef, flpCoef2, flpRevertTol, flpStopCoefTrigger, flpStopCoefSend, flpSpreadStopInterval, flpFirstTrade, flpChangeInterval, flpMaxExposure, flpPartialQty, flpMinQty, flpCloseInterval, flpMaxReplacement, flpUpdateUndSymbols);
            var col2 = _gridLayout.CreateString(GridLayout.Direction.Vertical, flpStartTime, flpSuspendTime, flpEndTime, flpEndDate, flpMaxTimeSpan, flpClient, flpClient2, flpBroker, flpChkBoxes, flpButtons, pnlAboutStrategy);

            col1.Name = "Column [1]";
            col2.Name = "Column [2]";


            // A horizontal string of the two vertical strings places the columns side by side.
            _gridLayout.CreateString(GridLayout.Direction.Horizontal, col1, col2);

            // The column strings are kept in fields so later code can reach them after the
            // constructor.
            _cs1 = col1;
            _cs2 = col2;

            // The checkbox panel and the about panel are marked as long controls in the layout.
            _gridLayout.SetLongControl(flpChkBoxes);
            _gridLayout.SetLongControl(pnlAboutStrategy);

            UpdateSpreadCloseInterval();
            // Caps legs at 150 whatever the configuration says: a configured 200 gives 150, while
            // a configured 8 stays 8.
            ucSymbolList.MaxLegs = Math.Min(150, Config.Application.MaxMultilegLegs);

            var strategyValueReq = im.Get<IStrategyValueRequest>();
            // Whenever strategy values are refreshed, UpdateEstCoef is called to refresh the
            // estimated coefficient.
            strategyValueReq.AllStrategyValuesUpdated += UpdateEstCoef;

            var s = "";
            SetEstCoefError(s);

            var permissionSet = im.Get<PermissionSet>();
            // Without the proclaim permission, the whole proclaim panel is hidden rather than
            // disabled.
            if (!permissionSet.Has("Robot.Order.Proclaim.Enabled"))
                flpProclaim.Visible = false;

            // Brokerage calculation needs both robot protocol version 31 or higher and the
            // application setting.
            chkCalculateBvspBrokerage.Enabled = ClientManager.RobotClient.ProtocolVersion >= 31 && Config.Application.EnableBrokerageAndFeesCalculation;

            var pv = ProtocolVersion;

            // Options are gated on the protocol version. With version 80, for example, top offer
            // (77), extra order (51), keep extra order (78) and execute on price (55) are enabled,
            // the do-not-cancel offer (83) is disabled, and the tunnel panel (94) is hidden
            // instead of disabled.
            chkOnlyTopOffer.Enabled = pv >= 77;
            chkProclaimExtraOrder.Enabled = pv >= 51;

            chkKeepExtraOrder.Enabled = pv >= 78;
            chkExecOnlyOnPrice.Enabled = pv >= 55;
            chkNotCancelProclaimOffer.Enabled = pv >= 83;
            flpIgnoreTunnel.Visible = pv >= 94;

            // The handlers are called directly with null sender and args so that dependent
            // controls match the initial checkbox states; these handlers must therefore tolerate
            // null arguments.
            chkCalculateBrokerage_CheckedChanged(null, null);
            chkProclaim_CheckedChanged(null, null);

            // Editing legs in bulk is allowed only when fast multileg change is enabled in the
            // configuration.
            btnEditLegs.Enabled = Config.Application.EnableMultilegFastChange;

            // The formula control shares the form's error validator, and its four column titles
            // are set by index 0 to 3.
            multilegFormula.Context = im;
            multilegFormula.Validator = _errorValidator;
            multilegFormula.SetTitle(0, Resources.Formula);
            multilegFormula.SetTitle(1, Resources.Symbol);
            multilegFormula.SetTitle(2, Resources.Lot);
            multilegFormula.SetTitle(3, Resources.ProclaimTitle);
            multilegFormula.CmbMultiplierChanged += OnCmbMultiplierChanged;

            // Created after the other signals; its callback is UpdateToleranceControls.
            _updateToleranceControlsSignal = new UiSignal(this, "updateToleranceControlsSignal");
            _updateToleranceControlsSignal.Callback += UpdateToleranceControls;

            // Columns and base initialisation run before the symbol list is sized, so its size
            // reflects the final column setup.
            UpdateColumns();
            AfterConstructorInit();

            ucSymbolList.UpdateSize();

            // Fills both side patterns in one pass. At i = 0 and i = 3 CVVC gets Buy and VCCV gets
            // Sell; at i = 1 and i = 2 the sides swap.
            for (int i = 0; i < 4; ++i)
            {
                if (i == 0 || i == 3)
                {

                    _legsOrderSidesCVVC.Add(OrderSide.Buy);
                    _legsOrderSidesVCCV.Add(OrderSide.Sell);
                }
                else
                {
                    _legsOrderSidesCVVC.Add(OrderSide.Sell);
                    _legsOrderSidesVCCV.Add(OrderSide.Buy);
                }
            }
        }

        /// <summary>
        /// Reports the symbol list's effective leg count, which can differ from NumLegs, the count
        /// ValidateFields loops over.
        /// </summary>
        public override int NumValidLegs
        {
            get { return ucSymbolList.NumEffectiveLegs; }
        }


        /// <summary>
        /// Returns a message for the first failing leg, or whatever the base class returns when no
        /// leg fails.
        /// </summary>
        public override string ValidateFields()
        {
            // The form-specific checks run first so that any marks they place on controls are
            // present before the per-leg scan below.
            ValidateNumLegs();
            ValidateQtyProportions();
            ValidateBmfWaitLeg();
            ValidateUnderlyingLegs();

            CancelEventArgs cea = new CancelEventArgs();
            // Runs the coefficient validation handler directly with a fresh CancelEventArgs. Its
            // Cancel flag is not read, so the only effect is what the handler records on the
            // providers.
            txtCoef_Validating(txtCoef, cea);

            // Refreshes leg control validation so the errorProvider entries read in the loop are
            // current.
            ucSymbolList.ValidateControls();

            StringBuilder sb = new StringBuilder();
            // A work-days message, when present, becomes the first sentence of the collected text.
            string s = ValidateWorkDays();
            if (s != null)
            {
                sb.Append(s);
                sb.Append(". ");
            }

            bool allValid = true;

            for (int i = 0; i < ucSymbolList.NumLegs; ++i)
            {

                UcSymbolList.LegControls lc = ucSymbolList.Legs[i];
                // A leg counts as failing only when an enabled control carries an error. Once a
                // leg fails, all four of its controls' errors are written out, including errors on
                // disabled controls.
                if ((lc.cmbSymbol.Enabled && !string.IsNullOrEmpty(errorProvider.GetError(lc.cmbSymbol))) ||
                    (lc.rbtBuy.Enabled && !string.IsNullOrEmpty(errorProvider.GetError(lc.rbtBuy))) ||
                    (lc.nudQty.Enabled && !string.IsNullOrEmpty(errorProvider.GetError(lc.nudQty))) ||
                    (lc.nudPrice.Enabled && !string.IsNullOrEmpty(errorProvider.GetError(lc.nudPrice))))
                {
                    // Leg numbers are one-based: the third leg with a symbol error yields the
                    // line-table title, " #3: ", then the symbol title and error text.
                    sb.AppendFormat(Resources.Line_Table + " #{0}: ", (i + 1));
                    if (!string.IsNullOrEmpty(errorProvider.GetError(lc.cmbSymbol)))
                        sb.AppendFormat("{0}: {1}. ", Resources.Symbol, errorProvider.GetError(lc.cmbSymbol));
                    if (!string.IsNullOrEmpty(errorProvider.GetError(lc.rbtBuy)))
                        sb.AppendFormat("{0} ({1}/{2}): {3}. ", Resources.Side, Resources.Buy1, Resources.Sell1, errorProvider.GetError(lc.rbtBuy));
                    if (!string.IsNullOrEmpty(errorProvider.GetError(lc.nudQty)))
                        sb.AppendFormat("{0}: {1}. ", Resources.Quantity, errorProvider.GetError(lc.nudQty));
                    if (!string.IsNullOrEmpty(errorProvider.GetError(lc.nudPrice)))
                        sb.AppendFormat("{0}: {1}. ", Utils.FromControlText(Resources.Price), errorProvider.GetError(lc.nudPrice));
                    allValid = false;
                    // Stops at the first failing leg, so later legs' errors are not included in
                    // the message.
                    break;
                }
            }

            // Logged whenever any text was collected, including when the only text is the
            // work-days message.
            if (sb.Length != 0)
                Log.Error("There are errors in Multileg ticket: {0}", sb);

            // Only a failing leg returns the collected text. If only the work-days message was
            // collected, it is logged, not returned, and the base validation decides the result.
            if (!allValid)
                return sb.ToString();
            return base.ValidateFields();
        }

        /// <summary>
        /// Explicit interface implementation with an empty body, so this form does nothing when the
        /// ticket is closed.
        /// </summary>
        void IOrderForm.TicketClosed()
        {
        }
    }
}
