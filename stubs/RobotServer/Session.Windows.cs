// Stand-in for the robot (strategy) server: what it sends for the market data windows beyond quotes and
// trades. After the logon the rate curves (EF71) and the day's news (EF23), each opening auction
// announced in one; with the market data of a symbol in opening auction, its trading status (35=f) and
// its theoretical opening price and quantity (269=4).
using System;
using System.Collections.Generic;
using System.Linq;
using EFMsgs;
using IxnoZa.Structures;

namespace RobotServer
{
	public partial class Session
	{
		/// <summary>
		/// The entry types a symbol in auction answers with its theoretical opening: opening price and the
		/// auction clearing, simple and theoretical opening prices the auction list asks for (26, 54, 55).
		/// </summary>
		private static readonly string[] OpeningCodes = { "4", "Q", "s", "t" };

		/// <summary>After the logon: the rate curves of the data file, then the day's news, auctions first.</summary>
		private void SendRatesAndNews()
		{
			foreach (KeyValuePair<Commodity, SortedList<int, float>> curve in _server.Data.Rates)
			{
				var rates = new EFRatesMsg { Commodity = curve.Key };
				foreach (KeyValuePair<int, float> point in curve.Value) rates.RateDUs.Add(new RateDU(point.Key, point.Value), null);
				Send(rates);
			}
			foreach (Symbol s in _server.Data.Symbols.Values.Where(s => s.AuctionEnd != null))
			{
				string headline = "Leilao de " + s.Name + " ate as " + s.AuctionEnd.Value.ToString("HH:mm:ss");
				SendNews(new NewsItem { Time = s.AuctionStart, Source = "Bovespa", Symbol = s.Name, Headline = headline, Text = headline });
			}
			foreach (NewsItem news in _server.Data.News) SendNews(news);
		}

		private void SendNews(NewsItem news)
		{
			var msg = new EFNewsMsg { StartTime = news.Time, NewsSource = news.Source, Symbol = news.Symbol, NewsHeadline = news.Headline };
			msg.NewsContent.Add(news.Text);
			Send(msg);
		}

		/// <summary>A symbol in opening auction: its trading status (326=127 opening auction, 342 its end).</summary>
		private void SendAuctionStatus(Symbol sym, string begin)
		{
			if (sym.AuctionEnd == null) return;
			SendFix(Fix("f").Add(55, sym.Name).Add(326, 127).Add(342, sym.AuctionEnd.Value.ToUniversalTime()), begin);
		}

		/// <summary>The theoretical opening of a symbol in auction for an opening entry type; null otherwise.</summary>
		private static FixLine[] AuctionEntries(Symbol s, string code)
		{
			if (s.AuctionEnd == null || !OpeningCodes.Contains(code)) return null;
			long qty;
			double price = s.TheoreticalOpening(out qty);
			return new[] { Entry("4", price, qty) };
		}
	}
}
