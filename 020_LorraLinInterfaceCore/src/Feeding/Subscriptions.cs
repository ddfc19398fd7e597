/*
 * Groups and tracks market-data subscriptions behind the ISubscription interface. CompSubscription
 * combines child subscriptions into one. It derives its status from theirs, relays child changes
 * to its StatusUpdated and ChildStatusUpdated events, and signals a lazily created wait handle
 * once the combined status is Accepted. Subscription reads its status from a SubscriptionManager
 * for its target until Unsubscribe or UnsetManager clears that reference, after which it reports
 * Cancelled. RobotSvSubscription becomes accepted when the StrategyValueManager delivers the first
 * strategy value for its symbol, and after that stays accepted only while a registration is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using EFMsgs;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using Safe = LorraLin.Common.Utils.Safe;

namespace LorraLin.Interface.Core.Feeding {
	/// <summary>
	/// SyncRoot exposes the child list itself, so callers locking SyncRoot serialize against
	/// AddSubscription, AddSubscriptions, RemoveSubscription, Contains and the Status scan.
	/// </summary>
	internal class CompSubscription : ISubscription {
		private List<ISubscription> _subscriptions;
		private ManualResetEvent _waitHandle = null;

		public CompSubscription() {
			_subscriptions = new List<ISubscription>();
		}
		/// <summary>
		/// Child handlers are hooked only when the new group is not accepted as a whole; an already
		/// accepted group does not hear later changes from these children.
		/// </summary>
		public CompSubscription(IEnumerable<ISubscription> subscriptions) {
			_subscriptions = new List<ISubscription>(subscriptions);

			if (Status != SubscriptionStatus.Accepted) {
				foreach (ISubscription sub in subscriptions) {
					sub.StatusUpdated += OnChildStatusUpdated;
				}
			}
		}

		public event Action<ISubscription> StatusUpdated;
		public event Action<ISubscription, ISubscription> ChildStatusUpdated;

		public ISecurity Security {
			get {
				// An empty group has no security, so it returns null rather than throwing.
				if (_subscriptions.Count == 0) {
					return null;
				}

				// Every child must share the first child's security Id; mixing securities makes
				// the getter throw instead of picking one.
				ISecurity sec = _subscriptions[0].Security;
				for (int i = 1; i < _subscriptions.Count; i++) {
					ISecurity t = _subscriptions[i].Security;
					if (t.Id != sec.Id) {
						throw new InvalidOperationException(String.Format("CompSubscription has multiple securities: '{0}' and '{1}'.", sec?.Symbol ?? "<null>", t?.Symbol ?? "<null>"));
					}
				}

				return sec;
			}
		}
		public ISubscriptionTarget Target {
			get {
				// A group has no single target, so any read of Target throws; callers must look at
				// the children instead.
				throw new InvalidOperationException("CompSubscription.Target.get is not valid.");
			}
		}
		public string ShortDescription => Print.PrintEnumerable(_subscriptions, "; ", sub => sub.ShortDescription);
		public IEnumerable<ISubscription> Subscriptions => _subscriptions;

		public SubscriptionStatus Status {
			get {
				// With no children the group counts as Cancelled, which is also the state
				// Unsubscribe leaves it in.
				if (_subscriptions.Count == 0) {
					return SubscriptionStatus.Cancelled;
				}

				// Starting from Accepted, any child status with a greater enum value replaces it,
				// so the group reports the highest-valued child status; if all children are
				// Accepted, the result is Accepted.
				var st = SubscriptionStatus.Accepted;
				using (Safe.LockInternal(SyncRoot)) {
					foreach (var sub in _subscriptions) {
						var substatus = sub.Status;
						if (substatus > st) {
							st = substatus;
						}
					}
				}

				return st;
			}
		}
		public bool IsAccepted => Status == SubscriptionStatus.Accepted;
		public bool IsAcceptedOrRequested {
			get {
				var st = Status;
				return st == SubscriptionStatus.Accepted || st == SubscriptionStatus.Requesting;
			}
		}

		public object SyncRoot { get { return _subscriptions; } }

		public void AddSubscription(ISubscription sub) {
			if (sub == null) {
				throw new NullReferenceException("Null ISubscription passed to CompSubscription.AddSubscription()");
			}

			using (Safe.LockInternal(SyncRoot)) {
				_subscriptions.Add(sub);

				// A child that is already accepted gets no handler, so its later status changes do
				// not reach this group.
				if (sub.Status != SubscriptionStatus.Accepted) {
					sub.StatusUpdated += OnChildStatusUpdated;
				}
			}
		}
		public void AddSubscriptions(IEnumerable<ISubscription> subs) {
			using (Safe.LockInternal(SyncRoot)) {
				_subscriptions.AddRange(subs);

				// Unlike AddSubscription, this checks the whole group's status after adding, so
				// one non-accepted child anywhere causes handlers on all the new children.
				if (Status != SubscriptionStatus.Accepted) {
					foreach (ISubscription sub in subs) {
						sub.StatusUpdated += OnChildStatusUpdated;
					}
				}
			}
		}
		public bool Contains(ISubscription sub) {
			using (Safe.LockInternal(SyncRoot)) {
				// Matching is by security and target reference, not by instance, so another
				// subscription with the same security and target counts as contained.
				return _subscriptions.Any(s => s.Security == sub.Security && s.Target == sub.Target);
			}
		}
		public ISubscription GetSubscription(ISecurity security, ISubscriptionTarget target) {
			// Unlike Contains, this scan takes no lock.
			foreach (ISubscription sub in _subscriptions) {
				if (sub.Security == security && sub.Target == target) {
					return sub;
				}
			}

			return null;
		}
		public bool RemoveSubscription(ISubscription sub) {
			using (Safe.LockInternal(SyncRoot)) {
				return _subscriptions.Remove(sub);
			}
		}
		public void Unsubscribe() {
			// Holds the feed manager's securities lock, the subscription manager's lock and this
			// group's lock together while each child unsubscribes, then empties the list.
			using (Safe.LockMultiInternal(FeedDataMngr.SecuritiesSyncRoot, FeedDataMngr.SubscriptionManager.SyncRoot, SyncRoot)) {
				foreach (ISubscription sub in _subscriptions) {
					sub.Unsubscribe();
				}

				_subscriptions.Clear();
			}
		}

		/// <summary>
		/// The argument is ignored; listeners always receive the group itself.
		/// </summary>
		public void NotifyStatusUpdated(ISubscription sub) {
			var statusUpdated = StatusUpdated;
			statusUpdated?.Invoke(this);
		}

		public object Clone() {
			// The clone is a new group holding a clone of each child that clones to a non-null
			// value, so it does not share children with this one.
			var clone = new CompSubscription();
			foreach (ISubscription sub in _subscriptions) {
				var childClone = (ISubscription) sub.Clone();
				if (childClone != null) {
					clone.AddSubscription(childClone);
				}
			}

			return clone;
		}
		public override string ToString() {
			return String.Format("{0:N0} subscriptions: [{1}]", _subscriptions.Count, Print.PrintEnumerable(_subscriptions, ", "));
		}

		#region Implementation Details
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public WaitHandle SubscriptionWaitHandle {
			get {
				// Created at most once under lock(this); it starts signaled if the group is
				// already accepted, otherwise OnChildStatusUpdated sets it when the group turns
				// Accepted.
				lock (this) {
					if (_waitHandle == null) {
						var initialState = Status == SubscriptionStatus.Accepted;
						_waitHandle = new ManualResetEvent(initialState);
					}

					return _waitHandle;
				}
			}
		}
		private void OnChildStatusUpdated(ISubscription sub) {
			// StatusUpdated fires only when the combined status differs from the last one
			// reported; since _prevStatus starts as Cancelled, the first child update raises it
			// unless the group is still Cancelled.
			SubscriptionStatus status = Status;
			if (status != _prevStatus) {
				Action<ISubscription> statusUpdated;
				using (Safe.LockInternal(SyncRoot)) {
					statusUpdated = StatusUpdated;
				}
				statusUpdated?.Invoke(this);
				_prevStatus = status;
			}
			// ChildStatusUpdated fires on every child update, whether or not the combined status
			// changed.
			ChildStatusUpdated?.Invoke(this, sub);

			// The handle is only ever set here, never reset.
			if (_waitHandle != null && Status == SubscriptionStatus.Accepted) {
				_waitHandle.Set();
			}
		}
		#endregion
		private SubscriptionStatus _prevStatus = SubscriptionStatus.Cancelled;
	}

	/// <summary>
	/// Its status lives in the SubscriptionManager under its target; this object keeps only the
	/// manager reference, the target and the source.
	/// </summary>
	internal class Subscription : ISubscription {
		private SubscriptionSource _source;
		private ISubscriptionTarget _target;
		private SubscriptionManager _manager;
		private ManualResetEvent _subscriptionWaitHandle;

		#region Construction
		public Subscription(ISubscriptionTarget target, SubscriptionSource source, SubscriptionManager manager) {
			_target = target;
			_manager = manager;
			_source = source;
		}
		/// <summary>
		/// The finalizer unsubscribes if that has not happened yet, so a dropped subscription still
		/// releases its manager entry.
		/// </summary>
		~Subscription() {
			Unsubscribe();
		}
		#endregion
		#region Properties
		public event Action<ISubscription> StatusUpdated;
		public string ShortDescription {
			get { return Target.ToString(); }
		}
		internal SubscriptionManager Manager {
			get { return _manager; }
		}

		public SubscriptionStatus Status {
			get {
				SubscriptionManager manager = _manager;
				// Once the manager reference is cleared, the status is Cancelled regardless of the
				// manager's records.
				return manager == null ? SubscriptionStatus.Cancelled : manager.GetSubscriptionStatus(_target);
			}
		}
		public ISubscriptionTarget Target {
			get { return _target; }
			set { _target = value; }
		}

		public bool IsAccepted => Status == SubscriptionStatus.Accepted;
		public bool IsAcceptedOrRequested {
			get {
				var st = Status;
				return st == SubscriptionStatus.Accepted || st == SubscriptionStatus.Requesting;
			}
		}

		public ISecurity Security {
			get { return _target.Security; }
		}
		public WaitHandle SubscriptionWaitHandle {
			get {
				// Each read creates a new event and registers it with the manager for this target.
				// The event is signaled when the status is already Accepted and unsignaled while
				// Requesting; any other status throws, so callers should check the status first.
				var status = Status;
				switch (status) {
					case SubscriptionStatus.Accepted:
						lock (this) {
							var eventObj = new ManualResetEvent(true);
							_subscriptionWaitHandle = eventObj;
							_manager.AddSubscriptionWaitHandle(_target, eventObj);
							return eventObj;
						}
					case SubscriptionStatus.Requesting:
						lock (this) {
							var eventObj = new ManualResetEvent(false);
							_subscriptionWaitHandle = eventObj;
							_manager.AddSubscriptionWaitHandle(_target, eventObj);
							return eventObj;
						}
					default:
						throw new InvalidOperationException(String.Format(
							"This subscription ({0}) is not valid anymore. Current Subscription status is {1}", ShortDescription, status));
				}
			}
		}
		#endregion
		#region Actions
		public void UnsetManager() {
			_manager = null;
		}
		public object Clone() {
			SubscriptionManager mng = _manager;
			ISubscriptionTarget t = _target;
			// A clone is a new subscription requested from the same manager for the same security,
			// source and entry type.
			return mng.Subscribe(t.Security, "Sub Clone", _source, t.EntryType);
		}
		public void Unsubscribe() {
			// Clearing the manager after unsubscribing makes repeat calls, including the one from
			// the finalizer, do nothing.
			if (_manager != null) {
				_manager.Unsubscribe(this, "Sub Clone");
				UnsetManager();
			}
		}
		public void NotifyStatusUpdated(ISubscription subscription) {
			// Without a manager the subscription is treated as discarded, and listeners are not
			// notified.
			if (_manager == null) {
				Log.Warning("Subscription should have already been discarded: {0}", this);
				return;
			}
			Action<ISubscription> statusUpdated = StatusUpdated;
			if (statusUpdated != null) {
				statusUpdated(subscription);
			}
		}
		public override string ToString() {
			return ShortDescription;
		}
		#endregion
	}

	/// <summary>
	/// Driven by StrategyValueManager events for one symbol rather than by a SubscriptionManager.
	/// </summary>
	internal class RobotSvSubscription : ISubscription {
		#region Construction
		public RobotSvSubscription(string symbol) {
			_symbol = symbol;
			// The handler is attached here and removed by OnSv on the first message for this
			// symbol.
			StrategyValueManager.Instance.RealStrategyValue += OnSv;
		}
		#endregion
		#region Properties
		public event Action<ISubscription> StatusUpdated;
		internal StrategyValueManager.Registration Registration {
			get { return _registration; }
			set { _registration = value; }
		}

		public bool IsAccepted => Status == SubscriptionStatus.Accepted;
		public bool IsAcceptedOrRequested {
			get {
				var st = Status;
				return st == SubscriptionStatus.Accepted || st == SubscriptionStatus.Requesting;
			}
		}
		public string ShortDescription {
			get { return Target.ToString(); }
		}

		public SubscriptionStatus Status {
			get {
				// Requesting until a strategy value for the symbol arrives; after that Accepted
				// while a registration is set, and Cancelled once Unsubscribe clears it.
				if (!_accepted) {
					return SubscriptionStatus.Requesting;
				}

				return (_registration != null) ? SubscriptionStatus.Accepted : SubscriptionStatus.Cancelled;
			}
		}
		public ISubscriptionTarget Target {
			get { return _target; }
			set { _target = value; }
		}

		public ISecurity Security {
			get { return _target.Security; }
		}
		public WaitHandle SubscriptionWaitHandle {
			get {
				// No wait handle is offered, so callers cannot block on this subscription's
				// acceptance.
				return null;
			}
		}
		#endregion
		#region Actions
		public void NotifyStatusUpdated(ISubscription subscription) {
			if (_registration == null) {
				Log.Warning("RobotSvSubscription should have already been discarded: {0}", this);
				return;
			}
			Action<ISubscription> statusUpdated = StatusUpdated;
			if (statusUpdated != null) {
				statusUpdated(subscription);
			}
		}
		public void Unsubscribe() {
			if (_registration != null) {
				_registration.Unregister();
				_registration = null;
			}
		}
		public object Clone() {
			// Returns the result of registering the same symbol again, or null when this
			// subscription has no registration.
			var reg = _registration;
			if (reg != null) {
				return StrategyValueManager.Instance.Register(_registration.Symbol, false);
			}
			return null;
		}
		#endregion
		private void OnSv(EFFixClient sender, EFStrategyValuesMsg msg) {
			if (msg.strategyValue.securitySymbol == _symbol) {
				// Only the first matching message changes state and notifies. If no registration
				// is set at that moment, NotifyStatusUpdated only logs a warning, so the
				// acceptance goes unannounced.
				bool wasAccepted = _accepted;
				_accepted = true;

				StrategyValueManager.Instance.RealStrategyValue -= OnSv;

				if (!wasAccepted) {
					NotifyStatusUpdated(this);
				}
			}
		}
		private bool _accepted;
		private string _symbol;
		private ISubscriptionTarget _target;
		private StrategyValueManager.Registration _registration;
		private ManualResetEvent _subscriptionWaitHandle;
	}
}
