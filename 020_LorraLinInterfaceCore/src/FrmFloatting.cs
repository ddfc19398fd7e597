/*
 * A borderless form that draws a tab bitmap at its top-left corner and hosts a control below it
 * with a 2-pixel margin. When the mouse moves over its edges it sets a resize cursor: the left and
 * right bands are 8 pixels wide, while the top and bottom bands are 2 pixels wide unless the point
 * already lies in a side band, in which case they widen to 8.
 */
namespace LorraLin.Interface.Core
{
	using Drawing = Properties.Resources;

	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class FrmFloatting : Form
	{
		#region Data types
		/// <summary>
		/// Flags, so a corner is the OR of its two sides.
		/// </summary>
		[FlagsAttribute]
		public enum Corner : int
		{
			None = 0,
			Top = 0x1,
			Left = 0x2,
			Right = 0x4,
			Bottom = 0x8,
			TopLeft = Top | Left,
			TopRight = Top | Right,
			BottomLeft = Bottom | Left,
			BottomRight = Bottom | Right
		}
		#endregion
		#region Class data members

		private const int RESIZE_MARGIN = 2;
		private const int EXT_RESIZE_MARGIN = 8;

		private readonly Bitmap TAB_BITMAP = Drawing.floatting_tab;
		#endregion
		#region Construction and initialization
		public FrmFloatting()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The control stays anchored to left and top while the form is sized to it, so it does not
		/// stretch; then it is anchored on all four sides so it follows later resizes. A 200x100
		/// control under a tab of height h gives a form 204 wide and h+104 high.
		/// </summary>
		public void AddTab(Control control)
		{
			this.Controls.Add(control);

			control.Top = TAB_BITMAP.Height + RESIZE_MARGIN;
			control.Left = RESIZE_MARGIN;
			control.Anchor = AnchorStyles.Left | AnchorStyles.Top;

			this.Width = control.Width + RESIZE_MARGIN * 2;
			this.Height = control.Bottom + RESIZE_MARGIN;

			control.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
		}
		#endregion
		#region Drawing support

		private void FrmFloatting_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.DrawImage(TAB_BITMAP, 0, 0);
		}
		#endregion
		#region Mouse handling

		private void FrmFloatting_MouseMove(object sender, MouseEventArgs e)
		{
			Corner overBorder = Corner.None;

			if (e.X < RESIZE_MARGIN)
			{
				overBorder |= Corner.Left;
			}
			else if (e.X >= ClientSize.Width - RESIZE_MARGIN)
			{
				overBorder |= Corner.Right;
			}

			// Top or bottom is the 2-pixel band, or the 8-pixel band once a side is set; X=1, Y=6
			// gives TopLeft.
			if (e.Y < RESIZE_MARGIN || ((overBorder != Corner.None) && e.Y < EXT_RESIZE_MARGIN))
			{
				overBorder |= Corner.Top;
			}
			else if (e.Y >= ClientSize.Height - RESIZE_MARGIN || ((overBorder != Corner.None) && e.Y >= ClientSize.Height - EXT_RESIZE_MARGIN))
			{
				overBorder |= Corner.Bottom;
			}

			// Also runs when nothing is set, so any point within 8 pixels of a side counts: X=5,
			// Y=100 gives Left, and X=5, Y=1 gives TopLeft.
			if ((overBorder & ~(Corner.Top | Corner.Bottom)) == 0)
			{
				if (e.X < EXT_RESIZE_MARGIN)
				{
					overBorder |= Corner.Left;
				}
				else if (e.X >= ClientSize.Width - EXT_RESIZE_MARGIN)
				{
					overBorder |= Corner.Right;
				}
			}

			Cursor = GetCursor(overBorder);
		}

		private Cursor GetCursor(Corner corner)
		{
			// A side and its opposite side are never set together, so the default applies only to
			// None.
			switch (corner)
			{
				case Corner.Top:
				case Corner.Bottom:
					return Cursors.SizeNS;

				case Corner.Left:
				case Corner.Right:
					return Cursors.SizeWE;

				case Corner.TopLeft:
				case Corner.BottomRight:
					return Cursors.SizeNWSE;

				case Corner.TopRight:
				case Corner.BottomLeft:
					return Cursors.SizeNESW;

				default:
					return Cursors.Default;
			}
		}

		private void FrmFloatting_MouseLeave(object sender, EventArgs e)
		{
			// Resets the cursor, since MouseMove no longer fires once the pointer has left the
			// form.
			Cursor = Cursors.Default;
		}

		private void FrmFloatting_MouseDown(object sender, MouseEventArgs e)
		{
			
		}

		private void FrmFloatting_MouseUp(object sender, MouseEventArgs e)
		{
			
		}

		#endregion

	}
}
