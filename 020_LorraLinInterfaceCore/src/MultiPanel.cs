using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Panel of a multi-panel window hosting one control (a ticket form, a multi-edit grid, ...).
	/// A collapsed panel is hidden and registered with its container (CollapseToOwner).
	/// </summary>
	public class MultiPanel : Panel
	{
		private Control _control;
		private bool _collapsed;
		private Size _neededSize;

		/// <summary>The hosted control; a form is shown as a child control, filling the panel.</summary>
		public Control Control
		{
			get { return _control; }
			set
			{
				if (_control != null)
					Controls.Remove(_control);
				_control = value;
				if (_control == null)
					return;
				var form = _control as Form;
				if (form != null)
				{
					form.TopLevel = false;
					form.FormBorderStyle = FormBorderStyle.None;
				}
				_control.Dock = DockStyle.Fill;
				Controls.Add(_control);
				_control.Show();
				UpdateSize();
			}
		}

		/// <summary>The container that keeps the collapsed panels (null when there is none).</summary>
		internal ICollapseToContainer CollapseToOwner { get; set; }

		public bool Collapsed
		{
			get { return _collapsed; }
			set
			{
				if (_collapsed == value)
					return;
				_collapsed = value;
				Visible = !value;
				if (CollapseToOwner != null)
				{
					if (value)
						CollapseToOwner.AddCollapsedPanel(this);
					else
						CollapseToOwner.RemoveCollapsedPanel(this);
				}
			}
		}

		/// <summary>Size the hosted control needs, as of the last UpdateSize.</summary>
		public Size NeededSize
		{
			get { return _neededSize; }
		}

		/// <summary>Scrolls instead of keeping a minimum size (when the needed size exceeds the screen).</summary>
		public bool AutoScrollAndNoMinimumSize
		{
			get { return AutoScroll; }
			set
			{
				AutoScroll = value;
				if (value)
				{
					MinimumSize = Size.Empty;
					if (_control != null)
					{
						_control.Dock = DockStyle.None;
						_control.Size = _neededSize;
					}
				}
				else if (_control != null)
					_control.Dock = DockStyle.Fill;
			}
		}

		public void UpdateSize()
		{
			if (_control == null)
			{
				_neededSize = Size.Empty;
				return;
			}
			var form = _control as Form;
			Size size = form != null ? form.ClientSize : _control.PreferredSize;
			_neededSize = new Size(size.Width + Padding.Horizontal, size.Height + Padding.Vertical);
			if (!AutoScroll)
				MinimumSize = _neededSize;
		}
	}
}
