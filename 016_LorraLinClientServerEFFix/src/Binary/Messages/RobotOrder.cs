/*
 * Holds a robot-managed order as message type 641: identifiers, priorities, statuses, price-limit
 * flags, a list of legs and a list of execution coefficients. Callers fill the fields through
 * properties and fill the two lists in place. Equals(RobotOrder, CompareOptions) checks the scalar
 * fields first, then matches legs by LegIndex, passing the same options on to each leg comparison.
 * ToString builds a one-line text of the order for logs. ReferenceDate is a single static value
 * shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IxnoZa.Structures;
using LorraLin.ClientServer.Binary.MD;
using LorraLin.ClientServer.Binary.Messages;

namespace LorraLin.ClientServer.EFFix.Binary.Messages
{
    public class RobotOrder : IMessage
    {
        /// <summary>
        /// These two start at the extremes of their types until assigned, and ToString always
        /// prints them, so an unassigned order shows these values.
        /// </summary>
        private uint _objId = UInt32.MaxValue;
        private long _virtualOrderId = Int64.MinValue;
        private string _robotId;
        private string _orderId;
        private string _clOrdId;
        private string _origClOrdId;
        private int _priority = 0;
        private int _subPriority = 0;
        private SByte _orderSpeed = 0;
        private bool _outOfPxLim = false;
        private bool _outOfTakePxLim = false;

        /// <summary>
        /// Both statuses start as Unknown, and ToString leaves out any status that is still
        /// Unknown.
        /// </summary>
        private VirtualOrderStatus _status = VirtualOrderStatus.Unknown;
        private VirtualOrderStatus _status2 = VirtualOrderStatus.Unknown;

        /// <summary>
        /// The lists are readonly, and Legs and ExecCoefs have no setters, so callers add and
        /// remove items in place and the list objects are never replaced.
        /// </summary>
        private readonly List<RobotOrderLeg> _legs = new List<RobotOrderLeg>();
        private readonly List<ExecCoef> _execCoefs = new List<ExecCoef>();

        public RobotOrder()
        {
        }

        public uint ObjId
        {
            get { return _objId; }
            set { _objId = value; }
        }

        public long VirtualOrderId
        {
            get { return _virtualOrderId; }
            set { _virtualOrderId = value; }
        }

        public string RobotId
        {
            get { return _robotId; }
            set { _robotId = value; }
        }

        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        public string ClOrdId
        {
            get { return _clOrdId; }
            set { _clOrdId = value; }
        }

        public string OrigClOrdId
        {
            get { return _origClOrdId; }
            set { _origClOrdId = value; }
        }

        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public int SubPriority
        {
            get { return _subPriority; }
            set { _subPriority = value; }
        }

        public SByte OrderSpeed
        {
            get { return _orderSpeed; }
            set { _orderSpeed = value; }
        }

        public VirtualOrderStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public VirtualOrderStatus Status2
        {
            get { return _status2; }
            set { _status2 = value; }
        }

        public Boolean OutOfPxLim
        {
            get { return _outOfPxLim; }
            set { _outOfPxLim = value; }
        }

        public Boolean OutOfTakePxLim
        {
            get { return _outOfTakePxLim; }
            set { _outOfTakePxLim = value; }
        }

        public List<RobotOrderLeg> Legs
        {
            get { return _legs; }
        }

        public List<ExecCoef> ExecCoefs
        {
            get { return _execCoefs; }
        }

        /// <summary>
        /// Static, so setting it changes the value seen through every RobotOrder.
        /// </summary>
        public static DateTime ReferenceDate
        {
            get { return s_referenceDate; }
            set { s_referenceDate = value; }
        }

        /// <summary>
        /// The message type of every RobotOrder.
        /// </summary>
        public const MsgType Id = (MsgType)641;

        /// <summary>
        /// Returns the Id constant, so the type can be checked without an instance.
        /// </summary>
        public MsgType MsgType { get { return Id; } }

        /// <summary>
        /// The values are powers of two and can be combined with |. This class's Equals reads only
        /// IgnoreMissingLegInA itself and forwards the whole set to each leg's Equals.
        /// </summary>
        [Flags]
        public enum CompareOptions
        {
            None = 0,
            OnlyPastStatusTail = 1,
            IgnoreMissingLegInA = 2,
            Create = 4,
            FixMessageId = 8
        }

        /// <summary>
        /// Returns false at the first differing scalar field. VirtualOrderId and ExecCoefs take no
        /// part in the comparison. Strings use ==, so two nulls are equal.
        /// </summary>
        public bool Equals(RobotOrder other, CompareOptions options)
        {
            if (ObjId != other.ObjId)
            {
                return false;
            }
            if (RobotId != other.RobotId)
            {
                return false;
            }
            if (OrderId != other.OrderId)
            {
                return false;
            }
            if (ClOrdId != other.ClOrdId)
            {
                return false;
            }
            if (OrigClOrdId != other.OrigClOrdId)
            {
                return false;
            }
            if (Priority != other.Priority)
            {
                return false;
            }
            if (SubPriority != other.SubPriority)
            {
                return false;
            }
            if (OrderSpeed != other.OrderSpeed)
            {
                return false;
            }
            if (Status != other.Status)
            {
                return false;
            }
            if (Status2 != other.Status2)
            {
                return false;
            }
            if (OutOfPxLim != other.OutOfPxLim)
            {
                return false;
            }
            if (OutOfTakePxLim != other.OutOfTakePxLim)
            {
                return false;
            }

            // Without IgnoreMissingLegInA the leg counts must match. With it, this order may have
            // fewer legs than other but never more. For example, 2 legs against 3 passes with the
            // flag and fails without it.
            int count = Legs.Count;
            int otherCount = other.Legs.Count;
            if ((options & CompareOptions.IgnoreMissingLegInA) == 0)
            {
                if (count != other.Legs.Count)
                {
                    return false;
                }
            }
            else
            {
                if (count > other.Legs.Count)
                {
                    return false;
                }
            }
            // Each leg here is looked up by a linear scan of other's legs for the same LegIndex.
            // Legs of other with no partner here are ignored. For example, legs 0 and 2 against 0,
            // 1 and 2 match, and leg 1 is skipped. The scan stops at the first match, so repeated
            // indexes here are all compared with that one leg.
            for (int i = 0; i < count; i++)
            {
                bool found = false;
                for (int j = 0; j < otherCount; j++)
                {
                    if (Legs[i].LegIndex == other.Legs[j].LegIndex)
                    {
                        // A single unequal leg ends the comparison, and the options reach the leg
                        // so its own flags apply there.
                        if (!Legs[i].Equals(other.Legs[j], options))
                        {
                            return false;
                        }
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses None, so leg counts must match exactly. Objects that are not RobotOrder fall back
        /// to reference equality.
        /// </summary>
        public override bool Equals(object other)
        {
            var o = other as RobotOrder;
            if (o != null)
            {
                return Equals(o, CompareOptions.None);
            }
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Output starts "RO: ObjId=… VirtualOrderId=…". Numeric and bool fields always appear,
        /// while null strings and Unknown statuses are left out. Legs come next, then ExecCoefs
        /// only when there are any.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(64);

            sb.Append("RO: ObjId=");
            sb.Append(_objId);
            sb.Append(" VirtualOrderId=");
            sb.Append(_virtualOrderId);
            if (_robotId != null)
            {
                sb.Append(" RobotId=");
                sb.Append(_robotId);
            }
            if (_orderId != null)
            {
                sb.Append(" OrderId=");
                sb.Append(_orderId);
            }
            if (_clOrdId != null)
            {
                sb.Append(" ClOrdId=");
                sb.Append(_clOrdId);
            }
            if (_origClOrdId != null)
            {
                sb.Append(" OrigClOrdId=");
                sb.Append(_origClOrdId);
            }
            sb.Append(" Priority=");
            sb.Append(_priority);
            sb.Append(" SubPriority=");
            sb.Append(_subPriority);
            sb.Append(" OrderSpeed=");
            sb.Append(_orderSpeed);
            sb.Append(" OutOfPxLim=");
            sb.Append(_outOfPxLim);
            sb.Append(" OutOfTakePxLim=");
            sb.Append(_outOfTakePxLim);
            if (_status != VirtualOrderStatus.Unknown)
            {
                sb.Append(" Status=");
                sb.Append(_status);
            }
            if (_status2 != VirtualOrderStatus.Unknown)
            {
                sb.Append(" Status2=");
                sb.Append(_status2);
            }
            // An empty leg list prints a marker. Otherwise each leg's own ToString is appended
            // directly, with no separator added here.
            if (_legs.Count == 0)
            {
                sb.Append(" Legs:[empty]");
            }
            else
            {
                for (int i = 0; i < _legs.Count; i++)
                {
                    sb.Append(_legs[i]);
                }
            }

            // Entries are joined with ", ", so two coefficients give " ExecCoefs=[Coef=a Px=b
            // Qty=c, Coef=d Px=e Qty=f]".
            if (_execCoefs.Count != 0)
            {
                sb.Append(" ExecCoefs=[");
                for (int i = 0; i < _execCoefs.Count; i++)
                {
                    var ec = _execCoefs[i];
                    if (i != 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append("Coef=");
                    sb.Append(ec.Coef);
                    sb.Append(" Px=");
                    sb.Append(ec.price);
                    sb.Append(" Qty=");
                    sb.Append(ec.Quant);
                }
                sb.Append("]");
            }
            return sb.ToString();
        }

        /// <summary>
        /// RobotId to SubPriority take 0 to 5. OrderSpeed is set to 9, and the members after it
        /// take 10 to 14 implicitly, so no member has 6, 7 or 8. Inserting a member before
        /// VirtualOrderId shifts every implicit value after it.
        /// </summary>
        public enum Field
        {
            RobotId = 0,
            OrderId,
            ClOrdId,
            OrigClOrdId,
            Priority,
            SubPriority,
            OrderSpeed = 9,
            Status,
            Status2,
            OutOfPxLim,
            OutOfTakePxLim,
            VirtualOrderId
        }

        /// <summary>
        /// Every member has an explicit consecutive value from 0 to 39, so reordering the
        /// declarations does not change any number.
        /// </summary>
        public enum LegField
        {
            Symbol = 0,
            NumCanceledSentOrders = 1,
            NumExecutedSentOrders = 2,
            NumOverrunSentOrders = 3,
            NumRejectedSentOrders = 4,
            NumReplacedSentOrders = 5,
            TradingPhase = 6,
            SecurityStatus = 7,
            SecurityGroupStatus = 8,
            ConfCumQty = 9,
            SentCumQty = 10,
            MarketQty = 11,
            ResetMarketQty = 12,
            IgnoredMarketQty = 13,
            BestCounterOfferValue = 14,
            LastPx = 15,
            InputPx = 16,
            AvgPx = 17,
            CashQtyLim = 18,
            Qty = 19,
            ShortVol = 20,
            ShortPx = 21,
            VwapVariable = 22,
            VwapPeriod = 23,
            VwapDay = 24,
            Side = 25,
            SendingTime = 26,
            StatusDescription = 27,
            PastStatuses = 28,
            UsedCoef = 29,
            ExecCoef = 30,
            MarketCoef = 31,
            MarketVega = 32,
            ExecVega = 33,
            IsShort = 34,
            StatusTime = 35,
            IsOutOfPx = 36,
            IsOutOfTakePx = 37,
            ExecCoefOnTake = 38,
            ExecCoefOnImc = 39
        }

        /// <summary>
        /// DateTime is a value type, so this copies SecurityInfo.ReferenceDate once when the
        /// class's static fields are initialized. Later changes to that source are not followed.
        /// </summary>
        private static DateTime s_referenceDate = LorraLin.ClientServer.Binary.MD.SecurityInfo.ReferenceDate;
    }
}
