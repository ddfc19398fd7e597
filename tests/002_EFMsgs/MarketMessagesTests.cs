/*
 * Round-trips EF market messages through their text form. Each test builds a message, gets its
 * text from ToString or a Convert method, and reads it back with EFText.RoundTrip, which also
 * asserts that the parsed message writes exactly the same text. The test then checks selected
 * fields of the result. The messages covered are market data entries, trades, top-offer books,
 * symbol status, last and close price updates, and option symbol info.
 */
using System;
using EFMsgs;
using IxnoZa.Structures;
using Xunit;

namespace LorraLin.Tests.EFMsgs
{
	/// <summary>
	/// Joining this collection makes xUnit run these tests one after another with the other tests
	/// that touch the shared static format setting.
	/// </summary>
	[Collection("EFMsgs.Version")]
	public class MarketMessagesTests
	{
		[Fact]
		public void MarketDataEntriesReadBack()
		{
			var md = new EFMarketDataMsg();
			md.Entries.Add(new EFMarketDataMsg.MarketDataEntry { UpdateAction = EFMarketDataMsg.MDUpdateAction.New, Type = EFMarketDataMsg.MDEntryType.Bid, ID = "B1", Symbol = "WINJ24", Px = 128450, Size = 5, Buyer = "308" });
			// A delete entry carries only its action and ID; its Type is never set, and the
			// read-back expects that to give MDEntryType.Undefined.
			md.Entries.Add(new EFMarketDataMsg.MarketDataEntry { UpdateAction = EFMarketDataMsg.MDUpdateAction.Delete, ID = "A7" });

			// The lambda downcasts the generic EFMsg that RoundTrip parses from the text. SOH
			// separators are compared as '|', so a mismatch shows readable text.
			var back = EFText.RoundTrip(md.ToString(), m => new EFMarketDataMsg(m));

			// NoMDEntries counts the parsed entries: the new bid and the delete make two.
			Assert.Equal(2, back.NoMDEntries);
			Assert.Equal(EFMarketDataMsg.MDEntryType.Bid, back.Entries[0].Type);
			Assert.Equal(128450, back.Entries[0].Px);
			Assert.Equal("308", back.Entries[0].Buyer);
			Assert.Equal(EFMarketDataMsg.MDUpdateAction.Delete, back.Entries[1].UpdateAction);
			Assert.Equal(EFMarketDataMsg.MDEntryType.Undefined, back.Entries[1].Type);
		}

		[Fact]
		public void TradeBookStatusAndPriceUpdatesReadBack()
		{
			// Every trade field is filled, so the text form must carry them all. The checks sample
			// the exec type, a price, the trade number and a party.
			var trade = new Trade { Symbol = "PETR4", Price = 38.12f, MaxPrice = 38.5f, MinPrice = 37.9f, Volume = 300, VolumeDay = 120000,
				TransectTime = new DateTime(2024, 3, 28, 10, 1, 2, 345), MsgDateTime = new DateTime(2024, 3, 28, 10, 1, 2, 400),
				BuyingParty = "308", SellingParty = "3", Origin = TradeOrigin.Direct, MarketSegment = MarketSegmentEF.Cash, TradeNumber = 991 };
			var tradeBack = EFText.RoundTrip(EFTradeMsg.Convert(trade, TradeRegistryType.Creation), m => new EFTradeMsg(m));
			Assert.Equal(TradeRegistryType.Creation, tradeBack.ExecType);
			Assert.Equal(38.5f, tradeBack.Trade.MaxPrice);
			Assert.Equal(991, tradeBack.Trade.TradeNumber);
			Assert.Equal("308", tradeBack.Trade.BuyingParty);

			var book = new TopOffersBook { Symbol = "PETR4", BookUpdateDateTime = new DateTime(2024, 3, 28, 10, 1, 2, 345) };
			book.Offers.Add(new Offer { OfferSide = OrderSide.Buy, Position = 1, Price = 38.1f, Volume = 500 });
			// A cancelled sell level has no price and zero volume; only its PriceType marks it,
			// and the read-back must keep it.
			book.Offers.Add(new Offer { OfferSide = OrderSide.Sell, Position = 1, PriceType = PriceType.CancelPrice, Volume = 0 });
			var bookBack = EFText.RoundTrip(EFTopOffersUpdateMsg.Convert(book), m => new EFTopOffersUpdateMsg(m)).TopOffersBook;
			Assert.Equal(2, bookBack.Offers.Count);
			Assert.Equal(38.1f, bookBack.Offers[0].Price);
			Assert.Equal(PriceType.CancelPrice, bookBack.Offers[1].PriceType);

			var status = new EFSymbolStatusMsg();
			// Statuses is keyed by symbol, and the read-back looks the status up under the same
			// key.
			status.Statuses["PETR4"] = new SymbolStatusInfo { SymbolStatus = SISecurityStatus.Auction, QuotationGroupStatus = QuotationGroupStatusTypes.Preparatory,
				OpeningTime = new DateTime(2024, 3, 28, 10, 0, 0), UpdateDateTime = new DateTime(2024, 3, 28, 9, 45, 0) };
			// Read under the program's culture (pt-BR): the times are invariant text.
			var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
			EFSymbolStatusMsg statusBack;
			// The try/finally restores the thread culture even if parsing or the text check
			// throws, so later tests keep their culture.
			try { statusBack = EFText.RoundTrip(status.ToString(), m => new EFSymbolStatusMsg(m)); }
			finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
			Assert.Equal(SISecurityStatus.Auction, statusBack.Statuses["PETR4"].SymbolStatus);

			var last = new EFLastPriceUpdateMsg { StockSymbol = "PETR4", Price = 38.12f, Position = 12 };
			var lastBack = EFText.RoundTrip(last.ToString(), m => new EFLastPriceUpdateMsg(m));
			Assert.Equal(38.12f, lastBack.Price);
			Assert.Equal(12, lastBack.Position);
		}

