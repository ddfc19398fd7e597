/*
 * Encodes internal messages into a growable byte buffer. RobotOrder and RobotSentOrder are sent as
 * per-field differences, and every other message type is handed to the base MdSerializer. The
 * overriding Serialize dispatches on MsgType and picks a baseline from a cache keyed by ObjId (for
 * RobotSentOrder, optionally the last one sent of any ObjId). It then calls a typed overload that
 * first sums the bytes of the changed fields while setting bits in a VarBitmap, then grows the
 * buffer and writes only those fields in the same order. Baselines enter the caches only through
 * SetLastSent and its helpers, and Reset empties them; both caches are guarded by locks on the
 * dictionaries themselves.
 */
using System;
using System.Collections.Generic;

namespace LorraLin.ClientServer.EFFix.Binary
{
    using Common.Utils;

    using IxnoZa.Structures;

    using LorraLin.ClientServer.Binary;
    using LorraLin.ClientServer.Binary.MD;
    using LorraLin.ClientServer.Binary.Messages;
    using LorraLin.ClientServer.EFFix.Binary.Messages;
    using LorraLin.Logging;


    /// <summary>
    /// Serializer for the Int message family, layered on MdSerializer. It keeps the last recorded
    /// RobotOrder and RobotSentOrder per ObjId so each new message is written as a difference from
    /// its predecessor.
    /// </summary>
    public class IntSerializer : MdSerializer
    {
        public IntSerializer()
        {
        }

        /// <summary>
        /// Returns the _robotOrders dictionary, the same object the RobotOrder branch of Serialize
        /// and Reset lock on, so outside code can take that lock before touching the cache.
        /// </summary>
        public object RobotSentOrdersSyncRoot
        {
            get { return this._robotOrders; }
        }

        /// <summary>
        /// Outbound<b/>
        /// Some objects are reused, so the serializer sometimes detects that messages are
        /// identical because they are the same reference, so it replaces the supplied message
        /// with a clone. At least this code should detect it.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="bytes"></param>
        /// <param name="pos"></param>
        public override void Serialize(
            IMessage message, ref byte[] bytes, ref int pos)
        {
        
            // A null message is rejected before the type switch, which would otherwise dereference
            // it. The exception raised is NullReferenceException rather than an argument
            // exception.
            if (message == null)
            {
                throw new NullReferenceException(
                    "Can't serialize null Binary Message");
            }
            // MsgType is reinterpreted as IntMsgType. Only three values get special handling here;
            // every other value falls through to the base serializer unchanged.
            IntMsgType t = (IntMsgType) message.MsgType;
            switch (t)
            {
                case (IntMsgType.RobotOrder):
                    RobotOrder msg = (RobotOrder) message;
                    // The dictionary doubles as the lock object, so looking up the baseline,
                    // serializing and merging legs cannot interleave with Reset or another
                    // RobotOrder send.
                    lock (this._robotOrders)
                    {
                        // The baseline is the RobotOrder last recorded for this ObjId. When none
                        // exists, a default RobotOrder stands in, so every field differing from
                        // its default value gets sent.
                        RobotOrder prev =
                            this._robotOrders.Get(msg.ObjId);
                        if (prev == null)
                        {
                            prev = new RobotOrder();
                        }

                        // Writes the diff of msg against the baseline into bytes, advancing pos
                        // past what was written.
                        Serialize(msg, prev, ref bytes, ref pos);
                        if (prev != null)
                        {
                            // After writing, every baseline leg whose LegIndex is absent from msg
                            // is appended to msg.Legs. Example: baseline legs 0,1,2 and msg legs
                            // 0,2 leave msg with legs 0,2,1. This mutates the caller's message, so
                            // a later SetLastSent records a baseline that still holds every leg
                            // seen so far for the ObjId.
                            for (int i = 0; i < prev.Legs.Count; i++)
                            {
                                bool found = false;
                                RobotOrderLeg leg = prev.Legs[i];
                                for (int j = 0; j < msg.Legs.Count; j++)
                                {
                                    if (msg.Legs[j].LegIndex == leg.LegIndex)
                                    {
                                        found = true;
                                        break;
                                    }
                                }

                                if (!found)
                                {
                                    msg.Legs.Add(leg);
                                }
                            }
                        }

                        prev = msg;
                    }

                    break;
                // RobotSentOrder is diffed like RobotOrder, but the baseline can come from the
                // per-ObjId cache or from the overall last one sent.
                case (IntMsgType.RobotSentOrder):
                    RobotSentOrder sOrder = (RobotSentOrder) message;
                    lock (this._robotSentOrders)
                    {
                        RobotSentOrder prevOrder;
                        // With per-ObjId encoding on (the field's initial value), the baseline is
                        // the last RobotSentOrder recorded for the same ObjId. With it off, the
                        // baseline is whichever RobotSentOrder was recorded most recently, for any
                        // ObjId.
                        if (this._difEncRobotSentOrderByObjId)
                        {
                            prevOrder = this._robotSentOrders.Get(
                                sOrder.ObjId);
                        }
                        else
                        {
                            prevOrder = this._lastRobotSentOrder;
                        }

                        // A missing baseline becomes a default RobotSentOrder, so the first
                        // message for an ObjId carries every field that differs from its defaults.
                        if (prevOrder == null)
                        {
                            prevOrder = new RobotSentOrder();
                        }
                        else if (message == prevOrder)
                        {
                            // If somebody sends the same reference in two
                            // times in a row
                            Log.Error(
                                "RobotSentOrder message object is being reused in two consecutive sends: {0}",
                                message);
                            // The caller passed the very object already stored as the baseline, so
                            // every comparison would see one object on both sides. The baseline is
                            // swapped for a fresh RobotSentOrder filled by CopyDiffFields from it,
                            // and the diff then runs against that separate instance.
                            RobotSentOrder tmp = new RobotSentOrder();
                            tmp.CopyDiffFields(prevOrder);
                            prevOrder = tmp;
                        }

                        // Runs inside the lock so the baseline cannot be cleared or replaced
                        // mid-write.
                        Serialize(sOrder, prevOrder, ref bytes, ref pos);
                    }

                    break;
                case (IntMsgType.EfFixBinaryContainer):
                    EfFixBinaryContainer efFbc =
                        (EfFixBinaryContainer) message;
                    // The container carries pre-encoded bytes and keeps no baseline, so it is
                    // written in full each time.
                    Serialize(efFbc, ref bytes, ref pos);
                    break;

                default:
                    // Any type this class does not special-case, including ones unrelated to the
                    // Int family, is encoded by MdSerializer.
                    base.Serialize(message, ref bytes, ref pos);
                    break;
            }
        }

        /// <summary>
        /// Writes an EfFixBinaryContainer as a varint length, its message type code, and then
        /// EfFixBytes through String.SetBytes. Nothing is compared with earlier messages, so every
        /// call emits the whole payload.
        /// </summary>
        public void Serialize(
            EfFixBinaryContainer msg,
            ref byte[] bytes,
            ref int pos)
        {

            MsgType msgType = (MsgType) msg.MsgType;
            // The sum covers the type code's varint, the payload bytes, and a varint sized from
            // the payload length. The varint that carries totalSize is written in front of them
            // and is not part of the sum.
            uint totalSize =
                VarInt.GetUIntSize((uint) msgType) +
                (uint) msg.EfFixBytes.Length +
                VarInt.GetUIntSize(msg.EfFixBytes.Length);

            // The buffer grows only when the room left after pos is smaller than totalSize. Resize
            // is then given pos plus totalSize as the new length.
            if (bytes.Length - pos < totalSize)
            {
                ArrayUtils.Resize(ref bytes, (int) (totalSize + pos));
            }

            // length includes itself MsgType and the data
            VarInt.SetUint(totalSize, ref bytes, ref pos);
            // type
            VarInt.SetUint((uint) msgType, ref bytes, ref pos);
            // actual data
            String.SetBytes(msg.EfFixBytes, ref bytes, ref pos);
        }

