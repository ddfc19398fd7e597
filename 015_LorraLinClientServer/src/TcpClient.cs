using Microsoft.Win32;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.IO;
using System.Net.Sockets;
using LorraLin.Common;

namespace LorraLin.ClientServer
{
    /// <summary>
    /// Client transport that connects to addresses from an IAddressSource, reads through a stream,
    /// TLS stream or raw socket, passes data to DataReceived, and keeps send and delay statistics.
    /// </summary>
    public class TcpClient : BaseConnector, ITransportClient, IConnector, IByteReceiver
    {
        const int RECEIVE_TIMEOUT = 300000;

        /// <summary>
        /// Send/Rcv data information
        /// </summary>
        public class AsyncSendUserData
        {
            public TcpClient Client;
            /// <summary>
            /// If this stopwatch is not-null it will be stooped and the .Elapsed
            /// time set on SendStatistics
            /// </summary>
            public Stopwatch Stopwatch;
            public int NumBytes;
            /// <summary>
            /// This delegate gets called at full EndSend processing AFTER this client's
            /// internal state was recovered
            /// </summary>
            public Deleg<IAsyncResult, object> Callback;
            public object UserData;
        }

        public class ProcessArgs
        {
            public byte[] Buffer;
            public int BytesRead;

            public ProcessArgs(byte[] buffer, int bytesRead)
            {
                Buffer = buffer;
                BytesRead = bytesRead;
            }
        }

        /// <summary>
        /// Adds the time a buffer waited in a queue. It is only reported in receive-delay warnings.
        /// </summary>
        public class ProcessArgs2 : ProcessArgs
        {
            public Stopwatch QueueTime;

            public ProcessArgs2(byte[] buffer, int bytesRead)
                : base(buffer, bytesRead)
            { }
        }

        /// <summary>
        /// Passed to MessageDelayMeasured. The MinValue defaults mean that no delay value was
        /// measured.
        /// </summary>
        public class MessageDelayArgs
        {
            /// <summary>
            /// Last delay detected
            /// </summary>
            public long Delay = long.MinValue;
            /// <summary>
            /// Whether the process code that computes these messages detected a delay
            /// </summary>
            public bool DelayDetected = false;
            /// <summary>
            /// Message of slowest message to process
            /// </summary>
            public string SlowestProcMsg = null;
            /// <summary>
            /// Time to process the slowest message (usually the first received)
            /// </summary>
            public double SlowestProcTime = double.MinValue;
        }

        private System.Net.Sockets.TcpClient _tcpClient;
        private System.Net.Sockets.NetworkStream _networkStream;
        private IAddressSource _addressSource;
        private ITcpReceiver _tcpReceiver;

        private object _sender;
        private object _userData;

        public TcpClient()
            : this(null, ConnectionStatus.Stopped)
        { }
        public TcpClient(System.Net.Sockets.TcpClient tcpClient)
            : this(tcpClient, ConnectionStatus.Started)
        { }
        public TcpClient(System.Net.Sockets.TcpClient tcpClient, ConnectionStatus status)
        {
            _tcpClient = tcpClient;
            // Socket receive timeouts are in milliseconds, so this is five minutes.
            if(_tcpClient!=null) _tcpClient.Client.ReceiveTimeout = RECEIVE_TIMEOUT;
            _nameCallback = DefaultGetName;
            SetStatus(status);
            _sender = this;
            ByteSender = new ByteSender(this);
        }
        public event Deleg<object, DataReceivedArgs> DataReceived
        {
            add { _dataReceived += value; }
            remove { _dataReceived -= value; }
        }
        /// <summary>
        /// Called after all messages sent on the local thread to announce that the network thread saw the last
        /// packet being acknowledged by the operating system
        /// </summary>
        public event Deleg<object> AllSendsComplete
        {
            add { _byteSender.AllSendsComplete += value; }
            remove { _byteSender.AllSendsComplete -= value; }
        }
        public event Deleg<object, MessageDelayArgs> MessageDelayMeasured;

        /// <summary>
        /// Whether async send/recv operations should be timed.
        /// This enables logging warnings for slow send/recv operations.
        /// It also enables timing send operations and returning them as statistics items.
        /// 
        /// Please, read the comments for <see cref="AsyncEndSendWarningTime"/> and
        /// <see cref="AsyncEndSendErrorTime"/> for more details
        /// </summary>
        public bool TimeAsyncSends { get { return _timeAsyncSends; } set { _timeAsyncSends = value; } }
        /// <summary>
        /// Returns the configured address in 'Address' form specified on the Address property
        /// or set internally on a previous connection's redirect protocol (Syn)
        /// </summary>
        public string Address { get { return _addressSource != null ? _addressSource.ToString() : null; }
            set { if (value != null) _addressSource = MultiAddressSource.Parse(value, -1); else _addressSource = null; }
        }
              
        public string RemoteAddress
        {
            get
            {
                System.Net.Sockets.TcpClient client = _tcpClient;
                if (client == null || client.Client == null || client.Client.RemoteEndPoint == null) return null;
                System.Net.IPEndPoint netDummy = client.Client.RemoteEndPoint as System.Net.IPEndPoint;
                if (netDummy == null) return null;

                return netDummy.Address.ToString();
            }
        }
        public IAddressSource AddressSource { get { return _addressSource; } set { _addressSource = value; } }
        public string FixedAddress { get { AddressSource a = _addressSource as AddressSource;  return a != null ? a.Hostname : _addressSource.ToString(); } }

