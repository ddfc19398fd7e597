/*
 * Validates and adjusts the VWAP order form's input controls, and keeps its warnings and
 * multi-edit columns in step with those inputs. Control events (Validating, TextChanged,
 * CheckedChanged, Click) call checks that report through `_errorValidator` or
 * `_utils.ErrorValidator`, or that add or remove keyed warnings on `ParentFrmOrder.UcWarning`.
 * Several fields depend on each other: order quantity against financial limit, min against max
 * volume participation, and last-price percent against increment, so a check on one control also
 * reads the other. Inserting a multi-edit row re-runs the checks that span fields. Four optional
 * price-variation fields are shown or hidden through a shared context menu, which always keeps at
 * least one of them visible.
 */
using ProtocolFeature = EFMsgs.Version.Features;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using System.Drawing;
using System.Linq;
using IxnoZa.Structures;
using Telerik.WinControls.UI;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using LorraLin.Fix;

namespace LorraLin.Interface.Core
{
    internal partial class FrmVWap : FrmStrategyBase, IOrderForm
    {
        private void OnVMultiEditValueUpdated(object sender, MultiEditColumn col)
        {
            var field = col.Name;
        }

        /// <summary>
        /// Switches the sniper-price columns of the multi-edit grid for the current strategy.
        /// BestOfferSniper uses only the best-offer price column. Every other strategy disables
        /// that column and enables the start-sniper price and quantity columns according to
        /// HasStartSniperPx and HasStartSniperQty.
        /// </summary>
        private void UpdateSniperPxMultiedit()
        {
            // Without a parent form or a multi-edit grid there are no columns to switch.
            if (ParentFrmOrder == null || ParentFrmOrder.MultiEdit == null)
                return;

            var startSniperPxEnabled = HasStartSniperPx;
            var startSniperQtyEnabled = HasStartSniperQty;

            var strategy = ParentFrmOrder.Strategy;
            if (strategy == UiStrategy.BestOfferSniper)
            {
                ParentFrmOrder.MultiEdit.SetColumnEnabled(SNIPER_WITH_BESTOFFER_PX, true);
                ParentFrmOrder.MultiEdit.SetColumnEnabled(START_SNIPER_PX, false);
                ParentFrmOrder.MultiEdit.SetColumnEnabled(START_SNIPER_QTY, false);
                return;
            }

            ParentFrmOrder.MultiEdit.SetColumnEnabled(SNIPER_WITH_BESTOFFER_PX, false);
            ParentFrmOrder.MultiEdit.SetColumnEnabled(START_SNIPER_PX, startSniperPxEnabled);
            ParentFrmOrder.MultiEdit.SetColumnEnabled(START_SNIPER_QTY, startSniperQtyEnabled);
        }

        /// <summary>
        /// Names of the five columns the multi-edit grid uses by default for this form.
        /// </summary>
        public List<string> GetMultiEditColumnDefault()
        {
            return new List<string>() { "Side", "Symbol", "OrderQty", "BuySymbol", "SellSymbol"};
        }

        /// <summary>
        /// After the base class handles a new multi-edit row, the checks that span several fields
        /// are run again. They only run when the grid is a VoMultiEditItem; otherwise the error is
        /// logged and they are skipped.
        /// </summary>
        public override void NotifyMultiEditRowInserted()
        {
            base.NotifyMultiEditRowInserted();

            var frmBuyOrder = ParentFrmOrder.MultiEdit as VoMultiEditItem;
            if (frmBuyOrder == null)
            {
                Log.Error("Unexpected error inserting new MultiEdit row. ParentFrmOrder.MultiEdit is not a VoMultiEditItem.");
                return;
            }

            ValidateLastPriceControls();
            ValidateStartSniperFields();
            ValidateMinMaxVolParicTooNear();
            ValidateMinVolParicAndProclaim();
            ValidateBestOfferSniperPriceLimit();
        }

        /// <summary>
        /// Carries only PriceLimitType over from the form being replaced. Any other kind of form is
        /// logged and ignored.
        /// </summary>
        public override void CopyMultiEditExtraParamsFrom(IOrderForm frm)
        {
            var frmVWap = frm as FrmVWap;
            if (frmVWap == null)
            {
                Log.Error("Unexpected error copying old MultiEdit form. Form is not a FrmVWap.");
                return;
            }

            PriceLimitType = frmVWap.PriceLimitType;
        }

        /// <summary>
        /// During multi-edit validation the increment field is shown only when it holds non-blank
        /// text.
        /// </summary>
        private void OnLastPriceMaxIncVar_MultiEditValidaion(object sender, MultiEditValidationArgs e)
        {
            LastPriceMaxIncVarVisible = !StringUtils.IsNullOrWhiteSpace(txtLastPriceMaxIncVar.Text);
        }

