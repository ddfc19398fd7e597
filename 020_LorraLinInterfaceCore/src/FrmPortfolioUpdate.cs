/*
 * Runs a Windows Forms ticket for a multi-leg portfolio-update order. Each leg row of ucSymbolList
 * holds a symbol, quantity, price limit and target percentage, and the form moves those values to
 * and from a VirtualOrder. ImportVirtualOrder fills the controls while holding self-update locks,
 * and BuildVirtualOrder reads them back into a new SpreadMaker/PortfolioUpdate order. Change
 * handlers re-check the target-percentage total, switch the coefficient caption between investment
 * and withdrawal, and enable controls according to the protocol version and checkboxes. Many of
 * them route through one throttled TimerUiSignal, and EnableControl lets the parent form disable
 * or blank fields.
 */
using ProtocolFeature = EFMsgs.Version.Features;
namespace LorraLin.Interface.Core {
using Log = LorraLin.Logging.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using VirtualOrder = IxnoZa.Structures.VirtualOrder;
using LorraLin.Common.UI;

/// <summary>
/// The explicit IOrderForm members Handles and Visible forward to the static Handles and to
/// Control.Visible.
/// </summary>
internal class FrmPortfolioUpdate : FrmStrategyBase, IOrderForm {

   #region Instance Variables

   /// <summary>
   /// Guard held while the form writes its own controls. chkSpreadTwapEffect_CheckedChanged returns
   /// early while it is Locked, and CreateSelfUpdateLock gives callers this same guard.
   /// </summary>
   BoolLock _selfUpdate = new BoolLock();
   /// <summary>
   /// Merges frequent change notifications (symbol, quantity, price, coefficient, visibility,
   /// strategy values) into calls to CalculateExecQtys, spaced by the MinSignalInterval of 500 set
   /// in the constructor.
   /// </summary>
   TimerUiSignal _calculateExecQtysSignal;

   #endregion // Instance Variables

   #region Constructor, Destructor

   public FrmPortfolioUpdate(IRegistry context)
      : base(context)
   {
      InitializeComponent();

      // There are two validators: errors show on errorProvider and warnings on warningProvider.
      // Both format numbers with the IFormatProvider from the registry.
      _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
      _errorValidator.FormatProvider = im.Get<IFormatProvider>();
      _warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
      _warningValidator.FormatProvider = im.Get<IFormatProvider>();

      // TimeUpdate ties the start and end pickers and the max-time-span combo to the error
      // validator. It is passed to orderUtils.Init, and ImportVirtualOrder later reads it back
      // through OrderUtils.TimeUpdate.
      TimeUpdate timeUpdate = new TimeUpdate(context);
      timeUpdate.Validator = _errorValidator;
      timeUpdate.DtpStartTime = dtpStartTime;
      timeUpdate.DtpEndTime = dtpEndTime;
      timeUpdate.CmbMaxTimeSpan = cmbMaxTimeSpan;
      timeUpdate.SetChkStartTime(chkStartTime, true, false);
      timeUpdate.SetChkUntilEndOfDay(chkEndTime, true, true);

      // The four BMF symbol-type lists are switched off before Init, so the symbol pickers are
      // built without them.
      OrderFormUtils orderUtils = new OrderFormUtils();
      orderUtils.SymbolTypeOptions.ListBmfOptions = false;
      orderUtils.SymbolTypeOptions.ListBmfIndex = false;
      orderUtils.SymbolTypeOptions.ListBmfFutures = false;
      orderUtils.SymbolTypeOptions.ListBmfOther = false;
      orderUtils.WarningValidator = _warningValidator;
      orderUtils.WarningProvider = warningProvider;
      orderUtils.Init(im, errorProvider, _errorValidator, timeUpdate);
      OrderUtils = orderUtils;

      // The protocol version is read once here. Below 97 the proclaim checkbox, twap-effect and
      // ignore-tunnel options are hidden, and the fee and percentage-adder inputs are disabled.
      // Below 96 the fraction checkbox is hidden.
      int protocolVersion = ProtocolVersion;
      bool showProclaim = protocolVersion >= 97;

      PermissionSet permissions = im.Get<PermissionSet>();
      int numLegs = ucSymbolList.NumEffectiveLegs;

      chkUseFraction.Visible = protocolVersion >= 96;
      chkProclaim.Visible = showProclaim;
      chkBvspFee.Enabled = showProclaim;
      txtBvspFee.Enabled = showProclaim;
      chkSpreadTwapEffect.Visible = showProclaim;
      chkIgnoreTunnel.Visible = showProclaim;
      rbtPercAdder.Enabled = showProclaim;
      btnPaste.Visible = false;
      // Negative quantities and negative target percentages are accepted only at this feature
      // level. The same AllowNegative flags also turn on the row colouring in
      // ucSymbolList_QtyControlTextChanged and OnMaxParticipationChanged.
      if (ProtocolFeatures >= ProtocolFeature.UsePortfolioTurnoverNegativesExceptLast) {
         ucSymbolList.AllowNegativeQty = true;
         ucSymbolList.AllowNegativeMaxParticipation = true;
      }

      _calculateExecQtysSignal = new TimerUiSignal(this, "CalculateExecQtys");
      _calculateExecQtysSignal.MinSignalInterval = 500;
      _calculateExecQtysSignal.Callback += this.CalculateExecQtys;

      // Any refresh of strategy values also asks for the throttled recalculation.
      IStrategyValueRequest valueRequest = im.Get<IStrategyValueRequest>();
      valueRequest.AllStrategyValuesUpdated += this.OnStrategyValuesUpdated;

      // The three text boxes get thousands-separator input masks. UpdateCoefficientText later
      // parses txtCoefficient with double.TryParse, which accepts group separators.
      _utils.AddValidatedControls(cmbClient, txtCoefficient, txtBvspFee, txtChangeInterval,
         ucSymbolList, cmbMaxTimeSpan);
      new InputMask(new TextBoxTextControl(txtCoefficient), _utils.ThousandsSepInputMaskHandler);
      new InputMask(new TextBoxTextControl(txtChangeInterval), _utils.ThousandsSepInputMaskHandler);
      new InputMask(new TextBoxTextControl(txtBvspFee), _utils.ThousandsSepInputMaskHandler);
   }

   #endregion // Constructor, Destructor

   #region Public Properties

   public IEnumerable<string> Symbols {
      set { ucSymbolList.SymbolsEnumerable = value; }
      get { return ucSymbolList.Symbols; }
   }

   public List<SymbolType> SymbolTypes {
      set { ucSymbolList.SymbolTypes = value; }
      get { return ucSymbolList.SymbolTypes; }
   }

   public bool Proclaim {
      get { return false; }
      set {}
   }

   /// <summary>
   /// Sets only the combo text. EnableControl's ClientAccount case calls AssignClientAccount before
   /// setting the same text.
   /// </summary>
   public string ClientAccount {
      set { cmbClient.Text = value; }
   }

   /// <summary>
   /// The parent is passed on to OrderUtils as well, so both hold the same parent form.
   /// </summary>
   public override FrmOrder ParentFrmOrder {
      set {
         base.ParentFrmOrder = value;
         OrderUtils.ParentFrmOrder = value;
      }
      get {return base.ParentFrmOrder;}
   }

   /// <summary>
   /// The setter does not store the value. It only logs anything other than PortfolioUpdate and
   /// resizes the symbol list. The getter reads base.Strategy.
   /// </summary>
   public override UiStrategy Strategy {
      set {
         if (value != UiStrategy.PortfolioUpdate) {
            Log.Error("Invalid Strategy '{0}' to Portfolio Update Ticket", value);
         }
         ucSymbolList.UpdateSize();
      }
      get { return base.Strategy; }
   }

   #endregion // Public Properties

   #region Public Methods

   public void UpdateForm() {}

   public void TicketClosed() {}

   /// <summary>
   /// Guarantees at least two leg rows, then re-runs the total check so lnkTotalPart and the first
   /// leg's error match the fresh rows.
   /// </summary>
   public void NewVirtualOrder()
   {
      if (ucSymbolList.NumLegs < 2)
         ucSymbolList.NumLegs = 2;
      OnMaxParticipationChanged(null, null);
      _utils.NewVirtualOrder();
   }

   /// <summary>
   /// After a saved order is loaded, the account, fee, proclaim, twap-effect, symbol and adder-mode
   /// inputs are locked, and legs can no longer be added or removed. The per-leg quantity, price
   /// and target controls are not touched here.
   /// </summary>
   public override void SetVirtualOrderLoaded(VirtualOrder vo)
   {
      base.SetVirtualOrderLoaded(vo);

      cmbClient.Enabled = false;
      chkBvspFee.Enabled = false;
      chkProclaim.Enabled = false;
      chkSpreadTwapEffect.Enabled = false;
      ucSymbolList.SymbolsEnabled = false;
      rbtCashAdder.Enabled = false;
      rbtPercAdder.Enabled = false;
      txtBvspFee.Enabled = false;
      ucSymbolList.RemoveLegVisible = false;
      ucSymbolList.AutomaticExtraLeg = false;

      OnMaxParticipationChanged(null, null);
   }

   public override void SetVirtualOrderLoadedBeforeImport(VirtualOrder vo)
   {}

