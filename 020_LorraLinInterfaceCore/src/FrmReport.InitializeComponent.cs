/*
 * Builds the report form's controls: a read-only grid of bound columns plus client, date, grouping
 * and filter controls, each wired to event handlers defined elsewhere in the class.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using LorraLin.ClientServer.Binary;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.InterfaceServer.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    public partial class FrmReport : FrmBase, IForm
    {
        #region InitializeComponent
        /// <summary>
        /// Layout is suspended until every control is configured and added. The colTime and
        /// colEndTime columns both bind EndTime, but each uses a different format.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmReport));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dtg = new TryCatchDataGridView();
            this.ctxReport = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMaxDecimalPlaces = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCmbMaxDecimalPlaces = new System.Windows.Forms.ToolStripComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbClient = new LorraLin.Interface.Core.CmbClientAccount();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.svr = new LorraLin.Interface.Core.StrategyValueRequest();
            this.lblGroupBy = new System.Windows.Forms.Label();
            this.cmbGroupBy = new System.Windows.Forms.ComboBox();
            this.chkOnlyExec = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.chkTotalLine = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbVirtualOrder = new LorraLin.Interface.OnDemandComboBox();
            this.ctxColumnsExtra = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiLoadSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMakeColumnsDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.label6 = new System.Windows.Forms.Label();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.chkNetTotal = new System.Windows.Forms.CheckBox();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.lblTimeTo = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.btnRequestHistory = new System.Windows.Forms.Button();
            this.lblRequestHistory = new System.Windows.Forms.Label();
            this.pnlNoFullExecutedRealExecReportHistorySent = new System.Windows.Forms.Panel();
            this.btnNoFullExecutedRealExecReportHistorySent = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbFormat = new System.Windows.Forms.ComboBox();
            this.ucFilter = new LorraLin.Interface.Core.UcFilter();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.flpNetTotalInfo = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbSubTotal = new System.Windows.Forms.ComboBox();
            this.txtDebugSort = new System.Windows.Forms.TextBox();
            this.lblDebugSort = new System.Windows.Forms.Label();
            this.ucProgress = new LorraLin.Interface.Core.UcProgress();
            this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRealOrderId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colClientName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colClientAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTraderId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTraderRole = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExpireDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUserText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrderSide = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colConfAveragePrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colConfQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAccValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colClosedCashQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.collOrderQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExecBuyQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExecSellQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOpenQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRemainingQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVwapPeriod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVwapDay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStrategy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHandlInst = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrderReason = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStratCoefficientSelected = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStratCoefficientExec = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEndTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExchange = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGain = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPercGain = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNetResultDay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDiffPeriod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDiffDay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNrSent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNrExecuted = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNrCanceled = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNrRejected = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNrReplaced = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumRobotOrders = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumLegs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.ctxReport.SuspendLayout();
            this.ctxColumnsExtra.SuspendLayout();
            this.pnlNoFullExecutedRealExecReportHistorySent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.flpNetTotalInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtg
            // 
            this.dtg.AllowUserToAddRows = false;
            this.dtg.AllowUserToDeleteRows = false;
            this.dtg.AllowUserToOrderColumns = true;
            this.dtg.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dtg.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtg.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colType,
            this.colRealOrderId,
            this.Column7,
            this.colClientName,
            this.colClientAccount,
            this.colTraderId,
            this.colTraderRole,
            this.colSymbol,
            this.colExpireDate,
            this.colUserText,
            this.colOrderSide,
            this.colConfAveragePrice,
            this.colConfQty,
            this.colAccValue,
            this.colClosedCashQty,
            this.collOrderQty,
            this.colExecBuyQty,
            this.colExecSellQty,
            this.colOpenQty,
            this.colRemainingQty,
            this.colVwapPeriod,
            this.colVwapDay,
            this.colStrategy,
            this.colHandlInst,
            this.colOrderReason,
            this.colStratCoefficientSelected,
            this.colStratCoefficientExec,
            this.colStartTime,
            this.colEndTime,
            this.colTime,
            this.colExchange,
            this.colDate,
            this.colGain,
            this.colPercGain,
            this.colNetResultDay,
            this.colDiffPeriod,
            this.colDiffDay,
            this.colStatus,
            this.colNrSent,
            this.colNrExecuted,
            this.colNrCanceled,
            this.colNrRejected,
            this.colNrReplaced,
            this.colNumRobotOrders,
            this.colNumLegs});
            this.dtg.ContextMenuStrip = this.ctxReport;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(103)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtg.DefaultCellStyle = dataGridViewCellStyle3;
            this.dtg.Name = "dtg";
            this.dtg.ReadOnly = true;
            this.dtg.RowHeadersVisible = false;
            this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtg.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.dtg_CellContextMenuStripNeeded);
            this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
            this.dtg.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dtg_ColumnHeaderMouseClick);
            this.dtg.ColumnSortModeChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dtg_ColumnSortModeChanged);
            this.dtg.ColumnStateChanged += new System.Windows.Forms.DataGridViewColumnStateChangedEventHandler(this.dtg_ColumnStateChanged);
            this.dtg.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtg_DataError);
            this.dtg.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dtg_RowsAdded);
            this.dtg.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dtg_SortCompare);
            this.dtg.Sorted += new System.EventHandler(this.dtg_Sorted);
            // 
            // ctxReport
            // 
            this.ctxReport.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxReport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiCopy,
            this.tsiMaxDecimalPlaces});
            this.ctxReport.Name = "ctxReport";
            resources.ApplyResources(this.ctxReport, "ctxReport");
            this.ctxReport.Opening += new System.ComponentModel.CancelEventHandler(this.ctxReport_Opening);
            // 
            // tsiCopy
            // 
            this.tsiCopy.Image = global::LorraLin.Interface.Core.Properties.Resources.copy;
            this.tsiCopy.Name = "tsiCopy";
            resources.ApplyResources(this.tsiCopy, "tsiCopy");
            // 
            // tsiMaxDecimalPlaces
            // 
            this.tsiMaxDecimalPlaces.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiCmbMaxDecimalPlaces});
            this.tsiMaxDecimalPlaces.Name = "tsiMaxDecimalPlaces";
            resources.ApplyResources(this.tsiMaxDecimalPlaces, "tsiMaxDecimalPlaces");
            this.tsiMaxDecimalPlaces.DropDownOpening += new System.EventHandler(this.tsiMaxDecimalPlaces_DropDownOpening);
            // 
            // tsiCmbMaxDecimalPlaces
            // 
            this.tsiCmbMaxDecimalPlaces.Name = "tsiCmbMaxDecimalPlaces";
            resources.ApplyResources(this.tsiCmbMaxDecimalPlaces, "tsiCmbMaxDecimalPlaces");
            this.tsiCmbMaxDecimalPlaces.TextChanged += new System.EventHandler(this.tsiCmbMaxDecimalPlaces_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbClient
            // 
            this.cmbClient.AllowListUpdates = true;
            this.cmbClient.CreateVirtualClientForTypedAccount = false;
            this.cmbClient.DefaultSelectedIndex = -1;
            this.cmbClient.DropDownWidth = 290;
            this.cmbClient.DuplicateOnAllExchangesForSingleTypedAccount = true;
            this.cmbClient.Exchange = LorraLin.Fix.Exchange.Undefined;
            this.cmbClient.FirstItemIsAllItems = false;
            this.cmbClient.FormattingEnabled = true;
            this.cmbClient.HasBmf = true;
            this.cmbClient.HasBvsp = true;
            this.cmbClient.IsAllClientsSelected = false;
            this.cmbClient.ListGroups = false;
            resources.ApplyResources(this.cmbClient, "cmbClient");
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.ShowBlankClient = false;
            this.cmbClient.SelectedIndexChanged += new System.EventHandler(this.cmbClient_SelectedIndexChanged);
            this.cmbClient.TextChanged += new System.EventHandler(this.cmbClient_TextChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = global::LorraLin.Interface.Core.Properties.Resources.refresh;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // svr
            // 
            resources.ApplyResources(this.svr, "svr");
            this.svr.BackColor = System.Drawing.SystemColors.Info;
            this.svr.Name = "svr";
            this.svr.RequestHighFreqyHeartbeats = false;
            this.svr.RequestMdFeedingIfAvailable = false;
            this.svr.SingleLine = false;
            this.svr.SyncControl = null;
            // 
            // lblGroupBy
            // 
            resources.ApplyResources(this.lblGroupBy, "lblGroupBy");
            this.lblGroupBy.Name = "lblGroupBy";
            // 
            // cmbGroupBy
            // 
            this.cmbGroupBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGroupBy.FormattingEnabled = true;
            resources.ApplyResources(this.cmbGroupBy, "cmbGroupBy");
            this.cmbGroupBy.Name = "cmbGroupBy";
            this.cmbGroupBy.Sorted = true;
            this.cmbGroupBy.SelectedIndexChanged += new System.EventHandler(this.cmbGroupBy_SelectedIndexChanged);
            // 
            // chkOnlyExec
            // 
            resources.ApplyResources(this.chkOnlyExec, "chkOnlyExec");
            this.chkOnlyExec.Checked = true;
            this.chkOnlyExec.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOnlyExec.Name = "chkOnlyExec";
            this.toolTip.SetToolTip(this.chkOnlyExec, resources.GetString("chkOnlyExec.ToolTip"));
            this.chkOnlyExec.UseVisualStyleBackColor = true;
            this.chkOnlyExec.CheckedChanged += new System.EventHandler(this.chkOnlyExec_CheckedChanged);
            // 
            // chkTotalLine
            // 
            resources.ApplyResources(this.chkTotalLine, "chkTotalLine");
            this.chkTotalLine.Checked = true;
            this.chkTotalLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTotalLine.Name = "chkTotalLine";
            this.toolTip.SetToolTip(this.chkTotalLine, resources.GetString("chkTotalLine.ToolTip"));
            this.chkTotalLine.UseVisualStyleBackColor = true;
            this.chkTotalLine.CheckedChanged += new System.EventHandler(this.chkTotalLine_CheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cmbVirtualOrder
            // 
            this.cmbVirtualOrder.AllItemsText = null;
            this.cmbVirtualOrder.AllowClickToResize = false;
            this.cmbVirtualOrder.AlwaysDirty = false;
            this.cmbVirtualOrder.ChangedByUser = false;
            this.cmbVirtualOrder.DefaultSelectedIndex = -1;
            this.cmbVirtualOrder.DropDownWidth = 450;
            this.cmbVirtualOrder.FirstItemIsAllItems = false;
            this.cmbVirtualOrder.FormattingEnabled = true;
            resources.ApplyResources(this.cmbVirtualOrder, "cmbVirtualOrder");
            this.cmbVirtualOrder.Name = "cmbVirtualOrder";
            this.cmbVirtualOrder.UpdateAutoCompleteOnTextUpdate = false;
            this.cmbVirtualOrder.TextChanged += new System.EventHandler(this.cmbVirtualOrder_TextChanged);
            // 
            // ctxColumnsExtra
            // 
            this.ctxColumnsExtra.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxColumnsExtra.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiLoadSave});
            this.ctxColumnsExtra.Name = "ctxLoadSave";
            resources.ApplyResources(this.ctxColumnsExtra, "ctxColumnsExtra");
            // 
            // tsiLoadSave
            // 
            this.tsiLoadSave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiMakeColumnsDefault});
            this.tsiLoadSave.Name = "tsiLoadSave";
            resources.ApplyResources(this.tsiLoadSave, "tsiLoadSave");
            // 
            // tsiMakeColumnsDefault
            // 
            this.tsiMakeColumnsDefault.Name = "tsiMakeColumnsDefault";
            resources.ApplyResources(this.tsiMakeColumnsDefault, "tsiMakeColumnsDefault");
            this.tsiMakeColumnsDefault.Click += new System.EventHandler(this.tsiMakeColumnsDefault_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtpStartDate, "dtpStartDate");
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.ValueChanged += new System.EventHandler(this.dtpStartDate_ValueChanged);
            // 
            // chkNetTotal
            // 
            resources.ApplyResources(this.chkNetTotal, "chkNetTotal");
            this.chkNetTotal.Name = "chkNetTotal";
            this.chkNetTotal.UseVisualStyleBackColor = true;
            this.chkNetTotal.CheckedChanged += new System.EventHandler(this.chkNet_CheckedChanged);
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtpEndDate, "dtpEndDate");
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.ValueChanged += new System.EventHandler(this.dtpEndDate_ValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblTimeTo
            // 
            resources.ApplyResources(this.lblTimeTo, "lblTimeTo");
            this.lblTimeTo.Name = "lblTimeTo";
            // 
            // lblTime
            // 
            resources.ApplyResources(this.lblTime, "lblTime");
            this.lblTime.Name = "lblTime";
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpEndTime, "dtpEndTime");
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
            this.dtpEndTime.Value = new System.DateTime(2011, 7, 29, 0, 0, 0, 0);
            this.dtpEndTime.ValueChanged += new System.EventHandler(this.dtpEndTime_ValueChanged);
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.Value = new System.DateTime(2011, 7, 29, 0, 0, 0, 0);
            this.dtpStartTime.ValueChanged += new System.EventHandler(this.dtpStartTime_ValueChanged);
            // 
            // btnRequestHistory
            // 
            this.btnRequestHistory.Image = global::LorraLin.Interface.Core.Properties.Resources.refresh;
            resources.ApplyResources(this.btnRequestHistory, "btnRequestHistory");
            this.btnRequestHistory.Name = "btnRequestHistory";
            this.btnRequestHistory.UseVisualStyleBackColor = true;
            this.btnRequestHistory.Click += new System.EventHandler(this.btnRequestHistory_Click);
            // 
            // lblRequestHistory
            // 
            resources.ApplyResources(this.lblRequestHistory, "lblRequestHistory");
            this.lblRequestHistory.Name = "lblRequestHistory";
            // 
            // pnlNoFullExecutedRealExecReportHistorySent
            // 
            resources.ApplyResources(this.pnlNoFullExecutedRealExecReportHistorySent, "pnlNoFullExecutedRealExecReportHistorySent");
            this.pnlNoFullExecutedRealExecReportHistorySent.BackColor = System.Drawing.SystemColors.Info;
            this.pnlNoFullExecutedRealExecReportHistorySent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNoFullExecutedRealExecReportHistorySent.Controls.Add(this.btnNoFullExecutedRealExecReportHistorySent);
            this.pnlNoFullExecutedRealExecReportHistorySent.Controls.Add(this.pictureBox1);
            this.pnlNoFullExecutedRealExecReportHistorySent.Controls.Add(this.label8);
            this.pnlNoFullExecutedRealExecReportHistorySent.Name = "pnlNoFullExecutedRealExecReportHistorySent";
            // 
            // btnNoFullExecutedRealExecReportHistorySent
            // 
            this.btnNoFullExecutedRealExecReportHistorySent.Image = global::LorraLin.Interface.Core.Properties.Resources.close3;
            resources.ApplyResources(this.btnNoFullExecutedRealExecReportHistorySent, "btnNoFullExecutedRealExecReportHistorySent");
            this.btnNoFullExecutedRealExecReportHistorySent.Name = "btnNoFullExecutedRealExecReportHistorySent";
            this.btnNoFullExecutedRealExecReportHistorySent.Click += new System.EventHandler(this.btnNoFullExecutedRealExecReportHistorySent_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::LorraLin.Interface.Core.Properties.Resources.warning_32_32;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // cmbFormat
            // 
            this.cmbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormat.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFormat, "cmbFormat");
            this.cmbFormat.Name = "cmbFormat";
            this.cmbFormat.Sorted = true;
            this.cmbFormat.SelectedIndexChanged += new System.EventHandler(this.cmbFormat_SelectedIndexChanged);
            // 
            // ucFilter
            // 
            this.ucFilter.ContentsMargin = new System.Windows.Forms.Padding(2, 2, 3, 2);
            this.ucFilter.FillEmptySpaceWithFilters = false;
            this.ucFilter.LabelMaxSize = new System.Drawing.Size(2147483647, 2147483647);
            resources.ApplyResources(this.ucFilter, "ucFilter");
            this.ucFilter.MaxItemsOnDropDown = 30;
            this.ucFilter.Name = "ucFilter";
            this.ucFilter.RefreshButtonEnabled = true;
            this.ucFilter.RefreshButtonVisible = false;
            this.ucFilter.Separator = ", ";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::LorraLin.Interface.Core.Properties.Resources.symbol_information;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // flpNetTotalInfo
            // 
            this.flpNetTotalInfo.Controls.Add(this.pictureBox2);
            this.flpNetTotalInfo.Controls.Add(this.label1);
            resources.ApplyResources(this.flpNetTotalInfo, "flpNetTotalInfo");
            this.flpNetTotalInfo.Name = "flpNetTotalInfo";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cmbSubTotal
            // 
            this.cmbSubTotal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSubTotal.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSubTotal, "cmbSubTotal");
            this.cmbSubTotal.Name = "cmbSubTotal";
            this.cmbSubTotal.SelectedIndexChanged += new System.EventHandler(this.cmbSubTotal_SelectedIndexChanged);
            // 
            // txtDebugSort
            // 
            resources.ApplyResources(this.txtDebugSort, "txtDebugSort");
            this.txtDebugSort.Name = "txtDebugSort";
            this.txtDebugSort.DoubleClick += new System.EventHandler(this.txtDebugSort_DoubleClick);
            // 
            // lblDebugSort
            // 
            resources.ApplyResources(this.lblDebugSort, "lblDebugSort");
            this.lblDebugSort.Name = "lblDebugSort";
            // 
            // ucProgress
            // 
            resources.ApplyResources(this.ucProgress, "ucProgress");
            this.ucProgress.BackColor = System.Drawing.Color.White;
            this.ucProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ucProgress.ItemName = null;
            this.ucProgress.Name = "ucProgress";
            this.ucProgress.Title = "Updating";
            this.ucProgress.VisibleChanged += new System.EventHandler(this.ucProgress_VisibleChanged);
            // 
            // colType
            // 
            this.colType.DataPropertyName = "Type";
            resources.ApplyResources(this.colType, "colType");
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            // 
            // colRealOrderId
            // 
            this.colRealOrderId.DataPropertyName = "RealOrderId";
            resources.ApplyResources(this.colRealOrderId, "colRealOrderId");
            this.colRealOrderId.Name = "colRealOrderId";
            this.colRealOrderId.ReadOnly = true;
            // 
            // Column7
            // 
            this.Column7.DataPropertyName = "VirtualOrderId";
            this.Column7.FillWeight = 80F;
            resources.ApplyResources(this.Column7, "Column7");
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            // 
            // colClientName
            // 
            this.colClientName.DataPropertyName = "ClientName";
            resources.ApplyResources(this.colClientName, "colClientName");
            this.colClientName.Name = "colClientName";
            this.colClientName.ReadOnly = true;
            // 
            // colClientAccount
            // 
            this.colClientAccount.DataPropertyName = "ClientAccount";
            resources.ApplyResources(this.colClientAccount, "colClientAccount");
            this.colClientAccount.Name = "colClientAccount";
            this.colClientAccount.ReadOnly = true;
            // 
            // colTraderId
            // 
            this.colTraderId.DataPropertyName = "TraderId";
            resources.ApplyResources(this.colTraderId, "colTraderId");
            this.colTraderId.Name = "colTraderId";
            this.colTraderId.ReadOnly = true;
            // 
            // colTraderRole
            // 
            this.colTraderRole.DataPropertyName = "TraderRole";
            resources.ApplyResources(this.colTraderRole, "colTraderRole");
            this.colTraderRole.Name = "colTraderRole";
            this.colTraderRole.ReadOnly = true;
            // 
            // colSymbol
            // 
            this.colSymbol.DataPropertyName = "Symbol";
            this.colSymbol.FillWeight = 120F;
            resources.ApplyResources(this.colSymbol, "colSymbol");
            this.colSymbol.Name = "colSymbol";
            this.colSymbol.ReadOnly = true;
            // 
            // colExpireDate
            // 
            this.colExpireDate.DataPropertyName = "ExpireDate";
            resources.ApplyResources(this.colExpireDate, "colExpireDate");
            this.colExpireDate.Name = "colExpireDate";
            this.colExpireDate.ReadOnly = true;
            // 
            // colUserText
            // 
            this.colUserText.DataPropertyName = "UserText";
            resources.ApplyResources(this.colUserText, "colUserText");
            this.colUserText.Name = "colUserText";
            this.colUserText.ReadOnly = true;
            // 
            // colOrderSide
            // 
            this.colOrderSide.DataPropertyName = "OrderSide";
            this.colOrderSide.FillWeight = 50F;
            resources.ApplyResources(this.colOrderSide, "colOrderSide");
            this.colOrderSide.Name = "colOrderSide";
            this.colOrderSide.ReadOnly = true;
            // 
            // colConfAveragePrice
            // 
            this.colConfAveragePrice.DataPropertyName = "ConfAveragePrice";
            dataGridViewCellStyle4.NullValue = null;
            this.colConfAveragePrice.DefaultCellStyle = dataGridViewCellStyle4;
            this.colConfAveragePrice.FillWeight = 60F;
            resources.ApplyResources(this.colConfAveragePrice, "colConfAveragePrice");
            this.colConfAveragePrice.Name = "colConfAveragePrice";
            this.colConfAveragePrice.ReadOnly = true;
            // 
            // colConfQty
            // 
            this.colConfQty.DataPropertyName = "ConfAccumQty";
            dataGridViewCellStyle5.Format = "N0";
            this.colConfQty.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.colConfQty, "colConfQty");
            this.colConfQty.Name = "colConfQty";
            this.colConfQty.ReadOnly = true;
            // 
            // colAccValue
            // 
            this.colAccValue.DataPropertyName = "AccValue";
            dataGridViewCellStyle6.Format = "N2";
            dataGridViewCellStyle6.NullValue = null;
            this.colAccValue.DefaultCellStyle = dataGridViewCellStyle6;
            this.colAccValue.FillWeight = 120F;
            resources.ApplyResources(this.colAccValue, "colAccValue");
            this.colAccValue.Name = "colAccValue";
            this.colAccValue.ReadOnly = true;
            // 
            // colClosedCashQty
            // 
            this.colClosedCashQty.DataPropertyName = "ClosedCashQty";
            resources.ApplyResources(this.colClosedCashQty, "colClosedCashQty");
            this.colClosedCashQty.Name = "colClosedCashQty";
            this.colClosedCashQty.ReadOnly = true;
            // 
            // collOrderQty
            // 
            this.collOrderQty.DataPropertyName = "OrderQty";
            dataGridViewCellStyle7.Format = "N0";
            this.collOrderQty.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.collOrderQty, "collOrderQty");
            this.collOrderQty.Name = "collOrderQty";
            this.collOrderQty.ReadOnly = true;
            // 
            // colExecBuyQty
            // 
            this.colExecBuyQty.DataPropertyName = "ExecBuyQty";
            resources.ApplyResources(this.colExecBuyQty, "colExecBuyQty");
            this.colExecBuyQty.Name = "colExecBuyQty";
            this.colExecBuyQty.ReadOnly = true;
            // 
            // colExecSellQty
            // 
            this.colExecSellQty.DataPropertyName = "ExecSellQty";
            resources.ApplyResources(this.colExecSellQty, "colExecSellQty");
            this.colExecSellQty.Name = "colExecSellQty";
            this.colExecSellQty.ReadOnly = true;
            // 
            // colOpenQty
            // 
            this.colOpenQty.DataPropertyName = "OpenQty";
            resources.ApplyResources(this.colOpenQty, "colOpenQty");
            this.colOpenQty.Name = "colOpenQty";
            this.colOpenQty.ReadOnly = true;
            // 
            // colRemainingQty
            // 
            this.colRemainingQty.DataPropertyName = "RemainingQty";
            resources.ApplyResources(this.colRemainingQty, "colRemainingQty");
            this.colRemainingQty.Name = "colRemainingQty";
            this.colRemainingQty.ReadOnly = true;
            // 
            // colVwapPeriod
            // 
            this.colVwapPeriod.DataPropertyName = "VwapPeriod";
            dataGridViewCellStyle8.Format = "N4";
            this.colVwapPeriod.DefaultCellStyle = dataGridViewCellStyle8;
            this.colVwapPeriod.FillWeight = 60F;
            resources.ApplyResources(this.colVwapPeriod, "colVwapPeriod");
            this.colVwapPeriod.Name = "colVwapPeriod";
            this.colVwapPeriod.ReadOnly = true;
            // 
            // colVwapDay
            // 
            this.colVwapDay.DataPropertyName = "VwapDay";
            dataGridViewCellStyle9.Format = "N4";
            this.colVwapDay.DefaultCellStyle = dataGridViewCellStyle9;
            this.colVwapDay.FillWeight = 60F;
            resources.ApplyResources(this.colVwapDay, "colVwapDay");
            this.colVwapDay.Name = "colVwapDay";
            this.colVwapDay.ReadOnly = true;
            // 
            // colStrategy
            // 
            this.colStrategy.DataPropertyName = "Strategy";
            this.colStrategy.FillWeight = 160F;
            resources.ApplyResources(this.colStrategy, "colStrategy");
            this.colStrategy.Name = "colStrategy";
            this.colStrategy.ReadOnly = true;
            // 
            // colHandlInst
            // 
            this.colHandlInst.DataPropertyName = "HandlInst";
            resources.ApplyResources(this.colHandlInst, "colHandlInst");
            this.colHandlInst.Name = "colHandlInst";
            this.colHandlInst.ReadOnly = true;
            // 
            // colOrderReason
            // 
            this.colOrderReason.DataPropertyName = "OrderReason";
            resources.ApplyResources(this.colOrderReason, "colOrderReason");
            this.colOrderReason.Name = "colOrderReason";
            this.colOrderReason.ReadOnly = true;
            // 
            // colStratCoefficientSelected
            // 
            this.colStratCoefficientSelected.DataPropertyName = "StratCoefficientSelected";
            dataGridViewCellStyle10.Format = "N3";
            dataGridViewCellStyle10.NullValue = null;
            this.colStratCoefficientSelected.DefaultCellStyle = dataGridViewCellStyle10;
            this.colStratCoefficientSelected.FillWeight = 70F;
            resources.ApplyResources(this.colStratCoefficientSelected, "colStratCoefficientSelected");
            this.colStratCoefficientSelected.Name = "colStratCoefficientSelected";
            this.colStratCoefficientSelected.ReadOnly = true;
            // 
            // colStratCoefficientExec
            // 
            this.colStratCoefficientExec.DataPropertyName = "StratCoefficientExec";
            resources.ApplyResources(this.colStratCoefficientExec, "colStratCoefficientExec");
            this.colStratCoefficientExec.Name = "colStratCoefficientExec";
            this.colStratCoefficientExec.ReadOnly = true;
            // 
            // colStartTime
            // 
            this.colStartTime.DataPropertyName = "StartTime";
            dataGridViewCellStyle11.Format = "MT";
            dataGridViewCellStyle11.NullValue = null;
            this.colStartTime.DefaultCellStyle = dataGridViewCellStyle11;
            this.colStartTime.FillWeight = 60F;
            resources.ApplyResources(this.colStartTime, "colStartTime");
            this.colStartTime.Name = "colStartTime";
            this.colStartTime.ReadOnly = true;
            // 
            // colEndTime
            // 
            this.colEndTime.DataPropertyName = "EndTime";
            dataGridViewCellStyle12.Format = "MT";
            dataGridViewCellStyle12.NullValue = null;
            this.colEndTime.DefaultCellStyle = dataGridViewCellStyle12;
            this.colEndTime.FillWeight = 60F;
            resources.ApplyResources(this.colEndTime, "colEndTime");
            this.colEndTime.Name = "colEndTime";
            this.colEndTime.ReadOnly = true;
            // 
            // colTime
            // 
            this.colTime.DataPropertyName = "EndTime";
            dataGridViewCellStyle13.Format = "HH:mm:ss";
            this.colTime.DefaultCellStyle = dataGridViewCellStyle13;
            resources.ApplyResources(this.colTime, "colTime");
            this.colTime.Name = "colTime";
            this.colTime.ReadOnly = true;
            // 
            // colExchange
            // 
            this.colExchange.DataPropertyName = "Exchange";
            resources.ApplyResources(this.colExchange, "colExchange");
            this.colExchange.Name = "colExchange";
            this.colExchange.ReadOnly = true;
            // 
            // colDate
            // 
            this.colDate.DataPropertyName = "Date";
            resources.ApplyResources(this.colDate, "colDate");
            this.colDate.Name = "colDate";
            this.colDate.ReadOnly = true;
            // 
            // colGain
            // 
            this.colGain.DataPropertyName = "Gain";
            dataGridViewCellStyle14.Format = "N";
            this.colGain.DefaultCellStyle = dataGridViewCellStyle14;
            resources.ApplyResources(this.colGain, "colGain");
            this.colGain.Name = "colGain";
            this.colGain.ReadOnly = true;
            // 
            // colPercGain
            // 
            this.colPercGain.DataPropertyName = "PercGain";
            dataGridViewCellStyle15.Format = "N4";
            this.colPercGain.DefaultCellStyle = dataGridViewCellStyle15;
            resources.ApplyResources(this.colPercGain, "colPercGain");
            this.colPercGain.Name = "colPercGain";
            this.colPercGain.ReadOnly = true;
            // 
            // colNetResultDay
            // 
            this.colNetResultDay.DataPropertyName = "NetResultDay";
            dataGridViewCellStyle16.Format = "N2";
            this.colNetResultDay.DefaultCellStyle = dataGridViewCellStyle16;
            this.colNetResultDay.FillWeight = 120F;
            resources.ApplyResources(this.colNetResultDay, "colNetResultDay");
            this.colNetResultDay.Name = "colNetResultDay";
            this.colNetResultDay.ReadOnly = true;
            // 
            // colDiffPeriod
            // 
            this.colDiffPeriod.DataPropertyName = "DiffPeriod";
            dataGridViewCellStyle17.Format = "N3";
            this.colDiffPeriod.DefaultCellStyle = dataGridViewCellStyle17;
            resources.ApplyResources(this.colDiffPeriod, "colDiffPeriod");
            this.colDiffPeriod.Name = "colDiffPeriod";
            this.colDiffPeriod.ReadOnly = true;
            // 
            // colDiffDay
            // 
            this.colDiffDay.DataPropertyName = "DiffDay";
            dataGridViewCellStyle18.Format = "N3";
            this.colDiffDay.DefaultCellStyle = dataGridViewCellStyle18;
            resources.ApplyResources(this.colDiffDay, "colDiffDay");
            this.colDiffDay.Name = "colDiffDay";
            this.colDiffDay.ReadOnly = true;
            // 
            // colStatus
            // 
            this.colStatus.DataPropertyName = "Status";
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.Name = "colStatus";
            this.colStatus.ReadOnly = true;
            // 
            // colNrSent
            // 
            this.colNrSent.DataPropertyName = "NrSent";
            resources.ApplyResources(this.colNrSent, "colNrSent");
            this.colNrSent.Name = "colNrSent";
            this.colNrSent.ReadOnly = true;
            // 
            // colNrExecuted
            // 
            this.colNrExecuted.DataPropertyName = "NrExecuted";
            resources.ApplyResources(this.colNrExecuted, "colNrExecuted");
            this.colNrExecuted.Name = "colNrExecuted";
            this.colNrExecuted.ReadOnly = true;
            // 
            // colNrCanceled
            // 
            this.colNrCanceled.DataPropertyName = "NrCanceled";
            resources.ApplyResources(this.colNrCanceled, "colNrCanceled");
            this.colNrCanceled.Name = "colNrCanceled";
            this.colNrCanceled.ReadOnly = true;
            // 
            // colNrRejected
            // 
            this.colNrRejected.DataPropertyName = "NrRejected";
            resources.ApplyResources(this.colNrRejected, "colNrRejected");
            this.colNrRejected.Name = "colNrRejected";
            this.colNrRejected.ReadOnly = true;
            // 
            // colNrReplaced
            // 
            this.colNrReplaced.DataPropertyName = "NrReplaced";
            resources.ApplyResources(this.colNrReplaced, "colNrReplaced");
            this.colNrReplaced.Name = "colNrReplaced";
            this.colNrReplaced.ReadOnly = true;
            // 
            // colNumRobotOrders
            // 
            this.colNumRobotOrders.DataPropertyName = "NumRobotOrders";
            resources.ApplyResources(this.colNumRobotOrders, "colNumRobotOrders");
            this.colNumRobotOrders.Name = "colNumRobotOrders";
            this.colNumRobotOrders.ReadOnly = true;
            // 
            // colNumLegs
            // 
            this.colNumLegs.DataPropertyName = "NumLegs";
            resources.ApplyResources(this.colNumLegs, "colNumLegs");
            this.colNumLegs.Name = "colNumLegs";
            this.colNumLegs.ReadOnly = true;
            // 
            // FrmReport
            // 
            this.AcceptButton = this.btnRefresh;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ucProgress);
            this.Controls.Add(this.txtDebugSort);
            this.Controls.Add(this.lblDebugSort);
            this.Controls.Add(this.pnlNoFullExecutedRealExecReportHistorySent);
            this.Controls.Add(this.btnRequestHistory);
            this.Controls.Add(this.dtg);
            this.Controls.Add(this.chkOnlyExec);
            this.Controls.Add(this.flpNetTotalInfo);
            this.Controls.Add(this.chkTotalLine);
            this.Controls.Add(this.lblRequestHistory);
            this.Controls.Add(this.dtpStartDate);
            this.Controls.Add(this.ucFilter);
            this.Controls.Add(this.svr);
            this.Controls.Add(this.chkNetTotal);
            this.Controls.Add(this.dtpEndDate);
            this.Controls.Add(this.dtpStartTime);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.cmbGroupBy);
            this.Controls.Add(this.lblGroupBy);
            this.Controls.Add(this.cmbSubTotal);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbVirtualOrder);
            this.Controls.Add(this.dtpEndTime);
            this.Controls.Add(this.cmbClient);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.cmbFormat);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblTimeTo);
            this.Controls.Add(this.label9);
            this.Name = "FrmReport";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmReport_FormClosed);
            this.Load += new System.EventHandler(this.FrmReport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.ctxReport.ResumeLayout(false);
            this.ctxColumnsExtra.ResumeLayout(false);
            this.pnlNoFullExecutedRealExecReportHistorySent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.flpNetTotalInfo.ResumeLayout(false);
            this.flpNetTotalInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
