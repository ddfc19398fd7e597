/*
 * Extends a numeric scale with DateTime bounds and a zero point, converting between dates, source
 * values and screen coordinates.
 */
using System;

namespace welterix.Common.UI.Graph
{
    public interface IDateTimeScale : IScale
    {
        DateTime SrcDateTimeMin { get; set; }
        DateTime SrcDateTimeMax { get; set; }
        DateTime SrcDateTimeZero { get; set; }
        DateTime ToDateTime(double srcValue);
        double FromDateTime(DateTime srcDateTime);
        DateTime DstToSrcDateTime(double dstValue);
	}
}
