/*
 * Adapts a WinForms TextBox to ITextControl by passing every property read and write and every
 * event subscription straight through to the wrapped box; it keeps no state of its own.
 */
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A TextBox seen as an ITextControl (for InputMask).
	/// </summary>
	internal class TextBoxTextControl : ITextControl
	{
		readonly TextBox _textBox;

		public TextBoxTextControl(TextBox textBox)
		{
			_textBox = textBox;
		}

		public string Text
		{
			get { return _textBox.Text; }
			set { _textBox.Text = value; }
		}

		public int SelectionStart
		{
			get { return _textBox.SelectionStart; }
			set { _textBox.SelectionStart = value; }
		}

		public int SelectionLength
		{
			get { return _textBox.SelectionLength; }
			set { _textBox.SelectionLength = value; }
		}

		public event KeyPressEventHandler KeyPress
		{
			// Handlers are attached to the TextBox itself, so the sender they receive is the
			// TextBox, not this wrapper.
			add { _textBox.KeyPress += value; }
			remove { _textBox.KeyPress -= value; }
		}

		public event KeyEventHandler KeyDown
		{
			add { _textBox.KeyDown += value; }
			remove { _textBox.KeyDown -= value; }
		}

		public event System.EventHandler TextChanged
		{
			add { _textBox.TextChanged += value; }
			remove { _textBox.TextChanged -= value; }
		}
	}
}
