/*
 * On a timer, picks the next security that has subscription targets, in ascending id order and
 * wrapping round. For that security it sends a double-check subscription request for the bid and
 * offer sides whose targets are accepted. The timer starts in the constructor with the
 * user-configured interval, and the Interval setter can change or stop it. Each tick handles one
 * security, so a pass over N subscribed securities takes N ticks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Feeding
{
    internal class BookDoubleCheck
    {
        Timer _timer;
        /// <summary>
        /// Round-robin cursor, updated on every tick that finds at least one id.
        /// </summary>
        int _lastSecIdChecked = int.MinValue;

        public BookDoubleCheck()
        {
            _timer = new Timer();
            _timer.Interval = Config.User.DoubleCheckBooksInterval;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why OnTimer
            // takes the feed locks itself.
            _timer.Elapsed += OnTimer;
            _timer.Start();
        }

        //====================================================================================================
        public double Interval
        {
            set
            {
                // double.MinValue acts as the disable value: the timer is stopped and its interval
                // left unchanged.
                if (value == double.MinValue)
                {
                    Log.Info("BookDoubleCheck DISABLED");
                    _timer.Stop();
                    return;
                }
                _timer.Interval = value;
                _timer.Start();
                Log.Info("BookDoubleCheck ENABLED (interval {0} s)", _timer.Interval);
            }
        }

        //====================================================================================================
        void OnTimer(object sender, ElapsedEventArgs e)
        {
            using (Safe.LockMulti(FeedDataMngr.SecuritiesSyncRoot, FeedDataMngr.SubscriptionManager.SyncRoot)) // order matters here - to match instance type's implementation
            {
                // Several targets can share one security id, for example its bid and its offer,
                // hence the sort followed by Distinct.
                var secIds = new List<int>(FeedDataMngr.SubscriptionManager.Targets.Select(kvp => kvp.Key.First));
                secIds.Sort();
                secIds = new List<int>(secIds.Distinct());
                // Example with ids [3, 7, 9]: last 7 gives index 1 and next 9. Last 9 gives index
                // 2, next 3 is past the end and wraps to 0, giving 3. A last id no longer present
                // gives -1 and starts at 3.
                var prevSecIdIndex = secIds.IndexOf(_lastSecIdChecked);

                var nextSecIdIndex = prevSecIdIndex + 1;
                if (nextSecIdIndex >= secIds.Count)
                    nextSecIdIndex = 0;

                // The index arithmetic above reads nothing from the list, so doing it before this
                // empty check is harmless.
                if (secIds.Count == 0)
                    return;

                var secIdToCheck = secIds[nextSecIdIndex];
                _lastSecIdChecked = secIdToCheck;

                var security = FeedDataMngr.GetSecurityById(secIdToCheck);

                if (security == null)
                    return;

                var bidTarget = FeedDataMngr.SubscriptionManager.GetTarget(security, MDEntryType.Bid);
                var askTarget = FeedDataMngr.SubscriptionManager.GetTarget(security, MDEntryType.Offer);

                // A request is sent only for targets in the Accepted status. Bid and
                // offer are checked independently.
                if (bidTarget != null && (bidTarget.Status == SubscriptionStatus.Accepted))
                    FeedDataMngr.SubscriptionManager.SendDoubleCheckSubscriptionRequest(security, MDEntryType.Bid, 0, "Book dbl chk", SubscriptionSource.BookDblCheck);
                if (askTarget != null && (askTarget.Status == SubscriptionStatus.Accepted))
                    FeedDataMngr.SubscriptionManager.SendDoubleCheckSubscriptionRequest(security, MDEntryType.Offer, 0, "Book dbl chk", SubscriptionSource.BookDblCheck);

                // Logged whenever the security is found, whether or not either side was in
                // Accepted status.
                Log.Info("Requesting book double-check of '{0}'", security.ShortDesc);
            }

        }
    }
}
