using System;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// One key combination. When it is pressed, Handled is raised, and HandledQuickOrder with the
	/// quick order the shortcut opens.
	/// </summary>
	internal class Shortcut : IShortcut
	{
		private Keys _keys;

		public Shortcut(Keys keys)
		{
			_keys = keys;
		}

		/// <summary>
		/// text is a key combination as Windows Forms writes it, e.g. "Ctrl+Shift+F5".
		/// </summary>
		public Shortcut(string text)
		{
			_keys = (Keys)new KeysConverter().ConvertFromInvariantString(text);
		}

		public event DelegVoid Handled;
		public event Action<int> HandledQuickOrder;

		public int QuickOrderId { get; set; }

		public bool Handle(object sender, KeyEventArgs e)
		{
			if (e.KeyData != _keys)
				return false;

			Handled?.Invoke();
			HandledQuickOrder?.Invoke(QuickOrderId);
			return true;
		}
	}
}
