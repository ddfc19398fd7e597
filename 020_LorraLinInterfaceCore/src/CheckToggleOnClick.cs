using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Makes a label the caption of a check box: a click on the label toggles the check box
	/// (while it is enabled).
	/// </summary>
	internal static class CheckToggleOnClick
	{
		public static void Assign(CheckBox chk, Label lbl)
		{
			lbl.Cursor = Cursors.Hand;
			lbl.Click += (s, e) =>
			{
				if (chk.Enabled)
					chk.Checked = !chk.Checked;
			};
		}
	}
}
