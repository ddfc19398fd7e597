/*
 * Serves live market data and intraday position figures to DDE clients. The conversation topic
 * names a field, such as trade price, bid, ask, volatility or an intraday quantity, and the item
 * names a security symbol. OnBeforeConnect and OnStartAdvise map the topic to a TopicType, record
 * it in _dataBySecurity, attach handlers to the security's events and open feed subscriptions;
 * OnStopAdvise and Stop undo this. When a security event fires, its handler finds the recorded
 * topics and calls Advise with the client's own topic name, while GetDoubleValue computes the
 * value for a topic and item when asked. Volatility topics also track the underlying security
 * through _referencedSecurities so that trades on it refresh the option's value.
 */
using IxnoZa.Structures;
using NDde.Server;
using System;
using System.Collections.Generic;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Orders;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;

namespace LorraLin.Interface.Core.LocalServer
{
    /// <summary> 
    /// Represents a Dynamic Data Exchange (DDE) server application. 
    /// </summary> 
    internal class PlugDdeServer : DdeServer
    {
        /// <summary>
        /// Topic kinds a client can advise. The Intraday members must stay contiguous from
        /// IntradayBuyQty to IntradayNetCashQty, because OnInstPositionUpdated and
        /// HasIntradayTopics select them by a range comparison on the enum values. Undefined marks
        /// an unrecognized topic name.
        /// </summary>
        private enum TopicType
        {
            Undefined,
            TradePx,
            BidPx,
            BidQty,
            BidConsolidatedQty,
            AskPx,
            AskQty,
            AskConsolidatedQty,
            OpeningPx,
            OpeningQty,
            SessionHigh,
            SessionLow,
            StrikePrice,
            Volatility,
            IntradayBuyQty,
            IntradaySellQty,
            IntradayBuyAvgPx,
            IntradaySellAvgPx,
            IntradayNetQty,
            IntradayBuyCashQty,
            IntradaySellCashQty,
            IntradayNetCashQty
        }

        /// <summary>
        /// Per-security advice state: the UI security and, for each topic kind currently advised on
        /// it, the TopicData holding the client topic name and the feed subscriptions opened for
        /// it. A topic kind is present in Topics only between OnStartAdvise and the matching
        /// OnStopAdvise.
        /// </summary>
        private class SecurityData
        {
            public IUiSecurity UiSecurity;
            public Dictionary<TopicType, TopicData> Topics = new Dictionary<TopicType, TopicData>();

            public override string ToString()
            {
                return (UiSecurity != null ? UiSecurity.ShortDesc : "<no security>") + " - Topics: [" +
                       Topics.PrintEnumerable("; ", (kvp) => kvp.Key + ": " + kvp.Value) + "]";
            }
        }

        /// <summary>
        /// One advised topic kind on one security. TopicName keeps the exact topic string the
        /// client used (for example "b" rather than "bid"), since TriggerAdviceForTopic and
        /// OnInstPositionUpdated call Advise with that name. Subscriptions lists every feed
        /// subscription opened for it, including the underlying's subscription for a Volatility
        /// topic.
        /// </summary>
        private class TopicData
        {
            public string TopicName;
            public List<ISubscription> Subscriptions = new List<ISubscription>(1);

            public override string ToString()
            {
                return TopicName + " # Subsc.: " + Subscriptions.Count;
            }
        }



        /// <summary>
        /// Application context from the main form, used only to fetch the time source for the
        /// volatility calculation in GetDoubleValue.
        /// </summary>
        private IRegistry _context;


        /// <summary>
        /// Keyed by the Id of an underlying security; each list holds the SecurityData of options
        /// whose Volatility topic depends on that underlying's trades. AddReferenceSecurity fills
        /// it, OnRefSecurityTrade reads it and CheckUnsubscribeEvents prunes it, all under the
        /// _dataBySecurity lock.
        /// </summary>
        private Dictionary<int, List<SecurityData>> _referencedSecurities =
            new Dictionary<int, List<SecurityData>>();

        /// <summary>
        /// Keyed by IUiSecurity.Id of the advised item. An entry is created on the first advise for
        /// a security and stays after its last topic is stopped, with an empty Topics map, until
        /// Stop clears everything; handlers that still fire for it find no topic and
        /// TriggerAdviceForTopic returns early.
        /// </summary>
        private Dictionary<int, SecurityData> _dataBySecurity =
            new Dictionary<int, SecurityData>();

        /// <summary>
        /// Registers the server under the service name "plug" and captures the user context once at
        /// construction, so FrmMain.Instance must already exist when this server is created.
        /// </summary>
        public PlugDdeServer() : base("plug")
        {
            _context = FrmMain.Instance.UserContext;
        }

