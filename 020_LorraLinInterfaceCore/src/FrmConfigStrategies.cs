/*
 * Lets the user view and edit per-user strategy and order-grid settings held in Config.User,
 * writing each change back as soon as a control changes. The constructor copies stored values into
 * the controls while _selfUpdate is set, the Load handler fills a few more, and the Context setter
 * fills the visible-strategies checklist from the registry's PermissionSet. Most controls write
 * straight through from their change handlers. The checklist instead goes through the tmSave
 * timer, whose tick calls SaveItems to rebuild the invisible-strategy list. InitializeComponent
 * must run first, since it creates the controls and wires every handler.
 */
namespace LorraLin.Interface.Core
{
    using Logging;
    using LorraLin.Common.Utils;
    using LorraLin.InterfaceServer.Core;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// A WinForms form whose strategy checklist stays empty until Context is assigned, since
    /// neither the constructor nor Load adds items to it.
    /// </summary>
    public class FrmConfigStrategies : Form
    {
        /// <summary>
        /// While true, guarded handlers skip writing to Config.User and the checklist's ItemCheck
        /// skips starting tmSave. It is set during the constructor's bulk load and inside
        /// SetAllVisibleStrategiesTo. Handlers without the guard still write even while it is set.
        /// </summary>
        private bool _selfUpdate;
        /// <summary>
        /// Backing store for Context; holds whatever was assigned, including null.
        /// </summary>
        private IRegistry _context;
        /// <summary>
        /// Owns tmSave, which is created with this container in InitializeComponent, so Dispose
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private CheckedListBox lstVisibleStrategies;
        private Label lblVisibleStrategiesDiv;
        private Label lblVisibleStrategies;
        /// <summary>
        /// Debounce timer for the checklist: started on check changes, its Tick stops it and saves.
        /// The interval is 200 ms, set in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Timer tmSave;
        private NumericUpDown nudHighlightVirtualOrderQtyChangeTime;
        private Label lblHighlightVirtualOrderQtyChangeTimeSeconds;
        private Label lblHighlightVirtualOrderQtyChangeTime;
        private CheckBox chkHighlightVirtualOrderQtyChange;
        private Label lblRobotOrderListTitleLine;
        private Label lblHighlightType;
        private RadioButton rbtHighlightColumn;
        private RadioButton rbtHighlightFullRow;
        private System.Windows.Forms.Button btnClearAllVisible;
        private System.Windows.Forms.Button btnCheckAllVisible;
        private Label lblVirtualOrderListFontSize;
        private NumericUpDown nudVirtualOrderListFontSize;
        private Label lblRealOrderListFontSize;
        private NumericUpDown nudRealOrderListFontSize;
        private Label label14;
        private Label label15;
        private Label label16;
        private NumericUpDown nudVirtualOrderListRowHeight;
        private Label label17;
        private NumericUpDown nudRealOrderListRowHeight;
        private CheckBox chkOptimizedDataGridUpdate;
        private CheckBox chkUseOrderSideForeColor;
        private CheckBox chkUseOrderSideBackColor;
        private CheckBox chkUseOrderSideInSymbolColumn;
        private Label lblUseOrderSideInSymbolColumnSell;
        private Label label29;
        private Label lblOrderSideBuyColor;
        private Label lblOrderSideSellColor;
        private CheckBox chkShowVirtualOrderIdOnAllLines;
        private Label lblConfAveragePricePrecision;
        private NumericUpDown nudConfAveragePricePrecision;
        private CheckBox chkUseGainColorScale;
        private CheckBox chkHighlightVirtualOrderMarketCoefChange;
        private CheckBox chkHighlightVirtualOrderSelCoefChange;
        private Label lblHighlightVirtualOrderSelCoefChangeTime;
        private Label lblHighlightVirtualOrderSelCoefChangeTimeSeconds;
        private NumericUpDown nudHighlightVirtualOrderSelCoefChangeTime;
        private Label lblHighlightVirtualOrderMarketCoefChangeTime;
        private Label lblHighlightVirtualOrderMarketCoefChangeTimeSeconds;
        private NumericUpDown nudHighlightVirtualOrderMarketCoefChangeTime;
        private CheckBox chkHideVoForEachTab;
        private Label lblSendSlidingWindowSize;
        private NumericUpDown nudSendSlidingWindowSize;
        private Label lblRobotOrderListTitle;
        private Panel pnl;
        private CheckBox chkSelectRobotOrderAfterModify;
        private CheckBox chkSelectRobotOrderAfterCreate;
        private NumericUpDown nudImportSendSlidingVeCount;
        private Label lblImportSendSlidingVeCount;
        private NumericUpDown nudExecCoefPxPrecision;
        private Label lblExecCoefPxPrecision;
        private CheckBox chkPreventRealOrderManualChangeToFalse;
        private CheckBox chkAppendSpacesWhenCopyingGrid;
        private CheckBox chkShowOnlyLegsAssignedToSelectedParent;
        private CheckBox chkKeepPendingNewLineForNewRobotOrder;
        private NumericUpDown nudMaxPastStatusCount;
        private Label lblMaxPastStatusCount;
        private CheckBox chkAutoGroupCashAndCarry;
        private CheckBox chkUseLocalExecCoef;
        private Label lblUseOrderSideForeColorEvenItems;
        private Label label4;
        private Label lblDtgRowBackColor;
        private Label lblDtgAltRowBackColor;
        private Label label9;
        private CheckBox chkSimplifyStatusMsgForActiveRobotOrders;
        private CheckBox chkDisableToolTipAndDragDrops;
        private CheckBox chkDisableGridCustomTooltips;
        private CheckBox chkNewManualLeftOverAtCounteroffer;
        private CheckBox chkNewManualLeftOverAt2PercFromLast;
        private Label label1;
        private TableLayoutPanel tlp;
        private TableLayoutPanel tlpRobotOrderListTitle;
        private TableLayoutPanel tlpVisibleStrategies;
        private TableLayoutPanel tlpAutomaticNewManualOrdersTitle;
        private Label lblImportSendInitialSendSize;
        private NumericUpDown nudImportSendInitialSendSize;
        private CheckBox chkVoContextMenuDelay;
        private Label lblBasketImport;
        private TableLayoutPanel tlpBasketImport;
        private Label lblBasketImportLine;
        private CheckBox chkShowClientOnAllLines;
        private CheckBox chkShowValuesOnAllLines;
        private CheckBox chkShowTotalQtyInParentheses;
        private FlowLayoutPanel flpHistorySource;
        private RadioButton rbtHistorySourceNone;
        private RadioButton rbtHistorySourceHist;
        private RadioButton rbtHistorySourceDb;
        private Label label2;
        private CheckBox chkDisableLocalHistorySave;

        #region Construtores e métodos de instanciação
        public FrmConfigStrategies()
        {
            this.InitializeComponent();

            // Raised for the bulk load below. The handlers wired by InitializeComponent fire as
            // each value is assigned, and the guarded ones then skip their write-back.
            _selfUpdate = true;

            // Unguarded handlers, such as this checkbox's, write the value just read straight back
            // into Config.User, so the stored value ends up the same.
            chkHighlightVirtualOrderQtyChange.Checked = Config.User.HighlightVirtualOrderQtyChange;
            // NumericUpDown.Value throws ArgumentOutOfRangeException when the assigned value lies
            // outside the control's Minimum..Maximum, so a stored value out of range makes the
            // constructor fail.
            nudHighlightVirtualOrderQtyChangeTime.Value = (decimal)Config.User.HighlightVirtualOrderQtyChangeTime;

            chkHighlightVirtualOrderSelCoefChange.Checked = Config.User.HighlightVirtualOrderSelCoefChange;
            nudHighlightVirtualOrderSelCoefChangeTime.Value = (decimal)Config.User.HighlightVirtualOrderSelCoefChangeTime;

            chkHighlightVirtualOrderMarketCoefChange.Checked = Config.User.HighlightVirtualOrderMarketCoefChange;
            nudHighlightVirtualOrderMarketCoefChangeTime.Value = (decimal)Config.User.HighlightVirtualOrderMarketCoefChangeTime;

            // Goes through the Utils helper rather than a direct Value assignment, unlike the
            // other numeric fields.
            Utils.SetNudValueOrBlank(nudImportSendSlidingVeCount, (decimal)Config.User.ImportSendSlidingVeCount);
            
            chkPreventRealOrderManualChangeToFalse.Checked = Config.User.PreventRealOrderManualChangeToFalse;
            chkAppendSpacesWhenCopyingGrid.Checked = Config.User.AppendSpacesWhenCopyingGrid;
            chkShowOnlyLegsAssignedToSelectedParent.Checked = Config.User.ShowOnlyLegsAssignedToSelectedParent;
            chkUseLocalExecCoef.Checked = Config.User.UseLocalExecCoef;
            chkKeepPendingNewLineForNewRobotOrder.Checked = Config.User.KeepPendingNewLineForNewRobotOrder;
            nudMaxPastStatusCount.Value = (decimal)Config.User.MaxPastStatusCount;
            chkHideVoForEachTab.Checked = Config.User.HideVoForEachTab;

            chkShowClientOnAllLines.Checked = Config.User.ShowClientOnAllLines;
            chkShowValuesOnAllLines.Checked = Config.User.ShowValuesOnAllLines;
            chkShowTotalQtyInParentheses.Checked = Config.User.ShowTotalQtyInParentheses;
            chkDisableLocalHistorySave.Checked = Config.User.DisableLocalHistorySaving;

            // Exactly one of the two radio buttons ends up checked here, which fires its handler
            // and stores the matching FullRow value back.
            if (!Config.User.HighlightVirtualOrderQtyChangeFullRow)
            {
                rbtHighlightColumn.Checked = true;
            }
            else
            {
                rbtHighlightFullRow.Checked = true;
            }

            // Called explicitly because CheckedChanged only fires when Checked actually changes.
            // If a stored flag equals the checkbox's initial state, the dependent labels, numeric
            // boxes and radio buttons would otherwise keep their designer Enabled state. Passing
            // null is harmless because these handlers ignore their arguments.
            chkHighlightVirtualOrderQtyChange_CheckedChanged(null, null);
            chkHighlightVirtualOrderSelCoefChange_CheckedChanged(null, null);
            chkHighlightVirtualOrderMarketCoefChange_CheckedChanged(null, null);

            // Guarded numeric handlers skip their write-back here because _selfUpdate is still
            // true.
            nudVirtualOrderListFontSize.Value = (decimal)Config.User.VirtualOrderListFontSize;
            nudVirtualOrderListRowHeight.Value = (decimal)Config.User.VirtualOrderListRowHeight;
            nudRealOrderListFontSize.Value = (decimal)Config.User.RealOrderListFontSize;
            nudRealOrderListRowHeight.Value = (decimal)Config.User.RealOrderListRowHeight;
            nudConfAveragePricePrecision.Value = (decimal)Config.User.ConfAveragePricePrecision;
            nudExecCoefPxPrecision.Value = (decimal)Config.User.ExecCoefPxPrecision;
            // Int settings are assigned through the implicit int-to-decimal conversion, and the
            // same range rule applies: a stored 20000, for example, exceeds this box's Maximum of
            // 10000.
            nudSendSlidingWindowSize.Value = Config.User.ImportSendSlidingWindowSize;
            nudImportSendInitialSendSize.Value = Config.User.ImportSendInitialSendSize;

            chkOptimizedDataGridUpdate.Checked = Config.User.OptimizedDataGridUpdate;
            // Fore and back colour modes exclude each other. If both are stored true, loading the
            // back colour on the next line unchecks the fore colour through its handler, so the
            // form ends with fore false and back true, and that false is written to Config.User.
            chkUseOrderSideForeColor.Checked = Config.User.UseOrderSideForeColor;
            chkUseOrderSideBackColor.Checked = Config.User.UseOrderSideBackColor;
            chkUseOrderSideInSymbolColumn.Checked = Config.User.UseOrderSideInSymbolColumn;
            chkUseGainColorScale.Checked = Config.User.UseGainColorScale;
            chkSelectRobotOrderAfterCreate.Checked = Config.User.SelectRobotOrderAfterCreate;
            chkSelectRobotOrderAfterModify.Checked = Config.User.SelectRobotOrderAfterModify;
            chkShowVirtualOrderIdOnAllLines.Checked = Config.User.ShowVirtualOrderIdOnAllLines;
            chkAutoGroupCashAndCarry.Checked = Config.User.AutoGroupCashAndCarry;
            chkSimplifyStatusMsgForActiveRobotOrders.Checked = Config.User.SimplifyStatusMsgForRobotOrders;

            // Cleared only after all assignments, so any value set later, including in the Load
            // handler, is written back by guarded handlers too.
            _selfUpdate = false;
        }

