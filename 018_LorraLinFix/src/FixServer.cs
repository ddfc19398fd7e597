/*
 * Accepts incoming FIX connections and admits each one only if its first message is a Logon that
 * matches a registered session. Start opens the listener and chains BeginAccept with
 * OnClientAccepted. Each accepted transport becomes a FixClient with the shared encoder, a cloned
 * decoder, a logon timeout, a blank acceptor session and a one-shot MessageOverride handler. That
 * handler passes a Logon to ValidateClientLogon, which looks the session up by reversed CompIDs
 * and BeginString, reconciles received sequence numbers, replies with a Logon or a Logout, and may
 * follow with a ResendRequest. ClientConnected, ClientAccepted, ClientRejected and FixSessionFound
 * report each stage.
 */
using System;
using System.Collections.Generic;

using LorraLin.ClientServer;
using LorraLin.Logging;
using LorraLin.Common.Utils;
using LorraLin.Fix.Utils;

namespace LorraLin.Fix
{
    public class FixServer : IConnector
    {
        /// <summary>
        /// When set, each accepted TCP client is given this receiver. It has to be shared or a
        /// TcpReceiverCloneFactory, otherwise an error is logged but the receiver is still
        /// assigned.
        /// </summary>
        protected ITcpReceiver _tcpReceiver;

        private LorraLin.ClientServer.IListener _listener;
        private IFixFactory _factory;
        private IFixDecoder _fixDecoder;
        private IFixEncoder _fixEncoder;
        /// <summary>
        /// Builds the FixClient for each accepted connection. It defaults to BuildNewFixClient and
        /// can be replaced to supply a derived client.
        /// </summary>
        private RetDeleg<FixClient, FixServer> _newFixClientCallback;
        /// <summary>
        /// Passed unchanged to CheckCreateLogonTimeoutEvent for every accepted client.
        /// </summary>
        private double _logonNotReceivedTimeout = double.MaxValue;
        private List<FixSession> _sessions = new List<FixSession>();
        private ILogFile _globalEventLog;
        private IMessageLogFile _globalMessagesLog;

        public event Deleg<object, FixClient> ClientConnected;
        public event Deleg<object, FixClient, ILogon> ClientAccepted;
        public event Deleg<object, FixClient, ILogout> ClientRejected;

        public event Action<object, IFixClient, FixSession> FixSessionFound;

        public FixServer()
        {
            _newFixClientCallback = BuildNewFixClient;
        }

        public FixServer(IFixEncoder fixEncoder, IFixDecoder fixDecoder)
        {
            _fixEncoder = fixEncoder;
            _fixDecoder = fixDecoder;
            _newFixClientCallback = BuildNewFixClient;
        }

        /// <summary>
        /// Returns the live list, which TryAddSession, RemoveSession and FindAndValidateSession
        /// lock on while reading or changing it.
        /// </summary>
        public IList<FixSession> Sessions
        {
            get
            {
                return _sessions;
            }
        }

        public IFixDecoder FixDecoder
        {
            get
            {
                return _fixDecoder;
            }
            set
            {
                _fixDecoder = value;
            }
        }

        public IFixEncoder FixEncoder
        {
            get
            {
                return _fixEncoder;
            }
            set
            {
                _fixEncoder = value;
            }
        }

        public ITcpReceiver SingleReceivePool
        {
            get
            {
                return _tcpReceiver;
            }
            set
            {
                _tcpReceiver = value;
            }
        }

        public LorraLin.ClientServer.IListener Listener
        {
            get
            {
                return _listener;
            }
            set
            {
                _listener = value;
            }
        }

        public virtual IFixFactory Factory
        {
            get
            {
                return _factory;
            }
            set
            {
                _factory = value;
            }
        }

        /// <summary>
        /// Subscriptions go straight to the listener, so Listener must be assigned before handlers
        /// are added or removed.
        /// </summary>
        public event Deleg<IConnector, ConnectionStatus> StatusUpdated
        {
            add
            {
                _listener.StatusUpdated += value;
            }
            remove
            {
                _listener.StatusUpdated -= value;
            }
        }

