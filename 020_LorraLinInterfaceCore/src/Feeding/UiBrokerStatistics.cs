/*
 * Keeps per-broker buy and sell totals for one security, built from the shared trade list and kept
 * current from trade events. UiBrokerStatisticsGroup checks each trade against a
 * UiBrokerStatisticsTradeFilter. It adds the trade's volume and cash to the buying and selling
 * brokers' UiBrokerStatisticsLine entries, and stores the trade in a sorted map so that a replaced
 * or expired trade can be subtracted again. With a sliding window, a Scheduler drops trades that
 * have aged out. Lines are replaced with fresh copies rather than changed in place, and CheckData
 * rebuilds the totals from scratch to report the first mismatch.
 */
namespace LorraLin.Interface.Core.Feeding {
//-- Using ---------------------------------------------------------------------

      using System;
      using System.Collections.Generic;

      using LorraLin.Common;
      using LorraLin.Common.UI;
      using LorraLin.Common.Utils;
      using LorraLin.Logging;
      using LorraLin.Fix;
      using LorraLin.InterfaceServer.Core;
//-- UiBrokerStatisticsGroup Class --------------------------------------------------

      /// <summary>
      /// Broker statistics lines of a security, built from the trades that pass a trade filter.
      /// </summary>
      class UiBrokerStatisticsGroup {
         public UiBrokerStatisticsGroup()
         {
         }
 
         /// <summary>
         /// Line collection keyed by broker exchange code through UiBrokerStatisticsLine.GetKey. It
         /// must be assigned before any trade is processed.
         /// </summary>
         public CompositeDataSync<string, UiBrokerStatisticsLine> Lines {
            get { return _lines; }
            set { _lines = value; }
         }

         internal UiBrokerStatisticsTradeFilter Filter {
            get{return _filter;}
            // The first sliding-window assignment creates the scheduler. Only a reassignment, not
            // the first assignment, clears the lines and trades and rebuilds them from all trades
            // of the security, so Security and Lines must already be set at that point.
            set
            {
               bool wasSet = _filter != null;
               _filter = value;
               if(_filter.SlidingStartTime != int.MinValue && _scheduler == null)
               {
                  _scheduler = new Scheduler();
               }
               if(wasSet)
               {
                  lock (FeedDataMngr.UiTrades.SyncRoot)
                  {
                     _lines.Clear();
                     _trades.Clear();
                  
                     RefreshNewSyncWithAllTrades(_security);                                 
                  }
               }
            }
         }

         public ISecurity Security {
            get { return _security; }
            set { _security = value; }
         }

         internal ITimeSource TimeSource {
            get { return _timeSource; }
            set { _timeSource = value; }
         }

         /// <summary>
         /// Feeds every stored trade of the given security through OnSecurityTrade_internal under
         /// the shared trade lock, skipping trades without a security. Filtering, repeat detection
         /// and window scheduling all happen in that method.
         /// </summary>
         public void RefreshNewSyncWithAllTrades(ISecurity sec)
         {
            IUiSecurity uiSec = FeedDataMngr.GetUiSecurity(sec);
            lock (FeedDataMngr.UiTrades.SyncRoot)
            {
               foreach (UiTrade trade in FeedDataMngr.UiTrades.Data)
               {
                  if(trade.Security != null && trade.Security.Id == sec.Id)
                  {
                     OnSecurityTrade_internal(uiSec, trade);
                  }
               }
            }
         }

