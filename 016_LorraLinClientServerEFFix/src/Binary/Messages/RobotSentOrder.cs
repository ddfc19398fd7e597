/*
 * Holds one robot-sent order as a binary message of type IntMsgType.RobotSentOrder: numeric ids,
 * quantities, prices, timestamps, flags, enums and string identifiers. Each value sits in a
 * private field whose starting value marks it as unset. ToString prints only values that differ
 * from those markers, apart from ObjId, RealOrderId and Manual, which it always prints. Equals
 * compares the values one by one, and GetHashCode mixes only ObjId and RealOrderId. The copy
 * constructor takes every value from another instance, while CopyDiffFields takes only
 * TransactTime. PackRealOrderStatus and UnpackRealOrderStatus map a RealOrderStatus to and from a
 * reordered unsigned number.
 */
using System;
using System.Text;
using IxnoZa.Structures;

using LorraLin.ClientServer.Binary;
using LorraLin.ClientServer.Binary.MD;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using MsgType = LorraLin.ClientServer.Binary.Messages.MsgType;
using Exchange = LorraLin.Fix.Exchange;

namespace LorraLin.ClientServer.EFFix.Binary.Messages
{
    /// <summary>
    /// A mutable data holder: each property is a bare get/set over its field with no validation, so
    /// a caller can write a sentinel value back and ToString will then treat it as unset.
    /// </summary>
    public class RobotSentOrder : LorraLin.ClientServer.Binary.Messages.IMessage
    {
        /// <summary>
        /// Flags start false. ToString prints ResetVolume, PossResend, IsExecutionPart and
        /// IsSimulatedExecution only when they are true, but prints Manual whether it is true or
        /// false.
        /// </summary>
        private bool _manual;
        private bool _possResend;
        private bool _resetVolume;
        private bool _isExecutionPart;
        private bool _isSimulatedExecution;
        /// <summary>
        /// String fields stay null until set, and ToString skips null ones. An empty string is not
        /// null, so it still prints as the label followed by nothing.
        /// </summary>
        private string _symbol;
        private string _orderId;
        private string _crossId;
        private string _robotId;
        private string _traderId;
        private string _lastExecId;
        private string _senderCompId;
        private string _targetCompId;
        private string _origClOrdID;
        private string _clOrdID;
        private string _account;
        private string _text;
        private string _onBehalfOfTraderId;
        private string _accessorCode;
        /// <summary>
        /// Side starts at default(Side), and ToString leaves it out while it equals 0.
        /// </summary>
        private Side _side;
        private OrderReason _orderReason;
        private AutoPriceLimit _autoPriceLimit;
        /// <summary>
        /// Each field from here down starts at the value ToString tests to decide it is unset:
        /// MinValue for times, spans, longs and decimals, and the named enum members for Exchange
        /// and Status. If you change a default here, change the matching check in ToString too.
        /// </summary>
        private DateTime _sendingTime = DateTime.MinValue;
        private DateTime _transactTime = DateTime.MinValue;
        private Exchange _exchange = Exchange.NonSpecified;
        /// <summary>
        /// Expired also serves as the unset marker, so ToString never prints a status that really
        /// is Expired.
        /// </summary>
        private RealOrderStatus _status = RealOrderStatus.Expired;
        private TimeSpan _latency = TimeSpan.MinValue;
        private TimeSpan _latency2 = TimeSpan.MinValue;
        /// <summary>
        /// Unsigned fields use MaxValue as their marker, since MinValue would be zero. ToString
        /// checks LegIndex against UInt16.MaxValue but prints ObjId even when it is still
        /// UInt32.MaxValue.
        /// </summary>
        private uint _objId = UInt32.MaxValue;
        private long _realOrderId = Int64.MinValue;
        private long _virtualOrderId = Int64.MinValue;
        private long _origVirtualOrderId = Int64.MinValue;
        private long _qty = Int64.MinValue;
        private long _prevQty = Int64.MinValue;
        private long _cumQty = Int64.MinValue;
        private long _maxShow = Int64.MinValue;
        private long _position = Int64.MinValue;
        private ushort _legIndex = UInt16.MaxValue;
        private decimal _price = Decimal.MinValue;
        private decimal _prevPrice = Decimal.MinValue;
        private decimal _avgPx = Decimal.MinValue;

        /// <summary>
        /// Leaves every field at the unset default declared above.
        /// </summary>
        public RobotSentOrder()
        {
        }