        /// <summary>
        /// Registry that supplies the PermissionSet deciding which strategies the checklist offers.
        /// </summary>
        public IRegistry Context
        {
            get => _context;
            set
            {
                _context = value;

                // A null assignment is stored but leaves the checklist untouched.
                if (value == null)
                {
                    return;
                }

                // Fetched once and reused for every strategy in the loop.
                var perms = value.Get<PermissionSet>();

                var list = new List<DataItem<UiStrategy>>();
                // Walks every UiStrategy value and keeps those that pass three filters. A failure
                // on one value is logged, and only that value is skipped.
                foreach (UiStrategy strat in Enum.GetValues(typeof(UiStrategy)))
                {
                    try
                    {
                        // These values are excluded outright, whatever the permissions.
                        if (strat == UiStrategy.None || 
                            strat == UiStrategy.Unknown ||
                            strat == UiStrategy.IntradayAvg ||
                            strat == UiStrategy.SmartBookMarketMaker ||
                            strat == UiStrategy.SmartBookMarketMakerTwoLegs ||
                            strat == UiStrategy.SmartBookMarketMakerTwoIndepLegs)
                        {
                            continue;
                        }

                        // Of the multileg or cross strategies, only SpreadMultiLeg stays.
                        if (Utils.IsMultilegOrCross(strat) && strat != UiStrategy.SpreadMultiLeg)
                        {
                            continue;
                        }

                        // Shown only when the permission set grants the strategy for
                        // StrategyType.TraderRobot.
                        if (!perms.Has(strat, StrategyType.TraderRobot))
                        {
                            continue;
                        }

                        list.Add(
                            new DataItem<UiStrategy>(
                                strat,
                                Utils.GetStrategyName(strat)));
                    }
                    catch (Exception exc)
                    {
                        // Logged with the strategy value, and the loop continues with the next
                        // one.
                        Log.Exception("Error loading strategy list item {0}.", exc, strat);
                    }
                }

                // Sorted with DescriptionComparer over the names from Utils.GetStrategyName, so
                // the on-screen order does not follow the enum order.
                list.Sort(DataItem<UiStrategy>.DescriptionComparer);

                // Items are appended without clearing the list first, so each non-null assignment
                // adds another full set.
                foreach (var item in list)
                {
                    try
                    {
                        // Checked means visible: a strategy is ticked unless Config.User lists it
                        // as invisible.
                        bool isChecked = !Config.User.IsStrategyInvisible(item.Value);
                        lstVisibleStrategies.Items.Add(item, isChecked);
                    }
                    catch (Exception exc)
                    {
                        Log.Exception(
                            "Error loading strategy invisible item {0} / '{1}'.",
                            exc,
                            item.Value,
                            item.Description);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds a breadcrumb for the hide setting by joining four parts with " &gt; ". For
        /// example, a ConfigurationPath of "Settings" gives "Settings &gt; " followed by the
        /// algorithms title, the strategies title and the setting text. It is evaluated on each
        /// access and reads FrmMain.Instance, so that instance must exist.
        /// </summary>
        public static string HideVoForEachTabPath => FrmMain.Instance.ConfigurationPath +
            " > " + Properties.Resources.AlgorithmsMenuTitle +
            " > " + Properties.Resources.StrategiesMenuTitle +
            " > " + Properties.Resources.HideVoForEachTab;
        #region Eventos form

        /// <summary>
        /// Runs after the constructor, so _selfUpdate is already false here and guarded handlers
        /// write each loaded value back to Config.User.
        /// </summary>
        private void FrmConfigStrategies_Load(object sender, EventArgs e)
        {
            this.VScroll = true;

            // The swatch labels take the stored grid row colours, replacing the White and light
            // grey set in InitializeComponent.
            lblDtgRowBackColor.BackColor = Config.User.DtgRowBackColor;
            lblDtgAltRowBackColor.BackColor = Config.User.DtgAltRowBackColor;

            chkDisableToolTipAndDragDrops.Checked = Config.User.DisableToolTipAndDragDrops;
            chkDisableGridCustomTooltips.Checked = Config.User.DisableGridCustomTooltips;
            chkNewManualLeftOverAtCounteroffer.Checked = Config.User.NewManualLeftOverAtCounteroffer;
            chkNewManualLeftOverAt2PercFromLast.Checked = Config.User.NewManualLeftOverAt2PercFromLast;
            chkVoContextMenuDelay.Checked = Config.User.ContextMenuDelay;

            // Replaces the text applied from the form's resource file with the shared resource
            // strings.
            chkHideVoForEachTab.Text = Properties.Resources.HideVoForEachTab;
            chkNewManualLeftOverAt2PercFromLast.Text = Properties.Resources.NewManualLeftOverAt2PercFromLast;
            chkNewManualLeftOverAtCounteroffer.Text = Properties.Resources.NewManualLeftOverAtCounteroffer;

            // A HistorySource value other than these three leaves every history radio button
            // unchecked. Checking one fires its handler, which stores the same value back.
            switch (Config.User.HistorySource)
            {
                case HistorySources.None:
                    rbtHistorySourceNone.Checked = true;
                    break;
                case HistorySources.Hist:
                    rbtHistorySourceHist.Checked = true;
                    break;
                case HistorySources.Db:
                    rbtHistorySourceDb.Checked = true;
                    break;
            }
        }
        #endregion
        #region Eventos controles

        /// <summary>
        /// ItemCheck fires before the item's checked state is updated, so saving here would read
        /// the old state. Starting tmSave defers SaveItems until after the change lands. This is
        /// suppressed while _selfUpdate is set.
        /// </summary>
        private void lstVisibleStrategies_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            tmSave.Start();
        }

        /// <summary>
        /// Stopped first so that one burst of changes produces one save. Several clicks inside the
        /// 200 ms interval are all captured by that single SaveItems call.
        /// </summary>
        private void tmSave_Tick(object sender, EventArgs e)
        {
            tmSave.Stop();
            SaveItems();
        }

        /// <summary>
        /// Stores the flag and enables or disables the time box, its label and the column/full-row
        /// choice together, so those options are editable only while this highlight is on.
        /// </summary>
        private void chkHighlightVirtualOrderQtyChange_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.HighlightVirtualOrderQtyChange = chkHighlightVirtualOrderQtyChange.Checked;
            bool enabled = chkHighlightVirtualOrderQtyChange.Checked;
            lblHighlightVirtualOrderQtyChangeTime.Enabled = enabled;
            nudHighlightVirtualOrderQtyChangeTime.Enabled = enabled;
            lblHighlightType.Enabled = enabled;
            rbtHighlightColumn.Enabled = enabled;
            rbtHighlightFullRow.Enabled = enabled;
        }

        /// <summary>
        /// Stored as a double; the decimal box value converts directly, so 1.5 stays 1.5.
        /// </summary>
        private void nudHighlightVirtualOrderQtyChangeTime_ValueChanged(object sender, EventArgs e)
        {
            Config.User.HighlightVirtualOrderQtyChangeTime = (double)nudHighlightVirtualOrderQtyChangeTime.Value;
        }

        /// <summary>
        /// RadioButton.CheckedChanged fires on both check and uncheck, and this handler does not
        /// read Checked, so it stores false in both cases.
        /// </summary>
        private void rbtHighlightColumn_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.HighlightVirtualOrderQtyChangeFullRow = false;
        }

        /// <summary>
        /// Counterpart of the column handler; it stores true whenever it fires.
        /// </summary>
        private void rbtHighlightFullRow_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.HighlightVirtualOrderQtyChangeFullRow = true;
        }

        /// <summary>
        /// Same pattern as the quantity highlight, limited to its own label and time box.
        /// </summary>
        private void chkHighlightVirtualOrderSelCoefChange_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = chkHighlightVirtualOrderSelCoefChange.Checked;
            Config.User.HighlightVirtualOrderSelCoefChange = chkHighlightVirtualOrderSelCoefChange.Checked;

            lblHighlightVirtualOrderSelCoefChangeTime.Enabled = enabled;
            nudHighlightVirtualOrderSelCoefChangeTime.Enabled = enabled;
        }

        private void nudHighlightVirtualOrderSelCoefChangeTime_ValueChanged(object sender, EventArgs e)
        {
            Config.User.HighlightVirtualOrderSelCoefChangeTime = (double)nudHighlightVirtualOrderSelCoefChangeTime.Value;
        }

