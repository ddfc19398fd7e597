using System.Linq;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class FeedingBookTests
	{
		/// <summary>
		/// Book of the stand-in's VALE3 (robot-data.txt): the snapshot gives its levels, and its first
		/// trade (61.48 x100, 3 buys from 27) takes the best ask's 200 down to 100 by an update. The
		/// book window's rows (BookState, by price through CompositeBook, BookCombiner) show them.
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
				Assert.True(TheProgram.WaitFor(() => sec.BuyOffers.Count == 2), "bids: " + sec.BuyOffers.Count);
				Assert.Equal(new[] { 61.45, 61.44 }, sec.BuyOffers.Select(o => o.Price));
				Assert.True(TheProgram.WaitFor(() => sec.SellOffers.Count > 0 && sec.SellOffers[0].Qty == 100), "best ask qty: " + sec.SellOffers.FirstOrDefault()?.Qty);
				Assert.Equal(61.48, sec.SellOffers[0].Price);

				var rows = TheProgram.OnUi(() => BookState.GetOrCreateBookCombiner(sec, config, this)).CombinedOffers;
				Assert.True(TheProgram.WaitFor(() => rows.Count == 2), "rows: " + rows.Count);
				Assert.Equal(new double?[] { 61.45, 61.48 }, TheProgram.OnUi(() => new[] { rows[0].BuyPrice, rows[0].SellPrice }));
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
	}
}