        /// <summary>
        /// The percent counterpart of the handler above: the field is shown only when its text is
        /// not blank.
        /// </summary>
        private void OnLastPriceMaxPercentVar_MultiEditValidaion(object sender, MultiEditValidationArgs e)
        {
            LastPriceMaxPercentVarVisible = !StringUtils.IsNullOrWhiteSpace(txtLastPriceMaxPercentVar.Text);
        }

        /// <summary>
        /// One-time setup when the form loads: reset-volume text, the click toggle between
        /// chkMiniSymbol and lblOperate, protocol-dependent time-in-force choices, and the quantity
        /// label's colour.
        /// </summary>
        private void FrmVWap_Load(object sender, EventArgs e)
        {
            UpdateResetVolumeText();

            CheckToggleOnClick.Assign(chkMiniSymbol, lblOperate);

            var version = ProtocolVersion;
            // Below protocol version 94 the NEXT_CROSS choice is removed. It is kept only when it
            // is already selected, so an existing selection is not lost.
            if (version < 94)
            {
                if (!cmbOnlyGoodFor.IsSelectedItem(TimeInForce.NEXT_CROSS))
                    cmbOnlyGoodFor.RemoveItem(TimeInForce.NEXT_CROSS);
            }

            // Passes the label's red channel scaled into 0..1 (R=255 gives 1.0, R=0 gives 0.0),
            // together with black and the form's back colour, to ColorUtils.Interp.
            lblOrderQty.BackColor = ColorUtils.Interp(lblOrderQty.BackColor.R / 255.0, Color.Black, BackColor);
        }

        /// <summary>
        /// Runs once the form is first shown. It re-applies Strategy through the IOrderForm
        /// implementation, schedules the client-account refresh, and runs the start-sniper quantity
        /// handler with null arguments so that its dependent controls match the current text.
        /// </summary>
        private void FrmVWap_Shown(object sender, EventArgs e)
        {
            ((IOrderForm)this).Strategy = Strategy;
            _utils.ScheduleUpdateClientAccounts();
            txtStartSniperQty_TextChanged(null, null);

            // Both date assignments are made inside the _selfUpdate lock, so they happen as self
            // updates of the form.
            using (_selfUpdate.CreateLock())
            {
                var now = dtpEndTime.Value;
                dtpEndTime.Value = DateTime.Today; //Needed to make the date textbox updateTexting it's text with the control without focus
                dtpEndTime.Value = now;
            }
        }

        /// <summary>
        /// Fits the client height to the grid layout: the target height is the area's bottom plus a
        /// 4-pixel margin. It resizes only when the target is taller than the client area or more
        /// than 6 pixels shorter. Example: height 200 and area.Bottom 190 give 194, which is kept;
        /// area.Bottom 189 gives 193 and the form is resized.
        /// </summary>
        private void OnGridLayoutAreaUpdated(object sender, Rectangle area)
        {
            var size = new Size(ClientSize.Width, area.Bottom + 4);
            if (size.Width > ClientSize.Width || size.Width < ClientSize.Width - 6 || size.Height > ClientSize.Height || size.Height < ClientSize.Height - 6)
                ClientSize = size;
        }

        /// <summary>
        /// A hedge symbol, once trimmed of spaces, turns on the label, text box and panel for the
        /// hedge ratio. The symbol change is then passed on and the hedge estimates are recomputed.
        /// </summary>
        private void cmbHedgeSymbol_TextChanged(object sender, EventArgs e)
        {
            var text = cmbHedgeSymbol.Text.Trim();
            bool useHedge = text.Length > 0;

            lblHedgeRatio.Visible = useHedge;
            txtHedgeRatio.Visible = useHedge;
            flpHedgeRatio.Visible = useHedge;

            OnSymbolChanged();
            UpdateEstimatedHedgeQtyAndVolume();
        }

        /// <summary>
        /// A disabled or empty hedge symbol is not checked further. Otherwise the symbol is valid
        /// only when DataManager returns info for the trimmed text.
        /// </summary>
        private void cmbHedgeSymbol_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!cmbHedgeSymbol.Enabled)
                return;
            if (_errorValidator.ValidateEmpty(cmbHedgeSymbol, cmbHedgeSymbol.Text))
                return;

            var stock = DataManager.GetInfo(cmbHedgeSymbol.Text.Trim());
            if (stock != null)
            {
                _errorValidator.ValidateSuccess(cmbHedgeSymbol);
                return;
            }

