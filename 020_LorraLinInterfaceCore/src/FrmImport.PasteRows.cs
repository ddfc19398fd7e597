/*
 * Backs the import form: its properties read the current options from combo boxes, check boxes and
 * the price text box, and its visibility flags show or hide option rows by setting row heights in
 * tlpOptions to 25 or 0. PasteDataIntoGrid turns pasted text rows into new rows of _table. It may
 * skip a header row, asks the user whether to continue when a line's cell count differs from the
 * expected columns, and parses each line in two passes so the symbol is already stored when a
 * quantity is rounded. Value alerts and invalid cross methods are gathered across all lines and
 * shown once at the end. UpdateBtnExecute reads _execute, the selected order type and the table's
 * row count to set the execute buttons.
 */
using NumericUpDown = System.Windows.Forms.NumericUpDown;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System.Linq;
using LorraLin.Common;
using System.Diagnostics;
using System.Text;
using System.Globalization;

namespace LorraLin.Interface.Core
{
    public partial class FrmImport : Form
    {
        /// <summary>
        /// Sets the execute button's label and image, then enables both execute buttons. With
        /// _execute true, child orders get the send label and every other type gets the
        /// configure-and-execute label; with _execute false, the button shows a confirm label. For
        /// example, an enabled type with 3 rows enables btnExecute, and btnExecuteQuickOrders too
        /// unless the type is ChildOrder; an empty table disables both.
        /// </summary>
        protected virtual void UpdateBtnExecute()
        {
            if( _execute)
            {
                var type = CurrentOrderType;
                if (type != OrderType.ChildOrder)
                {
                    btnExecute.Image = Properties.Resources.play_button;
                    btnExecute.Text = Properties.Resources.ConfigureAndExecute;
                }
                else
                {
                    btnExecute.Image =Properties.Resources.play_button;
                    btnExecute.Text = Properties.Resources.SendToExchange;
                }
            }
            else
            {
                btnExecute.Text = Properties.Resources.Confirm;
                btnExecute.Image = Properties.Resources.button_ok;
            }
            // Starts from whether the table has rows. A disabled order type forces this to false,
            // so neither button can be enabled for that type.
            bool hasRows = (_table.Rows.Count != 0);
            if (Config.Application.IsImportOrderTypeEnabled(CurrentOrderType))
            {
                // Passing null clears any earlier "unavailable" error on the combo once an enabled
                // type is selected.
                errorProvider.SetError(cmbOrderType, null);
            }
            else
            {
                hasRows = false;
                errorProvider.SetError(cmbOrderType, Properties.Resources.OrderTypeUnavailable);
            }
            btnExecute.Enabled = hasRows;
            // Quick orders are never offered for child orders, even when btnExecute is enabled.
            btnExecuteQuickOrders.Enabled = hasRows && CurrentOrderType != OrderType.ChildOrder;
        }

        /// <summary>
        /// Returns the _table field itself, not a copy, so callers read and change the same rows
        /// PasteDataIntoGrid adds.
        /// </summary>
        public DataTable ImportedValues
        {
            get { return _table; }
        }

        /// <summary>
        /// Exposes the nudNumLegs control typed only as Control, so callers can reach its general
        /// control members but not its numeric members without a cast.
        /// </summary>
        public Control NumLegs
        {
            get { return nudNumLegs; }
        }

        /// <summary>
        /// Returns OrderType.None when nothing is selected. UpdateBtnExecute passes that value on
        /// to the configuration check.
        /// </summary>
        public OrderType CurrentOrderType
        {
            get
            {
                if (cmbOrderType.SelectedIndex != -1)
                    return ((DataItem<OrderType>)cmbOrderType.SelectedItem).Value;
                else
                    return OrderType.None;
            }
            // Selection goes through the DataItem helper, which matches the wrapped enum value in
            // the combo's items.
            set { DataItem<OrderType>.SetSelectedItem(cmbOrderType, value); }
        }

        /// <summary>
        /// Falls back to PortfolioSource.Robot when no item is selected.
        /// </summary>
        public PortfolioSource CurrentPortfolioSource
        {
            get
            {
                if (cmbPortfolioSource.SelectedIndex != -1)
                    return ((DataItem<PortfolioSource>)cmbPortfolioSource.SelectedItem).Value;
                else
                    return PortfolioSource.Robot;
            }
            set { DataItem<PortfolioSource>.SetSelectedItem(cmbPortfolioSource, value); }
        }

