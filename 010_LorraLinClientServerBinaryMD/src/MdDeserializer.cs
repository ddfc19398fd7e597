/*
 * Decodes market-data updates and security info from a byte buffer; both are delta-encoded against
 * the last message the receiver kept. Deserialize dispatches on the message type and hands any
 * other type to the base deserializer. Update entries carry price and time as differences from the
 * previous entry of the same request id, and security info leaves out fields equal to the previous
 * message. The decode methods never store that state themselves: SetLastRecv must be called with
 * each decoded message before the next is read, and Reset clears it.
 */
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common;
using LorraLin.Common.Utils;
using System;
using System.Collections.Generic;
using static LorraLin.ClientServer.Binary.VarInt;
using static LorraLin.ClientServer.Binary.Int;
using static LorraLin.ClientServer.Binary.Double;
using static LorraLin.ClientServer.Binary.String;
using System.IO;

namespace LorraLin.ClientServer.Binary.MD
{
  public class MdDeserializer : BinaryDeserializer
  {
    object _syncRoot;

    /// <summary>
    /// Base for omitted security-info fields. It stays null until SetLastRecv stores a decoded
    /// SecurityInfo, and while it is null, omitted fields keep their defaults.
    /// </summary>
    SecurityInfo _lastSecurityInfo;
    /// <summary>
    /// Last decoded entry per request id, which is the base the next update's price and time deltas
    /// are added to; it is accessed under LockInternal on this dictionary.
    /// </summary>
    Dictionary<uint, MdEntry> _lastMdEntries;

    public MdDeserializer()
      : base()
    {
      _lastMdEntries = new Dictionary<uint, MdEntry>();
      _syncRoot = _lastMdEntries;
    }
    /// <summary>
    /// Returns the entry dictionary unless replaced through the setter.
    /// </summary>
    public object SyncRoot
    {
      get { return _syncRoot; }
      set { _syncRoot = value; }
    }

