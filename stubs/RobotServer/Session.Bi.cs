// Stand-in for the robot (strategy) server: BI orders, the orders a client places for the broker's desk
// (FIX 35=D with HandlInst 21=3, IxnoZa HandlInst.BI). Each is held pending new and reported to every
// logged-on connection as a BI report (35=8, tag 6001 ReportType 2); the desk's answer comes as a 35=8
// whose ExecType (150, coded) is ExtendedExecType AcceptNew, RejectNew, UnsolicitedlyCancel or
// AssignExecutingTrader. A client's cancel (35=F) of a BI order the desk took, and its replace (35=G), wait for
// the desk: the order is pending cancel (39=6) or replace (39=E) until the desk accepts (AcceptCancel,
// AcceptReplace) or rejects (RejectCancel, RejectReplace, a 35=9 to the client) it.
using System;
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
