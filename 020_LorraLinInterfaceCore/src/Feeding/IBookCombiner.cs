/*
 * Holds bound source buy and sell offer lists, the display lists, and a combined line list, and
 * raises AfterRefresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace LorraLin.Interface.Core.Feeding
{
    interface IBookCombiner
    {
        event Action<object> AfterRefresh;

        /// <summary>
        /// CombinedOffers and the two source lists are BindingLists, so a grid bound to them sees
        /// changes, while the display lists are plain IList.
        /// </summary>
        BindingList<UiBookLine> CombinedOffers { get; }
        BindingList<UiOffer> SrcBuyOffers { get; }
        BindingList<UiOffer> SrcSellOffers { get; }
        IList<UiOffer> DispBuyOffers { get; }
        IList<UiOffer> DispSellOffers { get; }
    }
}
