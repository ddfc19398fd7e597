/*
 * Holds one market data trade in settable fields for display. These cover the security, price,
 * volume, times, buying and selling parties, trade conditions, trade id, market segment and an
 * optional chain of further trades. Derived read-only properties turn these fields into grid text.
 * Equals compares two trades by content, and ToString produces a one-line summary that counts the
 * chain rather than printing it. The copy constructor and GetKey let other code duplicate trades
 * and key them by SortedId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Represents the MDFeed.Trade message
    /// and the info a grid should show about it.
    /// </summary>
    public class UiTrade 
    {
        /// <summary>
        /// Unset trades keep -1 here and double.MaxValue as SortedId, the value GetKey returns.
        /// </summary>
        private int _msgSeqNum = -1;
        private double _sortedId = double.MaxValue;
        private ISecurity _security;
        private int _volume;
        private double _price;
        private DateTime _transactTime;
        private DateTime _receiveTime;
        private TradeParty _buyingParty;
        private TradeParty _sellingParty;
        private IList<TradeCondition> _tradeConditions;
        private string _tradeId;
        private IxnoZa.Structures.MarketSegmentEF _marketSegment;
        private UiTrade _chainedTrade;

        public UiTrade()
        {
        }

        public UiTrade(UiTrade other)
        {
            // The copy shares references with the source: the security, both parties, the
            // conditions list and the chained trade are the same objects. _receiveTime is not
            // copied, so it stays at DateTime's default.
            _msgSeqNum = other._msgSeqNum;
            _sortedId = other._sortedId;
            _security = other._security;
            _volume = other._volume;
            _price = other._price;
            _transactTime = other._transactTime;
            _buyingParty = other._buyingParty;
            _sellingParty = other._sellingParty;
            _tradeConditions = other._tradeConditions;
            _tradeId = other._tradeId;
            _marketSegment = other._marketSegment;
            _chainedTrade = other._chainedTrade;
        }

        public int MsgSeqNum
        {
            get { return _msgSeqNum; }
            set { _msgSeqNum = value; }
        }

        public double SortedId
        {
            get { return _sortedId; }
            set { _sortedId = value; }
        }

        public string Symbol
        {
            get
            {
                // The security is read once into a local so the null check and the Symbol read use
                // the same object; no security yields null.
                ISecurity sec = _security;
                return sec == null ? null : sec.Symbol;
            }
        }

        public ISecurity Security
        {
            get { return _security; }
            set { _security = value; }
        }

        public int Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }

        public double Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public DateTime TransactTime
        {
            get { return _transactTime; }
            set { _transactTime = value; }
        }

        public DateTime ReceiveTime
        {
            get { return _receiveTime; }
            set { _receiveTime = value; }
        }

        public TradeParty BuyingParty
        {
            get { return _buyingParty; }
            set { _buyingParty = value; }
        }

        public TradeParty SellingParty
        {
            get { return _sellingParty; }
            set { _sellingParty = value; }
        }

        /// <summary>
        /// Null when the party is missing, otherwise its NameOrExchangeCode; SellingPartyName works
        /// the same way.
        /// </summary>
        public string BuyingPartyName
        {
            get
            {
                TradeParty tradeParty = BuyingParty;
                return tradeParty == null ? null : tradeParty.NameOrExchangeCode;
            }
        }

        public string SellingPartyName
        {
            get
            {
                TradeParty tradeParty = SellingParty;
                return tradeParty == null ? null : SellingParty.NameOrExchangeCode;
            }
        }

        public IList<TradeCondition> TradeConditions
        {
            get { return _tradeConditions; }
            set { _tradeConditions = value; }
        }

        public string TradeConditionsStr
        {
            get 
            {
                IList<TradeCondition> conditions = TradeConditions;
                // No list gives null; otherwise each condition's integer value goes through
                // CodedIntData.ToCoded and the results are joined with single spaces.
                if (conditions == null) return null;
                SeparatorStringBuilder str = new SeparatorStringBuilder(" ");
                foreach (TradeCondition condition in conditions) str.Append(CodedIntData.ToCoded((int)condition));
                return str.ToString();
            }
        }

        public string TradeID
        {
            get { return _tradeId; }
            set { _tradeId = value; }
        }

        public IxnoZa.Structures.MarketSegmentEF MarketSegment
        {
            get { return _marketSegment; }
            set { _marketSegment = value; }
        }
        
        public UiTrade ChainedTrade
        {
            get { return _chainedTrade; }
            set { _chainedTrade = value; }
        }
        
        public static double GetKey(UiTrade trade)
        {
            // Returns the stored SortedId unchanged, so keys follow whatever other code assigns
            // there.
            return trade.SortedId;
        }

        public override bool Equals(object otherObject)
        {
            // The argument is cast directly, so it must be a non-null UiTrade.
            UiTrade other = (UiTrade) otherObject;
            // Compares trade content, not identity: MsgSeqNum, SortedId and ReceiveTime are
            // ignored, and the checks stop at the first difference.
            if (this.TradeID != other.TradeID) return false;
            if (this.Volume != other.Volume) return false;
            if (this.TransactTime != other.TransactTime) return false;
            if (this.MarketSegment != other.MarketSegment) return false;
            // Prices within 0.00001 are equal: 10.000004 and 10.0 match, 10.00002 and 10.0 do not.
            if (Math.Abs(this.Price - other.Price) > 0.00001) return false;
            // Condition lists go to ArrayUtils.Compare with CompareTradeConditions as the element
            // order; any non-zero result means unequal.
            if (ArrayUtils.Compare(this.TradeConditions, other.TradeConditions, CompareTradeConditions) != 0) return false; 
            // Securities match by Id and parties by ExchangeCode, not by reference; two nulls
            // match, one null does not.
            if (this.Security != null)
            {
                if (other.Security == null || this.Security.Id != other.Security.Id) return false;
            }
            else if (other.Security != null) 
                return false;
            if (this.BuyingParty != null)
            {
                if (other.BuyingParty == null || this.BuyingParty.ExchangeCode != other.BuyingParty.ExchangeCode) return false;
            }
            else if (other.BuyingParty != null)
                return false;
            if (this.SellingParty != null)
            {
                if (other.SellingParty == null || this.SellingParty.ExchangeCode != other.SellingParty.ExchangeCode) return false;
            }
            else if (other.SellingParty != null)
                return false;
            // Chains are compared recursively, so two trades are equal only if every linked trade
            // down the chain is equal too.
            if (_chainedTrade != null)
            {
                if (other.ChainedTrade == null || !this.ChainedTrade.Equals(other.ChainedTrade)) return false;
            }
            else if (other.ChainedTrade != null)
                return false;

            return true;
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder(128);
			str.Append(" TradeID=");
			str.Append(TradeID);
            str.Append(" Symbol=");
            str.Append(Symbol);
            str.Append(" Volume=");
            str.Append(Volume);
            str.Append(" Price=");
            str.Append(Price);
            str.Append(" TransactTime=");
            str.Append(this.TransactTime.ToString("MM/dd/yyyy HH:mm:ss.fff"));
            str.Append(" BuyingParty=");
            // Cast to object so Append calls the party's ToString; a null party appends nothing.
            str.Append((object)BuyingParty);
			str.Append(" SellingParty=");
			str.Append((object)SellingParty);
            string tradeConditionsStr = TradeConditionsStr;
			if (!string.IsNullOrEmpty(tradeConditionsStr))
			{
				str.Append(" TradeConditions=");
				str.Append(tradeConditionsStr);
			}
            // A segment still at its zero default is left out.
            if (this.MarketSegment != 0)
            {
                str.Append(" MarketSegment=");
                str.Append(this.MarketSegment);
            }
            if (_chainedTrade != null)
            {
                // Counts the first chained trade, then one more for each further link: a chain B
                // then C after this trade prints 2 trade(s).
                int count = 1;
                for (UiTrade trade = ChainedTrade; (trade = trade.ChainedTrade) != null; count++);
                str.AppendFormat(" ChainedTrade=({0} trade(s))", count);
            }
        return str.ToString();
        }
     
        private int CompareTradeConditions(TradeCondition a, TradeCondition b)
        {
            // The sign of the difference of the two enum values gives their order; zero means the
            // same condition.
            return (int) a - (int) b;
        }       
    }
}
