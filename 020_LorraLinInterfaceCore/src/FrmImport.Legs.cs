/*
 * Handles the per-leg columns of the import grid `dtg` and of its backing `DataTable` `_table`,
 * and builds the hint that tells the user which columns to paste and in what order. The check-box
 * handlers change column visibility, refresh the hint, and save the choice to user settings unless
 * `_selfUpdate` is locked. `UpdateNumLegs` brings the set of per-leg columns in line with the leg
 * count from `nudNumLegs`. It removes surplus legs from both the grid and the table, then clones
 * new legs from the last existing column of each kind. It places each new column right after its
 * predecessor and finishes by refreshing visibility and the hint. `UpdateHintText` relies on the
 * `"col" + kind + index` naming that `UpdateNumLegs` and `NewDtgColumn` give to generated columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Telerik.WinControls;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    public partial class FrmImport : Form
    {
        #region Form event handlers

        /// <summary>
        /// Shows or hides the last-price variation column to match its check box, persists the
        /// choice, and traces only when the box becomes checked.
        /// </summary>
        private void chkLastPriceMaxPercentVar_CheckedChanged(object sender, EventArgs e)
        {
            // The hint and the column visibility are refreshed before the lock check, so they
            // follow the box even during programmatic updates.
            UpdateHintText();
            colLastPriceMaxPercentVar.Visible =
                chkLastPriceMaxPercentVar.Checked;

            // While `_selfUpdate` is locked the change comes from code rather than the user, so
            // nothing is saved or logged.
            if (_selfUpdate.Locked) return;

            // The preference is written only when `_loadPreferences` is set; otherwise the toggle
            // affects the grid for this session alone.
            if (_loadPreferences)
                Config.User.ImportLastPriceMaxPercentVar =
                    chkLastPriceMaxPercentVar.Checked;

            // Unchecking is not traced; only a check by the user reaches the log.
            if (chkLastPriceMaxPercentVar.Checked)
            {
                Log.Trace("FrmImport.chkLastPriceMaxPercentVar_CheckedChange - User checked {0} checkbox",
                    chkLastPriceMaxPercentVar.Text);
            }
        }

        /// <summary>
        /// Same flow as the last-price handler, applied to the ask/bid variation column and its own
        /// user setting.
        /// </summary>
        private void chkAskBidMaxPercentVar_CheckedChanged(object sender, EventArgs e)
        {
            UpdateHintText();
            colAskBidMaxPercentVar.Visible =
                chkAskBidMaxPercentVar.Checked;

            if (_selfUpdate.Locked) return;

            if (_loadPreferences)
                Config.User.ImportAskBidMaxPercentVar =
                    chkAskBidMaxPercentVar.Checked;

            if (chkAskBidMaxPercentVar.Checked)
            {
                Log.Trace("FrmImport.chkAskBidMaxPercentVar_CheckedChange - User checked {0} checkbox",
                    chkAskBidMaxPercentVar.Text);
            }
        }

        /// <summary>
        /// Sets the BI OrderID header and visibility from the current order type. Spread and Cross
        /// orders use two columns, labelled sell and buy, both driven by `chkBiOrderId0`; every
        /// other type uses one unlabelled column.
        /// </summary>
        private void UpdateBiOrderId()
        {
            colBiOrderId0.Visible = chkBiOrderId0.Checked;
            OrderType orderType = CurrentOrderType;
            if (orderType == OrderType.Spread ||
                orderType == OrderType.Cross)
            {
                colBiOrderId0.HeaderText = $"BI OrderID {Resources.Sell1}";
                colBiOrderId1.HeaderText = $"BI OrderID {Resources.Buy1}";
                colBiOrderId1.Visible = chkBiOrderId0.Checked;
            }
            else
            {
                colBiOrderId0.HeaderText = "BI OrderID";
                // The second column is hidden whatever the check box says, because only two-sided
                // order types fill it.
                colBiOrderId1.Visible = false; 
            }

        }

        /// <summary>
        /// Makes the grid hold exactly the per-leg columns needed for `numLegs` legs, with the
        /// exception that legs 0 and 1 are never removed. For example, going from 4 legs to 2
        /// deletes the index 2 and 3 columns and adds none. Going from 2 to 4 finds highest index
        /// 1, then creates legs 2 and 3.
        /// </summary>
        private void UpdateNumLegs(int numLegs)
        {
            // Ends up as the highest leg index below `numLegs` that already has a column, or -1 if
            // none do; it is then advanced to the first index to create.
            int lastNumLeg = -1;
            // Columns are collected here and removed only after the loop, because removing them
            // inside the loop would change the collection being enumerated.
            List<DataGridViewColumn> toDelete = new List<DataGridViewColumn>();
            // Holds leg 0 and 1 columns whose index is at or beyond `numLegs`; these stay in the
            // grid, and the market-maker and partial-quantity kinds among them are hidden.
            List<DataGridViewColumn> tempColumn = new List<DataGridViewColumn>();

            // Despite the `0` in their names, these locals end up holding the last column of each
            // kind in collection order. Each new leg copies its size settings from that column and
            // is displayed right after it.
            DataGridViewColumn colSymbol0 = null;
            DataGridViewColumn lastColSide = null;
            DataGridViewColumn colOrderQty0 = null;
            DataGridViewColumn colPriceLimit0 = null;
            DataGridViewColumn colBookDepth0 = null;

            DataGridViewColumn lastColMissLegQty = null;
            DataGridViewColumn colJumpQty0 = null;
            DataGridViewColumn colMaxVolumeParticipation0 = null;
            DataGridViewColumn colMinVolumeParticipation0 = null;
            DataGridViewColumn colFinancialLim0 = null;
            DataGridViewColumn colMarketMCoefBuy = null;
            DataGridViewColumn colMarketMCoefSell = null;
            DataGridViewColumn colPartialQtys = null;

            // Remove extra columns
            foreach (DataGridViewColumn column in dtg.Columns)
            {

                // Every column is expected to carry a `ColumnAndIndex` tag; untagged columns are
                // logged and skipped, and a tag of another type would make the cast below throw.
                if (column.Tag == null)
                {
                    Log.Error("Column '{0}' has not Tag assigned.", column.DataPropertyName);
                    continue;
                }

                ColumnAndIndex columnTag = (ColumnAndIndex) column.Tag;

                // Verify how many legs exists in current DataGridView
                if (columnTag.Index >= numLegs)
                {
                    // Only columns of leg index 2 and above are deleted, so a grid shrunk to one
                    // leg still keeps its leg 1 columns.
                    if (columnTag.Index > 1)
                    {
                        toDelete.Add(column);
                    }
                    else
                    {
                        tempColumn.Add(column);
                    }
                }
                else if (columnTag.Index > lastNumLeg)
                {
                    // Indexes at or beyond `numLegs` are not counted here, so `lastNumLeg`
                    // reflects only legs that will remain in use.
                    lastNumLeg = columnTag.Index;
                }

                // Visibility is recomputed for every tagged column, including those about to be
                // deleted.
                switch (columnTag.Column)
                {
                    case Columns.Symbol:
                    case Columns.Side:
                        {
                            // Symbol and Side are shown for every kept leg, regardless of any
                            // check box.
                            column.Visible = true;
                            break;
                        }
                    case Columns.BookDepth:
                        {
                            column.Visible = chkBookDepth0.Checked;
                            break;
                        }
                    case Columns.MissLegQty:
                        {
                            column.Visible = chkMissLegQty0.Checked;
                            break;
                        }
                    case Columns.PriceLimit:
                        {
                            column.Visible = chkPriceLimit0.Checked;
                            break;
                        }
                    case Columns.JumpQty:
                        {
                            column.Visible = chkJumpQty0.Checked;
                            break;
                        }

                    case Columns.MarketMakerCoefBuy:
                    {
                        // `tempColumn` already contains this column if it was added above in the
                        // same iteration, so a surplus leg 0 or 1 stays hidden even when the box
                        // is checked.
                        column.Visible = chkMarketMCoefBuy.Checked && !tempColumn.Contains(column);
                        break;
                    }                   
                    
                    case Columns.MarketMakerCoefSell:
                    {
                        column.Visible = chkMarketMCoefSell.Checked && !tempColumn.Contains(column);
                        break;
                    }

                    case Columns.PartialQtys:
                    {
                        // Partial quantities also require the MarketMakerFuture order type;
                        // otherwise they stay hidden even when the box is checked.
                        column.Visible = chkPartialQty.Checked && CurrentOrderType == OrderType.MarketMakerFuture && !tempColumn.Contains(column);
                        break;
                    }
                    
                    case Columns.MinVolumeParticipation:
                        {
                            column.Visible = chkMinVolumeParticipation0.Checked;
                            break;
                        }

                    case Columns.MaxVolumeParticipation:
                        {
                            column.Visible = chkMaxVolumeParticipation0.Checked;
                            break;
                        }
                    default:
                        // Kinds not listed, such as OrderQty and FinancialLim, keep their current
                        // visibility here; `continue` simply moves on to the next column.
                        continue;
                }
            }

            // Find the last column of each kind
            foreach (DataGridViewColumn column in dtg.Columns)
            {
                // Matching is by `DataPropertyName` prefix, so the last assignment wins: after
                // this loop each variable holds the final column of its kind in collection order.
                if (column.DataPropertyName.StartsWith("Symbol"))
                {
                    colSymbol0 = column;
                }
                else if (column.DataPropertyName.StartsWith("Side"))
                {
                    lastColSide = column;
                }
                else if (column.DataPropertyName.StartsWith("OrderQty"))
                {
                    colOrderQty0 = column;
                }
                else if (column.DataPropertyName.StartsWith("PriceLimit"))
                {
                    colPriceLimit0 = column;
                }
                else if (column.DataPropertyName.StartsWith("BookDepth"))
                {
                    colBookDepth0 = column;
                }
                else if (column.DataPropertyName.StartsWith("MissLegQty"))
                {
                    lastColMissLegQty = column;
                }
                else if (column.DataPropertyName.StartsWith("JumpQty"))
                {
                    colJumpQty0 = column;
                }
                else if (column.DataPropertyName.StartsWith("MinVolumeParticipation"))
                {
                    colMinVolumeParticipation0 = column;
                }
                else if (column.DataPropertyName.StartsWith("MaxVolumeParticipation"))
                {
                    colMaxVolumeParticipation0 = column;
                }
                else if (column.DataPropertyName.StartsWith("FinancialLim"))
                {
                    colFinancialLim0 = column;
                }
                else if (column.DataPropertyName.StartsWith("MarketMakerCoefBuy"))
                {
                    colMarketMCoefBuy = column;
                }

                else if (column.DataPropertyName.StartsWith("MarketMakerCoefSell"))
                {
                    colMarketMCoefSell = column;
                }
                else if (column.DataPropertyName.StartsWith("PartialQtys"))
                {
                    colPartialQtys = column;
                }
            }

            // The table column is removed by name before the grid column, so no bound column is
            // left without its data column.
            foreach (DataGridViewColumn column in toDelete)
            {
                _table.Columns.Remove(column.DataPropertyName);
                dtg.Columns.Remove(column);
            }

            // Turns the highest kept index into the first index to create; with legs 0 and 1
            // present it becomes 2, and with none it becomes 0.
            lastNumLeg++;

            // Add new columns
            while (lastNumLeg < numLegs)
            {
                // Headers are 1-based while names and tags are 0-based; leg index 2 is labelled
                // "3" but named `colSymbol2`.
                string nLeg = (lastNumLeg + 1).ToString();
                // Every generated column is named `"col"` plus its data property. `UpdateHintText`
                // looks up columns such as `colSymbol2` by this name.
                DataGridViewTextBoxColumn colSymbolLeg = new DataGridViewTextBoxColumn
                {
                    HeaderText = Resources.Symbol + @" " + nLeg,
                    DataPropertyName = "Symbol" + lastNumLeg,
                    Name = "col" + "Symbol" + lastNumLeg,
                    Width = colSymbol0.Width,
                    FillWeight = colSymbol0.FillWeight,
                    AutoSizeMode = colSymbol0.AutoSizeMode,
                    Tag = new ColumnAndIndex(Columns.Symbol, lastNumLeg),
                };
                // Side columns take their size settings from the designer column `colSide0`, but
                // their display position from `lastColSide`.
                DataGridViewTextBoxColumn colSideLeg = new DataGridViewTextBoxColumn
                {
                    HeaderText = Resources.Side + @" " + nLeg,
                    DataPropertyName = "Side" + lastNumLeg,
                    Name = "col" + "Side" + lastNumLeg,
                    Width = colSide0.Width,
                    MinimumWidth = colSide0.MinimumWidth,
                    FillWeight = colSide0.FillWeight,
                    AutoSizeMode = colSide0.AutoSizeMode,
                    Tag = new ColumnAndIndex(Columns.Side, lastNumLeg),
                };
                DataGridViewTextBoxColumn colOrderQtyLeg = new DataGridViewTextBoxColumn
                {
                    HeaderText = Resources.Quantity4 + @" " + nLeg,
                    DataPropertyName = "OrderQty" + lastNumLeg,
                    Name = "col" + "OrderQty" + lastNumLeg,
                    Width = colOrderQty0.Width,
                    FillWeight = colOrderQty0.FillWeight,
                    AutoSizeMode = colOrderQty0.AutoSizeMode,
                    Tag = new ColumnAndIndex(Columns.OrderQty, lastNumLeg),
                };
                DataGridViewTextBoxColumn colBookDepthLeg = new DataGridViewTextBoxColumn
                {
                    HeaderText = Resources.BookDepthAbrev12 + @" " + nLeg,
                    DataPropertyName = "BookDepth" + lastNumLeg,
                    Name = "col" + "BookDepth" + lastNumLeg,
                    Width = colBookDepth0.Width,
                    FillWeight = colBookDepth0.FillWeight,
                    Tag = new ColumnAndIndex(Columns.BookDepth, lastNumLeg),
                    Visible = chkBookDepth0.Checked
                };

                // The width and fill weight come from the last BookDepth column, and the autosize
                // mode from the designer column `colMissLegQty0`.
                DataGridViewTextBoxColumn colMissLegQtyLeg = new DataGridViewTextBoxColumn
                {
                    HeaderText = Resources.MissLegQty8 + @" " + nLeg,
                    DataPropertyName = "MissLegQty" + lastNumLeg,
                    Name = "col" + "MissLegQty" + lastNumLeg,
                    Width = colBookDepth0.Width,
                    FillWeight = colBookDepth0.FillWeight,
                    Tag = new ColumnAndIndex(Columns.MissLegQty, lastNumLeg),
                    Visible = chkMissLegQty0.Checked,
                    AutoSizeMode = colMissLegQty0.AutoSizeMode,
                };
                
                // The remaining kinds are built by `NewDtgColumn`, which copies size settings from
                // the previous column of the same kind and sets visibility from the matching check
                // box.
                DataGridViewColumn colJumpQtyLeg = NewDtgColumn("JumpQty" + lastNumLeg,
                    Resources.JumpQtyTitle8 + @" " + nLeg, chkJumpQty0.Checked, colJumpQty0, Columns.JumpQty, lastNumLeg);


                DataGridViewColumn colMarketMCoefBuyLeg = NewDtgColumn("MarketMakerCoefBuy" + lastNumLeg,
                    Resources.BuyCoefLabel + @" " + nLeg, chkMarketMCoefBuy.Checked, colMarketMCoefBuy, Columns.MarketMakerCoefBuy, lastNumLeg);      
                
                DataGridViewColumn colMarketMCoefSellLeg = NewDtgColumn("MarketMakerCoefSell" + lastNumLeg,
                    Resources.SellCoefLabel + @" " + nLeg, chkMarketMCoefSell.Checked, colMarketMCoefSell, Columns.MarketMakerCoefSell, lastNumLeg);

                DataGridViewColumn colPartialQtySell = NewDtgColumn("PartialQtys" + lastNumLeg,
                    Resources.PartialQtyLabel + @" " + nLeg, chkPartialQty.Checked, colPartialQtys, Columns.PartialQtys, lastNumLeg);
                
                DataGridViewColumn colPriceLimitLeg = NewDtgColumn("PriceLimit" + lastNumLeg,
                    Resources.Price + @" " + nLeg, chkPriceLimit0.Checked, colPriceLimit0, Columns.PriceLimit, lastNumLeg);

                DataGridViewColumn colMinVolumeParticipationLeg = NewDtgColumn("MinVolumeParticipation" + lastNumLeg,
                    Resources.MinPercentage + @" " + nLeg, chkMinVolumeParticipation0.Checked, colMinVolumeParticipation0,
                    Columns.MinVolumeParticipation, lastNumLeg);

                DataGridViewColumn colMaxVolumeParticipationLeg = NewDtgColumn("MaxVolumeParticipation" + lastNumLeg,
                    Resources.MaxPercentage6 + @" " + nLeg, chkMaxVolumeParticipation0.Checked, colMaxVolumeParticipation0,
                    Columns.MaxVolumeParticipation, lastNumLeg);

                DataGridViewColumn colFinancialLimLeg = NewDtgColumn("FinancialLim" + lastNumLeg,
                    Resources.CashQty + @" " + nLeg, chkFinancialLim0.Checked, colFinancialLim0,
                    Columns.FinancialLim, lastNumLeg);

                // Columns are appended to the end of the collection; their on-screen order is set
                // separately through `DisplayIndex` below.
                dtg.Columns.Add(colSymbolLeg);
                // The index returned by `Add` is kept so the Side column can be autosized once the
                // leg is complete.
                int sideCol = dtg.Columns.Add(colSideLeg);
                dtg.Columns.Add(colOrderQtyLeg);
                dtg.Columns.Add(colPriceLimitLeg);
                dtg.Columns.Add(colMaxVolumeParticipationLeg);
                dtg.Columns.Add(colMinVolumeParticipationLeg);
                dtg.Columns.Add(colJumpQtyLeg);
                dtg.Columns.Add(colBookDepthLeg);
                dtg.Columns.Add(colMissLegQtyLeg);
                dtg.Columns.Add(colFinancialLimLeg);
                dtg.Columns.Add(colMarketMCoefBuyLeg);
                dtg.Columns.Add(colPartialQtySell);
                dtg.Columns.Add(colMarketMCoefSellLeg);

                // `NewDtgColumn` set visibility from the check box alone; this adds the
                // MarketMakerFuture condition used for the existing partial-quantity columns.
                colPartialQtySell.Visible = chkPartialQty.Checked && CurrentOrderType == OrderType.MarketMakerFuture;

                // Each new column goes one display slot after the last column of its kind, so legs
                // of the same kind sit next to each other. For example, if `Symbol1` is at display
                // index 0, `Symbol2` takes display index 1.
                colSymbolLeg.DisplayIndex = colSymbol0.DisplayIndex + 1;
                colSideLeg.DisplayIndex = lastColSide.DisplayIndex + 1;
                colOrderQtyLeg.DisplayIndex = colOrderQty0.DisplayIndex + 1;
                colPriceLimitLeg.DisplayIndex = colPriceLimit0.DisplayIndex + 1;
                colMinVolumeParticipationLeg.DisplayIndex = colMinVolumeParticipation0.DisplayIndex + 1;
                colMaxVolumeParticipationLeg.DisplayIndex = colMaxVolumeParticipation0.DisplayIndex + 1;
                colJumpQtyLeg.DisplayIndex = colJumpQty0.DisplayIndex + 1;
                colBookDepthLeg.DisplayIndex = colBookDepth0.DisplayIndex + 1;
                colMissLegQtyLeg.DisplayIndex = lastColMissLegQty.DisplayIndex + 1;
                colFinancialLimLeg.DisplayIndex = colFinancialLim0.DisplayIndex + 1;
                colMarketMCoefBuyLeg.DisplayIndex = colMarketMCoefBuy.DisplayIndex + 1;
                colPartialQtySell.DisplayIndex = colPartialQtys.DisplayIndex + 1;
                colMarketMCoefSellLeg.DisplayIndex = colMarketMCoefSell.DisplayIndex + 1;

                // Each data column is added only if missing, because `DataTable` rejects duplicate
                // column names. A data column that survived from earlier is reused with its
                // values.
                if (!_table.Columns.Contains(colSymbolLeg.DataPropertyName))
                {
                    _table.Columns.Add(colSymbolLeg.DataPropertyName);
                }
                if (!_table.Columns.Contains(colSideLeg.DataPropertyName))
                {
                    // Types follow the content: Symbol uses the default string type, Side the
                    // `Side` enum, BookDepth `int`, and every other per-leg value `double`.
                    _table.Columns.Add(colSideLeg.DataPropertyName, typeof(Side));
                }
                if (!_table.Columns.Contains(colOrderQtyLeg.DataPropertyName))
                {
                    _table.Columns.Add(colOrderQtyLeg.DataPropertyName, typeof(double));
                }
                if (!_table.Columns.Contains(colPriceLimitLeg.DataPropertyName))
                {
                    _table.Columns.Add(colPriceLimitLeg.DataPropertyName, typeof(double));
                }
                if (!_table.Columns.Contains(colMinVolumeParticipationLeg.DataPropertyName))
                {
                    _table.Columns.Add(colMinVolumeParticipationLeg.DataPropertyName, typeof(double));
                }
                if (!_table.Columns.Contains(colMaxVolumeParticipationLeg.DataPropertyName))
                {
                    _table.Columns.Add(colMaxVolumeParticipationLeg.DataPropertyName, typeof(double));
                }
                if (!_table.Columns.Contains(colJumpQtyLeg.DataPropertyName))
                {
                    _table.Columns.Add(colJumpQtyLeg.DataPropertyName, typeof(double));
                }
                if (!_table.Columns.Contains(colBookDepthLeg.DataPropertyName))
                {
                    _table.Columns.Add(colBookDepthLeg.DataPropertyName, typeof(int));
                }
                if (!_table.Columns.Contains(colMissLegQtyLeg.DataPropertyName))
                {
                    _table.Columns.Add(colMissLegQtyLeg.DataPropertyName, typeof(double));
                }
                if (!_table.Columns.Contains(colFinancialLimLeg.DataPropertyName))
                {
                    _table.Columns.Add(colFinancialLimLeg.DataPropertyName, typeof(double));
                }
                if (!_table.Columns.Contains(colMarketMCoefBuyLeg.DataPropertyName))
                {
                    _table.Columns.Add(colMarketMCoefBuyLeg.DataPropertyName, typeof(double));
                }
                if (!_table.Columns.Contains(colMarketMCoefSellLeg.DataPropertyName))
                {
                    _table.Columns.Add(colMarketMCoefSellLeg.DataPropertyName, typeof(double));
                }
                if (!_table.Columns.Contains(colPartialQtySell.DataPropertyName))
                {
                    _table.Columns.Add(colPartialQtySell.DataPropertyName, typeof(double));
                }
                
                // After advancing the index, the anchors are rescanned so the next leg is sized
                // from, and placed after, the columns just added.
                lastNumLeg++;
                foreach (DataGridViewColumn column in dtg.Columns)
                {
                    if (column.DataPropertyName.StartsWith("Symbol"))
                    {
                        colSymbol0 = column;
                    }
                    else if (column.DataPropertyName.StartsWith("Side"))
                    {
                        lastColSide = column;
                    }
                    else if (column.DataPropertyName.StartsWith("OrderQty"))
                    {
                        colOrderQty0 = column;
                    }
                    else if (column.DataPropertyName.StartsWith("PriceLimit"))
                    {
                        colPriceLimit0 = column;
                    }
                    else if (column.DataPropertyName.StartsWith("BookDepth"))
                    {
                        colBookDepth0 = column;
                    }
                    else if (column.DataPropertyName.StartsWith("MissLegQty"))
                    {
                        lastColMissLegQty = column;
                    }
                    else if (column.DataPropertyName.StartsWith("JumpQty"))
                    {
                        colJumpQty0 = column;
                    }
                    else if (column.DataPropertyName.StartsWith("MinVolumeParticipation"))
                    {
                        colMinVolumeParticipation0 = column;
                    }
                    else if (column.DataPropertyName.StartsWith("MaxVolumeParticipation"))
                    {
                        colMaxVolumeParticipation0 = column;
                    }
                    else if (column.DataPropertyName.StartsWith("FinancialLim"))
                    {
                        colFinancialLim0 = column;
                    }
                    else if (column.DataPropertyName.StartsWith("MarketMakerCoefBuy"))
                    {
                        colMarketMCoefBuy = column;
                    }
                    else if (column.DataPropertyName.StartsWith("MarketMakerCoefSell"))
                    {
                        colMarketMCoefSell = column;
                    }
                    else if (column.DataPropertyName.StartsWith("PartialQtys"))
                    {
                        colPartialQtys = column;
                    }
                }
                // Fits the new Side column to its cell contents, ignoring the header width.
                dtg.AutoResizeColumn(sideCol, DataGridViewAutoSizeColumnMode.AllCellsExceptHeader);
            }

            // Visibility of these kinds is finalized by these helpers after the columns exist. The
            // hint is rebuilt last so it reflects the final layout.
            UpdateOrderQtyColumnsVisibility();
            UpdateBookDepthColumnsVisibility();
            UpdateFinancialLimColumnsVisibility();
            UpdateSideColumnsVisibility();
            UpdateSymbolColumnsVisibility();

            UpdateHintText();

        }

        /// <summary>
        /// Re-applies the leg count currently shown in `nudNumLegs`; the cast to `int` drops any
        /// fractional part of the spinner value.
        /// </summary>
        private void UpdateAllLegs()
        {
            UpdateNumLegs((int)nudNumLegs.Value);
        }

        /// <summary>
        /// Creates a text column that takes `prevColumn`'s width, fill weight and autosize mode. It
        /// is named `"col" + propName` and tagged with the column kind and leg index `i`.
        /// `prevColumn` must not be null.
        /// </summary>
        private DataGridViewColumn NewDtgColumn(string propName, string title, bool visible, DataGridViewColumn prevColumn, Columns column, int i)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn
            {
                HeaderText = title,
                DataPropertyName = propName,
                Name = "col" + propName,
                Width = prevColumn.Width,
                FillWeight = prevColumn.FillWeight,
                Tag = new ColumnAndIndex(column, i),
                Visible = visible,
            };
            // The autosize mode is assigned after construction, once width and fill weight are
            // already set.
            col.AutoSizeMode = prevColumn.AutoSizeMode;
            return col;
        }

        /// <summary>
        /// Each spinner change rebuilds the leg columns immediately, so the grid and `_table`
        /// always match the displayed count.
        /// </summary>
        private void nudNumLegs_ValueChanged(object sender, EventArgs e)
        {
            UpdateNumLegs((int)nudNumLegs.Value);
        }

        /// <summary>
        /// Rewrites `lblWarning` as the column count followed by one header per expected paste
        /// column, in the order `GetExpectedOnPasteColumns` returns them.
        /// </summary>
        private void UpdateHintText()
        {
            List<ColumnAndIndex> dataToPasteSequence = GetExpectedOnPasteColumns();

            // Assigning the formatted text here discards the previous hint before headers are
            // appended.
            lblWarning.Text = string.Format(Resources.ImportDataInXColumnsOnFollowingOrder, dataToPasteSequence.Count);

            foreach (ColumnAndIndex col in dataToPasteSequence)
            {
                switch (col.Column)
                {
                    case Columns.Symbol:
                        // Per-leg kinds are looked up by generated name, so the column for that
                        // leg index must already exist in `dtg`.
                        lblWarning.Text += dtg.Columns["colSymbol" + col.Index].HeaderText + @", ";
                        break;
                    case Columns.Side:
                        // Side is listed as the two allowed values rather than by its column
                        // header.
                        lblWarning.Text += $"{Resources.Buy1}/{Resources.Sell1}, ";
                        break;
                    case Columns.OrderQty:
                        lblWarning.Text += dtg.Columns["colOrderQty" + col.Index].HeaderText + @", ";
                        break;
                    case Columns.BookDepth:
                        lblWarning.Text += dtg.Columns["colBookDepth" + col.Index].HeaderText + @", ";
                        break;
                    case Columns.FinancialLim:
                        lblWarning.Text += dtg.Columns["colFinancialLim" + col.Index].HeaderText + @", ";
                        break;

                    case Columns.UserText:
                        lblWarning.Text += colUserText.HeaderText + @", ";
                        break;
                    case Columns.Coefficient:
                        lblWarning.Text += colCoefficient.HeaderText + @", ";
                        break;
                    case Columns.MaxVolumeParticipation:
                        lblWarning.Text += dtg.Columns["colMaxVolumeParticipation" + col.Index].HeaderText + @", ";
                        break;
                    case Columns.MinVolumeParticipation:
                        lblWarning.Text += dtg.Columns["colMinVolumeParticipation" + col.Index].HeaderText + @", ";
                        break;
                    case Columns.MaxShow:
                        lblWarning.Text += colMaxShow0.HeaderText + @", ";
                        break;
                    case Columns.UserMemo:
                        lblWarning.Text += colUserMemo.HeaderText + @", ";
                        break;
                    case Columns.OnBehalfOfTrader:
                        lblWarning.Text += colOnBehalfOfTrader.HeaderText + @", ";
                        break;
                    case Columns.BiOrderId:
                        // Kinds that are not looked up per index use a fixed designer column's
                        // header, whatever the index in the list.
                        lblWarning.Text += colBiOrderId0.HeaderText + @", ";
                        break;
                    case Columns.JumpQty:
                        lblWarning.Text += colJumpQty0.HeaderText + @", ";
                        break;
                    case Columns.PriceLimit:
                        lblWarning.Text += dtg.Columns["colPriceLimit" + col.Index].HeaderText + @", ";
                        break;
                    case Columns.LastPriceMaxPercentVar:
                        lblWarning.Text += colLastPriceMaxPercentVar.HeaderText + @", ";
                        break;
                    case Columns.AskBidMaxPercentVar:
                        lblWarning.Text += colAskBidMaxPercentVar.HeaderText + @", ";
                        break;
                    case Columns.ReductionSendPx:
                        lblWarning.Text += colReductionSendPx.HeaderText + @", ";
                        break;
                    case Columns.ReductionTriggerPx:
                        lblWarning.Text += colReductionTriggerPx.HeaderText + @", ";
                        break;
                    case Columns.ReductionPerc:
                        lblWarning.Text += colReductionPerc.HeaderText + @", ";
                        break;
                    case Columns.GainTriggerPx:
                        lblWarning.Text += colGainTriggerPx.HeaderText + @", ";
                        break;
                    case Columns.GainSendPx:
                        lblWarning.Text += colGainSendPx.HeaderText + @", ";
                        break;
                    case Columns.EntryTriggerPx:
                        lblWarning.Text += colEntryTriggerPx.HeaderText + @", ";
                        break;
                    case Columns.Coef2:
                        lblWarning.Text += colCoef2.HeaderText + @", ";
                        break;
                    case Columns.StopTriggerPx:
                        lblWarning.Text += colStopTriggerPx.HeaderText + @", ";
                        break;
                    case Columns.StopSendPx:
                        lblWarning.Text += colStopSendPx.HeaderText + @", ";
                        break;
                    case Columns.SpreadStopTrigger:
                        lblWarning.Text += colSpreadStopTrigger.HeaderText + @", ";
                        break;
                    case Columns.SpreadStopSend:
                        lblWarning.Text += colSpreadStopSend.HeaderText + @", ";
                        break;
                    case Columns.EntrySendPx:
                        lblWarning.Text += colEntrySendPx.HeaderText + @", ";
                        break;
                    case Columns.ClientAccount:
                        lblWarning.Text += colClientAccount.HeaderText + @", ";
                        break;
                    case Columns.RevertTol:
                        lblWarning.Text += colRevertTol.HeaderText + @", ";
                        break;
                    case Columns.MaxTimeSpan:
                        lblWarning.Text += colMaxTimeSpan.HeaderText + @", ";
                        break;
                    case Columns.PartialQty:
                        lblWarning.Text += colPartialQty.HeaderText + @", ";
                        break;
                    case Columns.MinQty:
                        lblWarning.Text += colMinQty.HeaderText + @", ";
                        break;
                    case Columns.CrossMethod:
                        lblWarning.Text += colCrossMethod.HeaderText + @", ";
                        break;
                    case Columns.StartTime:
                        lblWarning.Text += colStartTime.HeaderText + @", ";
                        break;
                    case Columns.EndTime:
                        lblWarning.Text += colEndTime.HeaderText + @", ";
                        break;
                    case Columns.EndDate:
                        lblWarning.Text += colEndDate.HeaderText + @", ";
                        break;
                    case Columns.RobotID:
                        lblWarning.Text += colRobotID.HeaderText + @", ";
                        break;
                    case Columns.DivisionTol:
                        lblWarning.Text += dtg.Columns["colDivisionTol" + col.Index].HeaderText + @", ";
                        break;
                    case Columns.MarketMakerCoefBuy:
                        lblWarning.Text += dtg.Columns["colMarketMakerCoefBuy" + col.Index].HeaderText + @", ";
                        break;
                    case Columns.MarketMakerCoefSell:
                        lblWarning.Text += dtg.Columns["colMarketMakerCoefSell" + col.Index].HeaderText + @", ";
                        break;
                    case Columns.Rate:
                        lblWarning.Text += colRate.HeaderText + @", ";
                        break;
                    case Columns.PartialMissLegQty:
                        lblWarning.Text += colPartialMissLegQty.HeaderText + @", ";
                        break;
                    case Columns.SpreadCloseInterval:
                        lblWarning.Text += colSpreadCloseInterval.HeaderText + @", ";
                        break;
                    case Columns.MaxReplacement:
                        lblWarning.Text += colMaxReplacement.HeaderText + @", ";
                        break;
                    case Columns.PartialQtys:
                        lblWarning.Text += dtg.Columns["colPartialQtys" + col.Index].HeaderText + @", ";
                        break;
                    case Columns.Issuer:
                        lblWarning.Text += colIssuer0.HeaderText + @", ";
                        break;


                    default:
                        // Kinds without a case fall back to the enum name, so the hint still has
                        // one entry per expected column.
                        lblWarning.Text += col.Column + @", ";
                        break;
                }
            }

            // Strips the separator left after the last entry; for example, "Symbol 1, Side, "
            // becomes "Symbol 1, Side".
            lblWarning.Text = lblWarning.Text.TrimEnd(',', ' ');
        }
        #endregion
    }
}