         /// <summary>
         /// Both callers in this group run this under the UiTrades lock. A trade the filter rejects
         /// is dropped. An identical repeat under a known SortedId changes nothing, while a changed
         /// trade under a known SortedId is first subtracted and then added anew.
         /// </summary>
         public void OnSecurityTrade_internal(IUiSecurity sec, UiTrade trade)
         {
            if(!IsFiltered(trade))
            {
               return;
            }

            UiTrade prevTrade;
            if(_trades.TryGetValue(trade.SortedId, out prevTrade))
            {
               if (trade.Equals(prevTrade))
               {
                  return;
               }

               // A trade already exists for this ID but it's different,
               // subtract the existing one to avoid double counting them.
               SubtractTrade(prevTrade);
            }


            CompositeDataSync<string, UiBrokerStatisticsLine> dataSync = Lines;

            string buyCode = trade.BuyingParty.ExchangeCode;
            string sellCode = trade.SellingParty.ExchangeCode;

            UiBrokerStatisticsLine buyStats = dataSync.Get(buyCode);
            if (buyStats == null)
            {
               buyStats = new UiBrokerStatisticsLine(sec.Security, trade.BuyingParty);
            }
            else
            {
               // Create a new instance so we don't pollute indexes.
               buyStats = new UiBrokerStatisticsLine(buyStats);
            }

            UiBrokerStatisticsLine sellStats;
            // When a broker trades with itself, one line takes both sides. Example: broker X buys
            // and sells 100 at 5.0, so its line gains BuyQty 100 and SellQty 100, Qty stays 0, and
            // it is stored once.
            if (buyCode != sellCode)
            {
               sellStats = dataSync.Get(sellCode);
               if (sellStats == null)
               {
                  sellStats = new UiBrokerStatisticsLine(sec.Security, trade.SellingParty);
               }
               else
               {
                  // Create a new instance so we don't pollute indexes.
                  sellStats = new UiBrokerStatisticsLine(sellStats);
               }
            }
            else
            {
               sellStats = buyStats;
            }

            buyStats.AddBuy(trade.Volume, trade.Price);
            sellStats.AddSell(trade.Volume, trade.Price);
            buyStats.LastTrade = trade;
            sellStats.LastTrade = trade;            

            dataSync.AddOrUpdate(buyStats);

            if (buyStats != sellStats)
            {
               dataSync.AddOrUpdate(sellStats);
            }

            // A check for expired trades is scheduled in two cases: this is the first stored trade
            // under a sliding window, or the trade's time is before the next pending check.
            // Example: with SlidingStartTime 300, a trade at 10:00:00 gets a check at 10:05:00.
            bool mayNeedRemoving = false;

            if(_trades.Count == 0 && _filter.SlidingStartTime != int.MinValue)
            {
               // First trade, setup CheckRemoveFirstTrades timer.
               mayNeedRemoving = true;
            }
            else if (_scheduler != null)
            {
               DateTime nextEventDt = _scheduler.NextEventDateTime;
               if(nextEventDt != Scheduler.InvalidEventDateTime &&
                  trade.TransactTime < nextEventDt)
               {
                  mayNeedRemoving = true;
               }
            }

            if (mayNeedRemoving)
            {
               ScheduleCheckRemoveFirstTrades(trade.TransactTime.AddSeconds(_filter.SlidingStartTime));
            }

            lock (FeedDataMngr.UiTrades.SyncRoot)
            {
               // The trade is recorded only after the line updates, so the Count == 0 test above
               // saw the state before this trade.
               _trades[trade.SortedId] = trade;
            }
         }

         /// <summary>
         /// Entry point for the security's trade event. It takes the shared trade lock so that
         /// event updates do not interleave with a refresh, a filter change or an expiry pass.
         /// </summary>
         public void OnSecurityTrade(IUiSecurity sec, UiTrade trade)
         {
            using (Safe.Lock(FeedDataMngr.UiTrades.SyncRoot))
            {
               OnSecurityTrade_internal(sec, trade);
            }
         }

