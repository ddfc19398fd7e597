/*
 * Describes one tradable instrument: its identifiers, exchange, type and subtype, price increment
 * and tick scale, lot size, option and maturity details, underlyings and trading-day times.
 * Several fields start at sentinel values (uint.MaxValue, double.MinValue, DateTime.MinValue,
 * TimeSpan.Zero), which the Has* properties and ToString test to decide whether a value is
 * present. The copy constructor, Equals and ToString each walk the fields in their own order. The
 * class is also a message, tagged with MdMsgType.SecurityInfo.
 */
using System;
using System.Collections.Generic;

using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common.Utils;

namespace LorraLin.ClientServer.Binary.MD
{
    public class SecurityInfo : IMessage
    {
        public MsgType MsgType => (MsgType) MdMsgType.SecurityInfo;

        private string _symbol = "";
        /// <summary>
        /// Null is stored as an empty string, so Symbol never returns null.
        /// </summary>
        public string Symbol { get { return _symbol; } set { if (value == null) { value = ""; } _symbol = value; } }

        private string _securityId = "";
        public string SecurityId { get { return _securityId; } set { _securityId = value; } }

        private string _asset = "";
        public string Asset { get { return _asset; } set { _asset = StringUtils.NullToEmpty(value); } }

        /// <summary>
        /// Unlike most of the string fields, Group starts as null; ToString prints it only once it
        /// is non-null.
        /// </summary>
        private string _group;
        public string Group { get { return _group; } set { _group = value; } }

        private string _signalSource = "";
        public string SignalSource { get { return _signalSource; } set { _signalSource = value; } }

        /// <summary>
        /// Ordered pairs of a string key and an UnderlyingType. Order matters because Equals
        /// compares the pairs position by position, and duplicate keys are allowed because this is
        /// a list, not a dictionary.
        /// </summary>
        private List<KeyValuePair<string, UnderlyingType>> _underlyings = new List<KeyValuePair<string, UnderlyingType>>();
        public List<KeyValuePair<string, UnderlyingType>> Underlyings { get { return _underlyings; } set { _underlyings = value; } }

        private Exchange _exchange;
        public Exchange Exchange { get { return _exchange; } set { _exchange = value; } }

        private SecurityType _securityType;
        public SecurityType SecurityType { get { return _securityType; } set { _securityType = value; } }

        private SecuritySubType _securitySubType;
        public SecuritySubType SecuritySubType { get { return _securitySubType; } set { _securitySubType = value; } }

        /// <summary>
        /// PriceIncrement, TickSizeDenominator and RoundLot default to uint.MaxValue, and ToString
        /// prints them even at that default.
        /// </summary>
        private uint _priceIncrement = uint.MaxValue;
        public uint PriceIncrement { get { return _priceIncrement; } set { _priceIncrement = value; } }

        private uint _tickSizeDenominator = uint.MaxValue;
        public uint TickSizeDenominator { get { return _tickSizeDenominator; } set { _tickSizeDenominator = value; } }

        private uint _roundLot = uint.MaxValue;
        public uint RoundLot { get { return _roundLot; } set { _roundLot = value; } }

        /// <summary>
        /// double.MinValue means unset for ContractMultiplier and StrikePx; ToString omits either
        /// one while it holds that value.
        /// </summary>
        private double _contractMultiplier = double.MinValue;
        public double ContractMultiplier { get { return _contractMultiplier; } set { _contractMultiplier = value; } }

        private double _strikePx = double.MinValue;
        public double StrikePx { get { return _strikePx; } set { _strikePx = value; } }

        /// <summary>
        /// DateTime.MinValue serves as "no maturity date", so MaturityDateHasValue cannot tell a
        /// real date equal to it from an unset one.
        /// </summary>
        private DateTime _maturityDate = DateTime.MinValue;
        public DateTime MaturityDate
        {
            get { return _maturityDate; }
            set { _maturityDate = value; }
        }

        /// <summary>
        /// Reads true once MaturityDate holds anything other than DateTime.MinValue. Setting false
        /// resets the date to that sentinel, and setting true throws ApplicationException, since
        /// the flag alone supplies no date; assign MaturityDate instead.
        /// </summary>
        public bool MaturityDateHasValue
        {
            get { return _maturityDate != DateTime.MinValue; }
            set
            {
                if (!value)
                {
                    _maturityDate = DateTime.MinValue;
                }
                else
                {
                    throw new ApplicationException("Can't set SecurityInfo.MaturityDateHasValue to true, set a value in MaturityDate property instead.");
                }
            }
        }

