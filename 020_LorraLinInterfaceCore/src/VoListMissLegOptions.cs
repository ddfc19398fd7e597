/*
 * Builds the text, icons and visibility of the pending-leg items on the virtual order grid's
 * context menu, based on which rows are selected and the manual open orders (pending legs) under
 * them. Assigning DtgVo and VirtualOrderListContextMenu hooks the grid and menu events, and every
 * menu item property must be assigned before the grid raises its first context-menu request,
 * because the handlers use those fields without null checks. Each request rebuilds two order
 * lists, one from the selected items and one from every base item of the selected virtual order
 * ids, then calls UpdatePendingLegResolutionItems. That method stores the clicked item, price
 * increment, sign and common side in fields. The all-pending-legs submenu reads those fields when
 * it opens.
 */
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace LorraLin.Interface.Core
{
    internal class VoListMissLegOptions
    {
        private LorraLin.Common.Utils.IRegistry _context;
        // VO context menu
        private LorraLin.Interface.Core.Feeding.CompSubscription _ctxVoSubscription;
        /// <summary>
        /// Assigned through VirtualOrderListContextMenu, whose setter subscribes to the strip's
        /// Closed event and to the drop-down of its all-pending-legs item.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip _virtualOrderListContextMenu;
        private System.Windows.Forms.ToolStripMenuItem _tsiShowPendingLegDialog;

        // Pending Leg Change Menu Items
        private System.Windows.Forms.ToolStripMenuItem _tsiChangePendingLegLast;
        private System.Windows.Forms.ToolStripMenuItem _tsiChangePendingLegCurSide;
        private System.Windows.Forms.ToolStripMenuItem _tsiChangePendingLegOtherSide;
        private System.Windows.Forms.ToolStripMenuItem _tsiChangePendingLegInc;
        private System.Windows.Forms.ToolStripMenuItem _tsiChangePendingLegDec;
        private System.Windows.Forms.ToolStripMenuItem _tsiChangePendingLegNoChange;
        private System.Windows.Forms.ToolStripMenuItem _tsiChangePendingLegOptionsAbove;


        private System.Windows.Forms.ToolStripMenuItem _tsiChangeAllPendingLegsLast;
        private System.Windows.Forms.ToolStripMenuItem _tsiChangeAllPendingLegsOtherSide;
        private System.Windows.Forms.ToolStripMenuItem _tsiChangeAllPendingLegsCurSide;
        private System.Windows.Forms.ToolStripMenuItem _tsiChangeAllPendingLegs;
        private System.Windows.Forms.ToolStripMenuItem _tsiChangeAllPendingLegsInc;
        private System.Windows.Forms.ToolStripMenuItem _tsiChangeAllPendingLegsDec;

        /// <summary>
        /// Sign shown before the increment on the all-legs increment item: "+", "-" or "±".
        /// UpdatePendingLegResolutionItems sets it and OnAllPendingLegsItem_DropDownOpening reads
        /// it.
        /// </summary>
        private string _incSign = "";
        /// <summary>
        /// float.MinValue means no increment has been read yet, and float.MaxValue means the
        /// selected items have different minimum price increments. In both cases no increment
        /// suffix is shown.
        /// </summary>
        private float _pxInc = float.MinValue;
        private System.Windows.Forms.DataGridView _dtgVo;
        /// <summary>
        /// Pending orders of the selected rows, with composite rows expanded to their base
        /// children. It is cleared and refilled on every context-menu request.
        /// </summary>
        private List<RealOrderItem> _pendingLegMenuOrders = new List<RealOrderItem>();
        /// <summary>
        /// Pending orders of every base item of the selected virtual order ids, which can include
        /// legs in rows that are not selected. It is refilled on every context-menu request.
        /// </summary>
        private List<RealOrderItem> _pendingLegAllLegsMenuOrders = new List<RealOrderItem>();
        /// <summary>
        /// Row item the menu was opened for, meaning the clicked row or else the first selected
        /// row. It is kept for the all-legs drop-down, which does nothing while this is null.
        /// </summary>
        private IVirtualOrderItem _voItem0;
        /// <summary>
        /// Side shared by every order in _pendingLegAllLegsMenuOrders, or NONE when they differ. It
        /// selects the "take best" wording in the all-legs drop-down.
        /// </summary>
        private IxnoZa.Structures.OrderSide _allLegsSide;
        public IRegistry Context { get => _context; set => _context = value; }
        #region VO Context Menu

        /// <summary>
        /// The setter hooks events only for a non-null strip. It looks up the all-pending-legs item
        /// by its Name so the submenu text can be refreshed when the submenu opens.
        /// </summary>
        public ContextMenuStrip VirtualOrderListContextMenu
        {
            get
            {
                return _virtualOrderListContextMenu;
            }
            set
            {
                _virtualOrderListContextMenu = value;
                if (value != null)
                {
                    value.Closed += ctxVirtualOrderList_Closed;

                    // IndexOfKey matches the item's Name, and only among the strip's top-level
                    // items, so the item must sit directly on the menu. When it is missing or has
                    // the wrong type, an error is logged and the submenu text is never refreshed.
                    int i = value.Items.IndexOfKey("tsiChangeAllPendingLegs");
                    if (i != -1)
                    {
                        ToolStripMenuItem m = value.Items[i] as ToolStripMenuItem;
                        if (m != null)
                        {
                            m.DropDownOpening += OnAllPendingLegsItem_DropDownOpening;
                        }
                        else
                        {
                            LorraLin.Logging.Log.Error("All pending legs item has wrong type");
                        }
                    }
                    else
                    {
                        Log.Error("All pending legs item not found on menu");
                    }
                }
            }
        }

        /// <summary>
        /// Each menu item property stores the item the handlers update. None is checked for null,
        /// so every one must be set before the first right-click on the grid.
        /// </summary>
        public ToolStripMenuItem TsiShowPendingLegDialog { get => _tsiShowPendingLegDialog;
                                                           set => _tsiShowPendingLegDialog = value; }
        public ToolStripMenuItem TsiChangePendingLegInc { get => _tsiChangePendingLegInc;
                                                          set => _tsiChangePendingLegInc = value; }
        public ToolStripMenuItem TsiChangePendingLegDec { get => _tsiChangePendingLegDec;
                                                          set => _tsiChangePendingLegDec = value; }
        public ToolStripMenuItem TsiChangePendingLegNoChange { get => _tsiChangePendingLegNoChange;
                                                               set => _tsiChangePendingLegNoChange = value; }
        public ToolStripMenuItem TsiChangePendingLegCurSide { get => _tsiChangePendingLegCurSide;
                                                              set => _tsiChangePendingLegCurSide = value; }
        public ToolStripMenuItem TsiChangePendingLegOtherSide { get => _tsiChangePendingLegOtherSide;
                                                                set => _tsiChangePendingLegOtherSide = value; }
        public ToolStripMenuItem TsiChangePendingLegLast { get => _tsiChangePendingLegLast;
                                                           set => _tsiChangePendingLegLast = value; }
        public ToolStripMenuItem TsiChangePendingLegOptionsAbove { get => _tsiChangePendingLegOptionsAbove;
                                                                   set => _tsiChangePendingLegOptionsAbove = value; }

        // all pending legs

        public ToolStripMenuItem TsiChangeAllPendingLegsLast { get => _tsiChangeAllPendingLegsLast;
                                                               set => _tsiChangeAllPendingLegsLast = value; }
        public ToolStripMenuItem TsiChangeAllPendingLegsOtherSide { get => _tsiChangeAllPendingLegsOtherSide;
                                                                    set => _tsiChangeAllPendingLegsOtherSide = value; }

        public ToolStripMenuItem TsiChangeAllPendingLegsCurSide { get => _tsiChangeAllPendingLegsCurSide;
                                                                  set => _tsiChangeAllPendingLegsCurSide = value; }



        public ToolStripMenuItem TsiChangeAllPendingLegs { get => _tsiChangeAllPendingLegs; set => _tsiChangeAllPendingLegs = value; }
        public ToolStripMenuItem TsiChangeAllPendingLegsInc { get => _tsiChangeAllPendingLegsInc;
                                                              set => _tsiChangeAllPendingLegsInc = value; }
        public ToolStripMenuItem TsiChangeAllPendingLegsDec { get => _tsiChangeAllPendingLegsDec;
                                                              set => _tsiChangeAllPendingLegsDec = value; }

        /// <summary>
        /// The setter subscribes the grid's CellContextMenuStripNeeded event, which drives every
        /// menu update in this class.
        /// </summary>
        public DataGridView DtgVo
        {
            get
            {
                return _dtgVo;
            }
            set
            {
                _dtgVo = value;
                if (value != null)
                {
                    value.CellContextMenuStripNeeded += dtgVo_CellContextMenuStripNeeded;
                }
            }
        }

        public Form Frm { set { } }


        internal List<RealOrderItem> PendingLegMenuOrders => _pendingLegMenuOrders;
        internal List<RealOrderItem> PendingLegAllLegsMenuOrders => _pendingLegAllLegsMenuOrders;

        /// <summary>
        /// Returns each selected virtual order id once, using the first selected row that carries
        /// it. The result is ordered by the default comparison of the (row index, id) pairs.
        /// </summary>
        public ICollection<long> GetSelectedVirtualOrderIds()
        {
            //  get all ids and sort them by row index so the list stays consistent between calls
            List<tuple<int, long>> all = new List<tuple<int, long>>();
            DictionarySet<long> dict = new DictionarySet<long>();
            foreach (DataGridViewRow r in _dtgVo.SelectedRows)
            {
                // Every selected row must be bound to an IVirtualOrderItem that has an id. A null
                // id makes .Value throw InvalidOperationException.
                IVirtualOrderItem o = (IVirtualOrderItem)r.DataBoundItem;

                long voId = o.VirtualOrderIdValue.Value;

                if (!dict.Contains(voId))
                {
                    all.Add(tuple.Make(r.Index, voId));
                    dict.Set(voId);
                }
            }
            // SelectedRows enumerates rows in selection order, not grid order, so sorting the
            // pairs keeps the result stable across calls.
            all.Sort();
            List<long> result = new List<long>(all.Count);
            foreach (tuple<int, long> t in all)
            {
                result.Add(t.Second);
            }
            return result;
        }

        /// <summary>
        /// For each distinct selected virtual order with more than one symbol, the order is
        /// ungrouped and then regrouped in the mapper with showNumLegs as the leg count.
        /// </summary>
        public void GetSelectedVirtualOrderIdsAndGroup(int showNumLegs)
        {
            List<tuple<int, long>> all = new List<tuple<int, long>>();
            DictionarySet<long> dict = new DictionarySet<long>();
            List<long> ids = new List<long>();
            foreach (DataGridViewRow r in _dtgVo.SelectedRows)
            {
                IVirtualOrderItem vo = (IVirtualOrderItem)r.DataBoundItem;

                long voId = vo.VirtualOrderIdValue.Value;

                if (!dict.Contains(voId))
                {
                    IxnoZa.Structures.VirtualOrder o = DataManager.GetVirtualOrder(voId);
                    // Orders that DataManager cannot find, and orders with a single symbol, are
                    // left as they are.
                    if (o != null && o.Symbols.Count > 1)
                    {
                        DataManager.VirtualOrderMapper.UngroupOrder(voId);
                        DataManager.VirtualOrderMapper.GroupOrder(voId, showNumLegs);
                        // The id is marked only after regrouping, so a second selected row of the
                        // same order does not regroup it again.
                        dict.Set(voId);
                    }
                }
            }
        }

        /// <summary>
        /// With expandSelection, the distinct ids of the selected rows are resolved through
        /// DataManager into all their base items, so unselected legs of a selected order are
        /// included. Without it, only the selected rows are used: plain items as they are, and
        /// composites replaced by their base children. No order is kept across the two branches.
        /// </summary>
        public IList<VirtualOrderItem> GetSelectedBaseVirtualOrderItems(bool expandSelection)
        {
            List<VirtualOrderItem> result = new List<VirtualOrderItem>();
            if (expandSelection)
            {
                HashSet<long> dict = new HashSet<long>();
                foreach (DataGridViewRow r in _dtgVo.SelectedRows)
                {
                    IVirtualOrderItem o = (IVirtualOrderItem)r.DataBoundItem;
                    // Rows without a virtual order id are skipped here, unlike in
                    // GetSelectedVirtualOrderIds.
                    if (o.VirtualOrderIdValue.HasValue)
                        dict.Add(o.VirtualOrderIdValue.Value);
                }
                result.AddRange(DataManager.GetBaseVirtualOrderItemsFor(dict));
            }
            else
            {
                // Nothing in this branch removes duplicates, and rows that are neither
                // VirtualOrderItem nor CompositeVirtualOrderItem add nothing.
                foreach (DataGridViewRow r in _dtgVo.SelectedRows)
                {
                    IVirtualOrderItem o = (IVirtualOrderItem)r.DataBoundItem;
                    VirtualOrderItem voi0 = o as VirtualOrderItem;
                    if (voi0 != null)
                    {
                        result.Add(voi0);
                    }
                    else
                    {
                        CompositeVirtualOrderItem ci = o as CompositeVirtualOrderItem;
                        if (ci != null)
                        {
                            result.AddRange(ci.GetBaseChildItems());
                        }
                    }
                }
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Runs on every right-click in the grid. It refills both pending-order lists and sums
        /// their open quantities, updates the two header items, and then updates the resolution
        /// items for the clicked row.
        /// </summary>
        private void dtgVo_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            // determine if any order has a missing leg
            int missLegTotalOpenQty = 0;
            // Narrow selection, holding only the selected rows and the children of selected
            // composites, feeds the "options below" header and the per-order items.
            IList<VirtualOrderItem> sel = GetSelectedBaseVirtualOrderItems(false);
            _pendingLegMenuOrders.Clear();
            foreach (VirtualOrderItem i in sel)
            {
                foreach (RealOrderItem r in i.ManualOpenOrders)
                {
                    missLegTotalOpenQty += r.OpenQty;
                    _pendingLegMenuOrders.Add(r);
                }
            }

            int missLegTotalOpenQty2 = 0;
            _pendingLegAllLegsMenuOrders.Clear();
            // Expanded selection, holding every base item of the selected ids, feeds the
            // all-pending-legs item.
            foreach (VirtualOrderItem i in GetSelectedBaseVirtualOrderItems(true))
            {
                foreach (RealOrderItem r in i.ManualOpenOrders)
                {
                    missLegTotalOpenQty2 += r.OpenQty;
                    _pendingLegAllLegsMenuOrders.Add(r);
                }
            }
            // The header is shown only when more than one pending order would be affected. With a
            // single order, no count is needed.
            _tsiChangePendingLegOptionsAbove.Visible = _pendingLegMenuOrders.Count > 1;

            // PluralFormat gets the order count and the summed open quantity. For example, three
            // pending orders with open quantities 5, 10 and 2 give 3 and 17.
            _tsiChangePendingLegOptionsAbove.Text = Common.Print.PluralFormat(Properties.Resources.PendingLegOptionsBelowWillAffectXOrdersWithYOpenQty, _pendingLegMenuOrders.Count, missLegTotalOpenQty);

            // Change All Pending Leg
            _tsiChangeAllPendingLegs.Text = Properties.Resources.PendingLegAllLegs;
            // The count suffix is left off only when exactly one order is affected. Zero orders
            // still get a suffix.
            if (_pendingLegAllLegsMenuOrders.Count != 1)
            {
                _tsiChangeAllPendingLegs.Text += " (" + LorraLin.Common.Print.PluralFormat(LorraLin.Interface.Core.Properties.Resources.WillAffectXOrdersWithYOpenQty, _pendingLegAllLegsMenuOrders.Count, missLegTotalOpenQty2) + ")";
            }
            // The grid passes -1 as the row index when the click is not on a data row, and
            // UpdatePendingLegResolutionItems then falls back to the first selected row.
            UpdatePendingLegResolutionItems(e.RowIndex);
        }

        private void ctxVirtualOrderList_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            ISubscription ctx = _ctxVoSubscription;
            if (ctx != null)
            {
                ctx.Unsubscribe();
                ctx = null;
                _ctxVoSubscription = null;
            }
        }

        /// <summary>
        /// With no selected rows, nothing is changed and the menu keeps its previous state.
        /// Otherwise, the per-order and all-legs items are shown or hidden depending on whether any
        /// pending leg exists. Their text depends on the side and on the minimum price increment.
        /// </summary>
        private void UpdatePendingLegResolutionItems(int clickedRowIndex)
        {
            bool haveMiss = false;
            if (_dtgVo.SelectedRows.Count >= 1)
            {
                IVirtualOrderItem item0 = null;

                // A right-clicked row takes precedence over the first selected row, which may not
                // be the row under the mouse.
                if (clickedRowIndex >= 0)
                {
                    item0 = _dtgVo.Rows[clickedRowIndex].DataBoundItem as IVirtualOrderItem;
                }
                else
                {
                    item0 = _dtgVo.SelectedRows[0].DataBoundItem as IVirtualOrderItem;
                }

                _voItem0 = item0;

                // A pending leg counts if the narrow list is non-empty, if the clicked item has
                // manual open orders, or if any base item under the clicked item's id has them. An
                // item without an id is looked up with -1.
                haveMiss = _pendingLegMenuOrders.Count > 0;
                if (item0 != null)
                {
                    if (item0.ManualOpenOrders.Count > 0)
                    {
                        haveMiss = true;
                    }
                    else
                    {
                        IEnumerable<VirtualOrderItem> children = DataManager.GetBaseVirtualOrderItemsFor(item0.VirtualOrderIdValue ?? -1);
                        if (!haveMiss)
                        {
                            foreach (VirtualOrderItem child in children)
                            {
                                if (child.ManualOpenOrders.Count > 0)
                                {
                                    haveMiss = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Adjust Px last
                _tsiChangePendingLegLast.Text = Properties.Resources.ChangePendingLegTakeTwoPercentFromLast;

                // Adjust Px Cur Side
                _tsiChangeAllPendingLegsCurSide.Text = String.Format(Properties.Resources.PlaceBestXSide, Properties.Resources.Offer.ToLower());

                // Only the clicked item's own manual open orders decide whether the single-order
                // items are shown. A composite whose pending legs sit in its children leaves them
                // hidden but still shows the dialog and all-legs items.
                int numMissLegs = item0 != null ? item0.ManualOpenOrders.Count : 0;
                if (haveMiss)
                {
                    // The side starts from the clicked item and becomes NONE when any selected row
                    // with pending orders has another side. Selected rows without pending orders
                    // do not take part in this check.
                    IxnoZa.Structures.OrderSide side = item0 != null ? item0.OrderSideValue : IxnoZa.Structures.OrderSide.NONE;
                    foreach (DataGridViewRow r in _dtgVo.SelectedRows)
                    {
                        IVirtualOrderItem g = (IVirtualOrderItem)r.DataBoundItem;
                        if (g.ManualOpenOrders.Count > 0 && g.OrderSideValue != side)
                        {
                            side = IxnoZa.Structures.OrderSide.NONE;
                            break;
                        }
                    }

                    IxnoZa.Structures.OrderSide singleSide = IxnoZa.Structures.OrderSide.NONE;
                    // singleSide is the side of the first expanded pending order. It falls back to
                    // NONE when a later order differs. For example, BUY, BUY, SELL gives NONE.
                    if (_pendingLegAllLegsMenuOrders.Count > 0)
                    {
                        singleSide = _pendingLegAllLegsMenuOrders[0].OrderSide;
                        for (int r = 1; r < _pendingLegAllLegsMenuOrders.Count; r++)
                        {
                            RealOrderItem o = _pendingLegAllLegsMenuOrders[r];
                            if (o.OrderSide != singleSide)
                            {
                                singleSide = IxnoZa.Structures.OrderSide.NONE;
                                break;
                            }
                        }
                        _allLegsSide = singleSide;
                    }

                    string curSideString;

                    // For BUY, the "current side" wording says buy and the other side says take
                    // best sell. SELL swaps both the wording and the bid/ask icons. NONE uses the
                    // neutral "offer" and "counter offer" wording.
                    if (numMissLegs > 0)
                    {
                        switch (side)
                        {
                            case IxnoZa.Structures.OrderSide.BUY: // selected is BUY means pending is SELL
                                curSideString = Properties.Resources.Buy.ToLower();
                                _tsiChangePendingLegOtherSide.Text = Properties.Resources.TakeBestSell;
                                _tsiChangePendingLegCurSide.Image = Properties.Resources.proclaim_16_bid;
                                _tsiChangePendingLegOtherSide.Image = Properties.Resources.proclaim_16_ask;
                                break;
                            case IxnoZa.Structures.OrderSide.SELL:
                                curSideString = Properties.Resources.Sell.ToLower();
                                _tsiChangePendingLegOtherSide.Text = Properties.Resources.TakeBestBuy;
                                _tsiChangePendingLegCurSide.Image = Properties.Resources.proclaim_16_ask;
                                _tsiChangePendingLegOtherSide.Image = Properties.Resources.proclaim_16_bid;

                                break;
                            default:
                                curSideString = Properties.Resources.Offer.ToLower();
                                _tsiChangePendingLegOtherSide.Text = Properties.Resources.TakeBestCounterOffer;
                                _tsiChangePendingLegCurSide.Image = Properties.Resources.proclaim_16_bid;
                                _tsiChangePendingLegOtherSide.Image = Properties.Resources.proclaim_16_ask;
                                break;
                        }
                        _tsiChangePendingLegCurSide.Text = String.Format(Properties.Resources.PlaceBestXSide, curSideString);
                        _tsiChangePendingLegInc.Visible = true;
                        _tsiChangePendingLegDec.Visible = true;
                        _tsiChangePendingLegLast.Visible = true;
                        _tsiChangePendingLegCurSide.Visible = true;
                        _tsiChangePendingLegOtherSide.Visible = true;
                    }
                    else
                    {
                        _tsiChangePendingLegInc.Visible = false;
                        _tsiChangePendingLegDec.Visible = false;
                        _tsiChangePendingLegLast.Visible = false;
                        _tsiChangePendingLegCurSide.Visible = false;
                        _tsiChangePendingLegOtherSide.Visible = false;
                    }
                    // The dialog and all-legs items stay available whenever any pending leg
                    // exists, even when the single-order items are hidden.
                    _tsiShowPendingLegDialog.Enabled = true;

                    // Adjust Px all legs
                    _tsiChangeAllPendingLegs.Visible = true;

                    // This uses the side of the expanded list, which can differ from the side of
                    // the selected rows chosen above.
                    switch (singleSide)
                    {
                        case IxnoZa.Structures.OrderSide.BUY:
                            curSideString = Properties.Resources.Buy.ToLower();
                            break;
                        case IxnoZa.Structures.OrderSide.SELL:
                            curSideString = Properties.Resources.Sell.ToLower();
                            break;
                        default:
                            curSideString = Properties.Resources.Offer.ToLower();
                            break;
                    }
                    _tsiChangeAllPendingLegsCurSide.Text = String.Format(Properties.Resources.PlaceBestXSide, curSideString);
                    // Increment and decrement for all legs only make sense when the legs share a
                    // side, so they are hidden for NONE.
                    _tsiChangeAllPendingLegsInc.Visible = singleSide != IxnoZa.Structures.OrderSide.NONE;
                    _tsiChangeAllPendingLegsDec.Visible = singleSide != IxnoZa.Structures.OrderSide.NONE;

                    // price increment shared by all selected legs
                    float pxInc = float.MinValue;
                    bool haveBuy = false;
                    bool haveSell = false;
                    IList<VirtualOrderItem> selItems = GetSelectedBaseVirtualOrderItems(false);
                    foreach (VirtualOrderItem selItem in selItems)
                    {
                        IxnoZa.Structures.SecurityInfo info = DataManager.GetInfoOrDefault(selItem.Symbol);
                        // The first item sets the increment. A later item whose increment differs
                        // by more than 1e-05 switches it to float.MaxValue, and it stays there.
                        // For example, 0.01 and 0.01 give 0.01, while 0.01 and 0.05 give MaxValue.
                        if (pxInc == float.MinValue)
                        {
                            pxInc = info.MinPriceIncrement;
                        }
                        else if (pxInc != float.MaxValue && Math.Abs(pxInc - info.MinPriceIncrement) > 1e-05)
                        {
                            pxInc = float.MaxValue;
                        }
                        // Written on each pass, so after the loop _pxInc holds the final value.
                        // With no selected base items, it keeps its earlier value.
                        _pxInc = pxInc;
                        switch (selItem.OrderSideValue)
                        {
                            case IxnoZa.Structures.OrderSide.BUY:
                                haveBuy = true;
                                break;
                            case IxnoZa.Structures.OrderSide.SELL:
                                haveSell = true;
                                break;
                        }
                    }

                    string incSign;
                    string decSign;
                    // Only buys give "+" and "-", only sells give "-" and "+", and mixed sides or
                    // no sides give "±" for both. For example, all-buy items with increment 0.01
                    // produce " (+0.01)" and " (-0.01)".
                    if (haveBuy && !haveSell)
                    {
                        incSign = "+";
                        decSign = "-";
                    }
                    else if (haveSell && !haveBuy)
                    {
                        incSign = "-";
                        decSign = "+";
                    }
                    else
                    {
                        incSign = "±";
                        decSign = "±";
                    }
                    _incSign = incSign;

                    string incSuf = "";
                    string decSuf = "";
                    // The suffix appears only when exactly one common increment was found.
                    if (pxInc != float.MinValue && pxInc != float.MaxValue)
                    {
                        incSuf = string.Format(" ({0}{1})", incSign, _pxInc);
                        decSuf = string.Format(" ({0}{1})", decSign, pxInc);
                    }
                    _tsiChangePendingLegInc.Text = Properties.Resources.ChangePendingLegInc + incSuf;
                    _tsiChangePendingLegDec.Text = Properties.Resources.ChangePendingLegDec + decSuf;
                    // The all-legs increment item is given its text in
                    // OnAllPendingLegsItem_DropDownOpening, which uses the stored _incSign and
                    // _pxInc.
                    _tsiChangeAllPendingLegsDec.Text = Properties.Resources.ChangePendingLegDec + decSuf;

                    // The coefficient strings are appended only when the clicked row is a plain
                    // VirtualOrderItem and the strings are non-empty. A composite row gets no
                    // suffix.
                    VirtualOrderItem voItem = item0 as VirtualOrderItem;
                    if (voItem != null)
                    {
                        string take = voItem.CoefOnMissLegTakeWithDif;
                        string inc = voItem.CoefOnMissLegPxIncWithDif;
                        if (!string.IsNullOrEmpty(take))
                        {
                            _tsiChangePendingLegLast.Text += ": " + take;
                        }
                        if (!string.IsNullOrEmpty(inc))
                        {
                            _tsiChangePendingLegInc.Text += ": " + inc;
                        }
                    }
                }
                else
                {

                    // No pending leg is present, so every resolution item is hidden and the dialog
                    // item is disabled. The "options below" header is handled by the context-menu
                    // handler instead.
                    _tsiChangePendingLegInc.Visible = false;
                    _tsiChangePendingLegDec.Visible = false;
                    _tsiChangePendingLegCurSide.Visible = false;
                    _tsiChangePendingLegOtherSide.Visible = false;
                    _tsiChangePendingLegLast.Visible = false;
                    _tsiShowPendingLegDialog.Enabled = false;
                    _tsiChangeAllPendingLegs.Visible = false;
                    _tsiChangeAllPendingLegsInc.Visible = false;
                    _tsiChangeAllPendingLegsDec.Visible = false;
                }
            }
        }

        /// <summary>
        /// Refreshes the all-legs submenu each time it opens. It uses the state stored by the last
        /// UpdatePendingLegResolutionItems call, so it relies on that call having run for the
        /// current right-click.
        /// </summary>
        private void OnAllPendingLegsItem_DropDownOpening(object sender, EventArgs e)
        {
            // A null _voItem0 means no row item was resolved, so the texts are left as they were.
            if (_voItem0 == null)
                return;
            string xSuf = "";
            // Same rule as the per-order suffix: no sign or value is shown unless exactly one
            // common increment was found.
            if (_pxInc != float.MinValue && _pxInc != float.MaxValue)
            {
                xSuf = string.Format(" ({0}{1})", _incSign, _pxInc);
            }
            _tsiChangeAllPendingLegsLast.Text = Properties.Resources.ChangePendingLegTakeTwoPercentFromLast;
            _tsiChangeAllPendingLegsInc.Text = Properties.Resources.ChangePendingLegInc + xSuf;
            _tsiChangeAllPendingLegsOtherSide.Text = Properties.Resources.TakeBestCounterOffer;
            // Picks the wording from the common side of the expanded orders, with NONE falling
            // back to the counter-offer text.
            IxnoZa.Structures.OrderSide side = _allLegsSide;
            switch (side)
            {
                case IxnoZa.Structures.OrderSide.BUY: // selected is BUY means pending is SELL
                    _tsiChangeAllPendingLegsOtherSide.Text = Properties.Resources.TakeBestSell;
                    break;
                case IxnoZa.Structures.OrderSide.SELL:
                    _tsiChangeAllPendingLegsOtherSide.Text = Properties.Resources.TakeBestBuy;
                    break;
                default:
                    _tsiChangeAllPendingLegsOtherSide.Text = Properties.Resources.TakeBestCounterOffer;
                    break;
            }
            // The stored item must have a virtual order id, because .Value throws when it is null.
            long void0 =  _voItem0.VirtualOrderIdValue.Value;
            // The item DataManager returns for the id supplies the coefficient strings. They are
            // appended to the other-side and increment items only when the item exists and the
            // strings are non-empty.
            VirtualOrderItem item = DataManager.GetResultItem(void0);
            if (item != null)
            {
                string sign = item.CoefOnMissLegTakeWithDif;
                string pxInc = item.CoefOnMissLegPxIncWithDif;
                if (!string.IsNullOrEmpty(sign))
                {
                    _tsiChangeAllPendingLegsOtherSide.Text += ": " + item.CoefOnMissLegTakeWithDif;
                }
                if (!string.IsNullOrEmpty(pxInc))
                {
                    _tsiChangeAllPendingLegsInc.Text += ": " + item.CoefOnMissLegPxIncWithDif;
                }
            }
        }
    }
}
