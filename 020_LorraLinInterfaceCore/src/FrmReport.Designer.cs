namespace LorraLin.Interface.Core
{
    partial class FrmReport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmReport));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ctxReport = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.dtg = new System.Windows.Forms.DataGridView();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbClient = new LorraLin.Interface.Core.CmbClientAccount();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.svr = new LorraLin.Interface.Core.StrategyValueRequest();
            this.lblGroupBy = new System.Windows.Forms.Label();
            this.cmbGroupBy = new System.Windows.Forms.ComboBox();
            this.chkOnlyExec = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.cmbVirtualOrder = new LorraLin.Interface.Core.OnDemandComboBox();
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
            this.lblRequestHistory = new System.Windows.Forms.Label();
            this.pnlNoFullExecutedRealExecReportHistorySent = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnNoFullExecutedRealExecReportHistorySent = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbFormat = new System.Windows.Forms.ComboBox();
            this.ucFilter = new LorraLin.Interface.Core.UcFilter();
            this.flpNetTotalInfo = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbSubTotal = new System.Windows.Forms.ComboBox();
            this.chkTotalLine = new System.Windows.Forms.CheckBox();
            this.txtDebugSort = new System.Windows.Forms.TextBox();
            this.lblDebugSort = new System.Windows.Forms.Label();
            this.ucProgress = new LorraLin.Interface.Core.UcProgress();
            this.ctxColumnsExtra = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiLoadSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMakeColumnsDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMaxDecimalPlaces = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCmbMaxDecimalPlaces = new System.Windows.Forms.ToolStripComboBox();
            this.ctxReport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.pnlNoFullExecutedRealExecReportHistorySent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.ctxColumnsExtra.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctxReport
            // 
            this.ctxReport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiCopy});
            this.ctxReport.Name = "ctxReport";
            resources.ApplyResources(this.ctxReport, "ctxReport");
            // 
            // tsiCopy
            // 
            this.tsiCopy.Name = "tsiCopy";
            resources.ApplyResources(this.tsiCopy, "tsiCopy");
            this.tsiCopy.Click += new System.EventHandler(this.tsiCopy_Click);
            // 
            // dtg
            // 
            this.dtg.AllowUserToAddRows = false;
            this.dtg.AllowUserToDeleteRows = false;
            this.dtg.AllowUserToOrderColumns = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dtg.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.ContextMenuStrip = this.ctxReport;
            this.dtg.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dtg.Name = "dtg";
            this.dtg.ReadOnly = true;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dtg.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dtg.SelectionChanged += new System.EventHandler(this.dtg_SelectionChanged);
            this.dtg.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtg_CellValueChanged);
            this.dtg.CurrentCellDirtyStateChanged += new System.EventHandler(this.dtg_CurrentCellDirtyStateChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbClient
            // 
            this.cmbClient.FormattingEnabled = true;
            resources.ApplyResources(this.cmbClient, "cmbClient");
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.SelectedIndexChanged += new System.EventHandler(this.cmbClient_SelectedIndexChanged);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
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
            this.cmbGroupBy.SelectedIndexChanged += new System.EventHandler(this.cmbGroupBy_SelectedIndexChanged);
            // 
            // chkOnlyExec
            // 
            resources.ApplyResources(this.chkOnlyExec, "chkOnlyExec");
            this.chkOnlyExec.Name = "chkOnlyExec";
            this.chkOnlyExec.UseVisualStyleBackColor = true;
            this.chkOnlyExec.CheckedChanged += new System.EventHandler(this.chkOnlyExec_CheckedChanged);
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.AutoEllipsis = true;
            this.label5.Name = "label5";
            // 
            // cmbVirtualOrder
            // 
            this.cmbVirtualOrder.FormattingEnabled = true;
            resources.ApplyResources(this.cmbVirtualOrder, "cmbVirtualOrder");
            this.cmbVirtualOrder.Name = "cmbVirtualOrder";
            this.cmbVirtualOrder.SelectedIndexChanged += new System.EventHandler(this.cmbVirtualOrder_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // dtpStartDate
            // 
            resources.ApplyResources(this.dtpStartDate, "dtpStartDate");
            this.dtpStartDate.Name = "dtpStartDate";
            // 
            // chkNetTotal
            // 
            resources.ApplyResources(this.chkNetTotal, "chkNetTotal");
            this.chkNetTotal.AutoEllipsis = true;
            this.chkNetTotal.Name = "chkNetTotal";
            this.chkNetTotal.UseVisualStyleBackColor = true;
            this.chkNetTotal.CheckedChanged += new System.EventHandler(this.chkNetTotal_CheckedChanged);
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
            resources.ApplyResources(this.dtpEndDate, "dtpEndDate");
            this.dtpEndDate.Name = "dtpEndDate";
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
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            // 
            // btnRequestHistory
            // 
            resources.ApplyResources(this.btnRequestHistory, "btnRequestHistory");
            this.btnRequestHistory.Name = "btnRequestHistory";
            this.btnRequestHistory.UseVisualStyleBackColor = true;
            this.btnRequestHistory.Click += new System.EventHandler(this.btnRequestHistory_Click);
            // 
            // colType
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.colType.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.colType, "colType");
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            // 
            // colRealOrderId
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.colRealOrderId.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.colRealOrderId, "colRealOrderId");
            this.colRealOrderId.Name = "colRealOrderId";
            this.colRealOrderId.ReadOnly = true;
            // 
            // Column7
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Column7.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.Column7, "Column7");
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            // 
            // colClientName
            // 
            resources.ApplyResources(this.colClientName, "colClientName");
            this.colClientName.Name = "colClientName";
            this.colClientName.ReadOnly = true;
            // 
            // colClientAccount
            // 
            resources.ApplyResources(this.colClientAccount, "colClientAccount");
            this.colClientAccount.Name = "colClientAccount";
            this.colClientAccount.ReadOnly = true;
            // 
            // colTraderId
            // 
            resources.ApplyResources(this.colTraderId, "colTraderId");
            this.colTraderId.Name = "colTraderId";
            this.colTraderId.ReadOnly = true;
            // 
            // colTraderRole
            // 
            resources.ApplyResources(this.colTraderRole, "colTraderRole");
            this.colTraderRole.Name = "colTraderRole";
            this.colTraderRole.ReadOnly = true;
            // 
            // colSymbol
            // 
            resources.ApplyResources(this.colSymbol, "colSymbol");
            this.colSymbol.Name = "colSymbol";
            this.colSymbol.ReadOnly = true;
            // 
            // colExpireDate
            // 
            resources.ApplyResources(this.colExpireDate, "colExpireDate");
            this.colExpireDate.Name = "colExpireDate";
            this.colExpireDate.ReadOnly = true;
            // 
            // colUserText
            // 
            resources.ApplyResources(this.colUserText, "colUserText");
            this.colUserText.Name = "colUserText";
            this.colUserText.ReadOnly = true;
            // 
            // colOrderSide
            // 
            resources.ApplyResources(this.colOrderSide, "colOrderSide");
            this.colOrderSide.Name = "colOrderSide";
            this.colOrderSide.ReadOnly = true;
            // 
            // colConfAveragePrice
            // 
            resources.ApplyResources(this.colConfAveragePrice, "colConfAveragePrice");
            this.colConfAveragePrice.Name = "colConfAveragePrice";
            this.colConfAveragePrice.ReadOnly = true;
            // 
            // colConfQty
            // 
            resources.ApplyResources(this.colConfQty, "colConfQty");
            this.colConfQty.Name = "colConfQty";
            this.colConfQty.ReadOnly = true;
            // 
            // colAccValue
            // 
            resources.ApplyResources(this.colAccValue, "colAccValue");
            this.colAccValue.Name = "colAccValue";
            this.colAccValue.ReadOnly = true;
            // 
            // colClosedCashQty
            // 
            resources.ApplyResources(this.colClosedCashQty, "colClosedCashQty");
            this.colClosedCashQty.Name = "colClosedCashQty";
            this.colClosedCashQty.ReadOnly = true;
            // 
            // collOrderQty
            // 
            resources.ApplyResources(this.collOrderQty, "collOrderQty");
            this.collOrderQty.Name = "collOrderQty";
            this.collOrderQty.ReadOnly = true;
            // 
            // colExecBuyQty
            // 
            resources.ApplyResources(this.colExecBuyQty, "colExecBuyQty");
            this.colExecBuyQty.Name = "colExecBuyQty";
            this.colExecBuyQty.ReadOnly = true;
            // 
            // colExecSellQty
            // 
            resources.ApplyResources(this.colExecSellQty, "colExecSellQty");
            this.colExecSellQty.Name = "colExecSellQty";
            this.colExecSellQty.ReadOnly = true;
            // 
            // colOpenQty
            // 
            resources.ApplyResources(this.colOpenQty, "colOpenQty");
            this.colOpenQty.Name = "colOpenQty";
            this.colOpenQty.ReadOnly = true;
            // 
            // colRemainingQty
            // 
            resources.ApplyResources(this.colRemainingQty, "colRemainingQty");
            this.colRemainingQty.Name = "colRemainingQty";
            this.colRemainingQty.ReadOnly = true;
            // 
            // colVwapPeriod
            // 
            resources.ApplyResources(this.colVwapPeriod, "colVwapPeriod");
            this.colVwapPeriod.Name = "colVwapPeriod";
            this.colVwapPeriod.ReadOnly = true;
            // 
            // colVwapDay
            // 
            resources.ApplyResources(this.colVwapDay, "colVwapDay");
            this.colVwapDay.Name = "colVwapDay";
            this.colVwapDay.ReadOnly = true;
            // 
            // colStrategy
            // 
            resources.ApplyResources(this.colStrategy, "colStrategy");
            this.colStrategy.Name = "colStrategy";
            this.colStrategy.ReadOnly = true;
            // 
            // colHandlInst
            // 
            resources.ApplyResources(this.colHandlInst, "colHandlInst");
            this.colHandlInst.Name = "colHandlInst";
            this.colHandlInst.ReadOnly = true;
            // 
            // colOrderReason
            // 
            resources.ApplyResources(this.colOrderReason, "colOrderReason");
            this.colOrderReason.Name = "colOrderReason";
            this.colOrderReason.ReadOnly = true;
            // 
            // colStratCoefficientSelected
            // 
            resources.ApplyResources(this.colStratCoefficientSelected, "colStratCoefficientSelected");
            this.colStratCoefficientSelected.Name = "colStratCoefficientSelected";
            this.colStratCoefficientSelected.ReadOnly = true;
            // 
            // colStratCoefficientExec
            // 
            resources.ApplyResources(this.colStratCoefficientExec, "colStratCoefficientExec");
            this.colStratCoefficientExec.Name = "colStratCoefficientExec";
            this.colStratCoefficientExec.ReadOnly = true;
            // 
            // colStartTime
            // 
            resources.ApplyResources(this.colStartTime, "colStartTime");
            this.colStartTime.Name = "colStartTime";
            this.colStartTime.ReadOnly = true;
            // 
            // colEndTime
            // 
            resources.ApplyResources(this.colEndTime, "colEndTime");
            this.colEndTime.Name = "colEndTime";
            this.colEndTime.ReadOnly = true;
            // 
            // colTime
            // 
            resources.ApplyResources(this.colTime, "colTime");
            this.colTime.Name = "colTime";
            this.colTime.ReadOnly = true;
            // 
            // colExchange
            // 
            resources.ApplyResources(this.colExchange, "colExchange");
            this.colExchange.Name = "colExchange";
            this.colExchange.ReadOnly = true;
            // 
            // colDate
            // 
            resources.ApplyResources(this.colDate, "colDate");
            this.colDate.Name = "colDate";
            this.colDate.ReadOnly = true;
            // 
            // colGain
            // 
            resources.ApplyResources(this.colGain, "colGain");
            this.colGain.Name = "colGain";
            this.colGain.ReadOnly = true;
            // 
            // colPercGain
            // 
            resources.ApplyResources(this.colPercGain, "colPercGain");
            this.colPercGain.Name = "colPercGain";
            this.colPercGain.ReadOnly = true;
            // 
            // colNetResultDay
            // 
            resources.ApplyResources(this.colNetResultDay, "colNetResultDay");
            this.colNetResultDay.Name = "colNetResultDay";
            this.colNetResultDay.ReadOnly = true;
            // 
            // colDiffPeriod
            // 
            resources.ApplyResources(this.colDiffPeriod, "colDiffPeriod");
            this.colDiffPeriod.Name = "colDiffPeriod";
            this.colDiffPeriod.ReadOnly = true;
            // 
            // colDiffDay
            // 
            resources.ApplyResources(this.colDiffDay, "colDiffDay");
            this.colDiffDay.Name = "colDiffDay";
            this.colDiffDay.ReadOnly = true;
            // 
            // colStatus
            // 
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.Name = "colStatus";
            this.colStatus.ReadOnly = true;
            // 
            // colNrSent
            // 
            resources.ApplyResources(this.colNrSent, "colNrSent");
            this.colNrSent.Name = "colNrSent";
            this.colNrSent.ReadOnly = true;
            // 
            // colNrExecuted
            // 
            resources.ApplyResources(this.colNrExecuted, "colNrExecuted");
            this.colNrExecuted.Name = "colNrExecuted";
            this.colNrExecuted.ReadOnly = true;
            // 
            // colNrCanceled
            // 
            resources.ApplyResources(this.colNrCanceled, "colNrCanceled");
            this.colNrCanceled.Name = "colNrCanceled";
            this.colNrCanceled.ReadOnly = true;
            // 
            // colNrRejected
            // 
            resources.ApplyResources(this.colNrRejected, "colNrRejected");
            this.colNrRejected.Name = "colNrRejected";
            this.colNrRejected.ReadOnly = true;
            // 
            // colNrReplaced
            // 
            resources.ApplyResources(this.colNrReplaced, "colNrReplaced");
            this.colNrReplaced.Name = "colNrReplaced";
            this.colNrReplaced.ReadOnly = true;
            // 
            // colNumRobotOrders
            // 
            resources.ApplyResources(this.colNumRobotOrders, "colNumRobotOrders");
            this.colNumRobotOrders.Name = "colNumRobotOrders";
            this.colNumRobotOrders.ReadOnly = true;
            // 
            // colNumLegs
            // 
            resources.ApplyResources(this.colNumLegs, "colNumLegs");
            this.colNumLegs.Name = "colNumLegs";
            this.colNumLegs.ReadOnly = true;
            // 
            // lblRequestHistory
            // 
            resources.ApplyResources(this.lblRequestHistory, "lblRequestHistory");
            this.lblRequestHistory.AutoEllipsis = true;
            this.lblRequestHistory.Name = "lblRequestHistory";
            // 
            // pnlNoFullExecutedRealExecReportHistorySent
            // 
            this.pnlNoFullExecutedRealExecReportHistorySent.BackColor = System.Drawing.Color.Transparent;
            this.pnlNoFullExecutedRealExecReportHistorySent.Controls.Add(this.label1);
            this.pnlNoFullExecutedRealExecReportHistorySent.Controls.Add(this.pictureBox2);
            this.pnlNoFullExecutedRealExecReportHistorySent.Controls.Add(this.label8);
            this.pnlNoFullExecutedRealExecReportHistorySent.Controls.Add(this.pictureBox1);
            this.pnlNoFullExecutedRealExecReportHistorySent.Controls.Add(this.btnNoFullExecutedRealExecReportHistorySent);
            this.pnlNoFullExecutedRealExecReportHistorySent.Controls.Add(this.label9);
            resources.ApplyResources(this.pnlNoFullExecutedRealExecReportHistorySent, "pnlNoFullExecutedRealExecReportHistorySent");
            this.pnlNoFullExecutedRealExecReportHistorySent.Name = "pnlNoFullExecutedRealExecReportHistorySent";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1.Name = "label1";
            this.label1.Paint += new System.Windows.Forms.PaintEventHandler(this.Label1_Paint);
            this.label1.MouseLeave += new System.EventHandler(this.Label1_MouseLeave);
            this.label1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Label1_MouseMove);
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Image = global::LorraLin.Interface.Core.Properties.Resources.exclamation_mark;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Red;
            this.label8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label8.Name = "label8";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.pictureBox1.Image = global::LorraLin.Interface.Core.Properties.Resources.BackButtonDisabled;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btnNoFullExecutedRealExecReportHistorySent
            // 
            resources.ApplyResources(this.btnNoFullExecutedRealExecReportHistorySent, "btnNoFullExecutedRealExecReportHistorySent");
            this.btnNoFullExecutedRealExecReportHistorySent.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnNoFullExecutedRealExecReportHistorySent.Name = "btnNoFullExecutedRealExecReportHistorySent";
            this.btnNoFullExecutedRealExecReportHistorySent.Paint += new System.Windows.Forms.PaintEventHandler(this.RowButton_Paint);
            this.btnNoFullExecutedRealExecReportHistorySent.Click += new System.EventHandler(this.Btn_Click);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // cmbFormat
            // 
            this.cmbFormat.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFormat, "cmbFormat");
            this.cmbFormat.Name = "cmbFormat";
            this.cmbFormat.SelectedIndexChanged += new System.EventHandler(this.cmbFormat_SelectedIndexChanged);
            // 
            // ucFilter
            // 
            this.ucFilter.FillEmptySpaceWithFilters = false;
            resources.ApplyResources(this.ucFilter, "ucFilter");
            this.ucFilter.Name = "ucFilter";
            // 
            // flpNetTotalInfo
            // 
            this.flpNetTotalInfo.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.flpNetTotalInfo, "flpNetTotalInfo");
            this.flpNetTotalInfo.Name = "flpNetTotalInfo";
            this.flpNetTotalInfo.Layout += new System.Windows.Forms.LayoutEventHandler(this.flpNetTotalInfo_Layout);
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
            // chkTotalLine
            // 
            resources.ApplyResources(this.chkTotalLine, "chkTotalLine");
            this.chkTotalLine.Checked = true;
            this.chkTotalLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTotalLine.Name = "chkTotalLine";
            this.chkTotalLine.UseVisualStyleBackColor = true;
            this.chkTotalLine.CheckedChanged += new System.EventHandler(this.chkTotalLine_CheckedChanged);
            // 
            // txtDebugSort
            // 
            resources.ApplyResources(this.txtDebugSort, "txtDebugSort");
            this.txtDebugSort.BackColor = System.Drawing.SystemColors.Info;
            this.txtDebugSort.Name = "txtDebugSort";
            this.txtDebugSort.ReadOnly = true;
            // 
            // lblDebugSort
            // 
            resources.ApplyResources(this.lblDebugSort, "lblDebugSort");
            this.lblDebugSort.Name = "lblDebugSort";
            // 
            // ucProgress
            // 
            resources.ApplyResources(this.ucProgress, "ucProgress");
            this.ucProgress.Name = "ucProgress";
            this.ucProgress.ProgressVisible = false;
            // 
            // ctxColumnsExtra
            // 
            this.ctxColumnsExtra.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiLoadSave,
            this.tsiMakeColumnsDefault,
            this.tsiMaxDecimalPlaces});
            this.ctxColumnsExtra.Name = "ctxColumnsExtra";
            resources.ApplyResources(this.ctxColumnsExtra, "ctxColumnsExtra");
            // 
            // tsiLoadSave
            // 
            this.tsiLoadSave.Name = "tsiLoadSave";
            resources.ApplyResources(this.tsiLoadSave, "tsiLoadSave");
            this.tsiLoadSave.Click += new System.EventHandler(this.tsiLoadSave_Click);
            // 
            // tsiMakeColumnsDefault
            // 
            this.tsiMakeColumnsDefault.Name = "tsiMakeColumnsDefault";
            resources.ApplyResources(this.tsiMakeColumnsDefault, "tsiMakeColumnsDefault");
            this.tsiMakeColumnsDefault.Click += new System.EventHandler(this.tsiMakeColumnsDefault_Click);
            // 
            // tsiMaxDecimalPlaces
            // 
            this.tsiMaxDecimalPlaces.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiCmbMaxDecimalPlaces});
            this.tsiMaxDecimalPlaces.Name = "tsiMaxDecimalPlaces";
            resources.ApplyResources(this.tsiMaxDecimalPlaces, "tsiMaxDecimalPlaces");
            // 
            // tsiCmbMaxDecimalPlaces
            // 
            this.tsiCmbMaxDecimalPlaces.Items.AddRange(new object[] {
            resources.GetString("tsiCmbMaxDecimalPlaces.Items"),
            resources.GetString("tsiCmbMaxDecimalPlaces.Items1"),
            resources.GetString("tsiCmbMaxDecimalPlaces.Items2"),
            resources.GetString("tsiCmbMaxDecimalPlaces.Items3"),
            resources.GetString("tsiCmbMaxDecimalPlaces.Items4"),
            resources.GetString("tsiCmbMaxDecimalPlaces.Items5"),
            resources.GetString("tsiCmbMaxDecimalPlaces.Items6"),
            resources.GetString("tsiCmbMaxDecimalPlaces.Items7")});
            this.tsiCmbMaxDecimalPlaces.Name = "tsiCmbMaxDecimalPlaces";
            resources.ApplyResources(this.tsiCmbMaxDecimalPlaces, "tsiCmbMaxDecimalPlaces");
            this.tsiCmbMaxDecimalPlaces.DropDownClosed += new System.EventHandler(this.tsiCmbMaxDecimalPlaces_DropDownClosed);
            // 
            // FrmReport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbFormat);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.lblDebugSort);
            this.Controls.Add(this.txtDebugSort);
            this.Controls.Add(this.chkTotalLine);
            this.Controls.Add(this.cmbSubTotal);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.flpNetTotalInfo);
            this.Controls.Add(this.lblRequestHistory);
            this.Controls.Add(this.btnRequestHistory);
            this.Controls.Add(this.dtpStartTime);
            this.Controls.Add(this.dtpEndTime);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblTimeTo);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.dtpEndDate);
            this.Controls.Add(this.chkNetTotal);
            this.Controls.Add(this.dtpStartDate);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbVirtualOrder);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.chkOnlyExec);
            this.Controls.Add(this.cmbGroupBy);
            this.Controls.Add(this.lblGroupBy);
            this.Controls.Add(this.cmbClient);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ucFilter);
            this.Controls.Add(this.pnlNoFullExecutedRealExecReportHistorySent);
            this.Controls.Add(this.dtg);
            this.Controls.Add(this.ucProgress);
            this.Name = "FrmReport";
            this.Shown += new System.EventHandler(this.FrmReport_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmReport_FormClosed);
            this.Controls.SetChildIndex(this.dtg, 0);
            this.Controls.SetChildIndex(this.ucProgress, 0);
            this.Controls.SetChildIndex(this.pnlNoFullExecutedRealExecReportHistorySent, 0);
            this.Controls.SetChildIndex(this.ucFilter, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.cmbClient, 0);
            this.Controls.SetChildIndex(this.lblGroupBy, 0);
            this.Controls.SetChildIndex(this.cmbGroupBy, 0);
            this.Controls.SetChildIndex(this.chkOnlyExec, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.cmbVirtualOrder, 0);
            this.Controls.SetChildIndex(this.label6, 0);
            this.Controls.SetChildIndex(this.dtpStartDate, 0);
            this.Controls.SetChildIndex(this.chkNetTotal, 0);
            this.Controls.SetChildIndex(this.dtpEndDate, 0);
            this.Controls.SetChildIndex(this.label7, 0);
            this.Controls.SetChildIndex(this.lblTimeTo, 0);
            this.Controls.SetChildIndex(this.lblTime, 0);
            this.Controls.SetChildIndex(this.dtpEndTime, 0);
            this.Controls.SetChildIndex(this.dtpStartTime, 0);
            this.Controls.SetChildIndex(this.btnRequestHistory, 0);
            this.Controls.SetChildIndex(this.lblRequestHistory, 0);
            this.Controls.SetChildIndex(this.flpNetTotalInfo, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.cmbSubTotal, 0);
            this.Controls.SetChildIndex(this.chkTotalLine, 0);
            this.Controls.SetChildIndex(this.txtDebugSort, 0);
            this.Controls.SetChildIndex(this.lblDebugSort, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.label9, 0);
            this.Controls.SetChildIndex(this.cmbFormat, 0);
            this.ctxReport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.pnlNoFullExecutedRealExecReportHistorySent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ctxColumnsExtra.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.DataGridView dtg;
        private System.Windows.Forms.Label label2;
        private CmbClientAccount cmbClient;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Label lblGroupBy;
        private System.Windows.Forms.ComboBox cmbGroupBy;
        private System.Windows.Forms.CheckBox chkOnlyExec;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label label5;
        private OnDemandComboBox cmbVirtualOrder;
        private System.Windows.Forms.ContextMenuStrip ctxColumnsExtra;
        private System.Windows.Forms.ToolStripMenuItem tsiLoadSave;
        private System.Windows.Forms.ToolStripMenuItem tsiMakeColumnsDefault;
        private System.Windows.Forms.ContextMenuStrip ctxReport;
        private System.Windows.Forms.ToolStripMenuItem tsiCopy;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.DateTimePicker dtpStartDate;
        private System.Windows.Forms.CheckBox chkNetTotal;
        private System.Windows.Forms.DateTimePicker dtpEndDate;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblTimeTo;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.DateTimePicker dtpEndTime;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.Button btnRequestHistory;
        private System.Windows.Forms.DataGridViewTextBoxColumn colType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRealOrderId;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
        private System.Windows.Forms.DataGridViewTextBoxColumn colClientName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colClientAccount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTraderId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTraderRole;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExpireDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUserText;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrderSide;
        private System.Windows.Forms.DataGridViewTextBoxColumn colConfAveragePrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colConfQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAccValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn colClosedCashQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn collOrderQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExecBuyQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExecSellQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOpenQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRemainingQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVwapPeriod;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVwapDay;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStrategy;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHandlInst;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrderReason;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStratCoefficientSelected;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStratCoefficientExec;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStartTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEndTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExchange;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGain;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPercGain;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNetResultDay;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDiffPeriod;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDiffDay;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNrSent;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNrExecuted;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNrCanceled;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNrRejected;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNrReplaced;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumRobotOrders;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumLegs;
        private System.Windows.Forms.Label lblRequestHistory;
        private System.Windows.Forms.Panel pnlNoFullExecutedRealExecReportHistorySent;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label btnNoFullExecutedRealExecReportHistorySent;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbFormat;
        private UcFilter ucFilter;
        private System.Windows.Forms.ToolStripMenuItem tsiMaxDecimalPlaces;
        private System.Windows.Forms.ToolStripComboBox tsiCmbMaxDecimalPlaces;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flpNetTotalInfo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbSubTotal;
        private System.Windows.Forms.CheckBox chkTotalLine;
        private System.Windows.Forms.TextBox txtDebugSort;
        private System.Windows.Forms.Label lblDebugSort;
        private UcProgress ucProgress;
    }
}
