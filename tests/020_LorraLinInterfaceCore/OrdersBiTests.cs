using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Broker;
using LorraLin.Fix;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Orders;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// BI orders (HandlInst 3) the stand-in holds pending new for the desk, accepted or rejected from the
	/// program; a robot order's manual leg in the pending legs window.
	/// </summary>
	public class OrdersBiTests
	{
		/// <summary>A client's BI order as the program's FIX order server passes it on: through the session's broker.</summary>
		internal static UiBiOrder SendBi(double qty, Side side = Side.Buy)
		{
			var client = TheProgram.LogIn();
			TheProgram.OnUi(() =>
			{
				IBroker broker = client.Context.Get<IBroker>();
				LorraLin.Broker.IOrder order = broker.NewOrder();
				order.Symbol = "PETR4";
				order.Side = side;
				order.OrderQty = qty;
				order.Price = 27.00;
				order.Account = "12345";
				order.HandlInst = LorraLin.Fix.HandlInst.Manual;
				broker.SendNewOrder(order);
			});
			Assert.True(TheProgram.WaitFor(() => Bi(qty, side)?.BrokerOrder.OrdStatus == OrdStatus.PendingNew), "pending new");
			return Bi(qty, side);
		}

		static UiBiOrder Bi(double qty, Side side) => DirOrdDataManager.ParentOrderSync.Data.OfType<UiBiOrder>()
			.FirstOrDefault(o => o.BrokerOrder.Symbol == "PETR4" && o.BrokerOrder.OrderQty == qty && o.BrokerOrder.Side == side);

		[Fact]
		public void Bi_order_accepted_by_the_desk_becomes_working()
		{
			UiBiOrder order = SendBi(1100);
			TheProgram.OnUi(() => TheProgram.LogIn().Context.Get<BiOrderControl>().AcceptNew(order));
			Assert.True(TheProgram.WaitFor(() => order.BrokerOrder.OrdStatus == OrdStatus.New), order.BrokerOrder.OrdStatus.ToString());
		}

		[Fact]
		public void Bi_order_rejected_with_a_reason_is_refused()
		{
			UiBiOrder order = SendBi(1200);
			Reject(order);
			Assert.True(TheProgram.WaitFor(() => order.BrokerOrder.OrdStatus == OrdStatus.Rejected), order.BrokerOrder.OrdStatus.ToString());
			Assert.Equal("Sem limite", order.BrokerOrder.Text);
		}

		/// <summary>The reject asks the reason in a dialog: typed and confirmed as the user does.</summary>
		static void Reject(UiBiOrder order)
		{
			TheProgram.OnUi(() => TheProgram.Main.BeginInvoke((Action)(() => TheProgram.LogIn().Context.Get<BiOrderControl>().RejectNew(order))));
			Reason("Sem limite");
		}

		/// <summary>The reason dialog of a desk action (reject, Finalizar por hoje, Desfazer execução): typed and confirmed.</summary>
		internal static void Reason(string text)
		{
			Assert.True(TheProgram.WaitFor(() => Application.OpenForms.OfType<FrmSingleLineEdit>().Any(f => f.Visible)), "reason dialog");
			TheProgram.OnUi(() =>
			{
				Form dialog = Application.OpenForms.OfType<FrmSingleLineEdit>().First();
				dialog.Controls.OfType<ComboBox>().Single().Text = text;
				dialog.Controls.OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
			});
		}

		/// <summary>Desfazer execução of the fill, with this reason.</summary>
		internal static void Bust(UiExec fill, string reason = "Execucao errada")
		{
			TheProgram.OnUi(() => TheProgram.Main.BeginInvoke((Action)(() => TheProgram.LogIn().Context.Get<ExecutionControl>().TradeBust(new IUiOrder[] { fill }))));
			Reason(reason);
		}

		/// <summary>A manual fill of the BI order as Ordens sends it ("Ordem BI manual", "Colar execuções manuais BI"): through the session's broker.</summary>
		internal static void ManualFill(IUiOrder bi, double qty, double price) => TheProgram.OnUi(() =>
		{
			IBroker broker = TheProgram.LogIn().Context.Get<IBroker>();
			var fill = (LorraLin.InterfaceServer.Core.IOrder)broker.NewOrder();
			fill.Symbol = bi.Symbol;
			fill.Side = bi.SideValue;
			fill.IsBiManualFill = true;
			fill.BiParentOrderID = bi.OrderID;
			fill.HandlInst = LorraLin.Fix.HandlInst.AutoMayReceiveBiCheck;
			fill.OrderQty = qty;
			fill.Price = price;
			broker.SendNewOrder(fill);
		});

		/// <summary>The order's rows in Ordens: the pending "Int n" row it showed as sent, until its own report replaces it.</summary>
		static IUiOrder[] Rows(UiBiOrder order) => DirOrdDataManager.ChildOrderSync.Data.Where(o => o.BrokerOrder.ClOrdID == order.BrokerOrder.ClOrdID).ToArray();
		static string States(UiBiOrder order) => string.Join(" ", Rows(order).Select(o => o.OrderID + ":" + o.OrdStatusValue));

		[Fact]
		public void Bi_orders_answered_by_the_desk_leave_no_pending_row()
		{
			UiBiOrder accepted = SendBi(1400), rejected = SendBi(1500);
			TheProgram.OnUi(() => TheProgram.LogIn().Context.Get<BiOrderControl>().AcceptNew(accepted));
			Reject(rejected);
			Assert.True(TheProgram.WaitFor(() => States(accepted) == accepted.OrderID + ":New" && States(rejected) == rejected.OrderID + ":Rejected"), States(accepted) + " / " + States(rejected));
			// Their group (PETR4, 12345) counts open only what its orders have open.
			IUiOrder group = DirOrdDataManager.GetParentOrder(Rows(rejected)[0].ParentOrderID);
			double Open() => DirOrdDataManager.ChildOrderSync.Data.Where(o => o.ParentOrderID == group.OrderID && o.IsOpen).Sum(o => o.OpenQty);
			Assert.True(TheProgram.WaitFor(() => group.OpenQty == Open()), group.OpenQty + " != " + Open());
		}

		[Fact]
		public void Bi_order_assigned_to_the_trader_is_auto_executed_as_a_robot_order()
		{
			UiBiOrder order = SendBi(1300);
			var control = TheProgram.LogIn().Context.Get<BiOrderControl>();
			// Accepted, then assigned once the acceptance is back, as the desk does it.
			TheProgram.OnUi(() => control.AcceptNew(order));
			Assert.True(TheProgram.WaitFor(() => order.BrokerOrder.OrdStatus == OrdStatus.New), "accepted");
			TheProgram.OnUi(() => control.AssignUsers(new IUiOrder[] { order }, "trader;1"));
			Assert.True(TheProgram.WaitFor(() => order.ExecBroker == "trader"), "assigned: " + order.ExecBroker);

			// A BI auto exec rule's executor, as the order list's menu runs it: the VWAP template with its tolerance typed in
			// (the templates' "no tolerance" value, double.MinValue, does not read back from the EF10 text: see the report).
			var executor = new VoBiOrderExecutor { QuickOrder = (VoQuickOrderNode)Config.User.FindQuickOrder("VWAP", true).Clone() };
			executor.QuickOrder.VirtualOrder.DifferenceTol = 0.01;
			Assert.Null(TheProgram.OnUi(() => executor.Execute(order)));
			Assert.True(TheProgram.WaitFor(() => DataManager.VirtualOrderMapper.BaseData.Data.Any(i => i.VirtualOrder?.OrderID == order.OrderID && i.Symbol == "PETR4")), "robot order");
		}

		/// <summary>
		/// The desk accepts the first of two BI orders in the window, its report back before the click's handler goes on to
		/// the next order (a quick server): the window shows the second, still to be answered.
		/// </summary>
		[Fact]
		public void Bi_window_goes_on_to_the_next_order_after_an_accept()
		{
			UiBiOrder first = SendBi(2600), second = SendBi(2700);
			bool reported = false;
			LorraLin.Common.Utils.Deleg<UiBiOrder> onReport = o => reported |= o == first && o.BrokerOrder.OrdStatus == OrdStatus.New;
			FrmBiOrder form = TheProgram.OnUi(() =>
			{
				TheProgram.LogIn().Context.Get<BiOrderControl>().ShowBiOrderDetails(first, false);
				FrmBiOrder shown = Application.OpenForms.OfType<FrmBiOrder>().Last();
				shown.AddNextBiOrder(second);
				DirOrdDataManager.BiOrderUpdated += onReport; // after the window's own handler
				shown.AcceptNew += o => System.Threading.SpinWait.SpinUntil(() => reported, 5000);
				return shown;
			});
			try
			{
				Button accept = OrdersWindowsTests.Field<Button>(form, "btnAccept");
				Assert.True(TheProgram.WaitFor(() => accept.Enabled), "Aceitar");
				TheProgram.OnUi(() => accept.PerformClick());
				Assert.True(reported, "report");
				TheProgram.OnUi(() => { }); // the calls queued meanwhile have run
				Assert.True(TheProgram.OnUi(() => !form.IsDisposed && form.BiOrder == second), form.IsDisposed ? "closed" : form.BiOrder.OrderID);
			}
			finally
			{
				DirOrdDataManager.BiOrderUpdated -= onReport;
				TheProgram.OnUi(() => form.Close());
			}
		}

		/// <summary>A BI order accepted by the desk, and Ordens with its row chosen in the groups grid, as the user clicks it.</summary>
		static FrmOrderList OrdersWithBiRow(UiBiOrder order)
		{
			TheProgram.OnUi(() => TheProgram.LogIn().Context.Get<BiOrderControl>().AcceptNew(order));
			Assert.True(TheProgram.WaitFor(() => order.BrokerOrder.OrdStatus == OrdStatus.New), "accepted");
			var list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmOrderList(true));
			DataGridView grid = list.ParentOrders.DataGrid;
			Assert.True(TheProgram.WaitFor(() => grid.Rows.Cast<DataGridViewRow>().Any(r => r.DataBoundItem == order)), "BI row");
			TheProgram.OnUi(() =>
			{
				grid.Focus();
				grid.ClearSelection();
				grid.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem == order).Selected = true;
			});
			return list;
		}

		/// <summary>Compra on the chosen row, its ticket filled in (the quantity at 26.95 unless priced) and sent.</summary>
		static LorraLin.Interface.Core.Orders.FrmOrder Buy(FrmOrderList list, double qty, double price = 26.95)
		{
			var ticket = TheProgram.OnUi(() =>
			{
				OrdersWindowsTests.Field<Button>(list, "btBuy").PerformClick();
				return Application.OpenForms.OfType<LorraLin.Interface.Core.Orders.FrmOrder>().Last(f => f.Visible);
			});
			// Its client box takes the parent's account once the symbol's info says its exchange (Bovespa only).
			Assert.True(TheProgram.WaitFor(() => !OrdersWindowsTests.Field<CmbClientAccount>(ticket, "cmbClient").HasBmf), "exchange");
			TheProgram.OnUi(() =>
			{
				ticket.OrderQty = qty;
				OrdersWindowsTests.Field<CheckBox>(ticket, "chkPrice").Checked = true;
				ticket.Price = price;
				typeof(LorraLin.Interface.Core.Orders.FrmOrder).GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ticket, null);
			});
			return ticket;
		}

		/// <summary>Compra on the BI row: the ticket opens with the BI order as its parent and the order sent from it is the BI order's child.</summary>
		[Fact]
		public void Buy_on_a_BI_row_opens_a_ticket_with_the_BI_order_as_parent()
		{
			UiBiOrder order = SendBi(3300);
			FrmOrderList list = OrdersWithBiRow(order);
			try
			{
				Assert.Same(order, Buy(list, 300).ParentOrder);
				// Sent, it is confirmed and listed under the BI order: its parent (6002) leaves with it.
				Assert.True(TheProgram.WaitFor(() => DirOrdDataManager.ChildOrderSync.Data.Any(o => o.OrderQty == 300 && o.Price == 26.95 && o.OrdStatusValue == LorraLin.InterfaceServer.Core.ExtendedOrdStatus.New && o.ParentOrderID == order.OrderID)), "sent as the BI order's child");
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>
		/// Ordem de Robô → VWAP on the BI row: the ticket opens bound to the BI order with its one leg (edit, if any, sees
		/// its VWAP form first) and is sent (Executar, each box answered as the user does) until the BI order has a robot
		/// order. What the boxes asked.
		/// </summary>
		static string RobotOrder(FrmOrderList list, UiBiOrder order, Action<Control> edit = null)
		{
			FrmBiLegAssignment legs = null;
			try
			{
				TheProgram.OnUi(() =>
				{
					var items = AlgorithmOrderMenu.BuildAlgorithmMenu(list.OnRobotOrderItemClicked).Items.OfType<ToolStripMenuItem>().ToList();
					for (int i = 0; i < items.Count; i++)
						items.AddRange(items[i].DropDownItems.OfType<ToolStripMenuItem>());
					items.First(i => i.Text == "VWAP" && i.Tag != null).PerformClick();
				});
				legs = TheProgram.OnUi(() => Application.OpenForms.OfType<FrmBiLegAssignment>().Last());
				var ticket = OrdersWindowsTests.Field<LorraLin.Interface.Core.FrmOrder>(legs, "_orderForm");
				if (edit != null) TheProgram.OnUi(() => edit((Control)ticket.ActiveOrderForm));
				string asked = "";
				TheProgram.OnUi(() => ticket.BeginInvoke(new Action(((Button)ticket.Controls.Find("btnExecute", true)[0]).PerformClick)));
				Assert.True(TheProgram.WaitFor(() =>
				{
					// Each box answered as the user does: Sim where it asks, OK where it only tells.
					foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.DialogResult == DialogResult.None).ToList())
					{
						asked += OrdersWindowsTests.Field<string>(box, "msgbox_text") + "\n";
						box.DialogResult = OrdersWindowsTests.Field<MessageBoxButtons>(box, "msgbox_buttons") == MessageBoxButtons.YesNo ? DialogResult.Yes : DialogResult.OK;
					}
					return DataManager.VirtualOrderMapper.BaseData.Data.Any(i => i.VirtualOrder?.OrderID == order.OrderID);
				}), "robot order: " + asked);
				return asked;
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					if (legs != null && !legs.IsDisposed) LorraLin.Common.Utils.ControlUtils.GetTopLevelForm(OrdersWindowsTests.Field<LorraLin.Interface.Core.FrmOrder>(legs, "_orderForm")).Hide();
				});
			}
		}

		/// <summary>Ordem de Robô → VWAP on the BI row: the ticket is sent with its one leg, and its robot order is listed as the BI order's child.</summary>
		[Fact]
		public void Robot_order_from_a_BI_row_is_sent_with_its_one_leg_as_the_BI_orders_child()
		{
			UiBiOrder order = SendBi(3400);
			FrmOrderList list = OrdersWithBiRow(order);
			try
			{
				// Its only question is the VWAP's own warning; no leg left over.
				Assert.DoesNotContain("pernas", RobotOrder(list, order));
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>The row of the BI order's robot order in Ordens' lower grid.</summary>
		static DataGridViewRow RobotRow(FrmOrderList list, UiBiOrder order) => OrdersWindowsTests.Field<FrmOrderTypeList>(list, "_childOrders").DataGrid.Rows
			.Cast<DataGridViewRow>().FirstOrDefault(r => (r.DataBoundItem as VirtualOrderItem)?.VirtualOrder?.OrderID == order.OrderID);

		/// <summary>The robot order's row chosen in Ordens' lower grid, once listed, as the user clicks it.</summary>
		static void ChooseRobotRow(FrmOrderList list, UiBiOrder order)
		{
			Assert.True(TheProgram.WaitFor(() => RobotRow(list, order) != null), "robot order row");
			TheProgram.OnUi(() =>
			{
				DataGridViewRow row = RobotRow(list, order);
				row.DataGridView.Focus();
				row.DataGridView.ClearSelection();
				row.Selected = true;
			});
		}

		/// <summary>Ordem de Robô on the BI row (5900), then Compra on its robot order's row in Ordens: the ticket, the robot order its parent, is sent.</summary>
		[Fact]
		public void Buy_on_a_robot_order_row_of_a_BI_order_sends_the_ticket()
		{
			UiBiOrder order = SendBi(5900);
			FrmOrderList list = OrdersWithBiRow(order);
			try
			{
				RobotOrder(list, order);
				ChooseRobotRow(list, order);
				Assert.IsType<VirtualOrderItem>(Buy(list, 100).ParentOrder);
				// Sent as the robot order's manual order: its row counts it open.
				string OpenQty() => TheProgram.OnUi(() => RobotRow(list, order).Cells.Cast<DataGridViewCell>().First(c => c.OwningColumn.HeaderText == "Qtd aberta").FormattedValue.ToString());
				Assert.True(TheProgram.WaitFor(() => OpenQty() == "100"), "robot order's Qtd aberta " + OpenQty());
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>
		/// The desk's Cancelar on a BI order (6000) whose robot order (VWAP 200) holds a manual order filled (Compra 100 at 27.40 on
		/// its row) and an open one (100 at 26.95): the question counts the filled one finished, and after Sim the robot order and
		/// the open one are cancelled, the filled one's cancel refused, it stays filled, and the BI order's cancel goes out.
		/// </summary>
		[Fact]
		public void Bi_order_cancel_goes_out_after_its_robot_order_with_a_filled_manual_order_is_cancelled()
		{
			UiBiOrder order = SendBi(6000);
			FrmOrderList list = OrdersWithBiRow(order);
			IRealOrderItem[] Manual() => DataManager.RealOrders.Data.Cast<IRealOrderItem>().Where(r => r.Manual && r.VirtualOrderId ==
				DataManager.VirtualOrderMapper.BaseData.Data.First(i => i.VirtualOrder?.OrderID == order.OrderID).VirtualOrderIdValue).ToArray();
			try
			{
				RobotOrder(list, order, vwap => OrdersWindowsTests.Field<TextBox>(vwap, "txtOrderQty").Text = "200");
				ChooseRobotRow(list, order);
				Buy(list, 100, 27.40);
				Assert.True(TheProgram.WaitFor(() => Manual().Any(r => r.Status == RealOrderStatus.Filled)), "filled");
				Buy(list, 100);
				Assert.True(TheProgram.WaitFor(() => Manual().Any(r => r.Status == RealOrderStatus.New)), "open");
				string question = null;
				TheProgram.OnUi(() => TheProgram.Main.BeginInvoke((Action)(() => TheProgram.LogIn().Context.Get<BiOrderControl>().AskCancel(new IUiOrder[] { order }))));
				Reason("Cliente pediu");
				OrdersWindowsTests.Answer("MessageBoxForm", box => { question = OrdersWindowsTests.Field<string>(box, "msgbox_text"); box.DialogResult = DialogResult.Yes; });
				Assert.True(TheProgram.WaitFor(() => order.BrokerOrder.OrdStatus == OrdStatus.Canceled), "BI order " + order.BrokerOrder.OrdStatus + ", manual orders " + string.Join(" ", Manual().Select(r => r.Status)));
				Assert.Contains("(1) já finalizada.", question);
				Assert.True(Manual().Select(r => r.Status).OrderBy(s => s).SequenceEqual(new[] { RealOrderStatus.Filled, RealOrderStatus.Canceled }), "manual orders");
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>The BI order's row in Ordens comes to show this Qtd. atrib. (and this Qtd aberta, if given).</summary>
		static void BiRow(FrmOrderList list, UiBiOrder order, string assigned, string open = null)
		{
			DataGridView grid = list.ParentOrders.DataGrid;
			string Cell(string header) => TheProgram.OnUi(() => grid.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem == order).Cells.Cast<DataGridViewCell>()
				.First(c => c.OwningColumn.HeaderText == header).FormattedValue.ToString());
			Assert.True(TheProgram.WaitFor(() => Cell("Qtd. atrib.") == assigned && (open == null || Cell("Qtd aberta") == open)),
				"Qtd. atrib. " + Cell("Qtd. atrib.") + ", Qtd aberta " + Cell("Qtd aberta") + " (expected " + assigned + ", " + open + ")");
		}

		/// <summary>
		/// The BI order's row in Ordens (4400) as the desk assigns it: Qtd. atrib. counts a child sent from the row (Compra,
		/// 300; Qtd aberta 300 while it is open), each manual fill (200, 100), a robot order (Ordem de Robô, its ticket
		/// prefilled with what remains, 3800, sent with 100), and no more a manual fill busted (Desfazer execução).
		/// </summary>
		[Fact]
		public void Bi_rows_assigned_quantity_counts_its_child_manual_fills_and_robot_order()
		{
			UiBiOrder order = SendBi(4400);
			FrmOrderList list = OrdersWithBiRow(order);
			void Row(string assigned, string open = null) => BiRow(list, order, assigned, open);
			try
			{
				Buy(list, 300);
				Row("300", "300");
				ManualFill(order, 200, 27.10);
				Row("500");
				ManualFill(order, 100, 27.10);
				Row("600");
				string prefilled = null;
				RobotOrder(list, order, vwap =>
				{
					TextBox qty = OrdersWindowsTests.Field<TextBox>(vwap, "txtOrderQty");
					prefilled = qty.Text;
					qty.Text = "100";
				});
				Assert.Equal("3.800", prefilled);
				Row("700");
				Bust(TheProgram.OnUi(() => DirOrdDataManager.ExecutionDataSync.Data.OfType<UiExec>().Last(e => e.OrderID == order.OrderID && ((IFixOrder)e.BrokerOrder).LastQty == 100)));
				Row("600");
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>Manual fills of 200 and 150 on the BI order (5700), then Desfazer execução of the 150 with the reason left empty: Qtd. atrib. 200, its bust not counted as a fill.</summary>
		[Fact]
		public void Bi_rows_assigned_quantity_leaves_out_a_fill_busted_with_no_reason()
		{
			UiBiOrder order = SendBi(5700);
			FrmOrderList list = OrdersWithBiRow(order);
			try
			{
				ManualFill(order, 200, 27.10);
				ManualFill(order, 150, 27.10);
				BiRow(list, order, "350");
				Bust(TheProgram.OnUi(() => DirOrdDataManager.ExecutionDataSync.Data.OfType<UiExec>().Last(e => e.OrderID == order.OrderID && ((IFixOrder)e.BrokerOrder).LastQty == 150)), "");
				BiRow(list, order, "200");
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>
		/// Ordens, Execuções at "Todas": the BI order and its group chosen in Grupos, and in Ordens its own client order (the same
		/// OrderID) and, after it, another BI order's (a sell): every chosen row's manual fill is listed.
		/// </summary>
		[Fact]
		public void Executions_of_a_BI_order_chosen_with_its_own_client_order_list_the_rows_after_it()
		{
			UiBiOrder order = SendBi(5400), other = SendBi(5400, Side.Sell);
			TheProgram.OnUi(() => TheProgram.LogIn().Context.Get<BiOrderControl>().AcceptNew(other));
			FrmOrderList list = OrdersWithBiRow(order);
			DataGridView orders = OrdersWindowsTests.Field<FrmOrderTypeList>(list, "_childOrders").DataGrid;
			DataGridView executions = OrdersWindowsTests.Field<FrmOrderTypeList>(list, "_executions").DataGrid;
			DataGridViewRow Row(DataGridView grid, string id) => grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => ((IUiOrder)r.DataBoundItem).OrderID == id);
			try
			{
				ManualFill(order, 100, 27.10);
				Assert.True(TheProgram.WaitFor(() => other.BrokerOrder.OrdStatus == OrdStatus.New), "accepted");
				ManualFill(other, 100, 27.10);
				TheProgram.OnUi(() =>
				{
					OrdersWindowsTests.Field<welterix.Common.UI.Controls.CollapsePanel>(list, "collapsePanel").GetItem(2).Collapsed = false;
					Row(list.ParentOrders.DataGrid, Rows(order)[0].ParentOrderID).Selected = true;
				});
				Assert.True(TheProgram.WaitFor(() => Row(orders, order.OrderID) != null && Row(orders, other.OrderID) != null), "client orders");
				// Chosen the other first: the grid goes through its chosen rows the last chosen first.
				TheProgram.OnUi(() => { Row(orders, other.OrderID).Selected = true; Row(orders, order.OrderID).Selected = true; });
				string Listed() => TheProgram.OnUi(() => string.Join(" ", executions.Rows.Cast<DataGridViewRow>().Select(r => ((IUiOrder)r.DataBoundItem).OrderID).Distinct().OrderBy(id => id)));
				Assert.True(TheProgram.WaitFor(() => Listed() == string.Join(" ", new[] { order.OrderID, other.OrderID }.OrderBy(id => id))), "listed: " + Listed()
					+ ", chosen: " + TheProgram.OnUi(() => string.Join(" ", orders.SelectedRows.Cast<DataGridViewRow>().Select(r => ((IUiOrder)r.DataBoundItem).OrderID))));
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>
		/// A robot order sent from the BI row (Ordem de Robô, 200), cancelled (Ordens Robô, Cancelar) with nothing executed: Qtd. atrib.
		/// counts it no more, and Compra 300 on the row then goes out under the BI order, in its Qtd aberta and Qtd. atrib.
		/// </summary>
		[Fact]
		public void Bi_rows_assigned_quantity_leaves_out_a_cancelled_robot_order()
		{
			UiBiOrder order = SendBi(5200);
			FrmOrderList list = OrdersWithBiRow(order);
			try
			{
				RobotOrder(list, order, vwap => OrdersWindowsTests.Field<TextBox>(vwap, "txtOrderQty").Text = "200");
				BiRow(list, order, "200");
				TheProgram.OnUi(() => TheProgram.LogIn().Context.Get<LorraLin.Interface.Core.Robot.Orders.RobotAlgoControl>()
					.Cancel(DataManager.VirtualOrderMapper.BaseData.Data.Where(i => i.VirtualOrder?.OrderID == order.OrderID).ToList()));
				BiRow(list, order, "0");
				Buy(list, 300);
				Assert.True(TheProgram.WaitFor(() => DirOrdDataManager.ChildOrderSync.Data.Any(o => o.OrderQty == 300 && o.ParentOrderID == order.OrderID)), "listed under the BI order");
				BiRow(list, order, "300", "300");
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>Compra of the whole BI order (5100) on its row, then Cancelar of that child: the BI row's Qtd aberta goes from 5.100 to 0.</summary>
		[Fact]
		public void Bi_rows_open_quantity_leaves_out_a_cancelled_child()
		{
			UiBiOrder order = SendBi(5100);
			FrmOrderList list = OrdersWithBiRow(order);
			IUiOrder Child() => DirOrdDataManager.ChildOrderSync.Data.FirstOrDefault(o => o.ParentOrderID == order.OrderID && o.OrdStatusValue == LorraLin.InterfaceServer.Core.ExtendedOrdStatus.New);
			try
			{
				Buy(list, 5100);
				Assert.True(TheProgram.WaitFor(() => Child() != null), "sent");
				BiRow(list, order, "5.100", "5.100");
				TheProgram.OnUi(() => TheProgram.LogIn().Context.Get<ChildOrderControl>().Cancel(new[] { Child() }));
				BiRow(list, order, "0", "0");
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>Verificar DC on the BI row, its drop-copy trade (the stand-in's DC3, a sale of 200) assigned to it in Execuções não associadas: Qtd. atrib. counts it.</summary>
		[Fact]
		public void Bi_rows_assigned_quantity_counts_an_assigned_drop_copy_trade()
		{
			UiBiOrder order = SendBi(5200, Side.Sell);
			FrmOrderList list = OrdersWithBiRow(order);
			try
			{
				LocalServerFixOrdersTests.AssignDropCopy(list, order);
				BiRow(list, order, "200");
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>Ordem de Robô on the BI row (5500), then its group chosen in Grupos: Ordens still lists the BI order's own client order (the same OrderID).</summary>
		[Fact]
		public void Robot_order_from_a_BI_row_leaves_its_own_client_order_listed_under_its_group()
		{
			UiBiOrder order = SendBi(5500);
			FrmOrderList list = OrdersWithBiRow(order);
			DataGridView groups = list.ParentOrders.DataGrid, orders = OrdersWindowsTests.Field<FrmOrderTypeList>(list, "_childOrders").DataGrid;
			try
			{
				RobotOrder(list, order);
				TheProgram.OnUi(() =>
				{
					groups.ClearSelection();
					groups.Rows.Cast<DataGridViewRow>().First(r => ((IUiOrder)r.DataBoundItem).OrderID == Rows(order)[0].ParentOrderID).Selected = true;
				});
				bool RobotListed() => DirOrdDataManager.ChildOrderOrVoDataSync.Data.OfType<VirtualOrderItem>().Any(i => i.VirtualOrder?.OrderID == order.OrderID);
				bool ClientListed() => TheProgram.OnUi(() => orders.Rows.Cast<DataGridViewRow>().Any(r => ((IUiOrder)r.DataBoundItem).OrderID == order.OrderID));
				Assert.True(TheProgram.WaitFor(() => RobotListed() && ClientListed()), "robot order listed: " + RobotListed() + ", client order listed: " + ClientListed());
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>Ordens, lower grid: a right click on the robot order sent from the BI row (5800), then on its child sent with Compra (100): the menu keeps none of the robot order's items.</summary>
		[Fact]
		public void Row_menu_of_an_order_after_a_robot_order_has_none_of_its_items()
		{
			UiBiOrder order = SendBi(5800);
			FrmOrderList list = OrdersWithBiRow(order);
			FrmOrderTypeList orders = OrdersWindowsTests.Field<FrmOrderTypeList>(list, "_childOrders");
			ContextMenuStrip menu = OrdersWindowsTests.Field<ContextMenuStrip>(orders, "ctxOrder");
			int Row(Func<object, bool> which) => TheProgram.OnUi(() => orders.DataGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => which(r.DataBoundItem))?.Index ?? -1);
			void RightClick(int row)
			{
				TheProgram.OnUi(() => orders.DataGrid.FirstDisplayedScrollingRowIndex = row);
				OrdersWindowsTests.RightClick(orders.DataGrid, TheProgram.OnUi(() => orders.DataGrid.FirstDisplayedScrollingColumnIndex), row);
			}
			try
			{
				Buy(list, 100);
				RobotOrder(list, order);
				int robot = -1, child = -1;
				Assert.True(TheProgram.WaitFor(() => (robot = Row(o => o is VirtualOrderItem)) >= 0 && (child = Row(o => !(o is VirtualOrderItem) && ((IUiOrder)o).OrderQty == 100)) >= 0), "rows");
				RightClick(robot);
				TheProgram.OnUi(() => menu.Close());
				RightClick(child);
				Assert.Empty(TheProgram.OnUi(() => menu.Items.Cast<ToolStripItem>().Where(i => i.Tag is LorraLin.Common.Interfaces.IAction).Select(i => i.Text).ToList()));
			}
			finally
			{
				TheProgram.OnUi(() => { menu.Close(); list.Close(); });
			}
		}

		[Fact]
		public void Manual_order_of_a_robot_order_shows_as_its_pending_leg()
		{
			var client = TheProgram.LogIn();
			IServer server = client.Context.Get<IServer>();
			var vo = new VirtualOrder { TraderID = "trader", Status = VirtualOrderStatus.OnHold };
			vo.Symbols.Add("VALE3");
			vo.OrderQtys.Add(900);
			vo.OrderSides.Add(OrderSide.Buy);
			TheProgram.OnUi(() => server.Send(new EFVirtualOrderMsg(vo)));
			VirtualOrderItem Leg() => DataManager.VirtualOrderMapper.BaseData.Data.FirstOrDefault(i => i.Symbol == "VALE3" && i.VirtualOrder?.OrderQtys.FirstOrDefault() == 900);
			Assert.True(TheProgram.WaitFor(() => Leg() != null), "robot order");

			// As the robot order list's manual order ticket (FrmRealOrder) sends it: below the book, so it rests.
			var ro = new RealOrder { Manual = true, Symbol = "VALE3", OrderSide = OrderSide.Buy, OrderQty = 300, PriceLimit = 60.00f, OrdType = OrderType.LIMIT,
				VirtualOrderID = Leg().VirtualOrder.VirtualOrderID, TraderID = "trader", OrderStatus = RealOrderStatus.MessageQueuedRoSend };
			TheProgram.OnUi(() => server.Send(new EFRealOrderMsg(ro)));
			Assert.True(TheProgram.WaitFor(() => Leg().HasOpenManualOrders), "open manual order");

			FrmPendingLeg form = null;
			TheProgram.OnUi(() =>
			{
				form = new FrmPendingLeg(client.Context);
				form.Show(TheProgram.Main);
				form.VirtualOrder = Leg().VirtualOrder;
			});
			try
			{
				var grid = (DataGridView)typeof(FrmPendingLeg).GetField("dtg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				Assert.True(TheProgram.WaitFor(() => grid.Rows.Count == 1), "pending leg row");
				Assert.Equal("VALE3", TheProgram.OnUi(() => ((FrmPendingLeg.IItem)grid.Rows[0].DataBoundItem).Symbol));
			}
			finally
			{
				TheProgram.OnUi(() => form.Close());
			}
		}

		/// <summary>Two BI orders auto executed after 1 and 2 seconds: each becomes its robot order, the later one too.</summary>
		[Fact]
		public void Bi_orders_auto_executed_after_different_delays_both_become_robot_orders()
		{
			UiBiOrder first = SendBi(1700), second = SendBi(1800);
			var control = TheProgram.LogIn().Context.Get<BiOrderControl>();
			TheProgram.OnUi(() => { control.AcceptNew(first); control.AcceptNew(second); });
			Assert.True(TheProgram.WaitFor(() => first.BrokerOrder.OrdStatus == OrdStatus.New && second.BrokerOrder.OrdStatus == OrdStatus.New), "accepted");
			TheProgram.OnUi(() => control.AssignUsers(new IUiOrder[] { first, second }, "trader;1"));
			// The assignment's reports change the orders' parties meanwhile, so a read that meets one is taken again.
			Assert.True(TheProgram.WaitFor(() => { try { return first.ExecBroker == "trader" && second.ExecBroker == "trader"; } catch (InvalidOperationException) { return false; } }), "assigned");
			foreach (var (order, seconds) in new[] { (first, 1), (second, 2) })
			{
				var executor = new VoBiOrderExecutor { QuickOrder = (VoQuickOrderNode)Config.User.FindQuickOrder("VWAP", true).Clone(), StartDelay = TimeSpan.FromSeconds(seconds) };
				executor.QuickOrder.VirtualOrder.DifferenceTol = 0.01;
				Assert.Null(TheProgram.OnUi(() => executor.Execute(order)));
			}
			Assert.True(TheProgram.WaitFor(() => new[] { first, second }.All(o => DataManager.VirtualOrderMapper.BaseData.Data.Any(i => i.VirtualOrder?.OrderID == o.OrderID))), "robot orders");
		}
	}
}
