/*
 * Computes an FRA rate spread from executed legs and decides which side of the target that rate
 * must fall on. With two symbols the later-maturing leg is paired with the other one. With more,
 * EFMath.RateDIPairs builds the pairs from the work days and sides. For each pair the rate from
 * EFMath.RateFras is signed by the first leg's side and summed, and inner pairs are weighted
 * twice. GetSide drives both the Comparer and the sides passed to the pairing, and it needs
 * VirtualOrder.Symbols and WorkDays to line up by index.
 */
using System;
using LorraLin.Common.Utils;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal class FraRateSpread : SpreadStrategy
    {
        #region Constructors

        public FraRateSpread(IxnoZa.Structures.VirtualOrder vo, IRegistry context)
            : base(vo, context)
        {}
        #endregion

        public override bool CanGetExecCoef
        {
            get { return true; }
        }

        /// <summary>
        /// The direction comes from the leg with the latest maturity date. Buying that leg gives
        /// Less and selling it gives More. On equal dates the first such leg wins, because the test
        /// is strictly greater.
        /// </summary>
        public override Comparer Comparer
        {
            get 
            {
                if (VirtualOrder == null)
                    return Comparer.Unknown;
                IxnoZa.Structures.OrderSide side = default(IxnoZa.Structures.OrderSide);
                DateTime maxDate = DateTime.MinValue;
                for (int i = 0; i < VirtualOrder.Symbols.Count; i++)
                {
                    string symbol = VirtualOrder.Symbols[i];
                    IxnoZa.Structures.StockInfo info = DataManager.GetInfoOrDefault(symbol);
                    if(info.MaturityDate > maxDate)
                    {
                        maxDate = info.MaturityDate;
                        side = Utils.ToEfFix(GetSide(i));
                    }
                }
                
                switch(side)
                {
                case IxnoZa.Structures.OrderSide.Buy:
                    return Comparer.Less;
                case IxnoZa.Structures.OrderSide.Sell:
                    return Comparer.More;
                default:
                    return Comparer.Unknown;
                }
            }
        }

        public override Side GetSide(int i)
        {
            IxnoZa.Structures.VirtualOrder vo = VirtualOrder;
            // The Fra algorithm keeps the base sides. Any other algorithm sells leg 0 and buys leg
            // 1, or the reverse under InvertOnInterface. Indices above 1 fall back to the base.
            if(vo.TargetStrategy == IxnoZa.Structures.StrategyAlgorithm.Fra)
                return base.GetSide(i);
            
            if(vo.InvertOnInterface == false)
            {
                switch(i)
                {
                case 0:
                    return Side.Sell;
                case 1:
                    return Side.Buy;
                }
            }
            else
            {
                switch(i)
                {
                case 0:
                    return Side.Buy;
                case 1:
                    return Side.Sell;
                }
            }
            return base.GetSide(i);
        }

        public override decimal GetSelectedCoef()
        {
            double diff = VirtualOrder.DifferenceTol;
            return diff != Double.MinValue ? (Decimal)diff : decimal.MinValue;
        }

        public override decimal GetExecCoef(ExecutionList execs, out string description)
        {
            description = "";
            CheckSymbolsAndRaiseException(execs);

            System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>(execs.Symbols);
            System.Collections.Generic.Dictionary<string, string> pairs = new System.Collections.Generic.Dictionary<string, string>();
            decimal fraRateSpread = 0;
            bool revertInversion = false;
            IxnoZa.Structures.VirtualOrder vo = VirtualOrder;
            // Trailing WorkDays entries beyond the symbol count are removed from the VirtualOrder
            // itself before pairing.
            if (keys.Count > 2)
            {
                while (vo.WorkDays.Count > keys.Count)
                    vo.WorkDays.RemoveAt(vo.WorkDays.Count - 1);

                string errorMessage;
                if (!WELTERIX.Common.Util.EFMath.RateDIPairs(keys, vo.WorkDays, EfSides, pairs, out errorMessage))
                {
                    Logging.Log.Error("Could not find FRA pairs: {0}", errorMessage);
                    // A pairing failure returns decimal.MaxValue, while every other failure in
                    // this method returns decimal.MinValue.
                    return decimal.MaxValue;
                }
            }
            else if (keys.Count < 2)
            {
                Logging.Log.Error("Less than 2 symbols when finding FRA pairs: {0}",
                                  Common.Print.PrintEnumerable(keys, "; "));
                return decimal.MinValue;
            }
            else
            {
                IxnoZa.Structures.StockInfo info1 = DataManager.GetInfoOrDefault(keys[0]);
                IxnoZa.Structures.StockInfo info2 = DataManager.GetInfoOrDefault(keys[1]);
                // Each pair is keyed by the later-maturing leg (leg 0 when dates are equal). When
                // that is leg 0, revertInversion negates the final sum.
                if (info1.MaturityDate >= info2.MaturityDate)
                {
                    pairs[keys[0]] = keys[1];
                    revertInversion = true;
                }
                else
                    pairs[keys[1]] = keys[0];
            }

            int counter = -1;
            int pairsLength = pairs.Count;
            // ReSharper disable LoopCanBeConvertedToQuery
            foreach (System.Collections.Generic.KeyValuePair<string, string> rates in pairs)
            {
                counter++;
                // Lookup by symbol returns the first execution for that symbol, whatever its side.
                IExecution exec_1 = execs[rates.Key];
                IExecution exec_2 = execs[rates.Value];

                if (exec_1 == null)
                {
                    Logging.Log.Error("Executions for Symbol '{0}' not found when calculating Exec Coef.", rates.Key);
                    return decimal.MinValue;
                }

                if (exec_2 == null)
                {
                    Logging.Log.Error("Executions for Symbol '{0}' not found when calculating Exec Coef.", rates.Value);
                    return decimal.MinValue;
                }

                int i1 = VirtualOrder.Symbols.IndexOf(rates.Key);
                int i2 = VirtualOrder.Symbols.IndexOf(rates.Value);

                if (i1 == -1)
                {
                    Logging.Log.Error("Symbol '{0}' not found when calculating Exec Coef.", rates.Key);
                    return decimal.MinValue;
                }
                if (i2 == -1)
                {
                    Logging.Log.Error("Symbol '{0}' not found when calculating Exec Coef.", rates.Value);
                    return decimal.MinValue;
                }
                int maxIndex = Math.Max(i1, i2);
                // Both indices must have a work-day count. The message reports the largest index
                // it needs, not the count it needs.
                if (VirtualOrder.WorkDays.Count <= maxIndex)
                {
                    Logging.Log.Error("VirtualOrder.WorkDays has {0} elements, but {1} were expected.",
                                      VirtualOrder.WorkDays.Count, maxIndex);
                    return decimal.MinValue;
                }
                int wd1 = VirtualOrder.WorkDays[i1];
                int wd2 = VirtualOrder.WorkDays[i2];

                double currentRate = WELTERIX.Common.Util.EFMath.RateFras((double)exec_1.AvgPx, wd1, (double)exec_2.AvgPx, wd2, false);

                // A sell on the pair's key leg makes its rate negative, and InvertOnInterface
                // flips that test.
                bool isSell = exec_1.Side == Side.Sell;
                if (VirtualOrder.InvertOnInterface)
                    isSell = !isSell;
                if (isSell)
                    currentRate = -currentRate;

                double factor = 1.0;
                // Only the first and last enumerated pairs get weight 1. For example, three pairs
                // are weighted 1, 2, 1, while one or two pairs are all weighted 1.
                if (counter > 0 && counter < pairsLength - 1)
                    factor = 2; //ButterFly
                fraRateSpread += (decimal) (currentRate*factor);
            }
            // ReSharper restore LoopCanBeConvertedToQuery
            return revertInversion ? -fraRateSpread : fraRateSpread;
        }
    }
}
