/*
 * Fills a report DataTable with execution rows and then merges those rows into groups.
 * UpdateByPriceExecutions walks the real orders under lock and adds one row per execution price
 * and quantity, plus an optional row for the unexecuted remainder. The two AddReportData methods
 * add rows from the direct-order execution collections, and one of them asks the server for
 * executions that were not yet requested. GroupRows keys each row by its group-by column values
 * and folds rows that share a key into a detached row through CopyOrCombineRow, which picks a
 * merge rule per column from the column's "Aggregate" extended property. Rows must pass
 * IsFilteredRow before they are added, and progress and cancellation go through ucProgress
 * throughout.
 */
using System.Diagnostics;
using System.Windows.Forms;
using LorraLin.Broker;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Orders;
using LorraLin.Logging;
using LorraLin.ClientServer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Telerik.WinControls.UI;
using IxnoZa.Structures;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core
{
  public partial class FrmReport : FrmBase, IForm
  {
    /// <summary>
    /// Returns false as soon as ucProgress reports cancellation, leaving the rows added so far in
    /// dt, and true after every real order has been visited; _numRows is reset to 0 first.
    /// </summary>
    bool UpdateByPriceExecutions(Stopwatch sw, DataTable dt, TradingClient selClient)
    {
      int ucIteration = 0;
      _numRows = 0;
      // Holds the VirtualOrderIds that already got a NumRobotOrders of 1. It lives for the whole
      // scan, so a virtual order behind several real orders is counted only on the first row
      // created for it.
      HashSet<long> robIdsWithNumRobots = new HashSet<long>();
      // The using block keeps the object from Safe.LockMulti on both SyncRoots for the whole scan
      // and disposes it on every exit, including the early false return.
      using (Safe.LockMulti(
        DataManager.VirtualOrders.SyncRoot,
        DataManager.RealOrders.SyncRoot))
      {
        IEnumerable<IRealOrderItem> roEnumerable = DataManager.RealOrders.Data;
        ICollection collection = roEnumerable as ICollection;
        // Total used for progress and trace output; it is -1 when the Data enumerable is not an
        // ICollection.
        int numRealOrdersA = (collection != null ? collection.Count : -1);

        // The loop iterates this list copy by index rather than the live enumerable.
        List<IRealOrderItem> roDataList = new List<IRealOrderItem>(DataManager.RealOrders.Data);

        for (int r = 0; r < roDataList.Count; r++)
        {
          IRealOrderItem robotOrder = roDataList[r];

          // An order is skipped unless the virtual order, date, time, symbol and strategy filters
          // all accept it and it has an execution report.
          if (!IsValidVo(robotOrder.VirtualOrderId)) continue;
          if (robotOrder.RealExecReport == null) continue;
          if (!IsValidDate(robotOrder)) continue;
          if (!IsValidTime(robotOrder)) continue;
          if (!_symbolFilter.IsItemEnabled(robotOrder.Symbol)) continue;
          if (!_strategyFilter.IsItemEnabled(robotOrder.UiStrategy)) continue;

          // A null or all-clients selection lets the order through, and so does a null symbol;
          // otherwise the selected client must hold the order's account for that symbol.
          if (!(selClient == TradingClient.AllClients
          || selClient == null
          || robotOrder.Symbol == null
          || selClient.HasAccount(robotOrder.ClientAccount, robotOrder.Symbol)))
            continue;

          RealExecReport rep = robotOrder.RealExecReport;
          // These defaults apply when no StockInfo is found: prices round to 6 decimals, and no
          // ExpireDate is written because MinValue is the "unset" value checked below.
          int denominator = 6;
          double multiplierDivisor = 1.0;
          DateTime maturityDateTime = DateTime.MinValue;
          StockInfo si = DataManager.GetInfo(robotOrder.Symbol);
          if (si != null)
          {
            denominator = si.TickSizeDenominator;
            maturityDateTime = si.MaturityDate;
            multiplierDivisor = si.ContractMultiplier / si.QuotationForm;
          }

          // If ExecByPrices is empty, rebuild it from the execution prices and quantities
          if (rep.ExecByPrices.Count == 0 && rep.LastPrices != null && rep.LastPrices.Count != 0 && rep.LastQtys != null)
          {
            // Only the shorter of the two lists is used, so lists of different lengths are
            // tolerated. Example: prices [10, 10, 11] with quantities [5, 3, 2] give {10: 8, 11:
            // 2}, and the result is written into the shared report's ExecByPrices.
            int priceCount = Math.Min(rep.LastPrices.Count, rep.LastQtys.Count);
            Dictionary<double, long> execByPrices = new Dictionary<double, long>();
            for (int er = 0; er < priceCount; er++)
            {
              double exPrice = rep.LastPrices[er];
              long execQty;
              if (!execByPrices.TryGetValue(exPrice, out execQty))
                execByPrices.Add(exPrice, (long)rep.LastQtys[er]);
              else
                execByPrices[exPrice] = execQty + (long)rep.LastQtys[er];
            }
            foreach (var execByPrice in execByPrices)
            {
              robotOrder.RealExecReport.ExecByPrices.Add(execByPrice.Key, execByPrice.Value);
            }
          }
          // Running sum of the execution quantities emitted so far; it decides when duplicate
          // trade IDs are checked and how much remains unexecuted.
          double execQtyAccum = 0;
          // RealExecReport is updated in a single thread. Worst case, we might
          // show only part of the executions available.
          for (int er = 0, erCount = Math.Min(rep.LastPrices != null ? rep.LastPrices.Count : 0, rep.LastQtys != null ? rep.LastQtys.Count : 0);
               er < erCount; er++)
          {
            // A null LastPrices or LastQtys list gives zero iterations, because the loop bound is
            // the smaller of the two counts.
            double exPrice = rep.LastPrices[er];
            double exQty = rep.LastQtys[er];
            // A price below LARGE_NEGATIVE_PX becomes NaN, so ConfAveragePrice stays unset for
            // that row.
            if (exPrice < LARGE_NEGATIVE_PX) exPrice = Double.NaN;
            // Duplicate checking starts only once the running quantity would exceed CumQty by more
            // than 1E-05 and a trade ID exists at this index. From then on, an execution whose ID
            // is null or already appeared at an earlier index is dropped. Example: CumQty 100,
            // quantities [60, 40, 40] and IDs [A, B, B]: at index 2 the sum 100 + 40 exceeds 100,
            // B matches index 1, and the row is skipped.
            if (execQtyAccum + exQty > rep.CumQty + 1E-05
              && rep.UniqueTradeIDs.Count > er)
            {
              string tradeId = rep.UniqueTradeIDs[er];
              if (tradeId == null) continue;
              bool isDuplicateTrade = false;
              for (int tid = er - 1; tid >= 0; tid--)
              {
                if (tradeId == rep.UniqueTradeIDs[tid])
                {
                  isDuplicateTrade = true;
                  break;
                }
              }
              if (isDuplicateTrade) continue;
            }

            DataRow row = dt.NewRow();
            // SetRow receives the quantity truncated to long.
            SetRow(row, robotOrder, exPrice, (long)exQty);

            if (robIdsWithNumRobots.Add(robotOrder.VirtualOrderId))
            {
              row["NumRobotOrders"] = 1;
              VirtualOrderItem voi = DataManager.GetBaseVirtualOrderItemFor(robotOrder.VirtualOrderId, 0);
              if (voi != null)
                row["NumLegs"] = voi.NumEffectiveLegs;
            }

            // Only the first execution of each real order marks it as sent and executed, so later
            // price rows of the same order add nothing to these counts.
            if (er == 0)
            {
              row["NumRobotSentOrders"] = 1;
              row["NumExecRobotOrders"] = 1;
            }

            // Rounds as a decimal to the tick-size denominator, e.g. 10.1234567 with denominator 4
            // becomes 10.1235.
            if (!Double.IsNaN(exPrice)) row["ConfAveragePrice"] = Math.Round((Decimal)exPrice, denominator);
            if (maturityDateTime != DateTime.MinValue)
              try
              {
                // A failed assignment is only logged, so the row is still added without an
                // ExpireDate.
                row["ExpireDate"] = maturityDateTime;
              }
              catch (Exception e)
              {
                Log.Exception($"Could not assign ExpireDate on Report", e);
              }

            // The quantity is accumulated before the net-total branch negates sell quantities, so
            // the running sum grows for both sides.
            execQtyAccum += exQty;
            // We are adding "virtual" portions of the execution quantity as
            // "complete executions" in the table.
            if (chkNetTotal.Checked)
            {
              // Sell quantities fill ExecSellQty and are then negated, so AccValue is computed
              // from a negative quantity for sells and a positive one for buys.
              if (robotOrder.OrderSide == OrderSide.Sell)
              {
                row["ExecSellQty"] = exQty;
                exQty = -exQty;
              }
              else
                row["ExecBuyQty"] = exQty;
              row["AccValue"] = -Utils.CalcVolume(si, exPrice, exQty);
            }

            // A row rejected by IsFilteredRow is discarded, but its quantity was already counted
            // in execQtyAccum, so it still reduces the remainder row.
            if (IsFilteredRow(row, selClient))
              dt.Rows.Add(row);
          }
          // Show unexecuted remainder
          if (!chkOnlyExec.Checked && execQtyAccum < robotOrder.OrderQty)
          {
            // The remainder row is built unless chkOnlyExec limits the report to executions, and
            // only while executions fall short of OrderQty. Its OrderQty is what is left: OrderQty
            // 100 with executions of 30 and 20 gives a row of 50 with zero price, accumulated
            // quantity and value.
            DataRow row = dt.NewRow();
            SetRow(row, robotOrder, 0.0, 0);
            row["ConfAveragePrice"] = 0;
            row["ConfAccumQty"] = 0;
            row["OrderQty"] = robotOrder.OrderQty - execQtyAccum;
            row["AccValue"] = 0;
            row["NumRobotSentOrders"] = 1;

            // The same once-per-virtual-order rule as the execution rows applies, so when no
            // execution row was emitted for this virtual order, the remainder row carries the
            // count.
            if (robIdsWithNumRobots.Add(robotOrder.VirtualOrderId))
            {
              row["NumRobotOrders"] = 1;
              VirtualOrderItem voi = DataManager.GetBaseVirtualOrderItemFor(robotOrder.VirtualOrderId, 0);
              if (voi != null)
                row["NumLegs"] = voi.NumEffectiveLegs;
            }

            // The continue moves straight to the next real order, passing over the cancellation
            // check and progress update below for this one.
            if (!IsFilteredRow(row, selClient))
              continue;

            dt.Rows.Add(row);
          }
          // Cancellation is polled once per real order, after that order's rows are added.
          if (ucProgress.Canceled) return false;
          ucProgress.SetProgress(ucIteration, numRealOrdersA);
          // Writes a trace line every 4096 real orders.
          if (++ucIteration % 4096 == 0)
            Log.Trace("Report - Processed {0} / {1} robot sent orders in {2}", ucIteration.ToString("N0"), numRealOrdersA.ToString("N0"), Print.PrintTime(sw));
        }

        return true;
      }
    }

    private void PostProcessDataTable(DataTable dt)
    {
      _ = chkNetTotal.Checked;
    }

    /// <summary>
    /// Adds one row per stored execution that belongs to a plain child order. It skips executions
    /// with no order ID, server executions whose report type is not PostTradeOrderDetailed, and
    /// executions that have a parent order. It also skips those whose local ID cannot be resolved
    /// and those that resolve to an algo order.
    /// </summary>
    private void AddReportData_AppOrderExecutions(DataTable dt)
    {
      using (Safe.LockMulti(DirOrdDataManager.OrderSyncRoot, DirOrdDataManager.ExecutionDataSync.SyncRoot))
      {
        foreach (IUiOrder exec in DirOrdDataManager.ExecutionDataSync.Data)
        {
          LorraLin.Broker.IOrder bex = exec.BrokerOrder;
          if (bex.OrderID == null) continue;
          if (bex is LorraLin.InterfaceServer.Core.IOrder exPo && exPo.ReportType != ReportType.PostTradeOrderDetailed) continue;
          IUiOrder bo = DirOrdDataManager.GetParentOrder(bex.OrderID);
          if (bo != null) continue;
          // long.MinValue is returned when an order ID has no local numeric ID.
          long localId = DirOrdDataManager.GetLongOrderId(bex.OrderID);
          if (localId == long.MinValue) continue;
          IUiOrder subBo = DirOrdDataManager.ChildOrderOrVoDataSync.Get(localId);
          if (subBo != null && subBo.Category == UiOrderCategory.AlgoOrder) continue;
          IUiOrder paBo = DirOrdDataManager.GetChildOrder(bex.OrderID);
          // A missing child order is logged as an error and the execution is dropped, rather than
          // failing the report.
          if (paBo == null)
          {
            Log.Error("Execution #{0} has no parent AppOrder", bex.OrderID);
            continue;
          }
          if (!IsFilteredExecution(paBo, exec)) continue;
          DataRow row = dt.NewRow();
          // Order columns are set first and execution columns second, so for any column both of
          // them write, the execution value is the one kept.
          SetRowOrder(row, paBo, paBo.BrokerOrder);
          SetRowExecution(row, bex, paBo);

          // The client comes from the form's TradingClient property, read again for each row.
          TradingClient selClient = TradingClient;
          if (!IsFilteredRow(row, selClient)) continue;
          dt.Rows.Add(row);
        }
      }
    }

    /// <summary>
    /// Runs two passes under one lock. The first collects filtered child orders whose executions
    /// were never requested. The second adds a row for each Allocation execution that has a parent
    /// order and matches the selected client.
    /// </summary>
    private void AddReportData_BiExecutions(DataTable dt)
    {
      TradingClient selClient = cmbClient.SelectedClient;
      List<string> missingOrders = new List<string>();

      using (Safe.LockMulti(LorraLin.Interface.Core.Orders.DirOrdDataManager.OrderSyncRoot,
                  LorraLin.Interface.Core.Orders.DirOrdDataManager.ExecutionDataSync.SyncRoot))
      {
        foreach (IUiOrder order in LorraLin.Interface.Core.Orders.DirOrdDataManager.ChildOrderSync.Data)
        {
          if (!IsFilteredOrder(order))
            continue;
          if (DirOrdDataManager.IsRequestedExecutionsForOrderId(order.OrderID))
            continue;
          missingOrders.Add(order.OrderID);
        }
        foreach (IUiOrder order in LorraLin.Interface.Core.Orders.DirOrdDataManager.ExecutionDataSync.Data)
        {
          // The direct cast requires every BrokerOrder in the collection to implement the server
          // IOrder interface; otherwise it throws InvalidCastException.
          LorraLin.InterfaceServer.Core.IOrder exec = (LorraLin.InterfaceServer.Core.IOrder)order.BrokerOrder;
          ReportType reportType = exec.ReportType;
          if (reportType != ReportType.Allocation) continue;
          IUiOrder parentOrder = DirOrdDataManager.GetParentOrder(exec.OrderID);
          if (parentOrder == null) continue;

          // The client check uses the parent order's account and symbol, not the execution's.
          if (selClient == TradingClient.AllClients ||
              selClient == null ||
              selClient.HasAccount(parentOrder.ClientAccount, parentOrder.Symbol))
          {
            if (!IsFilteredOrder(exec)) continue;
            DataRow row = dt.NewRow();
            SetRow(row, exec, parentOrder);
            if (!IsFilteredRow(row, selClient)) continue;
            dt.Rows.Add(row);
          }
        }
      }

      // This runs after the lock is released, so the request and the modal message box do not hold
      // the order locks; in OMS simulation mode nothing is requested or shown.
      if (missingOrders.Count != 0 && !FrmMain.Instance.OmsSimulationMode)
      {
        // OnExecutionsReceived receives the response; rows for these orders are not in this table
        // yet.
        DirOrdDataManager.RequestExecutions(missingOrders, OnExecutionsReceived);

        // The order IDs are listed as "#id" and joined with ", ".
        string info = string.Format(Properties.Resources.ExecutionDataForX0ChildOrdersWasRequestedFromServerForOrdersX1,
                                    missingOrders.Count, Print.PrintEnumerableFormat(missingOrders, "#{0}", ", "));
        Log.Info("Alert shown to user: " + info);
        MessageBox.Show(info, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
    }

    /// <summary>
    /// Null or empty text shows nothing; otherwise the warning is logged and shown below an
    /// Attention header and a blank line.
    /// </summary>
    private void CheckShowWarningMsgBox(string warnings)
    {
      if (String.IsNullOrEmpty(warnings))
        return;
      string msgBoxStr = String.Format(LorraLin.Interface.Core.Properties.Resources.Attention + Environment.NewLine + Environment.NewLine + warnings);
      Log.Warning(msgBoxStr);
      FrmMain.Instance.ShowMsgBox(msgBoxStr, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// Merges src into dst column by column, using each column's "Aggregate" extended property
    /// (None when absent) to choose the rule. For the numeric and DateTime columns, an empty dst
    /// cell takes the src value and an empty src cell leaves dst unchanged.
    /// </summary>
    private void CopyOrCombineRow(DataTable dt, DataRow dst, DataRow src)
    {
      // Price and quantity are read once before the loop, so the weights use dst's quantity from
      // before this merge, even when the ConfAccumQty column itself is summed during the loop.
      decimal srcPrice = default(Decimal);
      if (src["ConfAveragePrice"] != DBNull.Value)
        srcPrice = (decimal) src["ConfAveragePrice"];
        
      decimal dstPrice = default(Decimal);
      if (dst["ConfAveragePrice"] != DBNull.Value)
        dstPrice = (decimal) dst["ConfAveragePrice"];
      string symbol = null;
      if (src["Symbol"] != DBNull.Value)
        symbol = (string) src["Symbol"];

      long origQty = 0;
      if (dst["ConfAccumQty"] != DBNull.Value)
        origQty = (long)dst["ConfAccumQty"];
      long srcQty = 0;
      if (src["ConfAccumQty"] != DBNull.Value)
        srcQty = (long)src["ConfAccumQty"];

      for (int c = 0; c < dt.Columns.Count; c++)
      {
        DataColumn column = dt.Columns[c];

        Aggregates aggregate = Aggregates.None;
        object aggregateObject = column.ExtendedProperties["Aggregate"];
        if (aggregateObject != null)
          aggregate = (Aggregates)aggregateObject;

        long srcQty2, dstQty;
        // WeightedByAbsVolumeAvg weighs by absolute quantities, so negative quantities add weight
        // instead of cancelling positive ones.
        if (aggregate == Aggregates.WeightedByAbsVolumeAvg)
        {
          dstQty = Math.Abs(origQty);
          srcQty2 = Math.Abs(srcQty);
        }
        else
        {
          dstQty = origQty;
          srcQty2 = srcQty;
        }
        
        
        if (column.DataType == typeof(string))
        {
          // Aggregate strings only if not the same (default)
          if (dst[c] == DBNull.Value) dst[c] = src[c];
          else
          {
            string s1 = null;
            if (src[c] != DBNull.Value) s1 = (string) src[c];
            string s2 = (string) dst[c];
            if (s1 != null && s2 != s1)
            {
              // With Add, a differing value is appended after "; " unless s1 already occurs
              // followed by ';' or at the end of the text. For example, "A" then "B" gives "A; B",
              // and a later "A" leaves it unchanged. Any other aggregate turns differing values
              // into an empty string.
              if (aggregate == Aggregates.Add)
              {
                int s1i = s2.IndexOf(s1);
                if (s1i == -1 || s2.Length > (s1i + s1.Length) && s2[s1i + s1.Length] != ';')
                  dst[c] = s2 + "; " + s1;
              }
              else
                dst[c] = "";
            }
          }
        }
        else if (column.DataType == typeof(float))
        {
          // With None, a numeric column keeps dst's value, or takes src's when dst is empty.
          if (aggregate == Aggregates.None) continue;
          if (dst[c] == DBNull.Value)
          {
            dst[c] = src[c];
          }
          else
          {
            if (src[c] == DBNull.Value)
              continue;

            switch (aggregate)
            {
              case Aggregates.Add:
                dst[c] = (float)dst[c] + (float)src[c];
                break;
              case Aggregates.WeightedByQtyAvg:
                {
                  // Example: dst 10 at quantity 100 and src 12 at quantity 300 give (1000 + 3600)
                  // / 400 = 11.5. A zero total leaves dst as it is, because the continue inside
                  // the switch moves on to the next column.
                  long totalQty = dstQty + srcQty2;
                  if (totalQty == 0) continue;
                  dst[c] =
                    (((float)dst[c] * dstQty) + ((float)src[c] * srcQty2)) /
                    totalQty;
                  break;
                }
              case Aggregates.WeightedByVolumeAvg: // Fallthrough
              case Aggregates.WeightedByAbsVolumeAvg:
                {
                  // The weights are Utils.CalcVolume of each row's quantity and ConfAveragePrice;
                  // a zero total volume leaves dst unchanged.
                  double fDstVolume = Utils.CalcVolume(symbol, dstQty, (double)dstPrice);
                  double fSrcVolume = Utils.CalcVolume(symbol, srcQty2, (double)srcPrice);

                  double fTotalVolume = fDstVolume + fSrcVolume;
                  if (fTotalVolume == 0) continue;

                  dst[c] =
                    (((float)dst[c] * fDstVolume) + ((float)src[c] * fSrcVolume)) /
                    fTotalVolume;
                  break;
                }
            }
          }
        }
        else if (column.DataType == typeof(double))
        {
          // Same rules as the float branch, in double arithmetic.
          if (aggregate == Aggregates.None) continue;
          if (dst[c] == DBNull.Value)
          {
            dst[c] = src[c];
          }
          else
          {
            if (src[c] == DBNull.Value)
              continue;

            switch (aggregate)
            {
              case Aggregates.Add:
                dst[c] = (double)dst[c] + (double)src[c];
                break;
              case Aggregates.WeightedByQtyAvg:
                {
                  long totalQty = dstQty + srcQty2;
                  if (totalQty == 0) continue;
                  dst[c] =
                    (((double)dst[c] * dstQty) + ((double)src[c] * srcQty2)) /
                    totalQty;
                  break;
                }
              case Aggregates.WeightedByVolumeAvg: // Fallthrough
              case Aggregates.WeightedByAbsVolumeAvg:
                {
                  double fDstVolume = Utils.CalcVolume(symbol, dstQty, (double)dstPrice);
                  double fSrcVolume = Utils.CalcVolume(symbol, srcQty2, (double)srcPrice);

                  double fTotalVolume = fDstVolume + fSrcVolume;
                  if (fTotalVolume == 0) continue;

                  dst[c] =
                    (((double)dst[c] * fDstVolume) + ((double)src[c] * fSrcVolume)) /
                    fTotalVolume;
                  break;
                }
            }
          }
        }
        else if (column.DataType == typeof(decimal))
        {
          // Same rules again; the volume-weighted case computes in double and stores that double
          // result back into the decimal column.
          if (aggregate == Aggregates.None) continue;
          if (dst[c] == DBNull.Value)
          {
            dst[c] = src[c];
          }
          else
          {
            if (src[c] == DBNull.Value)
              continue;

            switch (aggregate)
            {
              case Aggregates.Add:
                dst[c] = (decimal)dst[c] + (decimal)src[c];
                break;
              case Aggregates.WeightedByQtyAvg:
                {
                  long totalQty = dstQty + srcQty2;
                  if (totalQty == 0) continue;
                  dst[c] =
                    (((decimal)dst[c] * dstQty) + ((decimal)src[c] * srcQty2)) /
                    totalQty;
                  break;
                }
              case Aggregates.WeightedByVolumeAvg: // Fallthrough
              case Aggregates.WeightedByAbsVolumeAvg:
                {
                  double fDstVolume = Utils.CalcVolume(symbol, dstQty, (double)dstPrice);
                  double fSrcVolume = Utils.CalcVolume(symbol, srcQty2, (double)srcPrice);

                  double fTotalVolume = fDstVolume + fSrcVolume;
                  if (fTotalVolume == 0) continue;

                  dst[c] =
                    (((double)(decimal)dst[c] * fDstVolume) + ((double)(decimal)src[c] * fSrcVolume)) /
                    fTotalVolume;
                  break;
                }
            }
          }
        }
        else if (column.DataType == typeof(long))
        {
          if (aggregate == Aggregates.None) continue;
          if (dst[c] == DBNull.Value)
          {
            dst[c] = src[c];
          }
          else
          {
            if (src[c] == DBNull.Value)
              continue;

            switch (aggregate)
            {
              case Aggregates.Add:
                dst[c] = (long)dst[c] + (long)src[c];
                break;
              case Aggregates.WeightedByQtyAvg:
                {
                  // Integer arithmetic truncates: values 3 and 4 with quantities 1 and 2 give (3 +
                  // 8) / 3 = 3.
                  long totalQty = dstQty + srcQty2;
                  if (totalQty == 0) continue;
                  dst[c] =
                    (((long)dst[c] * dstQty) + ((long)src[c] * srcQty2)) /
                    totalQty;
                  break;
                }
              case Aggregates.WeightedByVolumeAvg: // Fallthrough
              case Aggregates.WeightedByAbsVolumeAvg:
                {
                  double fDstVolume = Utils.CalcVolume(symbol, dstQty, (double)dstPrice);
                  double fSrcVolume = Utils.CalcVolume(symbol, srcQty2, (double)srcPrice);

                  double fTotalVolume = fDstVolume + fSrcVolume;
                  if (fTotalVolume == 0) continue;

                  dst[c] =
                    (((long)dst[c] * fDstVolume) + ((long)src[c] * fSrcVolume)) /
                    fTotalVolume;
                  break;
                }
            }
          }
        }
        else if (column.DataType == typeof(Int32))
        {
          if (aggregate == Aggregates.None) continue;
          if (dst[c] == DBNull.Value)
          {
            dst[c] = src[c];
          }
          else
          {
            if (src[c] == DBNull.Value)
              continue;

            switch (aggregate)
            {
              case Aggregates.Add:
                dst[c] = (int)dst[c] + (int)src[c];
                break;
              case Aggregates.WeightedByQtyAvg:
                {
                  // The weighted sum is computed in long and then truncated by the integer
                  // division.
                  long totalQty = dstQty + srcQty2;
                  if (totalQty == 0) continue;
                  dst[c] =
                    (((int)dst[c] * dstQty) + ((int)src[c] * srcQty2)) /
                    totalQty;
                  break;
                }
              case Aggregates.WeightedByVolumeAvg: // Fallthrough
              case Aggregates.WeightedByAbsVolumeAvg:
                {
                  double fDstVolume = Utils.CalcVolume(symbol, dstQty, (double)dstPrice);
                  double fSrcVolume = Utils.CalcVolume(symbol, srcQty2, (double)srcPrice);

                  double fTotalVolume = fDstVolume + fSrcVolume;
                  if (fTotalVolume == 0) continue;

                  dst[c] =
                    (((int)dst[c] * fDstVolume) + ((int)src[c] * fSrcVolume)) /
                    fTotalVolume;
                  break;
                }
              default:
                // Unrecognised aggregates are logged only in this Int32 branch; the other numeric
                // branches leave dst unchanged.
                Log.Error("Uknown Aggregate type '{0}' when generating report", aggregate);
                break;
            }
          }
        }
        else if (column.DataType == typeof(DateTime))
        {
          // DateTime columns are merged even when the aggregate is None.
          if (dst[c] == DBNull.Value)
          {
            dst[c] = src[c];
          }
          else
          {
            if (src[c] == DBNull.Value)
              continue;

            switch (aggregate)
            {
              // None turns differing dates into DateTime.MinValue, so a group with mixed dates
              // shows MinValue.
              case Aggregates.None:
                if (dst[c].GetType() != typeof(DateTime))
                  continue;
                DateTime dst2 = (DateTime)dst[c];
                DateTime src2 = (DateTime)src[c];
                if (dst2 != src2)
                  dst[c] = DateTime.MinValue;
                break;
              // Min keeps the earliest date and Max the latest; any other aggregate leaves dst
              // unchanged.
              case Aggregates.Min:
              case Aggregates.Max:
                if (!(dst[c] is DateTime) || !(src[c] is DateTime))
                  continue;
                DateTime dstA = (DateTime)dst[c];
                DateTime srcA = (DateTime)src[c];
                switch (aggregate)
                {
                  case Aggregates.Min:
                    if (srcA < dstA)
                      dst[c] = srcA;
                    break;
                  case Aggregates.Max:
                    if (srcA > dstA)
                      dst[c] = srcA;
                    break;
                }

                break;
            }
          }

        }
      }
    }

    /// <summary>
    /// Returns groups keyed by the ';'-joined values of the groupBy columns, each holding its
    /// source rows and a merged GroupedRow. The merged rows come from dt.NewRow but are not added
    /// to dt. An empty groupBy returns an empty dictionary, and cancellation returns the groups
    /// built so far.
    /// </summary>
    private Dictionary<string, GroupByData> GroupRows(string[] groupBy, DataTable dt, Stopwatch sw)
    {
      Dictionary<string, GroupByData> groups = new Dictionary<string, GroupByData>();
      int ucIteration = 0;
      var gcStartTicks = sw.ElapsedTicks;
      if (groupBy.Length == 0)
        return groups;
      StringBuilder sb = new StringBuilder();
      int count = dt.Rows.Count;
      ucProgress.Title = Properties.Resources.GroupingData;
      for (int r = 0; r < count; r++)
      {
        DataRow row = dt.Rows[r];
        if (ucProgress.Canceled) break;
        sb.Clear();
        foreach (var groupByPart in groupBy)
        {
          // Null cells are skipped rather than written as empty text, so the values ("X", null)
          // and (null, "X") share the key "X".
          if (row[groupByPart] == DBNull.Value)
            continue;
          string value = row[groupByPart].ToString();
          if (sb.Length != 0) sb.Append(';');
          sb.Append(value);
        }
        string groupByStr = sb.ToString();
        GroupByData groupByData;
        if (!groups.TryGetValue(groupByStr, out groupByData))
        {
          groupByData = new GroupByData();
          // The new row starts as all DBNull, so the first CopyOrCombineRow copies the first
          // source row into it.
          groupByData.GroupedRow = dt.NewRow();
          groupByData.SourceRows.Add(row);
          groups.Add(groupByStr, groupByData);
        }
        else
        {
          groupByData.SourceRows.Add(row);
        }
        CopyOrCombineRow(dt, groupByData.GroupedRow, row);
        ucProgress.SetProgress(ucIteration, count);
        if (++ucIteration % 4096 == 0)
          Log.Trace("Report - GroupRows - Processed {0} / {1} robot sent orders in {2}", ucIteration.ToString("N0"), count.ToString("N0"), Print.PrintStopwatchTimeInTicks(sw.ElapsedTicks - gcStartTicks));
      }
      // Post process entries that require '(x Clients)'
      DataColumn acColumn = dt.Columns["ClientAccount"];
      // dt must contain a ClientAccount column. When that column's aggregate is Count, a group
      // with more than one distinct non-null account shows "N clients" instead of the merged
      // value.
      Aggregates aggregate = Aggregates.None;
      object aggregateObject = acColumn.ExtendedProperties["Aggregate"];
      if (aggregateObject != null)
        aggregate = (Aggregates)aggregateObject;
      if (aggregate == Aggregates.Count)
      {
        int asCount = groups.Values.Count;
        int asIteration = 0;
        ucProgress.Title = Properties.Resources.GroupingData + ": " + Properties.Resources.Clients;
        foreach (var groupByData in groups.Values)
        {
          // lastClient skips runs of the same account before the set lookup; e.g. accounts [A, A,
          // B, A] count 2.
          int clientAccounts = 0;
          string lastClient = "";
          HashSet<string> accs = new HashSet<string>(1);
          for (int r = 0; r < groupByData.SourceRows.Count; r++)
          {
            DataRow row = groupByData.SourceRows[r];
            var acCell = row[acColumn];
            if (acCell == DBNull.Value) continue;
            string client = (string)acCell;
            if (client == lastClient) continue;
            if (accs.Add(client))
              clientAccounts++;
            lastClient = client;
          }
          if (clientAccounts > 1)
            groupByData.GroupedRow[acColumn] = clientAccounts + " " + Properties.Resources.Clients.ToLower();
          ucProgress.SetProgress(asIteration, asCount);
          if (++asIteration % 4096 == 0)
            Log.Trace("Report - Aggregate ClientAccount - Processed {0} / {1} robot sent orders in {2}", asIteration.ToString("N0"), asCount.ToString("N0"), Print.PrintStopwatchTimeInTicks(sw.ElapsedTicks - gcStartTicks));
        }
      }
      // ucIteration here is the number of source rows processed before completion or cancellation.
      Log.Trace("Report - GroupBy grouped {0} rows into {1} in {2}. Total report time of {3}.", ucIteration.ToString("N0"), dt.Rows.Count.ToString("N0"), Print.PrintStopwatchTimeInTicks(sw.ElapsedTicks - gcStartTicks), Print.PrintTime(sw));
      return groups;
    }

    private Dictionary<string, GroupByData> GroupRows(string groupBy, DataTable dt, Stopwatch sw)
    {
      // Splits a ';'-separated list of column names; null gives an empty array and so no groups.
      return GroupRows(groupBy?.Split(';') ?? new string[0], dt, sw);
    }

    private bool GroupByContains(string groupByPart)
    {
      // Exact, case-sensitive match against GroupByParts; null parts give false.
      var parts = GroupByParts;
      if (parts == null) return false;
      foreach (var p in parts)
      {
        if (p == groupByPart)
          return true;
      }
      return false;
    }

    private bool GroupByContains(string groupByPart, string[] parts)
    {
      // Same test against the supplied array instead of GroupByParts.
      if (parts == null) return false;
      foreach (var p in parts)
      {
        if (p == groupByPart)
          return true;
      }
      return false;
    }
  }
}
