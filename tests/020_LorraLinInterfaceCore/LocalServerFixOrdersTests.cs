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
			client.Receiver.ExecutionReport += (s, e) => report = report ?? e.Message; // the first: the order's New may follow at once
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
				Assert.True(TheProgram.WaitFor(() => DirOrdDataManager.ParentOrderSync.Data.OfType<UiBiOrder>().Any(o => o.BrokerOrder.OrderQty == 1900)), "BI order");
				IOrderCancelRequest cancel = client.Factory.NewOrderCancelRequest();
				cancel.ClOrdID = "C-BI-X";
				cancel.OrigClOrdID = "C-BI";
				cancel.Symbol = "PETR4";
				cancel.Side = Side.Buy;
				cancel.TransactTime = DateTime.UtcNow;
				client.Sender.Send(cancel);
				string Rows() => string.Join(" ", DirOrdDataManager.ChildOrderSync.Data.Where(o => o.OrderQty == 1900).Select(o => o.OrdStatusValue));
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ExecType == ExecType.Canceled && r.ClOrdID == "C-BI-X") && Rows() == "Cancelled"), Rows() + " / " + string.Join(" ", reports.Select(r => r.ExecType + ":" + r.ClOrdID)));
			}
			finally
			{
				Stop(client, form);
			}
		}

		/// <summary>The client's BI order (21=3) of PETR4 at 27.20, accepted at the desk.</summary>
		static UiBiOrder AcceptedBi(FixClient client, string clOrdId, double qty)
		{
			INewOrderSingle order = NewOrder(client, clOrdId, Side.Buy, qty, 27.20);
			order.HandlInst = HandlInst.Manual;
			client.Sender.Send(order);
			UiBiOrder bi = null;
			Assert.True(TheProgram.WaitFor(() => (bi = DirOrdDataManager.ParentOrderSync.Data.OfType<UiBiOrder>().FirstOrDefault(o => o.BrokerOrder.OrderQty == qty)) != null), "BI order");
			TheProgram.OnUi(() => TheProgram.LogIn().Context.Get<BiOrderControl>().AcceptNew(bi));
			Assert.True(TheProgram.WaitFor(() => bi.BrokerOrder.OrdStatus == OrdStatus.New), "accepted");
			return bi;
		}

		/// <summary>Ordens, its Execuções opened, the BI order's row selected.</summary>
		static FrmOrderList Ordens(UiBiOrder bi)
		{
			FrmOrderList list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmOrderList(false));
			TheProgram.OnUi(() => OrdersWindowsTests.Field<welterix.Common.UI.Controls.CollapsePanel>(list, "collapsePanel").GetItem(2).Collapsed = false);
			DataGridView parents = OrdersWindowsTests.Field<FrmOrderTypeList>(list, "_parentOrders").DataGrid;
			Assert.True(TheProgram.WaitFor(() => parents.Rows.Cast<DataGridViewRow>().Any(r => r.DataBoundItem == bi)), "BI row");
			TheProgram.OnUi(() => { parents.ClearSelection(); parents.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem == bi).Selected = true; });
			return list;
		}

		/// <summary>Finalizar por hoje on the accepted BI order, with a reason: done for the day at the desk and for its client.</summary>
		[Fact]
		public void Done_for_the_day_reaches_the_desk_and_the_BI_orders_client_with_its_reason()
		{
			FixClient client = StartAndLogOn(out FrmDdeServer form);
			var reports = new System.Collections.Concurrent.ConcurrentBag<IExecutionReport>();
			client.Receiver.ExecutionReport += (s, e) => reports.Add(e.Message);
			try
			{
				UiBiOrder bi = AcceptedBi(client, "C-DFD", 2100);
				TheProgram.OnUi(() => TheProgram.Main.BeginInvoke((Action)(() => TheProgram.LogIn().Context.Get<BiOrderControl>().MakeDoneForTheDay(new IUiOrder[] { bi }))));
				OrdersBiTests.Reason("Fim do dia");
				Assert.True(TheProgram.WaitFor(() => bi.BrokerOrder.OrdStatus == OrdStatus.DoneForDay
					&& reports.Any(r => r.ClOrdID == "C-DFD" && r.ExecType == ExecType.DoneForDay && r.OrdStatus == OrdStatus.DoneForDay && r.Text == "Fim do dia")),
					bi.BrokerOrder.OrdStatus + " / " + string.Join(" ", reports.Select(r => r.ExecType + ":" + r.OrdStatus + ":" + r.Text)));
			}
			finally
			{
				Stop(client, form);
			}
		}

		/// <summary>
		/// Two manual fills of the accepted BI order ("Colar execuções manuais BI", two lines), leaving with their manual-fill
		/// and parent tags (6005, 6002): the BI order's fills, its Executado and Preço médio following, Execuções listing
		/// them, its client getting each (150=F).
		/// </summary>
		[Fact]
		public void Manual_fills_are_the_BI_orders_fills_for_the_desk_and_its_client()
		{
			FixClient client = StartAndLogOn(out FrmDdeServer form);
			var reports = new System.Collections.Concurrent.ConcurrentBag<IExecutionReport>();
			client.Receiver.ExecutionReport += (s, e) => reports.Add(e.Message);
			FrmOrderList list = null;
			try
			{
				UiBiOrder bi = AcceptedBi(client, "C-PASTE", 2200);
				list = Ordens(bi);
				OrdersBiTests.ManualFill(bi, 100, 27.10);
				OrdersBiTests.ManualFill(bi, 100, 27.20);
				DataGridView executions = OrdersWindowsTests.Field<FrmOrderTypeList>(list, "_executions").DataGrid;
				Assert.True(TheProgram.WaitFor(() => bi.BrokerOrder.CumQty == 200 && Math.Abs(bi.BrokerOrder.AvgPx.Value - 27.15) < 1e-9
					&& executions.Rows.Cast<DataGridViewRow>().Count(r => ((IUiOrder)r.DataBoundItem).OrderID == bi.OrderID) == 2
					&& reports.Count(r => r.ClOrdID == "C-PASTE" && r.ExecType == ExecType.Trade) == 2),
					bi.BrokerOrder.CumQty + " @ " + bi.BrokerOrder.AvgPx + ", " + executions.RowCount + " rows, " + string.Join(" ", reports.Select(r => r.ExecType + ":" + r.CumQty)));
			}
			finally
			{
				if (list != null) TheProgram.OnUi(() => list.Close());
				Stop(client, form);
			}
		}

		/// <summary>
		/// Execuções lists the BI order's fill; Desfazer execução on it, with a reason, takes it back: the BI order's Executado
		/// drops and its client gets the bust (150=H); on the bust's own row, nothing is left to bust and the program says so.
		/// </summary>
		[Fact]
		public void Busted_execution_of_a_BI_order_is_taken_back_for_the_desk_and_its_client()
		{
			FixClient client = StartAndLogOn(out FrmDdeServer form);
			var reports = new System.Collections.Concurrent.ConcurrentBag<IExecutionReport>();
			client.Receiver.ExecutionReport += (s, e) => reports.Add(e.Message);
			FrmOrderList list = null;
			try
			{
				UiBiOrder bi = AcceptedBi(client, "C-BUST", 2300);
				OrdersBiTests.ManualFill(bi, 100, 27.10);
				Assert.True(TheProgram.WaitFor(() => bi.BrokerOrder.CumQty == 100 && reports.Any(r => r.ClOrdID == "C-BUST" && r.ExecType == ExecType.Trade)), "filled");
				list = Ordens(bi);
				DataGridView executions = OrdersWindowsTests.Field<FrmOrderTypeList>(list, "_executions").DataGrid;
				DataGridViewRow Row(bool bust) => executions.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => ((IUiOrder)r.DataBoundItem).OrderID == bi.OrderID && (((LorraLin.Broker.IFixOrder)((IUiOrder)r.DataBoundItem).BrokerOrder).ExecType == ExecType.TradeCancel) == bust);
				Assert.True(TheProgram.WaitFor(() => Row(false) != null), "execution listed: " + executions.RowCount);
				// Clicked as the user does: Execuções is the grid the buttons act on, the row selected.
				var grid = typeof(FrmOrderList).GetProperty("SelectedGrid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				void Click(bool bust) => TheProgram.OnUi(() => { grid.SetValue(list, Enum.Parse(grid.PropertyType, "Executions")); executions.ClearSelection(); Row(bust).Selected = true; });
				Click(false);
				TheProgram.OnUi(() => TheProgram.Main.BeginInvoke((Action)(() => list.TradeBustSelected())));
				OrdersBiTests.Reason("Execucao errada");
				Assert.True(TheProgram.WaitFor(() => bi.BrokerOrder.CumQty == 0 && ((UiExec)Row(false).DataBoundItem).IsCanceled && Row(true) != null
					&& reports.Any(r => r.ClOrdID == "C-BUST" && r.ExecType == ExecType.TradeCancel && r.CumQty == 0)),
					bi.BrokerOrder.CumQty + ", " + string.Join(" ", reports.Select(r => r.ExecType + ":" + r.CumQty)));

				Click(true);
				Assert.Contains("Nenhuma execução para ser desfeita", OrdersImportTests.WithBoxes(() => list.TradeBustSelected(), DialogResult.OK));
			}
			finally
			{
				if (list != null) TheProgram.OnUi(() => list.Close());
				Stop(client, form);
			}
		}

		/// <summary>Desfazer execução of two of the BI order's three fills, one after the other: its client gets both busts (150=H), Executado 200 then 100.</summary>
		[Fact]
		public void Two_busts_in_a_row_of_a_BI_order_both_reach_its_client()
		{
			FixClient client = StartAndLogOn(out FrmDdeServer form);
			var reports = new System.Collections.Concurrent.ConcurrentBag<IExecutionReport>();
			client.Receiver.ExecutionReport += (s, e) => reports.Add(e.Message);
			try
			{
				UiBiOrder bi = AcceptedBi(client, "C-BUST2", 5300);
				for (int i = 0; i < 3; i++) OrdersBiTests.ManualFill(bi, 100, 27.10);
				UiExec[] fills = null;
				Assert.True(TheProgram.WaitFor(() => bi.BrokerOrder.CumQty == 300
					&& (fills = TheProgram.OnUi(() => DirOrdDataManager.ExecutionDataSync.Data.OfType<UiExec>().Where(e => e.OrderID == bi.OrderID).ToArray())).Length == 3), "fills");
				string Busts() => string.Join(" ", reports.Where(r => r.ClOrdID == "C-BUST2" && r.ExecType == ExecType.TradeCancel).Select(r => r.CumQty).OrderBy(q => q));
				for (int i = 0; i < 2; i++)
				{
					OrdersBiTests.Bust(fills[i]);
					Assert.True(TheProgram.WaitFor(() => bi.BrokerOrder.CumQty == 200 - 100 * i), "fills: " + bi.BrokerOrder.CumQty);
				}
				Assert.True(TheProgram.WaitFor(() => Busts() == "100 200"), "busts to the client: " + Busts());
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
		/// The client replaces, then cancels, its BI order the desk took: each waits for the desk (150=E, 150=6), and the
		/// desk's BI window (opened from the order's row) accepts the replace (150=5 with 2400 @ 27.30, the row following)
		/// and rejects the cancel (35=9, the order as it was).
		/// </summary>
		[Fact]
		public void Clients_replace_and_cancel_of_an_accepted_BI_order_wait_for_the_desk()
		{
			FixClient client = StartAndLogOn(out FrmDdeServer form);
			var reports = new System.Collections.Concurrent.ConcurrentQueue<IExecutionReport>();
			var rejects = new System.Collections.Concurrent.ConcurrentQueue<IOrderCancelReject>();
			client.Receiver.ExecutionReport += (s, e) => reports.Enqueue(e.Message);
			client.Receiver.OrderCancelReject += (s, e) => rejects.Enqueue(e.Message);
			try
			{
				UiBiOrder bi = AcceptedBi(client, "C-BR", 3500);
				IOrderCancelReplaceRequest replace = client.Factory.NewOrderCancelReplaceRequest();
				replace.ClOrdID = "C-BR-2";
				replace.OrigClOrdID = "C-BR";
				replace.Account = "12345";
				replace.Symbol = "PETR4";
				replace.Side = Side.Buy;
				replace.OrderQty = 2400;
				replace.OrdType = OrdType.Limit;
				replace.Price = 27.30;
				replace.TransactTime = DateTime.UtcNow;
				client.Sender.Send(replace);
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ExecType == ExecType.PendingReplace) && bi.BrokerOrder.OrdStatus == OrdStatus.PendingReplace && bi.PendingOrder?.OrderQty == 2400), "pending replace");
				// The window that pops up for it (the order's report and its request each show it) has it once.
				Thread.Sleep(500);
				Assert.True(TheProgram.OnUi(() => Application.OpenForms.OfType<FrmBiOrder>().All(f => OrdersWindowsTests.Field<System.Collections.Generic.List<UiBiOrder>>(f, "_biOrders").Count(o => o == bi) <= 1)), "queued twice");
				Desk(bi, OrdStatus.PendingReplace, "btnAccept");
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ExecType == ExecType.Replaced && r.ClOrdID == "C-BR-2" && r.OrderQty == 2400 && r.Price == 27.30)
					&& bi.BrokerOrder.OrderQty == 2400 && bi.BrokerOrder.OrdStatus == OrdStatus.New), "replaced: " + bi.BrokerOrder.OrderQty);

				IOrderCancelRequest cancel = client.Factory.NewOrderCancelRequest();
				cancel.ClOrdID = "C-BR-3";
				cancel.OrigClOrdID = "C-BR-2";
				cancel.OrderID = bi.OrderID;
				cancel.Symbol = "PETR4";
				cancel.Side = Side.Buy;
				cancel.TransactTime = DateTime.UtcNow;
				client.Sender.Send(cancel);
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ExecType == ExecType.PendingCancel) && bi.BrokerOrder.OrdStatus == OrdStatus.PendingCancel), "pending cancel");
				Desk(bi, OrdStatus.PendingCancel, "btnReject");
				Assert.True(TheProgram.WaitFor(() => rejects.Any(r => r.ClOrdID == "C-BR-3" && r.OrdStatus == OrdStatus.New) && bi.BrokerOrder.OrdStatus == OrdStatus.New), "cancel rejected");
				Assert.DoesNotContain(reports, r => r.ExecType == ExecType.Canceled);
			}
			finally
			{
				Stop(client, form);
			}
		}

		/// <summary>
		/// Each request of the client's BI order is answered under its own ClOrdID: its replace's 150=E and 150=5 (41 the
		/// order's) name the replace, a cancel sent while it waits for the desk names the cancel (150=6, then 35=9: one
		/// request at a time); a replace changing Side and one the desk rejects get 35=9 (434=2), with no report naming a
		/// ClOrdID the client never sent; a later fill names the replace done.
		/// </summary>
		[Fact]
		public void Clients_requests_of_a_BI_order_are_answered_under_their_own_ClOrdIDs()
		{
			FixClient client = StartAndLogOn(out FrmDdeServer form);
			var reports = new System.Collections.Concurrent.ConcurrentQueue<IExecutionReport>();
			var rejects = new System.Collections.Concurrent.ConcurrentQueue<IOrderCancelReject>();
			client.Receiver.ExecutionReport += (s, e) => reports.Enqueue(e.Message);
			client.Receiver.OrderCancelReject += (s, e) => rejects.Enqueue(e.Message);
			string Seen() => string.Join(" ", reports.Select(r => r.ExecType + ":" + r.ClOrdID + "/" + r.OrigClOrdID)) + " | " + string.Join(" ", rejects.Select(r => r.CxlRejResponseTo + ":" + r.ClOrdID + "/" + r.OrigClOrdID));
			void Send(LorraLin.Fix.IOrderCancelOrReplaceRequest request, string clOrdId, string origClOrdId, Side side, double price)
			{
				request.ClOrdID = clOrdId;
				request.OrigClOrdID = origClOrdId;
				request.Symbol = "PETR4";
				request.Side = side;
				request.TransactTime = DateTime.UtcNow;
				if (request is IOrderCancelReplaceRequest replace)
				{
					replace.Account = "12345";
					replace.OrderQty = 4200;
					replace.OrdType = OrdType.Limit;
					replace.Price = price;
				}
				client.Sender.Send(request);
			}
			try
			{
				UiBiOrder bi = AcceptedBi(client, "C-ID", 4200);
				Send(client.Factory.NewOrderCancelReplaceRequest(), "C-ID-2", "C-ID", Side.Buy, 27.30);
				Assert.True(TheProgram.WaitFor(() => bi.BrokerOrder.OrdStatus == OrdStatus.PendingReplace), "pending replace: " + Seen());
				Send(client.Factory.NewOrderCancelRequest(), "C-ID-3", "C-ID", Side.Buy, 0);
				Assert.True(TheProgram.WaitFor(() => rejects.Any(r => r.ClOrdID == "C-ID-3")), "cancel refused: " + Seen());
				Desk(bi, OrdStatus.PendingReplace, "btnAccept");
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ExecType == ExecType.Replaced)), "replaced: " + Seen());
				Send(client.Factory.NewOrderCancelReplaceRequest(), "C-ID-4", "C-ID-2", Side.Sell, 27.40);
				Send(client.Factory.NewOrderCancelReplaceRequest(), "C-ID-5", "C-ID-2", Side.Buy, 27.40);
				Assert.True(TheProgram.WaitFor(() => bi.BrokerOrder.OrdStatus == OrdStatus.PendingReplace), "pending replace: " + Seen());
				Desk(bi, OrdStatus.PendingReplace, "btnReject");
				OrdersBiTests.ManualFill(bi, 100, 27.20);
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ExecType == ExecType.Trade)), "fill: " + Seen());

				string Of(ExecType type) => string.Join(" ", reports.Where(r => r.ExecType == type).Select(r => r.ClOrdID + "/" + r.OrigClOrdID));
				Assert.Equal("C-ID-2/C-ID C-ID-5/C-ID-2", Of(ExecType.PendingReplace));
				Assert.Equal("C-ID-3/C-ID", Of(ExecType.PendingCancel));
				Assert.Equal("C-ID-2/C-ID", Of(ExecType.Replaced));
				Assert.Equal("C-ID-2/", Of(ExecType.Trade));
				Assert.Equal("OrderCancelRequest:C-ID-3/C-ID OrderCancelReplaceRequest:C-ID-4/C-ID-2 OrderCancelReplaceRequest:C-ID-5/C-ID-2",
					string.Join(" ", rejects.Select(r => r.CxlRejResponseTo + ":" + r.ClOrdID + "/" + r.OrigClOrdID)));
				Assert.All(reports, r => Assert.StartsWith("C-ID", r.ClOrdID));
				Assert.DoesNotContain(reports, r => r.ExecType == ExecType.Rejected);
			}
			finally
			{
				Stop(client, form);
			}
		}

		/// <summary>
		/// The client sends a replace and, the replace still open, a cancel of its order: it gets the cancel's 150=6 (39=6),
		/// the replace's 150=5 and the cancel's 150=4.
		/// </summary>
		[Fact]
		public void Clients_replace_answered_after_its_cancel_was_sent_is_reported()
		{
			FixClient client = StartAndLogOn(out FrmDdeServer form);
			var reports = new System.Collections.Concurrent.ConcurrentQueue<IExecutionReport>();
			client.Receiver.ExecutionReport += (s, e) => reports.Enqueue(e.Message);
			try
			{
				client.Sender.Send(NewOrder(client, "C-RC", Side.Buy, 4100, 26.00));
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ClOrdID == "C-RC" && r.ExecType == ExecType.New)), "new");
				IOrderCancelReplaceRequest replace = client.Factory.NewOrderCancelReplaceRequest();
				replace.ClOrdID = "C-RC-2";
				replace.OrigClOrdID = "C-RC";
				replace.Account = "12345";
				replace.Symbol = "PETR4";
				replace.Side = Side.Buy;
				replace.OrderQty = 4100;
				replace.OrdType = OrdType.Limit;
				replace.Price = 26.10;
				replace.TransactTime = DateTime.UtcNow;
				IOrderCancelRequest cancel = client.Factory.NewOrderCancelRequest();
				cancel.ClOrdID = "C-RC-3";
				cancel.OrigClOrdID = "C-RC-2";
				cancel.OrderID = reports.First(r => r.ClOrdID == "C-RC" && r.ExecType == ExecType.New).OrderID;
				cancel.Symbol = "PETR4";
				cancel.Side = Side.Buy;
				cancel.TransactTime = DateTime.UtcNow;
				// The robot server's answers wait (its FIX lines' decoder held) until the cancel left: the replace is answered after it.
				lock (OrdersWindowsTests.Field<object>(TheProgram.LogIn(), "_fixDecoder"))
				{
					client.Sender.Send(replace);
					client.Sender.Send(cancel);
					Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ExecType == ExecType.PendingCancel)), "pending cancel");
				}
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ExecType == ExecType.Canceled)), "canceled");
				Assert.True(reports.Any(r => r.ExecType == ExecType.Replaced && r.Price == 26.10) && reports.Any(r => r.ExecType == ExecType.PendingCancel && r.OrdStatus == OrdStatus.PendingCancel),
					string.Join(" ", reports.Select(r => r.ExecType + ":" + r.OrdStatus)));
			}
			finally
			{
				Stop(client, form);
			}
		}

		/// <summary>The desk opens the BI order's window from its row, as a double click does, and answers with the button once it is live.</summary>
		static void Desk(UiBiOrder bi, OrdStatus status, string button)
		{
			FrmBiOrder window = null;
			TheProgram.OnUi(() => TheProgram.LogIn().Context.Get<BiOrderControl>().ShowBiOrderDetails(bi, false));
			Assert.True(TheProgram.WaitFor(() => (window = Application.OpenForms.OfType<FrmBiOrder>().LastOrDefault(f => f.BiOrder == bi)) != null
				&& window.OrdStatus == status && OrdersWindowsTests.Field<Button>(window, button).Enabled), "the desk's window: " + window?.OrdStatus);
			TheProgram.OnUi(() => OrdersWindowsTests.Field<Button>(window, button).PerformClick());
		}

		/// <summary>
		/// Drop copy is on (the stand-in's data): Verificar DC on the client's BI order, in Ordens, lists its drop-copy trade
		/// in Execuções não associadas, naming the order; assigned to it there, the trade is the order's fill (Executado 300,
		/// the client's 150=F).
		/// </summary>
		[Fact]
		public void Drop_copy_trade_checked_and_assigned_to_a_BI_order_is_its_fill()
		{
			FixClient client = StartAndLogOn(out FrmDdeServer form);
			var reports = new System.Collections.Concurrent.ConcurrentQueue<IExecutionReport>();
			client.Receiver.ExecutionReport += (s, e) => reports.Enqueue(e.Message);
			FrmOrderList list = null;
			try
			{
				UiBiOrder bi = AcceptedBi(client, "C-DC", 3600);
				list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmOrderList(true));
				DataGridView grid = list.ParentOrders.DataGrid;
				Assert.True(TheProgram.WaitFor(() => grid.Rows.Cast<DataGridViewRow>().Any(r => r.DataBoundItem == bi)), "BI row");
				TheProgram.OnUi(() =>
				{
					grid.Focus();
					grid.ClearSelection();
					grid.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem == bi).Selected = true;
				});
				AssignDropCopy(list, bi);
				Assert.True(TheProgram.WaitFor(() => bi.BrokerOrder.CumQty == 300 && reports.Any(r => r.ExecType == ExecType.Trade && r.CumQty == 300)), "fill: " + bi.BrokerOrder.CumQty);
			}
			finally
			{
				if (list != null)
					TheProgram.OnUi(() => list.Close());
				Stop(client, form);
			}
		}

		/// <summary>Verificar DC on the BI order's row chosen in Ordens; in Execuções não associadas its drop-copy trade assigned to it (its row's menu), the window closed.</summary>
		internal static void AssignDropCopy(FrmOrderList list, UiBiOrder bi)
		{
			Button check = OrdersWindowsTests.Field<Button>(list, "btnCheckPastDcTrade");
			Assert.True(TheProgram.WaitFor(() => check.Enabled), "Verificar DC");
			TheProgram.OnUi(() => check.PerformClick());
			FrmUnmatchedExecutions unmatched = null;
			DataGridView rows = null;
			int row = -1;
			Assert.True(TheProgram.WaitFor(() => (unmatched = Application.OpenForms.OfType<FrmUnmatchedExecutions>().FirstOrDefault(f => f.Visible)) != null
				&& (row = (rows = OrdersWindowsTests.Field<DataGridView>(unmatched, "dtg")).Rows.Cast<DataGridViewRow>()
					.FirstOrDefault(r => ((IUiOrder)r.DataBoundItem).PossibleOrderIds?.Split(';').Contains(bi.OrderID) == true)?.Index ?? -1) >= 0), "unmatched execution");
			TheProgram.OnUi(() => { rows.ClearSelection(); rows.Rows[row].Selected = true; });
			// The row's menu, as a right click on it asks for it.
			TheProgram.OnUi(() => typeof(DataGridView).GetMethod("OnCellContextMenuStripNeeded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(rows, new object[] { new DataGridViewCellContextMenuStripNeededEventArgs(0, row) }));
			TheProgram.OnUi(() => rows.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Tag == bi).PerformClick());
			Assert.True(TheProgram.WaitFor(() => bi.BrokerOrder.CumQty > 0), "assigned");
			TheProgram.OnUi(() => unmatched.Close());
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

		/// <summary>The tags the program's dictionary (Resources/FixOrders_44.xml) requires of a 35=8 and a 35=9, those of their required components too.</summary>
		static readonly System.Collections.Generic.Dictionary<string, int[]> Required = RequiredTags();

		static System.Collections.Generic.Dictionary<string, int[]> RequiredTags()
		{
			var fix = System.Xml.Linq.XDocument.Load(new System.IO.MemoryStream(LorraLin.Interface.Core.Properties.Resources.FixOrders_44)).Root;
			System.Xml.Linq.XElement Named(string list, string name) => fix.Element(list).Elements().Single(e => (string)e.Attribute("name") == name);
			System.Collections.Generic.IEnumerable<int> Of(System.Xml.Linq.XElement e) => e.Elements().Where(f => (string)f.Attribute("required") == "Y")
				.SelectMany(f => f.Name == "component" ? Of(Named("components", (string)f.Attribute("name"))) : new[] { (int)Named("fields", (string)f.Attribute("name")).Attribute("number") });
			return new[] { "8", "9" }.ToDictionary(t => t, t => Of(fix.Element("messages").Elements().Single(m => (string)m.Attribute("msgtype") == t)).ToArray());
		}

		/// <summary>Each 35=8 and 35=9 a client of StartAndLogOn got without a tag the dictionary requires; Stop checks there is none.</summary>
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<FixClient, System.Collections.Concurrent.ConcurrentQueue<string>> Missing = new System.Runtime.CompilerServices.ConditionalWeakTable<FixClient, System.Collections.Concurrent.ConcurrentQueue<string>>();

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
			var missing = Missing.GetOrCreateValue(client);
			client.Receiver.MessageBytes += (s, bytes, start, length, msg) =>
			{
				string[] fields = System.Text.Encoding.ASCII.GetString(bytes, start, length).Split('\x01');
				string type = fields.FirstOrDefault(f => f.StartsWith("35="))?.Substring(3);
				int[] lacking = type != null && Required.ContainsKey(type) ? Required[type].Where(t => !fields.Any(f => f.StartsWith(t + "=") && f.Length > (t + "=").Length)).ToArray() : new int[0];
				if (lacking.Length > 0)
					missing.Enqueue(string.Join("|", fields.Where(f => f.StartsWith("35=") || f.StartsWith("11=") || f.StartsWith("150=") || f.StartsWith("39="))) + " lacks " + string.Join(",", lacking));
			};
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
			var missing = Missing.GetOrCreateValue(client);
			Assert.True(missing.IsEmpty, "required tags missing: " + string.Join("; ", missing));
		}
	}
}
