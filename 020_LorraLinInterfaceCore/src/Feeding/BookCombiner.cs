/*
 * Merges a buy list and a sell list of offers into one list of book lines, where line i pairs the
 * i-th buy offer with the i-th sell offer, so a grid can show both sides side by side. ListChanged
 * events on either source only raise a TimerUiSignal bound to the sync control. The signal's
 * callback runs FullRefresh, which updates the combined list in place to match both sources and
 * then raises AfterRefresh. DispBuyOffers and DispSellOffers read each side back from the combined
 * list, so they reflect the last rebuild rather than the live sources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core.Feeding
{
    internal class BookCombiner : IBookCombiner
    {
        Deleg<UiBookLine,UiOffer> _buyAssignDeleg = (UiBookLine a, UiOffer o) => { a.BuyOffer = o; };
        Deleg<UiBookLine,UiOffer> _sellAssignDeleg = (UiBookLine a, UiOffer o) => { a.SellOffer = o; };

        BindingList<UiOffer> _buyOffers;
        BindingList<UiOffer> _sellOffers;
        BindingList<UiBookLine> _combinedOffers;

        TimerUiSignal _listChangedSignal;
        System.Windows.Forms.Control _syncControl;
        IUiSecurity _security;
        System.Diagnostics.Stopwatch _stopwatch = new System.Diagnostics.Stopwatch();

        //====================================================================================================

        public event Action<object> AfterRefresh;
        /// <summary>
        /// The signal is created and its callback attached before the first Signal call. The source
        /// ListChanged handlers are attached last, so any source change after construction only
        /// triggers another Signal call.
        /// </summary>
        public BookCombiner(IUiSecurity security, BindingList<UiOffer> buyOffers, BindingList<UiOffer> sellOffers, BindingList<UiBookLine> combinedOffers, System.Windows.Forms.Control syncControl)
        {
            _security = security;
            _syncControl = syncControl;
            _buyOffers = buyOffers;
            _sellOffers = sellOffers;
            _combinedOffers = combinedOffers;
            _listChangedSignal = new TimerUiSignal(_syncControl);
            _listChangedSignal.Callback += OnSignal;
            _listChangedSignal.ManualReset = true;
            _listChangedSignal.MinSignalInterval = 0.25;
            // Signalled once here so the combined list gets filled even if neither source changes
            // afterwards.
            _listChangedSignal.Signal();

            _buyOffers.ListChanged += OnBuyListChanged;
            _sellOffers.ListChanged += OnSellListChanged;
        }
        /// <summary>
        /// Runs Close as a fallback. Close only detaches the two ListChanged handlers, so running
        /// it a second time does no harm.
        /// </summary>
        ~BookCombiner()
        {
            Close();
        }

        //====================================================================================================

        /// <summary>Underlying, unfiltered list of buy Offers.</summary>
        public BindingList<UiOffer> SrcBuyOffers { get { return _buyOffers; } }
        /// <summary>Underlying, unfiltered list of sell Offers.</summary>
        public BindingList<UiOffer> SrcSellOffers { get { return _sellOffers; } }

        public IList<UiOffer> DispBuyOffers 
        {
            get 
            {
                var offers = new List<UiOffer>(_combinedOffers.Count);
                foreach (var combLine in _combinedOffers)
                {
                    if (combLine.BuyOffer == null)
                        break;

                    offers.Add(combLine.BuyOffer);
                }
                return offers;
            }
        }
        /// <summary>
        /// Same prefix rule as DispBuyOffers, applied to the sell side.
        /// </summary>
        public IList<UiOffer> DispSellOffers
        {
            get
            {
                var offers = new List<UiOffer>(_combinedOffers.Count);
                foreach (var combLine in _combinedOffers)
                {
                    if (combLine.SellOffer == null)
                        break;

                    offers.Add(combLine.SellOffer);
                }
                return offers;
            }
        }
        public BindingList<UiBookLine> CombinedOffers { get { return _combinedOffers; } }

        //====================================================================================================

        public void Close()
        {
            // Detaching stops source changes from signalling rebuilds; Refresh can still request
            // one.
            _buyOffers.ListChanged -= OnBuyListChanged;
            _sellOffers.ListChanged -= OnSellListChanged;
        }
        /// <summary>
        /// Goes through the same signal as source changes, so a manual refresh follows the same
        /// path into FullRefresh rather than rebuilding directly.
        /// </summary>
        internal void Refresh()
        {
            _listChangedSignal.Signal();
        }

        //====================================================================================================
        void OnBuyListChanged(object sender, ListChangedEventArgs e)
        {
            _listChangedSignal.Signal();
        }

        void OnSellListChanged(object sender, ListChangedEventArgs e)
        {
            _listChangedSignal.Signal();
        }

        /// <summary>
        /// Updates the combined list in place rather than replacing it, so bound grids keep their
        /// data source and only changed rows are reset. Lines are reused by position, new lines are
        /// appended past the old end, and surplus lines are removed from the end.
        /// </summary>
        void FullRefresh()
        {
            // Both source lists stay locked for the whole pass, buy list first and then sell list,
            // so the counts and items read below come from one pass over both lists.
            lock (_buyOffers)
            {
            lock (_sellOffers)
            {
                var countMax = Math.Max(_buyOffers.Count, _sellOffers.Count);

                for (int i = 0; i < countMax; i++)
                {
                    UiOffer buy = null;
                    UiOffer sell = null;
                    if (i < _buyOffers.Count)
                        buy = _buyOffers[i];

                    if (i < _sellOffers.Count)
                        sell = _sellOffers[i];

                    // Past the current end a new line is appended, which raises its own add
                    // notification, so no ResetItem is needed for it.
                    if (_combinedOffers.Count <= i)
                    {
                        _combinedOffers.Add(new UiBookLine(buy, sell));
                    }
                    else
                    {
                        bool itemUpdated = false;
                        if (buy == null)
                        {
                            if (_combinedOffers[i].BuyOffer != null)
                            {
                                _combinedOffers[i].BuyOffer = null;
                                itemUpdated = true;
                            }
                        }
                        else
                        {
                            // Offers are compared by reference. A different UiOffer object in a
                            // slot counts as a change even if its values are equal, while changes
                            // made inside the same object do not set itemUpdated here.
                            if (_combinedOffers[i].BuyOffer == null || !object.ReferenceEquals(_combinedOffers[i].BuyOffer, buy))
                            {
                                _combinedOffers[i].BuyOffer = buy;
                                itemUpdated = true;
                            }
                        }

                        if (sell == null)
                        {
                            if (_combinedOffers[i].SellOffer != null)
                            {
                                _combinedOffers[i].SellOffer = null;
                                itemUpdated = true;
                            }
                        }
                        else
                        {
                            if (_combinedOffers[i].SellOffer == null || !object.ReferenceEquals(_combinedOffers[i].SellOffer, sell))
                            {
                                _combinedOffers[i].SellOffer = sell;
                                itemUpdated = true;
                            }
                        }

                        if (itemUpdated)
                        {
                            // One ResetItem per changed line, issued after both sides are set, so
                            // a line whose buy and sell both changed raises a single notification.
                            _combinedOffers.ResetItem(i);
                        }
                    }
                }

                while (_combinedOffers.Count > countMax)
                    _combinedOffers.RemoveAt(_combinedOffers.Count - 1);

                // ManualReset was enabled in the constructor, so the signal is reset here, only
                // after the combined list matches both sources.
                _listChangedSignal.ManualResetSignal();
            }
            }
            // Raised after both locks are released, so handlers run without holding the source
            // lists.
            if (AfterRefresh != null)
                AfterRefresh(null);
        }

        //====================================================================================================
        void OnSignal()
        {
            FullRefresh();
        }
    }
}