   /// <summary>
   /// InitControlNames and ucSymbolList.Init run before any leg is filled, so captions and column
   /// setup are in place when values arrive.
   /// </summary>
   public override void ImportVirtualOrder(VirtualOrder vo, ImportOptions options)
   {
      base.ImportVirtualOrder(vo, options);

      InitControlNames();
      ucSymbolList.Init(OrderUtils, ParentFrmOrder.OnlineHelp);

      // Both locks are held so that handlers in this form and inside the symbol list ignore each
      // programmatic change. They are released before chkSpreadTwapEffect_CheckedChanged is called
      // at the end, so that call is not skipped.
      using (_selfUpdate.CreateLock())
      using (ucSymbolList.SelfUpdate.CreateLock())
      {
         IFormatProvider fp = im.Get<IFormatProvider>();

         // A trailing "_RESULT" symbol is not counted as a leg.
         int numLegs = vo.Symbols.Count;
         if (vo.Symbols.Count > 0 && vo.Symbols.Last() == "_RESULT") {
            numLegs--;
         }
         // The leg count is at least rowCount - 1. Example: 3 symbols and 5 price limits give
         // rowCount 5, so numDefinedItems becomes 4.
         int numDefinedItems = numLegs;
         int rowCount = Utils.Max(numLegs, vo.PriceLimits.Count, vo.MaxVolumeParticipations.Count);
         if (numDefinedItems < rowCount - 1)
            numDefinedItems = rowCount - 1;

         // With at least two items, an update keeps the exact count. Any other edit type adds one
         // spare row: 3 items become NumLegs 4.
         if (numDefinedItems >= 2) {
            if (ParentFrmOrder == null ||
                ParentFrmOrder.EditType == FrmOrder.EditTypes.Updating)
               ucSymbolList.NumLegs = numDefinedItems;
            else
               ucSymbolList.NumLegs = numDefinedItems + 1;
         }

         // The loop walks every row that any of the symbol, price-limit or participation lists
         // reaches. Each value is written only when its own list is long enough, and missing ones
         // are cleared.
         for (int pos = 0; pos < rowCount; pos++) {
            if (vo.Symbols.Count > pos)
            {
               string symbol = vo.Symbols[pos];
               if (symbol != "_RESULT") {
                  ucSymbolList.Legs[pos].cmbSymbol.Text = symbol;
               }
            }
            // Proportional quantities are reset for every row, including rows whose symbol was not
            // written.
            _utils.ResetProportionalQtys(ucSymbolList.Legs[pos].cmbSymbol);
            if (vo.OrderSides.Count > pos)
            {
               if(vo.OrderSides[pos] == OrderSide.Buy)
                  ucSymbolList.Legs[pos].rbtBuy.Checked = true;
               else if (vo.OrderSides[pos] == OrderSide.Sell)
                  ucSymbolList.Legs[pos].rbtSell.Checked = true;
            }
            // A zero or missing quantity leaves the box empty. "N0" uses the current culture's
            // group separator, so 1500 shows as "1,500" under en-US.
            if (vo.OrderQtys.Count > pos && vo.OrderQtys[pos] != 0L)
               ucSymbolList.Legs[pos].nudQty.Text = vo.OrderQtys[pos].ToString("N0");
            else
               ucSymbolList.Legs[pos].nudQty.Text = "";
            if (vo.MaxVolumeParticipations.Count > pos)
               ucSymbolList.Legs[pos].nudMaxParticipation.Text = vo.MaxVolumeParticipations[pos].ToString();
            else
               ucSymbolList.Legs[pos].nudMaxParticipation.Text = "";

            // A financial limit is written only when it is non-zero and not NaN. It goes through
            // SetPrice with the security found by the trimmed symbol text, so the limit is
            // formatted for that security.
            if (vo.FinancialLims.Count > pos && vo.FinancialLims[pos] != 0 && !float.IsNaN(vo.FinancialLims[pos]))
            {
               ISecurity sec = FeedDataMngr.GetSecurityBySymbolOrDefault(
                  ucSymbolList.Legs[pos].cmbSymbol.Text.Trim());
               _utils.SetPrice(sec, ucSymbolList.Legs[pos].nudFinancialLim, vo.FinancialLims[pos]);
            }
            else
               ucSymbolList.Legs[pos].nudFinancialLim.Text = "";

            _utils.UpdatePriceControlsFromSymbol(ucSymbolList.Legs[pos].cmbSymbol);
         }

         // Price limits are written in a second pass, after every row's symbol and price controls
         // were updated. Limits beyond Legs.Count are dropped.
         for (int pos = 0; pos < vo.PriceLimits.Count; pos++)
         {
            if (ucSymbolList.Legs.Count > pos)
            {
               ISecurity sec = FeedDataMngr.GetSecurityBySymbolOrDefault(
                  ucSymbolList.Legs[pos].cmbSymbol.Text.Trim());
               _utils.SetPrice(sec, ucSymbolList.Legs[pos].nudPrice, vo.PriceLimits[pos]);
            }
         }

         chkBvspFee.Checked = vo.UseBVSPfee;
         if (vo.UseBVSPfee)
            txtBvspFee.Text = vo.BVSPfee.ToString();
         else
            txtBvspFee.Text = "";

         // The account list is refreshed and the client set only when at least one of the two
         // account strings is present. Otherwise the combo is left alone.
         if (!string.IsNullOrEmpty(vo.BVSPAccount) ||
             !string.IsNullOrEmpty(vo.BMFAccount))
         {
            _utils.UpdateClientAccounts();
            cmbClient.ForceUpdateList();
            cmbClient.SetClient(vo.BVSPAccount, vo.BMFAccount, Resources.ImportVirtualOrder);
         }

         // A non-NaN FinPercentAdder selects percentage mode and shows the raw value. Otherwise
         // cash mode shows DifferenceTol, negated when InvertOnInterface is set: 250 with invert
         // becomes -250 before PrintPriceDifference. double.MinValue, which BuildVirtualOrder
         // writes for an empty cash coefficient on printable exports, comes back as empty text.
         double coef = vo.FinPercentAdder;
         if (!double.IsNaN(coef))
         {
            txtCoefficient.Text = coef.ToString();
            UsePercAdder = true;
         }
         else
         {
            double diffTol = vo.DifferenceTol;
            if (vo.InvertOnInterface)
               diffTol = -diffTol;
            if (vo.DifferenceTol != double.MinValue)
            {
               txtCoefficient.Text = _utils.PrintPriceDifference(vo.Symbols, diffTol);
            }
            else
               txtCoefficient.Text = "";
            UsePercAdder = false;
         }

         chkInvert.Checked = vo.InvertOnInterface;

         // Start time, end time and max time span are read back through the same TimeUpdate that
         // BuildVirtualOrder exports with.
         TimeUpdate timeUpdate = OrderUtils.TimeUpdate;
         timeUpdate.ImportStartTime(vo);
         timeUpdate.ImportEndTime(vo);
         timeUpdate.ImportMaxTimeSpan(vo);

         txtChangeInterval.Text = vo.ChangeInterval.ToString();
         chkProclaim.Checked = vo.Proclaim;
         chkSpreadTwapEffect.Checked = vo.SpreadTwapEffect;
         chkUseFraction.Checked = vo.UseFraction;
         chkIgnoreTunnel.Checked = vo.IgnoreTunnel;
      }

      // Applies the imported twap-effect state to the interval, proclaim, price and time-span
      // controls now that the lock is released.
      chkSpreadTwapEffect_CheckedChanged(null, null);
   }

   public VirtualOrder BuildVirtualOrder(ExportOptions options)
   {
      VirtualOrder vo = new VirtualOrder();
      vo.TargetStrategy = StrategyAlgorithm.SpreadMaker;
      vo.SpreadMethod = SpreadMethod.PortfolioUpdate;

      // When the list is disabled, as EnableControl does for OrderQty, BuySymbol and SellSymbol,
      // every leg collection is emptied, so the placeholder symbol text is never exported. Each
      // enabled row adds a symbol, a quantity (0 if unparsable), a price and a target percentage,
      // but no side.
      if (ucSymbolList.Enabled) {
         for (int pos = 0; pos < ucSymbolList.NumEffectiveLegs; pos++) {
            UcSymbolList.LegControls leg = ucSymbolList.Legs[pos];
            vo.Symbols.Add(leg.cmbSymbol.Text);
            vo.OrderQtys.Add(_utils.ParseLongOrDefault(leg.nudQty.Text, 0));
            _utils.AddPriceToList(vo.PriceLimits, leg.nudPrice);
            vo.MaxVolumeParticipations.Add((float)leg.nudMaxParticipation.Value);
         }
      } else {
         vo.Symbols.Clear();
         vo.OrderQtys.Clear();
         vo.PriceLimits.Clear();
         vo.MaxVolumeParticipations.Clear();
         vo.LegSymbols.Clear();
         vo.LegSides.Clear();
      }

      vo.InvertOnInterface = chkInvert.Checked;

      // True when the options include any preview, save, print or report flag. It decides whether
      // an empty coefficient is exported as 0 or as a double.MinValue marker.
      bool isSelPrintable = (options & (
                             ExportOptions.FilePreview |
                             ExportOptions.FileSave |
                             ExportOptions.MacroPrint |
                             ExportOptions.MacroPreview |
                             ExportOptions.ReportItem) ) != 0;

      // Cash mode. Entered text becomes InversibleDifferenceTol. Empty text exports 0 and drops
      // the percentage parameter, or double.MinValue on printable exports. FinPercentAdder is set
      // to NaN, which ImportVirtualOrder reads as cash mode.
      if (!this.UsePercAdder) {
         if (!StringUtils.IsNullOrWhiteSpace(txtCoefficient.Text)) {
            double diffTol = _utils.ParseDouble(txtCoefficient.Text, 0);
            vo.InversibleDifferenceTol = diffTol;
         }
         else if(!isSelPrintable) {
            vo.InversibleDifferenceTol = 0;
            vo.RemoveParameter(StrategyParameterType.FinPercentvoinversedifferencetol);
         } else {
            vo.DifferenceTol = double.MinValue;
         }
         vo.FinPercentAdder = double.NaN;
      } else {
         // Percentage mode. The text becomes FinPercentAdder (0 when empty, double.MinValue when
         // empty on printable exports), and the difference tolerance is zeroed and removed.
         if (!StringUtils.IsNullOrWhiteSpace(txtCoefficient.Text)) {
            vo.FinPercentAdder = _utils.ParseDouble(txtCoefficient.Text, 0);
         } else if (!isSelPrintable) {
            vo.FinPercentAdder = 0;
         } else {
            vo.FinPercentAdder = double.MinValue;
         }
         vo.InversibleDifferenceTol = 0;
         vo.RemoveParameter(StrategyParameterType.FinPercentvoinversedifferencetol);
      }

      // With the checkbox off, the fee is exported as 0 whatever the text box holds.
      if (chkBvspFee.Checked) {
         vo.BVSPfee = _utils.ParseDouble(txtBvspFee.Text, 0);
         vo.UseBVSPfee = true;
      } else {
         vo.BVSPfee = 0;
         vo.UseBVSPfee = false;
      }

      // The account is read only while the combo is enabled. The ClientAccount case of
      // EnableControl disables it.
      if (cmbClient.Enabled) {
         _utils.GetClientAccount(cmbClient, ref vo);
      }

      // Change interval and ignore-tunnel are exported only when their controls are visible.
      // chkIgnoreTunnel is visible only from protocol 97.
      if (txtChangeInterval.Visible)
         vo.ChangeInterval = _utils.ParseIntOrDefault(txtChangeInterval.Text, 0);
      vo.Proclaim = chkProclaim.Checked;
      vo.SpreadTwapEffect = chkSpreadTwapEffect.Checked;
      vo.UseFraction = chkUseFraction.Checked;
      if (chkIgnoreTunnel.Visible)
         vo.IgnoreTunnel = chkIgnoreTunnel.Checked;

      _utils.TimeUpdate.Export(vo, options);
      // For quick-order exports with an automatic extra leg, the last row of NumLegs is appended.
      // Its symbol is added only when it is non-blank and not SYMBOL_NULL (case-insensitive). A
      // side is always added, None when neither radio is checked. Its quantity is added only when
      // the text is non-blank.
      if ((options & ExportOptions.QuickOrderFields) != 0 && ucSymbolList.AutomaticExtraLeg) {
         UcSymbolList.LegControls leg = ucSymbolList.Legs[ucSymbolList.NumLegs - 1];
         OrderSide side = OrderSide.None;
         string sym = leg.cmbSymbol.Text.Trim();
         if (sym.Length > 0 && !string.Equals(sym, UcSymbolList.SYMBOL_NULL,
                                              StringComparison.InvariantCultureIgnoreCase)) {
            vo.Symbols.Add(leg.cmbSymbol.Text);
         }
         if (leg.rbtBuy.Checked)
            side = OrderSide.Buy;
         else if (leg.rbtSell.Checked)
            side = OrderSide.Sell;
         vo.OrderSides.Add(side);
         _utils.AddRolloverLegs(leg.cmbSymbol.Text.Trim(), side, ref vo);
         if (leg.nudQty.Text.Trim().Length > 0) {
            vo.OrderQtys.Add(_utils.ParseLongOrDefault(leg.nudQty.Text, 0));
         }
      }

      return vo;
   }

