using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Fills a symbol box's dropdown grid (virtual mode, columns bound by DataPropertyName "Symbol"
	/// and "Details") from Securities, and handles the grid while it is open: keys typed there go
	/// into the box's text at TextInsertPos, Enter picks the selected row and raises EnterPressed,
	/// Escape or a click closes the list.
	/// </summary>
	public class DtgDropdownFiller
	{
		private CmbSymbol2 _cmb;
		private DataGridView _dtg;
		private List<IUiSecurity> _securities;

		public event Action<object> EnterPressed;

		public DataGridView Dtg
		{
			get { return _dtg; }
		}

		/// <summary>
		/// The caret position in the box's text while focus sits in the grid.
		/// </summary>
		public int TextInsertPos { get; set; }

		/// <summary>
		/// The rows listed; while none were set the whole feed list is shown.
		/// </summary>
		public List<IUiSecurity> Securities
		{
			get { return _securities ?? FeedDataMngr.AllSecuritiesSorted; }
			set
			{
				_securities = value;
				_dtg.RowCount = value == null ? 0 : value.Count;
				_dtg.Invalidate();
			}
		}

		/// <summary>
		/// The security of the selected row (null when none); setting selects its row, or clears
		/// the selection when it is not listed.
		/// </summary>
		public IUiSecurity SelectedSecurity
		{
			get
			{
				var list = Securities;
				if (_dtg.SelectedRows.Count == 0 || list == null)
					return null;
				int i = _dtg.SelectedRows[0].Index;
				return i < list.Count ? list[i] : null;
			}
			set
			{
				var list = Securities;
				int i = (value == null || list == null) ? -1 : list.IndexOf(value);
				_dtg.ClearSelection();
				if (i < 0 || i >= _dtg.RowCount)
					return;
				_dtg.Rows[i].Selected = true;
				_dtg.CurrentCell = _dtg.Rows[i].Cells[0];
			}
		}

		internal void Init(CmbSymbol2 cmb, Control dropdown, DataGridView dtg, bool designMode)
		{
			_cmb = cmb;
			_dtg = dtg;
			if (designMode)
				return;
			dtg.CellValueNeeded += OnCellValueNeeded;
			dtg.PreviewKeyDown += OnPreviewKeyDown;
			dtg.KeyPress += OnKeyPress;
			dtg.CellClick += OnCellClick;
		}

		private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			var list = Securities;
			if (list == null || e.RowIndex >= list.Count)
				return;
			var security = list[e.RowIndex];
			if (_dtg.Columns[e.ColumnIndex].DataPropertyName == "Symbol")
				e.Value = security.Symbol;
			else
				e.Value = security.ShortDesc;
		}

		private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
					Pick();
					var enterPressed = EnterPressed;
					if (enterPressed != null)
						enterPressed(this);
					break;
				case Keys.Escape:
					CloseDropdown();
					break;
				case Keys.Back:
					if (TextInsertPos > 0 && TextInsertPos <= _cmb.Text.Length)
					{
						TextInsertPos--;
						UpdateText(_cmb.Text.Remove(TextInsertPos, 1));
					}
					break;
			}
		}

		private void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			if (char.IsControl(e.KeyChar))
				return;
			var text = _cmb.Text;
			int pos = Math.Min(Math.Max(TextInsertPos, 0), text.Length);
			TextInsertPos = pos + 1;
			UpdateText(text.Insert(pos, char.ToUpper(e.KeyChar).ToString()));
			e.Handled = true;
		}

		private void OnCellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0)
				Pick();
		}

		/// <summary>
		/// The typed text goes into the box and the list is filtered again for it.
		/// </summary>
		private void UpdateText(string text)
		{
			_cmb.Text = text;
			_cmb.UpdateFilteredSecurities(false);
		}

		private void Pick()
		{
			var security = SelectedSecurity;
			if (security != null)
				_cmb.Text = security.Symbol;
			CloseDropdown();
		}

		private void CloseDropdown()
		{
			_cmb.HideDropDown();
			_cmb.Focus();
			_cmb.Select(_cmb.Text.Length, 0);
		}
	}
}