        /// <summary>
        /// Tears down all advice state: for every tracked security it detaches event handlers and
        /// unsubscribes every feed subscription, then detaches underlying trade handlers and the
        /// position handler, and clears both maps before the base server stops.
        /// </summary>
        public override void Stop()
        {
            // OnStartAdvise takes these same locks in the same order and OnStopAdvise takes the
            // first three of them; keeping that order consistent everywhere helps avoid lock-order
            // deadlocks between concurrent advise calls and shutdown.
            using (Safe.LockMulti(DataManager.RealOrderMapper.Data.SyncRoot,
                FeedDataMngr.SecuritiesSyncRoot, _dataBySecurity, FeedDataMngr.SubscriptionManager.SyncRoot))
            {
                foreach (var kvp in _dataBySecurity)
                {
                    IUiSecurity uiSec = FeedDataMngr.GetUiSecurityById(kvp.Key);
                    // Called while every Topics map is still filled, so when any Intraday topic
                    // was advised the position handler survives this call; it is detached
                    // explicitly further down.
                    UnsubscribeEvents(uiSec);

                    foreach (TopicData topicData in kvp.Value.Topics.Values)
                    {
                        foreach (ISubscription sub in topicData.Subscriptions)
                        {
                            FeedDataMngr.SubscriptionManager.Unsubscribe(sub, "DDE StopAdvice");
                        }

                        topicData.Subscriptions.Clear();
                    }
                }

                // Each underlying that any Volatility topic referenced loses its trade handler;
                // the lists themselves are dropped by the Clear that follows.
                foreach (var kvp in _referencedSecurities)
                {
                    UnsubscribeReferenceEvents(FeedDataMngr.GetUiSecurityById(kvp.Key));
                }

                _referencedSecurities.Clear();

                Position stopPos = DataManager.RealOrderMapper.Position;
                if (stopPos != null)
                {
                    stopPos.InstPositionUpdated -= OnInstPositionUpdated;
                }

                _dataBySecurity.Clear();
            }

            // The base server stops only after all handlers are detached and the locks released.
            base.Stop();
        }

        /// <summary>
        /// Refuses a connection whose topic name does not map to a known TopicType; matching is
        /// case-insensitive, so "BID" and "bid" are both accepted.
        /// </summary>
        protected override bool OnBeforeConnect(string topic)
        {
            TopicType type = GetEntryTypeFromTopic(topic);

            return type != TopicType.Undefined;
        }