         /// <summary>
         /// Undoes a trade by adding its volume as a negative amount at the same price, which
         /// reverses both quantity and cash. A line whose buy and sell cash both fall within
         /// 0.00001 of zero is removed instead of stored. Brokers without a line are skipped.
         /// </summary>
         public void SubtractTrade(UiTrade trade)
         {
            CompositeDataSync<string, UiBrokerStatisticsLine> dataSync = Lines;

            UiBrokerStatisticsLine buyStats = dataSync.Get(trade.BuyingParty.ExchangeCode);

            if (buyStats != null)
            {
               buyStats = new UiBrokerStatisticsLine(buyStats); 
               buyStats.AddBuy(-trade.Volume, trade.Price);

               if (Math.Abs(buyStats.BuyCashQty) > 0.00001 || Math.Abs(buyStats.SellCashQty) > 0.00001)
               {
                  dataSync.AddOrUpdate(buyStats);
               }
               else
               {
                  dataSync.Remove(buyStats);
               }
            }

            UiBrokerStatisticsLine sellStats = dataSync.Get(trade.SellingParty.ExchangeCode);
            if (sellStats != null)
            {
               sellStats = new UiBrokerStatisticsLine(sellStats);
               sellStats.AddSell(-trade.Volume, trade.Price);
               if (Math.Abs(sellStats.BuyCashQty) > 0.00001 || Math.Abs(sellStats.SellCashQty) > 0.00001)
               {
                  dataSync.AddOrUpdate(sellStats);
               }
               else
               {
                  dataSync.Remove(sellStats);
               }
            }
         }

