using System;
using System.Globalization;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Lets the '+' and '-' keys set the sign of the number in a text box (e.g. a percentage
	/// away from a price) instead of being typed into it, using the format's sign symbols.
	/// </summary>
	internal static class PlusMinusSignChanger
	{
		public static void AssignTo(TextBox txt, IFormatProvider formatProvider)
		{
			NumberFormatInfo nfi = NumberFormatInfo.GetInstance(formatProvider);
			txt.KeyPress += (s, e) =>
			{
				bool minus = e.KeyChar.ToString() == nfi.NegativeSign;
				bool plus = e.KeyChar.ToString() == nfi.PositiveSign;
				if (!minus && !plus)
					return;
				e.Handled = true;
				string text = txt.Text.Trim();
				bool negative = text.StartsWith(nfi.NegativeSign);
				if (negative)
					text = text.Substring(nfi.NegativeSign.Length);
				else if (text.StartsWith(nfi.PositiveSign))
					text = text.Substring(nfi.PositiveSign.Length);
				txt.Text = minus ? nfi.NegativeSign + text : text;
				txt.SelectionStart = txt.Text.Length;
			};
		}
	}
}
