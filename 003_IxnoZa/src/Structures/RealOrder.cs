/*
 * Holds an order's exchange-facing state on top of the base Order: identifiers, routing fields,
 * price and quantity limits, status and flags. Most members are plain get/set wrappers. A few
 * setters normalize input: CrossID and ReplacedCrossID strip delimiter characters and keep at most
 * the last 200 characters, Symbol trims whitespace, and MaxShow ignores negative values. The copy
 * constructor runs the base copy first and then copies this class's values field by field. IsOpen
 * classifies a status as live or terminal, ToString builds a one-line log description, Equals
 * compares values and then defers to the base, and CreateMock builds a filled-in sample instance.
 */
using System;
using System.Text;

namespace IxnoZa.Structures
{
    public class RealOrder : Order
    {
        /// <summary>
        /// Defaults to FIX44. The copy constructor copies it, Equals compares it and ToString
        /// prints it.
        /// </summary>
        private FIXversion msgversion = FIXversion.FIX44; // in this case its the outMsgversion.

        protected bool resetVolume;

        private string outSideClOrdID;
        private bool changedOutOfRobot;

        private bool isUnknown; //it assumes the fields depending on the scenario. If !createdByRobot && !ExplicitByOMS, then it assumes that MegaExchange was changed out of the robot's orders.

        private bool byPassXP;
        /// <summary>
        /// Starts at -1, which ToString treats as unset and leaves out of its output until a value
        /// of 0 or more is assigned.
        /// </summary>
        private int mMIIposI = -1;
        private string deskID;

        private string targetCompID; //it is the Exchange. This field is a reference.

        private string senderCompID; //it is the OMS itself. This field is a reference.

        /// <summary>
        /// Stays null until CrossID is assigned. The CrossID setter sanitizes the value, but the
        /// copy constructor and CreateMock write this field directly.
        /// </summary>
        private string crossID = null; //548. Let it to be "default" value. 

        private string replacedCrossID = null; //If this CrossOrder was replaced, we save it here in this field.

        private string orderID;

        private string bIDSAorderID;

        /// <summary>
        /// DateTime.MinValue acts as "not set", and ToString prints EndDayTime only when it differs
        /// from it.
        /// </summary>
        private DateTime endDayTime = DateTime.MinValue;
        /// <summary>
        /// The -1 default means "no index", and ToString prints SymbolIndex only when it is 0 or
        /// more.
        /// </summary>
        private int symbolIndex = -1;
        private AutoPriceLimit autoPriceLimit;
        private string origClOrdID;
        /// <summary>
        /// Protected, so subclasses can write it without the MaxShow setter's check on negative
        /// values. ToString prints it only when it is greater than zero.
        /// </summary>
        protected long maxShow;
        private OrderType ordType = OrderType.LIMIT;
        private string nextClOrdID;

        private long realOrderID;

        /// <summary>
        /// ToString prints ReplaceROID only when it is positive, so 0 means "no replaced order" in
        /// the log line.
        /// </summary>
        private long replaceROID;

        /// <summary>
        /// Starting from "" rather than null lets the Symbol getter call Trim on a fresh instance
        /// without throwing.
        /// </summary>
        private string symbol = "";

        /// <summary>
        /// A float, so Equals compares prices exactly. For example, 30.49f and 30.490002f count as
        /// different orders.
        /// </summary>
        private float priceLimit;
        private float lastPriceLimit;

        private TimeinForce timeinForce = IxnoZa.Structures.TimeinForce.RunOrCancel;
        private RealOrderStatus orderStatus;
        /// <summary>
        /// Set to the local time when the object is constructed, not when the order is sent. The
        /// copy constructor overwrites it with the source's timestamp.
        /// </summary>
        private DateTime transactionTime = DateTime.Now;

        private long otherOrdersQty;
        private bool manual;
        private bool isFake;
        private Exchange exchange;

        private string securityID;
        private string securityIDSource;
        private OrderReason orderReason;

        private OrderReason lastOrderReason;

        private bool entrypoint;//is it the 1st order of the rule (entrypoint).

        private long _position;

        public bool IsFake { get => isFake; set => isFake = value; }
        public int MMIIposI { get => mMIIposI; set => mMIIposI = value; }
        public string BIDSAorderID { get => bIDSAorderID; set => bIDSAorderID = value; }
        public string OrderID { get => orderID; set => orderID = value; }
        public DateTime EndDayTime { get => endDayTime; set => endDayTime = value; }

