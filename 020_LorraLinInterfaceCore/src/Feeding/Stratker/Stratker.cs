using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Feeding.Stratker
{
    public partial class FrmStratker : Form
    {
        private Stratker _stratker;
        private readonly List<IUiSecurity> _hooked = new List<IUiSecurity>();
        private readonly Timer _refreshTimer = new Timer();
        private int _shownVersion = -1;

        /// <summary>
        /// First subscribes to targets that are already Active or Requested and have a symbol.
        /// Later targets arrive through TargetRequested.
        /// </summary>
        public FrmStratker()
        {
            InitializeComponent();
            _stratker = new Stratker();
            foreach (KeyValuePair<LorraLin.Common.Utils.tuple<int, LorraLin.Fix.MDEntryType>, SubscriptionManager.SubscriptionTarget> tgtSection in FeedDataMngr.SubscriptionManager.Targets)
            {
                SubscriptionManager.SubscriptionTarget target = tgtSection.Value;
                SubscriptionStatus status = target.Status;
                if (status == SubscriptionStatus.Accepted || status == SubscriptionStatus.Requesting)
                    if (target.Security.Symbol != null)
                        Subscribe(target);
            }
            // Targets raised by this event go to Subscribe without the status and symbol checks
            // above.
            FeedDataMngr.SubscriptionManager.TargetRequested += OnSubscriptionTargetOrRequested;
            // What Stratker gathered is shown once a second, when it changed.
            _refreshTimer.Interval = 1000;
            _refreshTimer.Tick += OnRefreshTick;
            _refreshTimer.Start();
            FormClosed += OnFormClosed;
        }

        private void OnRefreshTick(object sender, EventArgs e)
        {
            if (_stratker.Version == _shownVersion)
                return;
            _shownVersion = _stratker.Version;
            dataGridView1.DataSource = _stratker.GetSymbolSets();
        }

        /// <summary>The handlers the window added come off: the subscription manager's and every security's.</summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            _refreshTimer.Stop();
            FeedDataMngr.SubscriptionManager.TargetRequested -= OnSubscriptionTargetOrRequested;
            foreach (IUiSecurity uiSecurity in _hooked)
            {
                uiSecurity.BidsUpdated -= _stratker.OnBidsUpdated;
                uiSecurity.AsksUpdated -= _stratker.OnAsksUpdated;
                uiSecurity.Trade -= _stratker.OnSecurityTrade;
            }
            _hooked.Clear();
        }

        private void OnSubscriptionTargetOrRequested(ISecurity sec, SubscriptionManager.SubscriptionTarget target)
        {
            Subscribe(target);
        }

        /// <summary>
        /// Wires one handler for the target's entry type; other entry types are ignored. A target
        /// requested again keeps its one handler; closing the window removes them.
        /// </summary>
        private void Subscribe(SubscriptionManager.SubscriptionTarget target)
        {
            ISecurity sec = target.Security;
            int secId = sec.Id;
            LorraLin.Fix.MDEntryType type = target.EntryType;
            IUiSecurity uiSecurity = FeedDataMngr.GetUiSecurity(sec);
            if (!_hooked.Contains(uiSecurity))
                _hooked.Add(uiSecurity);
            switch (type)
            {
                case MDEntryType.Bid:
                    uiSecurity.BidsUpdated -= _stratker.OnBidsUpdated;
                    uiSecurity.BidsUpdated += _stratker.OnBidsUpdated;
                    break;
                case MDEntryType.Offer:
                    uiSecurity.AsksUpdated -= _stratker.OnAsksUpdated;
                    uiSecurity.AsksUpdated += _stratker.OnAsksUpdated;
                    break;
                case MDEntryType.Trade:
                    uiSecurity.Trade -= _stratker.OnSecurityTrade;
                    uiSecurity.Trade += _stratker.OnSecurityTrade;
                    break;
            }
        }
    }

    class Stratker
    {
        public Stratker()
        {
        }

        /// <summary>Grows with each trade gathered into a symbol set.</summary>
        public int Version { get { return _version; } }

        /// <summary>
        /// The symbol sets that gathered trades: their symbols, how many trades and the time of
        /// the last.
        /// </summary>
        public List<SymbolSetRow> GetSymbolSets()
        {
            List<KeyValuePair<List<int>, SymbolSetRow>> sets;
            lock (_symbolSets)
            {
                sets = _symbolSets.Where(set => set.Value.Trades.Count != 0).Select(set => new KeyValuePair<List<int>, SymbolSetRow>(set.Key, new SymbolSetRow
                {
                    Trades = set.Value.Trades.Count,
                    LastTrade = set.Value.Trades[set.Value.Trades.Count - 1].TransactTime.ToLocalTime(),
                })).ToList();
            }
            // The symbols are looked up outside the lock (the feed's lock is taken there).
            foreach (KeyValuePair<List<int>, SymbolSetRow> set in sets)
                set.Value.Symbols = string.Join(" ", set.Key.Select(id => FeedDataMngr.GetUiSecurityById(id)?.Symbol ?? id.ToString()));
            return sets.Select(set => set.Value).ToList();
        }

        public class SymbolSetRow
        {
            public string Symbols { get; set; }
            public int Trades { get; set; }
            public DateTime LastTrade { get; set; }
        }

        /// <summary>
        /// The trade is analysed once per party that has an exchange code. If both sides share a
        /// code, the second pass finds the security already queued and adds nothing.
        /// </summary>
        public void OnSecurityTrade(IUiSecurity sec, UiTrade trade)
        {
            lock (_symbolSets)
            {
                if (trade.BuyingParty != null && trade.BuyingParty.ExchangeCode != null)
                    OnSecurityTrade(sec, trade, trade.BuyingParty.ExchangeCode);
                if (trade.SellingParty != null && trade.SellingParty.ExchangeCode != null)
                    OnSecurityTrade(sec, trade, trade.SellingParty.ExchangeCode);
            }
        }

        public void OnBidsUpdated(IUiSecurity sec, System.ComponentModel.BindingList<UiOffer> bids)
        {
        }

        public void OnAsksUpdated(IUiSecurity sec, System.ComponentModel.BindingList<UiOffer> asks)
        {
        }

        /// <summary>
        /// Returns 0..size-1, e.g. size 3 gives [0, 1, 2].
        /// </summary>
        private List<int> InitializeIndices(int size)
        {
            List<int> indices = new List<int>(size);
            for (int i = 0; i < size; i++)
                indices.Add(i);
            return indices;
        }

        // this function allows to iterate among any number of retrieved trades to test them for 
        // differences; function returns false after last iteration
        private bool IterateIndices(List<int> indices, List<int> srcList, List<int> targetList, int maxIndex)
        {
            // Steps through the subsets in ascending index order. The last index that can still grow
            // is incremented, every index after it follows the one before by 1, and targetList
            // follows srcList. With maxIndex 4 and two indices: [0,1] → [0,2] → [0,3] → [1,2] →
            // [1,3] → [2,3]. It returns false after the last, which leaves all indices at 0.
            for (int indIdx = indices.Count - 1; indIdx >= 0; indIdx--)
            {
                if (indices[indIdx] < maxIndex - indices.Count + indIdx)
                {
                    int newIdx = ++indices[indIdx];
                    targetList[indIdx] = srcList[newIdx];
                    for (int j = indIdx + 1; j < indices.Count; j++)
                        targetList[j] = srcList[indices[j] = indices[j - 1] + 1];
                    return true;
                }
                indices[indIdx] = 0;
                targetList[indIdx] = srcList[0];
                if (indIdx == 0) return false;
            }
            return false;
        }

        private void OnSecurityTrade(IUiSecurity sec, UiTrade trade, string partyExcCode)
        {
            // A party's state is created on its first trade.
            PerPartyData perPartyData = LorraLin.Common.Utils.Collections.GetOrCreate(_perPartyData, partyExcCode);
            // cleanup old trades
            while (perPartyData.RecentTrades.Count > 0)
            {
                // Drops head trades more than one second older than this trade, and keeps dropping
                // while the queue holds more than _maxRecentTrades. It stops at the first head
                // that is within one second while the count is at most that limit.
                UiTrade oldTrade = perPartyData.RecentTrades.Peek();
                if ((trade.TransactTime.Subtract(oldTrade.TransactTime).TotalSeconds > 1.0) || (perPartyData.RecentTrades.Count > _maxRecentTrades))
                    perPartyData.RecentTrades.Dequeue();
                else
                    break;
            }
            // surasti tradas su pries tai buvusiu simbolio ticketu, jei yra
            bool containsTickerId = perPartyData.RecentTrades.Any(t => t.Security.Id == trade.Security.Id);
            // jei to tradas nera, adaugoti trada, isrusiuoti pagal simbolio ticketus
            if (!containsTickerId)
            {
                // Only the first trade per security inside the window is queued. A later trade of
                // an already queued security is skipped entirely.
                perPartyData.RecentTrades.Enqueue(trade);
                // Cross-security analysis starts only once this party has at least two trades
                // queued.
                if (perPartyData.RecentTrades.Count >= 2)
                {
                    // The queue holds this trade already: each of its securities once.
                    List<int> symbolIds = new List<int>(perPartyData.RecentTrades.Count);
                    foreach (UiTrade t in perPartyData.RecentTrades)
                        symbolIds.Add(t.Security.Id);
                    symbolIds.Sort();
                    // suskaiciuoti visus n-ius tradus is bendro skaiciaus trq (diferencijuoti modifikuojant indeksu lista)
                    // uzregistruoti tik tas sutapmenas kurios nera registruotos
                    SymbolSetData dataForAll = LorraLin.Common.Utils.Collections.GetOrCreate(_symbolSets, symbolIds);
                    dataForAll.Trades.Add(trade);
                    _version++;

                    // Subset sizes run from pairs up to one less than the full id list, which is
                    // dataForAll.
                    for (int currSubsetSize = 2; currSubsetSize < symbolIds.Count; currSubsetSize++)
                    {
                        List<int> subset = new List<int>(currSubsetSize);
                        List<int> indices = InitializeIndices(currSubsetSize);
                        for (int i = 0; i < indices.Count; i++)
                            subset.Add(symbolIds[i]);
                        do
                        {
                            // Only the subsets that hold this trade's security take it.
                            if (!subset.Contains(trade.Security.Id))
                                continue;
                            // A copy is the key: subset changes with the next indices.
                            dataForAll = LorraLin.Common.Utils.Collections.GetOrCreate(_symbolSets, new List<int>(subset));
                            dataForAll.AddTrade(trade);
                        }
                        while (IterateIndices(indices, symbolIds, subset, symbolIds.Count));

                    }
                }
            }

        }

        /// <summary>
        /// Holds trades for one set of security ids, together with price relations between trades
        /// of different securities.
        /// </summary>
        private class SymbolSetData
        {
            internal void AddTrade(UiTrade trade)
            {
                // Walks from the newest trade to the oldest and compares this trade only with
                // trades of other securities.
                for (int i = Trades.Count - 1; i >= 0; i--)
                {
                    UiTrade t = Trades[i];
                    if (t.Security.Id == trade.Security.Id)
                        continue;
                    TimeSpan dif = trade.TransactTime.Subtract(t.TransactTime);
                    // Stops at the first trade more than one second older, which assumes Trades is
                    // in time order.
                    if (dif.TotalSeconds > 1.0)
                        break;
                    double key;
                    double val;
                    double val2;
                    // Relations are always taken as the higher security id against the lower, so
                    // they do not depend on arrival order. Example: id 9 at price 20, volume 100,
                    // against id 4 at price 10, volume 50 gives ratio 2.0, difference 10 and
                    // weighted difference 2000 - 500 = 1500.
                    if (trade.Security.Id > t.Security.Id)
                    {
                        // A zero price on the lower-id side gives an infinite or NaN ratio key.
                        key = trade.Price / t.Price;
                        val = trade.Price - t.Price;
                        val2 = trade.Price * trade.Volume - t.Price * t.Volume;
                    }
                    else
                    {
                        key = t.Price / trade.Price;
                        val = t.Price - trade.Price;
                        val2 = t.Price * t.Volume - trade.Price * trade.Volume;
                    }
                    LorraLin.Common.Utils.Collections.GetOrCreate(_tradesByRatio, key).Add(trade);
                    LorraLin.Common.Utils.Collections.GetOrCreate(_tradesByDif, val).Add(trade);
                    LorraLin.Common.Utils.Collections.GetOrCreate(_tradesByWeightedDif, val2).Add(trade);
                }
                Trades.Add(trade);
            }
            private SortedDictionary<double, List<UiTrade>> _tradesByRatio = new SortedDictionary<double, List<UiTrade>>();
            private SortedDictionary<double, List<UiTrade>> _tradesByDif = new SortedDictionary<double, List<UiTrade>>();
            private SortedDictionary<double, List<UiTrade>> _tradesByWeightedDif = new SortedDictionary<double, List<UiTrade>>();
            internal List<UiTrade> Trades = new List<UiTrade>(); // is all trades
        }

        private class PerPartyData
        {
            public Queue<UiTrade> RecentTrades = new Queue<UiTrade>();
        }
        
        /// <summary>Sets holding the same ids in the same order are one set.</summary>
        private class IdsComparer : IEqualityComparer<List<int>>
        {
            public bool Equals(List<int> a, List<int> b) { return a.SequenceEqual(b); }
            public int GetHashCode(List<int> ids) { return ids.Aggregate(17, (hash, id) => hash * 31 + id); }
        }

        private Dictionary<List<int>, SymbolSetData> _symbolSets = new Dictionary<List<int>, SymbolSetData>(new IdsComparer());
        private int _version;
        private Dictionary<string, PerPartyData> _perPartyData = new Dictionary<string, PerPartyData>();
        /// <summary>
        /// Upper bound on queued trades per party before the oldest is dropped, regardless of age.
        /// </summary>
        private int _maxRecentTrades = 6;
    }      
}
