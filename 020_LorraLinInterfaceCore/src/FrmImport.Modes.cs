/*
 * Manages the import form's paste and mode handling. Clipboard or given text is split into rows of
 * trimmed cells, optionally appended to or replacing the existing table, and then passed to the
 * list-based paste overload. Preset-order text that starts with a marker is routed to a binary
 * deserializer instead. The Enter and Exit methods reconfigure checkboxes, column visibility and
 * headers for each order type, and they consult `_enabledColumns` when it has been set. The
 * checkbox handlers keep grid columns in sync on every change, but they skip saving preferences
 * and mode switches while `_selfUpdate` is locked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using System.Collections;
using Telerik.WinControls;
using System.Globalization;
using System.Text;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common.Utils;
using LorraLin.Common;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core;
using LorraLin.Fix.Text;
using LorraLin.ClientServer;
using LorraLin.App;
using LorraLin.Fix;
using System.Data.OleDb;

namespace LorraLin.Interface.Core
{
    public partial class FrmImport
    {

        /// <summary>
        /// Paste the given data into the grid
        /// </summary>
        /// <param name="text">Text to be pasted</param>
        /// <param name="checkPresetOrder">true to paste the data as preset orders if it starts with the preset order marker</param>
        /// <returns></returns>
        public bool PasteDataIntoGrid(string text, bool checkPresetOrder = false)
        {
            // Preset text skips splitting and the replace prompt, and the paste reports success
            // once PastePresetOrders returns. This branch sits outside the try block, so its
            // exceptions are not turned into the error dialog below.
            if (checkPresetOrder && text.StartsWith("{Auth="))
            {
                PastePresetOrders(text);

                return true;
            }

            try
            {
                int maxNumCells;
                int minNumCells;
                // Splitting happens before the prompt so the message can show how many lines are
                // about to arrive. It also yields the smallest and largest cell counts per line
                // for the pairing check.
                List<string[]> lines = SplitClipboardData(text, out maxNumCells, out minNumCells);

                if (this._table.Rows.Count != 0)
                {
                    //ask the user if the pasted data should be inserted or replace the current data
                    string message = string.Format(Resources.PastedLinesAlreadyPresent, _table.Rows.Count, lines.Count);
                    // Yes replaces the current rows, No falls through and keeps them so the new
                    // lines are appended, and Cancel aborts without touching the grid.
                    DialogResult result = MessageBox.Show(this, message, FrmMain.Instance.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    if (result == DialogResult.Cancel)
                    {
                        return false;
                    }
                    else if (result == DialogResult.Yes)
                    {
                        _table.Clear();
                    }
                }

                // The list goes in by ref, so the helper may substitute a different list, and it
                // receives the cell-count range measured while splitting.
                CheckCombineLinePairs(ref lines, minNumCells, maxNumCells);

                // Calls the overload that takes the split lines; that overload does the actual
                // grid filling and decides the final result.
                return PasteDataIntoGrid(lines);
            }
            catch (Exception ex)
            {
                // The same composed text, made of the alert prefix, the invalid-data text and the
                // exception message, is both logged and shown to the user.
                string msg = Resources.AlertShownToUser + Resources.InvalidPastedData + ex.Message;
                // Logs the inner exception's message and stack when one exists; otherwise it logs
                // the outer stack trace.
                if (ex.InnerException == null)
                {
                    Log.Error(msg + Environment.NewLine + "Stack trace: " + ex.StackTrace);
                }
                else
                {
                    Log.Error(msg + Environment.NewLine + "Inner ex: " + ex.InnerException.Message + " Stack trace: " + ex.InnerException.StackTrace);
                }

                MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Converts the value to 24hrs format if there is an am/pm suffix.
        /// </summary>
        /// <param name="str">Value that may end with am or pm (case insensitive)</param>
        /// <returns></returns>
        private string CheckAndConvertAmPmTime(string str)
        {
            // The upper-cased copy is used for detection and is handed to ConvertTime, so any
            // converted result is upper-case text. Input with neither suffix is returned in its
            // original casing.
            string strCompare = str.ToUpper();
            if (strCompare.IndexOf("AM") != -1)
            {
                str = ConvertTime(strCompare, "AM");
            }
            // Both checks run, so a value containing both AM and PM ends up with the PM
            // conversion.
            if (strCompare.IndexOf("PM") != -1)
            {
                str = ConvertTime(strCompare, "PM");
            }
            return str;
        }

        /// <summary>
        /// Converts the hours value before the am/pm suffix to 24hrs format.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="mode"></param>
        /// <returns>ex: ("3 PM", "PM") -> "15"</returns>
        private string ConvertTime(string str, string mode)
        {
            int hours;
            var strbldr = new StringBuilder();
            // Copies only the text before the first occurrence of the suffix; for example, "3 PM"
            // yields "3 ".
            strbldr.Append(str, 0, str.IndexOf(mode));
            // The default integer style of TryParse accepts leading and trailing whitespace, so "3
            // " parses as 3. If parsing fails, hours is left at 0 and is handled like hour zero.
            int.TryParse(strbldr.ToString(), out hours);

            // Values outside 0 to 12 return the upper-cased text before the suffix, not the full
            // input.
            if (hours > 12 || hours < 0)
            {
                return (strbldr.ToString());//misinterpreted date, returns the original value
            }

            switch (mode)
            {
                case "AM":
                    // AM returns the upper-cased prefix text as it is, not the parsed number, so
                    // "09 am" gives "09 ". Twelve AM is midnight and gives "0".
                    str = hours == 12 ? "0" : strbldr.ToString();
                    break;
                case "PM":
                    // 12 PM stays 12, which is noon, and 1 to 11 get 12 added, so "3 PM" gives
                    // "15". An unparsable prefix with PM gives "12".
                    if (hours != 12)
                    {
                        hours += 12;
                    }
                    str = hours.ToString();
                    break;
            }

            return str;
        }


        /// <summary>
        /// Finds the column by a case-insensitive header comparison and returns the first match, or
        /// null if no header matches.
        /// </summary>
        private DataGridViewColumn NameByHeaderText(string headerText)
        {
            foreach (DataGridViewColumn col in dtg.Columns)
            {
                if (string.Compare(col.HeaderText, headerText, true) == 0)
                {
                    string colName = col.Name;
                    return dtg.Columns[colName];
                }
            }

            return null;
        }

        /// <summary>
        /// Pastes the text in the clipboard into the grid
        /// </summary>
        /// <param name="checkPresetOrder">Checks if the data is a preset order response</param>
        /// <returns></returns>
        private bool PasteDataIntoGrid(bool checkPresetOrder)
        {
            // When there is no text, GetClipboardText has already shown its warning, so returning
            // true avoids a second message.
            string s = GetClipboardText(true);
            if (s == null)
            {
                return true;    //return true to not show warning messages and others
            }

            return PasteDataIntoGrid(s, checkPresetOrder);
        }

        /// <summary>
        /// Paste preset orders options when the text in the clipboard starts with the preset order marker
        /// </summary>
        /// <param name="text"></param> Text in the clipboard to be pasted
        private void PastePresetOrders(string text)
        {
            // Preset text needs at least one line break; text on a single line is only logged and
            // then dropped.
            int idx = text.IndexOf('\n');
            if (idx == -1)
            {
                Log.Error("End of 1st line not found on preset order paste");
                return;
            }

            // The read offset starts at the beginning of the buffer, and the deserializer advances
            // it by ref as it consumes bytes.
            int position = 0;

            // Encoding.ASCII.GetBytes uses '?' when invalid characters are found
            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(text);

            // The bytes are read as a structured text message starting at offset 0 by the robot
            // client's binary deserializer.
            StructuredTextNessage msg = ClientManager.RobotClient.EfFixClient.BinaryDeserializer.DeserializeStructuredTextMessage(buffer, 0u, ref position);

        }

        /// <summary>
        /// Unlike the private overload, this method discards the paste result, and an empty
        /// clipboard ends it right after the warning.
        /// </summary>
        public void PasteIfTextOnClipboard(bool checkPresetOrder)
        {
            string text = GetClipboardText(true);
            if (text == null)
            {
                return;
            }
            PasteDataIntoGrid(text, checkPresetOrder);
        }

        /// <summary>
        /// Retrieves the Text in the Windows clipboard if the clipboard
        /// includes Text otherwise displays a warning and returns null.
        /// </summary>
        /// <returns>Text or null</returns>
        public string GetClipboardText(bool warnOfWrongDAtaType)
        {
            // When the clipboard holds text, it is returned directly with no format inspection.
            if (Clipboard.ContainsText())
            {
                return Clipboard.GetText();
            }
            else
            {
                string[] formats = null;
                try
                {
                    // Passing true to GetFormats also lists formats the data can be converted to.
                    // If the lookup fails, it is logged and the warning is shown without the
                    // format list.
                    IDataObject dataObject = Clipboard.GetDataObject();
                    formats = dataObject.GetFormats(true);
                }
                catch (Exception ex)
                {
                    Log.Error("Error retrieving compatible Clipboard formats.", ex);
                }
                // The warning is shown whenever the clipboard lacks text, and the format list is
                // appended when it could be read.
                string data = Resources.InvalidPastedDataFormat;
                if (formats != null)
                {
                    data += Environment.NewLine + Environment.NewLine + Resources.ClipboardFormats + ": " + Print.PrintEnumerable(formats, ", ");
                }
                MessageBox.Show(this, data, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
        }

        public List<string[]> SplitClipboardData(string s, out int maxNumCells, out int minNumCells)
        {
            // The minimum starts at int.MaxValue so the first kept line sets it. If no line is
            // kept, the minimum stays int.MaxValue and the maximum stays 0.
            maxNumCells = 0;
            minNumCells = int.MaxValue;

            // Building the culture from the user setting throws for an unknown name, which the
            // calling paste method catches. Here the culture only supplies its name to the log
            // line.
            CultureInfo ci = new CultureInfo(Config.User.ImportCultureInfo);
            Log.Debug("FrmImport - Pasting/Importing from clipboard ({1}): {0}", s != null ? s.Replace('\n', '\\') : "<null>", ci.Name);

            // Lines are split on '\n' only. RemoveEmptyEntries drops truly empty lines, but a
            // blank line from CRLF text survives as "\r".
            string[] lines = s.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            List<string[]> result = new List<string[]>(lines.Length);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] col = lines[i].Split(_fieldSeparators);

                //ignore if it's an empty line in the beginning of end of the pasted content
                if (col.Length == 1 && StringUtils.IsNullOrWhiteSpace(col[0]) && (i == 0 || i == lines.Length - 1))
                {
                    continue;
                }

                result.Add(col);

                // Cell counts are taken before trimming, and trimming never changes them; for
                // example, lines with 3 and 1 cells give a max of 3 and a min of 1.
                int numCells = col.Length;
                if (minNumCells > numCells)
                {
                    minNumCells = numCells;
                }
                if (maxNumCells < numCells)
                {
                    maxNumCells = numCells;
                }

                for (int j = 0; j < col.Length; j++)
                {
                    // Trimming edits the same array already added to the result, and it strips the
                    // trailing '\r' of CRLF lines along with any padding.
                    col[j] = col[j].Trim();
                }
            }

            return result;
        }

        internal void SetEnabledOrderTypes(params OrderType[] types)
        {
            // Items to drop are gathered first and removed afterwards, because removing from Items
            // while enumerating it would break the foreach.
            List<object> dets = new List<object>();

            foreach (DataItem<OrderType> det in cmbOrderType.Items)
            {
                bool pertains = false;
                // The scan has no break, so repeated entries in types are harmless. An item is
                // kept when it matches any of them.
                foreach (OrderType enabledType in types)
                {
                    if (det.Value == enabledType)
                    {
                        pertains = true;
                    }
                }

                if (!pertains)
                {
                    dets.Add(det);
                }
            }

            foreach (object det in dets)
            {
                cmbOrderType.Items.Remove(det);
            }
        }

        internal void RenameOrderType(OrderType type, string newDescription)
        {
            // Every item carrying that value is renamed in place; if no item matches, nothing
            // happens.
            foreach (DataItem<OrderType> item in cmbOrderType.Items)
            {
                if (item.Value == type)
                {
                    item.Description = newDescription;
                }
            }
        }


        public string GetColumnName(string columnName)
        {
            // Matches DataPropertyName exactly and case-sensitively, returning that column's
            // header text, or null if none matches.
            foreach (DataGridViewColumn col in dtg.Columns)
            {
                if (col.DataPropertyName == columnName)
                {
                    return col.HeaderText;
                }
            }
            return null;
        }

        public void SetVisibleColumns(ICollection<ColumnAndIndex> columns)
        {
            //disable all checkboxes
            foreach (CheckBox chk in _allCheckboxes)
            {
                chk.Visible = false;
            }

            // Only visibility changes here; the Enabled state and `_enabledColumns` are left as
            // they were.
            foreach (ColumnAndIndex col in columns)
            {
                // GetColumnCheckBox maps each column and index pair to its checkbox.
                GetColumnCheckBox(col).Visible = true;
            }
        }

        public void SetEnabledAndVisibleColumns(ICollection<ColumnAndIndex> columns)
        {
            //disable all checkboxes
            foreach (CheckBox chk in _allCheckboxes)
            {
                chk.Enabled = false;
                chk.Visible = false;
            }

            foreach (ColumnAndIndex col in columns)
            {
                CheckBox chk = GetColumnCheckBox(col);
                chk.Enabled = true;
                chk.Visible = true;
            }

            // Stores a copy of the allowed pairs. From then on, both GetEnabledColumn and
            // GetEnabledColumnOnHashSet answer from this set, which depends on ColumnAndIndex
            // equality.
            _enabledColumns = new HashSet<ColumnAndIndex>(columns);
        }

        public bool GetEnabledColumn(Columns column, int index)
        {
            // Once a set exists, the checkbox state is ignored. Without one, the answer is whether
            // the matching checkbox is checked.
            if (_enabledColumns != null)
            {
                return _enabledColumns.Contains(new ColumnAndIndex(column, index));
            }

            CheckBox chk = GetColumnCheckBox(column, index);

            return chk.Checked;
        }

        /// <summary>
        /// Get used to check if a column is enabled in our hashset, when the checkboxes aren't visible
        /// </summary>
        /// <param name="column"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool GetEnabledColumnOnHashSet(Columns column, int index)
        {
            // With no restriction set, every column counts as allowed, so the mode setup methods
            // proceed unconditionally.
            if (_enabledColumns != null)
            {
                return _enabledColumns.Contains(new ColumnAndIndex(column, index));
            }
            else
                return true;
        }

        public void SetCheckedColumns(ICollection<ColumnAndIndex> columns)
        {
            // While the lock is held, the CheckedChanged handlers still update column visibility
            // but return before saving preferences or switching modes.
            using (_selfUpdate.CreateLock())
            {
                // Every checkbox is cleared first, so afterwards only the listed pairs are
                // checked.
                foreach (CheckBox chk in _allCheckboxes)
                {
                    chk.Checked = false;
                }

                foreach (ColumnAndIndex col in columns)
                {
                    GetColumnCheckBox(col).Checked = true;
                }
            }
        }

        public void SetCheckedColumns(params Columns[] columns)
        {
            List<ColumnAndIndex> cols = new List<ColumnAndIndex>(columns.Length);
            foreach (Columns col in columns)
            {
                // This overload always targets the first index of each column.
                cols.Add(new ColumnAndIndex(col, 0));
            }

            SetCheckedColumns(cols);
        }

        /// <summary>
        /// Makes the initial preparations to the import form, for the Directional mode 
        /// </summary>
        private void EnterDirectionalMode()
        {
            // Side is checked only when allowed. The second-leg columns are hidden because
            // directional orders use only the first leg.
            if (GetEnabledColumnOnHashSet(Columns.Side, 0)) chkSide0.Checked = true;

            colSymbol1.Visible = false;
            colOrderQty1.Visible = false;
            colFinancialLim1.Visible = false;
            chkCoefficient.Checked = false;
            chkBookDepth0.Checked = false;

            // The handler is called directly with null sender and args to reapply the jump
            // quantity column for the new mode.
            chkJumpQty_CheckedChanged(null, null);
            // The refresh calls come after the checkbox changes so titles and columns reflect the
            // final state.
            UpdatePriceLimitColumn();
            UpdateJumpQtyColumn();
            UpdateMissLegQtyTitle();
            UpdateCoefficientTitle();
        }

        /// <summary>
        /// Makes the initial preparations to the import form, for the Spread mode 
        /// </summary>
        private void EnterSpreadMode()
        {
            // Spread reuses the partial-quantity label that Multileg also sets, and the column
            // header is copied from the checkbox text.
            chkPartialQty.Text = Resources.PlaceQty14;

            chkSide0.Checked = false;
            chkPriceLimit0.Checked = false;

            chkJumpQty_CheckedChanged(null, null);
            colPartialQty.HeaderText = chkPartialQty.Text;
            colPartialQty.Visible = chkPartialQty.Checked;

            // In Spread, the first book depth column is the sell leg and the second is the buy
            // leg.
            colBookDepth0.HeaderText = Resources.BookDepthAbrev12 + " (" + Resources.Sell1 + ")";
            colBookDepth1.HeaderText = Resources.BookDepthAbrev12 + " (" + Resources.Buy1 + ")";

            // CurrentOrderType is assigned only when it differs from Spread; Multileg and the
            // other Enter methods repeat this same guard.
            if (CurrentOrderType != OrderType.Spread)
                CurrentOrderType = OrderType.Spread;

            UpdatePriceLimitColumn();
            UpdateJumpQtyColumn();
            UpdateMissLegQtyTitle();
            UpdateCoefficientTitle();
        }
        /// <summary>
        /// Makes the initial preparations to the import form, for the Multileg mode 
        /// </summary>
        private void EnterMultilegMode()
        {
            // Each Multileg column is turned on only if the enabled set allows that column and
            // index, or if no set exists.
            if (GetEnabledColumnOnHashSet(Columns.Side, 0))
            {
                chkSide0.Checked = true;

                chkSide0.Visible = true;
                colSide0.Visible = true;
            }

            if (GetEnabledColumnOnHashSet(Columns.Side, 1)) colSide1.Visible = true;

            if (GetEnabledColumnOnHashSet(Columns.Symbol, 0)) chkSymbol0.Checked = true;

            if (GetEnabledColumnOnHashSet(Columns.OrderQty, 0))
            {
                chkOrderQty0.Checked = true;
                colOrderQty0.Visible = true;
            }
            if (GetEnabledColumnOnHashSet(Columns.PriceLimit, 0))
            {
                chkPriceLimit0.Checked = true;
                colPriceLimit0.Visible = true;
            }
            if (GetEnabledColumnOnHashSet(Columns.MaxVolumeParticipation, 0))
            {
                chkMaxVolumeParticipation0.Visible = true; colMaxVolumeParticipation0.Visible = true;
            }
            if (GetEnabledColumnOnHashSet(Columns.MinVolumeParticipation, 0))
            {
                chkMinVolumeParticipation0.Visible = true; colMinVolumeParticipation0.Visible = true;
            }
            if (GetEnabledColumnOnHashSet(Columns.FinancialLim, 0))
            {
                chkFinancialLim0.Visible = true; colFinancialLim0.Visible = true;
            }

            // The side checkbox is disabled after being checked, so the user cannot switch it off
            // in Multileg.
            chkSide0.Enabled = false;
            if (GetEnabledColumnOnHashSet(Columns.BookDepth, 0))
            {
                chkBookDepth0.Visible = true;
            }

            // The book depth checkbox state comes from the user configuration rather than from the
            // checks above.
            chkBookDepth0.Checked = Config.User.ImportBookDepth;

            lblNumLegs.Visible = true;
            nudNumLegs.Visible = true;
            NumLegsVisible = true;
            chkPartialQty.Text = Resources.PlaceQty14;

            colPartialQty.HeaderText = chkPartialQty.Text;
            colPartialQty.Visible = chkPartialQty.Checked;

            colBookDepth0.HeaderText = Resources.BookDepthAbrev12 + " 1";
            colBookDepth1.HeaderText = Resources.BookDepthAbrev12 + " 2";

            UpdateJumpQtyColumn();
            UpdateMissLegQtyTitle();
            UpdateCoefficientTitle();
            UpdatePriceLimitColumn();

            // The handlers run after the title updates so visibility follows the checkbox states
            // just set.
            chkJumpQty_CheckedChanged(null, null);
            chkSide_CheckedChanged(null, null);

            if (CurrentOrderType != OrderType.Multileg)
                CurrentOrderType = OrderType.Multileg;

            // Rebuilds the leg columns for the spinner's current value once the order type is
            // Multileg.
            UpdateNumLegs((int)nudNumLegs.Value);
        }
        /// <summary>
        /// Makes the initial preparations to the import form, for the Market makers mode
        /// </summary>
        private void EnterMarketMakerMode()
        {
            // In market maker mode, the leg spinner counts subdivisions, and the symbol and
            // quantity headers are relabelled. UpdatePerLegControls later leaves these headers
            // alone for this order type.
            chkSide0.Enabled = false;
            lblNumLegs.Text = Resources.NumOfSubdivisions;
            lblNumLegs.Visible = true;

            nudNumLegs.Visible = true;
            NumLegsVisible = true;
            // Allows a single subdivision; ExitMarketMakerMode puts the minimum back to 2.
            nudNumLegs.Minimum = 1;
            chkPartialQty.Text = Resources.PartialQtyLabel;
            colSymbol0.HeaderText = Resources.FutureStock;
            colOrderQty0.HeaderText = Resources.SellQtyLabel;

            colPartialQty.Visible = false;
            colPartialQtys0.HeaderText = Resources.PartialQtyLabel + " 1";
            colPartialQtys1.HeaderText = Resources.PartialQtyLabel + " 2";


            // Quantity, both coefficients and partial quantity are forced on and locked so the
            // user cannot turn them off here.
            chkOrderQty0.Enabled = false; chkOrderQty0.Checked = true;
            chkMarketMCoefBuy.Checked = true;
            chkMarketMCoefSell.Checked = true;
            chkMarketMCoefBuy.Enabled = false;
            chkMarketMCoefSell.Enabled = false;

            chkPartialQty.Checked = true;
            chkPartialQty.Enabled = false;

            chkDivisionTol.Visible = true;
            chkDivisionTol.Checked = true;

            if (CurrentOrderType != OrderType.MarketMakerFuture)
                CurrentOrderType = OrderType.MarketMakerFuture;

            UpdateNumLegs((int)nudNumLegs.Value);
        }

        private void EnterPortfolioUpdatedCashAndCarryMode()
        {
            // The portfolio source selector appears only in this mode and is hidden again by
            // ExitPortfolioUpdatedCashNCarry.
            lblPortfolioSource.Visible = true;
            cmbPortfolioSource.Visible = true;

            chkSide0.Enabled = false;
            colSymbol0.HeaderText = Resources.FutureStock;
            chkSymbol0.Text = Resources.FutureStock;

            chkDivisionTol.Text = Resources.HedgeRatioTitle;
            chkDivisionTol.Visible = true;

            colPartialQty.Visible = false;

            // Order quantity is hidden here, and ExitPortfolioUpdatedCashNCarry shows it again.
            chkOrderQty0.Visible = false;
            colOrderQty0.Visible = false;

            // The second coefficient is relabelled as tolerance; the exit method restores the
            // stiff-spread tolerance title.
            chkCoef2.Visible = true;
            chkCoef2.Text = Resources.Tolerance;
            colCoef2.HeaderText = Resources.Tolerance;

            chkMaxTimeSpan.Visible = true;
            chkEndTime.Visible = true;
            chkEndDate.Visible = true;
            chkStartTime.Visible = true;

            if (CurrentOrderType != OrderType.PortfolioUpdateCashAndCarry)
                CurrentOrderType = OrderType.PortfolioUpdateCashAndCarry;

            // Book depth is cleared and the second-leg columns are hidden, the same as in
            // directional mode.
            chkBookDepth0.Checked = false;

            colSymbol1.Visible = false;
            colOrderQty1.Visible = false;
            colFinancialLim1.Visible = false;
            chkCoefficient.Visible = true;

            // The coefficient title depends on CurrentOrderType, so it is refreshed only after the
            // order type has been set.
            UpdateCoefficientTitle();
        }

        /// <summary>
        /// Makes the clean-up for exiting the Market Maker mode and returning to the others
        /// </summary>
        private void ExitMarketMakerMode()
        {
            // The grid drops back to one leg before the spinner is hidden and its minimum is
            // raised back to 2.
            UpdateNumLegs(1);
            lblNumLegs.Visible = false;
            nudNumLegs.Visible = false;
            nudNumLegs.Minimum = 2;
            NumLegsVisible = false;



            // Re-enables and unchecks the controls that EnterMarketMakerMode forced on.
            chkMarketMCoefBuy.Enabled = true;
            chkMarketMCoefSell.Enabled = true;
            chkMarketMCoefBuy.Checked = false;
            chkMarketMCoefSell.Checked = false;

            chkPartialQty.Checked = false;
            chkPartialQty.Enabled = true;

            // Order quantity is re-enabled and left checked, because the enter method had locked
            // it in the checked state.
            chkOrderQty0.Enabled = true; chkOrderQty0.Checked = true;

            // Restores the label text that EnterMarketMakerMode had changed to subdivisions.
            lblNumLegs.Text = Resources.NumLegs;
        }

        private void ExitPortfolioUpdatedCashNCarry()
        {
            // Reverses only the visibility and titles changed by
            // EnterPortfolioUpdatedCashAndCarryMode; the other changes made on entry remain.
            lblPortfolioSource.Visible = false;
            cmbPortfolioSource.Visible = false;

            chkOrderQty0.Visible = true;
            colOrderQty0.Visible = true;

            chkCoef2.Text = Resources.StiffSpreadToleranceTitle;
            colCoef2.HeaderText = Resources.StiffSpreadToleranceTitle;
        }

        /// <summary>
        /// Makes the clean-up for exiting the Multileg mode and returning to the others
        /// </summary>
        private void ExitMultilegMode()
        {
            // Collapses to one leg and hides the leg spinner, leaving its minimum unchanged.
            UpdateNumLegs(1);
            lblNumLegs.Visible = false;
            nudNumLegs.Visible = false;
            NumLegsVisible = false;

            colMaxVolumeParticipation1.Visible = false;
            colMinVolumeParticipation1.Visible = false;

            // Restores the symbol and quantity headers that the market maker setup relabels.
            colSymbol0.HeaderText = Resources.Symbol;
            colOrderQty0.HeaderText = Resources.Quantity;

            // The second side column is hidden, and the side handler then reapplies the first side
            // column.
            colSide1.Visible = false;
            chkSide_CheckedChanged(null, null);
        }

        /// <summary>
        /// Makes the initial preparations to the import form, for the Stop Loss mode 
        /// </summary>
        private void EnterStopLossMode()
        {
            // Stop loss forces the side column on and the price limit column off before switching
            // the order type.
            chkSide0.Checked = true;
            chkPriceLimit0.Checked = false;

            if (CurrentOrderType != OrderType.StopLoss)
                CurrentOrderType = OrderType.StopLoss;

            // The start-gain price title depends on the new order type, so it is updated after the
            // type changes.
            UpdatePriceStartGainTitle();
        }

        /// <summary>
        /// Makes the initial preparations to the import form, for the Swing trade mode 
        /// </summary>
        private void EnterSwingTradeMode()
        {
            // Swing trade shows and checks the side checkbox, whereas portfolio update clears and
            // hides it.
            chkSide0.Visible = true;
            chkSide0.Checked = true;

            if (CurrentOrderType != OrderType.SwingTrade)
                CurrentOrderType = OrderType.SwingTrade;

            UpdatePriceStartGainTitle();
        }

        private void EnterPortfolioUpdateMode()
        {
            chkSide0.Checked = false;
            chkSide0.Visible = false;

            if (CurrentOrderType != OrderType.PortfolioUpdate)
                CurrentOrderType = OrderType.PortfolioUpdate;
        }

        private void UpdateSymbolsTitle()
        {
            // Each title helper passes one resource label together with its first column, checkbox
            // and second column to UpdatePerLegControls.
            UpdatePerLegControls(Resources.Symbol, colSymbol0, chkSymbol0, colSymbol1);
        }

        private void UpdateMarketMakerCoefBuyTitle()
        {
            UpdatePerLegControls(Resources.BuyCoefLabel, colMarketMakerCoefBuy0, chkMarketMCoefBuy, colMarketMakerCoefBuy1);
        }

        private void UpdateMarketMakerCoefSellTitle()
        {
            UpdatePerLegControls(Resources.SellCoefLabel, colMarketMakerCoefSell0, chkMarketMCoefSell, colMarketMakerCoefSell1);
        }

        private void UpdateQtyTitle()
        {
            UpdatePerLegControls(Resources.Quantity4, colOrderQty0, chkOrderQty0, colOrderQty1);
        }

        private void UpdatePriceTitle()
        {
            UpdatePerLegControls(Resources.Price, colPriceLimit0, chkPriceLimit0, colPriceLimit1);
        }

        private void UpdateCashQtyTitle()
        {
            UpdatePerLegControls(Resources.CashQty, colFinancialLim0, chkFinancialLim0, colFinancialLim1);
        }

        private void UpdateFormTitle()
        {
            // The window title combines the basket import label with the application version text.
            Text = Resources.BasketImport + " - v" + Version.Text;
        }

        private void UpdateCoefficientTitle()
        {
            PermissionSet perms = _context.Get<PermissionSet>();

            string title;
            // Portfolio modes get fixed titles. The other modes label the coefficient as an entry
            // value when revert tolerance is checked, and as a spread value otherwise.
            switch (CurrentOrderType)
            {
                case OrderType.PortfolioUpdate:
                    title = Resources.CashInvestmentWithdrawAbrev8;
                    break;

                case OrderType.PortfolioUpdateCashAndCarry:
                    title = Resources.CashQty;
                    break;

                default:
                    if (!chkRevertTol.Checked)
                    {
                        title = Resources.Coefficient + " (" + Resources.Spread + ")";
                    }
                    else
                    {
                        title = Resources.Coefficient + " " + Resources.Entry.ToLower();
                    }
                    break;
            }

            chkCoefficient.Text = title;
            colCoefficient.HeaderText = title;
        }

        private void UpdatePerLegControls(string name, DataGridViewColumn col0, CheckBox chk0, DataGridViewColumn col1)
        {
            // Single-leg order types put the plain name on both the checkbox and the first column;
            // the second column is not touched.
            switch (CurrentOrderType)
            {
                case OrderType.Directional:
                case OrderType.StopLoss:
                case OrderType.PortfolioUpdate:
                case OrderType.SwingTrade:
                case OrderType.Cross:
                    col0.HeaderText = name;
                    chk0.Text = name;
                    break;

                // Spread labels the two columns as the sell and buy legs.
                case OrderType.Spread:
                    chk0.Text = name;
                    col0.HeaderText = name + " (" + Resources.Sell1 + ")";
                    col1.HeaderText = name + " (" + Resources.Buy1 + ")";

                    break;

                // Multileg numbers the legs from 1, giving headers such as "Price 1" and "Price
                // 2".
                case OrderType.Multileg:
                    chk0.Text = name;
                    col0.HeaderText = name + " 1";
                    col1.HeaderText = name + " 2";
                    break;

                // Symbol and quantity controls keep the custom headers set by
                // EnterMarketMakerMode; every other control gets numbered leg headers.
                case FrmImport.OrderType.MarketMakerFuture:
                    if (col0.Name.StartsWith("colSymbol")
                        || col1.Name.StartsWith("colSymbol")
                        || col0.Name.StartsWith("colOrderQty")
                        || col1.Name.StartsWith("colOrderQty"))
                    {
                    }
                    else
                    {
                        chk0.Text = name;
                        col0.HeaderText = name + " 1";
                        col1.HeaderText = name + " 2";
                    }
                    break;
                // Only the symbol column keeps its future or stock header; others get the plain
                // name on the first column.
                case FrmImport.OrderType.PortfolioUpdateCashAndCarry:
                    if (!col0.Name.StartsWith("colSymbol"))
                    {
                        chk0.Text = name;
                        col0.HeaderText = name;
                    }



                    break;
            }
        }

        /// <summary>
        /// Copies the DataTable column names, in collection order, into a new list.
        /// </summary>
        private IEnumerable<string> GetColumnsNames(DataColumnCollection columns)
        {
            List<string> result = new List<string>();
            foreach (DataColumn column in columns)
            {
                result.Add(column.ColumnName);
            }
            return result;
        }

        /// <summary>
        /// Gives the display name for a column kind; kinds not listed fall back to their enum name.
        /// </summary>
        private string GetColumnBaseName(Columns col)
        {
            switch (col)
            {
                case Columns.Side: return Resources.Buy1 + "/" + Resources.Sell1;
                case Columns.Symbol: return Resources.Symbol;
                case Columns.OrderQty: return Resources.Quantity4;
                case Columns.BiOrderId: return Resources.BiOrderId;
                case Columns.PriceLimit: return Utils.FromControlText("Lim. pr.");
                case Columns.Coefficient: return Resources.CoefficientAbrev4;
                case Columns.FinancialLim: return Resources.CashQty;
                case Columns.ClientAccount: return Resources.ClientAccount;
                case Columns.Issuer: return Resources.Issuer;
                default: return col.ToString();
            }
        }

        private string GetColumnName(OrderType type, ColumnAndIndex col)
        {
            // Only Directional, Multileg and Spread change the base name; every other order type
            // returns it unchanged.
            string baseName = GetColumnBaseName(col.Column);

            switch (type)
            {
                case OrderType.Directional:
                    return baseName;
                case OrderType.Multileg:
                    // Indexes are zero-based, so index 1 of Symbol becomes "Symbol 2".
                    return baseName + ' ' + (col.Index + 1);
                case OrderType.Spread:
                    switch (col.Index)
                    {
                        // Index 0 is the sell leg and index 1 is the buy leg.
                        case 0: return baseName + " (" + Resources.Sell1 + ")";
                        case 1: return baseName + " (" + Resources.Buy1 + ")";
                        default: return (col.Index + 1).ToString();
                    }
            }
            return baseName;
        }

        private string GetExpectedColumnsNames()
        {
            // Builds a comma-separated list of the visible column headers, used to tell the user
            // which layout is expected.
            SeparatorStringBuilder sb = new SeparatorStringBuilder(", ");

            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();

            foreach (DataGridViewColumn column in dtg.Columns)
            {
                if (column.Visible)
                {
                    cols.Add(column);
                }
            }

            // Sorting by display index makes the list follow the on-screen column order, not the
            // collection order.
            cols.Sort(Utils.CompareColumnDisplayIndex);

            foreach (var col in cols)
            {
                sb.Append(col.HeaderText);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Counts only the visible columns, which is the same set of columns
        /// GetExpectedColumnsNames lists.
        /// </summary>
        private int GetExpectedNumColumns()
        {
            int result = 0;
            foreach (DataGridViewColumn column in dtg.Columns)
            {
                if (column.Visible)
                {
                    result++;
                }
            }

            return result;
        }

        /// <summary>
        /// Called when the checkbox setting if order should be a stop loss is checked/unchecked.
        /// </summary>
        /// <param name="sender">Param not used</param>
        /// <param name="e">Param not used</param>
        private void chkPriceInitOrderLossInc_CheckedChanged(object sender, EventArgs e)
        {
            // The hint text and column visibility update even while locked, so programmatic check
            // changes still keep the grid in sync.
            UpdateHintText();

            colPriceInitOrderLossInc.Visible = chkPriceInitOrderLossInc.Checked;

            if (_selfUpdate.Locked)
            {
                return;
            }

            // The checkbox state is saved to the user configuration only when preference loading
            // is on.
            if (_loadPreferences)
            {
                Config.User.ImportPriceInitOrderLossInc = chkPriceInitOrderLossInc.Checked;
            }

            // Checking the box switches to stop-loss mode, but unchecking it does not leave that
            // mode.
            if (chkPriceInitOrderLossInc.Checked)
            {
                Log.Trace("FrmImport.PriceInitOrderLossInc_CheckedChange - User checked {0} checkbox", chkPriceInitOrderLossInc.Text);
                EnterStopLossMode();
            }
        }

        /// <summary>
        /// Called when the checkbox setting if order should be a stop loss is checked/unchecked.
        /// </summary>
        /// <param name="sender">Param not used</param>
        /// <param name="e">Param not used</param>
        private void chkOrderLossInc_CheckedChanged(object sender, EventArgs e)
        {
            UpdateHintText();

            colOrderLossInc.Visible = chkOrderLossInc.Checked;

            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportOrderLossInc = chkOrderLossInc.Checked;
            }

            // Behaves like the price-initial handler: the preference is saved when enabled, and
            // checking the box enters stop-loss mode.
            if (chkOrderLossInc.Checked)
            {
                Log.Trace("FrmImport.OrderLossInc_CheckedChange - User checked {0} checkbox", chkOrderLossInc.Text);
                EnterStopLossMode();
            }
        }

        /// <summary>
        /// Called when the checkbox if spread stop trigger is checked/unchecked.
        /// </summary>
        /// <param name="sender">Param not used</param>
        /// <param name="e">Param not used</param>
        private void chkSpreadStopTrigger_CheckedChanged(object sender, EventArgs e)
        {
            // The column header follows the checkbox text before visibility is applied.
            colSpreadStopTrigger.HeaderText = chkSpreadStopTrigger.Text;
            colSpreadStopTrigger.Visible = chkSpreadStopTrigger.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportSpreadStopTrigger = chkSpreadStopTrigger.Checked;
            }

            // Checking trigger also checks send, and send's handler checks trigger back. That does
            // not loop, because setting a box that is already checked raises no further change
            // event.
            if (chkSpreadStopTrigger.Checked)
            {
                Log.Trace("FrmImport.SpreadStopTrigger_CheckedChange - User checked {0} checkbox", chkSpreadStopTrigger.Text);
                chkSpreadStopSend.Checked = true;
            }
        }

        /// <summary>
        /// Called when the checkbox if spread stop send is checked/unchecked.
        /// </summary>
        /// <param name="sender">Param not used</param>
        /// <param name="e">Param not used</param>
        private void chkSpreadStopSend_CheckedChanged(object sender, EventArgs e)
        {
            colSpreadStopSend.HeaderText = chkSpreadStopSend.Text;
            colSpreadStopSend.Visible = chkSpreadStopSend.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportSpreadStopSend = chkSpreadStopSend.Checked;
            }

            // The pairing only works one way: unchecking either box leaves the other one checked.
            if (chkSpreadStopSend.Checked)
            {
                Log.Trace("FrmImport.SpreadStopSend_CheckedChange - User checked {0} checkbox", chkSpreadStopSend.Text);
                chkSpreadStopTrigger.Checked = true;
            }
        }

        /// <summary>
        /// Called when the RevertTol checkbox is checked/unchecked.
        /// </summary>
        private void chkRevertTol_CheckedChanged(object sender, EventArgs e)
        {
            PermissionSet perms = _context.Get<PermissionSet>();
            int protocolVersion = ClientManager.RobotClient.ProtocolVersion;

            colRevertTol.HeaderText = chkRevertTol.Text;

            // Without the revert-coefficient permission, the column visibility and coefficient
            // title are left unchanged, though the header text is still updated.
            if (perms.Has("Robot.Strategy.Spread.RevertCoefficient"))
            {
                colRevertTol.Visible = chkRevertTol.Checked;
                UpdateCoefficientTitle();
            }

            UpdateHintText();

            if (_selfUpdate.Locked)
            {
                return;
            }

            // The preference is saved only when preference loading is on and the user has the
            // revert-coefficient permission.
            if (_loadPreferences && perms.Has("Robot.Strategy.Spread.RevertCoefficient"))
            {
                Config.User.ImportRevertTol = chkRevertTol.Checked;
            }

            if (chkRevertTol.Checked)
            {
                Log.Trace("FrmImport.RevertTol_CheckedChange - User checked {0} checkbox", chkRevertTol.Text);
            }
        }

    }
}