            _errorValidator.ValidateError(cmbHedgeSymbol, Resources.InvalidValueX0OnX1, cmbHedgeSymbol.Text, lblHedgeSymbol.Text);
        }

        /// <summary>
        /// The hedge ratio must be a number strictly greater than zero.
        /// </summary>
        private void txtHedgeRatio_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _errorValidator.ValidateDoubleWithName(txtHedgeRatio, txtHedgeRatio.Text, Validator.Compare.IsGreater, 0, lblHedgeRatio.Text);
        }

        private void txtHedgeRatio_TextChanged(object sender, EventArgs e)
        {
            UpdateEstimatedHedgeQtyAndVolume();
        }

        /// <summary>
        /// Unchecking max-show clears its text whenever it holds anything, whether a non-zero
        /// number or any non-blank text. The max-show and aggressive-proclaim warning is then
        /// checked again.
        /// </summary>
        private void chkMaxShow_CheckedChanged(object sender, EventArgs e)
        {
            var oldNumber = _utils.ParseDouble(txtMaxShow.Text);
            if (!chkMaxShow.Checked)
                if (oldNumber != 0 || !StringUtils.IsNullOrWhiteSpace(txtMaxShow.Text))
                    txtMaxShow.Text = "";

            CheckMaxShowWithAggressiveProclaim();
        }

        private void cmbHedgeSymbol_DropDownClosed(object sender, EventArgs e)
        {
            ParentFrmOrder.ScheduleUpdateSize();
        }

        /// <summary>
        /// Quantity and financial limit are mutually exclusive. When raised by the control, each of
        /// these two handlers also calls the other with a null sender, and a null sender stops a
        /// call coming back, so the pair runs once. An empty quantity passes when a financial limit
        /// is set. Both filled is an error that cancels. Otherwise the quantity must be an integer
        /// above 0 and pass the fat-finger check.
        /// </summary>
        private void txtOrderQty_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sender != null)
                txtFinancialLim_Validating(null, null);
            if (!txtOrderQty.Enabled)
                return;

            // Quantity left empty because the amount is given as a financial limit instead;
            // success is recorded only when nothing has cancelled yet.
            if (txtOrderQty.Text.Trim().Length == 0 && txtFinancialLim.Text.Trim().Length != 0)
            {
                if (!e.Cancel)
                    _errorValidator.ValidateSuccess(txtOrderQty);
                return;
            }
            if (txtOrderQty.Text.Trim().Length != 0 && txtFinancialLim.Text.Trim().Length != 0)
            {
                _errorValidator.ValidateError(txtOrderQty, string.Format(Resources.DoNotFillQtyAndCashQty, lblOrderQty.Text));
                e.Cancel = true;
                return;
            }


            e.Cancel = !_errorValidator.ValidateInt(txtOrderQty, Validator.Compare.IsGreater, 0);
            if (!e.Cancel)
                e.Cancel |= !_utils.ValidateQtyFatFinger(txtOrderQty, e);
        }

        /// <summary>
        /// Checks the financial (cash) limit. It passes when the control is disabled, or when it is
        /// empty and a quantity is given. From protocol version 68 the user needs the
        /// "Robot.Order.CashQty" permission. Otherwise the value must be above 0 and pass the cash
        /// fat-finger check.
        /// </summary>
        private void txtFinancialLim_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sender != null)
                txtOrderQty_Validating(null, e);
            if (!txtFinancialLim.Enabled)
            {
                _errorValidator.ValidateSuccess(txtFinancialLim);
                return;
            }
            double minEndFin = 0;

            if (txtFinancialLim.Text.Trim().Length == 0 && txtOrderQty.Text.Trim().Length != 0)
            {
                _errorValidator.ValidateSuccess(txtFinancialLim);
                return;
            }

            var perms = Registry.Get<PermissionSet>();
            if (ProtocolVersion >= 68 && !perms.Has("Robot.Order.CashQty"))
            {
                _errorValidator.ValidateError(txtFinancialLim, Resources.FieldNotAllowedNoPermission, "Robot.Order.CashQty");
                return;
            }

            _errorValidator.ValidateDoubleWithName(txtFinancialLim, txtFinancialLim.Text, Validator.Compare.IsGreater, minEndFin, lblFinancialLim.Text);
            _utils.ValidateCashQtyFatFinger(txtFinancialLim, e);
        }

        /// <summary>
        /// Maximum volume participation is a percentage from 0 to 100 inclusive. An empty value is
        /// accepted, except for VolumePartic, ParticipateOption and MarketOnReservedParticipate,
        /// where it goes on to the range check.
        /// </summary>
        private void txtMaxVolumePartic_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!txtMaxVolumePartic.Enabled)
            {
                _errorValidator.ValidateSuccess(txtMaxVolumePartic);
                return;
            }
            if (_errorValidator.ValidateEmpty(txtMaxVolumePartic) && ParentFrmOrder.Strategy != UiStrategy.VolumePartic && ParentFrmOrder.Strategy != UiStrategy.ParticipateOption && ParentFrmOrder.Strategy != UiStrategy.MarketOnReservedParticipate)
                return;

            _errorValidator.ValidateDoubleWithName(txtMaxVolumePartic, txtMaxVolumePartic.Text, Validator.Compare.IsGreaterOrEqual, 0, Validator.Compare.IsLessOrEqual, 100, lblMaxVolumePartic.Text);
        }

        /// <summary>
        /// The jump limit is optional; when filled it must lie between 0 and 100 inclusive.
        /// </summary>
        private void txtJumpLimQtyTrades_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!txtJumpLimQtyTrades.Enabled)
            {
                _errorValidator.ValidateSuccess(txtJumpLimQtyTrades);
                return;
            }
            if (!_errorValidator.ValidateEmpty(txtJumpLimQtyTrades))
                _errorValidator.ValidateDoubleWithName(txtJumpLimQtyTrades, txtJumpLimQtyTrades.Text, Validator.Compare.IsGreaterOrEqual, 0, Validator.Compare.IsLessOrEqual, 100, lblJumpLimQtyTrades.Text);
        }

        private void nudMaxShow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CheckMaxShowWithAggressiveProclaim();
        }

        private void chkAggressiveProclaim_CheckedChanged(object sender, EventArgs e)
        {
            CheckMaxShowWithAggressiveProclaim();
        }

        /// <summary>
        /// Adds a warning that cannot be ignored when aggressive proclaim is checked together with
        /// a non-zero, non-blank max show. Otherwise that warning is removed, so the handlers for
        /// either control can call this after every change.
        /// </summary>
        private void CheckMaxShowWithAggressiveProclaim()
        {
            var maxShow = _utils.ParseDouble(txtMaxShow.Text);
            if (chkAggressiveProclaim.Checked && maxShow != 0 && !StringUtils.IsNullOrWhiteSpace(txtMaxShow.Text))
            {
                ParentFrmOrder.UcWarning.AddWarning(MAX_SHOW_WITH_AGGRESSIVE_PROCLAIM, UcWarning.WarningOptions.NoIgnore,
                                          string.Format(Resources.MaxShowWithAggressiveProclaimWarning, lblMaxShow.Text, chkAggressiveProclaim.Text));
            }
            else
            {
                ParentFrmOrder.UcWarning.RemoveWarning(MAX_SHOW_WITH_AGGRESSIVE_PROCLAIM);
            }
        }

        /// <summary>
        /// Minimum volume participation follows the same empty and 0..100 rules as the maximum, and
        /// must also not exceed the maximum when that parses. For an existing order, outside
        /// multi-edit, it also warns when the minimum is raised without resetting volume.
        /// </summary>
        private void txtMinVolumePartic_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!txtMinVolumePartic.Enabled)
            {
                _errorValidator.ValidateSuccess(txtMinVolumePartic);
                return;
            }
            if (_errorValidator.ValidateEmpty(txtMinVolumePartic) && ParentFrmOrder.Strategy != UiStrategy.VolumePartic && ParentFrmOrder.Strategy != UiStrategy.ParticipateOption && ParentFrmOrder.Strategy != UiStrategy.MarketOnReservedParticipate)
                return;
            _errorValidator.ValidateDoubleWithName(txtMinVolumePartic, txtMinVolumePartic.Text, Validator.Compare.IsGreaterOrEqual, 0, Validator.Compare.IsLessOrEqual, 100, lblMinVolumePartic.Text);

            if (double.TryParse(txtMaxVolumePartic.Text, out var maxValue))
                _errorValidator.ValidateDouble(txtMinVolumePartic, txtMinVolumePartic.Text, Validator.Compare.IsLessOrEqual, maxValue);

            // The warning is cleared first, so it stays only while the raise condition still
            // holds.
            ParentFrmOrder.UcWarning.RemoveWarning(MIN_VOLUME_PART);
            if (_loadedVirtualOrder == null)
                return;

            try
            {
                if (double.TryParse(txtMinVolumePartic.Text, out var minValue))
                {
                    if (IsMultiEdit)
                        return;

                    // Single() throws unless exactly one base item exists for the loaded order;
                    // such failures end in the catch below and are only logged.
                    VirtualOrderItem item = DataManager.GetBaseVirtualOrderItemsFor(_loadedVirtualOrder.VirtualOrderID).Single();
                    var participationValue = item.MarketParticipationValue;
                    // The item's own participation value is preferred; the order's
                    // MinVolumeParticipation is the fallback.
                    if (!participationValue.HasValue && item.VirtualOrder != null)
                        participationValue = item.VirtualOrder.MinVolumeParticipation;

                    // Example: a stored 10 and a new 15 with reset volume unchecked adds the
                    // warning with "(10%) ". A stored 0 leaves the old-value text empty.
                    if (!chkResetVolume.Checked && participationValue.HasValue && minValue > participationValue.Value)
                    {
                        string oldValue = "";
                        if (participationValue != 0)
                            oldValue = "(" + participationValue + "%) ";
                        ParentFrmOrder.UcWarning.AddWarning(MIN_VOLUME_PART, string.Format(Resources.MinVolumePartIncreasedWarning, oldValue, Resources.ResetVolumeTitle));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Level.Error, "Error checking Min % Partic", ex);
            }
        }

        private void txtAskBidMaxPercentVar_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// A rate is required, strictly above zero, only for ParticipateOption; any other strategy
        /// clears the control's error.
        /// </summary>
        private void txtRate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            switch (ParentFrmOrder.Strategy)
            {
                case UiStrategy.ParticipateOption:
                    _errorValidator.ValidateDouble(txtRate, txtRate.Text, Validator.Compare.IsGreater, 0);
                    break;
                default:
                    _errorValidator.ValidateSuccess(txtRate);
                    break;
            }
        }

        /// <summary>
        /// Index 0 needs no reference price. Index 1 needs a close price that is not negative, and
        /// index 2 an open price that is not negative, for every symbol in _symbols. Symbols with
        /// no price info or a negative price are collected, separated by commas, and any such
        /// symbol produces the error.
        /// </summary>
        private void cmbPriceLimitType_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (cmbPriceLimitType.SelectedIndex == 0)
            {
                _errorValidator.ValidateSuccess(cmbPriceLimitType);
                return;
            }
            
            var error = new StringBuilder();
            foreach (var symbol in _symbols)
            {
                var info = DataManager.GetPriceInfo(symbol);
                if (info == null ||
                    (cmbPriceLimitType.SelectedIndex == 1 && info.ClosePrice < 0) ||
                    (cmbPriceLimitType.SelectedIndex == 2 && info.OpenPrice < 0))
                {
                    if (error.Length != 0)
                        error.Append(", ");
                    error.Append(symbol);
                }
            }
            if (error.Length != 0)
            {
                if (cmbPriceLimitType.SelectedIndex == 1)
                    _errorValidator.ValidateError(cmbPriceLimitType, "Cotação de fechamento indisponível para " + cmbSymbol.Text);
                else if (cmbPriceLimitType.SelectedIndex == 2)
                    _errorValidator.ValidateError(cmbPriceLimitType, "Cotação de abertura indisponível para " + cmbSymbol.Text);
            }
            else
                _errorValidator.ValidateSuccess(cmbPriceLimitType);
        }

        private void txtChangeInterval_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateChangeInterval();
        }

        /// <summary>
        /// For Iceberg with a visible, filled second price limit, the change interval must be an
        /// integer of at least 1. Otherwise it is optional, and when filled it must be a number of
        /// at least 0.
        /// </summary>
        private void ValidateChangeInterval()
        {
            if (ParentFrmOrder.Strategy == UiStrategy.Iceberg && !StringUtils.IsNullOrWhiteSpace(txtPriceLimit2Iceberg.Text) && Utils.IsVisible(txtPriceLimit2Iceberg))
            {
                _errorValidator.ValidateIntWithName(txtChangeInterval, txtChangeInterval.Text, Validator.Compare.IsGreaterOrEqual, 1, lblChangeInterval.Text);
                return;
            }

            if (!_errorValidator.ValidateEmpty(txtChangeInterval))
                _errorValidator.ValidateDoubleWithName(txtChangeInterval, txtChangeInterval.Text, Validator.Compare.IsGreaterOrEqual, 0, lblChangeInterval.Text);
        }

        /// <summary>
        /// The VWAP interval must be above zero while the control is enabled; a disabled control is
        /// marked valid.
        /// </summary>
        private void nudVwapInterval_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!nudVwapInterval.Enabled)
            {
                _errorValidator.ValidateSuccess(nudVwapInterval);
                return;
            }

            _errorValidator.ValidateDecimal(nudVwapInterval, Validator.Compare.IsGreater, 0);
        }

        /// <summary>
        /// Optional; a filled value must lie strictly between -100 and 100.
        /// </summary>
        private void txtFirstTradeAsLimPrice_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_errorValidator.ValidateEmpty(txtFirstTradeAsLimPrice))
                return;

            _errorValidator.ValidateDouble(txtFirstTradeAsLimPrice, txtFirstTradeAsLimPrice.Text, Validator.Compare.IsGreater, -100, Validator.Compare.IsLess, 100);
        }

        /// <summary>
        /// Warns, ignorably per group, when both participation limits are set and less than about 1
        /// apart. Example: max 20 and min 19.5 differ by 0.5 and warn; 20 and 19 differ by 1 and do
        /// not. Text that does not parse counts as 0 and never warns.
        /// </summary>
        private void ValidateMinMaxVolParicTooNear()
        {
            ParentFrmOrder.UcWarning.RemoveWarning(MIN_MAX_VOLUME_PART_DIF);
            float maxVolume = _utils.ParseFloatOrDefault(txtMaxVolumePartic.Text, 0);
            float minVolume = _utils.ParseFloatOrDefault(txtMinVolumePartic.Text, 0);

            if (maxVolume != 0 && minVolume != 0 && Math.Abs(maxVolume - minVolume) < 0.999999f)
                ParentFrmOrder.UcWarning.AddWarning(MIN_MAX_VOLUME_PART_DIF, UcWarning.WarningOptions.AllowIgnoreOnGroup, Resources.MinMaxVolumePartTooCloseWarning);
        }

        /// <summary>
        /// For the five participation-type strategies, a minimum participation or a checked
        /// proclaim can end the order before its end time. The warning names whichever of the two
        /// is set, joined with the "or" resource when both are. Any other strategy, or neither
        /// field set, removes the warning.
        /// </summary>
        private void ValidateMinVolParicAndProclaim()
        {
            var pFrmOrder = ParentFrmOrder;
            if (pFrmOrder == null)
                return;

            switch (pFrmOrder.Strategy)
            {
                case UiStrategy.VolumePartic:
                case UiStrategy.ClosePriceParticipation:
                case UiStrategy.Vwap:
                case UiStrategy.POV:
                case UiStrategy.ParticipateOption:
                    {
                        var minVol = _utils.ParseFloatOrDefault(txtMinVolumePartic.Text, 0);
                        var warning = new StringBuilder();

                        if (minVol != 0 && chkProclaim.Checked)
                            warning.Append("'" + Resources.MinQtyPartic + "' " + Resources.Or + " '" + chkProclaim.Text + "'");
                        else if (minVol != 0)
                            warning.Append("'" + Resources.MinQtyPartic + "'");
                        else if (chkProclaim.Checked)
                            warning.Append("'" + chkProclaim.Text + "'");

                        if (warning.Length != 0)
                        {
                            pFrmOrder.UcWarning.AddWarning(MIN_VOL_PARTIC_OR_PROCLAIM, UcWarning.WarningOptions.AllowIgnoreOnGroup,
                                Resources.OrderOfStrategyXWithFieldYMayFinishExecutingBeforeConfiguredEndTime, Utils.GetStrategyName(pFrmOrder.Strategy), warning);
                            return;
                        }
                    }
                    break;
            }
            pFrmOrder.UcWarning.RemoveWarning(MIN_VOL_PARTIC_OR_PROCLAIM);
        }

        /// <summary>
        /// Each of these four visibility properties reads its text box and sets the text box and
        /// its two panels together, so they always match.
        /// </summary>
        public bool LastPriceMaxPercentVarVisible
        {
            get { return txtLastPriceMaxPercentVar.Visible; }
            set
            {
                txtLastPriceMaxPercentVar.Visible = value;
                flpLastPriceMaxPercentVar.Visible = value;
                flpLastPrMaxPercVar.Visible = value;
            }
        }

        public bool LastPriceMaxIncVarVisible
        {
            get { return txtLastPriceMaxIncVar.Visible; }
            set
            {
                txtLastPriceMaxIncVar.Visible = value;
                flpLastPriceMaxIncVar.Visible = value;
                flpLastPrMaxIncVar.Visible = value;
            }
        }

        public bool AskBidMaxPercentVarVisible
        {
            get { return txtAskBidMaxPercentVar.Visible; }
            set
            {
                txtAskBidMaxPercentVar.Visible = value;
                flpAskBidMaxPercentVar.Visible = value;
                flpAskBidMaxPercVar.Visible = value;
            }
        }

        public bool FirstTradeAsLimPrice
        {
            get { return txtFirstTradeAsLimPrice.Visible; }
            set
            {
                txtFirstTradeAsLimPrice.Visible = value;
                flpFirstTradeAsLimPrice.Visible = value;
                flpFirsTrAsLimPrice.Visible = value;
            }
        }

        /// <summary>
        /// Counts how many of the four price-variation fields are visible, from 0 to 4; the menu
        /// handlers use it to keep at least one shown.
        /// </summary>
        public int NumVisibleTradeFields
        {
            get
            {
                var visibleCount = 0;
                if (LastPriceMaxPercentVarVisible)
                    visibleCount++;
                if (LastPriceMaxIncVarVisible)
                    visibleCount++;
                if (AskBidMaxPercentVarVisible)
                    visibleCount++;
                if (FirstTradeAsLimPrice)
                    visibleCount++;
                return visibleCount;
            }
        }

        /// <summary>
        /// Syncs each menu item's check mark with its field's visibility, then opens the menu just
        /// below the clicked control.
        /// </summary>
        private void ShowPriceVarContextMenu(Control control)
        {
            tsiLastPriceMaxIncVar.Checked = txtLastPriceMaxIncVar.Visible;
            tsiLastPriceMaxPercentVar.Checked = txtLastPriceMaxPercentVar.Visible;
            tsiAskBidMaxPercentVar.Checked = txtAskBidMaxPercentVar.Visible;
            tsiFirstTradeAsLimPrice.Checked = txtFirstTradeAsLimPrice.Visible;
            ctxPriceVar.Show(control, 0, control.Height);
        }

        private void btnPriceLimit_Click(object sender, EventArgs e)
        {
            ShowPriceVarContextMenu(btnPriceLimit);
        }

        private void btnLastPriceMaxPercentVar_Click(object sender, EventArgs e)
        {
            ShowPriceVarContextMenu(btnLastPriceMaxPercentVar);
        }
        private void btnLastPriceMaxIncVar_Click(object sender, EventArgs e)
        {
            ShowPriceVarContextMenu(btnLastPriceMaxIncVar);
        }

        private void btnAskBidMaxPercentVar_Click(object sender, EventArgs e)
        {
            ShowPriceVarContextMenu(btnAskBidMaxPercentVar);
        }

        private void btnFirstTradeAsLimPrice_Click(object sender, EventArgs e)
        {
            ShowPriceVarContextMenu(btnFirstTradeAsLimPrice);
        }

        /// <summary>
        /// Each of these four menu handlers refuses to hide the last visible field. When the item
        /// ends up unchecked and at most one field is visible, the check mark is restored and
        /// visibility stays unchanged.
        /// </summary>
        private void tsiLastPriceMaxPercentVar_Click(object sender, EventArgs e)
        {
            if (!tsiLastPriceMaxPercentVar.Checked && NumVisibleTradeFields <= 1)
            {
                tsiLastPriceMaxPercentVar.Checked = true;
                return;
            }
            LastPriceMaxPercentVarVisible = tsiLastPriceMaxPercentVar.Checked;
        }

        private void tsiLastPriceMaxIncVar_Click(object sender, EventArgs e)
        {
            if (!tsiLastPriceMaxIncVar.Checked && NumVisibleTradeFields <= 1)
            {
                tsiLastPriceMaxIncVar.Checked = true;
                return;
            }
            LastPriceMaxIncVarVisible = tsiLastPriceMaxIncVar.Checked;
        }

        private void tsiAskBidMaxPercentVar_Click(object sender, EventArgs e)
        {
            if (!tsiAskBidMaxPercentVar.Checked && NumVisibleTradeFields <= 1)
            {
                tsiAskBidMaxPercentVar.Checked = true;
                return;
            }
            AskBidMaxPercentVarVisible = tsiAskBidMaxPercentVar.Checked;
        }
        private void tsiFirstTradeAsLimPrice_Click(object sender, EventArgs e)
        {
            if (!tsiFirstTradeAsLimPrice.Checked && NumVisibleTradeFields <= 1)
            {
                tsiFirstTradeAsLimPrice.Checked = true;
                return;
            }
            FirstTradeAsLimPrice = tsiFirstTradeAsLimPrice.Checked;
        }

        /// <summary>
        /// The percent and increment limits may not both be filled. A filled percent passes when
        /// exactly one of the two fields is visible, and is an error when both or neither are
        /// visible. With no increment it must be at least 0. A disabled field is always marked
        /// valid.
        /// </summary>
        private void ValidateLastPriceControls()
        {
            if (!_utils.ErrorValidator.ValidateEmpty(txtLastPriceMaxPercentVar))
            {
                if (!txtLastPriceMaxPercentVar.Enabled)
                    _utils.ErrorValidator.ValidateSuccess(txtLastPriceMaxPercentVar);
                else if (txtLastPriceMaxIncVar.Text.Trim().Length != 0)
                {
                    if ((!txtLastPriceMaxPercentVar.Visible && txtLastPriceMaxIncVar.Visible) || (!txtLastPriceMaxIncVar.Visible && txtLastPriceMaxPercentVar.Visible))
                    {
                        _utils.ErrorValidator.ValidateSuccess(txtLastPriceMaxPercentVar);
                    }
                    else
                    {
                        _utils.ErrorValidator.ValidateError(txtLastPriceMaxPercentVar, Resources.FieldCannotBeFilledAtTheSameTimeAsX, lblLastPriceMaxIncVar.Text);
                    }
                }
                else
                    _utils.ErrorValidator.ValidateDoubleWithName(txtLastPriceMaxPercentVar, txtLastPriceMaxPercentVar.Text, Validator.Compare.IsGreaterOrEqual, 0, lblLastPriceMaxPercentVar.Text);
            }

            // The increment is checked the same way, except that any text in the percent field
            // makes it an error, whatever is visible.
            if (!_utils.ErrorValidator.ValidateEmpty(txtLastPriceMaxIncVar))
            {
                if (!txtLastPriceMaxIncVar.Enabled)
                {
                    _utils.ErrorValidator.ValidateSuccess(txtLastPriceMaxIncVar);
                    return;
                }
                if (txtLastPriceMaxPercentVar.Text.Trim().Length != 0)
                {
                    _utils.ErrorValidator.ValidateError(txtLastPriceMaxIncVar, Resources.FieldCannotBeFilledAtTheSameTimeAsX, lblLastPriceMaxPercentVar.Text);
                }
                else
                    _utils.ErrorValidator.ValidateDoubleWithName(txtLastPriceMaxIncVar, txtLastPriceMaxIncVar.Text, Validator.Compare.IsGreaterOrEqual, 0, lblLastPriceMaxPercentVar.Text);
            }
        }

        private void txtLastPriceMaxPercentVar_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateLastPriceControls();
        }

        private void txtLastPriceMaxIncVar_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateLastPriceControls();
        }

        /// <summary>
        /// Leaving the quantity field re-evaluates the financial-limit field; the clear at the end
        /// of UpdateFinancialLimEnabled skips a focused quantity field.
        /// </summary>
        private void txtOrderQty_Leave(object sender, EventArgs e)
        {
            UpdateFinancialLimEnabled();
        }

        private void txtOrderQty_TextChanged(object sender, EventArgs e)
        {
            UpdateEstimatedQtyAndVolume();
            UpdateUseFraction();
            UpdateFinancialLimEnabled();
        }

        /// <summary>
        /// Choosing fractional quantities removes the warning about executing whole quantity
        /// instead of the fraction; both estimates are then recomputed.
        /// </summary>
        private void chkUseFraction_CheckedChanged(object sender, EventArgs e)
        {
            if (chkUseFraction.Checked)
                ParentFrmOrder.UcWarning.RemoveWarning(EXECUTE_QTY_ORDER_INSTEAD_QTY_FRAC);

            UpdateEstimatedQtyAndVolume();
            UpdateEstimatedHedgeQtyAndVolume();
        }

        private void txtFinancialLim_TextChanged(object sender, EventArgs e)
        {
            UpdateEstimatedQtyAndVolume();
            UpdateUseFraction();
            UpdateEstimatedHedgeQtyAndVolume();
        }

        /// <summary>
        /// Works out whether the financial limit can be used. The default is enabled unless the
        /// parent lists "FinancialLim" as disabled. Market-on-reserved, close and open strategies
        /// also need the after-market/cash-qty protocol feature. The four direct-order-style
        /// strategies always disable it. SniperCrossOTD needs the first-trade-as-limit-price
        /// feature.
        /// </summary>
        private void UpdateFinancialLimEnabled()
        {
            bool enabled = !ParentFrmOrder.DisabledControls.ContainsKey("FinancialLim");
            switch (Strategy)
            {
                case UiStrategy.MarketOnReserved:
                case UiStrategy.MarketOnClose:
                case UiStrategy.MarketOnOpen:
                case UiStrategy.MarketOnReservedParticipate:
                    enabled = ProtocolFeatures >= ProtocolFeature.IDX_AFTER_MARKET_CANCEL_AND_CASH_QTY_PREFERENCE && !ParentFrmOrder.DisabledControls.ContainsKey("FinancialLim");
                    break;
                case UiStrategy.DirectOrder:
                case UiStrategy.OnSchedule:
                case UiStrategy.DirectOrderCross:
                case UiStrategy.InvisibleOrder:
                    enabled = false;
                    break;
                case UiStrategy.SniperCrossOTD:
                    enabled = ProtocolFeatures >= ProtocolFeature.IDX_FIRST_TRADE_AS_LIM_PRICE && !ParentFrmOrder.DisabledControls.ContainsKey("FinancialLim");
                    break;
            }
            lblFinancialLim.Enabled = enabled;
            txtFinancialLim.Enabled = enabled;

            if (enabled)
                UpdateEstimatedQtyAndVolume();

            // Text is cleared only when the strategy disabled the field, not when the parent did,
            // and not while the user is typing in the quantity field.
            if (!enabled && !ParentFrmOrder.DisabledControls.ContainsKey("FinancialLim") && !txtOrderQty.Focused)
                txtFinancialLim.Text = "";
        }

        /// <summary>
        /// Hands the current symbol, quantity, financial limit and _fractionByUser to the shared
        /// helper, which decides the fraction checkbox and the quantity labels.
        /// </summary>
        private void UpdateUseFraction()
        {
            _utils.UpdateUseFraction(_selfUpdate, Strategy, chkUseFraction, cmbSymbol.Text, lblOrderQty,
                lblOrderQtyEstim, txtOrderQty.Text, txtFinancialLim.Text, _fractionByUser);
        }
    }
}
