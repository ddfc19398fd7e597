/*
 * Runs FIX sessions over TCP on the local machine and checks the sequence-number rule for
 * SequenceReset. In the first test a `FixServer` built by `ServerFactory` holds a SRV/CLI session
 * and answers every NewOrderSingle on an accepted connection with an ExecutionReport. A
 * `FixClient` from `ClientFactory` logs on as the initiator, sends a limit order and waits for
 * that report. Both ends are stopped in `finally`. The second test calls `CheckMsgSeqNum`
 * directly, with no connection.
 */
using System;
using System.Net;
using System.Threading;
using LorraLin.ClientServer;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using Xunit;

namespace LorraLin.Tests.LorraLinFixText
{
	[Collection("LorraLin.Fix")]
	public class FixSessionTests
	{
		/// <summary>
		/// Binding to port 0 makes the OS pick a free port; its number is read back and the
		/// listener is closed so the server can bind that port itself.
		/// </summary>
		internal static int FreePort()
		{
			var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		[Fact]
		public void ClientLogsOnSendsAnOrderAndGetsItsExecutionReport()
		{
			int port = FreePort();
			var serverFactory = new ServerFactory();
			serverFactory.SetupTcp("127.0.0.1", port);
			FixServer server = serverFactory.Build();
			string reject;
			// The server side of the session is SRV sending to CLI, the reverse of the client's
			// ids, and must be active to accept the logon.
			Assert.True(server.TryAddSession(new FixSession { BeginString = "FIX.4.4", SenderCompId = "SRV", TargetCompId = "CLI", Active = true }, out reject));

			INewOrderSingle orderAtServer = null;
			// The order handler is hooked on each accepted connection's receiver, so it answers
			// over that same acceptor; the report echoes the order's ClOrdID, Symbol and Side, and
			// its whole OrderQty as LeavesQty.
			server.ClientAccepted += (sender, acceptor, logon) =>
				acceptor.Receiver.NewOrderSingle += (s, e) =>
				{
					orderAtServer = e.Message;
					IExecutionReport report = acceptor.Factory.NewExecutionReport();
					report.OrderID = "O-1";
					report.ClOrdID = e.Message.ClOrdID;
					report.ExecID = "E-1";
					report.ExecType = ExecType.New;
					report.OrdStatus = OrdStatus.New;
					report.Symbol = e.Message.Symbol;
					report.Side = e.Message.Side;
					report.LeavesQty = e.Message.OrderQty;
					report.CumQty = 0;
					report.AvgPx = 0;
					acceptor.Sender.Send(report);
				};
			// The server starts listening before the client is started, so the initiator has
			// something to connect to.
			server.Start();

			var clientFactory = new ClientFactory();
			_ = clientFactory.TcpClient; // creates the transport the client is built on
			FixClient client = clientFactory.Build();
			// As initiator, the client dials `Address` and logs on with CLI as sender and SRV as
			// target.
			client.Session = new FixSession { BeginString = "FIX.4.4", SenderCompId = "CLI", TargetCompId = "SRV", Address = "127.0.0.1:" + port, HeartbeatInterval = 30, ConnectionType = ConnectionType.Initiator, Active = true };
			// The report handler sets this event so the test thread can wait for the report to
			// arrive.
			var reportReceived = new ManualResetEventSlim();
			IExecutionReport reportAtClient = null;
			client.Receiver.ExecutionReport += (s, e) => { reportAtClient = e.Message; reportReceived.Set(); };
			try
			{
				client.Start();
				// Waits up to ten seconds for logon to finish; on failure the client's last
				// message is shown in the assertion text.
				Assert.True(SpinWait.SpinUntil(() => client.Status == ConnectionStatus.Connected, 10000), "logon: " + client.LastMessage);

				INewOrderSingle order = client.Factory.NewNewOrderSingle();
				order.ClOrdID = "C-1";
				order.Symbol = "PETR4";
				order.Side = Side.Buy;
				order.OrderQty = 100;
				order.OrdType = OrdType.Limit;
				order.Price = 10.5;
				order.TransactTime = DateTime.UtcNow;
				client.Sender.Send(order);

				// The report is read only after the event is set, so the client handler has
				// already stored it.
				Assert.True(reportReceived.Wait(10000), "no execution report");
				Assert.Equal(10.5, orderAtServer.Price);
				Assert.Equal(OrdType.Limit, orderAtServer.OrdType);
				Assert.Equal("C-1", reportAtClient.ClOrdID);
				Assert.Equal("O-1", reportAtClient.OrderID);
				Assert.Equal(OrdStatus.New, reportAtClient.OrdStatus);
				Assert.Equal(Side.Buy, reportAtClient.Side);
				Assert.Equal(100, reportAtClient.LeavesQty);
			}
			finally
			{
				// Stopping both ends in `finally` releases the port and connections even when an
				// assertion fails.
				client.Stop();
				server.Stop();
			}
		}

		[Fact]
		public void OnlyAGapFillWithAWrongNumberIsHeldBackWhenTheGapFillCheckIsOn()
		{
			var clientFactory = new ClientFactory();
			_ = clientFactory.TcpClient;
			FixClient client = clientFactory.Build();
			// Both sequence checks are switched on, including the one for SequenceReset with
			// GapFill.
			client.RejectWrongMsgSeqNum = true;
			client.RejectWrongMsgSeqNumOnSequenceResetWithGapFill = true;
			ISequenceReset reset = client.Factory.NewSequenceReset();
			reset.MsgSeqNum = 3;
			reset.PossDupFlag = true;
			// The same reset, numbered 3 and checked against 5, passes while GapFillFlag is unset.
			Assert.True(client.CheckMsgSeqNum(reset, 5));
			reset.GapFillFlag = true;
			// Setting GapFillFlag on that same message makes the check return false.
			Assert.False(client.CheckMsgSeqNum(reset, 5));
		}
	}
}
