using System.Collections.Generic;
using System;

namespace WELTERIX.Common.Util
{
    /// <summary>
    /// Conversion between base 10 and Base N
    /// <para>
    /// Conversão entre base 10 e Base N
    /// </para>
    /// </summary>
    /// <remarks>
    /// For N is used 90 and 62.
    /// <para> Para a base N é utilizado os valores 90 e 62.</para>
    /// </remarks>
    public static class BaseNConverter
    {
        public const long BASE_N = 90;
        public const long BASE_62 = 62;
        /// <summary>
        /// Must hold BASE_N distinct characters; a duplicate makes the static constructor throw on
        /// Add.
        /// </summary>
        public static readonly char[] BASE_N_CHARS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz+-=/\\|#@&%$*~^'\"<>[]{}?!:;.,".ToCharArray();
        public static readonly char[] BASE_62_CHARS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz".ToCharArray();

        private static Dictionary<char, long> BASE_N_VALUES;
        private static Dictionary<char, long> BASE_62_VALUES;

        /// <summary>
        /// Seven powers (exponents 0 to 6) cap decoding at seven significant digits. The largest
        /// decodable value is 90^7 - 1 = 47,829,689,999,999 in base 90 and 62^7 - 1 =
        /// 3,521,614,606,207 in base 62.
        /// </summary>
        private static readonly long[] POW_N = new long[] { (long)1, BASE_N, (BASE_N * BASE_N), (BASE_N * BASE_N * BASE_N), (BASE_N * BASE_N * BASE_N * BASE_N), (BASE_N * BASE_N * BASE_N * BASE_N * BASE_N), (BASE_N * BASE_N * BASE_N * BASE_N * BASE_N * BASE_N) };
        private static readonly long[] POW_62 = new long[] { (long)1, BASE_62, (BASE_62 * BASE_62), (BASE_62 * BASE_62 * BASE_62), (BASE_62 * BASE_62 * BASE_62 * BASE_62), (BASE_62 * BASE_62 * BASE_62 * BASE_62 * BASE_62), (BASE_62 * BASE_62 * BASE_62 * BASE_62 * BASE_62 * BASE_62) };
        /// <summary>
        /// Indexed by digit count to pad results to 12 characters. A non-negative long needs at
        /// most 10 base-90 or 11 base-62 digits, so the index stays in range.
        /// </summary>
        private static readonly String[] BASE_DIGITS = new String[] { "000000000000", "00000000000", "0000000000", "000000000", "00000000", "0000000", "000000", "00000", "0000", "000", "00", "0", "" };
        
        private static readonly char[] BASE_TRIM = new char[] { '0' };

        static BaseNConverter()
        {
            BASE_N_VALUES = new Dictionary<char, long>();
            BASE_62_VALUES = new Dictionary<char, long>();
            for (int i = 0; i < BASE_N_CHARS.Length; i++)
            {
                BASE_N_VALUES.Add(BASE_N_CHARS[i], i);
            }
            for (int i = 0; i < BASE_62_CHARS.Length; i++)
            {
                BASE_62_VALUES.Add(BASE_62_CHARS[i], i);
            }
        }

        /// <param name="value"> base N number
        /// <para>valor em base N</para></param>
        public static int BaseNToDecimal(String value)
        {
            // Values above int.MaxValue wrap in the unchecked cast rather than throw.
            return (int)BaseNToBigDecimal(value);
        }

        /// <param name="value"> base 62 number
        /// <para>valor em base 62</para></param>
        public static int Base62ToDecimal(String value)
        {
            return (int)Base62ToBigDecimal(value);
        }

        /// <param name="value"> base N number
        /// <para>valor em base N</para></param>
        public static long BaseNToBigDecimal(String value)
        {
            // Trimming lets 12-character padded strings fit the seven-entry power table. Empty or
            // all-zero input yields 0, and an unknown character throws KeyNotFoundException.
            value = value.TrimStart(BASE_TRIM);
            long decimalValue = 0;
            int len = value.Length;
            for (int i = 0; i < len; i++)
            {
                decimalValue += BASE_N_VALUES[value[len - 1 - i]] * POW_N[i];
            }
            return decimalValue;
        }

        /// <param name="value"> base 62 number
        /// <para>valor em base 62</para></param>
        public static long Base62ToBigDecimal(String value)
        {
            value = value.TrimStart(BASE_TRIM);
            long decimalValue = 0;
            int len = value.Length;
            for (int i = 0; i < len; i++)
            {
                decimalValue += BASE_62_VALUES[value[len - 1 - i]] * POW_62[i];
            }
            return decimalValue;
        }

        /// <param name="value"> value in base 10
        /// <para>valor em base 10</para></param>
        public static String DecimalToBaseN(int value)
        {
            return DecimalToBaseN((long)value);
        }

        /// <param name="value"> value in base 10
        /// <para>valor em base 10</para></param>
        public static String DecimalToBase62(int value)
        {
            return DecimalToBase62((long)value);
        }

        /// <param name="value"> value in base 10
        /// <para>valor em base 10</para></param>
        public static String DecimalToBaseN(long value)
        {
            String result = "";
            do
            {
                // Value must be non-negative, since a negative remainder is not a valid index.
                // Example: 100 gives 100 % 90 = 10 ('A'), then 1, so "1A" is padded to
                // "00000000001A".
                result = BASE_N_CHARS[value % BASE_N].ToString() + result;
                value /= BASE_N;
            } while (value != 0);
            return BASE_DIGITS[result.Length] + result; // preenche com zeros a esquerda até 12 dígitos
        }

        /// <param name="value"> value in base 10
        /// <para>valor em base 10</para></param>
        public static String DecimalToBase62(long value)
        {
            String result = "";
            do
            {
                result = BASE_62_CHARS[value % BASE_62].ToString() + result;
                value /= BASE_62;
            } while (value != 0);
            return BASE_DIGITS[result.Length] + result; // preenche com zeros a esquerda até 12 dígitos
        }
    }
}
