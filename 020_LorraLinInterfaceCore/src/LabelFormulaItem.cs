using System;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A piece of a formula shown as a label. When it has an edit control, a click on the label
	/// (ActivateEditControl) shows the edit control in its place; leaving it hides it again and
	/// raises EditControlHidden (the owner sets the label's text from the edited value).
	/// </summary>
	internal class LabelFormulaItem
	{
		private readonly Label _label;
		private Control _editControl;

		public event Deleg<object, Control> EditControlHidden;

		public LabelFormulaItem(string text)
		{
			_label = new Label();
			_label.AutoSize = true;
			_label.Margin = new Padding(0, 3, 0, 0);
			_label.Text = text;
		}

		public Label Label
		{
			get { return _label; }
		}

		/// <summary>The control shown on the form for this item (the label).</summary>
		public Control Control
		{
			get { return _label; }
		}

		/// <summary>Control that edits the item's value; null when the item is fixed text.</summary>
		public Control EditControl
		{
			get { return _editControl; }
			set
			{
				_editControl = value;
				if (_editControl == null)
					return;
				_editControl.Visible = false;
				_editControl.Leave += (s, e) => HideEditControl();
				_label.Click += (s, e) => ActivateEditControl();
				_label.Cursor = Cursors.Hand;
			}
		}

		public string Text
		{
			get { return _label.Text; }
			set { _label.Text = value; }
		}

		public virtual bool Visible
		{
			get { return _label.Visible; }
			set { _label.Visible = value; }
		}

		public bool EditControlVisible
		{
			get { return _editControl != null && _editControl.Visible; }
		}

		public void ActivateEditControl()
		{
			if (_editControl == null)
				return;
			_label.Visible = false;
			_editControl.Visible = true;
			_editControl.Focus();
		}

		public void HideEditControl()
		{
			if (_editControl == null || !_editControl.Visible)
				return;
			_editControl.Visible = false;
			_label.Visible = true;
			if (EditControlHidden != null)
				EditControlHidden(this, _editControl);
		}
	}
}
