/*
 * Runs a FIX 4.4 client and server over loopback TCP and checks the broker end to end. A new order
 * leaves as NewOrderSingle, and the server's execution report comes back to the broker as a
 * confirmed order. A replace of that order then names the confirmed ClOrdID as its original. A
 * second test takes ClOrdIDs from two separate application domains and checks that none repeat.
 */
using System;
using System.Linq;
using System.Threading;
using LorraLin.ClientServer;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using Xunit;

namespace LorraLin.Tests.InterfaceServerCore
{
	/// <summary>
	/// Tests in this collection run one after another, not in parallel with the other FIX tests.
	/// </summary>
	[Collection("LorraLin.Fix")]
	public class BrokerTests
	{
		[Fact]
		public void OrderGoesOutAsNewOrderSingleItsReportComesBackAsOrderAndAReplaceNamesTheConfirmedClOrdID()
		{
			int port = LorraLin.Tests.LorraLinFixText.FixSessionTests.FreePort();
			var serverFactory = new ServerFactory();
			serverFactory.SetupTcp("127.0.0.1", port);
			FixServer server = serverFactory.Build();
			server.SingleReceivePool = new TcpReceivePoll { ThreadType = ThreadTypes.AutoStartAndStop };
			string reject;
			// The server session's SenderCompId and TargetCompId mirror the client's, so the
			// client's logon matches this session.
			Assert.True(server.TryAddSession(new FixSession { BeginString = "FIX.4.4", SenderCompId = "SRV", TargetCompId = "CLI", Active = true }, out reject));

			INewOrderSingle newAtServer = null;
			IOrderCancelReplaceRequest replaceAtServer = null;
			var replaced = new ManualResetEventSlim();
			server.ClientAccepted += (sender, acceptor, logon) =>
			{
				acceptor.Receiver.NewOrderSingle += (s, e) =>
				{
					newAtServer = e.Message;
					IExecutionReport report = acceptor.Factory.NewExecutionReport();
					report.OrderID = "O-1";
					// The report echoes the order's ClOrdID, and the checks below expect the
					// broker's confirmed order to carry that same ClOrdID and the OrderID O-1.
					report.ClOrdID = e.Message.ClOrdID;
					report.OrdStatus = OrdStatus.New;
					report.Price = e.Message.Price;
					acceptor.Sender.Send(report);
				};
				acceptor.Receiver.OrderCancelReplaceRequest += (s, e) => { replaceAtServer = e.Message; replaced.Set(); };
			};
			server.Start();

			var clientFactory = new ClientFactory();
			((TcpReceivePoll)clientFactory.TcpClient.TcpReceiver).ThreadType = ThreadTypes.AutoStartAndStop;
			FixClient client = clientFactory.Build();
			client.Session = new FixSession { BeginString = "FIX.4.4", SenderCompId = "CLI", TargetCompId = "SRV", Address = "127.0.0.1:" + port, HeartbeatInterval = 30, ConnectionType = ConnectionType.Initiator, Active = true };
			var broker = new LorraLin.Broker.Broker(client);
			LorraLin.Broker.IOrder confirmed = null;
			var executed = new ManualResetEventSlim();
			broker.Execution += (b, order, report) => { confirmed = order; executed.Set(); };
			try
			{
				client.Start();
				// Orders go out only after logon; the wait gives up after ten seconds and reports
				// the client's last message.
				Assert.True(SpinWait.SpinUntil(() => client.Status == ConnectionStatus.Connected, 10000), "logon: " + client.LastMessage);

				LorraLin.Broker.IOrder order = broker.NewOrder();
				order.Symbol = "PETR4";
				order.Side = Side.Buy;
				order.OrderQty = 100;
				order.OrdType = OrdType.Limit;
				order.Price = 10.5;
				broker.SendNewOrder(order);

				Assert.True(executed.Wait(10000), "no execution");
				Assert.StartsWith("i.", newAtServer.ClOrdID);
				Assert.Equal(10.5, newAtServer.Price);
				Assert.Equal("O-1", confirmed.OrderID);
				Assert.Equal(newAtServer.ClOrdID, confirmed.ClOrdID);
				Assert.Equal(OrdStatus.New, confirmed.OrdStatus);

				// The clone gets a placeholder ClOrdID, and the broker is expected to send a fresh
				// id starting with i. in its place, with the confirmed ClOrdID as OrigClOrdID.
				broker.AssignConfirmedOrder(confirmed);
				var change = (LorraLin.Broker.IOrder)confirmed.Clone();
				change.Price = 10.7;
				change.ClOrdID = "pending-1";
				broker.ReplaceOrder(change);

				Assert.True(replaced.Wait(10000), "no replace");
				Assert.Equal(newAtServer.ClOrdID, replaceAtServer.OrigClOrdID);
				Assert.StartsWith("i.", replaceAtServer.ClOrdID);
				Assert.NotEqual(newAtServer.ClOrdID, replaceAtServer.ClOrdID);
				Assert.Equal(10.7, replaceAtServer.Price);
			}
			finally
			{
				// Stopping both in finally releases the port and the receive threads even when an
				// assertion fails.
				client.Stop();
				server.Stop();
			}
		}

		/// <summary>The program started again the same day (a new application domain: its counter starts over) gives none of the first run's ClOrdIDs.</summary>
		[Fact]
		public void ClOrdIDs_are_not_repeated_after_a_restart_the_same_day()
		{
			string[] first = IdsOfARun(), second = IdsOfARun();
			Assert.Empty(first.Intersect(second));
		}

		static string[] IdsOfARun()
		{
			// The new domain reuses the current setup so it loads the same assemblies, while
			// static state such as the broker's counter starts fresh in it.
			AppDomain run = AppDomain.CreateDomain("run", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				run.DoCallBack(GiveIds);
				// GiveIds runs inside the other domain, so its ids come back through domain data
				// rather than a return value.
				return (string[])run.GetData("ids");
			}
			finally
			{
				AppDomain.Unload(run);
			}
		}

		static void GiveIds()
		{
			var broker = new LorraLin.Broker.Broker();
			AppDomain.CurrentDomain.SetData("ids", new[] { broker.GenerateClOrdId(null), broker.GenerateClOrdId(null), broker.GenerateClOrdId(null) });
		}
	}
}