   public List<string> GetMultiEditColumnDefault() { return null; }

   public override void FocusFirstControlOnActivate()
   {
      ucSymbolList.FocusFirstControl();
   }

   /// <summary>
   /// Lets callers hold the same guard the form uses for its own writes.
   /// </summary>
   public IDisposable CreateSelfUpdateLock()
   {
      return _selfUpdate.CreateLock();
   }

   public static bool Handles(UiStrategy strategy)
   {
      return strategy == UiStrategy.PortfolioUpdate;
   }

   bool IOrderForm.Handles(UiStrategy strategy) { return Handles(strategy); }

   #endregion // Public Methods

   #region Private Methods

   #region Internal Methods

   /// <summary>
   /// When legIndex is beyond the effective legs, the leg count is raised to legIndex + 1 before
   /// writing. The double-to-decimal cast throws OverflowException for NaN, infinity or
   /// out-of-range values, and NumericUpDown.Value throws when the value lies outside
   /// Minimum..Maximum.
   /// </summary>
   public void SetQuantity(int legIndex, double qty)
   {
      if (ucSymbolList.NumEffectiveLegs <= legIndex) {
         ucSymbolList.NumLegs = legIndex + 1;
      }

      ucSymbolList.Legs[legIndex].nudQty.Value = (decimal) qty;
   }

   #endregion // Internal Methods

   public void UpdateFormSize()
   {}

   /// <summary>
   /// Clears the first leg's target error when the list is disabled or the total lies within
   /// -100..100. It never sets an error, so a total of 150 keeps the error that
   /// OnMaxParticipationChanged posted.
   /// </summary>
   public override string ValidateFields()
   {
      int zeroLegs;
      decimal totalParticipation = CalculateTotalParticipation(out zeroLegs);
      if (!ucSymbolList.Enabled ||
         (totalParticipation >= -100 && totalParticipation <= 100)) {
          _errorValidator.ValidateSuccess(ucSymbolList.Legs[0].nudMaxParticipation);
      }
      return base.ValidateFields();
   }

   /// <summary>
   /// The parent form calls this per field name. The symbol and quantity names disable the whole
   /// list and show a "&lt; Multiple &gt;"-style placeholder. The Coefficient, InvertCoefficient
   /// and ClientAccount cases act only when disabling. Every call still ends in base.EnableControl.
   /// </summary>
   public override bool EnableControl(string controlName, string text, bool enabled)
   {
      switch (controlName) {
          case "OrderQty":
          case "BuySymbol":
          case "SellSymbol":
              ucSymbolList.Enabled = false;
              btnPaste.Enabled = false;
              for (int pos = 0; pos < ucSymbolList.NumLegs; pos++) {
                  ucSymbolList.Legs[pos].cmbSymbol.Text = string.Format("< {0} >", Resources.Multiple);
                  Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[pos].nudQty).Text = "";
              }
              break;
          case "Coefficient":
              if (!enabled) {
                 lblCoefficient.Enabled = false;
                 txtCoefficient.Enabled = false;
              }
              break;
          case "InvertCoefficient":
              if (!enabled) {
                 chkInvert.Enabled = false;
              }
              break;
          case "ClientAccount":
              if (!enabled) {
                 lblClient.Enabled = false;
                 cmbClient.Enabled = false;
                 _utils.AssignClientAccount(cmbClient, text);
                 cmbClient.Text = text;
              }
              break;
          // Clearing the items and text leaves the combo blank. Twap-effect is forced on, and the
          // three controls follow the enabled flag.
          case "MaxTimeSpan":
              cmbMaxTimeSpan.Items.Clear();
              cmbMaxTimeSpan.ResetText();
              chkSpreadTwapEffect.Checked = true;
              chkSpreadTwapEffect.Enabled = enabled;
              lblMaxTimeSpan.Enabled = enabled;
              cmbMaxTimeSpan.Enabled = enabled;
              break;
          case "StartTime":
              StartTimeEnabled = enabled;
              chkStartTime.Text = Resources.StartTimeTitle + " " + text;
              // In a basket import, the start picker shows a blank custom format. Otherwise it is
              // set to today at midnight.
              if (!ParentFrmOrder.IsBasketImport) {
                 dtpStartTime.Value = DateTime.Today;
              }
              else {
                 dtpStartTime.Format = DateTimePickerFormat.Custom;
                 dtpStartTime.CustomFormat = " ";
              }
              break;
          case "EndTime":
              EndTimeEnabled = enabled;
              chkEndTime.Text = Resources.EndTimeTitle + " " + text;
              // Only the MULTIPLE marker changes the end picker. Basket imports blank it, and
              // otherwise only a value exactly equal to today at midnight is moved forward.
              if (text == VirtualOrderImporter.MULTIPLE) {
                 if (!ParentFrmOrder.IsBasketImport) {
                    DateTime dataBase = DateTime.Today;
                    if (dtpEndTime.Value == dataBase)
                       dtpEndTime.Value = dataBase.AddTicks(10000000); // 1 segundo 
                 } else {
                    dtpEndTime.Format = DateTimePickerFormat.Custom;
                    dtpEndTime.CustomFormat = " ";
                 }
              }
              break;
      }

      return base.EnableControl(controlName, text, enabled);
   }

   #endregion // Private Methods

   #region Private Properties

   /// <summary>
   /// Setting Checked raises the radio's CheckedChanged, whose handler sets this property again.
   /// That second pass finds Checked already true, raises nothing and only repaints, so the
   /// recursion ends. The active mode is painted black and the other grey.
   /// </summary>
   public bool UsePercAdder {
      get { return rbtPercAdder.Checked; }
      set {
         Color colorAdder, colorCash;
         if (value) {
            rbtPercAdder.Checked = true;
            colorAdder = Color.Black;
            colorCash = Color.Gray;
         } else {
            rbtCashAdder.Checked = true;
            colorAdder = Color.Gray;
            colorCash = Color.Black;
         }
         rbtPercAdder.ForeColor = colorAdder;
         rbtCashAdder.ForeColor = colorCash;
      }
   }

   /// <summary>
   /// The getter reads only the picker, while EndTimeEnabled reports true if either its picker or
   /// its checkbox is enabled.
   /// </summary>
   internal bool StartTimeEnabled {
      get { return dtpStartTime.Enabled; }
      set {
         chkStartTime.Enabled = value;
         dtpStartTime.Enabled = value;
      }
   }

   internal bool EndTimeEnabled {
      get { return dtpEndTime.Enabled || chkEndTime.Enabled; }
      set {
         dtpEndTime.Enabled = value;
         chkEndTime.Enabled = value;
      }
   }

   #endregion // Private Properties

   #region Control Handling

   /// <summary>
   /// Keeps the form tall enough for tlpPortfolio plus 8 pixels, but never shorter than MinimumSize
   /// (293 high).
   /// </summary>
   void tlpPortfolio_Resize(object sender, EventArgs e)
   {
      this.Height = Math.Max(tlpPortfolio.Bottom + 8, this.MinimumSize.Height);
   }

   /// <summary>
   /// A disabled box always validates. Otherwise text that is not a double cancels the event, which
   /// keeps focus in the box.
   /// </summary>
   private void txtCoefficient_Validating(object sender, System.ComponentModel.CancelEventArgs e)
   {
      if (!txtCoefficient.Enabled) {
         _errorValidator.ValidateSuccess(txtCoefficient);
         return;
      }
      if (!_errorValidator.ValidateDoubleWithName(txtCoefficient,
                                                  txtCoefficient.Text, lblCoefficient.Text))
         e.Cancel = true;
   }

