/*
 * Prices a two-leg spread as a weighted price difference. GetExecCoef turns two executed legs into
 * a difference, using multipliers that are given at construction and otherwise default to 1.
 * GetResultingSpreadExec works the other way: from the target difference, adjusted by any executed
 * difference on the base item, it estimates the price each leg needs, selling leg 0 and buying leg
 * 1. Double.MinValue in DifferenceTol means no difference is set, and both the selected
 * coefficient and the estimate path honour it.
 */
using System;
using IxnoZa.Structures;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal class DifSpread : SpreadStrategy
    {
        /// <summary>
        /// _sellMult weights the leg whose price is added and _buyMult the leg whose price is
        /// subtracted. In GetResultingSpreadExec they also act as divisors.
        /// </summary>
        protected decimal _sellMult = 1;
        protected decimal _buyMult = 1;

        public DifSpread(VirtualOrder vo)
            : base(vo)
        { }

        public DifSpread(VirtualOrder vo, decimal sellMult, decimal buyMult) : this(vo)
        {
            _sellMult = sellMult;
            _buyMult = buyMult;
        }

        public override decimal GetSelectedCoef()
        {
            double diff = VirtualOrder.DifferenceTol;
            // The double sentinel Double.MinValue maps to decimal.MinValue rather than being cast,
            // which would overflow decimal.
            return diff != Double.MinValue ? (Decimal)diff : decimal.MinValue;
        }

        public override bool CanGetExecCoef
        {
            get { return true; }
        }

        public override decimal GetExecCoef(ExecutionList execs, out string description)
        {
            description = "";
            CheckSymbolsAndRaiseException(execs);
            // Example with both multipliers at 1, leg 0 at 100 and leg 1 at 103: the normal
            // orientation gives 103 - 100 = 3, and InvertOnInterface gives 100 - 103 = -3.
            return !VirtualOrder.InvertOnInterface ? 
                execs[1].AvgPx * _sellMult - execs[0].AvgPx * _buyMult :
                execs[0].AvgPx* _sellMult - execs[1].AvgPx * _buyMult;
        }

        protected override ExecutionList GetResultingSpreadExec(ExecutionList execs, int numLegsToSimulate)
        {
            if(VirtualOrder == null || VirtualOrder.Symbols == null || VirtualOrder.DifferenceTol == Double.MinValue || _buyMult == 0)
                return null;

            // The target difference is scaled by InterfaceMultiplier before it is compared with
            // the base item's executed difference.
            double difference = VirtualOrder.DifferenceTol * VirtualOrder.InterfaceMultiplier;
            VirtualOrderItem item = DataManager.GetBaseVirtualOrderItemFor(VirtualOrder.VirtualOrderID, 0);
            if (item != null && item.VirtualExecReport != null)
            {
                VirtualExecReport report = item.VirtualExecReport;
                // Only item 0 of the virtual order is consulted. When it reports an executed
                // difference, FixTolerance combines that difference with the scaled target.
                if (report.ExecDif != null)
                    difference = FixTolerance(difference, report.ExecDif.Value);
            }
            // Each estimate is the price of one leg that meets the difference, given the other
            // leg's current price. Example with multipliers 1 and difference 2: leg 0 at 100 and
            // leg 1 at 103 give 102 for leg 1 and 101 for leg 0. The _buyMult == 0 check above
            // keeps the second division from dividing by zero.
            decimal priceEstim1 = (_buyMult * execs[0].AvgPx + (decimal)difference) / _sellMult;
            decimal priceEstim2 = (_sellMult * execs[1].AvgPx - (decimal)difference) / _buyMult;
            
            ExecutionList fullRet = new ExecutionList(VirtualOrder.Symbols);

            // Leg 0 is priced from leg 1's price (priceEstim2) and leg 1 from leg 0's price
            // (priceEstim1).
            fullRet[0] = new SimpleExecution(VirtualOrder.Symbols[0], Side.Sell, priceEstim2);
            fullRet[1] = new SimpleExecution(VirtualOrder.Symbols[1], Side.Buy, priceEstim1);

            return fullRet;
        }
    }
}
