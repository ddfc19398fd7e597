/*
 * Rebuilds the report grid in three stages. UpdateReport_UI runs on the UI thread: it unbinds and
 * clears the grid, refreshes strategy quote registrations, checks the grouping against the visible
 * columns, and fills a new table with execution rows. It then packs that table and a snapshot of
 * the grouping settings into an object array and queues UpdateReport on the thread pool.
 * UpdateReport adds virtual-order rows, merges rows into groups, appends subtotal and total rows
 * and blanks empty dates, then hands the table through BeginInvoke to FinishUpdateReport, which
 * binds it and restores sorting. UpdateReportData_VirtualOrder filters virtual-order items into
 * rows and returns a warning text, and InitGroupNames builds the static grouping choices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    public partial class FrmReport : FrmBase, IForm
    {
        /// <summary>
        /// Each option's value is a list of table column names joined by ';', and its text joins
        /// the matching localized labels with ", ". GROUPBY_NONE has a null value, so it groups by
        /// nothing. Labels are read from Resources when this runs, so they follow the culture
        /// current at that moment.
        /// </summary>
        public static void InitGroupNames()
        {
            GROUPBY_NONE = new DataItem<string>(null, "<" + Resources.None + ">");
            GROUPBY_SYMBOL = new DataItem<string>("Symbol", Resources.Symbol);
            GROUPBY_SYMBOL_BS = new DataItem<string>("Symbol;OrderSide",
                Resources.Symbol + ", " + Resources.BuyOrSell4);
            GROUPBY_SYMBOL_ORDERREASON = new DataItem<string>("Symbol;OrderSide;OrderReason",
                Resources.Symbol + ", " + Resources.BuyOrSell4 + ", " + Resources.OrderReasonTitleAbrev8);
            GROUPBY_SYMBOL_USERTEXT = new DataItem<string>("Symbol;UserText",
                Resources.Symbol + ", " + Resources.UserTextTitle);
            GROUPBY_SYMBOL_VirtOrdID = new DataItem<string>("Symbol;VirtualOrderId",
                Resources.Symbol + ", # Algo");
            GROUPBY_SIDE_SYMBOL = new DataItem<string>("OrderSide;Symbol",
                Resources.Symbol + ", " + Resources.BuyOrSell4);
            GROUPBY_SIDE_SYMBOL_USERTEXT = new DataItem<string>("OrderSide;Symbol;UserText",
                Resources.Symbol + ", " + Resources.BuyOrSell4 + ", " + Resources.UserTextTitle);
            GROUPBY_PRICE = new DataItem<string>("Symbol;ConfAveragePrice;OrderSide",
                Resources.Symbol + ", " + Utils.FromControlText(Resources.Price) + ", " + Resources.BuyOrSell4);
            GROUPBY_PRICE_ORDERREASON = new DataItem<string>("Symbol;ConfAveragePrice;OrderSide;OrderReason",
                Resources.Symbol + ", " + Utils.FromControlText(Resources.Price) + ", " + Resources.BuyOrSell4 + ", " + Resources.OrderReasonTitleAbrev8);
            GROUPBY_PRICE_USERTEXT = new DataItem<string>("Symbol;ConfAveragePrice;OrderSide;UserText",
                Resources.Symbol + ", " + Utils.FromControlText(Resources.Price) + ", " + Resources.BuyOrSell4 + ", " + Resources.UserTextTitle);
            GROUPBY_ORDER = new DataItem<string>("OrderId", Resources.SentOrder);
            GROUPBY_VirtOrdID = new DataItem<string>("VirtualOrderId", "# Algo");
            GROUPBY_PRICE_ORDER = new DataItem<string>("OrderId;OrderSide;Symbol;ConfAveragePrice",
                Resources.SentOrder + ", " + Resources.Symbol + ", " + Utils.FromControlText(Resources.Price) +
                ", " + Resources.BuyOrSell4);
            GROUPBY_PRICE_ORDER_USERTEXT = new DataItem<string>("OrderId;Symbol;ConfAveragePrice;OrderSide;UserText",
                Resources.SentOrder + ", " + Resources.Symbol + ", " + Utils.FromControlText(Resources.Price) +
                ", " + Resources.BuyOrSell4 + ", " + Resources.UserTextTitle);
            GROUPBY_TRADERID = new DataItem<string>("TraderId", Resources.Trader);
            GROUPBY_TRADERID_CLIENT = new DataItem<string>("TraderId;ClientName", Resources.Trader + ", " + Resources.Client);
            GROUPBY_CLIENT = new DataItem<string>("ClientName", Resources.Client);
            GROUPBY_CLIENT_SYMBOL = new DataItem<string>("ClientName;Symbol", Resources.Client + ", " + Resources.Symbol);
            GROUPBY_CLIENT_SYMBOL_BS = new DataItem<string>("ClientName;Symbol;OrderSide",
                Resources.Client + ", " + Resources.Symbol + ", " + Resources.BuyOrSell4);
            GROUPBY_DATE = new DataItem<string>("Date", Resources.Date);
            GROUPBY_DATE_TRADERID = new DataItem<string>("Date;TraderId", Resources.Date + ", " + Resources.Trader);
            GROUPBY_DATE_STRATEGY = new DataItem<string>("Date;Strategy",Resources.Date + ", " + Resources.Strategy);
            GROUPBY_DATE_EXCHANGE = new DataItem<string>("Date;Exchange", Resources.Date + ", " + Resources.Exchange);
            // In every DateWeek grouping, UpdateReport later copies each row's DateWeek value into
            // its Date column, so the date column shows the week.
            GROUPBY_DATEWEEK_TRADERID = new DataItem<string>("DateWeek;TraderId", Resources.DateWeek + ", " + Resources.Trader);
            GROUPBY_DATEWEEK_TRADERID_EXCHANGE = new DataItem<string>("DateWeek;TraderId;Exchange", Resources.DateWeek + ", " + Resources.Trader + ", " + Resources.Exchange);
            GROUPBY_DATEWEEK_STRATEGY = new DataItem<string>("DateWeek;Strategy",Resources.DateWeek + ", " + Resources.Strategy);
            GROUPBY_DATEWEEK_EXCHANGE = new DataItem<string>("DateWeek;Exchange", Resources.DateWeek + ", " + Resources.Exchange);
            GROUPBY_DATEWEEK_STRATEGY_TRADERID = new DataItem<string>("DateWeek;Strategy;TraderId", Resources.DateWeek + ", " + Resources.Strategy + ", " + Resources.Trader);
            GROUPBY_DATEWEEK_STRATEGY_TRADERID_EXCHANGE = new DataItem<string>("DateWeek;Strategy;TraderId;Exchange", Resources.DateWeek + ", " + Resources.Strategy + ", " + Resources.Trader + ", " + Resources.Exchange);
            GROUPBY_STRATEGY = new DataItem<string>("Strategy", Resources.Strategy);
            GROUPBY_STRATEGY_TRADERID = new DataItem<string>("Strategy;TraderId", Resources.Strategy + ", " + Resources.Trader);
            GROUPBY_STRATEGY_TRADERID_EXCHANGE = new DataItem<string>("Strategy;TraderId;Exchange", Resources.Strategy + ", " + Resources.Trader + ", " + Resources.Exchange);
            GROUPBY_STRATEGY_EXCHANGE = new DataItem<string>("Strategy;Exchange", Resources.Strategy + ", " + Resources.Exchange);
            GROUPBY_STRATEGY_ROLE = new DataItem<string>("Strategy;TraderRole", Resources.Strategy + ", " + Resources.Role);
            GROUPBY_STRATEGY_HANDLINST = new DataItem<string>("Strategy;HandlInst", Resources.Strategy + ", " + Resources.Origin);
            GROUPBY_STRATEGY_SYMBOL = new DataItem<string>("Strategy;Symbol", Resources.Strategy + ", " + Resources.Symbol);
            GROUPBY_STRATEGY_SYMBOL_BS = new DataItem<string>("Strategy;Symbol;OrderSide", Resources.Strategy + ", " + Resources.Symbol + ", " + Resources.BuyOrSell4);
            GROUPBY_STRATEGY_CLIENT_SYMBOL = new DataItem<string>("Strategy;ClientName;Symbol", Resources.Strategy + ", " + Resources.Client + ", " + Resources.Symbol);
            GROUPBY_STRATEGY_CLIENT_SYMBOL_BS = new DataItem<string>("Strategy;ClientName;Symbol;OrderSide", Resources.Strategy + ", " + Resources.Client + ", " + Resources.Symbol + ", " + Resources.BuyOrSell4);
            GROUPBY_EXCHANGE = new DataItem<string>("Exchange", Resources.Exchange);
        }

        /// <summary>
        /// Does no report work itself. It only raises _updateReportSignal and returns, and the
        /// rebuild runs wherever that signal is handled.
        /// </summary>
        public void TriggerUpdateReport()
        {
            _updateReportSignal.Signal();
        }

        /// <summary>
        /// UI-thread half of the rebuild. It may return early with the grid unbound: on an
        /// incompatible grouping, or when a newer call has started meanwhile.
        /// </summary>
        private void UpdateReport_UI()
        {
            // Sequence number for this run. For example, if this call takes 5 and a nested update
            // raises the counter to 6, the check before queueing sees 5 != 6 and drops this table.
            int update = ++_updateCount;
            try
            {
                //We need to set the dtg.DataSource previous nulling to avoid dataError on mouse clicking in CellClick handler 
                dtg.DataSource = null;
                // Stays true unless the order quantity column is visible. It travels in the
                // metadata and decides whether UpdateReport runs the execution-by-price stage.
                bool hasSubTotalColumn = true;
                ITimeSource timeSource = _context.Get<ITimeSource>();

                // The same stopwatch is passed to the worker and to FinishUpdateReport, so their
                // trace lines report the total time across all stages.
                Stopwatch sw = Stopwatch.StartNew();

                // _dataTable is only assigned in FinishUpdateReport, so it is null until the first
                // report has been bound.
                if (_dataTable != null)
                {
                    _dataTable.Rows.Clear();
                }

                // _selfUpdate is true only while UpdateStrategyValuesRegistration runs. The catch
                // below logs a failure there, so the flag is still reset and the report continues.
                _selfUpdate = true;
                
                try
                {
                    UpdateStrategyValuesRegistration();
                }
                catch (Exception exc)
                {
                    Log.Exception("Erro atualizando assinaturas de cotações", exc);
                }

                _selfUpdate = false;

                // While the order quantity column is shown there is no subtotal column. Groupings
                // by intra-order or by sent order cannot be combined with it, and the method
                // returns with the grid still unbound and cleared.
                if (collOrderQty.Visible)
                {
                    hasSubTotalColumn = false;

                    if (GroupByHasIntraOrder || GroupByHasSentOrder)
                    {
                        FrmMain.Instance.ShowMsgBoxOnWin(this,
                            string.Format(Resources.GroupByXIsIncompatibleWithColumn, cmbGroupBy.Text,
                                collOrderQty.HeaderText), FrmMain.Instance.Text, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return;
                    }
                }

                // Canceled is cleared so a cancel from an earlier run cannot stop this one.
                // Refresh paints the panel at once, because the following work blocks the UI
                // thread.
                ucProgress.Canceled = false;
                ucProgress.ItemName = Resources.X0OutOfProcessedItensX1;
                ucProgress.Title = Resources.GeneratingReport;
                ucProgress.Visible = true;
                ucProgress.Refresh();

                // BuildDataTable yields an empty table with the report schema. Execution rows go
                // into it here; virtual-order rows are added on the worker.
                DataTable dataTable = BuildDataTable();

                // Executions are loaded only when _filteredVoIds is null. Each source is loaded
                // only if its strategy is enabled in _strategyFilter.
                if (_filteredVoIds == null)
                {
                    if (_strategyFilter.IsItemEnabled(UiStrategy.ExchangeOrder))
                    {
                        AddReportData_AppOrderExecutions(dataTable);
                    }

                    if (_strategyFilter.IsItemEnabled(UiStrategy.BiExecution))
                    {
                        AddReportData_BiExecutions(dataTable);
                    }
                }

                // The executions requested there may arrive while its box is shown and update the
                // report from within it; this older table would then replace that update.
                if (update != _updateCount)
                    return;

                // UpdateReport reads this array by position and casts each slot, so the order and
                // types must match. The grouping and client values are captured here on the UI
                // thread.
                var metadata = new object[]
                {
                    dataTable, sw, hasSubTotalColumn, GroupByParts, SubTotalParts, SubTotal, 
                    VirtualOrder, TradingClient, GroupBy
                };

                // From here on the work runs off the UI thread. Its exceptions are caught and
                // logged inside UpdateReport, not by the catch below.
                ThreadPool.QueueUserWorkItem(UpdateReport, metadata);
            }
            catch (Exception exc)
            {
                Log.Exception(Log.Level.Error, "Erro atualizando relatório", exc);
            }

        }

        /// <summary>
        /// Worker half of the rebuild. It returns without binding anything when the price stage
        /// returns false or when the progress panel is canceled.
        /// </summary>
        private void UpdateReport(object data)
        {
            try
            {
                DataTable dt = BuildDataTable();
                Stopwatch sw = Stopwatch.StartNew();
                ITimeSource timeSource = _context.Get<ITimeSource>();

                // Unpacks the slots in the order UpdateReport_UI wrote them. A mismatch raises
                // InvalidCastException, which the outer catch logs.
                object[] metadata = (object[])data;
                dt = (DataTable)metadata[0];
                sw = (Stopwatch)metadata[1];
                bool hasSubTotalClm = (bool)metadata[2];
                string[] groupByParts = (string[])metadata[3];
                string[] subTotalParts = (string[])metadata[4];
                string subTotal = (string)metadata[5];
                VirtualOrder vo = (VirtualOrder)metadata[6];
                TradingClient client = (TradingClient)metadata[7];
                string groupBy = (string)metadata[8];

                // The price stage runs only when there is a subtotal column. A false result
                // abandons the whole update.
                if (hasSubTotalClm)
                {
                    if (!UpdateByPriceExecutions(sw, dt, client))
                    {
                        return;
                    }
                }

                DateTime now = timeSource.GetCurrentDateTime();
                DateTime today = now.Date;

                // Past-day virtual orders are added only when the start date is before today and
                // some rows already exist. Outside log analysis mode this always applies; in that
                // mode it applies only once a LogDate is set.
                if (dtpStartDate.Value < today && dt.Rows.Count != 0)
                {
                    if (!Config.Application.LogAnalysisMode || FrmMain.Instance.LogDate != DateTime.MinValue)
                    {
                        DateTime endDate = dtpEndDate.Value;

                        //Se a data final é hoje, pega os virtual orders apenas até o dia anterior,
                        //para não duplicar os virtual orders do dia atual
                        if (endDate.Date == today.Date)
                        {
                            // Example: start on the 3rd and end on the 5th, which is today.
                            // endDate becomes the 4th, so today's orders are left to the
                            // current-day sources.
                            now = endDate.Date;
                            endDate = now.AddDays(-1);
                        }
                        // The row count and tick mark taken here let the trace line show how many
                        // rows and how much time the virtual-order stage added.
                        int authExecCount = dt.Rows.Count;
                        long ticks = sw.ElapsedTicks;

                        // Goes through the overload with an empty skip set, so no virtual order is
                        // excluded by id.
                        string txt = UpdateReportData_VirtualOrder(sw, dt, dtpStartDate.Value, endDate, client, groupByParts);

                        Log.Trace("Report - Report updated with VOs, {0} rows increased to {1} in {2}. Total report time of {3}.", authExecCount.ToString("N0"), dt.Rows.Count.ToString("N0"), Print.PrintStopwatchTimeInTicks(sw.ElapsedTicks - ticks), Print.PrintTime(sw));

                        CheckShowWarningMsgBox(txt);
                    }
                }

                // With no subtotal column, or with nothing produced so far, the table is replaced
                // by one built only from virtual orders over the picker dates. When there is a
                // subtotal column and this still finds rows, the execution path produced nothing
                // from them, and the user is shown that count as an error.
                if (!hasSubTotalClm || dt.Rows.Count == 0)
                {
                    DataTable newTable = BuildDataTable();
                    string txt = UpdateReportData_VirtualOrder(sw, newTable, client, groupByParts);
                    CheckShowWarningMsgBox(txt);

                    if (hasSubTotalClm && newTable.Rows.Count != 0)
                    {
                        string msg = Print.PluralFormat(Resources.CouldNotGenerateReportFromAvailableData, newTable.Rows.Count);
                        Log.Error(msg);
                        FrmMain.Instance.ShowMsgBox(msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    dt = newTable;
                }

                // Subtotal parts missing from the grouping are inserted in order at positions 0,
                // 1, and so on. Example: grouping [Symbol, OrderSide] with subtotal [Date, Symbol]
                // becomes [Date, Symbol, OrderSide], because Symbol is already present.
                int count = 0;

                for (int i = 0; i < subTotalParts.Length; i++)
                {
                    if (!groupByParts.Contains(subTotalParts[i]))
                    {
                        ArrayUtils.InsertAt(ref groupByParts, count++, subTotalParts[i]);
                    }
                }

                int authExecuteCount = dt.Rows.Count;

                // GroupRows merges the rows sharing the same key values. The table is then emptied
                // and refilled with one merged row per group, and canceling leaves it empty.
                Dictionary<string, GroupByData> groups = GroupRows(groupByParts, dt, sw);

                ucProgress.Title = Resources.GroupingData + " (2)";

                dt.Rows.Clear();

                foreach (GroupByData group in groups.Values)
                {
                    dt.Rows.Add(group.GroupedRow);

                    if (ucProgress.Canceled)
                    {
                        dt.Rows.Clear();
                        return;
                    }

                    ucProgress.SetProgress(dt.Rows.Count, groups.Count);
                }

                // _totalColumnPropName receives the "SubTotal" label on subtotal rows. It is the
                // leftmost visible string column that is in the table and not a subtotal part, or
                // null if there is none.
                _totalColumnPropName = null;

                // The columns are copied and sorted by DisplayIndex, so "leftmost" means the
                // on-screen order, not the collection order.
                List<DataGridViewColumn> dgvColumns = new List<DataGridViewColumn>(dtg.Columns.Cast<DataGridViewColumn>());
                dgvColumns.Sort((a, b) => a.DisplayIndex - b.DisplayIndex);

                foreach (DataGridViewColumn column in dgvColumns)
                {
                    if (ucProgress.Canceled)
                    {
                        return;
                    }

                    string propName = column.DataPropertyName;

                    if (column.Visible && !subTotalParts.Contains(propName) && dt.Columns.Contains(column.DataPropertyName) && dt.Columns[column.DataPropertyName].DataType == typeof(string))
                    {
                        _totalColumnPropName = column.DataPropertyName;
                        break;
                    }
                }

                // Subtotal rows come from grouping the already grouped table by the subtotal key.
                // Each one is flagged with IsSubTotal = 1 and appended after the group rows.
                if (subTotal != null)
                {
                    Dictionary<string, GroupByData> groups2 = GroupRows(subTotal, dt, sw);

                    foreach (GroupByData group in groups2.Values)
                    {
                        DataRow row = group.GroupedRow;
                        row["IsSubTotal"] = 1;

                        if (ucProgress.Canceled)
                        {
                            return;
                        }

                        try
                        {
                            // If no total column was found, this indexer call throws. The catch
                            // logs it, and the row is still added without the label.
                            row[_totalColumnPropName] = Resources.SubTotal;
                        }
                        catch (Exception exc)
                        {
                            Log.Exception("Could not assign value 'Subtotal' to column '{0}'", exc, _totalColumnPropName);
                        }

                        dt.Rows.Add(row);
                    }
                }

                if (chkTotalLine.Checked)
                {
                    UpdateTotals(dt);
                }

                ucProgress.Title = Resources.UpdatingTimeFields;

                // DateTime.MinValue cells become DBNull, so the grid shows an empty cell instead
                // of the minimum date. Progress is reported per row, and canceling abandons the
                // update.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow row = dt.Rows[i];

                    for (int j = 0; j < row.ItemArray.Length; j++)
                    {
                        object value = row.ItemArray[j];

                        if (value.GetType() == typeof(DateTime) && (DateTime)value == DateTime.MinValue)
                        {
                            row[j] = DBNull.Value;
                        }
                    }

                    if (ucProgress.Canceled)
                    {
                        return;
                    }

                    ucProgress.SetProgress(i, dt.Rows.Count);
                }

                // Copies DateWeek into Date on every row, total rows included. A row that fails is
                // logged, and the loop moves on.
                if (groupByParts.Contains("DateWeek"))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        try
                        {
                            row["Date"] = row["DateWeek"];
                        }
                        catch (Exception exc)
                        {
                            Log.Error("Could not group orders by it's DateWeek on Report", exc);
                        }
                    }
                }

                // BeginInvoke runs the binding on the UI thread and does not wait for it. The
                // worker ends here.
                BeginInvoke(new Deleg<DataTable, Stopwatch, string[]>(FinishUpdateReport), dt, sw, groupByParts);
            }
            catch (Exception exc)
            {
                // An exception after a cancel, such as when the form is closed mid-update, is
                // logged only as a warning.
                if (ucProgress.Canceled)
                {
                    Log.Warning(Resources.FrmReportCloseUpdating);
                }
                else
                {
                    Log.Exception(Log.Level.Error, "Erro atualizando relatório", exc);
                }
            }
        }

        /// <summary>
        /// UI-thread final stage. It binds the table, applies the default sort, restores the user's
        /// column sort, and shows or hides the net total info panel.
        /// </summary>
        private void FinishUpdateReport(DataTable dt, Stopwatch sw, string[] groupByParts)
        {
            dtg.DataSource = dt;

            int numRowsBefore = dt.Rows.Count;

            // The user's sort column and direction are read before DataSource switches to the
            // view, then reapplied below. With SortOrder.None, only the default sort remains.
            DataGridViewColumn sortedColumn = dtg.SortedColumn;
            SortOrder sortOrder = dtg.SortOrder;

            // PrepareSort turns _defaultSort into the view's Sort expression. The same string is
            // shown in the group-by label tooltip.
            string sortStr = PrepareSort(_defaultSort);
            dt.DefaultView.Sort = sortStr;

            try
            {
                toolTip.SetToolTip(lblGroupBy, "Sort: " + sortStr);
            }
            catch (Exception exc)
            {
                Log.Exception("Error setting report ToolTip.", exc);
            }

            // Tick mark for the start of the binding. The trace below splits the time into binding
            // and refresh.
            long ticks = sw.ElapsedTicks;
            _dataTable = dt;
            dtg.AutoGenerateColumns = false;
            dtg.DataSource = dt.DefaultView;

            if (sortedColumn != null)
            {
                switch (sortOrder)
                {
                    case SortOrder.Descending:
                        dtg.Sort(sortedColumn, ListSortDirection.Descending);
                        break;
                    case SortOrder.Ascending:
                        dtg.Sort(sortedColumn, ListSortDirection.Ascending);
                        break;
                }
            }

            long refreshStartTicks = sw.ElapsedTicks;

            _numTotalRows = _numRows;
            ucProgress.Visible = false;
            dtg.Refresh();
            Log.Trace("Report - DataTable with {0} rows assigned to DataGrid in {1}. Refresh in {2}. Total report time of {3}.",
                numRowsBefore.ToString("N0"), Print.PrintStopwatchTimeInTicks(refreshStartTicks - ticks),
                Print.PrintStopwatchTimeInTicks(sw.ElapsedTicks - refreshStartTicks), Print.PrintTime(sw));

            // Example: with Symbol grouping, no OrderSide or OrderId, and net total unchecked, the
            // panel is shown. Adding OrderSide to the grouping hides it.
            flpNetTotalInfo.Visible = !chkNetTotal.Checked && (groupByParts.Contains("Symbol") || groupByParts.Contains("Date") || groupByParts.Contains("DateWeek")) && !groupByParts.Contains("OrderSide") && !groupByParts.Contains("OrderId");
        }

        /// <summary>
        /// Turns virtual-order items into report rows through a chain of filters, where each failed
        /// check skips the item. It returns null, or a message about orders left out because they
        /// were created before today.
        /// </summary>
        private string UpdateReportData_VirtualOrder(Stopwatch sw, DataTable dt, HashSet<long> ignoreVoIds, DateTime minDate, DateTime maxDate, TradingClient client, string[] groupByParts)
        {
            // A null set is rejected here. Callers without ids pass an empty set instead.
            if (ignoreVoIds == null)
            {
                throw new NullReferenceException("Parameter ignoreVoIds can't be null in FrmReport.UpdateReportData_VirtualOrder()");
            }

            int numSecurities = DataManager.GetNumSecurities();
            IList<IVirtualOrderItem> items = DataManager.GetAllBaseSplitedVirtualOrderItems();
            ITimeSource timeSource = _context.Get<ITimeSource>();
            DateTime today = timeSource.GetCurrentDateTime().Date;
            // Holds the FullVirtualOrderId of each order excluded by the created-before-today
            // rules. Its count is the number reported in the message.
            HashSet<string> ignoredVoIds = new HashSet<string>();
            int numCreatedBefore = 0;
            int numEndingAfter = 0;

            foreach (IVirtualOrderItem item in items)
            {
                if (item.VirtualOrderIdValue.HasValue && ignoreVoIds.Contains(item.VirtualOrderIdValue.Value))
                {
                    continue;
                }

                // After one item of an order is excluded, every later item with the same full id
                // is skipped here. So each order is counted only once.
                if (ignoredVoIds.Contains(item.FullVirtualOrderId))
                {
                    continue;
                }

                // The date window is inclusive on both ends and compares calendar dates only.
                if (item.DateValue.Date < minDate.Date || item.DateValue.Date > maxDate.Date)
                {
                    continue;
                }

                // For items created before today: any Date grouping excludes them. Otherwise they
                // are excluded when created before minDate or when ending after maxDate.
                if (item.CreateTime.Date < today)
                {
                    bool ignore = false;

                    if (GroupByContains("Date", groupByParts))
                    {
                        ignore = true;
                    }
                    else if (item.CreateTime.Date < minDate.Date)
                    {
                        numCreatedBefore++;
                        ignore = true;
                    }
                    else if (item.EndTimeValue.Date > maxDate.Date)
                    {
                        numEndingAfter++;
                        ignore = true;
                    }

                    if (ignore)
                    {
                        ignoredVoIds.Add(item.FullVirtualOrderId);
                        continue;
                    }
                }

                // An item without an id is checked as long.MinValue.
                if (!IsValidVo(item.VirtualOrderIdValue.GetValueOrDefault(long.MinValue)))
                {
                    continue;
                }

                // A null client, or TradingClient.AllClients, accepts every account. Any other
                // client keeps only items on its own accounts and exchanges.
                if (client != TradingClient.AllClients && client != null && !client.HasAccount(item.ClientAccount, item.Exchange))
                {
                    continue;
                }

                // Items of disabled traders are dropped, and so are items whose symbol is
                // "_RESULT" in any letter case.
                if (!_traderFilter.IsItemEnabled(item.TraderId) || string.Compare(item.Symbol, "_RESULT", true) == 0)
                {
                    continue;
                }

                if (!Config.Application.DisableDateFilter && !IsValidDate(item))
                {
                    continue;
                }

                // Items with UiStrategy.None are dropped even if the strategy filter would accept
                // them.
                if (!_strategyFilter.IsItemEnabled(item.UiStrategy) || item.UiStrategy == UiStrategy.None)
                {
                    continue;
                }

                // With the executed-only box checked, an item without a confirmed accumulated
                // quantity, or with zero, is dropped.
                if (chkOnlyExec.Checked && (!item.ConfAccumQtyValue.HasValue || item.ConfAccumQtyValue.Value == 0))
                {
                    continue;
                }

                bool exchangeAccepted = false;

                // The exchange check applies only when securities are loaded and the filter is not
                // accept-all. A VirtualOrderItem on a disabled exchange is dropped. An item is
                // then kept only if one of its order's symbols has security info on an enabled
                // exchange, so an item without a VirtualOrder is dropped.
                if (numSecurities != 0 && !_exchangeFilter.IsAcceptAll)
                {
                    VirtualOrderItem voItem = item as VirtualOrderItem;

                    if (voItem != null && !_exchangeFilter.IsItemEnabled(voItem.ExchangeValue))
                    {
                        continue;
                    }

                    if (item.VirtualOrder != null)
                    {
                        foreach (string symbol in item.VirtualOrder.Symbols)
                        {
                            SecurityInfo info = DataManager.GetInfo(symbol);

                            if (info != null && _exchangeFilter.IsItemEnabled(info.Exchange))
                            {
                                exchangeAccepted = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    exchangeAccepted = true;
                }

                if (exchangeAccepted)
                {
                    // SetRow fills the new row from the item. IsFilteredRow applies the remaining
                    // row-level filters before the row is added.
                    DataRow row = dt.NewRow();
                    SetRow(row, item, false);

                    if (IsFilteredRow(row, client))
                    {
                        dt.Rows.Add(row);
                    }
                }
            }

            if (ignoredVoIds.Count == 0)
            {
                return null;
            }

            // The message template's length is used only as the builder's starting capacity.
            StringBuilder sb = new StringBuilder(Resources.X0OrdersInsertedYesterdayWontBeIncludedOnTheReport.Length);
            sb.AppendFormat(Resources.X0OrdersInsertedYesterdayWontBeIncludedOnTheReport, ignoredVoIds.Count);

            // Example: three excluded orders, two created before the start date and none ending
            // after, give the message with a suffix like "(2 created before <start date>)".
            if (numCreatedBefore != 0 || numEndingAfter != 0)
            {
                sb.Append(" (");

                if (numCreatedBefore != 0)
                {
                    sb.Append(numCreatedBefore.ToString("N0"));
                    sb.Append(" ");
                    sb.AppendFormat(Resources.CreatedBeforeX, minDate.Date.ToShortDateString());
                }

                if (numEndingAfter != 0)
                {
                    sb.Append(numEndingAfter.ToString("N0"));
                    sb.Append(" ");
                    sb.AppendFormat(Resources.EndingAfterX, maxDate.Date.ToShortDateString());
                }

                sb.Append(")");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Uses the date pickers as the window.
        /// </summary>
        private string UpdateReportData_VirtualOrder(Stopwatch sw, DataTable dt, HashSet<long> ignoreVoIds, TradingClient client, string[] groupByParts)
        {
            return UpdateReportData_VirtualOrder(sw, dt, ignoreVoIds, dtpStartDate.Value, dtpEndDate.Value, client, groupByParts);
        }

        /// <summary>
        /// Passes an empty id set, so no order is skipped by id.
        /// </summary>
        private string UpdateReportData_VirtualOrder(Stopwatch sw, DataTable dt, DateTime minDate, DateTime maxDate, TradingClient client, string[] groupByParts)
        {
            return UpdateReportData_VirtualOrder(sw, dt, new HashSet<long>(), minDate, maxDate, client, groupByParts);
        }

        /// <summary>
        /// Reads the current GroupByParts property, not a snapshot taken on the UI thread.
        /// </summary>
        private string UpdateReportData_VirtualOrder(Stopwatch sw, DataTable dt, DateTime minDate, DateTime maxDate, TradingClient client)
        {
            return UpdateReportData_VirtualOrder(sw, dt, minDate, maxDate, client, GroupByParts);
        }

        /// <summary>
        /// Uses the picker dates and an empty id set, through the date-picker overload.
        /// </summary>
        private string UpdateReportData_VirtualOrder(Stopwatch sw, DataTable dt, TradingClient client, string[] groupByParts)
        {
            return UpdateReportData_VirtualOrder(sw, dt, new HashSet<long>(), client, groupByParts);
        }
    }
}
