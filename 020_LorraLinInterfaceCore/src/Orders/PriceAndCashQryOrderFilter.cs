/*
 * Decides whether a BI order meets a set of optional conditions on price presence, price against
 * market, strategy tag, estimated cash quantity and time of day. Filter returns null to accept the
 * order or a text naming the first condition it failed. Each condition is off by default: false
 * flags, NaN cash bounds and TimeSpan.MinValue time offsets. Properties set the conditions, the
 * copy constructor and Clone duplicate them, and ToString lists those in force.
 */
using System;
using System.Text;

namespace LorraLin.Interface.Core.Orders
{
    internal class PriceAndCashQryOrderFilter : IUiOrderFilter
    {
        internal const String Name = "PriceAndCashQryOrderFilter";
        private bool _mustHavePx;
        private bool _mustHaveNoPx;
        private bool _pxBelowMarket;
        private bool _pxAboveMarket;
        private bool _mustHaveStrategyMatch;
        private bool _mustHaveNoTag;
        private String _biOrderStrategy = String.Empty;
        /// <summary>
        /// NaN means no lower bound; MaxCashQty below uses the same rule.
        /// </summary>
        private double _minCashQty = Double.NaN;
        private double _maxCashQty = Double.NaN;
        private bool _beforeOpenAuction;
        /// <summary>
        /// TimeSpan.MinValue turns this time check off, as it does for the after-safe-end offset.
        /// </summary>
        private TimeSpan _beforeSafeEndTime = TimeSpan.MinValue;
        private TimeSpan _afterSafeEndTime = TimeSpan.MinValue;

        public PriceAndCashQryOrderFilter() { }
        /// <summary>
        /// Copies every condition field; the strategy string is shared, and strings are immutable.
        /// </summary>
        public PriceAndCashQryOrderFilter(PriceAndCashQryOrderFilter other)
        {
            _mustHavePx = other._mustHavePx;
            _mustHaveNoPx = other._mustHaveNoPx;
            _pxBelowMarket = other._pxBelowMarket;
            _pxAboveMarket = other._pxAboveMarket;
            _beforeOpenAuction = other._beforeOpenAuction;
            _minCashQty = other._minCashQty;
            _maxCashQty = other._maxCashQty;
            _beforeSafeEndTime = other._beforeSafeEndTime;
            _afterSafeEndTime = other._afterSafeEndTime;
            _mustHaveStrategyMatch = other._mustHaveStrategyMatch;
            _mustHaveNoTag = other._mustHaveNoTag;
            _biOrderStrategy = other._biOrderStrategy;
        }

        internal Boolean MustHavePx
        {
            get { return _mustHavePx; }
            set { _mustHavePx = value; }
        }

        internal Boolean MustHaveNoPx
        {
            get { return _mustHaveNoPx; }
            set { _mustHaveNoPx = value; }
        }
        
        internal Boolean PxBelowMarket
        {
            get { return _pxBelowMarket; }
            set { _pxBelowMarket = value; }
        }
        
        internal Boolean PxAboveMarket
        {
            get { return _pxAboveMarket; }
            set { _pxAboveMarket = value; }
        }

        internal Boolean MustHaveStrategyMatch
        {
            get { return _mustHaveStrategyMatch; }
            set { _mustHaveStrategyMatch = value; }
        }

        internal Boolean MustHaveNoTag
        {
            get { return _mustHaveNoTag; }
            set { _mustHaveNoTag = value; }
        }

        internal String BiOrderStrategy
        {
            get { return _biOrderStrategy; }
            set { _biOrderStrategy = value; }
        }

        internal Double MinCashQty
        {
            set { _minCashQty = value; }
            get { return _minCashQty; }
        }

        internal Double MaxCashQty
        {
            set { _maxCashQty = value; }
            get { return _maxCashQty; }
        }

        public bool BeforeOpenAuction
        {
            get { return _beforeOpenAuction; } set { _beforeOpenAuction = value; }
        }

        public TimeSpan BeforeSafeEndTime
        {
            get { return _beforeSafeEndTime; }
            set { _beforeSafeEndTime = value; }
        }