        /// <summary>
        /// Prefers the selected list item. When none is selected it returns whatever text is typed
        /// in the combo box, which may be empty.
        /// </summary>
        public string CurrentUserText
        {
            get
            {
                if (cmbUserText.SelectedIndex != -1)
                    return cmbUserText.SelectedItem.ToString();
                else
                    return cmbUserText.Text;
            }
        }

        /// <summary>
        /// A checked chkPriceLimit0 takes priority and reports Manual, whatever the combo holds.
        /// Otherwise the selected combo value is used, and Market when nothing is selected.
        /// </summary>
        public Orders.PriceType CurrentPriceType
        {
            get
            {
                if (chkPriceLimit0.Checked)
                    return Orders.PriceType.Manual;
                else if (cmbPriceType.SelectedIndex != -1)
                    return DataItem<Orders.PriceType>.GetSelectedItem(cmbPriceType);
                else
                    return Orders.PriceType.Market;
            }
            // Only changes the combo, so while chkPriceLimit0 is checked the getter still returns
            // Manual after a set.
            set
            {
                DataItem<Orders.PriceType>.SetSelectedItem(cmbPriceType, value);
            }
        }

        /// <summary>
        /// Visibility is tracked through the height of row 3 of tlpOptions, not the controls'
        /// Visible flags. Height 0 collapses the row and 25 restores it, and the label and combo
        /// are hidden or shown alongside it.
        /// </summary>
        private bool CmbClientVisible
        {
            get { return tlpOptions.RowStyles[3].Height != 0; }
            set
            {
                if (value)
                {
                    tlpOptions.RowStyles[3].Height = 25;
                }
                else
                {
                    tlpOptions.RowStyles[3].Height = 0;
                }
                lblClientAccount.Visible = value;
                cmbClientAccount.Visible = value;
            }
        }

        /// <summary>
        /// Same height-based scheme as CmbClientVisible, using row 5 of tlpOptions for the
        /// quantity-rounding label and combo. PasteDataIntoGrid rounds only when that combo is both
        /// enabled and visible.
        /// </summary>
        private bool QtyRoundingVisible
        {
            get { return tlpOptions.RowStyles[5].Height != 0; }
            set
            {
                if (value)
                {
                    tlpOptions.RowStyles[5].Height = 25;
                }
                else
                {
                    tlpOptions.RowStyles[5].Height = 0;
                }
                lblQtyRounding.Visible = value;
                cmbQtyRoundingType.Visible = value;
            }
        }

        /// <summary>
        /// Parses the price text with the format provider held in _context. Text that does not
        /// parse, including empty text, yields double.MinValue, so callers must test for that value
        /// rather than for zero.
        /// </summary>
        public double Price
        {
            get
            {
                double result;
                if (double.TryParse(txtPrice.Text, System.Globalization.NumberStyles.Number, _context.Get<IFormatProvider>(), out result))
                {
                    return result;
                }
                else
                {
                    return double.MinValue;
                }
            }
            set
            {
                // Formats the value with the same provider the getter parses with, so a value that
                // is set reads back the same way.
                txtPrice.Text = value.ToString(_context.Get<IFormatProvider>());
            }
        }

        /// <summary>
        /// Same height-based scheme, using row 2 of tlpOptions for the leg-count control and its
        /// label.
        /// </summary>
        private bool NumLegsVisible
        {
            get { return tlpOptions.RowStyles[2].Height != 0; }
            set
            {
                if (value)
                {
                    tlpOptions.RowStyles[2].Height = 25;
                }
                else
                {
                    tlpOptions.RowStyles[2].Height = 0;
                }
                nudNumLegs.Visible = value;
                lblNumLegs.Visible = value;
            }
        }