        /// <summary>
        /// Starts an advise loop for one topic/item pair. After the base call succeeds it resolves
        /// the item to a security, records the topic in that security's SecurityData, attaches the
        /// handlers matching the topic kind and opens the needed feed subscriptions, storing them
        /// in the TopicData so OnStopAdvise can release them. Returns false for the
        /// "StdDocumentName" item, an unknown security, an unsupported topic, or a second alias for
        /// a topic kind already advised on the same item.
        /// </summary>
        protected override bool OnStartAdvise(DdeConversation conversation, string item, int format)
        {
            bool success = base.OnStartAdvise(conversation, item, format);
            if (!success)
            {
                Log.Error("DDE - OnStartAdvise() returned false on base class.");
                return false;
            }


            // This item name is refused before any security lookup, so no error is logged for it.
            if (item == "StdDocumentName")
            {
                return false;
            }


            IUiSecurity uiSec = FeedDataMngr.GetUiSecurity(item);
            if (uiSec == null)
            {
                Log.Error("DDE - Security '{0}' not found when starting DDE Advice on '{1}'",
                    item, ToString(conversation));
                return false;
            }

            // Also holds this security's TradeSyncRoot while its event handlers are attached;
            // UnsubscribeEvents detaches them under the same lock.
            using (Safe.LockMulti(DataManager.RealOrderMapper.Data.SyncRoot,
                FeedDataMngr.SecuritiesSyncRoot, _dataBySecurity, FeedDataMngr.SubscriptionManager.SyncRoot, uiSec.TradeSyncRoot))
            {
                SecurityData secData;
                // The first advise on a security creates its SecurityData; later advises for other
                // topics on the same item reuse it.
                if (!_dataBySecurity.TryGetValue(uiSec.Id, out secData))
                {
                    secData = new SecurityData();
                    secData.UiSecurity = uiSec;

                    _dataBySecurity[uiSec.Id] = secData;
                }

                TopicType topicType = GetEntryTypeFromTopic(conversation.Topic);
                // mdEntry is the market data kind to subscribe to; it is Undefined for StrikePrice
                // and Intraday topics, which therefore skip the subscription step at the end of
                // this block.
                MDEntryType mdEntry = GetMdEntryTypeFromTopic(topicType, conversation.Topic);

                TopicData topicData = null;

                SeparatorStringBuilder subsToStr = new SeparatorStringBuilder(", ");

                // For an unknown topic topicData stays null, and the default case below returns
                // false before it is used.
                if (topicType != TopicType.Undefined)
                {
                    if (!secData.Topics.TryGetValue(topicType, out topicData))
                    {
                        topicData = new TopicData();
                        topicData.TopicName = conversation.Topic;
                        secData.Topics[topicType] = topicData;
                    }
                    else
                    {
                        // Two aliases of one topic kind share a single TopicData, so a second
                        // alias is rejected: with "bid" already advised on an item, starting "b"
                        // on the same item fails because "bid" != "b". The comparison is
                        // case-sensitive, so "BID" after "bid" fails too.
                        if (topicData.TopicName != null &&
                            topicData.TopicName != conversation.Topic)
                        {
                            Log.Error("DDE - Tried to advice the same topic with two different names '{0}' and '{1}' for item '{2}'.",
                                conversation.Topic, topicData.TopicName, item);
                            return false;
                        }
                    }
                }

                // Each case attaches this server's handler with a remove-then-add pair, so
                // repeated advises on the same security leave one attachment; removing a handler
                // that is not attached has no effect.
                switch (topicType)
                {
                    case TopicType.TradePx:
                        uiSec.Trade -= (OnTrade);
                        uiSec.Trade += (OnTrade);
                        mdEntry = MDEntryType.Trade;
                        break;
                    case TopicType.OpeningPx:
                    case TopicType.OpeningQty:
                        uiSec.OpeningPxQtyImbalanceyUpdated -= OnOpeningPxOrQtyUpdated;
                        uiSec.OpeningPxQtyImbalanceyUpdated += OnOpeningPxOrQtyUpdated;
                        mdEntry = MDEntryType.OpenCloseSettlePx;
                        break;
                    case TopicType.BidPx:
                    case TopicType.BidQty:
                    case TopicType.BidConsolidatedQty:
                        uiSec.BidsUpdated -= OnBidsUpdated;
                        uiSec.BidsUpdated += OnBidsUpdated;
                        break;
                    case TopicType.AskPx:
                    case TopicType.AskQty:
                    case TopicType.AskConsolidatedQty:
                        uiSec.AsksUpdated -= OnAsksUpdated;
                        uiSec.AsksUpdated += OnAsksUpdated;
                        break;
                    case TopicType.SessionHigh:
                        uiSec.SessionHighPxUpdated -= OnSessionHighPxUpdated;
                        uiSec.SessionHighPxUpdated += OnSessionHighPxUpdated;
                        break;
                    case TopicType.SessionLow:
                        uiSec.SessionLowPxUpdated -= OnSessionLowPxUpdated;
                        uiSec.SessionLowPxUpdated += OnSessionLowPxUpdated;
                        break;
                    // Strike price comes from security definition updates rather than market data,
                    // so no subscription is opened and the current value is advised immediately.
                    case TopicType.StrikePrice:
                        uiSec.Security.Updated -= OnSecurityUpdated;
                        uiSec.Security.Updated += OnSecurityUpdated;

                        TriggerAdviceForTopic(secData, uiSec, topicType);
                        break;
                    // Volatility needs trades of both the option and its underlying. The option's
                    // trade subscription is opened by the shared step below using mdEntry, while
                    // the underlying gets its own Internal-source subscription here, stored in the
                    // same TopicData so OnStopAdvise releases both.
                    case TopicType.Volatility:
                        uiSec.Trade -= OnTrade;
                        uiSec.Trade += OnTrade;
                        mdEntry = MDEntryType.Trade;

                        IUiSecurity refSec = FeedDataMngr.GetUiSecurity(uiSec.UnderlyingSymbol);
                        // Without the underlying the topic still counts as advised and the
                        // option's own subscription is still opened below; GetDoubleValue then
                        // returns Double.MinValue because refSec is null.
                        if (refSec == null)
                        {
                            Log.Error("DDE - Underlying '{0}' not found for '{1}'", uiSec.UnderlyingSymbol, uiSec.ShortDesc);
                            TriggerAdviceForTopic(secData, uiSec, topicType);
                            break;
                        }
                        // Registers the option under the underlying's Id so OnRefSecurityTrade can
                        // refresh this option's Volatility whenever the underlying trades.
                        AddReferenceSecurity(refSec, secData);

                        var refSub = FeedDataMngr.SubscriptionManager.Subscribe(uiSec.UnderlyingSymbol,
                            "DDE StartAdvice Und", SubscriptionSource.Internal, new[] {mdEntry});
                        // A rejected subscription is only logged; the advise still succeeds, with
                        // the topic holding no subscription for the underlying.
                        if (refSub.IsAcceptedOrRequested)
                        {
                            topicData.Subscriptions.Add(refSub);
                        }
                        else
                        {
                            Log.Error("DDE - Could not subscribe {0} on '{1}': {2}",
                                mdEntry, uiSec.ShortDesc, refSub.ShortDescription);
                        }

                        refSec.Trade -= new Deleg<IUiSecurity, UiTrade>(OnRefSecurityTrade);
                        refSec.Trade += new Deleg<IUiSecurity, UiTrade>(OnRefSecurityTrade);

                        subsToStr.Append(refSub.ShortDescription);

                        TriggerAdviceForTopic(secData, uiSec, topicType);
                        break;
                    // Intraday figures come from the order mapper's position, not from market
                    // data, so the only hook is the position's InstPositionUpdated event, attached
                    // under the order data lock; the value is then advised at once.
                    case TopicType.IntradayBuyQty:
                    case TopicType.IntradaySellQty:
                    case TopicType.IntradayBuyAvgPx:
                    case TopicType.IntradaySellAvgPx:
                    case TopicType.IntradayNetQty:
                    case TopicType.IntradayBuyCashQty:
                    case TopicType.IntradaySellCashQty:
                    case TopicType.IntradayNetCashQty:
                        using (Safe.LockInternal(DataManager.RealOrderMapper.Data.SyncRoot))
                        {
                            Position pos = DataManager.RealOrderMapper.GetOrCreatePosition();
                            pos.InstPositionUpdated -= OnInstPositionUpdated;
                            pos.InstPositionUpdated += OnInstPositionUpdated;
                        }

                        // Triggering inmediate Advice
                        Advise(conversation.Topic, item);

                        Log.Info("DDE - Topic '{0}!{1}' Start Advice. No subscrption needed, IsPaused:{2}, Format:{3}",
                            item, conversation.Topic, conversation.IsPaused, format);
                        break;

                    default:
                        Log.Error("DDE -Topic '{0}' not found when starting DDE Advice for '{1}' on '{2}'",
                            conversation.Topic, item, ToString(conversation));
                        return false;
                }


                // Shared subscription step for every topic kind that maps to a market data entry;
                // Volatility reaches here with Trade and so gets a second subscription, on the
                // option itself.
                if (mdEntry != MDEntryType.Undefined)
                {
                    var sub = FeedDataMngr.SubscriptionManager.Subscribe(uiSec.Security, "DDE StartAdvice",
                        SubscriptionSource.RemoteClient, new[] {mdEntry});
                    if (sub.IsAcceptedOrRequested)
                    {
                        topicData.Subscriptions.Add(sub);
                    }
                    else
                    {
                        Log.Error("DDE -Could not subscribe {0} on '{1}': {2}", mdEntry, uiSec.ShortDesc,
                            sub.ShortDescription);
                    }

                    subsToStr.Append(sub.ShortDescription);
                }

                // Empty only for StrikePrice, whose advise therefore logs nothing here; Intraday
                // topics already logged their own line above.
                if (subsToStr.Length > 0)
                {
                    Log.Info("DDE - Topic '{0}!{1}' Start Advice. Subscribed:{2}, IsPaused:{3}, Format:{4}",
                        item, conversation.Topic, subsToStr, conversation.IsPaused, format);
                }

            }

            return true;


        }