        /// <summary>
        /// Copies all 41 fields through their properties; a null other throws here. Strings end up
        /// shared with other, but because strings are immutable, a later set on either object does
        /// not reach the other one.
        /// </summary>
        public RobotSentOrder(RobotSentOrder other)
        {
            ObjId = other.ObjId;
            Qty = other.Qty;
            PrevQty = other.PrevQty;
            CumQty = other.CumQty;
            MaxShow = other.MaxShow;
            Position = other.Position;
            RealOrderId = other.RealOrderId;
            VirtualOrderId = other.VirtualOrderId;
            OrigVirtualOrderId = other.OrigVirtualOrderId;
            LegIndex = other.LegIndex;
            Manual = other.Manual;
            ResetVolume = other.ResetVolume;
            PossResend = other.PossResend;
            IsExecutionPart = other.IsExecutionPart;
            IsSimulatedExecution = other.IsSimulatedExecution;
            Price = other.Price;
            PrevPrice = other.PrevPrice;
            AvgPx = other.AvgPx;
            Symbol = other.Symbol;
            Account = other.Account;
            OrderId = other.OrderId;
            CrossId = other.CrossId;
            RobotId = other.RobotId;
            LastExecId = other.LastExecId;
            SenderCompId = other.SenderCompId;
            TargetCompId = other.TargetCompId;
            OrigClOrdID = other.OrigClOrdID;
            ClOrdID = other.ClOrdID;
            AccessorCode = other.AccessorCode;
            Text = other.Text;
            TraderId = other.TraderId;
            OnBehalfOfTraderId = other.OnBehalfOfTraderId;
            Latency = other.Latency;
            Latency2 = other.Latency2;
            TransactTime = other.TransactTime;
            SendingTime = other.SendingTime;
            Side = other.Side;
            Exchange = other.Exchange;
            Status = other.Status;
            OrderReason = other.OrderReason;
            AutoPriceLimit = other.AutoPriceLimit;
        }

        /// <summary>
        /// Names 40 values, one for every property except ObjId, with ExecId standing where the
        /// property is called LastExecId. The members take their numbers from their declaration
        /// order, so inserting one in the middle renumbers every member after it.
        /// RobotSentOrderArgs uses this enum as the key type of its changed-field bitmap.
        /// </summary>
        public enum Field
        {
            Price, PrevPrice, ResetVolume, PossResend,
            TransactTime, Status, ClOrdID, OrigClOrdID, AccessorCode,
            Side, RobotId, OrderId, CrossId, SenderCompId, TargetCompId,
            TraderId, OnBehalfOfTraderId, Account, Exchange, OrderReason,
            AutoPriceLimit,
            RealOrderId, VirtualOrderId, OrigVirtualOrderId, LegIndex,
            Symbol, Manual, IsSimulatedExecution, Qty, PrevQty, MaxShow, Position,
            AvgPx, CumQty, ExecId, Text, Latency, Latency2, IsExecutionPart, 
            SendingTime,
        }

        /// <summary>
        /// A static array holding a subset of Field under the exec-report name. One array instance
        /// is shared by every user of the class.
        /// </summary>
        public static Field[] ExecReportFields = {
            Field.AvgPx, Field.CumQty, Field.PrevPrice, 
            Field.ExecId, Field.Text, Field.OrigClOrdID, Field.PossResend, 
            Field.Latency, Field.Latency2,
            Field.SendingTime,
        };

        /// <summary>
        /// Copied once, when the type is initialized. Because DateTime is a value type, later
        /// changes to SecurityInfo.ReferenceDate do not show up here.
        /// </summary>
        private static DateTime s_referenceDate = LorraLin.ClientServer.Binary.MD.SecurityInfo.ReferenceDate;

        /// <summary>
        /// Static, so a set changes the value for every RobotSentOrder in the process, not only for
        /// one message.
        /// </summary>
        public static DateTime ReferenceDate
        {
            get { return s_referenceDate; }
            set { s_referenceDate = value; }
        }

