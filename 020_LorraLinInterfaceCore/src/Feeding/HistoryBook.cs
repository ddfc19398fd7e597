/*
 * Keeps a creation-order history of market data entries, each stored with the offer it produced
 * and the previous offers, and exposes bid and ask lists for binding. MarkSnapshot records the
 * position of the latest entry as a boundary. MoveNext and MovePrev step across those boundaries,
 * routing each entry in the span to the buy or sell list by entry type. MoveLast copies the
 * security's current offers into both lists while holding locks on them, and moves both cursors to
 * the end.
 */
using System.Collections.Generic;
using System.Linq;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using System.ComponentModel;

namespace LorraLin.Interface.Core.Feeding {
    public class HistoryBook {
        private BindingList<UiOffer> _buyOffers;
        private BindingList<UiOffer> _sellOffers;

        internal BindingList<UiOffer> BuyOffers {
            get {
                return _buyOffers;
            }
            set {
                _buyOffers = value;
            }
        }

        internal BindingList<UiOffer> SellOffers {
            get {
                return _sellOffers;
            }
            set {
                _sellOffers = value;
            }
        }
        private IUiSecurity _security;

        public HistoryBook(IUiSecurity security) {
            _buyOffers = new BindingList<UiOffer>();
            _sellOffers = new BindingList<UiOffer>();
            _security = security;
            _bidsAsksByCreationTime = new List<tuple<IMarketDataEntry, UiOffer, ICollection<UiOffer>>>();
        }

        /// <summary>
        /// Each item holds the entry, its new offer and the prior offers, appended in arrival order
        /// by AddOffer.
        /// </summary>
        private List<tuple<IMarketDataEntry, UiOffer, ICollection<UiOffer>>> _bidsAsksByCreationTime;
        /// <summary>
        /// Starts at -1, before the first mark; MoveNext treats it as a position in
        /// _snapshotIndices, while MoveLast and MovePrev set it to an entry position.
        /// </summary>
        private int _index = -1;
        /// <summary>
        /// Position in _snapshotIndices used only by MovePrev; it stays -1 until MoveLast sets it.
        /// </summary>
        private int _snapshotIndex = -1;
        private List<int> _snapshotIndices = new List<int>();

        /// <summary>
        /// Callers lock on the marks list through this property.
        /// </summary>
        public object SyncRoot {
            get {
                return _snapshotIndices;
            }
        }

        internal List<tuple<IMarketDataEntry, UiOffer, ICollection<UiOffer>>> Offers {
            get {
                return _bidsAsksByCreationTime;
            }
            set {
                _bidsAsksByCreationTime = value;
                // Resetting to -1 lets MoveNext land on the first mark; with no marks MoveNext
                // returns at once and the index stays -1.
                _index = -1;
                MoveNext();
            }
        }

        public int Index {
            get {
                return _index;
            }
            set {
                _index = value;
            }
        }

        public void AddOffer(IMarketDataEntry entry, UiOffer newOffer, ICollection<UiOffer> prevOffers) => _bidsAsksByCreationTime.Add(tuple.Make(entry, newOffer, prevOffers));
        internal void MarkSnapshot() {
            // After three AddOffer calls this records 2; with an empty history it records -1.
            _snapshotIndices.Add(_bidsAsksByCreationTime.Count - 1);
        }

        public void MoveNext() {
            // Returns when there is no mark after the current one.
            if ((_snapshotIndices.Count <= _index + 1) || (_snapshotIndices.Count == 0))
                return;
            _index++;
            // With marks [2, 5] and 8 entries, the first call gives _index 0, from 3 and to 5, the
            // next gives 6 to 7, and a third returns early.
            int from = (_index >= 0) ? (_snapshotIndices[_index] + 1) : 0;
            int to = ((_index + 1) < _snapshotIndices.Count) ? _snapshotIndices[_index + 1] : _bidsAsksByCreationTime.Count - 1;
            for (int i = from; i <= to; i++) {
                var t = _bidsAsksByCreationTime[i];
                var entry = t.First;
                BindingList<UiOffer> offers;
                switch (entry.MDEntryType) {
                    case MDEntryType.Bid:
                        offers = _buyOffers;
                        break;
                    case MDEntryType.Offer:
                        offers = _sellOffers;
                        break;
                    default:
                        continue;
                }
            }
        }

        public void MovePrev() {
            // Needs an earlier mark to step back to.
            if ((_snapshotIndex <= 0) || (_snapshotIndices.Count == 0))
                return;
            // With marks [2, 5, 9] and _snapshotIndex 2, this walks entries 9 down to 6, then
            // leaves _snapshotIndex at 1 and _index at 5.
            var from = _snapshotIndices[_snapshotIndex - 1];
            var to = _snapshotIndices[_snapshotIndex];
            _snapshotIndex--;
            _index = from;
            // Walks from the later mark back to just after the earlier one, newest entry
            // first.
            for (var i = to; i > from; i--) {
                var t = _bidsAsksByCreationTime[i];
                var entry = t.First;
                var offer = t.Second;
                var incEntry = entry as IMarketDataIncrementalEntry;
                // Entries that are not incremental get 0.
                var updateAction = (incEntry != null) ? incEntry.UpdateAction : 0;
                BindingList<UiOffer> offers;
                switch (entry.MDEntryType) {
                    case MDEntryType.Bid:
                        offers = _buyOffers;
                        break;
                    case MDEntryType.Offer:
                        offers = _sellOffers;
                        break;
                    default:
                        continue;
                }
            }
        }

        internal void MoveLast() {
            // Both security lists are locked, buy before sell, so neither changes while it is
            // copied.
            lock (_security.BuyOffers) {
                lock (_security.SellOffers) {
                    _buyOffers.Clear();
                    _sellOffers.Clear();
                    foreach (var offer in _security.BuyOffers) {
                        _buyOffers.Add(offer);
                    }
                    foreach (var offer in _security.SellOffers) {
                        _sellOffers.Add(offer);
                    }
                    // Puts the cursors on the last entry and the last mark, which lets MovePrev
                    // step back from here.
                    _index = _bidsAsksByCreationTime.Count - 1;
                    _snapshotIndex = _snapshotIndices.Count - 1;
                }
            }
        }
    }
}