        /// <summary>
        /// Diff-encodes msg against lastMsg in two passes that must stay in lockstep. The first
        /// pass sums the bytes of each changed field and sets its bitmap bit; the second writes
        /// exactly those fields in the same order. The layout is a size prefix, the constant 641 in
        /// the type slot, ObjId, the order bitmap, the changed order fields, a leg count, then each
        /// changed leg. lastMsg and both Legs lists must be non-null; the IMessage overload
        /// supplies a default baseline when there is none.
        /// </summary>
        public void Serialize(
            RobotOrder msg,
            RobotOrder lastMsg,
            ref byte[] bytes,
            ref int pos)
        {
            // An ObjId of uint.MaxValue or a VirtualOrderId of long.MinValue is treated as unset.
            // Such a message is rejected before anything is written, leaving bytes and pos
            // untouched.
            if (msg.ObjId == uint.MaxValue)
            {
                throw
                    new
                        ArgumentException(
                        "RobotOrder.ObjId must be supplied.");
            }

            if (msg.VirtualOrderId == long.MinValue)
            {
                throw
                    new
                        ArgumentException(
                        "RobotOrder.VirtualOrderId must be supplied.");
            }

            // reqSize accumulates everything after the size prefix: the type code, ObjId, changed
            // fields, legs and finally the bitmap.
            uint reqSize = 0;

            VarBitmap<RobotOrder.Field> bitmap =
                new VarBitmap<RobotOrder.Field>(3);
            reqSize += VarInt.GetUIntSize(641);
            reqSize += VarInt.GetUIntSize(msg.ObjId);

            // Each order field is counted only when it differs from the baseline. Strings are
            // compared with != and therefore by value, not by reference.
            if (msg.VirtualOrderId != lastMsg.VirtualOrderId)
            {
                reqSize += VarInt.GetIntSize(msg.VirtualOrderId);
                bitmap.SetBit(RobotOrder.Field.VirtualOrderId, true);
            }
            if (msg.RobotId != lastMsg.RobotId)
            {
                // A string costs its length plus one byte for the terminator that
                // SetAsciiStringNullTerm writes, which assumes one byte per character.
                reqSize += (uint) (msg.RobotId.Length + 1);
                bitmap.SetBit(RobotOrder.Field.RobotId, true);
            }
            if (msg.OrderId != lastMsg.OrderId)
            {
                reqSize += (uint) (msg.OrderId.Length + 1);
                bitmap.SetBit(RobotOrder.Field.OrderId, true);
            }
            if (msg.ClOrdId != lastMsg.ClOrdId)
            {
                reqSize += (uint) (msg.ClOrdId.Length + 1);
                bitmap.SetBit(RobotOrder.Field.ClOrdId, true);
            }
            if (msg.OrigClOrdId != lastMsg.OrigClOrdId)
            {
                reqSize += (uint) (msg.OrigClOrdId.Length + 1);
                bitmap.SetBit(RobotOrder.Field.OrigClOrdId, true);
            }
            if (msg.Priority != lastMsg.Priority)
            {
                reqSize += VarInt.GetIntSize(msg.Priority);
                bitmap.SetBit(RobotOrder.Field.Priority, true);
            }
            if (msg.SubPriority != lastMsg.SubPriority)
            {
                reqSize += VarInt.GetIntSize(msg.SubPriority);
                bitmap.SetBit(RobotOrder.Field.SubPriority, true);
            }
            if (msg.OrderSpeed != lastMsg.OrderSpeed)
            {
                reqSize += VarInt.GetUIntSize((int) msg.OrderSpeed);
                bitmap.SetBit(RobotOrder.Field.OrderSpeed, true);
            }
            // Enum fields are sized as their unsigned numeric values.
            if (msg.Status != lastMsg.Status)
            {
                reqSize += VarInt.GetUIntSize((uint) msg.Status);
                bitmap.SetBit(RobotOrder.Field.Status, true);
            }
            if (msg.Status2 != lastMsg.Status2)
            {
                reqSize += VarInt.GetUIntSize((uint) msg.Status2);
                bitmap.SetBit(RobotOrder.Field.Status2, true);
            }

            // These two flags carry no payload bytes: their value lives entirely in the bitmap
            // bit. They are set from msg on every call, whether or not they changed.
            bitmap.SetBit(
                RobotOrder.Field.OutOfPxLim,
                msg.OutOfPxLim);
            bitmap.SetBit(
                RobotOrder.Field.OutOfTakePxLim,
                msg.OutOfTakePxLim);

            // Collects only the legs that will be written, each with its bitmap and counted size,
            // so the write pass can emit them without re-sizing.
            List<LegData> legs = new List<LegData>(
                msg.Legs.Count);

            // The leg count is sized from msg.Legs.Count before the loop decides which legs are
            // skipped.
            reqSize += VarInt.GetUIntSize((uint) msg.Legs.Count);

            // Each leg of msg is matched to the baseline leg with the same LegIndex by linear
            // search, so the cost grows with the product of the two leg counts.
            for (int l = 0; l < msg.Legs.Count; l++)
            {
                RobotOrderLeg cur = msg.Legs[l];
                RobotOrderLeg last = null;
                for (int j = 0; j < lastMsg.Legs.Count; j++)
                {
                    if (cur.LegIndex == lastMsg.Legs[j].LegIndex)
                    {
                        last = lastMsg.Legs[j];
                        break;
                    }
                }

                // A leg new to the baseline is compared with a default RobotOrderLeg, so only its
                // non-default fields are flagged. A matched leg equal to its baseline under Equals
                // is skipped and sends no bytes at all.
                if (last == null)
                {
                    last = new RobotOrderLeg();
                }
                else
                {
                    if (cur.Equals(last))
                    {
                        continue;
                    }
                }

                // Each leg gets its own bitmap so a reader can tell which leg fields follow that
                // leg's index.
                VarBitmap<RobotOrder.LegField> legBitmap =
                    new VarBitmap<RobotOrder.LegField>(5);
                uint legSize = 0;

                // to be written onto the buffer at the end all the variable
                // step was completed
                LegData data = new LegData();
                // The bitmap is stored before any bits are set; it is the same object the checks
                // below fill in.
                data.Bitmap = legBitmap;
                data.Leg = cur;
                data.LastLeg = last;

                legs.Add(data);

                // LegIndex is always counted and written, because the reader needs it to find the
                // leg the changes apply to.
                legSize += VarInt.GetUIntSize(cur.LegIndex);

                if (cur.Symbol != last.Symbol)
                {
                    legSize += (uint) (cur.Symbol.Length + 1);
                    legBitmap.SetBit(RobotOrder.LegField.Symbol, true);
                }

                // A null StatusDescription is sized as an empty string.
                // AreEqualMatchingNullAndEmpty treats null and empty as equal, so changing between
                // them sends nothing.
                string statusDescription = cur.StatusDescription != null
                    ? cur.StatusDescription
                    : "";

                if (!StringUtils.AreEqualMatchingNullAndEmpty(statusDescription,
                    last.StatusDescription))
                {
                    legSize += (uint) (statusDescription.Length + 1);
                    legBitmap.SetBit(RobotOrder.LegField.StatusDescription, true);
                }

                // Times are sized as the signed millisecond offset from ReferenceDate that Convert
                // produces, the same value the write pass sends.
                if (cur.StatusTime != last.StatusTime)
                {
                    legSize += VarInt.GetIntSize(
                        Convert(cur.StatusTime));
                    legBitmap.SetBit(RobotOrder.LegField.StatusTime, true);
                }

                // IsShort, IsOutOfPx and IsOutOfTakePx are pure bitmap flags, set only when true
                // and never compared with the baseline. Because the bitmap starts fresh, a false
                // value simply leaves its bit clear.
                if (cur.IsShort)
                {
                    legBitmap.SetBit(
                        RobotOrder.LegField.IsShort,
                        true);
                }

                if (cur.IsOutOfPx)
                {
                    legBitmap.SetBit(
                        RobotOrder.LegField.IsOutOfPx,
                        true);
                }

                if (cur.IsOutOfTakePx)
                {
                    legBitmap.SetBit(
                        RobotOrder.LegField.IsOutOfTakePx,
                        true);
                }

                // Counters are unsigned varints, sent only when they differ from the baseline leg.
                if (cur.NumCanceledSentOrders != last.NumCanceledSentOrders)
                {
                    legSize += VarInt.GetUIntSize(cur.NumCanceledSentOrders);
                    legBitmap.SetBit(
                        RobotOrder.LegField.NumCanceledSentOrders,
                        true);
                }

                if (cur.NumExecutedSentOrders != last.NumExecutedSentOrders)
                {
                    legSize += VarInt.GetUIntSize(cur.NumExecutedSentOrders);
                    legBitmap.SetBit(
                        RobotOrder.LegField.NumExecutedSentOrders,
                        true);
                }

                if (cur.NumOverrunSentOrders != last.NumOverrunSentOrders)
                {
                    legSize += VarInt.GetUIntSize(cur.NumOverrunSentOrders);
                    legBitmap.SetBit(
                        RobotOrder.LegField.NumOverrunSentOrders,
                        true);
                }

                if (cur.NumRejectedSentOrders != last.NumRejectedSentOrders)
                {
                    legSize += VarInt.GetUIntSize(cur.NumRejectedSentOrders);
                    legBitmap.SetBit(
                        RobotOrder.LegField.NumRejectedSentOrders,
                        true);
                }

                if (cur.NumReplacedSentOrders != last.NumReplacedSentOrders)
                {
                    legSize += VarInt.GetUIntSize(cur.NumReplacedSentOrders);
                    legBitmap.SetBit(
                        RobotOrder.LegField.NumReplacedSentOrders,
                        true);
                }

                if (cur.TradingPhase != last.TradingPhase)
                {
                    legSize += VarInt.GetUIntSize((int) cur.TradingPhase);
                    legBitmap.SetBit(RobotOrder.LegField.TradingPhase, true);
                }

                if (cur.SecurityStatus != last.SecurityStatus)
                {
                    legSize += VarInt.GetUIntSize((int) cur.SecurityStatus);
                    legBitmap.SetBit(
                        RobotOrder.LegField.SecurityStatus,
                        true);
                }

                if (cur.SecurityGroupStatus != last.SecurityGroupStatus)
                {
                    legSize += VarInt.GetUIntSize((int) cur.SecurityGroupStatus);
                    legBitmap.SetBit(
                        RobotOrder.LegField.SecurityGroupStatus,
                        true);
                }

                if (cur.ConfCumQty != last.ConfCumQty)
                {
                    legSize += VarInt.GetUIntSize(cur.ConfCumQty);
                    legBitmap.SetBit(RobotOrder.LegField.ConfCumQty, true);
                }

                if (cur.SentCumQty != last.SentCumQty)
                {
                    legSize += VarInt.GetUIntSize(cur.SentCumQty);
                    legBitmap.SetBit(RobotOrder.LegField.SentCumQty, true);
                }

                // Decimal fields are sized with ZigZagDecimal; the write pass uses
                // ZigZagDecimal.Set for the same fields in the same order.
                if (cur.UsedCoef != last.UsedCoef)
                {
                    legSize += ZigZagDecimal.GetSize(cur.UsedCoef);
                    legBitmap.SetBit(RobotOrder.LegField.UsedCoef, true);
                }

                if (cur.ExecCoef != last.ExecCoef)
                {
                    legSize += ZigZagDecimal.GetSize(cur.ExecCoef);
                    legBitmap.SetBit(RobotOrder.LegField.ExecCoef, true);
                }

                if (cur.MarketCoef != last.MarketCoef)
                {
                    legSize += ZigZagDecimal.GetSize(cur.MarketCoef);
                    legBitmap.SetBit(
                        RobotOrder.LegField.MarketCoef,
                        true);
                }

                if (cur.MarketVega != last.MarketVega)
                {
                    legSize += ZigZagDecimal.GetSize(cur.MarketVega);
                    legBitmap.SetBit(RobotOrder.LegField.MarketVega, true);
                }

                if (cur.ExecVega != last.ExecVega)
                {
                    legSize += ZigZagDecimal.GetSize(cur.ExecVega);
                    legBitmap.SetBit(RobotOrder.LegField.ExecVega, true);
                }

                if (cur.MarketQty != last.MarketQty)
                {
                    legSize += VarInt.GetUIntSize(cur.MarketQty);
                    legBitmap.SetBit(RobotOrder.LegField.MarketQty, true);
                }

                if (cur.ResetMarketQty != last.ResetMarketQty)
                {
                    legSize += VarInt.GetUIntSize(cur.ResetMarketQty);
                    legBitmap.SetBit(RobotOrder.LegField.ResetMarketQty, true);
                }

                if (cur.IgnoredMarketQty != last.IgnoredMarketQty)
                {
                    legSize += VarInt.GetUIntSize(cur.IgnoredMarketQty);
                    legBitmap.SetBit(RobotOrder.LegField.IgnoredMarketQty, true);
                }

                if (cur.BestCounterOfferValue != last.BestCounterOfferValue)
                {
                    legSize += ZigZagDecimal.GetSize(cur.BestCounterOfferValue);
                    legBitmap.SetBit(RobotOrder.LegField.BestCounterOfferValue, true);
                }

                if (cur.LastPx != last.LastPx)
                {
                    legSize += ZigZagDecimal.GetSize(cur.LastPx);
                    legBitmap.SetBit(RobotOrder.LegField.LastPx, true);
                }

                if (cur.InputPx != last.InputPx)
                {
                    legSize += ZigZagDecimal.GetSize(cur.InputPx);
                    legBitmap.SetBit(RobotOrder.LegField.InputPx, true);
                }

                if (cur.AvgPx != last.AvgPx)
                {
                    legSize += ZigZagDecimal.GetSize(cur.AvgPx);
                    legBitmap.SetBit(RobotOrder.LegField.AvgPx, true);
                }

                if (cur.CashQtyLim != last.CashQtyLim)
                {
                    legSize += ZigZagDecimal.GetSize(cur.CashQtyLim);
                    legBitmap.SetBit(RobotOrder.LegField.CashQtyLim, true);
                }

                // Qty is a signed varint, unlike the unsigned quantity counters above.
                if (cur.Qty != last.Qty)
                {
                    legSize += VarInt.GetIntSize(cur.Qty);
                    legBitmap.SetBit(RobotOrder.LegField.Qty, true);
                }

                if (cur.ShortVol != last.ShortVol)
                {
                    legSize += ZigZagDecimal.GetSize(cur.ShortVol);
                    legBitmap.SetBit(RobotOrder.LegField.ShortVol, true);
                }

                if (cur.ShortPx != last.ShortPx)
                {
                    legSize += ZigZagDecimal.GetSize(cur.ShortPx);
                    legBitmap.SetBit(RobotOrder.LegField.ShortPx, true);
                }

                if (cur.VwapVariable != last.VwapVariable)
                {
                    legSize += ZigZagDecimal.GetSize(cur.VwapVariable);
                    legBitmap.SetBit(RobotOrder.LegField.VwapVariable, true);
                }

                // VwapPeriod and VwapDay are sized after a cast to decimal, to match the
                // ZigZagDecimal encoding used when writing.
                if (cur.VwapPeriod != last.VwapPeriod)
                {
                    legSize += ZigZagDecimal.GetSize((decimal)cur.VwapPeriod);
                    legBitmap.SetBit(RobotOrder.LegField.VwapPeriod, true);
                }

                if (cur.VwapDay != last.VwapDay)
                {
                    legSize += ZigZagDecimal.GetSize((decimal)cur.VwapDay);
                    legBitmap.SetBit(RobotOrder.LegField.VwapDay, true);
                }

                if (cur.Side != last.Side)
                {
                    legSize += VarInt.GetUIntSize((uint) cur.Side);
                    legBitmap.SetBit(RobotOrder.LegField.Side, true);
                }

                if (cur.SendingTime != last.SendingTime)
                {
                    legSize += VarInt.GetIntSize(
                        Convert(cur.SendingTime));
                    legBitmap.SetBit(RobotOrder.LegField.SendingTime, true);
                }
                // Past statuses are sent in full whenever any of the three lists is non-empty;
                // they are not diffed against the baseline leg. Each list is preceded by its
                // count, and with all three empty no bit is set and no bytes are sent.
                if (cur.PastStatusTimes.Count != 0
                    || cur.PastStatusDescriptions.Count != 0
                    || cur.PastOrderStatus.Count != 0)
                {
                    legBitmap.SetBit(RobotOrder.LegField.PastStatuses, true);

                    DateTime refDate = RobotOrder.ReferenceDate;
                    // Times go as millisecond deltas, the first from ReferenceDate and each later
                    // one from the one before. Example: times at ReferenceDate plus 1000 ms and
                    // plus 1500 ms are sent as 1000 and 500. A list out of time order yields
                    // negative deltas, which signed varints can hold.
                    long prevTimestamp = refDate.Ticks / TimeSpan.TicksPerMillisecond;
                    string prevString = "";
                    legSize += VarInt.GetUIntSize(cur.PastStatusTimes.Count);
                    foreach(var ts in cur.PastStatusTimes)
                    {
                        long timestamp = ts.Ticks / TimeSpan.TicksPerMillisecond;
                        legSize += VarInt.GetIntSize(timestamp - prevTimestamp);
                        prevTimestamp = timestamp;
                    }

                    legSize += VarInt.GetUIntSize(cur.PastStatusDescriptions.Count);
                    // Each description is encoded relative to the previous one in the list,
                    // starting from the empty string, through the TrimLast helper. The write pass
                    // feeds the same pairs to the matching setter, so sizes and bytes agree.
                    foreach (var phrase in cur.PastStatusDescriptions)
                    {
                        legSize += String.GetAsciiStringNullTermTrimLastSize(phrase, prevString);
                        prevString = phrase;
                    }

                    legSize += VarInt.GetUIntSize(cur.PastOrderStatus.Count);
                    foreach (var status in cur.PastOrderStatus)
                    {
                        // Each past status is sent as its unsigned numeric value, in list order.
                        legSize += VarInt.GetUIntSize((uint)status);
                    }
                }

                if (cur.ExecCoefOnTake != last.ExecCoefOnTake)
                {
                    legSize += ZigZagDecimal.GetSize(cur.ExecCoefOnTake);
                    legBitmap.SetBit(RobotOrder.LegField.ExecCoefOnTake, true);
                }

                if (cur.ExecCoefOnInc != last.ExecCoefOnInc)
                {
                    legSize += ZigZagDecimal.GetSize(cur.ExecCoefOnInc);
                    legBitmap.SetBit(RobotOrder.LegField.ExecCoefOnImc, true);
                }

                // The leg bitmap's size is known only after every bit is set, so it is added last.
                // LegSize covers LegIndex, bitmap and fields; reqSize also adds the varint that
                // will carry LegSize.
                legSize += legBitmap.GetWriteSize();

                data.LegSize = legSize;
                reqSize += legSize + VarInt.GetUIntSize(legSize);
            }

            // Likewise the order bitmap size is added only after all order and leg bits are final.
            reqSize += bitmap.GetWriteSize();
            // The size prefix is written in front of the reqSize bytes, so its own varint width is
            // added to the resize target.
            int headerSize = (int) VarInt.GetUIntSize(reqSize);
            if (bytes.Length - pos < reqSize)
            {
                ArrayUtils.Resize(
                    ref bytes,
                    ((int) reqSize + pos + headerSize));
            }

            VarInt.SetUint(reqSize, ref bytes, ref pos, 0);

            // Type code written right after the size prefix, before ObjId.
            VarInt.SetUint(641, ref bytes, ref pos, 0);

            // ObjId is always written; it identifies the order the reader applies the diff to.
            VarInt.SetUint(msg.ObjId, ref bytes, ref pos);

            // The bitmap precedes the fields it describes so the reader knows which of them
            // follow.
            bitmap.Write(ref bytes, ref pos);

            // From here on, the write pass repeats the sizing comparisons in the same order.
            // Adding, removing or reordering a field needs the same change in both passes, or the
            // written length will not match reqSize.
            if (msg.VirtualOrderId != lastMsg.VirtualOrderId)
            {
                VarInt.SetInt(msg.VirtualOrderId, ref bytes, ref pos, 0);
            }
            if (msg.RobotId != lastMsg.RobotId)
            {
                String.SetAsciiStringNullTerm(
                    msg.RobotId,
                    ref bytes,
                    ref pos,
                    0);
            }
            if (msg.OrderId != lastMsg.OrderId)
            {
                String.SetAsciiStringNullTerm(
                    msg.OrderId,
                    ref bytes,
                    ref pos,
                    0);
            }
            if (msg.ClOrdId != lastMsg.ClOrdId)
            {
                String.SetAsciiStringNullTerm(
                    msg.ClOrdId,
                    ref bytes,
                    ref pos,
                    0);
            }
            if (msg.OrigClOrdId != lastMsg.OrigClOrdId)
            {
                String.SetAsciiStringNullTerm(
                    msg.OrigClOrdId,
                    ref bytes,
                    ref pos,
                    0);
            }
            if (msg.Priority != lastMsg.Priority)
            {
                VarInt.SetInt(msg.Priority, ref bytes, ref pos, 0);
            }
            if (msg.SubPriority != lastMsg.SubPriority)
            {
                VarInt.SetInt(msg.SubPriority, ref bytes, ref pos, 0);
            }

            if (msg.OrderSpeed != lastMsg.OrderSpeed)
            {
                VarInt.SetInt((int) msg.OrderSpeed, ref bytes, ref pos, 0);
            }
            if (msg.Status != lastMsg.Status)
            {
                VarInt.SetUint((uint) msg.Status, ref bytes, ref pos, 0);
            }
            if (msg.Status2 != lastMsg.Status2)
            {
                VarInt.SetUint((uint) msg.Status2, ref bytes, ref pos, 0);
            }

            // new we must write legs
            VarInt.SetUint(legs.Count, ref bytes, ref pos);

            // Only the legs collected during sizing are written. Each is prefixed by its LegSize,
            // so a reader can skip a whole leg.
            foreach (LegData leg in legs)
            {
                var cur = leg.Leg;
                var old = leg.LastLeg;
                VarBitmap legBitmap =
                    leg.Bitmap;

                VarInt.SetUint(leg.LegSize, ref bytes, ref pos);

                VarInt.SetUint(cur.LegIndex, ref bytes, ref pos);
                // The leg bitmap was filled during sizing and is written unchanged here.
                legBitmap.Write(ref bytes, ref pos);

                if (cur.Symbol != old.Symbol)
                {
                    String.SetAsciiStringNullTerm(
                        cur.Symbol,
                        ref bytes,
                        ref pos,
                        0);
                }

                if (!StringUtils.AreEqualMatchingNullAndEmpty(cur.StatusDescription,
                    old.StatusDescription))
                {
                    String.SetAsciiStringNullTerm(
                        cur.StatusDescription,
                        ref bytes,
                        ref pos,
                        0);
                }

                // Convert is called again here and yields the same millisecond value that was
                // sized earlier.
                if (cur.StatusTime != old.StatusTime)
                {
                    VarInt.SetInt(
                        Convert(cur.StatusTime),
                        ref bytes,
                        ref pos);
                }

                if (cur.NumCanceledSentOrders != old.NumCanceledSentOrders)
                {
                    VarInt.SetUint(
                        cur.NumCanceledSentOrders,
                        ref bytes,
                        ref pos);
                }

                if (cur.NumExecutedSentOrders != old.NumExecutedSentOrders)
                {
                    VarInt.SetUint(
                        cur.NumExecutedSentOrders,
                        ref bytes,
                        ref pos);
                }

                if (cur.NumOverrunSentOrders != old.NumOverrunSentOrders)
                {
                    VarInt.SetUint(
                        cur.NumOverrunSentOrders,
                        ref bytes,
                        ref pos);
                }

                if (cur.NumRejectedSentOrders != old.NumRejectedSentOrders)
                {
                    VarInt.SetUint(
                        cur.NumRejectedSentOrders,
                        ref bytes,
                        ref pos);
                }

                if (cur.NumReplacedSentOrders != old.NumReplacedSentOrders)
                {
                    VarInt.SetUint(
                        cur.NumReplacedSentOrders,
                        ref bytes,
                        ref pos);
                }

                if (cur.TradingPhase != old.TradingPhase)
                {
                    VarInt.SetUint(
                        (int) cur.TradingPhase,
                        ref bytes,
                        ref pos);
                }

                if (cur.SecurityStatus != old.SecurityStatus)
                {
                    VarInt.SetUint((int) cur.SecurityStatus,
                                          ref bytes,
                                          ref pos);
                }

                if (cur.SecurityGroupStatus != old.SecurityGroupStatus)
                {
                    VarInt.SetUint((int) cur.SecurityGroupStatus,
                                          ref bytes,
                                          ref pos);
                }

                if (cur.ConfCumQty != old.ConfCumQty)
                {
                    VarInt.SetUint(cur.ConfCumQty,ref bytes, ref pos);
                }

                if (cur.SentCumQty != old.SentCumQty)
                {
                    VarInt.SetUint(cur.SentCumQty, ref bytes, ref pos);
                }

                if (cur.UsedCoef != old.UsedCoef)
                {
                    ZigZagDecimal.Set(cur.UsedCoef, ref bytes, ref pos, 0);
                }

                if (cur.ExecCoef != old.ExecCoef)
                {
                    ZigZagDecimal.Set(cur.ExecCoef, ref bytes, ref pos, 0);
                }

                if (cur.MarketCoef != old.MarketCoef)
                {
                    ZigZagDecimal.Set(cur.MarketCoef, ref bytes, ref pos, 0);
                }

                if (cur.MarketVega != old.MarketVega)
                {
                    ZigZagDecimal.Set(cur.MarketVega, ref bytes, ref pos, 0);
                }

                if (cur.ExecVega != old.ExecVega)
                {
                    ZigZagDecimal.Set(cur.ExecVega, ref bytes, ref pos, 0);
                }

                if (cur.MarketQty != old.MarketQty)
                {
                    VarInt.SetUint(cur.MarketQty, ref bytes, ref pos);
                }

                if (cur.ResetMarketQty != old.ResetMarketQty)
                {
                    VarInt.SetUint(cur.ResetMarketQty, ref bytes, ref pos);
                }

                if (cur.IgnoredMarketQty != old.IgnoredMarketQty)
                {
                    VarInt.SetUint(cur.IgnoredMarketQty, ref bytes, ref pos);
                }

                if (cur.BestCounterOfferValue != old.BestCounterOfferValue)
                {
                    ZigZagDecimal.Set(cur.BestCounterOfferValue, ref bytes, ref pos);
                }

                if (cur.LastPx != old.LastPx)
                {
                    ZigZagDecimal.Set(cur.LastPx, ref bytes, ref pos);
                }

                if (cur.InputPx != old.InputPx)
                {
                    ZigZagDecimal.Set(cur.InputPx, ref bytes, ref pos);
                }

                if (cur.AvgPx != old.AvgPx)
                {
                    ZigZagDecimal.Set(cur.AvgPx, ref bytes, ref pos);
                }

                if (cur.CashQtyLim != old.CashQtyLim)
                {
                    ZigZagDecimal.Set(cur.CashQtyLim, ref bytes, ref pos);
                }

                if (cur.Qty != old.Qty)
                {
                    VarInt.SetInt(cur.Qty, ref bytes, ref pos);
                }

                if (cur.ShortVol != old.ShortVol)
                {
                    ZigZagDecimal.Set(cur.ShortVol, ref bytes, ref pos);
                }

                if (cur.ShortPx != old.ShortPx)
                {
                    ZigZagDecimal.Set(cur.ShortPx, ref bytes, ref pos);
                }

                if (cur.VwapVariable != old.VwapVariable)
                {
                    ZigZagDecimal.Set(
                        cur.VwapVariable,
                        ref bytes,
                        ref pos);
                }

                if (cur.VwapPeriod != old.VwapPeriod)
                {
                    ZigZagDecimal.Set(
                        cur.VwapPeriod,
                        ref bytes,
                        ref pos);
                }

                if (cur.VwapDay != old.VwapDay)
                {
                    ZigZagDecimal.Set(
                        cur.VwapDay,
                        ref bytes,
                        ref pos);
                }

                if (cur.Side != old.Side)
                {
                    VarInt.SetUint((uint) cur.Side, ref bytes, ref pos);
                }

                if (cur.SendingTime != old.SendingTime)
                {
                    VarInt.SetInt(
                        Convert(cur.SendingTime),
                        ref bytes,
                        ref pos);
                }
                // Same condition as in sizing, so the PastStatuses bit and this block always
                // agree.
                if (cur.PastStatusTimes.Count != 0
                    || cur.PastStatusDescriptions.Count != 0 
                    || cur.PastOrderStatus.Count != 0)
                {
                    DateTime refDate = RobotOrder.ReferenceDate;
                    long prevTimestamp = refDate.Ticks / TimeSpan.TicksPerMillisecond;
                    string prevString = "";
                    // Each count comes before its list, in the same order of times, descriptions
                    // and statuses that sizing assumed.
                    VarInt.SetUint(cur.PastStatusTimes.Count, ref bytes, ref pos, 0);
                    foreach (var ts in cur.PastStatusTimes)
                    {
                        long timestamp = ts.Ticks / TimeSpan.TicksPerMillisecond;
                        VarInt.SetInt(timestamp - prevTimestamp, ref bytes, ref pos);
                        prevTimestamp = timestamp;
                    }

                    VarInt.SetUint(cur.PastStatusDescriptions.Count, ref bytes, ref pos, 0);
                    foreach (var phrase in cur.PastStatusDescriptions)
                    {
                        String.SetAsciiStringNullTermTrimLast(phrase, prevString, ref bytes, ref pos, 0);
                        prevString = phrase;
                    }

                    VarInt.SetUint(cur.PastOrderStatus.Count, ref bytes, ref pos, 0);
                    foreach (var status in cur.PastOrderStatus)
                    {
                        VarInt.SetUint((uint)status, ref bytes, ref pos);
                    }
                }

                if (cur.ExecCoefOnTake != old.ExecCoefOnTake)
                {
                    ZigZagDecimal.Set(
                        cur.ExecCoefOnTake,
                        ref bytes,
                        ref pos,
                        0);
                }

                if (cur.ExecCoefOnInc != old.ExecCoefOnInc)
                {
                    ZigZagDecimal.Set(
                        cur.ExecCoefOnInc,
                        ref bytes,
                        ref pos,
                        0);
                }
            }
        }

