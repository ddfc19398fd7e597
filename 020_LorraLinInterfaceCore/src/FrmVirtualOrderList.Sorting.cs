/*
 * Handles the virtual order grid and the sent-order grid of the order list form, driven by UI
 * events. Sorting combines a primary column with Ctrl-click secondary sorts, and header tints mark
 * the sorted columns. Drag reordering moves each create/cancel pair as one block and can rewrite
 * CreateTime so a create-time sort keeps the new order. The filter panel's collapse handlers share
 * `_filterCollapseChangingLock`: BeforeCollapseChanged takes it from `_selfUpdate`, and
 * CollapseChanged releases it. Other handlers bind and unbind the grids, report filter and group
 * counts, resize the grid around the status label, and show or hide the buy/sell buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        /// <summary>
        /// Opens spread history only when exactly one virtual order is selected; zero or several
        /// selected gives a warning and nothing else. CheckRequestSentOrderHistory reports whether
        /// it had to create a new history request. When it did, the user is told, but the form
        /// still opens at once with the items as they are now.
        /// </summary>
        private void tsiSpreadHistory_Click(object sender, EventArgs e)
        {
            // Collect selected items
            var voIds = _voListMissLegOptions.GetSelectedVirtualOrderIds();

            if (voIds.Count != 1)
            {
                MessageBox.Show(this, Resources.SelectASingleOrder, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var voItems = _voListMissLegOptions.GetSelectedBaseVirtualOrderItems(true);

            // Request these history if not already done.
            bool createdRequest = DataManager.CheckRequestSentOrderHistory(voItems.Select(voItem => voItem.VirtualOrderIdValue ?? -1), IsHistoryTab);

            if (createdRequest)
            {
                MessageBox.Show(this, Resources.OrderHistoryInformationWasRequestedFromServer, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Create and fill form
            var form = new FrmSpreadHistory();
            // The form is filled before WindowManager shows it, so it never appears empty.
            form.LoadVoItems(voItems);

            // Open form
            WindowManager.Show(form);
        }

        /// <summary>
        /// Runs after a panel item has expanded or collapsed; `index` selects the panel. Other
        /// indexes are ignored.
        /// </summary>
        private void OnCollapsePanel_CollapseChanged(welterix.Common.UI.Controls.CollapsePanel sender, int index, welterix.Common.UI.Controls.CollapsePanelItem item)
        {
            switch (index)
            {
                case (int)ufCollapsablePanelContent.Filter:
                    if (item.Collapsed == false)
                    {
                        // Layout is suspended while the strategy list reloads, so the dropdown
                        // lays itself out once at the end.
                        cddlStrategies.SuspendLayout();
                        LoadAddStrategyFilter();
                        cddlStrategies.ResumeLayout();
                    }
                    // Releases the lock taken in OnCollapsePanel_BeforeCollapseChanged on both
                    // expand and collapse, so the filter lock never outlives one collapse change.
                    CheckReleaseFilterCollapseChangingLock();
                    break;

                case (int)ufCollapsablePanelContent.RealOrderList:
                    bool connect = (item.Collapsed == false);

                    if (connect)
                    {
                        // On expand, history is requested for the selected orders, and buttons,
                        // coefficient and list are refreshed before the grid is rebound below. The
                        // grid then binds to already updated data.
                        DataManager.CheckRequestSentOrderHistory(_voListMissLegOptions.GetSelectedVirtualOrderIds(), IsHistoryTab);
                        UpdateDtgRoButtons();
                        UpdateRoExecCoef();
                        RefreshRoList();
                    }

                    UpdateSentOrdersPresetLabel();
                    // Binds `dtgRo` when the panel opens and unbinds it when it closes, so a
                    // collapsed grid holds no data source.
                    DisconnectRoList(null, connect);
                    break;
            }
        }

        /// <summary>
        /// For the filter panel only, takes a `_selfUpdate` lock that lasts until the matching
        /// CollapseChanged call. Any lock still held is released first, so a second Before call
        /// without an After in between does not leave an extra lock open.
        /// </summary>
        private void OnCollapsePanel_BeforeCollapseChanged(welterix.Common.UI.Controls.CollapsePanel sender, int index, welterix.Common.UI.Controls.CollapsePanelItem item)
        {
            switch (index)
            {
                case (int)ufCollapsablePanelContent.Filter:
                    CheckReleaseFilterCollapseChangingLock();
                    _filterCollapseChangingLock = _selfUpdate.CreateLock();
                    break;
            }
        }

        /// <summary>
        /// Returns RealOrderItem instances as they are, in input order, and replaces every other
        /// IRealOrderItem with the object that DataManager.RealOrders holds for its RealOrderId.
        /// Those looked-up items are appended after all direct ones. The HashSet gives one lookup
        /// per id: three non-base items sharing id 42 add a single entry. The cast requires each
        /// lookup to return a RealOrderItem.
        /// </summary>
        private IList<RealOrderItem> GetBaseRoItems(IList<IRealOrderItem> roItems)
        {
            HashSet<long> committeeIds = new HashSet<long>();
            List<RealOrderItem> baseItems = new List<RealOrderItem>(roItems.Count);

            // Collect all seen base items and get committee ids
            foreach (IRealOrderItem roItem in roItems)
            {
                if (roItem is RealOrderItem baseItem)
                {
                    baseItems.Add(baseItem);
                }
                else
                {
                    committeeIds.Add(roItem.RealOrderId);
                }
            }

            // Convert all committee ids to committee items and in turn convert to base items
            foreach (long committeeId in committeeIds)
            {
                baseItems.Add((RealOrderItem)DataManager.RealOrders.Get(committeeId));
            }

            return baseItems;
        }

        private void lblRoExecCoef_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this, lblRoExecCoef.Text, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Disposes the held filter lock and clears the field. It returns at once when no lock is
        /// held, so both collapse handlers can call it any number of times.
        /// </summary>
        private void CheckReleaseFilterCollapseChangingLock()
        {
            var heldLock = _filterCollapseChangingLock;

            if (heldLock == null)
            {
                return;
            }

            heldLock.Dispose();
            _filterCollapseChangingLock = null;
        }

        /// <summary>
        /// Rebuilds the sent-orders panel title from the current count of sent orders and the total
        /// number of replaces; 12 orders with 3 replaces passes (12, 3) to the format string.
        /// Returns without change when the mapper's data is not a CompositeDataSync.
        /// </summary>
        internal void UpdateSentOrdersCollapsePanelTitle()
        {
            var sentOrders = DataManager.RealOrderMapper.Data as CompositeDataSync<long, IRealOrderItem>;

            if (sentOrders == null)
            {
                return;
            }

            var item = collapsePanel.GetItem((int)ufCollapsablePanelContent.RealOrderList);

            item.Title = Resources.OrdersSentToExchange + " - " + string.Format(Resources.TotalOfXOrdersWithYReplaces, sentOrders.Count, DataManager.VirtualOrderMapper.TotalNumReplaced);

            // The new title appears only after the item's appearance is updated.
            collapsePanel.UpdateItemAppearance((int)ufCollapsablePanelContent.RealOrderList);
        }

        private void tsiFormatField_Click(object sender, EventArgs e)
        {
            var tsi = (ToolStripMenuItem)sender;
            // The menu item's Tag carries the display index of the `dtgRo` column it controls.
            int displayIndex = (int)tsi.Tag;

            // Unchecked adds the column to `_removedFieldFormattings`, and checked removes it
            // again. Invalidating the column makes it repaint with the new state.
            if (tsiFormatField.Checked == false)
            {
                _removedFieldFormattings.Add(displayIndex);
            }
            else
            {
                _removedFieldFormattings.Remove(displayIndex);
            }

            dtgRo.InvalidateColumn(displayIndex);
        }

        /// <summary>
        /// Runs before `_voList` is sorted, with the clicked property and direction passed by ref
        /// so this handler can change what gets sorted. Ctrl-click with a primary sort present adds
        /// a secondary sort. A plain click clears secondary sorts and makes the clicked column the
        /// only highlighted one. Ctrl-click with no primary sort changes nothing here, and the
        /// click sorts normally.
        /// </summary>
        private void VoList_BeforeItemsOrderChanged(object sender, ref PropertyDescriptor prop, ref ListSortDirection direction)
        {
            var defStyle = dtgVo.ColumnHeadersDefaultCellStyle;

            if ((ModifierKeys & Keys.Control) != 0)
            {
                if (_voList.SortProperty != null)
                {
                    _voList.AddSecondarySort(prop, direction);

                    var dgColumn = Utils.GetColumnByPropertyName(dtgVo, prop.Name);

                    if (dgColumn != null)
                    {
                        // Secondary columns are tinted from the default header color toward a
                        // different target color than the primary column below, so the two kinds
                        // of sort column look different.
                        dgColumn.HeaderCell.Style.BackColor = Common.Utils.ColorUtils.Interp(0.15, defStyle.BackColor, Color.FromArgb(255, 200, 0));
                    }

                    // Writing the current primary sort back into the by-ref arguments keeps the
                    // primary unchanged. The pending sort then reapplies it, now with the extra
                    // secondary sort.
                    prop = _voList.SortProperty;
                    direction = _voList.SortDirection;
                }
            }
            else
            {
                _voList.ClearSecondarySorts();

                var dgColumn = Utils.GetColumnByPropertyName(dtgVo, prop.Name);

                if (dgColumn != null)
                {
                    dgColumn.HeaderCell.Style.BackColor = Common.Utils.ColorUtils.Interp(0.15, defStyle.BackColor, Color.FromArgb(255, 255, 0));
                }

                // Resetting every other header also removes tints left by earlier Ctrl-clicks,
                // matching the cleared secondary sorts.
                foreach (DataGridViewColumn col in dtgVo.Columns)
                {
                    if (col != dgColumn)
                    {
                        col.HeaderCell.Style.BackColor = defStyle.BackColor;
                    }
                }
            }

            Logging.Log.Trace("FrmVirtualOrderList.VoList_BeforeItemsOrderChanged( prop={0}, direction={1} ) - SortProperty={2} SecondarySorts={3}",
                prop.Name, direction, _voList.SortProperty != null ? _voList.SortProperty.Name : "<null>", Common.Print.PrintEnumerable(_voList.SecondarySorts.Select(t => t.First.Name), ", "));
        }

        private void tsiSortByNumLegsSymbolSideClient_Click(object sender, EventArgs e)
        {
            // Primary to NumEffectiveLegs, secondary to Symbol, OrderSide and ClientName
            dtgVo.Sort(colNumEffectiveLegs, ListSortDirection.Ascending);

            // The grid sort above has already run the handler, which cleared secondary sorts and
            // tinted the header. It is detached here so the programmatic secondary sorts and the
            // reapplied primary sort are not cleared or recolored by it. It is reattached
            // afterwards.
            _voList.BeforeItemsOrderChanged -= VoList_BeforeItemsOrderChanged;

            // Adds Symbol, OrderSide and ClientName as secondary sorts, in that order.
            _voList.AddSecondarySort("Symbol", ListSortDirection.Ascending);
            _voList.AddSecondarySort("OrderSide", ListSortDirection.Ascending);
            _voList.AddSecondarySort("ClientName", ListSortDirection.Ascending);
            _voList.ApplySortCore("NumEffectiveLegs", ListSortDirection.Ascending);

            _voList.BeforeItemsOrderChanged += VoList_BeforeItemsOrderChanged;
        }
        
        /// <summary>
        /// Moves the dragged row, together with every row sharing its VirtualOrderIdValue (a
        /// create/cancel pair), to `newIndex` as one block, and marks those rows ManuallySorted.
        /// When the grid is sorted by create time, it also rewrites CreateTime values so the block
        /// keeps its new place after re-sorting.
        /// </summary>
        private void OnDtgDragReorderingMoveItem(object prevSourceObject, int newIndex)
        {
            // Lock both VirtualOrder data sync objects to avoid loss of result: dtgVo.Sort runs asynchronously on the UI thread in some cases, and
            // it runs under _voSync lock in those cases. By locking both data syncs here we are preventing from running dtgVo.Sort until we
            // are done.
            using (Safe.LockMulti(DataManager.VirtualOrders.SyncRoot, _voSync.SyncRoot))
            {
                IVirtualOrderItem sourceItem = (IVirtualOrderItem)prevSourceObject;
                int prevCount = _voList.Count;
                // A source without an id uses -1, which no row with a null id matches.
                long createCancelPairId = sourceItem.VirtualOrderIdValue ?? -1;
                _voSync.Update();

                int firstSourceIndex;
                // Identify current index
                for (firstSourceIndex = 0; firstSourceIndex < _voList.Count; firstSourceIndex++)
                {
                    var item = _voList[firstSourceIndex];

                    if (item.VirtualOrderIdValue == createCancelPairId)
                    {
                        break;
                    }
                }
                int lastSourceIndex;
                // Get create + cancel pair
                for (lastSourceIndex = firstSourceIndex; lastSourceIndex < _voList.Count - 1; lastSourceIndex++)
                {
                    var item = _voList[lastSourceIndex + 1];

                    if (item.VirtualOrderIdValue == null)
                    {
                        break;
                    }

                    if (item.VirtualOrderIdValue != createCancelPairId)
                    {
                        break;
                    }
                }

                // Abort when moving to the same place
                if (newIndex >= firstSourceIndex && newIndex <= lastSourceIndex)
                {
                    return;
                }

                // Store positions and remove from where they where dragged
                int oldIndex = -1;
                var sourceItems = new List<IVirtualOrderItem>();

                // Scans the whole list and removes every row with the source id, keeping their
                // order. `i` only advances past non-matching rows, because RemoveAt shifts the
                // next row into `i`. `prevCount` shrinks so the bound stays valid.
                for (int i = 0; i < prevCount; )
                {
                    var item = _voList[i];

                    // Match create + cancel ids
                    if (item.VirtualOrderIdValue == null || item.VirtualOrderIdValue != createCancelPairId)
                    {
                        i++;
                        continue;
                    }

                    if (oldIndex == -1)
                    {
                        oldIndex = i;
                    }

                    // Add item to list and remove if it
                    sourceItems.Add(item);
                    _voList.RemoveAt(i);
                    prevCount--;

                    // Adjust position if item is before to where is gonna be re-ordered
                    if (newIndex > i)
                    {
                        newIndex--;
                    }
                }

                // Get orderId of the virtual order where we are dragging to. This virtual order can either be a replace or hybrid
                // (in this case we have to get the orderId of the last replace in this hybrid)
                long currentVirtualOrder = _voList[newIndex].VirtualOrderIdValue ?? -1;

                // Find position of the new index according to the cancel orders orderId
                while (newIndex > 0)
                {
                    var item = _voList[newIndex - 1];

                    if (item.VirtualOrderIdValue == null)
                    {
                        break;
                    }

                    if (item.VirtualOrderIdValue != currentVirtualOrder)
                    {
                        break;
                    }

                    newIndex--;
                }

                // Move all items to the new index
                for (int i = 0; i < sourceItems.Count; i++)
                {
                    var item = sourceItems[i];

                    _voList.Insert(newIndex + i, item);
                    item.ManuallySorted = true;
                }

                // Check against current sort column
                if (dtgVo.SortedColumn != colCreateTime)
                {
                    string curSortedCol = dtgVo.SortedColumn != null ? dtgVo.SortedColumn.HeaderText : "<" + Resources.None + ">";
                    var warning = string.Format(Resources.SortWillBePermanentOnlyIfSortedByColumnX0CurrentlySortedByX1, colCreateTime.HeaderText, curSortedCol);

                    Logging.Log.Error("Error shown to user: {0}", warning);
                    MessageBox.Show(this, warning, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Adjust CreateTime and CancelTime to match the sorted result in datagridview
                DateTime timeBefore, timeAfter;

                // `timeBefore` is the CreateTime of the row just before the block. At the top of
                // the list it is the first row after the block minus one second. When the list
                // holds only the moved rows, it is the first row minus one second.
                if (newIndex > 0)
                {
                    timeBefore = _voList[newIndex - 1].CreateTime;
                }
                else if (_voList.Count > sourceItems.Count)
                {
                    timeBefore = _voList[sourceItems.Count].CreateTime.AddSeconds(-1);
                }
                else
                {
                    timeBefore = _voList[0].CreateTime.AddSeconds(-1);
                }

                // `timeAfter` is the CreateTime of the row just after the block, or the last row's
                // CreateTime plus one second when the block ends the list.
                if (newIndex + sourceItems.Count < _voList.Count)
                {
                    timeAfter = _voList[newIndex + sourceItems.Count].CreateTime;
                }
                else
                {
                    timeAfter = _voList[_voList.Count - 1].CreateTime.AddSeconds(1);
                }

                // Splits the gap into one more step than there are moved rows. A 10 s gap
                // (100,000,000 ticks) with 2 moved rows gives 33,333,333 ticks. A zero result
                // becomes 1 tick so assigned times still rise.
                long increment = timeAfter.Subtract(timeBefore).Ticks / (sourceItems.Count + 1);

                if (increment == 0)
                {
                    increment = 1;
                }

                if (sourceItems.Count != 0)
                {
                    // `timeBefore` itself moves forward one step, and the walk below uses the new
                    // value as its limit and starting point.
                    timeBefore = timeBefore.AddTicks(increment);

                    sourceItems[0].CreateTime = timeBefore;
                }

                DateTime nextTime = timeBefore;
                long lastPairId = -1;

                // Gives rows from `newIndex` on times spaced one step apart. Only the first row of
                // each id gets a new time, because rows repeating `lastPairId` are skipped. When
                // the block moved up, the walk stops at the first row already later than
                // `timeBefore`. When it moved down, it stops at the first row earlier than
                // `timeAfter`.
                for (int i = newIndex; i < _voList.Count; i++)
                {
                    var item = _voList[i];

                    if (item.VirtualOrderIdValue == lastPairId)
                    {
                        continue;
                    }

                    if (newIndex < firstSourceIndex)
                    {
                        if (item.CreateTime > timeBefore)
                        {
                            break;
                        }
                    }
                    else if (item.CreateTime < timeAfter)
                    {
                        break;
                    }

                    nextTime = nextTime.AddTicks(increment);
                    item.CreateTime = nextTime;
                    lastPairId = item.VirtualOrderIdValue ?? -1;
                }

                Logging.Log.Trace("FrmVirtualOrderList.OnDtgDragReorderingMoveItem() - Moved {0} items from #{1} to #{2}. Adjusted CreateTime for values between {3} and {4}",
                    sourceItems.Count, oldIndex, newIndex, timeBefore.ToString("MM/dd/yyyy HH:mm:ss.ffffff"), timeAfter.ToString("MM/dd/yyyy HH:mm:ss.ffffff"));
            }
        }

        /// <summary>
        /// Counts items in the visible order set that `_voFilter` rejects, grouped by the rollup
        /// code the filter returns through its ref argument. Two rejected items with code A and one
        /// with no code give "A: 2" and "Unknown: 1". The summary, or "No invisible items", is
        /// followed by a click-again hint. It becomes the label's tooltip and is written to the
        /// log.
        /// </summary>
        private void lblVoFilterTitle_MouseClick(object sender, MouseEventArgs e)
        {
            var invisibleRollupCodesCount = new Dictionary<string, int>();

            // Both data syncs stay locked while the visible set is scanned, so it cannot change
            // during the count. OnFilterOpened runs only after the lock is released.
            using (Safe.LockMulti(DataManager.VirtualOrders.SyncRoot, DataManager.VisibleVirtualOrders.SyncRoot))
            {
                foreach (var voItem in DataManager.VisibleVirtualOrders.Data)
                {
                    // The filter fills `rollupCode`; a null or empty result goes under "Unknown".
                    string rollupCode = "";

                    bool visible = _voFilter.Filter(voItem, ref rollupCode);

                    if (!visible)
                    {
                        // Figure out if rollup code is not valid, or if another tab filter filtered it out
                        if (string.IsNullOrEmpty(rollupCode))
                        {
                            rollupCode = "Unknown";
                        }

                        // Increment count
                        if (invisibleRollupCodesCount.TryGetValue(rollupCode, out int currCount))
                        {
                            currCount++;
                        }
                        else
                        {
                            currCount = 1;
                        }

                        invisibleRollupCodesCount[rollupCode] = currCount;
                    }
                }
            }

            OnFilterOpened();

            Common.Utils.SeparatorStringBuilder sb = new Common.Utils.SeparatorStringBuilder(Environment.NewLine);

            foreach (var kvp in invisibleRollupCodesCount)
            {
                sb.AppendFormat("{0}: {1}", kvp.Key, kvp.Value);
            }

            if (sb.Length == 0)
            {
                sb.Append("No invisible items");
            }

            sb.Append("(Click again to update)");

            string s = sb.ToString();

            toolTip.SetToolTip(lblVoFilterTitle, s);
            Logging.Log.Info("RobotOrder filter debug info: {0}", s);
        }

        /// <summary>
        /// `lblVoStatus.Tag` holds the wanted visibility as a bool. A null Tag is logged and
        /// ignored, and a label already in the wanted state is left alone. Otherwise the grid is
        /// resized to end 4 px above the shown label, or to reach the hidden label's bottom edge.
        /// </summary>
        private void UpdateLblVoStatusVisibility(object sender, object userData)
        {
            if (lblVoStatus.Tag == null)
            {
                Logging.Log.Error("lblVoStatus.Tag is null");
                return;
            }

            bool showStatus = (bool)lblVoStatus.Tag;

            if (showStatus == lblVoStatus.Visible)
            {
                return;
            }

            // Check if current row is displayed before
            var curRow = dtgVo.CurrentRow;

            bool rowWasDisplayed = (curRow != null && curRow.Displayed);

            // Change visibility and resize grid
            lblVoStatus.Visible = showStatus;

            if (showStatus)
            {
                dtgVo.Height = (lblVoStatus.Top - 4) - dtgVo.Top;
            }
            else
            {
                dtgVo.Height = lblVoStatus.Bottom - dtgVo.Top;
            }

            // Check if current row is displayed after, scroll down a row if it was and now it isn't
            // (after closing the lbl, the rows uis shifted up)
            if (curRow != null && rowWasDisplayed != curRow.Displayed && dtgVo.FirstDisplayedScrollingRowIndex != 0)
            {
                dtgVo.FirstDisplayedScrollingRowIndex++;
            }
        }

        /// <summary>
        /// Binding and unbinding run under a `_selfUpdate` lock, so handlers that check it, such as
        /// UpdateGroupLabel, ignore events raised by the rebinding. Unbinding saves the first
        /// displayed row index. Binding restores it and then resets it to -1, so it is restored
        /// once. A value of -1 means there is nothing to restore.
        /// </summary>
        private void DisconnectVoList(object sender, bool connect)
        {
            using (_selfUpdate.CreateLock())
            {
                if (connect)
                {
                    dtgVo.DataSource = _voList;

                    if (_dtgVoDisplayedRowIndexBeforeDisconnect != -1)
                    {
                        dtgVo.FirstDisplayedScrollingRowIndex = _dtgVoDisplayedRowIndexBeforeDisconnect;
                        _dtgVoDisplayedRowIndexBeforeDisconnect = -1;   // Reset
                    }
                }
                else
                {
                    _dtgVoDisplayedRowIndexBeforeDisconnect = dtgVo.FirstDisplayedScrollingRowIndex;
                    dtgVo.DataSource = null;
                }
            }
        }

        /// <summary>
        /// Unlike DisconnectVoList, binds and unbinds `dtgRo` with no `_selfUpdate` lock and no
        /// scroll position restore.
        /// </summary>
        private void DisconnectRoList(object sender, bool connect)
        {
            if (connect)
            {
                dtgRo.DataSource = _roList;
            }
            else
            {
                dtgRo.DataSource = null;
            }
        }

        /// <summary>
        /// While the auto filter is visible, Enter presses its OK button. Clearing AcceptButton
        /// when it hides stops Enter from reaching a hidden button.
        /// </summary>
        private void ucAutoFilter_VisibleChanged(object sender, EventArgs e)
        {
            if (ucAutoFilter.Visible)
            {
                AcceptButton = ucAutoFilter.BtnOk;
            }
            else
            {
                AcceptButton = null;
            }
        }

        private void OnStrategyAdded(UiStrategy strat)
        {
            _updateFilterSignal.Signal();
        }

        /// <summary>
        /// Re-enables the context menu and stops the timer, so each start gives a single tick.
        /// </summary>
        private void tmEnableVoCtx_Tick(object sender, EventArgs e)
        {
            ctxVoList.Enabled = true;
            tmEnableVoCtx.Stop();
        }

        private void tmEnableRoCtx_Tick(object sender, EventArgs e)
        {
            ctoRealOrder.Enabled = true;
            tmEnableRoCtx.Stop();
        }

        private void ctxVoList_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Logging.Log.Trace("Key pressed on Robot Order context menu: " + e.KeyCode.ToString());
            // Stop followed by Start restarts the interval, so every key press delays the tick
            // that re-enables the menu.
            tmEnableVoCtx.Stop();
            tmEnableVoCtx.Start();
        }

        private void ctoRealOrder_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Logging.Log.Trace("Key pressed on Robot Sent Order context menu: " + e.KeyCode.ToString());
            tmEnableRoCtx.Stop();
            tmEnableRoCtx.Start();
        }

        /// <summary>
        /// Shows how many orders of a (group, trader) pair are selected. A number appears when the
        /// selected distinct ClOrdIDs equal the group's count, otherwise "selected/total", such as
        /// "2/5". Nothing happens while `_selfUpdate` is locked or when `groupId` is -1. With no
        /// selected rows, only the group name label is set.
        /// </summary>
        private void UpdateGroupLabel(int groupId, string groupName, string traderId, int selectedRowsCount, IVirtualOrderItem voItem)
        {
            if (_selfUpdate.Locked || groupId == -1)
            {
                return;
            }

            if (selectedRowsCount >= 1)
            {
                /* If there is only one order selected - check if it belongs to a group
                 * If it does check how many child therees do it have
                 * 
                 * If there is more than one row selected: 
                 * - For each one of them, check if its group id already exists, if not, add it to the group list
                 * - foreach one of these group id, check how many children threes do each one have
                 * If the group id exists it will get the amount and then, in the end, will foreach each row selected and check
                 * how many of them belongs to the same group id/trader user
                */
                int selectedAmount = 0;

                // Fast path: when the item's ClOrdID is already cached in `_groupIdsA`, the total
                // comes from `_groupCounts` under (`groupId`, the item's OrigTraderId). It stays 0
                // when that key has no count.
                if (voItem != null && _groupIdsA.Count != 0 && _groupIdsA.ContainsKey(voItem.ClOrdID))
                {
                    if (_groupCounts.TryGetValue((groupId, voItem.OrigTraderId), out int groupCount))
                    {
                        selectedAmount = groupCount;
                    }
                }
                else
                {
                    // Slow path: scans `_voList`, skipping null items, empty ClOrdIDs and ClOrdIDs
                    // already cached. Each new ClOrdID's group comes from
                    // DataManager.GetClOrdIdGroupId, where -1 means no group, and is cached.
                    // `_groupIdsA` and `_groupCounts` keep their contents across calls.
                    HashSet<string> selectedIds = new HashSet<string>();
                    HashSet<string> alreadyCountedIds = new HashSet<string>();

                    // Foreach row in dataGrid view
                    foreach (IVirtualOrderItem item in _voList)
                    {
                        if (item == null || string.IsNullOrEmpty(item.ClOrdID))
                        {
                            continue;
                        }

                        string rowItemClOrderID = item.ClOrdID;

                        if (_groupIdsA.ContainsKey(rowItemClOrderID))
                        {
                            continue;
                        }

                        string origTraderId = item.OrigTraderId;

                        if (!_groupIdsA.TryGetValue(rowItemClOrderID, out int currentGroupId))
                        {
                            currentGroupId = DataManager.GetClOrdIdGroupId(rowItemClOrderID);

                            if (currentGroupId == -1) // No match - Not a group.
                            {
                                continue;
                            }

                            _groupIdsA[rowItemClOrderID] = currentGroupId;
                        }

                        if (!_groupCounts.ContainsKey((currentGroupId, origTraderId)))
                        {
                            _groupCounts[(currentGroupId, origTraderId)] = 0;
                        }

                        // `alreadyCountedIds` makes a ClOrdID repeated in the list count once per
                        // scan toward its (group, trader) total.
                        if (alreadyCountedIds.Add(rowItemClOrderID))
                        {
                            _groupCounts[(currentGroupId, origTraderId)]++;
                        }

                        // `selectedAmount` counts distinct ClOrdIDs seen in this scan that match
                        // both the requested group and the trader.
                        if (groupId == currentGroupId && traderId == origTraderId)
                        {
                            if (selectedIds.Add(rowItemClOrderID))
                                selectedAmount++;
                        }
                    }
                }

                HashSet<string> selectedClOrdIDs = new HashSet<string>();
                
                // Counts distinct non-empty ClOrdIDs among the selected grid rows, so a
                // create/cancel pair sharing one ClOrdID counts once.
                foreach (DataGridViewRow selectedRow in dtgVo.SelectedRows)
                {
                    IVirtualOrderItem item = (IVirtualOrderItem)selectedRow.DataBoundItem;
                    if (item != null && !string.IsNullOrEmpty(item.ClOrdID))
                    {
                        selectedClOrdIDs.Add(item.ClOrdID);
                    }
                }

                int selectedClOrdIDAmount = selectedClOrdIDs.Count;
                lblQtyGroupMember.Text = selectedClOrdIDAmount == selectedAmount
                    ? selectedAmount.ToString()
                    : string.Format("{0}/{1}", selectedClOrdIDAmount, selectedAmount);
            }

            // Falls back to the generic in-group text when no group name is given.
            lblGroupName.Text = string.IsNullOrEmpty(groupName) ? Resources.InGroup : groupName;
        }

        private void pnlGroup_SizeChanged(object sender, EventArgs e)
        {
            var colStyle = tlpBottonButtons.ColumnStyles[3];

            // Remembers the group column's width only when it is above about zero, so collapsing
            // the column does not overwrite the saved width.
            if (colStyle.Width > 1e-05)
            {
                _tlpBottomSelectGroupWidth = colStyle.Width;
            }
        }

        private void pnlFilter_SizeChanged(object sender, EventArgs e)
        {
            // The filter table follows the panel's client width, so only a vertical scroll bar shows.
            tlpFilter.Width = pnlFilter.ClientSize.Width;
        }

        private void lblVoFilterTitle_MouseEnter(object sender, EventArgs e)
        {
            // Each mouse enter replaces the tooltip with the filter's own description, so the
            // counts set by a click show only until the pointer enters the label again.
            toolTip.SetToolTip(lblVoFilterTitle, "Informações avançadas do filtro de ordens alg. ativo:" + Environment.NewLine + Environment.NewLine + _voFilter.ToString());
        }

        private void btnCancel_TextChanged(object sender, EventArgs e)
        {
            // Skips while its resize helper reports a lock; otherwise it hands the button to the
            // helper's OnTextUpdate. The five handlers below follow the same pattern, each with
            // its own helper.
            if (_btnCancelResize.IsLocked())
            {
                return;
            }

            _btnCancelResize.OnTextUpdate(btnCancel);
        }

        private void btnReplaceVo_TextChanged(object sender, EventArgs e)
        {
            if (_btnReplaceResize.IsLocked())
            {
                return;
            }

            _btnReplaceResize.OnTextUpdate(btnReplaceVo);
        }

        private void btnPauseResume_TextChanged(object sender, EventArgs e)
        {
            if (_btnPauseResumeResize.IsLocked())
            {
                return;
            }

            _btnPauseResumeResize.OnTextUpdate(btnPauseResume);
        }

        private void btnHide_TextChanged(object sender, EventArgs e)
        {
            if (_btnHideResize.IsLocked())
            {
                return;
            }

            _btnHideResize.OnTextUpdate(btnHide);
        }

        private void btnSelectAll_TextChanged(object sender, EventArgs e)
        {
            if (_btnSelectAllResize.IsLocked())
            {
                return;
            }

            _btnSelectAllResize.OnTextUpdate(btnSelectAll);
        }

        private void btnSelectGroup_TextChanged(object sender, EventArgs e)
        {
            if (_btnSelectGroupResize.IsLocked())
            {
                return;
            }

            _btnSelectGroupResize.OnTextUpdate(btnSelectGroup);
        }

        /// <summary>
        /// Sets both controls together, or neither when either is null.
        /// </summary>
        private void SetControlVisible(Control control, Control secControl, bool value)
        {
            if (control == null || secControl == null)
            {
                return;
            }

            control.Visible = value;
            secControl.Visible = value;
        }

        /// <summary>
        /// Builds a new one-item menu on every mouse down but shows it only for the right button.
        /// The item hides both the clicked button and its partner, and its text joins their
        /// captions with " e ".
        /// </summary>
        private void CreateMenuToHideControl(Control control, Control secControl, MouseEventArgs e)
        {
            ContextMenuStrip ctx = new ContextMenuStrip();
            ToolStripMenuItem tsBtnHideSideCol = new ToolStripMenuItem();

            if (e.Button == MouseButtons.Right)
            {
                tsBtnHideSideCol.Text = string.Format(Resources.HideX, control.Text + " e " + secControl.Text);
                tsBtnHideSideCol.Click += (object threadSender, EventArgs e2) =>
                {
                    SetControlVisible(control, secControl, false);
                };

                ctx.Items.Add(tsBtnHideSideCol);

                Utils.ShowContextMenu(control, ctx);
            }
        }

        /// <summary>
        /// `control` only positions the menu; the item always restores `btnBuy` and `btnSell`. The
        /// show item is added only when both are hidden, otherwise an empty menu is shown.
        /// </summary>
        private void CreateMenuToShowControl(Control control, MouseEventArgs e)
        {
            ContextMenuStrip ctx = new ContextMenuStrip();
            ToolStripMenuItem tsBtnShowSideCol = new ToolStripMenuItem();
            if (e.Button == MouseButtons.Right)
            {
                string text = btnBuy.Text + " e " + btnSell.Text;

                if (!Utils.IsVisible(btnBuy) && !Utils.IsVisible(btnSell))
                {
                    tsBtnShowSideCol.Text = string.Format(Resources.ShowX, text);
                    tsBtnShowSideCol.Click += (object threadSender, EventArgs e2) =>
                    {
                        SetControlVisible(btnBuy, btnSell, true);
                    };
                    ctx.Items.Add(tsBtnShowSideCol);
                }

                Utils.ShowContextMenu(control, ctx);
            }
        }

        private void btnSell_MouseDown(object sender, MouseEventArgs e)
        {
            CreateMenuToHideControl(btnSell, btnBuy, e);
        }

        private void btnBuy_MouseDown(object sender, MouseEventArgs e)
        {
            CreateMenuToHideControl(btnBuy, btnSell, e);
        }

        private void btnNoSideDropdown_MouseDown(object sender, MouseEventArgs e)
        {
            CreateMenuToShowControl(btnNoSideDropdown, e);
        }

        /// <summary>
        /// Collapses column 0 and switches the dropdown image when both side buttons are hidden,
        /// and restores the 116 px width and the arrow image when both are visible. With exactly
        /// one visible, nothing changes. Hiding the pair through SetControlVisible fires this
        /// twice: after the first change one button is still visible, after the second both are
        /// hidden and the column collapses.
        /// </summary>
        private void btnBuy_VisibleChanged(object sender, EventArgs e)
        {
            if (!(Utils.IsVisible(btnBuy) || Utils.IsVisible(btnSell)))
            {
                var colBtnBuySell = tlpBottonButtons.ColumnStyles[0];
                colBtnBuySell.Width = 0;
                btnNoSideDropdown.Image = Resources.two_arrows;
            }
            if ((Utils.IsVisible(btnBuy) && Utils.IsVisible(btnSell)))
            {
                var colBtnBuySell = tlpBottonButtons.ColumnStyles[0];
                colBtnBuySell.Width = 116;
                btnNoSideDropdown.Image = Resources.black_arrow_down;
            }
        }

        /// <summary>
        /// Same as btnBuy_VisibleChanged, so the layout follows whichever button's visibility
        /// changes last.
        /// </summary>
        private void btnSell_VisibleChanged(object sender, EventArgs e)
        {
            if (!(Utils.IsVisible(btnBuy) || Utils.IsVisible(btnSell)))
            {
                var colBtnBuySell = tlpBottonButtons.ColumnStyles[0];
                colBtnBuySell.Width = 0;
                btnNoSideDropdown.Image = Resources.two_arrows;
            }
            if ((Utils.IsVisible(btnBuy) && Utils.IsVisible(btnSell)))
            {
                var colBtnBuySell = tlpBottonButtons.ColumnStyles[0];
                colBtnBuySell.Width = 116;
                btnNoSideDropdown.Image = Resources.black_arrow_down;
            }
        }

        /// <summary>
        /// Right-clicking the panel or the bottom button table offers to show the buy and sell
        /// buttons again.
        /// </summary>
        private void pnlVo_MouseDown(object sender, MouseEventArgs e)
        {
            CreateMenuToShowControl(pnlVo, e);
        }

        private void tlpBottonButtons_MouseDown(object sender, MouseEventArgs e)
        {
            CreateMenuToShowControl(tlpBottonButtons, e);
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, before the base
            // form's own cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
