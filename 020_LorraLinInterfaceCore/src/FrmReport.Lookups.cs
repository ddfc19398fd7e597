/*
 * Supplies the report form's filter lookups and handles the grid's context menu and input events.
 * The three Enumerate methods each take the virtual-orders lock and gather values from the base
 * virtual order items into a DictionarySet. Each value is then paired with a display string.
 * Strategies also scan direct-order execution data under its own lock. The cell context menu
 * stores the clicked column's data property name in ctxReport.Tag. The decimal-places handlers
 * read that tag to look up or change the column's entry in _maxDecimalPlaces, save the map to the
 * user config and trigger a report update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using EFMsgs;
using LorraLin.Broker;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
    public partial class FrmReport : FrmBase, IForm
    {
        /// <summary>
        /// 1st value: UiStrategy. 2nd value: UiStrategy's string name.
        /// </summary>
        IEnumerable<tuple<UiStrategy, string>> EnumerateStrategies()
        {
            DictionarySet<UiStrategy> strategies = new DictionarySet<UiStrategy>();

            // The base items are enumerated only while SyncRoot is held, so the collection is not
            // walked while another holder of the same lock changes it.
            using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
            {
                foreach (VirtualOrderItem item in DataManager.GetAllBaseVirtualOrderItems())
                {
                    strategies.Set(item.UiStrategy);
                }
            }

            List<tuple<UiStrategy, string>> ret = new List<tuple<UiStrategy, string>>();
            foreach (UiStrategy strategy in strategies)
            {
                ret.Add(tuple.Make(strategy, Utils.GetStrategyName(strategy, false)));
            }

            // ExchangeOrder and BiExecution are added as extra entries only when at least one
            // execution of the matching report type exists in the direct-order data.
            bool foundExchangeOrders = false;
            bool foundBiExecutions = false;

            using (Safe.Lock(Interface.Core.Orders.DirOrdDataManager.ExecutionDataSync.SyncRoot))
            {
                foreach (Interface.Core.Orders.IUiOrder item in Interface.Core.Orders.DirOrdDataManager.ExecutionDataSync.Data)
                {
                    // The cast assumes every BrokerOrder in the execution data implements the
                    // InterfaceServer IOrder; any other type makes the cast throw.
                    LorraLin.InterfaceServer.Core.IOrder modelOrder = (LorraLin.InterfaceServer.Core.IOrder)item.BrokerOrder;
                    switch (modelOrder.ReportType)
                    {
                        case ReportType.BiNew:
                            foundBiExecutions = true;
                            break;
                        case ReportType.Exchange:
                            foundExchangeOrders = true;
                            break;
                        default:
                            // Other report types skip the early-exit check below and move on to
                            // the next execution.
                            continue;
                    }
                    // Once both flags are set, no further item can change the result, so the scan
                    // stops early.
                    if (foundExchangeOrders && foundBiExecutions)
                        break;
                }
            }

            if (foundExchangeOrders)
                ret.Add(tuple.Make(UiStrategy.ExchangeOrder, Resources.ExchangeOrder));

            if (foundBiExecutions)
                ret.Add(tuple.Make(UiStrategy.BiExecution, Resources.BiExecution));

            // Sorting runs after the two extra entries are appended, so they are ordered with the
            // strategy entries instead of staying at the end.
            ret.Sort();
            return ret;
        }

        /// <summary>
        /// 1st value: trader id. 2nd value: trader's display name.
        /// </summary>
        IEnumerable<tuple<string, string>> EnumerateTraders()
        {
            DictionarySet<string> traders = new DictionarySet<string>();

            using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
            {
                foreach (VirtualOrderItem item in DataManager.GetAllBaseVirtualOrderItems())
                {
                    // An item adds both its original trader and its on-behalf-of trader; null or
                    // empty ids are skipped.
                    string origTradeId = item.OrigTraderId;
                    if (!String.IsNullOrEmpty(origTradeId))
                    {
                        traders.Set(origTradeId);
                    }

                    string obo = item.OnBehalfOfTraderId;
                    if (!String.IsNullOrEmpty(obo))
                    {
                        traders.Set(obo);
                    }
                }
            }

            List<tuple<string, string>> ret = new List<tuple<string, string>>();
            foreach (string trader in traders)
            {
                // The trader id doubles as the display name.
                ret.Add(tuple.Make(trader, trader));
            }

            return ret;
        }

        /// <summary>
        /// 1st value: Exchange. 2nd value: Exchange's string name.
        /// </summary>
        IEnumerable<tuple<Exchange, string>> EnumerateExchanges()
        {
            DictionarySet<Exchange> exchanges = new DictionarySet<Exchange>();

            using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
            {
                foreach (VirtualOrderItem item in DataManager.GetAllBaseVirtualOrderItems())
                {
                    exchanges.Set(item.ExchangeValue);
                }
            }

            List<tuple<Exchange, string>> ret = new List<tuple<Exchange, string>>();
            foreach (Exchange exchange in exchanges)
            {
                ret.Add(tuple.Make(exchange, Utils.GetExchangeName(exchange)));
            }

            return ret;
        }

        /// <summary>
        /// The input is passed through unchanged as a one-element sequence, and the result is
        /// always true.
        /// </summary>
        bool ParseSymbolOrPart(ref string inStr, out IEnumerable<string> outStr)
        {
            outStr = new SingleEnumerable<string>(inStr);
            return true;
        }

        void InitControlNames()
        {
            colTraderRole.HeaderText = Resources.TraderRole;
        }

        void InitTsiMaxDecimalPlaces()
        {
            // Index 0 holds the value -1, the entry the drop-down selects when a column has no
            // stored limit; entries for 0 through 7 follow it.
            tsiCmbMaxDecimalPlaces.Items.Add(new DataItem<int>(-1, "<Livre>"));
            for (int i = 0; i < 8; i++)
            {
                tsiCmbMaxDecimalPlaces.Items.Add(new DataItem<int>(i, i.ToString()));
            }
        }

        private void tsiMaxDecimalPlaces_DropDownOpening(object sender, EventArgs e)
        {
            string dataPropertyName = (string)ctxReport.Tag;
            // The tag is null when the menu was opened from a row header or the top-left cell.
            if (dataPropertyName == null)
                return;

            // -1 is the fallback for a column with no stored limit, and it sends the code to the
            // index-0 entry.
            int maxDecimalPlaces = _maxDecimalPlaces.Get(dataPropertyName, -1);
            if (maxDecimalPlaces >= 0)
            {
                tsiCmbMaxDecimalPlaces.Text = maxDecimalPlaces.ToString("N0");
            }
            else
            {
                tsiCmbMaxDecimalPlaces.SelectedIndex = 0;
            }
        }

        private void ctxReport_Opening(object sender, CancelEventArgs e)
        {
        }

        private void dtg_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            // A row header or the top-left cell has column index -1: the menu opens without a
            // column.
            DataGridViewColumn dgvColumn = e.ColumnIndex < 0 ? null : dtg.Columns[e.ColumnIndex];
            // The grid column maps to the data table column through its DataPropertyName.
            DataColumn dataColumn = dgvColumn == null ? null : _dataTable.Columns[dgvColumn.DataPropertyName];
            bool isDouble =
                dataColumn != null
                &&
                (
                    dataColumn.DataType == typeof(double)
                    ||
                    dataColumn.DataType == typeof(Nullable<double>)
                    ||
                    dataColumn.DataType == typeof(decimal)
                    ||
                    dataColumn.DataType == typeof(float)
                );
            // The decimal-places item is enabled only for floating-point or decimal columns; for
            // other columns, or when there is no column, it is disabled.
            tsiMaxDecimalPlaces.Enabled = isDouble;
            ctxReport.Tag = dgvColumn?.DataPropertyName;
            e.ContextMenuStrip = ctxReport;
        }

        private void tsiCmbMaxDecimalPlaces_TextChanged(object sender, EventArgs e)
        {
            string dataPropertyName = (string)ctxReport.Tag;
            bool rebindGrid = false;
            int maxDecimalPlaces;
            if (Int32.TryParse(tsiCmbMaxDecimalPlaces.Text, out maxDecimalPlaces))
            {
                // -2 is used as the fallback, so a column with no entry counts as changed for any
                // typed value, including -1. Example: the text is "3" and there is no entry, so
                // Get returns -2, which differs from 3; 3 is stored and the grid rebinds.
                if (_maxDecimalPlaces.Get(dataPropertyName, -2) != maxDecimalPlaces)
                {
                    _maxDecimalPlaces[dataPropertyName] = maxDecimalPlaces;
                    rebindGrid = true;
                }
            }
            else
            {
                // Text that does not parse as an integer, such as the index-0 item's text, removes
                // the column's entry; the grid rebinds only if an entry was actually removed.
                rebindGrid = _maxDecimalPlaces.Remove(dataPropertyName);
            }

            if (rebindGrid)
            {
                // The whole map is written back to the user config before the report is rebuilt.
                Config.User.ReportMaxDecimalPlaces = _maxDecimalPlaces;
                TriggerUpdateReport();
            }
        }

        private void chkTotalLine_CheckedChanged(object sender, EventArgs e)
        {
            TriggerUpdateReport();
        }

        private void cmbSubTotal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes made while _selfUpdate is set are ignored, so they cause no
            // re-sort and no update.
            if (_selfUpdate)
                return;

            UpdateDefaultSort();
            TriggerUpdateReport();
        }

        private void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Log.CriticalError("Error formatting Report screen grid cell: Column.Name={0}, RowIndex={1}", dtg.Columns[e.ColumnIndex].Name, e.RowIndex);
        }

        private DateTime ToDateWeek(DateTime date)
        {
            DateTime answer;
            // DayOfWeek 0 is Sunday. For other days, the date moves back to that week's Monday: a
            // Wednesday (3) gets -3+1 = -2 days. A Sunday moves back 6 days to the preceding
            // Monday, and the time of day is kept.
            if ((int)date.DayOfWeek != 0)
            {
                answer = date.Add(new TimeSpan(-(int)date.DayOfWeek + 1, 0, 0, 0));
            }
            else
            {
                answer = date.Add(new TimeSpan(-6, 0, 0, 0));
            }

            return answer;
        }

        private void cmbSymbol_TextUpdate(object sender, EventArgs e)
        {
            if (_selfUpdate)
                return;
            Log.Trace("FrmReport.cmbSymbol_TextUpdate()");
            TriggerUpdateReport();
        }

        private void cmbSymbol_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Each typed character is upper-cased before the combo box receives it.
            e.KeyChar = Char.ToUpper(e.KeyChar);
        }

        private void txtDebugSort_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking shows the prepared default sort string, for inspecting the sort.
            string defaultSort = PrepareSort(this._defaultSort);
            txtDebugSort.Text = defaultSort;
        }

        private void OnExecutionsReceived(int received, int total)
        {
            // The report is updated only when the received count reaches the total, not for each
            // partial batch.
            if (received == total)
            {
                Log.Info("All executions received. Updating report.");
                TriggerUpdateReport();
            }
        }

        private IList<CopyColumnSet> OnLoadCopyColumns(object sender)
        {
            IList<CopyColumnSet> columns = Config.User.ReportCopyColumns;
            List<CopyColumnSet> ret = new List<CopyColumnSet>(columns.Count);
            // The configured sets are cloned, so changes made by the caller do not touch the
            // config until OnSaveCopyColumns stores the list.
            foreach (CopyColumnSet column in columns)
            {
                ret.Add(column.Clone());
            }
            return ret;
        }

        private void OnSaveCopyColumns(object sender, IList<CopyColumnSet> columns)
        {
            Config.User.ReportCopyColumns = columns;
        }

        private void ucProgress_VisibleChanged(object sender, EventArgs e)
        {
            // Refresh stays disabled while the progress control is visible.
            btnRefresh.Enabled = !ucProgress.Visible;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
