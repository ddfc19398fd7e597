/*
 * Holds one feed subscription per market-data entry type in Types for each of a set of securities,
 * bundling each security's subscriptions into a CompSubscription keyed by that security. Adding or
 * removing a type subscribes or unsubscribes that type for every security already held, and
 * subscribing a security subscribes it for every current type, so the dictionary tracks securities
 * crossed with types. The Trade, BidsUpdated and AsksUpdated events are relayed: when the first
 * handler attaches, the combined delegate is hooked onto every held UI security, and when the last
 * handler leaves it is unhooked again. The add, remove and subscribe paths lock on the instance
 * through Safe.Lock; the Unsubscribe family and HasSecurity do not. SubscribeReason and Source are
 * passed to the feed manager on each call, so they should be set before subscribing.
 */
using LorraLin.Fix;
using LorraLin.Common.Utils;
using System.Collections.Generic;
using LorraLin.Common.UI;
using System.ComponentModel;
using LorraLin.Common.Containers;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core.Feeding {
    using Logging;
    using Common;
    using System;
    using System.Linq;
    using System.Threading;

    class SubscriptionSet {
        /// <summary>
        /// AddType refuses types already in the list, so each type added through it appears once.
        /// </summary>
        private List<MDEntryType> _types = new List<MDEntryType>();
        /// <summary>
        /// One CompSubscription per security, holding that security's per-type subscriptions;
        /// HasSecurity, RemoveType and the Unsubscribe overloads all look securities up here.
        /// </summary>
        Dictionary<ISecurity, CompSubscription> _subscriptions = new Dictionary<ISecurity, CompSubscription>();
        /// <summary>
        /// Prefix for the reason strings given to the feed manager, suffixed with ': +type', ':
        /// +sec', ': -type' and so on to show which call made or dropped a subscription.
        /// </summary>
        string _subscribeReason = "SubscriptionSet";
        SubscriptionSource _source;

        public SubscriptionSet()
        {
        }

        /// <summary>
        /// Runs on the finalizer thread. If securities are still held, it logs a warning listing
        /// their symbols before UnsubscribeAll releases them.
        /// </summary>
        ~SubscriptionSet()
        {
            if( _subscriptions.Count != 0 ) {
                Log.Warning("SubscriptionSet was not manually released. Securities remaining: " + _subscriptions.Keys.PrintEnumerable(", ", delegate(ISecurity sec) { return sec.Symbol; }));
            }

            UnsubscribeAll();
        }

        /// <summary>
        /// Handlers live in the private _trade delegate. Only the change from no handlers to some
        /// calls UpdateAllCallbacks, which hooks the combined delegate onto every held UI security.
        /// </summary>
        public event Deleg<IUiSecurity, UiTrade> Trade {
            add {
                using( Safe.Lock(this) ) {
                    bool updateAll = _trade == null;
                    _trade += value;
                    if( updateAll ) {
                        UpdateAllCallbacks();
                    }
                }
            }
            remove {
                using( Safe.Lock(this) ) {
                    // The combined delegate from before the removal is kept because that instance
                    // is the one attached to the securities. Once the last handler is gone,
                    // RemoveTradeCallbacks detaches that old instance.
                    var oldTrade = _trade;
                    _trade -= value;
                    if( _trade == null ) {
                        RemoveTradeCallbacks(oldTrade);
                    }
                }
            }
        }
        private event Deleg<IUiSecurity, UiTrade> _trade;

        /// <summary>
        /// Same add and remove pattern as Trade, applied to bid-side book updates through
        /// _bidsUpdated.
        /// </summary>
        public event Deleg<IUiSecurity, BindingList<UiOffer>> BidsUpdated {
            add {
                using( Safe.Lock(this) ) {
                    bool updateAll = _bidsUpdated == null;
                    _bidsUpdated += value;
                    if( updateAll ) {
                        UpdateAllCallbacks();
                    }
                }
            }
            remove {
                using( Safe.Lock(this) ) {
                    var oldBidsUpdated = _bidsUpdated;
                    _bidsUpdated -= value;
                    if( _bidsUpdated == null ) {
                        RemoveBidsUpdatedCallbacks(oldBidsUpdated);
                    }
                }
            }
        }
        private event Deleg<IUiSecurity, BindingList<UiOffer>> _bidsUpdated;

        /// <summary>
        /// Same add and remove pattern as Trade, applied to ask-side book updates through
        /// _asksUpdated.
        /// </summary>
        public event Deleg<IUiSecurity, BindingList<UiOffer>> AsksUpdated {
            add {
                using( Safe.Lock(this) ) {
                    bool updateAll = _asksUpdated == null;
                    _asksUpdated += value;
                    if( updateAll ) {
                        UpdateAllCallbacks();
                    }
                }
            }
            remove {
                using( Safe.Lock(this) ) {
                    var oldAsksUpdated = _asksUpdated;
                    _asksUpdated -= value;
                    if( _asksUpdated == null ) {
                        RemoveAsksUpdatedCallbacks(oldAsksUpdated);
                    }
                }
            }
        }
        private event Deleg<IUiSecurity, BindingList<UiOffer>> _asksUpdated;

        /// <summary>
        /// Maps each held security to its UI security through FeedDataMngr and collects them into a
        /// new list, so callers iterate a snapshot rather than the dictionary.
        /// </summary>
        protected IEnumerable<IUiSecurity> Securities {
            get {
                List<IUiSecurity> securities = new List<IUiSecurity>();
                foreach( var sec in _subscriptions.Keys ) {
                    IUiSecurity uiSec = FeedDataMngr.GetUiSecurity(sec);
                    securities.Add(uiSec);
                }
                return securities;
            }
        }

        /// <summary>
        /// Returns the live list. Adding to it directly skips AddType, so held securities would not
        /// get subscribed for the new type.
        /// </summary>
        public List<MDEntryType> Types {
            get {
                return _types;
            }
        }

        public string SubscribeReason {
            get {
                return _subscribeReason;
            }
            set {
                _subscribeReason = value;
            }
        }

        public SubscriptionSource Source {
            get {
                return _source;
            }
            set {
                _source = value;
            }
        }

        /// <summary>
        /// Subscribes the new type for every held security and appends the result to that
        /// security's composite; a set holding 3 securities makes 3 feed subscriptions here.
        /// </summary>
        public void AddType( MDEntryType type )
        {
            using( Safe.Lock(this) ) {
                // A duplicate type is logged as an error and nothing changes.
                if( _types.Contains(type) ) {
                    Log.Error("Error adding type '{0}' to SubscriptionSet. It was already present.", type);
                    return;
                }
                _types.Add(type);

                foreach( var pair in _subscriptions ) {
                    var sub = FeedDataMngr.SubscriptionManager.Subscribe(pair.Key, _subscribeReason + ": +type", _source, type);
                    pair.Value.AddSubscription(sub);
                }
            }
        }

        public bool HasType( MDEntryType type )
        {
            using( Safe.Lock(this) ) {
                return _types.Contains(type);
            }
        }

        /// <summary>
        /// Finds each security's subscription for the type by asking the feed manager for its
        /// target and matching that target inside the CompSubscription. A missing target or
        /// subscription is logged and that security skipped, while the type stays removed from
        /// Types.
        /// </summary>
        public void RemoveType( MDEntryType type )
        {
            using( Safe.Lock(this) ) {
                if( !_types.Contains(type) ) {
                    Log.Error("Error removing type '{0}' from SubscriptionSet. It was not present.", type);
                    return;
                }
                _types.Remove(type);

                foreach( var pair in _subscriptions ) {
                    ISubscriptionTarget tgt = FeedDataMngr.SubscriptionManager.GetTarget(pair.Key, type);
                    if( tgt == null ) {
                        Log.Error("Target for type  '{0}' not found for '{1}'", type, pair.Key.ShortDesc);
                        continue;
                    }
                    var sub = pair.Value.GetSubscription(pair.Key, tgt);
                    if( sub == null ) {
                        Log.Error("Subscription for target '{0}' not found on CompSubscription for '{1}'", tgt.ShortDescription, pair.Key.ShortDesc);
                        continue;
                    }
                    // The subscription is taken out of the composite before the feed unsubscribe,
                    // so the composite no longer refers to a released subscription.
                    pair.Value.RemoveSubscription(sub);
                    FeedDataMngr.SubscriptionManager.Unsubscribe(sub, _subscribeReason + ": -type");
                }
            }
        }

        /// <summary>
        /// Adds the types one at a time, so a duplicate in the array is logged and skipped without
        /// stopping the rest.
        /// </summary>
        public void AddType( params MDEntryType[] types )
        {
            foreach( var type in types ) {
                AddType(type);
            }
        }

        /// <summary>
        /// Makes one feed subscription per current type. With Types empty, the security is still
        /// recorded, with an empty CompSubscription.
        /// </summary>
        public ISubscription Subscribe( ISecurity security )
        {
            using( Safe.Lock(this) ) {
                List<ISubscription> subscriptions = new List<ISubscription>();
                foreach( MDEntryType type in _types ) {
                    var sub = FeedDataMngr.SubscriptionManager.Subscribe(security, _subscribeReason + ": +sec", Source, type);
                    subscriptions.Add(sub);
                }
                var compSub = UpdateOrCreateCompSubscription(security, subscriptions);
                return compSub;
            }
        }

        /// <summary>
        /// A security seen before keeps its existing CompSubscription, which gains only
        /// subscriptions it does not already contain; duplicates are logged as warnings.
        /// Subscribing the same security twice therefore returns the same composite.
        /// </summary>
        private CompSubscription UpdateOrCreateCompSubscription( ISecurity security, List<ISubscription> subscriptions )
        {
            CompSubscription compSub;
            if( !_subscriptions.TryGetValue(security, out compSub) ) {
                compSub = new CompSubscription(subscriptions);
                _subscriptions[security] = compSub;
            }
            else {
                foreach( ISubscription sub in subscriptions ) {
                    if( !compSub.Contains(sub) ) {
                        compSub.AddSubscription(sub);
                    }
                    else {
                        Log.Warning("Tried adding subscription '{0}' twice to SubscriptionSet of '{1}'", sub.ShortDescription, security.ShortDesc);
                    }
                }
            }
            return compSub;
        }

        /// <summary>
        /// Returns a new root CompSubscription that wraps each security's composite. The
        /// per-security composites are what _subscriptions stores; the root is only handed to the
        /// caller.
        /// </summary>
        public ISubscription Subscribe( IEnumerable<ISecurity> securities )
        {
            using( Safe.Lock(this) ) {
                CompSubscription rootSub = new CompSubscription();
                foreach( ISecurity security in securities ) {
                    List<ISubscription> subscriptions = new List<ISubscription>();
                    foreach( MDEntryType type in _types ) {
                        var sub = FeedDataMngr.SubscriptionManager.Subscribe(security, _subscribeReason + ": +secs", Source, type);
                        ISubscriptionTarget target = FeedDataMngr.SubscriptionManager.GetTarget(security, type);
                        subscriptions.Add(sub);
                    }
                    var compSub = UpdateOrCreateCompSubscription(security, subscriptions);
                    rootSub.AddSubscription(compSub);
                }
                return rootSub;
            }
        }

        /// <summary>
        /// Resolves the symbol through FeedDataMngr; an unknown symbol yields null and subscribes
        /// nothing.
        /// </summary>
        public ISubscription Subscribe( string symbol )
        {
            var sec = FeedDataMngr.GetSecurityBySymbol(symbol);
            if( sec != null ) {
                return Subscribe(sec);
            }

            return null;
        }

        /// <summary>
        /// While the subscription is still Requesting, blocks for up to 10000 ms (10 s) on its wait
        /// handle and throws TimeoutException if it is not signalled. It then wires the relayed
        /// events onto the symbol's UI security.
        /// </summary>
        public ISubscription SubscribeSync( string symbol )
        {
            ISubscription sub = Subscribe(symbol);

            if( sub.Status == SubscriptionStatus.Requesting ) {
                Log.Trace("Blocking, waiting for security '{0}' subscription", symbol);
                WaitHandle waitHandle = sub.SubscriptionWaitHandle;
                bool subscribed = waitHandle.WaitOne(10000);
                if( !subscribed ) {
                    throw new TimeoutException(string.Format("Error waiting for subscription of '{0}'. Timed out after {1}s", sub.ShortDescription, 10d));
                }
                Log.Trace("Unblocking, security '{0}' subscription received", symbol);
            }

            AddCallbacks(symbol);

            return sub;
        }

        public IEnumerable<ISubscription> Subscribe( IEnumerable<string> symbols )
        {
            List<ISubscription> subs = new List<ISubscription>();
            List<string> problemSymbols = new List<string>();
            List<ISubscription> waitForSubs = new List<ISubscription>();

            foreach( var symbol in symbols ) {
                foreach( MDEntryType type in _types ) {
                    var sub = Subscribe(symbol);
                    waitForSubs.Add(sub);
                }
            }

            return waitForSubs;
        }

        public bool HasSecurity( ISecurity security )
        {
            return _subscriptions.ContainsKey(security);
        }

        /// <summary>
        /// ToList takes a snapshot of the securities first, because the overload it calls removes
        /// entries from _subscriptions while looping. The final Clear drops any entry that loop did
        /// not match.
        /// </summary>
        public void UnsubscribeAll()
        {
            Unsubscribe(_subscriptions.Values.Select(s => s.Security).ToList());
            _subscriptions.Clear();
        }

        /// <summary>
        /// An unknown security is ignored. This overload releases the composite through the feed
        /// manager's Unsubscribe, whereas the enumerable overload calls the composite's own
        /// Unsubscribe.
        /// </summary>
        public void Unsubscribe( ISecurity security )
        {
            CompSubscription sub;
            if( !_subscriptions.TryGetValue(security, out sub) ) {
                return;
            }

            FeedDataMngr.SubscriptionManager.Unsubscribe(sub, _subscribeReason + ": -sec");
            _subscriptions.Remove(security);
        }

        /// <summary>
        /// Null entries are logged and skipped; securities not held are ignored without a message.
        /// </summary>
        public void Unsubscribe( IEnumerable<ISecurity> securities )
        {
            foreach( var security in securities ) {
                if( security == null ) {
                    Log.Error("Null ISecurity in SubscriptionSet.Unsubscribe()");
                    continue;
                }

                CompSubscription sub;
                if( _subscriptions.TryGetValue(security, out sub) ) {
                    sub.Unsubscribe();
                    _subscriptions.Remove(security);
                }
            }
        }

        public void Unsubscribe( IEnumerable<string> syms )
        {
        }

        /// <summary>
        /// Copies the held keys into a set, removes every security in secs, and unsubscribes what
        /// is left. For example, holding A, B and C and passing B drops A and C.
        /// </summary>
        public void UnsubscribeNotInList( IEnumerable<ISecurity> secs )
        {
            DictionarySet<ISecurity> listDificulty = new DictionarySet<ISecurity>(_subscriptions.Keys);

            foreach( var sec in secs ) {
                listDificulty.Remove(sec);
            }

            Unsubscribe(listDificulty);
        }

        public void UnsubscribeNotInList( IEnumerable<string> secs )
        {
            HashSet<string> listDificulty = new HashSet<string>(_subscriptions.Keys.Count);

            foreach( var sec in _subscriptions.Keys ) {
                listDificulty.Add(sec.Symbol);
            }

            foreach( var sec in secs ) {
                listDificulty.Remove(sec);
            }

            Unsubscribe(listDificulty);
        }

        /// <summary>
        /// Each delegate is removed before it is added, so rewiring a security that already carries
        /// it does not attach it twice.
        /// </summary>
        private void AddCallbacks( IUiSecurity sec )
        {
            using( Safe.Lock(this) ) {
                if( _trade != null ) {
                    sec.Trade -= _trade;
                    sec.Trade += _trade;
                }
                if( _bidsUpdated != null ) {
                    sec.BidsUpdated -= _bidsUpdated;
                    sec.BidsUpdated += _bidsUpdated;
                }
                if( _asksUpdated != null ) {
                    sec.AsksUpdated -= _asksUpdated;
                    sec.AsksUpdated += _asksUpdated;
                }
            }
        }

        private void AddCallbacks( string symbol )
        {
            IUiSecurity uiSec = FeedDataMngr.GetUiSecurity(symbol);
            AddCallbacks(uiSec);
        }

        /// <summary>
        /// Rewires every held security; called from the event add accessors when an event gets its
        /// first handler.
        /// </summary>
        private void UpdateAllCallbacks()
        {
            foreach( IUiSecurity sec in Securities ) {
                AddCallbacks(sec);
            }
        }

        private void RemoveCallbacks( string symbol )
        {
            IUiSecurity sec = FeedDataMngr.GetUiSecurity(symbol);

            if( _trade != null ) {
                sec.Trade -= _trade;
            }
            if( _bidsUpdated != null ) {
                sec.BidsUpdated -= _bidsUpdated;
            }
            if( _asksUpdated != null ) {
                sec.AsksUpdated -= _asksUpdated;
            }
        }

        private void RemoveCallbacks( IUiSecurity sec )
        {
            if( _trade != null ) {
                sec.Trade -= _trade;
            }
            if( _bidsUpdated != null ) {
                sec.BidsUpdated -= _bidsUpdated;
            }
            if( _asksUpdated != null ) {
                sec.AsksUpdated -= _asksUpdated;
            }
        }

        /// <summary>
        /// Detaches the given combined delegate from each held UI security. The remove accessor
        /// passes the delegate as it was before the last handler left.
        /// </summary>
        private void RemoveTradeCallbacks( Deleg<IUiSecurity, UiTrade> callback )
        {
            foreach( IUiSecurity sec in Securities ) {
                sec.Trade -= callback;
            }
        }

        private void RemoveBidsUpdatedCallbacks( Deleg<IUiSecurity, BindingList<UiOffer>> callback )
        {
            foreach( IUiSecurity sec in Securities ) {
                sec.BidsUpdated -= callback;
            }
        }

        private void RemoveAsksUpdatedCallbacks( Deleg<IUiSecurity, BindingList<UiOffer>> callback )
        {
            foreach( IUiSecurity sec in Securities ) {
                sec.AsksUpdated -= callback;
            }
        }
    }
}
