/*
 * Shows one security's order book as two grids side by side, buy offers on the left and sell
 * offers on the right, fed by a market-data subscription for bid and offer entries. SetSecurity
 * resolves the symbol, rebinds both grids, subscribes to the new symbol before releasing the old
 * subscription, and hooks the security's offer lists so that newer offers move the time shown in
 * the title through a UI signal. Hiding or closing the form drops the subscription, and showing it
 * again resubscribes. Left clicks on price or quantity raise PriceClicked or QtyClicked with an
 * accumulated quantity, and right clicks open an order form for the opposite side. The sell grid's
 * vertical scroll bar drives the buy grid's scroll position and the width split between the grids.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Feeding
{
    public partial class FrmBook_DoubleDtg : FrmBase
    {
        public FrmBook_DoubleDtg(IRegistry context)
        {
            // InitializeComponent must run first so the grids and the symbol input exist before
            // the handlers below attach to them.
            InitializeComponent();

            _context = context;

            // The designer defines the columns with DataPropertyName bindings, so auto generation
            // is turned off to stop the grids adding a column per UiOffer property when DataSource
            // is set.
            dtgBuy.AutoGenerateColumns = false;
            dtgSell.AutoGenerateColumns = false;

            ContextMenu = null;

            // OnNewOfferReceived raises this signal, and its callback rebuilds the title.
            _uiBookUpdatedSignal = new UiSignal(this);
            _uiBookUpdatedSignal.Callback += new DelegVoid(UpdateFormTitle);

            _formatProvider = _context.Get<IFormatProvider>();

            ucSymbolInput.SymbolSet += new RetDeleg<bool, object, string>(OnSymbolConfirmed);

            // The scroll bars are found among each grid's child controls. The sell grid must
            // already hold a VScrollBar here, because the two lines after this attach handlers to
            // it directly.
            _buyVScrollBar = GetVScrollBar(dtgBuy);
            _sellVScrollBar = GetVScrollBar(dtgSell);
            _sellVScrollBar.VisibleChanged += new EventHandler(OnVScrollBar_VisibleChanged);
            _sellVScrollBar.Scroll += new ScrollEventHandler(OnVScrollBar_Scroll);
        }

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event Deleg<object, BookEntryArgs> PriceClicked = delegate { };

        public event Deleg<object, BookEntryArgs> QtyClicked = delegate { };

        public bool EnableChangeSecurity
        {
            get { return _enableChangeSecurity; }
            set { _enableChangeSecurity = value; }
        }

        public bool ButtonsVisible
        {
            get { return pnlToolbar.Visible; }
            set
            {
                pnlToolbar.Visible = value;

                // Only the buy grid's height is changed here: it gets the full client height when
                // the toolbar is hidden, and that height less the toolbar's height when the
                // toolbar is shown.
                if (!pnlToolbar.Visible)
                    dtgBuy.Height = ClientRectangle.Height;
                else
                    dtgBuy.Height = ClientRectangle.Height - pnlToolbar.Height;
            }
        }

        public bool LockSymbol
        {
            get { return ucSymbolInput.Active; }
            set { ucSymbolInput.Active = false; }
        }

        public bool ShowOrderFormOnClick
        {
            get { return _showOrderFormOnClick; }
            set { _showOrderFormOnClick = value; }
        }

        /// <summary>
        /// Stores the current symbol as a Security child element after the base state, which
        /// LoadState reads back.
        /// </summary>
        public override void SaveState(XmlDocument doc, XmlElement elem)
        {
            base.SaveState(doc, elem);

            XmlElement xmlSymbol = doc.CreateElement("Security");
            xmlSymbol.InnerText = _curSymbol;

            elem.AppendChild(xmlSymbol);
        }

        public override void LoadState(XmlDocument doc, XmlElement elem)
        {
            // Each child element is handled in its own try block, so a failing element does not
            // stop the rest. The base state is loaded after the loop.
            foreach (XmlElement xmlElem in elem.ChildNodes)
            {
                try
                {
                    string elemName = xmlElem.Name;

                    if (elemName == "Security")
                    {
                        // A restored layout passes false, so a reference is created even for a
                        // symbol the feed has not yet reported, and the symbol input is hidden.
                        SetSecurity(xmlElem.InnerText, false);
                        ucSymbolInput.Hide();
                    }
                }
                catch (Exception) { }
            }

            base.LoadState(doc, elem);
        }

        public void SetSecurity(string symbol, bool onlyIfSymbolExists)
        {
            _curSymbol = symbol;
            // onlyIfSymbolExists chooses between looking up only known securities, as for a typed
            // symbol, and creating a reference, as for a restored layout.
            IUiSecurity curSecurity;
            if (!onlyIfSymbolExists)
                curSecurity = FeedDataMngr.GetUiSecurityOrCreateRef(symbol);
            else
                curSecurity = FeedDataMngr.GetUiSecurity(symbol);

            // A null result, or a security that is not a UiSecurity and so carries no book,
            // empties both grids. It leaves _uiSecurity and its list handlers as they were.
            if (curSecurity == null)
            {
                Log.Warning("Symbol info not found: '{0}'", symbol);
                dtgBuy.DataSource = null;
                dtgBuy.Refresh();
                dtgSell.DataSource = null;
                dtgSell.Refresh();
            }
            else if (!(curSecurity is UiSecurity))
            {
                Log.Warning("Symbol info does not contain a book: '{0}'", symbol);
                dtgBuy.DataSource = null;
                dtgBuy.Refresh();
                dtgSell.DataSource = null;
                dtgSell.Refresh();
                curSecurity = null;
            }

            // Resetting to MinValue makes the first offer of the new book count as newer, and it
            // drops the time from the title until such an offer arrives.
            _lastUpdateDateTime = DateTime.MinValue;

            // The old subscription is put aside and released only after Subscribe has stored the
            // new one. It is released whether or not a new security was found.
            ISubscription oldSubscription = _subscription;

            if (curSecurity != null)
            {
                if (_uiSecurity != null)
                {
                    // Handlers come off the previous security's lists so its updates stop moving
                    // this form's title.
                    _uiSecurity.BuyOffers.AddingNew -= new AddingNewEventHandler(OnBookAddingNew);
                    _uiSecurity.SellOffers.AddingNew -= new AddingNewEventHandler(OnBookAddingNew);
                    _uiSecurity.BuyOffers.ListChanged -= new ListChangedEventHandler(OnBuyBookListChanged);
                    _uiSecurity.SellOffers.ListChanged -= new ListChangedEventHandler(OnSellBookListChanged);
                }

                UiSecurity uiSec = curSecurity as UiSecurity;
                if (uiSec != null)
                {
                    // The grids bind to the form's own _buyOffers and _sellOffers lists. Each
                    // BindingListSync is given the security's list, the form's list and the form.
                    var buyBindList = new BindingListSync<UiOffer>(uiSec.BuyOffers, _buyOffers, this);
                    var sellBindList = new BindingListSync<UiOffer>(uiSec.SellOffers, _sellOffers, this);
                    dtgBuy.DataSource = _buyOffers;
                    dtgSell.DataSource = _sellOffers;
                    Subscribe(symbol);
                    uiSec.BuyOffers.AddingNew += new AddingNewEventHandler(OnBookAddingNew);
                    uiSec.SellOffers.AddingNew += new AddingNewEventHandler(OnBookAddingNew);
                    uiSec.BuyOffers.ListChanged += new ListChangedEventHandler(OnBuyBookListChanged);
                    uiSec.SellOffers.ListChanged += new ListChangedEventHandler(OnSellBookListChanged);
                }
                _uiSecurity = uiSec;
            }

            if (oldSubscription != null)
                oldSubscription.Unsubscribe();

            UpdateFormTitle();
        }

        private void btnSelectSecurity_Click(object sender, EventArgs e)
        {
            ucSymbolInput.ShowAndFocus();
        }

        private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                DataGridView dtg = (DataGridView)sender;

                // The column's DataPropertyName decides the format, so one handler serves both
                // grids. Broker cells are left unchanged, and a failed cast or format is logged.
                string col = dtg.Columns[e.ColumnIndex].DataPropertyName;
                switch (col)
                {
                    case "Qty":
                        {
                            double qty = (double)e.Value;
                            e.Value = Utils.PrintQuantity(qty, _formatProvider);
                            break;
                        }
                    case "Price":
                        {
                            double price = (double)e.Value;
                            e.Value = Utils.PrintPrice(_uiSecurity.Symbol, price, _formatProvider);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Level.Error, "FrmBook - Error formatting cell", ex);
            }
        }

        private void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Log.Error("Erro no DataGrid: ", e.Exception.ToString());
        }

        private void dtg_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Left clicks act only on price and quantity cells of data rows. Broker cells and the
            // header row (RowIndex -1) do nothing.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        BookEntryArgs bookArgs = new BookEntryArgs();
                        bookArgs.RowIndex = e.RowIndex;

                        bool isValid;
                        DataGridView dtg;
                        if (sender == dtgBuy && (e.ColumnIndex == colBuyPrice.Index || e.ColumnIndex == colBuyQty.Index))
                        {
                            dtg = dtgBuy;
                            isValid = true;
                        }
                        else if (sender == dtgSell && (e.ColumnIndex == colSellPrice.Index || e.ColumnIndex == colSellQty.Index))
                        {
                            dtg = dtgSell;
                            isValid = true;
                        }
                        else
                        {
                            break;
                        }

                        if (e.RowIndex < 0) break;

                        UiOffer dgtOffer = (UiOffer)dtg.Rows[e.RowIndex].DataBoundItem;
                        bookArgs.Price = dgtOffer.Price;
                        bookArgs.Qty = dgtOffer.Qty;

                        if (isValid)
                        {
                            bookArgs.Qty = dgtOffer.Qty;
                            bookArgs.AccumQty = 0;
                            // AccumQty sums the clicked row and every row above it in the same
                            // grid. With quantities 100, 200 and 300, a click on the third row
                            // gives Qty 300 and AccumQty 600.
                            for (int i=e.RowIndex; i >= 0; i--)
                            {
                                UiOffer aboveOffer = (UiOffer)dtg.Rows[i].DataBoundItem;
                                bookArgs.AccumQty += aboveOffer.Qty;
                            }
                        }

                        // The price column is looked up on the clicked grid because the two grids
                        // order their columns differently: price is last in the buy grid (index 2)
                        // and first in the sell grid (index 0). Quantity is index 1 in both grids.
                        if (e.ColumnIndex == (dtg == dtgBuy ? colBuyPrice.Index : colSellPrice.Index))
                        {
                            if (!isValid) break;

                            PriceClicked(this, bookArgs);
                        }
                        else if (e.ColumnIndex == colBuyQty.Index || e.ColumnIndex == colSellQty.Index)
                        {
                            if (!isValid) break;

                            QtyClicked(this, bookArgs);
                        }

                        break;
                    }
                case MouseButtons.Right:
                    {
                        // Rows 0 through the clicked row are summed into the order quantity, and
                        // the last row read sets the price. With buy rows at 10.5 and 10.4 holding
                        // 100 and 200, a right click on the second row opens a sell order for 300
                        // at 10.4.
                        if (_showOrderFormOnClick)
                        {
                            DataGridView dtg = (DataGridView)sender;
                            bool isBuyer = (dtg == dtgBuy);
                            double accRollQty = 0;
                            double rollPrice;

                            if (isBuyer)
                            {
                                // The MaxValue and MinValue seeds mean that no row was read, as on
                                // a header click where RowIndex is -1. In that case the price is
                                // left unset, and a zero sum leaves the quantity unset.
                                rollPrice = double.MaxValue;
                            }
                            else
                            {
                                rollPrice = double.MinValue;
                            }

                            for (int i = 0; i <= e.RowIndex; i++)
                            {
                                UiOffer rowOffer = (UiOffer)dtg.Rows[i].DataBoundItem;
                                accRollQty += rowOffer.Qty;
                                rollPrice = rowOffer.Price;
                            }

                            var frmOrder = new Orders.FrmOrder(_context, null);
                            frmOrder.Symbol = _curSymbol;
                            if (accRollQty != 0)
                                frmOrder.OrderQty = accRollQty;
                            if (rollPrice != double.MinValue && rollPrice != double.MaxValue)
                                frmOrder.Price = rollPrice;

                            // Clicking the buy grid opens a sell order and clicking the sell grid
                            // opens a buy order.
                            if (isBuyer)
                                frmOrder.Side = Side.Sell;
                            else
                                frmOrder.Side = Side.Buy;

                            // The order form becomes topmost only when the book is, so it stays in
                            // front of the book.
                            if (TopMost)
                                frmOrder.TopMost = TopMost;
                            frmOrder.CenterExecButtonOnCursor();
                            frmOrder.NewOrder();
                            frmOrder.Show();
                        }

                        break;
                    }
            }
        }

        private void dtg_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // The hand cursor shows on price and quantity cells of data rows, and on broker cells
            // only while right-click orders are enabled. The header row always gets the default
            // cursor.
            bool changeToHand = false;
            if (e.RowIndex >= 0)
            {
                if ((e.ColumnIndex != colBuyBroker.Index && e.ColumnIndex != colSellBroker.Index))
                {
                    changeToHand = true;
                }
                else
                {
                    if (_showOrderFormOnClick)
                    {
                        changeToHand = true;
                    }
                }
            }

            if (changeToHand)
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Default;
            }
        }

        private void dtg_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void dtg_RowContextMenuStripNeeded(object sender, DataGridViewRowContextMenuStripNeededEventArgs e)
        {
            // Setting the strip to null means no row context menu appears, which leaves right
            // clicks to the order form.
            e.ContextMenuStrip = null;
        }

        private void FrmBook_VisibleChanged(object sender, EventArgs e)
        {
            // A form that is hidden holds no feed subscription. On showing, it resubscribes only
            // when a book-bearing security is set and no subscription is held.
            if (!Visible)
            {
                Unsubscribe();
            }
            else if (_subscription == null && _uiSecurity != null)
            {
                Subscribe(_uiSecurity.Symbol);
            }
        }

        private void FrmBook_FormClosed(object sender, FormClosedEventArgs e)
        {
            Unsubscribe();
        }

        private void Subscribe(string symbol)
        {
            // Requests bid and offer entries from the feed under a label that Unsubscribe passes
            // back.
            _subscription = FeedDataMngr.SubscriptionManager.Subscribe(symbol, "Book dbl dtg",
                SubscriptionSource.Feed, MDEntryType.Bid, MDEntryType.Offer);
        }

        private void Unsubscribe()
        {
            if (_subscription != null)
            {
                FeedDataMngr.SubscriptionManager.Unsubscribe(_subscription, "Book dbl dtg");
                // Clearing the field makes a second call do nothing and lets VisibleChanged
                // subscribe again later.
                _subscription = null;
            }
        }

        private void OnBookAddingNew(object sender, AddingNewEventArgs e)
        {
            OnNewOfferReceived((UiOffer)e.NewObject);
        }

        private void OnBuyBookListChanged(object sender, ListChangedEventArgs e)
        {
            // Deletions and resets leave no item to read at NewIndex, so they are skipped. Any
            // other change reads the offer at NewIndex from the security's own list.
            if (e.ListChangedType == ListChangedType.ItemDeleted ||
                e.ListChangedType == ListChangedType.Reset)
            {
                return;
            }

            OnNewOfferReceived(_uiSecurity.BuyOffers[e.NewIndex]);
        }

        private void OnSellBookListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemDeleted ||
                e.ListChangedType == ListChangedType.Reset)
            {
                return;
            }

            OnNewOfferReceived(_uiSecurity.SellOffers[e.NewIndex]);
        }

        private void OnNewOfferReceived(UiOffer offer)
        {
            // The title time only moves forward. An offer whose CreateTime is not later than the
            // latest one seen raises no signal.
            if (offer.CreateTime > _lastUpdateDateTime)
            {
                _lastUpdateDateTime = offer.CreateTime;
                _uiBookUpdatedSignal.Signal();
            }
        }

        /// <summary>
        /// Builds titles such as "ABC - Book - 14:03:27", or "ABC - Book" before any offer arrives,
        /// and "&lt;desconhecido&gt; - Book" when no book-bearing security is set.
        /// </summary>
        private void UpdateFormTitle()
        {
            string symbol;
            if (_uiSecurity != null)
                symbol = _uiSecurity.Symbol;
            else
                symbol = "<desconhecido>";

            var sb = new StringBuilder();
            sb.Append(symbol + " - Book");

            if (_lastUpdateDateTime != DateTime.MinValue)
                sb.Append(" - " + _lastUpdateDateTime.ToString("HH:mm:ss"));

            Text = sb.ToString();
        }

        private void OnVScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            UpdateGridsSize();
        }

        private void OnVScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
        }

        private void dtgSell_Scroll(object sender, ScrollEventArgs e)
        {
            // The sell grid has the vertical scroll bar and the buy grid has none, so the buy grid
            // follows the sell grid's first displayed row while it holds that many rows.
            int visibleRowIndex = dtgSell.FirstDisplayedScrollingRowIndex;
            if (visibleRowIndex < dtgBuy.Rows.Count)
                dtgBuy.FirstDisplayedScrollingRowIndex = visibleRowIndex;
        }

        private void FrmBook_DoubleDtg_Resize(object sender, EventArgs e)
        {
            UpdateGridsSize();
        }

        private void UpdateGridsSize()
        {
            // The buy grid takes half of the width left after the sell scroll bar, rounded up. The
            // sell grid overlaps it by one pixel and takes the rest, scroll bar included. For a
            // width of 284 and a 17-pixel bar: scrollBarAdj is 267, the buy width is 134, the sell
            // grid's Left is 133 and its width is 151, so it ends at 284.
            var rect = this.ClientRectangle;
            int width = rect.Width;
            int scrollBarAdj = width;
            if (_sellVScrollBar.Visible)
                scrollBarAdj -= _sellVScrollBar.Width;

            dtgBuy.Width = (scrollBarAdj + 1) / 2;
            dtgSell.Left = dtgBuy.Right - 1;
            dtgSell.Width = width - dtgBuy.Width + 1;
        }

        private bool OnSymbolConfirmed(object sender, string symbol)
        {
            // A typed symbol passes true, so an unknown symbol empties the grids instead of
            // creating a reference. The method always returns true.
            SetSecurity(symbol, true);
            return true;
        }

        /// <summary>
        /// Returns the first VScrollBar among the grid's child controls, or null when the grid has
        /// none.
        /// </summary>
        private VScrollBar GetVScrollBar(DataGridView dtg)
        {
            foreach (Control ctrl in dtg.Controls)
            {
                VScrollBar vscrl = ctrl as VScrollBar;
                if (vscrl != null) return vscrl;
            }

            return null;
        }

        private IRegistry _context;
        private string _curSymbol;
        private ISubscription _subscription;
        private UiSecurity _uiSecurity;
        private UiSignal _uiBookUpdatedSignal;
        private VScrollBar _buyVScrollBar;
        private VScrollBar _sellVScrollBar;
        private IFormatProvider _formatProvider;
        /// <summary>
        /// These lists belong to the form and are the grids' data sources, kept across changes of
        /// security.
        /// </summary>
        private BindingList<UiOffer> _buyOffers = new BindingList<UiOffer>();
        private BindingList<UiOffer> _sellOffers = new BindingList<UiOffer>();
        private bool _enableChangeSecurity = true;
        /// <summary>
        /// MinValue means no offer has been seen since the last SetSecurity call.
        /// </summary>
        private DateTime _lastUpdateDateTime = DateTime.MinValue;
        private bool _showOrderFormOnClick = true;
    }
}
