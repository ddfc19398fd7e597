/*
 * Builds a two-leg spread order form with a sell leg and a buy leg, each with its own symbol,
 * quantity, rate, work days, tolerances and missing-leg quantities. The constructor wires the
 * form's validators, a TimeUpdate for the start, end and suspend pickers, and an OrderFormUtils
 * that configures and validates each control against that leg's symbol combo. The per-leg
 * properties look up each symbol's StockInfo through DataManager and fall back to the combo's
 * SymbolType when no info is found. IOrderForm members always list the sell leg first and the buy
 * leg second, matching the 0 and 1 indices given to the symbol combos. NewVirtualOrder turns the
 * symbol combos on, which the constructor leaves disabled.
 */
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.UiForms.Strategies
{
  internal partial class FrmSpreadMarket : FrmStrategyBase, IOrderForm
  {
    /// <summary>
    /// Warning texts for the spread checks, kept as fields and never reassigned.
    /// </summary>
    readonly string QTY_PROPORTIONS_WARNING = "Qty Proportions";
    readonly string PRICES_NOT_OBTAINED_WARNING = "Prices not obtained";
    readonly string COEFFICIENT_INTO_MARKET_WARNING = "Spread Coefficient into Market";
    readonly string COEFFICIENT_OUTOF_MARKET_WARNING = "Spread Coefficient out of Market";

    readonly string BUY_SELL_TOLL_TOO_HIGH = "Buy/sell toll is above maximum threshold";
    BoolLock _selfUpdate = new BoolLock();
    bool _suspendTimeVisible = true;
    bool _revertInfoVisible = true;
    /// <summary>
    /// Starts as NaN rather than zero, so any arithmetic done with it yields NaN until a real value
    /// is stored.
    /// </summary>
    double _coef = Double.NaN;
    IxnoZa.Structures.VirtualOrder _loadedVirtualOrder;
    bool _hasLargerLot = false;
    bool _longSymbolIsSell = false;
    bool _revertDisabled = false;
    TimeUpdate _timeUpdate;
    System.Windows.Forms.TextBox _txtAutoQtyCalculation;
    LorraLin.Interface.Core.Robot.Strategy.SpreadStrategy _strat;
    GridLayout _gridLayout;
    GridLayout.ControlString _cs0;
    GridLayout.ControlString _cs1;
    GridLayout.ControlString _cs2;
    GridLayout.ControlString _cs3;
    string _reversionGain;
    string _buySymbol;
    string _sellSymbol;

    List<UcSymbolList.LegControls> _changeToLegs;

    LorraLin.Common.UI.UiSignal _updateEstCoefSignal;
    LorraLin.Common.UI.UiSignal _updateFormSize;
    UiStrategy _lastSetUiStrategy;
    IxnoZa.Structures.OrderSide _entrySide0;
    IxnoZa.Structures.OrderSide _entrySide1;

    /// <summary>
    /// Designer-created controls, laid out as parallel Sell and Buy sets. Each set is a panel, a
    /// caption, an options button, an input and a colour label.
    /// </summary>
    System.ComponentModel.IContainer components;
    System.Windows.Forms.Panel pnlSellRate;
    System.Windows.Forms.Button btnSellRateOptions;
    System.Windows.Forms.Label lblSellRate;
    System.Windows.Forms.TextBox txtSellRate;
    System.Windows.Forms.Label lblSellYearRateColor;
    System.Windows.Forms.Label lblSellRateSource;
    System.Windows.Forms.Panel pnlBuyRate;
    System.Windows.Forms.Button btnBuyRateOptions;
    System.Windows.Forms.Label lblBuyRate;
    System.Windows.Forms.TextBox txtBuyRate;
    System.Windows.Forms.Label lblBuyRateColor;
    System.Windows.Forms.Label lblBuyRateSource;
    System.Windows.Forms.Panel pnlSellWorkDays;
    System.Windows.Forms.Button btnSellWorkDaysOptions;
    System.Windows.Forms.Label lblSellWorkDays;
    System.Windows.Forms.NumericUpDown nudSellWorkDays;
    System.Windows.Forms.CheckBox chkSellAutoWorkDays;
    System.Windows.Forms.Label lblSellWorkDaysColor;
    System.Windows.Forms.Button btnSellCalendar;
    System.Windows.Forms.Panel pnlBuyWorkDays;
    System.Windows.Forms.Button btnBuyWorkDaysOptions;
    System.Windows.Forms.Label lblBuyWorkDays;
    System.Windows.Forms.NumericUpDown nudBuyWorkDays;
    System.Windows.Forms.CheckBox chkBuyAutoWorkDays;
    System.Windows.Forms.Button btnBuyCalendar;
    System.Windows.Forms.Label lblBuyWorkDaysColor;
    System.Windows.Forms.Panel pnlSellJumpQty;
    System.Windows.Forms.Button btnSellJumpQtyOptions;
    System.Windows.Forms.Label lblSellJumpQty;
    System.Windows.Forms.NumericUpDown nudSellJumpQty;
    System.Windows.Forms.Label lblSellJumpQtyColor;
    System.Windows.Forms.Panel pnlBuyJumpQty;
    System.Windows.Forms.Button btnBuyJumpQtyOptions;
    System.Windows.Forms.Label lblBuyJumpQty;
    System.Windows.Forms.NumericUpDown nudBuyJumpQty;
    System.Windows.Forms.Label lblBuyJumpQtyColor;
    System.Windows.Forms.Panel pnlSellTol;
    System.Windows.Forms.Label lblSellTol;
    System.Windows.Forms.Button btnSellTolOptions;
    System.Windows.Forms.NumericUpDown nudSellTol;
    System.Windows.Forms.Label lblSellTolColor;
    System.Windows.Forms.Panel pnlSellMissLegQty;
    System.Windows.Forms.Label lblSellMissLegQty;
    System.Windows.Forms.Button btnSellMissLegQtyOptions;
    System.Windows.Forms.NumericUpDown nudSellMissLegQty;
    System.Windows.Forms.Label lblSellMissLegQtyColor;
    System.Windows.Forms.Panel pnlBuyTol;
    System.Windows.Forms.Label lblBuyTol;
    System.Windows.Forms.Button btnBuyTolOptions;
    System.Windows.Forms.Label lblBuyTolColor;
    System.Windows.Forms.NumericUpDown nudBuyTol;
    System.Windows.Forms.Panel pnlBuyMissLegQty;
    System.Windows.Forms.Label lblBuyMissLegQty;
    System.Windows.Forms.Button btnBuyMissLegQtyOptions;
    System.Windows.Forms.Label lblBuyMissLegQtyColor;
    System.Windows.Forms.NumericUpDown nudBuyMissLegQty;
    System.Windows.Forms.Panel pnlSellPartialMissLegQty;
    System.Windows.Forms.Label lblSellPartialMissLegQty;
    System.Windows.Forms.Button btnSellPartialMissLegQtyOptions;
    System.Windows.Forms.NumericUpDown nudSellPartialMissLegQty;
    System.Windows.Forms.Label label2;
    System.Windows.Forms.Panel pnlBuyPartialMissLegQty;
    System.Windows.Forms.Label lblBuyPartialMissLegQty;
    System.Windows.Forms.Button btnBuyPartialMissLegQtyOptions;
    System.Windows.Forms.NumericUpDown nudBuyPartialMissLegQty;
    System.Windows.Forms.Label label5;
    System.Windows.Forms.TableLayoutPanel tlpSellSymbol;
    System.Windows.Forms.Label lblSellSymbol;
    System.Windows.Forms.Label lblSellSymbolColor;
    CmbSymbolWithType cmbSellSymbol;
    System.Windows.Forms.TableLayoutPanel tlpBuySymbol;
    System.Windows.Forms.Label lblBuySymbolColor;
    System.Windows.Forms.Label lblBuySymbol;
    CmbSymbolWithType cmbBuySymbol;
    System.Windows.Forms.Panel pnlClient;
    System.Windows.Forms.ComboBox cmbClient;
    System.Windows.Forms.Label lblClient;
    System.Windows.Forms.FlowLayoutPanel flpSpreadCloseInterval;
    System.Windows.Forms.Label lblSpreadCloseInterval;
    System.Windows.Forms.Button btnSpreadCloseIntervalOptions;
    System.Windows.Forms.TextBox txtSpreadCloseInterval;
    System.Windows.Forms.FlowLayoutPanel flpMaxReplacement;
    System.Windows.Forms.Label lblMaxReplacement;
    System.Windows.Forms.Button btnMaxReplacementOptions;
    System.Windows.Forms.TextBox txtMaxReplacement;
    System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    System.Windows.Forms.FlowLayoutPanel flpSuspendTime;
    System.Windows.Forms.Label lblSuspendTime;
    System.Windows.Forms.Button btnSuspendTimeOptions;
    System.Windows.Forms.DateTimePicker dtpSuspendTime;
    System.Windows.Forms.Panel pnlEndTime;
    System.Windows.Forms.DateTimePicker dtpEndTime;
    System.Windows.Forms.CheckBox chkEndTime;
    System.Windows.Forms.Panel pnlStartTime;
    System.Windows.Forms.DateTimePicker dtpStartTime;
    System.Windows.Forms.Label lblStartTime;
    System.Windows.Forms.CheckBox chkUseExecutionStartTime;
    UcSymbolList ucSymbolList;
    System.Windows.Forms.FlowLayoutPanel flpMaxExposure;
    System.Windows.Forms.Label lblMaxExposure;
    System.Windows.Forms.Button btnCoef2;
    System.Windows.Forms.TextBox txtMaxExposure;
    System.Windows.Forms.CheckBox chkIgnoreTunnel;
    System.Windows.Forms.CheckBox chkExecOnlyOnPrice;
    System.Windows.Forms.ErrorProvider errorProvider;
    System.Windows.Forms.ErrorProvider warningProvider;
    System.Windows.Forms.ToolTip toolTip;
    System.Windows.Forms.FlowLayoutPanel flpCheckBoxes;
    System.Windows.Forms.Panel pnlSellDivisionTol;
    System.Windows.Forms.Button button1;
    System.Windows.Forms.Label lblSellDivisionTol;
    System.Windows.Forms.TextBox txtSellDivisionTol;
    System.Windows.Forms.Label label3;
    System.Windows.Forms.Label label8;
    System.Windows.Forms.Panel pnlBuyDivisionTol;
    System.Windows.Forms.Button button2;
    System.Windows.Forms.Label lblBuyDivisionTol;
    System.Windows.Forms.TextBox txtBuyDivisionTol;
    System.Windows.Forms.Label label6;
    System.Windows.Forms.Label label7;
    System.Windows.Forms.Panel tlpSellQty;
    System.Windows.Forms.Label lblSellQty;
    System.Windows.Forms.TextBox txtSellQty;
    System.Windows.Forms.Label label4;
    System.Windows.Forms.Panel tlpBuyQty;
    System.Windows.Forms.Label lblBuyQty;
    System.Windows.Forms.TextBox txtBuyQty;
    System.Windows.Forms.Label label11;

    /// <summary>
    /// Construction order matters here. Validators come first, then TimeUpdate, then
    /// OrderFormUtils, which takes the TimeUpdate in Init, and only then the per-control
    /// configuration that relies on _utils.
    /// </summary>
    public FrmSpreadMarket(IRegistry context) : base(context)
    {
      InitializeComponent();
      // Errors and warnings each get their own Validator and ErrorProvider, so they are reported
      // apart. Both parse numbers with the registry's IFormatProvider.
      _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
      _errorValidator.FormatProvider = im.Get<IFormatProvider>();

      _warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
      _warningValidator.FormatProvider = im.Get<IFormatProvider>();


      // All pickers, checkboxes, the validator and the time source are attached before Update() is
      // called. That way the first refresh sees the complete set of controls.
      _timeUpdate = new TimeUpdate(im);
      _timeUpdate.Validator = _errorValidator;
      _timeUpdate.SetChkStartTime(chkUseExecutionStartTime, false, true);
      _timeUpdate.DtpEndTime = dtpEndTime;
      _timeUpdate.SetChkUntilEndOfDay(chkEndTime, true, true);
      _timeUpdate.DtpStartTime = dtpStartTime;
      _timeUpdate.DtpSuspendTime = dtpSuspendTime;
      _timeUpdate.ErrorProvider = errorProvider;
      _timeUpdate.TimeSource = im.Get<ITimeSource>();
      _timeUpdate.SetLblStartTime(lblStartTime, false);
      _timeUpdate.Update();

      // OrderFormUtils is exposed through OrderUtils. It receives the warning provider and
      // validator after Init, before any control is configured.
      _utils = new OrderFormUtils();
      _utils.Init(context, errorProvider, _errorValidator, _timeUpdate);
      _utils.WarningProvider = warningProvider;
      _utils.WarningValidator = _warningValidator;
      OrderUtils = _utils;
      _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient);
      // The last argument gives the buy combo 1 and the sell combo 0, matching the sell-first
      // order used by IOrderForm.Symbols and SymbolTypes.
      _utils.ConfigureSymbolCtrl((CmbSymbol2)cmbBuySymbol, false, 1);
      _utils.ConfigureSymbolCtrl((CmbSymbol2)cmbSellSymbol, false, 0);

      // Each proportional quantity box is bound to its own leg's combo, so lot-size and maximum
      // checks use that leg's symbol. Validate_LessThanOpponent compares it against the other leg.
      _utils.ConfigureProportionalQtyCtrl(txtBuyQty, cmbBuySymbol, OrderFormUtils.ValidationOptions.Validate_LotSize | OrderFormUtils.ValidationOptions.Validate_Max | OrderFormUtils.ValidationOptions.Validate_LessThanOpponent | OrderFormUtils.ValidationOptions.Validate_NegativeValues);
      _utils.ConfigureProportionalQtyCtrl(txtSellQty, cmbSellSymbol, OrderFormUtils.ValidationOptions.Validate_LotSize | OrderFormUtils.ValidationOptions.Validate_Max | OrderFormUtils.ValidationOptions.Validate_LessThanOpponent | OrderFormUtils.ValidationOptions.Validate_NegativeValues);

      // The max-replacement quantity is bound to no symbol, and it is the only quantity here
      // marked Required.
      _utils.ConfigureQtyCtrl(txtMaxReplacement, OrderFormUtils.ValidationOptions.Validate_LotSize | OrderFormUtils.ValidationOptions.Validate_Required);

      _utils.ConfigureWorkDaysCtrl(nudBuyWorkDays, lblBuyWorkDays, cmbBuySymbol, chkBuyAutoWorkDays);
      _utils.ConfigureWorkDaysCtrl(nudSellWorkDays, lblSellWorkDays, cmbSellSymbol, chkSellAutoWorkDays);
      _utils.ConfigurePriceCtrl(txtSpreadCloseInterval, false);

      // Rate boxes report their source through the matching lblBuyRateSource or lblSellRateSource
      // label.
      _utils.ConfigureRateCtrl(txtBuyRate, cmbBuySymbol, lblBuyRateSource, false);
      _utils.ConfigureRateCtrl(txtSellRate, cmbSellSymbol, lblSellRateSource, false);

      // The full and partial missing-leg quantities are checked for maximum and lot size against
      // their own leg's symbol, but they are not required.
      _utils.ConfigureQtyCtrl(nudBuyMissLegQty, cmbBuySymbol, OrderFormUtils.ValidationOptions.Validate_Max | OrderFormUtils.ValidationOptions.Validate_LotSize);
      _utils.ConfigureQtyCtrl(nudSellMissLegQty, cmbSellSymbol, OrderFormUtils.ValidationOptions.Validate_Max | OrderFormUtils.ValidationOptions.Validate_LotSize);

      _utils.ConfigureQtyCtrl(nudBuyPartialMissLegQty, cmbBuySymbol, OrderFormUtils.ValidationOptions.Validate_Max | OrderFormUtils.ValidationOptions.Validate_LotSize);
      _utils.ConfigureQtyCtrl(nudSellPartialMissLegQty, cmbSellSymbol, OrderFormUtils.ValidationOptions.Validate_Max | OrderFormUtils.ValidationOptions.Validate_LotSize);

      _utils.ConfigureJumpQtyCtrl(nudBuyJumpQty, cmbBuySymbol);
      _utils.ConfigureJumpQtyCtrl(nudSellJumpQty, cmbSellSymbol);
      _utils.ConfigurePriceCtrl(nudBuyTol, cmbBuySymbol, false);
      _utils.ConfigurePriceCtrl(nudSellTol, cmbSellSymbol, false);

      // The form's own Validating handlers for the two leg quantities.
      txtBuyQty.Validating += txtBuyQty_Validating;
      txtSellQty.Validating += txtSellQty_Validating;

      _utils.ToolTip = toolTip;

      // These controls are registered with OrderFormUtils for validation, covering both legs,
      // client, times, tolerances, the symbol list and the text boxes given input masks below.
      _utils.AddValidatedControls(
          new Control[] {
           cmbBuySymbol, cmbSellSymbol,
           txtSellQty, txtBuyQty,
           cmbClient, txtMaxReplacement, txtBuyRate, txtSellRate,
           nudBuyWorkDays, nudSellWorkDays,
           dtpStartTime, dtpEndTime,
           nudSellJumpQty, nudBuyJumpQty,
           nudBuyMissLegQty, nudSellMissLegQty,
           nudBuyTol, nudSellTol,
           nudBuyPartialMissLegQty, nudSellPartialMissLegQty,
           txtMaxExposure, ucSymbolList,
           txtSpreadCloseInterval,
           txtSellDivisionTol, txtBuyDivisionTol
          }
      );

      // One options instance is shared by both combos, so a later change to it affects both legs.
      // It turns off listing of BVSP indices.
      OrderFormUtils.SymbolTypeListOptions op = new OrderFormUtils.SymbolTypeListOptions();
      op.ListBvspIndices = false;
      cmbBuySymbol.SymbolTypeOptions = op;
      cmbSellSymbol.SymbolTypeOptions = op;

      // _utils.Init already received _timeUpdate, so this back-reference can only be set once
      // _utils exists. After this line the two objects refer to each other.
      _timeUpdate.OrderFormUtils = _utils;

      InitGridLayout();
      InitControlNames();

      // Symbol combos start disabled. IOrderForm.NewVirtualOrder re-enables them unless the parent
      // form lists them under DisabledControls.
      cmbBuySymbol.Enabled = false;
      cmbSellSymbol.Enabled = false;

      this.AfterConstructorInit();

      // Lets the symbol list ask the form to validate partial quantities through
      // ValidatePartialQtys.
      ucSymbolList.PartialQtyValidate += new LorraLin.Common.Utils.RetDeleg<bool, EventArgs>(ValidatePartialQtys);

      // Custom tab order: buy symbol, sell symbol, buy qty, sell qty, client, max exposure, buy
      // partial missing-leg qty, then sell partial missing-leg qty.
      AddCustomTabPair(cmbBuySymbol, cmbSellSymbol);
      AddCustomTabPair(cmbSellSymbol, txtBuyQty);
      AddCustomTabPair(txtBuyQty, txtSellQty);
      AddCustomTabPair(txtSellQty, cmbClient);

      AddCustomTabPair(cmbClient, txtMaxExposure);

      AddCustomTabPair(txtMaxExposure, nudBuyPartialMissLegQty);
      AddCustomTabPair(nudBuyPartialMissLegQty, nudSellPartialMissLegQty);

      // A single thousands-separator handler, built from the registry's format provider, is shared
      // by the four masked text boxes.
      IFormatProvider f = im.Get<IFormatProvider>();
      var handler = new ThousandsSepInputMaskHandler(f);
      new InputMask(new TextBoxTextControl(txtSpreadCloseInterval), handler);
      new InputMask(new TextBoxTextControl(txtMaxExposure), handler);
      new InputMask(new TextBoxTextControl(txtSellDivisionTol), handler);
      new InputMask(new TextBoxTextControl(txtBuyDivisionTol), handler);
    }

    /// <summary>
    /// Parses txtSellQty with only NumberStyles.AllowThousands. With a provider whose group
    /// separator is a comma, "1,500" gives 1500. Empty text, a minus sign, a decimal point,
    /// surrounding spaces or a value beyond long's range all fail, and the property then returns 0.
    /// </summary>
    protected long SellQty
    {
      get
      {
        IFormatProvider f = im.Get<IFormatProvider>();
        long result;
        if (long.TryParse(txtSellQty.Text, NumberStyles.AllowThousands, f, out result))
        {
          return result;
        }

        return 0;
      }
    }

    /// <summary>
    /// Parses txtBuyQty the same way as SellQty. Any text that fails to parse, such as "-10", " 10"
    /// or "", reads as 0, so 0 alone cannot tell an empty box from invalid input.
    /// </summary>
    protected long BuyQty
    {
      get
      {
        IFormatProvider f = im.Get<IFormatProvider>();
        long result;
        if (long.TryParse(txtBuyQty.Text, NumberStyles.AllowThousands, f, out result))
        {
          return result;
        }

        return 0;

      }
    }

    /// <summary>
    /// This form only ever reports the Market spread method.
    /// </summary>
    internal IxnoZa.Structures.SpreadMethod Method
    {
      get
      {
        return IxnoZa.Structures.SpreadMethod.Market;
      }
    }

    /// <summary>
    /// When DataManager knows the symbol, stock means the BvmfEquity, BmfExercisableWarrants or
    /// BmfForwardSales segment. When it does not, the combo's SymbolType decides, and Unknown
    /// counts as a stock.
    /// </summary>
    internal bool BuyIsStock
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbBuySymbol.Text);

        if (info != null)
        {
          return info.MarketSegment == MarketSegmentEF.BvmfEquity || info.MarketSegment == MarketSegmentEF.BmfExercisableWarrants || info.MarketSegment == MarketSegmentEF.BmfForwardSales;
        }
        else
        {
          if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
            return true;

          return Utils.IsStock(cmbBuySymbol.SymbolType);
        }
      }
    }

    /// <summary>
    /// Same rule as BuyIsStock, applied to the sell combo. An unknown symbol type returns true.
    /// </summary>
    internal bool SellIsStock
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbSellSymbol.Text);

        if (info != null)
        {
          return info.MarketSegment == MarketSegmentEF.BvmfEquity || info.MarketSegment == MarketSegmentEF.BmfExercisableWarrants || info.MarketSegment == MarketSegmentEF.BmfForwardSales;
        }
        else
        {
          if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
            return true;

          return Utils.IsStock(cmbSellSymbol.SymbolType);
        }
      }
    }

    /// <summary>
    /// With StockInfo, option means BvmfStockOption or BmfFutureOption. Without it, Unknown returns
    /// true and any other type goes to Utils.IsOption.
    /// </summary>
    internal bool BuyIsOption
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbBuySymbol.Text);

        if (info != null)
        {
          return info.MarketSegment == MarketSegmentEF.BvmfStockOption || info.MarketSegment == MarketSegmentEF.BmfFutureOption;
        }
        else
        {
          if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
            return true;

          return Utils.IsOption(cmbBuySymbol.SymbolType);
        }
      }
    }

    /// <summary>
    /// Sell-leg counterpart of BuyIsOption. An unrecognised symbol reads as an option, just as it
    /// reads as a stock above, so both can be true at once.
    /// </summary>
    internal bool SellIsOption
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbSellSymbol.Text);

        if (info != null)
        {
          return info.MarketSegment == MarketSegmentEF.BvmfStockOption || info.MarketSegment == MarketSegmentEF.BmfFutureOption;
        }
        else
        {
          if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
            return true;

          return Utils.IsOption(cmbSellSymbol.SymbolType);
        }
      }
    }

    /// <summary>
    /// With StockInfo, only BmfSecurityFuture counts as a future. Without it, Unknown returns true.
    /// </summary>
    internal bool BuyIsFuture
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbBuySymbol.Text);

        if (info != null)
        {
          return info.MarketSegment == MarketSegmentEF.BmfSecurityFuture;
        }
        else
        {
          if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
            return true;

          return Utils.IsFuture(cmbBuySymbol.SymbolType);
        }
      }
    }

    /// <summary>
    /// Sell-leg counterpart of BuyIsFuture, with the same Unknown-returns-true fallback.
    /// </summary>
    internal bool SellIsFuture
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbSellSymbol.Text);

        if (info != null)
        {
          return info.MarketSegment == MarketSegmentEF.BmfSecurityFuture;
        }
        else
        {
          if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
            return true;

          return Utils.IsFuture(cmbSellSymbol.SymbolType);
        }
      }
    }


    /// <summary>
    /// With StockInfo, only BmfFutureOption qualifies, which makes this narrower than BuyIsOption:
    /// a BvmfStockOption is an option but not an FOption.
    /// </summary>
    internal bool BuyIsFOption
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbBuySymbol.Text);

        if (info != null)
        {
          return info.MarketSegment == MarketSegmentEF.BmfFutureOption;
        }
        else
        {
          if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
            return true;

          return Utils.IsFOption(cmbBuySymbol.SymbolType);
        }
      }
    }

    /// <summary>
    /// Sell-leg counterpart of BuyIsFOption, including the Unknown-returns-true fallback.
    /// </summary>
    internal bool SellIsFOption
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbSellSymbol.Text);

        if (info != null)
        {
          return info.MarketSegment == MarketSegmentEF.BmfFutureOption;
        }
        else
        {
          if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
            return true;

          return Utils.IsFOption(cmbSellSymbol.SymbolType);
        }
      }
    }

    /// <summary>
    /// Decided by the exchange on StockInfo rather than the segment. Without info, Unknown returns
    /// true.
    /// </summary>
    internal bool BuyIsBvsp
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbBuySymbol.Text);

        if (info != null)
        {
          return info.Exchange == Exchange.Bovespa;
        }
        else
        {
          if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
            return true;

          return Utils.IsBvsp(cmbBuySymbol.SymbolType);
        }
      }
    }

    /// <summary>
    /// Sell-leg counterpart of BuyIsBvsp.
    /// </summary>
    internal bool SellIsBvsp
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbSellSymbol.Text);

        if (info != null)
        {
          return info.Exchange == Exchange.Bovespa;
        }
        else
        {
          if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
            return true;

          return Utils.IsBvsp(cmbSellSymbol.SymbolType);
        }
      }
    }

    /// <summary>
    /// With StockInfo, the EquityIndex security subtype decides. Unlike the other checks, the
    /// fallback has no Unknown shortcut: only BvspIndex or BmfIndexFut return true, so Unknown
    /// returns false.
    /// </summary>
    internal bool BuyIsIndex
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbBuySymbol.Text);
        if (info != null)
        {
          return info.SecuritySubType == EFSecuritySubType.EquityIndex;
        }
        else
        {
          var st = cmbBuySymbol.SymbolType;
          return st == SymbolType.BvspIndex || st == SymbolType.BmfIndexFut;
        }
      }
    }

    /// <summary>
    /// Sell-leg counterpart of BuyIsIndex. An unknown symbol type is not treated as an index.
    /// </summary>
    internal bool SellIsIndex
    {
      get
      {
        IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbSellSymbol.Text);
        if (info != null)
        {
          return info.SecuritySubType == EFSecuritySubType.EquityIndex;
        }
        else
        {
          var st = cmbSellSymbol.SymbolType;
          return st == SymbolType.BvspIndex || st == SymbolType.BmfIndexFut;
        }
      }
    }

    /// <summary>
    /// Returns the sell text at index 0 and the buy text at index 1. The setter fills the combos in
    /// that order. A one-element sequence sets only the sell symbol, an empty one changes nothing,
    /// and elements past the second are ignored.
    /// </summary>
    IEnumerable<string> IOrderForm.Symbols
    {
      get
      {
        return new string[] { cmbSellSymbol.Text, cmbBuySymbol.Text };
      }
      set
      {
        if (value.Count() >= 1)
        {
          cmbSellSymbol.Text = value.ElementAt(0);
        }
        if (value.Count() >= 2)
        {
          cmbBuySymbol.Text = value.ElementAt(1);
        }
      }
    }

    /// <summary>
    /// Mirrors Symbols: index 0 is the sell leg and index 1 the buy leg. The setter ignores missing
    /// or extra entries in the same way.
    /// </summary>
    List<SymbolType> IOrderForm.SymbolTypes
    {
      get
      {
        List<SymbolType> lstSymbolTypes = new List<SymbolType>(2);
        lstSymbolTypes.Add(cmbSellSymbol.SymbolType);
        lstSymbolTypes.Add(cmbBuySymbol.SymbolType);

        return lstSymbolTypes;
      }
      set
      {
        if (value.Count >= 1)
        {
          cmbSellSymbol.SymbolType = value[0];
        }
        if (value.Count >= 2)
        {
          cmbBuySymbol.SymbolType = value[1];
        }
      }
    }

    /// <summary>
    /// One line per leg in sell-then-buy order, each formatted as the symbol text followed by the
    /// localised side word.
    /// </summary>
    IEnumerable<string> IOrderForm.LegsDescription
    {
      get
      {
        return new string[]
        {
          string.Format("{0} {1}", cmbSellSymbol.Text, LorraLin.Interface.Core.Properties.Resources.Sell1),
          string.Format("{0} {1}", cmbBuySymbol.Text, LorraLin.Interface.Core.Properties.Resources.Buy1)
        };
      }
    }

    internal string BuySymbol
    {
      get
      {
        return cmbBuySymbol.Text;
      }
      set
      {
        cmbBuySymbol.Text = value;
      }
    }

    internal string SellSymbol
    {
      get
      {
        return cmbSellSymbol.Text;
      }
      set
      {
        cmbSellSymbol.Text = value;
      }
    }

    /// <summary>
    /// Derived from both the typed text and the combo's SymbolType, so it can differ when the text
    /// and the chosen type disagree.
    /// </summary>
    internal IxnoZa.Structures.MarketSegmentEF BuySegment
    {
      get
      {
        return GetSegment(cmbBuySymbol.Text, cmbBuySymbol.SymbolType);
      }
    }

    internal IxnoZa.Structures.MarketSegmentEF SellSegment
    {
      get
      {
        return GetSegment(cmbSellSymbol.Text, cmbSellSymbol.SymbolType);
      }
    }

    /// <summary>
    /// Looks the symbol up again on every access and is never cached. It can be null for an unknown
    /// symbol, which is why the Is* properties check for null before using it.
    /// </summary>
    internal IxnoZa.Structures.StockInfo BuyInfo
    {
      get
      {
        return DataManager.GetInfo(cmbBuySymbol.Text);
      }
    }

    internal IxnoZa.Structures.StockInfo SellInfo
    {
      get
      {
        return DataManager.GetInfo(cmbSellSymbol.Text);
      }
    }

    /// <summary>
    /// The getter reads only the picker. The setter enables or disables the label, checkbox and
    /// picker together, so all three stay in step only when set through here.
    /// </summary>
    internal bool StartTimeEnabled
    {
      get
      {
        return dtpStartTime.Enabled;
      }
      set
      {
        lblStartTime.Enabled = value;
        chkUseExecutionStartTime.Enabled = value;
        dtpStartTime.Enabled = value;
      }
    }

    /// <summary>
    /// Reads true if either the picker or the checkbox is enabled. The setter always changes both
    /// together.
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
    /// Sequence for a new order: check strategy values, enable the symbol combos unless the parent
    /// disabled them, set initial focus on the buy symbol, reset through _utils, refresh both legs'
    /// work days, reset the times, and finally adjust the symbol list.
    /// </summary>
    void IOrderForm.NewVirtualOrder()
    {
      this.CheckRequestStrategyValues();

      Log.Trace("FrmSpreadMaker.IOrderForm.NewVirtualOrder()");

      // DisabledControls is keyed by the names "BuySymbol" and "SellSymbol". A combo whose name is
      // present stays disabled, as the constructor left it.
      if (!ParentFrmOrder.DisabledControls.ContainsKey("BuySymbol")) cmbBuySymbol.Enabled = true;
      if (!ParentFrmOrder.DisabledControls.ContainsKey("SellSymbol")) cmbSellSymbol.Enabled = true;

      FocusFirstControlOnActivate(cmbBuySymbol);

      _utils.NewVirtualOrder();

      UpdateBuyWorkDaysControls();
      UpdateSellWorkDaysControls();

      _timeUpdate.OnNew();

      ucSymbolList.ScrollDownOnNewLine = true;

      ucSymbolList.UpdateSize();

    }
  }
}