        public bool Entrypoint { get => entrypoint; set => entrypoint = value; }
        /// <summary>
        /// The setter turns the incoming text into a single-line value that is safe to carry inside
        /// a FIX field. Each Environment.NewLine becomes " - ", each "=" becomes "::" and each SOH
        /// character ((char)1) becomes "_", because "=" and SOH separate tags and fields in FIX
        /// messages. The result is then trimmed. Assigning null clears the field.
        /// </summary>
        public string CrossID
        {
            get
            {
                return crossID;
            }
            set
            {
                if (value != null)
                {
                    crossID = value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace((char)1, '_').Trim();

                    // The length check runs after trimming, and the tail is kept rather than the
                    // head. For example, a 250-character value becomes Substring(50, 200), which
                    // is its last 200 characters.
                    if (crossID.Length > 200)
                    {
                        crossID = crossID.Substring(crossID.Length - 200, 200);
                    }
                }
                else
                    crossID = null;
            }
        }
        /// <summary>
        /// Uses the same sanitizing and 200-character tail rule as CrossID, so a replaced cross ID
        /// and the current cross ID are stored in the same form.
        /// </summary>
        public string ReplacedCrossID
        {
            get
            {
                return replacedCrossID;
            }
            set
            {
                if (value != null)
                {
                    replacedCrossID = value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace((char)1, '_').Trim();

                    if (replacedCrossID.Length > 200)
                    {
                        replacedCrossID = replacedCrossID.Substring(replacedCrossID.Length - 200, 200);
                    }

                }
                else
                    replacedCrossID = null;
            }
        }
        public FIXversion Msgversion { get => msgversion; set => msgversion = value; }
        public string SenderCompID { get => senderCompID; set => senderCompID = value; }
        public string TargetCompID { get => targetCompID; set => targetCompID = value; }
        public string DeskID { get => deskID; set => deskID = value; }
        public bool ByPassXP { get => byPassXP; set => byPassXP = value; }
        public string OutSideClOrdID { get => outSideClOrdID; set => outSideClOrdID = value; }
        public bool ChangedOutOfRobot { get => changedOutOfRobot; set => changedOutOfRobot = value; }
        public bool IsUnknown { get => isUnknown; set => isUnknown = value; }
        public bool ResetVolume { get => resetVolume; set => resetVolume = value; }
        public int SymbolIndex { get => symbolIndex; set => symbolIndex = value; }
        public OrderReason OrderReason { get => orderReason; set => orderReason = value; }
        public OrderReason LastOrderReason { get => lastOrderReason; set => lastOrderReason = value; }
        public OrderType OrdType { get => ordType; set => ordType = value; }
        public long ReplaceROID
        {
            get
            {
                return replaceROID;
            }
            set
            {
                replaceROID = value;
            }
        }
        public long RealOrderID
        {
            get
            {
                return realOrderID;
            }
            set
            {
                realOrderID = value;
            }
        }
        public AutoPriceLimit AutoPriceLimit { get => autoPriceLimit; set => autoPriceLimit = value; }
        public string OrigClOrdID { get => origClOrdID; set => origClOrdID = value; }
        public string NextClOrdID { get => nextClOrdID; set => nextClOrdID = value; }

        public bool Manual { get => manual; set => manual = value; }
        /// <summary>
        /// Both directions trim, so " TELB4 " is stored and returned as "TELB4". The setter calls
        /// Trim on the incoming value, so assigning null throws a NullReferenceException.
        /// </summary>
        public string Symbol { get { return symbol.Trim(); } set { symbol = value.Trim(); } }
        public float PriceLimit { get => priceLimit; set => priceLimit = value; }
        public float LastPriceLimit { get => lastPriceLimit; set => lastPriceLimit = value; }
        public TimeinForce TimeinForce { get => timeinForce; set => timeinForce = value; }
        public RealOrderStatus OrderStatus { get => orderStatus; set => orderStatus = value; }
        public DateTime TransactionTime { get => transactionTime; set => transactionTime = value; }
        public long OtherOrdersQty { get => otherOrdersQty; set => otherOrdersQty = value; }
        public Exchange Exchange { get => exchange; set => exchange = value; }
        public string SecurityID { get => securityID; set => securityID = value; }
        public string SecurityIDSource { get => securityIDSource; set => securityIDSource = value; }
        /// <summary>
        /// A negative value is silently ignored and the previous value stays. For example, setting
        /// 100 and then -5 leaves MaxShow at 100. Zero is accepted, and ToString then leaves
        /// MaxShow out.
        /// </summary>
        public long MaxShow
        {
            get
            {
                return maxShow;
            }

            set
            {
                if (value >= 0)
                    maxShow = value;
            }
        }
        public long Position { get => _position; set => _position = value; }

