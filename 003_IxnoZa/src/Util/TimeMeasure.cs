using System;
using System.Collections.Generic;
using System.Text;

namespace IxnoZa.Util
{
    /// <summary>
    /// Records named time points as milliseconds elapsed since construction or the last Reset.
    /// </summary>
    public class TimeMeasure
    {
        private DateTime baseTime;
        private Dictionary<string, DateTime> measures;

        public TimeMeasure x;

        public TimeMeasure()
        {
            this.baseTime = DateTime.Now;
            this.measures = new Dictionary<string, DateTime>();
        }

        public TimeMeasure(int capacity)
        {
            this.baseTime = DateTime.Now;
            this.measures = new Dictionary<string, DateTime>(capacity);
        }

        public void Reset()
        {
            this.baseTime = DateTime.Now;
            this.measures.Clear();
        }

        /// <summary>
        /// It's asssumed that the labels aren't repeated. If a label already exists, the new point isn't added.
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        public bool AddPoint(string label)
        {
            if (this.measures.ContainsKey(label))
            {
                return false;
            }
            else
            {
                this.measures[label] = DateTime.Now;
                return true;
            }
        }

        public string GetResults(string separator)
        {
            // The capacity is only a size hint of about 20 characters per point; the builder grows
            // past it.
            StringBuilder sb = new StringBuilder(measures.Count * 20);
            bool first = true;

            // Points come out in dictionary enumeration order, which is not promised to match the
            // order they were added.
            foreach (KeyValuePair<string, DateTime> kvp in this.measures)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(separator);
                }
                
                sb.Append(kvp.Key);
                sb.Append(": ");
                // Each value is the point's offset from the base time, so a point taken 1.5 s
                // after Reset prints "label: 1500".
                sb.Append(kvp.Value.Subtract(this.baseTime).TotalMilliseconds);
            }

            return sb.ToString();
        }


        public double GetMeasure()
        {
            return DateTime.Now.Subtract(this.baseTime).TotalMilliseconds;
        }


        /// <summary>
        /// Gets the time in milliseconds of a measure representing the time elapsed in relation to the first object creation or a call to Reset.
        /// </summary>
        /// <param name="label">The label under which the measure was assigned. The label must exist.</param>
        /// <returns></returns>
        public double GetMeasure(string label)
        {
            // An unknown label throws KeyNotFoundException rather than returning zero.
            return this.measures[label].Subtract(this.baseTime).TotalMilliseconds;
        }

        
        /// <summary>
        /// Gets the time in miliseconds of a measured representing the time elapsed since the instance creation or the last call to a Reset.
        /// </summary>
        public double this[string label]
        {
           get { return this.GetMeasure(label); }
        }


        /// <summary>
        /// Gets the absolute time passed between two points. Both points must exist.
        /// </summary>
        /// <returns></returns>
        public double GetMeasure(string label1, string label2)
        {
            // The order of the two labels does not matter, since the result is the absolute
            // difference.
            return Math.Abs(this.measures[label1].Subtract(this.measures[label2]).TotalMilliseconds);
        }
    }
}
