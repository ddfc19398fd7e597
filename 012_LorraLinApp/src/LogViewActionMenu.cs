/*
 * Builds a right-click menu for a log grid row whose entry is a FeedbackLogEntry, from the actions
 * its callback lists. The constructor hooks the handler to the form's grid, so it runs whenever a
 * cell asks for a menu.
 */
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System.Windows.Forms;

namespace LorraLin.App
{
	public class LogViewActionMenu
	{
    FrmLogView _frm;
		public LogViewActionMenu(FrmLogView frm)
		{
      _frm = frm;
      frm.DataGridView.CellContextMenuStripNeeded += OnCellContextMenuStripNeeded;
    }

		void OnCellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
		{
			if (e.RowIndex == -1)
				return; // Column header.

			if (_frm.LogEntries[e.RowIndex] is FeedbackLogEntry logEntry)
			{
				var listActionsCallback = logEntry.ListActionsCallback;
				if (listActionsCallback != null)
				{
					var actions = listActionsCallback(null);
					if (actions != null)
					{
						var actionBuilder = new ContextMenuStripActionBuilder();
						var strip = actionBuilder.Build(actions, Cursor.Position);

						// A copy of any menu the grid already offered is merged below a separator,
						// so its items follow the entry's actions.
						if (e.ContextMenuStrip != null)
						{
							strip.Items.Add(new ToolStripSeparator());
							ToolStripManager.Merge(e.ContextMenuStrip.Copy(), strip);
						}

						e.ContextMenuStrip = strip;
					}
				}
			}
		}
	}
}
