/*
 * A WinForms control that tracks a set of security symbols, gets their latest trade, bid and ask
 * prices, and reports progress and results in a link label with an auto-update checkbox. Symbols
 * enter through SetSymbols or AddSymbols, which check each against DataManager and keep unknown
 * ones in a separate not-found set. RequestStrategyValues then either asks StrategyValueManager
 * once per symbol, keeps manager registrations while auto-update is checked, or subscribes to
 * market data. Values from every source pass through OnStrategyValue(StrategyValue), which merges
 * them into the per-symbol entry and raises StrategyValueUpdated; CheckAllValuesUpdated then moves
 * the state to received. The _values dictionary is both the data store and the lock, taken after
 * the securities, subscription-manager and manager roots, and label refreshes go through UiSignals
 * bound to SyncControl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;

namespace LorraLin.Interface.Core
{
	public class StrategyValueRequest : UserControl, IStrategyValueRequest
	{
		/// <summary>
		/// Lowest server revision, compared with RobotClient.VersionRevision both in Load and in
		/// SetLabelText, at which heartbeat echoes and latency are used.
		/// </summary>
		private const int IS_HEARTBEAT_ECHO_REVISION = 10003;
		/// <summary>
		/// StrategyValue stays null until data or an accepted subscription arrives. Updated records
		/// that something arrived since the last one-shot request cleared it.
		/// </summary>
		private class PerSymbolInfo
		{
			public StrategyValue StrategyValue;
			public bool Updated;

			public override string ToString()
			{
				return "Updated=" + Updated + " - " + StrategyValue;
			}
		}

		public event Action<object, bool> AutoUpdateChanged;
		public event Deleg<object, StrategyValue> StrategyValueUpdated;
		public event DelegVoid AllStrategyValuesUpdated;

		/// <summary>
		/// Drives the label text. NotRequested shows "not active", RequestedAndWaiting lists the
		/// pending symbols and RequestedAndReceived lists the results; only CheckAllValuesUpdated
		/// sets the received state.
		/// </summary>
		private RequestState _state = RequestState.NotRequested;
		private EFFixReceiver _messageReceiver;
		/// <summary>
		/// Keyed by symbol, so label listings come out in key order; the same object is exposed as
		/// SyncRoot and used as the lock for this class's own state.
		/// </summary>
		private SortedDictionary<string, PerSymbolInfo> _values;
		/// <summary>
		/// Holds messages that arrive before the control is created or after it is disposed; Load
		/// takes the list and replays it.
		/// </summary>
		private List<EFStrategyValuesMsg> _pendingMsgs;
		/// <summary>
		/// Manager registrations per symbol, kept only while auto-update is checked;
		/// RequestStrategyValues removes them otherwise.
		/// </summary>
		private readonly Dictionary<string, StrategyValueManager.Registration> _registrations = new Dictionary<string, StrategyValueManager.Registration>();
		private readonly Dictionary<string, ISubscription> _mdRegistrations = new Dictionary<string, ISubscription>();
		/// <summary>
		/// Symbols DataManager did not know. They are shown in the label and moved into _values
		/// when the link is clicked.
		/// </summary>
		private readonly DictionarySet<string> _notFoundSymbols = new DictionarySet<string>();
		private SubscriptionSource _source;
		private IRegistry _context;
		private bool _singleLine;
		private bool _requestMdFeedingIfAvailable;
		private bool _requestHighFreqyHeartbeats;
		private bool _isShowOnlyOnError;
		private string _lastLblMessage;
		/// <summary>
		/// Int64.MinValue means heartbeat tracking never started; Load sets it to the last sent
		/// tick, so only echoes received after that show latency.
		/// </summary>
		private long _firstSentTick = Int64.MinValue;
		private string _controlsNamePath;
		private Control _syncControl;
		private UiSignal _allValuesUpdatedSignal;
		private UiSignal _updateLabelTextSignal;
		/// <summary>
		/// Guards tm250_Tick so a tick does not update the label while a previous tick's update is
		/// still holding the lock.
		/// </summary>
		private BoolLock _selfUpdate;
		private HighFreqUpdateRequest _highFreqUpdateRequest;
		private Stopwatch _highFreqUpdateRequestSw;

		private IContainer components;
		private LinkLabel lblMessage;
		private CheckBox chkAutoUpdate;
		private ToolTip toolTip;
		private TableLayoutPanel tlp;
		private Timer tm250;

		public StrategyValueRequest()
		{
			InitializeComponent();

			// Add border only to normal control
			// otherwise, when hosting in QuoteManager, it will accumulate continuously
			// Had to move it in constructor because when added as child to DockState, the Load is called multiple times
			// The same if using RegisterChildDisplays
			BorderPainter bp = new BorderPainter(this);
			bp.Color = Color.LemonChiffon;

			if (Config.User != null)
			{
				chkAutoUpdate.Checked = Config.User.AutoUpdatePreview;
			}

			_values = new SortedDictionary<string, PerSymbolInfo>();

			if (!DesignMode)
			{
				if (FeedDataMngr.SubscriptionManager != null && StrategyValueManager.Instance != null)
				{
					// Declares the lock order securities, subscription manager, manager, then
					// _values. Every multi-lock in this class takes them in this relative order.
					DebugLock.SetLockOrder(FeedDataMngr.SecuritiesSyncRoot, FeedDataMngr.SubscriptionManager.SyncRoot, StrategyValueManager.Instance.SyncRoot, _values);
					DebugLock.SetLockName(_values, "StrategyValueRequest.SyncRoot");
				}
			}
		}

		/// <summary>
		/// Without the graph permission, auto-update is unchecked and disabled, so
		/// RequestStrategyValues always takes the one-shot path. A missing PermissionSet only logs
		/// and leaves the checkbox alone.
		/// </summary>
		public void Init(IRegistry context)
		{
			_context = context;

			PermissionSet p = _context.Get<PermissionSet>();
			if (p == null)
			{
				Log.Error("PermissionSet not assigned to context in StrategyValueRequest.Init()");
				return;
			}

			if (!p.Has("Robot.Graph.Enabled"))
			{
				chkAutoUpdate.Enabled = false;
				chkAutoUpdate.Checked = false;
			}
		}

		/// <summary>
		/// With nothing registered, only the handler is detached, without locks. Otherwise
		/// detaching, manager unregistration and market-data unsubscription all run under the three
		/// outer locks. Registrations whose Symbol is null are not unregistered but are still
		/// cleared.
		/// </summary>
		public void Closed()
		{
			if (!DesignMode && FeedDataMngr.SubscriptionManager != null && StrategyValueManager.Instance != null)
			{
				if (_registrations.Count == 0 && _mdRegistrations.Count == 0)
				{
					StrategyValueManager.Instance.StrategyValue -= OnStrategyValue;
				}
				else
				{
					using (Safe.LockMultiInternal(
						FeedDataMngr.SecuritiesSyncRoot,
						FeedDataMngr.SubscriptionManager.SyncRoot,
						StrategyValueManager.Instance.SyncRoot))
					{
						StrategyValueManager.Instance.StrategyValue -= OnStrategyValue;
						foreach (var reg in _registrations.Values)
						{
							if (reg.Symbol != null)
							{
								reg.Unregister();
							}
						}
						_registrations.Clear();
						foreach (var sub in _mdRegistrations.Values)
						{
							Unsubscribe(sub);
						}
						_mdRegistrations.Clear();
					}
				}
			}
		}

		internal RequestState State
		{
			get
			{
				return _state;
			}
			set
			{
				_state = value;
			}
		}

		internal EFFixReceiver MessageReceiver
		{
			set
			{
				_messageReceiver = value;
				// Removing before adding keeps exactly one handler attached, even when this setter
				// runs more than once.
				StrategyValueManager.Instance.StrategyValue -= OnStrategyValue;
				StrategyValueManager.Instance.StrategyValue += OnStrategyValue;
			}
		}

		/// <summary>
		/// Rebinds both UiSignals to the new control and detaches the callbacks from the old
		/// signals first, so those no longer refresh this control. Null clears both. After that,
		/// NotifyAllStrategyValuesUpdated raises its event directly and ScheduleUpdateLabelText
		/// falls back to Parent.
		/// </summary>
		public Control SyncControl
		{
			get
			{
				return _syncControl;
			}
			set
			{
				_syncControl = value;

				if (_allValuesUpdatedSignal != null)
				{
					_allValuesUpdatedSignal.Callback -= OnAllValuesUpdatedSignalCallback;
				}
				if (_updateLabelTextSignal != null)
				{
					_updateLabelTextSignal.Callback -= UpdateLabelText;
				}

				if (_syncControl != null)
				{
					_allValuesUpdatedSignal = new UiSignal(_syncControl, "StrategyValueRequest.AllValuesUpdatedSignal");
					_allValuesUpdatedSignal.Callback += OnAllValuesUpdatedSignalCallback;

					_updateLabelTextSignal = new UiSignal(_syncControl, "StrategyValueRequest.UpdateLabelTextSignal");
					_updateLabelTextSignal.Callback += UpdateLabelText;
				}
				else
				{
					_allValuesUpdatedSignal = null;
					_updateLabelTextSignal = null;
				}
			}
		}

		public bool ShowOnlyOnError
		{
			get
			{
				return _isShowOnlyOnError;
			}
			set
			{
				_isShowOnlyOnError = value;
			}
		}

		public object SyncRoot { get { return _values; } }

		/// <summary>
		/// Returns the dictionary's live key collection without locking; GetSymbols returns a copy
		/// taken under the lock.
		/// </summary>
		public ICollection<string> Symbols { get { return _values.Keys; } }

		[DefaultValue(false)]
		public bool AutoUpdate
		{
			get
			{
				return chkAutoUpdate.Checked;
			}
			set
			{
				chkAutoUpdate.Checked = value;
			}
		}

		/// <summary>
		/// Setting true pins the checkbox to the top-right inside the padding and ends the label 3
		/// pixels before it; setting false only stores the flag.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool SingleLine
		{
			get
			{
				return _singleLine;
			}
			set
			{
				_singleLine = value;

				if (value)
				{
					chkAutoUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
					chkAutoUpdate.Location = new Point(ClientSize.Width - chkAutoUpdate.Width - Padding.Right, Padding.Top);
					lblMessage.Width = chkAutoUpdate.Left - lblMessage.Left - 3;
				}
			}
		}

		[DefaultValue(false)]
		public bool DebugColors
		{
			set
			{
				if (value)
				{
					BackColor = Color.LightGreen;
					lblMessage.BackColor = Color.LightSkyBlue;
					chkAutoUpdate.BackColor = Color.LightCyan;
				}
			}
		}

		[DefaultValue(false)]
		public bool RequestMdFeedingIfAvailable
		{
			// When true and the robot client's feed is active, RequestStrategyValues subscribes
			// through market data instead of through StrategyValueManager.
			get
			{
				return _requestMdFeedingIfAvailable;
			}
			set
			{
				_requestMdFeedingIfAvailable = value;

				if (value)
				{
					Log.Error("StrategyValueRequest.RequestMdFeedingIfAvailable is not fully implemented yet.");
				}
			}
		}

		/// <summary>
		/// Lists each registered symbol as "Requesting", then each held symbol as "Received",
		/// joined by "; ". A symbol that is both registered and held appears twice.
		/// </summary>
		public string StatusDesc
		{
			get
			{
				var sb = new SeparatorStringBuilder("; ", _registrations.Count * 8);
				foreach (var kv in _registrations)
				{
					sb.AppendFormat("{0}: Requesting", kv.Key);
				}
				foreach (var kv in _values)
				{
					sb.AppendFormat("{0}: Received", kv.Key);
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// Symbols whose Updated flag is still false, copied under the lock.
		/// </summary>
		public IList<string> PendingSymbols
		{
			get
			{
				var pendingSymbols = new List<string>();

				using (Safe.LockInternal(_values))
				{
					foreach (var kv in _values)
					{
						if (!kv.Value.Updated)
						{
							pendingSymbols.Add(kv.Key);
						}
					}
				}

				return pendingSymbols;
			}
		}

		public bool RequestHighFreqyHeartbeats
		{
			get
			{
				return _requestHighFreqyHeartbeats;
			}
			set
			{
				_requestHighFreqyHeartbeats = value;
			}
		}

		public bool HasSymbol(string symbol)
		{
			using (Safe.LockInternal(_values))
			{
				return _values.ContainsKey(symbol);
			}
		}

		public IEnumerable<string> GetSymbols()
		{
			using (Safe.LockInternal(_values))
			{
				return new List<string>(_values.Keys);
			}
		}

		/// <summary>
		/// Only the entries are dropped. Registrations are removed by the next
		/// RequestStrategyValues, and the trace is written only if something was actually cleared.
		/// </summary>
		public void ClearSymbols()
		{
			bool update;
			using (Safe.LockInternal(_values))
			{
				update = _values.Count != 0;
				_values.Clear();
			}

			ScheduleUpdateLabelText();

			if (update)
			{
				Log.Trace("StrategyValueRequest.ClearSymbols()");
			}
		}

		/// <summary>
		/// Held symbols missing from the new set are removed, the not-found set is emptied, then
		/// the new set is added. For example, held {A,B} with new {B,C} removes A, keeps B's entry
		/// untouched, adds C and returns true.
		/// </summary>
		public bool SetSymbols(IEnumerable<string> symbols)
		{
			bool anyChange = false;

			using (Safe.LockInternal(_values))
			{
				_notFoundSymbols.Clear();

				// The keys are copied first because RemoveSymbol changes the dictionary, which
				// would break an enumeration over _values.Keys.
				string[] symbArr = new string[_values.Count];
				_values.Keys.CopyTo(symbArr, 0);
				foreach (string symbol in symbArr)
				{
					if (!symbols.Contains(symbol))
					{
						RemoveSymbol(symbol);
						anyChange = true;
					}
				}
				// Clearing the cached text makes the next SetLabelText rewrite the label and
				// tooltip even when the new text matches.
				_lastLblMessage = null;
			}
			anyChange |= AddSymbols(symbols);

			return anyChange;
		}

		public bool SetSymbol(string symbol)
		{
			return SetSymbols(SingleEnumerable.Create(symbol));
		}

		/// <summary>
		/// Runs under all four locks. Unknown symbols, other than the VirtualOrderImporter.MULTIPLE
		/// marker (case-insensitive), go to the not-found set; known new symbols get a fresh entry;
		/// held symbols are left as they are. It returns true only for added known symbols, and a
		/// label refresh is scheduled when any symbol was added or not found.
		/// </summary>
		public bool AddSymbols(IEnumerable<string> symbols)
		{
			bool anyFailed = false;
			bool anyChange = false;

			using (Safe.LockMultiInternal(
				FeedDataMngr.SecuritiesSyncRoot,
				FeedDataMngr.SubscriptionManager.SyncRoot,
				StrategyValueManager.Instance.SyncRoot,
				_values))
			{
				foreach (string symbol in symbols)
				{
					StockInfo si = DataManager.GetInfo(symbol);
					if (si == null)
					{
						// VOrder Symbols
						if (String.Compare(symbol, VirtualOrderImporter.MULTIPLE, true) != 0)
						{
							anyFailed = true;
							_notFoundSymbols.Set(symbol);
						}
					}
					else
					{
						if (!_values.Keys.Contains(symbol))
						{
							AddSymbolInternal(symbol);
							anyChange = true;
							anyFailed = true;
						}
					}
				}
			}

			if (anyFailed)
			{
				ScheduleUpdateLabelText();
			}

			if (anyChange)
			{
				Log.Trace("StrategyValueRequest.AddSymbols( {0} ) - symbols: {1}", Print.PrintEnumerable(symbols, ','), Print.PrintEnumerable(_values.Keys, ','));
			}
			return anyChange;
		}

		/// <summary>
		/// Unlike AddSymbols, this counts a newly not-found symbol as a change, holds only the
		/// _values lock and schedules no label refresh.
		/// </summary>
		public bool AddSymbol(string symbol)
		{
			bool anyChange = AddSymbolInternal(symbol);
			if (anyChange)
			{
				Log.Trace("StrategyValueRequest.AddSymbol( {0} ) - symbols: {1}", symbol, Print.PrintEnumerable(_values.Keys, ','));
			}
			return anyChange;
		}

		/// <summary>
		/// Also drops the symbol from the not-found set. It returns true only when a held entry was
		/// removed, and leaves any registration for RequestStrategyValues to clean up.
		/// </summary>
		public bool RemoveSymbol(string symbol)
		{
			using (Safe.LockInternal(_values))
			{
				_notFoundSymbols.Remove(symbol);
				bool result = _values.Remove(symbol);

				if (result)
				{
					Log.Trace("StrategyValueRequest.RemoveSymbol( {0} ) - symbols: {1}", symbol, Print.PrintEnumerable(_values.Keys, ','));
				}

				return result;
			}
		}

		public void RequestStrategyValues()
		{
			if (StrategyValueManager.Instance == null || StrategyValueManager.Instance.SyncRoot == null || _values == null)
			{
				return;
			}

			// Not-found symbols drop the state to NotRequested. The method returns only when no
			// known symbol remains; otherwise it goes on with the known ones.
			if (_notFoundSymbols.Count != 0)
			{
				_state = RequestState.NotRequested;
				ScheduleUpdateLabelText();

				using (Safe.LockInternal(_values))
				{
					// Realy no symbols, only not found ones
					if (_values.Count == 0)
					{
						return;
					}
				}
			}

			// The state goes to waiting before any data is requested, so the label lists every
			// symbol as pending until its value arrives.
			_state = RequestState.RequestedAndWaiting;
			ScheduleUpdateLabelText();

			bool registerFromRobot;
			// Check if Md Feeding is available, and should try to register from it
			if (_requestMdFeedingIfAvailable && ClientManager.RobotClient.FeedActive)
			{
				registerFromRobot = false;
			}
			else
			{
				registerFromRobot = true;
			}

			if (registerFromRobot)
			{
				using (Safe.Lock(StrategyValueManager.Instance.SyncRoot))
				{
					// One-shot path: every Updated flag is reset under the lock, then the manager
					// is asked per symbol outside that lock. When RequestSingleUpdate returns
					// false, the manager's cached value is applied at once and the symbol counts
					// as updated. With ShowOnlyOnError, the control is shown when no cached value
					// exists or all three prices are zero.
					if (!chkAutoUpdate.Checked)
					{
						var symbols = new List<string>();

						using (Safe.LockInternal(_values))
						{
							symbols.AddRange(_values.Keys);

							foreach (var kv in _values.Values)
							{
								kv.Updated = false;
							}
						}
						foreach (var symbol in symbols)
						{
							bool needsSvReq = StrategyValueManager.Instance.RequestSingleUpdate(symbol);
							PerSymbolInfo perSymbolInfo;
							if (!needsSvReq && _values.TryGetValue(symbol, out perSymbolInfo))
							{
								StrategyValue sV = StrategyValueManager.Instance.GetLastStrategyValue(symbol);
								if (sV != null)
								{
									perSymbolInfo.StrategyValue = sV;
									perSymbolInfo.Updated = true;
									if ((perSymbolInfo.StrategyValue == null || perSymbolInfo.StrategyValue.tradePrice == 0 && perSymbolInfo.StrategyValue.bidPrice == 0 && perSymbolInfo.StrategyValue.askPrice == 0) && _isShowOnlyOnError)
									{
										Visible = true;
									}
								}
								else if (_isShowOnlyOnError)
								{
									Visible = true;
								}
							}
						}
					}
					else
					{
						// Auto-update path: registers each held symbol that has no registration
						// yet, so repeated calls do not register twice.
						using (Safe.LockInternal(_values))
						{
							foreach (var symbol in _values.Keys)
							{
								if (!_registrations.ContainsKey(symbol))
								{
									_registrations.Add(symbol, StrategyValueManager.Instance.Register(symbol, false));
								}
							}
						}
					}
				}
			}
			else
			{
				Log.Trace("Registering StartegyValues from MD Feeding");
				using (Safe.LockMultiInternal(
					FeedDataMngr.SecuritiesSyncRoot,
					FeedDataMngr.SubscriptionManager.SyncRoot,
					StrategyValueManager.Instance.SyncRoot,
					_values))
				{
					// A symbol is subscribed again when it has no subscription or its subscription
					// is no longer accepted or requested. Trade, bid and offer entries are
					// requested, and the security's book, trade and status events are hooked.
					foreach (var symbol in _values.Keys)
					{
						ISubscription sub;
						if (!_mdRegistrations.TryGetValue(symbol, out sub) || !sub.IsAcceptedOrRequested)
						{
							sub = FeedDataMngr.SubscriptionManager.Subscribe(symbol, "SV Req", _source, MDEntryType.Trade, MDEntryType.Bid, MDEntryType.Offer);
							IUiSecurity sec = FeedDataMngr.GetUiSecurity(symbol);
							sec.BidsUpdated += OnMdBidUpdate;
							sec.AsksUpdated += OnMdAskUpdate;
							sec.Trade += OnMdTradeUpdate;
							sub.StatusUpdated += OnMdSubStatusUpdated;

							_mdRegistrations[symbol] = sub;
						}
					}
				}
			}

			// Unregister if removed from list
			var toBeRemoved = new List<string>();
			using (Safe.LockInternal(_values))
			{
				// With auto-update off, every manager registration is removed; with it on, only
				// those for symbols no longer held. Market-data subscriptions are removed only for
				// symbols in this list, so only for symbols that had a manager registration.
				foreach (string symbol in _registrations.Keys)
				{
					if (!chkAutoUpdate.Checked || !_values.ContainsKey(symbol))
					{
						toBeRemoved.Add(symbol);
					}
				}
			}
			foreach (string symbol in toBeRemoved)
			{
				StrategyValueManager.Registration reg;
				if (_registrations.TryGetValue(symbol, out reg))
				{
					reg.Unregister();
					_registrations.Remove(symbol);
				}

				ISubscription sub;
				if (_mdRegistrations.TryGetValue(symbol, out sub))
				{
					Unsubscribe(sub);
					_mdRegistrations.Remove(symbol);
				}
			}

			// Cached values applied above may already complete the set, so the received state is
			// checked right away.
			CheckAllValuesUpdated();

			if (_messageReceiver == null)
			{
				Log.Warning("StrategyValueRequest.MessageReceiver was not properly assigned.");
			}
		}

		/// <summary>
		/// Security events are detached only when the subscription has a resolved Security.
		/// </summary>
		private void Unsubscribe(ISubscription sub)
		{
			sub.Unsubscribe();
			if (sub.Security != null)
			{
				IUiSecurity sec = FeedDataMngr.GetUiSecurity(sub.Security);
				sec.BidsUpdated -= OnMdBidUpdate;
				sec.AsksUpdated -= OnMdAskUpdate;
				sec.Trade -= OnMdTradeUpdate;
			}
		}

		/// <summary>
		/// Prefers the held entry's value and falls back to the manager's cache for symbols that
		/// are not held or have no value yet. A null symbol returns null.
		/// </summary>
		public StrategyValue GetStrategyValue(string symbol)
		{
			if (symbol == null)
			{
				return null;
			}

			using (Safe.LockInternal(_values))
			{
				PerSymbolInfo psi;
				if (_values.TryGetValue(symbol, out psi))
				{
					if (psi.StrategyValue != null)
					{
						return psi.StrategyValue;
					}
				}
			}

			return StrategyValueManager.Instance.GetLastStrategyValue(symbol);
		}

		/// <summary>
		/// Answers only for market-data subscriptions; symbols served through StrategyValueManager
		/// always give false.
		/// </summary>
		public bool IsAccepted(string symbol, MDEntryType entryType)
		{
			ISubscription sub;
			if (_mdRegistrations.TryGetValue(symbol, out sub))
			{
				return Feeding.SubscriptionManager.IsAccepted(sub, entryType);
			}

			return false;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Values that arrived while the control was hidden are reflected as soon as it becomes
			// visible.
			if (Visible && !DesignMode)
			{
				CheckAllValuesUpdated();
				ScheduleUpdateLabelText();
			}
		}

		/// <summary>
		/// The high-frequency request is disposed only when present and the control is not yet
		/// disposed. The timer stops and the latency handler is detached, then Closed releases
		/// registrations and subscriptions.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			base.OnHandleDestroyed(e);

			// If control closed with handle, Unsubscribe to HighFreq updates
			// This can happen if is, for example, displayed at a child window docked
			// closing parent window
			var hfUpdReq = _highFreqUpdateRequest;

			if (hfUpdReq != null && !IsDisposed)
			{
				hfUpdReq.Dispose();
			}

			tm250.Stop();

			if (hfUpdReq != null)
			{
				ClientManager.RobotClient.EfFixClient.LatencyInfoUpdated -= OnLatencyInfoUpdated;
			}

			Closed();
		}

		private void StrategyValueRequest_Load(object sender, EventArgs e)
		{
			List<EFStrategyValuesMsg> pMsgs;
			// The queue is taken and nulled under the lock and replayed outside it. Messages
			// arriving afterwards while the control is not created start a new queue, and a
			// replayed message can be queued again for the same reason.
			using (Safe.LockMulti(
				StrategyValueManager.Instance.SyncRoot,
				_values))
			{
				pMsgs = _pendingMsgs;
				_pendingMsgs = null;
			}

			if (pMsgs != null)
			{
				foreach (var msg in pMsgs)
				{
					OnStrategyValue(null, msg);
				}
			}

			chkAutoUpdate.Text = Properties.Resources.AutomaticAbrev4;

			_selfUpdate = new BoolLock();

			// Heartbeat tracking starts only when requested, when connected to the Robot module
			// and when the server revision reaches IS_HEARTBEAT_ECHO_REVISION. It starts the 250
			// ms timer, records the first sent tick and re-attaches the latency handler exactly
			// once.
			if (_requestHighFreqyHeartbeats && ClientManager.RobotClient.ModuleConnectedTo == SystemModule.Robot
				&& ClientManager.RobotClient.VersionRevision >= IS_HEARTBEAT_ECHO_REVISION)
			{
				tm250.Start();
				_firstSentTick = ClientManager.RobotClient.EfFixClient.LastSentTick;
				_highFreqUpdateRequest = HighFreqUpdateRequest.Request();
				_highFreqUpdateRequestSw = Stopwatch.StartNew();

				ClientManager.RobotClient.EfFixClient.LatencyInfoUpdated -= OnLatencyInfoUpdated;
				ClientManager.RobotClient.EfFixClient.LatencyInfoUpdated += OnLatencyInfoUpdated;
			}

			UpdateLabelText();
		}

		/// <summary>
		/// Not-found symbols are moved into _values with empty entries and no DataManager check,
		/// then a new request is made. If one still gets no price, the label lists it under symbols
		/// with no price or book.
		/// </summary>
		private void lblMessage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (_notFoundSymbols.Count != 0)
			{
				using (Safe.LockInternal(_values))
				{
					foreach (var symbol in _notFoundSymbols)
					{
						_values[symbol] = new PerSymbolInfo();
					}
					_notFoundSymbols.Clear();
				}
			}
			RequestStrategyValues();
		}

		private void chkAutoUpdate_CheckedChanged(object sender, EventArgs e)
		{
			// Before creation, setting the checkbox from the constructor, Init or AutoUpdate
			// starts no request and raises no event.
			if (!Created)
			{
				return;
			}

			RequestStrategyValues();

			if (AutoUpdateChanged != null)
			{
				AutoUpdateChanged(this, chkAutoUpdate.Checked);
			}
		}

		private void tm250_Tick(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked)
			{
				return;
			}
			using (_selfUpdate.CreateLock())
			{
				UpdateLabelText();
			}
		}

		/// <summary>
		/// Ignored before creation or after disposal. The value is cached in the manager even for
		/// symbols not held, but events fire only for held ones. An equal or newer dateTime
		/// replaces the entry; an older one only fills zero prices. For example, held 10:00 with
		/// bid 0 and ask 5, plus incoming 09:59 with bid 4 and ask 6, gives bid 4, ask 5 and time
		/// 10:00.
		/// </summary>
		private void OnStrategyValue(StrategyValue sv)
		{
			if (!Created || IsDisposed)
			{
				return;
			}

			using (Safe.LockMulti(
				StrategyValueManager.Instance.SyncRoot,
				_values))
			{
				if (Log.HasTrace)
				{
					Log.Trace("StrategyValueRequest - StrategyValue received: symbol={0} tradePrice={1} bidPrice={2} askPrice={3} controlTree={4}", sv.securitySymbol, sv.tradePrice, sv.bidPrice, sv.askPrice, _controlsNamePath);
				}

				StrategyValueManager.Instance.SetLastStrategyValue(sv.securitySymbol, sv);

				PerSymbolInfo psi;
				if (!_values.TryGetValue(sv.securitySymbol, out psi))
				{
					return;
				}
				// Only set value if its newer
				if (psi.StrategyValue == null || psi.StrategyValue.dateTime <= sv.dateTime)
				{
					psi.StrategyValue = sv;
					psi.Updated = true;
				}
				else
				{
					psi.Updated = true;
					if (Log.HasInfo)
					{
						Log.Info("StrategyValueRequest.OnStrategyValue() - New StrategyValue for '{0}' ({1}) is older than current {2}. Replacing only unknown values.", sv.securitySymbol, sv.dateTime, psi.StrategyValue.dateTime);
					}
					if (psi.StrategyValue.bidPrice == 0)
					{
						psi.StrategyValue.bidPrice = sv.bidPrice;
					}
					if (psi.StrategyValue.askPrice == 0)
					{
						psi.StrategyValue.askPrice = sv.askPrice;
					}
					if (psi.StrategyValue.tradePrice == 0)
					{
						psi.StrategyValue.tradePrice = sv.tradePrice;
					}
				}
			}

			// Raise to listeners with the complete struct
			Deleg<object, StrategyValue> tmp = StrategyValueUpdated;
			if (tmp != null)
			{
				tmp(this, sv);
			}

			CheckAllValuesUpdated();
		}

		/// <summary>
		/// Queueing happens under the same locks Load uses to take the queue, so no message is lost
		/// between the check and the swap.
		/// </summary>
		private void OnStrategyValue(EFFixClient sender, EFStrategyValuesMsg msg)
		{
			using (Safe.LockMulti(
				StrategyValueManager.Instance.SyncRoot,
				_values))
			{
				if (IsDisposed || !Created)
				{
					if (_pendingMsgs == null)
					{
						_pendingMsgs = new List<EFStrategyValuesMsg>();
					}
					_pendingMsgs.Add(msg);
					return;
				}
			}

			OnStrategyValue(msg.strategyValue);
		}

		/// <summary>
		/// Creates the entry when missing, so market-data events can add symbols to _values. The
		/// same object then goes to OnStrategyValue, where its equal dateTime passes the
		/// newer-or-equal check and marks it updated.
		/// </summary>
		private void OnMdTradeUpdate(IUiSecurity sec, UiTrade trade)
		{
			PerSymbolInfo psi;

			using (Safe.LockMulti(
				StrategyValueManager.Instance.SyncRoot,
				_values))
			{
				psi = GetOrCreatePerSymbolInfo(sec.Security);

				psi.StrategyValue.tradePrice = (float)trade.Price;
				psi.StrategyValue.dateTime = trade.TransactTime;
			}
			OnStrategyValue(psi.StrategyValue);
		}

		/// <summary>
		/// Acts only on Accepted and ignores symbols that are not held. When this control's own
		/// subscription is accepted, it replays the manager's cached value, or an empty one
		/// carrying only the symbol. Then it marks the entry updated even without prices, so an
		/// empty book does not keep the label waiting.
		/// </summary>
		private void OnMdSubStatusUpdated(ISubscription sub)
		{
			var status = sub.Status;
			if (status == SubscriptionStatus.Accepted)
			{
				// Force request the last strategy value
				using (Safe.LockMultiInternal(
					FeedDataMngr.SecuritiesSyncRoot,
					FeedDataMngr.SubscriptionManager.SyncRoot,
					StrategyValueManager.Instance.SyncRoot,
					_values))
				{
					// Check if we are actually suscribed to it, no need create record to unregistered ones
					// check _values instead of registrations it could be a record from another strategy value request

					string sym = sub.Security.Symbol;
					PerSymbolInfo psi;
					if (!_values.TryGetValue(sym, out psi))
					{
						return;
					}

					ISubscription ourReg;
					if (_mdRegistrations.TryGetValue(sub.Security.Symbol, out ourReg) && ourReg.IsAccepted)
					{
						StrategyValue sv = StrategyValueManager.Instance.GetLastStrategyValue(sym);
						if (sv == null)
						{
							sv = new StrategyValue();
							sv.securitySymbol = sym;
						}
						OnStrategyValue(sv);
					}

					if (!psi.Updated)
					{
						psi.Updated = true;

						CheckAllValuesUpdated();
					}
				}
			}
		}

		/// <summary>
		/// The top of book is index 0. An empty book gives price 0 and keeps the current time. A
		/// change under 0.00001 returns without notifying, so repeated book events with the same
		/// top raise nothing. For example, bid 10.5 again does nothing, while an emptied book sets
		/// bid to 0.
		/// </summary>
		private void OnMdBidOrAskUpdate(IUiSecurity sec, BindingList<UiOffer> book, bool isBid)
		{
			PerSymbolInfo psi;

			using (Safe.LockMulti(
				StrategyValueManager.Instance.SyncRoot,
				_values))
			{
				psi = GetOrCreatePerSymbolInfo(sec.Security);

				DateTime time = DateTime.MinValue;
				double price;
				if (book.Count != 0)
				{
					price = book[0].Price;
					time = book[0].CreateTime;
				}
				else
				{
					price = 0;
				}

				var strVal = psi.StrategyValue;
				float prev = isBid ? strVal.bidPrice : strVal.askPrice;
				if (Math.Abs(prev - price) < 0.00001)
				{
					return;
				}

				if (isBid)
				{
					strVal.bidPrice = (float)price;
				}
				else
				{
					strVal.askPrice = (float)price;
				}

				// Don't override current trade time if there is no quote time
				if (time != DateTime.MinValue)
				{
					psi.StrategyValue.dateTime = time;
				}
			}

			OnStrategyValue(psi.StrategyValue);
		}
		private void OnMdBidUpdate(IUiSecurity sec, BindingList<UiOffer> bids)
		{
			OnMdBidOrAskUpdate(sec, bids, true);
		}
		private void OnMdAskUpdate(IUiSecurity sec, BindingList<UiOffer> asks)
		{
			OnMdBidOrAskUpdate(sec, asks, false);
		}

		/// <summary>
		/// Caller must hold the _values lock. Creates the entry, or fills a missing value carrying
		/// the symbol, and never touches Updated.
		/// </summary>
		private PerSymbolInfo GetOrCreatePerSymbolInfo(ISecurity sec)
		{
			PerSymbolInfo psi;
			if (!_values.TryGetValue(sec.Symbol, out psi))
			{
				psi = new PerSymbolInfo();
				psi.StrategyValue = new StrategyValue();
				psi.StrategyValue.securitySymbol = sec.Symbol;
				_values[sec.Symbol] = psi;
			}
			else if (psi.StrategyValue == null)
			{
				psi.StrategyValue = new StrategyValue();
				psi.StrategyValue.securitySymbol = sec.Symbol;
			}
			return psi;
		}

		/// <summary>
		/// A known symbol always gets a fresh entry, even when already held, which discards its
		/// value and Updated flag; true is returned only when the symbol is new. Adding known A
		/// twice returns true, then false, and resets A both times. Unknown symbols return true
		/// only when newly not found.
		/// </summary>
		protected bool AddSymbolInternal(string symbol)
		{
			bool anyChange = false;

			using (Safe.LockInternal(_values))
			{
				StockInfo si = DataManager.GetInfo(symbol);
				if (si != null)
				{
					if (!_values.Keys.Contains(symbol))
					{
						anyChange = true;
					}

					_values[symbol] = new PerSymbolInfo();
				}
				else
				{
					if (!_notFoundSymbols.Contains(symbol))
					{
						anyChange = true;
					}

					_notFoundSymbols.Set(symbol);
				}
			}

			return anyChange;
		}

		/// <summary>
		/// The text depends on the state. While waiting, more than 10 held symbols get a "(pending
		/// / total)" prefix; for example, 12 held with 3 pending gives "(3 / 12) A, B, C".
		/// Exceptions are logged and not rethrown to the timer or signal that called it.
		/// </summary>
		private void UpdateLabelText()
		{
			try
			{
				bool showUpdateLink = true;

				StringBuilder sb = new StringBuilder();
				Utils.CheckThreadUiLanguage();
				if (_values.Count == 0)
				{
					showUpdateLink = false;
					sb.Append(Properties.Resources.NoMonitoredSecurity);
					sb.Append(". ");
				}
				else
				{
					using (Safe.LockInternal(_values))
					{
						if (_state == RequestState.RequestedAndWaiting)
						{
							StringBuilder sbSt = new StringBuilder(_values.Count * 2);
							int unkCount = 0;
							foreach (var kv in _values)
							{
								if (!kv.Value.Updated)
								{
									unkCount++;
									if (sbSt.Length != 0)
									{
										sbSt.Append(", ");
									}
									sbSt.Append(kv.Key);
								}
							}
							if (_values.Count > 10)
							{
								sbSt.Insert(0, "(" + unkCount.ToString("N0") + " / " + _values.Count.ToString("N0") + ") ");
							}
							sb.AppendFormat(Properties.Resources.RetrievingMarketDataFor, sbSt);
						}
						else if (_state == RequestState.RequestedAndReceived)
						{
							int noValCount = 0;
							StringBuilder sbQuoteResp = new StringBuilder();
							foreach (var kv in _values)
							{
								var perSymb = kv.Value;
								// A symbol with no value, or with trade, bid and ask all zero, is
								// listed as having no price or book.
								if (perSymb.StrategyValue == null || (perSymb.StrategyValue.tradePrice == 0 && perSymb.StrategyValue.bidPrice == 0 && perSymb.StrategyValue.askPrice == 0))
								{
									if (sbQuoteResp.Length != 0)
									{
										sbQuoteResp.Append(", ");
									}
									noValCount++;
									sbQuoteResp.Append(kv.Key);
								}
							}

							// Shown when at least one symbol has a price. All held symbols are
							// listed, and those with a value but zero bid and ask are tagged with
							// the lowercased LastAbrev4 resource.
							if (_values.Count > noValCount)
							{
								SeparatorStringBuilder sbs = new SeparatorStringBuilder(", ");
								foreach (var kv in _values)
								{
									if (kv.Value.StrategyValue != null && kv.Value.StrategyValue.bidPrice == 0 && kv.Value.StrategyValue.askPrice == 0)
									{
										sbs.AppendFormat("{0} ({1})", kv.Key, Properties.Resources.LastAbrev4.ToLower());
									}
									else
									{
										sbs.Append(kv.Key);
									}
								}
								sb.AppendFormat(Properties.Resources.MarketDataForRetrievedSuccessfully, sbs);
							}
							if (sbQuoteResp.Length != 0)
							{
								if (_isShowOnlyOnError)
								{
									Visible = true;
								}

								sb.Append(Properties.Resources.SymbolsHaveNoPxOrBook);
								AppendCountIfAbove(sb, noValCount, _values.Count, 10);
								sb.Append(": ");
								sb.Append(sbQuoteResp);
							}
							else if (_isShowOnlyOnError)
							{
								Visible = false;
							}

						}
						else
						{
							sb.AppendFormat("{0}. ", Properties.Resources.NotActive);
						}
					}
				}

				// Appended in any state, and it forces the link on so the user can retry the
				// unknown symbols.
				if (_notFoundSymbols.Count != 0)
				{
					showUpdateLink = true;
					sb.Append(Properties.Resources.SecuritiesNotFound);
					AppendCountIfAbove(sb, _notFoundSymbols.Count, _values.Count, 10);
					sb.Append(": ");
					sb.Append(Print.PrintEnumerable(_notFoundSymbols, ", "));
				}

				// A text that ends its sentence (market data obtained, not active, none monitored) takes no second ". ".
				if (!sb.ToString().EndsWith(". "))
				{
					sb.Append(". ");
				}
				SetLabelText(sb.ToString(), showUpdateLink);
			}
			catch (Exception ex)
			{
				Log.Exception("Error updating quote request label", ex);
			}
		}

		/// <summary>
		/// Rerouted to the UI thread through BeginInvoke. Adds the version and server name, then
		/// the disconnected or connecting status, then latency or heartbeat-absence details.
		/// </summary>
		private void SetLabelText(string text, bool showUpdateLink)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Deleg<string, bool>(SetLabelText), text, showUpdateLink);
				return;
			}

			string tlcText = Created ? Utils.GetTopLevelControlTextOrName(this) : "<not created>";
			string version = Version.Text;
			if (ClientManager.RobotClient.LogonResp != null)
			{
				if (!String.IsNullOrEmpty(ClientManager.RobotClient.LogonResp.ServerName))
				{
					version += " - " + ClientManager.RobotClient.LogonResp.ServerName;
				}
			}

			StringBuilder sb = new StringBuilder(text);
			sb.Append(" (" + version + ")");

			var cli = ClientManager.RobotClient.EfFixClient;

			if (ClientManager.RobotClient.EfFixClient.Status != ClientServer.ConnectionStatus.Connected)
			{
				sb.Append(" - " + Properties.Resources.Disconnected);
			}
			else
			{
				var connecting = FrmConnecting.Data;
				if (_requestHighFreqyHeartbeats && connecting != null && !connecting.IsDone)
				{
					string status;
					double p;
					connecting.GetStatus(out status, out p);
					sb.Append(" - " + Properties.Resources.Connecting + ": " + status.Replace(Environment.NewLine, "  "));
				}

				if (_requestHighFreqyHeartbeats && ClientManager.RobotClient.ModuleConnectedTo == SystemModule.Robot
					&& ClientManager.RobotClient.VersionRevision >= IS_HEARTBEAT_ECHO_REVISION && _firstSentTick != Int64.MinValue)
				{
					long lastEchoTick = cli.LastRecvEchoTick;
					if (lastEchoTick > _firstSentTick && cli.LastLatency != long.MinValue)
					{
						sb.AppendFormat(" - {0}: {1}", Properties.Resources.LatencyAbrev4, Print.PrintDateTimeInTicks(cli.LastLatency));

						long elapsedSinceEcho = PerfCounter.NowTicks - cli.LastRecvEchoTick;

						// The threshold is the heartbeat interval converted with
						// Stopwatch.Frequency plus 1e7. For example, interval 1000 and frequency
						// 10,000,000 give 20,000,000 ticks since the last echo.
						if (elapsedSinceEcho > cli.HeartbeatSendInterval * 0.001 * Stopwatch.Frequency + 1e7 && Config.User.HeartbeatAbscenceAlert)
						{
							sb.Append(" - ");
							sb.AppendFormat(Properties.Resources.NoHeartbeatForX, Print.PrintDateTimeInTicks(elapsedSinceEcho));
						}
					}
					else if ((connecting == null || connecting.IsDone) && Config.User.HeartbeatAbscenceAlert)
					{
						long elapsedSinceEcho = PerfCounter.NowTicks - cli.LastRecvEchoTick;

						sb.Append(" - ");
						sb.AppendFormat(Properties.Resources.NoHeartbeatForX, Print.PrintDateTimeInTicks(elapsedSinceEcho));
					}
				}
			}

			if (showUpdateLink)
			{
				bool nonUnderlined = false;
				string labelText;
				// Messages of 100 characters or more get the link in front, where the label's
				// AutoEllipsis cannot cut it off; LinkArea then takes the first occurrence instead
				// of the last.
				if (sb.Length < 100)
				{
					sb.Append(" [" + Properties.Resources.RefreshText + "]");
				}
				else
				{
					// mover frente pra linkArea pegar a posição certa
					sb.Insert(0, "[" + Properties.Resources.RefreshText + "] ");
					nonUnderlined = true;
				}

				labelText = sb.ToString();
				// The label and tooltip are rewritten, and logged, only when the text changes, so
				// 250 ms ticks with the same text do nothing.
				if (labelText != _lastLblMessage)
				{
					_lastLblMessage = labelText;
					lblMessage.Text = labelText;

					try
					{
						toolTip.SetToolTip(lblMessage, lblMessage.Text);
					}
					catch (Exception ex)
					{
						Log.Exception("Error setting SVR ToolTip.", ex);
					}

					Log.Info("Quote value preview message updated: {0}", lblMessage.Text);
				}

				try
				{
					if (!nonUnderlined)
					{
						int indexLink = lblMessage.Text.LastIndexOf(Properties.Resources.RefreshText);
						if (indexLink != -1)
						{
							try
							{
								lblMessage.LinkArea = new LinkArea(indexLink, Properties.Resources.RefreshText.Length);
							}
							catch (Exception ex)
							{
								Log.Exception("Error setting SVR link text", ex);
							}
						}
						else
						{
							lblMessage.LinkArea = new LinkArea();
						}
					}
					else
					{
						string refText = Properties.Resources.RefreshText;
						int indexLink = lblMessage.Text.IndexOf(refText);
						if (indexLink != -1)
						{
							lblMessage.LinkArea = new LinkArea(indexLink, refText.Length);
						}
						else
						{
							lblMessage.LinkArea = new LinkArea();
						}
					}
				}
				catch (Exception ex)
				{
					Log.Exception("Error updating clickable area of StrategyValueRequest", ex);
				}
			}
			else
			{
				string labelText = sb.ToString();
				if (labelText != _lastLblMessage)
				{
					_lastLblMessage = labelText;
					lblMessage.Text = labelText;
				}
				lblMessage.LinkArea = new LinkArea();
			}
		}

		/// <summary>
		/// Count 12, total 40 and above 10 append " (12 / 40)"; count 10 appends nothing.
		/// </summary>
		private void AppendCountIfAbove(StringBuilder sb, int count, int totalCount, int above)
		{
			if (count > above)
			{
				sb.Append(" (");
				sb.Append(count.ToString("N0"));
				sb.Append(" / ");
				sb.Append(totalCount);
				sb.Append(")");
			}
		}

		/// <summary>
		/// With no symbols, or with any pending symbol that has no cached manager value, it returns
		/// without touching the label. With A updated and B pending but cached, only a refresh is
		/// scheduled. When all are updated, the state becomes received and listeners are notified.
		/// </summary>
		private void CheckAllValuesUpdated()
		{
			bool allUpdated;
			using (Safe.LockMulti(
				StrategyValueManager.Instance.SyncRoot,
				_values))
			{
				allUpdated = _values.Count != 0;
				bool allHasPrevValue = _values.Count != 0;

				foreach (var kv in _values)
				{
					string sym = kv.Key;
					var psi = kv.Value;
					if (!psi.Updated)
					{
						allUpdated = false;
						StrategyValue sV = StrategyValueManager.Instance.GetLastStrategyValue(sym);
						if (sV == null)
						{
							allHasPrevValue = false;
						}
					}
				}

				// Nothing to do
				if (!allHasPrevValue)
				{
					return;
				}
			}

			if (allUpdated)
			{
				_state = RequestState.RequestedAndReceived;
				NotifyAllStrategyValuesUpdated();
			}

			ScheduleUpdateLabelText();
		}

		/// <summary>
		/// True when the symbol has either a manager registration or a market-data subscription.
		/// </summary>
		private bool IsSymbolRegistered(string symbol)
		{
			using (Safe.LockInternal(_values))
			{
				return _registrations.ContainsKey(symbol) || _mdRegistrations.ContainsKey(symbol);
			}
		}

		/// <summary>
		/// Joins names from this control up through its parents, such as "self/panel/form". The
		/// result is stored for the trace line in OnStrategyValue.
		/// </summary>
		private void BuildControlNamePath()
		{
			StringBuilder sb = new StringBuilder(16);
			Control cur = this;
			do
			{
				if (sb.Length != 0)
				{
					sb.Append('/');
				}
				sb.Append(cur.Name);
				cur = cur.Parent;
			} while (cur != null);

			_controlsNamePath = sb.ToString();
		}

		/// <summary>
		/// Today gives the time only, yesterday gives the Yesterday resource plus the time, and any
		/// other day adds the date in the "yyyy-dd-MM" order as written.
		/// </summary>
		private string PrintProbablyTodayTime(DateTime dateTime)
		{
			DateTime now = DateTime.Today;
			if (dateTime.Date == now)
			{
				return dateTime.ToString("HH:mm:ss");
			}
			else if (dateTime.Date == now.Add(new TimeSpan(-1, 0, 0, 0)))
			{
				return String.Format("{0}, {1}", Properties.Resources.Yesterday, dateTime.ToString("HH:mm:ss"));
			}
			return dateTime.ToString("HH:mm:ss (yyyy-dd-MM)");
		}

		/// <summary>
		/// Without a signal, the event is raised on the caller's thread; with one, it is deferred
		/// to the signal's callback, which also refreshes the label.
		/// </summary>
		private void NotifyAllStrategyValuesUpdated()
		{
			if (_allValuesUpdatedSignal == null)
			{
				// Raise event in the thread
				DelegVoid tmp = AllStrategyValuesUpdated;
				if (tmp != null)
				{
					tmp();
				}
			}
			else
			{
				_allValuesUpdatedSignal.Signal();
			}
		}

		private void OnAllValuesUpdatedSignalCallback()
		{
			// Raise event in the thread
			DelegVoid tmp = AllStrategyValuesUpdated;
			if (tmp != null)
			{
				tmp();
			}

			ScheduleUpdateLabelText();
		}

		/// <summary>
		/// Returns DateTime.MaxValue when no entry has a value.
		/// </summary>
		private DateTime GetOldestDateTime()
		{
			DateTime old = DateTime.MaxValue;
			using (Safe.LockInternal(_values))
			{
				foreach (var kv in _values)
				{
					var psi = kv.Value;
					if (psi.StrategyValue != null && psi.StrategyValue.dateTime < old)
					{
						old = psi.StrategyValue.dateTime;
					}
				}
			}

			return old;
		}

		/// <summary>
		/// Binds SyncControl to Parent on first use. With neither present, it logs and skips the
		/// refresh.
		/// </summary>
		private void ScheduleUpdateLabelText()
		{
			// When using the designer, we still need to set the gui
			// For instance in the server grid items
			if (_updateLabelTextSignal == null)
			{
				if (Parent == null)
				{
					Log.Error("StrategyValueRequest.SyncControl is not asigned and no Parent is present.");
					return;
				}
				SyncControl = this.Parent;
			}

			_updateLabelTextSignal.Signal();
		}

		/// <summary>
		/// Only signals when a signal exists and, unlike ScheduleUpdateLabelText, never falls back
		/// to Parent.
		/// </summary>
		private void OnLatencyInfoUpdated(object client, long latency)
		{
			if (_updateLabelTextSignal != null)
			{
				_updateLabelTextSignal.Signal();
			}
		}

		public override string ToString()
		{
			return String.Format("StrategyValueRequest - RobotRegistrations: {0} - MdRegistrations: {1}", Print.PrintEnumerable(_registrations.Keys, "; "), Print.PrintEnumerable(_mdRegistrations, "; "));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The label sits in column 0 and the checkbox in column 1. tm250 ticks every 250 ms but is
		/// started only by Load under the heartbeat conditions.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(StrategyValueRequest));
			lblMessage = new LinkLabel();
			chkAutoUpdate = new CheckBox();
			toolTip = new ToolTip(components);
			tlp = new TableLayoutPanel();
			tm250 = new Timer(components);
			tlp.SuspendLayout();
			SuspendLayout();
			// 
			// lblMessage
			// 
			lblMessage.AutoEllipsis = true;
			resources.ApplyResources(lblMessage, "lblMessage");
			lblMessage.Name = "lblMessage";
			lblMessage.TabStop = true;
			lblMessage.LinkClicked += new LinkLabelLinkClickedEventHandler(lblMessage_LinkClicked);
			// 
			// chkAutoUpdate
			// 
			resources.ApplyResources(chkAutoUpdate, "chkAutoUpdate");
			chkAutoUpdate.Name = "chkAutoUpdate";
			chkAutoUpdate.UseVisualStyleBackColor = true;
			chkAutoUpdate.CheckedChanged += new EventHandler(chkAutoUpdate_CheckedChanged);
			// 
			// tlp
			// 
			resources.ApplyResources(tlp, "tlp");
			tlp.Controls.Add(lblMessage, 0, 0);
			tlp.Controls.Add(chkAutoUpdate, 1, 0);
			tlp.Name = "tlp";
			// 
			// tm250
			// 
			tm250.Interval = 250;
			tm250.Tick += new EventHandler(tm250_Tick);
			// 
			// StrategyValueRequest
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Info;
			Controls.Add(tlp);
			Name = "StrategyValueRequest";
			Load += new EventHandler(StrategyValueRequest_Load);
			tlp.ResumeLayout(false);
			tlp.PerformLayout();
			ResumeLayout(false);
		}
	}
}
