/*
 * Compares and classifies colors by a weighted sum of red, green and blue that approximates
 * perceived brightness. IsColorDifferent recomputes the same weighted difference as
 * ColorDifference and compares it with a limit.
 */
using System;
using System.Drawing;

namespace WELTERIX.Common.Util
{
public static class ColorHelper
{
    const double colorThreshold = 10;
    const double blueWeight = 0.11;
    const double redWeight = 0.30;
    const double greenWeight = 0.58;
    /// <param name="c1">color</param>
    /// <param name="c2">color</param>
    public static double ColorDifference(Color c1, Color c2)
    {
        double deltaRed = Convert.ToDouble(Math.Abs(c1.R - c2.R));
        double deltaBlue = Convert.ToDouble(Math.Abs(c1.B - c2.B));
        double deltaGreen = Convert.ToDouble(Math.Abs(c1.G - c2.G));

        return redWeight * deltaRed
            + greenWeight * deltaGreen
            + blueWeight * deltaBlue;
    }

    /// <summary>
    /// A null threshold falls back to 10. For example, pure red against black gives 0.30 × 255 =
    /// 76.5, which is at or above 10, so the result is true.
    /// </summary>
    public static bool IsColorDifferent(Color c1, Color c2, Nullable<double> threshold)
    {
        double limit = colorThreshold;

        double deltaRed = Convert.ToDouble(Math.Abs(c1.R - c2.R));
        double deltaBlue = Convert.ToDouble(Math.Abs(c1.B - c2.B));
        double deltaGreen = Convert.ToDouble(Math.Abs(c1.G - c2.G));

        double colorDifference = redWeight * deltaRed
            + greenWeight * deltaGreen
            + blueWeight * deltaBlue;

        if (threshold.HasValue)
            limit = (double)threshold.Value;

        if (colorDifference >= limit)
            return true;

        return false;
    }

    public static bool IsColorLight(Color color)
    {
        // Pure green scores 0.58 × 255 ≈ 147.9 and counts as light; pure blue scores 0.11 × 255 ≈
        // 28 and does not.
        return ((color.R * redWeight) + (color.G * greenWeight) + (color.B * blueWeight) >= 70);
    }
}
}
