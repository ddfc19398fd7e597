// Stand-in for the robot (strategy) server: its data file (user profile, symbols, book levels and trades)
// and the market it moves from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using IxnoZa.Structures;

namespace RobotServer
{
	/// <summary>One price level of a book side.</summary>
	public class Level
	{
		public double Price;
		public long Qty;
		public string Broker;

		public Level Copy() { return new Level { Price = Price, Qty = Qty, Broker = Broker }; }
	}

	/// <summary>One trade, from the data file or printed by the market.</summary>
	public class Print
	{
		public double Price;
		public long Qty;
		public string Buyer;
		public string Seller;
		public DateTime Time;
		public int Id;
	}

	/// <summary>A trade of the drop copy (the broker's trades as the exchange reports them), and the BI order it was assigned to.</summary>
	public class DropCopyTrade
	{
		public string Symbol, Side, ExecID, OrderID;
		public long Qty;
		public double Price;
	}

	/// <summary>A book change sent as one incremental entry: 0 new, 1 change, 2 delete.</summary>
	public class BookChange
	{
		public char Action;
		public bool Bid;
		public int Position;
		public Level Level;
	}

	/// <summary>A symbol of the data file and its market state.</summary>
	public partial class Symbol
	{
		public StockInfo Info;
		public double Close;
		public readonly List<Level> FileBids = new List<Level>();
		public readonly List<Level> FileAsks = new List<Level>();
		public readonly List<Print> FileTrades = new List<Print>();
		public readonly List<Level> Bids = new List<Level>();
		public readonly List<Level> Asks = new List<Level>();
		public readonly List<Print> Trades = new List<Print>();
		public int NextFileTrade;
		/// <summary>The trading status (FIX 326) of the symbol and its quotation group.</summary>
		public string Status;

		public string Name { get { return Info.Symbol; } }
		public double? Open { get { return Trades.Count > 0 ? Trades[0].Price : (double?)null; } }
		public double? High { get { return Trades.Count > 0 ? Trades.Max(t => t.Price) : (double?)null; } }
		public double? Low { get { return Trades.Count > 0 ? Trades.Min(t => t.Price) : (double?)null; } }
		public long Volume { get { return Trades.Sum(t => t.Qty); } }
		public double? Vwap
		{
			get { return Volume > 0 ? Trades.Sum(t => t.Price * t.Qty) / Volume : (double?)null; }
		}

		/// <summary>
		/// Market values of the symbol (no strategy is run): last price, best bid and offer, and VWAP,
		/// TWAP, volume, high and low over the last 5, 20 and 50 trades and the day.
		/// </summary>
		public StrategyValue Values(RequestTypes requestType)
		{
			var v = new StrategyValue();
			v.securitySymbol = Name;
			v.requestType = requestType;
			v.dateTime = DateTime.UtcNow;
			v.tradePrice = (float)(Trades.Count > 0 ? Trades[Trades.Count - 1].Price : Close);
			v.currVol = Trades.Count > 0 ? Trades[Trades.Count - 1].Qty : 0;
			if (Bids.Count > 0) v.bidPrice = (float)Bids[0].Price;
			if (Asks.Count > 0) v.askPrice = (float)Asks[0].Price;
			Window(5, out v.vWapShort, out v.tWapShort, out v.volShort, out v.maxShort, out v.minShort);
			Window(20, out v.vWapMid, out v.tWapMid, out v.volMid, out v.maxMid, out v.minMid);
			Window(50, out v.vWapLong, out v.tWapLong, out v.volLong, out v.maxLong, out v.minLong);
			float max, min;
			Window(int.MaxValue, out v.vWapDay, out v.tWapDay, out v.volDay, out max, out min);
			return v;
		}

		private void Window(int n, out float vwap, out float twap, out float vol, out float max, out float min)
		{
			List<Print> last = Trades.Skip(Math.Max(0, Trades.Count - n)).ToList();
			long qty = last.Sum(t => t.Qty);
			vwap = qty > 0 ? (float)(last.Sum(t => t.Price * t.Qty) / qty) : StrategyValue.NULL_PX;
			twap = last.Count > 0 ? (float)last.Average(t => t.Price) : StrategyValue.NULL_PX;
			vol = qty;
			max = last.Count > 0 ? (float)last.Max(t => t.Price) : StrategyValue.NULL_PX;
			min = last.Count > 0 ? (float)last.Min(t => t.Price) : StrategyValue.NULL_PX;
		}

		/// <summary>
		/// Prints the next trade of the data file (they are taken in turn): a price at or through the
		/// best offer takes offers, at or through the best bid takes bids; an emptied side comes back
		/// with the file's levels. Returns the book changes it made.
		/// </summary>
		public List<BookChange> PrintNext(int tradeId, out Print print)
		{
			var changes = new List<BookChange>();
			print = null;
			if (FileTrades.Count == 0) return changes;
			Print t = FileTrades[NextFileTrade++ % FileTrades.Count];
			print = new Print { Price = t.Price, Qty = t.Qty, Buyer = t.Buyer, Seller = t.Seller, Time = DateTime.UtcNow, Id = tradeId };
			Trades.Add(print);

			if (Asks.Count > 0 && t.Price >= Asks[0].Price) changes = Cross(true, t.Price, t.Qty, null);
			else if (Bids.Count > 0 && t.Price <= Bids[0].Price) changes = Cross(false, t.Price, t.Qty, null);
			return changes;
		}

