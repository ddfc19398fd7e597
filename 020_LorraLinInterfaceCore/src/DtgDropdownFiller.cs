using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Fills a symbol combo's drop-down grid (virtual mode: symbol and short description) with
	/// the securities matching the typed text. While the list is open focus sits in the grid:
	/// typed characters go on into the combo's text at TextInsertPos, Enter or a click picks the
	/// selected row (raising EnterPressed), Escape closes the list.
	/// </summary>
	public class DtgDropdownFiller
	{
		private CmbSymbol2 _cmb;
		private DataGridView _dtg;
		private IList<IUiSecurity> _securities = new List<IUiSecurity>();

		public event Action<object> EnterPressed;

		/// <summary>Where typed characters are inserted into the combo's text.</summary>
		public int TextInsertPos { get; set; }

		public DataGridView Dtg
		{
			get { return _dtg; }
		}

		public IList<IUiSecurity> Securities
		{
			get { return _securities; }
			set
			{
				_securities = value ?? new List<IUiSecurity>();
				_dtg.RowCount = _securities.Count;
				_dtg.Invalidate();
			}
		}

		/// <summary>The security of the selected row; null when no row is selected.</summary>
		public IUiSecurity SelectedSecurity
		{
			get
			{
				var row = _dtg.CurrentRow;
				if (row == null || row.Index < 0 || row.Index >= _securities.Count || !row.Selected)
					return null;
				return _securities[row.Index];
			}
			set
			{
				int index = value == null ? -1 : _securities.IndexOf(value);
				_dtg.ClearSelection();
				if (index >= 0)
				{
					_dtg.CurrentCell = _dtg.Rows[index].Cells[0];
					_dtg.Rows[index].Selected = true;
				}
			}
		}

		internal void Init(CmbSymbol2 cmb, Control owner, DataGridView dtg, bool designMode)
		{
			_cmb = cmb;
			_dtg = dtg;
			if (designMode)
				return;
			_dtg.CellValueNeeded += OnCellValueNeeded;
			_dtg.KeyDown += OnKeyDown;
			_dtg.KeyPress += OnKeyPress;
			_dtg.CellClick += (s, e) => { if (e.RowIndex >= 0) Pick(); };
		}

		private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			if (e.RowIndex < 0 || e.RowIndex >= _securities.Count)
				return;
			var sec = _securities[e.RowIndex];
			e.Value = e.ColumnIndex == 0 ? sec.Symbol : sec.ShortDesc;
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
					e.Handled = true;
					Pick();
					break;
				case Keys.Escape:
					e.Handled = true;
					_cmb.HideDropDown();
					_cmb.Focus();
					break;
				case Keys.Back:
					e.Handled = true;
					string text = _cmb.Text;
					int pos = Math.Min(TextInsertPos, text.Length);
					if (pos > 0)
					{
						TextInsertPos = pos - 1;
						_cmb.Text = text.Remove(pos - 1, 1);
					}
					break;
			}
		}

		private void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			if (char.IsControl(e.KeyChar))
				return;
			e.Handled = true;
			string text = _cmb.Text;
			int pos = Math.Min(TextInsertPos, text.Length);
			TextInsertPos = pos + 1;
			_cmb.Text = text.Insert(pos, e.KeyChar.ToString());
		}

		private void Pick()
		{
			var sec = SelectedSecurity;
			if (sec != null)
				_cmb.Text = sec.Symbol;
			_cmb.HideDropDown();
			_cmb.Focus();
			if (EnterPressed != null)
				EnterPressed(this);
		}
	}
}
