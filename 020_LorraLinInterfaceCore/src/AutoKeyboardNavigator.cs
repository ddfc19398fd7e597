using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Enter in one of the added controls moves the focus to the next added control that can take
	/// it, in the order they were added. Enter in the last one is left to the form.
	/// </summary>
	public class AutoKeyboardNavigator
	{
		readonly List<Control> _controls = new List<Control>();

		/// <summary>
		/// Form whose active control is moved.
		/// </summary>
		public Form ParentForm { get; set; }

		public void AddControl(Control control)
		{
			if (control == null)
				return;
			_controls.Add(control);
			control.KeyDown += OnKeyDown;
		}

		public void AddControls(params Control[] controls)
		{
			foreach (Control c in controls)
				AddControl(c);
		}

		void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter || e.Modifiers != Keys.None)
				return;
			int index = _controls.IndexOf((Control)sender);
			for (int i = index + 1; i < _controls.Count; ++i)
			{
				Control next = _controls[i];
				if (next.Enabled && next.Visible && next.CanSelect)
				{
					if (ParentForm != null && ParentForm.Contains(next))
						ParentForm.ActiveControl = next;
					else
						next.Focus();
					e.Handled = true;
					e.SuppressKeyPress = true;
					return;
				}
			}
		}
	}
}
