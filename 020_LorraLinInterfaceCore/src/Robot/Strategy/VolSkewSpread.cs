/*
 * Prices a volatility skew spread as the difference between the implied volatilities of legs 1 and
 * 0, or 0 minus 1 when the order is inverted on the interface, in percentage points rounded to
 * four decimals. Each option is valued with its own work days, rate and underlying price from the
 * execution list. Any missing input or failed volatility gives -1. When simulating, only these two
 * option legs are solved; underlying legs keep their executed prices.
 */
using System;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal class VolSkewSpread : SpreadStrategy
    {
        public VolSkewSpread(VirtualOrder vo, IRegistry context) : base(vo, context)
        {
        }

        public override decimal GetExecCoef(ExecutionList execs, out string description)
        {
            description = "";
            StockInfo inf1 = DataManager.GetInfo(VirtualOrder.Symbols[1]);
            StockInfo inf0 = DataManager.GetInfo(VirtualOrder.Symbols[0]);
            if (inf1 == null || inf0 == null)
                return -1;

            IExecution exec1 = execs[inf1.Symbol];
            IExecution exec0 = execs[inf0.Symbol];
            IExecution underlyingExec = execs[inf1.UnderlyingSymbol];

            int days1 = VirtualOrder.WorkDays[1];
            int days0 = VirtualOrder.WorkDays[0];

            decimal priceOption1 = -1, priceOption0 = -1, priceUnderlying = -1;
            if (exec1 != null)
                priceOption1 = exec1.AvgPx;

            if (exec0 != null)
                priceOption0 = exec0.AvgPx;

            if (underlyingExec != null)
                priceUnderlying = underlyingExec.AvgPx;

            decimal desiredUnderlyingPrice = -1;
            // Reuses the leg 1 underlying price when both options share an underlying, otherwise
            // reads the execution of leg 0's own underlying.
            if (inf1.UnderlyingSymbol == inf0.UnderlyingSymbol)
            {
                desiredUnderlyingPrice = priceUnderlying;
            }
            else
            {
                IExecution uexec = execs[inf0.UnderlyingSymbol];
                if (uexec != null)
                    desiredUnderlyingPrice = uexec.AvgPx;
            }

            // The leg 1 underlying price is required even when the underlyings differ.
            if (priceOption1 == -1 || priceOption0 == -1 || priceUnderlying == -1 || desiredUnderlyingPrice == -1)
                return -1;

            ITimeSource ts = _context.Get<ITimeSource>();
            // Rate2 goes with leg 1 and Rate with leg 0.
            float rate2 = VirtualOrder.Rate2;
            float rate = VirtualOrder.Rate;

            OptionsCalculator opc1 = new OptionsCalculator();
            opc1.OptionInfo = inf1;
            opc1.UnderlyingSymbol = inf1.Symbol;
            opc1.WorkDaysToMaturity = days1;
            opc1.OptionPrice = (float)priceOption1;
            opc1.StockPrice = (float)priceUnderlying;
            opc1.DiscreetRate = rate2;
            opc1.CurrentDateTime = ts.GetCurrentDateTime();

            OptionsCalculator opc0 = new OptionsCalculator();
            opc0.OptionInfo = inf0;
            opc0.UnderlyingSymbol = inf0.Symbol;
            opc0.WorkDaysToMaturity = days0;
            opc0.OptionPrice = (float)priceOption0;
            opc0.StockPrice = (float)desiredUnderlyingPrice;
            opc0.DiscreetRate = rate;
            opc0.CurrentDateTime = ts.GetCurrentDateTime();

            double vol1;
            double vol0;
            vol1 = opc1.ComputeVolatility();
            vol0 = opc0.ComputeVolatility();
            // A negative volatility is treated as a failed computation.
            if (vol1 < 0 || vol0 < 0)
                return -1;
            // Example: 0.31 and 0.285 become 31 and 28.5, giving a coefficient of 2.5, or -2.5
            // when inverted.
            vol1 *= 100.0;
            vol0 *= 100.0;
            decimal val;
            if (!VirtualOrder.InvertOnInterface)
            {
                val = (decimal)(vol1 - vol0);
            }
            else
            {
                val = (decimal)(vol0 - vol1);
            }
            return decimal.Round(val, 4);
        }

        public override bool CanGetExecCoef { get { return true; } }

        /// <summary>
        /// SigmaTol becomes the target unless it is below decimal's range, negative infinity or
        /// NaN, in which case -1 signals no target.
        /// </summary>
        public override decimal GetSelectedCoef()
        {
            float f = VirtualOrder.SigmaTol;
            if (f >= (float)decimal.MinValue && !float.IsNegativeInfinity(f))
                return (decimal)f;
            return -1;
        }

        /// <summary>
        /// Always simulates exactly the first two legs, whatever the length of the list.
        /// </summary>
        protected override ExecutionList GetResultingSpreadExec(ExecutionList execs, int numLegsToSimulate)
        {
            if (execs.Symbols.Count < 2)
                return null;
            return base.GetResultingSpreadExec(execs, 2);
        }
    }
}
