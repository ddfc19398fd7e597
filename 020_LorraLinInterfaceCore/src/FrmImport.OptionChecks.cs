/*
 * Handles the import form's option checkboxes and a few grid and status helpers. Each checkbox
 * handler shows or hides its grid column, or a numbered set of per-leg columns, and then refreshes
 * the hint text. When no _selfUpdate lock is held, the handler also stores the choice in
 * Config.User while _loadPreferences is set, and traces the check. The grid's Side column is
 * turned into Buy/Sell text for display and parsed back into a Side value when edited. Status text
 * and enabling the execute buttons are moved onto the UI thread, so other threads can call them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using LorraLin.ClientServer;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;
using static LorraLin.Interface.Core.Utils;
using LorraLin.Logging;
using System;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    public partial class FrmImport : Form
    {
        private void chkPartialQty_CheckedChanged(object sender, EventArgs e)
        {
            // Market-maker futures use the numbered colPartialQtys columns, so this handler then
            // does none of the single-column work below.
            if (CurrentOrderType == OrderType.MarketMakerFuture)
            {
                PartialQtysForMarketMaker();
            }
            else
            {
                // The column header copies the checkbox caption, so both show the same wording.
                colPartialQty.HeaderText = chkPartialQty.Text;
                colPartialQty.Visible = chkPartialQty.Checked;

                // The grid is refreshed before the lock check, so programmatic changes still
                // update what is shown.
                UpdateHintText();

                // While _selfUpdate is locked the form is setting the checkbox itself, so the
                // preference write and the trace below are skipped.
                if (_selfUpdate.Locked)
                    return;

                if (_loadPreferences)
                    Config.User.ImportPartialQty = chkPartialQty.Checked;

                if (chkPartialQty.Checked)
                    Log.Trace("FrmImport.PartialQty_CheckedChanged - User checked {0} checkbox", chkPartialQty.Text);

            }
        }

        /// <summary>
        /// Shows colPartialQtys0, colPartialQtys1 and so on, up to the current number of legs. It
        /// stores its setting in ImportPartialQtys, not ImportPartialQty.
        /// </summary>
        private void PartialQtysForMarketMaker()
        {
            int numLegs;
            // When nudNumLegs is hidden, its value is ignored and one leg is assumed.
            if (nudNumLegs.Visible)
                numLegs = (int)nudNumLegs.Value;
            else //Single Ti does not have the nudNumLegs visible
                numLegs = 1;
            int i = 0;
            // Walks the numbered columns until a lookup by name returns null, so any number of leg
            // columns is handled without a count.
            while (true)
            {
                System.Windows.Forms.DataGridViewColumn result =
                        dtg.Columns["colPartialQtys" + i];
                if (result == null)
                    break;
                // For example, with numLegs 2 and four such columns, indexes 0 and 1 follow the
                // checkbox and indexes 2 and 3 stay hidden. A hidden checkbox hides them all.
                result.Visible = chkPartialQty.Checked && chkPartialQty.Visible && i < numLegs;
                i++;
            }
            // Only the first two leg columns get numbered headers here, shown as the label plus "
            // 1" and " 2".
            colPartialQtys0.HeaderText = Resources.PartialQtyLabel + " 1";
            colPartialQtys1.HeaderText = Resources.PartialQtyLabel + " 2";

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            // The setting is saved only while _loadPreferences is set; otherwise the change lasts
            // only for this form.
            if (_loadPreferences)
                Config.User.ImportPartialQtys = chkPartialQty.Checked;

            if (chkPartialQty.Checked)
                Log.Trace("FrmImport.chkPartialQtys_CheckedChanged - User checked {0} checkbox", chkPartialQty.Text);
        }

        /// <summary>
        /// Same order as the other single-column handlers: header, visibility, hint, then the lock
        /// guard, the preference write and the trace.
        /// </summary>
        private void chkMinQty_CheckedChanged(object sender, EventArgs e)
        {
            colMinQty.HeaderText = chkMinQty.Text;
            colMinQty.Visible = chkMinQty.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportMinQty = chkMinQty.Checked;

            if (chkMinQty.Checked)
                Log.Trace("FrmImport.MinQty_CheckedChange - User checked {0} checkbox", chkMinQty.Text);

        }

        private void chkReductionSendPx_CheckedChanged(object sender, EventArgs e)
        {
            colReductionSendPx.HeaderText = chkReductionSendPx.Text;
            colReductionSendPx.Visible = chkReductionSendPx.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportReductionSendPx = chkReductionSendPx.Checked;

            if (chkReductionSendPx.Checked)
                Log.Trace("FrmImport.ReductionSendPx_CheckedChange - User checked {0} checkbox", chkReductionSendPx.Text);
        }

        private void chkReductionTriggerPx_CheckedChanged(object sender, EventArgs e)
        {
            colReductionTriggerPx.HeaderText = chkReductionTriggerPx.Text;
            colReductionTriggerPx.Visible = chkReductionTriggerPx.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportReductionTriggerPx = chkReductionTriggerPx.Checked;

            if (chkReductionTriggerPx.Checked)
                Log.Trace("FrmImport.ReductionTriggerPx_CheckedChange - User checked {0} checkbox", chkReductionTriggerPx.Text);
        }

        private void chkReductionPerc_CheckedChanged(object sender, EventArgs e)
        {
            colReductionPerc.HeaderText = chkReductionPerc.Text;
            colReductionPerc.Visible = chkReductionPerc.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportReductionPerc = chkReductionPerc.Checked;

            if (chkReductionPerc.Checked)
                Log.Trace("FrmImport.ReductionPerc_CheckedChange - User checked {0} checkbox", chkReductionPerc.Text);
        }

        /// <summary>
        /// Both gain checkboxes also call UpdatePriceStartGainTitle, after the hint text, so the
        /// title can reflect both gain columns.
        /// </summary>
        private void chkGainTriggerPx_CheckedChanged(object sender, EventArgs e)
        {
            colGainTriggerPx.HeaderText = chkGainTriggerPx.Text;
            colGainTriggerPx.Visible = chkGainTriggerPx.Checked;

            UpdateHintText();
            UpdatePriceStartGainTitle();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportGainTriggerPx = chkGainTriggerPx.Checked;

            if (chkGainTriggerPx.Checked)
                Log.Trace("FrmImport.GainTriggerPx_CheckedChange - User checked {0} checkbox", chkGainTriggerPx.Text);
        }

        private void chkGainSendPx_CheckedChanged(object sender, EventArgs e)
        {
            colGainSendPx.HeaderText = chkGainSendPx.Text;
            colGainSendPx.Visible = chkGainSendPx.Checked;

            UpdateHintText();
            UpdatePriceStartGainTitle();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportGainSendPx = chkGainSendPx.Checked;

            if (chkGainSendPx.Checked)
                Log.Trace("FrmImport.GainSendPx_CheckedChange - User checked {0} checkbox", chkGainSendPx.Text);
        }

        /// <summary>
        /// Like the other handlers, except that it also calls EnterSwingTradeMode.
        /// </summary>
        private void chkEntryTriggerPx_CheckedChanged(object sender, EventArgs e)
        {
            colEntryTriggerPx.HeaderText = chkEntryTriggerPx.Text;
            colEntryTriggerPx.Visible = chkEntryTriggerPx.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            // Placed after the lock guard, so the swing-trade switch happens only when the user
            // changes the box, not during a self-update.
            EnterSwingTradeMode();

            if (_loadPreferences)
                Config.User.ImportEntryTriggerPx = chkEntryTriggerPx.Checked;

            if (chkEntryTriggerPx.Checked)
                Log.Trace("FrmImport.EntryTriggerPx_CheckedChange - User checked {0} checkbox", chkEntryTriggerPx.Text);
        }

        private void chkEntrySendPx_CheckedChanged(object sender, EventArgs e)
        {
            colEntrySendPx.HeaderText = chkEntrySendPx.Text;
            colEntrySendPx.Visible = chkEntrySendPx.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportEntrySendPx = chkEntrySendPx.Checked;

            if (chkEntrySendPx.Checked)
                Log.Trace("FrmImport.EntrySendPx_CheckedChange - User checked {0} checkbox", chkEntrySendPx.Text);
        }

        private void chkStopSendPx_CheckedChanged(object sender, EventArgs e)
        {
            colStopSendPx.HeaderText = chkStopSendPx.Text;
            colStopSendPx.Visible = chkStopSendPx.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportStopSendPx = chkStopSendPx.Checked;

            if (chkStopSendPx.Checked)
                Log.Trace("FrmImport.StopSendPx_CheckedChange - User checked {0} checkbox", chkStopSendPx.Text);
        }

        private void chkStopTriggerPx_CheckedChanged(object sender, EventArgs e)
        {
            colStopTriggerPx.HeaderText = chkStopTriggerPx.Text;
            colStopTriggerPx.Visible = chkStopTriggerPx.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportStopTriggerPx = chkStopTriggerPx.Checked;

            if (chkStopTriggerPx.Checked)
                Log.Trace("FrmImport.StopTriggerPx_CheckedChange - User checked {0} checkbox", chkStopTriggerPx.Text);
        }

        /// <summary>
        /// Sets visibility on the numbered colDivisionTol columns, then refreshes their header
        /// names and the hint text.
        /// </summary>
        private void chkDivisionTol_CheckedChanged(object sender, EventArgs e)
        {
            int numLegs = (int) nudNumLegs.Value;
            // Visibility needs the checkbox to be both checked and shown, so a hidden checkbox
            // hides the columns even when it is checked.
            var visible = chkDivisionTol.Checked && chkDivisionTol.Visible;
            int i = 0;
            while (true)
            {
                // As in the other leg loops, a null lookup by name ends the walk.
                var result = dtg.Columns["colDivisionTol" + i];
                if (result == null)
                    break; 
                //Check if iteration should break in Cash and Carry mode
                if (CurrentOrderType == OrderType.PortfolioUpdateCashAndCarry && i > 0 && visible)
                {
                    // In cash-and-carry mode with the columns shown, only colDivisionTol0 is set
                    // visible. The loop stops at index 1 and leaves the later columns as they
                    // were. When hiding, every column is still hidden.
                    break; // break out of the while statement
                }
                result.Visible = visible;
                i++;
            }

            // The header names are updated after the visibility loop, so they match the columns
            // just shown.
            UpdateDivisionTolColumName();
            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportDivisionTol = chkDivisionTol.Checked;

            if (chkDivisionTol.Checked)
                Log.Trace("FrmImport.chDivisionTol0_CheckedChange - User checked {0} checkbox", chkDivisionTol.Text);
        }

        /// <summary>
        /// Same leg walk as PartialQtysForMarketMaker, over the colMarketMakerCoefBuy columns.
        /// After the loop it renames the market-maker coefficient headers.
        /// </summary>
        private void chkMarketMCoefBuy_CheckedChanged(object sender, EventArgs e)
        {
            int numLegs;
            if (nudNumLegs.Visible)
                numLegs = (int)nudNumLegs.Value;
            else //Single Ti does not have the nudNumLegs visible
                numLegs = 1;
            int i = 0;
            while(true)
            {
                System.Windows.Forms.DataGridViewColumn result =
                        dtg.Columns["colMarketMakerCoefBuy" + i];
                // A missing column name ends the loop, so leg columns beyond those the grid
                // defines are never touched.
                if (result == null)
                    break;
                result.Visible = chkMarketMCoefBuy.Checked && chkMarketMCoefBuy.Visible && i < numLegs;
                i++;
            }

            UpdateMarketMakerCoefColumnName();
            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportMarketMCoefBuy = chkMarketMCoefBuy.Checked;

            if (chkMarketMCoefBuy.Checked)
                Log.Trace("FrmImport.chkMarketMakerCoefBuy_CheckedChange - User checked {0} checkbox", chkMarketMCoefBuy.Text);

        }

        /// <summary>
        /// Mirrors the buy handler for the colMarketMakerCoefSell columns, with the same leg limit
        /// and the same rule that the checkbox must be shown.
        /// </summary>
        private void chkMarketMCoefSell_CheckedChanged(object sender, EventArgs e)
        {
            int numLegs;
            if (nudNumLegs.Visible)
                numLegs = (int)nudNumLegs.Value;
            else //Single Ti does not have the nudNumLegs visible
                numLegs = 1;
            int i = 0;
            while (true)
            {
                System.Windows.Forms.DataGridViewColumn result =
                        dtg.Columns["colMarketMakerCoefSell" + i];
                if (result == null)
                    break;
                result.Visible = chkMarketMCoefSell.Checked && chkMarketMCoefSell.Visible && i < numLegs;
                i++;
            }

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportMarketMCoefSell = chkMarketMCoefSell.Checked;

            if (chkMarketMCoefSell.Checked)
                Log.Trace("FrmImport.chkMarketMakerCoefSell_CheckedChange - User checked {0} checkbox", chkMarketMCoefSell.Text);

        }


        /// <summary>
        /// This handler and the next three leave the header text as the grid defines it and only
        /// toggle visibility.
        /// </summary>
        private void chkRate_CheckedChanged(object sender, EventArgs e)
        {
            colRate.Visible = chkRate.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportRate = chkRate.Checked;

            if (chkRate.Checked)
                Log.Trace("FrmImport.Rate_CheckedChange - User checked {0} checkbox", chkRate.Text);
        }

        private void chkPartialMissLegQty_CheckedChanged(object sender, EventArgs e)
        {
            colPartialMissLegQty.Visible = chkPartialMissLegQty.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportPartialMissLegQty = chkPartialMissLegQty.Checked;

            if (chkPartialMissLegQty.Checked)
                Log.Trace("FrmImport.PartialMissLegQty_CheckedChange - User checked {0} checkbox", chkPartialMissLegQty.Text);
        }

        private void chkSpreadCloseInterval_CheckedChanged(object sender, EventArgs e)
        {
            colSpreadCloseInterval.Visible = chkSpreadCloseInterval.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportSpreadCloseInterval = chkSpreadCloseInterval.Checked;

            if (chkSpreadCloseInterval.Checked)
                Log.Trace("FrmImport.SpreadCloseInterval_CheckedChange - User checked {0} checkbox", chkSpreadCloseInterval.Text);
        }

        private void chkMaxReplacement_CheckedChanged(object sender, EventArgs e)
        {
            colMaxReplacement.Visible = chkMaxReplacement.Checked;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportMaxReplacement = chkMaxReplacement.Checked;

            if (chkMaxReplacement.Checked)
                Log.Trace("FrmImport.MaxReplacement_CheckedChange - User checked {0} checkbox", chkMaxReplacement.Text);
        }

        private void chkCrossMethod_CheckedChanged(object sender, EventArgs e)
        {
            // The checked state is read once and reused for visibility, the saved preference and
            // the trace.
            bool show = chkCrossMethod.Checked;
            colCrossMethod.HeaderText = chkCrossMethod.Text;
            colCrossMethod.Visible = show;

            UpdateHintText();

            if (_selfUpdate.Locked)
                return;

            if (_loadPreferences)
                Config.User.ImportCrossMethod = show;

            if (show)
                Log.Trace("FrmImport.CrossMethod_CheckedChange - User checked {0} checkbox", chkCrossMethod.Text);
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread it queues a call to itself with
        /// BeginInvoke and returns at once, so the label changes later, on the UI thread.
        /// </summary>
        public void SetStatusMsg(string status)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Deleg<string>(SetStatusMsg), new object[] { status });
                return;
            }

            // The log entry is written only when the text changes, so setting the same status
            // again adds nothing to the log.
            if (lblWarning.Text != status)
                Log.Info("Import - Status: '" + status + "'");
            lblWarning.Text = status;
            // The tooltip repeats the full status, so text that the label cuts off can still be
            // read.
            toolTip.SetToolTip(lblWarning, status);
        }

        /// <summary>
        /// Logs the warning, then shows a modal box owned by this form, captioned with the main
        /// window's title. It returns after the user clicks OK.
        /// </summary>
        private void ShowWarning(string text)
        {
            Log.Info(Resources.WarningShown + " - FrmImport - '" + text + "'");
            System.Windows.Forms.MessageBox.Show(this, text, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Clears only the label text. Any tooltip set by SetStatusMsg is left in place.
        /// </summary>
        protected virtual void ClearWarning()
        {
            lblWarning.Text = "";
        }

        /// <summary>
        /// Changes only how Side cells are shown; the stored values stay Side enum values.
        /// </summary>
        private void dtg_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            object v = e.Value;
            // Null cells need no formatting and would fail the enum cast below.
            if(e.Value == null)
                return;

            var column = dtg.Columns[e.ColumnIndex];
            // Columns are identified by the ColumnAndIndex in their Tag, not by name or position.
            // Every column that reaches this cast must carry one.
            var columnIndex = (ColumnAndIndex)column.Tag;
            var colName = columnIndex.Column; 
            switch (colName)
            {
                case Columns.Side:
                    // DBNull is also left as it is, so empty database values show with the grid's
                    // default formatting.
                    if (e.Value != DBNull.Value)
                    {
                        // For example, a cell holding Side.Sell shows Resources.Sell1, and any
                        // value other than Buy or Sell is shown empty.
                        var side = (Side)e.Value;
                        if (side == Side.Buy)
                            e.Value = Resources.Buy1;
                        else if (side == Side.Sell)
                            e.Value = Resources.Sell1;
                        else
                            // SHOW_NO_VALUE_OPTION - allow null, which can be displayed as empty value
                            e.Value = null;
                    }
                    break;
            }
        }

        

        /// <summary>
        /// Runs when an edited value is committed. It logs the change, then turns typed Side text
        /// back into a Side value.
        /// </summary>
        private void dtg_CellParsing(object sender, System.Windows.Forms.DataGridViewCellParsingEventArgs e)
        {
            var oldCell = dtg.Rows[e.RowIndex].Cells[e.ColumnIndex];
            var column = dtg.Columns[e.ColumnIndex];
            // The log records the old formatted value and the raw typed text, before any
            // conversion.
            Log.Trace("FrmImport - Cell '{0}' edited in row #{1} - Value changed from '{2}' to '{3}'", column.HeaderText, e.RowIndex, oldCell.FormattedValue, e.Value);

            // As in formatting, the column is identified by the ColumnAndIndex in its Tag.
            var columnIndex = ((ColumnAndIndex)column.Tag).Column;
            switch (columnIndex)
            {
                case Columns.Side:
                    // If the text does not convert, giving Side.Blank, ParsingApplied stays false
                    // and the grid's own parsing handles the value. A failure there goes to
                    // dtg_DataError.
                    var side = ConvertToOrderSide((string)e.Value);
                    if (side != Side.Blank)
                    {
                        e.Value = side;
                        e.ParsingApplied = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Setting DialogResult before Close lets a caller of ShowDialog tell a cancel apart from
        /// other ways of closing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// With this handler attached, the grid does not show its own error dialog; data errors are
        /// only logged with the exception message.
        /// </summary>
        private void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Log.Error("Error at import DataGrid: " + e.Exception.Message);
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            SelectAll();
        }

        /// <summary>
        /// A timer that selects all rows and then turns itself off, so it runs only once for each
        /// time it is enabled.
        /// </summary>
        private void tmSelectAll_Tick(object sender, EventArgs e)
        {
            SelectAll();
            tmSelectAll.Enabled = false;
        }

        /// <summary>
        /// Enables or disables both execute buttons together, moving onto the UI thread with
        /// BeginInvoke when called from another thread.
        /// </summary>
        private void SetExecuteEnabled(bool enabled)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Deleg<bool>(SetExecuteEnabled), new object[] { enabled });
                return;
            }
            btnExecute.Enabled = enabled;
            btnExecuteQuickOrders.Enabled = enabled;
        }

        /// <summary>
        /// Puts format hints on three option checkboxes, taken from the CorrectFormat resources.
        /// </summary>
        private void SetToolTip()
        {
            toolTip.SetToolTip(chkCrossMethod, Resources.CorrectFormatCrossMethod);
            toolTip.SetToolTip(chkSide0, Resources.CorrectFormatSide);
            toolTip.SetToolTip(chkRobotID, Resources.CorrectFormatRobot);
        }

        /// <summary>
        /// Marks every row in the grid as selected, one row at a time.
        /// </summary>
        private void SelectAll()
        {
            foreach (DataGridViewRow row in dtg.Rows)
                row.Selected = true;
        }
    }
}