        private bool _hasNegativePx;
        public bool HasNegativePx { get { return _hasNegativePx; } set { _hasNegativePx = value; } }

        private bool _isOptionPut;
        public bool IsOptionPut { get { return _isOptionPut; } set { _isOptionPut = value; } }

        /// <summary>
        /// TimeSpan.Zero means unset for all three trading-day times, as the Has* properties below
        /// test, so a real time of exactly zero reads as absent.
        /// </summary>
        private TimeSpan _startOfTradingDay = TimeSpan.Zero;
        public TimeSpan StartOfTradingDay { get { return _startOfTradingDay; } set { _startOfTradingDay = value; } }

        private TimeSpan _endOfTradingDay = TimeSpan.Zero;
        public TimeSpan EndOfTradingDay { get { return _endOfTradingDay; } set { _endOfTradingDay = value; } }

        private TimeSpan _regularEndOfTradingDay = TimeSpan.Zero;
        public TimeSpan RegularEndOfTradingDay { get { return _regularEndOfTradingDay; } set { _regularEndOfTradingDay = value; } }

        /// <summary>
        /// Equal in ticks to DateTime.MinValue but with Kind Utc; MdUpdateOrBatchUpdate takes it as
        /// the starting value of its shared ReferenceDate.
        /// </summary>
        public static readonly DateTime ReferenceDate = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public bool HasStartOfTradingDay => _startOfTradingDay != TimeSpan.Zero;
        public bool HasEndOfTradingDay => _endOfTradingDay != TimeSpan.Zero;

        public bool HasRegularEndOfTradingDay => _regularEndOfTradingDay != TimeSpan.Zero;

        /// <summary>
        /// Numbers the optional fields. The value 8 is skipped, so the numbers are not contiguous
        /// and cannot serve as a dense index.
        /// </summary>
        public enum Field
        {
            Exchange = 0,
            PriceIncrement = 1,
            TickSizeDenominator = 2,
            RoundLot = 3,
            SecurityType = 4,
            SecuritySubType = 5,
            ContractMultiplier = 6,
            StrikePx = 7,
            StartOfTradingDay = 9,
            EndOfTradingDay = 10,
            RegularEndOfTradingDay = 11,
            MaturityDate = 12,
            Asset = 13,
            Group = 14,
            SignalSource = 15
        }

        public SecurityInfo()
        {
        }

        /// <summary>
        /// Copies through the public setters, so Symbol and Asset go through their null handling.
        /// The pairs are appended to this instance's own new Underlyings list, so later changes to
        /// either list do not affect the other. other must not be null.
        /// </summary>
        public SecurityInfo(SecurityInfo other)
        {
            Symbol = other.Symbol;
            Asset = other.Asset;
            foreach (var kvp in other.Underlyings)
            {
                Underlyings.Add(kvp);
            }
            Exchange = other.Exchange;
            SecurityType = other.SecurityType;
            SecuritySubType = other.SecuritySubType;
            PriceIncrement = other.PriceIncrement;
            TickSizeDenominator = other.TickSizeDenominator;
            RoundLot = other.RoundLot;
            ContractMultiplier = other.ContractMultiplier;
            StrikePx = other.StrikePx;
            MaturityDate = other.MaturityDate;
            HasNegativePx = other.HasNegativePx;
            IsOptionPut = other.IsOptionPut;
            StartOfTradingDay = other.StartOfTradingDay;
            EndOfTradingDay = other.EndOfTradingDay;
            RegularEndOfTradingDay = other.RegularEndOfTradingDay;
        }

