/*
 * Shows one security's order book in a read-only grid bound to rows from a CombinerBookUpdater.
 * SetSecurity releases the previous book, subscribes to bids and offers, and gives a new updater
 * the grid and BookConfig; ReleaseBook undoes both on change or close. Painting is custom: the top
 * rows of one side can be highlighted by background or bold font, and Arrow markers are drawn in
 * the price columns. A left click on a price or quantity raises PriceClicked or QtyClicked. A
 * right click opens an order form on the opposite side, filled from the rows down to the click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Book of one security in a single grid: row i holds the i-th buy and the i-th sell offer
    /// (UiBookLine). The rows come from the shared BookState combiner through a
    /// CombinerBookUpdater, so several windows on the same security share one combiner.
    /// </summary>
    public class FrmBook : FrmBase
    {
        // The ticket names it FrmBook.BookEntryArgs; it is the book grid's own.
        public class BookEntryArgs : FrmBook_DoubleDtg.BookEntryArgs
        {
        }

        /// <summary>
        /// A marker drawn in the price column of one side, just below row Index (above the first
        /// row when Index is -1).
        /// </summary>
        public class Arrow
        {
            FrmBook _book;
            Side _side;
            Color _fillColor = Color.Black;
            int _index = -1;
            bool _visible = true;

            public Arrow(FrmBook book)
            {
                _book = book;
            }

            /// <summary>
            /// Each setter invalidates the whole grid, so a change shows on the next paint.
            /// </summary>
            public Side Side { get { return _side; } set { _side = value; _book.dtg.Invalidate(); } }
            public Color FillColor { get { return _fillColor; } set { _fillColor = value; _book.dtg.Invalidate(); } }
            public int Index { get { return _index; } set { _index = value; _book.dtg.Invalidate(); } }
            public bool Visible { get { return _visible; } set { _visible = value; _book.dtg.Invalidate(); } }
        }

        /// <summary>
        /// Full highlight; the lighter color below marks a partly taken last row.
        /// </summary>
        static readonly Color HighlightColor = Color.FromArgb(255, 236, 160);
        static readonly Color PartialHighlightColor = Color.FromArgb(255, 246, 210);

        IRegistry _context;
        IFormatProvider _formatProvider;
        string _curSymbol;
        IUiSecurity _security;
        ISubscription _subscription;
        CombinerBookUpdater _updater;
        BookConfig _bookConfig = new BookConfig();
        List<Arrow> _arrows = new List<Arrow>();
        Side _highlightSide = Side.Undefined;
        /// <summary>
        /// -1 together with Side.Undefined means no highlight; CellPainting compares rows against
        /// it.
        /// </summary>
        int _highlightRow = -1;
        bool _partialLastLineHighlight;
        bool _highlightBackgroundArea = true;
        bool _highlightBookOnMouseOver;
        bool _showOrderFormOnClick = true;
        /// <summary>
        /// Made on first need in CellPainting from the grid's cell font, then reused.
        /// </summary>
        Font _boldFont;

        DataGridView dtg;
        DataGridViewTextBoxColumn colBuyBroker;
        DataGridViewTextBoxColumn colBuyQty;
        DataGridViewTextBoxColumn colBuyPrice;
        DataGridViewTextBoxColumn colSellPrice;
        DataGridViewTextBoxColumn colSellQty;
        DataGridViewTextBoxColumn colSellBroker;
        Panel pnlToolbar;
        Button btnSelectSecurity;
        UcSymbolInput ucSymbolInput;

        public FrmBook(IRegistry context, MultilevelStopwatch stopwatch)
        {
            // Times InitializeComponent under the given stopwatch.
            MultilevelStopwatch.Start(stopwatch, "FrmBook.InitializeComponent");
            InitializeComponent();
            MultilevelStopwatch.End(stopwatch);

            _context = context;
            // Used only to format quantities; prices go through Utils.PrintPrice with the symbol.
            _formatProvider = _context.Get<IFormatProvider>();
            ucSymbolInput.SymbolSet += new RetDeleg<bool, object, string>(OnSymbolConfirmed);
            UpdateFormTitle();
        }

        /// <summary>
        /// The empty delegates let the click handler raise these events without null checks.
        /// </summary>
        public event Deleg<object, BookEntryArgs> PriceClicked = delegate { };
        public event Deleg<object, BookEntryArgs> QtyClicked = delegate { };
        /// <summary>Not raised on an unknown symbol: the book empties and stays (the ticket's, while Ativo is typed).</summary>
        public event Deleg<object, IUiSecurity> SecurityRejected = delegate { };

        public DataGridView Dtg { get { return dtg; } }

        /// <summary>The control to put in a layout when the book is hosted inside another form.</summary>
        public Control SingleControl { get { return this; } }

        public IUiSecurity Security { get { return _security; } }

        /// <summary>Buy offers as shown, best first; null while no security is set.</summary>
        public IList<UiOffer> BuyOffers { get { return _updater != null ? _updater.DispBuyOffers : null; } }
        public IList<UiOffer> SellOffers { get { return _updater != null ? _updater.DispSellOffers : null; } }

        /// <summary>
        /// Arrows added here show at the next repaint; the list itself does not invalidate the
        /// grid.
        /// </summary>
        public List<Arrow> Arrows { get { return _arrows; } }

        public bool LockSymbol
        {
            // Locked means the symbol input is inactive; the setter also disables the select
            // button.
            get { return !ucSymbolInput.Active; }
            set
            {
                ucSymbolInput.Active = !value;
                btnSelectSecurity.Enabled = !value;
            }
        }

        public bool SymbolSelectorVisible
        {
            get { return btnSelectSecurity.Visible; }
            set
            {
                btnSelectSecurity.Visible = value;
                // Hiding the selector also hides an open symbol input.
                if (!value)
                    ucSymbolInput.Hide();
            }
        }

        public bool ButtonsVisible
        {
            get { return pnlToolbar.Visible; }
            set { pnlToolbar.Visible = value; }
        }

        public bool ShowOrderFormOnClick
        {
            get { return _showOrderFormOnClick; }
            set { _showOrderFormOnClick = value; }
        }

        public Color TitleColor
        {
            get { return pnlToolbar.BackColor; }
            set { pnlToolbar.BackColor = value; }
        }

        public bool Border
        {
            get { return dtg.BorderStyle != BorderStyle.None; }
            set { dtg.BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None; }
        }

        /// <summary>
        /// True paints the highlighted rows' background; false shows them in bold instead.
        /// </summary>
        public bool HighlightBackgroundArea
        {
            get { return _highlightBackgroundArea; }
            set { _highlightBackgroundArea = value; dtg.Invalidate(); }
        }

        /// <summary>Highlights the rows from the top down to the row under the mouse.</summary>
        public bool HighlightBookOnMouseOver
        {
            get { return _highlightBookOnMouseOver; }
            set { _highlightBookOnMouseOver = value; }
        }

        /// <summary>Paints the last highlighted row lighter, as only partly taken.</summary>
        public bool PartialLastLineHighlight
        {
            get { return _partialLastLineHighlight; }
            set { _partialLastLineHighlight = value; dtg.Invalidate(); }
        }

        /// <summary>
        /// Highlights rows 0 to row of one side; Side.Undefined or a negative row clears it.
        /// </summary>
        public void SetHighlight(Side side, int row)
        {
            // E.g. Side.Buy with row 2 highlights the buy cells of rows 0 to 2. No cell is of
            // Side.Undefined and no row index is below 0, so either value clears the highlight.
            _highlightSide = side;
            _highlightRow = row;
            dtg.Invalidate();
        }

        public void SetSecurity(string symbol, bool onlyIfSymbolExists)
        {
            // True accepts only a known security. False makes a reference for an unknown symbol,
            // which the check below still turns away when it has no offer lists.
            IUiSecurity sec = onlyIfSymbolExists ? FeedDataMngr.GetUiSecurity(symbol) : FeedDataMngr.GetUiSecurityOrCreateRef(symbol);
            // A placeholder (UiRefSecurity) of a symbol with no market data, e.g. one a condition names, has no
            // offer lists to show: unknown as well.
            if (sec == null || sec.BuyOffers == null)
            {
                Log.Warning("Symbol info not found: '{0}'", symbol);
                // Kept so SaveState still stores the typed symbol; SetSecurity(null) leaves it
                // alone.
                _curSymbol = symbol;
                SetSecurity((IUiSecurity)null);
                return;
            }
            SetSecurity(sec);
        }

        public void SetSecurity(IUiSecurity security)
        {
            // Release first, so the old subscription and combiner hold are dropped before new ones
            // are taken.
            ReleaseBook();

            _security = security;
            if (security != null)
            {
                // Set only for a real security, so a cleared book keeps the last symbol.
                _curSymbol = security.Symbol;
                _updater = new CombinerBookUpdater();
                _updater.Security = security;
                _updater.Dtg = dtg;
                // Binds the grid to the combined rows (see CombinerBookUpdater.BookConfig).
                _updater.BookConfig = _bookConfig;
                // Subscribes, for bid and offer entries only, under the "Book" name that
                // ReleaseBook unsubscribes with.
                _subscription = FeedDataMngr.SubscriptionManager.Subscribe(security.Symbol, "Book",
                    SubscriptionSource.BookSplit, MDEntryType.Bid, MDEntryType.Offer);
            }
            UpdateFormTitle();
        }

        public override void SaveState(XmlDocument doc, XmlElement elem)
        {
            base.SaveState(doc, elem);
            Xml.CreateNewElement(elem, "Security", _curSymbol);
        }

        public override void LoadState(XmlDocument doc, XmlElement elem)
        {
            foreach (XmlElement xmlElem in elem.ChildNodes)
            {
                // Empty text is skipped. False makes a reference security if the symbol is
                // unknown, and the input box is hidden since the symbol is already chosen.
                if (xmlElem.Name == "Security" && !string.IsNullOrEmpty(xmlElem.InnerText))
                {
                    SetSecurity(xmlElem.InnerText, false);
                    ucSymbolInput.Hide();
                }
            }

            // The base state is restored after the security has been set.
            base.LoadState(doc, elem);
        }

        protected override void OnClosed(EventArgs e)
        {
            ReleaseBook();
            base.OnClosed(e);
        }

        /// <summary>
        /// Drops the feed subscription and this window's hold on the shared combiner.
        /// </summary>
        void ReleaseBook()
        {
            if (_subscription != null)
            {
                FeedDataMngr.SubscriptionManager.Unsubscribe(_subscription, "Book");
                _subscription = null;
            }
            if (_updater != null)
            {
                // The grid is unbound before the combiner is released, so it stops reading the
                // combiner's rows.
                dtg.DataSource = null;
                BookState.ReleaseBookCombiner(_security, _bookConfig, _updater);
                _updater = null;
            }
        }

        void UpdateFormTitle()
        {
            // The placeholder text shows while no security is set.
            Text = (_security != null ? _security.Symbol : "<desconhecido>") + " - Book";
        }

        bool OnSymbolConfirmed(object sender, string symbol)
        {
            SetSecurity(symbol, true);
            // Always true, even when the symbol turned out unknown and the book was cleared.
            return true;
        }

        void btnSelectSecurity_Click(object sender, EventArgs e)
        {
            ucSymbolInput.ShowAndFocus();
        }

        bool IsBuyColumn(int columnIndex)
        {
            // Any other column, one of the three sell ones, counts as sell.
            return columnIndex == colBuyBroker.Index || columnIndex == colBuyQty.Index || columnIndex == colBuyPrice.Index;
        }

        void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The header row and empty cells keep the grid's default formatting.
            if (e.RowIndex < 0 || e.Value == null)
                return;

            // Columns are told apart by their bound property name.
            string col = dtg.Columns[e.ColumnIndex].DataPropertyName;
            if (col == "BuyQty" || col == "SellQty")
            {
                e.Value = Utils.PrintQuantity((double)e.Value, _formatProvider);
                e.FormattingApplied = true;
            }
            else if ((col == "BuyPrice" || col == "SellPrice") && _security != null)
            {
                // Prices are formatted per symbol; with no security this branch is skipped and the
                // grid shows its own default text.
                e.Value = Utils.PrintPrice(_security.Symbol, (double)e.Value);
                e.FormattingApplied = true;
            }
        }

        void dtg_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            Side cellSide = IsBuyColumn(e.ColumnIndex) ? Side.Buy : Side.Sell;
            // The highlight covers rows 0 through _highlightRow of the matching side only.
            if (cellSide == _highlightSide && e.RowIndex <= _highlightRow)
            {
                // E.g. rows 0 to 2 highlighted with partial on: rows 0 and 1 get the full color
                // and row 2 the lighter one.
                bool partial = _partialLastLineHighlight && e.RowIndex == _highlightRow;
                if (_highlightBackgroundArea)
                    e.CellStyle.BackColor = partial ? PartialHighlightColor : HighlightColor;
                else
                {
                    if (_boldFont == null)
                        _boldFont = new Font(dtg.DefaultCellStyle.Font ?? dtg.Font, FontStyle.Bold);
                    e.CellStyle.Font = _boldFont;
                }
            }

            // The default cell is painted first with any style changes, then the arrows on top.
            // Handled stops the grid from painting the cell again.
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);

            int priceCol = cellSide == Side.Buy ? colBuyPrice.Index : colSellPrice.Index;
            if (e.ColumnIndex == priceCol)
            {
                foreach (Arrow arrow in _arrows)
                {
                    if (!arrow.Visible || arrow.Side != cellSide)
                        continue;
                    int y;
                    if (arrow.Index == e.RowIndex)
                        y = e.CellBounds.Bottom - 1;
                    else if (arrow.Index == -1 && e.RowIndex == 0)
                        y = e.CellBounds.Top;
                    else
                        continue;
                    // Buy arrows sit at the right end of the buy price cell and sell arrows at the
                    // left end of the sell price cell. The triangle is 7 pixels wide and 8 tall
                    // and points right.
                    int x = cellSide == Side.Buy ? e.CellBounds.Right - 8 : e.CellBounds.Left + 1;
                    using (var brush = new SolidBrush(arrow.FillColor))
                        e.Graphics.FillPolygon(brush, new Point[] { new Point(x, y - 4), new Point(x + 7, y), new Point(x, y + 4) });
                }
            }
            e.Handled = true;
        }

        void dtg_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            // The row's bound item is the UiBookLine holding both sides.
            UiBookLine line = (UiBookLine)dtg.Rows[e.RowIndex].DataBoundItem;
            bool isBuyer = IsBuyColumn(e.ColumnIndex);
            Side side = isBuyer ? Side.Buy : Side.Sell;

            // The quantity runs from the top row down to the clicked row, and the price is the
            // last price seen in that range. Rows past the side's depth add nothing.
            double accumQty = 0;
            double? price = null;
            // E.g. buy quantities of 100, 200 and 300 in rows 0 to 2: a click on row 2 gives
            // accumQty 600 and row 2's price. A click on a row past the buy depth adds 0 and keeps
            // the last price above it.
            for (int i = 0; i <= e.RowIndex; i++)
            {
                UiBookLine above = (UiBookLine)dtg.Rows[i].DataBoundItem;
                double? qty = above.GetQty(side);
                if (qty != null)
                    accumQty += (double)qty;
                if (above.GetPrice(side) != null)
                    price = above.GetPrice(side);
            }

            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        // A row with no offer on the clicked side raises nothing.
                        if (line.GetPrice(side) == null)
                            break;

                        BookEntryArgs bookArgs = new BookEntryArgs();
                        bookArgs.RowIndex = e.RowIndex;
                        bookArgs.Price = (double)line.GetPrice(side);
                        // Qty is the clicked row alone; AccumQty adds the rows above it.
                        bookArgs.Qty = (double)line.GetQty(side);
                        bookArgs.AccumQty = accumQty;

                        // Broker columns raise neither event.
                        if (e.ColumnIndex == colBuyPrice.Index || e.ColumnIndex == colSellPrice.Index)
                            PriceClicked(this, bookArgs);
                        else if (e.ColumnIndex == colBuyQty.Index || e.ColumnIndex == colSellQty.Index)
                            QtyClicked(this, bookArgs);
                        break;
                    }
                case MouseButtons.Right:
                    {
                        // Needs a symbol, even an unknown one kept from the last attempt.
                        if (!_showOrderFormOnClick || _curSymbol == null)
                            break;

                        var frmOrder = new Orders.FrmOrder(_context, null);
                        frmOrder.Symbol = _curSymbol;
                        // Zero leaves the order form's own quantity.
                        if (accumQty != 0)
                            frmOrder.OrderQty = accumQty;
                        if (price != null)
                            frmOrder.Price = (double)price;
                        // The ticket takes the opposite side of the clicked book side.
                        frmOrder.Side = isBuyer ? Side.Sell : Side.Buy;
                        // Keeps the order form level with a top-most book.
                        if (TopMost)
                            frmOrder.TopMost = TopMost;
                        frmOrder.CenterExecButtonOnCursor();
                        frmOrder.NewOrder();
                        frmOrder.Show();
                        break;
                    }
            }
        }

        void dtg_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (!_highlightBookOnMouseOver)
                return;
            // The header row (index -1) clears the highlight.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                SetHighlight(IsBuyColumn(e.ColumnIndex) ? Side.Buy : Side.Sell, e.RowIndex);
            else
                SetHighlight(Side.Undefined, -1);
        }

        void dtg_MouseLeave(object sender, EventArgs e)
        {
            if (_highlightBookOnMouseOver)
                SetHighlight(Side.Undefined, -1);
        }

        void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Grid data errors are only logged, so the grid shows no error dialog.
            Log.Error("Erro no DataGrid: {0}", e.Exception);
        }

        static DataGridViewTextBoxColumn NewColumn(string name, string property, string header, string toolTip)
        {
            var col = new DataGridViewTextBoxColumn();
            col.Name = name;
            col.DataPropertyName = property;
            col.HeaderText = header;
            col.ToolTipText = toolTip;
            // Not sortable, so the rows keep the order the combiner gives them.
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            return col;
        }

        /// <summary>
        /// AutoGenerateColumns is off, so only the six declared columns show, bound by property
        /// name to UiBookLine. The toolbar, added last, is docked first along the bottom, so the
        /// grid fills the space above it. The symbol input, added first, lies on top of both.
        /// </summary>
        void InitializeComponent()
        {
            dtg = new DataGridView();
            colBuyBroker = NewColumn("colBuyBroker", "BuyBrokerName", "Corr C", "Corretora Compradora");
            colBuyQty = NewColumn("colBuyQty", "BuyQty", "Qtd C", "Quantidade Compra");
            colBuyPrice = NewColumn("colBuyPrice", "BuyPrice", "Pr C", "Preço Compra");
            colSellPrice = NewColumn("colSellPrice", "SellPrice", "Pr V", "Preço Venda");
            colSellQty = NewColumn("colSellQty", "SellQty", "Qtd V", "Quantidade Venda");
            colSellBroker = NewColumn("colSellBroker", "SellBrokerName", "Corr V", "Corretora Vendedora");
            colBuyBroker.DefaultCellStyle.ForeColor = Color.Gray;
            colSellBroker.DefaultCellStyle.ForeColor = Color.Gray;
            pnlToolbar = new Panel();
            btnSelectSecurity = new Button();
            ucSymbolInput = new UcSymbolInput();
            ((System.ComponentModel.ISupportInitialize)dtg).BeginInit();
            SuspendLayout();

            dtg.AllowUserToAddRows = false;
            dtg.AllowUserToDeleteRows = false;
            dtg.AllowUserToResizeRows = false;
            dtg.AutoGenerateColumns = false;
            dtg.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dtg.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dtg.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dtg.ColumnHeadersHeight = 18;
            dtg.Columns.AddRange(new DataGridViewColumn[] { colBuyBroker, colBuyQty, colBuyPrice, colSellPrice, colSellQty, colSellBroker });
            dtg.Dock = DockStyle.Fill;
            dtg.Name = "dtg";
            dtg.ReadOnly = true;
            dtg.RowHeadersVisible = false;
            dtg.RowTemplate.Height = 17;
            dtg.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dtg.CellFormatting += dtg_CellFormatting;
            dtg.CellPainting += dtg_CellPainting;
            dtg.CellMouseClick += dtg_CellMouseClick;
            dtg.CellMouseEnter += dtg_CellMouseEnter;
            dtg.MouseLeave += dtg_MouseLeave;
            dtg.DataError += dtg_DataError;

            btnSelectSecurity.Location = new Point(5, 3);
            btnSelectSecurity.Name = "btnSelectSecurity";
            btnSelectSecurity.Size = new Size(86, 25);
            btnSelectSecurity.Text = "&Sel. Ativo";
            btnSelectSecurity.UseVisualStyleBackColor = true;
            btnSelectSecurity.Click += btnSelectSecurity_Click;

            pnlToolbar.Controls.Add(btnSelectSecurity);
            pnlToolbar.Dock = DockStyle.Bottom;
            pnlToolbar.Name = "pnlToolbar";
            pnlToolbar.Height = 32;

            ucSymbolInput.Active = true;
            ucSymbolInput.Anchor = AnchorStyles.Bottom;
            ucSymbolInput.Location = new Point(66, 306);
            ucSymbolInput.Name = "ucSymbolInput";
            ucSymbolInput.OkButtonEnabled = true;
            ucSymbolInput.Size = new Size(150, 58);

            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(330, 412);
            Controls.Add(ucSymbolInput);
            Controls.Add(dtg);
            Controls.Add(pnlToolbar);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "FrmBook";
            ((System.ComponentModel.ISupportInitialize)dtg).EndInit();
            ResumeLayout(false);
        }
    }
}
