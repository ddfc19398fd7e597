using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>Window holding a multi-panel (a ticket with its side panels).</summary>
	public class FrmMultiPanel : Form
	{
		private readonly MultiPanel _panel = new MultiPanel();

		public FrmMultiPanel()
		{
			_panel.Dock = DockStyle.Fill;
			Controls.Add(_panel);
		}

		public MultiPanel Panel
		{
			get { return _panel; }
		}

		/// <summary>The first control of type T in the window, searched depth first; null if none.</summary>
		public T GetChildControlOfType<T>() where T : Control
		{
			return Find<T>(this);
		}

		private static T Find<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				var t = c as T;
				if (t != null)
					return t;
				t = Find<T>(c);
				if (t != null)
					return t;
			}
			return null;
		}
	}
}
