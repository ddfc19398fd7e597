/*
 * Stands in for a security that may not be resolved yet. Until RefSecurity is assigned, it keeps
 * only its own symbol and id. Its data properties then return fixed defaults such as null, false,
 * 0, double.MinValue or NaN. Once RefSecurity is set, reads and most methods forward to the linked
 * IUiSecurity. The linked security's trade, close-price and book events are re-raised with this
 * object as sender. Subscribe calls made before the link are queued under a lock as
 * RefSecuritySubscription placeholders and replayed against the linked security when RefSecurity
 * is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LorraLin.Common;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding.Condition;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Ordering is by Symbol, ignoring case. Before linking it sorts by the locally set symbol, and
    /// afterwards by the linked security's symbol.
    /// </summary>
    internal class UiRefSecurity : IUiSecurity, IComparable<IUiSecurity>
    {
	#region Constructors

	    public UiRefSecurity()
    	{
        }

        #endregion

        #region IComparable<UiSecurity> Members

        /// <summary>
        /// For example, "abc" and "ABC" compare as 0. A null other throws when other.Symbol is
        /// read.
        /// </summary>
        public int CompareTo(IUiSecurity other)
        {
            return string.Compare(Symbol, other.Symbol, true);
        }

        /// <summary>
        /// This overload and the object overload both cast to IUiSecurity and reuse the symbol
        /// comparison. An object that does not implement IUiSecurity makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public int CompareTo(UiSecurity other)
        {
            return CompareTo((IUiSecurity)other);
        }

        public int CompareTo(object other)
        {
            return CompareTo((IUiSecurity)other);
        }


        #endregion

        #region IUiSecurity Members

        #region Events

        /// <summary>
        /// These four events start with no handlers, so every place that raises them checks for
        /// null first.
        /// </summary>
        public event Common.Utils.Deleg<IUiSecurity, UiTrade> Trade;
        public event Action<IUiSecurity, double?> YesterdayClosePriceUpdated;
	    public event Action<IUiSecurity, double?> TradeOrYesterdayClosePriceUpdated;
	    public event Common.Utils.Deleg<UiRefSecurity, IUiSecurity, IUiSecurity> RefSecurityChanged;

        /// <summary>
        /// These book events start with an empty delegate, so the forwarding handlers below can
        /// invoke them without a null check.
        /// </summary>
        public event Common.Utils.Deleg<IUiSecurity, BindingList<UiOffer>> BidsUpdated = delegate { }; 
    	public event Common.Utils.Deleg<IUiSecurity, BindingList<UiOffer>> AsksUpdated = delegate { }; 
    	public event Common.Utils.Deleg<IUiSecurity, BindingList<UiOffer>, BindingList<UiOffer>> BidsOrAsksUpdated = delegate { };
    	public event Common.Utils.Deleg<IUiSecurity> OpeningPxQtyImbalanceyUpdated = delegate { };

    	/// <summary>
    	/// Adding a handler only writes an error to the log and does not store the handler, and
    	/// removing does nothing. SessionLowPxUpdated below behaves the same way.
    	/// </summary>
    	public event Common.Utils.Deleg<IUiSecurity, double> SessionHighPxUpdated
    	{
    		add 
			{
				Log.Error("UiRefSecurity.SessionHighPxUpdated.add is not implemented");
			}
    		remove
    		{
    		}
    	}
    	public event Common.Utils.Deleg<IUiSecurity, double> SessionLowPxUpdated
    	{
    		add
    		{
    			Log.Error("UiRefSecurity.SessionLowPxUpdated.add is not implemented");
    		}
    		remove
    		{
    		}
    	}
    	
    	#endregion

		#region Basic properties

		/// <summary>
		/// Most properties from here on follow one pattern: with no linked security they return a
		/// fixed default, otherwise the linked security's value.
		/// </summary>
		public ISecurity Security
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.Security;
			}
		}

		/// <summary>
		/// Setting this links or relinks the proxy. The previous security's five handlers are
		/// detached first, so its events stop reaching this object. Then the new security's
		/// handlers are attached, queued subscriptions are replayed, and RefSecurityChanged reports
		/// the old and new values. Assigning null only detaches.
		/// </summary>
		internal IUiSecurity RefSecurity
		{
			get { return _refSecurity; }
			set
			{
				var oldRef = _refSecurity;
				if (oldRef != null)
				{
					oldRef.Trade -= OnTrade;
					oldRef.YesterdayClosePriceUpdated -= OnYesterdayClosePriceUpdated;
					oldRef.BidsUpdated -= OnBidsUpdated;
					oldRef.AsksUpdated -= OnAsksUpdated;
					oldRef.BidsOrAsksUpdated -= OnBidsOrAsksUpdated;
				}
				_refSecurity = value;
				if (value != null)
				{
					value.Trade += OnTrade;
					value.YesterdayClosePriceUpdated += OnYesterdayClosePriceUpdated;
					value.BidsUpdated += OnBidsUpdated;
					value.AsksUpdated += OnAsksUpdated;
					value.BidsOrAsksUpdated += OnBidsOrAsksUpdated;
					// Each queued placeholder gets a real subscription from the new security,
					// using its stored source and entry types, and then the queue is emptied.
					// _refSecurity is assigned before this lock, and Subscribe checks it inside
					// the same lock. So a concurrent Subscribe is either queued and replayed here
					// or goes straight to the new security.
					lock (_subscriptions)
					{
						foreach (var subscription in _subscriptions)
							subscription.RefSubscription = value.Subscribe(subscription.Source, subscription.EntryTypes);
						_subscriptions.Clear();
					}
				}
				// Raised on every assignment, including null and re-assigning the same security;
				// the latter also detaches and reattaches the same handlers.
				if (RefSecurityChanged != null)
					RefSecurityChanged(this, oldRef, value);
			}
		}

		/// <summary>
		/// The group comes only from the linked security, and assigning it throws whether or not a
		/// security is linked.
		/// </summary>
		public UiSecurityGroup SecurityGroup
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.SecurityGroup;
				return null;
			}
            set
            {
                throw new InvalidOperationException("Cannot set UiRefSecurity.SecurityGroup on an UiRefSecurity ");
            }
		}

		/// <summary>
		/// All three sync roots are this instance, so locking any of them excludes the other two
		/// and any lock taken on the object itself.
		/// </summary>
		public object TradeSyncRoot { get { return this; } }
		public object BidsSyncRoot { get { return this; } }
		public object AsksSyncRoot { get { return this; } }

		/// <summary>
		/// Before linking, the local symbol is read and written. After linking, reads come from the
		/// linked security and writes throw.
		/// </summary>
		public string Symbol 
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.Symbol;
				return _symbol;
			}
			set
			{
				if (_refSecurity == null)
					_symbol = value;
                else throw new InvalidOperationException("Cannot set UiRefSecurity.Symbol on an UiRefSecurity ");
			}
		}

		/// <summary>
		/// When linked, this returns the linked security's Symbol; otherwise it returns the local
		/// _shortDesc.
		/// </summary>
		public string ShortDesc
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.Symbol;
				return _shortDesc;
			}
		}

		public string SecurityID
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.SecurityID;
			}
		}

        public string SecurityIDSource
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.SecurityIDSource;
			}
		}

        public string SecurityIDSourceFixCode
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.SecurityIDSourceFixCode;
			}
		}

        public string ISIN
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.ISIN;
			}
		}

        public string SignalSource
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.SignalSource;
			}
		}

        /// <summary>
        /// Int32.MinValue in _id marks "not assigned", so reading with neither a link nor an
        /// assigned id throws. Assigning int.MinValue therefore also reads back as unassigned.
        /// Setting the id after linking throws.
        /// </summary>
        public int Id
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.Id;
				if (_id != Int32.MinValue)
					return _id;
				throw new InvalidOperationException("Cannot get UiRefSecurity.Id. No value is assigned and no _refSecurity is set.");
			}
		    set
		    {
		        if (_refSecurity != null)
		            throw new InvalidOperationException("Cannot set UiRefSecurity.Id when a _refSecurity is set.");
		        _id = value;
			}
		}

		public string MarketSegmentString
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.MarketSegmentString;
			}
		}

		/// <summary>
		/// Unlike the other nullable properties here, the unlinked default is 0, not null.
		/// </summary>
		public double? ContractMultiplier
		{
			get
			{
				if (_refSecurity == null)
					return 0;
				return _refSecurity.ContractMultiplier;
			}
		}
		
		public DateTime? MaturityDate
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.MaturityDate;
				return null;
			}
		}

		public string UnderlyingSymbol
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.UnderlyingSymbol;
			}
		}

		public string UnderlyingSymbolBMF
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.UnderlyingSymbolBMF;
			}
		}

		public string UnderlyingSymbols
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.UnderlyingSymbols;
			}
		}

		public string UnderlyingIndex
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.UnderlyingIndex;
			}
		}

		public string ForcedUnderlyings
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.ForcedUnderlyings;
			}
		}

		public double? StrikePrice
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.StrikePrice;
			}
		}

		public double? MinPriceIncrement
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.MinPriceIncrement;
			}
		}

		public int? DecimalDigits
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.DecimalDigits;
			}
		}

        public int? RoundLot
        {
            get
            {
                if (_refSecurity == null)
                    return null;
                return _refSecurity.RoundLot;
            }
        }

        /// <summary>
        /// The unlinked default is the enum value 0.
        /// </summary>
        public Exchange Exchange
		{
			get
			{
				if (_refSecurity == null)
					return 0;
				return _refSecurity.Exchange;
			}
		}

		/// <summary>
		/// This reads through the linked security's Security object, so a linked security whose
		/// Security is null makes this throw NullReferenceException.
		/// </summary>
		public string ExchangeString
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.Security.ExchangeString;
			}
		}

		public string CommodityString
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.CommodityString;
			}
		}

        /// <summary>
        /// Assigning a status only logs an error and keeps nothing. The setters of IsOfficial,
        /// HistoryBook and SecurityGroup throw instead.
        /// </summary>
        public IUiSecurityStatus Status
        {
            get
            {
                if (_refSecurity == null)
                    return null;
                return _refSecurity.Status;
            }
            set
            {
                Log.Error("Can't set UiRefSecurity.Status");
            }
        }

        public string StatusString
        {
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.StatusString;
			}
		}
		
        public bool IsOfficial
        {
			get
			{
				if (_refSecurity == null)
					return false;
				return _refSecurity.IsOfficial;
			}
            set
            {
                throw new InvalidOperationException("Cannot set UiRefSecurity.IsOfficial");
            }
        }

        public bool AllowNegativePx
		{
			get
			{
				if (_refSecurity == null)
					return false;
				return _refSecurity.AllowNegativePx;
			}
		}

        public double? LastPrice
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.LastPrice;
			}
		}

        public double? LastPriceOnly
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.LastPriceOnly;
			}
		}

        public double? LastPriceOrOpeningPx
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.LastPriceOrOpeningPx;
			}
		}

		public double? BidPrice
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.BidPrice;
			}
		}

		public double? AskPrice
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.AskPrice;
			}
		}

		public double? BidFirstQty
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.BidFirstQty;
			}
		}

		public double? AskFirstQty
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.AskFirstQty;
			}
		}

        public double? BidFirstPxQty
        {
            get
            {
                if (_refSecurity == null)
                    return null;
                return _refSecurity.BidFirstPxQty;
            }
        }

        public double? AskFirstPxQty
        {
            get
            {
                if (_refSecurity == null)
                    return null;
                return _refSecurity.AskFirstPxQty;
            }
        }

        public UiTrade LastTrade
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.LastTrade;
			}
		}

		public DateTime? LastTradeDateTime
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.LastTradeDateTime;
			}
		}

        /// <summary>
        /// If bid/ask update datetime is not set, returns DateTime.Min 
        /// </summary>
        public DateTime LastBidAskUpdateDateTime
        {
            get
            {
                return DateTime.MinValue;
            }
        }

        public double? YesterdayClosePrice
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.YesterdayClosePrice;
			}
		}
		
		public double? Variation
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.Variation;
			}
		}

		public UiSecurity.Directions Direction
		{
			get
			{
				if (_refSecurity == null)
					return UiSecurity.Directions.Unknown;
				return _refSecurity.Direction;
			}
		}

		/// <summary>
		/// double.MinValue is the unlinked default. The setters here and on OpeningQty, Imbalance
		/// and TradedQty discard the value.
		/// </summary>
		public double OpeningPx
		{
			get
			{
				if (_refSecurity == null)
					return double.MinValue;
				return _refSecurity.OpeningPx;
			}
			set { }
		}

		public double OpeningQty
		{
			get
			{
				if (_refSecurity == null)
					return double.MinValue;
				return _refSecurity.OpeningQty;
			}
			set { }
		}

		/// <summary>
		/// Derived from Imbalance, where NaN means no imbalance. For example, an unlinked proxy
		/// gives false, and a linked one reporting 1500 gives true.
		/// </summary>
		public bool HasImbalance
		{
			get { return !Double.IsNaN(Imbalance); }
		}

		public double Imbalance
		{
			get
			{
				if (_refSecurity == null)
					return Double.NaN;
				return _refSecurity.Imbalance;
			}
			set { }
		}

		/// <summary>
		/// The unlinked default here is NaN, not the double.MinValue used by OpeningPx and
		/// OpeningQty.
		/// </summary>
		public double TradedQty
		{
			get
			{
				if (_refSecurity == null)
					return Double.NaN;
				return _refSecurity.TradedQty;
			}
			set { }
		}

		public double SessionHighPx
		{
			get
			{
				if (_refSecurity == null)
					return double.MinValue;
				return _refSecurity.SessionHighPx;
			}
		}

		public double SessionLowPx
		{
			get
			{
				if (_refSecurity == null)
					return double.MinValue;
				return _refSecurity.SessionLowPx;
			}
		}

		public double AuctionBandHigh
		{
			get
			{
				if (_refSecurity == null)
					return double.MinValue;
				return _refSecurity.AuctionBandHigh;
			}
		}

		public double AuctionBandLow
		{
			get
			{
				if (_refSecurity == null)
					return double.MinValue;
				return _refSecurity.AuctionBandLow;
			}
		}

		public DateTime? OpeningTime
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.OpeningTime;
			}
		}

		public DateTime? UpdateDateTime
		{
			get
			{
				if (_refSecurity == null)
					return null;
				return _refSecurity.UpdateDateTime;
			}
		}

		public bool IsFractional
		{
			get
			{
				if (_refSecurity == null)
					return false;
				return _refSecurity.IsFractional;
			}
		}

		public BindingList<UiOffer> BuyOffers
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.BuyOffers;
				return null;
			}
		}

		public BindingList<UiOffer> SellOffers
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.SellOffers;
				return null;
			}
		}

		public bool IsPut
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.IsPut;
				return false;
			}
		}

        /// <summary>
        /// The unlinked default is double.MinValue, not 0.
        /// </summary>
        public double PricePercentLimit
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.PricePercentLimit;
				return double.MinValue;
			}
		}

        public string StringRepresentation
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.StringRepresentation;
				return null;
			}
		}

		public long Position
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.Position;
				return 0L;
			}
		}

		public HistoryBook HistoryBook
		{
			get
			{
				if (_refSecurity != null)
					return _refSecurity.HistoryBook;
				return null;
			}
            set
            {
                throw new InvalidOperationException("Cannot set UiRefSecurity.HistoryBook on an UiRefSecurity ");
            }
        }

        public double? SettlementD0
        {
            get
            {
                if (_refSecurity != null)
                    return _refSecurity.SettlementD0;
                return null;
            }
        }

        public double? SettlementDMinus1
        {
            get
            {
                if (_refSecurity != null)
                    return _refSecurity.SettlementDMinus1;
                return null;
            }
        }

        public double? UpdatedSettlementD0
        {
            get
            {
                if (_refSecurity != null)
                    return _refSecurity.UpdatedSettlementD0;
                return null;
            }
        }

        public double? UpdatedSettlementDMinus1
        {
            get
            {
                if (_refSecurity != null)
                    return _refSecurity.UpdatedSettlementDMinus1;
                return null;
            }
        }

        /// <summary>
        /// Virtual, as is BuildTriggerStatement. Here it reports false and the builder returns
        /// null, without consulting the linked security.
        /// </summary>
        public virtual bool CanBuildTriggerStatement
        {
            get
            {
                return false;
            }
        }

        #endregion


        /// <summary>
        /// When linked, this delegates straight to the linked security and returns its
        /// subscription. When unlinked, it returns a placeholder that records the source and entry
        /// types and waits in _subscriptions until RefSecurity is set. The check and the enqueue
        /// share the lock used by the replay in the RefSecurity setter.
        /// </summary>
        public ISubscription Subscribe(SubscriptionSource source, params MDEntryType[] mdEntryTypes)
		{
			ISubscription res;
            lock (_subscriptions)
            {
                if (_refSecurity != null)
                    return _refSecurity.Subscribe(source, mdEntryTypes);

                var refSub = new RefSecuritySubscription(this) { Source = source, EntryTypes = mdEntryTypes };
                _subscriptions.Add(refSub);
                res = refSub;
            }
            return res;
		}

		/// <summary>
		/// Removes a placeholder from the queue. It returns false if the placeholder is not there,
		/// for example once the queue has been replayed and cleared.
		/// </summary>
		protected bool Unsubscribe(RefSecuritySubscription sub)
		{
		    lock (_subscriptions)
		    {
			    return _subscriptions.Remove(sub);
            }
		}

        /// <summary>
        /// Without a link, this and AddTrade and ResetOnConnect do nothing.
        /// </summary>
        public void Clear(MDEntryType entryType)
        {
            if (_refSecurity != null)
                _refSecurity.Clear(entryType);
        }

        public void AddTrade(UiTrade trade)
        {
            if (_refSecurity != null)
                _refSecurity.AddTrade(trade);
        }

        /// <summary>
        /// Unlinked, this returns double.MinValue and leaves qty unchanged.
        /// </summary>
        public double GetTakePrice(Side side, ref double qty)
		{
			if (_refSecurity != null)
				return _refSecurity.GetTakePrice(side, ref qty);
			return Double.MinValue;
		}

        public virtual IStatement BuildTriggerStatement()
        {
            return null;
        }

        /// <summary>
        /// Returns null whether or not a security is linked.
        /// </summary>
        public string GetConsolidatedOffersString(Side side, int maxNumPrices)
        {
            return null;
        }

        public void ResetOnConnect()
        {
            if (_refSecurity != null)
                _refSecurity.ResetOnConnect();
        }

		#endregion

        #region RefSecuritySubscription

        /// <summary>
        /// Placeholder returned by Subscribe before linking. Once the owner's RefSecurity setter
        /// assigns RefSubscription, its status members forward to that real subscription. Before
        /// that, the status getters throw InvalidOperationException, and Target reads the field
        /// without a check.
        /// </summary>
        protected class RefSecuritySubscription : ISubscription
        {
            internal RefSecuritySubscription(UiRefSecurity sec)
            {
                _refSecurity = sec;
            }

			#region ISubscription Members

			public event Action<ISubscription> StatusUpdated;

			public ISecurity Security
			{
				get
				{
					if (_refSecurity != null)
						return _refSecurity.Security;
					return null;
				}
			}

			public ISubscriptionTarget Target
			{
				get { return _refSubscription.Target; }
			}

            /// <summary>
            /// Assigned by the owning UiRefSecurity when it replays its queue on linking.
            /// </summary>
            public ISubscription RefSubscription
            {
                get { return _refSubscription; }
                set
                {
					_refSubscription = value;
                }
            }

			public string ShortDescription
			{
				get 
				{ 
					if (_refSubscription != null)
						return _refSubscription.ShortDescription;
					throw new InvalidOperationException("Can't call RefSecuritySubscription.ObjectDescription.get when no _refSubscription is assigned.");
				}
			}

			public SubscriptionStatus Status
			{
				get
				{
					if (_refSubscription != null)
						return _refSubscription.Status;
					throw new InvalidOperationException("Can't call RefSecuritySubscription.Status.get when no _refSubscription is assigned.");
				}
			}

			public bool IsAccepted
			{
				// Goes through Status, so it throws while no real subscription is assigned.
				get { return Status == SubscriptionStatus.Accepted; }
			}

			public bool IsAcceptedOrRequested
			{
				get
				{
					if (_refSubscription != null)
						return _refSubscription.IsAcceptedOrRequested;
					throw new InvalidOperationException("Can't call RefSecuritySubscription.IsAcceptedOrRequested.get when no _refSubscription is assigned.");
				}
			}

			public System.Threading.WaitHandle SubscriptionWaitHandle
			{
				get
				{
					if (_refSubscription != null)
						return _refSubscription.SubscriptionWaitHandle;
					throw new InvalidOperationException("Can't call RefSecuritySubscription.SubscriptionWaitHandle.get when no _refSubscription is assigned.");
				}
			}

			/// <summary>
			/// Cancels the real subscription if one was assigned, then removes this placeholder
			/// from the owner's queue so a later link does not replay it.
			/// </summary>
			public void Unsubscribe()
			{
				if (_refSubscription != null)
					_refSubscription.Unsubscribe();
				_refSecurity.Unsubscribe(this);
			}

			/// <summary>
			/// Re-raises StatusUpdated with this placeholder as sender; the child subscription
			/// argument is not passed on.
			/// </summary>
			public void NotifyStatusUpdated(ISubscription childSubscription)
			{
				if (StatusUpdated != null)
					StatusUpdated(this);
			}

			#endregion

			#region ICloneable Members

			/// <summary>
			/// The copy points to the same owning UiRefSecurity and holds a clone of the current
			/// real subscription. It is not added to the owner's queue.
			/// </summary>
			public object Clone()
			{
				var n = new RefSecuritySubscription(_refSecurity);
				n.RefSubscription = (ISubscription)RefSubscription.Clone();
				return n;
			}

			#endregion

			#region Var

			private ISubscription _refSubscription;
			private readonly UiRefSecurity _refSecurity;
			// What Subscribe was given, replayed when the security is linked.
			internal SubscriptionSource Source;
			internal MDEntryType[] EntryTypes;

			#endregion
		}

		#endregion

        #region Protected/Private Methods

		/// <summary>
		/// Re-raises with this proxy as sender, so listeners see the UiRefSecurity rather than the
		/// linked security. The combined event receives the trade's price.
		/// </summary>
		private void OnTrade(IUiSecurity sender, UiTrade trade)
	    {
	        Trade?.Invoke(this, trade);
	        TradeOrYesterdayClosePriceUpdated?.Invoke(this, trade.Price);
	    }

        /// <summary>
        /// Raises both the specific and the combined event with the same price, which may be null.
        /// </summary>
        private void OnYesterdayClosePriceUpdated(IUiSecurity sender, double? px)
        {
            YesterdayClosePriceUpdated?.Invoke(this, px);
	        TradeOrYesterdayClosePriceUpdated?.Invoke(this, px);
        }

        /// <summary>
        /// This and the next two handlers pass on the linked security's own book lists as received,
        /// with this proxy as sender.
        /// </summary>
        private void OnBidsUpdated(IUiSecurity sender, BindingList<UiOffer> offer)
        {
            BidsUpdated(this, offer);
        }

        private void OnAsksUpdated(IUiSecurity sender, BindingList<UiOffer> offer)
        {
            AsksUpdated(this, offer);
        }

    	private void OnBidsOrAsksUpdated(IUiSecurity sender, BindingList<UiOffer> bids, BindingList<UiOffer> offer)
    	{
			BidsOrAsksUpdated(this, bids, offer);
		}

		#endregion

		#region Var

        /// <summary>
        /// Used only while no security is linked; afterwards Symbol reads from the link.
        /// </summary>
        private string _symbol;
        private string _shortDesc;

        private IUiSecurity _refSecurity;
        private int _id = int.MinValue;

        /// <summary>
        /// Placeholders created while unlinked, guarded by locking the list itself. The list is
        /// emptied when a non-null security is linked.
        /// </summary>
        private readonly List<RefSecuritySubscription> _subscriptions = new List<RefSecuritySubscription>();

		#endregion
	}
}
