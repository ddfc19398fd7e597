/*
 * Turns a spread order's target coefficient into per-leg prices, and decides whether two spread
 * orders can be combined. GetResultingSpreadExec gets the target from the virtual GetSelectedCoef.
 * It then calls GetExecCoef, which subclasses override to price the spread, on copies of an
 * execution list while it moves one leg's average price. Each leg first gets a bracket widened
 * around its executed price, which is then halved on the tick grid. Merge compares the symbols,
 * sides and spread method of two spread strategies. GetProgress and FixTolerance read the base
 * virtual order items from DataManager to lower the tolerance left for the unfilled part of the
 * order.
 */
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;
using LorraLin.Interface.Core.Properties;
using System;
using System.Collections.Generic;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    /// <summary>
    /// Base for spread strategies: subclasses supply GetExecCoef and GetSelectedCoef. With the
    /// inherited defaults, where both return -1, every simulation returns null.
    /// </summary>
    internal class SpreadStrategy : VirtualOrderStrategy
    {
        public SpreadStrategy(VirtualOrder vo) : this(vo, null)
        {
        }

        public SpreadStrategy(VirtualOrder vo, IRegistry context) : base(vo, context)
        {
        }

        /// <summary>
        /// Less when the order is not inverted on the interface, More when it is, and Unknown when
        /// no virtual order is attached.
        /// </summary>
        public override Comparer Comparer
        {
            get
            {
                if (VirtualOrder == null)
                    return Comparer.Unknown;
                if (!VirtualOrder.InvertOnInterface)
                    return Comparer.Less;
                return Comparer.More;
            }
        }

        /// <summary>
        /// -1 is the no-target sentinel: GetResultingSpreadExec stops and returns null when it sees
        /// it, so a real target of exactly -1 is read the same way.
        /// </summary>
        public virtual decimal GetSelectedCoef()
        {
            return -1m; //if target coef is -1 then the executions are null
        }

        /// <summary>
        /// Simulates every symbol in the list as a leg and returns null when there is no target
        /// coefficient. It is sealed, so subclasses narrow the set of legs by overriding
        /// GetResultingSpreadExec instead.
        /// </summary>
        public sealed override ExecutionList GetResultingExec(ExecutionList execs)
        {
            ExecutionList simulatedExecs = GetResultingSpreadExec(execs, execs.Symbols.Count);
            if (simulatedExecs == null)
                return simulatedExecs; //Nothing to simulate/adjust

            return simulatedExecs;
        }

        /// <summary>
        /// Succeeds only against another SpreadStrategy with the same symbols in the same order,
        /// the same sides and the same SpreadMethod. The first check that fails writes its message
        /// to mergeWarnings and returns false.
        /// </summary>
        public override bool Merge(IStrategy other, ref string mergeWarnings)
        {
            SpreadStrategy ss = other as SpreadStrategy;
            if (ss == null)
            {
                mergeWarnings = String.Format("Can't merge Spread with '{0}'", other.StrategyName);
                return false;
            }
            VirtualOrder vo = this.VirtualOrder;
            VirtualOrder ovo = ss.VirtualOrder;
            string errMsg = CheckArraysEqual(vo.Symbols, ovo.Symbols, Resources.Symbol);
            if (errMsg != null)
            {
                mergeWarnings = errMsg;
                return false;
            }
            //sides
            if (vo.OrderSides.Count > 0)
            {
                // When this order carries per-leg sides, the other must carry an equal list,
                // element by element. Otherwise only the single OrderSide values are compared,
                // even if the other order has a per-leg list.
                errMsg = CheckArraysEqual(vo.OrderSides, ovo.OrderSides, Resources.Side);
                if (errMsg != null)
                {
                    mergeWarnings = errMsg;
                    return false;
                }
            }
            else
            {
                if (vo.OrderSide != ovo.OrderSide)
                {
                    mergeWarnings = "Can't merge Spreads, different sides.";
                    return false;
                }
            }
            if (vo.SpreadMethod != ovo.SpreadMethod)
            {
                mergeWarnings = String.Format("Can't merge Spreads with Methods '{0}' and '{1}'", vo.SpreadMethod, ovo.SpreadMethod);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Requires execs.Symbols to be non-null and a prefix of the order's symbols: fewer symbols
        /// pass, while a different or extra symbol throws. For an order {A,B,C}, {A,B} passes,
        /// {A,C} fails at item #2 and {A,B,C,D} fails at item #4.
        /// </summary>
        protected void CheckSymbolsAndRaiseException(ExecutionList execs)
        {
            if (execs.Symbols == null)
            {
                throw new ArgumentException( //will throw a better exception that may crash the process
                    string.Format("ExecutionLists supplied to SpreadVirtualOrderStrategy.GetExecCoef() was not generated correctly. No Symbols supplied. Expected: {0}.",
                    LorraLin.Common.Print.PrintEnumerable(VirtualOrder.Symbols, ","))
                );
            }
            for (int i = 0; i < execs.Symbols.Count; i++)
            {
                if (VirtualOrder.Symbols.Count > i)
                {
                    if (execs.Symbols[i] != VirtualOrder.Symbols[i])
                    {
                        throw new ArgumentException( //will throw a better exception that may crash the process
                            string.Format("ExecutionLists supplied to SpreadVirtualOrderStrategy.GetExecCoef() was not generated correctly. Wrong symbols or wrong symbol order. Expected {0} but found {1} (item #{2} is different).",
                            LorraLin.Common.Print.PrintEnumerable(VirtualOrder.Symbols, ","), LorraLin.Common.Print.PrintEnumerable(execs.Symbols, ","), i + 1)
                        );
                    }
                }
                else
                {
                    throw new ArgumentException( //will throw a better exception that may crash the process
                         string.Format("ExecutionLists supplied to SpreadVirtualOrderStrategy.GetExecCoef() was not generated correctly. Too many symbols supplied. Expected {0} but found {1} (item #{2} is different).",
                         LorraLin.Common.Print.PrintEnumerable(VirtualOrder.Symbols, ","), LorraLin.Common.Print.PrintEnumerable(execs.Symbols, ","), i + 1)
                    );
                }
            }
        }

        /// <summary>
        /// Largest confirmed fill ratio over base items 0 and 1. Items that are missing, have no
        /// confirmed quantity or have a zero order quantity are skipped, and double.MinValue means
        /// none qualified. Example: 30 of 100 and 50 of 200 give max(0.3, 0.25) = 0.3.
        /// </summary>
        protected double GetProgress()
        {
            double progress = double.MinValue;
            for (int i = 0; i < 2; i++)
            {
                VirtualOrderItem vor = DataManager.GetBaseVirtualOrderItemFor(VirtualOrder.VirtualOrderID, i);
                if (vor != null && vor.ConfAccumQtyValue.HasValue && vor.OrderQtyValue != 0)
                {
                    int acum = vor.ConfAccumQtyValue.Value;
                    long total = vor.OrderQtyValue;
                    double currProgress = acum / (double)total;
                    if (currProgress > progress)
                        progress = currProgress;
                }
            }
            return progress;
        }

        /// <summary>
        /// The target is adjusted only when CompensateSigma is set, base item 0 exists, the
        /// executed tolerance is higher than the target and progress is known and below about 1.
        /// Every other case returns targetTol unchanged.
        /// </summary>
        protected double FixTolerance(double targetTol, double execTol)
        {
            VirtualOrderItem vor = DataManager.GetBaseVirtualOrderItemFor(VirtualOrder.VirtualOrderID, 0);
            if (VirtualOrder.CompensateSigma && vor != null)
            {
                VirtualExecReport ver = vor.VirtualExecReport;
                if (execTol > targetTol)
                {
                    double progress = GetProgress();
                    // Solves progress*execTol + (1-progress)*t = targetTol for t, so the filled
                    // part at execTol plus the rest at t averages to the target. Example: target
                    // 20, executed 25 and progress 0.4 give (20 - 10) / 0.6 ≈ 16.67. The upper
                    // bound keeps 1 - progress away from zero.
                    if (progress != double.MinValue && progress < (1 - 0.00001))
                    {
                        //find a proper tol for the remaining order that compensate for past orders...
                        return (targetTol - execTol * progress) / (1 - progress);
                    }
                }
            }
            return targetTol;
        }

        /// <summary>
        /// Solves each of the first numLegsToSimulate legs separately, moving that leg's price
        /// while the others stay at their executed prices until GetExecCoef reaches the selected
        /// coefficient. Returns null when the list has fewer symbols than legs to simulate or there
        /// is no target. A leg with no solution gets AvgPx -1.
        /// </summary>
        protected virtual ExecutionList GetResultingSpreadExec(ExecutionList execs, int numLegsToSimulate)
        {
            if (execs.Symbols.Count < numLegsToSimulate)
                return null;

            decimal selectedCoef = GetSelectedCoef();
            if (selectedCoef == -1)//can't continue
                return null;

            // Result copy, in which only the AvgPx of simulated legs is overwritten.
            ExecutionList rv = (ExecutionList)execs.Clone();
            for (int i = 0; i < numLegsToSimulate; i++)
            {
                // Each leg starts from a fresh copy of execs, so legs solved earlier do not affect
                // this one.
                ExecutionList currentExec = (ExecutionList)execs.Clone();
                ISecurity sec = FeedDataMngr.GetSecurityBySymbolOrDefault(execs.Symbols[i]);
                decimal tickSize = (decimal)sec.MinPriceIncrement;
                decimal tickSizeOneAndHalf = tickSize * 1.5m;
                double dTickSize = (double)tickSize;
                // Prices are snapped to the tick by multiplying with 1/tick. invTickSizeD2 =
                // 1/(2*tick) gives the tick-rounded midpoint of two prices in one step.
                double invtickSize = 1 / dTickSize; //multiplying is faster...
                double invTickSizeD2 = invtickSize / 2;

                decimal coef = GetExecCoef(currentExec);
                decimal avgPx = currentExec[i].AvgPx;
                // The initial bracket is 5% on either side of the executed price, snapped to the
                // tick grid: avgPx 10.00 with tick 0.05 gives 9.50 and 10.50.
                decimal lowVal = (decimal)(Math.Round((double)avgPx * 0.950 * invtickSize) * dTickSize);
                decimal highVal = (decimal)(Math.Round((double)avgPx * 1.050 * invtickSize) * dTickSize);

                currentExec[i].AvgPx = lowVal;
                decimal dLowVal = GetExecCoef(currentExec);
                currentExec[i].AvgPx = highVal;
                decimal dHighVal = GetExecCoef(currentExec);

                Func<decimal, decimal, bool> comparer;
                // If the coefficient rises with this leg's price the comparer is More; if it falls
                // or stays flat, Less. From here on, comparer(x, y) is true when coefficient x
                // belongs to a higher price than coefficient y, so the search below is written
                // once for both directions.
                if (dLowVal < dHighVal)
                    comparer = More;
                else
                    comparer = Less;

                //Force coefficient to be between targt and lowVal
                bool noSolution = false;
                // If the low end's coefficient already belongs to a higher price than the target,
                // the target lies below the bracket and the low end is pushed down. Otherwise the
                // high end is pushed up until its coefficient passes the target.
                if (comparer(dLowVal, selectedCoef)) //lowVal < coef (for some methods we want it to be coef < lowVal)
                {
                    while (comparer(dLowVal, selectedCoef))
                    {
                        decimal dif = avgPx - lowVal;
                        // A bracket side narrower than 0.0001 cannot be widened by doubling, so
                        // the leg is marked as having no solution.
                        if (dif <= 0.0001m)
                        {
                            noSolution = true;
                            break;
                        }
                        // The distance to avgPx doubles on each pass: for avgPx 10 the low end
                        // goes 9.50, 9.00, 8.00, 6.00.
                        lowVal -= dif; //decrease by the distance to avgPx, keep price centered
                        // Prices are not pushed below one tick. At that floor the search continues
                        // from the clamped low end even if its coefficient has not passed the
                        // target.
                        if (lowVal < tickSize)
                        {
                            lowVal = tickSize;
                            currentExec[i].AvgPx = lowVal;
                            dLowVal = GetExecCoef(currentExec);
                            break;
                        }
                        currentExec[i].AvgPx = lowVal;
                        dLowVal = GetExecCoef(currentExec);
                    }
                }
                else
                {
                    //Force coefficient to be between targt and highVal
                    while (comparer(selectedCoef, dHighVal))
                    {
                        decimal dif = highVal - avgPx;
                        if (dif <= 0.0001m)
                        {
                            noSolution = true;
                            break;
                        }
                        // Upward widening also stops at 1e15 and declares no solution, which
                        // bounds the loop when the coefficient never reaches the target.
                        if (highVal > 1000000000000000)
                        {
                            noSolution = true;
                            break;
                        }
                        highVal += dif; //increase by the distance to avgPx, keep price centered
                        currentExec[i].AvgPx = highVal;
                        dHighVal = GetExecCoef(currentExec);
                    }
                }
                
                // -1 in the result marks this leg as unsolved, and the remaining legs are still
                // processed.
                if (noSolution)
                {
                    rv[i].AvgPx = -1;
                    continue;
                }

                //Do the binary search between targtCoef and lowVal
                while (lowVal < highVal - tickSizeOneAndHalf)
                {
                    // Bisects until the bracket is no wider than 1.5 ticks. Example with tick
                    // 0.01, low 9.50 and high 10.50: 20.00 * 50 rounds to 1000, giving a midpoint
                    // of 10.00.
                    double midValD = Math.Round(((double)lowVal + (double)highVal) * invTickSizeD2) * dTickSize;
                    decimal midVal = (decimal)midValD;
                    // When tick rounding lands on an end, the bracket cannot shrink any further,
                    // so the loop stops.
                    if (midVal == lowVal || midVal == highVal)
                        break;

                    currentExec[i].AvgPx = midVal;
                    decimal dMidVal = GetExecCoef(currentExec);
                    // If the target belongs to a higher price than the midpoint, the midpoint
                    // becomes the low end. The opposite case moves the high end, and equal
                    // coefficients collapse both ends onto the midpoint.
                    if (comparer(selectedCoef, dMidVal)) //midVal < targetCoef
                    {
                        lowVal = midVal;
                        dLowVal = dMidVal;
                    }
                    else if (comparer(dMidVal, selectedCoef)) //targetCoef > midVal
                    {
                        highVal = midVal;
                        dHighVal = dMidVal;
                    }
                    else
                    {
                        //we found the answer because midVal == targetCoef
                        //I don't know if this code will ever be used because usually 
                        //targetCoef is inside the range between lowVal and highVal
                        lowVal = midVal;
                        highVal = midVal;
                        break;
                    }
                }
                
                //Decide side
                switch (execs[i].Side)
                {
                    // When the high end's coefficient lies past the target, a SELL leg takes the
                    // high price and a BUY leg the low price; otherwise the two ends swap.
                    case Side.SELL:
                        if (comparer(dHighVal, selectedCoef)) //highVal < targetCoef
                            rv[i].AvgPx = highVal;
                        else
                            rv[i].AvgPx = lowVal;
                        break;

                    // Any side other than SELL, UNDEFINED included, is handled as BUY.
                    case Side.BUY:
                    default:
                        if (comparer(dHighVal, selectedCoef)) //highVal < targetCoef
                            rv[i].AvgPx = lowVal;
                        else
                            rv[i].AvgPx = highVal;
                        break;
                }
            }
            return rv;
        }

        /// <summary>
        /// Strict comparisons: equal values give false for both More and Less, which is what lets
        /// the bisection reach its exact-match branch.
        /// </summary>
        private bool More(decimal a, decimal b)
        {
            if (a > b)
                return true;
            return false;
        }
        private bool Less(decimal a, decimal b)
        {
            if (a < b)
                return true;
            return false;
        }

        /// <summary>
        /// Returns null when both lists have the same count and pairwise Equals elements. Otherwise
        /// it returns a message naming the element kind and, for a mismatch, its 1-based position
        /// and both values.
        /// </summary>
        private string CheckArraysEqual<T>(IList<T> a, IList<T> b, string elementName)
        {
            if (a.Count != b.Count)
            {
                return String.Format("Can't merge a Spread with a count of {1} '{0}' items with another with {2} '{0}' items.", elementName, a.Count, b.Count);
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (!a[i].Equals(b[i]))
                {
                    return String.Format("Can't merge a Spread with '{3}' #{0}={1} with another with '{3}' #{0}={2}",
                        i + 1, a[i], b[i], elementName);
                }
            }
            return null;
        }
    }
}
