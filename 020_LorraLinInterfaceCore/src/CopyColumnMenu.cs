/*
 * Builds a copy-columns submenu for a DataGridView and sends the chosen columns to the clipboard
 * through Utils.CopyColumnsToClipboard. AssignBaseItem adds the fixed entries once. Each time the
 * submenu opens, the entries above them are rebuilt from the LoadColumns delegate, with an extra
 * entry for the last clicked column when CopyCurrentColumnItem is set. The customize entry shows
 * FrmCopyColumnList and passes the edited sets to SaveColumns only when the dialog returns OK.
 * Whether a header row is copied follows the user config's CopyColumnsHeader flag, and is true
 * when there is no config.
 */
using LorraLin.Common.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	class CopyColumnMenu
	{
		DataGridView _dtg;
		IRegistry _context;
		bool _copyCurrentColumnItem = false;

		/// <summary>
		/// Columns left out of every copy and out of the customize dialog; they are matched by
		/// column object, not by name.
		/// </summary>
		HashSet<DataGridViewColumn> _ignoredColumns = new HashSet<DataGridViewColumn>();
		/// <summary>
		/// Fixed entries that mark where the rebuilt entries end, so the cleanup on opening never
		/// removes them.
		/// </summary>
		HashSet<ToolStripItem> _protectedMenuItems = new HashSet<ToolStripItem>();
		/// <summary>
		/// Column index of the last mouse-down in the grid; it stays -1 until a click, and is
		/// negative after a click on the row-header column.
		/// </summary>
		int _lastColumnIndex = -1;

		Deleg<object, IList<CopyColumnSet>> _saveColumns = null;
		RetDeleg<IList<CopyColumnSet>, object> _loadColumns = null;

		public CopyColumnMenu(DataGridView dtg, IRegistry context)
		{
			_dtg = dtg;
			_context = context;
			// Records the clicked column so that the submenu can offer it when it next opens.
			_dtg.CellMouseDown += OnCellClick;
		}
		public RetDeleg<IList<CopyColumnSet>, object> LoadColumns
		{
			get
			{
				return _loadColumns;
			}
			set
			{
				_loadColumns = value;
			}
		}
		public Deleg<object, IList<CopyColumnSet>> SaveColumns
		{
			get
			{
				return _saveColumns;
			}
			set
			{
				_saveColumns = value;
			}
		}
		public bool CopyCurrentColumnItem
		{
			get
			{
				return _copyCurrentColumnItem;
			}
			set
			{
				_copyCurrentColumnItem = value;
			}
		}
		public void AssignBaseItem(ToolStripMenuItem baseItem)
		{
			baseItem.DropDownOpened += BaseItem_DropDownOpened;
			var allColumns = new ToolStripMenuItem(Properties.Resources.AllColumns, null, CopyAllColumns);
			var customize = new ToolStripMenuItem(Properties.Resources.CustomizeColumns, null, CustomizeColumns);
			var copyHeader = new ToolStripMenuItem(Properties.Resources.CopyHeader, null);
			copyHeader.CheckOnClick = true;
			copyHeader.Checked = CopyColumnsHeader;
			copyHeader.CheckedChanged += OnCopyHeader_CheckedChanged;

			baseItem.DropDownItems.Add(allColumns);
			baseItem.DropDownItems.Add(new ToolStripSeparator());
			baseItem.DropDownItems.Add(customize);
			baseItem.DropDownItems.Add(copyHeader);

			// Cleanup stops at allColumns, the first protected entry, so the separator, customize
			// and header toggle below it are never removed.
			_protectedMenuItems.Add(allColumns);
			_protectedMenuItems.Add(customize);
		}
		public void AddIgnoredColumn(DataGridViewColumn column)
		{
			_ignoredColumns.Add(column);
		}
		private void BaseItem_DropDownOpened(object sender, EventArgs e)
		{
			ToolStripMenuItem baseItem = sender as ToolStripMenuItem;

			// Removes the set entries added on the previous opening, which are everything above
			// the first protected entry.
			while (!_protectedMenuItems.Contains(baseItem.DropDownItems[0]))
				baseItem.DropDownItems.RemoveAt(0);

			IList<CopyColumnSet> columnSets;
			if (_loadColumns != null)
				columnSets = _loadColumns(this);
			else
				columnSets = new List<CopyColumnSet>();

			// Walking backwards while inserting at index 0 keeps list order: sets A, B, C appear
			// as A, B, C above the fixed entries.
			for (int i = columnSets.Count - 1; i >= 0; i--)
			{
				var columnSet = columnSets[i];
				ToolStripMenuItem item = new ToolStripMenuItem();
				if (columnSet.Name != null)
					item.Text = columnSet.Name;
				else
				{
					FrmCopyColumnList frm = new FrmCopyColumnList();
					ConfigureFrmCopyColumnList(frm);
					item.Text = frm.BuildAutoColumnSetName(columnSet);
				}
				item.Tag = columnSet;
				item.Click += OnCopyColumnSetItemClick;
				baseItem.DropDownItems.Insert(0, item);
			}
			// Inserted last, so it sits above the saved sets; the range check skips it when
			// nothing was clicked, the row header was clicked, or the column is gone.
			if (CopyCurrentColumnItem && _lastColumnIndex >= 0 && _lastColumnIndex < _dtg.Columns.Count)
			{
				var item = new ToolStripMenuItem();
				CopyColumnSet columnSet = new CopyColumnSet();
				var column = _dtg.Columns[_lastColumnIndex];
				columnSet.ColumnNames.Add(column.Name);
				item.Text = Properties.Resources.SelectedColumn + " '" + column.HeaderText + "'";
				item.Tag = columnSet;
				item.Click += OnCopyColumnSetItemClick;
				baseItem.DropDownItems.Insert(0, item);
			}
		}

		private void OnCellClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			_lastColumnIndex = e.ColumnIndex;
		}
		private void OnCopyHeader_CheckedChanged(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			var cfg = Config.User;
			// The config is written only on a real change; with no user config the toggle is not
			// stored.
			if (cfg != null && cfg.CopyColumnsHeader != item.Checked)
				cfg.CopyColumnsHeader = item.Checked;
		}
		private void ConfigureFrmCopyColumnList(FrmCopyColumnList frm)
		{
			foreach (DataGridViewColumn column in _dtg.Columns)
			{
				string column2;
				// Description rule: header "Qty" with tooltip "Quantity ordered" gives "Qty -
				// Quantity ordered"; tooltip "Qty in stock" is used as is; an empty tooltip gives
				// just "Qty".
				if (IsValidClipboardCopyColumn(column))
				{
					string columnHeader = column.HeaderText;
					if (column.ToolTipText.StartsWith(columnHeader))
						column2 = column.ToolTipText;
					else
						if (!String.IsNullOrEmpty(column.ToolTipText))
						column2 = columnHeader + " - " + column.ToolTipText;
					else
						column2 = columnHeader;
					frm.SetColumnNameToDescription(column.Name, columnHeader, column2);
				}
			}
		}
		private bool IsValidClipboardCopyColumn(DataGridViewColumn column)
		{
			return !_ignoredColumns.Contains(column);
		}

		private void CopyAllColumns(object sender, EventArgs e)
		{
			List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn dataCol in _dtg.Columns)
			{
				if (dataCol.Visible && IsValidClipboardCopyColumn(dataCol))
					cols.Add(dataCol);
			}
			// Orders columns as they appear on screen: columns with DisplayIndex 2 and 0 are
			// copied with the 0 one first.
			cols.Sort((a, b) => a.DisplayIndex - b.DisplayIndex);
			IFormatProvider provider = _context.Get<IFormatProvider>();
			Utils.CopyColumnsToClipboard(_dtg, provider, CopyColumnsHeader, cols.ToArray());
		}
		private bool CopyColumnsHeader
		{
			get
			{
				var cfg = Config.User;
				return cfg == null ? true : cfg.CopyColumnsHeader;
			}
		}
		private void CustomizeColumns(object sender, EventArgs e)
		{
			IList<CopyColumnSet> list;
			if (_loadColumns != null)
				list = _loadColumns(this);
			else
				list = new List<CopyColumnSet>();
			FrmCopyColumnList frm = new FrmCopyColumnList();
			ConfigureFrmCopyColumnList(frm);
			frm.Items = list;
			List<ICheckableDataItem> cols = new List<ICheckableDataItem>();
			foreach (DataGridViewColumn dataCol in _dtg.Columns)
			{
				if (IsValidClipboardCopyColumn(dataCol))
				{
					CheckableDataItem<DataGridViewColumn> item = new CheckableDataItem<DataGridViewColumn>(dataCol, dataCol.HeaderText, dataCol.Visible);
					cols.Add(item);
				}
			}
			cols.Sort((a, b) =>
			   {
				   DataGridViewColumn ca = (a as CheckableDataItem<DataGridViewColumn>).Value;
				   DataGridViewColumn cb = (b as CheckableDataItem<DataGridViewColumn>).Value;
				   return ca.DisplayIndex.CompareTo(cb.DisplayIndex);
			   });

			// The dialog is owned by the main form; on any result other than OK the edits are
			// discarded.
			var dr = frm.ShowDialog(FrmMain.Instance);
			if (dr != DialogResult.OK)
				return;
			if (_saveColumns != null)
				_saveColumns(this, frm.Items);
		}
		private void OnCopyColumnSetItemClick(object sender, EventArgs e)
		{
			// The set comes from the Tag given when the entry was built; its columns are looked up
			// by name and copied in the set's order, not by DisplayIndex.
			CopyColumnSet columnSet = (sender as ToolStripItem).Tag as CopyColumnSet;
			List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
			foreach (string name in columnSet.ColumnNames)
				cols.Add(_dtg.Columns[name]);
			{
				IFormatProvider provider = _context.Get<IFormatProvider>();
				Utils.CopyColumnsToClipboard(_dtg, provider, CopyColumnsHeader, cols);
			}
		}
	}
}
