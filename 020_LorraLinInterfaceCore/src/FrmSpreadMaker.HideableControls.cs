/*
 * Registers the spread-maker form's optional fields as hideable groups, binds their option buttons
 * to a shared field-options menu, and refreshes labels and the spread formula widgets.
 * InitHideableControls creates each group from a key, a display title and the controls shown or
 * hidden together, stores it in a field, then attaches click handlers that open the options menu
 * for that group. The hide menu items act on the group carried in ctxFieldOptions.Tag or on a
 * named group field. UpdateWeightedDiffMultFormula builds the A and B multiplier choices from leg
 * quantities and contract multipliers, then selects and records the A multiplier.
 */
using EFMsgs;
using LorraLin.Common;
using LorraLin.Logging;
using System;
using System.Windows.Forms;
using LorraLin.Interface.Core.Properties;
using LorraLin.Common.Utils;
using static LorraLin.Interface.Core.FrmSpreadMaker;

namespace LorraLin.Interface.Core {
    internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm {

        /// <summary>
        /// Registers every hideable group and its menu buttons. A sub-editor of a multi-edit that
        /// is also replacing returns at once, so none of the group fields below are assigned and no
        /// menu handlers are attached in that case.
        /// </summary>
        private void InitHideableControls() {
            var hasParent = ParentFrmOrder is not null;
            var isMultiEditSub = hasParent && ParentFrmOrder!.IsMultiEdit && !ParentFrmOrder.IsMultiEditMaster;
            var isReplacing = hasParent && ParentFrmOrder!.IsReplacing;
            if (isReplacing && isMultiEditSub) return;

            // Title for the conservative price limit group: the PriceLimitTitle resource, a space,
            // then the Conservative resource in lower case.
            var priceLimitTitle = LorraLin.Interface.Core.Properties.Resources.PriceLimitTitle + " " +
                                  LorraLin.Interface.Core.Properties.Resources.Conservative.ToLower();

            // Each call passes a key string, a title and the controls that hide together. The
            // result is kept in a field so the menu bindings and later visibility calls can refer
            // to the group. For checkbox options, the options button belongs to the group, so it
            // hides along with its checkbox.
            _invertHc = AddHiddeableControl("InvertSpread", chkInvert.Text, new Control[] { chkInvert, btnInvertOptions });
            _compensateCoefHc = AddHiddeableControl("CompensateCoef", chkCompensateCoef.Text,
                new Control[] { chkCompensateCoef, btnCompensateCoefOptions });
            _addDirectsHc = AddHiddeableControl("AddDirects", chkAddDirects.Text,
                new Control[] { chkAddDirects, btnAddDirectsOptions });
            _respectBookDepthHc = AddHiddeableControl("RespectBookDepth", chkRespectBookDepth.Text,
                new Control[] { chkRespectBookDepth, btnRespectBookDepthOptions });
            _proclaimHc = AddHiddeableControl("Proclaim", chkProclaim.Text, new Control[] { chkProclaim, btnProclaimOptions });
            _execOnlyOnPriceHc = AddHiddeableControl("ExecOnlyOnPrice", chkExecOnlyOnPrice.Text,
                new Control[] { chkExecOnlyOnPrice, btnExecOnlyOnPriceOptions });
            _onlyTopOfferHc = AddHiddeableControl("OnlyTopOffer", chkOnlyTopOffer.Text,
                new Control[] { chkOnlyTopOffer, btnOnlyTopOfferOptions });
            _followProclaimHc = AddHiddeableControl("FollowProclaim", chkFollowProclaim.Text,
                new Control[] { chkFollowProclaim, btnFollowProclaimOptions });
            _useLargerLotMarginHc = AddHiddeableControl("UseLargerLotMargin", chkUseLargerLotMargin.Text,
                new Control[] { chkUseLargerLotMargin, btnUseLargerLotMarginOptions });
            _proclaimExtraOrderHc = AddHiddeableControl("ProclaimExtraOrder", chkProclaimExtraOrder.Text,
                new Control[] { chkProclaimExtraOrder, btnProclaimExtraOrderOptions });
            _keepExtraOrderHc = AddHiddeableControl("KeepExtraOrder", chkKeepExtraOrder.Text,
                new Control[] { chkKeepExtraOrder, btnKeepExtraOrderOptions });
            _notCancelProclaimOfferHc = AddHiddeableControl("NotCancelProclaimOffer", chkNotCancelProclaimOffer.Text,
                new Control[] { chkNotCancelProclaimOffer, btnNotCancelProclaimOfferOptions });
            // The key string differs from the pattern of the other keys and is used exactly as
            // written; the title comes from a resource rather than the checkbox text.
            _spreadTwapEfafectHc = AddHiddeableControl("SpreadTwapEfafectHc", Resources.SpreadTwapEffect,
                                                        new Control[] { chkSpreadTwapEffect, btnSpreadTwapEfafectOptions });
            _maintainPriceHc = AddHiddeableControl("MaintainPrice", chkMaintainPrice.Text, new Control[] { chkMaintainPrice, btnMaintainPriceOptions });
            _ignoreTunnelHc = AddHiddeableControl("IgnoreTunnel", chkIgnoreTunnel.Text, new Control[] { chkIgnoreTunnel, btnIgnoreTunnelOptions });
            _agressiveProclaimHc = AddHiddeableControl("AggressiveProclaim", chkAggressiveProclaim.Text, new Control[] { chkAggressiveProclaim, btnAggressiveProclaim });

            _jumpLimPricesHc = AddHiddeableControl("JumpLimPrices", chkJumpLimPrices.Text, new Control[] { chkJumpLimPrices, btnJumpLimPrices });
            _keepAveragePriceHc = AddHiddeableControl("KeepAveragePrice", Resources.KeepAveragePriceCashTitle, new Control[] { chkKeepAveragePrice, btnKeepAveragePrice });
            _suspendSpreadCloseHc = AddHiddeableControl("SuspendSpreadClose", Resources.SuspendSpreadCloseTitle, new Control[] { chkSuspendSpreadClose, btnSuspendSpreadClose });

            // Uses the FINANCIAL_LIM_HC constant as key instead of a literal; the buy and sell
            // panels form a single group, so they are hidden or shown together.
            _financialLimitHc = AddHiddeableControl(FINANCIAL_LIM_HC, Resources.CashQty, new Control[] { pnlBuyFinancial, pnlSellFinancial });
            _gainLossHc = AddHiddeableControl("GainLoss", Resources.CashGainLoss, new Control[] { flpCash });
            _maxReplacementHc = AddHiddeableControl("MaxReplacement", lblMaxReplacement.Text, new Control[] { flpMaxReplacement });
            _suspendTimeHc = AddHiddeableControl("SuspendTime", lblSuspendTime.Text, new Control[] { flpSuspendTime });
            _pxTolHc = AddHiddeableControl("ShortLegTol", Resources.MaxMissLegPx, new Control[] { pnlBuyTol, pnlSellTol });
            _maxVolumeParticipationHc = AddHiddeableControl("MaxVolumeParticipation", Resources.MaxQtyPartic, new Control[] { pnlBuyMaxVolumeParticipation, pnlSellMaxVolumeParticipation });
            _spreadCloseIntervalHc = AddHiddeableControl("SpreadCloseInterval", lblSpreadCloseInterval.Text, new Control[] { flpSpreadCloseInterval });
            _spreadCloseIncrementHc = AddHiddeableControl("SpreadCloseIncrement", lblSpreadCloseIncrement.Text, new Control[] { flpSpreadCloseIncrement });
            _coefWouldHc = AddHiddeableControl("CoefWould", lblCoefWould.Text, new Control[] { flpCoefWould });
            _priceLimitHc = AddHiddeableControl("PriceLimit", priceLimitTitle, new Control[] { pnlBuyPriceLimit, pnlSellPriceLimit });
            _priceLimitHcInv = AddHiddeableControl("PriceLimitInv", Resources.PriceLimitTitleInverse, new Control[] { pnlBuyMinPriceLimit, pnlSellMaxPriceLimit });
            _missLegQtyHc = AddHiddeableControl("MissLegQty", lblBuyMissLegQty.Text, new Control[] { pnlBuyMissLegQty, pnlSellMissLegQty });
            _ignoredQtyHc = AddHiddeableControl("IgnoredQty", lblBuyJumpQty.Text, new Control[] { pnlBuyJumpQty, pnlSellJumpQty });
            _partialMissLegQtyHc = AddHiddeableControl("PartialMissLegQty", Resources.PartialMissLegQty, new Control[] { pnlBuyPartialMissLegQty, pnlSellPartialMissLegQty });
            _spreadMethodHc = AddHiddeableControl("SpreadMethod", lblSpreadMethod.Text, new Control[] { pnlSpreadMethod });
            _undSymbolHc = AddHiddeableControl("UndSymbol", Resources.UnderlyingSymbol8, new Control[] { pnlBuyUndSymbol, pnlSellUndSymbol });
            _pxAdderHc = AddHiddeableControl("PxAdder", Resources.SumToPx, new Control[] { flpBuyAdder, flpSellAdder });
            _pxUnderlyingAdderHc = AddHiddeableControl("PxUnderlyingAdder", Resources.SumToUnderlyingPx, new Control[] { pnlBuyUnderlyingAdder, pnlSellUnderlyingAdder });
            // The key is "BuyRate" even though the group holds both the buy and sell rate panels;
            // the same holds for the next three keys.
            _rateHc = AddHiddeableControl("BuyRate", Resources.YearlyRateAbrev10, new Control[] { pnlBuyRate, pnlSellRate });
            _undRateHc = AddHiddeableControl("BuyUndRate", Resources.YearlyRateUndAbrev10, new Control[] { pnlBuyUndRate, pnlSellUndRate });
            _workDaysHc = AddHiddeableControl("BuyWorkDays", Resources.WorkDaysAbrev8, new Control[] { pnlBuyWorkDays, pnlSellWorkDays });
            _undWorkDaysHc = AddHiddeableControl("BuyUndWorkDays", Resources.WorkDaysUndAbrev10, new Control[] { pnlBuyUndWorkDays, pnlSellUndWorkDays });
            _minQtyHc = AddHiddeableControl("MinQty", Resources.SellMinQtyTitle, new Control[] { flpMinQty, btnMinQtyOptions });
            _firstTradeAsLimPriceHc = AddHiddeableControl("FirstTradeAsLimPrice", Resources.FirstTradeAsLimPriceTitle, new Control[] { flpFirstTradeAsLimPrice, btnFirstTradeAsLimPriceOptions });
            _jumpLimQtyTradesHc = AddHiddeableControl("JumpLimQtyTrades", Resources.JumpLimQtyTradesTitle, new Control[] { pnlJumpLimQtyTradesBuy, pnlJumpLimQtyTradesSell });
            _changeIntervalHc = AddHiddeableControl("ChangeInterval", Resources.ChangeIntervalTitle, new Control[] { flpChangeInterval, btnChangeInterval });
            _bookDepthHc = AddHiddeableControl("BookDepth", Resources.BookDepthAbrev12, new Control[] { pnlBuyBookDepth, pnlSellBookDepth });
            _partialQtyHc = AddHiddeableControl("PartialQty", Resources.PartialQty8, new Control[] { flpPartialQty });
            _maxExposureHc = AddHiddeableControl("MaxExposure", Resources.NumberOfSubdivisions, new Control[] { flpMaxExposure });
            _oppositeClientHc = AddHiddeableControl("Client2", Resources.Client + " " + Resources.Opposite, new Control[] { flpClient2 });
            // Both key and title are the literal "Vol2", not a resource string.
            _sigmaTolHc = AddHiddeableControl("Vol2", "Vol2", new Control[] { flpSigmaTol2 });

            // Buy and sell option buttons map to the same group, so hiding the field from either
            // side hides both sides' panels.
            AssignHideableControlMemu(btnBuyMissLegQtyOptions, _missLegQtyHc);
            AssignHideableControlMemu(btnSellMissLegQtyOptions, _missLegQtyHc);
            AssignHideableControlMemu(btnBuyPartialMissLegQtyOptions, _partialMissLegQtyHc);
            AssignHideableControlMemu(btnSellPartialMissLegQtyOptions, _partialMissLegQtyHc);
            AssignHideableControlMemu(btnBuyPriceLimitOptions, _priceLimitHc);
            AssignHideableControlMemu(btnSellPriceLimitOptions, _priceLimitHc);
            AssignHideableControlMemu(btnBuyMinPriceLimitOptions, _priceLimitHcInv);
            AssignHideableControlMemu(btnSellMaxPriceLimitOptions, _priceLimitHcInv);
            AssignHideableControlMemu(btnBuyUndSymbolOptions, _undSymbolHc);
            AssignHideableControlMemu(btnSellUndSymbolOptions, _undSymbolHc);
            AssignHideableControlMemu(btnBuyAdder, _pxAdderHc);
            AssignHideableControlMemu(btnSellAdder, _pxAdderHc);
            AssignHideableControlMemu(btnBuyUnderlyingAdder, _pxUnderlyingAdderHc);
            AssignHideableControlMemu(btnSellUnderlyingAdder, _pxUnderlyingAdderHc);
            AssignHideableControlMemu(btnJumpLimQtyTradesBuy, _jumpLimQtyTradesHc);
            AssignHideableControlMemu(btnJumpLimQtyTradesSell, _jumpLimQtyTradesHc);
            AssignHideableControlMemu(btnChangeInterval, _changeIntervalHc);
            AssignHideableControlMemu(btnPartialQtyOptions, _partialQtyHc);
            AssignHideableControlMemu(btnBuyBookDepth, _bookDepthHc);
            AssignHideableControlMemu(btnSellBookDepth, _bookDepthHc);
            AssignHideableControlMemu(btnMaxExposure, _maxExposureHc);
            AssignHideableControlMemu(btnClient2, _oppositeClientHc);
            AssignHideableControlMemu(btnSuspendTimeOptions, _suspendTimeHc);
            AssignHideableControlMemu(btnInvertOptions, _invertHc);
            AssignHideableControlMemu(btnCompensateCoefOptions, _compensateCoefHc);
            AssignHideableControlMemu(btnAddDirectsOptions, _addDirectsHc);
            AssignHideableControlMemu(btnRespectBookDepthOptions, _respectBookDepthHc);
            AssignHideableControlMemu(btnProclaimOptions, _proclaimHc);
            AssignHideableControlMemu(btnExecOnlyOnPriceOptions, _execOnlyOnPriceHc);
            AssignHideableControlMemu(btnOnlyTopOfferOptions, _onlyTopOfferHc);
            AssignHideableControlMemu(btnFollowProclaimOptions, _followProclaimHc);
            AssignHideableControlMemu(btnUseLargerLotMarginOptions, _useLargerLotMarginHc);
            AssignHideableControlMemu(btnProclaimExtraOrderOptions, _proclaimExtraOrderHc);
            AssignHideableControlMemu(btnKeepExtraOrderOptions, _keepExtraOrderHc);
            AssignHideableControlMemu(btnNotCancelProclaimOfferOptions, _notCancelProclaimOfferHc);
            AssignHideableControlMemu(btnFirstTradeAsLimPriceOptions, _firstTradeAsLimPriceHc);
            AssignHideableControlMemu(btnSpreadTwapEfafectOptions, _spreadTwapEfafectHc);
            AssignHideableControlMemu(btnMaintainPriceOptions, _maintainPriceHc);
            AssignHideableControlMemu(btnIgnoreTunnelOptions, _ignoreTunnelHc);
            AssignHideableControlMemu(btnAggressiveProclaim, _agressiveProclaimHc);

            AssignHideableControlMemu(btnJumpLimPrices, _jumpLimPricesHc);
            AssignHideableControlMemu(btnKeepAveragePrice, _keepAveragePriceHc);
            AssignHideableControlMemu(btnSuspendSpreadClose, _suspendSpreadCloseHc);
            AssignHideableControlMemu(btnBuyRateOptions, _rateHc);
            AssignHideableControlMemu(btnSellRateOptions, _rateHc);
            AssignHideableControlMemu(btnBuyUndRateOptions, _undRateHc);
            AssignHideableControlMemu(btnSellUndRateOptions, _undRateHc);
            AssignHideableControlMemu(btnBuyWorkDaysOptions, _workDaysHc);
            AssignHideableControlMemu(btnSellWorkDaysOptions, _workDaysHc);
            AssignHideableControlMemu(btnBuyUndWorkDaysOptions, _undWorkDaysHc);
            AssignHideableControlMemu(btnSellUndWorkDaysOptions, _undWorkDaysHc);
            // Below protocol version 91 the TWAP-effect group is hidden through
            // SetControlSystemInvisible, which is a separate path from the user hide done through
            // SetControlUserVisible.
            var protocol = ProtocolVersion;

            if (protocol < 91) {
                SetControlSystemInvisible(_spreadTwapEfafectHc);
            }

            // These refresh calls run last, once every group field above has been assigned.
            UpdateCoefWouldVisibility();
            UpdatePriceLimitInvVisibility();
            UpdateJumpLimQtyTrades();
            UpdateJumpLimPrices();

            // Trace of the invert checkbox state as it stands after setup.
            Log.Trace("FrmSpreadMaker() - chkInvert.Checked={0}  chkInvert.Visible={1}", chkInvert.Checked, chkInvert.Visible);
        }

        /// <summary>
        /// Wraps the click in a lambda that captures both the button and the group, so the menu
        /// opens anchored to the clicked button for that group. Each call adds a handler, so
        /// calling it twice for the same button would open the menu twice.
        /// </summary>
        private void AssignHideableControlMemu(Button button, HiddeableControl hc) {
            button.Click += (sender, e) => {
                ShowFieldOptionsMenu(button, hc);
            };
        }



        /// <summary>
        /// For the cross strategy the first client label reads "Client 1 - Pivot"; otherwise it
        /// reads just the client title. The second client label is set to "Client 2 - Opposite" in
        /// both cases.
        /// </summary>
        private void UpdateClientLabel() {
            var isCross = Strategy == UiStrategy.SpreadMakerCross;
            lblClient2.Text = Resources.Client + " 2 - " + Resources.Opposite;
            if (isCross) {
                lblClient.Text = Resources.Client + " 1 - " + Resources.Pivot;
            } else {
                lblClient.Text = Resources.Client;
            }
        }

        /// <summary>
        /// The cross strategy uses the plain change-interval title; every other strategy gets the
        /// stiff multileg title.
        /// </summary>
        private void UpdateChangeIntervalLabel() {
            var isCross = Strategy == UiStrategy.SpreadMakerCross;
            if (isCross) {
                lblChangeInterval.Text = Resources.ChangeIntervalTitle;
            } else {
                lblChangeInterval.Text = Resources.ChangeIntervalStiffMultilegTitle;
            }
        }


        /// <summary>
        /// Hides whichever group opened the options menu. This requires ctxFieldOptions.Tag to hold
        /// a HiddeableControl when the item is clicked; any other type fails the cast.
        /// </summary>
        private void tsiHideField_Click(object sender, EventArgs e) {
            var hc = (HiddeableControl)ctxFieldOptions.Tag;
            SetControlUserVisible(hc, false);
        }

        /// <summary>
        /// Visibility is set to the opposite of the item's Checked state, so a checked item means
        /// the ignored-quantity panels are hidden.
        /// </summary>
        private void tsiHideIgnoredQty_Click(object sender, EventArgs e) {
            SetControlUserVisible(_ignoredQtyHc, !tsiHideIgnoredQty.Checked);
        }

        /// <summary>
        /// Skipped while the form is part of a multi-edit and not visible.
        /// </summary>
        private void UpdateFormulaHeight() {
            if (IsMultiEdit && !Visible) {
                return;
            }

            // Height is the formula control's content height plus a 4-pixel top margin and 21
            // pixels for the back-formula row; for example, a content height of 50 gives 75.
            var top = 4;
            var backFormulasHeight = 21;
            var height = ucFormula.ControlsHeight + top + backFormulasHeight;
            // The grid relayout runs only when the height actually changes, which avoids
            // repositioning every control on each call.
            if (ucFormula.Height != height) {
                ucFormula.Height = height;
                _gridLayout.UpdateAllControlsPositions();
            }
        }

        /// <summary>
        /// Shows the error text both in the coefficient label and in the A price formula slot. It
        /// clears the tooltip and details text and hides the aggressive coefficient label and the
        /// remaining formula parts, so only the message stays visible.
        /// </summary>
        private void SetFormulaError(string errorDesc) {
            lblCoef.Text = errorDesc;
            lblAgressiveCoef.Visible = false;
            SetCurSpreadTooltip("", "");
            _aPriceFormula.Text = errorDesc;
            _aPriceFormula.DetailsText = null;
            _aMultFormula.Visible = false;
            _operationFormula.Visible = false;
            _bPriceFormula.Visible = false;
            _bMultFormula.Visible = false;
        }

        /// <summary>
        /// Unparsable quantity text counts as 0, and an unknown symbol yields whatever default info
        /// GetInfoOrDefault supplies, including its ContractMultiplier.
        /// </summary>
        private void UpdateWeightedDiffMultFormula() {
            var buyQty = _utils.ParseLongOrDefault(txtBuyQty.Text, 0);
            var sellQty = _utils.ParseLongOrDefault(txtSellQty.Text, 0);
            var buySecurityInfo = DataManager.GetInfoOrDefault(cmbBuySymbol.Text.Trim());
            var sellSecurityInfo = DataManager.GetInfoOrDefault(cmbSellSymbol.Text.Trim());

            // Four options are built, each with a numeric value and a display label. i0 and i1 are
            // worth 1.0, and i2 and i3 are worth the notional ratio sell/buy. For example, with
            // buy 10 × multiplier 1 and sell 5 × multiplier 1, i0 is 1.0 labelled with the
            // fraction of 10 and 5, i1 is 1.0 labelled "1", i2 is 0.5 labelled "1", and i3 is 0.5
            // labelled with the fraction of 5 and 10.
            var i0 = new DataItem<double>(1.0, Utils.PrintFraction(buyQty * buySecurityInfo.ContractMultiplier, sellQty * sellSecurityInfo.ContractMultiplier));
            var i1 = new DataItem<double>(1.0, "1");

            var i2 = new DataItem<double>(sellQty * sellSecurityInfo.ContractMultiplier / (buyQty * buySecurityInfo.ContractMultiplier), "1");
            var i3 = new DataItem<double>(sellQty * sellSecurityInfo.ContractMultiplier / (buyQty * buySecurityInfo.ContractMultiplier),
                Utils.PrintFraction(sellQty * sellSecurityInfo.ContractMultiplier, buyQty * buySecurityInfo.ContractMultiplier));

            // The lock scope covers all the programmatic option and selection changes and is
            // released when the using block ends, even if an exception is thrown.
            using (_selfUpdate.CreateLock()) {
                // Robot protocol 38 or later gets two choices per multiplier combo; older versions
                // get only the 1.0 option on each side.
                if (ClientManager.RobotClient.ProtocolVersion >= 38) {
                    // When the sell quantity is larger, the ratio options become the first
                    // entries. For example, with buy 5 and sell 10, A's first option becomes 2.0
                    // labelled "1" and B's first option becomes 2.0 labelled with the fraction of
                    // 10 and 5.
                    if (sellQty > buyQty) {
                        Swap(ref i0, ref i2);
                        Swap(ref i1, ref i3);
                    }
                    // Inverting exchanges A's and B's choices, so A receives the options that B
                    // would have had, and the other way round.
                    if (this.Invert) {
                        Swap(ref i0, ref i1);
                        Swap(ref i2, ref i3);
                    }
                    // i0 and i2 pair with A, and i1 and i3 pair with B, after any swaps above.
                    _aMultFormula.SetOptions(i0, i2);
                    _bMultFormula.SetOptions(i1, i3);
                } else {
                    _aMultFormula.SetOptions(i0);
                    _bMultFormula.SetOptions(i1);
                }

                // When A has no selection after its options are set, the last stored multiplier is
                // reapplied through SetAMult.
                if (_aMultFormula.ComboBox.SelectedIndex == -1) {
                    SetAMult(_formulaMult);
                }

                // B simply falls back to its first option.
                if (_bMultFormula.ComboBox.SelectedIndex == -1) {
                    _bMultFormula.ComboBox.SelectedIndex = 0;
                }

                // The stored multiplier is then read back from A's selected item, so _formulaMult
                // always matches what the combo shows. This relies on every item being a
                // DataItem<double>.
                _formulaMult = ((DataItem<double>)_aMultFormula.ComboBox.SelectedItem).Value;
                UpdateMultFormulaTooltips();
            }
        }

        /// <summary>
        /// Each widget is null-checked on its own, so this can run when either formula widget has
        /// not been created.
        /// </summary>
        private void HideMultFormulas() {
            if (_aMultFormula != null) {
                _aMultFormula.Visible = false;
            }

            if (_bMultFormula != null) {
                _bMultFormula.Visible = false;
            }
        }

        /// <summary>
        /// Reports that this form takes part in multi-edit, which the multi-edit checks in
        /// InitHideableControls and UpdateFormulaHeight depend on.
        /// </summary>
        public override bool IsMultiEditSupported() => true;


    }

}
