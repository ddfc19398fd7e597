/*
 * Wraps an ISecurity with the live market state a UI grid shows for it: trades, bid and ask lists,
 * opening price, quantity and imbalance, session highs and lows, settlement prices, price bands
 * and trading status. Feed code pushes data in through AddTrade, AddSettlementPx, AddPriceBand,
 * UpdateSecurityStatus and the Update and Invoke methods, and the Invoke methods raise the
 * matching events so views can refresh. Readers take derived values such as LastPrice, Variation
 * and the offer strings. The trade map, the bid list and the ask list each serve as their own
 * lock. Unset numbers are held as double.MinValue or NaN markers, which the getters and
 * CellFormatting turn into null or blank cells.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding.Condition;
using LorraLin.Interface.Core.Properties;
using LorraLin.InterfaceServer.Core;
using LorraLin.InterfaceServer.Core.Md;
using LorraLin.Logging;

#endregion

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Sorts by Symbol through the three CompareTo overloads, so sorted views list securities
    /// alphabetically regardless of case.
    /// </summary>
    public class UiSecurity : IUiSecurity, IComparable<IUiSecurity>, IComparable<UiSecurity>, IComparable
    {
        /// <summary>
        /// Only the trade containers are created here; the offer lists, band map and settlement map
        /// come from their field initializers.
        /// </summary>
        public UiSecurity(ISecurity security)
        {
            this.security = security;

            // Trades are keyed by SortedId, and this map is also the lock object that
            // TradeSyncRoot returns, so every reader of the map or of _lastTrade locks this same
            // instance.
            _tradesSorted = new SortedDictionary<double, UiTrade>();
            // Mirrors the trades, keyed through UiTrade.GetKey; AddTrade feeds it after updating
            // the sorted map.
            _tradesSync = new CompositeDataSync<double, UiTrade>( UiTrade.GetKey );
        }

        /// <summary>
        /// Getter and setter go straight to the wrapped security; GetKey uses this value as the
        /// item key.
        /// </summary>
        public int Id
        {
            get
            { return security.Id;}
            set
            { security.Id = value; }
        }

        public string Symbol
        {
            get { return security.Symbol; }
        }

        public string ShortDesc
        {
            get { return security.ShortDesc; }
        }

        /// <summary>
        /// Lock for the trade map and _lastTrade, taken by AddTrade, LastPrice,
        /// LastPriceOrOpeningPx, LastTrade and LastTradeDateTime.
        /// </summary>
        public object TradeSyncRoot
        {
            get { return _tradesSorted; }
        }

        /// <summary>
        /// The bid list is its own lock, the same object locked by BidPrice, BidFirstQty and
        /// GetFirstPxConsolidatedQty.
        /// </summary>
        public object BidsSyncRoot
        {
            get {return _buyOffers;}
        }

        public object AsksSyncRoot
        {
            get { return _sellOffers; }
        }

        public int? RoundLot
        {
            get
            {
                return security.RoundLot;
            }
        }

        /// <summary>
        /// Books that mirror this security's depth; Clear locks this list together with the
        /// matching offer list and clears the same side in each book.
        /// </summary>
        internal RareWriteList<ICompositeBook> CompositeBooks
        {
            get { return _compositeBooks; }
        }

        #region Sec Id Properties

        /// <summary>
        /// Replacing the security changes what every wrapped getter reports but leaves the stored
        /// trades, offers and prices as they are.
        /// </summary>
        public ISecurity Security
        {
            get { return security; }
            set { security = value; }
        }

        public UiSecurityGroup SecurityGroup
        {
            get
            { return _securityGroup; }
            set
            { _securityGroup = value; }
        }
         
        public string SecurityID
        {
            get
            { return security == null ? null : security.SecurityID; }
        }

        public string SecurityIDSource
        {
            get
            { return security == null ? null : security.SecurityIDSource; }
        }

        public string SecurityIDSourceFixCode
        {
            get
            { return security == null ? null : security.SecurityIDSourceFixCode; }
        }

        public string ISIN
        {
            get
            { return security == null ? null : security.ISIN; }
        }

        public string MarketSegmentString
        {
            get 
            {
                return null;
            }
        }

        /// <summary>
        /// Prefixes the feed source name with "UMDF: " for display; a null security or an empty
        /// source gives null, so the cell stays blank.
        /// </summary>
        public string SignalSource
        {
            get { return security == null || String.IsNullOrEmpty(security.SignalSource) ? null : "UMDF: " + security.SignalSource; }
        }

        public double? ContractMultiplier
        {
            // With no security the multiplier falls back to 1.0, so multiplying by it leaves
            // values unchanged.
            get { return security != null ? security.ContractMultiplier : 1.0 ; }
        }

        public DateTime? MaturityDate
        {
            get
            {
                // DateTime.MinValue and any year-9999 date both count as no maturity and come back
                // as null.
                return ( security != null
                    && security.MaturityDate != DateTime.MinValue
                    && security.MaturityDate.Year != 9999 )
                        ? security.MaturityDate
                        : (DateTime?) null;
            }
        }

        public string UnderlyingSymbol
        {
            get { return security == null ? null : security.UnderlyingSymbol; }
        }

        public string UnderlyingSymbols
        {
            // Joins the underlying symbols with "; " into a single display string.
            get { return security == null ? null : security.UnderlyingSymbols.PrintEnumerable( "; " ); }
        }

        public string UnderlyingSymbolBMF
        {
            get { return null; }
        }

        public string UnderlyingIndex
        {
            get { return security?.UnderlyingIndex; }
        }

        public string ForcedUnderlyings
        {
            get { return null; }
        }

        public double? StrikePrice
        {
            get
            {
                // A strike of 0.0 or double.MinValue counts as absent and gives null.
                return (security != null
                    && security.StrikePrice != 0.0
                    && security.StrikePrice != double.MinValue
                    )
                        ? security.StrikePrice
                        : (double?) null;
            }
        }

        public double? MinPriceIncrement
        {
            get { return security.MinPriceIncrement; }
        }

        public string ExchangeString
        {
            get { return security == null ? null : security.ExchangeString; }
        }

        public Exchange Exchange
        {
            get { return security == null ? Exchange.None : security.Exchange; }
        }

        public string SecurityExchange
        {
            // Same value as ExchangeString.
            get { return security == null ? null : security.ExchangeString; }
        }

        public string CommodityString
        {
            // Reads the security's Asset value.
            get { return security == null ? null : security.Asset; }
        }

        #endregion


        public IUiSecurityStatus Status
        {
            get
            {
                // Created on first read and recreated whenever the field is null, so this getter
                // never returns null.
                return _status ?? (_status = new UiSecurityStatus());
            }
            set
            {
                _status = value;
            }
        }

        public string StatusString
        {
            // Reads the field rather than Status, so asking for the text never creates an empty
            // status; null until a status exists.
            get { return _status == null ? null : _status.Description; }
        }

        public double OpeningPx
        {
            get { return _openingPx; }
            set { _openingPx = value; }
        }

        public double OpeningQty
        {
            get { return _openingQty; }
            set { _openingQty = value; }
        }

        public bool HasImbalance
        {
            // Imbalance starts as NaN, so this stays false until a value is assigned.
            get { return !Double.IsNaN( _imbalance ); }
        }

        public double Imbalance
        {
            get { return _imbalance; }
            set { _imbalance = value; }
        }

        public double TradedQty
        {
            get { return _tradedQty; }
            set { _tradedQty = value; }
        }

        public double NumTrades
        {
            get { return _numTrades; }
            set { _numTrades = value; }
        }

        public double VolumeCashQty
        {
            get { return _volumecashQty; }
            set { _volumecashQty = value; }
        }

        public double SessionHighPx
        {
            get { return _sessionHighPx; }
        }

        public double SessionLowPx
        {
            get { return _sessionLowPx; }
        }

        public double AuctionBandLow
        {
            get
            {
                // Both band properties come from the opening-auction band; double.MinValue means
                // AddPriceBand has stored no such band.
                var band = GetPriceBand( PriceBandType.OpeningAuctionPriceBand );
                return band == null ? double.MinValue : band.Low;
            }
        }

        public double AuctionBandHigh
        {
            get
            {
                var band = GetPriceBand( PriceBandType.OpeningAuctionPriceBand );
                return band == null ? double.MinValue : band.High;
            }
        }

        public bool IsOfficial
        {
            get { return _isOfficial; }
            set { _isOfficial = value; }
        }

        public bool IsPut
        {
            get { return security.SecurityType == SecurityType.OptionExc; }
        }

        public bool IsFractional
        {
            get
            {
                return security.SecurityType == SecurityType.Fractional;
            }
        }

        public bool AllowNegativePx
        {
            get { return security.AllowNegativePx; }
        }

        public SortedDictionary<double, UiTrade> TradesSorted
        {
            get { return _tradesSorted; }
        }

        public CompositeDataSync<double, UiTrade> TradesSync
        {
            get { return _tradesSync; }
        }

        /// <summary>
        /// Picks, in this order: the opening price when it is set (not double.MinValue) and there
        /// is no status or the security and group are not trading, then the latest trade's price,
        /// then yesterday's close, else null. With an opening price of 20.5 during an auction it
        /// returns 20.5 even if trades exist; once IsSecurityAndGroupTrading is true it returns the
        /// last trade's price.
        /// </summary>
        public virtual double? LastPrice
        {
            get
            {
                double openingPx;
                // The lock keeps the read of _lastTrade consistent with AddTrade, which writes it
                // under the same lock.
                using( Safe.Lock( TradeSyncRoot ) )
                {
                    openingPx = _openingPx;
                    if( openingPx != double.MinValue &&
                        (_status == null || !_status.IsSecurityAndGroupTrading) )
                        return openingPx;

                    if( _lastTrade != null )
                        return _lastTrade.Price;

                    if( _yesterdayClosePrice != null )
                        return _yesterdayClosePrice;

                    return null;
                }
            }
        }

        public virtual double? LastPriceOnly
        {
            get
            {
                // Don't return the _yesterdayClosePrice if no trade has been seen
                return _lastTrade == null ? default( double? ) : _lastTrade.Price;
            }
        }

        /// <summary>
        /// Unlike LastPrice this prefers a set opening price whatever the trading status and never
        /// falls back to yesterday's close; Variation is built on it.
        /// </summary>
        public virtual double? LastPriceOrOpeningPx
        {
            get
            {
                double openingPx;
                using(Safe.Lock( TradeSyncRoot ))
                {
                    openingPx= _openingPx;
                    return (openingPx != double.MinValue)
                        ? openingPx
                        : _lastTrade == null
                            ? default( double? )
                            : _lastTrade.Price;
                }
            }
        }

        // Note: we do not take security.RoundLot into consideration here
        public virtual double? BidPrice
        {
            get
            {
                // The list's first entry is taken as the top of the bid side; an empty list gives
                // null.
                lock( _buyOffers )
                    return _buyOffers.Count == 0 ? default(double?) : _buyOffers.First().Price;
            }
        }

        public virtual double? AskPrice
        {
            get
            {
                lock(_sellOffers)
                    return _sellOffers.Count == 0 ? default(double?) : _sellOffers.First().Price;
            }
        }

        public virtual double? BidFirstQty
        {
            get
            {
                lock( _buyOffers )
                    return _buyOffers.Count == 0 ? default( double? ) : _buyOffers[0].Qty;
            }
        }

        public virtual double? AskFirstQty
        {
            get
            {
                lock(_sellOffers)
                    return _sellOffers.Count == 0 ? default(double?) : _sellOffers[0].Qty;
            }
        }

        /// <summary>
        /// Unlike BidFirstQty, this sums every leading bid at the first price within 0.00001,
        /// through GetFirstPxConsolidatedQty.
        /// </summary>
        public virtual double? BidFirstPxQty
        {
            get
            {
                return GetFirstPxConsolidatedQty( _buyOffers );
            }
        }

        public virtual double? AskFirstPxQty
        {
            get
            {
                return GetFirstPxConsolidatedQty( _sellOffers );
            }
        }

        public UiTrade LastTrade
        {
            get
            {
                using(Safe.Lock( TradeSyncRoot ))
                {
                    UiTrade lastTrade = _lastTrade;
                    return (lastTrade != null)
                        ? lastTrade
                        : null;
                }
            }
        }

        public virtual DateTime? LastTradeDateTime
        {
            get
            {
                using( Safe.Lock( TradeSyncRoot ) )
                {
                    // Null while the trade map is empty, otherwise the transaction time of the
                    // trade with the highest SortedId.
                    if( _tradesSorted.Count == 0 )
                        return default( DateTime? );

                    UiTrade lastTrade = _lastTrade;
                    return (lastTrade != null)
                        ? lastTrade.TransactTime
                        : default(DateTime?);
                }
            }
        }

        public int? DecimalDigits
        {
            get
            {
                return security.DecimalDigits; 
            }
        }

		/// <summary>
		/// Setting this does not raise YesterdayClosePriceUpdated; that happens only through
		/// InvokeYesterdayClosePriceUpdated.
		/// </summary>
		public virtual double? YesterdayClosePrice
        {
            get { return _yesterdayClosePrice; }
            set { _yesterdayClosePrice = value; }
        }

        public double? Variation
        {
            get
            {
                // Relative change of the last or opening price against yesterday's close: with a
                // close of 100 and a price of 105 the result is 0.05, shown as 5.00% by
                // CellFormatting.
                double? lastPx = LastPriceOrOpeningPx;
                if( !_yesterdayClosePrice.HasValue || !lastPx.HasValue )
                    return null;

                double closePx = YesterdayClosePrice.Value;
                // A close within 0.00001 of zero gives null instead of dividing by a near-zero
                // value.
                return Math.Abs( closePx ) > 0.00001
                    ? (lastPx.Value - closePx)/closePx
                    : (double?) null;
            }
        }

        public Directions Direction
        {
            get
            {
                // Maps the sign of Variation to a direction; exactly 0.0 is Steady and a missing
                // variation is Unknown.
                var variation = Variation;
                return !variation.HasValue
                    ? Directions.Unknown
                    : variation.Value > 0.0
                        ? Directions.Up
                        : variation.Value < 0.0
                            ? Directions.Down
                            : Directions.Steady;
            }
        }

        public BindingList<UiOffer> BuyOffers
        {
            get { return _buyOffers; }
        }

        public BindingList<UiOffer> SellOffers
        {
            get { return _sellOffers; }
        }

        public DateTime? OpeningTime
        {
            get { return _openingTime ; }
            // Assigning null throws InvalidOperationException through value.Value; the getter
            // returns DateTime.MinValue until a time is set, never null.
            set { _openingTime = value.Value ; }
        }

        public DateTime? UpdateDateTime
        {
            get { return _updateDateTime; }
            set { _updateDateTime = value.Value ; }
        }

        public DateTime LastBidAskUpdateDateTime
        {
            get { return _lastBidAskUpdateDateTime; }
            set { _lastBidAskUpdateDateTime = value; }
        }

        /// <summary>
        /// Limit % value in decimal notation e.g. +/- 10% = 0.1
        /// </summary>
        public double PricePercentLimit
        {
            get { return security.PricePercentLimit; }
        }

        public string StringRepresentation
        {
            get { return security.InternalRepresentation; }
        }

        public long Position
        {
            get { return security.Position; }
        }

        public double? SettlementD0
        {
            // D0 settlement is the percentage-type DailyOpenPrice entry with settlement price type
            // 1, or type 2 if no type-1 entry exists.
            get { return GetSettlementPx( OpenCloseSettlFlag.DailyOpenPrice, 1, 2 ); }
        }

        public double? SettlementDMinus1
        {
            get { return GetSettlementPx( OpenCloseSettlFlag.RestatementDayOpenPrice, 1, 2 ); }
        }

        public double? UpdatedSettlementD0
        {
            // The updated settlement looks only at settlement price type 3 for the same flag.
            get { return GetSettlementPx( OpenCloseSettlFlag.DailyOpenPrice, 3 ); }
        }

        public double? UpdatedSettlementDMinus1
        {
            get { return GetSettlementPx( OpenCloseSettlFlag.RestatementDayOpenPrice, 3 ); }
        }

        public HistoryBook HistoryBook
        {
            get { return _historyBook; }
            set
            { _historyBook = value; }
        }

        /// <summary>
        /// The base class reports false here and BuildTriggerStatement returns null; both are
        /// virtual, so derived classes can change them.
        /// </summary>
        public virtual bool CanBuildTriggerStatement
        {
            get { return false; }
        }

        public static int GetKey( IUiSecurity item )
        {
            return item.Id;
        }

        /// <summary>
        /// Formats grid cells by bound property name and sets FormattingApplied so the grid skips
        /// its own formatting; any property name not listed leaves the cell untouched.
        /// </summary>
        public static void CellFormatting( IUiSecurity uiSec, DataGridViewCellFormattingEventArgs e, string dataPropertyName, IFormatProvider formatProv )
        {
            const string percentFormat = "N2";
            {
                switch( dataPropertyName )
                {
                    case "Direction":
                        // Direction cells get an arrow image; Unknown and unlisted values get the
                        // blank bitmap.
                        switch( uiSec.Direction )
                        {
                            case Directions.Up:
                                e.Value = Resources.arrow_up;
                                e.FormattingApplied = true;
                                break;
                            case Directions.Down:
                                e.Value = Resources.arrow_down;
                                e.FormattingApplied = true;
                                break;
                            case Directions.Steady:
                                e.Value = Resources.arrow_neutral;
                                e.FormattingApplied = true;
                                break;
                            case Directions.Unknown:
                            default:
                                e.Value = Utils.NULL_BITMAP;
                                e.FormattingApplied = true;
                                break;
                        }
                        break;

                    case "Variation":
                        {
                            var variation = uiSec.Variation;
                            if( variation != null )
                            {
								// Variation is a fraction, so -0.0123 becomes -1.23 and prints as
								// "-1.23%" in red; zero and positive values are green.
								double variationPercent = (double)variation * 100;
                                e.Value = variationPercent.ToString( percentFormat, formatProv ) + "%";
                                e.FormattingApplied = true;
								if( variationPercent >= 0.0 )
									e.CellStyle.ForeColor = Color.Green;
								else
									e.CellStyle.ForeColor = Color.Red;
                            }
                        }
                        break;

                    case "Imbalance":
                        // NaN means no imbalance has been received and gives an empty cell; a
                        // negative value prints as its magnitude with the sell label, so -500
                        // shows 500 followed by Resources.Sell1.
                        double imb = uiSec.Imbalance;
                        if( Double.IsNaN( imb ) )
                            e.Value = "";
                        else if( imb >= 0.0 )
                            e.Value = Utils.PrintQuantity( uiSec.Security, imb ) + " " + Resources.Buy1;
                        else
                            e.Value = Utils.PrintQuantity( uiSec.Security, -imb ) + " " + Resources.Sell1;

                        e.FormattingApplied = true;
                        break;

                    case "TradedQty":
                        double traded = uiSec.TradedQty;
                        // NaN is the unset marker; the format groups thousands and keeps up to six
                        // decimals, so 1234.5 prints as 1,234.5 with separators from the current
                        // culture.
                        if( !Double.IsNaN( traded ) )
                            e.Value = traded.ToString( "#,#.######" );
                        else
                            e.Value = "";
                        e.FormattingApplied = true;
                        break;
                        
                    case "Volume":
                        // VolumeCashQty and NumTrades exist only on this class and not on
                        // IUiSecurity, so other implementations leave these cells as they are.
                        var uiSec2 = uiSec as UiSecurity;
                        if( uiSec2 == null )
                            break; // Should never happen!

                        var volumeCash = uiSec2.VolumeCashQty;
                        if( Double.IsNaN( volumeCash ) )
                            e.Value = "";
                        else
                            e.Value = Utils.PrintPrice( uiSec.Security, volumeCash );
                        e.FormattingApplied = true;
                        break;

                    case "NumTrades":
                        var uiSec3 = uiSec as UiSecurity;
                        if( uiSec3 != null )
                        {
                            var numTrades = uiSec3.NumTrades;
                            if( !Double.IsNaN( numTrades ) )
                                e.Value = numTrades.ToString( "#,#.######" );
                            else
                                e.Value = "";
                            e.FormattingApplied = true;
                        }
                        break;
                }
            }
        }

        public virtual ISubscription Subscribe(SubscriptionSource source, params MDEntryType[] mdEntryTypes)
        {
            // Delegates to the shared subscription manager with the "UI Sec" label and returns the
            // subscription it creates.
            return FeedDataMngr.SubscriptionManager.Subscribe(Security, "UI Sec", source, mdEntryTypes);
        }

        /// <summary>
        /// Raised by AddTrade with the new trade and by InvokeTradesUpdated with the current last
        /// trade.
        /// </summary>
        public event Deleg<IUiSecurity, UiTrade> Trade;

        public event Action<IUiSecurity, double?> YesterdayClosePriceUpdated;
        public event Deleg<IUiSecurity, BindingList<UiOffer>> BidsUpdated;
        public event Deleg<IUiSecurity, BindingList<UiOffer>> AsksUpdated;
        public event Deleg<IUiSecurity, BindingList<UiOffer>, BindingList<UiOffer>> BidsOrAsksUpdated;
        public event Deleg<IUiSecurity> OpeningPxQtyImbalanceyUpdated;
        public event Deleg<IUiSecurity, double> SessionHighPxUpdated;
        public event Deleg<IUiSecurity, double> SessionLowPxUpdated;

        /// <summary>
        /// Stores a trade by SortedId and moves _lastTrade only when the new id is equal or higher,
        /// so a late trade with a lower SortedId is kept in the map but does not become the last
        /// trade. The sync update and the Trade event run after the lock is released.
        /// </summary>
        public void AddTrade( UiTrade trade )
        {
            UiTrade previousTrade;
            using(Safe.Lock(TradeSyncRoot))
            {
                // Old (realtime) trades can be overwritten (fix: XETRA bust trade)
                if( _tradesSorted.TryGetValue( trade.SortedId, out previousTrade ) &&
                    !trade.Equals( previousTrade ) )
                {
                    // A same-id trade that differs is logged and then still replaces the stored
                    // one below; an equal one is overwritten silently.
                    Log.Error( "Duplicate Trade SortedId for TradeID {0} of {1}: New trade [{2}] will replace existing [{3}]",
                        trade.TradeID,
                        trade.Security != null ? trade.Security.ShortDesc : "<no security>",
                        trade,
                        previousTrade );
                }
                _tradesSorted[trade.SortedId] = trade;
                // With the last trade at SortedId 10.0, a trade at 9.5 is stored but LastPrice
                // keeps using 10.0, while a new trade at 10.0 replaces it.
                if( _lastTrade == null || trade.SortedId >= _lastTrade.SortedId )
                    _lastTrade = trade;
            }
            _tradesSync.AddOrUpdate( trade );
            if( Trade != null )
                Trade( this, trade );
        }

        /// <summary>
        /// Walks the ChainedTrade links from existingTrade: a link with the same TradeID takes all
        /// of newTrade's fields, including its ChainedTrade, which swaps out every link after it;
        /// otherwise newTrade is hooked onto the last link. existingTrade must not be null.
        /// </summary>
        private void AppendTrade(UiTrade existingTrade, UiTrade newTrade)
        {
            UiTrade t = existingTrade;
            do
            {
                if (t.TradeID == newTrade.TradeID)
                {
                    t.Volume = newTrade.Volume;
                    t.Price = newTrade.Price;
                    t.TransactTime = newTrade.TransactTime;
                    t.BuyingParty = newTrade.BuyingParty;
                    t.SellingParty = newTrade.SellingParty;
                    t.TradeConditions = newTrade.TradeConditions;
                    t.MarketSegment = newTrade.MarketSegment;
                    t.ChainedTrade = newTrade.ChainedTrade;
                    // Replace
                    return;
                }
                if (t.ChainedTrade == null)
                    break;
                t = t.ChainedTrade;
            }while(true);
            // Append
            t.ChainedTrade = newTrade;
        }

        /// <summary>
        /// Copies the trading status into the status object, plus the TradSesOpenTime when the
        /// message carries one, converted from UTC to local time.
        /// </summary>
        internal void UpdateSecurityStatus( ISecurityStatus status )
        {
            var secStatus = Status;
            if( secStatus == null )
                secStatus = new UiSecurityStatus();
            Status = secStatus;

            secStatus.SecurityStatus = status.SecurityTradingStatus;
            DateTime openTime = status.FieldSet.GetDateTime( FieldTag.TradSesOpenTime );
            if( openTime != DateTime.MinValue )
                secStatus.OpenTime = openTime.ToLocalAssumeUtc();

            // The group is attached only when one is assigned; a group already on the status is
            // not cleared otherwise.
            if (SecurityGroup != null)
                secStatus.SecurityGroup = SecurityGroup;
        }

        /// <summary>
        /// Re-raises Trade for the current last trade; with no subscribers nothing happens, and
        /// with no last trade only an error is logged.
        /// </summary>
        internal void InvokeTradesUpdated()
        {
            if( Trade == null )
                return;

            UiTrade lastTrade = _lastTrade;
            if( lastTrade == null )
            {
                Log.Error( "UiSecurity.InvokeTradesUpdated() was call" );
                return;
            }
            Trade( this, lastTrade );
        }

        internal void InvokeBidsOrAsksUpdated()
        {
            // Handlers receive the live lists themselves, the same objects returned by
            // BidsSyncRoot and AsksSyncRoot, not copies.
            if( BidsOrAsksUpdated != null )
                BidsOrAsksUpdated( this, _buyOffers, _sellOffers );
        }

        internal void InvokeBidsUpdated()
        {
            if( BidsUpdated != null )
                BidsUpdated( this, _buyOffers );
        }

        internal void InvokeAsksUpdated()
        {
            if( AsksUpdated != null )
                AsksUpdated( this, _sellOffers );
        }

        internal void InvokeOpeningPxOrQtyOrImbalanceUpdated()
        {
            if( OpeningPxQtyImbalanceyUpdated != null )
                OpeningPxQtyImbalanceyUpdated( this );
        }

        internal void InvokeYesterdayClosePriceUpdated( double? px )
        {
            if( YesterdayClosePriceUpdated != null )
                YesterdayClosePriceUpdated( this, px );
        }

        /// <summary>
        /// Stores the new high before raising SessionHighPxUpdated, so handlers that read
        /// SessionHighPx see the new value; the low works the same way.
        /// </summary>
        internal void UpdateSessionHighPx( double px )
        {
            _sessionHighPx = px;
            if( SessionHighPxUpdated != null )
                SessionHighPxUpdated( this, px );
        }

        internal void UpdateSessionLowPx( double px )
        {
            _sessionLowPx = px;
            if( SessionLowPxUpdated != null )
                SessionLowPxUpdated( this, px );
        }

        /// <summary>
        /// Empties one category: bids or offers together with the same side of each composite book,
        /// settlement prices, or the trading status; any other entry type is ignored.
        /// </summary>
        public void Clear( MDEntryType entryType )
        {
            switch( entryType )
            {
                case MDEntryType.Bid:
                    // Locks the bid list and the composite-book list together for the whole clear.
                    using( Safe.LockMultiInternal( BuyOffers, _compositeBooks ) )
                    {
                        BuyOffers.Clear();
                        foreach( ICompositeBook b in _compositeBooks )
                            b.ClearBids();
                    }
                    break;
                case MDEntryType.Offer:
                    using( Safe.LockMultiInternal( SellOffers, _compositeBooks ) )
                    {
                        SellOffers.Clear();
                        foreach( ICompositeBook b in _compositeBooks )
                            b.ClearOffers();
                    }
                    break;
                case MDEntryType.SettlementPrice:
                    using( Safe.LockInternal( _settlementPxs ) )
                    {
                        _settlementPxs.Clear();
                    }
                    break;
                case MDEntryType.SecurityTradingStatus:
                    if( _status != null )
                        _status.Clear();
                    break;
            }
        }

        public override string ToString()
        {
            return security.ToString();
        }

        public string GetSplitOffersString( Side side, int maxNumOffers  )
        {
            BindingList<UiOffer> offers;
            switch( side )
            {
                case Side.Buy:
                    offers = _buyOffers;
                    break;
                case Side.Sell:
                    offers = _sellOffers;
                    break;
                default:
                    throw new InvalidProgramException( "UiSecurity.GetOffersString() can't handle sde=" + side );
            }

            if( offers.Count == 0 )
                return "";

            StringBuilder sb = new StringBuilder();
            int numPrices = Math.Min( offers.Count, maxNumOffers ); 
            for( int i = 0; i < numPrices; ++i )
            {
                if( i != 0 )
                    sb.Append( ", " );
                var offer = offers[i];
                sb.Append( offer.Qty.ToString( "N0" ) );
                sb.Append( "@" );
                sb.Append( offer.Price );
            }
            if( numPrices < offers.Count )
                sb.Append( " ..." );
            return sb.ToString();
        }

        public string GetConsolidatedOffersString( Side side, int maxNumPrices )
        {
            BindingList<UiOffer> offers;
            switch( side )
            {
                case Side.Buy:
                    offers = _buyOffers;
                    break;
                case Side.Sell:
                    offers = _sellOffers;
                    break;
                default:
                    throw new InvalidProgramException( "UiSecurity.GetOffersString() can't handle sde=" + side );
            }

            if( offers.Count == 0 )
                return "";

            StringBuilder sb = new StringBuilder();
            // Counts the groups started so far; it is checked after each group is printed, and
            // once it exceeds maxNumPrices the string ends with " ...".
            int numPrices = 1; 
            int count = offers.Count;
            double currentPx = offers[0].Price;
            double currentQty = 0.0;
            for( int i = 0; i <= count; ++i )
            {
                UiOffer currentOffer = null;
                if( i < count )
                {
                    currentOffer = offers[i];
                    // Same price as the running group: add the quantity and continue without
                    // printing.
                    if( Math.Abs( currentOffer.Price - currentPx ) < 0.00001 )
                    {
                        currentQty += currentOffer.Qty;
                        continue;
                    }
                }

                if( sb.Length != 0 )
                    sb.Append( ", " );
                sb.Append( currentQty.ToString( "N0" ) );
                sb.Append( "@" );
                sb.Append( currentPx );

                if( numPrices > maxNumPrices )
                {
                    sb.Append( " ..." );
                    break;
                }

                // Starts a new group from the offer that broke the run; on the final pass there is
                // no such offer.
                if( i < count )
                {
                    ++numPrices;
                    currentQty = currentOffer.Qty;
                    currentPx = currentOffer.Price;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Case-insensitive comparison of symbols under the current culture; the object overload
        /// casts its argument, so a non-IUiSecurity argument throws InvalidCastException.
        /// </summary>
        public int CompareTo( IUiSecurity other )
        {
            return String.Compare( Symbol, other.Symbol, StringComparison.CurrentCultureIgnoreCase );
        }

        public int CompareTo( UiSecurity other )
        {
            return CompareTo( (IUiSecurity) other );
        }

        public int CompareTo( object other )
        {
            return CompareTo( (IUiSecurity) other );
        }

        /// <summary>
        /// Keyed by flag, price type and settlement price type, so a later price with the same
        /// triple overwrites the earlier one.
        /// </summary>
        public void AddSettlementPx( double px, OpenCloseSettlFlag flag, PriceType priceType, int settlPriceType )
        {
            lock( _settlementPxs )
            {
                var key = tuple.Make( flag, priceType, settlPriceType );
                _settlementPxs[key] = px;
            }
        }

        /// <summary>
        /// Average price for taking qty from the given side, walking levels from index 0 and
        /// weighting each price by the quantity used: taking 150 from 100@10 and 100@11 uses 100 at
        /// 10 and 50 at 11, so 1550 / 150 = 10.333. An invalid side is logged and returns
        /// double.MinValue.
        /// </summary>
        public double GetTakePrice( Side side, ref double qty )
        {
            BindingList<UiOffer> offers;
            switch( side )
            {
                case Side.Buy:
                    offers = BuyOffers;
                    break;
                case Side.Sell:
                    offers = SellOffers;
                    break;
                default:
                    Log.Error( "Invalid side passed to UiSecurity.GetTakePrice( side={0} qty={1})",
                        side,
                        qty );
                    return double.MinValue;
            }

            double curTakenPx = 0.0;
            double qtyLeft = qty;
            int i = 0;
            int count = offers.Count;

            // If we are here, it should mean we are in fractional mode (otherwise just crossing won't be allowed if not enough offers are present)
            // Here we check if the first offer is for qty 0 (Fraactional Infra MD Trick)
            // In this case we directly return the px since it is a fractional mode security 
            if (count == 1 && offers[0].Qty < 0.00001)
                return offers[0].Price;

            while( i < count )
            {
                // The 0.00001 tolerance lets a level that almost covers the remaining quantity
                // finish the walk.
                if( qtyLeft < offers[i].Qty + 0.00001 )
                {
                    curTakenPx += qtyLeft*offers[i].Price;
                    break;
                }

                // We need to access multiple levels
                curTakenPx += offers[i].Qty*offers[i].Price;
                qtyLeft -= offers[i].Qty;
                ++i;
            }

            return curTakenPx/qty;
        }

        /// <summary>
        /// Keeps one band per band type; a newer band of the same type replaces the old one.
        /// </summary>
        internal void AddPriceBand( PriceBand band )
        {
            using( Safe.LockInternal( _priceBands ) )
            {
                _priceBands[band.PxBandType] = band;
            }
        }

        /// <summary>
        /// Limits default to double.MinValue, the same value AuctionBandLow and AuctionBandHigh
        /// return when no band exists.
        /// </summary>
        public class PriceBand
        {
            public PriceBandType PxBandType = PriceBandType.Unknown;
            public PriceLimitType PxLimType = PriceLimitType.Unknown;
            public double Low = double.MinValue;
            public double High = double.MinValue;
        }

        internal PriceBand GetPriceBand( PriceBandType type )
        {
            using(Safe.LockInternal( _priceBands ))
            {
                PriceBand band;
                return _priceBands.TryGetValue( type, out band )
                    ? band
                    : null;
            }
        }

        public virtual IStatement BuildTriggerStatement()
        {
            return null;
        }

        #region Protected and Private members

        protected SortedDictionary<double, UiTrade> _tradesSorted;
        protected CompositeDataSync<double,UiTrade> _tradesSync;
        protected double? _yesterdayClosePrice;

        private DateTime _openingTime = DateTime.MinValue;
        private DateTime _updateDateTime = DateTime.MinValue;
        /// <summary>
        /// NaN marks these four as not yet received; CellFormatting shows NaN as an empty cell and
        /// HasImbalance tests for it.
        /// </summary>
        private double _imbalance = double.NaN;
        private double _tradedQty = double.NaN;
        private double _numTrades = double.NaN;
        private double _volumecashQty = double.NaN;
        /// <summary>
        /// double.MinValue marks prices and quantities not yet received; LastPrice and
        /// LastPriceOrOpeningPx skip an opening price with this value, and ResetOnConnect restores
        /// it.
        /// </summary>
        private double _openingPx = double.MinValue;
        private double _openingQty = double.MinValue;
        private double _sessionHighPx = double.MinValue;
        private double _sessionLowPx = double.MinValue;
        private DateTime _lastBidAskUpdateDateTime = DateTime.MinValue;

        /// <summary>
        /// Readonly because the list objects double as lock objects and are handed to event
        /// handlers; replacing them would break both uses.
        /// </summary>
        private readonly BindingList<UiOffer> _buyOffers = new BindingList<UiOffer>();
        private readonly BindingList<UiOffer> _sellOffers = new BindingList<UiOffer>();

        private readonly RareWriteList<ICompositeBook> _compositeBooks = new RareWriteList<ICompositeBook>();
        private readonly Dictionary<PriceBandType, PriceBand> _priceBands = new Dictionary<PriceBandType, PriceBand>();

        private readonly Dictionary<string, int> _buyOfferPosCache = new Dictionary<string, int>();
        private readonly Dictionary<string, int> _sellOfferPosCache = new Dictionary<string, int>();

        /// <summary>
        /// Keyed by the (flag, price type, settlement price type) triple that tuple.Make builds in
        /// AddSettlementPx and GetSettlementPx.
        /// </summary>
        private readonly Dictionary<tuple<OpenCloseSettlFlag,PriceType,int>, double> _settlementPxs = new Dictionary<tuple<OpenCloseSettlFlag, PriceType,int>, double>();



        private ISecurity security;
        private bool _isOfficial;
        private IUiSecurityStatus _status;
        private UiSecurityGroup _securityGroup;

        private HistoryBook _historyBook;
        /// <summary>
        /// Trade with the highest SortedId seen by AddTrade; written under TradeSyncRoot.
        /// </summary>
        private UiTrade _lastTrade;

        private double? GetFirstPxConsolidatedQty( BindingList<UiOffer> offers )
        {
            lock( offers )
            {
                if( offers.Count == 0 )
                    return default(double?);

                double price = offers[0].Price;
                var qty = offers[0].Qty;
                for( int i = 1; i < offers.Count && Math.Abs( offers[i].Price - price ) < 0.00001; ++i )
                {
                    qty += offers[i].Qty;
                }
                return qty;
            }
        }

        /// <summary>
        /// Looks up the percentage-type entry for settlPriceType0 and, if it is absent, for
        /// settlPriceType1; prices stored with another PriceType are never found here.
        /// </summary>
        private double? GetSettlementPx( OpenCloseSettlFlag flag, int settlPriceType0, int settlPriceType1 )
        {
            var settlKey = tuple.Make( flag, PriceType.Percentage, settlPriceType0 );
            lock( _settlementPxs )
            {
                double px;
                if( _settlementPxs.TryGetValue( settlKey, out px ) )
                    return px;
                // Reuses the same key, changing only its third element for the fallback lookup.
                settlKey.Third = settlPriceType1;
                if( _settlementPxs.TryGetValue( settlKey, out px ) )
                    return px;
                return null;
            }
        }

        private double? GetSettlementPx( OpenCloseSettlFlag flag, int settlPriceType0 )
        {
            var settlKey = tuple.Make( flag, PriceType.Percentage, settlPriceType0 );
            lock( _settlementPxs )
            {
                double px;
                if( _settlementPxs.TryGetValue( settlKey, out px ) )
                    return px;
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Puts the opening price and quantity back to the unset marker, so LastPrice falls back to
        /// trades or yesterday's close until a new opening price arrives.
        /// </summary>
        public void ResetOnConnect()
        {
            _openingPx = double.MinValue;
            _openingQty = double.MinValue;
        }

        /// <summary>
        /// Result of Direction; CellFormatting maps each value to an arrow image.
        /// </summary>
        public enum Directions
        {
            Down = 0,
            Steady = 1,
            Up = 2,
            Unknown = 3
        }
    }
}
