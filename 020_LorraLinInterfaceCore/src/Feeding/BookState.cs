/*
 * Shares one book combiner per pair of security id and BookConfig, so several windows showing the
 * same book reuse one combined line list. GetOrCreateBookCombiner builds the entry on first use
 * and records the caller as a listener. ReleaseBookCombiner drops that listener and removes the
 * entry once none remain, while GetBookCombiner only looks an entry up. All three run under a lock
 * on the shared dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using LorraLin.Common;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>Maintains "singleton" (one per security and book config) book data.</summary>
    internal static class BookState
    {
        /// <summary>
        /// Everything held for one book key; Listeners records the callers currently using it.
        /// </summary>
        class BookData
        {
            public BindingList<UiBookLine> BindingList;
            public IBookCombiner Combiner;
            public ICompositeBook CompositeBook;
            public DictionarySet<object> Listeners = new DictionarySet<object>();
        }
        static Dictionary<tuple<int,BookConfig>,BookData> _perSecurityData = new Dictionary<tuple<int,BookConfig>,BookData>();

        //====================================================================================================
        /// <summary>Can return null if book not found.</summary>
        public static IBookCombiner GetOrCreateBookCombiner(IUiSecurity security, BookConfig bookConfig, object listenerControlObj)
        {
            using (Safe.LockInternal(_perSecurityData))
            {
                var key = tuple.Make(security.Id, bookConfig);
                BookData bookData = _perSecurityData.GetOrCreate(key);
                // A null BindingList marks an entry that GetOrCreate has just made, so the
                // combiner is built only once per key.
                if (bookData.BindingList == null)
                {
                    BindingList<UiOffer> combBuy;
                    BindingList<UiOffer> combSell;
                    switch (bookConfig.CompositeBy)
                    {
                        // None binds the combiner straight to the security's own buy and sell
                        // lists.
                        case BookConfig.Fields.None:
                            {
                                combBuy = security.BuyOffers;
                                combSell = security.SellOffers;
                                break;
                            }
                        // Px builds a CompositeBook, fills it from feed data and registers it on
                        // the UiSecurity; its composite lists then feed the combiner.
                        case BookConfig.Fields.Px:
                            {
                                CompositeBook book = new CompositeBook();
                                bookData.CompositeBook = book;
                                combBuy = book.CompositeBuyOffers;
                                combSell = book.CompositeSellOffers;
                                var uiSecurity = security as UiSecurity;
                                // Only UiSecurity carries a CompositeBooks list, so any other
                                // IUiSecurity makes this call return null and no combiner is
                                // stored.
                                if (uiSecurity == null)
                                {
                                    Log.Error("BookSate.GetBookBindingList can't convert IUISecurity.");
                                    return null;
                                }
                                else
                                {
                                    FeedDataMngr.UpdateCompositeBook(security, book);
                                    uiSecurity.CompositeBooks.Add(book);
                                }
                                break;
                            }
                        default:
                            throw new InvalidOperationException("Invalid BookConfig.CompositeBy: " + bookConfig.CompositeBy);
                    }
                    Log.Info("Creating {0} book combiner for {1}", bookConfig.CompositeBy, security.Symbol);
                    var combinedLines = new BindingList<UiBookLine>();
                    // FrmMain.Instance is the sync control, so every combiner's signal is tied to
                    // the main form.
                    var combiner = new BookCombiner(security, combBuy, combSell, combinedLines, FrmMain.Instance);
                    bookData.BindingList = combinedLines;
                    bookData.Combiner = combiner;
                }
                // Done on every call, including when the entry already existed;
                // ReleaseBookCombiner must pass the same object to remove it.
                bookData.Listeners.Set(listenerControlObj);
                return bookData.Combiner;
            }
        }
        public static IBookCombiner GetBookCombiner(IUiSecurity security, BookConfig bookConfig)
        {
            using (Safe.LockInternal(_perSecurityData))
            {
                var key = tuple.Make(security.Id, bookConfig);
                BookData bookData;
                _perSecurityData.TryGetValue(key, out bookData);
                return (bookData == null) ? null : bookData.Combiner;
            }
        }
        public static void ReleaseBookCombiner(IUiSecurity security, BookConfig bookConfig, object listenerControlObj)
        {
            using (Safe.LockInternal(_perSecurityData))
            {
                var key = tuple.Make(security.Id, bookConfig);
                BookData bookData;
                _perSecurityData.TryGetValue(key, out bookData);
                if (bookData != null)
                {
                    // The entry is removed only when no listeners remain. Example: two grids
                    // sharing a book keep it until both have released it.
                    bookData.Listeners.Remove(listenerControlObj);
                    if (bookData.Listeners.Count == 0)
                    {
                        Log.Info("Releasing {0} book combiner for {1}", bookConfig, security.Symbol);
                        // The composite book is taken off the security's CompositeBooks list
                        // before the entry is removed.
                        if (bookData.CompositeBook != null)
                        {
                            var uiSecurity = security as UiSecurity;
                            if (uiSecurity != null)
                                uiSecurity.CompositeBooks.Remove(bookData.CompositeBook as CompositeBook);
                        }
                        _perSecurityData.Remove(key);
                    }
                }
                else
                    Log.Warning("Security data not found in BookState.ReleaseBookBindingList( {0}, {1}, {2} )",
                        security.Symbol, bookConfig, listenerControlObj);
            }
        }
    }
}
