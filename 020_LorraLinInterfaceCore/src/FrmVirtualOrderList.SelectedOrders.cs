/*
 * Drives the virtual-order grid of a larger form. It switches catch-up event handlers on and off
 * as the server feed becomes up to date, and turns selected rows into item, order, symbol and
 * robot-order lists. It also assigns highlight colors, steps execution speed, and copies, pastes
 * or resends orders. Selection results are cached in _selectedVoItems and
 * _selectedExpandedVoItems, and color and menu code reuse those lists. Color and speed edits
 * change the underlying items and then republish them through
 * DataManager.VirtualOrders.AddOrUpdate so the grid repaints. Copy-and-resend clones a VO, clears
 * its identity fields and can shift its WorkDays before an order form opens.
 */
using Exchange = LorraLin.Fix.Exchange;
using EFMsgs;
using IxnoZa.Structures;
using IxnoZa.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using LorraLin.ClientServer;
using LorraLin.Fix;
using System.Threading;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        /// <summary>
        /// Toggles between catch-up and up-to-date modes. A false value shows the updating panel
        /// and subscribes the _UntilUpToDate handlers; a true value hides the panel and
        /// unsubscribes them. A call from a worker thread re-posts itself with BeginInvoke and
        /// returns, so everything below runs on the UI thread, where _context.Get is needed.
        /// </summary>
        void OnUpToDateChanged(bool value)
        {
            // Need UI Thread because Blocked mode will call _context.Get
            if (InvokeRequired)
            {
                BeginInvoke(new Deleg<bool>(OnUpToDateChanged), value);
                return;
            }

            // Protocol versions below 14 only hide the panel. They skip LoadHiddenVoIds and all
            // handler wiring.
            if (ClientManager.RobotClient.ProtocolVersion < 14)
            {
                pnlUpdating.Visible = false; return;
            }

            LoadHiddenVoIds();

            pnlUpdating.Visible = !value;

            // The server and FIX receivers are looked up from _context on every call. The -= in
            // one branch only matches the += of an earlier call if the context returns the same
            // receiver instances.
            var mngrServer = _context.Get<IServer>();
            EFFixReceiver mngrRecv = mngrServer.MessageReceiver;
            FixReceiver fixReceiver = _context.Get<FixReceiver>();

            if (value)
            {
                mngrRecv.SymbolInfo -= OnSymbolInfo_UntilUpToDate;
                mngrRecv.VirtualOrder -= OnVirtualOrder_UntilUpToDate;
                mngrRecv.RealOrder -= OnRealOrder_UntilUpToDate;
                mngrRecv.ClosePriceUpdate -= OnClosePriceUpdate_UntilUpToDate;
                mngrRecv.OpenPriceUpdate -= OnOpenPriceUpdate_UntilUpToDate;
                fixReceiver.SecurityList -= OnSecurityList_UntilUpToDate;

                // Once up to date, the non-push filter is forced on when DataManager reports no
                // push orders. It is only ever checked here, never cleared.
                if (!DataManager.HasPushOrders && !chkFilterNonPushOrders.Checked)
                {
                    chkFilterNonPushOrders.Checked = true;
                }
            }
            else
            {
                mngrRecv.SymbolInfo += OnSymbolInfo_UntilUpToDate;
                mngrRecv.VirtualOrder += OnVirtualOrder_UntilUpToDate;
                mngrRecv.RealOrder += OnRealOrder_UntilUpToDate;
                mngrRecv.ClosePriceUpdate += OnClosePriceUpdate_UntilUpToDate;
                mngrRecv.OpenPriceUpdate += OnOpenPriceUpdate_UntilUpToDate;
                fixReceiver.SecurityList += OnSecurityList_UntilUpToDate;

                // Runs the catch-up VirtualOrder handler once right away, with the server's Client
                // as sender and a null message, instead of waiting for the first incoming event.
                OnVirtualOrder_UntilUpToDate(mngrServer.Client, null);
            }

        }

        /// <summary>
        /// Keeps the data-sync callback cheap: it only raises _roAddedOrUpdatedSignal and does no
        /// grid or label work on the calling thread.
        /// </summary>
        void OnRoAddedOrUpdated(IDataSync<long, IRealOrderItem> sender, IRealOrderItem item)
        {
            _roAddedOrUpdatedSignal.Signal();
        }

        /// <summary>
        /// Refreshes the sent-orders preset label. The _UI suffix marks it as the UI-side
        /// counterpart of OnRoAddedOrUpdated.
        /// </summary>
        void OnRoAddedOrUpdated_UI()
        {
            UpdateSentOrdersPresetLabel();
        }

        void OnAfterRoAdded(object sender)
        {
            if (tsiAutoScroll.Checked)
            {
                // Auto-scroll is requested only when there is no notify processor, or when that
                // processor reports robot orders and sent orders as up to date. This avoids
                // scrolling while catch-up data is still arriving.
                if (_notifyProcessor == null || _notifyProcessor.RobotOrdersAndSentOrdersUpToDate)
                {
                    _roAutoScrollSignal.Signal();
                }
            }
        }

        /// <summary>
        /// From a non-UI thread this posts SetSelectedRobotOrder with BeginInvoke and returns at
        /// once. The caller neither waits nor learns whether a row matched.
        /// </summary>
        internal void SetSelectedRobotOrder_NonUI(IRobotOrder value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Deleg<IRobotOrder>(SetSelectedRobotOrder), value);
                return;
            }

            SetSelectedRobotOrders(SingleEnumerable.Create(value));
        }

        internal void SetSelectedRobotOrder(IRobotOrder value)
        {
            SetSelectedRobotOrders(SingleEnumerable.Create(value));
        }

        /// <summary>
        /// Selects every row whose RobotOrder is in value and returns whether any row matched. The
        /// old selection is cleared only when the first match is found, so a call with no matches
        /// leaves the selection untouched. Example: rows r0(B), r1(A), r2(A) with value {A} clears
        /// at r1, selects r1 and r2, puts the current cell on r1 column 0 and returns true.
        /// </summary>
        internal bool SetSelectedRobotOrders(IEnumerable<IRobotOrder> value)
        {
            // Loads value into a DictionarySet so each row's Contains check is a set lookup;
            // duplicate robot orders in value collapse into one.
            var robotOrders = new DictionarySet<IRobotOrder>();
            robotOrders.Set(value);

            DataGridViewRow firstRow = null;

            foreach (DataGridViewRow row in dtgVo.Rows)
            {
                var voItem = (IVirtualOrderItem)row.DataBoundItem;

                var robotOrder = voItem.RobotOrder;
                if (robotOrders.Contains(robotOrder))
                {
                    if (firstRow == null)
                    {
                        // If we found the first row, then deselect all others and fix CurrentCell
                        dtgVo.ClearSelection();
                        firstRow = row;
                    }
                    row.Selected = true;
                }
            }

            if (firstRow != null)
            {
                dtgVo.CurrentCell = firstRow.Cells[0];
            }

            return firstRow != null;
        }

        #region Properties
        /// <summary>
        /// Gathers the FullVirtualOrderId of each selected row into a HashSet. Rows that share an
        /// id count once, and the result keeps no order.
        /// </summary>
        ICollection<string> GetSelectedVirtualOrderFullIds()
        {
            var result = new HashSet<string>();
            foreach (DataGridViewRow row in dtgVo.SelectedRows)
            {
                var voItem = (IVirtualOrderItem)row.DataBoundItem;
                result.Add(voItem.FullVirtualOrderId);
            }
            return result;
        }

        /// <summary>
        /// Flattens the selection into VirtualOrder objects. A combined row contributes its own
        /// VirtualOrder plus Orders[1] onward, because Orders[0] is the parent already added.
        /// Nothing is de-duplicated, so one VO can appear once per selected row that carries it.
        /// </summary>
        IList<VirtualOrder> GetSelectedVirtualOrders(bool retrieveMultipleVosIfCombined)
        {
            var result = new List<VirtualOrder>();
            foreach (DataGridViewRow row in dtgVo.SelectedRows)
            {
                var voItem = (IVirtualOrderItem)row.DataBoundItem;
                if (voItem.VirtualOrder != null)
                {
                    result.Add(voItem.VirtualOrder);
                }
                if (voItem is CombineVirtualOrderItem combinedVoItem)
                {
                    // The first VO of a combined VO is its parent Vo (the one with the correct VirtualOrderId)
                    // We already added it to result, the rest are children VOs
                    IList<IVirtualOrderItem> orders = combinedVoItem.Orders;
                    for (int i = 1; i < orders.Count; i++)
                    {
                        result.Add(orders[i].VirtualOrder);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the unexpanded, grid-ordered selection. Unless exactly one row is selected it shows
        /// a warning box and returns null. It counts rows, not distinct VOs.
        /// </summary>
        IVirtualOrderItem GetSingleSelectedVoItem()
        {
            IList<IVirtualOrderItem> voItems = GetSelectedVoItems(false);

            if (voItems.Count > 1)
            {
                MessageBox.Show(this, "Por favor, selecione apenas 1 ordem alg.", "Múltiplas ordens alg. selecionadas", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            if (voItems.Count == 0)
            {
                MessageBox.Show(this, "Por favor, selecione 1 ordem alg.", "Nenhuma ordem alg. selecionada", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            return voItems[0];
        }

        /// <summary>
        /// Takes the single selected item, resolves its base item with
        /// DataManager.GetBaseVirtualOrderItemFor(voItem, 0) and returns that item's VirtualOrder.
        /// It returns null, with a log entry, when the selection is not a single row or no base
        /// item exists.
        /// </summary>
        VirtualOrder GetSingleSelectedVo()
        {
            IVirtualOrderItem voItem = GetSingleSelectedVoItem();
            if (voItem == null)
            {
                Log.Error("Null RobotOrder returned.");
                return null;
            }

            var baseVoItem = DataManager.GetBaseVirtualOrderItemFor(voItem, 0);

            if (baseVoItem == null)
            {
                Log.Error("No Base RobotOrder found for {0}.", baseVoItem);
                return null;
            }

            return baseVoItem.VirtualOrder;
        }

        /// <summary>
        /// Plain items add their Symbol. Composite items add each child's symbol, or only the first
        /// child's when useFirstInComposite is set. Rows of any other item type add nothing.
        /// Distinct is applied lazily over the local list.
        /// </summary>
        IEnumerable<string> GetSelectedVoSymbols(bool useFirstInComposite)
        {
            var symbols = new List<string>();
            foreach (DataGridViewRow row in dtgVo.SelectedRows)
            {
                var voItem = (IVirtualOrderItem)row.DataBoundItem;
                if (voItem is VirtualOrderItem simpleVoItem)
                {
                    symbols.Add(simpleVoItem.Symbol);
                }
                else if (voItem is CompositeVirtualOrderItem compositeVoItem)
                {
                    foreach (var childVoItem in compositeVoItem.Orders)
                    {
                        symbols.Add(childVoItem.Symbol);
                        if (useFirstInComposite) break;
                    }
                }
            }
            return symbols.Distinct();
        }

        /// <summary>
        /// Returns one of two cached views of the selection. With expandSelection, it takes the
        /// VirtualOrderIdValue of each selected row, skipping rows without one, and asks
        /// DataManager for every displayed item of those ids; selecting one row of an order
        /// therefore yields all of its rows. Without it, the selected rows come back in grid order.
        /// A cached list is returned as the same instance on later calls, so changing it changes
        /// the cache.
        /// </summary>
        List<IVirtualOrderItem> GetSelectedVoItems(bool expandSelection)
        {
            List<IVirtualOrderItem> result;
            if (expandSelection)
            {
                result = _selectedExpandedVoItems;
                if (result != null)
                {
                    return result;
                }

                var voIds = new HashSet<long>();
                foreach (DataGridViewRow row in dtgVo.SelectedRows)
                {
                    var voItem = (IVirtualOrderItem)row.DataBoundItem;
                    if (voItem.VirtualOrderIdValue.HasValue)
                    {
                        voIds.Add(voItem.VirtualOrderIdValue.Value);
                    }
                }

                result = new List<IVirtualOrderItem>(DataManager.GetDisplayedVirtualOrderItemsFor(voIds));
                _selectedExpandedVoItems = result;
            }
            else
            {
                result = _selectedVoItems;
                if (result != null)
                {
                    return result;
                }

                result = new List<IVirtualOrderItem>(dtgVo.SelectedRows.Count);

                DataGridViewSelectedRowCollection rows = dtgVo.SelectedRows;
                var orderedRows = new List<DataGridViewRow>(rows.Count);
                foreach (DataGridViewRow row in rows)
                {
                    orderedRows.Add(row);
                }
                // SelectedRows is not guaranteed to be in display order, so the rows are sorted by
                // Index. Row indices are non-negative, so the subtraction cannot overflow.
                // Example: rows selected as 5 then 2 come out as 2, 5.
                orderedRows.Sort((DataGridViewRow a, DataGridViewRow b) => a.Index - b.Index);

                foreach (DataGridViewRow row in orderedRows)
                {
                    var voItem = (IVirtualOrderItem)row.DataBoundItem;

                    result.Add(voItem);
                }
                _selectedVoItems = result;
            }

            return result;
        }

        /// <summary>
        /// Keeps the first item per VirtualOrderIdValue, in grid order. Items with no id all map to
        /// long.MinValue, so only the first id-less item survives. Example: ids [7, 7, 9, null,
        /// null] give [7, 9, first null]. The halved counts are only initial capacities.
        /// </summary>
        List<IVirtualOrderItem> GetSelectedUniqueVoItems()
        {
            var allSelected = GetSelectedVoItems(false);
            var voIdsAdded = new HashSet<long>(allSelected.Count / 2);
            var voItems = new List<IVirtualOrderItem>(allSelected.Count / 2);
            foreach (var voItem in allSelected)
            {
                if (voIdsAdded.Add(voItem.VirtualOrderIdValue ?? long.MinValue))
                {
                    voItems.Add(voItem);
                }
            }
            return voItems;
        }

        /// <summary>
        /// Collects the distinct robot orders behind the selected rows; DictionarySet.Set drops
        /// repeats.
        /// </summary>
        ICollection<IRobotOrder> GetSelectedRobotOrders()
        {
            var result = new DictionarySet<IRobotOrder>();
            foreach (DataGridViewRow row in dtgVo.SelectedRows)
            {
                var voItem = (IVirtualOrderItem)row.DataBoundItem;
                result.Set(voItem.RobotOrder);
            }
            return result;
        }
        #endregion

        #region Events
        /// <summary>
        /// Compares the old and new item and adds fading highlights for changes in quantity, market
        /// coefficient and selection coefficient, each gated by its own user setting. Nothing
        /// happens without a user config. A quantity change from a null or empty previous value is
        /// not highlighted, so the first fill does not flash.
        /// </summary>
        void OnVoItemUpdated(object sender, int rowIndex, IVirtualOrderItem prevItem, IVirtualOrderItem newItem)
        {
            if (Config.User == null)
            {
                return;
            }

            if (Config.User.HighlightVirtualOrderQtyChange)
            {
                // ConfAccumQty is compared as text, so any change in its string form counts as a
                // change.
                if (prevItem.ConfAccumQty != newItem.ConfAccumQty)
                {
                    if (!string.IsNullOrEmpty(prevItem.ConfAccumQty))
                    {
                        if (!Config.User.HighlightVirtualOrderQtyChangeFullRow)
                        {
                            _voHighlight.AddFading(colQty.Index, rowIndex, Color.LimeGreen, Config.User.HighlightVirtualOrderQtyChangeTime);
                        }
                        else
                        {
                            // The full-row setting passes -1 instead of the quantity column index.
                            _voHighlight.AddFading(-1, rowIndex, Color.LimeGreen, Config.User.HighlightVirtualOrderQtyChangeTime);
                        }
                    }
                }
            }

            if (Config.User.HighlightVirtualOrderMarketCoefChange && prevItem.MarketCoef != newItem.MarketCoef)
                _voHighlight.AddFading(colMarketCoef.Index, rowIndex, Color.Gold, Config.User.HighlightVirtualOrderMarketCoefChangeTime);

            if (Config.User.HighlightVirtualOrderSelCoefChange && prevItem.SelCoef != newItem.SelCoef)
                _voHighlight.AddFading(colSelCoef.Index, rowIndex, Color.Gold, Config.User.HighlightVirtualOrderSelCoefChangeTime);
        }

        /// <summary>
        /// Draws a silver line at the bottom of each cell whose next row belongs to a different
        /// VirtualOrderIdValue, which visually groups the rows of one order. Nullable comparison
        /// treats null and a value as different and null and null as equal. Example: rows with ids
        /// 4, 4, 6 give a line under row 1 only; the last row never gets one.
        /// </summary>
        void dtgVo_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                return; // Header row
            }

            Graphics graphics = e.Graphics;

            var voItem = (IVirtualOrderItem)dtgVo.Rows[e.RowIndex].DataBoundItem;

            IVirtualOrderItem nextVoItem = null;
            if (e.RowIndex < dtgVo.Rows.Count - 1)
            {
                nextVoItem = (IVirtualOrderItem)dtgVo.Rows[e.RowIndex + 1].DataBoundItem;
            }

            if (nextVoItem != null && nextVoItem.VirtualOrderIdValue != voItem.VirtualOrderIdValue)
            {
                // Setting Handled suppresses default painting, so background and content are
                // painted here first. The line is drawn at Bottom - 1 so it stays inside the cell
                // bounds.
                e.PaintBackground(e.CellBounds, true);
                e.PaintContent(e.CellBounds);

                using (var pen = new Pen(Color.Silver))
                {
                    graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
                }
                
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears the color on the expanded selection, so every row of each selected order is
        /// affected, then republishes every item so all their rows repaint.
        /// </summary>
        void tsiClearColor_Click(object sender, EventArgs e)
        {
            var voItems = GetSelectedVoItems(true);

            foreach (var voItem in voItems)
            {
                AssignColor(voItem, null);
            }

            // Update all items, to spread the color updates
            foreach (var voItem in voItems)
            {
                DataManager.VirtualOrders.AddOrUpdate(voItem);
            }
        }

        /// <summary>
        /// Asks the user for a color and rejects one whose BackColor already exists among the
        /// user's HighlightColors. Text color comes from HSL brightness: above 0.45 gives black
        /// text, otherwise white. Example: yellow (255,255,0) has brightness 0.5 and gets black
        /// text; navy (0,0,128) has about 0.25 and gets white text.
        /// </summary>
        void tsiNewColor_Click(object sender, EventArgs e)
        {
            ColorDialog colorDlg = new ColorDialog();
            var dlgResult = colorDlg.ShowDialog(this);
            if (dlgResult != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            var color = colorDlg.Color;

            // Check if already exists the same background color, if so, just quit
            var colors = Config.User.HighlightColors;
            for (int i = 0; i < colors.Count; i++)
            {
                var recent = colors[i];
                if (recent.BackColor == color)
                {
                    MessageBox.Show(this, Resources.ColorIsAlreadyCreated, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            var brightness = color.GetBrightness();
            Color fontColor;
            if (brightness > 0.45f)
            {
                fontColor = Color.Black;
            }
            else
            {
                fontColor = Color.White;
            }
            var recentColor = new HighlightInfo(color, fontColor);
            colors.Add(recentColor);
            // Writes the modified list back through the property setter after adding the new
            // entry.
            Config.User.HighlightColors = colors;

            AssignColorToSelectedItems(recentColor);
        }

        /// <summary>
        /// Removes entries from the top until it reaches tsiNewColor or tsiColorSep, discarding the
        /// color items inserted on the previous opening. The loop requires one of those two items
        /// to be in the collection. The check mark follows the first selected item in grid order.
        /// </summary>
        void tsiColor_DropDownOpening(object sender, EventArgs e)
        {
            // Delete previously added items
            while (true)
            {
                var item = tsiColor.DropDownItems[0];
                if (item == tsiNewColor || item == tsiColorSep)
                {
                    break;
                }
                tsiColor.DropDownItems.RemoveAt(0);
            }

            HighlightInfo markHi = null;
            var voItems = GetSelectedVoItems(false);
            if (voItems.Count > 0)
            {
                markHi = voItems[0].HighlightInfo;
            }

            AddColorMenuItems(tsiColor.DropDownItems, markHi, OnAssignColorClick);
        }

        /// <summary>
        /// Inserts one item per saved color at positions 0 to n-1, ahead of any fixed items, or
        /// appends when the collection is shorter. Labels are numbered from 1. Each Tag holds the
        /// HighlightInfo for the click handler. A null clickEvent, as used by the edit menu, leaves
        /// the items without a click handler.
        /// </summary>
        void AddColorMenuItems(ToolStripItemCollection items, HighlightInfo markHi, EventHandler clickEvent)
        {
            var colors = Config.User.HighlightColors;
            for (int i = 0; i < colors.Count; i++)
            {
                HighlightInfo hi = colors[i];
                var toolStripItem = new ToolStripMenuItem();

                toolStripItem.Text = string.Format("{0} {1}", Resources.Color, i + 1);
                toolStripItem.Tag = hi;
                toolStripItem.ForeColor = hi.ForeColor;
                toolStripItem.BackColor = hi.BackColor;

                toolStripItem.Click += clickEvent;
                if (markHi != null && markHi.Equals(hi))
                {
                    toolStripItem.Checked = true;
                }

                if (items.Count > i)
                {
                    items.Insert(i, toolStripItem);
                }
                else
                {
                    items.Add(toolStripItem);
                }
            }
        }

        void OnAssignColorClick(object sender, EventArgs e)
        {
            var tsi = (ToolStripMenuItem)sender;
            var hi = (HighlightInfo)tsi.Tag;

            AssignColorToSelectedItems(hi);
        }

        /// <summary>
        /// Holds the VirtualOrders SyncRoot lock across both loops, so other writers that take the
        /// same lock cannot interleave between setting the colors and republishing the items.
        /// </summary>
        void AssignColorToSelectedItems(HighlightInfo hi)
        {
            using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
            {
                var voItems = GetSelectedVoItems(true);
                foreach (var voItem in voItems)
                {
                    AssignColor(voItem, hi);
                }

                // Update all items, to spread the color updates
                foreach (var voItem in voItems)
                {
                    DataManager.VirtualOrders.AddOrUpdate(voItem);
                }

                Log.Trace("Assigned Color (forecolor: {0} / backcolor: {1}) to {2} selected VoItems.", hi.ForeColor, hi.BackColor, voItems.Count);
            }
        }

        /// <summary>
        /// Applies a color recursively. A composite item colors all of its children. A combined
        /// item colors only Orders[0], the parent that carries the real id. A plain item stores the
        /// color on itself and registers it with DataManager under RobotIdAndVirtualOrderId. Cases
        /// are tested top to bottom, and any other item type is ignored.
        /// </summary>
        void AssignColor(IVirtualOrderItem item, HighlightInfo hi)
        {
            switch (item)
            {
                case CompositeVirtualOrderItem combVoItem:
                    {
                        foreach (var voItem in combVoItem.Orders)
                        {
                            AssignColor(voItem, hi);
                        }
                        break;
                    }
                case CombineVirtualOrderItem combVoItem:
                    {
                        // The first of the combined is the parent of the children (the one with the correct VirtualOrderId)
                        if (combVoItem.Orders.Count > 0)
                        {
                            AssignColor(combVoItem.Orders[0], hi);
                        }
                        break;
                    }
                case VirtualOrderItem voItem:
                    {
                        voItem.HighlightInfo = hi;
                        DataManager.AddVoHighlightInfo(voItem.RobotIdAndVirtualOrderId, hi);
                        break;
                    }
            }
        }

        /// <summary>
        /// Rebuilds the edit menu from scratch on every opening, with no check mark and no click
        /// handlers.
        /// </summary>
        void tsiEditColor_DropDownOpening(object sender, EventArgs e)
        {
            tsiEditColor.DropDownItems.Clear();

            AddColorMenuItems(tsiEditColor.DropDownItems, null, null);
        }

        void tmiMakeSlower_Click(object sender, EventArgs e)
        {
            MakeSlower();
        }

        void btnMakeSlower_Click(object sender, EventArgs e)
        {
            MakeSlower();
        }

        void tmiMakeFaster_Click(object sender, EventArgs e)
        {
            MakeFaster();
        }

        void btnMakeFaster_Click(object sender, EventArgs e)
        {
            MakeFaster();
        }

        void MakeSlower()
        {
            ChangeVoSpeed(VirtualOrderStatus.ExecutingSlower);
        }

        void MakeFaster()
        {
            ChangeVoSpeed(VirtualOrderStatus.ExecutingFaster);
        }

        /// <summary>
        /// Sends one VirtualExecReport with only Status set, for the ids selected in
        /// _voListMissLegOptions rather than in dtgVo. Locally, each base item's VirtualOrderSpeed
        /// moves one step within the range -3 to 3. Example: faster at 2 gives 3; faster at 3 stays
        /// 3; slower at -3 stays -3. The displayed items of each id are then republished. The
        /// message is sent after the lock is released.
        /// </summary>
        void ChangeVoSpeed(VirtualOrderStatus status)
        {
            // Call it Update, but no fields will be change
            var changeSpeedMsg = new VirtualExecReport();
            changeSpeedMsg.Status = status;

            ICollection<long> voIds = _voListMissLegOptions.GetSelectedVirtualOrderIds();

            using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
            {
                foreach (long voId in voIds)
                {
                    bool anySpeedChanged = true;
                    foreach (var baseVoItem in DataManager.GetBaseVirtualOrderItemsFor(voId))
                    {
                        if (baseVoItem.VirtualExecReport != null) // nunca foi combinada, é só para efeitos de UI
                        {
                            var speed = baseVoItem.VirtualExecReport.VirtualOrderSpeed;
                            if (status == VirtualOrderStatus.ExecutingFaster)
                            {
                                if (speed < 3)
                                {
                                    speed++;
                                }
                            }
                            else if (status == VirtualOrderStatus.ExecutingSlower)
                            {
                                if (speed > -3)
                                {
                                    speed--;
                                }
                            }
                            if (baseVoItem.VirtualExecReport.VirtualOrderSpeed != speed)
                            {
                                baseVoItem.VirtualExecReport.VirtualOrderSpeed = speed;
                                anySpeedChanged = true;
                            }
                        }
                    }

                    if (anySpeedChanged)
                    {
                        // Stupid DataGridView ... doesn't update without this brute force
                        foreach (IVirtualOrderItem item in DataManager.GetDisplayedVirtualOrderItemsFor(voId))
                        {
                            DataManager.VirtualOrders.AddOrUpdate(item);
                        }
                    }
                }
            }

            // The server receives only the status, not the locally adjusted speed numbers.
            var mngr = _context.Get<RobotAlgoControl>();
            mngr.SendMessage(changeSpeedMsg, voIds);
        }

        void tsiCopyAndResend_Click(object sender, EventArgs e)
        {
            ShowCopyAndResend();
        }

        void tsiCopyAndRevert_Click(object sender, EventArgs e)
        {
            ShowResendVo(ResendMode.Revert);
        }

        void tsiCopyAndComplete_Click(object sender, EventArgs e)
        {
            ShowResendVo(ResendMode.Complete);
        }
        void tsiCopyOrderParams_Click(object sender, EventArgs e)
        {
            var voItem = GetSingleSelectedVoItem();
            if (voItem == null)
            {
                return;
            }

            var baseVoItem = DataManager.GetBaseVirtualOrderItemFor(voItem, 0);

            if (baseVoItem == null)
            {
                Log.Error("No Base RobotOrder found for {0}.", voItem);
                return;
            }

            var msg = new EFVirtualOrderMsg(baseVoItem.VirtualOrder);
            var msgText = msg.ToString();
            msgText = msgText.Replace('\u0001', '|');

            Clipboard.SetText(msgText);
        }

        void tsiPasteOrderParams_Click(object sender, EventArgs e)
        {
            try
            {
                string txt = Clipboard.GetText();
                if (!txt.Contains('\u0001') && txt.Contains("|"))
                {
                    txt = txt.Replace('|', '\u0001');
                }
                var efMsg = new EFMsg(txt);
                var msg = new EFVirtualOrderMsg(efMsg);
                OpenTicketForNewOrder(msg.VirtualOrder, null, DataManager.ClOrdIdActions.Paste);
            }
            catch (Exception ex)
            {
                string msgBoxText = Resources.Error + ":" + Environment.NewLine + Environment.NewLine + ex.PrintException();
                MessageBox.Show(this, msgBoxText, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Prepares a cloned VO for resending by zeroing VirtualOrderID and clearing PushID, AuthID
        /// and ClOrdID. WorkDays adjustment is offered only when some WorkDays entry is positive
        /// and the last work date, ChangeDateTime or else CreateDateTime, is not today. It returns
        /// false only when the dialog is cancelled. When both dates are MinValue, a warning naming
        /// the original id is shown and true is still returned.
        /// </summary>
        bool ConfigureCopiedVo(VirtualOrder vo)
        {
            var origVoId = vo.OrigVirtualOrderID;
            string strVoId = origVoId.ToString();

            vo.VirtualOrderID = 0;
            vo.PushID = null;
            vo.AuthID = null;
            vo.ClOrdID = null;

            if (vo.WorkDays.Any(d => d > 0))
            {
                var prevWorkDate = vo.ChangeDateTime.Date == DateTime.MinValue ? vo.CreateDateTime.Date : vo.ChangeDateTime.Date;
                var nowDate = _context.Get<ITimeSource>().GetCurrentDateTime().Date;
                if (prevWorkDate != nowDate)
                {
                    if (prevWorkDate != DateTime.MinValue)
                    {
                        // Ask user to adjust WorkDays
                        var allDays = vo.Symbols.Count > 0 && vo.Symbols.All(s => FeedDataMngr.GetExchangeBySymbol(s) == Exchange.Spot);
                        var daysDiff = WorkDays.computeAllDaysBetweenDates(prevWorkDate, nowDate);
                        var workingDaysDiff = WorkDays.computeWorkingDaysBetweenDates(prevWorkDate, nowDate);

                        var frm = new FrmMultiOptionMessageBox();
                        frm.Title = FrmMain.Instance.Text;
                        frm.MainText = string.Format(Resources.UpdateWorkDaysDialog + Environment.NewLine + Resources.WouldLikeToAdjust, prevWorkDate.ToShortDateString());

                        string msg;
                        List<int> adjustedWdays;
                        AdjustWorkDays(vo, isWorkDay: true, out msg, out adjustedWdays);
                        frm.AddOption(Resources.AdjustUsingWorkDays, msg, adjustedWdays);
                        if (daysDiff != workingDaysDiff && !allDays)
                        {
                            AdjustWorkDays(vo, isWorkDay: false, out msg, out adjustedWdays);
                            frm.AddOption(Resources.AdjustUsingCalendarDays, msg, adjustedWdays);
                        }
                        frm.AddOption(Resources.DoNotAdjust, null, null);

                        var dlgResult = frm.ShowDialog();
                        if (dlgResult == DialogResult.Cancel)
                        {
                            return false;
                        }

                        // The Do Not Adjust option carries null user data, which leaves WorkDays
                        // unchanged.
                        var selUserData = frm.SelectedItemUserData;
                        if (selUserData != null)
                        {
                            var selAdjustedWorkDays = (List<int>)selUserData;
                            // Copies the chosen values element by element over vo.WorkDays.Count,
                            // so the adjusted list must be at least that long.
                            for (int i = 0; i < vo.WorkDays.Count; i++)
                            {
                                vo.WorkDays[i] = selAdjustedWorkDays[i];
                            }
                        }
                    }
                    else
                    {
                        FrmMain.Instance.ShowMsgBox_UI(MessageBoxButtons.OK, MessageBoxIcon.Warning, Resources.FailureOnAdjustWorkDays, strVoId);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the item's VO, runs ConfigureCopiedVo on the copy and opens a new order form. It
        /// stops without showing anything when the VO is null, which is logged, or when the
        /// adjustment dialog is cancelled. NewVirtualOrder runs after ImportVirtualOrder, the
        /// Resend ClOrdId is set after that, and ConfigureCopiedVoFrmOrder then receives both the
        /// copy and the source VO.
        /// </summary>
        void ShowCopyAndResendSingle(IVirtualOrderItem voItem)
        {
            Log.Trace("User clicked CopyAndResend context menu - VO: {0}", voItem);

            if (voItem.VirtualOrder == null)
            {
                Log.Error("Invalid null VO on selected Robot Order.");
                return;
            }

            var vo = new VirtualOrder(voItem.VirtualOrder);

            if (!ConfigureCopiedVo(vo))
            {
                return;
            }

            var frmOrder = OrderFormBuilder.BuildFrmOrder(null, _context);
            CheckRemoveOrderId(frmOrder, vo);
            frmOrder.ImportVirtualOrder(vo, false);

            frmOrder.NewVirtualOrder();
            frmOrder.ClOrdIdOnNextSend = DataManager.GenerateClOrdId(DataManager.ClOrdIdActions.Resend);
            ConfigureCopiedVoFrmOrder(frmOrder, vo, voItem.VirtualOrder);

            // When an active order form exists, its hidden controls are loaded, the size is
            // updated and it is made visible before the outer form is shown and its top-level form
            // is passed to WindowManager.
            if (frmOrder.ActiveOrderForm != null)
            {
                frmOrder.ActiveOrderForm.LoadInterfaceInvisibleControls();
                frmOrder.ForceUpdateSize();
                frmOrder.ActiveOrderForm.Visible = true;
            }
            frmOrder.Show();
            WindowManager.Show(frmOrder.GetTopLevelForm());
        }
        #endregion
    }
}
