using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Feeding;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class CoreMdFixLogTests
	{
		/// <summary>
		/// A market data FIX log with a line that is no FIX message between two messages, read by
		/// the loader as -loadmdfixlog sets it up (messages processed on their own thread): the
		/// message after that line is processed too, and the file's time reaches its sending time.
		/// </summary>
		[Fact]
		public void A_market_data_FIX_log_is_read_past_a_line_that_is_no_FIX_message()
		{
			var loader = new MdFixFileLoader(TheProgram.Main.UserContext, ClientManager.RobotClient.FixFactory);
			loader.UseDecodingAndProcessingThreads = true;
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file, "10:15:30.000 " + Heartbeat(2, new DateTime(2024, 5, 2, 10, 15, 30)) + "\nnot a FIX message\n"
					+ "10:15:31.000 " + Heartbeat(3, new DateTime(2024, 5, 2, 10, 15, 31)) + "\n", Encoding.ASCII);
				loader.Load(file);

				Assert.True(TheProgram.WaitFor(() => loader.TimeSource.GetCurrentDateTime() == new DateTime(2024, 5, 2, 10, 15, 31)),
					"last message processed: " + loader.LastData);
			}
			finally
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// A market data FIX log (a stock's security list and book) in log analysis, as Utils.EnterLogAnalysisMode sets it
		/// up (the session's server the simulated one): a book opened on the stock asks the simulated server for no feed,
		/// and shows the file's bid.
		/// </summary>
		[Fact]
		public void In_log_analysis_a_book_shows_the_files_data_and_no_simulated_feed()
		{
			var factory = ClientManager.RobotClient.FixFactory;
			IServer server = TheProgram.OnUi(() => TheProgram.Main.UserContext.Get<IServer>());
			var manager = TheProgram.OnUi(() => FeedDataMngr.SubscriptionManager);
			ISubscription book = null;
			SimulatedServer simulated = null;
			string file = Path.GetTempFileName();
			try
			{
				ISecurityList list = factory.NewSecurityList();
				var stock = list.Securities.NewItem();
				stock.Symbol = "LOGB4";
				stock.SecurityType = "CS";
				list.Securities.Add(stock);
				IMarketDataSnapshot snapshot = factory.NewMarketDataSnapshotFullRefresh();
				snapshot.Symbol = "LOGB4";
				var bid = snapshot.MarketDataEntries.NewItem();
				bid.MDEntryType = MDEntryType.Bid;
				bid.MDEntryPx = 27.18;
				bid.MDEntrySize = 800;
				snapshot.MarketDataEntries.Add(bid);
				File.WriteAllText(file, "10:15:30.000 " + Line(list, 2, new DateTime(2024, 5, 2, 10, 15, 30)) + "\n10:15:30.100 " + Line(snapshot, 3, new DateTime(2024, 5, 2, 10, 15, 30)) + "\n", Encoding.ASCII);
				TheProgram.OnUi(() =>
				{
					Config.Application.LogAnalysisMode = true;
					simulated = ClientManager.RobotClient.ActivateSimulatedServer();
				});
				new MdFixFileLoader(TheProgram.Main.UserContext, factory).Load(file);
				Assert.True(TheProgram.WaitFor(() => FeedDataMngr.GetUiSecurity("LOGB4")?.BuyOffers.Count == 1));

				// The manager holds requests back for 10 s after its last one while the session has none accepted.
				var mustSend = typeof(SubscriptionManager).GetProperty("MustSendRequest", BindingFlags.NonPublic | BindingFlags.Instance);
				Assert.True(TheProgram.WaitFor(() => (bool)mustSend.GetValue(manager)));
				book = TheProgram.OnUi(() => manager.Subscribe("LOGB4", "Book", SubscriptionSource.BookSplit, MDEntryType.Bid));
				Assert.DoesNotContain("LOGB4", simulated.SymbolSubscriptions);
				Assert.Equal(new[] { 27.18 }, TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity("LOGB4").BuyOffers.Select(o => o.Price).ToArray()));
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					if (book != null)
						manager.Unsubscribe(book, "Book");
					Config.Application.LogAnalysisMode = false;
					TheProgram.Main.UserContext.Set<IServer>(server);
				});
				File.Delete(file);
			}
		}

		static string Heartbeat(int seq, DateTime sendingTime)
		{
			return Line(ClientManager.RobotClient.FixFactory.NewHeartbeat(), seq, sendingTime);
		}

		static string Line(IMessage msg, int seq, DateTime sendingTime)
		{
			msg.SenderCompID = "MD";
			msg.TargetCompID = "CLI";
			msg.MsgSeqNum = seq;
			msg.SendingTime = sendingTime;
			return Encoding.ASCII.GetString(new FixEncoder().ToBytes(msg));
		}
	}
}
