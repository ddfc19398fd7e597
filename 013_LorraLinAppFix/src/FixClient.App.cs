/*
 * Wraps a base FIX client with a persisted configuration, a UI tree node, an edit dialog and an
 * action list. Load copies a FixClientConfig into the session, encoder and client flags and hooks
 * the BeforeSend handler. Save writes those settings back and re-registers the session with the
 * owning FixServer, so Load has to run first to set _clientConfig. Received messages pass through
 * FilterReceivedMsg and sent messages through OnBeforeMessageSent and OnMessageSent, where
 * condition/action sets run. When KeepLastMessages is on, the last new or replace requests are
 * tracked by ClOrdID and by OrderID for GetLastMsg. Outgoing execution reports can have their
 * ClOrdID checked against the last cancel or replace report for the same order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LorraLin.Common.Utils;
using Ut = LorraLin.Common.Utils;
using Safe = LorraLin.Common.Utils.Safe;
using LorraLin.Fix;
using LorraLin.Logging;
using System.Windows.Forms;
using LorraLin.ClientServer;
using LorraLin.Fix.Text;
using C = LorraLin.Common.Config;
using System.Xml;
using LorraLin.Fix.Utils;
using LorraLin.Common.Containers;
using LorraLin.App.Fix.Configuration;
using LorraLin.App.Fix.UI;
using LorraLin.App;
using LorraLin.ClientServer.Utils;
using LorraLin.Common.Interfaces;
using LorraLin.DataView;
using Cmn = LorraLin.Common.Utils;

namespace LorraLin.App.Fix
{
    /// <summary>
    /// Acts as a leaf tree node whose enabled state, name and status changes are raised through
    /// Updated and EnabledChanged.
    /// </summary>
    public class FixClient : LorraLin.Fix.FixClient, LorraLin.DataView.INode, LorraLin.Common.Interfaces.INameProvider, LorraLin.DataView.IDialogBuilder, LorraLin.DataView.IUpdateable, LorraLin.Common.Interfaces.ISchedulable, IActionListProvider, IEnableable
    {
        /// <summary>
        /// Copied from conf.Id in Load and written back to it in Save.
        /// </summary>
        int _uniqueId;
        /// <summary>
        /// When set, Start installs it as the receiver of the TCP transport, replacing whatever
        /// receiver the transport already had.
        /// </summary>
        ITcpReceiver _receivePool;
        /// <summary>
        /// Gates all last-message tracking; the tracking methods index the dictionaries without
        /// null checks, so they are only reached while this is true.
        /// </summary>
        bool _keepLastMessages;

        /// <summary>
        /// Holds the description produced by the most recent condition run on a received message.
        /// </summary>
        string _lastRecvFixActionDescription;
        /// <summary>
        /// Holds the description produced by the most recent condition run on an outgoing message.
        /// </summary>
        string _lastSentFixActionDescription;

        FixServer _fixServer;
        /// <summary>
        /// Null means no FIX actions run in either direction; Load creates it only when the XML
        /// config has a Conditions element.
        /// </summary>
        FixConditionActionSet _conditions;
        protected FixClientConfig _clientConfig;
        /// <summary>
        /// The defaults leave the time window unbounded until Load replaces them from the config.
        /// </summary>
        DateTime _startTime = DateTime.MinValue;
        DateTime _endTime = DateTime.MaxValue;

        /// <summary>
        /// Holds the request confirmed by a Replace execution report, keyed by OrderID; entries
        /// arrive here after being moved from the ClOrdID table.
        /// </summary>
        Dictionary<string, IMessage> _lastNewOrReplaceByOrderId;
        /// <summary>
        /// Holds the latest NewOrderSingle, NewOrderCross or replace request seen in either
        /// direction, keyed by its own ClOrdID.
        /// </summary>
        Dictionary<string, IMessage> _lastNewOrReplaceByClOrdId;
        /// <summary>
        /// Used only by the ClOrdID check in OnBeforeMessageSent, which creates it on demand even
        /// when KeepLastMessages is off.
        /// </summary>
        Dictionary<string, IExecutionReport> _lastReplaceExecRepByOrderId;
        /// <summary>
        /// Selects how OnBeforeMessageSent treats an outgoing execution report whose ClOrdID
        /// differs from the last cancel or replace report for that order.
        /// </summary>
        public enum FixCheckType
        {
            None,
            CheckAndWarn,
            CheckAndFix,
        }

        ScheduledReconnect _scheduledReconnect;

        /// <summary>
        /// Subscribing to AfterSend here lets every sent message feed the tracking tables;
        /// BeforeSend is hooked later, in Load.
        /// </summary>
        public FixClient(IFixFactory factory)
            : base(factory)
        {
            Sender.AfterSend += OnMessageSent;
            _scheduledReconnect = new ScheduledReconnect(this);
        }

        /// <summary>
        /// Copies settings through the property setters, so the KeepLastMessages setter gives this
        /// instance new empty tracking tables and the Conditions setter logs again.
        /// </summary>
        public FixClient(FixClient other)
            : base(other)
        {
            UniqueId = other.UniqueId;
            ReceivePool = other.ReceivePool;
            StartTime = other.StartTime;
            EndTime = other.EndTime;
            Config = other.Config;
            FixServer = other.FixServer;
            Conditions = other.Conditions;
            KeepLastMessages = other.KeepLastMessages;
            ScheduledReconnect = other.ScheduledReconnect;
        }

        public event Common.Utils.Deleg<object> Updated;
        public event Common.Utils.Deleg<object> EnabledChanged;

        #region FixNetworkClient methods
        public int UniqueId
        {
            get { return _uniqueId; }
            set { _uniqueId = value; }
        }

        public FixServer FixServer
        {
            get { return _fixServer; }
            set { _fixServer = value; }
        }

        /// <summary>
        /// Turning it on creates any missing tables, while turning it off leaves existing entries
        /// in place.
        /// </summary>
        public bool KeepLastMessages
        {
            get { return _keepLastMessages; }
            set
            {
                _keepLastMessages = value;

                if (value)
                {
                    if (_lastNewOrReplaceByOrderId == null)
                        _lastNewOrReplaceByOrderId = new Dictionary<string, IMessage>();

                    if (_lastNewOrReplaceByClOrdId == null)
                        _lastNewOrReplaceByClOrdId = new Dictionary<string, IMessage>();

                    if (_lastReplaceExecRepByOrderId == null)
                        _lastReplaceExecRepByOrderId = new Dictionary<string, IExecutionReport>();
                }
            }
        }

        public FixConditionActionSet Conditions
        {
            get { return _conditions; }
            set
            {
                _conditions = value;

                // Logs whether any condition matches on sent messages; only those conditions take
                // effect in OnBeforeMessageSent.
                if (value != null && value.Conditions.Any(ca => ca.Condition.MatchOnSent))
                {
                    Log.Trace("FixActions - FIX Actions will be applied to outgoing messages in '{0}'", Name);
                }
                else
                    Log.Trace("FixActions - FIX Actions will NOT be applied to outgoing messages in '{0}'", Name);
            }
        }

        public ITcpReceiver ReceivePool
        {
            get { return _receivePool; }
            set { _receivePool = value; }
        }

        public FixClientConfig Config
        {
            get { return _clientConfig; }
            set { _clientConfig = value; }
        }

        /// <summary>
        /// Whenever a factory is assigned after a config, the config's GroupsAtEndOfMsg is pushed
        /// into it; Load does the same for a factory that is already present, so either order
        /// works.
        /// </summary>
        public override IFixFactory Factory
        {
            get { return base.Factory; }
            set
            {
                base.Factory = value;

                var conf = _clientConfig;

                if (value != null && conf != null)
                {
                    value.GroupsAtEndOfMsg = conf.GroupsAtEndOfMsg;
                }
            }
        }

        #endregion FixNetworkClient methods

        /// <summary>
        /// Formats each scheduled time as hours:minutes:seconds joined with "; ", dropping the
        /// date; the setter rebuilds the list as times on today's date.
        /// </summary>
        public string AutoReconnectTimesString
        {
            get
            {
                SeparatorStringBuilder ssb = new SeparatorStringBuilder("; ");
                if (_scheduledReconnect.Times != null)
                {
                    foreach (DateTime time in _scheduledReconnect.Times)
                    {
                        ssb.Append(time.ToString("HH:mm:ss"));
                    }
                }

                return ssb.ToString();
            }
            set
            {
                // For example "08:00; 17:30" splits into "08:00" and " 17:30". TimeSpan.Parse
                // ignores the surrounding white space, so the result is today at 08:00 and today
                // at 17:30. An empty string yields an empty list.
                string[] times = value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                List<DateTime> parsedTimes = new List<DateTime>();
                foreach (string time in times)
                {
                    // A malformed entry throws here before Times is assigned, so the previous
                    // schedule stays in force; Load catches and logs that exception.
                    TimeSpan span = TimeSpan.Parse(time);
                    parsedTimes.Add(DateTime.Today.Add(span));
                }

                _scheduledReconnect.Times = parsedTimes;
            }
        }

        public ScheduledReconnect ScheduledReconnect
        {
            get { return _scheduledReconnect; }
            set { _scheduledReconnect = value; }
        }

        /// <summary>
        /// Ensures the transport is a TcpClient, attaches the receive pool and, for initiators,
        /// checks the address. Invalid addresses are reported through SetError and return before
        /// base.Start, so no connection is attempted.
        /// </summary>
        public override void Start()
        {
            TcpClient tcpClient = TransportClient as TcpClient;
            if (tcpClient == null)
            {
                tcpClient = new TcpClient();
                TransportClient = tcpClient;
            }

            if (_receivePool != null)
            {
                tcpClient.TcpReceiver = _receivePool;
            }
            else if (tcpClient.TcpReceiver == null && Session.ConnectionType == ConnectionType.Initiator)
            {
                Log.Warning("Initiator FIX Client '{0}' has no TCP Receiver assigned at Start().", Name);
            }

            if (Session.ConnectionType == ConnectionType.Initiator)
            {
                try
                {
                    // The Address setter may throw on a malformed address, and that exception is
                    // wrapped so the message shows the offending value.
                    tcpClient.Address = Session.Address;
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Invalid FIX Client Address: " + (Session != null && Session.Address != null ? "'" + Session.Address + "'" : "<null>"), ex);
                }

                if (tcpClient.AddressSource == null)
                {
                    SetError("Address is empty");
                    return;
                }

                // Port 0 is rejected here because the initiator would have nowhere to connect.
                if (tcpClient.AddressSource.Port == 0)
                {
                    SetError("Invalid port '{0}'", tcpClient.AddressSource.Port);
                    return;
                }
            }

            var conf = Config;
            var parser = Receiver;
            // Copies the threading choice into the receiver before base.Start, presumably so it
            // applies from the first message received.
            if (conf != null && parser != null)
            {
                parser.SeparateProcessingThread = Config.SeparateProcessingThread;
            }

            base.Start();
        }

        public override void Stop()
        {
            base.Stop();
        }

        #region INode Members
        /// <summary>
        /// Always a leaf: no children, and UserData is not stored.
        /// </summary>
        bool INode.GetHasChildren(object context)
        {
            return false;
        }

        IList<INode> INode.GetChildren(object context)
        {
            return null;
        }

        object INode.UserData
        {
            get { return null; }
            set { }
        }
        #endregion

        #region INameProvider Members
        /// <summary>
        /// Returns a status-decorated name from Utils when the context asks for status, or the bare
        /// session identifier when it asks for no type. Every other case, including a null session
        /// or a context that is not a NodeContext, gets the plain label with session and address.
        /// </summary>
        public virtual string GetName(object context)
        {
            if (Session != null)
            {
                NodeContext nodeContext = context as NodeContext;
                if (nodeContext != null)
                {
                    if (nodeContext.NodeStatusOnName)
                    {
                        if (Session.ConnectionType == ConnectionType.Initiator)
                            return Utils.GetClientName(this, "FIX Client (" + SessionNameAndAddress + ")");
                        else
                            return Utils.GetAcceptorName(this, "FIX Client (" + SessionNameAndAddress + ")");
                    }
                    else if (!nodeContext.NodeTypeOnName)
                    {
                        return Session.Identifier;
                    }
                }
            }
            
            return "FIX Client (" + SessionNameAndAddress + ")";
        }
        #endregion

        #region IEnableable Members

        /// <summary>
        /// Reads false when no config is loaded, but the setter dereferences Config and needs one.
        /// Listeners get Updated first and then EnabledChanged.
        /// </summary>
        public virtual bool Enabled
        {
            get { return Config != null ? Config.Active : false; }
            set 
            {
                Config.Active = value;

                NotifyUpdated();

                EnabledChanged?.Invoke(this);
            }
        }
        #endregion

        #region IDialogBuilder Members
        /// <summary>
        /// Returns the config form loaded from this client, with the server attached so the form
        /// can see it.
        /// </summary>
        public virtual ICollection<Control> BuildDialog()
        {
            FrmFixClientConfig frmConfig = new FrmFixClientConfig();
            frmConfig.LoadClient(this);
            frmConfig.FixServer = _fixServer;
            return new List<Control>(1) { frmConfig };
        }

        #endregion

        #region IActionListProvider Members
        /// <summary>
        /// The single action calls Stop through OnForceDisconnect.
        /// </summary>
        public virtual IList<IAction> ListActions(object context)
        {
            return new List<IAction>() {
                new StaticAction("Force client disconnect", OnForceDisconnect)
            };
        }
        #endregion

        public virtual DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public virtual DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        public string LastRecvFixActionDescription
        {
            get { return _lastRecvFixActionDescription; }
        }

        public string LastSentFixActionDescription
        {
            get { return _lastSentFixActionDescription; }
        }

        public override void SetStatus(ConnectionStatus status)
        {
            // Returning early on an unchanged status means Updated and the log lines fire only on
            // real transitions.
            if (status == Status)
                return;

            base.SetStatus(status);

            Updated?.Invoke(this);

            switch (status)
            {
                case ConnectionStatus.Disconnected:
                    Log.Info("FIX Client ({0}) disconnected", SessionNameAndAddress);
                    break;
                case ConnectionStatus.Error:
                    Log.Error("Error in FIX Client ({0}): {1}", SessionNameAndAddress, LastMessage);
                    break;
            }
        }

        /// <summary>
        /// Copies session identity, encoder formatting, reset flags, reconnect timing and resend
        /// options from the config. It stores the config for later use by Save, Enabled and the
        /// ClOrdID check.
        /// </summary>
        public virtual void Load(FixClientConfig conf)
        {
            _clientConfig = conf;

            _uniqueId = conf.Id;

            Session.Active = conf.Active;
            Session.Name = conf.Name;
            Session.SenderCompId = conf.SenderCompId;
            Session.TargetCompId = conf.TargetCompId;
            Session.RawDataString = conf.RawData;
            Session.BeginString = conf.BeginString;
            Session.ConnectionType = conf.ConnectionType;
            Session.HeartbeatInterval = conf.HeartbeatInterval;

            Session.Address = conf.Address;

            if (Factory != null)
            {
                Factory.GroupsAtEndOfMsg = conf.GroupsAtEndOfMsg;
            }

            try
            {
                // A bad schedule string is logged and skipped so the rest of the configuration
                // still loads.
                AutoReconnectTimesString = conf.AutoReconnectTimes;
            }
            catch (Exception ex)
            {
                Log.Exception("Error loading AutoReconnectTimes for '{0}'", ex, conf.AutoReconnectTimes);
            }

            // The encoder settings are applied only when an encoder exists; otherwise the error is
            // logged and loading continues.
            IFixEncoder encoder = this.Sender.Encoder;
            if (encoder != null)
            {
                encoder.UseMilisecondsInTime = _clientConfig.UseMilisecondsInTime;
                encoder.UseMilisecondsInDateTime = _clientConfig.UseMilisecondsInDateTime;
                encoder.ForceCheckSumTo3Digits = _clientConfig.ForceCheckSumTo3Chars;
            }
            else
            {
                Log.Error("FIX Client encoder was not assigned when loading config.");
            }

            // Conditions load only from an XML-backed config that has a Conditions element. An
            // existing set is reused and reloaded, then reassigned through the property so its
            // sent-message log line is written.
            C.XmlConfig xmlConfig = _clientConfig.Config as LorraLin.Common.Config.XmlConfig;
            if (xmlConfig != null)
            {
                XmlElement conditionNode = Xml.GetElement(xmlConfig.BaseNode, "Conditions");
                if (conditionNode != null)
                {
                    if (_conditions == null)
                    {
                        _conditions = new FixConditionActionSet();
                    }
                    _conditions.Load(this, conditionNode);
                    Conditions = _conditions;

                    Log.Trace("FIX Conditions loaded for FIX Client '{0}': {1}", Name, _conditions);
                }
                else
                {
                    Log.Trace("FIX Conditions loaded for FIX Client '{0}': NONE", Name);
                }
            }

            _resetOnLogon = conf.ResetOnLogon;
            _resetOnFirstLogonOfTheDay = conf.ResetOnFirstLogonOfTheDay;
            _echoLogonResetSeqNumFlag = conf.EchoLogonResetSeqNumFlag;
            
            // Only initiators get the configured reconnect delay; acceptors keep whatever the base
            // class holds.
            if (Session.ConnectionType == ConnectionType.Initiator)
            {
                AutoReconnectDelay = TimeSpan.FromSeconds(conf.AutoReconnectDelay);
            }

            StartTime = conf.StartTime;
            EndTime = conf.EndTime;

            RespondAllResendRequestsWithSequenceReset = conf.RespondAllResendRequestsWithSequenceReset;

            RejectWrongMsgSeqNumOnSequenceResetWithGapFill = conf.RejectWrongMsgSeqNumOnSequenceResetWithGapFill;
            RequestSkippedMsgsOnLogon = conf.RequestSkippedMsgsOnLogon;

            WarnIfLogonSendingTimeDiffTooBig = conf.WarnIfLogonSendingTimeDiffTooBig;
            
            // Removing before adding keeps repeated Load calls from subscribing the handler more
            // than once.
            Sender.BeforeSend -= OnBeforeMessageSent;
            Sender.BeforeSend += OnBeforeMessageSent;
        }

        public virtual void Load2(FixClientConfig conf)
        {
        }

        /// <summary>
        /// Mirrors Load in reverse and always returns true unless the server rejects the session.
        /// It requires a loaded config and an assigned encoder, since both are dereferenced without
        /// checks.
        /// </summary>
        public virtual bool Save()
        {
            bool success = true;

            IFixEncoder encoder = this.Sender.Encoder;

            FixClientConfig conf = _clientConfig;
            conf.Id = _uniqueId;
            conf.Active = Session.Active;
            conf.Name = Session.Name;
            conf.SenderCompId = Session.SenderCompId;
            conf.TargetCompId = Session.TargetCompId;
            conf.RawData = Session.RawDataString;
            conf.BeginString = Session.BeginString;
            conf.ConnectionType = Session.ConnectionType;
            conf.HeartbeatInterval = Session.HeartbeatInterval;

            conf.ResetOnLogon = _resetOnLogon;
            conf.ResetOnFirstLogonOfTheDay = _resetOnFirstLogonOfTheDay;
            conf.EchoLogonResetSeqNumFlag = _echoLogonResetSeqNumFlag;

            conf.UseMilisecondsInTime = encoder.UseMilisecondsInTime;
            conf.UseMilisecondsInDateTime = encoder.UseMilisecondsInDateTime;
            conf.ForceCheckSumTo3Chars = encoder.ForceCheckSumTo3Digits;

            conf.RespondAllResendRequestsWithSequenceReset = RespondAllResendRequestsWithSequenceReset;

            if (Factory != null)
            {
                conf.GroupsAtEndOfMsg = Factory.GroupsAtEndOfMsg;
            }

            // TimeSpan.MaxValue means no scheduled reconnect delay; it is stored as
            // double.MaxValue so that value survives as a marker in the config.
            if (AutoReconnectDelay != TimeSpan.MaxValue)
            {
                conf.AutoReconnectDelay = AutoReconnectDelay.TotalSeconds;
            }
            else
            {
                conf.AutoReconnectDelay = double.MaxValue;
            }

            conf.Address = Session.Address;

            conf.StartTime = StartTime;
            conf.EndTime = EndTime;

            conf.DebugPrints = DebugPrints;

            // Conditions are written only for XML-backed configs that have a set; the Conditions
            // element is created if it is missing.
            C.XmlConfig xmlConfig = _clientConfig.Config as LorraLin.Common.Config.XmlConfig;
            if (xmlConfig != null && _conditions != null)
            {
                XmlElement conditionNode = Xml.GetOrCreateElement(xmlConfig.BaseNode, "Conditions");

                _conditions.Save(conditionNode);
            }

            // Holding the Sessions lock makes the remove-then-add one step relative to other code
            // that locks the same collection. If the add fails, the user is shown the reason, the
            // session is deactivated and Save returns false.
            if (_fixServer != null)
            {
                lock (_fixServer.Sessions)
                {
                    _fixServer.CheckAssignLogFile(this);
                    _fixServer.RemoveSession(Session);

                    string msg;
                    if (!_fixServer.TryAddSession(Session, out msg))
                    {
                        MessageBox.Show(
                            $"Could not add new {Name} to active session's list. Please, update this DSA Client's information and press save to try again." + Environment.NewLine
                            + Environment.NewLine
                            + msg,
                            "Error adding a DSA Client", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        Session.Active = false;
                        success = false;
                    }
                }
            }

            return success;
        }

        public virtual IEnumerable<IMessage> GetMessages()
        {
            return new EmptyEnumerable<IMessage>();
        }

        /// <summary>
        /// Runs the base filter first, then the condition actions. The clone is taken before
        /// MatchAndRun so the tracking tables record the message as it arrived, not as the actions
        /// changed it.
        /// </summary>
        public override void FilterReceivedMsg(IMessage msg)
        {
            base.FilterReceivedMsg(msg);

            if (_conditions == null)
            {
                if (_keepLastMessages)
                {
                    ProcessLastMsgBuySideRequest(msg);
                    ProcessLastMsgBuySideResponse(msg);
                }
            }
            else
            {
                IMessage clone = _keepLastMessages ? (IMessage)msg.Clone() : null;

                FixActionRunArgs args = new FixActionRunArgs();
                // The third argument is true on this received path and false in
                // OnBeforeMessageSent.
                _conditions.MatchAndRun(this, msg, true, args);
                _lastRecvFixActionDescription = args.Description;

                if (_keepLastMessages)
                {
                    ProcessLastMsgBuySideRequest(clone);
                    ProcessLastMsgBuySideResponse(clone);
                }
            }
        }

        /// <summary>
        /// Chooses the key by message type: ClOrdID for execution reports and new orders,
        /// OrigClOrdID for replace requests. It looks in the ClOrdID table first and falls back to
        /// the OrderID table. For example, a replace request with OrigClOrdID A1 finds the order
        /// stored under A1 until a Replace report moves that order to its OrderID.
        /// </summary>
        public IMessage GetLastMsg(IMessage msg)
        {
            string clOrdId = null;
            switch (msg.MsgType)
            {
                case MsgType.ExecutionReport:
                case MsgType.NewOrderSingle:
                case MsgType.NewOrderCross:
                    clOrdId = msg.FieldSet.GetString(FieldTag.ClOrdID);
                    break;
                case MsgType.OrderCancelReplaceRequest:
                case MsgType.CrossOrderCancelReplaceRequest:
                    clOrdId = msg.FieldSet.GetString(FieldTag.OrigClOrdID);
                    break;
            }

            if (_lastNewOrReplaceByClOrdId != null && clOrdId != null)
            {
                IMessage prevMsg = Cmn.Collections.Get(_lastNewOrReplaceByClOrdId, clOrdId);
                if (prevMsg != null)
                    return prevMsg;
            }

            if (_lastNewOrReplaceByOrderId != null)
            {
                string orderId = msg.FieldSet.GetString(FieldTag.OrderID);
                if (orderId != null)
                {
                    return Cmn.Collections.Get(_lastNewOrReplaceByOrderId, orderId);
                }
            }

            return null;
        }

        public virtual void Erase(FixServer fixServer)
        {
            fixServer.Remove(this);
        }

        /// <summary>
        /// Reconnect attempts are skipped while the client is disabled, so a disabled client stays
        /// down.
        /// </summary>
        protected override void OnReconnectTimer(object sender, object userData)
        {
            if (!Enabled)
            {
                return;
            }

            base.OnReconnectTimer(sender, userData);
        }

        /// <summary>
        /// Holds the log's SyncRoot during the base load and the summary, so the seek tables cannot
        /// change while they are enumerated. The summary prints, for each direction, the last key
        /// in the table's order and then each sequence number with its byte offset.
        /// </summary>
        protected override void OnMessageLogLoaded(object sender, IFixClient fixClient)
        {
            IMessageLogFile fixat = fixClient.MessagesLog;
            if (fixat == null)
            {
                Log.Error("FIX - Can't cast fixClient.MessagesLog to Fix.Text.MessageLogFiles");
                return;
            }

            lock (fixat.SyncRoot)
            {
                base.OnMessageLogLoaded(sender, fixClient);

                MessageLogFile mlf = fixat as MessageLogFile;

                StringBuilder sb = new StringBuilder(32);
                sb.Append("FIX Message log file loaded. Found MsgSeqNums: ");

                if (mlf.ReceivedMsgSeekPositions.Count > 0)
                {
                    sb.AppendFormat("Received ({0}): ", mlf.ReceivedMsgSeekPositions.Keys.Last());
                    foreach (KeyValuePair<int, MessageLogFile.SeekData> seekData in mlf.ReceivedMsgSeekPositions)
                    {
                        sb.AppendFormat("{0}@{1} ", seekData.Key, seekData.Value.MsgBegin);
                    }
                }
                else
                {
                    sb.Append("No received messages found. ");
                }

                if (mlf.SentMsgSeekPositions.Count > 0)
                {
                    sb.AppendFormat("Sent ({0}): ", mlf.SentMsgSeekPositions.Keys.Last());
                    foreach (KeyValuePair<int, MessageLogFile.SeekData> seekData in mlf.SentMsgSeekPositions)
                    {
                        // Only the sent section formats numbers with invariant grouping, so 1234
                        // appears as 1,234 here but as 1234 in the received section.
                        sb.AppendFormat("{0}@{1} ", seekData.Key.ToString("N0", CultureInfo.InvariantCulture), seekData.Value.MsgBegin.ToString("N0", CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    sb.Append("No sent messages found. ");
                }

                fixClient.EventLog.Write(sb.ToString());
            }
        }

        public void NotifyUpdated()
        {
            Updated?.Invoke(this);
        }

        #region _termination

        public override void SetResetOnNextLogon()
        {
            Log.Info("User has requested to reset '{0}' on next logon", Name);
            base.SetResetOnNextLogon();
        }

        protected override void OnLogonRejected(string reason, RetDeleg<IList<IAction>, object> listActionsCallback)
        {
            Log.Warning(listActionsCallback, "FIX Algo Client logon rejected ({0}): {1}", SessionNameAndAddress, reason);
        }

        #endregion

        /// <summary>
        /// Runs outgoing condition actions, which can cancel the send through Abort, and then
        /// applies the configured ClOrdID check to execution reports.
        /// </summary>
        void OnBeforeMessageSent(IFixClient client, BeforeSendEvengArgs e)
        {
            IMessage msg = e.Message;

            if (_conditions != null)
            {
                FixActionRunArgs args = new FixActionRunArgs();
                _conditions.MatchAndRun(client, msg, false, args);
                _lastSentFixActionDescription = args.Description;

                if (args.Abort)
                    e.AbortSend = true;
            }

            if (Config.CheckClOrdId != FixCheckType.None && msg.MsgType == MsgType.ExecutionReport)
            {
                IExecutionReport execRep = (IExecutionReport) msg;

                if (_lastReplaceExecRepByOrderId == null)
                    _lastReplaceExecRepByOrderId = new Dictionary<string, IExecutionReport>();

                string orderId = execRep.OrderID;

                // The current report is recorded before the comparison, so a cancel or replace
                // report always matches itself. The check therefore catches later reports of other
                // types: after a Replace with ClOrdID B on order 77, a fill for order 77 carrying
                // A is logged and, under CheckAndFix, rewritten to B.
                switch (execRep.ExecType)
                {
                    case ExecType.Canceled:
                    case ExecType.Replace:
                    case ExecType.PendingCancel:
                    case ExecType.PendingReplace:
                        _lastReplaceExecRepByOrderId[orderId] = execRep;
                        break;
                }

                IExecutionReport prevExecRep;
                if (orderId != null && _lastReplaceExecRepByOrderId.TryGetValue(orderId, out prevExecRep))
                {
                    string execRepClOrdId = execRep.ClOrdID;
                    string prevClOrdId = prevExecRep.ClOrdID;

                    if (execRepClOrdId != prevClOrdId)
                    {
                        switch (Config.CheckClOrdId)
                        {
                            case FixCheckType.CheckAndWarn:
                                Log.Warning("Sent ExecutionReport (8) with inconsistent ClOrdID was detected, sending '{0}' but '{1}' was expected.", execRepClOrdId, prevClOrdId);
                                break;
                            case FixCheckType.CheckAndFix:
                                Log.Warning("Sent ExecutionReport (8) with inconsistent ClOrdID was corrected, changed '{0}' to '{1}' as expected.", execRepClOrdId, prevClOrdId);
                                execRep.ClOrdID = prevClOrdId;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after a successful send so outgoing requests and reports update the same tables as
        /// received ones.
        /// </summary>
        void OnMessageSent(object sender, IMessage msg, byte[] bytes, int start, int len)
        {
            if (_keepLastMessages)
            {
                ProcessLastMsgBuySideRequest(msg);
                ProcessLastMsgBuySideResponse(msg);
            }
        }

        protected override void OnMessageReceived(object sender, MessageEventArgs<IMessage> e)
        {
            base.OnMessageReceived(sender, e);
        }

        private void OnForceDisconnect(object sender, object context)
        {
            Stop();
        }

        /// <summary>
        /// Stores each new or replace request under its own ClOrdID; a repeated ClOrdID overwrites
        /// the earlier entry through the indexer.
        /// </summary>
        private void ProcessLastMsgBuySideRequest(IMessage msg)
        {
            switch (msg.MsgType)
            {
                case MsgType.NewOrderSingle:
                case MsgType.OrderCancelReplaceRequest:
                case MsgType.NewOrderCross:
                case MsgType.CrossOrderCancelReplaceRequest:
                    string clOrdId = msg.FieldSet.GetString(FieldTag.ClOrdID);
                    if (clOrdId != null)
                    {
                        try
                        {
                            using (Safe.LockInternal(_lastNewOrReplaceByClOrdId))
                            {
                                _lastNewOrReplaceByClOrdId[clOrdId] = msg;
                            }
                        }
                        catch (Exception)
                        {
                            Log.Error("Duplicate ClOrdID found '{0}' for client {1} in received msg: {2}", clOrdId, Name, msg);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// When a Replace execution report matches a tracked ClOrdID and carries an OrderID, the
        /// request moves from the ClOrdID table to the OrderID table. Both tables are locked
        /// together so no reader sees the request in both or in neither.
        /// </summary>
        private void ProcessLastMsgBuySideResponse(IMessage msg)
        {
            switch (msg.MsgType)
            {
                case MsgType.ExecutionReport:
                    IExecutionReport execReport = (IExecutionReport) msg;

                    string clOrdId = msg.FieldSet.GetString(FieldTag.ClOrdID);
                    if (clOrdId != null)
                    {
                        using (Safe.LockMultiInternal(_lastNewOrReplaceByClOrdId, _lastNewOrReplaceByOrderId))
                        {
                            IMessage lastMsg = Cmn.Collections.Get(_lastNewOrReplaceByClOrdId, clOrdId);
                            if (lastMsg != null)
                            {
                                string orderID = msg.FieldSet.GetString(FieldTag.OrderID);
                                if (execReport.ExecType == ExecType.Replace && orderID != null)
                                {
                                    // Each Replace report overwrites the entry for its OrderID.
                                    // For example, if order 77 is replaced twice, the OrderID
                                    // table holds the request matched by the second Replace report.
                                    _lastNewOrReplaceByOrderId[orderID] = lastMsg;

                                    _lastNewOrReplaceByClOrdId.Remove(clOrdId);
                                }
                            }
                        }
                    }
                    break;
            }
        }
    }
}
