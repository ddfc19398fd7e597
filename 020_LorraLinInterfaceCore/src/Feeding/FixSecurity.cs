/*
 * Adapts a FIX security-list instrument to the application's ISecurity. Instrument data is read
 * live from the wrapped FIX object. Trading-day times, price limits, asset flags and the tick come
 * from a plain Security built from the instrument's symbol and exchange. A few members return
 * fixed values, and Id and DecimalDigits are held only here.
 */
using System;
using System.Collections.Generic;
using LorraLin.Common.Utils;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// A security from a FIX security list. What the FIX instrument carries (symbol, exchange,
    /// ids, maturity, strike, multiplier, lot, underlyings) is read from it; the trading-day times
    /// and the asset flags come from a plain Security of the same symbol and exchange, as for any
    /// security without that data.
    /// </summary>
    internal class FixSecurity : ISecurity
    {
        LorraLin.Fix.ISecurity _fix;
        /// <summary>
        /// Built once from symbol and exchange. Symbol's setter keeps its symbol in step, and
        /// nothing here changes its exchange.
        /// </summary>
        Security _base;
        /// <summary>
        /// int.MinValue until an Id is assigned; InternalRepresentation shows it as is.
        /// </summary>
        int _id = int.MinValue;
        int? _decimalDigits;

        public FixSecurity(LorraLin.Fix.ISecurity fix)
        {
            _fix = fix;
            // The plain Security is made here from the FIX symbol and exchange, so the instrument
            // must already carry them.
            _base = new Security(fix.Symbol, fix.SecurityExchange);
        }

        public event Deleg<ISecurity, ISecurity> Updated;

        /// <summary>
        /// Raises Updated with the new and the previous security.
        /// </summary>
        public void NotifySecurityUpdated(ISecurity security, ISecurity oldSecurity)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot turn it into a null call.
            var updated = Updated;
            if (updated != null)
                updated(security, oldSecurity);
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Symbol
        {
            get { return _fix.Symbol; }
            // Writes both objects so the base keeps the same symbol as the FIX data.
            set { _fix.Symbol = value; _base.Symbol = value; }
        }

        public string ShortDesc { get { return Symbol + "/" + ExchangeString; } }

        public string InternalRepresentation
        {
            get { return string.Format("{0} sym={1} type={2} exc={3}", _id, Symbol, SecurityType, Exchange); }
        }

        /// <summary>The FIX security it reads.</summary>
        public LorraLin.Fix.ISecurity Data { get { return _fix; } }

        public string SecurityID { get { return _fix.SecurityID; } }
        public string SecurityIDSource { get { return _fix.SecurityIDSourceString; } }
        public string SecurityIDSourceFixCode { get { return _fix.SecurityIDSourceString; } }
        public string ISIN { get { return _fix.GetSecurityID(LorraLin.Fix.SecurityIDSource.ISINNumber); } }
        public string Asset { get { return _base.Asset; } }

        public string UnderlyingSymbol
        {
            get
            {
                var underlyings = _fix.UnderlyingInstruments;
                // Returns only the first underlying's symbol, or null when the list is missing or
                // empty.
                return underlyings != null && underlyings.Count != 0 ? underlyings[0].Symbol : null;
            }
        }

        public string UnderlyingIndex { get { return null; } }
        public string GroupId { get { return null; } }
        public string SignalSource { get { return null; } }

        public bool IsOption
        {
            get
            {
                var type = SecurityType;
                return type == SecurityType.Option || type == SecurityType.OptionExc || type == SecurityType.FutureOption;
            }
        }

        public bool IsFuture { get { return SecurityType == SecurityType.Future; } }
        public bool IsDi { get { return _base.IsDi; } }
        public bool IsFrc { get { return _base.IsFrc; } }
        public bool IsPxInPoints { get { return _base.IsPxInPoints; } }
        public bool IsBvsp { get { return _base.IsBvsp; } }
        public bool IsBmf { get { return _base.IsBmf; } }
        /// <summary>
        /// Fixed answers: no market-data flag, no position and no negative prices, whatever the FIX
        /// data holds.
        /// </summary>
        public bool NoMarketData { get { return false; } }

        /// <summary>Null when the list gave no lot.</summary>
        public int? RoundLot
        {
            // E.g. a lot of 100 gives 100, and 0 or a negative value gives null.
            get { return _fix.RoundLot > 0 ? (int?)_fix.RoundLot : null; }
        }

        /// <summary>
        /// Null until set; nothing here derives it from the FIX data.
        /// </summary>
        public int? DecimalDigits
        {
            get { return _decimalDigits; }
            set { _decimalDigits = value; }
        }

        public double ContractMultiplier { get { return _fix.ContractMultiplier; } }
        public double StrikePrice { get { return _fix.StrikePrice; } }
        public double MinPriceIncrement { get { return _base.MinPriceIncrement; } }

        /// <summary>
        /// From the CFI code (O: option, F: future); otherwise the FIX type when it is one this
        /// enum shares with FIX (cash, index, corporate), else Unknown.
        /// </summary>
        public SecurityType SecurityType
        {
            get
            {
                string cfi = _fix.CFICode;
                // The CFI code wins over the FIX type: a code starting with 'O' is an option
                // whatever the FIX type says. Only its first letter is read.
                if (!string.IsNullOrEmpty(cfi))
                {
                    if (cfi[0] == 'O')
                        return SecurityType.Option;
                    if (cfi[0] == 'F')
                        return SecurityType.Future;
                }
                // Reached with an empty CFI code or one starting with another letter.
                switch (_fix.SecurityTypeEnum)
                {
                    case LorraLin.Fix.SecurityType.Cash:
                        return SecurityType.Cash;
                    case LorraLin.Fix.SecurityType.Index:
                        return SecurityType.Index;
                    case LorraLin.Fix.SecurityType.Corp:
                        return SecurityType.Corp;
                    default:
                        return SecurityType.Unknown;
                }
            }
        }

        public DateTime MaturityDate { get { return _fix.MaturityDate; } }
        public Exchange Exchange { get { return _fix.SecurityExchange; } }
        public string ExchangeString { get { return _fix.SecurityExchangeString; } }

        public TimeSpan StartOfTradingDay { get { return _base.StartOfTradingDay; } }
        public TimeSpan EndOfTradingDay { get { return _base.EndOfTradingDay; } }
        public TimeSpan SafeEndOfTradingDay { get { return _base.SafeEndOfTradingDay; } }
        public TimeSpan SafeStartOfTradingDay { get { return _base.SafeStartOfTradingDay; } }
        public string SafeStartOfTradingDaySource { get { return _base.SafeStartOfTradingDaySource; } }
        public string SafeEndOfTradingDaySource { get { return _base.SafeEndOfTradingDaySource; } }

        public IEnumerable<string> UnderlyingSymbols
        {
            get
            {
                // A new list is built on every call, empty when there are no underlyings, so
                // callers may change it freely.
                var symbols = new List<string>();
                if (_fix.UnderlyingInstruments != null)
                    foreach (var underlying in _fix.UnderlyingInstruments)
                        symbols.Add(underlying.Symbol);
                return symbols;
            }
        }

        public double PricePercentLimit { get { return _base.PricePercentLimit; } }
        public long Position { get { return 0; } }
        public bool AllowNegativePx { get { return false; } }

        public object Clone()
        {
            // The FIX data is cloned and the new object builds its own base. Id and DecimalDigits
            // are copied, but Updated handlers are not, since the clone starts with no
            // subscribers.
            var clone = new FixSecurity((LorraLin.Fix.ISecurity)_fix.Clone());
            clone._id = _id;
            clone._decimalDigits = _decimalDigits;
            return clone;
        }
    }
}
