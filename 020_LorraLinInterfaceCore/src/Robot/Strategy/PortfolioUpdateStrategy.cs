/*
 * Estimates, for a portfolio-style virtual order, how many shares of each leg to trade so that
 * each leg's cash reaches its target percentage of the portfolio value. The value is the cash of
 * the current positive order quantities plus DifferenceTol, floored at zero. Each leg's gap
 * between target cash and current cash is converted to shares at the given price and rounded to
 * the symbol's round lot. Any input problem returns null and explains why in desc. Merging is
 * allowed only between two PortfolioUpdateStrategy instances with identical symbol lists.
 */
using System;
using System.Collections.Generic;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    /// <summary>
    /// Used only to interface Robot with EF's Portfolio UI.
    /// </summary>
    internal class PortfolioUpdateStrategy : VirtualOrderStrategy
    {
        #region Constructors
        public PortfolioUpdateStrategy(VirtualOrder vo)
            : this(vo, null)
        {}
        public PortfolioUpdateStrategy(VirtualOrder vo, IRegistry context)
            : base(vo, context)
        {}
        #endregion

        public override Comparer Comparer {
            get
            {
                if (VirtualOrder == null)
                    return Comparer.Unknown;
                // InvertOnInterface chooses More, and otherwise the comparer is Less.
                return VirtualOrder.InvertOnInterface ? Comparer.More : Comparer.Less;
            }
        }

        /// <summary>
        /// Return Estimated executions quantity for buying/selling some current trade based on a given set of Prices.
        /// this prices are supposed to be sorted in the same order of the symbols of current trade, aside from the
        /// symbol of the product being considered.
        /// </summary>
        /// <param name="prices">Last valid Price of all symbols.</param>
        /// <param name="desc">Why was the result nullified.</param>
        /// <param name="entryCash">Cash value of the current order quantities.</param>
        /// <returns>Estimated quantities.</returns>
        public List<double> GetExecQtyEstim(IList<double> prices, out string desc, out double entryCash)
        {
            entryCash = 0;
            VirtualOrder vo = VirtualOrder;
            if (vo == null)
            {
                desc = "No parameters (VO)";
                return null;
            }

            if (vo.Symbols == null || vo.Symbols.Count == 0)
            {
                desc = "No symbols";
                return null;
            }
            // A trailing RESULT_SYMBOL is not a tradable leg, so it is excluded from the price and
            // participation checks and from both loops.
            int numOfSymb = vo.Symbols.Count;
            if (vo.Symbols[vo.Symbols.Count - 1] == RESULT_SYMBOL)
                numOfSymb--;

            if (prices.Count < numOfSymb)
            {
                desc = string.Format("Less Price Quotes ({0}) than Symbols ({1})", prices.Count, numOfSymb);
                return null;
            }

            if (vo.MaxVolumeParticipations.Count < numOfSymb)
            {
                desc = string.Format("Less Target (%) ({0}) than Symbols ({1})", vo.MaxVolumeParticipations.Count, numOfSymb);
                return null;
            }

            // Calculate total order value
            for (int i = 0; i < numOfSymb; i++)
            {
                //In case VO is corrupted due to non-existing Symbols break
                if (i >= vo.OrderQtys.Count)
                    break;

                long qty = vo.OrderQtys[i];
                if (qty <= 0)
                    continue;
                string symb = vo.Symbols[i];
                double price = prices[i];
                if (double.IsNaN(price))
                {
                    desc = string.Format("No proce for '{0}'", symb);
                    return null;
                }

                entryCash += Utils.CalcVolume(symb, price, qty/*This qty is always in Shares*/);
            }
            
            // Example: entry cash 8000 and DifferenceTol 2000 give a portfolio value of 10000.
            // With DifferenceTol -9000 the value floors at 0, so every leg's target cash becomes
            // 0.
            double totalOrderValue = entryCash + vo.DifferenceTol;
            if(totalOrderValue < 0.0)
                totalOrderValue = 0.0;

            var execQtyEstim = new List<double>(vo.Symbols.Count);
            for (int i = 0; i < numOfSymb; i++)
            {
                double maxVolumealloc = vo.MaxVolumeParticipations[i]; // Positive Volume allocation
                // MaxVolumeParticipations holds percentages, so 25 applied to 10000 targets 2500
                // of cash on this leg.
                double orderCashPerLeg = totalOrderValue * maxVolumealloc * 0.01;
                double price = prices[i];
                long qty = i < vo.OrderQtys.Count ? vo.OrderQtys[i] : 0;
                string symbol = vo.Symbols[i];
                double executedCashPerLeg = Utils.CalcVolume(symbol, price, qty);

                double diffCashPerLeg = orderCashPerLeg - executedCashPerLeg;
                // Example: target 2500 and current cash 1500 at price 10 give a gap of 100 shares,
                // which is negative when the leg holds too much.
                double diffCashPerLegInQty = diffCashPerLeg / price;

                // Gaps below 0.00001 shares in absolute value count as zero and skip the round-lot
                // lookup.
                if (Math.Abs(diffCashPerLegInQty) > 0.00001)
                {
                    StockInfo info = DataManager.GetInfoOrDefault(symbol);
                    int roundLot = info.RoundLot;
                    // With UseFraction set and a round lot above 1, the lot of the symbol with "F"
                    // appended is used when it exists and is smaller.
                    if(vo.UseFraction && info.RoundLot > 1)
                    {
                        StockInfo infoFra = DataManager.GetInfo(symbol + "F");
                        if(infoFra != null && infoFra.RoundLot < info.RoundLot)
                            roundLot = infoFra.RoundLot;
                    }
                    // Math.Round uses banker's rounding. With a lot of 100, a gap of 250 shares
                    // rounds to 200 and 350 rounds to 400.
                    diffCashPerLegInQty = Math.Round(diffCashPerLegInQty / roundLot)*roundLot;                    
                }
                else
                    diffCashPerLegInQty = 0;
                execQtyEstim.Add(diffCashPerLegInQty);
            }

            desc = null;
            return execQtyEstim;
        }

        /// <summary>
        /// Only the symbol lists are compared. Every other field of the two virtual orders is
        /// ignored.
        /// </summary>
        public override Boolean Merge(IStrategy other, ref string mergeWarnings)
        {
            PortfolioUpdateStrategy strat = other as PortfolioUpdateStrategy;
            if (strat == null)
            {
                mergeWarnings = string.Format("Can't merge PortfolioUpdate with '{0}'", other.StrategyName);
                return false;
            }
            VirtualOrder vo = VirtualOrder;
            VirtualOrder voOther = strat.VirtualOrder;
            string symbolsDef = CheckArraysEqual(vo.Symbols, voOther.Symbols, Resources.Symbol);
            if(symbolsDef != null)
            {
                mergeWarnings = symbolsDef;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null when both lists have the same length and equal elements. Otherwise it
        /// returns a message for the first difference, with positions counted from 1.
        /// </summary>
        private string CheckArraysEqual<T>(IList<T> a, IList<T> b, string elementName)
        {
            if(a.Count != b.Count)
                    return string.Format("Can't merge a Spread with a count of {1} '{0}' items with another with {2} '{0}' items.",
                                      elementName, a.Count, b.Count);
            for(int i = 0; i < a.Count; i++)
            {
                if(a[i].Equals(b[i]) == false)
                    return string.Format("Can't merge a Spread with '{3}' #{0}={1} with another with '{3}' #{0}={2}",
                                         i + 1, a[i], b[i], elementName);
            }
            return null;
        }
    }
}
