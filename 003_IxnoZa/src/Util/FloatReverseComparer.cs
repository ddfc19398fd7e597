/*
 * Orders floats from largest to smallest, for sorts and sorted collections that take an
 * IComparer<float>.
 */
using System.Collections.Generic;

namespace IxnoZa.Util
{
    /// <summary>
    /// Reorders float variables
    /// </summary>
    public class FloatReverseComparer : IComparer<float>
    {
        #region IComparer<ty> Members

        public int Compare(float x, float y)
        {
            // The signs are inverted, so Compare(2, 5) returns 1 and 5 sorts before 2; NaN
            // compared with anything returns 0.
            if (x < y)
                return 1;
            else if (x > y)
                return -1;
            else
                return 0;
        }

        #endregion
    }
}
