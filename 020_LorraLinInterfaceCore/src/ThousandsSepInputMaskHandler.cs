using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// InputMask handler of numbers: accepts digits, the decimal and group separators, a minus
	/// sign and AcceptedChars, and shows the integer part with group separators (1.234.567,89 in
	/// pt-BR). Text holding any other character is left as typed.
	/// </summary>
	public class ThousandsSepInputMaskHandler : InputMask.IHandler
	{
		readonly NumberFormatInfo _format;

		public ThousandsSepInputMaskHandler(IFormatProvider formatProvider)
		{
			_format = NumberFormatInfo.GetInstance(formatProvider ?? CultureInfo.CurrentCulture);
			AcceptedChars = new List<char>();
		}

		/// <summary>
		/// Further characters accepted while typing (e.g. 'x' in quantity fields).
		/// </summary>
		public List<char> AcceptedChars { get; private set; }

		public bool IsAccepted(char c)
		{
			return char.IsDigit(c) || AcceptedChars.Contains(c)
				|| _format.NumberDecimalSeparator.IndexOf(c) >= 0
				|| _format.NumberGroupSeparator.IndexOf(c) >= 0
				|| _format.NegativeSign.IndexOf(c) >= 0;
		}

		public bool IsFormatting(char c)
		{
			return _format.NumberGroupSeparator.IndexOf(c) >= 0;
		}

		public string Format(string text)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			string sign = string.Empty;
			string rest = text;
			if (rest.StartsWith(_format.NegativeSign, StringComparison.Ordinal))
			{
				sign = _format.NegativeSign;
				rest = rest.Substring(sign.Length);
			}
			string decimals = string.Empty;
			int dec = rest.IndexOf(_format.NumberDecimalSeparator, StringComparison.Ordinal);
			if (dec >= 0)
			{
				decimals = rest.Substring(dec);
				rest = rest.Substring(0, dec);
			}
			string digits = rest.Replace(_format.NumberGroupSeparator, string.Empty);
			foreach (char c in digits)
			{
				if (!char.IsDigit(c))
					return text;
			}
			var sb = new StringBuilder(digits.Length + digits.Length / 3 * _format.NumberGroupSeparator.Length);
			for (int i = 0; i < digits.Length; ++i)
			{
				if (i != 0 && (digits.Length - i) % 3 == 0)
					sb.Append(_format.NumberGroupSeparator);
				sb.Append(digits[i]);
			}
			return sign + sb + decimals;
		}
	}
}