        private RobotOrder _lastRobotOrder;
        /// <summary>
        /// Most recently recorded RobotSentOrder of any ObjId; it is the baseline when per-ObjId
        /// encoding is off.
        /// </summary>
        private RobotSentOrder _lastRobotSentOrder;

        /// <summary>
        /// Chooses the RobotSentOrder baseline source; it starts true, meaning per-ObjId baselines.
        /// </summary>
        private bool _difEncRobotSentOrderByObjId = true;

        /// <summary>
        /// Supplies TransactTimePreision, the divisor that CheckSumTimeSize applies to tick
        /// differences.
        /// </summary>
        private IntSerializerDeserializerSettings _settings =
            new IntSerializerDeserializerSettings();

        /// <summary>
        /// Last recorded RobotOrder per ObjId; read by Serialize, written by SetLastRobotOrderSent,
        /// cleared by Reset.
        /// </summary>
        private Dictionary<uint, RobotOrder> _robotOrders =
            new Dictionary<uint, RobotOrder>();

        /// <summary>
        /// Last recorded RobotSentOrder per ObjId; it is also the lock guarding the encoding mode
        /// flag.
        /// </summary>
        private Dictionary<uint, RobotSentOrder> _robotSentOrders =
            new Dictionary<uint, RobotSentOrder>();

