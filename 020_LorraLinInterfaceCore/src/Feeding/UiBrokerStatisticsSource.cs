/*
 * Hands out one UiBrokerStatisticsGroup per security and trade filter, and ties each group's feed
 * activity to whether anyone subscribes to its lines. GetOrCreate builds and fills a group and
 * attaches a DataSubscriptionSource to its line collection. That source's first-subscription and
 * all-unsubscribed callbacks hook the group to the security's trade event or unhook it, and open
 * or close one shared trade feed subscription per security. Both maps are keyed by security id and
 * guarded by a lock on the group map.
 */
namespace LorraLin.Interface.Core.Feeding {
//-- Using ---------------------------------------------------------------------
      using System;
      using System.Collections.Generic;

      using LorraLin.Common.Utils;
      using LorraLin.Common.UI;
      using LorraLin.Logging;
      using LorraLin.Fix;
      using LorraLin.Common;

      using EFMsgs;
      using LorraLin.InterfaceServer.Core;

      class UiBrokerStatisticsSource : IUiBrokerStatisticsSource {
      
         //------  Constructor ---------------------
         public UiBrokerStatisticsSource(IRegistry context) {
            _context = context;

            _brokerStatsSyncs = new Dictionary<int, List<UiBrokerStatisticsGroup>>();
            _subscriptions = new Dictionary<int, ISubscription>();
         }

      public UiBrokerStatisticsGroup GetOrCreate(ISecurity sec, UiBrokerStatisticsTradeFilter filter)
      {            
         UiBrokerStatisticsGroup brokerStatistics = null;         
         
         lock (_brokerStatsSyncs) {
            List<UiBrokerStatisticsGroup> brokerStatisticsList;
            if (!_brokerStatsSyncs.TryGetValue(sec.Id, out brokerStatisticsList))
            {
               brokerStatisticsList = new List<UiBrokerStatisticsGroup>();
               _brokerStatsSyncs.Add(sec.Id, brokerStatisticsList);
            }
            else
            {
               foreach (var item in brokerStatisticsList)
               {
                  // Matching goes through the filter's Equals. UiBrokerStatisticsTradeFilter
                  // overrides no Equals, so only the same filter instance matches.
                  if (filter.Equals(item.Filter))
                  {
                     Log.Trace("Reusing existing UiBrokerStatistics DataSyncs for '{0}'.", sec.ShortDesc);
                     brokerStatistics = item;
                     break;
                  }
               }
            }

            if(brokerStatistics == null)
            {
               Log.Trace("Creating new UiBrokerStatistics DataSyncs for '{0}'.", sec.ShortDesc);
               CompositeDataSync<string, UiBrokerStatisticsLine> dataSync = new CompositeDataSync<string, UiBrokerStatisticsLine>(UiBrokerStatisticsLine.GetKey);
               DebugLock.SetLockName(dataSync.SyncRoot, "UiBrokerStatisticsGroup.Lines["+sec.ShortDesc+"]");

               brokerStatistics = new UiBrokerStatisticsGroup();            
               brokerStatistics.Security = sec;
               brokerStatistics.Filter = filter;
               brokerStatistics.Lines = dataSync;
               brokerStatistics.TimeSource = FeedDataMngr.MdTimeSource;
               brokerStatisticsList.Add(brokerStatistics);

               // Do this after adding UiBrokerStatisticsGroup to the list to avoid missing trades.
               brokerStatistics.RefreshNewSyncWithAllTrades(sec);


               // The source's UserData is the group, which is how the callbacks below know what to
               // attach or detach. The source itself is stored as the line collection's UserData.
               DataSubscriptionSource source = new DataSubscriptionSource();
               source.FirstSubscription += OnFirstSubscription;
               source.AllUnsubscribed += OnAllUnsubscribed;
               source.UserData = brokerStatistics;

               dataSync.UserData = source;
            }         
         }

         return brokerStatistics;
      }

