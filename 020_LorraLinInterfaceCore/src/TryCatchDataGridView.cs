using System;
using System.Windows.Forms;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// DataGridView that logs an exception thrown while painting or handling the mouse, instead of
	/// letting it close the program: the grid's data may change under it from the feed.
	/// </summary>
	public class TryCatchDataGridView : DataGridView
	{
		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				base.OnPaint(e);
			}
			catch (Exception ex)
			{
				Log.Exception(Log.Level.Error, "TryCatchDataGridView.OnPaint", ex);
			}
		}

		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			try
			{
				base.OnCellFormatting(e);
			}
			catch (Exception ex)
			{
				Log.Exception(Log.Level.Error, "TryCatchDataGridView.OnCellFormatting", ex);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			try
			{
				base.OnMouseDown(e);
			}
			catch (Exception ex)
			{
				Log.Exception(Log.Level.Error, "TryCatchDataGridView.OnMouseDown", ex);
			}
		}

		/// <summary>
		/// Mono's grid never raises CellContextMenuStripNeeded (a right click shows only the grid's own
		/// ContextMenuStrip): on a cell it is raised here and the menu its handlers give is shown.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			HitTestInfo hit = HitTest(e.X, e.Y);
			if (e.Button != MouseButtons.Right || hit.Type != DataGridViewHitTestType.Cell || Type.GetType("Mono.Runtime") == null)
				return;
			var args = new DataGridViewCellContextMenuStripNeededEventArgs(hit.ColumnIndex, hit.RowIndex);
			OnCellContextMenuStripNeeded(args);
			if (args.ContextMenuStrip != null)
				args.ContextMenuStrip.Show(this, e.Location);
		}
	}
}
