/*
 * Copies a virtual order's per-leg and order-level settings into the multi-leg spread order form,
 * but only when the import options include edited fields. While self-update locks on the form and
 * its symbol list are held, it sizes the leg rows and fills each leg's controls, then fills work
 * days, prices, rates, flag checkboxes, tolerance fields for the spread method, client accounts,
 * fees and lot primes. After the locks are released it refreshes the legs, recalculates the
 * dependent fields and logs the elapsed time. Any exception caught while filling work days is
 * rethrown only at the very end, so the rest of the form is still filled.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Diagnostics;
using System.Resources;
using LorraLin.Interface.Core.Feeding;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.ClientServer.Binary;
using LorraLin.Common.Utils;
using LorraLin.Common;
using LorraLin.ClientServer;
using LorraLin.Logging;
using LorraLin.Interface.Core.UiControls;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm
    {
        #region UI update methods
        /// <summary>
        /// This is an explicit interface implementation, so callers can reach it only through an
        /// IOrderForm reference.
        /// </summary>
        void IOrderForm.ImportVirtualOrder(VirtualOrder vo, ImportOptions options)
        {
            // This is a bitwise flag test. Without EditedFields the method returns before any lock
            // is taken or any control is touched.
            if ((options & ImportOptions.EditedFields) == 0)
            {
                return;
            }

            // The stopwatch feeds only the trace message at the end of the method.
            var sw = Stopwatch.StartNew();
            var formatProvider = im.Get<IFormatProvider>();
            Exception exception = null;
            // Both locks cover every control assignment below. They are released before the
            // validation and recalculation calls that follow this block.
            using (_selfUpdate.CreateLock())
            using (ucSymbolList.SelfUpdate.CreateLock())
            {
                var sides = vo.OrderSides;
                // A "_RESULT" entry marks where the legs end. With symbols A, B, _RESULT, numLegs
                // is 2 and the sides list goes through ArrayUtils.ExtractList with that count.
                // Without the marker, every symbol counts as a leg.
                int numLegs = vo.Symbols.IndexOf("_RESULT");
                if (numLegs == -1)
                {
                    numLegs = vo.Symbols.Count;
                }
                else
                {
                    sides = ArrayUtils.ExtractList(sides, numLegs);
                }

                // Only the last counted leg is checked, and only once. If DataManager has no info
                // for its symbol, that leg drops out of the count. The numLegs != 0 test keeps the
                // index from becoming -1.
                if (numLegs != 0 && DataManager.GetInfo(vo.Symbols[numLegs - 1]) == null)
                {
                    numLegs--;
                }

                // The row count is the largest of the symbol count and the per-leg list lengths,
                // so a list longer than the symbols still gets rows. With 2 symbols and 3
                // quantities, rowCount is 3.
                int rowCount = Utils.Max(numLegs, vo.OrderQtys.Count, vo.MissLegQtys.Count, vo.LotPrimes.Count, vo.MaxShows.Count, sides.Count, vo.FinancialLims.Count);
                // The control is resized only when there are at least two rows. If a parent order
                // form exists and is not in Updating mode, one blank row is added, so 3 rows
                // become 4. With fewer than two rows, NumLegs keeps its previous value.
                if (rowCount >= 2)
                {
                    if (ParentFrmOrder != null && ParentFrmOrder.EditType != FrmOrder.EditTypes.Updating)
                    {
                        rowCount += 1;
                    }
                    ucSymbolList.NumLegs = rowCount;
                }

                // The loop covers every row of the control, which can be more than rowCount when rowCount
                // stayed below two.
                rowCount = ucSymbolList.NumLegs;
                for (int i = 0; i < rowCount; i++)
                {
                    // l and ucSymbolList.Legs[i] are the same leg; the body uses both.
                    UcSymbolList.LegControls l = ucSymbolList.Legs[i];
                    // The symbol is read by its raw index, not limited by numLegs. A "_RESULT"
                    // entry is skipped by comparing the text, so that row keeps its previous
                    // symbol.
                    if (vo.Symbols.Count > i)
                    {
                        string symbol = vo.Symbols[i];
                        if (symbol != "_RESULT")
                        {
                            ucSymbolList.Legs[i].cmbSymbol.Text = symbol;
                        }
                    }
                    // This runs for every row, including rows that received no symbol from the
                    // order.
                    _utils.ResetProportionalQtys(ucSymbolList.Legs[i].cmbSymbol);

                    // A side other than Buy or Sell leaves both radio buttons as they were.
                    if (sides.Count > i)
                    {
                        if (sides[i] == OrderSide.Buy)
                        {
                            ucSymbolList.Legs[i].rbtBuy.Checked = true;
                        }
                        else if (sides[i] == OrderSide.Sell)
                        {
                            ucSymbolList.Legs[i].rbtSell.Checked = true;
                        }
                    }

                    // A zero or missing quantity blanks the field instead of showing 0. "N0" uses
                    // group separators and no decimals in the current culture, so 1500 shows as
                    // "1,500" under en-US.
                    if (vo.OrderQtys.Count > i && vo.OrderQtys[i] != 0)
                    {
                        ucSymbolList.Legs[i].nudQty.Text = vo.OrderQtys[i].ToString("N0");
                    }
                    else
                    {
                        ucSymbolList.Legs[i].nudQty.Text = "";
                    }

                    // A zero, NaN or missing limit blanks the field. Otherwise the security is
                    // looked up from the trimmed symbol text set a few lines above, and SetPrice
                    // writes the value.
                    if (vo.FinancialLims.Count > i && vo.FinancialLims[i] != 0 && !float.IsNaN(vo.FinancialLims[i]))
                    {
                        ISecurity sec = FeedDataMngr.GetSecurityBySymbolOrDefault(ucSymbolList.Legs[i].cmbSymbol.Text.Trim());
                        _utils.SetPrice(sec, ucSymbolList.Legs[i].nudFinancialLim, vo.FinancialLims[i]);
                    }
                    else
                    {
                        ucSymbolList.Legs[i].nudFinancialLim.Text = "";
                    }

                    // Participation values are written even when they are zero, unlike the
                    // quantity fields.
                    if (vo.MaxVolumeParticipations.Count > i)
                    {
                        ucSymbolList.Legs[i].nudMaxParticipation.Text = vo.MaxVolumeParticipations[i].ToString();
                    }
                    else
                    {
                        ucSymbolList.Legs[i].nudMaxParticipation.Text = "";
                    }

                    if (vo.MinVolumeParticipations.Count > i)
                    {
                        ucSymbolList.Legs[i].nudMinParticipation.Text = vo.MinVolumeParticipations[i].ToString();
                    }
                    else
                    {
                        ucSymbolList.Legs[i].nudMinParticipation.Text = "";
                    }

                    // Among the per-leg lists, only MissLegPartials is checked for null here, and
                    // it is written through Value rather than Text.
                    if (vo.MissLegPartials != null && vo.MissLegPartials.Count > i)
                    {
                        ucSymbolList.Legs[i].nudMissLegPartial.Value = vo.MissLegPartials[i];
                    }
                    else
                    {
                        ucSymbolList.Legs[i].nudMissLegPartial.Text = "";
                    }

                    // The book-depth combo is filled from the symbol before the imported depth is
                    // applied. A nonzero VirtualOrderID marks the order as a client order for
                    // SetBookDepth.
                    _utils.CheckFillBookDepth(l.cmbSymbol, l.cmbBookDepth);
                    if (vo.BookDepths.Count > i)
                    {
                        bool isClientOrder = vo.VirtualOrderID != 0;
                        int bookDepth = vo.BookDepths[i];
                        bool visible = OrderFormUtils.SetBookDepth(l.cmbBookDepth, bookDepth, isClientOrder);
                    }

                    // The jump quantity follows the same rule as the order quantity: zero or
                    // missing blanks the field.
                    if (vo.JumpQtys.Count > i && vo.JumpQtys[i] != 0)
                    {
                        ucSymbolList.Legs[i].nudJumpQty.Text = vo.JumpQtys[i].ToString("N0");
                    }
                    else
                    {
                        ucSymbolList.Legs[i].nudJumpQty.Text = "";
                    }

                    // The miss-leg quantity also blanks on zero or missing.
                    if (vo.MissLegQtys.Count > i && vo.MissLegQtys[i] != 0)
                    {
                        ucSymbolList.Legs[i].nudMissLegQty.Text = vo.MissLegQtys[i].ToString("N0");
                    }
                    else
                    {
                        ucSymbolList.Legs[i].nudMissLegQty.Text = "";
                    }

                    if (vo.JumpQtys.Count > i && vo.JumpQtys[i] != 0)
                    {
                        ucSymbolList.Legs[i].nudJumpQty.Text = vo.JumpQtys[i].ToString("N0");
                    }
                    else
                    {
                        ucSymbolList.Legs[i].nudJumpQty.Text = "";
                    }

                    // The underlying index must be non-negative and smaller than the control's leg
                    // count, so -1 leaves the link unchanged. An index of 0 on leg 2 links leg 2
                    // to leg 0 and refreshes leg 0's id.
                    if (vo.UnderLyingIndices.Count > i && vo.UnderLyingIndices[i] >= 0 && ucSymbolList.Legs.Count > vo.UnderLyingIndices[i])
                    {
                        ucSymbolList.Legs[i].UnderlyingLeg = ucSymbolList.Legs[vo.UnderLyingIndices[i]];
                        ucSymbolList.RefreshLegId(vo.UnderLyingIndices[i]);
                    }

                    // A negative multiplier blanks the field. The multiplier column is switched on
                    // only when leg 0 carries a non-negative value, and it is never switched off
                    // here.
                    if (vo.InterfaceQtyMultipliers.Count > i)
                    {
                        double mult = vo.InterfaceQtyMultipliers[i];
                        if (mult >= 0)
                        {
                            if (i == 0)
                            {
                                ucSymbolList.QtyMultVisible = true;
                            }
                            ucSymbolList.Legs[i].txtQtyMult.Text = mult.ToString(formatProvider);
                        }
                        else
                        {
                            ucSymbolList.Legs[i].txtQtyMult.Text = "";
                        }
                    }
                    else
                    {
                        ucSymbolList.Legs[i].txtQtyMult.Text = "";
                    }
                    // The price controls are refreshed from the symbol after all of this leg's
                    // fields have been written.
                    _utils.UpdatePriceControlsFromSymbol(ucSymbolList.Legs[i].cmbSymbol);
                }

                // The work-day block runs inside a try. A failure is stored and rethrown at the
                // end of the method, so the remaining fields and recalculations still run.
                UiStrategy strat = Strategy;
                try
                {
                    // For other strategies, work days map one value per leg by index, and values
                    // beyond the leg count are ignored.
                    if (strat != UiStrategy.SwaptionsDI)
                    {
                        for (int i = 0; i < vo.WorkDays.Count; i++)
                        {
                            if (ucSymbolList.Legs.Count > i)
                            {
                                ucSymbolList.Legs[i].nudWorkDays.Text = vo.WorkDays[i].ToString("N0");
                            }
                        }
                    }
                    else
                    {
                        // For SwaptionsDI, two or more values ensure at least three rows and show
                        // the second work-day column. A single value ensures at least one row.
                        if (vo.WorkDays.Count >= 2)
                        {
                            if (ucSymbolList.NumLegs < 3)
                            {
                                ucSymbolList.NumLegs = 3;
                            }
                            ucSymbolList.WorkDays2Visible = true;
                        }
                        else if (vo.WorkDays.Count >= 1 && ucSymbolList.NumLegs < 1)
                        {
                            ucSymbolList.NumLegs = 1;
                        }

                        // The four values go to leg 0 first field, leg 2 first field, leg 0 second
                        // field and leg 2 second field, in that order. With values 21 and 42, leg
                        // 0 gets 21 and leg 2 gets 42. Setting Value outside a NumericUpDown's
                        // Minimum and Maximum throws ArgumentOutOfRangeException, which the catch
                        // below stores.
                        if (vo.WorkDays.Count > 0) ucSymbolList.Legs[0].nudWorkDays.Value = vo.WorkDays[0];
                        if (vo.WorkDays.Count > 1) ucSymbolList.Legs[2].nudWorkDays.Value = vo.WorkDays[1];
                        if (vo.WorkDays.Count > 2) ucSymbolList.Legs[0].nudWorkDays2.Value = vo.WorkDays[2];
                        if (vo.WorkDays.Count > 3) ucSymbolList.Legs[2].nudWorkDays2.Value = vo.WorkDays[3];

                        // With three or more legs and both work-day columns visible, the middle
                        // leg's work-day control is unconfigured.
                        if (ucSymbolList.Legs.Count >= 3)
                        {
                            UcSymbolList.LegControls l = ucSymbolList.Legs[1];
                            if (ucSymbolList.WorkDaysVisible && ucSymbolList.WorkDays2Visible)
                            {
                                _utils.UnconfigureWorkDaysCtrl(l.cmbSymbol, l);
                            }
                        }
                    }
                    // For every strategy, any imported work-day value makes the work-day column
                    // visible.
                    if (vo.WorkDays.Count != 0)
                    {
                        ucSymbolList.WorkDaysVisible = true;
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                // Price limits are matched to legs by index, using the security looked up from
                // each leg's symbol text. Entries beyond the leg count are skipped.
                for (int i = 0; i < vo.PriceLimits.Count; i++)
                {
                    if (ucSymbolList.Legs.Count > i)
                    {
                        ISecurity sec = FeedDataMngr.GetSecurityBySymbolOrDefault(ucSymbolList.Legs[i].cmbSymbol.Text.Trim());
                        _utils.SetPrice(sec, ucSymbolList.Legs[i].nudPrice, vo.PriceLimits[i]);
                    }
                }
                // Rates are formatted with the same provider as the other numeric texts. Entries
                // beyond the leg count are skipped.
                for (int i = 0; i < vo.Rates.Count; i++)
                {
                    if (ucSymbolList.Legs.Count > i)
                    {
                        ucSymbolList.Legs[i].txtRate.Text = vo.Rates[i].ToString(formatProvider);
                    }
                }

                // The order's boolean settings are copied directly onto their checkboxes.
                chkCompensateCoef.Checked = vo.CompensateSigma;
                chkProclaim.Checked = vo.Proclaim;
                chkUseLargerLotMargin.Checked = vo.UseLargerLotMargin;
                chkProclaimExtraOrder.Checked = vo.ProclaimExtraOrder;

                chkKeepExtraOrder.Checked = vo.KeepExtraOrder;
                chkFollowProclaim.Checked = vo.FollowProclaim;
                chkOnlyTopOffer.Checked = vo.OnlyTopOffer;
                chkNotCancelProclaimOffer.Checked = vo.NotCancelProclaimOffer;
                chkForceCompletion.Checked = vo.ForceCompletion;
                chkAddDirects.Checked = vo.AddDirects;

                chkParticipateOwnVolume.Checked = vo.ParticipateOwnVolume;
                chkJumpLimPrices.Checked = vo.JumpLimPrices;
                chkAddSameBuySellPs.Checked = vo.AddSameBuySellPs;
                chkAggressiveProclaim.Checked = vo.AggressiveProclaim;
                chkSuspendSpreadClose.Checked = vo.SuspendSpreadClose;

                // The panel is shown when the flag is set but is not hidden when the flag is
                // clear.
                if (vo.AggressiveProclaim)
                {
                    flpAggressiveProclaim.Visible = true;
                }

                chkIgnoreTunnel.Checked = vo.IgnoreTunnel;
                if (vo.IgnoreTunnel)
                {
                    flpIgnoreTunnel.Visible = true;
                }

                // A zero value leaves the existing text as it was instead of clearing it.
                if (vo.SpreadCloseInterval != 0) txtSpreadCloseInterval.Text = vo.SpreadCloseInterval.ToString("N0", formatProvider);
                if (vo.MaxReplacement != 0) txtMaxReplacement.Text = vo.MaxReplacement.ToString("N0");
                if (vo.PartialQty != 0) nudPartialQty.Value = vo.PartialQty;
                if (vo.MinQty != 0) nudMinQty.Value = vo.MinQty;
                if (vo.MaxExposure != 0) txtMaxExposure.Text = vo.MaxExposure.ToString(formatProvider);
                // txtMaxExposure was written on the line above, or kept its previous text when
                // MaxExposure is zero. Only for MultiLegCross, with a zero ChangeInterval and an
                // empty max-exposure text, is the interval field cleared.
                if ((strat != UiStrategy.MultiLegCross) || (vo.ChangeInterval != 0) || (txtMaxExposure.Text.Length != 0))
                {
                    txtChangeInterval.Text = vo.ChangeInterval.ToString(formatProvider);
                }
                else
                {
                    txtChangeInterval.Text = "";
                }

                // The stored value is shown multiplied by 100, so 0.05 appears as 5. NaN blanks
                // the field.
                if (!float.IsNaN(vo.FirstTradeAsLimPrice)) txtFirstTradeAsLimPrice.Text = (vo.FirstTradeAsLimPrice * 100).ToString();
                else txtFirstTradeAsLimPrice.Text = "";

                // Both switches below read Method after it is assigned here from vo.SpreadMethod.
                _timeUpdate.Import(vo);
                Method = vo.SpreadMethod;

                chkInvert.Checked = vo.InvertOnInterface;
                // These parameters are removed from vo itself, so the caller's order object is
                // changed by importing it.
                vo.RemoveParameter(StrategyParameterType.C1);
                vo.RemoveParameter(StrategyParameterType.Symmetric);
                vo.RemoveParameter(StrategyParameterType.RevertDifferenceTolOnStop);

                // The revert text is cleared first, so it stays blank unless one of the branches
                // below writes it.
                txtRevertTol.Text = "";

                string stopToleranceText = "";
                string lossToleranceText = "";
                bool revertDifferenceTol = false;

                IFormatProvider inv = im.Get<IFormatProvider>();
                // double.MinValue means no coefficient. For GainRatio with Invert checked, the
                // reciprocal is shown, so 4 becomes 0.25. For the other methods the difference is
                // negated, so 0.5 becomes -0.5. GainDifference and AverageLimPrice show four
                // decimals; the rest go through PrintPriceDifference.
                switch (Method)
                {
                    case SpreadMethod.GainRatio:
                        double div = vo.DivisionTol;
                        if (div != double.MinValue)
                        {
                            if (chkInvert.Checked) div = 1 / div;
                            txtCoef.Text = div.ToString(formatProvider);
                        }
                        break;
                    default:
                        double diff = vo.DifferenceTol;
                        if (diff != double.MinValue)
                        {
                            if (chkInvert.Checked) diff = -diff;
                            switch (Method)
                            {
                                case SpreadMethod.GainDifference:
                                case SpreadMethod.AverageLimPrice:
                                    txtCoef.Text = diff.ToString("N4", formatProvider);
                                    break;
                                default:
                                    txtCoef.Text = _utils.PrintPriceDifference(vo.Symbols, diff);
                                    break;
                            }
                        }
                        // For GainDifferenceInvertible the revert tolerance is printed as a plain
                        // number. The other methods go through PrintPriceDifference.
                        revertDifferenceTol = !double.IsNaN(vo.RevertDifferenceTol);
                        if (revertDifferenceTol)
                        {
                            if (Method != SpreadMethod.GainDifferenceInvertible)
                            {
                                txtRevertTol.Text = _utils.PrintPriceDifference(vo.Symbols, vo.InversibleRevertDifferenceTol);
                            }
                            else
                            {
                                txtRevertTol.Text = vo.InversibleRevertDifferenceTol.ToString(formatProvider);
                            }
                        }
                        break;
                }

                
                // This switch builds the stop-trigger and loss texts. Methods it does not list
                // leave both texts empty. When a revert value exists, it is used instead of the
                // plain stop and loss tolerances.
                switch (Method)
                {
                    case SpreadMethod.Minimum:
                    case SpreadMethod.Difference:
                    case SpreadMethod.ShareSpread:
                    case SpreadMethod.ShareSpreadHoverPrices:
                    case SpreadMethod.ShareSpreadLValue:
                        revertDifferenceTol = !double.IsNaN(vo.RevertDifferenceTol);
                        if (revertDifferenceTol)
                        {
                            if (!double.IsNaN(vo.RevertDifferenceTolOnStop))
                            {
                                stopToleranceText = vo.InversibleRevertDifferenceTolOnStop.ToString(inv);
                            }
                            if (!double.IsNaN(vo.RevertDifferenceTolOnLoss))
                            {
                                lossToleranceText = vo.InversibleRevertDifferenceTolOnLoss.ToString(inv);
                            }
                        }
                        if (!revertDifferenceTol)
                        {
                            if (vo.StopDifferenceTol.HasValue)
                            {
                                stopToleranceText = vo.InversibleStopDifferenceTol.Value.ToString(inv);
                            }
                            if (vo.LossDifferenceTol != 0)
                            {
                                lossToleranceText = vo.InversibleLossDifferenceTol.ToString(inv);
                            }
                        }
                        break;
                    // For GainRatio, a revert ratio of at least 0.1 is printed through
                    // PrintPriceRatio, and a smaller one, such as 0.05, is printed as a plain
                    // number. The GainRatio branch of the first switch does not write
                    // txtRevertTol, so only this branch sets it for GainRatio.
                    case SpreadMethod.GainRatio:
                        revertDifferenceTol = !double.IsNaN(vo.RevertDivisionTol);
                        if (revertDifferenceTol)
                        {
                            double tol = vo.InversibleRevertDivisionTol;
                            if (tol >= 0.1)
                            {
                                txtRevertTol.Text = _utils.PrintPriceRatio(vo.Symbols, tol);
                            }
                            else
                            {
                                txtRevertTol.Text = tol.ToString(inv);
                            }
                            if (!double.IsNaN(vo.RevertDivisionTolOnStop))
                            {
                                stopToleranceText = vo.InversibleRevertDivisionTolOnStop.ToString(formatProvider);
                            }
                            if (!double.IsNaN(vo.RevertDivisionTolOnLoss))
                            {
                                lossToleranceText = vo.InversibleRevertDivisionTolOnLoss.ToString(formatProvider);
                            }
                        }
                        else
                        {
                            if (vo.StopDivisionTol != 0)
                            {
                                stopToleranceText = _utils.PrintPriceRatio(vo.Symbols, vo.InversibleStopDivisionTol);
                            }
                            if (vo.LossDivisionTol != 0)
                            {
                                lossToleranceText = _utils.PrintPriceRatio(vo.Symbols, vo.InversibleLossDivisionTol);
                            }
                        }
                        break;
                }

                // The revert checkbox is only ever set to true here, never cleared.
                if (revertDifferenceTol)
                {
                    chkRevertTol.Checked = true;
                }

                // A negative interval leaves the field unchanged; zero is written as "0".
                if (vo.SpreadStopInterval >= 0) txtSpreadStopInterval.Text = vo.SpreadStopInterval.ToString("N0", inv);

                if (!double.IsNaN(vo.DifferenceTol2)) txtCoef2.Text = vo.DifferenceTol2.ToString(formatProvider);

                // Both stop texts are written even when empty, which clears any previous values.
                txtStopCoefTrigger.Text = stopToleranceText;
                txtStopCoefSend.Text = lossToleranceText;

                // The stop checkbox is checked when either text is non-empty and is never cleared
                // here.
                bool anyStopText = lossToleranceText != "" || stopToleranceText != "";
                if (anyStopText)
                {
                    chkStopTol.Checked = true;
                }
                
                // A client is set when either account is non-empty. For the first combo, the
                // account list in _utils is refreshed before the combo reloads its list.
                if (!string.IsNullOrEmpty(vo.BVSPAccount) || !string.IsNullOrEmpty(vo.BMFAccount))
                {
                    _utils.UpdateClientAccounts();
                    cmbClient.ForceUpdateList();
                    cmbClient.SetClient(vo.BVSPAccount, vo.BMFAccount, Resources.ImportVirtualOrder);
                }

                if (!string.IsNullOrEmpty(vo.BVSPAccount2) || !string.IsNullOrEmpty(vo.BMFAccount2))
                {
                    cmbClient2.ForceUpdateList();
                    cmbClient2.SetClient(vo.BVSPAccount2, vo.BMFAccount2, Resources.ImportVirtualOrder);
                }

                txtBvspFee.Text = vo.BVSPfee.ToString(formatProvider);
                txtBvspBrokerageDeduction.Text = vo.BVSPBrokerageDeduction.ToString(formatProvider);
                chkCalculateBvspBrokerage.Checked = vo.UseBVSPfee;
                chkExecOnlyOnPrice.Checked = vo.ExecOnlyOnPrice;

                // Lot primes are applied even when the method is not Minimum; that case is only
                // logged. Each prime becomes the sole item of multiplier combo i + 1. The method
                // then switches to ShareSpreadLValue, after both tolerance switches have already
                // run with the imported method.
                if (vo.UseLotPrimes && vo.LotPrimes.Count != 0)
                {
                    if (vo.SpreadMethod != SpreadMethod.Minimum)
                    {
                        Log.Error("VirtualOrder.LotPrimes field is filled on an invalid VirtualOrder.SpreadMethod ({0}) in VoID {1}",
                            Method, vo.OrigVirtualOrderID);
                    }
                    for (int i = 0; i < vo.LotPrimes.Count; i++)
                    {
                        double value = vo.LotPrimes[i];
                        ComboBox cmbMultiplier = multilegFormula.GetOrCreateCmbMultiplier(i + 1, 0);
                        cmbMultiplier.Text = value.ToString();
                        cmbMultiplier.Items.Clear();
                        cmbMultiplier.Items.Add(cmbMultiplier.Text);
                        _utils.AddValidatedControl(cmbMultiplier);
                        UpdateWidth(cmbMultiplier);
                    }
                    Method = SpreadMethod.ShareSpreadLValue;
                }

                // The strategy values are updated while both locks are still held.
                UpdateStrategyValues(false);
            }
            // The default jump quantity comes from the first leg's value and is set outside the
            // locks, only when _utils holds symbols.
            if (_utils.Symbols != null && _utils.Symbols.Count != 0 && vo.JumpQtys != null && vo.JumpQtys.Count != 0)
            {
                ucSymbolList.JumpQtyDefault = vo.JumpQtys[0];
            }

            // With the locks released, the end time is validated and the leg count is updated
            // before per-leg state is refreshed.
            _utils.TimeUpdate.ValidateEndTime(true);
            ucSymbolList.UpdateNumLegs();
            
            // The loop goes over EffectiveLegs, not the full Legs list used above.
            foreach(UcSymbolList.LegControls l in ucSymbolList.EffectiveLegs)
            {
                l.UpdateBuySellState();
                // Needed for dynamic padding to work correctly after short-circuit fields' are cleared
                if (Strategy == UiStrategy.SwaptionsDI) l.UpdateSymbolSize();
            }

            // The gain, partial quantity, stop and revert fields are recalculated in this order,
            // after every imported value is in place.
            CalcGainFromDiffUnlessSelfUpdate_NonUI();
            UpdatePartialQty();
            bool updatedStop = UpdateStopFields();
            bool updatedRevert = UpdateRevertFields();
            Log.Trace("FrmSpreadMultileg.ImportVirtualOrder() - executed in {0} ms",
                sw.ElapsedMilliseconds);
            // An exception saved from the work-day block surfaces only after the form is fully
            // updated and the time is logged.
            if (exception != null)
            {
                throw exception;
            }
        }
        #endregion UI update methods
    }
}
