using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Common.UI
{
    /// <summary>
    /// A sync that feeds child syncs (AddSync): every item added, updated or removed here is
    /// passed on to each child, and a child added later first receives all current items.
    /// </summary>
    public interface IParentDataSync<KeyType, DataType> : IDataSync<KeyType, DataType>
    {
        void AddSync(IDataSync<DataType> sync);
        void RemoveSync(IDataSync<DataType> sync);
        bool ContainsSync(IDataSync<DataType> sync);
    }

    /// <summary>
    /// Keeps items by key and passes every change on to its child syncs, under SyncRoot so that
    /// children see the changes in order. Items the Filter rejects are removed.
    /// </summary>
    public class CompositeDataSync<KeyType, DataType> : ChildDataSyncBase<KeyType, DataType>, IParentDataSync<KeyType, DataType>
    {
        private readonly KeyRetriever<KeyType, DataType> _keyRetriever;
        private readonly Dictionary<KeyType, DataType> _items = new Dictionary<KeyType, DataType>();
        private readonly List<IDataSync<DataType>> _syncs = new List<IDataSync<DataType>>();

        public CompositeDataSync(KeyRetriever<KeyType, DataType> keyRetriever)
        {
            _keyRetriever = keyRetriever;
        }

        /// <summary>
        /// Shares syncRoot with other syncs (e.g. the parent's), so one lock guards them all.
        /// </summary>
        public CompositeDataSync(KeyRetriever<KeyType, DataType> keyRetriever, object syncRoot)
            : base(syncRoot)
        {
            _keyRetriever = keyRetriever;
        }

        public event Deleg<IDataSync<KeyType, DataType>, DataType> ItemAddedOrUpdated;
        public event Deleg<IDataSync<KeyType, DataType>, KeyType> ItemRemoved;

        public object UserData { get; set; }

        /// <summary>
        /// The items themselves (not a copy): read them under SyncRoot.
        /// </summary>
        public IDictionary<KeyType, DataType> Dictionary
        {
            get { return _items; }
        }

        public KeyType GetKey(DataType data)
        {
            return _keyRetriever(data);
        }

        public bool Contains(DataType data)
        {
            using (Safe.LockInternal(SyncRoot))
                return _items.ContainsKey(_keyRetriever(data));
        }

        /// <summary>
        /// A copy of the items.
        /// </summary>
        public override IEnumerable<DataType> Data
        {
            get
            {
                using (Safe.LockInternal(SyncRoot))
                    return new List<DataType>(_items.Values);
            }
        }

        public override int Count
        {
            get
            {
                using (Safe.LockInternal(SyncRoot))
                    return _items.Count;
            }
        }

        public override DataType Get(KeyType key)
        {
            using (Safe.LockInternal(SyncRoot))
            {
                DataType data;
                return _items.TryGetValue(key, out data) ? data : default(DataType);
            }
        }

        public override void AddOrUpdate(DataType data)
        {
            KeyType key = _keyRetriever(data);
            if (Filter != null && !Filter.Filter(data))
            {
                Remove(key);
                return;
            }
            using (Safe.LockInternal(SyncRoot))
            {
                _items[key] = data;
                foreach (var sync in _syncs.ToArray())
                    sync.AddOrUpdate(data);
            }
            ItemAddedOrUpdated?.Invoke(this, data);
        }

        public override void Remove(KeyType key)
        {
            using (Safe.LockInternal(SyncRoot))
            {
                DataType data;
                if (!_items.TryGetValue(key, out data))
                    return;
                _items.Remove(key);
                foreach (var sync in _syncs.ToArray())
                    sync.Remove(data);
            }
            ItemRemoved?.Invoke(this, key);
        }

        public override void Remove(DataType data)
        {
            Remove(_keyRetriever(data));
        }

        public override void Clear()
        {
            using (Safe.LockInternal(SyncRoot))
            {
                _items.Clear();
                foreach (var sync in _syncs.ToArray())
                    sync.Clear();
            }
        }

        /// <summary>
        /// Passes every item to every child again (e.g. after a child's filter changed).
        /// </summary>
        public override void FullRefresh()
        {
            using (Safe.LockInternal(SyncRoot))
            {
                foreach (var sync in _syncs.ToArray())
                    foreach (var data in _items.Values)
                        sync.AddOrUpdate(data);
            }
        }

        /// <summary>
        /// Passes every item to sync again; with onlyIfCacheOutdated, only when sync's count
        /// differs from the number of items here or sync filters (its filter may have changed).
        /// </summary>
        public void FullRefresh(IDataSync<DataType> sync, bool onlyIfCacheOutdated = false)
        {
            using (Safe.LockInternal(SyncRoot))
            {
                if (onlyIfCacheOutdated && sync.Count == _items.Count && (sync as IChildDataSync<DataType>)?.Filter == null)
                    return;
                foreach (var data in _items.Values)
                    sync.AddOrUpdate(data);
            }
        }

        /// <summary>
        /// Nothing to apply: changes are passed on as they come.
        /// </summary>
        public override void Update()
        {
        }

        public void AddSync(IDataSync<DataType> sync)
        {
            using (Safe.LockInternal(SyncRoot))
            {
                _syncs.Add(sync);
                foreach (var data in _items.Values)
                    sync.AddOrUpdate(data);
            }
        }

        public void RemoveSync(IDataSync<DataType> sync)
        {
            using (Safe.LockInternal(SyncRoot))
                _syncs.Remove(sync);
        }

        public bool ContainsSync(IDataSync<DataType> sync)
        {
            using (Safe.LockInternal(SyncRoot))
                return _syncs.Contains(sync);
        }
    }

    /// <summary>
    /// A child sync that converts each item and passes it to another sync; items the conversion
    /// turns into null are left out.
    /// </summary>
    public class AdapterDataSync<SourceType, TargetType> : ChildDataSyncBase<SourceType>
        where TargetType : class
    {
        private readonly IDataSync<TargetType> _target;
        private readonly RetDeleg<TargetType, SourceType> _convert;

        public AdapterDataSync(IDataSync<TargetType> target, RetDeleg<TargetType, SourceType> convert)
            : base(target.SyncRoot)
        {
            _target = target;
            _convert = convert;
        }

        public override IEnumerable<SourceType> Data
        {
            get { return new SourceType[0]; }
        }

        public override int Count
        {
            get { return 0; }
        }

        public override void AddOrUpdate(SourceType data)
        {
            var converted = _convert(data);
            if (converted != null)
                _target.AddOrUpdate(converted);
        }

        public override void Remove(SourceType data)
        {
            var converted = _convert(data);
            if (converted != null)
                _target.Remove(converted);
        }

        public override void Clear()
        {
            _target.Clear();
        }

        public override void FullRefresh()
        {
        }

        public override void Update()
        {
        }
    }

    /// <summary>
    /// Filter that asks a callback.
    /// </summary>
    public class CallbackDataFilter<DataType> : IDataFilter<DataType>
    {
        private readonly RetDeleg<bool, DataType> _callback;

        public CallbackDataFilter(RetDeleg<bool, DataType> callback)
        {
            _callback = callback;
        }

        public bool Filter(DataType item)
        {
            return _callback(item);
        }
    }

    /// <summary>
    /// ListDataSync2 under its older name. With ManualAdd set, items passed on by a parent only
    /// update rows already shown; new rows come only from AddOrUpdate(data, true).
    /// </summary>
    public class ListDataSync<KeyType, DataType> : ListDataSync2<KeyType, DataType>
        where KeyType : IEquatable<KeyType>
        where DataType : class
    {
        private readonly KeyRetriever<KeyType, DataType> _keyRetriever;

        public ListDataSync(KeyRetriever<KeyType, DataType> keyRetriever, IList<DataType> list, Control syncControl)
            : base(keyRetriever, list, syncControl, typeof(DataType).Name)
        {
            _keyRetriever = keyRetriever;
        }

        public bool ManualAdd { get; set; }

        public override void AddOrUpdate(DataType data)
        {
            if (ManualAdd && Get(_keyRetriever(data)) == null)
                return;
            base.AddOrUpdate(data);
        }

        /// <summary>The row is in the list on return (the quotes window subscribes its rows next).</summary>
        public void AddOrUpdate(DataType data, bool manualAdd)
        {
            base.AddOrUpdate(data);
            Update();
        }
    }
}