        public uint ObjId { get { return _objId; } set { _objId = value; } }
        public long Qty { get { return _qty; } set { _qty = value; } }
        public long PrevQty { get { return _prevQty; } set { _prevQty = value; } }
        public long CumQty { get { return _cumQty; } set { _cumQty = value; } }
        public long MaxShow { get { return _maxShow; } set { _maxShow = value; } }
        public long Position { get { return _position; } set { _position = value; } }
        public long RealOrderId { get { return _realOrderId; } set { _realOrderId = value; } }
        public long VirtualOrderId { get { return _virtualOrderId; } set { _virtualOrderId = value; } }
        public long OrigVirtualOrderId { get { return _origVirtualOrderId; } set { _origVirtualOrderId = value; } }
        public ushort LegIndex { get { return _legIndex; } set { _legIndex = value; } }
        public bool Manual { get { return _manual; } set { _manual = value; } }
        public bool ResetVolume { get { return _resetVolume; } set { _resetVolume = value; } }
        public bool PossResend { get { return _possResend; } set { _possResend = value; } }
        public bool IsExecutionPart { get { return _isExecutionPart; } set { _isExecutionPart = value; } }
        public bool IsSimulatedExecution { get { return _isSimulatedExecution; } set { _isSimulatedExecution = value; } }
        public decimal Price { get { return _price; } set { _price = value; } }
        public decimal PrevPrice { get { return _prevPrice; } set { _prevPrice = value; } }
        public decimal AvgPx { get { return _avgPx; } set { _avgPx = value; } }
        public string Symbol { get { return _symbol; } set { _symbol = value; } }
        public string Account { get { return _account; } set { _account = value; } }
        public string OrderId { get { return _orderId; } set { _orderId = value; } }
        public string CrossId { get { return _crossId; } set { _crossId = value; } }
        public string RobotId { get { return _robotId; } set { _robotId = value; } }
        public string LastExecId { get { return _lastExecId; } set { _lastExecId = value; } }
        public string SenderCompId { get { return _senderCompId; } set { _senderCompId = value; } }
        public string TargetCompId { get { return _targetCompId; } set { _targetCompId = value; } }
        public string OrigClOrdID { get { return _origClOrdID; } set { _origClOrdID = value; } }
        public string ClOrdID { get { return _clOrdID; } set { _clOrdID = value; } }
        public string AccessorCode { get { return _accessorCode; } set { _accessorCode = value; } }
        public string Text { get { return _text; } set { _text = value; } }
        public string TraderId { get { return _traderId; } set { _traderId = value; } }
        public string OnBehalfOfTraderId { get { return _onBehalfOfTraderId; } set { _onBehalfOfTraderId = value; } }
        public TimeSpan Latency { get { return _latency; } set { _latency = value; } }
        public TimeSpan Latency2 { get { return _latency2; } set { _latency2 = value; } }
        public DateTime SendingTime { get { return _sendingTime; } set { _sendingTime = value; } }
        public DateTime TransactTime { get { return _transactTime; } set { _transactTime = value; } }
        public Side Side { get { return _side; } set { _side = value; } }
        public Exchange Exchange { get { return _exchange; } set { _exchange = value; } }
        public RealOrderStatus Status { get { return _status; } set { _status = value; } }
        public OrderReason OrderReason { get { return _orderReason; } set { _orderReason = value; } }
        public AutoPriceLimit AutoPriceLimit { get { return _autoPriceLimit; } set { _autoPriceLimit = value; } }

        /// <summary>
        /// Casts the internal enum value, so this message reports 642 through the shared MsgType
        /// type.
        /// </summary>
        public MsgType MsgType { get { return (MsgType)IntMsgType.RobotSentOrder; } }

        /// <summary>
        /// Swaps two 40-wide bands and moves the rest up. Values 0 to 49 stay the same. 50 to 89
        /// become 90 to 129; for example, 60 becomes 100. 90 to 129 become 50 to 89; for example,
        /// 100 becomes 60. PartiallyCanceled and Expired become 130 and 131 when their values are
        /// 130 or more. Any other value of 130 or more gets 10 added, so 135 becomes 145.
        /// </summary>
        public uint PackRealOrderStatus(RealOrderStatus status)
        {
            var i = (uint)status;
            if (i < 50) { return i; }
            if (i < 90) { return i + 40; }
            if (i < 130) { return i - 40; }

            switch (i)
            {
                case (uint)RealOrderStatus.PartiallyCanceled: return 130;
                case (uint)RealOrderStatus.Expired: return 131;
                default: return i + 10;
            }
        }

