/*
 * Handles the spread-maker form's reaction to a change of spread method and validates the
 * method-dependent inputs. When the method combo changes, the handler records the user's choice
 * and refreshes visibility, strategy data, calculations and help, in a fixed order, all guarded by
 * the shared _selfUpdate lock. Static helpers map a method and protocol version (or feature level)
 * to whether revert, stop, end-date, interval and second-coefficient options apply. The rest keeps
 * each leg's quantity and an optional "quantity by multiplier" box in step: one leg's quantity is
 * derived from the other's quantity times a multiplier, with only one side's multiplier shown at a
 * time.
 */
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Logging;
using Telerik.WinControls.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Interface.Core.Robot;
using LorraLin.App;
using MyResources = LorraLin.Interface.Core.Properties.Resources;


namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Reacts to a new method choice. It stops early when there is no parent order form or when
        /// the change came from the form's own update under _selfUpdate. _curSpreadMethod still
        /// holds the previous method until the last line, so the comparison near the end can tell
        /// whether the method really changed.
        /// </summary>
        void cmbMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ParentFrmOrder == null)
                return;

            if (_selfUpdate.Locked) return;
            var protocol = ProtocolVersion;
            SpreadMethod method = Method;

            // Passes the previous user choice before _userSetMethod is overwritten below; the
            // check needs the old value.
            CheckMethodVisible(_userSetMethod, method);

            //Save the method selected by the user if the update was not made automatically
            if (!_selfUpdate.Locked)
            {
                if (_userSetMethod != method)
                    Log.Trace("FrmSpreadMaker.cmbMethod_SelectedIndexChanged() - nethod: {0} > {1}", _userSetMethod, method);

                _userSetMethod = method;
            }

            // Resets the formula multiplier on every method change, before the strategy values and
            // calculations below are recomputed.
            _formulaMult = 1;

            CheckRequestStrategyValues();

            _updateToleranceControlsSignal.Signal();
            CheckPartialQtyOptions();

            //Update the coefficient warning
            txtCoef_Validating(null, null);

            // When replacing an order inside a multi-edit where this form is not the master, the
            // method change stops here and leaves visibility, strategy, calculations and help
            // untouched.
            if (ParentFrmOrder.IsReplacing && ParentFrmOrder != null && ParentFrmOrder.MultiEdit != null && !ParentFrmOrder.MultiEdit.IsMasterMultiEdit)
            {
                return;
            }

            UpdateHcFieldsVisibility();
            ValidateSymbols(new System.ComponentModel.CancelEventArgs());
            if (!_selfUpdate.Locked)
            {
                // The lock makes control changes made by UpdateStrategyFromUi skip their own
                // handlers, including this one, so they do not re-enter.
                using (_selfUpdate.CreateLock())
                {
                    UpdateStrategyFromUi();
                }
            }

            if(!_selfUpdate.Locked)
                UpdateCalcs();


            ValidateStrategy();
            UpdateStrategyHelp();
            UpdateRevertAndStopCoefficient();
            UpdateNotCancelProclaimOffer();



            if (ParentFrmOrder != null)
            {
                // Only a real change of method refreshes the simultaneous-execution button and
                // resets the strategy name; reselecting the same method keeps a custom name.
                if (_curSpreadMethod != method)
                {
                    ParentFrmOrder.CheckUpdateSimulExecButton();

                    //Changed method: update Order > ... name to default one.
                    ParentFrmOrder.ClearStrategyName();
                }
                // FutTrace checks the rollover symbol on both legs.
                if (method == SpreadMethod.FutTrace)
                {
                    CheckRolloverSymbol(OrderSide.Buy);
                    CheckRolloverSymbol(OrderSide.Sell);
                }
            }

            // The TWAP-effect control is shown if it is already checked, or from protocol 91 for
            // methods whose enum value is at or below BuyOption, plus SellOption; this relies on
            // the enum's numeric order.
            bool setDefaultTwapEffect = false;
            if (chkSpreadTwapEffect.Checked)
            {
                setDefaultTwapEffect = true;
            }
            if (protocol >= 91)
            {
                if ((int)method <= (int)SpreadMethod.BuyOption || method == SpreadMethod.SellOption)
                {
                    setDefaultTwapEffect = true;
                }
            }


            UpdateEndDateVisibility();

            if (_spreadTwapEfafectHc != null && Strategy != UiStrategy.SpreadMakerCross)
                SetControlSystemVisible(_spreadTwapEfafectHc, setDefaultTwapEffect);

            UpdateNotCancelProclaimOffer();


            UiStrategy strategyType = ParentFrmOrder.Strategy;

            // Stiff and cross spreads never show the maintain-price controls, even for VwapAuto at
            // protocol 92 or later.
            bool isSpreadStiffOrCross = strategyType == UiStrategy.SpreadStiff || strategyType == UiStrategy.SpreadMakerCross;

            bool maintain_price = (protocol >= 92 && method == SpreadMethod.VwapAuto);
            chkMaintainPrice.Visible = maintain_price && !isSpreadStiffOrCross;
            btnMaintainPriceOptions.Visible = maintain_price && !isSpreadStiffOrCross;

            bool proclaimAggressively = (ProtocolVersion >= 101 && (method == SpreadMethod.CreateVolCurve));

            // Aggressive proclaim needs CreateVolCurve at protocol 101 or later and exactly one
            // option leg: if both legs are options or neither is, the equality is true and the
            // control is hidden.
            proclaimAggressively = proclaimAggressively && !(this.BuyIsOption == this.SellIsOption);
            SetControlSystemVisible(_agressiveProclaimHc, proclaimAggressively);



            _curSpreadMethod = method;
        }

        /// <summary>
        /// Runs the method-dependent refreshes that follow a method change. The work-days
        /// visibility goes through a deferred signal rather than a direct call.
        /// </summary>
        private void UpdateHcFieldsVisibility()
        {
            UpdateOnlineHelpOnMethod();
            UpdateInterface();
            UpdateClientLabel();
            UpdateChangeIntervalLabel();
            ValidateBookDepths();
            CheckSymbolEnableVisible();
            UpdateFirstTradeAsLimPrice();
            UpdatePriceLimitHcInv();
            UpdatePriceLimits();
            UpdateBuyWorkDaysControls();
            UpdateSellWorkDaysControls();
            _updateWorkDaysVisibilitySignal.Signal();
            UpdateDapPriceVisibility();
            UpdateJumpLimQtyTrades();
            UpdateMinQtyVisibility();
            UpdateCoefWouldVisibility();
            UpdateJumpLimPrices();
            UpdateSpreadCloseIncrement();
        }

        /// <summary>
        /// Validates the chosen method. The permission check runs first and ends validation on
        /// failure, so the method-specific checks only run for a permitted method.
        /// </summary>
        void cmbMethod_Validating(object sender, CancelEventArgs e)
        {
            SpreadMethod method = Method;

            // The permission name depends on the strategy, the method and both legs' segments, so
            // changing a segment can change which permission is needed.
            string perm = IxnoZa.Structures.RobotPermissions.GetPermissionFor(Utils.FromUiStrategy(Strategy), method, BuySegment, SellSegment);
            var perms = im.Get<PermissionSet>();
            if (!perms.Has(perm))
            {
                _errorValidator.ValidateError(this.cmbMethod, MyResources.PermissionX0RequiredNotAssignedToYourUserX1, perm, Config.User.TraderId);
                return;
            }


            switch (method)
            {
                // BothOptions needs both legs to be options. The buy leg is checked first, so only
                // the first failing leg is reported.
                case SpreadMethod.BothOptions:
                    if (!BuyIsOption)
                    {
                        _errorValidator.ValidateError(this.cmbMethod, MyResources.SymbolX0WasExpectedToBeAnOptionForX1, BuySymbol, cmbMethod.Text);
                        return;
                    }
                    if (!SellIsOption)
                    {
                        _errorValidator.ValidateError(this.cmbMethod, MyResources.SymbolX0WasExpectedToBeAnOptionForX1, SellSymbol, cmbMethod.Text);
                        return;
                    }
                    _errorValidator.ValidateSuccess(this.cmbMethod);
                    return;
                case SpreadMethod.CreateVolCurve:
                case SpreadMethod.VolSpread:
                    // Symbols with underlying info are treated as options here. For vol methods,
                    // an option expiring today by the time source's current date fails validation;
                    // the first such symbol ends the loop.
                    foreach (var symbol in ((IOrderForm)this).Symbols)
                    {
                        var info = DataManager.GetInfo(symbol);

                        if (info != null && info.UnderlyingSymbol != null)
                        {
                            if (info.MaturityDate.Date == im.Get<ITimeSource>().GetCurrentDateTime().Date)
                            {
                                _errorValidator.ValidateError(cmbMethod, MyResources.CantTradeVolOnOptionsExpireDate);
                                return;
                            }
                            _errorValidator.ValidateSuccess(this.cmbMethod);

                        }

                    }
                    break;
                default:
                    _errorValidator.ValidateSuccess(this.cmbMethod);
                    break;
            }
        }

        /// <summary>
        /// Shows the method control again if the user had picked a method before (not None), the
        /// method changed, and the control is hidden.
        /// </summary>
        private void CheckMethodVisible(SpreadMethod prevMethod, SpreadMethod method)
        {
            if (prevMethod != SpreadMethod.None && prevMethod != method && !_spreadMethodHc.Visible)
            {
                SetControlUserVisible(_spreadMethodHc, true);
            }
        }

        /// <summary>
        /// The "do not cancel proclaim offer" option is enabled only from protocol 73 and never for
        /// SpreadSkew.
        /// </summary>
        private void UpdateNotCancelProclaimOffer()
        {
            chkNotCancelProclaimOffer.Enabled = ProtocolVersion >= 73 && (Strategy != UiStrategy.SpreadSkew);
        }

        /// <summary>
        /// Routes multi-edit coefficient validation to the normal coefficient validator with null
        /// arguments.
        /// </summary>
        void OnMultiEditCoefValidating(object sender, MultiEditValidationArgs e)
        {
            txtCoef_Validating(sender, null);
        }
        void txtBuyRate_Validating(object sender, CancelEventArgs e)
        {
            ValidateRates();
        }
        void txtSellRate_Validating(object sender, CancelEventArgs e)
        {
            ValidateRates();
        }

        void chkCompensateCoef_CheckedChanged(object sender, EventArgs e)
        {
            UpdateProclaimPx();
        }
        /// <summary>
        /// When the user checks revert tolerance for a method or protocol that does not support it,
        /// a warning is logged and shown. The box is unchecked only if the form has not finished
        /// loading; after loading, the check stays and only the warning appears.
        /// </summary>
        void chkRevertTol_CheckedChanged(object sender, EventArgs e)
        {
            if (!_selfUpdate.Locked && chkRevertTol.Checked)
            {
                string alert = IsRevertTolSupported(this.Method, ProtocolVersion);
                if (alert != null)
                {
                    if (!IsLoaded)
                        chkRevertTol.Checked = false;
                    Log.Warning(MyResources.AlertShownToUser + ": " + alert);
                    MessageBox.Show(alert, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Runs on every toggle, including self-updates, so the revert panel, stop title and
            // tolerance controls follow the check state.
            UpdateRevertAndStopCoefficient();
            UpdateToleranceControls();
        }

        /// <summary>
        /// Returns null when revert tolerance is supported, or else a message naming the feature
        /// and the method. Only Buy and Sell below protocol 101 give a message; for example Buy at
        /// protocol 100 gives text, and BuyOption at any protocol gives null.
        /// </summary>
        internal static string IsRevertTolSupported(SpreadMethod method, int prot)
        {
            if (method == SpreadMethod.Buy || method == SpreadMethod.Sell)
            {
                if (prot < 101)
                {
                    return string.Format(MyResources.WithXRefY,
                                         MyResources.NotSupported + ": '" + RevertTolTitle + "'",
                                         MyResources.SpreadMethodTitle.ToLower() + ": " + Utils.GetSpreadMethodName(method));
                }
            }
            return null;
        }

        /// <summary>
        /// Revert coefficient applies only to the four directional methods (Buy, BuyOption, Sell,
        /// SellOption) at protocol 98 or later; every other method gives false at any protocol.
        /// </summary>
        internal static bool RevertCoefAvailable(SpreadMethod method, int protocolVersion)
        {
            switch (method)
            {
                case SpreadMethod.Buy:
                case SpreadMethod.BuyOption:
                case SpreadMethod.Sell:
                case SpreadMethod.SellOption:
                    return protocolVersion >= 98;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same rule as RevertCoefAvailable: only the four directional methods, from protocol 98.
        /// </summary>
        internal static bool StopCoefAvailable(SpreadMethod method, int protocolVersion)
        {
            switch (method)
            {
                case SpreadMethod.Buy:
                case SpreadMethod.BuyOption:
                case SpreadMethod.Sell:
                case SpreadMethod.SellOption:
                    return protocolVersion >= 98;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns null when an end date is allowed (the four directional methods), or else a
        /// formatted "field not allowed" message naming the method.
        /// </summary>
        internal static string CheckEndDateAvailable(SpreadMethod method)
        {
            switch (method)
            {
                case SpreadMethod.Buy:
                case SpreadMethod.BuyOption:
                case SpreadMethod.Sell:
                case SpreadMethod.SellOption:
                    return null;
                default:
                    return string.Format(MyResources.FieldXNotAllowedToStrategyY, MyResources.EndDateTitle, MyResources.Spread + ": " + Utils.GetSpreadMethodName(method));
            }
        }


        /// <summary>
        /// Only SpreadStiff can have an interval, and only when the protocol's feature level is at
        /// or above SpreadMakerStiff2; this depends on the Features enum's order.
        /// </summary>
        internal static bool IntervalAvailable(UiStrategy strat, EFMsgs.Version.Features protFeatures) 
        {
            if (strat != UiStrategy.SpreadStiff)
                return false;
            return protFeatures >= EFMsgs.Version.Features.SpreadMakerStiff2;
        }

        /// <summary>
        /// Same gate as IntervalAvailable: SpreadStiff at feature level SpreadMakerStiff2 or
        /// higher.
        /// </summary>
        internal static bool Coef2Available(UiStrategy strat, EFMsgs.Version.Features protFeatures) 
        {
            if (strat != UiStrategy.SpreadStiff)
                return false;
            return protFeatures >= EFMsgs.Version.Features.SpreadMakerStiff2;
        }


        /// <summary>
        /// Syncs the revert-tolerance and stop-coefficient controls with the current method,
        /// protocol and strategy. The check box shows when revert is available and the strategy is
        /// not a cross; its input panel also needs the box to be checked.
        /// </summary>
        void UpdateRevertAndStopCoefficient()
        {
            var protocol = ProtocolVersion;
            var method = Method;
            bool revertCoefVisible = RevertCoefAvailable(method, protocol) && !(Strategy == UiStrategy.SpreadMakerCross);
            chkRevertTol.Visible = revertCoefVisible;
            tsiSetStopCoefficient.Enabled = StopCoefAvailable(method, protocol);
            switch (Method)
            {
                case SpreadMethod.Buy:
                case SpreadMethod.BuyOption:
                case SpreadMethod.Sell:
                case SpreadMethod.SellOption:
                    // For directional methods, gain spread on fractional symbols is blocked only
                    // up to feature level FixCommSpreadStopFields.
                    if (ProtocolFeatures <= EFMsgs.Version.Features.FixCommSpreadStopFields)
                    {
                        BlockGainSpreadOnFractionarySymbols();
                    }
                    // Without the revert-coefficient permission the option stays visible but is
                    // greyed out.
                    if (!HasRevertCoefPermission(protocol))
                        chkRevertTol.ForeColor = Color.Gray;
                    break;
                default:
                    // Non-directional methods hide the stop-coefficient panel.
                    if (pnlStopCoef.Visible)
                    {
                        pnlStopCoef.Visible = false;
                    }
                    break;
            }
            revertCoefVisible &= chkRevertTol.Checked;
            flpRevertTol.Visible = revertCoefVisible;

            // In a basket import, a "RevertTol" entry in the parent's disabled controls keeps the
            // field disabled even when the panel is shown.
            if (ParentFrmOrder.IsBasketImport && ParentFrmOrder.DisabledControls.ContainsKey("RevertTol"))
                txtRevertTol.Enabled = false;
            else
                txtRevertTol.Enabled = revertCoefVisible;

            // The stop title reads "Stop exit" while revert tolerance is visible, since stop then
            // applies to the exit; otherwise it is just "Stop". Both end with the comparer symbol.
            if (RevertTolVisible)
            {
                lblStopTitle.Text = MyResources.Stop + " " + MyResources.Exit.ToLower() + ComparerSymbolInsideParens;
            }
            else
            {
                lblStopTitle.Text = MyResources.Stop + ComparerSymbolInsideParens;
            }
        }

        /// <summary>
        /// When ValidateEmpty reports true, the integer check is skipped. Otherwise the interval
        /// must be an integer of 0 or more.
        /// </summary>
        void txtSpreadCloseInterval_Validating(object sender, CancelEventArgs e)
        {
            if (_errorValidator.ValidateEmpty(txtSpreadCloseInterval))
                return;
            _errorValidator.ValidateInt(txtSpreadCloseInterval, Validator.Compare.IsGreaterOrEqual, 0);
        }

        void txtSpreadStopInterval_Validating(object sender, CancelEventArgs e)
        {
            _errorValidator.ValidateIntWithName(txtSpreadStopInterval, txtSpreadStopInterval.Text, Validator.Compare.IsGreaterOrEqual, 0, lblSpreadStopInterval.Text);
        }

        /// <summary>
        /// Hidden or disabled DAP fields are marked valid, so an error left from an earlier state
        /// cannot block the form.
        /// </summary>
        void txtDapPriceStartGain_Validating(object sender, CancelEventArgs e)
        {
            if (txtDapPriceStartGain.Visible && txtDapPriceStartGain.Enabled)
                _errorValidator.ValidateDoubleWithName(txtDapPriceStartGain, txtDapPriceStartGain.Text, lblDapPriceStartGain.Text);
            else
                _errorValidator.ValidateSuccess(txtDapPriceStartGain);
        }

        void txtDapLastPriceMaxPercentVar_Validating(object sender, CancelEventArgs e)
        {
            // The percentage must be strictly between 0 and 100, so 0 and 100 both fail.
            if (txtDapLastPriceMaxPercentVar.Visible && txtDapLastPriceMaxPercentVar.Enabled)
                _errorValidator.ValidateDoubleWithName(txtDapLastPriceMaxPercentVar, txtDapLastPriceMaxPercentVar.Text, Validator.Compare.IsGreater, 0.0, Validator.Compare.IsLess, 100.0, lblDapLastPriceMaxPercentVar.Text);
            else
                _errorValidator.ValidateSuccess(txtDapLastPriceMaxPercentVar);
        }

        /// <summary>
        /// Shared validator for numeric up-downs that must be 0 or more. It checks the raw typed
        /// text from the inner text box rather than the control's Value; a disabled control always
        /// passes.
        /// </summary>
        void NumericUpDown_PositiveOrZero_Validating(object sender, CancelEventArgs e)
        {
            NumericUpDown nud = (NumericUpDown)sender;
            if (!nud.Enabled)
            {
                _errorValidator.ValidateSuccess(nud);
                return;
            }
            TextBox text = Utils.GetNumericUpDownTextBox(nud);
            _errorValidator.ValidateInt(nud, text.Text, Validator.Compare.IsGreaterOrEqual, 0);
        }

        void txtBuyFinancial_Validating(object sender, CancelEventArgs e)
        {
            // final = (sender != null) because this area is updated in real-time, and there is no need to warns the user
            // every character typed/deleted.
            this.ValidateFinancialLim(sender != null, this.txtBuyFinancial, pnlBuyFinancial, lblBuyFinancial);
        }
        /// <summary>
        /// Same as the buy side: a null sender means a live update, which gives a non-final
        /// validation.
        /// </summary>
        void txtSellFinancial_Validating(object sender, CancelEventArgs e)
        {
            this.ValidateFinancialLim(sender != null, this.txtSellFinancial, pnlSellFinancial, lblSellFinancial);
        }

        /// <summary>
        /// Revert tolerance is compared with the coefficient using the inverse of the strategy's
        /// comparer. Hidden or disabled fields pass, and nothing is validated until a strategy
        /// object exists.
        /// </summary>
        void txtRevertTol_Validating(object sender, CancelEventArgs e)
        {
            if (!RevertTolVisible)
            {
                _errorValidator.ValidateSuccess(txtRevertTol);
                return;
            }
            if (!txtRevertTol.Enabled)
            {
                _errorValidator.ValidateSuccess(txtRevertTol);
                return;
            }
            var spreadStrategy = _strat;
            if (spreadStrategy == null)
                return;
            _errorValidator.ValidateDoubleWithName(txtRevertTol, txtRevertTol.Text, lblRevertTolTitle.Text, Validator.Inv(Validator.Conv(spreadStrategy.Comparer)), txtCoef.Text, lblCoefTitle.Text);
        }

        /// <summary>
        /// Validates the stop trigger against the coefficient. An empty stop passes, and if either
        /// stop field is disabled both fields are marked valid together.
        /// </summary>
        void txtStopCoefTrigger_Validating(object sender, CancelEventArgs e)
        {
            if (!StopFilled)
            {
                _errorValidator.ValidateSuccess(txtStopCoefTrigger);
                return;
            }
            if (!txtStopCoefSend.Enabled || !txtStopCoefTrigger.Enabled)
            {
                _errorValidator.ValidateSuccess(txtStopCoefTrigger);
                _errorValidator.ValidateSuccess(txtStopCoefSend);
                return;
            }

            var spreadStrategy = _strat;
            if (spreadStrategy == null)
                return;
            // The comparison follows the strategy's comparer while revert tolerance is shown and
            // is inverted when it is not, matching the "Stop exit" and "Stop" titles set in
            // UpdateRevertAndStopCoefficient.
            var compareMode = Validator.Conv(spreadStrategy.Comparer);
            if (!RevertTolVisible)
                compareMode = Validator.Inv(compareMode);
            string err = lblStopTitle.Text + "  - " + lblStopCoefTrigger.Text;
            _errorValidator.ValidateDoubleWithName(txtStopCoefTrigger, txtStopCoefTrigger.Text, err, compareMode, txtCoef.Text, lblCoefTitle.Text);
        }
        /// <summary>
        /// Validates the stop send value the same way as the trigger. When a trigger is typed, the
        /// send value is first checked as a plain number before the comparison with the
        /// coefficient.
        /// </summary>
        void txtStopCoefSend_Validating(object sender, CancelEventArgs e)
        {
            if (!StopFilled)
            {
                _errorValidator.ValidateSuccess(txtStopCoefSend);
                return;
            }
            var spreadStrategy = _strat;
            if (spreadStrategy == null)
                return;
            var compareMode = Validator.Conv(spreadStrategy.Comparer);
            if (!RevertTolVisible)
                compareMode = Validator.Inv(compareMode);
            if (!string.IsNullOrEmpty(txtStopCoefTrigger.Text))
            {
                _errorValidator.ValidateDoubleWithName(txtStopCoefSend, txtStopCoefSend.Text, this.lblStopTitle.Text);
            }

            string err = lblStopTitle.Text + "  - " + lblStopCoefSend.Text;
            _errorValidator.ValidateDoubleWithName(txtStopCoefSend, txtStopCoefSend.Text, err, compareMode, txtCoef.Text, lblCoefTitle.Text);
        }

        /// <summary>
        /// Tells whether undSym is an underlying of sym: it matches any of the three underlying
        /// fields of the symbol info, or is in its forced-underlyings list. An unknown symbol gives
        /// false.
        /// </summary>
        bool IsUnderlying(string sym, string undSym)
        {
            var info = DataManager.GetInfo(sym);

            if (info == null)
                return false;
            if (undSym == info.UnderlyingSymbol || undSym == info.UnderlyingSymbolBMF || undSym == info.UnderlyingIndex)
                return true;
            if (info.ForcedUnderlyings != null && info.ForcedUnderlyings.Contains(undSym))
                return true;

            return false;
        }


        //QTY BY MULTIPLIER
        void btnBuyQtyOptions_Click(object sender, EventArgs e)
        {
            // Below protocol 46 the quantity-by-multiplier menu item is disabled.
            if (ClientManager.RobotClient.ProtocolVersion < 46)
            {
                tsiSetQtyByMult.Enabled = false;
            }

            // The menu check mark shows whether this side's multiplier field is currently shown.
            // The side goes in the menu's Tag so the shared click handler knows which leg to
            // change.
            tsiSetQtyByMult.Checked = txtBuyQtyMult.Visible || lblBuyQtyMult.Visible;
            ctxQtyOptions.Tag = OrderSide.Buy;
            ctxQtyOptions.Show(btnBuyQtyOptions, 0, btnBuyQtyOptions.Height);
        }
        void btnSellQtyOptions_Click(object sender, EventArgs e)
        {
            if (ClientManager.RobotClient.ProtocolVersion < 46)
            {
                tsiSetQtyByMult.Enabled = false;
            }

            tsiSetQtyByMult.Checked = txtSellQtyMult.Visible || lblSellQtyMult.Visible;
            ctxQtyOptions.Tag = OrderSide.Sell;
            ctxQtyOptions.Show(btnSellQtyOptions, 0, btnSellQtyOptions.Height);
        }

        /// <summary>
        /// Turns the multiplier field on or off for the side stored in the menu's Tag by the button
        /// that opened it, and moves focus to the field when it is turned on.
        /// </summary>
        void tsiSetQtyByMult_Click(object sender, EventArgs e)
        {
            var side = (OrderSide)ctxQtyOptions.Tag;
            SetQtyByMultVisible(side, tsiSetQtyByMult.Checked, true);
        }

        /// <summary>
        /// Returns the multiplier text box for a side, or null for any other OrderSide value.
        /// </summary>
        TextBox GetQtyByMultTextBox(OrderSide side)
        {
            switch (side)
            {
                case OrderSide.Buy: return txtBuyQtyMult;
                case OrderSide.Sell: return txtSellQtyMult;
                default: return null;
            }
        }
        bool GetQtyByMultVisible(OrderSide side)
        {
            switch (side)
            {
                case OrderSide.Buy: return txtBuyQtyMult.Visible;
                case OrderSide.Sell: return txtSellQtyMult.Visible;
                default: return false;
            }
        }
        /// <summary>
        /// Shows or hides a side's multiplier field. Turning one side on always turns the other
        /// side off (without focus), so only one leg is derived from the other and the two
        /// quantities cannot drive each other in a loop. On enable, the multiplier is filled from
        /// the current quantities.
        /// </summary>
        void SetQtyByMultVisible(OrderSide side, bool enabled, bool focus)
        {
            switch (side)
            {
                case OrderSide.Buy:
                    txtBuyQtyMult.Visible = enabled;
                    lblBuyQtyMult.Visible = enabled;
                    if (enabled)
                    {
                        SetQtyByMultVisible(Utils.Inv(side), false, false);
                        CheckUpdateBuyMultFromQty();
                        if (focus) txtBuyQtyMult.Focus();
                    }
                    else
                    {
                        UpdateQtyEstimates();
                    }
                    break;
                case OrderSide.Sell:
                    lblSellQtyMult.Visible = enabled;
                    txtSellQtyMult.Visible = enabled;
                    if (enabled)
                    {
                        SetQtyByMultVisible(Utils.Inv(side), false, false);
                        CheckUpdateSellMultFromQty();
                        if (focus) txtSellQtyMult.Focus();
                    }
                    else
                    {
                        UpdateQtyEstimates();
                    }
                    break;
            }
            UpdateQtyEstimates();
        }
        void txtBuyQtyMult_TextChanged(object sender, EventArgs e)
        {
            CheckUpdateBuyQtyFromMult();
        }
        void txtSellQtyMult_TextChanged(object sender, EventArgs e)
        {
            CheckUpdateSellQtyFromMult();
        }


        /// <summary>
        /// Buy multiplier = buy quantity / sell quantity; for example sell 200 and buy 500 give
        /// 2.5.
        /// </summary>
        void CheckUpdateBuyMultFromQty()
        {
            CheckUpdateMultFromQty(txtSellQty, txtBuyQty, txtBuyQtyMult);
        }
        void CheckUpdateBuyQtyFromMult()
        {
            CheckUpdateQtyFromMult(OrderSide.Buy, false);
        }
        void CheckUpdateSellMultFromQty()
        {
            CheckUpdateMultFromQty(txtBuyQty, txtSellQty, txtSellQtyMult);
        }
        void CheckUpdateSellQtyFromMult()
        {
            CheckUpdateQtyFromMult(OrderSide.Sell, false);
        }

        /// <summary>
        /// Sets the destination quantity to the source quantity times the multiplier, rounded to
        /// the destination symbol's round lot when its info is known. Example: source 300,
        /// multiplier 1.5 gives 450; with RoundLot 100, Math.Round(4.5) rounds to even (4), so the
        /// result is 400. Text that does not parse leaves the destination unchanged.
        /// </summary>
        void CheckUpdateQtyFromMult(TextBox txtSrc, TextBox txtDst, TextBox txtMult, string dstSymbol, bool updateInvisible)
        {
            // A hidden multiplier is skipped unless updateInvisible is set; a running self-update
            // is always skipped.
            if (!txtMult.Visible && !updateInvisible) return;
            if (_selfUpdate.Locked) return;

            double mult, otherQty;
            if (!double.TryParse(txtMult.Text, out mult)) return;
            if (!double.TryParse(txtSrc.Text, out otherQty)) return;

            double qty = otherQty * mult;
            var info = DataManager.GetInfo(dstSymbol);
            if (info != null)
            {
                qty = Math.Round(qty / info.RoundLot) * info.RoundLot;
            }

            // The lock stops the TextChanged handlers of the destination from recomputing the
            // multiplier or the other leg from this write. All child controls are then validated
            // so the new quantity is checked at once.
            using (_selfUpdate.CreateLock())
            {
                txtDst.Text = qty.ToString();
                this.ValidateChildren();
            }
        }
        /// <summary>
        /// Recomputes the multiplier as txtDst / txtSrc from the two quantity boxes, but only while
        /// the multiplier field is shown. The write is locked so its own TextChanged does not
        /// recompute the quantity.
        /// </summary>
        void CheckUpdateMultFromQty(TextBox txtSrc, TextBox txtDst, TextBox txtMult)
        {
            if (!txtMult.Visible) return;
            if (_selfUpdate.Locked) return;

            double myQty, otherQty;
            if (!double.TryParse(txtSrc.Text, out myQty)) return;
            if (!double.TryParse(txtDst.Text, out otherQty)) return;

            double mult = otherQty / myQty;

            using (_selfUpdate.CreateLock())
            {
                txtMult.Text = mult.ToString();
            }
        }

        /// <summary>
        /// Picks the source, destination, multiplier box and destination symbol for the side whose
        /// quantity is derived: the buy quantity comes from the sell quantity and the other way
        /// round.
        /// </summary>
        void CheckUpdateQtyFromMult(OrderSide dstSide, bool updateInvisible)
        {
            switch (dstSide)
            {
                case OrderSide.Buy:
                    CheckUpdateQtyFromMult(txtSellQty, txtBuyQty, txtBuyQtyMult, cmbBuySymbol.Text, updateInvisible);
                    break;
                case OrderSide.Sell:
                    CheckUpdateQtyFromMult(txtBuyQty, txtSellQty, txtSellQtyMult, cmbSellSymbol.Text, updateInvisible);
                    break;
            }
        }

        /// <summary>
        /// A typed buy quantity queues the calculation and spread-label refreshes, updates the buy
        /// multiplier if it is shown, and re-derives the sell quantity if the sell multiplier is
        /// shown. At most one of these two updates applies, since only one multiplier is visible at
        /// a time.
        /// </summary>
        void txtBuyQty_TextChanged(object sender, EventArgs e)
        {
            _updateCalcsSignal.Signal();
            _updateCurSpreadLabel.Signal();
            CheckUpdateBuyMultFromQty();
            CheckUpdateSellQtyFromMult();
            CheckMultiplierTypedInQty(txtBuyQty, OrderSide.Buy);
        }
        void txtSellQty_TextChanged(object sender, EventArgs e)
        {
            _updateCalcsSignal.Signal();
            _updateCurSpreadLabel.Signal();
            CheckUpdateSellMultFromQty();
            CheckUpdateBuyQtyFromMult();
            CheckMultiplierTypedInQty(txtSellQty, OrderSide.Sell);
        }

        /// <summary>
        /// Typing "x" followed by a digit or the culture's decimal separator (for example "x2.5")
        /// in a quantity box switches that side to multiplier mode and moves the rest of the text,
        /// here "2.5", into the multiplier field.
        /// </summary>
        void CheckMultiplierTypedInQty(TextBox textBox, OrderSide side)
        {
            string text = textBox.Text.Trim();
            var numFormat = (System.Globalization.CultureInfo)im.Get<System.IFormatProvider>();
            if (text.Length >= 2 && char.ToLower(text[0]) == 'x' && (char.IsDigit(text[1]) || text[1] + "" == numFormat.NumberFormat.NumberDecimalSeparator))
            {
                // The caret position is read before the switch so it can be moved left by one for
                // the removed "x".
                var selStart = textBox.SelectionStart;
                var selLength = textBox.SelectionLength;

                SetQtyByMultVisible(side, true, true);
                TextBox txtMult = GetQtyByMultTextBox(side);
                txtMult.Text = text.Substring(1);
                // Setting the selection can throw if it falls outside the new text; any exception
                // is ignored and the caret is left where it is.
                try
                {
                    txtMult.SelectionStart = Math.Max(0, selStart - 1);
                    txtMult.SelectionLength = selLength;
                }
                catch (Exception)
                {

                }
                CheckUpdateQtyFromMult(side, false);
            }
        }

        void lblBuyEstimatedQty0_Click(object sender, EventArgs e)
        {
            lblEstimatedQty_Click(sender, OrderSide.Buy, txtBuyQtyMult, false);
        }
        void lblSellEstimatedQty0_Click(object sender, EventArgs e)
        {
            lblEstimatedQty_Click(sender, OrderSide.Sell, txtSellQtyMult, false);
        }
        void lblBuyEstimatedQty1_Click(object sender, EventArgs e)
        {
            lblEstimatedQty_Click(sender, OrderSide.Buy, txtBuyQtyMult, false);
        }
        void lblSellEstimatedQty1_Click(object sender, EventArgs e)
        {
            lblEstimatedQty_Click(sender, OrderSide.Sell, txtSellQtyMult, false);
        }
        /// <summary>
        /// An estimated-quantity label acts as a link only when its Tag holds a double multiplier
        /// and its font is underlined, which the mouse-enter handlers set. Clicking applies that
        /// multiplier, shows the field, derives the quantity and clears the label. In a master
        /// multi-edit it only sets the auto-quantity text and stops.
        /// </summary>
        void lblEstimatedQty_Click(object sender, OrderSide side, TextBox txtMult, bool updateInvisible)
        {
            if (ParentFrmOrder != null && ParentFrmOrder.MultiEdit != null && ParentFrmOrder.MultiEdit.IsMasterMultiEdit)
            {
                _txtAutoQtyCalculation.Text = "ASSIGN DURATION";
                return;
            }

            var lbl = (Label)sender;
            if (!(lbl.Tag is double) || !lbl.Font.Underline)
                return;

            var multiplier = (double)lbl.Tag;
            txtMult.Text = multiplier.ToString();
            SetQtyByMultVisible(side, true, false);
            CheckUpdateQtyFromMult(side, updateInvisible);
            lbl.Text = "";
        }

        /// <summary>
        /// The hand cursor and underline appear only when the first buy estimate label has a Tag;
        /// these are the conditions the click handler checks.
        /// </summary>
        void lblBuyEstimatedQty_MouseEnter(object sender, EventArgs e)
        {
            if (lblBuyEstimatedQty0.Tag != null)
            {
                lblBuyEstimatedQty0.Cursor = Cursors.Hand;
                Utils.SetFontUnderline(lblBuyEstimatedQty0, true);
            }
        }
        /// <summary>
        /// Removing the underline on leave means a later click without hovering is ignored by
        /// lblEstimatedQty_Click.
        /// </summary>
        void lblBuyEstimatedQty_MouseLeave(object sender, EventArgs e)
        {
            lblBuyEstimatedQty0.Cursor = Cursors.Default;
            Utils.SetFontUnderline(lblBuyEstimatedQty0, false);
        }

        /// <summary>
        /// Sell-side twin of the buy hover handler, for the first sell estimate label.
        /// </summary>
        void lblSellEstimatedQty_MouseEnter(object sender, EventArgs e)
        {
            if (lblSellEstimatedQty0.Tag != null)
            {
                lblSellEstimatedQty0.Cursor = Cursors.Hand;
                Utils.SetFontUnderline(lblSellEstimatedQty0, true);
            }
        }
        void lblSellEstimatedQty_MouseLeave(object sender, EventArgs e)
        {
            lblSellEstimatedQty0.Cursor = Cursors.Default;
            Utils.SetFontUnderline(lblSellEstimatedQty0, false);
        }
    }
}