    /// <summary>
    /// pos is advanced past the bytes read so the caller can continue at the next message.
    /// </summary>
    public override IMessage Deserialize(byte[] bytes, uint msgSize, MsgType msgType, ref int pos, ref object data)
    {
      switch (msgType)
      {
        case (MsgType)MdMsgType.MdUpdate:
          return DeserializeMdUpdate(bytes, msgSize, ref pos);
        case (MsgType)MdMsgType.SecurityInfo:
          return DeserializeSecurityInfo(bytes, msgSize, _lastSecurityInfo, ref pos);
      }
      return base.Deserialize(bytes, msgSize, msgType, ref pos, ref data);
    }
    /// <summary>
    /// Reads the field bitmap, the flag bitmap and the symbol, then each field in a fixed order,
    /// copying it from lastMsg when its bit is clear. This order must match SerializeSecurityInfo,
    /// or every later field is misread.
    /// </summary>
    public SecurityInfo DeserializeSecurityInfo(byte[] bytes, uint msgSize, SecurityInfo lastMsg, ref int pos)
    {
      var msg = new SecurityInfo();
      // Exactly two bytes, the same settings the serializer uses; changing one side alone shifts
      // every following read.
      var bitMap = new VarBitmap<SecurityInfo.Field>(2);
      bitMap.FixedBytes = 2;
      bitMap.MaxByteSize = 2;
      bitMap.Read(bytes, ref pos);

      // Present on every message: bit 0 is HasNegativePx, bit 1 IsOptionPut.
      VarBitmap secBitmap = new VarBitmap();
      secBitmap.Read(bytes, ref pos);
      msg.HasNegativePx = secBitmap.GetBit(0);
      msg.IsOptionPut = secBitmap.GetBit(1);

      // The symbol is always present and is decoded relative to the previous symbol, or to an
      // empty string when there is none.
      var lastSymbol = lastMsg != null ? lastMsg.Symbol : "";
      msg.Symbol = GetAsciiStringNullTermTrimLast(lastSymbol, nameof(msg.Symbol), bytes, ref pos);
      if (bitMap.GetBit(SecurityInfo.Field.Asset))
      {
        msg.Asset = GetAsciiStringNullTerm(bytes, ref pos);
      }
      else if (lastMsg != null)
      {
        msg.Asset = lastMsg.Asset;
      }
      if (bitMap.GetBit(SecurityInfo.Field.Exchange))
      {
        msg.Exchange = (Exchange)GetUint8(bytes, ref pos);
      }
      else if (lastMsg != null)
      {
        msg.Exchange = lastMsg.Exchange;
      }
      if (bitMap.GetBit(SecurityInfo.Field.Group))
      {
        msg.Group = GetAsciiStringNullTerm(bytes, ref pos);
      }
      else if (lastMsg != null)
      {
        msg.Group = lastMsg.Group;
      }
      if (bitMap.GetBit(SecurityInfo.Field.SignalSource))
      {
        msg.SignalSource = GetAsciiStringNullTerm(bytes, ref pos);
      }
      else if (lastMsg != null)
      {
        msg.SignalSource = lastMsg.SignalSource;
      }
      if (bitMap.GetBit(SecurityInfo.Field.SecurityType))
      {
        msg.SecurityType = (SecurityType)(int)GetUint(bytes, ref pos);
      }
      else if (lastMsg != null)
      {
        msg.SecurityType = lastMsg.SecurityType;
      }
      if (bitMap.GetBit(SecurityInfo.Field.SecuritySubType))
      {
        msg.SecuritySubType = (SecuritySubType)(int)GetUint(bytes, ref pos);
      }
      else if (lastMsg != null)
      {
        msg.SecuritySubType = lastMsg.SecuritySubType;
      }
      if (bitMap.GetBit(SecurityInfo.Field.PriceIncrement))
      {
        msg.PriceIncrement = GetUint(bytes, ref pos);
      }
      else if (lastMsg != null)
      {
        msg.PriceIncrement = lastMsg.PriceIncrement;
      }
      if (bitMap.GetBit(SecurityInfo.Field.TickSizeDenominator))
      {
        msg.TickSizeDenominator = GetUint(bytes, ref pos);
      }
      else if (lastMsg != null)
      {
        msg.TickSizeDenominator = lastMsg.TickSizeDenominator;
      }
      if (bitMap.GetBit(SecurityInfo.Field.RoundLot))
      {
        msg.RoundLot = GetUint(bytes, ref pos);
      }
      else if (lastMsg != null)
      {
        msg.RoundLot = lastMsg.RoundLot;
      }
      if (bitMap.GetBit(SecurityInfo.Field.ContractMultiplier))
      {
        msg.ContractMultiplier = GetDouble(bytes, ref pos);
      }
      else if (lastMsg != null)
      {
        msg.ContractMultiplier = lastMsg.ContractMultiplier;
      }
      if (bitMap.GetBit(SecurityInfo.Field.StrikePx))
      {
        var val = GetUint(bytes, ref pos);
        if (val != 0)
        {
          // The strike arrives as an integer scaled by 10^TickSizeDenominator, so that field must
          // already be read or copied above; denominator 2 and value 1234 give 12.34.
          msg.StrikePx = Math.Pow(10, -(msg.TickSizeDenominator)) * val;
        }
        else
        {
          // Zero on the wire means no strike and maps to double.MinValue.
          msg.StrikePx = double.MinValue;
        }
      }
      else if (lastMsg != null)
      {
        msg.StrikePx = lastMsg.StrikePx;
      }
      if (bitMap.GetBit(SecurityInfo.Field.MaturityDate))
      {
        var val = GetUint(bytes, ref pos);
        if (val != 0)
        {
          // Whole days after SecurityInfo.ReferenceDate: 30 gives ReferenceDate plus 30 days.
          msg.MaturityDate = SecurityInfo.ReferenceDate.AddTicks(val * TimeSpan.TicksPerDay);
        }
        else
        {
          msg.MaturityDate = DateTime.MinValue;
        }
      }
      else if (lastMsg != null)
      {
        msg.MaturityDate = lastMsg.MaturityDate;
      }
      if (bitMap.GetBit(SecurityInfo.Field.StartOfTradingDay))
      {
        // Trading-day times arrive as whole seconds: 34200 becomes 9:30:00.
        msg.StartOfTradingDay = new TimeSpan(GetUint(bytes, ref pos) * TimeSpan.TicksPerSecond);
      }
      else if (lastMsg != null)
      {
        msg.StartOfTradingDay = lastMsg.StartOfTradingDay;
      }
      if (bitMap.GetBit(SecurityInfo.Field.EndOfTradingDay))
      {
        msg.EndOfTradingDay = new TimeSpan(GetUint(bytes, ref pos) * TimeSpan.TicksPerSecond);
      }
      else if (lastMsg != null)
      {
        msg.EndOfTradingDay = lastMsg.EndOfTradingDay;
      }
      if (bitMap.GetBit(SecurityInfo.Field.RegularEndOfTradingDay))
      {
        msg.RegularEndOfTradingDay = new TimeSpan(GetUint(bytes, ref pos) * TimeSpan.TicksPerSecond);
      }
      else if (lastMsg != null)
      {
        msg.RegularEndOfTradingDay = lastMsg.RegularEndOfTradingDay;
      }

      return msg;
    }

