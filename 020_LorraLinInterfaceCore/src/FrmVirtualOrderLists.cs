/*
 * Runs part of the robot order list form: the pause/resume button's look and enabled state, the
 * select-all and select-group buttons, logging of data errors from the virtual-order grid dtgVo
 * and the real-order grid dtgRo, the first-show setup, and the per-cell formatting of dtgVo. Both
 * selection handlers change rows inside the `_selfUpdate` lock. They read the group filter in
 * `_selectedGroupId` and `_selectedTraderId`, which the formatting handler also reads to tint the
 * matching rows. Cell formatting builds a background, selection background and text color in
 * layers, from row parity through status, flags, column rules, order side and group focus. It then
 * writes them into the cell style and into `row.Tag`.
 */
using LogUtil = LorraLin.Logging.Log;
using IxnoZa.Structures;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorraLin.ClientServer.Binary;
using LorraLin.Fix;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.Logging;
using LorraLin.Fix.Text;
using LorraLin.Common;
using LorraLin.Interface.Core.Properties;
using Telerik.WinControls.UI;



namespace LorraLin.Interface.Core {
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        /// <summary>
        /// Modes for `btnPauseResume`. Both disabled modes turn the button off;
        /// `DisabledMultipleOrders` also appends the Multiple resource in brackets to the Suspend
        /// label.
        /// </summary>
        enum PauseResumeOptions { Pause, Resume, Approve, Disable, DisabledMultipleOrders }

        /// <summary>
        /// Sets the text, icon and tooltip for the requested mode and records it in
        /// `_pauseButtonOption`. The button is enabled for Pause and Resume, for Approve only when
        /// `HasApprovePermission` is true, and never for the two disabled modes. A value outside
        /// the five cases changes nothing but the stored option and leaves the button enabled.
        /// </summary>
        void PauseButtonActive(PauseResumeOptions options) {
            // Starts as true so that only the Approve-without-permission case and the disabled
            // cases can turn the button off.
            bool la = true;
            // Stored before the switch, so the field holds the requested mode even when the button
            // ends up disabled.
            _pauseButtonOption = options;
            switch(options) {
                case PauseResumeOptions.Pause:
                    btnPauseResume.Text = Properties.Resources.Suspend;
                    btnPauseResume.Image = Properties.Resources.pause_button;
                    toolTip.SetToolTip(btnPauseResume, Properties.Resources.SuspendToolTip);
                    break;
                case PauseResumeOptions.Resume:
                    btnPauseResume.Text = Properties.Resources.Resume;
                    btnPauseResume.Image = Properties.Resources.play_button;
                    toolTip.SetToolTip(btnPauseResume, Properties.Resources.ResumeToolTip);
                    break;
                case PauseResumeOptions.Approve:
                    // Without permission the Approve label, icon and tooltip are still shown; only
                    // the enabled flag is cleared.
                    if(!HasApprovePermission) {
                        la = false;
                    }
                    btnPauseResume.Text = Properties.Resources.Approve + "...";
                    btnPauseResume.Image = Properties.Resources.button_ok;
                    toolTip.SetToolTip(btnPauseResume, Properties.Resources.ApproveToolTip);
                    break;
                case PauseResumeOptions.Disable:
                // Both disabled modes reuse the pause icon and the suspend tooltip; only the label
                // differs.
                case PauseResumeOptions.DisabledMultipleOrders:
                    la = false;
                    btnPauseResume.Image = Properties.Resources.pause_button;
                    if(options == PauseResumeOptions.Disable) {
                        btnPauseResume.Text = Properties.Resources.Suspend;
                    } else {
                        btnPauseResume.Text = Properties.Resources.Suspend + " (" + Properties.Resources.Multiple + ")";
                    }
                    toolTip.SetToolTip(btnPauseResume, Properties.Resources.SuspendToolTip);
                    break;
            }
            // Applied once after the switch, so every case's choice of `la` takes effect in one
            // place.
            btnPauseResume.Enabled = la;
        }

        /// <summary>
        /// Toggles between selecting every row and clearing the selection. `_allVoSelected` is a
        /// nullable flag that holds the action for the next click. On the first click it is null
        /// and is derived from the grid. For example, with 10 rows and 3 selected it becomes true,
        /// so all rows are selected and the flag flips to false for the next click. With 10 of 10
        /// selected it becomes false and the selection is cleared. An empty grid gives 0 == 0, so
        /// the first click clears.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e) {
            Stopwatch sw = Stopwatch.StartNew();