        public TimeSpan AfterSafeEndTime
        {
            get { return _afterSafeEndTime; }
            set { _afterSafeEndTime = value; }
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure returns its reason; the time checks
        /// read only time.TimeOfDay, so the date part of time is ignored.
        /// </summary>
        public String Filter(IUiOrder order, DateTime time)
        {
            // A NaN px is read as the order having no price.
            double px = order.PriceZeroAsNaN;
            String strategy = Utils.GetStrategyName(order.StrategyAlgorithmValue, true);
            // Applies only when exactly one of MustHavePx and MustHaveNoPx is set; with both set,
            // price presence is not checked.
            if ((_mustHavePx && !_mustHaveNoPx) || (!_mustHavePx && _mustHaveNoPx))
            {
                if (!Double.IsNaN(px))
                {
                    if (_mustHaveNoPx) { return "MustHaveNoPx=Y but Price=" + order.Price; }
                }
                else
                {
                    if (_mustHavePx) { return "MustHavePx=Y but Price=null"; }
                }
            }
            // Buy passes PxAboveMarket at px >= market and PxBelowMarket below it; sell passes
            // PxAboveMarket at px <= market and PxBelowMarket above it. With both flags set, no
            // price passes on either side. Example: a buy at 10.0 with market 9.8 passes
            // PxAboveMarket and fails PxBelowMarket.
            if (_pxAboveMarket || _pxBelowMarket) //above doesnt mean a positive value >0
            {
                if (Double.IsNaN(px))
                {
                    return "PxAboveMarket=Y or PxBelowMarket=Y but Price=null";
                }
                // The market price is read from UiBiOrder, so any other order type fails here.
                var uibiorder = order as UiBiOrder;
                if (uibiorder == null) { return "PxAboveMarket=Y or PxBelowMarket=Y but order not BI: " + order.GetType().Name; }
                var marketPrice = uibiorder.MarketPrice;
                if (Double.IsNaN(marketPrice)) { return "PxAboveMarket=Y or PxBelowMarket=Y but MarketPrice unknown"; }
                switch (order.SideValue)
                {
                    case LorraLin.Fix.Side.Buy:
                        if (_pxAboveMarket && px < marketPrice) { return String.Format("PxAboveMarket=Y but buy order.Px:{0} < {1}", px, marketPrice); }
                        if (_pxBelowMarket && px >= marketPrice) { return String.Format("PxBelowMarket=Y but buy order.Px:{0} >= {1}", px, marketPrice); }
                        break;
                    case LorraLin.Fix.Side.Sell:
                        if (_pxAboveMarket && px > marketPrice) { return String.Format("PxAboveMarket=Y but sell order.Px:{0} > {1}", px, marketPrice); }
                        if (_pxBelowMarket && px <= marketPrice) { return String.Format("PxAboveMarket=Y but sell order.Px:{0} <= {1}", px, marketPrice); }
                        break;
                    default:
                      return "PxAboveMarket=Y or PxBelowMarket=Y but invalid side: " + order.SideValue;
                }
            }

            // As with price, exactly one of the two flags must be set for this check to run;
            // MustHaveNoTag rejects any strategy, and MustHaveStrategyMatch rejects a missing
            // strategy or one differing from BiOrderStrategy by ordinal string comparison.
            if ((_mustHaveStrategyMatch && !_mustHaveNoTag) || (!_mustHaveStrategyMatch && _mustHaveNoTag))
            {
                if (!String.IsNullOrEmpty(strategy))
                {
                    if (_mustHaveNoTag)
                    {
                        return "MustHaveNoTag=Y but strategy=" + strategy;
                    }
                    if (_mustHaveStrategyMatch && _biOrderStrategy != strategy)
                    {
                        return "MustHaveStrategyMatch=Y but biOrderStrategy != orderTagStrategy";     
                    }
                }
                else
                {
                    if (_mustHaveStrategyMatch)
                    {
                        return "MustHaveStrategyMatch=Y but strategy=null";
                    }
                }
            }
            // Either bound makes an unknown estimated cash quantity fail; each bound allows a
            // 0.00001 tolerance, so with MinCashQty 1000 a value of 999.999995 still passes.
            if(!Double.IsNaN(_minCashQty)  || !Double.IsNaN(_maxCashQty))
            {
                double cashQty = order.EstimatedCashQty;
                if (Double.IsNaN(cashQty))
                {
                    return "MinCashQty or MaxCashQty filled  but empty EstimatedCashQty";
                }
                if (!Double.IsNaN(_minCashQty) && cashQty < _minCashQty - 0.00001)
                {
                    return String.Format("EstimatedCash:{0} < MinCashQty:{1}", cashQty, _minCashQty);
                }
                if (!Double.IsNaN(_maxCashQty) && cashQty > _maxCashQty + 0.00001)
                {
                    return String.Format("EstimatedCash:{0} > MaxCashQty:{1}", cashQty, _maxCashQty);
                }
            }

            Feeding.ISecurity sec = null;
            // The security is looked up only when at least one of the three time checks is on.
            if (sec == null && (_beforeOpenAuction || _beforeSafeEndTime != TimeSpan.MinValue || _afterSafeEndTime != TimeSpan.MinValue))
            {
                sec = Feeding.FeedDataMngr.GetSecurityBySymbolOrDefault(order.Symbol);
            }
            // Rejects any time of day later than the security's start of trading day.
            if (_beforeOpenAuction && time.TimeOfDay > sec.StartOfTradingDay)
            {
                return String.Format("BeforeOpenAuction=Y but now:{0} > sec.StartOfTradingDay:{1}", time, sec.StartOfTradingDay);
            }
            if (_beforeSafeEndTime != TimeSpan.MinValue)
            {
                // Passes only from SafeEndOfTradingDay minus BeforeSafeEndTime onward: with a safe
                // end of 16:50 and an offset of 00:10, 16:35 fails and 16:40 passes.
                if (time.TimeOfDay < (sec.SafeEndOfTradingDay.Subtract(_beforeSafeEndTime)))
                {
                    return String.Format("now:{0} < sec.SafeEndOfTradingDay:{1} - BeforeSafeEndTime:{2}", time, sec.SafeEndOfTradingDay, _beforeSafeEndTime);
                }
            }
            if (_afterSafeEndTime != TimeSpan.MinValue)
            {
                // Fails after SafeEndOfTradingDay plus AfterSafeEndTime: with 16:50 and 00:05,
                // 16:56 fails and 16:55 passes.
                if (time.TimeOfDay > (sec.SafeEndOfTradingDay.Add(_afterSafeEndTime)))
                {
                    return String.Format("now:{0} < sec.SafeEndOfTradingDay:{1} + AfterSafeEndTime:{2}", time, sec.SafeEndOfTradingDay, _afterSafeEndTime);
                }
            }
            return null;
        }


        public object Clone()
        {
            return new PriceAndCashQryOrderFilter(this);
        }

        public override String ToString()
        {
            var strb = new StringBuilder(); 
            if (_mustHavePx) { strb.Append(" MustHavePx"); }
            if (_mustHaveNoPx) { strb.Append(" MustHaveNoPx"); }
            if (_mustHaveNoTag) { strb.Append(" MustHaveNoTag"); }
            if (_mustHaveStrategyMatch) { strb.Append(" MustHaveStrategyMatch"); }
            if (_pxAboveMarket) { strb.Append(" PxAboveMarket"); }
            if (_pxBelowMarket) { strb.Append(" PxBelowMarket"); }
            if (!Double.IsNaN(_minCashQty)) { strb.Append(" CashQty>"); strb.Append(_minCashQty); }
            if (!Double.IsNaN(_maxCashQty)) { strb.Append(" CashQty<"); strb.Append(_maxCashQty); }
            if (_beforeOpenAuction) { strb.Append(" BeforeOpenAuction<"); strb.Append(_beforeOpenAuction); }
            if (_beforeSafeEndTime != TimeSpan.MinValue) { strb.Append(" BeforeSafeEndTime<"); strb.Append(_beforeSafeEndTime); }
            if (_afterSafeEndTime != TimeSpan.MinValue) { strb.Append(" AfterSafeEndTime<"); strb.Append(_afterSafeEndTime); }
            // Each active condition was appended with a leading space, which ToString(1, ...)
            // strips: MustHavePx with MinCashQty 1000 gives "MustHavePx CashQty>1000"; with
            // nothing set the result is empty.
            if (strb.Length == 0) return "";
            return strb.ToString(1, strb.Length-1);
        }
    }
}