        /// <summary>
        /// Ends an advise loop: unsubscribes every feed subscription stored for that topic kind,
        /// removes the topic from the security's map, and detaches handlers from the security and
        /// from any other security it was subscribed to (the underlying of a Volatility topic) once
        /// nothing else subscribes to them.
        /// </summary>
        protected override void OnStopAdvise(DdeConversation conversation, string item)
        {
            base.OnStopAdvise(conversation, item);

            // An empty item while the server is not started is ignored after the base call, with
            // nothing logged.
            if (String.IsNullOrEmpty(item) && !Started)
            {
                return;
            }


            // Matches OnStartAdvise, which never records this item.
            if (item == "StdDocumentName")
            {
                return;
            }

            IUiSecurity uiSec = FeedDataMngr.GetUiSecurity(item);
            if (uiSec == null)
            {
                Log.Error("DDE - Security '{0}' not found when stopping DDE Advice on '{1}'",
                    item, ToString(conversation));
                return;
            }

            using (Safe.LockMulti(DataManager.RealOrderMapper.Data.SyncRoot,
                FeedDataMngr.SecuritiesSyncRoot, _dataBySecurity))
            {
                SecurityData secData;
                if (!_dataBySecurity.TryGetValue(uiSec.Id, out secData))
                {
                    return;
                }

                // The kind comes from the topic string alone, so stopping "b" ends the advise
                // recorded under the alias "bid".
                TopicType entryType = GetEntryTypeFromTopic(conversation.Topic);
                MDEntryType mdEntry = GetMdEntryTypeFromTopic(entryType, conversation.Topic);

                SeparatorStringBuilder subsToStr = new SeparatorStringBuilder(", ");
                List<ISecurity> subscribedSecurities = new List<ISecurity>();

                // TRICKY: Stopping advise also handles unsubscribing
                TopicData topicData;
                if (secData.Topics.TryGetValue(entryType, out topicData))
                {
                    foreach (ISubscription sub in topicData.Subscriptions)
                    {
                        FeedDataMngr.SubscriptionManager.Unsubscribe(sub, "DDE StopAdvice");
                        subsToStr.Append(sub.ShortDescription);
                        // Subscriptions on other securities are collected so their handlers can be
                        // released after this one's; for a Volatility topic that is the
                        // underlying.
                        if (sub.Security.Id != uiSec.Security.Id)
                        {
                            subscribedSecurities.Add(sub.Security);
                        }
                    }

                    topicData.Subscriptions.Clear();
                    topicData.TopicName = null;
                    // The topic is removed before CheckUnsubscribeEvents runs, so
                    // HasIntradayTopics and its subscription scan no longer count it.
                    secData.Topics.Remove(entryType);

                    // Handlers stay attached while any other topic on this security is advised;
                    // CheckUnsubscribeEvents further keeps them while any stored subscription
                    // still targets this security.
                    if (secData.Topics.Count == 0)
                    {
                        CheckUnsubscribeEvents(uiSec);
                    }

                    foreach (ISecurity subscribedSec in subscribedSecurities)
                    {
                        // An underlying is released only when no remaining subscription refers to
                        // it, so an underlying shared by two options keeps its handlers until both
                        // Volatility topics stop.
                        var subscribedUiSec = FeedDataMngr.GetUiSecurity(subscribedSec);
                        CheckUnsubscribeEvents(subscribedUiSec);
                    }
                }

                Log.Info("DDE - Topic {0}!{1} Stop Advice: {2}", conversation.Topic, item, subsToStr);
            }

        }