		/// <summary>
		/// A buy takes offers priced at or under limit (a sell, bids at or over it) up to qty, best level
		/// first; each level taken is added to fills (price, quantity taken, its broker). An emptied side
		/// comes back with the data file's levels. Returns the book changes.
		/// </summary>
		public List<BookChange> Cross(bool buy, double limit, long qty, List<Level> fills)
		{
			var changes = new List<BookChange>();
			List<Level> side = buy ? Asks : Bids;
			while (qty > 0 && side.Count > 0 && (buy ? side[0].Price <= limit : side[0].Price >= limit))
			{
				Level top = side[0];
				long taken = Math.Min(qty, top.Qty);
				top.Qty -= taken;
				qty -= taken;
				bool bid = !buy;
				if (fills != null) fills.Add(new Level { Price = top.Price, Qty = taken, Broker = top.Broker });
				if (top.Qty == 0)
				{
					side.RemoveAt(0);
					changes.Add(new BookChange { Action = '2', Bid = bid, Position = 1, Level = top });
				}
				else changes.Add(new BookChange { Action = '1', Bid = bid, Position = 1, Level = top });
			}
			Refill(Bids, FileBids, true, changes);
			Refill(Asks, FileAsks, false, changes);
			return changes;
		}

		private static void Refill(List<Level> side, List<Level> file, bool bid, List<BookChange> changes)
		{
			if (side.Count > 0) return;
			for (int i = 0; i < file.Count; i++)
			{
				Level l = file[i].Copy();
				side.Add(l);
				changes.Add(new BookChange { Action = '0', Bid = bid, Position = i + 1, Level = l });
			}
		}

		/// <summary>Adds a resting level in price order and returns its position (1 = best).</summary>
		public int Insert(bool bid, Level level)
		{
			List<Level> side = bid ? Bids : Asks;
			int i = 0;
			while (i < side.Count && (bid ? side[i].Price >= level.Price : side[i].Price <= level.Price)) i++;
			side.Insert(i, level);
			return i + 1;
		}
	}

	/// <summary>
	/// The data file: user profile (permissions, accounts, trading hours) and symbols with their book
	/// levels and trades. See robot-data.txt for the format.
	/// </summary>
	public partial class RobotData
	{
		public string ServerName = "RobotServer";
		public int Version = 100;
		public string FullName;
		public string Email;
		public int PasswordMinLength = 1;
		public string Broker = "1";
		public int IntervalMs = 1000;
		public readonly List<string> Permissions = new List<string>();
		public readonly List<KeyValuePair<string, string>> BvspAccounts = new List<KeyValuePair<string, string>>();
		public readonly List<KeyValuePair<string, string>> BmfAccounts = new List<KeyValuePair<string, string>>();
		public readonly List<int> BvspAccountIds = new List<int>();
		public readonly List<int> BmfAccountIds = new List<int>();
		/// <summary>The BI desk's users, "LOGIN;ID" (the logon's BiUsersAndGroups).</summary>
		public readonly List<string> DeskUsers = new List<string>();
		/// <summary>The robots the user's orders may go to, announced at the logon (RobotIdAvailable notices).</summary>
		public readonly List<EFMsgs.EFNotifyMsg> Robots = new List<EFMsgs.EFNotifyMsg>();
		/// <summary>The day's trades of the exchange's drop copy (records dropcopy); with any, drop copy is on.</summary>
		public readonly List<DropCopyTrade> DropCopy = new List<DropCopyTrade>();
		public TimeSpan Start = new TimeSpan(10, 0, 0);
		public TimeSpan End = new TimeSpan(18, 0, 0);
		public TimeSpan EffectiveEnd = new TimeSpan(17, 55, 0);
		public readonly Dictionary<string, Symbol> Symbols = new Dictionary<string, Symbol>(StringComparer.Ordinal);
		/// <summary>Index compositions by index code (the cash and carry ticket reads the one of its future's index).</summary>
		public readonly Dictionary<string, IndexComposition> Indexes = new Dictionary<string, IndexComposition>(StringComparer.Ordinal);

		public static RobotData Load(string path)
		{
			var data = new RobotData();
			int lineNo = 0;
			foreach (string raw in File.ReadAllLines(path))
			{
				lineNo++;
				int hash = raw.IndexOf('#');
				string line = (hash >= 0 ? raw.Substring(0, hash) : raw).Trim();
				if (line.Length == 0) continue;
				string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				try
				{
					data.Read(f);
				}
				catch (Exception ex)
				{
					throw new InvalidDataException(string.Format("{0}:{1}: {2} ({3})", path, lineNo, ex.Message, raw), ex);
				}
			}
			return data;
		}

		private static string Rest(string[] f, int from) { return string.Join(" ", f, from, f.Length - from); }
		private static double D(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }
		private static TimeSpan T(string s) { return TimeSpan.ParseExact(s, @"hh\:mm", CultureInfo.InvariantCulture); }

