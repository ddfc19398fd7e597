/*
 * Adapts a ComboBox to ITextControl: text, selection, and the key and text events all pass
 * straight through to the wrapped combo box.
 */
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A ComboBox seen as an ITextControl (for InputMask).
	/// </summary>
	internal class ComboBoxTextControl : ITextControl
	{
		readonly ComboBox _comboBox;

		public ComboBoxTextControl(ComboBox comboBox)
		{
			_comboBox = comboBox;
		}

		/// <summary>
		/// No state of its own: every read reflects the combo box at that moment.
		/// </summary>
		public string Text
		{
			get { return _comboBox.Text; }
			set { _comboBox.Text = value; }
		}

		public int SelectionStart
		{
			get { return _comboBox.SelectionStart; }
			set { _comboBox.SelectionStart = value; }
		}

		public int SelectionLength
		{
			get { return _comboBox.SelectionLength; }
			set { _comboBox.SelectionLength = value; }
		}

		public event KeyPressEventHandler KeyPress
		{
			// Handlers attach to the ComboBox itself, so the sender they receive is the ComboBox,
			// not this adapter.
			add { _comboBox.KeyPress += value; }
			remove { _comboBox.KeyPress -= value; }
		}

		public event KeyEventHandler KeyDown
		{
			add { _comboBox.KeyDown += value; }
			remove { _comboBox.KeyDown -= value; }
		}

		public event System.EventHandler TextChanged
		{
			add { _comboBox.TextChanged += value; }
			remove { _comboBox.TextChanged -= value; }
		}
	}
}
