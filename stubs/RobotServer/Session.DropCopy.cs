// Stand-in for the robot (strategy) server: the exchange's drop copy of the broker's trades, for the BI desk (data
// records `dropcopy SYMBOL Buy|Sell QTY PRICE`, execution ids DC1, DC2, ... in their order). With any listed,
// drop copy is on: the logon says so (notice BiDropcopyEnabled). The desk's "Verificar DC" on a BI order (its
// 35=8 with 150=110, ExtendedExecType CheckPastDcTrade) is answered with the drop-copy trades not yet assigned that
// fit the order (symbol and side), each an execution (35=8, 6001=3, 150=F) with no OrderID, whose PossibleOrderIDs
// (6008) name the BI orders the desk took, not over, that fit it; the desk's assignment of one to a BI order
// (150=109, AssignExecution, its ExecID in 17) books it as that order's fill, reported as the order's execution
// (the same ExecID, now with the OrderID), its exchange order (6001=1) and BI order (6001=2) reports.
using System;
using System.Collections.Generic;
using System.Linq;
using EFMsgs;
using IxnoZa.Structures;

namespace RobotServer
{
	public partial class Session
	{
		private const int AssignExecution = 109, CheckPastDcTrade = 110; // ExtendedExecType

		private void SendDropCopyState()
		{
			if (_server.Data.DropCopy.Count > 0) Send(new EFNotifyMsg(NotifyCodes.BiDropcopyEnabled, "1"));
		}

		/// <summary>Verificar DC and the assignment of a drop-copy trade (false for other answers).</summary>
		private bool OnDropCopyAnswer(FixOrder fo, int execType, FixLine m, string begin)
		{
			if (execType == CheckPastDcTrade)
			{
				List<DropCopyTrade> fit = _server.Data.DropCopy.Where(t => t.OrderID == null && Fits(t, fo)).ToList();
				Console.WriteLine("{0} BI order {1}: drop copy trades that fit it: {2}", _peer, fo.OrderID, fit.Count);
				foreach (DropCopyTrade t in fit)
				{
					string orders = string.Join(";", s_fixOrders.Values.Distinct().Where(f => f.Bi && !f.IsOver && f.Status != "A" && Fits(t, f)).Select(f => f.OrderID));
					SendFix(Fix("8").Add(6001, "3").Add(17, t.ExecID).Add(150, "F").Add(39, "2").Add(55, t.Symbol).Add(54, t.Side).Add(38, t.Qty)
						.Add(32, t.Qty).Add(31, t.Price).Add(14, t.Qty).Add(151, 0).Add(6, t.Price).Add(60, DateTime.UtcNow).Add(6008, orders), begin);
				}
				return true;
			}
			if (execType != AssignExecution) return false;
			DropCopyTrade trade = _server.Data.DropCopy.FirstOrDefault(t => t.ExecID == m.Get(17));
			string error = trade == null ? "Execucao " + m.Get(17) + " nao esta no drop copy"
				: trade.OrderID != null ? "Execucao " + trade.ExecID + " ja associada a ordem " + trade.OrderID
				: !Fits(trade, fo) || fo.IsOver || fo.Status == "A" ? "Execucao " + trade.ExecID + " nao cabe na ordem BI " + fo.OrderID
				: trade.Qty > fo.Leaves ? "Execucao " + trade.ExecID + " maior que o restante da ordem BI " + fo.OrderID + " (" + fo.Leaves + ")" : null;
			if (error != null)
			{
				Console.WriteLine("{0} BI order {1}: {2}", _peer, fo.OrderID, error);
				SendFix(BiReport(fo, "I", error), begin);
				return true;
			}
			trade.OrderID = fo.OrderID;
			Console.WriteLine("{0} BI order {1}: drop copy trade {2} {3}@{4} assigned", _peer, fo.OrderID, trade.ExecID, trade.Qty, trade.Price);
			BookBiFill(fo, trade.Qty, trade.Price, trade.ExecID); // Session.Bi.cs
			return true;
		}

		private static bool Fits(DropCopyTrade t, FixOrder fo) { return t.Symbol == fo.Symbol && t.Side == fo.Side; }
	}
}