        public RealOrder()
        {
        }

        /// <summary>
        /// Runs the base copy first, then copies most values through backing fields. Because of
        /// this, the CrossID, ReplacedCrossID and Symbol setters' normalization is not applied
        /// again, and the source's MaxShow is copied even though the setter would reject a negative
        /// one. Strings are immutable, so sharing them between the two orders is harmless.
        /// </summary>
        public RealOrder(RealOrder other) : base(other)
        {
            msgversion = other.msgversion;
            resetVolume = other.resetVolume;
            DeskID = other.DeskID;
            OutSideClOrdID = other.OutSideClOrdID;
            IsUnknown = other.IsUnknown;
            ChangedOutOfRobot = other.ChangedOutOfRobot;
            ByPassXP = other.ByPassXP;
            targetCompID = other.targetCompID;
            senderCompID = other.senderCompID;
            crossID = other.crossID;
            replacedCrossID = other.replacedCrossID;
            orderID = other.orderID;
            EndDayTime = other.EndDayTime;
            bIDSAorderID = other.bIDSAorderID;
            symbolIndex = other.symbolIndex;
            mMIIposI = other.mMIIposI;
            autoPriceLimit = other.autoPriceLimit;
            origClOrdID = other.origClOrdID;
            maxShow = other.maxShow;
            ordType = other.ordType;
            nextClOrdID = other.nextClOrdID;
            realOrderID = other.realOrderID;
            ReplaceROID = other.ReplaceROID;
            symbol = other.symbol;
            priceLimit = other.priceLimit;
            lastPriceLimit = other.lastPriceLimit;
            timeinForce = other.timeinForce;
            orderStatus = other.orderStatus;
            transactionTime = other.transactionTime;
            otherOrdersQty = other.otherOrdersQty;
            manual = other.manual;
            IsFake = other.IsFake;
            exchange = other.exchange;
            securityID = other.securityID;
            securityIDSource = other.securityIDSource;
            orderReason = other.orderReason;
            entrypoint = other.entrypoint;
            // These members come from the base class and are assigned again here, after
            // base(other) has run.
            IsBroker = other.IsBroker;
            EnteringFirm = other.EnteringFirm;
            EnteringFirmName = other.EnteringFirmName;
            MegaBolsaPortNumber = other.MegaBolsaPortNumber;
            Position = other.Position;
        }

        /// <summary>
        /// Six statuses (Filled, DoneForDay, Canceled, Rejected, Expired and PartiallyCanceled)
        /// count as closed. Every other value returns true, including NewOrder and any status not
        /// listed here.
        /// </summary>
        public static bool IsOpen(RealOrderStatus status)
        {
            switch (status)
            {
                case RealOrderStatus.Filled:
                case RealOrderStatus.DoneForDay:
                case RealOrderStatus.Canceled:
                case RealOrderStatus.Rejected:
                case RealOrderStatus.Expired:
                case RealOrderStatus.PartiallyCanceled:
                    return false;
                default: return true;
            }
        }

        /// <summary>
        /// Builds space-separated name=value pairs, starting with " Details:" and a fixed msgType
        /// tag. Several entries appear only when they carry a value: ReplaceROID above zero,
        /// non-null comp IDs, ByPassXP true, MaxShow above zero, EndDayTime not MinValue, and
        /// SymbolIndex or MMIIposI at 0 or more. A null string field prints as its name followed by
        /// nothing, because concatenating with null gives just the prefix.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strB = new StringBuilder();
            strB.Append(" Details: ");
            strB.Append(" msgType=EFRealOrderMsg");
            strB.Append(" RealOrderID=" + RealOrderID.ToString());

