/*
 * Ticket form for a stop-loss / start-gain order: it collects a symbol, quantity, client account,
 * stop and gain trigger/send prices, a stop increment and a time window, and turns them into a
 * VirtualOrder for the stop-gain strategy. The constructor joins an OrderFormUtils and a
 * TimeUpdate that reference each other and share the error validator. ParentFrmOrder must then be
 * assigned, because labels, help and side-dependent checks read the parent. Orders come in through
 * ImportVirtualOrder, EnableControl and SetVirtualOrderLoaded and leave through BuildVirtualOrder.
 * Price edits, side changes and loading all run ValidatePrices, which flags errors unless exactly
 * one of the stop or gain trigger groups is filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Broker;
using LorraLin.ClientServer;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.UiControls;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
  /// <summary>
  /// Holds no order state of its own beyond the loaded order: every value BuildVirtualOrder emits
  /// is read back from the controls at call time.
  /// </summary>
  internal class FrmStopLossStartGain : FrmStrategyBase, IOrderForm
  {
    /// <summary>
    /// Order handed to SetVirtualOrderLoaded; BuildVirtualOrder starts from it, so fields this form
    /// leaves untouched keep their loaded values.
    /// </summary>
    private VirtualOrder _loadedVirtualOrder;
    /// <summary>
    /// Owns the start-time, end-time and end-date pickers and their checkboxes; it is shared with
    /// _utils and reports errors through _errorValidator.
    /// </summary>
    private TimeUpdate _timeUpdate;

    /// <summary>
    /// Constructor da classe
    /// </summary>
    public FrmStopLossStartGain(IRegistry context)
      : base(context)
    {
      InitializeComponent();

      // In the designer only InitializeComponent runs, so none of the validators, utilities or
      // combo items below exist at design time.
      if (DesignMode)
        return;

      // Essa atribuição pelo pardrão está em false no BoletaBase, mas como nessa boleta temos textbox que nescessitam de valores de outras textbox e o AutoValidate.EnableAllowFocusChange
      // deixa o campo sair desde que ele seja valido, o que não é o caso no momento que escreveu e sem combo começa com valor vazio.
      AutoValidate = AutoValidate.EnableAllowFocusChange;

      // Two validators drive two ErrorProviders: blocking errors go to errorProvider, softer
      // warnings to warningProvider.
      _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider)) { FormatProvider = im.Get<IFormatProvider>() };
      _warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider)) { FormatProvider = im.Get<IFormatProvider>() };

      // _timeUpdate needs the error validator before it is handed to _utils.Init, and it gets
      // _utils back afterwards, so the two end up referencing each other.
      _timeUpdate = new TimeUpdate(im);
      _timeUpdate.Validator = _errorValidator;
      _timeUpdate.DtpStartTime = dtpStartTime;
      _timeUpdate.DtpEndTime = dtpEndTime;
      _timeUpdate.DtpEndDate = dtpEndDate;
      _timeUpdate.SetChkStartTime(chkStartTime, true, false);
      _timeUpdate.SetChkEndDate(chkEndDate, true);
      _timeUpdate.SetChkUntilEndOfDay(chkUseEndOfDay, true, false);

      _utils = new OrderFormUtils();
      _utils.Init(context, errorProvider, _errorValidator, _timeUpdate);
      OrderUtils = _utils;
      _timeUpdate.OrderFormUtils = _utils;
      _utils.WarningValidator = _warningValidator;
      _utils.WarningProvider = warningProvider;
      // These controls are the ones ValidateAllControls walks when IOrderForm.ValidateFields runs.
      _utils.AddValidatedControls(cmbSymbol,
                                  nudOrderQty,
                                  cmbClient,
                                  nudMaxShow,
                                  txtPriceStopLoss,
                                  txtPriceSendOrderLoss, 
                                  txtPriceInitOrderLossInc,
                                  txtPriceStartGain,
                                  txtPriceSendOrderGain);
      _utils.ApplyDefaultValidatingSettings();
      _utils.ConfigureSymbolCtrl(cmbSymbol);
      _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient);
      // Each price box is tied to cmbSymbol so that its price rules follow the selected security.
      _utils.ConfigurePriceCtrl(txtPriceStopLoss, cmbSymbol);
      _utils.ConfigurePriceCtrl(txtPriceSendOrderLoss, cmbSymbol);
      _utils.ConfigurePriceCtrl(txtPriceInitOrderLossInc, cmbSymbol);
      _utils.ConfigurePriceCtrl(txtPriceStartGain, cmbSymbol);
      _utils.ConfigurePriceCtrl(txtPriceSendOrderGain, cmbSymbol);
      _utils.ConfigureQtyCtrl(nudOrderQty, cmbSymbol, OrderFormUtils.ValidationOptions.OnlyRolloverMultiple);
      // Runs after the quantity control's own validation, adding the fat-finger size check.
      nudOrderQty.PostValidation += _utils.ValidateQtyFatFinger;

      // Item order is a contract: index 0 is the fixed Px increment and index 1 the percentage.
      // ImportVirtualOrder, BuildVirtualOrder and UpdateHelp all address the items by these
      // indexes.
      cmbOrderLossInc.Items.Clear();
      cmbOrderLossInc.Items.Add(new DataItem<OrderLossIncType>(OrderLossIncType.Px, "Fixo (R$)"));
      cmbOrderLossInc.Items.Add(new DataItem<OrderLossIncType>(OrderLossIncType.Percentage, "Percentagem (%)"));

      AfterConstructorInit();
    }

    #region IOrderForm Members

    /// <summary>
    /// Returns whatever message text ValidateAllControls builds; the exception flag it sets is not
    /// passed on to the caller.
    /// </summary>
    string IOrderForm.ValidateFields()
    {
      bool hadException = false;
      return _utils.ValidateAllControls(this, ref hadException);
    }

    /// <summary>
    /// Maps the field names used by the importer onto this form's controls, sets their enabled
    /// state and shows the given text. It returns false for a name it does not know, so the caller
    /// can tell the field was not handled here.
    /// </summary>
    bool IOrderForm.EnableControl(string controlName, string text, bool enabled)
    {
      switch (controlName)
      {
        case "Symbol":
          cmbSymbol.Enabled = enabled;
          lblSymbol.Enabled = enabled;
          cmbSymbol.Text = text;
          break;

        case "OrderQty":
          var provider = im.Get<IFormatProvider>();
          nudOrderQty.Enabled = enabled;
          lblOrderQty.Enabled = enabled;
          decimal result;
          // The quantity changes only when the text parses as a decimal with the form's format
          // provider. For example, "100" sets 100, while a non-numeric marker leaves the current
          // value untouched.
          if (decimal.TryParse(text, System.Globalization.NumberStyles.Float, provider, out result))
          {
            nudOrderQty.Value = result;
            nudOrderQty.Text = text;
          }
          break;

        case "StopTriggerPx":
          txtPriceStopLoss.Enabled = enabled;
          lblPriceStopLoss.Enabled = enabled;
          txtPriceStopLoss.Text = text;
          break;

        case "StopSendPx":
          txtPriceSendOrderLoss.Enabled = enabled;
          lblPriceSendOrderLoss.Enabled = enabled;
          txtPriceSendOrderLoss.Text = text;
          break;

        case "GainTriggerPx":
          txtPriceStartGain.Enabled = enabled;
          lblPriceStartGain.Enabled = enabled;
          txtPriceStartGain.Text = text;
          break;

        case "GainSendPx":
          txtPriceSendOrderGain.Enabled = enabled;
          lblPriceSendOrderGain.Enabled = enabled;
          txtPriceSendOrderGain.Text = text;
          break;

        case "PriceInitOrderLossInc":
          txtPriceInitOrderLossInc.Enabled = enabled;
          lblPriceInitOrderLossInc.Enabled = enabled;
          txtPriceInitOrderLossInc.Text = text;
          break;

        case "OrderLossInc":
          txtOrderLossInc.Enabled = enabled;
          lblOrderLossInc.Enabled = enabled;
          txtOrderLossInc.Text = text;
          break;

        case "ClientAccount":
          lblClient.Enabled = enabled;
          cmbClient.Enabled = enabled;
          // The text becomes a new first item and is selected, so a value that is not in the
          // account list can still be shown. Each call adds one more item.
          cmbClient.Items.Insert(0, text);
          cmbClient.SelectedIndex = 0;
          cmbClient.Text = text;
          break;

        case "StartTime":
          StartTimeEnabled = enabled;
          chkStartTime.Text = Resources.StartTimeTitle + " " + text;
          // In a basket import a single space as custom format blanks the picker's display;
          // otherwise the picker is reset to today at midnight.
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

        case "EndTime":
          EndTimeEnabled = enabled;
          lblEndTime.Text = Resources.EndTimeTitle + " " + text;
          // The picker is adjusted only when the imported text is the MULTIPLE marker.
          if (text == VirtualOrderImporter.MULTIPLE)
          {
            if (ParentFrmOrder.IsBasketImport)
            {
              dtpEndTime.Format = DateTimePickerFormat.Custom;
              dtpEndTime.CustomFormat = " ";
            }
            else
            {
              var dtn = DateTime.Today;
              // Outside basket import, an end time equal to today's midnight is moved forward by
              // 10,000,000 ticks, which is one second, so it is not equal to the start.
              if (dtpEndTime.Value == dtn)
                dtpEndTime.Value = dtn.AddTicks(10000000);
            }
          }
          break;

        case "EndDate":
          EndDateEnabled = enabled;
          chkEndDate.Text = Resources.EndDateTitle + " " + text;
          // Makes _timeUpdate treat the end date as checked even though the user did not tick it
          // here.
          _timeUpdate.ForceCheckEndDate = true;
          if (text == VirtualOrderImporter.MULTIPLE)
          {
            if (ParentFrmOrder.IsBasketImport)
            {
              dtpEndDate.Format = DateTimePickerFormat.Custom;
              dtpEndDate.CustomFormat = " ";
            }
          }
          break;

        default:
          return false;
      }
      return true;
    }

    /// <summary>
    /// Accepted and ignored; this form serves only one strategy (see Handles).
    /// </summary>
    UiStrategy IOrderForm.Strategy { set { } }

    void IOrderForm.TicketClosed()
    {
    }

    /// <summary>
    /// Writes straight to the jump quantity control; BuildVirtualOrder reads it back as the single
    /// JumpQtys entry.
    /// </summary>
    int IOrderForm.JumpQty { set { nudJumpQty.Value = value; } }

    double IOrderForm.PriceLimit { set { } }

    void IOrderForm.NewVirtualOrder()
    {
      // After the shared reset, selects the fixed Px increment if no increment type is chosen, so
      // TicketParams and BuildVirtualOrder always see a selection.
      _utils.NewVirtualOrder();
      if (cmbOrderLossInc.SelectedIndex == -1)
        cmbOrderLossInc.SelectedIndex = 0;
    }

    /// <summary>
    /// The loaded order's client can't be changed here, and prices are rechecked at once so loaded
    /// values show their errors immediately.
    /// </summary>
    public override void SetVirtualOrderLoaded(VirtualOrder vo)
    {
      base.SetVirtualOrderLoaded(vo);
      cmbClient.Enabled = false;
      _loadedVirtualOrder = vo;
      ValidatePrices();
    }

    void IOrderForm.ImportVirtualOrder(VirtualOrder vo, ImportOptions options)
    {
      // Does nothing unless the EditedFields flag is set. A zero, null or empty field in vo means
      // "keep the current control value".
      if ((options & ImportOptions.EditedFields) == 0)
        return;

      var provider = im.Get<IFormatProvider>();

      if (vo.OrderSide != OrderSide.Undefined)
        ParentFrmOrder.OrderSide = vo.OrderSide;

      // The symbol is set before any price because PrintPrice formats each price using the symbol
      // text that is current at that moment.
      if (vo.Symbols.Count > 0)
        cmbSymbol.Text = vo.Symbols[0];

      if (vo.OrderQty != 0)
        nudOrderQty.Value = vo.OrderQty;

      if (vo.BVSPAccount != null || vo.BMFAccount != null)
        _utils.AssignClientAccount(cmbClient, vo.BVSPAccount, vo.BMFAccount, Resources.ImportVirtualOrder);

      if (vo.PriceStopLoss != 0)
        txtPriceStopLoss.Text = _utils.PrintPrice(cmbSymbol.Text, vo.PriceStopLoss);

      if (vo.PriceSendOrderLoss != 0)
        txtPriceSendOrderLoss.Text = _utils.PrintPrice(cmbSymbol.Text, vo.PriceSendOrderLoss);

      if (vo.PriceStartGain != 0)
        txtPriceStartGain.Text = _utils.PrintPrice(cmbSymbol.Text, vo.PriceStartGain);

      if (vo.PriceSendOrderGain != 0)
        txtPriceSendOrderGain.Text = _utils.PrintPrice(cmbSymbol.Text, vo.PriceSendOrderGain);

      if (vo.PriceInitOrderLossInc != 0)
        txtPriceInitOrderLossInc.Text = _utils.PrintPrice(cmbSymbol.Text, vo.PriceInitOrderLossInc);

      if (vo.JumpQtys.Count > 0)
        nudJumpQty.Value = vo.JumpQtys[0];

      chkAddDirect.Checked = vo.AddDirects;

      // When both increments are non-zero, money wins and percentage is ignored. BuildVirtualOrder
      // zeroes the other one, so an order built here never carries both.
      if (vo.OrderLossIncMoney != 0)
      {
        cmbOrderLossInc.SelectedIndex = 0;
        txtOrderLossInc.Text = _utils.PrintPrice(cmbSymbol.Text, vo.OrderLossIncMoney);
      }
      else if (vo.OrderLossIncPerc != 0)
      {
        cmbOrderLossInc.SelectedIndex = 1;
        // A percentage is printed as a plain number with the form's format provider, not with the
        // symbol's price formatting.
        txtOrderLossInc.Text = vo.OrderLossIncPerc.ToString(provider);
      }

      _timeUpdate.Import(vo);
      _timeUpdate.ImportEndDayTime(vo);

      // Only the first MaxShows entry is used; a null or empty list leaves nudMaxShow as it is.
      if (vo.MaxShows != null && vo.MaxShows.Count >= 1)
        nudMaxShow.Value = vo.MaxShows[0];
    }

    /// <summary>
    /// Starts from a new VirtualOrder made from the loaded order when one exists, so disabled or
    /// empty fields keep the loaded values instead of defaults.
    /// </summary>
    VirtualOrder IOrderForm.BuildVirtualOrder(ExportOptions options)
    {
      VirtualOrder vo;
      if (_loadedVirtualOrder != null)
        vo = new VirtualOrder(_loadedVirtualOrder);
      else
        vo = new VirtualOrder();

      vo.TargetStrategy = StrategyAlgorithm.BROKER_STRATEGY_STOP_GAIN;
      vo.OrderSide = ParentFrmOrder.OrderSide;

      // Symbols is always cleared. When cmbSymbol is disabled the order leaves with no symbol, and
      // its legs keep whatever they held before.
      vo.Symbols.Clear();
      if (cmbSymbol.Enabled)
      {
        vo.Symbols.Add(cmbSymbol.Text);
        vo.LegSymbols.Clear();
        vo.LegSides.Clear();
        _utils.AddRolloverLegs(cmbSymbol.Text, ParentFrmOrder.OrderSide, ref vo);
      }

      if (nudOrderQty.Enabled)
        vo.OrderQty = _utils.ParseIntOrDefault(nudOrderQty.Text, 0);

      // Skipped when the parent has disabled the ClientAccount field, so the account stays as
      // loaded.
      if (!ParentFrmOrder.DisabledControls.ContainsKey("ClientAccount"))
        _utils.GetClientAccount(cmbClient, ref vo);

      // Each price is written only when its box is enabled and non-empty. Text that doesn't parse
      // is written as 0.
      if (txtPriceStopLoss.Enabled && txtPriceStopLoss.Text.Length > 0)
        vo.PriceStopLoss = _utils.ParseFloatOrDefault(txtPriceStopLoss.Text, 0);

      if (txtPriceSendOrderLoss.Enabled && txtPriceSendOrderLoss.Text.Length > 0)
        vo.PriceSendOrderLoss = _utils.ParseFloatOrDefault(txtPriceSendOrderLoss.Text, 0);

      if (txtPriceStartGain.Enabled && txtPriceStartGain.Text.Length > 0)
        vo.PriceStartGain = _utils.ParseFloatOrDefault(txtPriceStartGain.Text, 0);

      if (txtPriceSendOrderGain.Enabled && txtPriceSendOrderGain.Text.Length > 0)
        vo.PriceSendOrderGain = _utils.ParseFloatOrDefault(txtPriceSendOrderGain.Text, 0);

      if (txtPriceInitOrderLossInc.Enabled && txtPriceInitOrderLossInc.Text.Length > 0)
        vo.PriceInitOrderLossInc = _utils.ParseFloatOrDefault(txtPriceInitOrderLossInc.Text, 0);

      // JumpQtys is always replaced by exactly one entry; an unparseable box gives 0.
      vo.JumpQtys.Clear();
      vo.JumpQtys.Add(_utils.ParseIntOrDefault(nudJumpQty.Text, 0));
      vo.AddDirects = chkAddDirect.Checked;

      // Only the mode chosen in cmbOrderLossInc gets the value and the other is zeroed. For
      // example, index 1 with text "2" gives Perc=2 and Money=0.
      if (txtOrderLossInc.Enabled && txtOrderLossInc.Text.Length > 0)
      {
        if (cmbOrderLossInc.SelectedIndex == 0)
        {
          vo.OrderLossIncMoney = _utils.ParseFloatOrDefault(txtOrderLossInc.Text, 0);
          vo.OrderLossIncPerc = 0;
        }
        else
        {
          vo.OrderLossIncPerc = _utils.ParseFloatOrDefault(txtOrderLossInc.Text, 0);
          vo.OrderLossIncMoney = 0;
        }
      }

      // Start and end times are always taken from the pickers, but the end day only when the date
      // picker is enabled and checked.
      vo.StartTime = dtpStartTime.Value;
      vo.Endtime = dtpEndTime.Value;
      if (dtpEndDate.Enabled && chkEndDate.Checked)
        vo.EndDayTime = _timeUpdate.EndDayTime;

      // MaxShows ends empty unless the checkbox is ticked, in which case it holds one value.
      vo.MaxShows.Clear();
      if (chkMaxShow.Checked)
        vo.MaxShows.Add(_utils.ParseLongOrDefault(nudMaxShow.Text, 0));

      return vo;
    }


    IEnumerable<string> IOrderForm.Symbols
    {
      get { return new[] { cmbSymbol.Text }; }
      // Only the first value is used; an empty sequence makes First throw.
      set { cmbSymbol.Text = value.First(); }
    }

    List<SymbolType> IOrderForm.SymbolTypes
    {
      get
      {
        var result = new List<SymbolType>(1);
        // GetSymbolType yields a nullable type; when it has no value the list holds
        // SymbolType.Unknown.
        result.Add(cmbSymbol.Text.GetSymbolType().GetValueOrDefault(SymbolType.Unknown));
        return result;
      }
      set
      {
        if (value.Count >= 1)
          _utils.SetSymbolType(cmbSymbol, value[0]);
      }
    }

    IEnumerable<string> IOrderForm.LegsDescription { get { return ((IOrderForm)this).Symbols; } }

    string IOrderForm.ClientAccount
    {
      set
      {
        DataItem<string>.SetSelectedItemOrText(cmbClient, value);
      }
    }

    bool IOrderForm.Visible
    {
      get
      {
        return Visible;
      }
      set
      {
        this.Visible = value;
      }
    }

    bool IOrderForm.AllowResizing
    {
      get
      {
        return false;
      }
    }

    bool IOrderForm.Proclaim
    {
      get
      {
        return true;
      }
      set
      {
      }
    }

    void IOrderForm.UpdateForm()
    {
      UpdateLabels();
      UpdateHelp();
    }

    List<SpreadMethod> IOrderForm.HiddenSpreadMethods
    {
      get 
      { 
        return new List<SpreadMethod>(); 
      }
      set 
      { 
      }
    }

    bool IOrderForm.Handles(UiStrategy strategy)
    {
      return Handles(strategy);
    }

    #endregion

    #region PUBLIC MEMBERS

    /// <summary>
    /// The base is assigned first so ParentFrmOrder reads the new parent. Labels are built before
    /// help because UpdateHelp copies label texts into the help. Each assignment adds another
    /// OrderSideChanged handler.
    /// </summary>
    public override FrmOrder ParentFrmOrder
    {
      set
      {
        base.ParentFrmOrder = value;
        _utils.ParentFrmOrder = value;
        ParentFrmOrder.OrderSideChanged += OnOrderSideChanged;
        UpdateLabels();
        UpdateHelp();
        CreateNavigator();
      }
    }


    public override Dictionary<string, string> TicketParams
    {
      get
      {
        var result = new Dictionary<string, string>();
        // Reports the selected increment type by its enum name, the same form the setter parses
        // back.
        var incType = (DataItem<OrderLossIncType>)cmbOrderLossInc.SelectedItem;
        result["OrderLossInc"] = incType.Value.ToString();
        return result;
      }

      set
      {
        // A missing key falls back to the fixed Px item. A name that is not an OrderLossIncType
        // member makes Enum.Parse throw.
        var orderLossIncStr = value.Get("OrderLossInc");
        if (orderLossIncStr != null)
        {
          var orderLossInc = (OrderLossIncType)Enum.Parse(typeof(OrderLossIncType), orderLossIncStr);
          DataItem<OrderLossIncType>.SetSelectedItem(cmbOrderLossInc, orderLossInc);
        }
        else
        {
          cmbOrderLossInc.SelectedIndex = 0;
        }
      }
    }

    /// <summary>
    /// Undefined is the value LossIncType returns when the combo has no usable selection.
    /// </summary>
    public enum OrderLossIncType
    {
      Undefined = 0,
      Px = 1,
      Percentage = 2
    }

    /// <summary>
    /// Retorna as colunas default do MultiEdit
    /// </summary>
    public List<string> GetMultiEditColumnDefault()
    {
      return new List<string> { "Side", "Symbol", "OrderQty", "BuySymbol", "SellSymbol" };
    }

    /// <summary>
    /// This form has a single leg, so only index 0 is accepted; any other index is logged and
    /// ignored.
    /// </summary>
    public void SetQuantity(int legIndex, double qty)
    {
      if (legIndex == 0)
        nudOrderQty.Value = (decimal)qty;
      else
        Log.Error("Invalid legIndex={0} in FrmStopLossStartGain", legIndex);
    }

    /// <summary>
    /// Cria um lock para que nenhum evento de auto update seja feito enquanto
    /// essa lock estiver em uso.
    /// </summary>
    /// <returns>
    /// Nulo pois as boletas de strategia não suportam atualizações automaticas.
    /// Necessario para a interface.
    /// </returns>
    public IDisposable CreateSelfUpdateLock()
    {
      return null;
    }

    public void UpdateFormSize()
    {
      // Nada a fazer até o momento. Sendo preenchido apenas para cumprir interface.
    }

    #endregion

    /// <summary>
    /// Reads the selected increment type, or Undefined when nothing is selected.
    /// </summary>
    public OrderLossIncType LossIncType
    {
      get
      {
        return cmbOrderLossInc.GetSelectedItemOrDefault(OrderLossIncType.Undefined);
      }
    }

    public static bool Handles(UiStrategy strategy)
    {
      if (strategy == UiStrategy.StopLossStartGain) return true;
      return false;
    }

    public override bool IsMultiEditSupported()
    {
      return true;
    }

    /// <summary>
    /// Registers each control with its column key. Titles are read from the labels' current text,
    /// so they reflect whatever UpdateLabels last wrote.
    /// </summary>
    public override bool InitMultiEdit(IMultiEdit multiEdit)
    {
      multiEdit.AddColumnControl(cmbSymbol, "Symbol", lblSymbol.Text, MultiEditOptions.UseTextBox);
      
      multiEdit.AddColumnControl(nudOrderQty, "OrderQty", lblOrderQty.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(cmbClient, "Client", lblClient.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(nudJumpQty, "JumpQty", lblJumpQty.Text, MultiEditOptions.UseTextBox);

      multiEdit.AddColumnControl(txtPriceStopLoss, "PriceStopLoss", lblPriceStopLoss.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(txtPriceSendOrderLoss, "PriceSendOrderLoss", lblPriceSendOrderLoss.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(txtPriceInitOrderLossInc, "PriceInitOrderLossInc", lblPriceInitOrderLossInc.Text, MultiEditOptions.UseTextBox);

      multiEdit.AddColumnControl(nudMaxShow, "MaxShow", lblMaxShow.Text, MultiEditOptions.UseTextBox);

      multiEdit.AddColumnControl(txtPriceStartGain, "PriceStartGain", lblPriceStartGain.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(txtPriceSendOrderGain, "PriceSendOrderGain", lblPriceSendOrderGain.Text, MultiEditOptions.UseTextBox);
      
      multiEdit.AddColumnControl(txtOrderLossInc, "OrderLossInc", lblOrderLossInc.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(cmbOrderLossInc, "OrderLossIncType", Resources.OrderLossIncTypeTitle, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(chkAddDirect, "AddDirect", chkAddDirect.Text, MultiEditOptions.UseTextBox);

      multiEdit.AddColumnControl(dtpStartTime, "StartTime", Resources.StartTimeTitle, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(dtpEndTime, "EndTime", Resources.EndTimeTitle, MultiEditOptions.UseTextBox);
      
      return true;
    }

    /// <summary>
    /// Enables or disables the start-time checkbox and picker together; the getter reads only the
    /// picker.
    /// </summary>
    internal bool StartTimeEnabled
    {
      get { return dtpStartTime.Enabled; }
      set
      {
        chkStartTime.Enabled = value;
        dtpStartTime.Enabled = value;
      }
    }

    /// <summary>
    /// True when either the end-time picker or the end-of-day checkbox is enabled, so one enabled
    /// control is enough.
    /// </summary>
    internal bool EndTimeEnabled
    {
      get { return dtpEndTime.Enabled || chkUseEndOfDay.Enabled; }
      set
      {
        lblEndTime.Enabled = value;
        dtpEndTime.Enabled = value;
        chkUseEndOfDay.Enabled = value;
      }
    }

    internal bool EndDateEnabled
    {
      get { return dtpEndDate.Enabled; }
      set
      {
        chkEndDate.Enabled = value;
        dtpEndDate.Enabled = value;
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
    }

    /// <summary>
    /// A side suffix is added only for Buy or Sell; any other side, or no parent, leaves the stop
    /// and gain trigger labels without it. For Buy the stop trigger reads StopTrigger + " " + Buy1
    /// + " ($)".
    /// </summary>
    void UpdateLabels()
    {
      var lblSide = "";
      if (ParentFrmOrder != null)
      {
        switch (ParentFrmOrder.OrderSide)
        {
          case OrderSide.Buy: lblSide = " " + Resources.Buy1; break;
          case OrderSide.Sell: lblSide = " " + Resources.Sell1; break;
        }
      }
      lblPriceStopLoss.Text = Resources.StopTrigger + lblSide + " ($)";
      lblPriceSendOrderLoss.Text = Resources.StopSend + " ($) ";

      lblPriceStartGain.Text = Resources.PriceStartGainTitle + lblSide + " ($)";
      lblPriceSendOrderGain.Text = Resources.PriceSendOrderGainTitle + " ($)";

      lblEndTime.Text = Resources.EndTimeTitle;
    }

    void UpdateHelp()
    {
      // Sell is the default side for the help wording when there is no parent form.
      var orderSide = OrderSide.Sell;
      var frmOrder = ParentFrmOrder;
      if (frmOrder != null)
        orderSide = frmOrder.Side;

      // Changing the Help according to other controls.
      var onlineHelp = ParentFrmOrder.OnlineHelp;
      
      onlineHelp.SetHelpText(cmbSymbol, OnlineHelpTexts.Symbol);
      onlineHelp.SetRelatedControl(cmbSymbol, lblSymbol);

      onlineHelp.SetHelpText(nudOrderQty, OnlineHelpTexts.OrderQty);
      onlineHelp.SetRelatedControl(nudOrderQty, lblOrderQty);

      onlineHelp.SetHelpText(cmbClient, OnlineHelpTexts.ClientAccount);
      onlineHelp.SetRelatedControl(cmbClient, lblClient);

      onlineHelp.SetHelpText(nudJumpQty, OnlineHelpTexts.JumpQtyStopLoss);
      onlineHelp.SetRelatedControl(nudJumpQty, lblJumpQty);

      // The mandatory/optional notes quote other fields' label texts, which is why UpdateLabels
      // has to run before this method.
      onlineHelp.SetHelpText(txtPriceStopLoss,
                             Resources.StopTrigger + " ($)",
                             Resources.PriceStopLossHelp, 
                            "(" + string.Format(Resources.OptionalIfXIsInformed, lblPriceStartGain.Text) + ")");
      onlineHelp.SetRelatedControl(txtPriceStopLoss, lblPriceStopLoss);
      
      onlineHelp.SetHelpText(txtPriceSendOrderLoss,
                             lblPriceSendOrderLoss.Text,
                             Resources.PriceSendOrderLossHelp, 
                             "(" + string.Format(Resources.MandatoryIfXIsInformed, lblPriceStopLoss.Text) + ")");
      onlineHelp.SetRelatedControl(txtPriceSendOrderLoss, lblPriceSendOrderLoss);

      onlineHelp.SetHelpText(txtPriceStartGain,
                             lblPriceStartGain.Text,
                             Resources.PriceStartGainHelp, 
                             "(" + string.Format(Resources.OptionalIfXIsInformed, lblPriceStopLoss.Text) + ")");
      onlineHelp.SetRelatedControl(txtPriceStartGain, lblPriceStartGain);

      onlineHelp.SetHelpText(txtPriceSendOrderGain,
                             lblPriceSendOrderGain.Text,
                             Resources.PriceSendOrderGainHelp, 
                             "(" + string.Format(Resources.MandatoryIfXIsInformed, lblPriceStartGain.Text) + ")");
      onlineHelp.SetRelatedControl(txtPriceSendOrderGain, lblPriceSendOrderGain);

      // Placeholders: {0} is the increment label, {1} and {2} are the two combo items, and {3} to
      // {7} are side-dependent words. For Buy the text says stops are lowered when the last trade
      // falls below the start price; for Sell they are raised when it rises above it.
      var incText =
        "Numa operação de {3}, sempre que o preço do últ. negócio {4} valor todos os parâmetros de Stop serão {6} de '{0}'. " +
        "Caso o tipo de incremento seja '{1}' o valor será {5}. " + 
        "Caso o tipo de incremento seja '{2}', o valor será aplicado como uma percentagem. " +
        "Numa operação de {7} ocorrerá o inverso.";
      // Items[0] and Items[1] are indexed directly, so this relies on the two items the
      // constructor adds.
      incText = string.Format(incText,
                              lblOrderLossInc.Text,
                              cmbOrderLossInc.Items[0],
                              cmbOrderLossInc.Items[1],
                              orderSide == OrderSide.Buy ? "compra" : "venda",
                              orderSide == OrderSide.Buy ? "ficar abaixo deste" : "superar este",
                              orderSide == OrderSide.Buy ? "subtraído" : "somado",
                              orderSide == OrderSide.Buy ? "decrementados" : "incrementados",
                              orderSide == OrderSide.Buy ? "venda" : "compra");

      onlineHelp.SetHelpText(txtPriceInitOrderLossInc,
                             lblPriceInitOrderLossInc.Text,
                             "Preço de inicio do incremento dos parâmetros de Stop Loss.\\line " + incText, 
                             "(Opcional, não pode ser combinado com '" + lblPriceStartGain.Text + "')");
      onlineHelp.SetRelatedControl(txtPriceInitOrderLossInc, lblPriceInitOrderLossInc);
      
      onlineHelp.SetHelpText(txtOrderLossInc,
                             lblOrderLossInc.Text,
                             "Preço a incrementar dos parâmetros de Stop Loss.\\line " + incText,
                             "(Obrigatório, se '" + lblPriceInitOrderLossInc.Text + "' for selecionado)");
      onlineHelp.SetRelatedControl(txtOrderLossInc, lblOrderLossInc);

      onlineHelp.SetHelpText(lblMaxShow, lblMaxShow.Text, Resources.MaxShowExchangeHelp, OnlineHelpTexts.Optional);
      onlineHelp.SetHelpText(chkAddDirect, chkAddDirect.Text, Resources.AddDirectsHelp, OnlineHelpTexts.Optional);

      onlineHelp.SetHelpText(dtpStartTime, OnlineHelpTexts.StartTime);
      onlineHelp.SetHelpText(dtpEndTime, OnlineHelpTexts.EndTime);
      onlineHelp.SetHelpText(dtpEndDate, OnlineHelpTexts.EndDate);

      onlineHelp.SetHelpText(cmbOrderLossInc,
                             "Método de incremento",
                              "Método de incremento dos parâmetros de stop. " +
                              "Pode ser um incremento fixo (R$) ou percentual (%).",
                              "(Obrigatório)");

      // Link para o About da Strategy
      onlineHelp.SetHelpText(lblAboutStrategy,
                             "Sobre 'StopLoss / Take Profit'",
                             "Permite a definição de preços para stop loss ou take profit. " +
                             "Estas ordens serão lançadas na direção da boleta.",
                             null
                            );

      // Applies all the texts set above to the help display.
      onlineHelp.RefreshText();
    }

    /// <summary>
    /// Sets the keyboard order from the form's own fields through to the parent's strategy control
    /// and buy/sell buttons.
    /// </summary>
    void CreateNavigator()
    {
      var nav = new AutoKeyboardNavigator();
      nav.ParentForm = ParentFrmOrder;
      nav.AddControl(cmbSymbol);
      nav.AddControl(nudOrderQty);
      nav.AddControl(cmbClient);
      nav.AddControl(txtPriceStopLoss);
      nav.AddControl(txtPriceSendOrderLoss);
      nav.AddControl(txtPriceInitOrderLossInc);
      nav.AddControl(txtPriceStartGain);
      nav.AddControl(txtPriceSendOrderGain);
      nav.AddControl(txtOrderLossInc);
      nav.AddControl(cmbOrderLossInc);
      nav.AddControl(dtpStartTime);
      nav.AddControl(dtpEndTime);
      nav.AddControl(chkUseEndOfDay);
      nav.AddControl(chkStartTime);
      nav.AddControl(ParentFrmOrder.StrategyControl);
      nav.AddControl(ParentFrmOrder.RbtBuy);
      nav.AddControl(ParentFrmOrder.RbtSell);
    }

    /// <summary>
    /// Every price and increment box runs the full ValidatePrices because the rules link the
    /// fields. For example, typing a start gain changes the error state of the stop boxes.
    /// </summary>
    void txtPriceStopLoss_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      ValidatePrices();
    }

    void txtPriceSendOrderLoss_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      ValidatePrices();
    }

    void txtPriceStartGain_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      ValidatePrices();
    }

    void txtPriceSendOrderGain_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      ValidatePrices();
    }

    void txtPriceInitOrderLossInc_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      ValidatePrices();
    }

    void txtOrderLossInc_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      ValidatePrices();
    }

    /// <summary>
    /// First works out which groups are in use and marks which boxes must or must not be empty. It
    /// then parses every box, with double.MinValue as the "blank or unparseable" sentinel, and
    /// checks price ordering by side. Finally it clears errors on disabled boxes.
    /// </summary>
    void ValidatePrices()
    {
      var protocolVersion = ProtocolVersion;

      var stopTriggerActive = false;
      var stopIncrementalActive = false;

      var gainTriggerActive = false;
      // A group counts as active as soon as either of its two boxes has any text, even text that
      // won't parse.
      if (txtPriceStartGain.Text.Length != 0 || txtPriceSendOrderGain.Text.Length != 0)
        gainTriggerActive = true;
      if (txtPriceStopLoss.Text.Length != 0 || txtPriceSendOrderLoss.Text.Length != 0)
        stopTriggerActive = true;
      if (txtPriceInitOrderLossInc.Text.Length != 0 || txtOrderLossInc.Text.Length != 0)
        stopIncrementalActive = true;

      // A filled gain group requires the stop trigger, stop send and both increment boxes to be
      // empty.
      if (gainTriggerActive)
      {
        _errorValidator.ValidateEmpty(txtPriceStopLoss, txtPriceStopLoss.Text);
        string mustBeEmpty = string.Format(Resources.FieldMustBeEmptyWhenXIsFilled, lblPriceStartGain.Text);
        _errorValidator.ValidateEmpty(txtPriceInitOrderLossInc, txtPriceInitOrderLossInc.Text, mustBeEmpty);
        _errorValidator.ValidateEmpty(txtOrderLossInc, txtOrderLossInc.Text, mustBeEmpty);
        _errorValidator.ValidateEmpty(txtPriceStopLoss, txtPriceStopLoss.Text);
        _errorValidator.ValidateEmpty(txtPriceSendOrderLoss, txtPriceSendOrderLoss.Text);
      }
      if (stopTriggerActive)
      {
        _errorValidator.ValidateEmpty(txtPriceStartGain, txtPriceStartGain.Text);
        _errorValidator.ValidateEmpty(txtPriceSendOrderGain, txtPriceSendOrderGain.Text);
      }
      // With neither trigger group filled, all four trigger and send boxes are flagged as
      // required, so the user must fill one group. Increment boxes alone don't count.
      if (!stopTriggerActive && !gainTriggerActive)
      {
        _errorValidator.ValidateNotEmpty(txtPriceStopLoss, txtPriceStopLoss.Text);
        _errorValidator.ValidateNotEmpty(txtPriceSendOrderLoss, txtPriceSendOrderLoss.Text);
        _errorValidator.ValidateNotEmpty(txtPriceStartGain, txtPriceStartGain.Text);
        _errorValidator.ValidateNotEmpty(txtPriceSendOrderGain, txtPriceSendOrderGain.Text);
      }

      // An increment in use must be strictly greater than zero.
      if (stopIncrementalActive)
      {
        _errorValidator.ValidateDouble(txtOrderLossInc, txtOrderLossInc.Text, Validator.Compare.IsGreater, 0);
      }

      double orderLossIncPricePx = _utils.ParseDouble(txtPriceInitOrderLossInc.Text, double.MinValue);
      double orderLossIncPricePerc = _utils.ParseDouble(txtOrderLossInc.Text, double.MinValue);
      
      double priceStartGain = _utils.ParseDouble(txtPriceStartGain.Text, double.MinValue);
      double priceSendOrderGain = _utils.ParseDouble(txtPriceSendOrderGain.Text, double.MinValue);

      double priceStopLoss = _utils.ParseDouble(txtPriceStopLoss.Text, double.MinValue);
      double priceSendOrderLoss = _utils.ParseDouble(txtPriceSendOrderLoss.Text, double.MinValue);

      // Prices must be above 0 unless the security allows negative prices; then the lower bound
      // becomes negative infinity and never fails.
      double minPx = 0;
      var security = FeedDataMngr.GetSecurityBySymbolOrDefault(cmbSymbol.Text.Trim());
      if (security.AllowNegativePx)
        minPx = double.NegativeInfinity;

      if (stopTriggerActive)
      {
        if (ParentFrmOrder.OrderSide == OrderSide.Buy)
        {
          // For Buy the stop trigger must exceed the highest of the filled increment-start price,
          // start gain and minPx. For example, start 25 and gain blank give Max(Max(25, MinValue),
          // 0) = 25, so the trigger must be > 25.
          ValidateDouble(txtPriceStopLoss, Validator.Compare.IsGreater, Max(orderLossIncPricePx, priceStartGain, minPx));
          ValidateDouble(txtPriceSendOrderLoss, Validator.Compare.IsGreater, minPx);
        }
        else
        {
          ValidateDouble(txtPriceSendOrderLoss, Validator.Compare.IsGreater, 0);
          // For Sell the stop trigger must lie between 0 and the lower of increment start and
          // start gain. If both are blank, Min returns the sentinel and only the > 0 check runs.
          ValidateDouble(txtPriceStopLoss, Validator.Compare.IsGreater, 0, Validator.Compare.IsLess, Min(orderLossIncPricePx, priceStartGain));
        }
      }

      if (gainTriggerActive)
      {
        if (ParentFrmOrder.OrderSide == OrderSide.Buy)
        {
          ValidateDouble(txtPriceSendOrderGain, Validator.Compare.IsGreater, minPx);
          // For Buy the start gain must be below the stop trigger. A blank stop trigger is the
          // sentinel, so only the lower bound is checked.
          ValidateDouble(txtPriceStartGain, Validator.Compare.IsGreater, minPx, Validator.Compare.IsLess, priceStopLoss);
        }
        else
        {
          ValidateDouble(txtPriceSendOrderGain, Validator.Compare.IsGreater, minPx);
          ValidateDouble(txtPriceStartGain, Validator.Compare.IsGreater, priceStopLoss);
        }
        // Repeats the lower-bound checks for both gain boxes whatever the side.
        ValidateDouble(txtPriceStartGain, Validator.Compare.IsGreater, minPx);
        ValidateDouble(txtPriceSendOrderGain, Validator.Compare.IsGreater, minPx);
      }
      else if (stopIncrementalActive)
      {
        // With protocol version 92 or higher, when ValidateEmpty on the increment-start box
        // returns true, the start price gets no range check. Otherwise it must sit on the correct
        // side of the stop trigger for the order side.
        if (protocolVersion >= 92 && _errorValidator.ValidateEmpty(txtPriceInitOrderLossInc))
        {
        }
        else
        {
          if (ParentFrmOrder.OrderSide == OrderSide.Buy)
          {
            ValidateDouble(txtPriceInitOrderLossInc, Validator.Compare.IsGreater, minPx, Validator.Compare.IsLess, priceStopLoss);
          }
          else
          {
            ValidateDouble(txtPriceInitOrderLossInc, Validator.Compare.IsGreater, priceStopLoss);
          }
        }
      }
      
      // Runs last so that each disabled box ends with ValidateSuccess as its final outcome,
      // whatever the checks above set.
      if (!txtPriceStopLoss.Enabled)
        _errorValidator.ValidateSuccess(txtPriceStopLoss);
      if (!txtPriceSendOrderLoss.Enabled)
        _errorValidator.ValidateSuccess(txtPriceSendOrderLoss);
      if (!txtPriceStartGain.Enabled)
        _errorValidator.ValidateSuccess(txtPriceStartGain);
      if (!txtPriceSendOrderGain.Enabled)
        _errorValidator.ValidateSuccess(txtPriceSendOrderGain);
    }

    /// <summary>
    /// double.MinValue marks a blank value, so it loses to any real number. For example,
    /// Max(MinValue, 12) = 12, and Max(MinValue, MinValue) stays MinValue.
    /// </summary>
    double Max(double a, double b)
    {
      if (a == double.MinValue)
        return b;
      if (b == double.MinValue)
        return a;
      return Math.Max(a, b);
    }

    /// <summary>
    /// Applied left to right. With a and b both blank, Max(Max(MinValue, MinValue), 0) returns 0.
    /// </summary>
    double Max(double a, double b, double c)
    {
      return Max(Max(a, b), c);
    }

    /// <summary>
    /// Mirror of Max: a blank value is ignored and the other one returned, including the sentinel
    /// itself when both are blank.
    /// </summary>
    double Min(double a, double b)
    {
      if (a == double.MinValue)
        return b;
      if (b == double.MinValue)
        return a;
      return Math.Min(a, b);
    }

    /// <summary>
    /// Skips the check entirely when the bound is the blank sentinel.
    /// </summary>
    void ValidateDouble(TextBox control, Validator.Compare comp0, double val0)
    {
      if (val0 != double.MinValue)
        _errorValidator.ValidateDouble(control, control.Text, comp0, val0);
    }

    /// <summary>
    /// Uses both bounds when both are real, otherwise whichever one is real, and nothing when both
    /// are blank.
    /// </summary>
    void ValidateDouble(TextBox control, Validator.Compare comp0, double val0, Validator.Compare comp1, double val1)
    {
      if (val0 != double.MinValue && val1 != double.MinValue)
        _errorValidator.ValidateDouble(control, control.Text, comp0, val0, comp1, val1);
      else if (val0 != double.MinValue)
        _errorValidator.ValidateDouble(control, control.Text, comp0, val0);
      else if (val1 != double.MinValue)
        _errorValidator.ValidateDouble(control, control.Text, comp1, val1);
    }

    void ValidateIncreasingPrices(float minValue, TextBox txt0, TextBox txt1, Validator.Compare comp0, Validator.Compare comp1)
    {
      ValidateIncreasingPrices(minValue, new[] { txt0, txt1 }, new[] { comp0, comp1 });
    }

    void ValidateIncreasingPrices(float minValue, TextBox txt0, TextBox txt1, TextBox txt2, Validator.Compare comp0, Validator.Compare comp1, Validator.Compare comp2)
    {
      ValidateIncreasingPrices(minValue, new[] { txt0, txt1, txt2 }, new[] { comp0, comp1, comp2 });
    }

    void ValidateIncreasingPrices(float minValue, TextBox txt0, TextBox txt1, TextBox txt2, TextBox txt3, Validator.Compare comp0, Validator.Compare comp1, Validator.Compare comp2, Validator.Compare comp3)
    {
      ValidateIncreasingPrices(minValue, new[] { txt0, txt1, txt2, txt3 }, new[] { comp0, comp1, comp2, comp3 });
    }

    /// <summary>
    /// Checks a chain of boxes. Each box is compared with the running minValue and, when the next
    /// box has a value, with that value using the reversed comparer. The box's own value then
    /// becomes the new minValue. For example, with minValue 0, boxes "10" and "12" and IsGreater
    /// twice, the first must be &gt; 0 and &lt; 12, and the second &gt; 10.
    /// </summary>
    void ValidateIncreasingPrices(float minValue, TextBox[] txts, Validator.Compare[] comparers)
    {
      for (int i = 0; i < txts.Length; i++)
      {
        float nextMinVal = float.MaxValue;
        var comp = comparers[i];
        Validator.Compare comp1 = Validator.Compare.IsLess;
        if (i < txts.Length - 1 && txts[i + 1] != null)
        {
          // An empty or unparseable next box yields float.MaxValue, the default passed in, which
          // leads to the one-sided check below.
          nextMinVal = _utils.ParseFloatOrDefault(txts[i + 1].Text, float.MaxValue);
          switch (comparers[i + 1])
          {
            case Validator.Compare.IsGreater: comp1 = Validator.Compare.IsLess; break;
            case Validator.Compare.IsGreaterOrEqual: comp1 = Validator.Compare.IsLessOrEqual; break;
            case Validator.Compare.IsLess: comp1 = Validator.Compare.IsGreater; break;
            case Validator.Compare.IsLessOrEqual: comp1 = Validator.Compare.IsGreaterOrEqual; break;
          }
        }
        if (txts[i] != null)
        {
          if (nextMinVal == float.MaxValue)
            _errorValidator.ValidateDouble(txts[i], txts[i].Text, comp, minValue);
          else
            _errorValidator.ValidateDouble(txts[i], txts[i].Text, comp, minValue, comp1, nextMinVal);
          try
          {
            // A box that doesn't parse keeps the previous minValue, so the chain continues from
            // the last good price.
            minValue = _utils.ParseFloatOrDefault(txts[i].Text, minValue);
          }
          catch
          {
            // Ignoring the parse exception.
          }
        }
      }
    }

    /// <summary>
    /// Side-dependent ordering rules flip with the side, so prices are rechecked whenever the
    /// parent's side changes.
    /// </summary>
    void OnOrderSideChanged()
    {
      ValidatePrices();
    }

    void FrmStopLossStartGain_Load(object sender, EventArgs e)
    {
      // Below protocol version 84 the end date is forced off, and BuildVirtualOrder then omits
      // EndDayTime.
      if (ProtocolVersion < 84)  //Antigo EndDate do StopGain antes de 18/12/19
      {
        chkEndDate.Checked = false;
        chkEndDate.Enabled = false;
        dtpEndDate.Enabled = false;
      }
    }

    /// <summary>
    /// Client accounts and time pickers are refreshed only once the form is visible.
    /// </summary>
    void FrmStopLossStartGain_Shown(object sender, EventArgs e)
    {
      _utils.UpdateClientAccounts();
      _timeUpdate.InitAfterShown();
    }

    void cmbSymbol_TextChanged(object sender, EventArgs e)
    {
      UpdateCmbOrderLossInc();
    }

    void UpdateCmbOrderLossInc()
    {
    }

    /// <summary>
    /// Handles the symbol's ValidSecuritySet event. The exchange flags are set before
    /// UpdateClientAccounts so the account list matches the new symbol's exchange, then exchange
    /// permissions are checked.
    /// </summary>
    void cmbSymbol_Validating(object sender, ISecurity sec, ISecurity prevSec)
    {
      _utils.ForceHasBvsp = sec.IsBvsp;
      _utils.ForceHasBmf = sec.IsBmf;
      _utils.UpdateClientAccounts();
      
      _utils.ValidateSymbolExchangePermissions(cmbSymbol);
    }

    void lblAboutStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      Process.Start("https://support.example/articles/stop-loss-take-profit");
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Owns the two ErrorProviders, which are built with this container and released through it in
    /// Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblSymbol;
    private CmbSymbol cmbSymbol;
    private System.Windows.Forms.ComboBox cmbClient;
    private System.Windows.Forms.Label lblClient;
    private System.Windows.Forms.Label lblOrderQty;
    private System.Windows.Forms.TextBox txtPriceStopLoss;
    private System.Windows.Forms.Label lblPriceStopLoss;
    private System.Windows.Forms.TextBox txtPriceSendOrderLoss;
    private System.Windows.Forms.Label lblPriceSendOrderLoss;
    private System.Windows.Forms.ErrorProvider errorProvider;
    private SecurityQty nudOrderQty;
    private SecurityQty nudJumpQty;
    private System.Windows.Forms.Label lblJumpQty;
    private System.Windows.Forms.CheckBox chkAddDirect;
    private System.Windows.Forms.Label lblMaxShow;
    private System.Windows.Forms.CheckBox chkMaxShow;
    private System.Windows.Forms.ErrorProvider warningProvider;
    private System.Windows.Forms.PictureBox picAboutStrategy;
    private SecurityMaxShowQty nudMaxShow;
    private System.Windows.Forms.DateTimePicker dtpStartTime;
    private System.Windows.Forms.CheckBox chkUseEndOfDay;
    private System.Windows.Forms.Label lblEndTime;
    private System.Windows.Forms.DateTimePicker dtpEndTime;
    private System.Windows.Forms.DateTimePicker dtpEndDate;
    private System.Windows.Forms.CheckBox chkEndDate;
    private System.Windows.Forms.CheckBox chkStartTime;
    private System.Windows.Forms.LinkLabel lblAboutStrategy;
    private System.Windows.Forms.Panel pnlStopLoss;
    private System.Windows.Forms.Panel pnlStartGain;
    private System.Windows.Forms.Label lblPriceStartGain;
    private System.Windows.Forms.TextBox txtPriceStartGain;
    private System.Windows.Forms.Label lblPriceSendOrderGain;
    private System.Windows.Forms.TextBox txtPriceSendOrderGain;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.ComboBox cmbOrderLossInc;
    private System.Windows.Forms.Label lblOrderLossInc;
    private System.Windows.Forms.TextBox txtOrderLossInc;
    private System.Windows.Forms.Label lblPriceInitOrderLossInc;
    private System.Windows.Forms.TextBox txtPriceInitOrderLossInc;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout and wires the events: Validating on the six price and increment boxes,
    /// ValidSecuritySet and TextChanged on cmbSymbol, and Load and Shown on the form. The quantity
    /// controls read their security from cmbSymbol, nudMaxShow is tied to chkMaxShow, and
    /// cmbOrderLossInc is a drop-down list, so only its two items can be chosen.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmStopLossStartGain));
      this.lblSymbol = new System.Windows.Forms.Label();
      this.cmbSymbol = new CmbSymbol();
      this.cmbClient = new System.Windows.Forms.ComboBox();
      this.lblClient = new System.Windows.Forms.Label();
      this.lblOrderQty = new System.Windows.Forms.Label();
      this.txtPriceStopLoss = new System.Windows.Forms.TextBox();
      this.lblPriceStopLoss = new System.Windows.Forms.Label();
      this.txtPriceSendOrderLoss = new System.Windows.Forms.TextBox();
      this.lblPriceSendOrderLoss = new System.Windows.Forms.Label();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.nudOrderQty = new SecurityQty();
      this.lblJumpQty = new System.Windows.Forms.Label();
      this.nudJumpQty = new SecurityQty();
      this.chkAddDirect = new System.Windows.Forms.CheckBox();
      this.lblMaxShow = new System.Windows.Forms.Label();
      this.chkMaxShow = new System.Windows.Forms.CheckBox();
      this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.picAboutStrategy = new System.Windows.Forms.PictureBox();
      this.nudMaxShow = new SecurityMaxShowQty();
      this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
      this.chkUseEndOfDay = new System.Windows.Forms.CheckBox();
      this.lblEndTime = new System.Windows.Forms.Label();
      this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
      this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
      this.chkEndDate = new System.Windows.Forms.CheckBox();
      this.chkStartTime = new System.Windows.Forms.CheckBox();
      this.lblAboutStrategy = new System.Windows.Forms.LinkLabel();
      this.pnlStopLoss = new System.Windows.Forms.Panel();
      this.pnlStartGain = new System.Windows.Forms.Panel();
      this.lblPriceSendOrderGain = new System.Windows.Forms.Label();
      this.txtPriceSendOrderGain = new System.Windows.Forms.TextBox();
      this.lblPriceStartGain = new System.Windows.Forms.Label();
      this.txtPriceStartGain = new System.Windows.Forms.TextBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.cmbOrderLossInc = new System.Windows.Forms.ComboBox();
      this.lblOrderLossInc = new System.Windows.Forms.Label();
      this.txtOrderLossInc = new System.Windows.Forms.TextBox();
      this.lblPriceInitOrderLossInc = new System.Windows.Forms.Label();
      this.txtPriceInitOrderLossInc = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudOrderQty)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudJumpQty)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxShow)).BeginInit();
      this.pnlStopLoss.SuspendLayout();
      this.pnlStartGain.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblSymbol
      // 
      this.lblSymbol.AutoSize = true;
      this.lblSymbol.BackColor = System.Drawing.Color.Transparent;
      this.lblSymbol.Location = new System.Drawing.Point(21, 9);
      this.lblSymbol.Name = "lblSymbol";
      this.lblSymbol.Size = new System.Drawing.Size(31, 13);
      this.lblSymbol.TabIndex = 9;
      this.lblSymbol.Text = "Ativo";
      // 
      // cmbSymbol
      // 
      this.cmbSymbol.AllItemsText = null;
      this.cmbSymbol.AllowClickToResize = false;
      this.cmbSymbol.AlwaysDirty = false;
      this.cmbSymbol.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.cmbSymbol.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.cmbSymbol.ChangedByUser = false;
      this.cmbSymbol.DefaultSelectedIndex = -1;
      this.cmbSymbol.EnumerateSymbolsCallback = null;
      this.cmbSymbol.FirstItemIsAllItems = false;
      this.cmbSymbol.FormattingEnabled = true;
      this.cmbSymbol.Location = new System.Drawing.Point(24, 25);
      this.cmbSymbol.Name = "cmbSymbol";
      this.cmbSymbol.Size = new System.Drawing.Size(130, 21);
      this.cmbSymbol.TabIndex = 0;
      this.cmbSymbol.UpdateAutoCompleteOnTextUpdate = true;
      this.cmbSymbol.ValidSecuritySet += new Deleg<object, ISecurity, ISecurity>(this.cmbSymbol_Validating);
      this.cmbSymbol.TextChanged += new System.EventHandler(this.cmbSymbol_TextChanged);
      // 
      // cmbClient
      // 
      this.cmbClient.FormattingEnabled = true;
      this.cmbClient.Location = new System.Drawing.Point(24, 140);
      this.cmbClient.Name = "cmbClient";
      this.cmbClient.Size = new System.Drawing.Size(130, 21);
      this.cmbClient.TabIndex = 8;
      // 
      // lblClient
      // 
      this.lblClient.AutoSize = true;
      this.lblClient.BackColor = System.Drawing.Color.Transparent;
      this.lblClient.Location = new System.Drawing.Point(21, 125);
      this.lblClient.Name = "lblClient";
      this.lblClient.Size = new System.Drawing.Size(39, 13);
      this.lblClient.TabIndex = 11;
      this.lblClient.Text = "Cliente";
      // 
      // lblOrderQty
      // 
      this.lblOrderQty.AutoSize = true;
      this.lblOrderQty.BackColor = System.Drawing.Color.Transparent;
      this.lblOrderQty.Location = new System.Drawing.Point(21, 73);
      this.lblOrderQty.Name = "lblOrderQty";
      this.lblOrderQty.Size = new System.Drawing.Size(62, 13);
      this.lblOrderQty.TabIndex = 12;
      this.lblOrderQty.Text = "Quantidade";
      // 
      // txtPriceStopLoss
      // 
      this.txtPriceStopLoss.Location = new System.Drawing.Point(15, 19);
      this.txtPriceStopLoss.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
      this.txtPriceStopLoss.Name = "txtPriceStopLoss";
      this.txtPriceStopLoss.Size = new System.Drawing.Size(116, 20);
      this.txtPriceStopLoss.TabIndex = 1;
      this.txtPriceStopLoss.Validating += new System.ComponentModel.CancelEventHandler(this.txtPriceStopLoss_Validating);
      // 
      // lblPriceStopLoss
      // 
      this.lblPriceStopLoss.AutoSize = true;
      this.lblPriceStopLoss.BackColor = System.Drawing.Color.Transparent;
      this.lblPriceStopLoss.Location = new System.Drawing.Point(12, 3);
      this.lblPriceStopLoss.Name = "lblPriceStopLoss";
      this.lblPriceStopLoss.Size = new System.Drawing.Size(135, 13);
      this.lblPriceStopLoss.TabIndex = 12;
      this.lblPriceStopLoss.Text = "# Disparo do stop loss (R$)";
      // 
      // txtPriceSendOrderLoss
      // 
      this.txtPriceSendOrderLoss.Location = new System.Drawing.Point(15, 81);
      this.txtPriceSendOrderLoss.Name = "txtPriceSendOrderLoss";
      this.txtPriceSendOrderLoss.Size = new System.Drawing.Size(116, 20);
      this.txtPriceSendOrderLoss.TabIndex = 6;
      this.txtPriceSendOrderLoss.Validating += new System.ComponentModel.CancelEventHandler(this.txtPriceSendOrderLoss_Validating);
      // 
      // lblPriceSendOrderLoss
      // 
      this.lblPriceSendOrderLoss.AutoSize = true;
      this.lblPriceSendOrderLoss.BackColor = System.Drawing.Color.Transparent;
      this.lblPriceSendOrderLoss.Location = new System.Drawing.Point(15, 67);
      this.lblPriceSendOrderLoss.Name = "lblPriceSendOrderLoss";
      this.lblPriceSendOrderLoss.Size = new System.Drawing.Size(126, 13);
      this.lblPriceSendOrderLoss.TabIndex = 12;
      this.lblPriceSendOrderLoss.Text = "# Limite do stop loss (R$)";
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // nudOrderQty
      // 
      this.nudOrderQty.AcceptsZero = false;
      this.nudOrderQty.ActiveCheckBox = null;
      this.nudOrderQty.InactiveValue = new decimal(new int[] { -1, -1, -1, -2147483648 });
      this.nudOrderQty.Location = new System.Drawing.Point(24, 89);
      this.nudOrderQty.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
      this.nudOrderQty.Name = "nudOrderQty";
      this.nudOrderQty.SecuritySourceControl = this.cmbSymbol;
      this.nudOrderQty.Size = new System.Drawing.Size(130, 20);
      this.nudOrderQty.TabIndex = 5;
      // 
      // lblJumpQty
      // 
      this.lblJumpQty.AutoSize = true;
      this.lblJumpQty.BackColor = System.Drawing.Color.Transparent;
      this.lblJumpQty.Location = new System.Drawing.Point(21, 184);
      this.lblJumpQty.Name = "lblJumpQty";
      this.lblJumpQty.Size = new System.Drawing.Size(71, 13);
      this.lblJumpQty.TabIndex = 12;
      this.lblJumpQty.Text = "Qtd. ignorada";
      // 
      // nudJumpQty
      // 
      this.nudJumpQty.AcceptsZero = true;
      this.nudJumpQty.ActiveCheckBox = null;
      this.nudJumpQty.InactiveValue = new decimal(new int[] { -1, -1, -1, -2147483648 });
      this.nudJumpQty.Location = new System.Drawing.Point(24, 203);
      this.nudJumpQty.Maximum = new decimal(new int[] { 1410065408, 2, 0, 0 });
      this.nudJumpQty.Name = "nudJumpQty";
      this.nudJumpQty.SecuritySourceControl = this.cmbSymbol;
      this.nudJumpQty.Size = new System.Drawing.Size(130, 20);
      this.nudJumpQty.TabIndex = 12;
      // 
      // chkAddDirect
      // 
      this.chkAddDirect.Location = new System.Drawing.Point(504, 170);
      this.chkAddDirect.Name = "chkAddDirect";
      this.chkAddDirect.Size = new System.Drawing.Size(134, 17);
      this.chkAddDirect.TabIndex = 15;
      this.chkAddDirect.Text = "Considerar Diretos";
      this.chkAddDirect.UseVisualStyleBackColor = true;
      // 
      // lblMaxShow
      // 
      this.lblMaxShow.AutoSize = true;
      this.lblMaxShow.BackColor = System.Drawing.Color.Transparent;
      this.lblMaxShow.Location = new System.Drawing.Point(188, 190);
      this.lblMaxShow.Name = "lblMaxShow";
      this.lblMaxShow.Size = new System.Drawing.Size(74, 13);
      this.lblMaxShow.TabIndex = 12;
      this.lblMaxShow.Text = "Lote ap. bolsa";
      // 
      // chkMaxShow
      // 
      this.chkMaxShow.AutoSize = true;
      this.chkMaxShow.Location = new System.Drawing.Point(189, 225);
      this.chkMaxShow.Name = "chkMaxShow";
      this.chkMaxShow.Size = new System.Drawing.Size(62, 17);
      this.chkMaxShow.TabIndex = 14;
      this.chkMaxShow.Text = "Ativado";
      this.chkMaxShow.UseVisualStyleBackColor = true;
      // 
      // warningProvider
      // 
      this.warningProvider.ContainerControl = this;
      this.warningProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("warningProvider.Icon")));
      // 
      // picAboutStrategy
      // 
      this.picAboutStrategy.Image = Resources.symbol_information;
      this.picAboutStrategy.Location = new System.Drawing.Point(504, 195);
      this.picAboutStrategy.Name = "picAboutStrategy";
      this.picAboutStrategy.Size = new System.Drawing.Size(16, 16);
      this.picAboutStrategy.TabIndex = 74;
      this.picAboutStrategy.TabStop = false;
      // 
      // nudMaxShow
      // 
      this.nudMaxShow.AcceptsZero = true;
      this.nudMaxShow.ActiveCheckBox = this.chkMaxShow;
      this.nudMaxShow.InactiveValue = new decimal(new int[] { 0, 0, 0, 0 });
      this.nudMaxShow.Location = new System.Drawing.Point(188, 203);
      this.nudMaxShow.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
      this.nudMaxShow.Name = "nudMaxShow";
      this.nudMaxShow.SecuritySourceControl = this.cmbSymbol;
      this.nudMaxShow.Size = new System.Drawing.Size(130, 20);
      this.nudMaxShow.TabIndex = 75;
      // 
      // dtpStartTime
      // 
      this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
      this.dtpStartTime.Location = new System.Drawing.Point(505, 26);
      this.dtpStartTime.Name = "dtpStartTime";
      this.dtpStartTime.ShowUpDown = true;
      this.dtpStartTime.Size = new System.Drawing.Size(126, 20);
      this.dtpStartTime.TabIndex = 77;
      // 
      // chkUseEndOfDay
      // 
      this.chkUseEndOfDay.AutoSize = true;
      this.chkUseEndOfDay.BackColor = System.Drawing.Color.Transparent;
      this.chkUseEndOfDay.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
      this.chkUseEndOfDay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.chkUseEndOfDay.Location = new System.Drawing.Point(505, 109);
      this.chkUseEndOfDay.Name = "chkUseEndOfDay";
      this.chkUseEndOfDay.Size = new System.Drawing.Size(108, 17);
      this.chkUseEndOfDay.TabIndex = 78;
      this.chkUseEndOfDay.Text = "# Until end of day";
      this.chkUseEndOfDay.UseVisualStyleBackColor = false;
      // 
      // lblEndTime
      // 
      this.lblEndTime.AutoEllipsis = true;
      this.lblEndTime.BackColor = System.Drawing.Color.Transparent;
      this.lblEndTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblEndTime.Location = new System.Drawing.Point(502, 73);
      this.lblEndTime.Name = "lblEndTime";
      this.lblEndTime.Size = new System.Drawing.Size(146, 13);
      this.lblEndTime.TabIndex = 80;
      this.lblEndTime.Text = "# Hora final";
      this.lblEndTime.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // dtpEndTime
      // 
      this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
      this.dtpEndTime.Location = new System.Drawing.Point(505, 89);
      this.dtpEndTime.Name = "dtpEndTime";
      this.dtpEndTime.ShowUpDown = true;
      this.dtpEndTime.Size = new System.Drawing.Size(126, 20);
      this.dtpEndTime.TabIndex = 81;
      // 
      // dtpEndDate
      // 
      this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpEndDate.Location = new System.Drawing.Point(505, 146);
      this.dtpEndDate.Name = "dtpEndDate";
      this.dtpEndDate.Size = new System.Drawing.Size(126, 20);
      this.dtpEndDate.TabIndex = 82;
      // 
      // chkEndDate
      // 
      this.chkEndDate.AutoEllipsis = true;
      this.chkEndDate.Location = new System.Drawing.Point(505, 129);
      this.chkEndDate.Name = "chkEndDate";
      this.chkEndDate.Size = new System.Drawing.Size(126, 17);
      this.chkEndDate.TabIndex = 83;
      this.chkEndDate.Text = "# EndDate";
      this.chkEndDate.UseVisualStyleBackColor = true;
      // 
      // chkStartTime
      // 
      this.chkStartTime.AutoEllipsis = true;
      this.chkStartTime.Location = new System.Drawing.Point(505, 9);
      this.chkStartTime.Name = "chkStartTime";
      this.chkStartTime.Size = new System.Drawing.Size(144, 17);
      this.chkStartTime.TabIndex = 83;
      this.chkStartTime.Text = "# StartTime";
      this.chkStartTime.UseVisualStyleBackColor = true;
      // 
      // lblAboutStrategy
      // 
      this.lblAboutStrategy.ActiveLinkColor = System.Drawing.Color.DodgerBlue;
      this.lblAboutStrategy.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblAboutStrategy.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.lblAboutStrategy.LinkColor = System.Drawing.Color.Black;
      this.lblAboutStrategy.Location = new System.Drawing.Point(523, 195);
      this.lblAboutStrategy.Name = "lblAboutStrategy";
      this.lblAboutStrategy.Size = new System.Drawing.Size(108, 28);
      this.lblAboutStrategy.TabIndex = 137;
      this.lblAboutStrategy.TabStop = true;
      this.lblAboutStrategy.Text = "Sobre Stop Loss/Take Profit";
      this.lblAboutStrategy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAboutStrategy_LinkClicked);
      // 
      // pnlStopLoss
      // 
      this.pnlStopLoss.BackColor = System.Drawing.Color.MistyRose;
      this.pnlStopLoss.Controls.Add(this.txtPriceStopLoss);
      this.pnlStopLoss.Controls.Add(this.lblPriceStopLoss);
      this.pnlStopLoss.Controls.Add(this.txtPriceSendOrderLoss);
      this.pnlStopLoss.Controls.Add(this.lblPriceSendOrderLoss);
      this.pnlStopLoss.Location = new System.Drawing.Point(189, 7);
      this.pnlStopLoss.Name = "pnlStopLoss";
      this.pnlStopLoss.Size = new System.Drawing.Size(137, 114);
      this.pnlStopLoss.TabIndex = 138;
      // 
      // pnlStartGain
      // 
      this.pnlStartGain.BackColor = System.Drawing.Color.Honeydew;
      this.pnlStartGain.Controls.Add(this.lblPriceSendOrderGain);
      this.pnlStartGain.Controls.Add(this.txtPriceSendOrderGain);
      this.pnlStartGain.Controls.Add(this.lblPriceStartGain);
      this.pnlStartGain.Controls.Add(this.txtPriceStartGain);
      this.pnlStartGain.Location = new System.Drawing.Point(331, 7);
      this.pnlStartGain.Name = "pnlStartGain";
      this.pnlStartGain.Size = new System.Drawing.Size(141, 114);
      this.pnlStartGain.TabIndex = 29;
      // 
      // lblPriceSendOrderGain
      // 
      this.lblPriceSendOrderGain.AutoSize = true;
      this.lblPriceSendOrderGain.BackColor = System.Drawing.Color.Transparent;
      this.lblPriceSendOrderGain.Location = new System.Drawing.Point(15, 67);
      this.lblPriceSendOrderGain.Name = "lblPriceSendOrderGain";
      this.lblPriceSendOrderGain.Size = new System.Drawing.Size(128, 13);
      this.lblPriceSendOrderGain.TabIndex = 34;
      this.lblPriceSendOrderGain.Text = "# Limite do start gain (R$)";
      // 
      // txtPriceSendOrderGain
      // 
      this.txtPriceSendOrderGain.Location = new System.Drawing.Point(15, 81);
      this.txtPriceSendOrderGain.Name = "txtPriceSendOrderGain";
      this.txtPriceSendOrderGain.Size = new System.Drawing.Size(116, 20);
      this.txtPriceSendOrderGain.TabIndex = 33;
      this.txtPriceSendOrderGain.Validating += new System.ComponentModel.CancelEventHandler(this.txtPriceSendOrderGain_Validating);
      // 
      // lblPriceStartGain
      // 
      this.lblPriceStartGain.AutoSize = true;
      this.lblPriceStartGain.BackColor = System.Drawing.Color.Transparent;
      this.lblPriceStartGain.Location = new System.Drawing.Point(15, 3);
      this.lblPriceStartGain.Name = "lblPriceStartGain";
      this.lblPriceStartGain.Size = new System.Drawing.Size(137, 13);
      this.lblPriceStartGain.TabIndex = 31;
      this.lblPriceStartGain.Text = "# Disparo do start gain (R$)";
      // 
      // txtPriceStartGain
      // 
      this.txtPriceStartGain.Location = new System.Drawing.Point(15, 19);
      this.txtPriceStartGain.Name = "txtPriceStartGain";
      this.txtPriceStartGain.Size = new System.Drawing.Size(116, 20);
      this.txtPriceStartGain.TabIndex = 30;
      this.txtPriceStartGain.Validating += new System.ComponentModel.CancelEventHandler(this.txtPriceStartGain_Validating);
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.Color.MistyRose;
      this.panel1.Controls.Add(this.cmbOrderLossInc);
      this.panel1.Controls.Add(this.lblOrderLossInc);
      this.panel1.Controls.Add(this.txtOrderLossInc);
      this.panel1.Controls.Add(this.lblPriceInitOrderLossInc);
      this.panel1.Controls.Add(this.txtPriceInitOrderLossInc);
      this.panel1.Location = new System.Drawing.Point(189, 120);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(285, 65);
      this.panel1.TabIndex = 35;
      // 
      // cmbOrderLossInc
      // 
      this.cmbOrderLossInc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbOrderLossInc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.cmbOrderLossInc.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmbOrderLossInc.FormattingEnabled = true;
      this.cmbOrderLossInc.Location = new System.Drawing.Point(156, 40);
      this.cmbOrderLossInc.Name = "cmbOrderLossInc";
      this.cmbOrderLossInc.Size = new System.Drawing.Size(116, 20);
      this.cmbOrderLossInc.TabIndex = 17;
      // 
      // lblOrderLossInc
      // 
      this.lblOrderLossInc.AutoSize = true;
      this.lblOrderLossInc.BackColor = System.Drawing.Color.Transparent;
      this.lblOrderLossInc.Location = new System.Drawing.Point(154, 3);
      this.lblOrderLossInc.Name = "lblOrderLossInc";
      this.lblOrderLossInc.Size = new System.Drawing.Size(129, 13);
      this.lblOrderLossInc.TabIndex = 16;
      this.lblOrderLossInc.Text = "Incremento stop móvel ($)";
      // 
      // txtOrderLossInc
      // 
      this.txtOrderLossInc.Location = new System.Drawing.Point(156, 20);
      this.txtOrderLossInc.Name = "txtOrderLossInc";
      this.txtOrderLossInc.Size = new System.Drawing.Size(116, 20);
      this.txtOrderLossInc.TabIndex = 15;
      this.txtOrderLossInc.Validating += new System.ComponentModel.CancelEventHandler(this.txtOrderLossInc_Validating);
      // 
      // lblPriceInitOrderLossInc
      // 
      this.lblPriceInitOrderLossInc.AutoSize = true;
      this.lblPriceInitOrderLossInc.BackColor = System.Drawing.Color.Transparent;
      this.lblPriceInitOrderLossInc.Location = new System.Drawing.Point(15, 3);
      this.lblPriceInitOrderLossInc.Name = "lblPriceInitOrderLossInc";
      this.lblPriceInitOrderLossInc.Size = new System.Drawing.Size(101, 13);
      this.lblPriceInitOrderLossInc.TabIndex = 14;
      this.lblPriceInitOrderLossInc.Text = "Inicio stop móvel ($)";
      // 
      // txtPriceInitOrderLossInc
      // 
      this.txtPriceInitOrderLossInc.Location = new System.Drawing.Point(15, 20);
      this.txtPriceInitOrderLossInc.Name = "txtPriceInitOrderLossInc";
      this.txtPriceInitOrderLossInc.Size = new System.Drawing.Size(116, 20);
      this.txtPriceInitOrderLossInc.TabIndex = 13;
      this.txtPriceInitOrderLossInc.Validating += new System.ComponentModel.CancelEventHandler(this.txtPriceInitOrderLossInc_Validating);
      // 
      // FrmStopLossStartGain
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(654, 261);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.pnlStartGain);
      this.Controls.Add(this.pnlStopLoss);
      this.Controls.Add(this.lblAboutStrategy);
      this.Controls.Add(this.dtpEndDate);
      this.Controls.Add(this.dtpStartTime);
      this.Controls.Add(this.chkUseEndOfDay);
      this.Controls.Add(this.lblEndTime);
      this.Controls.Add(this.dtpEndTime);
      this.Controls.Add(this.nudMaxShow);
      this.Controls.Add(this.picAboutStrategy);
      this.Controls.Add(this.chkMaxShow);
      this.Controls.Add(this.chkAddDirect);
      this.Controls.Add(this.nudJumpQty);
      this.Controls.Add(this.nudOrderQty);
      this.Controls.Add(this.lblMaxShow);
      this.Controls.Add(this.lblJumpQty);
      this.Controls.Add(this.lblOrderQty);
      this.Controls.Add(this.cmbClient);
      this.Controls.Add(this.lblClient);
      this.Controls.Add(this.lblSymbol);
      this.Controls.Add(this.cmbSymbol);
      this.Controls.Add(this.chkStartTime);
      this.Controls.Add(this.chkEndDate);
      this.Name = "FrmStopLossStartGain";
      this.Sides = new OrderSide[0];
      this.Text = "FrmStopLossStartGain";
      this.UserHiddenControlNames = ((List<string>)(resources.GetObject("$this.UserHiddenControlNames")));
      this.Load += new System.EventHandler(this.FrmStopLossStartGain_Load);
      this.Shown += new System.EventHandler(this.FrmStopLossStartGain_Shown);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudOrderQty)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudJumpQty)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxShow)).EndInit();
      this.pnlStopLoss.ResumeLayout(false);
      this.pnlStopLoss.PerformLayout();
      this.pnlStartGain.ResumeLayout(false);
      this.pnlStartGain.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
