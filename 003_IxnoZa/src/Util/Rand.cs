/*
 * Extends Random with picking a random element of a collection and with doubles scaled to a range.
 */
using System;
using System.Collections.Generic;

namespace IxnoZa.Util
{
    public class Rand : Random
    {
        public Rand() : base() { }
        public Rand(int seed) : base(seed) { }

        /// <summary>
        /// Each overload picks an index in [0, length). An empty collection has no element, so the
        /// index lookup throws.
        /// </summary>
        public object NextItem(Array array)
        {
            return array.GetValue(this.Next(array.Length));
        }

        public T NextItem<T>(T[] array)
        {
            return array[this.Next(array.Length)];
        }

        public T NextItem<T>(IList<T> array)
        {
            return array[this.Next(array.Count)];
        }

        #region Doubles

        public double NextDouble(double max)
        {
            return NextDouble() * max;
        }

        /// <summary>
        /// The result is in [min, max). For example, min 2, max 5 and a draw of 0.5 give 3.5.
        /// </summary>
        public double NextDouble(double min, double max)
        {
            return (NextDouble() * (max - min)) + min;
        }
        #endregion
    }
}
