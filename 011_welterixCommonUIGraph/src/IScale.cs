/*
 * Maps values between a source range and a destination range given by a minimum and a span.
 */
namespace welterix.Common.UI.Graph
{
    public interface IScale
    {
        double SrcMin { get; set; }
        double SrcMax { get; set; }
        double DstMin { get; set; }
        double DstMax { get; set; }
        double DstSpan { get; set; }
        double SrcToDst(double canvasCoord);
	}
}
