/*
 * Handles the symbol side of the spread-market order form, where a buy leg and a sell leg each
 * have a symbol combo, a rate box and work-days controls. When either combo's text changes, the
 * form refreshes the rate labels, clears the coefficient warnings and reruns ValidateSymbols
 * inside the _selfUpdate lock. Leaving a combo may fill the other leg with the option's underlying
 * symbol, then refreshes the work-days controls of both legs. GetOptionsCalculator treats one leg
 * as the option and the other as its underlying, and it backs both the work-days display and
 * pricing. The other Validating handlers check single fields through _errorValidator or post
 * warnings to the parent form's UcWarning.
 */
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.UiForms.Strategies
{
  internal partial class FrmSpreadMarket : FrmStrategyBase, IOrderForm
  {
    /// <summary>
    /// Prefers the segment stored in DataManager's info for the symbol and falls back to a fixed
    /// mapping by SymbolType only when no info exists. BvspOption and BmfOption both map to
    /// Bovespa_Options, BvspIndex and BmfIndexFut both map to Bovespa_IndexFutures, and any type
    /// not listed gives MarketSegmentEF.None.
    /// </summary>
    private MarketSegmentEF GetSegment(string symbol, SymbolType type)
    {
      StockInfo info = DataManager.GetInfo(symbol);
      if (info != null)
        return info.MarketSegment;
      switch (type)
      {
        case SymbolType.BvspStock:
          return MarketSegmentEF.Bovespa_Stock;
        case SymbolType.BvspOption:
          return MarketSegmentEF.Bovespa_Options;
        case SymbolType.BvspIndex:
          return MarketSegmentEF.Bovespa_IndexFutures;
        case SymbolType.BmfOption:
          return MarketSegmentEF.Bovespa_Options;
        case SymbolType.BmfFOption:
          return MarketSegmentEF.Bovespa_FOptions;
        case SymbolType.BmfIndexFut:
          return MarketSegmentEF.Bovespa_IndexFutures;
        case SymbolType.BmfFut:
          return MarketSegmentEF.Bovespa_Futures;
        default:
          return MarketSegmentEF.None;
      }
    }

    /// <summary>
    /// The symbol titles and the entry sides (leg 0 Buy, leg 1 Sell) are fixed on every call. Only
    /// the rate labels follow the combo text. A leg whose key is in the parent's DisabledControls,
    /// or whose combo is empty, keeps the lowercased Buy/Sell resource word. With no parent form,
    /// both labels use those resource words.
    /// </summary>
    private void UpdateBuyAndSellLabels()
    {
      string buySymbolTitle = Resources.BovespaStock;
      string sellSymbolTitle = Resources.FutureStock;
      this._entrySide0 = OrderSide.Buy;
      this._entrySide1 = OrderSide.Sell;
      string buyRateName = Resources.Buy.ToLower();
      string sellRateName = Resources.Sell.ToLower();
      if (this.ParentFrmOrder != null)
      {
        // The trimmed combo text replaces the default word only when the control is not listed as
        // disabled and the text is not empty.
        if (!this.ParentFrmOrder.DisabledControls.ContainsKey("BuySymbol") && !string.IsNullOrEmpty(this.cmbBuySymbol.Text))
          buyRateName = this.cmbBuySymbol.Text.Trim();
        if (!this.ParentFrmOrder.DisabledControls.ContainsKey("SellSymbol") && !string.IsNullOrEmpty(this.cmbSellSymbol.Text))
          sellRateName = this.cmbSellSymbol.Text.Trim();
      }
      this.lblBuySymbol.Text = buySymbolTitle;
      this.lblSellSymbol.Text = sellSymbolTitle;
      this.lblBuyRate.Text = string.Format(Resources.RateForSymbolPerYear, (object) buyRateName);
      this.lblSellRate.Text = string.Format(Resources.RateForSymbolPerYear, (object) sellRateName);
    }

    /// <summary>
    /// Fills the opposite combo with the entered option's underlying symbol, only in the
    /// MarketMakerFuture strategy. The symbol must resolve through GetOptionInfo to a
    /// Bovespa_Options or Bovespa_FOptions segment with a non-empty UnderlyingSymbol, and the user
    /// must not have changed the other combo. If any of these fails, the method returns without
    /// touching the execute button or the other combo.
    /// </summary>
    private void CheckIfStockOrOptionSymbolEntered(
      ComboBox cmb,
      SymbolType type,
      CmbSymbol2 cmbOther,
      SymbolType otherType,
      IxnoZa.Structures.OrderSide side)
    {
      StockInfo optionInfo = this.GetOptionInfo(cmb.Text.Trim());
      // The two conditions differ only in the segment tested. Together they let both plain options
      // and future options through.
      if (optionInfo == null || cmbOther.ChangedByUser || (optionInfo.MarketSegment != MarketSegmentEF.Bovespa_Options || this.ParentFrmOrder.Strategy != UiStrategy.MarketMakerFuture || string.IsNullOrEmpty(optionInfo.UnderlyingSymbol)))
      {
        if (optionInfo == null || cmbOther.ChangedByUser || (optionInfo.MarketSegment != MarketSegmentEF.Bovespa_FOptions || this.ParentFrmOrder.Strategy != UiStrategy.MarketMakerFuture || string.IsNullOrEmpty(optionInfo.UnderlyingSymbol)))
          return;
      }
      this.ParentFrmOrder.DisableExecuteTemporarily();
      // The underlying is written only when no self-update lock is held and the other combo is
      // blank, so a symbol the user typed is never overwritten. The rate check below still runs in
      // either case.
      if (!this._selfUpdate.Locked && StringUtils.IsNullOrWhiteSpace(cmbOther.Text))
        cmbOther.SetText(optionInfo.UnderlyingSymbol, false);
      this._utils.CheckRate((ComboBox) cmbOther);
    }

    /// <summary>
    /// Returns the info only when its UnderlyingSymbol is non-null. An unknown symbol or one with a
    /// null underlying gives null, while an empty underlying string still returns the info.
    /// </summary>
    private StockInfo GetOptionInfo(string symbol)
    {
      StockInfo info = DataManager.GetInfo(symbol);
      return info != null ? info.UnderlyingSymbol == null ? (StockInfo) null : info : (StockInfo) null;
    }

    /// <summary>
    /// Only sets Enabled to false. It disables four sell-side panels (miss-leg, partial miss-leg,
    /// tolerance, jump quantity) and the buy-side quantity, symbol, rate and work-days controls.
    /// Nothing in this method enables them again.
    /// </summary>
    private void UpdateInterface()
    {
      this.pnlSellMissLegQty.Enabled = false;
      this.pnlSellPartialMissLegQty.Enabled = false;
      this.pnlSellTol.Enabled = false;
      this.pnlSellJumpQty.Enabled = false;
      this.tlpBuyQty.Enabled = false;
      this.tlpBuySymbol.Enabled = false;
      this.pnlBuyRate.Enabled = false;
      this.pnlBuyWorkDays.Enabled = false;
    }

    /// <summary>
    /// Requests strategy values first. The label refresh, the clearing of both coefficient warning
    /// ignores and the symbol validation then run inside the _selfUpdate lock. The Cancel flag of
    /// the fresh CancelEventArgs passed to ValidateSymbols is not read afterwards.
    /// </summary>
    private void cmbBuySymbol_TextChanged(object sender, EventArgs e)
    {
      this.CheckRequestStrategyValues();
      using (this._selfUpdate.CreateLock())
      {
        this.UpdateBuyAndSellLabels();
        this.ParentFrmOrder.UcWarning.ClearWarningIgnore(this.COEFFICIENT_INTO_MARKET_WARNING);
        this.ParentFrmOrder.UcWarning.ClearWarningIgnore(this.COEFFICIENT_OUTOF_MARKET_WARNING);
        this.ValidateSymbols(new System.ComponentModel.CancelEventArgs());
      }
    }

    private void cmbSellSymbol_TextChanged(object sender, EventArgs e)
    {
      this.CheckRequestStrategyValues();
      using (this._selfUpdate.CreateLock())
      {
        this.UpdateBuyAndSellLabels();
        this.ParentFrmOrder.UcWarning.ClearWarningIgnore(this.COEFFICIENT_INTO_MARKET_WARNING);
        this.ParentFrmOrder.UcWarning.ClearWarningIgnore(this.COEFFICIENT_OUTOF_MARKET_WARNING);
        this.ValidateSymbols(new System.ComponentModel.CancelEventArgs());
        // Copying the sell symbol's underlying into the buy combo happens only in
        // MarketMakerFuture. Clearing the sell combo also clears the buy combo. That assignment
        // raises cmbBuySymbol_TextChanged while this lock is still held.
        if (this.Strategy != UiStrategy.MarketMakerFuture)
          return;
        StockInfo info = DataManager.GetInfo(this.cmbSellSymbol.Text);
        if (info != null && !string.IsNullOrEmpty(info.UnderlyingSymbol))
          this.cmbBuySymbol.Text = info.UnderlyingSymbol;
        if (!string.IsNullOrEmpty(this.cmbSellSymbol.Text))
          return;
        this.cmbBuySymbol.Text = string.Empty;
      }
    }

    /// <summary>
    /// Empty combos are shown in messages as the bracketed BuySecurity/SellSecurity resource, so
    /// errors still name the leg. isValid gathers only the not-empty checks, the exchange
    /// permission checks and the block-asset check. The other ValidateError calls add errors to the
    /// validator without changing isValid.
    /// </summary>
    private void ValidateSymbols(System.ComponentModel.CancelEventArgs e)
    {
      using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMaker.ValidateSymbols()"))
      {
        string buySymbolName = this.cmbBuySymbol.Text;
        if (string.IsNullOrEmpty(buySymbolName.Trim()))
          buySymbolName = "<" + Resources.BuySecurity + ">";
        string sellSymbolName = this.cmbSellSymbol.Text;
        if (string.IsNullOrEmpty(sellSymbolName.Trim()))
          sellSymbolName = "<" + Resources.SellSecurity + ">";
        SymbolType buySymbolType = this.cmbBuySymbol.SymbolType;
        SymbolType sellSymbolType = this.cmbSellSymbol.SymbolType;
        StockInfo buyInfo = DataManager.GetInfo(this.cmbBuySymbol.Text);
        StockInfo sellInfo = DataManager.GetInfo(this.cmbSellSymbol.Text);
        // With no validator the method only logs and returns, so no combo is marked either way.
        if (this._errorValidator == null)
        {
          LorraLin.Logging.Log.Error("_errorValidator is null on FrmSpreadMaker.ValidateSymbols()");
        }
        else
        {
          bool isValid = this._errorValidator.ValidateNotEmptyWithName((Control) this.cmbBuySymbol, this.cmbBuySymbol.Text, this.lblBuySymbol.Text);
          isValid &= this._errorValidator.ValidateNotEmptyWithName((Control) this.cmbSellSymbol, this.cmbSellSymbol.Text, this.lblSellSymbol.Text);
          // Two future-option legs are flagged on both combos.
          if (buySymbolType == SymbolType.BmfFOption && sellSymbolType == SymbolType.BmfFOption)
          {
            this._errorValidator.ValidateError((Control) this.cmbBuySymbol, Resources.CantOperateSkewOfFutureOptions);
            this._errorValidator.ValidateError((Control) this.cmbSellSymbol, Resources.CantOperateSkewOfFutureOptions);
          }
          if (this._utils == null)
          {
            LorraLin.Logging.Log.Error("_utils is null on FrmSpreadMaker.ValidateSymbols()");
          }
          else
          {
            this._utils.cmbSymbol_ValidateOptionExpireDay(this.cmbBuySymbol, e);
            this._utils.cmbSymbol_ValidateOptionExpireDay(this.cmbSellSymbol, e);
            switch (this.Method)
            {
              // For these two methods each leg must resolve to asset DI1 or DAP, and the two legs
              // must differ. For example, buy DI1 with sell DI1 puts the same-asset error on both
              // combos. Buy DI1 with sell DAP passes. An unknown symbol fails the asset test for
              // its own leg.
              case SpreadMethod.DeltaNeutralFuture:
              case SpreadMethod.RatioNeutral:
                if (buyInfo == null || buyInfo.Asset != "DI1" && buyInfo.Asset != "DAP")
                  this._errorValidator.ValidateError((Control) this.cmbBuySymbol, string.Format(Resources.ConditionX0MustBeX1ForX2, (object) buySymbolName, (object) ("DI1 " + Resources.Or + " DAP"), (object) Resources.TaxRatio));
                if (sellInfo == null || sellInfo.Asset != "DI1" && sellInfo.Asset != "DAP")
                  this._errorValidator.ValidateError((Control) this.cmbSellSymbol, string.Format(Resources.ConditionX0MustBeX1ForX2, (object) sellSymbolName, (object) ("DI1 " + Resources.Or + " DAP"), (object) Resources.TaxRatio));
                if (buyInfo != null && sellInfo != null && buyInfo.Asset == sellInfo.Asset)
                {
                  string sameAssetError = string.Format(Resources.X0AndX1CantBothBeX2, (object) buySymbolName, (object) sellSymbolName, (object) buyInfo.Asset);
                  this._errorValidator.ValidateError((Control) this.cmbBuySymbol, sameAssetError);
                  this._errorValidator.ValidateError((Control) this.cmbSellSymbol, sameAssetError);
                  break;
                }
                break;
            }
            // This check runs only if at least one leg is in the fractional segment. When both
            // legs are fractional and the permission is missing, only the buy combo gets the
            // error, because of the else-if below.
            if (buyInfo != null && buyInfo.MarketSegment == MarketSegmentEF.Bovespa_Fractional || sellInfo != null && sellInfo.MarketSegment == MarketSegmentEF.Bovespa_Fractional)
            {
              PermissionSet permissionSet = this.im.Get<PermissionSet>();
              if (permissionSet == null)
              {
                // Returning here skips the exchange permission checks and the final success
                // marking.
                LorraLin.Logging.Log.Error("PermissionSet is null on FrmSpreadMaker.ValidateSymbols()");
                return;
              }
              if (!permissionSet.Has("Robot.Strategy.FractionaryArbitrage"))
              {
                if (buyInfo != null && buyInfo.MarketSegment == MarketSegmentEF.Bovespa_Fractional)
                  this._errorValidator.ValidateError((Control) this.cmbBuySymbol, Resources.NoPermission8 + ": Robot.Strategy.FractionaryArbitrage");
                else if (sellInfo != null && sellInfo.MarketSegment == MarketSegmentEF.Bovespa_Fractional)
                  this._errorValidator.ValidateError((Control) this.cmbSellSymbol, Resources.NoPermission8 + ": Robot.Strategy.FractionaryArbitrage");
              }
            }
            isValid &= this._utils.ValidateSymbolExchangePermissions(this.cmbBuySymbol);
            isValid &= this._utils.ValidateSymbolExchangePermissions(this.cmbSellSymbol);
            // The block-asset permission is checked only after the earlier checks in isValid
            // passed.
            if (isValid)
              isValid &= this._utils.CheckBlockAssetPermission("Robot.Strategy.Spread");
            if (!isValid)
              return;
            // Both combos are marked valid only when both are filled and every permission check passed.
            this._errorValidator.ValidateSuccess(this.cmbBuySymbol);
            this._errorValidator.ValidateSuccess(this.cmbSellSymbol);
          }
        }
      }
    }

    /// <summary>
    /// Leaving a combo, rather than each keystroke, triggers the underlying fill and the work-days
    /// refresh.
    /// </summary>
    private void cmbBuySymbol_Leave(object sender, EventArgs e) => this.BuySymbolChanged();

    private void cmbSellSymbol_Leave(object sender, EventArgs e) => this.SellSymbolChanged();

    /// <summary>
    /// The other leg is filled first, so the work-days update for both legs sees the final symbols.
    /// The leg just edited is updated before the opposite one.
    /// </summary>
    private void BuySymbolChanged()
    {
      this.CheckIfStockOrOptionSymbolEntered(this.cmbBuySymbol, this.cmbBuySymbol.SymbolType, this.cmbSellSymbol, this.cmbSellSymbol.SymbolType, IxnoZa.Structures.OrderSide.Buy);
      this.UpdateBuyWorkDaysControls();
      this.UpdateSellWorkDaysControls();
    }

    private void SellSymbolChanged()
    {
      this.CheckIfStockOrOptionSymbolEntered(this.cmbSellSymbol, this.cmbSellSymbol.SymbolType, this.cmbBuySymbol, this.cmbBuySymbol.SymbolType, IxnoZa.Structures.OrderSide.Sell);
      this.UpdateSellWorkDaysControls();
      this.UpdateBuyWorkDaysControls();
    }

    /// <summary>
    /// Symbol list updates are scheduled through _utils, and only while the combo is enabled.
    /// </summary>
    private void UpdateBuySymbols()
    {
      if (!this.cmbBuySymbol.Enabled)
        return;
      this._utils.ScheduleUpdateSymbols(this.cmbBuySymbol);
    }

    private void UpdateSellSymbols()
    {
      if (!this.cmbSellSymbol.Enabled)
        return;
      this._utils.ScheduleUpdateSymbols(this.cmbSellSymbol);
    }

    /// <summary>
    /// Once the form is shown, the client account update and both symbol list updates are
    /// scheduled.
    /// </summary>
    private void FrmSpreadMarket_Shown(object sender, EventArgs e)
    {
      using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMaker.FrmSpreadMaker_Shown()"))
      {
        this._utils.ScheduleUpdateClientAccounts();
        this.UpdateBuySymbols();
        this.UpdateSellSymbols();
      }
    }

    private void UpdateBuyWorkDaysControls() => this.UpdateWorkDaysControls((ComboBox) this.cmbBuySymbol, this.cmbBuySymbol.SymbolType, this.chkBuyAutoWorkDays, this.lblBuyWorkDays, this.nudBuyWorkDays, IxnoZa.Structures.OrderSide.Buy);

    private void UpdateSellWorkDaysControls() => this.UpdateWorkDaysControls((ComboBox) this.cmbSellSymbol, this.cmbSellSymbol.SymbolType, this.chkSellAutoWorkDays, this.lblSellWorkDays, this.nudSellWorkDays, IxnoZa.Structures.OrderSide.Sell);

    /// <summary>
    /// Builds the calculator for this leg with live prices (useLastPrice false) and passes it to
    /// the overload below.
    /// </summary>
    private void UpdateWorkDaysControls(
      ComboBox cmbSymbol,
      SymbolType symbolType,
      CheckBox chkAuto,
      Label lblTitle,
      NumericUpDown nud,
      IxnoZa.Structures.OrderSide side)
    {
      this.UpdateWorkDaysControls(cmbSymbol, symbolType, chkAuto, lblTitle, nud, this.GetOptionsCalculator(side, false));
    }

    private void btnBuyCalendar_Click(object sender, EventArgs e)
    {
      this._utils.ShowCalendar(this.cmbBuySymbol.Text, this.chkBuyAutoWorkDays, this.nudBuyWorkDays);
    }

    private void btnSellCalendar_Click(object sender, EventArgs e)
    {
      this._utils.ShowCalendar(this.cmbSellSymbol.Text, this.chkSellAutoWorkDays, this.nudSellWorkDays);
    }

    /// <summary>
    /// Returns quietly when there is no parent form, but throws if _utils or the combo is missing.
    /// The auto work-days controls are visible only when the typed symbol's type is work-days
    /// dependent and the strategy is MarketMakerFuture. Otherwise _utils receives visible as false.
    /// </summary>
    private void UpdateWorkDaysControls(
      ComboBox cmbSymbol,
      SymbolType symbolType,
      CheckBox chkAuto,
      Label lblTitle,
      NumericUpDown nud,
      OptionsCalculator calc)
    {
      if (this.ParentFrmOrder == null)
        return;
      if (this._utils == null)
        throw new NullReferenceException("FrmSpreadMaker._utils is not assigned.");
      if (cmbSymbol == null)
        throw new NullReferenceException("FrmSpreadMaker: cmbSymbol is not assigned.");
      using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMaker.UpdateWorkDaysControls()"))
      {
        bool workDaysDependant = Utils.IsWorkDaysDependant(DataManager.GetSymbolType(cmbSymbol.Text.Trim()));
        bool visible = workDaysDependant && this.ParentFrmOrder.Strategy == UiStrategy.MarketMakerFuture;
        this._utils.UpdateAutoWorkDays(cmbSymbol, chkAuto, lblTitle, nud, visible, calc);
      }
    }

    /// <summary>
    /// Returns null when either symbol is empty. The leg's work days come from its numeric box only
    /// when its auto box is unchecked; otherwise WorkDaysToMaturity is left as the calculator sets
    /// it. If either strategy value is missing, the calculator holds only the symbols, work days
    /// and current time, with no prices or rates.
    /// </summary>
    private OptionsCalculator GetOptionsCalculator(
      string optSymbol,
      string undSymbol,
      IxnoZa.Structures.OrderSide side,
      bool useLastPrice)
    {
      if (string.IsNullOrEmpty(optSymbol) || string.IsNullOrEmpty(undSymbol))
        return (OptionsCalculator) null;
      OptionsCalculator calculator;
      using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMarket.GetOptionsCalculator()"))
      {
        calculator = new OptionsCalculator();
        calculator.OptionSymbol = optSymbol;
        calculator.UnderlyingSymbol = undSymbol;
        // A side other than Buy or Sell leaves this at -1 and skips both work-days assignments.
        int otherLegWorkDays = -1;
        switch (side)
        {
          case IxnoZa.Structures.OrderSide.Buy:
            if (!this.chkBuyAutoWorkDays.Checked)
              calculator.WorkDaysToMaturity = (int) this.nudBuyWorkDays.Value;
            // otherLegWorkDays holds the opposite leg's work days. It is used below only to discount a futures
            // underlying to present value.
            otherLegWorkDays = (int) this.nudSellWorkDays.Value;
            break;
          case IxnoZa.Structures.OrderSide.Sell:
            if (!this.chkSellAutoWorkDays.Checked)
              calculator.WorkDaysToMaturity = (int) this.nudSellWorkDays.Value;
            otherLegWorkDays = (int) this.nudBuyWorkDays.Value;
            break;
        }
        IStrategyValueRequest requestStrategy = this.im.Get<IStrategyValueRequest>();
        IxnoZa.Structures.StrategyValue optValue = requestStrategy.GetStrategyValue(optSymbol);
        IxnoZa.Structures.StrategyValue undValue = requestStrategy.GetStrategyValue(undSymbol);
        if (optValue == null || undValue == null)
        {
          calculator.CurrentDateTime = this.im.Get<ITimeSource>().GetCurrentDateTime();
          return calculator;
        }
        StockInfo optInfo = DataManager.GetInfo(optSymbol);
        StockInfo undInfo = DataManager.GetInfo(undSymbol);
        // A Put option keeps the leg's side. A Call, or a symbol with no info, uses
        // Utils.Inv(side). The underlying price is then taken for that option side.
        IxnoZa.Structures.OrderSide optionside = optInfo == null || optInfo.OptionType != PutOrCall.Put ? Utils.Inv(side) : side;
        IxnoZa.Structures.OrderSide undSide;
        float rateForBuy;
        float rateForSell;
        switch (side)
        {
          case IxnoZa.Structures.OrderSide.Buy:
            // With useLastPrice, both prices are last trades and StockSide is Invalid. Otherwise
            // the option price comes from GetBuyPrice or GetSellPrice and the stock price from the
            // side-based quote.
            if (!useLastPrice)
            {
              calculator.OptionPrice = this.GetBuyPrice(optValue);
              calculator.StockPrice = Utils.GetPrice(undValue, optionside);
              undSide = optionside;
              calculator.StockSide = undSide;
            }
            else
            {
              calculator.OptionPrice = Utils.GetLastPrice(optValue);
              calculator.StockPrice = Utils.GetLastPrice(undValue);
              undSide = IxnoZa.Structures.OrderSide.Invalid;
              calculator.StockSide = undSide;
            }
            // rateForBuy holds this leg's own rate and rateForSell holds the opposite leg's rate,
            // each falling back to the other box when it does not parse or is negative (-1 marks
            // that). For example, a buy box that is empty with a sell box of 12.5 gives 12.5 for
            // both.
            rateForBuy = this._utils.ParseFloatOrDefault(this.txtBuyRate.Text, -1f);
            if ((double) rateForBuy < 0.0)
              rateForBuy = this._utils.ParseFloatOrDefault(this.txtSellRate.Text, -1f);
            rateForSell = this._utils.ParseFloatOrDefault(this.txtSellRate.Text, -1f);
            if ((double) rateForSell < 0.0)
            {
              rateForSell = this._utils.ParseFloatOrDefault(this.txtBuyRate.Text, -1f);
              break;
            }
            break;
          case IxnoZa.Structures.OrderSide.Sell:
            if (!useLastPrice)
            {
              calculator.OptionPrice = this.GetSellPrice(optValue);
              calculator.StockPrice = Utils.GetPrice(undValue, optionside);
              undSide = optionside;
              calculator.StockSide = undSide;
            }
            else
            {
              calculator.OptionPrice = Utils.GetLastPrice(optValue);
              calculator.StockPrice = Utils.GetLastPrice(undValue);
              undSide = IxnoZa.Structures.OrderSide.Invalid;
              calculator.StockSide = undSide;
            }
            // On the Sell side the boxes swap roles: rateForBuy is read from txtSellRate first and
            // rateForSell from txtBuyRate first.
            rateForBuy = this._utils.ParseFloatOrDefault(this.txtSellRate.Text, -1f);
            if ((double) rateForBuy < 0.0)
              rateForBuy = this._utils.ParseFloatOrDefault(this.txtBuyRate.Text, -1f);
            rateForSell = this._utils.ParseFloatOrDefault(this.txtBuyRate.Text, -1f);
            if ((double) rateForSell < 0.0)
            {
              rateForSell = this._utils.ParseFloatOrDefault(this.txtSellRate.Text, -1f);
              break;
            }
            break;
          default:
            // This is reached only for a side other than Buy or Sell when both strategy values
            // were found.
            throw new ArgumentException("Impossível calcular prévia de valores. Não foi informado se papel está para compra ou venda.");
        }
        DateTime currentDateTime = this.im.Get<ITimeSource>().GetCurrentDateTime();
        calculator.CurrentDateTime = currentDateTime;
        // A negative rate, meaning both boxes were unusable, leaves DiscreetRate at the
        // calculator's own value.
        if ((double) rateForBuy >= 0.0)
          calculator.DiscreetRate = rateForBuy;
        // A futures price is a forward value. With a usable rate, it is brought to present value
        // using the opposite leg's work days and the other rate converted to a continuous rate.
        if (undInfo != null && undInfo.MarketSegment == MarketSegmentEF.Bovespa_Futures && (double) rateForSell >= 0.0)
        {
          double normalizeWorkDays = (double) OptionsCalculator.NormalizeWorkDays(otherLegWorkDays);
          double toContinuousRate = (double) OptionsCalculator.ToContinuousRate(rateForSell);
          calculator.StockPrice = (float) IxnoZa.Util.WorkDays.ConvertToPresentPrice((double) calculator.StockPrice, normalizeWorkDays, toContinuousRate);
        }
      }
      return calculator;
    }

    /// <summary>
    /// Picks the option and underlying from the two combos. For Buy the buy combo is the option and
    /// the sell combo the underlying, and for Sell the roles are reversed. Any other side gives
    /// null without reading the combos.
    /// </summary>
    private OptionsCalculator GetOptionsCalculator(
      IxnoZa.Structures.OrderSide side,
      bool useLastPrice = false)
    {
      switch (side)
      {
        case IxnoZa.Structures.OrderSide.Buy:
          return this.GetOptionsCalculator(this.cmbBuySymbol.Text, this.cmbSellSymbol.Text, side, useLastPrice);
        case IxnoZa.Structures.OrderSide.Sell:
          return this.GetOptionsCalculator(this.cmbSellSymbol.Text, this.cmbBuySymbol.Text, side, useLastPrice);
        default:
          return (OptionsCalculator) null;
      }
    }

    /// <summary>
    /// Hidden checkboxes do not trigger a refresh, so changes to them while the controls are not
    /// shown do nothing here.
    /// </summary>
    private void chkBuyAutoWorkDays_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.chkBuyAutoWorkDays.Visible)
        return;
      this.UpdateBuyWorkDaysControls();
    }

    private void chkSellAutoWorkDays_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.chkSellAutoWorkDays.Visible)
        return;
      this.UpdateSellWorkDaysControls();
    }

    private void txtBuyRate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      this.ValidateRates();
    }

    private void txtSellRate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      this.ValidateRates();
    }

    /// <summary>
    /// Both rates are validated together, because whether one may be empty depends on the other's
    /// text.
    /// </summary>
    private void ValidateRates()
    {
      this.ValidateRate(this.txtBuyRate, this.txtSellRate, this.lblBuyRate);
      this.ValidateRate(this.txtSellRate, this.txtBuyRate, this.lblSellRate);
    }

    /// <summary>
    /// A disabled or hidden box always passes. When the other box has text, ValidateEmpty is
    /// consulted first and a true result ends the check. Otherwise the text must be a number of at
    /// least zero, reported under the label's text.
    /// </summary>
    private void ValidateRate(TextBox txt, TextBox otherTxt, Label lblTxt)
    {
      if (!txt.Enabled || !txt.Visible)
        this._errorValidator.ValidateSuccess((Control) txt);
      else if (otherTxt.Text.Trim().Length != 0 && this._errorValidator.ValidateEmpty((Control) txt, txt.Text))
        return;
      else
        this._errorValidator.ValidateDoubleWithName((Control) txt, txt.Text, Validator.Compare.IsGreaterOrEqual, 0.0, lblTxt.Text);
    }

    /// <summary>
    /// ValidateEmpty is checked first, and a true result skips the integer check. Otherwise the
    /// value must be an integer of zero or more.
    /// </summary>
    private void txtSpreadCloseInterval_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (this._errorValidator.ValidateEmpty(this.txtSpreadCloseInterval))
        return;
      this._errorValidator.ValidateInt(this.txtSpreadCloseInterval, Validator.Compare.IsGreaterOrEqual, 0);
    }

    /// <summary>
    /// A disabled box passes. Otherwise the value must be an integer strictly greater than zero, so
    /// 0 fails where it would pass the close-interval check.
    /// </summary>
    private void txtMaxExposure_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (!this.txtMaxExposure.Enabled)
      {
        this._errorValidator.ValidateSuccess((Control) this.txtMaxExposure);
      }
      else
      {
        this._errorValidator.ValidateIntWithName((Control) this.txtMaxExposure, this.txtMaxExposure.Text, Validator.Compare.IsGreater, 0, this.lblMaxExposure.Text);
      }
    }

    /// <summary>
    /// The tolerance panels are shown only while execute-only-on-price is checked. Their values are
    /// still checked by ValidateBuySellTol either way.
    /// </summary>
    private void chkExecOnlyOnPrice_CheckedChanged(object sender, EventArgs e)
    {
      bool execOnlyOnPrice = this.chkExecOnlyOnPrice.Checked;
      this.pnlBuyTol.Visible = execOnlyOnPrice;
      this.pnlSellTol.Visible = execOnlyOnPrice;
    }

    /// <summary>
    /// Posts a warning that can be ignored when either leg's tolerance exceeds five times its
    /// symbol's minimum price increment, and removes the warning otherwise. For example, an
    /// increment of 0.01 allows up to 0.05: a buy tolerance of 0.06 adds the warning, and 0.05
    /// removes it.
    /// </summary>
    private void ValidateBuySellTol()
    {
      StockInfo buyInfo = DataManager.GetInfoOrDefault(this.cmbBuySymbol.Text);
      StockInfo sellInfo = DataManager.GetInfoOrDefault(this.cmbSellSymbol.Text);
      if (this.nudBuyTol.Value > (decimal) (buyInfo.MinPriceIncrement * 5f) || this.nudSellTol.Value > (decimal) (sellInfo.MinPriceIncrement * 5f))
        this.ParentFrmOrder.UcWarning.AddWarning(this.BUY_SELL_TOLL_TOO_HIGH, UcWarning.WarningOptions.AllowIgnoreOnGroup, Resources.BuySelltollTooHigh);
      else
        this.ParentFrmOrder.UcWarning.RemoveWarning(this.BUY_SELL_TOLL_TOO_HIGH);
    }

    private void nudBuyTol_Validating(object sender, System.ComponentModel.CancelEventArgs e) => this.ValidateBuySellTol();

    /// <summary>
    /// A disabled box passes. An empty box gets the must-be-filled error. Anything else, whitespace
    /// included, must parse as a number of at least zero.
    /// </summary>
    private void txtSellDivisionTol_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (!this.txtSellDivisionTol.Enabled)
      {
        this._errorValidator.ValidateSuccess((Control) this.txtSellDivisionTol);
      }
      else
      {
        if (string.IsNullOrEmpty(this.txtSellDivisionTol.Text))
        {
          this._errorValidator.ValidateError((Control) this.txtSellDivisionTol, Resources.FieldMustBeFilled, this.txtSellDivisionTol.Text);
        }
        else
        {
          this._errorValidator.ValidateDoubleWithName((Control) this.txtSellDivisionTol, this.txtSellDivisionTol.Text, Validator.Compare.IsGreaterOrEqual, 0.0, this.lblSellDivisionTol.Text);
        }
      }
    }

    /// <summary>
    /// Same rules as the sell division tolerance, applied to the buy box and its label.
    /// </summary>
    private void txtBuyDivisionTol_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (!this.txtBuyDivisionTol.Enabled)
      {
        this._errorValidator.ValidateSuccess((Control) this.txtBuyDivisionTol);
      }
      else
      {
        if (string.IsNullOrEmpty(this.txtBuyDivisionTol.Text))
        {
          this._errorValidator.ValidateError((Control) this.txtBuyDivisionTol, Resources.FieldMustBeFilled, this.txtBuyDivisionTol.Text);
        }
        else
        {
          this._errorValidator.ValidateDoubleWithName((Control) this.txtBuyDivisionTol, this.txtBuyDivisionTol.Text, Validator.Compare.IsGreaterOrEqual, 0.0, this.lblBuyDivisionTol.Text);
        }
      }
    }

    private void nudSellTol_Validating(object sender, System.ComponentModel.CancelEventArgs e) => this.ValidateBuySellTol();

    /// <summary>
    /// The tolerance warning is reevaluated on each value change as well as on validation, so it
    /// tracks the spinner as the user steps it.
    /// </summary>
    private void nudBuyTol_ValueChanged(object sender, EventArgs e) => this.ValidateBuySellTol();

    private void nudSellTol_ValueChanged(object sender, EventArgs e) => this.ValidateBuySellTol();

    /// <summary>
    /// Takes the largest partial quantity over all legs and requires the parsed sell quantity (0
    /// when unparsable) to be at least that large. For example, partials of 100 and 300 with a sell
    /// quantity of 200 fail. The result is shown only on the first leg's control, and the method
    /// returns true in every case.
    /// </summary>
    private bool ValidatePartialQtys(EventArgs e)
    {
      int maxPartialQty = 0;
      for (int index = 0; index < this.ucSymbolList.NumLegs; ++index)
      {
        if (maxPartialQty < (int) this.ucSymbolList.Legs[index].nudPartialQty.Value)
          maxPartialQty = (int) this.ucSymbolList.Legs[index].nudPartialQty.Value;
      }
      int sellQty = this._utils.ParseIntOrDefault(this.txtSellQty.Text, 0);
      if (sellQty >= maxPartialQty)
        this._errorValidator.ValidateSuccess((Control) this.ucSymbolList.Legs[0].nudPartialQty);
      else
        this._errorValidator.ValidateError((Control) this.ucSymbolList.Legs[0].nudPartialQty, string.Format(Resources.ValueX0MustBeLessThanTheBiggerValueAtX1, (object) Resources.PartialQty, (object) this.lblSellQty.Text), this.txtBuyDivisionTol.Text);
      return true;
    }

    /// <summary>
    /// Disposes the designer components container, if present, before the base form's disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }
  }
}