        /// <summary>
        /// A missing listener reads as Error. The setter always throws because the listener owns
        /// the status.
        /// </summary>
        public virtual ConnectionStatus Status
        {
            get
            {
                if (_listener == null)
                    return ConnectionStatus.Error;

                return _listener.Status;
            }
            set
            {
                throw new System.NotSupportedException("Setting FixServer Status directly is not allowed.");
            }
        }

        public bool IsStoppedOrError
        {
            get
            {
                var status = Status;

                return
                    status == ConnectionStatus.Stopped ||
                    status == ConnectionStatus.Error;
            }
        }

        public string LastMessage
        {
            get
            {
                return _listener.LastMessage;
            }
            set
            {
                _listener.LastMessage = value;
            }
        }

        public virtual string Name
        {
            get
            {
                return "FixServer";
            }
        }

        public virtual bool HasWarnings
        {
            get
            {
                return false;
            }
        }

        public ILogFile GlobalEventLog
        {
            get
            {
                return _globalEventLog;
            }
            set
            {
                _globalEventLog = value;
            }
        }

        public IMessageLogFile GlobalMessagesLog
        {
            get
            {
                return _globalMessagesLog;
            }
            set
            {
                _globalMessagesLog = value;
            }
        }


        public RetDeleg<FixClient, FixServer> NewFixClientCallback
        {
            get
            {
                return _newFixClientCallback;
            }
            set
            {
                _newFixClientCallback = value;
            }
        }

        public double LogonNotReceivedTimeout
        {
            get
            {
                return _logonNotReceivedTimeout;
            }
            set
            {
                _logonNotReceivedTimeout = value;
            }
        }

        /// <summary>
        /// Accepting starts only when the listener reports Connected after Start. Otherwise the
        /// method returns without arming BeginAccept or logging.
        /// </summary>
        public virtual void Start()
        {
            _listener.Start();

            // should check status
            if (_listener.Status != ConnectionStatus.Connected)
                return;

            _listener.BeginAccept(OnClientAccepted, null);

            if (_globalEventLog != null)
                _globalEventLog.Write("Listening for clients on {0}", _listener.Address);
        }

        public virtual void Stop()
        {
            _listener.Stop();
            if (_globalEventLog != null)
                _globalEventLog.Write("Stopped listening for clients on {0}", _listener.Address);
        }

        /// <summary>
        /// Only an active session is checked for duplicates, against every stored session with the
        /// same SenderCompId, TargetCompId and BeginString, whether that one is active or not. An
        /// inactive session is always added. On rejection the text names the clashing session.
        /// </summary>
        public bool TryAddSession(FixSession session, out string rejectDescription)
        {
            using (Safe.Lock(_sessions))
            {
                if (session.Active)
                {
                    var existingSession = _sessions.Find((s) => {
                        return
                            s.SenderCompId == session.SenderCompId &&
                            s.TargetCompId == session.TargetCompId &&
                            s.BeginString == session.BeginString;
                    });

                    if (existingSession != null)
                    {
                        rejectDescription = string.Format("Can't add this session. Session '{0}' already contains this SenderCompID ({1}), TargetCompID ({2}) and BeginString ({3})",
                            existingSession.Name, 
                            existingSession.SenderCompId,
                            existingSession.TargetCompId,
                            existingSession.BeginString);
                        return false;
                    }
                }

                _sessions.Add(session);
            }

            rejectDescription = null;
            return true;
        }

        /// <summary>
        /// Removes the first stored session with the same CompIDs and BeginString, which need not
        /// be the instance passed in. Returns false when none matches.
        /// </summary>
        public bool RemoveSession(FixSession session)
        {
            using (Safe.LockInternal((object)_sessions))
            {
                int index = _sessions.FindIndex((s) => {
                                return
                                    s.SenderCompId == session.SenderCompId &&
                                    s.TargetCompId == session.TargetCompId &&
                                    s.BeginString == session.BeginString;
                           });

                if (index == -1)
                    return false;

                _sessions.RemoveAt(index);
            }

            return true;
        }

