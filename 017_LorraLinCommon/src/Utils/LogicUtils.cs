/*
 * Small boolean helpers: a two-of-three vote, a bit-mask overlap test and a membership check over
 * a params list.
 */
namespace LorraLin.Common.Utils
{
    public static class LogicUtils
    {
        public static bool AtLeastTwoIn(bool a, bool b, bool c)
        {
            if (a == true)
                return b || c;
            else if (b == true)
                return c;
            else 
                return false;           
        }

        public static bool And(int a, int b)
        {
            // True when any bit is shared: And(6, 4) is true, while And(6, 1) is false.
            return (a & b) != 0;
        }

        /// <summary>
        /// True when value equals any of values.
        /// </summary>
        public static bool In<T>(this T value, params T[] values)
        {
            return System.Array.IndexOf(values, value) >= 0;
        }
    }
}
