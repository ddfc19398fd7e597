/*
 * Renders 32-bit values and byte arrays as text in a 32-symbol alphabet made of the digits 0 to 9
 * and the capital letters without I, L, O and U. Every path uses the same layout: a 32-bit value
 * is cut into the top 2 bits plus six 5-bit groups, most significant first, giving seven symbols
 * that ToBase32Digit maps one by one. The scalar overloads drop leading zeros, while
 * ToBase32NoTrim keeps all seven. The byte-array overload chains fixed-width blocks so digit
 * positions stay aligned, then trims the joined result once.
 */
using System;
using System.Text;

namespace LorraLin.Common.Utils
{
    /// <summary>
    /// Package to write an unsigned integer as a string of capital letters and digits
    /// using the proposed base32 alphabet for miscelleneous use.
    /// </summary>
    public static class Base32
    {
        /// <summary>
        /// Convert a signed integer value to base32.
        /// </summary>
        /// <param name="a">the value to convert</param>
        /// <returns>the string or base32 digits</returns>
        public static String ToBase32(Int32 a)
        {
            // Seven symbols hold 2 + 6×5 = 32 bits. The masks, not the sign, decide each digit, so
            // a negative value gets the symbols of its two's-complement bit pattern, the same text
            // the UInt32 overload gives for that pattern.
            var c = new Byte[7];
            c[6] = (Byte)ToBase32Digit((Byte)((a) & 0x1F));
            c[5] = (Byte)ToBase32Digit((Byte)((a >> 5) & 0x1F));
            c[4] = (Byte)ToBase32Digit((Byte)((a >> 10) & 0x1F));
            c[3] = (Byte)ToBase32Digit((Byte)((a >> 15) & 0x1F));
            c[2] = (Byte)ToBase32Digit((Byte)((a >> 20) & 0x1F));
            c[1] = (Byte)ToBase32Digit((Byte)((a >> 25) & 0x1F));
            c[0] = (Byte)ToBase32Digit((Byte)((a >> 30) & 0x3));

            int i;
            // Skips leading '0' symbols but stops at index 6, so at least one digit remains: 0
            // gives "0", and 1000 = 31×32 + 8 gives "Z8".
            for (i = 0; i < 6 && c[i] == '0'; i++)
                { }
            return Encoding.ASCII.GetString(c, i, 7 - i);
        }

        public static String ToBase32(UInt32 a)
        {
            // Uses the same digit extraction as the Int32 overload, applied to an unsigned value.
            var c = new Byte[7];
            c[6] = (Byte)ToBase32Digit((Byte)((a) & 0x1F));
            c[5] = (Byte)ToBase32Digit((Byte)((a >> 5) & 0x1F));
            c[4] = (Byte)ToBase32Digit((Byte)((a >> 10) & 0x1F));
            c[3] = (Byte)ToBase32Digit((Byte)((a >> 15) & 0x1F));
            c[2] = (Byte)ToBase32Digit((Byte)((a >> 20) & 0x1F));
            c[1] = (Byte)ToBase32Digit((Byte)((a >> 25) & 0x1F));
            c[0] = (Byte)ToBase32Digit((Byte)((a >> 30) & 0X3));

            int i;
            for (i = 0; i < 6 && c[i] == '0'; i++)
                { }
            return Encoding.ASCII.GetString(c, i, 7 - i);
        }

        public static String ToBase32NoTrim(UInt32 a)
        {
            var c = new Byte[7];
            c[6] = (Byte)ToBase32Digit((Byte)((a) & 0x1F));
            c[5] = (Byte)ToBase32Digit((Byte)((a >> 5) & 0x1F));
            c[4] = (Byte)ToBase32Digit((Byte)((a >> 10) & 0x1F));
            c[3] = (Byte)ToBase32Digit((Byte)((a >> 15) & 0x1F));
            c[2] = (Byte)ToBase32Digit((Byte)((a >> 20) & 0x1F));
            c[1] = (Byte)ToBase32Digit((Byte)((a >> 25) & 0x1F));
            c[0] = (Byte)ToBase32Digit((Byte)((a >> 30) & 0X3));

            // Nothing is trimmed, so the result is always seven symbols and 1 gives "0000001"; the
            // byte-array overload relies on this fixed width to keep its blocks aligned.
            int i = 0;
            return Encoding.ASCII.GetString(c, i, 7 - i);
        }

        public static String ToBase32(Byte[] a)
        {
            var s= new StringBuilder();

            int i = 0;
            while (i < a.Length)
            {
                // Packs up to four bytes little-endian, with the first byte of each block as the
                // least significant, so {0, 1} gives v = 256 = 8×32 and the block "0000080".
                uint v = a[i++];
                // A final block shorter than four bytes leaves its high bits zero.
                if (i < a.Length)
                    v |= ((uint)a[i++])<<8;
                if (i < a.Length)
                    v |= ((uint)a[i++])<<16;
                if (i < a.Length)
                    v |= ((uint)a[i++])<<24;
                s.Append(ToBase32NoTrim(v));
            }

            // Only the front of the whole string is trimmed, so zeros inside later blocks remain.
            // An empty or all-zero array gives an empty string, and {0, 1} gives "80".
            return s.ToString().TrimStart('0');
        }

        public static Char ToBase32Digit(Byte a)
        {
            // The table skips I, L, O and U, so value 18 maps to 'J' and value 31 to 'Z'.
            switch (a)
            {
                case 0:
                    return '0';
                case 1:
                    return '1';
                case 2:
                    return '2';
                case 3:
                    return '3';
                case 4:
                    return '4';
                case 5:
                    return '5';
                case 6:
                    return '6';
                case 7:
                    return '7';
                case 8:
                    return '8';
                case 9:
                    return '9';
                case 10:
                    return 'A';
                case 11:
                    return 'B';
                case 12:
                    return 'C';
                case 13:
                    return 'D';
                case 14:
                    return 'E';
                case 15:
                    return 'F';
                case 16:
                    return 'G';
                case 17:
                    return 'H';
                case 18:
                    return 'J';
                case 19:
                    return 'K';
                case 20:
                    return 'M';
                case 21:
                    return 'N';
                case 22:
                    return 'P';
                case 23:
                    return 'Q';
                case 24:
                    return 'R';
                case 25:
                    return 'S';
                case 26:
                    return 'T';
                case 27:
                    return 'V';
                case 28:
                    return 'W';
                case 29:
                    return 'X';
                case 30:
                    return 'Y';
                case 31:
                    return 'Z';
            }
            // Inputs above 31 yield '?'; the callers in this class mask every digit to at most 5
            // bits, so they never reach it.
            return '?';
        }
    }
}