        /// <summary>
        /// Default client factory: a plain FixClient built from the server's Factory.
        /// </summary>
        public virtual FixClient BuildNewFixClient(FixServer fixServer)
        {
            return new FixClient(fixServer.Factory);
        }

        /// <summary>
        /// Runs on each completed accept and re-arms BeginAccept at the end, even after an
        /// exception, so one accept stays pending. A null transport returns early, before that
        /// re-arm.
        /// </summary>
        private void OnClientAccepted(IAsyncResult asyncResult)
        {
            try
            {
                ITransportClient transportClient = _listener.EndAccept(asyncResult);

                if (transportClient == null)
                    return;

                if (_globalEventLog != null)
                    _globalEventLog.Write("Client accepted: {0}", transportClient.Address);

                TcpClient tcpClient = transportClient as TcpClient;

                if (_fixDecoder == null)
                    Log.Error("No default FIX Encoder assigned on FIX Server when accepting new FIX Client");

                // The client gets the server's shared encoder but its own clone of the decoder, so
                // decoder state is kept per connection.
                FixClient fixClient = _newFixClientCallback(this);
                fixClient.Sender.Encoder = _fixEncoder;
                fixClient.TransportClient = transportClient;
                fixClient.Decoder = (IFixDecoder)_fixDecoder.Clone();

                fixClient.CheckCreateLogonTimeoutEvent(_logonNotReceivedTimeout, this);

                // Removing before adding keeps the handler subscribed exactly once, even if the
                // callback hands back a client that already has it.
                fixClient.Receiver.MessageOverride -= OnFirstAcceptorClientMessage;
                fixClient.Receiver.MessageOverride += OnFirstAcceptorClientMessage;

                // The blank acceptor session is a placeholder. ValidateClientLogon later replaces
                // it with the matched session or with a session built only to address the reply.
                FixSession session = new FixSession();
                session.ConnectionType = ConnectionType.Acceptor;
                fixClient.Session = session;

                fixClient.Start();

                var clientConnected = ClientConnected;
                if (clientConnected != null)
                    clientConnected(this, fixClient);

                // The receiver is attached after Start and after ClientConnected, and only to
                // TcpClient transports.
                if (_tcpReceiver != null)
                {
                    if (!_tcpReceiver.IsShared && !(_tcpReceiver is TcpReceiverCloneFactory))
                        Log.Error("FIX Server can't assign ITcpReceiver '{0}' to client {1}. It is NOT shared. Use TcpReceiverCloneFactory instead.");

                    if (tcpClient != null)
                        tcpClient.TcpReceiver = _tcpReceiver;
                }
            }
            catch (Exception e)
            {
                Log.Exception("Error accepting FIX Client", e);
            }

            _listener.BeginAccept(OnClientAccepted, null);
        }

        /// <summary>
        /// Handles only the first message on a new connection. It unsubscribes itself at the end
        /// whatever the outcome, so later messages skip this check.
        /// </summary>
        private void OnFirstAcceptorClientMessage(Object sender, MessageEventArgs<IMessage> e)
        {
            IFixClient fixClient = (IFixClient)sender;
            IMessage msg = e.Message;
            MsgType msgType = e.Message.MsgType;

            bool success = false;

            if (msgType == MsgType.Logon)
            {
                MessageEventArgs<ILogon> logonMsg = new MessageEventArgs<ILogon>((ILogon)e.Message, e.MsgBytes, e.MsgStart, e.MsgLength);
                success = ValidateClientLogon(sender, logonMsg);
            }
            else
            {
                // Anything other than a Logon gets a Logout that names what was received. The
                // message is logged to the global logs and the client is stopped.
                ILogout logout = _factory.NewLogout();
                logout.Text = string.Format("Invalid MsgType received. Expected a Logon (A) but received a {0} ({1}",
                                            msgType, CodedIntData.ToCoded((byte)msgType));

                if (_globalMessagesLog != null)
                    _globalMessagesLog.WriteReceivedMsg(msg.MsgSeqNum, e.MsgBytes, e.MsgStart, e.MsgLength);

                if (_globalEventLog != null)
                    _globalEventLog.Write(string.Format("Invalid first message received. Expected a Logon (A) and received a {0} ({1})",
                                          msg.MsgType, CodedIntData.ToCoded((byte)msg.MsgType)));

                fixClient.Sender.Send(logout);
                
                fixClient.Stop();
            }

            fixClient.Receiver.MessageOverride -= OnFirstAcceptorClientMessage;

            // The event args are marked aborted both for a rejected Logon and for a non-Logon
            // first message.
            if (!success)
                e.Abort = true;
        }

