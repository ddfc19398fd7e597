/*
 * Stands in for a live server connection: outgoing messages are not sent anywhere but answered
 * locally, with simulated replies handed to the client's receiver as if they had arrived. Send
 * routes each EF message by type to a Simulate overload, which builds replies (echoed orders, exec
 * reports, a logon response, strategy values) and passes them to EnqueueMsg, where they are either
 * delivered at once or queued as text and drained in batches by a one-second timer. Market data
 * requests register (symbol, entry type) subscriptions, and a 200 ms timer then generates trade,
 * bid and offer updates for every subscribed symbol: a full snapshot the first time, incremental
 * refreshes after that. Prices come from GetTradePrice and the bid and ask derived from it, with
 * forced per-symbol values taking precedence. A client must be assigned before any reply is
 * delivered, since every delivery goes through it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using LorraLin.ClientServer.EFFix;
using EFMsgs;
using LorraLin.Fix;
using LorraLin.Logging;
using System.Timers;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Common;
using LorraLin.ClientServer.Binary.Messages;
using MsgType = LorraLin.Fix.MsgType;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Timer handlers run on thread-pool threads, so the subscription, strategy-subscription and
    /// queue collections are each used under a lock on the collection itself, and the id counters
    /// are advanced with Interlocked.
    /// </summary>
    public class SimulatedServer : IServer
    {
        /// <summary>
        /// Target for all simulated replies: its Receiver processes them and its FixEncoder turns
        /// FIX messages into text. It stays null until the two-argument constructor or
        /// IServer.Client sets it.
        /// </summary>
        private EFFixClient _client;
        // for now, only sequential id generation is supported. Need to allow for more complex ids
        // to allow LogAnalysis run in parallel.        
        private int _lastRealOrderId = 1000;
        /// <summary>
        /// Feeds NewOrderId; like the real order counter it is pre-incremented, so the first order
        /// id returned is 80001, just as the first real order id is 1001.
        /// </summary>
        private int _lastOrderId = 80000;
        /// <summary>
        /// Starts at zero, so the first generated market data entry id encodes 1.
        /// </summary>
        private int _lastMdEntryId;
        /// <summary>
        /// The first new virtual order gets 101; LastVirtualOrderId lets callers move this counter.
        /// </summary>
        private long _lastVirtualOrderId = 100;
        private Random _rand = new Random();
        /// <summary>
        /// Trade entry ids for quote ticks, 1, 2, 3 and so on, separate from the coded bid entry
        /// ids.
        /// </summary>
        private int _nextTradeNum = 1;
        private IRegistry _context;
        /// <summary>
        /// Drains _msgs once its interval has passed after a message lands in an empty queue;
        /// EnqueueMsg starts it and its own handler stops it.
        /// </summary>
        private System.Timers.Timer _msgResponseDelay;
        /// <summary>
        /// Generates quotes on every tick while running; subscription requests and
        /// QuoteTimerInterval start it.
        /// </summary>
        private System.Timers.Timer _continuousQuoteTimer;
        /// <summary>
        /// Replies already rendered to text, in delivery order; guarded by locking the queue
        /// itself.
        /// </summary>
        private Queue<string> _msgs = new Queue<string>();
        private bool _preferClosePrice;
        /// <summary>
        /// Keyed by symbol; the value is always set to true, so only the presence of a key matters.
        /// </summary>
        private Dictionary<string, bool> _stratValueSubscriptions = new Dictionary<string, bool>();

        /// <summary>
        /// Maps each (symbol, entry type) subscription to the MDReqID of the request that last set
        /// it; the quote timer puts that id into snapshots.
        /// </summary>
        private SortedDictionary<tuple<string, MDEntryType>, string> _symbolSubscriptions =
            new SortedDictionary<tuple<string, MDEntryType>, string>();

        /// <summary>
        /// Subscriptions that have not yet received a snapshot; the next quote tick sends a full
        /// refresh for them and removes them from this set.
        /// </summary>
        private HashSet<tuple<string, MDEntryType>> _newSymbolSubscriptions = new HashSet<tuple<string, MDEntryType>>();
        /// <summary>
        /// Simulated bid entries generated per symbol by the quote timer, scanned by GetBest.
        /// </summary>
        private Dictionary<string, List<IMarketDataIncrementalEntry>> _mdEntries = new Dictionary<string, List<IMarketDataIncrementalEntry>>();
        /// <summary>
        /// Forced prices by symbol, filled by the SetForced methods and SetFixedPrices and emptied
        /// together by ClearForcedPrices.
        /// </summary>
        private Dictionary<string, double?> _fixedBidPrices = new Dictionary<string, double?>();
        private Dictionary<string, double?> _fixedAskPrices = new Dictionary<string, double?>();
        private Dictionary<string, double?> _fixedTradePrices = new Dictionary<string, double?>();
        /// <summary>
        /// With false, Send(EFMsg) only logs and produces no replies.
        /// </summary>
        private bool _loopbackSentMessages = true;
        /// <summary>
        /// With true, EnqueueMsg queues replies for the delay timer instead of delivering them at
        /// once.
        /// </summary>
        private bool _loopbackDelay = true;

        /// <summary>
        /// Creates both timers stopped, 1000 ms for reply delivery and 200 ms for quotes. Without a
        /// client this instance cannot deliver replies until IServer.Client is assigned.
        /// </summary>
        public SimulatedServer(IRegistry context)
        {
            _msgResponseDelay = new System.Timers.Timer(1000);
            _msgResponseDelay.Elapsed += OnMsgResponseDelayTimer;

            _continuousQuoteTimer = new System.Timers.Timer(200);
            _continuousQuoteTimer.Elapsed += OnContinuousQuoteTimer;

            _context = context;
            Log.Trace("Constructing SimulatedServer");
        }

        public SimulatedServer(EFFixClient client, IRegistry context)
            : this(context)
        {
            _client = client;
        }

        #region IServer Members

        /// <summary>
        /// There is no connection, so starting and disconnecting do nothing.
        /// </summary>
        void IServer.Start()
        {
        }

        void IServer.Disconnect()
        {
        }

        /// <summary>
        /// Logs the message and then, if loopback is on, routes it by its MsgType code to the
        /// matching Simulate overload. The object must match the cast for its code or an
        /// InvalidCastException is thrown; codes not listed get no reply.
        /// </summary>
        public void Send(EFMsg msg)
        {
            if (Log.HasDebug)
                Log.Debug("Simulated Sending of EFFix Message: " + msg);

            if (!_loopbackSentMessages)
                return;

            switch (msg.MsgType)
            {
                case "EF08": Simulate((EFStrategyValuesRequestMsg) msg); break;
                case "EF16": Simulate((EFSymbolSubscriptionRequestMsg) msg); break;
                case "EF10": Simulate((EFVirtualOrderMsg) msg); break;
                case "EF12": Simulate((EFVirtualExecReportMsg) msg); break;
                case "EF11": Simulate((EFRealOrderMsg) msg); break;
                case "EFNotif": Simulate((EFNotifyMsg) msg); break;
                // A market data request can also arrive through this EF path; it is handled the
                // same way as through the FIX overload.
                case "V": Simulate((IMarketDataRequest) msg); break;
            }
        }

        /// <summary>
        /// Sends in order and stops at the first failure: messages before it have already been
        /// simulated and the rest are skipped. The exception is logged and returned rather than
        /// thrown; null means every message was handled.
        /// </summary>
        public Exception Send(IEnumerable<EFMsg> msgs)
        {
            try
            {
                foreach (var msg in msgs)
                {
                    Send(msg);
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.Exception("Error sending multiple EFFix messages", ex);
                return ex;
            }
        }

        /// <summary>
        /// Only market data requests get a reply, and unlike Send(EFMsg) this path ignores
        /// LoopbackSentMessages; the subscription is registered before the message is logged.
        /// </summary>
        void IServer.Send(LorraLin.Fix.IMessage msg)
        {
            switch (msg.MsgType)
            {
                case MsgType.MarketDataRequest:
                    Simulate((IMarketDataRequest) msg); break;
            }
            
            if (Log.HasInfo)
                Log.Info("Simulated Sending of FIX Message: " + msg);
        }

        /// <summary>
        /// Binary and structured text messages are only logged; no reply is simulated for them.
        /// </summary>
        void IServer.Send(LorraLin.ClientServer.Binary.Messages.IMessage msg)
        {
            if (Log.HasInfo)
                Log.Info("Simulated Sending of Binary Message type '{0}': {1}", msg.MsgType, msg);
        }

        void IServer.Send(StructuredTextNessage msg)
        {
            if (Log.HasInfo)
                Log.Info("Simulated Sending of Binary StructuredTextNessage '{0}': {1}", msg.MsgType, msg);
        }

        EFFixClient IServer.Client
        {
            get { return _client; }
            set { _client = value; }
        }

        /// <summary>
        /// Reads through the client, so it throws NullReferenceException while no client is
        /// assigned.
        /// </summary>
        EFFixReceiver IServer.MessageReceiver
        {
            get { return _client.Receiver; }
        }

        /// <summary>
        /// when true, symbol trade price is based on the last close price for the instrument, if present.
        /// </summary>
        public bool PreferClosePrice
        {
            get { return _preferClosePrice; }
            set { _preferClosePrice = value; }
        }

        /// <summary>
        /// Builds a new list under the lock, so callers can enumerate it while the quote timer or
        /// new requests change the subscriptions.
        /// </summary>
        public IEnumerable<string> SymbolSubscriptions
        {
            get
            {
                lock (_symbolSubscriptions)
                {
                    List<string> concreteEnum = new List<string>(_symbolSubscriptions.Count);
                    foreach (tuple<string, MDEntryType> sub in _symbolSubscriptions.Keys)
                    {
                        if (concreteEnum.Count == 0 || sub.First != concreteEnum[concreteEnum.Count - 1])
                        {
                            concreteEnum.Add(sub.First);  // eliminates duplicates because subscriptions are ordered
                        }
                    }

                    return concreteEnum;
                }
            }
        }

        /// <summary>
        /// Returns a copy of the symbol keys taken under the lock.
        /// </summary>
        public IEnumerable<string> StratValueSubscriptions
        {
            get
            {
                lock (_stratValueSubscriptions)
                {
                    return new List<string>(_stratValueSubscriptions.Keys);
                }
            }
        }

        /// <summary>
        /// when true, all sent messages are ficticiously received, but not really sent.
        /// </summary>
        public bool LoopbackSentMessages
        {
            get { return _loopbackSentMessages; }
            set { _loopbackSentMessages = value; }
        }

        /// <summary>
        /// when true, all messages are sent at regular intervals
        /// </summary>
        public bool LoopbackDelay
        {
            get { return _loopbackDelay; }
            set { _loopbackDelay = value; }
        }

        /// <summary>
        /// Tempo entre envio de novas cotações em ms. Alterando-se este valor, interrompe-se o envio
        /// de cotações. 
        /// </summary>
        public double QuoteTimerInterval
        {
            get { return _continuousQuoteTimer.Interval; }
            // The timer always stops first. A positive value becomes the new interval and restarts
            // it; zero or a negative value leaves it stopped with the old interval, which the
            // getter keeps returning.
            set {
                _continuousQuoteTimer.Stop();
                if (value > 0)
                {
                    _continuousQuoteTimer.Interval = value;
                    _continuousQuoteTimer.Start();
                }
            }
        }

        /// <summary>
        /// Setting this moves the counter, so the next new virtual order gets the value plus one.
        /// </summary>
        public long LastVirtualOrderId
        {
            get { return _lastVirtualOrderId; }
            set { _lastVirtualOrderId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each field calls the price getters separately, so for symbols with random prices the
        /// trade price and the four vWap fields can all differ, and a null price becomes 0. The
        /// result is queued like any other reply.
        /// </summary>
        public void SimulateStrategyValue(string symbol, DateTime dateTime)
        {
            var strat = new IxnoZa.Structures.StrategyValue()
            {
                securitySymbol = symbol,
                dateTime = dateTime,
                tradePrice = (float) (GetTradePrice(symbol) ?? 0.0),
                vWapShort = (float) (GetTradePrice(symbol) ?? 0.0),
                vWapMid = (float) (GetTradePrice(symbol) ?? 0.0),
                vWapLong = (float) (GetTradePrice(symbol) ?? 0.0),
                vWapDay = (float) (GetTradePrice(symbol) ?? 0.0),
                askPrice = (float) (GetAskPrice(symbol) ?? 0.0),
                bidPrice = (float) (GetBidPrice(symbol) ?? 0.0)
            };

            Log.Info("Generating simulated StrategyValue: " + strat);

            var msg = new EFStrategyValuesMsg(strat);
            EnqueueMsg(msg);
        }

        /// <summary>
        /// Tries sources in this order: a forced price, the close price when PreferClosePrice is
        /// set, the last strategy value in log analysis mode, a fixed table of symbols, a table by
        /// two-character suffix for seven-character symbols, a random range for six-character IND
        /// or WIN symbols, the same symbol without a trailing F, the close price from DataManager,
        /// and finally a random value from 10 up to 25.
        /// </summary>
        public double? GetTradePrice(string symbol)
        {
            double? d;
            // A forced null counts as found: the method returns null instead of falling through to
            // the other sources.
            if (_fixedTradePrices.TryGetValue(symbol, out d))
                return d;

            // The close price wins over every source except a forced one; a symbol without price
            // info falls through.
            if (_preferClosePrice)
            {
                var priceInfo = DataManager.GetPriceInfo(symbol);
                if (priceInfo != null)
                    return priceInfo.ClosePrice;
            }

            // In log analysis mode the last recorded strategy value supplies the price, when one
            // exists.
            if (Config.Application.LogAnalysisMode)
            {
                var strat = StrategyValueManager.Instance.GetLastStrategyValue(symbol);
                if (strat != null)
                    return strat.tradePrice;
            }

            switch (symbol)
            {
                // MakeRandomPrice(0.84, 0.01, 2) draws from 0.835 up to 0.845 and rounds to two
                // places.
                case "ECOD3": return MakeRandomPrice(0.84, 0.01, 2);
                // Each line centres a uniform draw on a base price: for PETR4, NextDouble() * 0.5
                // - 0.25 spans 0.5 around 27.24, giving 26.99 up to 27.49. PETR4F's range is 5
                // wide but starts only 0.25 below the base.
                case "PETR4": return Math.Round(_rand.NextDouble() * 0.5 - 0.25 + 27.24, 2);
                case "PETR4F": return Math.Round(_rand.NextDouble() * 5 - 0.25 + 27.24, 2);
                case "PETR3": return Math.Round(_rand.NextDouble() * 0.5 - 0.25 + 36.39, 2);
                case "VALE5": return Math.Round(_rand.NextDouble() * 0.5 - 0.25 + 49.96, 2);
                case "IBOV": return Math.Round(_rand.NextDouble() * 200 - 100 + 64254.49, 2);
                case "BBDC4": return Math.Round(_rand.NextDouble() * 2 - 1 + 38.04, 2);
                case "ITUB4": return Math.Round(_rand.NextDouble() * 2 - 1 + 40.04, 2);

                // These float literals widen to double, so they carry float precision: 13.64f
                // becomes roughly 13.6400003.
                case "BVMF3": return 13.64f;
                case "BVMFH11": return 1.94f;
                case "BVMFH12": return 1.01f;
                case "BVMFL14": return 0.65f;
                case "BVMFK14": return 0.35f;
                case "IBXL": return 9135.38f;
                case "PIBB11": return 91.30f;
                case "BGIX10": return 94.00f;
                case "BGIZ10": return 93.85f;
                case "TMAR5": return 45.11f;
                case "BRAP4": return 40.99f;
                case "SBSP3": return 37.62f;
                case "CMIG4": return 27.27f;
                case "EMBR3": return 11.69f;
                case "RDCD3": return 26.73f;
                case "BRTO4": return 11.14f;
                case "FIBR3": return 29.20f;
                case "KLBN4": return 4.76f;

                //Dados eventuais para FIXED INCOME
                case "PETRB30": return 0.25f;
                case "PETRH20": return 3.60f;
                case "PETRH22": return 1.68f;
                case "PETRH24": return 0.29f;
                case "PETRH26": return 0.04f;
                case "VALEB50": return 2.10f;

                //Dados eventuais para DI1
                case "DI1F23": return 5.655f;
                case "DI1F24": return 6.075f;
                case "DI1F25": return 6.355f;
                case "DI1F26": return 6.615f;
                case "PETRH28":
                case "PETRH30":
                case "PETRH32":
                    return 0.01f;
            }

            // Reached only for symbols not in the table; a seven-character symbol is priced by its
            // last two characters, so ABCDE40 gives 0.65, and other suffixes fall through.
            if (symbol.Length == 7)
            {
                string suffix = symbol.Substring(5, 2);
                switch (suffix)
                {
                    case "30": return 0.25f;
                    case "40": return 0.65f;
                    case "42": return 0.75f;
                    case "44": return 2.12f;
                    case "46": return 3.98f;
                    case "48": return 6.13f;
                    case "50": return 6.33f;
                }
            }

            // IND or WIN symbols of exactly six characters get a random value within 100 of
            // 67254.49; longer ones continue below.
            if (symbol.StartsWith("IND") || symbol.StartsWith("WIN"))
            {
                if (symbol.Length == 6)
                    return Math.Round(_rand.NextDouble() * 200 - 100 + 67254.49, 2);
            }

            // Strips one trailing F and prices the rest through the whole chain again, so VALE5F
            // gets the same range as VALE5; several trailing Fs recurse once per F.
            if (symbol.EndsWith("F"))
                return GetTradePrice(symbol.Substring(0, symbol.Length - 1));

            // The close price is a late fallback here, reached even when PreferClosePrice is off.
            var priceObj = DataManager.GetPriceInfo(symbol);
            if (priceObj != null) return priceObj.ClosePrice;

            // NextDouble() * 15 + 10 gives a value from 10 up to 25, rounded to two places.
            return Math.Round(_rand.NextDouble() * 15 + 10, 2);
        }

        /// <summary>
        /// Makes the same forced and log-analysis checks as the trade price, then derives the bid
        /// from the trade price; a null trade price gives a null bid.
        /// </summary>
        public double? GetBidPrice(string symbol)
        {
            double? d;
            if (_fixedBidPrices.TryGetValue(symbol, out d))
                return d;

            if (Config.Application.LogAnalysisMode)
            {
                var strat = StrategyValueManager.Instance.GetLastStrategyValue(symbol);
                if (strat != null)
                    return strat.bidPrice;
            }

            return GetBidPrice(GetTradePrice(symbol));
        }


        /// <summary>
        /// Puts the bid about 3% under the reference: 27.24 / 1.03 = 26.4466, rounded to 26.45.
        /// </summary>
        public double? GetBidPrice(double? refPrice)
        {
            if (refPrice != null)
            {
                return Math.Round(refPrice.Value/1.03, 2);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Mirrors GetBidPrice: a forced ask, then the last strategy value in log analysis mode,
        /// then an ask derived from the trade price.
        /// </summary>
        public double? GetAskPrice(string symbol)
        {
            double? d;
            if (_fixedAskPrices.TryGetValue(symbol, out d))
                return d;

            if (Config.Application.LogAnalysisMode)
            {
                var strat = StrategyValueManager.Instance.GetLastStrategyValue(symbol);
                if (strat != null)
                    return strat.askPrice;
            }

            return GetAskPrice(GetTradePrice(symbol));
        }

        /// <summary>
        /// Puts the ask about 3% over the reference, multiplying by the float 1.03f widened to
        /// double: 27.24 gives 28.0572, rounded to 28.06.
        /// </summary>
        public double? GetAskPrice(double? refPrice)
        {
            if (refPrice != null)
            {
                return Math.Round((double) refPrice.Value*1.03f, 2);
            }
            else
            {
                return null;
            }
        }

        public void SetForcedBidPrice(string symbol, double? price)
        {
            _fixedBidPrices[symbol] = price;
        }

        public void SetForcedAskPrice(string symbol, double? price)
        {
            _fixedAskPrices[symbol] = price;
        }

        public void SetForcedTradePrice(string symbol, double? price)
        {
            _fixedTradePrices[symbol] = price;
        }

        /// <summary>
        /// Forces all three prices at once; passing null for one of them forces that price to null
        /// rather than leaving it unforced.
        /// </summary>
        public void SetFixedPrices(string symbol, double? bidPrice, double? askPrice, double? tradePrice)
        {
            SetForcedBidPrice(symbol, bidPrice);
            SetForcedAskPrice(symbol, askPrice);
            SetForcedTradePrice(symbol, tradePrice);
        }

        /// <summary>
        /// Removes every forced price, so all symbols return to the normal price chain.
        /// </summary>
        internal void ClearForcedPrices()
        {
            _fixedBidPrices.Clear();
            _fixedAskPrices.Clear();
            _fixedTradePrices.Clear();
        }

        /// <summary>
        /// Shares its counter with the real orders created in the Simulate overloads, so ids never
        /// repeat between them.
        /// </summary>
        public int NewRealOrderId()
        {
            int id = Interlocked.Increment(ref _lastRealOrderId);
            return id;
        }

        /// <summary>
        /// Returns the next exchange order id as text; simulated real exec reports use it too.
        /// </summary>
        public string NewOrderId()
        {
            return Interlocked.Increment(ref _lastOrderId).ToString();
        }

        #endregion

        /// <summary>
        /// Registers or removes one subscription for each symbol and entry type pair in the
        /// request: two symbols with Bid and Offer give four keys. New keys are flagged so the next
        /// tick sends a snapshot; an existing key only takes the new MDReqID and keeps getting
        /// incremental updates.
        /// </summary>
        private void Simulate(IMarketDataRequest msg)
        {
            using (Safe.Lock(_symbolSubscriptions))
            {
                foreach (IRelatedSym sym in msg.RelatedSyms)
                {
                    foreach (MDEntryType entryType in msg.MDEntryTypes)
                    {
                        var key = tuple.Make(sym.Symbol, entryType);

                        if (msg.SubscriptionRequestType != SubscriptionRequestType.RemoveMarketDataRequest)
                        {
                            ClientManager.RobotClient.FixFactory.NewMarketDataSnapshotFullRefresh();
                            
                            if (!_symbolSubscriptions.ContainsKey(key)) _newSymbolSubscriptions.Add(key);

                            _symbolSubscriptions[key] = msg.MDReqID;
                        }
                        else
                        {
                            // Removal leaves the timer running; a tick with no subscribed symbols
                            // delivers nothing.
                            _symbolSubscriptions.Remove(key);
                        }
                    }
                }

                // Called while the lock is still held, so the count it checks is the one just
                // updated.
                CheckStartQuoteTimer();                
            }
        }

        /// <summary>
        /// Starts or stops the quote timer by the current subscription count, once for each
        /// request, and logs an error every time; it changes no subscriptions itself.
        /// </summary>
        private void Simulate(EFSymbolSubscriptionRequestMsg msg)
        {
            Log.Error("SimulatedServer.Simulate( EFSymbolSubscriptionRequestMsg ) is not functional.");
            lock (_symbolSubscriptions)
            {
                foreach (var req in msg.Requests)
                {
                    if (req.Value == IxnoZa.Structures.RequestTypeCodes.REQUEST_START)
                        CheckStartQuoteTimer();
                    else CheckStopQuoteTimer();
                }
            }
        }

        /// <summary>
        /// Both checks look only at the count; every caller holds the subscription lock.
        /// </summary>
        private void CheckStartQuoteTimer()
        {
            if (_symbolSubscriptions.Count > 0)
                _continuousQuoteTimer.Start();
        }

        private void CheckStopQuoteTimer()
        {
            if (_symbolSubscriptions.Count == 0)
                _continuousQuoteTimer.Stop();
        }

        /// <summary>
        /// For each subscribed symbol it builds up to three messages: a trade entry if Trade is
        /// subscribed; if Bid or Offer is subscribed, a message with quantity updates and one new
        /// bid; and then a message deleting random levels beyond the first ten on each side.
        /// </summary>
        private void OnContinuousQuoteTimer(object sender, ElapsedEventArgs e)
        {
            // The quotes are turned into text under the locks and handed to the client after them.
            // The client's handling takes its receiver's and the securities' locks, which other
            // threads (a logon, a closing quotes window) hold while they wait for these.
            var texts = new List<string>();
            using (Safe.LockMulti(new object[] { FeedDataMngr.SubscriptionManager.SyncRoot, _symbolSubscriptions }))
            {
                // Collects each symbol once, even when several entry types are subscribed for it.
                HashSet<string> subscribedSymbols = new HashSet<string>(_symbolSubscriptions.Select(sub => sub.Key.First));
                
                foreach (string symbol in subscribedSymbols)
                {
                    IFixFactory factory = ClientManager.RobotClient.FixFactory;
                    IUiSecurity security = FeedDataMngr.GetUiSecurity(symbol);
                    
                    tuple<string, MDEntryType> tradeSubKey = tuple.Make(symbol, MDEntryType.Trade);


                    string requestID;
                    IMarketDataSnapshotOrIncrementalRefresh msg;
                    
                    // The first tick after a new Trade subscription sends a full snapshot carrying
                    // its MDReqID; later ticks send incremental refreshes.
                    if (_symbolSubscriptions.TryGetValue(tradeSubKey, out requestID))
                    {
                        if (_newSymbolSubscriptions.Contains(tradeSubKey))
                        {
                            msg = NewMdSnapshot(factory, symbol, requestID);
                            _newSymbolSubscriptions.Remove(tradeSubKey);
                        }
                        else
                        {
                            msg = factory.NewMarketDataIncrementalRefresh();
                        }

                        var item = msg.MarketDataEntries.NewItem();
                        // Snapshot entries are not incremental entries, so the symbol and update
                        // action are set only on incremental ones.
                        var incItem = item as IMarketDataIncrementalEntry;
                        if (incItem != null)
                        {
                            incItem.Symbol = symbol;
                            incItem.UpdateAction = MDUpdateAction.New;
                        }
                        double? trade = GetTradePrice(symbol);
                        item.MDEntryID = _nextTradeNum++.ToString();
                        item.MDEntryPx = trade.Value;
                        // Random size from 0 to 9900 in steps of 100; buyer and seller codes from
                        // 1 to 90.
                        item.MDEntrySize = _rand.Next(100)*100;
                        item.MDEntryBuyer = (_rand.Next(90) + 1).ToString();
                        item.MDEntrySeller = (_rand.Next(90) + 1).ToString();
                        item.MDEntryDateTime = DateTime.UtcNow;
                        item.MDEntryType = MDEntryType.Trade;
                        msg.MarketDataEntries.Add(item);
                        texts.Add(_client.FixEncoder.ToString(msg));
                    }

                    string bidReqId = null, askReqId = null;
                    tuple<string, MDEntryType> bidSubscr = tuple.Make(symbol, MDEntryType.Bid);
                    tuple<string, MDEntryType> askSubscr = tuple.Make(symbol, MDEntryType.Offer);
                    
                    // Because of the ||, when a Bid subscription exists the Offer lookup is
                    // skipped and askReqId stays null, so the bid's request id is used for the
                    // snapshot.
                    if (_symbolSubscriptions.TryGetValue(bidSubscr, out bidReqId) ||
                        _symbolSubscriptions.TryGetValue(askSubscr, out askReqId))
                    {
                        if (_newSymbolSubscriptions.Contains(bidSubscr) || _newSymbolSubscriptions.Contains(askSubscr))
                        {
                            msg = NewMdSnapshot(factory, symbol, bidReqId != null ? bidReqId : askReqId);
                            _newSymbolSubscriptions.Remove(bidSubscr);
                            _newSymbolSubscriptions.Remove(askSubscr);
                        }
                        else
                        {
                            msg = factory.NewMarketDataIncrementalRefresh();
                        }
                        var modifiedBidIndices = new HashSet<int>();
                        var modifiedAskIndices = new HashSet<int>();

                        // Quantity updates are sent only in incremental refreshes. Two passes
                        // update up to two distinct levels per side; the index sets stop a level
                        // from being updated twice or later deleted in the same tick.
                        if (msg.MsgType != MsgType.MarketDataSnapshotFullRefresh)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                ReplaceRandomOfferQty(msg, modifiedBidIndices, security.BuyOffers, MDEntryType.Bid,
                                    symbol);
                                ReplaceRandomOfferQty(msg, modifiedAskIndices, security.SellOffers, MDEntryType.Offer,
                                    symbol);
                            }
                        }

                        double? currentBid = GetBidPrice(symbol);
                        if (currentBid != null)
                        {
                            var item = msg.MarketDataEntries.NewItem();
                            var incItem = item as IMarketDataIncrementalEntry;
                            if (incItem != null)
                            {
                                incItem.Symbol = symbol;
                                incItem.UpdateAction = MDUpdateAction.New;
                            }

                            // Party code drawn from 1 to 99; the trade party is looked up or
                            // created for that code.
                            int ranPartyNum = _rand.Next(1, 100);

                            TradeParty ranParty = FeedDataMngr.GetOrCreateTradePartyByCode(ranPartyNum.ToString());
                            item.MDEntryID = GenerateMdEntryId();
                            item.MDEntryType = MDEntryType.Bid;
                            item.MDEntryPx = currentBid.Value;
                            item.MDEntrySize = GetRandomQty(symbol);
                            item.MDEntryDateTime = DateTime.Now;

                            item.MDEntryBuyer = ranParty.ExchangeCode;

                            // Searches the negated prices to find the first book level priced
                            // lower than the new bid and places the bid there. Example: bids 10.5,
                            // 10.4, 10.2 and a new bid of 10.3 find index 2, so position 3.
                            var idx = BinarySearch.FindFirstGreater(security.BuyOffers, -currentBid.Value, o => -o.Price);
                            if (idx != -1)
                            {
                                item.MDEntryPositionNo = idx + 1;
                            }

                            // When the search found nothing, the position is checked against
                            // int.MinValue and, if equal, the bid goes after the last level: with
                            // three bids, position 4.
                            if(item.MDEntryPositionNo == int.MinValue)
                            {
                                item.MDEntryPositionNo = security.BuyOffers.Count + 1;
                            }

                            if (incItem != null)
                            {
                                // Only incremental entries are recorded in _mdEntries for GetBest.
                                _mdEntries.GetOrCreate(symbol).Add(incItem);
                            }

                            msg.MarketDataEntries.Add(item);

                            Log.Info("Adding simulated bid of {0} of {1} at {2} in position {3} with party {4}. Bids: {5}",
                                symbol, item.MDEntrySize, currentBid, item.MDEntryPositionNo, ranParty.NameOrExchangeCode,
                                Print.PrintEnumerable(security.BuyOffers.Select(o => o.Price), "; "));
                        }

                        texts.Add(_client.FixEncoder.ToString(msg));
                        // This is safe because the message is already text. The same object is
                        // then reused for the delete entries,
                        // unless it is a snapshot, which is replaced by an incremental refresh.
                        msg.MarketDataEntries.Clear();
                        if (msg.MsgType == MsgType.MarketDataSnapshotFullRefresh)
                            msg = factory.NewMarketDataIncrementalRefresh();

                        int nextIndex;
                        // Deletes one random level for each level above ten: 13 bids give i = 13,
                        // 12, 11 and three deletions. At most two updated levels plus Count - 10
                        // deletions leave at least eight indices free, so DeleteRandomOffer always
                        // finds one.
                        for (int i = security.BuyOffers.Count; (nextIndex = i - 1) >= 10; i = nextIndex)
                        {
                            DeleteRandomOffer(msg, modifiedBidIndices, security.BuyOffers, MDEntryType.Bid, symbol);   
                        }
                        
                        for (int i = security.SellOffers.Count; (nextIndex = i - 1) >= 10; i = nextIndex)
                        {
                            DeleteRandomOffer(msg, modifiedAskIndices, security.SellOffers, MDEntryType.Offer, symbol);
                        }

                        // The deletion message is encoded even when it holds no entries.
                        texts.Add(_client.FixEncoder.ToString(msg));
                    }
                }
            }
            // Delivered after the locks are released, in the order built, with the client as
            // sender.
            foreach (string text in texts)
            {
                string str = text;
                _client.Receiver.ForceProcessMessage(_client, ref str);
            }
        }

        /// <summary>
        /// ONE_TIME replies at once; CONTINUOUS and REQUEST_PAUSE both record the symbol, and any
        /// other type removes it. Recording a symbol generates no values here; it only shows in
        /// StratValueSubscriptions.
        /// </summary>
        private void Simulate(EFStrategyValuesRequestMsg msg)
        {
            if (msg.RequestType == IxnoZa.Structures.RequestTypes.ONE_TIME)
            {
                SimulateStrategyValue(msg.Symbol, DateTime.Now);
            }
            else if (msg.RequestType == IxnoZa.Structures.RequestTypes.CONTINUOUS 
                || msg.RequestType == IxnoZa.Structures.RequestTypes.REQUEST_PAUSE)
            {
                lock (_stratValueSubscriptions)
                {
                    _stratValueSubscriptions[msg.Symbol] = true;
                }
            }
            else
            {
                lock (_stratValueSubscriptions)
                {
                    _stratValueSubscriptions.Remove(msg.Symbol);
                }
            }
        }

        /// <summary>
        /// Fills in the fields a server would: a missing robot id becomes the first known robot's,
        /// id 0 means a new order and any other id marks a change. Replies go out in this order:
        /// the order itself, one exec report per symbol, and a real order for MANUAL orders.
        /// </summary>
        private void Simulate(EFVirtualOrderMsg msg)
        {
            var vo = new IxnoZa.Structures.VirtualOrder(msg.VirtualOrder);
            var feedback = _context.Get<IFeedbackChannel>();

            if (String.IsNullOrEmpty(vo.RobotID))
            {
                var robots = DataManager.Robots;
                if (robots != null && robots.Count > 0)
                    vo.RobotID = robots[0].RobotId;
            }

            // A new order gets the next id, a UTC creation time, and OPEN in place of NONE; with
            // the counter at 100 the order gets 101.
            if (vo.VirtualOrderID == 0)
            {
                vo.VirtualOrderID = Interlocked.Increment(ref _lastVirtualOrderId);
                vo.CreateDateTime = DateTime.UtcNow;

                if (vo.Status == IxnoZa.Structures.VirtualOrderStatus.NONE)
                    vo.Status = IxnoZa.Structures.VirtualOrderStatus.OPEN;

                feedback.ForceLogMessage(Log.Level.Info, string.Format("New VirtualOrder #{0}", vo.VirtualOrderID));
            }
            else
            {
                var oldVo = DataManager.GetVirtualOrder(vo.VirtualOrderID);
                feedback.ForceLogMessage(Log.Level.Info, string.Format("Changed VirtualOrder #{0}", vo.VirtualOrderID));
                vo.Status = IxnoZa.Structures.VirtualOrderStatus.CHANGE;
            }

            EnqueueMsg(new EFVirtualOrderMsg(vo));

            // Exec report i carries the i-th quantity and side only when those lists are long
            // enough; otherwise those fields keep their defaults.
            for (int i = 0; i < vo.Symbols.Count; ++i)
            {
                var per = new IxnoZa.Structures.VirtualExecReport();
                per.Symbol = vo.Symbols[i];
                per.VirtualOrderID = vo.VirtualOrderID;
                per.SymbolIndex = i;

                if (vo.OrderQtys.Count > i) per.OrderQty = vo.OrderQtys[i];
                if (vo.OrderSides.Count > i) per.OrderSide = vo.OrderSides[i];
                EnqueueMsg(new EFVirtualExecReportMsg(per));
            }

            // The manual real order uses only the first symbol and takes its side, limit and
            // quantity from the order-level fields, not from the per-symbol lists.
            if (vo.TargetStrategy == IxnoZa.Structures.StrategyAlgorithm.MANUAL)
            {
                var ro = new IxnoZa.Structures.RealOrder();
                ro.Symbol = vo.Symbols[0];
                ro.RobotID = vo.RobotID;
                ro.ClientAccount = vo.ClientAccount;
                ro.OrderSide = vo.OrderSide;
                ro.PriceLimit = (float)vo.PriceLimit;
                ro.OrderQty = vo.OrderQty;
                ro.VirtualOrderID = vo.VirtualOrderID;
                ro.Manual = true;
                ro.RealOrderID = Interlocked.Increment(ref _lastRealOrderId);

                EnqueueMsg(new EFRealOrderMsg(ro));
            }
        }

        /// <summary>
        /// Looks up stored virtual order items under the remapped id: a symbol with a side picks
        /// one item, a symbol without a side picks none, and no symbol picks all of the order's
        /// items. Each item's report takes the incoming status and is echoed as a copy.
        /// </summary>
        private void Simulate(EFVirtualExecReportMsg msg)
        {
            var feedback = _context.Get<IFeedbackChannel>();

            var vFill = msg.VirtualExecReport;
            if (vFill == null) return;

            var realVirtualId = DataManager.VirtualOrderMapper.GetRemappedVoId(
                vFill.VirtualOrderID,
                vFill.RobotID);

            var fillsToProcess = new List<VirtualOrderItem>();

            if (vFill.Symbol != null)
            {
                if (vFill.OrderSide != null)
                {
                    fillsToProcess.Add(DataManager.GetBaseVirtualOrderItemFor(realVirtualId, vFill.Symbol, vFill.OrderSide.Value));
                }
            }
            else fillsToProcess.AddRange(DataManager.GetBaseVirtualOrderItemsFor(realVirtualId));


            foreach (var execReport in fillsToProcess.Select(voi => voi.VirtualExecReport))
            {
                // A null report ends the whole method, so items after it get no reply.
                if (execReport == null) return;

                var prevStatus = execReport.Status;
                execReport.Status = vFill.Status;

                // TRADING raises VirtualOrderSpeed by one up to 3 and EVENTUAL lowers it by one
                // down to -3: a speed of 2 becomes 3 and then stays at 3. Other statuses leave it
                // as it is.
                switch (vFill.Status)
                {
                    case IxnoZa.Structures.VirtualOrderStatus.TRADING:
                        if (execReport.VirtualOrderSpeed < 3) ++execReport.VirtualOrderSpeed;
                        break;
                    case IxnoZa.Structures.VirtualOrderStatus.EVENTUAL:
                        if (execReport.VirtualOrderSpeed > -3) --execReport.VirtualOrderSpeed;
                        break;
                }

                var newFill = new IxnoZa.Structures.VirtualExecReport(execReport);

                var newMsg = new EFVirtualExecReportMsg(newFill);

                // The copy carries the incoming virtual order id, not the remapped one.
                newFill.VirtualOrderID = vFill.VirtualOrderID;
                newFill.Status = vFill.Status;

                EnqueueMsg(newMsg);
                feedback.ForceLogMessage(Log.Level.Info,
                                         string.Format("Simulating - Resposne for Robot Order #{0}: {1}",
                                                       vFill.VirtualOrderID,
                                                       vFill.Status));
            }
        }

        /// <summary>
        /// The order of steps matters: the status is decided before an id is assigned, so an order
        /// that arrives with id 0 and status NONE ends FAILED even though it then gets an id.
        /// </summary>
        private void Simulate(EFRealOrderMsg roMsg)
        {
            var newRo = roMsg.RealOrder;

            if (newRo.OrderStatus == IxnoZa.Structures.RealOrderStatus.NONE)
            {
                if (newRo.RealOrderID == 0) newRo.OrderStatus = IxnoZa.Structures.RealOrderStatus.FAILED;
                else newRo.OrderStatus = IxnoZa.Structures.RealOrderStatus.OPEN;
            }

            if (newRo.RealOrderID == 0)
                newRo.RealOrderID = Interlocked.Increment(ref _lastRealOrderId);

            var feedback = _context.Get<IFeedbackChannel>();

            // Auto price limits replace PriceLimit with simulated prices: AGGRESSIVE buys at the
            // ask and sells at the bid, FRONTEND does the reverse, and FRONTEND_MINUS_BACKEND puts
            // buys 2% over and sells 2% under the trade price, so 27.24 gives about 27.78 and
            // 26.71.
            switch (newRo.AutoPriceLimit)
            {
                case IxnoZa.Structures.AutoPriceLimit.FRONTEND:
                case IxnoZa.Structures.AutoPriceLimit.AGGRESSIVE:
                case IxnoZa.Structures.AutoPriceLimit.FRONTEND_MINUS_BACKEND:
                    feedback.ForceLogMessage(Log.Level.Info,
                                             string.Format("RealOrder #{0}/{2} with AutoPriceLimit={1}",
                                                           newRo.RealOrderID,
                                                           newRo.AutoPriceLimit,
                                                           newRo.Symbol));

                    switch (roMsg.RealOrder.AutoPriceLimit)
                    {
                        case IxnoZa.Structures.AutoPriceLimit.AGGRESSIVE:
                            if (roMsg.RealOrder.OrderSide == IxnoZa.Structures.OrderSide.BUY)
                                newRo.PriceLimit = (float) GetAskPrice(newRo.Symbol).Value;
                            else
                                newRo.PriceLimit = (float) GetBidPrice(newRo.Symbol).Value;
                            break;

                        case IxnoZa.Structures.AutoPriceLimit.FRONTEND:
                            if (roMsg.RealOrder.OrderSide == IxnoZa.Structures.OrderSide.BUY)
                                newRo.PriceLimit = (float) GetBidPrice(newRo.Symbol).Value;
                            else
                                newRo.PriceLimit = (float) GetAskPrice(newRo.Symbol).Value;
                            break;

                        case IxnoZa.Structures.AutoPriceLimit.FRONTEND_MINUS_BACKEND:
                            if (roMsg.RealOrder.OrderSide == IxnoZa.Structures.OrderSide.BUY)
                                newRo.PriceLimit = (float) GetTradePrice(newRo.Symbol).Value*1.02f;
                            else
                                newRo.PriceLimit = (float) GetTradePrice(newRo.Symbol).Value/1.02f;
                            break;
                    }
                    break;
            }

            // Echoes the order message, then an exec report linking the real, virtual and robot
            // ids to a new exchange order id.
            EnqueueMsg(roMsg);

            var newExecReport = new IxnoZa.Structures.RealExecReport();
            newExecReport.RealOrderID = newRo.RealOrderID;
            newExecReport.VirtualOrderID = newRo.VirtualOrderID;
            newExecReport.RobotID = newRo.RobotID;
            newExecReport.OrderID = NewOrderId();

            EnqueueMsg(new EFRealExecReportMsg(newExecReport));
        }

        /// <summary>
        /// Answers only logon notifications; any other notification gets no reply.
        /// </summary>
        private void Simulate(EFNotifyMsg msg)
        {
            if (msg.NotifyCode == IxnoZa.Structures.NotifyCodes.LOGON)
                EnqueueMsg(new EFSystemLogonResponseMsg());
        }

        /// <summary>
        /// Keeps replies in order: once anything is queued, later replies queue too even with
        /// LoopbackDelay off. Only an empty queue with the delay off delivers at once, still under
        /// the queue lock. The message is rendered to text when it is queued, so later changes to
        /// the object are not sent.
        /// </summary>
        private void EnqueueMsg(EFMsg msg)
        {
            using (Safe.LockInternal(_msgs))
            {
                if (_loopbackDelay || _msgs.Count > 0)
                {
                    bool wasEmpty = _msgs.Count == 0;
                    _msgs.Enqueue(msg.ToString());

                    // The timer is started only when the queue goes from empty to non-empty; the
                    // drain handler stops it and then empties the queue.
                    if (wasEmpty)
                        _msgResponseDelay.Start();
                }
                else
                {
                    string str = msg.ToString();
                    _client.Receiver.ForceProcessMessage(null, ref str);
                }
            }
        }

        /// <summary>
        /// FIX replies skip the queue and the delay and go straight to the receiver, with the
        /// client as sender.
        /// </summary>
        private void EnqueueMsg(LorraLin.Fix.IMessage msg)
        {
            String str = _client.FixEncoder.ToString(msg);
            _client.Receiver.ForceProcessMessage(_client, ref str);
        }

        /// <summary>
        /// Stops the timer, then drains in batches of half the queue, at least one, dequeued under
        /// the lock and delivered outside it. With five queued the batches are 2, 1, 1, 1. Because
        /// a batch never takes more than half, the queue becomes empty only after the final single
        /// message, where the Count check returns.
        /// </summary>
        private void OnMsgResponseDelayTimer(object sender, ElapsedEventArgs e)
        {
            _msgResponseDelay.Stop();
            while (true)
            {
                var msgs = new List<string>();

                lock (_msgs)
                {
                    if (_msgs.Count == 0)
                        break;

                    int count = _msgs.Count / 2;
                    if (count == 0) count = 1;

                    for (int i = 0; i < count; i++)
                    {
                        msgs.Add(_msgs.Dequeue());
                    }
                }

                for (int i = 0; i < msgs.Count; i++)
                {
                    string str = msgs[i];
                    _client.Receiver.ForceProcessMessage(null, ref str);

                    if (_msgs.Count == 0)
                        return;
                }
            }
        }

        /// <summary>
        /// Uniform draw of width maxVariation centred on basePrice, rounded to the given number of
        /// places.
        /// </summary>
        private double MakeRandomPrice(double basePrice, double maxVariation, int decimalPlaces)
        {
            return Math.Round(_rand.NextDouble() * maxVariation - maxVariation*0.5 + basePrice, decimalPlaces);
        }


        /// <summary>
        /// Passes an atomic counter through CodedIntData.ToCoded to form the entry id string.
        /// </summary>
        private string GenerateMdEntryId()
        {
            var x = Interlocked.Increment(ref _lastMdEntryId);
            return CodedIntData.ToCoded(x);
        }

        /// <summary>
        /// Raising the draw to the fourth power skews sizes toward small values of 0 to 100 round
        /// lots: a draw of 0.5 gives 0.0625 × 101 = 6 lots, or 600 with the default lot of 100. A
        /// result of zero becomes one lot.
        /// </summary>
        private int GetRandomQty(string s)
        {
            int lotSize = 100;
            var stockInfo = DataManager.GetInfo(s);
            if (stockInfo != null) lotSize = stockInfo.RoundLot;

            var val = ((int) (Math.Pow(_rand.NextDouble(), 4.0) * 101) * lotSize);
            if (val == 0)
                val = lotSize;

            return val;
        }

        private double GetBestBid(string symbol)
        {
            return GetBest(symbol, MDEntryType.Bid, double.MinValue);
        }

        private double GetBestAsk(string symbol)
        {
            return GetBest(symbol, MDEntryType.Offer, double.MaxValue);
        }

        /// <summary>
        /// Returns the highest bid or the lowest offer among the stored entries for that side. With
        /// no entries for the symbol, or none for that side, cheapValue comes back unchanged:
        /// MinValue for bids, MaxValue for asks.
        /// </summary>
        private double GetBest(string symbol, MDEntryType side, double cheapValue)
        {
            List<IMarketDataIncrementalEntry> entries;
            if (!_mdEntries.TryGetValue(symbol, out entries))
                return cheapValue;

            double best = cheapValue;

            foreach (var entry in entries)
            {
                if (entry.MDEntryType == side)
                    switch (side)
                    {
                        case MDEntryType.Bid:
                            if (entry.MDEntryPx > best)
                                best = entry.MDEntryPx;
                            break;
                        case MDEntryType.Offer:
                            if (entry.MDEntryPx < best)
                                best = entry.MDEntryPx;
                            break;
                    }
            }

            return best;
        }

        /// <summary>
        /// Returns a new full refresh carrying the symbol and the subscription's MDReqID; the
        /// caller adds the entries.
        /// </summary>
        private IMarketDataSnapshotOrIncrementalRefresh NewMdSnapshot(IFixFactory factory, string sym, string mdReqId)
        {
            IMarketDataSnapshot snapshot = factory.NewMarketDataSnapshotFullRefresh();

            snapshot.Symbol = sym;
            snapshot.MDReqID = mdReqId;
            return snapshot;
        }

        /// <summary>
        /// Adds a Delete entry for a random level not yet touched in this tick, with a 1-based
        /// position. At least one index must be outside modifiedIndices, or the loop never ends;
        /// the trimming loops keep this true.
        /// </summary>
        private void DeleteRandomOffer(IMarketDataSnapshotOrIncrementalRefresh msg, ICollection<int> modifiedIndices, BindingList<UiOffer> offers, MDEntryType entryType, string sym)
        {
            int idx;
            do
            {
                idx = _rand.Next(0, offers.Count);
            } while (modifiedIndices.Contains(idx));

            UiOffer o = offers[idx];

            var item = (IMarketDataIncrementalEntry)msg.MarketDataEntries.NewItem();
            item.MDEntryType = entryType;
            item.Symbol = sym;
            item.MDEntryID = o.Id;
            item.MDEntryDateTime = DateTime.UtcNow;
            item.UpdateAction = MDUpdateAction.Delete;
            item.MDEntryPositionNo = idx + 1;
            modifiedIndices.Add(idx);
            msg.MarketDataEntries.Add(item);
        }

        /// <summary>
        /// Updates a random untouched level with a new random size, keeping its id and price. The
        /// early return covers the case where every level has already been touched, in which the
        /// draw loop would never end.
        /// </summary>
        private void ReplaceRandomOfferQty(IMarketDataSnapshotOrIncrementalRefresh msg, ICollection<int> modifiedIndices, BindingList<UiOffer> offers, MDEntryType entryType, string sym)
        {
            if (offers.Count <= modifiedIndices.Count)
                return;

            int idx;
            do
            {
                idx = _rand.Next(0, offers.Count);
            } while (modifiedIndices.Contains(idx));

            UiOffer o = offers[idx];

            var item = (IMarketDataIncrementalEntry) msg.MarketDataEntries.NewItem();
            item.MDEntryType = entryType;
            item.Symbol = sym;
            item.MDEntryID = o.Id;
            item.MDEntryTime = DateTime.UtcNow;
            item.UpdateAction = MDUpdateAction.Update;
            item.MDEntrySize = GetRandomQty(sym);
            item.MDEntryPx = o.Price;
            item.MDEntryPositionNo = idx + 1;
            modifiedIndices.Add(idx);

            Log.Info("Replacing qty of simulated {0} of {1} from {2} to {3} @ {6} in position {4} with party {5}",
                item.MDEntryType, sym, o.Qty, item.MDEntrySize, item.MDEntryPositionNo, o.PartyNameOrCode, o.Price);

            // The level's party code goes in the buyer field for bids and in the seller field for
            // offers, when a party is known.
            switch (entryType)
            {
                case MDEntryType.Bid:
                    if (o.Party != null) item.MDEntryBuyer = o.Party.ExchangeCode;
                    break;
                case MDEntryType.Offer:
                    if (o.Party != null) item.MDEntrySeller = o.Party.ExchangeCode;
                    break;
            }

            msg.MarketDataEntries.Add(item);
        }
    }
}
