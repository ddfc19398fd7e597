/*
 * Event handlers and helpers for the spread order form. Loading wires the coefficient labels, the
 * underlying pickers and the checkbox toggles, then refreshes captions, help, visibility and
 * quantity estimates. Value-change and validating handlers send field errors to _errorValidator
 * and cross-field warnings to the parent form's UcWarning. They also call
 * _updateCalcsSignal.Signal() so the derived numbers are recomputed. Options buttons open context
 * menus that hide or show fields through HiddeableControl records, and layout changes resize the
 * client area and ask the parent order form to relayout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;

using Telerik.WinControls.UI;

// ReSharper disable once CheckNamespace
namespace LorraLin.Interface.Core
{
    // ReSharper disable once InconsistentNaming
    internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Wires the coefficient labels and underlying pickers before the Update* calls refresh the
        /// form. The estimated-quantity label links are created just before UpdateQtyEstimates
        /// runs.
        /// </summary>
        private void FrmSpreadMaker_Load(object sender, EventArgs e)
        {
            // While the parent's multi-edit is executing, none of this setup happens.
            if (ParentFrmOrder != null && ParentFrmOrder.MultiEdit != null && ParentFrmOrder.MultiEdit.IsExecuting) return;

            lblCoef.ValueName = Properties.Resources.Coefficient;
            lblCoefByLast.ValueName = Properties.Resources.Coefficient;

            // Both coefficient labels share one block check and one target, txtCoef with its
            // validating handler, so either label assigns the same field.
            lblCoef.BlockReasonCallback += CheckBlockAssignCoef;
            lblCoefByLast.BlockReasonCallback += CheckBlockAssignCoef;

            lblCoef.SetTargetControl(txtCoef, txtCoef_Validating);
            lblCoefByLast.SetTargetControl(txtCoef, txtCoef_Validating);

            // Each underlying picker builds its candidate list from whatever symbol its leg holds
            // at the moment it enumerates.
            cmbBuyUndSymbol.EnumerateSecurities += EnumerateBuyUnderlyings;
            cmbSellUndSymbol.EnumerateSecurities += EnumerateSellUnderlyings;

            UpdateBuyAndSellLabels();
            UpdateSellUnderlyingCaption();
            UpdateBuyUnderlyingCaption();

            UpdateInterface();

            UpdateStrategyHelp();

            UpdateMinQtyVisibility();

            UpdateClientLabel();

            UpdateChangeIntervalLabel();

            _buyEstimatedQty1LabelLink = new LabelLink(lblBuyEstimatedQty1);
            _sellEstimatedQty1LabelLink = new LabelLink(lblSellEstimatedQty1);

            UpdateQtyEstimates();

            CheckToggleOnClick.Assign(chkBuySymbol, lblBuySymbol);
            CheckToggleOnClick.Assign(chkSellSymbol, lblSellSymbol);
            CheckToggleOnClick.Assign(chkBuyUndSymbol, lblBuyUndSymbol);
            CheckToggleOnClick.Assign(chkSellUndSymbol, lblSellUndSymbol);
        }

        /// <summary>
        /// Uses the same multi-edit guard as the Load handler. Form.OnLoad is what raises Load, so
        /// returning early here also keeps FrmSpreadMaker_Load from running.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (ParentFrmOrder != null && ParentFrmOrder.MultiEdit != null && ParentFrmOrder.MultiEdit.IsExecuting) return;
            base.OnLoad(e);
        }

        private void FrmSpreadMaker_VisibleChanged(object sender, EventArgs e)
        {
            // The guardian times everything inside the using block and stops when it is disposed.
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMaker.FrmSpreadMaker_VisibleChanged()"))
            {
                // Jump quantities are revalidated only when the form becomes visible and automatic
                // validation is on; hiding the form schedules nothing.
                if (Visible && _utils.AutoValidateJumpQtys)
                {
                    _utils.ScheduleValidateJumpQtys();
                }

                // Re-applies the proclaim-extra-order state on every visibility change by calling
                // its handler directly, so that handler must accept a null sender and null args.
                chkProclaimExtraOrder_CheckedChanged(null, null);
            }
        }

        private void btnBuyCalendar_Click(object sender, EventArgs e)
        {
            // The calendar is opened for the symbol text as typed, together with the leg's
            // auto-work-days checkbox and work-days spinner.
            _utils.ShowCalendar(cmbBuySymbol.Text, chkBuyAutoWorkDays, nudBuyWorkDays);
        }

        private void btnSellCalendar_Click(object sender, EventArgs e)
        {
            _utils.ShowCalendar(cmbSellSymbol.Text, chkSellAutoWorkDays, nudSellWorkDays);
        }

        private void txtRevertTol_TextChanged(object sender, EventArgs e)
        {
            // Recomputes the gain from the difference first, then refreshes the tolerance controls
            // that depend on the new text.
            CalcGainFromDiffUnlessSelfUpdate();
            UpdateToleranceControls();
        }

        /// <summary>
        /// When pnlBuyFinancial is disabled, it returns before any check, including the quantity
        /// and fat-finger checks. Otherwise an empty field passes, a filled field without the
        /// Robot.Order.CashQty permission is an error, and any other value must parse as a number
        /// greater than zero.
        /// </summary>
        private void ValidateFinancialLim(bool validateQtys, TextBox txt, Panel pnl, Label lblTxt)
        {
            if (!pnlBuyFinancial.Enabled)
                return;

            var permSetClient = im.Get<PermissionSet>();
            if (txt.Text.Trim().Length == 0)
            {
                _errorValidator.ValidateSuccess(txt);
            }
            else if (!permSetClient.Has("Robot.Order.CashQty"))
            {
                // Provide feedback to the user that the field cannot be set
                _errorValidator.ValidateError(txt, Properties.Resources.FieldNotAllowedNoPermission, "Robot.Order.CashQty");
            }
            else
            {
                // For example "1500" passes, while "0", "-5" or non-numeric text is reported under
                // the field's label text.
                _errorValidator.ValidateDoubleWithName(txt, txt.Text, Validator.Compare.IsGreater, 0.0, lblTxt.Text);
            }

            // Re-runs both quantity validators directly with null arguments, so those handlers
            // must not depend on sender or args.
            if (validateQtys)
            {
                txtBuyQty_Validating(null, null);
                txtSellQty_Validating(null, null);
            }

            // The fat-finger check on the cash quantity runs for every outcome above, including an
            // empty field or a permission error.
            _utils.ValidateCashQtyFatFinger(txt, null);
        }

        /// <summary>
        /// Hovering the current-spread label activates the parent order window and switches the
        /// tooltip on. WinForms tooltips normally appear only over the active form.
        /// </summary>
        private void lblCurSpread_MouseMove(object sender, MouseEventArgs e)
        {
            if (ParentFrmOrder != null)
            {
                ParentFrmOrder.Activate();
            }

            if (!toolTip.Active)
                toolTip.Active = true;
        }

        /// <summary>
        /// Without a parent form the strategy stays None: the generic caption is shown and no
        /// online help is attached.
        /// </summary>
        private void UpdateStrategyHelp()
        {
            // Update text
            var strategy = UiStrategy.None;
            if (ParentFrmOrder != null)
            {
                strategy = ParentFrmOrder.Strategy;
            }

            // With a known strategy, the caption embeds its display name in the About_Strategy
            // format.
            if (strategy != UiStrategy.None)
                lblAboutStrategy.Text = string.Format(Properties.Resources.About_Strategy, Utils.GetStrategyName(strategy));
            else
                lblAboutStrategy.Text = Properties.Resources.AboutTheStrategy;

            // Update online help

            UcOnlineHelp.HelpText helpText = null;
            // Strategies with no case here leave helpText null. The caption is still updated, but
            // no online help is attached to it.
            switch (strategy)
            {
                case UiStrategy.SpreadLongshort:
                    helpText = OnlineHelpTexts.StrategySpreadLongShort;
                    break;
                case UiStrategy.SpreadBuyVol:
                // Buy and sell volatility variants share one help text, and the future-volatility
                // pair below does the same.
                case UiStrategy.SpreadSellVol:
                    helpText = OnlineHelpTexts.StrategySpreadBuySellVol;
                    break;
                    
                case UiStrategy.SpreadBuyFutureVol:
                case UiStrategy.SpreadSellFutureVol:
                    helpText = OnlineHelpTexts.StrategySpreadBuySellFutureVol;
                    break;

                case UiStrategy.SpreadSkew:
                    helpText = OnlineHelpTexts.StrategySpreadSkew;
                    break;
                case UiStrategy.ArbitrageRollover:
                    helpText = OnlineHelpTexts.StrategyArbitrageRollover;
                    
                    break;
                
                case UiStrategy.SpreadStiff:
                    helpText = OnlineHelpTexts.StrategySpreadMakerStiff;
                    break;
            }
            // Attaching help needs both a text and the parent's online-help control. The picture
            // is registered as related, so it belongs to the same help entry as the label.
            if (helpText != null && ParentFrmOrder != null)
            {
                var ucOnlineHelp = ParentFrmOrder.OnlineHelp;
                ucOnlineHelp.SetHelpText(lblAboutStrategy, helpText);
                ucOnlineHelp.SetRelatedControl(lblAboutStrategy, picAboutStrategy);
            }
        }

        /// <summary>
        /// Hides both tolerance panels when the server protocol is below 37 or the box is
        /// unchecked. Both are shown only when the box is checked, the protocol is 37 or higher,
        /// and the strategy is not SpreadStiff. With SpreadStiff in that case, their visibility is
        /// left as it was.
        /// </summary>
        private void chkExecOnlyOnPrice_CheckedChanged(object sender, EventArgs e)
        {
            if (ClientManager.RobotClient.ProtocolVersion < 37 || chkExecOnlyOnPrice.Checked == false)
            {
                pnlBuyTol.Visible = false;
                pnlSellTol.Visible = false;
            }
            else
            {
                if (Strategy != UiStrategy.SpreadStiff)
                {
                    pnlBuyTol.Visible = true;
                    pnlSellTol.Visible = true;
                }
            }
        }

        /// <summary>
        /// Keeps the A and B multiplier formula combos on the same index and stores the chosen
        /// multiplier in _formulaMult. Once both combos hold the same index, a repeat call sets
        /// nothing, so a change event raised by the copy ends the chain.
        /// </summary>
        private void OnMultFormula_SelectedIndexChanged(object sender, EventArgs a)
        {
            var selectedFormula = (ComboBox)sender;

            // Selection changes made while _selfUpdate is locked are ignored.
            if (_selfUpdate.Locked)
                return;

            // The item-count test matters because setting an index beyond a combo's items throws.
            // A combo with fewer entries keeps its current selection.
            if (_aMultFormula.ComboBox.SelectedIndex != selectedFormula.SelectedIndex
                && _aMultFormula.ComboBox.Items.Count > selectedFormula.SelectedIndex)
            {
                _aMultFormula.ComboBox.SelectedIndex = selectedFormula.SelectedIndex;
            }

            if (_bMultFormula.ComboBox.SelectedIndex != selectedFormula.SelectedIndex
                && _bMultFormula.ComboBox.Items.Count > selectedFormula.SelectedIndex)
            {
                _bMultFormula.ComboBox.SelectedIndex = selectedFormula.SelectedIndex;
            }

            // Update formula mult
            var selectedItem = (DataItem<double>)selectedFormula.SelectedItem;
            _formulaMult = selectedItem.Value;


            // The first signal is raised while the self-update lock is held. The second one, after
            // validation and the tooltip refresh, is raised without it.
            using (_selfUpdate.CreateLock())
            {
                _updateCalcsSignal.Signal();
            }

            ValidateMultiplier();
            UpdateMultFormulaTooltips();
            _updateCalcsSignal.Signal();
        }


        /// <summary>
        /// Both combos show A's value, for example "Mult: 2.5". The change handler keeps the two
        /// selections in step.
        /// </summary>
        private void UpdateMultFormulaTooltips()
        {
            var selectedItemA = (DataItem<double>)_aMultFormula.ComboBox.SelectedItem;
            toolTip.SetToolTip(_aMultFormula.ComboBox, "Mult: " + selectedItemA.Value);
            toolTip.SetToolTip(_bMultFormula.ComboBox, "Mult: " + selectedItemA.Value);
        }

        /// <summary>
        /// True only for the Flow and WeightedDifference methods, when both legs have a positive
        /// notional quantity (quantity times contract multiplier) and the two notionals differ. For
        /// example, buy 100 × 1 and sell 10 × 10 gives 100 and 100, so false; selling 20 × 10 gives
        /// 200, so true.
        /// </summary>
        private bool IsWeightedDifference()
        {
            var spreadMethod = Method;
            switch (spreadMethod)
            {
                case SpreadMethod.Flow:
                case SpreadMethod.WeightedDifference:
                    // Unparsable quantity text becomes 0, which makes the result false.
                    double buyQty = _utils.ParseLongOrDefault(txtBuyQty.Text, 0);
                    double sellQty = _utils.ParseLongOrDefault(txtSellQty.Text, 0);
                    var buyInfo = DataManager.GetInfoOrDefault(cmbBuySymbol.Text.Trim());
                    var sellInfo = DataManager.GetInfoOrDefault(cmbSellSymbol.Text.Trim());
                    buyQty*= buyInfo.ContractMultiplier;
                    sellQty*= sellInfo.ContractMultiplier;
                    // The 0.00001 margin absorbs floating-point noise in the positive and unequal
                    // tests.
                    return buyQty > 0.00001 && sellQty > 0.00001 && Math.Abs(buyQty - sellQty) > 0.00001;

            }

            return false;
        }

        /// <summary>
        /// Exchanges two variables through a temporary copy.
        /// </summary>
        private void Swap<T>(ref T a, ref T b)
        {
            T tempA = a;
            a = b;
            b = tempA;
        }

        /// <summary>
        /// The stop-coefficient item is disabled on protocol versions below 46 and for the cross
        /// strategy. Its tick always mirrors whether the stop panel is visible before the menu
        /// drops below the button.
        /// </summary>
        private void btnCoefficientMenu_Click(object sender, EventArgs e)
        {
            if (ClientManager.RobotClient.ProtocolVersion < 46 ||
                Strategy == UiStrategy.SpreadMakerCross)
            {
                tsiSetStopCoefficient.Enabled = false;
            }
            tsiSetStopCoefficient.Checked = pnlStopCoef.Visible;
            ctxCoefficientOptions.Show(btnCoefficientOptions, 0, btnCoefficientOptions.Height);
        }

        /// <summary>
        /// The item's tick state becomes the stop-coefficient panel's visibility.
        /// </summary>
        private void tsiSetStopCoefficient_Click(object sender, EventArgs e)
        {
            var enabled = tsiSetStopCoefficient.Checked;
            pnlStopCoef.Visible = enabled;
        }

        /// <summary>
        /// Client height becomes the lowest bottom edge of the three panels plus 7 and 37 pixels of
        /// margin. For example, bottoms of 300, 320 and 310 give 364. Width is kept.
        /// </summary>
        private void tlpMain_Resize(object sender, EventArgs e)
        {

            int newClientHeight = (new[]
            {
                pnlUnderlyingQty.Bottom,
                pnlSellUnderlyingQty.Bottom,
                pnlAboutStrategy.Bottom,
            }).Max() + 7 + 37;

            ClientSize = new Size(ClientSize.Width, newClientHeight);
        }

        /// <summary>
        /// Builds a new menu on each click. It lists the methods currently in the combo as ticked,
        /// then the hidden ones as unticked, then a separator and an item that hides the whole
        /// field.
        /// </summary>
        private void btnSpreadMethodOptions_Click(object sender, EventArgs e)
        {
            var mnu = new ContextMenuStrip();

            foreach (DataItem<SpreadMethod> item in cmbMethod.Items)
            {
                var tsi = new ToolStripMenuItem();
                tsi.Text = string.Format(Properties.Resources.ShowX, item.Description);
                // The tag carries the method and its description, so the click handler can move
                // the entry between the combo and the hidden dictionary.
                tsi.Tag = item;
                tsi.CheckOnClick = true;
                tsi.Click += OnShowSpreadMethodClick;
                tsi.Checked = true;

                mnu.Items.Add(tsi);
            }
            foreach (var pair in _hiddenSpreadMethods)
            {
                var tsi = new ToolStripMenuItem();
                tsi.Text = string.Format(Properties.Resources.ShowX, pair.Value);
                // Hidden entries are rebuilt from the dictionary's key and description, since they
                // are not in the combo.
                tsi.Tag = new DataItem<SpreadMethod>(pair.Key, pair.Value);
                tsi.CheckOnClick = true;
                tsi.Click += OnShowSpreadMethodClick;
                tsi.Checked = false;

                mnu.Items.Add(tsi);
            }

            mnu.Items.Add(new ToolStripSeparator());
            {
                var tsi = new ToolStripMenuItem();
                tsi.Text = string.Format(Properties.Resources.HideX, lblSpreadMethod.Text);
                // This item hides the spread-method field itself through _spreadMethodHc, not a
                // single method.
                tsi.Click += (sender2, e2) =>
                {
                    SetControlUserVisible(_spreadMethodHc, false);
                };
                {
                    mnu.Items.Add(tsi);
                }
                mnu.Show(btnSpreadMethodOptions, 0, btnSpreadMethodOptions.Height);
            }
        }
        /// <summary>
        /// CheckOnClick has already toggled the tick when Click fires, so Checked is the new state.
        /// Ticked removes the method from the hidden set, unticked adds it, then the combo is
        /// rebuilt.
        /// </summary>
        private void OnShowSpreadMethodClick(object sender, EventArgs e)
        {
            var tsi = (ToolStripMenuItem)sender;
            var item = ((DataItem<SpreadMethod>)tsi.Tag);
            if (tsi.Checked)
            {
                _hiddenSpreadMethods.Remove(item.Value);
            }
            else
            {
                // The indexer overwrites an existing key, so hiding a method twice does not throw.
                _hiddenSpreadMethods[item.Value] = item.Description;
            }
            UpdateCmbSpreadMethod();
        }

        private void btnBuyFinancialOptions_Click(object sender, EventArgs e)
        {
            // The buy and sell buttons pass the same HiddeableControl, so the menu acts on one
            // shared field record.
            ShowFieldOptionsMenu(lblBuyFinancial, _financialLimitHc);
        }

        private void btnSellFinancialOptions_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblSellFinancial, _financialLimitHc);
        }

        private void btnGainLossOptions_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblCash, _gainLossHc);
        }

        // AssignHideableControlMemu already opens the field menu for these buttons.
        private void btnPartialQtyOptions_Click(object sender, EventArgs e) { }
        private void btnFirstTradeAsLimPriceOptions_Click(object sender, EventArgs e) { }
        private void btnJumpLimQtyTradesBuy_Click(object sender, EventArgs e) { }
        private void btnJumpLimQtyTradesSell_Click(object sender, EventArgs e) { }

        // The percentual and ignored (jump) quantity buttons open the partial and ignored
        // quantity menu under the button clicked.
        private void btnAskPQtyOptions_Click(object sender, EventArgs e) { ShowPartialAndIgnoredQtyOptions((Control)sender); }
        private void btnBidPQtyOptions_Click(object sender, EventArgs e) { ShowPartialAndIgnoredQtyOptions((Control)sender); }
        private void btnBuyJumpQtyOptions_Click(object sender, EventArgs e) { ShowPartialAndIgnoredQtyOptions((Control)sender); }
        private void btnSellJumpQtyOptions_Click(object sender, EventArgs e) { ShowPartialAndIgnoredQtyOptions((Control)sender); }

        private void btnSwap_Click(object sender, EventArgs e)
        {
            // Each text swap raises the controls' own change handlers.
            SwapLegs();
        }

        // The flat button shows a border only while the mouse is over it.
        private void btnSwap_MouseEnter(object sender, EventArgs e)
        {
            btnSwap.FlatAppearance.BorderSize = 1;
        }

        private void btnSwap_MouseLeave(object sender, EventArgs e)
        {
            btnSwap.FlatAppearance.BorderSize = 0;
        }

        /// <summary>
        /// Exchanges the buy and sell legs: symbols, underlying symbols, quantities and rates. The
        /// controls' change handlers then refresh what depends on them.
        /// </summary>
        private void SwapLegs()
        {
            SwapText(cmbBuySymbol, cmbSellSymbol);
            SwapText(cmbBuyUndSymbol, cmbSellUndSymbol);
            SwapText(txtBuyQty, txtSellQty);
            SwapText(txtBuyRate, txtSellRate);
            SwapText(txtBuyUndRate, txtSellUndRate);
        }

        private static void SwapText(Control a, Control b)
        {
            string text = a.Text;
            a.Text = b.Text;
            b.Text = text;
        }

        private void ShowPartialAndIgnoredQtyOptions(Control caller)
        {
            // The menu opens directly below the button that was clicked.
            ctxPartialAndIgnoredQtyOptions.Show(caller, 0, caller.Height);
        }

        // The ticks mirror the current state: which partial quantity is shown and whether the
        // ignored quantity is hidden.
        private void ctxPartialAndIgnoredQtyOptions_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            tsiPercentualPartialQty.Checked = PercentualPartialQtyVisible;
            tsiSetPartialQty.Checked = !PercentualPartialQtyVisible;
            // The ignored quantity counts as hidden only when both the buy and sell jump panels
            // are hidden.
            tsiHideIgnoredQty.Checked = !pnlBuyJumpQty.Visible && !pnlSellJumpQty.Visible;
        }

        private void btnBuyTolOptions_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblBuyTol, _pxTolHc);
        }

        private void btnSellTolOptions_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblSellTol, _pxTolHc);
        }

        private void btnMaxReplacementOptions_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblMaxReplacement, _maxReplacementHc);
        }


        private void btnSpreadCloseIntervalOptions_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblSpreadCloseInterval, _spreadCloseIntervalHc);
        }

        private void btnBuyMaxVolumeParticipationOptions_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblBuyMaxVolumeParticipation, _maxVolumeParticipationHc);
        }

        private void btnSellMaxVolumeParticipationOptions_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblSellMaxVolumeParticipation, _maxVolumeParticipationHc);
        }

        private void btnMinQtyOptions_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblMinQty, _minQtyHc);
        }




        /// <summary>
        /// The menu's Tag holds the HiddeableControl the hide item acts on. It is replaced on every
        /// call, so it always refers to the field whose button opened the menu last.
        /// </summary>
        private void ShowFieldOptionsMenu(Control caller, HiddeableControl hc)
        {
            tsiHideField.Text = string.Format(Properties.Resources.HideX, hc.DisplayName);
            ctxFieldOptions.Tag = hc;
            ctxFieldOptions.Show(caller, 0, caller.Height);
        }

        private void nudBuyMaxVolumeParticipation_ValueChanged(object sender, EventArgs e)
        {
            // The buy and sell participation spinners run the same refresh sequence, since each
            // depends on both values.
            UpdateVolumePartic();
            UpdateCoefWouldVisibility();

            UpdateJumpLimPrices();
            UpdateJumpLimQtyTrades();
        }

        private void nudSellMaxVolumeParticipation_ValueChanged(object sender, EventArgs e)
        {
            UpdateVolumePartic();
            UpdateCoefWouldVisibility();

            UpdateJumpLimPrices();
            UpdateJumpLimQtyTrades();
        }

        /// <summary>
        /// Does nothing if the user has hidden the add-directs field. Otherwise a non-zero
        /// participation on either side shows it, and zero on both hides it as system-invisible.
        /// For example, buy 0 and sell 5 shows it.
        /// </summary>
        private void UpdateVolumePartic()
        {
            if (!_addDirectsHc.UserVisible) return;

            if (nudBuyMaxVolumeParticipation.Value != 0 || nudSellMaxVolumeParticipation.Value != 0)
            {
                SetControlUserVisible(_addDirectsHc, true);
            }
            else
            {
                SetControlSystemInvisible(_addDirectsHc);
            }
        }

        /// <summary>
        /// The new width is copied from the current size, so only height decides. Height grows at
        /// once but shrinks only when it is more than 6 pixels smaller. For example, with height
        /// 400, an area bottom of 390 gives 394 and keeps it, while 389 gives 393 and resizes.
        /// </summary>
        private void OnGridLayoutAreaUpdated(object sender, Rectangle area)
        {
            var updatedSize = new Size(ClientSize.Width, area.Bottom + 4);
            if (updatedSize.Width > ClientSize.Width || updatedSize.Width < ClientSize.Width - 6 ||
                updatedSize.Height > ClientSize.Height || updatedSize.Height < ClientSize.Height - 6)
            {
                ClientSize = updatedSize;
                // The parent order form is asked to relayout and repaint after the child changes
                // size.
                if (ParentFrmOrder != null)
                {
                    ParentFrmOrder.ScheduleUpdateSize();
                    Refresh();
                    ParentFrmOrder.Refresh();
                }
            }
        }

        private void tsiSetPartialQty_Click(object sender, EventArgs e)
        {
            PercentualPartialQtyVisible = false;
        }

        private void tsiPercentualPartialQty_Click(object sender, EventArgs e)
        {
            PercentualPartialQtyVisible = true;
        }

        /// <summary>
        /// Each partial-quantity spinner must be greater than zero only while it is both enabled
        /// and visible. Otherwise its error is cleared, so a hidden zero never blocks the form.
        /// </summary>
        private void ValidateBidAskPQty()
        {
            if (nudAskPQty.Enabled && nudAskPQty.Visible)
            {
                _errorValidator.ValidateDecimal(nudAskPQty, Validator.Compare.IsGreater, 0);
            }
            else
            {
                _errorValidator.ValidateSuccess(nudAskPQty);
            }

            if (nudBidPQty.Enabled && nudBidPQty.Visible)
            {
                _errorValidator.ValidateDecimal(nudBidPQty, Validator.Compare.IsGreater, 0);
            }
            else
            {
                _errorValidator.ValidateSuccess(nudBidPQty);
            }
        }

        /// <summary>
        /// Percentual partial quantity is allowed only for the Flow, Fixed and Corrected methods.
        /// Any other method switches it off, and the setter is called only when that is a change.
        /// </summary>
        private void CheckPartialQtyOptions()
        {
            var spreadMethod = Method;
            switch (spreadMethod)
            {
                case SpreadMethod.Flow:
                case SpreadMethod.Fixed:
                case SpreadMethod.Corrected:
                    break;

                default:
                    if (PercentualPartialQtyVisible)
                        PercentualPartialQtyVisible = false;
                    break;
            }
        }

        /// <summary>
        /// Warns when the sell max limit is positive but the sell price limit is empty. The warning
        /// can be ignored for the group. The same constant identifies it for removal, so repeated
        /// calls never stack duplicates. ParentFrmOrder must be set.
        /// </summary>
        private void ValidateSellPriceLimit()
        {

            if (nudSellMaxPriceLimit.Value > 0 && string.IsNullOrEmpty(nudSellPriceLimit.Text))
            {
                ParentFrmOrder.UcWarning.AddWarning(SELL_PRICELIMIT_INVERT_WITHOUT_NORMAL_PRICELIMIT, UcWarning.WarningOptions.AllowIgnoreOnGroup, string.Format(Properties.Resources.XFilledButYNotFilledVerify, lblSellMaxPriceLimit.Text, lblSellPriceLimit.Text));
            }
            else
            {
                ParentFrmOrder.UcWarning.RemoveWarning(SELL_PRICELIMIT_INVERT_WITHOUT_NORMAL_PRICELIMIT);
            }
        }

        /// <summary>
        /// Buy-side counterpart: a positive min limit with an empty buy price limit raises a
        /// warning under its own key, and any other state removes it.
        /// </summary>
        private void ValidateBuyPriceLimit()
        {

            if (nudBuyMinPriceLimit.Value > 0 && string.IsNullOrEmpty(nudBuyPriceLimit.Text))
            {
                ParentFrmOrder.UcWarning.AddWarning(BUY_PRICELIMIT_INVERT_WITHOUT_NORMAL_PRICELIMIT, UcWarning.WarningOptions.AllowIgnoreOnGroup, string.Format(Properties.Resources.XFilledButYNotFilledVerify, lblBuyMinPriceLimit.Text, lblBuyPriceLimit.Text));
            }
            else
            {
                ParentFrmOrder.UcWarning.RemoveWarning(BUY_PRICELIMIT_INVERT_WITHOUT_NORMAL_PRICELIMIT);
            }
        }

        private void nudSellMaxPriceLimit_ValueChanged(object sender, EventArgs e)
        {
            ValidateSellPriceLimit();
        }

        private void nudBuyMinPriceLimit_ValueChanged(object sender, EventArgs e)
        {
            ValidateBuyPriceLimit();
        }

        private void nudAskPQty_ValueChanged(object sender, EventArgs e)
        {
            ValidateBidAskPQty();
        }

        private void nudBidPQty_ValueChanged(object sender, EventArgs e)
        {
            ValidateBidAskPQty();
        }

        /// <summary>
        /// After a buy price limit change, the partial quantities and the warning are rechecked.
        /// When a min limit is set, it must be less than the price limit. For example, min 10 with
        /// price 12 passes, and min 15 with price 12 marks the min control.
        /// </summary>
        private void nudBuyPriceLimit_ValueChanged(object sender, EventArgs e)
        {
            ValidateBidAskPQty();
            ValidateBuyPriceLimit();

            if (nudBuyMinPriceLimit.Value > 0)
            {
                UpdateCompareFields(nudBuyMinPriceLimit, Validator.Compare.IsLess, nudBuyPriceLimit, lblBuyMinPriceLimit.Text, lblBuyPriceLimit.Text);
            }
        }

        private void nudSellPriceLimit_ValueChanged(object sender, EventArgs e)
        {
            ValidateBidAskPQty();
            ValidateSellPriceLimit();

            if (nudSellMaxPriceLimit.Value > 0)
            {
                // On the sell side the max limit must be greater than the price limit, and the
                // error is placed on the max control.
                UpdateCompareFields(nudSellMaxPriceLimit, Validator.Compare.IsGreater, nudSellPriceLimit, lblSellMaxPriceLimit.Text, lblSellPriceLimit.Text);
            }
        }

        /// <summary>
        /// Validating repeats the cross-field comparison, but not the warning, which only the
        /// value-change path updates.
        /// </summary>
        private void nudSellPriceLimit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateBidAskPQty();

            if (nudSellMaxPriceLimit.Value > 0)
            {
                UpdateCompareFields(nudSellMaxPriceLimit, Validator.Compare.IsGreater, nudSellPriceLimit, lblSellMaxPriceLimit.Text, lblSellPriceLimit.Text);
            }
        }

        private void nudBuyPriceLimit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateBidAskPQty();

            if (nudBuyMinPriceLimit.Value > 0)
            {
                UpdateCompareFields(nudBuyMinPriceLimit, Validator.Compare.IsLess, nudBuyPriceLimit, lblBuyMinPriceLimit.Text, lblBuyPriceLimit.Text);
            }
        }

        /// <summary>
        /// The error is always placed on controlA. The comparison runs only when both controls are
        /// enabled, visible and have text; otherwise controlA's error is cleared.
        /// </summary>
        private void UpdateCompareFields(NumericUpDown controlA, Validator.Compare compare, NumericUpDown controlB, string nameA, string nameB)
        {
            if (controlA.Enabled && controlB.Enabled && controlA.Visible && controlB.Visible 
                && !string.IsNullOrEmpty(controlA.Text) && !string.IsNullOrEmpty(controlB.Text))
            {
                _errorValidator.ValidateDecimal(controlA, controlA.Value, compare,
                    controlB.Value, nameA, nameB);
            }
            else
            {
                _errorValidator.ValidateSuccess(controlA);
            }
        }

        /// <summary>
        /// Unparsable text becomes -1. When both fields are shown and filled, the second sigma
        /// tolerance must be below the coefficient. For example, 0.5 against 1.2 passes and 2
        /// against 1.2 fails.
        /// </summary>
        private void txtSigmaTol2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var val1 = _utils.ParseDecimalOrDefault(txtSigmaTol2.Text, -1);
            var val2 = _utils.ParseDecimalOrDefault(txtCoef.Text, -1);

            if (txtSigmaTol2.Enabled && txtCoef.Enabled && txtSigmaTol2.Visible && txtCoef.Visible
                && !string.IsNullOrEmpty(txtSigmaTol2.Text) && !string.IsNullOrEmpty(txtCoef.Text))
            {
                _errorValidator.ValidateDecimal(txtSigmaTol2, val1, Validator.Compare.IsLess,
                    val2, lblSigmaTol2.Text, lblCoefTitle.Text);

                // A zero value is then also run through the greater-than-zero check, which reports
                // it under the sigma tolerance title.
                if (val1 == 0)
                {
                    _errorValidator.ValidateDoubleWithName(txtSigmaTol2, txtSigmaTol2.Text,
                        Validator.Compare.IsGreater, 0, LorraLin.Interface.Core.Properties.Resources.SigmaTolTitle);
                }
            }
            else
            {
                _errorValidator.ValidateSuccess(txtSigmaTol2);
            }
        }

        private void nudAskPQty_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateBidAskPQty();
        }

        private void nudBidPQty_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateBidAskPQty();
        }

        private void nudBuyAdder_ValueChanged(object sender, EventArgs e)
        {
            // Adder changes only trigger recomputation; nothing is validated here.
            _updateCalcsSignal.Signal();
        }

        private void nudSellAdder_ValueChanged(object sender, EventArgs e)
        {
            _updateCalcsSignal.Signal();
        }

        private void cmbBuyBookDepth_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both depth combos are validated together before the proclaimed price is refreshed.
            ValidateBookDepths();
            UpdateProclaimPx();
        }

        private void cmbSellBookDepth_SelectedIndexChanged(object sender, EventArgs e)
        {
            ValidateBookDepths();
            UpdateProclaimPx();
        }

        /// <summary>
        /// Only editable columns are handled. Each enables the matching parent control under the
        /// MULTIPLE marker. RobotID passes true, and BuyQty, SellQty and every other column pass
        /// false.
        /// </summary>
        private void OnMultiEditColumnUpdated(object sender, MultiEditEventArgs e)
        {
            var monitor = "";
            if (e.Column.Editable)
            {
                switch (e.Column.Name)
                {
                    case "BuyQty":
                    case "SellQty":

                        monitor = VirtualOrderImporter.MULTIPLE;
                        ParentFrmOrder.EnableControl(e.Column.Name, monitor, false);
                        break;
                    case "RobotID":
                        monitor = VirtualOrderImporter.MULTIPLE;
                        ParentFrmOrder.EnableControl(e.Column.Name, monitor, true);
                        break;
                    default:
                        monitor = VirtualOrderImporter.MULTIPLE;
                        ParentFrmOrder.EnableControl(e.Column.Name, monitor, false);
                        break;
                }
            }

        }

        private void tsiExternalLink_Click(object sender, EventArgs e)
        {
            // Opens the DDE client modally, with a target name made of the coefficient label and
            // the parent form's caption.
            var frm = new LocalServer.FrmDdeClient();
            frm.Target = Properties.Resources.Coefficient + " - " + ParentFrmOrder.Text;
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Returns a new line, the option symbol, then the five greeks to four decimals, or "?"
        /// when ComputeGreeks reports failure. Sigma is narrowed to float for the calculation.
        /// </summary>
        private string GetGreeksText(OptionsCalculator calc, double sigma)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(Environment.NewLine + " {0}: ", calc.OptionSymbol);

            float delta;
            float gamma;
            float vega;
            float rho;
            float theta;
            var success = calc.ComputeGreeks(out delta, out gamma, out vega, out rho, out theta, (float) sigma);
            if (success)
            {
                sb.AppendFormat("Δ={0:N4} Γ={1:N4} ν={2:N4} ρ={3:N4} Θ={4:N4}  ",
                    delta,
                    gamma,
                    vega,
                    rho,
                    theta);
            }
            else
            {
                sb.AppendFormat("?  ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Selects the item whose value is nearest to mult in both combos. The strict less-than
        /// keeps the first of equal matches. For example, items 0.5, 1 and 2 with mult 1.4 give
        /// distances 0.9, 0.4 and 0.6, so index 1. An empty list or a NaN mult makes every
        /// comparison fail and returns false.
        /// </summary>
        private bool SetAMult(double mult)
        {
            int index = -1;
            double previousDiff = double.MaxValue;

            for (var i = 0; i < _aMultFormula.ComboBox.Items.Count; i++)
            {
                var kvp = (DataItem<double>)_aMultFormula.ComboBox.Items[i];
                double thisDiff = Math.Abs(kvp.Value - mult);
                if (thisDiff < previousDiff)
                {
                    index = i;
                    previousDiff = thisDiff;
                }
            }

            if (index != -1)
            {
                _aMultFormula.ComboBox.SelectedIndex = index;
                _bMultFormula.ComboBox.SelectedIndex = index;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks the stored tolerance that matches the order's method and returns its Inversible
        /// counterpart. A field equal to its type's MinValue counts as unset. Unset values and
        /// unlisted methods return double.MinValue.
        /// </summary>
        private double GetCoefficient(VirtualOrder vo)
        {
            switch (vo.SpreadMethod)
            {
                case SpreadMethod.Flow:
                case SpreadMethod.Corrected:
                case SpreadMethod.Difference:
                    if (vo.DifferenceTol != double.MinValue)
                        return vo.InversibleDifferenceTol;
                    break;

                case SpreadMethod.RevealedSpread:
                    if (vo.DifferenceTol != double.MinValue)
                        return vo.InversibleDifferenceTol;
                    break;

                case SpreadMethod.Fixed:
                    if (vo.DivisionTol != double.MinValue)
                        return vo.InversibleDivisionTol;
                    break;

                case SpreadMethod.RevealedRatio:
                case SpreadMethod.WeightedRatio:
                    // SigmaTol is tested against float.MinValue, unlike the double fields above.
                    if (vo.SigmaTol != float.MinValue)
                        return vo.InversibleSigmaTol;
                    break;
            }
            
            return double.MinValue;
        }

        private void CheckCoefficientUpdate()
        {
            if (_loadedVirtualOrder != null)
            {
                var spread = Coefficient;
                var coefficientReversed = GetCoefficient(_loadedVirtualOrder);
            }
            
        }

        private List<Feeding.IUiSecurity> EnumerateBuyUnderlyings(object sender)
        {
            // Buy and sell enumerators differ only in which leg's symbol they read.
            return EnumerateUnderlyings(cmbBuySymbol);
        }

        private List<Feeding.IUiSecurity> EnumerateSellUnderlyings(object sender)
        {
            return EnumerateUnderlyings(cmbSellSymbol);
        }

        /// <summary>
        /// An unknown symbol gives an empty list. Otherwise it adds the underlying symbol, the BMF
        /// underlying, the index and then each forced underlying, in that order, without removing
        /// repeats.
        /// </summary>
        private List<Feeding.IUiSecurity> EnumerateUnderlyings(ComboBox cmb)
        {
            var l = new List<Feeding.IUiSecurity>();
            var stockInfo = DataManager.GetInfo(cmb.Text.Trim());
            if (stockInfo == null)
            {
                return l;
            }

            // Add underlyings to list
            if (!string.IsNullOrEmpty(stockInfo.UnderlyingSymbol))
            {
                AddUiSecurityToListOrPrintError(l, stockInfo.UnderlyingSymbol);
            }
            if (!string.IsNullOrEmpty(stockInfo.UnderlyingSymbolBMF))
            {
                AddUiSecurityToListOrPrintError(l, stockInfo.UnderlyingSymbolBMF);
            }
            if (!string.IsNullOrEmpty(stockInfo.UnderlyingIndex))
            {
                AddUiSecurityToListOrPrintError(l, stockInfo.UnderlyingIndex);
            }

            if (stockInfo.ForcedUnderlyings.Count != 0)
            {
                foreach (var item in stockInfo.ForcedUnderlyings)
                {
                    AddUiSecurityToListOrPrintError(l, item);
                }
            }

            return l;
        }

        /// <summary>
        /// Securities the feed cannot resolve are logged and skipped, so the list may hold fewer
        /// entries than there are symbols.
        /// </summary>
        private void AddUiSecurityToListOrPrintError(List<Feeding.IUiSecurity> l, string symbol)
        {
            var uiSec = Feeding.FeedDataMngr.GetUiSecurity(symbol);
            if (uiSec != null)
            {
                l.Add(uiSec);
            }
            else
            {
                Logging.Log.Error("Could not find Security for underlying '{0}'", symbol);
            }
        }
    }
}
