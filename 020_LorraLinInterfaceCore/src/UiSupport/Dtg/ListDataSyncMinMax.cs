using System;
using System.Collections.Generic;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.UiSupport.Dtg
{
    /// <summary>
    /// Calcula automática el Máximo y el Mínimo de las propiedades indicadas
    /// cada vez que se actualiza el objeto sync. Encapsula eficientemente el bloqueo necesario
    /// sobre sync.SyncRoot.
    /// </summary>
    /// <typeparam name="KEY"></typeparam>
    /// <typeparam name="DATA"></typeparam>
    class ListDataSyncMinMax<KEY, DATA>
    {
        /// <summary>
        /// Every member locks the sync's SyncRoot. RefreshMinMax takes it again while callers
        /// already hold it, so the lock must be re-entrant.
        /// </summary>
        LorraLin.Common.UI.IListDataSync<KEY, DATA> _sync;
        List<string> _properties = new List<string>();
        bool _refreshRequired = true;
        /// <summary>
        /// One min and max shared by all tracked fields. _min left at double.MaxValue means nothing
        /// has been measured, and HasMinMax relies on it.
        /// </summary>
        double _min = double.MaxValue;
        double _max = double.MinValue;

        internal ListDataSyncMinMax(LorraLin.Common.UI.IListDataSync<KEY, DATA> sync)
        {
            _sync = sync;
            sync.BeforeItemUpdate += OnBeforeItemUpdate;
        }
        
        public bool HasMinMax
        {
            get
            {
                using (Safe.Lock(((IDataSync<DATA>)_sync).SyncRoot))
                {
                    if (_refreshRequired) RefreshMinMax();
                    return _min != double.MaxValue;
                }
            }
        }

        public double Min
        {
            get
            {
                using (Safe.Lock(((IDataSync<DATA>)_sync).SyncRoot))
                {
                    if (_refreshRequired) RefreshMinMax();
                    return _min;
                }
            }
        }

        public double Max
        {
            get
            {
                using (Safe.Lock(((IDataSync<DATA>)_sync).SyncRoot))
                {
                    if (_refreshRequired) RefreshMinMax();
                    return _max;
                }
            }
        }

        /// <summary>
        /// Changing the field set forces a full rescan on the next read.
        /// </summary>
        public void AddField(string name)
        {
            using (Safe.Lock(((IDataSync<DATA>)_sync).SyncRoot))
            {
                _refreshRequired = true;
                _properties.Add(name);
            }
        }

        public void RemoveField(string name)
        {
            using (Safe.Lock(((IDataSync<DATA>)_sync).SyncRoot))
            {
                _refreshRequired = true;
                _properties.Remove(name);
            }
        }

        // Called before _sync get updated :: We track the data to update our Min/Max.
        // If prevLine is null it's because this item is something new.
        // If prevLine is not null, we should check for any change in our tracked fields and see if it's the same values as the current min/max.
        // If it is, we should update the next time we refresh :: We may have been left min/max values that don't exist anymore otherwise.
        private void OnBeforeItemUpdate(object sync,
            int rowIndex,  // Index at ListDataSync where the changed item is located
            DATA prevLine, // DATA previous value (null if it's new)
            DATA newLine   // DATA that the _sync is going to get updated with
            )
        {
            using (Safe.Lock(((IDataSync<DATA>)_sync).SyncRoot))
            {
                foreach (var field in _properties)
                {
                    // Updates the _min/maxes and if the update is not in need of refresh, skip updating it.
                    var newVal = NumberUtils.AsDouble(typeof(DATA).GetProperty(field).GetValue(newLine), double.MinValue);
                    // AsDouble yields double.MinValue for non-numeric values, and those never move
                    // the bounds.
                    if (newVal != double.MinValue)
                    {
                        bool updateMin = false;
                        bool updateMax = false;
                        if (newVal < _min)
                        {
                            _min = newVal;
                            updateMin = true;
                        }
                        if (newVal > _max)
                        {
                            _max = newVal;
                            updateMax = true;
                        }
                        if (updateMin && updateMax) // Skip updating the _refreshRequired if we don't need it :: it would only then update everything we just calculated.
                            continue;
                    }

                    // Checks if the old value of this field was different than the current min/max, if it is then we need to update at the next minmax request :: the current values may not exist anymore in the data.
                    if (prevLine != null)
                    {
                        var prevVal = NumberUtils.AsDouble(typeof(DATA).GetProperty(field).GetValue(prevLine), double.MinValue);
                        if (prevVal != double.MinValue)
                        {
                            // A changed old value that equalled a bound may leave that bound with
                            // no row behind it. A full rescan is then pending, so the remaining
                            // fields need no further work.
                            if (prevVal != newVal)
                                if (prevVal == _min || prevVal == _max)
                                {
                                    _refreshRequired = true;
                                    return;
                                }
                        }
                    }

                }
            }
        }
        
        /// <summary>
        /// Rescans every row and field through reflection; cost grows with rows × fields.
        /// </summary>
        private void RefreshMinMax()
        {
            using (Safe.Lock(((IDataSync<DATA>)_sync).SyncRoot))
            {
                _min = double.MaxValue;
                _max = double.MinValue;
                foreach (var line in ((IDataSync<DATA>)_sync).Data)
                {
                    foreach (var field in _properties)
                    {
                        var val = NumberUtils.AsDouble(typeof(DATA).GetProperty(field).GetValue(line), double.MinValue);
                        if (val == double.MinValue) continue;
                        if (val > _max) _max = val;
                        if (val < _min) _min = val;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Binds ListDataSyncMinMax objects to the columns of a list, in order to get each cell's value
    /// relative to the absolute maximum of its column.
    /// </summary>
    class ListDataSyncMinMaxList<KEY, DATA>
    {
        IList<DATA> _list;
        /// <summary>
        /// Row indexes are used directly as _list positions, so grid rows must follow list order.
        /// </summary>
        Dictionary<int, MinMaxByColumnData> _minMaxByColumn = new Dictionary<int, MinMaxByColumnData>();

        public ListDataSyncMinMaxList(IList<DATA> list)
        {
            this._list = list;
        }

        public void AddMinMaxColumn(ListDataSyncMinMax<KEY, DATA> minMax, 
            int columnI, 
            string propertyName,
            float multiplier)
        {
            using (Safe.LockInternal(_minMaxByColumn))
            {
                var minMaxData = new MinMaxByColumnData();
                minMaxData.MinMax = minMax;      // Column min/max
                minMaxData.PropertyName = propertyName;  // Property for the column
                minMaxData.Multiplier = multiplier;
                // Registering the same column again replaces its earlier mapping.
                _minMaxByColumn[columnI] = minMaxData;
            }
        }

        public void AddMinMaxColumn(ListDataSyncMinMax<KEY, DATA> minMax,
            int columnI,
            string propertyName)
        {
            AddMinMaxColumn(minMax, columnI, propertyName, multiplier: 1);
        }

        public float GetValueRange(int rowIndex, int columnIndex)
        {
            MinMaxByColumnData minMaxData;
            using (Safe.LockInternal(_minMaxByColumn))
            {
                // float.MinValue is the "no bar" value DtgCellBars checks for.
                if (!_minMaxByColumn.TryGetValue(columnIndex, out minMaxData)) return float.MinValue;
                if (!minMaxData.MinMax.HasMinMax) return float.MinValue;
                // Current column value
                var value = typeof(DATA).GetProperty(minMaxData.PropertyName).GetValue(this._list[rowIndex]);
                var doubleValue = NumberUtils.AsDouble(value , double.MinValue);
                if (doubleValue == double.MinValue) return float.MinValue;

                // Obtains the percentage in relation to the maximum of the current column
                double doubleMax = Math.Max(Math.Abs(minMaxData.MinMax.Max), Math.Abs(minMaxData.MinMax.Min));
                if (doubleMax == 0) return float.MinValue;
                return (float)(doubleValue / doubleMax) * minMaxData.Multiplier;
            }
        }

        class MinMaxByColumnData
        {
            internal ListDataSyncMinMax<KEY, DATA> MinMax;
            internal float Multiplier = 1;
            internal string PropertyName;
        }

    }
}
