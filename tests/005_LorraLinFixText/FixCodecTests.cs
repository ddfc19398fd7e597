/*
 * Checks FIX text encoding and the receive side's checksum handling. The first test encodes one
 * execution report and recomputes its BodyLength and CheckSum fields from the bytes. The second
 * feeds a copy with a damaged checksum and then the good message through a `FixClient` receiver.
 * It expects only the good one to be relayed and the bad one to be answered with a Reject. That
 * Reject is caught on the sender's `AfterSend` event instead of going onto a network.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LorraLin.ClientServer;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using Xunit;

namespace LorraLin.Tests.LorraLinFixText
{
	[Collection("LorraLin.Fix")]
	public class FixCodecTests
	{
		/// <summary>
		/// Builds a partially filled sell trade from SRV to CLI with `MsgSeqNum` 1; the Reject test
		/// expects that number back as `RefSeqNum`.
		/// </summary>
		static IExecutionReport Report(FixFactory_44 factory)
		{
			IExecutionReport report = factory.NewExecutionReport();
			report.SenderCompID = "SRV";
			report.TargetCompID = "CLI";
			report.MsgSeqNum = 1;
			report.OrderID = "O-1";
			report.ExecID = "E-1";
			report.ExecType = ExecType.Trade;
			report.OrdStatus = OrdStatus.PartiallyFilled;
			report.Symbol = "PETR4";
			report.Side = Side.Sell;
			report.LastQty = 100;
			report.LastPx = 12.25;
			return report;
		}

		[Fact]
		public void EncoderWritesBodyLengthAndCheckSumOfTheBytesItWrites()
		{
			var factory = new FixFactory_44();
			factory.Init();
			string text = Encoding.ASCII.GetString(new FixEncoder().ToBytes(Report(factory)));

			// SOH separates fields, and the message ends in SOH, so the last split element is
			// empty and CheckSum is at `Length - 2`.
			string[] fields = text.Split('\x01');
			Assert.Equal("8=FIX.4.4", fields[0]);
			// The body starts just after the SOH that ends the `9=` field, and BodyLength counts
			// the characters from there up to the `10=` tag.
			int bodyStart = text.IndexOf('\x01', text.IndexOf("9=")) + 1;
			int checkSumStart = text.LastIndexOf("10=");
			Assert.Equal("9=" + (checkSumStart - bodyStart), fields[1]);
			// CheckSum is the sum of every character before `10=`, modulo 256, written with three
			// digits; a sum of 1234 gives 1234 - 4 * 256 = 210 and `10=210`.
			int sum = text.Take(checkSumStart).Sum(c => c) % 256;
			Assert.Equal("10=" + sum.ToString("000"), fields[fields.Length - 2]);
			Assert.Contains("35=8", fields);
			// Enum values must come out as their FIX codes: Trade as F, PartiallyFilled as 1, Sell
			// as 2.
			Assert.Contains("150=F", fields);
			Assert.Contains("39=1", fields);
			Assert.Contains("54=2", fields);
			Assert.Contains("31=12.25", fields);
		}

		[Fact]
		public void ReceiverRelaysAMessageWithItsCheckSumAndRejectsOneWithAWrongCheckSum()
		{
			var factory = new FixFactory_44();
			factory.Init();
			byte[] good = new FixEncoder().ToBytes(Report(factory));
			byte[] bad = (byte[])good.Clone();
			// The last byte is the closing SOH, so this changes the final checksum digit; swapping
			// between '0' and '1' always gives a different digit.
			bad[bad.Length - 2] = (byte)(bad[bad.Length - 2] == '0' ? '1' : '0');

			var client = new FixClient(factory) { RejectWrongCheckSum = true };
			client.Session = new FixSession { BeginString = "FIX.4.4", SenderCompId = "CLI", TargetCompId = "SRV" };
			client.Sender.Encoder = new FixEncoder();
			// The null byte sender lets the Reject go through the whole send path without a
			// connection, while `AfterSend` still records it.
			client.Sender.ByteSender = new NullByteSender();
			var relayed = new List<IExecutionReport>();
			var sent = new List<IMessage>();
			client.Receiver.ExecutionReport += (s, e) => relayed.Add(e.Message);
			client.Sender.AfterSend += (s, msg, bytes, start, length) => sent.Add(msg);

			// The bad copy goes first; each message gets a fresh `FieldSource`, so nothing decoded
			// from one carries into the next.
			foreach (byte[] bytes in new[] { bad, good })
			{
				var decoder = new FieldSource();
				decoder.Decode(bytes, 0, bytes.Length);
				client.Receiver.DecodeAndRelayMessages(client, decoder, new DataReceivedArgs(bytes, bytes.Length));
			}

			Assert.Single(relayed);
			Assert.Equal("O-1", relayed[0].OrderID);
			Assert.Equal(12.25, relayed[0].LastPx);
			// The only message sent is the Reject, pointing at the CheckSum tag and at sequence
			// number 1 of the bad message.
			var reject = (IReject)Assert.Single(sent);
			Assert.Equal(MsgType.Reject, reject.MsgType);
			Assert.Equal(FieldTag.CheckSum, reject.RefTagID);
			Assert.Equal(1, reject.RefSeqNum);
		}
	}
}
