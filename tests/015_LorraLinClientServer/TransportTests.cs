using System;
using System.Collections.Generic;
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
