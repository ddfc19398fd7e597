using System;
using System.Collections.Generic;

namespace LorraLin.Common.Utils
{
    /// <summary>
    /// Service lookup by type, optionally qualified by keys (e.g. one ITimeSource per exchange).
    /// </summary>
    public interface IRegistry
    {
        /// <summary>
        /// The value registered for T under the given keys (none, or null, for the plain entry);
        /// default(T) when neither this registry nor its chain holds one.
        /// </summary>
        T Get<T>(params object[] keys);
        /// <summary>
        /// callback(registry, value) runs on every later Set whose value is of the given type.
        /// </summary>
        void AddUpdateCallback<T>(Deleg<object, T> callback, Type type);
    }

    public interface IWriteableRegistry : IRegistry
    {
        void Set<T>(T value, params object[] keys);
    }

    /// <summary>
    /// Registry over two dictionaries: plain entries by type, keyed entries by (type, keys).
    /// Lookups that find nothing fall back to ChainedRegistry.
    /// </summary>
    public class Registry<TDictionary, TKeyedDictionary> : IWriteableRegistry
        where TDictionary : IDictionary<Type, object>, new()
        where TKeyedDictionary : IDictionary<tuple<Type, ObjectArrayWrapper>, object>, new()
    {
        private readonly TDictionary _services = new TDictionary();
        private readonly TKeyedDictionary _keyedServices = new TKeyedDictionary();
        private readonly List<tuple<Type, Action<object>>> _updateCallbacks = new List<tuple<Type, Action<object>>>();

        public IRegistry ChainedRegistry { get; set; }

        public T Get<T>(params object[] keys)
        {
            object value;
            bool found;
            lock (_updateCallbacks)
            {
                found = keys == null || keys.Length == 0
                    ? _services.TryGetValue(typeof(T), out value)
                    : _keyedServices.TryGetValue(tuple.Make(typeof(T), new ObjectArrayWrapper(keys)), out value);
            }
            if (found)
                return (T)value;
            return ChainedRegistry != null ? ChainedRegistry.Get<T>(keys) : default(T);
        }

        public void Set<T>(T value, params object[] keys)
        {
            List<tuple<Type, Action<object>>> callbacks;
            lock (_updateCallbacks)
            {
                if (keys == null || keys.Length == 0)
                    _services[typeof(T)] = value;
                else
                    _keyedServices[tuple.Make(typeof(T), new ObjectArrayWrapper(keys))] = value;
                callbacks = new List<tuple<Type, Action<object>>>(_updateCallbacks);
            }
            foreach (var callback in callbacks)
            {
                if (callback.First.IsInstanceOfType(value))
                    callback.Second(value);
            }
        }

        public void AddUpdateCallback<T>(Deleg<object, T> callback, Type type)
        {
            lock (_updateCallbacks)
                _updateCallbacks.Add(tuple.Make(type, (Action<object>)(value => callback(this, (T)value))));
        }
    }
}
