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
			TheProgram.LogIn();
			int port = TheProgram.FreePort();
			FrmDdeServer form = null;
			TheProgram.OnUi(() =>
			{
				Config.User.FixOrderServerPort = port;
				form = new FrmDdeServer(TheProgram.Main.UserContext);
				form.Show(TheProgram.Main);
				Button start = form.Controls.OfType<GroupBox>().Single(g => g.Text.Contains("FIX")).Controls.OfType<Button>().Single();
				start.PerformClick();
			});

			var factory = new ClientFactory();
			_ = factory.TcpClient;
			FixClient client = factory.Build();
			client.Session = new FixSession { BeginString = "FIX.4.4", SenderCompId = "CLIENT", TargetCompId = "LORRALIN", Address = "127.0.0.1:" + port, HeartbeatInterval = 30, ConnectionType = ConnectionType.Initiator, Active = true };
			IExecutionReport report = null;
			client.Receiver.ExecutionReport += (s, e) => report = e.Message;
			try
			{
				client.Start();
				Assert.True(SpinWait.SpinUntil(() => client.Status == ConnectionStatus.Connected, 10000), "logon: " + client.LastMessage);

				INewOrderSingle order = client.Factory.NewNewOrderSingle();
				order.ClOrdID = "C-1";
				order.Account = "12345";
				order.Symbol = "PETR4";
				order.Side = Side.Buy;
				order.OrderQty = 100;
				order.OrdType = OrdType.Limit;
				order.Price = 27.20;
				order.TransactTime = DateTime.UtcNow;
				client.Sender.Send(order);

				Assert.True(SpinWait.SpinUntil(() => report != null, 10000), "no execution report");
				Assert.Equal("C-1", report.ClOrdID);
				Assert.Equal(OrdStatus.PendingNew, report.OrdStatus);
			}
			finally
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
}
