using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Common.UI
{
    /// <summary>
    /// Gives the key under which a data item is kept.
    /// </summary>
    public delegate KeyType KeyRetriever<KeyType, DataType>(DataType data);

    /// <summary>
    /// Decides which items a sync keeps: items for which Filter returns false are left out.
    /// </summary>
    public interface IDataFilter<DataType>
    {
        bool Filter(DataType item);
    }

    /// <summary>
    /// An item that records which controls currently show it.
    /// </summary>
    public interface IVisibleInControl
    {
        bool IsVisibleInAnyControl { get; }
        /// <summary>
        /// True when the set of controls changed.
        /// </summary>
        bool SetVisibleInControl(Control control, bool visible);
    }

    /// <summary>
    /// A set of data items kept in step with a source; SyncRoot guards it.
    /// </summary>
    public interface IDataSync<DataType>
    {
        object SyncRoot { get; }
        IEnumerable<DataType> Data { get; }
        int Count { get; }
        void AddOrUpdate(DataType data);
        void Remove(DataType data);
        void Clear();
        void FullRefresh();
    }

    public interface IDataSync<KeyType, DataType> : IDataSync<DataType>
    {
        DataType Get(KeyType key);
        void Remove(KeyType key);
    }

    /// <summary>
    /// A sync fed by a parent (CompositeDataSync.AddSync); Update applies what was fed.
    /// </summary>
    public interface IChildDataSync<DataType> : IDataSync<DataType>
    {
        IDataFilter<DataType> Filter { get; set; }
        void Update();
    }

    public interface IChildDataSync<KeyType, DataType> : IDataSync<KeyType, DataType>, IChildDataSync<DataType>
    {
    }

    /// <summary>
    /// A child sync that mirrors its items into a list bound to a control, on that control's
    /// thread; the events report each row change.
    /// </summary>
    public interface IListDataSync<KeyType, DataType> : IChildDataSync<KeyType, DataType>
    {
        event Action<object, int, DataType, DataType> BeforeItemUpdate;
        event Action<object, int, DataType, DataType> AfterItemUpdate;
        event Action<object> AfterItemsAdded;
        event Action<object, int, DataType> ItemAdded;
        event Action<object, int, DataType> ItemRemoved;
        event Action<object, int, DataType, Exception> RowIndexError;
        RetDeleg<int, object, IList<DataType>, DataType> FindPositionCallback { get; set; }
    }

    public abstract class ChildDataSyncBase<DataType> : IChildDataSync<DataType>
    {
        private readonly object _syncRoot;

        protected ChildDataSyncBase()
            : this(new object())
        {
        }

        /// <summary>
        /// Syncs built over the same syncRoot share one lock.
        /// </summary>
        protected ChildDataSyncBase(object syncRoot)
        {
            _syncRoot = syncRoot;
        }

        public object SyncRoot
        {
            get { return _syncRoot; }
        }

        public IDataFilter<DataType> Filter { get; set; }

        public abstract IEnumerable<DataType> Data { get; }
        public abstract int Count { get; }
        public abstract void AddOrUpdate(DataType data);
        public abstract void Remove(DataType data);
        public abstract void Clear();
        public abstract void FullRefresh();
        public abstract void Update();
    }

    public abstract class ChildDataSyncBase<KeyType, DataType> : ChildDataSyncBase<DataType>, IChildDataSync<KeyType, DataType>
    {
        protected ChildDataSyncBase()
        {
        }

        protected ChildDataSyncBase(object syncRoot)
            : base(syncRoot)
        {
        }

        public abstract DataType Get(KeyType key);
        public abstract void Remove(KeyType key);
    }
}