        // called by OnFirstAcceptorClientMessage when it receives a Logon message (first message)
        protected virtual bool ValidateClientLogon(Object sender, MessageEventArgs<ILogon> e)
        {
            bool success = false;

            ILogon logon = e.Message;
            IFixClient fixClient = (IFixClient)sender;
            // session starts as the connecting client and is passed by reference. An override of
            // FindAndValidateSession can therefore substitute another IFixClient, which then
            // receives the reply, the status changes and the events.
            IFixClient session = fixClient;
            string rejectText = null;
            FixSession foundSession = FindAndValidateSession(ref session, logon, ref rejectText);

            IMessage response = null;
            ILogout logout = null;

            // A reset is due when the session resets on every logon or was flagged for the next
            // one. The reply may also echo a reset when the counterparty's Logon carries
            // ResetSeqNumFlag set to true.
            bool resetSeqNum = session.ResetOnLogon || session.ResetOnNextLogon;
            bool echoReceivedResetSeqNum = resetSeqNum ||
                ((e.Message.ResetSeqNumFlag != null) && ((bool) e.Message.ResetSeqNumFlag));

            int ResendRequestParameterNew = -1;

            if (foundSession != null)
            {
                if (FixSessionFound != null)
                    FixSessionFound(this, session, foundSession);

                // Fix session was found. Evaluates the LastRecvMsgSeqNum

                IMessageLogFile seqFile = session.MessagesLog;

                if (seqFile != null)
                {
                    // open the file to update the CreationTime of the underlining file
                    // (and allow a daily reset of MsgSeqNum).

                    bool wasCreated = seqFile.FileCreated;
                    
                    // actually opens (seqFile calls IsFileOpen) or creates the file.
                    seqFile.CheckFileOpen();

                    if (session.ResetOnFirstLogonOfTheDay && !wasCreated && seqFile.FileCreated)
                        session.ResetOnNextLogon = true;
                }

                // reset this now. Server only may set this, giving a chance to resend if the other side disconnect
                // without sending the Logon with ResetSeqNumFlag
                session.ResetOnNextLogon = false;

                if (!echoReceivedResetSeqNum)
                {
                    // Without a reset, the Logon's number is checked against the last one
                    // received. With LastRecvMsgSeqNum at 41, a Logon numbered 42 is accepted and
                    // stored. A Logon numbered 50 is accepted, and a resend from 42 is requested
                    // after the reply. A Logon numbered 30 clears foundSession and is rejected as
                    // too low.
                    int expecting = session.LastRecvMsgSeqNum + 1;

                    if (logon.MsgSeqNum != expecting)
                    {
                        if (logon.MsgSeqNum > session.LastRecvMsgSeqNum)
                        {
                            ResendRequestParameterNew = session.LastRecvMsgSeqNum + 1;
                        }
                        else
                        {
                            foundSession = null;
                            rejectText = string.Format("MsgSeqNum too low, expecting {0} but received  {1}",
                                                       expecting, logon.MsgSeqNum);
                        }

                    }
                    else
                        session.LastRecvMsgSeqNum = expecting;
                }
                else
                {
                    // On reset the Logon counts as received number 1. The sender's counter goes to
                    // 0, so the next number it hands out, for the Logon reply, is 1.
                    session.LastRecvMsgSeqNum = 1;

                    // reset both sides Sent and received sessions
                    session.Sender.MsgSeqNum = 0;

                    if (session.MessagesLog != null)
                        session.MessagesLog.ResetSeqNum();
                    else
                        Log.Error("Can't reset connecting client '{0}' Received MsgSeqNum, no message log was assigned.", session.Name);
                }
            }

            // Sending time is validated for accepted and rejected logons alike, before the reply
            // is built.
            session.ValidateSendingTime(logon);

            session.Receiver.MessageOverride -= OnFirstAcceptorClientMessage;
            
            IMessageLogFile messagesLog = null;

            try
            {
                if (foundSession != null)
                {
                    if (session.MessagesLog != null)
                        messagesLog = session.MessagesLog;

                    // The matched session becomes the client's session. The sender then takes the
                    // reply's CompIDs and BeginString from it when it prepares the message.
                    session.Session = foundSession;

                    // The reply copies the counterparty's HeartBtInt and uses no encryption.
                    // Depending on EchoLogonResetSeqNumFlag, it either echoes the reset the
                    // counterparty requested or states only this side's own reset decision.
                    ILogon logonRes = _factory.NewLogon();
                    logonRes.HeartBtInt = logon.HeartBtInt;
                    logonRes.EncryptMethod = EncryptMethod.NoneOrOther;
                    
                    if (session.EchoLogonResetSeqNumFlag)
                        logonRes.ResetSeqNumFlag = echoReceivedResetSeqNum;
                    else
                        logonRes.ResetSeqNumFlag = resetSeqNum;

                    session.HeartbeatInterval = logon.HeartBtInt;

                    FixClient fixClientSession = session as FixClient;
                    if (fixClientSession != null)
                        fixClientSession.FillLogonResponse(logonRes);

                    response = logonRes;

                    if (_globalEventLog != null)
                        _globalEventLog.Write("Client accepted: {0}:{1}->{2} ({3})",
                                              logon.BeginString, logon.SenderCompID, logon.TargetCompID, session.TransportClient.Address);

                    success = true;
                }
                else
                {
                    if (_globalMessagesLog != null)
                        messagesLog = _globalMessagesLog;

                    // A rejected client gets a session built from the Logon with SenderCompID and
                    // TargetCompID swapped. The Logout is then addressed back to the counterparty
                    // even though no registered session matched.
                    FixSession dummySession = new FixSession();
                    dummySession.BeginString = logon.BeginString;
                    dummySession.SenderCompId = logon.TargetCompID;
                    dummySession.TargetCompId = logon.SenderCompID;

                    fixClient.Session = dummySession;

                    logout = _factory.NewLogout();
                    logout.Text = rejectText;

                    response = logout;

                    if (_globalEventLog != null)
                        _globalEventLog.Write("Client rejected ({4}): {0}:{1}->{2} {3}",
                                              logon.BeginString, logon.SenderCompID, logon.TargetCompID,
                                              fixClient.TransportClient != null ? fixClient.TransportClient.Address : "<disconnected>",
                                              rejectText);
                }
            }
            catch (Exception error)
            {
                Log.Exception("Error validating client logon", error);
            }

            // The Logon is written to the session's message log when the client is accepted,
            // otherwise to the global log when one is set.
            if (messagesLog != null)
            {
                messagesLog.WriteReceivedMsg(logon.MsgSeqNum, e.MsgBytes, 0, e.MsgBytes.Length);

                // when FixClient is not set, this only log of messages (else FixClient.Sender do it)
                if (session.MessagesLog == null)
                    messagesLog.WriteSentMsg(response.MsgSeqNum, e.MsgBytes, 0, e.MsgBytes.Length);
            }

            // The status is raised to Connecting before the reply is sent, because FixSender.Send
            // writes only while the client is Connected or Connecting.
            if (session.Status != ConnectionStatus.Connected)
                session.SetStatus(ConnectionStatus.Connecting);

            if (response != null)
                session.Sender.Send(response);

            // A rejection records the reason on both the connecting client and the session, stops
            // the session and raises ClientRejected with the Logout.
            if (!success)
            {
                fixClient.LastMessage = rejectText;
                session.LastMessage = rejectText;
                session.Stop();

                if (ClientRejected != null)
                    ClientRejected(this, session as FixClient, logout);
            }
            else
            {
                if (ResendRequestParameterNew != -1)
                {
                    // asks for resend
                    IResendRequest resendRequest = _factory.NewResendRequest();
                    // An EndSeqNo of 0 asks for everything from BeginSeqNo onward.
                    // LastResendReqEndSeqNo records the Logon's number as the end of the gap.
                    resendRequest.BeginSeqNo = ResendRequestParameterNew;
                    resendRequest.EndSeqNo = 0;

                    if (logon.MsgSeqNum != null)
                        session.LastResendReqEndSeqNo = (int)logon.MsgSeqNum;

                    session.Sender.Send(resendRequest);
                }

                session.SetStatus(ConnectionStatus.Connected);

                // When FindAndValidateSession substituted another client, the connecting client is
                // marked Connected as well.
                if (!Object.ReferenceEquals(session, fixClient) && fixClient.Status != ConnectionStatus.Connected)
                    fixClient.SetStatus(ConnectionStatus.Connected);

                if (ClientAccepted != null)
                    ClientAccepted(this, session as FixClient, logon);
            }

            return success;
        }

