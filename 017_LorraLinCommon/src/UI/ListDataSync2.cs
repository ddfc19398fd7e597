/*
 * Mirrors keyed data into a list that is bound to a Windows Forms control, and changes that list
 * only on that control's thread. AddOrUpdate, Remove and Clear may run on any thread: they record
 * pending work in shared sets under locks and raise a UiSignal. The signal's callback is Update,
 * which runs on the control's thread and applies the pending clears, inserts, in-place updates,
 * reorders and removals, raising events as it goes. A key-to-row dictionary gives fast lookups
 * into the list. Each row it gives is checked against the key actually stored there before use,
 * and is rebuilt by full or partial rescans when it is stale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Common.Containers;

namespace LorraLin.Common.UI
{
    /// <summary>
    /// Both KeyType and DataType are generic parameters, so every key comparison goes through
    /// IEquatable&lt;KeyType&gt;.Equals. DataType must be a class, which lets null mean "no item"
    /// in Get and in the sort comparison.
    /// </summary>
    public class ListDataSync2<KeyType, DataType> : ChildDataSyncBase<KeyType, DataType>, IListDataSync<KeyType, DataType> where KeyType : IEquatable<KeyType> where DataType : class
    {
        /// <summary>
        /// The bound list. Update, Clear and the cache rebuilds write to it, and it is read under
        /// the _cache lock by Data, Count and Get.
        /// </summary>
        private IList<DataType> _list;
        private Control _syncControl;
        /// <summary>
        /// Turns an item into its key. It is called on every row during rescans, so its cost scales
        /// with the list size.
        /// </summary>
        private KeyRetriever<KeyType, DataType> _keyRetriever;
        /// <summary>
        /// The first lock taken by LockMulti in AddOrUpdate, Remove and Update. It can be replaced
        /// through SyncData, so several instances can share one lock.
        /// </summary>
        private object _syncData = new object();
 
        // Caching
        private Dictionary<KeyType, int> _cache;
        /// <summary>
        /// Holds the latest pending data for each key. Later calls overwrite earlier ones, so each
        /// key is applied once per Update. Entries are consumed one by one as Update or
        /// TryUpdateItem applies them.
        /// </summary>
        private Dictionary<KeyType, DataType> _itemsToUpdate;
        /// <summary>
        /// Keys whose rows should be deleted on the next Update. AddOrUpdate cancels an entry here,
        /// and Remove cancels a pending add or update.
        /// </summary>
        private DictionarySet<KeyType> _itemsToRemove;
        /// <summary>
        /// Keys that were in neither the cache nor the pending updates when first seen. Update
        /// processes them before the other pending updates.
        /// </summary>
        private HashSet<KeyType> _itemsToAdd;
        /// <summary>
        /// Set by Clear when the list must be emptied. Update then clears both the list and the
        /// cache on the control's thread, and resets the flag.
        /// </summary>
        private bool _clearSignaled = false;
        private UiSignal _updateSignal;

        private ILogger _logger = null;
        private Action<object, bool> _disconnectCallback;
        private RetDeleg<int, object, IList<DataType>, DataType> _findPositionCallback;
        private object _voItemCache;
        /// <summary>
        /// With the default int.MaxValue, no batch can reach the threshold, so the disconnect
        /// callback never runs until SetDisconnectListOnMoreThanNumUpdates is called.
        /// </summary>
        private int _disconnectListOnMoreThanNumUpdates = int.MaxValue;
        /// <summary>
        /// Orders items. Update uses it to sort first-time batches into an empty list and to spot
        /// rows out of order, and SortList uses it after a disconnected batch.
        /// </summary>
        private Comparison<DataType> _checkSortCompareCallback = null;
        private RetDeleg<string, DataType> _getCompareValueCallback = null;


        /// <summary>
        /// Starts with an empty handler so it is never null. Update raises it when applying one
        /// item throws, passing the row, the data and the exception.
        /// </summary>
        public event Action<object, int, DataType, Exception> RowIndexError = (a, b, c, d) => { };

        /// <summary>
        /// Sets up empty pending sets and wires the signal's Callback to Update, so each Signal
        /// call asks for a later Update run. It also registers names and a lock order for SyncRoot
        /// and _cache with DebugLock.
        /// </summary>
        public ListDataSync2(KeyRetriever<KeyType, DataType> keyRetriever, IList<DataType> list, Control syncControl, string name)
        {
            _list = list;
            _syncControl = syncControl;
            _keyRetriever = keyRetriever;
            _cache = new Dictionary<KeyType, int>();

            _itemsToUpdate = new Dictionary<KeyType, DataType>();
            _itemsToAdd = new HashSet<KeyType>();
            _itemsToRemove = new DictionarySet<KeyType>();

            _updateSignal = new UiSignal(syncControl, name + "/LDSync2");
            _updateSignal.Callback += Update;

            DebugLock.SetLockName(_cache, name + "/LDSync2");
            DebugLock.SetLockName(SyncRoot, $"{GetType().Name}.SyncRoot");
            DebugLock.SetLockOrder(SyncRoot, _cache);
        }

        /// <summary>As above, with the callback that places each new row (FindPositionCallback).</summary>
        public ListDataSync2(KeyRetriever<KeyType, DataType> keyRetriever, IList<DataType> list, Control syncControl, string name,
            RetDeleg<int, object, IList<DataType>, DataType> findPositionCallback)
            : this(keyRetriever, list, syncControl, name)
        {
            // With this callback, new items go to the position it returns instead of the end. A
            // return of -1 still appends.
            _findPositionCallback = findPositionCallback;
        }

        public event Action<object, int, DataType, DataType> BeforeItemUpdate;

        public event Action<object, int, DataType, DataType> AfterItemUpdate;

        public event Action<object> AfterItemsAdded;

        public event Action<object, int, DataType> ItemAdded;

        public event Action<object, int, DataType> ItemRemoved;

        override public IEnumerable<DataType> Data
        {
            get
            {
                using (Safe.Lock(_cache))
                {
                    // Returns a copy built while the lock is held, so callers can enumerate it
                    // while the list changes. Being a set, it has no row order.
                    return new HashSet<DataType>(_list);
                }
            }
        }

        public RetDeleg<int, object, IList<DataType>, DataType> FindPositionCallback
        {
            get => _findPositionCallback;
            set => _findPositionCallback = value;
        }

        public Comparison<DataType> CheckSortCompareCallback
        {
            get => _checkSortCompareCallback;
            set => _checkSortCompareCallback = value;
        }

        public RetDeleg<string, DataType> GetCompareValueCallback
        {
            get => _getCompareValueCallback;
            set => _getCompareValueCallback = value;
        }

        /// <summary>
        /// Exposes the position dictionary itself, which is also the lock object for the list.
        /// </summary>
        public object VoItemCache => _cache;

        public override int Count
        {
            get
            {
                using (Safe.Lock(_cache))
                {
                    return _list.Count;
                }
            }
        }

        public ILogger Logger
        {
            get => _logger;
            set => _logger = value;
        }

        public object SyncData
        {
            get => _syncData;
            set => _syncData = value;
        }

        /// <summary>
        /// Queues a new or changed item for the next Update and raises the signal.
        /// </summary>
        public override void AddOrUpdate(DataType data)
        {
            KeyType key = _keyRetriever(data);

            // When a filter is set and rejects the item, the item is turned into a removal. With
            // no filter, the expression evaluates to false and the item is kept.
            if (!Filter?.Filter(data) ?? false)
            {
                Remove(key);
                return;
            }

            using (Safe.LockMulti(SyncData, SyncRoot, _cache))
            {
                // The key is new only if it has no cached row and no pending data, so repeated
                // updates before an Update run mark it as an add at most once.
                if (!_cache.ContainsKey(key) && !_itemsToUpdate.ContainsKey(key))
                {
                    _itemsToAdd.Add(key);
                }

                _itemsToUpdate[key] = data;

                // A newer add or update cancels an earlier pending removal of the same key.
                _itemsToRemove.Remove(key);
            }

            _updateSignal.Signal();
        }

        public override void FullRefresh()
        {
        }

        /// <summary>
        /// Queues a key for removal. It is a no-op when the key is unknown and is not pending, so
        /// unknown keys do not fill the remove set.
        /// </summary>
        public override void Remove(KeyType key)
        {
            using (Safe.LockMulti(SyncData, SyncRoot, _cache))
            {
                // A key with pending data may not be in the list yet. Its pending add and update
                // are dropped and the key is still marked for removal, in case an older copy is
                // already shown.
                bool onUpdateList = _itemsToUpdate.ContainsKey(key);
                if (!onUpdateList)
                {
                    // A pending clear will empty the list anyway, so there is nothing to remove.
                    if (_clearSignaled)
                        return;

                    // Uses the cache and then a scan from the end of the list. A key that is not
                    // found in either way is not queued.
                    if (GetIndex(key, true) == -1)
                        return;
                }

                _itemsToRemove.Set(key);
                if (onUpdateList)
                {
                    _itemsToAdd.Remove(key);
                    _itemsToUpdate.Remove(key);
                }

                _updateSignal.Signal();
            }
        }

        /// <summary>
        /// Empties only the key-to-row map. GetIndex then reports every key as absent, and the next
        /// large batch in Update rebuilds the map with a full rescan.
        /// </summary>
        public void ClearCache()
        {
            using (Safe.Lock(_cache))
            {
                _cache.Clear();
            }
        }

        public override void Remove(DataType data)
        {
            KeyType key = _keyRetriever(data);
            Remove(key);
        }

        /// <summary>
        /// Returns the row's item at its verified position, which may come from a local rescan, or
        /// null when the key is not found.
        /// </summary>
        public override DataType Get(KeyType key)
        {
            using (Safe.Lock(_cache))
            {
                int pos = GetIndex(key, true);

                if (pos != -1)
                {
                    return _list[pos];
                }
            }

            return null;
        }

        /// <summary>
        /// Drops every pending add, update and removal. The list itself is then emptied in one of
        /// two ways.
        /// </summary>
        public override void Clear()
        {
            using (Safe.LockInternal(_cache))
            {
                _itemsToAdd.Clear();
                _itemsToUpdate.Clear();
                _itemsToRemove.Clear();

               Logger?.Trace("D: ListDataSync2 [{0}] - Cleared, had {1:N0} items", _updateSignal.Name, _list.Count);

               // An empty list needs no clear, so the flag is not set and Update does nothing
               // extra.
               if (_list.Count == 0)
                    return;

                // Off the control's thread the list must not be touched, so the clear is deferred
                // to Update through the flag and the signal.
                if (_syncControl.InvokeRequired)
                {
                    _clearSignaled = true;
                    _updateSignal.Signal();
                    return;
                }

                // On the control's thread the list is cleared at once, but the cache is not. The
                // flag still makes the next Update clear the cache before it reads any positions.
                _list.Clear();
                _clearSignaled = true;
            }
        }

        /// <summary>
        /// Applies all queued work on the control's thread in a fixed order. It first takes a
        /// snapshot of the pending keys under lock. It then inserts or updates each key, reading
        /// its data under lock again, and finally deletes rows whose keys are marked for removal.
        /// </summary>
        public override void Update()
        {
            if (_syncControl.InvokeRequired)
                throw new InvalidOperationException("ListDataSync2.Update() must be called from _syncControl's thread. _syncControl.InvokeRequired is true.");

            using (Safe.LockMulti(SyncData, SyncRoot, _cache))
            {
                // Quick exit when nothing is pending, so repeated signals cost only one lock.
                if (_itemsToAdd.Count == 0 && _itemsToRemove.Count == 0 && _itemsToUpdate.Count == 0 && !_clearSignaled)
                    return;
            }

            bool hasAdded = false;

            StringBuilder sbDebug = new StringBuilder();
            List<KeyType> itemsToAddList;
            DictionarySet<KeyType> itemsToRemove;

            using (Safe.LockMulti(SyncData, SyncRoot, _cache))
            {
                // Do the 'clear cache' we postponed because _syncControl wasn't free
                if (_clearSignaled)
                {
                    _cache.Clear();
                    _list.Clear();
                    _clearSignaled = false;
                }

                // Copies of the remove set and the updates are taken so the originals can change
                // on other threads while the loop below runs without the SyncData and SyncRoot
                // locks.
                itemsToRemove = new DictionarySet<KeyType>(_itemsToRemove);

                var updates = new Dictionary<KeyType, DataType>(_itemsToUpdate);


                itemsToAddList = new List<KeyType>();
                // Instead of iterating over the whole _itemsToUpdate list which may be super slow, just iterate NEW items and adds them to the listToAddList
                foreach (var item in _itemsToAdd)
                {
                    // New keys go first in the work list. Their entries are taken out of the
                    // update copy so they are not listed twice. The remaining updated keys are
                    // appended after them.
                    if (_itemsToUpdate.TryGetValue(item, out _))
                    {
                        itemsToAddList.Add(item);
                        updates.Remove(item);
                    }
                }

                // Insert / remove rows based on the keys we need to update
                foreach (var item in updates)
                    itemsToAddList.Add(item.Key);

                // We processed these in the for() loop above
                _itemsToAdd.Clear();
                // _itemsToUpdate is left intact here. Each entry is removed only when its item is
                // applied, so a Remove arriving meanwhile can still cancel it.
                _itemsToRemove.Clear();
            }

            Action<object, int, DataType, DataType> afterItemUpdate = AfterItemUpdate;
            bool disconnected = false;
            // A batch of at least the configured size runs the disconnect callback with false
            // before any change. The same callback runs with true after SortList at the end.
            if (itemsToAddList.Count >= _disconnectListOnMoreThanNumUpdates)
            {
                if (_disconnectCallback != null)
                {
                    _disconnectCallback(this, false);
                    disconnected = true;
                }
            }

            // With an empty cache, for example after a clear, the batch is pre-sorted by the
            // comparer so that items appended one by one end up in order.
            if (_cache.Count == 0)
            {
                if (_checkSortCompareCallback != null)
                {
                    using (Safe.Lock(_cache))
                    {
                        Dictionary<KeyType, DataType> itemsData = new Dictionary<KeyType, DataType>();
                        foreach (var item in itemsToAddList)
                        {
                            _itemsToUpdate.TryGetValue(item, out var itemData);
                            itemsData[item] = itemData;
                        }
                        itemsToAddList.Sort((aKey, bKey) =>
                        {
                            DataType item1Data = itemsData[aKey];
                            DataType item2Data = itemsData[bKey];

                            // Keys whose pending data has already gone compare as smaller, and
                            // they are skipped later anyway.
                            if (item1Data == null)
                                return -1;

                            if (item2Data == null)
                                return 1;

                            return _checkSortCompareCallback(item1Data, item2Data);
                        });
                    }
                }
            }

            // A batch larger than a quarter of the list rebuilds the whole cache first. For
            // example, 26 keys against 100 rows triggers the rebuild, because 26 > 25. With an
            // empty list, any batch triggers it.
            if (itemsToAddList.Count > _list.Count / 4)
                FullCacheRefresh();

            // Process inserts/updates
            foreach (var item in itemsToAddList)
            {
                // A key that is both updated and removed is not inserted. If it has no cached row
                // it is also dropped from the removal pass, since the later row scan would find
                // nothing for it.
                if (itemsToRemove.Contains(item))
                {
                    if (!GetIsOnList(item))
                        itemsToRemove.Remove(item);
                    sbDebug.Append($" NOT Adding, also on remove list '{item}'");
                    continue;
                }

                DataType itemData;

                // Load the data
                using (Safe.Lock(_cache))
                {
                    // The data may be gone because a later Remove cancelled it, or because
                    // TryUpdateItem already applied it while searching for another key.
                    if (!_itemsToUpdate.TryGetValue(item, out itemData))
                    {
                        sbDebug.Append($" NOT Adding, removed from _itemsToUpdate '{item}'");
                        continue;
                    }

                    _itemsToUpdate.Remove(item);
                }

                // TryGetIndex returns true both for a verified row and for a key with no cache
                // entry (row -1, which means add). False means a cached row that no longer holds
                // this key.
                if (!TryGetIndex(item, out var row))
                {
                    // The item isn't or in the wrong place of _cache
                    sbDebug.Append(" _cache miss at pos #");
                    sbDebug.Append(row);

                    // A negative starting point falls back to the middle of the list.
                    if (row < 0)
                        row = _list.Count / 2;

                    // Try searching for the item in either direction from the last known position
                    int total = _list.Count;
                    // This is the distance to the farther end, so the outward search can reach
                    // every row. For example, with row 2 of 10 rows it is max(2, 7) = 7.
                    int maxOffset = Math.Max(row, total - row - 1);
                    bool searchContinue = false;
                    // Checks row+off and then row−off, moving outward, so an item that shifted a
                    // few rows is found quickly.
                    for (int off = 0; off <= maxOffset; off++)
                    {
                        int nextRow = row + off;
                        if (nextRow < _list.Count)
                        {
                            if (TryUpdateItem(item, nextRow, sbDebug))
                            {
                                row = nextRow;
                                searchContinue = true;
                                break;
                            }
                        }

                        // At offset 0 both directions point at the same row, so the lower side is
                        // skipped.
                        if (off != 0)
                        {
                            nextRow = row - off;
                            if (nextRow >= 0 && nextRow < _list.Count)
                            {
                                if (TryUpdateItem(item, nextRow, sbDebug))
                                {
                                    row = nextRow;
                                    searchContinue = true;
                                    break;
                                }
                            }
                        }
                    }


                    // The key was not found anywhere in the list. The cache is rebuilt and the
                    // item is treated as a new row.
                    if (!searchContinue)
                    {
                        // Not found, refresh the item cache :S
                        FullCacheRefresh();
                        row = -1;
                    }
                }

                using (Safe.Lock(_cache))
                {
                    if (row == -1)
                    {
                        // add it
                        sbDebug.Append(" Adding at end, pos #" + _list.Count + " '" + item.ToString() + "'.");
                        // The end position is recorded even when FindPositionCallback later
                        // inserts earlier. Such entries are corrected later through the key check
                        // in TryGetIndex.
                        _cache[item] = _list.Count;
                    }
                    else
                    {
                        // update it
                        sbDebug.Append(" Updating existing row #" + row + " with '" + item.ToString() + "' > ");
                    }
                }

                try
                {
                    if (row == -1)
                    {
                        // We didn't find it in the cache

                        int pos = -1;
                        if (_findPositionCallback != null)
                            pos = _findPositionCallback(this, _list, itemData);
                        // A missing callback, or a callback result of -1, appends the item at the
                        // end.
                        if (pos == -1)
                        {
                            _list.Add(itemData);

                            pos = _list.Count - 1;
                        }
                        else
                        {
                            _list.Insert(pos, itemData);
                        }

                        // Reports the row where the item was actually placed, which may differ
                        // from the cached end position.
                        ItemAdded?.Invoke(this, pos, itemData);
                        hasAdded = true;
                    }
                    else
                    {
                        // We found the object in our cache, make sure it needs an update
                        bool disconnectCallbackRan = false;
                        DataType previous = null;
                        try
                        {
                            // Call editor callback
                            if (null != BeforeItemUpdate)
                                BeforeItemUpdate(this, row, _list[row], itemData);

                            if (null != afterItemUpdate && row >= 0 && row < _list.Count)
                                previous = _list[row];

                            var comparer = _checkSortCompareCallback;
                            var findPosition = _findPositionCallback;
                            if (!disconnected && null != comparer && null != findPosition)
                            {
                                
                                // Checks only the direct neighbours, so a row is moved only when
                                // the changed item breaks order with the row before or after it.
                                bool diffPre = row != 0 && comparer(_list[row - 1], itemData) > 0;
                                bool diffPost = row < _list.Count - 1 && comparer(itemData, _list[row + 1]) > 0;

                                if (diffPre || diffPost)
                                {
                                    // Reinsertion adjusts for the shift that removing the row
                                    // causes. For example, moving from row 2 to position 5 becomes
                                    // insertion at 4 after RemoveAt(2). A result of -1, or one
                                    // past the end, appends the item instead.
                                    int betterPos = findPosition(this, _list, itemData);
                                    if (betterPos != row)
                                    {
                                        sbDebug.Append(" swapped with item from this row to row #");
                                        sbDebug.Append(betterPos);

                                        _list.RemoveAt(row);

                                        if (betterPos > row)
                                            betterPos--;

                                        if (betterPos != -1 && betterPos < _list.Count)
                                            _list.Insert(betterPos, itemData);
                                        else
                                            _list.Add(itemData);

                                        disconnectCallbackRan = true;
                                        row = betterPos;
                                        // A row that is moved skips the plain overwrite and
                                        // AfterItemUpdate.
                                        continue;
                                    }
                                }

                            }
                        }
                        catch (Exception) { }

                        // Not found with get position callback, or not wrong order
                        if (!disconnectCallbackRan && row >= 0 && row < _list.Count)
                            _list[row] = itemData;

                        // Exceptions from the BeforeItemUpdate and AfterItemUpdate handlers are
                        // swallowed, so one bad handler does not stop the batch. Other failures on
                        // this row go to RowIndexError.
                        try
                        {
                            if (previous != null && null != afterItemUpdate)
                                afterItemUpdate(this, row, previous, itemData);
                        }
                        catch (Exception) { }
                    }
                }
                catch (Exception ex)
                {
                    RowIndexError?.Invoke(this, row, itemData, ex);
                }
            }


            if (itemsToRemove.Count != 0)
            {
                // Process deleted items

                HashSet<KeyType> remSet = new HashSet<KeyType>(itemsToRemove);
                Action<object, int, DataType> itemRemoved = ItemRemoved;
                // Walks from the end so each RemoveAt shifts only rows already visited. The cache
                // is not updated here, and its stale entries are caught by the key check on later
                // lookups.
                for (int row = _list.Count - 1; row >= 0; row--)
                {
                    KeyType key = _keyRetriever(_list[row]);
                    if (remSet.Contains(key))
                    {
                        // Handlers get the row and the item before it leaves the list.
                        itemRemoved?.Invoke(this, row, _list[row]);
                        using (Safe.Lock(_cache))
                        {
                            _list.RemoveAt(row);
                        }
                    }
                }
            }

           Logger?.Trace("D: ListDataSync2 [" + _updateSignal.Name + "] - " + sbDebug);

            // After a disconnected batch, reorders moves were skipped. Instead the whole list is
            // sorted once and the callback is told to reconnect.
            if (disconnected)
            {
                SortList();
                _disconnectCallback(this, true);
            }

            // Raised once per Update, and only when at least one row was inserted.
            if (hasAdded)
                AfterItemsAdded?.Invoke(this);
        }

        /// <summary>
        /// Returns the verified row, or -1. When the cached row is stale and localSearch is true,
        /// rescans from the end of the list and repairs the cache entries it passes.
        /// </summary>
        public int GetIndex(KeyType key, bool localSearch)
        {
            if (TryGetIndex(key, out int row))
                return row;

            if (row != -1 && localSearch)
                return LocalCacheRefresh(ref key);

            return -1;
        }

        /// <summary>
        /// Returns true when the cache gives a definite answer: either a row whose item has this
        /// key, or no entry at all (row -1). Returns false when the cached row is out of range or
        /// holds another key, and leaves that stale row in the out value.
        /// </summary>
        protected bool TryGetIndex(KeyType key, out int row)
        {
            if (!_cache.TryGetValue(key, out row))
                row = -1;
            else if (row < _list.Count)
            {
                var itemData = _list[row];
                var keyData = _keyRetriever(itemData);
                if (key.Equals(keyData))
                    return true;
            }
            return row == -1;
        }

        public override string ToString()
        {
            return $"ListDataSync2<{typeof(KeyType).Name}, {typeof(DataType).Name}> - Count:{_list.Count} Cache.Count:{_cache.Count} ToAdd.Count:{_itemsToAdd.Count}";
        }

        /// <summary>
        /// Takes and releases the cache lock, so it returns only once no other holder of that lock
        /// is inside it.
        /// </summary>
        public void LockCache()
        {
            using (Safe.LockInternal(_cache))
            {
            }
        }

        /// <summary>
        /// Once a batch reaches numUpdates keys, the callback runs with false before Update applies
        /// the batch and with true after SortList, and reordering of single rows is skipped.
        /// </summary>
        public void SetDisconnectListOnMoreThanNumUpdates(int numUpdates, Action<object, bool> disconnectCallback)
        {
            _disconnectListOnMoreThanNumUpdates = numUpdates;
            _disconnectCallback = disconnectCallback;
        }

        /// <summary>
        /// Used by the outward search. Returns true only when this row holds the wanted key. If the
        /// row holds another key that has pending data, applies that data in place, records the row
        /// in the cache, and still returns false so the search goes on.
        /// </summary>
        private bool TryUpdateItem(KeyType key, int row, StringBuilder sbDebug)
        {
            var original = _list[row];
            if ((object)original == null)
                return false;
            KeyType original_key = _keyRetriever(original);
            if (key.Equals(original_key))
                return true;
            // We're in the wrong position in _list

            DataType newContent;
            using (Safe.Lock(_cache))
            {
                // Do we have updated content?
                if (!_itemsToUpdate.TryGetValue(original_key, out newContent))
                    return false;

                // Update the cache contents
                _itemsToUpdate.Remove(original_key);
                // Records this row as the key's verified position, because the key was just read
                // from it.
                _cache[original_key] = row;
            }

            // Replace the object at the grid with the new row content
            _list[row] = newContent;
            sbDebug.Append(" Updated at pos #" + row + " item '" + original_key + "' while searching pos for next item.");
            return false;
        }

        /// <summary>
        /// A List&lt;T&gt; is sorted directly. Other IList implementations are sorted in place
        /// through an ArrayList adapter, which needs a non-generic IComparer.
        /// </summary>
        private void SortList()
        {
            List<DataType> asList = _list as List<DataType>;
            if (null != asList)
            {
                if (null != _checkSortCompareCallback)
                    asList.Sort(_checkSortCompareCallback);
                return;
            }
            if (null != _checkSortCompareCallback)
            {
                ArrayList.Adapter((IList)_list).Sort(new ComparisonComparer<DataType>(_checkSortCompareCallback));
            }
        }

        /// <summary>
        /// Checks only for a cache entry, which may be stale after removals.
        /// </summary>
        private bool GetIsOnList(KeyType key)
        {
            return _cache.ContainsKey(key);
        }

        /// <summary>
        /// Rebuilds the whole cache and returns the last row holding keyToFind, or -1.
        /// </summary>
        private int FullCacheRefresh(ref KeyType keyToFind)
        {
            int retPos = -1;

            _cache.Clear();
            for (int row = 0; row < _list.Count; row++)
            {
                DataType dat = _list[row];
                KeyType key = _keyRetriever(dat);

                _cache[key] = row;
                if (key.Equals(keyToFind))
                    retPos = row;
            }

            return retPos;
        }

        /// <summary>
        /// Reads all keys before taking the lock, so the lock is held only while the dictionary is
        /// refilled. With duplicate keys, the later row wins.
        /// </summary>
        private void FullCacheRefresh()
        {
            List<KeyType> keyList = new List<KeyType>(_list.Count);
            for (int row = 0; row < _list.Count; row++)
            {
                DataType dat = _list[row];
                KeyType key = _keyRetriever(dat);

                keyList.Add(key);
            }

            using (Safe.LockInternal(_cache))
            {
                _cache.Clear();
                for (int row = 0; row < _list.Count; row++)
                {
                    KeyType key = keyList[row];
                    _cache[key] = row;
                }
            }
        }

        /// <summary>
        /// Scans backwards until keyToFind is found, then corrects the cached rows of only the keys
        /// it passed. Keys without a cache entry are not added. For example, with 10 rows and the
        /// key at row 7, it collects the keys of rows 9, 8 and 7 and returns 10−1−2 = 7.
        /// </summary>
        private int LocalCacheRefresh(ref KeyType keyToFind)
        {
            // Should have a faster scan than CommonListController as we're starting searching from the end in ListDataSync2
            List<KeyType> keyList = new List<KeyType>(_list.Count / 2);

            for (int row = _list.Count - 1; row >= 0; row--)
            {
                DataType dat = _list[row];
                KeyType key = _keyRetriever(dat);

                keyList.Add(key);
                if (key.Equals(keyToFind))
                    break;
            }

            using (Safe.LockInternal(_cache))
            {
                for (int i = 0; i < keyList.Count; i++)
                {
                    // Index i in keyList counts from the end, so it maps back to row Count−1−i.
                    int row = _list.Count - 1 - i;
                    KeyType key = keyList[i];
                    if (_cache.ContainsKey(key))
                        _cache[key] = row;
                    if (key.Equals(keyToFind))
                        return row;
                }
            }

            return -1;
        }

        // We can't do a direct cast Comparision<> to Comparer<> in .NET, so we use this helper
        // https://stackoverflow.com/questions/2027298/comparer-comparison-for-arraylist-sort-method
        public class ComparisonComparer<T> : IComparer<T>, IComparer
        {
            /// <summary>
            /// Wraps a Comparison so it can serve both generic and non-generic sorting APIs.
            /// </summary>
            readonly Comparison<T> _comparison;

            /// <summary>
            /// Create new ComparisonComparer<typeparamref name="T"/> from a specified Comparision<typeparamref name="T"/>
            /// </summary>
            /// <param name="comparison">Comparision<typeparamref name="T"/> as the basis for Comparer</param>
            public ComparisonComparer(Comparison<T> comparison) => _comparison = comparison;

            /// <summary>
            /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
            /// </summary>
            /// <param name="x">The first object to compare.</param>
            /// <param name="y">The second object to compare.</param>
            /// <returns>A signed integer that indicates the relative values of x and y, as shown in the following table.Value Meaning Less than zero x is less than y. Zero x equals y. Greater than zero x is greater than y.</returns>
            public int Compare(T x, T y) => _comparison(x, y);

            /// <summary>
            /// Casts both objects to T, so an argument of another type throws InvalidCastException.
            /// </summary>
            public int Compare(object o1, object o2) => _comparison((T)o1, (T)o2);
        }
    }
}
