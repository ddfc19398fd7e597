using System;
using System.Collections.Generic;

namespace IxnoZa.Util
{
    public class GreatestCommonDivisor
    {
        // Euclidean algorithm
        public static int Calc(int a, int b)
        {
            // Example: (12, 18) gives 18, 12, 6, 0, so the result is 6. A result of (0, 0) is 0.
            // C# % keeps the sign of the dividend, so negative inputs can yield a negative result.
            int temp = 0;
            while (b != 0)
            {
                temp = b;
                b = a % b;
                a = temp;
            }
            return a;
        }

        /// <summary>
        /// Retrieves the greatest common divisor between all the numbers in a list. 
        /// </summary>
        /// <param name="a">List of integers from which the GCD is to be retrieved</param>
        /// <returns>The greatest common divisor</returns>
        public static int Calc(IEnumerable<int> a)
        {
            // An empty sequence throws. A single element is returned unchanged, even if it is zero
            // or negative.
            IEnumerator<int> e = a.GetEnumerator();
            if (!e.MoveNext())
                throw new ArgumentException("Empty number list at GreatestCommonDivisor()");

            int gcd = e.Current;
            while (e.MoveNext())
                gcd = GreatestCommonDivisor.Calc(gcd, e.Current);

            return gcd;
        }
    }

}