        private void chkHighlightVirtualOrderMarketCoefChange_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = chkHighlightVirtualOrderMarketCoefChange.Checked;
            Config.User.HighlightVirtualOrderMarketCoefChange = chkHighlightVirtualOrderMarketCoefChange.Checked;
            lblHighlightVirtualOrderMarketCoefChangeTime.Enabled = enabled;
            nudHighlightVirtualOrderMarketCoefChangeTime.Enabled = enabled;
        }

        private void nudHighlightVirtualOrderMarketCoefChangeTime_ValueChanged(object sender, EventArgs e)
        {
            Config.User.HighlightVirtualOrderMarketCoefChangeTime = (double)nudHighlightVirtualOrderMarketCoefChangeTime.Value;
        }

        private void btnCheckAllVisible_Click(object sender, EventArgs e)
        {
            SetAllVisibleStrategiesTo(true);
        }

        private void btnClearAllVisible_Click(object sender, EventArgs e)
        {
            SetAllVisibleStrategiesTo(false);
        }

        /// <summary>
        /// Sets _selfUpdate so that SetItemChecked on each row does not start the timer item by
        /// item, then starts it once. The save still happens on the tick after the loop. With an
        /// empty list the loop does nothing, and the tick stores an empty invisible list.
        /// </summary>
        private void SetAllVisibleStrategiesTo(bool value)
        {
            this._selfUpdate = true;
            for (int i = 0; i < lstVisibleStrategies.Items.Count; i++)
            {
                lstVisibleStrategies.SetItemChecked(i, value);
            }

            this._selfUpdate = false;
            tmSave.Start();
        }

        /// <summary>
        /// Cast to float for the font size. The box has two decimal places and a 0.5 step, so 9.5
        /// is stored as 9.5f.
        /// </summary>
        private void nudVirtualOrderListFontSize_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.VirtualOrderListFontSize = (float)nudVirtualOrderListFontSize.Value;
        }

        private void nudVirtualOrderListRowHeight_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            // The explicit int cast truncates any fractional part, so 18.7 becomes 18.
            Config.User.VirtualOrderListRowHeight = (int)nudVirtualOrderListRowHeight.Value;
        }

        private void nudRealOrderListFontSize_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.RealOrderListFontSize = (float)nudRealOrderListFontSize.Value;
        }

        private void nudRealOrderListRowHeight_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.RealOrderListRowHeight = (int)nudRealOrderListRowHeight.Value;
        }

        private void nudConfAveragePricePrecision_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.ConfAveragePricePrecision = (int)nudConfAveragePricePrecision.Value;
        }

        private void nudExecCoefPxPrecision_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.ExecCoefPxPrecision = (int)nudExecCoefPxPrecision.Value;
        }

        private void chkOptimizedDataGridUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.OptimizedDataGridUpdate = chkOptimizedDataGridUpdate.Checked;
        }

        /// <summary>
        /// Checking fore colour unchecks back colour, whose handler then stores false for it, and
        /// the swatches switch to the stored fore colours. Unchecking only stores false and leaves
        /// the swatches as they are, so both modes can be off.
        /// </summary>
        private void chkUseOrderSideForeColor_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.UseOrderSideForeColor = chkUseOrderSideForeColor.Checked;
            if (chkUseOrderSideForeColor.Checked)
            {
                chkUseOrderSideBackColor.Checked = false;
                lblOrderSideBuyColor.BackColor = Config.User.OrderSideBuyForeColor;
                lblOrderSideSellColor.BackColor = Config.User.OrderSideSellForeColor;
            }
        }

        /// <summary>
        /// Counterpart of the fore colour handler, for background colours.
        /// </summary>
        private void chkUseOrderSideBackColor_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.UseOrderSideBackColor = chkUseOrderSideBackColor.Checked;
            if (chkUseOrderSideBackColor.Checked)
            {
                chkUseOrderSideForeColor.Checked = false;
                lblOrderSideBuyColor.BackColor = Config.User.OrderSideBuyBackColor;
                lblOrderSideSellColor.BackColor = Config.User.OrderSideSellBackColor;
            }
        }

        private void chkUseOrderSideInSymbolColumn_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.UseOrderSideInSymbolColumn = chkUseOrderSideInSymbolColumn.Checked;
        }

        /// <summary>
        /// The new swatch colour is stored under whichever mode is checked, with fore colour taking
        /// precedence. With neither mode checked, the label shows the new colour but nothing is
        /// stored.
        /// </summary>
        private void lblOrderSideBuyColor_Click(object sender, EventArgs e)
        {
            if (Utils.ShowColorDialogAndAssignBackColor(lblOrderSideBuyColor))
            {
                if (chkUseOrderSideForeColor.Checked)
                {
                    Config.User.OrderSideBuyForeColor = lblOrderSideBuyColor.BackColor;
                    return;
                }

                if (chkUseOrderSideBackColor.Checked)
                {
                    Config.User.OrderSideBuyBackColor = lblOrderSideBuyColor.BackColor;
                }
            }
        }

        /// <summary>
        /// Same rule as the buy swatch, applied to the sell colours.
        /// </summary>
        private void lblOrderSideSellColor_Click(object sender, EventArgs e)
        {
            if (Utils.ShowColorDialogAndAssignBackColor(lblOrderSideSellColor))
            {
                if (chkUseOrderSideForeColor.Checked)
                {
                    Config.User.OrderSideSellForeColor = lblOrderSideSellColor.BackColor;
                    return;
                }

                if (chkUseOrderSideBackColor.Checked)
                {
                    Config.User.OrderSideSellBackColor = lblOrderSideSellColor.BackColor;
                }
            }
        }

        private void chkShowVirtualOrderIdOnAllLines_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.ShowVirtualOrderIdOnAllLines = chkShowVirtualOrderIdOnAllLines.Checked;
        }

        private void chkShowClientOnAllLines_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.ShowClientOnAllLines = chkShowClientOnAllLines.Checked;
        }

        private void chkShowValuesOnAllLines_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.ShowValuesOnAllLines = chkShowValuesOnAllLines.Checked;
        }

        /// <summary>
        /// Wired to chkShowTotalQtyInParentheses; it stores ShowTotalQtyInParentheses.
        /// </summary>
        private void chkShowOnlyExecutedQty_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.ShowTotalQtyInParentheses = chkShowTotalQtyInParentheses.Checked;
        }

        private void chkUseGainColorScale_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.UseGainColorScale = chkUseGainColorScale.Checked;
        }

        /// <summary>
        /// Wired to chkHideVoForEachTab.
        /// </summary>
        private void chkHideVoForAllTabs_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.HideVoForEachTab = chkHideVoForEachTab.Checked;
        }

        /// <summary>
        /// Bounded by the box's Maximum of 10000, set in InitializeComponent.
        /// </summary>
        private void nudSendSlidingWindowSize_ValueChanged(object sender, EventArgs e)
        {
            Config.User.ImportSendSlidingWindowSize = (int)nudSendSlidingWindowSize.Value;
        }

        private void nudImportSendInitialSendSize_ValueChanged(object sender, EventArgs e)
        {
            Config.User.ImportSendInitialSendSize = (int)nudImportSendInitialSendSize.Value;
        }

        private void chkSelectRobotOrderAfterCreate_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.SelectRobotOrderAfterCreate = chkSelectRobotOrderAfterCreate.Checked;
        }
        
        private void chkSelectRobotOrderAfterModify_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.SelectRobotOrderAfterModify = chkSelectRobotOrderAfterModify.Checked;
        }

        /// <summary>
        /// The box allows at most 6.
        /// </summary>
        private void nudImportSendSlidingVeCount_ValueChanged(object sender, EventArgs e)
        {
            Config.User.ImportSendSlidingVeCount = (int)nudImportSendSlidingVeCount.Value;
        }

        private void chkPreventRealOrderManualChangeToFalse_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.PreventRealOrderManualChangeToFalse = chkPreventRealOrderManualChangeToFalse.Checked;
        }

        private void chkAppendSpacesWhenCopyingGrid_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.AppendSpacesWhenCopyingGrid = chkAppendSpacesWhenCopyingGrid.Checked;
        }

        private void chkShowOnlyLegsAssignedToSelectedParent_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.ShowOnlyLegsAssignedToSelectedParent = chkShowOnlyLegsAssignedToSelectedParent.Checked;
        }

        private void chkUseLocalExecCoef_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.UseLocalExecCoef = chkUseLocalExecCoef.Checked;
        }

        private void chkKeepPendingNewLineForNewRobotOrder_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            Config.User.KeepPendingNewLineForNewRobotOrder = chkKeepPendingNewLineForNewRobotOrder.Checked;
        }

        /// <summary>
        /// The box allows up to 100000.
        /// </summary>
        private void nudMaxPastStatusCount_ValueChanged(object sender, EventArgs e)
        {
            Config.User.MaxPastStatusCount = (int)nudMaxPastStatusCount.Value;
        }

        private void chkAutoGroupCashAndCarry_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.AutoGroupCashAndCarry = chkAutoGroupCashAndCarry.Checked;
        }

        /// <summary>
        /// Only a true result from the colour dialog helper updates the stored row colour.
        /// </summary>
        private void lblDtgRowBackColor_Click(object sender, EventArgs e)
        {
            if (Utils.ShowColorDialogAndAssignBackColor(lblDtgRowBackColor))
            {
                Config.User.DtgRowBackColor = lblDtgRowBackColor.BackColor;
            }
        }

        private void lblDtgAltRowBackColor_Click(object sender, EventArgs e)
        {
            if (Utils.ShowColorDialogAndAssignBackColor(lblDtgAltRowBackColor))
            {
                Config.User.DtgAltRowBackColor = lblDtgAltRowBackColor.BackColor;
            }
        }

        private void chkSimplifyStatusMsgForActiveRobotOrders_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.SimplifyStatusMsgForRobotOrders = chkSimplifyStatusMsgForActiveRobotOrders.Checked;
        }
        
        /// <summary>
        /// Tests the flag with == false instead of returning early, which has the same effect as
        /// the other guarded handlers.
        /// </summary>
        private void chkDisableToolTipAndDragDrops_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate == false)
            {
                Config.User.DisableToolTipAndDragDrops = chkDisableToolTipAndDragDrops.Checked;
            }
        }

        private void chkDisableGridCustomTooltips_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate == false)
            {
                Config.User.DisableGridCustomTooltips = chkDisableGridCustomTooltips.Checked;
            }
        }

        private void chkNewManualLeftOverAtCounteroffer_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate == false)
            {
                Config.User.NewManualLeftOverAtCounteroffer = chkNewManualLeftOverAtCounteroffer.Checked;
            }
        }

        private void chkNewManualLeftOverAt2PercFromLast_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate == false)
            {
                Config.User.NewManualLeftOverAt2PercFromLast = chkNewManualLeftOverAt2PercFromLast.Checked;
            }
        }

        private void chkVoContextMenuDelay_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate == false)
            {
                Config.User.ContextMenuDelay = chkVoContextMenuDelay.Checked;
            }
        }

        /// <summary>
        /// Keeps the inner table 20 pixels narrower than the panel's client area; a 400-pixel
        /// client width, for example, gives a 380-pixel table.
        /// </summary>
        private void pnl_Resize(object sender, EventArgs e)
        {
            tlp.Width = this.pnl.ClientSize.Width - 20;
        }

        /// <summary>
        /// Like the highlight radios, these fire on both check and uncheck and store their own
        /// value without reading Checked.
        /// </summary>
        private void rbtHistorySourceNone_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.HistorySource = HistorySources.None;
        }

        private void rbtHistorySourceHist_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.HistorySource = HistorySources.Hist;
        }

        private void rbtHistorySourceDb_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.HistorySource = HistorySources.Db;
        }

        private void chkDisableLocalHistorySave_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.DisableLocalHistorySaving = chkDisableLocalHistorySave.Checked;
        }
        #endregion

        /// <summary>
        /// Rebuilds the whole invisible list from the checklist by collecting every unchecked
        /// item's value, and the result replaces Config.User.InvisibleStrategies. For example,
        /// items A (checked), B and C (unchecked) give [B, C], while all checked gives an empty
        /// list. Strategies filtered out in Context are never in the checklist, so they never
        /// appear in the saved list.
        /// </summary>
        private void SaveItems()
        {
            var items = new List<UiStrategy>();
            for (int i = 0; i < lstVisibleStrategies.Items.Count; i++)
            {
                // The cast holds because the Context setter adds only DataItem<UiStrategy>
                // objects.
                var item = (DataItem<UiStrategy>)lstVisibleStrategies.Items[i];
                var selected = lstVisibleStrategies.GetItemChecked(i);
                bool hide = !selected;
                if (hide)
                {
                    items.Add(item.Value);
                }
            }

            Config.User.InvisibleStrategies = items;
        }

        /// <summary>
        /// Disposes the designer container, which owns tmSave, before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, places each in tlp's grid by column and row, and wires all change
        /// handlers, so it must run before the constructor assigns any value. The numeric boxes sit
        /// between BeginInit and EndInit so their range and value can be applied in any order.
        /// Layout stays suspended until all children are added. The font-size boxes get a 0.5
        /// increment with two decimal places.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmConfigStrategies));
            this.lstVisibleStrategies = new CheckedListBox();
            this.lblVisibleStrategiesDiv = new Label();
            this.lblVisibleStrategies = new Label();
            this.tmSave = new System.Windows.Forms.Timer(components);
            this.nudHighlightVirtualOrderQtyChangeTime = new NumericUpDown();
            this.lblHighlightVirtualOrderQtyChangeTimeSeconds = new Label();
            this.lblHighlightVirtualOrderQtyChangeTime = new Label();
            this.chkHighlightVirtualOrderQtyChange = new CheckBox();
            this.lblRobotOrderListTitleLine = new Label();
            this.lblHighlightType = new Label();
            this.rbtHighlightColumn = new RadioButton();
            this.rbtHighlightFullRow = new RadioButton();
            this.btnClearAllVisible = new System.Windows.Forms.Button();
            this.btnCheckAllVisible = new System.Windows.Forms.Button();
            this.lblVirtualOrderListFontSize = new Label();
            this.nudVirtualOrderListFontSize = new NumericUpDown();
            this.lblRealOrderListFontSize = new Label();
            this.nudRealOrderListFontSize = new NumericUpDown();
            this.label14 = new Label();
            this.label15 = new Label();
            this.label16 = new Label();
            this.nudVirtualOrderListRowHeight = new NumericUpDown();
            this.label17 = new Label();
            this.nudRealOrderListRowHeight = new NumericUpDown();
            this.chkOptimizedDataGridUpdate = new CheckBox();
            this.chkUseOrderSideForeColor = new CheckBox();
            this.chkUseOrderSideBackColor = new CheckBox();
            this.chkUseOrderSideInSymbolColumn = new CheckBox();
            this.lblUseOrderSideInSymbolColumnSell = new Label();
            this.label29 = new Label();
            this.lblOrderSideBuyColor = new Label();
            this.lblOrderSideSellColor = new Label();
            this.chkShowVirtualOrderIdOnAllLines = new CheckBox();
            this.lblConfAveragePricePrecision = new Label();
            this.nudConfAveragePricePrecision = new NumericUpDown();
            this.chkUseGainColorScale = new CheckBox();
            this.chkHighlightVirtualOrderMarketCoefChange = new CheckBox();
            this.chkHighlightVirtualOrderSelCoefChange = new CheckBox();
            this.lblHighlightVirtualOrderSelCoefChangeTime = new Label();
            this.lblHighlightVirtualOrderSelCoefChangeTimeSeconds = new Label();
            this.nudHighlightVirtualOrderSelCoefChangeTime = new NumericUpDown();
            this.lblHighlightVirtualOrderMarketCoefChangeTime = new Label();
            this.lblHighlightVirtualOrderMarketCoefChangeTimeSeconds = new Label();
            this.nudHighlightVirtualOrderMarketCoefChangeTime = new NumericUpDown();
            this.chkHideVoForEachTab = new CheckBox();
            this.lblSendSlidingWindowSize = new Label();
            this.nudSendSlidingWindowSize = new NumericUpDown();
            this.lblRobotOrderListTitle = new Label();
            this.pnl = new Panel();
            this.tlp = new TableLayoutPanel();
            this.chkShowTotalQtyInParentheses = new CheckBox();
            this.chkShowValuesOnAllLines = new CheckBox();
            this.chkShowClientOnAllLines = new CheckBox();
            this.tlpVisibleStrategies = new TableLayoutPanel();
            this.flpHistorySource = new FlowLayoutPanel();
            this.rbtHistorySourceDb = new RadioButton();
            this.rbtHistorySourceHist = new RadioButton();
            this.rbtHistorySourceNone = new RadioButton();
            this.tlpAutomaticNewManualOrdersTitle = new TableLayoutPanel();
            this.label1 = new Label();
            this.chkNewManualLeftOverAtCounteroffer = new CheckBox();
            this.chkNewManualLeftOverAt2PercFromLast = new CheckBox();
            this.chkDisableGridCustomTooltips = new CheckBox();
            this.chkDisableToolTipAndDragDrops = new CheckBox();
            this.chkSimplifyStatusMsgForActiveRobotOrders = new CheckBox();
            this.chkShowOnlyLegsAssignedToSelectedParent = new CheckBox();
            this.chkUseLocalExecCoef = new CheckBox();
            this.chkAppendSpacesWhenCopyingGrid = new CheckBox();
            this.tlpRobotOrderListTitle = new TableLayoutPanel();
            this.lblDtgAltRowBackColor = new Label();
            this.chkAutoGroupCashAndCarry = new CheckBox();
            this.lblUseOrderSideForeColorEvenItems = new Label();
            this.chkPreventRealOrderManualChangeToFalse = new CheckBox();
            this.chkSelectRobotOrderAfterModify = new CheckBox();
            this.chkSelectRobotOrderAfterCreate = new CheckBox();
            this.lblMaxPastStatusCount = new Label();
            this.lblExecCoefPxPrecision = new Label();
            this.nudExecCoefPxPrecision = new NumericUpDown();
            this.nudMaxPastStatusCount = new NumericUpDown();
            this.chkKeepPendingNewLineForNewRobotOrder = new CheckBox();
            this.lblDtgRowBackColor = new Label();
            this.label4 = new Label();
            this.chkVoContextMenuDelay = new CheckBox();
            this.lblImportSendInitialSendSize = new Label();
            this.nudImportSendInitialSendSize = new NumericUpDown();
            this.lblImportSendSlidingVeCount = new Label();
            this.nudImportSendSlidingVeCount = new NumericUpDown();
            this.tlpBasketImport = new TableLayoutPanel();
            this.lblBasketImport = new Label();
            this.lblBasketImportLine = new Label();
            this.label2 = new Label();
            this.chkDisableLocalHistorySave = new CheckBox();
            this.label9 = new Label();
            ((ISupportInitialize)(this.nudHighlightVirtualOrderQtyChangeTime)).BeginInit();
            ((ISupportInitialize)(this.nudVirtualOrderListFontSize)).BeginInit();
            ((ISupportInitialize)(this.nudRealOrderListFontSize)).BeginInit();
            ((ISupportInitialize)(this.nudVirtualOrderListRowHeight)).BeginInit();
            ((ISupportInitialize)(this.nudRealOrderListRowHeight)).BeginInit();
            ((ISupportInitialize)(this.nudConfAveragePricePrecision)).BeginInit();
            ((ISupportInitialize)(this.nudHighlightVirtualOrderSelCoefChangeTime)).BeginInit();
            ((ISupportInitialize)(this.nudHighlightVirtualOrderMarketCoefChangeTime)).BeginInit();
            ((ISupportInitialize)(this.nudSendSlidingWindowSize)).BeginInit();
            this.pnl.SuspendLayout();
            this.tlp.SuspendLayout();
            this.tlpVisibleStrategies.SuspendLayout();
            this.flpHistorySource.SuspendLayout();
            this.tlpAutomaticNewManualOrdersTitle.SuspendLayout();
            this.tlpRobotOrderListTitle.SuspendLayout();
            ((ISupportInitialize)(this.nudExecCoefPxPrecision)).BeginInit();
            ((ISupportInitialize)(this.nudMaxPastStatusCount)).BeginInit();
            ((ISupportInitialize)(this.nudImportSendInitialSendSize)).BeginInit();
            ((ISupportInitialize)(this.nudImportSendSlidingVeCount)).BeginInit();
            this.tlpBasketImport.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstVisibleStrategies
            // 
            resources.ApplyResources(this.lstVisibleStrategies, "lstVisibleStrategies");
            this.lstVisibleStrategies.CheckOnClick = true;
            this.tlp.SetColumnSpan(this.lstVisibleStrategies, 5);
            this.lstVisibleStrategies.FormattingEnabled = true;
            this.lstVisibleStrategies.Name = "lstVisibleStrategies";
            this.lstVisibleStrategies.ItemCheck += new ItemCheckEventHandler(this.lstVisibleStrategies_ItemCheck);
            // 
            // lblVisibleStrategiesDiv
            // 
            resources.ApplyResources(this.lblVisibleStrategiesDiv, "lblVisibleStrategiesDiv");
            this.lblVisibleStrategiesDiv.BackColor = System.Drawing.Color.Silver;
            this.lblVisibleStrategiesDiv.Name = "lblVisibleStrategiesDiv";
            // 
            // lblVisibleStrategies
            // 
            resources.ApplyResources(this.lblVisibleStrategies, "lblVisibleStrategies");
            this.lblVisibleStrategies.Name = "lblVisibleStrategies";
            // 
            // tmSave
            // 
            this.tmSave.Interval = 200;
            this.tmSave.Tick += new EventHandler(this.tmSave_Tick);
            // 
            // nudHighlightVirtualOrderQtyChangeTime
            // 
            resources.ApplyResources(this.nudHighlightVirtualOrderQtyChangeTime, "nudHighlightVirtualOrderQtyChangeTime");
            this.tlp.SetColumnSpan(this.nudHighlightVirtualOrderQtyChangeTime, 2);
            this.nudHighlightVirtualOrderQtyChangeTime.Name = "nudHighlightVirtualOrderQtyChangeTime";
            this.nudHighlightVirtualOrderQtyChangeTime.ValueChanged += new EventHandler(this.nudHighlightVirtualOrderQtyChangeTime_ValueChanged);
            // 
            // lblHighlightVirtualOrderQtyChangeTimeSeconds
            // 
            resources.ApplyResources(this.lblHighlightVirtualOrderQtyChangeTimeSeconds, "lblHighlightVirtualOrderQtyChangeTimeSeconds");
            this.lblHighlightVirtualOrderQtyChangeTimeSeconds.Name = "lblHighlightVirtualOrderQtyChangeTimeSeconds";
            // 
            // lblHighlightVirtualOrderQtyChangeTime
            // 
            this.lblHighlightVirtualOrderQtyChangeTime.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.lblHighlightVirtualOrderQtyChangeTime, 4);
            resources.ApplyResources(this.lblHighlightVirtualOrderQtyChangeTime, "lblHighlightVirtualOrderQtyChangeTime");
            this.lblHighlightVirtualOrderQtyChangeTime.Name = "lblHighlightVirtualOrderQtyChangeTime";
            // 
            // chkHighlightVirtualOrderQtyChange
            // 
            resources.ApplyResources(this.chkHighlightVirtualOrderQtyChange, "chkHighlightVirtualOrderQtyChange");
            this.tlp.SetColumnSpan(this.chkHighlightVirtualOrderQtyChange, 8);
            this.chkHighlightVirtualOrderQtyChange.Name = "chkHighlightVirtualOrderQtyChange";
            this.chkHighlightVirtualOrderQtyChange.UseVisualStyleBackColor = true;
            this.chkHighlightVirtualOrderQtyChange.CheckedChanged += new EventHandler(this.chkHighlightVirtualOrderQtyChange_CheckedChanged);
            // 
            // lblRobotOrderListTitleLine
            // 
            this.lblRobotOrderListTitleLine.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.lblRobotOrderListTitleLine, "lblRobotOrderListTitleLine");
            this.lblRobotOrderListTitleLine.Name = "lblRobotOrderListTitleLine";
            // 
            // lblHighlightType
            // 
            this.lblHighlightType.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.lblHighlightType, 2);
            resources.ApplyResources(this.lblHighlightType, "lblHighlightType");
            this.lblHighlightType.Name = "lblHighlightType";
            // 
            // rbtHighlightColumn
            // 
            resources.ApplyResources(this.rbtHighlightColumn, "rbtHighlightColumn");
            this.tlp.SetColumnSpan(this.rbtHighlightColumn, 2);
            this.rbtHighlightColumn.Name = "rbtHighlightColumn";
            this.rbtHighlightColumn.TabStop = true;
            this.rbtHighlightColumn.UseVisualStyleBackColor = true;
            this.rbtHighlightColumn.CheckedChanged += new EventHandler(this.rbtHighlightColumn_CheckedChanged);
            // 
            // rbtHighlightFullRow
            // 
            resources.ApplyResources(this.rbtHighlightFullRow, "rbtHighlightFullRow");
            this.tlp.SetColumnSpan(this.rbtHighlightFullRow, 2);
            this.rbtHighlightFullRow.Name = "rbtHighlightFullRow";
            this.rbtHighlightFullRow.TabStop = true;
            this.rbtHighlightFullRow.UseVisualStyleBackColor = true;
            this.rbtHighlightFullRow.CheckedChanged += new EventHandler(this.rbtHighlightFullRow_CheckedChanged);
            // 
            // btnClearAllVisible
            // 
            this.tlp.SetColumnSpan(this.btnClearAllVisible, 2);
            resources.ApplyResources(this.btnClearAllVisible, "btnClearAllVisible");
            this.btnClearAllVisible.Image = LorraLin.Interface.Core.Properties.Resources.close;
            this.btnClearAllVisible.Name = "btnClearAllVisible";
            this.btnClearAllVisible.UseVisualStyleBackColor = true;
            this.btnClearAllVisible.Click += new EventHandler(this.btnClearAllVisible_Click);
            // 
            // btnCheckAllVisible
            // 
            resources.ApplyResources(this.btnCheckAllVisible, "btnCheckAllVisible");
            this.tlp.SetColumnSpan(this.btnCheckAllVisible, 2);
            this.btnCheckAllVisible.Image = LorraLin.Interface.Core.Properties.Resources.select_all;
            this.btnCheckAllVisible.Name = "btnCheckAllVisible";
            this.btnCheckAllVisible.UseVisualStyleBackColor = true;
            this.btnCheckAllVisible.Click += new EventHandler(this.btnCheckAllVisible_Click);
            // 
            // lblVirtualOrderListFontSize
            // 
            resources.ApplyResources(this.lblVirtualOrderListFontSize, "lblVirtualOrderListFontSize");
            this.tlp.SetColumnSpan(this.lblVirtualOrderListFontSize, 5);
            this.lblVirtualOrderListFontSize.Name = "lblVirtualOrderListFontSize";
            // 
            // nudVirtualOrderListFontSize
            // 
            this.tlp.SetColumnSpan(this.nudVirtualOrderListFontSize, 2);
            this.nudVirtualOrderListFontSize.DecimalPlaces = 2;
            resources.ApplyResources(this.nudVirtualOrderListFontSize, "nudVirtualOrderListFontSize");
            this.nudVirtualOrderListFontSize.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.nudVirtualOrderListFontSize.Name = "nudVirtualOrderListFontSize";
            this.nudVirtualOrderListFontSize.ValueChanged += new EventHandler(this.nudVirtualOrderListFontSize_ValueChanged);
            // 
            // lblRealOrderListFontSize
            // 
            resources.ApplyResources(this.lblRealOrderListFontSize, "lblRealOrderListFontSize");
            this.tlp.SetColumnSpan(this.lblRealOrderListFontSize, 4);
            this.lblRealOrderListFontSize.Name = "lblRealOrderListFontSize";
            // 
            // nudRealOrderListFontSize
            // 
            this.tlp.SetColumnSpan(this.nudRealOrderListFontSize, 2);
            this.nudRealOrderListFontSize.DecimalPlaces = 2;
            this.nudRealOrderListFontSize.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            resources.ApplyResources(this.nudRealOrderListFontSize, "nudRealOrderListFontSize");
            this.nudRealOrderListFontSize.Name = "nudRealOrderListFontSize";
            this.nudRealOrderListFontSize.ValueChanged += new EventHandler(this.nudRealOrderListFontSize_ValueChanged);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.tlp.SetColumnSpan(this.label14, 8);
            this.label14.Name = "label14";
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.tlp.SetColumnSpan(this.label16, 5);
            this.label16.Name = "label16";
            // 
            // nudVirtualOrderListRowHeight
            // 
            this.tlp.SetColumnSpan(this.nudVirtualOrderListRowHeight, 2);
            resources.ApplyResources(this.nudVirtualOrderListRowHeight, "nudVirtualOrderListRowHeight");
            this.nudVirtualOrderListRowHeight.Name = "nudVirtualOrderListRowHeight";
            this.nudVirtualOrderListRowHeight.ValueChanged += new EventHandler(this.nudVirtualOrderListRowHeight_ValueChanged);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.tlp.SetColumnSpan(this.label17, 4);
            this.label17.Name = "label17";
            // 
            // nudRealOrderListRowHeight
            // 
            this.tlp.SetColumnSpan(this.nudRealOrderListRowHeight, 2);
            resources.ApplyResources(this.nudRealOrderListRowHeight, "nudRealOrderListRowHeight");
            this.nudRealOrderListRowHeight.Name = "nudRealOrderListRowHeight";
            this.nudRealOrderListRowHeight.ValueChanged += new EventHandler(this.nudRealOrderListRowHeight_ValueChanged);
            // 
            // chkOptimizedDataGridUpdate
            // 
            resources.ApplyResources(this.chkOptimizedDataGridUpdate, "chkOptimizedDataGridUpdate");
            this.tlp.SetColumnSpan(this.chkOptimizedDataGridUpdate, 8);
            this.chkOptimizedDataGridUpdate.Name = "chkOptimizedDataGridUpdate";
            this.chkOptimizedDataGridUpdate.UseVisualStyleBackColor = true;
            this.chkOptimizedDataGridUpdate.CheckedChanged += new EventHandler(this.chkOptimizedDataGridUpdate_CheckedChanged);
            // 
            // chkUseOrderSideForeColor
            // 
            resources.ApplyResources(this.chkUseOrderSideForeColor, "chkUseOrderSideForeColor");
            this.chkUseOrderSideForeColor.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.chkUseOrderSideForeColor, 3);
            this.chkUseOrderSideForeColor.Name = "chkUseOrderSideForeColor";
            this.chkUseOrderSideForeColor.UseVisualStyleBackColor = true;
            this.chkUseOrderSideForeColor.CheckedChanged += new EventHandler(this.chkUseOrderSideForeColor_CheckedChanged);
            // 
            // chkUseOrderSideBackColor
            // 
            resources.ApplyResources(this.chkUseOrderSideBackColor, "chkUseOrderSideBackColor");
            this.chkUseOrderSideBackColor.Name = "chkUseOrderSideBackColor";
            this.chkUseOrderSideBackColor.UseVisualStyleBackColor = true;
            this.chkUseOrderSideBackColor.CheckedChanged += new EventHandler(this.chkUseOrderSideBackColor_CheckedChanged);
            // 
            // chkUseOrderSideInSymbolColumn
            // 
            resources.ApplyResources(this.chkUseOrderSideInSymbolColumn, "chkUseOrderSideInSymbolColumn");
            this.chkUseOrderSideInSymbolColumn.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.chkUseOrderSideInSymbolColumn, 3);
            this.chkUseOrderSideInSymbolColumn.Name = "chkUseOrderSideInSymbolColumn";
            this.chkUseOrderSideInSymbolColumn.UseVisualStyleBackColor = true;
            this.chkUseOrderSideInSymbolColumn.CheckedChanged += new EventHandler(this.chkUseOrderSideInSymbolColumn_CheckedChanged);
            // 
            // lblUseOrderSideInSymbolColumnSell
            // 
            resources.ApplyResources(this.lblUseOrderSideInSymbolColumnSell, "lblUseOrderSideInSymbolColumnSell");
            this.lblUseOrderSideInSymbolColumnSell.Name = "lblUseOrderSideInSymbolColumnSell";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // lblOrderSideBuyColor
            // 
            resources.ApplyResources(this.lblOrderSideBuyColor, "lblOrderSideBuyColor");
            this.lblOrderSideBuyColor.BackColor = System.Drawing.Color.RoyalBlue;
            this.lblOrderSideBuyColor.BorderStyle = BorderStyle.FixedSingle;
            this.lblOrderSideBuyColor.Name = "lblOrderSideBuyColor";
            this.lblOrderSideBuyColor.Click += new EventHandler(this.lblOrderSideBuyColor_Click);
            // 
            // lblOrderSideSellColor
            // 
            resources.ApplyResources(this.lblOrderSideSellColor, "lblOrderSideSellColor");
            this.lblOrderSideSellColor.BackColor = System.Drawing.Color.Firebrick;
            this.lblOrderSideSellColor.BorderStyle = BorderStyle.FixedSingle;
            this.lblOrderSideSellColor.Name = "lblOrderSideSellColor";
            this.lblOrderSideSellColor.Click += new EventHandler(this.lblOrderSideSellColor_Click);
            // 
            // chkShowVirtualOrderIdOnAllLines
            // 
            resources.ApplyResources(this.chkShowVirtualOrderIdOnAllLines, "chkShowVirtualOrderIdOnAllLines");
            this.tlp.SetColumnSpan(this.chkShowVirtualOrderIdOnAllLines, 8);
            this.chkShowVirtualOrderIdOnAllLines.Name = "chkShowVirtualOrderIdOnAllLines";
            this.chkShowVirtualOrderIdOnAllLines.UseVisualStyleBackColor = true;
            this.chkShowVirtualOrderIdOnAllLines.CheckedChanged += new EventHandler(this.chkShowVirtualOrderIdOnAllLines_CheckedChanged);
            // 
            // lblConfAveragePricePrecision
            // 
            resources.ApplyResources(this.lblConfAveragePricePrecision, "lblConfAveragePricePrecision");
            this.tlp.SetColumnSpan(this.lblConfAveragePricePrecision, 5);
            this.lblConfAveragePricePrecision.Name = "lblConfAveragePricePrecision";
            // 
            // nudConfAveragePricePrecision
            // 
            this.tlp.SetColumnSpan(this.nudConfAveragePricePrecision, 2);
            resources.ApplyResources(this.nudConfAveragePricePrecision, "nudConfAveragePricePrecision");
            this.nudConfAveragePricePrecision.Name = "nudConfAveragePricePrecision";
            this.nudConfAveragePricePrecision.ValueChanged += new EventHandler(this.nudConfAveragePricePrecision_ValueChanged);
            // 
            // chkUseGainColorScale
            // 
            resources.ApplyResources(this.chkUseGainColorScale, "chkUseGainColorScale");
            this.tlp.SetColumnSpan(this.chkUseGainColorScale, 7);
            this.chkUseGainColorScale.Name = "chkUseGainColorScale";
            this.chkUseGainColorScale.UseVisualStyleBackColor = true;
            this.chkUseGainColorScale.CheckedChanged += new EventHandler(this.chkUseGainColorScale_CheckedChanged);
            // 
            // chkHighlightVirtualOrderMarketCoefChange
            // 
            resources.ApplyResources(this.chkHighlightVirtualOrderMarketCoefChange, "chkHighlightVirtualOrderMarketCoefChange");
            this.tlp.SetColumnSpan(this.chkHighlightVirtualOrderMarketCoefChange, 8);
            this.chkHighlightVirtualOrderMarketCoefChange.Name = "chkHighlightVirtualOrderMarketCoefChange";
            this.chkHighlightVirtualOrderMarketCoefChange.UseVisualStyleBackColor = true;
            this.chkHighlightVirtualOrderMarketCoefChange.CheckedChanged += new EventHandler(this.chkHighlightVirtualOrderMarketCoefChange_CheckedChanged);
            // 
            // chkHighlightVirtualOrderSelCoefChange
            // 
            resources.ApplyResources(this.chkHighlightVirtualOrderSelCoefChange, "chkHighlightVirtualOrderSelCoefChange");
            this.tlp.SetColumnSpan(this.chkHighlightVirtualOrderSelCoefChange, 8);
            this.chkHighlightVirtualOrderSelCoefChange.Name = "chkHighlightVirtualOrderSelCoefChange";
            this.chkHighlightVirtualOrderSelCoefChange.UseVisualStyleBackColor = true;
            this.chkHighlightVirtualOrderSelCoefChange.CheckedChanged += new EventHandler(this.chkHighlightVirtualOrderSelCoefChange_CheckedChanged);
            // 
            // lblHighlightVirtualOrderSelCoefChangeTime
            // 
            this.lblHighlightVirtualOrderSelCoefChangeTime.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.lblHighlightVirtualOrderSelCoefChangeTime, 3);
            resources.ApplyResources(this.lblHighlightVirtualOrderSelCoefChangeTime, "lblHighlightVirtualOrderSelCoefChangeTime");
            this.lblHighlightVirtualOrderSelCoefChangeTime.Name = "lblHighlightVirtualOrderSelCoefChangeTime";
            // 
            // lblHighlightVirtualOrderSelCoefChangeTimeSeconds
            // 
            resources.ApplyResources(this.lblHighlightVirtualOrderSelCoefChangeTimeSeconds, "lblHighlightVirtualOrderSelCoefChangeTimeSeconds");
            this.lblHighlightVirtualOrderSelCoefChangeTimeSeconds.Name = "lblHighlightVirtualOrderSelCoefChangeTimeSeconds";
            // 
            // nudHighlightVirtualOrderSelCoefChangeTime
            // 
            this.tlp.SetColumnSpan(this.nudHighlightVirtualOrderSelCoefChangeTime, 2);
            this.nudHighlightVirtualOrderSelCoefChangeTime.DecimalPlaces = 1;
            resources.ApplyResources(this.nudHighlightVirtualOrderSelCoefChangeTime, "nudHighlightVirtualOrderSelCoefChangeTime");
            this.nudHighlightVirtualOrderSelCoefChangeTime.Name = "nudHighlightVirtualOrderSelCoefChangeTime";
            this.nudHighlightVirtualOrderSelCoefChangeTime.ValueChanged += new EventHandler(this.nudHighlightVirtualOrderSelCoefChangeTime_ValueChanged);
            // 
            // lblHighlightVirtualOrderMarketCoefChangeTime
            // 
            this.lblHighlightVirtualOrderMarketCoefChangeTime.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.lblHighlightVirtualOrderMarketCoefChangeTime, 3);
            resources.ApplyResources(this.lblHighlightVirtualOrderMarketCoefChangeTime, "lblHighlightVirtualOrderMarketCoefChangeTime");
            this.lblHighlightVirtualOrderMarketCoefChangeTime.Name = "lblHighlightVirtualOrderMarketCoefChangeTime";
            // 
            // lblHighlightVirtualOrderMarketCoefChangeTimeSeconds
            // 
            resources.ApplyResources(this.lblHighlightVirtualOrderMarketCoefChangeTimeSeconds, "lblHighlightVirtualOrderMarketCoefChangeTimeSeconds");
            this.lblHighlightVirtualOrderMarketCoefChangeTimeSeconds.Name = "lblHighlightVirtualOrderMarketCoefChangeTimeSeconds";
            // 
            // nudHighlightVirtualOrderMarketCoefChangeTime
            // 
            this.tlp.SetColumnSpan(this.nudHighlightVirtualOrderMarketCoefChangeTime, 2);
            this.nudHighlightVirtualOrderMarketCoefChangeTime.DecimalPlaces = 1;
            resources.ApplyResources(this.nudHighlightVirtualOrderMarketCoefChangeTime, "nudHighlightVirtualOrderMarketCoefChangeTime");
            this.nudHighlightVirtualOrderMarketCoefChangeTime.Name = "nudHighlightVirtualOrderMarketCoefChangeTime";
            this.nudHighlightVirtualOrderMarketCoefChangeTime.ValueChanged += new EventHandler(this.nudHighlightVirtualOrderMarketCoefChangeTime_ValueChanged);
            // 
            // chkHideVoForEachTab
            // 
            resources.ApplyResources(this.chkHideVoForEachTab, "chkHideVoForEachTab");
            this.tlp.SetColumnSpan(this.chkHideVoForEachTab, 8);
            this.chkHideVoForEachTab.Name = "chkHideVoForEachTab";
            this.chkHideVoForEachTab.UseVisualStyleBackColor = true;
            this.chkHideVoForEachTab.CheckedChanged += new EventHandler(this.chkHideVoForAllTabs_CheckedChanged);
            // 
            // lblSendSlidingWindowSize
            // 
            resources.ApplyResources(this.lblSendSlidingWindowSize, "lblSendSlidingWindowSize");
            this.lblSendSlidingWindowSize.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.lblSendSlidingWindowSize, 5);
            this.lblSendSlidingWindowSize.Name = "lblSendSlidingWindowSize";
            // 
            // nudSendSlidingWindowSize
            // 
            this.tlp.SetColumnSpan(this.nudSendSlidingWindowSize, 2);
            resources.ApplyResources(this.nudSendSlidingWindowSize, "nudSendSlidingWindowSize");
            this.nudSendSlidingWindowSize.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudSendSlidingWindowSize.Name = "nudSendSlidingWindowSize";
            this.nudSendSlidingWindowSize.ValueChanged += new EventHandler(this.nudSendSlidingWindowSize_ValueChanged);
            // 
            // lblRobotOrderListTitle
            // 
            resources.ApplyResources(this.lblRobotOrderListTitle, "lblRobotOrderListTitle");
            this.lblRobotOrderListTitle.Name = "lblRobotOrderListTitle";
            // 
            // pnl
            // 
            resources.ApplyResources(this.pnl, "pnl");
            this.pnl.Controls.Add(this.tlp);
            this.pnl.Controls.Add(this.chkUseOrderSideBackColor);
            this.pnl.Controls.Add(this.label9);
            this.pnl.Name = "pnl";
            this.pnl.Resize += new EventHandler(this.pnl_Resize);
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            this.tlp.Controls.Add(this.chkShowTotalQtyInParentheses, 0, 23);
            this.tlp.Controls.Add(this.chkShowValuesOnAllLines, 0, 21);
            this.tlp.Controls.Add(this.chkShowClientOnAllLines, 0, 22);
            this.tlp.Controls.Add(this.tlpVisibleStrategies, 0, 49);
            this.tlp.Controls.Add(this.flpHistorySource, 3, 16);
            this.tlp.Controls.Add(this.tlpAutomaticNewManualOrdersTitle, 0, 43);
            this.tlp.Controls.Add(this.chkNewManualLeftOverAtCounteroffer, 0, 44);
            this.tlp.Controls.Add(this.chkNewManualLeftOverAt2PercFromLast, 0, 45);
            this.tlp.Controls.Add(this.label14, 0, 46);
            this.tlp.Controls.Add(this.chkDisableGridCustomTooltips, 0, 35);
            this.tlp.Controls.Add(this.chkDisableToolTipAndDragDrops, 0, 34);
            this.tlp.Controls.Add(this.chkSimplifyStatusMsgForActiveRobotOrders, 0, 33);
            this.tlp.Controls.Add(this.nudRealOrderListRowHeight, 5, 48);
            this.tlp.Controls.Add(this.nudRealOrderListFontSize, 5, 47);
            this.tlp.Controls.Add(this.chkShowOnlyLegsAssignedToSelectedParent, 0, 32);
            this.tlp.Controls.Add(this.chkUseLocalExecCoef, 0, 31);
            this.tlp.Controls.Add(this.label17, 1, 48);
            this.tlp.Controls.Add(this.lblRealOrderListFontSize, 1, 47);
            this.tlp.Controls.Add(this.chkAppendSpacesWhenCopyingGrid, 0, 30);
            this.tlp.Controls.Add(this.tlpRobotOrderListTitle, 0, 0);
            this.tlp.Controls.Add(this.chkUseOrderSideForeColor, 0, 14);
            this.tlp.Controls.Add(this.lblDtgAltRowBackColor, 6, 14);
            this.tlp.Controls.Add(this.chkAutoGroupCashAndCarry, 0, 18);
            this.tlp.Controls.Add(this.lblUseOrderSideForeColorEvenItems, 5, 14);
            this.tlp.Controls.Add(this.chkPreventRealOrderManualChangeToFalse, 0, 29);
            this.tlp.Controls.Add(this.chkUseGainColorScale, 0, 19);
            this.tlp.Controls.Add(this.chkSelectRobotOrderAfterModify, 0, 28);
            this.tlp.Controls.Add(this.lblOrderSideSellColor, 6, 15);
            this.tlp.Controls.Add(this.chkSelectRobotOrderAfterCreate, 0, 27);
            this.tlp.Controls.Add(this.lblUseOrderSideInSymbolColumnSell, 5, 15);
            this.tlp.Controls.Add(this.chkHideVoForEachTab, 0, 26);
            this.tlp.Controls.Add(this.lblMaxPastStatusCount, 0, 13);
            this.tlp.Controls.Add(this.chkOptimizedDataGridUpdate, 0, 24);
            this.tlp.Controls.Add(this.lblExecCoefPxPrecision, 0, 12);
            this.tlp.Controls.Add(this.lblConfAveragePricePrecision, 0, 11);
            this.tlp.Controls.Add(this.chkHighlightVirtualOrderQtyChange, 0, 1);
            this.tlp.Controls.Add(this.chkHighlightVirtualOrderSelCoefChange, 0, 4);
            this.tlp.Controls.Add(this.lblHighlightVirtualOrderQtyChangeTime, 1, 2);
            this.tlp.Controls.Add(this.chkHighlightVirtualOrderMarketCoefChange, 0, 6);
            this.tlp.Controls.Add(this.lblHighlightVirtualOrderMarketCoefChangeTimeSeconds, 7, 7);
            this.tlp.Controls.Add(this.lblHighlightVirtualOrderMarketCoefChangeTime, 1, 7);
            this.tlp.Controls.Add(this.lblHighlightVirtualOrderQtyChangeTimeSeconds, 7, 2);
            this.tlp.Controls.Add(this.lblHighlightType, 1, 3);
            this.tlp.Controls.Add(this.lblHighlightVirtualOrderSelCoefChangeTimeSeconds, 7, 5);
            this.tlp.Controls.Add(this.lblHighlightVirtualOrderSelCoefChangeTime, 1, 5);
            this.tlp.Controls.Add(this.nudHighlightVirtualOrderSelCoefChangeTime, 5, 5);
            this.tlp.Controls.Add(this.nudHighlightVirtualOrderMarketCoefChangeTime, 5, 7);
            this.tlp.Controls.Add(this.lblVirtualOrderListFontSize, 0, 9);
            this.tlp.Controls.Add(this.nudVirtualOrderListRowHeight, 5, 10);
            this.tlp.Controls.Add(this.label16, 0, 10);
            this.tlp.Controls.Add(this.nudVirtualOrderListFontSize, 5, 9);
            this.tlp.Controls.Add(this.nudConfAveragePricePrecision, 5, 11);
            this.tlp.Controls.Add(this.nudExecCoefPxPrecision, 5, 12);
            this.tlp.Controls.Add(this.nudMaxPastStatusCount, 5, 13);
            this.tlp.Controls.Add(this.rbtHighlightFullRow, 5, 3);
            this.tlp.Controls.Add(this.chkKeepPendingNewLineForNewRobotOrder, 0, 25);
            this.tlp.Controls.Add(this.chkUseOrderSideInSymbolColumn, 0, 15);
            this.tlp.Controls.Add(this.lstVisibleStrategies, 1, 50);
            this.tlp.Controls.Add(this.lblDtgRowBackColor, 4, 14);
            this.tlp.Controls.Add(this.lblOrderSideBuyColor, 4, 15);
            this.tlp.Controls.Add(this.label4, 3, 14);
            this.tlp.Controls.Add(this.label29, 3, 15);
            this.tlp.Controls.Add(this.rbtHighlightColumn, 3, 3);
            this.tlp.Controls.Add(this.btnClearAllVisible, 4, 51);
            this.tlp.Controls.Add(this.btnCheckAllVisible, 2, 51);
            this.tlp.Controls.Add(this.chkVoContextMenuDelay, 0, 17);
            this.tlp.Controls.Add(this.nudHighlightVirtualOrderQtyChangeTime, 5, 2);
            this.tlp.Controls.Add(this.lblImportSendInitialSendSize, 0, 39);
            this.tlp.Controls.Add(this.nudImportSendInitialSendSize, 5, 39);
            this.tlp.Controls.Add(this.lblSendSlidingWindowSize, 0, 40);
            this.tlp.Controls.Add(this.lblImportSendSlidingVeCount, 0, 41);
            this.tlp.Controls.Add(this.nudSendSlidingWindowSize, 5, 40);
            this.tlp.Controls.Add(this.nudImportSendSlidingVeCount, 5, 41);
            this.tlp.Controls.Add(this.tlpBasketImport, 0, 38);
            this.tlp.Controls.Add(this.chkShowVirtualOrderIdOnAllLines, 0, 20);
            this.tlp.Controls.Add(this.label2, 1, 16);
            this.tlp.Controls.Add(this.chkDisableLocalHistorySave, 0, 36);
            this.tlp.Name = "tlp";
            // 
            // chkShowTotalQtyInParentheses
            // 
            resources.ApplyResources(this.chkShowTotalQtyInParentheses, "chkShowTotalQtyInParentheses");
            this.tlp.SetColumnSpan(this.chkShowTotalQtyInParentheses, 7);
            this.chkShowTotalQtyInParentheses.Name = "chkShowTotalQtyInParentheses";
            this.chkShowTotalQtyInParentheses.UseVisualStyleBackColor = true;
            this.chkShowTotalQtyInParentheses.CheckedChanged += new EventHandler(this.chkShowOnlyExecutedQty_CheckedChanged);
            // 
            // chkShowValuesOnAllLines
            // 
            resources.ApplyResources(this.chkShowValuesOnAllLines, "chkShowValuesOnAllLines");
            this.tlp.SetColumnSpan(this.chkShowValuesOnAllLines, 6);
            this.chkShowValuesOnAllLines.Name = "chkShowValuesOnAllLines";
            this.chkShowValuesOnAllLines.UseVisualStyleBackColor = true;
            this.chkShowValuesOnAllLines.CheckedChanged += new EventHandler(this.chkShowValuesOnAllLines_CheckedChanged);
            // 
            // chkShowClientOnAllLines
            // 
            resources.ApplyResources(this.chkShowClientOnAllLines, "chkShowClientOnAllLines");
            this.tlp.SetColumnSpan(this.chkShowClientOnAllLines, 6);
            this.chkShowClientOnAllLines.Name = "chkShowClientOnAllLines";
            this.chkShowClientOnAllLines.UseVisualStyleBackColor = true;
            this.chkShowClientOnAllLines.CheckedChanged += new EventHandler(this.chkShowClientOnAllLines_CheckedChanged);
            // 
            // tlpVisibleStrategies
            // 
            resources.ApplyResources(this.tlpVisibleStrategies, "tlpVisibleStrategies");
            this.tlp.SetColumnSpan(this.tlpVisibleStrategies, 7);
            this.tlpVisibleStrategies.Controls.Add(this.lblVisibleStrategiesDiv, 1, 0);
            this.tlpVisibleStrategies.Controls.Add(this.lblVisibleStrategies, 0, 0);
            this.tlpVisibleStrategies.Name = "tlpVisibleStrategies";
            // 
            // flpHistorySource
            // 
            this.tlp.SetColumnSpan(this.flpHistorySource, 4);
            this.flpHistorySource.Controls.Add(this.rbtHistorySourceDb);
            this.flpHistorySource.Controls.Add(this.rbtHistorySourceHist);
            this.flpHistorySource.Controls.Add(this.rbtHistorySourceNone);
            resources.ApplyResources(this.flpHistorySource, "flpHistorySource");
            this.flpHistorySource.Name = "flpHistorySource";
            // 
            // rbtHistorySourceDb
            // 
            resources.ApplyResources(this.rbtHistorySourceDb, "rbtHistorySourceDb");
            this.rbtHistorySourceDb.Name = "rbtHistorySourceDb";
            this.rbtHistorySourceDb.TabStop = true;
            this.rbtHistorySourceDb.UseVisualStyleBackColor = true;
            this.rbtHistorySourceDb.CheckedChanged += new EventHandler(this.rbtHistorySourceDb_CheckedChanged);
            // 
            // rbtHistorySourceHist
            // 
            resources.ApplyResources(this.rbtHistorySourceHist, "rbtHistorySourceHist");
            this.rbtHistorySourceHist.Name = "rbtHistorySourceHist";
            this.rbtHistorySourceHist.TabStop = true;
            this.rbtHistorySourceHist.UseVisualStyleBackColor = true;
            this.rbtHistorySourceHist.CheckedChanged += new EventHandler(this.rbtHistorySourceHist_CheckedChanged);
            // 
            // rbtHistorySourceNone
            // 
            resources.ApplyResources(this.rbtHistorySourceNone, "rbtHistorySourceNone");
            this.rbtHistorySourceNone.Name = "rbtHistorySourceNone";
            this.rbtHistorySourceNone.TabStop = true;
            this.rbtHistorySourceNone.UseVisualStyleBackColor = true;
            this.rbtHistorySourceNone.CheckedChanged += new EventHandler(this.rbtHistorySourceNone_CheckedChanged);
            // 
            // tlpAutomaticNewManualOrdersTitle
            // 
            resources.ApplyResources(this.tlpAutomaticNewManualOrdersTitle, "tlpAutomaticNewManualOrdersTitle");
            this.tlp.SetColumnSpan(this.tlpAutomaticNewManualOrdersTitle, 8);
            this.tlpAutomaticNewManualOrdersTitle.Controls.Add(this.label1, 0, 0);
            this.tlpAutomaticNewManualOrdersTitle.Controls.Add(this.label15, 1, 0);
            this.tlpAutomaticNewManualOrdersTitle.Name = "tlpAutomaticNewManualOrdersTitle";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkNewManualLeftOverAtCounteroffer
            // 
            resources.ApplyResources(this.chkNewManualLeftOverAtCounteroffer, "chkNewManualLeftOverAtCounteroffer");
            this.chkNewManualLeftOverAtCounteroffer.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.chkNewManualLeftOverAtCounteroffer, 7);
            this.chkNewManualLeftOverAtCounteroffer.Name = "chkNewManualLeftOverAtCounteroffer";
            this.chkNewManualLeftOverAtCounteroffer.UseVisualStyleBackColor = true;
            this.chkNewManualLeftOverAtCounteroffer.CheckedChanged += new EventHandler(this.chkNewManualLeftOverAtCounteroffer_CheckedChanged);
            // 
            // chkNewManualLeftOverAt2PercFromLast
            // 
            resources.ApplyResources(this.chkNewManualLeftOverAt2PercFromLast, "chkNewManualLeftOverAt2PercFromLast");
            this.chkNewManualLeftOverAt2PercFromLast.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.chkNewManualLeftOverAt2PercFromLast, 7);
            this.chkNewManualLeftOverAt2PercFromLast.Name = "chkNewManualLeftOverAt2PercFromLast";
            this.chkNewManualLeftOverAt2PercFromLast.UseVisualStyleBackColor = true;
            this.chkNewManualLeftOverAt2PercFromLast.CheckedChanged += new EventHandler(this.chkNewManualLeftOverAt2PercFromLast_CheckedChanged);
            // 
            // chkDisableGridCustomTooltips
            // 
            resources.ApplyResources(this.chkDisableGridCustomTooltips, "chkDisableGridCustomTooltips");
            this.chkDisableGridCustomTooltips.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.chkDisableGridCustomTooltips, 7);
            this.chkDisableGridCustomTooltips.Name = "chkDisableGridCustomTooltips";
            this.chkDisableGridCustomTooltips.UseVisualStyleBackColor = true;
            this.chkDisableGridCustomTooltips.CheckedChanged += new EventHandler(this.chkDisableGridCustomTooltips_CheckedChanged);
            // 
            // chkDisableToolTipAndDragDrops
            // 
            resources.ApplyResources(this.chkDisableToolTipAndDragDrops, "chkDisableToolTipAndDragDrops");
            this.chkDisableToolTipAndDragDrops.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.chkDisableToolTipAndDragDrops, 7);
            this.chkDisableToolTipAndDragDrops.Name = "chkDisableToolTipAndDragDrops";
            this.chkDisableToolTipAndDragDrops.UseVisualStyleBackColor = true;
            this.chkDisableToolTipAndDragDrops.CheckedChanged += new EventHandler(this.chkDisableToolTipAndDragDrops_CheckedChanged);
            // 
            // chkSimplifyStatusMsgForActiveRobotOrders
            // 
            resources.ApplyResources(this.chkSimplifyStatusMsgForActiveRobotOrders, "chkSimplifyStatusMsgForActiveRobotOrders");
            this.chkSimplifyStatusMsgForActiveRobotOrders.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.chkSimplifyStatusMsgForActiveRobotOrders, 7);
            this.chkSimplifyStatusMsgForActiveRobotOrders.Name = "chkSimplifyStatusMsgForActiveRobotOrders";
            this.chkSimplifyStatusMsgForActiveRobotOrders.UseVisualStyleBackColor = true;
            this.chkSimplifyStatusMsgForActiveRobotOrders.CheckedChanged += new EventHandler(this.chkSimplifyStatusMsgForActiveRobotOrders_CheckedChanged);
            // 
            // chkShowOnlyLegsAssignedToSelectedParent
            // 
            resources.ApplyResources(this.chkShowOnlyLegsAssignedToSelectedParent, "chkShowOnlyLegsAssignedToSelectedParent");
            this.chkShowOnlyLegsAssignedToSelectedParent.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.chkShowOnlyLegsAssignedToSelectedParent, 7);
            this.chkShowOnlyLegsAssignedToSelectedParent.Name = "chkShowOnlyLegsAssignedToSelectedParent";
            this.chkShowOnlyLegsAssignedToSelectedParent.UseVisualStyleBackColor = true;
            this.chkShowOnlyLegsAssignedToSelectedParent.CheckedChanged += new EventHandler(this.chkShowOnlyLegsAssignedToSelectedParent_CheckedChanged);
            // 
            // chkUseLocalExecCoef
            // 
            resources.ApplyResources(this.chkUseLocalExecCoef, "chkUseLocalExecCoef");
            this.chkUseLocalExecCoef.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.chkUseLocalExecCoef, 7);
            this.chkUseLocalExecCoef.Name = "chkUseLocalExecCoef";
            this.chkUseLocalExecCoef.UseVisualStyleBackColor = true;
            this.chkUseLocalExecCoef.CheckedChanged += new EventHandler(this.chkUseLocalExecCoef_CheckedChanged);
            // 
            // chkAppendSpacesWhenCopyingGrid
            // 
            resources.ApplyResources(this.chkAppendSpacesWhenCopyingGrid, "chkAppendSpacesWhenCopyingGrid");
            this.tlp.SetColumnSpan(this.chkAppendSpacesWhenCopyingGrid, 8);
            this.chkAppendSpacesWhenCopyingGrid.Name = "chkAppendSpacesWhenCopyingGrid";
            this.chkAppendSpacesWhenCopyingGrid.UseVisualStyleBackColor = true;
            this.chkAppendSpacesWhenCopyingGrid.CheckedChanged += new EventHandler(this.chkAppendSpacesWhenCopyingGrid_CheckedChanged);
            // 
            // tlpRobotOrderListTitle
            // 
            resources.ApplyResources(this.tlpRobotOrderListTitle, "tlpRobotOrderListTitle");
            this.tlp.SetColumnSpan(this.tlpRobotOrderListTitle, 8);
            this.tlpRobotOrderListTitle.Controls.Add(this.lblRobotOrderListTitleLine, 1, 0);
            this.tlpRobotOrderListTitle.Controls.Add(this.lblRobotOrderListTitle, 0, 0);
            this.tlpRobotOrderListTitle.Name = "tlpRobotOrderListTitle";
            // 
            // lblDtgAltRowBackColor
            // 
            resources.ApplyResources(this.lblDtgAltRowBackColor, "lblDtgAltRowBackColor");
            this.lblDtgAltRowBackColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblDtgAltRowBackColor.BorderStyle = BorderStyle.FixedSingle;
            this.lblDtgAltRowBackColor.Name = "lblDtgAltRowBackColor";
            this.lblDtgAltRowBackColor.Click += new EventHandler(this.lblDtgAltRowBackColor_Click);
            // 
            // chkAutoGroupCashAndCarry
            // 
            resources.ApplyResources(this.chkAutoGroupCashAndCarry, "chkAutoGroupCashAndCarry");
            this.tlp.SetColumnSpan(this.chkAutoGroupCashAndCarry, 7);
            this.chkAutoGroupCashAndCarry.Name = "chkAutoGroupCashAndCarry";
            this.chkAutoGroupCashAndCarry.UseVisualStyleBackColor = true;
            this.chkAutoGroupCashAndCarry.CheckedChanged += new EventHandler(this.chkAutoGroupCashAndCarry_CheckedChanged);
            // 
            // lblUseOrderSideForeColorEvenItems
            // 
            resources.ApplyResources(this.lblUseOrderSideForeColorEvenItems, "lblUseOrderSideForeColorEvenItems");
            this.lblUseOrderSideForeColorEvenItems.Name = "lblUseOrderSideForeColorEvenItems";
            // 
            // chkPreventRealOrderManualChangeToFalse
            // 
            resources.ApplyResources(this.chkPreventRealOrderManualChangeToFalse, "chkPreventRealOrderManualChangeToFalse");
            this.tlp.SetColumnSpan(this.chkPreventRealOrderManualChangeToFalse, 7);
            this.chkPreventRealOrderManualChangeToFalse.Name = "chkPreventRealOrderManualChangeToFalse";
            this.chkPreventRealOrderManualChangeToFalse.UseVisualStyleBackColor = true;
            this.chkPreventRealOrderManualChangeToFalse.CheckedChanged += new EventHandler(this.chkPreventRealOrderManualChangeToFalse_CheckedChanged);
            // 
            // chkSelectRobotOrderAfterModify
            // 
            resources.ApplyResources(this.chkSelectRobotOrderAfterModify, "chkSelectRobotOrderAfterModify");
            this.tlp.SetColumnSpan(this.chkSelectRobotOrderAfterModify, 6);
            this.chkSelectRobotOrderAfterModify.Name = "chkSelectRobotOrderAfterModify";
            this.chkSelectRobotOrderAfterModify.UseVisualStyleBackColor = true;
            this.chkSelectRobotOrderAfterModify.CheckedChanged += new EventHandler(this.chkSelectRobotOrderAfterModify_CheckedChanged);
            // 
            // chkSelectRobotOrderAfterCreate
            // 
            resources.ApplyResources(this.chkSelectRobotOrderAfterCreate, "chkSelectRobotOrderAfterCreate");
            this.tlp.SetColumnSpan(this.chkSelectRobotOrderAfterCreate, 6);
            this.chkSelectRobotOrderAfterCreate.Name = "chkSelectRobotOrderAfterCreate";
            this.chkSelectRobotOrderAfterCreate.UseVisualStyleBackColor = true;
            this.chkSelectRobotOrderAfterCreate.CheckedChanged += new EventHandler(this.chkSelectRobotOrderAfterCreate_CheckedChanged);
            // 
            // lblMaxPastStatusCount
            // 
            resources.ApplyResources(this.lblMaxPastStatusCount, "lblMaxPastStatusCount");
            this.lblMaxPastStatusCount.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.lblMaxPastStatusCount, 5);
            this.lblMaxPastStatusCount.Name = "lblMaxPastStatusCount";
            // 
            // lblExecCoefPxPrecision
            // 
            resources.ApplyResources(this.lblExecCoefPxPrecision, "lblExecCoefPxPrecision");
            this.tlp.SetColumnSpan(this.lblExecCoefPxPrecision, 5);
            this.lblExecCoefPxPrecision.Name = "lblExecCoefPxPrecision";
            // 
            // nudExecCoefPxPrecision
            // 
            this.tlp.SetColumnSpan(this.nudExecCoefPxPrecision, 2);
            resources.ApplyResources(this.nudExecCoefPxPrecision, "nudExecCoefPxPrecision");
            this.nudExecCoefPxPrecision.Name = "nudExecCoefPxPrecision";
            this.nudExecCoefPxPrecision.ValueChanged += new EventHandler(this.nudExecCoefPxPrecision_ValueChanged);
            // 
            // nudMaxPastStatusCount
            // 
            this.tlp.SetColumnSpan(this.nudMaxPastStatusCount, 2);
            resources.ApplyResources(this.nudMaxPastStatusCount, "nudMaxPastStatusCount");
            this.nudMaxPastStatusCount.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudMaxPastStatusCount.Name = "nudMaxPastStatusCount";
            this.nudMaxPastStatusCount.ValueChanged += new EventHandler(this.nudMaxPastStatusCount_ValueChanged);
            // 
            // chkKeepPendingNewLineForNewRobotOrder
            // 
            resources.ApplyResources(this.chkKeepPendingNewLineForNewRobotOrder, "chkKeepPendingNewLineForNewRobotOrder");
            this.tlp.SetColumnSpan(this.chkKeepPendingNewLineForNewRobotOrder, 6);
            this.chkKeepPendingNewLineForNewRobotOrder.Name = "chkKeepPendingNewLineForNewRobotOrder";
            this.chkKeepPendingNewLineForNewRobotOrder.UseVisualStyleBackColor = true;
            this.chkKeepPendingNewLineForNewRobotOrder.CheckedChanged += new EventHandler(this.chkKeepPendingNewLineForNewRobotOrder_CheckedChanged);
            // 
            // lblDtgRowBackColor
            // 
            resources.ApplyResources(this.lblDtgRowBackColor, "lblDtgRowBackColor");
            this.lblDtgRowBackColor.BackColor = System.Drawing.Color.White;
            this.lblDtgRowBackColor.BorderStyle = BorderStyle.FixedSingle;
            this.lblDtgRowBackColor.Name = "lblDtgRowBackColor";
            this.lblDtgRowBackColor.Click += new EventHandler(this.lblDtgRowBackColor_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // chkVoContextMenuDelay
            // 
            resources.ApplyResources(this.chkVoContextMenuDelay, "chkVoContextMenuDelay");
            this.tlp.SetColumnSpan(this.chkVoContextMenuDelay, 9);
            this.chkVoContextMenuDelay.Name = "chkVoContextMenuDelay";
            this.chkVoContextMenuDelay.UseVisualStyleBackColor = true;
            this.chkVoContextMenuDelay.CheckedChanged += new EventHandler(this.chkVoContextMenuDelay_CheckedChanged);
            // 
            // lblImportSendInitialSendSize
            // 
            resources.ApplyResources(this.lblImportSendInitialSendSize, "lblImportSendInitialSendSize");
            this.lblImportSendInitialSendSize.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.lblImportSendInitialSendSize, 5);
            this.lblImportSendInitialSendSize.Name = "lblImportSendInitialSendSize";
            // 
            // nudImportSendInitialSendSize
            // 
            resources.ApplyResources(this.nudImportSendInitialSendSize, "nudImportSendInitialSendSize");
            this.tlp.SetColumnSpan(this.nudImportSendInitialSendSize, 2);
            this.nudImportSendInitialSendSize.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudImportSendInitialSendSize.Name = "nudImportSendInitialSendSize";
            this.nudImportSendInitialSendSize.ValueChanged += new EventHandler(this.nudImportSendInitialSendSize_ValueChanged);
            // 
            // lblImportSendSlidingVeCount
            // 
            resources.ApplyResources(this.lblImportSendSlidingVeCount, "lblImportSendSlidingVeCount");
            this.lblImportSendSlidingVeCount.AutoEllipsis = true;
            this.tlp.SetColumnSpan(this.lblImportSendSlidingVeCount, 5);
            this.lblImportSendSlidingVeCount.Name = "lblImportSendSlidingVeCount";
            // 
            // nudImportSendSlidingVeCount
            // 
            this.tlp.SetColumnSpan(this.nudImportSendSlidingVeCount, 2);
            resources.ApplyResources(this.nudImportSendSlidingVeCount, "nudImportSendSlidingVeCount");
            this.nudImportSendSlidingVeCount.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.nudImportSendSlidingVeCount.Name = "nudImportSendSlidingVeCount";
            this.nudImportSendSlidingVeCount.ValueChanged += new EventHandler(this.nudImportSendSlidingVeCount_ValueChanged);
            // 
            // tlpBasketImport
            // 
            resources.ApplyResources(this.tlpBasketImport, "tlpBasketImport");
            this.tlp.SetColumnSpan(this.tlpBasketImport, 7);
            this.tlpBasketImport.Controls.Add(this.lblBasketImport, 0, 1);
            this.tlpBasketImport.Controls.Add(this.lblBasketImportLine, 1, 1);
            this.tlpBasketImport.Name = "tlpBasketImport";
            // 
            // lblBasketImport
            // 
            resources.ApplyResources(this.lblBasketImport, "lblBasketImport");
            this.lblBasketImport.Name = "lblBasketImport";
            // 
            // lblBasketImportLine
            // 
            resources.ApplyResources(this.lblBasketImportLine, "lblBasketImportLine");
            this.lblBasketImportLine.BackColor = System.Drawing.Color.Silver;
            this.lblBasketImportLine.Name = "lblBasketImportLine";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tlp.SetColumnSpan(this.label2, 2);
            this.label2.Name = "label2";
            // 
            // chkDisableLocalHistorySave
            // 
            this.tlp.SetColumnSpan(this.chkDisableLocalHistorySave, 6);
            resources.ApplyResources(this.chkDisableLocalHistorySave, "chkDisableLocalHistorySave");
            this.chkDisableLocalHistorySave.Name = "chkDisableLocalHistorySave";
            this.chkDisableLocalHistorySave.UseVisualStyleBackColor = true;
            this.chkDisableLocalHistorySave.CheckedChanged += new EventHandler(this.chkDisableLocalHistorySave_CheckedChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.AutoEllipsis = true;
            this.label9.Name = "label9";
            // 
            // FrmConfigStrategies
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnl);
            this.Name = "FrmConfigStrategies";
            this.Load += new EventHandler(this.FrmConfigStrategies_Load);
            ((ISupportInitialize)(this.nudHighlightVirtualOrderQtyChangeTime)).EndInit();
            ((ISupportInitialize)(this.nudVirtualOrderListFontSize)).EndInit();
            ((ISupportInitialize)(this.nudRealOrderListFontSize)).EndInit();
            ((ISupportInitialize)(this.nudVirtualOrderListRowHeight)).EndInit();
            ((ISupportInitialize)(this.nudRealOrderListRowHeight)).EndInit();
            ((ISupportInitialize)(this.nudConfAveragePricePrecision)).EndInit();
            ((ISupportInitialize)(this.nudHighlightVirtualOrderSelCoefChangeTime)).EndInit();
            ((ISupportInitialize)(this.nudHighlightVirtualOrderMarketCoefChangeTime)).EndInit();
            ((ISupportInitialize)(this.nudSendSlidingWindowSize)).EndInit();
            this.pnl.ResumeLayout(false);
            this.pnl.PerformLayout();
            this.tlp.ResumeLayout(false);
            this.tlp.PerformLayout();
            this.tlpVisibleStrategies.ResumeLayout(false);
            this.tlpVisibleStrategies.PerformLayout();
            this.flpHistorySource.ResumeLayout(false);
            this.flpHistorySource.PerformLayout();
            this.tlpAutomaticNewManualOrdersTitle.ResumeLayout(false);
            this.tlpAutomaticNewManualOrdersTitle.PerformLayout();
            this.tlpRobotOrderListTitle.ResumeLayout(false);
            this.tlpRobotOrderListTitle.PerformLayout();
            ((ISupportInitialize)(this.nudExecCoefPxPrecision)).EndInit();
            ((ISupportInitialize)(this.nudMaxPastStatusCount)).EndInit();
            ((ISupportInitialize)(this.nudImportSendInitialSendSize)).EndInit();
            ((ISupportInitialize)(this.nudImportSendSlidingVeCount)).EndInit();
            this.tlpBasketImport.ResumeLayout(false);
            this.tlpBasketImport.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
