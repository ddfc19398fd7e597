// Stand-in for the robot (strategy) server: state shared by all connections (the user's orders, the
// market of the data file) and the timer that moves the market.
using System;
using System.Collections.Generic;
using System.Linq;
using EFMsgs;
using IxnoZa.Structures;

namespace RobotServer
{
	/// <summary>A robot (virtual) order as the server keeps it; no strategy runs on it.</summary>
	public class RobotOrder
	{
		public VirtualOrder Order;
	}

	/// <summary>An exchange (real) order and what has been executed of it.</summary>
	public class ExchangeOrder
	{
		public RealOrder Order;
		public long CumQty;
		public double Notional;
		public double AvgPrice { get { return CumQty > 0 ? Notional / CumQty : 0; } }
		public long Leaves { get { return Order.OrderQty - CumQty; } }
		/// <summary>The limit as the client typed it (the float 27.23f is 27.2299995 as a double).</summary>
		public double Limit { get { return (double)(decimal)Order.PriceLimit; } }

		public bool IsOver
		{
			get
			{
				var s = Order.OrderStatus;
				return s == RealOrderStatus.Filled || s == RealOrderStatus.Canceled || s == RealOrderStatus.Rejected;
			}
		}
	}

	public class Server
	{
		public readonly Account Account;
		public readonly RobotData Data;
		public readonly object Sync = new object();
		public readonly Dictionary<long, RobotOrder> RobotOrders = new Dictionary<long, RobotOrder>();
		public readonly Dictionary<long, ExchangeOrder> ExchangeOrders = new Dictionary<long, ExchangeOrder>();
		private readonly List<Session> _sessions = new List<Session>();
		private long _lastVirtualOrderId;
		private long _lastRealOrderId;
		private long _lastExchangeOrderId;
		private long _lastExecId;
		private int _lastTradeId;

		public Server(Account account, RobotData data)
		{
			Account = account;
			Data = data;
		}

		public long NewVirtualOrderId() { return ++_lastVirtualOrderId; }
		public long NewRealOrderId() { return ++_lastRealOrderId; }
		public string NewExchangeOrderId() { return (++_lastExchangeOrderId).ToString(); }
		public string NewExecId() { return "E" + (++_lastExecId); }
		public int NewTradeId() { return ++_lastTradeId; }

		public void Add(Session s) { lock (Sync) _sessions.Add(s); }
		public void Remove(Session s) { lock (Sync) _sessions.Remove(s); }

		/// <summary>Sends an order message to every logged-on connection of the user.</summary>
		public void ToUser(EFMsg msg)
		{
			foreach (Session s in _sessions.Where(x => x.LoggedOn)) s.Send(msg);
		}

		/// <summary>Sends a FIX message to every logged-on connection of the user (wrapped in EF when no FIX version is given).</summary>
		public void ToUser(FixLine msg, string beginString)
		{
			foreach (Session s in _sessions.Where(x => x.LoggedOn)) s.SendFix(msg, beginString);
		}

		public Symbol Find(string symbol)
		{
			Symbol s;
			return symbol != null && Data.Symbols.TryGetValue(symbol.Trim(), out s) ? s : null;
		}

		/// <summary>
		/// Every interval: each symbol some connection is subscribed to, or with an open exchange order,
		/// prints its next data-file trade,
		/// resting exchange orders execute against it, subscribers get the updates, and heartbeats go out.
		/// </summary>
		public void Tick()
		{
			try
			{
				lock (Sync)
				{
					var moving = new HashSet<string>(_sessions.SelectMany(s => s.SubscribedSymbols()));
					moving.UnionWith(ExchangeOrders.Values.Where(o => !o.IsOver).Select(o => o.Order.Symbol));
					foreach (string name in moving)
					{
						Symbol sym = Find(name);
						Print print;
						List<BookChange> changes = sym.PrintNext(NewTradeId(), out print);
						if (print == null) continue;
						Publish(sym, print, changes);
						foreach (ExchangeOrder eo in ExchangeOrders.Values.Where(o => !o.IsOver && o.Order.Symbol == sym.Name).ToList())
						{
							bool buy = eo.Order.OrderSide == OrderSide.Buy;
							if (buy ? print.Price <= eo.Limit : print.Price >= eo.Limit)
								Execute(eo, print.Price, Math.Min(eo.Leaves, print.Qty));
						}
					}
					foreach (Session s in _sessions) s.HeartbeatIfIdle();
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("tick: " + ex);
			}
		}

		public void Publish(Symbol sym, Print print, List<BookChange> changes)
		{
			foreach (Session s in _sessions) s.SendUpdate(sym, print, changes);
		}

		/// <summary>Executes qty of an exchange order at price and reports it (EF13).</summary>
		public void Execute(ExchangeOrder eo, double price, long qty)
		{
			if (qty <= 0) return;
			eo.CumQty += qty;
			eo.Notional += price * qty;
			eo.Order.OrderStatus = eo.Leaves == 0 ? RealOrderStatus.Filled : RealOrderStatus.PartiallyFilled;
			RealExecReport re = Report(eo);
			re.LastPrice = price;
			re.LastQty = qty;
			re.ExecID = NewExecId();
			ToUser(new EFRealExecReportMsg(re));
		}

		/// <summary>An execution report with the order's current state.</summary>
		public RealExecReport Report(ExchangeOrder eo)
		{
			RealOrder ro = eo.Order;
			return new RealExecReport
			{
				Stock = ro.Symbol,
				RealOrderID = ro.RealOrderID,
				VirtualOrderID = ro.VirtualOrderID,
				RobotID = ro.RobotID,
				OrderID = ro.OrderID,
				OrderStatus = ro.OrderStatus,
				PriceLimit = ro.PriceLimit,
				CumQty = eo.CumQty,
				AvgPrice = eo.AvgPrice,
				TransactionTime = DateTime.UtcNow,
				SendingTime = DateTime.UtcNow
			};
		}
	}
}