		[Fact]
		public void PriceUpdateOfAPriceDropReadsBackItsNegativeVariation()
		{
			// The negative variation must keep its sign through the text: -1.25 is written and
			// read back as -1.25.
			var close = new EFClosePriceUpdateMsg { StockSymbol = "PETR4", Price = 37.5f, PriceVariation = -1.25f };
			var back = EFText.RoundTrip(close.ToString(), m => new EFClosePriceUpdateMsg(m));
			Assert.Equal(-1.25f, back.PriceVariation);
		}

		[Fact]
		public void OptionSymbolInfoReadsBack()
		{
			var info = new StockInfo();
			info.Symbol = "PETRD380";
			info.SecurityID = "BRPETRACNPR6";
			info.ISIN = "BRPETRACNPR6";
			info.Exchange = Exchange.BMF;
			info.MarketSegment = MarketSegmentEF.Options;
			info.OptionType = PutOrCall.Put;
			info.ExerciseStyle = ExerciseStyle.European;
			info.StrikePrice = 38f;
			info.MaturityDate = new DateTime(2024, 4, 19);
			info.UnderlyingSymbol = "PETR4";
			info.RoundLot = 1;

			// Convert gives the text of the symbol info; the checks read the StockInfo rebuilt
			// from the parsed message.
			var back = EFText.RoundTrip(EFSymbolInfoMsg.Convert(info), m => new EFSymbolInfoMsg(m)).StockInfo;

			Assert.Equal("PETRD380", back.Symbol);
			Assert.Equal(Exchange.BMF, back.Exchange);
			Assert.Equal(MarketSegmentEF.Options, back.MarketSegment);
			Assert.Equal(PutOrCall.Put, back.OptionType);
			Assert.Equal(ExerciseStyle.European, back.ExerciseStyle);
			Assert.Equal(38f, back.StrikePrice);
			// The maturity has no time part and must come back as that date at midnight.
			Assert.Equal(new DateTime(2024, 4, 19), back.MaturityDate);
			Assert.Equal("PETR4", back.UnderlyingSymbol);
			Assert.Equal(1, back.RoundLot);
		}

		[Fact]
		public void EntryWithADateAndNoTimeGivesItsDate()
		{
			var md = new EFMarketDataMsg();
			md.Entries.Add(new EFMarketDataMsg.MarketDataEntry { UpdateAction = EFMarketDataMsg.MDUpdateAction.New, Type = EFMarketDataMsg.MDEntryType.Offer, ID = "A1", Date = new DateTime(2024, 3, 28) });
			var back = EFText.RoundTrip(md.ToString(), m => new EFMarketDataMsg(m));
			// With only Date set, the entry's DateTime reads back as that date with a zero time of
			// day.
			Assert.Equal(new DateTime(2024, 3, 28), back.Entries[0].DateTime);
		}
	}
}
