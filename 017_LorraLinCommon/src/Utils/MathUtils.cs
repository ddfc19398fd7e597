using System;
using System.Globalization;
using System.Linq;

namespace LorraLin.Common.Utils
{
    public static class MathUtils
    {
        public static int Max(int a, int b, int c)
        {
            return Math.Max(a, Math.Max(b, c));
        }

        public static int Max(int a, int b, int c, int d)
        {
            return Math.Max(Math.Max(a, b), Math.Max(c, d));
        }

        /// <summary>
        /// Get the number of decimal places assuming no error margin
        /// </summary>
        public static int GetDecimals(double minIncrement)
        {
            // The invariant culture uses '.' as the decimal separator, so a string without one,
            // such as "5", gives 0.
            string str = minIncrement.ToString(CultureInfo.InvariantCulture);

            if (str.Contains("."))
            {
                var splits = str.Split('.');

                if (splits.Length > 2)
                    throw new ApplicationException("Unexpected number format. Should be using . as decimal separator. [" + str + "]");

                var decPart = splits[1];

                // Scans from the right for the last digit above '0': 0.05 gives "05", whose '5' at
                // index 1 returns 2.
                for (int i = decPart.Length - 1; i >= 0; i--)
                    if (decPart[i] > '0')
                        return i + 1;
                return 10;
            }

            return 0;
        }
    }
}