        /// <summary>
        /// Outbound
        /// </summary>
        public void Serialize(
            RobotSentOrder msg,
            RobotSentOrder lastMsg,
            ref byte[] bytes,
            ref int pos)
        {
            // Same two-pass diff scheme as the RobotOrder overload, with the constant 642 in the
            // type slot and no legs. An ObjId of uint.MaxValue or a RealOrderId of long.MinValue
            // counts as unset and throws before anything is written.
            if (msg.ObjId == uint.MaxValue)
            {
                throw
                    new
                        ArgumentException(
                        "RobotSentOrder.ObjId must be supplied.");
            }

            if (msg.RealOrderId == long.MinValue)
            {
                throw
                    new
                        ArgumentException(
                        "RobotSentOrder.VirtualOrderId must be supplied.");
            }

            uint reqSize = 0;

            // Field bitmap for RobotSentOrder; bits are set as changed fields are found, and the
            // bitmap is written after ObjId.
            VarBitmap<RobotSentOrder.Field> bitmap =
                new VarBitmap<RobotSentOrder.Field>(5);
            reqSize += VarInt.GetUIntSize(642);
            reqSize += VarInt.GetUIntSize(msg.ObjId);


            // Each field below is counted only when it differs from lastMsg. The write pass tests
            // the same conditions in the same order.
            if (msg.RealOrderId != lastMsg.RealOrderId)
            {
                reqSize += VarInt.GetIntSize(msg.RealOrderId);
                bitmap.SetBit(RobotSentOrder.Field.RealOrderId, true);
            }
            if (msg.VirtualOrderId != lastMsg.VirtualOrderId)
            {
                reqSize += VarInt.GetIntSize(msg.VirtualOrderId);
                bitmap.SetBit(RobotSentOrder.Field.VirtualOrderId, true);
            }
            if (msg.OrigVirtualOrderId != lastMsg.OrigVirtualOrderId)
            {
                reqSize += VarInt.GetIntSize(msg.OrigVirtualOrderId);
                bitmap.SetBit(RobotSentOrder.Field.OrigVirtualOrderId, true);
            }
            if (msg.LegIndex != lastMsg.LegIndex)
            {
                reqSize += VarInt.GetUIntSize((int) msg.LegIndex);
                bitmap.SetBit(RobotSentOrder.Field.LegIndex, true);
            }
            // Most strings are sized whole with GetAsciiStringNullTermSize. OrderId, LastExecId,
            // ClOrdID and OrigClOrdID instead use the TrimLast variant against the baseline value,
            // and the write pass pairs them the same way.
            if (msg.Symbol != lastMsg.Symbol)
            {
                reqSize += String.GetAsciiStringNullTermSize(msg.Symbol);
                bitmap.SetBit(RobotSentOrder.Field.Symbol, true);
            }
            if (msg.Price != lastMsg.Price)
            {
                reqSize += ZigZagDecimal.GetSize(msg.Price);
                bitmap.SetBit(RobotSentOrder.Field.Price, true);
            }
            if (msg.PrevPrice != lastMsg.PrevPrice)
            {
                reqSize += ZigZagDecimal.GetSize(msg.PrevPrice);
                bitmap.SetBit(RobotSentOrder.Field.PrevPrice, true);
            }
            if (msg.AvgPx != lastMsg.AvgPx)
            {
                reqSize += ZigZagDecimal.GetSize(msg.AvgPx);
                bitmap.SetBit(RobotSentOrder.Field.AvgPx, true);
            }
            if (msg.Side != lastMsg.Side)
            {
                reqSize += VarInt.GetUIntSize((uint) msg.Side);
                bitmap.SetBit(RobotSentOrder.Field.Side, true);
            }

            // TransactTime goes through CheckSumTimeSize, which sets the bit itself and puts the
            // scaled difference in transactTimeDiff. The write pass keys on that diff being
            // non-zero, not on the raw comparison.
            long transactTimeDiff;
            var checkSumTimeExtraSize = CheckSumTimeSize(
                bitmap,
                RobotSentOrder.Field.TransactTime,
                msg.TransactTime,
                lastMsg.TransactTime,
                out transactTimeDiff);

            reqSize += checkSumTimeExtraSize;

            // Latencies are sent as raw ticks, not as differences, and TimeSpan.MinValue is sent
            // as -1. The long.MinValue start value only satisfies definite assignment; writing
            // repeats the same inequality test, so it is never written.
            long latencyDiff = long.MinValue;
            long latency2Diff = long.MinValue;
            if ((msg.Latency != lastMsg.Latency))
            {
                if (msg.Latency != TimeSpan.MinValue)
                {
                    latencyDiff = msg.Latency.Ticks;
                }
                else
                {
                    latencyDiff = -1;
                }
               
                reqSize += VarInt.GetIntSize(latencyDiff);
                bitmap.SetBit(RobotSentOrder.Field.Latency, true);
            }

            if ((msg.Latency2 != lastMsg.Latency2))
            {
                if (msg.Latency2 != TimeSpan.MinValue)
                {
                    latency2Diff = msg.Latency2.Ticks;
                }
                else
                {
                    latency2Diff = -1;
                }
                
                reqSize += VarInt.GetIntSize(latency2Diff);
                bitmap.SetBit(RobotSentOrder.Field.Latency2, true);
            }

            // Quantities and position are signed varints sent whole when changed.
            if ((msg.Qty != lastMsg.Qty))
            {
                reqSize += VarInt.GetIntSize(msg.Qty);
                bitmap.SetBit(RobotSentOrder.Field.Qty, true);
            }

            if ((msg.PrevQty != lastMsg.PrevQty) )
            {
                reqSize += VarInt.GetIntSize(msg.PrevQty);
                bitmap.SetBit(RobotSentOrder.Field.PrevQty, true);
            }

            if (msg.CumQty != lastMsg.CumQty)
            {
                reqSize += VarInt.GetIntSize(msg.CumQty);
                bitmap.SetBit(RobotSentOrder.Field.CumQty, true);
            }
            if (msg.MaxShow != lastMsg.MaxShow)
            {
                reqSize += VarInt.GetIntSize(msg.MaxShow);
                bitmap.SetBit(RobotSentOrder.Field.MaxShow, true);
            }
            if (msg.Position != lastMsg.Position)
            {
                reqSize += VarInt.GetIntSize(msg.Position);
                bitmap.SetBit(RobotSentOrder.Field.Position, true);
            }
            if (msg.RobotId != lastMsg.RobotId)
            {
                reqSize += String.GetAsciiStringNullTermSize(msg.RobotId);
                bitmap.SetBit(RobotSentOrder.Field.RobotId, true);
            }
            if (msg.OrderId != lastMsg.OrderId)
            {
                reqSize += String.GetAsciiStringNullTermTrimLastSize(
                    msg.OrderId, 
                    lastMsg.OrderId);
                bitmap.SetBit(RobotSentOrder.Field.OrderId, true);
            }
            if (msg.CrossId != lastMsg.CrossId)
            {
                reqSize += String.GetAsciiStringNullTermSize(msg.CrossId);
                bitmap.SetBit(RobotSentOrder.Field.CrossId, true);
            }
            if (msg.SenderCompId != lastMsg.SenderCompId)
            {
                reqSize += String.GetAsciiStringNullTermSize(msg.SenderCompId);
                bitmap.SetBit(RobotSentOrder.Field.SenderCompId, true);
            }
            if (msg.TargetCompId != lastMsg.TargetCompId)
            {
                reqSize += String.GetAsciiStringNullTermSize(msg.TargetCompId);
                bitmap.SetBit(RobotSentOrder.Field.TargetCompId, true);
            }
            if (msg.LastExecId != lastMsg.LastExecId)
            {
                reqSize += String.GetAsciiStringNullTermTrimLastSize(msg.LastExecId, lastMsg.LastExecId);
                bitmap.SetBit(RobotSentOrder.Field.ExecId, true);
            }
            if (msg.Text != lastMsg.Text)
            {
                reqSize += String.GetAsciiStringNullTermSize(msg.Text);
                bitmap.SetBit(RobotSentOrder.Field.Text, true);
            }

            if (msg.ClOrdID != lastMsg.ClOrdID)
            {
                reqSize += String.GetAsciiStringNullTermTrimLastSize(
                    msg.ClOrdID, 
                    lastMsg.ClOrdID);
                bitmap.SetBit(RobotSentOrder.Field.ClOrdID, true);
            }
            if (msg.OrigClOrdID != lastMsg.OrigClOrdID)
            {
                reqSize += String.GetAsciiStringNullTermTrimLastSize(
                    msg.OrigClOrdID, 
                    lastMsg.OrigClOrdID);
                bitmap.SetBit(RobotSentOrder.Field.OrigClOrdID, true);
            }

            if (msg.AccessorCode != lastMsg.AccessorCode)
            {
                reqSize += String.GetAsciiStringNullTermSize(msg.AccessorCode);
                bitmap.SetBit(RobotSentOrder.Field.AccessorCode, true);
            }
            if (msg.TraderId != lastMsg.TraderId)
            {
                reqSize += String.GetAsciiStringNullTermSize(msg.TraderId);
                bitmap.SetBit(RobotSentOrder.Field.TraderId, true);
            }
            if (msg.OnBehalfOfTraderId != lastMsg.OnBehalfOfTraderId)
            {
                reqSize += String.GetAsciiStringNullTermSize(msg.OnBehalfOfTraderId);
                bitmap.SetBit(RobotSentOrder.Field.OnBehalfOfTraderId, true);
            }
            if (msg.Account != lastMsg.Account)
            {
                reqSize += String.GetAsciiStringNullTermSize(msg.Account);
                bitmap.SetBit(RobotSentOrder.Field.Account, true);
            }
            // Enum-like fields are sized as unsigned values.
            if (msg.Exchange != lastMsg.Exchange)
            {
                reqSize += VarInt.GetUIntSize((uint)msg.Exchange);
                bitmap.SetBit(RobotSentOrder.Field.Exchange, true);
            }

            if (msg.Status != lastMsg.Status)
            {
                reqSize += VarInt.GetUIntSize((uint)msg.Status);
                bitmap.SetBit(RobotSentOrder.Field.Status, true);
            }
            if (msg.OrderReason != lastMsg.OrderReason)
            {
                reqSize += VarInt.GetUIntSize((uint)msg.OrderReason);
                bitmap.SetBit(RobotSentOrder.Field.OrderReason, true);
            }
            if (msg.AutoPriceLimit != lastMsg.AutoPriceLimit)
            {
                reqSize += VarInt.GetUIntSize((uint)msg.AutoPriceLimit);
                bitmap.SetBit(RobotSentOrder.Field.AutoPriceLimit, true);
            }

            // SendingTime uses the same scaled-difference rule as TransactTime, with its result in
            // sendingTimeDiff.
            long sendingTimeDiff;
            checkSumTimeExtraSize = CheckSumTimeSize(
                bitmap,
                RobotSentOrder.Field.SendingTime,
                msg.SendingTime,
                lastMsg.SendingTime,
                out sendingTimeDiff);
            reqSize += checkSumTimeExtraSize;

            // These five flags live only in the bitmap and are set from msg on every call,
            // regardless of the baseline.
            bitmap.SetBit(RobotSentOrder.Field.ResetVolume, msg.ResetVolume);
            bitmap.SetBit(RobotSentOrder.Field.PossResend, msg.PossResend);
            bitmap.SetBit(
                RobotSentOrder.Field.Manual,
                msg.Manual);
            bitmap.SetBit(
                RobotSentOrder.Field.IsSimulatedExecution,
                msg.IsSimulatedExecution);
            bitmap.SetBit(
                RobotSentOrder.Field.IsExecutionPart,
                msg.IsExecutionPart);

            // The bitmap size is added only after every bit, including the flags, is set.
            reqSize += bitmap.GetWriteSize();

            // Grows the buffer when the room after pos is below reqSize, leaving space for the
            // size prefix as well.
            if (bytes.Length - pos < reqSize)
            {
                ArrayUtils.Resize(
                    ref bytes,
                    ((int) reqSize + pos +
                     (int) VarInt.GetUIntSize(
                         reqSize)));
            }

            // msg size
            VarInt.SetUint(reqSize, ref bytes, ref pos, 0);

            // Type code written right after the size prefix.
            VarInt.SetUint(642, ref bytes, ref pos, 0);

            VarInt.SetUint(msg.ObjId, ref bytes, ref pos);

            // write the bitmap
            bitmap.Write(ref bytes, ref pos);

            if (msg.RealOrderId != lastMsg.RealOrderId)
            {
                VarInt.SetInt(msg.RealOrderId, ref bytes, ref pos, 0);
            }
            if (msg.VirtualOrderId != lastMsg.VirtualOrderId)
            {
                VarInt.SetInt(msg.VirtualOrderId, ref bytes, ref pos, 0);
            }
            if (msg.OrigVirtualOrderId != lastMsg.OrigVirtualOrderId)
            {
                VarInt.SetInt(msg.OrigVirtualOrderId, ref bytes, ref pos, 0);
            }
            if (msg.LegIndex != lastMsg.LegIndex)
            {
                VarInt.SetUint((int)msg.LegIndex, ref bytes, ref pos, 0);
            }
            if (msg.Symbol != lastMsg.Symbol)
            {
                String.SetAsciiStringNullTerm(msg.Symbol, ref bytes, ref pos, 0);
            }
            if (msg.Price != lastMsg.Price)
            {
                ZigZagDecimal.Set(msg.Price, ref bytes, ref pos);
            }
            if (msg.PrevPrice != lastMsg.PrevPrice)
            {
                ZigZagDecimal.Set(msg.PrevPrice, ref bytes, ref pos);
            }
            if (msg.AvgPx != lastMsg.AvgPx)
            {
                ZigZagDecimal.Set(msg.AvgPx, ref bytes, ref pos);
            }
            if (msg.Side != lastMsg.Side)
            {
                VarInt.SetUint((uint)msg.Side, ref bytes, ref pos);
            }

            // Written only when the scaled diff is non-zero, which is exactly when
            // CheckSumTimeSize set the TransactTime bit.
            if (transactTimeDiff != 0)
            {
                VarInt.SetInt(transactTimeDiff, ref bytes, ref pos, 0);
            }

            // The tick value or -1 computed during sizing is reused, so the written bytes match
            // what was counted.
            if (msg.Latency != lastMsg.Latency)
            {
                VarInt.SetInt(latencyDiff, ref bytes, ref pos, 0);
            }
            if (msg.Latency2 != lastMsg.Latency2)
            {
                VarInt.SetInt(latency2Diff, ref bytes, ref pos, 0);
            }

            if (msg.Qty != lastMsg.Qty)
            {
                VarInt.SetInt(msg.Qty, ref bytes, ref pos, 0);
            }
            if (msg.PrevQty != lastMsg.PrevQty)
            {
                VarInt.SetInt(msg.PrevQty, ref bytes, ref pos, 0);
            }
            if (msg.CumQty != lastMsg.CumQty)
            {
                VarInt.SetInt(msg.CumQty, ref bytes, ref pos, 0);
            }
            if (msg.MaxShow != lastMsg.MaxShow)
            {
                VarInt.SetInt(msg.MaxShow, ref bytes, ref pos, 0);
            }
            if (msg.Position != lastMsg.Position)
            {
                VarInt.SetInt(msg.Position, ref bytes, ref pos, 0);
            }
            if (msg.RobotId != lastMsg.RobotId)
            {
                String.SetAsciiStringNullTerm(msg.RobotId, ref bytes, ref pos, 0);
            }

            if (msg.OrderId != lastMsg.OrderId)
            {
                String.SetAsciiStringNullTermTrimLast(
                    msg.OrderId,
                    lastMsg.OrderId,
                    ref bytes,
                    ref pos,
                    0);
            }

            if (msg.CrossId != lastMsg.CrossId)
            {
                String.SetAsciiStringNullTerm(msg.CrossId, ref bytes, ref pos, 0);
            }
            if (msg.SenderCompId != lastMsg.SenderCompId)
            {
                String.SetAsciiStringNullTerm(msg.SenderCompId, ref bytes, ref pos, 0);
            }
            if (msg.TargetCompId != lastMsg.TargetCompId)
            {
                String.SetAsciiStringNullTerm(msg.TargetCompId, ref bytes, ref pos, 0);
            }
            if (msg.LastExecId != lastMsg.LastExecId)
            {
                String.SetAsciiStringNullTermTrimLast(
                    msg.LastExecId,
                    lastMsg.LastExecId,
                    ref bytes,
                    ref pos,
                    0);
            }
            if (msg.Text != lastMsg.Text)
            {
                String.SetAsciiStringNullTerm(msg.Text, ref bytes, ref pos, 0);
            }
            if (msg.ClOrdID != lastMsg.ClOrdID)
            {
                String.SetAsciiStringNullTermTrimLast(
                    msg.ClOrdID,
                    lastMsg.ClOrdID,
                    ref bytes,
                    ref pos,
                    0);
            }
            if (msg.OrigClOrdID != lastMsg.OrigClOrdID)
            {
                String.SetAsciiStringNullTermTrimLast(
                    msg.OrigClOrdID,
                    lastMsg.OrigClOrdID,
                    ref bytes,
                    ref pos,
                    0);
            }
            if (msg.AccessorCode != lastMsg.AccessorCode)
            {
                String.SetAsciiStringNullTerm(msg.AccessorCode, ref bytes, ref pos, 0);
            }
            if (msg.TraderId != lastMsg.TraderId)
            {
                String.SetAsciiStringNullTerm(msg.TraderId, ref bytes, ref pos, 0);
            }
            if (msg.OnBehalfOfTraderId != lastMsg.OnBehalfOfTraderId)
            {
                String.SetAsciiStringNullTerm(msg.OnBehalfOfTraderId, ref bytes, ref pos, 0);
            }
            if (msg.Account != lastMsg.Account)
            {
                String.SetAsciiStringNullTerm(msg.Account, ref bytes, ref pos, 0);
            }
            if (msg.Exchange != lastMsg.Exchange)
            {
                VarInt.SetUint((uint)msg.Exchange, ref bytes, ref pos);
            }
            if (msg.Status != lastMsg.Status)
            {
                // The status goes through PackRealOrderStatus before being written as an unsigned
                // varint.
                uint packedStatus = msg.PackRealOrderStatus(msg.Status);
                VarInt.SetUint(packedStatus, ref bytes, ref pos);
                
            }
            if (msg.OrderReason != lastMsg.OrderReason)
            {
                VarInt.SetUint((uint)msg.OrderReason, ref bytes, ref pos);
            }
            if (msg.AutoPriceLimit != lastMsg.AutoPriceLimit)
            {
                VarInt.SetUint((uint)msg.AutoPriceLimit, ref bytes, ref pos);
            }
            // Mirrors the TransactTime rule: present only when the bit was set.
            if (sendingTimeDiff != 0)
            {
                VarInt.SetInt(sendingTimeDiff, ref bytes, ref pos, 0);
            }


        }

