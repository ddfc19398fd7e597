/*
 * Provides the order-entry panel for the two market-maker strategies, translating between its
 * controls and a VirtualOrder in both directions. The constructor wires the error and warning
 * validators, the TimeUpdate helper and OrderFormUtils, then turns off controls that the connected
 * protocol version cannot carry. Setting ParentFrmOrder completes setup, since keyboard
 * navigation, label texts and online help all need the parent form. ImportVirtualOrder fills the
 * controls from an order, and BuildVirtualOrder reads them back, starting from the order passed to
 * SetVirtualOrderLoaded when there is one. Each side's offset can be a price difference, a
 * percentage or a fixed price, chosen in a combo whose selection sets the number field's label,
 * range and step.
 */
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
  /// <summary>
  /// Implements IOrderForm explicitly, so most of the contract is reached through that interface.
  /// The Strategy the form serves (trade or bid/ask) changes which fields are shown and how the
  /// offset fields map onto the order.
  /// </summary>
  internal class FrmMarketMaker: FrmStrategyBase, IOrderForm
  {
    /// <summary>
    /// Order handed to SetVirtualOrderLoaded; when set, BuildVirtualOrder builds from it instead of
    /// from a blank VirtualOrder.
    /// </summary>
    VirtualOrder _loadedVirtualOrder;
    /// <summary>
    /// Owns the start/end time and end-date pickers and their checkboxes; also gives
    /// BuildVirtualOrder the EndDayTime value.
    /// </summary>
    TimeUpdate _timeUpdate;
    /// <summary>
    /// How a side's offset field is read: Difference goes to OrderXxxDif, Percentage to
    /// OrderXxxPerc, PixedPrice to PriceLimit/PriceLimit2. None serves only as the fallback when a
    /// combo has no selection.
    /// </summary>
    enum DiffType { None, Difference, Percentage, PixedPrice }

    /// <summary>
    /// Holds the two ErrorProviders created in InitializeComponent so Dispose can release them.
    /// </summary>
    private IContainer components;
    private Label lblSymbol;
    private ComboBox cmbSymbol;
    private ComboBox cmbSymbolType;
    private NumericUpDown nudOrderQty;
    private Label lblOrderQty;
    private Label lblPartialQty;
    private NumericUpDown nudPartialQty;
    private Label lblChangeInterval;
    private NumericUpDown nudChangeInterval;
    private Label lblBuyPriceTol;
    private NumericUpDown nudBuyPriceTol;
    private Label lblSellPriceTol;
    private NumericUpDown nudSellPriceTol;
    private ComboBox cmbClient;
    private Label lblClient;
    private NumericUpDown nudOrderBuyDiffPerc;
    private Label lblOrderSellDiffPerc;
    private NumericUpDown nudOrderSellDiffPerc;
    private ComboBox cmbOrderBuyDiffPerc;
    private ComboBox cmbOrderSellDiffPerc;
    private Label lblOrderBuyDiffPerc;
    private Panel pnlBuyPriceTol;
    private Panel pnlSellPriceTol;
    private ErrorProvider errorProvider;
    private CheckBox chkAddDirects;
    private NumericUpDown nudMaxReplacement;
    private Label lblMaxReplacement;
    private CheckBox chkRevertExec;
    private CheckBox chkNotCancelProclaimOffer;
    private NumericUpDown nudPriceStartGain;
    private Label lblPriceStartGain;
    private NumericUpDown nudPriceStopLoss;
    private Label lblPriceStopLoss;
    private ErrorProvider warningProvider;
    private CheckBox chkEndDate;
    private DateTimePicker dtpEndDate;
    private DateTimePicker dtpStartTime;
    private CheckBox chkStartTime;
    private CheckBox chkEndTime;
    private DateTimePicker dtpEndTime;
    private CheckBox chkLockBuySellPriceTol;
    private Panel pnlOrderBuyDiff;
    private Panel pnlOrderSellDiff;
    private TableLayoutPanel tlp;
    private Panel panel1;
    private Label lblRandomPercent;
    private NumericUpDown nudRandomPercent;
    private CheckBox chkOnlyTopOffer;
    private Label lblFixedPxDiff;
    private NumericUpDown nudDifferenceTol;
    private Label lblDifferenceTol;
    private LinkLabel lblAboutStrategy;
    private PictureBox picAboutStrategy;
    private NumericUpDown nudSpreadCloseInterval;
    private Label lblSpreadCloseInterval;
    private Panel pnlTimeDate;

    /// <summary>
    /// The validators and _timeUpdate must exist before _utils.Init receives them, and _utils must
    /// be configured before the Configure calls that depend on it. Both offset combos are filled
    /// early so every later read of SelectedItem finds a DataItem&lt;DiffType&gt;. The
    /// protocol-version checks then disable or hide features the connection cannot send, and
    /// BuildVirtualOrder only writes those fields when the control is still enabled or visible.
    /// </summary>
    public FrmMarketMaker(IRegistry context)
      : base(context)
    {
      InitializeComponent();

      // Errors and warnings each get their own ErrorProvider, so a warning icon never overwrites
      // an error icon on the same control.
      this._errorValidator = new Validator(new ErrorProviderValidatorResult(this.errorProvider));
      this._errorValidator.FormatProvider = im.Get<IFormatProvider>();

      this._warningValidator = new Validator(new ErrorProviderValidatorResult(this.warningProvider));
      this._warningValidator.FormatProvider = im.Get<IFormatProvider>();

      this._timeUpdate = new TimeUpdate(context);
      this._timeUpdate.Validator = this._errorValidator;
      this._timeUpdate.DtpStartTime = this.dtpStartTime;
      // With these arguments, checking the start-time box does not fill in a start time
      // automatically.
      this._timeUpdate.AutoStartTimeWhenChecked = false;
      this._timeUpdate.SetChkStartTime(this.chkStartTime, true, false);
      this._timeUpdate.DtpEndTime = this.dtpEndTime;
      this._timeUpdate.DtpEndDate = this.dtpEndDate;
      this._timeUpdate.SetChkEndDate(this.chkEndDate, true);
      this._timeUpdate.SetChkUntilEndOfDay(this.chkEndTime, false, true);

      _utils = new OrderFormUtils();
      _utils.Init(context, errorProvider, _errorValidator, _timeUpdate);
      _utils.WarningValidator = _warningValidator;
      _utils.WarningProvider = warningProvider;
      OrderUtils = _utils;

      FillOrderDiffPercItems(cmbOrderBuyDiffPerc);
      FillOrderDiffPercItems(cmbOrderSellDiffPerc);

      _utils.ConfigureSymbolCtrl(cmbSymbol, cmbSymbolType, true);
      _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient, 0);
      _utils.ConfigureQtyCtrl(nudOrderQty, cmbSymbol, OrderFormUtils.ValidationOptions.DoNotAllowNegatives | OrderFormUtils.ValidationOptions.DoNotAllowZeros | OrderFormUtils.ValidationOptions.OrderQtyIncrementConfig);
      _utils.ConfigureProportionalQtyCtrl(nudPartialQty, cmbSymbol, OrderFormUtils.ValidationOptions.DoNotAllowNegatives | OrderFormUtils.ValidationOptions.DoNotAllowZeros);

      // Registers the controls that ValidateAllControls checks when IOrderForm.ValidateFields
      // runs.
      _utils.AddValidatedControls(cmbSymbol, nudOrderQty, nudPartialQty, dtpStartTime, dtpEndTime, (Control)dtpEndDate, cmbClient, nudOrderBuyDiffPerc, nudOrderSellDiffPerc, nudChangeInterval, nudSpreadCloseInterval, nudBuyPriceTol, nudSellPriceTol, nudSpreadCloseInterval);
      _utils.ConfigurePriceCtrl(nudBuyPriceTol, cmbSymbol, true);
      _utils.ConfigurePriceCtrl(nudSellPriceTol, cmbSymbol, true);
      _utils.ConfigurePriceCtrl(nudPriceStartGain, cmbSymbol, OrderFormUtils.ValidationOptions.DoNotAllowZeros);
      _utils.ConfigurePriceCtrl(nudPriceStopLoss, cmbSymbol, OrderFormUtils.ValidationOptions.DoNotAllowZeros);
      _utils.ConfigurePriceCtrl(nudDifferenceTol, cmbSymbol, OrderFormUtils.ValidationOptions.DoNotAllowZeros);

      AfterConstructorInit();

      var pv = this.ProtocolVersion;
      // Below version 74 the "not cancel proclaim offer" option is disabled. Revert-exec is
      // disabled only when the robot client's own protocol version is also below 53.
      if (pv < 74)
      {
        this.chkNotCancelProclaimOffer.Enabled = false;
        if (ClientManager.RobotClient.ProtocolVersion < 53)
        {
          this.chkRevertExec.Enabled = false;
        }
      }
      // Below version 87 the start-gain and stop-loss fields are disabled; BuildVirtualOrder
      // applies the same 87 threshold before writing them.
      if (pv < 87)
      {
        this.nudPriceStartGain.Enabled = false;
        this.lblPriceStartGain.Enabled = false;
        this.nudPriceStopLoss.Enabled = false;
        this.lblPriceStopLoss.Enabled = false;
      }
      if (pv < 94)
      {
        this.lblRandomPercent.Enabled = false;
        this.nudRandomPercent.Enabled = false;
      }
      // Below version 95 these controls are hidden rather than disabled. BuildVirtualOrder checks
      // Visible for nudDifferenceTol, and ImportVirtualOrder can make it visible again.
      if(pv < 95)
      {
        this.chkOnlyTopOffer.Visible = false;
        this.nudDifferenceTol.Visible = false;
        this.lblDifferenceTol.Visible = false;
      }

      // Hides the end-date checkbox and picker; they remain wired to _timeUpdate.
      var test = false;
      this.chkEndDate.Visible = test; this.dtpEndDate.Visible = test;
    }

    /// <summary>
    /// Runs every control registered through AddValidatedControls and returns the string that
    /// OrderFormUtils produces.
    /// </summary>
    string IOrderForm.ValidateFields()
    {
      bool ok = true;
      return _utils.ValidateAllControls(this, ref ok);
    }

    void IOrderForm.UpdateForm()
    {
      // Empty
    }

    void IOrderForm.TicketClosed()
    {
      // Nothing to do
    }

    /// <summary>
    /// Resets the order state held by _utils, then reloads the symbol list for the current symbol
    /// type.
    /// </summary>
    void IOrderForm.NewVirtualOrder()
    {
      _utils.NewVirtualOrder();
      _utils.UpdateSymbols(cmbSymbol, cmbSymbolType);
    }

    /// <summary>
    /// Builds the order the form describes. The loaded order, if any, seeds the fields the form
    /// never writes. Conditional fields are written only while their control is enabled or visible,
    /// so a feature gated off by protocol version keeps the value the seed order had.
    /// </summary>
    VirtualOrder IOrderForm.BuildVirtualOrder(ExportOptions options)
    {
      VirtualOrder vo;
      if(_loadedVirtualOrder != null)
      {
        vo = new VirtualOrder(_loadedVirtualOrder);
      }
      else
      {
        vo = new VirtualOrder();
      }

      // Selects the server algorithm from the UI strategy. Any other strategy leaves
      // TargetStrategy as it came from the seed order.
      switch(Strategy)
      {
        case UiStrategy.MarketMakerTrade:
          vo.TargetStrategy = StrategyAlgorithm.StrategyOffer;
          break;
        case UiStrategy.MarketMakerBidAsk:
          vo.TargetStrategy = StrategyAlgorithm.StrategyBidAsk;
          break;
      }

      vo.Symbols.Clear();
      vo.Symbols.Add(cmbSymbol.Text.Trim());
      vo.Symbols.Add(cmbSymbol.Text.Trim());
      // Leg lists are cleared before the rollover legs are rebuilt, a sell leg first and then a
      // buy leg, both for the same symbol.
      vo.LegSymbols.Clear(); vo.LegSides.Clear();
      _utils.AddRolloverLegs(cmbSymbol.Text.Trim(), OrderSide.Sell, ref vo);
      _utils.AddRolloverLegs(cmbSymbol.Text.Trim(), OrderSide.Buy, ref vo);
      // A text that does not parse becomes 0 here, and the validators are what reject a zero
      // quantity.
      vo.OrderQty = _utils.ParseIntOrDefault(nudOrderQty.Text, 0);
      vo.PartialQty = _utils.ParseIntOrDefault(nudPartialQty.Text, 0);
      _utils.GetClientAccount(cmbClient, ref vo);
      vo.ChangeInterval = _utils.ParseIntOrDefault(nudChangeInterval.Text, 0);
      vo.SpreadCloseInterval = _utils.ParseIntOrDefault(nudSpreadCloseInterval.Text, 0);
      vo.AddDirects = chkAddDirects.Checked;
      if(chkRevertExec.Enabled)
        vo.RevertExec = chkRevertExec.Checked;
      if (chkOnlyTopOffer.Enabled)
        vo.OnlyTopOffer = chkOnlyTopOffer.Checked;
      if (chkNotCancelProclaimOffer.Enabled)
        vo.NotCancelProclaimOffer= chkNotCancelProclaimOffer.Checked;
      // NaN marks "not sent" when the control is disabled; ImportVirtualOrder turns NaN back into
      // a blank field.
      if(nudRandomPercent.Enabled)
        vo.RandomPercent = (float)nudRandomPercent.Value;
      else
        vo.RandomPercent= float.NaN;
      if (nudDifferenceTol.Visible)
        vo.DifferenceTol = (double)nudDifferenceTol.Value;
      vo.BuyPriceTol = _utils.ParseFloatOrDefault(nudBuyPriceTol.Text, 0);
      vo.SellPriceTol = _utils.ParseFloatOrDefault(nudSellPriceTol.Text, 0);

      // In trade mode each side's combo chooses exactly one of Dif, Perc or fixed price; the other
      // two are zeroed, and NaN marks an unused price limit. For example, buy set to Percentage
      // with 1.5 gives OrderBuyDif 0, OrderBuyPerc 1.5, PriceLimit2 NaN.
      switch (Strategy)
      {
        case UiStrategy.MarketMakerTrade:
        default:
          // The cast requires a selected item; FillOrderDiffPercItems selects the first entry, so
          // the combo normally has one.
          var selectedBuyItem = ((DataItem<DiffType>)cmbOrderBuyDiffPerc.SelectedItem).Value;
          switch (selectedBuyItem)
          {
            case DiffType.Difference:
              vo.OrderBuyDif = _utils.ParseFloatOrDefault(nudOrderBuyDiffPerc.Text, 0);
              vo.OrderBuyPerc = 0;
              vo.PriceLimit2 = double.NaN;
              break;
            case DiffType.Percentage:
              vo.OrderBuyDif = 0;
              vo.OrderBuyPerc = _utils.ParseFloatOrDefault(nudOrderBuyDiffPerc.Text, 0);
              vo.PriceLimit2 = double.NaN;
              break;
            case DiffType.PixedPrice:
              vo.OrderBuyDif = 0;
              vo.OrderBuyPerc = 0;
              vo.PriceLimit2 = _utils.ParseDouble(nudOrderBuyDiffPerc.Text, 0);
              break;
          }

          var selectedSellItem = ((DataItem<DiffType>)cmbOrderSellDiffPerc.SelectedItem).Value;
          switch (selectedSellItem)
          {
            case DiffType.Difference:
              vo.OrderSellDif = _utils.ParseFloatOrDefault(nudOrderSellDiffPerc.Text, 0);
              vo.OrderSellPerc = 0;
              vo.PriceLimit = double.NaN;
              break;
            case DiffType.Percentage:
              vo.OrderSellDif = 0;
              vo.OrderSellPerc = _utils.ParseFloatOrDefault(nudOrderSellDiffPerc.Text, 0);
              vo.PriceLimit = double.NaN;
              break;
            case DiffType.PixedPrice:
              vo.OrderSellDif = 0;
              vo.OrderSellPerc = 0;
              vo.PriceLimit = _utils.ParseDouble(nudOrderSellDiffPerc.Text, 0);
              break;
          }
          break;

        // In bid/ask mode only the buy-side field is shown. Its value is stored as OrderSellDif,
        // and every buy-side offset and both price limits are cleared.
        case UiStrategy.MarketMakerBidAsk:
          vo.OrderSellDif = _utils.ParseFloatOrDefault(nudOrderBuyDiffPerc.Text, 0);
          vo.OrderSellPerc = 0;
          vo.PriceLimit = double.NaN;
          vo.OrderBuyDif = 0;
          vo.OrderBuyPerc = 0;
          vo.PriceLimit2 = double.NaN;
          break;
      }

      vo.StartTime = dtpStartTime.Value;
      vo.Endtime = dtpEndTime.Value;
      vo.EndDayTime = _timeUpdate.EndDayTime;

      // An unparsable value falls back to 1000 rather than 0.
      vo.MaxReplacement = _utils.ParseIntOrDefault(this.nudMaxReplacement.Text, 1000);


      var pv = this.ProtocolVersion;
      // Matches the version-87 gate in the constructor. Older versions leave these fields as they
      // were in the seed order.
      if (pv >= 87)
      {
        vo.PriceStartGain = (float)nudPriceStartGain.Value;
        vo.PriceStopLoss = (float)nudPriceStopLoss.Value;
      }

      return vo;
    }

    /// <summary>
    /// Once an order is loaded, client and symbol are locked, and the order is kept as the base for
    /// later BuildVirtualOrder calls.
    /// </summary>
    public override void SetVirtualOrderLoaded(VirtualOrder vo)
    {
      base.SetVirtualOrderLoaded(vo);

      cmbClient.Enabled = false;
      cmbSymbol.Enabled = false;

      _loadedVirtualOrder = vo;
    }

    /// <summary>
    /// Copies an order into the controls. Assigning a NumericUpDown Value outside its
    /// Minimum..Maximum throws, so imported values must fit the ranges the controls currently have.
    /// </summary>
    void IOrderForm.ImportVirtualOrder(VirtualOrder vo, ImportOptions options)
    {
      var fp = im.Get<IFormatProvider>();

      // Symbol
      if (vo.Symbols.Count >= 1)
      {
        // Only the first symbol is used; the symbol type and proportional quantities are then
        // recomputed from it.
        cmbSymbol.Text = vo.Symbols[0];
        _utils.CheckSymbolType(cmbSymbol, cmbSymbolType);

        _utils.ResetProportionalQtys(cmbSymbol);
      }

      // Qty
      nudOrderQty.Value = vo.OrderQty;

      // Partial Qty
      nudPartialQty.Value = vo.PartialQty;

      // Client Account
      if (!string.IsNullOrEmpty(vo.BVSPAccount) || !string.IsNullOrEmpty(vo.BMFAccount))
      {
        _utils.AssignClientAccount(cmbClient, vo.BVSPAccount, vo.BMFAccount, Resources.ImportVirtualOrder);
      }

      nudChangeInterval.Value = vo.ChangeInterval;
      nudSpreadCloseInterval.Value = vo.SpreadCloseInterval;

      // NaN means the order carries no random percent, so the field is zeroed and its text cleared
      // to show it as empty.
      if (!Single.IsNaN(vo.RandomPercent))
        nudRandomPercent.Value = (decimal)vo.RandomPercent;
      else
      {
        nudRandomPercent.Value = 0;
        nudRandomPercent.Text = "";
      }

      chkAddDirects.Checked = vo.AddDirects;
      chkRevertExec.Checked = vo.RevertExec;
      chkOnlyTopOffer.Checked = vo.OnlyTopOffer;
      chkNotCancelProclaimOffer.Checked = vo.NotCancelProclaimOffer;
      nudBuyPriceTol.Value = (decimal)vo.BuyPriceTol;
      nudSellPriceTol.Value = (decimal)vo.SellPriceTol;

      // A non-zero tolerance also makes the field and its label visible, even when the constructor
      // hid them below version 95.
      if(vo.DifferenceTol != 0 && vo.DifferenceTol != double.MinValue)
      {
        nudDifferenceTol.Value = (decimal)vo.DifferenceTol;
        nudDifferenceTol.Visible = true;
        lblDifferenceTol.Visible = true;
      }

      // The lock box is derived from the imported values: it is checked only when buy and sell
      // tolerances are equal, e.g. 0.05 and 0.05.
      chkLockBuySellPriceTol.Checked = nudBuyPriceTol.Value == nudSellPriceTol.Value;

      // The first non-zero or non-NaN field decides the mode, in the order Dif, Perc, fixed price.
      // For example, Dif 0 with Perc 2 selects Percentage with value 2. If all three are empty,
      // the combo keeps its current mode.
      if (vo.OrderBuyDif != 0)
      {
        nudOrderBuyDiffPerc.Value = (decimal)vo.OrderBuyDif;
        DataItem<DiffType>.SetSelectedItem(cmbOrderBuyDiffPerc, DiffType.Difference);
      }
      else if (vo.OrderBuyPerc != 0)
      {
        nudOrderBuyDiffPerc.Value = (decimal)vo.OrderBuyPerc;
        DataItem<DiffType>.SetSelectedItem(cmbOrderBuyDiffPerc, DiffType.Percentage);
      }
      else if (!double.IsNaN(vo.PriceLimit2))
      {
        nudOrderBuyDiffPerc.Value = (decimal)vo.PriceLimit2;
        DataItem<DiffType>.SetSelectedItem(cmbOrderBuyDiffPerc, DiffType.PixedPrice);
      }

      if (vo.OrderSellDif != 0)
      {
        nudOrderSellDiffPerc.Value = (decimal)vo.OrderSellDif;
        DataItem<DiffType>.SetSelectedItem(cmbOrderSellDiffPerc, DiffType.Difference);

        // In bid/ask mode the single visible buy field shows the sell difference, mirroring how
        // BuildVirtualOrder stores that field as OrderSellDif.
        if (Strategy == UiStrategy.MarketMakerBidAsk)
        {
          nudOrderBuyDiffPerc.Value = nudOrderSellDiffPerc.Value;
          DataItem<DiffType>.SetSelectedItem(cmbOrderBuyDiffPerc, DiffType.Difference);
        }
      }
      else if (vo.OrderSellPerc != 0)
      {
        nudOrderSellDiffPerc.Value = (decimal)vo.OrderSellPerc;
        DataItem<DiffType>.SetSelectedItem(cmbOrderSellDiffPerc, DiffType.Percentage);
      }
      else if (!double.IsNaN(vo.PriceLimit))
      {
        nudOrderSellDiffPerc.Value = (decimal)vo.PriceLimit;
        DataItem<DiffType>.SetSelectedItem(cmbOrderSellDiffPerc, DiffType.PixedPrice);
      }

      // NaN leaves the form's current start-gain and stop-loss values untouched.
      if(!Single.IsNaN(vo.PriceStartGain))
      {
        nudPriceStartGain.Value = (decimal)vo.PriceStartGain;
      }

      if (!Single.IsNaN(vo.PriceStopLoss))
      {
        nudPriceStopLoss.Value = (decimal)vo.PriceStopLoss;
      }

      // Start and end time
      _timeUpdate.ImportStartTime(vo);
      _timeUpdate.ImportEndTime(vo);
      _timeUpdate.ImportEndDayTime(vo);

      nudMaxReplacement.Value = vo.MaxReplacement;

      // Calls the buy-side handler directly to refresh its label, range and decimals for the
      // imported mode and symbol.
      cmbOrderBuyDiffPerc_SelectedIndexChanged(null, null);
    }
    
    /// <summary>
    /// "Symbol" is handled here: the combo and label are enabled together and the text is replaced.
    /// Every other name goes to the base class.
    /// </summary>
    public override bool EnableControl(string controlName, string text, bool enabled)
    {
      switch (controlName)
      {
        case "Symbol":
          cmbSymbol.Enabled = enabled;
          lblSymbol.Enabled = enabled;
          cmbSymbol.Text = text;
          return true;
      }
      return base.EnableControl(controlName, text, enabled);
    }

    /// <summary>
    /// Setting the strategy sets up the offset panels. Trade shows both sides with their own mode
    /// combos. Bid/ask hides the combos and the sell column, forces both sides to Difference, and
    /// moves the tolerance field and checkbox table to fixed positions.
    /// </summary>
    UiStrategy IOrderForm.Strategy
    {
      set
      {
        bool dualPVisible;
        switch (value)
        {
          case UiStrategy.MarketMakerTrade:
          default:
            this.cmbOrderBuyDiffPerc.Visible = true;
            this.cmbOrderSellDiffPerc.Visible = true;
            // Trade mode gives the offset panels the same background as the matching tolerance
            // panels; bid/ask uses the form's own background.
            this.pnlOrderBuyDiff.BackColor = this.pnlBuyPriceTol.BackColor;
            this.pnlOrderSellDiff.BackColor = this.pnlSellPriceTol.BackColor;
            dualPVisible = true;
            break;
          case UiStrategy.MarketMakerBidAsk:
            this.cmbOrderBuyDiffPerc.Visible = false;
            this.cmbOrderSellDiffPerc.Visible = false;
            this.pnlOrderBuyDiff.BackColor = this.BackColor;
            this.pnlOrderSellDiff.BackColor = this.BackColor;
            dualPVisible = false;
            DataItem.SetSelectedItem(cmbOrderBuyDiffPerc, DiffType.Difference);
            DataItem.SetSelectedItem(cmbOrderSellDiffPerc, DiffType.Difference);
            break;
        }

        this.lblOrderSellDiffPerc.Visible = dualPVisible;
        this.nudOrderSellDiffPerc.Visible = dualPVisible;
        this.cmbOrderSellDiffPerc.Visible = dualPVisible;
        this.pnlOrderSellDiff.Visible = dualPVisible;

        if(!dualPVisible)
        {
          lblDifferenceTol.Location = new Point(349, 73);
          nudDifferenceTol.Location= new Point(351, 91);
          tlp.Location = new Point(345, 184);
        }

        UpdateStrategyHelp();
      }
    }

    /// <summary>
    /// These interface setters are accepted and ignored by this form.
    /// </summary>
    int IOrderForm.JumpQty { set { } }
    double IOrderForm.PriceLimit { set { } }

    string IOrderForm.ClientAccount
    {
      set
      {
        _utils.AssignClientAccount(this.cmbClient, value);
      }
    }

    IEnumerable<string> IOrderForm.Symbols
    {
      get { return new[] { cmbSymbol.Text }; }
      // Only the first symbol is used; First throws InvalidOperationException on an empty
      // sequence.
      set { cmbSymbol.Text = value.First(); }
    }

    /// <summary>
    /// The form has a single symbol type. The getter returns a one-item list, and the setter
    /// ignores an empty list and uses only item 0 otherwise.
    /// </summary>
    List<SymbolType> IOrderForm.SymbolTypes
    {
      get
      {
        var list = new List<SymbolType>(1);
        list.Add(_utils.GetSymbolType(cmbSymbolType));
        return list;
      }
      set
      {
        if (value.Count >= 1)
        {
          _utils.SetSymbolType(cmbSymbolType, value[0]);
        }
      }
    }

    IEnumerable<string> IOrderForm.LegsDescription
    {
      get { return ((IOrderForm)this).Symbols; }
    }

    bool IOrderForm.AllowResizing
    {
      get { return false; }
    }

    bool IOrderForm.Proclaim
    {
      get { return false; }
      set { }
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

    bool IOrderForm.Visible
    {
      get { return this.Visible; }
      set { this.Visible = value; }
    }

    bool IOrderForm.Handles(UiStrategy strategy)
    {
      return Handles(strategy);
    }

    /// <summary>
    /// Quantities cannot be set per leg on this form; the call is only logged as an error.
    /// </summary>
    public void SetQuantity(int legIndex, double qty)
    {
      Log.Error("FrmMarketMaker can't have it's quantity assigned", legIndex);
    }

    /// <summary>
    /// Returns null, so callers receive no update lock from this form.
    /// </summary>
    public IDisposable CreateSelfUpdateLock()
    {
      return null;
    }

    /// <summary>
    /// Runs once the parent form is known. InitControlNames must come before UpdateOnlineHelp
    /// because the help texts read the label texts it sets.
    /// </summary>
    public override FrmOrder ParentFrmOrder
    {
      set
      {
        base.ParentFrmOrder = value;
        _utils.ParentFrmOrder = value;
        _utils.TimeUpdate = _timeUpdate;
        CreateNavigator();
        InitControlNames();
        UpdateOnlineHelp();
      }
    }

    public List<string> GetMultiEditColumnDefault()
    {
      return new List<string>() { "Side", "Symbol", "OrderQty", "BuySymbol", "SellSymbol" };
    }

    public void UpdateFormSize()
    {
      // Nothing to do
    }

    /// <summary>
    /// True only for MarketMakerTrade and MarketMakerBidAsk.
    /// </summary>
    public static bool Handles(UiStrategy strategy)
    {
      switch (strategy)
      {
        case UiStrategy.MarketMakerTrade:
        case UiStrategy.MarketMakerBidAsk:
          return true;
      }
      return false;
    }

    private void FrmMarketMaker_Load(object sender, EventArgs e)
    {
      // Empty
    }

    /// <summary>
    /// Works with or without a parent. With no parent, strategy stays None, the generic title is
    /// shown and the help wiring is skipped. A strategy other than the two market-maker ones gets a
    /// null help text.
    /// </summary>
    private void UpdateStrategyHelp()
    {
      var strategy = UiStrategy.None;
      if (ParentFrmOrder != null)
      {
        strategy = ParentFrmOrder.Strategy;
      }

      if (strategy != UiStrategy.None)
      {
        lblAboutStrategy.Text = string.Format(Resources.About_Strategy, Utils.GetStrategyName(strategy));
      }
      else
      {
        lblAboutStrategy.Text = Resources.AboutTheStrategy;
      }

      UcOnlineHelp.HelpText helpText = null;

      switch (strategy)
      {
        case UiStrategy.MarketMakerTrade:
          helpText = OnlineHelpTexts.MarketMakerTrade;
          break;

        case UiStrategy.MarketMakerBidAsk:
          helpText = OnlineHelpTexts.MarketBidAsk;
          break;
      }

      if (ParentFrmOrder != null)
      {
        var help = ParentFrmOrder.OnlineHelp;
        help.SetHelpText(lblAboutStrategy, helpText);

        help.SetRelatedControl(lblAboutStrategy, picAboutStrategy);
      }
    }

    public override bool IsMultiEditSupported()
    {
      return true;
    }

    /// <summary>
    /// Registers each editable control as a multi-edit column. The format provider is passed only
    /// for the end-date column.
    /// </summary>
    public override bool InitMultiEdit(IMultiEdit multiEdit)
    {
      var fp = im.Get<IFormatProvider>();
      multiEdit.AddColumnControl(cmbSymbol, "Symbol", Resources.Symbol, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(cmbClient, "Client", Resources.Client, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(nudOrderQty, "OrderQty", Resources.Quantity, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(nudOrderBuyDiffPerc, "OrderBuyDiffPerc", lblOrderBuyDiffPerc.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(nudBuyPriceTol, "BuyPriceTol", lblBuyPriceTol.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(nudPriceStartGain, "PriceStartGain", Resources.MarketMakerPriceStartGainTitle, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(nudPriceStopLoss, "PriceStopLoss", Resources.MarketMakerPriceStopLossTitle, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(this.nudChangeInterval, "ChangeInterval", Resources.ChangeIntervalTitle, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(this.nudSpreadCloseInterval, "SpreadCloseInterval", Resources.SpreadCloseInterval, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(this.nudMaxReplacement, "MaxReplacement", Resources.MaxReplacementTitle, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(this.chkAddDirects, "AddDirects", this.chkAddDirects.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(this.chkRevertExec, "RevertExec", this.chkRevertExec.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(this.chkNotCancelProclaimOffer, "chkNotCancelProclaimOffer", this.chkNotCancelProclaimOffer.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(this.nudPartialQty, "PartialQty", this.lblPartialQty.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(nudOrderSellDiffPerc, "OrderSellDiffPerc", lblOrderSellDiffPerc.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(nudSellPriceTol, "SellPriceTol", lblSellPriceTol.Text, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(dtpStartTime, "StartTime", Resources.StartTimeTitle, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(dtpEndTime, "EndTime", Resources.EndTimeTitle, MultiEditOptions.UseTextBox);
      multiEdit.AddColumnControl(dtpEndDate, "EndDate", Resources.EndTimeTitle, MultiEditOptions.UseTextBox, fp);
      return true;
    }

    /// <summary>
    /// Lists the controls in the keyboard navigation order for the parent form.
    /// </summary>
    private void CreateNavigator()
    {
      var nav = new AutoKeyboardNavigator();
      nav.ParentForm = ParentFrmOrder;

      nav.AddControls(cmbSymbol, nudOrderQty, nudPartialQty, dtpStartTime, dtpEndTime, (Control)dtpEndDate, cmbClient, nudOrderBuyDiffPerc, nudOrderSellDiffPerc, nudChangeInterval, nudSpreadCloseInterval, nudBuyPriceTol, nudSellPriceTol);
    }

    /// <summary>
    /// Difference and Percentage are always offered. Fixed price is added only at protocol version
    /// 94 or higher, after the default selection, so index 0 stays Difference. Setting
    /// SelectedIndex raises SelectedIndexChanged, so UpdateOrderDiffPerc also runs during
    /// construction.
    /// </summary>
    private void FillOrderDiffPercItems(ComboBox cmb)
    {
      cmb.Items.Clear();
      cmb.Items.Add(new DataItem<DiffType>(DiffType.Difference, Properties.Resources.Difference + " ($)"));
      cmb.Items.Add(new DataItem<DiffType>(DiffType.Percentage, Properties.Resources.Percentage + " (%)"));
      if (cmb.SelectedIndex == -1)
        cmb.SelectedIndex = 0;

      var pv = this.ProtocolVersion;
      if(pv >= 94)
      {
        cmb.Items.Add(new DataItem<DiffType>(DiffType.PixedPrice, Properties.Resources.FixedPrice + " ($)"));
      }

    }

    private void cmbOrderBuyDiffPerc_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateOrderDiffPerc(OrderSide.Buy, lblOrderBuyDiffPerc, cmbOrderBuyDiffPerc, nudOrderBuyDiffPerc);
    }

    private void cmbOrderSellDiffPerc_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateOrderDiffPerc(OrderSide.Sell, lblOrderSellDiffPerc, cmbOrderSellDiffPerc, nudOrderSellDiffPerc);
    }

    /// <summary>
    /// Only a fixed-price value affects the price-difference summary, so other modes skip the
    /// recalculation.
    /// </summary>
    private void nudOrderBuyDiffPerc_ValueChanged(object sender, EventArgs e)
    {
      var selectedItem = cmbOrderBuyDiffPerc.GetSelectedItemOrDefault(DiffType.None);
      if(selectedItem == DiffType.PixedPrice)
      {
        this.CheckOrderDiffPerc();
      }
    }

    private void nudOrderSellDiffPerc_ValueChanged(object sender, EventArgs e)
    {
      var selectedItem = cmbOrderSellDiffPerc.GetSelectedItemOrDefault(DiffType.None);
      if (selectedItem == DiffType.PixedPrice)
      {
        this.CheckOrderDiffPerc();
      }
    }

    /// <summary>
    /// Sets a side's offset field from the symbol's tick data, falling back to 2 decimals and a
    /// 0.01 step when DataManager has no info for the symbol. The label and Maximum follow the
    /// mode: Percentage is capped at 100, while Difference and fixed price allow up to 1000000000.
    /// The field's Minimum equals the price step, so zero is not accepted.
    /// </summary>
    private void UpdateOrderDiffPerc(OrderSide side, Label lbl, ComboBox cmb, NumericUpDown nud)
    {
      var decPl = 2;
      var minPriceIncr = 0.01M;
      var info = DataManager.GetInfo(cmbSymbol.Text.Trim());
      if (info != null)
      {
        decPl = info.TickSizeDenominator;
        minPriceIncr = (decimal)info.MinPriceIncrement;
      }

      nud.Minimum = minPriceIncr;
      nud.Increment = minPriceIncr;
      nud.DecimalPlaces = decPl;

      var sideText = string.Empty;
      switch (side)
      {
        case OrderSide.Buy:
        default:
          sideText = Properties.Resources.Buy.ToLower();
          break;
        case OrderSide.Sell:
          sideText = Properties.Resources.Sell.ToLower();
          break;
      }

      // In bid/ask mode the buy field stands for the bid/ask difference whatever its combo holds,
      // so its label names the spread instead of a side.
      if (Strategy == UiStrategy.MarketMakerBidAsk && side == OrderSide.Buy)
      {
        lbl.Text = Resources.PlaceDif8 + " " + Resources.BidAsk.ToLower() + " ($)";
        nud.Maximum = 1000000000;
      }
      else
      {
        switch (((DataItem<DiffType>)cmb.SelectedItem).Value)
        {
          case DiffType.Difference:
          default:
            lbl.Text = Resources.PlaceDif8 + " " + sideText + " ($)";
            nud.Maximum = 1000000000;
            break;
          case DiffType.Percentage:
            lbl.Text = Resources.PlacePxPerc8 + " " + sideText + " (%)";
            nud.Maximum = 100;
            break;
          case DiffType.PixedPrice:
            lbl.Text = Resources.FixedPrice + " " + sideText + " ($)";
            nud.Maximum = 1000000000;
            break;
        }
      }

      this.CheckOrderDiffPerc();
    }

    /// <summary>
    /// Shows the gap between the two fixed prices only when both sides use fixed price. For
    /// example, buy 10.00 and sell 10.50 give diff 0.50 and perc 0.50 / 10.00 * 100 = 5.00, shown
    /// as the price-difference text followed by " - 5.00%". In any other combination the label is
    /// hidden.
    /// </summary>
    private void CheckOrderDiffPerc()
    {
      var buyType = cmbOrderBuyDiffPerc.GetSelectedItemOrDefault(DiffType.None);
      var sellType = cmbOrderSellDiffPerc.GetSelectedItemOrDefault(DiffType.None);
      if(buyType == DiffType.PixedPrice && sellType == DiffType.PixedPrice)
      {
        var fp = im.Get<IFormatProvider>();
        var diff = nudOrderSellDiffPerc.Value - nudOrderBuyDiffPerc.Value;
        var perc = diff / nudOrderBuyDiffPerc.Value * 100;
        this.lblFixedPxDiff.Text = Utils.PrintPriceDifference(cmbSymbol.Text, (double)diff, fp) + " - " + perc.ToString("N2", fp) + "%";
        this.lblFixedPxDiff.Visible = true;
      }
      else
      {
        this.lblFixedPxDiff.Visible = false;
      }

    }

    /// <summary>
    /// A new symbol can change tick size and step, so both offset fields and both tolerance fields
    /// are re-ranged, using the same 2-decimal, 0.01 fallback as UpdateOrderDiffPerc.
    /// </summary>
    private void cmbSymbol_TextChanged(object sender, EventArgs e)
    {
      UpdateOrderDiffPerc(OrderSide.Buy, lblOrderBuyDiffPerc, cmbOrderBuyDiffPerc, nudOrderBuyDiffPerc);
      UpdateOrderDiffPerc(OrderSide.Sell, lblOrderSellDiffPerc, cmbOrderSellDiffPerc, nudOrderSellDiffPerc);

      var decPl = 2;
      var minPriceIncr = 0.01M;
      var info = DataManager.GetInfo(cmbSymbol.Text.Trim());
      if (info != null)
      {
        decPl = info.TickSizeDenominator;
        minPriceIncr = (decimal)info.MinPriceIncrement;
      }

      nudBuyPriceTol.Minimum = minPriceIncr;
      nudBuyPriceTol.Increment = minPriceIncr;
      nudBuyPriceTol.DecimalPlaces = decPl;

      nudSellPriceTol.Minimum = minPriceIncr;
      nudSellPriceTol.Increment = minPriceIncr;
      nudSellPriceTol.DecimalPlaces = decPl;
    }

    /// <summary>
    /// Sets localized texts for the labels and checkboxes. The spread-close interval is enabled and
    /// shown only at protocol version 101 or higher; otherwise it keeps its designer state.
    /// </summary>
    private void InitControlNames()
    {
      lblSymbol.Text = Resources.Symbol;
      lblClient.Text = Resources.Client;

      lblChangeInterval.Text = Resources.ChangeIntervalTitle;
      lblMaxReplacement.Text = Resources.MaxReplacementTitle;
      lblSpreadCloseInterval.Text = Resources.SpreadCloseInterval;
      lblOrderQty.Text = Resources.MarketMakerOrderQtyTitle;
      lblBuyPriceTol.Text = Resources.BuyGainInc + " ($)";
      lblSellPriceTol.Text = Resources.SellGainInc + " ($)";
      lblDifferenceTol.Text = Resources.DifferenceTolMarketMakerTitle;
      chkAddDirects.Text = Resources.AddDirectsTitle;
      chkRevertExec.Text = Resources.RevertExecTitle;
      chkOnlyTopOffer.Text = Resources.OnlyTopOfferMarketMakerTitle;
      chkNotCancelProclaimOffer.Text = Resources.NotCancelProclaimOfferTitle;
      lblPartialQty.Text = Resources.PartialQty;
      lblPriceStartGain.Text = Resources.MarketMakerPriceStartGainTitle;
      lblPriceStopLoss.Text = Resources.MarketMakerPriceStopLossTitle;
      lblRandomPercent.Text = Resources.RandomPercentTitle;

      var pv = this.ProtocolVersion;
      if (pv >= 101)
      {
        this.nudSpreadCloseInterval.Enabled = true;
        this.lblSpreadCloseInterval.Enabled = true;

        this.nudSpreadCloseInterval.Visible = true;
        this.lblSpreadCloseInterval.Visible = true;
      }
    }

    /// <summary>
    /// Attaches help text to each field and links related labels, so help for a field also covers
    /// its label. ParentFrmOrder must already be set, because its OnlineHelp is used without a null
    /// check.
    /// </summary>
    private void UpdateOnlineHelp()
    {
      var help = ParentFrmOrder.OnlineHelp;

      // Symbol
      help.SetHelpText(cmbSymbol, OnlineHelpTexts.SymbolWithType);
      help.SetRelatedControl(cmbSymbol, lblSymbol);
      help.SetRelatedControl(cmbSymbol, cmbSymbolType);

      // Client account
      help.SetHelpText(cmbClient, OnlineHelpTexts.SingleClientAccount);
      help.SetRelatedControl(cmbClient, lblClient);

      // NudChanceInterval
      help.SetHelpText(nudChangeInterval, lblChangeInterval.Text, Resources.MarketMakerChangeIntervalHelp, OnlineHelpTexts.Optional);

      // SpreadCloseInterval
      help.SetHelpText(nudSpreadCloseInterval, lblSpreadCloseInterval.Text, Resources.SpreadCloseIntervalMarketMakerHelp, OnlineHelpTexts.Optional);

      // Max Replacement
      help.SetHelpText(nudMaxReplacement, OnlineHelpTexts.MaxReplacement);
      help.SetRelatedControl(nudMaxReplacement, lblMaxReplacement);

      // RandomPercent
      help.SetHelpText(nudRandomPercent, OnlineHelpTexts.RandomPercent);
      help.SetRelatedControl(nudRandomPercent, lblRandomPercent);

      // Qty
      help.SetHelpText(nudOrderQty, lblOrderQty.Text, Resources.MarketMakerOrderQtyHelp, OnlineHelpTexts.Mandatory);
      help.SetRelatedControl(nudOrderQty, lblOrderQty);

      // Buy Difference / Percentage
      help.SetHelpText(nudOrderBuyDiffPerc, lblOrderBuyDiffPerc.Text, Resources.MarketMakerOrderBuyDiffHelp, OnlineHelpTexts.Mandatory);
      help.SetRelatedControl(nudOrderBuyDiffPerc, lblOrderBuyDiffPerc);

      // Buy price tol
      help.SetHelpText(nudBuyPriceTol, lblBuyPriceTol.Text, Resources.MarketMakerBuyPriceTolHelp, Resources.MarketMakerBuyPriceTolHelpTags);
      help.SetRelatedControl(nudBuyPriceTol, lblBuyPriceTol);

      // Price stop loss
      help.SetHelpText(nudPriceStopLoss, Resources.MarketMakerPriceStopLossTitle, Resources.MarketMakerPriceStopLossHelp, OnlineHelpTexts.Optional);
      help.SetRelatedControl(nudPriceStopLoss, lblPriceStopLoss);

      // Partial Qty
      help.SetHelpText(nudPartialQty, OnlineHelpTexts.DirectionalPartialQty);
      help.SetRelatedControl(nudPartialQty, lblPartialQty);

      // Sell Difference / Percentage
      help.SetHelpText(nudOrderSellDiffPerc, lblOrderSellDiffPerc.Text, Resources.MarketMakerOrderSellDiffHelp, OnlineHelpTexts.Mandatory);
      help.SetRelatedControl(nudOrderSellDiffPerc, lblOrderSellDiffPerc);

      help.SetHelpText(nudSellPriceTol, lblSellPriceTol.Text, Resources.MarketMakerSellPriceTolHelp, Resources.MarketMakerSellPriceTolHelpTags);
      help.SetRelatedControl(nudSellPriceTol, lblSellPriceTol);

      // Price start gain
      help.SetHelpText(nudPriceStartGain, lblPriceStartGain.Text, Resources.MarketMakerPriceStartGainHelp, OnlineHelpTexts.Optional);
      help.SetRelatedControl(nudPriceStartGain, lblPriceStartGain);

      // DifferenceTolMarketMaker
      help.SetHelpText(nudDifferenceTol, lblDifferenceTol.Text, Resources.DifferenceTolMarketMaker, OnlineHelpTexts.Optional);
      help.SetRelatedControl(nudDifferenceTol, lblDifferenceTol);

      // 'Add Directs' and 'Revert Exec'
      help.SetHelpText(chkAddDirects, chkAddDirects.Text, Resources.AddDirectsHelpMarketMaker, OnlineHelpTexts.Optional);
      help.SetHelpText(chkRevertExec, chkRevertExec.Text, Resources.RevertExecHelp, OnlineHelpTexts.Optional);

      // OnlyTop
      help.SetHelpText(chkOnlyTopOffer, chkOnlyTopOffer.Text, Resources.OnlyTopOfferMarketMakerHelp, OnlineHelpTexts.Optional);

      // NotCancelProclaimOffer
      help.SetHelpText(chkNotCancelProclaimOffer, chkNotCancelProclaimOffer.Text, Resources.NotCancelProclaimOfferHelp, OnlineHelpTexts.Optional);

      help.RefreshText();
    }

    /// <summary>
    /// With the lock on, each tolerance copies into the other. The copy raises the other handler,
    /// but the values are then equal, so NumericUpDown raises no further ValueChanged and the two
    /// handlers do not loop.
    /// </summary>
    private void nudBuyPriceTol_ValueChanged(object sender, EventArgs e)
    {
      if(chkLockBuySellPriceTol.Checked)
      {
        nudSellPriceTol.Value = nudBuyPriceTol.Value;
      }
    }

    private void nudSellPriceTol_ValueChanged(object sender, EventArgs e)
    {
      if (chkLockBuySellPriceTol.Checked)
      {
        nudBuyPriceTol.Value = nudSellPriceTol.Value;
      }
    }

    /// <summary>
    /// Opens the help article for bid/ask when that strategy is active, and the trade article
    /// otherwise.
    /// </summary>
    private void lblAboutStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (Strategy == UiStrategy.MarketMakerBidAsk)
      {
        Process.Start("https://help.example/articles/market-maker-bid-ask");
      }
      else
      {
        Process.Start("https://help.example/articles/market-maker-trade");
      }
    }

    /// <summary>
    /// Releases the designer-created components, such as the two ErrorProviders, before the base
    /// class disposes.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out the controls, and wires the events this form relies on: symbol text
    /// change, tolerance and offset value changes, offset-mode selection, the help link and Load.
    /// The offset combos are not given items here; FillOrderDiffPercItems fills them after this
    /// method returns.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMarketMaker));
      this.lblSymbol = new System.Windows.Forms.Label();
      this.cmbSymbol = new System.Windows.Forms.ComboBox();
      this.cmbSymbolType = new System.Windows.Forms.ComboBox();
      this.nudOrderQty = new System.Windows.Forms.NumericUpDown();
      this.lblOrderQty = new System.Windows.Forms.Label();
      this.lblPartialQty = new System.Windows.Forms.Label();
      this.nudPartialQty = new System.Windows.Forms.NumericUpDown();
      this.lblChangeInterval = new System.Windows.Forms.Label();
      this.nudChangeInterval = new System.Windows.Forms.NumericUpDown();
      this.lblBuyPriceTol = new System.Windows.Forms.Label();
      this.nudBuyPriceTol = new System.Windows.Forms.NumericUpDown();
      this.lblSellPriceTol = new System.Windows.Forms.Label();
      this.nudSellPriceTol = new System.Windows.Forms.NumericUpDown();
      this.cmbClient = new System.Windows.Forms.ComboBox();
      this.lblClient = new System.Windows.Forms.Label();
      this.nudOrderBuyDiffPerc = new System.Windows.Forms.NumericUpDown();
      this.lblOrderSellDiffPerc = new System.Windows.Forms.Label();
      this.nudOrderSellDiffPerc = new System.Windows.Forms.NumericUpDown();
      this.cmbOrderBuyDiffPerc = new System.Windows.Forms.ComboBox();
      this.cmbOrderSellDiffPerc = new System.Windows.Forms.ComboBox();
      this.lblOrderBuyDiffPerc = new System.Windows.Forms.Label();
      this.pnlBuyPriceTol = new System.Windows.Forms.Panel();
      this.pnlSellPriceTol = new System.Windows.Forms.Panel();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.chkAddDirects = new System.Windows.Forms.CheckBox();
      this.lblMaxReplacement = new System.Windows.Forms.Label();
      this.nudMaxReplacement = new System.Windows.Forms.NumericUpDown();
      this.chkRevertExec = new System.Windows.Forms.CheckBox();
      this.chkNotCancelProclaimOffer = new System.Windows.Forms.CheckBox();
      this.lblPriceStopLoss = new System.Windows.Forms.Label();
      this.nudPriceStopLoss = new System.Windows.Forms.NumericUpDown();
      this.lblPriceStartGain = new System.Windows.Forms.Label();
      this.nudPriceStartGain = new System.Windows.Forms.NumericUpDown();
      this.chkEndDate = new System.Windows.Forms.CheckBox();
      this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
      this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
      this.chkStartTime = new System.Windows.Forms.CheckBox();
      this.chkEndTime = new System.Windows.Forms.CheckBox();
      this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
      this.chkLockBuySellPriceTol = new System.Windows.Forms.CheckBox();
      this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.pnlOrderBuyDiff = new System.Windows.Forms.Panel();
      this.pnlOrderSellDiff = new System.Windows.Forms.Panel();
      this.tlp = new System.Windows.Forms.TableLayoutPanel();
      this.chkOnlyTopOffer = new System.Windows.Forms.CheckBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.nudSpreadCloseInterval = new System.Windows.Forms.NumericUpDown();
      this.lblSpreadCloseInterval = new System.Windows.Forms.Label();
      this.lblRandomPercent = new System.Windows.Forms.Label();
      this.nudRandomPercent = new System.Windows.Forms.NumericUpDown();
      this.lblFixedPxDiff = new System.Windows.Forms.Label();
      this.lblDifferenceTol = new System.Windows.Forms.Label();
      this.nudDifferenceTol = new System.Windows.Forms.NumericUpDown();
      this.lblAboutStrategy = new System.Windows.Forms.LinkLabel();
      this.picAboutStrategy = new System.Windows.Forms.PictureBox();
      this.pnlTimeDate = new System.Windows.Forms.Panel();
      ((System.ComponentModel.ISupportInitialize)(this.nudOrderQty)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudChangeInterval)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudBuyPriceTol)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudSellPriceTol)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudOrderBuyDiffPerc)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudOrderSellDiffPerc)).BeginInit();
      this.pnlBuyPriceTol.SuspendLayout();
      this.pnlSellPriceTol.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxReplacement)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudPriceStopLoss)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudPriceStartGain)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
      this.pnlOrderBuyDiff.SuspendLayout();
      this.pnlOrderSellDiff.SuspendLayout();
      this.tlp.SuspendLayout();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudSpreadCloseInterval)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudRandomPercent)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudDifferenceTol)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).BeginInit();
      this.pnlTimeDate.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblSymbol
      // 
      resources.ApplyResources(this.lblSymbol, "lblSymbol");
      this.lblSymbol.BackColor = System.Drawing.Color.Transparent;
      this.lblSymbol.Name = "lblSymbol";
      // 
      // cmbSymbol
      // 
      this.cmbSymbol.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.cmbSymbol.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.cmbSymbol.FormattingEnabled = true;
      resources.ApplyResources(this.cmbSymbol, "cmbSymbol");
      this.cmbSymbol.Name = "cmbSymbol";
      this.cmbSymbol.TextChanged += new System.EventHandler(this.cmbSymbol_TextChanged);
      // 
      // cmbSymbolType
      // 
      this.cmbSymbolType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cmbSymbolType, "cmbSymbolType");
      this.cmbSymbolType.FormattingEnabled = true;
      this.cmbSymbolType.Name = "cmbSymbolType";
      // 
      // nudOrderQty
      // 
      this.errorProvider.SetIconAlignment(this.nudOrderQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudOrderQty.IconAlignment"))));
      this.warningProvider.SetIconAlignment(this.nudOrderQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudOrderQty.IconAlignment1"))));
      resources.ApplyResources(this.nudOrderQty, "nudOrderQty");
      this.nudOrderQty.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudOrderQty.Name = "nudOrderQty";
      // 
      // lblOrderQty
      // 
      resources.ApplyResources(this.lblOrderQty, "lblOrderQty");
      this.lblOrderQty.BackColor = System.Drawing.Color.Transparent;
      this.lblOrderQty.Name = "lblOrderQty";
      // 
      // lblPartialQty
      // 
      resources.ApplyResources(this.lblPartialQty, "lblPartialQty");
      this.lblPartialQty.BackColor = System.Drawing.Color.Transparent;
      this.lblPartialQty.Name = "lblPartialQty";
      // 
      // nudPartialQty
      // 
      resources.ApplyResources(this.nudPartialQty, "nudPartialQty");
      this.nudPartialQty.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudPartialQty.Name = "nudPartialQty";
      // 
      // lblChangeInterval
      // 
      resources.ApplyResources(this.lblChangeInterval, "lblChangeInterval");
      this.lblChangeInterval.BackColor = System.Drawing.Color.Transparent;
      this.lblChangeInterval.Name = "lblChangeInterval";
      // 
      // nudChangeInterval
      // 
      resources.ApplyResources(this.nudChangeInterval, "nudChangeInterval");
      this.nudChangeInterval.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudChangeInterval.Name = "nudChangeInterval";
      // 
      // lblBuyPriceTol
      // 
      resources.ApplyResources(this.lblBuyPriceTol, "lblBuyPriceTol");
      this.lblBuyPriceTol.BackColor = System.Drawing.Color.Transparent;
      this.lblBuyPriceTol.Name = "lblBuyPriceTol";
      // 
      // nudBuyPriceTol
      // 
      this.nudBuyPriceTol.DecimalPlaces = 2;
      resources.ApplyResources(this.nudBuyPriceTol, "nudBuyPriceTol");
      this.nudBuyPriceTol.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudBuyPriceTol.Name = "nudBuyPriceTol";
      this.nudBuyPriceTol.ValueChanged += new System.EventHandler(this.nudBuyPriceTol_ValueChanged);
      // 
      // lblSellPriceTol
      // 
      resources.ApplyResources(this.lblSellPriceTol, "lblSellPriceTol");
      this.lblSellPriceTol.BackColor = System.Drawing.Color.Transparent;
      this.lblSellPriceTol.Name = "lblSellPriceTol";
      // 
      // nudSellPriceTol
      // 
      this.nudSellPriceTol.DecimalPlaces = 2;
      resources.ApplyResources(this.nudSellPriceTol, "nudSellPriceTol");
      this.nudSellPriceTol.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudSellPriceTol.Name = "nudSellPriceTol";
      this.nudSellPriceTol.ValueChanged += new System.EventHandler(this.nudSellPriceTol_ValueChanged);
      // 
      // cmbClient
      // 
      this.cmbClient.FormattingEnabled = true;
      resources.ApplyResources(this.cmbClient, "cmbClient");
      this.cmbClient.Name = "cmbClient";
      this.cmbClient.Sorted = true;
      // 
      // lblClient
      // 
      resources.ApplyResources(this.lblClient, "lblClient");
      this.lblClient.BackColor = System.Drawing.Color.Transparent;
      this.lblClient.Name = "lblClient";
      // 
      // nudOrderBuyDiffPerc
      // 
      this.nudOrderBuyDiffPerc.DecimalPlaces = 2;
      resources.ApplyResources(this.nudOrderBuyDiffPerc, "nudOrderBuyDiffPerc");
      this.nudOrderBuyDiffPerc.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudOrderBuyDiffPerc.Name = "nudOrderBuyDiffPerc";
      this.nudOrderBuyDiffPerc.ValueChanged += new System.EventHandler(this.nudOrderBuyDiffPerc_ValueChanged);
      // 
      // lblOrderSellDiffPerc
      // 
      resources.ApplyResources(this.lblOrderSellDiffPerc, "lblOrderSellDiffPerc");
      this.lblOrderSellDiffPerc.BackColor = System.Drawing.Color.Transparent;
      this.lblOrderSellDiffPerc.Name = "lblOrderSellDiffPerc";
      // 
      // nudOrderSellDiffPerc
      // 
      this.nudOrderSellDiffPerc.DecimalPlaces = 2;
      resources.ApplyResources(this.nudOrderSellDiffPerc, "nudOrderSellDiffPerc");
      this.nudOrderSellDiffPerc.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudOrderSellDiffPerc.Name = "nudOrderSellDiffPerc";
      this.nudOrderSellDiffPerc.ValueChanged += new System.EventHandler(this.nudOrderSellDiffPerc_ValueChanged);
      // 
      // cmbOrderBuyDiffPerc
      // 
      this.cmbOrderBuyDiffPerc.BackColor = System.Drawing.Color.WhiteSmoke;
      this.cmbOrderBuyDiffPerc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cmbOrderBuyDiffPerc, "cmbOrderBuyDiffPerc");
      this.cmbOrderBuyDiffPerc.FormattingEnabled = true;
      this.cmbOrderBuyDiffPerc.Name = "cmbOrderBuyDiffPerc";
      this.cmbOrderBuyDiffPerc.TabStop = false;
      this.cmbOrderBuyDiffPerc.SelectedIndexChanged += new System.EventHandler(this.cmbOrderBuyDiffPerc_SelectedIndexChanged);
      // 
      // cmbOrderSellDiffPerc
      // 
      this.cmbOrderSellDiffPerc.BackColor = System.Drawing.Color.WhiteSmoke;
      this.cmbOrderSellDiffPerc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cmbOrderSellDiffPerc, "cmbOrderSellDiffPerc");
      this.cmbOrderSellDiffPerc.FormattingEnabled = true;
      this.cmbOrderSellDiffPerc.Name = "cmbOrderSellDiffPerc";
      this.cmbOrderSellDiffPerc.TabStop = false;
      this.cmbOrderSellDiffPerc.SelectedIndexChanged += new System.EventHandler(this.cmbOrderSellDiffPerc_SelectedIndexChanged);
      // 
      // lblOrderBuyDiffPerc
      // 
      resources.ApplyResources(this.lblOrderBuyDiffPerc, "lblOrderBuyDiffPerc");
      this.lblOrderBuyDiffPerc.BackColor = System.Drawing.Color.Transparent;
      this.lblOrderBuyDiffPerc.Name = "lblOrderBuyDiffPerc";
      // 
      // pnlBuyPriceTol
      // 
      this.pnlBuyPriceTol.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(224)))), ((int)(((byte)(251)))));
      this.pnlBuyPriceTol.Controls.Add(this.lblBuyPriceTol);
      this.pnlBuyPriceTol.Controls.Add(this.nudBuyPriceTol);
      resources.ApplyResources(this.pnlBuyPriceTol, "pnlBuyPriceTol");
      this.pnlBuyPriceTol.Name = "pnlBuyPriceTol";
      // 
      // pnlSellPriceTol
      // 
      this.pnlSellPriceTol.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(205)))), ((int)(((byte)(199)))));
      this.pnlSellPriceTol.Controls.Add(this.lblSellPriceTol);
      this.pnlSellPriceTol.Controls.Add(this.nudSellPriceTol);
      resources.ApplyResources(this.pnlSellPriceTol, "pnlSellPriceTol");
      this.pnlSellPriceTol.Name = "pnlSellPriceTol";
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // chkAddDirects
      // 
      resources.ApplyResources(this.chkAddDirects, "chkAddDirects");
      this.chkAddDirects.Name = "chkAddDirects";
      this.chkAddDirects.UseVisualStyleBackColor = true;
      // 
      // lblMaxReplacement
      // 
      resources.ApplyResources(this.lblMaxReplacement, "lblMaxReplacement");
      this.lblMaxReplacement.BackColor = System.Drawing.Color.Transparent;
      this.lblMaxReplacement.Name = "lblMaxReplacement";
      // 
      // nudMaxReplacement
      // 
      this.nudMaxReplacement.Increment = new decimal(new int[] { 100, 0, 0, 0 });
      resources.ApplyResources(this.nudMaxReplacement, "nudMaxReplacement");
      this.nudMaxReplacement.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudMaxReplacement.Name = "nudMaxReplacement";
      // 
      // chkRevertExec
      // 
      resources.ApplyResources(this.chkRevertExec, "chkRevertExec");
      this.chkRevertExec.Name = "chkRevertExec";
      this.chkRevertExec.UseVisualStyleBackColor = true;
      // 
      // chkNotCancelProclaimOffer
      // 
      resources.ApplyResources(this.chkNotCancelProclaimOffer, "chkNotCancelProclaimOffer");
      this.chkNotCancelProclaimOffer.Name = "chkNotCancelProclaimOffer";
      this.chkNotCancelProclaimOffer.UseVisualStyleBackColor = true;
      // 
      // lblPriceStopLoss
      // 
      resources.ApplyResources(this.lblPriceStopLoss, "lblPriceStopLoss");
      this.lblPriceStopLoss.BackColor = System.Drawing.Color.Transparent;
      this.lblPriceStopLoss.Name = "lblPriceStopLoss";
      // 
      // nudPriceStopLoss
      // 
      resources.ApplyResources(this.nudPriceStopLoss, "nudPriceStopLoss");
      this.nudPriceStopLoss.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudPriceStopLoss.Name = "nudPriceStopLoss";
      // 
      // lblPriceStartGain
      // 
      resources.ApplyResources(this.lblPriceStartGain, "lblPriceStartGain");
      this.lblPriceStartGain.BackColor = System.Drawing.Color.Transparent;
      this.lblPriceStartGain.Name = "lblPriceStartGain";
      // 
      // nudPriceStartGain
      // 
      resources.ApplyResources(this.nudPriceStartGain, "nudPriceStartGain");
      this.nudPriceStartGain.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudPriceStartGain.Name = "nudPriceStartGain";
      // 
      // chkEndDate
      // 
      this.chkEndDate.AutoEllipsis = true;
      resources.ApplyResources(this.chkEndDate, "chkEndDate");
      this.chkEndDate.Name = "chkEndDate";
      this.chkEndDate.UseVisualStyleBackColor = true;
      // 
      // dtpEndDate
      // 
      resources.ApplyResources(this.dtpEndDate, "dtpEndDate");
      this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpEndDate.Name = "dtpEndDate";
      // 
      // dtpStartTime
      // 
      this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
      resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
      this.dtpStartTime.Name = "dtpStartTime";
      this.dtpStartTime.ShowUpDown = true;
      // 
      // chkStartTime
      // 
      resources.ApplyResources(this.chkStartTime, "chkStartTime");
      this.chkStartTime.BackColor = System.Drawing.Color.Transparent;
      this.chkStartTime.Name = "chkStartTime";
      this.chkStartTime.UseVisualStyleBackColor = false;
      // 
      // chkEndTime
      // 
      resources.ApplyResources(this.chkEndTime, "chkEndTime");
      this.chkEndTime.BackColor = System.Drawing.Color.Transparent;
      this.chkEndTime.Name = "chkEndTime";
      this.chkEndTime.UseVisualStyleBackColor = false;
      // 
      // dtpEndTime
      // 
      this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
      resources.ApplyResources(this.dtpEndTime, "dtpEndTime");
      this.dtpEndTime.Name = "dtpEndTime";
      this.dtpEndTime.ShowUpDown = true;
      // 
      // chkLockBuySellPriceTol
      // 
      resources.ApplyResources(this.chkLockBuySellPriceTol, "chkLockBuySellPriceTol");
      this.chkLockBuySellPriceTol.ForeColor = System.Drawing.Color.DimGray;
      this.chkLockBuySellPriceTol.Name = "chkLockBuySellPriceTol";
      this.chkLockBuySellPriceTol.UseVisualStyleBackColor = true;
      // 
      // warningProvider
      // 
      this.warningProvider.ContainerControl = this;
      resources.ApplyResources(this.warningProvider, "warningProvider");
      // 
      // pnlOrderBuyDiff
      // 
      this.pnlOrderBuyDiff.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(224)))), ((int)(((byte)(251)))));
      this.pnlOrderBuyDiff.Controls.Add(this.lblOrderBuyDiffPerc);
      this.pnlOrderBuyDiff.Controls.Add(this.cmbOrderBuyDiffPerc);
      this.pnlOrderBuyDiff.Controls.Add(this.nudOrderBuyDiffPerc);
      resources.ApplyResources(this.pnlOrderBuyDiff, "pnlOrderBuyDiff");
      this.pnlOrderBuyDiff.Name = "pnlOrderBuyDiff";
      // 
      // pnlOrderSellDiff
      // 
      this.pnlOrderSellDiff.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(205)))), ((int)(((byte)(199)))));
      this.pnlOrderSellDiff.Controls.Add(this.lblOrderSellDiffPerc);
      this.pnlOrderSellDiff.Controls.Add(this.nudOrderSellDiffPerc);
      this.pnlOrderSellDiff.Controls.Add(this.cmbOrderSellDiffPerc);
      resources.ApplyResources(this.pnlOrderSellDiff, "pnlOrderSellDiff");
      this.pnlOrderSellDiff.Name = "pnlOrderSellDiff";
      // 
      // tlp
      // 
      resources.ApplyResources(this.tlp, "tlp");
      this.tlp.Controls.Add(this.chkNotCancelProclaimOffer, 0, 3);
      this.tlp.Controls.Add(this.chkOnlyTopOffer, 0, 2);
      this.tlp.Controls.Add(this.chkAddDirects, 0, 0);
      this.tlp.Controls.Add(this.chkRevertExec, 0, 1);
      this.tlp.Name = "tlp";
      // 
      // chkOnlyTopOffer
      // 
      resources.ApplyResources(this.chkOnlyTopOffer, "chkOnlyTopOffer");
      this.chkOnlyTopOffer.Name = "chkOnlyTopOffer";
      this.chkOnlyTopOffer.UseVisualStyleBackColor = true;
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
      this.panel1.Controls.Add(this.nudSpreadCloseInterval);
      this.panel1.Controls.Add(this.lblSpreadCloseInterval);
      this.panel1.Controls.Add(this.lblPriceStopLoss);
      this.panel1.Controls.Add(this.nudPriceStopLoss);
      this.panel1.Controls.Add(this.lblRandomPercent);
      this.panel1.Controls.Add(this.lblPriceStartGain);
      this.panel1.Controls.Add(this.nudRandomPercent);
      this.panel1.Controls.Add(this.nudPriceStartGain);
      this.panel1.Name = "panel1";
      // 
      // nudSpreadCloseInterval
      // 
      resources.ApplyResources(this.nudSpreadCloseInterval, "nudSpreadCloseInterval");
      this.nudSpreadCloseInterval.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudSpreadCloseInterval.Name = "nudSpreadCloseInterval";
      // 
      // lblSpreadCloseInterval
      // 
      resources.ApplyResources(this.lblSpreadCloseInterval, "lblSpreadCloseInterval");
      this.lblSpreadCloseInterval.BackColor = System.Drawing.Color.Transparent;
      this.lblSpreadCloseInterval.Name = "lblSpreadCloseInterval";
      // 
      // lblRandomPercent
      // 
      resources.ApplyResources(this.lblRandomPercent, "lblRandomPercent");
      this.lblRandomPercent.BackColor = System.Drawing.Color.Transparent;
      this.lblRandomPercent.Name = "lblRandomPercent";
      // 
      // nudRandomPercent
      // 
      this.nudRandomPercent.DecimalPlaces = 2;
      this.nudRandomPercent.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
      resources.ApplyResources(this.nudRandomPercent, "nudRandomPercent");
      this.nudRandomPercent.Name = "nudRandomPercent";
      // 
      // lblFixedPxDiff
      // 
      this.lblFixedPxDiff.ForeColor = System.Drawing.Color.DimGray;
      resources.ApplyResources(this.lblFixedPxDiff, "lblFixedPxDiff");
      this.lblFixedPxDiff.Name = "lblFixedPxDiff";
      // 
      // lblDifferenceTol
      // 
      resources.ApplyResources(this.lblDifferenceTol, "lblDifferenceTol");
      this.lblDifferenceTol.BackColor = System.Drawing.Color.Transparent;
      this.lblDifferenceTol.Name = "lblDifferenceTol";
      // 
      // nudDifferenceTol
      // 
      this.nudDifferenceTol.Increment = new decimal(new int[] { 100, 0, 0, 0 });
      resources.ApplyResources(this.nudDifferenceTol, "nudDifferenceTol");
      this.nudDifferenceTol.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
      this.nudDifferenceTol.Name = "nudDifferenceTol";
      // 
      // lblAboutStrategy
      // 
      this.lblAboutStrategy.ActiveLinkColor = System.Drawing.Color.DodgerBlue;
      resources.ApplyResources(this.lblAboutStrategy, "lblAboutStrategy");
      this.lblAboutStrategy.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.lblAboutStrategy.LinkColor = System.Drawing.Color.Black;
      this.lblAboutStrategy.Name = "lblAboutStrategy";
      this.lblAboutStrategy.TabStop = true;
      this.lblAboutStrategy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAboutStrategy_LinkClicked);
      // 
      // picAboutStrategy
      // 
      this.picAboutStrategy.Image = global::LorraLin.Interface.Core.Properties.Resources.symbol_information;
      resources.ApplyResources(this.picAboutStrategy, "picAboutStrategy");
      this.picAboutStrategy.Name = "picAboutStrategy";
      this.picAboutStrategy.TabStop = false;
      // 
      // pnlTimeDate
      // 
      resources.ApplyResources(this.pnlTimeDate, "pnlTimeDate");
      this.pnlTimeDate.Controls.Add(this.chkEndTime);
      this.pnlTimeDate.Controls.Add(this.lblAboutStrategy);
      this.pnlTimeDate.Controls.Add(this.picAboutStrategy);
      this.pnlTimeDate.Controls.Add(this.dtpEndTime);
      this.pnlTimeDate.Controls.Add(this.chkStartTime);
      this.pnlTimeDate.Controls.Add(this.dtpStartTime);
      this.pnlTimeDate.Controls.Add(this.chkEndDate);
      this.pnlTimeDate.Controls.Add(this.dtpEndDate);
      this.pnlTimeDate.Name = "pnlTimeDate";
      // 
      // FrmMarketMaker
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.pnlTimeDate);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.tlp);
      this.Controls.Add(this.pnlSellPriceTol);
      this.Controls.Add(this.pnlBuyPriceTol);
      this.Controls.Add(this.pnlOrderSellDiff);
      this.Controls.Add(this.cmbClient);
      this.Controls.Add(this.lblClient);
      this.Controls.Add(this.nudDifferenceTol);
      this.Controls.Add(this.lblDifferenceTol);
      this.Controls.Add(this.nudMaxReplacement);
      this.Controls.Add(this.lblMaxReplacement);
      this.Controls.Add(this.nudChangeInterval);
      this.Controls.Add(this.lblChangeInterval);
      this.Controls.Add(this.nudPartialQty);
      this.Controls.Add(this.lblPartialQty);
      this.Controls.Add(this.nudOrderQty);
      this.Controls.Add(this.lblOrderQty);
      this.Controls.Add(this.lblSymbol);
      this.Controls.Add(this.cmbSymbol);
      this.Controls.Add(this.cmbSymbolType);
      this.Controls.Add(this.pnlOrderBuyDiff);
      this.Controls.Add(this.chkLockBuySellPriceTol);
      this.Controls.Add(this.lblFixedPxDiff);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "FrmMarketMaker";
      this.Sides = new IxnoZa.Structures.OrderSide[0];
      this.UserHiddenControlNames = ((System.Collections.Generic.List<string>)(resources.GetObject("$this.UserHiddenControlNames")));
      this.Load += new System.EventHandler(this.FrmMarketMaker_Load);
      ((System.ComponentModel.ISupportInitialize)(this.nudOrderQty)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudChangeInterval)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudBuyPriceTol)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudSellPriceTol)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudOrderBuyDiffPerc)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudOrderSellDiffPerc)).EndInit();
      this.pnlBuyPriceTol.ResumeLayout(false);
      this.pnlBuyPriceTol.PerformLayout();
      this.pnlSellPriceTol.ResumeLayout(false);
      this.pnlSellPriceTol.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxReplacement)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudPriceStopLoss)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudPriceStartGain)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
      this.pnlOrderBuyDiff.ResumeLayout(false);
      this.pnlOrderBuyDiff.PerformLayout();
      this.pnlOrderSellDiff.ResumeLayout(false);
      this.pnlOrderSellDiff.PerformLayout();
      this.tlp.ResumeLayout(false);
      this.tlp.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudSpreadCloseInterval)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudRandomPercent)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudDifferenceTol)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).EndInit();
      this.pnlTimeDate.ResumeLayout(false);
      this.pnlTimeDate.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
