/*
 * Shows the fill history of a set of virtual orders as a grid, with one row per transaction time
 * and, for each leg, columns for executed quantity, average price and missed quantity. LoadVoItems
 * stores the orders and then builds columns, rows, width and title in that order; the check boxes
 * and the refresh button rebuild from that same stored list. UpdateItems flattens each sent real
 * order into its per-execution items, sorts them by transaction time, and groups neighbours that
 * share a time into one Item whose legs key real orders by id. The grid binds to the Item list
 * without generated columns, so dtg_CellFormatting works out each leg cell from the index suffix
 * of the column's DataPropertyName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    // Spread order tranches Form
    public class FrmSpreadHistory : Form
    {
        #region Private fields

        /// <summary>
        /// Orders last passed to LoadVoItems; UpdateColumns, UpdateItems and UpdateFormTitle all
        /// read this list, so it must be set before any of them runs.
        /// </summary>
        private IList<VirtualOrderItem> _voItems;
        /// <summary>
        /// Per-leg column lists: entry i carries the DataPropertyName suffix i, which
        /// dtg_CellFormatting parses back to pick ItemLegs[i]. UpdateColumns only ever grows these
        /// lists, so the same column objects are reused across calls.
        /// </summary>
        private List<DataGridViewColumn> _execQtyCols = new List<DataGridViewColumn>();
        private List<DataGridViewColumn> _execPxCols = new List<DataGridViewColumn>();
        private List<DataGridViewColumn> _missQtyCols = new List<DataGridViewColumn>();
        private List<DataGridViewColumn> _missPxCols = new List<DataGridViewColumn>();
        private List<DataGridViewColumn> _placeQtyCols = new List<DataGridViewColumn>();
        private List<DataGridViewColumn> _placePxCols = new List<DataGridViewColumn>();
        /// <summary>
        /// Grid rows; UpdateItems clears and refills this list, and because it is the grid's data
        /// source the rows follow it.
        /// </summary>
        private BindingList<Item> _items = new BindingList<Item>();
        private System.ComponentModel.IContainer components;
        private DataGridView dtg;
        private CheckBox chkExec;
        private Label lblShow;
        private CheckBox chkPlaced;
        private FlowLayoutPanel flpTop;
        private Button btnRefresh;
        private CheckBox chkMissLeg;
        private DataGridViewTextBoxColumn colTransTime;
        /// <summary>
        /// Width in pixels given to each generated leg column; AdjustWidth adds these widths up to
        /// size the form.
        /// </summary>
        private const int COLUMN_WIDTH = 100;

        /// <summary>
        /// One grid row: every accepted real-order item with the same transaction time, split by
        /// leg.
        /// </summary>
        private class Item
        {
            private DateTime _transTime;
            private ItemLeg[] _itemsLegs;

            public ItemLeg[] ItemLegs
            {
                get { return _itemsLegs; }
            }

            /// <summary>
            /// Setting it replaces the leg array with that many new, empty legs and discards the
            /// old ones; reading it gives 0 until it has been set.
            /// </summary>
            public int NumLegs
            {
                get
                {
                    if (_itemsLegs != null)
                        return _itemsLegs.Length;

                    return 0;
                }
                set
                {
                    _itemsLegs = new ItemLeg[value];
                    for (int i = 0; i < value; i++)
                        _itemsLegs[i] = new ItemLeg();
                }
            }
            public DateTime TransTime
            {
                get { return _transTime; }
                set { _transTime = value; }
            }

            public override string ToString()
            {
                return "TransTime: " + TransTime.ToString() +
                    "  NumLegs: " + NumLegs.ToString();
            }
        }
        /// <summary>
        /// Real-order items of one leg within a row, keyed by real order id so repeats of one order
        /// merge, plus the summed open quantity of that leg's manual orders as it stands at this
        /// row.
        /// </summary>
        private class ItemLeg
        {
            private Dictionary<long, IRealOrderItem> _items = new Dictionary<long, IRealOrderItem>();
            private int _missQty;

            public Dictionary<long, IRealOrderItem> Items
            {
                get { return _items; }
                set { _items = value; }
            }

            public int MissQty
            {
                get { return _missQty; }
                set { _missQty = value; }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Columns are added in code, so auto-generation is turned off; binding _items here lets
        /// later Clear and Add calls on it update the grid rows directly.
        /// </summary>
        public FrmSpreadHistory()
        {
            InitializeComponent();

            this.colTransTime.HeaderText = Resources.Time;

            this.dtg.AutoGenerateColumns = false;
            this.dtg.DataSource = this._items;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// The call order matters: leg columns must exist before rows are formatted, AdjustWidth
        /// measures the columns UpdateColumns has just added, and the title reads the same stored
        /// list.
        /// </summary>
        internal void LoadVoItems(IList<VirtualOrderItem> voItems)
        {
            this._voItems = voItems;
            this.UpdateColumns();
            this.UpdateItems();
            this.AdjustWidth();
            this.UpdateFormTitle();
        }

        /// <summary>
        /// Rebuilds every row from _voItems. The outer loop starts a row at the first usable item
        /// ii, the inner loop takes in the following items jj with the same time, and ii then jumps
        /// to jj, so each item is visited once.
        /// </summary>
        internal void UpdateItems()
        {
            this._items.Clear();

            // preparing list of ro items
            List<IRealOrderItem> realOrderItems = new List<IRealOrderItem>();
            foreach (VirtualOrderItem voItem in this._voItems)
            {
                var sentOrders = voItem.SentOrders;
                foreach (RealOrderItem roOrderItem in sentOrders)
                {
                    // Each sent order adds its per-execution items, not itself, so an order filled
                    // in three executions gives three entries.
                    foreach (IRealOrderItem roItem in roOrderItem.ByExecIdItems)
                    {
                        realOrderItems.Add(roItem);
                    }
                }
            }

            // Sorting by time puts items with the same timestamp next to each other, which the
            // grouping below relies on; items without a time sort first and are then skipped.
            realOrderItems.Sort(SortRoItem);

            {
                // local vars keeping manual open quantities
                Dictionary<long, double>[] manualOpenQtys = new Dictionary<long, double>[this._voItems.Count];
                for (int i = 0; i < this._voItems.Count; i++)
                    manualOpenQtys[i] = new Dictionary<long, double>();

                // Build items
                for (int ii = 0; ii < realOrderItems.Count; )
                {
                    IRealOrderItem roItem = realOrderItems[ii];

                    // checking if should ignore item
                    if (!roItem.TransactTime.HasValue)
                    {
                        ii++;
                        continue;
                    }
                    if (!this.IsRoItemValid(roItem))
                    {
                        ii++;
                        continue;
                    }
                    DateTime transTime = roItem.TransactTime.Value;
                    if (transTime == DateTime.MinValue)
                    {
                        ii++;
                        continue;
                    }

                    // The row gets one empty leg per stored order; the first item goes into its
                    // own leg under its real order id.
                    Item item = new Item();
                    item.NumLegs = this._voItems.Count;
                    item.TransTime = transTime;
                    this._items.Add(item);
                    item.ItemLegs[roItem.SymbolIndex].Items[roItem.RealOrderId] = roItem;
                    this.CheckUpdateManualOpenQty(roItem, manualOpenQtys);

                    int jj = ii + 1;
                    for (; jj < realOrderItems.Count; jj++)
                    {
                        IRealOrderItem roItem2 = realOrderItems[jj];

                        // check transaction time
                        if (roItem.TransactTime.HasValue)
                        {
                            if (roItem.TransactTime.Value != roItem2.TransactTime.Value)
                            {
                                if (roItem.TransactTime.Value != DateTime.MinValue)
                                {
                                    break; // break cycle
                                }
                            }
                        }

                        // Open quantities are tracked before the validity filter, so items hidden
                        // from the grid still count toward missed quantity.
                        this.CheckUpdateManualOpenQty(roItem2, manualOpenQtys);

                        if (!this.IsRoItemValid(roItem2))
                        {
                            continue;
                        }

                        // If a ro item is indicated as executed with same id, 
                        // the add qty-px with the preceding ones
                        var itemLeg = item.ItemLegs[roItem2.SymbolIndex];
                        var roItems = itemLeg.Items;

                        IRealOrderItem executed;
                        // An entry that already has an execution report is kept, and a repeat
                        // without one adds nothing and is dropped.
                        if (roItems.TryGetValue(roItem2.RealOrderId, out executed))
                        {
                            if (executed.RealExecReport != null && roItem2.RealExecReport == null)
                            {
                                // skip
                                continue;
                            }
                        }

                        IRealOrderItem stored;
                        // First sighting of this order in the row: it is stored as it is and
                        // nothing is merged.
                        if (!roItems.TryGetValue(roItem2.RealOrderId, out stored))
                        {
                            roItems[roItem2.RealOrderId] = roItem2;
                            continue;
                        }

                        // Merging writes CumQty and AvgPx, so a stored item that is not a
                        // ManualRealOrderItem is first copied into a new one that replaces it in
                        // the map; the writes then go to that new object and not to the item from
                        // the sorted list.
                        ManualRealOrderItem manual = stored as ManualRealOrderItem;
                        if (manual == null)
                        {
                            manual = new ManualRealOrderItem();
                            manual.CopyFrom(stored);
                            stored = manual;
                            roItems[roItem2.RealOrderId] = stored;
                        }

                        // Quantity-weighted merge: a stored 100 at 10.0 plus 50 at 10.6 gives
                        // CumQty 150 and AvgPx (1000 + 530) / 150 = 10.2.
                        double prevStoredQty = stored.CumQty.GetValueOrDefault();
                        double qty2 = roItem2.CumQty.GetValueOrDefault();
                        double newCumQty = prevStoredQty + qty2;
                        double newAvgPx = (stored.AvgPx.GetValueOrDefault() * prevStoredQty + qty2 * roItem2.AvgPx.GetValueOrDefault()) / newCumQty;
                        stored.CumQty = newCumQty;
                        stored.AvgPx = newAvgPx;
                    }

                    // update missed qty
                    for (int xx = 0; xx < item.ItemLegs.Length; xx++)
                    {
                        int missQty = 0;

                        foreach (double missingQty in manualOpenQtys[xx].Values)
                        {
                            int missQtyInt = (int)missingQty;
                            missQty += missQtyInt;
                        }

                        item.ItemLegs[xx].MissQty = missQty;
                    }

                    // Carry on from the first item that was not taken into this row.
                    ii = jj;
                }
            }
        }
        #endregion

        #region Private methods and event handlers

        /// <summary>
        /// Leg columns follow the stored orders without the "_RESULT" entry, sorted by leg index.
        /// Exec columns are created only while Exec is checked, and missed-quantity columns only
        /// while Exec and MissLeg are both checked. Columns are never removed; the check boxes only
        /// toggle their visibility.
        /// </summary>
        private void UpdateColumns()
        {
            List<VirtualOrderItem> voItems = new List<VirtualOrderItem>(this._voItems.Count);
            foreach (var voItem in this._voItems)
            {
                if (voItem.Symbol == "_RESULT")
                    continue;
                voItems.Add(voItem);
            }
            voItems.Sort(SortVoItem);

            if (this.chkExec.Checked)
            {
                while (this._execQtyCols.Count < voItems.Count)
                {
                    DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                    col.Width = COLUMN_WIDTH;
                    // The suffix is the column's position in its list, that is, the leg index;
                    // "ExecQty0" maps to ItemLegs[0], and dtg_CellFormatting supplies the value.
                    col.DataPropertyName = "ExecQty" + this._execQtyCols.Count.ToString();
                    this._execQtyCols.Add(col);
                }
                while (this._execPxCols.Count < voItems.Count)
                {
                    DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                    col.Width = COLUMN_WIDTH;
                    col.DataPropertyName = "ExecPx" + this._execPxCols.Count.ToString();
                    col.HeaderText = Resources.AvgPx8 + " #" + (this._execPxCols.Count + 1).ToString();
                    this._execPxCols.Add(col);
                }
                if (this.chkMissLeg.Checked)
                {
                    while (this._missQtyCols.Count < voItems.Count)
                    {
                        DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                        col.Width = COLUMN_WIDTH;
                        col.DataPropertyName = "MissQty" + this._missQtyCols.Count.ToString();
                        col.HeaderText = Resources.MissQty8 + " #" + (this._missQtyCols.Count + 1).ToString();
                        this._missQtyCols.Add(col);
                    }
                }

                // Quantity headers are reset on every call because they name the side and symbol
                // of the order at that position in the sorted list.
                for (int ii = 0; ii < this._execQtyCols.Count; ii++)
                {
                    this._execQtyCols[ii].HeaderText = string.Format("{0} #{1} - {2} {3}",
                        Resources.ExecQty8, (ii + 1),
                        Utils.GetSideAbreviation(voItems[ii].OrderSideValue),
                        voItems[ii].Symbol);
                }
            }

            foreach (var col in this._placePxCols)
            {
                col.Visible = this.chkPlaced.Checked;
            }
            foreach (var col in this._placeQtyCols)
            {
                col.Visible = this.chkPlaced.Checked;
            }
            foreach (var col in this._execQtyCols.Concat(this._execPxCols))
            {
                col.Visible = this.chkExec.Checked;
            }
            foreach (var col in this._missQtyCols)
            {
                col.Visible = this.chkMissLeg.Checked;
            }

            // Columns are added in leg order, quantity then price then missed quantity, and any
            // already in the grid are skipped, so repeated calls add no duplicates.
            for (int ii = this._execPxCols.Count, iii = 0; iii < ii; iii++)
            {
                if (!this.dtg.Columns.Contains(_execQtyCols[iii]))
                    this.dtg.Columns.Add(_execQtyCols[iii]);

                if (!this.dtg.Columns.Contains(_execPxCols[iii]))
                    this.dtg.Columns.Add(_execPxCols[iii]);

                if (this._missQtyCols.Count > iii && !this.dtg.Columns.Contains(_missQtyCols[iii]))
                    this.dtg.Columns.Add(_missQtyCols[iii]);
            }
        }

        /// <summary>
        /// Orders are deduplicated by virtual order id, so the legs of one spread add its id only
        /// once; orders with no id share the key -1, and the last one wins.
        /// </summary>
        private void UpdateFormTitle()
        {
            SeparatorStringBuilder vorderIds = new SeparatorStringBuilder("; ");
            Dictionary<long, VirtualOrderItem> voItems = new Dictionary<long, VirtualOrderItem>();
            foreach (var voItem in this._voItems)
            {
                voItems[voItem.VirtualOrderIdValue.GetValueOrDefault(-1L)] = voItem;
            }

            foreach (var voItem in voItems.Values)
            {
                vorderIds.Append(voItem.FullVirtualOrderId);
            }

            if (vorderIds.Length == 0)
                this.Text = Resources.SpreadHistory;
            else
                this.Text = Resources.SpreadHistory + " - " + vorderIds;
        }

        /// <summary>
        /// Sorts by leg index when both orders have one (-1 means none), otherwise by symbol text;
        /// indices 2 and 0 give 2 - 0 = 2, so index 0 comes first.
        /// </summary>
        private int SortVoItem(VirtualOrderItem a, VirtualOrderItem b)
        {
            if (a.SymbolIndex != -1 && b.SymbolIndex != -1)
            {
                return a.SymbolIndex - b.SymbolIndex;
            }
            return string.Compare(a.Symbol, b.Symbol);
        }

        /// <summary>
        /// Sorts by transaction time; an item without a time sorts before any item with one, and
        /// two items without times compare as equal.
        /// </summary>
        private int SortRoItem(IRealOrderItem a, IRealOrderItem b)
        {
            if (a.TransactTime.HasValue)
            {
                if (b.TransactTime.HasValue)
                {
                    return DateTime.Compare(
                        a.TransactTime.Value,
                        b.TransactTime.Value);
                }
            }
            if (a.TransactTime.HasValue)
                return 1;
            if (b.TransactTime.HasValue)
                return -1;
            return 0;
        }

        /// <summary>
        /// Each toggle rebuilds the columns and then the rows, because IsRoItemValid reads the
        /// check boxes and so changes which items form rows.
        /// </summary>
        private void chkExec_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateColumns();
            this.UpdateItems();
        }

        private void chkPlaced_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateColumns();
            this.UpdateItems();
        }

        private void chkMissLeg_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateColumns();
            this.UpdateItems();
        }

        /// <summary>
        /// The trailing digits of the column's DataPropertyName are split off as the leg index:
        /// "ExecPx12" gives propName "ExecPx" and leg 12. A name without trailing digits, such as
        /// "TransTime", keeps legIndex at -1 and is matched whole.
        /// </summary>
        private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A negative row index is the header row, which has no Item behind it.
            if (e.RowIndex < 0)
                return;

            Item item = this._items[e.RowIndex];
            DataGridViewColumn col = this.dtg.Columns[e.ColumnIndex];
            string propName = col.DataPropertyName;
            int legIndex = -1;
            for (int ii = propName.Length - 1; ii >= 0; ii--)
            {
                if (!char.IsNumber(propName[ii]))
                {
                    if (ii == propName.Length - 1)
                        break;

                    string n = propName.Substring(ii + 1);
                    legIndex = int.Parse(n);
                    propName = propName.Substring(0, ii + 1);
                    break;
                }
            }

            switch (propName)
            {
                case "TransTime":
                    {
                        // Times from today show the time only; times from other days also show the
                        // date.
                        if (item.TransTime.Date == DateTime.Today)
                            e.Value = item.TransTime.ToString("HH:mm:ss fff");
                        else
                            e.Value = item.TransTime.ToString("dd/MM/yyyy HH:mm:ss fff");
                        e.FormattingApplied = true;
                        break;
                    }
                case "ExecPx":
                    {
                        // Quantity-weighted average over the leg's orders: 100 at 10 and 50 at
                        // 10.6 give 1530 / 150 = 10.2, shown as "10.2000". With no quantity the
                        // cell is blank.
                        int cumQty = 0;
                        double totalPx = 0;
                        var itemLeg = item.ItemLegs[legIndex];
                        foreach (var roItem in itemLeg.Items.Values)
                        {
                            double qty = roItem.CumQty.GetValueOrDefault();
                            cumQty += (int)qty;
                            totalPx += roItem.AvgPx.GetValueOrDefault() * qty;
                        }

                        if (cumQty > 0.00001)
                            e.Value = (totalPx / cumQty).ToString("N4");
                        else
                            e.Value = "";

                        e.FormattingApplied = true;
                        break;
                    }
                case "ExecQty":
                    {
                        // Sum of the leg's filled quantities, each cut to an int; the cell is
                        // blank when the sum is zero.
                        int cumQty = 0;
                        var itemLeg = item.ItemLegs[legIndex];
                        foreach (var roItem in itemLeg.Items.Values)
                        {
                            cumQty += (int)roItem.CumQty.GetValueOrDefault();
                        }

                        if (cumQty > 0.00001)
                            e.Value = cumQty.ToString("N0");
                        else
                            e.Value = "";

                        e.FormattingApplied = true;
                        break;
                    }
                case "MissQty":
                    {
                        // Zero sets nothing and leaves FormattingApplied false, so the grid shows
                        // its own value for the cell.
                        int val = item.ItemLegs[legIndex].MissQty;
                        if (val != 0)
                        {
                            e.Value = val.ToString("N0");
                            e.FormattingApplied = true;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Rebuilds the rows from the stored orders; columns, width and title stay as they are.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            this.UpdateItems();
        }

        /// <summary>
        /// With Placed unchecked, items with no fill (CumQty missing or at most 0.00001) are hidden
        /// unless MissLeg is checked and the item is manual. With Placed checked, every item
        /// passes.
        /// </summary>
        private bool IsRoItemValid(IRealOrderItem roItem)
        {
            if (!this.chkPlaced.Checked)
            {
                if (!roItem.CumQty.HasValue || roItem.CumQty <= 0.00001)
                {
                    return this.chkMissLeg.Checked && roItem.Manual;
                }
            }
            return true;
        }

        /// <summary>
        /// Keeps each leg's open quantity of manual orders by real order id. Any item with zero
        /// open quantity removes its order from the map, whatever its kind; a manual item with open
        /// quantity stores the latest value, so later items of an order overwrite earlier ones.
        /// </summary>
        private void CheckUpdateManualOpenQty(IRealOrderItem roItem, Dictionary<long, double>[] manualOpenQtys)
        {
            Dictionary<long, double> manualOpenQty = manualOpenQtys[roItem.SymbolIndex];

            if (roItem.OpenQty == 0)
            {
                manualOpenQty.Remove(roItem.RealOrderId);
                return;
            }

            if (roItem.Manual)
            {
                manualOpenQty[roItem.RealOrderId] = roItem.OpenQty;
            }
        }

        /// <summary>
        /// Sizes the client area to fit every grid column, hidden ones included, plus the grid's
        /// left offset, the gap to its right, a vertical scroll bar and 2 pixels.
        /// </summary>
        private void AdjustWidth()
        {
            int totalWidth = 0;
            foreach (DataGridViewColumn col in this.dtg.Columns)
            {
                totalWidth += col.Width;
            }

            totalWidth += this.dtg.Left + System.Windows.Forms.SystemInformation.VerticalScrollBarWidth +
                (this.ClientSize.Width - this.dtg.Right) + 2;

            this.ClientSize = new Size(totalWidth, this.ClientSize.Height);
        }
        #endregion

        #region Windows Form Designer generated code


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmSpreadHistory));
            dtg = new DataGridView();
            chkExec = new CheckBox();
            lblShow = new Label();
            chkPlaced = new CheckBox();
            flpTop = new FlowLayoutPanel();
            chkMissLeg = new CheckBox();
            btnRefresh = new Button();
            colTransTime = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)dtg).BeginInit();
            flpTop.SuspendLayout();
            SuspendLayout();
            // 
            // dtg
            // 
            dtg.AllowUserToAddRows = false;
            resources.ApplyResources(dtg, "dtg");
            dtg.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtg.Columns.AddRange(new DataGridViewColumn[] { colTransTime });
            dtg.Name = "dtg";
            dtg.RowHeadersVisible = false;
            dtg.CellFormatting += dtg_CellFormatting;
            // 
            // chkExec
            // 
            resources.ApplyResources(chkExec, "chkExec");
            chkExec.Checked = true;
            chkExec.CheckState = CheckState.Checked;
            chkExec.Name = "chkExec";
            chkExec.UseVisualStyleBackColor = true;
            chkExec.CheckedChanged += chkExec_CheckedChanged;
            // 
            // lblShow
            // 
            resources.ApplyResources(lblShow, "lblShow");
            lblShow.Name = "lblShow";
            // 
            // chkPlaced
            // 
            resources.ApplyResources(chkPlaced, "chkPlaced");
            chkPlaced.Name = "chkPlaced";
            chkPlaced.UseVisualStyleBackColor = true;
            chkPlaced.CheckedChanged += chkPlaced_CheckedChanged;
            // 
            // flpTop
            // 
            flpTop.Controls.Add(lblShow);
            flpTop.Controls.Add(chkExec);
            flpTop.Controls.Add(chkMissLeg);
            flpTop.Controls.Add(chkPlaced);
            flpTop.Controls.Add(btnRefresh);
            resources.ApplyResources(flpTop, "flpTop");
            flpTop.Name = "flpTop";
            // 
            // chkMissLeg
            // 
            resources.ApplyResources(chkMissLeg, "chkMissLeg");
            chkMissLeg.Checked = true;
            chkMissLeg.CheckState = CheckState.Checked;
            chkMissLeg.Name = "chkMissLeg";
            chkMissLeg.UseVisualStyleBackColor = true;
            chkMissLeg.CheckedChanged += chkMissLeg_CheckedChanged;
            // 
            // btnRefresh
            // 
            btnRefresh.Image = Properties.Resources.refresh;
            resources.ApplyResources(btnRefresh, "btnRefresh");
            btnRefresh.Name = "btnRefresh";
            btnRefresh.UseVisualStyleBackColor = true;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // colTransTime
            // 
            colTransTime.DataPropertyName = "TransTime";
            resources.ApplyResources(colTransTime, "colTransTime");
            colTransTime.Name = "colTransTime";
            // 
            // FrmSpreadHistory
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(flpTop);
            Controls.Add(dtg);
            Name = "FrmTranches";
            ((ISupportInitialize)dtg).EndInit();
            flpTop.ResumeLayout(false);
            flpTop.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