        /// <summary>
        /// Matches the Logon from the counterparty's side: its TargetCompID must equal a session's
        /// SenderCompId, its SenderCompID must equal the session's TargetCompId, and the
        /// BeginString must be the same. A Logon from CLIENT to SERVER therefore finds the session
        /// whose SenderCompId is SERVER and TargetCompId is CLIENT. Active sessions are searched
        /// first. An inactive match only changes the reject text to say the session is not enabled.
        /// </summary>
        protected virtual FixSession FindAndValidateSession(ref IFixClient client, ILogon logon, ref string responseText)
        {
            FixSession foundSession = null;
            FixSession inactiveFoundSession = null;

            using (Safe.Lock(_sessions))
            {
                foreach (FixSession session in _sessions)
                {
                    if (session.Active &&
                        session.SenderCompId == logon.TargetCompID &&
                        session.TargetCompId == logon.SenderCompID &&
                        session.BeginString == logon.BeginString)
                    {
                        foundSession = session;
                        break;
                    }
                }

                if (foundSession == null)
                {
                    // session found, but not enabled
                    inactiveFoundSession = _sessions.Find((s) => {
                            return
                                s.SenderCompId == logon.TargetCompID &&
                                s.TargetCompId == logon.SenderCompID &&
                                s.BeginString == logon.BeginString;
                    });
                }
            }


            if (foundSession != null)
            {
                // RawData must agree with the session. When RawDataString is set, the Logon's
                // RawData decoded as ASCII must equal it. When it is not set, the Logon must carry
                // no RawData or an empty one.
                if (!string.IsNullOrEmpty(foundSession.RawDataString))
                {
                    if (logon.RawData == null || foundSession.RawDataString != System.Text.ASCIIEncoding.ASCII.GetString(logon.RawData))
                    {
                        responseText = "Wrong RawData (96)";
                        return null;
                    }
                }
                else if (logon.RawData != null && logon.RawData.Length != 0)
                {
                    responseText = "Wrong RawData (96)";
                    return null;
                }

                return foundSession;
            }

            if (inactiveFoundSession == null)
                responseText = string.Format("Session {0}: {1}->{2} not found",
                                             logon.BeginString, logon.SenderCompID, logon.TargetCompID);
            else
                responseText = string.Format("Session {0}: {1}->{2} is not enabled",
                                             logon.BeginString, logon.SenderCompID, logon.TargetCompID);

            return null;
        }


    }
}
