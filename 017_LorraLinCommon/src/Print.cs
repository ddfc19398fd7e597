/*
 * Turns numbers, durations, collections and exceptions into display strings. Byte sizes and bit
 * rates are scaled by powers of 1000 to a unit chosen with an 80% threshold. Durations given as
 * seconds, ticks, TimeSpan or Stopwatch readings are routed through a magnitude ladder from
 * nanoseconds up to hours, with whole days split off as a prefix once a value passes one day.
 * Enumerable printers join items with separators and many of them print null items as "<null>";
 * some print only a window of the sequence or cut it short at a length limit. Exception printers
 * walk InnerException chains, and PluralFormat splices singular or plural words into String.Format
 * output, while short overloads forward to fuller ones with defaults such as precision 2 and ", "
 * separators and the class keeps no mutable state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using LorraLin.Common.Utils;

namespace LorraLin.Common
{
    public static class Print
    {
        #region print computer speed suff

        /// <summary>
        /// A unit is used once the value reaches 80% of it, so the larger unit appears early: 800
        /// bytes is not below 0.8 * 1000, so it prints as "0.80 KBs" rather than "800 Byte".
        /// </summary>
        private const double BYTE_SIZE_MIN = 0.8;
        /// <summary>
        /// Walks the thresholds from smallest to largest and divides the value down to the first
        /// unit it fits. Worked example: 5,000,000 is not below 800,000 but is below 800,000,000,
        /// so it becomes 5 in the MB branch and prints "5.00 MBs" with precision 2.
        /// </summary>
        public static string PrintByteSize(double value, int precision, bool useUnitPlural)
        {
            // Holds a numeric format string, not a separator text: precision 2 gives "N2", meaning
            // group separators and two decimals in the current culture.
            string separator = "N" + precision;
            string suffix;

            // Thresholds compare the absolute value, so a negative size picks the same unit as its
            // positive counterpart while the sign stays in the scaled value.
            double tempValue = Math.Abs(value);
            if (tempValue < BYTE_SIZE_MIN * 1000)
            {
                // Plain bytes ignore the requested precision and always print as whole numbers.
                separator = "N0";
                suffix = " Byte";
            }
            else if (tempValue < BYTE_SIZE_MIN * 1000 * 1000)
            {
                suffix = " KB";
                value *= 1.0 / 1000;
            }
            else if (tempValue < BYTE_SIZE_MIN * 1000 * 1000 * 1000)
            {
                suffix = " MB";
                value *= 1.0 / 1000 / 1000;
            }
            else if (tempValue < BYTE_SIZE_MIN * 1000 * 1000 * 1000 * 1000)
            {
                suffix = " GB";
                value *= 1.0 / 1000 / 1000 / 1000;
            }
            else
            {
                // There is no unit above TB, so anything from 0.8e12 up stays in TB: 5e15 prints
                // as "5,000.00 TBs".
                suffix = " TB";
                value *= 1.0 / 1000 / 1000 / 1000 / 1000;
            }

            string valuestring = value.ToString(separator);
            // The plural test compares text, so only an output of exactly "1" stays singular; that
            // happens in the byte branch with its N0 format or with precision 0, while "1.00 KB"
            // still gets the "s".
            if (useUnitPlural && valuestring != "1")
            {
                suffix += "s";
            }
            return valuestring + suffix;
        }
        /// <summary>
        /// Uses two decimals and plural units.
        /// </summary>
        public static string PrintByteSize(double value) { return PrintByteSize(value, 2); }

        public static string PrintByteSize(double value, int precision) { return PrintByteSize(value, precision, true); }

        /// <summary>
        /// Stopwatch ticks are counted at Stopwatch.Frequency, not at TimeSpan's rate, so the
        /// frequency is passed along with the raw elapsed ticks; a null stopwatch yields a
        /// placeholder instead of an exception.
        /// </summary>
        public static string PrintTime(Stopwatch sw)
        {
            if (sw == null)
            {
                return "<null Stopwatch>";
            }
            return PrintTimeInTicks(sw.ElapsedTicks, Stopwatch.Frequency);
        }

        /// <summary>
        /// sinceTicks is an earlier ElapsedTicks reading of the same stopwatch, so the difference
        /// is the time elapsed since that reading.
        /// </summary>
        public static string PrintTime(Stopwatch sw, long sinceTicks)
        {
            if (sw == null)
            {
                return "<null Stopwatch>";
            }
            return PrintTimeInTicks(sw.ElapsedTicks - sinceTicks, Stopwatch.Frequency);
        }


        /// <summary>
        /// Converts to local time first; DateTime.ToLocalTime treats an Unspecified kind as UTC.
        /// The offset is looked up for that date, so daylight saving is reflected, and it prints as
        /// total hours, e.g. "GMT+5.5" or "GMT-3".
        /// </summary>
        public static string PrintTimeWithTimeZone(DateTime dt, string format)
        {
            dt = dt.ToLocalTime();
            TimeSpan UTCOffset = TimeZoneInfo.Local.GetUtcOffset(dt);
            double hours = UTCOffset.TotalHours;
            // Only the non-negative branch adds "+", because a negative hour count already carries
            // its own minus sign.
            if (hours >= 0) return dt.ToString(format) + " GMT+" + hours; else return dt.ToString(format) + " GMT" + hours;
        }
        /// <summary>
        /// print time in format HH:mm:ss GMT+/-HH
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string PrintTimeWithTimeZoneUpToSeconds(DateTime dt)
        {
            return PrintTimeWithTimeZone(dt, "HH:mm:ss");
        }

        public static string PrintTime(TimeSpan time)
        {
            // TimeSpan ticks run at 10,000,000 per second (100 ns each).
            return PrintTimeInTicks(time.Ticks, 10000000);
        }
        public static string PrintTimeMaxPrecision(TimeSpan time)
        {
            // Uses the variant that drops decimals for whole numbers, keeping two decimals
            // otherwise.
            return PrintTimeInTicksMaxPrecision(time.Ticks, 2, 10000000);
        }

        /// <summary>
        /// Zero and the double.MinValue marker are caught first; any other value is converted to
        /// seconds (1500 ms becomes 1.5) and the seconds printer picks the unit, so 1500 ms prints
        /// as "1.50 s".
        /// </summary>
        public static string PrintTimeInMiliseconds(double val, int precision)
        {
            if (val == 0)
            {
                return "0 ms";
            }
            if (val == Double.MinValue)
            {
                return "?";
            }
            double pow10 = val * 0.001;
            return PrintTimeInSeconds(pow10);
        }

        public static string PrintTimeInMiliseconds(double val)
        {
            return PrintTimeInMiliseconds(val, 2);
        }

        /// <summary>
        /// Picks the unit by magnitude: from 3600 upward hours, from 60 upward minutes, from 1
        /// upward seconds, above 0.001 milliseconds, above 0.000001 microseconds, otherwise
        /// nanoseconds. Worked examples with precision 2: 0.25 gives "250.00 ms", 90 gives "1.50
        /// min", 7200 gives "2.00 hr".
        /// </summary>
        public static string PrintTimeInSeconds(double val, int precision)
        {
            if (val == 0)
            {
                return "0 s";
            }
            else if (Double.IsNaN(val))
            {
                return "NaN";
            }

            double absVal = Math.Abs(val);
            // Builds a composite placeholder such as "{0:N2}", and each branch appends its unit
            // text to it.
            string numberFormat = "{0:N" + precision + "}";
            if (absVal < 60)
            {
                if (absVal >= 1)
                {
                    return String.Format(numberFormat + " s", val);
                }
                else
                {
                    // The bound is exclusive, so exactly 0.001 s goes on to the microsecond branch
                    // and prints as "1,000.00 µs".
                    if (absVal > 0.001)
                    {
                        return String.Format(numberFormat + " ms", val * 1000);
                    }
                    else
                    {
                        if (absVal > 0.000001)
                        {
                            return String.Format(numberFormat + " µs", val * 1000000);
                        }
                        else
                        {
                            return String.Format(numberFormat + " ns", val * 1000000000);
                        }
                    }
                }
            }
            else
            {
                if (absVal < 3600)
                {
                    return String.Format(numberFormat + " min", val * 1 / 60);
                }
                else
                {
                    return String.Format(numberFormat + " hr", val * 1 / 3600);
                }
            }
        }

        public static string PrintTimeInSeconds(double val) { return PrintTimeInSeconds(val, 2); }

        /// <summary>
        /// Same unit ladder as the double overload but without a precision parameter: results are
        /// concatenated with decimal's own ToString, so the digits shown follow the decimal's scale
        /// rather than a fixed number of decimals.
        /// </summary>
        public static string PrintTimeInSeconds(decimal val)
        {
            if (val == 0)
            {
                return "0 s";
            }

            decimal absVal = Math.Abs(val);
            if (absVal < 60)
            {
                if (absVal >= 1)
                {
                    return val + " s";
                }
                else
                {
                    if (absVal > 0.001M)
                    {
                        return val * 1000 + " ms";
                    }
                    else
                    {
                        if (absVal > 0.000001M)
                        {
                            return val * 1000000 + " µs";
                        }
                        else
                        {
                            return val * 1000000000 + " ns";
                        }
                    }
                }
            }
            else
            {
                if (absVal < 3600)
                {
                    return (val / 60) + " min";
                }
                else
                {
                    return (val / 3600) + " hr";
                }
            }
        }

        /// <summary>
        /// Same unit ladder as PrintTimeInTicks, but a scaled value that is a whole number prints
        /// without decimals: three seconds of ticks gives "3 s", while 1.5 seconds gives "1.50 s".
        /// </summary>
        public static string PrintTimeInTicksMaxPrecision(long val, int precision, long ticksPerSecond)
        {
            // Int64.MinValue is the invalid marker; it also has to be handled before Math.Abs,
            // which throws an OverflowException for that value.
            if (val == Int64.MinValue)
            {
                return "<invalid>";
            }
            if (val == 0)
            {
                return "0 s";
            }

            long absVal = Math.Abs(val);

            double time;
            double timeI;
            string numberFormat = "N" + precision;

            long oneMinute = ticksPerSecond * 60;
            if (absVal < oneMinute)
            {
                if (absVal >= ticksPerSecond)
                {
                    // The value is computed both raw and rounded; when the two are equal the count
                    // is integral and printed with double's default formatting, which has no
                    // decimals or group separators.
                    time = (double)val / (double)ticksPerSecond;
                    timeI = Math.Round((double)val / (double)ticksPerSecond);
                    if (time == timeI)
                    {
                        return timeI + " s";
                    }
                    else
                    {
                        return time.ToString(numberFormat) + " s";
                    }
                }
                else
                {
                    // Thresholds use integer division of ticksPerSecond. With TimeSpan ticks
                    // (10,000,000 per second) one millisecond is 10,000 ticks and one microsecond
                    // is 10 ticks, so a value of 5 ticks reaches the nanosecond branch: 5 / 0.01
                    // gives "500 ns".
                    if (absVal >= (ticksPerSecond / 1000))
                    {
                        time = ((double)val / ((double)ticksPerSecond / 1000.0));
                        timeI = Math.Round((double)val / ((double)ticksPerSecond / 1000.0));
                        if (time == timeI)
                        {
                            return timeI + " ms";
                        }
                        else
                        {
                            return time.ToString(numberFormat) + " ms";
                        }
                    }
                    else
                    {
                        // If ticksPerSecond is below 1,000,000 this threshold is 0, so every value
                        // below a millisecond lands in the microsecond branch.
                        if (absVal >= ticksPerSecond / 1000000)
                        {
                            time = ((double)val / ((double)ticksPerSecond / 1000000.0));
                            timeI = Math.Round((double)val / ((double)ticksPerSecond / 1000000.0));
                            if (time == timeI)
                            {
                                return timeI + " µs";
                            }
                            else
                            {
                                return time.ToString(numberFormat) + " µs";
                            }
                        }
                        else
                        {
                            time = ((double)val / ((double)ticksPerSecond / 1000000000.0));
                            timeI = Math.Round((double)val / ((double)ticksPerSecond / 1000000000.0));
                            if (time == timeI)
                            {
                                return timeI + " ns";
                            }
                            else
                            {
                                return time.ToString(numberFormat) + " ns";
                            }
                        }
                    }
                }
            }
            else
            {
                // From one minute upward, whole days are peeled off into a prefix holding the day
                // count and the lowercased Days resource text, and the remainder is printed in
                // minutes or hours.
                string timeString = "";

                long oneHour = ticksPerSecond * 3600;
                long oneDay = oneHour * 24;

                // The test is strict, so exactly one day prints as "24 hr" without a day prefix.
                if (absVal > oneDay)
                {
                    // Long division truncates toward zero, so for negative durations both the day
                    // count and the remainder keep the minus sign.
                    long days = val / oneDay;
                    val -= (long)(oneDay * days);
                    timeString = days + " " + LorraLin.Common.Properties.Resources.Days.ToLower() + " ";
                }
                // The choice between minutes and hours uses the original absolute value, not the
                // remainder: one day and 30 minutes prints the day prefix followed by "0.50 hr".
                if (absVal < oneHour)
                {
                    time = val * (1.0 / oneMinute);
                    timeI = Math.Round(val * (1.0 / oneMinute));
                    if (time == timeI)
                    {
                        return timeString + timeI + " min";
                    }
                    else
                    {
                        return timeString + time.ToString(numberFormat) + " min";
                    }
                }
                else
                {
                    time = val * (1.0 / oneHour);
                    timeI = Math.Round(val * (1.0 / oneHour));
                    if (time == timeI)
                    {
                        return timeString + timeI + " hr";
                    }
                    else
                    {
                        return timeString + time.ToString(numberFormat) + " hr";
                    }
                }
            }
        }

        /// <summary>
        /// Same unit selection as the max-precision variant, but every result uses the
        /// N&lt;precision&gt; format, so three seconds prints as "3.00 s".
        /// </summary>
        public static string PrintTimeInTicks(long val, int precision, long ticksPerSecond)
        {
            // Int64.MinValue is returned as "<invalid>" before Math.Abs, which would throw an
            // OverflowException for it.
            if (val == Int64.MinValue)
            {
                return "<invalid>";
            }
            if (val == 0)
            {
                return "0 s";
            }

            double tempValue;
            long absVal = Math.Abs(val);
            string numberFormat = "N" + precision;

            if (absVal < ticksPerSecond * 60)
            {
                if (absVal >= ticksPerSecond)
                {
                    tempValue = (double)val / (double)ticksPerSecond;
                    return tempValue.ToString(numberFormat) + " s";
                }
                else
                {
                    if (absVal >= (ticksPerSecond / 1000))
                    {
                        // Divides by ticks per millisecond as a double, so with 10,000,000 ticks
                        // per second a value of 25,000 ticks gives "2.50 ms".
                        tempValue = val / ((double)ticksPerSecond / 1000);
                        return tempValue.ToString(numberFormat) + " ms";
                    }
                    else
                    {
                        if (absVal >= ticksPerSecond / 1000000)
                        {
                            tempValue = val / ((double)ticksPerSecond / 1000000);
                            return tempValue.ToString(numberFormat) + " µs";
                        }
                        else
                        {
                            // Below one microsecond the ticks are converted to nanoseconds; with
                            // TimeSpan ticks every tick is 100 ns.
                            tempValue = val / ((double)ticksPerSecond / 1000000000);
                            return tempValue.ToString(numberFormat) + " ns";
                        }
                    }
                }
            }
            else
            {
                string timeString = "";

                long oneHour = ticksPerSecond * 3600;
                long oneDay = oneHour * 24;

                // Same day split as the max-precision variant: only values strictly above one day
                // get a prefix, and the remainder keeps the sign of the input.
                if (absVal > oneDay)
                {
                    long days = val / oneDay;
                    val -= (long)(oneDay * days);
                    timeString = days + " " + LorraLin.Common.Properties.Resources.Days.ToLower() + " ";
                }

                // The unit is chosen from the full absolute value, so a remainder under one hour
                // after a day was split off still prints in hours.
                if (absVal < oneHour)
                {
                    tempValue = val * (1.0 / (ticksPerSecond * 60));
                    return timeString + tempValue.ToString(numberFormat) + " min";
                }
                else
                {
                    tempValue = val * (1.0 / oneHour);
                    return timeString + tempValue.ToString(numberFormat) + " hr";
                }
            }
        }

        public static string PrintTimeInTicks(long val, long ticksPerSecond)
        {
            return PrintTimeInTicks(val, 2, ticksPerSecond);
        }

        /// <summary>
        /// Interprets the value as Stopwatch ticks, which are converted with Stopwatch.Frequency.
        /// </summary>
        public static string PrintStopwatchTimeInTicks(long val)
        {
            return PrintTimeInTicks(val, Stopwatch.Frequency);
        }

        /// <summary>
        /// Reads ElapsedTicks directly from the stopwatch passed in.
        /// </summary>
        public static string PrintStopwatchTimeInTicks(Stopwatch sw)
        {
            return PrintStopwatchTimeInTicks(sw.ElapsedTicks);
        }

        /// <summary>
        /// DateTime and TimeSpan ticks share TimeSpan.TicksPerSecond, so differences of
        /// DateTime.Ticks values can be printed here.
        /// </summary>
        public static string PrintDateTimeInTicks(long val)
        {
            return PrintTimeInTicks(val, TimeSpan.TicksPerSecond);
        }

        #endregion Printing strings

        /// <summary>
        /// Prefixes each item with its 1-based position and numberSufix, e.g. "1: a, 2: b" with the
        /// defaults; a null item still uses up a number but adds no text of its own.
        /// </summary>
        public static string PrintNumberedEnumerable(IEnumerable e, string separator, string numberSufix)
        {
            if (e == null)
            {
                return "<null enum>";
            }
            StringBuilder sb = new StringBuilder();
            int pos = 1;
            foreach (object o in e)
            {
                // Whether a separator goes first depends on the builder being non-empty; since the
                // number is always appended, this acts as "not the first item".
                if (sb.Length != 0)
                {
                    sb.Append(separator);
                }
                sb.Append(pos++);
                sb.Append(numberSufix);
                sb.Append(o);
            }
            return sb.ToString();
        }

        public static string PrintNumberedEnumerable(IEnumerable e)
        {
            return PrintNumberedEnumerable(e, ", ", ": ");
        }

        /// <summary>
        /// The length limit is soft: it is checked before each item, so the item that crosses the
        /// limit is printed in full and "..." follows only if more items remain. With a limit of 5
        /// and items "abc", "defg", "h" and separator ",", the result is "abc,defg...".
        /// </summary>
        public static string PrintEnumerable(IEnumerable e, string separator, int maxStringLen)
        {
            if (e == null)
            {
                return "<null enum>";
            }
            var sb = new StringBuilder();
            foreach (var o in e)
            {
                if (sb.Length >= maxStringLen)
                {
                    sb.Append("...");
                    return sb.ToString();
                }
                // The separator depends on the builder length, so items printed so far as empty
                // text do not cause a separator before the next item.
                if (sb.Length != 0)
                {
                    sb.Append(separator);
                }
                if (o != null)
                {
                    sb.Append(o);
                }
                else
                {
                    sb.Append("<null>");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Extension form with no length limit.
        /// </summary>
        public static string PrintEnumerable(this IEnumerable e, string separator)
        {
            return PrintEnumerable(e, separator, int.MaxValue);
        }


        /// <summary>
        /// Skips the first start items, then prints up to length items. The length check comes
        /// after an item is appended, so a length of zero or less still prints one item when any
        /// remain after skipping.
        /// </summary>
        public static string PrintEnumerable(IEnumerable e, string separator, int start, int length)
        {
            var sb = new StringBuilder();
            foreach (var o in e)
            {
                if (start > 0)
                {
                    start--;
                    continue;
                }
                if (sb.Length != 0)
                {
                    sb.Append(separator);
                }
                if (o != null)
                {
                    sb.Append(o.ToString());
                }
                else
                {
                    sb.Append("<null>");
                }
                length--;
                if (length <= 0)
                {
                    break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Char-separator extension with the same null handling as the string versions and no
        /// limit.
        /// </summary>
        public static string PrintEnumerable(this IEnumerable e, char separator)
        {
            var sb = new StringBuilder();
            foreach (var o in e)
            {
                if (sb.Length != 0)
                {
                    sb.Append(separator);
                }
                if (o != null)
                {
                    sb.Append(o.ToString());
                }
                else
                {
                    sb.Append("<null>");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The callback formats each non-null item; null items become "&lt;null&gt;" without
        /// calling it. For a value-type T the null check never matches, so every item goes through
        /// the callback.
        /// </summary>
        public static string PrintEnumerable<T>(this IEnumerable<T> e, string separator, Utils.RetDeleg<string, T> callback)
        {
            var sb = new StringBuilder();
            foreach (var o in e)
            {
                if (sb.Length != 0)
                {
                    sb.Append(separator);
                }
                if (o != null)
                {
                    sb.Append(callback(o));
                }
                else
                {
                    sb.Append("<null>");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Non-generic form: the callback receives each non-null item as an object.
        /// </summary>
        public static string PrintEnumerable(IEnumerable e, string separator, Utils.RetDeleg<string, object> callback)
        {
            var sb = new StringBuilder();
            foreach (var o in e)
            {
                if (sb.Length != 0)
                {
                    sb.Append(separator);
                }
                if (o != null)
                {
                    sb.Append(callback(o));
                }
                else
                {
                    sb.Append("<null>");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Joins with separator but uses lastSeparator before the final item, e.g. {"a","b","c"}
        /// with ", " and " and " gives "a, b and c". Items must be non-null because ToString is
        /// called on them directly.
        /// </summary>
        public static string PrintEnumerable(this IEnumerable e, string separator, string lastSeparator)
        {
            IEnumerator ien = e.GetEnumerator();
            var hasNext = ien.MoveNext();
            if (!hasNext)
            {
                return "";
            }
            var sb = new StringBuilder();
            sb.Append(ien.Current.ToString());
            hasNext = ien.MoveNext();
            if (!hasNext)
            {
                return sb.ToString();
            }
            // Each item's text is read before advancing, so the result of MoveNext tells whether
            // that item is the last one and which separator goes in front of it.
            do
            {
                var str = ien.Current.ToString();
                hasNext = ien.MoveNext();
                sb.Append(hasNext ? separator : lastSeparator);
                sb.Append(str);
            } while (hasNext);
            return sb.ToString();
        }

        public static string PrintDataRow(DataRow row)
        {
            return PrintDataRow(row, ", ");
        }
        /// <summary>
        /// Joins the row's ItemArray values; DBNull values print as empty text, and because the
        /// separator depends on builder length, leading empty values add no separators.
        /// </summary>
        public static string PrintDataRow(DataRow row, string separator)
        {
            var sb = new StringBuilder();
            object[] items = row.ItemArray;
            for (int i = 0; i < items.Length; i++)
            {
                if (sb.Length != 0)
                {
                    sb.Append(separator);
                }
                sb.Append(items[i]);
            }
            return sb.ToString();
        }
        #region net speed suff

        /// <summary>
        /// Same 80% threshold ladder as PrintByteSize, scaled by 1000 per step. There is no
        /// absolute value, so negative input always stays in the bps branch, and every result uses
        /// the N&lt;precision&gt; format: 1,500,000 prints as "1.50 mbps".
        /// </summary>
        public static string PrintBitsPerSecondSpeed(double value, int precision)
        {
            string separator = "N" + precision;
            string suffix;

            if (value < BYTE_SIZE_MIN * 1000)
            {
                suffix = " bps";
            }
            else if (value < BYTE_SIZE_MIN * 1000 * 1000)
            {
                suffix = " kbps";
                value *= 1.0 / 1000;
            }
            else if (value < BYTE_SIZE_MIN * 1000 * 1000 * 1000)
            {
                suffix = " mbps";
                value *= 1.0 / 1000 / 1000;
            }
            else if (value < BYTE_SIZE_MIN * 1000 * 1000 * 1000 * 1000)
            {
                suffix = " gbps";
                value *= 1.0 / 1000 / 1000 / 1000;
            }
            else
            {
                suffix = " tbbs";
                value *= 1.0 / 1000 / 1000 / 1000 / 1000;
            }

            return value.ToString(separator) + suffix;
        }
        #endregion

        /// <summary>
        /// Flattens each inner exception's chain into one SeparatorStringBuilder created with ";
        /// ", in the order of InnerExceptions.
        /// </summary>
        public static string PrintExceptionMessage(AggregateException ex)
        {
            if (ex == null)
            {
                return "<null Exception>";
            }
            var sb = new SeparatorStringBuilder(";  ");
            foreach (var inner in ex.InnerExceptions)
            {
                PrintExceptionMessage(sb, inner);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Without an inner exception the message is returned as is; otherwise the inner chain is
        /// written first and the outer message last.
        /// </summary>
        public static string PrintExceptionMessage(Exception ex)
        {
            if (ex == null)
            {
                return "<null Exception>";
            }
            var inner = ex.InnerException;
            if (inner == null)
            {
                return ex.Message;
            }
            var sb = new SeparatorStringBuilder(";  ");
            PrintExceptionMessage(sb, inner);
            sb.Append(ex.Message);
            return sb.ToString();
        }

        /// <summary>
        /// Recurses to the innermost exception before appending, so messages come out innermost
        /// first: A wrapping B wrapping C yields C, then B, then A.
        /// </summary>
        public static void PrintExceptionMessage(SeparatorStringBuilder sb, Exception ex)
        {
            if (ex == null)
            {
                sb.Append("<null Exception>");
                return;
            }
            var inner = ex.InnerException;
            if (inner != null)
            {
                PrintExceptionMessage(sb, inner);
            }
            sb.Append(ex.Message);
        }

        /// <summary>
        /// For each exception in the array, its inner chain is written innermost first, followed by
        /// its own message; a null array appends a placeholder instead.
        /// </summary>
        public static void PrintExceptionsMessage(SeparatorStringBuilder sb, params Exception[] exs)
        {
            if (exs == null)
            {
                sb.Append("<null Exceptions>");
                return;
            }
            foreach (var ex in exs)
            {
                var inner = ex.InnerException;
                if (inner != null)
                {
                    PrintExceptionMessage(sb, inner);
                }
                sb.Append(ex.Message);
            }
        }

        public static string PrintExceptionsMessage(params Exception[] exs)
        {
            var sb = new SeparatorStringBuilder(exs.Length * 64);
            PrintExceptionsMessage(sb, exs);
            return sb.ToString();
        }

        /// <summary>
        /// Builds "Message (FullTypeName)", then each inner message numbered from #1 for the direct
        /// inner exception, then ". Outer ex:" or ":" and the outer stack trace, then each inner
        /// stack trace on its own line with the same numbering. Exceptions that were never thrown
        /// have a null StackTrace, which adds no text.
        /// </summary>
        public static string PrintException(this Exception ex)
        {
            if (ex == null)
            {
                return "<null Exception>";
            }
            // Print top exception without newline
            var sb = new StringBuilder(ex.Message.Length);
            sb.AppendFormat("{0} ({1})", ex.Message, ex.GetType().FullName);
            // then print inner exceptions
            int c = 1;
            var inner = ex.InnerException;
            while (inner != null)
            {
                sb.AppendFormat(". Inner ex [#{2}]: {0} ({1})", inner.Message, inner.GetType().FullName, c);
                inner = inner.InnerException;
                c++;
            }
            // c is still 1 only when there were no inner exceptions.
            if (c != 1)
            {
                sb.AppendFormat(". Outer ex:");
            }
            else
            {
                sb.Append(":");
            }
            sb.Append(ex.StackTrace);
            // then append inner exceptions stackTrace
            c = 1;
            inner = ex.InnerException;
            while (inner != null)
            {
                sb.AppendFormat(Environment.NewLine + "Inner ex [#{0}]: {1}", c, inner.StackTrace);
                inner = inner.InnerException;
                c++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes separators only between items and never checks the builder's existing content, so
        /// it can append a list to text that is already there; null items become "&lt;null&gt;".
        /// </summary>
        public static void PrintEnumerable<T>(this StringBuilder sb, IEnumerable<T> e, string separator)
        {
            IEnumerator<T> ien = e.GetEnumerator();
            bool hasNext = ien.MoveNext();
            if (!hasNext)
            {
                return;
            }
            var o = ien.Current;
            if (o != null)
            {
                sb.Append(o);
            }
            else
            {
                sb.Append("<null>");
            }
            hasNext = ien.MoveNext();
            while (hasNext)
            {
                sb.Append(separator);
                o = ien.Current;
                if (o != null)
                {
                    sb.Append(o);
                }
                else
                {
                    sb.Append("<null>");
                }
                hasNext = ien.MoveNext();
            }
        }

        /// <summary>
        /// The separator test looks at the builder's length, so if the builder already holds text a
        /// separator is also written before the first item.
        /// </summary>
        public static void PrintEnumerable<T>(StringBuilder sb, IEnumerable<T> e, char separator)
        {
            foreach (var o in e)
            {
                if (sb.Length != 0)
                {
                    sb.Append(separator);
                }
                if (o != null)
                {
                    sb.Append(o);
                }
                else
                {
                    sb.Append("<null>");
                }
            }
        }

        public static void PrintEnumerable<T>(StringBuilder sb, IEnumerable<T> e, string separator,
                                              Utils.RetDeleg<string, T> callback)
        {
            // Avoid one check in each loop for empty separator
            var first = true;
            foreach (var o in e)
            {
                if (!first)
                {
                    sb.Append(separator);
                }
                first = false;
                if (o != null)
                {
                    sb.Append(callback(o));
                }
                else
                {
                    sb.Append("<null>");
                }
            }
        }
        /// <summary>
        /// Formats each item through AppendFormat with itself as argument {0}: format "[{0}]" and
        /// separator "," turn {a, b} into "[a],[b]". Separators go only between items, whatever the
        /// builder already holds.
        /// </summary>
        public static void PrintEnumerableFormat(StringBuilder sb, IEnumerable e, string format, string separator)
        {
            var first = true;
            foreach (var o in e)
            {
                if (!first)
                {
                    sb.Append(separator);
                }
                else
                {
                    first = false;
                }
                sb.AppendFormat(format, o);
            }
        }

        /// <summary>
        /// The capacity is just a starting size; the builder grows as needed.
        /// </summary>
        public static string PrintEnumerableFormat(this IEnumerable e, string format, string separator)
        {
            var sb = new StringBuilder(format.Length + separator.Length);
            PrintEnumerableFormat(sb, e, format, separator);
            return sb.ToString();
        }

        /// <summary>
        /// Chosen over the IEnumerable overload for ICollection arguments and sizes its builder
        /// from the item count.
        /// </summary>
        public static string PrintEnumerableFormat(ICollection a, string format, string separator)
        {
            var sb = new StringBuilder((format.Length + separator.Length) * a.Count);
            PrintEnumerableFormat(sb, a, format, separator);
            return sb.ToString();
        }

        /// <summary>
        /// Prints col[start] through col[start + count - 1] by index, so the caller must keep that
        /// range inside the list; count is turned into an exclusive end index.
        /// </summary>
        public static string PrintEnumerableFormat(IList col, string format, string separator, int start, int count)
        {
            var sb = new StringBuilder(separator.Length);
            count += start;
            for (int i = start; i < count; i++)
            {
                if (sb.Length != 0)
                {
                    sb.Append(separator);
                }
                sb.AppendFormat(format, col[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Extension form for any sequence: items are read in order instead of indexed. With start
        /// 2, count 2, format "{0}" and ", ", the sequence {a, b, c, d} gives "c, d"; it returns ""
        /// if the sequence has no item at index start or if count is zero or less.
        /// </summary>
        public static string PrintEnumerableFormat(this IEnumerable col, string format, string separator, int start, int count)
        {
            var sb = new StringBuilder(separator.Length);
            IEnumerator ie = col.GetEnumerator();
            // Find start
            for (int i = 0; i <= start; i++)
            {
                // The loop advances start + 1 times, so Current ends on the item with zero-based
                // index start.
                bool next = ie.MoveNext();
                if (!next)
                {
                    return "";
                }
            }
            if (count <= 0)
            {
                return "";
            }
            sb.AppendFormat(format, ie.Current);
            // count - 1 extra items are read after the first, so up to count items are printed.
            for (int i = 0; i < count - 1; i++)
            {
                bool next = ie.MoveNext();
                if (!next)
                {
                    break;
                }
                sb.Append(separator);
                sb.AppendFormat(format, ie.Current);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Unlike the PrintEnumerable variant with lastSeparator, this one appends lastSeparator
        /// after the final item as a terminator: {1, 2, 3} with "{0}", ", " and "." gives "1, 2,
        /// 3.".
        /// </summary>
        public static string PrintEnumerableFormat(IEnumerable e, string format, string separator, string lastSeparator)
        {
            var sb = new StringBuilder(separator.Length + lastSeparator.Length);
            IEnumerator ien = e.GetEnumerator();
            bool hasNext = ien.MoveNext();
            if (!hasNext)
            {
                return "";
            }
            while (true)
            {
                var o = ien.Current;
                sb.AppendFormat(format, o);
                hasNext = ien.MoveNext();
                if (!hasNext)
                {
                    sb.Append(lastSeparator);
                    break;
                }
                sb.Append(separator);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same behaviour as the IEnumerable version; overload resolution picks it for ICollection
        /// arguments.
        /// </summary>
        public static string PrintEnumerableFormat(ICollection e, string format, string separator, string lastSeparator)
        {
            var sb = new StringBuilder(separator.Length + lastSeparator.Length);
            IEnumerator ien = e.GetEnumerator();
            bool hasNext = ien.MoveNext();
            if (!hasNext)
            {
                return "";
            }
            while (true)
            {
                var o = ien.Current;
                sb.AppendFormat(format, o);
                hasNext = ien.MoveNext();
                if (!hasNext)
                {
                    sb.Append(lastSeparator);
                    break;
                }
                sb.Append(separator);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Produce strings for several enumerables and each string has a similar count of items from each 
        /// input list, e.g. for innerSeparator = "," , outerSeparator = "|", emptyPlaceholder = "*" 
        /// and enumerables = {"a", "b", "c", "1", "2", "d"}, {"A", "B", "C", "D"} produces
        /// "a , A | b , B | c , C | 1 , D | 2 , * | d , * | * , *"
        /// </summary>
        /// <param name="innerSeparator"></param>
        /// <param name="outerSeparator"></param>
        /// <param name="emptyPlaceholder"></param>
        /// <param name="enumerables"></param>
        /// <returns></returns>
        public static string PrintInterleavedEnumerable(string innerSeparator, string outerSeparator,
                                                        string emptyPlaceholder, params IEnumerable[] enumerables)
        {
            // Each round advances every enumerator once, writes the current items joined by
            // innerSeparator with emptyPlaceholder for finished ones, and puts outerSeparator
            // between rounds. The loop stops only after a round in which all enumerators have
            // ended, and that round's placeholders are already written, which is why the example
            // ends with "* , *".
            var sb = new StringBuilder();

            // All enumerators are created up front so the inputs advance in lockstep; with no
            // inputs the first round writes nothing and the result is "".
            IEnumerator[] ens = new IEnumerator[enumerables.Length];
            for (int i = 0; i < enumerables.Length; i++)
            {
                ens[i] = enumerables[i].GetEnumerator();
            }
            while (true)
            {
                bool nonEnded = false;
                if (sb.Length != 0)
                {
                    sb.Append(outerSeparator);
                }
                for (int i = 0; i < ens.Length; i++)
                {
                    bool hasNext = ens[i].MoveNext();
                    if (i != 0)
                    {
                        sb.Append(innerSeparator);
                    }
                    if (hasNext)
                    {
                        var o = ens[i].Current;
                        // Items must be non-null, since ToString is called on each one directly.
                        sb.Append(o.ToString());
                        nonEnded = true;
                    }
                    else
                    {
                        sb.Append(emptyPlaceholder);
                    }
                }
                if (!nonEnded)
                {
                    break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Follows only one level of InnerException. If either message is null the other is
        /// returned alone, otherwise both are joined with " Inner ex.: ".
        /// </summary>
        public static string PrintExceptionMessage(Exception ex, bool printInnerException)
        {
            if (!printInnerException || ex.InnerException == null)
            {
                return ex.Message;
            }
            // Else.
            if (ex.Message == null)
            {
                return ex.InnerException.Message;
            }
            if (ex.InnerException.Message == null)
            {
                return ex.Message;
            }
            return ex.Message + " Inner ex.: " + ex.InnerException.Message;
        }

        /// <summary>
        /// Closing character that ends the plural text inside a PLURAL marker.
        /// </summary>
        private static readonly char[] PLURAL_FORMAT_END_CHARDS = new char[] { '}' };

        /// <summary>
        /// Format string using the specified args, and replaces plural 
        /// forms overruling the standard formatting. 
        /// </summary>
        /// <remarks>
        /// Plural has the form of: {PLURAL:&lt;argIndex&gt;:&lt;singularString&gt;:&lt;pluralString&gt;}
        /// where singularString is used if the value in the args[argIndex] is 1, while pluralString 
        /// otherwise.
        /// </remarks>
        /// <example>
        /// <code>
        /// Print.PluralFormat("{0:N2} {PLURAL:0:item:items} left and {PLURAL:2:this:these} are still running!", 0.2, 1, 2);
        /// Prints 
        /// "0.20 items left and these are still running!"
        ///  
        /// </code>
        /// </example>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string PluralFormat(string format, params object[] args)
        {
            // Walks the format from marker to marker. Plain text between markers is passed to
            // AppendFormat with the full args array, so ordinary placeholders still use the
            // original indexes; each marker is replaced by its singular or plural text. In the
            // example, "{0:N2} " becomes "0.20 ", and arg 0 (0.2) converts to 0, so "items" is
            // chosen.
            var sb = new StringBuilder();
            var formatIndex = 0;
            while (true)
            {
                var indexOfStartPlural = format.IndexOf("{PLURAL:", formatIndex);
                if (indexOfStartPlural == -1)
                {
                    break;
                }
                // Empty segments are skipped so nothing is formatted between back-to-back markers
                // or at the start.
                if (indexOfStartPlural > formatIndex)
                {
                    sb.AppendFormat(format.Substring(formatIndex, indexOfStartPlural - formatIndex), args);
                }
                // Move to the arg Index <int>:
                indexOfStartPlural += "{PLURAL:".Length;
                // The first colon after "{PLURAL:" ends the argument index, so the index text must
                // contain no colon.
                var indexOfSubstarter = format.IndexOf(':', indexOfStartPlural);
                if (indexOfSubstarter == -1)
                {
                    throw new FormatException("Error in LorraLin.Common.Utils.Print.PluralFormat: Could not find arg index.");
                }
                var argIndexString = format.Substring(indexOfStartPlural,
                    indexOfSubstarter - indexOfStartPlural);
                int argIndex;
                if (!int.TryParse(argIndexString, out argIndex))
                {
                    throw new FormatException(
                        "Error in LorraLin.Common.Utils.Print.PluralFormat: Could not parse arg index (" +
                        argIndexString + ").");
                }
                if (args.Length <= argIndex)
                {
                    throw new FormatException(
                        "Error in LorraLin.Common.Utils.Print.PluralFormat: Could not argument {" + argIndex + "}. Only " +
                        args.Length + " argument(s) where provided.");
                }
                int argCount;
                try
                {
                    // Convert.ToInt32 rounds doubles to the nearest integer (1.4 gives 1, choosing
                    // the singular) and returns 0 for null, which chooses the plural; values it
                    // can't convert are wrapped in an ApplicationException.
                    argCount = Convert.ToInt32(args[argIndex]);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(
                        "Plural format argument #" + argIndex + " can't be converted to an int. Value: " + args[argIndex],
                        ex);
                }
                indexOfSubstarter++;
                // The next colon ends the singular text, so the singular text can't contain a
                // colon.
                indexOfStartPlural = format.IndexOf(':', indexOfSubstarter);
                if (indexOfStartPlural == -1)
                {
                    throw new FormatException("Error in LorraLin.Common.Utils.Print.PluralFormat: Could not find singular string.");
                }
                // Still work on singular string.
                if (argCount == 1)
                {
                    // Append singular
                    var singularStr = format.Substring(indexOfSubstarter, indexOfStartPlural - indexOfSubstarter);
                    sb.Append(singularStr);
                }
                indexOfStartPlural++;
                // Only '}' ends the plural text, so the plural text may contain colons but not a
                // closing brace.
                indexOfSubstarter = format.IndexOfAny(PLURAL_FORMAT_END_CHARDS, indexOfStartPlural);
                if (indexOfSubstarter == -1)
                {
                    throw new FormatException("Error in LorraLin.Common.Utils.Print.PluralFormat: Could not find plural string.");
                }

                // We need to append plural string or singular string.
                if (argCount != 1)
                {
                    // Append plural string
                    var pluralStr = format.Substring(indexOfStartPlural, indexOfSubstarter - indexOfStartPlural);
                    sb.Append(pluralStr);
                }

                // Processing resumes just past the closing brace of the marker.
                formatIndex = indexOfSubstarter + 1;
            }
            // Formats whatever follows the last marker; a format without markers goes through here
            // whole, and an empty format yields "".
            if (formatIndex < format.Length)
            {
                sb.AppendFormat(format.Substring(formatIndex), args);
            }
            return sb.ToString();
        }

        public static char AsYN(bool value)
        {
            return value ? 'Y' : 'N';
        }
        public static string AsYNString(bool value)
        {
            return value ? "Y" : "N";
        }

        /// <summary>
        /// Returns the short type name without namespace, e.g. "List`1" for a List&lt;int&gt;; null
        /// gives "&lt;null&gt;".
        /// </summary>
        public static string PrintTypeName(object obj)
        {
            if (obj == null)
            {
                return "<null>";
            }
            return obj.GetType().Name;
        }
    }
}
