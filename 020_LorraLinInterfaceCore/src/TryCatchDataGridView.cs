using System;
using System.Windows.Forms;
using LorraLin.Common.UI;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// DataGridView that logs an exception thrown while painting or handling the mouse, instead of
	/// letting it close the program: the grid's data may change under it from the feed.
	/// </summary>
	public class TryCatchDataGridView : LorraLinDataGridView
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
	}
}