        /// <summary>
        /// Reverses PackRealOrderStatus, checking the ranges in a different order. Below 50 the
        /// value passes through unchanged. From 140 up, 10 is subtracted, so 145 returns 135. The
        /// values 130 and 131 are checked before the band tests because the band tests would
        /// otherwise catch them. 50 to 89 get 40 added, so 60 returns 100. Everything else left, 90
        /// to 139, has 40 subtracted, so 100 returns 60.
        /// </summary>
        public RealOrderStatus UnpackRealOrderStatus(uint s)
        {
            if (s < 50) { return (RealOrderStatus)(short)s; }
            if (s >= 140) { return (RealOrderStatus)(short)(s - 10); }
            if (s == 130) { return RealOrderStatus.PartiallyCanceled; }
            if (s == 131) { return RealOrderStatus.Expired; }
            if (s < 90) { return (RealOrderStatus)(short)(s + 40); }
            return (RealOrderStatus)(short)(s - 40);
        }

        /// <summary>
        /// Builds a single-line dump prefixed "RSO:". Values still at their unset markers are
        /// omitted, which keeps log lines short but also hides any real value that happens to equal
        /// a marker.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("RSO: ObjId="); sb.Append(ObjId);
            sb.Append(" RealOrderId="); sb.Append(RealOrderId);
            if (_virtualOrderId != Int64.MinValue)
                { sb.Append(" VirtualOrderId="); sb.Append(_virtualOrderId); }
            if (_origVirtualOrderId != Int64.MinValue)
                { sb.Append(" OrigVirtualOrderId="); sb.Append(_origVirtualOrderId); }
            if (_symbol != null) { sb.Append(" Symbol="); sb.Append(_symbol); }
            if (_text != null) { sb.Append(" Text='"); sb.Append(_text); sb.Append('\''); }
            if (_legIndex != UInt16.MaxValue) { sb.Append(" LegIndex="); sb.Append(_legIndex); }
            if (_qty != Int64.MinValue) { sb.Append(" Qty="); sb.Append(_qty); }
            if (_cumQty != Int64.MinValue) { sb.Append(" CumQty="); sb.Append(_cumQty); }
            if (_prevQty != Int64.MinValue) { sb.Append(" PrevQty="); sb.Append(_prevQty); }
            if (_price != Decimal.MinValue) { sb.Append(" Price="); sb.Append(_price); }
            if (_avgPx != Decimal.MinValue) { sb.Append(" AvgPx="); sb.Append(_avgPx); }
            if (_prevPrice != Decimal.MinValue) { sb.Append(" PrevPrice="); sb.Append(_prevPrice); }
            if (_maxShow != Int64.MinValue) { sb.Append(" MaxShow="); sb.Append(_maxShow); }
            if (_position != Int64.MinValue) { sb.Append(" Position="); sb.Append(_position); }
            if (_transactTime != DateTime.MinValue) { sb.Append(" TransactTime="); sb.Append(_transactTime); }
            if (_sendingTime != DateTime.MinValue) { sb.Append(" SendingTime="); sb.Append(_sendingTime); }
            if (_latency != TimeSpan.MinValue) { sb.Append(" Latency="); sb.Append(_latency); }
            if (_latency2 != TimeSpan.MinValue) { sb.Append(" Latency2="); sb.Append(_latency2); }
            sb.Append(" Manual="); sb.Append(Print.AsYN(Manual));
            if (_resetVolume) { sb.Append(" ResetVolume="); sb.Append(Print.AsYN(_resetVolume)); }
            if (_possResend) { sb.Append(" PossResend="); sb.Append(Print.AsYN(_possResend)); }
            if (_isExecutionPart) { sb.Append(" IsExecutionPart="); sb.Append(Print.AsYN(_isExecutionPart)); }
            if (_isSimulatedExecution) { sb.Append(" IsSimulatedExecution="); sb.Append(Print.AsYN(_isSimulatedExecution)); }
            if (_account != null) { sb.Append(" Account="); sb.Append(_account); }
            if (_orderId != null) { sb.Append(" OrderId="); sb.Append(_orderId); }
            if (_crossId != null) { sb.Append(" CrossId="); sb.Append(_crossId); }
            if (_robotId != null) { sb.Append(" RobotId="); sb.Append(_robotId); }
            if (_lastExecId != null) { sb.Append(" LastExecId="); sb.Append(_lastExecId); }
            if (_senderCompId != null) { sb.Append(" SenderCompId="); sb.Append(_senderCompId); }
            if (_targetCompId != null) { sb.Append(" TargetCompId="); sb.Append(_targetCompId); }
            if (_clOrdID != null) { sb.Append(" ClOrdID="); sb.Append(_clOrdID); }
            if (_origClOrdID != null) { sb.Append(" OrigClOrdID="); sb.Append(_origClOrdID); }
            if (_accessorCode != null) { sb.Append(" AccessorCode="); sb.Append(_accessorCode); }
            if (_traderId != null) { sb.Append(" TraderId="); sb.Append(_traderId); }
            if (_onBehalfOfTraderId != null) { sb.Append(" OnBehalfOfTraderId="); sb.Append(_onBehalfOfTraderId); }
            if (_side != 0) { sb.Append(" Side="); sb.Append(_side); }
            if (_exchange != Exchange.NonSpecified) { sb.Append(" Exchange="); sb.Append(_exchange); }
            if (_status != RealOrderStatus.Expired) { sb.Append(" Status="); sb.Append(_status); }
            if (_orderReason != OrderReason.None) { sb.Append(" OrderReason="); sb.Append(_orderReason); }
            if (_autoPriceLimit != AutoPriceLimit.None) { sb.Append(" AutoPriceLimit="); sb.Append(_autoPriceLimit); }
            return sb.ToString();
        }

