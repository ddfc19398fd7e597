/*
 * Drives the multi-leg spread order form's reactions to leg edits, the checks on leg sides and
 * quantities, and the window layout. Handlers that can be triggered by the form's own changes
 * return early while _selfUpdate is locked, which stops cascades. Most edits end by signalling
 * _updateEstCoefSignal so the estimated coefficient is recomputed. UpdateFormSize and the resize
 * handlers keep the symbol list, the two GridLayout column sets and the formula panel in step, and
 * the Load handler sets captions, help and checkbox pairing before asking for a redraw once.
 */
using EFMsgs;
using ZenraVan;
using IxnoZa.Structures;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using LorraLin.ClientServer.Binary;
using LorraLin.InterfaceServer.Core;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Takes three characters at offset 3 of the option symbol as the maturity code and looks
        /// up "DI1" plus that code. For example, symbol "ABCXYZ1" gives "XYZ" and a lookup of
        /// "DI1XYZ". On success the short output is the found DI symbol and the long output is the
        /// option's underlying. The length check of at least 6 keeps Substring(3, 3) in range. Any
        /// failed check or missing lookup leaves both outputs null and returns false.
        /// </summary>
        private bool GetDi1ForSwapOption(StockInfo info, out string shortDi, out string longDi)
        {
            if (info != null && !string.IsNullOrEmpty(info.UnderlyingSymbol) && info.Symbol.Length >= 6)
            {
                string maturity = info.Symbol.Substring(3, 3);
                var di = DataManager.GetInfo("DI1" + maturity);
                if (di != null)
                {
                    shortDi = di.Symbol;
                    longDi = info.UnderlyingSymbol;
                    return true;
                }
            }

            shortDi = longDi = null;
            return false;
        }

        #region Event handlers

        /// <summary>
        /// Skipped while _selfUpdate is locked, so symbols set by the form itself do not re-run the
        /// invert check, method list, menu, client label and strategy-value refresh.
        /// </summary>
        private void OnSymbolControlIndexChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
            {
                return;
            }

            CheckInvert();
            UpdateCmbMethod();

            _updateEstCoefSignal.Signal();
            UpdateChangeToMenu();
            UpdateClientLabel();
            // False: legs with symbols shorter than four characters are skipped rather than
            // cancelling the whole request.
            UpdateStrategyValues(false);
        }

        private void OnBookDepthChanged(object sender, EventArgs e)
        {
            ValidateBookDepths();
        }

        /// <summary>
        /// Work-day changes only affect the coefficient estimate, so nothing else is refreshed.
        /// </summary>
        private void OnWorkDaysChanged(object sender, EventArgs e)
        {
            _updateEstCoefSignal.Signal();
        }

        /// <summary>
        /// A change in leg count can invalidate book depths, underlying-leg links and suggested
        /// quantities, so all three are rechecked.
        /// </summary>
        private void OnNumLegsChanged(object sender)
        {
            ValidateBookDepths();
            ValidateUnderlyingLegs();
            CheckSuggestQtys();
        }

        private void OnSideChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
            {
                return;
            }

            CheckInvert();
            _updateEstCoefSignal.Signal();
            UpdateClientLabel();
        }

        /// <summary>
        /// Keeps the three SwaptionsDI legs' sides consistent when one of them changes, with leg
        /// 0's option type choosing the pattern. For a call, legs 0 and 1 share a side and leg 2
        /// takes the inverted side. For a put, legs 0 and 2 share a side and leg 1 takes the
        /// inverted side. For example, with a call, setting leg 2 to Buy sets legs 0 and 1 to Buy
        /// inverted. When quantity is validated, leg 0's quantity box is always the one checked,
        /// whichever leg triggered the call.
        /// </summary>
        private void OnSideAndQtySwaptionsDIValidate(UcSymbolList.LegControls leg, bool validateQty)
        {
            var l1 = ucSymbolList.Legs[0];
            if (validateQty)
            {
                _errorValidator.ValidateNotEmptyWithName(l1.nudQty, Resources.Quantity);
            }

            // An unset side gives nothing to copy, so the other legs are left as they are.
            if (leg.Side == OrderSide.None)
            {
                return;
            }

            var info1 = DataManager.GetInfo(l1.Symbol);
            // Without market info for leg 0 the option type is unknown, so no side pattern is
            // applied.
            if (info1 == null)
            {
                return;
            }
            if (info1.OptionType == PutOrCall.Call)
            {
                switch (leg.Index)
                {
                    case 0:
                        ucSymbolList.Legs[1].Side = leg.Side;
                        ucSymbolList.Legs[2].Side = leg.Side.Inv();
                        break;
                    case 1:
                        ucSymbolList.Legs[0].Side = leg.Side;
                        ucSymbolList.Legs[2].Side = leg.Side.Inv();
                        break;
                    case 2:
                        ucSymbolList.Legs[0].Side = leg.Side.Inv();
                        ucSymbolList.Legs[1].Side = leg.Side.Inv();
                        break;
                }
            }
            else
            {
                switch (leg.Index)
                {
                    case 0:
                        ucSymbolList.Legs[1].Side = leg.Side.Inv();
                        ucSymbolList.Legs[2].Side = leg.Side;
                        break;
                    case 1:
                        ucSymbolList.Legs[0].Side = leg.Side.Inv();
                        ucSymbolList.Legs[2].Side = leg.Side.Inv();
                        break;
                    case 2:
                        ucSymbolList.Legs[0].Side = leg.Side;
                        ucSymbolList.Legs[1].Side = leg.Side.Inv();
                        break;
                }
            }
        }

        //Return true means to skip validation of other controls, condition false.
        private bool OnSideAndQtyValidate(Control control, UcSymbolList.LegControls leg)
        {
            // SwaptionsDI sides are derived rather than chosen freely, so all other side checks
            // are always skipped.
            if (Strategy == UiStrategy.SwaptionsDI)
            {
                OnSideAndQtySwaptionsDIValidate(leg, control == leg.nudQty);
                return true;
            }

            // Under RelativeThenStiff only legs that serve as another leg's underlying are checked
            // here. A zero quantity clears every error on the leg. A missing side is an error only
            // while the symbol list is enabled.
            if (Method == SpreadMethod.RelativeThenStiff)
            {
                // Don't set error because QtyControl_ValueChanged will take care of this
                if (!ucSymbolList.Legs.Any(l => l.UnderlyingLeg == leg))
                {
                    return false;
                }

                if (leg.Qty == 0)
                {
                    _errorValidator.ValidateSuccess(leg.rbtBuy);
                    _errorValidator.ValidateSuccess(leg.rbtSell);
                    _errorValidator.ValidateSuccess(leg.nudQty);
                    return true; // Skip checking other buttons
                }

                if (!leg.rbtBuy.Checked && !leg.rbtSell.Checked)
                {
                    if (ucSymbolList.Enabled)
                    {
                        _errorValidator.ValidateError(leg.SideErrorControl, Resources.SelectBuyOrSell);
                    }
                    else
                    {
                        _errorValidator.ValidateSuccess(leg.SideErrorControl);
                    }
                    return true; // Skip checking other buttons
                }
            }

            if (Method == SpreadMethod.StiffSpreadFirst || Method == SpreadMethod.StiffSpreadThenRelative)
            {
                // With the keep-equal-quantity option on, a non-zero leg must match every other
                // leg that has a positive quantity. For example, with legs 10, 10 and 5, checking
                // a 10 leg passes the first two and fails on the 5. Legs at zero are ignored, and
                // success is set on each matching pass until a mismatch is found.
                if (Config.User.TicketSpreadAndMultilegKeepEqualQtyEnabled && leg.Qty != 0)
                {
                    foreach (UcSymbolList.LegControls studiedLeg in ucSymbolList.Legs)
                    {
                        if (leg.Qty != studiedLeg.Qty && studiedLeg.Qty > 0)
                        {
                            _utils.ErrorValidator.ValidateError(leg.nudQty, Resources.LegsQtyMustBeEqualError);
                            return true; // Skip further validations as the error was already set.
                        }
                        _utils.ErrorValidator.ValidateSuccess(leg.nudQty);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// When the multiplier column shows, an edit to the lead multiplier leg recomputes the
        /// quantities from the multipliers. An edit to any other leg clears that leg's multiplier
        /// text, because its quantity no longer follows the multiplier. If GetLeadMultiplierLeg
        /// returns null, every edited leg has its multiplier text cleared.
        /// </summary>
        private void OnQtyControlValueChanged(UcSymbolList.LegControls leg)
        {
            if (ucSymbolList.QtyMultVisible)
            {
                UcSymbolList.LegControls leadMultLeg = GetLeadMultiplierLeg();
                if (leadMultLeg != null && leg == leadMultLeg)
                {
                    CheckUpdateQtyFromMultiplier(null);
                }
                else
                {
                    leg.txtQtyMult.Text = "";
                }
            }
            _updateEstCoefSignal.Signal();
        }

        /// <summary>
        /// Quantity suggestions are skipped while the form is filling the fields itself.
        /// </summary>
        private void OnQtyControlTextChanged()
        {
            if (_selfUpdate.Locked)
            {
                return;
            }

            CheckSuggestQtys();
        }

        private void OnPriceValueChanged(object sender, EventArgs e)
        {
            _updateEstCoefSignal.Signal();
            NumericUpDown nudPrice = (NumericUpDown)sender;
        }

        #endregion //Event handlers

        #region Implementation of IOrderForm

        /// <summary>
        /// Does nothing until the form is created and has a parent that is not itself updating the
        /// UI.
        /// </summary>
        public override void UpdateFormSize()
        {
            if (ParentFrmOrder == null || ParentFrmOrder.UiSelfUpdates || !Created)
            {
                return;
            }

            // The symbol list is sized first because its Bottom and Width drive every height and
            // width below.
            ucSymbolList.UpdateSizeInternal();

            // Becomes true on the first change, so SuspendLayout runs once and pairs with the
            // single ResumeLayout at the end.
            bool changed = false;

            // Ensure visible

            int maxHeight = MAX_HEIGHT;
            // The symbol list's height cap is the smaller of MAX_HEIGHT and the screen's working
            // height minus 600, floored at 400. For example, a working area 900 high gives 300,
            // which is raised to 400.
            Rectangle screen = Screen.FromControl(this).WorkingArea;
            int maxAvailableHeight = Math.Min(maxHeight, screen.Height - 600);
            if (maxAvailableHeight < 400)
            {
                maxAvailableHeight = 400;
            }
            if (ucSymbolList.MaxHeight != maxAvailableHeight)
            {
                changed = true;
                SuspendLayout();
                ucSymbolList.MaxHeight = maxAvailableHeight;
            }

            // Set window size

            int newHeight = ucSymbolList.Bottom;
            // The minimum form height is the largest of the list bottom, MIN_HEIGHT and the grid
            // layout's bottom (Start + Height).
            if (newHeight < MIN_HEIGHT)
            {
                newHeight = MIN_HEIGHT;
            }
            int height = _gridLayout.Start + _gridLayout.Height;
            if (height > newHeight)
            {
                newHeight = height;
            }
            // TwapMultileg places the formula panel under the grid, so that panel's height plus 30
            // is added.
            if (Strategy == UiStrategy.TwapMultileg)
            {
                newHeight += pnlFormula.Height + 30;
            }
            // The minimum width follows the right edge of the second column set.
            if (MinimumSize.Width != _cs2.Right || MinimumSize.Height != newHeight)
            {
                if (!changed) SuspendLayout();
                changed = true;
                MinimumSize = new Size(_cs2.Right, newHeight);
            }

            if (pnlFormula.Width != ucSymbolList.Width)
            {
                if (!changed) SuspendLayout();
                changed = true;
                pnlFormula.Width = ucSymbolList.Width;
            }

            // The formula panel is made tall enough for the formula plus a horizontal scrollbar.
            int htFilConta = multilegFormula.Height + SystemInformation.HorizontalScrollBarHeight;
            if (htFilConta != pnlFormula.Height)
            {
                if (!changed) SuspendLayout();
                changed = true;
                pnlFormula.Height = htFilConta;
            }

            // By default the panel sits 10 pixels above the grid's bottom. TwapMultileg instead
            // puts it 45 pixels below the grid.
            int top = _gridLayout.Bottom - pnlFormula.Height - 10;
            if (pnlFormula.Top != top)
            {
                if (!changed) SuspendLayout();
                changed = true;
                if (Strategy == UiStrategy.TwapMultileg)
                {
                    pnlFormula.Top = _gridLayout.Bottom + 45;
                }
                else
                {
                    pnlFormula.Top = top;
                }
            }

            // The formula label goes a further panel height plus 10 pixels above the panel's
            // computed top.
            top = top - pnlFormula.Height - 10;
            if (pnlFormula.Top != top)
            {
                if (!changed) SuspendLayout();
                changed = true;
                lblFormula.Top = top;
            }

            // Both widths are matched to the symbol list but are not counted as layout changes.
            if (flpSymbolOptions.Width != ucSymbolList.Width)
                flpSymbolOptions.Width = ucSymbolList.Width;

            if (lblFormula.Width != ucSymbolList.Width)
                lblFormula.Width = ucSymbolList.Width;

            // The layout is resumed and repainted only if something above actually changed.
            if (changed)
            {
                ResumeLayout();
                Invalidate();
            }
        }

        /// <summary>
        /// Sets the client area to hold the grid area plus an 8 by 4 pixel margin. It grows
        /// whenever the target is larger but shrinks only when the target is more than 6 pixels
        /// smaller, which stops small resize loops. For example, with a 500 by 400 client, a 497 by
        /// 398 target is ignored, while a 492 wide target is applied.
        /// </summary>
        private void OnGridLayoutAreaUpdated(object sender, Rectangle area)
        {
            var size = new Size(area.Right + 8, area.Bottom + 4);
            if (size.Width > ClientSize.Width || size.Width < ClientSize.Width - 6 || size.Height > ClientSize.Height || size.Height < ClientSize.Height - 6)
            {
                ClientSize = size;
            }
        }

        /// <summary>
        /// Before _updateFormSize exists the request is dropped.
        /// </summary>
        public void ScheduleUpdateFormSize()
        {
            if (_updateFormSize != null)
            {
                _updateFormSize.Signal();
            }
        }

        #endregion //Implementation of IOrderForm

        #region Layout

        /// <summary>
        /// Shifts the columns to the right of the symbol list whenever it resizes. Each item's
        /// Control.Left and Location.X are both set so the GridLayout model matches the controls.
        /// _cs1 is null until the grid layout is built, so the shift waits until then.
        /// </summary>
        private void ucSymbolList_Resize(object sender, EventArgs e)
        {
            if (DesignMode || _cs1 == null)
            {
                return;
            }

            flpSymbolOptions.Top = ucSymbolList.Bottom;

            // The first column set starts 10 pixels right of the list. The second set starts at
            // the first set's right edge.
            int right = ucSymbolList.Right + 10;
            foreach (GridLayout.Item item in _cs1.Items)
            {
                item.Control.Left = right;
                item.Location.X = right;
            }

            int nextRight = _cs1.Right;
            foreach (GridLayout.Item item in _cs2.Items)
            {
                item.Control.Left = nextRight;
                item.Location.X = nextRight;
            }

            Log.Trace("ucSymbolList_Resize - right={0} nextRight={1}", right, nextRight);

            _updateFormSize.Signal();
        }

        /// <summary>
        /// Points both coefficient-estimate labels at txtCoef with its validator. It then sets
        /// captions before help, because the help text reuses some captions.
        /// </summary>
        private void FrmSpreadMultiLeg_Load(object sender, EventArgs e)
        {

            lblEstCoef.SetTargetControl(txtCoef, txtCoef_Validating);
            lblEstCoefByLast.SetTargetControl(txtCoef, txtCoef_Validating);

            lblEstCoef.ToolTip = toolTip;
            lblEstCoefByLast.ToolTip = toolTip;

            InitControlNames();
            InitHelp();

            // Each Update call reports whether it changed the layout, and the results are combined
            // into a single CheckRedrawIsNeeded at the end.
            bool changed = UpdateStopFields();
            bool changed0 = UpdateRevertFields();
            for (int i = 0; i < ucSymbolList.NumEffectiveLegs; i++)
            {
                // For SwaptionsDI, leg 1's two work-day fields are disabled.
                if (Strategy == UiStrategy.SwaptionsDI)
                {
                    ucSymbolList.Legs[1].nudWorkDays.Enabled = false;
                    ucSymbolList.Legs[1].nudWorkDays2.Enabled = false;
                }
            }

            // The underlying-symbol update button applies only to RelativeThenStiff, and never to
            // SwaptionsDI.
            btnUpdateUndSymbols.Visible = Method == SpreadMethod.RelativeThenStiff && Strategy != UiStrategy.SwaptionsDI;

            bool changed1 = UpdateEndDateVisibility();

            UpdateMissLegPartial();
            // Runs the handler once by hand so the controls that depend on this checkbox match its
            // starting state.
            chkProclaimExtraOrder_CheckedChanged(null, null);

            ucSymbolList.MaxParticipationChanged += OnMaxOrMinParticipationChanged;
            ucSymbolList.MinParticipationChanged += OnMaxOrMinParticipationChanged;

            // Pairs each option checkbox with its caption label through CheckToggleOnClick.
            CheckToggleOnClick.Assign(chkRevertTol, lblRevertTol);
            CheckToggleOnClick.Assign(chkStopTol, lblStopTol);
            CheckToggleOnClick.Assign(chkProclaim, lblProclaim);
            CheckToggleOnClick.Assign(chkUseLargerLotMargin, lblUseLargerLotMargin);
            CheckToggleOnClick.Assign(chkParticipateOwnVolume, lblParticipateOwnVolume);
            CheckToggleOnClick.Assign(chkJumpLimPrices, lblJumpLimPrices);
            CheckToggleOnClick.Assign(chkAggressiveProclaim, lblAggressiveProclaim);
            CheckToggleOnClick.Assign(chkCompensateCoef, lblCompensateCoef);
            CheckToggleOnClick.Assign(chkExecOnlyOnPrice, lblExecOnlyOnPrice);
            CheckToggleOnClick.Assign(chkInvert, lblInvert);
            CheckToggleOnClick.Assign(chkProclaimExtraOrder, lblProclaimExtraOrder);
            CheckToggleOnClick.Assign(chkIgnoreTunnel, lblIgnoreTunnel);
            CheckToggleOnClick.Assign(chkAddDirects, lblAddDirects);
            CheckToggleOnClick.Assign(chkAddSameBuySellPs, lblAddSameBuySellPs);
            CheckToggleOnClick.Assign(chkForceCompletion, lblForceCompletion);
            CheckToggleOnClick.Assign(chkKeepExtraOrder, lblKeepExtraOrder);
            CheckToggleOnClick.Assign(chkOnlyTopOffer, lblOnlyTopOffer);
            CheckToggleOnClick.Assign(chkFollowProclaim, lblFollowProclaim);
            CheckToggleOnClick.Assign(chkSuspendSpreadClose, lblSuspendSpreadClose);

            CheckRedrawIsNeeded(changed0 || changed || changed1);
        }

        /// <summary>
        /// Fills the localized captions. lblAboutStrategy is set here but is overwritten by
        /// InitHelp, which runs after it.
        /// </summary>
        private void InitControlNames()
        {
            lblStartTime.Text = Resources.StartTimeTitle;
            lblSuspendTime.Text = Resources.SuspendTimeTitle;
            chkEndTime.Text = Resources.EndTimeTitle;
            lblAboutStrategy.Text = string.Format(Resources.AboutTheStrategyX, Utils.GetStrategyName(UiStrategy.SpreadMultiLeg));
            lblCoef2.Text = Resources.StiffSpreadToleranceTitle;
            lblMaxExposure.Text = Resources.NumberOfSubdivisions;
            lblMaxReplacement.Text = Resources.MaxReplacementTitle;
            lblPartialQty.Text = Resources.PlaceQty14;
            lblMinQty.Text = Resources.MinimumPlaceQuantityAbrev10;
            lblFirstTradeAsLimPrice.Text = Resources.FirstTradeAsLimPriceTitle;
            lblMaxTimeSpan.Text = Resources.MaxTimeSpan;
            btnPaste.Text = Resources.PasteSymbols;
            lblProclaim.Text = Resources.ProclaimTitle;
            lblUseLargerLotMargin.Text =Resources.UseLargerLotMarginTitle;
            lblProclaimExtraOrder.Text = Resources.ProclaimExtraOrderTitle;
            lblKeepExtraOrder.Text = Resources.KeepExtraOrderTitle;
            lblFollowProclaim.Text = Resources.FollowProclaim;
            lblExecOnlyOnPrice.Text = Resources.ExecOnlyOnPriceTitle;
            lblOnlyTopOffer.Text = Resources.OnlyTopOfferTitle;
            lblCompensateCoef.Text = Resources.CompensateDifference;
            chkUseExecutionStartTime.Text = Resources.UseAutomaticStartTimeTitle;
            chkNotCancelProclaimOffer.Text = Resources.NotCancelProclaimOfferTitle;
            lblForceCompletion.Text = Resources.ForceCompletion;
            lblAddDirects.Text = Resources.AddDirectsTitle;
            lblAddSameBuySellPs.Text = Resources.AddSameBuySellPsTitleAbrev16;
            lblIgnoreTunnel.Text = Resources.IgnoreTunnelTitle;
            lblParticipateOwnVolume.Text = Resources.ParticipateOwnVolumeTitle;
            lblRevertTol.Text = string.Format(Resources.SetX, Resources.ExitGain.ToLower());
            lblAggressiveProclaim.Text = Resources.AgressiveProclaim;
            lblStopTol.Text = Resources.CheckBoxStopTool;
            lblSuspendSpreadClose.Text = Resources.SuspendSpreadCloseTitle;

            // SwaptionsDI relabels the two work-day columns as volatility and FRA days. It also
            // fixes the method and the leg layout: no leg removal, no automatic extra leg and at
            // most 2 legs.
            if (Strategy == UiStrategy.SwaptionsDI)
            {
                ucSymbolList.SetCustomColumnTitle(UcSymbolList.Column.WorkDays, Resources.WorkDayAcronym + " " + Resources.VolatilityAbrev);
                ucSymbolList.SetCustomColumnTitle(UcSymbolList.Column.WorkDays2, Resources.WorkDayAcronym + " " + Resources.FraAbrev);
                cmbMethod.Enabled = false;
                ucSymbolList.RemoveLegVisible = false;
                ucSymbolList.AutomaticExtraLeg = false;
                ucSymbolList.MaxLegs = 2;
            }

            lblInvert.Text = Resources.InvertCoefficient;

            // Tolerance controls are refreshed after the captions are set.
            UpdateToleranceControls();
            UpdateLblTolerance();
        }

        /// <summary>
        /// Takes the strategy from the parent form, or None if there is no parent. It picks the
        /// about-strategy help for it, then attaches the fixed help texts to each field. Several
        /// help titles are read from captions such as lblCoef2 and lblRevertTol, so
        /// InitControlNames must run first.
        /// </summary>
        private void InitHelp()
        {
            UcOnlineHelp onlineHelp = ParentFrmOrder.OnlineHelp;

            UiStrategy s = UiStrategy.None;
            if (ParentFrmOrder != null)
            {
                s = ParentFrmOrder.Strategy;
            }

            if (s != UiStrategy.None)
            {
                lblAboutStrategy.Text = string.Format(Resources.About_Strategy, Utils.GetStrategyName(s));
            }
            else
            {
                lblAboutStrategy.Text = Resources.AboutTheStrategy;
            }

            UcOnlineHelp.HelpText help = null;
            // Any strategy not listed falls to the default, which uses the generic multileg help
            // and clears the price column help. Only MultiLegCross sets its own price help, and
            // the other listed cases leave the price help as it is.
            switch (s)
            {
                default:
                    help = OnlineHelpTexts.MultilegAboutStrategy;
                    ucSymbolList.SetCustomColumnHelp(UcSymbolList.Column.Price, null);
                    break;
                case UiStrategy.MultiLegCross:
                    help = OnlineHelpTexts.StrategyMultiLegCross;
                    ucSymbolList.SetCustomColumnHelp(UcSymbolList.Column.Price, OnlineHelpTexts.PriceCrossMultiLeg);
                    break;
                case UiStrategy.SpreadMultiLegDif:
                    help = OnlineHelpTexts.StrategyMultiLeg;
                    break;
                case UiStrategy.TwapMultileg:
                    help = new UcOnlineHelp.HelpText(OnlineHelpTexts.AboutStrategy(UiStrategy.TwapMultileg),
                                                     Resources.SpreadTwapMultiLegHelp, null);
                    break;
                case UiStrategy.SpreadMultiLegStiff:
                    help = OnlineHelpTexts.StrategySpreadMultiLegStiff;
                    break;
            }

            // With no help text found, the about label gets an empty help string.
            if (help != null && ParentFrmOrder != null)
            {
                pnlAboutStrategy.Enabled = true;
                onlineHelp.SetHelpText(lblAboutStrategy, help);
                onlineHelp.SetRelatedControl(lblAboutStrategy, picAboutStrategy);
            }
            else
            {
                pnlAboutStrategy.Enabled = true;
                onlineHelp.SetHelpText(lblAboutStrategy, "");
            }

            onlineHelp.SetHelpText(txtCoef, Resources.Difference, Resources.MultilegDifference, OnlineHelpTexts.Mandatory);
            onlineHelp.SetRelatedControl(txtCoef, lblCoef);

            onlineHelp.SetHelpText(txtCoef2, lblCoef2.Text, Resources.StiffSpreadToleranceHelp, OnlineHelpTexts.Mandatory);
            onlineHelp.SetRelatedControl(txtCoef2, lblCoef2);

            onlineHelp.SetHelpText(cmbMethod, lblMethod.Text, OnlineHelpTexts.ToRtf(Resources.SpreadMethodHelp), null);
            onlineHelp.SetRelatedControl(cmbMethod, lblMethod);

            onlineHelp.SetHelpText(chkRevertTol, lblRevertTol.Text, Resources.RevertTolCheckBoxHelp, OnlineHelpTexts.Optional);

            onlineHelp.SetHelpText(nudPartialQty, OnlineHelpTexts.SpreadPartialQty);
            onlineHelp.SetHelpText(nudMinQty, OnlineHelpTexts.MinimumPlaceQuantityAbrev10);

            onlineHelp.SetHelpText(chkCalculateBvspBrokerage, OnlineHelpTexts.CalculateBvspBrokerage);
            onlineHelp.SetHelpText(txtBvspFee, OnlineHelpTexts.BvspFee);
            onlineHelp.SetHelpText(txtBvspBrokerageDeduction, OnlineHelpTexts.BvspBrokerageDeduction);

            onlineHelp.SetHelpText(txtSpreadCloseInterval, lblSpreadCloseInterval.Text, Resources.SpreadCloseIntervalHelp, OnlineHelpTexts.Optional);
            onlineHelp.SetRelatedControl(txtSpreadCloseInterval, lblSpreadCloseInterval);

            onlineHelp.SetHelpText(txtMaxExposure, lblMaxExposure.Text, Resources.MaxExposureCrossMultilegHelp, OnlineHelpTexts.Optional);
            onlineHelp.SetRelatedControl(txtMaxExposure, lblMaxExposure);
            onlineHelp.SetHelpText(cmbClient, OnlineHelpTexts.ClientAccount);
            onlineHelp.SetRelatedControl(cmbClient, lblClient);
            onlineHelp.SetHelpText(txtMaxReplacement, OnlineHelpTexts.MaxReplacement);
            onlineHelp.SetRelatedControl(txtMaxReplacement, lblMaxReplacement);

            onlineHelp.SetHelpText(cmbMaxTimeSpan, lblMaxTimeSpan.Text, Resources.MaxTimeSpanHelp, OnlineHelpTexts.Optional);
            onlineHelp.SetRelatedControl(cmbMaxTimeSpan, lblMaxTimeSpan);

            onlineHelp.SetHelpText(txtFirstTradeAsLimPrice, OnlineHelpTexts.FirstTradeAsLimPrice);
            onlineHelp.SetRelatedControl(txtFirstTradeAsLimPrice, lblFirstTradeAsLimPrice);

            onlineHelp.SetHelpText(txtStopCoefTrigger, lblStopCoefTrigger.Text, string.Format(Resources.TriggerCoefHelp, lblStopCoefSend.Text), OnlineHelpTexts.Optional);
            onlineHelp.SetRelatedControl(txtStopCoefTrigger, lblStopCoefTrigger);
            onlineHelp.SetHelpText(txtStopCoefSend, lblStopCoefSend.Text, string.Format(Resources.LossCoefHelp, lblStopCoefTrigger.Text), OnlineHelpTexts.Optional);
            onlineHelp.SetRelatedControl(txtStopCoefSend, lblStopCoefSend);

            onlineHelp.SetHelpText(chkProclaim, OnlineHelpTexts.Proclaim);
            onlineHelp.SetHelpText(chkCompensateCoef, OnlineHelpTexts.CompensateCoef);
            onlineHelp.SetHelpText(chkExecOnlyOnPrice, OnlineHelpTexts.ExecOnlyOnPrice);
            onlineHelp.SetHelpText(chkInvert, OnlineHelpTexts.InvertDifference);
            onlineHelp.SetHelpText(chkUseLargerLotMargin, OnlineHelpTexts.UseLargerLotMargin);
            onlineHelp.SetHelpText(chkFollowProclaim, OnlineHelpTexts.FollowProclaim);
            onlineHelp.SetHelpText(chkProclaimExtraOrder, OnlineHelpTexts.ProclaimExtraOrder);
            onlineHelp.SetHelpText(chkKeepExtraOrder, OnlineHelpTexts.KeepExtraOrder);
            onlineHelp.SetHelpText(chkOnlyTopOffer, OnlineHelpTexts.OnlyTopOffer);
            onlineHelp.SetHelpText(chkNotCancelProclaimOffer, OnlineHelpTexts.NotCancelProclaimOffer);
            onlineHelp.SetHelpText(chkIgnoreTunnel, OnlineHelpTexts.IgnoreTunnel);
            onlineHelp.SetHelpText(chkForceCompletion, OnlineHelpTexts.ForceCompletion);
            onlineHelp.SetHelpText(chkAddDirects, OnlineHelpTexts.AddDirects);
        }

        /// <summary>
        /// Builds an AutoKeyboardNavigator rooted at the top-level form that holds the parent order
        /// form. Controls are registered in this sequence, with the parent's strategy control
        /// placed between the end-date fields and the option checkboxes. The navigator is then
        /// handed to the symbol list.
        /// </summary>
        private void CreateNavigator()
        {
            var navigator = new AutoKeyboardNavigator();

            navigator.ParentForm = ControlUtils.GetTopLevelForm(ParentFrmOrder);

            navigator.AddControl(cmbMethod);
            navigator.AddControl(chkRevertTol);
            navigator.AddControl(chkStopTol);
            navigator.AddControl(txtCoef);
            navigator.AddControl(txtCoef2);
            navigator.AddControl(txtRevertTol);
            navigator.AddControl(txtStopCoefTrigger);
            navigator.AddControl(txtStopCoefSend);
            navigator.AddControl(txtSpreadStopInterval);
            navigator.AddControl(txtFirstTradeAsLimPrice);
            navigator.AddControl(txtChangeInterval);
            navigator.AddControl(txtMaxExposure);
            navigator.AddControl(nudPartialQty);
            navigator.AddControl(nudMinQty);
            navigator.AddControl(txtSpreadCloseInterval);
            navigator.AddControl(txtMaxReplacement);
            navigator.AddControl(btnUpdateUndSymbols);
            navigator.AddControl(cmbClient);
            navigator.AddControl(cmbClient2);
            navigator.AddControl(chkCalculateBvspBrokerage);
            navigator.AddControl(txtBvspFee);
            navigator.AddControl(txtBvspBrokerageDeduction);
            navigator.AddControl(dtpStartTime);
            navigator.AddControl(chkUseExecutionStartTime);
            navigator.AddControl(dtpSuspendTime);
            navigator.AddControl(dtpEndTime);
            navigator.AddControl(chkEndTime);
            navigator.AddControl(dtpEndDate);
            navigator.AddControl(chkEndDate);

            navigator.AddControl(ParentFrmOrder.StrategyControl);

            navigator.AddControl(chkProclaim);
            navigator.AddControl(chkUseLargerLotMargin);
            navigator.AddControl(chkParticipateOwnVolume);
            navigator.AddControl(chkJumpLimPrices);
            navigator.AddControl(chkAggressiveProclaim);
            navigator.AddControl(chkCompensateCoef);
            navigator.AddControl(chkExecOnlyOnPrice);
            navigator.AddControl(chkInvert);
            navigator.AddControl(chkProclaimExtraOrder);
            navigator.AddControl(chkIgnoreTunnel);
            navigator.AddControl(chkAddDirects);
            navigator.AddControl(chkAddSameBuySellPs);
            navigator.AddControl(chkForceCompletion);
            navigator.AddControl(chkKeepExtraOrder);
            navigator.AddControl(chkOnlyTopOffer);
            navigator.AddControl(chkFollowProclaim);
            navigator.AddControl(chkSuspendSpreadClose);
            navigator.AddControl(chkNotCancelProclaimOffer);
            navigator.AddControl(btnPaste);
            navigator.AddControl(btnEditLegs);
            navigator.AddControl(lblAboutStrategy);

            ucSymbolList.Navigator = navigator;
        }
        /// <summary>
        /// Collects the trimmed symbol of each effective leg that has at least four characters. A
        /// shorter entry is skipped, or, when waitAllSymbols is true, ends the call with no
        /// request. For example, legs "ABCD1" and "AB" give ["ABCD1"] without waiting and nothing
        /// with waiting.
        /// </summary>
        private void UpdateStrategyValues(bool waitAllSymbols)
        {
            List<string> symbols = new List<string>();
            int numLegs = ucSymbolList.NumEffectiveLegs;
            for (int i = 0; i < numLegs; i++)
            {
                string symbol = ucSymbolList.Legs[i].cmbSymbol.Text.Trim();
                if (symbol.Length >= 4)
                {
                    symbols.Add(symbol);
                }
                else
                {
                    if (waitAllSymbols)
                    {
                        return;
                    }
                }
            }

            // An empty list sends nothing. Otherwise strategy values are requested only when
            // SetSymbols reports that the symbol set differs from the last one.
            if (symbols.Count != 0)
            {
                var vr = im.Get<IStrategyValueRequest>();
                bool symbolsChanged = vr.SetSymbols(symbols);
                if (symbolsChanged)
                {
                    vr.RequestStrategyValues();
                }
            }
        }
        #endregion
    }
}
