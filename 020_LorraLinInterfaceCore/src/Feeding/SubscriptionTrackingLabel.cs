/*
 * Counts how many market-data subscriptions are still pending and shows the count on a WinForms
 * label. Each leaf subscription is keyed by security id and entry type in _subscriptions. It is
 * also copied into _acceptedSubscriptions once its status is Accepted, either at Add time or later
 * through the StatusUpdated handler; Error or Cancelled drops it from both maps. Composite
 * subscriptions are flattened into their parts on Add and Remove. Every change raises a UiSignal
 * bound to the main form, whose callback OnSignal redraws the label as accepted-of-total, hides it
 * when nothing is pending and lists pending items in the tooltip.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core.Feeding {
    using Common;

    class SubscriptionTrackingLabel {
        /// <summary>
        /// The (security id, entry type) key means a second subscription for the same pair replaces
        /// the first.
        /// </summary>
        private Dictionary<tuple<int, MDEntryType>, ISubscription> _subscriptions = new Dictionary<tuple<int, MDEntryType>, ISubscription>();
        private Dictionary<tuple<int, MDEntryType>, ISubscription> _acceptedSubscriptions = new Dictionary<tuple<int, MDEntryType>, ISubscription>();
        private Stopwatch _lastSubModify;
        private Label _label;
        private ToolTip _toolTip;
        private UiSignal _signal;

        public SubscriptionTrackingLabel()
        {
            // OnSignal is hooked before any Signal call, so the first Add or Label assignment
            // already triggers a redraw.
            _signal = new UiSignal(FrmMain.Instance);
            _signal.Callback += OnSignal;
        }

        internal Label Label {
            get {
                return _label;
            }
            set {
                _label = value;
                // Signals at once so a newly set label shows the current counts.
                _signal.Signal();
            }
        }

        public ToolTip ToolTip {
            get {
                return _toolTip;
            }
            set {
                _toolTip = value;
            }
        }

        /// <summary>
        /// A composite is walked recursively, so only leaf subscriptions are stored and watched.
        /// </summary>
        public void Add( ISubscription sub )
        {
            CompSubscription cs = sub as CompSubscription;
            if( cs != null ) {
                foreach( var sub2 in cs.Subscriptions ) {
                    Add(sub2);
                }
                return;
            }

            using( Safe.LockInternal(_subscriptions) ) {
                var id = MakeSubId(sub);

                // A subscription that is already Accepted counts as accepted right away. One
                // already Cancelled is neither stored nor watched. Any other status, such as
                // Requesting, is stored as pending and waits for StatusUpdated.
                switch( sub.Status ) {
                case SubscriptionStatus.Accepted:
                    _acceptedSubscriptions[id] = sub;
                    break;
                case SubscriptionStatus.Cancelled:
                    return;
                }

                _lastSubModify = Stopwatch.StartNew();

                _subscriptions[id] = sub;
                sub.StatusUpdated += OnSubscriptionStatusUpdated;

                _signal.Signal();
            }
        }

        /// <summary>
        /// Removes the subscription from both maps and unhooks the handler, so a later status
        /// change on it no longer affects the counts.
        /// </summary>
        public void Remove( ISubscription sub )
        {
            CompSubscription cs = sub as CompSubscription;
            if( cs != null ) {
                foreach( var sub2 in cs.Subscriptions ) {
                    Remove(sub2);
                }
                return;
            }

            using( Safe.LockInternal(_subscriptions) ) {
                var id = MakeSubId(sub);
                bool r = _subscriptions.Remove(id);
                r |= _acceptedSubscriptions.Remove(id);
                _lastSubModify = Stopwatch.StartNew();
                sub.StatusUpdated -= OnSubscriptionStatusUpdated;

                _signal.Signal();
            }
        }

        /// <summary>
        /// Unhooks the handler from every stored subscription and empties both maps; the label is
        /// not redrawn here.
        /// </summary>
        public void Close()
        {
            using( Safe.LockInternal(_subscriptions) ) {
                foreach( var s in _subscriptions.Values ) {
                    s.StatusUpdated -= OnSubscriptionStatusUpdated;
                }
                _subscriptions.Clear();
                _acceptedSubscriptions.Clear();
            }
        }

        /// <summary>
        /// Accepted copies the subscription into the accepted map. Error or Cancelled removes it
        /// from both maps and stops watching it. Other statuses change nothing.
        /// </summary>
        private void OnSubscriptionStatusUpdated( ISubscription sub )
        {
            using( Safe.LockInternal(_subscriptions) ) {
                switch( sub.Status ) {
                // If found in Accepted, move it to '_acceptedSubscriptions'.
                case SubscriptionStatus.Accepted: {
                        var id = MakeSubId(sub);
                        _acceptedSubscriptions[id] = sub;
                        _signal.Signal();
                        break;
                    }

                case SubscriptionStatus.Error:
                case SubscriptionStatus.Cancelled: {
                        using( Safe.LockInternal(_subscriptions) ) {
                            RemoveSubscription(sub);
                            _signal.Signal();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Counts and tooltip are built under the lock, while the label text and visibility are set
        /// after it is released. The tooltip lists pending items as symbol/target, up to 50; with
        /// 60 pending, the 51st ends the list with '...'.
        /// </summary>
        private void OnSignal()
        {
            Label label = _label;
            if( label == null ) {
                return;
            }

            int subscriptionCount;
            int acceptedCount;
            using( Safe.LockInternal(_subscriptions) ) {
                subscriptionCount = _subscriptions.Count;
                acceptedCount = _acceptedSubscriptions.Count;

                if( _toolTip != null && subscriptionCount != acceptedCount ) {
                    int printCount = 0;
                    var sb = new SeparatorStringBuilder(", ");
                    foreach( var sub in _subscriptions.Values ) {
                        if( !_acceptedSubscriptions.ContainsKey(tuple.Make(sub.Security.Id, sub.Target.EntryType)) ) {
                            if( ++printCount > 50 ) {
                                sb.Append("...");
                                break;
                            }

                            sb.Append(sub.Security.Symbol + "/" + (sub.Target?.ToString()));
                        }
                    }
                    _toolTip.SetToolTip(label, sb.ToString());
                }
            }

            label.Text = string.Format(LorraLin.Interface.Core.Properties.Resources.SubscribingX0OfX1, acceptedCount, subscriptionCount);
            // Shown only while something is pending: 3 of 5 accepted shows the label, while 5 of 5
            // or 0 of 0 hides it.
            label.Visible = subscriptionCount != 0 && acceptedCount < subscriptionCount;
        }

        private tuple<int, MDEntryType> MakeSubId( ISubscription sub )
        {
            int securityId = -1;
            var sec = sub.Security;
            securityId = sec.Id;
            
            // Built the same way as the lookup key in OnSignal, so both maps and the tooltip agree
            // on identity.
            return tuple.Make(securityId, sub.Target.EntryType);
        }

        private void RemoveSubscription( ISubscription sub )
        {
            tuple<int, MDEntryType> id = MakeSubId(sub);
            _subscriptions.Remove(id);
            _acceptedSubscriptions.Remove(id);
            sub.StatusUpdated -= OnSubscriptionStatusUpdated;
        }
    }
}
