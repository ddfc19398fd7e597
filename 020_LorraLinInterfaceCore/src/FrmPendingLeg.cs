/*
 * Shows the working orders of one virtual order that have open manual quantity, and lets the user
 * re-price them all at once. The constructor wires order, execution, leg and market-data events,
 * and each event raises one of two UiSignals. UpdateLegDataGrid rebuilds the grid rows from
 * DataManager, either as grouped VoItem rows or as one RoItem row per manual order, and subscribes
 * market data for each row. dtg_SelectionChanged pushes the selected symbols to the strategy-value
 * source and sets the precision and step of every price box. UpdateFinalPrices_UI turns book,
 * last-trade and strategy prices plus the typed offsets into candidate prices, and
 * ReplaceRealOrders sends one replacement RealOrder per open manual order. Exec buttons are
 * disabled briefly after each price change or send and are turned back on by tmEnableExec.
 */
using EFMsgs;
using IxnoZa.Structures;
using NDde.Client;
using LorraLin.App;
using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Interfaces;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace LorraLin.Interface.Core
{
    internal partial class FrmPendingLeg : Form, INameProvider, IIconProvider
    {
        /// <summary>
        /// Names the price reference a button uses; it keys the per-item price maps and is passed
        /// to ReplaceRealOrders and GetTypedPrice. None is only the reset value of
        /// _lastClickedButton.
        /// </summary>
        public enum RelSide { None, CurSide, OtherSide, LastTrade, Manual, Inc, Dec }

        /// <summary>
        /// Holds the candidate new prices that UpdateFinalPrices_UI computes for a row, one per
        /// RelSide, plus a per-RelSide flag map.
        /// </summary>
        internal class BaseItem
        {
            private Dictionary<RelSide, bool> _newPxExecs = new Dictionary<RelSide, bool>();
            private Dictionary<RelSide, double> _newPxs = new Dictionary<RelSide, double>();

            public double GetNewPx(RelSide side)
            {
                // A missing entry returns double.MinValue, the "no price" marker that
                // ReplaceRealOrders and the text boxes test for.
                return _newPxs.Get(side, double.MinValue);
            }

            public void SetNewPx(RelSide side, double value)
            {
                _newPxs[side] = value;
            }

            public bool GetNewPxExecs(RelSide side)
            {
                return _newPxExecs.Get(side, false);
            }

            public void SetNewPxExecs(RelSide side, bool value)
            {
                _newPxExecs[side] = value;
            }

            /// <summary>
            /// Only the price map is cleared; the flag map keeps its entries.
            /// </summary>
            public void ClearNewPxs()
            {
                _newPxs.Clear();
            }
        }

        /// <summary>
        /// One grid row in grouped mode, wrapping a VirtualOrderItem whose quantities and prices
        /// come from its manual orders.
        /// </summary>
        internal class VoItem : BaseItem, IItem
        {
            private VirtualOrderItem _voItem;

            /// <summary>
            /// Set by UpdateLegDataGrid from FeedDataMngr; while it is null LastPx and
            /// RevertCashQty are null and the cells stay blank.
            /// </summary>
            private IUiSecurity _security;
            private ISubscription _subscription;

            internal VoItem( VirtualOrderItem voItem )
            {
                _voItem = voItem;
            }

            public string Symbol
            {
                get { return _voItem.Symbol; }
            }

            public string ShortDesc
            {
                get { return _voItem.ShortDesc; }
            }

            public Side Side
            {
                get { return _voItem.OrderSideValue.ToLorralinFix(); }
            }

            public string Qty
            {
                // Formats with thousands separators and no decimals, so 12500 shows as "12,500"
                // under an English culture.
                get { return QtyValue.ToString( "N0" ); }
            }

            public int QtyValue
            {
                // A null manual open quantity counts as 0.
                get { return _voItem.ManualOpenQtyValue ?? 0; }
            }

            public string OrdPx
            {
                // Builds a price range over the open manual orders that have a price. Orders with
                // OpenQty 0 are skipped. For open prices 10.00 and 10.05 it returns "10.00 -
                // 10.05", and when all prices match to within 0.00001 it returns one price.
                get
                {
                    double minPx = double.MaxValue;
                    double maxPx = double.MinValue;

                    var manualOrders = _voItem.ManualOpenOrders;
                    foreach( var ro in manualOrders )
                    {
                        var px = ((Orders.IUiOrder)ro).Price;
                        if( px.HasValue )
                        {
                            if( ro.OpenQty == 0 )
                                continue;

                            if( px < minPx )
                                minPx = px.Value;
                            if( px > maxPx )
                                maxPx = px.Value;
                        }
                    }

                    if( Math.Abs( minPx - maxPx ) < 0.00001 )
                        return Utils.PrintPrice( Symbol, minPx );
                    else
                        return Utils.PrintPrice( Symbol, minPx ) + " - " + Utils.PrintPrice( Symbol, maxPx );
                }
            }

            public double? LastPx
            {
                get
                {
                    if( _security == null )
                        return null;

                    return _security.LastPrice;
                }
            }

            public double? RevertCashQty
            {
                get
                {
                    if( _security == null )
                        return null;

                    // GetTakePrice takes qty by reference, and the product is formed after the
                    // call, so it uses whatever quantity the call leaves.
                    double qty = _voItem.OpenQtyValue;
                    var limitPrice = _security.GetTakePrice( Side, ref qty );
                    double cashQty = qty * limitPrice;
                    return cashQty;
                }
            }

            public int LegIndex
            {
                get { return _voItem.SymbolIndex; }
            }

            public IUiSecurity Security
            {
                get { return _security; }
                set { _security = value; }
            }

            public ISubscription Subscription
            {
                get { return _subscription; }
                set { _subscription = value; }
            }

            public VirtualOrderItem Item
            {
                get { return _voItem; }
            }

            public IList<IRealOrderItem> GetOpenManualOrders()
            {
                return _voItem.GetOpenManualOrders();
            }

            public override string ToString()
            {
                return string.Format( "{0} - {1}", Symbol, ShortDesc );
            }

            /// <summary>
            /// Compares the fields the grid shows, plus the security instance. UpdateLegDataGrid
            /// uses a false result to replace the row and renew its feed.
            /// </summary>
            public bool Equals( VoItem voItem )
            {
                if( Symbol != voItem.Symbol )
                    return false;
                if( Side != voItem.Side )
                    return false;
                if( QtyValue != voItem.QtyValue )
                    return false;
                if( OrdPx != voItem.OrdPx )
                    return false;
                if( LastPx != voItem.LastPx )
                    return false;
                if( LegIndex != voItem.LegIndex )
                    return false;
                if( Security != voItem.Security )
                    return false;
                return true;
            }

            public override bool Equals( object obj )
            {
                return Equals( (VoItem)obj );
            }
        }

        /// <summary>
        /// One grid row in ungrouped mode, wrapping a single manual real order.
        /// </summary>
        internal class RoItem : BaseItem, IItem
        {
            private IRealOrderItem _roItem;
            private IUiSecurity _security;
            private ISubscription _subscription;

            internal RoItem( IRealOrderItem roItem )
            {
                _roItem = roItem;
            }

            public string Symbol
            {
                get { return _roItem.Symbol; }
            }

            public string ShortDesc
            {
                get { return _roItem.ShortDesc; }
            }

            public Side Side
            {
                get { return _roItem.OrderSide.ToLorralinFix(); }
            }

            public IUiSecurity Security
            {
                get { return _security; }
                set { _security = value; }
            }

            public string Qty
            {
                get { return _roItem.OpenQty.ToString( "N0" ); }
            }

            public int QtyValue
            {
                get { return _roItem.OpenQty; }
            }

            /// <summary>
            /// Uses the security's decimal digits, or 2 when the security is unknown or has none. A
            /// limit of 10.5 with 2 digits prints "10.50".
            /// </summary>
            public string OrdPx
            {
                get
                {
                    int digits = 2;

                    var sec = FeedDataMngr.GetSecurityBySymbol( Symbol );
                    if( sec != null )
                        digits = sec.DecimalDigits ?? 2;
                    return _roItem.PriceLimit.ToString( "N" + digits );
                }
            }

            public double? LastPx
            {
                get
                {
                    if( _security == null )
                        return null;

                    return _security.LastPrice;
                }
            }

            public double? RevertCashQty
            {
                get
                {
                    if( _security == null )
                        return null;

                    double qty = QtyValue;
                    // C# reads the left operand qty before GetTakePrice runs, so a change the call
                    // makes through ref does not reach this product.
                    double cashQty = qty * _security.GetTakePrice( Side, ref qty );
                    return cashQty;
                }
            }

            public int LegIndex
            {
                get { return _roItem.SymbolIndex; }
            }

            public ISubscription Subscription
            {
                get { return _subscription; }
                set { _subscription = value; }
            }

            public IRealOrderItem Item
            {
                get { return _roItem; }
            }

            /// <summary>
            /// Returns a one-element list, so ReplaceRealOrders treats a RoItem the same way as a
            /// grouped VoItem.
            /// </summary>
            public IList<IRealOrderItem> GetOpenManualOrders()
            {
                var list = new List<IRealOrderItem>( 1 );
                list.Add( _roItem );
                return list;
            }

            public override string ToString()
            {
                return string.Format( "{0} - {1}", Symbol, ShortDesc );
            }

            /// <summary>
            /// Also compares RevertCashQty, so a change in the take price alone replaces the row.
            /// </summary>
            public bool Equals( RoItem roItem )
            {
                if( Symbol != roItem.Symbol )
                    return false;
                if( Side != roItem.Side )
                    return false;
                if( Security != roItem.Security )
                    return false;
                if( QtyValue != roItem.QtyValue )
                    return false;
                if( OrdPx != roItem.OrdPx )
                    return false;
                if( LastPx != roItem.LastPx )
                    return false;
                if( LegIndex != roItem.LegIndex )
                    return false;
                if( RevertCashQty != roItem.RevertCashQty )
                    return false;
                return true;
            }

            public override bool Equals( object obj )
            {
                return Equals( (RoItem)obj );
            }
        }

        /// <summary>
        /// Common view of both row kinds. The grid binds to these properties through each column's
        /// DataPropertyName.
        /// </summary>
        internal interface IItem
        {
            string Symbol { get; }
            string ShortDesc { get; }
            Side Side { get; }
            string Qty { get; }
            int QtyValue { get; }
            string OrdPx { get; }
            double? LastPx { get; }
            double? RevertCashQty { get; }
            int LegIndex { get; }
            /// <summary>
            /// UpdateLegDataGrid assigns this, and ReleaseFeed or FrmPendingLeg_FormClosing release
            /// it.
            /// </summary>
            ISubscription Subscription { get; set; }
            IUiSecurity Security { get; set; }

            void ClearNewPxs();
            double GetNewPx( RelSide side );
            void SetNewPx( RelSide side, double value );
            bool GetNewPxExecs( RelSide side );
            void SetNewPxExecs( RelSide side, bool value );
            IList<IRealOrderItem> GetOpenManualOrders();
        }

        private LorraLin.Common.Utils.IRegistry _context;
        private LeafMultiPanel _panel;
        private VirtualOrder _virtualOrder;
        /// <summary>
        /// The grid's data source. Rows stay ordered by CompareItem because new rows are merged in
        /// by UpdateLegDataGrid.
        /// </summary>
        private BindingList<IItem> _pendingItemLegs = new BindingList<IItem>();
        /// <summary>
        /// Either the IStrategyValueRequest held in the context or the embedded svr control, chosen
        /// in the constructor and replaced through the registry callback.
        /// </summary>
        private IStrategyValueRequest _strategyValueRequest;
        /// <summary>
        /// The combined side of the selected open orders, set only through ChangeSide so that the
        /// offset signs stay consistent with it.
        /// </summary>
        private OrderSide _side = OrderSide.None;
        /// <summary>
        /// The reference price of the selected open orders from UpdateRoPrices. decimal.MinValue
        /// means it has not been set yet; Inc and Dec prices are offsets from it.
        /// </summary>
        private decimal _openRosAvgPx = decimal.MinValue;
        /// <summary>
        /// Ids of securities with market-data events not yet applied to the grid. It is filled from
        /// feed callbacks and drained on the UI thread, and always accessed under its own Lock().
        /// </summary>
        private HashSet<int> _updatedSecurities = new HashSet<int>();
        private UiSignal _updatePendingLegsSignal;
        private UiSignal _updateFinalPricesSignal;
        /// <summary>
        /// These flags are recomputed by UpdateFinalPrices_UI and say whether each button's price
        /// would cross the book. UpdateSide and UpdateManualControl read them for the button
        /// captions.
        /// </summary>
        private bool _execLast;
        private bool _execManual;
        private bool _execCurSide;
        private bool _execOtherSide;
        private bool _incWillExec;
        private bool _decWillExec;
        private RelSide _lastClickedButton = RelSide.None;

        /// <summary>
        /// Held while the form changes the selection, the combo or the checkbox itself, so their
        /// handlers skip the work a user change would trigger.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();

        public FrmPendingLeg( LorraLin.Common.Utils.IRegistry context )
        {
            InitializeComponent();

            _context = context;

            // Registers for later replacement of the StrategyValueRequest in the context, then
            // picks the current one.
            _context.AddUpdateCallback<StrategyValueRequest>( OnStrategyValueRequestChanged, typeof( StrategyValueRequest ) );
            var strategyValueRequestTmp = _context.Get<IStrategyValueRequest>();
            if( strategyValueRequestTmp != null )
            {
                OnStrategyValueRequestChanged( null, strategyValueRequestTmp );
            }
            else
            {
                // With none in the context, the embedded svr control is connected to the server's
                // receiver and initialised, then used as the source.
                var server = _context.Get<IServer>();
                svr.MessageReceiver = server.MessageReceiver;
                svr.Init( _context );
                OnStrategyValueRequestChanged( null, svr );
            }

            // These three subscriptions are removed again in FrmPendingLeg_FormClosing.
            ClientManager.RobotClient.EfFixClient.Receiver.RealExecReport += OnRe;

            DataManager.ShortLegUpdated += OnShortLegUpdated_NonUI;

            dtg.AutoGenerateColumns = false;

            _updatePendingLegsSignal = new UiSignal( this, "FrmPendingLeg.UpdatePendingLegs" );
            _updateFinalPricesSignal = new UiSignal( this, "FrmPendingLeg.UpdateFinalPrices" );

            // UI thread handlers such as OnRe and svr_StrategyValueUpdated only signal, and the
            // grid and price refreshes run in these callbacks.
            _updatePendingLegsSignal.Callback += UpdateLegDataGrid;
            _updateFinalPricesSignal.Callback += UpdateFinalPrices_UI;

            ClientManager.RobotClient.EfFixClient.Receiver.RealOrder += OnRealOrder_NonUI;
        }

        string INameProvider.GetName( object context )
        {
            // Returns a fixed short name when the context asks for one, and otherwise the window
            // title set by UpdateTitle.
            var dataViewContext = context as DataViewContext;
            if( dataViewContext.ShortName )
                return "Despernamento";
            else
                return this.Text;
        }

        System.Drawing.Image IIconProvider.GetIcon( int preferedWidth, int preferedHeight )
        {
            return LorraLin.Interface.Core.Properties.Resources.pending_leg;
        }

        public LeafMultiPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        public VirtualOrder VirtualOrder
        {
            get
            {
                return _virtualOrder;
            }

            // A different order clears all rows first, so rows of the old order never mix with the
            // new one. Assigning the same order still refreshes the combo and the grid.
            set
            {
                if( value != _virtualOrder )
                {
                    _pendingItemLegs.Clear();
                    Log.Trace( "FrmPendingLeg - Replacing _virtualOrder ({0} to {1})",
                        VirtualOrderItem.GetOrderDesc( _virtualOrder ), VirtualOrderItem.GetOrderDesc( value ) );
                }
                _virtualOrder = value;
                UpdateCmbVoItems();
                UpdateLegDataGrid();
            }
        }

        public bool StrategySelectionVisible
        {
            get { return pnlStrategy.Visible; }
            set { pnlStrategy.Visible = value; }
        }

        public bool CloseButtonVisible
        {
            get { return pnlBottom.Visible; }
            set { pnlBottom.Visible = value; }
        }

        private IList<IItem> SelectedItems
        {
            get
            {
                var list = new List<IItem>();
                foreach( DataGridViewRow row in dtg.SelectedRows )
                {
                    // DataBoundItem is the IItem from _pendingItemLegs because the grid binds to
                    // that list.
                    var item = (IItem)row.DataBoundItem;
                    list.Add( item );
                }
                return list;
            }

            set
            {
                // Reselects rows whose item is in the given list. UpdateLegDataGrid uses it to
                // restore the selection after it rebinds the grid.
                var hash = new HashSet<IItem>( value );
                for( int i = 0; i < dtg.Rows.Count; i++ )
                {
                    var row = dtg.Rows[i];
                    var item = (IItem)row.DataBoundItem;
                    row.Selected = hash.Contains( item );
                }
            }
        }

        public IEnumerable<string> Symbols
        {
            get
            {
                var list = new List<string>();
                foreach( DataGridViewRow row in dtg.SelectedRows )
                {
                    var item = (IItem)row.DataBoundItem;
                    list.Add( item.Symbol );
                }
                return list;
            }

            set
            {
                // Rows are selected under the lock so each intermediate SelectionChanged is
                // ignored, and then the handler runs once for the final selection.
                using( _selfUpdate.CreateLock() )
                {
                    foreach( DataGridViewRow row in dtg.Rows )
                    {
                        var item = (IItem)row.DataBoundItem;
                        row.Selected = value.Contains( item.Symbol );
                    }
                }
                dtg_SelectionChanged( null, null );
            }
        }

        public string SingleSymbol
        {
            get
            {
                // Null unless exactly one row is selected, which limits OnRealOrder_NonUI to
                // single-symbol selections.
                if( dtg.SelectedRows.Count != 1 )
                    return null;

                var item = (IItem)dtg.SelectedRows[0].DataBoundItem;
                return item.Symbol;
            }
        }

        private void OnShortLegUpdated_NonUI( IVirtualOrderItem item )
        {
            // BeginInvoke needs a window handle, so events that arrive before the handle exists
            // are dropped.
            if( !Created )
                return;

            BeginInvoke( new Deleg<IVirtualOrderItem>( OnShortLegUpdated_UI ), item );
        }

        private void OnShortLegUpdated_UI( IVirtualOrderItem item )
        {
            try
            {
                UpdateLegDataGrid();

                // When legs are pending and the hosting panel is collapsed, the panel is
                // highlighted so the pending legs are noticed.
                if( _pendingItemLegs.Count != 0 )
                {
                    if( _panel != null && _panel.Collapsed )
                        ShowHighlight();
                }
            }
            catch( Exception x )
            {
                Log.Exception( "Error on FrmPendingLeg.OnShortLegUpdated_UI( {0} )", x, item );
            }
        }

        private void OnRealOrder_NonUI( object sender, EFRealOrderMsg msg )
        {
            // Copies the field once, so the check and the use see the same order.
            var voItem = _virtualOrder;
            if( voItem == null )
                return;

            var ro = msg.RealOrder;
            // Only manual orders of this virtual order for the one selected symbol pass. With zero
            // or several rows selected, SingleSymbol is null.
            if( ro.VirtualOrderID != voItem.VirtualOrderID || !ro.Manual || SingleSymbol != ro.Symbol )
                return;

            if( InvokeRequired )
            {
                BeginInvoke( new Action<RealOrder>( OnRoForThisVo_UI ), ro );
                return;
            }
            else
            {
                OnRoForThisVo_UI( ro );
            }
        }

        /// <summary>
        /// Takes an order echoed back from the server and syncs nudManual to its limit price.
        /// </summary>
        private void OnRoForThisVo_UI( RealOrder ro )
        {
            var px = (decimal)ro.PriceLimit;
            Log.Trace( "FrmPendingLeg - Replacing nudManual price from {0} to {1} with received RealOrder (#{2} {3})",
                nudManual.Value, px, ro.RealOrderID, ro.Symbol );

            // Compares after rounding to the box's decimals. With 2 places and a box value of
            // 10.004, a limit of 10.00 counts as unchanged and nothing is touched.
            if( Math.Round( nudManual.Value, nudManual.DecimalPlaces ) != px )
            {
                nudManual.Value = px;
                // Execution stays off for 750 ms after the box changes underneath the user, and
                // the last clicked reference is forgotten.
                SetExecEnabled( enabled: false, reenableTime: 750 );
                UpdateFinalPrices_UI();
                _lastClickedButton = RelSide.None;
            }

            _updatePendingLegsSignal.Signal();
        }

        private void OnRe( EFFixClient sender, EFRealExecReportMsg msg )
        {
            var voItem = _virtualOrder;
            if( voItem == null )
                return;

            // Any execution report while an order is shown triggers a grid refresh.
            _updatePendingLegsSignal.Signal();
        }

        private void OnStrategyValueRequestChanged( object sender, IStrategyValueRequest req )
        {
            _strategyValueRequest = req;

            Log.Trace( "FrmPendingLeg.OnStrategyValueRequestChanged() - _strategyValueRequest.Name={0}",
                req != null ? req.GetType().FullName : "<null>" );

            // Reruns the selection logic so the new source receives the selected symbols.
            dtg_SelectionChanged( null, null );
        }

        private void CheckUpdatePendingLineOnMdUpdate_UI()
        {
            // Drains the ids gathered by OnTrade and OnBidsOrAsksUpdated. The set is locked
            // because those handlers add to it.
            using( _updatedSecurities.Lock() )
            {
                foreach( var id in _updatedSecurities )
                {
                    var us = FeedDataMngr.GetUiSecurityById( id );
                    if( us != null )
                        CheckUpdatePendingLineOnMdUpdate_UI( us );
                }
                // Clearing inside the lock keeps an id that arrives during the loop from being
                // lost.
                _updatedSecurities.Clear();
            }
        }

        private void CheckUpdatePendingLineOnMdUpdate_UI( IUiSecurity security )
        {
            for( int i = 0; i < _pendingItemLegs.Count; i++ )
            {
                var item = _pendingItemLegs[i];
                // ResetItem makes the grid re-read the row, which refreshes its LastPx and
                // RevertCashQty cells.
                if( item.Security != null && item.Security == security )
                    _pendingItemLegs.ResetItem( i );
            }
        }

        private void svr_StrategyValueUpdated( object arg0, StrategyValue arg1 )
        {
            _updateFinalPricesSignal.Signal();
        }

        private void OnTrade( IUiSecurity security, UiTrade trade )
        {
            // Market data is ignored while the form is hidden.
            if( !this.Visible )
                return;

            using( _updatedSecurities.Lock() )
                _updatedSecurities.Add( security.Id );

            _updateFinalPricesSignal.Signal();
        }

        private void OnBidsOrAsksUpdated( IUiSecurity security, BindingList<UiOffer> bids, BindingList<UiOffer> asks )
        {
            if( !this.Visible )
                return;

            using( _updatedSecurities.Lock() )
                _updatedSecurities.Add( security.Id );

            _updateFinalPricesSignal.Signal();
        }

        private void FrmPendingLeg_Load( object sender, EventArgs e )
        {
            Log.Trace( "FrmPendingLeg - Load()" );

            // Keeps the price panel at least 265 pixels wide.
            spl.Panel2MinSize = 265;
            lblManualInfo.Text = "";

            dtg.DataSource = _pendingItemLegs;

            bool groupOrders = Config.User.PendingLegGroupOrders;
            // Setting Checked raises CheckedChanged. When the stored value already matches, the
            // handler is called directly so the first grid build still happens.
            if( groupOrders != chkGroupOrders.Checked )
                chkGroupOrders.Checked = groupOrders;
            else
                chkGroupOrders_CheckedChanged( null, null );
        }

        private void FrmPendingLeg_Resize( object sender, EventArgs e )
        {
        }

        private void UpdateLegDataGrid()
        {
            // Hidden forms do no work here. FrmPendingLeg_Shown signals a refresh once the form
            // appears.
            if( !this.Visible )
                return;

            if( _virtualOrder != null )
            {
                var newItems = new List<IItem>();

                // Grouped mode builds one VoItem per base virtual order item with open manual
                // orders, and removes rows whose item has none left.
                if( chkGroupOrders.Checked )
                {
                    var voItems = DataManager.GetBaseVirtualOrderItemsFor( _virtualOrder.VirtualOrderID );
                    foreach( VirtualOrderItem voItem in voItems )
                    {
                        int existingIndex = IndexOf( voItem );
                        if( voItem.HasOpenManualOrders )
                        {
                            var voItemLeg = new VoItem( voItem );

                            var us = FeedDataMngr.GetUiSecurity( voItem.Symbol );
                            voItemLeg.Security = us;
                            // A row is replaced only when a fresh VoItem differs from the existing
                            // one by VoItem.Equals. Unchanged rows keep their item and
                            // subscription, and the fresh object is dropped without subscribing.
                            bool replaceRow = existingIndex != -1 && !_pendingItemLegs[existingIndex].Equals( voItemLeg );
                            if( us != null && ( existingIndex == -1 || replaceRow ) )
                            {
                                // Grouped rows subscribe trades and both book sides, because the
                                // row can cover orders on either side.
                                voItemLeg.Subscription = FeedDataMngr.SubscriptionManagerOrRobotSv.Subscribe( svr, us.Security, MDEntryType.Trade, MDEntryType.Bid, MDEntryType.Offer );

                                us.Trade += OnTrade;
                                us.BidsOrAsksUpdated += OnBidsOrAsksUpdated;
                            }

                            if( existingIndex == -1 )
                            {
                                newItems.Add( voItemLeg );
                            }
                            else
                            {
                                var existingItem = _pendingItemLegs[existingIndex];
                                if( replaceRow )
                                {
                                    // The old row's handlers and subscription are released before
                                    // the new row takes its place, so each row holds a single
                                    // feed.
                                    ReleaseFeed( existingItem );
                                    _pendingItemLegs[existingIndex] = voItemLeg;
                                }
                            }
                        }
                        else
                        {
                            if( existingIndex != -1 )
                            {
                                ReleaseFeed( _pendingItemLegs[existingIndex] );
                                _pendingItemLegs.RemoveAt( existingIndex );
                            }
                        }
                    }
                }
                else
                {
                    // Ungrouped mode reads the shared real-order list under its sync lock and
                    // makes one RoItem per manual order of this virtual order.
                    using( DataManager.RealOrders.SyncRoot.Lock() )
                    {
                        foreach( var ro in DataManager.RealOrders.Data )
                        {
                            if( ro.VirtualOrderId != _virtualOrder.VirtualOrderID || !ro.Manual )
                                continue;

                            int existingIndex = IndexOf( ro );
                            // Filled or cancelled orders with no row are skipped, and a row whose
                            // order reaches OpenQty 0 is removed further down.
                            if( existingIndex == -1 && ro.OpenQty == 0 )
                                continue;

                            MDEntryType[] subs;
                            // Subscribes only the book side an order could trade against, plus
                            // trades. A buy gets offers and trades, a sell gets bids and trades,
                            // and any other side gets both book sides.
                            switch( ro.OrderSide )
                            {
                                case OrderSide.Buy:
                                    subs = new[] { MDEntryType.Offer, MDEntryType.Trade };
                                    break;
                                case OrderSide.Sell:
                                    subs = new[] { MDEntryType.Bid, MDEntryType.Trade };
                                    break;
                                default:
                                    subs = new[] { MDEntryType.Bid, MDEntryType.Offer, MDEntryType.Trade };
                                    break;
                            }

                            var item = new RoItem( ro );
                            var security = FeedDataMngr.GetUiSecurity( ro.Symbol );
                            item.Security = security;
                            bool replaceRow = existingIndex != -1 && ro.OpenQty > 0 && !_pendingItemLegs[existingIndex].Equals( item );
                            if( security != null && ( ( existingIndex == -1 && ro.OpenQty > 0 ) || replaceRow ) )
                            {
                                item.Subscription = FeedDataMngr.SubscriptionManagerOrRobotSv.Subscribe( svr, security.Security, subs );
                            }

                            if( existingIndex == -1 )
                            {
                                if( ro.OpenQty > 0 )
                                {
                                    newItems.Add( item );
                                }
                            }
                            else
                            {
                                if( ro.OpenQty > 0 )
                                {
                                    var existingItem = _pendingItemLegs[existingIndex];
                                    if( replaceRow )
                                    {
                                        ReleaseFeed( existingItem );
                                        _pendingItemLegs[existingIndex] = item;
                                    }
                                }
                                else
                                {
                                    ReleaseFeed( _pendingItemLegs[existingIndex] );
                                    _pendingItemLegs.RemoveAt( existingIndex );
                                }
                            }
                        }

                        // The individual-order view is kept at least 480 pixels wide.
                        if( this.Width < 480 )
                            this.Width = 480;
                    }
                }

                if( newItems.Count != 0 )
                {
                    using( _selfUpdate.CreateLock() )
                    {
                        // New rows are sorted and merged into the ordered list instead of being
                        // appended, so the grid keeps the CompareItem order. The lock stops the
                        // rebinding from triggering selection work.
                        newItems.Sort( CompareItem );

                        var selection = SelectedItems;

                        // The data source is detached during the inserts and reattached
                        // afterwards, and the saved selection is then restored.
                        dtg.DataSource = null;
                        int i = 0, j = 0;

                        // Each new item is inserted before the first existing row that sorts after
                        // it. With existing rows for leg 0 and leg 2 and a new row for leg 1, it
                        // lands between them, and new items that sort after every row are appended
                        // by the next loop.
                        while( j < _pendingItemLegs.Count && i < newItems.Count )
                        {
                            int c = CompareItem( _pendingItemLegs[j], newItems[i] );
                            if( c > 0 )
                            {
                                _pendingItemLegs.Insert( j, newItems[i] );
                                i++;
                                j++;
                            }
                            else
                            {
                                j++;
                            }
                        }
                        for( int n = i; n < newItems.Count; n++ )
                            _pendingItemLegs.Add( newItems[n] );
                        dtg.DataSource = _pendingItemLegs;

                        SelectedItems = selection;
                    }
                }

                // The Side column is shown only when the virtual order has a revert tolerance.
                colSide.Visible = _virtualOrder.HasRevertTol;
            }
        }

        /// <summary>
        /// Detaches every event handler attached in the constructor and in UpdateLegDataGrid, and
        /// drops the market-data subscriptions of all rows.
        /// </summary>
        private void FrmPendingLeg_FormClosing( object sender, FormClosingEventArgs e )
        {
            DataManager.ShortLegUpdated -= OnShortLegUpdated_NonUI;
            ClientManager.RobotClient.EfFixClient.Receiver.RealExecReport -= OnRe;
            ClientManager.RobotClient.EfFixClient.Receiver.RealOrder -= OnRealOrder_NonUI;

            foreach( var subsc in _pendingItemLegs )
            {
                if( subsc.Security != null )
                {
                    subsc.Security.Trade -= OnTrade;
                    subsc.Security.BidsOrAsksUpdated -= OnBidsOrAsksUpdated;
                }
                if( subsc.Subscription != null )
                    subsc.Subscription.Unsubscribe();
            }
        }

        /// <summary>
        /// Undoes one row's feed setup. UpdateLegDataGrid and chkGroupOrders_CheckedChanged call it
        /// before a row is replaced or removed.
        /// </summary>
        private void ReleaseFeed( IItem item )
        {
            var us = item.Security;
            if( us != null )
            {
                us.Trade -= OnTrade;
                us.BidsOrAsksUpdated -= OnBidsOrAsksUpdated;
            }

            if( item.Subscription != null )
                FeedDataMngr.SubscriptionManagerOrRobotSv.Unsubscribe( item.Subscription );
        }

        private void FrmPendingLeg_FormClosed( object sender, FormClosedEventArgs e )
        {
            Log.Trace( "FrmPendingLeg - FormClosed()" );

            // Notifies the embedded strategy-value control that the form has closed.
            svr.Closed();
        }

        private void ShowHighlight()
        {
            if( _panel != null )
                _panel.CollapseToOwner.Highlight( _panel, Color.Yellow );
        }

        /// <summary>
        /// Finds a grouped row by virtual order id, symbol and side, because a virtual order can
        /// have more than one item per symbol. Returns -1 when no row matches.
        /// </summary>
        private int IndexOf( IVirtualOrderItem item )
        {
            for( int i = 0; i < _pendingItemLegs.Count; i++ )
            {
                var voItem = _pendingItemLegs[i] as VoItem;
                if( voItem != null )
                {
                    if( voItem.Item.VirtualOrderId == item.VirtualOrderId && _pendingItemLegs[i].Symbol == item.Symbol && _pendingItemLegs[i].Side == item.OrderSideValue.ToLorralinFix() )
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds an ungrouped row by real order id and symbol, or returns -1.
        /// </summary>
        private int IndexOf( IRealOrderItem item )
        {
            for( int i = 0; i < _pendingItemLegs.Count; i++ )
            {
                var roItem = _pendingItemLegs[i] as RoItem;
                if( roItem != null )
                {
                    if( roItem.Item.RealOrderId == item.RealOrderId && _pendingItemLegs[i].Symbol == item.Symbol )
                        return i;
                }
            }
            return -1;
        }

        private void btnCollapse_Click( object sender, EventArgs e )
        {
            _panel.Collapsed = true;
        }

        private void dtg_SelectionChanged( object sender, EventArgs e )
        {
            // The grid's dispose raises a selection change too: it would restart the disposed timer.
            if( _selfUpdate.Locked || Disposing )
                return;

            Log.Trace( "FrmPendingLeg - Leg changed (Symbols={0} SelectionCount={1})", Symbols.PrintEnumerable( ", " ), dtg.SelectedRows.Count );

            lblManualInfo.Text = "";

            // Milliseconds that the exec buttons stay disabled after the selection changes.
            int controlEnableTime = 200;

            if( dtg.SelectedRows.Count == 0 )
            {
                // With rows but no selection, the first row is selected automatically and the lock
                // is lengthened to 750 ms.
                if( dtg.Rows.Count == 0 )
                    return;

                dtg.Rows[0].Selected = true;
                controlEnableTime = 750;
            }

            var svr = _strategyValueRequest;
            if( svr == null )
                return;

            // Strategy values are requested again only when the symbol set actually changed.
            bool changed = svr.SetSymbols( Symbols );
            if( changed )
            {
                svr.RequestStrategyValues();
            }

            int minDigits = 0;
            decimal minTick = decimal.MaxValue;

            var items = SelectedItems;

            foreach( var item in items )
            {
                var sec = FeedDataMngr.GetSecurityBySymbol( item.Symbol );
                if( sec != null )
                {
                    // Uses the largest decimal count among the selected securities, so every
                    // selected price can be shown.
                    if( sec.DecimalDigits != null && sec.DecimalDigits > minDigits )
                        minDigits = sec.DecimalDigits.Value;

                    double increment = sec.MinPriceIncrement;
                    // A security without a known tick falls back to one unit in the last decimal
                    // known so far. With 3 digits that is 0.001.
                    decimal minPriceInc = increment != double.MinValue ? (decimal)increment : (decimal)Math.Pow( 10, -minDigits );

                    if( minPriceInc < minTick )
                        minTick = minPriceInc;
                }
            }

            // At least two decimal places are always shown.
            if( minDigits < 2 )
                minDigits = 2;

            UpdateRoPrices();

            nudLast.DecimalPlaces = minDigits;
            nudManual.DecimalPlaces = minDigits;
            nudCurSide.DecimalPlaces = minDigits;
            nudOtherSide.DecimalPlaces = minDigits;
            nudInc.DecimalPlaces = minDigits;
            nudDec.DecimalPlaces = minDigits;

            // The step is one unit in the last shown digit, or the selection's smallest tick when
            // that is coarser. With 2 digits and a 0.05 tick the boxes step by 0.05.
            decimal step = (decimal)Math.Pow( 10, -minDigits );
            if( minTick != decimal.MaxValue && minTick > step )
                step = minTick;

            nudLast.Increment = step;
            nudManual.Increment = step;
            nudCurSide.Increment = step;
            nudOtherSide.Increment = step;
            nudInc.Increment = step;
            nudDec.Increment = step;

            // The Inc box is kept at one step or more and the Dec box at minus one step or less,
            // so each button always moves the price in its own direction.
            nudInc.Minimum = step;
            nudDec.Maximum = -step;

            using( _selfUpdate.CreateLock() )
                UpdateFinalPrices_UI();

            // Exec buttons are turned off after every selection change and are re-enabled by the
            // timer after controlEnableTime.
            SetExecEnabled( false, controlEnableTime );
        }

        /// <summary>
        /// Uses the open manual orders of the selected rows to set the manual price, the info label
        /// and the combined side.
        /// </summary>
        private void UpdateRoPrices()
        {
            bool hasBuy = false;
            bool hasSell = false;

            int minDigits = 0;
            double minIncrement = double.MaxValue;

            var items = SelectedItems;

            foreach( var item in items )
            {
                var sec = FeedDataMngr.GetSecurityBySymbol( item.Symbol );
                if( sec != null )
                {
                    if( sec.DecimalDigits != null )
                    {
                        if( sec.DecimalDigits.Value > minDigits )
                            minDigits = sec.DecimalDigits.Value;
                    }

                    double inc = sec.MinPriceIncrement;
                    if( inc != double.MinValue && inc < minIncrement )
                        minIncrement = inc;
                }
            }

            // This fallback is only for minIncrement; the remaining steps of this method work from
            // minDigits.
            if( minIncrement == double.MaxValue )
                minIncrement = 0.01;

            if( minDigits < 2 )
                minDigits = 2;

            {
                var ros = new List<IRealOrderItem>();
                foreach( var item in items )
                {
                    ros.AddRange( item.GetOpenManualOrders() );
                }

                if( ros.Count != 0 )
                {
                    double min = double.MaxValue;
                    double max = double.MinValue;
                    double total = 0;
                    double qtyTotal = 0;

                    foreach( var ro in ros )
                    {
                        double px = ro.PriceLimit;

                        int q = ro.OpenQty;
                        // An open order with OpenQty 0 is logged and counted with quantity 1.
                        if( q == 0 )
                        {
                            q = 1;
                            Log.Error( "Sent order #{0} has OpenQty=0. Qty={1}", ro.ShortDesc, ro.OrderQty );
                        }

                        total += px * q;
                        qtyTotal += q;

                        if( px < min )
                            min = px;

                        if( px > max )
                            max = px;

                        var os = ro.OrderSide;
                        if( os == OrderSide.Buy )
                            hasBuy = true;
                        else if( os == OrderSide.Sell )
                            hasSell = true;
                    }

                    decimal avgPx;
                    // The reference price is the lowest price when any buy order is present, and
                    // otherwise the highest. Sells at 10.00 and 10.05 give 10.05, and buys at the
                    // same prices give 10.00.
                    if( !hasBuy )
                        avgPx = (decimal)max;
                    else
                        avgPx = (decimal)min;

                    // NumericUpDown rejects a Value below its Minimum with an exception, so the
                    // minimum is lowered before a negative reference price is assigned.
                    if( avgPx < decimal.Zero )
                        nudManual.Minimum = -1000000000000;

                    // nudManual is overwritten only the first time or when the reference price
                    // moves by more than 0.00001. Repeated refreshes therefore keep a price the
                    // user has typed.
                    if( _openRosAvgPx == decimal.MinValue || Math.Abs( avgPx - _openRosAvgPx ) > 0.00001M )
                        nudManual.Value = avgPx;

                    _openRosAvgPx = avgPx;

                    // Different prices are reported as a range across the orders. Equal prices
                    // across several orders get a note that the buttons act on all of them.
                    if( min < max - 0.00001 )
                    {
                        string f = "N" + minDigits;
                        lblManualInfo.Text = string.Format( Resources.PricesFromXToYInZOrders, min.ToString( f ), max.ToString( f ), ros.Count );
                    }
                    else
                    {
                        if( ros.Count > 1 )
                            lblManualInfo.Text = string.Format( Resources.ButtonsAboveWillAffectAllXOpenManualOrders, ros.Count );
                    }
                }
            }

            {
                OrderSide newOrderSide;
                // Buy or Sell only when every open order has that side; a mix, or no orders, gives
                // None.
                if( hasBuy && !hasSell )
                    newOrderSide = OrderSide.Buy;
                else if( hasSell && !hasBuy )
                    newOrderSide = OrderSide.Sell;
                else
                    newOrderSide = OrderSide.None;

                if( newOrderSide != _side )
                    ChangeSide( newOrderSide );
            }
        }

        /// <summary>
        /// Offsets in the current-side, other-side and last boxes are stored with the sign for the
        /// current side. Moving into or out of Sell negates them and swaps the two book images.
        /// From Buy to Sell, a current-side offset of 0.01 becomes -0.01.
        /// </summary>
        private void ChangeSide( OrderSide side )
        {
            if( ( _side == OrderSide.Sell && side != OrderSide.Sell )
                || ( side == OrderSide.Sell && _side != OrderSide.Sell ) )
            {
                nudCurSide.Value = -nudCurSide.Value;
                nudLast.Value = -nudLast.Value;
                nudOtherSide.Value = -nudOtherSide.Value;

                var image = btnCurSide.Image;
                btnCurSide.Image = btnOtherSide.Image;
                btnOtherSide.Image = image;
            }

            _side = side;
        }

        /// <summary>
        /// Sets the button captions from _side and the exec flags, so each button says whether its
        /// price would trade at once.
        /// </summary>
        private void UpdateSide()
        {
            switch( _side )
            {
                case OrderSide.Buy:
                    btnCurSide.Text = _execCurSide == true ? Resources.BestBuy + " (" + Resources.TakeRefCounteroffer + ")" : Resources.BestBuy;
                    btnOtherSide.Text = _execOtherSide == true ? Resources.BestSell + " (" + Resources.TakeRefCounteroffer + ")" : Resources.BestSell + " (" + Resources.PlacingBidAsk6 + ")";
                    break;
                case OrderSide.Sell:
                    btnCurSide.Text = _execCurSide == true ? Resources.BestSell + " (" + Resources.TakeRefCounteroffer + ")" : Resources.BestSell;
                    btnOtherSide.Text = _execOtherSide == true ? Resources.BestBuy + " (" + Resources.TakeRefCounteroffer + ")" : Resources.BestBuy + " (" + Resources.PlacingBidAsk6 + ")";
                    break;

                case OrderSide.None:
                    btnCurSide.Text = _execCurSide == true ? "Exec Book Corrente" : "Apregoar Book Corrente";
                    btnOtherSide.Text = _execOtherSide == true ? "Exec Book Oposto" : "Apregoar Book Oposto";
                    break;
            }

            btnLast.Text = _execLast == true ? Resources.LastPxAbrev6 + " (" + Resources.TakeRefCounteroffer + ")" : Resources.LastPxAbrev6 + " (" + Resources.PlacingBidAsk6 + ")";

            btnInc.Text = Resources.Increase;
            if( _incWillExec )
                btnInc.Text += " (" + Resources.TakeRefCounteroffer + ")";

            btnDec.Text = Resources.Decrease;
            if( _decWillExec )
                btnDec.Text += " (" + Resources.TakeRefCounteroffer + ")";

            UpdateManualControl( false );
        }

        /// <summary>
        /// For each distinct symbol and side among the selected rows, builds bid, ask and last
        /// prices, stores the candidate new price for each reference on the row, sets the exec
        /// flags and appends the prices to the text boxes.
        /// </summary>
        private void UpdateFinalPrices_UI()
        {
            if( !this.Visible )
                return;

            var oldCurSideText = txtCurSide.Text;
            var oldOtherSideText = txtOtherSide.Text;
            var oldLastText = txtLast.Text;

            txtCurSide.Text = "";
            txtOtherSide.Text = "";
            txtLast.Text = "";
            txtInc.Text = "";
            txtDec.Text = "";

            // The flags are reset for each pass, so any selected row whose price would cross sets
            // them.
            _execCurSide = _execOtherSide = _execLast = _execManual = _incWillExec = _decWillExec = false;

            {
                // Several selected orders with the same symbol and side contribute only once.
                var hashSide = new HashSet<tuple<string, Side>>();

                foreach( var item in SelectedItems )
                {
                    var itemSideKey = tuple.Make( item.Symbol, item.Side );
                    if( hashSide.Contains( itemSideKey ) )
                        continue;

                    hashSide.Add( itemSideKey );

                    double bid = double.MinValue;
                    double ask = double.MinValue;

                    double curSidePx = double.MinValue;
                    double otherSidePx = double.MinValue;

                    double lastTrade = double.MinValue;

                    DateTime pxTime = DateTime.MinValue;

                    var strategyValue = _strategyValueRequest.GetStrategyValue( item.Symbol );
                    if( strategyValue != null )
                    {
                        // Strategy-value prices at or near zero count as missing.
                        if( strategyValue.bidPrice > 0.00001 )
                            bid = strategyValue.bidPrice;
                        if( strategyValue.askPrice > 0.00001 )
                            ask = strategyValue.askPrice;

                        lastTrade = strategyValue.tradePrice;

                        pxTime = strategyValue.dateTime;
                    }

                    var us = item.Security;
                    if( us != null )
                    {
                        // The local book or last trade replaces the strategy value only when its
                        // timestamp is newer than the strategy value's.
                        if( us.BidPrice != null && us.BuyOffers.Count != 0 && us.BuyOffers[0].CreateTime > pxTime )
                            bid = us.BidPrice.Value;
                        if( us.AskPrice != null && us.SellOffers.Count != 0 && us.SellOffers[0].CreateTime > pxTime )
                            ask = us.AskPrice.Value;

                        if( us.LastPrice != null && us.LastTradeDateTime.GetValueOrDefault( DateTime.MinValue ) > pxTime )
                            lastTrade = us.LastPrice.Value;
                    }

                    var side = item.Side;
                    // Buys reference the bid as the current side and the ask as the other side,
                    // and sells the reverse.
                    switch( side )
                    {
                        case Side.Buy:
                            curSidePx = bid;
                            otherSidePx = ask;
                            break;
                        case Side.Sell:
                            curSidePx = ask;
                            otherSidePx = bid;
                            break;
                        default:
                            Log.Error( "FrmPendingLeg.IItem has invalid Side: {0}", item.Side );
                            break;
                    }

                    item.ClearNewPxs();

                    double curSideNewPx = double.MinValue;
                    // A missing base price leaves the candidate at double.MinValue, which shows as
                    // "?" and makes ReplaceRealOrders skip that item.
                    if( curSidePx != double.MinValue )
                    {
                        curSideNewPx = curSidePx + (double)nudCurSide.Value;
                        item.SetNewPx( RelSide.CurSide, curSideNewPx );
                    }

                    double otherSideNewPx = double.MinValue;
                    if( otherSidePx != double.MinValue )
                    {
                        otherSideNewPx = otherSidePx + (double)nudOtherSide.Value;
                        item.SetNewPx( RelSide.OtherSide, otherSideNewPx );
                    }

                    if( lastTrade != double.MinValue )
                        item.SetNewPx( RelSide.LastTrade, lastTrade + (double)nudLast.Value );

                    // Refreshes _openRosAvgPx and nudManual first, because the Inc and Dec prices
                    // below are offsets from that reference.
                    UpdateRoPrices();

                    double manualNewPx = (double)nudManual.Value;
                    // With a reference of 10.00, an Inc offset of 0.05 gives 10.05 and a Dec
                    // offset of -0.05 gives 9.95.
                    double incNewPx = (double)( _openRosAvgPx + nudInc.Value );
                    double decNewPx = (double)( _openRosAvgPx + nudDec.Value );

                    // A price counts as executing when it crosses the book. For a buy with bid
                    // 10.00 and ask 10.02, a current-side offset of 0.01 gives 10.01, which stays
                    // below the ask. An other-side offset of 0 gives 10.02, which reaches the ask
                    // and sets _execOtherSide.
                    switch( item.Side )
                    {
                        case Side.Buy:
                            if( curSideNewPx > ask - 0.00001 )
                                _execCurSide = true;
                            if( otherSideNewPx > ask - 0.00001 )
                                _execOtherSide = true;
                            if( item.LastPx > ask - 0.00001 )
                                _execLast = true;
                            if( manualNewPx > ask - 0.00001 )
                                _execManual = true;
                            if( incNewPx > ask - 0.00001 )
                                _incWillExec = true;
                            if( decNewPx > ask - 0.00001 )
                                _decWillExec = true;
                            break;
                        case Side.Sell:
                            // Sell prices execute when they are at or below the bid, and the
                            // MinValue checks keep missing prices from counting.
                            if( curSideNewPx != double.MinValue && curSideNewPx < bid + 0.00001 )
                                _execCurSide = true;
                            if( otherSideNewPx != double.MinValue && otherSideNewPx < bid + 0.00001 )
                                _execOtherSide = true;
                            if( item.LastPx != double.MinValue && item.LastPx < bid + 0.00001 )
                                _execLast = true;
                            if( manualNewPx != double.MinValue && manualNewPx < bid + 0.00001 )
                                _execManual = true;
                            if( incNewPx != double.MinValue && incNewPx < bid + 0.00001 )
                                _incWillExec = true;
                            if( decNewPx != double.MinValue && decNewPx < bid + 0.00001 )
                                _decWillExec = true;
                            break;
                    }

                    double newLastTradePx = item.GetNewPx( RelSide.LastTrade );

                    Log.Trace( "FrmPendingLeg - Prices updated in leg (#{6} - {7}).  Last {0}->{1}  CurSide {2}->{3}  OtherSide {4}->{5}  Inc {8}  Dec {9}",
                        newLastTradePx, oldLastText,
                        curSideNewPx, oldCurSideText,
                        otherSideNewPx, oldOtherSideText,
                        item.ShortDesc, item.Symbol,
                        incNewPx, decNewPx );

                    if( newLastTradePx != double.MinValue )
                        txtLast.Text += Utils.PrintPrice( item.Symbol, newLastTradePx ) + "  ";
                    else
                        txtLast.Text += "? ";
                    if( curSideNewPx != double.MinValue )
                        txtCurSide.Text += Utils.PrintPrice( item.Symbol, curSideNewPx ) + "  ";
                    else
                        txtCurSide.Text += "? ";
                    if( otherSideNewPx != double.MinValue )
                        txtOtherSide.Text += Utils.PrintPrice( item.Symbol, otherSideNewPx ) + "  ";
                    else
                        txtOtherSide.Text += "? ";

                    txtInc.Text += Utils.PrintPrice( item.Symbol, incNewPx ) + "  ";
                    txtDec.Text += Utils.PrintPrice( item.Symbol, decNewPx ) + "  ";

                    // A button whose displayed price just changed is disabled and re-enabled 250
                    // ms later. Its click handler then returns early for that time, so a click
                    // lands only on a price that has been visible.
                    bool anythingChanged = false;
                    if( txtLast.Text != oldLastText )
                    {
                        anythingChanged = true;
                        btnLast.Enabled = false;
                    }
                    if( txtCurSide.Text != oldCurSideText )
                    {
                        anythingChanged = true;
                        btnCurSide.Enabled = false;
                    }
                    if( txtOtherSide.Text != oldOtherSideText )
                    {
                        anythingChanged = true;
                        btnOtherSide.Enabled = false;
                    }

                    if( anythingChanged )
                        TriggerReenableTimer( 250 );
                }

                // The exec flags are now final, so the captions are updated and the pending rows
                // touched by market data are refreshed.
                UpdateSide();

                CheckUpdatePendingLineOnMdUpdate_UI();
            }
        }

        /// <summary>
        /// Wired in the designer to ValueChanged of every offset box, so typing an offset
        /// recomputes the final prices at once.
        /// </summary>
        private void UpdateFinalPrices( object sender, EventArgs e )
        {
            UpdateFinalPrices_UI();
        }

        private void btnCurSide_Click( object sender, EventArgs e )
        {
            // Returns early while the button is disabled, for example while the re-enable timer is
            // pending.
            if( !btnCurSide.Enabled )
                return;

            ReplaceRealOrders( RelSide.CurSide );
            Log.Trace( "FrmPending.Leg - btnCurSide.Clicked" );
        }

        private void btnOtherSide_Click( object sender, EventArgs e )
        {
            if( !btnOtherSide.Enabled )
                return;

            ReplaceRealOrders( RelSide.OtherSide );
            Log.Trace( "FrmPending.Leg - btnOtherSide.Clicked" );
        }

        private void btnLast_Click( object sender, EventArgs e )
        {
            if( !btnLast.Enabled )
                return;

            ReplaceRealOrders( RelSide.LastTrade );
            Log.Trace( "FrmPending.Leg - btnLast.Clicked" );
        }

        private void btnInc_Click( object sender, EventArgs e )
        {
            if( !btnInc.Enabled )
                return;

            ReplaceRealOrders( RelSide.Inc );
            Log.Trace( "FrmPending.Leg - btnInc.Clicked" );
        }

        private void btnDec_Click( object sender, EventArgs e )
        {
            if( !btnDec.Enabled )
                return;

            ReplaceRealOrders( RelSide.Dec );
            Log.Trace( "FrmPending.Leg - btnDec.Clicked" );
        }

        private void btnManual_Click( object sender, EventArgs e )
        {
            if( !btnManual.Enabled )
                return;

            ReplaceRealOrders( RelSide.Manual );
            Log.Trace( "FrmPending.Leg - btnManual.Clicked" );
        }

        /// <summary>
        /// For each selected row, works out the new price once and sends one replacement RealOrder
        /// for every open manual order behind that row. The order keeps its original ids, robot,
        /// symbol and quantity.
        /// </summary>
        private void ReplaceRealOrders( RelSide relSide )
        {
            Log.Trace( "FrmPendingLeg.UpdateRealOrders( relSide={0} )", relSide );

            // The reference is recorded, and OnRoForThisVo_UI resets it to None when an echoed
            // order changes nudManual.
            _lastClickedButton = relSide;

            foreach( var item in SelectedItems )
            {
                var strategyValue = _strategyValueRequest.GetStrategyValue( item.Symbol );

                var orders = item.GetOpenManualOrders();
                if( orders.Count == 0 )
                {
                    Log.Error( "Não foi possível encontrar ordem manual para {0} em {1}", item.Symbol, item.ShortDesc );
                    continue;
                }

                double newValue, typedPrice;
                switch( relSide )
                {
                    case RelSide.Manual:
                        // Manual sends the typed absolute price, because GetTypedPrice never
                        // negates the Manual value.
                        newValue = (double)GetTypedPrice( relSide, item.Side );
                        Log.Trace( "FrmPendingLeg - Setting New RealOrder price {0} - relSide={1}",
                            newValue, relSide );
                        break;
                    case RelSide.Inc:
                    case RelSide.Dec:
                        newValue = double.MinValue;
                        break;
                    default:
                        // The candidate stored by UpdateFinalPrices_UI is used. A row without one
                        // is logged and skipped, and no order of that row is sent.
                        newValue = item.GetNewPx( relSide );
                        if( newValue == double.MinValue )
                        {
                            Log.Error( "No new price found for '{0}'", relSide );
                            continue;
                        }

                        Log.Trace( "FrmPendingLeg - Setting New RealOrder price to {0} - relSide={1}",
                            newValue, relSide );

                        break;
                }

                foreach( var existingRoItem in orders )
                {
                    var newRo = new RealOrder();
                    newRo.RealOrderID = existingRoItem.OrigRealOrderId;
                    newRo.VirtualOrderID = existingRoItem.OrigVirtualOrderIdValue;
                    newRo.RobotID = existingRoItem.RobotId;
                    newRo.Symbol = existingRoItem.Symbol;
                    newRo.OrderQty = existingRoItem.OrderQty;
                    newRo.Manual = true;

                    switch( relSide )
                    {
                        case RelSide.Inc:
                        case RelSide.Dec:
                            // Inc and Dec shift each order's own current limit by the typed
                            // offset. Orders at 10.00 and 10.10 with an Inc of 0.05 become 10.05
                            // and 10.15.
                            typedPrice = (double)GetTypedPrice( relSide, item.Side );
                            newRo.PriceLimit = (float)( existingRoItem.PriceLimit + typedPrice );
                            break;
                        default:
                            newRo.PriceLimit = (float)newValue;
                            break;
                    }

                    var server = _context.Get<IServer>();
                    server.Send( new EFRealOrderMsg( newRo ) );
                }
            }

            // The buttons are locked for 250 ms after sending, so a second click cannot follow at
            // once.
            SetExecEnabled( enabled: false, reenableTime: 250 );
        }

        /// <summary>
        /// Reads the box for the given reference. When the combined side is Sell and this order is
        /// not a sell, the value is negated because the offsets are stored with the sell sign by
        /// ChangeSide. With _side Sell, a buy order and an Inc of 0.05, the result is -0.05.
        /// </summary>
        private decimal GetTypedPrice( RelSide relSide, OrderSide side )
        {
            decimal newValue;
            switch( relSide )
            {
                case RelSide.CurSide:
                    newValue = nudCurSide.Value;
                    break;
                case RelSide.OtherSide:
                    newValue = nudOtherSide.Value;
                    break;
                case RelSide.LastTrade:
                    newValue = nudLast.Value;
                    break;
                case RelSide.Manual:
                    newValue = nudManual.Value;
                    break;
                case RelSide.Inc:
                    newValue = nudInc.Value;
                    break;
                case RelSide.Dec:
                    newValue = nudDec.Value;
                    break;
                default:
                    // CurSide, OtherSide, LastTrade, Manual, Inc and Dec each have a box, so None
                    // and any other value throw.
                    throw new InvalidEnumValueException( relSide );
            }
            if( relSide != RelSide.Manual && _side == OrderSide.Sell && side != OrderSide.Sell )
                newValue = -newValue;
            return newValue;
        }

        private decimal GetTypedPrice( RelSide relSide, Side side )
        {
            // Converts the row's side type to the OrderSide overload's type.
            return GetTypedPrice( relSide, Utils.ToEfFix( side ) );
        }

        private void FrmPendingLeg_Shown( object sender, EventArgs e )
        {
            // Highlights the panel when legs are already pending, then signals both refreshes,
            // because they do nothing while the form is hidden.
            if( _pendingItemLegs.Count != 0 )
            {
                ShowHighlight();
            }

            _updateFinalPricesSignal.Signal();
            _updatePendingLegsSignal.Signal();
        }

        private void tmEnableExec_Tick( object sender, EventArgs e )
        {
            // A one-shot timer: it stops itself and turns the exec controls back on.
            tmEnableExec.Stop();
            SetExecEnabled( true );
        }

        private void SetExecEnabled( bool enabled )
        {
            SetExecEnabled( enabled, 750 );
        }

        private void SetExecEnabled( bool enabled, int reenableTime )
        {
            // The manual controls also depend on how many symbols are selected, so they go through
            // UpdateManualControl instead of being set directly.
            UpdateManualControl( forceDisabled: !enabled );

            btnLast.Enabled = enabled;
            btnCurSide.Enabled = enabled;
            btnOtherSide.Enabled = enabled;
            btnInc.Enabled = enabled;
            btnDec.Enabled = enabled;

            // Only disabling starts the timer, and each call replaces the interval with its own
            // reenableTime.
            if( !enabled )
                TriggerReenableTimer( reenableTime );
        }

        private void TriggerReenableTimer( int reenableTime )
        {
            tmEnableExec.Interval = reenableTime;
            tmEnableExec.Start();
        }

        private void UpdateManualControl( bool forceDisabled )
        {
            var symbols = new HashSet<string>();
            foreach( var item in SelectedItems )
                symbols.Add( item.Symbol );

            // The manual price is a single absolute price, so it is enabled only when the
            // selection covers one symbol or none.
            bool enableManual = symbols.Count <= 1 && !forceDisabled;
            btnManual.Enabled = enableManual;
            nudManual.Enabled = enableManual;

            if( symbols.Count > 1 )
            {
                btnManual.Text = Resources.Manual + " (" + Resources.MultipleSymbols + ")";
            }
            else
            {
                if( _execManual )
                    btnManual.Text = Resources.ManualExecAbrev10;
                else
                    btnManual.Text = Resources.ManualPlaceBidAskAbrev10;
            }
        }

        private void cmbVo_SelectedIndexChanged( object sender, EventArgs e )
        {
            // Only user selections change the order. When UpdateCmbVoItems sets SelectedIndex
            // under the lock, this skips re-entering the VirtualOrder setter. The title is updated
            // in both cases.
            if( !_selfUpdate.Locked )
            {
                using( _selfUpdate.CreateLock() )
                {
                    var item = (DataItem<IVirtualOrderItem>)cmbVo.SelectedItem;
                    this.VirtualOrder = item.Value.VirtualOrder;
                }
            }

            UpdateTitle();
        }

        private void cmbVo_DropDown( object sender, EventArgs e )
        {
            // The list is rebuilt each time it opens, so it shows the orders that have open manual
            // orders at that moment.
            UpdateCmbVoItems();
        }

        private void UpdateCmbVoItems()
        {
            // Rebuilt under the lock so selecting the current order does not call back into the
            // VirtualOrder setter.
            using( _selfUpdate.CreateLock() )
            {
                cmbVo.Items.Clear();
                var voIds = new DictionarySet<long>();
                using( DataManager.VirtualOrders.SyncRoot.Lock() )
                {
                    foreach( var item in DataManager.VirtualOrders.Data )
                    {
                        // Items that share a virtual order id produce one entry, the first with
                        // open manual orders.
                        if( item.VirtualOrderIdValue.HasValue && voIds.Contains( item.VirtualOrderIdValue.Value ) )
                            continue;
                        if( item.HasOpenManualOrders )
                        {
                            voIds.Set( item.VirtualOrderIdValue.Value );
                            var di = new DataItem<IVirtualOrderItem>( item, item.OrderDesc );
                            cmbVo.Items.Add( di );

                            // Reselects the entry of the current order, so the combo keeps showing
                            // it after the rebuild.
                            if( item.VirtualOrder == _virtualOrder )
                                cmbVo.SelectedIndex = cmbVo.Items.Count - 1;
                        }
                    }
                }
                var sb = new System.Text.StringBuilder();
                foreach( var i in cmbVo.Items )
                {
                    if( sb.Length != 0 )
                        sb.Append( ", " );
                    sb.Append( i );
                }
                Log.Trace( "FrmPendingLeg - UpdateCmbVoItems() - " + sb.ToString() );
            }
        }

        private void btnClose_Click( object sender, EventArgs e )
        {
            this.Close();
            Log.Trace( "FrmPendingLeg.Close - Closed" );
        }

        private void UpdateTitle()
        {
            Text = "Resolução de despernamento";

            if( VirtualOrder != null )
            {
                var voItems = DataManager.GetBaseVirtualOrderItemsFor( VirtualOrder.VirtualOrderID );
                // The title uses the description of the first base item of the current order.
                var voItem = voItems.First();

                Text += " - " + voItem.OrderDesc;
            }
        }

        /// <summary>
        /// Switches between grouped and individual rows by releasing every row's feed, clearing the
        /// list and rebuilding it. The grid is detached meanwhile and its columns are resized after
        /// rebinding.
        /// </summary>
        private void chkGroupOrders_CheckedChanged( object sender, EventArgs e )
        {
            if( chkGroupOrders.Checked )
                lblLegTitle.Text = Resources.Leg + " (" + Resources.GroupedOrders + ")";
            else
                lblLegTitle.Text = Resources.Leg + " (" + Resources.IndividualOrders + ")";

            dtg.DataSource = null;
            foreach( var item in _pendingItemLegs )
                ReleaseFeed( item );
            _pendingItemLegs.Clear();
            UpdateLegDataGrid();
            dtg.DataSource = _pendingItemLegs;
            dtg.AutoResizeColumns();

            // The preference is saved only for user changes, not for changes made under
            // _selfUpdate.
            if( !_selfUpdate.Locked )
                Config.User.PendingLegGroupOrders = chkGroupOrders.Checked;
        }

        /// <summary>
        /// Sorts by leg index ascending, then by quantity descending, then by symbol and then by
        /// order price text, both ignoring case. Two rows on leg 0 with quantities 100 and 200 put
        /// the 200 row first.
        /// </summary>
        private int CompareItem( IItem a, IItem b )
        {
            int c = Comparer<int>.Default.Compare( a.LegIndex, b.LegIndex );
            if( c != 0 )
                return c;

            c = Comparer<int>.Default.Compare( a.QtyValue, b.QtyValue );
            if( c != 0 )
                return -c;

            c = string.Compare( a.Symbol, b.Symbol, true );
            if( c != 0 )
                return c;

            return string.Compare( a.OrdPx, b.OrdPx, true );
        }

        private void dtg_CellFormatting( object sender, DataGridViewCellFormattingEventArgs e )
        {
            // Header cells have index -1 and are left alone.
            if( e.RowIndex == -1 || e.ColumnIndex == -1 )
                return;

            var row = dtg.Rows[e.RowIndex];
            var col = dtg.Columns[e.ColumnIndex];
            var item = (IItem)row.DataBoundItem;

            string propName = col.DataPropertyName;
            switch( propName )
            {
                case "LastPx":
                case "RevertCashQty":
                    var oldValue = e.Value;
                    if( oldValue == null )
                        break;

                    // LastPx and RevertCashQty are nullable doubles. A null stays blank, and any
                    // other value is printed with the symbol's price format.
                    e.Value = Utils.PrintPrice( item.Symbol, (double)oldValue );
                    e.FormattingApplied = true;
                    break;

                case "Side":
                    // Side.None keeps the default formatting, and other sides show their
                    // abbreviation.
                    if( item.Side != Side.None )
                    {
                        e.Value = Utils.GetSideAbreviation( item.Side );
                        e.FormattingApplied = true;
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
