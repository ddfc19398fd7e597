/*
 * Property and event-handler half of a partial multi-leg spread order form. It turns fee text
 * boxes into fractions and builds a group name from the strategy and its effective leg count. It
 * shows or hides the method and close-interval controls together with their labels and panels, and
 * validates the coefficient and per-leg participation inputs. Coefficient edits and strategy
 * updates both recompute the estimated coefficient and the gain from the difference, and
 * coefficient edits are ignored while the self-update lock is held.
 */
using EFMsgs;
using IxnoZa.Structures;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Interface.Core.UiControls;

namespace LorraLin.Interface.Core {
  internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm {
    /// <summary>
    /// The text is a percentage, and multiplying by 0.01 gives a fraction, so "0.25" becomes
    /// 0.0025.
    /// </summary>
    protected double BvspFee => _utils.ParseDouble(txtBvspFee.Text) * 0.01;
    protected double BvspBrokerageDeduction => _utils.ParseDouble(txtBvspBrokerageDeduction.Text) * 0.01;

    /// <summary>
    /// Returns true at the first symbol whose info is in a futures segment. Symbols without info
    /// are skipped, and an empty symbol list gives false.
    /// </summary>
    protected bool HasFutureSymbol {
      get {
        foreach (var symbol in Symbols) {
          var info = DataManager.GetInfo(symbol);
          if (info == null) continue;
          if (info.MarketSegment == MarketSegmentEF.FractionalFutures || info.MarketSegment == MarketSegmentEF.FuturesOrFinancial)
            return true;
        }
        return false;
      }
    }

    public override string GroupName {
      get {
        var strategy = Strategy;

        var n = strategy.ToString();
        // A strategy whose ToString is "X" with 3 effective legs gives "X/Legs3". The invariant
        // culture keeps the digits the same in every locale.
        return n + "/Legs" + ucSymbolList.NumEffectiveLegs.ToString(CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// The getter reads only the combo box, while the setter keeps the label, combo box and panel
    /// in step.
    /// </summary>
    public bool MethodVisible {
      get { return cmbMethod.Visible; }
      set {
        lblMethod.Visible = value;
        cmbMethod.Visible = value;
        flpMethod.Visible = value;
      }
    }

    public bool SpreadCloseIntervalVisible {
      get { return txtSpreadCloseInterval.Visible; }
      set {
        lblSpreadCloseInterval.Visible = value;
        txtSpreadCloseInterval.Visible = value;
        flpCloseInterval.Visible = value;
      }
    }

    public string ComparerSymbol => _strat?.ComparerSymbol;
    /// <summary>
    /// Gives null rather than an empty string when there is no comparer symbol, so callers can
    /// append the result directly.
    /// </summary>
    public string ComparerSymbolInsideParens {
      get {
        var symbol = ComparerSymbol;
        return !string.IsNullOrEmpty(symbol) ? " (" + symbol + ")" : null;
      }
    }

    public string InvComparerSymbol => _strat?.InvComparerSymbol;
    public string InvComparerSymbolInsideParens {
      get {
        var symbol = InvComparerSymbol;
        return !string.IsNullOrEmpty(symbol) ? " (" + symbol + ")" : null;
      }
    }

    /// <summary>
    /// The stop counts as filled if either the trigger box or the send box has non-blank text.
    /// </summary>
    bool StopFilled => txtStopCoefTrigger.Text.Trim().Length != 0 || txtStopCoefSend.Text.Trim().Length != 0;

    public bool RevertTolVisible => chkRevertTol.Checked;

    public override bool ShowBordersAndPanels {
      // The symbol list's transparency is the state read back. The setter colours several panels
      // and sets the button border.
      get { return ucSymbolList.BackColor != Color.Transparent; }
      set {
        BorderStyle b;
        if (value) {
          ucSymbolList.BackColor = Color.LightGoldenrodYellow;
          multilegFormula.BackColor = Color.LightGreen;
          flpSymbolOptions.BackColor = Color.LightCoral;
          lblFormula.BackColor = Color.LightSeaGreen;
          pnlFormula.BackColor = Color.LightPink;
          b = BorderStyle.FixedSingle;
        } else {
          ucSymbolList.BackColor = Color.Transparent;
          multilegFormula.BackColor = Color.Transparent;
          flpSymbolOptions.BackColor = Color.Transparent;
          lblFormula.BackColor = Color.Transparent;
          pnlFormula.BackColor = Color.Transparent;
          b = BorderStyle.None;
        }
        flpButtons.BorderStyle = b;
      }
    }

    /// <summary>
    /// The listed strategies are accepted directly, and any other strategy is decided by
    /// Utils.IsMultilegOrCross.
    /// </summary>
    public static bool Handles(UiStrategy strategy) {
      switch (strategy) {
        case UiStrategy.SpreadMultiLegStiff:
        case UiStrategy.CashCarryBasket:
        case UiStrategy.MultiLegCross:
        case UiStrategy.TwapMultileg:
        case UiStrategy.TwapMultilegCross:
          return true;
        default:
          return Utils.IsMultilegOrCross(strategy);
      }
    }

    private void txtCoef_TextChanged(object sender, EventArgs e) {
      // Skips recalculation while the form is writing its own fields.
      if (_selfUpdate.Locked) return;
      UpdateEstCoef();
      UpdateLblTolerance();
      CalcGainFromDiffUnlessSelfUpdate_NonUI();
    }
    private void txtCoef_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
      // When the parent form has the Coefficient control disabled, validation is forced to pass.
      if (ParentFrmOrder != null && ParentFrmOrder.DisabledControls.ContainsKey("Coefficient"))
        _errorValidator.ValidateSuccess(txtCoef);
      else {
        _errorValidator.ValidateDoubleWithName(txtCoef, txtCoef.Text, lblCoef.Text);
      }
    }

    private void OnMaxOrMinParticipationChanged(object sender, EventArgs e) {
      var v = ProtocolVersion;
      var role = im.Get<PermissionSet>();
      var nLegs = ucSymbolList.NumEffectiveLegs;
      // Only the first NumEffectiveLegs legs are checked.
      for (var i = 0; i < nLegs; i++) {
        var leg = ucSymbolList.Legs[i];
        var max = leg.nudMaxParticipation;
        var min = leg.nudMinParticipation;
        // A value above 100 gets an error. Max is cleared only when both max and min are below
        // 100, and min when it is at most 100. With max 100 and min 50, max gets neither call, so
        // it keeps its earlier state.
        if (max.Value < 100m && min.Value < 100m)
          _errorValidator.ValidateSuccess(max);
        if (min.Value <= 100m)
          _errorValidator.ValidateSuccess(min);
        if (max.Value > 100)
          _errorValidator.ValidateError(max,
             string.Format(Resources.ValueX0OfControlX1MustBeLessThanX2, max.Value, Resources.MaxPercentage6, 100));
        if (min.Value > 100)
          _errorValidator.ValidateError(min,
             string.Format(Resources.ValueX0OfControlX1MustBeLessThanX2, min.Value, Resources.MinPercentage, 100));
      }
    }

    private void MaxParticipationValueChanged(object sender, EventArgs e) { UpdateChkBoxes(); }
    private void MinParticipationValueChanged(object sender, EventArgs e) { UpdateChkBoxes(); }
    /// <summary>
    /// Any participation change re-enables these check boxes, and nothing here disables them.
    /// </summary>
    private void UpdateChkBoxes() {
      chkForceCompletion.Enabled = true;
      chkAddSameBuySellPs.Enabled = true;
      chkAddDirects.Enabled = true;
      chkParticipateOwnVolume.Enabled = true;
    }

    private void OnStrategyValueUpdated() {
      // The strategy is refreshed first so that the estimate, quantity check and gain calculation
      // that follow use it.
      UpdateStrategy();
      UpdateEstCoef();
      CheckSuggestQtys();
      CalcGainFromDiffUnlessSelfUpdate_NonUI();
    }
  }
}
