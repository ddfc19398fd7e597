/*
 * Tests a FIX file loader by writing encoded messages to a temporary file, one per line with an
 * optional time prefix, and loading that file through subclasses that record what the loader's
 * virtual callbacks receive. ListingLoader keeps each decoded message, plus the ClOrdID of each
 * new order and the ExecID of each execution report. GatedLoader holds its first OnMessage call so
 * a test can change the threading mode while a message is in flight. Each test deletes its file in
 * a finally block.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using LorraLin.App.Fix;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using Xunit;

namespace LorraLin.Tests.LorraLinAppFix
{
	/// <summary>
	/// Being in the LorraLin.Fix xUnit collection keeps these tests from running in parallel with
	/// other classes in that collection.
	/// </summary>
	[Collection("LorraLin.Fix")]
	public class FixFileLoaderTests
	{
		class ListingLoader : FixFileLoader
		{
			/// <summary>
			/// With the null guard below, this list gets only lines that decoded into a message.
			/// </summary>
			public List<IMessage> Messages = new List<IMessage>();
			public List<string> Orders = new List<string>();
			public List<string> Reports = new List<string>();

			public ListingLoader(IFixFactory factory) : base(factory) { }

			// A line that decodes to no message comes here as null before it fails and is skipped.
			protected override void OnMessage(IMessage msg)
			{
				if (msg != null)
					Messages.Add(msg);
			}
			/// <summary>
			/// Each typed callback records one identifying field, so a test can tell which line
			/// reached which handler.
			/// </summary>
			protected override void OnNewOrderSingle(MessageArgs<INewOrderSingle> msg) => Orders.Add(msg.Message.ClOrdID);
			protected override void OnExecutionReport(MessageArgs<IExecutionReport> msg) => Reports.Add(msg.Message.ExecID);
		}

		// Holds the processing thread in its first message until Go is set.
		class GatedLoader : ListingLoader
		{
			/// <summary>
			/// Both events start unset, and Go is never reset, so every message after the first
			/// passes straight through.
			/// </summary>
			public ManualResetEvent Entered = new ManualResetEvent(false);
			public ManualResetEvent Go = new ManualResetEvent(false);

			public GatedLoader(IFixFactory factory) : base(factory) { }

			protected override void OnMessage(IMessage msg)
			{
				// Set before waiting, so the test knows a message is being held and can change
				// settings while this call waits.
				Entered.Set();
				Go.WaitOne();
				// The message is recorded only after release, so the lists stay empty until Go is
				// set.
				base.OnMessage(msg);
			}
		}

		[Fact]
		public void LoaderListsTheMessagesOfAFixLogAndSkipsALineThatIsNoMessage()
		{
			var factory = new FixFactory_44();
			factory.Init();
			INewOrderSingle order = factory.NewNewOrderSingle();
			order.SenderCompID = "CLI";
			order.TargetCompID = "SRV";
			order.MsgSeqNum = 2;
			order.ClOrdID = "C-1";
			order.Symbol = "PETR4";
			order.Side = Side.Buy;
			order.OrderQty = 100;
			IExecutionReport report = factory.NewExecutionReport();
			report.SenderCompID = "SRV";
			report.TargetCompID = "CLI";
			report.MsgSeqNum = 3;
			report.OrderID = "O-1";
			report.ExecID = "E-1";
			report.ExecType = ExecType.New;
			report.OrdStatus = OrdStatus.New;
			var encoder = new FixEncoder();

			string file = Path.GetTempFileName();
			try
			{
				// The order has a full date-time prefix, the middle line is plain text, and the
				// report has a time-only prefix, so both prefix forms and the skip path are
				// covered.
				File.WriteAllLines(file, new[] {
					"20240102-10:15:30.120 " + Encoding.ASCII.GetString(encoder.ToBytes(order)),
					"not a FIX message",
					"10:15:31 " + Encoding.ASCII.GetString(encoder.ToBytes(report)),
				}, Encoding.ASCII);

				var loader = new ListingLoader(factory);
				loader.Load(file);

				Assert.Equal(new[] { "NewOrderSingle", "ExecutionReport" }, loader.Messages.ConvertAll(m => m.MsgType.ToString()));
				Assert.Equal(new[] { "C-1" }, loader.Orders);
				Assert.Equal(new[] { "E-1" }, loader.Reports);
				// The count is 2, one for each decoded line, not the three lines written.
				Assert.Equal(2, loader.NumLoadedItems);
				// StartsWith accepts any text after the type name, MsgType code, sequence number
				// and Sender>Target.
				Assert.StartsWith("ExecutionReport(8) - #3 - SRV>CLI", loader.LastData);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void LoaderReadsALineWithoutTimestampWhoseSendingTimeHoldsADashedDate()
		{
			var factory = new FixFactory_44();
			factory.Init();
			INewOrderSingle order = factory.NewNewOrderSingle();
			order.MsgSeqNum = 2;
			order.SendingTime = new System.DateTime(2024, 1, 2, 10, 15, 30, 120);
			order.ClOrdID = "C-1";
			order.Symbol = "PETR4";

			string file = Path.GetTempFileName();
			try
			{
				// No prefix comes before this message, and its SendingTime holds date-time text of
				// the same form the first test used as a prefix.
				File.WriteAllLines(file, new[] { Encoding.ASCII.GetString(new FixEncoder().ToBytes(order)) }, Encoding.ASCII);
				var loader = new ListingLoader(factory);
				loader.Load(file);
				Assert.Equal(new[] { "C-1" }, loader.Orders);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void TurningTheProcessingThreadOffMidwayLetsItFinishTheMessagesAlreadyRead()
		{
			var factory = new FixFactory_44();
			factory.Init();
			INewOrderSingle order = factory.NewNewOrderSingle();
			order.MsgSeqNum = 2;
			order.ClOrdID = "C-1";
			order.Symbol = "PETR4";
			IExecutionReport report = factory.NewExecutionReport();
			report.MsgSeqNum = 3;
			report.OrderID = "O-1";
			report.ExecID = "E-1";
			report.ExecType = ExecType.New;
			var encoder = new FixEncoder();

			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllLines(file, new[] {
					"10:15:30 " + Encoding.ASCII.GetString(encoder.ToBytes(order)),
					"10:15:30 " + Encoding.ASCII.GetString(encoder.ToBytes(report)),
				}, Encoding.ASCII);
				var loader = new GatedLoader(factory);
				loader.UseDecodingAndProcessingThreads = true;
				// With decoding and processing threads on, Load can return before any message is
				// handled, so the test waits on Entered.
				loader.Load(file);
				Assert.True(loader.Entered.WaitOne(5000));

				// Turned off while the first message is held in OnMessage. The report, already
				// read, must still be delivered.
				loader.UseDecodingAndProcessingThreads = false;
				loader.Go.Set();

				// SpinUntil polls, because the report reaches the list on the processing thread
				// only after Go is set.
				Assert.True(SpinWait.SpinUntil(() => loader.Reports.Count == 1, 5000));
				Assert.Equal(new[] { "C-1" }, loader.Orders);
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
