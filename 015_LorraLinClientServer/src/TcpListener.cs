using System;
using System.Net.Sockets;
using System.Net;
using LorraLin.Logging;
using LorraLin.Common.Utils;

namespace LorraLin.ClientServer
{
	/// <summary>
	/// Class implementing ClientServer.IListener to listen to Tcp connections.
	/// </summary>
	public class TcpListener : IListener, IConnector
	{
		#region Private fields

		private         ConnectionStatus                    _status;
		private         System.Net.Sockets.TcpListener      _tcpListener;
		private         string                              _lastMessage;
		/// <summary>
		/// -1 marks the port as not configured yet; Start() refuses any negative port and logs an
		/// error instead of opening one.
		/// </summary>
		private			int									_port						= -1;
		/// <summary>
		/// double.MaxValue means automatic reopening is off; Start() compares against exactly this
		/// value before it schedules a retry.
		/// </summary>
		private			double								_autoReopenTime				= double.MaxValue;
		private         string	                            _name;
		private         ITcpReceiver                        _tcpReceiver;

		#endregion

		#region Constructors
		
		/// <summary>
		/// Create a TcpListener without a native .net listener. Set <see cref="Port"/> before calling Start().
		/// </summary>
        public TcpListener()
        {
			// With no native listener, ActivePort falls back to Port, so the first Start() creates
			// the listener when Port is zero or more.
			_tcpListener = null;
        }
        
        /// <summary>
        /// Create a TcpListener with the given port number and listening on the given address. 
        /// </summary>
        /// <param name="localaddr">Local address to listen on.</param>
        /// <param name="port">Local port to listen on.</param>
		public TcpListener(IPAddress localaddr, int port)
		{
			_port		    = port;
			_tcpListener    = new System.Net.Sockets.TcpListener(localaddr, port);        
		}
		
		#endregion Constructors

		#region Events

        public event Deleg<IConnector, ConnectionStatus> StatusUpdated;

		#endregion Events

        #region Properties

		/// <summary>
		/// Get/Set port to be used as local endpoint port. Will be used when calling Start() if unchanged. Use <see cref="ActivePort"/> to get the port that is currently bound.
		/// </summary>
		public int Port
		{
			get { return _port; }
			set { _port = value; }
		}
        
		/// <summary>
		/// Get the port that the socket is currently bound to. Returns <see cref="Port"/> if currently not bound.
		/// </summary>
		public int ActivePort
		{
			get
			{
				IPEndPoint ipEndPoint		= IPEndPoint;
				return ipEndPoint != null ? ipEndPoint.Port : Port;
			}
		}

		/// <summary>
		/// Get the IP-address of the local IP endpoint. Returns null if currently not bound.
		/// </summary>
		public IPAddress LocalAddr
		{
			get
			{
				IPEndPoint ipEndPoint		= IPEndPoint;
				return ipEndPoint != null ? ipEndPoint.Address : null;
			}
		}

		/// <summary>
		/// Get the local IP endpoint that the client is connected to. Returns null if currently not bound.
		/// </summary>
		public IPEndPoint IPEndPoint
		{
			get
			{
				// The field is read once into a local, so a concurrent SetIpAndPort cannot swap
				// the listener between the null check and the cast.
				System.Net.Sockets.TcpListener tcpListener	= _tcpListener;
				if (tcpListener == null || tcpListener.LocalEndpoint == null)
					return null;

				var ipEndPoint	= tcpListener.LocalEndpoint as IPEndPoint;
				if (ipEndPoint == null)
					Log.Error("TcpListener.LocalEndpoint can't be cast to IPEndPoint from '{0}'", tcpListener.LocalEndpoint.GetType().FullName);
				return ipEndPoint;
			}
		}

		/// <summary>
		/// Time in seconds between automatic reopen attempts if connection errors occur.
		/// </summary>
		public double AutoReopenTime
		{
			get { return _autoReopenTime; }
			set { _autoReopenTime = value; }
		}

		/// <summary>
		/// Get/Set the native .net TcpListener used to accept connections.
		/// </summary>
		public System.Net.Sockets.TcpListener _TcpListener
		{
			get { return _tcpListener; }
			set { _tcpListener = value; }
		}

		#endregion Properties

        #region IListener Members

