/*
 * Builds the spread form's simulated proclaim-price preview and handles many of the form's field
 * events. UpdateProclaimPx turns the form into a virtual order and gets a strategy through
 * GetStrategy, which also caches spread strategies in _strat. It then prices each leg from current
 * strategy values, asks the strategy for the resulting executions and writes a rich-text sentence.
 * It can also re-run the strategy with sigma compensation or larger-lot margin turned off, to show
 * how the prices would change. The other handlers validate tolerances and coefficients, show or
 * hide fields by protocol version or features, method and strategy, and keep paired checkboxes in
 * step. Validation results go to _errorValidator, _warningValidator or the parent form's warning
 * panel.
 */
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Refreshes rtbProclaimPx and the formula tooltip. Every early return leaves an empty
        /// preview, and the tooltip gives the reason: no strategy, a leg still waiting for quotes,
        /// or no resulting execution. Errors are logged and also clear the preview, so a stale
        /// simulation is never left on screen.
        /// </summary>
        private void UpdateProclaimPx()
        {
            try
            {
                // Times the whole refresh under the shared stopwatch, and the guard is disposed on
                // every return path.
                using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMaker.UpdateProclaimPx()"))
                {
                    // Cleared first so that each early return below leaves only its own
                    // explanation in the tooltip.
                    toolTip.SetToolTip(lblFormulaTitle, null);

                    VirtualOrder virtualOrder;
                    string description;
                    IStrategy st;

                    #region Creation

                    try
                    {
                        // Without a parent order form there is no order to build. The preview
                        // keeps its previous content, and only the tooltip has been cleared.
                        if (this.ParentFrmOrder == null)
                            return;

                        virtualOrder = ((IOrderForm)this).BuildVirtualOrder(ExportOptions.None);
                        st = GetStrategy(virtualOrder, out description);

                        // Pads the symbol list so that Symbols[0] and Symbols[1] can always be
                        // read below. With a single symbol, for example, Symbols[1] becomes "".
                        while (virtualOrder.Symbols.Count < 2)
                            virtualOrder.Symbols.Add("");
                    }
                    catch (Exception e)
                    {
                        // A failure while building the order or resolving the strategy clears the
                        // preview and logs the parent form's title.
                        Log.Exception(Log.Level.Error, "Não foi possivel criar objeto Robot.Strategy para '{0}'.", e, ParentFrmOrder.Text);

                        rtbProclaimPx.Rtf = "";
                        return;
                    }

                    if (st == null)
                    {
                        rtbProclaimPx.Text = "";
                        toolTip.SetToolTip(lblFormulaTitle, "No Strategy object");
                        return;
                    }

                    #endregion
                    #region ResultingExec preparation

                    try
                    {
                        // The strategy-value service is resolved through im. Both legs must have a
                        // value before anything is priced.
                        var mgr = im.Get<IStrategyValueRequest>();

                        StrategyValue strLong = mgr.GetStrategyValue(virtualOrder.Symbols[0]);
                        StrategyValue strShort = mgr.GetStrategyValue(virtualOrder.Symbols[1]);

                        // Only the first missing leg is reported: a missing long value returns
                        // before the short value is checked.
                        if (strLong == null)
                        {
                            rtbProclaimPx.Text = "";
                            toolTip.SetToolTip(lblFormulaTitle, string.Format(LorraLin.Interface.Core.Properties.Resources.XWaitingQuotes12, virtualOrder.Symbols[0]));
                            return;
                        }

                        if (strShort == null)
                        {
                            rtbProclaimPx.Text = "";
                            toolTip.SetToolTip(lblFormulaTitle, string.Format(LorraLin.Interface.Core.Properties.Resources.XWaitingQuotes12, virtualOrder.Symbols[1]));
                            return;
                        }

                        StockInfo infoLong = DataManager.GetInfoOrDefault(virtualOrder.Symbols[0]);
                        StockInfo infoShort = DataManager.GetInfoOrDefault(virtualOrder.Symbols[1]);
                        // The long leg is priced from the strategy value's sell price and the
                        // short leg from its buy price. Each is rounded with its own symbol's
                        // StockInfo.
                        decimal proclaimLongPx = Utils.RoundPxToDecimal(infoLong, Utils.GetSellPrice(strLong));
                        decimal proclaimShortPx = Utils.RoundPxToDecimal(infoShort, Utils.GetBuyPrice(strShort));
                        // Every bit of the 96-bit mantissa is set and the sign is negative, so
                        // this is decimal.MinValue. It marks "no quantity", and PrintPx prints it
                        // as "-".
                        decimal qtyLong = new decimal(-1, -1, -1, true, 0);
                        decimal qtyShort = new decimal(-1, -1, -1, true, 0);

                        // Quantities replace the marker only where they exist. With one entry in
                        // OrderQtys, for example, the long leg gets it and the short leg keeps the
                        // marker.
                        if (virtualOrder.OrderQtys.Count >= 1)
                            qtyLong = (decimal)virtualOrder.OrderQtys[0];
                        if (virtualOrder.OrderQtys.Count >= 2)
                            qtyShort = (decimal)virtualOrder.OrderQtys[1];

                        // The simulated fills sell the long symbol and buy the short symbol. A
                        // third symbol, if there is one, gets a Side.Void entry at its mid price
                        // with no quantity.
                        var execs = new ExecutionList(virtualOrder.Symbols);
                        execs[0] = new SimpleExecution(virtualOrder.Symbols[0], Side.Sell, proclaimLongPx, qtyLong);
                        execs[1] = new SimpleExecution(virtualOrder.Symbols[1], Side.Buy, proclaimShortPx, qtyShort);

                        if (virtualOrder.Symbols.Count > 2)
                        {
                            StrategyValue strLongUnd = mgr.GetStrategyValue(virtualOrder.Symbols[2]);
                            decimal proclaimLongUndPx = Utils.RoundPxToDecimal(infoShort, Utils.GetMidPrice(strLongUnd));
                            execs[2] = new SimpleExecution(virtualOrder.Symbols[2], Side.Void, proclaimLongUndPx);
                        }

                        // Stored before the null check, so a null result also resets
                        // _resultingExecs.
                        ExecutionList rExec = st.GetResultingExec(execs);
                        _resultingExecs = rExec;

                        if (rExec == null)
                        {
                            rtbProclaimPx.Text = "";
                            toolTip.SetToolTip(lblFormulaTitle, "No resulting exec on '" + st.GetType().Name + "'");
                            return;
                        }

                        StringBuilder rtfBuilder = new StringBuilder();
                        // RTF header with a color table. \cf1 is black and \cf2 is grey, so the
                        // "Simulation" label is grey and the sentence that follows is black.
                        rtfBuilder.Append(@"{\rtf1\ansi {\colortbl;\red0\green0\blue0;\red150\green150\blue150;}");
                        rtfBuilder.AppendFormat(@"\cf2 {0}: \cf1 ", Resources.Simulation);

                        string longLegBehaviour = null;
                        string shortLegBehaviour = null;

                        // BookDepth2 chooses the long-leg wording and BookDepth1 the short-leg
                        // wording. A positive depth gives PlacingBidAsk6, zero gives Taking, and a
                        // negative depth gives WouldPlaceBidAsk.
                        if (virtualOrder.BookDepth2 > 0)
                            longLegBehaviour = Resources.PlacingBidAsk6;
                        else if (virtualOrder.BookDepth2 == 0)
                            longLegBehaviour = Resources.Taking;
                        else
                            longLegBehaviour = Resources.WouldPlaceBidAsk;

                        if (virtualOrder.BookDepth1 > 0)
                            shortLegBehaviour = Resources.PlacingBidAsk6;
                        else if (virtualOrder.BookDepth1 == 0)
                            shortLegBehaviour = Resources.Taking;
                        else
                            shortLegBehaviour = Resources.WouldPlaceBidAsk;

                        //We're going to announce it as:
                        // "Buying VALE3 at 17.00 (lot size 100) and selling it's IBOV Option at 15.00 (lot size 1000)"
                        string shortLegSide = Utils.GetSideName(rExec[1].Side).ToLower();
                        // Sides come from the resulting executions, not from the sides set in
                        // execs above, so a strategy that changes a leg's side is shown correctly.
                        string longLegSide = Utils.GetSideName(rExec[0].Side).ToLower();

                        // The displayed long price is rounded with RoundPxUp and the short price
                        // with RoundPxDown, using each leg's own StockInfo. The comparison runs
                        // below use the same rounding, so their results can be compared directly.
                        decimal longLegPx = Utils.RoundPxUp(infoLong, rExec[0].AvgPx);
                        decimal shortLegPx = Utils.RoundPxDown(infoShort, rExec[1].AvgPx);

                        // The sentence is put together in order: a TradingXAtPxY phrase with the
                        // short leg's side and price, then a joining word, then the long leg's
                        // side and price through XAtPxY. When both behaviours are the same, only
                        // "and" joins them. When they differ, the short behaviour is inserted
                        // after "and".
                        if (longLegBehaviour != null || shortLegBehaviour != null)
                        {
                            rtfBuilder.AppendFormat(Resources.TradingXAtPxY, longLegBehaviour, shortLegSide, PrintPx(infoShort, shortLegPx));

                            if (shortLegBehaviour == longLegBehaviour)
                            {
                                rtfBuilder.Append(" ");
                                rtfBuilder.Append(Resources.And);
                                rtfBuilder.Append(" ");
                            }
                            else if (shortLegBehaviour != null)
                            {
                                if (longLegBehaviour != null)
                                    rtfBuilder.AppendFormat(" {0} {1} ", Resources.And, shortLegBehaviour.ToLower());
                                else
                                    rtfBuilder.AppendFormat(" {0} {1} ", Resources.And, shortLegBehaviour);
                            }

                            rtfBuilder.AppendFormat(Resources.XAtPxY, longLegSide, PrintPx(infoLong, longLegPx));

                            // Appends a closing phrase for the short leg only when no long-leg
                            // behaviour was set.
                            if (longLegBehaviour == null)
                            {
                                rtfBuilder.Append(Resources.And);
                                rtfBuilder.AppendFormat(Resources.TradingXAtPxY, shortLegSide, PrintPx(infoShort, shortLegPx));
                            }
                        }

                        // Comparison run: a copy of the order with CompensateSigma off is handed
                        // to the strategy, and the same execs are priced again. Afterwards the
                        // strategy keeps that copy, not the original order.
                        if (virtualOrder.CompensateSigma)
                        {
                            VirtualOrder cpy = new VirtualOrder(virtualOrder);
                            cpy.CompensateSigma = false;

                            VirtualOrderStrategy vos = (VirtualOrderStrategy)st;
                            if (vos != null)
                                vos.VirtualOrder = cpy;

                            ExecutionList rExecNoComp = st.GetResultingExec(execs);

                            if (rExecNoComp != null)
                            {
                                decimal longLegPxNoComp = Utils.RoundPxUp(infoLong, rExecNoComp[0].AvgPx);
                                decimal shortLegPxNoComp = Utils.RoundPxDown(infoShort, rExecNoComp[1].AvgPx);

                                // Any change in either rounded leg price adds the parenthesis,
                                // which shows the short price first and then the long price.
                                if ((longLegPx != longLegPxNoComp) || (shortLegPx != shortLegPxNoComp))
                                    rtfBuilder.AppendFormat(" ({0}: {1} e {2})",
                                                            Resources.NoCompensateCoeficient12,
                                                            PrintPx(infoShort, shortLegPxNoComp),
                                                            PrintPx(infoLong, longLegPxNoComp));
                            }
                        }

                        // Same comparison with UseLargerLotMargin turned off. Here the note is
                        // added only if the margin raised the long price or lowered the short
                        // price. For example, long 17.05 with margin against 17.00 without it adds
                        // the note.
                        if (virtualOrder.UseLargerLotMargin)
                        {
                            VirtualOrder cpy = new VirtualOrder(virtualOrder);
                            cpy.UseLargerLotMargin = false;

                            VirtualOrderStrategy vos = (VirtualOrderStrategy)st;
                            if (vos != null)
                                vos.VirtualOrder = cpy;

                            var rExecNoMargin = st.GetResultingExec(execs);

                            if (rExecNoMargin != null)
                            {
                                decimal longLegPxNoMargin = Utils.RoundPxUp(infoLong, rExecNoMargin[0].AvgPx);
                                decimal shortLegPxNoMargin = Utils.RoundPxDown(infoShort, rExecNoMargin[1].AvgPx);


                                if ((longLegPx > longLegPxNoMargin) || (shortLegPx < shortLegPxNoMargin))
                                    rtfBuilder.AppendFormat(" ({0}: {1} e {2})",
                                                            Resources.NoLargerLotMargin16,
                                                            PrintPx(infoShort, shortLegPxNoMargin),
                                                            PrintPx(infoLong, longLegPxNoMargin));
                            }
                        }
                        #endregion

                        // Closes the group opened by the \rtf1 header. Without it, the Rtf setter
                        // receives an unbalanced document.
                        rtfBuilder.Append("}");
                        rtbProclaimPx.Rtf = rtfBuilder.ToString();
                        rtbProclaimPx.Visible = true;
                    }
                    catch (Exception e)
                    {
                        // Errors from pricing or formatting clear the preview and are logged with
                        // the form's title.
                        rtbProclaimPx.Rtf = "";
                        Log.Exception("Erro calculando preço de apregoação para '{0}'", e, ParentFrmOrder.Text);
                    }
                }
            }
            catch (Exception e)
            {
                // Catches anything outside the inner blocks, such as a failure while setting the
                // tooltip or starting the stopwatch.
                Log.Exception("Unexpected error generating proclaim prices preview", e);
            }
        }

        /// <summary>
        /// Resolves the strategy through DataManager and remembers it in _strat only when it is a
        /// SpreadStrategy. Other strategy types are returned but leave _strat unchanged.
        /// </summary>
        private IStrategy GetStrategy(VirtualOrder vo, out string description)
        {
            IStrategy st = DataManager.GetStrategy(vo, out description);

            SpreadStrategy spreadSt = st as SpreadStrategy;
            if (spreadSt != null)
                _strat = spreadSt;

            return st;
        }

        /// <summary>
        /// Uses TickSizeDenominator as the number of decimals in the "N" format. For example, a
        /// denominator of 2 and a price of 17 give "17.00", with separators taken from the current
        /// culture. The "no value" marker prints as "-".
        /// </summary>
        private string PrintPx(StockInfo info, decimal px)
        {
            if (px != new decimal(-1, -1, -1, true, 0))
                return px.ToString("N" + info.TickSizeDenominator.ToString());
            else
                return "-";
        }

        /// <summary>
        /// Adds a signed offset with up to eight decimals. For example, px 17, adder -0.5 and 2
        /// decimals give "17.00 - 0.5". A zero adder adds nothing.
        /// </summary>
        private string PrintPx(StockInfo info, decimal px, decimal adder)
        {
            string str = PrintPx(info, px);

            if (adder > 0)
            {
                str += string.Format(" + {0:0.########}", adder);
            }
            else if (adder < 0)
            {
                str += string.Format(" - {0:0.########}", -adder);
            }
          
            return str;
        }

        /// <summary>
        /// A change of either underlying only signals _updateWorkDaysVisibilitySignal. The
        /// visibility work happens wherever that signal is handled.
        /// </summary>
        private void cmbBuyUndSymbol_ValidSecuritySet(object sender, ISecurity sec, ISecurity prevSec)
        {
            _updateWorkDaysVisibilitySignal.Signal();
        }

        private void cmbSellUndSymbol_ValidSecuritySet(object sender, ISecurity sec, ISecurity prevSec)
        {
            _updateWorkDaysVisibilitySignal.Signal();
        }

        /// <summary>
        /// Validating and ValueChanged on both tolerance fields all run the same check, so a
        /// warning appears or clears as soon as either value changes.
        /// </summary>
        private void nudBuyTol_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateBuySellTol();
        }

        private void nudSellTol_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateBuySellTol();
        }

        /// <summary>
        /// Opens the video help in the system's default handler through Process.Start.
        /// </summary>
        private void lblLinkYoutube_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://www.youtube.com/watch?v=Ofo6hQIq6AU&list=PLbVmsNAB-1lpE-sE1Po3U6ROScrDESaZ2");
        }

        /// <summary>
        /// When both underlying boxes hold the same symbol, the two checkboxes mirror each other.
        /// Setting the other box re-enters its handler, which sets this box to the value it already
        /// has, so the loop stops there.
        /// </summary>
        private void chkBuyUndSymbol_CheckedChanged(object sender, EventArgs e)
        {
            UpdateBuyAndSellLabels();

            if (cmbBuyUndSymbol.Text == cmbSellUndSymbol.Text)
                chkSellUndSymbol.Checked = chkBuyUndSymbol.Checked;
        }

        private void chkSellUndSymbol_CheckedChanged(object sender, EventArgs e)
        {
            UpdateBuyAndSellLabels();

            if (cmbBuyUndSymbol.Text == cmbSellUndSymbol.Text)
                chkBuyUndSymbol.Checked = chkSellUndSymbol.Checked;
        }

        /// <summary>
        /// Opens a help article chosen by the current strategy. Both vol strategies share one
        /// article, and any other strategy gets the general spread article.
        /// </summary>
        private void lblAboutStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            switch (Strategy)
            {
                case UiStrategy.SpreadTaxDifference:
                    Process.Start("https://help.example/hc/pt-br/articles/5068497858587-Spread-Diferen%C3%A7a-Exemplo-%C3%8Dndice-x-M%C3%ADni-Futuro-do-Ibovespa");
                    break;

                case UiStrategy.SpreadLongshort:
                    Process.Start("https://help.example/hc/pt-br/articles/5067550214939-Spread-por-raz%C3%A3o-long-short-diferen%C3%A7a-ou-diferen%C3%A7a-por-lotes");
                    break;

                case UiStrategy.SpreadSkew:
                    Process.Start("https://help.example/hc/pt-br/articles/5068847473947-Spread-por-Skew-de-VOL");
                    break;

                case UiStrategy.SpreadBuyVol:
                case UiStrategy.SpreadSellVol:
                    Process.Start("https://help.example/hc/pt-br/articles/5068593880347-Spread-por-vol");
                    break;

                default:
                    Process.Start("https://help.example/hc/pt-br/articles/5067318739995-Spread");
                    break;
            }
        }

        /// <summary>
        /// Versions below 101 need no permission. From 101 on, the user must hold the
        /// RevertCoefficient permission.
        /// </summary>
        private bool HasRevertCoefPermission(int protocolVersion)
        {
            var perm = im.Get<PermissionSet>();

            return (protocolVersion < 101) || (perm.Has("Robot.Strategy.Spread.RevertCoefficient"));
        }

        /// <summary>
        /// The checkbox is toggled here by code, and only when the permission check passes. Without
        /// permission, its state stays the same, and the error is both logged and shown in a
        /// dialog. The fractionary-segment error is reported but does not stop the toggle, and only
        /// one leg is named, the buy symbol taking precedence.
        /// </summary>
        private void chkRevertTol_Click(object sender, EventArgs e)
        {
            PermissionSet perm = im.Get<PermissionSet>();

            StockInfo infoLong = DataManager.GetInfoOrDefault(cmbBuySymbol.Text);
            StockInfo infoShort = DataManager.GetInfoOrDefault(cmbSellSymbol.Text);

            if (!HasRevertCoefPermission(ProtocolVersion))
            {
                String errMsg = String.Format(Resources.FieldX0NotAllowedUserX1NoPermissionX2,
                   chkRevertTol.Text, Config.User.TraderId, "Robot.Strategy.Spread.RevertCoefficient");

                Log.Error(Resources.AlertShownToUser + errMsg);
                MessageBox.Show(this, errMsg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                if (BlockGainSpreadOnFractionarySymbols())
                {
                    if ((infoLong != null && infoLong.MarketSegment == MarketSegmentEF.BVSP_F)) {
                        _warningValidator.ValidateError(chkRevertTol, string.Format(Resources.RevertTolDisabledFractionary, lblRevertTolTitle.Text, cmbBuySymbol.Text));
                    } else if (infoShort != null && infoShort.MarketSegment == MarketSegmentEF.BVSP_F)
                        _warningValidator.ValidateError(chkRevertTol, string.Format(Resources.RevertTolDisabledFractionary, lblRevertTolTitle.Text, cmbSellSymbol.Text));
                }
                chkRevertTol.Checked = !chkRevertTol.Checked;
            }
        }

        private void nudBuyTol_ValueChanged(object sender, EventArgs e)
        {
            ValidateBuySellTol();
        }

        private void nudSellTol_ValueChanged(object sender, EventArgs e)
        {
            ValidateBuySellTol();
        }


        private void chkSpreadTwapEffect_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCoefWouldVisibility();
        }

        /// <summary>
        /// The reference is the current coefficient: empty counts as 0 and unparseable text as NaN.
        /// Range, Sigma, Curve and HitAndClose require the value to be below the coefficient. Skew
        /// first requires a value above zero and then below the coefficient. Any other method is
        /// not checked. An empty, hidden or disabled field is marked valid.
        /// </summary>
        private void txtCoefWould_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double value;

            if (string.IsNullOrEmpty(txtCoef.Text))
                value = 0;
            else
                value = _utils.ParseDouble(txtCoef.Text, double.NaN);

            if (flpCoefWould.Visible && txtCoefWould.Enabled)
            {
                if (txtCoefWould.Text == "")
                {
                    _errorValidator.ValidateSuccess(txtCoefWould);
                }
                else
                {
                    switch (Method)
                    {
                        case SpreadMethod.Range:
                        case SpreadMethod.Sigma:
                        case SpreadMethod.Curve:
                        case SpreadMethod.HitAndClose:
                            _errorValidator.ValidateDoubleWithName(txtCoefWould, txtCoefWould.Text, Validator.Compare.IsLess, value, lblCoefWould.Text);
                            break;
                        case SpreadMethod.Skew:

                            if (_utils.ParseDouble(txtCoefWould.Text, double.NaN) <= 0)
                            {
                                _errorValidator.ValidateDoubleWithName(txtCoefWould, txtCoefWould.Text, Validator.Compare.IsGreater, 0, lblCoefWould.Text);
                            }
                            else
                            {
                                _errorValidator.ValidateDoubleWithName(txtCoefWould, txtCoefWould.Text, Validator.Compare.IsLess, value, lblCoefWould.Text);
                            }

                            break;
                    }
                }
            }
            else
            {
                _errorValidator.ValidateSuccess(txtCoefWould);
            }
        }

        /// <summary>
        /// Max exposure must be above zero only when a change interval is filled and the field is
        /// enabled. In every other case it is marked valid.
        /// </summary>
        private void txtMaxExposure_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (txtChangeInterval.Text.Trim().Length == 0 || !txtMaxExposure.Enabled)
            {
                _errorValidator.ValidateSuccess(txtMaxExposure);
            }
            else
            {
                _errorValidator.ValidateDoubleWithName(txtMaxExposure, txtMaxExposure.Text, Validator.Compare.IsGreater, 0, lblMaxExposure.Text);
            }

        }

        private void txtChangeInterval_TextChanged(object sender, EventArgs e)
        {
            UpdateMaxExposure();
        }


        /// <summary>
        /// Both this visibility change and text changes in the close interval recalculate the
        /// close-increment field.
        /// </summary>
        private void flpSpreadCloseInterval_VisibleChanged(object sender, EventArgs e)
        {
            UpdateSpreadCloseIncrement();
        }

        /// <summary>
        /// Each button opens the options menu for its field. The buy and sell partial-miss buttons
        /// share one hideable control, _partialMissLegQtyHc.
        /// </summary>
        private void btnSpreadCloseIncrement_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblSpreadCloseIncrement, _spreadCloseIncrementHc);
        }

        private void btnCoefWould_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblCoefWould, _coefWouldHc);
        }

        private void btnBuyPartialMissLegQtyOptions_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblBuyPartialMissLegQty, _partialMissLegQtyHc);
        }

        private void btnSellPartialMissLegQtyOptions_Click(object sender, EventArgs e)
        {
            ShowFieldOptionsMenu(lblSellPartialMissLegQty, _partialMissLegQtyHc);
        }

        /// <summary>
        /// The stop interval is shown and enabled only when the stop panel is visible, protocol
        /// features are at least 106, and at least one of the stop coefficient fields has text.
        /// </summary>
        private void UpdateStopIntervalVisibility(object sender, EventArgs e)
        {
            bool visible = false;

            if ((pnlStopCoef.Visible) && ((int)ProtocolFeatures >= 106) && ((!string.IsNullOrEmpty(txtStopCoefSend.Text)) || (!string.IsNullOrEmpty(txtStopCoefTrigger.Text))))
            {
                visible = true;
            }

            flpSpreadStopInterval.Visible = visible;
            flpSpreadStopInterval.Enabled = visible;
        }

        private void txtSpreadCloseInterval_TextChanged(object sender, EventArgs e)
        {
            UpdateSpreadCloseIncrement();
        }

        /// <summary>
        /// Enabled only for SpreadMakerCross, with a non-blank change interval, on protocol 104 or
        /// later.
        /// </summary>
        private void UpdateMaxExposure()
        {
            bool isMakerCross = this.Strategy == UiStrategy.SpreadMakerCross;
            bool enable = ((txtChangeInterval.Text.Trim().Length != 0) & (isMakerCross) && !(ProtocolVersion < 104));

            lblMaxExposure.Enabled = enable;
            txtMaxExposure.Enabled = enable;
        }

        /// <summary>
        /// Checks each leg's tolerance against five times that leg's MinPriceIncrement. With an
        /// increment of 0.01 the limit is 0.05: 0.05 passes and 0.06 warns. The warning is added
        /// and removed under the single key BUY_SELL_TOLL_TOO_HIGH, so repeated checks never stack
        /// it.
        /// </summary>
        private void ValidateBuySellTol()
        {
            StockInfo infoLong = DataManager.GetInfoOrDefault(cmbBuySymbol.Text);
            StockInfo infoShort = DataManager.GetInfoOrDefault(cmbSellSymbol.Text);

            //Tolerancia precisa ser menor que 5x tick size dos dois ativos que estão envolvidos
            if ((nudBuyTol.Value > (decimal)(infoLong.MinPriceIncrement * 5)) ||
                (nudSellTol.Value > (decimal)(infoShort.MinPriceIncrement * 5)))
            {
                ParentFrmOrder.UcWarning.AddWarning(BUY_SELL_TOLL_TOO_HIGH, UcWarning.WarningOptions.AllowIgnoreOnGroup,
                    Resources.BuySelltollTooHigh);
            }
            else
            {
                ParentFrmOrder.UcWarning.RemoveWarning(BUY_SELL_TOLL_TOO_HIGH);
            }
        }

        /// <summary>
        /// Price limits need protocol 76 for the listed methods and 102 for Coocked. All other
        /// methods hide them.
        /// </summary>
        private void UpdatePriceLimits()
        {
            bool visible;
            switch (this.Method)
            {
                case SpreadMethod.Curve:
                case SpreadMethod.Sigma:
                case SpreadMethod.Skew:
                case SpreadMethod.Range:
                case SpreadMethod.MktMaker:
                case SpreadMethod.MktMakerCross:
                    visible = ProtocolVersion >= 76;
                    break;
                case SpreadMethod.Coocked:
                    visible = ProtocolVersion >= 102;
                    break;
                default:
                    visible = false;
                    break;
            }
            _priceLimitHc.SystemVisible = visible;
        }

        private void UcFormula_ResumeLayout()
        {
            ucFormula.ResumeLayout();
        }
        /// <summary>
        /// A time of exactly midnight means an ordinary pause, and the picker is struck through.
        /// The spread-close-on-suspend field is shown only when a real time is set and protocol
        /// features are at least 109.
        /// </summary>
        private void dtpSuspendTime_ValueChanged(object sender, EventArgs e)
        {
            DateTime dtValue = dtpSuspendTime.Value; 
            bool isNormalPause = dtValue.TimeOfDay.Ticks == 0;
            bool visible = !isNormalPause && !((int)ProtocolFeatures < 109);
            dtpSuspendTime.Font = Utils.SetFontStrikeout(dtpSuspendTime.Font, isNormalPause);
            // The time helper sets the first value before the hideable controls exist.
            if (_suspendSpreadCloseHc != null)
                this.SetControlSystemVisible(_suspendSpreadCloseHc, visible);
        }

        /// <summary>
        /// Keep-extra-order is shown only when the proclaim-extra-order field is visible and
        /// checked, on protocol 78 or later.
        /// </summary>
        private void chkProclaimExtraOrder_CheckedChanged(object sender, EventArgs e)
        {
            bool proclaimingExtraOrder = _proclaimExtraOrderHc.SystemVisible && chkProclaimExtraOrder.Checked;
            bool visible = proclaimingExtraOrder && !(ProtocolVersion < 78);
            this.SetControlSystemVisible(_keepExtraOrderHc, visible);
        }

        /// <summary>
        /// Both follow-proclaim and larger-lot-margin changes refresh the larger-lot warning.
        /// </summary>
        private void chkFollowProclaim_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLargerLotWarning();
        }

        private void chkUseLargerLotMargin_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLargerLotWarning();
        }

        /// <summary>
        /// Reacts to commands written into _txtAutoQtyCalculation for multi-edit. "DURATION" on the
        /// master form sets both estimate labels to AssignDuration and tags them with a double.
        /// "ASSIGN DURATION" on a non-master form applies the first label tagged with a double, buy
        /// before sell. Any other text on the master clears both labels and their tags.
        /// </summary>
        private void txtAutoQtyCalculation_TextChanged(object sender, EventArgs e)
        {
            switch (_txtAutoQtyCalculation.Text)
            {
                case "DURATION":

                    if (ParentFrmOrder != null && ParentFrmOrder.MultiEdit != null && ParentFrmOrder.MultiEdit.IsMasterMultiEdit)
                    {
                        lblBuyEstimatedQty0.Text = Resources.AssignDuration;
                        lblSellEstimatedQty0.Text = Resources.AssignDuration;
                        lblBuyEstimatedQty0.Tag = double.MaxValue;
                        lblSellEstimatedQty0.Tag = double.MaxValue;
                    }
                    break;

                case "ASSIGN DURATION":

                    if (ParentFrmOrder != null && ParentFrmOrder.MultiEdit != null && !ParentFrmOrder.MultiEdit.IsMasterMultiEdit)
                    {
                        if (lblBuyEstimatedQty0.Tag != null && lblBuyEstimatedQty0.Tag is double)
                        {
                            lblEstimatedQty_Click(lblBuyEstimatedQty0, OrderSide.Buy, txtBuyQtyMult, true);
                        }
                        else if (lblSellEstimatedQty0.Tag != null && lblSellEstimatedQty0.Tag is double)
                        {
                            lblEstimatedQty_Click(lblSellEstimatedQty0, OrderSide.Sell, txtSellQtyMult, true);
                        }
                    }
                    break;

                default:

                    if (ParentFrmOrder != null && ParentFrmOrder.MultiEdit != null && ParentFrmOrder.MultiEdit.IsMasterMultiEdit)
                    {
                        lblBuyEstimatedQty0.Text = "";
                        lblSellEstimatedQty0.Text = "";
                        lblBuyEstimatedQty0.Tag = null;
                        lblSellEstimatedQty0.Tag = null;
                    }
                    break;
            }
        }


        /// <summary>
        /// Returns "" when there is no parent form, so callers can use the title without a null
        /// check.
        /// </summary>
        private string GetFormOrderTitle()
        {
            if (ParentFrmOrder == null)
                return "";
            else
                return ParentFrmOrder.Text;
        }

        /// <summary>
        /// Uses the segment from the symbol's StockInfo when one exists. Otherwise it maps the
        /// symbol type to a segment, and an unlisted type gives NONE.
        /// </summary>
        private MarketSegmentEF GetSegment(string symbol, SymbolType type)
        {
            StockInfo info = DataManager.GetInfo(symbol);

            if (info != null)
                return info.MarketSegment;

            switch (type)
            {
                case SymbolType.BvspStock:
                    return MarketSegmentEF.BVSP;
                case SymbolType.BvspOption:
                    return MarketSegmentEF.BVSP_OPT;
                case SymbolType.BvspIndex:
                    return MarketSegmentEF.BMF_IND;
                case SymbolType.BmfOption:
                    return MarketSegmentEF.BVSP_OPT;
                case SymbolType.BmfFOption:
                    return MarketSegmentEF.BMF_F_OPT;
                case SymbolType.BmfIndexFut:
                    return MarketSegmentEF.BMF_IND;
                case SymbolType.BmfFut:
                    return MarketSegmentEF.BMF_F;
                default:
                    return MarketSegmentEF.NONE;
            }
        }

        /// <summary>
        /// Returns a message when the coefficient field is disabled. Null means assigning a value
        /// is allowed.
        /// </summary>
        private string CheckBlockAssignCoef(object sender, string value)
        {
            if (txtCoef.Enabled == false)
                return String.Format(Resources.XIsDisabled, Resources.Coefficient);
            else
                return null;
        }

        /// <summary>
        /// When both financial limit fields have text, the financial limit field is taken out of
        /// the hidden list so it stays visible. Each field unhidden this way is counted and logged
        /// as a warning.
        /// </summary>
        protected override void FilterInvisibleControls(List<string> invControls)
        {
            int countUnhide = 0;
            SeparatorStringBuilder sb = new SeparatorStringBuilder(", ");
            if (!StringUtils.IsNullOrWhiteSpace(txtBuyFinancial.Text) &&
                !StringUtils.IsNullOrWhiteSpace(txtSellFinancial.Text) && invControls.Contains(FINANCIAL_LIM_HC))
            {
                invControls.Remove(FINANCIAL_LIM_HC);
                countUnhide++;
                sb.Append(Resources.HelpFinancialLimTitle);
            }
            if (countUnhide > 0)
                Log.Warning("Ticket field(s) unhidden ({0}): {1}", countUnhide, sb);
        }

        /// <summary>
        /// A number is written into the control's Value. NaN instead clears the inner text box and
        /// leaves Value unchanged.
        /// </summary>
        private void AssignValueIfNotNaN(NumericUpDown nud, double value)
        {
            if (!double.IsNaN(value))
            {
                nud.UpButton();
                nud.Value = (decimal)value;
            }
            else
            {
                Utils.GetNumericUpDownTextBox(nud).Text = "";
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
