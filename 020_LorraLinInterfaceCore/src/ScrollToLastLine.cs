using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// While enabled, keeps a grid scrolled to its last row as rows are added.
	/// </summary>
	public class ScrollToLastLine
	{
		private DataGridView _dtg;
		private bool _enabled;

		public ScrollToLastLine(DataGridView dtg)
		{
			_dtg = dtg;
		}

		public void Enable()
		{
			if (_enabled)
				return;
			_enabled = true;
			_dtg.RowsAdded += OnRowsAdded;
			Scroll();
		}

		public void Disable()
		{
			if (!_enabled)
				return;
			_enabled = false;
			_dtg.RowsAdded -= OnRowsAdded;
		}

		private void OnRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			Scroll();
		}

		private void Scroll()
		{
			int last = _dtg.RowCount - 1;
			if (last >= 0 && _dtg.DisplayedRowCount(false) > 0)
				_dtg.FirstDisplayedScrollingRowIndex = last;
		}
	}
}