		/// <summary>
		/// Status of the Listener that is currently accepting new connections. Not to be confused with the <see cref="TcpClient.Status"/>
		/// property for actual connections. 
		/// 
		/// Status read from the TcpListener is:
		/// - TcpListener.Status==ConnectionStatus.Stopped        : NOT accepting new connections
		/// - TcpListener.Status==ConnectionStatus.Starting       : BeginAccepting new connections
		/// - TcpListener.Status==ConnectionStatus.Started        : IS accepting new connections
		/// - TcpListener.Status==ConnectionStatus.Stopping       : EndAccepting new connections
		/// - TcpListener.Status==ConnectionStatus.Error          : Some internal error, not accepting new connections.
		/// </summary>
		public ConnectionStatus	Status
		{
			get { return _status; }
			// Status changes only through SetState, so every change also raises StatusUpdated.
			set { throw new NotSupportedException("Setting TcpListener Status directly is not allowed."); }
		}

        public virtual bool HasWarnings { get { return false; } }

		public ITcpReceiver TcpReceiver
		{
			get { return _tcpReceiver; }
			set { _tcpReceiver = value; }
		}

		/// <summary>
		/// Accept incoming connection
		/// </summary>
		public ITransportClient Accept()
		{
			// This blocks until a client connects, and it throws if the native listener was never
			// created or started.
			TcpClient tcpClient		    = new TcpClient(_tcpListener.AcceptTcpClient());
			return tcpClient;
		}

		/// <summary>
		/// Asynchronously accept incoming connection.
		/// </summary>
		/// <param name="callback">Function delegate called after connection is accepted/successful.</param>
		/// <param name="state">Data object passed to <paramref name="callback"/>.</param>
		/// <returns>IAsyncResult</returns>
		public IAsyncResult BeginAccept(AsyncCallback callback, Object state)
		{
			IAsyncResult			asyncResult		= _tcpListener.BeginAcceptTcpClient(callback, state);
			return asyncResult;
		}

		///<summary>
		/// Asynchronously complete the accepting of a connection started with <see cref="BeginAccept"/>.
		/// 
		/// Will return null of Status is Stopped before BeginAccept() is successfully completed.
		/// 
		/// Can be overriden to provide additional functionality like setting Disposer etc.
		///</summary>
		///<param name="asyncResult">The AsynchResult returned from Begin_Accept()</param>
		/// <returns>Client connection, null if connection could not successfully be established.</returns>
		public virtual ITransportClient EndAccept(IAsyncResult asyncResult)
		{
			// Ignore accepts after Server has been stopped. Don't report errors either since this just that the async-accepting operation gets cancelled.
			if (Status == ConnectionStatus.Stopped)
				return null;
			
			System.Net.Sockets.TcpClient    tcpClient;
			try
			{
				tcpClient						= _tcpListener.EndAcceptTcpClient(asyncResult);
			}
			catch (Exception)
			{
				// Any accept failure, such as the socket closing while an accept is pending, gives
				// null rather than an exception.
				return null;
			}

			TcpClient client = new TcpClient(tcpClient);
			// For an IPv6 endpoint such as "[::1]:5000" this cuts at the first colon and yields
			// "[", but the AddressSource still gets the full IPAddress.
			string s = RemovePort(tcpClient.Client.RemoteEndPoint.ToString());
			IPEndPoint ipEndPoint = tcpClient.Client.RemoteEndPoint as IPEndPoint;
			if (ipEndPoint != null)
			{
				client.AddressSource = new LorraLin.ClientServer.AddressSource(ipEndPoint.Address, s, ipEndPoint.Port);
			}

			return client;
		}

		/// <summary>
		/// The cast throws unless the client is this library's TcpClient, which Accept and
		/// EndAccept always return.
		/// </summary>
		public void EnableReceive(ITransportClient client)
		{
			((TcpClient)client).TcpReceiver = _tcpReceiver;
		}

        /// <summary>
        /// Human readable address, usually in the form  "network interface (...) port: pppp"  or just "port: pppp"
        /// </summary>
        public string		        Address
		{
			get
			{
				var    b                = new SeparatorStringBuilder(" ");
			    var endPoint = _tcpListener.LocalEndpoint as IPEndPoint;
			    // The interface is named only when bound to a specific address; on IPAddress.Any
			    // the text is just "port: pppp".
			    if (endPoint == null || !IPAddress.Any.Equals(endPoint.Address))
                {
                    b.AppendFormat("network interface: {0}", _tcpListener.LocalEndpoint);
                }
                b.AppendFormat("port: {0}", _port);
                return b.ToString();
			}
		}
		
