/*
 * Runs an EF FIX server and clients over loopback TCP to check logon, rejection, and the exchange
 * of heartbeats and virtual orders in both text and binary modes. The nested Server handles each
 * client's logon request, stores the first heartbeat and order it receives, and sets events the
 * tests wait on. Connect starts a client and polls until it is either started or rejected, so
 * callers can assert on the final status. The last two tests call the binary serializer pair and
 * the FixEFMsg wrapper directly, with no connection.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix.Binary.Messages;
using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using Xunit;

namespace LorraLin.Tests.ClientServerEFFix
{
	[Collection("LorraLin.Fix")]
	public class EFFixSessionTests
	{
		/// <summary>
		/// Accepts the login "trader" and sends back the binary switch tag when the client asks
		/// for it, switching its own side after the response.
		/// </summary>
		class Server : IDisposable
		{
			public readonly int Port;
			/// <summary>
			/// Overwritten on each accept, so it holds the last client accepted.
			/// </summary>
			public EFFixClient Session;
			public EFSystemStatusMsg Heartbeat;
			public EFVirtualOrderMsg Order;
			public readonly ManualResetEventSlim HeartbeatReceived = new ManualResetEventSlim();
			public readonly ManualResetEventSlim OrderReceived = new ManualResetEventSlim();
			readonly EFFixServer _server;
			/// <summary>
			/// Keeps every accepted client, so Dispose stops all of them and not only Session.
			/// </summary>
			readonly System.Collections.Generic.List<EFFixClient> _sessions = new System.Collections.Generic.List<EFFixClient>();

			public Server()
			{
				// A system listener bound to port 0 gets a free port from the OS. The port is read
				// and released before the library listener binds it.
				var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				var listener = new TcpListener(IPAddress.Loopback, Port) { TcpReceiver = new TcpReceivePoll { ThreadType = ThreadTypes.AutoStartAndStop } };
				listener.Start();
				_server = new EFFixServer(listener);
				// A later heartbeat or order overwrites the stored message; the event stays set.
				_server.ClientAccepted += (server, client, message) =>
				{
					Session = client;
					_sessions.Add(client);
					client.Receiver.SystemLogonRequest += OnLogonRequest;
					client.Receiver.SystemStatus += (c, msg) => { Heartbeat = msg; HeartbeatReceived.Set(); };
					client.Receiver.VirtualOrder += (c, msg) => { Order = msg; OrderReceived.Set(); };
				};
				_server.Start();
			}

			void OnLogonRequest(EFFixClient client, EFSystemLogonRequestMsg request)
			{
				// Only the login "trader" is accepted; the first test's second client logs in as
				// "intruder" and is rejected.
				var response = new EFSystemLogonResponseMsg { Accepted = request.TraderLogin == "trader" };
				// A client asks for binary mode by sending BINARY_SWITCH_TAG as its password, and
				// the response echoes the tag to agree.
				bool binary = request.SenderPassword == EFFixClient.BINARY_SWITCH_TAG;
				if (binary)
					response.SenderPassword = EFFixClient.BINARY_SWITCH_TAG;
				// The response goes out before SwitchToBinaryMode is called, so it is still
				// encoded as text.
				client.Sender.Send(response);
				// A rejected session is not set to Started, and the client ends it itself.
				if (response.Accepted)
					client.SetStatus(ConnectionStatus.Started);
				if (binary)
					client.SwitchToBinaryMode();
			}

			public void Dispose()
			{
				_server.Stop();
				foreach (var session in _sessions)
					session.Stop();
			}
		}

		static EFFixClient Connect(int port, string login, bool binary)
		{
			var tcp = new TcpClient
			{
				AddressSource = new AddressSource(IPAddress.Loopback, "127.0.0.1", port),
				TcpReceiver = new TcpReceivePoll { ThreadType = ThreadTypes.AutoStartAndStop },
			};
			var client = new EFFixClient(tcp) { Username = login, TextPassword = "secret" };
			// The switch tag as the password is the request that OnLogonRequest checks.
			if (binary)
				client.SenderTextPassword = EFFixClient.BINARY_SWITCH_TAG;
			client.Start();
			// A rejected logon first stops the session and then reports the rejection.
			SpinWait.SpinUntil(() => client.Status == ConnectionStatus.Started || (client.LastMessage ?? "").StartsWith("Login rejected"), 10000);
			// The result of the wait is not checked. A timeout shows up as the caller's status
			// assertion failing.
			return client;
		}

		[Fact]
		public void AcceptedClientExchangesHeartbeatAndOrderAndARejectedOneIsClosed()
		{
			using (var server = new Server())
			{
				EFFixClient client = Connect(server.Port, "trader", false);
				try
				{
					Assert.Equal(ConnectionStatus.Started, client.Status);
					Assert.False(client.BinaryMode);

					client.SendHeartbeat(false);
					Assert.True(server.HeartbeatReceived.Wait(10000), "no heartbeat");
					// The client's heartbeat reaches the server as a SystemStatus message whose
					// Description contains "tick:".
					Assert.Contains("tick:", server.Heartbeat.Description);

					var vo = new VirtualOrder { VirtualOrderID = 5, ClientAccount = "123" };
					vo.Symbols.Add("PETR4");
					client.Sender.Send(new EFVirtualOrderMsg(vo));
					Assert.True(server.OrderReceived.Wait(10000), "no order");
					Assert.Equal(5, server.Order.VirtualOrder.VirtualOrderID);
					Assert.Equal("PETR4", server.Order.VirtualOrder.Symbols[0]);
				}
				finally
				{
					client.Stop();
				}

				// A second client on the same server, with an unknown login, goes down the
				// rejection path.
				EFFixClient rejected = Connect(server.Port, "intruder", false);
				Assert.Equal(ConnectionStatus.Error, rejected.Status);
				Assert.StartsWith("Login rejected", rejected.LastMessage);
				// The client closes its own connection.
				Assert.True(((TcpClient)rejected.BaseClient).IsStoppedOrError);
			}
		}

		[Fact]
		public void ClientAskingForBinarySwitchesAndKeepsExchangingMessages()
		{
			using (var server = new Server())
			{
				EFFixClient client = Connect(server.Port, "trader", true);
				try
				{
					Assert.Equal(ConnectionStatus.Started, client.Status);
					// The client reports binary mode after getting the echoed tag, and the server
					// session after its own switch.
					Assert.True(client.BinaryMode);
					Assert.True(server.Session.BinaryMode);

					client.SendHeartbeat(false);
					Assert.True(server.HeartbeatReceived.Wait(10000), "no heartbeat over binary");
					Assert.Equal(SystemModule.Software, server.Heartbeat.Module);

					var received = new ManualResetEventSlim();
					EFVirtualOrderMsg atClient = null;
					client.Receiver.VirtualOrder += (c, msg) => { atClient = msg; received.Set(); };
					// Sent from the server's session, so the server-to-client direction is also
					// checked in binary mode.
					server.Session.Sender.Send(new EFVirtualOrderMsg(new VirtualOrder { VirtualOrderID = 9 }));
					Assert.True(received.Wait(10000), "no order over binary");
					Assert.Equal(9, atClient.VirtualOrder.VirtualOrderID);
				}
				finally
				{
					client.Stop();
				}
			}
		}

		[Fact]
		public void SentOrderDecodedOnTheLastOneLeavesThatOneAsItWas()
		{
			var serializer = new LorraLin.ClientServer.EFFix.Binary.IntSerializer();
			// Diff encoding by object id is turned off on both the serializer and the
			// deserializer.
			serializer.SetRobotSentOrderDiffEncodingByObjId(false);
			var deserializer = new LorraLin.ClientServer.EFFix.Binary.IntDeserializer { DifEncRobotSentOrderByObjId = false };
			var read = new System.Collections.Generic.List<RobotSentOrder>();
			foreach (var order in new[] { new RobotSentOrder { ObjId = 1, RealOrderId = 10 }, new RobotSentOrder { ObjId = 2, RealOrderId = 20 } })
			{
				// Each order is serialized into a new empty array passed by ref, then read back
				// from position 0.
				byte[] bytes = new byte[0];
				int pos = 0;
				serializer.Serialize(order, ref bytes, ref pos);
				serializer.SetLastSent(order);
				pos = 0;
				read.Add((RobotSentOrder)deserializer.Deserialize(bytes, ref pos));
				// The order just decoded becomes the last received one, so the second order is
				// decoded against the first.
				deserializer.SetLastRecv(read[read.Count - 1]);
			}
			// The list still holds the first decoded object, so ObjId 1 shows that decoding the
			// second order did not change it.
			Assert.Equal(new[] { 1u, 2u }, read.Select(o => o.ObjId));
		}

		[Fact]
		public void WrappedMessageDecodedLeavesTheSourceMessageAsItWas()
		{
			// The body field text contains a carriage return. The assertion checks that building
			// FixEFMsg leaves the source's stored text unchanged.
			var source = new EFMsg("8=FIX.EF1\u000135=FixEFMsg\u000158=a\rb");
			Assert.NotNull(new FixEFMsg(source).Message);
			Assert.Equal("a\rb", source.BodyContents[1]);
		}
	}
}
