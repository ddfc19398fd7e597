/*
 * Tests FIX 4.4 text encoding with a repeating group. A NewOrderSingle with two parties is
 * encoded, then decoded back into a typed message and re-encoded to the same bytes. The same bytes
 * are also read field by field into a readable string. A separate test round-trips a
 * TradeCaptureReport's SecurityAltIDs. Every test calls factory.Init before building messages.
 */
using System;
using System.Linq;
using System.Text;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using Xunit;

namespace LorraLin.Tests.LorraLinFix
{
	[Collection("LorraLin.Fix")]
	public class FieldSetTests
	{
		/// <summary>
		/// The header fields are set because the encoder writes them. The two parties are encoded
		/// as a NoPartyIDs group with two items.
		/// </summary>
		static byte[] OrderWithTwoParties(FixFactory_44 factory)
		{
			INewOrderSingle order = factory.NewNewOrderSingle();
			order.SenderCompID = "CLI";
			order.TargetCompID = "SRV";
			order.MsgSeqNum = 3;
			order.ClOrdID = "C-9";
			order.Symbol = "VALE3";
			order.Side = Side.Buy;
			order.OrderQty = 300;
			order.OrdType = OrdType.Market;
			order.GetOrCreateParty(PartyRole.ExecutingTrader, PartyIDSource.Proprietary).PartyID = "TRADER1";
			order.GetOrCreateParty(PartyRole.InvestorID, PartyIDSource.Proprietary).PartyID = "INV2";
			return new FixEncoder().ToBytes(order);
		}

		[Fact]
		public void ReaderLoadsRepeatingGroupItemsThatEncodeBackToTheSameBytes()
		{
			var factory = new FixFactory_44();
			factory.Init();
			byte[] bytes = OrderWithTwoParties(factory);

			// The factory builds the typed message. Re-encoding it must give the same bytes, so
			// the order of fields and group items is kept.
			var order = (INewOrderSingle)FieldSource.DecodeToMessage(bytes, 0, bytes.Length, factory);

			Assert.Equal(2, order.Parties.Count);
			Assert.Equal("TRADER1", order.GetParty(PartyRole.ExecutingTrader, PartyIDSource.Proprietary).PartyID);
			Assert.Equal("INV2", order.GetParty(PartyRole.InvestorID, PartyIDSource.Proprietary).PartyID);
			Assert.Equal("VALE3", order.Symbol);
			Assert.Equal(Encoding.ASCII.GetString(bytes), Encoding.ASCII.GetString(new FixEncoder().ToBytes(order)));
		}

		[Fact]
		public void StringBuilderNamesEachGroupItemFieldInWireOrder()
		{
			var factory = new FixFactory_44();
			factory.Init();
			byte[] bytes = OrderWithTwoParties(factory);
			var source = new FieldSource();
			source.Decode(bytes, 0, bytes.Length);
			var builder = new FieldSetStringBuilder();
			// Fields that DecodeType does not write are appended by tag with their string value.
			while (source.ReadNextField(true))
			{
				if (!FieldSetReader.DecodeType(source, builder))
					builder.Append(source.FieldTag, source.FieldAsString);
			}

			string text = builder.ToString();
			// The trailing spaces keep a match from landing on a longer value. The positions check
			// that the group count comes before both items, in the order they were sent.
			int groupAt = text.IndexOf("NoPartyIDs=2 ");
			int firstAt = text.IndexOf("PartyID=TRADER1 ");
			int secondAt = text.IndexOf("PartyID=INV2 ");
			Assert.True(groupAt >= 0 && groupAt < firstAt && firstAt < secondAt, text);
			Assert.Contains("PartyRole=ExecutingTrader ", text);
			Assert.Contains("OrdType=Market ", text);
		}

		/// <summary>
		/// Fills in the header that the encoder needs, encodes msg, then decodes it through the
		/// factory and casts the result to T.
		/// </summary>
		static T RoundTrip<T>(FixFactory_44 factory, IMessage msg)
		{
			msg.SenderCompID = "SRV";
			msg.TargetCompID = "CLI";
			msg.MsgSeqNum = 5;
			byte[] bytes = new FixEncoder().ToBytes(msg);
			return (T)FieldSource.DecodeToMessage(bytes, 0, bytes.Length, factory);
		}

		[Fact]
		public void TradeCaptureReportWritesAndReadsItsSecurityAltIDs()
		{
			var factory = new FixFactory_44();
			factory.Init();
			ITradeCaptureReport report = factory.NewTradeCaptureReport();
			ISecurityAltID alt = report.SecurityAltIDs.NewItem();
			alt.SecurityAltID = "BRPETRACNPR6";
			alt.SecurityAltIDSource = SecurityIDSource.ISINNumber;
			// The item from NewItem is added to the group explicitly.
			report.SecurityAltIDs.Add(alt);

			var back = RoundTrip<ITradeCaptureReport>(factory, report);
			Assert.Equal("BRPETRACNPR6", back.SecurityAltIDs.Single().SecurityAltID);
		}

	}
}
