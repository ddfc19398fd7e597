/*
 * Measures the on-screen pixel size of a text with WPF FormattedText. The WinForms Font overload
 * maps the font's name, bold and italic flags to WPF typeface parts. It converts the size from
 * points to WPF units at 96 per inch and then calls the general overload.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using FontStretch = System.Windows.FontStretch;
using FontStyle = System.Windows.FontStyle;
using Size = System.Drawing.Size;
using Brushes = System.Windows.Media.Brushes;

namespace LorraLin.Interface.Core
{
	internal static class IntFontUtils 
	{
		public static Size GetFontScreenSize(string text, System.Windows.Media.FontFamily fontFamily, double fontSize, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch)
		{
			var typeface = new Typeface(fontFamily, fontStyle, fontWeight, fontStretch);
			// A null text is measured as the empty string.
			var testText = new FormattedText(text ?? "",
					System.Globalization.CultureInfo.CurrentCulture,
					FlowDirection.LeftToRight,
					typeface,
					fontSize,
					Brushes.Black);
					
			// Width and height are truncated toward zero, not rounded.
			return new Size((int)testText.Width, (int)testText.Height);
			
		}

		public static Size GetFontScreenSize(string text, Font font)
		{
			System.Windows.Media.FontFamily fontFamily = new System.Windows.Media.FontFamily(font.Name);
			FontWeight fontWeight;
			if (font.Bold)
				fontWeight = FontWeights.Bold;
			else
				fontWeight = FontWeights.Normal;
					
			FontStyle fontStyle;
			if (font.Italic){
				fontStyle = FontStyles.Italic;
			} else
				fontStyle = FontStyles.Normal;
					
			// Points to device-independent units: a 9pt font gives 9 * 96 / 72 = 12.
			return GetFontScreenSize(text, fontFamily, font.SizeInPoints * 96.0 / 72.0, fontStyle, fontWeight, System.Windows.FontStretches.Normal);
		}
	}
}
