/*
 * Builds and handles the context menus and drop-down buttons of the robot order list. These cover
 * combining one order's legs with another compatible order, opening report tabs, the sent-order
 * status preset label, and the buy, sell, cancel and pause/resume button menus. Most handlers read
 * the current grid selection through _voListMissLegOptions or dtgVo. Several of them hand state to
 * later clicks through fields: dtgVo_CellContextMenuStripNeeded stores the clicked row and column
 * for the column report, and ShowOrderContextMenu stores the side for
 * VirtualOrderPrefsContextMenu_Clicked. Combining updates DataManager.VirtualOrders and the synced
 * list under both of their locks.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using welterix.Common.UI.Controls;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Common;
using LorraLin.ClientServer;
using LorraLin.App;
using LorraLin.App.Fix;
using LorraLin.ClientServer.Binary;
using LorraLin.ClientServer.Binary.MD;
using LorraLin.InterfaceServer;
using LorraLin.ClientServer.EFFix;
using static LorraLin.Interface.Core.Utils;
using LorraLin.Interface.Core.Robot;
using LorraLin.Fix;
using System.Linq;
using LorraLin.Common.UI;
using LorraLin.Interface.Core.Robot.Orders;

namespace LorraLin.Interface.Core {
    public partial class FrmVirtualOrderList : FrmBase, IForm {
        /// <summary>
        /// Each selected robot order is passed to the mapper separately, in selection order; with
        /// nothing selected, nothing happens.
        /// </summary>
        private void UngroupSelectedVirtualOrders() {
            IEnumerable<long> ids = _voListMissLegOptions.GetSelectedVirtualOrderIds();
            foreach(long id in ids) {
                DataManager.VirtualOrderMapper.UngroupOrder(id);
            }
        }

        private void tsiCombineOrder_Click(object sender, EventArgs e) {

        }

        /// <summary>
        /// Rebuilds the submenu each time it opens, so the entries reflect the current selection
        /// and combine state. ctxVirtualOrderList_Opening enables this item only when exactly one
        /// order is selected, so First() has an id to read here.
        /// </summary>
        private void tsiCombineOrder_DropDownOpening(object sender, EventArgs e) {
            tsiCombineOrder.DropDownItems.Clear();
            // get current 
            var sel = _voListMissLegOptions.GetSelectedVirtualOrderIds();
            long currentId = sel.First();

            // If the selected order is already combined, this returns the combined item. Its
            // Orders are used below to tick the orders it already contains.
            var current = DataManager.GetFirstBaseOrCombinedVirtualOrderItemFor(currentId);
            CombineVirtualOrderItem currentCombineItem = current as CombineVirtualOrderItem;
            List<ToolStripMenuItem> items = new List<ToolStripMenuItem>(4);

            /* Compare the combination key of the current selection with all FirstBases
             * If no dupes and the intersecting item count is equal the item can be combined. 
             */
            var key = GetCombineKey(currentId);

            // Candidates are all first-base items. Each candidate needs an id, must not be the
            // selected order itself, must have a key equal to the selected order's key, and must
            // have an id above -1000000000.
            var compatibleVos = DataManager.GetAllFirstBaseVirtualOrderItems();
            foreach(VirtualOrderItem baseVo in compatibleVos) {
                if(!baseVo.VirtualOrderIdValue.HasValue) continue;

                // not myself
                if(currentId == baseVo.VirtualOrderIdValue.Value) continue;

                // The key is rebuilt for every candidate, which costs one DataManager lookup of
                // base legs per first-base item.
                var otherKey = GetCombineKey(baseVo.VirtualOrderIdValue.Value);

                if(KeyEquals(key, otherKey)) {
                    // only non deleted vos
                    if((baseVo.VirtualOrderIdValue ?? 0) <= -1000000000) continue;

                    var menuItem = new ToolStripMenuItem();
                    menuItem.Text = baseVo.OrderDesc;
                    menuItem.Tag = baseVo;
                    menuItem.Click += OnCombineItemClick;

                    // mark current options checked
                    if(null != currentCombineItem) {
                        // A ticked entry means the candidate is already in the combination, and
                        // clicking it removes it in OnCombineItemClick. Ids are compared with
                        // long.MinValue standing in for a missing id.
                        foreach(IVirtualOrderItem combinedVoItem in currentCombineItem.Orders) {
                            if((baseVo.VirtualOrderIdValue ?? long.MinValue) == (combinedVoItem.VirtualOrderIdValue ?? long.MinValue)) {
                                menuItem.Checked = true;
                                break;
                            }
                        }
                    }

                    items.Add(menuItem);
                }
            }

            // Orders entries by creation time, oldest first, using the VirtualOrderItem stored in
            // each Tag.
            items.Sort(delegate(ToolStripMenuItem a, ToolStripMenuItem b) {
                return DateTime.Compare(((IVirtualOrderItem)a.Tag).CreateTime, ((IVirtualOrderItem)b.Tag).CreateTime);
            });

            foreach(ToolStripMenuItem ti in items) {
                tsiCombineOrder.DropDownItems.Add(ti);
            }

            // With no compatible order, a disabled placeholder shows the selected order's key as
            // each leg's symbol and side abbreviation joined by ", ". This lets the user see what
            // a partner would need to match.
            if(tsiCombineOrder.DropDownItems.Count == 0) {
                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.Enabled = false;
                menuItem.Text = Properties.Resources.NoCompatibleItem + " (" + key.PrintEnumerable(", ", delegate(tuple<string, OrderSide> obj) { return obj.First + " " + Utils.GetSideAbreviation(obj.Second); }) + ")";
                tsiCombineOrder.DropDownItems.Add(menuItem);
            }
        }

        /// <summary>
        /// Joins or splits the selected order with the clicked order, leg by leg. Leg i of the
        /// selection is paired with leg i of the clicked order's base. The loop ends at the first
        /// missing leg of the selection. It also breaks early if the clicked order lacks that leg,
        /// and legs handled before that point are still saved.
        /// </summary>
        private void OnCombineItemClick(object sender, EventArgs e) {
            var selIds = _voListMissLegOptions.GetSelectedVirtualOrderIds();
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            VirtualOrderItem baseItem = (VirtualOrderItem)menuItem.Tag;

            // keep track of modified ids
            HashSet<long> modifiedIds = new HashSet<long>();

            // For now we can only add one item in combined, we can easily extend the methods to all multiple.
            if(selIds.Count != 1) {
                // Only a single selected order is supported, so any other count is logged and
                // nothing changes.
                Log.Error("Expected single Robot Order selected, but found {0:N0}.", selIds.Count);
                return;
            }

            var selId = selIds.Single();
            List<IVirtualOrderItem> newItems = new List<IVirtualOrderItem>();
            CombineRobotOrder combineRobotOrder = null;
            // This loop has no upper bound. It relies on GetVirtualOrderItemFor returning null
            // past the last leg.
            for(int i = 0; ; i++) {
                var item = DataManager.GetVirtualOrderItemFor(selId, i);
                if(item == null) break;

                var baseItemLeg = DataManager.GetBaseVirtualOrderItemFor(baseItem.VirtualOrderIdValue.Value, i);
                if(baseItemLeg == null) {
                    Log.Error("Could not find joined base item for '{0}' in leg #{1}", item.FullVirtualOrderId, i);
                    break;
                }

                // 1) New Combined if required
                VirtualOrderItem newParentVoItem = item as VirtualOrderItem;
                // A plain leg is not combined yet. A ticked menu entry (removal) makes no sense
                // for it, so the handler returns before anything is saved.
                if(null != newParentVoItem) {
                    if(menuItem.Checked) {
                        Log.Error("Can't remove combined item from Base VO Item: {0}", item);
                        return;
                    }
                    CombineVirtualOrderItem newCombVo = new CombineVirtualOrderItem();
                    // All legs share one CombineRobotOrder, and the combined item created for leg
                    // 0 becomes its FirstItem.
                    if(null == combineRobotOrder) {
                        combineRobotOrder = new CombineRobotOrder();
                        combineRobotOrder.FirstItem = newCombVo;
                    }

                    newCombVo.CombRobotOrder = combineRobotOrder;
                    newCombVo.Add(item);
                    newCombVo.Add(baseItemLeg);
                    // The plain leg is re-parented under the new combined item, which holds both
                    // the selected leg and the other order's matching leg.
                    newParentVoItem.Parent = newCombVo;
                    newItems.Add(newCombVo);
                    // A combined item without an id is recorded as -1.
                    modifiedIds.Add(newCombVo.VirtualOrderIdValue ?? -1);
                }

                // 2) Combine or remove
                CombineVirtualOrderItem cvoi = item as CombineVirtualOrderItem;
                // An already-combined leg gains the other order's leg when the entry was unticked,
                // or loses it when ticked. A failed Remove is only logged, and the mapper removal
                // still runs.
                if(null != cvoi) {
                    if(!menuItem.Checked) {
                        cvoi.Add(baseItemLeg);
                    } else {
                        bool removed = cvoi.Remove(baseItemLeg);
                        if(!removed) {
                            Log.Error("Could not remove combined RobotOrder #{1} from #{0} on leg #{2}", baseItemLeg.FullVirtualOrderId, item.FullVirtualOrderId, i);
                        }
                        DataManager.VirtualOrderMapper.RemoveCombinedVoItem(cvoi.FullVirtualOrderId);
                    }
                    newItems.Add(cvoi);
                    modifiedIds.Add(cvoi.VirtualOrderIdValue ?? -1);
                }

                // 3) Other?
                CompositeVirtualOrderItem compositeVoItem = item as CompositeVirtualOrderItem;
                // Composite legs are only logged. They are not added to newItems, so they are
                // neither saved nor refreshed.
                if(null != compositeVoItem) {
                    LorraLin.Logging.Log.Error("Can't join a Composite RobotOrder");
                }
            }

            // Update vo database and then vo list.
            using(Safe.LockMulti(DataManager.VirtualOrders.SyncRoot, _voSync.SyncRoot)) {
                // Both the order store and the synced list are locked together, so the list cannot
                // refresh between the store update and the duplicate cleanup.
                foreach(var item in newItems) {
                    DataManager.VirtualOrders.AddOrUpdate(item);
                }

                _voSync.Update();
                // Remove any hadler dupe
                for(int i = _voList.Count - 1; i >= 0; i--) {
                    IVirtualOrderItem voi = _voList[i];
                    var id = voi.VirtualOrderIdValue;
                    if(null != id && modifiedIds.Contains(id.Value)) {
                        if(!(voi is CombineVirtualOrderItem)) {
                            _voList.RemoveAt(i);
                            Log.Error("Robot Order List item #{0} removed, duplicate non Combine Item", i);
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Compares keys position by position, so order matters. For example, [(AAA, Buy), (BBB,
        /// Sell)] is not equal to [(BBB, Sell), (AAA, Buy)], and keys of different lengths are
        /// never equal.
        /// </summary>
        private bool KeyEquals(List<tuple<string, OrderSide>> a, List<tuple<string, OrderSide>> b) {
            int aCount = a.Count;
            if(aCount != b.Count) return false;
            for(int i = 0; i < aCount; i++) {
                if(!a[i].Equals(b[i])) return false;
            }
            return true;
        }


        /// <summary>
        /// Comine key is a list of FirstBase symbols and side
        /// </summary>
        /// <param name="voId"></param>
        /// <returns></returns>
        private List<tuple<string, OrderSide>> GetCombineKey(long voId) {
            // The key lists the symbol and side of every base leg except the result line, in the
            // order DataManager returns them. An order whose only leg is a result line gets an
            // empty key, which matches only other empty keys.
            var result = new List<tuple<string, OrderSide>>();
            var firstBaseItems = DataManager.GetBaseVirtualOrderItemsFor(voId);
            foreach(VirtualOrderItem firstBase in firstBaseItems) {
                // skip result leg
                if(firstBase.IsResultLine) continue;

                result.Add(tuple.Make(firstBase.Symbol, firstBase.OrderSideValue));
            }
            return result;
        }

        /// <summary>
        /// Show a fresh new report form for the currently selected virtual order
        /// </summary>
        private void tsiReportExecByPrices_Click(object sender, EventArgs e) {
            // Groups by price and sends true as selectCurrentVo, so the report is filtered to the
            // selected orders.
            ShowReport(FrmReport.GROUPBY_PRICE.Value, true);
        }

        /// <summary>
        /// Opens an unfiltered price report, then narrows it by the column that was right-clicked.
        /// Client columns set TradingClient and the strategy column sets Strategy; other columns
        /// leave the report unfiltered. If no row was stored, the tab is already open when the
        /// error is logged.
        /// </summary>
        private void tsiReportColumnExecByPrices_Click(object sender, EventArgs e) {
            FrmReport frm = ShowReport(FrmReport.GROUPBY_PRICE.Value, false);
            switch(_contextMenuStripColumn) {
                case "ClientName":
                case "ClientAccount":
                    if(_contextMenuClickedVoItem == null) {
                        Log.Error("ContextMenu VoItem not available in Report menu click event");
                        return;
                    }
                    frm.TradingClient = _contextMenuClickedVoItem.TradingClient as TradingClient;
                    break;
                case "Strategy":
                    if(_contextMenuClickedVoItem == null) {
                        Log.Error("ContextMenu VoItem not available in Report menu click event");
                        return;
                    }
                    frm.Strategy = _contextMenuClickedVoItem.UiStrategy;
                    break;
            }
        }

        private void tsiReportBySymbols_Click(object sender, EventArgs e) {
            // Groups by price with subtotals per symbol and side, hides the last total line, and
            // does not filter by the selection.
            ShowReport(FrmReport.GROUPBY_PRICE.Value, FrmReport.GROUPBY_SYMBOL_BS.Value, false, true);
        }

        private void tsiReportPxAvg_Click(object sender, EventArgs e) {
            // Shows averages grouped by symbol, filtered to the current selection.
            ShowReport(FrmReport.GROUPBY_SYMBOL.Value, true);
        }

        private void tsiReportExecByPricesByOrder_Click(object sender, EventArgs e) {
            ShowReportExecByPricesByOrder();
        }

        /// <summary>
        /// Copies the main Reports submenu into this one each time it opens, skipping this item
        /// itself so the copy does not contain itself. Its price report entry then also gets the
        /// column-filtering handler.
        /// </summary>
        private void tsiReportsColumn_DropDownOpening(object sender, EventArgs e) {
            ToolStripMenuItem menu = (ToolStripMenuItem)sender;
            menu.DropDownItems.Clear();
            // copy report menu to here
            MenuStripUtils.Copy(tsiReports.DropDownItems, menu.DropDownItems, false, delegate(ToolStripItem item) {
                return item.Name != "tsiReportsColumn";
            });
            menu.DropDownItems["tsiReportExecByPrices"].Click += new EventHandler(tsiReportColumnExecByPrices_Click);
        }

        /// <summary>
        /// Requires exactly one selected order; any other count shows an error box and opens
        /// nothing.
        /// </summary>
        private void ShowReportExecByPricesByOrder() {
            IList<VirtualOrder> vos = GetSelectedVirtualOrders(true);
            if(vos.Count != 1) {
                System.Windows.Forms.MessageBox.Show(this, "Por favor, selecione apenas uma ordem", "Erro na seleção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            FrmReport frm = new FrmReport(_context);
            frm.VirtualOrder = vos[0];
            frm.GroupBy = FrmReport.GROUPBY_PRICE_ORDER.Value;

            // Orders using ManualOrder_IOC2x are sorted with Exchange ahead of Symbol; all others
            // are sorted by order id first.
            if(frm.VirtualOrder != null && Utils.GetUiStrategy(frm.VirtualOrder.TargetStrategy) == UiStrategy.ManualOrder_IOC2x) {
                frm.DefaultSort = "IsTotal, Exchange, Symbol, OrderId, ConfAveragePrice";
            } else {
                frm.DefaultSort = "IsTotal, OrderId, Symbol, ConfAveragePrice";
            }
            WindowManager.AddNewTabbedWindow(frm);
        }

        /// <summary>
        /// Creates a report tab and optionally scopes it to the selection. With one order selected,
        /// it is assigned directly. With zero or several, their ids are passed as text instead.
        /// subTotalBy may be null to leave the subtotal unset.
        /// </summary>
        private FrmReport ShowReport(string groupBy, string subTotalBy, bool showLastTotalLine, bool selectCurrentVo) {
            Log.Trace("FrmVirtualOrderList.ShowReport( groupBy={0}, subTotalBy={1}, showLastTotalLine={2} )", groupBy, subTotalBy, showLastTotalLine);

            FrmReport frm = new FrmReport(_context);

            if(selectCurrentVo) {
                IList<VirtualOrder> vos = GetSelectedVirtualOrders(true);
                if(vos.Count == 1) {
                    frm.VirtualOrder = vos[0];
                    // Reads the property back after assigning it. If the form did not keep the
                    // same order id, the user is told, but the tab still opens.
                    if(frm.VirtualOrder == null || frm.VirtualOrder.VirtualOrderID != vos[0].VirtualOrderID) {
                        const string err = "Unexpected error assigning selected order to Report Form.";
                        Log.Error(err);
                        System.Windows.Forms.MessageBox.Show(this, err, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                } else {
                    // Each id is built as RobotID-OrigVirtualOrderID, or as OrigVirtualOrderID
                    // alone when there is no robot id. The HashSet drops duplicates, and the ids
                    // are joined with "; ". With no selection the text is empty.
                    var ids = new HashSet<string>();
                    foreach(var vo in vos) {
                        if(!string.IsNullOrEmpty(vo.RobotID))
                            ids.Add(string.Format("{0}-{1}", vo.RobotID, vo.OrigVirtualOrderID));
                        else
                            ids.Add(vo.OrigVirtualOrderID.ToString());
                    }
                    frm.VirtualOrderIds = ids.PrintEnumerable("; ");
                }
            }

            frm.GroupBy = groupBy;
            frm.DefaultSort = "IsTotal, ExpireDate, Symbol, ConfAveragePrice";

            if(null != subTotalBy)
                frm.SubTotal = subTotalBy;

            frm.ShowTotalLine = showLastTotalLine;

            WindowManager.AddNewTabbedWindow(frm);
            return frm;
        }

        /// <summary>
        /// Shortcut for reports with no subtotal that show the last total line.
        /// </summary>
        private FrmReport ShowReport(string groupBy, bool selectCurrentVo) {
            return ShowReport(groupBy, null, true, selectCurrentVo);
        }
        #region Preset status
        private void SentOrderFilterPreset_Click(object sender, EventArgs e) {
            // Shows the preset menu directly under the label.
            ctxSentOrderOptions.Show(lblSentOrderFilterPreset, 0, lblSentOrderFilterPreset.Height);
        }

        private void tsiSentOrderPresetAllOrders_Click(object sender, EventArgs e) {
            // Checks every status, clears the other two presets, then reapplies the filter before
            // redrawing the label.
            _roStatusFilterGroup.AllItemsChecked = true;
            tsiSentOrderPresetMissingOrders.Checked = false;
            tsiSentOrderPresetOpenOrders.Checked = false;
            UpdateRealOrderStatusFilter();
            UpdateSentOrdersPresetLabel();
        }

        /// <summary>
        /// Chooses the preset name from the checked statuses, ticks the matching preset entry, and
        /// appends order counts. Always-enabled statuses are removed from the checked list first,
        /// so they never affect which preset matches.
        /// </summary>
        private void UpdateSentOrdersPresetLabel() {
            var roStatuses = new List<RealOrderStatus>(_roStatusFilterGroup.Items);
            var checkedRoStatuses = new List<RealOrderStatus>(_roStatusFilterGroup.CheckedItems);
            foreach(RealOrderStatus alwaysEnabled in _roStatusFilterGroup.AlwaysEnabledItems) {
                checkedRoStatuses.Remove(alwaysEnabled);
            }
            {
                StringBuilder sb = new StringBuilder(16);
                // Exactly these four statuses, and no others, counts as the open-orders preset.
                if(checkedRoStatuses.Count == 4
                    && checkedRoStatuses.Contains(RealOrderStatus.Cancelled)
                    && checkedRoStatuses.Contains(RealOrderStatus.Dead)
                    && checkedRoStatuses.Contains(RealOrderStatus.Open)
                    && checkedRoStatuses.Contains(RealOrderStatus.Rejected)
                ) {
                    sb.Append(tsiSentOrderPresetOpenOrders.Text);
                    tsiSentOrderPresetAllOrders.Checked = false;
                    tsiSentOrderPresetOpenOrders.Checked = true;
                    tsiSentOrderPresetMissingOrders.Checked = false;
                }
                else if(checkedRoStatuses.Count == roStatuses.Count) {
                    sb.Append(tsiSentOrderPresetAllOrders.Text);
                    tsiSentOrderPresetAllOrders.Checked = true;
                    tsiSentOrderPresetOpenOrders.Checked = false;
                    tsiSentOrderPresetMissingOrders.Checked = false;
                } else {
                    sb.Append(Properties.Resources.CustomConfigAbrev10);
                    tsiSentOrderPresetAllOrders.Checked = false;
                    tsiSentOrderPresetOpenOrders.Checked = false;
                    tsiSentOrderPresetMissingOrders.Checked = false;
                }
                int numSentOrders = 0;
                // Counts the sent orders of every base leg in the selected items, while the order
                // and real-order stores are locked together. Selection is at order level unless
                // the mode shows only the selected legs.
                using(Safe.LockMulti(DataManager.VirtualOrders.SyncRoot, DataManager.RealOrders.SyncRoot)) {
                    bool voLevel = ShowRoMode != ShowRoModes.OnlyForSelectedVirtualOrdersLegs;
                    IList<IVirtualOrderItem> votiList = GetSelectedVoItems(voLevel);
                    foreach(IVirtualOrderItem votiItem in votiList) {
                        foreach(VirtualOrderItem voItem in votiItem.BaseVoItems) {
                            numSentOrders += voItem.SentOrders.Count;
                        }
                    }
                }
                sb.Append(" (");
                // With the real-order panel expanded, the label shows the rows listed, followed by
                // " / total" unless everything is shown; for example 12 of 30 reads "(12 / 30)".
                // When collapsed it shows only the total.
                if(!collapsePanel.GetItem((int)ufCollapsablePanelContent.RealOrderList).Collapsed) {
                    sb.Append(_roList.Count.ToString("N0"));
                    if(ShowRoMode != ShowRoModes.ShowAll) {
                        sb.Append(" / ");
                        sb.Append(numSentOrders.ToString("N0"));
                    }
                } else {
                    sb.Append(numSentOrders.ToString("N0"));
                }
                sb.Append(')');
                lblSentOrderFilterPreset.Text = sb.ToString();
            }
        }
        #endregion


        #region DataGridView Evt Handlers


        /// <summary>
        /// When the selection is not exactly one order, combining is disabled with a hint and the
        /// method returns early, so the new-manual-order item keeps its previous state.
        /// </summary>
        private void ctxVirtualOrderList_Opening(object sender, CancelEventArgs e) {
            var sel = _voListMissLegOptions.GetSelectedVirtualOrderIds();

            // NEQ Combined Orders
            if(sel.Count != 1) {
                tsiCombineOrder.Text = Properties.Resources.CombineOrderWith + " (" + Properties.Resources.SelectASingleOrder + ")";
                tsiCombineOrder.Enabled = false;
                return;
            }
            tsiCombineOrder.Enabled = true;
            tsiCombineOrder.Text = Properties.Resources.CombineOrderWith;
            // End

            bool newManualLeftOverAt2PercFromLast = Config.User.NewManualLeftOverAt2PercFromLast;
            bool newManualLeftOverAtCounteroffer = Config.User.NewManualLeftOverAtCounteroffer;
            // If either left-over option is configured, the item becomes a submenu: a "Manual..."
            // entry plus one entry per enabled option. The direct click handler is removed so
            // clicking the parent does not also open the manual dialog.
            if(newManualLeftOverAt2PercFromLast || newManualLeftOverAtCounteroffer) {
                tsiNewRealOrder.Text = Properties.Resources.NewManualOrder;
                tsiNewRealOrder.Click -= tsiNewRealOrder_Click;
                tsiNewRealOrder.DropDownItems.Clear();
                tsiNewRealOrder.DropDownItems.Add(Properties.Resources.Manual + "...", null, tsiNewRealOrder_Click);
                if(newManualLeftOverAtCounteroffer) {
                    tsiNewRealOrder.DropDownItems.Add(Properties.Resources.NewManualLeftOverAtCounteroffer + "...", null, OnNewManualLeftOverAtCounteroffer);
                }
                if(newManualLeftOverAt2PercFromLast) {
                    tsiNewRealOrder.DropDownItems.Add(Properties.Resources.NewManualLeftOverAt2PercFromLast + "...", null, OnNewManualLeftOverAt2PercFromLast);
                }
            } else {
                tsiNewRealOrder.Text = Properties.Resources.NewManualOrder + "...";
                // Removing the handler before adding it keeps exactly one subscription however
                // often the menu opens.
                tsiNewRealOrder.Click -= tsiNewRealOrder_Click;
                tsiNewRealOrder.Click += tsiNewRealOrder_Click;
                tsiNewRealOrder.DropDownItems.Clear();
            }
            // Manual orders cannot be created from the history tab, and the text shows why.
            tsiNewRealOrder.Enabled = !IsHistoryTab;
            if(IsHistoryTab) {
                tsiNewRealOrder.Text = string.Format("{0} ({1})", Properties.Resources.NewManualOrder, Properties.Resources.HistoryAbrev4);
            }
        }


        /// <summary>
        /// Only data rows get a menu; header rows (RowIndex below zero) get none. The clicked row
        /// and column are stored for the column report handler.
        /// </summary>
        private void dtgVo_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e) {

            //Dynamic Sub menus
            tsiReports.Text = Properties.Resources.ReportsTitle;


            if(e.RowIndex >= 0) {
                DataGridViewRow currentRow = dtgVo.Rows[e.RowIndex];
                IVirtualOrderItem currentVoi = (IVirtualOrderItem)currentRow.DataBoundItem;
                _contextMenuClickedVoItem = currentVoi;

                // Right-clicking an unselected row replaces the selection with that row, so the
                // menu acts on what was clicked; an existing multi-row selection is kept.
                if(!currentRow.Selected) {
                    dtgVo.ClearSelection();
                    dtgVo.Rows[e.RowIndex].Selected = true;
                }

                if(e.ColumnIndex >= 0) {
                    DataGridViewColumn column = dtgVo.Columns[e.ColumnIndex];
                    _contextMenuStripColumn = column.DataPropertyName;

                    //Dynamic SubMenus
                    string prop = column.DataPropertyName;

                    // The per-column reports item is hidden for every cell.
                    tsiReportsColumn.Visible = false;

                }
                // Copy and revert, and copy and complete, are disabled if any base leg of any
                // selected row uses the PortfolioUpdate strategy.
                bool anyPortUpd = false;
                foreach(DataGridViewRow row in dtgVo.SelectedRows) {
                    IVirtualOrderItem voi = (IVirtualOrderItem)row.DataBoundItem;
                    foreach(VirtualOrderItem bvoi in voi.BaseVoItems) {

                        UiStrategy strategy = bvoi.UiStrategy;

                        if(strategy == UiStrategy.PortfolioUpdate) {
                            anyPortUpd = true;
                        }
                    }
                }

                tsiCopyAndRevert.Enabled = !anyPortUpd;
                tsiCopyAndComplete.Enabled = !anyPortUpd;

                if(Config.User.ContextMenuDelay) {
                    // Fix for W7x64: context menu briefly shown and causes AccessViolation in Message.GetLParam, so we delay showing it.
                    ctxVoList.Enabled = false;
                    // The menu is attached but disabled. tmEnableVoCtx is started, and the menu
                    // stays disabled until something re-enables it.
                    tmEnableVoCtx.Start();
                } else {
                    ctxVoList.Enabled = true;
                }
                e.ContextMenuStrip = ctxVoList;
            }
            Log.Trace("FrmVoList.dtgVo_CellContextMenuStripNeeded() - RowIndex={0}", e.RowIndex);
        }
        #endregion


        private void btnBuy_Click(object sender, EventArgs e) {
            ShowOrderContextMenu(btnBuy, OrderSide.Buy);
        }

        private void btnSell_Click(object sender, EventArgs e) {
            ShowOrderContextMenu(btnSell, OrderSide.Sell);
        }

        private void btnNoSideDropdown_Click(object sender, EventArgs e) {
            ShowOrderContextMenu(btnNoSideDropdown, OrderSide.NoSide);
        }

        /// <summary>
        /// Stores the side before showing the algorithm menu, because the menu's click handler
        /// reads it from _contextMenuOrderSide. Without a loaded user config it only logs the
        /// error.
        /// </summary>
        private void ShowOrderContextMenu(Control control, OrderSide side) {
            if(Config.User == null) {
                Log.Error("No user config loaded when showing order context menu");
                return;
            }
            _contextMenuOrderSide = side;
            Utils.ShowContextMenu(control, AlgorithmOrderMenu.BuildAlgorithmMenu(VirtualOrderPrefsContextMenu_Clicked));
        }

        private void VirtualOrderPrefsContextMenu_Clicked(object sender, EventArgs e) {
            var menuItem = (ToolStripMenuItem)sender;
            var virtualOrderPreferences = (IQuickOrderNode)menuItem.Tag;
            // Entries with no strategy do nothing. The cash-carry portfolio update always opens as
            // a sell, whichever button opened the menu.
            if(virtualOrderPreferences.UiStrategy == UiStrategy.None) {
                return;
            } else {
                if(virtualOrderPreferences.UiStrategy == UiStrategy.PortfolioUpdateCashCarry) {
                    _contextMenuOrderSide = OrderSide.Sell;
                }
                OrderFormBuilder.ShowDialogUsingQuickOrderTemplate(virtualOrderPreferences, _contextMenuOrderSide, _context, this.GetTopLevelForm(), SetSelectedRobotOrder_NonUI);
            }
        }

        /// <summary>
        /// Asks RobotAlgoControl to cancel all selected robot orders in one call.
        /// </summary>
        private void CancelSelectedVos() {
            var vos = _voListMissLegOptions.GetSelectedVirtualOrderIds();
            var robotAlgoControl = _context.Get<RobotAlgoControl>();
            robotAlgoControl.AskCancel(vos);
        }


        private void tmiCancel_Click(object sender, EventArgs e) {
            Log.Trace("FrmVoList.tmiCancel_Click()");
            CancelSelectedVos();
        }

        #region btnPauseResumeExtension_Click
        /// <summary>
        /// Builds a fresh menu on each click. It lists pause entries (NotActive) and resume entries
        /// (Active), with the group matching the button's current option first, and ends with an
        /// on-hold item.
        /// </summary>
        private void btnPauseResumeExtension_Click(object sender, EventArgs e) {
            ContextMenuStrip ctx = new ContextMenuStrip();

            List<ToolStripItem> listitemsresume = GetToolStripItemsButtonExtension(VirtualOrderStatus.Active);
            List<ToolStripItem> listitemspause = GetToolStripItemsButtonExtension(VirtualOrderStatus.NotActive);
            if(_pauseButtonOption == PauseResumeOptions.Pause) {
                foreach(ToolStripItem t in listitemspause) {
                    ctx.Items.Add(t);
                }
                ctx.Items.Add(new ToolStripSeparator());
                foreach(ToolStripItem t in listitemsresume) {
                    ctx.Items.Add(t);
                }
            } else {
                foreach(ToolStripItem t in listitemsresume) {
                    ctx.Items.Add(t);
                }
                ctx.Items.Add(new ToolStripSeparator());
                foreach(ToolStripItem t in listitemspause) {
                    ctx.Items.Add(t);
                }
            }
            //b) OnHold on market option
            ToolStripMenuItem onHoldMenuItem = new ToolStripMenuItem();
            onHoldMenuItem.Image = global::LorraLin.Interface.Core.Properties.Resources.pause_and_close_button;
            onHoldMenuItem.Click += tsiOnHoldOnMarket_Click;
            // On-hold is enabled only when the robot client protocol version is at least 86.
            // Manual open orders are counted only for non-directional legs, and robot orders are
            // counted once per distinct id. The text warns when any directional leg is selected.
            if(ClientManager.RobotClient.ProtocolVersion >= 86) {
                int numSentOrders = 0;
                HashSet<long> robotOrderIds = new HashSet<long>();
                IList<VirtualOrderItem> bvois = _voListMissLegOptions.GetSelectedBaseVirtualOrderItems(true);
                bool anyDirectional = false;
                foreach(VirtualOrderItem bvoi in bvois) {
                    bool directional = Utils.IsDirectional2(bvoi.UiStrategy);
                    if(directional) {
                        anyDirectional = true;
                    }
                    if(!directional) {
                        numSentOrders += bvoi.ManualOpenOrders.Count;
                    }
                    if(bvoi.VirtualOrderIdValue.HasValue) {
                        robotOrderIds.Add(bvoi.VirtualOrderIdValue.Value);
                    }
                }
                onHoldMenuItem.Text = Properties.Resources.OnHoldOnMarketTitle + " (" + numSentOrders.ToString() + " " + Properties.Resources.RobotSentOrderAbrev8.ToLower() + ", " + robotOrderIds.Count.ToString() + " " + Properties.Resources.RobotOrders.ToLower();
                if(anyDirectional) {
                    onHoldMenuItem.Text += ", " + Properties.Resources.WontWorkForDirectionalOrders.ToLower();
                }
                // The closing parenthesis is appended last so the optional directional warning
                // stays inside it.
                onHoldMenuItem.Text += ")";
                onHoldMenuItem.Enabled = true;
            } else {
                onHoldMenuItem.Text = Properties.Resources.OnHoldOnMarketTitle;
                onHoldMenuItem.Enabled = false;
            }
            ctx.Items.Add(new ToolStripSeparator());
            ctx.Items.Add(onHoldMenuItem);

            Utils.ShowContextMenu(btnPauseResume, ctx);
        }
        #endregion btnPauseResumeExtension_Click

        #region btnCancelExtension_Click
        /// <summary>
        /// Lists only the Active-status extension entries, built fresh on each click, under the
        /// cancel button.
        /// </summary>
        private void btnCancelExtension_Click(object sender, EventArgs e) {
            ContextMenuStrip ctx = new ContextMenuStrip();

            List<ToolStripItem> listitems = GetToolStripItemsButtonExtension(VirtualOrderStatus.Active);
            foreach(ToolStripItem t in listitems) {
                ctx.Items.Add(t);
            }
            Utils.ShowContextMenu(btnCancel, ctx);
        }
        #endregion btnCancelExtension_Click
    }
}
