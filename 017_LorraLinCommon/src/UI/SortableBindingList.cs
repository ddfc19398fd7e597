using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Utils;

namespace LorraLin.Common.UI
{
    /// <summary>
    /// BindingList that a grid can sort by column: by the sort property, then by each secondary
    /// sort in the order added. LastItem (e.g. a totals row) always stays at the end.
    /// CompareCallback may decide a comparison itself (leaving UseDefaultSorting false).
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>, ITypedList
    {
        // Mono takes a list's row properties from its first item's class, so columns bound while it
        // was empty read the wrong properties; rows are described by T, as .NET does.
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors) { return TypeDescriptor.GetProperties(typeof(T)); }
        string ITypedList.GetListName(PropertyDescriptor[] listAccessors) { return typeof(T).Name; }

        public class CompareArgs
        {
            public PropertyDescriptor SortProperty;
            public ListSortDirection SortDirection;
            public T ItemA;
            public T ItemB;
            public bool UseDefaultSorting = true;
        }

        private PropertyDescriptor _sortProperty;
        private ListSortDirection _sortDirection;
        private readonly List<tuple<PropertyDescriptor, ListSortDirection>> _secondarySorts = new List<tuple<PropertyDescriptor, ListSortDirection>>();

        /// <summary>
        /// Before each sort; the handler may change the property and direction used.
        /// </summary>
        public event DelegRef12<object, PropertyDescriptor, ListSortDirection> BeforeItemsOrderChanged;
        public event DelegVoid AfterItemsOrderChanged;

        public RetDeleg<int, object, CompareArgs> CompareCallback { get; set; }

        public T LastItem { get; set; }

        public PropertyDescriptor SortProperty
        {
            get { return _sortProperty; }
        }

        public ListSortDirection SortDirection
        {
            get { return _sortDirection; }
        }

