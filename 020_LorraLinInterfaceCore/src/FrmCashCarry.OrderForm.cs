/*
 * Maps the cash-and-carry order form's controls to and from a VirtualOrder. BuildVirtualOrder
 * reads the form's controls and the index-stock sub-form into an order, and ImportVirtualOrder
 * writes an order's fields back into those controls. The Strategy setter decides which panels and
 * checkboxes are visible. Because building skips most hidden controls, that choice also decides
 * which fields an export carries. SetVirtualOrderLoaded records the order being edited so later
 * builds start from it, and it locks the symbol, client and basket controls. In the Symbols,
 * TQtys, OrderQtys and Adders lists, position 0 belongs to the main symbol and basket stocks
 * follow from position 1.
 */
using ProtocolFeature = EFMsgs.Version.Features;
using EFMsgs;
using LorraLin.ClientServer;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Properties;
using Telerik.WinControls.UI;
using MessageBox = System.Windows.Forms.MessageBox;

namespace LorraLin.Interface.Core
{
    internal partial class FrmCashCarry : FrmStrategyBase, IOrderForm
    {
        #region IOrderForm Members
        /// <summary>
        /// Returns null when Strategy is not one of the four cash-and-carry strategies, so callers
        /// must handle a null order. Most optional fields are written only when their control is
        /// visible, or visible and enabled, so the visibility set by the Strategy setter decides
        /// what gets exported.
        /// </summary>
        VirtualOrder IOrderForm.BuildVirtualOrder(ExportOptions options)
        {
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmCashCarry.BuildVirtualOrder()"))
            {
                VirtualOrder vo;
                // When SetVirtualOrderLoaded has stored an order, the new order is constructed
                // from it rather than empty. Fields that the form skips below then keep whatever
                // that constructor gives them.
                if (_loadedVirtualOrder != null)
                {
                    vo = new VirtualOrder(_loadedVirtualOrder);
                }
                else
                {
                    vo = new VirtualOrder();
                }

                IFormatProvider ifo = im.Get<IFormatProvider>();
                // FakeSymbols is rebuilt on every call. It may get the main symbol here, and the
                // basket's no-execute stocks are appended at the end.
                vo.FakeSymbols.Clear();
                string symbol = cmbSymbol.Text;
                // The parent can lock the symbol through DisabledControls. In that case Symbols is
                // left exactly as the starting order had it. An empty combo text leaves Symbols
                // empty, and the case is only traced.
                if (!ParentFrmOrder.DisabledControls.ContainsKey("Symbol"))
                {
                    vo.Symbols.Clear();
                    if (!string.IsNullOrEmpty(symbol))
                    {
                        vo.Symbols.Add(symbol);
                    }
                    else
                    {
                        Log.Trace("BuildVirtualOrder.CashAndCarry - cmbSymbol.Text = {0}", cmbSymbol.Text);
                    }
                }
                // The main symbol is marked as not to be operated only when the checkbox is shown,
                // which the Strategy setter allows for TWAP with protocol version 98 or higher,
                // and is unchecked.
                if (chkOperateSymbol0.Visible && !chkOperateSymbol0.Checked)
                {
                    vo.FakeSymbols.Add(symbol);
                }


                if (!ParentFrmOrder.DisabledControls.ContainsKey("ClientAccount"))
                {
                    _utils.GetClientAccount(cmbClient, ref vo);
                }
                vo.WorkDays.Clear();
                _utils.GetWorkDays(vo, 0, nudWorkDays, chkAutoWorkDays, options);
                vo.OrderSide = ParentFrmOrder.OrderSide;
                // OrderQtys is cleared before the basket section runs. In edit-effective-quantity
                // mode that section puts a placeholder at position 0 before the per-stock values.
                vo.OrderQtys.Clear();
                vo.OrderQty = (long)nudOrderQty.Value;
                if (Utils.IsVisible(pnlPartialQty))
                {
                    vo.PartialQty = (int)nudPartialQty.Value;
                }

                if (IsVisibleAndEnabled(nudDifference))
                {
                    Log.Trace("FrmCashAndCarry.BuildVirtualOrder - nudDifference.Visible = {0} ", nudDifference.Visible);
                    // The sign is flipped when the form is inverted relative to the robot. For
                    // example, 2.5 is exported as -2.5, and ImportVirtualOrder negates it back
                    // when InvertOnInterface is set.
                    double difference = (double)nudDifference.Value;
                    if (InvertedToRobot)
                        difference = -difference;
                    // An empty text box means no difference was entered. double.MinValue is then
                    // stored as the empty marker that ImportVirtualOrder checks for, and the
                    // DifferenceTol0 parameter is removed from the order.
                    if (Utils.IsVisible(pnlDifference) && Utils.GetNumericUpDownTextBox(nudDifference).Text.Trim().Length != 0)
                    {
                        vo.DifferenceTol = difference;
                    }
                    else
                    {
                        vo.DifferenceTol = double.MinValue;
                        vo.RemoveParameter(StrategyParameterType.DifferenceTol0);
                    }
                }
                if (Utils.IsVisible(chkInvert))
                {
                    vo.InvertOnInterface = InvertedToRobot;
                }

                switch (Strategy)
                {
                    case UiStrategy.CashCarryIndex:
                        vo.TargetStrategy = StrategyAlgorithm.CashAndCarry_Index;
                        break;
                    case UiStrategy.CashCarryTwap:
                        vo.TargetStrategy = StrategyAlgorithm.CashAndCarry_Twap;
                        break;
                    case UiStrategy.PortfolioUpdateCashCarry:
                        vo.TargetStrategy = StrategyAlgorithm.PortfolioUpdateCashCarry;
                        break;
                    case UiStrategy.CashCarryOnClose:
                        vo.TargetStrategy = StrategyAlgorithm.CashAndCarry_OnClose;
                        break;
                    default:
                        Log.Error("Invalid Strategy on Cash and Carry Form '{0}'", Strategy);
                        return null;
                }

                // Under SuppressAutoFields the rate is not exported. Otherwise unparseable rate
                // text becomes 0, which ImportVirtualOrder treats as "leave txtRate alone".
                if ((options & ExportOptions.SuppressAutoFields) == 0)
                {
                    vo.Rate = _utils.ParseFloatOrDefault(txtRate.Text, 0);
                    Log.Trace("FrmCashAndCarry.BuildVirtualOrder - txtRate.Visible = {0} ", txtRate.Visible);
                }

                if (pnlBookDepth.Visible)
                {
                    vo.BookDepth1 = OrderFormUtils.GetBookDepth(cmbBookDepth);
                }

                // Proclaim defaults to true. The chkProclaim block further down overrides it only
                // when that checkbox is visible and enabled.
                vo.Proclaim = true;

                // Unparseable text falls back to 100 replacements.
                vo.MaxReplacement = _utils.ParseIntOrDefault(txtMaxReplacement.Text, 100);
                vo.UseFraction = Utils.IsVisible(chkUseFraction) && chkUseFraction.Checked;
                if (Utils.IsVisible(chkTwapEffect))
                {
                    vo.SpreadTwapEffect = chkTwapEffect.Checked;
                }
                // _timeUpdate writes the start, end and date fields. It receives the same options,
                // so it can honour export flags such as SuppressAutoFields.
                _timeUpdate.Export(vo, options);


                if (txtCoef2.Enabled && Utils.IsVisible(txtCoef2))
                {
                    // Invalid text yields NaN, and ImportVirtualOrder skips NaN when it fills
                    // txtCoef2 back.
                    vo.DifferenceTol2 = _utils.ParseDouble(txtCoef2.Text, Double.NaN);
                    Log.Trace("FrmCashAndCarry.BuildVirtualOrder - txtCoef2.Visible = {0} ", txtCoef2.Visible);
                }
                if (Utils.IsVisible(pnlMaxJumpPercent))
                {
                    Log.Trace("FrmCashAndCarry.BuildVirtualOrder - pnlMaxJumpPercent.Visible = {0} ", pnlMaxJumpPercent.Visible);
                    vo.MaxJumpPercent = _utils.ParseFloatOrDefault(nudMaxJumpPercent.Text, 0);
                }

                if (Utils.IsVisible(pnlMaxJumpPercent2))
                {
                    Log.Trace("FrmCashAndCarry.BuildVirtualOrder - nudMaxJumpPercent2.Visible = {0} ", nudMaxJumpPercent2.Visible);
                    vo.MaxJumpPercent2 = _utils.ParseFloatOrDefault(nudMaxJumpPercent2.Text, 0);
                }
                if (Utils.IsVisible(pnlMaxLeftPercent))
                {
                    Log.Trace("FrmCashAndCarry.BuildVirtualOrder - nudMaxLeftPercent.Visible = {0} ", nudMaxLeftPercent.Visible);
                    vo.MaxLeftPercent = _utils.ParseFloatOrDefault(nudMaxLeftPercent.Text, 0);
                }
                if (Utils.IsVisible(pnlLastPricePercentLimit))
                {
                    Log.Trace("FrmCashAndCarry.BuildVirtualOrder - nudLastPricePercentLimit.Visible = {0} ", nudLastPricePercentLimit.Visible);
                    vo.LastPricePercentLimit = _utils.ParseFloatOrDefault(nudLastPricePercentLimit.Text, 0);
                }

                // The combo holds DataItem<ExecutionOption> entries. With nothing selected,
                // ExecutionOption keeps the value from the starting order.
                if (Utils.IsVisible(pnlExecutionOption) && cmbExecutionOption.SelectedItem != null)
                    vo.ExecutionOption = ((DataItem<ExecutionOption>)cmbExecutionOption.SelectedItem).Value;

                if (IsVisibleAndEnabled(chkAggressiveProclaim))
                    vo.AggressiveProclaim = chkAggressiveProclaim.Checked;

                if (IsVisibleAndEnabled(chkFollowProclaim))
                    vo.FollowProclaim = chkFollowProclaim.Checked;

                if (IsVisibleAndEnabled(chkProclaim))
                    vo.Proclaim = chkProclaim.Checked;

                if (IsVisibleAndEnabled(chkJumpCorrectQty))
                    vo.JumpCorrectQty = chkJumpCorrectQty.Checked;

                if (IsVisibleAndEnabled(chkCompensateSigma))
                    vo.CompensateSigma = chkCompensateSigma.Checked;

                if (IsVisibleAndEnabled(chkIgnoreCumQuantity))
                    vo.IgnoreCumQuantity = chkIgnoreCumQuantity.Checked;

                if (IsVisibleAndEnabled(chkKeepAveragePrice))
                    vo.KeepAveragePrice = chkKeepAveragePrice.Checked;

                if (IsVisibleAndEnabled(chkOnlyGoodForAuction))
                    vo.OnlyGoodForAuction = chkOnlyGoodForAuction.Checked;

                if (IsVisibleAndEnabled(chkSuspendSpreadClose))
                    vo.SuspendSpreadClose = chkSuspendSpreadClose.Checked;

                if (IsVisibleAndEnabled(chkUsePriority))
                    vo.UsePriority = chkUsePriority.Checked;


                // This field depends only on the control being enabled, not on its panel being
                // visible.
                if (nudMaxLostPoints.Enabled)
                {
                    vo.MaxLostPoints = (float)nudMaxLostPoints.Value;
                }

                if (Utils.IsVisible(pnlChangeInterval))
                {
                    vo.ChangeInterval = (int)nudChangeInterval.Value;
                }

                if (IsVisibleAndEnabled(chkResetOrder))
                {
                    vo.ResetVolume = chkResetOrder.Checked;
                }
                // The hedge ratio text is exported as DivisionTol. ImportVirtualOrder blanks the
                // box when DivisionTol is NaN or double.MinValue.
                if (IsVisibleAndEnabled(txtHedgeRatio))
                {
                    vo.DivisionTol = _utils.ParseDouble(txtHedgeRatio.Text);
                }
                if (Utils.IsVisible(nudIntervalAdder))
                {
                    vo.IntervalAdder = (int)nudIntervalAdder.Value;
                }

                IList<FrmIndexStocks.UiIndexStock> stocks = _frmIndexStocks.Stocks;
                // In the default mode the basket is described by weight distribution plus an
                // optional exclusion list. An empty exclusion set turns ExcludeSymbols off and
                // leaves ExcSymbols untouched.
                if (!_frmIndexStocks.Edit && !_frmIndexStocks.EditEffectiveQty)
                {
                    vo.DistributeWeight = _frmIndexStocks.DistributeWeight;
                    LorraLin.Common.Containers.ISet<string> excSymbols = _frmIndexStocks.ExcludedStocks;
                    if (excSymbols.Count == 0)
                    {
                        vo.ExcludeSymbols = false;
                    }
                    else
                    {
                        vo.ExcludeSymbols = true;
                        vo.ExcSymbols.Clear();
                        vo.ExcSymbols.AddRange(excSymbols);
                    }
                }
                else
                {
                    // In edit mode the basket is written out stock by stock. A leading 1 fills
                    // position 0 of TQtys for the main symbol. For example, included stocks A
                    // (theoretical 10) and B (20) give Symbols [F, A, B] and TQtys [1, 10, 20].
                    vo.DistributeWeight = false;
                    vo.TQtys.Clear();
                    vo.TQtys.Add(1);
                    if (_frmIndexStocks.Edit)
                    {
                        vo.UseTQtys = true;
                    }
                    if (_frmIndexStocks.EditEffectiveQty)
                    {
                        vo.UseOrderQtys = true;
                        // Position 0 of OrderQtys is filled with 1 for the main symbol when
                        // nothing is there yet. This keeps each stock's effective quantity at the
                        // same index as its symbol.
                        if (vo.OrderQtys.Count == 0)
                        {
                            vo.OrderQtys.Add(1);
                        }
                    }
                    // Only included stocks are appended. A stock's symbol and its quantities are
                    // added in the same pass, so their indexes line up.
                    foreach (FrmIndexStocks.UiIndexStock stock in stocks)
                    {
                        if (stock.Included)
                        {
                            vo.Symbols.Add(stock.Symbol);
                            if (_frmIndexStocks.Edit)
                            {
                                vo.TQtys.Add(stock.TheoreticalQty);
                            }
                            if (_frmIndexStocks.EditEffectiveQty)
                            {
                                vo.OrderQtys.Add((long)stock.EffectiveQty);
                            }
                        }
                    }
                }
                bool hasAdder = false;
                // A stock counts as having an adder when its absolute value exceeds 1e-8, so tiny
                // rounding residues do not trigger the adder list.
                foreach (FrmIndexStocks.UiIndexStock stock in stocks)
                {
                    if (Math.Abs(stock.Adder) > 1e-8)
                    {
                        hasAdder = true;
                        break;
                    }
                }
                vo.Adders.Clear();
                if (hasAdder)
                {
                    // Adders also reserve position 0, with value 0, for the main symbol. For
                    // example, with Symbols [F] and two stocks, the loop appends both stock
                    // symbols so that Symbols [F, A, B] aligns with Adders [0, a, b].
                    vo.Adders.Add(0);
                    for (int i = 0; i < stocks.Count; i++)
                    {
                        FrmIndexStocks.UiIndexStock stock = stocks[i];
                        // A stock symbol is appended only when Symbols has no entry at position i
                        // + 1 yet, which covers the default mode where stocks were not added
                        // above.
                        if (vo.Symbols.Count <= i + 1)
                        {
                            vo.Symbols.Add(stock.Symbol);
                        }
                        vo.Adders.Add(stock.Adder);
                    }
                }

                LorraLin.Common.Containers.ISet<string> noExecSymbols = _frmIndexStocks.NoExecuteStocks;
                vo.FakeSymbols.AddRange(noExecSymbols);

                return vo;
            }
        }

