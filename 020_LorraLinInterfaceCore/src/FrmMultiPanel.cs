using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A window made of MultiPanels (Panel, the root). It fits itself to what its panels need;
	/// a collapsed panel gets a button on the bar at its bottom, which shows it again.
	/// </summary>
	public class FrmMultiPanel : Form, ICollapseToContainer
	{
		private readonly MultiPanel _panel = new MultiPanel();
		private readonly ToolStrip _collapsedBar = new ToolStrip();
		private readonly Dictionary<MultiPanel, ToolStripButton> _collapsedButtons = new Dictionary<MultiPanel, ToolStripButton>();

		public FrmMultiPanel()
		{
			Padding = new Padding(1);
			_panel.Dock = DockStyle.Fill;
			_collapsedBar.Dock = DockStyle.Bottom;
			_collapsedBar.GripStyle = ToolStripGripStyle.Hidden;
			_collapsedBar.AutoSize = false;
			_collapsedBar.Height = 22;
			Controls.Add(_panel);
			Controls.Add(_collapsedBar);
		}

		public MultiPanel Panel
		{
			get { return _panel; }
		}

		/// <summary>
		/// The first control of type T inside the window (depth first), or null.
		/// </summary>
		public T GetChildControlOfType<T>() where T : Control
		{
			var pending = new Stack<Control>();
			pending.Push(this);
			while (pending.Count != 0)
			{
				foreach (Control c in pending.Pop().Controls)
				{
					var found = c as T;
					if (found != null)
						return found;
					pending.Push(c);
				}
			}
			return null;
		}

		/// <summary>
		/// Sizes the client area to the root panel's needed size plus the border and the bar,
		/// unless the panel scrolls.
		/// </summary>
		internal void FitToPanel()
		{
			if (_panel.AutoScrollAndNoMinimumSize)
				return;
			var needed = _panel.NeededSize;
			ClientSize = new Size(needed.Width + Padding.Horizontal, needed.Height + Padding.Vertical + _collapsedBar.Height);
		}

		public void AddCollapsedPanel(MultiPanel panel)
		{
			if (_collapsedButtons.ContainsKey(panel))
				return;
			var button = new ToolStripButton(panel.Control != null ? panel.Control.Text : panel.Name);
			button.Click += delegate { panel.Collapsed = false; };
			_collapsedButtons.Add(panel, button);
			_collapsedBar.Items.Add(button);
		}

		public bool RemoveCollapsedPanel(MultiPanel panel)
		{
			ToolStripButton button;
			if (!_collapsedButtons.TryGetValue(panel, out button))
				return false;
			_collapsedButtons.Remove(panel);
			_collapsedBar.Items.Remove(button);
			button.Dispose();
			return true;
		}

		public void Highlight(LeafMultiPanel panel, Color color)
		{
			ToolStripButton button;
			if (_collapsedButtons.TryGetValue(panel, out button))
				button.BackColor = color;
		}
	}
}
