using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Makes a label that reacts to clicks look like a link while Enabled: a hand cursor and an
	/// underlined text under the mouse.
	/// </summary>
	internal class LabelLink
	{
		private readonly Label _label;
		private readonly Font _font;
		private Font _underlineFont;
		private bool _enabled = true;

		public LabelLink(Label label)
		{
			_label = label;
			_font = label.Font;
			label.Cursor = Cursors.Hand;
			label.MouseEnter += OnMouseEnter;
			label.MouseLeave += OnMouseLeave;
		}

		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				_label.Cursor = value ? Cursors.Hand : Cursors.Default;
				if (!value)
					_label.Font = _font;
			}
		}

		private void OnMouseEnter(object sender, EventArgs e)
		{
			if (!_enabled)
				return;
			if (_underlineFont == null)
				_underlineFont = new Font(_font, _font.Style | FontStyle.Underline);
			_label.Font = _underlineFont;
		}

		private void OnMouseLeave(object sender, EventArgs e)
		{
			_label.Font = _font;
		}
	}
}
