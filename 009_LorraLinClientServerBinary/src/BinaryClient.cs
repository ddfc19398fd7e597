/*
 * Drives one client connection over a transport client. Start sets the status to Connecting and
 * starts the transport; if the transport is then still connecting or connected, it sends a Logon
 * built from Login, and the first message the receiver gets decides between Connected and
 * disconnecting. InitDefaults creates the sender, serializer, receiver and deserializer only where
 * they are missing, and each points back at this client for logging, the transport's byte sender
 * and the deserializer clone. Transport status changes are mirrored here, and an Error while no
 * stop is requested arms a timer that calls Reconnect when auto-reconnect is enabled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common.Utils;
using LorraLin.Common;
using LorraLin.Logging;
using LorraLin.ClientServer.Binary;
using System.Timers;
using Timer = System.Timers.Timer;

namespace LorraLin.ClientServer.Binary
{
    public class BinaryClient : BaseConnector
    {
        /// <summary>
        /// Only a transport passed here gets its status events subscribed; assigning TranspClient
        /// later through its setter does not subscribe to its status changes.
        /// </summary>
        public BinaryClient(ITransportClient transpClient, ILogger logger)
        {
            Logger = logger;
            _transpClient = transpClient;

            if (transpClient != null)
                transpClient.StatusUpdated += OnTranspClientStatusUpdated;
        }

        /// <summary>
        /// Raw login bytes that Start copies into the Logon message; null is passed on as is.
        /// </summary>
        public byte[] Login
        {
            get => _login;
            set => _login = value;
        } byte[] _login;

        /// <summary>
        /// Uses ASCII in both directions, so non-ASCII characters and bytes above 127 come back as
        /// '?', and setting null throws from GetBytes.
        /// </summary>
        public string LoginAscii
        {
            get => _login == null ? null : Encoding.ASCII.GetString(_login);
            set => _login = System.Text.Encoding.ASCII.GetBytes(value);
        }


        /// <summary>
        /// Used as a System.Timers.Timer interval, so it is in milliseconds. The default of -1
        /// disables auto-reconnect, while 0 counts as enabled but makes EnableReconnectTimer create
        /// no timer.
        /// </summary>
        public double AutoReconnectInterval
        {
            get => _autoReconnectInterval;
            set => _autoReconnectInterval = value;
        }
        double _autoReconnectInterval = -1;

        public bool AutoReconnectEnabled
        {
            get => _autoReconnectInterval >= 0;
        }

        /// <summary>
        /// Moves the "BinSet" structured-text callback from the old receiver to the new one, so
        /// BinSet messages reach OnBinSetNessage only from the current receiver.
        /// </summary>
        public BinaryReceiver Receiver
        {
            get => _receiver;
            set
            {
                if (_receiver != null)
                    _receiver.RemoveStructuredTextMessageCallback("BinSet", OnBinSetNessage);

                _receiver = value;

                if(value != null)
                    value.AddStructuredTextMessageCallback("BinSet", OnBinSetNessage);
            }
        }
        BinaryReceiver _receiver;

        public IBinarySender Sender
        {
            get => _sender;
            set => _sender = value;
        }
        IBinarySender _sender;

        public ITransportClient TranspClient
        {
            get => _transpClient;
            set => _transpClient = value;
        }
        protected ITransportClient _transpClient;

        public ILogger Logger
        { 
            get => _logger; 
            set => _logger = value; 
        } ILogger _logger;


        public event Deleg<object> Updated;

        /// <summary>
        /// Starts true so a transport error before the first Start does not arm the reconnect
        /// timer; Start clears it and Stop sets it again.
        /// </summary>
        bool _stopRequested = true;
        Timer _reconnectTimer;

        /// <summary>
        /// Order matters: the serializer is hung on the sender and the deserializer on the receiver
        /// created just before. For a TcpClient transport, incoming data is routed straight to the
        /// receiver's OnDataReceived.
        /// </summary>
        public virtual void InitDefaults()
        {
            var tcp = _transpClient as TcpClient;
            InitDefaultSender();
            InitDefaultSerializer();
            InitDefaultReceiver();
            InitDefaultDeserializer();

            if (tcp != null)
            {
                if (_receiver == null)
                    _logger.Error("BinaryClient.Receiver was not assigned on initialization.");
                
                tcp.DataReceived += _receiver.OnDataReceived;
            }
        }

        public override void Start()
        {
            // Stopped (same value as Disconnected), Connecting and Error are torn down first so
            // the transport is started from a stopped state; a Connected client is not
            // disconnected here.
            var st = Status;
            switch (st)
            {
                case ConnectionStatus.Stopped: // also Disconnected, the same status
                case ConnectionStatus.Connecting:
                case ConnectionStatus.Error:
                    Disconnect();
                    break;
                default:
                    break;
            }


            LastMessage = "Establishing connection";
            SetStatus(ConnectionStatus.Connecting);

            _stopRequested = false;
            _transpClient.Start();

            // Checking status right away in case the the connection failed or some
            // unexpected condition... what is included in the Start() method is usually
            // done in another thread/task. It's less confusing doing a first check to
            // to allow the error to appear very fast, instead of waiting for the next
            // status check... otherwise this could be missed.
            st = _transpClient.Status;

            // Any other transport status, for example Error right after Start, ends here without
            // sending a login, leaving recovery to OnTranspClientStatusUpdated and the reconnect
            // timer.
            switch (st)
            {
                case ConnectionStatus.Connecting:
                case ConnectionStatus.Connected:
                    break;
                default:
                    return;
            }

            // Sending login message...
            LastMessage = "Requesting login";
            NotifyUpdated();

            // Removing before adding keeps exactly one subscription when Start runs repeatedly, so
            // only one first-message check is pending per login.
            Receiver.Message -= OnInitiatorFirstMessage;
            Receiver.Message += OnInitiatorFirstMessage;

            var logon = new Logon() { Login = _login };
            // The reply to this Logon is judged in OnInitiatorFirstMessage, not here.
            Sender.Send(logon);
        }

        /// <summary>
        /// Stops the connection and sends a logout.
        /// </summary>
        public override void Stop()
        {
            // Set before anything else so a transport Error raised while stopping does not re-arm
            // the reconnect timer.
            _stopRequested = true;
            DisableReconnectTimer();

            // The previous status is captured before it is overwritten, because only a fully
            // Connected session gets a Logout; Connecting or Error sessions are just disconnected.
            var lastStatus = Status;
            SetStatus(ConnectionStatus.Stopped);

            if (lastStatus == ConnectionStatus.Connected)
            {
                var logout = new Logout();
                logout.TimeStamp = DateTime.UtcNow;
                Sender.Send(logout);
            }

            Disconnect();
        }

        /// <summary>
        /// Reconnects, sending a new logon.
        /// </summary>
        public void Reconnect()
        {
            // _stopRequested is not touched here; the Start below clears it, so a Reconnect also
            // re-enables auto-reconnect after a Stop.
            SetStatus(ConnectionStatus.Stopped);
            Disconnect();

            // Waits until disconnected...
            Thread.Sleep(1000);
            // When called from the reconnect timer, this runs on the timer's thread-pool thread,
            // including the one-second sleep above.
            Start();
        }

        /// <summary>
        /// Disconnects (with no logout)
        /// </summary>
        public void Disconnect()
        {
            // No Logout is sent, and the status becomes Disconnected whatever the transport
            // reports afterwards.
            _transpClient.Stop();
            SetStatus(ConnectionStatus.Disconnected);
        }

        /// <summary>
        /// Resets client status with no disconnecting.
        /// </summary>
        public void Reset()
        {
            // Fields are copied to locals so the null checks and the Reset calls use the same
            // instances.
            var s = _sender;
            if (s != null && s.Serializer != null)
            {
                s.Serializer.Reset();
            }

            var r = _receiver;
            if (r != null && r.Deserializer != null)
            {
                r.Deserializer.Reset();
            }
        }

        public void OnDataReceived(object sender, DataReceivedArgs e)
        {
            try
            {
                // An empty read carries no data and is ignored.
                if (e.BytesRead == 0)
                {
                    return;
                }


                int pos = 0;

                // Message length in bytes as an unsigned integer...
                var length = VarInt.GetUint(e.Data, ref pos);

                uint msgCode = VarInt.GetUint(e.Data, ref pos);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A second registration for the same code replaces the first; the last one wins.
        /// </summary>
        public void AddMsgHandler(uint msgCode, Action<object, DataReceivedArgs> callback)
        {
            _msgHandlers[msgCode] = callback;
        }
        Dictionary<uint, Action<object, DataReceivedArgs>> _msgHandlers = new Dictionary<uint, Action<object, DataReceivedArgs>>();

        /// <summary>
        /// Largest allowed gap, in milliseconds, since the last received message; a negative value
        /// turns the heartbeat check off.
        /// </summary>
        double _heartbeatReceiveMaxInterval = -1.0;

        /// <summary>
        /// How often, in milliseconds, the receive-heartbeat timer compares the gap: every 5000 ms.
        /// </summary>
        int _receiveHeartbeatCheckInterval = 5 * 1000;

        public event Action<BinaryClient, TimeSpan> HeartbeatNotReceived;

        Timer _heartbeatReceiveTimer = null;
        /// <summary>
        /// Starting at MaxValue makes UtcNow minus it negative, so no alert fires before the first
        /// message arrives.
        /// </summary>
        DateTime _lastHeartbeatReceivedTime = DateTime.MaxValue;
        DateTime _lastHeartbeatSendTime = DateTime.MaxValue;

        /// <summary>
        /// Checks last heartbeat received interval.
        /// </summary>
        void OnHeartbeatReceiveTimer(object sender, ElapsedEventArgs e)
        {
            // Example: with a 30000 ms limit and the last message 45 s ago, dt is 45000 ms, so the
            // event fires with 45 s, and it repeats on each 5 s check until a message arrives.
            TimeSpan dt = DateTime.UtcNow.Subtract(_lastHeartbeatReceivedTime);

            var deleg = HeartbeatNotReceived;
            if (deleg != null)
            {
                if (dt.TotalMilliseconds > _heartbeatReceiveMaxInterval)
                {
                    deleg(this, dt);
                }
            }
        }

        void CheckStartHeartbeatReceiveTimer()
        {
            if (_heartbeatReceiveMaxInterval >= 0)
                EnableHeartbeatReceiveTimer();
            else
                DisableHeartbeatReceiveTimer();
        }

        /// <summary>
        /// Any raw message counts as a heartbeat; only its arrival time is recorded.
        /// </summary>
        void OnMessage_HeartbeatReceive(object sender, string msgString)
        {
            HeartbeatOrMsgReceived();
        }

        void HeartbeatOrMsgReceived()
        {
            _lastHeartbeatReceivedTime = DateTime.UtcNow;
        }

        protected virtual void InitDefaultSender()
        {
            if (Sender != null)
                return;
            
            var s = new BinarySender();
            // The back reference lets the sender reach the receiver's deserializer and the
            // transport's byte sender on each send.
            s.BinaryClient = this;
            Sender = s;
        }

        protected virtual void InitDefaultSerializer()
        {
            if (Sender.Serializer != null)
                return;

            var ser = new BinarySerializer();
            Sender.Serializer = ser;
        }

        protected virtual void InitDefaultReceiver()
        {
            if (Receiver != null)
                return;

            var r = new BinaryReceiver();
            r.BinaryClient = this;
            Receiver = r;
        }

        protected virtual void InitDefaultDeserializer()
        {
            if (Receiver.Deserializer != null)
                return;

            var deser = new BinaryDeserializer();
            Receiver.Deserializer = deser;
            // Reassigning BinaryClient also links a caller-supplied receiver that lacked a
            // deserializer back to this client.
            Receiver.BinaryClient = this;
        }

        protected void NotifyUpdated()
        {
            var deleg = Updated;
            if (deleg != null)
            {
                deleg(this);
            }
        }

        /// <summary>
        /// On Error, the transport's message and exception are copied, reconnect is armed unless a
        /// stop was requested, and the heartbeat check stops. Connected from the transport is not
        /// mirrored, because this client becomes Connected only when the Logon reply arrives.
        /// </summary>
        void OnTranspClientStatusUpdated(IConnector sender, ConnectionStatus status)
        {
            var tc = _transpClient;
            if (status == ConnectionStatus.Error)
            {
                _lastMessage = tc.LastMessage;
                LastException = tc.LastException;

                if(AutoReconnectEnabled && ! _stopRequested)
                {
                    EnableReconnectTimer();
                }

                DisableHeartbeatReceiveTimer();
            }

            switch (status)
            {
                case ConnectionStatus.Disconnected:
                case ConnectionStatus.Connecting:
                case ConnectionStatus.Error:
                    SetStatus(status);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// The timer is created once with the interval current at that moment and then reused.
        /// System.Timers.Timer repeats by default, so it keeps firing until DisableReconnectTimer
        /// runs from Stop or from OnReconnectTimer seeing Connected.
        /// </summary>
        void EnableReconnectTimer()
        {
            Logger.Trace("BinaryClient.EnableReconnectTimer()");

            if (_reconnectTimer == null && _autoReconnectInterval > 0)
            {
                _reconnectTimer = new Timer(_autoReconnectInterval);
                _reconnectTimer.Elapsed += OnReconnectTimer;
            }

            if(_reconnectTimer != null)
                _reconnectTimer.Start();
        }

        /// <summary>
        /// Dropping the instance makes the next EnableReconnectTimer build a new timer with the
        /// current AutoReconnectInterval.
        /// </summary>
        void DisableReconnectTimer()
        {
            Logger.Trace("EFFixClient.DisableReconnectTimer()");

            if (_reconnectTimer != null)
            {
                _reconnectTimer.Elapsed -= OnReconnectTimer;
                _reconnectTimer.Stop();
                _reconnectTimer = null;
            }
        }

        void EnableHeartbeatReceiveTimer()
        {
            Logger.Trace("EFFixClient - EnableHeartbeatReceiveTimer()");

            if (_heartbeatReceiveMaxInterval < 0)
            {
                DisableHeartbeatReceiveTimer();
                return;
            }

            _heartbeatReceiveTimer = new Timer();
            _heartbeatReceiveTimer.Interval = _receiveHeartbeatCheckInterval;
            _heartbeatReceiveTimer.Start();

            // Removing before adding keeps a single subscription of each handler when the check is
            // re-enabled.
            _heartbeatReceiveTimer.Elapsed -= OnHeartbeatReceiveTimer;
            Receiver.RawMessage -= OnMessage_HeartbeatReceive;

            _heartbeatReceiveTimer.Elapsed += OnHeartbeatReceiveTimer;
            Receiver.RawMessage += OnMessage_HeartbeatReceive;

            Logger.Trace("EFFixClient[{0}] receive heartbeat timer ENABLED", Name);
        }

        void DisableHeartbeatReceiveTimer()
        {
            Logger.Trace("EFFixClient - DisableHeartbeatReceiveTimer()");

            if (_heartbeatReceiveTimer != null)
            {
                _heartbeatReceiveTimer.Elapsed -= OnHeartbeatReceiveTimer;
                _heartbeatReceiveTimer.Stop();
                Logger.Trace("EFFixClient[{0}] receive heartbeat timer DISABLED", Name);
            }

            _heartbeatReceiveTimer = null;
            // Unhooking the raw-message handler stops recording arrival times while the check is
            // off.
            Receiver.RawMessage -= OnMessage_HeartbeatReceive;
        }

        void OnReconnectTimer(object sender, ElapsedEventArgs e)
        {
            // Connecting only logs a warning, since break leaves just the switch and Reconnect
            // still runs below. Connected stops the timer without reconnecting, and every other
            // status reconnects.
            switch (Status)
            {
                case ConnectionStatus.Connecting:
                    Logger.Warning("Reconnect timer was called with EFFixClient already trying to reconnect");
                    break;

                case ConnectionStatus.Connected:
                    DisableReconnectTimer();
                    return;
            }

            Logger.Info("Reconnecting {1} after {0} of connection error ({2}).",
                _reconnectTimer != null ? Common.Print.PrintTimeInMiliseconds(_reconnectTimer.Interval) : "?",
                Name,
                _lastException);

            Reconnect();
        }

        void OnInitiatorFirstMessage(object sender, IMessage msg)
        {
            // Unsubscribing first means only the very first message after the Logon is judged. A
            // Logon reply yields Connected, while a Logout or anything else disconnects without
            // sending a Logout.
            Receiver.Message -= OnInitiatorFirstMessage;

            switch (msg.MsgType)
            {
                case MsgType.Logon:
                    SetStatus(ConnectionStatus.Connected);
                    break;

                case MsgType.Logout:
                    _logger.Info("Received logout request. Disconnecting.");
                    Disconnect();
                    break;

                default:
                    _logger.Info("Received an invalid msg '{0}'. Disconnecting.", msg.MsgType);
                    Disconnect();
                    break;
            }
        }

        /// <summary>
        /// Forwards BinSet messages to the current receiver's deserializer; if the receiver or its
        /// deserializer is missing, the message is logged as an error and dropped.
        /// </summary>
        void OnBinSetNessage(object sender, StructuredTextNessage msg)
        {
            var rec = Receiver;
            if(rec == null)
            {
                if (_logger != null)
                    _logger.Error("BinaryClient[{0}] has no Receiver assigend while receiving 'BinSet' StructuredTextNessage.", Name);

                return;
            }

            var des = rec.Deserializer;
            if (des == null)
            {
                if (_logger != null)
                    _logger.Error("BinaryClient[{0}] has no Deserializer assigend while receiving 'BinSet' StructuredTextNessage.", Name);

                return;
            }

            des.OnBinSetMessage(sender, msg);
        }


    }

}