        /// <summary>
        /// Called when an existing order is opened. The base class runs first, then the order is
        /// kept in _loadedVirtualOrder for BuildVirtualOrder to start from.
        /// </summary>
        public override void SetVirtualOrderLoaded(VirtualOrder vo)
        {
            base.SetVirtualOrderLoaded(vo);
            if (Log.HasTrace) Log.Trace("FrmCashAndCarry.LoadVirtualOrder()");
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmCashCarry.SetVirtualOrderLoaded()"))
            {
                chkUseExecutionStartTime.Checked = false;
                _loadedVirtualOrder = vo;

                // The symbol, operate checkbox, hedge ratio, client and basket membership are
                // locked for a loaded order, so those values come from the stored order on the
                // next build.
                lblSymbol.Enabled = false;
                cmbSymbol.Enabled = false;
                chkOperateSymbol0.Enabled = false;
                lblHedgeRatio.Enabled = false;
                txtHedgeRatio.Enabled = false;
                bool realOrdersExecuted = DataManager.GetRealOrdersExecuted(vo);
                lblClient.Enabled = false;
                cmbClient.Enabled = false;
                _frmIndexStocks.IncludedReadOnly = true;
                _frmIndexStocks.ExecuteReadOnly = true;
                _frmIndexStocks.EditEnabled = false;
                // Refreshes everything that depends on the basket after its controls were made
                // read-only.
                OnStockSymbolsUpdated();
            }
        }

