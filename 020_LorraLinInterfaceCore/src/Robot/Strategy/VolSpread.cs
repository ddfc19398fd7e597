/*
 * Prices a spread as the implied volatility in percent, rounded to four decimals, of the one leg
 * in MarketSegmentEF.D, valued against the other leg's price as its underlying. Exactly one of the
 * two symbols must be in that segment. -1 is returned when this cannot be decided, when a price is
 * -1 or when the volatility computation fails. The Comparer follows which position the segment D
 * leg holds.
 */
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal class VolSpread : SpreadStrategy
    {
        public VolSpread(VirtualOrder vo, IRegistry context) : base(vo, context)
        {
        }

        public override bool CanGetExecCoef { get { return true; } }

        public override Comparer Comparer
        {
            get
            {
                if (VirtualOrder == null)
                    return Comparer.Unknown;
                StockInfo inf2 = DataManager.GetInfo(VirtualOrder.Symbols[0]);
                StockInfo inf1 = DataManager.GetInfo(VirtualOrder.Symbols[1]);
                if (inf1 == null || inf2 == null)
                    return Comparer.Unknown;
                bool isC2 = inf2.MarketSegment == MarketSegmentEF.D;
                bool isC1 = inf1.MarketSegment == MarketSegmentEF.D;
                if (isC2 == isC1)
                {
                    //can't find proper comparator since we have two calls or two puts, can't decide what we are...
                    return Comparer.Unknown;
                }
                // Reached only when exactly one leg is in segment D: Less when it is symbol 1,
                // More when it is symbol 0.
                if (isC1)
                    return Comparer.Less;
                return Comparer.More;
            }
        }

        public override decimal GetSelectedCoef()
        {
            float f = VirtualOrder.SigmaTol;
            // Only float.MinValue and negative infinity map to the -1 no-target sentinel; any
            // other SigmaTol is used as is.
            if (f != float.MinValue && !float.IsNegativeInfinity(f))
                return (decimal)f;
            return -1;
        }
        public override decimal GetExecCoef(ExecutionList execs, out string description)
        {
            description = "";
            StockInfo inf2 = DataManager.GetInfo(VirtualOrder.Symbols[0]);
            StockInfo inf1 = DataManager.GetInfo(VirtualOrder.Symbols[1]);
            if (inf1 == null || inf2 == null)
                return -1;

            bool isC2 = inf2.MarketSegment == MarketSegmentEF.D;
            bool isC1 = inf1.MarketSegment == MarketSegmentEF.D;
            if (isC2 == isC1)
            {
                //can't find proper comparator since we have two calls or two puts, can't decide what we are...
                return -1;
            }

            int days;
            StockInfo calli;
            StockInfo sli;
            // The segment D leg supplies the option's work days and price, and the other leg
            // supplies the underlying symbol and price.
            if (isC1)
            {
                days = VirtualOrder.WorkDays[1];
                calli = inf1;
                sli = inf2;
            }
            else
            {
                days = VirtualOrder.WorkDays[0];
                calli = inf2;
                sli = inf1;
            }
            decimal priceOption = execs[calli.Symbol].AvgPx;
            decimal priceUnderlying = execs[sli.Symbol].AvgPx;
            // An average price of -1 on either leg yields -1.
            if (priceOption == -1 || priceUnderlying == -1)
                return -1;

            float rate;
            // Rate is used when symbol 0 is the segment D leg, and Rate2 when symbol 1 is.
            if (isC2)
            {
                rate = VirtualOrder.Rate; //use the call rate to compute the put coef
            }
            else
            {
                rate = VirtualOrder.Rate2; //use the put rate to compute the call coef
            }

            ITimeSource ts = _context.Get<ITimeSource>();
            OptionsCalculator opc = new OptionsCalculator();
            opc.OptionInfo = calli;
            opc.UnderlyingSymbol = sli.Symbol;
            opc.WorkDaysToMaturity = days;
            opc.OptionPrice = (float)priceOption;
            opc.StockPrice = (float)priceUnderlying;
            opc.DiscreetRate = rate;
            opc.CurrentDateTime = ts.GetCurrentDateTime();
            opc.PrintTrace = false;
            double val = opc.ComputeVolatility();
            if (val < 0)
                return -1;
            // Example: a volatility of 0.2534567 becomes 25.3457.
            return decimal.Round((decimal)(val * 100.0), 4);
        }
    }
}