        /// <summary>
        /// Switches how RobotSentOrder baselines are chosen (true: per ObjId, false: the last one
        /// recorded overall) under the lock Serialize uses. It returns a BinSet
        /// StructuredTextNessage naming Int.RobotSentOrder and the mode, ObjId or All. The cache is
        /// kept, so switching changes which baseline the next message is diffed against.
        /// </summary>
        public StructuredTextNessage SetRobotSentOrderDiffEncodingByObjId(
            bool value)
        {
            StructuredTextNessage itm = new StructuredTextNessage();
            itm.MsgNode.Name = "BinSet";
            itm.MsgNode.Set("MsgType", "Int.RobotSentOrder");
            lock (this._robotSentOrders)
            {
                string hint;
                if (value)
                {
                    hint = "ObjId";
                }
                else
                {
                    hint = "All";
                }

                // The flag is changed inside the lock, so a RobotSentOrder being serialized
                // finishes with the mode it started with.
                this._difEncRobotSentOrderByObjId = value;
                itm.MsgNode.Set("DiffEnc", hint);
            }

            return itm;
        }

        /// <summary>
        /// Records msg as the baseline for its ObjId, replacing any earlier one. The object itself
        /// is stored, so later changes to it also change the baseline that the next RobotOrder is
        /// diffed against.
        /// </summary>
        public void SetLastRobotOrderSent(RobotOrder msg)
        {
            this._robotOrders[msg.ObjId] = msg;
            this._lastRobotOrder = msg;
        }

