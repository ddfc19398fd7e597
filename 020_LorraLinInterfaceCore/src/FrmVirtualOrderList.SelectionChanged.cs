/*
 * Handles the selection side of the virtual order list: opening new directional or spread order
 * dialogs, reacting to clicks and double-clicks on the virtual order (dtgVo) and real order grids,
 * and grouping the dtgVo columns by the names of their bound properties. When the selection
 * changes, it first clears the cached selection fields and signals the button update, then
 * refreshes the real-order panel, and finally works out the shared group id and repaints the
 * visible rows when that id changes. UpdateDtgVoButtons sets the enabled state, check marks and
 * captions of the buttons and menu items from the selected items. UpdateVoStatus rebuilds the
 * quick-order shortcuts and composes the status label from the selected base items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using welterix.Common.UI.Controls;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Logging;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core
{
    /// <summary>
    ///     This class display the current virtual orders in the system, can replace and cancel virtual orders
    /// </summary>
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        #region UI Updates

        /// <summary>
        /// Uses the user's quick-order preferences as a template when they hold a VirtualOrder
        /// node. Otherwise it builds a plain order form for the given side, centres its top-level
        /// window and sets TopMost from configuration. If building fails, a warning box is shown
        /// and the error is logged, so no dialog opens and nothing is thrown to the caller.
        /// </summary>
        private void ShowBuyOrSellDialog(IxnoZa.Structures.OrderSide orderSide)
        {
            if (Log.HasTrace)
                Log.Trace("FrmVirtualOrderList.ShowBuyOrSellDialog( orderSide={0} )", orderSide);

            var qon = Config.User.QuickOrderPrefs;
            FrmOrder order;
            // Both the preferences object and its VirtualOrder node must be non-null to take the
            // template path.
            if (qon != null && qon.VirtualOrder != null)
            {
                order = OrderFormBuilder.ShowDialogUsingQuickOrderTemplate(qon, orderSide, _context, this.GetTopLevelForm());
            }
            else
            {
                try
                {
                    // The side is assigned before NewVirtualOrder is called, the same order of
                    // steps the spread fallback uses.
                    order = OrderFormBuilder.BuildFrmOrder(null, _context);
                    order.OrderSide = orderSide;
                    order.NewVirtualOrder();
                    order.Show();

                    // The order control is shown first, then its top-level form is positioned and
                    // shown.
                    var form = order.GetTopLevelForm();
                    form.StartPosition = FormStartPosition.CenterScreen;
                    form.TopMost = Config.User.AllRobotTicketsAsTopMost;
                    form.Show();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, Properties.Resources.UnableToBuildDirectionalOrderDialog, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Log.Exception("Error building directional order's dialog", ex);
                }
            }
        }

        /// <summary>
        /// Walks every quick-order node recursively. A node qualifies only if it is a
        /// VoQuickOrderNode whose strategy is not directional, is spread or multileg, and is
        /// enabled. The first qualifying node marked CategoryDefault wins, otherwise the first
        /// qualifying node is used. For example, with qualifying nodes A (not default) and B
        /// (default), B is used. With none, a plain spread form with SpreadLongshort is built.
        /// </summary>
        private void ShowSpreadDialog()
        {
            if (Log.HasTrace)
                Log.Trace("FrmVirtualOrderList.ShowSpreadDialog()");

            var preferredNode = default(VoQuickOrderNode);
            var firstSpreadLikeNode = default(VoQuickOrderNode);
            foreach (var node in Config.User.QuickOrderPrefs.ChildrenRecursive)
            {
                var voNode = node as VoQuickOrderNode;
                if (voNode == null || Utils.IsNotDirectional(node.UiStrategy) == false || Utils.IsSpreadOrMultileg(node.UiStrategy) == false || EnabledStrategies.IsEnabled(node.UiStrategy) == false)
                    continue;

                // Only the first qualifying node is kept as the fallback; later ones do not
                // replace it.
                if (null == firstSpreadLikeNode)
                    firstSpreadLikeNode = voNode;

                if (voNode.CategoryDefault && null == preferredNode)
                {
                    preferredNode = voNode;
                }
            }

            // A CategoryDefault node takes precedence over the first-found fallback.
            if (preferredNode != null)
                firstSpreadLikeNode = preferredNode;

            if (firstSpreadLikeNode != null)
            {
                // Unlike the directional path, this call also passes SetSelectedRobotOrder_NonUI,
                // and its returned form is not kept.
                OrderFormBuilder.ShowDialogUsingQuickOrderTemplate(firstSpreadLikeNode, OrderSide.SideSpread, _context, this.GetTopLevelForm(), SetSelectedRobotOrder_NonUI);
            }
            else
            {
                try
                {
                    var order = OrderFormBuilder.BuildFrmOrder(null, _context);
                    order.OrderSide = OrderSide.SideSpread;
                    order.NewVirtualOrder(UiStrategy.SpreadLongshort);
                    order.Show();

                    // The spread fallback hands the top-level form to WindowManager instead of
                    // setting its position and TopMost here.
                    WindowManager.Show(order.GetTopLevelForm());
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, Properties.Resources.UnableToBuildSpreadOrderDialog, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Log.Exception("Error building Spread dialog", ex);
                }
            }
        }

        /// <summary>
        /// The Replace button and the Edit menu item run the same ReplaceSelectedVos routine, which
        /// acts on the current selection.
        /// </summary>
        private void btnReplaceVo_Click(object sender, EventArgs e)
        {
            ReplaceSelectedVos();
        }

        private void tsiEditVo_Click(object sender, EventArgs e)
        {
            ReplaceSelectedVos();
        }

        /// <summary>
        /// Cancels the selected virtual orders through the shared CancelSelectedVos routine.
        /// </summary>
        private void tsiCancelVo_Click(object sender, EventArgs e)
        {
            CancelSelectedVos();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only writes a trace of the clicked cell and has no effect on the UI.
        /// </summary>
        private void dtgVo_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on a row header or column header reports -1 for that index, so these clicks
            // are ignored.
            if (e.ColumnIndex == -1 || e.RowIndex == -1) return;

            var val = dtgVo[e.ColumnIndex, e.RowIndex].Value;
            if (val == null) return;
            var value = val.ToString();
            // The logged value is cut to RO_HISTORY_NUM_ITEMS characters, so long cell contents
            // stay short in the trace.
            if (value.Length > RO_HISTORY_NUM_ITEMS)
                value = value.Substring(0, RO_HISTORY_NUM_ITEMS);
            var virtualOrderItem = dtgVo.Rows[e.RowIndex].DataBoundItem as IVirtualOrderItem;
            var x = virtualOrderItem != null ? virtualOrderItem.FullVirtualOrderId : e.RowIndex.ToString();

            Log.Trace("dtgVo_CellClick[{0}, {1}]: '{2}'", dtgVo.Columns[e.ColumnIndex].DataPropertyName, e.RowIndex, value);
        }

        /// <summary>
        /// A double-click on a data row replaces the selected virtual orders, not only the clicked
        /// one.
        /// </summary>
        private void dtgVo_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index means the column header was double-clicked.
            if (e.RowIndex < 0)
                return;

            // BeginInvoke queues ReplaceSelectedVos on the UI message loop, so it runs after this
            // handler and the grid's own click processing have returned.
            BeginInvoke(new Action(ReplaceSelectedVos));
        }

        private void dtgRo_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores double-clicks on the column header row.
            if (e.RowIndex == -1)
                return;

            ReplaceSelectedRo(); //We are using the Selected Ro instead of the doubleClicked, because if are using more than one there is no way to get priority to the one that are double clicked
        }

        #endregion

        #region UI Functions

        /// <summary>
        /// Puts each dtgVo column into a group by testing its DataPropertyName for substrings, and
        /// only the first matching branch applies. For example, "TraderId" lands in
        /// AccountAndTrader and never reaches the Ids test, and "LastPx" lands in Prices through
        /// the EndsWith test. Contains is case-sensitive, and a column that matches no branch is
        /// left ungrouped. After the loop, a set of named columns is added to groups directly.
        /// </summary>
        private void InitColumnGroups()
        {
            var cm = _dtgVirtualOrderColumnManager;
            foreach (DataGridViewColumn column in dtgVo.Columns)
            {
                var dataPropertyName = column.DataPropertyName;
                if (dataPropertyName.Contains("Symbol"))
                    cm.AddColumnToGroup(VoColumnGroups.Symbols, column);
                else if (dataPropertyName.Contains("Qty"))
                    cm.AddColumnToGroup(VoColumnGroups.Quantities, column);
                else if (dataPropertyName.Contains("Nr"))
                    cm.AddColumnToGroup(VoColumnGroups.NumberOfOrders, column);
                else if (dataPropertyName.Contains("Coef") || dataPropertyName.Contains("Delta") || dataPropertyName.Contains("Vega") || dataPropertyName.Contains("Gain"))
                    cm.AddColumnToGroup(VoColumnGroups.Coefficients, column);
                else if (dataPropertyName.Contains("Time") || dataPropertyName.Contains("Date"))
                    cm.AddColumnToGroup(VoColumnGroups.Time, column);
                else if (dataPropertyName.Contains("Strategy"))
                    cm.AddColumnToGroup(VoColumnGroups.Strategies, column);
                else if (dataPropertyName.Contains("Price") || dataPropertyName.EndsWith("Px"))
                    cm.AddColumnToGroup(VoColumnGroups.Prices, column);
                else if (dataPropertyName.Contains("Trader") || dataPropertyName.Contains("Client") || dataPropertyName.Contains("Code") || dataPropertyName.Contains("Firm"))
                    cm.AddColumnToGroup(VoColumnGroups.AccountAndTrader, column);
                else if (dataPropertyName.Contains("Id") || dataPropertyName.Contains("ID"))
                    cm.AddColumnToGroup(VoColumnGroups.Ids, column);
            }

            // These columns are added to their groups by reference, whatever their
            // DataPropertyName holds.
            cm.AddColumnToGroup(VoColumnGroups.Time, colVoPrint);
            cm.AddColumnToGroup(VoColumnGroups.Time, colVePrint);
            cm.AddColumnToGroup(VoColumnGroups.Time, colLatencyInfo);
            cm.AddColumnToGroup(VoColumnGroups.Time, colVwapInterval);

            cm.AddColumnToGroup(VoColumnGroups.Quantities, colNumEffectiveLegs);
            cm.AddColumnToGroup(VoColumnGroups.Quantities, colVirtTotalValue);

            cm.AddColumnToGroup(VoColumnGroups.Prices, colBestCounterOffer);

            cm.AddColumnToGroup(VoColumnGroups.Financial, colFinancialLim);
            // colVirtTotalValue is added to Financial here after already being added to Quantities
            // above.
            cm.AddColumnToGroup(VoColumnGroups.Financial, colVirtTotalValue);
            cm.AddColumnToGroup(VoColumnGroups.Financial, colMarketParticipation);
        }

        /// <summary>
        /// Ignored while _selfUpdate is locked or before the grid exists. The cached selection is
        /// cleared first, so the later steps and the signalled handlers work from the new
        /// selection. Each step catches and logs its own exceptions, so a failure in one step does
        /// not stop the next.
        /// </summary>
        private void dtgVo_SelectionChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked || dtgVo == null)
                return;

            try
            {
                ResetSelectionRelatedFields();
                HandlePanelActions();
                UpdateSelectedGroupIdAndRefreshRows();
            }
            catch (Exception ex)
            {
                Log.Exception("Error in dtgVo_SelectionChanged", ex);
            }
        }

        /// <summary>
        /// Nulls the three cached selection fields so no earlier selection is reused, then raises
        /// the dtgVo button update signal.
        /// </summary>
        private void ResetSelectionRelatedFields()
        {
            try
            {
                _allVoSelected = null;
                _selectedVoItems = null;
                _selectedExpandedVoItems = null;
                _dtgVoButtonUpdateSignal.Signal();

                Log.Trace("FrmVirtualOrdrList.ResetSelectionRelatedFields selection cleaned");
            }
            catch (Exception ex)
            {
                Log.Exception("Error in dtgVo_SelectionChanged", ex);
            }
        }

        /// <summary>
        /// Acts on the real-order panel only when it exists and its RealOrderList item is expanded.
        /// In that case it signals a real-order list refresh unless the mode is ShowAll, and asks
        /// DataManager to check the sent order history for the selected virtual order ids. The
        /// real-order added or updated signal is raised whether or not the panel is expanded.
        /// </summary>
        private void HandlePanelActions()
        {
            try
            {
                if (collapsePanel != null && !collapsePanel.GetItem((int)ufCollapsablePanelContent.RealOrderList).Collapsed)
                {
                    if (_showRealOrdersMode != ShowRoModes.ShowAll)
                        _refreshRoList.Signal();
                    DataManager.CheckRequestSentOrderHistory(_voListMissLegOptions.GetSelectedVirtualOrderIds(), IsHistoryTab);
                }

                _roAddedOrUpdatedSignal.Signal();

                Log.Trace("FrmVirtualOrdrList.HandlePanelActions");
            }
            catch (Exception ex)
            {
                Log.Exception("Error in dtgVo_SelectionChanged", ex);
            }
        }

        /// <summary>
        /// Get and Show the groupId of the selection, when is more than one group in different rows does not show anything.
        /// </summary>
        private void UpdateSelectedGroupIdAndRefreshRows()
        {
            try
            {
                // With nothing selected it returns at once, leaving the group controls and
                // _selectedGroupId as they were.
                if (dtgVo.SelectedRows == null || dtgVo.SelectedRows.Count == 0) return;

                var groupId = -1;
                string userText = "";
                string traderId = "";

                // The item of the first selected row is later passed to UpdateGroupLabel, for
                // multi-row selections as well.
                var virtualOrderItem = dtgVo.SelectedRows[0].DataBoundItem as IVirtualOrderItem;

                // For one row, the group id comes from the item's ClOrdID. The user text is taken
                // only when that id is not -1, so an ungrouped order shows no group name.
                if (dtgVo.SelectedRows != null && dtgVo.SelectedRows.Count == 1)
                {
                    if (virtualOrderItem != null)
                    {
                        groupId = DataManager.GetClOrdIdGroupId(virtualOrderItem.ClOrdID);
                        traderId = virtualOrderItem.OrigTraderId;
                    }

                    if (groupId != -1 && virtualOrderItem != null)
                        userText = virtualOrderItem.UserText;

                    Log.Trace("FrmVirtualOrdrList.UpdateSelectedGroupdID - SelectedRows '{0}', traderId: '{1}', groupName '{2}'", dtgVo.SelectedRows.Count, traderId, userText);
                }


                var sw = Stopwatch.StartNew();
                // For several rows, the bound items are collected and adjacent pairs are checked
                // with AreInSameGroup, stopping at the first mismatch. For example, with rows A, B
                // and C where B and C differ, the loop ends at i = 2, groupId stays -1 and the
                // group controls are hidden. userText ends as the UserText of the last item
                // compared. With no bound items, sameGroup stays true and firstGroupId stays -1.
                if (dtgVo.SelectedRows != null && dtgVo.SelectedRows.Count > 1)
                {
                    var firstGroupId = -1;
                    var sameGroup = true;
                    var firstTraderId = "";
                    List<IVirtualOrderItem> selectedRows = new List<IVirtualOrderItem>();
                    foreach (DataGridViewRow selectedRow in dtgVo.SelectedRows)
                    {
                        IVirtualOrderItem item = selectedRow.DataBoundItem as IVirtualOrderItem;
                        if (item != null) selectedRows.Add(item);
                    }

                    if (selectedRows.Count > 0)
                    {
                        firstGroupId = DataManager.GetClOrdIdGroupId(selectedRows[0].ClOrdID);
                        firstTraderId = selectedRows[0].OrigTraderId;

                        for (int i = 1; i < selectedRows.Count && sameGroup; ++i)
                        {
                            sameGroup = DataManager.AreInSameGroup(selectedRows[i], selectedRows[i - 1]);
                            userText = selectedRows[i].UserText;
                        }
                    }

                    // When all items share a group, the group id and trader id are taken from the
                    // first collected item.
                    if (sameGroup)
                    {
                        groupId = firstGroupId;
                        traderId = firstTraderId;
                    }
                    Log.Trace("FrmVirtualOrdrList.UpdateSelectedGroupdID - SelectedRows '{0}', traderId: '{1}', groupName '{2}'", dtgVo.SelectedRows.Count, traderId, userText);
                }

                {
                    // The group button, panel and member table are shown only while a single group
                    // is resolved.
                    var isVisible = groupId != -1;
                    btnSelectGroup.Visible = isVisible;
                    pnlGroup.Visible = isVisible;
                    tlpGroupMembers.Visible = isVisible;


                    UpdateGroupLabel(groupId, userText, traderId, dtgVo.SelectedRows.Count, virtualOrderItem);

                    // The stored trader and group are updated, and visible rows are repainted,
                    // only when the group id actually changes, which avoids repainting on every
                    // selection change.
                    if (groupId != _selectedGroupId)
                    {
                        _selectedTraderId = traderId;
                        _selectedGroupId = groupId;
                        RefreshVisibleRows();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Error in dtgVo_SelectionChanged", ex);
            }
        }

        /// <summary>
        /// Collapses or restores the fourth column of tlpBottonButtons. When hiding, a width above
        /// about zero is saved in _tlpBottomSelectGroupWidth before the width is set to 0. When
        /// showing, the saved width is restored, or, if none was ever saved (NaN), the width of the
        /// control at (3, 0) is asked from _tlpResize. For example, hide at width 120 saves 120, a
        /// second hide at width 0 keeps 120, and show sets 120 again.
        /// </summary>
        private void UpdateColumnStyle(bool isVisible)
        {
            try
            {
                if (tlpBottonButtons == null) return;
                // Index 3 is read below, so at least four column styles are required.
                if (tlpBottonButtons.ColumnStyles == null || tlpBottonButtons.ColumnStyles.Count < 4) return;
                var cs = tlpBottonButtons.ColumnStyles[3];
                var control = tlpBottonButtons.GetControlFromPosition(3, 0);
                if (cs == null || control == null) return;

                if (isVisible)
                {
                    if (!float.IsNaN(_tlpBottomSelectGroupWidth))
                        cs.Width = _tlpBottomSelectGroupWidth;
                    else
                    {
                        var columnWidthByControl = _tlpResize.GetColumnWidthByControl(control);
                        // -1 means no width is known for the control, so the column keeps its
                        // current width.
                        if (columnWidthByControl != -1)
                            cs.Width = columnWidthByControl;
                    }
                }
                else
                {
                    if (cs.Width > 0.00001F)
                        _tlpBottomSelectGroupWidth = cs.Width;

                    cs.Width = 0;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Error in dtgVo_SelectionChanged", ex);
            }
        }

        private void RefreshVisibleRows()
        {
            // DisplayedRowCount(true) includes a partly visible last row.
            var visibleRowCount = dtgVo.DisplayedRowCount(true);

            var cell = dtgVo.FirstDisplayedCell;
            // With no displayed cell, for example an empty grid, nothing is invalidated.
            if (cell != null)
            {
                var firstRowIndex = cell.RowIndex;

                // Invalidates the rows from the first displayed row onward; with the first
                // displayed row at 10 and 15 displayed rows, rows 10 to 24 are repainted.
                for (var i = firstRowIndex; i < firstRowIndex + visibleRowCount; ++i)
                    dtgVo.InvalidateRow(i);
            }

            Log.Trace("FrmVirtualOrdrList.RefreshVisibleRows");
        }

        /// <summary>
        ///     Update the DtgVo buttons
        /// </summary>
        private void UpdateDtgVoButtons()
        {
            try
            {
                Log.Trace("FrmVirtualOrderList.UpdateDtgVoButtons");
                // group stays true only if no selected item is a VirtualOrderItem, and ungroup
                // stays true only if no item is a CompositeVirtualOrderItem. These two values
                // drive the check marks of the Group and Ungroup items.
                var group = true;
                var ungroup = true;
                var anyMultiple = false;
                var anyShowShortLegs = false;
                var anyShortLegs = false;
                var hideShortLegs = true;
                var hideResult = true;

                var anyCompositeItem = false;

                var anyWithMethods = false;

                var virtualOrderIds = new DictionarySet<long>();

                var selectedVoItems = GetSelectedVoItems(true);

                // Starts true only when something is selected, and turns false at the first item
                // that is neither CANCELED nor EXPIRED.
                var allCommandsAreCompletionIn = selectedVoItems.Count > 0;

                try
                {
                    Utils.CheckThreadUiLanguage();
                }
                catch (Exception ex)
                {
                    Log.Exception("Error checking UI Thread Language", ex);
                }

                var anySingleVo = false;
                foreach (var item in selectedVoItems)
                {
                    // Ids are collected as a set, so several rows of one virtual order count once,
                    // and a null id counts as 0.
                    virtualOrderIds.Set(item.VirtualOrderIdValue ?? 0);
                    var status = item.StatusValue;
                    var strategy = item.StrategyValue ?? 0;
                    if (status != VirtualOrderStatus.CANCELED &&
                        status != VirtualOrderStatus.EXPIRED)
                        allCommandsAreCompletionIn = false;

                    var singleItem = item as VirtualOrderItem;
                    if (singleItem != null)
                    {
                        anyShowShortLegs |= singleItem.ShowShortLegs;
                        // ANDed over single items only, so it stays true unless some
                        // VirtualOrderItem has ShowResultLine off; composite items do not affect
                        // it.
                        hideResult &= singleItem.ShowResultLine;
                        group = false;
                    }

                    var compositeItem = item as CompositeVirtualOrderItem;
                    if (compositeItem != null)
                    {
                        ungroup = false;
                        anyShowShortLegs |= compositeItem.ShowShortLegs;
                        anyCompositeItem = true;
                    }

                    // These strategies mark the selection as having methods. anyShortLegs is
                    // assigned rather than combined, so it takes its value from the last single
                    // item with one of these strategies.
                    switch (strategy)
                    {
                        case StrategyAlgorithm.PortfolioSessionWave:
                        case StrategyAlgorithm.PortfolioCumulus:
                        case StrategyAlgorithm.PortfolioWave:
                        case StrategyAlgorithm.VwapWavedVo:
                        case StrategyAlgorithm.VwapWavedVe:
                        case StrategyAlgorithm.VwapWavedVoVE:
                        {
                            anyWithMethods = true;

                            if (singleItem != null)
                                anyShortLegs = singleItem.ShowNumLegs == 2;
                            break;
                        }
                    }

                    // A VWAP or TWAP item enables the Faster and Slower buttons further down.
                    if (Utils.IsVwap(strategy) || Utils.IsTwap(strategy))
                        anySingleVo = true;

                    // ReSharper disable once AccessToDisposedClosure
                    using (Safe.LockInternal(DataManager.VirtualOrders.SyncRoot))
                    {
                        // SymbolsCount is read while holding the lock on
                        // DataManager.VirtualOrders.SyncRoot, which is taken again for each item.
                        if (item.SymbolsCount > 1)
                            anyMultiple = true;
                    }
                }

                // When the selection holds neither kind of item, for example an empty selection,
                // both check marks are cleared.
                if (group && ungroup) group = ungroup = false;

                var allItemsCanBeSaved = false;
                // The Complete Leg In item is configured only for exactly one selected row; a
                // composite row is judged through its first base child.
                if (dtgVo.SelectedRows.Count == 1)
                {
                    var row = dtgVo.SelectedRows[0];

                    VirtualOrderItem selectedVoItem;
                    ConvertDataBoundItemInVirtualOrderItem(row, out selectedVoItem);

                    if (selectedVoItem != null)
                    {
                        if (!Utils.IsSpreadOrMultilegWithMethods(selectedVoItem.UiStrategy))
                            tsiCompleteLegIn.Visible = false;

                        if (selectedVoItem.StatusValue == VirtualOrderStatus.COMPLETE)
                        {
                            allItemsCanBeSaved = true;
                            // A COMPLETE order disables the item and adds the quantity-complete
                            // note to its caption.
                            tsiCompleteLegIn.Text = Properties.Resources.ExecuteLeavesQtyIn + " (" + Properties.Resources.QuantityComplete + ")";
                        }
                        else if ((selectedVoItem.UiStrategy == UiStrategy.SpreadMultiLegDif && selectedVoItem.VirtualOrder.SpreadMethod == SpreadMethod.MultiLegSlicerImbalance) ||
                                 (selectedVoItem.UiStrategy == UiStrategy.SpreadCashDif && selectedVoItem.VirtualOrder.SpreadMethod == SpreadMethod.PriceHunter))
                        {
                            // A SpreadMultiLegDif order using MultiLegSlicerImbalance, or a
                            // SpreadCashDif order using PriceHunter, also disables the item, and
                            // the strategy name is added to the caption.
                            allItemsCanBeSaved = true;
                            tsiCompleteLegIn.Text = Properties.Resources.ExecuteLeavesQtyIn + " (" + selectedVoItem.StrategyName + ")";
                        }
                    }
                    else
                    {
                        tsiCompleteLegIn.Visible = false;
                    }
                }

                // In every other case the item is enabled and shows the plain caption.
                tsiCompleteLegIn.Enabled = !allItemsCanBeSaved;
                if (!allItemsCanBeSaved)
                    tsiCompleteLegIn.Text = Properties.Resources.ExecuteLeavesQtyIn;

                // Counts distinct virtual order ids, not selected rows.
                var itemCount = virtualOrderIds.Count;


                tsiShowLegsSeparator.Visible = anyMultiple;

                tsiGroup.Checked = group;
                tsiGroup2.Checked = group;

                tsiUngroup.Checked = ungroup;
                tsiUngroup2.Checked = ungroup;

                // The Group, Ungroup and leg display items are shown only when some selected item
                // has more than one symbol.
                tsiGroup.Visible = anyMultiple;
                tsiGroup2.Visible = anyMultiple;

                tsiUngroup.Visible = anyMultiple;
                tsiUngroup2.Visible = anyMultiple;

                tsiShowShortLegs.Checked = anyShowShortLegs;
                tsiShowShortLegs.Visible = hideShortLegs && anyMultiple;

                // Show Short Legs can be toggled only when a composite item is selected.
                tsiShowShortLegs.Enabled = anyCompositeItem;

                tsiShowOnlyMainLegs.Checked = anyShortLegs;
                tsiShowOnlyMainLegs.Visible = anyWithMethods && anyMultiple;

                tsiShowResultLine.Checked = hideResult;
                tsiShowResultLine.Visible = anyWithMethods;

                var allPaused = false;
                var allReqApproval = true;
                var allCanBeResumed = true;

                // allCanBeResumed needs every item to be NotActive (as Suspender leaves it) or
                // EXTENDING. allPaused turns true when any item requires approval, and
                // allReqApproval stays true only if every item does.
                foreach (var item in selectedVoItems)
                {
                    if (!(item.HasStatus(VirtualOrderStatus.NotActive) || item.HasStatus(VirtualOrderStatus.EXTENDING)))
                        allCanBeResumed = false;

                    if (Utils.ReqApproval(item.VirtualOrder))
                        allPaused = true;
                    else
                        allReqApproval = false;
                }

                {
                    // The extension button is enabled before hasItems is narrowed, so a selection
                    // made up only of CANCELED or EXPIRED orders still enables it.
                    var hasItems = itemCount > 0 && !IsHistoryTab;

                    btnPauseResumeExtension.Enabled = hasItems;
                    hasItems = hasItems && !allCommandsAreCompletionIn;

                    // Approve wins when every item requires approval. Otherwise, active items give
                    // Pause unless all of them can be resumed, and Resume only when none requires
                    // approval; if all can be resumed but some require approval, the button is
                    // left as it was. For example, one NotActive and one EXTENDING item, neither
                    // needing approval, gives Resume. An empty selection reaches the last branch
                    // and gives Disable.
                    if (allReqApproval && allPaused)
                    {
                        PauseButtonActive(PauseResumeOptions.Approve);
                    }
                    else if (hasItems)
                    {
                        if (!allCanBeResumed)
                            PauseButtonActive(PauseResumeOptions.Pause);
                        else if (!allPaused)
                            PauseButtonActive(PauseResumeOptions.Resume);
                    }
                    else
                    {
                        if (itemCount <= 1)
                            PauseButtonActive(PauseResumeOptions.Disable);
                        else
                            PauseButtonActive(PauseResumeOptions.DisabledMultipleOrders);
                    }
                }

                // The caption changes to Deselect when every row is selected, which includes an
                // empty grid where both counts are 0.
                if (dtgVo.Rows.Count != dtgVo.SelectedRows.Count)
                {
                    btnSelectAll.Text = Properties.Resources.SelectAll10;
                }
                else
                {
                    btnSelectAll.Text = Properties.Resources.Deselect10;
                }

                toolTip.SetToolTip(btnSelectAll, btnSelectAll.Text);


                // The Faster and Slower buttons also need at least one id and a tab other than
                // History.
                anySingleVo &= itemCount > 0 && !IsHistoryTab;
                btnMakeFaster.Enabled = anySingleVo;
                btnMakeSlower.Enabled = anySingleVo;
                tmiCancel.Enabled = itemCount > 0 && !allCommandsAreCompletionIn && !IsHistoryTab;
                btnReplaceVo.Enabled = itemCount != 0;
                btnReplaceVo.Enabled = (itemCount >= 1);
                btnCancel.Enabled = !IsHistoryTab;

                // With several virtual orders the count is added to the caption; for example, 3
                // ids give "Replace (3)...".
                if (itemCount <= 1)
                {
                    btnReplaceVo.Text = Properties.Resources.Replace + "...";
                    tsiReplace.Text = Properties.Resources.Replace + "...";
                }
                else
                {
                    btnReplaceVo.Text = String.Format("{0} ({1})...", Properties.Resources.Replace, itemCount);
                    tsiReplace.Text = String.Format("{0} ({1})...", Properties.Resources.Replace, itemCount);
                }

                // On the History tab both cancel controls are disabled and show the history
                // abbreviation instead of a count.
                if (!IsHistoryTab)
                {
                    tsiCancelVo.Enabled = true;
                    btnCancel.Enabled = true;
                    if (itemCount <= 1)
                    {
                        btnCancel.Text = Properties.Resources.CancelAction;
                        tsiCancelVo.Text = Properties.Resources.CancelAction;
                    }
                    else
                    {
                        btnCancel.Text = String.Format("{0} ({1})", Properties.Resources.CancelAction, itemCount);
                        tsiCancelVo.Text = String.Format("{0} ({1})", Properties.Resources.CancelAction, itemCount);
                    }
                }
                else
                {
                    btnCancel.Enabled = false;
                    tsiCancelVo.Enabled = false;
                    btnCancel.Text = String.Format("{0} ({1})", Properties.Resources.CancelAction, Properties.Resources.HistoryAbrev4);
                    tsiCancelVo.Text = String.Format("{0} ({1})", Properties.Resources.CancelAction, Properties.Resources.HistoryAbrev4);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Tries a direct cast of the row's bound item. If that throws, it treats the item as a
        /// composite and returns its first base child, or null when the composite has no children
        /// or the second cast fails too. A null bound item casts without throwing, so it comes back
        /// as null without the fallback.
        /// </summary>
        private void ConvertDataBoundItemInVirtualOrderItem(DataGridViewRow row, out VirtualOrderItem selectedVoItem)
        {
            try
            {
                selectedVoItem = (VirtualOrderItem) row.DataBoundItem;
            }
            catch
            {
                Log.Trace("VirtualOrderList - UpdateDtgVoButtons(): Was tried to convert row.DataBoundItem to VirtualOrderItem but failed, trying to convert in CompositeVirtualOrderItem");
                try
                {
                    var selectedCvoItem = (CompositeVirtualOrderItem) row.DataBoundItem;
                    var baseChildItems = selectedCvoItem.GetBaseChildItems();

                    if (baseChildItems.Count > 0)
                        selectedVoItem = baseChildItems[0];
                    else
                    {
                        Log.Warning("ConvertDataBoundItemInVirtualOrderItem - BaseVoItems collection is empty");
                        selectedVoItem = null;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("FrmVirtualOrderList.ConvertDataBoundItemInVirtualOrderItem", ex.Message);
                    selectedVoItem = null;
                }
            }
        }

        /// <summary>
        /// Update the text shown of the lblVoStatus store the status of the last selected item.
        /// </summary>
        private void UpdateVoStatus()
        {
            // The set of distinct ids is used only for the multi-order check below and for the
            // error log.
            var virtualOrderIds = new DictionarySet<long>();

            var selectedVoItems = GetSelectedVoItems(true);

            // The label text is built from these base items, which are assumed to list items of
            // one virtual order next to each other; selectedVoItems only supplies the ids.
            var selectedItems = _voListMissLegOptions.GetSelectedBaseVirtualOrderItems(true);

            var anySelectedVo = selectedVoItems.Count != 0;

            foreach (var item in selectedVoItems)
            {
                virtualOrderIds.Set(item.VirtualOrderIdValue ?? 0);
            }


            var allCommandsSelectedAreTheSame = true;
            var lastVirtualOrderId = Int64.MinValue;
            var sb = new StringBuilder();

            //Add Quick Orders Shortcuts
            // Rebuilt from the saved shortcuts on every update, so none is added twice.
            _shortcutHandler.Shortcuts.Clear();
            var quickOrders = Config.User.ShortCuts;
            // Each saved shortcut with non-empty text becomes a Shortcut bound to its quick order
            // id and handled by ShowQuickOrder.
            foreach (int quickOrderId in quickOrders.Keys)
            {
                string shortcutText;
                quickOrders.TryGetValue(quickOrderId, out shortcutText);

                if (String.IsNullOrEmpty(shortcutText))
                    continue;

                var sampleShortcut = new Shortcut(shortcutText);
                sampleShortcut.QuickOrderId = quickOrderId;
                sampleShortcut.HandledQuickOrder += ShowQuickOrder;
                _shortcutHandler.Shortcuts.Add(sampleShortcut);
            }

            //For every item in the selection, add the status of it, if is only one item the status info is complete
            // and if there is more than one item make a resume of the status (if we are dealing with more than one virtualorders the information is compacted in a one line)
            for (var i = 0; i < selectedItems.Count; i++)
            {
                var virtualOrderItem = selectedItems[i];

                // A null entry is logged together with the selected ids and then skipped.
                if (virtualOrderItem == null)
                {
                    Log.Error("Error updating VO status. Null VoItem returned from _voListMissLegOptions.GetSelectedBaseVirtualOrderItems(). Ids={0}", LorraLin.Common.Print.PrintEnumerable(virtualOrderIds, ','));
                    continue;
                }

                //If the item is retained on the system or has any non Trading state, we'll add the information, or the status is refreshed immediately
                if (virtualOrderItem.HasStatusMessage || virtualOrderItem.HasNonTradingState)
                {
                    //If we are dealing with multiples VOs and this is the first item of the selection.
                    if (virtualOrderIds.Count > 1 && (virtualOrderItem.VirtualOrderIdValue ?? -1) != lastVirtualOrderId)
                    {
                        // When several virtual orders are selected and this item starts a new id,
                        // the segments are joined with " / " and begin with "#id - ", using the
                        // full id when several robot ids exist.
                        if (sb.Length != 0)
                            sb.Append("  /  ");

                        sb.Append('#');

                        if (DataManager.HasMultipleRobotIds)
                            sb.Append(virtualOrderItem.FullVirtualOrderId);
                        else
                            sb.Append(virtualOrderItem.VirtualOrderId);

                        sb.Append(" - ");
                    }

                    else if (sb.Length != 0)
                    {
                        // Entries that continue the same order, or any entry when only one order
                        // is selected, are joined with ";  ".
                        if (sb.Length != 0)
                            sb.Append(";  ");
                    }


                    //Check Current and next selected command
                    for (var j = i + 1; j < selectedItems.Count; j++)
                    {
                        // Scans the following items of the same order and stops at the first item
                        // with a different id. If any of them has a status message, the flag is
                        // cleared and never set back, so this entry and every later one get the
                        // symbol and side. For example, two items of one order that both have
                        // messages produce "SymA, SideA - StatusA;  SymB, SideB - StatusB".
                        var nextVoItem = selectedItems[j];
                        if (nextVoItem == null)
                        {
                            Log.Error("Error updating VO status. Null VoItem returned from _voListMissLegOptions.GetSelectedBaseVirtualOrderItems(). Ids={0}", LorraLin.Common.Print.PrintEnumerable(virtualOrderIds, ','));
                            continue;
                        }

                        if ((nextVoItem.VirtualOrderIdValue ?? -1) != (virtualOrderItem.VirtualOrderIdValue ?? -1))
                            break;

                        if (nextVoItem.HasStatusMessage)
                        {
                            allCommandsSelectedAreTheSame = false;
                            break;
                        }
                    }

                    //only add the symbol if all the symbols of the selection are the same
                    if (!allCommandsSelectedAreTheSame)
                    {
                        sb.Append(virtualOrderItem.Symbol);
                        sb.Append(", ");
                        sb.Append(virtualOrderItem.OrderSide);
                        sb.Append(" - ");
                    }

                    //Always add the status
                    sb.Append(virtualOrderItem.Status);

                    // Records the id so the next item can tell whether it starts a new order; a
                    // null id is stored as -1.
                    lastVirtualOrderId = virtualOrderItem.VirtualOrderIdValue ?? -1;
                }
            }

            // Tag records whether there is status text, and the visibility update runs in both
            // cases with null sender and arguments.
            if (sb.Length != 0)
            {
                lblVoStatus.Tag = true;
                lblVoStatus.Text = Properties.Resources.Status + ": " + sb.ToString();

                //message should be visible
                UpdateLblVoStatusVisibility(null, null);
            }
            else
            {
                lblVoStatus.Tag = false;
                lblVoStatus.Text = Properties.Resources.Hidding + "...";
                //message should be hidden
                UpdateLblVoStatusVisibility(null, null);
            }
        }

        /// <summary>
        /// Releasing the mouse over the grid rebuilds the status label.
        /// </summary>
        private void dtgVo_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateVoStatus();
        }

        #endregion
    }
}
