/*
 * Writes FIX messages to a `MessageLogFile` and reads them back. In the first test, a sent order
 * and a received report are logged, the file is closed, and a `MessageLogFileReader` replays it
 * through its receiver events. It waits on `ReadEndedWaitEvent` for the read to end. In the second
 * test, three sent orders are logged and a sequence-number range is read back. Each test uses its
 * own temporary file and deletes it in `finally`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using Xunit;

namespace LorraLin.Tests.LorraLinFixText
{
	[Collection("LorraLin.Fix")]
	public class MessageLogTests
	{
		[Fact]
		public void ReaderRelaysTheMessagesTheLogFileWrote()
		{
			var factory = new FixFactory_44();
			factory.Init();
			var encoder = new FixEncoder();
			INewOrderSingle order = factory.NewNewOrderSingle();
			order.SenderCompID = "CLI";
			order.TargetCompID = "SRV";
			order.MsgSeqNum = 1;
			order.SendingTime = DateTime.UtcNow;
			order.ClOrdID = "C-5";
			order.Symbol = "ITUB4";
			order.OrderQty = 200;
			IExecutionReport report = factory.NewExecutionReport();
			report.SenderCompID = "SRV";
			report.TargetCompID = "CLI";
			report.MsgSeqNum = 1;
			report.SendingTime = DateTime.UtcNow;
			report.ClOrdID = "C-5";
			report.OrdStatus = OrdStatus.Filled;

			// A GUID in the name gives each run its own file.
			string path = Path.Combine(Path.GetTempPath(), "hfix-" + Guid.NewGuid() + ".log");
			try
			{
				// The log is opened for reading and writing, with CLI and SRV as the session ids.
				var log = new MessageLogFile(path, factory, "CLI", "SRV", FileAccess.ReadWrite, null);
				byte[] sent = encoder.ToBytes(order), received = encoder.ToBytes(report);
				// Both directions are logged with sequence number 1; each is numbered within its
				// own direction.
				log.WriteSentMsg(1, sent, 0, sent.Length);
				log.WriteReceivedMsg(1, received, 0, received.Length);
				// The writer closes the file before the reader opens the same path.
				log.Close();

				// A filter that returns true for every message lets the reader relay all of them
				// to the receiver events.
				var reader = new MessageLogFileReader(factory)
				{
					Client = new FixClient(factory),
					FilterMessageCallback = (s, msg) => true,
				};
				var read = new List<IMessage>();
				reader.Receiver.NewOrderSingle += (s, e) => read.Add(e.Message);
				reader.Receiver.ExecutionReport += (s, e) => read.Add(e.Message);
				reader.Open(path);
				// The end of the read is signalled through this event; the test waits up to ten
				// seconds for it.
				Assert.True(reader.ReadEndedWaitEvent.WaitOne(10000));

				// Messages come back in the order they were written: the order, then the report.
				Assert.Equal(2, read.Count);
				Assert.Equal("ITUB4", ((INewOrderSingle)read[0]).Symbol);
				Assert.Equal(200, ((INewOrderSingle)read[0]).OrderQty);
				Assert.Equal(OrdStatus.Filled, ((IExecutionReport)read[1]).OrdStatus);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void SentMessagesAskedForByRangeAreReadBackFromTheFile()
		{
			var factory = new FixFactory_44();
			factory.Init();
			string path = Path.Combine(Path.GetTempPath(), "hfix-" + Guid.NewGuid() + ".log");
			try
			{
				var log = new MessageLogFile(path, factory, "CLI", "SRV", FileAccess.ReadWrite, null);
				for (int seqNum = 1; seqNum <= 3; seqNum++)
				{
					INewOrderSingle order = factory.NewNewOrderSingle();
					order.SenderCompID = "CLI";
					order.TargetCompID = "SRV";
					order.MsgSeqNum = seqNum;
					order.ClOrdID = "C-" + seqNum;
					byte[] bytes = new FixEncoder().ToBytes(order);
					log.WriteSentMsg(seqNum, bytes, 0, bytes.Length);
				}

				IEnumerable<IMessage> messages;
				// The range 2 to 3 includes both ends, and the messages come back decoded, in
				// sequence order.
				Assert.True(log.GetSentMessages(2, 3, out messages));
				Assert.Equal(new[] { "C-2", "C-3" }, System.Linq.Enumerable.Select(messages, m => ((INewOrderSingle)m).ClOrdID));
				log.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
