using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using LorraLin.ClientServer;
using static LorraLin.Tests.LorraLinFixText.FixSessionTests;
using Xunit;

namespace LorraLin.Tests.LorraLinClientServer
{
	[Collection("LorraLin.Fix")]
	public class TransportTests
	{
		/// <summary>
		/// One Start whose first address refuses goes on to the next address and is Started there (it stopped at
		/// Error, still marked as starting, so the next Start threw).
		/// </summary>
		[Fact]
		public void ClientMovesToTheNextAddressAfterAFailedConnectAndSendsThere()
		{
			int deadPort = FreePort(), livePort = FreePort();
			var listener = new TcpListener(IPAddress.Loopback, livePort);
			listener.Start();
			var received = new StringBuilder();
			var gotData = new ManualResetEventSlim();
			listener.BeginAccept(ar =>
			{
				var accepted = (TcpClient)listener.EndAccept(ar);
				accepted.DataReceived += (s, e) => { received.Append(Encoding.ASCII.GetString(e.Data, 0, e.BytesRead)); gotData.Set(); };
				accepted.TcpReceiver = new TcpReceivePoll { ThreadType = ThreadTypes.AutoStartAndStop };
			}, null);

			var client = new TcpClient
			{
				Address = "127.0.0.1:" + deadPort + ",127.0.0.1:" + livePort,
				TcpReceiver = new TcpReceivePoll { ThreadType = ThreadTypes.AutoStartAndStop },
			};
			var statuses = new List<ConnectionStatus>();
			client.StatusUpdated += (c, status) => { lock (statuses) statuses.Add(status); };
			try
			{
				client.Start();
				Assert.Equal(ConnectionStatus.Started, client.Status);
				byte[] hello = Encoding.ASCII.GetBytes("hello");
				client.ByteSender.Send(hello, 0, hello.Length);
				Assert.True(gotData.Wait(5000));
				Assert.Equal("hello", received.ToString());

				client.Stop();
				Assert.Equal(ConnectionStatus.Stopped, client.Status);
				// The receiver thread may still report while the list is read.
				ConnectionStatus[] seen;
				lock (statuses) seen = statuses.ToArray();
				Assert.Equal(new[] { ConnectionStatus.Starting, ConnectionStatus.Error }, new[] { seen[0], seen[1] });
				Assert.Contains(ConnectionStatus.Started, seen);
			}
			finally
			{
				client.Stop();
				listener.Stop();
			}
		}

		/// <summary>
		/// An address given without its port cannot be connected: Start ends in Error, and may be called again
		/// (it went on to report Started with no connection).
		/// </summary>
		[Fact]
		public void ClientGivenAnAddressWithoutPortEndsInErrorNotStarted()
		{
			var client = new TcpClient { Address = "127.0.0.1", TcpReceiver = new TcpReceivePoll { ThreadType = ThreadTypes.AutoStartAndStop } };
			try
			{
				client.Start();
				Assert.Equal(ConnectionStatus.Error, client.Status);
				client.Start();
				Assert.Equal(ConnectionStatus.Error, client.Status);
			}
			finally
			{
				client.Stop();
			}
		}

