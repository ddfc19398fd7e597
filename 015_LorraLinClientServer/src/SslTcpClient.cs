using System;
using System.Diagnostics;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.ClientServer
{
	/// <summary>
	/// A client that supports SSL
	/// </summary>
	public class SslTcpClient : TcpClient, ISslClient
	{
		private SslStream _sslStream;
		private SslStream _sslStreamServer;
		private string _certificate = "";
		private X509Certificate2 _serverCertificate;
		private bool _isSslClient;
		private bool _isSslServer;
		private FileInfo _fileInfo = new FileInfo("last_server.pfx");
		private static string ServerName = "localhost";

		public SslStream DotNetSslStream
		{
			get { return _sslStream; }
			set { _sslStream = value; }
		}

		public SslStream DotNetSslStreamServer
		{
			get { return _sslStreamServer; }
			set { _sslStreamServer = value; }
		}

		/// <summary>
		/// Server-side certificate
		/// </summary>
		public string Certificate { get { return _certificate; } }

		public X509Certificate2 ServerCertificate
		{
			get { return _serverCertificate; }
			set { _serverCertificate = value; }
		}

		public 	bool IsClient { get; set; }
		public bool IsServer { get; set; }

		/// <summary>
		/// Constructor
		/// </summary>
		public SslTcpClient() : this(null/* Not connected*/, ConnectionStatus.Stopped)
		{
			// The certificate is read from a fixed relative file name, so it resolves against the
			// process working directory; when the file is absent the instance stays usable but has
			// no server certificate.
			if (!_fileInfo.Exists)
			{
				var serverKey = _fileInfo.DirectoryName;
				if (serverKey == null)
					Log.CriticalError("Certificate not found at '{0}'", serverKey);
				return;
			}

			_certificate = _fileInfo.FullName;
			_serverCertificate = new X509Certificate2(_certificate, "<certificate-password>");
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tcpClient"></param>
		public SslTcpClient(System.Net.Sockets.TcpClient tcpClient) : base(tcpClient, ConnectionStatus.Started)
		{

			if (!_fileInfo.Exists)
			{
				var serverKey = _fileInfo.DirectoryName;
				_certificate = serverKey;
				if (serverKey == null)
					Log.CriticalError("Certificate not found at '{0}'", serverKey);
				return;
			}

			_certificate = _fileInfo.FullName;
			_serverCertificate = new X509Certificate2(_certificate, "<certificate-password>");
		}

		public SslTcpClient(System.Net.Sockets.TcpClient tcpClient, ConnectionStatus status) :
			base(tcpClient, status)
		{
			// The base sender is cleared before this instance takes over sending, so all outgoing
			// bytes pass through the SSL wrapper instead of the raw socket.
			base.ByteSender = null;
			Sender = this;
			ByteSender = new ByteSenderSsl(this);

		}

		/// <summary>
		/// Returns the server certificate
		/// </summary>
		public X509Certificate GetServerCertificate()
		{
			return _serverCertificate;
		}

		public override async void Start()
		{
			base.Start();
		}

		public SslStream GetSslClientStream()
		{
			RemoteCertificateValidationCallback validateServerCertificate = delegate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
			{
				if (errors == SslPolicyErrors.None)
					return true;
				// Only when the platform reports a policy error does this fall back to accepting a
				// peer whose certificate hash equals the locally loaded certificate; with no local
				// certificate, any policy error rejects the peer.
				return cert != null && _serverCertificate != null && cert.GetCertHashString() == _serverCertificate.GetCertHashString();
			};

			_sslStream = new SslStream(DotNetTcpClient.GetStream(), false,
				new RemoteCertificateValidationCallback(validateServerCertificate), null);

			return _sslStream;
		}

		/// <summary>
		/// Starts the SSL for client side
		/// </summary>
		public void AuthenticateAsClient()
		{
			if(DotNetTcpClient==null)
				return;

			RemoteCertificateValidationCallback validateServerCertificate = delegate (object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
			{
				if (errors == SslPolicyErrors.None)
					return true;
				return cert != null && _serverCertificate != null && cert.GetCertHashString() == _serverCertificate.GetCertHashString();
			};

			_sslStream = new SslStream(DotNetTcpClient.GetStream(), false,
				new RemoteCertificateValidationCallback(validateServerCertificate), null);

			// The host name passed here is the fixed ServerName and is checked against the server
			// certificate, and the handshake is limited to TLS 1.2 with no revocation check. The
			// loaded certificate goes as the client certificate; with none loaded the list is empty.
			_sslStream.AuthenticateAsClient(ServerName, _serverCertificate != null ? new X509CertificateCollection(new X509Certificate2[] { _serverCertificate }) : new X509CertificateCollection(), SslProtocols.Tls12, false);

		}

		/// <summary>
		/// Starts the SSL for server side
		/// </summary>
		public void AuthenticateAsServer()
		{
			if(DotNetTcpClient==null)
				return;

			// No validation callback is supplied, and no client certificate is requested in the
			// next call, so clients are not authenticated.
			_sslStream = new SslStream(DotNetTcpClient.GetStream(), false);
			// The handshake requires _serverCertificate to have been loaded by a constructor;
			// without it there is nothing to present to the client.
			_sslStream.AuthenticateAsServer(_serverCertificate, clientCertificateRequired: false, enabledSslProtocols: SslProtocols.Tls12, checkCertificateRevocation: false);

		}

		/// <summary>
		/// Overrides the main stream receive, because we are now working with
		/// an SSL stream
		/// </summary>
		public override int Receive(object sender, byte[] buffer)
		{
			// A missing SSL stream is treated the same as a dropped socket: the connection is
			// marked as errored and zero bytes are reported.
			if (DotNetSslStream == null || !DotNetTcpClient.Connected)
			{
				LastMessage = "TCP disconnected";
				DisconnectInternal(ConnectionStatus.Error);
				return 0;
			}

			var count = 0;
			var timer = Stopwatch.StartNew();
			{
				try
				{
					if (UseNetworkStream)
					{
						ThreadTracker.StartWait("TcpClient.NetworkStream.Read() ");
						if (DotNetSslStream != null)
						{
							try
							{
								// Exceptions thrown by the read (a broken connection or a TLS
								// error) are logged here and, as in the handlers below, end the
								// connection with Error, unless Stop broke the read off (it has
								// already let go of the socket); count stays 0.
								count = DotNetSslStream.Read(buffer, 0, buffer.Length);
							}
							catch (Exception ex)
							{
								Log.Info(ex.ToString());
								_lastMessage = ex.Message;
								_lastException = ex;
								if (DotNetTcpClient != null) DisconnectInternal(ConnectionStatus.Error);
							}
						}
					}
				}
				catch (IOException ex)
				{
					_lastMessage = ex.Message;
					_lastException = ex;
					// this is the normal way that we notice a broken connection when using synchronous receives
					DisconnectInternal(ConnectionStatus.Error);
					ThreadTracker.EndWait();
					return 0;

				}
				catch (InvalidOperationException ex)
				{
					_lastMessage = ex.Message;
					_lastException = ex;
					ThreadTracker.EndWait();
					DisconnectInternal(ConnectionStatus.Error);
					return 0;
				}

				// Every path that leaves the try must end the wait, so each catch calls EndWait
				// before returning.
				ThreadTracker.EndWait();

			}

			// record some stats
			var ticks = timer.ElapsedTicks;
			// Elapsed time is added in Stopwatch ticks, whose length depends on
			// Stopwatch.Frequency, not in TimeSpan ticks.
			TotalTimeWaiting += ticks;

			return count;
		}

		public override IAsyncResult BeginReceive(byte[] buffer, AsyncCallback callback, object state)
		{
			if (DotNetSslStream == null)
				return null;

			IAsyncResult result;
			{
				if (UseNetworkStream)
				{
					if (DotNetSslStream != null)
					{
						result = DotNetSslStream.BeginRead(buffer, 0, buffer.Length, callback, state);
					}
					else
						result = null;
				}
				else
				{
					// When the network stream is not in use this reads the raw socket, which
					// bypasses TLS and returns the encrypted bytes.
					result = DotNetTcpClient.Client.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, callback, state);
				}

			}

			return result;
		}

		public override int EndReceive(IAsyncResult ar)
		{
			int read;
			try
			{
				if (DotNetSslStream == null)
					return 0;

				{
					if (UseNetworkStream)
					{
						if (DotNetSslStream != null)
						{
							read = DotNetSslStream.EndRead(ar);
						}
						else
							read = 0;
						
					}
					else
					{
						// The raw-socket completion is taken under SyncRoot, while the SSL stream
						// path completes without the lock.
						using (Safe.Lock(SyncRoot))
						{
							read = DotNetTcpClient.Client.EndReceive(ar);
						}
					}
				}
			}
			catch (InvalidOperationException ex)
			{
				_lastMessage = ex.Message;
				_lastException = ex;
				DisconnectInternal(ConnectionStatus.Error);
				return 0;
			}
			catch (Exception ex)
			{
				_lastMessage = ex.Message;
				_lastException = ex;
				DisconnectInternal(ConnectionStatus.Error);
				Log.Exception("Error ending async receive at {0}", ex, NameCallback(this));
				return 0;
			}

			return read;
		}
	}
}
