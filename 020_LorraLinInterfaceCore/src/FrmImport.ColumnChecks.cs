/*
 * Reacts to the import grid's edit and remove buttons and to the checkboxes that decide which
 * order fields show as grid columns, keeping headers, hint text and stored user choices in step
 * with the current order type. Per-leg fields use columns named with a numeric suffix, found by
 * probing name+0, name+1 and so on until a name is missing. The number of legs shown comes from
 * the order type or from nudNumLegs. Most handlers change the grid first, return early while
 * _selfUpdate is locked, and write Config.User only when _loadPreferences is set. Removing rows
 * edits the bound _table directly, then refreshes the clients and the strategy value request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Form de Importação de Ordens.
    /// </summary>
    public partial class FrmImport : Form
    {
        /// <summary>
        /// Remover botão.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Nothing happens when no whole row is selected; the count also picks between the
            // singular text and the formatted plural confirmation text.
            int c = dtg.SelectedRows.Count;

            if (c == 0)
            {
                return;
            }

            string sMessage;

            if (c == 1)
            {
                sMessage = Resources.RemoveSelectedOrder;
            }
            else
            {
                sMessage = string.Format(Resources.RemoveSelectedXOrders, c);
            }

            // Modal Yes/No question owned by this form and titled with the main window's caption;
            // No leaves the table untouched.
            DialogResult dr = MessageBox.Show(this, sMessage, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dr == DialogResult.No)
            {
                return;
            }

            // The text built from here on is only used for the trace log. Its first line holds the
            // visible column headers joined by "; ", followed by one line per selected row with
            // that row's visible formatted cell values in the same order.
            bool bFirst = true;
            StringBuilder sbColumn = new StringBuilder();

            foreach (DataGridViewColumn col in dtg.Columns)
            {
                if (!col.Visible)
                {
                    continue;
                }

                if (!bFirst)
                {
                    sbColumn.Append("; ");
                }

                sbColumn.Append(col.HeaderText);
                bFirst = false;
            }

            // Rows are collected first and removed in a separate pass, so this loop reads
            // SelectedRows while the table is still unchanged.
            List<DataRow> lstRowsToRemove = new List<DataRow>();

            // i holds the selection count, read once when the loop starts.
            for (int i = dtg.SelectedRows.Count, j = 0; j < i; j++)
            {
                DataGridViewRow row = dtg.SelectedRows[j];

                sbColumn.AppendLine();
                bool bFirstInner = true;

                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (!cell.Visible)
                    {
                        continue;
                    }

                    if (!bFirstInner)
                    {
                        sbColumn.Append("; ");
                    }

                    sbColumn.Append(cell.FormattedValue.ToString());
                    bFirstInner = false;
                }

                // Each selected grid row is expected to be bound through a DataRowView; its Row is
                // the row in _table that gets removed.
                DataRow dataRow = ((DataRowView)row.DataBoundItem).Row;
                lstRowsToRemove.Add(dataRow);
            }

            // The newline is appended to the format string itself, so the logged text ends after
            // the row dump.
            Log.Trace("FrmImport.btnRemove_Click() - Removing {0} of {1} Rows: {2}" + Environment.NewLine, lstRowsToRemove.Count, _table.Rows.Count, sbColumn);

            // Selecting every row clears the table in one call; otherwise each collected row is
            // removed one by one. For example, 3 of 3 selected rows go through Clear, while 2 of 3
            // are removed individually.
            if (lstRowsToRemove.Count != _table.Rows.Count)
            {
                foreach (DataRow row in lstRowsToRemove)
                {
                    _table.Rows.Remove(row);
                }
            }
            else
            {
                _table.Rows.Clear();
            }

            // Runs after the table change, so the client update and the strategy value check below
            // see only the remaining rows.
            UpdateClients();

            // Once the table is empty, _groupTotalQty is reset to 1.
            if (_table.Rows.Count == 0)
            {
                _groupTotalQty = 1;
            }

            CheckUpdateStrategyValueRequest();
        }

        /// <summary>
        /// BeginEdit(true) starts editing the current cell with its content selected, and is
        /// skipped when there is no current cell. The first click also lets the user add rows and
        /// switches the grid to cell selection; later clicks leave those settings as they are.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (dtg.CurrentCell != null)
            {
                dtg.BeginEdit(true);
            }

            if (!dtg.AllowUserToAddRows)
            {
                dtg.AllowUserToAddRows = true;
                dtg.SelectionMode = DataGridViewSelectionMode.CellSelect;
            }
        }

        /// <summary>
        /// The stored preference is updated only while _loadPreferences is set. The hint text, the
        /// column and the strategy value check follow the checkbox every time.
        /// </summary>
        private void chkSymbol0_CheckedChanged(object sender, EventArgs e)
        {
            if (_loadPreferences)
            {
                Config.User.ImportSymbol = chkSymbol0.Checked;
            }

            UpdateHintText();
            colSymbol0.Visible = chkSymbol0.Checked;
            CheckUpdateStrategyValueRequest();
            if (chkSymbol0.Checked)
            {
                Log.Trace("FrmImport.Symbol0_CheckedChange - User checked {0} checkbox",
                          chkSymbol0.Text);
            }
        }

        /// <summary>
        /// Works like the symbol checkbox, but for the hedge symbol column and without the strategy
        /// value check.
        /// </summary>
        private void chkHedgeSymbol_CheckedChanged(object sender, EventArgs e)
        {
            if (_loadPreferences)
            {
                Config.User.ImportHedgeSymbol = chkHedgeSymbol.Checked;
            }

            UpdateHintText();
            colHedgeSymbol.Visible = chkHedgeSymbol.Checked;
            if (chkHedgeSymbol.Checked)
            {
                Log.Trace("FrmImport.HedgeSymbol_CheckedChange - User checked {0} checkbox",
                          chkHedgeSymbol.Text);
            }
        }

        private void chkSide_CheckedChanged(object sender, EventArgs e)
        {
            if (_loadPreferences)
            {
                Config.User.ImportBuySell = chkSide0.Checked;
            }

            // Multileg titles the first side column as side 1; other types use a buy/sell header
            // and change the checkbox text to match.
            OrderType tt = CurrentOrderType;

            if (tt == OrderType.Multileg)
            {
                colSide0.HeaderText = Resources.Side + " 1";
                chkSide0.Text = Resources.Side;
            }
            else
            {
                colSide0.HeaderText = string.Format("{0}/{1}", Resources.Buy1, Resources.Sell1);
                chkSide0.Text = Resources.BuyOrSell4;
            }

            colSide0.Visible = chkSide0.Checked;

            // Side columns narrower than their minimum width are resized to fit their cell
            // contents, ignoring the header.
            if (colSide0.Width < colSide0.MinimumWidth)
            {
                dtg.AutoResizeColumn(colSide0.Index, DataGridViewAutoSizeColumnMode.AllCellsExceptHeader);
            }

            if (colSide1.Width < colSide1.MinimumWidth)
            {
                dtg.AutoResizeColumn(colSide1.Index, DataGridViewAutoSizeColumnMode.AllCellsExceptHeader);
            }

            // Unchecking always hides colSide1. Checking does not show it here, so its visibility
            // stays as it was.
            if (!chkSide0.Checked)
            {
                colSide1.Visible = false;
            }

            if (chkSide0.Checked)
            {
                Log.Trace("FrmImport.Side0_CheckedChange - User checked {0} checkbox", chkSide0.Text);
            }

            UpdateHintText();
        }

        private void chkOrderQty_CheckedChanged(object sender, EventArgs e)
        {
            // While locked, the handler returns before anything else, so the hint text, rounding
            // visibility, legs and quantity columns all stay unchanged.
            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportQty = chkOrderQty0.Checked;
            }

            UpdateHintText();
            UpdateQtyRoundingVisibility();

            // For Multileg orders every leg is refreshed before the quantity columns' visibility
            // is recomputed at the end.
            if (CurrentOrderType == OrderType.Multileg)
            {
                UpdateAllLegs();
            }
            if (chkOrderQty0.Checked)
            {
                Log.Trace("FrmImport.OrderQty_CheckedChange - User checked {0} checkbox",
                          chkOrderQty0.Text);
            }

            UpdateOrderQtyColumnsVisibility();
        }

        private void chkBookDepth_CheckedChanged(object sender, EventArgs e)
        {
            // Column visibility follows the checkbox even during a locked self update; only the
            // preference, hint text and trace are skipped then.
            UpdateBookDepthColumnsVisibility();
            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportBookDepth = chkBookDepth0.Checked;
            }

            UpdateHintText();
            if (chkBookDepth0.Checked)
            {
                Log.Trace("FrmImport.BookDepth_CheckedChange - User checked {0} checkbox",
                          chkBookDepth0.Text);
            }
        }

        private void chkFinancialLim_CheckedChanged(object sender, EventArgs e)
        {
            // n is the number of legs whose column is shown: 2 for Spread, the nudNumLegs value
            // when that control is visible, otherwise 1.
            int n;

            if (CurrentOrderType == OrderType.Spread)
            {
                n = 2;
            }
            else if (nudNumLegs.Visible)
            {
                n = (int)nudNumLegs.Value;
            }
            else
            {
                n = 1;
            }

            // Probes colFinancialLim0, colFinancialLim1 and so on until a name is missing. With
            // Multileg, nudNumLegs visible at 2 and the checkbox checked and visible, indices 0
            // and 1 are shown and any index 2 is hidden.
            for (int i = 0;; i++)
            {
                DataGridViewColumn col = dtg.Columns["colFinancialLim" + i];

                if (col == null)
                {
                    break;
                }

                col.Visible = chkFinancialLim0.Checked && chkFinancialLim0.Visible && i < n;
            }

            // Only the default branch also renames the checkbox; Spread and Multileg change only
            // the two column headers.
            switch (CurrentOrderType)
            {
                case OrderType.Spread:
                {
                    colFinancialLim0.HeaderText = Resources.CashQty + " (" + Resources.Sell1 + ")";
                    colFinancialLim1.HeaderText = Resources.CashQty + " (" + Resources.Buy1 + ")";
                    break;
                }
                case OrderType.Multileg:
                {
                    colFinancialLim0.HeaderText = Resources.CashQty + "1";
                    colFinancialLim1.HeaderText = Resources.CashQty + "2";
                    break;
                }
                default:
                {
                    colFinancialLim0.HeaderText = Resources.CashQty;
                    chkFinancialLim0.Text = Resources.CashQty;
                    break;
                }
            }

            // Visibility and headers above are refreshed even when locked; the preference, trace
            // and hint text are not.
            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportFinancialLim = chkFinancialLim0.Checked;
            }

            if (chkFinancialLim0.Checked)
            {
                Log.Trace("FrmImport.chkFinancialLim0_CheckedChange - User checked {0} checkbox",
                          chkFinancialLim0.Text);
            }

            UpdateHintText();
        }

        private void chkChangeInterval_CheckedChanged(object sender, EventArgs e)
        {
            // This single column follows the checkbox before the lock check, so it updates even
            // during a self update.
            colChangeInterval.Visible = chkChangeInterval.Checked;
            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportChangeInterval = chkChangeInterval.Checked;
            }

            UpdateHintText();
            if (chkChangeInterval.Checked)
            {
                Log.Trace("FrmImport.ChangeInterval_CheckedChange - User checked {0} checkbox",
                          chkChangeInterval.Text);
            }
        }

        /// <summary>
        /// Applies one visibility to colName+0, colName+1 and so on until a name is missing, then
        /// narrows it by order type. Multileg keeps the given value for every index. Spread shows
        /// only indices 0 and 1, and other types show only index 0. MarketMakerFuture hides every
        /// colSide column, shows only index 0 of colSymbol and colOrderQty, and leaves other names
        /// as given.
        /// </summary>
        private void UpdateColumnsVisibility(string colName, bool visible)
        {
            OrderType tt = CurrentOrderType;

            for (int i = 0;; i++)
            {
                string colNameFull = colName + i;
                DataGridViewColumn col = dtg.Columns[colNameFull];

                if (col == null)
                {
                    break;
                }

                // The parameter visible is overwritten in place, so once one index turns it off,
                // every later index stays hidden too. For example, with Spread and four checked
                // book depth columns, 0 and 1 are shown while 2 and 3 are hidden.
                switch (tt)
                {
                    case OrderType.Multileg:
                        {
                            break;
                        }
                    case OrderType.MarketMakerFuture:
                        {
                                if (colName.StartsWith("colSide") && i >= 0)
                            {
                                visible = false;
                            }
                            else if ((colName.StartsWith("colSymbol") || colName.StartsWith("colOrderQty")) && i >= 1)
                            {
                                visible = false;
                            }
                            break;
                        }
                    case OrderType.Spread:
                    {
                        if (i >= 2)
                        {
                            visible = false;
                        }

                        break;
                    }
                    default:
                    {
                        if (i >= 1)
                        {
                            visible = false;
                        }

                        break;
                    }
                }

                col.Visible = visible;
            }
        }

        private void UpdateOrderQtyColumnsVisibility()
        {
            UpdateColumnsVisibility("colOrderQty", chkOrderQty0.Checked);
        }

        private void UpdateSymbolColumnsVisibility()
        {
            UpdateColumnsVisibility("colSymbol", chkSymbol0.Checked);
        }

        /// <summary>
        /// Sell and buy coefficient columns are updated independently, each from its own checkbox.
        /// </summary>
        private void UpdateMakerMakerCoefVisibility()
        {
            UpdateColumnsVisibility("colMarketMakerCoefSell", chkMarketMCoefSell.Checked);
            UpdateColumnsVisibility("colMarketMakerCoefBuy", chkMarketMCoefBuy.Checked);
        }

        private void UpdateSideColumnsVisibility()
        {
            UpdateColumnsVisibility("colSide", chkSide0.Checked);
        }

        /// <summary>
        /// Book depth and financial limit columns need the checkbox to be visible as well as
        /// checked, unlike the other wrappers.
        /// </summary>
        private void UpdateBookDepthColumnsVisibility()
        {
            UpdateColumnsVisibility("colBookDepth", chkBookDepth0.Checked && chkBookDepth0.Visible);
        }

        private void UpdateFinancialLimColumnsVisibility()
        {
            UpdateColumnsVisibility("colFinancialLim", chkFinancialLim0.Checked && chkFinancialLim0.Visible);
        }

        /// <summary>
        /// The column and the hint text follow the checkbox before the lock check; the preference
        /// and the trace are only handled when not locked.
        /// </summary>
        private void chkCoefficient_CheckedChanged(object sender, EventArgs e)
        {
            colCoefficient.Visible = chkCoefficient.Checked;
            UpdateHintText();
            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportCoefficient = chkCoefficient.Checked;
            }

            if (chkCoefficient.Checked)
            {
                Log.Trace("FrmImport.chkCoefficient_CheckedChange - User checked {0} checkbox",
                          chkCoefficient.Text);
            }
        }

        private void chkCoef2_CheckedChanged(object sender, EventArgs e)
        {
            colCoef2.Visible = chkCoef2.Checked;
            UpdateHintText();
            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportCoefficient2 = chkCoef2.Checked;
            }

            if (chkCoef2.Checked)
            {
                Log.Trace("FrmImport.chkCoef2_CheckedChange - User checked {0} checkbox",
                          chkCoef2.Text);
            }
        }

        private void chkPriceLimit_CheckedChanged(object sender, EventArgs e)
        {
            // The invert-sell option is enabled only for Directional orders with the price limit
            // checked.
            chkInvertSellPerc.Enabled = chkPriceLimit0.Checked && CurrentOrderType == OrderType.Directional;
            UpdatePriceVisibility();
            int n;

            // The leg count is the nudNumLegs value when that control is visible, else 1; unlike
            // the financial limit handler, Spread gets no fixed count here.
            if (nudNumLegs.Visible)
            {
                n = (int)nudNumLegs.Value;
            }
            else
            {
                n = 1;
            }

            for (int i = 0;; i++)
            {
                DataGridViewColumn col = dtg.Columns["colPriceLimit" + i];

                if (col == null)
                {
                    break;
                }

                col.Visible = chkPriceLimit0.Checked && chkPriceLimit0.Visible && i < n;
            }

            UpdateHintText();
            // UpdatePriceLimitColumn runs after the loop and sets colPriceLimit0 again, plus
            // colPriceLimit1 for Spread, so its result is what the grid ends with for those
            // columns.
            UpdatePriceLimitColumn();

            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportPriceLimit = chkPriceLimit0.Checked;
            }

            if (chkPriceLimit0.Checked)
            {
                Log.Trace("FrmImport.PriceLimit_CheckedChange - User checked {0} checkbox",
                          chkPriceLimit0.Text);
            }
        }

        /// <summary>
        /// Refreshes the price title first, then the price limit column.
        /// </summary>
        private void chkPriceLimit2_CheckedChanged(object sender, EventArgs e)
        {
            UpdatePriceTitle();
            UpdatePriceLimitColumn();
        }

        /// <summary>
        /// One checkbox drives both the minimum buy and the maximum sell limit columns. The
        /// preference is stored whenever _loadPreferences is set, with no lock check.
        /// </summary>
        private void chkInvPxLimit_CheckedChanged(object sender, EventArgs e)
        {
            colMinBuyPriceLimit.Visible = chkInvPriceLimit.Checked;
            colMaxSellPriceLimit.Visible = chkInvPriceLimit.Checked;

            if (_loadPreferences)
            {
                Config.User.ImportInvPriceLimit = chkInvPriceLimit.Checked;
            }
        }

        private void chkMaxVolumeParticipation_CheckedChanged(object sender, EventArgs e)
        {
            int n;

            if (nudNumLegs.Visible)
            {
                n = (int)nudNumLegs.Value;
            }
            else
            {
                n = 1;
            }

            for (int i = 0;; i++)
            {
                String colName = "colMaxVolumeParticipation" + i;
                DataGridViewColumn col = dtg.Columns[colName];

                if (col == null)
                {
                    break;
                }
                // Index 1 also requires a Multileg order, so a second leg column stays hidden for
                // other types even when nudNumLegs is 2 or more. For example, Multileg with 2 legs
                // shows columns 0 and 1, while another type with 2 legs shows only column 0.
                if (i == 1)
                {
                    col.Visible = chkMaxVolumeParticipation0.Checked && chkMaxVolumeParticipation0.Visible && i < n && CurrentOrderType == OrderType.Multileg;
                } else
                {
                    col.Visible = chkMaxVolumeParticipation0.Checked && chkMaxVolumeParticipation0.Visible && i < n;
                }
                
            }

            UpdateHintText();
            UpdateMaxMinParticColumnName();

            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportMaxVolumeParticipation = chkMaxVolumeParticipation0.Checked;
            }

            if (chkMaxVolumeParticipation0.Checked)
            {
                Log.Trace("FrmImport.chkMaxVolumeParticipation0_CheckedChange - User checked {0} checkbox",
                          chkMaxVolumeParticipation0.Text);
            }
        }

        private void chkMinVolumeParticipation_CheckedChanged(object sender, EventArgs e)
        {
            int n;

            if (nudNumLegs.Visible)
            {
                n = (int)nudNumLegs.Value;
            }
            else
            {
                n = 1;
            }

            for (int i = 0;; i++)
            {
                String colName = "colMinVolumeParticipation" + i;
                DataGridViewColumn col = dtg.Columns[colName];

                if (col == null)
                {
                    break;
                }

                // Every index below n follows the checkbox, with no order type condition, unlike
                // the maximum participation columns.
                col.Visible = chkMinVolumeParticipation0.Checked && chkMinVolumeParticipation0.Visible && i < n;
            }

            UpdateHintText();
            UpdateMaxMinParticColumnName();

            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportMinVolumeParticipation = chkMinVolumeParticipation0.Checked;
            }

            if (chkMinVolumeParticipation0.Checked)
            {
                Log.Trace("FrmImport.chkMinVolumeParticipation0_CheckedChange - User checked {0} checkbox",
                          chkMinVolumeParticipation0.Text);
            }
        }

        private void chkJumpQty_CheckedChanged(object sender, EventArgs e)
        {
            int n;

            // Same leg count rule as the financial limit handler: 2 for Spread, else the
            // nudNumLegs value when that control is visible, else 1.
            if (CurrentOrderType == OrderType.Spread)
            {
                n = 2;
            }
            else
            if (nudNumLegs.Visible)
            {
                n = (int)nudNumLegs.Value;
            }
            else
            {
                n = 1;
            }

            for (int i = 0;; i++)
            {
                String colName = "colJumpQty" + i;
                DataGridViewColumn col = dtg.Columns[colName];

                if (col == null)
                {
                    break;
                }

                col.Visible = chkJumpQty0.Checked && chkJumpQty0.Visible && i < n;
            }

            // Headers are refreshed before the lock check, so they match the order type even
            // during a self update.
            UpdateJumpQtyColumn();

            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportJumpQty = chkJumpQty0.Checked;
            }

            if (chkJumpQty0.Checked)
            {
                Log.Trace("FrmImport.JumpQty0_CheckedChange - User checked {0} checkbox",
                          chkJumpQty0.Text);
            }
        }

        /// <summary>
        /// Spread titles columns 0 and 1 as sell and buy, and Multileg numbers them 1 and 2. Any
        /// other type renames only column 0 and the checkbox.
        /// </summary>
        private void UpdateJumpQtyColumn()
        {
            OrderType tt = CurrentOrderType;

            switch (tt)
            {
                case OrderType.Spread:
                {
                    colJumpQty0.HeaderText = Resources.JumpQtyTitle8 + " (" + Resources.Sell1 + ")";
                    colJumpQty1.HeaderText = Resources.JumpQtyTitle8 + " (" + Resources.Buy1 + ")";
                    break;
                }
                case OrderType.Multileg:
                {
                    colJumpQty0.HeaderText = Resources.JumpQtyTitle8 + " 1";
                    colJumpQty1.HeaderText = Resources.JumpQtyTitle8 + " 2";
                    break;
                }
                default:
                {
                    colJumpQty0.HeaderText = Resources.JumpQtyTitle8;
                    chkJumpQty0.Text = Resources.JumpQtyTitle8;
                    break;
                }
            }
        }

        /// <summary>
        /// StopLoss uses the start and send gain titles; other types use the trigger and send
        /// titles. Each header copies its checkbox text, so the two always read the same.
        /// </summary>
        private void UpdatePriceStartGainTitle()
        {
            OrderType tt = CurrentOrderType;

            if (tt == OrderType.StopLoss)
            {
                chkGainTriggerPx.Text = Resources.PriceStartGainTitle;
                chkGainSendPx.Text = Resources.PriceSendOrderGainTitle;
                colGainTriggerPx.HeaderText = chkGainTriggerPx.Text;
                colGainSendPx.HeaderText = chkGainSendPx.Text;
            }
            else
            {
                chkGainSendPx.Text = Resources.GainSendPx;
                chkGainTriggerPx.Text = Resources.GainTriggerPx;
                colGainSendPx.HeaderText = chkGainSendPx.Text;
                colGainTriggerPx.HeaderText = chkGainTriggerPx.Text;
            }
        }

        /// <summary>
        /// Headers are fixed whatever the order type: column 0 gets the plain sell or buy label,
        /// and column 1 gets the same label with " 2".
        /// </summary>
        private void UpdateMarketMakerCoefColumnName()
        {
            string sellName = Resources.SellCoefLabel;
            string buyName = Resources.BuyCoefLabel;

            colMarketMakerCoefSell0.HeaderText = sellName;
            colMarketMakerCoefBuy0.HeaderText = buyName;
            colMarketMakerCoefSell1.HeaderText = sellName + " 2";
            colMarketMakerCoefBuy1.HeaderText = buyName + " 2";
        }

        /// <summary>
        /// PortfolioUpdate replaces the maximum title with the target title. Only Multileg adds "
        /// 1" to column 0; column 1 always gets " 2", and the checkboxes keep the plain titles. For
        /// example, Multileg yields "&lt;min&gt; 1" and "&lt;min&gt; 2", while other types yield
        /// "&lt;min&gt;" and "&lt;min&gt; 2".
        /// </summary>
        private void UpdateMaxMinParticColumnName()
        {
            string minName = Resources.MinPercentage;
            string maxName = Resources.MaxPercentage6;

            if (CurrentOrderType == OrderType.PortfolioUpdate)
            {
                maxName = Resources.TargetPercentage6;
            }

            string minName1 = minName;
            string maxName1 = maxName;
            if (CurrentOrderType == OrderType.Multileg)
            {
                minName1 += " 1";
                maxName1 += " 1";
            }
            colMinVolumeParticipation0.HeaderText = minName1;
            colMinVolumeParticipation1.HeaderText = minName + " 2";

            chkMinVolumeParticipation0.Text = minName;

            colMaxVolumeParticipation0.HeaderText = maxName1;
            colMaxVolumeParticipation1.HeaderText = maxName + " 2";

            chkMaxVolumeParticipation0.Text = maxName;
        }

        /// <summary>
        /// Only the sell header depends on the order type: PortfolioUpdateCashAndCarry shows the
        /// hedge ratio title there, and the buy header never changes.
        /// </summary>
        private void UpdateDivisionTolColumName()
        {
            string titleSell = CurrentOrderType != OrderType.PortfolioUpdateCashAndCarry ? Resources.SellDivisionTolLabel : Resources.HedgeRatioTitle;
            
            string titleBuy= Resources.BuyDivisionTolLabel;
            colDivisionTol0.HeaderText = titleSell;
            colDivisionTol1.HeaderText = titleBuy;

            
        }


        private void UpdatePriceLimitColumn()
        {
            // colPriceLimit0 is shown when its checkbox is visible and checked. When it is not,
            // but price controls are visible and some item has a price, the column is still shown,
            // read-only, so the price can be seen but not edited.
            DataGridViewColumn col = colPriceLimit0;
            bool readOnly = false;
            bool visible = Utils.IsVisible(chkPriceLimit0) && chkPriceLimit0.Checked;

            if (!visible && PriceControlsVisible && HasItemsWithPrice)
            {
                visible = true;
                readOnly = true;
            }

            col.ReadOnly = readOnly;
            col.Visible = visible;

            chkPriceLimit0.Text = Resources.PriceLimitAbrev6;

            // Spread gives colPriceLimit1 the same visibility and read-only state as column 0.
            // Multileg keeps the headers unchanged and only renames the checkbox to the price
            // title, overriding the text set just above.
            switch (CurrentOrderType)
            {
                case OrderType.Spread:
                {
                    colPriceLimit0.HeaderText = Resources.PriceLimitAbrev6 + " (" + Resources.Sell1 + ")";
                    colPriceLimit1.HeaderText = Resources.PriceLimitAbrev6 + " (" + Resources.Buy1 + ")";
                    colPriceLimit1.Visible = visible;
                    colPriceLimit1.ReadOnly = readOnly;
                    break;
                }
                case OrderType.Multileg:
                {
                    chkPriceLimit0.Text = Resources.Price;
                    break;
                }

                default:
                {
                    colPriceLimit0.HeaderText = Resources.PriceLimitAbrev6;
                    colPriceLimit1.HeaderText = Resources.PriceLimitAbrev6 + " (" + Resources.Buy1 + ")";
                    break;
                }
            }
        }

        private void UpdateStartTimeColumn()
        {
            DataGridViewColumn col = colStartTime;
            // The column is shown only when Utils.IsVisible reports the checkbox visible and it is
            // checked.
            bool visible = Utils.IsVisible(chkStartTime) && chkStartTime.Checked;

            col.Visible = visible;
        }

        private void UpdateClientAccountColumn()
        {
            // The hint text is refreshed first. The header and visibility changes then run under a
            // _selfUpdate lock taken by this method.
            UpdateHintText();
            using (_selfUpdate.CreateLock())
            {
                OrderType tt = CurrentOrderType;

                switch (tt)
                {
                    case OrderType.Cross:
                    {
                        colClientAccount.HeaderText = Resources.ClientAccount + " " + Resources.Sell1;
                        colClientAccount2.HeaderText = Resources.ClientAccount + " " + Resources.Buy1;
                        break;
                    }
                    case OrderType.Multileg:
                    {
                        colClientAccount.HeaderText = Resources.ClientAccount;
                        colClientAccount2.HeaderText = Resources.ClientAccount + " - Oposto";
                        colClientAccount2.Visible = chkClientAccount2.Checked;
                        break;
                    }

                    default:
                    {
                        colClientAccount.HeaderText = Resources.ClientAccount;
                        colClientAccount2.HeaderText = Resources.ClientAccount + " 2";
                        break;
                    }
                }

                chkClientAccount.Text = Resources.ClientAccount;
                colClientAccount.Visible = chkClientAccount.Checked;
                // && binds tighter than ||, so the second account column shows for Cross when the
                // first checkbox is checked, for Multileg when the second checkbox is checked, and
                // never for other types. This assignment decides the final visibility for Multileg
                // as well.
                colClientAccount2.Visible = chkClientAccount.Checked && CurrentOrderType == OrderType.Cross ||
                                            chkClientAccount2.Checked && CurrentOrderType == OrderType.Multileg;



                // The combo visibility flag is true only for ChildOrder while the account column
                // is off.
                CmbClientVisible = !chkClientAccount.Checked && CurrentOrderType == OrderType.ChildOrder;
            }

            // Reached after the using block is left; when _selfUpdate still reports Locked,
            // neither account choice is saved.
            if (_selfUpdate.Locked)
            {
                return;
            }

            if (_loadPreferences)
            {
                Config.User.ImportClientAccount = chkClientAccount.Checked;
                Config.User.ImportClientAccount2 = chkClientAccount2.Checked;
            }
        }

        private void chkClientAccount2_CheckedChanged(object sender, EventArgs e)
        {
            UpdateClientAccountColumn();
            // The hint text is refreshed again after the column update.
            UpdateHintText();  
      }

        private void chkClientAccount_CheckedChanged(object sender, EventArgs e)
        {
            UpdateClientAccountColumn();
            UpdateHintText();
            if (chkClientAccount.Checked)
            {
                Log.Trace("FrmImport.chkClientAccount_CheckedChange - User checked {0} checkbox",
                          chkClientAccount.Text);
            }
        }

        private void UpdateIssuerColumn()
        {
            // Uses the same per-type rules as the client account columns: Cross titles sell and
            // buy, Multileg uses the literal suffix " - Oposto", and other types use " 2". Unlike
            // that method, it takes no lock of its own.
            UpdateHintText();
            OrderType tt = CurrentOrderType;

            switch (tt)
            {
                case OrderType.Cross:
                    {
                        colIssuer0.HeaderText = Resources.Issuer + " " + Resources.Sell1;
                        colIssuer1.HeaderText = Resources.Issuer + " " + Resources.Buy1;
                        break;
                    }
                case OrderType.Multileg:
                    {
                        colIssuer0.HeaderText = Resources.Issuer;
                        colIssuer1.HeaderText = Resources.Issuer + " - Oposto";
                        colIssuer1.Visible = chkIssuer1.Checked;
                        break;
                    }
                default:
                    {
                        colIssuer0.HeaderText = Resources.Issuer;
                        colIssuer1.HeaderText = Resources.Issuer + " 2";
                        break;
                    }
            }

            chkIssuer.Text = Resources.Issuer;
            colIssuer0.Visible = chkIssuer.Checked;
            // Same precedence as for the account columns: Cross follows chkIssuer, Multileg
            // follows chkIssuer1, and other types hide colIssuer1.
            colIssuer1.Visible = chkIssuer.Checked && CurrentOrderType == OrderType.Cross ||
                                        chkIssuer1.Checked && CurrentOrderType == OrderType.Multileg;
            if (_selfUpdate.Locked)
            {
                return;
            }
            if (_loadPreferences)
            {
                Config.User.ImportIssuer = chkIssuer.Checked;
                Config.User.ImportIssuer1 = chkIssuer1.Checked;
            }
        }

        private void UpdateRobotColumn()
        {            
            // Only renames the checkbox, stores the preference when _loadPreferences is set and
            // refreshes the hint text. No grid column changes here, and there is no lock check.
            chkRobotID.Text = Resources.Robot;

            if (_loadPreferences)
            {
                Config.User.ImportRobotID = chkRobotID.Checked;
            }
            UpdateHintText();
        }

        private void chkRobotID_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRobotColumn();
        }

        private void chkIssuer0_CheckedChanged(object sender, EventArgs e)
        {
            UpdateIssuerColumn();            
        }

        private void chkIssuer1_CheckedChanged(object sender, EventArgs e)
        {            
            UpdateIssuerColumn();            
        }


        private void chkMaxShow_CheckedChanged(object sender, EventArgs e)
        {
            UpdateHintText();
            colMaxShow0.Visible = chkMaxShow0.Checked;
            // The preference is written on every change, with no lock or _loadPreferences check.
            Config.User.ImportMaxShow = chkMaxShow0.Checked;
            if (chkMaxShow0.Checked)
            {
                Log.Trace("FrmImport.chkMaxShow0_CheckedChange - User checked {0} checkbox",
                          chkMaxShow0.Text);
            }
        }

        private void chkMissLegQty_CheckedChanged(object sender, EventArgs e)
        {
            // Every colMissLegQty column follows the checkbox, with no leg-count limit, and only
            // while the checkbox itself is visible.
            for (int i = 0;; i++)
            {
                DataGridViewColumn col = dtg.Columns["colMissLegQty" + i];

                if (col == null)
                {
                    break;
                }

                col.Visible = chkMissLegQty0.Checked && chkMissLegQty0.Visible;
            }

            UpdateMissLegQtyTitle();
            UpdateHintText();

            // Stored after the titles and hint text are refreshed, whatever the lock or
            // _loadPreferences state.
            Config.User.ImportMissLegQty = chkMissLegQty0.Checked;
            if (chkMissLegQty0.Checked)
            {
                Log.Trace("FrmImport.chkMissLegQty0_CheckedChange - User checked {0} checkbox",
                          chkMissLegQty0.Text);
            }
        }

        private void UpdateMissLegQtyTitle()
        {
            OrderType tt = CurrentOrderType;

            // Spread labels the columns sell and buy, and Multileg numbers them 1 and 2. Other
            // types give both columns the same plain title.
            switch (tt)
            {
                case OrderType.Spread:
                {
                    colMissLegQty0.HeaderText = Resources.MissLegQty8 + " (" + Resources.Sell1 + ")";
                    colMissLegQty1.HeaderText = Resources.MissLegQty8 + " (" + Resources.Buy1 + ")";
                    break;
                }
                case OrderType.Multileg:
                {
                    colMissLegQty0.HeaderText = Resources.MissLegQty8 + " 1";
                    colMissLegQty1.HeaderText = Resources.MissLegQty8 + " 2";
                    break;
                }
                default:
                {
                    colMissLegQty0.HeaderText = Resources.MissLegQty8;
                    colMissLegQty1.HeaderText = Resources.MissLegQty8;
                    break;
                }
            }
        }

        private void chkBiOrderId_CheckedChanged(object sender, EventArgs e)
        {
            UpdateBiOrderId();
            UpdateHintText();
            // Written on every change, without a lock or _loadPreferences check.
            Config.User.ImportBiOrderId = chkBiOrderId0.Checked;
            if (chkBiOrderId0.Checked)
            {
                Log.Trace("FrmImport.chkBiOrderId0_CheckedChange - User checked {0} checkbox",
                          chkBiOrderId0.Text);
            }
        }

        private void chkUserText_CheckedChanged(object sender, EventArgs e)
        {
          UpdateHintText();
            colUserText.Visible = chkUserText.Checked;
            // The combo is enabled only while the user text column is off, and it is emptied when
            // disabled, so a combo value never stays alongside the column.
            if (!chkUserText.Checked)
            {
                cmbUserText.Enabled = true;
            }
            else
            {
                cmbUserText.Enabled = false;
            }

            if(!cmbUserText.Enabled && cmbUserText.Text != "")
            {
                cmbUserText.Text = "";
            }

            // Saving needs both no lock and _loadPreferences. There is no early return, so the
            // trace below is written even during a self update.
            if (!_selfUpdate.Locked && _loadPreferences)
            {

                Config.User.ImportUserText = chkUserText.Checked;
            }
            if (chkUserText.Checked)
            {
                Log.Trace("FrmImport.chkUserText_CheckedChange - User checked {0} checkbox",chkUserText.Text);
            }
        }

        private void chkUserMemo_CheckedChanged(object sender, EventArgs e)
        {

            UpdateHintText();
            colUserMemo.Visible = chkUserMemo.Checked;


            // As with user text, the column and the trace follow the checkbox regardless; only the
            // saved preference is gated.
            if (!_selfUpdate.Locked && _loadPreferences)
            {
                Config.User.ImportUserMemo = chkUserMemo.Checked;
            }
            if (chkUserMemo.Checked)
            {
                Log.Trace("FrmImport.chkUserMemo_CheckedChange - User checked {0} checkbox", chkUserMemo.Text);
            }
        }



            private void FrmImport_VisibleChanged(object sender, EventArgs e)
        {
            // The enabled order types may have changed while the window was hidden.
            if (Visible)
                UpdateBtnExecute();
        }

        private void FrmImport_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A select-all still pending after a paste must not tick on a closed window.
            tmSelectAll.Enabled = false;
        }

        /// <summary>
        /// Copies the column of the current cell to the clipboard, with its header when the user
        /// copies headers (as the list windows' copy menu does).
        /// </summary>
        private void btnCopyColumn_Click(object sender, EventArgs e)
        {
            // Nothing is copied without a current cell. Only that cell's column is copied,
            // formatted with the provider taken from _context.
            if (dtg.CurrentCell != null)
                Utils.CopyColumnsToClipboard(dtg, _context.Get<IFormatProvider>(), Config.User.CopyColumnsHeader, dtg.Columns[dtg.CurrentCell.ColumnIndex]);
        }

        private void dtg_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // The execute button depends on the table having rows.
            UpdateBtnExecute();
        }

        private void cmbClientAccount_TextChanged(object sender, EventArgs e)
        {
            Log.Trace("FrmImport.cmbClientAccount_TextChanged - Account={0}", cmbClientAccount.Text);
        }

        private void cmbUserText_SelectedIndexChanged(object sender, EventArgs e)
        {
            Log.Trace("FrmImport.cmbUserText_SelectedIndexChanged - UserText={0}", CurrentUserText);
        }

        /// <summary>
        /// Pasted memos with a leading or trailing space: asks once, as the ticket does for its
        /// memo, whether to trim them. Answering No keeps them as pasted.
        /// </summary>
        private void CheckBlankSpaces()
        {
            var rows = new List<DataRow>();
            foreach (DataRow row in _table.Rows)
            {
                // A memo counts only when it is a string that starts or ends with a space; null or
                // non-string values are skipped.
                string memo = row["UserMemo"] as string;
                if (memo != null && (memo.StartsWith(" ") || memo.EndsWith(" ")))
                    rows.Add(row);
            }
            // No question is asked when nothing matches or when the memo column is hidden.
            if (rows.Count == 0 || !colUserMemo.Visible)
                return;

            // The message shows only the first matching memo and its trimmed form, but Yes trims
            // every collected row; for example, " abc " becomes "abc". The answer is logged
            // together with the question.
            string value = (string)rows[0]["UserMemo"];
            string msg = string.Format(Resources.UserMemoValueXContainsSpacesTrimItToY, value, value.Trim());
            var answer = MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            Log.Info("User answered '{0}' to question: {1}", answer, msg);
            if (answer == DialogResult.Yes)
            {
                foreach (var row in rows)
                    row["UserMemo"] = ((string)row["UserMemo"]).Trim();
            }
        }
    }
}