		/// <summary>
		/// A non-blocking client learns how its connect ended in the socket's callback: a refused one ends in
		/// Error with the refusal (it was taken as connected), a good one is Started and sends.
		/// </summary>
		[Fact]
		public void NonBlockingClientEndsARefusedConnectInErrorAndSendsOnAGoodOne()
		{
			int deadPort = FreePort();
			var server = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			server.Start();
			var refused = new TcpClient { Address = "127.0.0.1:" + deadPort, BlockingSocket = false, TcpReceiver = new TcpReceivePoll { ThreadType = ThreadTypes.AutoStartAndStop } };
			var client = new TcpClient { Address = "127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port, BlockingSocket = false, TcpReceiver = new TcpReceivePoll { ThreadType = ThreadTypes.AutoStartAndStop } };
			try
			{
				refused.Start();
				Assert.True(SpinWait.SpinUntil(() => refused.Status == ConnectionStatus.Error, 5000), refused.Status.ToString());
				Thread.Sleep(300);
				Assert.Equal(ConnectionStatus.Error, refused.Status);
				Assert.StartsWith("ConnectionRefused", refused.LastMessage);

				client.Start();
				Assert.True(SpinWait.SpinUntil(() => client.Status == ConnectionStatus.Started, 5000), client.Status.ToString());
				using (var accepted = server.AcceptTcpClient())
				{
					byte[] hello = Encoding.ASCII.GetBytes("hello");
					client.ByteSender.Send(hello, 0, hello.Length);
					accepted.ReceiveTimeout = 5000;
					var buffer = new byte[16];
					Assert.Equal("hello", Encoding.ASCII.GetString(buffer, 0, accepted.GetStream().Read(buffer, 0, buffer.Length)));
				}
			}
			finally
			{
				refused.Stop();
				client.Stop();
				server.Stop();
			}
		}

		/// <summary>
		/// A client started again without a stop gets a new socket while the old one stays open (as a logon to
		/// another address does): what still comes on the old socket is no data of the new connection (taken as
		/// such, it also started a second receive on the new socket, and the two filled the same buffers).
		/// </summary>
		[Fact]
		public void ADualReceiverClientStartedAgainReadsOnlyItsNewSocket()
		{
			var server = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			server.Start();
			var received = new StringBuilder();
			var gotData = new ManualResetEventSlim();
			var client = new TcpClient
			{
				Address = "127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port,
				TcpReceiver = new DualAsyncTcpReceiver { ThreadType = ThreadTypes.LongLived },
			};
			client.DataReceived += (s, e) => { lock (received) received.Append(Encoding.ASCII.GetString(e.Data, 0, e.BytesRead)); gotData.Set(); };
			try
			{
				client.Start();
				using (var first = server.AcceptTcpClient())
				{
					client.Start();
					using (var second = server.AcceptTcpClient())
					{
						first.GetStream().Write(Encoding.ASCII.GetBytes("old"), 0, 3);
						Thread.Sleep(300);
						second.GetStream().Write(Encoding.ASCII.GetBytes("new"), 0, 3);
						Assert.True(gotData.Wait(5000));
						Thread.Sleep(300);
						lock (received) Assert.Equal("new", received.ToString());
					}
				}
			}
			finally
			{
				client.Stop();
				server.Stop();
			}
		}

		/// <summary>
		/// A connection on which nothing comes until the receive timeout (five minutes, here shortened) ends in Error,
		/// reading through the socket (the socket's exception escaped Receive) and through the network stream (the
		/// failure was only logged, and the client stayed Started).
		/// </summary>
		[Fact]
		public void AnIdleClientWhoseReceiveTimesOutEndsInError()
		{
			foreach (bool useNetworkStream in new[] { false, true })
			{
				var server = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
				server.Start();
				var socket = new System.Net.Sockets.TcpClient();
				socket.Connect(IPAddress.Loopback, ((IPEndPoint)server.LocalEndpoint).Port);
				var client = new TcpClient(socket) { UseNetworkStream = useNetworkStream };
				socket.Client.ReceiveTimeout = 200;
				try
				{
					Assert.Equal(0, client.Receive(null, new byte[16]));
					Assert.Equal(ConnectionStatus.Error, client.Status);
				}
				finally
				{
					client.Stop();
					server.Stop();
				}
			}
		}

		/// <summary>
		/// A TLS client whose stream is already closed: the write that cannot be started disconnects the client
		/// with Error and keeps the failure in LastException (it went only to the console, and the client stayed
		/// Started).
		/// </summary>
		[Fact]
		public void TlsSendOnAClosedStreamEndsTheClientInError()
		{
			var server = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			server.Start();
			var socket = new System.Net.Sockets.TcpClient();
			socket.Connect(IPAddress.Loopback, ((IPEndPoint)server.LocalEndpoint).Port);
			var client = new SslTcpClient(socket, ConnectionStatus.Started);
			client.DotNetSslStream = new System.Net.Security.SslStream(socket.GetStream());
			client.DotNetSslStream.Dispose();
			try
			{
				byte[] hello = Encoding.ASCII.GetBytes("hello");
				client.ByteSender.Send(hello, 0, hello.Length);
				Assert.Equal(ConnectionStatus.Error, client.Status);
				Assert.NotNull(client.LastException);
			}
			finally
			{
				client.Stop();
				server.Stop();
			}
		}

		/// <summary>
		/// A TLS client whose read fails on a record that is not TLS (the peer wrote past the TLS layer): the client ends
		/// in Error with the failure in LastException (the failure was only logged, and the client stayed Started).
		/// </summary>
		[Fact]
		public void TlsReadThatFailsEndsTheClientInError()
		{
			TlsPair((client, server) =>
			{
				server.DotNetTcpClient.GetStream().Write(Encoding.ASCII.GetBytes("hello"), 0, 5);
				Assert.Equal(0, client.Receive(null, new byte[16]));
				Assert.Equal(ConnectionStatus.Error, client.Status);
				Assert.NotNull(client.LastException);
			});
		}

		/// <summary>
		/// A TLS client reading into a buffer at an offset gets the plain text through the TLS stream (it read the
		/// encrypted bytes from the socket's stream, which the TLS stream then could not end).
		/// </summary>
		[Fact]
		public void TlsReadAtAnOffsetGetsThePlainText()
		{
			TlsPair((client, server) =>
			{
				server.DotNetSslStream.Write(Encoding.ASCII.GetBytes("hello"), 0, 5);
				var buffer = new byte[16];
				int read = client.EndReceive(client.BeginReceive(buffer, 3, 13, null, null));
				Assert.Equal("hello", Encoding.ASCII.GetString(buffer, 3, read));
			});
		}

		/// <summary>A self-signed certificate for localhost (RSA 1024, no password), valid until 2126.</summary>
		const string TestCertificate = "MIIFxwIBAzCCBY0GCSqGSIb3DQEHAaCCBX4EggV6MIIFdjCCAnUGCSqGSIb3DQEHAaCCAmYEggJiMIICXjCCAloGCyqGSIb3DQEMCgEDoIICIjCCAh4GCiqGSIb3DQEJFgGgggIOBIICCjCCAgYwggFvoAMCAQICFAWOg1X2sSskwmSmgDDZtpm3iHH4MA0GCSqGSIb3DQEBCwUAMBQxEjAQBgNVBAMMCWxvY2FsaG9zdDAgFw0yNjEyMTcwOTU0MjBaGA8yMTI2MTEyMzA5NTQyMFowFDESMBAGA1UEAwwJbG9jYWxob3N0MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDJuyu8dHKBswWZtr9ce+HrXBW/AbuJUeJrXZ9x1Kp0aU9bCPBk7yZlhOIBPsD0d8ZxAnHQ/jTLvkrh33UnH+ejTkK1st0nf249a5xPUP1GuxpmBk6XUX+BgSFgTyesOI4gdn5YbtgxDF9IJlsxn33stl69lmknl3CgFRMnE6YaWQIDAQABo1MwUTAdBgNVHQ4EFgQUS2xV2OMzpEnFSU3ka8N9v04MB+8wHwYDVR0jBBgwFoAUS2xV2OMzpEnFSU3ka8N9v04MB+8wDwYDVR0TAQH/BAUwAwEB/zANBgkqhkiG9w0BAQsFAAOBgQA7Mczcaqs6yc5d9yoVyhQr0vBKO01AzOLPj0GmMxljzgdJ/OFZ+tFl13jUtgMf3OuHPbfx0yL0bQINkS8nLqzlt/nOeplWT5/QooFEysgK0eF0WYMVG3FLP46noq6fZPhyiH/U16+i+EUv4ZqyioCmvDFZUH38XAZyVtm+Cd3YzDElMCMGCSqGSIb3DQEJFTEWBBRSeRv8HEHnxXB/i3/Ju6J/r+Il+jCCAvkGCSqGSIb3DQEHAaCCAuoEggLmMIIC4jCCAt4GCyqGSIb3DQEMCgECoIICpjCCAqIwHAYKKoZIhvcNAQwBAzAOBAjC7E/MMxFRKQICCAAEggKAP1OeKSZZje4gj7Phuf28xXuHbBShlvABgSMtG9s8PijM2kF8GbYrLQYilaIfETEavGM+vf2fGvyIVPhvzXAs/cWgw7JpRPw9SkaNXrHvxC3HmvbBf0QJIszLNruwJCrNil9i2cHaOiJLJTDkGa/Z1EDLGHse+oZ7r/Fh3OYyLZufxRNHBGISaX3++4Hdn4YWG2acV4fdWQxF+bsb7GxTP+p/f6i2c2d9Hb0QDlXIv+68igHzJr6i/dwiuQ1VePz7mRyBuXS8uH/dlD4lV4ngV6pzLwo8eGMOtrMFooKn2mgIW1rjkk1RkVEP1WwOL/3SYyB0kTPxoooum+qtoDwa+I7N6sZVWBK45vDYBiQ3riczcKZWHDMZV7Qrfr6bxm4AVHV9yai5kSVmDRZufyCN68/VtlwsIE1HqnS4wP0Fsva5bVkrWsmB9R/buJyPEnUskA8pB/MlIQIb2m8GPraICoXRMW28JtwG+YGzjVxY97BHMLXaPtkQJzifJLEaNLHQfKw8IHNnh6znkbB2kLDrqh8ozH8nHFCVSzI1S2PIx0FbK0B1u1KQ+46SvfeUr7ouHB0UIx7pBB7N9H3+L07gDbZw3OLPx8cOM1XHUHqUnX3t4wpRGR8DSHmdwfjYLfIshsKAvtt8Gk8bWatg5bvq+X6ojSyZg+zRM5MzPheDB5TH36VnwcTm58iWmmtzJN1vggB4fzGqi8FLKUZBNEqMlyc6ke6YUmfxGIAKPuk5idVHtGwcPDEB3NhJBkMFYSDoiCMJw2/1GAYnCS3vlykfwCUAFrtlMHe0u1NGNIo8Fx/pqi0llBO3dXoQLAsDs0Inxb7t31fa5spl5Ho+/JbSCjElMCMGCSqGSIb3DQEJFTEWBBRSeRv8HEHnxXB/i3/Ju6J/r+Il+jAxMCEwCQYFKw4DAhoFAAQUgO/42LuJEkKzOzszfd6Flvj7LFsECHOuWGLOoGsmAgIIAA==";

		/// <summary>
		/// A client and a server connected over loopback, each a started SslTcpClient, with the TLS handshake done.
		/// </summary>
		static void TlsPair(Action<SslTcpClient, SslTcpClient> test)
		{
			var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(TestCertificate), "");
			var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var socket = new System.Net.Sockets.TcpClient();
			socket.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
			var client = new SslTcpClient(socket, ConnectionStatus.Started) { ServerCertificate = certificate };
			var server = new SslTcpClient(listener.AcceptTcpClient(), ConnectionStatus.Started) { ServerCertificate = certificate };
			try
			{
				var handshake = System.Threading.Tasks.Task.Run(() => server.AuthenticateAsServer());
				client.AuthenticateAsClient();
				handshake.Wait(5000);
				test(client, server);
			}
			finally
			{
				client.Stop();
				server.Stop();
				listener.Stop();
			}
		}

