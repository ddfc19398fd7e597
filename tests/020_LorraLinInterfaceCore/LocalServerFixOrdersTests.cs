using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LorraLin.ClientServer;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.LocalServer;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class LocalServerFixOrdersTests
	{
		/// <summary>
		/// The user starts the local FIX order server in the local servers window (on the port of
		/// the user config); a FIX 4.4 client logs on to it as CLIENT and sends an order.
		/// </summary>
		[Fact]
		public void Fix_order_server_accepts_a_clients_logon_and_order()
		{
			FixClient client = StartAndLogOn(out FrmDdeServer form);
			IExecutionReport report = null;
			client.Receiver.ExecutionReport += (s, e) => report = e.Message;
			try
			{
				client.Sender.Send(NewOrder(client, "C-1", Side.Buy, 100, 27.20));

				Assert.True(SpinWait.SpinUntil(() => report != null, 10000), "no execution report");
				Assert.Equal("C-1", report.ClOrdID);
				Assert.Equal(OrdStatus.PendingNew, report.OrdStatus);
			}
			finally
			{
				Stop(client, form);
			}
		}

		/// <summary>The program logged in; the user starts the FIX order server; a FIX 4.4 client logs on to it.</summary>
		internal static FixClient StartAndLogOn(out FrmDdeServer form)
		{
			TheProgram.LogIn();
			int port = TheProgram.FreePort();
			FrmDdeServer shown = null;
			TheProgram.OnUi(() =>
			{
				Config.User.FixOrderServerPort = port;
				shown = new FrmDdeServer(TheProgram.Main.UserContext);
				shown.Show(TheProgram.Main);
				Button start = shown.Controls.OfType<GroupBox>().Single(g => g.Text.Contains("FIX")).Controls.OfType<Button>().Single();
				start.PerformClick();
			});
			form = shown;

			var factory = new ClientFactory();
			_ = factory.TcpClient;
			FixClient client = factory.Build();
			client.Session = new FixSession { BeginString = "FIX.4.4", SenderCompId = "CLIENT", TargetCompId = "LORRALIN", Address = "127.0.0.1:" + port, HeartbeatInterval = 30, ConnectionType = ConnectionType.Initiator, Active = true };
			client.SetResetOnNextLogon(); // a new session each time: the server keeps the sequence numbers of the last one
			client.Start();
			Assert.True(SpinWait.SpinUntil(() => client.Status == ConnectionStatus.Connected, 10000), "logon: " + client.LastMessage);
			return client;
		}

		/// <summary>A limit order of account 12345 on PETR4, as a client fills in its 35=D.</summary>
		internal static INewOrderSingle NewOrder(FixClient client, string clOrdId, Side side, double qty, double price)
		{
			INewOrderSingle order = client.Factory.NewNewOrderSingle();
			order.ClOrdID = clOrdId;
			order.Account = "12345";
			order.Symbol = "PETR4";
			order.Side = side;
			order.OrderQty = qty;
			order.OrdType = OrdType.Limit;
			order.Price = price;
			order.TransactTime = DateTime.UtcNow;
			return order;
		}

		/// <summary>The client logs off; the user stops the server and closes the window.</summary>
		internal static void Stop(FixClient client, FrmDdeServer form)
		{
			client.Stop();
			TheProgram.OnUi(() =>
			{
				TheProgram.Main.UserContext.Get<FixServerManager>().FixOrdersServer.ClosePort();
				Config.User.FixOrderServerEnabled = false;
				form.Close();
			});
		}
	}
}
