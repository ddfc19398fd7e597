// Stand-in for the robot (strategy) server: robot (virtual) orders EF10/EF12 and exchange (real) orders
// EF11/EF13. Robot orders are acknowledged and change status as the client asks (no strategy runs);
// exchange orders execute against the book of the data file and the trades it prints.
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

		private static long LegQty(VirtualOrder vo, int i) { return vo.OrderQtys.Count > i ? vo.OrderQtys[i] : vo.OrderQty; }

		/// <summary>Why the legs can't be traded: a symbol not in the data file or a quantity off its lot.</summary>
		private string CheckLegs(VirtualOrder vo)
		{
			if (vo.Symbols.Count == 0) return "Ordem sem ativo";
			for (int i = 0; i < vo.Symbols.Count; i++)
			{
				Symbol s = _server.Find(vo.Symbols[i]);
				if (s == null) return "Ativo desconhecido: " + vo.Symbols[i];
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
				_server.ToUser(new EFVirtualExecReportMsg(ve));
			}
		}

		/// <summary>
		/// EF10 without an id: a new robot order, numbered and acknowledged (EF10 back and one EF12 a
		/// leg), rejected when a leg is bad. With an id: an edit, reported Replaced and then back in its
		/// status.
		/// </summary>
		private void OnRobotOrder(VirtualOrder vo)
		{
			string error = CheckLegs(vo);
			RobotOrder stored;
			if (vo.VirtualOrderID == 0)
			{
				vo.VirtualOrderID = _server.NewVirtualOrderId();
				vo.CreateDateTime = DateTime.UtcNow;
				if (vo.Status == VirtualOrderStatus.Unknown) vo.Status = VirtualOrderStatus.OnHold;
				if (error != null) vo.Status = VirtualOrderStatus.Rejected;
				_server.RobotOrders[vo.VirtualOrderID] = new RobotOrder { Order = vo };
				Console.WriteLine("{0} robot order #{1} {2}{3}", _peer, vo.VirtualOrderID, vo.Status, error == null ? "" : ": " + error);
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
				var re = stored != null ? _server.Report(stored) : new RealExecReport { RealOrderID = ro.RealOrderID, Stock = symbolName };
				re.OrderStatus = refusal;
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
	}
}
