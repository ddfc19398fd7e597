using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>Robot orders, imports and positions through the logged-in program and the stand-in.</summary>
	public class OrdersTests
	{
		internal static VirtualOrder NewRobotOrder(string symbol, long qty)
		{
			var vo = new VirtualOrder();
			vo.TraderID = "trader";
			vo.Symbols.Add(symbol);
			vo.OrderQtys.Add(qty);
			vo.OrderSides.Add(OrderSide.Buy);
			vo.Status = VirtualOrderStatus.OnHold;
			return vo;
		}

		internal static List<VirtualOrderItem> ItemsOf(string symbol, long qty)
		{
			return DataManager.VirtualOrderMapper.BaseData.Data
				.Where(i => i.Symbol == symbol && i.VirtualOrder != null && i.VirtualOrder.OrderQtys.FirstOrDefault() == qty).ToList();
		}

		[Fact]
		public void Robot_order_sent_through_the_session_is_acknowledged_and_follows_start_pause_cancel()
		{
			var client = TheProgram.LogIn();
			IServer server = client.Context.Get<IServer>();
			var control = client.Context.Get<RobotAlgoControl>();
			TheProgram.OnUi(() => server.Send(new EFVirtualOrderMsg(NewRobotOrder("VALE3", 700))));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("VALE3", 700).Any(i => i.StatusValue == VirtualOrderStatus.OnHold)), "OnHold");

			// The first command may cross the order's own acknowledgement on the wire: the user clicks again.
			bool open = false;
			for (int i = 0; i < 3 && !open; i++)
			{
				TheProgram.OnUi(() => control.Resume(ItemsOf("VALE3", 700)));
				open = TheProgram.WaitFor(() => ItemsOf("VALE3", 700).All(item => item.StatusValue == VirtualOrderStatus.Open));
			}
			Assert.True(open, "Open");
			TheProgram.OnUi(() => control.Suspend(ItemsOf("VALE3", 700)));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("VALE3", 700).All(i => i.StatusValue == VirtualOrderStatus.Suspended)), "Suspended");
			TheProgram.OnUi(() => control.Cancel(ItemsOf("VALE3", 700)));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("VALE3", 700).All(i => i.StatusValue == VirtualOrderStatus.Cancelled)), "Cancelled");
		}

		[Fact]
		public void Cancelled_direct_robot_order_shows_Cancelled()
		{
			var client = TheProgram.LogIn();
			// As the robot order list's Compra → Ordem Simples sends it: its shown status comes from its quantities until it is over.
			var vo = NewRobotOrder("PETR4", 4300);
			vo.TargetStrategy = StrategyAlgorithm.DirectOrder;
			TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new EFVirtualOrderMsg(vo)));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("PETR4", 4300).Any(i => i.StatusValue == VirtualOrderStatus.Inactive)), "Inactive");
			TheProgram.OnUi(() => client.Context.Get<RobotAlgoControl>().Cancel(ItemsOf("PETR4", 4300)));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("PETR4", 4300).All(i => i.StatusValue == VirtualOrderStatus.Cancelled)), "Cancelled");
		}

		[Fact]
		public void Robot_order_list_opened_from_the_menu_shows_the_robot_order_as_a_row()
		{
			var client = TheProgram.LogIn();
			IServer server = client.Context.Get<IServer>();
			TheProgram.OnUi(() => server.Send(new EFVirtualOrderMsg(NewRobotOrder("PETR4", 1234))));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("PETR4", 1234).Any()), "acknowledged");
			// As the menu item "Ordens algorítmicas" opens it.
			var list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmVirtualOrderList(false, false));
			Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => ((DataGridView)list.Controls.Find("dtgVo", true)[0]).Rows.Cast<DataGridViewRow>()
				.Any(r => r.DataBoundItem is VirtualOrderItem i && i.Symbol == "PETR4" && i.VirtualOrder.OrderQtys.FirstOrDefault() == 1234))), "row");
		}

		[Fact]
		public void Robot_order_with_an_unknown_symbol_is_rejected_by_the_stand_in()
		{
			var client = TheProgram.LogIn();
			IServer server = client.Context.Get<IServer>();
			TheProgram.OnUi(() => server.Send(new EFVirtualOrderMsg(NewRobotOrder("XXXX9", 300))));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("XXXX9", 300).Any(i => i.StatusValue == VirtualOrderStatus.Rejected)));
		}

		[Fact]
		public void Mapper_turns_a_robot_order_message_and_its_report_into_a_list_row()
		{
			TheProgram.LogIn();
			var vo = NewRobotOrder("PETR4", 1300);
			vo.VirtualOrderID = 880001;
			string line = new EFVirtualOrderMsg(vo).ToString();
			var ve = new VirtualExecReport { VirtualOrderID = 880001, Symbol = "PETR4", SymbolIndex = 0, OrderQty = 1300, OrderSide = OrderSide.Buy, Status = VirtualOrderStatus.Open };
			string report = new EFVirtualExecReportMsg(ve).ToString();
			TheProgram.OnUi(() =>
			{
				DataManager.VirtualOrderMapper.OnVirtualOrder(null, new EFVirtualOrderMsg(EFMsg.Parse(ref line)));
				DataManager.VirtualOrderMapper.OnVirtualExecReport(null, new EFVirtualExecReportMsg(EFMsg.Parse(ref report)));
			});
			var item = ItemsOf("PETR4", 1300).Single();
			Assert.Equal(880001, item.VirtualOrderIdValue);
			Assert.Equal(OrderSide.Buy, item.VirtualOrder.OrderSides[0]);
			Assert.Equal(VirtualOrderStatus.Open, item.StatusValue);
		}

		/// <summary>A robot order whose only leg has no quantity has no fill to count: its progress is 0, as its row's is.</summary>
		[Fact]
		public void Robot_order_with_no_leg_quantity_has_a_progress_of_zero()
		{
			TheProgram.LogIn();
			var vo = NewRobotOrder("PETR4", 0);
			vo.VirtualOrderID = 880002;
			string line = new EFVirtualOrderMsg(vo).ToString();
			string report = new EFVirtualExecReportMsg(new VirtualExecReport { VirtualOrderID = 880002, Symbol = "PETR4", SymbolIndex = 0, OrderQty = 0, OrderSide = OrderSide.Buy, Status = VirtualOrderStatus.Open }).ToString();
			TheProgram.OnUi(() =>
			{
				DataManager.VirtualOrderMapper.OnVirtualOrder(null, new EFVirtualOrderMsg(EFMsg.Parse(ref line)));
				DataManager.VirtualOrderMapper.OnVirtualExecReport(null, new EFVirtualExecReportMsg(EFMsg.Parse(ref report)));
			});
			Assert.Equal(0, TheProgram.OnUi(() => DataManager.GetOrCreateRobotOrder(880002).NearestToAvgProgress));
		}

		[Fact]
		public void Position_sums_fills_by_side_with_the_total_and_ignores_a_shrinking_fill()
		{
			TheProgram.LogIn();
			var position = new Position();
			TheProgram.OnUi(() =>
			{
				position.UpdatePositionAndTotal("PETR4", LorraLin.Fix.Exchange.Bovespa, "1", LorraLin.Fix.Side.BUY, 100, 27.20, 0, 0);
				position.UpdatePositionAndTotal("PETR4", LorraLin.Fix.Exchange.Bovespa, "1", LorraLin.Fix.Side.BUY, 300, 27.22, 100, 27.20);
				position.UpdatePositionAndTotal("PETR4", LorraLin.Fix.Exchange.Bovespa, "2", LorraLin.Fix.Side.SELL, 200, 27.30, 0, 0);
				position.UpdatePositionAndTotal("PETR4", LorraLin.Fix.Exchange.Bovespa, "2", LorraLin.Fix.Side.SELL, 100, 27.30, 200, 27.30);
			});
			InstrumentPosition petr = position.GetInstrumentPosition("PETR4", LorraLin.Fix.Exchange.Bovespa);
			Assert.Equal(300, petr.BuyQty);
			Assert.Equal(200, petr.SellQty);
			Assert.Equal(100, petr.NetQty);
			Assert.Equal(300 * 27.22, petr.BuyCashQty, 6);
			Assert.Equal(100, position.TotalPosition.NetQty);
		}

		[Fact]
		public void Import_pastes_a_basket_as_rows_and_reports_a_bad_quantity()
		{
			var client = TheProgram.LogIn();
			FrmImport frm = TheProgram.OnUi(() => new FrmImport(client.Context));
			var columns = (System.Collections.IList)typeof(FrmImport).GetMethod("GetExpectedOnPasteColumns", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, null);
			string Line(string symbol, string qty) => string.Join("\t", columns.Cast<object>().Select(c =>
			{
				string name = c.ToString();
				return name.StartsWith("Symbol") ? symbol : name.StartsWith("Side") ? "C" : name.StartsWith("OrderQty") ? qty : "";
			}));
			string errors = null;
			var watcher = new System.Threading.Thread(() => errors = CloseMessageBoxes());
			watcher.Start();
			TheProgram.Main.BeginInvoke(new Action(() => frm.PasteDataIntoGrid(Line("PETR4", "100") + "\r\n" + Line("VALE3", "1x0"))));
			watcher.Join();
			// The row with the bad cell is listed too (its quantity left empty), after the message.
			Assert.True(TheProgram.WaitFor(() => frm.ImportedValues.Rows.Count == 2));
			Assert.Equal(100.0, TheProgram.OnUi(() => Convert.ToDouble(frm.ImportedValues.Rows[0]["OrderQty0"])));
			Assert.Contains("1x0", errors);
			TheProgram.OnUi(() => frm.Dispose());
		}

		internal static IUiOrder Exchange(string symbol, double qty)
		{
			return DirOrdDataManager.ChildOrderSync.Data.FirstOrDefault(o => o.Symbol == symbol && o.OrderQty == qty);
		}

		/// <summary>A direct ticket opened as the order list's Compra/Venda does, filled in as the user does (account 12345) and sent.</summary>
		/// <summary>The Ordens ticket shown for a new order of the symbol, with account 12345 chosen; on the window thread.</summary>
		static LorraLin.Interface.Core.Orders.FrmOrder OpenTicket(RobotClient client, LorraLin.Fix.Side side, string symbol)
		{
			var ticket = new LorraLin.Interface.Core.Orders.FrmOrder(client.Context, null);
			ticket.Side = side;
			ticket.Symbol = symbol;
			ticket.NewOrder();
			ticket.Show();
			((System.Windows.Forms.Control)typeof(LorraLin.Interface.Core.Orders.FrmOrder).GetField("cmbClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ticket)).Text = "12345";
			return ticket;
		}

		internal static void Ticket(RobotClient client, LorraLin.Fix.Side side, string symbol, double qty, double price) => TheProgram.OnUi(() =>
		{
			var ticket = OpenTicket(client, side, symbol);
			ticket.OrderQty = qty;
			((CheckBox)typeof(LorraLin.Interface.Core.Orders.FrmOrder).GetField("chkPrice", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ticket)).Checked = !double.IsNaN(price); // NaN: at market
			ticket.Price = price;
			typeof(LorraLin.Interface.Core.Orders.FrmOrder).GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ticket, null);
		});

		[Fact]
		public void Direct_ticket_order_fills_against_the_stand_in_book_and_a_resting_one_refused_a_replace_stays_new_and_is_cancelled()
		{
			var client = TheProgram.LogIn();
			Ticket(client, LorraLin.Fix.Side.BUY, "VALE3", 200, 61.48);
			Assert.True(TheProgram.WaitFor(() => Exchange("VALE3", 200)?.CumQty == 200));
			// A ticket opened on its group (the order list's Compra on the group row) asks the group its quantities.
			Assert.NotNull(TheProgram.OnUi(() => DirOrdDataManager.GetParentOrder(Exchange("VALE3", 200).ParentOrderID).GetOrderQtys()));

			Ticket(client, LorraLin.Fix.Side.BUY, "VALE3", 300, 61.00);
			Assert.True(TheProgram.WaitFor(() => Exchange("VALE3", 300)?.OrdStatusValue == ExtendedOrdStatus.New));
			// Opened as the order list's Alterar does, then changed to 150 (off VALE3's lot of 100) and sent: the stand-in
			// refuses the replace (35=9); the order is new again and the connection reads on (the cancel below is answered).
			var change = TheProgram.OnUi(() => new LorraLin.Interface.Core.Orders.FrmOrder(client.Context, null));
			TheProgram.OnUi(() => { change.LoadOrder(Exchange("VALE3", 300).BrokerOrder); change.Show(); });
			// Its client box takes the order's account once the symbol's info says its exchange (Bovespa only).
			Assert.True(TheProgram.WaitFor(() => !((CmbClientAccount)typeof(LorraLin.Interface.Core.Orders.FrmOrder).GetField("cmbClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(change)).HasBmf), "exchange");
			TheProgram.OnUi(() => { change.OrderQty = 150; typeof(LorraLin.Interface.Core.Orders.FrmOrder).GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(change, null); });
			Assert.True(change.IsDisposed, "replace not sent");
			Assert.True(TheProgram.WaitFor(() => Exchange("VALE3", 300).OrdStatusValue == ExtendedOrdStatus.New), "refused replace");
			TheProgram.OnUi(() => client.Context.Get<ChildOrderControl>().Cancel(new[] { Exchange("VALE3", 300) }));
			Assert.True(TheProgram.WaitFor(() => Exchange("VALE3", 300).OrdStatusValue == ExtendedOrdStatus.Canceled));
			// Its group (VALE3, 12345) no longer counts the cancelled order's 300 open.
			IUiOrder group = DirOrdDataManager.GetParentOrder(Exchange("VALE3", 300).ParentOrderID);
			double Open() => DirOrdDataManager.ChildOrderSync.Data.Where(o => o.ParentOrderID == group.OrderID && o.IsOpen).Sum(o => o.OpenQty);
			Assert.True(TheProgram.WaitFor(() => group.OpenQty == Open()), group.OpenQty + " != " + Open());
		}

		/// <summary>A ticket with its price box unticked ("Preço (A mercado)") sends no price and no order type: filled at the book.</summary>
		[Fact]
		public void Direct_ticket_order_at_market_fills_against_the_stand_in_book()
		{
			var client = TheProgram.LogIn();
			Ticket(client, LorraLin.Fix.Side.BUY, "PETR4", 300, double.NaN);
			Assert.True(TheProgram.WaitFor(() => Exchange("PETR4", 300)?.CumQty == 300), Exchange("PETR4", 300)?.OrdStatusValue + " " + Exchange("PETR4", 300)?.BrokerOrder.Text);
		}

		/// <summary>Quantidade typed key by key while the symbol just picked is taken in (that reads the quantity typed so far, 70),
		/// then Preço typed key by key and Comprar: the order goes out with the 700 shown.</summary>
		[Fact]
		public void Direct_ticket_sends_the_quantity_shown_when_the_symbol_is_taken_in_while_it_is_typed()
		{
			var client = TheProgram.LogIn();
			var ticket = TheProgram.OnUi(() => OpenTicket(client, LorraLin.Fix.Side.BUY, "PETR4"));
			var qty = TheProgram.OnUi(() => LorraLin.Interface.Core.Utils.GetNumericUpDownTextBox(OrdersWindowsTests.Field<NumericUpDown>(ticket, "nudOrderQty")));
			TheProgram.OnUi(() => { qty.Text += "7"; qty.Text += "0"; });
			Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => ticket.Text).Contains(" de 70")), "symbol not taken in");
			TheProgram.OnUi(() =>
			{
				qty.Text += "0";
				foreach (char c in "20,00")
					OrdersWindowsTests.Field<TextBox>(ticket, "txtPrice").Text += c;
				typeof(LorraLin.Interface.Core.Orders.FrmOrder).GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ticket, null);
			});
			Assert.True(TheProgram.WaitFor(() => Exchange("PETR4", 700) != null), "sent " + Exchange("PETR4", 70)?.OrderQty);
			TheProgram.OnUi(() => client.Context.Get<ChildOrderControl>().Cancel(new[] { Exchange("PETR4", 700) }));
		}

		/// <summary>The manual order ticket's Quantidade at 2.000.000, then k: held at the box's most, 1.000.000.000, with no exception.</summary>
		[Fact]
		public void Manual_order_quantity_multiplied_past_its_most_by_k_is_held_at_the_most()
		{
			var client = TheProgram.LogIn();
			decimal qty = TheProgram.OnUi(() =>
			{
				using (var form = new FrmRealOrder(client.Context))
				{
					var nud = OrdersWindowsTests.Field<NumericUpDown>(form, "nudOrderQty");
					nud.Value = 2000000;
					OrderFormUtils.nudAdd000_KeyPress(nud, new KeyPressEventArgs('k'));
					return nud.Value;
				}
			});
			Assert.Equal(1000000000m, qty);
		}

		/// <summary>Ordens robô: the order's row selected, then its menu's "Histórico de situações..." opens the window with its statuses.</summary>
		[Fact]
		public void Status_history_opened_from_the_robot_order_list_shows_the_order()
		{
			var client = TheProgram.LogIn();
			TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new EFVirtualOrderMsg(NewRobotOrder("PETR4", 1357))));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("PETR4", 1357).Any()), "acknowledged");
			var list = ListWithRow("PETR4", 1357, out Action select);
			FrmStatusHistory history = TheProgram.OnUi(() =>
			{
				select();
				OrdersWindowsTests.Field<ToolStripMenuItem>(list, "tsiViewStatusHistory").PerformClick();
				return Application.OpenForms.OfType<FrmStatusHistory>().LastOrDefault();
			});
			Assert.NotNull(history);
			Assert.True(TheProgram.WaitFor(() => history.Visible && OrdersWindowsTests.Field<DataGridView>(history, "dtg").Rows.Count > 0), "statuses");
			TheProgram.OnUi(() => history.Close());
		}

		/// <summary>The robot order's row chosen in Ordens robô, then the history item of its menu: whether the window it opens takes the order.</summary>
		static bool HistoryFromMenuTakesTheOrder(string symbol, int qty, string item)
		{
			Assert.True(TheProgram.WaitFor(() => ItemsOf(symbol, qty).Any()), "acknowledged");
			var list = ListWithRow(symbol, qty, out Action select);
			var history = TheProgram.OnUi(() =>
			{
				select();
				OrdersWindowsTests.Field<ToolStripMenuItem>(list, item).PerformClick();
				return Application.OpenForms.OfType<FrmVirtualOrderList>().Last(f => f != list);
			});
			try
			{
				return TheProgram.OnUi(() => history.VoFilter.Filter(ItemsOf(symbol, qty)[0]));
			}
			finally
			{
				TheProgram.OnUi(() => history.Close());
			}
		}

		/// <summary>Ordens robô: the order's menu's history for its strategy opens a window over the last days up to today, which takes the order.</summary>
		[Fact]
		public void Strategy_history_opened_from_the_robot_order_list_takes_the_order_of_today()
		{
			var client = TheProgram.LogIn();
			TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new EFVirtualOrderMsg(NewRobotOrder("PETR4", 1358))));
			Assert.True(HistoryFromMenuTakesTheOrder("PETR4", 1358, "tsiHistoryOrdersForStrategy"));
		}

		/// <summary>Ordens robô: a robot order with only a derivatives account, then its menu's history for the client: the window it opens takes the order.</summary>
		[Fact]
		public void Client_history_of_an_order_with_a_derivatives_account_takes_the_order()
		{
			var client = TheProgram.LogIn();
			var vo = NewRobotOrder("PETR4", 1359);
			vo.BMFAccount = "55123";
			TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new EFVirtualOrderMsg(vo)));
			Assert.True(HistoryFromMenuTakesTheOrder("PETR4", 1359, "tsiHistoryOrdersForClient"));
		}

		/// <summary>Ordens robô: a manual order of the robot order, nothing executed, chosen in its sent orders: the label beside their buttons asks for orders with executed quantity.</summary>
		[Fact]
		public void Sent_order_with_nothing_executed_chosen_asks_for_orders_with_executed_quantity()
		{
			var client = TheProgram.LogIn();
			TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new EFVirtualOrderMsg(NewRobotOrder("PETR4", 1368))));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("PETR4", 1368).Any()), "acknowledged");
			TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new EFRealOrderMsg(new RealOrder { Manual = true, Symbol = "PETR4", OrderSide = OrderSide.Buy, OrderQty = 200, PriceLimit = 20.00f,
				OrdType = OrderType.LIMIT, VirtualOrderID = ItemsOf("PETR4", 1368)[0].VirtualOrder.VirtualOrderID, TraderID = "trader", OrderStatus = RealOrderStatus.MessageQueuedRoSend })));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("PETR4", 1368)[0].HasOpenManualOrders), "manual order");
			var list = ListWithRow("PETR4", 1368, out Action select);
			var sent = OrdersWindowsTests.Field<DataGridView>(list, "dtgRo");
			TheProgram.OnUi(() => { OrdersWindowsTests.Field<welterix.Common.UI.Controls.CollapsePanel>(list, "collapsePanel").GetItem(2).Collapsed = false; select(); });
			DataGridViewRow Mine() => sent.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is IRealOrderItem o && o.VirtualOrderId == ItemsOf("PETR4", 1368)[0].VirtualOrderIdValue);
			Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => Mine() != null)), "sent order");
			TheProgram.OnUi(() => { sent.ClearSelection(); Mine().Selected = true; });
			Assert.Equal("Sel. ordens de 'PETR4' com qtd executada maior que 0", TheProgram.OnUi(() => OrdersWindowsTests.Field<Label>(list, "lblRoExecCoef").Text));
		}

		/// <summary>Alterar on an "Ordem Simples" robot order's row in Ordens robô asks, with its two options, how to change it.</summary>
		[Fact]
		public void Replace_of_a_simple_order_from_the_robot_order_list_asks_with_its_options()
		{
			var question = ReplaceQuestion(700);
			Assert.Equal(2, TheProgram.OnUi(() => OrdersWindowsTests.Field<FlowLayoutPanel>(question, "flp").Controls.OfType<UcMultiOptionMessageBoxItem>().Count()));
			TheProgram.OnUi(() => question.Close());
		}

		/// <summary>The pointer rests on the second option, so the highlight lies over it; a click there takes that option.</summary>
		[Fact]
		public void Replace_question_takes_the_option_clicked_where_the_highlight_lies()
		{
			var question = ReplaceQuestion(710);
			var option = TheProgram.OnUi(() => OrdersWindowsTests.Field<FlowLayoutPanel>(question, "flp").Controls.OfType<UcMultiOptionMessageBoxItem>().ElementAt(1));
			var highlight = OrdersWindowsTests.Field<Panel>(question, "pnlHighlight");
			TheProgram.OnUi(() => Cursor.Position = option.PointToScreen(new System.Drawing.Point(option.Width / 2, option.Height / 2)));
			Assert.True(TheProgram.WaitFor(() => highlight.Visible && highlight.Location == option.Location), "highlight");
			TheProgram.OnUi(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(highlight, new object[] { EventArgs.Empty }));
			Assert.True(TheProgram.WaitFor(() => !question.Visible), "answered");
			Assert.Equal(1, question.SelectedItemIndex);
			TheProgram.OnUi(() => Application.OpenForms.OfType<LorraLin.Interface.Core.FrmOrder>().ToList().ForEach(f => f.Close()));
		}

		/// <summary>Alterar on an "Ordem Simples" robot order's row in Ordens robô: the question it asks, shown.</summary>
		static FrmMultiOptionMessageBox ReplaceQuestion(long qty)
		{
			var client = TheProgram.LogIn();
			// As the robot ticket sends an "Ordem Simples".
			var vo = NewRobotOrder("PETR4", qty);
			vo.TargetStrategy = StrategyAlgorithm.DirectOrder;
			vo.PriceLimit = 20.01;
			TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new EFVirtualOrderMsg(vo)));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("PETR4", qty).Any()), "acknowledged");
			var list = ListWithRow("PETR4", qty, out Action select);
			TheProgram.Main.BeginInvoke(new Action(() =>
			{
				select();
				OrdersWindowsTests.Field<Button>(list, "btnReplaceVo").PerformClick();
			}));
			FrmMultiOptionMessageBox question = null;
			Assert.True(TheProgram.WaitFor(() => (question = Application.OpenForms.OfType<FrmMultiOptionMessageBox>().FirstOrDefault(f => f.Visible)) != null), "question");
			return question;
		}

		/// <summary>Ordens robô opened once the robot order of the symbol and quantity is its row; select makes that row the selection.</summary>
		static FrmVirtualOrderList ListWithRow(string symbol, long qty, out Action select)
		{
			var list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmVirtualOrderList(false, false));
			var rows = OrdersWindowsTests.Field<DataGridView>(list, "dtgVo");
			bool Mine(DataGridViewRow r) => r.DataBoundItem is VirtualOrderItem i && i.Symbol == symbol && i.VirtualOrder.OrderQtys.FirstOrDefault() == qty;
			Assert.True(TheProgram.WaitFor(() => rows.Rows.Cast<DataGridViewRow>().Any(Mine)), "row");
			select = () => { rows.ClearSelection(); rows.Rows.Cast<DataGridViewRow>().First(Mine).Selected = true; };
			return list;
		}

		/// <summary>Closes the program's message boxes (up to 2 s apart, after a first one) and returns their texts.</summary>
		static string CloseMessageBoxes()
		{
			string texts = null;
			for (int i = 0, idle = 0; i < 200 && (texts == null || idle < 20); i++, idle++)
			{
				System.Threading.Thread.Sleep(100);
				string text = TheProgram.OnUi(() =>
				{
					var box = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					if (box == null) return null;
					var field = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					string t = (string)field.GetValue(box);
					box.Close();
					return t;
				});
				if (text != null)
				{
					texts += text + Environment.NewLine;
					idle = 0;
				}
			}
			return texts;
		}

		/// <summary>Ordens robô: the row of a robot order whose symbol trades normally, clicked: no status line opens under the grid.</summary>
		[Fact]
		public void Robot_order_of_a_normally_trading_symbol_clicked_in_the_list_shows_no_status_line()
		{
			var client = TheProgram.LogIn();
			TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new EFVirtualOrderMsg(NewRobotOrder("PETR4", 3700))));
			Assert.True(TheProgram.WaitFor(() => ItemsOf("PETR4", 3700).Any(i => i.VirtualExecReport != null)), "reported");
			var list = ListWithRow("PETR4", 3700, out Action select);
			var rows = OrdersWindowsTests.Field<DataGridView>(list, "dtgVo");
			TheProgram.OnUi(() =>
			{
				select();
				var r = rows.GetRowDisplayRectangle(rows.SelectedRows[0].Index, false);
				typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rows, new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
			});
			Assert.False(TheProgram.OnUi(() => OrdersWindowsTests.Field<Label>(list, "lblVoStatus").Visible));
		}
	}
}