		private Symbol Sym(string name)
		{
			Symbol s;
			if (!Symbols.TryGetValue(name, out s)) throw new InvalidDataException("symbol '" + name + "' not declared before use");
			return s;
		}

		private void Read(string[] f)
		{
			switch (f[0])
			{
				case "server": ServerName = Rest(f, 1); break;
				case "version": Version = int.Parse(f[1], CultureInfo.InvariantCulture); break;
				case "fullname": FullName = Rest(f, 1); break;
				case "email": Email = f[1]; break;
				case "broker": Broker = f[1]; break;
				case "password-min-length": PasswordMinLength = int.Parse(f[1], CultureInfo.InvariantCulture); break;
				case "interval": IntervalMs = int.Parse(f[1], CultureInfo.InvariantCulture); break;
				case "permission": Permissions.Add(f[1]); break;
				case "hours":
					Start = T(f[1]);
					EffectiveEnd = T(f[2]);
					End = T(f[3]);
					break;
				case "account":
					bool bmf = f[1] == "BMF";
					if (!bmf && f[1] != "BVSP") throw new InvalidDataException("account market must be BVSP or BMF");
					(bmf ? BmfAccounts : BvspAccounts).Add(new KeyValuePair<string, string>(Rest(f, 4), f[2]));
					(bmf ? BmfAccountIds : BvspAccountIds).Add(int.Parse(f[3], CultureInfo.InvariantCulture));
					break;
				case "desk-user": DeskUsers.Add(f[1] + ";" + int.Parse(f[2], CultureInfo.InvariantCulture)); break;
				case "robot":
					Robots.Add(new EFMsgs.EFNotifyMsg(NotifyCodes.RobotIdAvailable, f[1])
						{ RobotEnteringFirm = f[2], RobotCustomName = Rest(f, 3), RobotName = Rest(f, 3) + " (" + f[1] + ")", RobotAllowNewOrders = true });
					break;
				case "dropcopy":
					if (f[2] != "Buy" && f[2] != "Sell") throw new InvalidDataException("drop copy side must be Buy or Sell");
					DropCopy.Add(new DropCopyTrade { Symbol = Sym(f[1]).Name, Side = f[2] == "Buy" ? "1" : "2", Qty = long.Parse(f[3], CultureInfo.InvariantCulture), Price = D(f[4]), ExecID = "DC" + (DropCopy.Count + 1) });
					break;
				case "symbol":
					var info = new StockInfo();
					info.Symbol = f[1];
					info.MarketSegment = (MarketSegmentEF)Enum.Parse(typeof(MarketSegmentEF), f[2]);
					info.Exchange = info.MarketSegment == MarketSegmentEF.Future ? Exchange.BMF : Exchange.Bovespa;
					info.MinPriceIncrement = (float)D(f[3]);
					info.RoundLot = int.Parse(f[4], CultureInfo.InvariantCulture);
					info.MinQuantity = info.RoundLot;
					if (f.Length > 6) info.TickSizeDenominator = int.Parse(f[6], CultureInfo.InvariantCulture);
					var sym = new Symbol { Info = info, Close = D(f[5]) };
					Symbols[sym.Name] = sym;
					break;
				case "bid":
				case "ask":
					var lvl = new Level { Price = D(f[2]), Qty = long.Parse(f[3], CultureInfo.InvariantCulture), Broker = f[4] };
					Symbol s = Sym(f[1]);
					bool isBid = f[0] == "bid";
					(isBid ? s.FileBids : s.FileAsks).Add(lvl);
					s.Insert(isBid, lvl.Copy());
					(isBid ? s.FileBids : s.FileAsks).Sort((a, b) => isBid ? b.Price.CompareTo(a.Price) : a.Price.CompareTo(b.Price));
					break;
				case "trade":
					Sym(f[1]).FileTrades.Add(new Print
					{
						Price = D(f[2]),
						Qty = long.Parse(f[3], CultureInfo.InvariantCulture),
						Buyer = f[4],
						Seller = f[5]
					});
					break;
				case "underlying":
					Sym(f[1]).Info.UnderlyingIndex = f[2];
					break;
				case "underlying-symbol":
					Sym(f[1]).Info.UnderlyingSymbol = Sym(f[2]).Name;
					break;
				case "index-stock":
					IndexComposition comp;
					if (!Indexes.TryGetValue(f[1], out comp)) Indexes[f[1]] = comp = new IndexComposition { IndexCode = f[1] };
					comp.IndexStocks.Add(new IndexStock(Sym(f[2]).Name, f[2], D(f[3]), D(f[4]), true));
					comp.NumberOfStocks = comp.IndexStocks.Count;
					break;
				case "group":
					for (int i = 3; i < f.Length; i++)
					{
						Sym(f[i]).Info.QuotationGroup = f[1];
						Sym(f[i]).Status = f[2];
					}
					break;
				default:
					if (ReadLicense(f) || ReadWindowRecord(f)) break;
					throw new InvalidDataException("unknown record '" + f[0] + "'");
			}
		}
	}
}
