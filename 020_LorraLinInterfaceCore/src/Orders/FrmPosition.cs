/*
 * Shows intraday positions per instrument in a read-only grid bound to a sortable binding list,
 * which is filled through a data sync that Load registers with the shared real-order position
 * object and OnClosing removes again. The list's LastItem is a special row: normally the
 * position's total, or, when two or more rows are selected, a composite total built over a freshly
 * created subtotal; ReplaceTotalWith swaps it under locks. Strategy values from the svr control
 * are marshalled to the UI thread, stored on rows as bid/ask, and reset each row's cached
 * ReversionCashQty to double.MinValue so cell formatting recomputes it lazily through
 * UpdateReversionCashQty. The constructor must run before Load, and Load must run before any
 * handler that touches _positions or _sync.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Diagnostics.CodeAnalysis;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Orders
{
    public partial class FrmPosition : FrmBase
    {
        /// <summary>
        /// When Locked, dtg_SelectionChanged returns at once and leaves subtotal and total rows
        /// untouched.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();

        /// <summary>
        /// Registry supplying IServer in the constructor and ITimeSource when position data is
        /// rebuilt.
        /// </summary>
        private IRegistry _context;
        /// <summary>
        /// Persists and restores the grid's column layout through SaveState and LoadState.
        /// </summary>
        private DtgColumnManager _dtgColManager;

        /// <summary>
        /// Keyed by InstrumentPosition.GetKey and feeding _positions; stays null until Load runs,
        /// which is why OnClosing checks it.
        /// </summary>
        private ListDataSync2<string, InstrumentPosition> _sync;
        /// <summary>
        /// Data source of dtg; its LastItem is the total or subtotal row that FilterDayaSync lets
        /// through.
        /// </summary>
        private SortableBindingList<InstrumentPosition> _positions;

        /// <summary>
        /// The subtotal currently registered with Position, or null when fewer than two rows are
        /// selected; kept so it can be removed before a new one is added.
        /// </summary>
        private CompositeInstrumentPosition _subTotalPosition;

        /// <summary>
        /// Wires svr to the server's message receiver and to this form as sync control; the
        /// position list and sync are created later, in Load.
        /// </summary>
        public FrmPosition(IRegistry context) : base()
        {
            // Must come first because dtg, svr and the columns used below are created here.
            InitializeComponent();

            this._context = context;

            IServer svr = context.Get<IServer>();
            this.svr.MessageReceiver = svr.MessageReceiver;
            this.svr.SyncControl = this;

            // Create column manager.
            DtgColumnManager colManager = new DtgColumnManager(this, dtg);
            _dtgColManager = colManager;
        }

        #region STATE

        /// <summary>
        /// Saves the view.
        /// </summary>
        public override void SaveState(System.Xml.XmlDocument doc, System.Xml.XmlElement elem)
        {
            base.SaveState(doc, elem);

            // Stores whether prices auto-update, so LoadState can restore it.
            Xml.SetAttributeBool(elem, "AutoUpdateQuotes", svr.AutoUpdate);

            // Removing the attribute when nothing is sorted makes LoadState read null and skip
            // sorting instead of reusing a value from an earlier save.
            DataGridViewColumn sortedCol = dtg.SortedColumn;
            if (sortedCol != null)
            {
                Xml.SetAttributeText(elem, "SortedColumn", dtg.SortedColumn.Name);
            }
            else
            {
                Xml.RemoveAttribute(elem, "SortedColumn");
            }

            _dtgColManager.SaveState(elem);
        }
        /// <summary>
        /// Loads the view.
        /// </summary>
        public override void LoadState(System.Xml.XmlDocument doc, System.Xml.XmlElement elem)
        {
            // Defaults to false when the attribute is absent.
            svr.AutoUpdate = LorraLin.Common.Utils.Xml.GetAttributeBool(elem, "AutoUpdateQuotes", false);

            string sortedColumn = LorraLin.Common.Utils.Xml.GetAttributeText(elem, "SortedColumn");
            // The saved column is always re-sorted ascending, since the direction is not stored.
            if (sortedColumn != null)
            {
                DataGridViewColumn col = dtg.Columns[sortedColumn];
                dtg.Sort(col, ListSortDirection.Ascending);
            }

            _dtgColManager.LoadState(elem);

            // Base state is loaded last, after this form's own settings.
            base.LoadState(doc, elem);
        }

        #endregion

        #region WINDOW EVENTS

        /// <summary>
        /// Builds the data pipeline: list, sync, filter and item hooks, registration with the
        /// shared position, the total row, grid binding, price hooks, and finally the position
        /// rebuild from orders.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void FrmPosition_Load(object sender, EventArgs e)
        {
            _positions = new SortableBindingList<InstrumentPosition>();
            // Rows are matched by the key from InstrumentPosition.GetKey, so one row exists per
            // key.
            _sync = new ListDataSync2<string, InstrumentPosition>(
                InstrumentPosition.GetKey, _positions, this, "Position");
            _sync.FindPositionCallback = _positions.FindPosition;

            // Lets ordinary rows through but only the current total or subtotal row, see
            // FilterDayaSync.
            _sync.Filter = new CallbackDataFilter<InstrumentPosition>(FilterDayaSync);
            // Item added and removed events keep svr's symbol list in step with the rows.
            _sync.ItemAdded += OnItemAdded;
            _sync.ItemRemoved += OnItemRemoved;

            // Registering here means the shared position pushes its rows into _sync; OnClosing
            // undoes this.
            Position pos = DataManager.RealOrderMapper.GetOrCreatePosition();
            pos.DataSync.AddSync(_sync);

            // Installs the total as LastItem before binding, so the grid shows it from the start.
            ReplaceTotalWith(pos.TotalPosition);

            // Columns come from the designer; auto-generation off stops extra columns for every
            // InstrumentPosition property.
            dtg.AutoGenerateColumns = false;
            dtg.DataSource = _positions;
            dtg.Refresh();
            dtg.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

            // Strategy values may arrive away from the UI thread, so the handler re-posts them
            // with BeginInvoke.
            svr.StrategyValueUpdated += new Deleg<object, IxnoZa.Structures.StrategyValue>(OnStrategyValueUpdated);

            // Runs before each sort so ReversionCashQty can be filled in before rows are compared.
            _positions.BeforeItemsOrderChanged += new DelegRef12<
                object, PropertyDescriptor, ListSortDirection>(OnBeforeItemsOrderChanged);

            // With auto-update off, values are requested once here; with it on, this method makes
            // no explicit request.
            if (!svr.AutoUpdate)
            {
                svr.RequestStrategyValues();
            }

            // Rebuilds position data from orders for today's date taken from the registry's time
            // source.
            CreatePostitionDataFromOrders();

            // Assign buy/sell colors.
            colBuyPx.DefaultCellStyle.ForeColor = Config.User.OrderSideBuyForeColor;
            // User-configured buy and sell colours replace the fixed green and red set in the
            // designer.
            colBuyQty.DefaultCellStyle.ForeColor = Config.User.OrderSideBuyForeColor;
            colBuyCashQty.DefaultCellStyle.ForeColor = Config.User.OrderSideBuyForeColor;

            colSellPx.DefaultCellStyle.ForeColor = Config.User.OrderSideSellForeColor;
            colSellQty.DefaultCellStyle.ForeColor = Config.User.OrderSideSellForeColor;
            colSellCashQty.DefaultCellStyle.ForeColor = Config.User.OrderSideSellForeColor;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Closes svr and unhooks the price handler; a new delegate with the same target and
            // method removes the earlier subscription.
            this.svr.Closed();

            this.svr.StrategyValueUpdated -= new Deleg<object, IxnoZa.Structures.StrategyValue>(OnStrategyValueUpdated);
            // _sync is null if Load never ran, so there is nothing to unregister.
            if (_sync != null)
                DataManager.RealOrderMapper.GetOrCreatePosition().DataSync.RemoveSync(_sync);
        }

        #endregion

        #region CONTROL EVENTS

        #region UPDATES (BEGIN)

        /// <summary>
        /// Colour for reversion cells whose position is flat.
        /// </summary>
        private static readonly Color ZeroNetQtyGray = Color.Gray;
        /// <summary>
        /// Most cases set FormattingApplied, so the grid shows e.Value as the string given here.
        /// The first switch greys both reversion columns when auto-update is off; the second may
        /// then set a different colour for the same cell. Example: a NetQty of 1500 shows as
        /// "1,500" under an en-US culture, and 0 shows blank.
        /// </summary>
        private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridViewColumn column = dtg.Columns[e.ColumnIndex];
            DataGridViewRow row = dtg.Rows[e.RowIndex];
            InstrumentPosition position = (InstrumentPosition)row.DataBoundItem;

            // The total or subtotal row is drawn in bold in every column.
            if (position == _positions.LastItem)
            {
                Utils.SetFontBold(e.CellStyle, true);

                e.FormattingApplied = true;
            }

            switch (column.DataPropertyName)
            {
                case "ReversionCashQty":
                case "NetReversionCashQty":
                    if (svr.AutoUpdate)
                    {
                        e.CellStyle.ForeColor = dtg.DefaultCellStyle.ForeColor;
                    }
                    else
                    {
                        e.CellStyle.ForeColor = Color.Gray;
                    }
                    break;
            }

            switch (column.DataPropertyName)
            {
                case "Symbol":
                    // Symbol colour follows net quantity: buy colour when long, sell colour when
                    // short, dark gray when flat.
                    if (position.NetQty > 0L)
                    {
                        e.CellStyle.ForeColor = Config.User.OrderSideBuyForeColor;
                    }
                    else if (position.NetQty < 0L)
                    {
                        e.CellStyle.ForeColor = Config.User.OrderSideSellForeColor;
                    }
                    else
                    {
                        e.CellStyle.ForeColor = Color.DarkGray;
                    }
                    break;

                case "BuyQty":
                case "SellQty":
                case "NetQty":
                    // The cast expects the bound property to be a long. Zero becomes blank, so the
                    // sell colour that zero NetQty gets below does not show on any text.
                    long qty = (long)e.Value;
                    if (qty != 0L)
                    {
                        e.Value = qty.ToString("N0");
                    }
                    else
                    {
                        e.Value = "";
                    }
                    if (column.DataPropertyName == "NetQty")
                    {
                        if (qty > 0L)
                        {
                            e.CellStyle.ForeColor = Config.User.OrderSideBuyForeColor;
                        }
                        else
                        {
                            e.CellStyle.ForeColor = Config.User.OrderSideSellForeColor;
                        }
                    }
                    e.FormattingApplied = true;
                    break;

                case "BuyPx":
                    e.FormattingApplied = true;
                    // On the total row the BuyPx cell shows total buy cash only while the cash
                    // column is hidden, using DecimalPlaces digits.
                    if (position == _positions.LastItem)
                    {
                        if (!colBuyCashQty.Visible)
                        {
                            e.Value = position.BuyCashQty.ToString("N" + position.DecimalPlaces.ToString());
                        }
                        else
                        {
                            e.Value = "";
                        }
                    }
                    else
                    {
                        // Prices use twice DecimalPlaces digits: with DecimalPlaces 2 the format
                        // is "N4", so 12.3456 shows in full. Blank when there is no buy quantity.
                        double buyPx = (double)e.Value;
                        if (position.BuyQty != 0L)
                        {
                            e.Value = buyPx.ToString("N" + (position.DecimalPlaces * 2).ToString());
                        }
                        else
                        {
                            e.Value = "";
                        }
                    }
                    break;

                case "SellPx":
                    e.FormattingApplied = true;
                    // Same rule as BuyPx, for the sell side.
                    if (position == _positions.LastItem)
                    {
                        if (!colSellCashQty.Visible)
                        {
                            e.Value = position.SellCashQty.ToString("N" + position.DecimalPlaces.ToString());
                        }
                        else
                        {
                            e.Value = "";
                        }
                    }
                    else
                    {
                        double sellPx = (double)e.Value;
                        if (position.SellQty != 0L)
                        {
                            e.Value = sellPx.ToString("N" + (position.DecimalPlaces * 2).ToString());
                        }
                        else
                        {
                            e.Value = "";
                        }
                    }
                    break;

                case "NetPx":
                    e.FormattingApplied = true;
                    // Net price has no meaning on the total row, so it is left blank there.
                    if (position != _positions.LastItem)
                    {
                        double netPx = (double)e.Value;
                        e.Value = netPx.ToString("N" + (position.DecimalPlaces * 2).ToString());
                    }
                    else
                    {
                        e.Value = "";
                    }
                    break;

                case "BuyCashQty":
                case "SellCashQty":
                    double amount = (double)e.Value;
                    // Absolute amounts up to 0.00001 count as zero and show blank.
                    if (Math.Abs(amount) > 0.00001)
                    {
                        e.Value = amount.ToString("N2");
                    }
                    else
                    {
                        e.Value = "";
                    }
                    e.FormattingApplied = true;
                    break;

                case "NetCashQty":
                    e.FormattingApplied = true;
                    // Unlike buy and sell cash, net cash is always shown, so zero appears as
                    // "0.00".
                    e.Value = ((double)e.Value).ToString("N2");
                    break;

                case "ReversionCashQty":
                    e.FormattingApplied = true;

                    // double.MinValue marks a value not yet computed, set by
                    // OnStrategyValueUpdated_UI; it is filled in here on first paint.
                    if (position.ReversionCashQty == double.MinValue)
                    {
                        UpdateReversionCashQty(position);
                    }

                    double rougeEdge = position.ReversionCashQty;
                    if (Math.Abs(rougeEdge) > 0.00001)
                    {
                        e.Value = rougeEdge.ToString("N2");
                    }
                    else
                    {
                        e.Value = "";
                    }

                    double netNotional = position.NetCashQty;
                    // The cell is greyed when net cash is about zero.
                    if (Math.Abs(netNotional) < 0.00001)
                    {
                        e.CellStyle.ForeColor = ZeroNetQtyGray;
                    }
                    break;

                case "NetReversionCashQty":
                    e.FormattingApplied = true;

                    // On the total row, every other row whose ReversionCashQty is still the marker
                    // gets it computed here as well.
                    if (position == _positions.LastItem)
                    {
                        double total = 0;
                        foreach (InstrumentPosition pos in _positions)
                        {
                            if (pos != position)
                            {
                                if (pos.ReversionCashQty == double.MinValue)
                                {
                                    UpdateReversionCashQty(pos);
                                }

                                total += pos.NetReversionCashQty;
                            }
                        }
                        e.Value = total.ToString("N2");
                    }

                    if (position.ReversionCashQty == double.MinValue)
                    {
                        UpdateReversionCashQty(position);
                    }

                    e.Value = position.NetReversionCashQty.ToString("N2");

                    // Flat positions are greyed.
                    if (position.NetQty == 0L)
                    {
                        e.CellStyle.ForeColor = ZeroNetQtyGray;
                    }
                    break;

                case "NetReversionPerc":
                    e.FormattingApplied = true;

                    if (position.ReversionCashQty == double.MinValue)
                    {
                        UpdateReversionCashQty(position);
                    }
                    // One decimal and a percent sign: 2.34 shows as "2.3%".
                    e.Value = position.NetReversionPerc.ToString("N1") + "%";

                    if (position.NetQty == 0L)
                    {
                        e.CellStyle.ForeColor = ZeroNetQtyGray;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only visibility changes of the two reversion columns matter; svr subscribes and appears
        /// only while both are visible.
        /// </summary>
        private void dtg_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            DataGridViewColumn col = e.Column;
            DataGridViewElementStates states = e.StateChanged;

            if (states == DataGridViewElementStates.Visible)
            {
                switch (col.DataPropertyName)
                {
                    case "ReversionCashQty":
                    case "NetReversionCashQty":
                        if (colReversionCashQty.Visible && colNetReversionCashQty.Visible)
                        {
                            // Every row's symbol is sent to svr, and the grid is shortened to end
                            // where svr starts.
                            List<string> symbols = new List<string>(_positions.Count);
                            foreach (InstrumentPosition position in _positions)
                            {
                                symbols.Add(position.Symbol);
                            }
                            svr.AddSymbols(symbols);

                            svr.Visible = true;
                            dtg.Height = svr.Top;
                        }
                        else
                        {
                            // With either column hidden, svr drops its symbols and the grid takes
                            // the full client height.
                            svr.ClearSymbols();

                            svr.Visible = false;
                            dtg.Height = this.ClientSize.Height;
                        }
                        break;
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void dtg_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // Index -1 is the header row, which has no bound position.
            if (e.RowIndex == -1) return;

            DataGridViewColumn column = dtg.Columns[e.ColumnIndex];
            DataGridViewRow row = dtg.Rows[e.RowIndex];
            InstrumentPosition position = (InstrumentPosition)row.DataBoundItem;

            switch (column.DataPropertyName)
            {
                case "ReversionCashQty":
                    // The tooltip names the quoted price source: ask when long, bid when short;
                    // without a strategy value it falls back to the close price from DataManager.
                    IxnoZa.Structures.StrategyValue strategyValue = svr.GetStrategyValue(position.Symbol);
                    if (strategyValue != null)
                    {
                        if (position.NetQty > 0L)
                        {
                            e.ToolTipText = "Ask px: " + strategyValue.askPrice.ToString();
                        }
                        else if (position.NetQty < 0L)
                        {
                            e.ToolTipText = "Bid px: " + strategyValue.bidPrice.ToString();
                        }
                        else
                        {
                            e.ToolTipText = "No qty to revert.";
                        }
                    }
                    else
                    {
                        PriceInfo priceInfo = DataManager.GetPriceInfo(position.Symbol);
                        if (priceInfo != null)
                        {
                            e.ToolTipText = "No bid/ask, using close px: " + priceInfo.ClosePrice.ToString();
                        }
                        else
                        {
                            e.ToolTipText = "No bid/ask/close prices found.";
                        }
                    }
                    break;
            }
        }

        #endregion

        #region UPDATES: POSITION SELECTIONS

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void dtg_SelectionChanged(object sender, EventArgs e)
        {
            // Collects distinct selected rows, skipping total and subtotal rows. With zero or one
            // row, any subtotal is removed and the position's own total comes back; with two or
            // more, a subtotal over them and a composite total over that become the last row.
            // Example: cells in rows 2, 2 and 5 give the set {2, 5} and a subtotal labelled with
            // count 2.
            if (_selfUpdate.Locked) return;

            // Find distinct selected rows.
            HashSet<int> selectedRows = new HashSet<int>();

            Position pos = DataManager.RealOrderMapper.Position;

            foreach (DataGridViewCell cell in dtg.SelectedCells)
            {
                InstrumentPosition position = _positions[cell.RowIndex];
                if ((position.UniqueName == "__Total") || (position.UniqueName == "__Subtotal")) continue;

                selectedRows.Add(cell.RowIndex);
            }

            // Remove existing subtotals.
            if (selectedRows.Count <= 1)
            {
                // Remove previous sub-total.
                if (_subTotalPosition != null)
                {
                    pos.RemoveSubTotal(_subTotalPosition);
                }

                // Update total.
                ReplaceTotalWith(pos.TotalPosition);

                _subTotalPosition = null;
                _positions.LastItem = pos.TotalPosition;
                dtg.AutoResizeColumn(colInstrument.Index, DataGridViewAutoSizeColumnMode.AllCells);

                return;
            }

            // Go(!). Lock because we're adding to orders-related datasync.
            List<InstrumentPosition> selected = new List<InstrumentPosition>(selectedRows.Count);
            foreach (int rowIndex in selectedRows)
            {
                selected.Add(_positions[rowIndex]);
            }

            // Locks the same two sync roots, in the same order, as ReplaceTotalWith.
            using (Safe.LockMulti(new object[] {
                DataManager.RealOrders.SyncRoot,
                _sync.SyncRoot }))
            {
                // Remove previous sub-total.
                if (_subTotalPosition != null)
                {
                    // Only one subtotal is kept registered with Position at a time.
                    pos.RemoveSubTotal(_subTotalPosition);
                }

                CompositeInstrumentPosition compPosition = pos.AddSubTotal(selected);
                // The label is the resource text followed by the row count, such as "(3)".
                compPosition.Symbol = Resources.SubTotal + " (" + selected.Count.ToString() + ")";

                _subTotalPosition = compPosition;
                // Fills the new subtotal's figures from the orders.
                pos.UpdateCompPositionFromOrders(compPosition);

                // Update total.
                CompositeInstrumentPosition totalPos = new CompositeInstrumentPosition(compPosition);

                // The composite total built over the subtotal replaces the current last row.
                ReplaceTotalWith(totalPos);
            }

            dtg.AutoResizeColumn(colInstrument.Index, DataGridViewAutoSizeColumnMode.AllCells);
        }

        #endregion

        #region UPDATES: BUTTONS

        // User choice only, refresh data manually.
        private void tsiRefreshData_Click(object sender, EventArgs e)
        {
            // Empties the grid first, then rebuilds position data from orders for today's date.
            Log.Info("User manually refreshed data on Intraday Position screen.");

            _positions.Clear();
            CreatePostitionDataFromOrders();
        }

        #endregion

        #region STRATEGY VALUES

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void WindowCreated()
        {
            base.WindowCreated();
            // New windows take their auto-update setting from the user configuration.
            this.svr.AutoUpdate = Config.User.AutoUpdateNewFrmPositionPrices;
        }

        /// <summary>
        /// BeginInvoke posts the work to the form's UI thread and returns without waiting.
        /// </summary>
        private void OnStrategyValueUpdated(object sender, IxnoZa.Structures.StrategyValue sv)
        {
            // Call proper side from delegate.
            this.BeginInvoke(
                new Deleg<object, IxnoZa.Structures.StrategyValue>(OnStrategyValueUpdated_UI),
                new object[] { sender, sv });
        }

        /// <summary>
        /// Rows with the incoming symbol, and the last row, take the new bid and ask when either
        /// moves by 0.00001 or more; their reversion value is reset to the marker and ResetItem
        /// repaints the row so formatting recomputes it.
        /// </summary>
        private void OnStrategyValueUpdated_UI(object sender, IxnoZa.Structures.StrategyValue sv)
        {
            for (int i = 0; i < _positions.Count; i++)
            {
                InstrumentPosition ip = _positions[i];
                if ((ip.Symbol == sv.securitySymbol) || (ip == _positions.LastItem))
                {
                    if (!(Math.Abs(ip.BidPx - sv.bidPrice) < 0.00001) ||
                        !(Math.Abs(ip.AskPx - sv.askPrice) < 0.00001))
                    {
                        ip.BidPx = (double)sv.bidPrice;
                        ip.AskPx = (double)sv.askPrice;
                        ip.ReversionCashQty = double.MinValue;

                        _positions.ResetItem(i);
                    }
                }
            }
        }

        /// <summary>
        /// Sorting by ReversionCashQty recomputes it on every row first, so rows are not compared
        /// on double.MinValue markers or stale prices.
        /// </summary>
        [SuppressMessageAttribute("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "sort")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnBeforeItemsOrderChanged(object sender, ref PropertyDescriptor prop, ref ListSortDirection direction)
        {
            switch (prop.Name)
            {
                case "ReversionCashQty":
                    foreach (InstrumentPosition pos in _positions)
                    {
                        UpdateReversionCashQty(pos);
                    }
                    break;
            }
        }

        /// <summary>
        /// Compares date parts only; null entries are skipped and an empty list gives false.
        /// Example: a reference at 10:30 and an entry at 23:59 on the same day match.
        /// </summary>
        private bool AnySameDate(DateTime refDate, params DateTime?[] dates)
        {
            // Ignore times.
            refDate = refDate.Date;

            // Loop through array.
            foreach (DateTime? d in dates)
            {
                if (d.HasValue)
                {
                    if (d.Value.Date == refDate)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region UPDATE REVERSION CASH QTY

        /// <summary>
        /// For the last row, sums the children of a composite, or every list row otherwise,
        /// skipping itself by UniqueName and computing missing child values first. Flat rows get
        /// zero. Other rows value their net quantity with Utils.CalcVolume at a chosen price.
        /// </summary>
        private void UpdateReversionCashQty(InstrumentPosition pos)
        {
            double reversionCashQty;

            if (pos == _positions.LastItem)
            {
                reversionCashQty = 0;

                CompositeInstrumentPosition compPos = pos as CompositeInstrumentPosition;
                ICollection<InstrumentPosition> source = compPos != null ? compPos.ChildPositions : (ICollection<InstrumentPosition>)_positions;

                foreach (InstrumentPosition ip in source)
                {
                    if (ip.UniqueName == pos.UniqueName) continue;

                    if (ip.ReversionCashQty == double.MinValue)
                    {
                        UpdateReversionCashQty(ip);
                    }
                    reversionCashQty += ip.ReversionCashQty;
                }

                pos.ReversionCashQty = reversionCashQty;
                UpdateNetReversionPerc(pos);

                return;
            }

            long netQty = pos.NetQty;
            if (netQty == 0)
            {
                pos.ReversionCashQty = 0;
                UpdateNetReversionPerc(pos);

                return;
            }

            double price = double.MinValue;
            if (Config.User.IntradayPositionReversionUseCounterPx)
            {
                // In counter-price mode a long row uses the bid and a short row the ask; a short
                // row without a bid takes BidPx, which is the marker, so the close-price fallback
                // below runs.
                if (netQty > 0 || pos.BidPx == double.MinValue)
                {
                    price = pos.BidPx;
                }
                else
                {
                    price = pos.AskPx;
                }
            }
            else
            {
                IxnoZa.Structures.StrategyValue sv = svr.GetStrategyValue(pos.Symbol);
                // Otherwise the trade price is used, but only when svr has a value for the symbol
                // and the trade price is non-zero.
                if ((sv != null) && (sv.tradePrice != 0))
                {
                    price = sv.tradePrice;
                }
            }

            // Get price (close), if available.
            if (price == double.MinValue)
            {
                // The close price is the fallback when no other price was found.
                PriceInfo priceInfo = DataManager.GetPriceInfo(pos.Symbol);
                if (priceInfo != null)
                {
                    price = priceInfo.ClosePrice;
                }
            }

            // Get volume.
            reversionCashQty = Utils.CalcVolume(pos.Symbol, price, pos.NetQty);
            pos.ReversionCashQty = reversionCashQty;
            UpdateNetReversionPerc(pos);
        }

        /// <summary>
        /// At or above zero, the percent is ((sell + revert) / buy - 1) * 100: buy 1000, sell 400,
        /// revert 650 gives 5. Below zero, the revert amount moves to the buy side: buy 1000, sell
        /// 1100, revert -50 gives 1100 / 1050 - 1, about 4.76. With zero buy cash the double
        /// division gives infinity or NaN and does not throw.
        /// </summary>
        private void UpdateNetReversionPerc(InstrumentPosition pos)
        {
            double revertCash = pos.ReversionCashQty;
            if (revertCash >= 0)
            {
                // We're still mostly buy side.
                pos.NetReversionPerc = ((pos.SellCashQty + revertCash) / pos.BuyCashQty - 1) * 100.0;
            }
            else
            {
                // We're crossed over, revertCash is now negative.
                pos.NetReversionPerc = ((pos.SellCashQty) / (pos.BuyCashQty - revertCash) - 1) * 100.0;
            }
        }

        #endregion

        #region DATA SYNC / USEFUL FUNCTIONS

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CreatePostitionDataFromOrders()
        {
            // Only the date part of the time source's current time is passed on as the base date.
            ITimeSource ts = this._context.Get<ITimeSource>();
            DateTime now = ts.GetCurrentDateTime();
            DateTime baseDate = now.Date;

            DataManager.RealOrderMapper.Position.CreatePostitionDataFromOrders(baseDate);
        }

        /// <summary>
        /// Ordinary rows always pass; rows named __Total or __Subtotal pass only while they are the
        /// current LastItem, so older total objects never appear as rows.
        /// </summary>
        private bool FilterDayaSync(InstrumentPosition pos)
        {
            if ((pos.UniqueName != "__Total") && (pos.UniqueName != "__Subtotal"))
            {
                return true;
            }

            // If it isn't the Last, skip it...
            return (pos == _positions.LastItem);
        }

        /// <summary>
        /// Does nothing when pos is already the last item. LastItem is set before AddOrUpdate
        /// because the filter only admits a total that is already LastItem.
        /// </summary>
        private void ReplaceTotalWith(InstrumentPosition pos)
        {
            // Remove last position's RO (Totals), but first lock everything that can be locked.
            using (Safe.LockMulti(new object[]{
				DataManager.RealOrders.SyncRoot,
				_sync.SyncRoot }))
            {
                if (_positions.LastItem != pos)
                {
                    if (_positions.LastItem != null)
                    {
                        _sync.Remove(_positions.LastItem);
                    }

                    // Update totals.
                    _positions.LastItem = pos;
                    _sync.AddOrUpdate(pos);
                    _sync.Update();
                }
            }
        }

        #endregion

        /// <summary>
        /// Repaints both reversion columns, whose colour depends on svr.AutoUpdate.
        /// </summary>
        private void svr_AutoUpdateChanged(object sender, bool autoUpdate)
        {
            dtg.InvalidateColumn(colReversionCashQty.Index);
            dtg.InvalidateColumn(colNetReversionCashQty.Index);
        }

        #endregion

        #region POSITION ITEMS

        private void OnItemAdded(
            object sender, int index, InstrumentPosition pos)
        {
            // Total and subtotal rows carry no tradable symbol, so svr is not asked for them.
            if ((pos.UniqueName == "__Total") || (pos.UniqueName == "__Subtotal")) return;

            // Values are requested again only when the symbol was newly added, not for a repeated
            // one.
            bool symAdded = svr.AddSymbol(pos.Symbol);
            if (symAdded)
            {
                svr.RequestStrategyValues();
            }
        }

        private void OnItemRemoved(
            object sender, int index, InstrumentPosition pos)
        {
            if ((pos.UniqueName == "__Total") || (pos.UniqueName == "__Subtotal")) return;

            // Likewise, values are requested again only when the symbol was actually removed.
            bool symRemoved = svr.RemoveSymbol(pos.Symbol);
            if (symRemoved)
            {
                svr.RequestStrategyValues();
            }
        }

        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the context menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
