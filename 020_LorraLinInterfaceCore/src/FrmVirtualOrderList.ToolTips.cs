using HandlInst = IxnoZa.Structures.HandlInst;
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

using LorraLin.Logging;
using LorraLin.Common;
using welterix.Common.UI.Controls;
using IxnoZa.Structures;

#if !PNTREFRESH
using LorraLin.Broker;
#endif
using LorraLin.ClientServer;
using EFMsgs;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        private void OnVirtualOrderListFontSizeChanged(float fontSize)
        {
            dtgVo.DefaultCellStyle.Font = new Font(DefaultFont.FontFamily, Config.User.VirtualOrderListFontSize);
        }

        private void OnVirtualOrderListRowHeightChanged(int rowHeight)
        {
            foreach (DataGridViewRow row in dtgVo.Rows)
            {
                row.Height = rowHeight;
            }
        }

        private void OnRealOrderListFontSizeChanged(float fontSize)
        {
            dtgRo.DefaultCellStyle.Font = new Font(DefaultFont.FontFamily, Config.User.RealOrderListFontSize);
        }

        private void OnRealOrderListRowHeightChanged(int rowHeight)
        {
            foreach (DataGridViewRow row in dtgRo.Rows)
            {
                row.Height = rowHeight;
            }
        }

        private void dtgRo_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (!dtgRo.Rows[e.RowIndex].Selected)
                {
                    dtgRo.ClearSelection();
                    dtgRo.Rows[e.RowIndex].Selected = true;
                }
                e.ContextMenuStrip = ctoRealOrder;
            }

            DataGridViewColumn col = null;
            if (e.ColumnIndex >= 0)
            {
                col = dtgRo.Columns[e.ColumnIndex];
            }

            if (dtgRo.SelectedRows.Count >= 1)
            {
                RealOrderItem roItem = null;
                if (e.RowIndex >= 0)
                {
                    roItem = dtgRo.Rows[e.RowIndex].DataBoundItem as RealOrderItem;
                }
                else
                {
                    roItem = dtgRo.SelectedRows[0].DataBoundItem as RealOrderItem;
                }

                if (roItem != null && roItem.Manual)
                {
                    string side;
                    switch (roItem.OrderSide)
                    {
                        case OrderSide.Buy:
                        default:
                            side = Resources.Buy.ToLower();
                            tsiChangeRoOtherSide.Text = Resources.TakeBestSell;
                            tsiChangeRoCurSide.Image = Resources.proclaim_16_bid;
                            tsiChangeRoOtherSide.Image = Resources.proclaim_16_ask;
                            break;
                        case OrderSide.Sell:
                            side = Resources.Sell.ToLower();
                            tsiChangeRoOtherSide.Text = Resources.TakeBestBuy;
                            tsiChangeRoCurSide.Image = Resources.proclaim_16_ask;
                            tsiChangeRoOtherSide.Image = Resources.proclaim_16_bid;
                            break;
                    }

                    tsiChangeRoCurSide.Text = String.Format(Resources.PlaceBestXSide, side);  
                    tsiChangeRoCurSide.Enabled = true;
                    tsiChangeRoOtherSide.Visible = true;
                    tsiChangeRoLast.Visible = true;
                }
                else
                {
                    tsiChangeRoCurSide.Enabled = false;
                    tsiChangeRoOtherSide.Visible = false;
                    tsiChangeRoLast.Visible = false;
                }

                if (col != null)
                {
                    tsiFormatField.Tag = col.Index;
                    tsiFormatField.Visible = (col == colOmsSpan || col == colOmsSpan2);
                    tsiFormatField.Checked = !_removedFieldFormattings.Contains(col.Index);
                }
                else
                {
                    tsiFormatField.Visible = false;
                }
            }
            if (Config.User.ContextMenuDelay == true)
            {
                ctoRealOrder.Enabled = false;
                tmEnableRoCtx.Start();
            }
            else
            {
                ctoRealOrder.Enabled = true;
            }
        }

        private void tsiChangeRoCurSide_Click(object sender, EventArgs e)
        {
            ChangeSelRoRows(FrmPendingLeg.RelSide.CurSide, 1, 0);
        }

        private void tsiChangeRoOtherSide_Click(object sender, EventArgs e)
        {
            ChangeSelRoRows(FrmPendingLeg.RelSide.OtherSide, 1, 0);
        }

        private void tsiChangeRoLast_Click(object sender, EventArgs e)
        {
            ChangeSelRoRows(FrmPendingLeg.RelSide.LastTrade, 0, 0.02);
        }

        void ChangeSelRoRows(FrmPendingLeg.RelSide side, double priceInc, double percentageInc)
        {
            Log.Trace("FrmVirtualOrderList.ChangeSelRoRows( side={0}, priceInc={1} percentageInc={2} )",
                      new object[] { side, priceInc, percentageInc });
            List<RealOrderItem> list = new List<RealOrderItem>();
            foreach (DataGridViewRow row in dtgRo.SelectedRows)
            {
                RealOrderItem roItem = row.DataBoundItem as RealOrderItem;
                if (roItem == null)
                {
                    Log.CriticalError("Não foi possível converter o item selecionado para RealOrderItem");
                    continue;
                }
                list.Add(roItem);
            }

            ChangeRoPendingLeg(list, side, priceInc, percentageInc);
        }

        private IListDataSync<KeyType, DataType> BuildListDataSync<KeyType, DataType>(KeyRetriever<KeyType, DataType> keyRetriever, IList<DataType> list, string name)
            where KeyType : IEquatable<KeyType>
            where DataType : class
        {
            if (Config.User.OptimizedDataGridUpdate)
            {
                return new ListDataSync2<KeyType, DataType>(keyRetriever, list, this, name);
            }

            return new ListDataSync<KeyType, DataType>(keyRetriever, list, this);
        }

        private void dtgVo_Scroll(object sender, ScrollEventArgs e)
        {
            _dtgVoScrolled.Signal();
        }

        private void DtgVoScrolled()
        {
            int firstRowIndex;
            if (dtgVo.FirstDisplayedCell != null)
            {
                firstRowIndex = dtgVo.FirstDisplayedCell.RowIndex;
            }
            else
            {
                firstRowIndex = 0;
            }

            for (int rowIndex = firstRowIndex; rowIndex < dtgVo.Rows.Count; ++rowIndex)
            {
                DataGridViewRow row = dtgVo.Rows[rowIndex];
                if (!row.Displayed)
                {
                    break;
                }

                dtgVo.InvalidateCell(colDate.Index, rowIndex);
                dtgVo.InvalidateCell(colStatus.Index, rowIndex);
                dtgVo.InvalidateCell(colEndTime.Index, rowIndex);
                dtgVo.InvalidateCell(colStrategy.Index, rowIndex);
                dtgVo.InvalidateCell(colTraderId.Index, rowIndex);
                dtgVo.InvalidateCell(colStartTime.Index, rowIndex);
                dtgVo.InvalidateCell(colClientName.Index, rowIndex);
                dtgVo.InvalidateCell(colVirtualOrder.Index, rowIndex);
                dtgVo.InvalidateCell(colStrategyParams.Index, rowIndex);
                dtgVo.InvalidateCell(colVoClientAccount.Index, rowIndex);
                dtgVo.InvalidateCell(colNumEffectiveLegs.Index, rowIndex);
            }
        }

        private void btnRequestHistory_Click(object sender, EventArgs e)
        {
            bool requested = HistoryManager.RequestDateRange(_datesToRequest.Min(),
                                                             _datesToRequest.Max(),
                                                             Log.Level.Info);
            
            if (requested)
            {
                lblHistoryRequestProgress.Text = Resources.RequestingData + "...";
                CheckCreateHistoryLoaderProgress();
            }
            else
            {
                lblHistoryRequestProgress.Text = Resources.NotRequested;
            }

            lblHistoryRequestProgress.Visible = true;
            flpRequestHistory.Enabled = false;
            tmHideRequestHistory.Start();
        }

        private void OnAfterVoItemsAdded(object sender)
        {
            if (_scheduledPackVoOrdering)
            {
                _scheduledPackVoOrdering = false;
                PackVoOrdering();
            }

            UpdateRobotOrdersTitle();
        }

        /// <summary>The Ordens Robô title counts the day's robot orders (after adds and the daily reset).</summary>
        internal void UpdateRobotOrdersTitle()
        {
            String strTodayQty = null;
            if (!IsHistoryTab)
            {
                strTodayQty = " (" + DataManager.GetAllTodayFirstBaseVirtualOrderItems().Count.ToString("N0") + ")";
            }

            CollapsePanelItem item = collapsePanel.GetItem((int)ufCollapsablePanelContent.VirtualOrderList);
            item.Title = Resources.RobotOrders + strTodayQty;
            collapsePanel.UpdateItemAppearance((int)ufCollapsablePanelContent.VirtualOrderList);
        }

        private void OnAfterVoItemUpdate(object sender, int rowIndex, IVirtualOrderItem prevItem, IVirtualOrderItem item)
        {
            var voItems = GetSelectedVoItems(false);
            foreach (var voItem in voItems)
            {
                if (voItem.VirtualOrderIdValue == item.VirtualOrderIdValue)
                {
                    _selectedVoItems = null;
                    _selectedExpandedVoItems = null;
                    // The buttons follow the selected order's new status (Suspender/Retomar).
                    _dtgVoButtonUpdateSignal.Signal();
                    return;
                }
            }
        }

        private void CancelRos(IEnumerable<IRealOrderItem> ros)
        {
            var sentOrderControl = _context.Get<RobotSentOrderControl>();
            sentOrderControl.Cancel(ros);
        }

        private void btnRefreshVos_Click(object sender, EventArgs e)
        {
            _voSync.Update();
        }

        IList<CopyColumnSet> OnLoadVoCopyColumns(object sender)
        {
            IList<CopyColumnSet> columns = Config.User.VoListCopyColumns;
            var clonedColumns = new List<CopyColumnSet>(columns.Count);
            foreach (CopyColumnSet column in columns)
            {
                clonedColumns.Add(column.Clone());
            }

            return clonedColumns;
        }

        void OnSaveVoCopyColumns(object sender, IList<CopyColumnSet> columns)
        {
            Config.User.VoListCopyColumns = columns;
        }

        IList<CopyColumnSet> OnLoadRoCopyColumns(object sender)
        {
            IList<CopyColumnSet> columns = Config.User.RoListCopyColumns;
            var clonedColumns = new List<CopyColumnSet>(columns.Count);
            foreach (CopyColumnSet column in columns)
            {
                clonedColumns.Add(column.Clone());
            }

            return clonedColumns;
        }

        void OnSaveRoCopyColumns(object sender, IList<CopyColumnSet> columns)
        {
            Config.User.RoListCopyColumns = columns;
        }

        void CheckRemoveOrderId(FrmOrder frm, VirtualOrder vo)
        {
            switch (vo.OrigHandlInst)
            {
                case HandlInst.BrokerIntervened:
                    {
                        switch (MessageBox.Show(this,
                                                String.Format(Resources.CopyBiOrderIdAsInOriginal, LorraLin.Common.Print.PrintEnumerable(vo.OrderIDs, ". ")),
                                                FrmMain.Instance.Text,
                                                MessageBoxButtons.YesNoCancel,
                                                MessageBoxIcon.Question))
                        {
                            case DialogResult.Yes:
                                frm.OrigHandlInst = HandlInst.BrokerIntervened;
                                return;
                            case DialogResult.No:
                                break;
                            case DialogResult.Cancel:
                                return;
                        }
                    }
                    break;
                case HandlInst.AutomatedExecutionNoIntervention:
                    break;
                default:
                    break;
            }

            RemoveOrderId(vo);
        }

        void RemoveOrderId(VirtualOrder vo)
        {
            vo.OrderID = null;
            vo.OrderIDs.Clear();
        }

        private void tsiViewStatusHistory_Click(object sender, EventArgs e)
        {
            FrmStatusHistory frm = new FrmStatusHistory();

            IList<IVirtualOrderItem> items = GetSelectedVoItems(false);
            frm.LoadVo(items);
            WindowManager.Show(frm);
        }

        private void dtgVo_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (Config.User.DisableGridCustomTooltips)
            {
                return;
            }

            // é preciso checar ColimnIndex devido a um bug que foi corrigido no .NET Framework 4.5.1
            // @see https://developercommunity.visualstudio.com/content/problem/259669/datagridviewcelltooltiptextneeded-gets-fired-too-m.html
            if (e.ColumnIndex < 0)
            {
                Log.Error("Invalid ColumIndex when generating Robot Order ToolTip");
                return;
            }

            if (e.RowIndex == -1)
            {
                return;
            }

            var col = dtgVo.Columns[e.ColumnIndex];
            DataGridViewRow row = null;
            IVirtualOrderItem voItem = null;
            if (e.RowIndex != -1)
            {
                row = dtgVo.Rows[e.RowIndex];
                voItem = (IVirtualOrderItem)row.DataBoundItem;
            }

            try
            {
                string columnName = col.DataPropertyName;
                switch (columnName)
                {
                    // Status deve ser exibido um histórico contendo data/hora, status master e status symbol.
                    case "Status":
                        if (voItem != null)
                        {
                            var simpleVoItem = voItem as VirtualOrderItem;
                            if (simpleVoItem != null)
                            {
                                StringBuilder sb = new StringBuilder(RO_HISTORY_NUM_ITEMS);

                                var voRecord = simpleVoItem.VirtualOrder;

                                var evReport = simpleVoItem.VirtualExecReport;
                                string statusString = voItem.Status;
                                if (!String.IsNullOrEmpty(statusString))
                                {
                                    PrintTime(sb, voItem.StatusTime);
                                    sb.Append(" - ");
                                    sb.Append(statusString);
                                }

                                int numPastStatuses = simpleVoItem.PastStatuses.Count;
                                for (int iStatus = 0; iStatus < numPastStatuses; ++iStatus)
                                {
                                    VirtualOrderItem.PastStatus status = simpleVoItem.PastStatuses[iStatus];

                                    if (sb.Length != 0)
                                    {
                                        sb.AppendLine();
                                    }
                                    PrintTime(sb, status.Time);
                                    sb.Append(" - ");
                                    sb.Append(Utils.GetVoStatusName(status.Status));
                                    if ((status.SecurityStatus != SISecurityStatus.NoChange &&
                                         status.SecurityStatus != SISecurityStatus.Unknown) ||
                                        (iStatus > 0 && status.SecurityStatus != simpleVoItem.PastStatuses[iStatus - 1].SecurityStatus))
                                    {
                                        sb.Append(VirtualOrderItem.GetSymbolStatusString(status.SecurityStatus, status.GroupStatus));
                                    }

                                    if (!String.IsNullOrEmpty(status.Description))
                                    {
                                        string desc = status.Description;
                                        const int MAX_DESCRIPTION_LENGTH = 5120;
                                        if (desc.Length > MAX_DESCRIPTION_LENGTH)
                                        {
                                            desc = desc.Substring(0, MAX_DESCRIPTION_LENGTH);
                                        }

                                        sb.Append(" - ");
                                        sb.Append(desc);
                                    }
                                }

                                statusString = sb.ToString();

                                const int MAX_STATUS_LENGTH = 5120;
                                if (statusString.Length > MAX_STATUS_LENGTH)
                                {
                                    statusString = statusString.Substring(statusString.Length - MAX_STATUS_LENGTH);
                                }

                                e.ToolTipText = statusString;
                            }
                        }
                        break;

                    case "OrderQty":
                    case "OrderQty0":
                    case "OrderQty1":
                    case "ConfQtyAndTotalOrderQty":
                    case "MarketAccumQty":
                    case "LMarketAccumQty":
                    case "MarketIgnoredQty":

                        if (voItem != null)
                        {
                            e.ToolTipText = voItem.QtyHistoryTooltip;
                        }
                        break;

                    case "ClientName":
                        if (voItem != null)
                        {
                            e.ToolTipText = voItem.ClientNameTooltip;
                        }

                        break;

                    case "ClientAccount":
                        if (voItem != null)
                        {
                            e.ToolTipText = voItem.ClientAccountTooltip;
                        }

                        break;

                        case "ExecCoef":
                        {
                            if (voItem != null)
                            {
                                e.ToolTipText = voItem.ExecCoefSource;
                            }

                            if (dtgVo.SelectedRows.Count > 1)
                            {
                                bool canGetMergedPrice = true;
                                HashSet<long> addedVoIds = new HashSet<long>();
                                SeparatorStringBuilder warnings = new SeparatorStringBuilder("; ");
                                IStrategy firstStrategy = null;
                                foreach (DataGridViewRow r in dtgVo.SelectedRows)
                                {
                                    IVirtualOrderItem voi = (IVirtualOrderItem)r.DataBoundItem;
                                    if (!voi.VirtualOrderIdValue.HasValue)
                                    {
                                        continue;
                                    }
                                    if (addedVoIds.Contains(voi.VirtualOrderIdValue.Value))
                                    {
                                        continue;
                                    }

                                    addedVoIds.Add(voi.VirtualOrderIdValue.Value);

                                    IStrategy strategy = DataManager.GetStrategy(voi);
                                    if (strategy == null)
                                    {
                                        canGetMergedPrice = false;
                                        warnings.AppendFormat(Resources.StrategyXDoesNotSupportExecCoefCalculation + " (IStrategy object not created)", voi.StrategyName);
                                        continue;
                                    }

                                    if (firstStrategy != null)
                                    {
                                        string warning = "";

                                        canGetMergedPrice &= firstStrategy.Merge(strategy, ref warning);

                                        if (!String.IsNullOrEmpty(warning))
                                        {
                                            warnings.Append(warning);
                                        }
                                    }
                                    else
                                    {
                                        firstStrategy = strategy;
                                    }
                                }

                                if (!canGetMergedPrice)
                                {
                                    string error;
                                    if (warnings.Length < 5120)
                                    {
                                        error = warnings.ToString();
                                    }
                                    else
                                    {

                                        error = warnings.UnderlyingStringBuider.
                                                            Remove(5120, warnings.Length - 5120).
                                                            ToString();
                                    }

                                    e.ToolTipText = Resources.MergedExecCoef + ": " + warnings.ToString();
                                }
                                else if (addedVoIds.Count <= 1)
                                {
                                    e.ToolTipText = Resources.MergedExecCoef + ": " +
                                                    String.Format(Resources.SelectTwoDifferentRobotOrdersToCalculateMergedValueForX, col.HeaderText);
                                }
                                else if (!firstStrategy.CanGetExecCoef)
                                {
                                    e.ToolTipText = Resources.MergedExecCoef + ": " +
                                                    String.Format(Resources.StrategyXDoesNotSupportExecCoefCalculation, firstStrategy.StrategyName);
                                }
                                else
                                {
                                    Dictionary<string, SimpleExecution> executions = new Dictionary<string, SimpleExecution>();

                                    foreach (long voId in addedVoIds)
                                    {
                                        var baseVos = DataManager.GetBaseVirtualOrderItemsFor(voId);
                                        foreach (var baseVo in baseVos)
                                        {
                                            if (baseVo.IsResultLine)
                                            {
                                                continue;
                                            }

                                            var quantity = baseVo.ConfAccumQtyValue ?? 0;
                                            var exec = executions.GetOrCreate(baseVo.Symbol);
                                            if (exec.Symbol == null)
                                            {
                                                exec.Symbol = baseVo.Symbol;
                                            }

                                            if (exec.Side == Side.None)
                                            {
                                                exec.Side = baseVo.OrderSideValue.ToLorralinFix();
                                            }

                                            if (exec.Quantity == decimal.MaxValue)
                                            {
                                                exec.Quantity = 0;
                                            }

                                            if (exec.AvgPx == decimal.MinValue)
                                            {
                                                exec.AvgPx = 0;
                                            }

                                            if (quantity != 0)
                                            {
                                                var avgPx = baseVo.AvgPx ?? 0.0;
                                                decimal newMktQty = exec.Quantity + quantity;
                                                exec.AvgPx = (decimal)(quantity * avgPx + (double)exec.Volume) / newMktQty;
                                                exec.Quantity = newMktQty;
                                            }
                                        }
                                    }

                                    string error = null;

                                    {
                                        bool bAnyNotExecuted = false;
                                        foreach (var exec in executions.Values)
                                        {
                                            if (exec.Quantity == 0)
                                            {
                                                bAnyNotExecuted = true;
                                                error = String.Format("Leg of '{0}' has not executed.", exec.Symbol);
                                                break;
                                            }
                                        }

                                        {
                                            decimal mergedPrice = decimal.MinValue;
                                            if (!bAnyNotExecuted)
                                            {
                                                if (executions.Count != 0)
                                                {
                                                    var execList = new ExecutionList(executions.Values.Cast<IExecution>());

                                                    mergedPrice = firstStrategy.GetExecCoef(execList, out error);
                                                }
                                                else
                                                {
                                                    error = "No execution prices found on selected orders.";
                                                }
                                            }

                                            if (mergedPrice != decimal.MinValue)
                                            {
                                                e.ToolTipText = Resources.MergedExecCoef + ": " + mergedPrice.ToString();

                                                if (warnings.Length > 0)
                                                {
                                                    e.ToolTipText += Environment.NewLine + Resources.Warnings + ": " + warnings;
                                                }
                                            }
                                            else
                                            {
                                                if (String.IsNullOrEmpty(error))
                                                {
                                                    error = "Error not informed";
                                                }

                                                e.ToolTipText = Resources.MergedExecCoef + ": " + error;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        break;

                        case "AccValue":
                        {
                            bool isReceive = !voItem.IsResultLine && voItem.OrderSideValue == OrderSide.Sell;

                            double? accValue = voItem.AccValueValue;
                            if (accValue == null)
                            {
                                break;
                            }

                            if (accValue.Value > 1E-10)
                            {
                                e.ToolTipText = !isReceive ? Resources.Pay : Resources.Receive;
                            }
                            else if (accValue.Value < -1E-10)
                            {
                                e.ToolTipText = !isReceive ? Resources.Receive : Resources.Pay;
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Unexpected error generating Robot Order list's tooltip for column '{0}'",
                              ex, col.HeaderText);
            }
        }

        
        private void PrintTime(StringBuilder sb, DateTime time)
        {
            if (time.Date == DateTime.MinValue || time.Date == _context.Get<ITimeSource>().GetCurrentDateTime().Date)
            {
                sb.Append(time.ToLocalTime().ToString("HH:mm:ss.fff"));
            }
            else
            {
                sb.Append(time.ToLocalTime().ToString("dd/MM/yyyy HH:mm:ss.fff"));
            }
        }

        private void dtgRo_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (Config.User.DisableGridCustomTooltips)
            {
                return;
            }

            if (e.ColumnIndex < 0)
            {
                Log.Error("Invalid ColumIndex when generating Sent Order ToolTip");
                return;
            }

            DataGridViewColumn col = dtgRo.Columns[e.ColumnIndex];
            try
            {
                DataGridViewRow row = null;
                IRealOrderItem roItem = null;
                if (e.RowIndex != -1)
                {
                    row = dtgRo.Rows[e.RowIndex];
                    roItem = (IRealOrderItem)row.DataBoundItem;
                }

                string columnName = col.DataPropertyName;
                switch (columnName)
                {
                    case "Manual":
                    case "cumQty":
                    case "avgPrice":
                    case "OrderQty":
                    case "PriceLimit":
                    case "StatusString":
                    case "TransactionTime":
                    case "OrderReasonString":
                        var roViewItem = roItem as RealOrderItem;
                        if (roViewItem != null)
                        {
                            // com as listas anteriores agrupadas em uma RealOrderItem, a lista de descrição do tooltip se torna muito extensa.
                            // dessa forma será exibida numa visão mais compacta da lista de ByExecIdItems
                            int listCount = roViewItem.ByExecIdItems.Count;
                            bool truncated = false;
                            if (listCount > RO_HISTORY_NUM_ITEMS)
                            {
                                listCount = RO_HISTORY_NUM_ITEMS;
                                truncated = true;
                            }

                            int summedCumQty = 0;
                            StringBuilder sb = new StringBuilder(listCount * RO_HISTORY_NUM_ITEMS);
                            if (roViewItem.ByExecIdItems.Count > 0)
                            {
                                // agrupa o cumQty de todas as linhas que vão aparecer no ToolTip
                                // por exemplo, quando há muitas atualizações do mesmo grupo, é preciso somar os cumQty antes de exibi-los.
                                summedCumQty += (int)(roViewItem.ByExecIdItems[0].CumQty ?? 0);
                                Print(sb, roViewItem.ByExecIdItems[0], null, summedCumQty);

                                if (!String.IsNullOrEmpty(roViewItem.RealExecReport.RejectReason))
                                {
                                    sb.Append(" - ");
                                    sb.Append(roViewItem.RealExecReport.RejectReason);
                                }
                            }
                            else
                            {
                                Print(sb, roViewItem, null, summedCumQty);
                            }

                            if (truncated)
                            {
                                sb.AppendLine();
                                sb.Append("(");
                                sb.Append(LorraLin.Common.Print.PluralFormat(Resources.XItemsHidden,
                                                             roViewItem.ByExecIdItems.Count - RO_HISTORY_NUM_ITEMS));
                                sb.Append("...)");
                            }

                            int itemsToRender = Math.Max(1, roViewItem.ByExecIdItems.Count - RO_HISTORY_NUM_ITEMS + 1);
                            for (int j = 1; j < itemsToRender; ++j)
                            {
                                IRealOrderItem byExecItem = roViewItem.ByExecIdItems[j];
                                summedCumQty += (int)(byExecItem.CumQty ?? 0);
                            }

                            for (int i = itemsToRender; i < roViewItem.ByExecIdItems.Count; ++i)
                            {
                                IRealOrderItem byExecItem = roViewItem.ByExecIdItems[i];
                                sb.AppendLine();

                                summedCumQty += (int)(byExecItem.CumQty ?? 0);
                                if (i > 0)
                                {
                                    Print(sb, byExecItem, roViewItem.ByExecIdItems[i - 1], summedCumQty);
                                }
                                else
                                {
                                    Print(sb, byExecItem, null, summedCumQty);
                                }
                            }

                            e.ToolTipText = sb.ToString();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Unexpected error generating Robot Sent Order list's tooltip for column '{0}'",
                              ex, col.HeaderText);
            }
        }

        private void OnRoListAddingNew(object sender, AddingNewEventArgs e)
        {
            _roAutoScrollSignal.Signal();
        }

        private void Print(StringBuilder sb, IRealOrderItem roItem, IRealOrderItem prevRoItem, int summedCumQty)
        {
            double cumQty = roItem.CumQty ?? 0.0;
            if (cumQty < 1e-5)
            {
                sb.Append(Utils.PrintPrice(roItem.Symbol, roItem.PriceLimit));
            }
            else
            {
                sb.Append("+");
                sb.Append(cumQty.ToString("N0"));
                if (roItem.AvgPx != null)
                {
                    sb.Append(" @ ");
                    sb.Append(Utils.PrintPrice(roItem.Symbol, (double)roItem.AvgPx));
                }
            }

            sb.Append(" - ");
            sb.Append(summedCumQty.ToString("N0"));
            sb.Append(" / ");
            sb.Append(roItem.OrderQty.ToString("N0"));

            sb.Append(" - ");
            sb.Append(roItem.StatusString);

            if (roItem.TransactTime != null)
            {
                sb.Append(" - ");
                sb.Append(((DateTime)roItem.TransactTime).ToString("HH:mm:ss.fff"));
            }

            if (prevRoItem != null)
            {
                if (roItem.Manual != prevRoItem.Manual)
                {
                    sb.Append(" - ");
                    if (roItem.Manual)
                    {
                        sb.Append(Resources.ManualTurnedOn);
                    }
                    else
                    {
                        sb.Append(Resources.ManualTurnedOff);
                    }
                }

                if (roItem.OrderReason != prevRoItem.OrderReason)
                {
                    sb.Append(" - ");
                    sb.AppendFormat(Resources.ReasonChangedFromXToY, prevRoItem.OrderReasonString, roItem.OrderReasonString);
                }
            }


            switch (roItem.Status)
            {
                case RealOrderStatus.New:
                case RealOrderStatus.PendingNew:
                    sb.Append(" - ClOrdID: ");
                    sb.Append(roItem.ClOrdId);
                    break;
            }

        }
    }
}