        /// <summary>
        /// Records msg both as the per-ObjId baseline and as the overall last RobotSentOrder, which
        /// serves as the baseline when per-ObjId encoding is off.
        /// </summary>
        public void SetLastRobotSentOrderSent(RobotSentOrder msg)
        {
            this._robotSentOrders[msg.ObjId] = msg;
            this._lastRobotSentOrder = msg;
        }

        /// <summary>
        /// Routes each sent message to the matching baseline recorder, then always lets the base
        /// class record it too. It must follow a send so the next message of that kind is diffed
        /// against it; Serialize alone never updates the caches.
        /// </summary>
        public override void SetLastSent(IMessage msg)
        {
            IntMsgType t = (IntMsgType) msg.MsgType;
            switch (t)
            {
                case (IntMsgType.RobotOrder):
                    SetLastRobotOrderSent((RobotOrder) msg);
                    break;
                case (IntMsgType.RobotSentOrder):
                    SetLastRobotSentOrderSent((RobotSentOrder) msg);
                    break;
            }

            base.SetLastSent(msg);
        }

        /// <summary>
        /// Clears the base state and both baseline caches, each under its own lock. Afterwards, the
        /// next RobotOrder or RobotSentOrder for any ObjId is diffed against defaults.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            lock (this._robotOrders)
            {
                this._lastRobotOrder = null;
                this._robotOrders.Clear();
            }