         /// <summary>
         /// Rebuilds the statistics in a throwaway group from all current trades that pass the
         /// filter at one reference time, then compares it with this group. Returns null when they
         /// agree. Otherwise it returns a message for the first broker line that differs by more
         /// than 0.5 in buy, sell or net quantity, or that exists on only one side.
         /// </summary>
         public string CheckData()
         {
            IUiSecurity uiSec = FeedDataMngr.GetUiSecurity(_security);

            lock (FeedDataMngr.UiTrades.SyncRoot)
            {
               UiBrokerStatisticsGroup uiBrokerStats = new UiBrokerStatisticsGroup();
               uiBrokerStats.Security = this.Security;
               // This is the copy's first Filter assignment, so it triggers no rebuild; the loop
               // below feeds the trades instead.
               uiBrokerStats.Filter = Filter;
               uiBrokerStats.Lines = new CompositeDataSync<string, UiBrokerStatisticsLine>(UiBrokerStatisticsLine.GetKey);
               uiBrokerStats.TimeSource = _timeSource;

               DebugLock.SetLockName(uiBrokerStats.Lines.SyncRoot, "UiBrokerStatisticsGroup.Lines["+_security.ShortDesc+"]");

               // Rebuilt trades are keyed by security id and trade id, which is how the pass below
               // matches stored trades to rebuilt ones.
               Dictionary<tuple<int, string>, UiTrade> threadCopyTrades = new Dictionary<tuple<int,string>, UiTrade>();
               List<UiTrade> duplicatedTrades = new List<UiTrade>();
               // One reference time is taken for the whole rebuild, so every trade is judged
               // against the same sliding-window edge.
               DateTime dt = _timeSource.GetCurrentDateTime();
               foreach (UiTrade trade in FeedDataMngr.UiTrades.Data)
               {
                  if(trade.Security != null && trade.Security.Id == _security.Id && IsFiltered(trade, dt))
                  {
                     threadCopyTrades[tuple.Make(trade.Security.Id, trade.TradeID)] = trade;
                     uiBrokerStats.OnSecurityTrade_internal(uiSec, trade);
                  }
               }

               SeparatorStringBuilder strBldr = new SeparatorStringBuilder(", ");
               foreach (UiTrade trade in _trades.Values)
               {
                  tuple<int, string> tradeId = tuple.Make(trade.Security.Id, trade.TradeID);
                  UiTrade tradeCopy;
                  if (threadCopyTrades.TryGetValue(tradeId, out tradeCopy))
                  {
                     if (!tradeCopy.Equals(trade))
                     {
                        strBldr.AppendFormat("[{0}] != [{1}]", trade, tradeCopy);
                     }
                     
                     threadCopyTrades.Remove(tradeId);
                  }

                  // A failed TryGetValue leaves tradeCopy null, so this collects stored trades the
                  // rebuild did not produce. At most 15 are listed; trades left over in
                  // threadCopyTrades are the rebuilt ones missing here.
                  if(tradeCopy == null && duplicatedTrades.Count < 15)
                  {
                     duplicatedTrades.Add(trade);
                  }
               }

               string errorAdd = "";
               if(duplicatedTrades.Count != 0)
               {
                  errorAdd += "Excess trades:" + duplicatedTrades.PrintEnumerableFormat("[{0}]", ", ");
               }
               
               if(threadCopyTrades.Count != 0 )
               {
                  if(!string.IsNullOrEmpty(errorAdd)) { errorAdd += ". "; }
                  
                  errorAdd += "Missing trades:" + threadCopyTrades.Values.PrintEnumerableFormat("[{0}]", ", ", 0, Math.Min(threadCopyTrades.Count, 15));
               }

               if (strBldr.Length != 0)
               {
                  if (!string.IsNullOrEmpty(errorAdd)) { errorAdd += ". "; }

                  errorAdd += strBldr;
               }

               if(!string.IsNullOrEmpty(errorAdd))
               {
                  errorAdd = "Reference time: " + dt.ToLongTimeString() + ". " + errorAdd;
               }

               // In these messages "Expected" shows the rebuilt value and "found" the stored one.
               // With the 0.5 tolerance on integer totals, any difference of one share fails.
               foreach (KeyValuePair<string, UiBrokerStatisticsLine> brokerStats in Lines.Dictionary)
               {
                  UiBrokerStatisticsLine recreated = uiBrokerStats.Lines.Get(brokerStats.Key);
                  UiBrokerStatisticsLine original = brokerStats.Value;

                  if (recreated == null)
                  {
                     return string.Format("Redundant line for broker '{0}'. Existing line: {1}. {2}", 
                        FeedDataMngr.GetTradePartyNameAndCodeByCode(brokerStats.Key),
                        original, errorAdd);
                  }

                  if (Math.Abs(original.BuyQty - recreated.BuyQty) > 0.5)
                  {
                     return string.Format(
                        "Different buy qty. Expected {0:N0} but found {1:N0} for broker '{2}'. " + errorAdd,
                        recreated.BuyQty, original.BuyQty, FeedDataMngr.GetTradePartyNameByCode(brokerStats.Key));
                  }

                  if (Math.Abs(original.SellQty - recreated.SellQty) > 0.5)
                  {
                     return string.Format(
                        "Different sell qty. Expected {0:N0} but found {1:N0} for broker '{2}'. " + errorAdd,
                        recreated.SellQty, original.SellQty, FeedDataMngr.GetTradePartyNameAndCodeByCode(brokerStats.Key)); ;

                  }

                  if (Math.Abs(original.Qty - recreated.Qty) > 0.5)
                  {
                     return string.Format(
                        "Different qty. Expected {0:N0} but found {1:N0} for broker '{2}'. " + errorAdd,
                        recreated.Qty, original.Qty, FeedDataMngr.GetTradePartyNameAndCodeByCode(brokerStats.Key)); ;
                  }
               }

               // The reverse pass catches brokers the rebuild has but this group lacks. errorAdd
               // is not appended to this message.
               foreach (KeyValuePair<string, UiBrokerStatisticsLine> brokerStats in uiBrokerStats.Lines.Dictionary)
               {
                  UiBrokerStatisticsLine original = brokerStats.Value;
                  UiBrokerStatisticsLine recreated = Lines.Get(brokerStats.Key);
                  if (recreated == null)
                  {
                     return string.Format("Missing line for broker '{0}'. Expected line: {1}",
                        FeedDataMngr.GetTradePartyNameAndCodeByCode(brokerStats.Key), original);
                  }
               }

               return null;
            }
         }

