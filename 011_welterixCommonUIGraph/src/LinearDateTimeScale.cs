/*
 * Adds DateTime conversion to a linear scale. A source value counts seconds from a settable zero
 * date, so the date bounds read and write the numeric SrcMin and SrcMax. A pixel maps back to a
 * date through DstToSrc.
 */
using System;

namespace welterix.Common.UI.Graph
{
    public class LinearDateTimeScale : LinearScale, IDateTimeScale
	{
		private DateTime _srcZero;
		private TimeSpan _srcToDstRatio;

		public LinearDateTimeScale(DateTime srcZero)
		{
			_srcZero = srcZero;
			_srcToDstRatio = new TimeSpan(0, 0, 1);
		}

		public DateTime SrcDateTimeMin
		{
			get
			{
				return ToDateTime(SrcMin);
			}
			set
			{
				SrcMin = FromDateTime(value);
			}
		}

		public DateTime SrcDateTimeMax
		{
			get
			{
				return ToDateTime(SrcMax);
			}
			set
			{
				SrcMax = FromDateTime(value);
			}
		}

		public DateTime SrcDateTimeZero
		{
			get
			{
				return _srcZero;
			}
			set
			{
				_srcZero = value;
			}
		}

		/// <summary>
		/// Example: with the zero at midnight, source value 90 gives 00:01:30; any part of a value
		/// below one tick is truncated.
		/// </summary>
		public DateTime ToDateTime(double srcValue)
		{
			return _srcZero + new TimeSpan((long)(_srcToDstRatio.Ticks * srcValue));
		}

		public double FromDateTime(DateTime srcDateTime)
		{
			return (double)srcDateTime.Subtract(_srcZero).Ticks / (double)_srcToDstRatio.Ticks;
		}

		public DateTime DstToSrcDateTime(double dstValue)
		{
			return ToDateTime(DstToSrc(dstValue));
		}

    }

}
