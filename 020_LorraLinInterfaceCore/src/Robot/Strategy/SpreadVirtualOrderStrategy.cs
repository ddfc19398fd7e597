/*
 * Base strategy for spread virtual orders, covering the checks and calculations shared by spread
 * strategies. Merge only reports whether two spreads match in symbols, sides and method; it
 * changes no state. GetResultingExec runs a per-leg price search that repeatedly calls the
 * subclass's GetExecCoef on cloned execution lists. The search looks for the average price on each
 * leg that would bring the coefficient to GetSelectedCoef. GetProgress and FixTolerance read base
 * virtual order items through DataManager to adjust a tolerance by how much of the order is
 * already confirmed.
 */
using System;
using System.Collections.Generic;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Common;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    class SpreadVirtualOrderStrategy : VirtualOrderStrategy
    {
        public SpreadVirtualOrderStrategy(VirtualOrder vo) : this(vo, null)
        {
        }

        public SpreadVirtualOrderStrategy(VirtualOrder vo, IRegistry context) : base(vo, context)
        {
        }

        public override Comparer Comparer
        {
            get
            {
                if (VirtualOrder == null)
                    return Comparer.Unknown;
                else
                    return VirtualOrder.InvertOnInterface ? Comparer.More : Comparer.Less;
            }
        }

        /// <summary>
        /// Retorna o coeficiente selecionado para execução.
        /// </summary>
        public virtual decimal GetSelectedCoef()
        {
            // -1 means no target coefficient, which makes GetResultingSpreadExec return null;
            // subclasses that support the search override this.
            return decimal.MinusOne;
        }

        public override sealed ExecutionList GetResultingExec(ExecutionList execs)
        {
            // Passing the symbol count makes every leg present in execs take part in the search.
            ExecutionList result = GetResultingSpreadExec(execs, execs.Symbols.Count);
            
            if  (result == null)
                return null;

            return result;
        }

        public override bool Merge(IStrategy other, ref string mergeWarnings)
        {
            // Only another spread strategy can be merged, and the check covers subclasses too.
            SpreadVirtualOrderStrategy s = other as SpreadVirtualOrderStrategy;
            if (s == null)
            {
                mergeWarnings = string.Format("Can't merge Spread with '{0}'", other.StrategyName);
                return false;
            }

            VirtualOrder vo = base.VirtualOrder;
            VirtualOrder svo = s.VirtualOrder;

            string result = CheckArraysEqual(vo.Symbols, svo.Symbols, LorraLin.Interface.Core.Properties.Resources.Symbol);
            if (result != null)
            {
                mergeWarnings = result;
                return false;
            }

            // Sides are compared item by item when the order lists them; otherwise the single
            // OrderSide must match.
            if (vo.OrderSides.Count != 0)
            {
                result = CheckArraysEqual(vo.OrderSides, svo.OrderSides, LorraLin.Interface.Core.Properties.Resources.Side);
                if (result != null)
                {
                    mergeWarnings = result;
                    return false;
                }
            }
            else if (vo.OrderSide != svo.OrderSide)
            {
                mergeWarnings = "Can't merge Spreads, different sides.";
                return false;
            }

            if (vo.SpreadMethod != svo.SpreadMethod)
            {
                mergeWarnings = string.Format("Can't merge Spreads with Methods '{0}' and '{1}'", vo.SpreadMethod, svo.SpreadMethod);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Throws when execs has no symbols, when any symbol differs at its position, or when execs
        /// lists more symbols than the order. Fewer symbols are accepted.
        /// </summary>
        protected void CheckSymbolsAndRaiseException(ExecutionList execs)
        {
            if (execs.Symbols == null)
                throw new ArgumentException(string.Format("ExecutionLists supplied to SpreadVirtualOrderStrategy.GetExecCoef() was not generated correctly. No Symbols supplied. Expected: {0}.", Print.PrintEnumerable(VirtualOrder.Symbols, ",")));

            for (int i = 0; i < execs.Symbols.Count; i++)
            {
                if (VirtualOrder.Symbols.Count > i)
                {
                    if (execs.Symbols[i] != VirtualOrder.Symbols[i])
                        throw new ArgumentException(string.Format("ExecutionLists supplied to SpreadVirtualOrderStrategy.GetExecCoef() was not generated correctly. Wrong symbols or wrong symbol order. Expected {0} but found {1} (item #{2} is different).", Print.PrintEnumerable(VirtualOrder.Symbols, ","), Print.PrintEnumerable(execs.Symbols, ","), i + 1));
                }
                else
                    throw new ArgumentException(string.Format("ExecutionLists supplied to SpreadVirtualOrderStrategy.GetExecCoef() was not generated correctly. Too many symbols supplied. Expected {0} but found {1} (item #{2} is different).", Print.PrintEnumerable(VirtualOrder.Symbols, ","), Print.PrintEnumerable(execs.Symbols, ","), i + 1));
            }
        }

        /// <summary>
        /// Returns the larger confirmed fraction of base items 0 and 1; for example, 30 of 100 and
        /// 50 of 100 give 0.5. double.MinValue means neither item was usable.
        /// </summary>
        protected double GetProgress()
        {
            double progress = double.MinValue;
            for (int i = 0; i < 2; i++)
            {
                VirtualOrderItem item = DataManager.GetBaseVirtualOrderItemFor(VirtualOrder.VirtualOrderID, i);
                if (item != null && item.ConfAccumQtyValue != null && item.OrderQtyValue != 0)
                {
                    int confQty = item.ConfAccumQtyValue.Value;
                    long orderQty = item.OrderQtyValue;
                    double p = (double)confQty / (double)orderQty;
                    if (p > progress)
                        progress = p;
                }
            }
            return progress;
        }

        /// <summary>
        /// With CompensateSigma on and execution tolerance above target, the tolerance for the
        /// remainder is tightened so the overall result still meets target. For example, target
        /// 1.0, exec 2.0 and progress 0.5 give (1.0 − 1.0) / 0.5 = 0.
        /// </summary>
        protected double FixTolerance(double targetTol, double execTol)
        {
            VirtualOrderItem item = DataManager.GetBaseVirtualOrderItemFor(VirtualOrder.VirtualOrderID, 0);
            if (VirtualOrder.CompensateSigma && item != null)
            {
                VirtualExecReport report = item.VirtualExecReport;
                if (execTol > targetTol)
                {
                    double allOrdersProgress = GetProgress();

                    // Unknown progress, or progress of practically 100%, returns the target
                    // unchanged and avoids dividing by a value near zero.
                    if (allOrdersProgress != double.MinValue && allOrdersProgress < 0.99999)
                        return ((targetTol - (execTol * allOrdersProgress)) / (1 - allOrdersProgress));
                }

            }

            return targetTol;
        }

        /// <summary>
        /// The default leg count always exceeds the symbol count, so the method returns null unless
        /// callers pass an explicit count. It also returns null when there is no selected
        /// coefficient.
        /// </summary>
        protected virtual ExecutionList GetResultingSpreadExec(ExecutionList execs, int numLegsToSimulate = int.MaxValue)
        {


            if (execs.Symbols.Count < numLegsToSimulate)
                return null;

            decimal coef = GetSelectedCoef();

            if (coef == decimal.MinusOne)
                return null;

            // The result starts as a copy of execs, and only the AvgPx of each searched leg is
            // replaced.
            ExecutionList result = (ExecutionList)execs.Clone();

            for (int pos = 0; pos < numLegsToSimulate; pos++)
            {
                // Each leg is searched on a fresh clone, so the other legs keep their actual
                // prices.
                ExecutionList tempoExecs = (ExecutionList)execs.Clone();

                decimal minIncr = (decimal)FeedDataMngr.GetSecurityBySymbolOrDefault(execs.Symbols[pos]).MinPriceIncrement;
                // The bisection stops once the bracket is no wider than one and a half price
                // ticks.
                decimal minErr = minIncr * 1.5M;

                double incrDb = (double)minIncr;
                double incrInv = 1.0 / (double)minIncr;
                double incrInvPos = incrInv * 0.5;


                decimal currExecCoef = GetExecCoef(tempoExecs);
                decimal init = tempoExecs[pos].AvgPx;

                // The first bracket is ±5% around the leg price, rounded to the tick; for example,
                // a price of 10.00 with a 0.01 tick gives 9.50 and 10.50.
                decimal lowLegExecMargin = (decimal)(Math.Round((double)init * 0.95 * incrInv) * incrDb);

                decimal highLegExecMargin = (decimal)(Math.Round((double)init * 1.05 * incrInv) * incrDb);

                tempoExecs[pos].AvgPx = lowLegExecMargin;
                decimal coefEndLow = GetExecCoef(tempoExecs);

                tempoExecs[pos].AvgPx = highLegExecMargin;
                decimal coefEndHigh = GetExecCoef(tempoExecs);

                Func<decimal, decimal, bool> comparer;

                // The comparer follows the coefficient's direction: More if it rises with this
                // leg's price, Less otherwise, so "beyond the target" reads the same either way.
                if (coefEndLow < coefEndHigh)
                {
                    comparer = this.More;
                }
                else
                {
                    comparer = this.Less;
                }

                bool cantFind = false;
                decimal diff;
                // The low bound widens until its coefficient is no longer beyond the target,
                // doubling its distance from the start each time. For example: 9.50, 9.00, 8.00,
                // 6.00, 2.00, then a step below one tick.
                while (comparer(coefEndLow, coef))
                {
                    diff = init - lowLegExecMargin;
                    // A bracket that has collapsed onto the start price, such as for a price near
                    // zero, cannot be widened.
                    if (diff <= 0.0001M)
                    {
                        cantFind = true;
                        break;
                    }
                    else
                    {
                        lowLegExecMargin -= diff;

                        // The price is clamped to one tick, evaluated once, and widening stops
                        // even if the target is still not bracketed.
                        if (lowLegExecMargin < minIncr)
                        {
                            lowLegExecMargin = minIncr;
                            tempoExecs[pos].AvgPx = lowLegExecMargin;
                            coefEndLow = GetExecCoef(tempoExecs);
                            break;
                        }

                        tempoExecs[pos].AvgPx = lowLegExecMargin;
                        coefEndLow = GetExecCoef(tempoExecs);
                    }
                }

                // The high bound doubles its distance in the same way (10.50, 11.00, 12.00, 14.00)
                // and gives up past 10^15.
                while (comparer(coef, coefEndHigh))
                {
                    diff = highLegExecMargin - init;
                    if (diff <= 0.0001M)
                    {
                        cantFind = true;
                        break;
                    }
                    else
                    {
                        if (highLegExecMargin > 1000000000000000)
                        {
                            cantFind = true;
                            break;
                        }
                        highLegExecMargin += diff;
                        tempoExecs[pos].AvgPx = highLegExecMargin;
                        coefEndHigh = GetExecCoef(tempoExecs);
                    }
                }
                // -1 in a leg's AvgPx marks a leg for which the target could not be bracketed.
                if (cantFind)
                    result[pos].AvgPx = decimal.MinusOne;
                else
                {
                    while (!(lowLegExecMargin >= highLegExecMargin - minErr))
                    {
                        // The midpoint is rounded to the tick; for example, (9.50 + 10.50) × 100 ×
                        // 0.5 rounds to 1000, giving 10.00.
                        double middleDouble = Math.Round(((double)lowLegExecMargin + (double)(double)highLegExecMargin) * incrInvPos) * incrDb;
                        decimal middle = (decimal)middleDouble;
                        // Once rounding lands on a bound, the bracket cannot shrink any further.
                        if (middle == lowLegExecMargin || middle == highLegExecMargin)
                            break;

                        tempoExecs[pos].AvgPx = middle;
                        decimal coefEndMiddle = GetExecCoef(tempoExecs);
                        if (comparer(coef, coefEndMiddle))
                        {
                            lowLegExecMargin = middle;
                            coefEndLow = coefEndMiddle;
                        }
                        else if (comparer(coefEndMiddle, coef))
                        {
                            highLegExecMargin = middle;
                            coefEndHigh = coefEndMiddle;
                        }
                        else
                        {
                            // An exact hit collapses both bounds onto the midpoint.
                            lowLegExecMargin = middle;
                            highLegExecMargin = middle;
                            break;
                        }
                    }

                    // The side decides which final bound is reported, together with whether the
                    // high bound's coefficient lies beyond the target.
                    switch (execs[pos].Side)
                    {
                        case Side.Sell:
                            if (comparer(coefEndHigh, coef))
                                result[pos].AvgPx = highLegExecMargin;
                            else
                                result[pos].AvgPx = lowLegExecMargin;
                            break;

                        case Side.Buy:
                        default:
                            if (comparer(coefEndHigh, coef))
                                result[pos].AvgPx = lowLegExecMargin;
                            else
                                result[pos].AvgPx = highLegExecMargin;
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// More and Less are used only as the comparer delegates in the price search.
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
        /// Returns null when both lists hold equal items in the same order; otherwise it returns a
        /// message naming the first difference by its 1-based position.
        /// </summary>
        private string CheckArraysEqual<T>(IList<T> a, IList<T> b, string elementName)
        {
            if (a.Count != b.Count)
                return string.Format("Can't merge a Spread with a count of {1} '{0}' items with another with {2} '{0}' items.", elementName, a.Count, b.Count);

            for (int i = 0; i < a.Count; i++)
            {
                if (!a[i].Equals(b[i]))
                    return string.Format("Can't merge a Spread with '{3}' #{0}={1} with another with '{3}' #{0}={2}", i + 1, a[i], b[i], elementName);
            }

            return null;
        }
    }
}