        /// <summary>
        /// Writes an order into the controls. It does nothing unless options include EditedFields.
        /// Many fields are copied only when they differ from their empty markers (0, NaN,
        /// double.MinValue or float.MinValue), so an unset field leaves the control's current value
        /// in place.
        /// </summary>
        void IOrderForm.ImportVirtualOrder(VirtualOrder vo, ImportOptions options)
        {
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmCashCarry.ImportVirtualOrder()"))
            {
                if ((options & ImportOptions.EditedFields) == 0)
                    return;

                IFormatProvider ifo = im.Get<IFormatProvider>();
                string symbol0 = null;
                if (vo.Symbols.Count > 0)
                {
                    symbol0 = vo.Symbols[0];
                    cmbSymbol.Text = symbol0;
                    // Setting the symbol text resets the proportional quantities for the new main
                    // symbol.
                    _utils.ResetProportionalQtys(cmbSymbol);
                }

                if (vo.FakeSymbols.Count != 0)
                {
                    // The only accepted FakeSymbols shape is exactly one entry equal to the main
                    // symbol, which matches the unchecked "operate symbol 0" box. Anything else is
                    // logged and shown to the user as an invalid field listing the fake symbols
                    // against the expected one.
                    var chkHide = vo.FakeSymbols[0] == symbol0;
                    if (chkHide)
                        chkOperateSymbol0.Checked = false;

                    if (!chkHide || vo.FakeSymbols.Count > 1)
                    {
                        string msg = String.Format(Resources.InvalidFieldX0OnX1, chkOperateSymbol0.Text, ParentFrmOrder.Text)
                                      + ": " + Print.PrintEnumerable(vo.FakeSymbols, ", ")
                                      + " - " + Resources.Expected + ": " + symbol0;
                        Log.Error(msg);
                        MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                    chkOperateSymbol0.Checked = true;


                if (vo.OrderQty != 0)
                {
                    nudOrderQty.Value = vo.OrderQty;
                }
                if (vo.PartialQty != 0)
                {
                    nudPartialQty.Value = vo.PartialQty;
                }
                // double.MinValue is the empty marker written by BuildVirtualOrder. For any other
                // value the sign is restored when the order was inverted on the interface, and the
                // marker clears the numeric box's text instead.
                if (vo.DifferenceTol != double.MinValue)
                {
                    var difference = (decimal)vo.DifferenceTol;
                    if (vo.InvertOnInterface)
                        difference = -difference;
                    nudDifference.Value = difference;

                }
                else
                {
                    Utils.GetNumericUpDownTextBox(nudDifference).Text = "";
                }
                // Only an order with a non-zero VirtualOrderID carries a meaningful inversion flag
                // for the form.
                if (vo.VirtualOrderID != 0)
                {
                    InvertedToRobot = vo.InvertOnInterface;
                }

                // The client combo is assigned when at least one of the two accounts is present.
                if (vo.BVSPAccount != null || vo.BMFAccount != null)
                {
                    _utils.AssignClientAccount(cmbClient, vo.BVSPAccount, vo.BMFAccount,
                                               Resources.ImportVirtualOrder);
                }

                if (vo.Rate != 0)
                {
                    // The rate is shown with six decimals using the format provider obtained from
                    // im.
                    txtRate.Text = vo.Rate.ToString("N6", ifo);
                }

                if (!double.IsNaN(vo.DifferenceTol2))
                {
                    txtCoef2.Text = vo.DifferenceTol2.ToString(ifo);
                }
                if (!double.IsNaN(vo.DivisionTol) && vo.DivisionTol != Double.MinValue)
                {
                    txtHedgeRatio.Text = vo.DivisionTol.ToString(ifo);
                }
                else
                {
                    txtHedgeRatio.Text = "";
                }

                // The checkbox is set while holding the lock that CreateSelfUpdateLock also hands
                // out.
                using (_selfUpdate.CreateLock())
                {
                    chkUseFraction.Checked = vo.UseFraction;
                }
                // The checkbox is forced visible when the order uses fractions, and is otherwise
                // left as the layout set it.
                if (vo.UseFraction)
                    chkUseFraction.Visible = true;
                if (vo.SpreadTwapEffect)
                {
                    chkTwapEffect.Checked = true;
                }

                _timeUpdate.Import(vo);

                // Only the first WorkDays entry is used, and it falls back to 0 when the list is
                // empty. The options calculator comes from the trimmed symbol text set above.
                int workDays = 0;
                if (vo.WorkDays.Count >= 1)
                    workDays = vo.WorkDays[0];
                _utils.SetWorkDays(nudWorkDays, chkAutoWorkDays, GetOptionsCalculator(cmbSymbol.Text.Trim()), workDays);

                DataItem<int>.SetSelectedItem(cmbBookDepth, vo.BookDepth1);
                DataItem<ExecutionOption>.SetSelectedItem(cmbExecutionOption, vo.ExecutionOption);
                if (vo.MaxReplacement != 0)
                {
                    txtMaxReplacement.Text = vo.MaxReplacement.ToString("N0");
                }
                chkProclaim.Checked = vo.Proclaim;


                chkJumpCorrectQty.Checked = vo.JumpCorrectQty;
                chkCompensateSigma.Checked = vo.CompensateSigma;
                chkAggressiveProclaim.Checked = vo.AggressiveProclaim;
                chkFollowProclaim.Checked = vo.FollowProclaim;
                chkIgnoreCumQuantity.Checked = vo.IgnoreCumQuantity;
                chkUsePriority.Checked = vo.UsePriority;
                nudChangeInterval.Value = (decimal)vo.ChangeInterval;
                chkResetOrder.Checked = vo.ResetVolume;
                chkKeepAveragePrice.Checked = vo.KeepAveragePrice;
                chkOnlyGoodForAuction.Checked = vo.OnlyGoodForAuction;
                chkSuspendSpreadClose.Checked = vo.SuspendSpreadClose;
                // float.MinValue marks "not set". The box value is then reset to 0 and its text
                // blanked so the field reads as empty.
                if (vo.MaxLostPoints != float.MinValue)
                {
                    nudMaxLostPoints.Value = (decimal)vo.MaxLostPoints;
                }
                else
                {
                    nudMaxLostPoints.Value = 0.0M;
                    nudMaxLostPoints.Text = "";
                }
                nudMaxJumpPercent.Value = (decimal)vo.MaxJumpPercent;
                nudMaxJumpPercent2.Value = (decimal)vo.MaxJumpPercent2;
                nudLastPricePercentLimit.Value = (decimal)vo.LastPricePercentLimit;
                nudMaxLeftPercent.Value = (decimal)vo.MaxLeftPercent;
                nudIntervalAdder.Value = (decimal)vo.IntervalAdder;

                _frmIndexStocks.DistributeWeight = vo.DistributeWeight;
                if (vo.UseTQtys)
                {
                    _frmIndexStocks.Edit = true;
                    // A TQtys list may either include the main symbol's placeholder (same count as
                    // Symbols) or omit it (one fewer). Any other count is logged as a critical
                    // error, but the import continues.
                    if (vo.TQtys.Count != vo.Symbols.Count && vo.TQtys.Count != vo.Symbols.Count - 1)
                    {
                        Log.CriticalError(
                            "Error importing Cash'n'Carry #{2} order. The number of theorical quantities ({0}) is different than expected ({1})",
                            vo.TQtys.Count, vo.Symbols.Count, vo.OrigVirtualOrderID);
                    }
                }

                if (vo.UseOrderQtys)
                {
                    _frmIndexStocks.EditEffectiveQty = true;
                    // OrderQtys must have one entry per symbol, main symbol included. A mismatch
                    // is logged, and the loop below reads only the entries that exist.
                    if (vo.OrderQtys.Count != vo.Symbols.Count)
                    {
                        Log.CriticalError(
                            "Error importanding Cash'n'Carry #{2} order. The number of final quantities ({0}) is different than expected ({1})",
                            vo.OrderQtys.Count, vo.Symbols.Count, vo.OrigVirtualOrderID);
                    }
                }

                // While an existing order is being updated, the index sub-form is told not to
                // reload its composition from the signal.
                if (ParentFrmOrder.EditType == FrmOrder.EditTypes.Updating)
                {
                    _frmIndexStocks.LoadIndexFromSignal = false;
                }
                List<FrmIndexStocks.UiIndexStock> stocks = new List<FrmIndexStocks.UiIndexStock>();
                // The offset maps symbol index i to its TQtys entry. For Symbols [F, A, B] with
                // TQtys [10, 20], the offset is 1 and A reads TQtys[0]. With TQtys [1, 10, 20],
                // the offset is 0 and A reads TQtys[1].
                int tQtyOffset = vo.TQtys.Count == vo.Symbols.Count - 1 ? 1 : 0;
                // Position 0 is the main symbol, so stocks start at 1. Entries named _RESULT
                // (compared case-insensitively) are not stocks and are skipped.
                for (int i = 1; i < vo.Symbols.Count; i++)
                {
                    if (string.Compare(vo.Symbols[i], "_RESULT", true) != 0)
                    {
                        FrmIndexStocks.UiIndexStock stock = new FrmIndexStocks.UiIndexStock();
                        stock.Symbol = vo.Symbols[i];
                        stock.Included = true;
                        stock.Execute = true;
                        if (vo.UseTQtys && vo.TQtys.Count > i - tQtyOffset)
                        {
                            stock.TheoreticalQty = vo.TQtys[i - tQtyOffset];
                        }
                        if (vo.UseOrderQtys && vo.OrderQtys.Count > i)
                        {
                            stock.EffectiveQty = vo.OrderQtys[i];
                        }
                        if (vo.Adders.Count > i)
                        {
                            stock.Adder = vo.Adders[i];
                        }
                        stocks.Add(stock);
                    }
                }
                // The index is refreshed from the main symbol before the imported stock list
                // replaces the sub-form's stocks.
                UpdateIndexFromSymbol();
                _frmIndexStocks.Stocks = stocks;
                // Exclusions are applied by unticking each excluded symbol after the stocks are
                // set. Totals are then recalculated and the grid redrawn. An empty stock list only
                // logs an error at this point.
                if (vo.ExcludeSymbols)
                {
                    if (stocks.Count == 0)
                    {
                        Log.Error("No stocks in Cash and Carry order. Filling basket with the original index.");
                    }
                    foreach (string excSymbol in vo.ExcSymbols)
                    {
                        _frmIndexStocks.SetStockIncluded(excSymbol, false);
                    }
                    _frmIndexStocks.UpdateCalculations();
                    _frmIndexStocks.Refresh();
                }

                // The order's fake symbols become the sub-form's no-execute set, or an empty set
                // when there are none. This mirrors BuildVirtualOrder, which appends that set to
                // FakeSymbols.
                if (vo.FakeSymbols != null && vo.FakeSymbols.Count != 0)
                {
                    _frmIndexStocks.NoExecuteStocks = new DictionarySet<string>(vo.FakeSymbols);
                }
                else
                {
                    _frmIndexStocks.NoExecuteStocks = new DictionarySet<string>();
                }

                FocusFirstControlOnActivate(cmbSymbol);
                UpdateWorkDaysControls();
            }
        }

        /// <summary>
        /// Returns true when controlName is one this form knows, after setting that control's
        /// enabled state and, for most names, its text. Unknown names return false so the caller
        /// can tell the field was not handled.
        /// </summary>
        bool IOrderForm.EnableControl(string controlName, string text, bool enabled)
        {
            switch (controlName)
            {
                case "Symbol":
                    cmbSymbol.Enabled = enabled;
                    lblSymbol.Enabled = enabled;
                    cmbSymbol.Text = text;
                    Log.Trace("FrmCashCarry.EnableControl - Ativo: {0}", cmbSymbol.Text);
                    return true;
                case "OrderQty":
                    nudOrderQty.Enabled = enabled;
                    lblOrderQty.Enabled = enabled;
                    nudOrderQty.Text = text;
                    return true;
                // The text argument is ignored for the coefficient, and the box is blanked.
                // BuildVirtualOrder then exports the double.MinValue empty marker.
                case "Coefficient":
                    nudDifference.Enabled = enabled;
                    lblDifference.Enabled = enabled;
                    Utils.GetNumericUpDownTextBox(nudDifference).Text = "";
                    return true;
                case "ClientAccount":
                    lblClient.Enabled = enabled;
                    cmbClient.Enabled = enabled;
                    _utils.AssignClientAccount(cmbClient, text);
                    cmbClient.Text = text;
                    return true;
                case "MaxTimeSpan":
                    // The time-span combo's items are cleared before the text is set, so only the
                    // given text remains.
                    cmbTimeSpan.Items.Clear();
                    cmbTimeSpan.ResetText();
                    lblTimeSpan.Enabled = enabled;
                    cmbTimeSpan.Enabled = enabled;
                    cmbTimeSpan.Text = text;
                    return true;
                case "Coef2":
                    txtCoef2.Enabled = enabled;
                    lblCoef2.Enabled = enabled;
                    txtCoef2.Text = text;
                    return true;
                case "DivisionTol0":
                    txtHedgeRatio.Enabled = enabled;
                    lblHedgeRatio.Enabled = enabled;
                    txtHedgeRatio.Text = text;
                    return true;
                case "StartTime":
                    StartTimeEnabled = enabled;
                    lblStartTime.Text = Resources.StartTimeTitle + " " + text;
                    // For a basket import, a single-space custom format makes the picker show
                    // blank instead of a date. Otherwise the picker is reset to today.
                    if (!ParentFrmOrder.IsBasketImport)
                    {
                        dtpStartTime.Value = DateTime.Today;
                    }
                    else
                    {
                        dtpStartTime.Format = DateTimePickerFormat.Custom;
                        dtpStartTime.CustomFormat = " ";
                    }
                    return true;
                case "EndTime":
                    EndTimeEnabled = enabled;
                    lblEndTime.Text = Resources.EndTimeTitle + " " + text;
                    // When the end time is "multiple" outside basket imports, a picker sitting at
                    // today's midnight is moved 10,000,000 ticks (one second) later, so its value
                    // differs from DateTime.Today.
                    if (text == VirtualOrderImporter.MULTIPLE)
                    {
                        if (!ParentFrmOrder.IsBasketImport)
                        {
                            DateTime dt = DateTime.Today;
                            if (dtpEndTime.Value == dt)
                                dtpEndTime.Value = dt.AddTicks(10000000);
                        }
                        else
                        {
                            dtpEndTime.Format = DateTimePickerFormat.Custom;
                            dtpEndTime.CustomFormat = " ";
                        }
                    }
                    return true;
                case "EndDate":
                    EndDateEnabled = enabled;
                    chkEndDate.Text = Resources.EndDateTitle + " " + text;
                    // Forces the time updater to take the end date into account for this edit.
                    _timeUpdate.ForceCheckEndDate = true;
                    if (text == VirtualOrderImporter.MULTIPLE && ParentFrmOrder.IsBasketImport)
                    {
                        dtpEndDate.Format = DateTimePickerFormat.Custom;
                        dtpEndDate.CustomFormat = " ";
                    }
                    return true;
                case "IndexStocks":
                    pnlIndexStocks.Enabled = enabled;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Switching strategy sets which panels are visible. BuildVirtualOrder relies on that
        /// visibility to decide which fields to export, so it must run before building. The grid
        /// layout is then reinitialised and repositioned.
        /// </summary>
        UiStrategy IOrderForm.Strategy
        {
            set
            {
                using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmCashCarry.Strategy.set"))
                {
                    UpdateOnlineHelp();

                    int protocolVersion = ProtocolVersion;
                    // Index shows most advanced controls, TWAP only the change interval and, from
                    // protocol version 98, the operate-symbol checkbox. Portfolio update shows the
                    // difference panel and the TWAP-effect checkbox.
                    bool index = value == UiStrategy.CashCarryIndex;
                    bool twap = value == UiStrategy.CashCarryTwap;
                    bool cashCarryPortfolioUpdate = value == UiStrategy.PortfolioUpdateCashCarry;

                    tlpFormula.Visible = index;
                    pnlPartialQty.Visible = index;
                    pnlMaxReplacement.Visible = true;
                    pnlDifference.Visible = index | cashCarryPortfolioUpdate;
                    pnlBookDepth.Visible = index;
                    pnlExecutionOption.Visible = index;
                    pnlLastPricePercentLimit.Visible = index;
                    pnlMaxJumpPercent.Visible = index;
                    pnlMaxLostPoints.Visible = index;
                    pnlMaxLeftPercent.Visible = index;
                    pnlChangeInterval.Visible = twap;
                    chkOperateSymbol0.Visible = twap && protocolVersion >= 98;
                    pnlSuspendTime.Visible = index;
                    chkInvert.Visible = index;
                    chkCompensateSigma.Visible = index;
                    chkJumpCorrectQty.Visible = index;
                    chkAggressiveProclaim.Visible = index;
                    chkFollowProclaim.Visible = index;
                    chkIgnoreCumQuantity.Visible = index;
                    chkUsePriority.Visible = index;
                    chkTwapEffect.Visible = cashCarryPortfolioUpdate;
                    // Suspend-spread-close appears only when the protocol supports
                    // SuspendableSpreadFix and a suspend time other than midnight is set.
                    chkSuspendSpreadClose.Visible = ProtocolFeatures >= ProtocolFeature.SuspendableSpreadFix && (dtpSuspendTime.Value.TimeOfDay.Ticks != 0);

                    lblEstDiff.Text = string.Empty;

                    // The layout is rebuilt after visibility changes, and the strategy-specific
                    // updates run before the controls are moved to their final positions.
                    InitGridLayout();

                    UpdatePortfolioUpdateCashAndCarryControls();
                    UpdateControlsCashCarryOnClose();

                    _gridLayout.MoveToFinalPositions();
                    _gridLayout.Enabled = true;
                    _gridLayout.UpdateAllControlsPositions();

                }
            }
        }

        /// <summary>
        /// Jump quantity and price limit are accepted but ignored by this form.
        /// </summary>
        int IOrderForm.JumpQty
        {
            set
            {
            }
        }

        double IOrderForm.PriceLimit
        {
            set
            {
            }
        }

        /// <summary>
        /// The form exposes a single leg, the main symbol. The setter takes the first element, and
        /// Enumerable.First throws on an empty sequence.
        /// </summary>
        IEnumerable<string> IOrderForm.Symbols
        {
            get
            {
                return new string[] { cmbSymbol.Text };
            }
            set
            {

                cmbSymbol.Text = value.First();
                Log.Trace("IOrderForm.Symbols - Symbol setted as: {0}, SymbolIndex: {1}", cmbSymbol.Text, Convert.ToString(cmbSymbol.SelectedItem));

            }
        }

        /// <summary>
        /// This form reports a single symbol type, BMF index futures, and ignores assignments.
        /// </summary>
        List<SymbolType> IOrderForm.SymbolTypes
        {
            get
            {
                var result = new List<SymbolType>(1);
                result.Add(SymbolType.BmfIndexFut);
                return result;
            }
            set
            {
            }
        }

        IEnumerable<string> IOrderForm.LegsDescription
        {
            get
            {
                return ((IOrderForm)this).Symbols;
            }
        }

        string IOrderForm.ClientAccount
        {
            set
            {
                DataItem<string>.SetSelectedItemOrText(cmbClient, value);
            }
        }

        bool IOrderForm.AllowResizing
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Proclaim always reads as true here, and assignments are ignored. The order's own
        /// Proclaim comes from chkProclaim in BuildVirtualOrder.
        /// </summary>
        bool IOrderForm.Proclaim
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        /// <summary>
        /// A new empty list is returned each time, so no spread method is hidden. Assignments are
        /// ignored.
        /// </summary>
        List<SpreadMethod> IOrderForm.HiddenSpreadMethods
        {
            get
            {
                return new List<SpreadMethod>();
            }
            set
            {
            }
        }

        #endregion
        #region IOrderForm Members

        /// <summary>
        /// Only leg 0 (the main order quantity) can be set. Other indexes are logged as errors and
        /// change nothing.
        /// </summary>
        public void SetQuantity(int legIndex, double qty)
        {
            if (legIndex == 0)
            {
                nudOrderQty.Value = (decimal)qty;
            }
            else
            {
                Log.Error("Invalid legIndex={0} in FrmCashCarry", legIndex);
            }
        }

        bool IOrderForm.Handles(UiStrategy strategy)
        {
            return Handles(strategy);
        }

        #endregion

        /// <summary>
        /// A new list is returned on each call, so callers may modify it without affecting later
        /// calls.
        /// </summary>
        public List<string> GetMultiEditColumnDefault()
        {
            return new List<string>()
                {           
                    "Side",
                    "Symbol",
                    "OrderQty",
                    "BuySymbol",
                    "SellSymbol"
                };
        }

        /// <summary>
        /// Exposes the same lock used in ImportVirtualOrder while setting chkUseFraction.
        /// </summary>
        public IDisposable CreateSelfUpdateLock()
        {
            return _selfUpdate.CreateLock();
        }

        /// <summary>
        /// Keeps the formula panel's bottom edge 25 pixels above the grid layout's bottom. For
        /// example, a bottom of 400 and a height of 60 give a top of 315. Layout is suspended and
        /// the form invalidated only when the panel actually moves.
        /// </summary>
        public override void UpdateFormSize()
        {
            base.UpdateFormSize();
            bool laidOut = false;
            int bottom = _gridLayout.Bottom;
            int toolPanelTop = bottom - tlpFormula.Height - 25;
            if (tlpFormula.Top != toolPanelTop)
            {
                this.SuspendLayout();
                laidOut = true;
                tlpFormula.Top = toolPanelTop;
            }
            if (laidOut)
            {
                this.ResumeLayout();
                this.Invalidate();
            }
        }

        /// <summary>
        /// The parent is assigned to the base class first and then passed on to the helpers and the
        /// index sub-form. ParentFrmOrder.Side is read after that assignment. The side-changed
        /// handler is attached, buy/sell titles are set, and _utils is initialised before the
        /// navigator is created.
        /// </summary>
        public override FrmOrder ParentFrmOrder
        {
            set
            {
                base.ParentFrmOrder = value;
                _utils.ParentFrmOrder = value;
                _frmIndexStocks.ParentFrmOrder = value;
                _frmIndexStocks.IndexSide = ParentFrmOrder.Side;
                ParentFrmOrder.OrderSideChanged += OnOrderSideChanged;
                value.BuyTitle = Resources.FinanciateReversion;
                value.SellTitle = Resources.Financiate;
                _utils.Init(im, errorProvider, ErrorValidator, _timeUpdate);
                CreateNavigator();
                UpdateOnlineHelp();
            }
        }

        #region Time Fields

        /// <summary>
        /// The getter reports the picker's enabled state. The setter enables or disables the label,
        /// the execution-start checkbox and the picker together.
        /// </summary>
        internal bool StartTimeEnabled
        {
            get { return dtpStartTime.Enabled; }
            set
            {
                lblStartTime.Enabled = value;
                chkUseExecutionStartTime.Enabled = value;
                dtpStartTime.Enabled = value;
            }
        }

        /// <summary>
        /// The end-time label and picker are enabled or disabled together, and the getter reads the
        /// picker.
        /// </summary>
        internal bool EndTimeEnabled
        {
            get { return dtpEndTime.Enabled; }
            set
            {
                dtpEndTime.Enabled = value;
                lblEndTime.Enabled = value;
            }
        }

        /// <summary>
        /// The end-date checkbox and picker are enabled or disabled together, and the getter reads
        /// the picker.
        /// </summary>
        internal bool EndDateEnabled
        {
            get { return dtpEndDate.Enabled; }
            set
            {
                chkEndDate.Enabled = value;
                dtpEndDate.Enabled = value;
            }
        }

        #endregion
    }
}
