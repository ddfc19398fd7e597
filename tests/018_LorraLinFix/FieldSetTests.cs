/*
 * Checks FIX 4.4 field handling: decoding repeating groups and re-encoding them to the same bytes,
 * naming fields while reading, relaying from a client's receiver, gap handling by sequence number,
 * numbering by a threaded sender, group fields of several message types, timestamp parsing, and
 * cloning. Messages are built with an initialized FixFactory_44 and encoded by FixEncoder, and
 * FieldSource decodes the bytes back. Receiver tests build a FixClient through ClientFactory, pass
 * a decoded FieldSource straight to DecodeAndRelayMessages, and record what the events receive.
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
			// Each role and ID source pair gets its own party entry, so the encoded order carries
			// two group items.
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

			// The typed message is built through the factory from the full byte range.
			var order = (INewOrderSingle)FieldSource.DecodeToMessage(bytes, 0, bytes.Length, factory);

			// Both items are found again by their role and source pair after decoding.
			Assert.Equal(2, order.Parties.Count);
			Assert.Equal("TRADER1", order.GetParty(PartyRole.ExecutingTrader, PartyIDSource.Proprietary).PartyID);
			Assert.Equal("INV2", order.GetParty(PartyRole.InvestorID, PartyIDSource.Proprietary).PartyID);
			Assert.Equal("VALE3", order.Symbol);
			// Matching the re-encoded text to the input shows that the group items kept their
			// field order and values.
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
			// ReadNextField(true) moves one field at a time. When DecodeType returns false, the
			// field is appended with its tag and its text as read.
			while (source.ReadNextField(true))
			{
				if (!FieldSetReader.DecodeType(source, builder))
					builder.Append(source.FieldTag, source.FieldAsString);
			}

			string text = builder.ToString();
			// Each name=value pair is followed by a space. The trailing space in each search text
			// keeps, for example, "PartyID=TRADER1" from matching a longer value.
			int groupAt = text.IndexOf("NoPartyIDs=2 ");
			int firstAt = text.IndexOf("PartyID=TRADER1 ");
			int secondAt = text.IndexOf("PartyID=INV2 ");
			// The group count must come before both items, and TRADER1 before INV2 as they were
			// added. The text is shown if the check fails.
			Assert.True(groupAt >= 0 && groupAt < firstAt && firstAt < secondAt, text);
			// Enum values appear by name, such as ExecutingTrader and Market, not as raw codes.
			Assert.Contains("PartyRole=ExecutingTrader ", text);
			Assert.Contains("OrdType=Market ", text);
		}

		/// <summary>
		/// Fills the sender, target and sequence number, encodes the message, and decodes it with
		/// the same factory. The cast to T throws InvalidCastException if the wrong type is
		/// decoded.
		/// </summary>
		static T RoundTrip<T>(FixFactory_44 factory, IMessage msg)
		{
			msg.SenderCompID = "SRV";
			msg.TargetCompID = "CLI";
			msg.MsgSeqNum = 5;
			byte[] bytes = new FixEncoder().ToBytes(msg);
			return (T)FieldSource.DecodeToMessage(bytes, 0, bytes.Length, factory);
		}

		/// <summary>
		/// Report n gets OrderID "O-n", ExecID "E-n" and MsgSeqNum n, so each encoded report is
		/// distinct.
		/// </summary>
		static byte[] ExecutionReport(IFixFactory factory, int msgSeqNum, string clOrdID)
		{
			IExecutionReport report = factory.NewExecutionReport();
			report.SenderCompID = "SRV";
			report.TargetCompID = "CLI";
			report.MsgSeqNum = msgSeqNum;
			report.OrderID = "O-" + msgSeqNum;
			report.ClOrdID = clOrdID;
			report.ExecID = "E-" + msgSeqNum;
			report.ExecType = ExecType.New;
			report.OrdStatus = OrdStatus.New;
			report.Symbol = "PETR4";
			report.Side = Side.Buy;
			return new FixEncoder().ToBytes(report);
		}

		/// <summary>
		/// Two messages read from one buffer: a typed callback (as the message log and the program's handlers
		/// use) gets each message's own bytes, not the whole buffer.
		/// </summary>
		[Fact]
		public void TypedCallbackGetsTheBytesOfItsOwnMessageOutOfABufferOfTwo()
		{
			var clientFactory = new ClientFactory();
			// The TcpClient property is read before Build and its value discarded.
			_ = clientFactory.TcpClient;
			FixClient client = clientFactory.Build();
			byte[] first = ExecutionReport(client.Factory, 1, "C-1"), second = ExecutionReport(client.Factory, 2, "C-2");
			// Both reports sit in one array, so each event must see its own MsgStart and
			// MsgLength, not 0 and the buffer length.
			byte[] buffer = first.Concat(second).ToArray();
			var seen = new System.Collections.Generic.List<string>();
			client.Receiver.ExecutionReport += (s, e) => seen.Add(Encoding.ASCII.GetString(e.MsgBytes, e.MsgStart, e.MsgLength));

			var source = new FieldSource();
			source.Decode(buffer, 0, buffer.Length);
			client.Receiver.DecodeAndRelayMessages(client, source, null);

			Assert.Equal(new[] { Encoding.ASCII.GetString(first), Encoding.ASCII.GetString(second) }, seen);
		}

		/// <summary>
		/// A report that arrives ahead of its number while the held-back ones before it are next in line:
		/// each held-back report is relayed in order before it, none is skipped.
		/// </summary>
		[Fact]
		public void OutOfSequenceReportRelaysEachHeldBackReportBeforeIt()
		{
			var clientFactory = new ClientFactory();
			_ = clientFactory.TcpClient;
			FixClient client = clientFactory.Build();
			// With RejectWrongMsgSeqNum on, each report's number is compared with the last number
			// received.
			client.RejectWrongMsgSeqNum = true;
			var seen = new System.Collections.Generic.List<int?>();
			client.Receiver.ExecutionReport += (s, e) => seen.Add(e.Message.MsgSeqNum);
			// Reports 2 and 3 are read before the last received number is set to 1, and wait as
			// held-back reports.
			byte[] early = ExecutionReport(client.Factory, 2, "C-2").Concat(ExecutionReport(client.Factory, 3, "C-3")).ToArray();
			var source = new FieldSource();
			source.Decode(early, 0, early.Length);
			client.Receiver.DecodeAndRelayMessages(client, source, null);
			// With 1 as the last number, 2 is expected next. Report 4 arrives ahead of it, so held
			// reports 2 and 3 must be relayed first, giving 2, 3, 4.
			client.LastRecvMsgSeqNum = 1;

			byte[] next = ExecutionReport(client.Factory, 4, "C-4");
			source.Decode(next, 0, next.Length);
			client.Receiver.DecodeAndRelayMessages(client, source, null);

			Assert.Equal(new int?[] { 2, 3, 4 }, seen);
		}

		/// <summary>A security list request read from the wire reaches the receiver's SecurityListRequest event.</summary>
		[Fact]
		public void SecurityListRequestReachesItsEvent()
		{
			var clientFactory = new ClientFactory();
			_ = clientFactory.TcpClient;
			FixClient client = clientFactory.Build();
			ISecurityListRequest request = client.Factory.NewSecurityListRequest();
			request.SenderCompID = "SRV";
			request.TargetCompID = "CLI";
			request.MsgSeqNum = 1;
			request.SecurityReqID = "S-1";
			// Only the request ID is checked; the request type is set so the request is complete.
			request.SecurityListRequestType = SecurityListRequestType.AllSecurities;
			byte[] bytes = new FixEncoder().ToBytes(request);
			var seen = new System.Collections.Generic.List<string>();
			client.Receiver.SecurityListRequest += (s, e) => seen.Add(e.Message.SecurityReqID);

			var source = new FieldSource();
			source.Decode(bytes, 0, bytes.Length);
			client.Receiver.DecodeAndRelayMessages(client, source, null);

			Assert.Equal(new[] { "S-1" }, seen);
		}

		/// <summary>
		/// Records the sequence number passed to each FilterReceivedMsg call, in call order.
		/// </summary>
		sealed class FilterRecordingClient : FixClient
		{
			public readonly System.Collections.Generic.List<int?> Filtered = new System.Collections.Generic.List<int?>();

			public FilterRecordingClient(IFixFactory factory) : base(factory) { }

			public override void FilterReceivedMsg(IMessage e) => Filtered.Add(e.MsgSeqNum);
		}

		/// <summary>
		/// A report held back for its gap goes through the client's receive filter when the gap is filled, as the
		/// report that fills it does.
		/// </summary>
		[Fact]
		public void HeldBackReportIsFilteredWhenItsGapIsFilled()
		{
			var factory = new FixFactory_44();
			factory.Init();
			// The client is built first and handed to ClientFactory, so the receiver calls this
			// override.
			var client = new FilterRecordingClient(factory);
			var clientFactory = new ClientFactory(client);
			client.Factory = factory; // this ClientFactory constructor hands the client a factory without Init
			_ = clientFactory.TcpClient;
			clientFactory.Build();
			client.RejectWrongMsgSeqNum = true;
			// Report 2 comes before report 1 in the buffer. Report 2 is held for the gap, report 1
			// fills it, and the filter must see 1 and then 2.
			byte[] buffer = ExecutionReport(factory, 2, "C-2").Concat(ExecutionReport(factory, 1, "C-1")).ToArray();

			var source = new FieldSource();
			source.Decode(buffer, 0, buffer.Length);
			client.Receiver.DecodeAndRelayMessages(client, source, null);

			Assert.Equal(new int?[] { 1, 2 }, client.Filtered);
		}

		/// <summary>
		/// Messages sent through the worker thread's sender take one sequence number each, with no gaps.
		/// </summary>
		[Fact]
		public void ThreadSenderNumbersEachMessageOnce()
		{
			var clientFactory = new ClientFactory();
			_ = clientFactory.TcpClient;
			FixClient client = clientFactory.Build();
			// The wrapper sends on a worker thread, and AfterSend runs there, so numbers is read
			// and written under a lock.
			var sender = new ThreadFixSender(client.Sender);
			var numbers = new System.Collections.Generic.List<int?>();
			// Counts down once per sent message; three messages are sent in total.
			var sent = new System.Threading.CountdownEvent(3);
			sender.AfterSend += (c, msg, bytes, start, length) => { lock (numbers) numbers.Add(msg.MsgSeqNum); sent.Signal(); };

			sender.Send(client.Factory.NewHeartbeat());
			// The single send is awaited on its own, so the single overload and the batch overload
			// are numbered in a fixed order.
			Assert.True(System.Threading.SpinWait.SpinUntil(() => { lock (numbers) return numbers.Count == 1; }, 5000));
			sender.Send(new IMessage[] { client.Factory.NewHeartbeat(), client.Factory.NewHeartbeat() });
			Assert.True(sent.Wait(5000));

			// Getting 1, 2, 3 means the batch of two took the next two numbers with no gap or
			// repeat. MsgSeqNum holds the last number used.
			Assert.Equal(new int?[] { 1, 2, 3 }, numbers);
			Assert.Equal(3, sender.MsgSeqNum);
		}

		/// <summary>The request given an ISIN alt ID through IInstrument, encoded and decoded: the alt ID read back.</summary>
		static string AltIDAfterRoundTrip<T>(FixFactory_44 factory, IInstrument instrument)
		{
			// The alt ID is added through the IInstrument view, so one helper serves every request
			// type below.
			ISecurityAltID alt = instrument.SecurityAltIDs.NewItem();
			alt.SecurityAltID = "BRPETRACNPR6";
			alt.SecurityAltIDSource = SecurityIDSource.ISINNumber;
			instrument.SecurityAltIDs.Add(alt);
			// The request is cast to IMessage for encoding and back to IInstrument for reading.
			// Single throws unless exactly one alt ID came back.
			IInstrument back = (IInstrument)RoundTrip<T>(factory, (IMessage)instrument);
			return back.SecurityAltIDs.Single().SecurityAltID;
		}

		/// <summary>The cancel, cancel/replace and mass status requests each write and read back their security alt IDs.</summary>
		[Fact]
		public void OrderRequestsWriteAndReadTheirSecurityAltIDs()
		{
			var factory = new FixFactory_44();
			factory.Init();
			IOrderCancelRequest cancel = factory.NewOrderCancelRequest();
			cancel.OrigClOrdID = "C-1";
			cancel.ClOrdID = "C-2";
			cancel.Symbol = "PETR4";
			Assert.Equal("BRPETRACNPR6", AltIDAfterRoundTrip<IOrderCancelRequest>(factory, cancel));

			IOrderCancelReplaceRequest replace = factory.NewOrderCancelReplaceRequest();
			replace.OrigClOrdID = "C-1";
			replace.ClOrdID = "C-2";
			replace.Symbol = "PETR4";
			Assert.Equal("BRPETRACNPR6", AltIDAfterRoundTrip<IOrderCancelReplaceRequest>(factory, replace));

			IOrderMassStatusRequest request = factory.NewOrderMassStatusRequest();
			request.MassStatusReqID = "M-1";
			request.MassStatusReqType = MassStatusReqType.OrdersForSecurity;
			request.Symbol = "PETR4";
			Assert.Equal("BRPETRACNPR6", AltIDAfterRoundTrip<IOrderMassStatusRequest>(factory, request));
		}

		[Fact]
		public void MarketDataRequestWritesAndReadsItsEntryTypes()
		{
			var factory = new FixFactory_44();
			factory.Init();
			IMarketDataRequest request = factory.NewMarketDataRequest();
			request.MDReqID = "R-1";
			request.SubscriptionRequestType = SubscriptionRequestType.Subscribe;
			// Two entry types go into MDEntryTypes. The assertion checks their count, order and
			// values after decoding.
			request.MDEntryTypes.Add(MDEntryType.Bid);
			request.MDEntryTypes.Add(MDEntryType.Offer);
			// One symbol entry goes into RelatedSyms and is read back with Single.
			IRelatedSym sym = request.RelatedSyms.NewItem();
			sym.Symbol = "PETR4";
			request.RelatedSyms.Add(sym);

			var back = RoundTrip<IMarketDataRequest>(factory, request);
			Assert.Equal(new[] { MDEntryType.Bid, MDEntryType.Offer }, back.MDEntryTypes);
			Assert.Equal("PETR4", back.RelatedSyms.Single().Symbol);
		}

		[Fact]
		public void TradeCaptureReportWritesAndReadsItsSecurityAltIDs()
		{
			var factory = new FixFactory_44();
			factory.Init();
			// The alt ID is added through the report's own SecurityAltIDs, not through the
			// IInstrument helper.
			ITradeCaptureReport report = factory.NewTradeCaptureReport();
			ISecurityAltID alt = report.SecurityAltIDs.NewItem();
			alt.SecurityAltID = "BRPETRACNPR6";
			alt.SecurityAltIDSource = SecurityIDSource.ISINNumber;
			report.SecurityAltIDs.Add(alt);

			var back = RoundTrip<ITradeCaptureReport>(factory, report);
			Assert.Equal("BRPETRACNPR6", back.SecurityAltIDs.Single().SecurityAltID);
		}

		/// <summary>A sequential field set reads protocol timestamp and date text as UTC values.</summary>
		[Fact]
		public void SequentialFieldSetReadsProtocolTimestampsAndDates()
		{
			// Values are stored as text and read back through typed getters.
			var fields = new SequentialFieldSet { SortedFields = new DefaultMappedFieldSet(new FieldIndexMapper(false)) };
			// Three text forms: date-time with milliseconds, date-time without them, and a date
			// alone.
			fields.SetString(FieldTag.TransactTime, "20240315-10:15:33.123");
			fields.SetString(FieldTag.SendingTime, "20240315-10:15:33");
			fields.SetString(FieldTag.TradeDate, "20240315");

			Assert.Equal(new DateTime(2024, 3, 15, 10, 15, 33, 123, DateTimeKind.Utc), fields.GetDateTime(FieldTag.TransactTime));
			Assert.Equal(new DateTime(2024, 3, 15, 10, 15, 33, DateTimeKind.Utc), fields.GetDateTime(FieldTag.SendingTime));
			// GetDate reads the date-only text as midnight UTC of that day.
			Assert.Equal(new DateTime(2024, 3, 15, 0, 0, 0, DateTimeKind.Utc), fields.GetDate(FieldTag.TradeDate));
		}

		/// <summary>A copy of a trade capture report keeps its sides and their count.</summary>
		[Fact]
		public void TradeCaptureReportCopyKeepsItsSides()
		{
			var factory = new FixFactory_44();
			factory.Init();
			ITradeCaptureReport report = factory.NewTradeCaptureReport();
			ISide side = report.Sides.NewItem();
			side.Side = Side.Buy;
			side.OrderID = "O-1";
			report.Sides.Add(side);

			// Clone must copy both the Sides group entry and the NoSides count field.
			var copy = (ITradeCaptureReport)report.Clone();
			Assert.Equal("O-1", copy.Sides.Single().OrderID);
			// GetInt reads the count field itself, not the group list, so a copy that lost the
			// count would fail here.
			Assert.Equal(1, copy.FieldSet.GetInt(FieldTag.NoSides));
		}

	}
}
