/*
 * Prices a spread as the difference between legs. For exactly two legs, the base class passes leg
 * prices to Calculate. For more than two legs, it calls GetMultiLegsCoefficient with "Bid", "Ask"
 * or "LastPx", and a NaN result means no price. Legs alternate buy and sell by index, and each
 * leg's bid or ask is picked by that side. Each leg is then signed by comparing its side with a
 * flag that depends on whether every leg is long-minus-short and whether the leg with the latest
 * maturity sells.
 */
using LorraLin.Common.Utils;
using LorraLin.Logging;
using WELTERIX.Common;
using IxnoZa.Structures;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding.Condition;
using LorraLin.InterfaceServer.Core;
using LorraLin.Interface.Core.Properties;
using System;
using System.Collections.Generic;

namespace LorraLin.Interface.Core.Feeding
{
    internal class DifUiSecurity : PairFormulaUiSecurity
    {
        internal const string FORMULA_PREFIX = "=DIF";

        public DifUiSecurity()
        {
        }

        public override string FormulaPrefix {
            get => FORMULA_PREFIX;
        }

        public override string Operator {
            get => "-";
        }

        public override Condition.Operator.Types TriggerOperator {
            get => Condition.Operator.Types.Subtract;
        }

        protected override double Calculate( double p0, double p1 )
        {
            return p0 - p1;
        }

        /// <summary>
        /// A sell leg is valued at its bid and a buy leg at its ask. NaN means the price is absent,
        /// and NaN then spreads through any sum it joins.
        /// </summary>
        double GetPrice( IUiSecurity sec, OrderSide side )
        {
            if( side == OrderSide.Sell && sec.BidPrice != null ) return (double)sec.BidPrice.Value;
            if( side == OrderSide.Buy && sec.AskPrice != null ) return (double)sec.AskPrice.Value;

            return double.NaN;
        }

        double GetLastPrice( IUiSecurity sec )
        {
            if(sec.LastPrice != null)return (double)sec.LastPrice.Value;

            return double.NaN;
        }

        /// <summary>
        /// Works in two passes. The first pass assigns sides and finds the latest-maturity leg. The
        /// second pass sums the signed prices.
        /// </summary>
        protected override double GetMultiLegsCoefficient(string type)
        {
            List<OrderSide> sides = new List<OrderSide>();
            bool isLongMinusShort = true;
            bool minMaturityIsSell = false;
            DateTime minMaturityDate = DateTime.MinValue;
            double coeff = 0;
            double coeffByLast = 0;

            for( int i = 0; i < _securities.Count; i++ )
            {
                //detect if all instruments are long minus short type
                IUiSecurity uiSec = _securities[i];
                // A null leg ends the whole calculation with NaN, which the base getters turn into
                // a null price.
                if(uiSec == null)
                {
                    Log.Trace("Tried to catch security, but it was null. GetMultilegsCoefficient");
                    return double.NaN;
                }
                StockInfo stockInfo = DataManager.GetInfo( uiSec.Symbol );
                if( !DataManager.IsLongMinusShort( stockInfo ) ) isLongMinusShort = false;

                switch( type )
                {
                    case "Ask":
                    case "LastPx":
                        // For "Ask" and "LastPx" with three legs, the sides come out as Buy, Sell,
                        // Buy. "Bid" gives the mirror: Sell, Buy, Sell.
                        if( i % 2 == 0 )
                        {
                            sides.Add( OrderSide.Buy );
                            break;
                        }

                        sides.Add( OrderSide.Sell );
                        break;

                    case "Bid":
                        if( i % 2 == 0 )
                        {
                            sides.Add( OrderSide.Sell );
                            break;
                        }

                        sides.Add( OrderSide.Buy );
                        break;
                }

                // Keeps the leg with the greatest maturity date. The comparison is strict, so on a
                // tie the earlier leg wins. Legs without StockInfo are skipped.
                if( stockInfo != null && stockInfo.MaturityDate > minMaturityDate )
                {
                    minMaturityDate = stockInfo.MaturityDate;
                    minMaturityIsSell = sides[i] == OrderSide.Sell;
                }
            }

            for( int i = 0; i < _securities.Count; i++ )
            {
                //get price based in side
                IUiSecurity ins = _securities[i];

                double coeffPair = 0;
                double coefPairBylast = 0;

                if(ins == null)
                {
                    Log.Trace(String.Format("Security doesn't identified, index:{0}", i));
                    return double.NaN;
                }

                bool finalSide = sides[i] == OrderSide.Sell;

                coeffPair = GetPrice( ins, sides[i] );
                coefPairBylast = GetLastPrice( ins );

                // Worked example: no leg is long-minus-short, so the target is false and only sell
                // legs are negated. Ask prices 10 and 3 on legs 0 and 2 and a bid of 4 on leg 1
                // give 10 - 4 + 3 = 9.
                if( finalSide != ( isLongMinusShort && minMaturityIsSell ) )
                {
                    coeffPair = -coeffPair;
                    coefPairBylast = -coefPairBylast;
                }

                coeff += coeffPair;
                coeffByLast += coefPairBylast;
            }

            // Both sums are built in every call. Only the one matching the requested type is
            // returned.
            if( type == "LastPx" ) return coeffByLast;
            else
            return coeff;
        }
    }
}
