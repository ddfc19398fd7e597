/*
 * Two order-row types are defined here. TotalVirtualOrderItem is an IVirtualOrderItem built by
 * Create from a VirtualOrderItem. It keeps a few copied fields: ids, symbol, side, date, strategy,
 * quantities and net results. Nearly every other member returns a fixed null, empty, zero or
 * min/max value, and its matching predicates accept anything. CompositeVirtualOrderItemBase groups
 * child items in _orders and keeps a flattened list of VirtualOrderItem leaves in _baseVoItems.
 * Add and Remove keep the two lists in step and then call the overridable ResetRoCalculations
 * hook. Reads go through StaticList, and protected helpers take a value from the first child or
 * sum values over the children or the leaves.
 */
using System.Collections.Generic;
using System.Collections;
using IxnoZa.Structures;
using System;
using LorraLin.Interface.Core.Robot.Orders;



namespace LorraLin.Interface.Core
{

    /// <summary>
    /// Holds only the values that Create copies (plus Exchange, ClientAccount and AccValue, which
    /// only their setters fill). Members without a backing field return constants, so setting them
    /// has no effect and reading them never reflects the source item.
    /// </summary>
    class TotalVirtualOrderItem : IVirtualOrderItem
    {
        private long? _virtualOrderId;
        /// <summary>
        /// Backs OrigVirtualOrderIdValue and is exposed under that name, not under any "remapped"
        /// property.
        /// </summary>
        private long? _remappedVirtualOrderIdValue;
        private string _symbol;
        private DateTime _date;
        private UiStrategy _strategy;
        private string _netResultLastMarket;
        private string _netResultPeriod;
        private string _netResultDay;
        private string _accValue;
        private string _account;
        private OrderSide _orderSide;
        /// <summary>
        /// Raw quantity; OrderQty formats it for display and OrderQtyValue exposes it unformatted.
        /// </summary>
        private long _orderQty;
        /// <summary>
        /// Stored and exposed only through ConfAccumQtyValue; the string ConfAccumQty ignores it
        /// and returns null.
        /// </summary>
        private int? _confAccumQtyValue;
        /// <summary>
        /// Feeds both ConfAveragePriceValue and the ConfAveragePrice string.
        /// </summary>
        private double? _confAveragePrice;
        /// <summary>
        /// Create never sets this, so it stays null unless Exchange is assigned afterwards.
        /// </summary>
        private string _exchange;


        public IxnoZa.Structures.VirtualOrder VirtualOrder
        {
            get { return null; }
        }

        public IxnoZa.Structures.VirtualExecReport VirtualExecReport
        {
            get { return null; }
        }

        public long? VirtualOrderIdValue
        {
            get { return _virtualOrderId; }
            set { _virtualOrderId = value; }
        }

        public Common.Utils.tuple<long, int> Key
        {
            // SymbolIndex is always 0, so every instance yields the key (-1, 0).
            get { return new Common.Utils.tuple<long, int>(-1, SymbolIndex); }
        }

        public double PlaceOrderIndex
        {
            // Double.MaxValue compares greater than or equal to every other finite double, so any
            // ordering by this index puts these items last.
            get { return Double.MaxValue; }
        }

        public IRobotOrder RobotOrder
        {
            get { return null; }
        }

        public IList<VirtualOrderItem> BaseVoItems
        {
            // A new empty list is built on each read, so anything added to the returned list is
            // lost on the next access.
            get { return new List<VirtualOrderItem>(); }
        }

        public string RobotId
        {
            get { return null; }
        }

        public string VirtualOrderId
        {
            get { return null; }
        }

        public long? OrigVirtualOrderIdValue
        {
            get { return _remappedVirtualOrderIdValue; }
            set { _remappedVirtualOrderIdValue = value; }
        }

        public string FullVirtualOrderId
        {
            get {return null; }
        }

        public HandlInst HandlInst
        {
            get { return HandlInst.Null; }
        }

        public bool HasSymbol(string symbol)
        {
            // Accepts any symbol, including null, so symbol filters never exclude this item.
            return true;
        }


        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        public string Symbol0
        {
            get { return null; }
            set { }
        }