         /// <summary>
         /// Returns true when the trade passes the filter. A bound equal to its MinValue is unset
         /// and skipped, and the time-of-day bounds are inclusive. Example: with SlidingStartTime
         /// 300 and now at 10:10:00, a trade at 10:05:00 is 300 seconds old and kept, and one at
         /// 10:04:59 is 301 seconds old and rejected.
         /// </summary>
         private bool IsFiltered(UiTrade trade, DateTime now)
         {
            UiBrokerStatisticsTradeFilter f = Filter;

            if (f.SlidingStartTime != int.MinValue)
            {                             
               if (now.Subtract(trade.TransactTime).TotalSeconds > f.SlidingStartTime)
               {
                  return false;
               }               
            }

            if(f.StartTime != TimeSpan.MinValue)
            {
               if(trade.TransactTime.TimeOfDay < f.StartTime)
               {
                  return false;
               }
            }            

            if(f.EndTime != TimeSpan.MinValue)
            {
               if(trade.TransactTime.TimeOfDay > f.EndTime)
               {
                  return false;
               }
            }

            return true;
         }

         private bool IsFiltered(UiTrade trade)
         {
            // Judges the trade against the group's time source reading at the moment of the call.
            DateTime now = _timeSource.GetCurrentDateTime();
            return IsFiltered(trade, now);
         }

         /// <summary>
         /// Scheduler callback that drops expired trades from the front of the sorted map. It walks
         /// trades in ascending SortedId order, subtracts each one that fails the filter, and stops
         /// at the first one that passes. Judging at now plus 60 milliseconds also takes trades
         /// that expire within that margin.
         /// </summary>
         private void CheckRemoveFirstTrades(object sender, object userData)
         {
            lock (FeedDataMngr.UiTrades.SyncRoot)
            {

               if (_trades.Count == 0)
               {
                  return;
               }
                           
               List<double> toRemove = new List<double>();
               var e = _trades.GetEnumerator();
               //First trade remaining within the window
               UiTrade first = null;
               DateTime dt = _timeSource.GetCurrentDateTime();
               DateTime timeCutOff = dt.AddMilliseconds(60);
               string firstRemoved = null;
               string lastRemoved = null;
               while (e.MoveNext())
               {
                  first = e.Current.Value;
                  if(IsFiltered(first, timeCutOff))
                  {
                     break;
                  }

                  if(firstRemoved == null) { firstRemoved = first.TradeID; }
                  lastRemoved = first.TradeID;

                  SubtractTrade(first);
                  // Keys are collected here and removed after the loop, because the map cannot
                  // change while its enumerator is in use.
                  toRemove.Add(e.Current.Key);
               }

               if(toRemove.Count != 0)
               {
                  foreach (double key in toRemove)
                  {
                     _trades.Remove(key);
                  }

                  Log.Trace("BrokerStatistics removing {0:N0} filtered trades between IDs {1} - {2}.", toRemove.Count, firstRemoved, lastRemoved);
               }

               // if this is the first trade remaining within the window and there's no scheduled check 
               // remove it in the future.
               if (first != null && _scheduler != null && _scheduler.NextEventDateTime == Scheduler.InvalidEventDateTime)
               {
                  // The next check is computed from the trade the loop ended on, plus the window
                  // length in seconds.
                  dt = first.TransactTime;
                  ScheduleCheckRemoveFirstTrades(dt.AddSeconds(_filter.SlidingStartTime));
               }
            }
         }

         /// <summary>
         /// Turns the absolute due time into a delay measured from the group's time source.
         /// </summary>
         private void ScheduleCheckRemoveFirstTrades(DateTime dt)
         {
            DateTime now = _timeSource.GetCurrentDateTime();
            _scheduler.AddTimeSpan(dt.Subtract(now), CheckRemoveFirstTrades, null);
         }

         private ISecurity _security;

         private UiBrokerStatisticsTradeFilter _filter;
         private CompositeDataSync<string, UiBrokerStatisticsLine> _lines;
         private ITimeSource _timeSource;

         private Scheduler _scheduler;

