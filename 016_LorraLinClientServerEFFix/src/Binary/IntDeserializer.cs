/*
 * Decodes the custom binary messages for container, robot order and robot sent order types, and
 * hands every other message type to the base market-data deserializer. Robot orders and robot sent
 * orders arrive as change messages: an object id, then a bitmap saying which fields follow, then
 * only those fields in a fixed order. Decoded orders are cached by object id, and the next change
 * message for the same id starts from the cached state, so fields that are not sent keep their
 * last values. For sent orders, a BinSet message can switch the base to the last sent order
 * received, whatever its id. Reset clears all cached state and returns to the by-id mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IxnoZa.Structures;
using LorraLin.ClientServer.Binary;
using String = LorraLin.ClientServer.Binary.String;
using MsgType = LorraLin.ClientServer.Binary.Messages.MsgType;
using IMessage = LorraLin.ClientServer.Binary.Messages.IMessage;
using Exchange = LorraLin.Fix.Exchange;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.ClientServer.Binary.MD;
using LorraLin.ClientServer.EFFix.Binary.Messages;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.ClientServer.EFFix.Binary
{
    /// <summary>
    /// Quantum/EF custom messages - deserializer
    /// </summary>
    public class IntDeserializer : MdDeserializer
    {
        #region Private Fields

        /// <summary>
        /// Most recently decoded or registered sent order. In All mode it is the starting state for
        /// the next message, and object ids are ignored when choosing it.
        /// </summary>
        private RobotSentOrder _lastRobotSentOrder = null;
        /// <summary>
        /// If change fields sent based on diff enc by objId or all
        /// </summary>
        private bool _difEncRobotSentOrderByObjId = true;
        /// <summary>
        /// Supplies the multiplier applied to encoded time deltas in ReadTimeIfBitSet.
        /// </summary>
        private IntSerializerDeserializerSettings _settings = new IntSerializerDeserializerSettings();
        /// <summary>
        /// Last decoded state of each robot order, keyed by ObjId. DeserializeRobotOrder updates
        /// these instances in place.
        /// </summary>
        private Dictionary<uint, RobotOrder> _robotOrders = new Dictionary<uint, RobotOrder>();
        /// <summary>
        /// Last decoded state of each robot sent order, keyed by ObjId. Entries are replaced by new
        /// copies rather than changed in place.
        /// </summary>
        private Dictionary<uint, RobotSentOrder> _robotSentOrders = new Dictionary<uint, RobotSentOrder>();

        #endregion

        #region Public Properties

        /// <summary>
        /// If change fields sent based on diff enc by objId or all
        /// </summary>
        public bool DifEncRobotSentOrderByObjId
        {
            // Set by BinSet messages in OnBinSetMessage and put back to true by Reset. Switching
            // it does not clear either cache.
            get => _difEncRobotSentOrderByObjId;
            set => _difEncRobotSentOrderByObjId = value;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Dispatches on the extended message type. Types handled here return at once, and anything
        /// else falls through to the base deserializer. pos ends past the consumed bytes.
        /// </summary>
        public override IMessage Deserialize(byte[] bytes, uint msgSize, MsgType msgType, ref int pos, ref object data)
        {
            IntMsgType intMsgType = (IntMsgType)msgType;

            switch (intMsgType)
            {
                case IntMsgType.EfFixBinaryContainer:
                    return DeserializeEfFixBinaryContainer(bytes, msgSize, ref pos);

                case IntMsgType.RobotOrder:
                    return DeserializeRobotOrder(bytes, msgSize, ref pos);

                // For sent orders the caller gets the order as the message and, through data, the
                // args carrying the bitmap of fields present in this message. For the other two
                // types data is left untouched.
                case IntMsgType.RobotSentOrder:
                    var robotSentOrderArgs = DeserializeRobotSentOrder(bytes, msgSize, ref pos);
                    data = robotSentOrderArgs;
                    return robotSentOrderArgs.Order;
            }

            return base.Deserialize(bytes, msgSize, msgType, ref pos, ref data);
        }

        /// <summary>
        /// The whole payload is one byte string read from pos, and msgSize is not consulted.
        /// </summary>
        public EfFixBinaryContainer DeserializeEfFixBinaryContainer(byte[] bytes, uint msgSize, ref int pos)
            => new EfFixBinaryContainer()
            {
                EfFixBytes = String.GetBytes(bytes, ref pos),
            };

        public override string GetMsgTypeDesc(MsgType msgType)
        {
            IntMsgType intMsgType = (IntMsgType)msgType;
            var intMsgType2 = (int)intMsgType;
            // Offsets from this base select the three types handled here. For example, a type
            // value of 641 gives offset 1 and the text RobotOrder (641). Other values, including
            // those below the base, go to the base class.
            const int firstMsgEnumPos = 640;
            switch (intMsgType2 - firstMsgEnumPos)
            {
                case 0: return $"EfFixBinaryContainer ({(int)msgType})";
                case 1: return $"RobotOrder ({(int)msgType})";
                case 2: return $"RobotSentOrder ({(int)msgType})";
                default:
                    return base.GetMsgTypeDesc(msgType);
            }
        }

        public override void OnBinSetMessage(object sender, StructuredTextNessage msg)
        {
            // A message without a field node cannot carry a MsgType, so it is logged and ignored.
            if (msg.MsgNode == null)
            {
                Logger.Error($"Invalid BinSet message received, no fields: {{0}}");
                return;
            }

            var msgTypeStr = msg.MsgNode.GetString("MsgType");
            switch (msgTypeStr)
            {
                // Only the diff encoding mode of sent orders is configurable here. ObjId and All
                // set the flag, and any other value is logged and leaves the mode unchanged. The
                // caches are kept, so the next message in the new mode starts from existing state.
                case "Int.RobotSentOrder":
                    var difEnc = msg.MsgNode.GetString("DiffEnc");
                    switch (difEnc)
                    {
                        case "ObjId":
                            _difEncRobotSentOrderByObjId = true;
                            break;
                        case "All":
                            _difEncRobotSentOrderByObjId = false;
                            break;
                        default:
                            Logger.Error("Invalid BinSet DiffEnc value '{0}': {1}", difEnc, msg);
                            break;
                    }
                    break;

                // A missing MsgType reaches this case as null and is logged together with the
                // message.
                case null:
                    Logger.Error($"Null BinSet MsgType received, no msg: {{0}}", msg);
                    break;
                // BinSet messages for other types are handled by the base deserializer.
                default:
                    base.OnBinSetMessage(sender, msg);
                    break;
            }
        }

        /// <summary>
        /// The clone shares only the logger. Its caches start empty and its diff mode is ObjId, so
        /// it does not continue the diff stream of this instance.
        /// </summary>
        public override object Clone() => new IntDeserializer() { Logger = Logger, };

        /// <summary>
        /// Deserializes just the contents of the RobotOrder message (can be called by client adapters in other classes).
        /// </summary>
        public void DeserializeRobotOrder(byte[] bytes, RobotOrder order, uint msgSize, ref int pos)
        {
            // The order is changed in place. Only fields whose bit is set are read, so every other
            // field keeps the value from earlier messages. Reads must follow the exact order in
            // which the bits are tested here, since each read advances pos and there are no
            // per-field tags.
            VarBitmap<RobotOrder.Field> bitmap = new VarBitmap<RobotOrder.Field>(3, false);
            bitmap.Read(bytes, ref pos);
            if (bitmap.GetBit(RobotOrder.Field.VirtualOrderId))
            {
                // VirtualOrderId is a 64-bit varint, and the string fields that follow are
                // null-terminated ASCII.
                order.VirtualOrderId = VarInt.GetInt64(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotOrder.Field.RobotId))
            {
                order.RobotId = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotOrder.Field.OrderId))
            {
                order.OrderId = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotOrder.Field.ClOrdId))
            {
                order.ClOrdId = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotOrder.Field.OrigClOrdId))
            {
                order.OrigClOrdId = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotOrder.Field.Priority))
            {
                order.Priority = VarInt.GetInt(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotOrder.Field.SubPriority))
            {
                order.SubPriority = VarInt.GetInt(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotOrder.Field.OrderSpeed))
            {
                order.OrderSpeed = (sbyte)VarInt.GetInt(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotOrder.Field.Status))
            {
                // Status values are read unsigned and narrowed to short before the enum cast.
                order.Status = (VirtualOrderStatus)(short)VarInt.GetUint(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotOrder.Field.Status2))
            {
                order.Status2 = (VirtualOrderStatus)(short)VarInt.GetUint(bytes, ref pos);
            }
            // Flag fields travel as bits alone with no payload, so they are overwritten on every
            // message rather than kept when absent.
            order.OutOfPxLim = bitmap.GetBit(RobotOrder.Field.OutOfPxLim);
            order.OutOfTakePxLim = bitmap.GetBit(RobotOrder.Field.OutOfTakePxLim);

            // Only legs listed in the message are touched. Legs already on the order but not
            // listed keep their state.
            var numLegs = VarInt.GetUint(bytes, ref pos);
            for (int i = 0; i < numLegs; i++)
            {
                // Each leg entry starts with a size and then the leg index that identifies which
                // leg it updates.
                var msgSizeLeg = VarInt.GetUint(bytes, ref pos);
                var legIndex = VarInt.GetUint(bytes, ref pos);
                
                bool existing = false;
                RobotOrderLeg leg = null;
                // Linear search by LegIndex. A match is updated in place; otherwise a new leg is
                // built and appended only after all its fields are read.
                for (int j = 0; j < order.Legs.Count; j++) {
                    if (order.Legs[j].LegIndex == legIndex) {
                        existing = true;
                        leg = order.Legs[j];
                        break;
                    }
                }
                if (!existing)
                {
                    leg = new RobotOrderLeg();
                    leg.LegIndex = legIndex;
                }
                // Each leg has its own field bitmap, read right after the index.
                VarBitmap<RobotOrder.LegField> legBitmap = new VarBitmap<RobotOrder.LegField>();
                legBitmap.Read(bytes, ref pos);
                if (legBitmap.GetBit(RobotOrder.LegField.Symbol))
                {
                    leg.Symbol = String.GetAsciiStringNullTerm(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.StatusDescription))
                {
                    leg.StatusDescription = String.GetAsciiStringNullTerm(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.StatusTime))
                {
                    // Leg times use ConvertDateTime, which gives absolute milliseconds from the
                    // reference date, not deltas from the previous value as in sent orders.
                    leg.StatusTime = ConvertDateTime(VarInt.GetInt64(bytes, ref pos));
                }
                // As with the order flags, these three are taken straight from the bitmap and
                // become false whenever their bit is clear.
                leg.IsShort = legBitmap.GetBit(RobotOrder.LegField.IsShort);
                leg.IsOutOfPx = legBitmap.GetBit(RobotOrder.LegField.IsOutOfPx);
                leg.IsOutOfTakePx = legBitmap.GetBit(RobotOrder.LegField.IsOutOfTakePx);

                if (legBitmap.GetBit(RobotOrder.LegField.NumCanceledSentOrders))
                {
                    leg.NumCanceledSentOrders = VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.NumExecutedSentOrders))
                {
                    leg.NumExecutedSentOrders = VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.NumOverrunSentOrders))
                {
                    leg.NumOverrunSentOrders = VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.NumRejectedSentOrders))
                {
                    leg.NumRejectedSentOrders = VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.NumReplacedSentOrders))
                {
                    leg.NumReplacedSentOrders = VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.TradingPhase))
                {
                    leg.TradingPhase = (byte)VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.SecurityStatus))
                {
                    leg.SecurityStatus = (byte)VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.SecurityGroupStatus))
                {
                    leg.SecurityGroupStatus = (byte)VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.ConfCumQty))
                {
                    leg.ConfCumQty = VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.SentCumQty))
                {
                    leg.SentCumQty = VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.UsedCoef))
                {
                    leg.UsedCoef = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.ExecCoef))
                {
                    leg.ExecCoef = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.MarketCoef))
                {
                    leg.MarketCoef = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.MarketVega))
                {
                    leg.MarketVega = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.ExecVega))
                {
                    leg.ExecVega = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.MarketQty))
                {
                    leg.MarketQty = VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.ResetMarketQty))
                {
                    leg.ResetMarketQty = VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.IgnoredMarketQty))
                {
                    leg.IgnoredMarketQty = VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.BestCounterOfferValue))
                {
                    leg.BestCounterOfferValue = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.LastPx))
                {
                    leg.LastPx = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.InputPx))
                {
                    leg.InputPx = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.AvgPx))
                {
                    leg.AvgPx = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.CashQtyLim))
                {
                    leg.CashQtyLim = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.Qty))
                {
                    leg.Qty = VarInt.GetInt64(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.ShortVol))
                {
                    leg.ShortVol = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.ShortPx))
                {
                    leg.ShortPx = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.VwapVariable))
                {
                    leg.VwapVariable = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.VwapPeriod))
                {
                    leg.VwapPeriod = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.VwapDay))
                {
                    leg.VwapDay = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.Side))
                {
                    // Side is read unsigned and narrowed to byte before the enum cast.
                    leg.Side = (Side)(byte)VarInt.GetUint(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.SendingTime))
                {
                    leg.SendingTime = ConvertDateTime(VarInt.GetInt64(bytes, ref pos));
                }
                if (legBitmap.GetBit(RobotOrder.LegField.PastStatuses))
                {
                    // Past status times are cumulative millisecond deltas starting at the
                    // reference date. Deltas of 1000 then 500 give the reference date plus 1 s,
                    // then plus 1.5 s.
                    var pastStatusTime = RobotOrder.ReferenceDate;
                    var pastStatusDescription = "";
                    var numTimes = VarInt.GetUint(bytes, ref pos);
                    ulong l;
                    for (l = 0; l < numTimes; l++)
                    {
                        pastStatusTime = pastStatusTime.AddTicks(VarInt.GetInt64(bytes, ref pos) * TimeSpan.TicksPerMillisecond);
                        // The three past-status lists are appended to, not replaced, so an
                        // existing leg gains the entries of every message that carries this bit.
                        leg.PastStatusTimes.Add(pastStatusTime);
                    }

                    // Each description is decoded with the previous one passed in, starting from
                    // an empty string for the first.
                    var numDescriptions = VarInt.GetUint(bytes, ref pos);
                    for (l = 0; l < numDescriptions; l++)
                    {
                        pastStatusDescription = String.GetAsciiStringNullTermTrimLast(pastStatusDescription,
                            "PastStatusDescriptions", bytes, ref pos);
                        leg.PastStatusDescriptions.Add(pastStatusDescription);
                    }

                    // Status values arrive as unsigned integers narrowed to short before the enum
                    // cast, as for the order Status fields.
                    var pastStatusesCount = VarInt.GetUint(bytes, ref pos);
                    for (l = 0; l < pastStatusesCount; l++)
                    {
                        leg.PastOrderStatus.Add((VirtualOrderStatus)(short)VarInt.GetUint(bytes, ref pos));
                    }
                }
                if (legBitmap.GetBit(RobotOrder.LegField.ExecCoefOnTake))
                {
                    leg.ExecCoefOnTake = ZigZagDecimal.Get(bytes, ref pos);
                }
                if (legBitmap.GetBit(RobotOrder.LegField.ExecCoefOnImc))
                {
                    leg.ExecCoefOnInc = ZigZagDecimal.Get(bytes, ref pos);
                }
                // A new leg is added only once all its fields were read. If an exception occurs
                // earlier, the partly built new leg is dropped, while an existing leg keeps
                // whatever was already applied.
                if (!existing)
                {
                    order.Legs.Add(leg);
                }
            }

        }

        /// <summary>
        /// Reads the object id, takes the cached order for it or starts a new one, applies the
        /// change fields and stores the result in the cache. With id 7 cached, a message carrying
        /// only Priority changes that one field on the cached instance and returns it.
        /// </summary>
        public RobotOrder DeserializeRobotOrder(byte[] bytes, uint msgSize, ref int pos)
        {
            var objId = VarInt.GetUint(bytes, ref pos);
            // A null result means no order with this id has been seen or registered since the last
            // Reset.
            var order = _robotOrders.Get(objId);
            if (order == null)
            {
                order = new RobotOrder();
                order.ObjId = objId;
            }
            // The cached instance is modified directly, so fields decoded before an exception
            // remain applied to it. The exception is wrapped together with the order so callers
            // can see which object failed.
            try
            {
                DeserializeRobotOrder(bytes, order, msgSize, ref pos);
                // Only reached after a full decode. For a new order, this is where it enters the
                // cache.
                SetLastRobotOrderRecv(order);
            }
            catch (Exception e)
            {
                throw new BinaryDeserializer.DeserializeException(order, e);
            }

            return order;
        }

        /// <summary>
        /// Deserializes just the contents of the RobotSentOrder message (can be called by client adapters in other classes).
        /// </summary>
        public void DeserializeRobotSentOrder(byte[] bytes, RobotSentOrderArgs e, uint msgSize, ref int pos)
        {
            var order = e.Order;
            // The bitmap is handed to the caller through ChangedFields, so consumers can tell
            // which fields this message set.
            VarBitmap<RobotSentOrder.Field> bitmap = new VarBitmap<RobotSentOrder.Field>(5, false);
            bitmap.Read(bytes, ref pos);
            e.ChangedFields = bitmap;

            // These five flags are bits without payload and are overwritten on every message.
            order.ResetVolume = bitmap.GetBit(RobotSentOrder.Field.ResetVolume);
            order.PossResend = bitmap.GetBit(RobotSentOrder.Field.PossResend);
            order.Manual = bitmap.GetBit(RobotSentOrder.Field.Manual);
            order.IsSimulatedExecution = bitmap.GetBit(RobotSentOrder.Field.IsSimulatedExecution);
            order.IsExecutionPart = bitmap.GetBit(RobotSentOrder.Field.IsExecutionPart);

            if (bitmap.GetBit(RobotSentOrder.Field.RealOrderId))
            {
                order.RealOrderId = VarInt.GetInt64(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.VirtualOrderId))
            {
                order.VirtualOrderId = VarInt.GetInt64(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.OrigVirtualOrderId))
            {
                order.OrigVirtualOrderId = VarInt.GetInt64(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.LegIndex))
            {
                order.LegIndex = (ushort)VarInt.GetUint(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.Symbol))
            {
                order.Symbol = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.Price))
            {
                order.Price = ZigZagDecimal.Get(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.PrevPrice))
            {
                order.PrevPrice = ZigZagDecimal.Get(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.AvgPx))
            {
                order.AvgPx = ZigZagDecimal.Get(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.Side))
            {
                order.Side = (Side)(byte)VarInt.GetUint(bytes, ref pos);
            }

            // Times go through ReadTimeIfBitSet as a delta from the previous value of the same
            // field. TransactTime sits at this point in the stream, and SendingTime is read last.
            order.TransactTime = ReadTimeIfBitSet(bytes, ref pos, bitmap, order.TransactTime, RobotSentOrder.Field.TransactTime);

            // Latency is a tick count: 5000 ticks gives 0.5 ms. A value of -1 is stored as
            // TimeSpan.MinValue to mark an invalid latency.
            if (bitmap.GetBit(RobotSentOrder.Field.Latency))
            {
                var l = VarInt.GetInt64(bytes, ref pos);
                if (l != -1)
                {
                    order.Latency = TimeSpan.FromTicks(l);
                }
                else
                {
                    order.Latency = TimeSpan.MinValue; // Invalid
                }
            }
            // Same encoding as Latency, including the -1 marker.
            if (bitmap.GetBit(RobotSentOrder.Field.Latency2))
            {
                var l2 = VarInt.GetInt64(bytes, ref pos);
                if (l2 != -1)
                {
                    order.Latency2 = TimeSpan.FromTicks(l2);
                }
                else
                {
                    order.Latency2 = TimeSpan.MinValue; // Invalid
                }
            }
            if (bitmap.GetBit(RobotSentOrder.Field.Qty))
            {
                order.Qty = VarInt.GetInt(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.PrevQty))
            {
                order.PrevQty = VarInt.GetInt(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.CumQty))
            {
                order.CumQty = VarInt.GetInt(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.MaxShow))
            {
                order.MaxShow = VarInt.GetInt(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.Position))
            {
                order.Position = VarInt.GetInt(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.RobotId))
            {
                order.RobotId = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.OrderId))
            {
                // OrderId, LastExecId, ClOrdID and OrigClOrdID are decoded with their previous
                // value passed in, while the other strings are read whole.
                order.OrderId = String.GetAsciiStringNullTermTrimLast(order.OrderId, "OrderId", bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.CrossId))
            {
                order.CrossId = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.SenderCompId))
            {
                order.SenderCompId = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.TargetCompId))
            {
                order.TargetCompId = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.ExecId))
            {
                order.LastExecId = String.GetAsciiStringNullTermTrimLast(order.LastExecId, "LastExecId", bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.Text))
            {
                order.Text = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.ClOrdID))
            {
                order.ClOrdID = String.GetAsciiStringNullTermTrimLast(order.ClOrdID, "ClOrdID", bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.OrigClOrdID))
            {
                order.OrigClOrdID = String.GetAsciiStringNullTermTrimLast(order.OrigClOrdID, "OrigClOrdID", bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.AccessorCode))
            {
                order.AccessorCode = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.TraderId))
            {
                order.TraderId = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.OnBehalfOfTraderId))
            {
                order.OnBehalfOfTraderId = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.Account))
            {
                order.Account = String.GetAsciiStringNullTerm(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.Exchange))
            {
                order.Exchange = (Exchange)(short)VarInt.GetUint(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.Status))
            {
                // Status is unpacked by the order itself from the raw unsigned value.
                order.Status = order.UnpackRealOrderStatus(VarInt.GetUint(bytes, ref pos));
            }
            if (bitmap.GetBit(RobotSentOrder.Field.OrderReason))
            {
                order.OrderReason = (OrderReason)(short)VarInt.GetUint(bytes, ref pos);
            }
            if (bitmap.GetBit(RobotSentOrder.Field.AutoPriceLimit))
            {
                order.AutoPriceLimit = (AutoPriceLimit)VarInt.GetUint(bytes, ref pos);
            }

            order.SendingTime = ReadTimeIfBitSet(bytes, ref pos, bitmap, order.SendingTime, RobotSentOrder.Field.SendingTime);
        }

        /// <summary>
        /// Chooses the state the change message builds on, copies it and decodes into the copy. The
        /// copy is then stored both as the cached entry for its id and as the last sent order.
        /// </summary>
        public RobotSentOrderArgs DeserializeRobotSentOrder(byte[] bytes, uint msgSize, ref int pos)
        {
            var objId = VarInt.GetUint(bytes, ref pos);
            RobotSentOrder prevOrder;
            // ObjId mode diffs against the cached order with the same id. All mode diffs against
            // whatever sent order came last, whatever its id.
            if (_difEncRobotSentOrderByObjId)
            {
                prevOrder = _robotSentOrders.Get(objId);
            }
            else
            {
                prevOrder = _lastRobotSentOrder;
                if (prevOrder != null)
                {
                    // In All mode a copy of the previous order takes the incoming objId, so the new
                    // order carries the objId of this message and not the one of the order it was
                    // built from. The stored previous instance itself is left as it was.
                    prevOrder = new RobotSentOrder(prevOrder);
                    prevOrder.ObjId = objId;
                }
            }

            RobotSentOrder order;
            // With no base state, a blank order with this id is used, so only the fields present
            // in the message are set.
            if (prevOrder == null)
            {
                order = new RobotSentOrder();
                order.ObjId = objId;
            }
            else
            {
                // A copy is made so that the stored previous state stays as it was if decoding
                // fails halfway. The new order is stored once it has been decoded, so the next
                // change message builds on it.
                order = new RobotSentOrder(prevOrder);
            }

            // ChangedFields on these args is filled during decoding.
            RobotSentOrderArgs robotSentOrderArgs = new RobotSentOrderArgs(order);
            try
            {
                DeserializeRobotSentOrder(bytes, robotSentOrderArgs, msgSize, ref pos);
                // Storing only after a full decode keeps the caches on the last complete state. On
                // failure, the exception carries the partly decoded copy instead.
                SetLastRobotSentOrderRecv(order);
            }
            catch (Exception e)
            {
                throw new BinaryDeserializer.DeserializeException(order, e);
            }

            return robotSentOrderArgs;
        }

        /// <summary>
        /// Returns to the state of a new instance: both caches empty, no last sent order and ObjId
        /// diff mode.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            lock (_robotOrders)
                _robotOrders.Clear();
            // The mode and the last sent order are reset under the same lock as the sent-order
            // cache.
            lock (_robotSentOrders)
            {
                _difEncRobotSentOrderByObjId = true;
                _lastRobotSentOrder = null;
                _robotSentOrders.Clear();
            }
        }

        /// <summary>
        /// DO NOT USE THIS. Can be called by other classes to simulate the last received message, e.g., for testing when messages are passed externally.
        /// </summary>
        public override void SetLastRecv(IMessage message)
        {
            // Registers robot orders and sent orders in the matching cache as if they had just
            // been decoded. Every message, including those two types, is also passed to the base
            // class.
            IntMsgType intMsgType = (IntMsgType)message.MsgType;
            switch (intMsgType)
            {
                case IntMsgType.RobotOrder:
                    SetLastRobotOrderRecv((RobotOrder)message);
                    break;
                case IntMsgType.RobotSentOrder:
                    SetLastRobotSentOrderRecv((RobotSentOrder)message);
                    break;
            }
            base.SetLastRecv(message);
        }

        /// <summary>
        /// Call this when you receive an order from the server without calling Deserialize().
        /// Updates all the deserializer's state etc. Inefficient API, use with caution.
        /// </summary>
        public void SetLastRobotOrderRecv(RobotOrder order)
        {
            // Replaces any cached order with this ObjId, so the next change message for the id is
            // applied to this instance.
            _robotOrders[order.ObjId] = order;
        }

        /// <summary>
        /// Call this when you receive an order from the server without calling Deserialize().
        /// Updates all the deserializer's state etc. Inefficient API, use with caution.
        /// </summary>
        public void SetLastRobotSentOrderRecv(RobotSentOrder order)
        {
            // Updates both bases used for sent-order diffs, so the next message finds this order
            // in either mode.
            _robotSentOrders[order.ObjId] = order;
            _lastRobotSentOrder = order;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Values are milliseconds after the reference date. For example, 1500 gives the reference
        /// date plus 1.5 s, which is 15,000,000 ticks.
        /// </summary>
        private DateTime ConvertDateTime(Int64 value) => RobotOrder.ReferenceDate.AddTicks(value * TimeSpan.TicksPerMillisecond);

        private DateTime ReadTimeIfBitSet(byte[] bytes, ref int pos, VarBitmap<RobotSentOrder.Field> bitmap, DateTime prevValue, RobotSentOrder.Field field)
        {
            // A clear bit means the field is unchanged, and nothing is read from the stream.
            if (!bitmap.GetBit(field))
            {
                return prevValue;
            }

            DateTime value;
            try
            {
                Int64 t = VarInt.GetInt64(bytes, ref pos);
                // The encoded value is scaled by the configured precision to get ticks. With
                // precision P and a read value of 3, the result is 3P ticks after the base time.
                t *= _settings.TransactTimePreision;
                // A field that has never been set (MinValue) is based on the reference date.
                // Otherwise the value is a delta from the previous time.
                if (prevValue == DateTime.MinValue)
                {
                    value = RobotSentOrder.ReferenceDate;
                    value = value.AddTicks(t);
                }
                else
                {
                    value = prevValue.AddTicks(t);
                }
            }
            catch (Exception)
            {
                // Any failure, including AddTicks leaving the DateTime range, keeps the previous
                // value instead of failing the whole message.
                value = prevValue;
            }
            return value;
        }

        #endregion
    }
}