        /// <summary>
        /// Computes the current value for a topic and item. Double.MinValue is the no-value result:
        /// unknown security or topic, an empty side of the book, no last trade, or a volatility
        /// that cannot be computed. Each book read holds that side's lock so the count check and
        /// the price read see the same state.
        /// </summary>
        protected override double GetDoubleValue(string topic, string item, int format)
        {
            IUiSecurity uiSec = FeedDataMngr.GetUiSecurity(item);
            if (uiSec == null)
            {
                Log.Error("DDE - Could not find Security '{0}' when retrieving value for topic '{1}'",
                    item, topic);
                return Double.MinValue;
            }

            TopicType topicType = GetEntryTypeFromTopic(topic);
            if (topicType == TopicType.Undefined)
            {
                Log.Error("DDE - Unknown topic '{0}'. Item='{1}' Format={2}",
                    topic, item, format);
                return Double.MinValue;
            }

            switch (topicType)
            {
                case TopicType.TradePx:
                    using (Safe.LockInternal(uiSec.TradeSyncRoot))
                    {
                        // With no trade yet this breaks out to the final Double.MinValue.
                        if (uiSec.LastPrice.HasValue)
                        {
                            return uiSec.LastPrice.Value;
                        }
                    }
                    break;
                case TopicType.OpeningPx:
                    return uiSec.OpeningPx;
                case TopicType.OpeningQty:
                    return uiSec.OpeningQty;
                case TopicType.BidPx:
                    using (Safe.LockInternal(uiSec.BidsSyncRoot))
                    {
                        // The book side is checked before BidPrice is read, so a null or empty
                        // side yields Double.MinValue.
                        if (uiSec.BuyOffers != null && uiSec.BuyOffers.Count != 0)
                        {
                            return (uiSec.BidPrice ?? Double.MinValue);
                        }
                    }

                    break;
                case TopicType.BidQty:
                    using (Safe.LockInternal(uiSec.BidsSyncRoot))
                    {
                        if (uiSec.BuyOffers != null && uiSec.BuyOffers.Count != 0)
                        {
                            return (uiSec.BidFirstQty ?? Double.MinValue);
                        }
                    }

                    break;
                case TopicType.BidConsolidatedQty:
                    using (Safe.LockInternal(uiSec.BidsSyncRoot))
                    {
                        if (uiSec.BuyOffers != null && uiSec.BuyOffers.Count != 0)
                        {
                            return (uiSec.BidFirstPxQty ?? Double.MinValue);
                        }
                    }

                    break;
                case TopicType.AskPx:
                    using (Safe.LockInternal(uiSec.AsksSyncRoot))
                    {
                        if (uiSec.SellOffers != null && uiSec.SellOffers.Count != 0)
                        {
                            return (uiSec.AskPrice ?? Double.MinValue);
                        }
                    }

                    break;
                case TopicType.AskQty:
                    using (Safe.LockInternal(uiSec.AsksSyncRoot))
                    {
                        if (uiSec.SellOffers != null && uiSec.SellOffers.Count != 0)
                        {
                            return (uiSec.AskFirstQty ?? Double.MinValue);
                        }
                    }

                    break;
                case TopicType.AskConsolidatedQty:
                    using (Safe.LockInternal(uiSec.AsksSyncRoot))
                    {
                        if (uiSec.SellOffers != null && uiSec.SellOffers.Count != 0)
                        {
                            return (uiSec.AskFirstPxQty ?? Double.MinValue);
                        }
                    }

                    break;
                case TopicType.SessionHigh:
                    return uiSec.SessionHighPx;
                case TopicType.SessionLow:
                    return uiSec.SessionLowPx;
                case TopicType.StrikePrice:
                    return uiSec.StrikePrice ?? Double.MinValue;
                // Implied volatility from the option's last trade, the underlying's last trade and
                // a rate looked up by the working-day count from CalcAutoWorkDays. The result is a
                // percentage: 0.25 from ComputeVolatility is returned as 25. A negative result, or
                // no last trade on either security, falls through to Double.MinValue.
                case TopicType.Volatility:
                    OptionsCalculator calc = new OptionsCalculator(uiSec.Symbol, uiSec.UnderlyingSymbol);

                    IUiSecurity refSec = FeedDataMngr.GetUiSecurity(uiSec.UnderlyingSymbol);
                    if (uiSec.LastPrice != null && refSec != null)
                    {
                        if (refSec.LastPrice != null)
                        {
                            DateTime now = _context.Get<ITimeSource>().GetCurrentDateTime();

                            string daysFormula = null;
                            int workDays = OrderFormUtils.CalcAutoWorkDays(uiSec.Security, now, ref daysFormula);
                            // -1 is treated as the failure result of CalcAutoWorkDays; calc is
                            // logged for context although none of its inputs are set yet.
                            if (workDays == -1)
                            {
                                Log.Error("DDE - Could not get workDays on DDE Server when retrieving value for {0}!{1}: {2}",
                                    topic, item, calc);
                                return Double.MinValue;
                            }

                            float? rate = DataManager.GetRate(workDays);
                            if (!rate.HasValue)
                            {
                                Log.Error("DDE - Could not get rate for workDays={0} on DDE Server when retrieving value for {1}!{2}",
                                    workDays, topic, item);
                                return Double.MinValue;
                            }

                            calc.DiscreetRate = rate.Value;
                            calc.StockPrice = (float)refSec.LastPrice.Value;
                            calc.OptionPrice = (float)uiSec.LastPrice.Value;
                            calc.StockSide = OrderSide.Buy;
                            calc.CurrentDateTime = _context.Get<ITimeSource>().GetCurrentDateTime();

                            double vol = calc.ComputeVolatility();
                            if (vol >= 0)
                            {
                                return vol * 100;
                            }
                        }
                    }

                    break;
                case TopicType.IntradayBuyQty:
                case TopicType.IntradaySellQty:
                case TopicType.IntradayBuyAvgPx:
                case TopicType.IntradaySellAvgPx:
                case TopicType.IntradayNetQty:
                case TopicType.IntradayBuyCashQty:
                case TopicType.IntradaySellCashQty:
                case TopicType.IntradayNetCashQty:
                    // Scans the position for an instrument whose Symbol equals the item exactly,
                    // case-sensitive; the first match answers, and no match yields 0 rather than
                    // Double.MinValue.
                    Position pos = DataManager.RealOrderMapper.GetOrCreatePosition();
                    foreach (InstrumentPosition instPos in pos.Instruments)
                    {
                        if (instPos.Symbol != item) continue;

                        switch (topicType)
                        {
                            case TopicType.IntradayBuyQty:
                                return instPos.BuyQty;
                            case TopicType.IntradaySellQty:
                                return instPos.SellQty;
                            case TopicType.IntradayNetQty:
                                return instPos.NetQty;
                            // The average price is cash over quantity: BuyCashQty 2000 over BuyQty
                            // 200 gives 10. A zero quantity returns Double.MinValue instead of
                            // dividing.
                            case TopicType.IntradayBuyAvgPx:
                                long buyQty = instPos.BuyQty;
                                if (buyQty == 0) return (Double.MinValue);
                                return (instPos.BuyCashQty / buyQty);
                            case TopicType.IntradaySellAvgPx:
                                long sellQty = instPos.SellQty;
                                if (sellQty == 0) return (Double.MinValue);
                                return (instPos.SellCashQty / sellQty);
                            case TopicType.IntradayBuyCashQty:
                                return instPos.BuyCashQty;
                            case TopicType.IntradaySellCashQty:
                                return instPos.SellCashQty;
                            case TopicType.IntradayNetCashQty:
                                return instPos.NetCashQty;
                        }
                    }

                    //Instrument notfound on position. Providing An empty INstrument
                    return 0d;
                default:
                    break;

            }

            // Reached by every case that breaks, including the default.
            return Double.MinValue;
        }

