/*
 * Replays offers ordered by create time into sorted bid and ask price levels, rebuilding the book
 * as it stood at each offer's arrival up to dtMaxX. Each offer is also filed under its remove
 * time, and those pending removals are applied just before the next offer whose create time
 * reaches them. Subscribers get events as offers leave, join or improve the best level. They
 * receive the live bid and ask dictionaries, so each handler sees the book exactly as it stands at
 * that step.
 */
using LorraLin.Fix;
using System;
using System.Collections.Generic;
using System.Linq;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
    internal class BookWalker {
        /// <summary>
        /// The walk flushes removals by comparing against each offer's create time, so this list
        /// must be in nondecreasing create time order.
        /// </summary>
        private List<UiOffer> _bookUpdatesByCreateTime;

        public BookWalker(List<UiOffer> bookUpdatesByCreateTime)
        {
            _bookUpdatesByCreateTime = bookUpdatesByCreateTime;

        }

        /// <summary>
        /// The removal events receive the bid and ask level lists, while the add events receive the
        /// whole dictionaries keyed by price.
        /// </summary>
        public event Deleg<object, ICollection<List<UiOffer>>, ICollection<List<UiOffer>>> TimeSnapshot;
        public event Deleg<object, UiOffer, ICollection<List<UiOffer>>, ICollection<List<UiOffer>>> OfferRemoved;
        public event Deleg<object, List<UiOffer>, ICollection<List<UiOffer>>, ICollection<List<UiOffer>>> OffersRemovedGroupedByPx;
        public event Deleg<object, PxUpdatedArgs> PxUpdated;
        public event Deleg<object, UiOffer, IDictionary<double, List<UiOffer>>, IDictionary<double, List<UiOffer>>> OfferAdded;
        public event Deleg<object, UiOffer, IDictionary<double, List<UiOffer>>, IDictionary<double, List<UiOffer>>> AskPxAdded;
        public event Deleg<object, UiOffer, IDictionary<double, List<UiOffer>>, IDictionary<double, List<UiOffer>>> BidPxAdded;
        public event Deleg<object, UiOffer, IDictionary<double, List<UiOffer>>, IDictionary<double, List<UiOffer>>> AskOfferAdded;
        public event Deleg<object, UiOffer, IDictionary<double, List<UiOffer>>, IDictionary<double, List<UiOffer>>> BidOfferAdded;

        /// <summary>
        /// For a removal, Start is the create time of the last offer removed at that price and End
        /// is the removal time. For a level that gains a newer offer, both are the previous last
        /// offer's create time.
        /// </summary>
        public class PxUpdatedArgs
        {
            public double Px;
            public DateTime Start;
            public DateTime End;
            public LorraLin.Fix.Side Side;
            public SortedDictionary<double, List<UiOffer>> Bids;
            public SortedDictionary<double, List<UiOffer>> Asks;

            public PxUpdatedArgs(double px, DateTime start, DateTime end, LorraLin.Fix.Side side, SortedDictionary<double, List<UiOffer>> bids, SortedDictionary<double, List<UiOffer>> asks)
            {
                Px = px;
                Start = start;
                End = end;
                Side = side;
                Bids = bids;
                Asks = asks;
            }

        }

        public void Walk(DateTime dtMinX, DateTime dtMaxX)
        {
            var bids = new SortedDictionary<double, List<UiOffer>>();
            var asks = new SortedDictionary<double, List<UiOffer>>();
            // Pending removals keyed by remove time. Ascending order lets the flush loop take them
            // from the front.
            var offersGroupedByRemoveTime = new SortedDictionary<DateTime, List<UiOffer>>();

            // Handlers are read once, so subscribing during a walk does not change these events.
            // The two removal events are re-read at each flush.
            var pxUpdated = PxUpdated;
            var timeSnapshot = TimeSnapshot;
            var offerAdded = OfferAdded;
            var askOfferAdded = AskOfferAdded;
            var bidOfferAdded = BidOfferAdded;
            var askPxAdded = AskPxAdded;
            var bidPxAdded = BidPxAdded;

            // The loop runs through the index returned here, and offers past it are never
            // replayed.
            int nIdxMaxTime = _bookUpdatesByCreateTime.FindLastEqualOrSmaller(dtMaxX, o => o.CreateTime);

            for (int i = 0; i <= nIdxMaxTime; i++)
            {
                var offer = _bookUpdatesByCreateTime[i];
                // check whether the offer already has been removed
                if (offer.RemoveTime < dtMinX)
                    continue;

                // Offers with RemoveTime equal to dtMinX are kept. Only those gone strictly before
                // the window are skipped above.
                var side = offer.OfferSide;

                // The test uses <=, so an offer removed at the same instant another is created
                // leaves the book first.
                while (offersGroupedByRemoveTime.Count != 0 && (offersGroupedByRemoveTime.First().Key <= offer.CreateTime))
                {
                    var toRemove = offersGroupedByRemoveTime.First();
                    DateTime rmTime = toRemove.Key;
                    var list = toRemove.Value;

                    offersGroupedByRemoveTime.Remove(rmTime);

                    var offerRemoved = OfferRemoved;
                    var OffersRemovedGrouped = OffersRemovedGroupedByPx;

                    // Sorting by price, then by create time, puts equal prices next to each other
                    // so they can be reported as one run per price.
                    list.Sort((a, b) =>
                        {
                            int pxCmp = NumberUtils.DoubleCompare(a.Price, b.Price);
                            if (pxCmp != 0)
                                return pxCmp;
                            return DateTime.Compare(a.CreateTime, b.CreateTime);
                        });
                    // Marks where the current run of equal prices began in the sorted list.
                    int startIdx = 0;
                    for (int j = 0; j < list.Count; j++)
                    {
                        UiOffer removedOffer = list[j];
                        SortedDictionary<double, List<UiOffer>> q;
                        switch (removedOffer.OfferSide)
                        {
                            case LorraLin.Fix.Side.Buy:
                                q = bids;
                                break;
                            case LorraLin.Fix.Side.Sell:
                                q = asks;
                                break;
                            default:
                                // Offers on any other side were never placed in a level, so this
                                // skips every event for them.
                                continue;
                        }
                        List<UiOffer> innerList = q.Get(removedOffer.Price);
                        innerList.Remove(removedOffer);

                        // Dropping emptied levels keeps First() and Last() pointing at the best
                        // live prices.
                        if (innerList.Count == 0)
                        {
                            q.Remove(removedOffer.Price);
                        }

                        offerRemoved?.Invoke(this, removedOffer, bids.Values, asks.Values);

                        if (OffersRemovedGrouped != null)
                        {
                            // A run closes at the list's end or where the next price differs. For
                            // prices [10.5, 10.5, 11], the runs end at j=1 with two offers, then
                            // at j=2 with one, and startIdx goes 0, 2, 3.
                            if (j == list.Count - 1 || removedOffer.Price != list[j + 1].Price)
                            {
                                var offerPriceList = new List<UiOffer>();

                                for (int m = startIdx; m <= j; m++)
                                    offerPriceList.Add(list[m]);
                                OffersRemovedGrouped?.Invoke(this, offerPriceList, bids.Values, asks.Values);
                                startIdx = j + 1;
                            }
                        }

                        if (j == list.Count - 1 || removedOffer.Price != list[j + 1].Price)
                        {
                            var px = removedOffer.Price;
                            var sideUpdate = removedOffer.OfferSide;
                            pxUpdated?.Invoke(this, new PxUpdatedArgs(px, removedOffer.CreateTime, rmTime, sideUpdate, bids, asks));
                        }
                    }
                }

                bool pxUpdate = false;
                bool offerUpdate = false;

                List<UiOffer> listToUpdate = null;
                switch (offer.OfferSide)
                {
                    case LorraLin.Fix.Side.Buy:
                        // Say the best bid is 100. A buy at 101 sets both flags, a buy at 100 sets
                        // only offerUpdate, and a buy at 99 sets neither. An empty side sets both.
                        pxUpdate = bids.Count == 0 || offer.Price > bids.Last().Key;
                        offerUpdate = bids.Count == 0 || offer.Price >= bids.Last().Key;
                        listToUpdate = bids.GetOrCreate(offer.Price);
                        break;

                    case LorraLin.Fix.Side.Sell:
                        // asks.First() is the lowest ask level, because the dictionary sorts
                        // ascending.
                        pxUpdate = asks.Count == 0 || offer.Price < asks.First().Key;
                        // Sells mirror this: with a best ask of 100, 99 sets both flags and 100
                        // sets only offerUpdate.
                        offerUpdate = asks.Count == 0 || offer.Price <= asks.First().Key;
                        listToUpdate = asks.GetOrCreate(offer.Price);
                        break;
                }
                if (listToUpdate != null)
                {
                    DateTime prevCreateTime = DateTime.MinValue;

                    if (listToUpdate.Count != 0)
                    {
                        UiOffer lastInList = listToUpdate.Last();
                        prevCreateTime = lastInList.CreateTime;

                        // When the level already holds an older offer, its price is reported as
                        // updated before the new offer joins it. The side passed is the new
                        // offer's side, which matches the level.
                        if (prevCreateTime < offer.CreateTime)
                        {
                            pxUpdated?.Invoke(this, new PxUpdatedArgs(lastInList.Price, lastInList.CreateTime, lastInList.CreateTime, side, bids, asks));
                        }
                    }

                    listToUpdate.Add(offer);
                    offerAdded?.Invoke(this, offer, bids, asks);
                    // The ask and bid handlers both fire for an offer on either side, so each
                    // handler must check the offer's side itself.
                    if (offerUpdate)
                    {
                        askOfferAdded?.Invoke(this, offer, bids, asks);
                        bidOfferAdded?.Invoke(this, offer, bids, asks);
                    }

                    if (pxUpdate)
                    {
                        askPxAdded?.Invoke(this, offer, bids, asks);
                        bidPxAdded?.Invoke(this, offer, bids, asks);
                    }
                }

                // The offer is filed for removal even if it was not placed in a level, and it
                // leaves the book once a later offer's create time reaches its RemoveTime.
                var offerSide = offersGroupedByRemoveTime.GetOrCreate(offer.RemoveTime);
                offerSide.Add(offer);
            }
        }
    }
}
