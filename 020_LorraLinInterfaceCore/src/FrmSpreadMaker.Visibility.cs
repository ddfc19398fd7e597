/*
 * Decides which spread calculation methods the method combo box offers, and which panels and
 * options the spread form shows. It bases this on the current Method, the parent order's strategy,
 * the protocol version and feature level, the user's permission set and the instrument types of
 * the two legs. UpdateCmbSpreadMethod rebuilds cmbMethod and restores a selection. The Update*
 * methods each read Method and switch one group of controls. The validation helpers set or clear
 * error marks on rate and multiplier inputs. CheckIfStockOrOptionSymbolEntered fills related
 * symbols when an option is typed, and UpdateInterface applies invert, proclaim and suspend
 * settings before handing off to UpdateFieldsVisibility.
 */
using Features = EFMsgs.Version.Features;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;

using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
  internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
  {
    // Methods update

    private void UpdateCmbSpreadMethod()
    {
      Utils.CheckThreadUiLanguage();

      // Currency label used in the Diff and WeightedDiff item texts; it is replaced by the points
      // text only when both legs are priced in points.
      var symBrl = "$";
      SpreadMethod spreadMethod = SpreadMethod.Invalid;

      var protocolVersion = ProtocolVersion;

      // The previous choice is captured before Items.Clear discards the selection: a method set by
      // the user wins, otherwise whatever the combo currently shows.
      if (_userSetMethod != SpreadMethod.Invalid)
        spreadMethod = _userSetMethod;
      else
      {
        if (cmbMethod.SelectedItem != null)
        {
          spreadMethod = ( (DataItem<SpreadMethod>)cmbMethod.SelectedItem ).Value;
        }
      }

      cmbMethod.Items.Clear();

      // Without a parent form the strategy stays None, so none of the stiff or cross overrides
      // below apply.
      var strategy = UiStrategy.None;
      if (ParentFrmOrder != null)
        strategy = ParentFrmOrder.Strategy;

      // Each flag decides whether one combo item is added. isDiff and isDebtCred start true and
      // are turned off only by a missing DebitCredit permission or by the cross and stiff
      // volatility overrides.
      var isRatio = false;
      var isDiff = true;
      var isDebtCred = true;
      var isVol = false;
      var isFutureVol = false;
      var isAliqSkew = false;
      var spreadTypeRollover = false;
      var isDifAliqCaixa = false;
      var isSpreadDifferenceDeltaStrategy = false;

      var isSpreadStiff = strategy == UiStrategy.SpreadStiff;
      var isSpreadMakerCross = strategy == UiStrategy.SpreadMakerCross;
      // isStiffBuySellVol groups four strategies, including plain stiff and cross, and excludes
      // most protocol-gated items further down. isStiffVolParity covers only the stiff buy/sell
      // volatility pair.
      var isStiffBuySellVol = strategy == UiStrategy.SpreadStiff || strategy == UiStrategy.SpreadMakerCross || strategy == UiStrategy.SpreadStiffBuyVol ||
                              strategy == UiStrategy.SpreadStiffSellVol;
      var isStiffVolParity = strategy == UiStrategy.SpreadStiffBuyVol || strategy == UiStrategy.SpreadStiffSellVol;

      var buySecurity = DataManager.GetSecurityOrDefault(BuySymbol);
      var sellSecurity = DataManager.GetSecurityOrDefault(SellSymbol);

      // The else binds to the inner strategy test. With the rollover permission, an
      // ArbitrageRollover strategy gets a combo holding only Rollover and skips the whole block
      // below. Two future legs merely mark Rollover to be appended after the other items.
      var onlyRollover = false;
      var permissions = im.Get<PermissionSet>();
      if (permissions.Has("Robot.Strategy.Spread.Rollover"))
        if (strategy == UiStrategy.ArbitrageRollover)
        {
          AddRolloverMethod();
          onlyRollover = true;
        }
        else if (BuyIsFuture && SellIsFuture)
        {
          spreadTypeRollover = true;
        }

      // When only Rollover was added, the hidden-method filter and the selection logic at the end
      // still run on that single item.
      if (!onlyRollover)
      {
        // Since && binds tighter than ||, protocol 46 or later enables Ratio on its own. Below 46,
        // Ratio needs stock or future legs on both sides and the Longshort permission.
        if (protocolVersion >= 46 || ( ( BuyIsStock || BuyIsFuture ) && ( SellIsStock || SellIsFuture ) ) && permissions.Has("Robot.Strategy.Spread.Longshort"))
          isRatio = true;

        if (!permissions.Has("Robot.Strategy.Spread.DebitCredit"))
          isDiff = isDebtCred = false;

        // At most one of isVol, isFutureVol and isAliqSkew is set by this chain. It covers option
        // against stock with matching Bvsp flags, option or future option against future, and
        // option against option unless the strategy is stiff volatility parity.
        if (( BuyIsOption && SellIsStock ) || ( BuyIsStock && SellIsOption ))
        {
          if (( BuyIsBvsp == SellIsBvsp ) &&
              ( permissions.Has("Robot.Strategy.Spread.BuyVol") || permissions.Has("Robot.Strategy.Spread.SellVol") ))
            isVol = true;
        }
        else if (( ( BuyIsOption || BuyIsFOption ) && SellIsFuture ) || ( BuyIsFuture && ( SellIsOption || SellIsFOption ) ))
        {
          if (permissions.Has("Robot.Strategy.Spread.BuyFutureVol") || permissions.Has("Robot.Strategy.Spread.SellFutureVol"))
            isFutureVol = true;
        }
        else if (BuyIsOption && SellIsOption && permissions.Has("Robot.Strategy.Spread.Skew") && !isStiffVolParity)
          isAliqSkew = true;
        if (permissions.Has("Robot.Strategy.Spread.CashDif"))
          isDifAliqCaixa = true;
        if (protocolVersion >= 75 && permissions.Has("Robot.Strategy.Spread.DifferenceDelta"))
          isSpreadDifferenceDeltaStrategy = true;

        // With the Stiff permission and protocol 103 or later, the flags are forced to Ratio,
        // Diff, WeightedDiff and CashDif, whatever the legs gave above. Without them the computed
        // flags stand.
        if (isSpreadStiff)
        {
          // Stiff Strategy
          if (permissions.Has("Robot.Strategy.Spread.Stiff"))
            if (protocolVersion >= 103)
            {
              isDiff = isDebtCred = isDifAliqCaixa = isRatio = true;
              isSpreadDifferenceDeltaStrategy = spreadTypeRollover = isAliqSkew = isFutureVol = isVol = false;
            }
        }
        // Only Ratio survives among these flags for a permitted cross. CashDif is also excluded
        // later by the !isSpreadMakerCross test, and the remaining items by !isStiffBuySellVol.
        if (isSpreadMakerCross)
        {
          if (permissions.Has("Robot.Strategy.Spread.Cross") && ( ProtocolFeatures > Features.Alpha28 ))
          {
            isFutureVol = isVol = isDiff = isDebtCred = isDifAliqCaixa = false;
            isSpreadDifferenceDeltaStrategy = spreadTypeRollover = isDifAliqCaixa = isAliqSkew = false;
            isRatio = true;
          }
        }
        // For a permitted stiff volatility pair, every flag is cleared and a single Vol item is
        // added and selected at once. The selection steps at the end skip this strategy, so this
        // selection is the one that remains.
        if (isStiffVolParity)
        {
          if (permissions.Has("Robot.Strategy.Spread.BuySellVol.Stiff") && ( ProtocolFeatures > Features.Alpha28 ))
          {
            isFutureVol = isVol = isDiff = isDebtCred = isDifAliqCaixa = false;
            isRatio = isSpreadDifferenceDeltaStrategy = spreadTypeRollover = isDifAliqCaixa = isAliqSkew = false;
            cmbMethod.Items.Add(DataItem.Make(SpreadMethod.Vol, Properties.Resources.VolatilityAbrev + " (Rígida)"));
            DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, SpreadMethod.Vol);
          }
        }
        if (buySecurity.IsPxInPoints && sellSecurity.IsPxInPoints)
          symBrl = Properties.Resources.Points;

        if (isRatio)
          cmbMethod.Items.Add(DataItem.Make(SpreadMethod.Ratio, Properties.Resources.Ratio));

        if (isDiff)
          cmbMethod.Items.Add(DataItem.Make(SpreadMethod.Diff, $"{Properties.Resources.Difference} ({symBrl})"));

        if (isDebtCred)
          cmbMethod.Items.Add(DataItem.Make(SpreadMethod.WeightedDiff, string.Format(Properties.Resources.WeightedDifference, symBrl)));

        // CashDif appears from protocol 94 even without the CashDif permission, but never for
        // cross or stiff volatility parity.
        if (( protocolVersion >= 94 || isDifAliqCaixa ) && ( !isSpreadMakerCross ) && ( !isStiffVolParity ))
          cmbMethod.Items.Add(DataItem.Make(SpreadMethod.CashDif, Properties.Resources.CashDifferenceTitle));

        if (isSpreadDifferenceDeltaStrategy)
          cmbMethod.Items.Add(DataItem.Make(SpreadMethod.DifferenceDelta, Properties.Resources.SpreadDifferenceDeltaStrategy));

        // Protocol-gated items are also listed when the user already set that method. For example,
        // at protocol 80 with _userSetMethod DifferenceFuture, the item is still added so the
        // earlier choice can be reselected.
        if (protocolVersion >= 89 || (_userSetMethod == SpreadMethod.DifferenceFuture))
          if (!isStiffBuySellVol)
            cmbMethod.Items.Add(DataItem.Make(SpreadMethod.DifferenceFuture, Properties.Resources.SpreadDifferenceFutureStrategy));

        if (protocolVersion >= 89 || (_userSetMethod == SpreadMethod.WeightedDifferenceFuture))
          if (!isStiffBuySellVol)
            cmbMethod.Items.Add(DataItem.Make(SpreadMethod.WeightedDifferenceFuture, Properties.Resources.SpreadWeightedDifferenceFutureStrategy));

        if (protocolVersion >= 81 && !isStiffBuySellVol)
          cmbMethod.Items.Add(DataItem.Make(SpreadMethod.TaxRatio, Properties.Resources.TaxRatio));

        if (protocolVersion >= 88 || (_userSetMethod == SpreadMethod.TaxDiff))
          if (!isStiffBuySellVol)
            cmbMethod.Items.Add(DataItem.Make(SpreadMethod.TaxDiff, Properties.Resources.TaxDifference));

        // Exactly one AliqSkew item is added unless isStiffBuySellVol holds. Only its label
        // changes, checked in this order: skew difference, option volatility, future volatility,
        // then plain volatility as a fallback.
        if (isAliqSkew && !isStiffBuySellVol)
          // Skew
          cmbMethod.Items.Add(DataItem.Make(SpreadMethod.AliqSkew, $"{Properties.Resources.Difference} ({Properties.Resources.VolatilityAbrev})"));
        else if (isVol && !isStiffBuySellVol)
          // Volatilidade
          cmbMethod.Items.Add(DataItem.Make(SpreadMethod.AliqSkew, Properties.Resources.VolatilityAbrev));
        else if (isFutureVol && !isStiffBuySellVol)
          // Volatilidade de Futuros
          cmbMethod.Items.Add(DataItem.Make(SpreadMethod.AliqSkew, Properties.Resources.FutureVolatilityAbrev8));
        else if (!isStiffBuySellVol)
          cmbMethod.Items.Add(DataItem.Make(SpreadMethod.AliqSkew, Properties.Resources.VolatilityAbrev));

        // Rollover goes after the other items when both legs are futures and the permission was
        // present.
        if (spreadTypeRollover && !isStiffBuySellVol)
          AddRolloverMethod();

        // Fra needs protocol 38 or later and the BMF exchange to be known to DataManager.
        if (protocolVersion >= 38 && DataManager.HasExchange(Exchange.BMF) && !isStiffBuySellVol)
          cmbMethod.Items.Add(DataItem.Make(SpreadMethod.Fra, $"{Properties.Resources.Difference} ({Properties.Resources.FraRateAbrev8})"));
      }

      // Keys of _hiddenSpreadMethods are methods to hide. Walking backwards keeps RemoveAt from
      // shifting items not yet visited. Each removed item's description is stored under its
      // existing key, so the dictionary never grows here.
      if (_hiddenSpreadMethods.Count > 0)
      {
        for (var i = cmbMethod.Items.Count - 1; i >= 0; i--)
        {
          var item = (DataItem<SpreadMethod>)cmbMethod.Items[i];
          if (_hiddenSpreadMethods.ContainsKey(item.Value))
          {
            _hiddenSpreadMethods[item.Value] = item.Description;
            cmbMethod.Items.RemoveAt(i);
          }
        }
      }

      // Selection order is _userSetMethod first, then the method captured before clearing, and
      // finally no selection. The bool returned by SetSelectedItem decides whether the next
      // fallback runs.
      var selected = false;
      if (cmbMethod.SelectedIndex == -1 || ((DataItem<SpreadMethod>)cmbMethod.SelectedItem).Value != _userSetMethod)
        if (!isStiffVolParity)
          selected = DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, _userSetMethod);

      if (!selected && spreadMethod != SpreadMethod.Invalid)
        if (cmbMethod.SelectedIndex == -1 || ((DataItem<SpreadMethod>)cmbMethod.SelectedItem).Value != spreadMethod)
          if (!isStiffVolParity)
            selected = DataItem<SpreadMethod>.SetSelectedItem(cmbMethod, spreadMethod);

      // If neither method exists in the rebuilt list, the combo is left empty rather than
      // defaulting to its first item. Stiff volatility parity is exempt so its Vol selection
      // survives.
      if (!selected && !isStiffVolParity)
        cmbMethod.SelectedIndex = -1;
    }

    /// <summary>
    /// Shared by the ArbitrageRollover path and the two-futures path of UpdateCmbSpreadMethod.
    /// </summary>
    private void AddRolloverMethod()
    {
      cmbMethod.Items.Add(new DataItem<SpreadMethod>(SpreadMethod.Rollover, Resources.Rollover));
    }

    private void UpdateDapPriceVisibility()
    {
      // The protocol test repeats the gate that lets TaxDiff into the combo, so the DAP panels
      // appear exactly when that method can be chosen.
      var visible = ( Method == SpreadMethod.TaxDiff && ( ProtocolVersion >= 88 || _userSetMethod == SpreadMethod.TaxDiff ) );

      flpDapPriceStartGain.Visible = visible;
      flpDapLastPriceMaxPercentVar.Visible = visible;
    }

    private void UpdateFirstTradeAsLimPrice()
    {
      var isSpreadMakerCross = Strategy == UiStrategy.SpreadMakerCross;

      // First-trade-as-limit-price is offered from protocol 91 for the four basic spread methods,
      // and never for cross.
      if (ProtocolVersion >= 91 && isSpreadMakerCross == false
          && ( Method == SpreadMethod.Ratio || Method == SpreadMethod.Diff || Method == SpreadMethod.WeightedDiff || Method == SpreadMethod.CashDif ))
        _firstTradeAsLimPriceHc.SystemVisible = true;
      else
        _firstTradeAsLimPriceHc.SystemVisible = false;
    }

    /// <summary>
    ///   Show EndDate
    /// </summary>
    private void UpdateEndDateVisibility()
    {
      // The end date panel appears from protocol 92 for the four basic methods and is hidden for
      // every other method.
      switch (Method) {
        case SpreadMethod.Diff:
        case SpreadMethod.Ratio:
        case SpreadMethod.WeightedDiff:
        case SpreadMethod.CashDif:
          pnlEndDate.Visible = ProtocolVersion >= 92;
          break;
        default:
          pnlEndDate.Visible = false;
          break;
      }
    }

    private void UpdatePriceLimitInvVisibility()
    {
      var isSpreadMakerCross = Strategy == UiStrategy.SpreadMakerCross;

      var visible = false;

      // The min/max price limit panels need feature level Alpha28 or above, no cross strategy and
      // one of these six methods. Keep this rule in step with UpdatePriceLimitHcInv.
      if (ProtocolFeatures >= Features.Alpha28 && isSpreadMakerCross == false)
        switch (Method) {
          case SpreadMethod.Diff:
          case SpreadMethod.Ratio:
          case SpreadMethod.AliqSkew:
          case SpreadMethod.WeightedDiff:
          case SpreadMethod.CashDif:
          case SpreadMethod.DifferenceDelta:
            visible = true;
            break;

          default:
            visible = false;
            break;
        }

      pnlBuyMinPriceLimit.Visible = visible;
      pnlSellMaxPriceLimit.Visible = visible;
    }

    private void UpdatePriceLimitHcInv()
    {
      var visible = false;
      var isSpreadMakerCross = Strategy == UiStrategy.SpreadMakerCross;

      // Same rule as UpdatePriceLimitInvVisibility, applied to the handle instead of the panels.
      if (ProtocolFeatures >= Features.Alpha28 && isSpreadMakerCross == false)
        switch (Method) {
          case SpreadMethod.Diff:
          case SpreadMethod.Ratio:
          case SpreadMethod.AliqSkew:
          case SpreadMethod.WeightedDiff:
          case SpreadMethod.CashDif:
          case SpreadMethod.DifferenceDelta:
            visible = true;
            break;

          default:
            visible = false;
            break;
        }

      _priceLimitHcInv.SystemVisible = visible;
    }

    /// <summary>
    ///   Visibility of buyJumpLimQtyTrades
    /// </summary>
    private void UpdateJumpLimQtyTrades()
    {
      var visible = false;

      if (ProtocolFeatures >= Features.Alpha28)
        switch (Method) {
          case SpreadMethod.Diff:
          case SpreadMethod.Ratio:
          case SpreadMethod.AliqSkew:
          case SpreadMethod.WeightedDiff:
          case SpreadMethod.CashDif:
          case SpreadMethod.DifferenceDelta:
            // Besides the method and feature level, the panels need a nonzero maximum volume
            // participation on either side. This test uses != 0, while UpdateJumpLimPrices uses >
            // 0.
            if (nudBuyMaxVolumeParticipation.Value != 0 || nudSellMaxVolumeParticipation.Value != 0)
              visible = true;

            break;

          default:
            visible = false;
            break;
        }

      pnlJumpLimQtyTradesBuy.Visible = visible;
      pnlJumpLimQtyTradesSell.Visible = visible;
    }

    /// <summary>
    ///   Visibility of buyJumpLimPrices & sellJumpLimPrices
    /// </summary>
    private void UpdateJumpLimPrices()
    {
      var visible = false;

      if (ProtocolFeatures >= Features.Alpha28)
        switch (Method) {
          case SpreadMethod.Diff:
          case SpreadMethod.Ratio:
          case SpreadMethod.AliqSkew:
          case SpreadMethod.WeightedDiff:
          case SpreadMethod.CashDif:
          case SpreadMethod.DifferenceDelta:
            // Both participation fields at zero hide the jump-limit price options even for an
            // eligible method.
            if (nudBuyMaxVolumeParticipation.Value > 0 || nudSellMaxVolumeParticipation.Value > 0)
              visible = true;
            else
              visible = false;
            break;

          default:
            visible = false;
            break;
        }

      // The handle may be null, so it is only updated when present. The check box is enabled
      // exactly when it is visible.
      if (_jumpLimPricesHc != null)
        SetControlSystemVisible(_jumpLimPricesHc, visible);
      chkJumpLimPrices.Visible = visible;
      btnJumpLimPrices.Visible = visible;
      chkJumpLimPrices.Enabled = visible;
    }

    private void UpdateMinQtyVisibility()
    {
      var isSpreadMakerCross = Strategy == UiStrategy.SpreadMakerCross;

      // The initial true is always overwritten by the switch. Min quantity is shown only for Diff,
      // Ratio and WeightedDiff from protocol 88 and outside cross.
      var visible = true;
      switch (Method) {
        case SpreadMethod.Diff:
        case SpreadMethod.Ratio:
        case SpreadMethod.WeightedDiff:
          visible = ( ProtocolVersion >= 88 && isSpreadMakerCross == false );
          break;

        default:
          visible = false;
          break;
      }

      if (_minQtyHc != null)
        SetControlSystemVisible(_minQtyHc, visible);
      // In a basket import with MinQty listed as disabled, the text box stays disabled and the
      // label keeps its current state.
      if (ParentFrmOrder.IsBasketImport && ParentFrmOrder.DisabledControls.ContainsKey("MinQty"))
        txtMinQty.Enabled = false;
      else
      {
        txtMinQty.Enabled = visible;
        lblMinQty.Enabled = visible;
      }
    }

    private void UpdateCoefWouldVisibility()
    {
      var visible = false;

      if (ProtocolFeatures >= Features.Alpha26)
        switch (Method) {
          case SpreadMethod.Diff:
          case SpreadMethod.Ratio:
          case SpreadMethod.WeightedDiff:
            // Needs Alpha26 or above and either a positive volume participation or the TWAP effect
            // box checked.
            if (nudBuyMaxVolumeParticipation.Value > 0 || nudSellMaxVolumeParticipation.Value > 0 || chkSpreadTwapEffect.Checked)
              visible = true;
            break;

          default:
            visible = false;
            break;
        }

      // Any text already in txtCoefWould keeps the panel visible regardless of method or feature
      // level, so an entered value is never hidden.
      if (!string.IsNullOrEmpty(txtCoefWould.Text))
        visible = true;

      flpCoefWould.Visible = visible;
    }

    private void UpdatePartialMissLegQtyVisibility()
    {
      // Unlike most switches here, Fra is included and DifferenceDelta is not. The option is
      // visible from Alpha29 and hidden for every other method.
      switch (Method) {
        case SpreadMethod.Diff:
        case SpreadMethod.Ratio:
        case SpreadMethod.AliqSkew:
        case SpreadMethod.WeightedDiff:
        case SpreadMethod.CashDif:
        case SpreadMethod.Fra:
          SetControlSystemVisible(_partialMissLegQtyHc, ProtocolFeatures >= Features.Alpha29);
          break;
        default:
          SetControlSystemInvisible(_partialMissLegQtyHc);
          break;
      }
    }

    /// <summary>
    ///   Visibility of txtSpreadCloseInterval
    /// </summary>
    private void UpdateSpreadCloseIncrement()
    {
      var visible = false;

      // Below Alpha28 the panel is not touched, so it keeps whatever visibility it already had.
      if (ProtocolFeatures >= Features.Alpha28)
      {
        switch (Method) {
          case SpreadMethod.Diff:
          case SpreadMethod.Ratio:
          case SpreadMethod.AliqSkew:
          case SpreadMethod.WeightedDiff:
          case SpreadMethod.CashDif:
          case SpreadMethod.DifferenceDelta:
            // The increment is shown only when a close interval has been typed and its own field
            // is visible.
            if (!string.IsNullOrEmpty(txtSpreadCloseInterval.Text) && IsVisible(txtSpreadCloseInterval))
              visible = true;
            break;

          default:
            visible = false;
            break;
        }

        flpSpreadCloseIncrement.Visible = visible;
      }
    }

    // Validation

    private void ApplyDefaultValidatingSettings()
    {
      // Places both the error and the warning icons to the left of every control the helper
      // reports as validated.
      var list = _utils.GetValidatedControls();
      foreach (var control in list) {
        errorProvider.SetIconAlignment(control, ErrorIconAlignment.MiddleLeft);
        warningProvider.SetIconAlignment(control, ErrorIconAlignment.MiddleLeft);
      }
    }

    private void ValidateRates()
    {
      // Each rate is checked with the opposite rate as its partner, so filling one side changes
      // how the empty other side is judged.
      ValidateRate(txtBuyRate, txtSellRate, lblBuyRate);
      ValidateRate(txtSellRate, txtBuyRate, lblSellRate);

      // Underlying rates are validated only when their panel is visible and the box enabled.
      // Otherwise ValidateSuccess clears any earlier error.
      if (pnlBuyUndRate.Visible && txtBuyUndRate.Enabled)
        _errorValidator.ValidateDoubleWithName(txtBuyUndRate, txtBuyUndRate.Text,
          Validator.Compare.IsGreaterOrEqual, 0.0, lblBuyUndRate.Text);
      else
        _errorValidator.ValidateSuccess(txtBuyUndRate);

      if (pnlSellUndRate.Visible && txtSellUndRate.Enabled)
        _errorValidator.ValidateDoubleWithName(txtSellUndRate, txtSellUndRate.Text, Validator.Compare.IsGreaterOrEqual, 0.0, lblSellUndRate.Text);
      else
        _errorValidator.ValidateSuccess(txtSellUndRate);
    }

    private void ValidateRate(TextBox txt, TextBox otherTxt, Label lblTxt)
    {
      // A hidden or disabled rate box always passes, which clears a stale error left from when it
      // was shown.
      if (!txt.Enabled || !txt.Visible)
      {
        _errorValidator.ValidateSuccess(txt);
        return;
      }

      // When the partner rate has text, ValidateEmpty runs first, and a true result ends the check
      // before the numeric rule. Otherwise the value must be a number not below 0.0, reported
      // under the label text.
      if (otherTxt.Text.Trim().Length > 0 && _errorValidator.ValidateEmpty(txt, txt.Text))
        return;

      _errorValidator.ValidateDoubleWithName(txt, txt.Text, Validator.Compare.IsGreaterOrEqual, 0.0, lblTxt.Text);
    }

    private void ValidateMultiplier()
    {
      ValidateMultiplier(_aMultFormula.ComboBox);
      ValidateMultiplier(_bMultFormula.ComboBox);
    }

    private void ValidateMultiplier(ComboBox cmb)
    {
      // Only a visible multiplier combo with no selection is an error. A hidden one always passes.
      if (cmb.Visible && cmb.SelectedIndex == -1)
        _errorValidator.ValidateError(cmb, Properties.Resources.MustSelectAValue);
      else
        _errorValidator.ValidateSuccess(cmb);
    }

    // Update Market Prices and Coef

    private void RequestPriceUpdate(string symbol)
    {
      if (Log.HasTrace)
        Log.Trace(string.Format("FrmSpreadMakerVirtualOrder.RequestPriceUpdate( symbol={0} )", symbol));

      // The coefficient labels show an updating placeholder, under a lock on lblCoef, before the
      // single update for the symbol is requested from StrategyValueManager.
      using (Safe.Lock(lblCoef))
      {
        lblCoef.Text = "(" + Properties.Resources.Updating + "...)";
        lblCoefByLast.Text = "";
        lblAgressiveCoef.Visible = false;
      }

      StrategyValueManager.Instance.RequestSingleUpdate(symbol);
    }

    private void CheckIfStockOrOptionSymbolEntered(ComboBox cmb, SymbolType type, CmbSymbol2 cmbUnd, SymbolType undType, CmbSymbol2 cmbOther, SymbolType otherType, OrderSide side)
    {
      // GetOptionInfo returns null unless the symbol is known and has a non-null underlying, so a
      // non-null stock here always has an UnderlyingSymbol, possibly empty.
      var stock = GetOptionInfo(cmb.Text.Trim());
      if (stock != null && !cmbOther.ChangedByUser)
      {
        if (stock.MarketSegment == MarketSegmentEF.Option || stock.MarketSegment == MarketSegmentEF.Warrant)
        {
          // se for estratégia de volatilidade e encontrar opção, seta o ativo relacionado automaticamente
          switch (ParentFrmOrder.Strategy)
          {
            case UiStrategy.SpreadBuyVol:
            case UiStrategy.SpreadSellVol:
              if (!string.IsNullOrEmpty(stock.UnderlyingSymbol))
              {
                // Execution is disabled temporarily before the form changes symbols
                // programmatically. The other leg is filled only if it is blank and no self-update
                // is running, and the strategy is then re-derived from the combo the option was
                // typed in.
                ParentFrmOrder.DisableExecuteTemporarily();
                if (!_selfUpdate.Locked && StringUtils.IsNullOrWhiteSpace(cmbOther.Text)) // deixa o usuário alterar se já tiver preenchido
                  cmbOther.SetText(stock.UnderlyingSymbol, false);

                // este método atualiza o Symbol Type e pede cotações atualizadas, quando necessário
                _utils.CheckRate(cmbOther);

                if (cmb == cmbBuySymbol)
                  ParentFrmOrder.Strategy = UiStrategy.SpreadBuyVol;
                else if (cmb == cmbSellSymbol)
                  ParentFrmOrder.Strategy = UiStrategy.SpreadSellVol;
              }
              break;
            // The stiff volatility pair follows the same steps as the plain volatility pair,
            // keeping its stiff strategy values.
            case UiStrategy.SpreadStiffBuyVol:
            case UiStrategy.SpreadStiffSellVol:
            if (!string.IsNullOrEmpty(stock.UnderlyingSymbol))
            {
              ParentFrmOrder.DisableExecuteTemporarily();
              if (!_selfUpdate.Locked && StringUtils.IsNullOrWhiteSpace(cmbOther.Text)) // deixa o usuário alterar se já tiver preenchido
                cmbOther.SetText(stock.UnderlyingSymbol, false);

              // este método atualiza o Symbol Type e pede cotações atualizadas, quando necessário
              _utils.CheckRate(cmbOther);

              if (cmb == cmbBuySymbol)
                ParentFrmOrder.Strategy = UiStrategy.SpreadStiffBuyVol;
              else if (cmb == cmbSellSymbol)
                ParentFrmOrder.Strategy = UiStrategy.SpreadStiffSellVol;
            }
            break;

              case UiStrategy.SpreadBuyFutureVol:
              case UiStrategy.SpreadSellFutureVol:
              // Future volatility prefers the BMF underlying. The fallback to UnderlyingSymbol
              // overwrites the other leg without the blank or self-update checks used elsewhere.
              if (!string.IsNullOrEmpty(stock.UnderlyingSymbolBMF))
              {
                ParentFrmOrder.DisableExecuteTemporarily();
                if (!_selfUpdate.Locked && StringUtils.IsNullOrWhiteSpace(cmbOther.Text)) // deixa o usuário alterar se já tiver preenchido
                  cmbOther.SetText(stock.UnderlyingSymbolBMF, false);

                // este método atualiza o Symbol Type e pede cotações atualizadas, quando necessário
                _utils.CheckRate(cmbOther);

                if (cmb == cmbBuySymbol)
                  ParentFrmOrder.Strategy = UiStrategy.SpreadBuyFutureVol;
                else if (cmb == cmbSellSymbol)
                  ParentFrmOrder.Strategy = UiStrategy.SpreadSellFutureVol;
              }
              else if (!string.IsNullOrEmpty(stock.UnderlyingSymbol))
              {
                ParentFrmOrder.DisableExecuteTemporarily();
                cmbOther.SetText(stock.UnderlyingSymbol, false);

                // este método atualiza o Symbol Type e pede cotações atualizadas, quando necessário
                _utils.CheckRate(cmbOther);

                if (cmb == cmbBuySymbol)
                  ParentFrmOrder.Strategy = UiStrategy.SpreadBuyFutureVol;
                else if (cmb == cmbSellSymbol)
                  ParentFrmOrder.Strategy = UiStrategy.SpreadSellFutureVol;
              }
              break;
          }
        }
      }

      // This runs for any found instrument with an underlying, not only options, and fills the
      // underlying combo unless the user edited it or the method is Rollover.
      if (stock != null && !string.IsNullOrEmpty(stock.UnderlyingSymbol) && !cmbUnd.ChangedByUser && Method != SpreadMethod.Rollover)
      {
        ParentFrmOrder.DisableExecuteTemporarily();
        cmbUnd.SetText(stock.UnderlyingSymbol, false);
      }
    }

    private StockInfo GetOptionInfo(string symbol)
    {
      var stock = DataManager.GetInfo(symbol);

      // Instruments without an underlying are treated as not found.
      return stock == null || stock.UnderlyingSymbol == null ? null : stock;
    }

    private void UpdateInterface()
    {
      // Nothing is updated until a parent form with a real strategy exists.
      if (ParentFrmOrder == null || ParentFrmOrder.Strategy == UiStrategy.None)
        return;

      var strategy = ParentFrmOrder.Strategy;
      // Here isSpreadStiff also covers cross, unlike the flag of the same name in
      // UpdateCmbSpreadMethod.
      var isSpreadStiff = strategy == UiStrategy.SpreadStiff || strategy == UiStrategy.SpreadMakerCross;

      UpdateBuyAndSellLabels();

      UpdatePartialMissLegQtyVisibility();

      // O label de coef sempre é visível.
      lblCoef.Visible = true;
      lblCoefByLast.Visible = true;

      var method = Method;

      // só permite o invert em estratégias multiplicativas
      var isLongMinusShorFormat = IsLongMinusShort;
      // Invert is allowed only when the InvertCoefficient control is not disabled by the parent,
      // and when the method is not AliqSkew or Vol unless both legs agree on being options. It is
      // also off in the long-minus-short format.
      chkInvert.Enabled = (
                ( ParentFrmOrder == null || !ParentFrmOrder.DisabledControls.ContainsKey("InvertCoefficient") )
                && ( ( method != SpreadMethod.AliqSkew && method != SpreadMethod.Vol )
                      || ( BuyIsOption == SellIsOption ) )
                && ( !isLongMinusShorFormat ) );

      // Fra, TaxRatio and TaxDiff force both symbol boxes to BMF futures and turn invert off and
      // unchecked, overriding the rule above.
      if (method == SpreadMethod.Fra)
      {
        cmbBuySymbol.SymbolType = SymbolType.BmfFut;
        cmbSellSymbol.SymbolType = SymbolType.BmfFut;

        chkInvert.Enabled = false;
        chkInvert.Checked = false;
      }
      if (method == SpreadMethod.TaxRatio || method == SpreadMethod.TaxDiff)
      {
        cmbBuySymbol.SymbolType = SymbolType.BmfFut;
        cmbSellSymbol.SymbolType = SymbolType.BmfFut;

        chkInvert.Enabled = false;
        chkInvert.Checked = false;
      }

      // In long-minus-short format the check box mirrors Invert and is relabelled, while staying
      // disabled by the rule above.
      if (isLongMinusShorFormat == false)
      {
        chkInvert.Text = Properties.Resources.InvertCoefficient;
      }
      else
      {
        chkInvert.Checked = Invert;
        chkInvert.Text = Properties.Resources.LongMinusShort;
      }

      var protocolVersion = ProtocolVersion;

      // Proclaim needs protocol 49. The extra-order option is limited to five methods and hidden
      // for stiff and cross, and it is unchecked whenever the method does not support it.
      var hasProclaim = protocolVersion >= 49;
      var hasProclaimExtraOrder = false;

      switch (method) {
        case SpreadMethod.Ratio:
        case SpreadMethod.Diff:
        case SpreadMethod.WeightedDiff:
        case SpreadMethod.Fra:
        case SpreadMethod.TaxRatio:
          hasProclaimExtraOrder = true;
          break;
        default:
          break;
      }

      SetControlSystemVisible(_proclaimExtraOrderHc, hasProclaimExtraOrder && hasProclaim && ( isSpreadStiff == false ));

      if (hasProclaimExtraOrder == false)
        chkProclaimExtraOrder.Checked = false;

      var permissions = im.Get<PermissionSet>();
      // The permission only enables chkProclaim; nothing in this method disables it.
      if (permissions.Has("Robot.Order.Proclaim.Enabled"))
      {
        chkProclaim.Enabled = true;
      }
      chkOnlyTopOffer.Enabled = protocolVersion >= 77;

      var hasSuspendSpreadOnTunnel = protocolVersion >= 94;
      var hasKeepAveragePrice = ProtocolFeatures >= Features.Alpha28 && ( isSpreadStiff == false );
      // The suspend-close option appears only from Alpha32 and only when a nonzero suspend time of
      // day is set.
      var hasSuspendSpreadClose = ProtocolFeatures >= Features.Alpha32 && dtpSuspendTime.Value.TimeOfDay != TimeSpan.Zero;

      chkKeepAveragePrice.Visible = hasKeepAveragePrice;
      btnKeepAveragePrice.Visible = hasKeepAveragePrice;

      chkIgnoreTunnel.Visible = hasSuspendSpreadOnTunnel;
      btnIgnoreTunnelOptions.Visible = hasSuspendSpreadOnTunnel;

      chkSuspendSpreadClose.Visible = hasSuspendSpreadClose;
      btnSuspendSpreadClose.Visible = hasSuspendSpreadClose;

      // Runs after all the settings above, so it sees the final method-dependent state.
      UpdateFieldsVisibility();
    }
  }
}
