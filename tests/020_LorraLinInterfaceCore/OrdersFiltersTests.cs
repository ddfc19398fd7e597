/*
 * Checks the order lists' filters by driving them directly. The filter bar classes are built in
 * code and queried item by item. The sent order and robot order filters are given rows that the
 * helpers Sent and Listed build. Listed pushes a robot order and its execution report through the
 * data manager's mapper on the window thread, so its rows are the mapper's own items. The last two
 * tests check the remaining quantity that a UiBiOrder works out from its robot orders, its
 * assigned robot quantity and its own executions.
 */
using System;
using System.Linq;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// The order lists' filters: the filter classes of the filter bar (which items a choice keeps) and the
	/// robot order and sent order filters (which rows they keep).
	/// </summary>
	public class OrdersFiltersTests
	{
		/// <summary>
		/// A multi-select string filter with the items A, B and C, built anew on each call so that
		/// tests share no filter state.
		/// </summary>
		static StringStaticFilterClass Letters()
		{
			var filter = new StringStaticFilterClass("teste", "Teste") { MultiSelect = true };
			foreach (string s in new[] { "A", "B", "C" })
				filter.AddItem(s, s);
			return filter;
		}

		[Fact]
		public void Unchecking_an_item_of_accept_all_keeps_the_others_and_unchecking_the_last_accepts_all_again()
		{
			var filter = Letters();
			filter.SetItemEnabled("B", false, false);
			// After the uncheck only B is off, while A and C stay on.
			Assert.Equal(new[] { true, false, true }, new[] { "A", "B", "C" }.Select(filter.IsItemEnabled));
			filter.SetItemEnabled("A", false, false);
			filter.SetItemEnabled("C", false, false);
			// With all three items unchecked, the filter goes back to accepting all rather than
			// none.
			Assert.True(filter.IsAcceptAll);
		}

		[Fact]
		public void Inverted_filter_holds_the_items_it_drops()
		{
			var filter = Letters();
			filter.InvertBehaviour = true;
			filter.SetAcceptAll();
			Assert.True(filter.IsItemEnabled("A"));
			// In inverted mode, disabling A makes A report not enabled, while B, which was never
			// touched, stays enabled.
			filter.SetItemEnabled("A", false, true);
			Assert.Equal(new[] { false, true }, new[] { "A", "B" }.Select(filter.IsItemEnabled));
		}

		[Fact]
		public void Number_filter_takes_a_typed_number_and_refuses_other_text()
		{
			TheProgram.LogIn();
			var filter = new IntFilterClass("qtd", "Qtd");
			// The text " 12" with a leading space is taken as 12, so afterwards only 12 is
			// enabled; "1x" is refused and the call returns false.
			Assert.True(TheProgram.OnUi(() => filter.SetItemEnabled((object)" 12", true, false)));
			Assert.Equal(new[] { true, false }, new[] { 12, 13 }.Select(filter.IsItemEnabled));
			Assert.False(TheProgram.OnUi(() => filter.SetItemEnabled((object)"1x", true, false)));
		}

		[Fact]
		public void Saved_filter_text_restores_its_items_and_an_empty_text_accepts_all()
		{
			var filter = new IntFilterClass("qtd", "Qtd");
			// The saved text is item names joined by semicolons: "3;5" enables 3 and 5 but not 4,
			// and reading the property back gives the same text.
			filter.EnabledItemNamesAsString = "3;5";
			Assert.Equal(new[] { true, false, true }, new[] { 3, 4, 5 }.Select(filter.IsItemEnabled));
			Assert.Equal("3;5", filter.EnabledItemNamesAsString);
			// An empty text restores accept-all.
			filter.EnabledItemNamesAsString = "";
			Assert.True(filter.IsAcceptAll);
		}

		[Fact]
		public void Saved_filter_text_of_a_filter_accepting_none_restores_accepting_none()
		{
			var filter = Letters();
			filter.SetAcceptNone();
			var restored = Letters();
			// The text of an accept-none filter is copied into a fresh Letters filter and must
			// restore accept-none there.
			restored.EnabledItemNamesAsString = filter.EnabledItemNamesAsString;
			Assert.True(restored.IsAcceptNone);
		}

		[Fact]
		public void Date_filter_lists_today_first_and_joins_only_neighbouring_days()
		{
			// The callback does nothing; only item order, labels and adjacency are checked.
			var filter = new DateFilterClass("data", "Data", (s, d) => { });
			DateTime today = DateTime.Today;
			filter.SetEnabledItems(new[] { today.AddDays(-3), today });
			var items = filter.Items.ToList();
			// Items come newest first, today and then three days back, and today's item is
			// labelled "Hoje".
			Assert.Equal(new[] { today, today.AddDays(-3) }, items.Select(i => i.First));
			Assert.Equal("Hoje", items[0].Second);
			// Today and yesterday at 05:00, 19 hours apart, count as adjacent; today and two days
			// back do not.
			Assert.True(filter.IsAdjascent(today, today.AddDays(-1).AddHours(5)));
			Assert.False(filter.IsAdjascent(today, today.AddDays(-2)));
		}

		/// <summary>
		/// Builds a sent order row with the given robot order id, symbol and status; cumQty is the
		/// executed quantity that ShowZeroQtyItems looks at.
		/// </summary>
		static RealOrderItem Sent(long voId, string symbol, RealOrderStatus status, double? cumQty)
		{
			var ro = new RealOrder { VirtualOrderID = voId, Symbol = symbol, OrderStatus = status };
			return new RealOrderItem { RealOrder = ro, CumQty = cumQty };
		}

		[Fact]
		public void Sent_order_filter_keeps_the_chosen_robot_order_leg_status_and_executed_rows()
		{
			var filter = new RealOrderFilter();
			var open = Sent(7, "PETR4", RealOrderStatus.New, 0);
			var otherOrder = Sent(8, "PETR4", RealOrderStatus.New, 0);
			var otherLeg = Sent(7, "VALE3", RealOrderStatus.New, 0);
			var filled = Sent(7, "PETR4", RealOrderStatus.Filled, 100);
			// A new filter keeps all four rows, so each later step narrows it from accepting all.
			Assert.True(new[] { open, otherOrder, otherLeg, filled }.All(filter.Filter));

			filter.AddValidVirtualOrderIds(new long[] { 7 });
			Assert.False(filter.Filter(otherOrder));
			// A leg is the pair of robot order id and symbol. With (7, PETR4) set, the VALE3 leg
			// of the same order 7 is dropped.
			filter.ValidVirtualOrderIdAndSymbol.Set(LorraLin.Common.Utils.vtuple.Make(7L, "PETR4"));
			Assert.False(filter.Filter(otherLeg));
			filter.AddValidStatus(RealOrderStatus.Filled);
			// Only Filled is accepted now, so the New row goes and the Filled row stays.
			Assert.Equal(new[] { false, true }, new[] { open, filled }.Select(filter.Filter));
			filter.AcceptAllStatus();
			// With all statuses accepted again, hiding zero-quantity rows drops the open row
			// (CumQty 0) and keeps the filled one (CumQty 100).
			filter.ShowZeroQtyItems = false;
			Assert.Equal(new[] { false, true }, new[] { open, filled }.Select(filter.Filter));
		}

		[Fact]
		public void Removing_a_leg_from_a_sent_order_filter_that_accepts_all_leaves_it_accepting_none()
		{
			var legs = new RealOrderFilter().ValidVirtualOrderIdAndSymbol;
			// A fresh leg set accepts all. Removing a pair it never held returns false and leaves
			// the set empty, which the test reads as accepting none.
			Assert.False(legs.Remove(LorraLin.Common.Utils.vtuple.Make(7L, "PETR4")));
			Assert.True(legs.IsEmpty);
		}

		/// <summary>
		/// Turns a one-leg robot order and one execution report into message text, parses each back
		/// with EFMsg.Parse and hands both to the mapper on the window thread. It then returns the
		/// mapper's single item with that id; Single throws if the id is missing or repeated, so
		/// each caller uses its own id. parentOrderId ties the order to a BI order.
		/// </summary>
		static VirtualOrderItem Listed(long voId, string symbol, OrderSide side, VirtualOrderStatus status, long qty = 100, string parentOrderId = null)
		{
			var vo = new VirtualOrder { VirtualOrderID = voId, TraderID = "trader", OrderSide = side, ParentOrderID = parentOrderId };
			vo.Symbols.Add(symbol);
			vo.OrderQtys.Add(qty);
			vo.OrderSides.Add(side);
			string line = new EFVirtualOrderMsg(vo).ToString();
			string report = new EFVirtualExecReportMsg(new VirtualExecReport { VirtualOrderID = voId, Symbol = symbol, SymbolIndex = 0, OrderQty = qty, OrderSide = side, Status = status }).ToString();
			TheProgram.OnUi(() =>
			{
				DataManager.VirtualOrderMapper.OnVirtualOrder(null, new EFVirtualOrderMsg(EFMsg.Parse(ref line)));
				DataManager.VirtualOrderMapper.OnVirtualExecReport(null, new EFVirtualExecReportMsg(EFMsg.Parse(ref report)));
			});
			return DataManager.VirtualOrderMapper.BaseData.Data.Single(i => i.VirtualOrderIdValue == voId);
		}

		[Fact]
		public void Robot_order_filter_keeps_the_chosen_symbols_statuses_sides_and_text_and_drops_hidden_orders()
		{
			TheProgram.LogIn();
			var petr = Listed(890001, "PETR4", OrderSide.Buy, VirtualOrderStatus.OnHold);
			var vale = Listed(890002, "VALE3", OrderSide.Sell, VirtualOrderStatus.Open);
			var both = new[] { petr, vale };
			var filter = new VirtualOrderFilter();
			// Both orders pass a new filter, and each later step sets one criterion and resets it
			// before the next.
			Assert.Equal(new[] { true, true }, both.Select(filter.Filter));

			filter.AddAcceptedSymbol("PETR4");
			Assert.Equal(new[] { true, false }, both.Select(filter.Filter));
			filter.ClearValidStockSymbol();
			filter.AddAcceptedStatus(VirtualOrderStatus.Open);
			Assert.Equal(new[] { false, true }, both.Select(filter.Filter));
			filter.AcceptAllStatus();
			filter.AddAcceptedSide(OrderSide.Buy);
			Assert.Equal(new[] { true, false }, both.Select(filter.Filter));
			filter.AcceptAllOrderSides();
			// The lower-case text "vale" keeps only VALE3.
			filter.AutoFilter = "vale";
			Assert.Equal(new[] { false, true }, both.Select(filter.Filter));
			filter.AutoFilter = null;
			filter.AddInvisibleId(890002);
			string why = null;
			// The ref overload also gives the reason a row was dropped, here "Hidden" for an
			// invisible id.
			Assert.False(filter.Filter(vale, ref why));
			Assert.Equal("Hidden", why);
			// A date range of yesterday alone drops the order listed today, with the reason
			// "Date".
			filter.MinDate = filter.MaxDate = DateTime.Today.AddDays(-1);
			Assert.False(filter.Filter(petr, ref why));
			Assert.Equal("Date", why);
		}

		[Fact]
		public void Bi_order_remaining_quantity_takes_off_its_robot_orders_locally_or_as_the_server_counts_them_never_below_zero()
		{
			var client = TheProgram.LogIn();
			// As the program's broker makes its orders.
			var bo = (LorraLin.InterfaceServer.Core.Order)TheProgram.OnUi(() => client.Context.Get<LorraLin.Broker.IBroker>().NewOrder());
			bo.OrderID = "BI8801";
			bo.OrderQty = 1000;
			bo.CumQty = 0;
			var bi = new LorraLin.Interface.Core.Orders.UiBiOrder(bo);
			Listed(890011, "PETR4", OrderSide.Buy, VirtualOrderStatus.Open, 250, "BI8801");
			// OrderQty 1000 less the 250 of robot order 890011, whose parent is BI8801, gives 750
			// both locally and by the server's count.
			var qtys = TheProgram.OnUi(() => bi.GetOrderQtys());
			Assert.Equal(new long[] { 750, 750 }, new[] { qtys.RemainingQtyUsingLocalTotalQtys, qtys.RemainingQtyUsingServerTotalQtys });

			// The server count now subtracts AssignedRobotQty, 1000 - 400 = 600, while the local
			// count still takes off the listed 250 and stays at 750.
			bo.AssignedRobotQty = 400;
			qtys = TheProgram.OnUi(() => bi.GetOrderQtys());
			Assert.Equal(new long[] { 750, 600 }, new[] { qtys.RemainingQtyUsingLocalTotalQtys, qtys.RemainingQtyUsingServerTotalQtys });

			// Both 200 - 250 and 200 - 400 are negative, and both results come out as 0.
			bo.OrderQty = 200;
			qtys = TheProgram.OnUi(() => bi.GetOrderQtys());
			Assert.Equal(new long[] { 0, 0 }, new[] { qtys.RemainingQtyUsingLocalTotalQtys, qtys.RemainingQtyUsingServerTotalQtys });
		}

		[Fact]
		public void Bi_order_remaining_quantity_takes_off_its_own_executions()
		{
			var client = TheProgram.LogIn();
			var broker = client.Context.Get<LorraLin.Broker.IBroker>();
			// An order executed at the stand-in stands for the BI order whose executions are booked.
			var sent = TheProgram.OnUi(() =>
			{
				var o = broker.NewOrder();
				o.Symbol = "PETR4";
				o.Side = LorraLin.Fix.Side.BUY;
				o.OrderQty = 100;
				o.Price = 27.25;
				o.OrdType = LorraLin.Fix.OrdType.Limit;
				o.Account = "12345";
				return broker.SendNewOrder(o);
			});
			string orderId = null;
			// The lambda assigns orderId on each poll, so after the wait it holds the OrderID of
			// this ClOrdID's execution with CumQty 100.
			Assert.True(TheProgram.WaitFor(() => (orderId = LorraLin.Interface.Core.Orders.DirOrdDataManager.ExecutionDataSync.Data
				.Where(e => e.BrokerOrder.ClOrdID == sent.ClOrdID && e.BrokerOrder.CumQty == 100).Select(e => e.BrokerOrder.OrderID).FirstOrDefault()) != null), "executed");
			var bo = (LorraLin.InterfaceServer.Core.Order)TheProgram.OnUi(() => broker.NewOrder());
			bo.OrderID = orderId;
			bo.OrderQty = 1000;
			bo.CumQty = 0;
			var qtys = TheProgram.OnUi(() => new LorraLin.Interface.Core.Orders.UiBiOrder(bo).GetOrderQtys());
			// The 1000 ordered less the 100 executed under that OrderID leaves 900.
			Assert.Equal(900, qtys.RemainingQtyUsingLocalTotalQtys);
		}
	}
}