            bool selectedAllRows=false;
            try {
                // The selection change runs inside the same `_selfUpdate` lock that
                // `btnSelectGroup_Click` takes around its row selection.
                using (_selfUpdate.CreateLock()) {
                    // Paired with `ResumeLayout` after the try/catch. Because the catch swallows
                    // every exception, layout is resumed even when selecting fails.
                    dtgVo.SuspendLayout();
                    // Toggle logic
                    if(_allVoSelected == null)
                        _allVoSelected = !(dtgVo.Rows.Count == dtgVo.SelectedRows.Count); // from the very start, do a select all
                    if(_allVoSelected.Value) {
                        selectedAllRows = true;
                        dtgVo.SelectAll();
                    } else {
                       selectedAllRows = false;
                       dtgVo.ClearSelection();
                    }
                    // The flag is flipped after acting, so the next click does the opposite of
                    // this one.
                    _allVoSelected = !_allVoSelected;
                }
                // Both cached selection lists are dropped after the lock is released and before
                // the buttons are refreshed, so they no longer describe the selection from before
                // the toggle.
                _selectedVoItems = null;
                _selectedExpandedVoItems = null;
                UpdateDtgVoButtons();
				
                // The count logged is `_voList.Count`. The time comes from `sw`, which started on
                // method entry, so it includes any wait for the lock.
                if(selectedAllRows) {
                    LogUtil.Info("Robot Order List - All {0} rows selected in {1}", _voList.Count, LorraLin.Common.Print.PrintTime(sw));
                }
                else {
                    LogUtil.Info("Robot Order List - All rows UNSELECTED in {0}", LorraLin.Common.Print.PrintTime(sw));
                }
            } catch(Exception sel_error) {
                LogUtil.Exception("Robot Order List - Error selecting/unselecting all items", sel_error);
            }
            dtgVo.ResumeLayout();
        }

        /// <summary>
        /// Adds every row whose group id, taken from `DataManager.GetClOrdIdGroupId` on the row's
        /// `ClOrdID`, equals `_selectedGroupId` and whose `OrigTraderId` equals
        /// `_selectedTraderId`. Rows already selected stay selected. A group id of -1 means no
        /// group is chosen and nothing is done.
        /// </summary>
        private void btnSelectGroup_Click(object sender, EventArgs e) {
            int select_group = _selectedGroupId;
            string select_trader = _selectedTraderId;
            string select_group_name="";
            bool b_first=false;
            int selected_rows=0;
            // Declared outside the loop, so after the loop it holds the bound item of the last row
            // in the grid. That row need not match, and this is the item passed to
            // `UpdateGroupLabel`.
            IVirtualOrderItem voi=null;

            if(select_group == -1)
                return;

            using(_selfUpdate.CreateLock()) {
                foreach(DataGridViewRow dr in dtgVo.Rows) {
                    voi=(IVirtualOrderItem)dr.DataBoundItem;
                    string row_trader = "";
                    // Rows without a bound item keep group -1 and an empty trader. They can never
                    // match, because a selected group of -1 already returned above.
                    int row_group_id=-1;
                    if(voi!=null) {
                        row_group_id=DataManager.GetClOrdIdGroupId(voi.ClOrdID);
                        row_trader=voi.OrigTraderId;
                    }
                    if(row_group_id==select_group && row_trader==select_trader) {
                        dr.Selected = true;
                        selected_rows++;
                        // The group name is taken from the `UserText` of the first matching row
                        // only. It stays empty when no row matches.
                        if(!b_first) {
                            select_group_name = voi.UserText;
                            b_first=true;
                        }
                    }
                }
            }
            // Called after the lock is released, with the number of rows matched in this pass
            // rather than the grid's total selection count.
            UpdateGroupLabel(select_group, select_group_name, select_trader, selected_rows, voi);
        }

        private void btnOrderSpeed_Click(object sender, EventArgs e) {
        }


        /// <summary>
        /// Logs a dtgVo data error with the column name and cell value, and skips logging when the
        /// failing cell's value is null. Handling this event keeps the grid from showing its
        /// default error dialog.
        /// </summary>
        private void dtgVo_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            string virtVol = "";
            object value = dtgVo[e.ColumnIndex, e.RowIndex].Value;

            // The label lookup is guarded so that a row index of -1 or one past the end of
            // `_voList` does not index the list.
            if(e.RowIndex != -1 && e.RowIndex < _voList.Count) {
                var row = _voList[e.RowIndex];
                virtVol = string.Format("{0} #{1}", row.FullVirtualOrderId, row.SymbolIndex);
            }

            // Don't log when the value is null (e.g. combobox empty)
            if(value == null)
                return;

            LogUtil.Info("Error in VO DataGrid [{0}, {1}] - Cell.Value={2} - StackTrace={3}",
                            e.Exception,
                            dtgVo.Columns[e.ColumnIndex].Name, e.RowIndex,
                            dtgVo[e.ColumnIndex, e.RowIndex].Value,
                            e.Exception.StackTrace);
        }

        /// <summary>
        /// Logs a dtgRo data error with the column name and cell value. Looking these up can itself
        /// throw, so the call is wrapped and a shorter fallback message is logged instead.
        /// </summary>
        private void dtgRo_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            try {
                LogUtil.Exception("Error in RealOrder DataGrid [{0}, {1}] - column.Name={2} cell.Value={3}", e.Exception,
                    e.ColumnIndex, e.RowIndex, 
                    dtgRo.Columns[e.ColumnIndex].Name, dtgRo[e.ColumnIndex, e.RowIndex].Value);
            }
            catch(Exception e2) {
                LogUtil.Exception("Error in RealOrder DataGrid (error in attempt to print error)", e2);
            }
        }

        /// <summary>
        /// On first show, refreshes `_voSync` when it exists and applies the configured normal and
        /// alternating row colors to the grid's default styles. `dtgVo_CellFormatting` later sets
        /// each cell's back color explicitly on top of these.
        /// </summary>
        private void FrmVirtualOrderList_Shown(object sender, EventArgs e) {
            _voSync?.Update();
            dtgVo.RowsDefaultCellStyle.BackColor = Config.User.DtgRowBackColor;
            dtgVo.AlternatingRowsDefaultCellStyle.BackColor=Config.User.DtgAltRowBackColor;
        }

        private void dtgVo_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e) {
        }

        private void dtgVo_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e) {
        }

        /// <summary>
        /// Computes the colors and display value for one dtgVo cell. Colors are resolved in layers,
        /// each able to override the last: row parity, today's rejections, row flags and column
        /// tints, text color from status, approval overrides, light highlight text, order side,
        /// then the per-property and per-column rules. The result is stored in `row.Tag` and
        /// written into `e.CellStyle`. Any exception is logged with the column's
        /// `DataPropertyName`, and the cell keeps whatever formatting was already applied.
        /// </summary>
        private void dtgVo_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e) {
            DataGridViewColumn column = dtgVo.Columns[e.ColumnIndex];
            // Fetched on every call; it is used only by the start and end time columns.
            var timeSource = _context.Get<ITimeSource>();

            try {
                DataGridViewRow row = dtgVo.Rows[e.RowIndex];
                IVirtualOrderItem item = (IVirtualOrderItem)row.DataBoundItem;
                // `vd` is null when the bound item is not a `VirtualOrderItem`. Members that exist
                // only on that type, such as `IsResultLine` and `StartDateString`, are read behind
                // a `vd != null` check.
                VirtualOrderItem vd = item as VirtualOrderItem;

                VirtualOrder vd_main = item.VirtualOrder;

                // Passed to `CheckDtgCellFormattingTimeWarning` at the end. The early return for
                // sentinel values skips that check.
                Stopwatch sw_cell_formatting = Stopwatch.StartNew();
				
                DataGridViewRow prev_row = null;
                IVirtualOrderItem prev_item = null;
                // The previous row is needed to tell whether this row repeats the previous row's
                // virtual order id. Row 0 has no previous row, so its values are never blanked.
                if(e.RowIndex>0) { // We require data of prev items 
                    prev_row = dtgVo.Rows[e.RowIndex-1];
                    prev_item = (IVirtualOrderItem)prev_row.DataBoundItem;
                }

                bool highlight_font=false;
                DateTime create_datetime = item.DateValue;
                // Only orders whose `DateValue` falls on `DateTime.Today` get the red rejection
                // backgrounds and white text.
                bool b_today_order = create_datetime.Date == DateTime.Today;

                bool use_symbol_colors = false;

                Color cell_back_col;
                // Even row indices (0, 2, 4, …) use the configured alternating color and odd
                // indices use the normal row color.
                if(e.RowIndex%2==0) {
                    cell_back_col = Config.User.DtgAltRowBackColor;
                }
                else {
                    cell_back_col = Config.User.DtgRowBackColor;
                }

                Color sel_back_col = dtgVo.DefaultCellStyle.SelectionBackColor;
				// The default selection color for this cell is a `ColorUtils.Interp` blend of the
				// row color and the grid's selection color, with weight 0.85.
				Color cell_sel_back_col = ColorUtils.Interp(0.85, cell_back_col, sel_back_col);

                Color orig_col=cell_back_col;

                // Precedence of the row-wide background: rejected today, then partially
                // cancel-rejected today, then short leg, recent overrun, out of price limit and a
                // highlight back color. The column tints below run only in the final else, so rows
                // rejected today never get the open-manual or gain tints.
                if (item.StatusValue == VirtualOrderStatus.Rejected && b_today_order)
                {
                    cell_back_col = Color.Firebrick;
					cell_sel_back_col = Color.DarkRed;
				}
                else if(item.StatusValue == VirtualOrderStatus.PartiallyCancelRejected && b_today_order)
                {
                    cell_back_col = Color.OrangeRed;
					cell_sel_back_col = Color.DarkRed;
				}
                else
                {
                    if (item.ShortLeg) {
                        cell_back_col = Color.Yellow;
                        cell_sel_back_col = Color.FromArgb(204, 222, 0);
                    }
                    else if(item.RecentOverrun) {
                        cell_back_col = Color.LimeGreen;
                        cell_sel_back_col = Color.FromArgb(103, 204, 0);
                    }
                    else if(item.OutofPxLimit) {
                        cell_back_col = Color.Orange;
                        cell_sel_back_col = Color.FromArgb(222, 180, 0);
                    }
                    else if(item.HighlightInfo != null && item.HighlightInfo.BackColor != Color.Empty) {
                        cell_back_col = item.HighlightInfo.BackColor;
                        cell_sel_back_col = ColorUtils.Interp(0.65, cell_back_col, Color.FromArgb(103, 179, 255)); // Very light blue
                    }

                    // In the open quantity and price columns, open manual orders turn the cell
                    // yellow and replace any flag color chosen above.
                    switch(column.Name) {
                        case "colOpenQty":
                        case "colOpenPrice":
                            if(item.HasOpenManualOrders) {
                                cell_back_col = Color.Yellow;
                                cell_sel_back_col = Color.FromArgb(204, 222, 0);
                            }
                            break;
                    }
                    switch(column.DataPropertyName) {
                        case "Gain":
                        case "PercGain":
                            // Only spread or multileg strategies are tinted by gain. The tint
                            // weight comes from the log of the absolute percent gain. For example,
                            // |gain| = 10 gives log10 = 1, then 2, then 2·0.72/2.47 + 0.2 ≈ 0.78.
                            // A gain of 1 gives ≈ 0.49. A gain of 0.1 or 0 gives 0 after the
                            // clamp, then 0.2. A gain of 100 gives ≈ 1.07, which is capped at
                            // 0.90.
                            if(Utils.IsSpreadOrMultileg(item.UiStrategy)) {
                                double? perc_gain = item.PercGainValue;
                                if(perc_gain.HasValue) {
                                    double v=perc_gain.Value;
                                    bool neg=v<0;
                                    if(neg)
                                        v=-v;
                                    v = Math.Log10(v) + 1;
                                    if(v<0) v=0;
                                    v = v * 0.7200000000000001/2.4699999999999998 + 0.2;
                                    if(v>0.90) v=0.90;

                                    Color v_col = Color.Transparent;
                                    // For any non-NaN gain, `v` is at least 0.2 at this point. A
                                    // NaN gain fails every comparison and leaves both colors
                                    // unchanged.
                                    if(v>0.001) {
                                        if(neg) {
                                            v_col = Color.FromArgb(255, 80, 80);
                                        } else {
                                            v_col = Color.FromArgb(80, 160, 80);
                                        }
                                        if(v_col != Color.Transparent) {
                                            // A negative gain blends toward red and a positive one
                                            // toward green. The selection color gets half the
                                            // weight so selected rows stay recognisable.
                                            cell_back_col = ColorUtils.Interp(v, cell_back_col, v_col);
                                            cell_sel_back_col = ColorUtils.Interp(v * 0.5, cell_sel_back_col, v_col);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }

                // When the secondary status is `WaitApproval`, the two are swapped, so
                // `WaitApproval` drives the text color and the `colStatus` text. From then on
                // `vd_status1` may hold the secondary status.
                Nullable<VirtualOrderStatus> vd_status1 = item.StatusValue;
                Nullable<VirtualOrderStatus> vd_status2 = item.Status2Value;
                if(vd_status2 != null && vd_status2.Value == VirtualOrderStatus.WaitApproval)
                    Utils.Swap(ref vd_status1, ref vd_status2);

                Color cell_fore_col = Color.Black;
                if(vd_status1 != null) {
                    // Text color by status. A row rejected today gets white text on its red
                    // background. The status cell of such a row gets black text when it has a
                    // status message or non-trading state, because the `Status` case below gives
                    // that cell a lighter background. Rejections from earlier days get dark red
                    // text on the normal background.
                    switch(vd_status1.Value) {
                        case VirtualOrderStatus.WaitApproval:
                            cell_fore_col = Color.Gray;
                            break;
                        case VirtualOrderStatus.PartiallyCanceled:
                            cell_fore_col = Color.Black;
                            break;
                        case VirtualOrderStatus.Canceled: {
                            cell_fore_col = Color.Gray;
                            break;
                        }
                        case VirtualOrderStatus.PartiallyFilled:
                            cell_fore_col = Color.DimGray;
                            break;
                        case VirtualOrderStatus.ReplaceRejected:
                            cell_fore_col = Color.Red;
                            break;
                        case VirtualOrderStatus.CancelRejected:
                           cell_fore_col = Color.Red;
                           break;
                        case VirtualOrderStatus.InactiveFilled:
                            cell_fore_col = Color.FromArgb(100, 0, 0);
                            break;
                        case VirtualOrderStatus.InactiveCanceled:
                            cell_fore_col = Color.FromArgb(50, 50, 50);
                            break;
                        case VirtualOrderStatus.Rejected: {
                            if(b_today_order) {
                                if(column.Name == "colStatus") {
                                    if(item.HasStatusMessage || item.HasNonTradingState) {
                                        cell_fore_col = Color.Black;
                                    } else {
                                        cell_fore_col = Color.White;
                                    }
                                }
                                else {
                                    cell_fore_col = Color.White;
                                }
                            }
                            else {
                                cell_fore_col = Color.DarkRed;
                            }

                            break;
                        }
                        default:
                            break;
                    }
                }
                
                // For orders that `Utils.ReqApproval` reports as needing approval, `WaitApproval`
                // and `Replaced` override the text colors chosen above.
                if(Utils.ReqApproval(vd_main) && vd_status1 != null) {
                    switch(vd_status1) {
                        case VirtualOrderStatus.WaitApproval: {
                            cell_fore_col = Color.Peru;
                            break;
                        }
                        case VirtualOrderStatus.Replaced: {
                            cell_fore_col = Color.Orange;
                            break;
                        }
                    }
                }

                // `highlight_font` is set only here. A highlight whose text color has brightness
                // above 0.5 lightens gray, dim gray and red to lighter shades; every other text
                // color, for example Peru or Black, becomes white.
                highlight_font |= item.HighlightInfo != null && item.HighlightInfo.ForeColor.GetBrightness() > 0.5;
                if(highlight_font) {
                    if(cell_fore_col == Color.Gray)
                        cell_fore_col = Color.LightGray;
                    else if(cell_fore_col == Color.DimGray)
                        cell_fore_col = Color.Gainsboro;
                    else if(cell_fore_col == Color.Red)
                        cell_fore_col = Color.Tomato;
                    else
                        cell_fore_col = Color.White;
                }

                // Order-side colors apply to `colOrderSide`, and to `colVirtSymbol` when
                // `UseOrderSideInSymbolColumn` is on. When both options are on, the text-color
                // option wins and the background is left as is.
                var side = item.OrderSideValue;
                if (side != OrderSide.None)
                {
                  if ((column.Name == "colOrderSide") || 
                      ((column.Name == "colVirtSymbol") && Config.User.UseOrderSideInSymbolColumn))
                  {
                    switch(side) {
                      case OrderSide.Buy: {
                          if(Config.User.UseOrderSideForeColor) {
                            cell_fore_col = Config.User.OrderSideBuyForeColor;
                          }
                          else if(Config.User.UseOrderSideBackColor) {
                            cell_back_col = Config.User.OrderSideBuyBackColor;
                          }
                          break;
                        }
                      case OrderSide.Sell: {
                          if(Config.User.UseOrderSideForeColor) {
                            // If the background already equals the configured sell text color, the
                            // text would vanish, so `LightCoral` is used instead.
                            if (cell_back_col != Config.User.OrderSideSellForeColor) 
                              cell_fore_col = Config.User.OrderSideSellForeColor;
                            else 
                              cell_fore_col = Color.LightCoral; // for sell use lightcoral as text color instead
                          }
                          else if(Config.User.UseOrderSideBackColor) {
                            cell_back_col = Config.User.OrderSideSellBackColor;
                          }
                          break;
                        }
                      }
                  }
                } else if(vd != null && vd.IsResultLine && column.Name == "colVirtSymbol") {
                  cell_fore_col = Color.Gray;
                }

                DataGridViewCellStyle style = e.CellStyle;

                // Control showing VirtualOrderId (only if the previous row has a VirtualOrderId)
                bool is_prev_same_voi=(prev_item != null 
                    && prev_row.Displayed
                    && (prev_item.VirtualOrderIdValue == item.VirtualOrderIdValue));

                // True when this row repeats the previous row's order id and
                // `ShowValuesOnAllLines` is off. The cases below use it to blank repeated values,
                // and it guarantees `prev_item` is not null.
                bool blank_cell_to_right = is_prev_same_voi && !Config.User.ShowValuesOnAllLines;

                // Sentinel minimum and maximum values are shown as empty. The method returns
                // before the colors are written to the style or `row.Tag`, so such cells keep the
                // style they came in with.
                if(double.MinValue.Equals(e.Value) ||
                    DateTime.MinValue.Equals(e.Value) ||
                    DateTime.MaxValue.Equals(e.Value)) 
                { // remove invalid dates
                    e.Value = "";
                    e.FormattingApplied = true;
                    return;
                }

                switch(column.DataPropertyName) {
                    case "VirtualOrderId":
                        e.FormattingApplied = true;
                        // The id is shown on every line when `ShowVirtualOrderIdOnAllLines` is on,
                        // otherwise only when it differs from the row above. The full id is shown
                        // when the robot id column is hidden and `DataManager` reports several
                        // robot ids.
                        if(Config.User.ShowVirtualOrderIdOnAllLines || !blank_cell_to_right)
                        {
                            if(!colVoRobotId.Visible && DataManager.HasMultipleRobotIds) {
                                e.Value=item.FullVirtualOrderId;
                            }
                            else
                                e.Value=item.VirtualOrderId;
                        } else {
                            e.Value = "";
                        }

                        // Group focus
                        if(_selectedGroupId != -1 && !row.Selected) {
                            if(item != null) {
                                int row_group_id=DataManager.GetClOrdIdGroupId(item.ClOrdID);
                                string row_trader = item.OrigTraderId;
                                if(row_group_id!=-1 && row_group_id==_selectedGroupId && row_trader==_selectedTraderId) {
                                    UpdateGroupLabel(row_group_id, item.UserText, row_trader, dtgVo.SelectedRows.Count, item);
                                    // Highlight with gray
                                    cell_back_col = ColorUtils.Interp(0.3, cell_back_col, sel_back_col);
                                    cell_sel_back_col = cell_back_col;
                                    use_symbol_colors = true;
                                }
                            }                            
                        }

                        break;

                    case "ClientName":
                    case "ClientAccount":
                        // Client values are blanked only on a repeated order id whose client
                        // account matches the row above and when `ShowClientOnAllLines` is off.
                        if (blank_cell_to_right && prev_item.ClientAccount==item.ClientAccount && !Config.User.ShowClientOnAllLines)
                        {
                            e.Value="";
                            e.FormattingApplied = true;
                        }
                        break;
                    case "MarketCoef":
                        // The coefficient columns keep their default value; only the cell's
                        // tooltip is set on each formatting pass.
                        dtgVo[e.ColumnIndex, e.RowIndex].ToolTipText = item.MarketCoefSource;
                        break;
                    case "UsedCoef":
                        dtgVo[e.ColumnIndex, e.RowIndex].ToolTipText = item.UsedCoefSource;
                        break;
                    case "SelCoef":
                        dtgVo[e.ColumnIndex, e.RowIndex].ToolTipText = item.SelCoefSource;
                        break;

                    // These internal columns always display empty.
                    case "colSymbol0": // Internal column.
                        e.Value="";
                        break;
                    case "colSymbol1": // Internal column.
                        e.Value="";
                        break;
                    // Wraps the bound value in a labelled bracket, so a value of 5 shows as "Vo:
                    // [5]".
                    case "VoPrint":
                        e.Value = string.Format("Vo: [{0}]", e.Value);
                        break;
                    case "VePrint":
                        e.Value = string.Format("Ve: [{0}]", e.Value);
                        break;
                    case "Status":
                        // A status message or non-trading state gives the status cell its own
                        // background, overriding every background chosen earlier, including the
                        // rejection colors.
                        if(item.HasStatusMessage) {
                          cell_back_col = StatusWithMessageBackColor;
                          cell_sel_back_col = ColorUtils.Interp(0.65, cell_back_col, SelectionBackColor);
                        } else if(item.HasNonTradingState) {
                          cell_back_col = Color.Khaki;
                          cell_sel_back_col = ColorUtils.Interp(0.65, cell_back_col, SelectionBackColor);
                        }
                        break;
                    case "CreateTime":
                        // `ToLocalTime` treats a value of unspecified kind as UTC and leaves a
                        // local value unchanged. The text uses the current culture's default
                        // format.
                        if (e.Value is DateTime)
                        {
                            var v = (DateTime)e.Value;
                            DateTime loc = v.ToLocalTime();
                            e.Value=loc.ToString();
                            e.FormattingApplied=true;
                        }
                        break;
                    case "ShortPx":
                        // The short price is blanked only when both the price and `item.ShortQty`
                        // are below 1e-05. Negative values also pass that test.
                        if (e.Value is double && (double)e.Value < 1e-05 && item.ShortQty < 1e-05) { 
                            e.Value = "";
                        }
                        break;
                    case "ShortQty":
                        if (e.Value is double && (double)e.Value < 1e-05) { 
                            e.Value = "";
                        }
                        break;
                    case "PushID":                        
                        if(blank_cell_to_right) {
                            e.Value="";
                        }
                        break;
                    case "OrderQty":
                    case "LeavesQty":
                    case "ConfAccumQty":
                    case "ConfQtyAndTotalOrderQty":
                        // On result lines of replaced orders, the quantity columns get gray text.
                        // The status tested is the one left in `vd_status1` after the swap.
                        if(vd != null && vd.IsResultLine && (vd_status1 == VirtualOrderStatus.Replaced)) {
                            cell_fore_col = Color.Gray;
                        }
                        break;

                    case "ConfAccumQty0":
                        e.Value = ""; // Internal column
                        break;
                    case "ConfAccumQty1":
                        e.Value = ""; // Internal column
                        break;
                }

                // Runs after the property switch, so one cell can be handled by both: a property
                // rule first, then the rule for the column's name.
                switch(column.Name) {
                    case "colVirtSymbol":
                        if(vd_main != null) {
                            if((vd_main.FakeSymbols != null) 
                                && (vd_main.FakeSymbols.Contains(item.Symbol))
                              )   
                            {
                               // The symbol is struck out when it appears in the order's
                               // `FakeSymbols` list.
                               e.CellStyle.Font=Utils.SetFontStrikeout(e.CellStyle.Font, true);
                            }
                        }
                        break;
                    // The bound value must be a boxed int or null; any other type throws and is
                    // logged by the catch. Values -3 to 3 pick matching bitmaps and values beyond
                    // that range are clamped, so 5 shows the +3 bitmap and -7 the -3 bitmap. Null
                    // shows the transparent bitmap.
                    case "colSpeed":
                        e.FormattingApplied=true;

                        int order_speed=int.MinValue;
                        if(e.Value!=null)
                            order_speed=(int)e.Value;

                        Bitmap order_speed_bmp;
                        if(order_speed!=int.MinValue) {
                            switch(order_speed) {
                                case -3:
                                    order_speed_bmp=Resources.order_speed_less_3;
                                    break;
                                case -2:
                                    order_speed_bmp=Resources.order_speed_less_2;
                                    break;
                                case -1:
                                    order_speed_bmp=Resources.order_speed_less_1;
                                    break;
                                case 0:
                                    order_speed_bmp=Resources.order_speed_normal;
                                    break;
                                case 1:
                                    order_speed_bmp=Resources.order_speed_plus_1;
                                    break;
                                case 2:
                                    order_speed_bmp=Resources.order_speed_plus_2;
                                    break;
                                case 3:
                                    order_speed_bmp=Resources.order_speed_plus_3;
                                    break;
                                default:if(order_speed < -3)  order_speed_bmp=Resources.order_speed_less_3;
                                            else if(order_speed >3)  order_speed_bmp=Resources.order_speed_plus_3;
                                            else order_speed_bmp=Resources.transp_white_1;
                                            break;
                            }
                        } else {
                            order_speed_bmp=Resources.transp_white_1; // null bitmap
                        }

                        e.Value = order_speed_bmp;
                        
                        break;

                    case "colStrategy":
                    case "colStrategyParams":
                        // The tooltip is set even when the text is blanked, so a repeated line
                        // still shows the strategy parameters on hover.
                        dtgVo[e.ColumnIndex, e.RowIndex].ToolTipText = item.StrategyParamsTooltip;
                        if(blank_cell_to_right) {
                            e.Value="";
                            e.FormattingApplied=true;
                        }
                        break;

                    case "colTraderId":                    
                    case "colDate":                    
                    case "colSuspendTime":                    
                    // These columns are blanked on lines that repeat the previous order id, unless
                    // `ShowValuesOnAllLines` is on.
                    case "colNumEffectiveLegs": {
                        if(blank_cell_to_right) {
                            e.Value="";
                            e.FormattingApplied=true;
                        }
                        break;
                    }

                    case "colStartDate": {
                        // `StartDateString` exists only on the concrete item type, so other items
                        // keep the bound value.
                        if(vd != null)
                            e.Value = vd.StartDateString;
                        break;
                    }

                    // When the start date column is visible, only the time is shown. Otherwise the
                    // creation date is appended in short date format when it differs from the time
                    // source's current date. The column's `DataPropertyName` is switched to match
                    // the mode.
                    case "colStartTime": {
                        if(colStartDate.Visible) {
                            e.Value = vd_main.StartTime.ToString("HH:mm:ss");
                            colStartTime.DataPropertyName = "StartTime";
                        } else {
                            colStartTime.DataPropertyName = "StartTimeDate";
                            if(vd_main == null)
                                e.Value="";
                            if(vd_main.CreateDateTime != DateTime.MinValue && timeSource != null && timeSource.GetCurrentDateTime().Date != vd_main.CreateDateTime.Date)  {
                                e.Value = vd_main.StartTime.ToString("HH:mm:ss") + " " + vd_main.CreateDateTime.Date.ToShortDateString();
                            } else {
                                e.Value = vd_main.StartTime.ToString("HH:mm:ss");
                            }
                        }
                        break;
                    }

                    // Same scheme as the start time, using `EndDayTime` for the date test and
                    // `Endtime` for the shown time.
                    case "colEndTime": {
                        if(colEndDate.Visible) {
                            e.Value = vd_main.Endtime.ToString("HH:mm:ss");
                            colEndTime.DataPropertyName = "EndTime";
                        } else {
                            colEndTime.DataPropertyName = "EndDateTime";
                            if(vd_main == null)
                                e.Value="";
                            if(vd_main.EndDayTime != DateTime.MinValue  && timeSource.GetCurrentDateTime().Date != vd_main.EndDayTime.Date) {
                                e.Value = vd_main.Endtime.ToString("HH:mm:ss") + " " + vd_main.EndDayTime.Date.ToShortDateString();
                            }
                            else 
                            {
                                e.Value = vd_main.Endtime.ToString("HH:mm:ss");
                            }
                        }
                        break;
                    }
                    case "colEndDate": {
                        if(vd != null)
                            e.Value = vd.EndDateString;
                        break;
                    }
            
                    case "colStatus": {
                        // With simplified status on, a `Replaced` or `WaitApproval` status shows
                        // the name from `Utils.GetVoStatusName`, with "+" appended when the order
                        // has a status message.
                        if(Config.User.SimplifyStatusMsgForRobotOrders) {
                            if(vd_status1 != null && (vd_status1 == VirtualOrderStatus.Replaced || vd_status1==VirtualOrderStatus.WaitApproval)) {
                                if(item.HasStatusMessage) {
                                    e.Value=Utils.GetVoStatusName(vd_status1.Value) + "+";
                                    e.FormattingApplied=true;
                                } else {
                                    e.Value=Utils.GetVoStatusName(vd_status1.Value);
                                    e.FormattingApplied=true;
                                }
                            }
                        }
                    }
                        break;

                    default: break;
                }

                // Every cell of the row overwrites this tuple, so `row.Tag` ends up with the
                // colors of the last cell formatted in that row.
                LorraLin.Common.Utils.tuple<Color, Color> note = LorraLin.Common.Utils.tuple.Make(cell_back_col, cell_sel_back_col);
                row.Tag = note;

                // The back colors are assigned only when they change; the text colors are always
                // assigned.
                if(style.BackColor != cell_back_col)
                    style.BackColor = cell_back_col;
                if(style.SelectionBackColor != cell_sel_back_col)
                    style.SelectionBackColor = cell_sel_back_col;

                style.ForeColor = cell_fore_col;
                style.SelectionForeColor = cell_fore_col;
                // Checks the time this cell took, using the stopwatch started before the color
                // logic.
                Utils.CheckDtgCellFormattingTimeWarning(sw_cell_formatting, dtgVo, column);
            }
            catch(Exception ex_cell_format) {
                    // The exception is logged with the column's `DataPropertyName` and not
                    // rethrown, so one bad cell does not stop the grid from painting.
                    LogUtil.Exception("Errir formatting Robot Order list value '{0}'", ex_cell_format, column.DataPropertyName);
            }
        }
    }
}
