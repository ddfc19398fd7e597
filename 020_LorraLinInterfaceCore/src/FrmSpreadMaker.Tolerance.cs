/*
 * Keeps a spread order form's coefficient, tolerance, rate and underlying-symbol controls in step
 * with the chosen spread method, the leg symbol types and the connected robot's protocol version.
 * UpdateToleranceControls rebuilds label texts and panel visibility in one pass, and the change
 * handlers for inversion, symbol type, proclaim and form display reach it through shared signals
 * or call it directly. The GetOptionsCalculator overloads pick the option and underlying symbols
 * for a buy or sell leg and fill an OptionsCalculator from current quotes, rate text boxes and
 * work-day settings. Reentrant symbol-type changes are blocked by the _selfUpdate lock, and
 * ParentFrmOrder.DisabledControls can keep rate boxes locked.
 */
using PutOrCall = IxnoZa.Structures.PutOrCall;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using IxnoZa.Util;
using LorraLin.ClientServer;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core {
  internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm {
    #region UpdateTolerance
    /// <summary>
    /// Works in two stages. First it sets the coefficient, cash, stop and revert-tolerance label
    /// texts from the method and the signs of the coefficient and tolerance. Then it decides which
    /// rate, underlying-quantity, underlying-symbol, adder and missing-leg panels are shown or
    /// enabled, and revalidates the rates when the rate holder's layout changes. It ends by
    /// refreshing the proclaim price.
    /// </summary>
    private void UpdateToleranceControls() {
      using (MultilevelStopwatch.StartGuardian(
          Utils.Stopwatch, "FrmSpreadMaker.UpdateToleranceControls()")) {
        var m = Method;
        // Without a parent order form the strategy is taken as SpreadLongshort, which is never a
        // compact strategy; uiStrategy is only read for compactMode near the end.
        var uiStrategy = UiStrategy.SpreadLongshort;
        if (ParentFrmOrder != null)
          uiStrategy = ParentFrmOrder.Strategy;

        // The lambda passed to the guard calls ResumeLayout, pairing it with the SuspendLayout
        // call below, so all control changes in this block are laid out once.
        using (Guardian.Guard(() => this.ResumeLayout())) {
          this.SuspendLayout();

          UpdateInterface();

          var volatilityTitles = false;
          if (m == SpreadMethod.ImpliedDif) {
            // True when the legs differ in being an option or in being an option on futures, e.g.
            // an option bought against a stock sold; only then are volatility titles used and the
            // difference-based labels below skipped.
            if (BuyIsOption != SellIsOption || BuyIsFOption != SellIsFOption) {
              lblCoefTitle.Text = Resources.Volatility + " (%) " + ComparerSymbol;
              lblStopCoefTrigger.Text = Resources.TriggerVolatility;
              lblStopCoefSend.Text = Resources.StopVolatility;
              lblCash.Text = Resources.CashGainLoss;
              lblStopInfo.Text = "";
              lblRevertInfo.Text = "";
              volatilityTitles = true;
            }
          }
          if (m == SpreadMethod.FatorSigmaTolerancia) {
            if (BuyIsOption != SellIsOption || BuyIsFOption != SellIsFOption) {
              lblCoefTitle.Text = Resources.SigmaTolTitle + " (%) " + ComparerSymbol;
              lblStopCoefTrigger.Text = Resources.TriggerVolatility;
              lblStopCoefSend.Text = Resources.StopVolatility;
              lblCash.Text = Resources.CashGainLoss;
              lblStopInfo.Text = "";
              lblRevertInfo.Text = "";
              volatilityTitles = true;
            }
          }

          // Reached for every method except ImpliedDif and FatorSigmaTolerancia with legs of
          // different kinds; those two methods fall through to the difference labels when both
          // legs are of the same kind.
          if (!volatilityTitles) {
            bool inv = Invert;

            double coef, tol;
            int coefSignal;
            string payMoney = null;
            string revertTolTitle;

            switch (m) {
              case SpreadMethod.Dif:
              case SpreadMethod.ImpliedDif:
              case SpreadMethod.Spot:
              case SpreadMethod.TreasuryYieldSpread:
              case SpreadMethod.TreasuryYieldSpreadBtc:
              case SpreadMethod.MaxSpotQt:
              case SpreadMethod.SpreadCaixaHoldPool:
              case SpreadMethod.StaticSpread:
              case SpreadMethod.FatorSigmaTolerancia:
                coef = 0;
                tol = 0;
                // An empty or unparseable coefficient or revert tolerance counts as 0, which
                // GetPayReceiveTitle then receives.
                if (!double.TryParse(txtCoef.Text, out coef)) coef = 0;
                if (!double.TryParse(txtRevertTol.Text, out tol)) tol = 0;

                // GetPayReceiveTitle also returns the coefficient's sign in coefSignal; the switch
                // below handles 0, 1 and -1, and any other value shows as the number followed by
                // "?".
                payMoney = GetPayReceiveTitle(coef, out coefSignal);

                string payMoneyEntry;

                string s = "";
                switch (coefSignal) {
                  case 0:
                      payMoneyEntry = Resources.CashGainLoss;
                      break;
                  case 1:
                      payMoneyEntry = Resources.CashGain;
                      break;
                  case -1:
                      payMoneyEntry = Resources.CashLoss;
                      // Only the loss case adds the " (-)" suffix to the cash label.
                      s = " (-)";
                      break;
                  default:
                      payMoneyEntry = coefSignal + "?";
                      break;
                }
                // When the revert tolerance row is shown, the cash label adds the lowercased entry
                // word to show that it refers to the entry coefficient.
                if (RevertTolVisible)
                  lblCash.Text = payMoneyEntry + " " + Resources.Entry.ToLower() + s;
                else
                  lblCash.Text = payMoneyEntry + s;

                lblStopCoefTrigger.Text = Resources.TriggerDif;
                lblStopCoefSend.Text = Resources.StopDif;
                // The exit title is built from the negated tolerance, so a tolerance of 0.5 is
                // titled as -0.5; coefSignal is overwritten here but not read again in this
                // branch.
                revertTolTitle = Resources.DiffAbrev + " " + Resources.ExitGain.ToLower()
                                  + " " + GetPayReceiveTitle(-tol, out coefSignal) + InvComparerSymbolInsideParens;
                lblRevertTolTitle.Text = revertTolTitle;
                // For Dif and Spot, the quantity note is added when exactly one of the two
                // quantity boxes is blank: buy "100" with sell "" gives false != true, which is
                // true.
                if (m == SpreadMethod.Dif || m == SpreadMethod.Spot)
                  if (txtBuyQty.Text.Trim().Length == 0 != (txtSellQty.Text.Trim().Length == 0))
                    lblCash.Text += " (" + Resources.Quantity4 + ")";
                break;
              // Ratio methods leave lblCash unchanged and payMoney null, so the coefficient title
              // below gets only the formula feedback.
              case SpreadMethod.Ratio:
              case SpreadMethod.RatioBtc:
                lblStopCoefTrigger.Text = Resources.TriggerRatio;
                lblStopCoefSend.Text = Resources.StopRatio;
                revertTolTitle = Resources.Ratio + " " + Resources.ExitGain.ToLower() + InvComparerSymbolInsideParens;
                lblRevertTolTitle.Text = revertTolTitle;
                break;
              // Other methods, e.g. ImpliedVolatility or ImpliedDifBM, only get a generic exit
              // title; the trigger and stop labels keep their earlier text.
              default:
                lblRevertTolTitle.Text = Resources.CoefficientAbrev4 + " " + Resources.ExitGain.ToLower()
                                         + InvComparerSymbolInsideParens;
                break;
            }

            // The tooltip repeats the full cash label, including any quantity note added above.
            toolTip.SetToolTip(lblCash, lblCash.Text);
            // Runs before _formulaFeedback is read below.
            UpdateFormulaFeedbacks();
            // Without the revert row the title is "feedback pay"; with it the title becomes "Entry
            // pay - feedback", with either piece left out when it is empty or null.
            if (!RevertTolVisible) {
              var txt = "";
              if (!string.IsNullOrEmpty(_formulaFeedback))
                txt += _formulaFeedback;
              if (payMoney != null)
                txt += " " + payMoney;
              lblCoefTitle.Text = txt;
            } else {
              var txt = Resources.Entry;
              if (payMoney != null)
                txt += " " + payMoney;
              txt += " - ";
              if (!string.IsNullOrEmpty(_formulaFeedback))
                txt += _formulaFeedback;

              lblCoefTitle.Text = txt;
            }
          }

          // Both rate rows start disabled, and only the method cases below, or the
          // DisabledControls checks after them, enable them again.
          lblBuyRate.Enabled = false;
          txtBuyRate.Enabled = false;
          lblSellRate.Enabled = false;
          txtSellRate.Enabled = false;

          var showRate = false;
          var showUnderlyingQty = false;
          var showUndSymbol = false;
          var enableUndSymbol = true;
          var showConsigReduceRisk = false;

          switch (m) {
            case SpreadMethod.ImpliedDif:
            case SpreadMethod.ImpliedDifBM:
            case SpreadMethod.ImpliedVolatility:
            case SpreadMethod.FatorSigmaTolerancia:
              // A leg's rate is enabled only when its symbol type depends on work days and the
              // parent form has not put "BuyRate" or "SellRate" in DisabledControls.
              if (Utils.IsWorkDaysDependant(cmbBuySymbol.SymbolType) && (ParentFrmOrder == null || !ParentFrmOrder.DisabledControls.ContainsKey("BuyRate"))) {
                lblBuyRate.Enabled = true;
                txtBuyRate.Enabled = true;
                showRate = true;
              }
              if (Utils.IsWorkDaysDependant(cmbSellSymbol.SymbolType) && (ParentFrmOrder == null || !ParentFrmOrder.DisabledControls.ContainsKey("SellRate"))) {
                lblSellRate.Enabled = true;
                txtSellRate.Enabled = true;
                showRate = true;
              }

              var hasFut = BuyIsFOption || SellIsFOption;

              // With two option legs, each leg gets its own underlying quantity and symbol panels;
              // FatorSigmaTolerancia never shows them.
              if (BuyIsOption && SellIsOption && m != SpreadMethod.FatorSigmaTolerancia) {
                showUnderlyingQty = true;
                showUndSymbol = true;

                // Underlying symbol combos are disabled below protocol 55 but the panels still
                // show.
                if (ClientManager.RobotClient.ProtocolVersion < 55) {
                  cmbBuyUndSymbol.Enabled = false;
                  cmbSellUndSymbol.Enabled = false;
                }

                // With two option legs the reduce-risk adders need protocol 56, and ImpliedDif
                // never shows them.
                if (m != SpreadMethod.ImpliedDif)
                  showConsigReduceRisk = ClientManager.RobotClient.ProtocolVersion >= 56;
              } else {
                // With at most one option leg the adders need only protocol 55 and are never shown
                // for ImpliedDif or FatorSigmaTolerancia.
                if (!(m == SpreadMethod.ImpliedDif || m == SpreadMethod.FatorSigmaTolerancia))
                  showConsigReduceRisk = ClientManager.RobotClient.ProtocolVersion >= 55;
              }

              break;
            // StaticSpread shows the underlying symbol only when the buy rate is not disabled by
            // the parent, and keeps it shown but not editable through enableUndSymbol.
            case SpreadMethod.StaticSpread:
              if (ParentFrmOrder == null || !ParentFrmOrder.DisabledControls.ContainsKey("BuyRate")) {
                lblBuyRate.Enabled = true;
                txtBuyRate.Enabled = true;
                showUndSymbol = true;
                showRate = true;
              }
              if (ParentFrmOrder == null || !ParentFrmOrder.DisabledControls.ContainsKey("SellRate")) {
                lblSellRate.Enabled = true;
                txtSellRate.Enabled = true;
                showRate = true;
              }
              enableUndSymbol = false;
              break;
            // SpreadCaixaHoldPool enables both rate rows and the underlying symbol without
            // checking DisabledControls.
            case SpreadMethod.SpreadCaixaHoldPool:
              showRate = true;
              showUndSymbol = true;
              enableUndSymbol = true;

              lblBuyRate.Enabled = true;
              txtBuyRate.Enabled = true;

              lblSellRate.Enabled = true;
              txtSellRate.Enabled = true;
              break;
          }

          // The underlying adder holder's visibility is only set when the _pxAdderHc holder
          // exists.
          if (_pxAdderHc != null) {
            SetControlSystemVisible(_pxAdderHc, showConsigReduceRisk);
            SetControlSystemVisible(_pxUnderlyingAdderHc, showConsigReduceRisk);
          }


          // While the form is hidden, every panel state is assigned; while it is visible, only
          // changed values are written.
          if (!(Visible) || pnlSellUnderlyingQty.Visible != showUnderlyingQty)
            pnlSellUnderlyingQty.Visible = showUnderlyingQty;
          if (!(Visible) || pnlUnderlyingQty.Visible != showUnderlyingQty)
            pnlUnderlyingQty.Visible = showUnderlyingQty;
          if (!(Visible) || pnlBuyUndSymbol.Visible != showUndSymbol)
            pnlBuyUndSymbol.Visible = showUndSymbol;
          if (!(Visible) || pnlSellUndSymbol.Visible != showUndSymbol)
            pnlSellUndSymbol.Visible = showUndSymbol;
          if (!(Visible) || pnlBuyUndSymbol.Enabled != enableUndSymbol)
            pnlBuyUndSymbol.Enabled = enableUndSymbol;
          if (!(Visible) || pnlSellUndSymbol.Enabled != enableUndSymbol)
            pnlSellUndSymbol.Enabled = enableUndSymbol;

          // useLayout takes the value returned for the rate holder, and the rate revalidation
          // below runs only when it is true.
          var useLayout = false;
          if (_rateHc != null)
            useLayout = SetControlSystemVisible(_rateHc, showRate);
          if (_workDaysHc != null)
            SetControlSystemVisible(_workDaysHc, showRate);
          // The underlying's rate goes with the underlying symbol.
          if (_undRateHc != null)
            SetControlSystemVisible(_undRateHc, showRate && showUndSymbol);

          // Each leg's rate validator runs with null arguments only for legs whose combo passes
          // CheckRate.
          if (useLayout && showRate) {
            if (_utils.CheckRate(cmbBuySymbol))
              txtBuyRate_Validating(null, null);
            if (_utils.CheckRate(cmbSellSymbol))
              txtSellRate_Validating(null, null);
          }

          // If the parent locked a leg's symbol but not its rate, that rate box is enabled again
          // even when the method case left it disabled.
          if (ParentFrmOrder != null && ParentFrmOrder.DisabledControls.ContainsKey("BuySymbol")) {
            if (!ParentFrmOrder.DisabledControls.ContainsKey("BuyRate"))
              txtBuyRate.Enabled = true;
          }
          if (ParentFrmOrder != null && ParentFrmOrder.DisabledControls.ContainsKey("SellSymbol")) {
            if (!ParentFrmOrder.DisabledControls.ContainsKey("SellRate"))
              txtSellRate.Enabled = true;
          }

          // A second pass validates both rates whenever CheckRates holds, independent of the
          // per-leg checks above.
          if (useLayout && _utils.CheckRates()) {
            txtBuyRate_Validating(null, null);
            txtSellRate_Validating(null, null);
          }

          // The parent is asked to resize only once this form has been created and is visible.
          if (Created && Visible && ParentFrmOrder != null)
            ParentFrmOrder.ScheduleUpdateSize();

          var compactMode = uiStrategy == UiStrategy.SpreadStiff ||
                            uiStrategy == UiStrategy.SpreadMakerCross;

          // Missing-leg quantity panels need protocol 65, no underlying symbol panel, a visible
          // holder and a strategy other than SpreadStiff or SpreadMakerCross.
          if (_missLegQtyHc != null) {
            var showMissLegQty =
              ProtocolVersion >= 65 &&
              !showUndSymbol &&
              _missLegQtyHc.Visible &&
              !compactMode;

            pnlBuyMissLegQty.Visible = showMissLegQty;
            pnlSellMissLegQty.Visible = showMissLegQty;
          }

          UpdateProclaimPx();
        }
      }
    }

    /// <summary>
    /// Signals the tolerance and calculation updates first, then rebuilds the labels at once and
    /// recomputes the revert and stop coefficients from the new inversion.
    /// </summary>
    private void chkInvert_CheckedChanged(object sender, EventArgs e) {
      InversionUpdated();
      UpdateToleranceControls();
      UpdateRevertAndStopCoefficient();
    }

    private void InversionUpdated() {
      Log.Trace("FrmSpreadMaker[{0}].InversionUpdated() - chkInvert: Checked={1}  Visible={2}  Enabled={3}",
        DebugName, chkInvert.Checked, chkInvert.Visible, chkInvert.Enabled);
      _updateToleranceControlsSignal.Signal();
      _updateCalcsSignal.Signal();
    }

    /// <summary>
    /// Replaces a number box's text with its reciprocal, formatted with decimalDigits decimals
    /// through the injected format provider; "4" with 2 digits becomes 0.25. Text that does not
    /// parse, including text with exponents or surrounding spaces, and values within 1e-10 of zero
    /// are left unchanged.
    /// </summary>
    private void InvertValue(TextBox textbox, int decimalDigits) {
      var provider = im.Get<IFormatProvider>();
      double value;
      if (double.TryParse(textbox.Text,
            NumberStyles.AllowLeadingSign |
            NumberStyles.AllowDecimalPoint |
            NumberStyles.AllowThousands, provider, out value))
        if (Math.Abs(value) > 1e-10)
          textbox.Text = (1 / value).ToString("N" + decimalDigits.ToString(), provider);
    }
    #endregion

    /// <summary>
    /// The tolerance signal is raised before the lock check, so even a nested call made while
    /// _selfUpdate is held asks for a tolerance update; only the outer call rebuilds the method
    /// list and runs validation.
    /// </summary>
    private void cmbBuySymbolType_SelectedIndexChanged(object sender, EventArgs e) {
      UpdateBuyWorkDaysControls();
      _updateToleranceControlsSignal.Signal();
      if (_selfUpdate.Locked) return;
      using (_selfUpdate.CreateLock()) {
        UpdateCmbSpreadMethod();
        _updateToleranceControlsSignal.Signal();
      }

      ValidateSymbols(new CancelEventArgs());
      ValidateStrategy();
      CheckSymbolEnableVisible();

      cmbMethod_Validating(null, null);
    }

    /// <summary>
    /// Unlike the buy handler, this one also signals a work-days visibility update and rebuilds the
    /// method list before the lock check, so that rebuild happens even on nested calls.
    /// </summary>
    private void cmbSellSymbolType_SelectedIndexChanged(object sender, EventArgs e) {
      UpdateSellWorkDaysControls();
      _updateWorkDaysVisibilitySignal.Signal();
      _updateToleranceControlsSignal.Signal();
      UpdateCmbSpreadMethod();
      if (_selfUpdate.Locked) return;
      using (_selfUpdate.CreateLock()) {
        _updateToleranceControlsSignal.Signal();
      }

      ValidateSymbols(new CancelEventArgs());
      ValidateStrategy();
      CheckSymbolEnableVisible();

      cmbMethod_Validating(null, null);
    }

    /// <summary>
    /// Symbol lists are scheduled for refresh only for enabled combos.
    /// </summary>
    private void UpdateBuySymbols() {
      if (cmbBuySymbol.Enabled)
        _utils.ScheduleUpdateSymbols(cmbBuySymbol);
    }

    private void UpdateSellSymbols() {
      if (cmbSellSymbol.Enabled)
        _utils.ScheduleUpdateSymbols(cmbSellSymbol);
    }

    #region OnAllStrategyValueReceived
    /// <summary>
    /// Ignored once the form is disposed. For TreasuryYieldSpread with an empty start-gain price,
    /// the box is filled from the trade price of whichever leg's asset is DI1, checking the buy leg
    /// first; a zero or missing trade price leaves it empty.
    /// </summary>
    private void OnAllStrategyValueReceived() {
      if (IsDisposed)
        return;

      var vq = im.Get<IStrategyValueRequest>();

      var m = Method;
      if (m == SpreadMethod.TreasuryYieldSpread) {
        if (txtDapPriceStartGain.Text.Trim().Length == 0) {
          string symbol = null;
          if (DataManager.GetInfoOrDefault(cmbBuySymbol.Text).Asset == "DI1") symbol = cmbBuySymbol.Text;
          else if (DataManager.GetInfoOrDefault(cmbSellSymbol.Text).Asset == "DI1") symbol = cmbSellSymbol.Text;

          if (symbol != null) {
            var value = vq.GetStrategyValue(symbol);
            if (value != null && value.tradePrice != 0) {
              txtDapPriceStartGain.Text = _utils.PrintPrice(symbol, value.tradePrice);
            }
          }
        }
      }

      // InvokeRequired is true off the form's UI thread; there the calculations are requested
      // through the signal instead of calling UpdateCalcs directly.
      if (InvokeRequired) {
        _updateCalcsSignal.Signal();
      } else {
        UpdateCalcs();
      }
    }

    /// <summary>
    /// A zero price means no quote: buying uses the ask, then the last trade, then the bid. With
    /// ask 0 and trade 10.5 the result is 10.5; with all three zero it is 0.
    /// </summary>
    private float GetBuyPrice(StrategyValue value) {
      if (value.askPrice != 0)
        return value.askPrice;
      if (value.tradePrice != 0)
        return value.tradePrice;
      return value.bidPrice;
    }

    /// <summary>
    /// Mirror of GetBuyPrice for selling: bid first, then the last trade, then the ask.
    /// </summary>
    private float GetSellPrice(StrategyValue value) {
      if (value.bidPrice != 0)
        return value.bidPrice;
      if (value.tradePrice != 0)
        return value.tradePrice;
      return value.askPrice;
    }
    #endregion

    private void SetCurSpreadTooltip(string toolTipText, string toolTipByLastText) {
      toolTip.SetToolTip(lblCoef, toolTipText);
      toolTip.SetToolTip(lblCoefByLast, toolTipByLastText);
    }

    /// <summary>
    /// Returns the option leg's text only when exactly one leg is an option; with both or neither
    /// it returns null.
    /// </summary>
    private string GetSingleOptionSymbol() {
      var buyIsOption = Utils.IsOption(cmbBuySymbol.SymbolType);
      var sellIsOption = Utils.IsOption(cmbSellSymbol.SymbolType);

      if (buyIsOption && !sellIsOption)
        return cmbBuySymbol.Text;
      if (!buyIsOption && sellIsOption)
        return cmbSellSymbol.Text;
      return null;
    }

    private void chkProclaim_CheckedChanged(object sender, EventArgs e) {
      /*Permissioning*/
      var ps = im.Get<PermissionSet>();
      /*Permissioning*/

      var pc = chkProclaim.Checked;
      // Book depth, maximum replacement and jump quantity controls follow the proclaim check box
      // in both directions.
      cmbBuyBookDepth.Enabled = pc;
      lblBuyBookDepth.Enabled = pc;

      cmbSellBookDepth.Enabled = pc;
      lblSellBookDepth.Enabled = pc;

      lblMaxReplacement.Enabled = pc;
      txtMaxReplacement.Enabled = pc;

      lblBuyJumpQty.Enabled = pc;
      nudBuyJumpQty.Enabled = pc;

      lblSellJumpQty.Enabled = pc;
      nudSellJumpQty.Enabled = pc;

      // These three options stay disabled below protocol 28, 33 and 60 respectively, whatever the
      // check box state.
      if (ClientManager.RobotClient.ProtocolVersion >= 28)
        chkRespectBookDepth.Enabled = chkProclaim.Checked;
      else
        chkRespectBookDepth.Enabled = false;

      if (ClientManager.RobotClient.ProtocolVersion >= 33)
        chkUseLargerLotMargin.Enabled = chkProclaim.Checked;
      else
        chkUseLargerLotMargin.Enabled = false;

      if (ClientManager.RobotClient.ProtocolVersion >= 60)
        chkFollowProclaim.Enabled = chkProclaim.Checked;
      else
        chkFollowProclaim.Enabled = false;

      UpdateProclaimPx();

    }

    /// <summary>
    /// Returns null when either symbol is empty. When a quote is missing it shows a waiting message
    /// and returns a calculator with symbols, manual work days and current time but no prices, so
    /// callers get a non-null calculator either way.
    /// </summary>
    private OptionsCalculator GetOptionsCalculator(string optSymbol, string undSymbol, OrderSide side,
      bool useLastPrice) {
      if (string.IsNullOrEmpty(optSymbol) || string.IsNullOrEmpty(undSymbol))
        return null;

      using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch,
          "FrmSpreadMaker.GetOptionsCalculator()")) {

        var calculator = new OptionsCalculator();
        calculator.OptionSymbol = optSymbol;
        calculator.UnderlyingSymbol = undSymbol;

        // planedDays is always read from the opposite leg's work-days box; it is only used for the
        // present-value conversion of over-the-counter underlyings below.
        int planedDays = -1;

        switch (side) {
          case OrderSide.Buy:
            // Work days to maturity are set only when the leg's automatic work-days option is
            // unchecked.
            if (!chkBuyAutoWorkDays.Checked) calculator.WorkDaysToMaturity = (int)nudBuyWorkDays.Value;
            planedDays = (int)nudSellWorkDays.Value;
            break;

          case OrderSide.Sell:
            if (!chkSellAutoWorkDays.Checked) calculator.WorkDaysToMaturity = (int)nudSellWorkDays.Value;
            planedDays = (int)nudBuyWorkDays.Value;
            break;
        }

        var vq = im.Get<IStrategyValueRequest>();

        var optValue = vq.GetStrategyValue(optSymbol);
        var undValue = vq.GetStrategyValue(undSymbol);
        if (optValue == null || undValue == null) {
          if (optValue == null && undValue == null)
            lblCoef.Text = string.Format(Resources.XAndYWaitingQuotes12,
              optSymbol, undSymbol);
          else if (optValue == null)
            lblCoef.Text = string.Format(Resources.XWaitingQuotes12,
              optSymbol);
          else if (undValue == null)
            lblCoef.Text = string.Format(Resources.XWaitingQuotes12,
              undSymbol);
          lblAgressiveCoef.Visible = false;

          calculator.CurrentDateTime = im.Get<ITimeSource>().GetCurrentDateTime();

          return calculator;
        }

        var optInfo = DataManager.GetInfo(optSymbol);
        var undInfo = DataManager.GetInfo(undSymbol);

        // Calls, and options whose info is missing, take the underlying on the opposite side; puts
        // take the same side. Buying a call prices the underlying as a sale.
        OrderSide undSide;
        if (optInfo == null || optInfo.OptionType != PutOrCall.Put)
          undSide = Utils.Inv(side);
        else
          undSide = side;

        //Para saber qual preço de compra/venda de ação do portfólio de opções devemos
        //usar (op: BVMFBOVASW8EXER.OPT.SW8 ), usamos o _skewStockSide (barra inferior flutuante)
        //O if abaixo serve para controlarmos quaquer alteração dentro do Skew Dialog para
        //mudanças na cotação de preço do ação.
        //Cotaçao de preço é usado no calculo de OptionsCalculator ...
        if (BuyIsOption && SellIsOption && _skewStockSide != OrderSide.None)
          undSide = _skewStockSide;

        // For either side, buyRate holds this leg's rate and sellRate the other leg's, each
        // falling back to the other box. An unparseable box gives -1, and any negative value is
        // treated as absent.
        float buyRate, sellRate;
        switch (side) {
          case OrderSide.Buy:

            if (!useLastPrice) {
              calculator.OptionPrice = GetBuyPrice(optValue);
              calculator.StockPrice = Utils.GetPrice(undValue, undSide);
              calculator.StockSide = undSide;
            } else {
              // Last-price mode uses last prices for both instruments and sets StockSide to None.
              calculator.OptionPrice = Utils.GetLastPrice(optValue);
              calculator.StockPrice = Utils.GetLastPrice(undValue);
              calculator.StockSide = OrderSide.None;
            }

            buyRate = _utils.ParseFloatOrDefault(txtBuyRate.Text, -1);
            if (buyRate < 0)
              buyRate = _utils.ParseFloatOrDefault(txtSellRate.Text, -1);

            sellRate = _utils.ParseFloatOrDefault(txtSellRate.Text, -1);
            if (sellRate < 0)
              sellRate = _utils.ParseFloatOrDefault(txtBuyRate.Text, -1);
            break;

          case OrderSide.Sell:

            if (!useLastPrice) {
              calculator.OptionPrice = GetSellPrice(optValue);
              calculator.StockPrice = Utils.GetPrice(undValue, undSide);
              calculator.StockSide = undSide;
            } else {
              calculator.OptionPrice = Utils.GetLastPrice(optValue);
              calculator.StockPrice = Utils.GetLastPrice(undValue);
              calculator.StockSide = OrderSide.None;
            }

            buyRate = _utils.ParseFloatOrDefault(txtSellRate.Text, -1);
            if (buyRate < 0)
              buyRate = _utils.ParseFloatOrDefault(txtBuyRate.Text, -1);

            sellRate = _utils.ParseFloatOrDefault(txtBuyRate.Text, -1);
            if (sellRate < 0)
              sellRate = _utils.ParseFloatOrDefault(txtSellRate.Text, -1);
            break;

          // Any side other than Buy or Sell sets the invalid-side labels and throws an
          // ArgumentException.
          default:
            lblCoef.Text = Resources.InvalidSide;
            lblCoefByLast.Text = "";
            lblAgressiveCoef.Visible = false;
            throw new ArgumentException("Impossível calcular prévia de valores. Não foi informado se " +
                                         "papel está para compra ou venda.");
        }

        var utcNow = im.Get<ITimeSource>().GetCurrentDateTime();

        calculator.CurrentDateTime = utcNow;

        // DiscreetRate stays at the calculator's default when both rate boxes are absent.
        if (buyRate >= 0)
          calculator.DiscreetRate = buyRate;

        //Observar que caso o papel seja do mercado de balcão e nao esteja usando as linhas
        //de settlementdays / rate
        if (undInfo != null && undInfo.MarketSegment == MarketSegmentEF.Balcao) {
          var days = OptionsCalculator.NormalizeWorkDays(planedDays);
          var rate = OptionsCalculator.ToContinuousRate(sellRate);
          calculator.StockPrice = (float)WorkDays.ConvertToPresentPrice(calculator.StockPrice, days, rate);
        }

        return calculator;
      }
    }

    /// <summary>
    /// With two option legs each option is priced against its own underlying combo; otherwise the
    /// other leg's symbol serves as the underlying. OrderSide.None returns null.
    /// </summary>
    private OptionsCalculator GetOptionsCalculator(OrderSide side, bool useLastPrice = false) {
      switch (side) {

        case OrderSide.Buy:
          if (BuyIsOption && SellIsOption)
            return GetOptionsCalculator(cmbBuySymbol.Text, cmbBuyUndSymbol.Text, side, useLastPrice);

          return GetOptionsCalculator(cmbBuySymbol.Text, cmbSellSymbol.Text, side, useLastPrice);

        case OrderSide.Sell:
          if (BuyIsOption && SellIsOption)
            return GetOptionsCalculator(cmbSellSymbol.Text, cmbSellUndSymbol.Text, side, useLastPrice);

          return GetOptionsCalculator(cmbSellSymbol.Text, cmbBuySymbol.Text, side, useLastPrice);

        default:
          return null;
      }
    }

    /// <summary>
    /// The side is found by matching the symbol against the trimmed combo texts, buy leg first, so
    /// a symbol on both legs is treated as bought. An unmatched symbol raises an ArgumentException.
    /// </summary>
    private OptionsCalculator GetOptionsCalculator(string symbol, bool useLastPrice) {

      if (symbol == cmbBuySymbol.Text.Trim())
        return GetOptionsCalculator(symbol, OrderSide.Buy, useLastPrice);

      if (symbol == cmbSellSymbol.Text.Trim())
        return GetOptionsCalculator(symbol, OrderSide.Sell, useLastPrice);

      throw new ArgumentException(
    "Impossível calcular prévia de valores. Não foi possível determinar se o papel '" + symbol + "' está na perna de compra ou venda.");
    }

    /// <summary>
    /// Same leg matching as the overload above, but with the underlying passed in rather than
    /// looked up from the option's info.
    /// </summary>
    private OptionsCalculator GetOptionsCalculator(string symbol, string underlyingSymbol, bool useLastPrice) {

      if (symbol == cmbBuySymbol.Text.Trim())
        return GetOptionsCalculator(symbol, underlyingSymbol, OrderSide.Buy, useLastPrice);

      if (symbol == cmbSellSymbol.Text.Trim())
        return GetOptionsCalculator(symbol, underlyingSymbol, OrderSide.Sell, useLastPrice);

      throw new ArgumentException(
        "Impossível calcular prévia de valores. Não foi possível determinar se o papel '" + symbol + "' está na perna de compra ou venda.");
    }

    /// <summary>
    /// The underlying comes from the option's info; an unknown option shows a not-found message,
    /// hides the aggressive coefficient and returns null.
    /// </summary>
    private OptionsCalculator GetOptionsCalculator(string optionSymbol, OrderSide side, bool useLastPrice) {
      if (string.IsNullOrEmpty(optionSymbol))
        return null;

      var optInfo = GetOptionInfo(optionSymbol);
      if (optInfo == null) {
        lblCoef.Text = string.Format(Resources.XNotFound, optionSymbol);
        lblAgressiveCoef.Visible = false;
        return null;
      }
      var undSymbol = optInfo.UnderlyingSymbol;
      return GetOptionsCalculator(optionSymbol, undSymbol, side, useLastPrice);
    }

    /// <summary>
    /// True when exactly one of the two flags is set.
    /// </summary>
    private bool Xor(bool a, bool b) {
      return !(a == b);
    }

    private void FrmSpreadMaker_FormClosed(object sender, FormClosedEventArgs e) {
    }

    // Chegando que o txtBuyRate foi alterado, coloca-se numa posição de
    // warning que retira quando se faz o top b/t/s
    private void txtBuyRate_txtSellRate_TextChanged(object sender, EventArgs e) {
      // Editing either rate box clears the ignore state of the coefficient-into-market warning, so
      // it can show again, and requests new calculations.
      ParentFrmOrder.UcWarning.ClearWarningIgnore(COEFFICIENT_INTO_MARKET_WARNING);
      _updateCalcsSignal.Signal();
    }

    private void FrmSpreadMaker_Shown(object sender, EventArgs e) {
      using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch,
          "FrmSpreadMaker.FrmSpreadMaker_Shown()")) {
        _utils.ScheduleUpdateClientAccounts();
        _updateCurSpreadLabel.Signal();
        // While the parent's multi-edit is executing, display stops after scheduling accounts and
        // the spread label, so help, symbol, volume and tolerance updates are not started.
        if (ParentFrmOrder != null && ParentFrmOrder.MultiEdit != null && ParentFrmOrder.MultiEdit.IsExecuting) return;

        InitOnlineHelp();
        UpdateBuySymbols();
        UpdateSellSymbols();
        UpdateVolumePartic();

        // Tolerance signals are accepted from here on, and the tolerance and work-days updates are
        // forced once so the shown form starts with current labels and panels.
        _updateToleranceControlsSignal.IgnoreSignals = false;
        _updateToleranceControlsSignal.ForceSignal();
        _updateWorkDaysVisibilitySignal.ForceSignal();
        _updateCalcsSignal.Signal();
      }
    }
  }
}