        public string Symbol1
        {
            get { return null; }
            set { }
        }


        public IEnumerable<string> Symbols
        {
            // The sequence is built from _symbol alone, while SymbolsCount and SymbolIndex are
            // fixed at 0 and do not look at it.
            get { return new Common.Containers.SingleEnumerable<string>(_symbol); }
        }

        public int SymbolsCount
        {
            get { return 0; }
        }

        public int SymbolIndex
        {
            get { return 0; }
        }

        public string OrderID
        {
            get { return null; }
        }

        public string AuthID{get { return null; }}
        public string PushID{get { return null; }}
        public string ClOrdID{get { return null; }}
        public string OrigClOrdID{get { return null; }}

        public string OrderSide
        {
            // Derived from OrderSideValue on each read, so it follows later changes made through
            // the setter.
            get { return Utils.GetSideAbreviation(OrderSideValue); }
        }

        public OrderSide OrderSideValue
        {
            get { return _orderSide; }
            set { _orderSide = value; }
        }

        public OrderSide OrderSide0Value
        {
            // Shares _orderSide with OrderSideValue; no separate first-leg side is kept.
            get { return _orderSide; }
        }

        public string OrderDesc
        {
            get { return null; }
        }
        public int? Speed
        {
            get { return null; }
        }
        public string NrSent
        {
            get { return null; }
        }
        public string NrExecuted
        {
            get { return null; }
        }
        public string NrRejected
        {
            get { return null; }
        }
        public string NrCanceled
        {
            get { return null; }
        }
        public string NrReplaced
        {
            get { return null; }
        }
        public string NrOverrun
        {
            get { return null; }
        }

        public string OrderQty
        {
            // "N0" gives a group-separated integer with no decimals in the current culture, e.g.
            // 1500000 becomes "1,500,000" under en-US.
            get { return _orderQty.ToString("N0"); }
        }

        public string OrderQty0
        {
            // Empty string rather than null; OrderQty1 matches.
            get { return ""; }
        }

        public string OrderQty1
        {
            get { return ""; }
        }


        public long OrderQtyValue
        {
            get { return _orderQty; }
            set { _orderQty = value; }
        }

        public int? ConfAccumQtyValue
        {
            get { return _confAccumQtyValue; }
            set { _confAccumQtyValue = value; }
        }

        public double? ConfAveragePriceValue
        {
            get { return _confAveragePrice; }
            set { _confAveragePrice = value; }
        }

        public string LeavesQty
        {
            get { return null; }
        }
        public string OpenQty
        {
            get { return null; }
        }
        public string BestCounterOffer
        {
            get { return null; }
        }
        public int? ManualOpenQtyValue
        {
            get { return null; }
        }
        public string OpenPrice
        {
            get { return null; }
        }
        public string FinancialLim
        {
            get { return null; }
        }
        public string ConfQtyAndTotalOrderQty
        {
            get { return null; }
        }
        public string MarketAccumQty
        {
            get { return null; }
        }
        public string LMarketAccumQty
        {
            get { return null; }
        }
        public string MarketIgnoredQty
        {
            get { return null; }
        }
        public string MarketParticipation
        {
            get { return null; }
        }
        public float? MarketParticipationValue
        {
            get { return null; }
        }
        public string QtyHistoryTooltip
        {
            get { return ""; }
        }
        public string StrategyName
        {
            get { return null; }
        }
        public string StrategyParams
        {
            get { return null; }
        }
        public string StrategyOnly
        {
            get { return null; }
        }
        public StrategyAlgorithm? StrategyValue
        {
            get { return null; }
        }