        public IList<tuple<PropertyDescriptor, ListSortDirection>> SecondarySorts
        {
            get { return _secondarySorts; }
        }

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _sortProperty != null; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _sortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _sortDirection; }
        }

        public void AddSecondarySort(PropertyDescriptor prop, ListSortDirection direction)
        {
            _secondarySorts.Add(tuple.Make(prop, direction));
        }

        public void AddSecondarySort(string propertyName, ListSortDirection direction)
        {
            AddSecondarySort(TypeDescriptor.GetProperties(typeof(T))[propertyName], direction);
        }

        public void ClearSecondarySorts()
        {
            _secondarySorts.Clear();
        }

        public void ApplySortCore(string propertyName, ListSortDirection direction)
        {
            ApplySortCore(TypeDescriptor.GetProperties(typeof(T))[propertyName], direction);
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            BeforeItemsOrderChanged?.Invoke(this, ref prop, ref direction);
            _sortProperty = prop;
            _sortDirection = direction;
            Sort(Compare);
            AfterItemsOrderChanged?.Invoke();
        }

        /// <summary>
        /// Sorts again by the current sort (e.g. after items changed).
        /// </summary>
        public void Sort()
        {
            ApplySortCore(_sortProperty, _sortDirection);
        }

        /// <summary>
        /// Reorders the items by comparison (stable), leaving the sort property as it is.
        /// </summary>
        public void Sort(Comparison<T> comparison)
        {
            var items = new List<T>(Items);
            // List.Sort is not stable: the original position breaks ties.
            var positions = new Dictionary<object, int>();
            for (int i = 0; i < items.Count; i++)
                if (items[i] != null && !positions.ContainsKey(items[i]))
                    positions[items[i]] = i;
            items.Sort((a, b) =>
            {
                int c = comparison(a, b);
                if (c == 0 && a != null && b != null)
                    c = positions[a].CompareTo(positions[b]);
                return c;
            });
            bool raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                ClearItems();
                foreach (var item in items)
                    Add(item);
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }
            ResetBindings();
        }

        protected override void RemoveSortCore()
        {
            _sortProperty = null;
        }

        /// <summary>
        /// Index at which item belongs in list under the current sort (when unsorted, the end, above
        /// LastItem), so rows can be inserted in order.
        /// </summary>
        public int FindPosition(object sender, IList<T> list, T item)
        {
            if (_sortProperty == null)
                return list.Count > 0 && LastItem != null && ReferenceEquals(list[list.Count - 1], LastItem) ? list.Count - 1 : list.Count;
            int low = 0, high = list.Count;
            while (low < high)
            {
                int mid = (low + high) / 2;
                if (Compare(list[mid], item) <= 0)
                    low = mid + 1;
                else
                    high = mid;
            }
            return low;
        }

        public int Compare(T a, T b)
        {
            bool aLast = LastItem != null && ReferenceEquals(a, LastItem);
            bool bLast = LastItem != null && ReferenceEquals(b, LastItem);
            if (aLast || bLast)
                return aLast == bLast ? 0 : (aLast ? 1 : -1);
            if (CompareCallback != null)
            {
                var args = new CompareArgs { SortProperty = _sortProperty, SortDirection = _sortDirection, ItemA = a, ItemB = b };
                int result = CompareCallback(this, args);
                if (!args.UseDefaultSorting)
                    return result;
            }
            int c = CompareBy(_sortProperty, _sortDirection, a, b);
            for (int i = 0; c == 0 && i < _secondarySorts.Count; i++)
                c = CompareBy(_secondarySorts[i].First, _secondarySorts[i].Second, a, b);
            return c;
        }

        /// <summary>
        /// The item's value of the sort property as text (null when unsorted).
        /// </summary>
        public string GetCompareValue(T item)
        {
            return _sortProperty == null ? null : Convert.ToString(_sortProperty.GetValue(item));
        }

        /// <summary>
        /// Writes the sort property and direction in the element at path under elem (no
        /// attributes when unsorted).
        /// </summary>
        public void SaveState(XmlDocument doc, XmlElement elem, string path)
        {
            XmlElement sortElem = Xml.GetOrCreateElement(doc, elem, path);
            sortElem.RemoveAllAttributes();
            if (_sortProperty == null)
                return;
            sortElem.SetAttributeText("Property", _sortProperty.Name);
            sortElem.SetAttributeEnum("Direction", _sortDirection);
        }

        /// <summary>
        /// Sorts as SaveState wrote in elem (null: nothing saved); through dtg when it shows this
        /// list bound to that property, so its header shows the sort.
        /// </summary>
        public void LoadState(XmlDocument doc, XmlElement elem, DataGridView dtg)
        {
            string name = elem == null ? null : elem.GetAttributeText("Property");
            PropertyDescriptor prop = name == null ? null : TypeDescriptor.GetProperties(typeof(T))[name];
            if (prop == null)
                return;
            ListSortDirection direction = elem.GetAttributeEnum("Direction", ListSortDirection.Ascending);
            foreach (DataGridViewColumn column in dtg.Columns)
            {
                if (dtg.DataSource == this && column.DataPropertyName == name)
                {
                    dtg.Sort(column, direction);
                    return;
                }
            }
            ApplySortCore(prop, direction);
        }

        private static int CompareBy(PropertyDescriptor prop, ListSortDirection direction, T a, T b)
        {
            if (prop == null)
                return 0;
            object va = a == null ? null : prop.GetValue(a);
            object vb = b == null ? null : prop.GetValue(b);
            int c;
            if (va == null || vb == null)
                c = va == null ? (vb == null ? 0 : -1) : 1;
            else if (va is IComparable comparable && va.GetType() == vb.GetType())
                c = comparable.CompareTo(vb);
            else
                c = string.Compare(va.ToString(), vb.ToString(), StringComparison.CurrentCulture);
            return direction == ListSortDirection.Ascending ? c : -c;
        }
    }

    /// <summary>
    /// One UiSignal shared by several targets: each target's Signal asks for its own callback, and
    /// one pass on the UI thread runs the callbacks of all targets signalled since the last pass.
    /// </summary>
    public class UiMultiSignal
    {
        public class UiSignalTarget
        {
            private readonly UiMultiSignal _owner;
            private readonly DelegVoid _callback;
            internal bool Signalled;

            internal UiSignalTarget(UiMultiSignal owner, DelegVoid callback)
            {
                _owner = owner;
                _callback = callback;
            }

            public void Signal()
            {
                lock (_owner._targets)
                    Signalled = true;
                _owner._signal.Signal();
            }

            public EventHandler GetEventHandler()
            {
                return (sender, e) => Signal();
            }

            internal void Run()
            {
                _callback();
            }
        }

        private readonly UiSignal _signal;
        private readonly List<UiSignalTarget> _targets = new List<UiSignalTarget>();

        public UiMultiSignal(System.Windows.Forms.Control control, string name)
        {
            _signal = new UiSignal(control, name);
            _signal.Callback += RunSignalled;
        }

        public UiSignalTarget CreateTarget(DelegVoid callback)
        {
            var target = new UiSignalTarget(this, callback);
            lock (_targets)
                _targets.Add(target);
            return target;
        }

        /// <summary>
        /// A target whose callback calls callback(arg).
        /// </summary>
        public UiSignalTarget ConnectTo<T>(Action<T> callback, T arg)
        {
            return CreateTarget(() => callback(arg));
        }

        private void RunSignalled()
        {
            var signalled = new List<UiSignalTarget>();
            lock (_targets)
            {
                foreach (var target in _targets)
                {
                    if (target.Signalled)
                    {
                        target.Signalled = false;
                        signalled.Add(target);
                    }
                }
            }
            foreach (var target in signalled)
                target.Run();
        }
    }
}