        /// <summary>
        /// Compares every field except IsExecutionPart, so two orders that differ only in that flag
        /// count as equal. Value fields are compared first and strings last, through
        /// StringUtils.AreEqualMatchingNullAndEmpty rather than ==. The first mismatch returns
        /// false.
        /// </summary>
        public bool Equals(RobotSentOrder other)
        {
            if (ObjId != other.ObjId) return false;
            if (RealOrderId != other.RealOrderId) return false;
            if (VirtualOrderId != other.VirtualOrderId) return false;
            if (OrigVirtualOrderId != other.OrigVirtualOrderId) return false;
            if (TransactTime != other.TransactTime) return false;
            if (SendingTime != other.SendingTime) return false;
            if (Latency != other.Latency) return false;
            if (Latency2 != other.Latency2) return false;
            if (ResetVolume != other.ResetVolume) return false;
            if (IsSimulatedExecution != other.IsSimulatedExecution) return false;
            if (Manual != other.Manual) return false;
            if (PossResend != other.PossResend) return false;
            if (Qty != other.Qty) return false;
            if (CumQty != other.CumQty) return false;
            if (PrevQty != other.PrevQty) return false;
            if (MaxShow != other.MaxShow) return false;
            if (Position != other.Position) return false;
            if (LegIndex != other.LegIndex) return false;
            if (Price != other.Price) return false;
            if (AvgPx != other.AvgPx) return false;
            if (PrevPrice != other.PrevPrice) return false;
            if (Side != other.Side) return false;
            if (Exchange != other.Exchange) return false;
            if (Status != other.Status) return false;
            if (OrderReason != other.OrderReason) return false;
            if (AutoPriceLimit != other.AutoPriceLimit) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(Symbol, other.Symbol)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(Text, other.Text)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(OrderId, other.OrderId)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(CrossId, other.CrossId)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(RobotId, other.RobotId)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(TraderId, other.TraderId)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(LastExecId, other.LastExecId)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(SenderCompId, other.SenderCompId)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(TargetCompId, other.TargetCompId)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(OrigClOrdID, other.OrigClOrdID)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(ClOrdID, other.ClOrdID)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(Account, other.Account)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(OnBehalfOfTraderId, other.OnBehalfOfTraderId)) return false;
            if (!StringUtils.AreEqualMatchingNullAndEmpty(AccessorCode, other.AccessorCode)) return false;
            return true;
        }

        /// <summary>
        /// Returns false for null or for anything that is not a RobotSentOrder; `as` still lets
        /// subclasses through. Otherwise it defers to the typed overload above.
        /// </summary>
        public override bool Equals(Object other)
        {
            var x = other as RobotSentOrder;
            if (x == null) return false;
            return Equals(x);
        }

        /// <summary>
        /// Copies only TransactTime from other and leaves every other field of this instance as it
        /// was.
        /// </summary>
        internal void CopyDiffFields(RobotSentOrder other)
        {
            TransactTime = other.TransactTime;
        }

        /// <summary>
        /// Hashes ObjId and RealOrderId, which Equals compares by value, so equal orders share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            // For example, with ObjId 5 and RealOrderId 3 the hash is 5 ^ 3 = 6. Swapping the two
            // values gives the same hash, and Equals then tells the two apart.
            return ObjId.GetHashCode() ^ RealOrderId.GetHashCode();
        }
    }
}
