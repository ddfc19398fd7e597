/*
 * Connects a DataGridView to the shared combined book lines for one security and BookConfig,
 * obtained from BookState. Dtg must be set first, then Security, then BookConfig. Setting
 * BookConfig fetches the combiner, and the combiner setter makes its line list the grid's
 * DataSource. RefreshRows then chooses between resetting known rows and invalidating the whole
 * grid.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;
using LorraLin.Fix;
using LorraLin.Logging;
using LorraLin.Common.UI;


namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// PRECOND: each call of RefreshRow() must be synced to UI thread.
    /// </summary>
    internal class CombinerBookUpdater : IBookUpdater
    {
        BindingList<UiBookLine> _book;
        BookConfig _bookConfig;
        IBookCombiner _bookCombiner;
        DataGridView _dtg;
        IUiSecurity _security;

        //====================================================================================================
        /// <summary>Subscribes when Security &amp; BookConfys are both set.</summary>
        public BookConfig BookConfig
        {
            set
            {
                _bookConfig = value;
                // Without a security the config is only stored; setting it again after Security
                // triggers the lookup.
                if (Security == null) return;

                // This updater itself is the listener object, so the matching release must pass
                // this same instance.
                var bookCombiner = BookState.GetOrCreateBookCombiner(Security, _bookConfig, this);
                BookCombiner = bookCombiner;
            }
        }
        public int RowCount
        {
            // Reads _book, which is set only once a combiner has been assigned.
            get { return _book.Count; }
        }
        public DataGridView Dtg
        {
            get { return _dtg; }
            set { _dtg = value; }
        }
        public IUiSecurity Security
        { 
            get { return _security; }
            set { _security = value; }
        }

        public IList<UiOffer> DispBuyOffers
        {
            get
            {
                if (_bookCombiner != null)
                    return _bookCombiner.DispBuyOffers;
                return null;
            }
        }
        public IList<UiOffer> DispSellOffers
        {
            get
            {
                if (_bookCombiner != null)
                    return _bookCombiner.DispSellOffers;
                return null;
            }
        }
        public void RefreshRows(Side side, int min, int max)
        {
            int rowCount = 0;
            if (_book != null)
                rowCount = _book.Count;

            // Example with 5 lines: min 2 and max 4 reset rows 2, 3 and 4 one by one. A max of 5
            // or more points past the list, so the grid is invalidated instead.
            if (max >= rowCount)
            {
                // we got a new line - rows may need to be appended - full refresh needed...
                if (_dtg != null)
                    _dtg.Invalidate();
            }
            else
            {
                // we just need to update existing rows
                if (_book != null)
                    for (int i = min; i <= max; i++)
                        _book.ResetItem(i);
            }
        }
        //====================================================================================================
        internal IBookCombiner BookCombiner
        {
            get { return _bookCombiner; }
            set
            {
                _bookCombiner = value;
                _book = _bookCombiner.CombinedOffers;
                // Binding the grid to the shared line list lets the combiner's ResetItem and add
                // or remove notifications reach the grid directly; _dtg must already be set.
                _dtg.DataSource = _book;
            }
        }
    }
}