        public UiStrategy UiStrategy
        {
            get { return _strategy; }
            set { _strategy = value; }
        }
        public string StrategyParamsTooltip
        {
            get { return null; }
        }
        public string MarketCoef
        {
            get { return null; }
        }
        public string MarketCoefSource
        {
            get { return null; }
        }
        public string ExecCoef
        {
            get { return null; }
        }
        public string ExecCoefSource
        {
            get { return null; }
        }
        public string SelCoef
        {
            get { return null; }
        }
        public string SelCoefSource
        {
            get { return null; }
        }
        public string UsedCoef
        {
            get { return null; }
        }
        public string UsedCoefSource
        {
            get { return null; }
        }
        public string StopSendCoef
        {
            get { return null; }
        }
        public string StopTriggerCoef
        {
            get { return null; }
        }
        public string ClientName
        {
            get { return null; }
        }
        public string ClientAccount
        {
            get { return _account; }
            set { _account = value; }
        }
        public string ClientNameTooltip
        {
            // Returns the four-character text "null", not a null reference.
            get { return "null"; }
        }
        public string ClientAccountTooltip
        {
            // Concatenation turns a null _account into nothing, e.g. "ABC" gives "_account =
            // 'ABC'" and null gives "_account = ''".
            get { return "_account = '" + _account + "'"; }
        }
        public ITradingClient TradingClient
        {
            get { return null; }
        }
        public string TraderId
        {
            get { return null; }
        }
        public string TraderRole
        {
            get { return null; }
        }
        public string AcessorCode
        {
            get { return null; }
        }
        public string Issuer
        {
            get { return null; }
        }
        public ICollection<RealOrderItem> ManualOpenOrders
        {
            // A fresh empty list on every read; the item never reports manual orders.
            get { return new List<RealOrderItem>(); }
        }
        /// <summary>
        /// ClientNames and ClientAccounts are always empty sequences, even when ClientAccount holds
        /// a value.
        /// </summary>
        public IEnumerable<string> ClientNames
        {
            get { return new Common.Containers.EmptyEnumerable<string>(); }
        }
        public IEnumerable<string> ClientAccounts
        {
            get { return new Common.Containers.EmptyEnumerable<string>(); }
        }

        public IEnumerable<string> TraderIds
        {
            get { return new Common.Containers.EmptyEnumerable<string>(); }
        }

        public string OnBehalfOfTraderId
        {
            get { return null; }
        }
        public string OrigTraderId
        {
            get { return null; }
        }
        public string AccValue
        {
            get { return _accValue; }
            set { _accValue = value; }
        }
        public double? AccValueValue
        {
            get { return null; }
        }
        public TimeSpan StartTime
        {
            // TimeSpan.MinValue is the most negative span, not zero; EndTime uses the same value.
            get { return TimeSpan.MinValue; }
        }
        public DateTime StartDate
        {
            get { return DateTime.MinValue; }
        }
        public string SuspendTime
        {
            get { return null;  }
        }
        public TimeSpan EndTime
        {
            get { return TimeSpan.MinValue;  }
        }

        public string Date
        {
            // The formatted date is null, while DateValue keeps the copied DateTime.
            get { return null ; }
        }

        public DateTime DateValue
        {
            get { return _date; }
            set { _date = value; }
        }

        public DateTime EndDayTime
        {
            get { return DateTime.MinValue; }
        }
        public DateTime EndDate
        {
            get { return DateTime.MinValue; }
        }
        public DateTime StartTimeDate
        {
            get { return DateTime.MinValue; }
        }
        public DateTime EndDateTime
        {
            get { return DateTime.MinValue; }
        }
        public DateTime EndTimeValue
        {
            get { return DateTime.MinValue; }
        }
        public string LastRealSendTime
        {
            get { return null; }
        }
        public string LastRealExecTime
        {
            get { return null; }
        }
        public string VwapDay
        {
            get { return null; }
        }
        public string VwapPeriod
        {
            get { return null; }
        }
        public string ConfAveragePrice
        {
            // Nullable ToString gives "" when there is no value, otherwise the double's default
            // culture formatting, e.g. 12.5 becomes "12.5" under en-US.
            get { return _confAveragePrice.ToString(); }
        }

       




        public Common.Utils.tuple<float, float> Progress
        {
            get { return null; }
        }


