// Stand-in for the robot (strategy) server: market data on the robot connection. The client asks with
// FIX MarketDataRequests (35=V), as FIX lines or wrapped in EF FixEFMsg lines; quotes, book levels and
// trades of the data file come back the same way as a snapshot (35=W), followed by the trading status of
// the symbol and its group (35=f), and, while subscribed, incremental refreshes (35=X); unknown symbols get
// 35=Y. Market values (EF08/EF09) from the same trades.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EFMsgs;
using IxnoZa.Structures;

namespace RobotServer
{
	public partial class Session
	{
		private class Subscription
		{
			public string ReqId;
			public string Symbol;
			public List<string> Types;
			public string BeginString;
		}

		private readonly List<Subscription> _subscriptions = new List<Subscription>();

		private readonly Dictionary<string, RequestTypes> _valueSubscriptions = new Dictionary<string, RequestTypes>();

		public IEnumerable<string> SubscribedSymbols()
		{
			return LoggedOn ? _subscriptions.Select(s => s.Symbol).Concat(_valueSubscriptions.Keys).Distinct() : Enumerable.Empty<string>();
		}

		/// <summary>
		/// EF08 -> EF09 market values of a symbol: JustLast once, Request and FromLast now and after
		/// each trade, Cancel stops them.
		/// </summary>
		private void OnValuesRequest(EFStrategyValuesRequestMsg req)
		{
			Symbol sym = _server.Find(req.Symbol);
			if (sym == null)
			{
				Send(new EFErrorMsg(ErrorCodes.InvalidSymbolInfo, "Ativo desconhecido: " + req.Symbol));
				return;
			}
			if (req.RequestType == RequestTypes.Cancel)
			{
				_valueSubscriptions.Remove(sym.Name);
				return;
			}
			if (req.RequestType != RequestTypes.JustLast) _valueSubscriptions[sym.Name] = req.RequestType;
			Send(new EFStrategyValuesMsg(sym.Values(req.RequestType)));
		}

		/// <summary>MDEntryType as a number: digits as they are, letters from 10 ('A').</summary>
		private static int EntryType(string code)
		{
			int n;
			if (int.TryParse(code, out n)) return n;
			return code.Length == 1 && code[0] >= 'A' && code[0] <= 'Z' ? 10 + code[0] - 'A' : -1;
		}

		private void HandleFix(FixLine m)
		{
			string begin = m.Get(8);
			switch (m.Get(35))
			{
				case "V":
					if (!LoggedOn) return;
					OnMarketDataRequest(m, begin);
					break;
				case "x":
					if (!LoggedOn) return;
					var list = Fix("y").Add(320, m.Get(320)).Add(322, m.Get(320)).Add(560, "0").Add(393, _server.Data.Symbols.Count)
						.Add(893, "Y").Add(146, _server.Data.Symbols.Count);
					foreach (Symbol s in _server.Data.Symbols.Values)
						list.Add(55, s.Name).Add(207, s.Info.Exchange == Exchange.BMF ? "BVMF" : "BOVESPA");
					SendFix(list, begin);
					break;
				case "1":
					SendFix(Fix("0").Add(112, m.Get(112)), begin);
					break;
				case "0":
					break;
				case "D": // direct orders: Session.Orders.cs
				case "F":
				case "G":
					if (LoggedOn) OnFixOrder(m, begin);
					break;
				case "8": // the desk's answer to a BI order: Session.Bi.cs
					if (LoggedOn) OnBiAnswer(m, begin);
					break;
				case "AF": // the executions the report asks for: Session.Report.cs
					if (LoggedOn) OnOrderMassStatus(m, begin);
					break;
				default:
					Console.WriteLine("{0} FIX message type '{1}' ignored", _peer, m.Get(35));
					break;
			}
		}

		/// <summary>
		/// 263=0 snapshot, 1 snapshot and updates, 2 stop updates of that request id or of the symbols
		/// (55) and entry types (269) it names. Each symbol of the request is answered alone with the
		/// entry types asked for, then its trading status.
		/// </summary>
		private void OnMarketDataRequest(FixLine m, string begin)
		{
			string reqId = m.Get(262);
			string type = m.Get(263) ?? "0";
			List<string> types = m.All(269);
			if (type == "2")
			{
				// The program's unsubscribe names its symbol and entry types (request id 0): those end too.
				foreach (Subscription s in _subscriptions.Where(x => m.All(55).Contains(x.Symbol))) s.Types.RemoveAll(types.Contains);
				_subscriptions.RemoveAll(s => s.ReqId == reqId || s.Types.Count == 0);
				return;
			}
			foreach (string name in m.All(55))
			{
				Symbol sym = _server.Find(name);
				if (sym == null)
				{
					if (_binary) SendStructured("{MdReqReject={Id=" + reqId + ",Reason=\"Ativo desconhecido: " + name + "\"}}");
					else SendFix(Fix("Y").Add(262, reqId).Add(281, "0").Add(58, "Ativo desconhecido: " + name), begin);
					continue;
				}
				SendAuctionStatus(sym, begin);
				var snap = Fix("W").Add(262, reqId).Add(55, sym.Name);
				var entries = new List<FixLine>();
				foreach (string code in types) entries.AddRange(SnapshotEntries(sym, code));
				snap.Add(268, entries.Count);
				foreach (FixLine e in entries) snap.Fields.AddRange(e.Fields);
				SendFix(snap, begin);
				SendStatus(sym, begin);
				if (type == "1")
				{
					_subscriptions.RemoveAll(s => s.ReqId == reqId && s.Symbol == sym.Name);
					_subscriptions.Add(new Subscription { ReqId = reqId, Symbol = sym.Name, Types = types, BeginString = begin });
				}
			}
		}