            if (ReplaceROID > 0)
                strB.Append(" ReplaceROID=" + ReplaceROID.ToString());

            strB.Append(" OMS OrderID=" + OrderID);

            strB.Append(" OrderStatus=" + OrderStatus.ToString());
            strB.Append(" TransactionTime=" + TransactionTime.ToString());
            strB.Append(" Symbol=" + Symbol);
            strB.Append(" OrderSide=" + OrderSide.ToString());
            strB.Append(" Msgversion=" + Msgversion.ToString());
            if (targetCompID != null)
                strB.Append(" targetCompID=" + targetCompID);
            strB.Append(" ResetVolume=" + ResetVolume.ToString());
            strB.Append(" DeskID=" + DeskID);
            strB.Append(" OutSideClOrdID=" + OutSideClOrdID);
            strB.Append(" IsUnknown=" + IsUnknown.ToString());
            strB.Append(" ChangedOutOfRobot=" + ChangedOutOfRobot.ToString());
            if (senderCompID != null)
                strB.Append(" senderCompID=" + senderCompID);
            if (ByPassXP)
                strB.Append(" ByPassXP=" + ByPassXP.ToString());
            strB.Append(" OrdType=" + OrdType.ToString());
            strB.Append(" OrderQty=" + OrderQty.ToString());
            if (MaxShow > 0)
                strB.Append(" MaxShow=" + MaxShow.ToString());
            if (EndDayTime != DateTime.MinValue)
                strB.Append(" EndDayTime=" + EndDayTime.ToString());

            strB.Append(" AutoPriceLimit=" + AutoPriceLimit.ToString());
            strB.Append(" PriceLimit=" + PriceLimit.ToString());

            // The base class's text is placed between PriceLimit and BIDSAorderID, so base fields
            // appear in the middle of the line and not at the end.
            strB.Append(base.ToString());

            strB.Append(" BIDSAorderID=" + BIDSAorderID);
            strB.Append(" TimeinForce=" + TimeinForce.ToString());
            if (SymbolIndex >= 0)
                strB.Append(" SymbolIndex=" + SymbolIndex.ToString());
            if (MMIIposI >= 0)
                strB.Append(" MMIIposI=" + MMIIposI.ToString());
            strB.Append(" OtherOrdersQty=" + OtherOrdersQty.ToString());

            strB.Append(" Exchange=" + Exchange.ToString());
            strB.Append(" SecurityID=" + SecurityID);
            strB.Append(" SecurityIDSource=" + SecurityIDSource);

            strB.Append(" OrigClOrdID=" + OrigClOrdID);
            strB.Append(" NextClOrdID=" + NextClOrdID);

            strB.Append(" LastOrderQty=" + LastOrderQty.ToString());
            strB.Append(" LastPriceLimit=" + LastPriceLimit.ToString());

            strB.Append(" Manual=" + Manual.ToString());
            strB.Append(" IsFake=" + IsFake.ToString());

            strB.Append(" Entrypoint=" + Entrypoint.ToString());

            strB.Append(" Reason=" + OrderReason.ToString());

            strB.Append(" CrossID=" + CrossID);
            strB.Append(" replacedCrossID=" + replacedCrossID);

            strB.Append(" EnteringFirm=" + EnteringFirm);
            strB.Append(" EnteringFirmName=" + EnteringFirmName);

            strB.Append(" Position=" + Position.ToString());

            return strB.ToString();
        }

