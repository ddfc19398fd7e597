using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Fits a panel's height to its visible child controls as they are laid out (e.g. the check
	/// boxes left visible on a ticket), so hidden options leave no empty rows.
	/// </summary>
	internal class PanelAutoSize
	{
		private readonly Panel _panel;

		public PanelAutoSize(Panel panel)
		{
			_panel = panel;
		}

		public void UpdateSize()
		{
			int bottom = 0;
			foreach (Control c in _panel.Controls)
			{
				if (c.IsVisible())
					bottom = Math.Max(bottom, c.Bottom + c.Margin.Bottom);
			}
			_panel.Height = bottom + _panel.Padding.Bottom;
		}
	}
}