   /// <summary>
   /// ParentFrmOrder must be set before Load, because InitHelp reads its OnlineHelp. This adds
   /// OnMaxParticipationChanged next to the designer's handler on the same event. The final call
   /// sets the captions and invert text when cash mode is checked.
   /// </summary>
   private void FrmPortfolioUpdate_Load(object sender, EventArgs e)
   {
      _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient);
      ucSymbolList.MinParticipationVisible = false;
      ucSymbolList.MissLegPartialVisible = false;
      ucSymbolList.MaxParticipationChanged += OnMaxParticipationChanged;
      InitHelp();
      rbtCashAdder_CheckedChanged(null, null);
   }

   private void FrmPortfolioUpdate_VisibleChanged(object sender, EventArgs e)
   {
      _calculateExecQtysSignal.Signal();
   }

   /// <summary>
   /// Copies the decimals stored in the Tag into the target column, stopping at the shorter of the
   /// two. With 3 legs and 2 values, only legs 0 and 1 change.
   /// </summary>
   private void lnkTotalPart_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
   {
      List<decimal> qtys = lnkTotalPart.Tag as List<decimal>;
      if (qtys == null) {
         Log.Error("No quantity list on FrmPortfolioUpdate's LinkLabel click");
         return;
      }

      int numLegs = ucSymbolList.NumEffectiveLegs;
      for (int i = 0; i < numLegs; i++) {
         UcSymbolList.LegControls leg = ucSymbolList.Legs[i];
         if (qtys.Count <= i)
            break;
         leg.nudMaxParticipation.Value = qtys[i];
      }
   }

   private void ucSymbolList_NumLegsChanged(object sender)
   {
      OnMaxParticipationChanged(sender, null);
   }

   /// <summary>
   /// TopMost is cleared on the top-level form while the paste dialog is open, so the dialog can
   /// appear above it, and restored afterwards.
   /// </summary>
   private void btnPaste_Click(object sender, EventArgs e)
   {
      using (_selfUpdate.CreateLock())
      {
         Form parentForm = ControlUtils.GetTopLevelForm(ParentFrmOrder);
         bool tmp = parentForm.TopMost;
         if (tmp)
            parentForm.TopMost = false;
         bool notInterrupted = ucSymbolList.ShowPasteDialog(true);
         if (tmp)
            parentForm.TopMost = true;
      }
   }

   private void lblLinkYoutube_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
   {
      System.Diagnostics.Process.Start("https://youtu.be/kR5kv-1yLTk");
   }

   /// <summary>
   /// The designer also wires chkUseFraction and chkProclaim to this handler, so any of the three
   /// recomputes the coefficient caption.
   /// </summary>
   private void chkInvert_CheckedChanged(object sender, EventArgs e)
   {
      UpdateCoefficientText();
   }

   /// <summary>
   /// Ignored while the form is updating itself. Unchecking also clears proclaim. From protocol
   /// 101, checking it disables every leg's price and enables the time-span combo. When unchecked,
   /// the label gets the checkbox caption in parentheses.
   /// </summary>
   private void chkSpreadTwapEffect_CheckedChanged(object sender, System.EventArgs e)
   {
      int numLegs = ucSymbolList.NumLegs;
      if (_selfUpdate.Locked)
         return;

      bool enable = chkSpreadTwapEffect.Checked;
      lblChangeInterval.Enabled = enable;
      txtChangeInterval.Enabled = enable;

      chkProclaim.Enabled = chkSpreadTwapEffect.Checked;
      if (!chkSpreadTwapEffect.Checked) {
         chkProclaim.Checked = false;
      }

      for (int i = 0; i < numLegs; i++) {
         UcSymbolList.LegControls leg = ucSymbolList.Legs[i];
         if (chkSpreadTwapEffect.Checked &&
             ProtocolVersion >= 101) {
            leg.nudPrice.Enabled = false;
         } else {
            leg.nudPrice.Enabled = true;
         }
      }
      bool timeSpanEnabled = ProtocolVersion >= 101 && chkSpreadTwapEffect.Checked;
      cmbMaxTimeSpan.Enabled = timeSpanEnabled;
      lblMaxTimeSpan.ForeColor = timeSpanEnabled ? Color.Black : Color.DarkGray;
      if (chkSpreadTwapEffect.Checked) {
         lblMaxTimeSpan.Text = Resources.MaxTimeSpan;
      }else {
         lblMaxTimeSpan.Text = Resources.MaxTimeSpan + " (" + chkSpreadTwapEffect.Text + ")";
      }
   }

   /// <summary>
   /// Enabling follows the checkbox, and any pending fee error is cleared whichever way it changes.
   /// </summary>
   private void chkBvspFee_CheckedChanged(object sender, EventArgs e)
   {
      if( chkBvspFee.Checked)
         chkBvspFee.ForeColor = Color.Black;
      else
         chkBvspFee.ForeColor = Color.Gray;
      txtBvspFee.Enabled = chkBvspFee.Checked;
      _errorValidator.ValidateSuccess(txtBvspFee);
   }

   private void txtCoefficient_TextChanged(object sender, EventArgs e)
   {
      UpdateCoefficientText();
      _calculateExecQtysSignal.Signal();
   }

   /// <summary>
   /// Only the radio that became checked acts. The other one's event returns at once, so each
   /// switch updates the caption, invert text and help exactly once.
   /// </summary>
   private void rbtCashAdder_CheckedChanged(object sender, EventArgs e)
   {
      if (!rbtCashAdder.Checked)
         return;

      UsePercAdder = false;
      Log.Trace("FrmPortfolioUpdate - Control '{0}' is checked - UsePercAdder={1}",
                rbtCashAdder.Text, UsePercAdder);
      UpdateCoefficientText();
      chkInvert.Text = string.Format(Resources.InvertX, rbtCashAdder.Text);
      InitInvertHelp();
   }

   private void rbtPercAdder_CheckedChanged(object sender, EventArgs e)
   {
      if (!rbtPercAdder.Checked)
         return;

      UsePercAdder = true;
      Log.Trace("FrmPortfolioUpdate - Control '{0}' is checked - UsePercAdder={1}",
                rbtPercAdder.Text, UsePercAdder);
      UpdateCoefficientText();
      chkInvert.Text = string.Format(Resources.InvertX, rbtPercAdder.Text);
      InitInvertHelp();
   }

   /// <summary>
   /// Typing a fee checks the box when it is enabled. Clearing the text never unchecks it.
   /// </summary>
   private void txtBvspFee_TextChanged(object sender, EventArgs e)
   {
      if (txtBvspFee.Text.Trim().Length > 0 && chkBvspFee.Enabled) {
         chkBvspFee.Checked = true;
      }
   }

   /// <summary>
   /// The fee must first lie in 0..100. Only if that passes is it checked to be below
   /// TicketFeeFatFingerError: with a threshold of 3, a fee of 5 passes the first check and fails
   /// the second.
   /// </summary>
   private void txtBvspFee_Validating(object sender, System.ComponentModel.CancelEventArgs e)
   {
      if (chkBvspFee.Checked) {
         if (_errorValidator.ValidateDoubleWithName(txtBvspFee, txtBvspFee.Text,
                                                    Validator.Compare.IsGreaterOrEqual, 0,
                                                    Validator.Compare.IsLessOrEqual, 100,
                                                    chkBvspFee.Text)) {
             _errorValidator.ValidateDoubleWithName(txtBvspFee, txtBvspFee.Text,
                chkBvspFee.Text, Validator.Compare.IsLess, (double)Config.User.TicketFeeFatFingerError, Resources.FeeFatFinger);
            }
      } else {
          _errorValidator.ValidateSuccess(txtBvspFee);
      }
   }
   /// <summary>
   /// The interval must be a double of at least 0, but only while the box is both visible and
   /// enabled. Otherwise any error is cleared.
   /// </summary>
   private void txtChangeInterval_Validating(object sender, System.ComponentModel.CancelEventArgs e)
   {
      if (txtChangeInterval.Visible && txtChangeInterval.Enabled) {
         _errorValidator.ValidateDoubleWithName(txtChangeInterval, txtChangeInterval.Text,
                                                Validator.Compare.IsGreaterOrEqual, 0,
                                                lblChangeInterval.Text);
      }
      else {
         _errorValidator.ValidateSuccess(txtChangeInterval);
      }
   }

   private void ucSymbolList_SymbolControlTextChanged(object sender, EventArgs e)
   {
      _calculateExecQtysSignal.Signal();
   }

   /// <summary>
   /// A negative quantity or target paints the row highlighted, then a non-negative quantity
   /// repaints it grey. Quantity 10 with target -5 therefore ends grey, and quantity -10 ends
   /// highlighted.
   /// </summary>
   private void ucSymbolList_QtyControlTextChanged() {
      _calculateExecQtysSignal.Signal();
      int numLegs = ucSymbolList.NumEffectiveLegs;
      if (ucSymbolList.AllowNegativeQty) {
         for (int i = 0; i < numLegs; i++) {
            UcSymbolList.LegControls leg = ucSymbolList.Legs[i];
            if (leg.nudQty.Value < 0 || leg.nudMaxParticipation.Value < 0) {
               leg.cmbSymbol.BackColor = Color.FromArgb(0xff, 0xd7, 0xba);
               leg.nudQty.BackColor = Color.FromArgb(0xff, 0xd7, 0xba);
            }
            if (leg.nudQty.Value >= 0) {
               leg.cmbSymbol.BackColor = Color.FromArgb(0xdd, 0xdd, 0xdd);
               leg.nudQty.BackColor = Color.FromArgb(0xdd, 0xdd, 0xdd);
            }
         }
      }
   }
   private void ucSymbolList_PriceValueChanged(object sender, EventArgs e)
   {
      _calculateExecQtysSignal.Signal();
   }

   private void ucSymbolList_MaxParticipationChanged(object sender, EventArgs e) {
       _calculateExecQtysSignal.Signal();
   }

   #endregion // Control Handling

   #region OnlineHelp

   /// <summary>
   /// Registers help texts for the fields and custom help for the price, target and quantity
   /// columns. It reads ParentFrmOrder.OnlineHelp, so the parent must already be set.
   /// </summary>
   private void InitHelp()
   {
      UcOnlineHelp help = ParentFrmOrder.OnlineHelp;

      help.SetHelpText(cmbClient, OnlineHelpTexts.ClientAccount);
      help.SetHelpText(chkProclaim,
         chkProclaim.Text, Resources.PortfolioUpdateProclaimHelp, OnlineHelpTexts.Optional);
      help.SetHelpText(chkSpreadTwapEffect,
         OnlineHelpTexts.SpreadTwapEffect);
      help.SetHelpText(chkIgnoreTunnel,
         OnlineHelpTexts.IgnoreTunnel);
      help.SetHelpText(chkUseFraction, OnlineHelpTexts.UseFractionPortfolioUpdate);
      help.SetHelpText(txtChangeInterval,
         lblChangeInterval.Text, Resources.PortfolioUpdateChangeIntervalHelp, OnlineHelpTexts.Optional);
      help.SetHelpText(txtCoefficient,
         lblCoefficient.Text, Resources.CashInvestmentWithdrawHelp, OnlineHelpTexts.Mandatory);
      help.SetHelpText(txtBvspFee,
          chkBvspFee.Text, Resources.PortfolioUpdateFeeHelp, OnlineHelpTexts.Mandatory);

      help.SetHelpText(lblAboutStrategy, lblAboutStrategy.Text, Resources.PortfolioUpdateHelp, null);

      help.SetHelpText(dtpStartTime, OnlineHelpTexts.StartTime);
      help.SetHelpText(dtpEndTime, OnlineHelpTexts.EndTime);

      help.SetRelatedControl(txtChangeInterval, lblChangeInterval);
      help.SetRelatedControl(txtCoefficient, lblCoefficient);
      help.SetRelatedControl(txtBvspFee, chkBvspFee);

      ucSymbolList.SetCustomColumnHelp(UcSymbolList.Column.Price,
         new UcOnlineHelp.HelpText(ucSymbolList.GetColumnTitle(UcSymbolList.Column.Price),
            Resources.PortfolioUpdatePriceHelp, OnlineHelpTexts.Optional));
      ucSymbolList.SetCustomColumnHelp(UcSymbolList.Column.MaxParticipation,
         new UcOnlineHelp.HelpText(ucSymbolList.GetColumnTitle(UcSymbolList.Column.MaxParticipation),
            Resources.PortfolioUpdateMaxParticipationHelp, OnlineHelpTexts.Mandatory));
      ucSymbolList.SetCustomColumnHelp(UcSymbolList.Column.Qty,
         new UcOnlineHelp.HelpText(ucSymbolList.GetColumnTitle(UcSymbolList.Column.Qty),
            Resources.PortfolioUpdateQuantityHelp, OnlineHelpTexts.Optional));
   }

   private void InitInvertHelp()
   {
      UcOnlineHelp help = ParentFrmOrder.OnlineHelp;
      help.SetHelpText(chkInvert,
         chkInvert.Text, Resources.PortfolioUpdateInvertHelp, OnlineHelpTexts.Optional);
   }
   #endregion // OnlineHelp


   /// <summary>
   /// Applies localized captions and ends with UpdateCoefficientText, so the coefficient label
   /// matches whatever text is already in the box.
   /// </summary>
   private void InitControlNames()
   {
      lblClient.Text = Resources.Client;

      ucSymbolList.SetCustomColumnTitle(UcSymbolList.Column.Price, Resources.PriceLimitTitle);
      ucSymbolList.SetCustomColumnTitle(UcSymbolList.Column.Qty, Resources.CurrentQty10);
      ucSymbolList.SetCustomColumnTitle(UcSymbolList.Column.MaxParticipation, Resources.TargetPercentage6);
      chkBvspFee.Text = Resources.BrokerageAndFeedsPerc;
      chkUseFraction.Text = Resources.UseFractionary;
      chkProclaim.Text = Resources.ProclaimTitle;
      chkSpreadTwapEffect.Text = Resources.SpreadTwapEffect;
      chkIgnoreTunnel.Text = Resources.IgnoreTunnelTitle;
      lblChangeInterval.Text = Resources.ChangeIntervalTitle;

      rbtCashAdder.Text = Resources.Cash6 + " $";
      rbtPercAdder.Text = Resources.Percentage4 + " %";
      btnPaste.Text = Resources.PasteSymbols;
      lblAboutStrategy.Text = string.Format(Resources.AboutTheStrategyX, Utils.GetStrategyName(UiStrategy.PortfolioUpdate));
      UpdateCoefficientText();
   }

   /// <summary>
   /// The sign picks the caption, after negation when invert is checked: "-500" with invert becomes
   /// 500, giving CashInvestment. Zero or unparsable text gives the combined caption. In percentage
   /// mode "$" is replaced by "%".
   /// </summary>
   private void UpdateCoefficientText()
   {
      double investment;
      string newCaption;
      if (!double.TryParse(txtCoefficient.Text.Trim(), out investment)) {
         newCaption = Resources.CashInvestmentWithdraw;
      } else {
         if(chkInvert.Checked)
            investment = -investment;
         if (investment > 0)
            newCaption = Resources.CashInvestment;
         else if (investment < 0)
            newCaption = Resources.CashWithdraw;
         else
            newCaption = Resources.CashInvestmentWithdraw;
      }
      if (UsePercAdder)
         newCaption = newCaption.Replace("$", "%");
      lblCoefficient.Text = newCaption;
   }

   /// <summary>
   /// A total within 0..100 is accepted from protocol 101, and below that only if it is exactly 0
   /// or 100. Legs of 30 and 30 give 60, which is an error before 101 and a plain total from 101
   /// on. Above 100 is always an error. Below 0, protocol 101 rejects only totals under -100, and
   /// earlier protocols reject any negative total.
   /// </summary>
   private void OnMaxParticipationChanged(object sender, EventArgs e)
   {
      int numZeroLegs;
      decimal totalParticipation = CalculateTotalParticipation(out numZeroLegs);

      int protocolVersion = ProtocolVersion;
      PermissionSet permissions = im.Get<PermissionSet>();
      int numLegs = ucSymbolList.NumEffectiveLegs;

      int minValue = 0;
      // Every total error is attached to the first leg's target control, which is also what
      // ValidateFields clears.
      Control c = ucSymbolList.Legs[0].nudMaxParticipation;
      if (totalParticipation >= minValue && totalParticipation <= 100) {
         if (protocolVersion >= 101 ||
             totalParticipation == 0 || totalParticipation == 100) {
            lnkTotalPart.Text = Resources.Total + ": " + totalParticipation.ToString() + "%";
            lnkTotalPart.Font = lnkTotalPart.Font.SetBold(false);
            lnkTotalPart.LinkArea = new LinkArea(0, 0);  //Clear Link
            _errorValidator.ValidateSuccess(c);
         } else {
            string s = Resources.Total + ": " + totalParticipation.ToString() + "% - " +
                       Resources.ParticipationXMusEqual0OrtSum100;
            lnkTotalPart.Text = s;
            lnkTotalPart.Font = lnkTotalPart.Font.SetBold(true);
            lnkTotalPart.LinkArea = new LinkArea(0, 0);  //Clear Link
            _errorValidator.ValidateError(c, s);
         }
      }
      else {
         if (totalParticipation > 100) {
            string msg = string.Format(Resources.ValueX0OfControlX1MustBeLessOrEqualThanX2, totalParticipation, Resources.TargetPercentage6, 100);
            lnkTotalPart.Font = lnkTotalPart.Font.SetBold(true);
            lnkTotalPart.Text = msg;
            lnkTotalPart.LinkArea = new LinkArea(0, 0);  //Clear Link
            _errorValidator.ValidateError(c, msg);
         } else if (protocolVersion >= 101) {
            if (totalParticipation < -100) {
               string msg = string.Format(Resources.ValueX0OfControlX1MustBeMoreOrEqualThanX2,
                  totalParticipation, Resources.TargetPercentage6, -100);
               lnkTotalPart.Font = lnkTotalPart.Font.SetBold(true);
               lnkTotalPart.Text = msg;
               lnkTotalPart.LinkArea = new LinkArea(0, 0);  //Clear Link
               _errorValidator.ValidateError(c, msg);
            } else {
               _errorValidator.ValidateSuccess(c);
            }
         } else if (totalParticipation < 0) {
            string msg = string.Format(Resources.ValueX0OfControlX1MustBeMoreThanX2, totalParticipation , Resources.TargetPercentage6, 0);
            lnkTotalPart.Font = lnkTotalPart.Font.SetBold(true);
            lnkTotalPart.Text = msg;
            lnkTotalPart.LinkArea = new LinkArea(0, 0);  //Clear Link       
            _errorValidator.ValidateError(c, msg);
         }        
      }

      // highlight problems
      for (int i = 0; i < numLegs; i++) {
         UcSymbolList.LegControls leg = ucSymbolList.Legs[i];
         // Without the negative-target permission, each negative target gets an error naming the
         // trader and the permission string.
         if (ucSymbolList.AllowNegativeMaxParticipation && !permissions.Has("Robot.Strategy.PortfolioTurnover.NegativeTarget")) {
            if (leg.nudMaxParticipation.Value < 0) {
               string errorMessage =
                  string.Format(Resources.ValueOfX0FieldX1NotAllowed, leg.nudMaxParticipation.Text, Resources.TargetPercentage6);
               string userMessage = 
                  string.Format(Resources.UserX0NoPermissionX1, Config.User.TraderId, "Robot.Strategy.PortfolioTurnover.NegativeTarget");
               string msgExecsBalance = errorMessage + userMessage;
               _utils.ErrorValidator.ValidateEmpty(leg.nudMaxParticipation, leg.nudMaxParticipation.Text, msgExecsBalance);
            }
         }
         // Here the highlight is applied last, so a leg with any negative quantity or target ends
         // highlighted. Legs with both values non-negative end grey.
         if (ucSymbolList.AllowNegativeMaxParticipation) {
            if (leg.nudQty.Value >= 0 && leg.nudMaxParticipation.Value >= 0) {
               leg.cmbSymbol.BackColor = Color.FromArgb(0xdd, 0xdd, 0xdd);
               leg.nudQty.BackColor = Color.FromArgb(0xdd, 0xdd, 0xdd);
            }
            if (leg.nudMaxParticipation.Value < 0 || leg.nudQty.Value < 0) {
               leg.cmbSymbol.BackColor = Color.FromArgb(0xff, 0xd7, 0xba);
               leg.nudQty.BackColor = Color.FromArgb(0xff, 0xd7, 0xba);
            }
         }
      }
   }

   /// <summary>
   /// Sums the target column over the effective legs and counts exact zeros. Targets 40, 0 and 60
   /// give 100 with one zero leg, and no legs gives 0.
   /// </summary>
   private decimal CalculateTotalParticipation(out int numZeroLegs)
   {
      decimal result = new decimal();
      int numLegs = ucSymbolList.NumEffectiveLegs;
      numZeroLegs = 0;
      for (int i = 0; i < numLegs; i++) {
         UcSymbolList.LegControls leg = ucSymbolList.Legs[i];
         result += leg.nudMaxParticipation.Value;
         if (leg.nudMaxParticipation.Value == 0) {
            numZeroLegs++;
         }
      }
      return result;
   }

   #region IOrderForm Members


   bool IOrderForm.Visible {
      get { return this.Visible; }
      set { this.Visible = value; }
   }

   #endregion

   #region Update daily control value

   /// <summary>
   /// Raised by the registry's IStrategyValueRequest and turned into a throttled recalculation
   /// request.
   /// </summary>
   private void OnStrategyValuesUpdated()
   {
      _calculateExecQtysSignal.Signal();
   }

   /// <summary>
   /// Every firing of _calculateExecQtysSignal arrives here, at most once per MinSignalInterval.
   /// </summary>
   private void CalculateExecQtys()
   {
   }

   /// <summary>
   /// Returns false and appends nothing when no quantity matches sel. Otherwise it appends the
   /// title between spaces, then each match as Resources.X0OfX1 of |q| and symbols[i], separated by
   /// ", ". For [100, -50, 20] with q &gt; 0 it lists rows 0 and 2. symbols must be at least as
   /// long as execQtys.
   /// </summary>
   private bool CheckBuildWillTradeText(StringBuilder sb, string tradeTitle, List<double> execQtys, List<string> symbols, Func<double,bool> sel ) {
      if (!execQtys.Any(q => sel(q)))
         return false;
      sb.Append(" ");
      sb.Append(tradeTitle);
      sb.Append(" ");
      bool first = true;
      for (int i = 0; i < execQtys.Count; i++) {
         double q = execQtys[i];
         if (!sel(q))
            continue;
         if (!first)
            sb.Append(", ");
         sb.AppendFormat(Resources.X0OfX1, Math.Abs(q), symbols[i]);
         first = false;
      }
      return true;
   }

   #endregion

   private void lblAboutStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
   {
      System.Diagnostics.Process.Start("https://help.tradingdesk.example/hc/pt-br/articles/5079147205531-Giro-de-carteira");
   }

   #region Windows Form Designer generated code

   private System.ComponentModel.IContainer components;
   /// <summary>
   /// Leg grid. Its Legs rows are indexed up to NumEffectiveLegs or NumLegs throughout the form.
   /// </summary>
   private UcSymbolList ucSymbolList;
   private Label lblClient;
   private DateTimePicker dtpStartTime;
   private CheckBox chkStartTime;
   private CheckBox chkEndTime;
   private DateTimePicker dtpEndTime;
   private TextBox txtCoefficient;
   private Label lblCoefficient;
   private ErrorProvider errorProvider;
   private ErrorProvider warningProvider;
   private CmbClientAccount cmbClient;
   private CheckBox chkInvert;
   private TableLayoutPanel tlpPortfolio;
   /// <summary>
   /// Shows the target total or its error message. Its link area is always cleared to an empty
   /// LinkArea.
   /// </summary>
   private LinkLabel lnkTotalPart;
   private Button btnPaste;
   private ToolTip toolTip;
   private CheckBox chkUseFraction;
   private TableLayoutPanel tlpCheckBoxes;
   private CheckBox chkProclaim;
   private CheckBox chkSpreadTwapEffect;
   private TextBox txtChangeInterval;
   private Label lblChangeInterval;
   private CheckBox chkBvspFee;
   private TextBox txtBvspFee;
   private TableLayoutPanel tlpCoefficient;
   /// <summary>
   /// The percentage and cash radios pick how txtCoefficient is read; UsePercAdder mirrors
   /// rbtPercAdder.Checked.
   /// </summary>
   private RadioButton rbtPercAdder;
   private RadioButton rbtCashAdder;
   private CheckBox chkIgnoreTunnel;
   private PictureBox picYoutube;
   private LinkLabel lblLinkYoutube;
   private TableLayoutPanel tlpTotalAndPaste;
   private Label lblExecQtys;
   private LinkLabel lblAboutStrategy;
   private PictureBox picAboutStrategy;
   private ComboBox cmbMaxTimeSpan;
   private Label lblMaxTimeSpan;
   private TableLayoutPanel tlpInterval;

   /// <summary>
   /// The components container owns errorProvider, warningProvider and toolTip, so disposing it
   /// releases them before base disposal.
   /// </summary>
   protected override void Dispose(bool disposing)
   {
      if (disposing && components != null) {
         components.Dispose();
      }
      base.Dispose(disposing);
   }

   /// <summary>
   /// Builds and lays out the controls and wires their events, including the list's change events
   /// into the recalculation signal. UserHiddenControlNames is loaded from the form's resources.
   /// </summary>
   private void InitializeComponent()
   {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPortfolioUpdate));
      ucSymbolList = new UcSymbolList();
      lblClient = new Label();
      dtpStartTime = new DateTimePicker();
      chkStartTime = new CheckBox();
      chkEndTime = new CheckBox();
      dtpEndTime = new DateTimePicker();
      txtCoefficient = new TextBox();
      lblCoefficient = new Label();
      errorProvider = new ErrorProvider(components);
      btnPaste = new Button();
      tlpTotalAndPaste = new TableLayoutPanel();
      lnkTotalPart = new LinkLabel();
      txtChangeInterval = new TextBox();
      warningProvider = new ErrorProvider(components);
      cmbClient = new CmbClientAccount();
      chkInvert = new CheckBox();
      tlpPortfolio = new TableLayoutPanel();
      lblExecQtys = new Label();
      toolTip = new ToolTip(components);
      chkUseFraction = new CheckBox();
      tlpCheckBoxes = new TableLayoutPanel();
      chkProclaim = new CheckBox();
      chkIgnoreTunnel = new CheckBox();
      chkSpreadTwapEffect = new CheckBox();
      lblChangeInterval = new Label();
      txtBvspFee = new TextBox();
      chkBvspFee = new CheckBox();
      tlpCoefficient = new TableLayoutPanel();
      rbtPercAdder = new RadioButton();
      rbtCashAdder = new RadioButton();
      picYoutube = new PictureBox();
      lblLinkYoutube = new LinkLabel();
      lblAboutStrategy = new LinkLabel();
      picAboutStrategy = new PictureBox();
      cmbMaxTimeSpan = new ComboBox();
      lblMaxTimeSpan = new Label();
      tlpInterval = new TableLayoutPanel();
      ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
      tlpTotalAndPaste.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)warningProvider).BeginInit();
      tlpPortfolio.SuspendLayout();
      tlpCheckBoxes.SuspendLayout();
      tlpCoefficient.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)picYoutube).BeginInit();
      ((System.ComponentModel.ISupportInitialize)picAboutStrategy).BeginInit();
      tlpInterval.SuspendLayout();
      this.SuspendLayout();
      // 
      // ucSymbolList
      // 
      ucSymbolList.AutomaticExtraLeg = true;
      ucSymbolList.BackColor = Color.White;
      ucSymbolList.BookDepthDefault = 0;
      ucSymbolList.BookDepthEnabled = true;
      ucSymbolList.BookDepthVisible = false;
      ucSymbolList.Dock = DockStyle.Fill;
      ucSymbolList.FillSymbols = true;
      ucSymbolList.FinancialLimVisible = false;
      ucSymbolList.MissLegPartialVisible = false;
      ucSymbolList.HasBookDepth0 = true;
      ucSymbolList.JumpQtyDefault = 0;
      ucSymbolList.JumpQtyVisible = false;
      ucSymbolList.Location = new Point(5, 5);
      ucSymbolList.ManualWorkDays = false;
      ucSymbolList.ManualWorkDays2 = false;
      ucSymbolList.Margin = new Padding(5);
      ucSymbolList.MaxBookDepth = int.MaxValue;
      ucSymbolList.MaxHeight = int.MaxValue;
      ucSymbolList.MaxLegs = 1000;
      ucSymbolList.MaxParticipationVisible = true;
      ucSymbolList.MinNumLegs = 1;
      ucSymbolList.MissLegQtysVisible = false;
      ucSymbolList.Name = "ucSymbolList";
      ucSymbolList.OrderSideTitle = "B/S";
      ucSymbolList.OrderSideVisible = false;
      ucSymbolList.PriceEmptyAllowed = true;
      ucSymbolList.QtyEmptyOrZeroAllowed = true;
      ucSymbolList.QtyMultVisible = false;
      ucSymbolList.QtyRoundLotAlert = false;
      ucSymbolList.RatesVisible = false;
      ucSymbolList.RemoveLegVisible = true;
      ucSymbolList.ScrollDownOnNewLine = true;
      ucSymbolList.Size = new Size(382, 53);
      ucSymbolList.TabIndex = 0;
      ucSymbolList.WorkDays2Visible = false;
      ucSymbolList.WorkDaysVisible = false;
      ucSymbolList.SymbolControlTextChanged += new EventHandler<EventArgs>(ucSymbolList_SymbolControlTextChanged);
      ucSymbolList.QtyControlTextChanged += new Action(ucSymbolList_QtyControlTextChanged);
      ucSymbolList.NumLegsChanged += new Deleg<object>(ucSymbolList_NumLegsChanged);
      ucSymbolList.PriceValueChanged += new EventHandler<EventArgs>(ucSymbolList_PriceValueChanged);
      ucSymbolList.MaxParticipationChanged += new EventHandler<EventArgs>(ucSymbolList_MaxParticipationChanged);
      // 
      // lblClient
      // 
      lblClient.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      lblClient.Location = new Point(412, 17);
      lblClient.Name = "lblClient";
      lblClient.Size = new Size(130, 13);
      lblClient.TabIndex = 10;
      lblClient.Text = "# Client";
      // 
      // dtpStartTime
      // 
      dtpStartTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      dtpStartTime.Format = DateTimePickerFormat.Time;
      dtpStartTime.Location = new Point(563, 33);
      dtpStartTime.Name = "dtpStartTime";
      dtpStartTime.ShowUpDown = true;
      dtpStartTime.Size = new Size(130, 20);
      dtpStartTime.TabIndex = 7;
      // 
      // chkStartTime
      // 
      chkStartTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      chkStartTime.AutoEllipsis = true;
      chkStartTime.BackColor = Color.Transparent;
      chkStartTime.Font = new Font("Microsoft Sans Serif", 8.25F);
      chkStartTime.ImeMode = ImeMode.NoControl;
      chkStartTime.Location = new Point(563, 17);
      chkStartTime.Name = "chkStartTime";
      chkStartTime.Size = new Size(130, 17);
      chkStartTime.TabIndex = 6;
      chkStartTime.Text = "# Start time";
      chkStartTime.TextAlign = ContentAlignment.BottomLeft;
      chkStartTime.UseVisualStyleBackColor = false;
      // 
      // chkEndTime
      // 
      chkEndTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      chkEndTime.AutoEllipsis = true;
      chkEndTime.BackColor = Color.Transparent;
      chkEndTime.Font = new Font("Microsoft Sans Serif", 8.25F);
      chkEndTime.ImeMode = ImeMode.NoControl;
      chkEndTime.Location = new Point(563, 64);
      chkEndTime.Name = "chkEndTime";
      chkEndTime.Size = new Size(140, 17);
      chkEndTime.TabIndex = 8;
      chkEndTime.Text = "# End time";
      chkEndTime.TextAlign = ContentAlignment.BottomLeft;
      chkEndTime.UseVisualStyleBackColor = false;
      // 
      // dtpEndTime
      // 
      dtpEndTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      dtpEndTime.Format = DateTimePickerFormat.Time;
      dtpEndTime.Location = new Point(563, 80);
      dtpEndTime.Name = "dtpEndTime";
      dtpEndTime.ShowUpDown = true;
      dtpEndTime.Size = new Size(130, 20);
      dtpEndTime.TabIndex = 9;
      // 
      // txtCoefficient
      // 
      txtCoefficient.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      txtCoefficient.Location = new Point(415, 79);
      txtCoefficient.Name = "txtCoefficient";
      txtCoefficient.Size = new Size(127, 20);
      txtCoefficient.TabIndex = 2;
      txtCoefficient.TextChanged += new EventHandler(txtCoefficient_TextChanged);
      txtCoefficient.Validating += new System.ComponentModel.CancelEventHandler(txtCoefficient_Validating);
      // 
      // lblCoefficient
      // 
      lblCoefficient.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      lblCoefficient.AutoEllipsis = true;
      lblCoefficient.Location = new Point(412, 65);
      lblCoefficient.Name = "lblCoefficient";
      lblCoefficient.Size = new Size(130, 13);
      lblCoefficient.TabIndex = 10;
      lblCoefficient.Text = "# Coefficient";
      // 
      // errorProvider
      // 
      errorProvider.ContainerControl = this;
      // 
      // btnPaste
      // 
      btnPaste.AutoSize = true;
      errorProvider.SetIconAlignment(btnPaste, ErrorIconAlignment.TopLeft);
      warningProvider.SetIconAlignment(btnPaste, ErrorIconAlignment.TopLeft);
      btnPaste.Image = Resources.button_paste;
      btnPaste.ImeMode = ImeMode.NoControl;
      btnPaste.Location = new Point(246, 0);
      btnPaste.Margin = new Padding(2, 0, 0, 1);
      btnPaste.Name = "btnPaste";
      btnPaste.Padding = new Padding(3, 0, 0, 0);
      btnPaste.Size = new Size(113, 27);
      btnPaste.TabIndex = 134;
      btnPaste.Text = "# Paste symbols";
      btnPaste.TextImageRelation = TextImageRelation.ImageBeforeText;
      btnPaste.UseVisualStyleBackColor = true;
      btnPaste.Click += new EventHandler(btnPaste_Click);
      // 
      // tlpTotalAndPaste
      // 
      tlpTotalAndPaste.ColumnCount = 2;
      tlpTotalAndPaste.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tlpTotalAndPaste.ColumnStyles.Add(new ColumnStyle());
      tlpTotalAndPaste.Controls.Add(lnkTotalPart, 0, 0);
      tlpTotalAndPaste.Controls.Add(btnPaste, 1, 0);
      tlpTotalAndPaste.Dock = DockStyle.Fill;
      errorProvider.SetIconAlignment(tlpTotalAndPaste, ErrorIconAlignment.TopLeft);
      tlpTotalAndPaste.Location = new Point(3, 66);
      tlpTotalAndPaste.Margin = new Padding(3, 3, 30, 3);
      tlpTotalAndPaste.Name = "tlpTotalAndPaste";
      tlpTotalAndPaste.RowCount = 1;
      tlpTotalAndPaste.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      tlpTotalAndPaste.Size = new Size(359, 28);
      tlpTotalAndPaste.TabIndex = 141;
      // 
      // lnkTotalPart
      // 
      lnkTotalPart.AutoEllipsis = true;
      lnkTotalPart.Dock = DockStyle.Fill;
      lnkTotalPart.LinkColor = Color.Black;
      lnkTotalPart.Location = new Point(3, 2);
      lnkTotalPart.Margin = new Padding(3, 2, 0, 0);
      lnkTotalPart.Name = "lnkTotalPart";
      lnkTotalPart.Size = new Size(241, 26);
      lnkTotalPart.TabIndex = 1;
      lnkTotalPart.TabStop = true;
      lnkTotalPart.Text = "lnkTotalPart";
      lnkTotalPart.TextAlign = ContentAlignment.MiddleRight;
      lnkTotalPart.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkTotalPart_LinkClicked);
      // 
      // txtChangeInterval
      // 
      errorProvider.SetIconAlignment(txtChangeInterval, ErrorIconAlignment.MiddleLeft);
      warningProvider.SetIconAlignment(txtChangeInterval, ErrorIconAlignment.MiddleLeft);
      txtChangeInterval.Location = new Point(15, 84);
      txtChangeInterval.Margin = new Padding(15, 2, 3, 3);
      txtChangeInterval.Name = "txtChangeInterval";
      txtChangeInterval.Size = new Size(129, 20);
      txtChangeInterval.TabIndex = 5;
      txtChangeInterval.Validating += new System.ComponentModel.CancelEventHandler(txtChangeInterval_Validating);
      // 
      // warningProvider
      // 
      warningProvider.ContainerControl = this;
      warningProvider.Icon = (Icon)resources.GetObject("warningProvider.Icon");
      // 
      // cmbClient
      // 
      cmbClient.AllowListUpdates = true;
      cmbClient.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      cmbClient.CreateVirtualClientForTypedAccount = false;
      cmbClient.DefaultSelectedIndex = -1;
      cmbClient.DropDownWidth = 290;
      cmbClient.DuplicateOnAllExchangesForSingleTypedAccount = false;
      cmbClient.Exchange = default(LorraLin.Fix.Exchange);
      cmbClient.FirstItemIsAllItems = false;
      cmbClient.FormattingEnabled = true;
      cmbClient.HasBmf = true;
      cmbClient.HasBvsp = true;
      cmbClient.IsAllClientsSelected = false;
      cmbClient.ListGroups = false;
      cmbClient.Location = new Point(415, 32);
      cmbClient.Name = "cmbClient";
      cmbClient.ShowBlankClient = false;
      cmbClient.Size = new Size(127, 21);
      cmbClient.TabIndex = 1;
      // 
      // chkInvert
      // 
      chkInvert.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      chkInvert.AutoSize = true;
      chkInvert.Location = new Point(0, 17);
      chkInvert.Margin = new Padding(0);
      chkInvert.Name = "chkInvert";
      chkInvert.Size = new Size(126, 17);
      chkInvert.TabIndex = 1;
      chkInvert.Text = "# Invert";
      chkInvert.UseVisualStyleBackColor = true;
      chkInvert.CheckedChanged += new EventHandler(chkInvert_CheckedChanged);
      // 
      // tlpPortfolio
      // 
      tlpPortfolio.AutoSize = true;
      tlpPortfolio.ColumnCount = 1;
      tlpPortfolio.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tlpPortfolio.Controls.Add(tlpTotalAndPaste, 0, 1);
      tlpPortfolio.Controls.Add(ucSymbolList, 0, 0);
      tlpPortfolio.Controls.Add(lblExecQtys, 0, 2);
      tlpPortfolio.Location = new Point(9, 10);
      tlpPortfolio.Name = "tlpPortfolio";
      tlpPortfolio.RowCount = 3;
      tlpPortfolio.RowStyles.Add(new RowStyle());
      tlpPortfolio.RowStyles.Add(new RowStyle());
      tlpPortfolio.RowStyles.Add(new RowStyle());
      tlpPortfolio.Size = new Size(392, 117);
      tlpPortfolio.TabIndex = 0;
      tlpPortfolio.Resize += new EventHandler(tlpPortfolio_Resize);
      // 
      // lblExecQtys
      // 
      lblExecQtys.AutoSize = true;
      lblExecQtys.Dock = DockStyle.Right;
      lblExecQtys.Location = new Point(304, 97);
      lblExecQtys.Margin = new Padding(3, 0, 30, 0);
      lblExecQtys.MaximumSize = new Size(358, 0);
      lblExecQtys.Name = "lblExecQtys";
      lblExecQtys.Size = new Size(58, 20);
      lblExecQtys.TabIndex = 142;
      lblExecQtys.Text = "# Exec qty";
      lblExecQtys.Visible = false;
      // 
      // chkUseFraction
      // 
      chkUseFraction.Location = new Point(0, 34);
      chkUseFraction.Margin = new Padding(0);
      chkUseFraction.Name = "chkUseFraction";
      chkUseFraction.Size = new Size(126, 17);
      chkUseFraction.TabIndex = 2;
      chkUseFraction.Text = "# Fractionary";
      chkUseFraction.UseVisualStyleBackColor = true;
      chkUseFraction.CheckedChanged += new EventHandler(chkInvert_CheckedChanged);
      // 
      // tlpCheckBoxes
      // 
      tlpCheckBoxes.ColumnCount = 1;
      tlpCheckBoxes.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tlpCheckBoxes.Controls.Add(chkUseFraction, 0, 2);
      tlpCheckBoxes.Controls.Add(chkInvert, 0, 1);
      tlpCheckBoxes.Controls.Add(chkProclaim, 0, 0);
      tlpCheckBoxes.Controls.Add(chkIgnoreTunnel, 0, 4);
      tlpCheckBoxes.Location = new Point(416, 165);
      tlpCheckBoxes.Name = "tlpCheckBoxes";
      tlpCheckBoxes.RowCount = 5;
      tlpCheckBoxes.RowStyles.Add(new RowStyle());
      tlpCheckBoxes.RowStyles.Add(new RowStyle());
      tlpCheckBoxes.RowStyles.Add(new RowStyle());
      tlpCheckBoxes.RowStyles.Add(new RowStyle());
      tlpCheckBoxes.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      tlpCheckBoxes.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      tlpCheckBoxes.Size = new Size(126, 91);
      tlpCheckBoxes.TabIndex = 10;
      // 
      // chkProclaim
      // 
      chkProclaim.Location = new Point(0, 0);
      chkProclaim.Margin = new Padding(0);
      chkProclaim.Name = "chkProclaim";
      chkProclaim.Size = new Size(126, 17);
      chkProclaim.TabIndex = 0;
      chkProclaim.Text = "# Proclaim";
      chkProclaim.UseVisualStyleBackColor = true;
      chkProclaim.CheckedChanged += new EventHandler(chkInvert_CheckedChanged);
      // 
      // chkIgnoreTunnel
      // 
      chkIgnoreTunnel.Location = new Point(0, 51);
      chkIgnoreTunnel.Margin = new Padding(0);
      chkIgnoreTunnel.Name = "chkIgnoreTunnel";
      chkIgnoreTunnel.Size = new Size(126, 17);
      chkIgnoreTunnel.TabIndex = 4;
      chkIgnoreTunnel.Text = "# IgnoreTunnel";
      chkIgnoreTunnel.UseVisualStyleBackColor = true;
      // 
      // chkSpreadTwapEffect
      // 
      chkSpreadTwapEffect.Location = new Point(16, 109);
      chkSpreadTwapEffect.Margin = new Padding(16, 4, 0, 0);
      chkSpreadTwapEffect.Name = "chkSpreadTwapEffect";
      chkSpreadTwapEffect.Size = new Size(126, 16);
      chkSpreadTwapEffect.TabIndex = 3;
      chkSpreadTwapEffect.Text = "# SpreadTwapEffect";
      chkSpreadTwapEffect.UseVisualStyleBackColor = true;
      chkSpreadTwapEffect.CheckedChanged += new EventHandler(chkSpreadTwapEffect_CheckedChanged);
      // 
      // lblChangeInterval
      // 
      lblChangeInterval.AutoEllipsis = true;
      lblChangeInterval.Location = new Point(13, 69);
      lblChangeInterval.Margin = new Padding(13, 1, 3, 0);
      lblChangeInterval.Name = "lblChangeInterval";
      lblChangeInterval.Size = new Size(125, 13);
      lblChangeInterval.TabIndex = 10;
      lblChangeInterval.Text = "# ChangeInterval";
      // 
      // txtBvspFee
      // 
      txtBvspFee.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      txtBvspFee.Location = new Point(415, 139);
      txtBvspFee.Name = "txtBvspFee";
      txtBvspFee.Size = new Size(127, 20);
      txtBvspFee.TabIndex = 4;
      txtBvspFee.TextChanged += new EventHandler(txtBvspFee_TextChanged);
      txtBvspFee.Validating += new System.ComponentModel.CancelEventHandler(txtBvspFee_Validating);
      // 
      // chkBvspFee
      // 
      chkBvspFee.Location = new Point(414, 123);
      chkBvspFee.Margin = new Padding(0);
      chkBvspFee.Name = "chkBvspFee";
      chkBvspFee.Size = new Size(145, 17);
      chkBvspFee.TabIndex = 3;
      chkBvspFee.Text = "# Bvsp Fee";
      chkBvspFee.UseVisualStyleBackColor = true;
      chkBvspFee.CheckedChanged += new EventHandler(chkBvspFee_CheckedChanged);
      // 
      // tlpCoefficient
      // 
      tlpCoefficient.ColumnCount = 2;
      tlpCoefficient.ColumnStyles.Add(new ColumnStyle());
      tlpCoefficient.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tlpCoefficient.Controls.Add(rbtPercAdder, 1, 0);
      tlpCoefficient.Controls.Add(rbtCashAdder, 0, 0);
      tlpCoefficient.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      tlpCoefficient.Location = new Point(416, 100);
      tlpCoefficient.Margin = new Padding(2);
      tlpCoefficient.Name = "tlpCoefficient";
      tlpCoefficient.RowCount = 1;
      tlpCoefficient.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      tlpCoefficient.Size = new Size(130, 18);
      tlpCoefficient.TabIndex = 3;
      // 
      // rbtPercAdder
      // 
      rbtPercAdder.AutoSize = true;
      rbtPercAdder.Location = new Point(81, 0);
      rbtPercAdder.Margin = new Padding(2, 0, 0, 0);
      rbtPercAdder.Name = "rbtPercAdder";
      rbtPercAdder.Size = new Size(49, 17);
      rbtPercAdder.TabIndex = 1;
      rbtPercAdder.TabStop = true;
      rbtPercAdder.Text = "# Perc add";
      rbtPercAdder.UseVisualStyleBackColor = true;
      rbtPercAdder.CheckedChanged += new EventHandler(rbtPercAdder_CheckedChanged);
      // 
      // rbtCashAdder
      // 
      rbtCashAdder.AutoSize = true;
      rbtCashAdder.Location = new Point(0, 0);
      rbtCashAdder.Margin = new Padding(0);
      rbtCashAdder.Name = "rbtCashAdder";
      rbtCashAdder.Size = new Size(79, 17);
      rbtCashAdder.TabIndex = 0;
      rbtCashAdder.TabStop = true;
      rbtCashAdder.Text = "# Cash add";
      rbtCashAdder.UseVisualStyleBackColor = true;
      rbtCashAdder.CheckedChanged += new EventHandler(rbtCashAdder_CheckedChanged);
      // 
      // picYoutube
      // 
      picYoutube.Image = Resources.youtube_icon;
      picYoutube.Location = new Point(564, 254);
      picYoutube.Margin = new Padding(2, 3, 3, 3);
      picYoutube.Name = "picYoutube";
      picYoutube.Size = new Size(20, 20);
      picYoutube.TabIndex = 140;
      picYoutube.TabStop = false;
      // 
      // lblLinkYoutube
      // 
      lblLinkYoutube.AutoSize = true;
      lblLinkYoutube.LinkBehavior = LinkBehavior.HoverUnderline;
      lblLinkYoutube.LinkColor = Color.Black;
      lblLinkYoutube.Location = new Point(582, 256);
      lblLinkYoutube.Name = "lblLinkYoutube";
      lblLinkYoutube.Size = new Size(105, 13);
      lblLinkYoutube.TabIndex = 12;
      lblLinkYoutube.TabStop = true;
      lblLinkYoutube.Text = "Assista nosso tutorial";
      lblLinkYoutube.LinkClicked += new LinkLabelLinkClickedEventHandler(lblLinkYoutube_LinkClicked);
      // 
      // lblAboutStrategy
      // 
      lblAboutStrategy.ActiveLinkColor = Color.DodgerBlue;
      lblAboutStrategy.LinkBehavior = LinkBehavior.HoverUnderline;
      lblAboutStrategy.LinkColor = Color.Black;
      lblAboutStrategy.Location = new Point(582, 228);
      lblAboutStrategy.Name = "lblAboutStrategy";
      lblAboutStrategy.Size = new Size(112, 28);
      lblAboutStrategy.TabIndex = 142;
      lblAboutStrategy.TabStop = true;
      lblAboutStrategy.Text = "# Sobre 'Spread - Long Short'";
      lblAboutStrategy.LinkClicked += new LinkLabelLinkClickedEventHandler(lblAboutStrategy_LinkClicked);
      // 
      // picAboutStrategy
      // 
      picAboutStrategy.Image = Resources.symbol_information;
      picAboutStrategy.ImeMode = ImeMode.NoControl;
      picAboutStrategy.Location = new Point(564, 229);
      picAboutStrategy.Margin = new Padding(1, 3, 3, 3);
      picAboutStrategy.Name = "picAboutStrategy";
      picAboutStrategy.Size = new Size(17, 16);
      picAboutStrategy.TabIndex = 141;
      picAboutStrategy.TabStop = false;
      // 
      // cmbMaxTimeSpan
      // 
      cmbMaxTimeSpan.FormattingEnabled = true;
      cmbMaxTimeSpan.Location = new Point(15, 38);
      cmbMaxTimeSpan.Margin = new Padding(15, 2, 3, 0);
      cmbMaxTimeSpan.Name = "cmbMaxTimeSpan";
      cmbMaxTimeSpan.Size = new Size(129, 21);
      cmbMaxTimeSpan.TabIndex = 144;
      // 
      // lblMaxTimeSpan
      // 
      lblMaxTimeSpan.AutoEllipsis = true;
      lblMaxTimeSpan.BackColor = Color.Transparent;
      lblMaxTimeSpan.ImeMode = ImeMode.NoControl;
      lblMaxTimeSpan.Location = new Point(13, 23);
      lblMaxTimeSpan.Margin = new Padding(13, 23, 3, 0);
      lblMaxTimeSpan.Name = "lblMaxTimeSpan";
      lblMaxTimeSpan.Size = new Size(132, 13);
      lblMaxTimeSpan.TabIndex = 143;
      lblMaxTimeSpan.Text = "# Max time span";
      lblMaxTimeSpan.TextAlign = ContentAlignment.BottomLeft;
      // 
      // tlpInterval
      // 
      tlpInterval.AutoSize = true;
      tlpInterval.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      tlpInterval.ColumnCount = 1;
      tlpInterval.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tlpInterval.Controls.Add(lblMaxTimeSpan, 0, 0);
      tlpInterval.Controls.Add(cmbMaxTimeSpan, 0, 1);
      tlpInterval.Controls.Add(chkSpreadTwapEffect, 0, 4);
      tlpInterval.Controls.Add(txtChangeInterval, 0, 3);
      tlpInterval.Controls.Add(lblChangeInterval, 0, 2);
      tlpInterval.Location = new Point(551, 100);
      tlpInterval.Margin = new Padding(3, 2, 3, 3);
      tlpInterval.Name = "tlpInterval";
      tlpInterval.RowCount = 5;
      tlpInterval.RowStyles.Add(new RowStyle());
      tlpInterval.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
      tlpInterval.RowStyles.Add(new RowStyle(SizeType.Absolute, 14F));
      tlpInterval.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
      tlpInterval.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      tlpInterval.Size = new Size(148, 125);
      tlpInterval.TabIndex = 145;
      // 
      // FrmPortfolioUpdate
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.White;
      this.ClientSize = new Size(713, 293);
      this.Controls.Add(tlpInterval);
      this.Controls.Add(lblAboutStrategy);
      this.Controls.Add(picAboutStrategy);
      this.Controls.Add(dtpEndTime);
      this.Controls.Add(txtBvspFee);
      this.Controls.Add(picYoutube);
      this.Controls.Add(lblLinkYoutube);
      this.Controls.Add(tlpCoefficient);
      this.Controls.Add(chkBvspFee);
      this.Controls.Add(tlpCheckBoxes);
      this.Controls.Add(tlpPortfolio);
      this.Controls.Add(cmbClient);
      this.Controls.Add(txtCoefficient);
      this.Controls.Add(dtpStartTime);
      this.Controls.Add(chkStartTime);
      this.Controls.Add(chkEndTime);
      this.Controls.Add(lblCoefficient);
      this.Controls.Add(lblClient);
      this.MinimumSize = new Size(713, 293);
      this.Name = "FrmPortfolioUpdate";
      this.Sides = new OrderSide[0];
      this.Text = " ";
      this.UserHiddenControlNames = (List<string>)resources.GetObject("$this.UserHiddenControlNames");
      this.Load += new EventHandler(FrmPortfolioUpdate_Load);
      this.VisibleChanged += new EventHandler(FrmPortfolioUpdate_VisibleChanged);
      ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
      tlpTotalAndPaste.ResumeLayout(false);
      tlpTotalAndPaste.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)warningProvider).EndInit();
      tlpPortfolio.ResumeLayout(false);
      tlpPortfolio.PerformLayout();
      tlpCheckBoxes.ResumeLayout(false);
      tlpCheckBoxes.PerformLayout();
      tlpCoefficient.ResumeLayout(false);
      tlpCoefficient.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)picYoutube).EndInit();
      ((System.ComponentModel.ISupportInitialize)picAboutStrategy).EndInit();
      tlpInterval.ResumeLayout(false);
      tlpInterval.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
   }

   #endregion
} // end of class

} // end of namespace
