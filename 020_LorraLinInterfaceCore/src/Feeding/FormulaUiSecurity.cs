/*
 * Base class for securities whose value is defined by a collection of other securities, exposed
 * through the abstract Securities property. Each instance takes a fresh id from FeedDataMngr when
 * it is built. Most IUiSecurity market-data members return fixed placeholders: null,
 * double.MinValue or NaN. Subscribe walks the component collection, recursing into nested formula
 * securities and sending plain ones to the subscription manager, and returns the results as one
 * subscription. The public events only add and remove handlers on protected backing events, which
 * derived classes raise through the On... helpers. Intersect is a small helper that filters
 * entry-type arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using LorraLin.Interface.Core.Feeding.Condition;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Feeding
{
    internal abstract class FormulaUiSecurity : IUiSecurity, IFormulaUiSecurity, IMultiUiSecurity
    {
        /// <summary>
        /// Set once in the constructor from FeedDataMngr's allocator; the Id setter can overwrite
        /// it later.
        /// </summary>
        private int _id;
        public abstract string Symbol
        {
            get;
            set;
        }

        public abstract string Formula
        {
            get;
            set;
        }

        public abstract ICollection<IUiSecurity> Securities
        {
            get;
        }

        public FormulaUiSecurity()
        {
            _id = FeedDataMngr.AllocateNewSecurityId();
        }

        #region Sync Roots

        /// <summary>
        /// All three sync roots are the instance itself, so locking any one of them also blocks
        /// code holding either of the other two.
        /// </summary>
        public Object TradeSyncRoot => this;
        public Object BidsSyncRoot => this;
        public Object AsksSyncRoot => this;

        #endregion Sync Roots

        #region Updates

        // ===============================================================

        public event Deleg<IUiSecurity, UiTrade> Trade
        {
            add { _trade += value; }
            remove { _trade -= value; }
        }
        /// <summary>
        /// The backing event is protected so that subclasses and the On... helpers can invoke it;
        /// outside code can only add or remove handlers through Trade.
        /// </summary>
        protected event Deleg<IUiSecurity, UiTrade> _trade;

        public event Action<IUiSecurity, double?> YesterdayClosePriceUpdated
        {
            add { _yesterdayClosePriceUpdated += value; }
            remove { _yesterdayClosePriceUpdated -= value; }
        }
        protected event Action<IUiSecurity, double?> _yesterdayClosePriceUpdated;

        public event Deleg<IUiSecurity, BindingList<UiOffer>> BidsUpdated
        {
            add { _bidsUpdated += value; }
            remove { _bidsUpdated -= value; }
        }
        protected event Deleg<IUiSecurity, BindingList<UiOffer>> _bidsUpdated;

        public event Deleg<IUiSecurity, BindingList<UiOffer>> AsksUpdated
        {
            add { _asksUpdated += value; }
            remove { _asksUpdated -= value; }
        }
        protected event Deleg<IUiSecurity, BindingList<UiOffer>> _asksUpdated;

        public event Deleg<IUiSecurity, BindingList<UiOffer>, BindingList<UiOffer>> BidsOrAsksUpdated
        {
            add { _bidsOrAsksUpdated += value; }
            remove { _bidsOrAsksUpdated -= value; }
        }
        protected event Deleg<IUiSecurity, BindingList<UiOffer>, BindingList<UiOffer>> _bidsOrAsksUpdated;

        public event Deleg<IUiSecurity> OpeningPxQtyImbalanceyUpdated
        {
            add { _openingPxOrQtyUpdated += value; }
            remove { _openingPxOrQtyUpdated -= value; }
        }
        protected event Deleg<IUiSecurity> _openingPxOrQtyUpdated;

        public event Deleg<IUiSecurity, double> SessionHighPxUpdated;
        public event Deleg<IUiSecurity, double> SessionLowPxUpdated;

        // ===============================================================

        #endregion Updates

        // ===============================================================
        #region IUiSecurity

        public int Id
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// A formula has no separate description, so its formula text is used wherever a short
        /// description is shown.
        /// </summary>
        public string ShortDesc => Formula;
        public int? RoundLot => null;
        public virtual ISecurity Security => null;
        /// <summary>
        /// The setter discards what is assigned, so SecurityGroup always reads null.
        /// </summary>
        public UiSecurityGroup SecurityGroup { get => null; set { } }
        public string SecurityID => null;
        public string SecurityIDSource => null;
        public string SecurityIDSourceFixCode => null;
        public string ISIN => null;
        public string MarketSegmentString => null;
        public string SignalSource => null;
        public double? ContractMultiplier => null;
        public DateTime? MaturityDate => null;
        public string UnderlyingSymbol => null;
        public string UnderlyingSymbolBMF => null;
        public string UnderlyingSymbols => null;
        public string UnderlyingIndex => null;
        public string ForcedUnderlyings => null;
        public double? StrikePrice => null;
        public double? MinPriceIncrement => null;
        public Exchange Exchange => Exchange.Unknown;
        public string ExchangeString => null;
        public string CommodityString => null;


        IUiSecurityStatus _status;
        public IUiSecurityStatus Status
        {
            get => _status;
            set => _status = value;
        }

        /// <summary>
        /// An empty status message is reported as null, so callers only need one check for "no
        /// status".
        /// </summary>
        public virtual string StatusString
        {
            get
            {
                return !string.IsNullOrEmpty(_statusMessage)
                    ? _statusMessage
                    : null;
            }
        }
        string _statusMessage;
        public string StatusMessage
        {
            get => _statusMessage;
            set => _statusMessage = value;
        }

        public bool IsOfficial
        {
            get => _isOfficial;
            set => _isOfficial = value;
        }
        bool _isOfficial;

        public virtual double? LastPrice => null;
        public virtual double? LastPriceOnly => null;
        public double? LastPriceOrOpeningPx => null;
        public virtual double? BidPrice => null;
        public virtual double? AskPrice => null;
        public double? BidFirstQty => null;
        public double? AskFirstQty => null;
        public double? BidFirstPxQty => null;
        public double? AskFirstPxQty => null;
        public int? DecimalDigits => null;
        public UiTrade LastTrade => null;
        public DateTime? LastTradeDateTime => null;
        public double? YesterdayClosePrice => null;
        public double? Variation => null;
        public UiSecurity.Directions Direction => UiSecurity.Directions.Unknown;

        /// <summary>
        /// These opening and session values read as double.MinValue, and the quantity and imbalance
        /// values read as NaN. All of their setters discard input.
        /// </summary>
        public double OpeningPx { get => double.MinValue; set { } }
        public double OpeningQty { get => double.MinValue; set {} }
        /// <summary>
        /// Imbalance is always NaN here, so HasImbalance is always false for this class.
        /// </summary>
        public bool HasImbalance => !((double.IsNaN(Imbalance) == true));
        public double Imbalance { get => double.NaN; set {} }
        public double TradedQty { get => double.NaN; set {} }
        public double SessionHighPx => double.MinValue;
        public double SessionLowPx => double.MinValue;
        public double AuctionBandLow => double.MinValue;
        public double AuctionBandHigh => double.MinValue;

        public DateTime? OpeningTime => null;
        public DateTime? UpdateDateTime => null;

        public bool IsPut => false;
        public bool IsFractional => false;
        public bool AllowNegativePx => true;

        public BindingList<UiOffer> BuyOffers => null;
        public BindingList<UiOffer> SellOffers => null;

        public double PricePercentLimit => double.MinValue;
        public string StringRepresentation => null;

        public long Position => long.MinValue;

        public HistoryBook HistoryBook { get => null; set { } }

        public double? SettlementD0 => null;
        public double? SettlementDMinus1 => null;
        public double? UpdatedSettlementD0 => null;
        public double? UpdatedSettlementDMinus1 => null;


        public void Clear(MDEntryType entryType) { }
        public void AddTrade(UiTrade trade) { }
        public virtual bool CanBuildTriggerStatement => false;

        public virtual IStatement BuildTriggerStatement()
        {
            return null;
        }

        // ===============================================================
        #region IComparable<IUiSecurity>

        public int CompareTo(IUiSecurity other)
        {
            // Orders formulas by Symbol, ignoring case. other must not be null, because
            // other.Symbol is read directly.
            return string.Compare(this.Symbol, other.Symbol, true);
        }

        public int CompareTo(UiSecurity other)
        {
            // Delegates to the IUiSecurity comparison through an as-conversion.
            return CompareTo(other as IUiSecurity);
        }
        public int CompareTo(Object other)
        {
            // The explicit cast throws InvalidCastException when other is not an IUiSecurity; a
            // null passes the cast and then fails on other.Symbol.
            return CompareTo((IUiSecurity)other);
        }

        #endregion IComparable<IUiSecurity>
        // ===============================================================


        public virtual ISubscription Subscribe(SubscriptionSource source, params MDEntryType[] types)
        {
            ICollection<IUiSecurity> coll = Securities;
            // With no component collection there is nothing to subscribe, and null is returned
            // instead of an empty composite.
            if (coll == null)
            {
                return null;
            }
            List<ISubscription> subs = new List<ISubscription>(coll.Count);
            foreach (IUiSecurity uiSec in coll)
            {
                // The nested-formula test comes first. A null entry fails the `is` pattern and
                // falls through to the null check below.
                if (uiSec is IFormulaUiSecurity formula)
                {
                    // A nested formula subscribes its own components recursively, always using
                    // SubscriptionSource.Formula. A null result from it is skipped.
                    ISubscription sub = formula.Subscribe(SubscriptionSource.Formula, types);
                    if (sub != null)
                        subs.Add(sub);
                    continue;
                }
                if (uiSec == null)
                {
                    Log.Error("Null security on Formula.");
                    continue;
                }
                // Components that are neither formulas nor backed by a Security are logged and
                // skipped, so the result may cover fewer components than Securities holds.
                if (uiSec.Security == null)
                {
                    Log.Error("Can't subscribe '{0}', no Security assigned and not a Formula.", uiSec.ShortDesc);
                    continue;
                }
                // Plain components subscribe through the shared SubscriptionManager under the
                // fixed name "Formula Sec". The returned subscription is added without a null
                // check.
                ISubscription set = FeedDataMngr.SubscriptionManager.Subscribe(uiSec.Security, "Formula Sec", SubscriptionSource.Formula, types);
                subs.Add(set);
            }
            // A single subscription is returned as is, without wrapping. Any other count,
            // including zero, becomes a CompSubscription. For example, two plain components give a
            // CompSubscription holding two entries.
            if (subs.Count == 1)
                return subs[0];
            return new CompSubscription(subs);
        }
        public int SecurityCount => Securities.Count;

        /// <summary>
        /// Logs an error and returns double.MinValue; qty is left unchanged.
        /// </summary>
        public double GetTakePrice(Side side, ref double qty)
        {
            Log.Error("FormulaUiSecurity.GetTakePrice() is not implemented.");
            return double.MinValue;
        }

        public string GetConsolidatedOffersString(Side side, int maxNumPrices)
        {
            return null;
        }

        ////Get Bid/Ask time
        public DateTime LastBidAskUpdateDateTime => DateTime.MinValue;

        public void ResetOnConnect()
        {
            return;
        }

        // ===============================================================

        #endregion IUiSecurity
        // ===============================================================

        #region Fire events

        protected void OnSecurityTrade(IUiSecurity sec, UiTrade trade)
        {
            // Trade and yesterday-close events are raised with this formula security as the
            // sender. The bids and asks helpers below pass on the component security that changed.
            _trade?.Invoke(this, trade);
        }

        protected void OnYesterdayClosePriceUpdated(IUiSecurity sec, double? px)
        {
            _yesterdayClosePriceUpdated?.Invoke(this, px);
        }

        protected void OnSecurityBidsUpdated(IUiSecurity sec, BindingList<UiOffer> bids)
        {
            _bidsUpdated?.Invoke(sec, bids);
        }

        protected void OnSecurityAsksUpdated(IUiSecurity sec, BindingList<UiOffer> asks)
        {
            _asksUpdated?.Invoke(sec, asks);
        }

        protected void OnBidOrAsksUpdated(IUiSecurity sec, BindingList<UiOffer> bids, BindingList<UiOffer> offers)
        {
            _bidsOrAsksUpdated?.Invoke(sec, bids, offers);
        }

        #endregion //Fire Events

        // ===============================================================

        #region Utils


        protected MDEntryType[] Intersect(MDEntryType[] a, params MDEntryType[] b)
		{
            // The shorter array (or b when lengths are equal) is always the one sorted and
            // searched, and the other is scanned element by element. Both arrays may be changed in
            // place: one is sorted and the other compacted.
            if (b.Length < a.Length)
                return IntersectSortB(a, b);
            return IntersectSortB(b, a);
        }

        /// <summary>
        /// Keeps the elements of a that also occur in b, in a's order; duplicates in a are all
        /// kept. Example: a = [Bid, Ask, Trade] and b = [Trade, Bid]. Ask is not found, so nulls
        /// becomes 1, Trade moves from index 2 to index 1, and the result is [Bid, Trade].
        /// </summary>
        private MDEntryType[] IntersectSortB(MDEntryType[] a, params MDEntryType[] b)
        {
            // Binary search needs b in sorted order; this reorders the caller's array.
            Array.Sort(b);
            int len = a.Length;
            int nulls = 0;
            for (int i = 0; i < len; i++)
            {
                MDEntryType ai = a[i];
                // Looks each entry up by its byte value; an index of -1 means it is absent from b.
                int ind = BinarySearch.FindFirstEqual(b, (byte)ai, x => (byte)x);
                if (ind == -1)
                {
                    nulls++;
                    continue;
                }
                // Shifts each kept element left by the number dropped so far, closing the gaps
                // while keeping the order.
                if (nulls != 0)
                    a[i - nulls] = a[i];
            }
            // When nothing was dropped, the same array instance is returned rather than a copy.
            if (nulls == 0)
                return a;
            // Only the first len slots hold kept elements after compaction; the tail is left over
            // from before and is not copied.
            len -= nulls;
            MDEntryType[] result = new MDEntryType[len];
            Array.Copy(a, result, len);
            return result;
        }

        #endregion Utils
    }
}
