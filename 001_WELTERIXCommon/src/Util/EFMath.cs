/*
 * Provides static math helpers for interest-rate futures whose symbols are recognised by the
 * substrings "DI1", "DAP" and "FRC", plus helpers that parse and round numbers. RateDIPairs checks
 * a set of contract legs and pairs each longer leg with a shorter leg on the other side. RateFras
 * and CalcPriceRateFras convert between two contract rates and the forward rate between their
 * maturities. Symbols containing "FRC" use a 360-day simple-interest model; all others use a
 * 252-business-day compound model. RateDIsQties combines the DV1 and forward-derivative helpers to
 * size each leg of a chain, and DistributeIndexWeight spreads the value of excluded index members
 * over the rest. Every member is static, so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Windows.Forms;
using System.Diagnostics;
using IxnoZa.Structures;

namespace WELTERIX.Common.Util
{
    /// <summary>
    /// Holds only constants and static methods, so nothing here needs an instance or any call
    /// order.
    /// </summary>
    public class EFMath
    {
        #region DI Defines
        /// <summary>
        /// Symbols are classified with string Contains, so any symbol holding one of these
        /// substrings anywhere counts as that contract type.
        /// </summary>
        public const string _FRC = "FRC";
        public const string _DI1 = "DI1";     //Taxa média
        public const string _DAP = "DAP";

        /// <summary>
        /// Appears in the FRC formulas as 1 + rate × days / 36000, which turns a percent rate over
        /// a day count into a simple-interest factor on a 360-day base.
        /// </summary>
        public const double _36000 = 36000;
        #endregion

        #region DI Methods

        //Rate DI Futures possible pairs
        public static bool RateDIPairs(List<string> Symbols, List<int> workDays, List<OrderSide> OrderSides, Dictionary<string, string> FraPairs, out string reason)
        {
            // Every return path sets reason, so callers can always show it; "None" remains only
            // when pairing succeeds.
            reason = "None";

            if (FraPairs == null)
            {
                reason = "FraPair == null";
                return false;
            }

            // The caller's dictionary is cleared before validation, so it comes back empty on
            // every early failure.
            FraPairs.Clear();
            if (Symbols == null || Symbols.Count <= 0 || workDays == null || workDays.Count != Symbols.Count ||
                OrderSides == null || OrderSides.Count != Symbols.Count)
            {
                reason = "Different Counts";
                return false;
            }
            // These start at int.MaxValue so the first Buy and the first Sell always replace them;
            // after the loop they hold the smallest work-day count for each side.
            int _minSell = int.MaxValue;
            int _minBuy = int.MaxValue;
            int _minAux;
            bool isDi = false;
            bool isFrc = false;
            // Both flags start true and are set false when a Sell (_orderSidetrue) or a Buy
            // (_orderSidefalse) is seen, so if either is still true after the loop, one side was
            // missing.
            bool _orderSidetrue = true;
            bool _orderSidefalse = true;

            for (int i = 0; i < Symbols.Count; i++)
            {
                #region ------------ Get the Min Sell and Min Buy and Check Right Symbols and Document Number in Symbols ------------
                // isDi and isFrc only ever turn on, so once both kinds have been seen, the check
                // below rejects the symbol where the mix first shows.
                if (Symbols[i].Contains(_DI1) || Symbols[i].Contains(_DAP))
                {
                    isDi = true;
                }
                if (Symbols[i].Contains(_FRC))
                {
                    isFrc = true;
                }

                if (isFrc && isDi)
                {
                    reason = "Can't mix a DI Symbol with a FRC Symbol: " + Symbols[i];
                    return false;
                }
                // A symbol with none of the three markers is rejected; the message depends only on
                // whether an FRC symbol was seen earlier in the list.
                if ((!Symbols[i].Contains(_DI1)) && (!Symbols[i].Contains(_FRC)) && (!Symbols[i].Contains(_DAP)))
                {
                    if (isFrc)
                    {
                        reason = "Not a FRC Symbol: " + Symbols[i];
                    }
                    else
                    {
                        reason = "Not a DI or DAP Symbol: " + Symbols[i];
                    }

                    return false;
                }
                if (OrderSides[i] == OrderSide.Sell && _minSell > workDays[i])
                {
                    _minSell = workDays[i];
                    _orderSidetrue = false;
                }
                if (OrderSides[i] == OrderSide.Buy && _minBuy > workDays[i])
                {
                    _minBuy = workDays[i];
                    _orderSidefalse = false;
                }
                // Compares each symbol with every later one, after trimming, so both repeated
                // symbols and repeated work-day counts are rejected; this also makes every
                // dictionary key below unique.
                for (int j = i + 1; j < Symbols.Count; j++)
                {
                    if (Symbols[i].Trim().Equals(Symbols[j].Trim()))
                    {
                        reason = "Repeated Symbol '" + Symbols[i] + "'";
                        return false;
                    }
                    if (workDays[i] == workDays[j])
                    {
                        reason = "Repeated DU '" + workDays[i].ToString() + "'";
                        return false;
                    }
                }
                #endregion //Get the Min Sell and Min Buy and Check Right Symbols and Document Number in Symbols
            }
            // At least one Buy and one Sell are required, whatever the count of symbols.
            if (_orderSidefalse || _orderSidetrue)
            {
                reason = "Must have different Sides";
                return false;
            }
            // _minAux ends up as the shortest work-day count of all legs. That leg is never used
            // as a key below, so it can only be the shorter side of a pair.
            if (_minSell > _minBuy)
            {
                _minAux = _minBuy;
            }
            else
            {
                _minAux = _minSell;
            }
            // The flags are reused for the pairs formed below: _orderSidetrue goes false when a
            // pair's longer leg is a Buy, and _orderSidefalse when it is a Sell.
            _orderSidetrue = true;
            _orderSidefalse = true;
            List<string> LSymbol = new List<string>();
            List<string> RSymbol = new List<string>();

            #region ------------ Find the Pairs Logic for Future Price ------------
            // For each longer leg i, the loop looks for a shorter leg j on the other side that is
            // not already used as a shorter leg. Among those it takes the one with the most work
            // days, so the gap is the smallest. A pick that is already a longer leg can be
            // replaced by one that is not. Once the pick is index i-1, the search stops changing
            // it.
            for (int i = 0; i < Symbols.Count; i++)
            {
                //if we been selected the pair with the highest Du as LeftSideSymbol 
                if (workDays[i] > _minAux)
                {
                    //There we try to find 
                    int _maxAux = -1;
                    // -2 marks that no candidate has been picked yet; because it stays below -1,
                    // the check after the loop sees that no pair was formed.
                    int _indexAux = -2;
                    for (int j = 0; j < Symbols.Count; j++)
                    {
                        //if j != i and they don't had been marked 
                        //They can't be form a pair between thenm
                        //Buys can't be uses with Buys and Sells with Sells
                        //About the last condition, TheRightOne must have less DU than LeftOne
                        if (i != j && !LSymbol.Contains(Symbols[j]) && _indexAux != i - 1 && OrderSides[i] != OrderSides[j] && workDays[i] > workDays[j])
                        {
                            //If we don't find a Right symbol yet
                            //We take the Max DU for the Right Symbol we can find
                            //Or
                            //IF
                            //RightOne are already paired with a uncesseary long LeftOne, we can/should change the pair
                            //This solution isn't optimal, but it works most of the time.
                            if ((workDays[j] > _maxAux) || (RSymbol.Contains(Symbols[_indexAux]) && !RSymbol.Contains(Symbols[j])))
                            {
                                _maxAux = workDays[j];
                                _indexAux = j;
                            }
                        }
                    }
                    //If we found a Right, we add they to the dictionary
                    if (_indexAux > -1)
                    {
                        // LSymbol collects the shorter legs and RSymbol the longer ones. The
                        // dictionary maps longer symbol to shorter symbol. Example: A (100 days,
                        // Buy) and B (200 days, Sell) give B → A.
                        LSymbol.Add(Symbols[_indexAux]);
                        RSymbol.Add(Symbols[i]);
                        FraPairs.Add(Symbols[i], Symbols[_indexAux]);
                        if (OrderSides[i] == OrderSide.Buy)
                        {
                            _orderSidetrue = false;
                        }
                        if (OrderSides[i] == OrderSide.Sell)
                        {
                            _orderSidefalse = false;
                        }
                    }
                }
            }
            // Every pair covers two symbols, so fewer than half the symbol count in pairs means
            // some legs are left out. With 2 symbols, 1 pair is enough.
            if (FraPairs.Count < Symbols.Count * 0.5)
            {
                FraPairs.Clear();
                reason = "Didn't form pairs for all possible symbols.";
                return false;
            }
            // Every symbol must also appear in at least one pair, as either the longer or the
            // shorter leg.
            for (int i = 0; i < Symbols.Count; i++)
            {
                if (!LSymbol.Contains(Symbols[i]) && !RSymbol.Contains(Symbols[i]))
                {
                    FraPairs.Clear();
                    reason = "Didn't form pairs for all possible symbols.";
                    return false;
                }
            }
            // With more than two legs, both a Buy-long pair and a Sell-long pair are required.
            // These two failures return without clearing the dictionary.
            if (Symbols.Count > 2)
            {
                if (_orderSidefalse)
                {
                    reason = "Formed only Buy pairs.";
                    return false;
                }

                if (_orderSidetrue)
                {
                    reason = "Formed only Sell pairs.";
                    return false;
                }
            }
            #endregion ------------ Find the Pairs Logic for Future Price ------------
            return true;
        }

        //Rate DI Futures possible pairs
        public static bool RateDIPairs(List<string> Symbols, List<int> workDays, List<OrderSide> OrderSides, List<KeyValuePair<string, string>> FraPairs, out string reason)
        {
            reason = "None";

            if (FraPairs == null)
            {
                reason = "FraPair == null";
                return false;
            }
            FraPairs.Clear();
            // Runs the dictionary overload and then copies whatever pairs it holds into the list,
            // whether or not the call succeeded. The list order follows dictionary enumeration.
            Dictionary<string, string> _FraPairs = new Dictionary<string,string>();
            _FraPairs.Clear();
            bool Ret = RateDIPairs(Symbols, workDays, OrderSides, _FraPairs, out reason);
            foreach (KeyValuePair<string, string> pair in _FraPairs)
            {
                FraPairs.Add(pair);
            }
            return Ret;
        }

        //Distribute the Weight of the Index
        public static bool DistributeIndexWeight(List<string> symbols, List<double> TeoricalQtys, List<double> ClosePrices,
                                                 List<string> ExcSymbols, List<double> newWeights, ref double ClosingIndex, ref double ExcIndex, List<double> newTeoricalQtys)
        {
            // Both totals are reset first, so every failure returns them as zero.
            ClosingIndex = 0;
            ExcIndex = 0;
            // With no excluded symbols there is nothing to spread, so this counts as a failure,
            // not a no-op.
            if(ExcSymbols == null || ExcSymbols.Count <= 0)
                return false;
            // The lists must line up index by index, and at least two symbols must remain after
            // the exclusions.
            if (newTeoricalQtys == null || symbols == null || ExcSymbols == null || TeoricalQtys == null || ClosePrices == null || newWeights == null ||
                (symbols.Count - ExcSymbols.Count) < 2 || symbols.Count != TeoricalQtys.Count || TeoricalQtys.Count != ClosePrices.Count)
            {
                return false;
            }
            newTeoricalQtys.Clear();
            newWeights.Clear();

            #region ---------- Check if all ExcSymbols are in the Symbols ---------- 
            for (int i = 0; i < ExcSymbols.Count; i++)
            {
                if (!symbols.Contains(ExcSymbols[i]))
                    return false;
            }
            #endregion ---------- Check if all ExcSymbols are in the Symbols ---------- 

            #region ---------- Find the ClosingIndex and the ExcValue with the current Symbols and ExcSymbols ---------- 
            // ClosingIndex is the sum of quantity × price over all members. ExcIndex is the same
            // sum over the excluded members only, matched on the trimmed symbol.
            for (int i = 0; i < symbols.Count; i++)
            {
                ClosingIndex = ClosingIndex + TeoricalQtys[i] * ClosePrices[i];
                if (ExcSymbols.Contains(symbols[i].Trim()))
                {
                    ExcIndex += TeoricalQtys[i] * ClosePrices[i];
                }
            }
            #endregion ---------- Find the ClosingIndex and the ExcValue with the current Symbols and ExcSymbols ---------- 

            #region ---------- Get the newWeights and the correspondent newTeoricalQtys ---------- 
            // Excluded entries are removed in place from the caller's symbols, ClosePrices and
            // TeoricalQtys lists. i is stepped back so the next entry is not skipped, which keeps
            // newWeights and newTeoricalQtys aligned with the shortened lists.
            for (int i = 0; i < symbols.Count; i++)
            {
                if (ExcSymbols.Contains(symbols[i].Trim()))
                {
                    symbols.RemoveAt(i);
                    ClosePrices.RemoveAt(i);
                    TeoricalQtys.RemoveAt(i);
                    i--;
                }
                else
                {
                    // The weight is the member's share of the value that is not excluded. Its new
                    // quantity adds that same share of the excluded value, so the new total equals
                    // ClosingIndex. Example: A 10×5, B 5×10, excluded C 20×5 gives Closing 200 and
                    // Exc 100. A gets weight 0.5 and quantity 10 + 0.5×100/5 = 20; B gets quantity
                    // 10.
                    newWeights.Add((TeoricalQtys[i] * ClosePrices[i] / (ClosingIndex - ExcIndex)));
                    newTeoricalQtys.Add(TeoricalQtys[i] + newWeights[i] * ExcIndex / ClosePrices[i]);
                    // The weight is turned into a percent only after it has been used for the
                    // quantity above; doing it first would inflate the quantity 100-fold.
                    newWeights[i] *= 100;
                }
            }
            #endregion ---------- Get the newWeights and the correspondent newTeoricalQtys ---------- 
            return true;
        }

        #region Rate FRAs / RateDIs

        //Get the FRA Rate
        public static double RateFras(double P1, int Days1, double P2, int Days2, int DaysNMonth, string Symbol)
        {
            // This overload and the others with DaysNMonth subtract it from both day counts and
            // then delegate, so both maturities are measured from the same later start.
            return RateFras(P1, Days1 - DaysNMonth, P2, Days2 - DaysNMonth, Symbol);
        }

        //Get the FRA Rate
        public static double RateFras(double P1, int Days1, double P2, int Days2, string Symbol)
        {
            // Symbols containing "FRC" use the simple-interest model; every other symbol goes to
            // the compound DI model.
            return RateFras(P1, Days1, P2, Days2, Symbol.Contains(_FRC));
        }

        //Get the FRA Rate        
        public static double RateFras(double P1, int Days1, double P2, int Days2, bool isFRC)
        {
            Double _Pu1=0.0, _Pu2=0.0;
            return RateFras(P1, Days1, P2, Days2, ref _Pu1, ref _Pu2, isFRC);
        }

        //Get the FRA Rate        
        public static double RateFras(double P1, int Days1, double P2, int Days2, ref Double Pu1, ref Double Pu2, bool isFRC)
        {   
            // Pu1 and Pu2 receive the unit prices only on the DI path; the FRC path leaves them
            // unchanged.
            if (isFRC)
            {
                return RateFRCs(P1, Days1, P2, Days2);
            }
            else
            {
                return RateDIs(P1, Days1, P2, Days2, ref Pu1, ref Pu2);
            }
        }

        //Calc Price By Rate FRAs and
        public static double CalcPriceRateFras(double P1, int Days1, int Days2, double d_rate, int DaysNMonth, string Symbol)
        {
            return CalcPriceRateFras(P1, Days1 - DaysNMonth, Days2 - DaysNMonth, d_rate, Symbol);
        }

        //Calc Price By Rate FRAs and
        public static double CalcPriceRateFras(double P1, int Days1, int Days2, double d_rate, string Symbol)
        {
            return CalcPriceRateFras(P1, Days1, Days2, d_rate, Symbol.Contains(_FRC));
        }

        //Calc Price By Rate FRAs
        public static double CalcPriceRateFras(double P1, int Days1, int Days2, double d_rate, bool isFRC)
        {
            if (isFRC)
            {
                return CalcPriceRateFRC(P1, Days1, Days2, d_rate);
            }
            else
            {
                return CalcPriceRateDi(P1, Days1, Days2, d_rate);
            }
        }
        #endregion Rate FRAs / RateDIs

        #region FRC Defines
        private static double CalcPriceRateFRC(double P1, int Days1, int Days2, double d_rate, int DaysNMonth)
        {
            return CalcPriceRateFRC(P1, Days1 - DaysNMonth, Days2 - DaysNMonth, d_rate);
        }

        /// <summary>
        /// This is the inverse of RateFRCs. It takes the factor of P1 over Days1 and applies the
        /// forward rate over the gap, dividing when moving to a shorter maturity and multiplying
        /// when moving to a longer one. It then returns the factor as a rate over Days2. Example:
        /// P1 10, Days1 360, Days2 180, d_rate 14.634 gives 1.1 / 1.07317 = 1.025, which is a rate
        /// of 5.
        /// </summary>
        private static double CalcPriceRateFRC(double P1, int Days1, int Days2, double d_rate)
        {
            // A target of zero or fewer days would divide by zero in the final step, so -1 is
            // returned as the error value.
            if (Days2 <= 0)
                return -1.0;
            double DI1 = (P1 * Days1) / _36000 + 1;
            double DI2;
            if (Days1 > Days2)
            {
                DI2 = DI1 / ((d_rate * (Days1 - Days2) / _36000) + 1);
            }
            else
            {
                DI2 = DI1 * ((d_rate * (Days2 - Days1) / _36000) + 1);
            }
            return ((DI2 -1)* _36000 )/ Days2;
        }

        /// <summary>
        /// Returns the simple-interest forward rate between the two maturities: the longer factor
        /// divided by the shorter one, minus 1, spread over the day gap on a 36000 base. Example:
        /// 10 over 360 days and 5 over 180 days give (1.1 / 1.025 − 1) × 36000 / 180 ≈ 14.634. The
        /// order of the arguments does not matter.
        /// </summary>
        private static double RateFRCs(double P1, int Days1, double P2, int Days2)
        {
            // Equal day counts leave no gap to divide by, so -1 is returned as the error value.
            if (Days1 == Days2)
                return -1.0;
            double DI1 = (P1 * Days1 / 36000) + 1;
            double DI2 = (P2 * Days2 / 36000) + 1;
            if (Days1 > Days2)
            {
                return (((DI1 / DI2) - 1) * _36000) / (Days1 - Days2);
            }
            else
            {
                return (((DI2 / DI1) - 1) * _36000) / (Days2 - Days1);
            }
        }

        private static double RateFRCs(double P1, int Days1, double P2, int Days2, int DaysNMonth)
        {
            return RateFRCs(P1, Days1 - DaysNMonth, P2, Days2 - DaysNMonth);
        }


        #endregion FRC Defines

        #region DI1 Defines

        private static double RateDIs(double P1, int Du1, double P2, int Du2)
        {
            Double _Pu1 = 0.0, _Pu2 = 0.0;
            return RateDIs(P1, Du1, P2, Du2, ref _Pu1, ref _Pu2);
        }

        //Calculate the Optimal Qty of the DI1s and the Spreads
        //The 1st and 2nd Fra with the Special Defines, the rest are normalls
        //if no error ret > 0 else < 0
        public static int RateDIsQties(List<double> prices, List<int> DUs, bool equalConstOrderSide, double longqty,
                                    out double DV1FLY, out List<double> DersFly, out List<double> DV1s, out List<double> Qties, out string _error)
        {
            // All outputs are set before validation, so on any -1 return they are null or NaN,
            // unless the failure came inside the loop, where the lists may be partly filled.
            DersFly = null;
            DV1FLY = double.NaN;
            Qties = null;
            DV1s = null;
            _error = null;
            try
            {
                // The quantity must be positive. At least two prices are needed, and the DU list
                // must have the same count.
                if (double.IsNaN(longqty) || longqty <= 0 || prices == null || prices.Count < 2 || DUs == null || DUs.Count == 0 || DUs.Count != prices.Count)
                {
                    return -1;
                }
                // DUs must be strictly increasing; the neighbour logic below depends on index
                // order matching maturity order.
                for (int i = 0; i < DUs.Count - 1; i++)
                {
                    if (DUs[i] >= DUs[i + 1])
                    {
                        return -1;
                    }
                }
                DersFly = new List<double>();
                Qties = new List<double>();
                DV1s = new List<double>();
                // Walks from the longest maturity back to the shortest, because the last leg sets
                // DV1FLY and every earlier leg is sized from it. Inserting at index 0 keeps each
                // output list in the input order.
                for (int i = DUs.Count - 1; i >= 0; i--)
                {
                    double Px = prices[i];
                    int DUx = DUs[i];
                    double derFly = 0;
                    // DV1x is the leg's own price sensitivity; derFly sums the sensitivity of the
                    // neighbouring forward factors to this leg's rate.
                    double DV1x = RateDV1(Px, DUx);
                    // When equalConstOrderSide is set, the link between legs 1 and 2 is ignored:
                    // leg 1 skips its right neighbour and leg 2 skips its left neighbour.
                    bool sameDir_1 = (equalConstOrderSide && i == 1);
                    bool sameDir_2 = (equalConstOrderSide && i == 2);

                    DV1s.Insert(0, DV1x);//The DV1 is in the opposit direction of the Derivative

                    //Check if It have a left element
                    if (i > 0 && !sameDir_2)
                    {
                        // The left neighbour is shorter, so RateDerFlyLong gives the derivative of
                        // that forward factor with respect to this leg's rate.
                        double Py = prices[i - 1];
                        int DUy = DUs[i - 1];
                        double DERLeft = RateDerFlyLong(Px, DUx, Py, DUy);
                        //if it doesn't is on the edge:
                        if (i > 1 && i < DUs.Count - 1)
                        {
                            // Counted twice when the leg is neither of the last two. The
                            // right-neighbour term below is counted twice when the leg is neither
                            // of the first two.
                            derFly = derFly + 2 * DERLeft;//the derivative had to be bidirecional
                        }
                        else
                        {
                            derFly = derFly + DERLeft;//the derivative had just one direction
                        }
                    }
                    //Check if It have a right element
                    if (i < DUs.Count - 1 && !sameDir_1)
                    {
                        double Px2 = prices[i + 1];
                        int DUx2 = DUs[i + 1];
                        // The right neighbour is longer, so RateDerFlyShort gives the derivative
                        // with respect to this leg, which is the shorter one.
                        double DERRight = RateDerFlyShort(Px, DUx, Px2, DUx2);
                        if (i < DUs.Count - 2 && i > 0)
                        {
                            derFly = derFly + 2 * DERRight;//the derivative had to be bidirecional
                        }
                        else
                        {
                            derFly = derFly + DERRight;//the derivative had just one direction
                        }
                    }

                    if (i == DUs.Count - 1)
                    {
                        // The longest leg takes the given quantity, and DV1FLY becomes the
                        // constant ratio quantity × DV1 / derFly that every other leg must match.
                        DV1FLY = (longqty * DV1x) / derFly;
                        DersFly.Add(derFly);
                        Qties.Add(longqty);
                    }
                    else
                    {
                        DersFly.Insert(0, derFly);
                        // Solves qty × DV1x / derFly = DV1FLY for this leg. Example: prices 10 and
                        // 11 at 252 and 504 DU with longqty 100 give DV1FLY ≈ 724.6 and a
                        // first-leg quantity ≈ 89.3.
                        double _qty = (DV1FLY * derFly) / DV1x;
                        Qties.Insert(0, _qty);
                    }
                }
                return 1;
            }
            catch (Exception exc)
            {
                // Any exception becomes a -1 return, with the message, source, stack, inner
                // exception and method collected into _error.
                _error = " An error happened EFMath.RateDIsQties:" + System.Environment.NewLine +
                    " Message: " + exc.Message + System.Environment.NewLine +
                    " Location: " + exc.Source + System.Environment.NewLine +
                    " Stack: " + exc.StackTrace + System.Environment.NewLine +
                    " InnerException: " + exc.InnerException + System.Environment.NewLine +
                    " Method: " + exc.TargetSite + System.Environment.NewLine +
                    " Please inform the tech support team.";
                return -1;
            }
        }

        //Price1 > Price2
        //Deriv of DV1(DU1,Price1) by DV1(DU2,Price2)
        public static double RateDerFlyShort(double price1, int DU1, double price2, int DU2)
        {
            // Equal DUs would make f2 − f1 zero in every exponent, so NaN is returned instead.
            if (DU1 == DU2)
                return Double.NaN;

            //Sort The DUs
            if (DU1 > DU2)
            {
                int aux1 = DU1;
                DU1 = DU2;
                DU2 = aux1;
                double aux2 = price1;
                price1 = price2;
                price2 = aux2;
            }

            // With a = f1/(f2−f1) and b = f2/(f2−f1), the forward factor between the maturities is
            // F = r2^b × r1^−a, the same as 1 + RateDIs/100. The result is the magnitude of
            // ∂F/∂r1, for the shorter leg. Example: r1 1.1, r2 1.11, f 1 and 2 give 1.2321 / 1.21
            // ≈ 1.018.
            double r1 = 1 + price1 / 100;
            double r2 = 1 + price2 / 100;
            double f1 = DU1 / 252.0;
            double f2 = DU2 / 252.0;

            double Aux1 = (Math.Pow(r2, f2 / (f2 - f1)) * f1 / (f2 - f1)) * Math.Pow(r1, (-f1 / (f2 - f1)) - 1);
            return Aux1;
        }

        //Price1 < Price2
        //Deriv of DV1(DU2,Price2) by DV1(DU1,Price1)  
        public static double RateDerFlyLong(double price1, int DU1, double price2, int DU2)
        {
            if (DU1 == DU2)
                return Double.NaN;

            //Sort The DUs
            if (DU1 > DU2)
            {
                int aux1 = DU1;
                DU1 = DU2;
                DU2 = aux1;
                double aux2 = price1;
                price1 = price2;
                price2 = aux2;
            }

            // After the swap, r2 is always the longer leg; the result is ∂F/∂r2 = b × r2^(b−1) ×
            // r1^−a for the same forward factor F. Example: r1 1.1, r2 1.11, f 1 and 2 give 2 ×
            // 1.11 / 1.1 ≈ 2.018.
            double r1 = 1 + price1 / 100;
            double r2 = 1 + price2 / 100;
            double f1 = DU1 / 252.0;
            double f2 = DU2 / 252.0;
            double Aux1 = Math.Pow(r1, (-f1 / (f2 - f1))) * ((f2 / (f2 - f1))) * Math.Pow(r2, (f2 / (f2 - f1) - 1));
            return Aux1;
        }

        //Deriv DV1 by Price
        public static double RateDV1(double price, int DU)
        {
            double fator = DU / 252.0;
            double rate = 1 + price / 100.0;
            // Equals minus the derivative, with respect to price, of 1000 × PuDi(price, DU).
            // Example: price 10 at 252 DU gives 10 × 1 × 1.1^−2 ≈ 8.26.
            return 10 * fator * Math.Pow(rate, (-fator - 1));
        }

        /// <summary>
        /// Turns both rates into unit prices, then compounds their ratio to a yearly rate over the
        /// DU gap. Example: 10 at 252 and 11 at 504 give Pu 0.90909 and 0.81162, a ratio of
        /// 1.12009, so about 12.009. On an exception, both unit prices and the result are set to 0.
        /// </summary>
        private static double RateDIs(double P1, int Du1, double P2, int Du2, ref Double Pu1, ref Double Pu2)
        {
            try
            {
                double du = Du2 - Du1;

                Pu1 = PuDi(P1, Du1);
                Pu2 = PuDi(P2, Du2);

                return 100 * (Math.Pow((Pu1 / Pu2), (252 / du)) - 1);
            }
            catch
            {
                Pu1 = Pu2 = 0;
                return 0;
            }
        }

        /// <summary>
        /// Discount factor for a yearly percent rate over Du business days on a 252-day year: 10 at
        /// 252 gives 1 / 1.1.
        /// </summary>
        private static double PuDi(double P, int Du)
        {
            return Math.Pow(1 + (P / 100), (-Du / 252.0));
        }

        private static double CalcPriceRateDi(double P1, int Du1, int Du2, double d_rate)
        {
            Double _Pu1 = 0.0, _Pu2 = 0.0;
            return CalcPriceRateDi(P1, Du1, Du2, d_rate, ref _Pu1, ref _Pu2);
        }

        /// <summary>
        /// This is the inverse of RateDIs. It moves the unit price from Du1 to Du2 with the forward
        /// rate, multiplying toward a shorter maturity and dividing toward a longer one, then
        /// converts it back to a rate. Example: 10 at 252 with d_rate 12.009 to 504 gives Pu2
        /// 0.81162 and a rate of 11.
        /// </summary>
        private static double CalcPriceRateDi(double P1, int Du1, int Du2, double d_rate, ref Double Pu1, ref Double Pu2)
        {
            try
            {
                double du = Math.Abs(Du1 - Du2);
                Pu1 = PuDi(P1, Du1);
                if (Du1 > Du2)
                {
                    Pu2 = Pu1 * Math.Pow(1 + d_rate / 100, du / 252.0);
                }
                else
                {
                    Pu2 = Pu1 / Math.Pow(1 + d_rate / 100, du / 252.0);
                }
                return PricePuDi(Pu2, Du2);
            }
            catch
            {
                Pu1 = Pu2 = 0;
                return 0;
            }
        }

        /// <summary>
        /// This is the inverse of PuDi. It turns a unit price back into a yearly percent rate, so
        /// PricePuDi(PuDi(P, Du), Du) returns P.
        /// </summary>
        private static double PricePuDi(double PU, int Du)
        {
            return 100 * (Math.Pow(PU, (-252.0 / Du)) - 1);
        }
        #endregion DI1 Defines

        #endregion DI Methods

        #region Double Methods

        //Used when you wish to fill a double from a string
        public static double ReadDouble(string value)
        {
            double _value = double.MinValue;
            // Any character other than a digit, '.' or ',' throws, so signs, spaces and exponents
            // are all rejected.
            Regex reg = new Regex("[^0-9.,]");
            if (reg.Matches(value).Count > 0)
            {
                throw (new FormatException(WELTERIX.Common.Properties.Resources.msgFormatException));
            }
            // The separator that appears last is taken as the decimal mark: "1.234,56" is read
            // with pt-br as 1234.56; "1,234.56" and "12.5" are read with en-us. If there is no
            // dot, a comma counts as decimal, so "12,5" gives 12.5.
            int indexOfVirgula = value.IndexOf(",");
            int indexOfPonto = value.IndexOf(".");
            if (indexOfVirgula > indexOfPonto)
                _value = double.Parse(value, new CultureInfo("pt-br"));
            else
                _value = double.Parse(value, new CultureInfo("en-us"));

            return _value;
        }

        //if impossit to round doubleminvalue,infinity or nan are returned
        public static Decimal RoundDoubleHalfDown(double value, UInt16 digits)
        {
            // Values that cannot be rounded return decimal extremes instead: all 96 bits set with
            // the sign gives Decimal.MinValue, and without it Decimal.MaxValue.
            if (value == double.MinValue || Double.IsNegativeInfinity(value) || Double.IsNaN(value))
            {
                return new Decimal(-1, -1, -1, true, 0);
            }
            if (value == double.MaxValue || Double.IsPositiveInfinity(value))
            {
                return new Decimal(-1, -1, -1, false, 0);
            }
            //Get 1 digit more than required
            int digitsToRound = digits + 1;
            //Get Last Digit
            value *= Math.Pow(10, digitsToRound);

            // The value is scaled by 10^(digits+1), so the digit just past the kept ones is in the
            // units place. Convert.ToInt64 rounds to nearest, with ties to even, before the
            // remainder is taken.
            Int64 lastDigit = Convert.ToInt64(value) % 10;

            // Only a digit above 5 rounds up; a 5 is dropped. Example: 1.25 with 1 digit scales to
            // 125, the digit 5 is removed, and the result is 1.2.
            if (lastDigit > 5)
            {
                value += 10 - lastDigit;
            }
            else
            {
                value -= lastDigit;
            }
            // Scaling back can leave binary noise, which Decimal.Round trims to the requested
            // digits.
            value *= Math.Pow(10, -digitsToRound);
            return Decimal.Round(Convert.ToDecimal(value), digits);
        }

        //if impossit to round doubleminvalue,infinity or nan are returned
        public static Decimal RoundDoubleHalfUp(double value, UInt16 digits)
        {
            if (value == double.MinValue || Double.IsNegativeInfinity(value) || Double.IsNaN(value))
            {
                return new Decimal(-1, -1, -1, true, 0);
            }
            if (value == double.MaxValue || Double.IsPositiveInfinity(value))
            {
                return new Decimal(-1, -1, -1, false, 0);
            }
            //Get 1 digit more than required
            int digitsToRound = digits + 1;
            //Get Last Digit
            value *= Math.Pow(10, digitsToRound);

            Int64 lastDigit = Convert.ToInt64(value) % 10;

            // Here a 5 rounds up: 1.25 with 1 digit scales to 125 and becomes 130, giving 1.3.
            if (lastDigit >= 5)
            {
                value += 10 - lastDigit;
            }
            else
            {
                value -= lastDigit;
            }
            value *= Math.Pow(10, -digitsToRound);
            return Decimal.Round(Convert.ToDecimal(value), digits);
        }
        //the only problem with this method is that:
        //15.4975 .::. [Digits] = 3 => 15.497 and not 15.498
        public static Decimal RoundDecimalHalfDown(Decimal value, UInt16 digits)
        {
            // Floor rounds toward negative infinity, so negative values move away from zero: -1.25
            // with 1 digit gives -12.5, floored to -13, so -1.3.
            value *= DPow((Decimal)10, digits);
            value = Decimal.Floor(value);

            value *= DPow((Decimal)10, -digits);

            return value;
        }
        /// <summary>
        /// Computes integer powers of a decimal by repeated multiplication, using the reciprocal
        /// for negative powers: DPow(10, 3) = 1000 and DPow(10, -2) = 0.01.
        /// </summary>
        public static Decimal DPow(Decimal value, int power)
        {
            Decimal result = new Decimal(-1, -1, -1, true, 0);
            // Zero is checked before the power, so DPow(0, 0) returns 0, not 1.
            if (value == (Decimal)0)
                return (Decimal)0;
            if ((Decimal)power > (Decimal)0)
            {
                result = value;
                for (int i = 1; i < power; i++)
                {
                    result = Decimal.Multiply(result, value);
                }
            }
            else if ((Decimal)power < (Decimal)0)
            {
                // The reciprocal is taken once and then multiplied -power − 1 more times.
                value = Decimal.One / value;
                result = value;
                for (int i = 1; i < -power; i++)
                {
                    result = Decimal.Multiply(result, value);
                }
            }
            else
            {
                return Decimal.One;
            }
            return result;
        }


        #endregion
    }
}
