/*
 * Keeps composite bid and offer books for a security, one level per price, built from its split
 * offer lists and checked against them. UpdateCompositeBook finds a changed price in the split
 * list, totals every split entry at that price through GetCompositeQty, then replaces, inserts or
 * removes the matching composite level. CheckCompositeBook walks both lists in price order and
 * reports mismatches through CompositeBookWarning. That method shares a static counter and timer
 * with OnBookAlertsTimer to cap how many warnings are logged. Prices match within 1e-05, and buy
 * lists run from highest to lowest, so they are searched on negated prices.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Feeding
{
  class CompositeBook : ICompositeBook
  {
    const int MAX_BOOK_ALERTS_DISPLAYED = 10;
    /// <summary>
    /// Once more than MAX_BOOK_ALERTS_DISPLAYED warnings are counted, the rest are dropped. Each
    /// timer tick frees 10 / 5 = 2 slots.
    /// </summary>
    const int MAX_BOOK_ALERTS_DISPLAYED_TIME = 5;



    internal BindingList<UiOffer> CompositeBuyOffers { 
      get { return _compositeBuyOffers; } }
    internal BindingList<UiOffer> CompositeSellOffers { 
      get { return _compositeSellOffers; } }

    public void ClearBids()
    {
      _compositeBuyOffers.Clear();
    }

    public void ClearOffers()
    {
      _compositeSellOffers.Clear();
    }

    /// <summary>
    /// Rebuilds the composite level at px from the split offers. estimatedPos is a hint into the
    /// split list, and -1 asks for a binary search.
    /// </summary>
    public void UpdateCompositeBook(IUiSecurity sec, MDEntryType type, double px, DateTime time, int estimatedPos)
    {
      try
      {
        BindingList<UiOffer> compOffers;
        BindingList<UiOffer> splitOffers;
        Side side;
        switch (type)
        {
          case MDEntryType.BID:
          default:
            compOffers = _compositeBuyOffers;
            splitOffers = sec.BuyOffers;
            side = Side.BUY;
            break;
          case MDEntryType.OFFER:
            compOffers = _compositeSellOffers;
            splitOffers = sec.SellOffers;
            side = Side.SELL;
            break;
        }

        if (estimatedPos == -1)
        {

          if (side == Side.SELL)
          {
            // Sell prices ascend, so the search takes the first price at or above px, less the
            // tolerance.
            estimatedPos = BinarySearch.FindFirstEqualOrGreater(splitOffers, px - 1e-05, s => s.Price);
          }
          else
          {
            // Buy prices descend, so negating both sides turns the list ascending and finds the
            // first price at or below px plus the tolerance.
            estimatedPos = BinarySearch.FindFirstEqualOrGreater(splitOffers, -px - 1e-05, s => -s.Price);
          }
        }

        // A -1 from the search is treated as no such entry, so the walk below starts from the
        // head.
        if (estimatedPos == -1)
          estimatedPos = 0;

        if (side == Side.BUY)
        {

          // work down to the actual value
          while (estimatedPos < splitOffers.Count - 1 && px < splitOffers[estimatedPos].Price)
            ++estimatedPos;

          // Steps back past higher prices and onto the first of a run of equal prices. Example:
          // buy prices 101, 100, 100, 99 with px 100 and a start at 3. The walk moves to 2, then
          // to 1, because entry 0 is 101.
          while (estimatedPos > 0 && (px > splitOffers[estimatedPos].Price || Math.Abs(px - splitOffers[estimatedPos - 1].Price) < 1e-05))
            --estimatedPos;
        }
        else
        {
          while (estimatedPos < splitOffers.Count - 1 && px > splitOffers[estimatedPos].Price)
            ++estimatedPos;

          while (estimatedPos > 0 && (px < splitOffers[estimatedPos].Price || Math.Abs(px - splitOffers[estimatedPos - 1].Price) < 1e-05))
            --estimatedPos;
        }

        TradeParty compPty;
        double compQty;
        // The walk may stop beside px when no split entry has that price. The level then has zero
        // quantity and is removed below.
        if (splitOffers.Count != 0 && Math.Abs(splitOffers[estimatedPos].Price - px) < 1e-05)
        {
          GetCompositeQty(splitOffers, estimatedPos, px, out compPty, out compQty);
        }
        else
        {
          compPty = null;
          compQty = 0.0;
        }


        int compPos;
        // compPos will be the position at which to insert our order
        if (side == Side.SELL)
        {
          // The composite list is searched with the exact px and no tolerance. The match is
          // confirmed by the 1e-05 check that follows.
          compPos = BinarySearch.FindFirstEqualOrGreater(compOffers, px, s => s.Price);
        }
        else
        {
          compPos = BinarySearch.FindFirstEqualOrGreater(compOffers, -px, s => -s.Price);
        }

        if (compQty != 0)
        {
          if (compPos != -1 && Math.Abs(compOffers[compPos].Price - px) < 1e-05)
          {
            // The level is replaced with a modified copy instead of being changed in place.
            // Assigning through the indexer makes the BindingList raise ListChanged for that
            // index.
            UiOffer off = new UiOffer(compOffers[compPos]);
            off.Qty = compQty;
            off.CreateTime = time;
            // The parties are compared by reference. A level shows a party only when one party
            // holds all of its quantity.
            if ((object)compPty != (object)TradeParty.Multiple && compPty != null)
              off.Party = compPty;
            else
              off.Party = null;
            compOffers[compPos] = off;
          }
          else
          {
            var o = new UiOffer();
            o.Price = px;
            o.Qty = compQty;
            o.OfferSide = side;
            o.CreateTime = time;
            if ((object)compPty != (object)TradeParty.Multiple && compPty != null)
              o.Party = compPty;
            else
              o.Party = null;
            // When the search gives -1, no composite level lies beyond px, so the new level goes
            // at the end.
            if (compPos != -1)
              compOffers.Insert(compPos, o);
            else
              compOffers.Add(o);
          }
        }
        else
        {
          // Zero total quantity means no split entry remains at px, so the composite level is
          // dropped.
          if (compPos != -1 && Math.Abs(compOffers[compPos].Price - px) < 1e-05)
            compOffers.RemoveAt(compPos);
        }
      }
      catch(Exception ex)
      {
        // Errors are logged and swallowed. The composite book may then be left partly updated.
        Log.Exception("Unexpected error updating composite book", ex);
      }
    }

    private BindingList<UiOffer> _compositeBuyOffers = new BindingList<UiOffer>();
    private BindingList<UiOffer> _compositeSellOffers = new BindingList<UiOffer>();



    /// <summary>
    /// The timer also serves as the lock object for the warning counter.
    /// </summary>
    static Timer _bookAlertsTimer = new Timer();
    static int _bookAlertsDisplayed = 0;

    public bool CheckCompositeBook(UiSecurity sec, MDEntryType type)
    {
      BindingList<UiOffer> splitOffers;
      BindingList<UiOffer> compOffers;
      switch (type)
      {
        case MDEntryType.OFFER:
          splitOffers = sec.SellOffers;
          compOffers = _compositeSellOffers;
          break;
        case MDEntryType.BID:
        default:
          splitOffers = sec.BuyOffers;
          compOffers = _compositeBuyOffers;
          break;
      }
      // Any entry type other than OFFER is checked against the buy lists.
      return CheckCompositeBook(sec, type, compOffers, splitOffers);

    }
    /// <summary>
    /// Returns false when split levels are missing from the composite or left over beyond it. A
    /// quantity mismatch only logs a warning. An empty composite book always fails.
    /// </summary>
    bool CheckCompositeBook(UiSecurity sec, MDEntryType type, BindingList<UiOffer> compOffers,
      BindingList<UiOffer> splitOffers)
    {
      int splitPos = 0;
      int compPos = 0;

      while (compPos < compOffers.Count)
      {
        // find the matching
        while (splitPos < splitOffers.Count)
        {
          bool matchedPx = false;
          switch (type)
          {
            case MDEntryType.BID:
              // Skips split entries priced better than the current composite level. For an entry
              // type other than BID or OFFER, this scan never advances.
              if (splitOffers[splitPos].Price > compOffers[compPos].Price + 1e-05)
                matchedPx = true;
              break;
            case MDEntryType.OFFER:
              if (splitOffers[splitPos].Price < compOffers[compPos].Price - 1e-05)
                matchedPx = true;
              break;
          }
          if (!matchedPx)
            break;
          ++splitPos;
        }


        // The split list ran out before a composite level was matched.
        if (splitPos >= splitOffers.Count)
        {
          CompositeBookWarning(sec, "Wrong count in CompositeBook split offers: "
            + "More than {0} split offers where expected for the composite offer count: {1}."
            + "  Last comp px: {2}  Last split px: {3}.",
            splitOffers.Count, compOffers.Count,
            compOffers[compOffers.Count - 1].Price,
            splitOffers.Count == 0 ? "<empty>" : splitOffers[splitOffers.Count - 1].Price + "");
          return false;
        }

        TradeParty subPty = null;
        double subQty = 0.0;
        // splitPos is known to be in range here, as GetCompositeQty requires.
        GetCompositeQty(splitOffers, splitPos, compOffers[compPos].Price, out subPty, out subQty);

        if (Math.Abs(compOffers[compPos].Qty - subQty) > 1e-05)
        {
          CompositeBookWarning(sec, "Composite {0} quantity at px: {3} is {1:N0} but {2:N0} was expected",
            type, compOffers[compPos].Qty, subQty, compOffers[compPos].Price);
        }
        ++compPos;
      }

      // && binds tighter than ||. The second test fails when a split price remains past the last
      // composite level.
      if (compOffers.Count == 0 
        || splitPos < splitOffers.Count 
        && Math.Abs(splitOffers[splitPos].Price - compOffers[compOffers.Count - 1].Price) > 1e-05)
      { 
        CompositeBookWarning(sec, "Missing {0} in CompositeBook for split px: {1}. Split offers count: {2} composite offers count: {3}",
             type, 
             splitOffers.Count > splitPos ? splitOffers[splitPos].Price + "" : "<none>",
             splitOffers.Count, compOffers.Count);
        return false;
      }
      

      return true;
    }


    /// <summary>
    /// Sums the quantity of every entry within 1e-05 of px that is contiguous with pos, scanning
    /// back from pos and then forward. pos must be a valid index. Parties A, A give A; parties A, B
    /// give TradeParty.Multiple.
    /// </summary>
    static void GetCompositeQty(IList<UiOffer> offers, int pos, double px, out TradeParty party, out double qty)
    {
      party = null;
      qty = 0;
      for (int i = pos; i >= 0; --i)
      {
        if (Math.Abs(offers[i].Price - px) > 1e-05)
          break;
        TradeParty p = offers[i].Party;

        // A null party so far takes the next party seen. Any later different reference makes it
        // Multiple.
        if (party == null)
          party = p;
        else if ((object)party != (object)p)
          party = TradeParty.Multiple;

        qty += offers[i].Qty;
      }
      int count = offers.Count;
      for (int i = pos + 1; i < count; ++i)
      {
        if (Math.Abs(offers[i].Price - px) > 1e-05)
          break;
        TradeParty p = offers[i].Party;

        if (party == null)
          party = p;
        else if ((object)party != (object)p)
          party = TradeParty.Multiple;

        qty += offers[i].Qty;

      }
    }


    /// <summary>
    /// Attaches the tick handler. Without it the counter is never reduced and warnings stay
    /// suppressed after the cap.
    /// </summary>
    public static void InitBookAlerts()
    {
      _bookAlertsTimer = new Timer();
      _bookAlertsTimer.Elapsed += OnBookAlertsTimer;
    }
    static void CompositeBookWarning(UiSecurity sec, string text, params object[] args)
    {
      lock (_bookAlertsTimer)
      {
        // The counter rises even for dropped warnings. A burst therefore keeps logging suppressed
        // for longer.
        int n = System.Threading.Interlocked.Increment(ref _bookAlertsDisplayed);
        if (n > MAX_BOOK_ALERTS_DISPLAYED)
          return;

        Log.Warning("CompBook[" + sec.Symbol + "] - " + text, args);
        // The first warning after a quiet spell starts the decay timer.
        if (n == 1)
          _bookAlertsTimer.Start();
      }
    }

    static void OnBookAlertsTimer(object sender, ElapsedEventArgs e)
    {
      lock (_bookAlertsTimer)
      {
        const int add = MAX_BOOK_ALERTS_DISPLAYED / MAX_BOOK_ALERTS_DISPLAYED_TIME;
        int count = System.Threading.Interlocked.Add(ref _bookAlertsDisplayed, -add);
        if (count > 0)
          return;
        // Suppressed increments can be over-subtracted below zero. The counter is reset to 0 and
        // the timer stops until the next warning.
        if (count < 0)
          _bookAlertsDisplayed = 0;
        _bookAlertsTimer.Stop();
      }
    }
  }

}