        /// <summary>
        /// Trade handler for advised securities. It looks up the security's state under the map
        /// lock, then calls Advise outside it; both TradePx and Volatility depend on the option's
        /// last trade, and TriggerAdviceForTopic skips whichever one is not advised.
        /// </summary>
        private void OnTrade(IUiSecurity sec, UiTrade trade)
        {
            SecurityData secData;
            using (Safe.LockInternal(_dataBySecurity))
            {
                if (!_dataBySecurity.TryGetValue(sec.Id, out secData))
                {
                    return;
                }
            }

            TriggerAdviceForTopic(secData, sec, TopicType.TradePx);
            TriggerAdviceForTopic(secData, sec, TopicType.Volatility);
        }

        /// <summary>
        /// Trade handler attached to underlyings: refreshes the Volatility topic of every option
        /// registered for that underlying in _referencedSecurities. Unlike the other handlers,
        /// Advise runs while the _dataBySecurity lock is still held, because the list is iterated
        /// in place.
        /// </summary>
        private void OnRefSecurityTrade(IUiSecurity sec, UiTrade trade)
        {
            using (Safe.LockInternal(_dataBySecurity))
            {
                List<SecurityData> secData;
                if (!_referencedSecurities.TryGetValue(sec.Id, out secData))
                {
                    return;
                }

                foreach (var secData2 in secData)
                {
                    TriggerAdviceForTopic(secData2, secData2.UiSecurity, TopicType.Volatility);
                }
            }
        }

        /// <summary>
        /// One event covers both the opening price and the opening quantity, so both topics are
        /// refreshed.
        /// </summary>
        private void OnOpeningPxOrQtyUpdated(IUiSecurity sec)
        {
            SecurityData secData;
            using (Safe.LockInternal(_dataBySecurity))
            {
                if (!_dataBySecurity.TryGetValue(sec.Id, out secData))
                {
                    return;
                }
            }

            TriggerAdviceForTopic(secData, sec, TopicType.OpeningPx);
            TriggerAdviceForTopic(secData, sec, TopicType.OpeningQty);
        }

        private void OnSessionHighPxUpdated(IUiSecurity sec, double px)
        {
            SecurityData secData;
            using (Safe.LockInternal(_dataBySecurity))
            {
                if (!_dataBySecurity.TryGetValue(sec.Id, out secData))
                {
                    return;
                }
            }

            TriggerAdviceForTopic(secData, sec, TopicType.SessionHigh);
        }

        private void OnSessionLowPxUpdated(IUiSecurity sec, double px)
        {
            SecurityData secData;
            using (Safe.LockInternal(_dataBySecurity))
            {
                if (!_dataBySecurity.TryGetValue(sec.Id, out secData))
                {
                    return;
                }
            }

            TriggerAdviceForTopic(secData, sec, TopicType.SessionLow);
        }

        /// <summary>
        /// Any bid book change refreshes all three bid topics, and each one is skipped when not
        /// advised; OnAsksUpdated does the same for the ask side.
        /// </summary>
        private void OnBidsUpdated(IUiSecurity sec, System.ComponentModel.BindingList<UiOffer> bids)
        {
            SecurityData secData;
            using (Safe.LockInternal(_dataBySecurity))
            {
                if (!_dataBySecurity.TryGetValue(sec.Id, out secData))
                {
                    return;
                }
            }

            TriggerAdviceForTopic(secData, sec, TopicType.BidPx);
            TriggerAdviceForTopic(secData, sec, TopicType.BidQty);
            TriggerAdviceForTopic(secData, sec, TopicType.BidConsolidatedQty);
        }

        private void OnAsksUpdated(IUiSecurity sec, System.ComponentModel.BindingList<UiOffer> asks)
        {
            SecurityData secData;
            using (Safe.LockInternal(_dataBySecurity))
            {
                if (!_dataBySecurity.TryGetValue(sec.Id, out secData))
                {
                    return;
                }
            }

            TriggerAdviceForTopic(secData, sec, TopicType.AskPx);
            TriggerAdviceForTopic(secData, sec, TopicType.AskQty);
            TriggerAdviceForTopic(secData, sec, TopicType.AskConsolidatedQty);
        }

        /// <summary>
        /// Security definition updates refresh StrikePrice only when no previous definition is
        /// given or the strike moved by more than 0.00001: 100 to 105 advises, 100 to 100.000001
        /// does not.
        /// </summary>
        private void OnSecurityUpdated(ISecurity sec, ISecurity prevSec)
        {
            SecurityData secData;
            using (Safe.LockInternal(_dataBySecurity))
            {
                if (!_dataBySecurity.TryGetValue(sec.Id, out secData))
                {
                    return;
                }
            }

            if (prevSec == null || Math.Abs(sec.StrikePrice - prevSec.StrikePrice) > 0.00001)
            {
                // The event supplies an ISecurity, so the UI security is fetched by Id to get the
                // symbol used as the Advise item.
                IUiSecurity uiSec = FeedDataMngr.GetUiSecurityById(sec.Id);
                if (uiSec == null)
                {
                    Log.Error("DDE - Error obtaining UiSecurity for Security on PlugDddeServer.OnSecurityUpdated( {0} )",
                        sec.ShortDesc);
                    return;
                }

                TriggerAdviceForTopic(secData, uiSec, TopicType.StrikePrice);
            }

        }

