using System;

namespace LorraLin.Common.Utils
{
	public static class NumberUtils
	{
		/// <summary>
		/// value as a double when it is a number (or a string holding one), else defaultVal.
		/// </summary>
		public static double AsDouble(object value, double defaultVal)
		{
			if (value is IConvertible && !(value is bool) && !(value is DateTime))
			{
				try
				{
					return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
				}
				catch (FormatException)
				{
				}
			}
			return defaultVal;
		}

		public static int DoubleCompare(double a, double b)
		{
			return a.CompareTo(b);
		}
	}
}
