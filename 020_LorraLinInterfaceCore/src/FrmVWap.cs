/*
 * Builds and wires up an order-entry form for a strategy whose inputs include volume
 * participation, price limits, timing and client accounts. The constructor runs in a fixed order:
 * it creates the error and warning validators, builds a TimeUpdate helper for the time controls,
 * and hands both to an OrderFormUtils instance, which also receives a reference back from the
 * helper. It then registers and configures each input control, builds the grid layout, hides
 * permission-gated options, subscribes to strategy value updates and sets a custom tab order.
 * NewVirtualOrder resets the form's state when the form is reused for a new order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.UiControls;
using static LorraLin.Logging.Utils;
using LorraLin.Common;
using LorraLin.InterfaceServer.Core;
using LorraLin.ClientServer;

namespace LorraLin.Interface.Core {
  internal partial class FrmVWap : FrmStrategyBase, IOrderForm {

    /// <summary>
    /// Key text for the price limit type parameter; internal, so other types in the assembly can
    /// use the same key instead of repeating the literal.
    /// </summary>
    internal const string PriceLimitTypeParam = "PriceLimitType";

    // AdvancedParam Consts
    private const string MIN_VOLUME_PART = "MIN_VOLUME_PART";
    private const string MIN_VOL_PARTIC_OR_PROCLAIM = "MIN_VOL_PARTIC_OR_PROCLAIM";
    private const string MIN_MAX_VOLUME_PART_DIF = "MIN_MAX_VOLUME_PART_DIF";
    private const string PX_LIMIT_WITH_ACTIVE_SENT_ORDER = "PX_LIMIT_WITH_ACTIVE_SENT_ORDER";
    private const string EXECUTE_QTY_ORDER_INSTEAD_QTY_FRAC = "EXECUTE_QTY_ORDER_INSTEAD_QTY_FRAC";
    private const string EXECUTE_QTY_ZERO = "EXECUTE_QTY_ZERO";
    private const string MAX_SHOW_WITH_AGGRESSIVE_PROCLAIM = "MAX_SHOW_WITH_AGGRESSIVE_PROCLAIM";
    /// <summary>
    /// These three keys are mixed case, unlike the upper-case ones above. Changing a string value
    /// changes the key itself, while renaming the constant does not.
    /// </summary>
    private const string START_SNIPER_PX = "StartSniperPx";
    private const string START_SNIPER_QTY = "StartSniperQty";
    private const string SNIPER_WITH_BESTOFFER_PX = "SniperWithBestOfferPx";

    private List<string> _symbols = new List<string>();
    /// <summary>
    /// The same BoolLock instance is handed to _timeUpdate in the constructor, so the form and the
    /// time helper share one self-update flag.
    /// </summary>
    private LorraLin.Common.Utils.BoolLock _selfUpdate = new LorraLin.Common.Utils.BoolLock();
    private bool _maxMinVolParticEnabled = true;
    /// <summary>
    /// Both start at Double.MinValue rather than zero, so comparing them against any real amount or
    /// price finds them below it until they are assigned.
    /// </summary>
    private double _financialEstim = Double.MinValue;
    private double _priceLimit = Double.MinValue;
    private BlinkingForeColor _cashQtyBlinkingForeColor;
    /// <summary>
    /// Created in the constructor and given the start, end, date and max-time-span controls;
    /// OrderFormUtils also keeps a reference to it.
    /// </summary>
    private TimeUpdate _timeUpdate;
    private IxnoZa.Structures.VirtualOrder _loadedVirtualOrder;
    private bool _fractionByUser = false;
    /// <summary>
    /// Defaults to ByPrice, which matches the constructor adding the ByPrice item first to
    /// cmbPriceLimitType and selecting index 0.
    /// </summary>
    private PriceLimitTypeEnum _priceLimitType = PriceLimitTypeEnum.ByPrice;

    // GridLayout
    private GridLayout _gridLayout;
    /// <summary>
    /// The five vertical column strings built in InitGridLayout, left to right: "Symbol Column",
    /// "Quantity Column", "Column [3]", "Column [4]" and "Column [5]".
    /// </summary>
    private GridLayout.ControlString _cs0, _cs1, _cs2, _cs3, _cs4;

    /// <summary>
    /// Designer container for components such as the timer, tooltip and error providers.
    /// </summary>
    private IContainer components;
    private TextBox txtOrderQty;
    private Label lblOrderQty;
    private TextBox txtMaxVolumePartic;
    private Label lblMaxVolumePartic;
    private CheckBox chkForceCompletion;
    private DateTimePicker dtpEndTime;
    private DateTimePicker dtpStartTime;
    private Label lblEndTime;
    private Label lblPriceLimit;
    private Label lblSymbol;
    private ErrorProvider errorProvider;
    private System.Windows.Forms.Timer tmTimeUpdate;
    private TextBox txtRate;
    private Label lblRate;
    private TextBox txtMinVolumePartic;
    private Label lblMinVolumePartic;
    private CheckBox chkProclaim;
    private ToolTip toolTip;
    private CheckBox chkAddDirect;
    private ComboBox cmbPriceLimitType;
    private ComboBox cmbSymbolType;
    private CheckBox chkAutoWorkDays;
    private NumericUpDown nudWorkDays;
    private Label lblWorkDays;
    private Button btnCalendar;
    private TextBox txtMaxReplacement;
    private Label lblMaxReplacement;
    private Label lblJumpQty;
    private Label lblChangeInterval;
    private TextBox txtChangeInterval;
    private Label lblPartialQty;
    private Label lblFinancialLim;
    private TextBox txtFinancialLim;
    private Label lblFinancialLimEstim;
    private Label lblOrderQtyEstim;
    private CheckBox chkMaxShow;
    private Label lblMaxShow;
    private Label lblRateSource;
    private ErrorProvider warningProvider;
    private PictureBox picAboutStrategy;
    private Nud nudPartialQty;
    private Nud nudJumpQty;
    private Label lblPriceStartSniper;
    private Panel pnlCondParams;
    private Label lblConditionalParameters;
    private UcPriceRange ucPriceRange;
    private FlowLayoutPanel flpCheckBoxes;
    private CheckBox chkJumpLimPrices;
    private Label lblJumpLimPrices;
    private ComboBox cmbClient2;
    private Label lblClient2;
    private Label lblIntervalInfo;
    private Label lblPxAlert;
    private FlowLayoutPanel flpAboutStrategy;
    private FlowLayoutPanel flpJumpLimPrices;
    private CheckBox chkMaintainPrice;
    private CheckBox chkProclaimOnlyBestOffer;
    private FlowLayoutPanel flpWorkDays;
    private Label lblVwapInterval;
    private NumericUpDown nudVwapInterval;
    private FlowLayoutPanel flpAddSameBuySellPs;
    private CheckBox chkAddSameBuySellPs;
    private Label lblAddSameBuySellPs;
    private Label lblJumpLimQtyTrades;
    private TextBox txtJumpLimQtyTrades;
    private Label lblLastPriceMaxPercentVar;
    private TextBox txtLastPriceMaxPercentVar;
    private Label lblAskBidMaxPercentVar;
    private TextBox txtAskBidMaxPercentVar;
    private CheckBox chkParticipateOwnVolume;
    private Label lblDifferenceTolBestOffer;
    private Nud nudDifferenceTolBestOffer;
    private Label lblLastPriceMaxIncVar;
    private TextBox txtLastPriceMaxIncVar;
    private FlowLayoutPanel flpLastPriceMaxPercentVar;
    private FlowLayoutPanel flpLastPriceMaxIncVar;
    private FlowLayoutPanel flpAskBidMaxPercentVar;
    private Button btnLastPriceMaxPercentVar;
    private Button btnLastPriceMaxIncVar;
    private Button btnAskBidMaxPercentVar;
    private ContextMenuStrip ctxPriceVar;
    private ToolStripMenuItem tsiLastPriceMaxPercentVar;
    private ToolStripMenuItem tsiLastPriceMaxIncVar;
    private ToolStripMenuItem tsiAskBidMaxPercentVar;
    private TextBox txtStartSniperQty;
    private Label lblStartSniperQty;
    private Label lblPartialQty2;
    private Nud nudPartialQty2;
    private FlowLayoutPanel flpOrderQtyOptions;
    private CheckBox chkUseFraction;
    private CheckBox chkUseEndOfDay;
    private Label lblPartQtdStartBOffer;
    private TextBox txtPartQtdStartBOffer;
    private TableLayoutPanel tlpPriceLimit;
    private TextBox txtFirstTradeAsLimPrice;
    private FlowLayoutPanel flpFirstTradeAsLimPrice;
    private Label lblFirstTradeAsLimPrice;
    private Button btnFirstTradeAsLimPrice;
    private Button btnPriceLimit;
    private ToolStripMenuItem tsiFirstTradeAsLimPrice;
    private Label lblClient;
    private CheckBox chkResetQtdStartSniper;
    private TextBox txtHedgeRatio;
    private Label lblHedgeRatio;
    private Label lblHedgeSymbol;
    private UcCmbSymbol cmbHedgeSymbol;
    private Label lblOnlyGoodFor;
    private ComboBox cmbOnlyGoodFor;
    private CheckBox chkAggressiveProclaim;
    private CheckBox chkStartTime;
    private CheckBox chkResetVolume;
    private CheckBox chkPriceLimit;
    private LinkLabel lblAboutStrategy;
    private ComboBox cmbMaxTimeSpan;
    private Label lblMaxTimeSpan;
    private CmbClientAccount cmbClient;
    private TextBox txtPriceStartSniper;
    private TextBox txtMaxShow;
    private TextBox txtPriceLimit;
    private Label lblPriceLimit2Iceberg;
    private TextBox txtPriceLimit2Iceberg;
    private TextBox txtDifferenceTolIceberg;
    private Label lblDifferenceTolIceberg;
    private CheckBox chkMiniSymbol;
    private Button btnMiniSymbol;
    private ContextMenuStrip ctxMiniSymbol;
    private Label lblMiniSymbol;
    private Label lblOperate;
    private Panel pnlMiniSymbol;
    private Label lblHedgeEstim;
    private Panel panel1;
    private Button btnSwap;
    private FlowLayoutPanel flpSymbol;
    private FlowLayoutPanel flpOrderQty;
    private FlowLayoutPanel flpPxLim;
    private FlowLayoutPanel flpFirsTrAsLimPrice;
    private FlowLayoutPanel flpLastPrMaxPercVar;
    private FlowLayoutPanel flpDiffTolBestOffer;
    private FlowLayoutPanel flpLastPrMaxIncVar;
    private FlowLayoutPanel flpClient2;
    private FlowLayoutPanel flpClient;
    private FlowLayoutPanel flpAskBidMaxPercVar;
    private FlowLayoutPanel flpPartialQty2;
    private FlowLayoutPanel flpPartialQty;
    private FlowLayoutPanel flpFinancialLim;
    private FlowLayoutPanel flpOnlyGoodFor;
    private FlowLayoutPanel flpHedgeRatio;
    private FlowLayoutPanel flpHedgeSymbol;
    private FlowLayoutPanel flpVwapInterval;
    private FlowLayoutPanel flpMaxShow;
    private FlowLayoutPanel flpPartQtdStartBOffer;
    private FlowLayoutPanel flpStartSniperQty;
    private FlowLayoutPanel flpPriceStartSniper;
    private FlowLayoutPanel flpDifferenceTolIceberg;
    private FlowLayoutPanel flpPriceLimit2Iceberg;
    private FlowLayoutPanel flpJumpLimQtyTrades;
    private FlowLayoutPanel flpMinVolumePartic;
    private FlowLayoutPanel flpMaxVolumePartic;
    private FlowLayoutPanel flpMaxReplacement;
    private FlowLayoutPanel flpChangeInterval;
    private FlowLayoutPanel flpJumpQty;
    private FlowLayoutPanel flpStartTime;
    private FlowLayoutPanel flpRate;
    private FlowLayoutPanel flpEndDate;
    private FlowLayoutPanel flpEndTime;
    private FlowLayoutPanel flpMaxTimeSpan;
    private FlowLayoutPanel flpAvgPriceLimit;
    private Label lblAvgPriceLimit;
    private TextBox txtAvgPriceLimit;
    private FlowLayoutPanel flpIgnoreTunnel;
    private CheckBox chkIgnoreTunnel;
    private Label lblIgnoreTunnel;
    private FlowLayoutPanel flpQuoteDuration;
    private Label lblQuoteDuration;
    private TextBox txtQuoteDuration;
    private FlowLayoutPanel flpQuoteID;
    private Label lblQuoteID;
    private TextBox txtQuoteID;
    private CheckBox chkShowSide;
    private CheckBox chkShowQty;
    private CheckBox chkShowPrice;
    private CmbSymbolWithType cmbSymbol;
    private CheckBox chkEndDate;
    private DateTimePicker dtpEndDate;
    private FlowLayoutPanel flpCheckBoxColumn1;
    private FlowLayoutPanel flpCheckBoxColumn2;

    /// <summary>
    /// The context is a service registry; the constructor reads IServer, IFormatProvider,
    /// ITimeSource, PermissionSet and IStrategyValueRequest from it.
    /// </summary>
    public FrmVWap(LorraLin.Common.Utils.IRegistry context) : base(context) {
      InitializeComponent();

      // In the designer only InitializeComponent runs, so no services are requested and no
      // validators, helpers or layout are built.
      if (DesignMode) {
        return;
      }
      // With EnableAllowFocusChange, validation runs when a control loses focus, but invalid input
      // does not keep the user from moving to another control.
      AutoValidate = AutoValidate.EnableAllowFocusChange;

      var server = context.Get<IServer>();
      // This provider is shared by both validators and the thousands-separator input-mask handler,
      // so parsing and formatting use the same number format throughout the form.
      var numberFormat = context.Get<System.IFormatProvider>();
      // There are two validators, one per provider: blocking errors go to errorProvider and
      // advisory warnings go to warningProvider, each through its own
      // ErrorProviderValidatorResult.
      _errorValidator = new Validator((IValidatorResult)new ErrorProviderValidatorResult(errorProvider));
      _errorValidator.FormatProvider = numberFormat;

      _warningValidator = new Validator((IValidatorResult)new ErrorProviderValidatorResult(warningProvider));
      _warningValidator.FormatProvider = numberFormat;

      _timeUpdate = new TimeUpdate(context);
      _timeUpdate.Validator = _errorValidator;
      // The time controls and checkboxes are all assigned before Update is called, so the helper's
      // first refresh sees the complete set of controls.
      _timeUpdate.SetChkStartTime(chkStartTime, true, false);

      _timeUpdate.CmbMaxTimeSpan = cmbMaxTimeSpan;
      _timeUpdate.LblEndTime = lblEndTime;
      _timeUpdate.DtpEndTime = dtpEndTime;
      _timeUpdate.LblEndTime = lblEndTime;
      _timeUpdate.DtpEndDate = dtpEndDate;
      _timeUpdate.DtpStartTime = dtpStartTime;

      // Shares the form's self-update flag, so changes the helper makes to controls can be marked
      // the same way as changes the form makes.
      _timeUpdate.SelfUpdate = _selfUpdate;
      _timeUpdate.ErrorProvider = errorProvider;
      _timeUpdate.SetChkEndDate(chkEndDate, true);
      _timeUpdate.SetChkUntilEndOfDay(chkUseEndOfDay, true, false);
      _timeUpdate.TimeSource = context.Get<ITimeSource>();
      _timeUpdate.Update();

      // Init takes the already configured _timeUpdate, and _timeUpdate then receives _utils back.
      // Both objects therefore reference each other, and both must exist before either is used for
      // validation.
      _utils = new OrderFormUtils();
      _utils.Init(context, errorProvider, _errorValidator, _timeUpdate);

      _utils.ToolTip = toolTip;
      _utils.WarningValidator = _warningValidator;
      _utils.WarningProvider = warningProvider;
      
      _timeUpdate.OrderFormUtils = _utils;
      this.OrderUtils = _utils;

      // Adding Validation  ---
      _utils.AddValidatedControls(
          txtOrderQty,
          txtFinancialLim,
          dtpStartTime,
          dtpEndTime,
          cmbMaxTimeSpan,
          txtPriceLimit,
          txtPriceStartSniper,
          txtMaxVolumePartic,
          txtMinVolumePartic,
          cmbSymbol,
          txtLastPriceMaxPercentVar,
          txtLastPriceMaxIncVar,
          txtAskBidMaxPercentVar,
          cmbClient,
          cmbClient2,
          chkUseFraction,
          txtRate,
          cmbPriceLimitType,
          txtMaxReplacement,
          cmbSymbolType,
          txtMaxShow,
          nudJumpQty,
          nudPartialQty,
          nudPartialQty2,
          txtChangeInterval,
          nudVwapInterval,
          nudWorkDays,
          txtStartSniperQty,
          txtPartQtdStartBOffer,
          cmbHedgeSymbol,
          txtHedgeRatio,
          dtpEndDate,
          txtDifferenceTolIceberg,
          txtPriceLimit2Iceberg,
          txtAvgPriceLimit,
          txtJumpLimQtyTrades,
          txtFirstTradeAsLimPrice
      );

      // The layout is built and the default validation settings are applied only after the full
      // list of controls has been registered with _utils.
      InitGridLayout();
      _utils.ApplyDefaultValidatingSettings();

      AddCustomTabPair(cmbSymbol, txtOrderQty);

      // The main symbol combo is cast to CmbSymbol2 for this call and configured with true, while
      // the hedge symbol combo is configured with false. Most quantity and price controls below
      // take cmbSymbol as their reference symbol.
      _utils.ConfigureSymbolCtrl((CmbSymbol2)cmbSymbol, true);
      _utils.ConfigureSymbolCtrl(cmbHedgeSymbol, false);
      // The order quantity must be non-empty, a lot-size multiple, within the upper limit and
      // above zero. The two partial quantities drop the zero and upper-limit checks and are
      // instead bounded by the order quantity.
      _utils.ConfigureProportionalQtyCtrl(txtOrderQty, cmbSymbol, OrderFormUtils.ValidationOptions.NotEmpty | OrderFormUtils.ValidationOptions.LotSize | OrderFormUtils.ValidationOptions.UpperLimit | OrderFormUtils.ValidationOptions.HigherThanZero);
      _utils.ConfigureProportionalQtyCtrl(nudPartialQty, cmbSymbol, OrderFormUtils.ValidationOptions.NotEmpty | OrderFormUtils.ValidationOptions.LotSize | OrderFormUtils.ValidationOptions.LowerThanOrderQty);
      _utils.ConfigureProportionalQtyCtrl(nudPartialQty2, cmbSymbol, OrderFormUtils.ValidationOptions.NotEmpty | OrderFormUtils.ValidationOptions.LotSize | OrderFormUtils.ValidationOptions.LowerThanOrderQty);
      // The two sniper-related quantities use DefaultAndEmpty, not NotEmpty as the fields above
      // do.
      _utils.ConfigureProportionalQtyCtrl(txtPartQtdStartBOffer, cmbSymbol, OrderFormUtils.ValidationOptions.DefaultAndEmpty);
      _utils.ConfigureProportionalQtyCtrl(txtStartSniperQty, cmbSymbol, OrderFormUtils.ValidationOptions.DefaultAndEmpty);
      _utils.ConfigureQtyCtrl(txtMaxReplacement, OrderFormUtils.ValidationOptions.Mandatory);
      _utils.ConfigureQtyCtrl(txtJumpLimQtyTrades, OrderFormUtils.ValidationOptions.NotEmpty);
      _utils.ConfigureJumpQtyCtrl(nudJumpQty, cmbSymbol, true);
      _utils.ConfigureMaxShowCtrl(txtMaxShow, chkMaxShow, cmbSymbol);
      _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient);
      // Same setup as the first client combo, with the extra argument 1.
      _utils.ConfigureClientAccountsCtrl(cmbClient2, lblClient2, 1);
      _utils.ConfigureRateCtrl(txtRate, cmbSymbol, lblRateSource, true);
      _utils.ConfigureWorkDaysCtrl(
          nudWorkDays, lblWorkDays, cmbSymbol, chkAutoWorkDays, true
      );

      // Ties these six controls to their labels in the error validator.
      _errorValidator.AssociatedControlWithLabel(txtMaxShow, lblMaxShow);
      _errorValidator.AssociatedControlWithLabel(nudPartialQty, lblPartialQty);
      _errorValidator.AssociatedControlWithLabel(txtOrderQty, lblOrderQty);
      _errorValidator.AssociatedControlWithLabel(txtFinancialLim, lblFinancialLim);
      _errorValidator.AssociatedControlWithLabel(txtLastPriceMaxPercentVar, lblLastPriceMaxPercentVar);
      _errorValidator.AssociatedControlWithLabel(txtPartQtdStartBOffer, lblPartQtdStartBOffer);

      // Cleared at start-up; the same label was passed to ConfigureRateCtrl above as the rate
      // source display.
      lblRateSource.Text = "";

      // Price ---
      _utils.ConfigurePriceCtrl(
          txtPriceLimit, cmbSymbol, OrderFormUtils.ValidationOptions.HigherThanZero);
      // Unlike the other price controls, the sniper start price is configured with false instead
      // of validation options such as HigherThanZero.
      _utils.ConfigurePriceCtrl(txtPriceStartSniper, cmbSymbol, false);
      // The difference tolerance is a price control labelled with Resources.PriceIncrement, and it
      // must be above zero.
      _utils.ConfigurePriceCtrl(txtDifferenceTolIceberg, cmbSymbol, Resources.PriceIncrement, OrderFormUtils.ValidationOptions.HigherThanZero);
      _utils.ConfigurePriceCtrl(txtAvgPriceLimit, cmbSymbol, OrderFormUtils.ValidationOptions.HigherThanZero);

      // UpperLimit with NotNegative, instead of HigherThanZero, means the financial limit accepts
      // zero while the order quantity does not.
      _utils.ConfigureCashQtyCtrl(
         txtFinancialLim, cmbSymbol, OrderFormUtils.ValidationOptions.UpperLimit | OrderFormUtils.ValidationOptions.NotNegative
      );

      // Clearing Opaque lets the form paint its own background.
      SetStyle(ControlStyles.Opaque, false);

      RateVisible = false;

      // One handler instance is shared by all nine numeric text boxes, so they all apply the same
      // thousands-separator rules from numberFormat.
      var inputMaskIncompleteState = new ThousandsSepInputMaskHandler(numberFormat);
      new InputMask(new TextBoxTextControl(txtRate), inputMaskIncompleteState);
      new InputMask(new TextBoxTextControl(txtMaxVolumePartic), inputMaskIncompleteState);
      new InputMask(new TextBoxTextControl(txtMinVolumePartic), inputMaskIncompleteState);
      new InputMask(new TextBoxTextControl(txtLastPriceMaxPercentVar), inputMaskIncompleteState);
      new InputMask(new TextBoxTextControl(txtLastPriceMaxIncVar), inputMaskIncompleteState);
      new InputMask(new TextBoxTextControl(txtAskBidMaxPercentVar), inputMaskIncompleteState);
      new InputMask(new TextBoxTextControl(txtHedgeRatio), inputMaskIncompleteState);
      new InputMask(new TextBoxTextControl(txtChangeInterval), inputMaskIncompleteState);
      new InputMask(new TextBoxTextControl(txtPriceLimit2Iceberg), inputMaskIncompleteState);

      // Item order matters: index 0 is ByPrice, which is selected next and matches the
      // _priceLimitType default. The second item is percentage-from-close.
      cmbPriceLimitType.Items.Add(new LorraLin.Common.Utils.DataItem<PriceLimitTypeEnum>(PriceLimitTypeEnum.ByPrice, Resources.PriceLimitTypeByPrice));
      cmbPriceLimitType.Items.Add(new LorraLin.Common.Utils.DataItem<PriceLimitTypeEnum>(PriceLimitTypeEnum.ByPercentageFromClosePrice, Resources.PriceLimitTypePercentageFromClose));
      cmbPriceLimitType.SelectedIndex = 0;

      var ps = context.Get<PermissionSet>();
      // Without this permission the proclaim checkbox is only hidden; it stays on the form and is
      // still passed to its change handler below.
      if (!ps.Has("Robot.Order.Proclaim.Enabled")) {
        chkProclaim.Visible = false;
      }

      // Runs the change handler once by hand, with null event args, so the controls that depend on
      // the proclaim checkbox match its starting state.
      chkProclaim_CheckedChanged(chkProclaim, null);

      var svr = context.Get<IStrategyValueRequest>();
      // The handler is attached only if the registry returns a strategy value service; with null,
      // the form gets no AllStrategyValuesUpdated notifications.
      if (svr != null) {
        svr.AllStrategyValuesUpdated += new LorraLin.Common.Utils.DelegVoid(OnStrategyValuesUpdated);
      }

      // Control names are set before AfterConstructorInit runs, the base-class step that follows
      // construction.
      InitControlNames();

      AfterConstructorInit();

      // Called by hand with null arguments to set the price-limit state once from the initial
      // text, so the handler must accept a null sender and null args.
      txtPriceLimit_TextChanged(null, null);

      // These pairs set a custom tab order that jumps between layout columns. One chain runs
      // symbol, order quantity, max volume participation, price limit, financial limit, then the
      // partial quantities, rate and max replacement.
      AddCustomTabPair(cmbSymbol, txtOrderQty);
      AddCustomTabPair(txtOrderQty, txtMaxVolumePartic);
      AddCustomTabPair(txtMaxVolumePartic, txtPriceLimit);
      AddCustomTabPair(txtPriceLimit, txtFinancialLim);
      AddCustomTabPair(txtFinancialLim, txtMinVolumePartic);
      AddCustomTabPair(txtMinVolumePartic, txtLastPriceMaxPercentVar);
      AddCustomTabPair(nudJumpQty, txtPriceLimit);
      AddCustomTabPair(txtChangeInterval, cmbClient);
      AddCustomTabPair(cmbClient, txtRate);
      AddCustomTabPair(txtRate, txtMaxReplacement);
      AddCustomTabPair(txtFinancialLim, nudPartialQty);
      AddCustomTabPair(nudPartialQty, nudPartialQty2);
      AddCustomTabPair(nudPartialQty2 , txtRate);
      AddCustomTabPair(txtMaxShow, nudWorkDays);
      AddCustomTabPair(nudWorkDays, txtPriceStartSniper);
      AddCustomTabPair(txtPriceStartSniper, chkProclaim);
    }

    /// <summary>
    /// The grid uses the flow panels as cells. Each vertical string is a column whose panels are
    /// stacked top to bottom, and a horizontal string joins the five columns left to right.
    /// </summary>
    private void InitGridLayout() {
      _gridLayout = new GridLayout(this);
      _gridLayout.ParentControl = this;

      // Every change of the layout area recomputes the minimum size. The grid itself places the
      // checkbox panel, which spans columns 4 and 5.
      _gridLayout.AreaUpdated += delegate(object sender, Rectangle area) {
        ScheduleUpdateFormSize();
      };
      // Sets a 30-unit error margin for the grid's row sizes.
      _gridLayout.RowSizeErrorMargin = 30;

      // Symbol, price-limit variants, the averages and both client panels make up the first
      // column.
      _cs0 = _gridLayout.CreateString(GridLayout.Direction.Vertical, flpSymbol, flpPxLim, flpFirsTrAsLimPrice, flpDiffTolBestOffer, flpLastPrMaxPercVar, flpLastPrMaxIncVar , flpAskBidMaxPercVar, flpAvgPriceLimit, flpClient, flpClient2);
      _cs1 = _gridLayout.CreateString(GridLayout.Direction.Vertical, flpOrderQty, flpFinancialLim, flpPartialQty, flpPartialQty2, flpMaxShow, flpVwapInterval, flpHedgeSymbol, flpHedgeRatio, flpOnlyGoodFor);
      _cs2 = _gridLayout.CreateString(GridLayout.Direction.Vertical, flpMaxVolumePartic, flpMinVolumePartic, flpJumpLimQtyTrades, flpPriceLimit2Iceberg, flpDifferenceTolIceberg, flpPriceStartSniper, flpStartSniperQty, flpPartQtdStartBOffer, flpQuoteID);
      _cs3 = _gridLayout.CreateString(GridLayout.Direction.Vertical, flpJumpQty, flpChangeInterval, flpMaxReplacement, flpQuoteDuration, flpCheckBoxes);
      // flpCheckBoxes is listed in both column 4 and column 5, and together with pnlCondParams it
      // is marked as a long control below, which is how it spans two columns.
      _cs4 = _gridLayout.CreateString(GridLayout.Direction.Vertical, flpStartTime, flpEndTime, flpEndDate, flpRate, flpWorkDays, flpMaxTimeSpan, flpCheckBoxes, pnlCondParams);

      _gridLayout.SetLongControl(flpCheckBoxes);
      _gridLayout.SetLongControl(pnlCondParams);

      _cs0.Name = "Symbol Column";
      _cs1.Name = "Quantity Column";
      _cs2.Name = "Column [3]";
      _cs3.Name = "Column [4]";
      _cs4.Name = "Column [5]";

      // The horizontal string fixes the column order; changing the order of _cs0 to _cs4 here
      // moves whole columns.
      _gridLayout.CreateString(GridLayout.Direction.Horizontal, _cs0, _cs1, _cs2, _cs3, _cs4);
      // Runs once every string exists, so the checkbox panel can be placed against the finished
      // grid. Later AreaUpdated events only reschedule the form size.
      UpdateFlpCheckBoxesLocation();
    }

    /// <summary>
    /// Explicit IOrderForm implementation, used when the form is reused for a fresh virtual order.
    /// </summary>
    void IOrderForm.NewVirtualOrder() {
      // For a new order the reset-volume option is forced on and hidden, so the user cannot clear
      // it.
      chkResetVolume.Visible = false;
      chkResetVolume.Checked = true;
      FocusFirstControlOnActivate(cmbSymbol);
      _utils.NewVirtualOrder();
      // Re-runs the price limit type validation with null arguments, so the new order starts with
      // that combo's dependent state applied.
      cmbPriceLimitType_Validating(null, null);
      // Marks the tolerance value as not set by the user.
      nudDifferenceTolBestOffer.ChangedByUser = false;
      if(!StartEndTimeEnabled) {
        StartEndTimeEnabled = false;
      }
    }
  }
}
