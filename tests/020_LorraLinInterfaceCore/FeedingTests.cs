using System.Linq;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Feeding.Condition;
using LorraLin.Interface.Core.Feeding.Stratker;
using LorraLin.Interface.Core;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class FeedingTests
	{
		/// <summary>A trade of the stand-in's PETR4 (robot-data.txt) reaches the logged-in program.</summary>
		[Fact]
		public void A_quote_of_the_stand_in_reaches_the_program()
		{
			TheProgram.LogIn();
			var sec = TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity("PETR4"));
			var sub = TheProgram.OnUi(() => FeedDataMngr.SubscriptionManager.Subscribe("PETR4", "test", SubscriptionSource.Unknown, MDEntryType.Trade));
			try
			{
				Assert.True(TheProgram.WaitFor(() => sec.LastTrade != null));
				Assert.Contains(sec.LastTrade.Price, new[] { 27.22, 27.20, 27.23, 27.19 });
			}
			finally
			{
				TheProgram.OnUi(() => FeedDataMngr.SubscriptionManager.Unsubscribe(sub, "test"));
			}
		}

		/// <summary>
		/// Two windows on one symbol's trades make one request; the data stays until the last of
		/// them lets go.
		/// </summary>
		[Fact]
		public void A_subscription_is_requested_once_and_released_by_the_last()
		{
			TheProgram.LogIn();
			var manager = TheProgram.OnUi(() => FeedDataMngr.SubscriptionManager);
			var sec = TheProgram.OnUi(() => FeedDataMngr.GetSecurityBySymbol("VALE3"));
			int requests = 0;
			Deleg<LorraLin.Interface.Core.Feeding.ISecurity, SubscriptionManager.SubscriptionTarget> counter = (s, t) => { if (s == sec && t.EntryType == MDEntryType.Trade) requests++; };
			manager.TargetRequested += counter;
			try
			{
				var first = TheProgram.OnUi(() => manager.Subscribe(sec, "window 1", SubscriptionSource.TradeList, MDEntryType.Trade));
				var second = TheProgram.OnUi(() => manager.Subscribe(sec, "window 2", SubscriptionSource.TradeList, MDEntryType.Trade));
				Assert.True(TheProgram.WaitFor(() => manager.GetSubscriptionStatus(sec, MDEntryType.Trade) == SubscriptionStatus.Accepted));
				Assert.Equal(1, requests);

				TheProgram.OnUi(() => manager.Unsubscribe(first, "window 1 closed"));
				Assert.Equal(SubscriptionStatus.Accepted, TheProgram.OnUi(() => manager.GetSubscriptionStatus(sec, MDEntryType.Trade)));
				TheProgram.OnUi(() => manager.Unsubscribe(second, "window 2 closed"));
				Assert.Equal(SubscriptionStatus.Cancelled, TheProgram.OnUi(() => manager.GetSubscriptionStatus(sec, MDEntryType.Trade)));
			}
			finally
			{
				manager.TargetRequested -= counter;
			}
		}

		/// <summary>
		/// A window subscribed to a symbol's trades before the symbol was known gets its trades once the symbol
		/// comes: the subscription is requested then with the source and entry types it was made with.
		/// </summary>
		[Fact]
		public void A_subscription_made_before_the_symbol_is_known_is_requested_when_it_comes()
		{
			TheProgram.LogIn();
			var sec = TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity("VALE3"));
			var placeholder = new UiRefSecurity { Symbol = "VALE3" };
			var sub = placeholder.Subscribe(SubscriptionSource.TradeList, MDEntryType.Trade);
			try
			{
				TheProgram.OnUi(() => placeholder.RefSecurity = sec);
				Assert.True(TheProgram.WaitFor(() => sub.Status == SubscriptionStatus.Accepted));
				Assert.Equal(MDEntryType.Trade, sub.Target.EntryType);
			}
			finally
			{
				TheProgram.OnUi(() => sub.Unsubscribe());
			}
		}

		/// <summary>A trade added to a placeholder whose symbol is not known yet is dropped, as its other members do before the link.</summary>
		[Fact]
		public void A_trade_added_to_a_placeholder_not_linked_yet_is_dropped()
		{
			var placeholder = new UiRefSecurity { Symbol = "VALE3" };
			placeholder.AddTrade(new UiTrade { Price = 10, Volume = 100 });
			Assert.Null(placeholder.LastTrade);
		}

		/// <summary>A trade of the security a placeholder is linked to raises the placeholder's trade-or-close event with its price.</summary>
		[Fact]
		public void A_trade_of_the_linked_security_raises_the_placeholders_trade_or_close_event()
		{
			TheProgram.LogIn();
			var sec = new UiSecurity(TheProgram.OnUi(() => FeedDataMngr.GetSecurityBySymbol("PETR4")));
			var placeholder = new UiRefSecurity { Symbol = "PETR4" };
			double? px = null;
			placeholder.TradeOrYesterdayClosePriceUpdated += (s, p) => px = p;
			TheProgram.OnUi(() =>
			{
				placeholder.RefSecurity = sec;
				sec.AddTrade(new UiTrade { Security = sec.Security, Price = 27.5, Volume = 100 });
			});
			Assert.Equal(27.5, px);
		}

		/// <summary>
		/// The stand-in's options on PETR4 (robot-data.txt): its call PETRA265 is no put and its put PETRM265 is one, as the
		/// option monitor's Tipo and the security list's Put column read them.
		/// </summary>
		[Fact]
		public void A_call_is_no_put_and_a_put_is_one()
		{
			TheProgram.LogIn();
			Assert.True(TheProgram.WaitFor(() => FeedDataMngr.GetUiSecurity("PETRA265") != null && FeedDataMngr.GetUiSecurity("PETRM265") != null));
			Assert.False(TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity("PETRA265").IsPut));
			Assert.True(TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity("PETRM265").IsPut));
		}

		/// <summary>A ratio and a difference of two legs price from the legs' books (bid against the other's ask).</summary>
		[Fact]
		public void Formula_securities_compute_from_their_legs()
		{
			TheProgram.LogIn();
			var a = new UiSecurity(TheProgram.OnUi(() => FeedDataMngr.GetSecurityBySymbol("PETR4")));
			var b = new UiSecurity(TheProgram.OnUi(() => FeedDataMngr.GetSecurityBySymbol("VALE3")));
			a.BuyOffers.Add(new UiOffer(30, 100));
			a.SellOffers.Add(new UiOffer(31, 100));
			b.BuyOffers.Add(new UiOffer(10, 100));
			b.SellOffers.Add(new UiOffer(12, 100));
			var ratio = new RatioUiSecurity();
			var dif = new DifUiSecurity();
			foreach (var leg in new[] { a, b })
			{
				ratio.AddSecurity(leg);
				dif.AddSecurity(leg);
			}

			Assert.Equal(new double?[] { 30.0 / 12, 31.0 / 10 }, new[] { ratio.BidPrice, ratio.AskPrice });
			Assert.Equal(new double?[] { 18, 21 }, new[] { dif.BidPrice, dif.AskPrice });
		}

		/// <summary>
		/// The strategy tracker given one broker's trades on PETR4, VALE3 and ABEV3 within a second: besides the
		/// first two and the three together, it lists each pair that holds ABEV3 with its trade.
		/// </summary>
		[Fact]
		public void Strategy_tracker_lists_the_pairs_of_a_brokers_trades_on_three_symbols()
		{
			TheProgram.LogIn();
			var symbols = new[] { "PETR4", "VALE3", "ABEV3" };
			Assert.True(TheProgram.WaitFor(() => symbols.All(s => FeedDataMngr.GetUiSecurity(s) != null)));
			var stratker = new Stratker();
			var party = new TradeParty { ExchangeCode = "8" };
			var time = System.DateTime.UtcNow;
			foreach (var symbol in symbols)
			{
				var sec = TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity(symbol));
				stratker.OnSecurityTrade(sec, new UiTrade { Security = sec.Security, Price = 10, Volume = 100, TransactTime = time, BuyingParty = party });
			}

			var sets = stratker.GetSymbolSets().Select(set => string.Join(" ", set.Symbols.Split(' ').OrderBy(s => s, System.StringComparer.Ordinal)) + ": " + set.Trades);
			Assert.Equal(new[] { "ABEV3 PETR4 VALE3: 1", "ABEV3 PETR4: 1", "ABEV3 VALE3: 1", "PETR4 VALE3: 1" }, sets.OrderBy(s => s, System.StringComparer.Ordinal));
		}

		class Counter : BaseStatament
		{
			public int Executed;
			public override object Clone() { return this; }
			public override void Execute() { Executed++; }
		}

		/// <summary>"If last trade > 100 then ..." runs its then-part once the price crosses 100, not before.</summary>
		[Fact]
		public void A_condition_fires_when_the_price_crosses_its_value()
		{
			TheProgram.LogIn();
			var sec = new UiSecurity(TheProgram.OnUi(() => FeedDataMngr.GetSecurityBySymbol("PETR4")));
			var then = new Counter();
			var price = new SymbolProperty { Property = SymbolProperty.Properties.LastTrade };
			TheProgram.OnUi(() =>
			{
				price.UiSecurity = sec;
				var condition = new IfThen { IfClause = new Comparer { ClauseA = price, ClauseB = new DoubleValue { Value = 100 }, Type = Comparer.Types.Greater }, ThenStatement = then };
				condition.Active = true;
			});
			try
			{
				sec.AddTrade(new UiTrade { Price = 99, SortedId = 1 });
				sec.AddTrade(new UiTrade { Price = 100, SortedId = 2 });
				Assert.Equal(0, then.Executed);
				sec.AddTrade(new UiTrade { Price = 100.5, SortedId = 3 });
				Assert.Equal(1, then.Executed);
			}
			finally
			{
				TheProgram.OnUi(() => price.Active = false);
			}
		}

		/// <summary>A trade taken back whose buyer and seller are one broker takes off both its buy and its sell.</summary>
		[Fact]
		public void A_trade_taken_back_from_one_broker_on_both_sides_leaves_no_line()
		{
			var party = new TradeParty { ExchangeCode = "8" };
			var line = new UiBrokerStatisticsLine(null, party);
			line.AddBuy(100, 2.5);
			line.AddSell(100, 2.5);
			var lines = new LorraLin.Common.UI.CompositeDataSync<string, UiBrokerStatisticsLine>(UiBrokerStatisticsLine.GetKey);
			lines.AddOrUpdate(line);
			new UiBrokerStatisticsGroup { Lines = lines }.SubtractTrade(new UiTrade { Volume = 100, Price = 2.5, BuyingParty = party, SellingParty = party });
			Assert.Null(lines.Get("8"));
		}
	}
}
