/*
 * Validates and refreshes the multi-leg spread order form. It builds the method combo from the
 * strategy, the user's permissions and the protocol version, and it checks leg quantities, work
 * days, underlying assignments and the exchange mix. Results are posted or cleared as keyed
 * warnings on the parent form's warning panel, or as error marks on single controls. Most methods
 * read the leg controls in ucSymbolList, only up to NumEffectiveLegs, and rebuild their warning
 * from the current values, so they can run again after any edit. The larger-lot methods share the
 * _hasLargerLot flag: UpdateLargerLotFeedback and SetLargerLotOff flip it, and
 * UpdateLargerLotWarning reads it. The edit-legs menu works in two steps: a DropDownOpening
 * handler stores the chosen legs in _changeToLegs, and a later click handler applies a book depth
 * to that stored list.
 */
namespace LorraLin.Interface.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using LorraLin.ClientServer.Binary.MD;
    using LorraLin.Common.Properties;
    using LorraLin.Common.Utils;
    using LorraLin.Interface.Core.Feeding;
    using LorraLin.Interface.Core.Robot.Strategy;
    using LorraLin.Logging;
    using Resources = LorraLin.Interface.Core.Properties.Resources;

    internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Shows an estimation error in one of the two estimate labels. lblEstCoef gets it when
        /// lblEstCoef is visible or lblEstCoefByLast is hidden, and the by-last text is then
        /// blanked so only one label carries a message. Otherwise only the by-last label is set.
        /// The text is also logged at info level.
        /// </summary>
        private void SetEstCoefError(string text)
        {
            if (lblEstCoef.Visible || !lblEstCoefByLast.Visible)
            {
                lblEstCoef.Text = text;
                lblEstCoefByLast.Text = "";
            }
            else
            {
                lblEstCoefByLast.Text = text;
            }

            Log.Info("Multileg coef estimation error: [{0}].", text);
        }

        /// <summary>
        /// Formats with string.Format before delegating, so a format string that needs more
        /// arguments than given throws before any label changes.
        /// </summary>
        private void SetEstCoefError(string text, params object[] args)
        {
            SetEstCoefError(string.Format(text, args));
        }

        /// <summary>
        /// Warns when the typed coefficient is already on the executing side of the market
        /// coefficient for the strategy's comparer. With Comparer.Less it warns when the market is
        /// at or below the chosen value, e.g. market 1.50 against chosen 1.60. With Comparer.More
        /// it warns when the market is at or above it. Any other comparer clears the warning. If
        /// txtCoef does not parse as a double, nothing changes and an earlier warning stays in
        /// place.
        /// </summary>
        private void CheckIntoOrFarFromMarketCoef(IStrategy strat, double mrktCoef)
        {
            Comparer comparer = strat.Comparer;

            if (Double.TryParse(txtCoef.Text, out double chosenCoef))
            {
                bool warning = false;
                switch (comparer)
                {
                    case Comparer.Less:
                        if (mrktCoef <= chosenCoef)
                        {
                            warning = true;
                        }

                        break;

                    case Comparer.More:
                        if (mrktCoef >= chosenCoef)
                        {
                            warning = true;
                        }

                        break;
                }

                if (warning)
                {
                    // The same text, with the market value at two decimals, goes to the parent
                    // warning panel and to the icon beside txtCoef, and both are cleared together
                    // in the else branch.
                    string message = String.Format(Resources.CoefficientIntoMarketWarning, mrktCoef.ToString("F2"), strat.ComparerSymbol, chosenCoef);
                    ParentFrmOrder.UcWarning.AddWarning(COEFFICIENT_INTO_MARKET_WARNING, message);
                    warningProvider.SetError(txtCoef, message);
                }
                else
                {
                    ParentFrmOrder.UcWarning.RemoveWarning(COEFFICIENT_INTO_MARKET_WARNING);
                    warningProvider.SetError(txtCoef, null);
                }
            }
        }

        /// <summary>
        /// Returns the greatest common divisor of the quantities when all are whole numbers. It
        /// returns -1 when the list is null, and also when the list is empty, through the int
        /// overload. It also returns -1 when any value has a fractional part above 0.00001, e.g.
        /// 2.5.
        /// </summary>
        private int CalcGdc(IList<double> qtys)
        {
            if (qtys == null)
            {
                return -1;
            }

            List<int> qtysI = new List<int>(qtys.Count);
            foreach (double doubleQty in qtys)
            {
                double intQty = Math.Abs(doubleQty - Math.Truncate(doubleQty));
                if (intQty > 0.00001)
                {
                    return -1;
                }

                // Adding 0.1 before the int cast makes a value a hair above a whole number, such
                // as 3.000004, become 3.
                qtysI.Add((int)(doubleQty + 0.1));
            }

            return CalcGdc(qtysI);
        }

        /// <summary>
        /// -1 is the shared cannot-compute result of both overloads. Otherwise the work goes to
        /// GreatestCommonDivisor.Calc.
        /// </summary>
        private int CalcGdc(IList<int> qtys)
        {
            if (qtys == null || qtys.Count == 0)
            {
                return -1;
            }

            return IxnoZa.Util.GreatestCommonDivisor.Calc(qtys);
        }

        /// <summary>
        /// Returns one quantity per effective leg, in leg order, to feed CalcGdc. It returns null
        /// as soon as a quantity parses to zero, and text that fails to parse also defaults to 0,
        /// so callers must treat null as no GCD. With multiply set, each quantity is scaled by its
        /// symbol's info. From protocol version 76 it is multiplied by ContractMultiplier. Below
        /// that it is divided by RoundLot rounded to the nearest integer, e.g. 300 with a RoundLot
        /// of 100 gives 3.
        /// </summary>
        private IList<double> GetLegsQtys(bool multiply)
        {
            int numLegs = ucSymbolList.NumEffectiveLegs;
            List<double> qtys = new List<double>();

            // Decided once before the loop so every leg is scaled by the same rule.
            bool protocolHasContractMultiplier = ProtocolVersion >= 76;
            for (int i = 0; i < numLegs; i++)
            {
                UcSymbolList.LegControls leg = ucSymbolList.Legs[i];
                double qty = _utils.ParseIntOrDefault(leg.nudQty.Text, 0);
                if (Math.Abs(qty) <= 0.00001)
                {
                    // There is no {0} qty. Can't calc GCD
                    return null;
                }

                if (multiply)
                {
                    string symbol = leg.cmbSymbol.Text.Trim();
                    IxnoZa.Structures.StockInfo info = DataManager.GetInfoOrDefault(symbol);
                    if (protocolHasContractMultiplier)
                    {
                        qty *= info.ContractMultiplier;
                    }
                    else
                    {
                        qty /= (int)(info.RoundLot + 0.5);
                    }
                }

                qtys.Add(qty);
            }

            return qtys;
        }

        /// <summary>
        /// Rebuilds the method combo from the strategy, permissions and protocol version. It then
        /// reselects the method chosen before the rebuild if it is still offered, and otherwise the
        /// first item. The old selection is read before Items.Clear because clearing the items
        /// drops SelectedItem.
        /// </summary>
        private void UpdateCmbMethod()
        {
            PermissionSet permissions = im.Get<PermissionSet>();
            // This robot client version gates the default branch, while the cross branch tests the
            // form's own ProtocolVersion and ProtocolFeatures.
            int version = ClientManager.RobotClient.ProtocolVersion;

            IxnoZa.Structures.SpreadMethod spreadMethod = IxnoZa.Structures.SpreadMethod.NULL;
            if (cmbMethod.SelectedItem != null)
            {
                spreadMethod = ((DataItem<IxnoZa.Structures.SpreadMethod>)cmbMethod.SelectedItem).Value;
            }

            cmbMethod.Items.Clear();

            // Must be all Points in effective legs
            bool showPoints = ucSymbolList.EffectiveLegs.Count() != 0;
            // showPoints starts false when there are no effective legs, and any leg whose security
            // is not priced in points turns it off. When it stays true, the difference and
            // financial ratio captions use Points instead of $.
            foreach (UcSymbolList.LegControls leg in ucSymbolList.EffectiveLegs)
            {
                ISecurity sec = DataManager.GetSecurityOrDefault(leg.cmbSymbol.Text.Trim());
                if (sec.IsPxInPoints == false)
                {
                    showPoints = false;
                }
            }

            string tolerancePerFT = "$";
            if (showPoints)
            {
                tolerancePerFT = Resources.Points;
            }

            // One flag per method the combo can offer. Items are added below in a fixed order,
            // which becomes their order in the list.
            bool diffAddon = false;
            bool cashDiffAddon = false;
            bool manDiffAddon = false;
            bool differenceAddon = false;
            bool fraDiffAddon = false;
            bool volAddon = false;
            bool finRatioAddon = false;
            bool spreadRatio = false;

            switch (Strategy)
            {
                // The cross strategy offers the four difference methods only from protocol version
                // 78. It always offers cash difference, and it offers financial ratio when
                // protocol features are 104 or more.
                case UiStrategy.MultiLegCross:
                    if (ProtocolVersion >= 78)
                    {
                        differenceAddon = true;
                        manDiffAddon = true;
                        fraDiffAddon = true;
                        diffAddon = true;
                    }

                    finRatioAddon = (int)ProtocolFeatures >= 104;
                    cashDiffAddon = true;
                    break;

                // The stiff strategy gets a fixed set with no permission or version checks.
                case UiStrategy.SpreadMultiLegStiff:
                    diffAddon = true;
                    cashDiffAddon = true;
                    manDiffAddon = true;
                    differenceAddon = true;
                    break;

                // Other strategies gate each method on its own permission, which the broad
                // Robot.Strategy.Spread.MultiLeg permission (useBeta) also grants, plus a minimum
                // robot protocol version. FinancialDifference always follows Difference.
                // FraDifference has no version gate. SpreadRate needs the broad permission itself
                // and version 106.
                default:
                    bool useBeta = permissions.Has("Robot.Strategy.Spread.MultiLeg");
                    diffAddon = (useBeta || permissions.Has("Robot.Strategy.Spread.MultiLeg.Dif")) && (version >= 26);
                    differenceAddon = diffAddon;
                    cashDiffAddon = (useBeta || permissions.Has("Robot.Strategy.Spread.MultiLeg.CashDif")) && (version >= 26);
                    manDiffAddon = (useBeta || permissions.Has("Robot.Strategy.Spread.MultiLeg.ManualDif")) && (version >= 51);
                    volAddon = (useBeta || permissions.Has("Robot.Strategy.Spread.MultiLeg.Vol")) && (version >= 71);
                    fraDiffAddon = useBeta || permissions.Has("Robot.Strategy.Spread.MultiLeg.FraDif");
                    spreadRatio = useBeta && (version >= 106);
                    // Below version 67 the financial ratio method is checked against a different
                    // permission name.
                    if (version >= 67)
                    {
                        finRatioAddon = useBeta || permissions.Has("Robot.Strategy.Spread.MultiLeg.CashRatio");
                    }
                    else
                    {
                        finRatioAddon = useBeta || permissions.Has("Robot.Strategy.Spread.FinancialRatio");
                    }

                    break;
            }

            if (diffAddon)
            {
                cmbMethod.Items.Add(new DataItem<IxnoZa.Structures.SpreadMethod>(IxnoZa.Structures.SpreadMethod.Difference, Resources.WeightedDifference));
            }

            if (cashDiffAddon)
            {
                cmbMethod.Items.Add(new DataItem<IxnoZa.Structures.SpreadMethod>(IxnoZa.Structures.SpreadMethod.CashDifference, Resources.CashDifferenceTitle));
            }

            if (differenceAddon)
            {
                cmbMethod.Items.Add(new DataItem<IxnoZa.Structures.SpreadMethod>(IxnoZa.Structures.SpreadMethod.FinancialDifference, Resources.Difference + " (" + tolerancePerFT + ")"));
            }

            if (manDiffAddon)
            {
                cmbMethod.Items.Add(new DataItem<IxnoZa.Structures.SpreadMethod>(IxnoZa.Structures.SpreadMethod.ManualDifference, Resources.ManualDiffTitle));
            }

            if (fraDiffAddon)
            {
                cmbMethod.Items.Add(new DataItem<IxnoZa.Structures.SpreadMethod>(IxnoZa.Structures.SpreadMethod.FraDifference, Resources.Difference + " (" + Resources.FraRateAbrev8 + ")"));
            }

            if (finRatioAddon)
            {
                cmbMethod.Items.Add(new DataItem<IxnoZa.Structures.SpreadMethod>(IxnoZa.Structures.SpreadMethod.FinancialRatio, $"{Resources.FinancialRatio} ({tolerancePerFT})"));
            }

            if (volAddon)
            {
                cmbMethod.Items.Add(new DataItem<IxnoZa.Structures.SpreadMethod>(IxnoZa.Structures.SpreadMethod.Volatility, Resources.VolatilityAbrev));
            }

            if (spreadRatio)
            {
                cmbMethod.Items.Add(new DataItem<IxnoZa.Structures.SpreadMethod>(IxnoZa.Structures.SpreadMethod.SpreadRate, Resources.SpreadRatePriceDifferenceStrategy));
            }

            // The reselection runs while the _selfUpdate lock is held. SetSelectedItem returning
            // false means the old method is gone from the new list, so the first item is taken,
            // and an empty list is left with no selection.
            using (_selfUpdate.CreateLock())
            {
                if (spreadMethod == IxnoZa.Structures.SpreadMethod.NULL || !DataItem<IxnoZa.Structures.SpreadMethod>.SetSelectedItem(cmbMethod, spreadMethod))
                {
                    // spreadMethod not found in cmbMethod items or spreadMethod not specified
                    if (cmbMethod.Items.Count != 0)
                    {
                        // Select first item
                        cmbMethod.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Sizes a combo to its text at 30 plus 5 pixels per character, with a floor of 4
        /// characters. Empty text gives 50, and a 10-character text gives 80.
        /// </summary>
        private void UpdateWidth(ComboBox cmb)
        {
            int length = Math.Max(4, cmb.Text.Length);
            cmb.Width = 30 + (length * 5);
        }

        /// <summary>
        /// Builds the caption of the coefficient field. Volatility uses the volatility title and
        /// every other method uses Difference, and the cross strategy adds the client 1 suffix.
        /// FraDifference and SpreadRate stop there. Other methods add a receive or pay hint for a
        /// nonzero tolerance, while zero or unparseable text adds none. They also add the entry
        /// suffix when chkRevertTol is checked.
        /// </summary>
        private void UpdateLblTolerance()
        {
            IxnoZa.Structures.SpreadMethod method = Method;

            bool hasReceivePay = method != IxnoZa.Structures.SpreadMethod.FraDifference && method != IxnoZa.Structures.SpreadMethod.SpreadRate;

            string text = method == IxnoZa.Structures.SpreadMethod.Volatility ? Resources.Volatility : Resources.Difference;
            if (Strategy == UiStrategy.MultiLegCross)
            {
                text = text + " - " + Resources.ClientAbreviation + " 1";
            }

            if (hasReceivePay)
            {
                double tolerance = _utils.ParseDouble(txtCoef.Text, 0);
                if (tolerance != 0)
                {
                    // A negative tolerance means receive, and chkInvert flips the meaning. For
                    // example, -0.5 shows receive with invert off and pay with invert on.
                    bool receive = (tolerance < 0) != chkInvert.Checked;
                    if (receive)
                    {
                        text = text + " (" + Resources.Receive3.ToLower() + ")";
                    }
                    else
                    {
                        text = text + " (" + Resources.Pay3.ToLower() + ")";
                    }
                }

                if (chkRevertTol.Checked)
                {
                    text = text + " " + Resources.Entry.ToLower();
                }
            }

            lblCoef.Text = text;
        }

        /// <summary>
        /// Shows or hides the whole coefficient group, and the getter reports only txtCoef's
        /// visibility. The text box's enabled state follows the new value only when the method
        /// combo is disabled or the box is blank, so a typed value keeps its current state.
        /// lblEstCoefByLast follows visibility too, which in turn steers where SetEstCoefError
        /// writes. Hiding blanks both estimate labels.
        /// </summary>
        public bool ToleranceVisible
        {
            get
            {
                return txtCoef.Visible;
            }

            set
            {
                lblCoef.Visible = value;
                txtCoef.Visible = value;
                flpCoef.Visible = value;
                if (!cmbMethod.Enabled || StringUtils.IsNullOrWhiteSpace(txtCoef.Text))
                {
                    txtCoef.Enabled = value;
                }

                lblEstCoefByLast.Visible = value;

                if (!value)
                {
                    lblEstCoef.Text = "";
                    lblEstCoefByLast.Text = "";
                }
            }
        }

        /// <summary>
        /// Max exposure is validated only when a change interval is typed and the field is enabled.
        /// Otherwise any earlier error on it is cleared. When validated it must be a number greater
        /// than zero, and the error names the field by its label text.
        /// </summary>
        private void txtMaxExposure_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (txtChangeInterval.Text.Trim().Length == 0 || !txtMaxExposure.Enabled)
            {
                _errorValidator.ValidateSuccess(txtMaxExposure);
                return;
            }

            _errorValidator.ValidateDoubleWithName(txtMaxExposure, txtMaxExposure.Text, Validator.Compare.IsGreater, 0.0, lblMaxExposure.Text);
        }

        /// <summary>
        /// Runs only for a form loaded from a virtual order. It checks that the edited leg
        /// quantities keep the ratios of the order's OrderQtys, scaled by the first leg. For
        /// example, loaded quantities 100 and 300 with the first leg now at 200 give proportion 2,
        /// so leg 2 is expected at 600. The warning is cleared up front so only current mismatches
        /// remain. Legs beyond the order's quantity count are skipped, and any exception is logged
        /// as a warning instead of propagating.
        /// </summary>
        private void ValidateQtyProportions()
        {
            if (_loadedVirtualOrder == null)
            {
                // Only proceed if loaded from virtual order
                return;
            }

            ParentFrmOrder.UcWarning.RemoveWarning(QTY_PROPORTIONS_WARNING);

            try
            {
                if (ucSymbolList.NumEffectiveLegs != 0)
                {
                    IFormatProvider memFP = im.Get<IFormatProvider>();

                    // Proportions are measured by the first leg.
                    // The next ones must stay aligned
                    long firstLegQty = _utils.ParseLongOrDefault(ucSymbolList.Legs[0].nudQty.Text, 0);
                    double proportion = (double)firstLegQty / _loadedVirtualOrder.OrderQtys[0];
                    for (int i = 1; i < ucSymbolList.NumEffectiveLegs; i++)
                    {
                        if (i < _loadedVirtualOrder.OrderQtys.Count)
                        {
                            double expectedQty = proportion * _loadedVirtualOrder.OrderQtys[i];
                            long actualQty = _utils.ParseLongOrDefault(ucSymbolList.Legs[i].nudQty.Text, 0);

                            // A leg passes only when it is within one unit of the expected value.
                            // Expected 600 accepts only 600, while expected 600.5 accepts both 600
                            // and 601.
                            if (Math.Abs(actualQty - expectedQty) > 0.99999)
                            {
                                ParentFrmOrder.UcWarning.AddWarning(QTY_PROPORTIONS_WARNING, string.Format(Resources.QtyProportionsWarning_LegX, i + 1));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warning("Error when validating qty proportions: " + ex.Message);
            }
        }

        /// <summary>
        /// For a plain SpreadMultiLeg with at most two effective legs and a difference-type method,
        /// it suggests the two-leg spread instead. The check applies only when there is no parent
        /// form or its Symbol control is enabled. The warning is avoided only with exactly two legs
        /// on the same, set side. Every other path removes the warning. The null-conditional calls
        /// let this method run without a parent form.
        /// </summary>
        private void ValidateNumLegs()
        {
            if (ucSymbolList.NumEffectiveLegs <= 2 && Strategy == UiStrategy.SpreadMultiLeg)
            {
                if (ParentFrmOrder == null || ParentFrmOrder.IsControlEnabled("Symbol"))
                {
                    switch (Method)
                    {
                    case IxnoZa.Structures.SpreadMethod.Difference:
                    case IxnoZa.Structures.SpreadMethod.Dif:
                    case IxnoZa.Structures.SpreadMethod.BetaDif:
                    case IxnoZa.Structures.SpreadMethod.FinancialDifference:
                        if (ucSymbolList.NumEffectiveLegs < 2 || ucSymbolList.Legs[0].Side != ucSymbolList.Legs[1].Side || ucSymbolList.Legs[0].Side == IxnoZa.Structures.OrderSide.NULL)
                        {
                            // The warning is added with AllowIgnoreOnGroup, and the early return
                            // keeps it from being removed below.
                            ParentFrmOrder?.UcWarning.AddWarning(TWO_LEGS_WARNING, UcWarning.WarningOptions.AllowIgnoreOnGroup, Resources.UseSpreadForTwoLegsWarning);
                            return;
                        }

                        break;
                    }
                }
            }

            ParentFrmOrder?.UcWarning.RemoveWarning(TWO_LEGS_WARNING);
        }

        private void ValidateBookDepths()
        {
        }

        /// <summary>
        /// Compares each leg's shown work days with the value computed from its symbol and the time
        /// source's current time. This happens only when the WorkDays column is visible, manual
        /// work days is off and the leg's value is not -1. Matching legs have their error cleared,
        /// and mismatched legs are marked. The returned message belongs to the last mismatch found,
        /// or is null when there was none or every leg was skipped.
        /// </summary>
        private string ValidateWorkDays()
        {
            string message = null;
            for (int i = 0; i < ucSymbolList.NumEffectiveLegs; i++)
            {
                UcSymbolList.LegControls leg = ucSymbolList.Legs[i];

                // Valida DaysDiff do Ativo (aba WorkDays)
                if (ucSymbolList.WorkDaysVisible && (leg.nudWorkDays.Value != -1) && !ucSymbolList.ManualWorkDays)
                {
                    int daysDiff = _utils.CalcAutoWorkDays(leg.cmbSymbol.Text, im.Get<ITimeSource>().GetCurrentDateTime());
                    if (daysDiff != leg.nudWorkDays.Value)
                    {
                        message = $"Invalid WorkDays. Shown field value ({leg.nudWorkDays.Value}) is different than calculated ({daysDiff}).";
                        _errorValidator.ValidateError(leg.nudWorkDays, message);
                    }
                    else
                    {
                        _errorValidator.ValidateSuccess(leg.nudWorkDays);
                    }
                }
            }

            return message;
        }

        /// <summary>
        /// Warns that exec-only-on-price is off when no effective leg with known info is outside
        /// BVSP. Legs with no info never clear the warning. It starts true only when there are legs
        /// and _utils is null or does not force BVSP. Checking the box, or hiding its panel,
        /// removes the warning at once.
        /// </summary>
        private void ValidateBmfWaitLeg()
        {
            if (chkExecOnlyOnPrice.Checked || !flpExecOnlyOnPrice.Visible)
            {
                ParentFrmOrder.UcWarning.RemoveWarning(BMF_WAITLEG_WARNING);
                return;
            }

            bool warning = ucSymbolList.NumEffectiveLegs != 0 && (_utils == null || !_utils.ForceHasBvsp);

            for (int i = 0; i < ucSymbolList.NumEffectiveLegs; i++)
            {
                string symbol = ucSymbolList.Legs[i].Symbol;
                IxnoZa.Structures.StockInfo info = DataManager.GetInfo(symbol);
                if (info != null && info.Exchange != IxnoZa.Structures.Exchange.BVSP)
                {
                    warning = false;
                }
            }

            if (warning)
            {
                ParentFrmOrder.UcWarning.AddWarning(BMF_WAITLEG_WARNING, Resources.BmfWaitLegWarning, lblExecOnlyOnPrice.Text);
            }
            else
            {
                ParentFrmOrder.UcWarning.RemoveWarning(BMF_WAITLEG_WARNING);
            }
        }

        /// <summary>
        /// For the Volatility method, a leg with an UnderlyingLeg passes and records that
        /// underlying. A leg without one passes only if an earlier leg already named it as its
        /// underlying. Ids of the remaining legs are joined with "; " into an error on
        /// btnUpdateUndSymbols. Any other method clears that error.
        /// </summary>
        private void ValidateUnderlyingLegs()
        {
            IxnoZa.Structures.SpreadMethod method = Method;
            if (method == IxnoZa.Structures.SpreadMethod.Volatility)
            {
                SeparatorStringBuilder missingSymbols = new SeparatorStringBuilder("; ");
                HashSet<UcSymbolList.LegControls> hasSymbolLegs = new HashSet<UcSymbolList.LegControls>();
                for (int i = 0; i < ucSymbolList.NumEffectiveLegs; i++)
                {
                    var leg = ucSymbolList.Legs[i];
                    if (leg.UnderlyingLeg != null)
                    {
                        hasSymbolLegs.Add(leg.UnderlyingLeg);
                    }
                    else if (!hasSymbolLegs.Contains(leg))
                    {
                        missingSymbols.Append(leg.lblId.Text);
                    }
                }

                if (missingSymbols.Length != 0)
                {
                    ErrorValidator.ValidateError(btnUpdateUndSymbols, Resources.AssignUnderlyingToAllLegs, missingSymbols);
                    return;
                }

                ErrorValidator.ValidateSuccess(btnUpdateUndSymbols);
            }
            else
            {
                ErrorValidator.ValidateSuccess(btnUpdateUndSymbols);
            }
        }

        /// <summary>
        /// Checks run in order, and the first failure sets the error and returns, so only one
        /// message shows. First, a method must be selected. For multileg or cross strategies the
        /// broad MultiLeg permission is enough, and otherwise the method's own permission is
        /// required. Other strategies need the generic SpreadMultiLeg permission whatever the
        /// method. Last, the method must not be in the application's disabled list. Permission
        /// errors show the permission name and the trader id.
        /// </summary>
        private void cmbMethod_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (cmbMethod.SelectedItem == null)
            {
                _errorValidator.ValidateError(cmbMethod, Resources.SelectAMethod);
                return;
            }

            PermissionSet permissions = im.Get<PermissionSet>();
            UiStrategy algo = Strategy;
            IxnoZa.Structures.SpreadMethod method = ((DataItem<IxnoZa.Structures.SpreadMethod>)cmbMethod.SelectedItem).Value;

            if (Utils.IsMultilegOrCross(algo))
            {
                if (!permissions.Has("Robot.Strategy.Spread.MultiLeg"))
                {
                    string methodPerm = IxnoZa.Structures.RobotPermissions.GetPermissionFor(IxnoZa.Structures.StrategyAlgorithm.SpreadMultiLeg, method);
                    if (!permissions.Has(methodPerm))
                    {
                        _errorValidator.ValidateError(cmbMethod, Resources.PermissionX0RequiredNotAssignedToYourUserX1, methodPerm, Config.User.TraderId);
                        return;
                    }
                }
            }
            else
            {
                string perm = IxnoZa.Structures.RobotPermissions.GetPermissionFor(IxnoZa.Structures.StrategyAlgorithm.SpreadMultiLeg);
                if (!permissions.Has(perm))
                {
                    _errorValidator.ValidateError(cmbMethod, Resources.PermissionX0RequiredNotAssignedToYourUserX1, perm, Config.User.TraderId);
                    return;
                }
            }

            if (Config.Application.DisabledMultilegMethods.Contains(method))
            {
                _errorValidator.ValidateError(cmbMethod, Resources.MethodUnavailable);
                return;
            }

            _errorValidator.ValidateSuccess(cmbMethod);
        }

        /// <summary>
        /// When ValidateEmpty returns true, no further check is made. Otherwise the value must be a
        /// number strictly between -100 and 100.
        /// </summary>
        private void txtFirstTradeAsLimPrice_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_errorValidator.ValidateEmpty(txtFirstTradeAsLimPrice))
            {
                return;
            }

            _errorValidator.ValidateDouble(txtFirstTradeAsLimPrice, txtFirstTradeAsLimPrice.Text, Validator.Compare.IsLess, 100, Validator.Compare.IsGreater, -100);
        }

        /// <summary>
        /// Same pattern as above, but the value must be an integer of zero or more.
        /// </summary>
        private void txtSpreadCloseInterval_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ErrorValidator.ValidateEmpty(txtSpreadCloseInterval))
            {
                return;
            }

            ErrorValidator.ValidateInt(txtSpreadCloseInterval, Validator.Compare.IsGreaterOrEqual, 0);
        }

        /// <summary>
        /// Applies only at protocol features of 101 or lower. If any effective leg with known info
        /// is in the OfferedLot segment, it unchecks chkRevertTol, greys it and returns true
        /// without looking at the remaining legs. A false result leaves the checkbox's color and
        /// checked state untouched.
        /// </summary>
        private bool BlockGainSpreadOnFractionarySymbols()
        {
            if ((int)ProtocolFeatures <= 101)
            {
                int numLegs = ucSymbolList.NumEffectiveLegs;
                for (int i = 0; i < numLegs; i++)
                {
                    IxnoZa.Structures.StockInfo stock = DataManager.GetInfo(ucSymbolList.Legs[i].Symbol);
                    if (stock != null && stock.MarketSegment == IxnoZa.Structures.MarketSegmentEF.OfferedLot)
                    {
                        chkRevertTol.ForeColor = System.Drawing.Color.Gray;
                        chkRevertTol.Checked = false;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Turns larger-lot feedback on when legs differ in size measured in lots. For example, 200
        /// at RoundLot 100 (2 lots) against 300 at RoundLot 100 (3 lots) turns it on. Any leg
        /// without stock info switches the feedback off at once. Zero quantities are skipped, so
        /// with no nonzero leg min stays above max, and with one leg they are equal. In both cases
        /// the feedback goes off.
        /// </summary>
        private void UpdateLargerLotFeedback()
        {
            int numLegs = ucSymbolList.NumEffectiveLegs;
            var infos = new List<IxnoZa.Structures.StockInfo>(numLegs);

            for (int i = 0; i < numLegs; i++)
            {
                IxnoZa.Structures.StockInfo info = DataManager.GetInfo(ucSymbolList.Legs[i].Symbol);
                if (info == null)
                {
                    SetLargerLotOff();
                    return;
                }

                infos.Add(info);
            }

            try
            {
                decimal maxQty = decimal.MinValue;
                decimal minQty = decimal.MaxValue;

                for (int i = 0; i < numLegs; i++)
                {
                    decimal qty = ucSymbolList.Legs[i].nudQty.Value;
                    if (qty == decimal.Zero)
                    {
                        continue;
                    }

                    // Exceptions from this arithmetic, such as a RoundLot of zero, end in the
                    // catch below, which only logs them.
                    qty = qty / (decimal)infos[i].RoundLot;
                    if (qty > maxQty)
                    {
                        maxQty = qty;
                    }

                    if (qty < minQty)
                    {
                        minQty = qty;
                    }
                }

                if (minQty < maxQty)
                {
                    // Enable Larger Lot checkbox
                    var fontColor = System.Drawing.Color.Black;
                    chkFollowProclaim.ForeColor = fontColor;
                    chkUseLargerLotMargin.ForeColor = fontColor;
                    Utils.SetFontBold(chkFollowProclaim, true);
                    Utils.SetFontBold(chkUseLargerLotMargin, true);

                    // The flag is flipped only on the off-to-on transition, so
                    // UpdateLargerLotWarning runs once per change rather than on every call.
                    if (!_hasLargerLot)
                    {
                        _hasLargerLot = true;
                        UpdateLargerLotWarning();
                    }

                    // Warns when larger lot applies, neither checkbox is checked and at least one
                    // of them is visible.
                    if (!(chkFollowProclaim.Checked || chkUseLargerLotMargin.Checked) &&
                        (chkUseLargerLotMargin.Visible || chkFollowProclaim.Visible))
                    {
                        // No checkbox of Larger Lot group checked
                        ParentFrmOrder.UcWarning.AddWarning(FrmSpreadMaker.LARGER_LOT_CHECKS_OFF, string.Format(Resources.LargerLotChecksOff, lblFollowProclaim.Text, lblUseLargerLotMargin.Text));
                    }
                    else
                    {
                        ParentFrmOrder.UcWarning.RemoveWarning(FrmSpreadMaker.LARGER_LOT_CHECKS_OFF);
                    }
                }
                else
                {
                    SetLargerLotOff();
                    ParentFrmOrder.UcWarning.RemoveWarning(FrmSpreadMaker.LARGER_LOT_CHECKS_OFF);
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Unexpected error calculating buy and sell proportions", ex);
            }
        }

        /// <summary>
        /// Returns early when already off, so repeated calls do not repaint. Otherwise it clears
        /// the flag, greys and unbolds both checkboxes, and refreshes the warning, which is then
        /// removed because the flag is false.
        /// </summary>
        private void SetLargerLotOff()
        {
            if (!_hasLargerLot)
            {
                return;
            }

            _hasLargerLot = false;

            var fontColor = System.Drawing.Color.Gray;
            chkFollowProclaim.ForeColor = fontColor;
            chkUseLargerLotMargin.ForeColor = fontColor;
            Utils.SetFontBold(chkFollowProclaim, false);
            Utils.SetFontBold(chkUseLargerLotMargin, false);
            UpdateLargerLotWarning();
        }

        /// <summary>
        /// The warning stays only when larger lot is active, neither checkbox is checked and at
        /// least one is visible. Any other combination removes it.
        /// </summary>
        private void UpdateLargerLotWarning()
        {
            if (!_hasLargerLot || chkFollowProclaim.Checked || chkUseLargerLotMargin.Checked ||
                (!chkUseLargerLotMargin.Visible && !chkFollowProclaim.Visible))
            {
                ParentFrmOrder.UcWarning.RemoveWarning(LARGER_LOT_CHECKS_OFF);
            }
            else
            {
                ParentFrmOrder.UcWarning.AddWarning(LARGER_LOT_CHECKS_OFF, string.Format(Resources.LargerLotChecksOff, lblFollowProclaim.Text, lblUseLargerLotMargin.Text));
            }
        }

        /// <summary>
        /// Before opening the edit-legs menu just below the button, hides all book-depth entries.
        /// It then shows only the depths used by at least one effective leg, so depths outside -1
        /// to 4 get no entry. The buy and sell entries are set visible when some leg has that side.
        /// </summary>
        private void btnEditLegs_Click(object sender, EventArgs e)
        {
            tsiBookDepthLess1.Visible = false;
            tsiBookDepth0.Visible = false;
            tsiBookDepth1.Visible = false;
            tsiBookDepth2.Visible = false;
            tsiBookDepth3.Visible = false;
            tsiBookDepth4.Visible = false;

            for (int i = 0; i < ucSymbolList.NumEffectiveLegs; i++)
            {
                UcSymbolList.LegControls leg = ucSymbolList.Legs[i];

                switch (OrderFormUtils.GetBookDepth(leg.cmbBookDepth))
                {
                    case -1:
                        tsiBookDepthLess1.Visible = true;
                        break;
                    case 0:
                        tsiBookDepth0.Visible = true;
                        break;
                    case 1:
                        tsiBookDepth1.Visible = true;
                        break;
                    case 2:
                        tsiBookDepth2.Visible = true;
                        break;
                    case 3:
                        tsiBookDepth3.Visible = true;
                        break;
                    case 4:
                        tsiBookDepth4.Visible = true;
                        break;
                }

                if (leg.rbtBuy.Checked)
                {
                    tsiBuyLegs.Visible = true;
                }

                if (leg.rbtSell.Checked)
                {
                    tsiSellLegs.Visible = true;
                }
            }

            ctxEditLegs.Show(btnEditLegs, 0, btnEditLegs.Height - 1);
        }

        /// <summary>
        /// Each DropDownOpening handler copies the legs matching its filter into a new list in
        /// _changeToLegs when its submenu opens. Because it is a copy, the later click acts on the
        /// legs selected at that moment.
        /// </summary>
        private void tsiBookDepthLess1_DropDownOpening(object sender, EventArgs e)
        {
            _changeToLegs = new List<UcSymbolList.LegControls>(SelectByBookDepth(-1));
        }

        private void tsiBookDepth0_DropDownOpening(object sender, EventArgs e)
        {
            _changeToLegs = new List<UcSymbolList.LegControls>(SelectByBookDepth(0));
        }

        private void tsiBookDepth1_DropDownOpening(object sender, EventArgs e)
        {
            _changeToLegs = new List<UcSymbolList.LegControls>(SelectByBookDepth(1));
        }

        private void tsiBookDepth2_DropDownOpening(object sender, EventArgs e)
        {
            _changeToLegs = new List<UcSymbolList.LegControls>(SelectByBookDepth(2));
        }

        private void tsiBookDepth3_DropDownOpening(object sender, EventArgs e)
        {
            _changeToLegs = new List<UcSymbolList.LegControls>(SelectByBookDepth(3));
        }

        private void tsiBookDepth4_DropDownOpening(object sender, EventArgs e)
        {
            _changeToLegs = new List<UcSymbolList.LegControls>(SelectByBookDepth(4));
        }

        private void tsiBuyLegs_DropDownOpening(object sender, EventArgs e)
        {
            Log.Trace("Selecting buy legs");
            // Selects the effective legs whose buy option is checked.
            _changeToLegs = new List<UcSymbolList.LegControls>(ucSymbolList.EffectiveLegs.Where(l => l.rbtBuy.Checked));
        }

        private void tsiSellLegs_DropDownOpening(object sender, EventArgs e)
        {
            Log.Trace("Selecting sell legs");
            // Selects the effective legs whose sell option is checked.
            _changeToLegs = new List<UcSymbolList.LegControls>(ucSymbolList.EffectiveLegs.Where(l => l.rbtSell.Checked));
        }

        private void tsiAllLegs_DropDownOpening(object sender, EventArgs e)
        {
            Log.Trace("Selecting all legs");
            _changeToLegs = new List<UcSymbolList.LegControls>(ucSymbolList.EffectiveLegs);
        }

        /// <summary>
        /// Applies depth -1 to every leg stored in _changeToLegs, which must already have been set
        /// by one of the DropDownOpening handlers.
        /// </summary>
        private void tsiChangeBookDepthToLess1_Click(object sender, EventArgs e)
        {
            Log.Trace("Changing selected legs. BookDepth=-1");
            foreach (UcSymbolList.LegControls leg in _changeToLegs)
            {
                OrderFormUtils.SetBookDepth(leg.cmbBookDepth, -1, false);
            }
        }

        /// <summary>
        /// Same as above with depth 0.
        /// </summary>
        private void tsiChangeBookDepthTo0_Click(object sender, EventArgs e)
        {
            Log.Trace("Changing selected legs. BookDepth=0");
            foreach (UcSymbolList.LegControls leg in _changeToLegs)
            {
                OrderFormUtils.SetBookDepth(leg.cmbBookDepth, 0, false);
            }
        }

        /// <summary>
        /// Same as above with depth 1.
        /// </summary>
        private void tsiChangeBookDepthTo1_Click(object sender, EventArgs e)
        {
            Log.Trace("Changing selected legs. BookDepth=1");
            foreach (UcSymbolList.LegControls leg in _changeToLegs)
            {
                OrderFormUtils.SetBookDepth(leg.cmbBookDepth, 1, false);
            }
        }

        /// <summary>
        /// Same as above with depth 2.
        /// </summary>
        private void tsiChangeBookDepthTo2_Click(object sender, EventArgs e)
        {
            Log.Trace("Changing selected legs. BookDepth=2");
            foreach (UcSymbolList.LegControls leg in _changeToLegs)
            {
                OrderFormUtils.SetBookDepth(leg.cmbBookDepth, 2, false);
            }
        }

        /// <summary>
        /// Same as above with depth 3.
        /// </summary>
        private void tsiChangeBookDepthTo3_Click(object sender, EventArgs e)
        {
            Log.Trace("Changing selected legs. BookDepth=3");
            foreach (UcSymbolList.LegControls leg in _changeToLegs)
            {
                OrderFormUtils.SetBookDepth(leg.cmbBookDepth, 3, false);
            }
        }
    }
}