            lock (this._robotSentOrders)
            {
                this._lastRobotSentOrder = null;
                this._robotSentOrders.Clear();
            }
        }

        /// <summary>
        /// Returns the extra bytes a time field needs and sets its bit only when a non-zero scaled
        /// difference exists. The difference itself comes back through diff, and the write pass
        /// relies on it.
        /// </summary>
        private uint CheckSumTimeSize(
            VarBitmap<RobotSentOrder.Field> bitmap,
            RobotSentOrder.Field field, 
            DateTime curValue, 
            DateTime prevValue, out long diff)
        {
            // An unset (MinValue) or unchanged time costs nothing and leaves the bit clear.
            if ((curValue == DateTime.MinValue) || (curValue == prevValue))
            {
                diff = 0;
                return 0;
            }

            // Against an unset baseline time, the difference is measured from ReferenceDate
            // instead.
            if (prevValue == DateTime.MinValue)
            {
                diff = curValue.Ticks - RobotSentOrder.ReferenceDate.Ticks;
            }
            else
            {
                diff = curValue.Ticks - prevValue.Ticks;
            }
            // Integer division truncates toward zero. If the divisor were 10000, a 25000-tick
            // change would give 2, -25000 would give -2, and a 5000-tick change would give 0.
            diff = diff / this._settings.TransactTimePreision;

            // A change below one precision unit is dropped: no bit and no bytes, and the reader
            // keeps the earlier time.
            if (diff == 0)
            {
                return 0;
            }

            bitmap.SetBit(field, true);

            return VarInt.GetIntSize(diff);
        }

        private long Convert(DateTime dt)
        {
            // Milliseconds from RobotOrder.ReferenceDate to dt in UTC, truncated; a DateTime of
            // unspecified kind is treated as local by ToUniversalTime. Example: 1.5 s after the
            // reference date gives 1500, and earlier times give negative values.
            long time = (dt.ToUniversalTime().Subtract(RobotOrder.ReferenceDate)).Ticks / TimeSpan.TicksPerMillisecond;
            return time;
        }

        /// <summary>
        /// Carries one changed leg from the sizing pass to the write pass: the current leg, the
        /// baseline leg it was compared with, the bitmap of its changed fields and its counted byte
        /// size, which excludes its own length prefix.
        /// </summary>
        protected class LegData
        {
            public RobotOrderLeg Leg;
            public RobotOrderLeg LastLeg;
            public VarBitmap Bitmap;
            /// <summary>
            /// Byte count written as the leg's length prefix, so a reader can skip the leg.
            /// </summary>
            public uint LegSize;

            public LegData()
            {
            }
        }
    }
}