        /// <summary>
        /// Row 4 of tlpOptions holds the price type, price text and price label. Changing it also
        /// refreshes the PriceLimit column.
        /// </summary>
        private bool PriceControlsVisible
        {
            get { return tlpOptions.RowStyles[4].Height != 0; }
            set
            {
                if (value)
                {
                    tlpOptions.RowStyles[4].Height = 25;
                }
                else
                {
                    tlpOptions.RowStyles[4].Height = 0;
                }

                cmbPriceType.Visible = value;
                txtPrice.Visible = value;
                lblPrice.Visible = value;

                // The refresh runs only when _selfUpdate is not already locked. It holds the lock
                // while it runs, so anything UpdatePriceLimitColumn triggers that checks the same
                // lock does not refresh again inside it.
                if (!_selfUpdate.Locked)
                {
                    using (_selfUpdate.CreateLock())
                    {
                        UpdatePriceLimitColumn();
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as any row has a non-null PriceLimit0. An empty table, or one where every
        /// PriceLimit0 is DBNull, gives false.
        /// </summary>
        private bool HasItemsWithPrice
        {
            get
            {
                foreach (DataRow row in _table.Rows)
                {
                    if (row["PriceLimit0"] != DBNull.Value)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private bool CheckError
        {
            get { return _checkError; }
            set { _checkError = value; }
        }

        public ErrorProvider ErrorProvider
        {
            get { return errorProvider; }
        }

        public CmbClientAccount CmbClientAccount
        {
            get { return cmbClientAccount; }
        }

        public ComboBox CmbUserText
        {
            get { return cmbUserText; }
        }

        public bool Execute
        {
            get { return _execute; }
            set { _execute = value; }
        }

        /// <summary>
        /// Reads the button's real Enabled state but writes through SetExecuteEnabled rather than
        /// setting the button directly.
        /// </summary>
        public bool ExecuteEnabled
        {
            get { return btnExecute.Enabled; }
            set { SetExecuteEnabled(value); }
        }

        public bool ImportInvertSellPercentage
        {
            get { return chkInvertSellPerc.Checked; }
        }

        /// <summary>
        /// Appends one _table row per pasted line and never clears earlier rows. It returns false
        /// only when CheckPasteColumnNames reports a header and sets result to true; in every other
        /// case it returns true, even when lines failed to parse or the user stopped the import.
        /// </summary>
        private bool PasteDataIntoGrid(List<string[]> rows)
        {
            String fieldName;
            // Only decides whether the list of table column names is added to the per-row log
            // text. It is cleared after the first row.
            bool removeHeaders= true;
            StringBuilder alerts = new StringBuilder();
            SeparatorStringBuilder roundingLogs = new SeparatorStringBuilder("; ");
            // Numbers, times and dates in the pasted text are read with the user's configured
            // import culture, not the form's format provider.
            var culture = new CultureInfo(Config.User.ImportCultureInfo);
            bool testNextLinesHeader = false;
            // Holds distinct cross-method values that were not recognised. The set removes
            // duplicates, so a value repeated on several lines is reported once after the loop.
            HashSet<string> crossMethodSet = new HashSet<string>();
            RoundingOptions rountingOp;
            // Rounding applies only when the rounding combo is enabled and visible; otherwise
            // quantities are stored exactly as parsed.
            if (cmbQtyRoundingType.Enabled && cmbQtyRoundingType.Visible)
            {
                rountingOp = DataItem<RoundingOptions>.GetSelectedItem(cmbQtyRoundingType);
            }
            else
            {
                rountingOp = RoundingOptions.NoRounding;
            }
            int i = 0;
            Boolean result;
            // When CheckPasteColumnNames returns true, the first line is treated as a header. A
            // true result aborts the whole paste; a false one starts at index 1 and replaces the
            // first line in the caller's list with an empty array.
            if (CheckPasteColumnNames(rows[0], out result))
            {
                if (result) return false;
                i = 1;
                rows[0] = new string[0];
            }
            for (; i < rows.Count; i++)
            {
                String[] row = rows[i];
                testNextLinesHeader = rows[i] == rows[0];
                bool hasNonEmpty = false;
                // A fresh row is built for every line. It is added to the table at the end of the
                // iteration even when some of its cells failed to parse.
                DataRow newLine = _table.NewRow();

                // The expected column layout is fetched again for each line, so it tracks the
                // current options at paste time.
                var expectedOnPasteColumns = GetExpectedOnPasteColumns();
                // A line whose cell count differs from the layout triggers a Yes/No prompt. The
                // prompt shows the smallest and largest cell counts found from this line to the
                // end; for example, lines with 4, 6 and 4 cells show "4-6", and equal counts show
                // a single number.
                if (row.Length != expectedOnPasteColumns.Count && !hasNonEmpty)
                {
                    int minColumnCount= int.MaxValue; 
                    int maxColumnCount= int.MinValue;
                    for (int j = i; j < rows.Count; j++)
                    {
                        var text = rows[j];
                        if (minColumnCount > text.Length)
                        {
                            minColumnCount = text.Length;
                        }
                        if (maxColumnCount < text.Length)
                        {
                            maxColumnCount = text.Length;
                        }
                    }
                    string expectedColumns = GetExpectedColumnsNames();
                    string text1 = string.Format(Properties.Resources.PastedLineHasX0ColumnsAreExpectedX1, row.Length, expectedOnPasteColumns.Count) + " " + Properties.Resources.ContinueImportingRemainingLines + Environment.NewLine;
                    // The extra line about remaining lines is added only when at least one line
                    // follows this one.
                    if ((rows.Count - i - 1) > 0)
                    {
                        text1 += Environment.NewLine + string.Format(Properties.Resources.ThereAreXMoreLinesWithYColumns, rows.Count - (i + 1), minColumnCount == maxColumnCount ? minColumnCount.ToString() : minColumnCount + "-" + maxColumnCount) + Environment.NewLine;
                    }
                    text1 += Environment.NewLine + Properties.Resources.Columns + ": " + expectedColumns + Environment.NewLine + Environment.NewLine + Properties.Resources.Data + ": " + ConvertToString(row);

                    var importer = BuildImporter();
                    // Instructions from the importer are appended only when it supplies some
                    // (non-null).
                    string instructions = importer.GetImportInstructions();
                    if (instructions != null)
                    {
                        text1 += Environment.NewLine + Environment.NewLine + instructions;
                    }

                    DialogResult dr = MessageBox.Show(this, text1, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    Log.Info("User selected '{0}' to question: {1}", dr, text1);
                    // Any answer but Yes stops the loop at this line. Rows already added stay in
                    // the table, and the end-of-paste checks and alerts still run. Yes keeps this
                    // line and parses it with the cell count limited below.
                    if (dr != DialogResult.Yes) break;
                }

                // Uses the smaller of the line's cell count and the layout's column count. Extra
                // cells are ignored, and columns with no cell stay DBNull.
                int cellCount = expectedOnPasteColumns.Count;
                if (row.Length < expectedOnPasteColumns.Count)
                {
                    cellCount = row.Length;
                }

                try
                {
                    // First pass: only Symbol and Side are stored here. The second pass reads the
                    // symbol from the row when it rounds OrderQty, so the symbol must be in place
                    // even when its column comes after the quantity.
                    for (int j = 0; j < cellCount; j++)
                    {
                        try
                        {
                            // Only truly empty cells are skipped. A cell holding just spaces gets
                            // through and, once trimmed, stores an empty symbol.
                            if (row[j].Length == 0) continue;
                            var column = expectedOnPasteColumns[j].Column;
                            switch (column)
                            {
                                case Columns.Symbol:
                                    var symbol = row[j].Trim();
                                    symbol = symbol.ToUpper();
                                    // Column names take a leg suffix from the layout's Index. For
                                    // example, a Symbol column with Index 1 writes to "Symbol1".
                                    newLine["Symbol" + expectedOnPasteColumns[j].Index] = symbol;
                                    break;
                                case Columns.Side:
                                    newLine["Side" + expectedOnPasteColumns[j].Index] = ConvertToOrderSide(row[j].Trim());
                                    break;


                            }
                        }
                        catch (Exception ex)
                        {
                            Log.CriticalError("Unable to import value for column '{2}' in '{0}': {1}", ConvertToString(row), ex.Message, expectedOnPasteColumns[j]);
                            // Rethrowing ends both passes for this line. The outer catch logs the
                            // error, and the row is still added with whatever was stored before
                            // the failure.
                            throw;
                        }
                    }

                    // Second pass. Each cell goes through two separate try blocks: the first
                    // handles only MaxTimeSpan, the second handles every other column. A failure
                    // in one block does not stop the other.
                    for (int j = 0; j < cellCount; j++)
                    {
                        var expectedColumn = expectedOnPasteColumns[j];
                        string stringValue = row[j].Trim();
                        // The field name and format hint refer to MaxTimeSpan for every cell,
                        // because only the first block's messages use them.
                        fieldName = Properties.Resources.MaxTimeSpan;
                        string horarioMsg = string.Format(Properties.Resources.FieldIsInTheFormatXX, fieldName);

                        var daily = false;
                        try
                        {
                            // A continue inside the try leaves the whole iteration, so an empty
                            // cell skips both blocks.
                            if (stringValue.Length == 0) continue;
                            switch (expectedColumn.Column)
                            {
                                case Columns.MaxTimeSpan:

                                    TimeSpan dt;
                                    // A value with a colon is parsed as a time span. A plain
                                    // number counts as minutes: "30" gives 30 minutes, while "600"
                                    // is over the 570-minute limit and is rejected. The 570-minute
                                    // check applies only to plain numbers, not to colon values.
                                    if (stringValue.IndexOf(':') != -1)
                                    {
                                        dt = TimeSpan.Parse(stringValue, culture);
                                    }
                                    else
                                    {
                                        dt = TimeSpan.FromMinutes(Convert.ToDouble(stringValue, culture));

                                        if (dt.TotalMinutes > 570.00)
                                        {
                                            string msg2 = string.Format(Properties.Resources.UnableToImportValueXForColumn, stringValue, fieldName, ConvertToString(row)) + ": " + horarioMsg;
                                            MessageBox.Show(this, msg2, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            daily = true;
                                        }
                                    }
                                    // Both forms must reach at least one minute. For example,
                                    // "00:00:30" is half a minute and is rejected with an error
                                    // box.
                                    if (dt.TotalMinutes < 1.00)
                                    {
                                        string msg2 = string.Format(Properties.Resources.ValueX0MustBeGreaterThanX1, stringValue, "00:01:00.");
                                        MessageBox.Show(this, msg2, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        daily = true;
                                    }

                                    // A rejected value leaves MaxTimeSpan as DBNull for this row,
                                    // and parsing goes on with the next cell.
                                    if (!daily)
                                        newLine["MaxTimeSpan"] = dt;

                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Parse or conversion errors are shown to the user and logged per
                            // cell, and the line carries on with its next cell instead of being
                            // dropped.
                            string msg = string.Format(Properties.Resources.UnableToImportValueXForColumn, stringValue, fieldName, ConvertToString(row)) + ": " + horarioMsg;
                            Log.Error(Properties.Resources.AlertShownToUser + msg + Environment.NewLine + "Stack trace: " + ex.StackTrace);
                            MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        try
                        {
                            // Reached for every non-empty cell, including the MaxTimeSpan ones
                            // that the switch below passes over.
                            if (stringValue.Length == 0) continue;
                            switch (expectedColumn.Column)
                            {
                                case Columns.OrderQty:
                                    // Quantities are parsed as integers. Any conversion remark is
                                    // added to alerts, which are shown together after all lines.
                                    int value = ParseInt(stringValue, alerts, culture);
                                    if (HasRounding(rountingOp))
                                    {
                                        int oldValue = value;
                                        // Reads the symbol stored in the first pass for the same
                                        // leg index. If that symbol cell was empty, the column
                                        // holds DBNull, the cast throws, and the catch below
                                        // reports the quantity cell as not imported.
                                        string symbol = (string)newLine["Symbol" + expectedOnPasteColumns[j].Index];
                                        value = RoundQty(value, symbol, rountingOp);
                                        // Each rounding is logged as "#column: old->new", where
                                        // the column is the 1-based position of the cell in the
                                        // pasted line.
                                        roundingLogs.AppendFormat("#{0}: {1}->{2}", j + 1, oldValue, value);
                                    }
                                    newLine["OrderQty" + expectedOnPasteColumns[j].Index] = value;
                                    break;
                                case Columns.HedgeSymbol:
                                    var hedgeSymbol = row[j].Trim();
                                    hedgeSymbol = hedgeSymbol.ToUpper();
                                    newLine["HedgeSymbol"] = hedgeSymbol;
                                    break;
                                case Columns.BookDepth:
                                    newLine["BookDepth" + expectedOnPasteColumns[j].Index] = ParseInt(stringValue, alerts, culture);
                                    break;
                                case Columns.ChangeInterval:
                                    newLine["ChangeInterval"] = ParseInt(stringValue, alerts, culture);
                                    break;
                                case Columns.FinancialLim:
                                    newLine["FinancialLim" + expectedOnPasteColumns[j].Index] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.Coefficient:
                                    newLine["Coefficient"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.Coef2:
                                    newLine["Coef2"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.PriceLimit:
                                    newLine["PriceLimit" + expectedOnPasteColumns[j].Index] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.MinVolumeParticipation:
                                    newLine["MinVolumeParticipation" + expectedOnPasteColumns[j].Index] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.MaxVolumeParticipation:
                                    newLine["MaxVolumeParticipation" + expectedOnPasteColumns[j].Index] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.InvPriceLimit:
                                    newLine["InvPriceLimit" + expectedOnPasteColumns[j].Index] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.ClientAccount:
                                    // Index 0 maps to ClientAccount and index 1 to ClientAccount2.
                                    // Any other index stores nothing.
                                    switch (expectedColumn.Index)
                                    {
                                        case 0:
                                            newLine["ClientAccount"] = stringValue;
                                            break;
                                        case 1:
                                            newLine["ClientAccount2"] = stringValue;
                                            break;
                                    }
                                    break;
                                case Columns.Issuer:
                                    // Index 0 maps to Issuer and index 1 to Issuer1. Any other
                                    // index stores nothing.
                                    switch (expectedColumn.Index)
                                    {
                                        case 0:
                                            newLine["Issuer"] = stringValue;
                                            break;
                                        case 1:
                                            newLine["Issuer1"] = stringValue;
                                            break;
                                    }
                                    break;
                                case Columns.ReductionPerc:
                                    newLine["ReductionPerc"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.ReductionSendPx:
                                    newLine["ReductionSendPx"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.ReductionTriggerPx:
                                    newLine["ReductionTriggerPx"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.EntrySendPx:
                                    newLine["EntrySendPx"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.EntryTriggerPx:
                                    newLine["EntryTriggerPx"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.StopSendPx:
                                    newLine["StopSendPx"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.StopTriggerPx:
                                    newLine["StopTriggerPx"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.SpreadStopSend:
                                    newLine["SpreadStopSend"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.SpreadStopTrigger:
                                    newLine["SpreadStopTrigger"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.GainSendPx:
                                    newLine["GainSendPx"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.GainTriggerPx:
                                    newLine["GainTriggerPx"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.DivisionTol:
                                    // Index 0 maps to DivisionTol0 and index 1 to DivisionTol1.
                                    // Any other index stores nothing.
                                    switch (expectedColumn.Index)
                                    {
                                        case 0:
                                            newLine["DivisionTol0"] = ParseDouble(stringValue, alerts, culture);
                                            break;
                                        case 1:
                                            newLine["DivisionTol1"] = ParseDouble(stringValue, alerts, culture);
                                            break;
                                    }
                                    break;

                                case Columns.MarketMakerCoefBuy:
                                    newLine["MarketMakerCoefBuy" + expectedOnPasteColumns[j].Index] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.MarketMakerCoefSell:
                                    newLine["MarketMakerCoefSell" + expectedOnPasteColumns[j].Index] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.PartialQtys:
                                    newLine["PartialQtys" + expectedOnPasteColumns[j].Index] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.Rate:
                                    newLine["Rate"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.PartialMissLegQty:
                                    newLine["PartialMissLegQty"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.SpreadCloseInterval:
                                    newLine["SpreadCloseInterval"] = ParseInt(stringValue, alerts, culture);
                                    break;
                                case Columns.MaxReplacement:
                                    newLine["MaxReplacement"] = ParseInt(stringValue, alerts, culture);
                                    break;
                                case Columns.OnBehalfOfTrader:
                                    newLine["OnBehalfOfTrader"] = stringValue;
                                    break;
                                case Columns.UserText:
                                    newLine["UserText"] = stringValue;
                                    break;
                                case Columns.MaxShow:
                                    // MaxShow, MissLegQty and BiOrderId are stored as the trimmed
                                    // text with no numeric parsing.
                                    newLine["MaxShow" + expectedOnPasteColumns[j].Index] = stringValue;
                                    break;
                                case Columns.MissLegQty:
                                    newLine["MissLegQty" + expectedOnPasteColumns[j].Index] = stringValue;
                                    break;
                                case Columns.PartialQty:
                                    newLine["PartialQty"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.MinQty:
                                    newLine["MinQty"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.BiOrderId:
                                    newLine["BiOrderId" + expectedOnPasteColumns[j].Index] = stringValue;
                                    break;
                                case Columns.LastPriceMaxPercentVar:
                                    newLine["LastPriceMaxPercentVar"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.AskBidMaxPercentVar:
                                    newLine["AskBidMaxPercentVar"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.CrossMethod:
                                    var cross = row[j].Trim();
                                    // Matching ignores case, but the stored value keeps its
                                    // original case. Anything outside the list is not stored and
                                    // is gathered for a single error message after the loop.
                                    switch (cross.ToUpper())
                                    {
                                        case "FREE":
                                        case "LIVRE":
                                        case "EQUAL":
                                        case "IGUAL":
                                        case "B":
                                        case "C":
                                        case "S":
                                        case "V":
                                            newLine["CrossMethod"] = stringValue;
                                            break;
                                        default:
                                            crossMethodSet.Add(stringValue);
                                            break;
                                    }
                                    break;
                                case Columns.RevertTol:
                                    newLine["RevertTol"] = ParseDouble(stringValue, alerts, culture);
                                    break;
                                case Columns.JumpQty:
                                    newLine["JumpQty" + expectedOnPasteColumns[j].Index] = ParseDouble(stringValue, alerts, culture);
                                    break;


                                case Columns.StartTime:
                                    var conversionSTError = false;
                                    TimeSpan ts;
                                    // A value with a colon is parsed as a time of day. Otherwise
                                    // the text first goes through CheckAndConvertAmPmTime and is
                                    // read as a number of hours; for example, 9.5 in a culture
                                    // that uses '.' as the decimal separator becomes 09:30.
                                    if (stringValue.IndexOf(':') != -1)
                                    {
                                        ts = TimeSpan.Parse(stringValue, culture);
                                    }
                                    else
                                    {
                                        stringValue = CheckAndConvertAmPmTime(stringValue);
                                        ts = TimeSpan.FromHours(Convert.ToDouble(stringValue, culture));
                                    }
                                    // Only values from 0 up to, but not including, 24 hours are
                                    // accepted. A rejected value shows an error, and continue
                                    // skips storing the start time.
                                    if (ts.TotalHours >= 24.00 || ts.TotalHours < 0.00)
                                    {
                                        string msg2 = string.Format(Properties.Resources.UnableToImportValueXForColumn, stringValue, Properties.Resources.StartTimeTitle, ConvertToString(row)) + ": " + Properties.Resources.StartTimeErrorMessage;
                                        MessageBox.Show(this, msg2, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        conversionSTError = true;
                                    }
                                    if (conversionSTError)
                                    {
                                        continue;
                                    }
                                    newLine["StartTime"] = ts;
                                    break;

                                case Columns.EndTime:
                                    var conversionETError = false;
                                    TimeSpan te;
                                    // Same parsing and 0–24 hour range as StartTime. Its error box
                                    // reuses the start-time error text together with the end-time
                                    // title.
                                    if (stringValue.IndexOf(':') != -1)
                                    {
                                        te = TimeSpan.Parse(stringValue, culture);
                                    }
                                    else
                                    {
                                        stringValue = CheckAndConvertAmPmTime(stringValue);
                                        te = TimeSpan.FromHours(Convert.ToDouble(stringValue, culture));
                                    }
                                    if (te.TotalHours >= 24.00 || te.TotalHours < 0.00)
                                    {
                                        string msg2 = string.Format(Properties.Resources.UnableToImportValueXForColumn, stringValue, Properties.Resources.EndTimeTitle, ConvertToString(row)) + ": " + Properties.Resources.StartTimeErrorMessage;
                                        MessageBox.Show(this, msg2, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        conversionETError = true;
                                    }
                                    if (conversionETError)
                                    {
                                        continue;
                                    }
                                    newLine["EndTime"] = te;
                                    break;

                                case Columns.EndDate:
                                    var convEndDateError = false;
                                    DateTime dtEndDate = DateTime.MinValue;
                                    DateTime dtEndDateTime = dtEndDate.Date;
                                    // A date is accepted only when it contains '/' and parses in
                                    // the import culture. Only the date part is stored, so any
                                    // time in the text is dropped.
                                    if (stringValue.IndexOf('/') != -1)
                                    {
                                        convEndDateError = !DateTime.TryParse(stringValue, culture, DateTimeStyles.None, out dtEndDateTime);
                                    }
                                    else
                                    {
                                        convEndDateError = true;
                                    }
                                    if (convEndDateError)
                                    {
                                        string msg2 = string.Format(Properties.Resources.UnableToImportValueXForColumn, stringValue, Properties.Resources.EndDateTitle, ConvertToString(row)) + ": " + Properties.Resources.EndDateErrorMessage;
                                        MessageBox.Show(this, msg2, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        continue;
                                    }
                                    newLine["EndDate"] = dtEndDateTime.Date;
                                    break;
                                // These three were handled earlier in the line. Listing them here
                                // stops them from falling into the default branch and being
                                // written a second time.
                                case Columns.Symbol:
                                case Columns.Side:
                                case Columns.MaxTimeSpan:
                                    break;
                                // Fallback for any other column: the enum name is used as the
                                // table column name. A Double column is parsed as a number and any
                                // other type is stored as text. A name the table lacks is logged
                                // and the cell is skipped.
                                default:
                                    string columnName = expectedColumn.Column.ToString();
                                    if (!_table.Columns.Contains(columnName))
                                    {
                                        Log.Error("Unknown pasted column '{0}'", expectedOnPasteColumns[j].Column);
                                        continue;
                                    }
                                    var dataType = _table.Columns[columnName].DataType;
                                    switch (Type.GetTypeCode(dataType))
                                    {
                                        case TypeCode.Double:
                                            newLine[columnName] = ParseDouble(stringValue, alerts, culture);
                                            break;
                                        default:
                                            newLine[columnName] = stringValue;
                                            break;
                                    }
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error shows a display name built from the column descriptor's
                            // text with its dashes removed and passed to GetColumnName.
                            string cColName = expectedColumn.ToString();
                            cColName = cColName.Replace("-", string.Empty);
                            var columnName = GetColumnName(cColName);
                            string msgT = string.Format(Properties.Resources.UnableToImportValueXForColumn, stringValue, columnName, ConvertToString(row)) + ": " + ex.Message;
                            Log.Error(Properties.Resources.AlertShownToUser + msgT + Environment.NewLine + "Stack trace: " + ex.StackTrace);
                            MessageBox.Show(this, msgT, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches exceptions rethrown by the first pass. Only a log entry is written,
                    // and the row is still added below.
                    Log.CriticalError("Unable to import a value in '{0}': {1}", ConvertToString(row), ex.Message);
                }

                // LOG
                StringBuilder log = new StringBuilder();
                // The table's column names are added only to the first row's log text.
                if (removeHeaders)
                {
                    log.AppendFormat("columns: {0}  \\  ", Common.Print.PrintEnumerable(GetColumnsNames(_table.Columns), ", "));
                    removeHeaders = false;
                }
                log.AppendFormat("row[{0}]: {1}  \\  ", i, Common.Print.PrintDataRow(newLine));
                // The row is added even after a failed cell, a declined prompt for an earlier
                // line, or an exception in the first pass, so partly filled rows can appear.
                _table.Rows.Add(newLine);
            }

            // All unrecognised cross-method values from every line are listed in one error box.
            if (crossMethodSet.Count != 0)
            {
                string msg = string.Format(Properties.Resources.UnableToImportValueXForColumnWithoutRow, Common.Print.PrintEnumerable(crossMethodSet, ", "), Properties.Resources.CrossMethod) + " " + Properties.Resources.CorrectFormatCrossMethod;
                MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Log.Error(Properties.Resources.AlertShownToUser + msg);
            }

            Log.Trace("FrmImport.PasteDataIntoGrid() - RoundingOp={0}  Rounded values: {1}", rountingOp, roundingLogs);

            // These checks run after all pasted rows are in the table, so they see the whole
            // paste.
            CheckUpdateStrategyValueRequest();
            CheckBlankSpaces();
            // Alerts are shown once for the whole paste, with the culture name in the heading.
            // Text longer than MsgBoxMaxChars is cut to its first 1000 characters, and a note
            // about the trimming is added.
            if (alerts.Length != 0)
            {
                string alertsMsg = string.Format(Properties.Resources.ThereAreValueConversionAlerts + Environment.NewLine, culture.Name) + alerts.ToString();
                if (alertsMsg.Length > MsgBoxMaxChars)
                {
                    string remarque = "(" + string.Format(Properties.Resources.TextTrimmedAtX0Chars, 1000) + ")";
                    alertsMsg = alertsMsg.Substring(0, 1000) + ". " + remarque;
                }
                // If the form is not shown yet, the warning is kept in _pendingWarningOnShow
                // instead of opening a message box.
                if (this.Visible)
                {
                    ShowWarning(alertsMsg);
                }
                else
                {
                    _pendingWarningOnShow = alertsMsg;
                }
            }
            // Starts the tmSelectAll timer and clears _basketSymbol once the paste has finished.
            tmSelectAll.Enabled = true;
            _basketSymbol = null;
            return true;
        }
    }
}
