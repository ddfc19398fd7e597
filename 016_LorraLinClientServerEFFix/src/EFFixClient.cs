/*
 * Runs the client side of a line-based messaging session over an ITransportClient. It starts the
 * transport and sends a logon request, either plain, single-sign-on or after a server challenge,
 * and becomes Started only when an accepted logon response arrives; that response may switch the
 * wire format from newline-separated text to size-prefixed binary messages. Incoming bytes pass
 * from the transport's byte receiver to OnDataReceived_AsciiMode or OnDataReceived_BinaryMode,
 * which share one buffer of leftover bytes between reads and hand whole messages to the
 * EFFixReceiver or IntReceiver. Outgoing traffic goes through the current ISender, which is
 * replaced when the mode changes. System.Timers timers drive heartbeats, a receive watchdog, a
 * logon-response timeout and reconnection, and SetStatus starts and stops them on each status
 * change.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using LorraLin.ClientServer.EFFix.Binary;
using LorraLin.Common;
using LorraLin.Common.Interfaces;
using LorraLin.Fix;
using EFMsgs;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.ClientServer.Binary;
using LorraLin.Logging;
using IxnoZa.Structures;
using IxnoZa.Util;

#endregion

namespace LorraLin.ClientServer.EFFix {
	/// <summary>
	///     EasyFix Client
	/// </summary>
	public class EFFixClient : BaseConnector {
		/// <summary>
		/// Value the server puts in SenderPassword of an accepted logon or two-factor response to
		/// make this client switch to binary framing; it is compared by exact string equality.
		/// </summary>
		public const string BINARY_SWITCH_TAG = "SWITCH TO BINARY";
		/// <summary>
		/// Shared counter behind Id. Interlocked.Increment returns the incremented value, so the
		/// first client gets Id 2, the next 3, and so on.
		/// </summary>
		private static int s_nextId = 1;

		/// <summary>
		/// Poll period in milliseconds of the receive watchdog timer. Reconnect also uses it as the
		/// sleep between attempts, so 5000 means a watchdog check every 5 s and a 5 s wait per
		/// reconnect round.
		/// </summary>
		private const int RECEIVE_HEARTBEAT_CHECK_INTERVAL = 5000;
    /// <summary>
    /// Text encoding used to decode ASCII-mode lines; the constructor takes it from
    /// EFFixSender.ENCODING so both directions agree.
    /// </summary>
    private Encoding _encoding;    
    /// <summary>
    /// Byte that ends each message in ASCII mode; the receive loop finds it with Array.IndexOf.
    /// </summary>
    private byte _lineSeparator = (byte) '\n';    
		/// <summary>
		/// Bytes received but not yet part of a complete message, carried over to the next read.
		/// Both the ASCII and the binary decoder use it, and AddByteReceiver clears it so a new
		/// connection never starts with stale bytes.
		/// </summary>
		private byte[] _partialLine;
		private int _id;
		private ITransportClient _baseClient;
		private ISender _sender;
		private BinaryEfFixClient _binaryClient;
		private IBinarySender _binarySender;
		private EFFixReceiver _receiver;
		private IntReceiver _intReceiver;
		private IByteReceiver _byteReceiver;
		private string _logonChallenge;
		private bool _waitChallengeToSendLogonRequest;
		private bool _requestSupervisor;
		private bool _traceLogging;
		private bool _checkReceivedMsgSeqNum;
		private string _remoteServerName;
		private string _senderId;
		private bool _hasSSO;
		private string _username;
		private string _ssoToken;
		private string _networkLogin;
		private string _ssoEmail;
		private string _simulateLoginAs;
		private string _textPassword;
		private string _md5Password;
		private byte[] _sha1Password;
		private string _senderTextPassword;
		private object _userData;
		private string _version;
		private string _macAddressToReport;
		private string _ipAddressToReport;
		/// <summary>
		/// These four positions are copied into the logon request only when non-zero, so zero means
		/// the field is left out.
		/// </summary>
		private long _lastRoPosition;
		private long _lastRePosition;
		private long _lastSymbolPosition;
		private long _lastClosePxPosition;
		private string _sessionHash;
		private string _enteringFirm;
		private string _enteringFirmName;
		private string _language;
		private IFixEncoder _fixEncoder;
		/// <summary>
		/// Created by EnableReconnectTimer on the first error with a positive reconnect interval,
		/// then reused; null until then.
		/// </summary>
		private System.Timers.Timer _reconnectTimer;
		private bool _reconnectOnLogonReject;
		/// <summary>
		/// Set by Stop and cleared by Start. While it is true, an Error status does not arm the
		/// reconnect timer.
		/// </summary>
		private bool _stopRequested;
		private bool _sendRequestTimeOnLogon;
		private System.Timers.Timer _heartbeatReceiveTimer;
		private System.Timers.Timer _logonRequestTimeoutTimer;
		/// <summary>
		/// Statistics from the previous CollectStatistics call; its message count is subtracted
		/// from this client's running total on the next call.
		/// </summary>
		private SendStatistics _lastStats;
		private bool _overrideRobotStartAndEndOfTradingDay;
		private bool _binaryMode;
		private IntSerializer _binarySerializer;
		private IntDeserializer _binaryDeserializer;
		private Deleg<EFFixClient, EFMsg> _messageOverride;
		/// <summary>
		/// One-shot message that Start sends instead of the logon request. It is cleared before
		/// sending, so the next Start sends a normal logon.
		/// </summary>
		private EFMsg _firstMsgToSendInsteadOfLogonRequest;
		private bool _useVeSendingTimeOnSentHeartbeat;
		private bool _requestHeartbeatEcho;
		private bool _manualHeartbeatTimerEnable;
		/// <summary>
		/// False after a new server tick arrives and true once SendHeartbeat has echoed it, so each
		/// received tick goes back at most once.
		/// </summary>
		private bool _lastRecvTickEchoed;
		private System.Timers.Timer _heartbeatSendTimer;
		private long _lastHeartbeatNumBytesSent;
		/// <summary>
		/// Count and sum of all latency samples since the last Start; AvgLatency and GetLatency
		/// divide the sum by the count.
		/// </summary>
		private long _summedLatencyCount;
		private long _summedLatency;

		public Deleg<object, Exception> AsyncSendError;

		/// <summary>
		/// Message names placed in the SubscribedMsgs list of each logon request; changes take
		/// effect at the next logon.
		/// </summary>
		private DictionarySet<string> _messageSubscriptions = new DictionarySet<string>();
		/// <summary>
		/// Parts parsed from Version by ExtractVersion; they stay -1 until a version is set, and
		/// also when parsing stops before reaching them.
		/// </summary>
		private int _versionRevision = -1;
		private int _versionMajor = -1;
		private int _versionMinor = -1;
		private bool _robotAllowNewOrders = true;
		/// <summary>
		/// Upper bound for a binary message's declared size: 20 * 1024 * 1024 = 20,971,520 bytes. A
		/// larger declared size stops decoding of the current read.
		/// </summary>
		private uint _maxBinaryMsgSize = 20 * 1024 * 1024;

		public event Deleg<EFFixClient> ConnectionStarted;
		public event Deleg<EFFixClient> ConnectionStopped;
		public event Deleg<EFFixClient> ConnectionLost;

		public event Action<object, EFSystemLogonRequestMsg> BeforeSendLogonRequest;
		public event Action<object, EFSingleSignOnMsg> BeforeSendSSOLogonRequest;

		public event Deleg<EFFixClient, TimeSpan> HeartbeatOrMsgNotReceived;
		public event Deleg<object, MessageProcessedArgs> MessageProcessedStats;
		public event Action<object, long> LatencyInfoUpdated;
		public event Action<object, string> LastMessageUpdated;

		public event Action<object, SendStatistics> StatisticsCollected;

		public event Deleg<object, EFMsg> BeforeSendMessage;
		public event Deleg<object, object> AfterMessage;
		public event Deleg<object, EFMsg> AfterSendMessage;
		public event Deleg<object, IMessage, byte[], int, int> AfterSendFixMessage;
		public event Deleg<object, EFSystemStatusMsg> AfterSendSystemStatus;
		public event Deleg<object, EFVirtualOrderMsg> AfterSendVirtualOrder;
		public event Deleg<object, EFRealOrderMsg> AfterSendRealOrder;
		public event Deleg<object, EFStrategyValuesRequestMsg> BeforeSendStrategyValueRequest;

		private EFSystemLogonRequestMsg _logonReqTemplate = new EFSystemLogonRequestMsg();
		private SystemModule _sentSystemModule = SystemModule.Software;
		/// <summary>
		/// Reconnect interval in milliseconds. A negative value disables automatic reconnection,
		/// and the timer is only created when the value is greater than zero.
		/// </summary>
		private double _autoReconnectInterval = -1;


		/// <summary>
		/// UTC time of the last received message or heartbeat; TimeSinceLastMessage and the receive
		/// watchdog measure from it.
		/// </summary>
		private DateTime _lastMsgReceivedTime = DateTime.UtcNow;
		/// <summary>
		///     170527 With tick64 implementation after heartbeat echo, we use this to not
		///     let the tick be updated unnecessarily.
		/// </summary>
		private DateTime _lastHeartbeatSendTime = DateTime.MinValue;


		/// <summary>
		/// Modules whose SystemStatus messages OnSystemStatus processes; when the set is empty,
		/// that handler ignores every SystemStatus message.
		/// </summary>
		private DictionarySet<SystemModule> _heartbeatReceiveModules = new DictionarySet<SystemModule>();
		/// <summary>
		/// Receive watchdog limit in milliseconds; a negative value disables the watchdog.
		/// </summary>
		private double _heartbeatReceiveMaxInterval = -1;





		/// <summary>
		/// Trading-day boundaries; this code only stores them and hands them out through the Robot*
		/// properties.
		/// </summary>
		private TimeSpan _startOfTradingDayBvsp = new TimeSpan(10, 0, 0);
		private TimeSpan _startOfTradingDayBmf = new TimeSpan(9, 0, 0);
		private TimeSpan _effectiveEndOfTradingDayBvsp = new TimeSpan(16, 54, 0);
		private TimeSpan _effectiveEndOfTradingDayBmf = new TimeSpan(18, 0, 0);
		private TimeSpan _endOfTradingDay = new TimeSpan(19, 26, 0);

		/// <summary>
		///     Version(Number) received from the logon respond of server.
		///     Smaller versions should be backwards compatible.
		/// </summary>
		protected int _protocolVersionFromServer = EFMsgs.Version.Number;

		/// <summary>
		///     Send this version number when performing logon to the server.
		/// </summary>
		private int _protocolVersionToServer = EFMsgs.Version.Number;

       
		/// <summary>
		/// Heartbeat interval the server asked for in its last RequestHeartbeatInterval notice, in
		/// milliseconds; -1 until such a notice arrives.
		/// </summary>
		private double _serverReqHeartbeatInterval = -1;
		/// <summary>
		/// Period of the heartbeat send timer in milliseconds; a negative value keeps the timer
		/// stopped.
		/// </summary>
		private double _heartbeatSendInterval = -1;
		private DateTime _heartbeatSendCustomStatusTime = DateTime.MinValue;

		/// <summary>
		///     Client (C#-SYSSITE) sends a timestamp in the SystemStatus <br />
		///     message "TICK" that is returned with "ETICK" msgs by BEX as a reference
		///     <br />
		///     to measure its response time.
		/// </summary>
		private long _lastRecvTick = long.MinValue;
		/// <summary>
		///     Clients marks the last tick sent by Bex (as a reference to measure
		///     response time.
		///     Waits the next tick from Bex to send this back.
		/// </summary>
		private long _lastRecvEchoTick = long.MinValue;

		/// <summary>
		/// Latency extremes since the last Start. long.MinValue means no sample yet, and in that
		/// case GetLatency returns false.
		/// </summary>
		private long _maxLatency = long.MinValue;
		private long _lastLatency = long.MinValue;
		/// <summary>
		///     Last Client UDT Timestamp sent by the client. It is used to measure
		///     latency to calculate statistics.
		/// </summary>
		private long _lastSentTick = long.MinValue;


        /// <summary>
        /// Derives the stored MD5 form from the text password together with the username, so it
        /// must be recomputed whenever either changes; the TextPassword and Username setters do
        /// that. A null text password clears the hash, and the logon request then omits
        /// TraderPasswordMd5.
        /// </summary>
        private void CalculateMd5Password() {

            if (_textPassword != null) //password not may be empty
                _md5Password = MD5.Convert(_textPassword, _username);
            else
                _md5Password = null;
        }
        
        /// <summary>
        /// Recomputes the SHA-1 form from the text password on every TextPassword set.
        /// GenerateLogonRequest sends it as a string, and the challenge logon in OnNotify uses the
        /// raw bytes.
        /// </summary>
        private void CalculateSha1Password() {
            _sha1Password = WELTERIX.Common.Util.Criptography.Encrypt(_textPassword);
        }

		/// <summary>
		/// Wires the transport, the serializers, both receivers and the timers; the client is then
		/// ready for Start but not started.
		/// </summary>
		public EFFixClient(ITransportClient client) {
			_baseClient = client;
			if (client != null) {
				// Transport status changes reach this client's status through
				// OnBaseClientStatusUpdated. A null transport is accepted here, but Start and
				// Address dereference it.
				client.StatusUpdated += OnBaseClientStatusUpdated;
			}
			_binarySerializer = new IntSerializer();
			_binaryDeserializer = new IntDeserializer();
			_intReceiver = new IntReceiver();
			// The binary receiver shares this connector's SyncRoot, so binary message handling and
			// this class lock the same object.
			_intReceiver.SyncRoot = SyncRoot;
			//170517 For converting timestamps ToUniversalTime
			//also for sending and receiving binary format
			LorraLin.ClientServer.Binary.MD.MdUpdateOrBatchUpdate.TimePrecisionDivider = 10000L;

			// InitSenders is virtual and runs from the constructor, so an override sees a partly
			// built object: the receiver and the timers below do not exist yet.
			InitSenders();

			_binarySerializer.Logger = CommonLogger.Logger;
			_binaryDeserializer.Logger = CommonLogger.Logger;

			_receiver = new EFFixReceiver();
			// Each handler is removed before it is added, so it is attached exactly once even on a
			// receiver that already has it.
			_receiver.SystemLogonResponse -= OnSystemLogonResponse;
			_receiver.SystemLogonResponse += OnSystemLogonResponse;
			_receiver.TwoFactorAutheticationResponse -= OnTwoFactorAuthResponse;
			_receiver.TwoFactorAutheticationResponse += OnTwoFactorAuthResponse;

			_receiver.ReadSenderTimeFromModuleSystemStatus = SystemModule.Feed;

			// Interlocked keeps Ids unique when clients are built on several threads at once.
			_id = Interlocked.Increment(ref s_nextId);

			// The heartbeat send timer lives as long as the client;
			// Enable/DisableHeartbeatSendTimer start and stop it and never recreate it.
			_heartbeatSendTimer = new System.Timers.Timer();
			_heartbeatSendTimer.Elapsed += OnHeartbeatSendTimer;
			_logonRequestTimeoutTimer = new System.Timers.Timer();
			_logonRequestTimeoutTimer.Elapsed += OnLogonRequestTimeout;

			_receiver.SystemStatus += OnSystemStatus;

			_encoding = EFFixSender.ENCODING;

			// Default logon response timeout of 60000 ms, that is 60 s; LogonRequestTimeout
			// changes it.
			_logonRequestTimeoutTimer.Interval = 60000;
		}


		/// <summary>
		/// Module reported in logon requests and heartbeats; when it is Gateway, OnSystemStatus
		/// also relabels some Software statuses.
		/// </summary>
		public SystemModule SentSystemModule {
			get { return _sentSystemModule; }
			set { _sentSystemModule = value; }
		}

		/// <summary>
		///     EF Server version, ex: "Platforms - Management Center v2.1.8.85051 LD 2014/3/27
		///     13:20:16"
		/// </summary>
		public string Version {
			get { return _version; }
			set {
				_version = value;
				// Parses the string on every set and ignores the result of ExtractVersion. After a
				// partial parse some parts stay -1, and a part whose int.TryParse failed becomes
				// 0.
				EFFixClient.ExtractVersion(value, out _versionMajor, out _versionMinor, out _versionRevision);
			}
		}

		public int VersionRevision { get { return _versionRevision; } }

		public ITransportClient BaseClient {
			get { return _baseClient; }
		}

		public string RemoteServerName {
			get { return _remoteServerName; }
			set { _remoteServerName = value; }
		}

		public int Id {
			get { return _id; }
		}

		/// <summary>
		///     Also refered as "DEALER". One of the login tags. Optional,
		///     provided by some clients. Used by BEX to send information to clients
		///     when a new connection is opened.
		/// </summary>
		public string SenderId {
			get { return _senderId; }
			set { _senderId = value; }
		}

		public string Username {
			get { return _username; }
			set {
				_username = value;

				// Update MD5 password if it uses a text password
				if (!_hasSSO) {
					CalculateMd5Password();
				}
			}
		}

		/// <summary>
		///     Network login received from the client
		/// </summary>
		public string NetworkLogin {
			get { return _networkLogin; }
			set { _networkLogin = value; }
		}

		public string SSOToken {
			get { return _ssoToken; }
			set { _ssoToken = value; }
		}

		public bool HasSSO {
			get { return _hasSSO; }
			set { _hasSSO = value; }
		}

		public string SSOEmail {
			get { return _ssoEmail; }
			set { _ssoEmail = value; }
		}

		public string SimulateLoginAs {
			get { return _simulateLoginAs; }
			set { _simulateLoginAs = value; }
		}

		public string Address {
			// Reads through to the transport, so it throws when the client was built with a null
			// transport.
			get { return _baseClient.Address; }
		}

		/// <summary>
		///     Address to show in gui result
		///     Communications Server #1 or got address when fail back was used.
		/// </summary>
		public string FixedAddress {
			get { return _baseClient.FixedAddress; }
		}

		/// <summary>
		///     The password of the client (plain text).
		/// </summary>
		public string TextPassword {
			get { return _textPassword; }
			set {
				_textPassword = value;
				// Setting the text password recomputes both hashes and overwrites any value set
				// directly through Md5Password or Sha1Password.
				CalculateMd5Password();              
                CalculateSha1Password();

            }
        }

		public string Md5Password {
			get { return _md5Password; }
			set { _md5Password = value; }
		}

		public byte[] Sha1Password {
			get { return _sha1Password; }
			set { _sha1Password = value; }
		}

		public string PartialLineString {
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get {
				// Shows the buffered incomplete bytes as ASCII text for diagnostics; it is null
				// when nothing is buffered.
				if (_partialLine == null) {
					return null;
				}
				return Encoding.ASCII.GetString(_partialLine);
			}
		}

		public override string LastMessage {
			get { return _lastMessage; }
			set {
				_lastMessage = value;
				// Raises LastMessageUpdated on every set, even when the value has not changed. The
				// delegate is copied to a local first, so a concurrent unsubscribe cannot null it
				// between the check and the call.
				var evt = LastMessageUpdated;
				if (evt != null) {
					evt(this, value);
				}
			}
		}
		/// <summary>
		///     The sender password (plain text).
		/// </summary>
		public string SenderTextPassword {
			get { return _senderTextPassword; }
			set { _senderTextPassword = value; }
		}

		public bool RequestSupervisor {
			get { return _requestSupervisor; }
			set { _requestSupervisor = value; }
		}

		public bool BinaryMode { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return _binaryMode; } }

		public bool IsStopRequested { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return _stopRequested; } }

		public IntSerializer BinarySerializer { get { return _binarySerializer; } }

		public IntDeserializer BinaryDeserializer { get { return _binaryDeserializer; } }

		public ISender Sender { get { return _sender; } set { _sender = value; } }

		public IBinarySender BinarySender { get { return _binarySender; } set { _binarySender = value; } }

		public EFFixReceiver Receiver { get { return _receiver; } set { _receiver = value; } }

		public IntReceiver BinaryReceiver { get { return _intReceiver; } set { _intReceiver = value; } }

		public object UserData { get { return _userData; } set { _userData = value; } }

		/// <summary>
		///     The time interval (in milliseconds) between two reconnection attempts. Disabled if set to zero or lower.
		/// </summary>
		public double AutoReconnectInterval {
			get { return _autoReconnectInterval; }
			set {
				var reconnectTimer = _reconnectTimer;

				// A non-negative value restarts an existing timer when that timer is stopped or
				// its interval changes; Stop followed by Start makes the countdown begin again
				// from the new interval. A running timer with the same interval is left alone, so
				// repeated calls do not postpone the next attempt.
				if (value >= 0) {
					if (reconnectTimer != null) {
						if (!reconnectTimer.Enabled || _autoReconnectInterval != value) {

							Log.Trace("EFFixClient[{0}] - Reconnect timer restarted, interval updated to {1} from {2}",
								Name, value, _autoReconnectInterval);

							reconnectTimer.Interval = value;
							reconnectTimer.Stop();
							reconnectTimer.Start();
						} else {
							Log.Trace("EFFixClient[{0}] - Reconnect timer was already started ({1})", Name,
								Print.PrintTimeInMiliseconds(reconnectTimer.Interval));
						}
					} else {
						Log.Trace("EFFixClient[{0}] - Reconnect timer not started. Timer was not instanced.", Name);
					}
				}
				// Stored only after the restart check, because that check compares against the
				// previous interval.
				_autoReconnectInterval = value;
				// A negative value stops the timer but keeps it for later reuse.
				if (value < 0) {
					if (reconnectTimer != null) {
						if (reconnectTimer.Enabled) {
							Log.Trace("EFFixClient[{0}] - Reconnect timer stopped", Name);
						} else {
							Log.Trace("EFFixClient[{0}] - Reconnect timer was already stopped", Name);
						}
						reconnectTimer.Stop();
					} else {
						Log.Trace("EFFixClient[{0}] - Reconnect timer stopped. Timer was not instanced.", Name);
					}
				}
			}
		}

		public bool AutoReconnectActive {
			get {
				// True only while the reconnect timer exists and is running, whereas
				// AutoReconnectEnabled looks only at the configured interval.
				var r = _reconnectTimer;
				return r != null && r.Enabled;
			}
		}

		public bool AutoReconnectEnabled {
			get { return _autoReconnectInterval >= 0; }
		}
		/// <summary>
		///     The time interval (in milliseconds) the client sends a Heartbeat
		///     system status update to the server. The heartbeat object is of type
		///     system status and has the module set to the server position. <br />
		///     If set to 30 seconds ( 30000 milliseconds) it will send a
		///     heartbeat at most 30 seconds after the last message, whereas other
		///     messages would reset the timer. Put a negative value to disable it.
		/// </summary>
		public double HeartbeatSendInterval {
			get { return _heartbeatSendInterval; }
			set {
				// Applies immediately: a non-negative value restarts the send timer with the new
				// period, and a negative value stops it.
				_heartbeatSendInterval = value;
				if (value >= 0) {
					EnableHeartbeatSendTimer();
				} else {
					DisableHeartbeatSendTimer();
				}
			}
		}

		public double ServerReqHeartbeatInterval { get { return _serverReqHeartbeatInterval; } }

		/// <summary>
		///     Time in miliseconds to stop connection if server doesn't answer any
		/// message. Put a negative value to disable.
		/// </summary>
		public virtual double HeartbeatReceiveMaxInterval {
			get { return _heartbeatReceiveMaxInterval; }
			set {
				_heartbeatReceiveMaxInterval = value;
				// The watchdog is rebuilt only while the client is started; otherwise the new
				// limit takes effect the next time CheckStartHeartbeatReceiveTimer runs.
				if (Started) {
					CheckStartHeartbeatReceiveTimer();
				}
			}
		}

		/// <summary>
		/// Use the received heartbeats from these modules as hearbeats of the server.
		/// </summary>
		public LorraLin.Common.Containers.ISet<SystemModule> HeartbeatReceiveModules { get { return _heartbeatReceiveModules; } }

		/// <summary>
		/// Reports a warning when the server answered with a protocol version different from the
		/// one this client sent.
		/// </summary>
		public override bool HasWarnings { get { return _protocolVersionFromServer != _protocolVersionToServer; } }

		public long NumBytesSent {
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get {
				// Reads through the current sender's byte sender, so the count follows whichever
				// ISender is active.
				return _sender.ByteSender.NumBytesSent;
			}
		}

		public long LastHeartbeatNumBytesSent {
			get { return _lastHeartbeatNumBytesSent; }
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			set { _lastHeartbeatNumBytesSent = value; }
		}

		/// <summary>
		///     The Protocol Version, used in the logon request,  reported to the
		///     server. <br />
		///     If is set to zero, the server will
		///     assume that is DEFAULT (specified in EFMsgs.Version.Number). It
		///     defaults to EFMsgs.Version.Number, builds that implemented versioning
		///     should use generated by the Robot, see
		///     <see cref="ProtocolVersionFromServer" />
		/// </summary>
		public int ProtocolVersionToServer { get { return _protocolVersionToServer; } set { _protocolVersionToServer = value; } }

		public int ProtocolVersionFromServer { get { return _protocolVersionFromServer; } }

		/// <summary>
		/// The name contains the transport address and appears in every log line and in the label
		/// of the reconnect action.
		/// </summary>
		public override string Name { get { return string.Format("Client ({0})", Address); } }

		/// <summary>
		///     If true and there is a reconnect timer, force reconnects when<br />
		///     login gets rejected.<br />
		///     If false, the reconnect timer is disabled when the previous <br />
		///     server connection is established and the logon request was
		///     accepted.
		/// </summary>
		public bool ReconnectOnLogonReject { get { return _reconnectOnLogonReject; } set { _reconnectOnLogonReject = value; } }

		public bool ManualHeartbeatTimerEnable { get { return _manualHeartbeatTimerEnable; } set { _manualHeartbeatTimerEnable = value; } }

		/// <summary>
		///     If set to false, the timer will stop.  Do not enable if
		///     the developer manually manages to send heartbeats on his own.
		/// </summary>
		public bool HeartbeatSendTimerEnabled {
			get { return _heartbeatSendTimer.Enabled; }
			set {
				// Passing true still leaves the timer stopped when HeartbeatSendInterval is
				// negative, because EnableHeartbeatSendTimer disables it in that case.
				if (value) {
					EnableHeartbeatSendTimer();
				} else {
					DisableHeartbeatSendTimer();
				}
			}
		}

		/// <summary>
		///     Server must echo heartbeat messages sent by the client. Latency statistics can
		///     be computed.
		/// </summary>
		public bool RequestHeartbeatEcho { get { return _requestHeartbeatEcho; } set { _requestHeartbeatEcho = value; } }

		public bool SendRequestTimeOnLogon { get { return _sendRequestTimeOnLogon; } set { _sendRequestTimeOnLogon = value; } }

		/// <summary>
		/// Replaces the default logon request message with this one when sending it.
		/// </summary>
		public Deleg<EFFixClient, EFMsg> MessageOverride { get { return _messageOverride; } set { _messageOverride = value; } }

		public IByteSender ByteSender {
			get { return _baseClient.ByteSender; }
		}

		/// <summary>
		///     (i.e. NB-Node in EF MGCTR) must follow EF-Standard, a ;-separated
		///     string concatenating the mac addresses of the send (i.e.:
		///     "00-00-5E-00-53-01;00-00-5E-00-53-02" ) . It's OPTIONAL
		/// </summary>
		public string MacAddressToReport { get { return _macAddressToReport; } set { _macAddressToReport = value; } }

		public string SingleMacAddressToReport {
			get {
				// Returns the first entry of the ';'-separated list: "A;B" gives "A", a value with
				// no ';' is returned whole, and null stays null.
				string macAddr = MacAddressToReport;
				if (macAddr == null) {
					return null;
				}
				int index = macAddr.IndexOf(';');
				if (index == -1) {
					return macAddr;
				}
				return macAddr.Substring(0, index);
			}
		}

		//Used when not in binary mode to optimize daily upload into a incremental update
		public long LastSymbolPosition {
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get { return _lastSymbolPosition; }
			set { _lastSymbolPosition = value; }
		}

		/// <summary>
		///     This should be the size of the previous ClosePxList. You can
		///     specify now that you wanto to read the file from the
		///     LastClosePxPosition (parameter of server: ERES.ClosePx=<EXE Path>)
		/// </summary>
		public long LastClosePxPosition { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return _lastClosePxPosition; } set { _lastClosePxPosition = value; } }

		public long LastRoPosition { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return _lastRoPosition; } set { _lastRoPosition = value; } }

		public long LastRePosition { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return _lastRePosition; } set { _lastRePosition = value; } }

		public string SessionHash { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return _sessionHash; } set { _sessionHash = value; } }

		public string EnteringFirm { get { return _enteringFirm; } set { _enteringFirm = value; } }

		public string EnteringFirmName { get { return _enteringFirmName; } set { _enteringFirmName = value; } }
		/// <summary>
		///     Specifies if the ROBOT is allowed to generate
		///     virtual orders receiving entries from the
		///     real order feed. By allowing new orders really
		///     hazardous conditions may happen for robots
		///     processing old messages, like negative positions.
		///     A robot would use start in fill mode for a while
		///     before fully processing all real orders.
		///     In summary if true roOrders will be transformed into
		///     virtual orders.
		///     if false roOrders won't be transformed, they'll
		///     just update position.
		/// </summary>
		public bool RobotAllowNewOrders { get { return _robotAllowNewOrders; } set { _robotAllowNewOrders = value; } }

		public bool OverrideRobotStartAndEndOfTradingDay { get { return _overrideRobotStartAndEndOfTradingDay; } set { _overrideRobotStartAndEndOfTradingDay = value; } }

		/// <summary>
		///     BVSP Trading day start. such as new TimeSpan(9,30,0)
		///     In UTC (BRT+3) since 170520
		/// </summary>
		public TimeSpan RobotStartOfTradingDayBvsp { get { return _startOfTradingDayBvsp; } set { _startOfTradingDayBvsp = value; } }

		/// <summary>
		///     BMF Trading day start. such as new TimeSpan(9,30,0)
		///     In UTC (BRT) since 170520
		/// </summary>
		public TimeSpan RobotStartOfTradingDayBmf { get { return _startOfTradingDayBmf; } set { _startOfTradingDayBmf = value; } }

		public TimeSpan RobotEffectiveEndOfTradingDayBvsp { get { return _effectiveEndOfTradingDayBvsp; } set { _effectiveEndOfTradingDayBvsp = value; } }

		public TimeSpan RobotEffectiveEndOfTradingDayBmf { get { return _effectiveEndOfTradingDayBmf; } set { _effectiveEndOfTradingDayBmf = value; } }

		/// <summary>
		///     BVSP Trading day end of replication. After this time, new virtual
		///     orders and executions are generated, but real orders and real
		///     executions are ignored.
		/// </summary>
		public TimeSpan RobotEndOfTradingDay { get { return _endOfTradingDay; } set { _endOfTradingDay = value; } }

		public string Language { get { return _language; } set { _language = value; } }

		public virtual bool TraceLogging { get { return _traceLogging; } set { _traceLogging = value; } }

		public IFixEncoder FixEncoder { get { return _fixEncoder; } set { _fixEncoder = value; } }

		public string LogonChallenge { get { return _logonChallenge; } set { _logonChallenge = value; } }

		/// <summary>
		/// Compares against the receive limit even when that limit is negative, so with the default
		/// -1 any elapsed time counts as delayed.
		/// </summary>
		public bool IsHeartbeatDelayed { get { return TimeSinceLastMessage.TotalMilliseconds > _heartbeatReceiveMaxInterval; } }

		public bool CheckReceivedMsgSeqNum { get { return _checkReceivedMsgSeqNum; } set { _checkReceivedMsgSeqNum = value; } }

		public bool WaitChallengeToSendLogonRequest { get { return _waitChallengeToSendLogonRequest; } set { _waitChallengeToSendLogonRequest = value; } }

		public string IpAddressToReport { get { return _ipAddressToReport; } set { _ipAddressToReport = value; } }

		public DateTime HeartbeatSendCustomStatusTime { get { return _heartbeatSendCustomStatusTime; } set { _heartbeatSendCustomStatusTime = value; } }

		public DateTime LastHeartbeatSendTime { get { return _lastHeartbeatSendTime; } set { _lastHeartbeatSendTime = value; } }

		public TimeSpan TimeSinceLastMessage {
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get {
				return DateTime.UtcNow.Subtract(_lastMsgReceivedTime);
			}
		}


		/// <summary>
		///     Use the SendingTime of the vExecReports for the HeartbeatSendCustomStatusTime.<br />
		///     Then the vExecReports will be checked by the BEX for hearbeat status instead of the
		///     SystemStatus Msgs, increasing the chance of making the heartbeats be considered
		///     simulated. Default is false.<br />
		///     Use this if your routine uses latency to measure time in simulation, like
		///     AlgoTrader usually does.
		/// </summary>
		public bool UseVeSendingTimeOnSentHeartbeat {
			get { return _useVeSendingTimeOnSentHeartbeat; }
			set {
				// Guard so the VirtualExecReport handler is never attached twice, nor removed when
				// it is not attached.
				if (_useVeSendingTimeOnSentHeartbeat == value) //to avoid double subscribe/unsubscribe.
				{
					return;
				}
				_useVeSendingTimeOnSentHeartbeat = value;
				if (value) {
					_receiver.VirtualExecReport += OnUseVeSendingTimeOnSentHeartbeat;
				} else {
					_receiver.VirtualExecReport -= OnUseVeSendingTimeOnSentHeartbeat;
				}
			}
		}

		/// <summary>
		///     This is a UDT (Different from .Net UTC) timestamp send in the
		///     LastRecvTick of SystemStatus Heartbeat
		/// </summary>
		public long LastServerTick { get { return _lastRecvTick; } }

		public long LastRecvEchoTick { get { return _lastRecvEchoTick; } }

		public long LocalTick { get { return PerfCounter.NowTicks; } }

		public long LastLatency { get { return _lastLatency; } }

		public long AvgLatency {
			get {
				// Integer average of all samples since Start: for example, samples 100, 200 and
				// 300 give 600 / 3 = 200. Before the first sample it returns long.MinValue.
				long numPackets = _summedLatencyCount;
				if (numPackets <= 0) {
					return long.MinValue;
				}
				return _summedLatency / numPackets;
			}
		}

		public long LastSentTick { get { return _lastSentTick; } }

		public int NumMsgsSent { get { return _numMsgsSent; } }

        private int _numMsgsSent;

		public double LogonRequestTimeout {
			// Reads and writes the timer's Interval directly, in milliseconds.
			get { return _logonRequestTimeoutTimer.Interval; }
			set { _logonRequestTimeoutTimer.Interval = value; }
		}

		public EFMsg FirstMsgToSendInsteadOfLogonRequest {
			get { return _firstMsgToSendInsteadOfLogonRequest; }
			set { _firstMsgToSendInsteadOfLogonRequest = value; }
		}

		public BinaryEfFixClient BinaryClient { get { return _binaryClient; } }

		internal void ComputeSentMessages(int length, int numMessages) {
			// Counts with Interlocked because several threads may send at once; the length is
			// accepted but not used.
			Interlocked.Add(ref _numMsgsSent, numMessages);
		}

		internal void ComputeSentMessage(int length) {
			Interlocked.Increment(ref _numMsgsSent);
		}

		internal void ComputeSentMessage(ulong length) {
			Interlocked.Increment(ref _numMsgsSent);
		}

		/// <summary>
		/// Initializes senders.
		/// If you need to implement something that the senders must know, this is the function you must override.
		/// </summary>
		public virtual void InitSenders() {
			// Keeps an existing EFFixSender so its state survives. Any other sender, such as the
			// binary adapter installed by SwitchToBinaryMode, is replaced with a new EFFixSender
			// bound to this client.
			var ebs = Sender as EFFixSender;
			if (ebs == null) {
				ebs = new EFFixSender(this);
				Sender = ebs;
			}
		}

       
		public void AddByteReceiver(IByteReceiver receiver) {
			// Remembers the receiver so later mode switches can move its handler, and drops any
			// buffered partial bytes. Both handlers are removed before the one for the current
			// mode is added, so exactly one decoder is attached.
			_byteReceiver = receiver;
			_partialLine = null;
			receiver.DataReceived -= OnDataReceived_AsciiMode;
			receiver.DataReceived -= OnDataReceived_BinaryMode;
			if (!_binaryMode) {
				receiver.DataReceived += OnDataReceived_AsciiMode;
			} else {
				receiver.DataReceived += OnDataReceived_BinaryMode;
			}
		}

		public void RemoveByteReceiver(IByteReceiver receiver) {
			receiver.DataReceived -= OnDataReceived_AsciiMode;
			receiver.DataReceived -= OnDataReceived_BinaryMode;
		}

		/// <summary>
		/// Subscribes to messages while using closed-list (CUSTOMTICKER).
		/// Use this only if you want to get more information about market data, instead of just top-of-book update.
		/// </summary>
		/// <param name="messages"></param>
		public void SetMessageSubscriptions(params string[] messages) {
			// Adds names and keeps the existing ones; they are sent only as part of the logon
			// request.
			foreach (string message in messages) {
				_messageSubscriptions.Set(message);
			}
		}

        /// <summary>
        /// Subscribes to messages while using closed-list (CUSTOMTICKER).
        /// Use this only if you want to get more information about market data, instead of just top-of-book update.
        /// </summary>
        /// <param name="msgTypes"></param>
        public void SetMessageSubscriptions(params Fix.MsgType[] msgTypes) {
            foreach (Fix.MsgType msgType in msgTypes) {
                // Message types are stored in their coded string form, so they sit in the same
                // collection as the string subscriptions.
                _messageSubscriptions.Set(CodedIntData.ToCoded((byte)msgType));
            }
        }

      
		/// <summary>
		/// Remove subscriptions of (CUSTOMTICKER).
		/// </summary>
		/// <param name="messages"></param>
		public void RemoveMessageSubscriptions(params string[] messages) {
			foreach (string message in messages) {
				_messageSubscriptions.Remove(message);
			}
		}

		/// <summary>
		/// Must be set before the logon request is sent.
		/// But after it's sent, it will recognize binary response from the server
		/// After the logon response is received, the client switches to binary mode.
		/// </summary>
		public void SwitchToBinaryMode() {
			// The flag is set first because OnDataReceived_AsciiMode checks it between lines and
			// hands the rest of the buffer to the binary decoder as soon as it becomes true.
			_binaryMode = true;
			if (_byteReceiver != null) {
				_byteReceiver.DataReceived -= OnDataReceived_AsciiMode;
				_byteReceiver.DataReceived -= OnDataReceived_BinaryMode;
				_byteReceiver.DataReceived += OnDataReceived_BinaryMode;
			}
			// Reuses an adapter sender left from an earlier binary session; otherwise it creates
			// one tied to this client and its serializer.
			var asbs = _binarySender as BinaryAdapterSender;
			if (asbs == null) {
				asbs = new BinaryAdapterSender();
				asbs.EffixClient = this;
				asbs.Serializer = _binarySerializer;
				_binarySender = asbs;
			}
			// The binary client is created once per adapter and wired to the shared IntReceiver
			// and deserializer, so binary messages arrive through the same receiver exposed as
			// BinaryReceiver.
			if (asbs.BinaryClient == null) {
				var binaryClient = new BinaryEfFixClient(null, CommonLogger.Logger);

				_intReceiver.Deserializer = _binaryDeserializer;
				binaryClient.Sender = asbs;
				binaryClient.Receiver = _intReceiver;

				asbs.BinaryClient = binaryClient;

				_binaryClient = binaryClient;
			}

			// From here on, all sends go through the binary adapter until SwitchBackFromBinaryMode
			// calls InitSenders.
			Sender = asbs;
		}

		/// <summary>
		/// Switches Back from Binary Mode (Used to implement later Upgrade Mode)...
		/// Also calls <see cref="InitSenders"/> to reestablish senders that should have been thrown away at <see cref="SwitchToBinaryMode"/>.
		/// </summary>
		public void SwitchBackFromBinaryMode() {
			// Swaps the byte handler back to ASCII decoding. A byte receiver must have been added
			// before, because _byteReceiver is used here without a null check.
			_byteReceiver.DataReceived -= OnDataReceived_AsciiMode;
			_byteReceiver.DataReceived += OnDataReceived_AsciiMode;
			_byteReceiver.DataReceived -= OnDataReceived_BinaryMode;

			InitSenders();
		}

		public override void Start() {
			// Every connection starts in ASCII mode; binary mode is entered again only when the
			// logon response asks for it.
			if (_binaryMode) {
				SwitchBackFromBinaryMode();
			}
			_binaryMode = false;
			_stopRequested = false;
			LastMessage = Properties.Resources.ConnectingTcp;
			LastException = null;

			// Cleared so that OnNotify can set the server name again from a new challenge.
			_logonChallenge = null;
			_remoteServerName = null;
			//Reset variables
			_numMsgsSent = 0;
			// Counters and latency statistics restart for each connection, so statistics and the
			// "ms:" heartbeat item cover only the current session.
			_lastHeartbeatNumBytesSent = 0;

			_lastLatency = long.MinValue;
			_maxLatency = long.MinValue;
			_summedLatency = 0;
			_summedLatencyCount = 0;

			// The status becomes Starting before the transport is touched; SetStatus acts only on
			// an actual change.
			SetStatus(ConnectionStatus.Starting);

			try {                    
				// Any timeout left over from a previous attempt is stopped before it can fire
				// during this start.
				StopLogonReqTimeoutTimer();
				// The transport's byte receiver reports this client as the sender, which
				// OnDataReceived_AsciiMode casts back to EFFixClient.
				_baseClient.ByteReceiver.Sender = this;
				if (Sender.ByteSender != _baseClient.ByteSender) {
					Sender.ByteSender = _baseClient.ByteSender;
				}

				// Removing and then adding resets the partial buffer and attaches the decoder for
				// the mode that is now ASCII.
				RemoveByteReceiver(_baseClient.ByteReceiver);
				AddByteReceiver(_baseClient.ByteReceiver);
				BinaryEfFixClient binaryClient = _binaryClient;
				if (binaryClient != null) {
					binaryClient.Reset();
				}

				// Receiver state from a previous session is reset, and OnNotify is attached
				// exactly once, so logon challenges and heartbeat interval requests reach this
				// client.
				_receiver.Reset();
				_receiver.Notify -= OnNotify;
				_receiver.Notify += OnNotify;
				_baseClient.Start();
				ConnectionStatus status = _baseClient.Status;
				// After Start the transport must be Starting or Started; with any other status the
				// method returns here without sending a logon.
				if (status != ConnectionStatus.Starting && status != ConnectionStatus.Started) {
					Log.Warning("EFFix Client '{0}' is already started, won't be started again", Name);
					return;
				}

				Log.Trace("EFFixClient - _logonRequestTimeoutTimer.Start()");
                
                // Stop followed by Start restarts the full logon-response countdown;
                // OnLogonRequestTimeout fires if no response has arrived by then.
                _logonRequestTimeoutTimer.Stop();
				_logonRequestTimeoutTimer.Start();
                

                // When a challenge is expected, OnNotify sends the logon later instead.
                if (!_waitChallengeToSendLogonRequest) {
					// Held under SyncRoot so that building and sending the logon do not interleave
					// with other work that takes the same lock.
					using (Safe.Lock(SyncRoot)) {
						
						// The plain request is built even for SSO; the log line below reports its
						// LastSymbolPosition.
						EFSystemLogonRequestMsg lrMsg = GenerateLogonRequest();
						EFSingleSignOnMsg lrSSOMsg = null;

						if (_hasSSO) {
							lrSSOMsg = GenerateLogonSSORequest();

							// Only the event for the request that will actually be sent is raised,
							// so handlers can edit that request before it goes out.
							var evt = BeforeSendSSOLogonRequest;
							if (evt != null) {
								evt(this, lrSSOMsg);
							}
						} else {

							var evt = BeforeSendLogonRequest;
							if (evt != null) {
								evt(this, lrMsg);
							}
						}

						// A one-shot first message replaces the logon entirely. The early return
						// also skips the reconnect-timer check below.
						EFMsg firstMsg = _firstMsgToSendInsteadOfLogonRequest;
						if (firstMsg != null) {
							_firstMsgToSendInsteadOfLogonRequest = null;
							_sender.Send(firstMsg);
							return;
						} else {
							SeparatorStringBuilder reductionLog = new SeparatorStringBuilder(", ");
							if (lrMsg.LastSymbolPosition > 0) {
								reductionLog.Append("symbols");
							}
							Log.Info("Starting '{0}', sending Login Request.{1}", Name, reductionLog.Length == 0 ? "" : " Optimizing: " + reductionLog);


							if (!_hasSSO) { 
								SendLogonRequest(lrMsg);
							} else {
								SendSSOLogonRequest(lrSSOMsg);
							}
						}
					}
				} else {
					Log.Info("Waiting for Logon challenge to be received");
					LastMessage = Properties.Resources.WaitingLoginChallenge + "...";
				}
				// The reconnect timer is stopped only while the status is still Starting; an Error
				// set during sending keeps its reconnect armed.
				if (Status == ConnectionStatus.Starting) //ERROR MAY HAVE CHANGE THE STATUS! NEVER OVERWRITE ERROR STATUS
				{
					DisableReconnectTimer("Starting");
				}
			} catch (Exception exc) {
				// The log entry offers a Reconnect action built by OnConnectionErrorListActions.
				// The transport is stopped, and the exception is kept in LastMessage and
				// LastException.
				Log.Write(new FeedbackLogEntry(Log.Level.Error, DateTime.Now, "Error connecting EFFix Client: " + exc.ToString()) { ListActionsCallback = OnConnectionErrorListActions });
				_baseClient.Stop();
				SetStatus(ConnectionStatus.Error);
				LastMessage = exc.ToString();
				LastException = exc;
			}
		}

		public override void Stop() {
			// Marks the stop as requested so that an Error raised during shutdown does not arm the
			// reconnect timer.
			_stopRequested = true;
			StopInternal();
		}

		public void UnsolicitedStop() {
			// Stops without marking the stop as requested, then disables the reconnect timer
			// explicitly.
			StopInternal();
			DisableReconnectTimer("Unsolicited Stop");
		}

		public void Reconnect() {
			// Stops, then waits for the TCP receiver to become inactive before starting again.
			// Each round sleeps RECEIVE_HEARTBEAT_CHECK_INTERVAL; after 30 rounds, 30 × 5 s = 150
			// s, it starts anyway. A transport that is not a TcpClient, has no receiver, or has a
			// shared or inactive receiver starts at once, and if the client was already started
			// elsewhere the loop just returns.
			StopInternal();
			for (int i = 0; i < 30; i++) {
				ITcpReceiver receiver = null;
				TcpClient tcpClient = _baseClient as TcpClient;
				if (tcpClient != null) {
					receiver = tcpClient.TcpReceiver;
				}
				if (Started) {
					return;
				}
				if (tcpClient == null || receiver == null || receiver.IsShared || !receiver.Active) {
					Start();
					return;
				}
				Log.Warning("Waiting for '{0}' to fully disconnect before reconnecting.", Name);
				StopInternal();
				Thread.Sleep(RECEIVE_HEARTBEAT_CHECK_INTERVAL);
			}
			Log.Warning("Waiting for '{0}' to fully disconnect before reconnecting.", Name);
			Start();
		}

		public override void SetStatus(ConnectionStatus status) {
			// The base status is applied first, and side effects run only on real transitions, so
			// repeating a status raises no events and touches no timers.
			ConnectionStatus former = _status;
			base.SetStatus(status);
			if (status == former) {
				return;
			}

			switch (status) {
				case ConnectionStatus.Stopped:
					// On Stopped, heartbeats and the logon timeout stop and ConnectionStopped is
					// raised.
					DisableHeartbeatSendTimer();
					StopLogonReqTimeoutTimer();
					var scp2 = ConnectionStopped;
					if (scp2 != null) {
						scp2(this);
					}
					break;
				case ConnectionStatus.Started:
					// Started is reached only after an accepted logon: the reconnect timer stops,
					// the heartbeat timer starts unless it is managed manually, and the logon
					// timeout is cancelled.
					Log.Info("Started '{0}'", Name);
					DisableReconnectTimer("Started");
					if (!_manualHeartbeatTimerEnable) {
						EnableHeartbeatSendTimer();
					}
					var scp3 = ConnectionStarted;
					if (scp3 != null) {
						scp3(this);
					}
					StopLogonReqTimeoutTimer();
					break;
				case ConnectionStatus.Error:
					// On Error, the timers stop and, unless Stop was requested, the reconnect
					// timer is armed before ConnectionLost is raised.
					DisableHeartbeatSendTimer();
					StopLogonReqTimeoutTimer();
					if (_stopRequested == false)
					{
						EnableReconnectTimer("Error: " + LastMessage);
					}
					var scp4 = ConnectionLost;
					if (scp4 != null) {
						scp4(this);
					}
					break;
			}
		}


		public override string ToString() {
			var sb = new StringBuilder("EFFixClient", 16);
			if (!string.IsNullOrEmpty(Name)) {
				sb.Append(" Name: ");
				sb.Append(Name);
			}
			if (Status != ConnectionStatus.NotStarted)	{
				sb.Append(" Status: ");
				sb.Append(Status);
			}
			return sb.ToString();			
		}

		public void OnBeforeSendMessage(object sender, EFMsg msg) {
			// Senders call this before a message goes out; EF08 messages also go to
			// BeforeSendStrategyValueRequest, cast to their concrete type.
			var acs = BeforeSendMessage;
			if (acs != null) {
				acs(sender, msg);
			}
			if (msg.MsgType == "EF08") {
				var acr = BeforeSendStrategyValueRequest;
				if (acr != null) {
					acr(sender, (EFStrategyValuesRequestMsg)msg);
				}
			}
		}

		public void OnAfterSendMessage(object sender, EFMsg msg) {
			// After a send, the generic events run first and then the one typed event for EF10,
			// EF11 or EF18; any other message type raises only the generic events.
			var asm = AfterSendMessage;
			if (asm != null) {
				asm(sender, msg);
			}
			var am = AfterMessage;
			if (am != null) {
				am(sender, msg);
			}
			var mt = msg.MsgType;
			if (mt == "EF10") {
				var asv = AfterSendVirtualOrder;
				if (asv != null) {
					asv(sender, (EFVirtualOrderMsg)msg);
				}
			} else if (mt == "EF11") {
				var asr = AfterSendRealOrder;
				if (asr != null) {
					asr(sender, (EFRealOrderMsg)msg);
				}
			} else if (mt == "EF18") {
				var ass = AfterSendSystemStatus;
				if (ass != null) {
					ass(sender, (EFSystemStatusMsg)msg);
				}
			}
		}

		internal void OnAfterSendFixMessage(object sender, IMessage msg, byte[] bytes, int start, int length) {
			var afm = AfterSendFixMessage;
			if (afm != null) {
				afm(sender, msg, bytes, start, length);
			}
		}

		/// <summary>
		///     Collects the send statistics since the previous collection.
		/// </summary>
		/// <returns></returns>
		public SendStatistics CollectStatistics() {
			// Locks the byte sender's SyncRoot so that no send updates the counters while they are
			// read.
			using (Safe.LockInternal(ByteSender.SyncRoot)) {
				SendStatistics stats = BaseClient.CollectStatistics();

				// Null from the transport means there is nothing to collect, and the previous
				// statistics are kept.
				if (stats == null) {
					return null;
				}

				//Should divide Numbers by this client and not the baseclient.
				int numMessages = _numMsgsSent;
				// The message count comes from this client rather than the transport, reduced by
				// the count stored in the previous statistics.
				if (_lastStats != null) {
					numMessages -= _lastStats.NumMessagesSent;
				}
				stats.NumMessagesSent = numMessages;
				if (stats.NumMessagesSent != 0) {
					stats.AvgSendTime /= NumMsgsSent;
				} else {
					stats.AvgSendTime = 0;
				}

				// Stored so the next call can subtract it and GetLastStatistics can return it.
				_lastStats = stats;

				var scs = StatisticsCollected;
				if (scs != null) {
					scs(this, stats);
				}

				return stats;
			}
		}

		public SendStatistics GetLastStatistics() {
			return _lastStats;
		}


		public bool GetLatency(ref long latency, ref long avgLatency, ref long maxLatency) {
			// Fills the refs and returns true once a latency sample exists; otherwise it leaves
			// them untouched and returns false. When the sum is zero, the average and the maximum
			// both get the last value, so a single sample of 0 reports 0 for all three.
			if (_lastLatency == long.MinValue) {
				return false;
			}
			using (Safe.LockInternal(SyncRoot)) {
				latency = _lastLatency;
				if (_summedLatency != 0) {
					avgLatency = _summedLatency / _summedLatencyCount;
					maxLatency = _maxLatency;
				} else {
					avgLatency = maxLatency = latency;
				}
			}
			return true;
		}

		public static string RecoverUnicodeFromUtf7(string str) {
			// Reverses ConvertAccentsToUtf7: the text is taken as ASCII bytes and decoded as
			// UTF-7. It is used on the detail text of rejected logons.
			return Encoding.UTF7.GetString(Encoding.ASCII.GetBytes(str));
		}

		/// <summary>
		///     This is to solve the following problem on EasyFix: when a
		///     XmlSerializer is used to deserialize XML, a \n is converted into a
		///     line break. See:
		///     http://en.wikipedia.org/wiki/Newline#Representations and
		///     http://pt.stackoverflow.com/questions/11457/diferen%C3%A7a-entre-r-n-e-n
		/// </summary>
		/// <param name="xmlStr"></param>
		/// <returns></returns>
		public static string FilterXmlToSerialize(string xmlStr) {
			// Order matters. Literal backslash-n pairs are first turned into three characters, so
			// the later newline-to-backslash-n step cannot be confused with them. For example, "a"
			// and "b" separated by a real line break become a, backslash, n, b.
			return xmlStr.Replace("\\n", "\\\\n").Replace(Environment.NewLine, "\\n").Replace('=', '\x001F'); //'=' is used in fix fields "V=Value" assignment
		}

		public static string FilterXmlFromSerialize(string xmlStr) {
			// Undoes FilterXmlToSerialize in one regex pass. A three-character
			// backslash-backslash-n match becomes backslash-n, a two-character backslash-n becomes
			// Environment.NewLine, and then 0x1F goes back to '='. Listing the longer form first
			// keeps escaped sequences from being read as line breaks.
			return Regex.Replace(xmlStr, @"\\\\n|\\n", m => m.Value.Length == 3 ? "\\n" : Environment.NewLine).Replace('\x001F', '=');
		}

		/// <summary>
		///     Encode accents and anyother character not in ASCII into UTF-7, this or a string of Unicode to be put into an EF Msg
		///     can't have a '=' in it, or the '<' or '>' characters
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string ConvertAccentsToUtf7(string str) {
			// Encodes one character at a time with UTF-7 and appends each output byte as a char.
			// The four markup characters are copied unchanged, so they are never wrapped in a
			// UTF-7 sequence. The 32-byte scratch buffer is reused for every character.
			StringBuilder sb = new StringBuilder(str.Length);

			byte[] bytes = new byte[32]; //no special character should be bigger than 6 byes
			char[] singleByteStr = new char[1];

			for (int i = 0, count = str.Length; i < count; i++) {
				char ch = str[i];
				if (ch == '=' || ch == '"' || ch == '<' || ch == '>') {
					sb.Append(ch);
					continue;
				}
				singleByteStr[0] = ch;
				int numBytes = Encoding.UTF7.GetBytes(singleByteStr, 0, 1, bytes, 0);
				for (int j = 0; j < numBytes; j++) {
					sb.Append((char)bytes[j]);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		///     Example of string supported: "MC v3.3 12/2013 LD Widows 2008".
		///     Where v3, v3.3 or v3.3 12/2013 12/2014 are valid too.
		/// </summary>
		/// <param name="major"></param>
		/// <param name="minor"></param>
		/// <param name="revision"></param>
		/// <returns></returns>
		public static bool ExtractVersion(string v, out int major, out int minor, out int revision) {
			// All outputs start at -1 so a caller can tell which parts were found. Major is the
			// text between the nearest 'v' before the first '.' and that '.'; with no 'v' it
			// starts at index 0. Example "MC v2.1.8LD": major 2, minor 1, and the revision text
			// "8LD" is trimmed of trailing 'L' and 'D' to "8", returning true. A string with only
			// one '.' sets major and returns false.
			major = -1;
			minor = -1;
			revision = -1;
			if (v == null) {
				return false;
			}
			int idx = v.IndexOf('.');
			// With no '.' or a '.' at the very end there is nothing to parse, and every part stays
			// -1.
			if (idx == -1 || idx == v.Length - 1) {
				return false;
			}
			int separatorIdx = v.LastIndexOf('v', idx, idx + 1);
			separatorIdx++;
			int.TryParse(v.Substring(separatorIdx, idx - separatorIdx), out major);

			int nextIdx = v.IndexOf('.', idx + 1);
			if (nextIdx == -1 || nextIdx == v.Length - 1) {
				return false;
			}

			int.TryParse(v.Substring(idx + 1, nextIdx - idx - 1), out minor);

			// The revision ends at the next '.' or space, so "v2.1.8 LD" also yields revision 8.
			var revisionTestIdx = v.IndexOfAny(new char[] { '.', ' ' }, nextIdx + 1); //he could send v.1.40.24 ::> major 1, minor 40, revision 24.			
			if (revisionTestIdx != -1) {
				v = v.Substring(nextIdx + 1, revisionTestIdx - nextIdx - 1);
			} else {
				v = v.Substring(nextIdx + 1);
			}
			v = v.TrimEnd('L', 'D');
			return int.TryParse(v, out revision);
		}

		public void OnSystemStatus(object sender, EFSystemStatusMsg msg) {
			// Only watched modules count. The description is split on '|' into items such as
			// "tick:1000", "etick:900", "echo", "lat:5" or "ms:42". Each item updates latency or
			// sequence state, and any processed message then refreshes the receive time.
			if (!_heartbeatReceiveModules.Contains(msg.Module)) {
				return;
			}
			// When this client reports as Gateway, a Software-module status that carries an echoed
			// tick is relabelled as Feed so that the parsing below accepts it.
			if (_sentSystemModule == SystemModule.Gateway && msg.Module == SystemModule.Software
				&& msg.Description != null && msg.Description.Contains("etick: ")) {
				msg.Module = SystemModule.Feed;
			}
			if (msg.Module == SystemModule.Gateway || msg.Module == SystemModule.Feed) {
				string description = msg.Description;
				if (!string.IsNullOrEmpty(description)) {
					var strings = description.Split('|');
					foreach (string item in strings) {
						// "tick:" is the server's own timestamp; it is stored and marked unechoed
						// so the next heartbeat sends it back as an etick item.
						if (item.StartsWith("tick:")) {
							long ltick;
							if (long.TryParse(item.Substring(5), out ltick)) {
								_lastRecvTick = ltick;
								_lastRecvTickEchoed = false; //Will be returned in the next msg sent
							}
						} else if (item.StartsWith("etick:")) {
							// "etick:" returns a tick this client sent earlier. The latency is now
							// minus that tick: now 1500 with etick 1000 gives 500, in PerfCounter
							// ticks.
							long ltick;
							if (long.TryParse(item.Substring(6), out ltick)) {
								_lastRecvEchoTick = ltick;
								OnLatencyCalculated(PerfCounter.NowTicks - ltick);
							}
						} else if (item == "echo") {
							// "echo" means the server wants a reply. A heartbeat without its own
							// echo request is sent at once, and the send timer is restarted so the
							// next periodic heartbeat is a full interval away.
							_heartbeatSendTimer.Stop();
							SendHeartbeat(false);
							if (_heartbeatSendInterval >= 0) {
								_heartbeatSendTimer.Start();
							}
						} else if (item.StartsWith("lat:")) {
							// "lat:" carries a latency measured by the other side, which is
							// recorded like a local sample.
							long l;
							if (long.TryParse(item.Substring(4), out l)) {
								OnLatencyCalculated(l);
							}
							var lus = LatencyInfoUpdated;
							if (lus != null) {
								lus(this, l);
							}
						} else if (item.StartsWith("ms:") && _checkReceivedMsgSeqNum) {
							// "ms:" is the sender's message count. When checking is on and it
							// differs from the receiver's count, the receiver's count is
							// overwritten to resynchronise.
							int nms; //number of messages sent
							if (int.TryParse(item.Substring(3), out nms) && _receiver.NumCorrectedReceivedMessages != nms) {
								//Lost some packets, the connection is caught up
								_receiver.NumCorrectedReceivedMessages = nms;
							}
						}
					}
				}
			}
			// Reached only for watched modules; statuses from other modules return earlier without
			// refreshing the receive time.
			HeartbeatOrMsgReceived();
		}

		private void OnLatencyCalculated(long latency) {
			// Accumulates under SyncRoot so AvgLatency and GetLatency see count, sum and maximum
			// updated together; the event is raised outside the lock.
			using (Safe.LockInternal(SyncRoot)) {
				_summedLatencyCount++;
				_lastLatency = latency;
				_summedLatency += latency;
				if (_maxLatency < latency) {
					_maxLatency = latency;
				}
			}
			var lus = LatencyInfoUpdated;
			if (lus != null) {
				lus(this, latency);
			}
		}

		private void OnUseVeSendingTimeOnSentHeartbeat(object sender, EFVirtualExecReportMsg msg) {
			// Keeps the latest non-empty SendingTime among received virtual exec reports; an older
			// timestamp never moves the value back.
			DateTime sendingTime = msg.VirtualExecReport.SendingTime;
			if (sendingTime != DateTime.MinValue) {
				if (_heartbeatSendCustomStatusTime < sendingTime) {
					_heartbeatSendCustomStatusTime = sendingTime;
				}
			}
		}

		private void EnableHeartbeatSendTimer() {
			// A negative interval turns enabling into disabling; otherwise the timer gets the
			// current interval before it starts.
			if (_heartbeatSendInterval < 0) {
				DisableHeartbeatSendTimer();
				return;
			}
			_heartbeatSendTimer.Interval = _heartbeatSendInterval;
			_heartbeatSendTimer.Start();
			Log.Trace("EFFixClient[{0}] send heartbeat timer ENABLED ({1} ms)", Name, _heartbeatSendInterval);
		}

		private void DisableHeartbeatSendTimer() {
			_heartbeatSendTimer.Stop();
			Log.Trace("EFFixClient[{0}] send heartbeat timer DISABLED", Name);
		}

		private void EnableHeartbeatReceiveTimer() {
			// Builds a new watchdog timer that polls every RECEIVE_HEARTBEAT_CHECK_INTERVAL ms,
			// and hooks RawMessage so every received message refreshes the receive time.
			// CheckStartHeartbeatReceiveTimer stops a running watchdog before calling this.
			Log.Trace("EFFixClient - EnableHeartbeatReceiveTimer()");
			if (_heartbeatReceiveMaxInterval < 0) {
				DisableHeartbeatReceiveTimer();
				return;
			}
			_heartbeatReceiveTimer = new System.Timers.Timer();
			_heartbeatReceiveTimer.Interval = RECEIVE_HEARTBEAT_CHECK_INTERVAL;
			_heartbeatReceiveTimer.Start();
			_heartbeatReceiveTimer.Elapsed -= OnHeartbeatOrMsgCheckTimer;
			_heartbeatReceiveTimer.Elapsed += OnHeartbeatOrMsgCheckTimer;
			var receiver = _receiver;
			if (receiver != null) { 
				receiver.RawMessage -= OnMessageReceived_Heartbeat;
				receiver.RawMessage += OnMessageReceived_Heartbeat;
			}
			Log.Trace("EFFixClient[{0}] receive heartbeat timer ENABLED", Name);
		}

		private void DisableHeartbeatReceiveTimer() {
			// Detaches and drops the watchdog and the RawMessage hook; it also works when no
			// watchdog exists.
			Log.Trace("EFFixClient - DisableHeartbeatReceiveTimer()");
			if (_heartbeatReceiveTimer != null) {
				_heartbeatReceiveTimer.Elapsed -= OnHeartbeatOrMsgCheckTimer;
				_heartbeatReceiveTimer.Stop();
				Log.Trace("EFFixClient[{0}] receive heartbeat timer DISABLED", Name);
			}
			_heartbeatReceiveTimer = null;
			var receiver = _receiver;
			if (receiver != null) {
				receiver.RawMessage -= OnMessageReceived_Heartbeat;
			}
		}

		private void HeartbeatOrMsgReceived() {
			_lastMsgReceivedTime = DateTime.UtcNow;
		}

		/// <summary>
		/// Attached to RawMessage only while the watchdog is enabled.
		/// </summary>
		private void OnMessageReceived_Heartbeat(EFFixClient sender, string msgString) {
			//THIS WILL BE CALLED FOR BOTH MESSAGE AND HEARTBEAT
			HeartbeatOrMsgReceived();
		}

		private void OnHeartbeatSendTimer(object sender, ElapsedEventArgs e) {
			// Runs on a thread-pool thread and does nothing unless the client is Started. The
			// timer is stopped during the send and restarted afterwards, so sends never overlap
			// and the next heartbeat comes one full interval after this one finished. IO errors
			// are logged at trace level only, other errors as errors.
			if (Status != ConnectionStatus.Started) {
				return;
			}
			_heartbeatSendTimer.Stop();
			try {
				SendHeartbeat(_requestHeartbeatEcho);
			} catch (System.IO.IOException exc)
			{
				Log.Trace("Erro enviando heartbeat ao servidor: " + Print.PrintException(exc));
			} catch (Exception exc) {
				Log.Error("Erro enviando heartbeat ao servidor: " + Print.PrintException(exc));
			}
			_heartbeatSendTimer.Start();
		}

		public virtual void SendHeartbeat(bool requestEcho) {
			// Builds a SystemStatus for the reported module with a description joined by '|'. For
			// example, now 1000, an unechoed server tick 900, an echo request and 5 messages sent
			// give "tick:1000|etick:900|echo|ms:5". The server tick is echoed once, "ms:" is left
			// out while nothing has been sent, and the message goes out only while a byte sender
			// exists.
			var sysStatusMsg = new EFSystemStatusMsg(ModuleState.Ok, _sentSystemModule, Username, null);
			SeparatorStringBuilder description = new SeparatorStringBuilder("|", 24);

			long now = PerfCounter.NowTicks;
			description.Append("tick:" + now);
			// Remembered so LastSentTick shows the stamp the server will echo back.
			_lastSentTick = now;
			long tick = _lastRecvTick;
			if (tick != long.MinValue) {
				if (!_lastRecvTickEchoed) {
					description.Append("etick:" + tick);
					_lastRecvTickEchoed = true;
				}
			}
			if (requestEcho) {
				description.Append("echo");
			}
			int nms = NumMsgsSent;
			if (nms != 0) {
				description.Append("ms:" + nms.ToString(CultureInfo.InvariantCulture));
			}
			DateTime dateTimeNow = DateTime.UtcNow;
			_lastHeartbeatSendTime = dateTimeNow;
			sysStatusMsg.StatusTime = dateTimeNow;
			sysStatusMsg.Description = description.ToString();
			sysStatusMsg.Module = _sentSystemModule;
			if (ByteSender != null) //if still connected
			{
				Sender.Send(sysStatusMsg);
			}
		}

		private void OnHeartbeatOrMsgCheckTimer(object sender, ElapsedEventArgs e) {
			// Runs on every watchdog poll and raises HeartbeatOrMsgNotReceived with the length of
			// the silence once it exceeds the limit; with a 30000 ms limit and 32 s of silence, it
			// raises the event with 32 s. Polls are 5 s apart, so detection can lag by up to one
			// poll, and the event repeats on each poll until traffic resumes.
			if (!IsHeartbeatDelayed)
				return;
			TimeSpan ts = TimeSinceLastMessage;
			var hor = HeartbeatOrMsgNotReceived;
			if (hor != null && ts.TotalMilliseconds > _heartbeatReceiveMaxInterval) {
				hor(this, ts);
			}
		}

		private void CheckStartHeartbeatReceiveTimer() {
			// Rebuilds the watchdog for a non-negative limit and removes it for a negative one.
			if (_heartbeatReceiveMaxInterval >= 0) {
				var receiveTimer = _heartbeatReceiveTimer;
				if (receiveTimer != null && receiveTimer.Enabled) {
					DisableHeartbeatReceiveTimer();
				}
				EnableHeartbeatReceiveTimer();
			} else {
				DisableHeartbeatReceiveTimer();
			}
		}

		private void StopLogonReqTimeoutTimer() {
			Log.Trace("EFFixClient.StopLogonReqTimeoutTimer()");
			_logonRequestTimeoutTimer.Stop();
		}

		private void OnBaseClientStatusUpdated(IConnector sender, ConnectionStatus status) {
			// Started from the transport is ignored, because this client counts as started only
			// after the logon response.
			switch (status) {
				case ConnectionStatus.Stopped:
					SetStatus(status);
					break;
				case ConnectionStatus.Starting:
					SetStatus(status);
					break;
				case ConnectionStatus.Started:
					break;
				case ConnectionStatus.Error:
					// A transport error copies the transport's message and exception, arms
					// reconnect when it is enabled and no stop was requested, and drops the
					// watchdog before the status changes.
					LastMessage = _baseClient.LastMessage;
					LastException = _baseClient.LastException;
					if (AutoReconnectEnabled && !_stopRequested) {
						EnableReconnectTimer("Base Error: " + LastMessage);
					}
					DisableHeartbeatReceiveTimer();
					SetStatus(status);
					break;
			}
		}
		#region Receive

		private void OnSystemLogonResponse(object sender, EFSystemLogonResponseMsg msg) {
			// Cancels the logon timeout, counts as received traffic and records the server's
			// protocol version. An accepted response may switch to binary and then either waits
			// for two-factor authentication or marks the client Started.
			Log.Trace("EFFixClient.OnSystemLogonResponse()");
			StopLogonReqTimeoutTimer();
			HeartbeatOrMsgReceived();
			_protocolVersionFromServer = msg.VersionNumber;
			if (msg.Accepted) {
				//If SenderPassword has the protocoltoken, switch to it
				if (msg.SenderPassword == BINARY_SWITCH_TAG) {
					// Switched before the status change so that bytes following this response in
					// the same read are decoded as binary.
					SwitchToBinaryMode();
				}
				
				if (msg.TwoFAVerification) {
					LastMessage = "Verificando autenticação de dois fatores...";
					SetStatus(ConnectionStatus.TwoFacAuth);
				} else {
					LastMessage = null;
					SetStatus(ConnectionStatus.Started);
				}
			} else {
				// StopInternal clears LastMessage and stops the transport, so the reject text is
				// written after it.
				StopInternal();
				if (msg.DetailsText == null) {
					LastMessage = string.Format("Login rejected: {0}", msg.SessionRejectReason);
				} else {
					LastMessage = string.Format("Login rejected: {0} ({1})", msg.SessionRejectReason,
						RecoverUnicodeFromUtf7(msg.DetailsText));
				}
				// SetStatus(Error) arms the reconnect timer unless a stop was requested; the lines
				// below then keep or cancel it according to ReconnectOnLogonReject.
				SetStatus(ConnectionStatus.Error);
				_lastException = null;

				if (_reconnectOnLogonReject) {
					EnableReconnectTimer("Logon reject");
				} else {
					DisableReconnectTimer("Logon recv");
				}
				// StopInternal dropped the receive watchdog; this rebuilds it when a limit is
				// configured.
				CheckStartHeartbeatReceiveTimer();
			}
		}

		private void OnTwoFactorAuthResponse(object sender, EFTwoFactorAuthResponseMsg msg) {
			// Acts only once the two-factor step has ended: either success code starts the
			// session, and any other code sets Disconnected.
			Log.Trace("EFFixClient.OnTwoFactorAuthResponse()");
			StopLogonReqTimeoutTimer();
			HeartbeatOrMsgReceived();
			
			if (msg.TwoFactorTerminated) {
				if (msg.Response2FA == EFTwoFactorAuthResponseMsg.Response2FACode.Success || msg.Response2FA == EFTwoFactorAuthResponseMsg.Response2FACode.Sucess_New_Token) {
					if (msg.SenderPassword == BINARY_SWITCH_TAG) {
						SwitchToBinaryMode();
					}
					LastMessage = msg.DetailsText2FA;
					SetStatus(ConnectionStatus.Started);
				} else {
					if (msg.DetailsText == null) {
						LastMessage = string.Format("Two factor authentication rejected: {0}", msg.SessionRejectReason);
					} else {
						LastMessage = string.Format("Two factor authentication rejected: {0} ({1})", msg.SessionRejectReason,
							RecoverUnicodeFromUtf7(msg.DetailsText));
					}

					// SetStatus has no case for Disconnected, so no timers or events change there;
					// reconnection is handled explicitly below.
					SetStatus(ConnectionStatus.Disconnected);
					_lastException = null;

					if (_reconnectOnLogonReject) {
						EnableReconnectTimer("Two factor authentication rejected:");
					} else {
						DisableReconnectTimer("Two factor rcv");
					}

					CheckStartHeartbeatReceiveTimer();
				}
			}
		}

		#endregion

		private void OnNotify(object sender, EFNotifyMsg msg) {
			switch (msg.NotifyCode) {
				case NotifyCodes.LogonChallenge:
					string challenge = msg.Text;
					// The challenge text is the server name, then '|', then the rest. The part
					// before the first '|' is stored as the server name once per start and
					// appended to LastMessage, so "IS1|xyz" adds " (IS: IS1)".
					if (challenge != null && string.IsNullOrEmpty(_remoteServerName)) {
						int idx = challenge.IndexOf('|');
						var rsn = challenge.Substring(0, idx);
						_remoteServerName = rsn;
						string extraMsg = !string.IsNullOrEmpty(rsn) ? " (IS: " + rsn + ")" : null;
						LastMessage = LastMessage + extraMsg;
					}

					//If we are waiting to send it...
					if (_waitChallengeToSendLogonRequest) {
						Log.Info("Logon challenge received, sending logon request ({0}/{1}).", Address, _enteringFirmName);
						var msgToSend = GenerateLogonRequest();

						// The full challenge text and the SHA-1 bytes produce the challenge
						// password, and the plain SHA-1 field is cleared so only the challenge
						// form is sent.
						msgToSend.SetChallengePassword(_sha1Password, challenge);
						msgToSend.TraderPasswordSha1 = null;
						// Protocol versions below 80 are logged as unsupported, but the request is
						// still sent.
						if (ProtocolVersionToServer < 80) {
							Log.Error(string.Format("LogonRequest.ChallengePassword is not supported in ProtocolVesion {0} < 80", ProtocolVersionToServer));
						}
						var evt = BeforeSendLogonRequest;
						if (evt != null) {
							evt(this, msgToSend);
						}
						SendLogonRequest(msgToSend);
						Log.Info("Logon challenge received, logon request sent.");
					} else {
						Log.Info("Logon challenge received, logon request was already sent ({0}/{1}).", Address, _enteringFirmName);
					}
					break;
				case NotifyCodes.RequestHeartbeatInterval:
					double iv;
					// The interval arrives in seconds in invariant culture, so "15" becomes 15000
					// ms. It can only shorten the send interval: 30000 becomes 15000, while a
					// disabled -1 stays disabled because 15000 is not less than -1.
					if (!double.TryParse(msg.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out iv)) {
						Log.Error("Could not parse Interval '{0}' in RequestHeartbeatInterval EFNotify", msg.Text);
						break;
					}
					iv *= 1000; //Convert to miliseconds.
					_serverReqHeartbeatInterval = iv;
					if (iv < HeartbeatSendInterval) {
						HeartbeatSendInterval = iv;
					}
					break;
			}
		}


		private void SendLogonRequest(EFSystemLogonRequestMsg msg) {
			// LastMessage moves from "sending" to "waiting" around the send, with the server name
			// added when it is known.
			string extraMsg = !string.IsNullOrEmpty(_remoteServerName) ? " (IS: " + _remoteServerName + ")" : null;
			LastMessage = Properties.Resources.SendingLoginRequest + "..." + extraMsg;
			_sender.Send(msg);
			LastMessage = Properties.Resources.WaitingForLoginResponse + "..." + extraMsg;
		}

		private void SendSSOLogonRequest(EFSingleSignOnMsg msg) {
			string extraMsg = !string.IsNullOrEmpty(_remoteServerName) ? " (IS: " + _remoteServerName + ")" : null;
			LastMessage = Properties.Resources.SendingLoginRequest + "..." + extraMsg;
			_sender.Send(msg);
			LastMessage = Properties.Resources.WaitingForLoginResponse + "..." + extraMsg;
		}

		private void EnableReconnectTimer(string reason) {

			// Creates the reconnect timer only when none exists and the interval is positive,
			// checking again under SyncRoot so that concurrent threads create just one. It then
			// assigns AutoReconnectInterval its own value, because that setter is what starts the
			// timer.
			var timer = _reconnectTimer;
			if (timer == null && _autoReconnectInterval > 0) {
				using (Safe.Lock(SyncRoot)) {
					//RECHECK here so it doesn't get set twice	(when starting two or more concurrent threads at once)
					if (_reconnectTimer == null) {

						timer = new System.Timers.Timer(_autoReconnectInterval);
						timer.AutoReset = true;
						timer.Elapsed += OnReconnectTimer;
						_reconnectTimer = timer;
					} else {
						timer = _reconnectTimer;
						timer.Interval = _autoReconnectInterval;
						Log.Warning("ReconnectTimer was created twice on two concurrent threads.");
					}
				}
			}

			AutoReconnectInterval = _autoReconnectInterval;
		}

		private void DisableReconnectTimer(string reason) {
			// Stops the timer if it is running but keeps it for reuse; the reason is only logged.
			var timer = _reconnectTimer;
			if (timer != null && timer.Enabled) {
				Log.Trace("EFFixClient[{0}].DisableReconnectTimer( {1} )", Name, reason);
				timer.Stop();
			}
		}

		private void OnReconnectTimer(object sender, ElapsedEventArgs e) {
			// The timer repeats every interval because AutoReset is set. If the client is already
			// Started, the timer is disabled; Starting is logged but still goes on to Reconnect.
			switch (Status) {
				case ConnectionStatus.Starting:
					Log.Warning("Reconnect timer was called with EFFixClient already trying to reconnect");
					break;
				case ConnectionStatus.Started:
					DisableReconnectTimer("Rec. timer disabled, already started.");
					return;
			}
			if (!AutoReconnectEnabled) {
				return;
			}

			Log.Info("Reconnecting {1} after {0} of connection error ({2}).",
				_reconnectTimer != null ? Print.PrintTimeInMiliseconds(_reconnectTimer.Interval) : "?", Name, _lastException);
			Reconnect();
		}

		private void OnUserRequestReconnect(object sender, object context) {
			Log.Info("User requested to reconnect {0}.", Name);
			OnReconnect();
		}

		private void OnReconnect() {
			// A reconnect requested by the user from the error log action; the timer is stopped
			// first so a timer tick does not start a second attempt.
			DisableReconnectTimer("User reconnect req");
			StopInternal();
			Start();
		}

		private void OnLogonRequestTimeout(object sender, ElapsedEventArgs e) {
			// Acts only while the status is still Starting: it reconnects when auto reconnect is
			// enabled, and otherwise stops and leaves an explanatory message.
			if (Status == ConnectionStatus.Starting) {
				if (AutoReconnectEnabled) {
					Log.Warning("Timeout waiting for logon response (Configured at: {0}). Reconnecting.", Print.PrintTimeInMiliseconds(_logonRequestTimeoutTimer.Interval));
					Reconnect();
				} else {
					Log.Warning("Timeout waiting for logon response (Configured at: {0}). NOT Reconnecting, reconnect timer is disabled.",
						Print.PrintTimeInMiliseconds(_logonRequestTimeoutTimer.Interval));
					StopInternal();
					DisableReconnectTimer("Logon req timeout");
					LastMessage = "Timeout de requisição de login. Se você está autenticando via SSO, por favor, cheque se o servidor está com uma versão que tenha suporte.";
				}
			} else {
				Log.Trace("EFFixClient was not starting. Status={0}", Status);
			}
		}

		protected IList<IAction> OnConnectionErrorListActions(object context) {
			// Builds the action list attached to connection error log entries, holding a single
			// Reconnect action.
			return new List<IAction>() { new StaticAction(string.Format("Reconnect {0}", Name), OnUserRequestReconnect) };
		}


		#region ASCII Handling
		/// <summary>
		///     Decodes block into lines
		/// </summary>
		private void OnDataReceived_AsciiMode(object sender, DataReceivedArgs e) {
			// Splits each read into '\n'-terminated lines, puts any buffered partial bytes in
			// front of the first line, and feeds each line to the receiver. For example, a read
			// "A\nB" processes "A" and buffers "B"; a following read "C\n" then processes "BC".
			try {
				if (e.BytesRead == 0) {
					return;
				}
				var efClient = (EFFixClient)sender;
				int position = 0;
				while (position < e.BytesRead) {
					// Stops processing lines as soon as the client is stopped, stopping or in
					// error, for example after a rejected logon.
					if (IsStoppedStoppingOrError) {
						break;
					}
					// The line just processed may have switched the connection to binary; the
					// remaining bytes are moved to the start of the buffer and decoded as binary.
					if (_binaryMode) {
						//Move everything after position to start, and call received again.
						ArrayUtils.Copy(e.Data, position, e.BytesRead, e.Data, 0);

						e.BytesRead -= position;
						OnDataReceived_BinaryMode(sender, e);
						return;
					}

					// The search covers only the unread part of the read.
					int nextSeparatorPosition = Array.IndexOf(e.Data, _lineSeparator, position, e.BytesRead - position);
					if (nextSeparatorPosition == -1) {
						break;
					}

					string message = _encoding.GetString(e.Data, position, nextSeparatorPosition - position);
					if (_partialLine != null) {
						message = _encoding.GetString(_partialLine) + message;
						_partialLine = null;
					}

					DateTime senderTime;
					Stopwatch stopwatch = Stopwatch.StartNew();
					// Without a receiver, the rest of the read is discarded.
					if (Receiver == null) {
						Log.Warning("EFFixClient.Receiver for '{0}' was not assigend.", Name);
						return;
					}

					try {
						// Each processed line counts as received traffic and increments
						// MessagesProcessed; the first non-empty sender time in a read is kept.
						Receiver.ForceProcessMessage(efClient, ref message, out senderTime, true);
						HeartbeatOrMsgReceived();
						++e.MessagesProcessed;
						if (senderTime != DateTime.MinValue && e.SenderTime == DateTime.MinValue) {
							e.SenderTime = senderTime;
						}
					} catch (Exception exc) {
						// A failing line is logged with its text and skipped, and the loop moves
						// on to the next line.
						if (_remoteServerName == null) {
							Log.Write(Receiver.ErrorsLogLevel, "Error processing EFMsg: " + Print.PrintException(exc) + " Line: " + message);
						} else {
							Log.Write(Receiver.ErrorsLogLevel, "Error processing EFMsg from " + _remoteServerName + ": " + Print.PrintException(exc) + " Line: " + message);
						}
					}
					// The processing time covers parsing and handlers; it is reported per line
					// only when MessageProcessedStats has subscribers.
					double processingTime = stopwatch.ElapsedMilliseconds;
					var mps = MessageProcessedStats;
					if (mps != null) {

						var args = new MessageProcessedArgs();
						args.MessageSize = message.Length;
						args.ProcessingTime = processingTime;
						mps(this, args);
					}

					// Moves past the separator.
					position = nextSeparatorPosition + 1;
				}
				// Bytes after the last separator must be copied out, because the next read
				// overwrites the receive buffer.
				if (position < e.BytesRead) {
					int remaining = e.BytesRead - position;
					if (_partialLine == null) {
						_partialLine = new byte[remaining];
						Array.Copy(e.Data, position, _partialLine, 0, remaining);
					} else {
						remaining = _partialLine.Length + remaining;
						//we can't immediately return to the receive buffer because it will be overwritten with the next receive.
						var newPartialLine = new byte[remaining];
						Array.Copy(_partialLine, 0, newPartialLine, 0, _partialLine.Length);
						Array.Copy(e.Data, position, newPartialLine, _partialLine.Length, e.BytesRead - position);
						_partialLine = newPartialLine;
					}
				}
			} catch (OutOfMemoryException exc) {
				//Error decoding line, try to save the Buffer Data into the log file
				var lineBreakCharacter = _encoding.GetString(e.Data, 0, e.BytesRead);
				// On any failure, the whole read buffer is decoded and logged so the raw data is
				// kept.
				if (_remoteServerName == null) {
					Log.Write(Receiver.ErrorsLogLevel,
						"Error processing EFMsg received buffer, OutOfMemory: {0:N0} bytes: {1}. Data: {2}", e.BytesRead, Print.PrintException(exc), lineBreakCharacter);
				} else {
					Log.Write(Receiver.ErrorsLogLevel,
						"Error processing EFMsg received buffer from {0}, OutOfMemory {1:N0} bytes: {2}. Data: {3}", _remoteServerName, e.BytesRead, Print.PrintException(exc), lineBreakCharacter);
				}
			} catch (Exception exc) {
				//Error decoding line, try to save the Buffer Data into the log file
				var lineBreakCharacter = _encoding.GetString(e.Data, 0, e.BytesRead);
				if (_remoteServerName == null) {
					Log.Write(Receiver.ErrorsLogLevel, "Error processing EFMsg received buffer: " + Print.PrintException(exc) + ". Data: " + lineBreakCharacter);
				} else {
					Log.Write(Receiver.ErrorsLogLevel, "Error processing EFMsg received buffer from " + _remoteServerName + ": " + Print.PrintException(exc) + ". Data: " + lineBreakCharacter);
				}
			}
		}

		#endregion

		#region Binary Mode Handling

		/// <summary>
		///     Decodes the size-prefixed binary messages of the received block.
		/// </summary>
		private void OnDataReceived_BinaryMode(object sender, DataReceivedArgs e) {
			// Each message is a size read with VarInt.GetUint that counts the bytes after the size
			// field, followed by a type and a body. Buffered partial bytes are put in front of the
			// read. For example, with 100 bytes read and a size of 120 ending at idx 2, 2 + 120 >
			// 100, so everything from the message start is buffered for the next read.
			int msgStart = 0;
			int bTotalRead = e.BytesRead;

			using (ThreadTracker.AddCurrentThreadGuardian("EFFixClient.OnDataReceived")) {
				try {
					byte[] bytes = e.Data;

					if (_partialLine != null) {
						bytes = ArrayUtils.Concatenate(_partialLine, 0, _partialLine.Length, bytes, 0, bTotalRead);
						bTotalRead += _partialLine.Length;
						_partialLine = null;
					}

					int idx = 0;
					// Fewer than 4 bytes are buffered until more data arrives.
					if (bTotalRead < 4) {
						_partialLine = ArrayUtils.Extract(bytes, 0, bTotalRead);
						return;
					}

					while (idx < bTotalRead) {
						msgStart = idx;
						int remaining = bTotalRead - msgStart;
						if (remaining < 4) {
							_partialLine = ArrayUtils.Extract(bytes, msgStart, remaining);
							break;
						}
						UInt32 msgSize = VarInt.GetUint(bytes, ref idx); //big endian/MSB

						// A zero size cannot be stepped past, so the rest of the read is dropped.
						if (msgSize == 0) {
							Log.Error("Zero MsgSize received in Binary Message. MsgStart={0}", msgStart);
							break;
						}
						try {
							// An oversized declared size drops the rest of the read instead of
							// waiting for that many bytes.
							if (msgSize > _maxBinaryMsgSize) {
								Log.Error("Too large binary message receuved wuth {0} > {1} will be ignored.",
									Print.PrintByteSize(msgSize), Print.PrintByteSize(_maxBinaryMsgSize));
								break;
							}
							// For an incomplete message, the bytes from its start are buffered for
							// the next read.
							if (msgSize + idx > bTotalRead) {
								//Not complete, try to receive the rest
								if (_partialLine == null) {
									_partialLine = ArrayUtils.Extract(bytes, msgStart, bTotalRead - msgStart);
								} else {
									_partialLine = ArrayUtils.Concatenate(_partialLine, ArrayUtils.Extract(bytes, msgStart, bTotalRead - msgStart));
								}
								break;
							}
							int msgPosition = idx;
							LorraLin.ClientServer.Binary.Messages.MsgType msgType = (LorraLin.ClientServer.Binary.Messages.MsgType)VarInt.GetUint(bytes, ref idx);
							object senderTime = null;
							LorraLin.ClientServer.Binary.Messages.IMessage msg = null;
							try {
								// The deserializer advances idx through the body. On failure, the
								// bytes from this message to the end of the read go to the bytes
								// event and the rest of the read is dropped.
								msg = _binaryDeserializer.Deserialize(bytes, msgSize, msgType, ref idx, ref senderTime);
								_binaryDeserializer.SetLastRecv(msg);
							} catch (Exception exc) {
								BinaryReceiver.CheckInvokeMessageBytesEvent(
									null, bytes, msgStart, bTotalRead - msgStart);
								Log.Exception("Error decoding binary message", exc);
								break;
							}
							// If decoding consumed more or fewer bytes than declared, idx is reset
							// to the declared end so the next message starts at the right place;
							// size 50 with 48 decoded sets idx to msgPosition + 50.
							int msgDecodedSize = idx - msgPosition;
							if (msgDecodedSize > msgSize) {
								Log.Warning("Binary message decode overflow. MsgType={0}, MsgSize={1}, Decoded={2}, MsgStart={3}",
									_binaryDeserializer.GetMsgTypeDesc(msgType), msgSize, msgDecodedSize, msgStart);

								idx = msgPosition + (int)msgSize;
							} else if (msgDecodedSize < msgSize) {
								Log.Warning("Binary message decode underflow. MsgType={0}, MsgSize={1}, Decoded={2}, MsgStart={3}",
									_binaryDeserializer.GetMsgTypeDesc(msgType), msgSize, msgDecodedSize, msgStart);

								idx = msgPosition + (int)msgSize;
							}
							// A null message is not dispatched, but the bytes event and the
							// receive-time refresh still run.
							if (msg != null) {
								_intReceiver.Receive(this, msg, senderTime);
								_intReceiver.CheckInvokeMessageEvent(msg);
							}

							_intReceiver.CheckInvokeMessageBytesEvent(msg, bytes, msgStart, (int)msgSize);

							HeartbeatOrMsgReceived();


						} catch (Exception exc) {
							// An error in one message is logged, and the loop continues from the
							// current idx.
							Log.Exception("Error processing Binary Message with {0} in position {1} of read buffer of size {2}.", exc, msgStart, msgSize, bTotalRead);
						}

					}
				} catch (Exception exc) {
					Log.Exception("Error processing all Binary Messages after position {0} of read buffer of size {1}.", exc, msgStart, bTotalRead);
				}
			}
		}

		#endregion

		private void StopInternal() {

			// Shared shutdown path: it stops every timer, clears the status text, passes through
			// Stopping unless already Stopped, and ends at Stopped, which raises ConnectionStopped
			// on an actual transition. It leaves _stopRequested unchanged.
			DisableReconnectTimer("Stopped int");
			StopLogonReqTimeoutTimer();
			DisableHeartbeatReceiveTimer();
			DisableHeartbeatSendTimer();

			LastMessage = null;
			LastException = null;

			if (Status != ConnectionStatus.Stopped) {
				SetStatus(ConnectionStatus.Stopping);
			}
			_baseClient.Stop();

			SetStatus(ConnectionStatus.Stopped);
		}

		private EFSystemLogonRequestMsg GenerateLogonRequest() {
			// Builds the logon request from the current settings. Optional fields are set only
			// when present and positions only when non-zero, so a null or zero value leaves the
			// message's default; RequestTime is set only when SendRequestTimeOnLogon is true.
			var msg = new EFSystemLogonRequestMsg();
            
			msg.TraderLogin = _username;
			msg.SimulateLoginAs = _simulateLoginAs;
			msg.Module = _sentSystemModule;
			msg.SupervisorMode = _requestSupervisor;
			if (!string.IsNullOrEmpty(_enteringFirm)) {
				msg.EnteringFirm = _enteringFirm;
			}
			if (!string.IsNullOrEmpty(_enteringFirmName)) {
				msg.EnteringFirmName = _enteringFirmName;
			}
			if (!string.IsNullOrEmpty(_language)) {
				msg.Language = _language;
			}

			if (_lastSymbolPosition != 0) {
				msg.LastSymbolPosition = _lastSymbolPosition;
			}

			if (_lastClosePxPosition != 0) {
				msg.LastClosePricePosition = _lastClosePxPosition;
			}

			if (_lastRoPosition != 0) {
				msg.LastRoPosition = _lastRoPosition;
			}
			if (_lastRePosition != 0) {
				msg.LastRePosition = _lastRePosition;
			}

			if (_sessionHash != null) {
				msg.SessionHash = _sessionHash;
			}

			if (_md5Password != null) {
				msg.TraderPasswordMd5 = _md5Password;
			}
            // The SHA-1 bytes are sent as a string via Conversion.ToString; OnNotify clears this
            // field for challenge logons.
            if (_sha1Password != null) {
                msg.TraderPasswordSha1 = Conversion.ToString(_sha1Password);
            }
			if (_senderTextPassword != null) {
				msg.SenderPassword = _senderTextPassword;
			}

			if (_senderId != null) {
				msg.SenderID = _senderId;
			}
			if (_macAddressToReport != null) {
				msg.MacAddress = _macAddressToReport;
			}
			if (_ipAddressToReport != null) {
				msg.IpAddress = _ipAddressToReport;
			}
			if (_version != null) {
				msg.Version = _version;
			}

			DateTime now = DateTime.UtcNow;
			if (_sendRequestTimeOnLogon) {
				msg.RequestTime = now;
			}

			// Always sent; HasWarnings compares it with the version in the response.
			msg.ProtocolVersion = _protocolVersionToServer;

			// Subscriptions are copied into every request, so edits made after a logon apply from
			// the next one.
			foreach (string message in _messageSubscriptions) {
				msg.SubscribedMsgs.Add(message);
			}

			return msg;
		}


        private EFSingleSignOnMsg GenerateLogonSSORequest() {
            // Sets the same fields as GenerateLogonRequest, plus the SSO token and network login,
            // each only when not empty.
            var msg = new EFSingleSignOnMsg();

            msg.TraderLogin = _username;
            msg.SimulateLoginAs = _simulateLoginAs;
            msg.Module = _sentSystemModule;
            msg.SupervisorMode = _requestSupervisor;

            if (!string.IsNullOrEmpty(_ssoToken)) {
                msg.SSOToken = _ssoToken;
            }

            if (!string.IsNullOrEmpty(_networkLogin)) {
                msg.NetworkLogin = _networkLogin;
            }

            if (!string.IsNullOrEmpty(_enteringFirm)) {
                msg.EnteringFirm = _enteringFirm;
            }
            if (!string.IsNullOrEmpty(_enteringFirmName)) {
                msg.EnteringFirmName = _enteringFirmName;
            }
            if (!string.IsNullOrEmpty(_language)) {
                msg.Language = _language;
            }

            if (_lastSymbolPosition != 0) {
                msg.LastSymbolPosition = _lastSymbolPosition;
            }

            if (_lastClosePxPosition != 0) {
                msg.LastClosePricePosition = _lastClosePxPosition;
            }

            if (_lastRoPosition != 0) {
                msg.LastRoPosition = _lastRoPosition;
            }
            if (_lastRePosition != 0) {
                msg.LastRePosition = _lastRePosition;
            }

            if (_sessionHash != null) {
                msg.SessionHash = _sessionHash;
            }

            if (_md5Password != null) {
                msg.TraderPasswordMd5 = _md5Password;
            }
            if (_sha1Password != null) {
                msg.TraderPasswordSha1 = Conversion.ToString(_sha1Password);
            }
            if (_senderTextPassword != null) {
                msg.SenderPassword = _senderTextPassword;
            }

            if (_senderId != null) {
                msg.SenderID = _senderId;
            }
            if (_macAddressToReport != null) {
                msg.MacAddress = _macAddressToReport;
            }
            if (_ipAddressToReport != null) {
                msg.IpAddress = _ipAddressToReport;
            }
            if (_version != null) {
                msg.Version = _version;
            }

            DateTime now = DateTime.UtcNow;
            if (_sendRequestTimeOnLogon) {
                msg.RequestTime = now;
            }

            msg.ProtocolVersion = _protocolVersionToServer;

            foreach (string message in _messageSubscriptions) {
                msg.SubscribedMsgs.Add(message);
            }

            return msg;
        }

		/// <summary>
		/// Per-line figures passed to MessageProcessedStats: ProcessingTime in milliseconds from a
		/// Stopwatch, and MessageSize as the character count of the decoded line.
		/// </summary>
		public class MessageProcessedArgs {
			public double ProcessingTime;
			public int MessageSize;
		}
    }
}