         /// <summary>
         /// Trades currently counted in the lines, keyed by SortedId. Iteration runs in ascending
         /// key order, which the expiry pass uses to stop at the first kept trade.
         /// </summary>
         private SortedDictionary<double, UiTrade> _trades = new SortedDictionary<double, UiTrade>();

      } // UiBrokerStatisticsGroup
//-- UiBrokerStatisticsLine Class ----------------------------------------------------

      /// <summary>
      /// Plain data holder for statistics about a broker.
      /// </summary>
      class UiBrokerStatisticsLine 
      {
         /// <summary>
         /// Default ctor.
         /// </summary>
         public UiBrokerStatisticsLine()
         {
            _buyQty     = 0;
            _sellQty    = 0;
            _buyCashQty = 0.0;
            _sellCashQty = 0.0;

            // Only this constructor creates a subscription source. The copy constructor shares the
            // same source object, and the security-and-party constructor leaves it null.
            _subscriptionSource = new DataSubscriptionSource();
         }

         /// <summary>
         /// Copies the identity and totals but not LastTrade. The subscription source is shared by
         /// reference, not duplicated.
         /// </summary>
         public UiBrokerStatisticsLine(UiBrokerStatisticsLine other)
         {
            _security = other._security;
            _party = other._party;

            _buyQty = other._buyQty;
            _sellQty = other._sellQty;
            _buyCashQty = other._buyCashQty;
            _sellCashQty = other._sellCashQty;

            _subscriptionSource = other._subscriptionSource;
         }

         public UiBrokerStatisticsLine(ISecurity security, TradeParty party)
         {
            _security = security;
            _party = party;
         }

         public String Broker {
            get { return _party.NameOrExchangeCode; }
         }

         public string BrokerCode {
            get { return _party.ExchangeCode; }
         }

         /// <summary>
         /// Net position, buys minus sells: 300 bought and 100 sold gives 200.
         /// </summary>
         public int Qty {
            get { return _buyQty - _sellQty; }
         }

         public int BuyQty {
            get { return _buyQty; }
         }

         public int SellQty {
            get { return _sellQty; }
         }

         public double CashQty { 
            get { return _buyCashQty - _sellCashQty; }
         }

         public double BuyCashQty {
            get { return _buyCashQty; }
         }

         public double SellCashQty {
            get { return _sellCashQty; }
         }

         /// <summary>
         /// Average buy price for this broker.
         /// </summary>
         public double BuyAvgPx {
            get {
               // Returns double.MinValue when nothing was bought. Example: 100 at 10 and 200 at 11
               // give cash 3200 over 300 shares, about 10.67.
               return (_buyQty > 0.00001) ? _buyCashQty/_buyQty : double.MinValue;
            }
         }

         /// <summary>
         /// Average sell price for this broker.
         /// </summary>
         public double SellAvgPx
         {
            get {
               return (_sellQty > 0.00001) ? _sellCashQty / _sellQty : double.MinValue;
            }
         }

         internal DataSubscriptionSource SubscriptionSource {
            get { return _subscriptionSource; }
         }

         public UiTrade LastTrade{
            get{return _lastTrade;}
            set{_lastTrade = value;}
         }
 
         /// <summary>
         /// Volume and cash move together. A negative qty, as SubtractTrade passes, removes the
         /// same cash that the matching positive call added.
         /// </summary>
         public void AddBuy(int qty, double px)
         {
            _buyQty     += qty;
            _buyCashQty += qty * px;
         }

         public void AddSell(int qty, double px) 
         {
            _sellQty     += qty;
            _sellCashQty += qty * px;
         }

         public override String ToString() {
            // Unlike BuyAvgPx and SellAvgPx, this prints 0 for a side with no trades.
            return string.Format("{0} - B {1} @ {2} - S {3} @ {4} - {5}", 
               _party.NameOrExchangeCode,
               _buyQty > 0.00001 ? _buyCashQty/_buyQty : 0.0 , _buyQty,
               _sellQty > 0.00001 ? _sellCashQty/_sellQty : 0.0, _sellQty,
               _security.ShortDesc);
         }

