/*
 * Keeps one shared target per security and market data entry type, so that many client
 * subscriptions reuse a single market data request to the server. Subscribe calls check
 * permissions, create or reuse a target in _targets, send a request only while the target is
 * cancelled, and record the request id in the pending maps. Snapshot, security status and reject
 * messages later look that id up and move the target to Accepted or PendingRefresh. Unsubscribe
 * sends a cancel only after the last subscription on a target is removed. Requests go out as FIX
 * MarketDataRequest messages or as structured text messages, and repeated rejects pause new
 * requests until a later acceptance re-enables them and resends every target awaiting refresh.
 */
using LorraLin.ClientServer.Binary;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.ClientServer.EFFix;
using LorraLin.ClientServer.EFFix.Binary;
using LorraLin.Common.Utils;
using static LorraLin.Common.Utils.Scheduler;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// The general idea of this class is to manage the reuse of MarketDataRequests (and avoid duplicated requests when possible).
    /// 
    /// The main idea is that each security has a SubscriptionTarget (per 'MDEntryType', actually) that represents the subscription state between the client and server.
    /// The clients can subscribe to that target, and that subscription is counted and memory kept
    /// 
    /// Also includes the code to process the MarketDataRequestReject FIX message
    /// </summary>
    internal class SubscriptionManager
    {
        /// <summary>
        /// Sentinel target with the default state: Cancelled status, ReqId uint.MaxValue and no
        /// security.
        /// </summary>
        internal static readonly SubscriptionTarget NullSubscriptionTarget = new SubscriptionTarget();

        /// <summary>
        /// Revision passed to ConnectedToIsRevisionNewerThan. When the check fails, the batch
        /// Subscribe falls back to per-security calls. When it passes, the structured text path is
        /// used even if the client is not in binary mode.
        /// </summary>
        internal const int MultiSubscribeVersion = int.MaxValue;
        /// <summary>
        /// Milliseconds the list form of SubscribeSync waits for each subscription before throwing;
        /// 10000 prints as 10s in the timeout message.
        /// </summary>
        internal const int MAX_SUBSCRIBE_WAIT_TIME = 10000;

        /// <summary>
        /// Delay before the scheduled single refresh that follows a rejected request; it is also
        /// printed in the reject warning.
        /// </summary>
        readonly TimeSpan _mdRejectionRetryInterval = TimeSpan.FromSeconds(10);

        bool _enabled;
        /// <summary>
        /// True while new requests go out at once. It is cleared by disabling the manager or after
        /// more than ten rejects without an acceptance, and set again only by EnableSendRequests.
        /// </summary>
        bool _sendRequests;
        /// <summary>
        /// Rejects since sending was last re-enabled. It is updated with Interlocked; at 11,
        /// OnRejectMdRequest pauses new requests.
        /// </summary>
        int _numMdRejectsWithoutAccept;

        /// <summary>
        /// Targets still waiting for a server answer, keyed by the request id that was sent.
        /// Snapshot, security status and reject handlers look ids up here, and an id missing from
        /// this map is treated as no longer pending.
        /// </summary>
        readonly Dictionary<uint, SubscriptionTarget> _pendingRequestsById = new();
        /// <summary>
        /// The same pending targets keyed by (security id, entry type). Acceptance, rejection and
        /// unsubscription remove entries here along with their id entries.
        /// </summary>
        readonly Dictionary<tuple<int, MDEntryType>, SubscriptionTarget> _pendingRequestsBySecIdAndType = new();
        /// <summary>
        /// (security id, entry type) pairs for which a depth-0 snapshot was asked on a known
        /// target. SnapshotAlreadyRequested reads this set; unsubscription and rejects clear
        /// entries from it.
        /// </summary>
        readonly HashSet<tuple<int, MDEntryType>> _snapshotsRequested = new();

        readonly LorraLin.Common.Utils.IRegistry _context;
        /// <summary>
        /// One shared target per (security id, entry type). GetOrCreateSubscriptionTarget adds
        /// targets here, and Unsubscribe leaves them in the map in Cancelled state so that later
        /// Subscribe calls reuse them.
        /// </summary>
        readonly Dictionary<tuple<int, MDEntryType>, SubscriptionTarget> _targets = new();

        LorraLin.ClientServer.EFFix.EFFixClient _client;
        LorraLin.Fix.IFixClient _fixClient;
        /// <summary>
        /// Restarted on every sent request. MustSendRequest uses its elapsed time to let a request
        /// through while _sendRequests is off.
        /// </summary>
        Stopwatch _lastSentRequestSw;
        /// <summary>
        /// The scheduled single refresh. While it is non-null, further rejects do not queue another
        /// refresh.
        /// </summary>
        LorraLin.Common.Utils.Scheduler.IEvent _refreshSubEvent;

        /// <summary>
        /// Counter behind every request id; BuildMarketDataRequest increments it atomically.
        /// </summary>
        int _binaryMdReqId;
        /// <summary>
        /// Targets of requests sent through the single structured text form, looked up by
        /// GetTargetByBinaryReqId. Standalone snapshot and double-check targets that are not in
        /// _targets can be registered here too.
        /// </summary>
        readonly Dictionary<uint, ISubscriptionTarget> _targetsByBinaryReqId = new();


        public SubscriptionManager(LorraLin.ClientServer.EFFix.EFFixClient client, LorraLin.Common.Utils.IRegistry context)
        {
            _client = client;
            _context = context;
            // Declares the securities lock as taken before SyncRoot, which is the order
            // Unsubscribe acquires them in through LockMulti. Keep that order wherever both locks
            // are held.
            LorraLin.Common.Utils.DebugLock.SetLockOrder(FeedDataMngr.SecuritiesSyncRoot, SyncRoot);
            LorraLin.Common.Utils.DebugLock.SetLockName(SyncRoot, "SubscriptionManager.SyncRoot");

            // Each time the data manager reports being up to date, OnUpToDate resends one target
            // awaiting refresh.
            DataManager.UpToDateChanged += OnUpToDate;
        }


        /// <summary>
        /// Raised by SetSubscriptionTargetAccepted after the status is already Accepted.
        /// </summary>
        public event Deleg<ISecurity, SubscriptionTarget> TargetAccepted;
        /// <summary>
        /// Raised when a cancelled target moves to Requesting, before its request is sent or
        /// delayed.
        /// </summary>
        public event Deleg<ISecurity, SubscriptionTarget> TargetRequested;

        /// <summary>
        /// Should be the opposite of UnsubscribeConnectedMarketData.
        /// NOTE: This doesn't actually enable/disable <b>Feeding</b>, only the <b>SubscriptionManager</b>.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                // Disabling always clears _sendRequests. Enabling only logs, so requests stay
                // paused after re-enabling until EnableSendRequests runs on an acceptance or a
                // security status message.
                if (!value)
                {
                    // The log wording only reports whether sending was active when the manager was
                    // turned off.
                    if (_enabled)
                    {
                        if (_sendRequests)
                            Log.Info("MD Sub - Subscriptions DISABLED, Manager disabled");
                        else
                            Log.Info("MD Sub - Subscriptions already DISABLED, Manager disabled");
                    }
                    _sendRequests = false;
                }
                else
                    Log.Info("MD Sub - Subscriptions ENABLED, Manager enabled");

                _enabled = value;
            }
        }

        /// <summary>
        /// True whenever sending is enabled. Otherwise it is true only if no request has been sent
        /// yet or the last one was long enough ago, so a single probe can reach the server while
        /// sending is paused. When it is false, Subscribe parks the target as PendingRefresh.
        /// </summary>
        private bool MustSendRequest
        {
            get
            {
                if (_sendRequests)
                    return true;

                if (_lastSentRequestSw == null || _lastSentRequestSw.ElapsedTicks > TimeSpan.TicksPerSecond * 10)// once retry a subscription every 10 seconds
                    return true;

                return false;
            }
        }

        /// <summary>
        /// SyncRoot is the _targets dictionary itself. It guards all the shared maps in this class,
        /// and outside code can lock it to read Targets consistently.
        /// </summary>
        public object SyncRoot { get { return _targets; } }

        public LorraLin.Fix.IFixClient FixClient
        {
            get { return _fixClient; }
            set { _fixClient = value; }
        }

        public LorraLin.ClientServer.EFFix.EFFixClient EFFixClient
        {
            get { return _client; }
            set { _client = value; }
        }

        /// <summary>
        /// Exposes the live dictionary, not a copy; enumerate it under SyncRoot because Subscribe
        /// adds to it.
        /// </summary>
        public IEnumerable<KeyValuePair<tuple<int, MDEntryType>, SubscriptionTarget>> Targets
        {
            get { return _targets; }
        }

        /// <summary>
        /// Subscribes the specified securities to the specified FIX MDEntryTypes and returns a <see cref="CompSubscription"/>
        /// </summary>
        /// <param name="mdEntryTypes">List of FIX MDEntryTypes (the list should be the MDEntryTypes expected in a request to the server)</param>
        public CompSubscription Subscribe(ICollection<ISecurity> securities, SubscribeOptions options, string requestReason, SubscriptionSource source, params MDEntryType[] mdEntryTypes)
        {
            if (securities == null)
                throw new NullReferenceException("Null security passed to SubscriptionManager.Subscribe()");

            if (mdEntryTypes.Length == 0)
                throw new ArgumentException("No MDEntryTypes passed to SubscriptionManager.Subscribe(), at least one required.");

            // When this check fails, each security is subscribed on its own and the results are
            // gathered into one CompSubscription. An empty collection returns null on this path.
            if (!ClientManager.RobotClient.ConnectedToIsRevisionNewerThan(MultiSubscribeVersion))
            {
                if (securities.Count == 0)
                    return null;

                var comp = new CompSubscription();
                foreach (var sec in securities)
                    comp.AddSubscription(Subscribe(sec, options, requestReason, source, mdEntryTypes));
                return comp;
            }

            // Decides whether requests are collected into one batched MdRequests message or sent
            // one at a time through SendOldMarketDataRequest.
            bool binaryMode = _client.BinaryMode || ClientManager.RobotClient.ConnectedToIsRevisionNewerThan(MultiSubscribeVersion);

            using (Safe.Lock(SyncRoot))
            {
                // Book permissions gate bid and offer types, including implied ones; price
                // permissions gate trades; any other type needs at least one of the four. Failing
                // types are dropped and a single error lists the missing groups, while the other
                // types go ahead. Example: Bid and Trade with only a price permission leaves just
                // Trade.
                var permissions = _context.Get<PermissionSet>();
                var valideEntryTypes = new List<MDEntryType>(mdEntryTypes);
                var missing = new HashSet<string>();
                foreach (var entryType in mdEntryTypes)
                {
                    switch (entryType)
                    {
                        case MDEntryType.Bid:
                        case MDEntryType.Offer:
                        case MDEntryType.ImpliedBid:
                        case MDEntryType.ImpliedOffer:
                            if (!permissions.HasAny(new[] { "Interface.Quotes.Book.BVSP", "Interface.Quotes.Book.BMF" }))
                            {
                                valideEntryTypes.Remove(entryType);
                                missing.Add("Interface.Quotes.Book.BVSP or Interface.Quotes.Book.BMF");
                            }
                            break;
                        case MDEntryType.Trade:
                            if (!permissions.HasAny(new[] { "Interface.Quotes.Prices.BVSP", "Interface.Quotes.Prices.BMF" }))
                            {
                                valideEntryTypes.Remove(entryType);
                                missing.Add("Interface.Quotes.Prices.BVSP or Interface.Quotes.Prices.BMF");
                            }
                            break;
                        default:
                            if (!permissions.HasAny(new[] { "Interface.Quotes.Book.BVSP", "Interface.Quotes.Book.BMF", "Interface.Quotes.Prices.BVSP", "Interface.Quotes.Prices.BMF" }))
                            {
                                valideEntryTypes.Remove(entryType);
                                missing.Add("Interface.Quotes.Book.BVSP, Interface.Quotes.Book.BMF, Interface.Quotes.Prices.BVSP or Interface.Quotes.Prices.BMF");
                            }
                            break;
                    }
                }
                if (missing.Count != 0)
                {
                    Log.Error("Subscription of {0} securities rejected, required permission(s) not found: {1}", securities.Count, LorraLin.Common.Print.PrintEnumerable(missing, ", "));
                }

                // When every type was refused, an empty CompSubscription is returned and nothing
                // is sent.
                if (valideEntryTypes.Count == 0)
                    return new CompSubscription();

                List<SubscriptionRequest> reqs = null;
                if (binaryMode)
                    reqs = new List<SubscriptionRequest>(securities.Count * mdEntryTypes.Length);

                foreach (var sec in securities)
                {
                    foreach (var entryType in valideEntryTypes)
                    {
                        // Passing uint.MaxValue means a newly created target keeps the unset
                        // marker instead of a real id; an existing target keeps its own id.
                        var target = GetOrCreateSubscriptionTarget(sec, entryType, uint.MaxValue);
                        // Only cancelled targets produce a request. Targets in Requesting or
                        // PendingRefresh are left alone, so a pair already being requested is not
                        // asked for twice.
                        switch (target.Status)
                        {
                            case SubscriptionStatus.Cancelled:
                                target.Status = SubscriptionStatus.Requesting;
                                target.Source = source;
                                TargetRequested?.Invoke(sec, target);

                                // Depth 0 for bid and offer, 1 for every other type.
                                int marketDepth = entryType is MDEntryType.Bid or MDEntryType.Offer ? 0 : 1;

                                var req = BuildMarketDataRequest(sec, SubscriptionRequestType.Subscribe, entryType);
                                req.EntryType = entryType;
                                req.MarketDepth = marketDepth;
                                if (binaryMode)
                                {
                                    reqs.Add(req);
                                }
                                else
                                {
                                    SendOldMarketDataRequest(req, target, marketDepth, requestReason, source);
                                }

                                // Registering under both keys lets replies find the target by id,
                                // and lets Unsubscribe and rejects drop it by (security id, type).
                                _pendingRequestsById[req.ReqId] = target;
                                _pendingRequestsBySecIdAndType[tuple.Make(sec.Id, entryType)] = target;
                                break;
                            // An already accepted target sends nothing. With
                            // CallbackEventsIfAlreadySubscribed, a trade subscription replays the
                            // trades-updated event so the caller still receives a callback.
                            case SubscriptionStatus.Accepted:
                                if ((options & SubscribeOptions.CallbackEventsIfAlreadySubscribed) == SubscribeOptions.CallbackEventsIfAlreadySubscribed)
                                {
                                    if (FeedDataMngr.GetUiSecurity(sec) is UiSecurity uiSec && entryType == MDEntryType.Trade)
                                    {
                                        uiSec.InvokeTradesUpdated();
                                    }
                                }
                                break;
                        }
                    }
                }

                // All collected requests go out in one message after the loop, while SyncRoot is
                // still held.
                if (binaryMode)
                    SendNewMarketDataRequest(reqs, requestReason, source);
            }

            return null;
        }

        /// <summary>
        /// Creates one Subscription per entry type on the shared target and sends a request only
        /// for targets that are still cancelled. A single type returns its Subscription directly;
        /// several types return a CompSubscription.
        /// </summary>
        public ISubscription Subscribe(ISecurity security, SubscribeOptions options, string requestReason, SubscriptionSource source, ICollection<MDEntryType> mdEntryTypes)
        {
            if (security == null)
                throw new NullReferenceException("Null security passed to SubscriptionManager.Subscribe()");

            // An empty collection throws here, so subList is always created below.
            if (mdEntryTypes.Count == 0)
                throw new ArgumentException("No MDEntryTypes passed to SubscriptionManager.Subscribe(), at least one required.");

            List<ISubscription> subList = null;
            if (mdEntryTypes.Count != 0)
                subList = [];

            using (Safe.Lock(SyncRoot))
            {
                foreach (var entryType in mdEntryTypes)
                {
                    // A request id is drawn for every type, even when the target turns out to be
                    // accepted or refused. Only ids of sent or delayed requests are registered as
                    // pending.
                    var req = BuildMarketDataRequest(security, SubscriptionRequestType.Subscribe, entryType);

                    var key = tuple.Make(security.Id, entryType);
                    // The fresh id is stored on the target only if the target is created here.
                    var target = GetOrCreateSubscriptionTarget(security, entryType, req.ReqId);

                    string error = null;
                    var permissions = _context.Get<PermissionSet>();
                    switch (entryType)
                    {
                        case MDEntryType.Bid:
                        case MDEntryType.Offer:
                        case MDEntryType.ImpliedBid:
                        case MDEntryType.ImpliedOffer:
                            if (!permissions.HasAny(new[] { "Interface.Quotes.Book.BVSP", "Interface.Quotes.Book.BMF" }))
                                error = "Interface.Quotes.Book.BVSP or Interface.Quotes.Book.BMF";
                            break;
                        case MDEntryType.Trade:
                            if (!permissions.HasAny(new[] { "Interface.Quotes.Prices.BVSP", "Interface.Quotes.Prices.BMF" }))
                                error = "Interface.Quotes.Prices.BVSP or Interface.Quotes.Prices.BMF";
                            break;
                        default:
                            if (!permissions.HasAny(new[] { "Interface.Quotes.Book.BVSP", "Interface.Quotes.Book.BMF", "Interface.Quotes.Prices.BVSP", "Interface.Quotes.Prices.BMF" }))
                                error = "Interface.Quotes.Book.BVSP, Interface.Quotes.Book.BMF, Interface.Quotes.Prices.BVSP or Interface.Quotes.Prices.BMF";
                            break;
                    }
                    // A refused type still yields a Subscription for the caller. That Subscription
                    // is not added to the target, so it does not count toward ActiveSubscriptions
                    // and no request is sent for it.
                    if (error is not null)
                    {
                        subList.Add(new Subscription(target, source, this));
                        Log.Error("Subscription of '{0}' rejected, required permission(s) not found: {1}", security.ShortDesc, error);
                        continue;
                    }
                    switch (target.Status)
                    {
                        case SubscriptionStatus.Cancelled:
                            target.Status = SubscriptionStatus.Requesting;
                            target.Source = source;
                            TargetRequested?.Invoke(security, target);

                            int marketDepth = entryType is MDEntryType.Bid or MDEntryType.Offer ? 0 : 1;
                            // When sending is paused and no probe is due, the target is parked as
                            // PendingRefresh but stays registered as pending.
                            // RefreshAllSubscriptions or RefreshSingleSubscription sends it later
                            // under a fresh id.
                            if (MustSendRequest)
                            {
                                SendMarketDataRequest(req, target, marketDepth, requestReason, source);
                            }
                            else
                            {
                                target.Status = SubscriptionStatus.PendingRefresh;
                                Log.Info("Delaying MD request {3} {0} of '{1}' - '{4}' - id='{2}'", entryType, req.Symbol, req.ReqId, req.ReqType, requestReason);
                            }
                            _pendingRequestsById[req.ReqId] = target;
                            _pendingRequestsBySecIdAndType[tuple.Make(security.Id, entryType)] = target;
                            break;
                        case SubscriptionStatus.Accepted:
                            if ((options & SubscribeOptions.CallbackEventsIfAlreadySubscribed) == SubscribeOptions.CallbackEventsIfAlreadySubscribed)
                            {
                                var uiSec = FeedDataMngr.GetUiSecurity(security) as UiSecurity;
                                if (uiSec != null && entryType == MDEntryType.Trade)
                                    uiSec.InvokeTradesUpdated();
                            }
                            break;
                    }
                    // With one type the Subscription returns from inside the loop. The target
                    // holds only a weak reference to it, so the caller must keep the returned
                    // object for it to go on being notified.
                    if (mdEntryTypes.Count == 1)
                    {
                        var sub = new Subscription(target, source, this);
                        target.AddSubscription(sub);
                        return sub;
                    }
                    else
                    {
                        var sub = new Subscription(target, source, this);
                        subList.Add(sub);
                        target.AddSubscription(sub);
                    }
                }
            }

            // There is exactly one element here only when a single requested type was refused,
            // because an allowed single type returns inside the loop.
            if (subList.Count == 1)
                return subList[0];

            var comp = new CompSubscription(subList);
            return comp;
        }

        /// <summary>
        /// The overloads below forward to the collection form; the ones without options use
        /// SubscribeOptions.None.
        /// </summary>
        public ISubscription Subscribe(ISecurity security, SubscribeOptions options, string requestReason, SubscriptionSource source, params MDEntryType[] mdEntryTypes)
        {
            return Subscribe(security, options, requestReason, source, (ICollection<MDEntryType>)mdEntryTypes);
        }

        public ISubscription Subscribe(ISecurity security, string requestReason, SubscriptionSource source, ICollection<MDEntryType> mdEntryTypes)
        {
            return Subscribe(security, SubscribeOptions.None, requestReason, source, mdEntryTypes);
        }

        public ISubscription Subscribe(ISecurity security, string requestReason, SubscriptionSource source, params MDEntryType[] mdEntryTypes)
        {
            return Subscribe(security, SubscribeOptions.None, requestReason, source, (ICollection<MDEntryType>)mdEntryTypes);
        }

        /// <summary>
        /// Maps a FIX security onto this side's security by symbol before subscribing.
        /// </summary>
        public ISubscription Subscribe(LorraLin.Fix.ISecurity security, string requestReason, SubscriptionSource source, params LorraLin.Fix.MDEntryType[] mdEntryTypes)
        {
            var sec = FeedDataMngr.GetSecurityBySymbol(security.Symbol);
            return Subscribe(sec, requestReason, source, mdEntryTypes);
        }

        /// <summary>
        /// An unknown symbol returns null without logging.
        /// </summary>
        public ISubscription Subscribe(string symbol, string requestReason, SubscriptionSource source, params MDEntryType[] mdEntryTypes)
        {
            var security = FeedDataMngr.GetSecurityBySymbol(symbol);
            if (security != null)
                return Subscribe(security, requestReason, source, mdEntryTypes);

            return null;
        }

        /// <summary>
        /// Blocks without a timeout while the returned subscription is Requesting. Delayed or
        /// accepted subscriptions return at once.
        /// </summary>
        public ISubscription SubscribeSync(string symbol, string requestReason, SubscriptionSource source, params MDEntryType[] mdEntryTypes)
        {
            var sub = Subscribe(symbol, requestReason, source, mdEntryTypes);

            if (sub.Status == SubscriptionStatus.Requesting)
                sub.SubscriptionWaitHandle.WaitOne();

            return sub;
        }

        /// <summary>
        /// Returns an empty list without subscribing when the client is not connected. Otherwise
        /// there is one entry per symbol, with null for unknown symbols.
        /// </summary>
        public IEnumerable<ISubscription> Subscribe(IEnumerable<string> symbols, string requestReason, SubscriptionSource source, params MDEntryType[] mdEntryTypes)
        {
            var results = new List<ISubscription>();
            if (_client.Status != LorraLin.ClientServer.ConnectionStatus.Connected)
            {
                if (Log.HasWarning)
                    Log.Warning("Can't subscribe to '{0}'. Not connected to server.", LorraLin.Common.Print.PrintEnumerable(symbols, ", "));
                return results;
            }

            foreach (var symbol in symbols)
            {
                results.Add(Subscribe(symbol, requestReason, source, mdEntryTypes));
            }

            return results;
        }

        /// <summary>
        /// Waits on each Requesting subscription in turn for up to MAX_SUBSCRIBE_WAIT_TIME, so the
        /// total wait can reach that limit times the count. The first timeout throws, and the
        /// remaining subscriptions are not awaited.
        /// </summary>
        public IEnumerable<ISubscription> SubscribeSync(IEnumerable<string> symbols, string requestReason, SubscriptionSource source)
        {
            var results = Subscribe(symbols, requestReason, source);

            foreach (var sub in results)
            {
                if (sub.Status == SubscriptionStatus.Requesting)
                {
                    bool signaled = sub.SubscriptionWaitHandle.WaitOne(MAX_SUBSCRIBE_WAIT_TIME);
                    if (!signaled)
                    {
                        throw new TimeoutException(string.Format("Error waiting for subscription of '{0}'. Timed out after {1}s", sub.ShortDescription, (double)MAX_SUBSCRIBE_WAIT_TIME / 1000));
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Sends a one-off snapshot request. The request id is not added to the pending maps, so
        /// OnMarketDataSnapshot reports Cancelled for its reply and no target status changes.
        /// </summary>
        public void RequestSnapshot(ISecurity security, LorraLin.Fix.MDEntryType type, int marketDepth, string requestReason, SubscriptionSource source)
        {
            if (security == null)
                throw new NullReferenceException("Null security passed to SubscriptionManager.Subscribe()");

            if (type == MDEntryType.Empty)
                throw new ArgumentException(string.Format("Invalid MDEntryTypes '{0}' passed to SubscriptionManager.RequestSnapshot(), at least one required.", type));

            using (Safe.Lock(SyncRoot))
            {
                var req = BuildMarketDataRequest(security, SubscriptionRequestType.Snapshot, type);

                SubscriptionTarget target = null;
                // Only depth-0 snapshots of a known Cancelled or Accepted target are recorded. A
                // known target in another status still carries the request but is not recorded.
                if (marketDepth == 0)
                {
                    var key = tuple.Make(security.Id, type);
                    if (_targets.TryGetValue(key, out target))
                    {
                        switch (target.Status)
                        {
                            case SubscriptionStatus.Cancelled:
                            case SubscriptionStatus.Accepted:
                                _snapshotsRequested.Add(key);
                                break;
                        }
                    }
                }
                // With no usable shared target, a standalone target that is not stored in _targets
                // carries the request.
                if (target is null)
                {
                    target = new SubscriptionTarget { EntryType = type, Security = security, ReqId = req.ReqId };
                }
                SendMarketDataRequest(req, target, marketDepth, requestReason, source);
            }
        }

        /// <summary>
        /// Becomes true only after RequestSnapshot has recorded the pair; unsubscription and
        /// rejects clear it, which allows another snapshot.
        /// </summary>
        public bool SnapshotAlreadyRequested(ISecurity security, LorraLin.Fix.MDEntryType type)
        {
            if (security == null)
                throw new NullReferenceException("Null security passed to SubscriptionManager.Subscribe()");

            if (type == MDEntryType.Empty)
                throw new ArgumentException(string.Format("Invalid MDEntryTypes '{0}' passed to SubscriptionManager.RequestSnapshot(), at least one required.", type));

            using (Safe.Lock(SyncRoot))
            {
                return _snapshotsRequested.Contains(tuple.Make(security.Id, type));
            }
        }


        /// <summary>
        /// Sends a market data snapshot request only if there was not a market data request made for these parameters before.
        /// </summary>
        internal void CheckRequestSnapshot(ISecurity sec, LorraLin.Fix.MDEntryType mdEntryType, int marketDepth, string requestReason, SubscriptionSource source)
        {
            // Snapshots that RequestSnapshot does not record, such as those with depth other than
            // 0, are requested again on every call.
            if (!SnapshotAlreadyRequested(sec, mdEntryType))
            {
                RequestSnapshot(sec, mdEntryType, marketDepth, requestReason, source);
                Log.Trace("Requested snapshot of '{0}' for {1} with marketDepth {2}.", sec.ShortDesc, mdEntryType, marketDepth);
            }
            else
                Log.Trace("Requested snapshot of '{0}' for {1} with marketDepth {2} was previously requested.", sec.ShortDesc, mdEntryType, marketDepth);
        }

        /// <summary>
        /// Only returns true if it receives confirmation of this subscription
        /// </summary>
        public bool IsAccepted(ISecurity sec, MDEntryType type)
        {
            // A pair with no target was never subscribed and reports false.
            var t = _targets.Get(tuple.Make(sec.Id, type));
            if (t == null)
                return false;

            return t.Status == SubscriptionStatus.Accepted;
        }

        /// <summary>
        /// Only returns true if it receives confirmation of this subscription
        /// </summary>
        public bool IsAccepted(string symbol, MDEntryType type)
        {
            // An unknown symbol reports false.
            var s = FeedDataMngr.GetSecurityBySymbol(symbol);
            if (s == null)
                return false;

            return IsAccepted(s, type);
        }

        /// <summary>
        /// A composite counts as accepted if any child, searched recursively, is accepted. A plain
        /// Subscription needs a target of the given entry type and its own IsAccepted. Any other
        /// type, including null, is logged and yields false.
        /// </summary>
        internal static bool IsAccepted(ISubscription sub, MDEntryType entryType)
        {
            CompSubscription csub = sub as CompSubscription;
            if (csub != null)
            {
                foreach (var child in csub.Subscriptions)
                {
                    if (IsAccepted(child, entryType))
                        return true;
                }
                return false;
            }

            var subscription = sub as Subscription;
            if (subscription is not null)
            {
                return subscription.Target is not null
                    && subscription.Target.EntryType == entryType
                    && subscription.IsAccepted;
            }

            Log.Error("StrategyValueRequest - Invalid Subscription type: {0}", sub != null ? sub.GetType().Name : "<null>");
            return false;
        }

        /// <summary>
        /// Stops the subscription to the ticker in case no other subcription is active, if there are still other subscriptions active, it does nothing.
        /// </summary>
        /// <param name="subscription">Subscription to unsubscribe.</param>
        internal void Unsubscribe(ISubscription subscription, string requestReason)
        {
            // Composites are unsubscribed child by child through this same method.
            CompSubscription csub = subscription as CompSubscription;
            if (csub != null)
            {
                foreach (var child in csub.Subscriptions)
                {
                    Unsubscribe(child, requestReason);
                }
                return;
            }

            // A subscription without a security is logged and left untouched.
            var sec = subscription.Security;
            if (sec == null)
            {
                Log.Error("Null Security in unsubscription '{0}'", subscription.ShortDescription);
                return;
            }

            // Anything that is not a CompSubscription must be a Subscription here, or the cast
            // throws InvalidCastException.
            var sub = (Subscription)subscription;

            using (Safe.LockMulti(FeedDataMngr.SecuritiesSyncRoot, SyncRoot))
            {
                // Only subscriptions still owned by this manager are processed, and UnsetManager
                // runs before any other change.
                if (sub.Manager != this)
                    return;
                sub.UnsetManager();

                var target = (SubscriptionTarget)subscription.Target;

                target.RemoveSubscription(subscription);

                // We must only remove the target's subscription if there is no other subscription active to it
                var actives = target.ActiveSubscriptions;
                // While other holders remain, the server subscription stays alive and nothing else
                // changes.
                if (actives > 0)
                {
                    Log.Info("Unsubscribing '{0}' - Not sending unsubscription to server, there are still {1} subscriptions active", sub.ShortDescription, actives);
                    return;
                }

                // A target awaiting refresh is only marked cancelled: no unsubscription is sent,
                // and its data and pending entries stay as they are.
                var oldStatus = target.Status;
                target.Status = SubscriptionStatus.Cancelled;
                if (oldStatus == SubscriptionStatus.PendingRefresh)
                    return;

                // The unsubscription carries the target's type, symbol and exchange. With the
                // manager disabled it is not sent, but the local state below is still cleared.
                var req = new SubscriptionRequest();
                req.EntryType = subscription.Target.EntryType;
                req.Symbol = sec.Symbol;
                req.Exchange = sec.Exchange;
                req.ReqType = SubscriptionRequestType.Unsubscribe;
                if (_enabled)
                    SendMarketDataRequest(req, subscription.Target, 0, requestReason, SubscriptionSource.None);

                // Clear all data
                var entryType = subscription.Target.EntryType;
                target.Status = SubscriptionStatus.Cancelled;
                // Clears cached market data of this entry type on the UI security, so values from
                // the stopped feed do not remain.
                ClearSymbolData(subscription.Target.Security, entryType);

                var targetKey = tuple.Make(sec.Id, entryType);
                _snapshotsRequested.Remove(targetKey);
                // The server ends what the unsubscription names: a snapshot still due for the target's
                // request is a late arrival, no longer pending, and leaves the target cancelled.
                foreach (var id in _pendingRequestsById.Where(p => p.Value == target).Select(p => p.Key).ToList())
                    _pendingRequestsById.Remove(id);
                _pendingRequestsBySecIdAndType.Remove(targetKey);
                if (Log.HasInfo)
                    Log.Info("Unsubscribing '{0}' - Sending unsubscription to server", subscription.ShortDescription);
            }
        }
        
        /// <summary>
        /// With the manager disabled the whole list is skipped, unlike the single form, which still
        /// clears local state.
        /// </summary>
        internal void Unsubscribe(IEnumerable<ISubscription> subscriptions, string requestReason)
        {
            if (!_enabled)
                return;

            foreach (var subscription in subscriptions)
                Unsubscribe(subscription, requestReason);
        }

        internal SubscriptionStatus GetSubscriptionStatus(ISubscriptionTarget target)
        {
            // Any ISubscriptionTarget that is not a SubscriptionTarget makes this cast throw
            // InvalidCastException.
            return GetSubscriptionStatus((SubscriptionTarget)target);
        }

        private SubscriptionStatus GetSubscriptionStatus(SubscriptionTarget target)
        {
            return target.Status;
        }

        /// <summary>
        /// Returns the status of the subscription of a (security,mdEntryType) combination.
        /// </summary>
        internal SubscriptionStatus GetSubscriptionStatus(ISecurity security, LorraLin.Fix.MDEntryType mdEntryType)
        {
            // Pairs that were never subscribed return NeverRequested instead of a target status.
            var target = GetTarget(security, mdEntryType);
            if (target != null)
            {
                return GetSubscriptionStatus(target);
            }

            return SubscriptionStatus.NeverRequested;
        }

        /// <summary>
        /// Takes a plain lock on SyncRoot; a missing pair returns null.
        /// </summary>
        public ISubscriptionTarget GetTarget(ISecurity security, LorraLin.Fix.MDEntryType mdEntryType)
        {
            lock (SyncRoot)
            {
                var key = tuple.Make(security.Id, mdEntryType);
                return _targets.Get(key);
            }
        }

        /// <summary>
        /// Uses the same test as the batch path: structured text when the client is in binary mode
        /// or the revision check passes, FIX otherwise.
        /// </summary>
        private void SendMarketDataRequest(SubscriptionRequest req, ISubscriptionTarget target, int marketDepth, string requestReason, SubscriptionSource source)
        {
            if (_client.BinaryMode || ClientManager.RobotClient.ConnectedToIsRevisionNewerThan(MultiSubscribeVersion))
            {
                SendNewMarketDataRequest(req, target, req.ReqType, marketDepth, requestReason, source);
            }
            else
            {
                SendOldMarketDataRequest(req, target, marketDepth, requestReason, source);
            }
        }

        private void SendOldMarketDataRequest(SubscriptionRequest req, ISubscriptionTarget target, int marketDepth, string requestReason, SubscriptionSource source)
        {
            var mdReq = ClientManager.RobotClient.FixFactory.NewMarketDataRequest();
            // The MDReqID is the decimal request id; the reject and snapshot handlers parse it
            // back with uint.TryParse to find the pending target.
            mdReq.MDReqID = req.ReqId.ToString();
            mdReq.SubscriptionRequestType = req.ReqType;

            // Related Symbol Repeating Group
            var sym = mdReq.RelatedSyms.NewItem();
            sym.Symbol = req.Symbol;
            sym.SecurityExchange = req.Exchange;
            mdReq.RelatedSyms.Add(sym);

            var security = target.Security;
            var type = target.EntryType;

            // int.MinValue means the depth already on the request is kept, which is -1 by default;
            // SendMdRequest passes it on this path.
            if (marketDepth != int.MinValue)
                req.MarketDepth = marketDepth;

            // MustSendRequest measures the probe interval from this restart.
            _lastSentRequestSw = Stopwatch.StartNew();
            mdReq.MDEntryTypes.Clear();
            // Only the target's entry type is requested; the list is cleared first so no other
            // type goes with it.
            mdReq.MDEntryTypes.Add(type);
            // Through the session's server, as its other requests go (a simulated server answers it);
            // not in log analysis, whose simulated server would feed random data over the loaded file's.
            if (Config.Application.LogAnalysisMode) _fixClient.Sender.Send(mdReq);
            else _context.Get<IServer>().Send(mdReq);
            Log.Info("Requesting MD {3} {0} of '{1}' - '{4}' - id='{2}'", type, req.Symbol, req.ReqId, req.ReqType, requestReason);

            // Checked after sending: a sender that is not an adapter, with no transport or byte
            // sender, is logged as an error.
            if (_fixClient.Sender is not FixSenderAdapter)
            {
                if (_fixClient.TransportClient == null || _fixClient.TransportClient.ByteSender == null)
                    Log.Error("FixSenderAdapter is not assigned and FixClient.TransportClient or it's ByteSender are null.");
            }
        }

        /// <summary>
        /// Batched form: one MdRequests node with an MdRequest child per request, using the long
        /// field names and each request's own entry type and depth.
        /// </summary>
        private void SendNewMarketDataRequest(ICollection<SubscriptionRequest> reqs, string requestReason, SubscriptionSource source)
        {
            var sntm = new StructuredTextNessage();
            sntm.MsgNode.Name = "MdRequests";

            foreach (var req in reqs)
            {
                var reqNode = sntm.MsgNode.AddWithNoValue("MdRequest");
                reqNode.Set("reqId", req.ReqId);
                reqNode.Set("symbol", req.Symbol);
                reqNode.Set("reqType", ToBinaryReqType(req.ReqType));
                reqNode.Set("exchange", req.Exchange.ToSecurityExchangeString());
                reqNode.Set("entryType", ToBinaryEntryType(req.EntryType));
                reqNode.Set("depth", req.MarketDepth);

                using (Safe.LockInternal(SyncRoot))
                {
                }
            }

            // In binary mode the batch goes out through the binary sender.
            if (_client.BinaryMode)
            {
                _client.BinarySender.Send(sntm);
            }
            else
            {
                var msg = new EFMsgs.EFNotifyMsg(IxnoZa.Structures.NotifyCodes.MdRequests);
                msg.TextWithEquals = sntm.ToString();
            }
        }

        /// <summary>
        /// Single form of the structured text request. The target is registered by request id
        /// before the message is sent, so GetTargetByBinaryReqId can match a reply.
        /// </summary>
        private void SendNewMarketDataRequest(SubscriptionRequest req, ISubscriptionTarget target, LorraLin.Fix.SubscriptionRequestType reqType, int marketDepth, string requestReason, SubscriptionSource source)
        {
            var security = target.Security;
            var type = target.EntryType;

            var sntm = new StructuredTextNessage();
            sntm.MsgNode.Name = "MdRequest";
            // The revision only chooses the field names. Newer servers get short names plus an
            // optional source code; older ones get long names and no source.
            if (ClientManager.RobotClient.ConnectedToIsRevisionNewerThan(12052))
            {
                sntm.MsgNode.Set("reqId", req.ReqId);
                sntm.MsgNode.Set("sym", security.Symbol);
                sntm.MsgNode.Set("reqType", ToBinaryReqType(reqType));
                sntm.MsgNode.Set("exch", security.ExchangeString);
                sntm.MsgNode.Set("type", ToBinaryEntryType(type));
                sntm.MsgNode.Set("dep", marketDepth);
                if (source != SubscriptionSource.None)
                    sntm.MsgNode.Set("src", LorraLin.InterfaceServer.Core.Utils.ToSubscriptionSourceCode(source));
            }
            else
            {
                sntm.MsgNode.Set("reqId", req.ReqId);
                sntm.MsgNode.Set("symbol", security.Symbol);
                sntm.MsgNode.Set("reqType", ToBinaryReqType(reqType));
                sntm.MsgNode.Set("exchange", security.ExchangeString);
                sntm.MsgNode.Set("entryType", ToBinaryEntryType(type));
                sntm.MsgNode.Set("depth", marketDepth);
            }

            using (Safe.LockInternal(SyncRoot))
            {
                _targetsByBinaryReqId[req.ReqId] = target;
            }

            _lastSentRequestSw = Stopwatch.StartNew();
            Log.Info("Requesting MD {3} {0} of '{1}' - '{4}' - id='{2}'", type, req.Symbol, req.ReqId, req.ReqType, requestReason);
            _client.Sender.Send(sntm);
        }

        /// <summary>
        /// Maps request types to their wire strings; unknown values are logged and sent as their
        /// enum name.
        /// </summary>
        private string ToBinaryReqType(SubscriptionRequestType reqType)
        {
            switch (reqType)
            {
                default:
                    Log.Error("Unknown SubscriptionRequestType '{0}'", reqType);
                    return reqType.ToString();
                case SubscriptionRequestType.Subscribe:
                    return "Sub";
                case SubscriptionRequestType.Snapshot:
                    return "Snap";
                case SubscriptionRequestType.Unsubscribe:
                    return "Unsub";
            }
        }

        /// <summary>
        /// Maps entry types to the server's names, for example MarketOnCloseME becomes ClosingPx
        /// and PriorSettlementPrice becomes SettlementPx. Unknown types are logged and sent as
        /// their enum name.
        /// </summary>
        private string ToBinaryEntryType(LorraLin.Fix.MDEntryType entryType)
        {
            switch (entryType)
            {
                default:
                    Log.Error("Unknown MDEntryType '{0}'", entryType);
                    return entryType.ToString();
                case MDEntryType.Bid:
                    return "Bid";
                case MDEntryType.Offer:
                    return "Offer";
                case MDEntryType.Trade:
                    return "Trade";
                case MDEntryType.ImbalanceVolume:
                    return "Imbalance";
                case MDEntryType.Index:
                    return "IndexPx";
                case MDEntryType.InstrumentState:
                    return "InstrumentState";
                case MDEntryType.PriorSettlementPrice:
                    return "SettlementPx";
                case MDEntryType.OpenPrice:
                    return "OpeningPx";
                case MDEntryType.MarketOnCloseME:
                    return "ClosingPx";
                case MDEntryType.SessionLow:
                    return "TradingSessionLowPx";
                case MDEntryType.SessionHigh:
                    return "TradingSessionHighPx";
            }
        }

        /// <summary>
        /// Splits the subscription into multiple ones based on the MDEntryType, also removing unwanted MDEntryTypes.
        /// </summary>
        /// <param name="subscription">The subscription to split.</param>
        /// <param name="types">The types of MDEntry to keep.</param>
        /// <returns>The splitted subscriptions.</returns>
        internal ISubscription SplitSubscription(ISubscription subscription, params MDEntryType[] types)
        {
            // Flattens nested composites, keeps the leaf subscriptions whose entry type is listed
            // in depth-first order, and reuses them inside a new CompSubscription. Example: {Bid,
            // Trade, {Offer}} with types Bid and Offer gives {Bid, Offer}.
            var results = new List<ISubscription>();
            SplitSubscription(results, subscription, types);
            return new CompSubscription(results);
        }

        internal void AddSubscriptionWaitHandle(ISubscriptionTarget targetInt, EventWaitHandle e)
        {
            // SetSubscriptionTargetAccepted sets and then clears these handles, so a handle added
            // after the target was accepted waits until the next acceptance.
            lock (SyncRoot)
            {
                var target = (SubscriptionTarget)targetInt;
                target.WaitHandles.Add(e);
            }
        }

        internal void AddReceiver(FixReceiver receiver)
        {
            // FIX receivers deliver request rejects and security status messages to the handlers
            // below.
            receiver.MarketDataRequestReject += OnMarketDataRequestReject;
            receiver.SecurityStatus += OnSecurityStatus;
        }

        internal void AddReceiver(IntReceiver receiver)
        {
            // Structured text receivers deliver MdReqReject messages to OnMdReqReject.
            receiver.AddStructuredTextMessageCallback("MdReqReject", OnMdReqReject);
        }


        internal void SendDoubleCheckSubscriptionRequest(ISecurity sec, MDEntryType type, int marketDepth, string requestReason, SubscriptionSource source)
        {
            // Sends a fresh subscribe for a standalone target that is not in _targets and is
            // already marked Requesting. Its id is registered as pending, so the reply accepts
            // this standalone target rather than the shared one.
            var req = BuildMarketDataRequest(sec, SubscriptionRequestType.Subscribe, type);
            var target = new SubscriptionTarget
            {
                EntryType = type,
                Status = SubscriptionStatus.Requesting,
                Security = sec,
                ReqId = req.ReqId
            };

            SendMarketDataRequest(req, target, marketDepth, requestReason, source);

            _pendingRequestsById[req.ReqId] = target;
        }

        internal void SetSubscriptionTargetAccepted(ISubscriptionTarget target)
        {
            if (target is not SubscriptionTarget subTarget)
            {
                Log.Error("{0}.SetSubscriptionTargetAccepted() can't cast target of type '{1}' to {2}", nameof(SubscriptionManager), target is not null ? target.GetType().FullName : "<null>", nameof(SubscriptionTarget));
                return;
            }

            // The status is set first, so TargetAccepted listeners and notified subscriptions see
            // Accepted. Then the live subscriptions are notified, the wait handles are released,
            // and the list is emptied so each handle fires only once.
            subTarget.Status = SubscriptionStatus.Accepted;
            TargetAccepted?.Invoke(target.Security, subTarget);

            foreach (var sub in target.Subscriptions)
                sub.NotifyStatusUpdated(sub);
            foreach (var e in target.WaitHandles)
                e.Set();
            target.WaitHandles.Clear();
        }

        internal ISubscriptionTarget GetTargetByBinaryReqId(uint reqId)
        {
            using (Safe.LockInternal(SyncRoot))
            {
                // Unknown ids return null.
                if (_targetsByBinaryReqId.TryGetValue(reqId, out var target))
                    return target;
            }
            return null;
        }

        internal void FlagActieSubscriptionsAsPendingRefresh()
        {
            using (Safe.Lock(SyncRoot))
            {
                // Moves every accepted target to PendingRefresh so the refresh methods resend
                // them; targets in other states are untouched.
                foreach (var kvp in _targets)
                {
                    var target = kvp.Value;
                    if (target.Status == SubscriptionStatus.Accepted)
                        target.Status = SubscriptionStatus.PendingRefresh;
                }
            }
        }

        /// <summary>
        /// For a pending id, the target leaves both pending maps and the snapshot record and
        /// becomes PendingRefresh, and one refresh is scheduled unless another is already queued.
        /// Unknown ids skip that part but are still counted and logged.
        /// </summary>
        private void OnRejectMdRequest(uint reqId, string rejectReason, string clientNAme)
        {
            // Set status to PendingRefresh so that the subscription will be restored when convenient
            if (_mdRejectionRetryInterval != TimeSpan.MinValue && _pendingRequestsById.TryGetValue(reqId, out var target))
            {
                var sec = target.Security;

                // We might queue the subscription refresh. We don't want to overwhelm the server
                if (_refreshSubEvent == null)
                {
                    // Schedules the scheduler form of RefreshSingleSubscription after the retry
                    // interval, with no user data.
                    _refreshSubEvent = Utils.Scheduler.AddTimeSpan(_mdRejectionRetryInterval, RefreshSingleSubscription, null);
                }

                var key = tuple.Make(sec.Id, target.EntryType);
                using (Safe.Lock(SyncRoot))
                {
                    _snapshotsRequested.Remove(key);
                    _pendingRequestsById.Remove(reqId);
                    _pendingRequestsBySecIdAndType.Remove(key);
                    // PendingRefresh makes the target eligible for both refresh methods and stops
                    // Subscribe from treating it as cancelled.
                    target.Status = SubscriptionStatus.PendingRefresh;
                }
            }

            var message = $"MD Sub - Rejected: {rejectReason} - Will request again in {LorraLin.Common.Print.PrintTime(_mdRejectionRetryInterval)} (MDReqID={reqId}   Client name={clientNAme})";
            // Example: the 11th reject since sending was last re-enabled makes rejectCount 11,
            // which is above 10. If sending was on, it stops and the warning says so; later
            // rejects only log.
            var rejectCount = Interlocked.Increment(ref _numMdRejectsWithoutAccept);
            if (rejectCount > 10 && _sendRequests)
            {
                _sendRequests = false;
                message += ". NEW requests won't be sent until one is accepted.";
            }
            Log.Warning(message);
            // The same warning is also passed to the feedback channel taken from the registry.
            var feedback = _context.Get<LorraLin.Logging.IFeedbackChannel>();
            feedback.ForceLogMessage(LorraLin.Logging.Log.Level.Warning, message);
        }

        private void OnMarketDataRequestReject(object sender, MessageEventArgs<IMarketDataRequestReject> e)
        {
            var reject = e.Message;
            // The sender must be an IFixClient. An MDReqID that is not a decimal uint is logged
            // and dropped.
            var fixClient = (LorraLin.Fix.IFixClient)sender;
            uint reqId;
            if (uint.TryParse(reject.MDReqID, out reqId))
            {
                OnRejectMdRequest(reqId, e.Message.Text, fixClient.Name);
            }
            else
            {
                Log.Error("MD Sub - Can't parse MarketDataRequestReject MDReqID '{0}' to an int", reject.MDReqID);
            }
        }

        private void OnMdReqReject(object sender, StructuredTextNessage msg)
        {
            // The sender must be an EFFixClient; the reject carries the id in Id and the reason in
            // Reason.
            var client = (EFFixClient)sender;
            var node = msg.MsgNode;
            var reqId = node.GetUInt("Id");
            var rejectReason = node.GetString("Reason");

            OnRejectMdRequest(reqId, rejectReason, client.Name);
        }

        /// <summary>
        /// The key is (security id, entry type); reqId only seeds a newly created target.
        /// </summary>
        private SubscriptionTarget GetOrCreateSubscriptionTarget(ISecurity sec, LorraLin.Fix.MDEntryType type, uint reqId)
        {
            var key = tuple.Make(sec.Id, type);
            SubscriptionTarget target;
            using (Safe.Lock(SyncRoot))
            {
                if (!_targets.TryGetValue(key, out target))
                {
                    target = new SubscriptionTarget { EntryType = type, Security = sec, ReqId = reqId };
                    _targets.Add(key, target);
                }
            }
            return target;
        }

        private void ClearSymbolData(ISecurity sec, MDEntryType entryType)
        {
            if (Log.HasTrace)
                Log.Trace("Clearing symbol data for '{0}'", sec.Symbol);

            // Only securities that have a UI counterpart get cleared.
            var security = FeedDataMngr.GetUiSecurity(sec);
            if (security != null)
            {
                security.Clear(entryType);
            }
        }

        /// <summary>
        /// Matches a snapshot to its pending target by MDReqID. An unparseable id returns Error,
        /// and an id no longer pending returns Cancelled, which covers replies that arrive after
        /// unsubscription. A first reply accepts the target, drops its pending entries, releases
        /// waiters and re-enables sending. A reply for an accepted target is only logged.
        /// </summary>
        public SubscriptionStatus OnMarketDataSnapshot(object sender, MessageEventArgs<IMarketDataSnapshot> e)
        {
            var snap = e.Message;
            uint reqId;
            if (!uint.TryParse(snap.MDReqID, out reqId))
            {
                Log.Error("Can't parse MD Snapshot MDReqID='{0}' to an uint: {1}", snap.MDReqID, snap);
                return SubscriptionStatus.Error;
            }

            SubscriptionTarget target;
            using (Safe.Lock(SyncRoot))
            {
                // The lookup takes SyncRoot; the status changes that follow happen outside it.
                if (!_pendingRequestsById.TryGetValue(reqId, out target))
                    return SubscriptionStatus.Cancelled;
            }

            var reqType = snap.FieldSet.GetIntEnum(FieldTag.SubscriptionRequestType, SubscriptionRequestType.Subscribe);

            // The status before this reply is returned, for example Requesting for a first reply,
            // so callers can tell a first answer from a repeated one.
            var prevStatus = target.Status;

            switch (target.Status)
            {
                case SubscriptionStatus.Cancelled:
                case SubscriptionStatus.Requesting:
                case SubscriptionStatus.PendingRefresh:
                    FeedDataMngr.SubscriptionManager.SetSubscriptionTargetAccepted(target);
                    _pendingRequestsById.Remove(reqId);
                    _pendingRequestsBySecIdAndType.Remove(tuple.Make(target.Security.Id, target.EntryType));
                    foreach (var sub in target.Subscriptions)
                        sub.NotifyStatusUpdated(sub);
                    foreach (var e2 in target.WaitHandles)
                        e2.Set();
                    target.WaitHandles.Clear();
                    // If sending was paused, this resets the reject counter and resends every
                    // PendingRefresh target.
                    EnableSendRequests();
                    break;
                default:
                    Log.Error("MD request ({0}) '{1}' was already responded. prevStatus={2}: {3}", target.EntryType, snap.MDReqID, target.Status, snap);
                    break;
            }

            return prevStatus;
        }

        public void EnableSendRequests()
        {
            // Acts only on the change from paused to active: it resets the reject counter and
            // sends every target awaiting refresh.
            if (!_sendRequests)
            {
                _sendRequests = true;
                Interlocked.Exchange(ref _numMdRejectsWithoutAccept, 0);
                Log.Info("MD Sub - Subscriptions ENABLED");
                RefreshAllSubscriptions();
            }
        }

        private void OnSecurityStatus(object sender, MessageEventArgs<ISecurityStatus> e)
        {
            using (Safe.Lock(SyncRoot))
            {
                var status = e.Message;
                var reqIdText = status.FieldSet.GetString(FieldTag.MDReqID);
                // Security status messages without an MDReqID are ignored.
                if (reqIdText == null)
                    return;

                uint reqId;
                if (!uint.TryParse(reqIdText, out reqId))
                {
                    Log.Error("Can't parse SecurityStatus MDReqID='{0}' to an uint: {1}", reqIdText, status);
                    return;
                }

                // Any parseable id re-enables sending, even one that is no longer pending.
                EnableSendRequests();

                SubscriptionTarget target;
                if (!_pendingRequestsById.TryGetValue(reqId, out target))
                    return;

                _pendingRequestsById.Remove(reqId);
                // Only Cancelled or Requesting targets are accepted here. A PendingRefresh target
                // loses its id entry but keeps its status.
                if (target.Status == SubscriptionStatus.Cancelled || target.Status == SubscriptionStatus.Requesting)
                {
                    SetSubscriptionTargetAccepted(target);
                }
            }
        }

        // refresh all subscriptions in status of PendingRefresh
        private void RefreshAllSubscriptions()
        {
            // Each PendingRefresh target is sent under a new id and only then marked Requesting.
            // The order matters because SendMdRequest skips targets already in Requesting.
            using (Safe.Lock(SyncRoot))
            {
                foreach (var kvp in _targets)
                {
                    var target = kvp.Value;
                    if (target.Status == SubscriptionStatus.PendingRefresh)
                    {
                        // Key.Second is the entry type half of the (security id, entry type) key.
                        SendMdRequest(kvp.Key.Second, kvp.Value, "Refreshing all subscriptions", kvp.Value.Source);
                        target.Status = SubscriptionStatus.Requesting;
                    }
                }
            }
        }

        // refresh a single subscription in status of PendingRefresh
        public void RefreshSingleSubscription()
        {
            using (Safe.Lock(SyncRoot))
            {
                // Spreads retries across targets by starting from a random position, so the same
                // target is not always resent first.
                var random = new Random();
                // Random.Next(Count) gives 0 to Count-1. With no targets it returns 0 and both
                // loops do nothing.
                var ct = random.Next(_targets.Count);

                // first pick somewhat randomly
                foreach (var kvp in _targets)
                {
                    var target = kvp.Value;
                    // The first PendingRefresh target at or after the random position is sent.
                    // Example: five targets, ct 2, PendingRefresh at positions 1 and 3 gives
                    // position 3.
                    if (ct <= 0 && target.Status == SubscriptionStatus.PendingRefresh)
                    {
                        SendMdRequest(kvp.Key.Second, target, "Refreshing single random subscription", kvp.Value.Source);
                        target.Status = SubscriptionStatus.Requesting;
                        return;
                    }
                    ct--;
                }

                // then pick any subscription with PendingRefresh
                foreach (var kvp in _targets)
                {
                    var target = kvp.Value;
                    if (target.Status == SubscriptionStatus.PendingRefresh)
                    {
                        SendMdRequest(kvp.Key.Second, kvp.Value, "Refreshing single remaining subscription", kvp.Value.Source);
                        return;
                    }
                }
            }
        }

        public void RefreshSingleSubscription(object sender, object userData)
        {
            // Clearing the handle first lets a later reject schedule another refresh.
            _refreshSubEvent = null;
            RefreshSingleSubscription();
        }

        private void SendMdRequest(LorraLin.Fix.MDEntryType type, SubscriptionTarget target, string requestReason, SubscriptionSource source)
        {
            // Targets already Requesting or in Error are skipped, as are targets without a
            // security.
            switch (target.Status)
            {
                case SubscriptionStatus.Requesting:
                case SubscriptionStatus.Error:
                    return;
            }

            var sec = target.Security;
            if (sec == null)
                return;

            var req = BuildMarketDataRequest(sec, SubscriptionRequestType.Subscribe, type);
            // The new id is registered as pending before the send, so a reply can be matched to
            // this target.
            _pendingRequestsById[req.ReqId] = target;

            if (ClientManager.RobotClient.BinaryMode)
            {
                // On the binary path the depth is 0 for trades and 1 for everything else. The FIX
                // path passes int.MinValue to keep the request's default depth.
                int marketDepth = type == MDEntryType.Trade ? 0 : 1;
                SendNewMarketDataRequest(req, target, req.ReqType, marketDepth, requestReason, source);
            }
            else
            {
                SendMarketDataRequest(req, target, int.MinValue, requestReason, source);
            }
        }

        /// <summary>
        /// Fills in type, symbol, exchange and a fresh id; entry type and depth are left for
        /// callers to set where they need them.
        /// </summary>
        private SubscriptionRequest BuildMarketDataRequest(ISecurity security, SubscriptionRequestType reqType, LorraLin.Fix.MDEntryType type)
        {
            var req = new SubscriptionRequest();
            req.ReqType = reqType;
            req.Symbol = security.Symbol;
            req.Exchange = security.Exchange;

            // Ids start at 1. After int.MaxValue the counter wraps negative, and the uint cast
            // continues the sequence at 2147483648.
            req.ReqId = (uint)Interlocked.Increment(ref _binaryMdReqId);
            return req;
        }

        private void SplitSubscription(IList<ISubscription> list, ISubscription subscription, params MDEntryType[] types)
        {
            // A top-level leaf is kept if its type is listed; a leaf with a null target is logged
            // and skipped.
            var csub = subscription as CompSubscription;
            if (csub != null)
            {
                SplitSubscription(list, csub.Subscriptions, subscription, types);
                return;
            }

            if (subscription.Target == null)
            {
                Log.Warning("Null Target in child ISubscription '{0}'", subscription);
                return;
            }
            if (types.Contains(subscription.Target.EntryType))
                list.Add(subscription);
        }

        /// <summary>
        /// The nested walk also skips leaves whose entry type is Empty, and logs the composite they
        /// came from.
        /// </summary>
        private void SplitSubscription(IList<ISubscription> list, IEnumerable<ISubscription> subscriptions, ISubscription parent, params MDEntryType[] types)
        {
            foreach (var subscription in subscriptions)
            {
                var csub = subscription as CompSubscription;
                if (csub != null)
                {
                    SplitSubscription(list, csub.Subscriptions, subscription, types);
                    continue;
                }

                if (subscription.Target == null)
                {
                    Log.Warning("Null Target in child ISubscription '{0}' of '{1}'", subscription, parent);
                    continue;
                }

                if (subscription.Target.EntryType == MDEntryType.Empty)
                {
                    Log.Warning("Undefined EntryType in child ISubscription '{0}' of '{1}'", subscription, parent);
                    continue;
                }

                if (types.Contains(subscription.Target.EntryType))
                    list.Add(subscription);
            }
        }

        private void OnUpToDate(bool upToDate)
        {
            // Only the change to up to date triggers a refresh, and it resends one target.
            if (!upToDate)
                return;

            RefreshSingleSubscription();
        }

        /// <summary>
        /// Shared state of one (security, entry type) server subscription: its status, last request
        /// id and source, the holders' subscriptions, and wait handles released on acceptance.
        /// </summary>
        internal class SubscriptionTarget : ISubscriptionTarget
        {
            /// <summary>
            /// uint.MaxValue marks a target created without a request id.
            /// </summary>
            private uint _reqId = uint.MaxValue;

            public SubscriptionTarget()
            {
            }

            public uint ReqId
            {
                get { return _reqId; }
                set { _reqId = value; }
            }

            public ISecurity Security { get; set; }

            /// <summary>
            /// The status of the subscription with the server
            /// </summary>
            public SubscriptionStatus Status { get; set; } = SubscriptionStatus.Cancelled;

            public LorraLin.Fix.MDEntryType EntryType { get; set; }

            /// <summary>
            /// Returns the symbol plus the status, or a placeholder when the security is null.
            /// </summary>
            public string ShortDescription
            {
                get
                {
                    var sec = Security;
                    if (sec != null)
                        return sec.Symbol + " Status=" + Status;
                    else
                        return "[Subscription Security=<null>] Status=" + Status;
                }
            }

            /// <summary>
            /// Counts every stored reference, including ones whose subscription has been collected;
            /// Subscriptions returns only the live ones. Unsubscribe uses this count to decide
            /// whether to cancel on the server.
            /// </summary>
            public int ActiveSubscriptions
            {
                get { return _subscriptions.Count; }
            }

            /// <summary>
            /// Stores weak references, so a target does not keep a subscription object reachable.
            /// </summary>
            private List<WeakReference> _subscriptions = new List<WeakReference>();
            /// <summary>
            /// Builds a fresh list of live subscriptions on each call.
            /// </summary>
            public List<ISubscription> Subscriptions
            {
                get
                {
                    var result = new List<ISubscription>(_subscriptions.Count);
                    foreach (var wr in _subscriptions)
                    {
                        var sub = wr.Target;
                        if (wr.IsAlive && sub != null)
                            result.Add((ISubscription)sub);
                    }
                    return result;
                }
            }

            public void AddSubscription(ISubscription sub)
            {
                lock (_subscriptions)
                {
                    _subscriptions.Add(new WeakReference(sub));
                }
            }

            /// <summary>
            /// Removes every entry that points at sub, scanning backwards so RemoveAt does not
            /// shift indices that have not been visited yet. Returns whether any entry was found.
            /// </summary>
            public bool RemoveSubscription(ISubscription sub)
            {
                bool result = false;
                lock (_subscriptions)
                {
                    int c = _subscriptions.Count;
                    for (int i = c - 1; i >= 0; --i)
                    {
                        if (sub == _subscriptions[i].Target)
                        {
                            _subscriptions.RemoveAt(i);
                            result = true;
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// AddSubscriptionWaitHandle fills this list; it is emptied after the handles are set
            /// on acceptance.
            /// </summary>
            public List<EventWaitHandle> WaitHandles { get; } = [];

            /// <summary>
            /// Source recorded when the target was requested; both refresh paths reuse it.
            /// </summary>
            public SubscriptionSource Source { get; set; }

            public override string ToString()
            {
                // Reads Security.ShortDesc, so a target with a null Security throws here.
                return $"{EntryType} of {Security.ShortDesc}: {Status}";
            }
        }

        /// <summary>
        /// Plain data for one outgoing request; MarketDepth stays -1 until a caller sets it.
        /// </summary>
        internal class SubscriptionRequest
        {
            public uint ReqId;
            public string Symbol;
            public LorraLin.Fix.MDEntryType EntryType;
            public LorraLin.Fix.Exchange Exchange;
            public LorraLin.Fix.SubscriptionRequestType ReqType;
            public int MarketDepth = -1;
        }
        /// <summary>
        /// Tested with a bitwise and. CallbackEventsIfAlreadySubscribed replays trade events for
        /// targets that are already accepted.
        /// </summary>
        internal enum SubscribeOptions
        {
            None = 0,
            CallbackEventsIfAlreadySubscribed = 1
        }
    }
}