        public string ConfAccumQty
        {
            get { return null; }
        }
        public string ConfAccumQty0
        {
            get { return null; }
        }
        public string ConfAccumQty1
        {
            get { return null; }
        }
        public string Status
        {
            get { return null; }
        }
        public DateTime StatusTime
        {
            get { return DateTime.MinValue; }
        }
        public bool IsResultLine
        {
            get { return false; }
        }
        public bool HasStatusMessage
        {
            get { return false; }
        }
        public bool HasNonTradingState
        {
            get { return false; }
        }
        


        public IxnoZa.Structures.VirtualOrderStatus StatusValue
        {
            // Always Undefined; the setter discards its value, so HasStatus can only match
            // Undefined.
            get { return IxnoZa.Structures.VirtualOrderStatus.Undefined; }
            set { }
        }
        public IxnoZa.Structures.VirtualOrderStatus Status2Value
        {
            get { return IxnoZa.Structures.VirtualOrderStatus.Undefined; }
        }
        public string NetResultPeriod
        {
            get { return _netResultPeriod; }
            set { _netResultPeriod = value; }
        }
        public string NetResultDay
        {
            get { return _netResultDay; }
            set { _netResultDay = value; }
        }
        public string NetResultLastMarket
        {
            get { return _netResultLastMarket; }
            set { _netResultLastMarket = value; }
        }
        public string DiffPeriod
        {
            get { return null; }
        }
        public string DiffDay
        {
            get { return null; }
        }
        public string ExecDelta
        {
            get { return null; }
        }
        public string MarketDelta
        {
            get { return null; }
        }
        public string ExecVega
        {
            get { return null; }
        }
        public string MarketVega
        {
            get { return null; }
        }
        public string InputPrice
        {
            get { return null; }
        }
        public string MarketDif
        {
            get { return null; }
        }
        public bool Visible
        {
            // Always visible; no filtering state exists here.
            get { return true; }
        }
        public bool ShortLeg
        {
            get { return false; }
        }
        public bool OutofPxLimit
        {
            get { return false; }
        }
        public bool RecentOverrun
        {
            get { return false; }
        }
        public int ShortLegQtyValue
        {
            get { return 0; }
        }
        public double ShortLegLimitPriceValue
        {
            get { return 0; }
        }
        public string Priority
        {
            get { return ""; }
        }

        public string Exchange
        {
            get { return _exchange;  }
            set { _exchange = value;  }
        }
        public string VoPrint
        {
            get { return ""; }
        }
        public string VePrint
        {
            get { return ""; }
        }

        public string Gain
        {
            get { return ""; }
        }
        public string PercGain
        {
            get { return ""; }
        }
        public double? PercGainValue
        {
            get { return null; }
        }
        public string CoefOnMissLegTake
        {
            get { return ""; }
        }
        public string CoefOnMissLegPxInc
        {
            get { return ""; }
        }
        public bool HasOpenManualOrders
        {
            get { return false; }
        }
        public HighlightInfo HighlightInfo
        {
            get { return null; }
        }
        public string SendingTime
        {
            get { return "";  }
        }
        public string LatencyInfo
        {
            get { return ""; }
        }
        public string UserText
        {
            get { return ""; }
        }
        public bool ShowShortLegs
        {
            get { return false; }
        }

        public DateTime CreateTime
        {
            // Always DateTime.MaxValue and the setter is a no-op, so sorting by creation time
            // places this item after any real timestamp.
            get { return DateTime.MaxValue; }
            set { }
        }
            
        public double ShortQty
        {
            // Double.MinValue is the most negative finite double, not zero; ShortPx uses the same
            // value.
            get { return Double.MinValue; }
        }
        public double ShortPx
        {
            get { return Double.MinValue; }
        }
        public int? VwapInterval
        {
            get { return null; }
        }
        public string EnteringFirm
        {
            get { return ""; }
        }
        public string EnteringFirmName
        {
            get { return ""; }
        }
        public string OmsSpan
        {
            get { return ""; }
        }
        public double? OmsSpanUnformatted
        {
            get { return null; }
        }
        public string PriceLimit
        {
            get { return ""; }
        }
        public string StartSniperQty
        {
            get { return ""; }
        }
        public string StartSniperPx
        {
            get { return ""; }
        }
        public int NumEffectiveLegs
        {
            get { return 0; }
        }
        public bool ManuallySorted
        {
            get { return false; }
            set { }
        }
        public HashSet<string> SortedSymbols
        {
            // A new one-element set is built on each read; a null _symbol is stored as a null
            // entry, since HashSet allows one null.
            get
            {
                HashSet<string> sortedSymbols = new HashSet<string>(1);
                sortedSymbols.Add(_symbol);

                return sortedSymbols;
            }
        }

