// Stand-in for the robot (strategy) server: the data file's records for the market data windows that
// need more than quotes and trades (option series, rate curves, news, opening auctions).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using IxnoZa.Structures;

namespace RobotServer
{
	/// <summary>A news item of the data file.</summary>
	public class NewsItem
	{
		public DateTime Time;
		public string Source;
		public string Symbol;
		public string Headline;
		public string Text;
	}

	public partial class Symbol
	{
		/// <summary>When the symbol's opening auction ends (local time); null when it is not in auction.</summary>
		public DateTime? AuctionEnd;
		/// <summary>When the stand-in put it in auction (the time of the news announcing it).</summary>
		public DateTime AuctionStart;

		/// <summary>
		/// The theoretical opening of the book (crossed in an auction): of its levels' prices, the one at
		/// which the most quantity trades, then the one leaving the least unmatched, then the nearest to the
		/// close; qty is what trades there (0 and the close when nothing crosses).
		/// </summary>
		public double TheoreticalOpening(out long qty)
		{
			double best = Close;
			long bestQty = 0, bestLeft = 0;
			foreach (double px in Bids.Concat(Asks).Select(l => l.Price).Distinct())
			{
				long buy = Bids.Where(l => l.Price >= px).Sum(l => l.Qty);
				long sell = Asks.Where(l => l.Price <= px).Sum(l => l.Qty);
				long matched = Math.Min(buy, sell), left = Math.Abs(buy - sell);
				if (matched > bestQty || matched == bestQty && matched > 0
					&& (left < bestLeft || left == bestLeft && Math.Abs(px - Close) < Math.Abs(best - Close)))
				{
					best = px;
					bestQty = matched;
					bestLeft = left;
				}
			}
			qty = bestQty;
			return best;
		}
	}

	public partial class RobotData
	{
		/// <summary>Rate curves by commodity: work days to the rate (% a year).</summary>
		public readonly Dictionary<Commodity, SortedList<int, float>> Rates = new Dictionary<Commodity, SortedList<int, float>>();
		public readonly List<NewsItem> News = new List<NewsItem>();

		/// <summary>Reads a record of robot-data.txt's "market data windows" block; false for another record.</summary>
		private bool ReadWindowRecord(string[] f)
		{
			switch (f[0])
			{
				case "option":
					StockInfo info = Sym(f[1]).Info;
					info.UnderlyingSymbol = Sym(f[2]).Name;
					info.OptionType = (PutOrCall)Enum.Parse(typeof(PutOrCall), f[3]);
					info.StrikePrice = (float)D(f[4]);
					info.MaturityDate = DateTime.Today.AddDays(int.Parse(f[5], CultureInfo.InvariantCulture));
					info.ExerciseStyle = (ExerciseStyle)Enum.Parse(typeof(ExerciseStyle), f[6]);
					break;
				case "rate":
					Commodity commodity = (Commodity)Enum.Parse(typeof(Commodity), f[1]);
					if (!Rates.ContainsKey(commodity)) Rates[commodity] = new SortedList<int, float>();
					Rates[commodity][int.Parse(f[2], CultureInfo.InvariantCulture)] = (float)D(f[3]);
					break;
				case "news":
					string[] parts = Rest(f, 4).Split(new[] { '|' }, 2);
					News.Add(new NewsItem
					{
						Time = DateTime.Today + T(f[1]),
						Source = f[2],
						Symbol = f[3] == "-" ? null : f[3],
						Headline = parts[0].Trim(),
						Text = parts.Length > 1 ? parts[1].Trim() : parts[0].Trim()
					});
					break;
				case "auction":
					Symbol s = Sym(f[1]);
					s.AuctionStart = DateTime.Now;
					s.AuctionEnd = new DateTime(Math.Min(DateTime.Now.AddMinutes(int.Parse(f[2], CultureInfo.InvariantCulture)).Ticks,
						DateTime.Today.AddDays(1).AddSeconds(-1).Ticks));
					break;
				default:
					return false;
			}
			return true;
		}
	}
}
