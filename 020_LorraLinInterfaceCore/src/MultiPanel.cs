using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A region of a FrmMultiPanel window: it shows one control (a form is shown borderless inside
	/// it) at its top left and, to its right, the MultiPanels added to it that are not collapsed,
	/// side by side and top aligned. It is sized to what they need (NeededSize).
	/// </summary>
	public class MultiPanel : Panel
	{
		private Control _control;
		private bool _collapsed;
		private bool _autoScrollAndNoMinimumSize;

		/// <summary>
		/// The control shown. Setting a control that was moved elsewhere brings it back here.
		/// </summary>
		public Control Control
		{
			get { return _control; }
			set
			{
				if (_control != null && _control != value && _control.Parent == this)
					Controls.Remove(_control);
				_control = value;
				if (value != null && value.Parent != this)
				{
					var form = value as Form;
					if (form != null)
					{
						form.TopLevel = false;
						form.FormBorderStyle = FormBorderStyle.None;
					}
					value.Location = Point.Empty;
					Controls.Add(value);
					value.Visible = true;
				}
				UpdateSize();
			}
		}

		/// <summary>
		/// A collapsed panel is hidden and its space given back to the window.
		/// </summary>
		public virtual bool Collapsed
		{
			get { return _collapsed; }
			set
			{
				_collapsed = value;
				Visible = !value;
				UpdateSize();
			}
		}

		/// <summary>
		/// When set the panel scrolls its content instead of asking for its needed size (for
		/// windows larger than the screen).
		/// </summary>
		public bool AutoScrollAndNoMinimumSize
		{
			get { return _autoScrollAndNoMinimumSize; }
			set
			{
				_autoScrollAndNoMinimumSize = value;
				AutoScroll = value;
				if (value)
					MinimumSize = Size.Empty;
				else
					UpdateSize();
			}
		}

		/// <summary>
		/// The size that shows the control and every panel beside it whole.
		/// </summary>
		public Size NeededSize
		{
			get
			{
				int width = 0, height = 0;
				if (_control != null && _control.Parent == this)
				{
					width = _control.Width;
					height = _control.Height;
				}
				foreach (Control c in Controls)
				{
					var panel = c as MultiPanel;
					if (panel == null || panel.Collapsed)
						continue;
					var size = panel.NeededSize;
					width += size.Width;
					height = System.Math.Max(height, size.Height);
				}
				return new Size(width, height);
			}
		}

		/// <summary>
		/// Lays out the whole window this panel is in again, after a size change of a control or
		/// a panel collapsed or shown.
		/// </summary>
		public void UpdateSize()
		{
			MultiPanel root = this;
			while (root.Parent is MultiPanel)
				root = (MultiPanel)root.Parent;
			root.LayoutPanels();
			var form = root.Parent as FrmMultiPanel;
			if (form != null)
				form.FitToPanel();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is MultiPanel)
				UpdateSize();
		}

		private void LayoutPanels()
		{
			int x = 0;
			if (_control != null && _control.Parent == this)
			{
				_control.Location = new Point(AutoScrollPosition.X, AutoScrollPosition.Y);
				x = _control.Width;
			}
			foreach (Control c in Controls)
			{
				var panel = c as MultiPanel;
				if (panel == null || panel.Collapsed)
					continue;
				panel.LayoutPanels();
				panel.Location = new Point(x + AutoScrollPosition.X, AutoScrollPosition.Y);
				x += panel.Width;
			}
			var needed = NeededSize;
			if (!_autoScrollAndNoMinimumSize)
			{
				MinimumSize = needed;
				if (!(Parent is FrmMultiPanel))
					Size = needed;
			}
			else
			{
				AutoScrollMinSize = needed;
			}
		}
	}
}