		/// <summary>
		/// Messages that keep coming a second late, with the delay warning at 100 ms: the warning threshold grows by half
		/// with each warning, so the log gets a few warnings until it passes the delay (it halved, and every message
		/// was warned).
		/// </summary>
		[Fact]
		public void ASustainedReceiveDelayIsWarnedAFewTimesNotOnEachMessage()
		{
			var client = new TcpClient { NameCallback = c => "atraso-teste", ReceiveDelayWarning = TimeSpan.FromMilliseconds(100).Ticks };
			DateTime sent = DateTime.Now;
			client.DataReceived += (s, e) => e.SenderTime = sent;
			var warnings = new LorraLin.Logging.MemoryLog { LogLevel = LorraLin.Logging.Log.Level.Warning };
			LorraLin.Logging.Log.AddListener(warnings);
			LorraLin.Logging.Log.UpdateMaxLogLevel();
			try
			{
				client.Process(new TcpClient.ProcessArgs(new byte[1], 1));
				for (int i = 0; i < 20; i++)
				{
					sent = DateTime.Now.AddSeconds(-1);
					client.Process(new TcpClient.ProcessArgs(new byte[1], 1));
				}
				LorraLin.Logging.Log.Flush();
			}
			finally
			{
				LorraLin.Logging.Log.RemoveListener(warnings);
				LorraLin.Logging.Log.UpdateMaxLogLevel();
			}
			lock (warnings.LogItems)
				Assert.Equal(6, warnings.LogItems.Count(e => e.Message.Contains("delayed in connection 'atraso-teste'")));
		}

		[Fact]
		public void ListenerReopensItsPortByItselfAfterItWasBusy()
		{
			int port = FreePort();
			var blocker = new System.Net.Sockets.TcpListener(IPAddress.Loopback, port);
			blocker.Start();
			var listener = new TcpListener(IPAddress.Loopback, port) { AutoReopenTime = 0.2 };
			var started = new ManualResetEventSlim();
			listener.StatusUpdated += (l, status) => { if (status == ConnectionStatus.Started) started.Set(); };
			try
			{
				listener.Start();
				Assert.Equal(ConnectionStatus.Error, listener.Status);

				blocker.Stop();
				Assert.True(started.Wait(5000));
				using (var probe = new System.Net.Sockets.TcpClient())
				{
					probe.Connect(IPAddress.Loopback, port);
					Assert.True(probe.Connected);
				}
			}
			finally
			{
				listener.Stop();
			}
		}
	}
}
