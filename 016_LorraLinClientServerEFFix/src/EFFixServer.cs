namespace LorraLin.ClientServer.EFFix
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using LorraLin.Logging;
    using LorraLin.ClientServer.Binary;
    using IListener = LorraLin.ClientServer.IListener;
    using LorraLin.Common;
    using LorraLin.Common.Interfaces;
    using LorraLin.Common.Utils;

    using EFMsgs;
    using IxnoZa.Structures;
    using System.Timers;

    /// <summary>
    /// Accepts transport clients from a listener, wraps each one in an EFFixClient, optionally
    /// sends it a logon challenge, and stops any client that has not logged on within LogonTimeout.
    /// </summary>
    public class EFFixServer : BaseConnector, INameProvider
    {
        /// <summary>
        /// Raised on the accepting thread before receiving is enabled and before the challenge is
        /// sent. The string is null unless an artificial accept delay was applied.
        /// </summary>
        public event Deleg<EFFixServer, EFFixClient, string> ClientAccepted;

        /// <summary>
        /// With no listener, Start only changes status, and the listener for each accept is taken
        /// from the async state.
        /// </summary>
        public EFFixServer()
            : this((IListener)null)
        {
        }

        /// <summary>
        /// Initializes a new instance using an IListener as input.
        /// </summary>
        /// <param name="listener"></param>
        public EFFixServer
        (
            IListener listener
        )
        {
            _listener = listener;
        }

        /// <summary>
        /// Gets the number of clients that are currently pending login.
        /// 
        /// Pending login means that the client has been accepted but it has not sent a user name.
        /// The pending time should be pretty much zero (because they are asked for user immediately)
        /// unless the login system is overloaded.
        /// If an accepted client does not request login within LogonTimeout, it will be stopped. 
        /// This property can be read from other threads to detect overload situations.
        /// </summary>
        public int NumPendingLogins
        {
            get
            {
                // This counts only queued clients that are still live and have not yet been given
                // a receiver or sent anything beyond the challenge. Stopped clients stay in the
                // queue until the timer removes them, so they are excluded here.
                int count = 0;
                lock(_pendingLoginClients)
                {
                    foreach(var tuple in _pendingLoginClients)
                    {
                        EFFixClient client = tuple.Second;
                        if(!client.IsStoppedStoppingOrError)
                        {
                            if(client.Receiver == null || client.NumMsgsSent <= 1 /*<=1 because we've already sent the logon challenge*/)
                                ++count;
                        }
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Returns the number of accepted clients still waiting in the pending login queue
        /// </summary>
        public int NumPendingLoginTimeouts
        {
            get
            {
                // This also includes clients that have already logged on or stopped, because
                // entries leave the queue only when the timer finds they have expired.
                lock(_pendingLoginClients)
                    return _pendingLoginClients.Count;
            }
        }

        public double LogonTimeout
        {
            // In milliseconds. double.MaxValue (the default) disables the timeout check, because
            // no timer is created.
            get { return _logonTimeout; }
            set
            {
                _logonTimeout = value;
                // Setting MaxValue after a timer already exists leaves the timer running. Entries
                // then never expire, because the elapsed time never reaches MaxValue.
                if(value != double.MaxValue)
                {
                    if(_pendingLoginTimer == null)
                    {
                        _pendingLoginTimer = new System.Timers.Timer();
                        _pendingLoginTimer.AutoReset = true; // On Windows makes a period instead of a simple Timeout
                        _pendingLoginTimer.Elapsed += this.OnPendingLoginTimer;
                    }
                    // When detects an un-authed client, it waits at most _logonTimeout to disconnect it,
                    // so we need a fast polling interval
                    _pendingLoginTimer.Interval = Math.Min(value, 5000.0); // Every 5 seconds unless _logonTimeout is shorter
                }
            }
        }

        /// <summary>
        /// A string that will be sent to newly accepted clients that will serve
        /// to authenticate the client in a challenge-response scheme used by multiple
        /// servers.
        /// </summary>
        public string ChallengeBaseString
        {
            get { return _challengeBaseString; }
            set { _challengeBaseString = value; }
        }

        /// <summary>
        /// Do not print the messages reporting stopped clients for these addresses
        /// </summary>
        public ICollection<string> SupressPrintsForAddresses
        {
            get { return _supressPrintsForAddresses; }
            set { _supressPrintsForAddresses = value; }
        }

        public override string LastMessage
        {
            get { return _lastMessage; }
        }

        public int ArtificialAcceptDelay
        {
            get { return _artificialAcceptDelay; }
            set { _artificialAcceptDelay = value; }
        }

        /// <summary>
        /// When a client is stop because it has not sent a login in the specified amount of time,
        /// the following trace level is used.
        /// </summary>
        public LorraLin.Logging.Log.Level StopClientThanHasNotSentLogonLevel
        {
            get { return _stopClientThanHasNotSentLogonLevel; }
            set { _stopClientThanHasNotSentLogonLevel = value; }
        }

        public virtual string GetName(object context)
        {
            return "EFFixServer";
        }

        public override void Start()
        {
            SetStatus(ConnectionStatus.Starting);
            // Only the first BeginAccept is issued here. Each later one is issued by
            // OnClientAccepted after it handles a client.
            try
            {
                if(_listener != null)
                {
                    Log.Info("Started listening for clients in {0} - {1}", _listener.Address, GetName(null));
                    _listener.BeginAccept(OnClientAccepted, null); // Accepted client will be asyncronously given to OnClientaccepted()
                }
            }
            catch(Exception ex)
            {
                // On failure the server stays in Error and never reaches Started.
                LastMessage = ex.ToString();
                _lastException = ex;
                SetStatus(ConnectionStatus.Error);
                Log.Error("Error starting EFFix Server: " + ex.ToString());
                return;
            }
            SetStatus(ConnectionStatus.Started);
        }

        public override void Stop()
        {
            SetStatus(ConnectionStatus.Stopping);
            if(_listener != null)
            {
                Log.Info("Stopped listening for clients in {0} - {1}", _listener.Address, GetName(null));
                ((IConnector)_listener).Stop();
            }
            SetStatus(ConnectionStatus.Stopped);

        }

        /// <summary>
        /// Any failure while handling one client is logged, and the next BeginAccept still runs, so
        /// a single bad connection does not stop accepting.
        /// </summary>
        protected void OnClientAccepted(IAsyncResult ar, IListener listener)
        {
            try
            {
                string message = null;
                int artificialAcceptDelay = ArtificialAcceptDelay;
                // The value is read once so the delay and the message describe the same value even
                // if the property changes during the call.
                if(artificialAcceptDelay > 0)
                {
                    message = "artificial delay of " + artificialAcceptDelay.ToString() + " ms";
                    System.Threading.Thread.Sleep(artificialAcceptDelay);
                }
                ITransportClient transportClient = listener.EndAccept(ar);

                // A null client while the server is not Started means the listener is shutting
                // down. Returning here skips the next BeginAccept and ends the accept loop.
                if(transportClient == null)
                {
                    if(Status != ConnectionStatus.Started)
                    {
                        Log.Trace("EFFixServer.OnClientAccepted() was called in an invalid Status: {0}", Status);
                        return;
                    }
                }
                if(transportClient != null)
                {
                    EFFixClient client;
                    if(transportClient is ISslClient)
                    {
                        // SSL clients are authenticated as server before any client data is
                        // handled.
                        client = new EFFixClient((SslTcpClient)transportClient);
                        ((SslTcpClient)client.BaseClient).AuthenticateAsServer();
                        ((SslTcpClient)client.BaseClient).IsServer = true;
                    }
                    else
                    {
                        client = new EFFixClient(transportClient);
                    }
                    client.SetStatus(ConnectionStatus.Starting);

                    // Receiver wiring comes before the client is queued, and receiving is enabled
                    // only after subscribers have seen the client. This way data cannot arrive
                    // before handlers are attached.
                    transportClient.ByteReceiver.Sender = client;

                    // Queue order equals accept order with non-decreasing timestamps, which the
                    // timer relies on when it stops at the first unexpired entry.
                    lock(_pendingLoginClients)
                    {
                        _pendingLoginClients.Enqueue(tuple.Make(DateTime.Now, client));
                        _pendingLoginTimer?.Start();
                    }
                    Deleg<EFFixServer, EFFixClient, string> ev = ClientAccepted;
                    if(ev != null)
                        ev(this, client, message);

                    client.AddByteReceiver(transportClient.ByteReceiver);

                    listener.EnableReceive(transportClient);

                    if(_challengeBaseString != null)
                    {
                        // Ticks plus an interlocked counter make each challenge unique, even for
                        // two accepts in the same tick on different threads. Example: base "S"
                        // gives "S|638...|7".
                        string challenge = _challengeBaseString + "|" + DateTime.UtcNow.Ticks.ToString() + "|" + Interlocked.Increment(ref _challengeIncId).ToString();
                        client.LogonChallenge = challenge;
                        EFNotifyMsg msg = new EFNotifyMsg(IxnoZa.Structures.NotifyCodes.LogonChallenge);
                        msg.Text = challenge;
                        client.Sender.Send(msg);
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Error("Error accepting client: " + Print.PrintException(ex));
            }

            // Passing the listener as state lets the single-argument overload find it when no
            // listener was supplied at construction.
            listener.BeginAccept(OnClientAccepted, listener); // Next client
        }

        /// <summary>
        /// Entry point for the async accept callback. It registers this thread with ThreadTracker
        /// for the duration of the handling.
        /// </summary>
        protected void OnClientAccepted(IAsyncResult ar)
        {
            using(var sentry = ThreadTracker.AddCurrentThreadGuardian("EFFixServer.OnClientAccepted"))
            {
                if(_listener != null)
                    OnClientAccepted(ar, _listener);
                else
                    OnClientAccepted(ar, (IListener)ar.AsyncState);
            }
        }

        /// <summary>
        /// Removes expired entries from the front of the queue only, stopping at the first one
        /// still inside the timeout. Clients that have already started are just dropped from the
        /// queue. Clients that have not started are stopped.
        /// </summary>
        private void OnPendingLoginTimer(object sender, ElapsedEventArgs e)
        {
            try
            {
                lock(_pendingLoginClients)
                {
                    if(_pendingLoginClients.Count == 0)
                        return;
                    var entry = _pendingLoginClients.Peek();
                    EFFixClient client = entry.Second;

                    for(; ; )
                    {
                        TimeSpan elapsedMilliseconds = DateTime.Now.Subtract(entry.First);
                        if(elapsedMilliseconds.TotalMilliseconds < _logonTimeout)
                            break;
                        try
                        {
                            // The dequeue happens before Stop, so a Stop that throws still removes
                            // the entry and cannot make the loop spin on the same client.
                            _pendingLoginClients.Dequeue(); // LogRequestTimeout

                            if(!client.Started) // If not established
                            {
                                // The message is logged only for clients with no user name and no
                                // suppressed address. Stop is called either way.
                                if(string.IsNullOrEmpty(client.Username) && (SupressPrintsForAddresses == null || !SupressPrintsForAddresses.Contains(client.FixedAddress)))
                                {
                                    string partialData = client.PartialLineString;
                                    if(!string.IsNullOrEmpty(partialData))
                                        partialData = " Partial data received: [" + partialData + "].";
                                    Log.Write(
                                        StopClientThanHasNotSentLogonLevel,
                                        "Stopping accepted client '{0}' because it has not sent a logon request after {1}.{2}",
                                        entry.Second.Name,
                                        Print.PrintTime(elapsedMilliseconds),
                                        partialData
                                    );
                                }
                                client.Stop();
                            }
                        }
                        catch(Exception ex)
                        {
                            Log.Exception("Error disconnecting client that did not request logout", ex);
                        }
                        if(_pendingLoginClients.Count == 0)
                        {
                            // With an empty queue the timer is paused until the next accept
                            // restarts it.
                            _pendingLoginTimer.Stop();
                            break;
                        }
                        entry = _pendingLoginClients.Peek();
                        client = entry.Second;
                    }
                    // The clients could instead be removed from the queue by Stop() and status change events,
                    // but that way the Stop() or Reset() may be processed by a different thread that may want to Stop again
                    // and may cause an InvalidOperationException because the Queue was modified.
                    // Doing the Dequeue does not conflict with anything because our Client Management system allows for
                    // the receiving threads to be doing work even while Stop() is in progress.
                }
            }
            catch(Exception ex)
            {
                Log.Exception("Error disconnecting clients that did not request logout", ex);
            }
        }

        private IListener _listener;
        private double _logonTimeout = double.MaxValue;
        private Log.Level _stopClientThanHasNotSentLogonLevel = Log.Level.Error;
        private ICollection<string> _supressPrintsForAddresses;
        private Queue<tuple<DateTime, EFFixClient>> _pendingLoginClients = new Queue<tuple<DateTime, EFFixClient>>();
        private string _challengeBaseString;
        private int _challengeIncId;
        private System.Timers.Timer _pendingLoginTimer;
        private int _artificialAcceptDelay;
    }
}