		/// <summary>
		/// The trading status (35=f, 326) of a symbol's quotation group (1151) and of the symbol (55), as
		/// a server reports it after the symbol's opening; a symbol of no group gets none.
		/// </summary>
		private void SendStatus(Symbol sym, string begin)
		{
			if (sym.Info.QuotationGroup == null) return;
			SendFix(Fix("f").Add(1151, sym.Info.QuotationGroup).Add(326, sym.Status), begin);
			SendFix(Fix("f").Add(55, sym.Name).Add(326, sym.Status), begin);
		}

		private static FixLine Entry(string code, double price, long qty)
		{
			var e = new FixLine().Add(269, code).Add(270, price);
			if (qty > 0) e.Add(271, qty);
			return e;
		}

		private static FixLine Stamp(FixLine e, DateTime utc)
		{
			return e.Add(272, utc.ToString("yyyyMMdd", CultureInfo.InvariantCulture)).Add(273, utc.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
		}

		private static FixLine Level(string code, Level l, int position)
		{
			return Entry(code, l.Price, l.Qty).Add(code == "0" ? 288 : 289, l.Broker).Add(290, position);
		}

		private static FixLine Trade(string code, Print p)
		{
			return Stamp(Entry(code, p.Price, p.Qty).Add(278, p.Id).Add(288, p.Buyer).Add(289, p.Seller), p.Time);
		}

		/// <summary>Statistics computed from the day's trades (open, high, low, VWAP, volume) and the close.</summary>
		private static FixLine Statistic(Symbol s, string code)
		{
			double? v = null;
			switch (EntryType(code))
			{
				case 4: v = s.Open; break;
				case 5: v = s.Close; break;
				case 7: v = s.High; break;
				case 8: v = s.Low; break;
				case 9: v = s.Vwap; break;
				// Trade volume as the client reads it: 271 number of trades, 270 cash volume, 1020 quantity.
				case 11: return s.Volume > 0 ? new FixLine().Add(269, code).Add(270, s.Trades.Sum(t => t.Price * t.Qty)).Add(271, s.Trades.Count).Add(1020, s.Volume) : null;
			}
			return v == null ? null : Entry(code, v.Value, 0);
		}

		private static IEnumerable<FixLine> SnapshotEntries(Symbol s, string code)
		{
			FixLine[] auction = AuctionEntries(s, code);
			if (auction != null) return auction;
			switch (EntryType(code))
			{
				case 0: return s.Bids.Select((l, i) => Level(code, l, i + 1));
				case 1: return s.Asks.Select((l, i) => Level(code, l, i + 1));
				// Each trade with its id (278), as in the incremental refresh: the client tells trades apart by it.
				case 2: return s.Trades.Skip(Math.Max(0, s.Trades.Count - 50)).Select(p => Trade(code, p));
				default:
					FixLine stat = Statistic(s, code);
					return stat == null ? Enumerable.Empty<FixLine>() : new[] { stat };
			}
		}

		/// <summary>
		/// One incremental refresh (35=X) per subscription of the symbol, with the entry types it asked
		/// for: the new trade, the book changes (279 = 0 new, 1 change, 2 delete) and the statistics; the
		/// opening price goes once, with the day's first trade, and the trading status follows it.
		/// </summary>
		public void SendUpdate(Symbol sym, Print print, List<BookChange> changes)
		{
			if (!LoggedOn) return;
			RequestTypes valuesType;
			if (print != null && _valueSubscriptions.TryGetValue(sym.Name, out valuesType))
				Send(new EFStrategyValuesMsg(sym.Values(valuesType)));
			foreach (Subscription sub in _subscriptions.Where(s => s.Symbol == sym.Name))
			{
				var entries = new List<FixLine>();
				foreach (string code in sub.Types)
				{
					int t = EntryType(code);
					if (t == 2 && print != null) entries.Add(Trade(code, print));
					else if (t == 0 || t == 1)
						entries.AddRange(changes.Where(c => c.Bid == (t == 0)).Select(c => Level(code, c.Level, c.Position).Add(279, c.Action.ToString())));
					else if (t != 5 && (t != 4 || sym.Trades.Count == 1) && print != null)
					{
						FixLine stat = Statistic(sym, code);
						if (stat != null) entries.Add(stat.Add(279, "0"));
					}
				}
				if (entries.Count == 0) continue;
				var x = Fix("X").Add(262, sub.ReqId).Add(268, entries.Count);
				foreach (FixLine e in entries)
				{
					// 279 leads each entry, then the symbol, as the repeating group wants.
					var fields = e.Fields.Where(f => f.Key == 279).Concat(new[] { new KeyValuePair<int, string>(55, sym.Name) })
						.Concat(e.Fields.Where(f => f.Key != 279));
					if (!e.Fields.Any(f => f.Key == 279)) x.Add(279, "0");
					x.Fields.AddRange(fields);
				}
				SendFix(x, sub.BeginString);
				if (print != null && sym.Trades.Count == 1) SendStatus(sym, sub.BeginString);
			}
		}

		private FixLine Fix(string msgType)
		{
			return new FixLine().Add(35, msgType).Add(49, _server.Data.ServerName.Replace(' ', '_')).Add(56, _login ?? "")
				.Add(34, ++_fixSeqNum).Add(52, DateTime.UtcNow);
		}

		/// <summary>Answers in the form the request came: a FIX line with its BeginString, or wrapped in EF.</summary>
		internal void SendFix(FixLine msg, string beginString)
		{
			if (beginString == null) Send(msg.Wrap());
			else SendLine(msg.Encode(beginString));
		}
	}
}
