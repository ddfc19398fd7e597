/*
 * Checks and applies what the user pastes into the import grid, edits cells by keyboard, and
 * starts the import. A pasted header row is matched against the grid's column headers; that shows
 * matching columns, unticks option checkboxes the paste does not cover, and can set the order type
 * from an exported title. The grid is bound to _table, so adding or removing rows goes through the
 * table while visibility and editing go through dtg. The execute button erases hidden columns,
 * records the visible layout in the user's recent-columns config, and then calls ExecuteImport
 * with a flag chosen by CurrentOrderType. Helpers parse localised numbers, round quantities to
 * lots, and map side words to Side values.
 */
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Telerik.WinControls.UI;

using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;


namespace LorraLin.Interface.Core
{
	partial class FrmImport
	{	
        /// <summary>
        /// Returns true when the paste should stop or when column visibility or checkbox state
        /// changed, and false when nothing was matched or changed; abort is true only on the two
        /// error paths. An error message is built and shown only when the row is treated as a
        /// header, not every non-symbol cell maps to a grid column, and at least one cell has no
        /// column.
        /// </summary>
        bool CheckPasteColumnNames(string[] row0, out bool abort)
        {
            bool checkStateChanged = false;
            bool checkboxState = false;
            // Header text of the coefficient entry column. It is left out of the missing-column
            // list even when it does not map to a grid column.
            string COEF_TITLE = Resources.Coefficient + " " + Resources.Entry.ToLower();
            string propMessage = "";

            //Regex to find the order type in the title of an exported file
            const string rgx = "-\\s*([^)\\r\\n]+)";
            // Only the first cell containing "LorraLin" is read for an order type; the regex takes
            // the text after its first hyphen, up to a closing parenthesis or line break.
            var lorralinTitle = row0.FirstOrDefault(columnName => columnName.Contains("LorraLin"));

            if (row0.Any(columnName => columnName.Contains("LorraLin")) && lorralinTitle != null)
            {
                //Match holds the order type written in the title
                Match match = System.Text.RegularExpressions.Regex.Match(lorralinTitle, rgx);
                string selectedOrderType = string.Empty;

                if (match.Success)
                {
                    // For a title cell such as "LorraLin - Spread", group 1 holds "Spread"; it is
                    // trimmed before SetOrderType gets it.
                    selectedOrderType = match.Groups[1].Value;
                }

                if (!string.IsNullOrEmpty(selectedOrderType))
                {
                    SetOrderType(selectedOrderType.Trim());
                }
            }

            //check if the data being paste matches the grid columns visible
            bool isFlexTreasuryOrderOperationChildOrder = row0.Where(columnName => !columnName.Contains(Resources.Symbol))
                                .All(columnName => dtg.Columns.Contains(NameByHeaderText(columnName)));

            // Cells containing the Symbol resource text are not checked here.
            var notFindedColumn = row0.Where(columnName => !dtg.Columns.Contains(NameByHeaderText(columnName)) && !columnName.Contains(Resources.Symbol)).ToList();
            // The row counts as a header when no cell's first space-separated word holds a digit.
            // A cell such as "100" or "ABC3 x" therefore marks the row as data, and data rows skip
            // both the missing-column error and the visibility matching below.
            bool isDataSymbolsFirstLine = !row0.Any(columnName => columnName.Split(' ')[0].Any(char.IsDigit));
            bool hasCoefTitle = row0.Any(colText => colText.Equals(COEF_TITLE, StringComparison.OrdinalIgnoreCase));
            if (!isFlexTreasuryOrderOperationChildOrder && isDataSymbolsFirstLine && notFindedColumn.Count > 0)
            {
                // Each missing column becomes one UnableToImportValueX line; the first line has no
                // leading newline and later ones are joined with Environment.NewLine.
                for (int x = 0; x < notFindedColumn.Count; x++)
                {
                    // The coefficient entry title is skipped; later missing columns are still
                    // listed.
                    if (hasCoefTitle && notFindedColumn[x] == COEF_TITLE)
                        continue;

                    if (string.IsNullOrEmpty(propMessage) && !string.IsNullOrEmpty(notFindedColumn[x]))
                        propMessage = string.Format(Resources.UnableToImportValueX, notFindedColumn[x]);
                    else
                        propMessage = propMessage + Environment.NewLine + string.Format(Resources.UnableToImportValueX, notFindedColumn[x]);
                }
            }

            if (!string.IsNullOrEmpty(propMessage))
            {
                // The matching rule is added after a blank line, and the box is modal, so the
                // abort result is returned only after the user closes it.
                propMessage = propMessage + Environment.NewLine + Environment.NewLine + Resources.ColumnHasToMatchExpectedOne;
                FrmMain.Instance.ShowMsgBox(propMessage, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                abort = true;
                return true;
            }

            // Logged before the visibility changes below, so the log shows the column set before
            // and after the paste.
            Log.Info("Import - Visible columns before paste: '{0}'", GetVisibleColumnNames());
            foreach (string colText in row0)
            {
                if (isFlexTreasuryOrderOperationChildOrder || isDataSymbolsFirstLine)
                {
                    // Comparisons are done in lower case against header.ToLower(), so header
                    // matching ignores case but still depends on the current culture's
                    // lower-casing.
                    var colToLower = colText.ToLower();
                    string columnWithQuery = "";

                    // For a cell like "ativo (x)", group 1 holds "x". That qualifier is used to
                    // rebuild the header text a grid column would have.
                    string regexToRemove = @"^ativo\s*\(([^)]+)\)";

                    const string regexFindFirstWord = @"^\w+";
                    // Matches "ativo" followed by a number, for example "ativo 2"; group 1 then
                    // holds "2".
                    const string regexTreatedCellText = @"^ativo\s+(\d+)\s*";

                    Match match_remove_value = System.Text.RegularExpressions.Regex.Match(colToLower, regexToRemove);
                    Match match_first_word = System.Text.RegularExpressions.Regex.Match(colToLower, regexFindFirstWord);
                    Match match_treatedCellText = System.Text.RegularExpressions.Regex.Match(colToLower, regexTreatedCellText);

                    // A parenthesised part that holds "lorralin" is part of an exported title, not
                    // a column qualifier.
                    var queryMatch = match_remove_value.Groups[1].Success && !match_remove_value.Groups[1].Value.Contains("lorralin");

                    // For an exported-title cell, columnWithQuery starts as its first word. It
                    // then gets either the parenthesised qualifier or, for Multileg with no
                    // qualifier, the number after "ativo".
                    if (colToLower.Contains("lorralin"))
                    {
                        if (match_first_word.Success)
                        {
                            columnWithQuery = match_first_word.Value;
                        }

                        // True only for Multileg orders whose cell has no "ativo (...)" qualifier.
                        // Only then is the numbered form used.
                        var isMultilegNotContainsCell = CurrentOrderType == OrderType.Multileg && string.IsNullOrEmpty(match_remove_value.Groups[1].Value);

                        if (!string.IsNullOrEmpty(columnWithQuery) & queryMatch)
                        {
                            columnWithQuery = columnWithQuery + " (" + match_remove_value.Groups[1].Value + ")";
                        }
                        else if (!string.IsNullOrEmpty(columnWithQuery) && match_treatedCellText.Groups[1].Success && isMultilegNotContainsCell)
                        {
                            columnWithQuery = columnWithQuery + " " + match_treatedCellText.Groups[1].Value;
                        }
                    }
                    else if (colToLower.Contains(Resources.Symbol.ToLower()) && match_remove_value.Groups[1].Success)
                    {
                        // For a symbol cell with a qualifier, the whole matched "ativo (...)"
                        // prefix becomes the text to look for.
                        columnWithQuery = match_remove_value.Value;
                    }

                    // Grid columns are scanned in order, and the scan stops at the first column
                    // that matches. The contains-check further down therefore runs only for the
                    // columns before that one.
                    foreach (DataGridViewColumn column in dtg.Columns)
                    {
                        // A column matches if its lower-cased header equals the cell text or the
                        // derived columnWithQuery. NameByHeaderText must also resolve one of them
                        // to an existing column name.
                        bool isThisTheColumnName = column.HeaderText.ToLower() == colToLower || (columnWithQuery != null && column.HeaderText.ToLower() == columnWithQuery);
                        bool dtgContainsTheColumnName = dtg.Columns.Contains(NameByHeaderText(colText)) || (!string.IsNullOrEmpty(columnWithQuery) && dtg.Columns.Contains(NameByHeaderText(columnWithQuery))); ;
                        // The coefficient spread and coefficient entry headers can stand for each
                        // other: a cell with either text matches a grid column with either header.
                        bool isCellTextIsCoefficientOrQueryParentheses = (colToLower == Resources.Coefficient.ToLower() + " (" + Resources.Spread.ToLower() + ")" || colToLower == Resources.Coefficient.ToLower() + " " + Resources.Entry.ToLower()) &&
                            (column.HeaderText.ToLower() == Resources.Coefficient.ToLower() + " (" + Resources.Spread.ToLower() + ")" || column.HeaderText.ToLower() == Resources.Coefficient.ToLower() + " " + Resources.Entry.ToLower());

                        // A hidden matching column is made visible and the change is recorded.
                        // checkboxState records that at least one pasted header matched.
                        if (isThisTheColumnName && dtgContainsTheColumnName)
                        {
                            if (!column.Visible)
                            {
                                column.Visible = true;
                                checkStateChanged = true;
                                // Showing the Issuer column also ticks its checkbox, so the option
                                // agrees with the visible column.
                                if (colToLower == Resources.Issuer.ToLower())
                                {
                                    chkIssuer.Checked = true;
                                }
                            }
                            checkboxState = true;
                            break;
                        }
                        else if (isCellTextIsCoefficientOrQueryParentheses)
                        {
                            // A coefficient column found through the spread/entry equivalence is
                            // shown the same way, without touching any checkbox.
                            if (!column.Visible)
                            {
                                column.Visible = true;
                                checkStateChanged = true;
                            }
                            checkboxState = true;
                            break;
                        }

                        //column not added in the datagridview (ex: (Nr. Contrato or Nr. Portfolio))
                        bool colTextMatchColumnText = column.HeaderText.ToLower().Contains(colToLower);
                        // A header that only contains the cell text, for example a longer
                        // contract-number header, stops the paste with a message naming the
                        // expected header.
                        if (colTextMatchColumnText)
                        {
                            string msg = string.Format(Resources.UnableToImportValueXForColumnX1ExpectedValueX2, colText, column.HeaderText, column.HeaderText);
                            FrmMain.Instance.ShowMsgBox(msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            abort = true;
                            return true;
                        }
                    }
                }
            }

            abort = false;

            // When no pasted cell matched any grid column, checkboxes are left untouched and the
            // method reports no change.
            if (!checkboxState)
            {
                return false;
            }

            // Each option checkbox is checked against the pasted headers; a box that no header
            // starts with is unticked so that its column is not expected.
            foreach (CheckBox chk in flpCheckBoxes.Controls.OfType<CheckBox>())
            {
                // True when a header starts with the Quantity4 text and matches "Qtd." followed by
                // a digit, or when any header matches "Qty." followed by a digit. With the usual
                // && / || precedence, the second pattern is tested on every cell.
                bool firstColNameMatchTheChosenCheckbox = row0.Where(colText => colText.StartsWith(Resources.Quantity4, StringComparison.OrdinalIgnoreCase) && System.Text.RegularExpressions.Regex.IsMatch(colText, @"Qtd\.\s+\d") || System.Text.RegularExpressions.Regex.IsMatch(colText, @"Qty\.\s+\d")).Any();
                // True only for the checkbox whose text is exactly the Quantity4 resource.
                bool checkboxTextContainsQtyBRLanguageButColumnTextDontHave = chk.Text.Equals(Resources.Quantity4, StringComparison.OrdinalIgnoreCase);
                bool checkboxTextContainsSymbolWord = chk.Text.Equals(Resources.Symbol, StringComparison.OrdinalIgnoreCase);
                bool hasColumnText = row0.Any(colText => colText.Equals(chk.Text, StringComparison.InvariantCultureIgnoreCase));

                // The Quantity4 checkbox is kept when a header equals its text or a numbered
                // quantity header is present. If neither holds, the else branch always unticks it.
                if (chk.Text.StartsWith(Resources.Quantity4) && ((checkboxTextContainsQtyBRLanguageButColumnTextDontHave && (hasColumnText | firstColNameMatchTheChosenCheckbox)) || (checkboxTextContainsQtyBRLanguageButColumnTextDontHave & hasColumnText)))
                {
                    //do nothing.
                }
                else if (!row0.Any(columnName => columnName.StartsWith(chk.Text, StringComparison.InvariantCultureIgnoreCase)) & !checkboxTextContainsSymbolWord || checkboxTextContainsQtyBRLanguageButColumnTextDontHave)
                {
                    // Any other box is unticked when no header starts with its text; the Symbol
                    // box is never unticked here.
                    chk.Checked = false;
                    checkStateChanged = true;
                }
            }

            abort = false;

            // Even with a matched header, false is returned when nothing was shown or unticked, so
            // callers can tell that the layout changed.
            if (!checkStateChanged)
            {
                return false;
            }

            Log.Info("Import - Visible columns after paste with column names '{0}': {1}", string.Join(",", row0), GetVisibleColumnNames());

            return true;
        }

        /// <summary>
        /// Compares header texts with OrdinalIgnoreCase, unlike the culture-based ToLower
        /// comparisons used when matching a paste. An empty collection gives false.
        /// </summary>
        public bool ColumnCollectionContainsIgnoreCase(DataGridViewColumn columnName, DataGridViewColumnCollection columns)
        {
            foreach (DataGridViewColumn curColumn in columns)
            {
                if (string.Equals(curColumn.HeaderText, columnName.HeaderText, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the column Name values of visible columns in grid order; used only in the paste
        /// log lines.
        /// </summary>
        string GetVisibleColumnNames()
        {
            var sb = new SeparatorStringBuilder(", ");
            foreach (DataGridViewColumn col in dtg.Columns)
            {
                if (col.Visible)
                {
                    sb.Append(col.Name);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Expects _activeImporter to be a SimpleOrderImporter; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        void ConfigureOrderImporter()
        {
            var orderImporter = (SimpleOrderImporter)_activeImporter;

            // The group total is handed to the basket sender only when it already holds a basket
            // order.
            if (orderImporter.BasketSender.BasketOrder != null)
            {
                orderImporter.BasketSender.GroupTotalQty = _groupTotalQty;
            }

            orderImporter.BasketSymbol = _basketSymbol;

            //Keep the original Qty from the paste as the group factor where none is set yet.
            foreach (DataRow dtgRow in _table.Rows)
            {
                // Rows that already have a GroupQtyFactor keep it, so calling this more than once
                // does not overwrite factors with later quantities.
                if (dtgRow.RowState != DataRowState.Detached && dtgRow["GroupQtyFactor"] == DBNull.Value)
                {
                    dtgRow["GroupQtyFactor"] = dtgRow["OrderQty0"];
                }
            }
        }

        private void btnExecute_Click(object sender, EventArgs e)
        {
            // An empty table stops here with a warning, before any column is erased or saved.
            if (_table.Rows.Count == 0)
            {
                MessageBox.Show(this, Resources.NoDataClickPasteButton, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Hidden columns are erased before the layout is saved, so the saved entry lists only
            // the columns that will be imported.
            EraseInvisibleColumns();
            SaveImportedColumns();

            switch (CurrentOrderType)
            {
                case OrderType.ChildOrder:
                    ExecuteImport(false);
                    break;

                case OrderType.PortfolioUpdate:
                    // The return value is ignored. The branch reads CheckError, which is meant to
                    // reflect the _checkError field set inside the check.
                    CheckMultipleCoefsOrClient();

                    if (!CheckError)
                    {
                        ExecuteImport(false);
                    }
                    else
                    {
                        ExecuteImport(true);
                    }

                    break;

                default:
                    ExecuteImport(true);
                    break;
            }

        }

        void SaveImportedColumns()
        {
            // The new layout is queued, and then the whole queue is written back to the user
            // config.
            _recentColumns.Enqueue(BuildCurrentImportedColumns());

            Config.User.RecentImportedColumnsConfig = _recentColumns;
        }

        /// <summary>
        /// The visible DataPropertyNames under a name like "(&lt;order type&gt;) - Symbol0,
        /// Side0, OrderQty0".
        /// </summary>
        ImportedColumns BuildCurrentImportedColumns()
        {
            // Columns are listed by DataPropertyName in grid order; the name built below repeats
            // the same order after the order type.
            var impColumns = new ImportedColumns();
            impColumns.CurrentOrderType = CurrentOrderType;
            foreach (DataGridViewColumn col in dtg.Columns)
            {
                if (col.Visible)
                    impColumns.Columns.Add(col.DataPropertyName);
            }


            bool first = true;
            var sb = new StringBuilder();
            sb.Append("(" + GetOrderTypeBaseName(CurrentOrderType) + ") - ");
            foreach (var cl in impColumns.Columns)
            {
                if (!first)
                    sb.Append(", ");
                first = false;
                sb.Append(cl);
            }

            impColumns.Name = sb.ToString();
            return impColumns;
        }

        /// <summary>
        /// A row counts as filled when any of coefficient, client account, max time span, start
        /// time or end time has a value. Each filled row directly after another filled row counts
        /// as invalid, and so does a filled last row. For rows filled, filled, empty the count is
        /// 1, and for empty, filled it is also 1.
        /// </summary>
        bool CheckMultipleCoefsOrClient()
        {
            // Other order types skip the check and return true without changing _checkError.
            if (CurrentOrderType != OrderType.PortfolioUpdate)
                return true;

            int invalidRowCount = 0;
            string cashInvestment = Resources.CashInvestment;
            string client = Resources.Client;
            string maxTS = Resources.MaxTimeSpan;
            string startTime = Resources.StartTimeTitle;
            string endTime = Resources.EndTimeTitle;
            int totalImportedRows = ImportedValues.Rows.Count;

            bool hasPreviousValidRow = false;
            string message = string.Format("'{0}', '{1}', '{2}', '{3}''", cashInvestment, client, startTime, endTime);

            for (int i = 0; i < ImportedValues.Rows.Count; i++)
            {
                DataRow row = ImportedValues.Rows[i];
                bool rowHasCoef = !IsNullOrEmpty(row, "Coefficient");
                bool rowHasAccount = !IsNullOrEmpty(row, "ClientAccount");
                bool rowHasMaxSpam = !IsNullOrEmpty(row, "MaxTimeSpan");
                bool rowHasStartTime = !IsNullOrEmpty(row, "StartTime");
                bool rowHasEndTime = !IsNullOrEmpty(row, "EndTime");

                bool rowIsImportable = rowHasCoef || rowHasAccount || rowHasMaxSpam || rowHasStartTime || rowHasEndTime;
                if (rowIsImportable && hasPreviousValidRow)
                {
                    invalidRowCount++;
                }

                hasPreviousValidRow = rowIsImportable;
            }

            if (hasPreviousValidRow)
            {
                invalidRowCount++;
            }

            // No invalid rows gives true without a prompt, and _checkError keeps its earlier
            // value.
            if (invalidRowCount == 0)
                return true;

            string msg =
                string.Format(Resources.ImportedRowsX0HadX1OrX2Filled, new object[] { totalImportedRows, invalidRowCount, message, maxTS }) +
                Environment.NewLine +
                Environment.NewLine +
                Resources.ContinueImportingOrders;

            // The user decides whether to continue. Yes sets _checkError to true and returns true;
            // any other answer clears it and returns false.
            DialogResult result = MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            Log.Info("User selected '{0}' to question: {1}", result, msg);

            if (result != DialogResult.Yes)
            {
                _checkError = false;
                return false;
            }

            _checkError = true;
            return true;
        }

        /// <summary>
        /// DBNull and empty strings count as empty. Any other value counts as empty only when its
        /// ToString() is empty, so a numeric 0 is not empty because it prints "0".
        /// </summary>
        protected bool IsNullOrEmpty(DataRow row, string columnName)
        {
            object value = row[columnName];
            if (value == DBNull.Value)
                return true;

            string valueStr = value as string;
            if (valueStr != null)
                return string.IsNullOrEmpty(valueStr);

            valueStr = value.ToString();
            return string.IsNullOrEmpty(valueStr);
        }

        private void btnExecuteQuickOrders_Click(object sender, EventArgs e)
        {
            ExecuteImport(true);
        }

        /// <summary>
        /// Lower-cases the text and maps English and Portuguese words or their first letters to a
        /// side. Unrecognised text gives default(Side), the enum's zero value.
        /// </summary>
        Side ConvertToOrderSide(string value)
        {
            value = value.ToLower();
            switch (value)
            {
                case "buy":
                case "compra":
                case "b":
                case "c":
                    return Side.Buy;
                case "sell":
                case "venda":
                case "s":
                case "v":
                    return Side.Sell;
                default:
                    return default;
            }
        }

        /// <summary>
        /// Accepts the same spellings as ConvertToOrderSide and returns the lower-cased text, or
        /// null when it is not a known side.
        /// </summary>
        string GetOrderSide(string value)
        {
            value = value.ToLower();
            switch (value)
            {
                case "buy":
                case "compra":
                case "b":
                case "c":
                    return value;
                case "sell":
                case "venda":
                case "s":
                case "v":
                    return value;
                default:
                    return null;
            }
        }

        private void dtg_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses its editing control across cells, so handlers from the previous edit
            // are removed first. Without this, a symbol or side handler would fire in other
            // columns and could be attached more than once.
            DataGridViewColumn col = dtg.Columns[dtg.CurrentCell.ColumnIndex];

            if (_lastDtgEditControl != null)
            {
                _lastDtgEditControl.KeyPress -= dtgSideTextBox_OnKeyPressed;
                _lastDtgEditControl.KeyPress -= dtgSymbolTextBox_OnKeyPressed;
                _lastDtgEditControl.KeyDown -= dtgSideTextBox_OnKeyDown;
            }
            _lastDtgEditControl = e.Control;

            switch (col.DataPropertyName)
            {
                case "Symbol0":
                    {
                        // Symbol cells get the handler that upper-cases each typed character.
                        var textBox = (DataGridViewTextBoxEditingControl)e.Control;
                        textBox.KeyPress += dtgSymbolTextBox_OnKeyPressed;
                    }
                    break;


                case "Side0":
                    {
                        // Side cells get the one-key side handler and the Return handler that
                        // commits the edit.
                        var textBox = (DataGridViewTextBoxEditingControl)e.Control;
                        textBox.KeyPress += dtgSideTextBox_OnKeyPressed;
                        textBox.KeyDown += dtgSideTextBox_OnKeyDown;
                    }
                    break;

                case "OrderQty0":
                    {
                        var dataGridTextBox = (DataGridViewTextBoxEditingControl)e.Control;
                        // Quantity cells get a thousands-separator input mask built from the form
                        // context's format provider, and it is kept in _editingControlInputMask.
                        var formatter = _context.Get<IFormatProvider>();
                        var inputMask = new ThousandsSepInputMaskHandler(formatter);
                        _editingControlInputMask = new InputMask(new TextBoxTextControl(dataGridTextBox), inputMask);
                        _editingControlInputMask.Enabled = true;
                    }
                    break;
            }
        }

        private void dtgSideTextBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Return commits the side cell at once, because the key-press handler swallows
                // every typed character.
                case Keys.Return:
                    dtg.EndEdit();
                    break;
            }
        }

        /// <summary>
        /// From 20 rows to remove upward, the grid is unbound while rows are removed and rebound
        /// afterwards, so it does not redraw after each removal.
        /// </summary>
        internal void RemoveRows(HashSet<string> rowsToRemove)
        {
            bool detachFromGrid = false;
            if (rowsToRemove.Count >= 20)
            {
                dtg.DataSource = null;
                detachFromGrid = true;
            }
            // Rows are scanned from the end, so RemoveAt does not shift rows not yet visited. Rows
            // with a null ClOrdID are never removed.
            for (int i = _table.Rows.Count - 1; i >= 0; --i)
            {
                object objClordId = _table.Rows[i]["ClOrdID"];
                if (objClordId != DBNull.Value)
                {
                    string clordId = (string)objClordId;

                    if (rowsToRemove.Contains(clordId))
                    {
                        _table.Rows.RemoveAt(i);
                    }
                }
            }

            if (detachFromGrid)
            {
                dtg.DataSource = _table;
            }
        }

        private void dtgSideTextBox_OnKeyPressed(object sender, KeyPressEventArgs e)
        {
            // Every key press is marked handled, so only B, C, S and V in either case change the
            // cell, by replacing its whole text with the Buy1 or Sell1 resource. All other
            // characters, including backspace, are dropped.
            switch (e.KeyChar)
            {
                case 'B':
                case 'C':
                case 'b':
                case 'c':
                    ((TextBox)sender).Text = Resources.Buy1;
                    e.Handled = true;
                    break;

                case 'S':
                case 'V':
                case 's':
                case 'v':
                    ((TextBox)sender).Text = Resources.Sell1;
                    e.Handled = true;
                    break;

                default:
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// This event is called when the user is typing at Symbol column, all characters are being forced to be uppercase.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dtgSymbolTextBox_OnKeyPressed(object sender, KeyPressEventArgs e)
        {
            e.KeyChar = char.ToUpper(e.KeyChar);
        }

        /// <summary>
        /// Captures keydown events on the dtg
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dtg_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+V pastes the clipboard into the grid the same way as the Paste button, and
            // Escape cancels the current cell edit.
            if (e.KeyCode == Keys.V && e.Control)
            {
                PasteDataIntoGrid(true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                dtg.CancelEdit();
            }
        }

        /// <summary>
        /// Captures paste keyboard keypresses on FrmImport
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmImport_KeyDown(object sender, KeyEventArgs e)
        {
            // When a text box has the focus instead of the DTG, its paste is left alone
            bool textBoxHasFocus = !dtg.Focused && (ActiveControl is TextBox || ActiveControl is NumericUpDown);

            // Ctrl+V outside a focused text box pastes into the grid. F3 adds a row and starts
            // editing it, and Delete removes rows only while the grid has focus. The button
            // handlers are called with null sender and args.
            if (!textBoxHasFocus && e.KeyCode == Keys.V && e.Control)
            {
                PasteDataIntoGrid(true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.F3)
            {
                btnNew_Click(null, null);
                e.Handled = true;
            }
            else if (dtg.Focused && e.KeyCode == Keys.Delete)
            {
                btnRemove_Click(null, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Checks if paste data is made of line pairs.
        /// </summary>
        /// <param name="lines"></param>
        void CheckCombineLinePairs(ref List<string[]> lines, int minNumCells, int maxNumCells)
        {
            // Expected columns with Index 1 are counted separately from those above 1. The Side
            // and OrderQty counts decide whether those columns add one to the pairable count.
            List<ColumnAndIndex> expectedCols = GetExpectedOnPasteColumns();
            int nrOtherInd = 0;
            int n0ind = 0;
            int nColSide = 0;
            int nQty = 0;
            foreach (ColumnAndIndex col in expectedCols)
            {
                if (col.Index == 1)
                    ++nrOtherInd;
                else if (col.Index > 1)
                    ++n0ind;

                switch (col.Column)
                {
                    case Columns.Side: nColSide++; break;
                    case Columns.OrderQty: nQty++; break;
                }
            }

            //we support combining pairs only for Spread and Cross orders
            switch (CurrentOrderType)
            {
                case OrderType.Spread:
                case OrderType.Cross:
                    // Spread and Cross pastes are checked only when no expected column belongs to
                    // a leg above 1. All other order types leave the method without any check.
                    if (n0ind > 0)
                        return;
                    int nExpected = GetExpectedNumColumns();
                    // The pairable count is the expected columns minus the leg-1 ones. For
                    // example, Symbol, Side and OrderQty for legs 0 and 1 give 6 - 3 = 3. One more
                    // is added for each of Side or OrderQty that is not expected at all.
                    int nNumExpectedColsCanPair = expectedCols.Count - nrOtherInd;
                    //Diff for symbol, qty or side (for those that don't repeat the text)
                    if (nColSide == 0) ++nNumExpectedColsCanPair;
                    if (nQty == 0) ++nNumExpectedColsCanPair;

                    var sb = new StringBuilder();
                    string strRepColumns = GetExpectedColumnsNames();
                    var repColumns = new List<Columns>(4); //maximum
                    // The merged format always begins with Symbol, Side and OrderQty. Every other
                    // visible leg-0 column is then added, which needs each column's Tag to hold a
                    // ColumnAndIndex.
                    int nRepColumns = 3;
                    sb.Append(GetColumnBaseName(Columns.Symbol));
                    sb.Append(", ");
                    sb.Append(GetColumnBaseName(Columns.Side));
                    sb.Append(", ");
                    sb.Append(GetColumnBaseName(Columns.OrderQty));
                    repColumns.Add(Columns.Symbol);
                    repColumns.Add(Columns.Side);
                    repColumns.Add(Columns.OrderQty);
                    foreach (DataGridViewColumn dc in dtg.Columns)
                    {
                        if (!dc.Visible) continue;
                        ColumnAndIndex ci = (ColumnAndIndex)dc.Tag;
                        if (ci.Index >= 1) continue;
                        switch (ci.Column)
                        {
                            case Columns.Symbol:
                            case Columns.Side:
                            case Columns.OrderQty:
                                continue;
                        }
                        nRepColumns++;
                        sb.Append(", ");
                        sb.Append(GetColumnBaseName(ci.Column));
                        repColumns.Add(ci.Column);
                    }
                    string strColsToPair;
                    // The message shows a single number when both counts agree, otherwise
                    // "pairable / format" such as "3 / 4".
                    if (nNumExpectedColsCanPair == nRepColumns)
                        strColsToPair = nNumExpectedColsCanPair.ToString();
                    else
                        strColsToPair = nNumExpectedColsCanPair.ToString() + " / " + nRepColumns.ToString();
                    string currOrderTypeBaseName = GetOrderTypeBaseName(CurrentOrderType);
                    string[] row0 = lines[0];
                    string cell00 = row0[0];
                    //if cell00 contains "Symbol" string, the line is a header and lines are not combined
                    String cell00Lowercase = cell00.ToLower();
                    // A first cell containing the Symbol text marks a header line, and header
                    // lines are not checked for pairing.
                    if (cell00Lowercase.IndexOf(Resources.Symbol.ToLower()) != -1)
                        return;
                    // When every line has exactly the pairable number of cells, the method ends
                    // without a message. If the widest line has the full expected column count, it
                    // also returns silently.
                    if (minNumCells != nNumExpectedColsCanPair || maxNumCells != nNumExpectedColsCanPair)
                    {
                        if (maxNumCells == nExpected)
                            return;

                        System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
                        if (!string.IsNullOrEmpty(strRepColumns))
                        {
                            sb2.Append(strRepColumns);
                        }
                        // The warning lists the widest line's cell count, the expected columns,
                        // the merged format and the first pasted line, and it is logged before
                        // being shown.
                        string msg = string.Format(Resources.PastedLineHasX0ColumnsAreExpectedX1, maxNumCells, expectedCols.Count);
                        msg += Environment.NewLine + Environment.NewLine + Resources.Columns + ": " + sb2.ToString() + Environment.NewLine + Environment.NewLine + String.Format(Resources.YouMayAlsoImportX0ColumnsWhichWillBeMergedToTypeX1InFormatX2, strColsToPair, currOrderTypeBaseName, sb);
                        if (lines.Count > 0)
                            msg += Environment.NewLine + Environment.NewLine + Resources.Data + ": " + ConvertToString(lines[0]);
                        Log.Info(Resources.AlertShownToUser + msg);
                        MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    break;
            }
        }

        void CheckUpdateStrategyValueRequest()
        {
            // Strategy values are requested only when the config option is on and a first- or
            // second-leg symbol column is visible; otherwise the symbol list is cleared and the
            // control hidden.
            bool visible = Config.User.TicketCrossValidateFatFingerCashQtyFromQty && (colSymbol0.Visible || colSymbol1.Visible);

            if (!visible)
            {
                svr.ClearSymbols();
                svr.Visible = false;
                return;
            }

            HashSet<string> strategySymbols = new HashSet<string>();
            for (int row = 0; row < _table.Rows.Count; ++row)
            {
                // Symbol columns are probed as colSymbol0, colSymbol1 and so on until a name is
                // missing. Hidden columns and null cells are skipped, and the set removes
                // duplicate symbols across rows and legs.
                for (int i = 0; i < int.MaxValue; ++i)
                {
                    string colName = "colSymbol" + i;
                    if (!dtg.Columns.Contains(colName))
                        break;

                    DataGridViewColumn col = dtg.Columns[colName];
                    if (!col.Visible)
                        continue;

                    object valObj = _table.Rows[row][col.DataPropertyName];
                    if (valObj == DBNull.Value)
                        continue;

                    strategySymbols.Add(valObj.ToString());
                }
            }
            svr.SetSymbols(strategySymbols);
            svr.RequestStrategyValues();
            svr.Visible = true;
        }

        /// <summary>
        /// Only the five rounding modes return true. NoRounding and UseFraction return false, and
        /// any other value is logged as a warning and treated as no rounding.
        /// </summary>
        bool HasRounding(RoundingOptions op)
        {
            switch (op)
            {
                case RoundingOptions.RoundToNearest:
                case RoundingOptions.RoundUp:
                case RoundingOptions.RoundDown:
                case RoundingOptions.RoundAgressive:
                case RoundingOptions.RoundConservative:
                    return true;
                case RoundingOptions.NoRounding:
                case RoundingOptions.UseFraction:
                    return false;
                default:
                    Log.Warning("HasRounding( {0} ) is not defined.", op);
                    return false;
            }
        }

        int RoundQty(int qty, string sym, RoundingOptions op)
        {
            ISecurity sec = DataManager.GetSecurityOrDefault(sym);
            // The security's round lot is used, or 100 when it has none. With a lot of 100,
            // RoundDown turns 250 into 250 / 100 * 100 = 200 through integer division.
            int roundLot = sec.RoundLot ?? 100;
            switch (op)
            {
                case RoundingOptions.NoRounding:
                    return qty;
                case RoundingOptions.RoundDown:
                    return qty / roundLot * roundLot;
                case RoundingOptions.RoundUp:
                    return Utils.DivideRoundingUp(qty, roundLot) * roundLot;
                case RoundingOptions.RoundToNearest:
                    return Utils.DivideRoundingToNearest(qty, roundLot) * roundLot;
                // Any other option, including the aggressive and conservative modes, is logged as
                // a critical error and returns qty unchanged.
                default:
                    Log.CriticalError("Invalid RoundingOption '{0}'", op);
                    return qty;
            }
        }

        int ParseInt(string str, StringBuilder sb, CultureInfo ci)
        {
            // Group separators are removed and everything from the decimal separator on is
            // dropped. With "." for groups and "," for decimals, "1.500,7" becomes "1500" and then
            // 1500.
            string strNorm = str.Replace(ci.NumberFormat.NumberGroupSeparator, "");
            int sep = strNorm.IndexOf(ci.NumberFormat.NumberDecimalSeparator);
            if (sep != -1)
                strNorm = strNorm.Substring(0, sep);
            int resNorm;
            if (int.TryParse(strNorm, out resNorm))
            {
                int res;
                // When the raw text does not parse as the same integer, a "text -> value" line is
                // added to sb, so the caller can report the changed value.
                if (!int.TryParse(str, out res) || res != resNorm)
                    sb.AppendFormat("\t{0} -> {1}" + Environment.NewLine, str, resNorm);
                return resNorm;
            }

            // Reached when the cleaned text is not an integer, for example when it is empty for
            // ",5". int.Parse then throws FormatException or OverflowException for text it cannot
            // read.
            return int.Parse(str, NumberStyles.Integer, ci);
        }

        double ParseDouble(string str, StringBuilder sb, IFormatProvider fp)
        {
            // The parse accepts sign, decimal point, group separators and exponent in the given
            // provider's format, and throws for text outside those rules.
            double resultObj = double.Parse(str, NumberStyles.AllowLeadingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, fp);

            //AllowThousands lets "1.245,57" become "124557", so values that don't look like well formed numbers are reported
            var ci = fp as CultureInfo;
            // The separator rules are read from the provider as a CultureInfo. Values that fail
            // the well-formedness check are still returned but are also listed in sb as "text ->
            // value".
            if (!Utils.CheckDoubleBeforeParse(str, ci.NumberFormat.NumberDecimalSeparator, ci.NumberFormat.NumberGroupSeparator, ci.NumberFormat.NumberGroupSizes))
            {
                sb.AppendFormat("\t{0} -> {1}" + Environment.NewLine, str, resultObj);
            }

            return resultObj;
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            // The trace call is made only when tracing is on.
            if (Log.HasTrace)
            {
                Log.Trace("FrmImport.btnPaste_Click()");
            }
            PasteDataIntoGrid(true);
        }

        /// <summary>
        /// Joins values with ", ", and null or whitespace-only values are shown as "&lt;" +
        /// EmptyValue + "&gt;". "A", "", "5" gives "A, &lt;" + EmptyValue + "&gt;, 5", and an empty
        /// array gives "".
        /// </summary>
        static string ConvertToString(string[] values)
        {
            var sb = new StringBuilder(values.Length * 4);
            foreach (string value in values)
            {
                if (StringUtils.IsNullOrWhiteSpace(value))
                {
                    string str = "<" + Resources.EmptyValue + ">";
                    if (sb.Length == 0)
                    {
                        sb.Append(str);
                    }
                    else
                    {
                        sb.Append(", " + str);
                    }
                    continue;
                }

                if (sb.Length == 0)
                {
                    sb.Append(value);
                }
                else
                {
                    sb.Append(", " + value);
                }
            }

            return sb.ToString();
        }

        private void dtg_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Any row addition, whether from a paste or the New button, clears the current
            // warning.
            ClearWarning();
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // The row is added through the bound table, so the grid picks it up. The current cell
            // then moves to the first column of the last grid row, and editing starts with its
            // text selected.
            DataRow row = _table.NewRow();
            _table.Rows.Add(row);
            dtg.CurrentCell = dtg[0, dtg.Rows.Count - 1];
            dtg.BeginEdit(true);
        }
    }
}
