// Stand-in for the robot (strategy) server: robot (virtual) orders EF10/EF12 and exchange (real) orders
// EF11/EF13. Robot orders are acknowledged and change status as the client asks (no strategy runs);
// exchange orders execute against the book of the data file and the trades it prints. Direct (ticket)
// orders come as FIX 35=D/F/G and are answered with 35=8/35=9.
using System;
using System.Collections.Generic;
using System.Linq;
using EFMsgs;
using IxnoZa.Structures;

namespace RobotServer
{
	public partial class Session
	{
		#region Robot (virtual) orders

		private static bool IsOver(VirtualOrderStatus s)
		{
			return s == VirtualOrderStatus.Cancelled || s == VirtualOrderStatus.Finished || s == VirtualOrderStatus.Completed
				|| s == VirtualOrderStatus.Rejected;
		}

		/// <summary>
		/// An unset tolerance (double.MinValue, as the spread forms send an empty coefficient) as the program writes it:
		/// .NET Framework prints it with 15 digits, "-1.79769313486232E+308", past double.MinValue, and reading that back
		/// overflows. The stand-in reads (and answers) it as the exact text of double.MinValue.
		/// </summary>
		private static string ReadableUnset(string line)
		{
			return line.Replace("-1.79769313486232E+308", double.MinValue.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		}

		private static long LegQty(VirtualOrder vo, int i)
		{
			// A linear gradient sends its levels and the quantity of each level.
			if (vo.TargetStrategy == StrategyAlgorithm.LinearGradient) return (long)vo.PartialQty * vo.MaxExposure;
			return vo.OrderQtys.Count > i ? vo.OrderQtys[i] : vo.OrderQty;
		}

		/// <summary>Why the legs can't be traded: a symbol not in the data file or a quantity off its lot.</summary>
		private string CheckLegs(VirtualOrder vo)
		{
			if (vo.Symbols.Count == 0) return "Ordem sem ativo";
			for (int i = 0; i < vo.Symbols.Count; i++)
			{
				Symbol s = _server.Find(vo.Symbols[i]);
				if (s == null) return "Ativo desconhecido: " + vo.Symbols[i];
				// The DI1 multileg ticket has no quantity column (it sends the maximum exposure): the server sizes the legs.
				if (vo.TargetStrategy == StrategyAlgorithm.ExpDI1MultiLeg && vo.OrderQtys.Count == 0) continue;
				// The spread market ticket sends the future's quantity only: the server works out the stock leg's.
				if (vo.TargetStrategy == StrategyAlgorithm.MarketMakerFutures && i > 0 && LegQty(vo, i) == 0) continue;
				string qtyError = CheckQty(s, LegQty(vo, i));
				if (qtyError != null) return qtyError;
			}
			return null;
		}

		private static string CheckQty(Symbol s, long qty)
		{
			int lot = s.Info.RoundLot;
			if (qty <= 0 || (lot > 0 && qty % lot != 0))
				return "Quantidade " + qty + " invalida para " + s.Name + " (lote de " + lot + ")";
			return null;
		}

		/// <summary>One execution report per leg, with the order's status; a leg symbol narrows it to that leg.</summary>
		private static List<VirtualExecReport> LegReports(VirtualOrder vo, VirtualOrderStatus status, string onlySymbol = null)
		{
			var list = new List<VirtualExecReport>();
			for (int i = 0; i < vo.Symbols.Count; i++)
			{
				if (onlySymbol != null && vo.Symbols[i] != onlySymbol) continue;
				var ve = new VirtualExecReport();
				ve.VirtualOrderID = vo.VirtualOrderID;
				ve.RobotID = vo.RobotID;
				ve.TraderID = vo.TraderID;
				ve.Symbol = vo.Symbols[i];
				ve.SymbolIndex = i;
				ve.OrderQty = LegQty(vo, i);
				ve.OrderSide = vo.OrderSides.Count > i ? vo.OrderSides[i] : vo.OrderSide;
				ve.Status = status;
				ve.ErrorCode = ErrorCodes.NoError;
				ve.SendingTime = DateTime.UtcNow;
				list.Add(ve);
			}
			return list;
		}

		private void ReportLegs(VirtualOrder vo, VirtualOrderStatus status, ErrorCodes error = ErrorCodes.NoError, string text = null, string onlySymbol = null)
		{
			foreach (VirtualExecReport ve in LegReports(vo, status, onlySymbol))
			{
				if (error != ErrorCodes.NoError)
				{
					ve.ErrorCode = error;
					ve.ErrorDescription = text;
				}
				ve.Hops.Add(new Hop(_server.Data.ServerName.Replace(' ', '_'), ve.SendingTime)); // its own hop, as a server's reports carry
				_server.ToUser(new EFVirtualExecReportMsg(ve));
			}
		}

		/// <summary>
		/// EF10 without an id: a new robot order, numbered and acknowledged (EF10 back and one EF12 a
		/// leg), rejected when a leg is bad or the user's licence package refuses it. With an id: an edit,
		/// reported Replaced and then back in its status.
		/// </summary>
		private void OnRobotOrder(VirtualOrder vo)
		{
			string error = CheckLegs(vo);
			RobotOrder stored;
			if (vo.VirtualOrderID == 0)
			{
				if (error == null) error = CheckLicense(vo);
				// One with no robot (auto-assign) goes to the first robot the logon announced.
				if (string.IsNullOrEmpty(vo.RobotID) && _server.Data.Robots.Count > 0) vo.RobotID = _server.Data.Robots[0].Text;
				vo.VirtualOrderID = _server.NewVirtualOrderId();
				vo.CreateDateTime = DateTime.UtcNow;
				if (vo.Status == VirtualOrderStatus.Unknown) vo.Status = VirtualOrderStatus.OnHold;
				if (error != null) vo.Status = VirtualOrderStatus.Rejected;
				_server.RobotOrders[vo.VirtualOrderID] = new RobotOrder { Order = vo };
				Console.WriteLine("{0} robot order #{1} {2} robot '{3}'{4}", _peer, vo.VirtualOrderID, vo.Status, vo.RobotID, error == null ? "" : ": " + error);
				_server.ToUser(new EFVirtualOrderMsg(vo));
				ReportLegs(vo, vo.Status, error == null ? ErrorCodes.NoError : ErrorCodes.InvalidOrderRequest, error);
				return;
			}
			if (!_server.RobotOrders.TryGetValue(vo.VirtualOrderID, out stored))
			{
				ReportLegs(vo, VirtualOrderStatus.Rejected, ErrorCodes.InvalidOrderRequest, "Ordem robo #" + vo.VirtualOrderID + " nao encontrada");
				return;
			}
			VirtualOrderStatus current = stored.Order.Status;
			if (IsOver(current))
			{
				ReportLegs(stored.Order, current, ErrorCodes.OrderIsOver, "Ordem robo #" + vo.VirtualOrderID + " ja encerrada");
				return;
			}
			if (error != null)
			{
				ReportLegs(stored.Order, current, ErrorCodes.InvalidOrderRequest, error);
				return;
			}
			vo.CreateDateTime = stored.Order.CreateDateTime;
			vo.Status = current; // status changes come as EF12
			stored.Order = vo;
			Console.WriteLine("{0} robot order #{1} edited", _peer, vo.VirtualOrderID);
			_server.ToUser(new EFVirtualOrderMsg(vo));
			ReportLegs(vo, VirtualOrderStatus.Replaced);
			ReportLegs(vo, vo.Status);
		}

		/// <summary>
		/// EF12 from the client asks a robot order (or one leg) to change status: start, pause, cancel.
		/// The order takes the status asked for and every leg reports it.
		/// </summary>
		private void OnRobotOrderStatus(VirtualExecReport ve)
		{
			RobotOrder stored;
			if (!_server.RobotOrders.TryGetValue(ve.VirtualOrderID, out stored))
			{
				var reply = new VirtualExecReport();
				reply.VirtualOrderID = ve.VirtualOrderID;
				reply.RobotID = ve.RobotID;
				reply.Status = VirtualOrderStatus.Rejected;
				reply.ErrorCode = ErrorCodes.InvalidOrderRequest;
				reply.ErrorDescription = "Ordem robo #" + ve.VirtualOrderID + " nao encontrada";
				Send(new EFVirtualExecReportMsg(reply));
				return;
			}
			VirtualOrder vo = stored.Order;
			if (IsOver(vo.Status))
			{
				ReportLegs(vo, vo.Status, ErrorCodes.OrderIsOver, "Ordem robo #" + vo.VirtualOrderID + " ja encerrada");
				return;
			}
			vo.Status = ve.Status;
			Console.WriteLine("{0} robot order #{1} -> {2}", _peer, vo.VirtualOrderID, ve.Status);
			ReportLegs(vo, vo.Status, ErrorCodes.NoError, null, ve.Symbol);
		}

		#endregion

		#region Exchange (real) orders

		private static string SymbolOf(RealOrder ro)
		{
			try { return ro.Symbol; }
			catch (NullReferenceException) { return null; }
		}

		/// <summary>
		/// EF11 without an id: a new exchange order (EF11 back with its ids, EF13 new, then executions
		/// against the book); a bad symbol or quantity is rejected. With an id: cancel (status
		/// Canceled/PendingCancel) or edit of price and quantity.
		/// </summary>
		private void OnExchangeOrder(RealOrder ro)
		{
			string symbolName = SymbolOf(ro);
			if (symbolName == null) ro.Symbol = symbolName = "";
			Symbol sym = _server.Find(symbolName);
			if (ro.RealOrderID == 0)
			{
				ro.RealOrderID = _server.NewRealOrderId();
				ro.OrderID = _server.NewExchangeOrderId();
				ro.TransactionTime = DateTime.UtcNow;
				// A manual order on a robot order (its ticket sends no leg index) works the leg of its symbol: a pending leg;
				// it goes to the robot of its robot order, reported under that robot's id (some tickets send its name).
				RobotOrder parent;
				if (ro.VirtualOrderID != 0 && _server.RobotOrders.TryGetValue(ro.VirtualOrderID, out parent))
				{
					if (ro.SymbolIndex < 0) ro.SymbolIndex = parent.Order.Symbols.IndexOf(symbolName);
					ro.RobotID = parent.Order.RobotID;
				}
				var eo = new ExchangeOrder { Order = ro };
				string error = sym == null ? "Ativo desconhecido: " + symbolName
					: CheckQty(sym, ro.OrderQty) ?? (ro.OrdType != OrderType.MARKET && ro.PriceLimit <= 0 ? "Preco invalido: " + ro.PriceLimit : null);
				ro.OrderStatus = error == null ? RealOrderStatus.NewOrder : RealOrderStatus.Rejected;
				_server.ExchangeOrders[ro.RealOrderID] = eo;
				Console.WriteLine("{0} exchange order #{1} {2} {3} {4}@{5}: {6}", _peer, ro.RealOrderID, ro.OrderSide, symbolName, ro.OrderQty, ro.PriceLimit, error ?? "new");
				_server.ToUser(new EFRealOrderMsg(ro));
				RealExecReport re = _server.Report(eo);
				re.RejectReason = error;
				_server.ToUser(new EFRealExecReportMsg(re));
				if (error == null) Match(eo, sym);
				return;
			}

			ExchangeOrder stored;
			bool cancel = ro.OrderStatus == RealOrderStatus.Canceled || ro.OrderStatus == RealOrderStatus.PendingCancel;
			RealOrderStatus refusal = cancel ? RealOrderStatus.CancelRequestReject : RealOrderStatus.CancelReplaceRequestReject;
			if (!_server.ExchangeOrders.TryGetValue(ro.RealOrderID, out stored) || stored.IsOver)
			{
				// An order that is over keeps its own final status in the refusal.
				var re = stored != null ? _server.Report(stored) : new RealExecReport { RealOrderID = ro.RealOrderID, Stock = symbolName, OrderStatus = refusal };
				re.RejectReason = stored == null ? "Ordem #" + ro.RealOrderID + " nao encontrada" : "Ordem #" + ro.RealOrderID + " ja encerrada";
				Send(new EFRealExecReportMsg(re));
				return;
			}
			if (cancel)
			{
				stored.Order.OrderStatus = RealOrderStatus.Canceled;
				Console.WriteLine("{0} exchange order #{1} canceled", _peer, ro.RealOrderID);
				_server.ToUser(new EFRealOrderMsg(stored.Order));
				_server.ToUser(new EFRealExecReportMsg(_server.Report(stored)));
				return;
			}
			string editError = CheckQty(sym ?? _server.Find(stored.Order.Symbol), ro.OrderQty)
				?? (ro.OrderQty < stored.CumQty ? "Quantidade menor que a ja executada (" + stored.CumQty + ")" : null)
				?? (stored.Order.OrdType != OrderType.MARKET && ro.PriceLimit <= 0 ? "Preco invalido: " + ro.PriceLimit : null);
			if (editError != null)
			{
				RealExecReport re = _server.Report(stored);
				re.OrderStatus = refusal;
				re.RejectReason = editError;
				Send(new EFRealExecReportMsg(re));
				return;
			}
			stored.Order.PriceLimit = ro.PriceLimit;
			stored.Order.OrderQty = ro.OrderQty;
			stored.Order.OrderStatus = RealOrderStatus.Replaced;
			Console.WriteLine("{0} exchange order #{1} edited {2}@{3}", _peer, ro.RealOrderID, ro.OrderQty, ro.PriceLimit);
			_server.ToUser(new EFRealOrderMsg(stored.Order));
			_server.ToUser(new EFRealExecReportMsg(_server.Report(stored)));
			if (stored.Leaves == 0)
			{
				stored.Order.OrderStatus = RealOrderStatus.Filled;
				_server.ToUser(new EFRealExecReportMsg(_server.Report(stored)));
				return;
			}
			Match(stored, _server.Find(stored.Order.Symbol));
		}

		/// <summary>
		/// Executes the order against the opposite side of the book at each level's price; what a market
		/// order can't fill is canceled, a limit order rests and fills on later trades.
		/// </summary>
		private void Match(ExchangeOrder eo, Symbol sym)
		{
			bool buy = eo.Order.OrderSide == OrderSide.Buy;
			bool market = eo.Order.OrdType == OrderType.MARKET;
			double limit = market ? (buy ? double.MaxValue : 0) : eo.Limit;
			var fills = new List<Level>();
			List<BookChange> changes = sym.Cross(buy, limit, eo.Leaves, fills);
			foreach (Level fill in fills)
			{
				var print = new Print
				{
					Price = fill.Price,
					Qty = fill.Qty,
					Buyer = buy ? _server.Data.Broker : fill.Broker,
					Seller = buy ? fill.Broker : _server.Data.Broker,
					Time = DateTime.UtcNow,
					Id = _server.NewTradeId()
				};
				sym.Trades.Add(print);
				_server.Execute(eo, fill.Price, fill.Qty);
				_server.Publish(sym, print, changes);
				changes = new List<BookChange>();
			}
			if (market && eo.Leaves > 0)
			{
				eo.Order.OrderStatus = RealOrderStatus.Canceled;
				RealExecReport re = _server.Report(eo);
				re.RejectReason = "Sem ofertas para o restante da ordem a mercado";
				_server.ToUser(new EFRealExecReportMsg(re));
			}
		}

		#endregion

		#region FIX direct orders

		/// <summary>A direct (ticket) order that came as FIX; its state as the 35=8 reports tell it.</summary>
		private class FixOrder
		{
			public string ClOrdID, OrderID, Symbol, Side, OrdType, Account, Exchange, TimeInForce, ExpireDate;
			public long Qty, CumQty;
			public double Price, Notional;
			public string Status = "0";
			public bool Bi; // HandlInst 3: waits for the desk (Session.Bi.cs)
			public string Begin; // the FIX version the order came in (null: wrapped in EF)
			public string ExecTrader; // the desk trader a BI order is assigned to
			public FixLine Held; public string HeldStatus, HeldClOrdID; // a client's cancel or replace of a BI order waiting for the desk, and the order's state before it (Session.Bi.cs)
			public string ParentOrderID; // 6002: the program's parent order (a BI order its desk works), told again on each report
			public string Memo; // 5149: the program's memo (a basket's order: its basket and group quantities), told again on each report
			public readonly List<FixLine> Executions = new List<FixLine>(); // its fills as reported (6001=3), for the report's request
			public long Leaves { get { return Qty - CumQty; } }
			public bool IsOver { get { return Status == "2" || Status == "4" || Status == "8"; } }
			public FixOrder Copy() { return (FixOrder)MemberwiseClone(); }
		}

		/// <summary>The FIX orders of the account, by OrderID and by each ClOrdID they had.</summary>
		private static readonly Dictionary<string, FixOrder> s_fixOrders = new Dictionary<string, FixOrder>();

		/// <summary>
		/// 35=D new order (acknowledged, then executed against the book; what a market order can't
		/// fill is canceled; a limit order's rest stays open), 35=F cancel, 35=G replace of quantity
		/// and price (of a BI order the desk took, and a replace of one pending new, held for the desk:
		/// Session.Bi.cs). Bad symbols, quantities off the lot and missing prices are rejected. A parent order (6002) is
		/// told again on the order's reports, with OrigHandlInst Manual (6007=3).
		/// </summary>
		private void OnFixOrder(FixLine m, string begin)
		{
			string type = m.Get(35);
			if (type == "D" && m.Get(6005) == "Y")
			{
				BookManualFill(m, begin); // the desk's manual fill of a BI order: Session.Bi.cs
				return;
			}
			if (type == "D")
			{
				var fo = new FixOrder
				{
					ClOrdID = m.Get(11), OrderID = _server.NewExchangeOrderId(), Symbol = (m.Get(55) ?? "").Trim(), Side = m.Get(54),
					OrdType = m.Get(40) ?? (m.Get(44) == null ? "1" : "2"), Account = m.Get(1), Exchange = m.Get(207), Qty = (long)FixNumber(m.Get(38)), Price = FixNumber(m.Get(44)),
					TimeInForce = m.Get(59) ?? "0", ExpireDate = m.Get(432), Begin = begin, ParentOrderID = m.Get(6002), Memo = m.Get(5149)
				};
				Symbol sym = _server.Find(fo.Symbol);
				string error = sym == null ? "Ativo desconhecido: " + fo.Symbol
					: CheckQty(sym, fo.Qty) ?? (fo.OrdType != "1" && fo.Price <= 0 ? "Preco invalido: " + m.Get(44) : null);
				s_fixOrders[fo.OrderID] = s_fixOrders[fo.ClOrdID ?? fo.OrderID] = fo;
				fo.Status = error == null ? "0" : "8";
				if (error == null && m.Get(21) == "3")
				{
					HoldBiOrder(fo, begin);
					return;
				}
				Console.WriteLine("{0} FIX order {1} {2} {3} {4}@{5}: {6}", _peer, fo.OrderID, fo.Side == "1" ? "Buy" : "Sell", fo.Symbol, fo.Qty, fo.Price, error ?? "new");
				SendFix(FixReport(fo, fo.Status, error), begin);
				if (error == null) MatchFix(fo, sym, begin);
				return;
			}

			FixOrder stored = null;
			string orig = m.Get(41) ?? m.Get(37);
			if (orig == null || !s_fixOrders.TryGetValue(orig, out stored) || stored.IsOver)
			{
				SendFix(FixCancelReject(m, stored, stored == null ? "Ordem " + orig + " nao encontrada" : "Ordem " + orig + " ja encerrada"), begin);
				return;
			}
			if (type == "F")
			{
				if (stored.Bi && stored.Status != "A")
				{
					HoldForDesk(stored, m, begin);
					return;
				}
				stored.ClOrdID = m.Get(11);
				s_fixOrders[stored.ClOrdID] = stored;
				stored.Status = "4";
				Console.WriteLine("{0} FIX order {1} canceled", _peer, stored.OrderID);
				SendFix(FixReport(stored, "4").Add(41, orig), begin);
				if (stored.Bi) _server.ToUser(BiReport(stored, "4"), stored.Begin);
				return;
			}
			long qty = (long)FixNumber(m.Get(38));
			double price = m.Get(44) != null ? FixNumber(m.Get(44)) : stored.Price;
			string editError = CheckQty(_server.Find(stored.Symbol), qty)
				?? (qty < stored.CumQty ? "Quantidade menor que a ja executada (" + stored.CumQty + ")" : null)
				?? (stored.OrdType != "1" && price <= 0 ? "Preco invalido: " + m.Get(44) : null);
			if (editError != null)
			{
				SendFix(FixCancelReject(m, stored, editError), begin);
				return;
			}
			if (stored.Bi)
			{
				HoldForDesk(stored, m, begin);
				return;
			}
			stored.ClOrdID = m.Get(11);
			s_fixOrders[stored.ClOrdID] = stored;
			stored.Qty = qty;
			stored.Price = price;
			stored.TimeInForce = m.Get(59) ?? stored.TimeInForce;
			stored.ExpireDate = m.Get(432) ?? stored.ExpireDate;
			stored.Status = stored.Leaves == 0 ? "2" : stored.CumQty > 0 ? "1" : "0";
			Console.WriteLine("{0} FIX order {1} replaced {2}@{3}", _peer, stored.OrderID, qty, price);
			SendFix(FixReport(stored, "5").Add(41, orig), begin);
			if (stored.Leaves > 0) MatchFix(stored, _server.Find(stored.Symbol), begin);
		}

		private static double FixNumber(string text)
		{
			double value;
			return double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		/// <summary>
		/// 35=8 with the order's state; execType 0 new, 4 canceled, 5 replaced, 8 rejected, F trade. Tag 6001 (the
		/// client's ReportType, coded) says what it reports: 1 the exchange order, 3 an execution.
		/// </summary>
		private FixLine FixReport(FixOrder fo, string execType, string text = null, string reportType = "1")
		{
			var r = Fix("8").Add(6001, reportType).Add(37, fo.OrderID).Add(11, fo.ClOrdID ?? fo.OrderID).Add(17, _server.NewExecId()).Add(150, execType).Add(39, fo.Status)
				.Add(55, fo.Symbol).Add(54, fo.Side ?? "1").Add(40, fo.OrdType).Add(38, fo.Qty).Add(14, fo.CumQty)
				.Add(151, fo.IsOver ? 0 : fo.Leaves).Add(6, fo.CumQty > 0 ? fo.Notional / fo.CumQty : 0).Add(60, DateTime.UtcNow);
			if (fo.OrdType != "1") r.Add(44, fo.Price);
			r.Add(59, fo.TimeInForce);
			if (fo.ExpireDate != null) r.Add(432, fo.ExpireDate);
			if (fo.Account != null) r.Add(1, fo.Account);
			if (fo.Exchange != null) r.Add(207, fo.Exchange);
			if (fo.ParentOrderID != null) r.Add(6002, fo.ParentOrderID).Add(6007, "3"); // with its parent, OrigHandlInst Manual: an order the desk sent for it
			if (text != null) r.Add(58, text);
			if (fo.Memo != null) r.Add(5149, fo.Memo);
			return r;
		}

		/// <summary>35=9: the cancel (434=1) or replace (434=2) can't be done.</summary>
		private FixLine FixCancelReject(FixLine m, FixOrder stored, string text)
		{
			Console.WriteLine("{0} FIX {1} refused: {2}", _peer, m.Get(35), text);
			return Fix("9").Add(37, stored != null ? stored.OrderID : "NONE").Add(11, m.Get(11)).Add(41, m.Get(41))
				.Add(39, stored != null ? stored.Status : "8").Add(434, m.Get(35) == "F" ? "1" : "2").Add(102, stored == null ? "1" : "0").Add(58, text);
		}

		/// <summary>Executes a FIX order against the book as Match does an EF one, reporting each fill (35=8, 150=F).</summary>
		private void MatchFix(FixOrder fo, Symbol sym, string begin)
		{
			bool buy = fo.Side == "1";
			bool market = fo.OrdType == "1";
			var fills = new List<Level>();
			List<BookChange> changes = sym.Cross(buy, market ? (buy ? double.MaxValue : 0) : fo.Price, fo.Leaves, fills);
			foreach (Level fill in fills)
			{
				var print = new Print
				{
					Price = fill.Price, Qty = fill.Qty, Time = DateTime.UtcNow, Id = _server.NewTradeId(),
					Buyer = buy ? _server.Data.Broker : fill.Broker, Seller = buy ? fill.Broker : _server.Data.Broker
				};
				sym.Trades.Add(print);
				fo.CumQty += fill.Qty;
				fo.Notional += fill.Price * fill.Qty;
				fo.Status = fo.Leaves == 0 ? "2" : "1";
				SendFix(FixReport(fo, "F").Add(31, fill.Price).Add(32, fill.Qty), begin);
				FixLine execution = FixReport(fo, "F", null, "3").Add(31, fill.Price).Add(32, fill.Qty);
				fo.Executions.Add(execution);
				SendFix(execution, begin);
				_server.Publish(sym, print, changes);
				changes = new List<BookChange>();
			}
			if (market && fo.Leaves > 0)
			{
				fo.Status = "4";
				SendFix(FixReport(fo, "4", "Sem ofertas para o restante da ordem a mercado"), begin);
			}
		}

		#endregion
	}
}