        /// <summary>
        /// Compares value by value and returns false at the first mismatch, then calls base.Equals.
        /// String comparisons use value equality, and Symbol is compared after trimming.
        /// TransactionTime is compared to the tick, so two otherwise identical orders built a
        /// moment apart are unequal. Passing null throws a NullReferenceException on the first
        /// line, because other.IsFake is read without a check.
        /// </summary>
        public bool Equals(RealOrder other)
        {
            if (IsFake != other.IsFake)
                return false;
            if (BIDSAorderID != other.BIDSAorderID)
                return false;
            if (OrderID != other.OrderID)
                return false;

            if (Entrypoint != other.Entrypoint)
                return false;
            if (CrossID != other.CrossID)
                return false;
            if (Msgversion != other.Msgversion)
                return false;
            if (SenderCompID != other.SenderCompID)
                return false;
            if (TargetCompID != other.TargetCompID)
                return false;
            if (DeskID != other.DeskID)
                return false;
            if (OutSideClOrdID != other.OutSideClOrdID)
                return false;
            if (IsUnknown != other.IsUnknown)
                return false;
            if (ChangedOutOfRobot != other.ChangedOutOfRobot)
                return false;
            if (ByPassXP != other.ByPassXP)
                return false;
            if (ResetVolume != other.ResetVolume)
                return false;
            if (SymbolIndex != other.SymbolIndex)
                return false;
            if (MMIIposI != other.MMIIposI)
                return false;
            if (OrderReason != other.OrderReason)
                return false;
            if (LastOrderReason != other.LastOrderReason)
                return false;
            if (OrdType != other.OrdType)
                return false;

            if (ReplaceROID != other.ReplaceROID)
                return false;
            if (RealOrderID != other.RealOrderID)
                return false;
            if (AutoPriceLimit != other.AutoPriceLimit)
                return false;
            if (OrigClOrdID != other.OrigClOrdID)
                return false;
            if (NextClOrdID != other.NextClOrdID)
                return false;

            if (Manual != other.Manual)
                return false;
            if (Symbol != other.Symbol)
                return false;
            if (PriceLimit != other.PriceLimit)
                return false;
            if (LastPriceLimit != other.LastPriceLimit)
                return false;
            if (TimeinForce != other.TimeinForce)
                return false;
            if (OrderStatus != other.OrderStatus)
                return false;
            if (TransactionTime != other.TransactionTime)
                return false;
            if (OtherOrdersQty != other.OtherOrdersQty)
                return false;
            if (Exchange != other.Exchange)
                return false;
            if (SecurityID != other.SecurityID)
                return false;
            if (SecurityIDSource != other.SecurityIDSource)
                return false;
            if (MaxShow != other.MaxShow)
                return false;
            if (Position != other.Position)
                return false;
            if (EndDayTime != other.EndDayTime)
                return false;

            // Reached only after every RealOrder check above has passed.
            return base.Equals(other);
        }

        /// <summary>
        /// The hash comes only from the base. Two orders that differ only in RealOrder values share
        /// a hash code, and hash-based collections then tell them apart through Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The pattern match returns false for null or for any non-RealOrder value before the typed
        /// overload runs, so null is handled here, unlike in Equals(RealOrder).
        /// </summary>
        public override bool Equals(object other) => other is RealOrder o && Equals(o);



        /// <summary>
        /// The object initializer can set private fields here because it runs inside the class, so
        /// the CrossID, Symbol and MaxShow setters are bypassed. For example, crossID is set to
        /// string.Empty without sanitizing. transactionTime is DateTime.Now, so two mocks created
        /// at different moments are not Equal.
        /// </summary>
        public static RealOrder CreateMock()
        {
            return new RealOrder
            {
                autoPriceLimit = IxnoZa.Structures.AutoPriceLimit.Take,
                BmfCode = "LorraLin",
                clientAccount = "10",
                crossID = string.Empty,
                exchange = IxnoZa.Structures.Exchange.Bovespa,
                IsBroker = false,
                lastOrderQty = 100,
                manual = false,
                maxShow = 0,
                MegaBolsaPortNumber = 0,
                modifyingTraderID = string.Empty,
                msgversion = FIXversion.FIX44,
                nextClOrdID = "fdfkljdslfdsl",
                OnBehalfOfTraderID = "sample.trader",
                orderQty = 10000,
                orderReason = IxnoZa.Structures.OrderReason.Goodprice,
                orderSide = IxnoZa.Structures.OrderSide.Buy,
                orderStatus = RealOrderStatus.NewOrder,
                ordType = OrderType.LIMIT,
                origClOrdID = "dfdfdsfdss",
                otherOrdersQty = 1000,
                possResend = false,
                priceLimit = 30.49f,
                realOrderID = 171,
                RobotID = "T1",
                securityID = "BRUDI92910",
                securityIDSource = "ISIN",
                senderCompID = "SENDERFIRM",
                symbol = "TELB4",
                symbolIndex = 0,
                targetCompID = "PNTOMS",
                timeinForce = IxnoZa.Structures.TimeinForce.ValidForTheDay,
                traderID = "sampletrader",
                transactionTime = DateTime.Now,
                VirtualOrderID = 100
            };
        }

    }
}
