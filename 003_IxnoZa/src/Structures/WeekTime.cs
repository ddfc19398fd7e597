/*
 * Holds a point in the weekly cycle as a weekday plus a time of day, kept in a DateTime whose date
 * part comparisons ignore. Parse reads a day token, handed to Util.WorkDays.ConvertToDayOfWeek,
 * then an optional H:M:S token. Ordering checks the weekday first, then TimeOfDay, so Sunday sorts
 * before Monday because DayOfWeek numbers Sunday as 0. A DateTime can be compared against a
 * WeekTime directly, and its weekday comes from its own date.
 */
using System;

namespace IxnoZa.Structures
{
    public struct WeekTime
    {
        System.DayOfWeek dayOfWeek;
        /// <summary>
        /// Comparisons, equality and hashing use only this value's TimeOfDay, so the stored date
        /// never affects them.
        /// </summary>
        DateTime time;



        public WeekTime(DayOfWeek dayOfWeek, int hour, int minute, int second)
            : this(dayOfWeek, new DateTime(1, 1, 1, hour, minute, second))
        {
        }


        public WeekTime(DayOfWeek dayOfWeek, DateTime dayTime)
        {
            this.dayOfWeek = dayOfWeek;
            this.time = dayTime;
        }

        /// <summary>
        /// The weekday comes from the date itself, so a DateTime that falls on a Wednesday at 14:30
        /// gives Wednesday 14:30.
        /// </summary>
        public WeekTime(DateTime dateTime)
        {
            this.dayOfWeek = dateTime.DayOfWeek;
            this.time = dateTime;
        }

        public DayOfWeek WeekDay
        {
            get
            {
                return dayOfWeek;
            }
            set
            {
                dayOfWeek = value;
            }
        }

        public DateTime Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
            }
        }


        public static WeekTime Parse(string weekTimeString)
        {
            var retVal = new WeekTime();
            // Splitting on single spaces turns repeated inner spaces into empty tokens, so
            // splits[1] would then be empty and int.Parse below fails.
            var splits = weekTimeString.Trim().Split(" ".ToCharArray());
            try
            {
                retVal.WeekDay = Util.WorkDays.ConvertToDayOfWeek(splits[0]);
                if (splits.Length >= 2)
                {
                    // The time token needs all three parts: "08:30" has no timeSplits[2], and the
                    // resulting exception is rewrapped below.
                    var timeSplits = splits[1].Split(":".ToCharArray());

                    retVal.Time = new DateTime(1, 1, 1, int.Parse(timeSplits[0]), int.Parse(timeSplits[1]), int.Parse(timeSplits[2]));

                }
                else
                {
                    // A lone day token yields midnight on that day.
                    retVal.Time = new DateTime(1, 1, 1, 0, 0, 0);
                }

            }
            catch (Exception ex)
            {
                // Every failure, including an hour of 25, surfaces as a plain Exception that
                // carries only the inner message.
                throw new Exception("Could not convert string to WeekTime: " + ex.Message);
            }

            return retVal;
        }

        public static bool operator <(WeekTime leftSide, WeekTime rightSide)
        {
            // The weekday decides first, and the time of day decides only on the same day: Friday
            // 23:00 < Saturday 01:00 is true, while Saturday 01:00 < Friday 23:00 is false.
            if (leftSide.WeekDay < rightSide.WeekDay)
                return true;
            else
            {
                if (leftSide.WeekDay == rightSide.WeekDay)
                {
                    return (leftSide.Time.TimeOfDay < rightSide.Time.TimeOfDay);
                }
            }
            return false;
        }

        public static bool operator >(WeekTime leftSide, WeekTime rightSide)
        {
            if (leftSide.WeekDay > rightSide.WeekDay)
                return true;
            else
            {
                if (leftSide.WeekDay == rightSide.WeekDay)
                {
                    return (leftSide.Time.TimeOfDay > rightSide.Time.TimeOfDay);
                }
            }
            return false;
        }

        public static bool operator ==(WeekTime leftSide, WeekTime rightSide)
        {
            if (leftSide.WeekDay == rightSide.WeekDay)
            {
                return (leftSide.Time.TimeOfDay == rightSide.Time.TimeOfDay);
            }
            return false;
        }

        /// <summary>
        /// Gives the exact negation of == in every case.
        /// </summary>
        public static bool operator !=(WeekTime leftSide, WeekTime rightSide)
        {
            if (leftSide.WeekDay == rightSide.WeekDay)
            {
                return (leftSide.Time.TimeOfDay != rightSide.Time.TimeOfDay);
            }
            return true;
        }

        /// <summary>
        /// A Tuesday 09:00 DateTime is less than a Wednesday 08:00 WeekTime, whatever calendar week
        /// the DateTime falls in.
        /// </summary>
        public static bool operator <(DateTime leftSide, WeekTime rightSide)
        {
            return new WeekTime(leftSide) < rightSide;
        }

        public static bool operator >(DateTime leftSide, WeekTime rightSide)
        {
            return new WeekTime(leftSide) > rightSide;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is WeekTime))
                return false;
            WeekTime right = (WeekTime)obj;
            if (this.WeekDay == right.WeekDay)
            {
                if (this.Time.TimeOfDay == right.Time.TimeOfDay)
                    return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Combines the same two parts that Equals checks, so equal values hash alike even when
            // their stored dates differ.
            return this.WeekDay.GetHashCode() ^ this.Time.TimeOfDay.GetHashCode();
        }
    }
}
