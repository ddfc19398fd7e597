using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using TcpClient = LorraLin.ClientServer.TcpClient;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The connection to the robot server: an EFFixClient over TCP. It logs on (EF01/EF02, two-factor
	/// EF21/EF22), keeps what the logon response granted, hands the EF messages to DataManager and the
	/// FIX market data lines travelling beside them to FixReceiver. The forms subscribe to its events
	/// and to EfFixClient.Receiver.
	/// </summary>
	internal class RobotClient : IClient
	{
		private readonly TcpClient _tcpClient = new TcpClient();
		private readonly EFFixClient _efFixClient;
		private readonly IsFixFactory _fixFactory = new IsFixFactory();
		private readonly FieldSource _fixDecoder = new FieldSource();
		private readonly FixEncoder _fixEncoder = new FixEncoder();
		private readonly FixReceiver _fixReceiver;
		private readonly Dictionary<SystemModule, ModuleState> _systemStatus = new Dictionary<SystemModule, ModuleState>();

		private EFSystemLogonResponseMsg _logonResp;
		private EFSystemLogonResponseMsg _lastLogonResp;
		private EFSystemLogonResponseMsg _lastPasswordResetLogonResp;
		private string _login;
		private string _lastSessionHash;
		private bool _requestSupervisionMode;
		private bool _clearDataOnLogonResponse = true;
		private bool _optimizeSymbolPosition;
		private bool _optimizeRoAndRePosition;
		private bool _optimizeRoAndRePositionOnNextLogin = true;
		private int _versionRevision = -1;
		private bool _clientPushAvailable;
		private IWriteableRegistry _context;
		private bool _writeRecvMsgsToLog;
		private bool _printDecodedBinaryMessage;
		private volatile bool _blockMsgProcessing;
		private volatile bool _slowdownMsgProcessing;

		/// <summary>Fully logged on (after the two-factor step when there is one).</summary>
		public event DelegVoid Connected;
		public event DelegVoid ConnectionLost;
		public event Deleg<ConnectionStatus> ConnectionStatusUpdated;
		/// <summary>Every logon response, on the receiving thread.</summary>
		public event EFMsgDelegate<EFSystemLogonResponseMsg> LogonResponse;
		/// <summary>Every logon response, on the UI thread.</summary>
		public event EFMsgDelegate<EFSystemLogonResponseMsg> LogonResponse_UI;
		/// <summary>An accepted logon that waits for the two-factor code (on the UI thread).</summary>
		public event EFMsgDelegate<EFSystemLogonResponseMsg> OnTwoFactorLogonResponse;
		public event EFMsgDelegate<EFTwoFactorAuthResponseMsg> TwoFactorAuthResponse_UI;
		public event Action<object, int> VersionRevisionUpdated;

		public RobotClient()
		{
			_fixFactory.Init();
			_fixReceiver = new FixReceiver(_fixFactory, null);
			_efFixClient = new EFFixClient(_tcpClient);
			_efFixClient.FixEncoder = _fixEncoder;
			_efFixClient.SentSystemModule = SystemModule.Robot;
			_efFixClient.HeartbeatReceiveModules.Set(SystemModule.Robot);
			_efFixClient.StatusUpdated += OnStatusUpdated;
			_efFixClient.ConnectionStarted += OnConnectionStarted;
			_efFixClient.ConnectionLost += OnConnectionLost;

			EFFixReceiver receiver = _efFixClient.Receiver;
			receiver.SystemLogonResponse += OnSystemLogonResponse;
			receiver.TwoFactorAutheticationResponse += OnTwoFactorAuthResponse;
			receiver.SystemStatus += OnSystemStatus;
			receiver.Notify += OnNotify;
			receiver.Message += OnMessage;
			receiver.RawMessage += OnRawMessage;
			receiver.FixEFMsg += OnFixEFMsg;
			// The EFFixClient's own logon handler (subscribed first) ends a refused session, and the
			// login form reads LastLogonResp on that status change: it is kept before the typed
			// handlers run.
			receiver.RawEFFixMessage += (sender, line, msg) => { if (msg is EFSystemLogonResponseMsg) _lastLogonResp = (EFSystemLogonResponseMsg)msg; };
			receiver.AddCustomDecoder("8=" + _fixFactory.BeginString, new FixLineDecoder(this));
			DataManager.Subscribe(receiver);
		}

		#region IClient

		public string Name
		{
			get { return "Robot"; }
		}

		public string LastMessage
		{
			get { return _efFixClient.LastMessage; }
		}

		public ConnectionStatus CurrentStatus
		{
			get { return _efFixClient.Status; }
		}

		/// <summary>
		/// Logs on with the login, passwords and address set before; returns once the logon request
		/// is sent (or the connection failed). The answer comes through the events.
		/// </summary>
		public void Connect()
		{
			Log.Info("RobotClient.Connect() - Address={0} Login={1}", _tcpClient.Address, _login);
			_efFixClient.RequestSupervisor = _requestSupervisionMode;
			if (!_optimizeSymbolPosition)
				_efFixClient.LastSymbolPosition = 0;
			if (!_optimizeRoAndRePosition || !_optimizeRoAndRePositionOnNextLogin)
			{
				_efFixClient.LastRoPosition = 0;
				_efFixClient.LastRePosition = 0;
			}
			_optimizeRoAndRePositionOnNextLogin = true;
			if (_tcpClient.TcpReceiver == null)
				_tcpClient.TcpReceiver = NewTcpReceiver();
			_efFixClient.HeartbeatSendInterval = Config.Application.HeartbeatSendIntervalConnectedToIs * 1000d;
			// The received lines go to the log (for its later analysis) as the config says.
			_writeRecvMsgsToLog = Config.Application.WriteRecvMsgsToLog;
			_efFixClient.Start();
		}

		public void Disconnect()
		{
			Log.Info("RobotClient.Disconnect()");
			_efFixClient.Stop();
			_logonResp = null;
		}

		#endregion

		/// <summary>
		/// Asks the server to reset the user's password (EMailPasswordReset notice with login, e-mail
		/// and taxpayer id), connecting first when not connected (the notice then goes in place of the logon request).
		/// </summary>
		public void RequestPasswordReset(string login, string email, string taxPayerId)
		{
			Login = login;
			TextPassword = null;
			Md5Password = null;
			Sha1Password = null;
			var notice = new EFNotifyMsg(NotifyCodes.EMailPasswordReset, string.Join(";", login, email, taxPayerId));
			if (CurrentStatus != ConnectionStatus.Connected && CurrentStatus != ConnectionStatus.Connecting)
			{
				_efFixClient.FirstMsgToSendInsteadOfLogonRequest = notice;
				Connect();
			}
			else
				_efFixClient.Sender.Send(notice);
		}

		public void ConnectInWorkerThread()
		{
			Thread thread = new Thread(Connect);
			thread.Name = "RobotClient.Connect";
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// The receiver of the connection (made on the first connect; both kinds hold the one
		/// client).
		/// </summary>
		private ITcpReceiver NewTcpReceiver()
		{
			switch (Config.Application.TcpReceiverType)
			{
				case ApplicationConfigSet.TcpReceiverTypes.Dual:
				case ApplicationConfigSet.TcpReceiverTypes.DualAsync:
					DualAsyncTcpReceiver dual = new DualAsyncTcpReceiver();
					dual.ThreadType = ThreadTypes.LongLived;
					return dual;
				case ApplicationConfigSet.TcpReceiverTypes.SingleWithProcessThread:
					_efFixClient.Receiver.SetUseReceiveQueueOnNewThread("RobotReceiveQueue", "Robot Process");
					return new SingleTcpReceiver();
				default:
					return new SingleTcpReceiver();
			}
		}

		/// <summary>
		/// Replaces the registered server by one that answers in process (demo and log analysis).
		/// </summary>
		public SimulatedServer ActivateSimulatedServer()
		{
			IWriteableRegistry context = _context;
			SimulatedServer server = context.Get<IServer>() as SimulatedServer;
			if (server == null)
			{
				server = new SimulatedServer(_efFixClient, context);
				context.Set<IServer>(server);
				Log.Info("Simulated server activated.");
			}
			return server;
		}

		#region Properties

		/// <summary>The session's registry (server, controls); the robot order rows are made in it.</summary>
		public IWriteableRegistry Context
		{
			get { return _context; }
			set
			{
				// The session's exchange-order broker: FIX over this connection; its execution
				// reports fill the order lists (DirOrdDataManager).
				var broker = new Orders.InterfaceBroker(new FixSenderAdapter(_efFixClient), _fixReceiver, _fixFactory, value);
				value.Set(broker);
				value.Set<LorraLin.Broker.IBroker>(broker);
				Orders.DirOrdDataManager.Init(value);
				_context = value;
				_context.Set(_fixReceiver); // the FIX side of the session, as the robot order list reads it
				DataManager.VirtualOrderMapper.Context = value;
			}
		}

		public EFFixClient EfFixClient
		{
			get { return _efFixClient; }
		}

		public IsFixFactory FixFactory
		{
			get { return _fixFactory; }
		}

		public FieldSource FixDecoder
		{
			get { return _fixDecoder; }
		}

		public IFixEncoder FixEncoder
		{
			get { return _fixEncoder; }
		}

		public FixReceiver FixReceiver
		{
			get { return _fixReceiver; }
		}

		/// <summary>
		/// "host:port" (several split by commas); the parse errors of a bad address are thrown.
		/// </summary>
		public string ServerAddress
		{
			get { return _tcpClient.Address; }
			set { _tcpClient.Address = value; }
		}

		public string IpAddress
		{
			get { return _tcpClient.RemoteAddress; }
		}

		/// <summary>Set before the passwords: the client's MD5 password is computed from both.</summary>
		public string Login
		{
			get { return _login; }
			set
			{
				_login = value;
				_efFixClient.Username = value;
			}
		}

		public string TextPassword
		{
			get { return _efFixClient.TextPassword; }
			set { _efFixClient.TextPassword = value; }
		}

		public string Md5Password
		{
			get { return _efFixClient.Md5Password; }
			set { _efFixClient.Md5Password = value; }
		}

		public byte[] Sha1Password
		{
			get { return _efFixClient.Sha1Password; }
			set { _efFixClient.Sha1Password = value; }
		}

		/// <summary>EFFixClient.BINARY_SWITCH_TAG asks the server for the binary protocol.</summary>
		public string SenderTextPassword
		{
			get { return _efFixClient.SenderTextPassword; }
			set { _efFixClient.SenderTextPassword = value; }
		}

		public string SimulateLoginAs
		{
			get { return _efFixClient.SimulateLoginAs; }
			set { _efFixClient.SimulateLoginAs = value; }
		}

		public bool RequestSupervisionMode
		{
			get { return _requestSupervisionMode; }
			set { _requestSupervisionMode = value; }
		}

		/// <summary>Logon asks only for the symbols after the last one received.</summary>
		public bool OptimizeSymbolPosition
		{
			get { return _optimizeSymbolPosition; }
			set { _optimizeSymbolPosition = value; }
		}

		/// <summary>Logon asks only for the orders and reports after the last ones received.</summary>
		public bool OptimizeRoAndRePosition
		{
			get { return _optimizeRoAndRePosition; }
			set { _optimizeRoAndRePosition = value; }
		}

		/// <summary>Cleared for one logon (the next asks for every order again).</summary>
		public bool OptimizeRoAndRePositionOnNextLogin
		{
			get { return _optimizeRoAndRePositionOnNextLogin; }
			set { _optimizeRoAndRePositionOnNextLogin = value; }
		}

		/// <summary>An accepted logon empties the data of the previous session.</summary>
		public bool ClearDataOnLogonResponse
		{
			get { return _clearDataOnLogonResponse; }
			set { _clearDataOnLogonResponse = value; }
		}

		/// <summary>The accepted logon of the current session; null when disconnected.</summary>
		public EFSystemLogonResponseMsg LogonResp
		{
			get { return _logonResp; }
		}

		/// <summary>The last logon response, accepted or not.</summary>
		public EFSystemLogonResponseMsg LastLogonResp
		{
			get { return _lastLogonResp; }
		}

		/// <summary>The last rejected logon that offered a password reset.</summary>
		public EFSystemLogonResponseMsg LastPasswordResetLogonResp
		{
			get { return _lastPasswordResetLogonResp; }
		}

		/// <summary>Hash of the session the local data files belong to; sent on logon.</summary>
		public string SessionHash
		{
			get { return _efFixClient.SessionHash; }
			set { _efFixClient.SessionHash = value; }
		}

		public string LastSessionHash
		{
			get { return _lastSessionHash; }
			set { _lastSessionHash = value; }
		}

		public int ProtocolVersion
		{
			get { return _efFixClient.ProtocolVersionFromServer; }
		}

		public bool BinaryMode
		{
			get { return _efFixClient.BinaryMode; }
		}

		/// <summary>Revision of the server's version (from its name), -1 when unknown.</summary>
		public int VersionRevision
		{
			get { return _versionRevision; }
		}

		public SystemModule ModuleConnectedTo
		{
			get { return _logonResp != null ? _logonResp.ModuleConnectedTo : SystemModule.Unknown; }
		}

		public string ServerName
		{
			get { return _logonResp != null ? _logonResp.ServerName : null; }
		}

		/// <summary>Supervision mode was asked for and the user holds the supervisor permission.</summary>
		public bool IsSupervisor
		{
			get { return _requestSupervisionMode && HasPermission(InterfacePermissions.ExecutionSupervisor); }
		}

		/// <summary>The server can push orders to the client (its ClientPushAvailable notice).</summary>
		public bool ClientPushAvailable
		{
			get { return _clientPushAvailable; }
		}

		public List<string> BiUsersAndGroups
		{
			get { return _logonResp != null && _logonResp.BiUsersAndGroups != null ? _logonResp.BiUsersAndGroups : new List<string>(); }
		}

		/// <summary>Robot orders, exchange orders and market data all travel on this connection.</summary>
		public bool RobotActive
		{
			get { return CurrentStatus == ConnectionStatus.Connected; }
		}

		public bool OrdersActive
		{
			get { return CurrentStatus == ConnectionStatus.Connected; }
		}

		public bool FeedActive
		{
			get { return CurrentStatus == ConnectionStatus.Connected; }
		}

		public bool WriteRecvMsgsToLog
		{
			get { return _writeRecvMsgsToLog; }
			set { _writeRecvMsgsToLog = value; }
		}

		public bool PrintDecodedBinaryMessage
		{
			get { return _printDecodedBinaryMessage; }
			set { _printDecodedBinaryMessage = value; }
		}

		public bool PrintNetworkDebug
		{
			get { return _efFixClient.TraceLogging; }
			set { _efFixClient.TraceLogging = value; }
		}

		/// <summary>Errors of the message processing thread are also shown in the mini log.</summary>
		public bool ShowMinilogOnProcessThread { get; set; }

		/// <summary>Simulated fault: the message processing thread stops while set.</summary>
		public bool BlockMsgProcessing
		{
			get { return _blockMsgProcessing; }
			set { _blockMsgProcessing = value; }
		}

		/// <summary>Simulated fault: each received message waits 100 ms.</summary>
		public bool SlowdownMsgProcessing
		{
			get { return _slowdownMsgProcessing; }
			set { _slowdownMsgProcessing = value; }
		}

		#endregion

		public bool IsInVersion(LorraLin.InterfaceServer.Core.Version.Revisions revision)
		{
			return _versionRevision >= (int)revision;
		}

		/// <summary>Connected to an interface server whose revision is above the given one.</summary>
		public bool ConnectedToIsRevisionNewerThan(int revision)
		{
			return ModuleConnectedTo == SystemModule.InterfaceServer && _versionRevision > revision;
		}

		/// <summary>The last status the server reported for the module is the given one.</summary>
		public bool IsAnySystemStatus(SystemModule module, ModuleState state)
		{
			lock (_systemStatus)
			{
				ModuleState last;
				return _systemStatus.TryGetValue(module, out last) && last == state;
			}
		}

		private bool HasPermission(string permission)
		{
			EFSystemLogonResponseMsg resp = _logonResp;
			return resp != null && resp.Permissions != null && resp.Permissions.Contains(permission);
		}

		#region Received

		private void OnSystemLogonResponse(EFFixClient sender, EFSystemLogonResponseMsg msg)
		{
			Log.Info("Robot logon response: Accepted={0} Reason={1} {2}", msg.Accepted, msg.SessionRejectReason, msg.DetailsText);
			_lastLogonResp = msg;
			if (msg.Accepted)
			{
				_logonResp = msg;
				_clientPushAvailable = false;
				if (msg.SessionHash != null)
					_efFixClient.SessionHash = msg.SessionHash;
				if (_clearDataOnLogonResponse)
					DataManager.Reset();
				SetVersionRevision(msg.ServerName);
			}
			else
			{
				_logonResp = null;
				if (msg.PasswordResetAvailable)
					_lastPasswordResetLogonResp = msg;
			}

			var lr = LogonResponse;
			if (lr != null)
				lr(sender, msg);
			InvokeOnUi(LogonResponse_UI, sender, msg);
			if (msg.Accepted && msg.TwoFAVerification)
				InvokeOnUi(OnTwoFactorLogonResponse, sender, msg);
		}

		private void OnTwoFactorAuthResponse(EFFixClient sender, EFTwoFactorAuthResponseMsg msg)
		{
			Log.Info("Robot two-factor response: {0} {1}", msg.Response2FA, msg.DetailsText2FA);
			InvokeOnUi(TwoFactorAuthResponse_UI, sender, msg);
		}

		private void OnSystemStatus(EFFixClient sender, EFSystemStatusMsg msg)
		{
			lock (_systemStatus)
				_systemStatus[msg.Module] = msg.Status;
		}

		private void OnNotify(EFFixClient sender, EFNotifyMsg msg)
		{
			if (msg.NotifyCode == NotifyCodes.ClientPushAvailable)
				_clientPushAvailable = DataManager.IsNoticeOn(msg);
		}

		private void SetVersionRevision(string serverName)
		{
			int major, minor, revision;
			if (serverName == null || !EFFixClient.ExtractVersion(serverName, out major, out minor, out revision))
				revision = -1;
			if (revision == _versionRevision)
				return;
			_versionRevision = revision;
			var vru = VersionRevisionUpdated;
			if (vru != null)
				vru(this, revision);
		}

		/// <summary>Runs on the processing thread for every EF message: the simulated faults.</summary>
		private void OnMessage(EFFixClient sender, EFMsg msg)
		{
			while (_blockMsgProcessing)
				Thread.Sleep(100);
			if (_slowdownMsgProcessing)
				Thread.Sleep(100);
			if (_printDecodedBinaryMessage && _efFixClient.BinaryMode)
				Log.Info("Robot recv (binary): {0}", msg.BuildHumanReadableString());
		}

		private void OnRawMessage(EFFixClient sender, string line)
		{
			if (_writeRecvMsgsToLog)
				Log.Info("Robot recv: {0}", line);
		}

		private void OnFixEFMsg(EFFixClient sender, FixEFMsg msg)
		{
			_fixReceiver.RelayMessage(null, msg.Message, null, 0, 0);
		}

		/// <summary>
		/// FIX lines (market data) that come beside the EF lines on the same connection.
		/// </summary>
		private class FixLineDecoder : ILineDecoder
		{
			private readonly RobotClient _owner;

			public FixLineDecoder(RobotClient owner)
			{
				_owner = owner;
			}

			public void Decode(object sender, string line)
			{
				if (_owner._writeRecvMsgsToLog)
					Log.Info("Robot recv: {0}", line);
				lock (_owner._fixDecoder)
				{
					_owner._fixDecoder.Decode(line);
					IMessage msg;
					while ((msg = FixReceiver.Decode(_owner._fixDecoder, _owner._fixFactory)) != null)
						_owner._fixReceiver.RelayMessage(null, msg, null, 0, 0);
				}
			}
		}

		#endregion

		#region Status

		private void OnStatusUpdated(IConnector sender, ConnectionStatus status)
		{
			if (status == ConnectionStatus.Disconnected)
			{
				lock (_systemStatus)
					_systemStatus.Clear();
			}
			var csu = ConnectionStatusUpdated;
			if (csu != null)
				csu(status);
		}

		private void OnConnectionStarted(EFFixClient sender)
		{
			var c = Connected;
			if (c != null)
				c();
		}

		private void OnConnectionLost(EFFixClient sender)
		{
			var cl = ConnectionLost;
			if (cl != null)
				cl();
		}

		/// <summary>
		/// Raises the event on the main window's thread (at once when there is no window yet).
		/// </summary>
		private static void InvokeOnUi<T>(EFMsgDelegate<T> handler, EFFixClient sender, T msg) where T : EFMsg
		{
			if (handler == null)
				return;
			Control ui = FrmMain.Instance;
			if (ui.IsHandleCreated && ui.InvokeRequired)
				ui.BeginInvoke(handler, sender, msg);
			else
				handler(sender, msg);
		}

		#endregion
	}
}
