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
			HitTestInfo hit = HitTest(e.X, e.Y);
			try
			{
				base.OnMouseDown(e);
			}
			catch (Exception ex)
			{
				Log.Exception(Log.Level.Error, "TryCatchDataGridView.OnMouseDown", ex);
			}
			if (e.Button != MouseButtons.Right || hit.Type != DataGridViewHitTestType.Cell || Type.GetType("Mono.Runtime") == null)
				return;
			var args = new DataGridViewCellContextMenuStripNeededEventArgs(hit.ColumnIndex, hit.RowIndex);
			OnCellContextMenuStripNeeded(args);
			if (args.ContextMenuStrip == null)
				return;
			_gridMenu = ContextMenuStrip;
			ContextMenuStrip = args.ContextMenuStrip;
			_cellMenuShown = true;
		}

		/// <summary>
		/// Mono's grid never raises CellContextMenuStripNeeded (a right click shows only the grid's own
		/// ContextMenuStrip, or its window's): on a cell it is raised on the press and the menu its
		/// handlers give is the grid's menu until the release, so Mono shows it in place of the others.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!_cellMenuShown)
				return;
			_cellMenuShown = false;
			ContextMenuStrip = _gridMenu;
		}

		private ContextMenuStrip _gridMenu;
		private bool _cellMenuShown;
	}
}