        /// <summary>
        /// Allows overriding of the generation of the tagged SectionBuilder.Memory
        /// into a byte array. This also allows overriding of the sends when overriding
        /// DoSend. This is used to redirect send data to an alternative location 
        /// or subsequent send to SystemIO
        /// </summary>
        public IByteSender ByteSender { get { return _byteSender; } set { _byteSender = value; } }
        IByteReceiver ITransportClient.ByteReceiver { get { return this; } }
        public bool DebugPrints { get { return PrintSendsToLog; } set { PrintSendsToLog = value; } }
        public override string LastMessage { get { return _lastMessage; } set { _lastMessage = value; } }
        /// <summary>
        /// When DataReceived gets called it will set this Sender to the argument
        /// </summary>
        public object Sender { get { return _sender; } set { _sender = value; } }
        /// <summary>
        /// When DataReceived is called, this can be filled with any arbitrary data
        /// </summary>
        public object UserData { get { return _userData; } set { _userData = value; } }
        public System.Net.Sockets.TcpClient DotNetTcpClient { get { return _tcpClient; } }
        public ITcpReceiver TcpReceiver { get { return _tcpReceiver; } set { _tcpReceiver = value; 
        // When the client is already Started, assigning a receiver registers it immediately and
        // only once.
        if (this.Status == ConnectionStatus.Started && !_tcpReceiver.ContainsReceiver(this)) _tcpReceiver.AddReceiver(this); } }
        /// <summary>
        /// After Receive() is called, this property allows inspection to see if the call to .Receive()
        /// detected new data being available, or if there was no data available (socket timeout)
        /// </summary>
        public bool DataWasAvailableOnLastRead { get { return _dataWasAvailableOnLastRead; } set { _dataWasAvailableOnLastRead = value; } }
        bool _dataWasAvailableOnLastRead;
        /// <summary>
        /// Warns when messages take longer than this timestamp to be processed, and warns.
        /// When set to long.MaxValue (default) this function is disabled.
        /// When set, this class tries to warn only once per delay event.
        /// </summary>
        public long ReceiveDelayWarning
        {
            get { return _recvDelayWarning; }
            // Setting a threshold ends any current episode and restarts the moving threshold from
            // the new value.
            set { this._delayStartTime = DateTime.MinValue; _recvDelayWarning = value; _recvDelayIncWarning = value; }
        }
        /// <summary>
        /// Warnings are issued when sends take longer than this much time. Configure using .AsyncEndSendErrorTime
        /// </summary>
        public double AsyncBeginSendWarningTime { get { return this._asyncBeginSendWarningTime; } set { _asyncBeginSendWarningTime = value; } }
        /// <summary>
        /// Errors are issued when sends take longer than this much time. This is also used by AsyncBeginSendWarningTime
        /// if that is undefined
        /// </summary>
        public double AsyncBeginSendErrorTime
        {
            get { return this._asyncBeginSendErrorTime; }
            set
            { if (_asyncBeginSendWarningTime == _asyncBeginSendErrorTime) _asyncBeginSendWarningTime = value; _asyncBeginSendErrorTime = value; }
        }
        /// <summary>
        /// When a name callback gives a name, the address name is appended in parentheses, for
        /// example "Feed (host:port)". Otherwise only the address form is used, which may be null.
        /// </summary>
        public override string Name { get {
                string thisName = DefaultGetName(this);
                RetDeleg<string, object> nameCallback = _nameCallback;
                if (nameCallback != null)
                    {
                    string name = nameCallback(this);
                    if (!String.IsNullOrEmpty(name))
                        {
                        if (!String.IsNullOrEmpty(thisName)) return name + " (" + thisName + ")";
                        return name;
                        }
                    }
                return thisName;
            } }
        public RetDeleg<string, object> NameCallback { get { return _nameCallback; } set { _nameCallback = value; } }
        /// <summary>
        /// Warnings are issued when sends take longer than this much time. Configure using AsyncEndSendErrorTime
        /// </summary>
        public double AsyncEndSendWarningTime { get { return this._asyncEndSendWarningTime; } set { _asyncEndSendWarningTime = value; } }
        /// <summary>
        /// Errors are issued when sends take longer than this much time. This is also used by AsyncEndSendWarningTime
        /// if that is undefined
        /// </summary>
        public double AsyncEndSendErrorTime { get { return this._asyncEndSendErrorTime; } set { _asyncEndSendErrorTime = value; } }
        public bool AsyncSendActive { get { return _byteSender.AsyncSendActive; } }
        /// <summary>
        /// When TRUE, shows log message for every send (even if it is successul and normal)
        /// </summary>
        public bool PrintSendsToLog { get { return _printSendsToLog; } set { _printSendsToLog = value; } }
        /// <summary>
        /// This number will use TimeAsyncSends for ALL send operations (sync and async) and will return the time spent
        /// for the last send performed with this client. This only works when TimeAsyncSends is true.
        /// </summary>
        public double LastSentTime
        {
            get
            {
                // Without a socket the value is read without taking the lock.
                if (_tcpClient == null) return _lastSendTime;
                double result;
                using (Safe.Lock(SyncRoot))
                {
                    result = _lastSendTime;
                }
                return result;
            }
        }

