/*
 * Builds random passwords from one cryptographic random number generator that every call shares.
 * Each character is drawn through NextRandom(min, max), which redraws biased values so every
 * character in a range is equally likely. The plain form mixes digits and lowercase letters; the
 * complexity form reserves three distinct positions for one special symbol, one uppercase letter
 * and one digit, and fills the rest like the plain form. The shared generator is locked while it
 * fills each buffer.
 */
using System;
using System.Security.Cryptography;


namespace WELTERIX.Common.Util
{
    public class Password
    {
        /// <summary>
        /// One static instance serves every caller and thread, which is why NextRandom locks on it.
        /// </summary>
        private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();
        /// <summary>
        /// Generates a 6 characters consisting of digits or/and english letters
        /// </summary>
        /// <returns>Generated Password</returns>
        public static string Generate()
        {
            return Generate(6);
        }

        /// <summary>
        /// Generate a password of the given size consisting of digits or/and English letters
        /// </summary>
        /// <param name="size">Size of the password</param>
        /// <returns></returns>
        public static string Generate(int size)
        {
            String pass = "";
            for (int i = 0; i < size; i++)
            {
                // Values 0 to 35 cover ten digits and 26 letters; 48 is '0' and 97 is 'a', so 3
                // gives '3' and 12 gives 12 - 10 + 97 = 99, which is 'c'.
                int randomInt = NextRandom(0, 36);
                if (randomInt >= 0 && randomInt <= 9)
                {
                    pass = pass + (char)(Convert.ToUInt32(randomInt + 48));
                }
                else
                {
                    pass = pass + (char)(Convert.ToUInt32(randomInt - 10 + 97));
                }
            }
            return pass.ToString();
        }

        public static string Generate(int minSize, bool useComplexity)
        {
            String pass = "";
            int position1 = -1;
            int position2 = -1;

            if (useComplexity)
            {
                // position4, position1 and position2 are slot indexes in the password; each later
                // draw is repeated until it differs from the earlier ones, so the three reserved
                // slots never overlap. For minSize 8 the draws might give 5, 2 and 7.
                int position4 = NextRandom() % minSize;
                while (position1 == -1)
                {
                    int position = NextRandom() % minSize;
                    if (position != position4)
                        position1 = position;
                }
                while (position2 == -1)
                {
                    int position = NextRandom() % minSize;
                    if ((position != position4) && (position != position1))
                        position2 = position;
                }
                // Because the three reserved indexes are distinct, at most one of the checks below
                // matches any slot.
                for (int i = 0; i < minSize; i++)
                {
                    if (i == position4)
                    {
                        pass += GenerateSpecialChar().ToString();
                        continue;
                    }
                    if (i == position1)
                    {
                        pass += GenerateUpperCaseChar().ToString();
                        continue;
                    }
                    if (i == position2)
                    {
                        pass += GenerateDigit().ToString();
                        continue;
                    }
                    // Every slot not reserved above gets a digit or a lowercase letter, so the
                    // result has exactly minSize characters.
                    pass += GenerateNumberOrChar().ToString();
                }
            }
            else
            {
                for (int i = 0; i < minSize; i++)
                {
                    pass += GenerateNumberOrChar().ToString();
                }
            }
            return pass.ToString();
        }

        /// <summary>
        /// Generates a number or an English lower case letter and returns a char.
        /// </summary>
        /// <returns></returns>
        private static char GenerateNumberOrChar()
        {
            int randomInt = NextRandom(0, 36);
            if (randomInt >= 0 && randomInt <= 9)
            {
                return ((char)(Convert.ToUInt32(randomInt + 48)));
            }
            return ((char)(Convert.ToUInt32(randomInt - 10 + 97)));
        }
        /// <summary>
        /// Generates a digit.
        /// </summary>
        /// <returns></returns>
        private static char GenerateDigit()
        {
            int randomInt = NextRandom(0, 10);
            // 48 is '0', so draws 0 to 9 map to '0' to '9'.
            return ((char)(Convert.ToUInt32(randomInt + 48)));
        }

        /// <summary>
        /// Generate a capital English letter
        /// </summary>
        /// <returns></returns>
        private static char GenerateUpperCaseChar()
        {
            int randomInt = NextRandom(0, 26);
            // 65 is 'A', so draws 0 to 25 map to 'A' to 'Z'; e.g. 25 gives 'Z'.
            return ((char)(Convert.ToUInt32(randomInt + 65)));
        }
        /// <summary>
        /// Generates a special symbol
        /// </summary>
        /// <returns></returns>
        private static char GenerateSpecialChar()
        {
            char[] specialChars = { '!', '@', '#', '$', '%', '^', '&', '+' };
            int randomInd = NextRandom(0, specialChars.Length);
            return specialChars[randomInd];
        }

        /// <summary>
        /// Returns a cryptographically strong non-negative random number.
        /// </summary>
        /// <returns></returns>
        private static int NextRandom()
        {
            byte[] buffer = new byte[4];
            lock (random)
            {
                random.GetBytes(buffer);
            }
            // Masking the sign bit maps the four random bytes to 0..int.MaxValue, so the later
            // modulo results are never negative.
            return BitConverter.ToInt32(buffer, 0) & int.MaxValue;
        }

        /// <summary>
        /// Returns a cryptographically strong random number from minValue (inclusive) to maxValue (exclusive).
        /// </summary>
        /// <returns></returns>
        private static int NextRandom(int minValue, int maxValue)
        {
            // An empty or reversed range returns minValue without drawing.
            if (maxValue <= minValue)
                return minValue;
            int range = maxValue - minValue;
            // bound is the largest multiple of range not above int.MaxValue; values from bound
            // upward are redrawn so every remainder is equally likely. For range 36, int.MaxValue
            // % 36 is 19, so bound is 2147483628.
            int bound = int.MaxValue - int.MaxValue % range;
            int value = NextRandom();
            while (value >= bound)
                value = NextRandom();
            return minValue + value % range;
        }
    }
}
