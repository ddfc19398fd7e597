/*
 * Loads a FixClient from XML conditions and actions, then checks their effect on the messages it
 * handles. A rule matching sent PETR4 orders rewrites them in place and leaves other symbols
 * alone. An XML comment among the actions does not stop them from loading. With KeepLastMessages
 * on, a report for an order ID finds the latest replace request received for it.
 */
using System.Xml;
using LorraLin.App.Fix;
using LorraLin.App.Fix.Configuration;
using LorraLin.ClientServer;
using LorraLin.Common.Config;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using Xunit;

namespace LorraLin.Tests.LorraLinAppFix
{
	/// <summary>
	/// Tests in this collection run one after another, since they share state through the FIX
	/// setup.
	/// </summary>
	[Collection("LorraLin.Fix")]
	public class FixActionTests
	{
		// One rule on sent messages of PETR4: assign, clear, multiply, move value to tag, value table.
		const string Config = @"<FixClient>
  <Conditions>
    <Condition Name='petr' MatchOnSent='true'>
      <Tags><ValueEquals Code='55'>PETR4</ValueEquals></Tags>
      <Actions>
        <AssignValueFieldFixAction Tag='1' Data='ACC9' />
        <ClearFieldFixAction Tag='58' />
        <MultiplyFixAction Tag='38' multiplier='100' />
        <MoveValueToTagFixAction Tag='11' OtherTag='526' />
        <ValueTableFixAction Tag='54'><Table><Item key='1' value='2' /></Table></ValueTableFixAction>
      </Actions>
    </Condition>
  </Conditions>
</FixClient>";

		/// <summary>
		/// Each order starts as a buy of 3 with ClOrdID C-1 and a text, the values the actions are
		/// checked against.
		/// </summary>
		static INewOrderSingle Order(IFixFactory factory, string symbol)
		{
			INewOrderSingle order = factory.NewNewOrderSingle();
			order.ClOrdID = "C-1";
			order.Symbol = symbol;
			order.Side = Side.Buy;
			order.OrderQty = 3;
			order.Text = "note";
			return order;
		}

		/// <summary>
		/// Init runs first. Then the session, an encoder and a byte sender are set on the client's
		/// sender before Load reads the rules from the XML root.
		/// </summary>
		static LorraLin.App.Fix.FixClient LoadedClient(FixFactory_44 factory, string config)
		{
			factory.Init();
			var client = new LorraLin.App.Fix.FixClient(factory);
			client.Session = new FixSession { BeginString = "FIX.4.4", SenderCompId = "CLI", TargetCompId = "SRV" };
			client.Sender.Encoder = new FixEncoder();
			client.Sender.ByteSender = new NullByteSender();
			var doc = new XmlDocument();
			doc.LoadXml(config);
			client.Load(new FixClientConfig(new XmlConfig(doc.DocumentElement)));
			return client;
		}

		[Fact]
		public void ConfiguredActionSetChangesTheSentMessagesItsConditionMatches()
		{
			var factory = new FixFactory_44();
			var client = LoadedClient(factory, Config);

			INewOrderSingle petr = Order(factory, "PETR4");
			INewOrderSingle vale = Order(factory, "VALE3");
			// Send applies the matching rule's actions to the message object itself, so the checks
			// read the same instances.
			client.Sender.Send(petr);
			client.Sender.Send(vale);

			IFieldSet fs = petr.FieldSet;
			Assert.Equal("ACC9", fs.GetString(FieldTag.Account));
			Assert.Null(fs.GetString(FieldTag.Text));
			// The multiply action turns tag 38 from 3 into 300.
			Assert.Equal(300, petr.OrderQty);
			// Moving tag 11 to 526 empties ClOrdID and puts C-1 in SecondaryClOrdID.
			Assert.Null(fs.GetString(FieldTag.ClOrdID));
			Assert.Equal("C-1", fs.GetString(FieldTag.SecondaryClOrdID));
			// The value table maps Side 1 to 2 in FIX, so Buy becomes Sell.
			Assert.Equal(Side.Sell, petr.Side);

			// VALE3 fails the 55=PETR4 condition, so none of its fields change.
			Assert.Null(vale.FieldSet.GetString(FieldTag.Account));
			Assert.Equal("note", vale.Text);
			Assert.Equal(3, vale.OrderQty);
			Assert.Equal("C-1", vale.ClOrdID);
			Assert.Equal(Side.Buy, vale.Side);
		}

		[Fact]
		public void ACommentAmongTheActionsDoesNotStopTheirLoading()
		{
			var factory = new FixFactory_44();
			// The comment node becomes the first child of Actions, ahead of the action elements.
			var client = LoadedClient(factory, Config.Replace("<Actions>", "<Actions><!-- conta -->"));

			INewOrderSingle petr = Order(factory, "PETR4");
			client.Sender.Send(petr);
			Assert.Equal("ACC9", petr.FieldSet.GetString(FieldTag.Account));
		}

		[Fact]
		public void AfterTwoReplacesTheOrderIdFindsTheLatestReplaceRequest()
		{
			var factory = new FixFactory_44();
			var client = LoadedClient(factory, "<FixClient />");
			// KeepLastMessages must be on for GetLastMsg to find earlier messages.
			client.KeepLastMessages = true;

			IOrderCancelReplaceRequest last = null;
			foreach (string clOrdId in new[] { "C-2", "C-3" })
			{
				last = factory.NewOrderCancelReplaceRequest();
				last.ClOrdID = clOrdId;
				last.Symbol = "PETR4";
				// Each replace request comes in as received; then a Replace report with the same
				// ClOrdID and OrderID 77 is sent.
				client.FilterReceivedMsg(last);
				IExecutionReport replaced = factory.NewExecutionReport();
				replaced.ClOrdID = clOrdId;
				replaced.OrderID = "77";
				replaced.ExecType = ExecType.Replace;
				client.Sender.Send(replaced);
			}

			IExecutionReport filled = factory.NewExecutionReport();
			filled.OrderID = "77";
			// After two replaces of order 77, a later report for it must map to the C-3 request,
			// the same object.
			Assert.Same(last, client.GetLastMsg(filled));
		}
	}
}