        /// <summary>
        /// Position handler shared by all securities. It maps the instrument symbol to a security,
        /// collects that security's advised Intraday topics under the lock, and then calls Advise
        /// for each one outside the lock, using the instrument symbol as the item.
        /// </summary>
        private void OnInstPositionUpdated(Position pos, InstrumentPosition instPos)
        {
            ISecurity sec = FeedDataMngr.GetSecurityBySymbol(instPos.Symbol);
            if (sec == null)
            {
                return;
            }

            List<TopicData> affectedTopics = new List<TopicData>();
            using (Safe.Lock(_dataBySecurity))
            {
                SecurityData secData;

                if (!_dataBySecurity.TryGetValue(sec.Id, out secData))
                {
                    return;
                }

                foreach (var kvp in secData.Topics)
                {
                    TopicType topicType = kvp.Key;
                    if (topicType >= TopicType.IntradayBuyQty && topicType <= TopicType.IntradayNetCashQty)
                    {
                        affectedTopics.Add(kvp.Value);
                    }
                }
            }

            // Copied once so the string builder and the final log line agree even if the flag
            // changes during the loop.
            bool printDebugInfo = _printExtendedDebugInfo;

            // Calling Advice outside lock
            SeparatorStringBuilder ssb = null;
            if (printDebugInfo)
                ssb = new SeparatorStringBuilder("; ");

            foreach (TopicData topicData in affectedTopics)
            {
                Advise(topicData.TopicName, instPos.Symbol);

                if (printDebugInfo)
                    ssb.Append(topicData.TopicName);
            }

            if (printDebugInfo)
                Log.Debug("DDE - Advice triggered for topic on Intraday Position: '{0}', item '{1}'.", ssb,
                    sec.Symbol);

        }


        /// <summary>
        /// All handlers are detached regardless of which topics were advised. The handler on the
        /// shared position is kept while any security still advises an Intraday topic.
        /// </summary>
        private void UnsubscribeEvents(IUiSecurity uiSec)
        {
            using (Safe.Lock(uiSec.TradeSyncRoot))
            {
                uiSec.Trade -= (OnTrade);
                uiSec.BidsUpdated -= (OnBidsUpdated);
                uiSec.AsksUpdated -= (OnAsksUpdated);
                uiSec.SessionHighPxUpdated -= OnSessionHighPxUpdated;
                uiSec.SessionLowPxUpdated -= OnSessionLowPxUpdated;
                uiSec.OpeningPxQtyImbalanceyUpdated -= (OnOpeningPxOrQtyUpdated);
                uiSec.Security.Updated -= OnSecurityUpdated;
                // HasIntradayTopics reads _dataBySecurity without locking it, relying on callers
                // that already hold that lock.
                Position pos = DataManager.RealOrderMapper.Position;
                if (pos != null && !HasIntradayTopics())
                {
                    pos.InstPositionUpdated -= OnInstPositionUpdated;
                }
            }

            Log.Info("DDE - Unsubscribed from events for '{0}'", uiSec.ShortDesc);
        }

