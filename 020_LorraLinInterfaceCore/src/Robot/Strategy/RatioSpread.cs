/*
 * Prices a two-leg spread as the ratio of the legs' average prices and estimates leg prices that
 * would meet a target ratio. The selected coefficient is DivisionTol, and Double.MinValue in it
 * means no value is set. GetExecCoef divides leg 1 by leg 0, or the reverse under
 * InvertOnInterface, and rounds the result by the legs' tick denominators. GetResultingSpreadExec
 * adjusts the target through FixTolerance using the base item's executed ratio, then sells leg 0
 * and buys leg 1 at the estimated prices.
 */
using IxnoZa.Structures;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal class RatioSpread : SpreadStrategy
    {
        #region Constructors

        public RatioSpread(VirtualOrder vo)
            : base(vo)
        {                
        }
        #endregion

        public override decimal GetSelectedCoef()
        {
            double div = VirtualOrder.DivisionTol;
            return div != double.MinValue ? (decimal) div : decimal.MinValue;
        }

        public override bool CanGetExecCoef
        {
            get { return true; }
        }

        public override decimal GetExecCoef(ExecutionList execs, out string description)
        {
            description = "";
            CheckSymbolsAndRaiseException(execs);
            // exec0 holds leg 1's price and exec1 holds leg 0's price.
            decimal exec0 = execs[1].AvgPx;
            decimal exec1 = execs[0].AvgPx;

            // Each leg uses a tick denominator of 2 unless its symbol info is found.
            int ticksDenominatorA = 2;
            int ticksDenominatorB = 2;

            StockInfo info = DataManager.GetInfo(execs.Symbols[1]);
            StockInfo infoB = DataManager.GetInfo(execs.Symbols[0]);
            if (info != null)
                ticksDenominatorA = info.TickSizeDenominator;
            if (infoB != null)
                ticksDenominatorB = infoB.TickSizeDenominator;

            decimal execCoef;
            // A zero divisor returns decimal.MinValue instead of throwing DivideByZeroException.
            if (!VirtualOrder.InvertOnInterface)
            {
                if (exec1 != 0)
                    execCoef = exec0 / exec1;
                else
                    return decimal.MinValue;
            }
            else
            {
                if (exec0 != 0)
                    execCoef = exec1/exec0;
                else
                    return decimal.MinValue;
            }
            
            // Only ratios above 0.1 are rounded, to the sum of both denominators in decimal
            // places. With 2 and 2, 10 / 3 becomes 3.3333.
            if (execCoef > 0.1M)
                return decimal.Round(execCoef, ticksDenominatorA + ticksDenominatorB);

            return execCoef;
        }

        protected override ExecutionList GetResultingSpreadExec(ExecutionList execs, int numLegsToSimulate)
        {
            
            VirtualOrder vo = VirtualOrder;
            if(vo == null || vo.Symbols == null)
                return null;

            decimal[] priceEstims = new decimal[2];
            double ratio = VirtualOrder.DivisionTol;

            VirtualOrderItem item = DataManager.GetBaseVirtualOrderItemFor(vo.VirtualOrderID, 0);
            if (item != null && item.VirtualExecReport != null)
            {
                VirtualExecReport report = item.VirtualExecReport;
                if (report != null && report.ExecRatio != null)
                    ratio = FixTolerance(ratio, report.ExecRatio.Value);
            }

            // The sentinel test comes after FixTolerance, so it applies to the adjusted ratio.
            if(ratio == double.MinValue)
                return null;

            // Example with ratio 1.05, leg 0 at 100 and leg 1 at 110: leg 1 is estimated at 105
            // and leg 0 at 110 / 1.05 ≈ 104.76.
            priceEstims[1] = (execs[0].AvgPx * (decimal)ratio);
            priceEstims[0] = (decimal)((double)execs[1].AvgPx/ratio);

            ExecutionList fullRet = new ExecutionList(VirtualOrder.Symbols);
            
            fullRet[0] = new SimpleExecution(VirtualOrder.Symbols[0], Side.Sell, priceEstims[0]);
            fullRet[1] = new SimpleExecution(VirtualOrder.Symbols[1], Side.Buy, priceEstims[1]);

            return fullRet;
        }
    }
}
