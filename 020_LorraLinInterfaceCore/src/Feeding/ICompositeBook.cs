/*
 * Maintains a composite book: clears bids and offers, and updates or checks entries by security
 * and entry type.
 */
using System;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Feeding
{
    interface ICompositeBook
    {

        void ClearBids();
        void ClearOffers();
        void UpdateCompositeBook(IUiSecurity sec, MDEntryType type, double px, DateTime time, int estimatedPos);
        /// <summary>
        /// Takes the concrete UiSecurity, unlike UpdateCompositeBook, which takes IUiSecurity.
        /// Other IUiSecurity implementations can be updated but not checked.
        /// </summary>
        bool CheckCompositeBook(UiSecurity sec, MDEntryType type);
    }
}