      /// <summary>
      /// Uses a filter with every bound unset, so all trades of the security count. A new filter
      /// object is made on each call.
      /// </summary>
      public UiBrokerStatisticsGroup GetOrCreate(ISecurity sec)
      {         
         UiBrokerStatisticsTradeFilter filter = new UiBrokerStatisticsTradeFilter();
         return GetOrCreate(sec, filter);
      }
    
      /// <summary>
      /// Runs inside the DataSubscriptionSource's list lock and then takes the group map lock. It
      /// re-adds the group to its security's list if an earlier all-unsubscribed pass removed it.
      /// It opens the trade feed subscription only when the security has none, and hooks the group
      /// to the security's trade event.
      /// </summary>
      private void OnFirstSubscription(DataSubscription dataSubscription, object userData)
      {         
         UiBrokerStatisticsGroup brokerStats = (UiBrokerStatisticsGroup)userData;

         lock (_brokerStatsSyncs) {
            List<UiBrokerStatisticsGroup> groups;
            if(!_brokerStatsSyncs.TryGetValue(brokerStats.Security.Id, out groups))
            {
               groups = new List<UiBrokerStatisticsGroup>(1);
               _brokerStatsSyncs[brokerStats.Security.Id] = groups;
            }

            if(!_subscriptions.ContainsKey(brokerStats.Security.Id))
            {
               SubscriptionManager subMngr = _context.Get<SubscriptionManager>();
               // The feed subscription is opened only when none is open yet for the
               // security.
               ISubscription sub = subMngr.Subscribe(brokerStats.Security, "Broker Stats", SubscriptionSource.BrokerStats, MDEntryType.Trade);
               _subscriptions.Add(brokerStats.Security.Id, sub);
            }


            if(!groups.Contains(brokerStats))
               groups.Add(brokerStats);

            IUiSecurity uiSec = FeedDataMngr.GetUiSecurity(brokerStats.Security);            
            uiSec.Trade += brokerStats.OnSecurityTrade;
         }
      }

      /// <summary>
      /// Reverses OnFirstSubscription for one group: it removes the group from its security's list
      /// and unhooks its trade handler. The shared feed subscription is closed only when no group
      /// of that security remains. A missing list or subscription is logged as an error.
      /// </summary>
      private void OnAllUnsubscribed(DataSubscription dataSubscription, object userData)
      {         
         UiBrokerStatisticsGroup brokerStats = (UiBrokerStatisticsGroup)userData;
         
         lock (_brokerStatsSyncs) {
            List<UiBrokerStatisticsGroup> groups;
            if(!_brokerStatsSyncs.TryGetValue(brokerStats.Security.Id, out groups))            
            {
               Log.Error("Error removing last UiBrokerStatistics DataSyncs for '{0}'.", brokerStats.Security.ShortDesc);
               return;
            }

            Log.Trace("All UiBrokerStatistics DataSyncs for '{0}' unsubscribed, removing it.", brokerStats.Security.ShortDesc);

            groups.Remove(brokerStats);

            IUiSecurity uiSec = FeedDataMngr.GetUiSecurity(brokerStats.Security);
            uiSec.Trade -= brokerStats.OnSecurityTrade;
            
            if(groups.Count == 0)
            {
               ISubscription sub;
               if(_subscriptions.TryGetValue(brokerStats.Security.Id, out sub))
               {
                  sub.Unsubscribe();
                  _subscriptions.Remove(brokerStats.Security.Id);
               }
               else
               {
                  Log.Error("Error removing last UiBrokerStatistics DataSyncs for '{0}', last subscription was not faound.", brokerStats.Security.ShortDesc);
               }
            }
         }
      }

      //--- Members --------------------------------------
      IRegistry _context;

      /// <summary>
      /// The open trade feed subscription for each security id, at most one each.
      /// </summary>
      Dictionary<int, ISubscription>                   _subscriptions;
      /// <summary>
      /// Groups per security id. A group enters the list on creation and again on its first
      /// subscription, and leaves it when all its subscriptions are gone.
      /// </summary>
      Dictionary<int, List<UiBrokerStatisticsGroup>>   _brokerStatsSyncs;
   
   } // UiBrokerStatisticsSource
} // LorraLin.Interface.Core.Feeding namespace
