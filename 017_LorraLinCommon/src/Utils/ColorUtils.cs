using System;
using System.Drawing;
using System.Globalization;

namespace LorraLin.Common.Utils
{
	public static class ColorUtils
	{
		/// <summary>
		/// The colour a fraction f of the way from a to b (0 gives a, 1 gives b), alpha included.
		/// </summary>
		public static Color Interp(double f, Color a, Color b)
		{
			return Color.FromArgb(
				Interp(f, a.A, b.A), Interp(f, a.R, b.R), Interp(f, a.G, b.G), Interp(f, a.B, b.B));
		}

		private static int Interp(double f, int a, int b)
		{
			return Math.Max(0, Math.Min(255, (int)Math.Round(a + (b - a) * f)));
		}

		/// <summary>
		/// Colour from hue (degrees, 0-360), saturation and lightness (0-1), as Color.GetHue,
		/// GetSaturation and GetBrightness give them.
		/// </summary>
		public static Color FromHsl(float hue, float saturation, float lightness)
		{
			double c = (1 - Math.Abs(2 * lightness - 1)) * saturation;
			double h = (hue % 360) / 60.0;
			double x = c * (1 - Math.Abs(h % 2 - 1));
			double r = 0, g = 0, b = 0;
			if (h < 1) { r = c; g = x; }
			else if (h < 2) { r = x; g = c; }
			else if (h < 3) { g = c; b = x; }
			else if (h < 4) { g = x; b = c; }
			else if (h < 5) { r = x; b = c; }
			else { r = c; b = x; }
			double m = lightness - c / 2;
			return Color.FromArgb(ToByte(r + m), ToByte(g + m), ToByte(b + m));
		}

		private static int ToByte(double value)
		{
			return Math.Max(0, Math.Min(255, (int)Math.Round(value * 255)));
		}

		/// <summary>
		/// "#RRGGBB" (alpha left out).
		/// </summary>
		public static string ToRgbHex(Color color)
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}

		/// <summary>
		/// Reads "RRGGBB" or "AARRGGBB", with or without a leading '#'.
		/// </summary>
		public static Color FromHex(string hex)
		{
			hex = hex.TrimStart('#');
			int value = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			return hex.Length > 6 ? Color.FromArgb(value) : Color.FromArgb(255, Color.FromArgb(value));
		}
	}

	/// <summary>
	/// High-resolution clock: the time of day is the start time plus Stopwatch time, so it moves
	/// in steps much finer than DateTime.Now. NowTicks is in Stopwatch ticks.
	/// </summary>
	public static class PerfCounter
	{
		private static readonly DateTime s_startUtc = DateTime.UtcNow;
		private static readonly long s_startTicks = System.Diagnostics.Stopwatch.GetTimestamp();

		public static long NowTicks
		{
			get { return System.Diagnostics.Stopwatch.GetTimestamp(); }
		}

		public static DateTime UtcNow
		{
			get
			{
				double elapsed = (NowTicks - s_startTicks) * (double)TimeSpan.TicksPerSecond / System.Diagnostics.Stopwatch.Frequency;
				return s_startUtc.AddTicks((long)elapsed);
			}
		}

		public static DateTime Now
		{
			get { return UtcNow.ToLocalTime(); }
		}
	}
}
