/*
 * Encodes market-data updates and security info into a growable buffer, each framed as a size
 * prefix, the message type and the body. Both are delta-encoded against per-serializer state: the
 * last entry per request id and the last security info sent. The receiving deserializer must
 * therefore hold the same bases in the same order. Each encoder first computes the exact body
 * size, grows the buffer if needed, then writes the fields in the order its size pass used. Reset
 * drops both bases.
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

namespace LorraLin.ClientServer.Binary.MD
{
  public class MdSerializer : BinarySerializer
  {
    /// <summary>
    /// Static and shared by all instances; each constructor replaces it with a fresh default
    /// SecurityInfo.
    /// </summary>
    private static SecurityInfo _nullSecurityInfo;

    private object _syncRoot = new object();

    /// <summary>
    /// Starts as a default SecurityInfo, not null, so the first message sends only fields that
    /// differ from defaults; after Reset it is null and every field is sent.
    /// </summary>
    private SecurityInfo _lastSecurityInfo = new SecurityInfo();
    /// <summary>
    /// Last entry queued per request id; read and replaced under LockInternal on this dictionary.
    /// </summary>
    private Dictionary<uint, MdEntry> _lastMdEntries = new Dictionary<uint, MdEntry>();

    public MdSerializer()
      : base()
    {
      _nullSecurityInfo = new SecurityInfo();
    }

    public object SyncRoot
    {
      get { return _syncRoot; }
      set { _syncRoot = value; }
    }

    /// <summary>
    /// For updates, the stored base for the request id is read and replaced by the message's last
    /// entry in one locked step before encoding. The next call for that id therefore gets deltas
    /// against this message, even though encoding runs outside the lock.
    /// </summary>
    public override void Serialize(IMessage message, ref byte[] bytes, ref int pos)
    {
      switch (message.MsgType)
      {
        case (MsgType)MdMsgType.MdUpdate:
        case (MsgType)MdMsgType.MdBatchUpdate:
          {
            var msg = (MdUpdateOrBatchUpdate)message;
            MdEntry lastEntry;
            using (_lastMdEntries.LockInternal())
            {
              if (!_lastMdEntries.TryGetValue(msg.ReqId, out lastEntry))
              {
                lastEntry = new MdEntry();
              }
              var cnt = msg.Entries.Count;
              if (cnt > 0)
              {
                _lastMdEntries[msg.ReqId] = msg.Entries[cnt - 1];
              }
            }
            switch (message.MsgType)
            {
              case (MsgType)MdMsgType.MdUpdate:
                SerializeMdUpdate((MdUpdate)msg, lastEntry, ref bytes, ref pos);
                break;
            }
            break;
          }
        case (MsgType)MdMsgType.SecurityInfo:
          {
            var msg = (SecurityInfo)message;
            // Encoded against the previous security info, and then becomes the base for the next
            // one.
            SerializeSecurityInfo(msg, _lastSecurityInfo, ref bytes, ref pos);
            _lastSecurityInfo = msg;
            break;
          }
        default:
          {
            base.Serialize(message, ref bytes, ref pos);
            break;
          }
      }

    }
    /// <summary>
    /// Makes two passes over the fields. The first sets a bit and adds the encoded size for each
    /// field that differs from lastMsg (every field when lastMsg is null). The second writes only
    /// those fields, in the same order, which must match DeserializeSecurityInfo.
    /// </summary>
    public void SerializeSecurityInfo(SecurityInfo msg, SecurityInfo lastMsg, ref byte[] bytes, ref int pos)
    {
      var symbol = GetEmptyStringIfNull(msg.Symbol);
      var lastSymbol = lastMsg != null ? GetEmptyStringIfNull(lastMsg.Symbol) : "";

      // Starting size before the per-field sizes; the bitmap's own size is added once every bit is
      // known.
      uint msgSize = 3;
      VarBitmap<SecurityInfo.Field> bitMap = new VarBitmap<SecurityInfo.Field>(2);
      bitMap.FixedBytes = 2;
      bitMap.MaxByteSize = 2;

      // The symbol is always written, encoded relative to lastSymbol.
      msgSize += GetAsciiStringNullTermTrimLastSize(symbol, lastSymbol);
      if (lastMsg == null || msg.Asset != lastMsg.Asset)
      {
        msgSize += GetAsciiStringNullTermSize(msg.Asset);
        bitMap.SetBit(SecurityInfo.Field.Asset, true);
      }
      if (lastMsg == null || msg.Exchange != lastMsg.Exchange)
      {
        msgSize += GetUIntSize((uint)msg.Exchange);
        bitMap.SetBit(SecurityInfo.Field.Exchange, true);
      }
      if (lastMsg == null || msg.Group != lastMsg.Group)
      {
        msgSize += GetAsciiStringNullTermSize(msg.Group);
        bitMap.SetBit(SecurityInfo.Field.Group, true);
      }
      if (lastMsg == null || msg.SignalSource != lastMsg.SignalSource)
      {
        msgSize += GetAsciiStringNullTermSize(msg.SignalSource);
        bitMap.SetBit(SecurityInfo.Field.SignalSource, true);
      }
      if (lastMsg == null || msg.SecurityType != lastMsg.SecurityType)
      {
        msgSize += GetUIntSize((uint)msg.SecurityType);
        bitMap.SetBit(SecurityInfo.Field.SecurityType, true);
      }
      if (lastMsg == null || msg.SecuritySubType != lastMsg.SecuritySubType)
      {
        msgSize += GetUIntSize((uint)msg.SecuritySubType);
        bitMap.SetBit(SecurityInfo.Field.SecuritySubType, true);
      }
      if (lastMsg == null || msg.PriceIncrement != lastMsg.PriceIncrement)
      {
        msgSize += GetUIntSize(msg.PriceIncrement);
        bitMap.SetBit(SecurityInfo.Field.PriceIncrement, true);
      }
      if (lastMsg == null || msg.TickSizeDenominator != lastMsg.TickSizeDenominator)
      {
        msgSize += GetUIntSize(msg.TickSizeDenominator);
        bitMap.SetBit(SecurityInfo.Field.TickSizeDenominator, true);
      }
      if (lastMsg == null || msg.RoundLot != lastMsg.RoundLot)
      {
        msgSize += GetUIntSize(msg.RoundLot);
        bitMap.SetBit(SecurityInfo.Field.RoundLot, true);
      }
      if (lastMsg == null || msg.ContractMultiplier != lastMsg.ContractMultiplier)
      {
        msgSize += sizeof(double);
        bitMap.SetBit(SecurityInfo.Field.ContractMultiplier, true);
      }
      // uint.MaxValue marks "not changed" for the values derived here, so the write pass checks
      // these locals instead of comparing with lastMsg again.
      uint strikePx = uint.MaxValue;
      if (lastMsg == null || msg.StrikePx != lastMsg.StrikePx)
      {
        if (msg.StrikePx != double.MinValue)
        {
          // Scales to tick units and rounds half up: denominator 2 and strike 12.34 give 1234.5
          // before the cast truncates it to 1234.
          strikePx = (uint)(Math.Pow(10, msg.TickSizeDenominator) * msg.StrikePx + 0.5);
        }
        else
        {
          // double.MinValue, meaning no strike, travels as 0, which the deserializer maps back.
          strikePx = 0;
        }
        msgSize += GetUIntSize(strikePx);
        bitMap.SetBit(SecurityInfo.Field.StrikePx, true);
      }
      uint maturityDateInDays = uint.MaxValue;
      if (lastMsg == null || msg.MaturityDate != lastMsg.MaturityDate)
      {
        if (msg.MaturityDate != DateTime.MinValue)
        {
          // Whole days since SecurityInfo.ReferenceDate; .Days drops any time of day.
          maturityDateInDays = (uint)(msg.MaturityDate.Subtract(SecurityInfo.ReferenceDate).Days);
        }
        else
        {
          maturityDateInDays = 0;
        }
        msgSize += GetUIntSize(maturityDateInDays);
        bitMap.SetBit(SecurityInfo.Field.MaturityDate, true);
      }
      uint startOfTradingDayInSec = uint.MaxValue;
      uint endOfTradingDayInSec = uint.MaxValue;
      uint regularEndOfTradingDayInSec = uint.MaxValue;
      if (lastMsg == null || msg.StartOfTradingDay != lastMsg.StartOfTradingDay)
      {
        // Sent as whole seconds with fractions truncated; 9:30:00 becomes 34200.
        startOfTradingDayInSec = (uint)(msg.StartOfTradingDay.Ticks / TimeSpan.TicksPerSecond);
        msgSize += GetUIntSize(startOfTradingDayInSec);
        bitMap.SetBit(SecurityInfo.Field.StartOfTradingDay, true);
      }
      if (lastMsg == null || msg.EndOfTradingDay != lastMsg.EndOfTradingDay)
      {
        endOfTradingDayInSec = (uint)(msg.EndOfTradingDay.Ticks / TimeSpan.TicksPerSecond);
        msgSize += GetUIntSize(endOfTradingDayInSec);
        bitMap.SetBit(SecurityInfo.Field.EndOfTradingDay, true);
      }
      if (lastMsg == null || msg.RegularEndOfTradingDay != lastMsg.RegularEndOfTradingDay)
      {
        regularEndOfTradingDayInSec = (uint)(msg.RegularEndOfTradingDay.Ticks / TimeSpan.TicksPerSecond);
        msgSize += GetUIntSize(regularEndOfTradingDayInSec);
        bitMap.SetBit(SecurityInfo.Field.RegularEndOfTradingDay, true);
      }

      msgSize += bitMap.GetWriteSize();

      // Room is needed for the body plus its size prefix; if the buffer is short, it grows to
      // exactly pos plus that total.
      if (bytes.Length - pos < msgSize + GetUIntSize(msgSize))
      {
        ArrayUtils.Resize(ref bytes, (int)(msgSize + pos + GetUIntSize(msgSize)));
      }

      // Frame layout: size prefix, message type, field bitmap, flag bitmap, symbol, then the
      // changed fields.
      SetUint(msgSize, ref bytes, ref pos);
      SetUint((uint)MdMsgType.SecurityInfo, ref bytes, ref pos);
      bitMap.Write(ref bytes, ref pos);

      // Written on every message: HasNegativePx in bit 0, IsOptionPut in bit 1.
      VarBitmap secBitmap = new VarBitmap(1);
      secBitmap.SetBit(0, msg.HasNegativePx);
      secBitmap.SetBit(1, msg.IsOptionPut);
      secBitmap.Write(ref bytes, ref pos);

      SetAsciiStringNullTermTrimLast(symbol, lastSymbol, ref bytes, ref pos);
      if (lastMsg == null || msg.Asset != lastMsg.Asset)
      {
        SetAsciiStringNullTerm(msg.Asset, ref bytes, ref pos);
      }
      if (lastMsg == null || msg.Exchange != lastMsg.Exchange)
      {
        SetUInt8((uint)msg.Exchange, ref bytes, ref pos);
      }
      if (lastMsg == null || msg.Group != lastMsg.Group)
      {
        SetAsciiStringNullTerm(msg.Group, ref bytes, ref pos);
      }
      if (lastMsg == null || msg.SignalSource != lastMsg.SignalSource)
      {
        SetAsciiStringNullTerm(msg.SignalSource, ref bytes, ref pos);
      }
      if (lastMsg == null || msg.SecurityType != lastMsg.SecurityType)
      {
        SetUInt8((uint)msg.SecurityType, ref bytes, ref pos);
      }
      if (lastMsg == null || msg.SecuritySubType != lastMsg.SecuritySubType)
      {
        SetUInt8((uint)msg.SecuritySubType, ref bytes, ref pos);
      }
      if (lastMsg == null || msg.PriceIncrement != lastMsg.PriceIncrement)
      {
        SetUint(msg.PriceIncrement, ref bytes, ref pos);
      }
      if (lastMsg == null || msg.TickSizeDenominator != lastMsg.TickSizeDenominator)
      {
        SetUint(msg.TickSizeDenominator, ref bytes, ref pos);
      }
      if (lastMsg == null || msg.RoundLot != lastMsg.RoundLot)
      {
        SetUint(msg.RoundLot, ref bytes, ref pos);
      }
      if (lastMsg == null || msg.ContractMultiplier != lastMsg.ContractMultiplier)
      {
        SetDouble(msg.ContractMultiplier, ref bytes, ref pos);
      }
      if (strikePx != uint.MaxValue)
      {
        SetUint(strikePx, ref bytes, ref pos);
      }
      if (maturityDateInDays != uint.MaxValue)
      {
        SetUint(maturityDateInDays, ref bytes, ref pos);
      }
      if (lastMsg == null || startOfTradingDayInSec != uint.MaxValue)
      {
        SetUint(startOfTradingDayInSec, ref bytes, ref pos);
      }
      if (lastMsg == null || endOfTradingDayInSec != uint.MaxValue)
      {
        SetUint(endOfTradingDayInSec, ref bytes, ref pos);
      }
      if (lastMsg == null || regularEndOfTradingDayInSec != uint.MaxValue)
      {
        SetUint(regularEndOfTradingDayInSec, ref bytes, ref pos);
      }
    }
    /// <summary>
    /// Encodes against the shared default SecurityInfo, so fields equal to their defaults are left
    /// out.
    /// </summary>
    public void SerializeSecurityInfo(SecurityInfo msg, ref byte[] bytes, ref int pos)
    {
      SerializeSecurityInfo(msg, _nullSecurityInfo, ref bytes, ref pos);
    }
    /// <summary>
    /// Sizes, then writes one update: request id, entry type, field bitmap and entry count, then
    /// for each entry its price delta, absolute quantity, time delta and the optional fields the
    /// msg.Has* flags select. The first entry's deltas are taken against lastEntry; base price 100
    /// with entries 103 and 102 writes +3 and -1.
    /// </summary>
    public void SerializeMdUpdate(MdUpdate msg, MdEntry lastEntry, ref byte[] bytes, ref int pos)
    {
      var cnt = msg.Entries.Count;
      uint msgSize = (uint)(1 + msg.Bitmap.GetWriteSize()
        + GetUIntSize(msg.ReqId)
        + GetUIntSize((byte)msg.Type)
        + GetUIntSize(cnt));

      // The size pass advances its own running base; the write pass restarts from lastEntry, so
      // both passes produce the same deltas.
      var last = lastEntry;
      for (var i = 0; i < cnt; ++i)
      {
        var curr = msg.Entries[i];
        if (msg.HasPrice)
        {
          msgSize += GetIntSize(curr.Price - last.Price);
        }
        if (msg.HasQuantity)
        {
          msgSize += GetUIntSize(curr.Quantity);
        }
        // Every entry has a time delta regardless of the bitmap; integer division drops ticks
        // below TimePrecisionDivider.
        msgSize += GetIntSize(curr.Time.Subtract(last.Time).Ticks / MdUpdateOrBatchUpdate.TimePrecisionDivider);
        if (msg.HasUpdateAction)
        {
          msgSize += GetUIntSize((byte)curr.UpdateAction);
        }
        if (msg.HasPosition)
        {
          msgSize += GetUIntSize(curr.Position);
        }
        if (msg.HasBuyer)
        {
          msgSize += GetUIntSize(curr.Buyer);
        }
        if (msg.HasSeller)
        {
          msgSize += GetUIntSize(curr.Seller);
        }
        if (msg.HasUInt0)
        {
          msgSize += GetUIntSize(curr.UInt0);
        }
        if (msg.HasUInt1)
        {
          msgSize += GetUIntSize(curr.UInt1);
        }
        last = curr;
      }

      if (bytes.Length - pos < msgSize + GetUIntSize(msgSize))
      {
        ArrayUtils.Resize(ref bytes, (int)(msgSize + pos + GetUIntSize(msgSize)));
      }

      SetUint(msgSize, ref bytes, ref pos);
      SetUint((uint)MdMsgType.MdUpdate, ref bytes, ref pos);
      SetUint(msg.ReqId, ref bytes, ref pos);
      SetUint((uint)msg.Type, ref bytes, ref pos);
      msg.Bitmap.Write(ref bytes, ref pos);
      SetUint(cnt, ref bytes, ref pos);

      last = lastEntry;
      for (var i = 0; i < cnt; ++i)
      {
        var curr = msg.Entries[i];
        if (msg.HasPrice)
        {
          SetInt(curr.Price - last.Price, ref bytes, ref pos);
        }
        if (msg.HasQuantity)
        {
          SetUint(curr.Quantity, ref bytes, ref pos);
        }
        SetInt(curr.Time.Subtract(last.Time).Ticks / MdUpdateOrBatchUpdate.TimePrecisionDivider, ref bytes, ref pos);
        if (msg.HasUpdateAction)
        {
          SetUint((byte)curr.UpdateAction, ref bytes, ref pos);
        }
        if (msg.HasPosition)
        {
          SetUint(curr.Position, ref bytes, ref pos);
        }
        if (msg.HasBuyer)
        {
          SetUint(curr.Buyer, ref bytes, ref pos);
        }
        if (msg.HasSeller)
        {
          SetUint(curr.Seller, ref bytes, ref pos);
        }
        if (msg.HasUInt0)
        {
          SetUint(curr.UInt0, ref bytes, ref pos);
        }
        if (msg.HasUInt1)
        {
          SetUint(curr.UInt1, ref bytes, ref pos);
        }
        last = curr;
      }
    }


    /// <summary>
    /// Sets the security-info base directly and passes other types to the base serializer; update
    /// bases are not touched because Serialize already stores them.
    /// </summary>
    public override void SetLastSent(IMessage message)
    {
      switch (message.MsgType)
      {
        case (MsgType)MdMsgType.SecurityInfo:
          {
            _lastSecurityInfo = (SecurityInfo)message;
            break;
          }
        default:
          {
            base.SetLastSent(message);
            break;
          }
      }
    }

    /// <summary>
    /// After this, the next security info is sent in full, and the next update for each request id
    /// is delta-encoded from a default entry.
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
  }
}