        /// <summary>
		/// Start listening.
		/// </summary>
		public void Start()
		{
			// Starting is raised before validation, so an invalid port returns with the status
			// left at Starting rather than Error.
			SetState(ConnectionStatus.Starting);
            try
            {
                if (Port < 0)
                {
                    Log.Error("Invalid Port '{0}' when starting ClientServer.TcpListener.", Port);
                    return;
                }
                
                // A listener bound to a different port, or no listener at all, is replaced, and it
                // always binds to IPAddress.Any even if a specific address was set earlier.
                if (ActivePort != Port)     // If the currently bound port is different from the configured port...
                    SetIpAndPort(IPAddress.Any, Port);  // Create a new .net TcpListener and TcpSocket with the configured port
                
				_tcpListener.Start();
				
				Log.Trace(".net TcpListener started (IsBound={0} LocalEndPoint={1} AutoReopenTime={2})", _tcpListener.Server.IsBound, _tcpListener.Server.LocalEndPoint, AutoReopenTime);
            }
            catch (Exception ex)
            {
                _lastMessage = ex.ToString();
                SetState(ConnectionStatus.Error);

                // With AutoReopenTime 30, OnReconnect runs once after 30 s; if that Start() fails
                // too, it schedules the next attempt, so retries continue until one succeeds.
                var sec = _autoReopenTime;
                string text;
                if (sec != Double.MaxValue)
                    text = string.Format("Will try to reopen automatically in {0} s", sec);
                else
                    text = "Auto retry is DISABLED";
                Log.Error("Listening port could not be opened (IsBound={0} LocalEndPoint={1} Port={4} Name={5}). {3}: {2}", _tcpListener.Server.IsBound, _tcpListener.Server.LocalEndPoint, _lastMessage, text, _port, _name);

                if (sec != Double.MaxValue)
					Utils.CommonScheduler.Scheduler.AddSeconds(sec, OnReconnect, sec);
                return;
            }
			SetState(ConnectionStatus.Started);
		}

        /// <summary>
        /// Stop listening.
        /// </summary>
        public void Stop()
        {
			// _tcpListener.Stop() does not raise StatusUpdated, so handlers see Stopping before
			// the socket closes and Stopped after.
			SetState(ConnectionStatus.Stopping);
            if (_tcpListener != null)
            {
                _tcpListener.Stop();
                Log.Trace(".net TcpListener stopped (LastMessage={0})", _lastMessage);
            }
            SetState(ConnectionStatus.Stopped);
        }

        public string		        Name
		{
			get 
			{ 
                if (string.IsNullOrEmpty(_name))
				    return string.Format("TcpListener (port: {0})", Port);
                return string.Format("TcpListener (port: {0} name: {1})", Port, _name);
			}
			set
			{
				_name = value;
			}
		}

		public string				LastMessage	{ get { return _lastMessage;	} set { _lastMessage = value;	} }

		public bool IsStoppedOrError
		{
			get
			{
				ConnectionStatus status = Status;
				return status == ConnectionStatus.Stopped || status == ConnectionStatus.Error;
			}
		}

		#endregion IConnector Members

        #region public methods
        
		/// <summary>
		/// Configures a new native .net TcpListener which might replace the one created previously.
		/// The new .net TcpListener is what will be used to accept connections.
		/// Should only be called when connection is in stopped state.
		/// </summary>
		public void SetIpAndPort(IPAddress localaddr, int port)
		{
			_port			            = port;
			_tcpListener	            = new System.Net.Sockets.TcpListener(localaddr, port);
		}
		
		/// <summary>
        /// Create a readable string representation of the TCP listener.
        /// </summary>
        public override string				ToString()
        {
            return "TcpListener (port: " + _port + ")";
        }
		#endregion public methods

		#region event handlers

		#endregion event handlers
		
		#region protected methods
		
		protected string RemovePort(string address)
		{
			int i = address.IndexOf(':');
			if (i == -1)
			{
				return address;
			}
			return address.Substring(0, i);
		} 
#endregion protected methods

		#region private methods

		private void SetState(ConnectionStatus status)
        {
	        _status = status;

	        var updateEvent = StatusUpdated;
	        // The handler is copied first so an unsubscribe on another thread between the null
	        // check and the call cannot cause a NullReferenceException.
	        updateEvent?.Invoke(this, status);
        }

		private void OnReconnect(object sender, object userData)
		{
			// userData is the delay that was scheduled, boxed as a double, so the unboxing cast
			// must stay double.
			var sec = (double)userData;
			Log.Info("Reconnecting after {0} s of error to {1}:{2}", sec, Address, Port);
			// Stop and Start are guarded separately so that a failing Stop still lets Start try to
			// reopen the port.
			try
			{
				Stop();
			}
			catch (Exception ex)
			{
				Log.Exception("Unexpected error stopping TcpListener", ex);
			}
			try
			{
				Start();
			}
			catch (Exception ex)
			{
				Log.Exception("Unexpected error starting TcpListener", ex);
			}
		}
#endregion private methods
	}
}
