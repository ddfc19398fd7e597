/*
 * Drives a DataGridView in virtual mode for a security's book. It reports the row count from the
 * security's own buy and sell lists and leaves cell values to the grid's CellValueNeeded handling.
 * BookConfig is only stored, and the displayed-offer lists are not provided.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using LorraLin.InterfaceServer.Core;
using LorraLin.Fix;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// PRECOND: each call of RefreshRow() must be synced to UI thread.
    /// </summary>
    internal class VirtualModeDtgBookUpdater : IBookUpdater
    {
        IUiSecurity _security;
        BookConfig _bookConfig;
        DataGridView _dtg;

        //====================================================================================================
        public BookConfig BookConfig
        {
            set
            {
                _bookConfig = value;
            }
        }
        public int RowCount
        {
            get 
            {
                // The deeper side sets the row count, and a null list counts as empty. Example: 4
                // buys and 7 sells give 7 rows; 4 buys with no sell list give 4.
                if (_security == null)
                    return 0;
                else if (_security.BuyOffers != null)
                {
                    if (_security.SellOffers != null)
                        return System.Math.Max(_security.BuyOffers.Count, _security.SellOffers.Count);
                    else
                        return _security.BuyOffers.Count;
                }
                else if (_security.SellOffers != null)
                    return _security.SellOffers.Count;
                else 
                    return 0;
            }
        }

        public IUiSecurity Security
        {
            get { return _security; }
            set { _security = value; }
        }
        public DataGridView Dtg
        {
            get { return _dtg; }
            // VirtualMode is switched on as the grid is assigned, so assigning null throws here.
            set { _dtg = value; value.VirtualMode = true;}
        }
        public IList<UiOffer> DispBuyOffers
        {
            // Null rather than an empty list, as CombinerBookUpdater also returns before a
            // combiner is set; callers must handle null.
            get { return null; }
        }
        public IList<UiOffer> DispSellOffers
        {
            get { return null; }
        }
        public void RefreshRows(Side side, int min, int max)
        {
            // everything is done outside - using CellValueNeeded event handler...
        }
    }
}