        long _referenceTimeDiff = long.MaxValue;
        long _recvDelayWarning = long.MaxValue;
        long _recvDelayIncWarning = long.MaxValue;
        long _recvDelayInc = 500;
        DateTime _delayStartTime = DateTime.MinValue;
        bool _noDelay;
        object _syncRoot = Safe.BuildNamedMutex("LorraLin.ClientServer.TcpClient.SyncRoot mutex");
        bool _printSendsToLog;
        bool _timeAsyncSends;

        /// <summary>
        /// Enables or disables TCP's Nagle's Algorithm for delayed sends on this client.
        /// If this property is set to FALSE, then Nagle's is enabled (default value). Otherwise,
        /// Nagle's is disabled and sends are processed one at time.
        /// 
        /// For veryfast SSL usage, this property MUST BE TRUE (DISABLED), but
        /// for telnet interactive messaging this property should be FALSE.
        /// </summary>
        public bool NoDelay
        {
            get { return _noDelay; }
            set { _noDelay = value; if (_tcpClient != null) _tcpClient.NoDelay = value; }
        }

        /// <summary>
        /// This property governs the value of TCP Client.Client.Blocking value.
        /// 
        /// Default value = true
        /// 
        /// When disabled, this client STOPS using networkstreams.
        /// </summary>
        public bool BlockingSocket
        { get { return _blockingSocket; } set { _blockingSocket = value; if (_tcpClient != null) _tcpClient.Client.Blocking = value; if (!value) _useNetworkStream = false; } }
        /// <summary>
        /// This property allows control over using NetworkStreams for socket IO.
        /// Defaults to TRUE, so since it is common for NetworkStream + SSL to be
        /// practically 1/10th the speed, some code paths may want to disable networkstreams.
        /// 
        /// Setting BlockingSocket to FALSE DOES DISABLE THIS PROPERTY, and disables it from being reenabled
        /// </summary>
        public bool UseNetworkStream
        { get { return _useNetworkStream; } set { _useNetworkStream = value; } }
        public long NumBytesSent {get{return Interlocked.Read(ref _numBytesSent);}}

        /// <summary>
        /// When this is to <see cref="int.MinValue"/> on the moment of TcpClient creation
        /// the DotNet framework's default send buffer size is used.
        ///
        /// If this is set to a value different from <see cref="int.MinValue"/> when .Start() is called,
        /// this send buffer size is used
        /// </summary>
        public int SendBufferSize { get { return _sendBufferSize; } set { _sendBufferSize = value; } }

        /// <summary>
        /// When this is to <see cref="int.MinValue"/> on the moment of TcpClient creation
        /// the DotNet framework's default recv buffer size is used.
        ///
        /// If this is set to a value different from <see cref="int.MinValue"/> when .Start() is called,
        /// this send buffer size is used
        /// </summary>
        public int RecvBufferSize { get { return _recvBufferSize; } set { _recvBufferSize = value; } }
        /// <summary>
        /// Do not set this unless you want to reject the networkstream
        /// built by this transport
        /// </summary>
        public System.Net.Sockets.NetworkStream DotNetNetworkStream { get { return _networkStream; } set { _networkStream = value; } }

        /// <summary>
        /// Note: DateTime.Now has 15ms resolution. DO NOT use for this count!
        /// </summary>
        public long TotalTimeWaiting { get { return _totalTimeWaiting; } set { _totalTimeWaiting = value; } }

        DateTime _lastNormalLocalTime = DateTime.MinValue;

        public override void Start()
        {
            // Only one Start may run at a time. _isStarting is cleared by Stop,
            // DisconnectInternal, OnConnected and a final OnConnectError, and by Start itself when
            // TryConnect fails or before it starts over on the next address. A second concurrent
            // Start throws.
            if (Interlocked.Exchange(ref _isStarting, 1) != 0)
            {
                throw new ApplicationException(String.Format("TcpClient '{0}' was Started() again on another Thread.", Name));
            }
            if (_tcpClient != null)
            {
                Log.Warning("LorraLin.ClientServer.TcpClient's internal System.Net.Sockets.TcpClient instance was already set.");
            }
            // The byte sender is started before the socket exists, so it is running by the time
            // the connection is up.
            _byteSender.Start();

            // Use defaults
            System.Net.Sockets.TcpClient netTcpClient = new System.Net.Sockets.TcpClient();
            netTcpClient.NoDelay = _noDelay;
            netTcpClient.Client.Blocking = _blockingSocket;
            netTcpClient.Client.ReceiveTimeout = RECEIVE_TIMEOUT;
            // int.MinValue means "not configured", and the framework's buffer size is kept.
            if (_sendBufferSize!=int.MinValue) netTcpClient.SendBufferSize = _sendBufferSize;
            if (_recvBufferSize != int.MinValue) netTcpClient.ReceiveBufferSize = _recvBufferSize;
            // The new socket replaces any previous one without closing it. The warning above is
            // the only notice of this.
            _tcpClient = netTcpClient;
            _networkStream = null;

            try
            {
                // With a blocking socket this connects synchronously. Otherwise the outcome
                // arrives later in OnBeginConnect, which goes on to OnConnected or OnConnectError.
                if (!TryConnect(netTcpClient))
                {
                    Interlocked.Exchange(ref _isStarting, 0);
                    return;
                }
                // If SSL client, perform SSL handshake
                ISslClient sslClient = this as ISslClient;
                // The TLS handshake needs the connected socket, so it must come after TryConnect.
                if(sslClient!=null) ((SslTcpClient)sslClient).AuthenticateAsClient();
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new ArgumentOutOfRangeException(String.Format("Invalid address ({0}) or port ({1}) in TcpClient Start",
                    _addressSource.Address, _addressSource.Port), e);
            }
            catch (SocketException x)
            {
                _lastMessage = x.SocketErrorCode.ToString() + " - " + x.Message;
                _lastException = x;
                if (OnConnectError())
                {
                    // Another address is left: start over with it on a new socket.
                    netTcpClient.Close();
                    _tcpClient = null;
                    Interlocked.Exchange(ref _isStarting, 0);
                    Start();
                }
                return;
            }
            if (_blockingSocket) OnConnected();
        }

