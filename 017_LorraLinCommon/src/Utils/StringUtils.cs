using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace LorraLin.Common.Utils
{
    /// <summary>
    /// Métodos para efetuar operações em strings.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Returns the index when a string differes from a other.
        /// </summary>
        /// <param name="a">The string A.</param>
        /// <param name="b">The string B.</param>
        /// <returns>Index of the text when texts differ, or the min texts length when a text starts with the other, 
        /// or -1 when both are equal.</returns>
        public static int IndexOfDif(ref string a, ref string b)
        {
            // Precondition: neither a nor b may be null; both are dereferenced for Length. The ref
            // parameters are only read, never reassigned, so callers see no change to their
            // strings.
            int len = a.Length;
            bool isSameLen;

            #region Set len as smaller text length

            // len becomes the shorter length so the loop below never indexes past either string.
            // isSameLen records whether a common prefix of full length means full equality.
            // Example: "abc" vs "abcd" gives len 3 and isSameLen false.
            if (b.Length < len)
            {
                len = b.Length;
                isSameLen = false;
            }
            else if (b.Length > len)
            {
                isSameLen = false;
            }
            else
            {
                isSameLen = true;
            }

            #endregion

            for (int i = 0; i < len; i++)
            {
                if (a[i] != b[i])
                    return i;
            }

            // Only equal lengths with no differing char mean the texts are identical. Two empty
            // strings also return -1.
            if (isSameLen)
                return -1;

            // One text is a prefix of the other, so the first difference is the position just past
            // the shorter text. Example: "abc" vs "abcd" returns 3.
            return len;
        }

        /// <summary>
        /// Get the parts of A and B that differ.
        /// </summary>
        /// <param name="a">Text A.</param>
        /// <param name="b">Text B.</param>
        /// <param name="charsBefore">Chars to return before the dif was found.</param>
        /// <param name="charsAfter">Chars to return after the dif was foudn.</param>
        /// <param name="aPart">Resutls of text A part to return. These params returns null, if the texts are equal.</param>
        /// <param name="bPart">Results of text B part to return.</param>
        public static void GetDif(ref string a, ref string b, int charsBefore, int charsAfter, out string aPart, out string bPart)
        {
            // A -1 result means equal texts. Both out parts must then be set to null before
            // returning, because C# requires every out parameter to be assigned.
            int posFirstDif = IndexOfDif(ref a, ref b);

            if (posFirstDif == -1)
            {
                aPart = bPart = null;
                return;
            }

            // get the start position in text a (and consider the charsBefore)
            int aStart;

            // The window starts charsBefore chars before the difference but is clamped at 0.
            // Example: difference at 5 with charsBefore 8 starts at 0; with charsBefore 2 it
            // starts at 3.
            if (posFirstDif > charsBefore)
            {
                aStart = posFirstDif - charsBefore;
            }
            else
            {
                aStart = 0;
            }

            // calcular os finais em a e b considerando o charsAfter
            int aEnd = posFirstDif + charsAfter;
            // Both texts share the same start, taken from a. This works because the texts are
            // identical up to posFirstDif, so the start is valid in both whenever posFirstDif is
            // within both lengths.
            int bEnd = aEnd;

            // Each end is clamped to its own text length so Substring cannot run past the shorter
            // text. Example: a "abc", b "abcdef", charsAfter 4 gives aEnd 3 and bEnd 7, clamped to
            // 6.
            if (aEnd > a.Length)
                aEnd = a.Length;

            if (bEnd > b.Length)
                bEnd = b.Length;

            // chnage ao int values to length values
            aEnd -= aStart;
            // Substring takes a length rather than an end index, so the shared start is subtracted
            // from each end.
            bEnd -= aStart;

            aPart = a.Substring(aStart, aEnd);

            bPart = b.Substring(aStart, bEnd);
        }

        /// <summary>
        /// Get the parts of A and B that differ.
        /// </summary>
        /// <param name="a">Text A.</param>
        /// <param name="b">Text B.</param>
        /// <param name="charsBefore">Chars to return before the dif was found.</param>
        /// <param name="charsAfter">Chars to return after the dif was foudn.</param>
        /// <param name="aPart">Resutls of text A part to return. These params returns null, if the texts are equal.</param>
        /// <param name="bPart">Results of text B part to return.</param>
        public static void GetDif(string a, string b, int charsBefore, int charsAfter, out string aPart, out string bPart)
        {
            // This overload exists only so callers can pass values that are not ref variables. The
            // local copies are what get passed by reference.
            GetDif(ref a, ref b, charsBefore, charsAfter, out aPart, out bPart);
        }

        /// <summary>
        /// Create a formatted string of the difference between both strings. Returns null when strings are equal.
        /// </summary>
        /// <param name="a">Text A.</param>
        /// <param name="b">Text B.</param>
        /// <param name="charsBefore">Number of chars to take before the first dif found.</param>
        /// <param name="charsAfter">Number of chars to take after the first dif found.</param>
        /// <param name="format">Must have just 3 params: same (first), a, b, e.g.: "Same ({0}), a:({1}), b: ({2})".</param>
        /// <returns>The formatted difference, or null when both strings are equal.</returns>
        public static string FormatDif(ref string a, ref string b, int charsBefore, int charsAfter, string format)
        {
            // Same window computation as GetDif. Here the common prefix goes to {0}, and the parts
            // from the first difference onward go to {1} and {2}.
            int posFirstDif = IndexOfDif(ref a, ref b);

            if (posFirstDif == -1)
                return null;

            // get the start position in text a (and consider the charsBefore)
            int aStart;

            // The window start is clamped at 0, so the common prefix shown is at most charsBefore
            // chars long.
            if (posFirstDif > charsBefore)
            {
                aStart = posFirstDif - charsBefore;
            }
            else
            {
                aStart = 0;
            }

            // calcular os finais em a e b considerando o charsAfter
            int aEnd = posFirstDif + charsAfter;
            int bEnd = aEnd;

            if (aEnd > a.Length)
                aEnd = a.Length;

            if (bEnd > b.Length)
                bEnd = b.Length;

            // chnage ao int values to length values
            aEnd -= aStart;
            // aEnd and bEnd are now lengths counted from aStart. Adding aStart back and
            // subtracting posFirstDif gives lengths counted from the difference. Example: aStart
            // 3, posFirstDif 5, aEnd length 6 gives an a segment of 4 chars starting at 5.
            bEnd -= aStart;

            // {1} and {2} start at posFirstDif, not at aStart, so the shared prefix is not
            // repeated in them. A format with fewer than three placeholders ignores the extra
            // args, and one with more makes String.Format throw FormatException.
            return String.Format(format, a.Substring(aStart, posFirstDif - aStart), a.Substring(posFirstDif, aEnd + aStart - posFirstDif), b.Substring(posFirstDif, bEnd + aStart - posFirstDif));
        }

        /// <summary>
        /// Create a formatted string of the difference between both strings. Returns null when strings are equal.
        /// </summary>
        /// <param name="a">Text A.</param>
        /// <param name="b">Text B.</param>
        /// <param name="charsBefore">Number of chars to take before the first dif found.</param>
        /// <param name="charsAfter">Number of chars to take after the first dif found.</param>
        /// <param name="format">Must have just 3 params: same (first), a, b, e.g.: "Same ({0}), a:({1}), b: ({2})".</param>
        /// <returns>The formatted difference, or null when both strings are equal.</returns>
        public static string FormatDif(string a, string b, int charsBefore, int charsAfter, string format)
        {
            return FormatDif(ref a, ref b, charsBefore, charsAfter, format);
        }

        #region Scaped (\, #20) methods

        /// <summary>
        /// Chacks if a string contains a char that is not proceeded by a '\' char.
        /// </summary>
        /// <param name="str">String to be checked.</param>
        /// <param name="c">Char to try search.</param>
        /// <returns>If found in the text returns true, othersie false.</returns>
        public static bool ContainsUnscaped(ref string str, char c)
        {
            // The loop variable is overwritten by IndexOf, then advanced by i++. The search
            // therefore resumes one char past each escaped occurrence.
            for (int i = 0; i < str.Length; i++)
            {
                i = str.IndexOf(c, i);

                // not found
                if (i == -1)
                    return false; // return not found

                // not '\'
                if (i == 0 || str[i - 1] != '\\')
                    return true;  // return found (\ chack for first position is omited if '\' is the first char)
            }

            return false;         // only escaped occurrences found
        }

        /// <summary>
        /// Escapes all unescaped occurrences of the char in the text with a '\' char.
        /// </summary>
        /// <param name="str">The text we're processing.</param>
        /// <param name="c">The unscaped char to escape.</param>
        public static void FilterUnescaped(ref string str, char c)
        {
            // Work is built lazily. The builder stays empty until the first occurrence, and the
            // prefix before it is copied only then.
            StringBuilder newStr = new StringBuilder(str.Length + 1);
            int start = 0;
            int nextIndexOf = 0;

            while (start < str.Length)
            {
                // get the index
                start = str.IndexOf(c, start);
                // nextIndexOf marks where the next occurrence starts, so each step copies exactly
                // one segment from the current occurrence to the next one. Searching from start +
                // 1 when start is -1 begins at 0.
                nextIndexOf = str.IndexOf(c, start + 1);

                // it is not found? - dane
                if (start == -1)
                {
                    // An empty builder means the char never occurred, so str is left untouched and
                    // keeps the caller's reference.
                    if (newStr.Length != 0)
                        str = newStr.ToString();
                    return;
                }

                // An occurrence preceded by a backslash is copied as is, with no extra backslash.
                // Only unescaped occurrences get one inserted.
                if (start != 0 && str[start - 1] == '\\')
                {
                    // skip it (skip item is to next IndexOf start at next char, not this one)
                    if (newStr.Length == 0)
                    {
                        newStr.Append(str.Substring(0, start)); // add first not added string
                    }

                    // The nextIndexOf != 0 test can never fail here, because nextIndexOf is
                    // searched from start + 1, which is at least 1.
                    if (nextIndexOf != -1 && nextIndexOf != 0)
                    {
                        newStr.Append(str.Substring(start, nextIndexOf - start));
                    }
                    else
                    {
                        newStr.Append(str.Substring(start));
                    }

                    // Advancing past the current occurrence keeps the next IndexOf from finding
                    // the same char again.
                    start++;
                }
                else
                {
                    // add
                    if (nextIndexOf != -1)
                    {
                        if (newStr.Length == 0)
                        {
                            newStr.Append(str.Substring(0, start));
                        }

                        // The escape backslash must be appended before the segment that begins
                        // with the char it escapes. Example: "a#b" with '#' becomes "a\#b".
                        newStr.Append('\\');
                        newStr.Append(str.Substring(start, nextIndexOf - start));
                    }
                    else
                    {
                        // add all, no more
                        if (newStr.Length == 0)
                        {
                            newStr.Append(str.Substring(0, start));
                        }

                        newStr.Append('\\');
                        newStr.Append(str.Substring(start));
                    }

                    start++;
                }
            }

            // Reached only when the last processed occurrence sits at the end of the string, which
            // makes start equal str.Length and ends the loop.
            str = newStr.ToString();
        }

        /// <summary>
        /// Creates a new string escaping all unescaped occurrences of the char.
        /// </summary>
        /// <param name="str">The original string.</param>
        /// <param name="c">The unescaped char to escape.</param>
        /// <returns>A new string with the unscaped chars escaped.</returns>
        public static string FilterUnscaped(string str, char c)
        {
            // str is a local copy here, so the caller's string stays unchanged and only the
            // returned value carries the escaping.
            FilterUnescaped(ref str, c);
            return str;
        }

        #endregion

        #region Format

        /// <summary>
        /// Same as string.Format, but throws a FormatException with args and where error comes from.
        /// </summary>
        /// <param name="format">See string.Format.</param>
        /// <param name="args">See string.Format.</param>
        /// <returns>See string.Format.</returns>
        /// <exception cref="System.FormatException">Format error comes from the 'Format' param, not from args.</exception>
        public static string FormatWith(this string format, params object[] args) => Format(format, args);

        public static string ToStringInvariant(this long value) => value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public static bool TryParseEnum<T>(this string text, out T value) where T : struct => Enum.TryParse(text, out value);

        public static string Format(this string format, params object[] args)
        {
            try
            {
                return String.Format(format, args);
            }
            catch (System.FormatException e)
            {
                // The original FormatException is kept as the inner exception, and the message
                // adds the format text and argument count. A null args array would throw
                // NullReferenceException at args.Length instead.
                throw new FormatException("Error formatting '" + format + "' with " + args.Length.ToString() + " args.", e);
            }
        }

        /// <summary>
        /// Same as string.Format with one arg only, but throws a FormatException with args and where error comes from.
        /// </summary>
        /// <param name="format">See string.Format.</param>
        /// <param name="arg0">See string.Format.</param>
        /// <returns>See string.Format.</returns>
        /// <exception cref="System.FormatException">Format error comes from the 'Format' param, not from args.</exception>
        public static string Format(this string format, object arg0)
        {
            try
            {
                return String.Format(format, arg0);
            }
            catch (System.FormatException e)
            {
                throw new FormatException("Error formatting '" + format + "' with 1 arg.", e);
            }
        }

        /// <summary>
        /// Same as string.Format with two args only, but throws a FormatException with args and where error comes from.
        /// </summary>
        /// <param name="format">See string.Format.</param>
        /// <param name="arg0">See string.Format.</param>
        /// <param name="arg1">See string.Format.</param>
        /// <returns>See string.Format.</returns>
        /// <exception cref="System.FormatException">Format error comes from the 'Format' param, not from args.</exception>
        public static string Format(this string format, object arg0, object arg1)
        {
            try
            {
                return String.Format(format, arg0, arg1);
            }
            catch (System.FormatException e)
            {
                throw new FormatException("Error formatting '" + format + "' with 2 args.", e);
            }
        }

        /// <summary>
        /// Same as string.Format with three args only, but throws a FormatException with args and where error comes from.
        /// </summary>
        /// <param name="format">See string.Format.</param>
        /// <param name="arg0">See string.Format.</param>
        /// <param name="arg1">See string.Format.</param>
        /// <param name="arg2">See string.Format.</param>
        /// <returns>See string.Format.</returns>
        /// <exception cref="System.FormatException">Format error comes from the 'Format' param, not from args.</exception>
        public static string Format(this string format, object arg0, object arg1, object arg2)
        {
            try
            {
                return String.Format(format, arg0, arg1, arg2);
            }
            catch (System.FormatException e)
            {
                throw new FormatException("Error formatting '" + format + "' with 3 args.", e);
            }
        }

        /// <summary>
        /// Format with only the {0} argument.
        /// </summary>
        public static string Format0(this string format, object arg0) => Format(format, arg0);

        #endregion

        #region Compares

        /// <summary>
        /// Check if two strings are equal, simetricaly to 'x.Equals(y)'.
        /// </summary>
        /// <param name="a">String.</param>
        /// <param name="b">Another string.</param>
        /// <returns>A's length can be zero, but not null and is equal to b, System.True. Otherwise System.False.</returns>
        public static bool AreEqual(string a, string b)
        {
            // Two nulls are equal, and exactly one null is unequal. This mirrors the string ==
            // operator, which already handles null the same way.
            if (a == null)
            {
                return (b == null);
            }
            
            if (b == null)
            {
                return false;
            }
            
            return a == b;
        }
        
        /// <summary>
        /// Check if two strings are equal, treating null and empty strings the same.
        /// </summary>
        /// <param name="a">String.</param>
        /// <param name="b">Other string.</param>
        /// <returns>A is equal to b, or both are null or empty.</returns>
        public static bool AreEqualMatchingNullAndEmpty(string a, string b)
        {
            // Null and "" count as the same value, so AreEqualMatchingNullAndEmpty(null, "") is
            // true.
            if (String.IsNullOrEmpty(a))
            {
                return String.IsNullOrEmpty(b);
            }
            
            if (String.IsNullOrEmpty(b))
            {
                return false;
            }
            
            return a == b;
        }
        
        /// <summary>
        /// Check if two strings are equal, ignoring the case, treating null and empty strings the same.
        /// </summary>
        /// <param name="a">String.</param>
        /// <param name="b">Other string.</param>
        /// <returns>A is equal to b ignoring the case, or both are null or empty.</returns>
        public static bool AreEqualMatchingNullAndEmpty(string a, string b, bool ignoreCase)
        {
            if (String.IsNullOrEmpty(a))
            {
                return String.IsNullOrEmpty(b);
            }
            
            if (String.IsNullOrEmpty(b))
            {
                return false;
            }
            
            // String.Compare(a, b, bool) is culture-sensitive under the current culture, so the
            // result can differ between machines with different cultures.
            return String.Compare(a, b, ignoreCase) == 0;
        }
        
        #endregion
        
        #region Count

        /// <summary>
        /// Count how many times the string part appear in the functial string.
        /// </summary>
        /// <param name="str">Functional string.</param>
        /// <param name="part">String part to count.</param>
        /// <returns>How many times the string part appear in the functial string.</returns>
        public static int Count(ref string str, string part)
        {
            // str is null?
            if (str == null)
            {
                return 0;
            }
            
            int result = 0;
            int start = 0;

            while (true)
            {
                // The search restarts one char after each match, so overlapping matches are
                // counted. Example: "aaa" with part "aa" gives 2. A null part makes IndexOf throw,
                // and an empty part matches at every index, so the count is Length + 1.
                start = str.IndexOf(part, start);

                // none found?
                if (start == -1)
                    return result;

                start++;
                result++;
            }
        }
        
        /// <summary>
        /// Check count how many times char C appear in A.
        /// </summary>
        /// <param name="a">Functional string.</param>
        /// <param name="c">Char to be counted.</param>
        /// <returns>counted chars.</returns>
        public static int CountChars(ref string a, char c)
        {
            if (String.IsNullOrEmpty(a)) return (0);

            int result = 0;
            int pos = 0;

            while (true)
            {
                // pos++ moves past each match so the same char is not found again. The count
                // therefore equals the number of occurrences of c.
                pos = a.IndexOf(c, pos);

                if (pos == -1)
                    return (result);

                pos++;
                result++;
            }
        }

        /// <summary>
        /// Count how many chars of A are any of the chars in the given array.
        /// </summary>
        /// <param name="a">String A.</param>
        /// <param name="chars">List of chars to be counted.</param>
        /// <returns>How many chars of A are present in chars.</returns>
        public static int CountAnyChars(ref string a, char[] chars)
        {
            if (String.IsNullOrEmpty(a)) return (0);

            int result = 0;
            int pos = 0;

            while (true)
            {
                // Each matching position counts once, even when several entries in chars are
                // equal.
                pos = a.IndexOfAny(chars, pos);

                if (pos == -1)
                    return (result);

                pos++;
                result++;
            }
        }

        #endregion
        
        #region Null and Empty
        
        /// <summary>
        /// Converts a null string into an empty one.
        /// </summary>
        /// <param name="value">String to be converted.</param>
        /// <returns>Value itself or an empty string.</returns>
        public static string NullToEmpty(string value)
        {
            if (value == null)
            {
                return String.Empty;
            }
            
            return value;
        }
        
        #endregion

        #region Intern

        /// <summary>
        /// Get the interned instance of this string.
        /// </summary>
        /// <param name="a">String to be interned.</param>
        /// <returns>Intern string, or null if 'a' is null.</returns>
        public static string Intern(string a)
        {
            if (a != null)
            {
                return String.Intern(a);
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Get the interned instance of this string.
        /// </summary>
        /// <param name="a">String to be interned.</param>
        /// <returns>Intern string, or null if 'a' is null.</returns>
        public static string Intern(ref string a)
        {
            if (a != null)
            {
                return String.Intern(a);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Replace all the texts of the list with their interned instances.
        /// </summary>
        /// <param name="a">String list to be interned.</param>
        public static void Intern(this IList<string> a)
        {
            if (a == null)
                return;

            // Count is read once, before the loop. The list is changed only by replacing items in
            // place, never by adding or removing, so the cached count stays valid.
            for (int count = a.Count, i = 0; i < count; i++)
            {
                if (a[i] != null)
                    a[i] = String.Intern(a[i]);
            }
        }

        #endregion

        #region Contains, CompareTo

        /// <summary>
        /// Check if the string a has the string b at the position.
        /// </summary>
        /// <param name="a">The string that must have b at the position.</param>
        /// <param name="b">The string that must be found at position at a.</param>
        /// <param name="posA">Position we're looking for b at a.</param>
        /// <returns>True If string a has string b at position posA, or false when not found or not enough ar space in a.</returns>
        public static bool ContainsAt(ref string a, string b, int posA)
        {
            if (a == null)
            {
                return (b == null);
            }

            if (b == null)
            {
                return false;
            }

            int bLen = b.Length;

            // chck if ok
            if (a.Length - posA < b.Length)
            {
                return false;
            }

            for (int bPos = 0; bPos < bLen; bPos++)
            {
                if (a[bPos + posA] != b[bPos])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Check if the string a has the string b at the position, or after it.
        /// </summary>
        /// <param name="a">The string that must have b at the position.</param>
        /// <param name="b">The string that must be found at position at a.</param>
        /// <param name="posA">Position we're looking for b at a.</param>
        /// <returns>True If string a has string b at position posA or after, or false when not found or not enough space in a.</returns>
        public static bool ContainsAfter(ref string a, string b, int posA)
        {
            if (a == null)
            {
                return (b == null);
            }

            if (b == null)
            {
                return false;
            }

            int bLen = b.Length;

            // chck if ok
            if (a.Length - posA < bLen)
            {
                return false;
            }

            for (int bPos = 0; bPos < bLen; bPos++)
            {
                if (a[bPos + posA] != b[bPos])
                {
                    // On a mismatch bPos is set to -1, so after the loop increment matching
                    // restarts from b[0] at the next posA. This makes the loop a naive substring
                    // search that begins at the original posA.
                    bPos = -1;
                    posA++;

                    // The search stops as soon as the remaining length of a cannot hold b.
                    // Example: a "xxab", b "ab", posA 0 succeeds when posA reaches 2.
                    if (a.Length - posA < bLen)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Check if the string a has the string b at the position.
        /// </summary>
        /// <param name="a">The string that must have b at the position.</param>
        /// <param name="b">The string that must be found at position at a.</param>
        /// <param name="posA">Position we're looking for b at a.</param>
        /// <returns>True If string a has string b at position posA, or false when not found or not enough ar space in a.</returns>
        public static bool Contains(string a, string b, int posA)
        {
            return StringUtils.ContainsAt(ref a, b, posA);
        }

        /// <summary>
        /// Diferente from icomparable, returns -1 if a is null and b is not. General comparation using the current culture settings.
        /// </summary>
        /// <param name="a">The string comparing.</param>
        /// <param name="b">The string is to be.</param>
        /// <returns>e.g.: -1 : î &lt; í; 0 : î == í; 1 î &gt; í.</returns>
        public static int Compare(string a, string b)
        {
            if (a == null)
            {
                if (b == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (b == null)
                {
                    return 1;
                }
                else
                {
                    // String.Compare without options is culture-sensitive, despite null being
                    // placed first here.
                    return String.Compare(a, b);
                }
            }
        }

        /// <summary>
        /// Diferent from icomparable, returns -1 if a is null and b is not. Compares char by char, and numbers found at the same position by their values.
        /// </summary>
        /// <param name="a">The string comparing.</param>
        /// <param name="b">The string is to be.</param>
        /// <param name="ignoreCase">True to ignore case.</param>
        /// <returns>e.g.: -1 : î &lt; í; 0 : î == í; 1 î &gt; í.</returns>
        public static int CompareOrdinal(string a, string b, bool ignoreCase)
        {
            if (a == null)
            {
                if (b == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (b == null)
                {
                    return 1;
                }
            }

            // Two indexes are needed because numeric runs can have different lengths in a and b.
            // Both jump to the end of their own run after an equal number.
            for (int i = 0, j = 0; (i < a.Length || j < b.Length); i++, j++)
            {
                // When a is exhausted first, a is the smaller string, and running out at the same
                // time means equal. Example: "ab" vs "abc" returns -1.
                if (a.Length <= i)
                {
                    if (b.Length > j)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }

                if (b.Length <= j)
                {
                    return 1;
                }

                char achar = a[i];
                char bchar = b[j];

                // find numbers
                if (IsNumberChar(achar))
                {
                    if (!IsNumberChar(bchar))
                        return CopmareChar(achar, bchar, ignoreCase);
                }
                else
                {
                    if (IsNumberChar(bchar))
                        return CopmareChar(achar, bchar, ignoreCase);
                }

                // The run of number chars in a is scanned here. This code is reached both when
                // both chars are number chars and when neither is. In the second case the single
                // non-number char fails TryParse, and the code falls through to the char
                // comparison.
                int j2 = i + 1;

                for (; j2 < a.Length; j2++)
                {
                    if (!IsNumberChar(a[j2]))
                        break;
                }

                double aD;

                // Double.TryParse uses the current culture, so whether ',' or '.' is a decimal or
                // group separator, and whether a run like "1-2" parses, depends on the machine.
                // Runs that fail to parse fall back to comparing the single char.
                if (Double.TryParse(a.Substring(i, j2 - i), out aD))
                {
                    // went here, because we have found a number in 'a[] and 'b[]'
                    int j3 = j + 1;

                    for (; j3 < b.Length; j3++)
                    {
                        if (!IsNumberChar(b[j3]))
                            break;
                    }

                    double bD;

                    // Numbers compare by value. Example: "item9" vs "item10" gives 9 < 10, so the
                    // result is -1, even though '9' > '1'.
                    if (Double.TryParse(b.Substring(j, j3 - j), out bD))
                    {
                        if (aD < bD)
                        {
                            return -1;
                        }
                        else
                        {
                            if (aD > bD)
                            {
                                return 1;
                            }
                            else
                            {
                                // The indexes are set one short of each run's end because the for
                                // loop increments both. When the values are equal but the text
                                // differs, as in "1.0" vs "1", the comparison continues after the
                                // runs.
                                i = j2 - 1; j = j3 - 1;
                                continue;
                            }
                        }
                    }
                }

                if (achar != bchar)
                {
                    int charCmp = CopmareChar(achar, bchar, ignoreCase);

                    if (charCmp != 0)
                        return charCmp;
                }
            }

            return 0;
        }

        /// <summary>
        /// Diferent from icomparable, returns -1 if a is null and b is not. Compares char by char, and numbers found at the same position by their values, considering the case. 
        /// </summary>
        /// <param name="a">String A.</param>
        /// <param name="b">String B, being compared againt A.</param>
        /// <returns>e.g.: -1 : î &lt; í; 0 : î == í; 1 î &gt; í.</returns>
        public static int CompareOrdinal(string a, string b)
        {
            return CompareOrdinal(a, b, false);
        }

        /// <summary>
        /// Diferent from icomparable, returns -1 if a is null and b is not. Compares char by char, and numbers found at the same position by their values, ignoring case. 
        /// </summary>
        /// <param name="a">String A.</param>
        /// <param name="b">String B, being compared againt A.</param>
        /// <returns>e.g.: -1 : î &lt; í; 0 : î == í; 1 î &gt; í.</returns>
        public static int CompareOrdinalIgnoreCase(string a, string b)
        {
            return CompareOrdinal(a, b, true);
        }


        /// <summary>
        /// Digits, ',' '.' and '-' are treated as parts of a number so that signed and decimal
        /// values stay in one run. Char.IsDigit also accepts non-ASCII decimal digits.
        /// </summary>
        public static bool IsNumberChar(char a)
        {
            if (Char.IsDigit(a))
            {
                return true;
            }

            switch (a)
            {
                case ',':
                case '.':
                case '-':
                    {
                        return true;
                    }
            }

            return false;
        }

        private static int CopmareChar(char a, char b, bool ignoreCase)
        {
            if (ignoreCase)
            {
                // Char.ToLower uses the current culture. After lowering, chars are compared by
                // code unit, not by culture order.
                a = Char.ToLower(a);
                b = Char.ToLower(b);
            }

            if (a < b)
            {
                return -1;
            }

            if (a > b)
            {
                return 1;
            }

            return 0;
        }

        #endregion

        /// <summary>
        /// Convert a single string phrase into a collection of type T of elements.
        /// </summary>
        /// <typeparam name="T">Enum that eases the conversion</typeparam>
        /// <param name="text">String to be converted.</param>
        /// <param name="col">Collection that receives the parsed values.</param>
        /// <param name="parseErrors">Tokens that could not be parsed, or null when all tokens were parsed.</param>
        /// <param name="separators">Token separators. Each one of the tokens is a new parse.</param>
        public static void ToCollection<T>(string text, ICollection<T> col, out ICollection<String> parseErrors, params char[] separators)
            where T : struct
        {
            parseErrors = null;
            // A null text throws NullReferenceException here. Empty tokens produced by adjacent
            // separators fail to parse and end up in parseErrors.
            String[] tokens = text.Split(separators);

            foreach (String token in tokens)
            {
                System.Type T_type = typeof(T);

                try
                {
                    // Enum.Parse ignores case and also accepts numeric strings, including numbers
                    // with no defined member. T must be an enum type, otherwise every token fails
                    // and is reported as an error.
                    object Enum = System.Enum.Parse(T_type, token.Trim(), true);
                    col.Add((T)Enum);
                }
                catch
                {
                    if (parseErrors == null)
                    {
                        // parseErrors stays null until the first failure, so callers can test for
                        // null to see whether every token parsed. The error list keeps the
                        // untrimmed token.
                        parseErrors = new List<String>(1);
                    }
                    parseErrors.Add(token);
                    continue;
                }
            }
        }

        #region Compatiblity with .NetCF

        /// <summary>
        /// Checks if the given string (only whitespace chars or empty) is not null and whitespace
        /// </summary>
        /// <param name="str">String to be checked</param>
        /// <returns>True if null, empty, or with whitespace only</returns>
        public static bool IsNullOrWhiteSpace(this string str)
        {
            return String.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// Implements the same as String::TrimEnd but compatible with .Net CF 2. 
        /// 
        /// Removes the given string at the end of the current instance, when the instance ends with it.
        /// If the current instance contains possible trailing whitespaces this should be trimmed previously.
        /// When the stringToTrim occurs several times at the end of the string only the first occurrence is removed (e.g 
        /// TrimEnd("ABBBBB","BB") returns "ABBB").
        /// </summary>
        /// <param name="str">String to be trimmed.</param>
        /// <param name="stringToTrim">The string that should be removed at the end of this object</param>
        /// <returns>A new string with trimmed up ending characters, or the string itself when it does not end with stringToTrim</returns>
        public static String TrimEnd(String str, String stringToTrim)
        {
            // Characters are compared backwards from both ends. Only one trailing occurrence is
            // removed, and both arguments must be non-null.
            int idx = str.Length - 1;
            int idx_stringToTrim = stringToTrim.Length - 1;

            // A str shorter than stringToTrim cannot end with it and is returned unchanged. An
            // empty stringToTrim skips the loop and returns a full-length copy.
            if (idx < idx_stringToTrim)
                return str;

            while (idx_stringToTrim >= 0)
            {
                if (str[idx] != stringToTrim[idx_stringToTrim])
                    return str;

                idx--;
                idx_stringToTrim--;
            }

            return str.Substring(0, idx + 1);
        }

        #endregion

    }
}