        public IList<OrderSide> SortedSides
        {
            // A new one-element list holding the single stored side is built on each read.
            get
            {
                List<OrderSide> sortedSides = new List<OrderSide>(1);
                sortedSides.Add(_orderSide);

                return sortedSides;
            }
        }

        /// <summary>
        /// Nothing is kept, so there is no past status to compare against later.
        /// </summary>
        public void SavePastStatus()
        {                        
        }

        public bool HasStatus(VirtualOrderStatus status)
        {
            // Both status properties are fixed at Undefined, so this is true only when status is
            // Undefined.
            return StatusValue == status || Status2Value == status;
        }

        public bool HasAccountPart(string account, Exchange exchange)
        {
            // Accepts any account and exchange, so account filters never exclude this item.
            return true;
        }

        public bool HasOrderSides(ICollection<OrderSide> list)
        {
            // Accepts any side list, including an empty one.
            return true;
        }


        /// <summary>
        /// Copies ids, symbol, side, date, strategy, quantities, average price and net results by
        /// reading item's properties, so a null item throws NullReferenceException. Exchange,
        /// ClientAccount and AccValue keep their defaults, and later changes to item are not
        /// reflected.
        /// </summary>
        public static TotalVirtualOrderItem Create(VirtualOrderItem item)
        {
            TotalVirtualOrderItem  totalItem = new TotalVirtualOrderItem();
            totalItem.VirtualOrderIdValue = item.VirtualOrderIdValue;
            totalItem.OrigVirtualOrderIdValue = item.OrigVirtualOrderIdValue;
            totalItem.Symbol = item.Symbol;
            totalItem.OrderSideValue = item.OrderSideValue;
            totalItem.DateValue = item.DateValue;
            totalItem.UiStrategy = item.UiStrategy;
            totalItem.OrderQtyValue = item.OrderQtyValue;
            totalItem.NetResultLastMarket = item.NetResultLastMarket;
            totalItem.NetResultPeriod = item.NetResultPeriod;
            totalItem.NetResultDay = item.NetResultDay;
            totalItem.OrderQtyValue = item.OrderQtyValue;
            totalItem.ConfAccumQtyValue = item.ConfAccumQtyValue;
            totalItem.ConfAveragePriceValue = item.ConfAveragePriceValue;

            return totalItem;
        }

        private string PrintDoubleOrEmpty(double? a, string strFormat)
        {
            // A null value gives an empty string; otherwise the format applies, e.g. 3.14159 with
            // "F2" gives "3.14".
            if (a.HasValue) return a.Value.ToString(strFormat);
            return "";
        }

    }




    /// <summary>
    /// A container of child order items in which children may be leaves (VirtualOrderItem) or other
    /// composites. Derived classes build aggregate columns from the protected helpers and recompute
    /// cached values in ResetRoCalculations.
    /// </summary>
    class CompositeVirtualOrderItemBase : VirtualOrderOrCompositeItem
    {
        /// <summary>
        /// Direct children in insertion order, which may be leaves or composites; "first child"
        /// helpers read index 0 of this list.
        /// </summary>
        protected LorraLin.Common.Containers.RareWriteList<IVirtualOrderItem> _orders = new LorraLin.Common.Containers.RareWriteList<IVirtualOrderItem>();
        /// <summary>
        /// Flattened leaves of the whole subtree, kept in step with _orders by Add and Remove; a
        /// nested composite contributes its own leaves here, not itself.
        /// </summary>
        LorraLin.Common.Containers.RareWriteList<VirtualOrderItem> _baseVoItems = new Common.Containers.RareWriteList<VirtualOrderItem>();


