/*
 * Strategy for a multi-leg virtual order that turns the executions of its legs into one execution
 * coefficient. Each leg contributes a value chosen by the order's SpreadMethod: price times
 * reduced lot quantity, volume, plain price, or price times a configured factor. Buy legs add that
 * value and sell legs subtract it. Merging and the price search are inherited from
 * SpreadVirtualOrderStrategy, which calls this GetExecCoef repeatedly. decimal.MinusOne signals
 * that no coefficient can be given.
 */
using System.Collections.Generic;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Fix;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    /// <summary>
    /// Multileg de ordens.
    /// </summary>
    class Multileg : SpreadVirtualOrderStrategy
    {
        public Multileg(VirtualOrder vo, IRegistry context) : base(vo, context)
        {
        }

        public Multileg(VirtualOrder vo)
            : this(vo, null)
        {
        }

        /// <summary>
        /// Verifica se calcula spread coef.
        /// </summary>
        public override bool CanGetExecCoef
        {
            get
            {
                switch (VirtualOrder.SpreadMethod)
                {
                    case SpreadMethod.ExecutedValue:
                    case SpreadMethod.VolWeighted:
                    case SpreadMethod.GreatestValueExecuted:
                    case SpreadMethod.VolValWeigthed:
                    case SpreadMethod.Primes:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Comparador de multileg.
        /// </summary>
        public override Comparer Comparer
        {
            get
            {
                // InvertOnInterface flips the comparison direction used for this order's
                // coefficient.
                if (VirtualOrder == null)
                    return Comparer.Unknown;
                else
                    return VirtualOrder.InvertOnInterface ? Comparer.More : Comparer.Less;
            }
        }

        /// <summary>
        /// Calcula o coef de exec.
        /// </summary>
        public override decimal GetExecCoef(ExecutionList execs, out string description)
        {
            // No description is ever produced here.
            description = "";
            SpreadMethod method = VirtualOrder.SpreadMethod;
            decimal result = default(decimal);
            IList<int> legsQtys = null;
            if (method == SpreadMethod.ExecutedValue)
            {
                // Quantities are expressed in round lots for the executed-value method only.
                legsQtys = GetLegsQtys(true);
                // A null list from a zero quantity yields no coefficient.
                if (legsQtys == null)
                    return decimal.MinusOne;
                // Dividing by the greatest common divisor reduces the legs to their smallest
                // ratio; for example, 2 and 3 lots stay 2 and 3, while 4 and 6 become 2 and 3.
                int gcd = CalcGcd(legsQtys);
                for (int i = 0; i < legsQtys.Count; i++)
                    legsQtys[i] /= gcd;
                // Configured lot factors take precedence over the reduced quantities when present.
                if (VirtualOrder.UseLotPrimes && VirtualOrder.LotPrimes.Count != 0)
                    method = SpreadMethod.Primes;
            }

            // Position pos indexes the executions, the leg quantities, LotPrimes and OrderSides
            // alike, so all of them must list the legs in the same order.
            for (int pos = 0; pos < execs.Symbols.Count; pos++)
            {
                decimal partialValue = default(decimal);
                var exec = execs[pos];

                switch (method)
                {
                    case SpreadMethod.ExecutedValue:
                        // For example, an average price of 10.5 on a leg with a reduced quantity
                        // of 2 contributes 21.
                        partialValue = exec.AvgPx * legsQtys[pos];
                        break;

                    case SpreadMethod.VolWeighted:
                        partialValue = exec.Volume;
                        break;

                    case SpreadMethod.VolValWeigthed:
                        Log.Warning("Method should not appear in strategy: " + method.ToString());
                        // This method is handled by the strategy itself, so here it only yields
                        // "no coefficient".
                        return decimal.MinusOne; // VolValWeigthed deve ser tratado na strategia.

                    case SpreadMethod.GreatestValueExecuted:
                        partialValue = exec.AvgPx;
                        break;

                    case SpreadMethod.Primes:
                        var factor = VirtualOrder.LotPrimes[pos];
                        var factorStr = factor.ToString("R");
                        // The double factor is converted to decimal before it weights the leg
                        // price.
                        partialValue = exec.AvgPx * (decimal)factor;
                        break;

                    default:
                        return decimal.MinusOne;
                }

                // Buy legs add and sell legs subtract; for example, a buy leg worth 21 and a sell
                // leg worth 30 give -9.
                switch (VirtualOrder.OrderSides[pos])
                {
                    case OrderSide.Buy:
                        result += partialValue;
                        break;

                    case OrderSide.Sell:
                        result -= partialValue;
                        break;

                    // A side that is neither buy nor sell makes the whole coefficient unavailable.
                    default:
                        return decimal.MinusOne;
                }
            }
            return result;
        }

        /// <summary>
        /// Obtém as qtds de cada leg.
        /// </summary>
        private IList<int> GetLegsQtys(bool divideByRoundLot)
        {
            // The loop runs over OrderQtys and reads Symbols at the same index.
            int qtys = VirtualOrder.OrderQtys.Count;
            List<int> result = new List<int>();
            for (int i = 0; i < qtys; i++)
            {
                string symbol = VirtualOrder.Symbols[i];
                // Legs carrying RESULT_SYMBOL are left out of the quantity list.
                if (symbol == RESULT_SYMBOL)
                    continue;
                long qty = VirtualOrder.OrderQtys[i];
                // A single zero quantity makes the whole list null, which the caller treats as "no
                // coefficient".
                if (qty == 0)
                    return null;
                if (divideByRoundLot)
                {
                    StockInfo info = DataManager.GetInfo(symbol);
                    // A symbol without stock info stops the calculation with
                    // InvalidSymbolException.
                    if (info == null)
                        throw new InvalidSymbolException(symbol);
                    // Adding 0.5 before truncating rounds the lot to the nearest integer; for
                    // example, a lot of 100 and a quantity of 350 give 3, because integer division
                    // drops the remainder.
                    qty /= (int)(info.RoundLot + 0.5);
                }
                result.Add((int)qty);
            }
            return result;
        }

        private int CalcGcd(IList<int> qtys)
        {
            // -1 is returned for a missing or empty list, and the division loop then has no
            // elements to touch.
            if (qtys == null || qtys.Count == 0)
                return -1;
            return IxnoZa.Util.GreatestCommonDivisor.Calc(qtys);
        }
    }
}
