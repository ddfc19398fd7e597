using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LorraLin.ClientServer;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.LocalServer;
using LorraLin.Interface.Core.Orders;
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

		/// <summary>The client cancels its BI order (21=3) before the desk answers: it gets 150=4, and Ordens lists the order once.</summary>
		[Fact]
		public void Clients_cancel_of_a_BI_order_pending_at_the_desk_is_confirmed()
		{
			FixClient client = StartAndLogOn(out FrmDdeServer form);
			var reports = new System.Collections.Concurrent.ConcurrentBag<IExecutionReport>();
			client.Receiver.ExecutionReport += (s, e) => reports.Add(e.Message);
			try
			{
				INewOrderSingle order = NewOrder(client, "C-BI", Side.Buy, 1900, 27.20);
				order.HandlInst = HandlInst.Manual;
				client.Sender.Send(order);
				Assert.True(TheProgram.WaitFor(() => DirOrdDataManager.ParentValroVanSync.Data.OfType<UiBiOrder>().Any(o => o.BrokerOrder.OrderQty == 1900)), "BI order");
				IOrderCancelRequest cancel = client.Factory.NewOrderCancelRequest();
				cancel.ClOrdID = "C-BI-X";
				cancel.OrigClOrdID = "C-BI";
				cancel.Symbol = "PETR4";
				cancel.Side = Side.Buy;
				cancel.TransactTime = DateTime.UtcNow;
				client.Sender.Send(cancel);
				string Rows() => string.Join(" ", DirOrdDataManager.ChildValroVanSync.Data.Where(o => o.OrderQty == 1900).Select(o => o.OrdStatusValue));
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ExecType == ExecType.Canceled && r.ClOrdID == "C-BI-X") && Rows() == "Cancelled"), Rows() + " / " + string.Join(" ", reports.Select(r => r.ExecType + ":" + r.ClOrdID)));
			}
			finally
			{
				Stop(client, form);
			}
		}

		/// <summary>
		/// The client replaces, then cancels, its order while Ordens handles a report (as DirOrdDataManager.OnChildOrder: the
		/// order lists' lock held, the FIX order server's lock taken next): the report goes on, and both are confirmed.
		/// </summary>
		[Fact]
		public void Clients_replace_and_cancel_while_a_report_is_handled_hang_nothing()
		{
			FixClient client = StartAndLogOn(out FrmDdeServer form);
			var reports = new System.Collections.Concurrent.ConcurrentBag<IExecutionReport>();
			client.Receiver.ExecutionReport += (s, e) => reports.Add(e.Message);
			object serverLock = OrdersWindowsTests.Field<object>(TheProgram.Main.UserContext.Get<FixServerManager>().FixOrdersServer, "_ordersByOrderId");
			bool ReportHandledWhile(LorraLin.Fix.IMessage request)
			{
				using (LorraLin.Common.Utils.Safe.LockMulti(DataManager.RealOrderMapper.Data.SyncRoot, DirOrdDataManager.OrderSyncRoot))
				{
					client.Sender.Send(request);
					Thread.Sleep(500);
					if (!Monitor.TryEnter(serverLock, 3000))
						return false;
					Monitor.Exit(serverLock);
					return true;
				}
			}
			try
			{
				client.Sender.Send(NewOrder(client, "C-R", Side.Buy, 2400, 26.00));
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ClOrdID == "C-R" && r.ExecType == ExecType.New)), "new");
				IOrderCancelReplaceRequest replace = client.Factory.NewOrderCancelReplaceRequest();
				replace.ClOrdID = "C-R2";
				replace.OrigClOrdID = "C-R";
				replace.Account = "12345";
				replace.Symbol = "PETR4";
				replace.Side = Side.Buy;
				replace.OrderQty = 3100;
				replace.OrdType = OrdType.Limit;
				replace.Price = 26.00;
				replace.TransactTime = DateTime.UtcNow;
				Assert.True(ReportHandledWhile(replace), "replace: the report waits on the FIX order server");
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ExecType == ExecType.Replaced)), "replaced");
				IOrderCancelRequest cancel = client.Factory.NewOrderCancelRequest();
				cancel.ClOrdID = "C-R3";
				cancel.OrigClOrdID = "C-R2";
				cancel.OrderID = reports.First(r => r.ClOrdID == "C-R" && r.ExecType == ExecType.New).OrderID;
				cancel.Symbol = "PETR4";
				cancel.Side = Side.Buy;
				cancel.TransactTime = DateTime.UtcNow;
				Assert.True(ReportHandledWhile(cancel), "cancel: the report waits on the FIX order server");
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ExecType == ExecType.Canceled)), string.Join(" ", reports.Select(r => r.ExecType + ":" + r.ClOrdID)));
			}
			finally
			{
				Stop(client, form);
			}
		}

		/// <summary>
		/// The client logs on again with its sequence started over: the server rejects it ("MsgSeqNum too low"). A right
		/// click on that warning in Ferramentas → Log → Mostrar log offers the reset on next logon, the view's own items
		/// after a separator; chosen, the client logs on.
		/// </summary>
		[Fact]
		public void Log_view_offers_the_sequence_reset_of_a_rejected_client()
		{
			FixClient first = StartAndLogOn(out FrmDdeServer form);
			first.Stop();
			var view = TheProgram.OnUi(() => { Utils.ShowLogView(); return LorraLin.Logging.FrmLogView.Instance; });
			// The view replays the memory log on its timer's first tick; emptied after that, as the rows of earlier tests would
			// put the warning's row past the 16 bits a click's place is sent in.
			Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => !OrdersWindowsTests.Field<System.Windows.Forms.Timer>(view, "tmFullUpdate").Enabled)), "log");
			TheProgram.OnUi(() => view.Clear());
			DataGridView grid = view.DataGridView;
			ContextMenuStrip menu = null;
			TheProgram.OnUi(() => grid.CellContextMenuStripNeeded += (s, e) => menu = e.ContextMenuStrip);
			var factory = new ClientFactory();
			_ = factory.TcpClient;
			FixClient client = factory.Build();
			client.Session = new FixSession { BeginString = "FIX.4.4", SenderCompId = "CLIENT", TargetCompId = "LORRALIN", Address = first.Session.Address, HeartbeatInterval = 30, ConnectionType = ConnectionType.Initiator, Active = true };
			try
			{
				client.Start();
				int row = -1;
				Assert.True(TheProgram.WaitFor(() => (row = view.LogEntries.ToList().FindLastIndex(e => e.Message.StartsWith("FIX - Client rejected") && e.Message.Contains("MsgSeqNum too low"))) >= 0 && grid.RowCount > row), "warning");
				TheProgram.OnUi(() => grid.FirstDisplayedScrollingRowIndex = row);
				OrdersWindowsTests.RightClick(grid, 1, row);
				Assert.True(TheProgram.OnUi(() => menu != null && menu.Visible && menu.Items[0].Text.EndsWith("LORRALIN->CLIENT") && menu.Items[1] is ToolStripSeparator
					&& menu.Items.Cast<ToolStripItem>().Skip(2).Select(i => i.Text).SequenceEqual(grid.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Select(i => i.Text))), "menu");
				TheProgram.OnUi(() => { menu.Items[0].PerformClick(); menu.Close(); });
				client.Start();
				Assert.True(SpinWait.SpinUntil(() => client.Status == ConnectionStatus.Connected, 10000), "logon: " + client.LastMessage);
			}
			finally
			{
				TheProgram.OnUi(() => view.Close());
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