        public CompositeVirtualOrderItemBase()
        {
            
        }

        public CompositeVirtualOrderItemBase(CompositeVirtualOrderItemBase other)
        {
            // Gives this instance its own RareWriteList objects seeded from other's current
            // StaticList contents, rather than reusing other's list objects.
            _orders = new Common.Containers.RareWriteList<IVirtualOrderItem>(other._orders.StaticList);
            _baseVoItems = new Common.Containers.RareWriteList<VirtualOrderItem>(other._baseVoItems.StaticList);        
        }

        public IList<IVirtualOrderItem> Orders // copy on write
        {
            get { return _orders.StaticList; }
        }

        public IVirtualOrderItem Order0
        {
            get
            {
                // Takes StaticList once so the count check and the index read use the same list.
                IList<IVirtualOrderItem> l = _orders.StaticList;
                if (l.Count > 0) return l[0];

                return null;
            }
        }


        /// <summary>
        /// Returns the contained VO items
        /// </summary>
        public IList<VirtualOrderItem> BaseVoItems
        {
            get { return _baseVoItems.StaticList; }
        }

        public int OrderCount
        {
            // Counts direct children only; a nested composite counts as one, unlike BaseVoItems.
            get { return _orders.Count; }
        }

        

        /// <summary>
        /// Should always return the same value as the first(existing) child
        /// </summary>
        public int NumEffectiveLegs
        {
            // Returns 0 (default int) when there are no children.
            get { return ValueOfFirst<int>(delegate(IVirtualOrderItem item) { return item.NumEffectiveLegs; }); }
        }

      
        public DateTime CreateTime
        {
            // The getter gives default(DateTime) with no children.
            get { return ValueOfFirst<DateTime>(delegate(IVirtualOrderItem item) { return item.CreateTime; }); }
            set
            {
                // The setter writes to the first flattened leaf and the first direct child under
                // the list's SyncRoot; if the first child is a composite, its own setter passes
                // the value on to its first children.
                lock (_orders.SyncRoot)
                {
                    if (_baseVoItems.Count != 0) _baseVoItems[0].CreateTime = value;
                    if (_orders.Count != 0) _orders[0].CreateTime = value;
                }

            }
        }

        /// <summary>
        /// Highlight info as null or the one of the first existing child.
        /// </summary>
        public HighlightInfo HighlightInfo 
        {
            get 
            {
                // With no children this returns null instead of failing on index 0.
                if (_orders.Count == 0) return null; 
                return _orders[0].HighlightInfo;
            }
        }

        public string PushID
        {
            // Null when there are no children; TraderId and TraderRole follow the same rule.
            get { return StringValueOfFirst(delegate(IVirtualOrderItem voItem) { return voItem.PushID; }); }
        }

