using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Passes the keys pressed in its forms to its shortcuts, in order, until one takes the key.
	/// </summary>
	internal class ShortcutHandler
	{
		private List<IShortcut> _shortcuts = new List<IShortcut>();
		private List<Form> _forms = new List<Form>();

		public IList<IShortcut> Shortcuts
		{
			get { return _shortcuts; }
		}

		public void AddHandledForm(Form form)
		{
			// The form sees the keys before its focused control does.
			form.KeyPreview = true;
			form.KeyDown += OnKeyDown;
			_forms.Add(form);
		}

		public void Close()
		{
			foreach (Form form in _forms)
				form.KeyDown -= OnKeyDown;
			_forms.Clear();
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			foreach (IShortcut shortcut in _shortcuts.ToArray())
			{
				if (shortcut.Handle(sender, e))
				{
					e.Handled = true;
					break;
				}
			}
		}
	}
}
