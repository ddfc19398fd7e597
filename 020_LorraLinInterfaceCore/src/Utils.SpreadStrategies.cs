/*
 * Builds two fixed, ordered sequences of UiStrategy values. The multi-leg sequence replays the
 * whole spread sequence first, then appends four more strategies. Both are iterators, so each
 * enumeration runs the body again.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Provides utilities functions
    /// </summary>
    internal static partial class Utils
    {

        /// <summary>
        /// Order of the values follows the yield statements. MarketMakerFuture is included here, so
        /// it also appears in the multi-leg sequence.
        /// </summary>
        public static IEnumerable<UiStrategy> GetSpreadStrategies()
        {
            yield return UiStrategy.SpreadLongshort;
            yield return UiStrategy.SpreadWeightedDifference;
            yield return UiStrategy.SpreadDebitCredit;
            yield return UiStrategy.SpreadDifference;
            yield return UiStrategy.SpreadCashDif;
            yield return UiStrategy.SpreadBuyVol;
            yield return UiStrategy.SpreadSellVol;
            yield return UiStrategy.SpreadSkew;
            yield return UiStrategy.SpreadStiff;
            yield return UiStrategy.SpreadStiffBuyVol;
            yield return UiStrategy.SpreadStiffSellVol;
            yield return UiStrategy.SpreadRateDifference;
            yield return UiStrategy.SpreadDifferenceDelta;
            yield return UiStrategy.SpreadBuyFutureVol;
            yield return UiStrategy.SpreadSellFutureVol;
            yield return UiStrategy.SpreadMakerCross;
            yield return UiStrategy.MarketMakerFuture;
        }
        /// <summary>
        /// A superset of GetSpreadStrategies: the 17 spread values come first, unchanged in order,
        /// for 21 values in all.
        /// </summary>
        public static IEnumerable<UiStrategy> GetMultiLegStrategies()
        {
            foreach (var item in GetSpreadStrategies())
            {
                yield return item;
            }
            // Appended after the spread values, so these four always come last.
            yield return UiStrategy.SpreadMultiLeg;
            yield return UiStrategy.MultiLegCross;
            yield return UiStrategy.TwapMultileg;
            yield return UiStrategy.TwapMultilegCross;
        }
    }
}
