/*
 * Routes strategy value (SV) subscriptions either to the market data feed or to the robot,
 * depending on which side is active. When the robot client reports its feed active and the user
 * config asks for SV from the MD feed, Subscribe hands the request to the feed's subscription
 * manager. Otherwise, if the robot is active, it builds a RobotSvSubscription carrying a
 * StrategyValueManager registration for the symbol. Unsubscribe tells the two kinds apart by
 * runtime type, so each subscription is released through the same path that created it.
 */
using System.Collections.Generic;

using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.InterfaceServer.Core;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Centralizes the Strategy Value (SV) subscription, chosing from Robot or from Feed (to be removed).
    /// </summary>
    class SubscriptionManagerOrRobotSv
    {
        private bool _active;
        private HashSet<string> _registeredSymbols = new HashSet<string>();
        private SubscriptionSource _source;

        public SubscriptionManagerOrRobotSv()
        {
        }

        public ISubscription Subscribe( IStrategyValueRequest svr, ISecurity security, params MDEntryType[] mdEntryTypes )
        {
            // The feed takes precedence: when both feed and robot are active, the robot path is
            // reached only if RetrieveSvFromMdFeed is off.
            if( ClientManager.RobotClient.FeedActive && Config.User.RetrieveSvFromMdFeed ) {
                return FeedDataMngr.SubscriptionManager.Subscribe(security, "Feed SV", _source, mdEntryTypes);
            }
            else if( ClientManager.RobotClient.RobotActive ) {
                if( !_active ) {
                    _active = true;
                }

                string symbol = security.Symbol;

                // To be changed after deciding the new Strategy Value subscription mechanism.
                RobotSvSubscription item = new RobotSvSubscription(symbol);

                // The set records each symbol once, yet every call still returns a new
                // RobotSvSubscription with its own registration.
                _registeredSymbols.Add(symbol);

                var req = svr as StrategyValueRequest;
                var reqAutoUpdate = req == null || req.AutoUpdate;

                var reg = StrategyValueManager.Instance.Register(symbol, false);
                item.Registration = reg;

                // Called for its side effect; the returned UI security is discarded.
                FeedDataMngr.GetUiSecurityOrCreateNonRef( symbol );

                return item;
            }
            else {
                Log.Error("Can't get quotes because Feed and Robot are both inactive.");
                // Callers get null when neither source is active and must check for it.
                return null;
            }
        }

        public void Unsubscribe( ISubscription sub )
        {
            if( sub is RobotSvSubscription ) {
                var item = (RobotSvSubscription)sub;
                item.Unsubscribe();
                return;
            }
            else {
                FeedDataMngr.SubscriptionManager.Unsubscribe(sub, "Feed SV");
            }
        }
    }
}
