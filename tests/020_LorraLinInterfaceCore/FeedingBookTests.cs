using System.Linq;
using System.Windows.Forms;
using LorraLin.Fix;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Feeding.Condition;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class FeedingBookTests
	{
		/// <summary>
		/// Book of the stand-in's VALE3 (robot-data.txt) from its snapshot and the updates of its trades: the
		/// levels stand in price order, and the book window's rows (BookState, by price through
		/// CompositeBook, BookCombiner) begin with the best bid and ask.
		/// </summary>
		[Fact]
		public void Book_from_snapshot_and_updates_has_the_stand_ins_levels()
		{
			TheProgram.LogIn();
			var sec = TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity("VALE3"));
			var sub = TheProgram.OnUi(() => FeedDataMngr.SubscriptionManager.Subscribe("VALE3", "test", SubscriptionSource.Unknown, MDEntryType.Bid, MDEntryType.Offer));
			var config = new BookConfig { CompositeBy = BookConfig.Fields.Px };
			try
			{
				// The shared stand-in's trades move its book while any test is subscribed: its levels are checked by their
				// order, and the combined rows by price against them.
				Assert.True(TheProgram.WaitFor(() => sec.BuyOffers.Count > 0 && sec.SellOffers.Count > 0), "bids: " + sec.BuyOffers.Count + " asks: " + sec.SellOffers.Count);
				var bids = TheProgram.OnUi(() => sec.BuyOffers.Select(o => o.Price).ToArray());
				var asks = TheProgram.OnUi(() => sec.SellOffers.Select(o => o.Price).ToArray());
				Assert.Equal(bids.OrderByDescending(p => p), bids);
				Assert.Equal(asks.OrderBy(p => p), asks);
				Assert.True(bids[0] < asks[0]);

				var rows = TheProgram.OnUi(() => BookState.GetOrCreateBookCombiner(sec, config, this)).CombinedOffers;
				Assert.True(TheProgram.WaitFor(() => rows.Count > 0), "rows: " + rows.Count);
				Assert.Equal(new double?[] { sec.BuyOffers[0].Price, sec.SellOffers[0].Price }, TheProgram.OnUi(() => new[] { rows[0].BuyPrice, rows[0].SellPrice }));
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					BookState.ReleaseBookCombiner(sec, config, this);
					FeedDataMngr.SubscriptionManager.Unsubscribe(sub, "test");
				});
			}
		}

		/// <summary>
		/// Book on a symbol the stand-in does not know but a condition names (the condition's placeholder, with no offer
		/// lists): refused as an unknown one, as without the condition, and the program goes on.
		/// </summary>
		[Fact]
		public void Book_on_a_symbol_only_a_condition_names_is_refused_as_unknown()
		{
			TheProgram.LogIn();
			TheProgram.OnUi(() => FeedDataMngr.IfThenTriggers.Add(new IfThen { IfClause = new SymbolProperty { Symbol = "ZZZZ9" } }));
			var frm = FeedingWindowsTests.Open<FrmBook>("tbtBook");
			try
			{
				TheProgram.OnUi(() =>
				{
					var input = OrdersWindowsTests.Field<UcSymbolInput>(frm, "ucSymbolInput");
					OrdersWindowsTests.Field<ComboBox>(input, "cmbSymbol").Text = "ZZZZ9";
					OrdersWindowsTests.Field<Button>(input, "btnOk").PerformClick();
				});
				Assert.Equal("<desconhecido> - Book", TheProgram.OnUi(() => frm.Text));
			}
			finally
			{
				TheProgram.OnUi(() => { frm.Close(); SessionRelogTests.ClearConditions(); });
			}
		}

		/// <summary>Composite book with asks at 10 and 11: an emptied quote at 10,5, a price it has no level at, leaves both.</summary>
		[Fact]
		public void Composite_book_keeps_its_levels_when_a_price_it_lacks_empties()
		{
			var sec = new UiSecurity(new StockInfoSecurity(new global::IxnoZa.Structures.StockInfo { Symbol = "TST" }));
			var book = new CompositeBook();
			foreach (var px in new[] { 10.0, 11.0 })
			{
				sec.SellOffers.Add(new UiOffer { Price = px, Qty = 100 });
				book.UpdateCompositeBook(sec, MDEntryType.OFFER, px, System.DateTime.Now, -1);
			}
			book.UpdateCompositeBook(sec, MDEntryType.OFFER, 10.5, System.DateTime.Now, -1);
			Assert.Equal(new[] { 10.0, 11.0 }, book.CompositeSellOffers.Select(o => o.Price));
		}
	}
}
