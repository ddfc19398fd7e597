/*
 * Round-trips messages through the binary serializers and checks that truncated input is refused.
 * `BinarySerializer` and `BinaryDeserializer` cover Logon and structured text. `MdSerializer` and
 * `MdDeserializer` cover market-data updates and security info. Those two are kept across
 * messages, and the deserializer is told each decoded message through `SetLastRecv`, so later
 * messages encode only what changed. `VarInt` is tested directly on large values.
 */
using System;
using System.IO;
using System.Text;
using LorraLin.ClientServer.Binary;
using LorraLin.ClientServer.Binary.MD;
using LorraLin.ClientServer.Binary.Messages;
using Xunit;

namespace LorraLin.Tests.ClientServerBinary
{
	public class BinaryCodecTests
	{
		/// <summary>
		/// Starts from an empty array that the serializer enlarges through `ref`; the array may end
		/// up longer than the data, so the final `pos` is returned as the real length.
		/// </summary>
		static byte[] Serialize(BinarySerializer serializer, IMessage msg, out int length)
		{
			byte[] bytes = new byte[0];
			int pos = 0;
			serializer.Serialize(msg, ref bytes, ref pos);
			length = pos;
			return bytes;
		}

		[Fact]
		public void LogonRoundTripsAndATruncatedLogonIsReported()
		{
			var logon = new Logon { Login = Encoding.ASCII.GetBytes("trader"), Password = new byte[] { 1, 2, 3 } };
			byte[] bytes = Serialize(new BinarySerializer(), logon, out int length);

			int pos = 0;
			var read = (ILogon)new BinaryDeserializer().Deserialize(bytes, ref pos);
			// The reader must consume exactly the bytes written, no more and no less.
			Assert.Equal(length, pos);
			Assert.Equal("trader", Encoding.ASCII.GetString(read.Login));
			Assert.Equal(new byte[] { 1, 2, 3 }, read.Password);

			// The password is cut short: its length prefix promises more bytes than the buffer holds.
			byte[] cut = new byte[length - 2];
			// Only the first `length - 2` bytes are kept, which cuts into the password.
			Array.Copy(bytes, cut, cut.Length);
			pos = 0;
			// The reader must throw when the length prefix points past the end of the buffer,
			// instead of reading beyond it.
			Assert.Throws<ArgumentException>(() => new BinaryDeserializer().Deserialize(cut, ref pos));
		}

		[Fact]
		public void MdUpdatesOfARequestAreSentAsDeltasAndReadBackInStep()
		{
			// One serializer and one deserializer serve both passes, so the second update is
			// encoded against the first.
			var serializer = new MdSerializer();
			var deserializer = new MdDeserializer();
			DateTime t0 = new DateTime(2024, 5, 2, 13, 0, 0, DateTimeKind.Utc);
			// Two passes, with base prices 10050 and 10040, so the second message differs from the
			// first.
			foreach (int basePrice in new[] { 10050, 10040 })
			{
				var update = new MdUpdate { ReqId = 7, Type = EntryType.Trade, HasPrice = true, HasQuantity = true, HasUpdateAction = true };
				update.Entries.Add(new MdEntry { Price = basePrice, Quantity = 100, UpdateAction = UpdateAction.New, Time = t0 });
				// The second entry is 3 below the first in price, with 300 as quantity, an Update
				// action and a time two seconds later.
				update.Entries.Add(new MdEntry { Price = basePrice - 3, Quantity = 300, UpdateAction = UpdateAction.Update, Time = t0.AddSeconds(2) });
				byte[] bytes = Serialize(serializer, update, out int length);

				int pos = 0;
				var read = (MdUpdate)deserializer.Deserialize(bytes, ref pos);
				// The decoded update is recorded as the last one received; the next pass is
				// decoded against it, which keeps the reader in step with the serializer.
				deserializer.SetLastRecv(read);
				Assert.Equal(length, pos);
				Assert.Equal(7u, read.ReqId);
				Assert.Equal(EntryType.Trade, read.Type);
				Assert.Equal(new[] { basePrice, basePrice - 3 }, new[] { read.Entries[0].Price, read.Entries[1].Price });
				Assert.Equal(new[] { 100u, 300u }, new[] { read.Entries[0].Quantity, read.Entries[1].Quantity });
				Assert.Equal(UpdateAction.Update, read.Entries[1].UpdateAction);
				Assert.Equal(t0.AddSeconds(2), read.Entries[1].Time);
			}
		}