         /// <summary>
         /// Key function for the line collection, which gives one line per broker exchange code.
         /// </summary>
         public static string GetKey(UiBrokerStatisticsLine stats)
         {
            return stats.BrokerCode;
         }

         //--- Members ---------------------------------
         private ISecurity _security;
         private TradeParty _party;
         private int    _buyQty;
         private int    _sellQty;
         private double _buyCashQty;
         private double _sellCashQty;

         private UiTrade _lastTrade;

         private DataSubscriptionSource _subscriptionSource;

      } // UiBrokerStatisticsLine

//-- UiBrokerStatisticsTradeFilter

      class UiBrokerStatisticsTradeFilter
      {
         public TimeSpan StartTime{
            get{return _startTime;}
            set{_startTime = value;}
         }

         public TimeSpan EndTime{
            get{return _endTime;}
            set{_endTime = value;}
         }

         /// <summary>
         /// Window length in seconds; int.MinValue means there is no sliding window.
         /// </summary>
         public int SlidingStartTime{
            get{return _slidingStartTime;}
            set{_slidingStartTime = value;}
         }

         /// <summary>
         /// Example: 5 minutes gives SlidingStartTime 300, with both time-of-day bounds left unset.
         /// </summary>
         public static UiBrokerStatisticsTradeFilter FromSlidingStartTimeInMinutes(int minutes)
         {
            UiBrokerStatisticsTradeFilter ret = new UiBrokerStatisticsTradeFilter();
            ret.SlidingStartTime = minutes * 60;
            return ret;
         }

         /// <summary>
         /// Builds a fixed time-of-day window with both bounds inclusive in the group's check. The
         /// sliding window stays unset.
         /// </summary>
         public static UiBrokerStatisticsTradeFilter FromInterval(TimeSpan start, TimeSpan end)
         {
            UiBrokerStatisticsTradeFilter ret = new UiBrokerStatisticsTradeFilter();
            ret.StartTime = start;
            ret.EndTime = end;
            return ret;
         }

         public override string ToString()
         {
            return "StartTime: " + _startTime + " EndTime: " + _endTime + " SlidingStartTime: " + _slidingStartTime;
         }

         /// <summary>
         /// MinValue marks a bound as unset, and the group then skips that check.
         /// </summary>
         private TimeSpan _startTime     = TimeSpan.MinValue;
         private TimeSpan _endTime       = TimeSpan.MinValue;
         private int _slidingStartTime   = int.MinValue;
      }

      class UiBrokerStatsLineFilter : IDataFilter<UiBrokerStatisticsLine>
      {
         public bool FilterBuyQty{
            get { return _filterBuyQty; }
            set { _filterBuyQty = value; }
         }

         public bool FilterSellQty{
            get { return _filterSellQty; }
            set { _filterSellQty = value; }
         }

         /// <summary>
         /// Returns false in three cases: the line has no buy cash and FilterBuyQty is set, the
         /// line has no sell cash and FilterSellQty is set, or the line has neither. Zero is tested
         /// with a 0.00001 tolerance. Example: a sell-only line passes unless FilterBuyQty is set.
         /// </summary>
         public bool Filter(UiBrokerStatisticsLine item)
         {
            bool zeroBuyCashQty = Math.Abs(item.BuyCashQty) < 0.00001;
            if (zeroBuyCashQty)
            {
               if (_filterBuyQty)
               {
                  return false;
               }
            }

            if(Math.Abs(item.SellCashQty) < 0.00001)
            {
               if(_filterSellQty)
               {
                  return false;
               }
               
               if(zeroBuyCashQty)
               {
                  return false;
               }
            }

            return true;
         }

         private bool _filterBuyQty;
         private bool _filterSellQty;
      }
} // LorraLin.Interface.Core.Feeding namespace
