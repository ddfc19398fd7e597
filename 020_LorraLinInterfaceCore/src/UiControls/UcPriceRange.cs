/*
 * A WinForms user control for editing a list of price-range rows, each holding a percentage
 * offset, a price and a volume participation, shown in a DataGridView that is bound to a
 * BindingList. Once a symbol with a close price is set, each row's price is derived from its
 * percentage, or its percentage from its price, using the rounding mode chosen in the combo box.
 * Typed text goes through CellParsing (text to double, with double.MinValue meaning empty), then
 * CellEndEdit (records which field the user set and recomputes that row), then the validation
 * overloads, which write per-cell error texts. Every error-text change rebuilds the summary label.
 * ValidateChildren reports failure while any cell still carries an error text.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Logging;

#endregion

namespace LorraLin.Interface.Core.UiControls
{
    public class UcPriceRange : UserControl
    {
        /// <summary>
        /// Extra rounding mode that UpdateCalculatedValues handles itself. Prices derived from a
        /// percentage stay unrounded, and percentages derived from a price are rounded to nearest
        /// at 4 places. Callers translate it before reaching Round, whose switch has no branch for
        /// it.
        /// </summary>
        private const RoundingOptions ROUND_ONLY_PERC = (RoundingOptions) 100;

        #region CondParams

        /// <summary>
        /// Row model bound to the grid. double.MinValue in Perc, Px or VolPartic means "not
        /// filled", and formatting, validation and calculation all test for it. PercSetByUser
        /// decides the direction of the calculation: true derives Px from Perc, false derives Perc
        /// from Px.
        /// </summary>
        private class CondParams : ICondParams
        {
            private bool _percSetByUser;
            private double _perc;
            private double _px;
            private double _volPartic;

            /// <summary>
            /// All three values start empty. BindingList needs a parameterless constructor to
            /// create items for the grid's new row.
            /// </summary>
            public CondParams()
            {
                _perc = double.MinValue;
                _px = double.MinValue;
                _volPartic = double.MinValue;
            }

            /// <summary>
            /// Defaults to percentage-driven, so Px will be recomputed from Perc.
            /// </summary>
            public CondParams(double perc, double px, double volPartic) :
                this(perc, px, volPartic, true)
            {
            }

            public CondParams(double perc, double px, double volPartic, bool percSetByUser)
            {
                _perc = perc;
                _px = px;
                _volPartic = volPartic;
                _percSetByUser = percSetByUser;
            }

            public bool PercSetByUser
            {
                get { return _percSetByUser; }
                set { _percSetByUser = value; }
            }

            public double Perc
            {
                get { return _perc; }
                set { _perc = value; }
            }

            public double Px
            {
                get { return _px; }
                set { _px = value; }
            }

            public double VolPartic
            {
                get { return _volPartic; }
                set { _volPartic = value; }
            }

            /// <summary>
            /// Always empty; the text in the Cond column is produced entirely by dtg_CellFormatting
            /// from the neighbouring rows.
            /// </summary>
            public string Cond => string.Empty;
        }

        #endregion

        /// <summary>
        /// Read-only view of a row handed out by Params; empty values arrive as double.MinValue.
        /// </summary>
        public interface ICondParams
        {
            double Perc { get; }
            double Px { get; }
            double VolPartic { get; }
        }

        #region Constructors

        public UcPriceRange()
        {
            InitializeComponent();
            // With auto-generation off, only the designer columns appear, and they are matched to
            // CondParams by DataPropertyName.
            dtg.AutoGenerateColumns = false;
            dtg.DataSource = _params;
        }

        #endregion

        #region Public Props

        /// <summary>
        /// Changing the symbol recomputes every row against that symbol's close price; if no close
        /// price is available, the rows are left unchanged.
        /// </summary>
        public string Symbol
        {
            get { return _symbol; }
            set
            {
                _symbol = value;
                UpdateAllCalculatedValues();
            }
        }

        public IList<ICondParams> Params
        {
            // A new list on each call, so adding to or removing from it does not touch the grid.
            // The items are the same CondParams instances held in _params.
            get { return new List<ICondParams>(_params.Cast<ICondParams>()); }
        }

        /// <summary>
        /// Collects, per grid row that has errors, the row index and a list of (column header text,
        /// error text) pairs; rows without errors are omitted. Example: an error only in row 2's
        /// price cell yields one entry (2, [(header of colPx, message)]).
        /// </summary>
        private IList<tuple<int, IList<tuple<string, string>>>> ErrorTexts
        {
            get
            {
                List<tuple<int, IList<tuple<string, string>>>> errorRows = new List<tuple<int, IList<tuple<string, string>>>>();
                foreach (DataGridViewRow row in dtg.Rows)
                {
                    IList<tuple<string, string>> errorRow = null;
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        string error = cell.ErrorText;
                        if (string.IsNullOrEmpty(error) == false)
                        {
                            if (errorRow == null)
                            {
                                errorRow = new List<tuple<string, string>>();
                                // The row's list is registered once, at its first error, and later
                                // errors of the same row are appended to it by reference.
                                errorRows.Add(tuple.Make(row.Index, errorRow));
                            }
                            errorRow.Add(tuple.Make(dtg.Columns[cell.ColumnIndex].HeaderText, error));
                        }
                    }
                }
                return errorRows;
            }
        }

        /// <summary>
        /// Falls back to NoRounding while nothing is selected in the combo box.
        /// </summary>
        public RoundingOptions RoundDir // defines how to round Px
        {
            get
            {
                return DataItem<RoundingOptions>.
                    GetSelectedItemOrDefault(cmbRoundDir, RoundingOptions.NoRounding);
            }
            set { DataItem<RoundingOptions>.SetSelectedItem(cmbRoundDir, value); }
        }

        /// <summary>
        /// Decides what RoundAgressive and RoundConservative mean: when true, aggressive rounds up
        /// and conservative rounds down, and the reverse when false. Changing it recomputes all
        /// rows.
        /// </summary>
        public bool AgressiveIsUp
        {
            get { return _agressiveIsUp; }
            set
            {
                _agressiveIsUp = value;
                UpdateAllCalculatedValues();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The data source is detached while the list changes and then rebound, so the grid
        /// rebuilds its rows and DataBindingComplete reruns the last-row highlighting. The new row
        /// is price-driven (percSetByUser false), so only its percentage gets computed.
        /// </summary>
        internal void AddParam(double px, double part)
        {
            dtg.DataSource = null;
            _params.Add(new CondParams(double.MinValue, px, part, false));
            dtg.DataSource = _params;
            UpdateCalculatedValues(_params.Count - 1);
        }

        /// <summary>
        /// Same detach and rebind pattern as AddParam, which leaves the grid with only its new-row
        /// placeholder.
        /// </summary>
        internal void ClearParams()
        {
            dtg.DataSource = null;
            _params.Clear();
            dtg.DataSource = _params;
        }

        /// <summary>
        /// Gathers the distinct row indices of all selected cells and drops the new-row
        /// placeholder. It then lists the affected rows in a Yes/No confirmation and removes the
        /// confirmed ones with the grid unbound.
        /// </summary>
        public void DeleteSelectedRows()
        {
            DictionarySet<int> indices = new DictionarySet<int>();
            foreach (DataGridViewCell selCell in dtg.SelectedCells)
            {
                indices.Set(selCell.RowIndex);
            }
            if (dtg.Rows[dtg.Rows.Count - 1].IsNewRow)
            {
                indices.Remove(dtg.Rows.Count - 1);
            }
            if (indices.Count == 0)
            {
                return;
            }
            SeparatorStringBuilder str = new SeparatorStringBuilder(Environment.NewLine);
            foreach (int inx in indices)
            {
                CondParams param = _params[inx];
                str.AppendFormat(" - {0}% / {1} -> {2}", param.Perc, param.Px, param.VolPartic);
            }
            DialogResult res = MessageBox.Show(
                this,
                                  string.Format("Remover a(s) {0} linha(s) selecionada(s)?" + Environment.NewLine + "{1}", indices.Count, str),
                "Confirme remoção",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            if (res != DialogResult.Yes)
            {
                return;
            }
            dtg.DataSource = null;
            List<int> list = new List<int>(indices);
            list.Sort();
            // Removing from the highest index down keeps the lower indices valid. Example: with
            // rows 1 and 3 selected, row 3 goes first, so row 1 is still row 1 when it is removed.
            foreach (int inx in list.Reverse<int>())
            {
                _params.RemoveAt(inx);
            }
            dtg.DataSource = _params;
        }

        /// <summary>
        /// Puts the caret into the percentage cell of the last grid row, which is the new-row
        /// placeholder, and starts editing with its text selected, ready for the user to type a new
        /// row.
        /// </summary>
        public void MoveCursorToNewRowPerc()
        {
            dtg.ClearSelection();
            DataGridViewCell cell = dtg[colPerc.Index, dtg.Rows.Count - 1];
            cell.Selected = true;
            dtg.CurrentCell = cell;
            dtg.BeginEdit(true);
        }

        /// <summary>
        /// Persists only the rounding mode; the rows themselves are not saved here.
        /// </summary>
        public void SavePreferences()
        {
            Config.User.PriceRangeRoundingOption = RoundDir;
        }

        #endregion

        #region Private and Protected Methods

        /// <summary>
        /// The combo box is filled here rather than in the constructor, then set to the user's
        /// saved mode when a user configuration exists. Finally every row is revalidated against
        /// the stored values.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            cmbRoundDir.Items.Add(new DataItem<RoundingOptions>(RoundingOptions.RoundConservative, "Conservador"));
            cmbRoundDir.Items.Add(new DataItem<RoundingOptions>(RoundingOptions.RoundAgressive, "Agressivo"));
            cmbRoundDir.Items.Add(new DataItem<RoundingOptions>(RoundingOptions.RoundToNearest, "Mais próximo"));
            cmbRoundDir.Items.Add(new DataItem<RoundingOptions>(RoundingOptions.RoundDown, "Para baixo"));
            cmbRoundDir.Items.Add(new DataItem<RoundingOptions>(RoundingOptions.RoundUp, "Para cima"));
            cmbRoundDir.Items.Add(new DataItem<RoundingOptions>(RoundingOptions.NoRounding, "Não arredondar"));
            cmbRoundDir.Items.Add(new DataItem<RoundingOptions>(ROUND_ONLY_PERC, "Arredondar apenas % (Fecham.)"));

            if (Config.User != null)
            {
                RoundDir = Config.User.PriceRangeRoundingOption;
            }

            ReValidateAll();
        }

        /// <summary>
        /// Validates from the values stored in _params rather than the grid text. The Math.Min
        /// bound keeps the loop inside both collections, since the grid may hold an extra new-row
        /// placeholder.
        /// </summary>
        public void ReValidateAll()
        {
            int count = Math.Min(dtg.Rows.Count, _params.Count);
            for (int inx = 0; inx < count; inx++)
            {
                dtg_CellValidating(dtg, inx, colPerc.Index);
                dtg_CellValidating(dtg, inx, colPx.Index);
                dtg_CellValidating(dtg, inx, colVolPartic.Index);
            }
        }

        /// <summary>
        /// Besides the normal child validation, any cell still showing an error text makes the
        /// whole control invalid.
        /// </summary>
        public override bool ValidateChildren()
        {
            if (!base.ValidateChildren())
            {
                return false;
            }
            foreach (DataGridViewRow row in dtg.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (string.IsNullOrEmpty(cell.ErrorText) == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private void dtgVolPartic_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// Shows empty values as blank and writes into the read-only Cond column the price interval
        /// each row covers. The first row reads "px ≥", middle rows read "&lt;previous Px&gt; &gt;
        /// px ≥", and the last data row reads "px &lt; &lt;previous Px&gt;". Example: with data
        /// rows of Px 10, 8 and empty, the column shows "px ≥", "10 &gt; px ≥", "px &lt; 8".
        /// </summary>
        private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridViewColumn col = dtg.Columns[e.ColumnIndex];
            CondParams prevParams = null;
            if (e.RowIndex > 0)
            {
                prevParams = (CondParams) dtg.Rows[e.RowIndex - 1].DataBoundItem;
            }
            // This runs before the switch, so an empty Px or Perc is already a string and skips
            // the numeric formatting below.
            if (e.Value is double && (double) e.Value == double.MinValue)
            {
                e.Value = "";
                e.FormattingApplied = true;
            }
            int rowCount = dtg.Rows.Count;
            // rowCount excludes the new-row placeholder, so that row's Cond cell is left blank.
            if (dtg.Rows[rowCount - 1].IsNewRow)
            {
                --rowCount;
            }
            switch (col.DataPropertyName)
            {
                case "Cond":
                    if (e.RowIndex >= rowCount)
                    {
                        e.Value = "";
                        e.FormattingApplied = true;
                        break;
                    }
                    if (e.RowIndex == 0)
                    {
                        e.Value = "px ≥";
                        e.FormattingApplied = true;
                        break;
                    }
                    if (e.RowIndex < rowCount - 1)
                    {
                        // intermediary row
                        if (prevParams != null && prevParams.Px != double.MinValue)
                        {
                            e.Value = prevParams.Px + " > px ≥";
                        }
                        else
                        {
                            e.Value = "? > px ≥";
                        }
                        e.FormattingApplied = true;
                        break;
                    }
                    if (e.RowIndex >= rowCount)
                    {
                        break;
                    }
                    if (prevParams != null && prevParams.Px != double.MinValue)
                    {
                        e.Value = "px < " + prevParams.Px;
                    }
                    else
                    {
                        e.Value = "px < ?";
                    }
                    e.FormattingApplied = true;
                    break;
                case "Px":
                case "Perc":
                    if (e.Value is double)
                    {
                        double value = (double) e.Value;
                        // Rounding to 13 places hides floating-point noise from the calculated
                        // values. For example, 97.69999999999999 is shown as 97.7.
                        e.Value = Math.Round(value, 13).ToString();
                        e.FormattingApplied = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs after every rebind. When the row just above the placeholder has neither price nor
        /// percentage, it is the volume-only closing row, and its price and percentage cells are
        /// greyed. If that row is row 0, it is also the only data row, so an error asks for at
        /// least one row with a price or percentage. When no such row exists and there is more than
        /// one row, the placeholder's volume cell is flagged to ask for a volume-only last row;
        /// otherwise that flag is cleared.
        /// </summary>
        private void dtg_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            bool somethingSelected = false;
            for (int inx = 0; inx < dtg.Rows.Count; inx++)
            {
                DataGridViewRow row = dtg.Rows[inx];
                CondParams param = (CondParams) row.DataBoundItem;
                // Count - 2 assumes the last grid row is the new-row placeholder, so this is the
                // last data row.
                if (inx == dtg.Rows.Count - 2 &&
                    param.Px == double.MinValue &&
                    param.Perc == double.MinValue)
                {
                    row.Cells["colPx"].Style.BackColor = Color.Gainsboro;
                    row.Cells["colPerc"].Style.BackColor = Color.Gainsboro;
                    string text = null;
                    if (inx == 0)
                    {
                        text = "Preencha pelo menos uma linha com preço e/ou percentagem.";
                    }
                    SetErrorText(text, row.Cells["colPx"], row.Cells["colPerc"]);
                    somethingSelected = true;
                }
                else
                {
                    row.Cells["colPx"].Style.BackColor = Color.White;
                    row.Cells["colPerc"].Style.BackColor = Color.White;
                }
            }
            if (!somethingSelected && dtg.Rows.Count > 1)
            {
                SetErrorText(
                    "Preencha a última linha apenas com 'Partic. Vol.'",
                    dtg.Rows[dtg.Rows.Count - 1].Cells["colVolPartic"]);
            }
            else if (dtg.Rows.Count > 0) // Mono binds before the grid has its new-row placeholder: no row yet
            {
                SetErrorText(null, dtg.Rows[dtg.Rows.Count - 1].Cells["colVolPartic"]);
            }
        }

        /// <summary>
        /// Every error-text change goes through here, so the summary label is rebuilt after each
        /// batch of cells is updated.
        /// </summary>
        private void SetErrorText(string text, params DataGridViewCell[] cells)
        {
            foreach (DataGridViewCell cell in cells)
            {
                cell.ErrorText = text;
            }
            UpdateErrorTexts();
        }

        /// <summary>
        /// Builds one line per row that has errors, numbered from 1, for the summary label. Headers
        /// shorter than three characters get wrapped in a "Coluna" label. Example: row index 2 with
        /// a header "%" gives "Na linha 3,  Coluna '%': Deve ser número válido".
        /// </summary>
        private void UpdateErrorTexts()
        {
            IList<tuple<int, IList<tuple<string, string>>>> errs = ErrorTexts;
            StringBuilder str = new StringBuilder();
            foreach (tuple<int, IList<tuple<string, string>>> row in errs)
            {
                str.AppendFormat("Na linha {0},", row.First + 1);
                foreach (tuple<string, string> err in row.Second)
                {
                    string title = err.First;
                    if (title.Length < 3)
                    {
                        title = string.Format("Coluna '{0}'", title);
                    }
                    str.AppendFormat("  {0}: {1}", title, err.Second);
                }
                str.Append(Environment.NewLine);
            }
            lblErrorTexts.Text = str.ToString();
        }

        /// <summary>
        /// Same volume-only-last-row test as in dtg_DataBindingComplete and the validation code:
        /// the row just above the placeholder has no price and no percentage.
        /// </summary>
        private bool IsLastVolParticOnlyRow(int index)
        {
            DataGridViewRow row = dtg.Rows[index];
            CondParams param = (CondParams) row.DataBoundItem;
            return (index == dtg.Rows.Count - 2 && param.Px == double.MinValue &&
                    param.Perc == double.MinValue);
        }

        /// <summary>
        /// When a row is added, the row before it is no longer the placeholder, so the volume hint
        /// that DataBindingComplete may have placed there is cleared.
        /// </summary>
        private void dtg_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (e.RowIndex > 0)
            {
                SetErrorText(null, dtg.Rows[e.RowIndex - 1].Cells[colVolPartic.Index]);
            }
        }

        private void dtg_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
        }

        /// <summary>
        /// The grid reuses its editing TextBox, so the KeyPress handler attached in
        /// dtg_EditingControlShowing is removed here to stop handlers piling up across edits. The
        /// edited column then decides the calculation direction: editing Px makes Perc derived, and
        /// editing Perc makes Px derived. After that, the row is recomputed.
        /// </summary>
        private void dtg_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            tmCheckRows.Start();

            // detach the editing control's KeyPress handler
            TextBox txt = _lastEditingControl as TextBox;
            if (txt != null)
            {
                txt.KeyPress -= EditingControl_KeyPress;
            }

            // DataBoundItem can be null, in which case the direction flag is left alone.
            CondParams param = (CondParams) dtg.Rows[e.RowIndex].DataBoundItem;
            if (param != null)
            {
                switch (dtg.Columns[e.ColumnIndex].DataPropertyName)
                {
                    case "Px":
                        param.PercSetByUser = false;
                        break;
                    case "Perc":
                        param.PercSetByUser = true;
                        break;
                }
            }
            UpdateCalculatedValues(e.RowIndex);
        }

        private void UpdateAllCalculatedValues()
        {
            List<int> indices = new List<int>();
            for (int i = 0; i < _params.Count; i++)
            {
                indices.Add(i);
            }
            UpdateCalculatedValues(indices);
        }

        private void UpdateCalculatedValues(int rowIndex)
        {
            UpdateCalculatedValues(new SingleEnumerable<int>(rowIndex));
        }

        /// <summary>
        /// Does nothing without a close price. For a percentage-driven row, Px = close × (1 +
        /// Perc/100), rounded with the security's decimal digits unless the mode is
        /// ROUND_ONLY_PERC. Example: close 50 and Perc -2.5 give 48.75. For a price-driven row,
        /// Perc = 100 × (Px − close) / close, rounded at 4 places with the same mode. Example:
        /// close 30 and Px 29 give -3.3333 with nearest rounding. An empty driving value empties
        /// the derived one.
        /// </summary>
        private void UpdateCalculatedValues(IEnumerable<int> rowIndices)
        {
            double closePx = double.MinValue;
            if (_symbol != null)
            {
                closePx = DataManager.GetClosePrice(_symbol);
            }
            if (closePx == double.MinValue)
            {
                return;
            }
            foreach (int rowInx in rowIndices)
            {
                CondParams param = _params[rowInx];
                if (param.PercSetByUser)
                {
                    if (param.Perc != double.MinValue)
                    {
                        double px = closePx + (closePx*param.Perc*0.01);
                        if (RoundDir != ROUND_ONLY_PERC)
                        {
                            param.Px = RoundPx(px, RoundDir);
                        }
                        else
                        {
                            param.Px = px;
                        }
                    }
                    else
                    {
                        param.Px = double.MinValue;
                    }
                }
                else
                {
                    if (param.Px != double.MinValue)
                    {
                        double perc = 100*(param.Px - closePx)/closePx;
                        RoundingOptions roundDir = RoundDir;
                        if (roundDir == ROUND_ONLY_PERC)
                        {
                            roundDir = RoundingOptions.RoundToNearest;
                        }
                        param.Perc = Round(perc, roundDir, 4);
                    }
                    else
                    {
                        param.Perc = double.MinValue;
                    }
                }
                // Reassigning the same object through the BindingList indexer raises a
                // list-changed notification, which makes the grid repaint the row with the new
                // values.
                _params[rowInx] = param;
            }
            // update error strings
            foreach (int rowInx in rowIndices)
            {
                CondParams param = _params[rowInx];
                dtg_CellValidating(dtg, rowInx, colPx.Index, param.Px.ToString());
                dtg_CellValidating(dtg, rowInx, colPerc.Index, param.Perc.ToString());
            }
        }

        /// <summary>
        /// Only the first character of each separator is compared. Example: in a culture with '.'
        /// for grouping and ',' for decimals, typing '.' enters ','.
        /// </summary>
        private void EditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            var ni = culture.NumberFormat;
            if (e.KeyChar == ni.NumberGroupSeparator[0]) {
                e.KeyChar = ni.NumberDecimalSeparator[0];
            }
        }

        /// <summary>
        /// Escape discards the current edit and is marked handled. Delete goes through
        /// DeleteSelectedRows, which still asks for confirmation.
        /// </summary>
        private void dtg_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    dtg.CancelEdit();
                    e.Handled = true;
                    break;
                case Keys.Delete:
                    DeleteSelectedRows();
                    break;
            }
        }

        private void dtg_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
        }

        private void dtg_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void tmCheckRows_Tick(object sender, EventArgs e)
        {
        }

        private void dtg_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
        }

        /// <summary>
        /// The control is remembered so that dtg_CellEndEdit can detach the KeyPress handler added
        /// below.
        /// </summary>
        private void dtg_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            _lastEditingControl = e.Control;
            // change characters being typed:
            // replace the group separator with the decimal separator
            TextBox txt = e.Control as TextBox;
            if (txt != null)
            {
                txt.KeyPress += EditingControl_KeyPress;
            }
        }

        #region Cell Validation

        /// <summary>
        /// Checks the typed text (the formatted value), not the stored value. It never sets
        /// e.Cancel, so an invalid entry only marks the cell, and the user can still leave it.
        /// </summary>
        private void dtg_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            dtg_CellValidating(sender, e.RowIndex, e.ColumnIndex, e.FormattedValue);
        }

        /// <summary>
        /// Reads the current stored value of the row for the given column. Only the percentage,
        /// price and volume columns are accepted, and any other column index, including Cond,
        /// throws.
        /// </summary>
        private void dtg_CellValidating(object sender, int rowIndex, int colIndex)
        {
            object value;
            if (colIndex == colVolPartic.Index)
            {
                value = _params[rowIndex].VolPartic;
            }
            else if (colIndex == colPx.Index)
            {
                value = _params[rowIndex].Px;
            }
            else if (colIndex == colPerc.Index)
            {
                value = _params[rowIndex].Perc;
            }
            else
            {
                throw new InvalidProgramException(string.Format("Error validating column #{0}", colIndex));
            }
            dtg_CellValidating(sender, rowIndex, colIndex, value);
        }

        /// <summary>
        /// The placeholder row only gets a hint: an error when it is the only row, and a clear
        /// otherwise. For other rows, blank price and percentage are accepted on the volume-only
        /// last row. Elsewhere the value must parse as a number, must not be double.MinValue, and
        /// must be strictly below the previous row's value and strictly above the next row's.
        /// Example: between rows with Px 10 and 8, only values greater than 8 and less than 10
        /// pass.
        /// </summary>
        private void dtg_CellValidating(object sender, int rowIndex, int colIndex, object valueObj)
        {
            DataGridViewCell cell = dtg[colIndex, rowIndex];
            if (dtg.Rows[rowIndex].IsNewRow)
            {
                if (dtg.Rows.Count == 1)
                {
                    SetErrorText("Preencha ao menos uma linha completa e apenas 'Vol. Partic.' na última linha.", cell);
                }
                else
                {
                    SetErrorText(null, cell);
                }
                return;
            }
            DataGridViewColumn currentCol = dtg.Columns[colIndex];
            CondParams param = (CondParams) dtg.Rows[rowIndex].DataBoundItem;
            CondParams paramPrevRow = (rowIndex > 0) ? (CondParams) dtg.Rows[rowIndex - 1].DataBoundItem : null;
            CondParams paramNextRow = (rowIndex < dtg.Rows.Count - 1) ?
                (CondParams) dtg.Rows[rowIndex + 1].DataBoundItem : null;
            switch (currentCol.DataPropertyName)
            {
                case "Cond":
                    break;
                default:
                    {
                        // the last row may hold only 'VolPartic'
                        if (rowIndex == dtg.Rows.Count - 2 && param.Px == double.MinValue &&
                            param.Perc == double.MinValue)
                        {
                            if (currentCol.DataPropertyName == "Perc" || currentCol.DataPropertyName == "Px")
                            {
                                SetErrorText(null, cell);
                                break;
                            }
                        }
                        // Typed text goes through double.TryParse, so blank text fails with "Deve
                        // ser número válido"; stored empty values reach the double.MinValue check
                        // below instead.
                        double val;
                        if (!double.TryParse(valueObj.ToString(), out val))
                        {
                            SetErrorText("Deve ser número válido", cell);
                            break;
                        }
                        switch (currentCol.DataPropertyName)
                        {
                            case "Perc":
                                if (val == double.MinValue)
                                {
                                    SetErrorText("Valor deve ser preenchido", cell);
                                }
                                else if (paramPrevRow != null && val >= paramPrevRow.Perc ||
                                         (paramNextRow != null && val <= paramNextRow.Perc))
                                {
                                    SetErrorText("Valors de preço e percentagem devem ser decrescentes.", cell);
                                }
                                else
                                {
                                    SetErrorText(null, cell);
                                }
                                break;
                            case "Px":
                                if (val == double.MinValue)
                                {
                                    SetErrorText("Valor deve ser preenchido", cell);
                                }
                                else if (paramPrevRow != null && val >= paramPrevRow.Px ||
                                         (paramNextRow != null && val <= paramNextRow.Px))
                                {
                                    SetErrorText("Valors de preço e percentagem devem ser decrescentes.", cell);
                                }
                                else
                                {
                                    SetErrorText(null, cell);
                                }
                                break;
                            case "VolPartic":
                                SetErrorText(null, cell);
                                break;
                        }
                        break;
                    }
            }
        }

        #endregion

        /// <summary>
        /// Converts typed text to a double using the current culture. Anything unparsable,
        /// including blank text, is stored as double.MinValue, which the rest of the control treats
        /// as empty.
        /// </summary>
        private void dtg_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            // change to numeric
            double val;
            if (double.TryParse(e.Value.ToString(), out val))
            {
                e.Value = val;
                e.ParsingApplied = true;
            }
            else
            {
                e.Value = double.MinValue;
                e.ParsingApplied = true;
            }
        }

        /// <summary>
        /// Handling this event keeps the grid from showing its default error dialog; the exception
        /// is only logged.
        /// </summary>
        private void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Log.Warning("Error no DataGrid: {0}", e.Exception.Message);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            MoveCursorToNewRowPerc();
        }

        private void btnErase_Click(object sender, EventArgs e)
        {
            DeleteSelectedRows();
        }

        /// <summary>
        /// A new rounding mode applies to every row at once.
        /// </summary>
        private void cmbRoundDir_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateAllCalculatedValues();
        }

        #region Rounding

        /// <summary>
        /// Uses the security's decimal digits, falling back to 2 when the security leaves them
        /// unset. Example: at 2 digits, RoundDown turns 48.756 into 48.75.
        /// </summary>
        private double RoundPx(double value, RoundingOptions option)
        {
            ISecurity sec = DataManager.GetSecurityOrDefault(_symbol);
            int dec = sec.DecimalDigits ?? 2;
            return Round(value, option, dec);
        }

        /// <summary>
        /// Aggressive and conservative are first resolved into up or down via _agressiveIsUp, then
        /// applied at the requested number of decimal places by scaling with 10^decimalPlaces.
        /// Example at 2 places: 48.756 rounds up to 48.76, down to 48.75, and to nearest 48.76.
        /// Math.Round uses midpoint-to-even, so 0.125 becomes 0.12.
        /// </summary>
        private double Round(double value, RoundingOptions option, int decimalPlaces)
        {
            switch (option)
            {
                case RoundingOptions.RoundAgressive:
                    if (_agressiveIsUp)
                    {
                        return Round(value, RoundingOptions.RoundUp, decimalPlaces);
                    }
                    return Round(value, RoundingOptions.RoundDown, decimalPlaces);
                case RoundingOptions.RoundConservative:
                    if (_agressiveIsUp)
                    {
                        return Round(value, RoundingOptions.RoundDown, decimalPlaces);
                    }
                    return Round(value, RoundingOptions.RoundUp, decimalPlaces);
                default:
                    double pow = Math.Pow(10, decimalPlaces);
                    switch (option)
                    {
                        case RoundingOptions.NoRounding:
                            return value;
                        case RoundingOptions.RoundUp:
                            return Math.Ceiling(value*pow)/pow;
                        case RoundingOptions.RoundDown:
                            return Math.Floor(value*pow)/pow;
                        case RoundingOptions.RoundToNearest:
                            return Math.Round(value*pow)/pow;
                        default:
                            throw new InvalidOperationException(string.Format("Invalid RoundingOption={0}", option));
                    }
            }
        }

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Row i of the grid is item i of this list; the grid's extra new-row placeholder has no
        /// entry here, which is why validation reads neighbours through DataBoundItem.
        /// </summary>
        private readonly BindingList<CondParams> _params = new BindingList<CondParams>();
        private bool _agressiveIsUp = true;
        private string _symbol;
        /// <summary>
        /// Last editor shown by the grid, kept only so its KeyPress handler can be detached when
        /// editing ends.
        /// </summary>
        private Control _lastEditingControl;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcPriceRange));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dtg = new System.Windows.Forms.DataGridView();
            this.colCond = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPerc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVolPartic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tmCheckRows = new System.Windows.Forms.Timer(this.components);
            this.btnErase = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lblErrorTexts = new System.Windows.Forms.Label();
            this.cmbRoundDir = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.tlp.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtg
            // 
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCond,
            this.colPerc,
            this.colPx,
            this.colVolPartic});
            this.dtg.Name = "dtg";
            this.dtg.RowHeadersVisible = false;
            this.tlp.SetRowSpan(this.dtg, 2);
            this.dtg.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dtg_CellBeginEdit);
            this.dtg.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtg_CellEndEdit);
            this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
            this.dtg.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dtg_CellParsing);
            this.dtg.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dtg_CellValidating);
            this.dtg.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dtg_DataBindingComplete);
            this.dtg.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtg_DataError);
            this.dtg.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dtg_EditingControlShowing);
            this.dtg.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtg_RowLeave);
            this.dtg.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dtg_RowsAdded);
            this.dtg.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dtg_RowStateChanged);
            this.dtg.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dtg_UserAddedRow);
            this.dtg.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtg_KeyDown);
            // 
            // colCond
            // 
            this.colCond.DataPropertyName = "Cond";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Gainsboro;
            this.colCond.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.colCond, "colCond");
            this.colCond.Name = "colCond";
            this.colCond.ReadOnly = true;
            // 
            // colPerc
            // 
            this.colPerc.DataPropertyName = "Perc";
            resources.ApplyResources(this.colPerc, "colPerc");
            this.colPerc.Name = "colPerc";
            // 
            // colPx
            // 
            this.colPx.DataPropertyName = "Px";
            resources.ApplyResources(this.colPx, "colPx");
            this.colPx.Name = "colPx";
            // 
            // colVolPartic
            // 
            this.colVolPartic.DataPropertyName = "VolPartic";
            resources.ApplyResources(this.colVolPartic, "colVolPartic");
            this.colVolPartic.Name = "colVolPartic";
            // 
            // tmCheckRows
            // 
            this.tmCheckRows.Interval = 50;
            this.tmCheckRows.Tick += new System.EventHandler(this.tmCheckRows_Tick);
            // 
            // btnErase
            // 
            this.btnErase.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
            resources.ApplyResources(this.btnErase, "btnErase");
            this.btnErase.Name = "btnErase";
            this.btnErase.UseVisualStyleBackColor = true;
            this.btnErase.Click += new System.EventHandler(this.btnErase_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::LorraLin.Interface.Core.Properties.Resources.add_blue;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lblErrorTexts
            // 
            resources.ApplyResources(this.lblErrorTexts, "lblErrorTexts");
            this.lblErrorTexts.AutoEllipsis = true;
            this.lblErrorTexts.Name = "lblErrorTexts";
            // 
            // cmbRoundDir
            // 
            this.cmbRoundDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRoundDir.DropDownWidth = 160;
            this.cmbRoundDir.FormattingEnabled = true;
            resources.ApplyResources(this.cmbRoundDir, "cmbRoundDir");
            this.cmbRoundDir.Name = "cmbRoundDir";
            this.cmbRoundDir.SelectedIndexChanged += new System.EventHandler(this.cmbRoundDir_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            this.tlp.Controls.Add(this.panel1, 1, 0);
            this.tlp.Controls.Add(this.dtg, 0, 0);
            this.tlp.Controls.Add(this.lblErrorTexts, 1, 1);
            this.tlp.Name = "tlp";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.btnErase);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cmbRoundDir);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // UcPriceRange
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tlp);
            this.Name = "UcPriceRange";
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.tlp.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The column fields' Index values are what the validation overloads and ReValidateAll use
        /// to pick which CondParams property a cell holds.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DataGridView dtg;
        private DataGridViewTextBoxColumn colCond;
        private DataGridViewTextBoxColumn colPerc;
        private DataGridViewTextBoxColumn colPx;
        private DataGridViewTextBoxColumn colVolPartic;
        private Timer tmCheckRows;
        private Button btnErase;
        private Button btnAdd;
        private Label lblErrorTexts;
        private TableLayoutPanel tlp;
        private Panel panel1;
        private ComboBox cmbRoundDir;
        private Label label1;
    }
}
