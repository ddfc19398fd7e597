using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Shows a label as a link (underlined, link colour, hand cursor) while Enabled, so the user
	/// sees it can be clicked; the label's own Click handler does the work.
	/// </summary>
	internal class LabelLink
	{
		private readonly Label _label;
		private readonly Font _font;
		private readonly Color _foreColor;
		private readonly Cursor _cursor;
		private bool _enabled;

		public LabelLink(Label label)
		{
			_label = label;
			_font = label.Font;
			_foreColor = label.ForeColor;
			_cursor = label.Cursor;
		}

		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				_label.Font = value ? new Font(_font, _font.Style | FontStyle.Underline) : _font;
				_label.ForeColor = value ? Color.Blue : _foreColor;
				_label.Cursor = value ? Cursors.Hand : _cursor;
			}
		}
	}
}
