/*
 * Runs one FIX session over a transport connection: logon, heartbeats, test requests, logout,
 * sequence-number checks and resend handling. Bytes from the transport's ByteReceiver reach
 * OnDataReceived, go through the decoder, and come back as FixReceiver events (Message, Logon,
 * Logout, ResendRequest, SequenceReset, TestRequest) that the Receiver setter wires to the
 * handlers here. Outgoing messages go through the Sender, whose AfterSend event restarts the
 * send-heartbeat stopwatch and copies the bytes into the messages log. A one-second timer polls
 * stopwatches for the heartbeat, test-request, logon and logout timeouts. Session, TransportClient
 * and Decoder must be assigned before Start, which dereferences all three.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using LorraLin.ClientServer;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using static LorraLin.Common.Utils.Scheduler;
using LorraLin.Logging;
using System.IO;
using System.Collections.Concurrent;
using System.Threading;
using System.Timers;
using LorraLin.Common;
using LorraLin.Fix.Utils;
using LorraLin.Fix.Properties;
using Timer = System.Timers.Timer;

namespace LorraLin.Fix
{
   public class FixClient : BaseConnector, IFixClient, ILineDecoder
   {
      /// <summary>
      /// Raised by CheckMsgSeqNum after it sends a session Reject for an out-of-sequence message.
      /// </summary>
      public Deleg<object, MessageEventArgs<IReject>> ReceivedMessageRejected = delegate { };
      /// <summary>
      /// Raised by CheckMsgSeqNum after it sends a ResendRequest because a sequence number was too
      /// high.
      /// </summary>
      public Deleg<object, MessageEventArgs<IResendRequest>> ResendRequestSent = delegate { };

      protected bool _resetOnLogon;
      protected bool _resetOnNextLogon;
      protected bool _resetOnFirstLogonOfTheDay;
      /// <summary>
      /// Non-null while a TestRequest waits for a Heartbeat that carries a TestReqID; OnTimer uses
      /// this to choose between sending a TestRequest and forcing a reconnect.
      /// </summary>
      private Stopwatch _waitingTestRequestResponseTime;
      protected ITransportClient _transpClient;
      protected FixSession _session;
      private ILogFile _eventLog = new NullLogFile();
      protected IFixSender _sender;
      protected FixReceiver _receiver;
      protected IFixDecoder _decoder;
      protected IFixFactory _factory;
      private IMessageLogFile _messagesLog;
      private IEvent _reconnectEvent;
      private Timer _timer;
      private IEvent _logonNotReceivedEvent;
      private Stopwatch _logonRequestedSw;
      private Stopwatch _sendHeartbeatSw;
      private Stopwatch _receiveHeartbeatSw;
      private Stopwatch _logoutRequestedSw;
      /// <summary>
      /// Starts signaled; SetStatus sets it on Disconnected and resets it for every other status,
      /// so waiters block while the client is active.
      /// </summary>
      private ManualResetEvent _stoppedEvent = new ManualResetEvent(initialState: true);
      /// <summary>
      /// TimeSpan.MaxValue disables automatic reconnect; ScheduleReconnect and
      /// CheckScheduleReconnect both test for it.
      /// </summary>
      private TimeSpan _autoReconnectDelay = TimeSpan.MaxValue;
      private int _maxTransmissionInterval = 3;
      /// <summary>
      /// Starts at 1 and MakeTestRequestId increments before returning, so the first id issued is
      /// "2".
      /// </summary>
      private int _lastTestRequestId = 1;
      private object _userData;
      /// <summary>
      /// End of the last ResendRequest range sent by CheckMsgSeqNum; -1 means no range is
      /// outstanding, and ResetMsgSeqNum returns it to -1.
      /// </summary>
      private int _lastResendReqEndSeqNo = -1;
      /// <summary>
      /// In seconds; OnTimer compares it with the logon-request stopwatch.
      /// </summary>
      private int _logonRequestTimeout = 30;
      private bool _rejectWrongMsgSeqNumOnSequenceResetWithGapFill;
      private bool _sendLastMsgSeqNumProcessed;
      private bool _respondAllResendRequestsWithSequenceReset;
      private bool _businessRejectIfNoCallbackRegistered;
      /// <summary>
      /// In seconds; an initiator overwrites it from the session on Start, and a value of zero or
      /// less disables outgoing heartbeats.
      /// </summary>
      private int _heartbeatInterval = 30;
      private bool _rejectWrongMsgSeqNum = true;
      private bool _rejectWrongCheckSum;
      private bool _requestSkippedMsgsOnLogon = false;
      private bool _useHighPrecisionTime = false;
      private bool _debugPrints = false;
      private bool _queueMessagesWhenDisconnected = true;
      /// <summary>
      /// True only while SendGapFill is sending, so QueueSentMsg keeps gap-fill messages out of the
      /// messages log.
      /// </summary>
      private bool _suppressSentMsgLog = false;
      private bool _overrideMsgWithSessionBeginSring = true;
      /// <summary>
      /// In seconds; at double.MaxValue the sending-time warning in ValidateSendingTime is
      /// effectively off.
      /// </summary>
      private double _warnIfLogonSendingTimeDiffTooBig = double.MaxValue;

      private byte[] _lastReceivedBytes;
      private int _lastReceivedBytesCount;
      private int _lastRecvMsgSeqNum;
      protected bool _echoLogonResetSeqNumFlag = true;
      /// <summary>
      /// Messages that arrived with a sequence number above the expected one, keyed by that number.
      /// SequenceReset handling releases them in ascending, consecutive order; access goes under a
      /// lock on the dictionary.
      /// </summary>
      private SortedDictionary<int, IMessage> _pendingSeqNumSkippingMsgs = new SortedDictionary<int, IMessage>();

      /// <summary>
      /// The sender and receiver are assigned through their properties so the AfterSend and
      /// receiver-event subscriptions are made. The timer is created here but only runs after
      /// Start.
      /// </summary>
      public FixClient(IFixFactory factory)
      {
         _factory = factory;
         Sender = new FixSender(this);
         Receiver = new FixReceiver(factory, this);
         _timer = new Timer(1000);
         _timer.Elapsed += OnTimer;
      }

      /// <summary>
      /// Copies only MaxTransmissionInterval and WarnIfLogonSendingTimeDiffTooBig from the other
      /// client.
      /// </summary>
      public FixClient(FixClient other)
      {
         MaxTransmissionInterval = other.MaxTransmissionInterval;
         WarnIfLogonSendingTimeDiffTooBig = other.WarnIfLogonSendingTimeDiffTooBig;
      }

      public override string Name
      {
         // Fields are copied into locals so a concurrent reassignment can't null them between the
         // check and the use.
         get
         {
            // Prefers the session identifier, then the transport's remote address, and returns
            // null when neither is available.
            var sess = _session;
            if (sess != null && sess.Identifier != null)
            {
               return sess.Identifier;
            }
            var trans = _transpClient;
            if (trans != null)
            {
               return trans.RemoteAddress;
            }
            return null;
         }
      }

      public string Address
      {
         get
         {
            if (_transpClient != null)
            {
               return _transpClient.Address;
            }
            return null;
         }
         set
         {
            // Requires a transport client to be assigned.
            _transpClient.Address = value;
         }
      }

      public string SessionNameAndAddress
      {
         get
         {
            // The " - " separator is added only when both parts are present; a null identifier
            // appends nothing, so only the address remains.
            var sb = new StringBuilder();
            if (_session != null)
            {
               sb.Append(_session.Identifier);
            }
            if (_transpClient != null)
            {
               string addr = Address;
               if (!string.IsNullOrEmpty(addr))
               {
                  if (sb.Length != 0)
                  {
                     sb.Append(" - ");
                  }
                  sb.Append(addr);
               }
            }
            return sb.ToString();
         }
      }

      public virtual string SessionName
      {
         get { return Session.Name; }
      }

      public FixVersion FixVersion
      {
         get
         {
            var sess = Session;
            if (sess != null && sess.BeginString != null)
            {
               // Returns Undefined when there is no session or the session has no BeginString.
               return Fix.Util.FixVersionConverter(sess.BeginString);
            }
            return FixVersion.Undefined;
         }
      }

      public FixSession Session
      {
         get
         {
            return _session;
         }
         set
         {
            FixSession previousSession = _session;
            _session = value;
            // Passes both the new and the previous session to the OnSessionAssigned hook so a
            // subclass can move per-session state across.
            OnSessionAssigned(value, previousSession);
         }
      }

      public ITransportClient TransportClient
      {
         get
         {
            return _transpClient;
         }
         set
         {
            // Detaches the previous transport's status handler and byte receiver so its data and
            // status changes no longer reach this client.
            if (_transpClient != null)
            {
               _transpClient.StatusUpdated -= OnTranspStatusUpdated;
               RemoveByteReceiver(_transpClient.ByteReceiver);
            }

            _transpClient = value;
            if (value != null)
            {
               // The handlers are removed before they are added, so assigning the same transport
               // twice still leaves a single subscription. Assigning null only detaches the old
               // transport and leaves the sender's ByteSender unchanged.
               value.ByteReceiver.Sender = this;
               value.DebugPrints = _debugPrints;
               // Needs _sender to be set already, which the constructor does before any transport
               // can be assigned.
               _sender.ByteSender = value.ByteSender;
               value.StatusUpdated -= OnTranspStatusUpdated;
               value.StatusUpdated += OnTranspStatusUpdated;
               value.NameCallback -= GetName;
               value.NameCallback += GetName;
               RemoveByteReceiver(value.ByteReceiver);
               AddByteReceiver(value.ByteReceiver);
            }
         }
      }

      public virtual IFixFactory Factory
      {
         get { return _factory; }
         set { _factory = value; }
      }

      public int MaxTransmissionInterval
      {
         get { return _maxTransmissionInterval; }
         set { _maxTransmissionInterval = value; }
      }

      public IFixSender Sender
      {
         get => _sender;
         set
         {
            _sender = value;
            // Each assignment subscribes OnAfterSendMessage to the new sender, which drives
            // heartbeat timing and message logging.
            _sender.AfterSend += OnAfterSendMessage;
         }
      }

      public virtual FixReceiver Receiver
      {
         get
         {
            return _receiver;
         }
         set
         {
            FixReceiver old = _receiver;
            if (old != null)
            {
               old.Message -= OnMessageReceived;
               old.Logon -= OnLogon;
               old.Logout -= OnLogout;
               old.ResendRequest -= OnResendRequest;
               old.SequenceReset -= OnSequenceReset;
               old.TestRequest -= OnTestRequest;
            }
            _receiver = value;
            if (value != null)
            {
               value.Message += OnMessageReceived;
               value.Logon += OnLogon;
               value.Logout += OnLogout;
               value.ResendRequest += OnResendRequest;
               value.SequenceReset += OnSequenceReset;
               value.TestRequest += OnTestRequest;
            }
         }
      }

      public DateTime UtcNow
      {
         get
         {
            return UseHighPrecisionTime ? PerfCounter.UtcNow : DateTime.UtcNow;
         }
      }

      public override string LastMessage
      {
         get
         {
            // The client's own last message wins; the transport's is the fallback.
            if (!string.IsNullOrEmpty(_lastMessage))
            {
               return _lastMessage;
            }
            if (TransportClient != null)
            {
               return TransportClient.LastMessage;
            }
            return null;
         }
      }

      public object UserData
      {
         get { return _userData; }
         set { _userData = value; }
      }

      public IMessageLogFile MessagesLog
      {
         get { return _messagesLog; }
         set
         {
            // Closes and unhooks the previous log before taking the new one.
            if (_messagesLog != null)
            {
               _messagesLog.Close();
               _messagesLog.Loaded -= OnMessageLogLoaded;
            }
            _messagesLog = value;
            if (value != null)
            {
               _messagesLog.Loaded += OnMessageLogLoaded;
               // Sequence numbers are restored through OnMessageLogLoaded and resends are read
               // with GetSentMessages, so a write-only log is only flagged here unless sequence
               // numbers are reset on every logon.
               if (value.FileAccess == FileAccess.Write && !ResetOnLogon)
               {
                  Log.Warning("FIX Client was assigned with a MessagesLog that can't be read.");
               }
            }
         }
      }

      public ILogFile EventLog
      {
         set
         {
            // Closes the current log before replacing it; null becomes NullLogFile.Instance, so
            // _eventLog never holds null.
            _eventLog.Close();
            if (value == null)
            {
               value = NullLogFile.Instance;
            }
            _eventLog = value;
         }
         get { return _eventLog; }
      }

      public bool RejectWrongMsgSeqNum
      {
         get { return _rejectWrongMsgSeqNum; }
         set { _rejectWrongMsgSeqNum = value; }
      }

      public bool RejectWrongCheckSum
      {
         get { return _rejectWrongCheckSum; }
         set { _rejectWrongCheckSum = value; }
      }

      public bool RejectWrongMsgSeqNumOnSequenceResetWithGapFill
      {
         get { return _rejectWrongMsgSeqNumOnSequenceResetWithGapFill; }
         set { _rejectWrongMsgSeqNumOnSequenceResetWithGapFill = value; }
      }

      public TimeSpan AutoReconnectDelay
      {
         get { return _autoReconnectDelay; }
         set { _autoReconnectDelay = value; }
      }

      public bool ResetOnLogon
      {
         get { return _resetOnLogon; }
         set { _resetOnLogon = value; }
      }

      public bool ResetOnFirstLogonOfTheDay
      {
         set { _resetOnFirstLogonOfTheDay = value; }
         get { return _resetOnFirstLogonOfTheDay; }
      }

      public bool ResetOnNextLogon
      {
         set { _resetOnNextLogon = value; }
         get { return _resetOnNextLogon; }
      }

      public bool EchoLogonResetSeqNumFlag
      {
         get
         {
            return _echoLogonResetSeqNumFlag;
         }

         set
         {
            _echoLogonResetSeqNumFlag = value;
         }
      }

      public bool RespondAllResendRequestsWithSequenceReset
      {
         get
         {
            return _respondAllResendRequestsWithSequenceReset;
         }

         set
         {
            _respondAllResendRequestsWithSequenceReset = value;
         }
      }

      public bool BusinessRejectIfNoCallbackRegistered
      {
         get
         {
            return _businessRejectIfNoCallbackRegistered;
         }

         set
         {
            _businessRejectIfNoCallbackRegistered = value;
         }
      }

      public bool OverrideMsgWithSessionBeginSring
      {
         get
         {
            return _overrideMsgWithSessionBeginSring;
         }

         set
         {
            _overrideMsgWithSessionBeginSring = value;
         }
      }

      public int HeartbeatInterval
      {
         set { _heartbeatInterval = value; }
         get { return _heartbeatInterval; }
      }

      public ManualResetEvent StoppedEvent
      {
         get { return _stoppedEvent; }
      }

      public bool RequestSkippedMsgsOnLogon
      {
         set
         {
            _requestSkippedMsgsOnLogon = value;
         }
         get
         {
            return _requestSkippedMsgsOnLogon;
         }
      }

      public bool SendLastMsgSeqNumProcessed
      {
         get
         {
            return _sendLastMsgSeqNumProcessed;
         }

         set
         {
            _sendLastMsgSeqNumProcessed = value;
         }
      }

      public bool QueueMessagesWhenDisconnected
      {
         get
         {
            return _queueMessagesWhenDisconnected;
         }

         set
         {
            _queueMessagesWhenDisconnected = value;
         }
      }

      public bool DebugPrints
      {
         set
         {
            // Also pushed to the current transport, and TransportClient's setter copies it to any
            // transport assigned later.
            _debugPrints = value;
            if (_transpClient != null)
            {
               _transpClient.DebugPrints = value;
            }
         }
         get
         {
            return _debugPrints;
         }
      }

      public byte[] LastReceivedBytes
      {
         get
         {
            return _lastReceivedBytes;
         }

         set
         {
            _lastReceivedBytes = value;
         }
      }

      public int LastReceivedBytesCount
      {
         get
         {
            return _lastReceivedBytesCount;
         }

         set
         {
            _lastReceivedBytesCount = value;
         }
      }

      public int LastRecvMsgSeqNum
      {
         get
         {
            return _lastRecvMsgSeqNum;
         }

         set
         {
            _lastRecvMsgSeqNum = value;
         }
      }

      public int LogonRequestTimeout
      {
         get
         {
            return _logonRequestTimeout;
         }

         set
         {
            _logonRequestTimeout = value;
         }
      }

      public int LastResendReqEndSeqNo
      {
         get
         {
            return _lastResendReqEndSeqNo;
         }

         set
         {
            _lastResendReqEndSeqNo = value;
         }
      }

      public double WarnIfLogonSendingTimeDiffTooBig
      {
         get
         {
            return _warnIfLogonSendingTimeDiffTooBig;
         }

         set
         {
            _warnIfLogonSendingTimeDiffTooBig = value;
         }
      }

      public IFixDecoder Decoder
      {
         get
         {
            return _decoder;
         }

         set
         {
            _decoder = value;
         }
      }

      public bool UseHighPrecisionTime
      {
         get
         {
            return _useHighPrecisionTime;
         }

         set
         {
            _useHighPrecisionTime = value;
         }
      }

      void ILineDecoder.Decode(object sender, string line)
      {
         // Feeds a text line through the same decode path as bytes arriving from the transport.
         ForceReceive(sender, line);
      }

      public override void Start()
      {
         // An acceptor's connection comes from the server side, so it can't be started while its
         // transport is disconnected or in error.
         if (Session.ConnectionType == ConnectionType.Acceptor)
         {
            var con = TransportClient.Status;
            if (con == ConnectionStatus.Disconnected || con == ConnectionStatus.Error)
            {
               Log.Error("Acceptor FixClient can't be started manually.");
               return;
            }
         }
         // Stopping before starting restarts the one-second polling cycle from now.
         _timer.Stop();
         _timer.Start();

         _logonRequestedSw = null;
         StopLogoutRequestedTimer();
         ClearReconnectEvent();

         if (_messagesLog != null)
         {
            _messagesLog.Reset();
         }
         _eventLog.Reset();

         // Checked after the logs are reset but before the status changes, so a missing decoder
         // throws while the status is unchanged.
         if (Decoder == null)
         {
            throw new NullReferenceException("FIX Decoder not assigned to " + Name);
         }

         Decoder.Reset();
         _waitingTestRequestResponseTime = null;
         SetStatus(ConnectionStatus.Connecting);

         StopLogoutRequestedTimer();
         TransportClient.Address = Session.Address;
         if (Session.ConnectionType == ConnectionType.Initiator && MessagesLog != null)
         {
            var log = MessagesLog;
            log.CheckFileOpen();
         }

         // Only an initiator clears ResetOnNextLogon here; for an acceptor the flag stays set
         // after Start.
         bool resetSendingMsgSeqNum = ResetOnLogon || ResetOnNextLogon;
         if (resetSendingMsgSeqNum && Session.ConnectionType == ConnectionType.Initiator)
         {
            ResetOnNextLogon = false;
         }

         // Both counters go to zero so the session restarts numbering from the beginning in both
         // directions.
         if (resetSendingMsgSeqNum)
         {
            Sender.MsgSeqNum = 0;
            LastRecvMsgSeqNum = 0;
         }

         if (Session.ConnectionType == ConnectionType.Initiator)
         {
            if (string.IsNullOrEmpty(_transpClient.Address))
            {
               Log.Error("FIX - Can't connect FIX Client '{0}' with empty address.", Name);
               return;
            }
            if (EventLog != null)
            {
               EventLog.Write("Connecting to {0}", _transpClient.Address);
            }

            Log.Info("FIX - Connnecting '{0}' to {1}", Name, Address);
            // Hooks the first reply from the acceptor into OnFirstInitiatorClientMessage; removing
            // before adding keeps a restart from hooking it twice.
            Receiver.MessageOverride -= OnFirstInitiatorClientMessage;
            Receiver.MessageOverride += OnFirstInitiatorClientMessage;
            _transpClient.Start();
            var conn = _transpClient.Status;
            // The transport is expected to be connected when Start returns; otherwise the status
            // becomes Error, which also schedules a reconnect if a delay is configured.
            if (conn != ConnectionStatus.Connected)
            {
               SetStatus(ConnectionStatus.Error);
               return;
            }

            Log.Info("FIX - Connnected '{0}' to {1} requesting Logon - ResetSeqNumFlag={2}", Name, Address, resetSendingMsgSeqNum ? "Y" : "N");
            _heartbeatInterval = _session.HeartbeatInterval;

            var logon = _factory.NewLogon() as ILogon;
            logon.HeartBtInt = _session.HeartbeatInterval;
            logon.EncryptMethod = EncryptMethod.NoneOrOther;
            // The request's ResetSeqNumFlag matches the local reset done above, so both sides
            // restart numbering together.
            logon.ResetSeqNumFlag = resetSendingMsgSeqNum;

            if (!string.IsNullOrEmpty(_session.RawDataString))
            {
               logon.RawData = Encoding.ASCII.GetBytes(_session.RawDataString);
            }

            // OnTimer compares this stopwatch with LogonRequestTimeout and restarts the client if
            // no logon answer arrives in time.
            _logonRequestedSw = Stopwatch.StartNew();
            if (EventLog != null)
            {
               EventLog.Write("Sending logon request");
            }
            _sender.Send(logon);
         }
      }

      public void RequestStop(string reason)
      {
         // Any pending reconnect and the logon timeout are dropped first so neither restarts the
         // client after the stop.
         ClearReconnectEvent();
         _logonRequestedSw = null;
         switch (Status)
         {
            case ConnectionStatus.Disconnected:
               return;
            // A second stop request while a logout is already pending skips the handshake and
            // disconnects at once.
            case ConnectionStatus.Stopping:
               ForceStop();
               return;
         }

         if (Status == ConnectionStatus.Connected)
         {
            try
            {
               if (string.IsNullOrEmpty(reason))
               {
                  _eventLog.Write("Sending logout request");
               }
               else
               {
                  _eventLog.Write("Sending logout request (reason: {0})", reason);
               }
               // A failed send is only logged; the status still becomes Stopping and the logout
               // stopwatch forces a disconnect after 10 seconds if no answer comes.
               SendLogoutRequestOrResponse(reason);
               RestartLogoutRequestedTimer();
            }
            catch (Exception ex)
            {
               Log.Exception(Log.Level.Warning, "Error sending FIX Client logout request", ex);
            }
            LastMessage = reason;
            SetStatus(ConnectionStatus.Stopping);
         }
         else
         {
            _eventLog.Write("Forcing client stop");
            // Connecting, Error and any other state without a FIX logon disconnect immediately,
            // with no Logout sent.
            ForceStop();
         }
      }

      public override void Stop()
      {
         RequestStop(null);
      }

      public void ForceStop(ConnectionStatus status)
      {
         _logonRequestedSw = null;
         if (_transpClient != null)
         {
            _eventLog.Write("Disconnecting");
            _transpClient.Stop();
         }
         SetStatus(status);

         // Logs are always flushed; they are closed only when messages aren't kept while
         // disconnected.
         if (_messagesLog != null)
         {
            _messagesLog.Flush();
            if (!QueueMessagesWhenDisconnected)
            {
               _messagesLog.Close();
            }
         }
         _eventLog.Flush();
         if (!QueueMessagesWhenDisconnected)
         {
            _eventLog.Close();
         }
      }

      public void ForceStop()
      {
         ForceStop(ConnectionStatus.Disconnected);
      }

      public void Disable()
      {
         // Setting TransportClient to null detaches the transport's data and status handlers;
         // clearing the stopwatches and stopping the timer ends all timed checks.
         TransportClient = null;
         _sendHeartbeatSw = null;
         _receiveHeartbeatSw = null;
         _timer.Stop();
      }

      /// <summary>
      /// Returns true when the message may be processed and false when it must be skipped. A
      /// ResendRequest always passes. When the number differs from expectedMsgSeqNum and checking
      /// is on, too high leads to a ResendRequest, too low to a Reject and logout (or a silent skip
      /// if PossDupFlag is set), and a missing number to a RequiredTagMissing reject.
      /// </summary>
      public bool CheckMsgSeqNum(IMessage message, int expectedMsgSeqNum)
      {
         // A plain SequenceReset always passes here. A gap-fill SequenceReset passes only when
         // RejectWrongMsgSeqNumOnSequenceResetWithGapFill is false.
         if (message.MsgType == MsgType.SequenceReset)
         {
            if (!RejectWrongMsgSeqNumOnSequenceResetWithGapFill || !message.FieldSet.GetBool(FieldTag.GapFillFlag, false))
            {
               return true;
            }
         }

         if (message.MsgType == MsgType.ResendRequest)
         {
            return true;
         }

         // A missing MsgSeqNum is represented as -1 for the comparisons below.
         int receivedMsgSeqNum = message.MsgSeqNum ?? (-1);

         if (_rejectWrongMsgSeqNum && receivedMsgSeqNum != expectedMsgSeqNum)
         {
            // An acceptor accepts a Logon with any sequence number.
            if (message.MsgType == MsgType.Logon && _session.ConnectionType == ConnectionType.Acceptor)
            {
               return true;
            }

            bool logout = false;
            bool hardReject = false;
            string reason;
            RetDeleg<IList<IAction>, object> actionsCallback = null;
            //Unexpected MsgSeqNum
            if (receivedMsgSeqNum != -1)
            {
               if (receivedMsgSeqNum > expectedMsgSeqNum)
               {
                  // Only a number above the expected one leads to a ResendRequest; the messages in
                  // between are missing rather than out of order.
                  reason = Resources.MsgSeqNumTooHigh;
                  hardReject = true;
               }
               else
               {
                  reason = Resources.MsgSeqNumTooLow;
               }
               reason = string.Format(reason, expectedMsgSeqNum, receivedMsgSeqNum);
               // Only wrong, not missing, numbers offer the operator action that resets sequence
               // numbers on the next logon.
               actionsCallback = OnOutOfMsgSeqNum_ListActions;
            }
            else
            {
               reason = string.Format(Resources.MsgSeqNumMissing, expectedMsgSeqNum);
            }

            IMessage rejectOrLogout;
            switch (message.MsgType)
            {
               case MsgType.Logout:
                  // A Logout is never rejected for its sequence number, so the session can still
                  // close.
                  return true;
               case MsgType.Logon:
                  {
                     // An out-of-sequence Logon received by an initiator is answered with a Logout
                     // whose Text carries the reason, and the session is stopped.
                     ILogout lnxLogout = _factory.NewLogout();
                     rejectOrLogout = lnxLogout;
                     lnxLogout.Text = reason;
                     OnLogonRejected(reason, actionsCallback);
                     logout = true;
                     break;
                  }

               default:
                  if (!hardReject)
                  {
                     // A number below the expected one with PossDupFlag set is a duplicate already
                     // handled and is dropped without a response.
                     if (message.PossDupFlag)
                     {
                        if (DebugPrints)
                        {
                           Log.Debug("Message #{0} will be skipped, PossDupFlag=Y: {1}", receivedMsgSeqNum, message);
                        }
                        return false;
                     }
                     IReject fixReject = _factory.NewReject();
                     rejectOrLogout = fixReject;
                     fixReject.RefSeqNum = receivedMsgSeqNum;
                     fixReject.RefTagID = FieldTag.MsgSeqNum;
                     fixReject.RefMsgType = message.MsgType;
                     fixReject.Text = reason;

                     if (receivedMsgSeqNum != -1)
                     {
                        fixReject.SessionRejectReason = SessionRejectReason.ValueIncorrectForTag;
                     }
                     else
                     {
                        fixReject.SessionRejectReason = SessionRejectReason.RequiredTagMissing;
                     }

                     if (!message.PossDupFlag)
                     {
                        logout = true;
                     }
                  }
                  else
                  {
                     IResendRequest reSendReq = _factory.NewResendRequest();
                     rejectOrLogout = reSendReq;
                     using (Safe.Lock(_pendingSeqNumSkippingMsgs))
                     {
                        // The early message is parked so a later SequenceReset can release it in
                        // order.
                        _pendingSeqNumSkippingMsgs[receivedMsgSeqNum] = message;

                        //Remove already received valid messages
                        if (_lastResendReqEndSeqNo != -1 && expectedMsgSeqNum <= _lastResendReqEndSeqNo)
                        {
                           expectedMsgSeqNum = _lastResendReqEndSeqNo + 1;
                           for (; _pendingSeqNumSkippingMsgs.ContainsKey(expectedMsgSeqNum); expectedMsgSeqNum++)
                           {
                           }
                           if (expectedMsgSeqNum >= receivedMsgSeqNum)
                           {
                              if (DebugPrints)
                              {
                                 Log.Debug("Message #{0} will be skipped, SeqNum is less than Expected SeqNum {1}: {2}", receivedMsgSeqNum, expectedMsgSeqNum, message);
                              }
                              return false;
                           }
                        }
                     }

                     reSendReq.BeginSeqNo = expectedMsgSeqNum;
                     int resendReqTo;
                     if (receivedMsgSeqNum != -1)
                     {
                        // The request ends just below the received number; expected 5, received 8
                        // and no outstanding range gives BeginSeqNo 5 and EndSeqNo 7.
                        resendReqTo = message.MsgSeqNum.Value - 1;
                        _lastResendReqEndSeqNo = resendReqTo;
                     }
                     else
                     {
                        resendReqTo = 0;
                     }
                     reSendReq.EndSeqNo = resendReqTo;
                     _eventLog.Write("Request resending of msgs {0} to {1} - Reason: '{2}'", expectedMsgSeqNum, resendReqTo, reason);
                  }
                  break;
            }

            // The response is addressed back to the sender by swapping the received comp IDs.
            rejectOrLogout.SenderCompID = message.TargetCompID;
            rejectOrLogout.TargetCompID = message.SenderCompID;
            this.Sender.Send(rejectOrLogout);

            // The Logout or Reject is sent before RequestStop so it goes out while the status is
            // still Connected.
            if (logout)
            {
               this.RequestStop(reason);
            }

            switch (rejectOrLogout.MsgType)
            {
               case MsgType.ResendRequest:
                  ResendRequestSent(this, new MessageEventArgs<IResendRequest>((IResendRequest)rejectOrLogout));
                  break;
               case MsgType.Reject:
                  ReceivedMessageRejected(this, new MessageEventArgs<IReject>((IReject)rejectOrLogout));
                  break;
            }

            if (DebugPrints)
            {
               Log.Debug("Message #{0} will be skipped, Response message '{1}' sent: {2}", receivedMsgSeqNum, rejectOrLogout.MsgType, message);
            }

            return false;
         }
         return true;
      }

      /// <summary>
      /// Passes when there is no session or it has no comp IDs. The message's IDs may match the
      /// session's in the same order or mirrored, so both own outgoing and peer messages pass.
      /// Anything else gets a Reject with ValueIncorrectForTag on SenderCompID and returns false.
      /// </summary>
      public bool CheckSenderTargetCompId(IMessage message)
      {
         if (_session == null || (_session.SenderCompId == null && _session.TargetCompId == null))
         {
            return true;
         }
         if (message.SenderCompID == _session.SenderCompId && message.TargetCompID == _session.TargetCompId)
         {
            return true;
         }
         if (message.TargetCompID == _session.SenderCompId && message.SenderCompID == _session.TargetCompId)
         {
            return true;
         }
         IReject reject = _factory.NewReject();
         reject.RefMsgType = message.MsgType;
         if (message.MsgSeqNum.HasValue)
         {
            reject.RefSeqNum = message.MsgSeqNum.Value;
         }
         reject.RefTagID = FieldTag.SenderCompID;
         reject.SessionRejectReason = SessionRejectReason.ValueIncorrectForTag;
         string reason = string.Format("Invalid Sender/Target Comp IDs ({0}/{1}). Expected ({2}/{3})", message.SenderCompID,
            message.TargetCompID, _session.SenderCompId, _session.TargetCompId);
         reject.Text = reason;

         Sender.Send(reject);
         Log.Error(reason + ": " + message);
         return false;
      }

      public override void SetStatus(ConnectionStatus status)
      {
         // Repeated statuses are ignored, so the hooks and side effects below run once per change.
         if (status == Status)
         {
            return;
         }
         base.SetStatus(status);
         Log.Trace("FixClient.SetStatus( status={0} ) - _status={1}", status, _status);

         switch (status)
         {
            case ConnectionStatus.Connected:
               CheckClearLogonNotReceivedEvent();
               OnStarted();
               break;
            case ConnectionStatus.Disconnected:
               // Clearing both heartbeat stopwatches stops OnTimer from sending heartbeats or
               // TestRequests for a session that is down.
               _sendHeartbeatSw = null;
               _receiveHeartbeatSw = null;
               _stoppedEvent.Set();
               CheckClearLogonNotReceivedEvent();
               _timer.Stop();
               OnStopped();
               break;
            case ConnectionStatus.Error:
               _sendHeartbeatSw = null;
               _receiveHeartbeatSw = null;
               // Only Error reaches the reconnect logic here; a plain Disconnected never
               // reconnects by itself.
               CheckScheduleReconnect();
               CheckClearLogonNotReceivedEvent();
               _timer.Stop();
               OnError();
               break;
         }
         // Any status other than Disconnected marks the client as running again for waiters on
         // StoppedEvent.
         if (status != ConnectionStatus.Disconnected)
         {
            _stoppedEvent.Reset();
         }
      }

      private void ScheduleReconnect()
      {
         // At most one reconnect is pending at a time; OnReconnectTimer clears the field when it
         // fires.
         if (Util.Scheduler.IsScheduled(_reconnectEvent))
         {
            Log.Trace("FixClient reconnect was already scheduled.");
            return;
         }
         if (_autoReconnectDelay == TimeSpan.MaxValue)
         {
            Log.Trace("FixClient reconnect can't be scheduled. Invalid reconnect delay.");
            return;
         }
         _reconnectEvent = Util.Scheduler.AddTimeSpan(_autoReconnectDelay, OnReconnectTimer, null);
         Log.Trace("FixClient.CheckScheduleReconnect() - Reconnect scheduled at {0}", _reconnectEvent.DateTime);
         _eventLog.Write("Will try to reconnect at {0}.", _reconnectEvent.DateTime);
      }

      /// <summary>
      /// Returns true whenever a reconnect is pending, including one scheduled before this call.
      /// </summary>
      private bool CheckScheduleReconnect()
      {
         if (_autoReconnectDelay != TimeSpan.MaxValue && _reconnectEvent == null)
         {
            ScheduleReconnect();
         }
         return _reconnectEvent != null;
      }

      protected virtual void OnStarted()
      {
      }

      protected virtual void OnStopped()
      {
      }

      protected virtual void OnError()
      {
      }

      public virtual void SetResetOnNextLogon()
      {
         ResetOnNextLogon = true;
      }

      /// <summary>
      /// Signature matches the callback that StaticAction takes in OnOutOfMsgSeqNum_ListActions.
      /// </summary>
      public void SetResetOnNextLogon(object sender, object context)
      {
         SetResetOnNextLogon();
      }

      public void QueueSentMsg(int? msgSeqNum, byte[] bytes, int start, int length)
      {
         if (_messagesLog != null && !_suppressSentMsgLog)
         {
            _messagesLog.WriteSentMsg(msgSeqNum, bytes, start, length);
         }
      }

      public void ForceReceive(object client, string msg)
      {
         // Uses Util.Encoding to turn the text into bytes and then follows the same path as
         // transport data.
         var bytes = Util.Encoding.GetBytes(msg);
         OnDataReceived(client, new DataReceivedArgs(bytes, bytes.Length));
      }

      public void ForceReceive(IFixClient client, byte[] bytes, int length)
      {
         OnDataReceived(client, new DataReceivedArgs(bytes, length));
      }

      public virtual void FilterReceivedMsg(IMessage e)
      {
      }

      public void SendHeartbeat()
      {
         var hb = Factory.NewHeartbeat();
         Sender.Send(hb);
      }

      public string SendTestRequest()
      {
         // OnMessageReceived reports the time elapsed on this stopwatch when a Heartbeat with a
         // TestReqID arrives; the id is returned to the caller and not compared there.
         _waitingTestRequestResponseTime = Stopwatch.StartNew();
         string id = MakeTestRequestId();
         var request = Factory.NewTestRequest();
         request.TestReqID = id;
         Sender.Send(request);
         return id;
      }

      public void SendLogout(string reason)
      {
         SendLogoutRequestOrResponse(reason);
      }

      public void CheckCreateLogonTimeoutEvent(double logonNotReceivedTimeout, FixServer server)
      {
         // double.MaxValue disables the check; an existing check is replaced, not added to.
         if (logonNotReceivedTimeout == double.MaxValue)
         {
            return;
         }
         if (_logonNotReceivedEvent != null)
         {
            Util.Scheduler.Remove(_logonNotReceivedEvent);
         }
         // The client, timeout and server travel in an object array that OnCheckIfLogonNotReceived
         // unpacks in the same order.
         _logonNotReceivedEvent = Util.Scheduler.AddSeconds(logonNotReceivedTimeout, OnCheckIfLogonNotReceived, new object[] { this, logonNotReceivedTimeout, server });
      }

      /// <summary>
      /// Returns and removes a parked message only when the lowest parked number equals seqNum, so
      /// messages come out strictly in order. With 12 and 14 parked, asking for 12 returns it,
      /// asking for 13 returns null, and 14 stays parked.
      /// </summary>
      public IMessage GetPendingSkippedMsg(int seqNum)
      {
         using (Safe.Lock(_pendingSeqNumSkippingMsgs))
         {
            if (_pendingSeqNumSkippingMsgs.Count == 0)
            {
               return null;
            }


            var lowest = _pendingSeqNumSkippingMsgs.First();
            if (lowest.Key == seqNum)
            {
               _pendingSeqNumSkippingMsgs.Remove(lowest.Key);
               return lowest.Value;
            }

            return null;
         }
      }

      /// <summary>
      /// Only logs a warning and never rejects. The absolute difference means a clock ahead or
      /// behind by more than WarnIfLogonSendingTimeDiffTooBig seconds counts, and SendingTime is
      /// taken as UTC.
      /// </summary>
      public void ValidateSendingTime(IMessage msg)
      {
         var utcNow = DateTime.UtcNow;
         var msgTime = TimeUtils.ToUtcAssumeUtc(msg.SendingTime);
         var diff = utcNow.Subtract(msgTime);
         if (System.Math.Abs(diff.TotalSeconds) > _warnIfLogonSendingTimeDiffTooBig)
         {
            Log.Warning(Resources.SendingTimeDiffTooBig, 
               Util.PrintDescAndValue(msg.MsgType), diff.TotalSeconds.ToString("N3"),
               Util.PrintDateTimeWithMiliseconds(msgTime), utcNow, Util.PrintDateTimeWithMiliseconds(utcNow));
         }
      }

      protected virtual void OnMessageReceived(object sender, MessageEventArgs<IMessage> e)
      {
         // Every incoming message, not only a Heartbeat, restarts the receive stopwatch, so
         // OnTimer probes the peer only after real silence.
         RestartReceiveHeartbeatTimer();
         IMessage msg = e.Message;
         if (msg.MsgType == MsgType.Heartbeat)
         {
            string testRequestId = msg.FieldSet.GetString(FieldTag.TestReqID);
            // Any Heartbeat with a non-empty TestReqID ends the wait started by a TestRequest.
            if (!string.IsNullOrEmpty(testRequestId))
            {
               Log.Info("{0} received Heartbeat (0) with id '{1}'{2}.", Name, testRequestId,
                  (_waitingTestRequestResponseTime == null ? null : " in " + Print.PrintTime(_waitingTestRequestResponseTime)));
               _waitingTestRequestResponseTime = null;
            }
         }
      }

      /// <summary>
      /// One-shot hook for the initiator's first received message; it removes itself, stops the
      /// logon timeout and cancels the logon-not-received check before anything else.
      /// </summary>
      private void OnFirstInitiatorClientMessage(object sender, MessageEventArgs<IMessage> e)
      {
         bool dispatch = false;
         var fixClient = (IFixClient)sender;
         var msg = e.Message;
         var msgType = e.Message.MsgType;
         _logonRequestedSw = null;
         CheckClearLogonNotReceivedEvent();
         fixClient.Receiver.MessageOverride -= OnFirstInitiatorClientMessage;

         switch (msgType)
         {
            case MsgType.Logon:
               {
                  var logonResp = (ILogon)msg;
                  // A ResetSeqNumFlag in the reply resets both directions to 1 whatever was
                  // stored.
                  if (logonResp.ResetSeqNumFlag == true)
                  {
                     ResetMsgSeqNum(1, 1);
                     Log.Info("{0} received Logon (A) response, connected ResetSeqNumFlag=Y.", fixClient.Name);
                  }
                  else
                  {
                     var expectedMsgNumRecv = msg.MsgSeqNum ?? 1;

                     // Requests the gap between the last stored number and the number on the
                     // Logon. Example: last received 40, Logon 45 gives a ResendRequest for
                     // 40..44.
                     if (RequestSkippedMsgsOnLogon && expectedMsgNumRecv > fixClient.LastRecvMsgSeqNum + 1)
                     {
                        var resReq = Factory.NewResendRequest();
                        resReq.BeginSeqNo = fixClient.LastRecvMsgSeqNum;
                        resReq.EndSeqNo = expectedMsgNumRecv - 1;
                        Sender.Send(resReq);
                        Log.Info("{0} received Logon (A) response, connected and requesting ResendRequest ({1:N0}->{2:N0}) ResetSeqNumFlag=N.",
                           fixClient.Name, resReq.BeginSeqNo.ToString("N0"), resReq.EndSeqNo.ToString("N0"));
                     }
                     else
                     {
                        Log.Info("{0} received Logon (A) response, connected with orrect MsgSeqNum. ResetSeqNumFlag=N.", fixClient.Name);
                     }
                     // The Logon's own number becomes the last received one, or 1 when the Logon
                     // carries none.
                     fixClient.LastRecvMsgSeqNum = expectedMsgNumRecv;
                  }

                  SetStatus(ConnectionStatus.Connected);
                  break;
               }

            case MsgType.Logout:
               {
                  Receiver.RelayMessage(fixClient, e.Message, e.MsgBytes, e.MsgStart, e.MsgLength);
                  LastMessage = "Received logout: " + msg.FieldSet.GetString(FieldTag.Text);
                  // A Logout as the first reply counts as an error; if SetStatus(Error) already
                  // scheduled a reconnect, CheckScheduleReconnect adds none.
                  ForceStop(ConnectionStatus.Error);
                  CheckScheduleReconnect();
                  break;
               }

            default:
               {
                  Receiver.RelayMessage(fixClient, e.Message, e.MsgBytes, e.MsgStart, e.MsgLength);
                  break;
               }
         }

         if (!dispatch)
         {
            // Abort is set for every first message; Logout and other types are passed on
            // explicitly through RelayMessage above, while a Logon is not relayed here.
            e.Abort = true;
         }
      }

      protected virtual void OnLogon(object sender, MessageEventArgs<ILogon> e)
      {
         ILogon msg = e.Message;
         ValidateSendingTime(msg);

         if (Session.ConnectionType == ConnectionType.Initiator)
         {
            if (EventLog != null)
            {
               EventLog.Write("Received logon request [{0}]", _transpClient == null ? "<null>" : _transpClient.Address);
            }

            Log.Info("{0} received Logon response on, connected on FIX layer.", Name);
            SetStatus(ConnectionStatus.Connected);
         }

         // A reset happens when this side resets on every logon or the peer sets ResetSeqNumFlag.
         if (ResetOnLogon || msg.ResetSeqNumFlag == true)
         {
            ResetMsgSeqNum(1, 1);
         }
      }

      protected void OnLogout(object sender, MessageEventArgs<ILogout> e)
      {
         var status = Status;
         var msg = e.Message;
         // No logout stopwatch running means the peer started the logout, so it is answered with a
         // Logout; otherwise this is the answer to a stop requested here.
         if (_logoutRequestedSw == null)
         {
            _eventLog.Write("Received logout request. Answering with Logout message and disconnecting.");
            SendLogoutRequestOrResponse("Responding Logout (5) request");
            string logoutResp = "Received Logout (5) request: '" + msg.Text + "'";
            _lastMessage = logoutResp;
            Log.Warning(logoutResp);
         }
         else
         {
            _eventLog.Write("Received logout response. Disconnecting.");
            string logoutResponse = string.Format("{0} received Logout (5) response {1}.", Name, (_lastMessage == null ? null : "'" + _lastMessage + "': ") + "'" + msg.Text + "'");
            _lastMessage = logoutResponse;
            Log.Info(logoutResponse);
         }
         ForceStop();

         // A logout not started by this client reconnects when a delay is configured; the status
         // then shows Connecting until the scheduled Start.
         if (status != ConnectionStatus.Stopping && CheckScheduleReconnect())
         {
            SetStatus(ConnectionStatus.Connecting);
         }
      }

      protected virtual void OnLogonRejected(string reason, RetDeleg<IList<IAction>, object> listActionsCallback)
      {
      }

      protected void OnResendRequest(object sender, MessageEventArgs<IResendRequest> e)
      {
         var msg = e.Message;
         var fromIndex = msg.BeginSeqNo;
         var toIndex = msg.EndSeqNo;

         // Answers every resend request with one gap-fill SequenceReset. Sender.MsgSeqNum is set
         // to the number before BeginSeqNo so the reset goes out with the requested start number.
         if (RespondAllResendRequestsWithSequenceReset)
         {
            var seqReset = Factory.NewSequenceReset();
            seqReset.PossDupFlag = true;
            seqReset.GapFillFlag = true;
            seqReset.NewSeqNo = fromIndex + 1;
            Sender.MsgSeqNum = fromIndex - 1;
            Sender.Send(seqReset);
            return;
         }

         if (_messagesLog == null)
         {
            Log.Error("FIX - FixClient [{0}] can't Handle ResendRequest, MessageLox not assigned", Name);
            return;
         }

         int nOfMsgs = 0;
         int nOfAdminMsgsSkipped = 0;
         var resentSeqNums = new SeparatorStringBuilder(", ");
         var gapFillRanges = new SeparatorStringBuilder(", ");
         int expectedStartMsgSeqNum = -1;

         try
         {
            var tp = TransportClient;
            if (tp == null || tp.SyncRoot == null || Sender.SyncRoot == null)
            {
               return;
            }

            // Transport, sender and log are locked together so no new message interleaves with the
            // resent ones and the log can't change during the read.
            using (Safe.LockMulti(tp.SyncRoot, Sender.SyncRoot, _messagesLog.SyncRoot))
            {
               IEnumerable<IMessage> resentMsgs;
               _messagesLog.GetSentMessages(msg.BeginSeqNo, msg.EndSeqNo, out resentMsgs);
               // Saves the live sequence number; the loop rewinds it and it is put back
               // afterwards, also on an exception.
               expectedStartMsgSeqNum = Sender.MsgSeqNum;

               // Sender.MsgSeqNum is handled here as the last number sent, so gaps show up as
               // jumps over it.
               Sender.MsgSeqNum = fromIndex - 1;
               foreach (IMessage resentMsg in resentMsgs)
               {
                  nOfMsgs++;
                  int resentMsgSeqNo = resentMsg.MsgSeqNum.Value;
                  switch (resentMsg.MsgType)
                  {
                     case MsgType.Logon:
                     case MsgType.Logout:
                     case MsgType.Heartbeat:
                     case MsgType.TestRequest:
                     case MsgType.ResendRequest:
                     case MsgType.Reject:
                     case MsgType.SequenceReset:
                        // Admin messages are never resent; their numbers are covered by the gap
                        // fill before the next resent message or by the trailing fill.
                        nOfAdminMsgsSkipped++;
                        break;

                     default:
                        if (Sender.MsgSeqNum < resentMsg.MsgSeqNum.Value - 1) //Is there a gap to fill?
                        {
                           int expectedSenderMsgSeqNum = Sender.MsgSeqNum;
                           SendGapFill(resentMsg.MsgSeqNum.Value);

                           gapFillRanges.AppendFormat("{0}-{1}", expectedSenderMsgSeqNum, resentMsg.MsgSeqNum.Value - 1);
                        }

                        resentMsg.PossDupFlag = true;
                        Sender.Resend(resentMsg);
                        Sender.MsgSeqNum = resentMsg.MsgSeqNum.Value;
                        resentSeqNums.Append(resentMsg.MsgSeqNum);
                        break;
                  }
               }

               // Example: request 5..10, log holds app 5, Heartbeat 6, app 7, live number 12. 5 is
               // resent, 6 is skipped, a gap fill covers 6 before 7 is resent, then a fill with
               // NewSeqNo 11 covers 8 to 10, and 12 is restored.
               int newMsgSeqNum = Sender.MsgSeqNum;
               if (newMsgSeqNum < toIndex)
               {
                  SendGapFill(toIndex + 1);
                  gapFillRanges.AppendFormat("{0}-{1}", newMsgSeqNum + 1, toIndex);
               }
               else if (toIndex == 0 && newMsgSeqNum < expectedStartMsgSeqNum)
               {
                  SendGapFill(expectedStartMsgSeqNum + 1);
                  gapFillRanges.AppendFormat("{0}-{1}", newMsgSeqNum + 1, expectedStartMsgSeqNum);
               }

               Sender.MsgSeqNum = expectedStartMsgSeqNum;
            }
         }
         catch (Exception ex)
         {
            Log.Exception("Unexpected error handling ResendRequest", ex);
            if (expectedStartMsgSeqNum != -1)
            {
               Sender.MsgSeqNum = expectedStartMsgSeqNum;
            }
         }

         if (resentSeqNums.Length == 0)
         {
            resentSeqNums.Append("<None>");
         }
         if (gapFillRanges.Length == 0)
         {
            gapFillRanges.Append("<None>");
         }

         string retransMessage = string.Format("FIX - {0} received resend request ({1} to {2}). Sent msgs {3}. Gap fills: {4}. Non admin msgs: {5:N0} / {6:N0}",
            Name, msg.BeginSeqNo, msg.EndSeqNo, resentSeqNums, gapFillRanges, nOfMsgs - nOfAdminMsgsSkipped, nOfMsgs);
         _eventLog.Write(retransMessage);
         Log.Info(retransMessage);
      }

      protected void OnSequenceReset(object sender, MessageEventArgs<ISequenceReset> e)
      {
         int? newSeqNo = e.Message.NewSeqNo;
         if (newSeqNo != null)
         {
            var seqNoAux = newSeqNo.Value;
            // A SequenceReset that reaches a parked message releases that one and the run of
            // consecutive ones after it.
            var msgAux = GetPendingSkippedMsg(seqNoAux);
            if (msgAux == null)
            {
               // With nothing parked at NewSeqNo, the last received number becomes NewSeqNo - 1
               // but never moves backwards.
               seqNoAux--;
               if (seqNoAux > LastRecvMsgSeqNum)
               {
                  LastRecvMsgSeqNum = seqNoAux;
               }
            }
            else
            {
               // Example: parked 12, 13 and 15 and NewSeqNo 12 relays 12 and 13 and stops at 14,
               // leaving 15 parked.
               do
               {
                  Receiver.IncreaseMsgSeqNum(this, msgAux);
                  FilterReceivedMsg(msgAux);
                  Receiver.RelayMessage(this, msgAux);
                  seqNoAux++;
                  msgAux = GetPendingSkippedMsg(seqNoAux);
               } while (msgAux != null);
            }
            Log.Info("FIX - Client {0} received SequenceReset. NewSeqNo={1} (MsgSeqNum: {2})", Name, newSeqNo.Value, e.Message.MsgSeqNum.Value);
         }
         else
         {
            Log.Warning("FIX - Client {0} received a SequenceReset message without an assigned NewSeqNo: {1}.", Name, e.Message);
         }
      }

      protected void OnTestRequest(object sender, MessageEventArgs<ITestRequest> e)
      {
         var testReq = e.Message;
         string text = string.Format("Received test request (MsgSeqNum={0}, LastMsgSeqNumProcessed={1})", testReq.MsgSeqNum, testReq.LastMsgSeqNumProcessed);

         if (_eventLog != null)
         {
            _eventLog.Write(text);
         }

         // No byte sender means no live connection, so the request is only logged to the event
         // log.
         if (_sender == null || _sender.ByteSender == null)
         {
            return;
         }

         Log.Info(text + " from " + Name);

         if (_factory == null)
         {
            Log.Error("LorraLin.Fix.Client - No factory assigned to client [{0}] on TestRequest", Name);
            return;
         }

         var response = _factory.NewHeartbeat();
         // The Heartbeat echoes the TestReqID, which is what ends the peer's wait.
         response.TestReqID = testReq.TestReqID;
         _sender.Send(response);
      }

      protected void OnTranspStatusUpdated(IConnector sender, ConnectionStatus status)
      {
         Log.Trace("FixClient.OnTranspStatusUpdated( status={0} )", status);

         // The transport's last message is copied so the reason for the drop is kept on this
         // client.
         if (status == ConnectionStatus.Error || status == ConnectionStatus.Disconnected)
         {
            string lastMessage = sender.LastMessage;
            if (!string.IsNullOrEmpty(lastMessage))
            {
               LastMessage = lastMessage;
            }

            if (status == ConnectionStatus.Error)
            {
               SetStatus(ConnectionStatus.Error);
            }
            // After Error is set, Stop goes straight to ForceStop. While still Connected, Stop
            // instead sends a Logout and leaves the status Stopping; the next OnTimer tick, seeing
            // the transport no longer connected, forces the stop.
            Stop();
            _eventLog.Write("Transport layer disconnected: {0}", sender.LastMessage);
            if (!QueueMessagesWhenDisconnected)
            {
               if (_messagesLog != null)
               {
                  _messagesLog.Close();
               }
               _eventLog.Close();
            }
         }

         // Set again after Stop, because the ForceStop inside Stop leaves Disconnected; the
         // transport error thus ends as Error.
         if (status == ConnectionStatus.Error)
         {
            SetStatus(ConnectionStatus.Error);
         }
      }

      protected virtual void OnMessageLogLoaded(object sender, IFixClient fixClient)
      {
         var log = fixClient.MessagesLog;
         if(log == null)
         {
            Log.Error("FIX - Can't cast fixClient.MessagesLog to Fix.Text.MessageLogFiles");
            return;
         }

         // Both counters are restored under the log's lock so they match the same log state.
         lock(log.SyncRoot)
         { 
            fixClient.LastRecvMsgSeqNum = log.LastReceivedMsgSeqNum;
            fixClient.Sender.MsgSeqNum = log.LastSentMsgSeqNum;
         }

         // && binds tighter than ||: reset when the first-of-day option is on and the file was
         // just created, or when the log is read back but shows nothing sent.
         if (ResetOnFirstLogonOfTheDay && log.FileCreated ||
            (log.ReadBackOnOpen && log.LastSentMsgSeqNum == 0))
         {
            ResetOnNextLogon = true;
         }
      }

      /// <summary>
      /// sentMsgSeqNum is the number the gap ends at; the reset is kept out of the messages log,
      /// and Sender.MsgSeqNum is then set to one below it so the next message resent or sent uses
      /// that number.
      /// </summary>
      private void SendGapFill(int sentMsgSeqNum)
      {
         ISequenceReset gapFillMsg = _factory.NewSequenceReset();
         gapFillMsg.NewSeqNo = sentMsgSeqNum;
         gapFillMsg.GapFillFlag = true;
         gapFillMsg.PossDupFlag = true;

         _suppressSentMsgLog = true;
         Sender.Send(gapFillMsg);
         _suppressSentMsgLog = false;
         Sender.MsgSeqNum = sentMsgSeqNum - 1;
      }

      protected virtual string MakeTestRequestId()
      {
         // Interlocked keeps ids unique when the timer thread and a caller create TestRequests at
         // once.
         return Interlocked.Increment(ref _lastTestRequestId).ToString();
      }

      protected void OnTimer(object sender, ElapsedEventArgs e)
      {
         try
         {
            // Stopped during the tick so ticks can't overlap, and started again at the end even
            // after an exception, which is swallowed.
            _timer.Stop();
            var status = Status;

            var transport = TransportClient;
            // A transport that is missing or neither connected nor connecting forces a stop and
            // returns without restarting the timer, so polling resumes only on the next Start.
            if (transport == null || transport.Status != ConnectionStatus.Connected && transport.Status != ConnectionStatus.Connecting)
            {
               LastMessage = "Timeout waiting for connection";
               ForceStop();
               return;
            }

            // OnAfterSendMessage restarts this stopwatch on every send, so a Heartbeat goes out
            // only after HeartbeatInterval seconds without any outgoing message.
            if (_sendHeartbeatSw != null && _sendHeartbeatSw.ElapsedTicks > Stopwatch.Frequency * _heartbeatInterval && status == ConnectionStatus.Connected)
            {
               var txHeartbeat = _factory.NewHeartbeat();
               _sender.Send(txHeartbeat);
            }

            // Without a session the limit is 38 seconds; with interval 30 and tolerance 5 a
            // TestRequest follows 35 seconds of silence.
            int maxWaitSeconds = 38;
            if (_session != null)
            {
               maxWaitSeconds = _heartbeatInterval + _session.ReceivedHeartbeatTolerance;
            }
            if (_receiveHeartbeatSw != null && _receiveHeartbeatSw.ElapsedTicks > Stopwatch.Frequency * maxWaitSeconds && status == ConnectionStatus.Connected)
            {
               if (_waitingTestRequestResponseTime == null)
               {
                  using (Safe.Lock(Sender.SyncRoot))
                  {
                     var testReq = _factory.NewTestRequest();
                     testReq.TestReqID = MakeTestRequestId();
                     _waitingTestRequestResponseTime = Stopwatch.StartNew();
                     _sender.Send(testReq);
                  }
               }
               else
               {
                  // Any received message restarts the receive stopwatch, so reaching this branch
                  // means nothing arrived since the TestRequest; the window is roughly one timer
                  // tick before a reconnect is forced.
                  if (Status == ConnectionStatus.Connected && !Util.Scheduler.IsScheduled(_reconnectEvent))
                  {
                     string msg = string.Format("Reconnecting, TestRequest (1) response not received on {0}.", Name);
                     _eventLog.Write(msg);
                     Log.Error(msg);
                     ScheduleReconnect();
                     ForceStop(ConnectionStatus.Error);
                  }
               }
            }

            // The logon stopwatch is cleared before the retry so the timeout fires once per logon
            // attempt; the client is restarted only if it didn't reach Connected.
            if (_logonRequestedSw != null && _logonRequestedSw.ElapsedTicks > Stopwatch.Frequency * _logonRequestTimeout)
            {
               Log.Trace("FixClient.OnTimer() - Logon request timedout");
               var sw = _logonRequestedSw;
               _logonRequestedSw = null;
               if (Status != ConnectionStatus.Connected)
               {
                  LastMessage = string.Format("Logon (A) was requested {0} ago and no answer was received. Disconnecting.", Print.PrintTime(sw));
                  Stop();
                  Start();
               }
            }

            // Ten seconds is the fixed limit for the peer to answer a Logout sent by RequestStop.
            if (_logoutRequestedSw != null && _logoutRequestedSw.ElapsedTicks > Stopwatch.Frequency * 10 && status == ConnectionStatus.Stopping)
            {
               Log.Warning("FIX Client '{0}' did not respond Logout (5) request. Forcing disconnect.", Name);
               ForceStop();
            }
         }
         catch (Exception)
         {
         }

         _timer.Start();
      }

      protected void RestartSendHeartbeatTimer()
      {
         // A zero or negative interval disables outgoing heartbeats, because OnTimer checks for a
         // null stopwatch.
         if (_heartbeatInterval > 0)
         {
            _sendHeartbeatSw = Stopwatch.StartNew();
         }
         else
         {
            _sendHeartbeatSw = null;
         }
      }

      protected void RestartLogoutRequestedTimer()
      {
         _logoutRequestedSw = Stopwatch.StartNew();
      }

      protected void StopLogoutRequestedTimer()
      {
         _logoutRequestedSw = null;
      }

      protected void RestartReceiveHeartbeatTimer()
      {
         _receiveHeartbeatSw = Stopwatch.StartNew();
      }

      /// <summary>
      /// Offers the operator an action that sets ResetOnNextLogon; CheckMsgSeqNum passes it to
      /// OnLogonRejected.
      /// </summary>
      protected IList<IAction> OnOutOfMsgSeqNum_ListActions(object context)
      {
         return new List<IAction>(){ new StaticAction(string.Format("Reset MsgSeqNum (sender and target) on next logon for {0}", Name),
               SetResetOnNextLogon) };
      }

      private void OnAfterSendMessage(object sender, IMessage message, byte[] bytes, int start, int length)
      {
         RestartSendHeartbeatTimer();
         QueueSentMsg(message.MsgSeqNum, bytes, start, length);
      }

      protected virtual void OnReconnectTimer(object sender, object userData)
      {
         // Cleared first so a failing Start can schedule the next reconnect.
         _reconnectEvent = null;
         if (Status != ConnectionStatus.Connected)
         {
            Start();
         }
      }

      public void AddByteReceiver(IByteReceiver receiver)
      {
         // Removing before adding keeps repeated calls from delivering the same data twice.
         receiver.DataReceived -= OnDataReceived;

         receiver.DataReceived += OnDataReceived;
      }

      public void RemoveByteReceiver(IByteReceiver receiver)
      {
         receiver.DataReceived -= OnDataReceived;
      }

      private void OnDataReceived(object sender, DataReceivedArgs e)
      {
         // The order matters: bytes are fed to the decoder, the receiver takes the complete
         // messages and raises its events, then DecodeEnded closes the batch.
         _decoder.Decode(e.Data, 0, e.BytesRead);
         Receiver.DecodeAndRelayMessages(this, _decoder, e);
         _decoder.DecodeEnded();
      }

      private void SendLogoutRequestOrResponse(string reason)
      {
         var logout = _factory.NewLogout();
         if (!string.IsNullOrEmpty(reason))
         {
            logout.Text = reason;
         }
         _sender.Send(logout);
      }

      private void ClearReconnectEvent()
      {
         if (_reconnectEvent != null)
         {
            Util.Scheduler.Remove(_reconnectEvent);
            _reconnectEvent = null;
         }
      }

      public virtual void FillLogonResponse(ILogon logon)
      {
      }

      private void OnCheckIfLogonNotReceived(object sender, object userData)
      {
         var context = (object[])userData;
         var fixClient = (FixClient)context[0];
         // Element order matches the array built in CheckCreateLogonTimeoutEvent.
         var timeout = (double)context[1];
         var server = (FixServer)context[2];

         // Still Connecting after the timeout means the peer never sent a Logon; a client that
         // reached any other status is left alone.
         if (fixClient.Status == ConnectionStatus.Connecting)
         {
            //Disconnect because Logon (A) was not received after x seconds
            string errorMessage = string.Format("Disconnecting FIX Client '{0}' after {1} s it connected because no logon was received.", fixClient.Name, timeout);
            Log.Error(errorMessage);
            fixClient.LastMessage = errorMessage;
            fixClient.Stop();
            server.GlobalEventLog.Write(errorMessage);
         }
      }

      private void CheckClearLogonNotReceivedEvent()
      {
         if (_logonNotReceivedEvent != null)
         {
            Util.Scheduler.Remove(_logonNotReceivedEvent);
         }
      }

      /// <summary>
      /// Besides the two counters, clears the outstanding resend range and the parked early
      /// messages, which refer to the old numbering, and resets the log's sequence numbers.
      /// </summary>
      private void ResetMsgSeqNum(int lastSent, int lastRecv)
      {
         _sender.MsgSeqNum = lastSent;
         LastRecvMsgSeqNum = lastRecv;

         Log.Debug("FixClient.ResetMsgSeqNum( lastSent:{0:N0}, lastRecv:{1:N0} )", lastSent, lastRecv);
         _lastResendReqEndSeqNo = -1;
         if (_messagesLog != null)
         {
            _messagesLog.ResetSeqNum();
         }

         lock (_pendingSeqNumSkippingMsgs)
         {
            _pendingSeqNumSkippingMsgs.Clear();
         }
      }

      protected virtual void OnSessionAssigned(FixSession session, FixSession prevSession)
      {
      }

      private string GetName(object sender)
      {
         // Supplied to the transport as its name callback, so its logs show the FIX session name.
         return Name + " (FIX)";
      }
   }
}
