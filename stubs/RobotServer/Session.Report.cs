// Stand-in for the robot (strategy) server: the order mass status request (FIX 35=AF) the program's report
// sends for the executions of its exchange orders (MassStatusReqType 585 = 101, the order ids in 37 split by ';').
// Each execution of those orders is sent again as it was reported (35=8, 6001=3, same ExecID 17), with the
// request's id (584) and the number of reports of the answer (911), so the program can tell when it has them all.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RobotServer
{
	public partial class Session
	{
		private const string MassStatusExecutions = "101"; // EmsMassStatusReqType.Executions

		private void OnOrderMassStatus(FixLine m, string begin)
		{
			string reqId = m.Get(584), type = m.Get(585);
			if (type != MassStatusExecutions)
			{
				Console.WriteLine("{0} order mass status request {1} of type {2} not answered", _peer, reqId, type);
				return;
			}
			var executions = new List<FixLine>();
			foreach (string id in (m.Get(37) ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				FixOrder fo;
				if (s_fixOrders.TryGetValue(id.Trim(), out fo) && fo.OrderID == id.Trim()) executions.AddRange(fo.Executions);
			}
			Console.WriteLine("{0} executions of orders {1} (request {2}): {3}", _peer, m.Get(37), reqId, executions.Count);
			foreach (FixLine execution in executions)
			{
				FixLine answer = Fix("8");
				answer.Fields.AddRange(execution.Fields.Where(f => f.Key != 35 && f.Key != 49 && f.Key != 56 && f.Key != 34 && f.Key != 52));
				SendFix(answer.Add(584, reqId).Add(911, executions.Count), begin);
			}
		}
	}
}
