/*
 * Drives a DataGridView from a security's displayed buy and sell offers, refreshing a row range on
 * one side.
 */
using System.Collections.Generic;
using LorraLin.Fix;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Feeding
{
    interface IBookUpdater
    {
        int RowCount { get; }

        IUiSecurity Security { get; set; }
        DataGridView Dtg { get; set; }
        /// <summary>
        /// BookConfig is write-only, so an implementation can only receive it, never hand it back.
        /// </summary>
        BookConfig BookConfig { set; }
        IList<UiOffer> DispBuyOffers { get; }
        IList<UiOffer> DispSellOffers { get; }

        void RefreshRows(Side side, int min, int max);
    }
}