    /// <summary>
    /// Decodes the entries starting from lastEntry, which is advanced to each entry so that on
    /// return it holds the last one. Price and time are deltas added to the previous entry; the
    /// other fields are absolute, and the bitmap read here selects which ones each entry has.
    /// Example: base price 100 with deltas 3 and -1 gives 103, then 102.
    /// </summary>
    public MdUpdate DeserializeMdUpdate(byte[] bytes, uint msgSize, uint reqId, ref MdEntry lastEntry, ref int pos)
    {
      var msg = new MdUpdate();
      msg.ReqId = reqId;
      msg.Type = (EntryType)(byte)GetUint(bytes, ref pos);
      msg.Bitmap.Read(bytes, ref pos);
      var count = GetUint(bytes, ref pos);
      // every entry carries at least its time delta, so it takes at least one byte
      if (pos < 0 || pos > bytes.Length || count > (uint)(bytes.Length - pos))
      {
        // A count the remaining bytes cannot hold stops decoding before any entry is built.
        throw new InvalidDataException("MdUpdate entry count " + count + " exceeds the remaining message data");
      }
      for (int idx = 0; idx < count; ++idx)
      {
        MdEntry entry = new MdEntry();
        if (msg.HasPrice)
        {
          entry.Price = GetInt(bytes, ref pos) + lastEntry.Price;
        }
        if (msg.HasQuantity)
        {
          entry.Quantity = GetUint(bytes, ref pos);
        }
        // Unlike every other field, the time delta is always present; it is sent in units of
        // TimePrecisionDivider ticks and scaled back here.
        var ticks = GetInt64(bytes, ref pos) * MdUpdateOrBatchUpdate.TimePrecisionDivider;
        entry.Time = lastEntry.Time.AddTicks(ticks);
        if (msg.HasUpdateAction)
        {
          entry.UpdateAction = (UpdateAction)(byte)GetUint(bytes, ref pos);
        }
        if (msg.HasPosition)
        {
          entry.Position = GetUint(bytes, ref pos);
        }
        if (msg.HasBuyer)
        {
          entry.Buyer = GetUint(bytes, ref pos);
        }
        if (msg.HasSeller)
        {
          entry.Seller = GetUint(bytes, ref pos);
        }
        if (msg.HasUInt0)
        {
          entry.UInt0 = GetUint(bytes, ref pos);
        }
        if (msg.HasUInt1)
        {
          entry.UInt1 = GetUint(bytes, ref pos);
        }
        msg.Entries.Add(entry);
        // MdEntry is a struct, so this copies the values that the next entry's deltas build on.
        lastEntry = entry;
      }
      return msg;
    }
    /// <summary>
    /// Reads the request id, then decodes from the entry kept for that id, or from a default entry.
    /// The lock is held for the whole decode so that SetLastMdEntryRecv or Reset cannot change the
    /// base mid-message; the advanced lastEntry is discarded, so the stored base moves only through
    /// SetLastRecv.
    /// </summary>
    public MdUpdate DeserializeMdUpdate(byte[] bytes, uint msgSize, ref int pos)
    {
      var reqId = GetUint(bytes, ref pos);
      MdEntry lastEntry;
      MdUpdate msg;
      using (_lastMdEntries.LockInternal())
      {
        if (!_lastMdEntries.TryGetValue(reqId, out lastEntry))
        {
          lastEntry = new MdEntry();
        }
        msg = DeserializeMdUpdate(bytes, msgSize, reqId, ref lastEntry, ref pos);
      }
      return msg;
    }





    #region Utils
    public override string GetMsgTypeDesc(MsgType msgType)
    {
      switch (msgType)
      {
        case (MsgType)MdMsgType.MdUpdate: return "MdUpdate (" + (int)msgType + ")";
        case (MsgType)MdMsgType.SecurityInfo: return "SecurityInfo (" + (int)msgType + ")";
      }
      return base.GetMsgTypeDesc(msgType);
    }

    /// <summary>
    /// Clears both delta bases; MdSerializer.Reset clears the matching state on the sending side.
    /// </summary>
    public override void Reset()
    {
      base.Reset();
      using (_lastMdEntries.LockInternal())
      {
        _lastSecurityInfo = null;
        _lastMdEntries.Clear();
      }
    }


    /// <summary>
    /// The copy shares only the Logger and starts with empty delta state.
    /// </summary>
    public override object Clone()
    {
      return new MdDeserializer()
      {
        Logger = Logger
      };
    }

    #endregion

    /// <summary>
    /// Stores the final entry of a non-empty update under its request id, or the whole security
    /// info. An update with no entries leaves the stored base unchanged.
    /// </summary>
    public override void SetLastRecv(IMessage message)
    {
      switch (message.MsgType)
      {
        case (MsgType)MdMsgType.MdUpdate:
          {
            var msg = (MdUpdate)message;
            var cnt = msg.Entries.Count;
            if (cnt > 0)
            {
              SetLastMdEntryRecv(msg.ReqId, msg.Entries[cnt - 1]);
            }
            break;
          }
        case (MsgType)MdMsgType.SecurityInfo:
          {
            SetLastSecurityInfoRecv((SecurityInfo)message);
            break;
          }
      }
      base.SetLastRecv(message);
    }

    public void SetLastSecurityInfoRecv(SecurityInfo secInfo)
    {
      _lastSecurityInfo = secInfo;
    }
    public void SetLastMdEntryRecv(uint reqId, MdEntry entry)
    {
      using (_lastMdEntries.LockInternal())
      {
        _lastMdEntries[reqId] = entry;
      }
    }
  }
}