        /// <summary>
        /// Stops the client and sets status to ConnectionStatus.Stopped. An associated error message
        /// may exist in the property LastMessage
        /// </summary>
        public override void Stop()
        {
            Interlocked.Exchange(ref _isStarting, 0);
            Disconnect(ConnectionStatus.Stopped);
        }

        /// <summary>
        /// DO NOT USE ASYNCHRONOUSLY, I.E.: calling this function from two threads at the same time
        /// with same object. Not thread-safe.
        /// </summary>
        public virtual int Receive(object sender, byte[] buffer)
        {
            // Returns 0 when there is no live connection. Callers get the same 0 as for an empty
            // read, and the status is set to Error.
            if (_tcpClient == null || !_tcpClient.Connected)
            // Disconnected asynchronously...
            {
                LastMessage = "TCP disconnected";
                DisconnectInternal(ConnectionStatus.Error);
                return 0;
            }

            int bytesRead = 0;
            Stopwatch timer = Stopwatch.StartNew();
            try
            {
                if (_useNetworkStream)
                {
                    NetworkStream netStream = _networkStream;
                    if(netStream==null)
                    {
                        netStream = _tcpClient.GetStream();
                        _networkStream = netStream;
                    }
                    // DataAvailable is sampled before the blocking Read, so it tells whether data
                    // was already waiting or the read had to wait for the network or the timeout.
                    _dataWasAvailableOnLastRead = netStream.DataAvailable;
                    ThreadTracker.StartWait("TcpClient.NetworkStream.Read() ");
                    if (this is ISslClient)
                    {
                        // Any exception from the SSL read is logged and, as in the handlers
                        // below, ends the connection with Error, unless Stop broke the read off
                        // (it has already let go of the socket); bytesRead stays 0.
                        try
                        {
                            bytesRead = ((SslTcpClient)this).DotNetSslStream.Read(buffer, 0, buffer.Length);
                        }
                        catch (Exception e)
                        {
                            Log.Info(e.ToString());
                            _lastMessage = e.Message;
                            _lastException = e;
                            if (_tcpClient != null) DisconnectInternal(ConnectionStatus.Error);
                        }
                    }
                    else
                    {
                        // As with the SSL read, a failure here (the receive timeout too) is logged
                        // and ends the connection with Error, unless Stop broke the read off.
                        try
                        {
                            bytesRead = netStream.Read(buffer, 0, buffer.Length);
                        }
                        catch (Exception e)
                        {
                            Log.Info(e.ToString());
                            _lastMessage = e.Message;
                            _lastException = e;
                            if (_tcpClient != null) DisconnectInternal(ConnectionStatus.Error);
                        }
                    }

                }
                else
                {
                    _dataWasAvailableOnLastRead = _tcpClient.Client.Available != 0;
                    ThreadTracker.StartWait("TcpClient.Receive() ");
                    bytesRead = _tcpClient.Client.Receive(buffer, 0, buffer.Length, SocketFlags.None);
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is SocketException)
            {
                _lastMessage = e.Message;
                _lastException = e;
                // A socket receive that Stop broke off (Stop has already let go of the socket)
                // leaves Stop's status.
                if (_tcpClient != null) DisconnectInternal(ConnectionStatus.Error);
                ThreadTracker.EndWait();
                return 0;
            }
            catch (System.InvalidOperationException e)
            {
                _lastMessage = e.Message;
                _lastException = e;
                ThreadTracker.EndWait();
                DisconnectInternal(ConnectionStatus.Error);
                return 0;
            }
            ThreadTracker.EndWait();
            // These are Stopwatch ticks, not TimeSpan ticks, which is why they are printed with
            // PrintStopwatchTimeInTicks. TotalTimeWaiting is reset together with the processing
            // counters in Process.
            long timerStop = timer.ElapsedTicks;
            _totalTimeWaiting += timerStop;
            return bytesRead;
        }
        public virtual IAsyncResult BeginReceive(byte[] buffer, AsyncCallback callback, object state)
        {
            if (_tcpClient == null)
            {
                return null;
            }
            IAsyncResult ret;
            if (UseNetworkStream)
            {
                if(this is ISslClient)
                {
                    ret = ((SslTcpClient)this).DotNetSslStream.BeginRead(buffer, 0, buffer.Length, callback, state);
                }
                else
                {
                    ret = _tcpClient.GetStream().BeginRead(buffer, 0, buffer.Length, callback, state);
                }
            }
            else
            {
                ret = _tcpClient.Client.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, callback, state);
            }

            return ret;
        }
        public IAsyncResult BeginReceive(byte[] buffer, int offset, int length, AsyncCallback callback, object state)
        {
            IAsyncResult ret;
            if (UseNetworkStream)
            {
                if (this is ISslClient)
                {
                    ret = ((SslTcpClient)this).DotNetSslStream.BeginRead(buffer, offset, length, callback, state);
                }
                else
                {
                    ret = _tcpClient.GetStream().BeginRead(buffer, offset, length, callback, state);
                }
            }
            else
            {
                ret = _tcpClient.Client.BeginReceive(buffer, offset, length, SocketFlags.None, callback, state);
            }
            return ret;
        }
        public void Flush()
        {
            if (this is ISslClient)
            {
                ((SslTcpClient)this).DotNetSslStream.Flush();
            }
            else
            {
                NetworkStream stream = _tcpClient.GetStream();
                if(stream!=null) stream.Flush();
            }
        }
        public virtual int EndReceive(IAsyncResult ar)
        {
            int bytesProcessed;
            try
            {
                if (_tcpClient == null)
                {
                    return 0;
                }
                if (UseNetworkStream)
                {
                    if(this is ISslClient)
                    {
                        bytesProcessed = ((SslTcpClient)this).DotNetSslStream.EndRead(ar);
                    }
                    else
                    {
                        NetworkStream netStream = _tcpClient.GetStream();
                        // EndRead on the plain stream and EndReceive are serialized with the
                        // statistics under SyncRoot.
                        using (Safe.Lock(SyncRoot))
                        {
                            bytesProcessed = netStream.EndRead(ar);
                        }
                    }

                }
                else
                {
                    using (Safe.Lock(SyncRoot))
                    {
                        bytesProcessed = _tcpClient.Client.EndReceive(ar);
                    }
                }
            }
            catch (System.InvalidOperationException e)
            {
                _lastMessage = e.Message;
                _lastException = e;
                DisconnectInternal(ConnectionStatus.Error);
                return 0;
            }
            catch (Exception e)
            {
                _lastMessage = e.Message;
                _lastException = e;
                DisconnectInternal(ConnectionStatus.Error);
                Log.Exception("Error ending async receive at {0}", e, _nameCallback(this));
                return 0;
            }
            return bytesProcessed;
        }
        public bool Process(ProcessArgs e)
        {
            try
            {
                // A zero-byte read returns false, and listeners are not called.
                if (e.BytesRead == 0)
                {
                    return false;
                }
                object sender = Sender;
                if (sender == null) sender = this;
                Deleg<object, DataReceivedArgs> dataReceived = _dataReceived;
                if (dataReceived != null)
                {
                    DataReceivedArgs args = new DataReceivedArgs(e.Buffer, e.BytesRead);
                    Stopwatch timer = Stopwatch.StartNew();
                    dataReceived(sender, args);
                    long timerStop = timer.ElapsedTicks;
                    _totalTimeProcessing += timerStop;
                    _bytesProcessed += e.BytesRead;
                    _messagesProcessed += args.MessagesProcessed;

                    if (args.SenderTime != DateTime.MinValue)
                    {
                        // SenderTime is reduced to its time of day and placed on today's date, so
                        // a sender clock set to another day still gives a usable difference.
                        // Messages that straddle midnight give a difference of almost a full day.
                        DateTime sender2 = DateTime.Today.Add(args.SenderTime.TimeOfDay);
                        MessageDelayArgs d = new MessageDelayArgs();
                        DateTime now = PerfCounter.Now;
                        long diffTicks = now.Subtract(sender2).Ticks;
                        // _referenceTimeDiff keeps the smallest difference seen so far. A constant
                        // clock offset between sender and receiver is absorbed, and only growth
                        // above that best case counts as delay. For example, differences of
                        // 3,000,000 and then 8,000,000 ticks give an adjusted delay of 5,000,000.
                        if (diffTicks < _referenceTimeDiff) _referenceTimeDiff = diffTicks;
                        long diffTicksAdj = diffTicks - _referenceTimeDiff;
                        // With the default long.MaxValue no adjusted delay can exceed the
                        // threshold, so delay warnings stay off until ReceiveDelayWarning is set.
                        if (diffTicksAdj > _recvDelayWarning)
                        {
                            d.Delay = diffTicksAdj;
                            d.DelayDetected = true;
                            // This marks the start of the current delay episode and is kept until
                            // delays fall below half the threshold again.
                            if (_delayStartTime == DateTime.MinValue) _delayStartTime = DateTime.Now;
                            // _recvDelayIncWarning is a moving threshold, so one long delay logs a
                            // few warnings instead of one per message.
                            if (diffTicksAdj > _recvDelayIncWarning)
                            {
                                // With _recvDelayInc at 500 this multiplies by 1500/1000, so the
                                // next warning threshold is half again the current one. For example,
                                // 10,000,000 ticks becomes 15,000,000.
                                _recvDelayIncWarning = (_recvDelayIncWarning * (1000 + _recvDelayInc)) / 1000;
                                StringBuilder extraData = new StringBuilder();
                                ProcessArgs2 data = e as ProcessArgs2;
                                if (data != null && data.QueueTime!=null)
                                {
                                    extraData.AppendFormat("Message was kept on queue for {0}. ",
                                        LorraLin.Common.Print.PrintTime(data.QueueTime.Elapsed));
                                }
                                Log.Warning("Message proc. or recv. is delayed in connection '{0}', as of msg timestamp. Delay of {1} with {2} received in {3:N0} messages since {4}. Time processing: {5},  waiting for network data: {6}. {7}",
                                  _nameCallback(this),
                                  LorraLin.Common.Print.PrintDateTimeInTicks(diffTicksAdj), LorraLin.Common.Print.PrintByteSize(_bytesProcessed),
                                  _messagesProcessed, _delayStartTime.ToLongTimeString(),
                                  LorraLin.Common.Print.PrintStopwatchTimeInTicks(_totalTimeProcessing),
                                  LorraLin.Common.Print.PrintStopwatchTimeInTicks(_totalTimeWaiting),
                                  extraData);
                            }
                            else if (diffTicksAdj < _recvDelayIncWarning / 2)
                            {
                                // While the delay stays under half the moving threshold, the
                                // threshold shrinks by step/(step+1e9). For example, 10,000,000
                                // gives step 100,000 and a new threshold of
                                // 10,000,000*100,000/1,000,100,000 = 999 ticks. Both products stay
                                // near 1e12, well within a long.
                                long step = (1000000000000L / _recvDelayIncWarning);
                                _recvDelayIncWarning = (_recvDelayIncWarning * step) / (step + 1000000000);
                            }
                        }
                        else if (diffTicksAdj < _recvDelayWarning / 2)
                        {
                            d.Delay = diffTicksAdj;
                            d.DelayDetected = false;
                            // Back to normal: the moving threshold returns to the configured one,
                            // so the next episode starts warning from ReceiveDelayWarning again.
                            _recvDelayIncWarning = _recvDelayWarning;
                            if (_delayStartTime != DateTime.MinValue)
                            {
                                Log.Info("Message proc. or recv. is normalized in connection '{0}'. Delay of {1} with {2} received in {3:N0} messages since {4}. Time processing: {5},  waiting for network data: {6}.",
                                  _nameCallback(this),
                                  LorraLin.Common.Print.PrintDateTimeInTicks(diffTicksAdj), LorraLin.Common.Print.PrintByteSize(_bytesProcessed),
                                  _messagesProcessed, _delayStartTime.ToLongTimeString(),
                                  LorraLin.Common.Print.PrintStopwatchTimeInTicks(_totalTimeProcessing),
                                  LorraLin.Common.Print.PrintStopwatchTimeInTicks(_totalTimeWaiting));
                                // The reference difference is only dropped after a logged delay
                                // episode, so the next message sets a new baseline. This lets a
                                // changed clock offset stop counting as delay.
                                _referenceTimeDiff = long.MaxValue;
                            }
                            _delayStartTime = DateTime.MinValue;
                            _lastNormalLocalTime = now;
                            // These counters describe one episode and are cleared whenever delay
                            // is normal. The warning figures therefore cover only data since the
                            // last normal message.
                            _messagesProcessed = 0;
                            _bytesProcessed = 0;
                            _totalTimeWaiting = 0;
                            _totalTimeProcessing = 0;
                        }

                        // MessageDelayMeasured fires for every message that carries a SenderTime,
                        // whether or not a delay was detected.
                        Deleg<object, MessageDelayArgs> del = MessageDelayMeasured;
                        if (del != null)
                            del(this, d);
                    }
                }
                else
                {
                    string addr = "";
                    if (_addressSource != null) addr = _addressSource.ToString();
                    // When a socket exists its remote endpoint replaces the configured address in
                    // the warning.
                    if (_tcpClient != null && _tcpClient.Client != null) addr = _tcpClient.Client.RemoteEndPoint.ToString();
                    Log.Warning("TcpClient DataReceived Callback is null for " + addr + ". Message ignored: " + new ASCIIEncoding().GetString(e.Buffer, 0, e.BytesRead));
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Exception("Unexpected error processing received message on TCP Client '{0}'. Data: [{1}]", ex,
                    Name, System.Text.Encoding.ASCII.GetString(e.Buffer, 0, e.BytesRead));
            }
            return false;
        }

        /// <summary>
        /// Reset the statistics numbers
        /// </summary>
        public void ResetStatistics()
        {
            _maxSendTimeForStatistics = 0;
            _numSends = 0;
            _numBytesSent = 0;
            _summedSendTime = 0;
        }

        /// <summary>
        /// Collects statistics information and resets it on this object
        /// </summary>
        public SendStatistics CollectStatistics()
        {
            // Returns null while there is no socket. Otherwise the counters are read and reset
            // under the same lock, so no send is counted twice.
            if (_tcpClient == null) return null;
            using (Safe.Lock(SyncRoot))
            {
                SendStatistics statistics = new SendStatistics();
                statistics.LastSendTime = _lastSendTime;
                statistics.MaxSendTime = _maxSendTimeForStatistics;
                statistics.NumSends = _numSends;
                statistics.NumBytesSent = _numBytesSent;
                // NumMessagesSent is always 1, and AvgSendTime receives the summed send seconds
                // without dividing by NumSends.
                statistics.NumMessagesSent = 1;
                statistics.AvgSendTime = _summedSendTime;
                ResetStatistics();
                return statistics;
            }
        }

        internal void Disconnect(ConnectionStatus finalStatus)
        {
            DisconnectInternal(finalStatus);
        }
        /// <summary>
        /// The socket is swapped out under SyncRoot, so concurrent disconnects close it only once.
        /// Later calls find null and only update the status.
        /// </summary>
        internal void DisconnectInternal(ConnectionStatus finalStatus)
        {
            try
            {
                System.Net.Sockets.TcpClient client;
                using (Safe.Lock(SyncRoot))
                {
                    client = _tcpClient;
                    _tcpClient = null;
                    Interlocked.Exchange(ref _isStarting, 0);
                    switch (finalStatus)
                    {
                        case ConnectionStatus.Stopped:
                            // This is ok
                            break;
                        case ConnectionStatus.Error:
                            // This is ok
                            break;
                        default:
                            Log.Error("Invalid requested TcpClient.State ({0}) on Disconnect(). Expected Stopped or Error",
                                finalStatus);
                            break;
                    }
                }
                // Stopping is set only when finalStatus equals the enum's zero value and a socket
                // exists.
                if (client != null && client.Client != null && finalStatus == default(ConnectionStatus))
                {
                    SetStatus(ConnectionStatus.Stopping);
                }

                if (client != null && client.Client != null)
                {
                    // The socket is shut down in both directions, then disconnected without reuse,
                    // then closed (shutting down a disconnected socket throws). Connected is read
                    // after closing for the trace.
                    client.Client.Shutdown(SocketShutdown.Both);
                    client.Client.Disconnect(false);
                    client.Client.Close();
                    Log.Trace("Socket disconnected without reuse and shutdown at LorraLin.ClientServer.TcpClient[{2}].Disconnect( {0} ). Connected={3}: {1}",
                        finalStatus, _lastMessage, Name, client.Client.Connected);
                }
                if (_tcpReceiver != null) _tcpReceiver.RemoveReceiver(this);
                SetStatus(finalStatus);
            }
            catch (Exception ex)
            {
                Log.Exception("Error disconnecting TcpClient ({0})", ex,
                    _addressSource != null ? _addressSource.ToString() : "?");
                if (_tcpReceiver != null) _tcpReceiver.RemoveReceiver(this);
                _tcpClient = null;
                SetStatus(ConnectionStatus.Error);
            }
        }

        /// <summary>
        /// WARNING: Always lock(_asyncSendWait) BEFORE calling this function
        /// </summary>
        internal void ComputeSentAsyncMessage(AsyncSendUserData userData)
        {
            // The slowest send since the last report is tracked. A report is written only when a
            // later send falls back under the warning time, so a run of slow sends produces one
            // message with its peak.
            TimeSpan time = TimeSpan.MinValue;
            if (_timeAsyncSends && userData.Stopwatch != null)
            {
                time = userData.Stopwatch.Elapsed;
                double sendTime = time.TotalSeconds;
                _lastSendTime = sendTime;

                // Add time statistics to pending totals
                _summedSendTime += sendTime;
                if (sendTime > _maxSendTimeForStatistics) _maxSendTimeForStatistics = sendTime;

                // Implement levels at which we will log
                if (sendTime > _maxSendTimeForWarning)
                {
                    _maxSendTimeForWarning = sendTime;
                    _maxSendTimeForWarningTimestamp = DateTime.Now;
                }
                else if (sendTime < _asyncEndSendWarningTime && _maxSendTimeForWarning > _asyncEndSendWarningTime)
                {
                    LorraLin.Logging.Log.Level level;
                    if (_maxSendTimeForWarning > _asyncEndSendErrorTime) level = Log.Level.Error;
                    else level = Log.Level.Warning;
                    Log.Write(level, "Messages took too long ({0}) to reach {1} at {2}. Please, check your network and this client's computer for problems.",
                        LorraLin.Common.Print.PrintTimeInSeconds(_maxSendTimeForWarning), _nameCallback(this),
                        _maxSendTimeForWarningTimestamp.ToString("HH:mm:ss.fff"));
                    // After double.MinValue, the next timed send becomes the new peak.
                    _maxSendTimeForWarning = double.MinValue;

                }
            }
        }


        /// <summary>
        /// Called when sending with an asynchonous primitive successfully enqueued
        /// the requested data to be sent.
        /// </summary>
        internal void OnSend(int size)
        {
            // Update statistics (WARNING: Inside lock)
            _numSends++;
            _numBytesSent += size;
        }
        internal void OnBeginSend(int size, Stopwatch stopwatch)
        {
            _numSends++;
            _numBytesSent += size;

            // With the warning time at its default double.MaxValue the begin-send timing check is
            // skipped.
            if (AsyncBeginSendWarningTime != double.MaxValue)
                CheckAsyncBeginSendTime(stopwatch);
        }

        /// <summary>
        /// On a failed connect the next address from the source is tried on the same socket.
        /// This repeats until FailMoveNext runs out.
        /// </summary>
        private void OnBeginConnect(IAsyncResult ar)
        {
            try
            {
                ((System.Net.Sockets.TcpClient)ar.AsyncState).EndConnect(ar);
            }
            catch (SocketException x)
            {
                _lastMessage = x.SocketErrorCode.ToString() + " - " + x.Message;
                _lastException = x;
                if (OnConnectError()) TryConnect(_tcpClient);
                return;
            }
            catch (ObjectDisposedException)
            {
                // Stop closed the socket before the connect ended: nothing to report.
                return;
            }
            OnConnected();
        }
        private bool TryConnect(System.Net.Sockets.TcpClient tcpClient)
        {
            SetStatus(ConnectionStatus.Starting);
            // Both invalid-source cases leave the status at Error and return false without
            // throwing, so Start ends there (no TLS step, no OnConnected).
            if (_addressSource == null)
            {
                SetStatus(ConnectionStatus.Error);
                Log.CriticalError("TcpClient.AddressSource is null on Start()");
                return false;
            }
            if (_addressSource.Port < 0)
            {
                SetStatus(ConnectionStatus.Error);
                Log.CriticalError("TcpClient.AddressSource has an invalid port: {0}", _addressSource.Port);
                return false;
            }
            // The blocking flag picks a synchronous Connect or BeginConnect with OnBeginConnect as
            // its completion.
            if (tcpClient.Client.Blocking)
                tcpClient.Connect(_addressSource.Address, _addressSource.Port);
            else
                tcpClient.BeginConnect(_addressSource.Address, _addressSource.Port, OnBeginConnect, tcpClient);
            return true;
        }
        private void OnConnected()
        {
            // Hook it to the receiver
            try
            {
                if (_tcpReceiver == null) throw new ArgumentNullException(String.Format("TcpClient.TcpReceiver is not assigned for '{0}'.", Name));
                // Removing first makes sure this client is registered with the receiver exactly
                // once, even after a reconnect.
                if (_tcpReceiver.ContainsReceiver(this)) _tcpReceiver.RemoveReceiver(this);
                _tcpReceiver.AddReceiver(this);
            }
            catch (Exception ex)
            {
                Log.Exception("Unexpected error assigning TcpClient[{0}] to TcpReceiver.", ex, Name);
            }
            // The status becomes Started even if the receiver could not be hooked. The failure is
            // only logged.
            SetStatus(ConnectionStatus.Started);
            Interlocked.Exchange(ref _isStarting, 0);
        }
        private bool OnConnectError()
        {
            // Connection failed, hence we will try the next (if there are stil servers available
            if (!_addressSource.FailMoveNext())
            {
                DisconnectInternal(ConnectionStatus.Error);
                _tcpClient = null;
                Interlocked.Exchange(ref _isStarting, 0);
                return false;
            }
            SetStatus(ConnectionStatus.Error);
            return true;
        }
        public override string ToString()
        {
            return "TcpClient: " + Name;
        }

        private bool _useNetworkStream = true;
        private bool _blockingSocket = true;
        private int _sendBufferSize = int.MinValue;
        private int _recvBufferSize = int.MinValue;

        /// <summary>
        /// Warnings are issued when sends take longer than this much time. Configure using .AsyncEndSendErrorTime
        /// </summary>
        double _asyncEndSendWarningTime = double.MaxValue;
        /// <summary>
        /// Errors are issued when sends take longer than this much time. This is also used by AsyncEndSendWarningTime
        /// if that is undefined
        /// </summary>
        double _asyncEndSendErrorTime = double.MaxValue;
        int _numSends;
        long _numBytesSent;
        /// <summary>
        /// Time at which the slowest pending send was measured. This is only calculated when
        /// <see cref="TimeAsyncSends"/> is true.
        /// </summary>
        DateTime _maxSendTimeForWarningTimestamp = DateTime.MinValue;
        int _isStarting;
        Deleg<object, DataReceivedArgs> _dataReceived;
        IByteSender _byteSender;
        int _messagesProcessed, _bytesProcessed;
        long _totalTimeWaiting = 0;
        long _totalTimeProcessing = 0;

        /// <summary>
        /// Encapsulates send-related statistics
        /// </summary>
        double _lastSendTime = 0;
        double _maxSendTimeForStatistics = 0;
        /// <summary>
        /// Will be reset (<see cref="double.MinValue"/>) when message is sent within 'normal' time frame
        /// </summary>
        double _maxSendTimeForWarning = 0;
        double _summedSendTime = 0; // For averaging
        RetDeleg<string, object> _nameCallback;

        /// <summary>
        /// Warnings are issued when async begin send take longer than this much time
        /// </summary>
        double _asyncBeginSendWarningTime = double.MaxValue;

        /// <summary>
        /// Warning are issued when async begin send take longer than this much time
        /// </summary>
        double _asyncBeginSendErrorTime = double.MaxValue;

        /// <summary>
        /// Diagnostics for async send-related primitives
        /// </summary>
        double _lastAsyncBeginSendTime = double.MinValue;
        double _worstAsyncBeginSendTime = double.MinValue;
        
        /// <summary>
        /// The worst begin-send time is kept while times rise. It is reported once a send is both
        /// faster than the previous one and under the warning time, and then it is cleared.
        /// </summary>
        void CheckAsyncBeginSendTime(Stopwatch sw)
        {
            if (sw == null) return;
            double time = sw.Elapsed.TotalMilliseconds;
            if (time > _worstAsyncBeginSendTime) _worstAsyncBeginSendTime = time;
            if (time < _lastAsyncBeginSendTime && time < _asyncBeginSendWarningTime)
            {
                CheckPrintLastAsyncBeginSendTime();
                // Reset only _WORST_ send timer for diagnostics on next time a long send is made
                _worstAsyncBeginSendTime = double.MinValue;
            }
            _lastAsyncBeginSendTime = time;
        }
        void CheckPrintLastAsyncBeginSendTime()
        {
            double time = _worstAsyncBeginSendTime;
            if (time > _asyncBeginSendErrorTime)
            {
                Log.Error("Async send primitive took too long ({0}) to queue data to {1}",
                    LorraLin.Common.Print.PrintTimeInMiliseconds(time), _nameCallback(this));
            }
            else if (time > _asyncBeginSendWarningTime)
            {
                Log.Warning("Async send primitive took too long ({0}) to queue data to {1}",
                    LorraLin.Common.Print.PrintTimeInMiliseconds(time), _nameCallback(this));
            }
        }
        string DefaultGetName(object sender)
        {
            IAddressSource source = _addressSource;
            if(source!=null) return source.ToString();
            return null;
        }

    }
}