        public string TraderId
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.TraderId;  }); }

        }

        public string TraderRole
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.TraderRole; }); }
        }
   
        /// <summary>
        /// A leaf is appended to both lists. A composite is appended to _orders while its current
        /// leaves are appended to _baseVoItems, e.g. adding a composite holding leaves A and B adds
        /// one child and two leaves. Any other type is logged and returns early: it stays in
        /// _orders but adds no leaves and triggers no reset.
        /// </summary>
        public void Add(IVirtualOrderItem item)
        {
            _orders.Add(item);

            // could be VirtualOrderItem or subclass of VirtualOrderOrCompositeItem
            if (item is VirtualOrderItem)
            {
                _baseVoItems.Add((VirtualOrderItem)item); 
                ResetRoCalculations();
            }
            else
            {
                CompositeVirtualOrderItemBase coi = item as CompositeVirtualOrderItemBase;
                if (coi == null) 
                {
                    LorraLin.Logging.Log.Error("Error extracting Base VO Items in CompositeVirtualOrderItemBase.Add(). Unknown type: {0}", item.GetType().FullName);
                    return;
                }

                _baseVoItems.AddRange(coi.BaseVoItems);
                ResetRoCalculations();
            }
        }
                
        public virtual bool Remove(IVirtualOrderItem item)
        {
            bool removed = false;
            // Children are matched by id, not by reference; a null id counts as 0, so items
            // without ids match each other.
            long remVoId = item.VirtualOrderIdValue ?? 0 ;

            // C# lock is reentrant on the same thread, so the recursive Remove calls below can
            // take this same SyncRoot again.
            lock (_orders.SyncRoot)
            {
                IList<IVirtualOrderItem> l = _orders.StaticList;

                // For a composite argument, each of its leaves is first removed through the
                // virtual Remove, so overrides run and each removal resets calculations on its
                // own.
                CompositeVirtualOrderItemBase coi = item as CompositeVirtualOrderItemBase;
                if (coi != null)
                {
                    IList<VirtualOrderItem> l2 = coi.BaseVoItems;
                    for (int i = 0; i < l2.Count; i++)
                    {
                        if (Remove(l2[i])) removed = true;
                    }
                }

                // Only the first direct child with a matching id is removed.
                for (int i = 0; i < l.Count; i++)
                {
                    long voId = l[i].VirtualOrderIdValue ?? 0;
                    if (voId == remVoId) 
                    {
                        _orders.RemoveAt(i);
                        removed = true;
                        break;
                    }
                }

                // Only the first leaf with a matching id is removed; this also covers a leaf that
                // sits under a nested composite child, since it was flattened into this list by
                // Add.
                IList<VirtualOrderItem> l3 = _baseVoItems.StaticList;
                for (int i = 0; i < l3.Count; i++)
                {
                    long voId = l3[i].VirtualOrderIdValue ?? 0;
                    if (voId == remVoId) 
                    {
                        _baseVoItems.RemoveAt(i);
                        removed = true;
                        break;
                    }
                }

                // Runs once more if any removal happened, including those done by the recursive
                // calls.
                if (removed) ResetRoCalculations();

            } // lock

            // True if anything was removed from either list at any level, false if no id matched.
            return removed;
        }

        public int IndexOf(IVirtualOrderItem item)
        {
            IList<IVirtualOrderItem> l = _orders.StaticList;

            // Searches direct children with IList.IndexOf, which uses the item's equality
            // (reference equality unless Equals is overridden), and returns -1 when absent.
            return l.IndexOf(item);
        }

        /// <summary>
        /// Called after Add and after a successful Remove; it does nothing here, so derived classes
        /// that cache totals override it.
        /// </summary>
        public virtual void ResetRoCalculations()
        {
            
        }

        public void SavePastStatus()
        {
            // Forwards to direct children only; composite children pass the call on to their own
            // children.
            foreach(IVirtualOrderItem item in _orders.StaticList)
            {
                item.SavePastStatus();
            }           
        }


        protected string StringValueOfFirst(Common.Utils.RetDeleg<string, IVirtualOrderItem> del)
        {
            IList<IVirtualOrderItem> l = _orders.StaticList;

            // Null for an empty composite, so callers must handle a missing value.
            if (l.Count == 0) return null;

            return del(l[0]);
        }

        /// <summary>
        /// Each distinct value is appended once in first-seen order, e.g. children giving "A", "B",
        /// "A" append only "A" and "B". A null value is tracked as one entry like any other. The
        /// result is null when there are no children.
        /// </summary>
        protected string UniqueStringValues(Common.Utils.RetDeleg<string, IVirtualOrderItem> del, string separator) 
        {
            IList<IVirtualOrderItem> l = _orders.StaticList;
            if (l.Count == 0) return null;
            Common.Utils.SeparatorStringBuilder sb = new Common.Utils.SeparatorStringBuilder(separator);
            HashSet<string> aux = new HashSet<string>();
            foreach (IVirtualOrderItem i in l)
            {
                string s = del(i);
                if (!aux.Contains(s)) 
                {
                    aux.Add(s);
                    sb.Append(s);
                }
            }
            return sb.ToString();
        }

        protected T ValueOfFirst<T>(Common.Utils.RetDeleg<T, IVirtualOrderItem> del) 
        {
            IList<IVirtualOrderItem> l = _orders.StaticList;

            // default(T) for an empty composite, e.g. 0 for int, false for bool or null for
            // reference types.
            if (l.Count == 0) return default(T);

            return del(l[0]);
        }

        protected int SumIntValues(Common.Utils.RetDeleg<int, IVirtualOrderItem> del)
        {
            // Sums over direct children only; a nested composite contributes whatever its own
            // delegate value is.
            if (_orders.Count == 0) return 0;

            int sum = 0;

            foreach (IVirtualOrderItem item in _orders) sum += del(item);

            return sum;
        }

        protected bool AnyTrueValue(Common.Utils.RetDeleg<bool, IVirtualOrderItem> del)
        {
            // Stops at the first child giving true; false for no children or when all give false.
            if (_orders.Count == 0) return false;

            foreach (IVirtualOrderItem item in _orders)
            {
                bool val = del(item);
                if (val == true) return true;
            }

            return false;
        }


        protected long SumLongValues(Common.Utils.RetDeleg<long, IVirtualOrderItem> del)
        {
            // Same direct-child sum as SumIntValues, but accumulated in a long.
            if (_orders.Count == 0) return 0;

            long sum = 0;

            foreach (IVirtualOrderItem item in _orders) sum += del(item);

            return sum;
        }

        protected long SumLongBaseValues(Common.Utils.RetDeleg<long, VirtualOrderItem> del)
        {
            // Sums over the flattened leaf list. The emptiness check is on _orders, so a composite
            // whose children are only non-composite non-leaf types still iterates an empty leaf
            // list and returns 0.
            if (_orders.Count == 0) return 0;

            long sum = 0;

            foreach (VirtualOrderItem item in BaseVoItems) sum += del(item);


            return sum;
        }

        protected long SumBaseVoItemValues(Common.Utils.RetDeleg<long, VirtualOrderItem> del)
        {
            // Walks the child tree: leaves add the delegate value, composite children recurse,
            // other types are skipped. For example, leaf A (100) plus a composite holding leaves B
            // (50) and D (25) gives 100 + (50 + 25) = 175.
            if (_orders.Count == 0) return 0;

            long sum = 0;
            
            foreach (IVirtualOrderItem i in _orders)
            {
                VirtualOrderItem item = i as VirtualOrderItem;
                if (item != null) 
                {
                    sum += del(item);
                    continue;
                }

                CompositeVirtualOrderItemBase cov = i as CompositeVirtualOrderItemBase;
                if (cov != null) sum += cov.SumBaseVoItemValues(del);
            }

            return sum;
        }

        protected double SumBaseVoItemValues(Common.Utils.RetDeleg<double, VirtualOrderItem> del)
        {
            // Same tree walk as the long overload, accumulated as a double.
            if (_orders.Count == 0) return 0;

            double sum = 0;

            foreach (IVirtualOrderItem i in _orders)
            {
                VirtualOrderItem item = i as VirtualOrderItem;
                if (item != null) 
                {
                    sum += del(item);
                    continue;
                }

                CompositeVirtualOrderItemBase cov = i as CompositeVirtualOrderItemBase;
                if (cov != null) sum += cov.SumBaseVoItemValues(del);
            }

            return sum;
        }

        protected int SumBaseVoItemValues(Common.Utils.RetDeleg<int, VirtualOrderItem> del)
        {
            // Same tree walk as the long overload, accumulated as an int.
            if (_orders.Count == 0) return 0;

            int sum = 0;

            foreach (IVirtualOrderItem i in _orders)
            {
                VirtualOrderItem item = i as VirtualOrderItem;
                if (item != null)
                {
                    sum += del(item);
                    continue;
                }

                CompositeVirtualOrderItemBase cov = i as CompositeVirtualOrderItemBase;
                if (cov != null) sum += cov.SumBaseVoItemValues(del);
            }

            return sum;
        }

        
    }
}
