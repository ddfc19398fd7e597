// Stand-in for the robot (strategy) server: BI orders, the orders a client places for the broker's desk
// (FIX 35=D with HandlInst 21=3, IxnoZa HandlInst.BI). Each is held pending new and reported to every
// logged-on connection as a BI report (35=8, tag 6001 ReportType 2); the desk's answer comes as a 35=8
// whose ExecType (150, coded) is ExtendedExecType AcceptNew, RejectNew, UnsolicitedlyCancel or
// AssignExecutingTrader, or DoneForDay (150=3, done for the day with the desk's reason), or, with 6001=3, the
// trade bust of one execution (150=106, its ExecID in 17: reported 150=H). The desk's manual fills (35=D with
// 6005=Y, the BI order's OrderID in 6002) are booked as the BI order's executions (ExecID "man ...").
// A client's cancel (35=F) of a BI order the desk took, and its replace (35=G), wait for
// the desk: the order is pending cancel (39=6) or replace (39=E) until the desk accepts (AcceptCancel,
// AcceptReplace) or rejects (RejectCancel, RejectReplace, a 35=9 to the client) it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RobotServer
{
	public partial class Session
	{
		private const int AcceptNew = 100, RejectNew = 103, UnsolicitedlyCancel = 106, AssignExecutingTrader = 108; // ExtendedExecType

		/// <summary>A new BI order: status pending new (39=A, 150=A) until the desk answers.</summary>
		private void HoldBiOrder(FixOrder fo, string begin)
		{
			fo.Bi = true;
			fo.Begin = begin;
			fo.Status = "A";
			Console.WriteLine("{0} BI order {1} {2} {3} {4}@{5}: pending new", _peer, fo.OrderID, fo.Side == "1" ? "Buy" : "Sell", fo.Symbol, fo.Qty, fo.Price);
			_server.ToUser(BiReport(fo, "A"), begin);
		}

		/// <summary>The BI orders not over, as the desk sees them after its logon (150=I, order status).</summary>
		private void SendBiOrders()
		{
			foreach (FixOrder fo in s_fixOrders.Values.Distinct().Where(f => f.Bi && !f.IsOver))
				SendFix(BiReport(fo, "I"), fo.Begin);
		}

		/// <summary>
		/// The desk's 35=8 on a BI order (found by OrderID 37 after its "BI_", or by ClOrdID 11): accept
		/// makes a pending order working (New), reject refuses it (Rejected, with the desk's reason 58),
		/// an unsolicited cancel ends a working one (Canceled). Every connection sees the new state, also as
		/// the order's report (6001=1), as for its other orders: the connection it came in on may be gone.
		/// </summary>
		private void OnBiAnswer(FixLine m, string begin)
		{
			string id = m.Get(37) != null && m.Get(37).StartsWith("BI_", StringComparison.Ordinal) ? m.Get(37).Substring(3) : m.Get(37);
			FixOrder fo;
			if (!(id != null && s_fixOrders.TryGetValue(id, out fo) && fo.Bi) && !(m.Get(11) != null && s_fixOrders.TryGetValue(m.Get(11), out fo) && fo.Bi))
			{
				Console.WriteLine("{0} BI answer for unknown order {1}/{2} ignored", _peer, m.Get(11), m.Get(37));
				return;
			}
			int execType = Coded(m.Get(150));
			if (execType == DoneForDay) { DoneForTheDay(fo, m, begin); return; }
			if (execType == UnsolicitedlyCancel && m.Get(6001) == ReportExecution) { BustExecution(fo, m, begin); return; }
			if (OnHeldAnswer(fo, execType, m) || OnDropCopyAnswer(fo, execType, m, begin)) return;
			if (execType == AssignExecutingTrader)
			{
				// The executing trader party (452=12) of the answer; reported back in the server's own form (447=D).
				string trader = null;
				for (int i = 0; i < m.Fields.Count; i++)
					if (m.Fields[i].Key == 452 && m.Fields[i].Value == "12")
						trader = m.Fields.Take(i).LastOrDefault(f => f.Key == 448).Value;
				fo.ExecTrader = trader;
				Console.WriteLine("{0} BI order {1}: assigned to '{2}'", _peer, fo.OrderID, trader);
				_server.ToUser(BiReport(fo, "I"), fo.Begin);
				return;
			}
			string status = execType == AcceptNew && fo.Status == "A" ? "0"
				: execType == RejectNew && fo.Status == "A" ? "8"
				: execType == UnsolicitedlyCancel && !fo.IsOver && fo.Status != "A" ? "4" : null;
			if (status == null)
			{
				Console.WriteLine("{0} BI order {1}: answer {2} refused in status {3}", _peer, fo.OrderID, execType, fo.Status);
				SendFix(BiReport(fo, "I", "Resposta " + execType + " invalida para a ordem BI " + fo.OrderID + " no estado " + fo.Status), begin);
				return;
			}
			fo.Status = status;
			Console.WriteLine("{0} BI order {1}: {2}", _peer, fo.OrderID, status == "0" ? "accepted" : status == "8" ? "rejected" : "canceled");
			_server.ToUser(BiReport(fo, status, m.Get(58)), fo.Begin);
			_server.ToUser(FixReport(fo, status, m.Get(58)), fo.Begin);
		}

		private const int AcceptCancel = 101, AcceptReplace = 102, RejectCancel = 104, RejectReplace = 105; // ExtendedExecType

		/// <summary>
		/// A client's cancel or replace of a BI order, held for the desk: under the request's ClOrdID (the order's
		/// in 41) the order is pending cancel (6) or replace (E) for the client (6001=1) and the desk (6001=2), a
		/// replace's quantity and price also sent as the replace request (6001=4, ReportType.ReplaceRequest) the
		/// desk's window shows. One request at a time: another is refused (35=9).
		/// </summary>
		private void HoldForDesk(FixOrder fo, FixLine m, string begin)
		{
			if (fo.Held != null)
			{
				SendFix(FixCancelReject(m, fo, "Ordem " + fo.OrderID + " ja tem um pedido esperando a mesa"), begin);
				return;
			}
			fo.Held = m;
			fo.HeldStatus = fo.Status;
			fo.HeldClOrdID = fo.ClOrdID;
			fo.ClOrdID = m.Get(11);
			s_fixOrders[fo.ClOrdID] = fo;
			fo.Status = m.Get(35) == "F" ? "6" : "E";
			Console.WriteLine("{0} BI order {1}: client's {2} waits for the desk", _peer, fo.OrderID, fo.Status == "6" ? "cancel" : "replace");
			_server.ToUser(FixReport(fo, fo.Status).Add(41, fo.HeldClOrdID), fo.Begin);
			_server.ToUser(BiReport(fo, fo.Status).Add(41, fo.HeldClOrdID), fo.Begin);
			if (fo.Status == "E") _server.ToUser(FixReport(Asked(fo), "E", null, "4").Add(41, fo.HeldClOrdID), fo.Begin);
		}

		/// <summary>The order as the held replace asks it: its quantity, price and validity.</summary>
		private static FixOrder Asked(FixOrder fo)
		{
			FixOrder asked = fo.Copy();
			asked.Qty = (long)FixNumber(fo.Held.Get(38));
			asked.Price = fo.Held.Get(44) != null ? FixNumber(fo.Held.Get(44)) : fo.Price;
			asked.TimeInForce = fo.Held.Get(59) ?? fo.TimeInForce;
			asked.ExpireDate = fo.Held.Get(432) ?? fo.ExpireDate;
			return asked;
		}

		/// <summary>
		/// The desk's answer to a held cancel or replace (false for other answers, or with none held of that kind).
		/// Accepted, the order is canceled (4) or takes the replace's quantity and price (5; one pending new stays so);
		/// rejected, it is as it was, and the client gets 35=9 with the desk's reason or the stand-in's.
		/// </summary>
		private bool OnHeldAnswer(FixOrder fo, int execType, FixLine m)
		{
			bool cancel = execType == AcceptCancel || execType == RejectCancel;
			if (!(cancel || execType == AcceptReplace || execType == RejectReplace) || fo.Held == null || fo.Status != (cancel ? "6" : "E"))
				return false;
			FixLine held = fo.Held;
			FixOrder asked = Asked(fo);
			fo.Held = null;
			if (execType == RejectCancel || execType == RejectReplace)
			{
				fo.ClOrdID = fo.HeldClOrdID;
				fo.Status = fo.HeldStatus;
				Console.WriteLine("{0} BI order {1}: desk rejected the client's {2}", _peer, fo.OrderID, cancel ? "cancel" : "replace");
				_server.ToUser(FixCancelReject(held, fo, m.Get(58) ?? (cancel ? "Cancelamento recusado pela mesa" : "Alteracao recusada pela mesa")), fo.Begin);
				_server.ToUser(BiReport(fo, "I"), fo.Begin);
				return true;
			}
			if (cancel) fo.Status = "4";
			else
			{
				fo.Qty = asked.Qty;
				fo.Price = asked.Price;
				fo.TimeInForce = asked.TimeInForce;
				fo.ExpireDate = asked.ExpireDate;
				fo.Status = fo.HeldStatus == "A" ? "A" : fo.Leaves <= 0 ? "2" : fo.CumQty > 0 ? "1" : "0";
			}
			Console.WriteLine("{0} BI order {1}: desk accepted the client's {2}", _peer, fo.OrderID, cancel ? "cancel" : "replace " + fo.Qty + "@" + fo.Price);
			_server.ToUser(FixReport(fo, cancel ? "4" : "5").Add(41, fo.HeldClOrdID), fo.Begin);
			_server.ToUser(BiReport(fo, cancel ? "4" : "5").Add(41, fo.HeldClOrdID), fo.Begin);
			return true;
		}

		private const int DoneForDay = 3; // ExecType
		private const string ReportExecution = "3"; // 6001 ReportType.Execution

		/// <summary>
		/// The desk's "Finalizar por hoje" (150=3, its reason in 58): a working BI order is done for the day (39=3), for
		/// the desk (6001=2) and for its client (6001=1), with the reason; pending, over or already done it is refused.
		/// </summary>
		private void DoneForTheDay(FixOrder fo, FixLine m, string begin)
		{
			if (fo.IsOver || fo.Status == "A" || fo.Status == "3")
			{
				RefuseBiAnswer(fo, DoneForDay, begin);
				return;
			}
			fo.Status = "3";
			Console.WriteLine("{0} BI order {1}: done for the day ({2})", _peer, fo.OrderID, m.Get(58));
			_server.ToUser(BiReport(fo, "3", m.Get(58)), fo.Begin);
			_server.ToUser(FixReport(fo, "3", m.Get(58)), fo.Begin);
		}

		/// <summary>
		/// The desk's manual fill (35=D with 6005=Y, IsBiManualFill; "Ordem BI manual" and "Colar execucoes manuais BI"):
		/// an execution of the working BI order named in 6002 (its OrderID) of 38 at 44, booked, not sent to the book. Its
		/// ExecID starts "man ", as the program reads a manual trade. The desk gets the execution (6001=3, 150=F) and the
		/// BI order's new state (6001=2), the client the fill (6001=1). A fill past what the order has left (unless 6008=Y,
		/// the desk's override), of no quantity or price, or of an order not working is refused (150=8, 58).
		/// </summary>
		private void BookManualFill(FixLine m, string begin)
		{
			FixOrder fo = null;
			string parent = m.Get(6002);
			long qty = (long)FixNumber(m.Get(38));
			double price = FixNumber(m.Get(44));
			string error = parent == null || !s_fixOrders.TryGetValue(parent, out fo) || !fo.Bi ? "Ordem BI " + parent + " nao encontrada"
				: fo.IsOver || fo.Status == "A" || fo.Status == "3" ? "Ordem BI " + parent + " nao esta em execucao (estado " + fo.Status + ")"
				: qty <= 0 || price <= 0 ? "Quantidade ou preco invalido: " + m.Get(38) + " @ " + m.Get(44)
				: qty > fo.Leaves && m.Get(6008) != "Y" ? "Quantidade " + qty + " maior que o restante da ordem BI " + parent + " (" + fo.Leaves + ")" : null;
			if (error != null)
			{
				Console.WriteLine("{0} BI manual fill {1} refused: {2}", _peer, m.Get(11), error);
				SendFix(Fix("8").Add(6001, "1").Add(37, "NONE").Add(11, m.Get(11)).Add(17, _server.NewExecId()).Add(150, "8").Add(39, "8")
					.Add(55, m.Get(55)).Add(54, m.Get(54)).Add(38, m.Get(38)).Add(14, 0).Add(151, 0).Add(6, 0).Add(58, error), begin);
				return;
			}
			Console.WriteLine("{0} BI order {1}: manual fill {2}@{3}", _peer, fo.OrderID, qty, price);
			BookBiFill(fo, qty, price, "man " + _server.NewExecId());
		}

		/// <summary>
		/// A fill the desk books on the BI order (a manual fill, an assigned drop-copy trade): the desk gets its execution
		/// (6001=3, 150=F, under the ExecID given) and the BI order's new state (6001=2), the client the fill (6001=1).
		/// </summary>
		private void BookBiFill(FixOrder fo, long qty, double price, string execId)
		{
			fo.CumQty += qty;
			fo.Notional += price * qty;
			fo.Status = fo.Leaves <= 0 ? "2" : "1";
			FixLine execution = FixReport(fo, "F", null, ReportExecution).Add(31, price).Add(32, qty);
			execution.Fields[execution.Fields.FindIndex(f => f.Key == 17)] = new KeyValuePair<int, string>(17, execId);
			fo.Executions.Add(execution);
			_server.ToUser(execution, fo.Begin);
			_server.ToUser(BiReport(fo, "F").Add(31, price).Add(32, qty), fo.Begin);
			_server.ToUser(FixReport(fo, "F").Add(31, price).Add(32, qty), fo.Begin);
		}

		/// <summary>
		/// The desk's trade bust ("Desfazer execucao": 150=106 with 6001=3, the execution's ExecID in 17 and the reason in
		/// 58): that execution of the BI order is taken back, its quantity and value off the order's, which goes back to
		/// working. The desk gets the bust (6001=3, 150=H, the busted ExecID in 527, as the program reads it) and the BI
		/// order's new state (6001=2), the client the bust (6001=1, 150=H). An execution not of the order, or busted
		/// already, is refused.
		/// </summary>
		private void BustExecution(FixOrder fo, FixLine m, string begin)
		{
			string execId = m.Get(17);
			FixLine busted = fo.Executions.FirstOrDefault(e => e.Get(17) == execId && e.Get(150) == "F");
			if (execId == null || busted == null || fo.Executions.Any(e => e.Get(527) == execId))
			{
				RefuseBiAnswer(fo, UnsolicitedlyCancel, begin, "Execucao " + execId + " nao encontrada na ordem BI " + fo.OrderID);
				return;
			}
			long qty = (long)FixNumber(busted.Get(32));
			double price = FixNumber(busted.Get(31));
			fo.CumQty -= qty;
			fo.Notional -= price * qty;
			if (fo.Status == "1" || fo.Status == "2") fo.Status = fo.CumQty > 0 ? "1" : "0";
			Console.WriteLine("{0} BI order {1}: execution {2} busted ({3})", _peer, fo.OrderID, execId, m.Get(58));
			FixLine bust = FixReport(fo, "H", m.Get(58), ReportExecution).Add(31, price).Add(32, qty).Add(527, execId);
			fo.Executions.Add(bust);
			_server.ToUser(bust, fo.Begin);
			_server.ToUser(BiReport(fo, "H", m.Get(58)), fo.Begin);
			_server.ToUser(FixReport(fo, "H", m.Get(58)).Add(31, price).Add(32, qty), fo.Begin);
		}

		/// <summary>A desk answer the BI order's state doesn't allow: the order's state back, with why, to that connection.</summary>
		private void RefuseBiAnswer(FixOrder fo, int execType, string begin, string why = null)
		{
			Console.WriteLine("{0} BI order {1}: answer {2} refused in status {3}", _peer, fo.OrderID, execType, fo.Status);
			SendFix(BiReport(fo, "I", why ?? "Resposta " + execType + " invalida para a ordem BI " + fo.OrderID + " no estado " + fo.Status), begin);
		}

		/// <summary>35=8 on a BI order (6001=2, ReportType.BiOrder), with the trader it is assigned to.</summary>
		private FixLine BiReport(FixOrder fo, string execType, string text = null)
		{
			FixLine r = FixReport(fo, execType, text, "2");
			if (fo.ExecTrader != null) r.Add(453, 1).Add(448, fo.ExecTrader).Add(447, "D").Add(452, 12);
			return r;
		}

		/// <summary>A FIX coded int: one character 0-9A-Za-z is 0..61, two upper case letters are 62 on (base 26).</summary>
		private static int Coded(string text)
		{
			const string one = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
			if (string.IsNullOrEmpty(text)) return -1;
			if (text.Length == 1) return one.IndexOf(text[0]);
			int value = 0;
			foreach (char c in text) value = value * 26 + (c - 'A');
			return value + one.Length;
		}
	}
}