        /// <summary>
        /// Compares field by field and returns false at the first difference; Underlyings must
        /// match in the same order. StrikePx matches within an absolute tolerance of 0.00001:
        /// 10.000004 and 10.000009 match, 10.0 and 10.00002 do not, and two unset strikes (both
        /// double.MinValue) subtract to 0 and match. ContractMultiplier uses exact double equality.
        /// a must not be null.
        /// </summary>
        public bool Equals(SecurityInfo a)
        {
            if (Symbol != a.Symbol)
            {
                return false;
            }

            if (Asset != a.Asset)
            {
                return false;
            }

            var numUnderlyings = Underlyings.Count;
            if (numUnderlyings != a.Underlyings.Count)
            {
                return false;
            }

            for (int i = 0; i < numUnderlyings; i++)
            {
                var o = Underlyings[i];
                var k = a.Underlyings[i];
                if (o.Key != k.Key)
                {
                    return false;
                }

                if (o.Value != k.Value)
                {
                    return false;
                }
            }

            if (Exchange != a.Exchange)
            {
                return false;
            }

            if (SecurityType != a.SecurityType)
            {
                return false;
            }

            if (SecuritySubType != a.SecuritySubType)
            {
                return false;
            }

            if (PriceIncrement != a.PriceIncrement)
            {
                return false;
            }

            if (TickSizeDenominator != a.TickSizeDenominator)
            {
                return false;
            }

            if (RoundLot != a.RoundLot)
            {
                return false;
            }

            if (ContractMultiplier != a.ContractMultiplier)
            {
                return false;
            }

            if (Math.Abs(StrikePx - a.StrikePx) > 0.00001)
            {
                return false;
            }

            if (MaturityDate != a.MaturityDate)
            {
                return false;
            }

            if (HasNegativePx != a.HasNegativePx)
            {
                return false;
            }

            if (IsOptionPut != a.IsOptionPut)
            {
                return false;
            }

            if (StartOfTradingDay != a.StartOfTradingDay)
            {
                return false;
            }

            if (EndOfTradingDay != a.EndOfTradingDay)
            {
                return false;
            }

            if (RegularEndOfTradingDay != a.RegularEndOfTradingDay)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Null or any object that is not a SecurityInfo compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as SecurityInfo;
            return o != null && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Writes one line such as Symbol='XYZ1' Exchange=Bmf PriceIncrement=5 (0.05)
        /// TickSizeDenominator=2 RoundLot=100. Symbol, PriceIncrement, TickSizeDenominator and
        /// RoundLot are always written. Asset, Underlyings, Exchange, ContractMultiplier, StrikePx
        /// and the two Y flags appear only when they differ from their defaults.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();

            sb.Append("Symbol='");
            sb.Append(Symbol);
            sb.Append("'");

            if (!string.IsNullOrEmpty(Asset))
            {
                sb.Append(" Asset='");
                sb.Append(Asset);
                sb.Append("'");
            }

            if (Underlyings.Count > 0)
            {
                sb.AppendFormat(" Underlyings ({0})=[", Underlyings.Count);
                for (int i = 0; i < Underlyings.Count; i++)
                {
                    var kvp = Underlyings[i];
                    sb.AppendFormat("{0}: {1}", kvp.Key, kvp.Value);
                }
                sb.Append("]");
            }

            if (Exchange != Exchange.Unknown)
            {
                sb.Append(" Exchange=");
                sb.Append(Exchange);
            }

            sb.Append(" PriceIncrement=");
            sb.Append(PriceIncrement);
            // Shows the increment divided by 10 to the power TickSizeDenominator: PriceIncrement 5
            // with TickSizeDenominator 2 prints 5 (0.05). This part is skipped when the
            // denominator is 0, where the divisor would be 1.
            if (TickSizeDenominator != 0)
            {
                sb.Append(" (");
                sb.Append(PriceIncrement / Math.Pow(10, TickSizeDenominator));
                sb.Append(")");
            }

            sb.Append(" TickSizeDenominator=");
            sb.Append(TickSizeDenominator);
            sb.Append(" RoundLot=");
            sb.Append(RoundLot);

            if (ContractMultiplier != double.MinValue)
            {
                sb.Append(" ContractMultiplier=");
                sb.Append(ContractMultiplier);
            }

            if (StrikePx != double.MinValue)
            {
                sb.Append(" StrikePx=");
                sb.Append(StrikePx);
            }

            if (HasNegativePx)
            {
                sb.Append(" HasNegativePx=Y");
            }

            if (IsOptionPut)
            {
                sb.Append(" IsOptionPut=Y");
            }

            // Group starts as null, so it prints only once set. SignalSource starts empty and
            // prints unless it is set to null, so an unset value shows as SignalSource= with
            // nothing after it.
            if (Group != null)
            {
                sb.Append(" Group=");
                sb.Append(Group);
            }

            if (SignalSource != null)
            {
                sb.Append(" SignalSource=");
                sb.Append(SignalSource);
            }

            if (StartOfTradingDay != TimeSpan.MinValue)
            {
                sb.Append(" StartOfTradingDay=");
                sb.Append(StartOfTradingDay);
            }

            if (EndOfTradingDay != TimeSpan.MinValue)
            {
                sb.Append(" EndOfTradingDay=");
                sb.Append(EndOfTradingDay);
            }

            if (RegularEndOfTradingDay != TimeSpan.MinValue)
            {
                sb.Append(" RegularEndOfTradingDay=");
                sb.Append(RegularEndOfTradingDay);
            }

            return sb.ToString();
        }
    }
}
