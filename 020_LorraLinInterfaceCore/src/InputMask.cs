using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Filters what the user types into a text control and reformats its text, as its handler
	/// says. The caret keeps its place among the characters the handler keeps.
	/// </summary>
	public class InputMask
	{
		public interface IHandler
		{
			/// <summary>
			/// Whether a typed character may enter the text.
			/// </summary>
			bool IsAccepted(char c);

			/// <summary>
			/// The text as it is shown.
			/// </summary>
			string Format(string text);

			/// <summary>
			/// Whether a character of the shown text is only formatting (left out when the caret
			/// place is counted).
			/// </summary>
			bool IsFormatting(char c);
		}

		readonly ITextControl _control;
		readonly IHandler _handler;
		bool _formatting;

		internal InputMask(ITextControl control, IHandler handler)
		{
			_control = control;
			_handler = handler;
			Enabled = true;
			_control.KeyPress += OnKeyPress;
			_control.TextChanged += OnTextChanged;
		}

		public bool Enabled { get; set; }

		void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			if (!Enabled || char.IsControl(e.KeyChar))
				return;
			if (!_handler.IsAccepted(e.KeyChar))
				e.Handled = true;
		}

		void OnTextChanged(object sender, EventArgs e)
		{
			if (!Enabled || _formatting)
				return;
			string text = _control.Text;
			string formatted = _handler.Format(text);
			if (formatted == text)
				return;
			int kept = CountKept(text, Math.Min(_control.SelectionStart, text.Length));
			_formatting = true;
			try
			{
				_control.Text = formatted;
				int caret = 0;
				for (int seen = 0; caret < formatted.Length && seen < kept; ++caret)
				{
					if (!_handler.IsFormatting(formatted[caret]))
						++seen;
				}
				_control.SelectionStart = caret;
				_control.SelectionLength = 0;
			}
			finally
			{
				_formatting = false;
			}
		}

		int CountKept(string text, int end)
		{
			int n = 0;
			for (int i = 0; i < end; ++i)
			{
				if (!_handler.IsFormatting(text[i]))
					++n;
			}
			return n;
		}
	}
}