		[Fact]
		public void TruncatedMdUpdateIsReportedNotMisread()
		{
			// Six entries of two bytes each (price and time deltas); the cut leaves two of the twelve.
			var update = new MdUpdate { ReqId = 3, Type = EntryType.Bid, HasPrice = true };
			// The six prices run from 500 to 505.
			for (int i = 0; i < 6; i++)
				update.Entries.Add(new MdEntry { Price = 500 + i });
			byte[] bytes = Serialize(new MdSerializer(), update, out int length);
			byte[] cut = new byte[length - 10];
			Array.Copy(bytes, cut, cut.Length);

			int pos = 0;
			// `InvalidDataException` is expected instead of entries built from partial data.
			Assert.Throws<InvalidDataException>(() => new MdDeserializer().Deserialize(cut, ref pos));
		}

		[Fact]
		public void SecurityInfoSendsOnlyChangedFieldsAndTheReaderKeepsTheRest()
		{
			var serializer = new MdSerializer();
			var deserializer = new MdDeserializer();
			// The first message fills many fields, so with no earlier message it is the longest
			// encoding.
			var first = new SecurityInfo
			{
				Symbol = "PETR4", Asset = "PETR", Exchange = LorraLin.ClientServer.Binary.MD.Exchange.Bovespa, Group = "G1",
				PriceIncrement = 1, TickSizeDenominator = 2, RoundLot = 100, ContractMultiplier = 1,
				StartOfTradingDay = TimeSpan.FromHours(10), EndOfTradingDay = TimeSpan.FromHours(17),
			};
			// The copy constructor carries over `first`'s values, and only Symbol, StrikePx and
			// IsOptionPut change.
			var second = new SecurityInfo(first) { Symbol = "PETR3", StrikePx = 12.34, IsOptionPut = true };

			int firstLength = 0;
			foreach (var msg in new[] { first, second })
			{
				byte[] bytes = Serialize(serializer, msg, out int length);
				int pos = 0;
				var read = (SecurityInfo)deserializer.Deserialize(bytes, ref pos);
				deserializer.SetLastRecv(read);
				Assert.Equal(length, pos);
				// Each decoded message must equal the one sent; on failure the decoded text is
				// shown.
				Assert.True(msg.Equals(read), read.ToString());
				// The first length is stored, and the second message, which sends only changed
				// fields, must encode shorter.
				if (firstLength == 0)
					firstLength = length;
				else
					Assert.True(length < firstLength);
			}
		}

		[Fact]
		public void StructuredTextWithAccentsAndAnEmptyNodeRoundTrips()
		{
			// The message carries accented text and two nested nodes that have no value.
			var msg = new StructuredTextNessage();
			msg.MsgNode.Name = "Aviso";
			msg.MsgNode.Set("texto", "Ação concluída, às 10h");
			msg.MsgNode.AddWithNoValue("Ordens").AddWithNoValue("Vazia");
			byte[] bytes = Serialize(new BinarySerializer(), msg, out int length);
			int pos = 0;
			var read = (StructuredTextNessage)new BinaryDeserializer().Deserialize(bytes, ref pos);
			Assert.Equal(length, pos);
			Assert.True(msg.Equals(read), read.ToString());
		}

		[Fact]
		public void LargeValuesFitAndRoundTripThroughVarInt()
		{
			// Four bytes cannot hold both numbers, so the writers must enlarge the array through
			// `ref`.
			byte[] bytes = new byte[4];
			int pos = 0;
			VarInt.SetUint(uint.MaxValue, ref bytes, ref pos);
			// `-(1L << 62)` is -4611686018427387904, a negative whose magnitude needs 62 bits.
			VarInt.SetInt(-(1L << 62), ref bytes, ref pos);
			pos = 0;
			Assert.Equal(uint.MaxValue, VarInt.GetUint(bytes, ref pos));
			Assert.Equal(-(1L << 62), VarInt.GetInt64(bytes, ref pos));
			// After both reads, `pos` must equal the array length, so the final array holds
			// exactly the encoded bytes.
			Assert.Equal(bytes.Length, pos);
		}
	}
}
