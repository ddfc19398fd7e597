/*
 * Event handlers for the virtual/real order list form. They cover cell formatting for the
 * sent-order grid (dtgRo), the filter checkboxes and filter groups that update _voFilter and
 * _roFilter, hiding selected orders and restoring them from a context menu, progress counters
 * during the initial data download, and teardown when the form closes. Filter handlers either call
 * RefreshVoList directly or raise _refreshVoListSignal. _selfUpdate is held while the form changes
 * its own controls, so handlers that check it return early instead of cascading. Progress text is
 * staged in lblNumReceivedMsgs.Tag, _numReceivedMsgs is signalled, and UpdatteNumReceivedMsgs
 * copies Tag into Text.
 */
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Config;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Logging;

using Telerik.WinControls.UI;

using Std = System;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using Microsoft.Web.WebView2.WinForms;
using LorraLin.Broker;
using System.Linq;
using System.Windows;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        /// <summary>
        /// Formats each dtgRo cell. It picks a foreground color from the real order's status, picks
        /// row background colors, then rewrites the displayed value by column name and by bound
        /// property. It highlights selected multileg legs and strikes out fake orders.
        /// </summary>
        void dtgRo_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Negative row indexes are header cells, which have no bound item.
            if (e.RowIndex < 0)
                return;
            
            // Times the whole formatting pass; the elapsed time is checked by
            // CheckDtgCellFormattingTimeWarning at the end.
            var sw = Stopwatch.StartNew();
            var col = dtgRo.Columns[e.ColumnIndex];
            var row = dtgRo.Rows[e.RowIndex];
            try
            {
                var item = (IRealOrderItem)row.DataBoundItem;
                // The parent virtual order is used only for the multileg leg highlight further
                // down.
                var voItem = DataManager.GetFirstBaseVirtualOrderItemFor(item.VirtualOrderId);
                // A missing parent is logged but formatting continues; the leg highlight checks
                // voItem for null itself.
                if (voItem == null)
                    Log.CriticalError("DataManager.GetFirstVirtualOrderItemFor( VoId={0} OrigVoId={1} ) failed", item.VirtualOrderId, item.OrigVirtualOrderId);

                var culture = _context.Get<IFormatProvider>();
                var color = Color.Black;
                // Statuses not listed here keep the initial black.
                switch (item.Status)
                {
                    case RealOrderStatus.REJECTED:
                    case RealOrderStatus.NEW:
                    case RealOrderStatus.CONFIRMED:
                    case RealOrderStatus.CANCELED_P:
                        color = Color.Black;
                        break;

                    case RealOrderStatus.CANCELED:
                    case RealOrderStatus.EXPIRED:
                    case RealOrderStatus.DONE:
                    case RealOrderStatus.HIDDEN:
                        color = Color.Gray;
                        break;

                    case RealOrderStatus.PARTIAL_DONE:
                    case RealOrderStatus.EXEC_PENDING:
                        color = Color.DarkRed;
                        break;

                    case RealOrderStatus.SHORT:
                    case RealOrderStatus.DELETED:
                        color = Color.Red;
                        break;
                }
                e.CellStyle.ForeColor = color;
                // The selection foreground gets the same color, so a selected row still shows its
                // status color.
                e.CellStyle.SelectionForeColor = color;

                // Even rows use the default style and odd rows the alternating style; for example,
                // row 3 takes AlternatingRowsDefaultCellStyle.
                var cellStyle = (e.RowIndex%2 == 0 ? dtgVo.DefaultCellStyle : dtgVo.AlternatingRowsDefaultCellStyle);

                // An empty color in the chosen style falls back to dtgRo's own default background.
                var backColor          = FirstIfNonEmpty(cellStyle.BackColor         , dtgRo.DefaultCellStyle.BackColor);
                var selectionBackColor = FirstIfNonEmpty(cellStyle.SelectionBackColor, dtgRo.DefaultCellStyle.SelectionBackColor);


                var orderId = 0L;

                // This switch handles specific columns by name. The switch on DataPropertyName
                // below runs afterwards and can overwrite the value set here.
                switch (col.Name)
                {
                    case "colRealOrderId":
                        orderId = item.OrigRealOrderId;
                        var realOrderIdText = orderId.ToString();

                        // With several robots, the id is prefixed; for example, robot R1 with
                        // order 123 shows "R1-123".
                        if (DataManager.HasMultipleRobotIds && (!string.IsNullOrEmpty(item.RobotId)))
                            realOrderIdText = string.Format("{0}-{1}", item.RobotId, realOrderIdText);
                        e.Value          = realOrderIdText;
                        e.FormattingApplied = true;
                        break;

                    case "colVirtualOrderId":
                        var virtualOrderIdText = item.OrigVirtualOrderId;

                        if (DataManager.HasMultipleRobotIds && (!string.IsNullOrEmpty(item.RobotId)))
                        {
                            // An id such as "45" becomes "R1 - 45". A null id or one starting with
                            // "-", such as "-45", becomes "R1/-45".
                            if ((virtualOrderIdText != null) && (!virtualOrderIdText.StartsWith("-")))
                                virtualOrderIdText = string.Format("{0} - {1}", item.RobotId, virtualOrderIdText);
                            else
                                virtualOrderIdText = string.Format("{0}/{1}", item.RobotId, virtualOrderIdText);
                        }
                        e.Value             = virtualOrderIdText;
                        e.FormattingApplied = true;
                        break;


                    case "colBuySell":
                        e.FormattingApplied = true;
                        var side = (OrderSide)e.Value;
                        // Any side other than BUY is shown as "V".
                        e.Value = (side == OrderSide.BUY ? "C" : "V");
                        break;

                    case "colExecPrice":
                        e.Value = Utils.PrintPrice(item.Symbol, (double?)e.Value, 2);
                        // A null result from PrintPrice is shown as an empty cell.
                        if (e.Value == null) e.Value = "";
                        e.FormattingApplied = true;
                        break;

                    case "colOmsSpan":
                    case "colOmsSpan2":
                        // A null span is left to the grid's default formatting.
                        if (e.Value == null)
                            break;

                        var omsSpan = (double)e.Value;

                        // Columns listed in _removedFieldFormattings show raw milliseconds instead
                        // of formatted seconds; for example, 0.25 becomes "250".
                        if (!_removedFieldFormattings.Contains(col.Index))
                            e.Value = LorraLin.Common.Print.PrintTimeInSeconds(omsSpan);
                        else
                            e.Value = (omsSpan*1000).ToString();
                        e.FormattingApplied = true;
                        break;

                    case "colOmsSpanUnformatted":
                        // Shows the item's raw OmsSpan without marking the formatting as applied.
                        e.Value = item.OmsSpan;
                        break;

                    case "colExecQty":
                        // Zero quantities show as blank. A null value is not equal to 0.0, so it
                        // is left unchanged.
                        if ((double?)e.Value == 0.0)
                        {
                            e.Value = "";
                            e.FormattingApplied = true;
                        }
                        break;

                    case "colVolume":
                        if ((double?)e.Value == 0.0)
                        {
                            e.Value = "";
                            e.FormattingApplied = true;
                        }
                        break;
                }

                switch (col.DataPropertyName)
                {
                    case "Symbol":
                        break;

                    // For example, a virtual quantity of 300 with 200 last sent shows "300 <-
                    // 200". A sent quantity of 0 or Double.MinValue, or the colSentQtyNoReplace
                    // column, shows only the virtual quantity.
                    case "OrderQty":
                        var sentQty = item.LastOrderQty;
                        var voQty = item.OrderQty;
                        var maxShow = item.MaxShow;
                        if (col.Name != "colSentQtyNoReplace" && sentQty != Double.MinValue && sentQty != 0 && voQty != sentQty)
                        {
                            e.Value = string.Format("{0:N0} <- {1:N0}", voQty, sentQty);
                        }
                        else
                            e.Value = voQty.ToString("N0");

                        // When colMaxShow is hidden and a max show is set, the cell shows quantity
                        // plus max show instead, replacing any "<-" text built above.
                        if (!dtgRo.Columns["colMaxShow"].Visible && maxShow > 0)
                            e.Value = voQty.ToString("N0") + " (Lote ap: " + maxShow.ToString("N0") + ")";
                        break;

                    case "PriceLimit":
                        var priceLimit = (double?)e.Value;
                        // Double.MinValue stands for no price limit and is shown as a blank cell.
                        if (priceLimit == Double.MinValue)
                        {
                            e.Value = "";
                            e.FormattingApplied = true;
                            break;
                        }
                        var str = Utils.PrintPrice(item.Symbol, priceLimit, 0);
                        // When the last sent limit differs, it is appended; for example, a limit
                        // of 10.50 with 10.40 last sent shows "10.50 <- 10.40". The last limit is
                        // printed using UiSecurityOrDefault.
                        if (col.Name != "colPriceLimitNoReplace" && item.LastPriceLimit != 0.0 && item.LastPriceLimit != Double.MinValue && item.LastPriceLimit != priceLimit.Value)
                            str = string.Format("{0} <- {1}", str, Utils.PrintPrice(item.UiSecurityOrDefault, item.LastPriceLimit));
                        if (str != null)
                            e.Value = str;
                        else
                            e.Value = "";
                        e.FormattingApplied = true;
                        break;

                    case "SendTime":
                    case "TransactTime":
                        // Only DateTime values are handled; other values keep the grid's default
                        // formatting.
                        var dateValue = e.Value as DateTime?;
                        if (!dateValue.HasValue)
                            break;

                        var timeSource = _context.Get<ITimeSource>();
                        // Times from today, according to the context's ITimeSource, keep the
                        // default format; other days get the date appended.
                        if (dateValue.Value.Date != timeSource.GetCurrentDateTime().Date)
                        {
                            e.Value = dateValue.Value.ToString("HH:mm:ss fff (dd/MM/yyyy)");
                            e.FormattingApplied = true;
                        }
                        break;

                    default:
                        break;
                }

                if (col.DataPropertyName == "Symbol")
                {
                    // Tints the symbol cell halfway toward light green when this real order's leg
                    // is selected in the virtual order grid.
                    if ((voItem != null) && voItem.IsMultileg && IsVoLegSelected(item.VirtualOrderId, item.SymbolIndex))
                    {
                        backColor = ColorUtils.Interp( 0.5, backColor, Color.LightGreen);
                        selectionBackColor = ColorUtils.Interp( 0.5, selectionBackColor, Color.LightGreen);
                    }
                }

                // Orders with a null RealOrder are not struck out.
                if (col.DataPropertyName == "Symbol" && item.RealOrder?.IsFake == true)
                {
                    e.CellStyle.Font = Utils.SetFontStrikeout(e.CellStyle.Font, true);
                }

                // Colors are assigned only when they differ, so a matching style is not set again.
                if (e.CellStyle.BackColor != backColor)
                    e.CellStyle.BackColor = backColor;
                if (e.CellStyle.SelectionBackColor != selectionBackColor)
                    e.CellStyle.SelectionBackColor = selectionBackColor;

                Utils.CheckDtgCellFormattingTimeWarning(sw, dtgRo, col);
            }
            catch (Std.Exception ex)
            {
                // Any failure in one cell is logged with its column and row instead of leaving the
                // formatting event.
                Log.Exception("Error formatting Sent Order DataGrid. Column.Name={0} RowIndex={1}", ex, col.Name, e.RowIndex);
            }
        }

        /// <summary>
        /// Returns a unless it is Color.Empty, in which case it returns b.
        /// </summary>
        Color FirstIfNonEmpty( Color a, Color b)
        {
            return (a.IsEmpty ? b : a);
        }

        /// <summary>
        /// True when some selected dtgVo row has this virtual order id and leg index. Rows without
        /// an id value are skipped.
        /// </summary>
        bool IsVoLegSelected( long voId, int legIndex)
        {
            foreach (DataGridViewRow row in dtgVo.SelectedRows)
            {
                var item = (IVirtualOrderItem)row.DataBoundItem;
                if (item.VirtualOrderIdValue == null)
                    continue;

                if ((item.VirtualOrderIdValue.Value == voId) && (item.SymbolIndex == legIndex))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Ignored while _selfUpdate is held, so updates the form makes to itself do not trigger a
        /// refresh.
        /// </summary>
        private void RefreshVoList(object sender)
        {
            if (_selfUpdate.Locked)
                return;
            RefreshVoList();
        }

        private void chkBuyList_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateOrderSideFilter();
        }

        private void chkSellList_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateOrderSideFilter();
        }

        /// <summary>
        /// When both side boxes are checked, every side is accepted. Otherwise the accepted set is
        /// rebuilt from the checked boxes, so with neither box checked it stays empty.
        /// </summary>
        public void UpdateOrderSideFilter()
        {
            // Filter state is changed under its SyncRoot lock; the refresh and caption update run
            // after the lock is released.
            using (_voFilter.SyncRoot.Lock())
            {
                if (chkSellList.Checked && chkBuyList.Checked)
                {
                    _voFilter.AcceptAllOrderSides();
                }
                else
                {
                    _voFilter.ClearValidOrderSides();

                    if (chkBuyList.Checked)
                        _voFilter.AddAcceptedSide(OrderSide.BUY);

                    if (chkSellList.Checked)
                        _voFilter.AddAcceptedSide(OrderSide.SELL);
                }
            }
            RefreshVoList();
            UpdateFilterCaption();
        }

        private void chkVoMissLeg_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            _voFilter.ShowShortLeg    = chkVoMissLegYes.Checked;
            _voFilter.ShowNonShortLeg = chkVoMissLegNo.Checked;
            // "All" stays enabled unless both Yes and No are checked.
            chkVoMissLegAll.Enabled = (!chkVoMissLegYes.Checked) || (!chkVoMissLegNo.Checked);
            // Holding _selfUpdate makes chkVoMissLegAll_CheckedChanged return early, so this
            // change does not push Yes and No back.
            using (_selfUpdate.CreateLock())
                chkVoMissLegAll.Checked = chkVoMissLegYes.Checked && chkVoMissLegNo.Checked;

            // Requests a refresh through the signal instead of refreshing immediately.
            _refreshVoListSignal.Signal();
        }

        private void chkVoMissLegAll_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            // Each assignment that changes a box fires chkVoMissLeg_CheckedChanged, which updates
            // the filter and signals the refresh.
            chkVoMissLegYes.Checked = chkVoMissLegAll.Checked;
            chkVoMissLegNo.Checked = chkVoMissLegAll.Checked;
        }

        private void chkFilterPushOrders_CheckedChanged( object sender, System.EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            _voFilter.ShowPush = chkFilterPushOrders.Checked;
            // At least one of push and non-push stays checked. Re-checking the other box fires its
            // own handler, which signals the refresh, so this one returns without signalling.
            if ((!chkFilterPushOrders.Checked) && (!chkFilterNonPushOrders.Checked))
            {
                chkFilterNonPushOrders.Checked = true;
                return;
            }

            _refreshVoListSignal.Signal();
        }

        private void chkFilterNonPushOrders_CheckedChanged( object sender, System.EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            _voFilter.ShowNonPush = chkFilterNonPushOrders.Checked;
            // Same rule as the push handler, mirrored.
            if ((!chkFilterPushOrders.Checked) && (!chkFilterNonPushOrders.Checked))
            {
                chkFilterPushOrders.Checked = true;
                return;
            }

            _refreshVoListSignal.Signal();
        }

        /// <summary>
        /// Copies the status filter group into _roFilter, accepting every status when all items are
        /// checked, then notifies the real-order filter update and refreshes the caption and preset
        /// label.
        /// </summary>
        public void UpdateRealOrderStatusFilter()
        {
            using (_voFilter.SyncRoot.Lock())
            {
                if (_roStatusFilterGroup.AllItemsChecked)
                {
                    _roFilter.AcceptAllStatus();
                }
                else
                {
                    _roFilter.SetValidStatus(_roStatusFilterGroup.CheckedItems);
                }
            }
            OnRealOrderFilterUpdated(null);
            UpdateFilterCaption();
            UpdateSentOrdersPresetLabel();
        }

        /// <summary>
        /// Works like UpdateRobotIdFilter, but for the entering firm name group.
        /// </summary>
        void UpdateEnteringFirmNameFilter()
        {
            using (_voFilter.SyncRoot.Lock())
            {
                if (_voEnteringFirmNameFilterGroup.AllItemsChecked)
                {
                    _voFilter.AcceptAllEnteringFirmNames();
                }
                else
                {
                    _voFilter.SetValidEnteringFirmNames(_voEnteringFirmNameFilterGroup.CheckedItems);
                }
            }
            RefreshVoList();
            UpdateFilterCaption();
        }

        /// <summary>
        /// Accepts every robot id when the group has all items checked; otherwise only the checked
        /// ids are accepted. Then the list and caption are refreshed.
        /// </summary>
        void UpdateRobotIdFilter()
        {
            using (_voFilter.SyncRoot.Lock())
            {
                if (_voRobotIdFilterGroup.AllItemsChecked)
                {
                    _voFilter.AcceptAllRobotIds();
                }
                else
                {
                    _voFilter.SetValidRobotIds(_voRobotIdFilterGroup.CheckedItems);
                }
            }
            RefreshVoList();
            UpdateFilterCaption();
        }

        // Hide

        void btnHide_Click(object sender, EventArgs e)
        {
            HideSelectedVos();
        }

        void tsiHide_Click(object sender, EventArgs e)
        {
            HideSelectedVos();
        }

        /// <summary>
        /// Hiding is delegated to the RobotAlgoControl from the form's context, together with the
        /// currently selected robot orders.
        /// </summary>
        void HideSelectedVos()
        {
            var control = _context.Get<RobotAlgoControl>();
            control.Hide(this, GetSelectedRobotOrders());
        }

        // Restore

        void btnEraseExtension_Click(object sender, EventArgs e)
        {
            Utils.ShowContextMenu(btnHide, ctxEraseVirtualOrder);
        }

        /// <summary>
        /// Rebuilds the restore menu each time it opens. Two entries restore hidden orders for this
        /// tab or for every tab and show their counts, and a submenu lists each invisible order by
        /// description.
        /// </summary>
        void ctxEraseVirtualOrder_Opening(object sender, CancelEventArgs e)
        {
            var sw = Stopwatch.StartNew();

            var ids = _voFilter.HiddenIds;
            if (ids.Count > 0)
            {
                // The entry is hidden when the tab has no hidden ids.
                tsiRestoreHiddenOnThisTab.Text = string.Format(Resources.RestoreXHiddenOnThisTab, ids.Count);
                tsiRestoreHiddenOnThisTab.Visible = true;
            }
            else
                tsiRestoreHiddenOnThisTab.Visible = false;

            // DataManager.HiddenOrderIds holds the ids hidden across all tabs.
            ids = DataManager.HiddenOrderIds;
            if (ids.Count > 0)
            {
                tsiRestoreHiddenOnAllTabs.Text = string.Format(Resources.RestoreXHiddenOnAllTabs, ids.Count);
                tsiRestoreHiddenOnAllTabs.Visible = true;
            }
            else
                tsiRestoreHiddenOnAllTabs.Visible = false;

            var ticks = sw.ElapsedTicks;

            // Old entries are cleared so that each opening reflects current state.
            tsiRestore.DropDownItems.Clear();

            var pool = new Dictionary<long, ToolStripMenuItem>();

            IEnumerable<IRobotOrder> items = DataManager.GetInvisibleRobotOrders();

            // Orders hidden only on this tab are looked up by id and added to the globally
            // invisible ones.
            if (_voFilter.HiddenIds.Count != 0)
            {
                var itemslist = items.ToList();
                foreach (var id in _voFilter.HiddenIds)
                    itemslist.Add( DataManager.GetRobotOrder(id));
                items = itemslist;
            }

            var ticks3 = sw.ElapsedTicks;

            {
                var menuitems = new List<ToolStripMenuItem>();

                // Create menu items.
                foreach (var vo in items)
                {
                    try
                    {
                        var menu = new ToolStripMenuItem();
                        menu.Text = vo.OrderDesc;
                        // The order is kept in Tag so OnMenuItemClick can restore it.
                        menu.Tag = vo;
                        menu.Click += OnMenuItemClick;

                        menuitems.Add(menu);
                    }
                    catch (Std.Exception ex)
                    {
                        // An order whose entry cannot be built is logged and left out of the menu.
                        Log.Exception("Error updating restore list", ex);
                    }
                }

                var ticks4 = sw.ElapsedTicks;

                {
                    // Entries are sorted by description, ignoring case.
                    menuitems.Sort((a, b) => string.Compare(a.Text, b.Text, true));

                    tsiRestore.DropDownItems.AddRange(menuitems.ToArray());

                    // Argument {4} is the time before the submenu was cleared, {2} the time spent
                    // collecting orders, and {3} the time spent creating entries.
                    Log.Trace( "FrmVirtualOrderList.ctxEraseVirtualOrder_Opening() - {0:N0} items filled in {1}. {4} filling restore items. {2} collecting ids and {3} creating items.", 
                        menuitems.Count, 
                        LorraLin.Common.Print.PrintTime(sw),
                        LorraLin.Common.Print.PrintStopwatchTimeInTicks(ticks3 - ticks),
                        LorraLin.Common.Print.PrintStopwatchTimeInTicks(ticks4 - ticks3),
                        LorraLin.Common.Print.PrintStopwatchTimeInTicks(ticks));

                }
            }
        }

        /// <summary>
        /// Restores one order: it is removed from the global hidden set and from this tab's hidden
        /// ids, then the list is refreshed.
        /// </summary>
        void OnMenuItemClick(object sender, EventArgs e)
        {
            var menu = (ToolStripItem)sender;
            var vo = (IRobotOrder)menu.Tag;
            DataManager.RemoveHiddenOrder(vo);
            _voFilter.HiddenIds.Remove(vo.VirtualOrderId);
            RefreshVoList();
        }

        /// <summary>
        /// Delete hides the selected orders. F11 opens the execution-by-price report and F12 the
        /// by-symbol report.
        /// </summary>
        private void dtgVo_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    HideSelectedVos();
                    break;

                case Keys.F11:
                    tsiReportExecByPrices_Click(null, null);
                    return;

                case Keys.F12:
                    tsiReportBySymbols_Click(null, null);
                    return;
            }
        }

        private void dtgVo_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
        }

        private void chkRoStatusAll_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRealOrderStatusFilter();
        }

        private void chkRoStatus_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRealOrderStatusFilter();
        }

        CheckState CombineCheckState(params CheckState[] values)
        {
            return CheckState.Indeterminate;
        }

        void OnSymbolInfo_UntilUpToDate(EFFixClient sender, EFMsgs.EFSymbolInfoMsg msg)
        {
            OnSymbolsUpdated();
        }

        void OnSecurityList_UntilUpToDate(object sender, MessageEventArgs<ISecurityList> e)
        {
            OnSymbolsUpdated();                
        }

        /// <summary>
        /// Stages the security count in Tag and signals; UpdatteNumReceivedMsgs later copies it
        /// into the label.
        /// </summary>
        private void OnSymbolsUpdated()
        {
            lblNumReceivedMsgs.Tag = string.Format(Resources.Securities + ": " + DataManager.SecurityCount.ToString("N0"));
            _numReceivedMsgs.Signal();
        }

        /// <summary>
        /// Fills the robot id filter only the first time it is opened, while the group is still
        /// empty.
        /// </summary>
        private void OnFilterOpened()
        {
            if (_voRobotIdFilterGroup.Items.Count() != 0)
                return;

            IList<RobotProperties> robots = DataManager.Robots;
            foreach (var robot in robots)
            {
                var id = robot.RobotId;
                if (!string.IsNullOrEmpty(id))
                    _voRobotIdFilterGroup.TryAddItemOnUiThread(id, id);
                else
                    _voRobotIdFilterGroup.TryAddItemOnUiThread("<blank>", "<" + Resources.BlankRefData + ">");
            }

            // A non-empty accepted set from _voFilter is reflected in the group by unchecking
            // "all" and checking only those ids.
            if ((_voFilter.AcceptedRobotIds != null) && (_voFilter.AcceptedRobotIds.Count > 0))
            {
                _voRobotIdFilterGroup.CheckAllItem = false;
                _voRobotIdFilterGroup.CheckedItems = _voFilter.AcceptedRobotIds;
            }
        }

        void OnVirtualOrder(EFFixClient sender, EFMsgs.EFVirtualOrderMsg msg)
        {
            if (msg.VirtualOrder == null)
            {
                return;
            }
            OnVirtualOrder( msg.VirtualOrder);
        }

        /// <summary>
        /// Ignored while _selfUpdate is held or while the form is not created or is being disposed.
        /// </summary>
        void OnVirtualOrder(VirtualOrder vo)
        {
            if (_selfUpdate.Locked)
                return;

            if (!this.Created || this.IsDisposed || this.Disposing)
                return;

            UpdateFilterItems(vo);
        }

        /// <summary>
        /// Unlike OnVirtualOrder, this does not check _selfUpdate.
        /// </summary>
        void OnVirtualOrderLockedBefore( VirtualOrder vo)
        {
            if (!this.Created || this.IsDisposed || this.Disposing)
                return;

            UpdateFilterItems(vo);
        }

        /// <summary>
        /// Adds the order's entering firm name and robot id to the filter groups. Blank values map
        /// to the "&lt;blank&gt;" key.
        /// </summary>
        void UpdateFilterItems(VirtualOrder vo)
        {
            // Held so that handlers which check _selfUpdate ignore the changes these additions
            // cause.
            using (_selfUpdate.CreateLock())
            {
                var enteringFirmName = vo.EnteringFirmName;
                if (!string.IsNullOrEmpty(enteringFirmName))
                    _voEnteringFirmNameFilterGroup.TryAddItemOnUiThread(enteringFirmName, enteringFirmName);
                else
                    _voEnteringFirmNameFilterGroup.TryAddItemOnUiThread("<blank>", "<" + Resources.BlankRefData + ">");

                var robotId = vo.RobotID;
                if (!string.IsNullOrEmpty(robotId))
                    _voRobotIdFilterGroup.TryAddItemOnUiThread(robotId, robotId);
                else
                    _voRobotIdFilterGroup.TryAddItemOnUiThread("<blank>", "<" + Resources.BlankRefData + ">");

                // An order with a PushID while the push filter checkbox is hidden signals a filter
                // update.
                if (!chkFilterPushOrders.IsVisible() && !string.IsNullOrEmpty(vo.PushID))
                    _updateFilterSignal.Signal();
            }
        }

        void OnVirtualOrder_UntilUpToDate(EFFixClient sender, EFMsgs.EFVirtualOrderMsg msg)
        {
            // Calls from other threads are re-posted to the UI thread, but only once the form
            // handle exists.
            if (InvokeRequired && this.Created)
            {
                BeginInvoke((LorraLin.Common.Utils.Deleg<EFFixClient, EFVirtualOrderMsg>)OnVirtualOrder_UntilUpToDate, sender, msg);
                return;
            }
            lblNumReceivedMsgs.Tag = string.Format("Ordens de Robô: {0:N0}", DataManager.VirtualOrders.Count);
            _numReceivedMsgs.Signal();
        }

        void OnRealOrder_UntilUpToDate(EFFixClient sender, EFMsgs.EFRealOrderMsg msg)
        {
            if (InvokeRequired)
            {
                BeginInvoke((LorraLin.Common.Utils.Deleg<EFFixClient, EFRealOrderMsg>)OnRealOrder_UntilUpToDate, sender, msg);
                return;
            }
            lblNumReceivedMsgs.Tag = string.Format("Ordens Env. Robô: {0:N0}", DataManager.RealOrders.Count);
            _numReceivedMsgs.Signal();
        }

        /// <summary>
        /// Starts at -50, so the first comparison differs from any non-negative count.
        /// </summary>
        int _lastPriceInfoCount = -50;

        void OnOpenPriceUpdate_UntilUpToDate(EFFixClient sender, EFMsgs.EFPriceUpdateMsg msg)
        {
            if (InvokeRequired)
            {
                BeginInvoke((LorraLin.Common.Utils.Deleg<EFFixClient, EFOpenPriceUpdateMsg>)OnOpenPriceUpdate_UntilUpToDate, sender, msg);
                return;
            }
            var priceInfoCount = DataManager.PriceInfoCount;
            // The open-price handler only records the count; the close-price handler also writes a
            // debug log line.
            if ((priceInfoCount != _lastPriceInfoCount) && pnlUpdating.Visible && Log.HasDebug )
                _lastPriceInfoCount = priceInfoCount;

            lblNumReceivedMsgs.Tag = string.Format("Cotações: {0:N0}", DataManager.PriceInfoCount);
            _numReceivedMsgs.Signal();
        }

        void OnClosePriceUpdate_UntilUpToDate(EFFixClient sender, EFMsgs.EFPriceUpdateMsg msg)
        {
            if (InvokeRequired)
            {
                // A call from another thread is dropped when the form is not yet created.
                if (this.Created)
                    BeginInvoke((LorraLin.Common.Utils.Deleg<EFFixClient, EFClosePriceUpdateMsg>)OnClosePriceUpdate_UntilUpToDate, sender, msg);
                return;
            }
            var priceInfoCount = DataManager.PriceInfoCount;
            if ((priceInfoCount != _lastPriceInfoCount) && pnlUpdating.Visible && Log.HasDebug )
            {
                Log.Debug("Receiving initial price quotations: " + priceInfoCount);
                _lastPriceInfoCount = priceInfoCount;
            }

            lblNumReceivedMsgs.Tag = string.Format("Cotações: {0:N0}", DataManager.PriceInfoCount);
            _numReceivedMsgs.Signal();
        }

        void lblCloseUpdatingMsg_Click(object sender, EventArgs e)
        {
            pnlUpdating.Visible = false;
        }

        /// <summary>
        /// Publishes the text staged in Tag by the handlers above.
        /// </summary>
        void UpdatteNumReceivedMsgs()
        {
            lblNumReceivedMsgs.Text = (string)lblNumReceivedMsgs.Tag;
        }

        /// <summary>
        /// Unhooks the form from shared data: removes the grid syncs, closes the shortcut handler,
        /// unsubscribes data and message events, and disposes the registered disposables. Nulling
        /// each sync prevents it from being removed twice.
        /// </summary>
        private void FrmVirtualOrderList_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_voSync != null)
            {
                DataManager.VisibleVirtualOrders.RemoveSync(_voSync);
                _voSync = null;
            }
            if (_roSync != null)
            {
                DataManager.RealOrders.RemoveSync(_roSync);
                _roSync = null;
            }
            if (_shortcutHandler != null)
                _shortcutHandler.Close();

            var server = _context.Get<IServer>();
            var reader = server.MessageReceiver;

            DataManager.SortUpdated -= CheckUpdateSort;
            DataManager.UpToDateChanged -= OnUpToDateChanged;
            DataManager.RealOrders.ItemAddedOrUpdated -= OnRoAddedOrUpdated;
            DataManager.VirtualOrders.ItemAddedOrUpdated -= OnVoAddedOrUpdated;
            reader.VirtualOrder -= OnVirtualOrder;

            // Null entries in _disposables are skipped.
            foreach (var disposable in _disposables)
            {
                if (disposable != null)
                    disposable.Dispose();
            }

            _disposables.Clear();
        }

        private void FrmVirtualOrderList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancels _cts while closing, before FormClosed detaches the data sources.
            _cts.Cancel();
        }

        private void tsiMakeVirtualOrderColumnsDefault_Click(object sender, EventArgs e)
        {
            var cfg = (XmlConfig)Config.User.ConfigSource;
            // Saves the column layout into the user XML config; the message tells the user that
            // new tabs will use it.
            var state = cfg.GetOrCreateXmlElement("//Configuration/Interface/FrmVirtualOrderList_DefaultVirtualOrderColumns");
            _dtgVirtualOrderColumnManager.SaveState(state);
            System.Windows.Forms.MessageBox.Show( this, "Novas abas usarão esta configuração de colunas.", "Novo valor default",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void tsiMakeRealOrderColumnsDefault_Click(object sender, EventArgs e)
        {
            var cfg = (XmlConfig)Config.User.ConfigSource;
            var state = cfg.GetOrCreateXmlElement("//Configuration/Interface/FrmVirtualOrderList_DefaultRealOrderColumns");
            _dtgRealOrderColumnManager.SaveState(state);
            System.Windows.Forms.MessageBox.Show( this, "Novas abas usarão esta configuração de colunas.", "Novo valor default",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Index errors from the list syncs are only traced, with the order id and symbol.
        /// </summary>
        private void OnVirtualOrderSyncIndexError(object sender, int index, IVirtualOrderItem item, Std.Exception ex)
        {
            Log.Trace("Index error on VirtualOrders list: #{0} symbol={1}", item.VirtualOrderId, item.Symbol);
        }

        private void OnRealOrderSyncIndexError(object sender, int index, IRealOrderItem item, Std.Exception ex)
        {
            Log.Trace("Index error on RealOrders list: #{0}: symbol={1}", item.FullRealOrderId, item.Symbol);
        }
    }

}
