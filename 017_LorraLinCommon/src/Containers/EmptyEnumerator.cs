/*
 * Provides lightweight enumerables around a single value, plus one that hands out a new
 * EmptyEnumerator on each call. SingleEnumerable.Create infers T and wraps the value. Each
 * GetEnumerator call on the struct starts a fresh SingleEnumerator, so the sequence can be walked
 * more than once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace LorraLin.Common.Containers
{
    public struct SingleEnumerable
    {
        public static SingleEnumerable<T> Create<T>(T value) => new SingleEnumerable<T>(value);
    }

    public struct SingleEnumerable<T> : IEnumerable<T>
    {
        T _value;

        public SingleEnumerable(T value)
        {
            _value = value;
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => new SingleEnumerator<T>(_value);

        IEnumerator IEnumerable.GetEnumerator() => new SingleEnumerator<T>(_value);
    }

    public class SingleEnumerator<T> : IEnumerator<T>
    {
        private readonly T _value;
        private int _canReadOnce = 1;
        public SingleEnumerator(T value)
        {
            _value = value;
        }

        public T Current => _value;

        object IEnumerator.Current => _value;

        /// <summary>
        /// Atomically clears the flag, so the first call returns true and every later call returns
        /// false until Reset. Current returns the value whatever the position.
        /// </summary>
        public bool MoveNext() => 0 != Interlocked.Exchange(ref _canReadOnce, 0);
        public void Reset() => _canReadOnce = 1;
        public void Dispose() { }
    }

    public class EmptyEnumerable<T> : IEnumerable<T>
    {
        public IEnumerator<T> GetEnumerator() => new EmptyEnumerator<T>();
        IEnumerator IEnumerable.GetEnumerator() => new EmptyEnumerator<T>();
    }
}