        /// <summary>
        /// Linear scan over every advised topic of every security. It takes no lock itself; its
        /// only caller, UnsubscribeEvents, is reached from Stop and from OnStopAdvise while they
        /// hold _dataBySecurity. The range test matches exactly the eight Intraday kinds.
        /// </summary>
        private bool HasIntradayTopics()
        {
            foreach (SecurityData secData in _dataBySecurity.Values)
            {
                foreach (TopicType topicType in secData.Topics.Keys)
                {
                    if (topicType >= TopicType.IntradayBuyQty && topicType <= TopicType.IntradayNetCashQty)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Detaches only the underlying trade handler; handlers attached because the same security
        /// is itself an advised item are left alone.
        /// </summary>
        private void UnsubscribeReferenceEvents(IUiSecurity uiSec)
        {
            using (Safe.Lock(uiSec.TradeSyncRoot))
            {
                uiSec.Trade -= OnRefSecurityTrade;
            }

            Log.Info("DDE - Unsubscribed from reference events for '{0}'", uiSec.ShortDesc);
        }


        /// <summary>
        /// Adds the option's state to the underlying's list, creating the list when absent. An
        /// option already present by Id is not added again, so advising Volatility on it a second
        /// time keeps one entry.
        /// </summary>
        private void AddReferenceSecurity(IUiSecurity uiSecSource, SecurityData secDataTarget)
        {
            IUiSecurity uiSecTarget = secDataTarget.UiSecurity;

            List<SecurityData> targetSecuritiesData =
                Collections.GetOrCreate(_referencedSecurities, uiSecSource.Id);

            foreach (var secData in targetSecuritiesData)
            {
                if (secData.UiSecurity.Id == uiSecTarget.Id)
                {
                    return;
                }
            }

            targetSecuritiesData.Add(secDataTarget);
        }

        /// <summary>
        /// Releases a security's handlers only when no stored subscription, on any topic of any
        /// security, still targets it. It then removes the security from every underlying's list
        /// and detaches the trade handler from each underlying whose list is empty. Intraday and
        /// StrikePrice topics hold no subscriptions, so they do not keep a security's handlers in
        /// this check.
        /// </summary>
        private void CheckUnsubscribeEvents(IUiSecurity uiSec)
        {
            foreach (SecurityData secData in _dataBySecurity.Values)
            {
                foreach (TopicData topicData in secData.Topics.Values)
                {
                    foreach (ISubscription sub in topicData.Subscriptions)
                    {
                        if (uiSec.Security.Id == sub.Security.Id)
                        {
                            return;
                        }
                    }
                }
            }

            UnsubscribeEvents(uiSec);

            foreach (var kvp in _referencedSecurities)
            {
                foreach (var secData in kvp.Value)
                {
                    if (secData.UiSecurity.Id == uiSec.Id)
                    {
                        // The break right after Remove ends the inner loop, so the list is not
                        // enumerated again after it changes.
                        kvp.Value.Remove(secData);
                        break;
                    }
                }

                // Lists emptied earlier are visited again on later calls; detaching the handler
                // again has no effect on the event.
                if (kvp.Value.Count == 0)
                {
                    var refSec = FeedDataMngr.GetUiSecurityById(kvp.Key);
                    UnsubscribeReferenceEvents(refSec);
                }
            }
        }

        /// <summary>
        /// Maps a topic name to its kind after lowercasing, so "BQ", "bq" and "bidq" all give
        /// BidQty. Unknown names are logged and give Undefined, which OnBeforeConnect uses to
        /// reject the connection.
        /// </summary>
        private TopicType GetEntryTypeFromTopic(string topic)
        {
            switch (topic.ToLower())
            {
                case "tra":
                case "trade":
                case "t":
                    return TopicType.TradePx;
                case "ope":
                    return TopicType.OpeningPx;
                case "opeq":
                    return TopicType.OpeningQty;
                case "bid":
                case "b":
                    return TopicType.BidPx;
                case "bidq":
                case "bq":
                    return TopicType.BidQty;
                case "bcq":
                case "bidcq":
                    return TopicType.BidConsolidatedQty;
                case "ask":
                case "a":
                    return TopicType.AskPx;
                case "askq":
                case "aq":
                    return TopicType.AskQty;
                case "acq":
                case "askcq":
                    return TopicType.AskConsolidatedQty;
                case "sh":
                case "seshigh":
                    return TopicType.SessionHigh;
                case "sl":
                case "seslow":
                    return TopicType.SessionLow;
                case "strpx":
                case "sp":
                    return TopicType.StrikePrice;
                case "vol":
                    return TopicType.Volatility;
                case "inbq":
                case "intradbuyqty":
                    return TopicType.IntradayBuyQty;
                case "insq":
                case "intradsellqty":
                    return TopicType.IntradaySellQty;
                case "innq":
                case "intradnetqty":
                    return TopicType.IntradayNetQty;
                case "inbp":
                case "intradbuyavgpx":
                    return TopicType.IntradayBuyAvgPx;
                case "insp":
                case "intradsellavgpx":
                    return TopicType.IntradaySellAvgPx;
                case "inbcq":
                case "intradbuycashqty":
                    return TopicType.IntradayBuyCashQty;
                case "inscq":
                case "intradsellcashqty":
                    return TopicType.IntradaySellCashQty;
                case "inncq":
                case "intradnetcashqty":
                    return TopicType.IntradayNetCashQty;
                default:
                    Log.Error("DDE - Topic '{0}' is not supported.", topic);
                    return TopicType.Undefined;
            }
        }

        /// <summary>
        /// Market data entry to subscribe to for a topic kind; topicName appears only in the error
        /// log. OnStartAdvise assigns the same values again in its own switch for TradePx, Opening
        /// and Volatility topics.
        /// </summary>
        private MDEntryType GetMdEntryTypeFromTopic(TopicType topicType, string topicName)
        {
            switch (topicType)
            {
                case TopicType.TradePx:
                case TopicType.Volatility:
                    return MDEntryType.Trade;
                case TopicType.OpeningPx:
                case TopicType.OpeningQty:
                    return MDEntryType.OpenCloseSettlePx;
                case TopicType.BidPx:
                case TopicType.BidQty:
                case TopicType.BidConsolidatedQty:
                    return MDEntryType.Bid;
                case TopicType.AskPx:
                case TopicType.AskQty:
                case TopicType.AskConsolidatedQty:
                    return MDEntryType.Offer;
                case TopicType.SessionHigh:
                    return MDEntryType.TradingSessionHighPrice;
                case TopicType.SessionLow:
                    return MDEntryType.TradingSessionLowPrice;
                case TopicType.StrikePrice:
                case TopicType.IntradayBuyQty:
                case TopicType.IntradaySellQty:
                case TopicType.IntradayBuyAvgPx:
                case TopicType.IntradaySellAvgPx:
                case TopicType.IntradayNetQty:
                case TopicType.IntradayBuyCashQty:
                case TopicType.IntradaySellCashQty:
                case TopicType.IntradayNetCashQty:
                    // No subscription based on data
                    return MDEntryType.Undefined;
                default:
                    Log.Error("Topic '{0}' / {1} not found when starting DDE Advice.", topicName, topicType);
                    return MDEntryType.Undefined;
            }
        }

        /// <summary>
        /// Advises one topic kind if it is recorded on this security, using the client's stored
        /// topic name and the security symbol as the item. It does nothing otherwise, which lets
        /// handlers trigger several related kinds unconditionally.
        /// </summary>
        private void TriggerAdviceForTopic(SecurityData data, IUiSecurity sec, TopicType topicType)
        {
            TopicData topicData;
            if (!data.Topics.TryGetValue(topicType, out topicData))
            {
                return;
            }
            if (_printExtendedDebugInfo)
            {
                Log.Debug("DDE - Advice triggered for topic '{0}', item '{1}'.", topicData.TopicName, sec.Symbol);
            }
            Advise(topicData.TopicName, sec.Symbol);
        }
    }
}
