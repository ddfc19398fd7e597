using System;
using System.Windows.Forms;

using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
    partial class FrmCashCarry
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCashCarry));
            this.txtMaxReplacement = new System.Windows.Forms.TextBox();
            this.lblMaxReplacement = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.chkAutoWorkDays = new System.Windows.Forms.CheckBox();
            this.nudWorkDays = new System.Windows.Forms.NumericUpDown();
            this.lblOrderQty = new System.Windows.Forms.Label();
            this.lblWorkDays = new System.Windows.Forms.Label();
            this.pnlIndexStocks = new System.Windows.Forms.Panel();
            this.lblDetachIndexStocks = new System.Windows.Forms.Label();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.cmbSymbol = new System.Windows.Forms.ComboBox();
            this.cmbClient = new System.Windows.Forms.ComboBox();
            this.lblRate = new System.Windows.Forms.Label();
            this.lblClient = new System.Windows.Forms.Label();
            this.txtRate = new System.Windows.Forms.TextBox();
            this.cmbBookDepth = new System.Windows.Forms.ComboBox();
            this.lblBookDepth = new System.Windows.Forms.Label();
            this.nudOrderQty = new System.Windows.Forms.NumericUpDown();
            this.lblDifference = new System.Windows.Forms.Label();
            this.nudDifference = new System.Windows.Forms.NumericUpDown();
            this.lblPartialQty = new System.Windows.Forms.Label();
            this.nudPartialQty = new System.Windows.Forms.NumericUpDown();
            this.lblMaxJumpPercent = new System.Windows.Forms.Label();
            this.nudMaxJumpPercent = new System.Windows.Forms.NumericUpDown();
            this.chkJumpCorrectQty = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblFormulaTitle = new System.Windows.Forms.Label();
            this.flpFormula = new System.Windows.Forms.FlowLayoutPanel();
            this.label10 = new System.Windows.Forms.Label();
            this.lblMktDiff = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.flpBuy = new System.Windows.Forms.FlowLayoutPanel();
            this.lblCurFut = new System.Windows.Forms.Label();
            this.lblCurFutInfo = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.flpSell = new System.Windows.Forms.FlowLayoutPanel();
            this.lblCurInd = new System.Windows.Forms.Label();
            this.lblCurIndInfo = new System.Windows.Forms.Label();
            this.lblExecCondition = new System.Windows.Forms.Label();
            this.lblEstDiff = new LorraLin.Interface.Core.LblSelCoef();
            this.chkCompensateSigma = new System.Windows.Forms.CheckBox();
            this.lblBvspTheoreticalQty = new System.Windows.Forms.Label();
            this.lblTheoreticalQtyBvsp = new System.Windows.Forms.Label();
            this.btnCalendar = new System.Windows.Forms.Button();
            this.chkInvert = new System.Windows.Forms.CheckBox();
            this.lblRateSource = new System.Windows.Forms.Label();
            this.lblExecutionOption = new System.Windows.Forms.Label();
            this.cmbExecutionOption = new System.Windows.Forms.ComboBox();
            this.lblIndexCompDate = new System.Windows.Forms.Label();
            this.picIndexCompDate = new System.Windows.Forms.PictureBox();
            this.lnkUseFromSiteOrRobot = new System.Windows.Forms.LinkLabel();
            this.lnkLoadFromSite = new System.Windows.Forms.LinkLabel();
            this.lblIndexLoadedFromSite = new System.Windows.Forms.Label();
            this.chkAggressiveProclaim = new System.Windows.Forms.CheckBox();
            this.chkFollowProclaim = new System.Windows.Forms.CheckBox();
            this.flpCheckboxes = new System.Windows.Forms.FlowLayoutPanel();
            this.chkProclaim = new System.Windows.Forms.CheckBox();
            this.chkIgnoreCumQuantity = new System.Windows.Forms.CheckBox();
            this.chkUsePriority = new System.Windows.Forms.CheckBox();
            this.chkResetOrder = new System.Windows.Forms.CheckBox();
            this.chkKeepAveragePrice = new System.Windows.Forms.CheckBox();
            this.chkOnlyGoodForAuction = new System.Windows.Forms.CheckBox();
            this.chkTwapEffect = new System.Windows.Forms.CheckBox();
            this.chkUseFraction = new System.Windows.Forms.CheckBox();
            this.chkSuspendSpreadClose = new System.Windows.Forms.CheckBox();
            this.lblMaxLostPoints = new System.Windows.Forms.Label();
            this.nudMaxLostPoints = new System.Windows.Forms.NumericUpDown();
            this.nudMaxJumpPercent2 = new System.Windows.Forms.NumericUpDown();
            this.nudLastPricePercentLimit = new System.Windows.Forms.NumericUpDown();
            this.nudMaxLeftPercent = new System.Windows.Forms.NumericUpDown();
            this.dtpSuspendTime = new System.Windows.Forms.DateTimePicker();
            this.cmbTimeSpan = new System.Windows.Forms.ComboBox();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.nudChangeInterval = new System.Windows.Forms.NumericUpDown();
            this.lblMaxJumpPercent2 = new System.Windows.Forms.Label();
            this.lblLastPricePercentLimit = new System.Windows.Forms.Label();
            this.lblMaxLeftPercent = new System.Windows.Forms.Label();
            this.tlpFormula = new System.Windows.Forms.TableLayoutPanel();
            this.flpFormulaTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlTheoricalQty = new System.Windows.Forms.Panel();
            this.pnlFormulaTitle = new System.Windows.Forms.Panel();
            this.pnlSymbol = new System.Windows.Forms.Panel();
            this.chkOperateSymbol0 = new System.Windows.Forms.CheckBox();
            this.pnlRate = new System.Windows.Forms.Panel();
            this.pnlClient = new System.Windows.Forms.Panel();
            this.pnlOrderQty = new System.Windows.Forms.Panel();
            this.pnlPartialQty = new System.Windows.Forms.Panel();
            this.pnlWorkDays = new System.Windows.Forms.Panel();
            this.pnlMaxReplacement = new System.Windows.Forms.Panel();
            this.pnlDifference = new System.Windows.Forms.Panel();
            this.pnlBookDepth = new System.Windows.Forms.Panel();
            this.pnlExecutionOption = new System.Windows.Forms.Panel();
            this.pnlLastPricePercentLimit = new System.Windows.Forms.Panel();
            this.pnlMaxJumpPercent = new System.Windows.Forms.Panel();
            this.pnlMaxJumpPercent2 = new System.Windows.Forms.Panel();
            this.pnlMaxLostPoints = new System.Windows.Forms.Panel();
            this.pnlMaxLeftPercent = new System.Windows.Forms.Panel();
            this.pnlSuspendTime = new System.Windows.Forms.Panel();
            this.lblSuspendTime = new System.Windows.Forms.Label();
            this.pnlTimeSpan = new System.Windows.Forms.Panel();
            this.lblTimeSpan = new System.Windows.Forms.Label();
            this.pnlEndTime = new System.Windows.Forms.Panel();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.pnlStartTime = new System.Windows.Forms.Panel();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.chkUseExecutionStartTime = new System.Windows.Forms.CheckBox();
            this.pnlChangeInterval = new System.Windows.Forms.Panel();
            this.lblChangeInterval = new System.Windows.Forms.Label();
            this.flplIndexCompDate = new System.Windows.Forms.FlowLayoutPanel();
            this.lblApiResponseTime = new System.Windows.Forms.Label();
            this.lblUpdateSite = new System.Windows.Forms.LinkLabel();
            this.nudIntervalAdder = new System.Windows.Forms.NumericUpDown();
            this.pnlIntervalAdder = new System.Windows.Forms.Panel();
            this.lblIntervalAdder = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblCoef2 = new System.Windows.Forms.Label();
            this.txtCoef2 = new System.Windows.Forms.TextBox();
            this.tmTimeUpdate = new System.Windows.Forms.Timer(this.components);
            this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.flpCoef2 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCoef2 = new System.Windows.Forms.Button();
            this.pnlEndDate = new System.Windows.Forms.Panel();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.chkEndDate = new System.Windows.Forms.CheckBox();
            this.flpHedgeRatio = new System.Windows.Forms.FlowLayoutPanel();
            this.lblHedgeRatio = new System.Windows.Forms.Label();
            this.txtHedgeRatio = new System.Windows.Forms.TextBox();
            this.tlpIndexCompDate = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.nudWorkDays)).BeginInit();
            this.pnlIndexStocks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOrderQty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDifference)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxJumpPercent)).BeginInit();
            this.flpFormula.SuspendLayout();
            this.flpBuy.SuspendLayout();
            this.flpSell.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIndexCompDate)).BeginInit();
            this.flpCheckboxes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxLostPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxJumpPercent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLastPricePercentLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxLeftPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudChangeInterval)).BeginInit();
            this.tlpFormula.SuspendLayout();
            this.flpFormulaTitle.SuspendLayout();
            this.pnlTheoricalQty.SuspendLayout();
            this.pnlFormulaTitle.SuspendLayout();
            this.pnlSymbol.SuspendLayout();
            this.pnlRate.SuspendLayout();
            this.pnlClient.SuspendLayout();
            this.pnlOrderQty.SuspendLayout();
            this.pnlPartialQty.SuspendLayout();
            this.pnlWorkDays.SuspendLayout();
            this.pnlMaxReplacement.SuspendLayout();
            this.pnlDifference.SuspendLayout();
            this.pnlBookDepth.SuspendLayout();
            this.pnlExecutionOption.SuspendLayout();
            this.pnlLastPricePercentLimit.SuspendLayout();
            this.pnlMaxJumpPercent.SuspendLayout();
            this.pnlMaxJumpPercent2.SuspendLayout();
            this.pnlMaxLostPoints.SuspendLayout();
            this.pnlMaxLeftPercent.SuspendLayout();
            this.pnlSuspendTime.SuspendLayout();
            this.pnlTimeSpan.SuspendLayout();
            this.pnlEndTime.SuspendLayout();
            this.pnlStartTime.SuspendLayout();
            this.pnlChangeInterval.SuspendLayout();
            this.flplIndexCompDate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIntervalAdder)).BeginInit();
            this.pnlIntervalAdder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
            this.flpCoef2.SuspendLayout();
            this.pnlEndDate.SuspendLayout();
            this.flpHedgeRatio.SuspendLayout();
            this.tlpIndexCompDate.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtMaxReplacement
            // 
            this.warningProvider.SetIconAlignment(this.txtMaxReplacement, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtMaxReplacement.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtMaxReplacement, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtMaxReplacement.IconAlignment1"))));
            resources.ApplyResources(this.txtMaxReplacement, "txtMaxReplacement");
            this.txtMaxReplacement.Name = "txtMaxReplacement";
            // 
            // lblMaxReplacement
            // 
            resources.ApplyResources(this.lblMaxReplacement, "lblMaxReplacement");
            this.lblMaxReplacement.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxReplacement.Name = "lblMaxReplacement";
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 500000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 100;
            // 
            // chkAutoWorkDays
            // 
            resources.ApplyResources(this.chkAutoWorkDays, "chkAutoWorkDays");
            this.chkAutoWorkDays.Checked = true;
            this.chkAutoWorkDays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoWorkDays.Name = "chkAutoWorkDays";
            this.chkAutoWorkDays.UseVisualStyleBackColor = true;
            this.chkAutoWorkDays.CheckedChanged += new System.EventHandler(this.chkAutoWorkDays_CheckedChanged);
            // 
            // nudWorkDays
            // 
            this.warningProvider.SetIconAlignment(this.nudWorkDays, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudWorkDays.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudWorkDays, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudWorkDays.IconAlignment1"))));
            resources.ApplyResources(this.nudWorkDays, "nudWorkDays");
            this.nudWorkDays.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudWorkDays.Name = "nudWorkDays";
            this.nudWorkDays.ValueChanged += new System.EventHandler(this.nudWorkDays_ValueChanged);
            // 
            // lblOrderQty
            // 
            resources.ApplyResources(this.lblOrderQty, "lblOrderQty");
            this.lblOrderQty.BackColor = System.Drawing.Color.Transparent;
            this.lblOrderQty.Name = "lblOrderQty";
            // 
            // lblWorkDays
            // 
            resources.ApplyResources(this.lblWorkDays, "lblWorkDays");
            this.lblWorkDays.Name = "lblWorkDays";
            // 
            // pnlIndexStocks
            // 
            this.pnlIndexStocks.Controls.Add(this.lblDetachIndexStocks);
            this.warningProvider.SetIconAlignment(this.pnlIndexStocks, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlIndexStocks.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.pnlIndexStocks, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlIndexStocks.IconAlignment1"))));
            resources.ApplyResources(this.pnlIndexStocks, "pnlIndexStocks");
            this.pnlIndexStocks.Name = "pnlIndexStocks";
            // 
            // lblDetachIndexStocks
            // 
            this.lblDetachIndexStocks.Image = global::LorraLin.Interface.Core.Properties.Resources.detach;
            resources.ApplyResources(this.lblDetachIndexStocks, "lblDetachIndexStocks");
            this.lblDetachIndexStocks.Name = "lblDetachIndexStocks";
            this.lblDetachIndexStocks.Click += new System.EventHandler(this.lblDetachIndexStocks_Click);
            // 
            // lblSymbol
            // 
            resources.ApplyResources(this.lblSymbol, "lblSymbol");
            this.lblSymbol.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbol.Name = "lblSymbol";
            // 
            // cmbSymbol
            // 
            this.cmbSymbol.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbSymbol.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbSymbol.FormattingEnabled = true;
            this.warningProvider.SetIconAlignment(this.cmbSymbol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbSymbol.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.cmbSymbol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbSymbol.IconAlignment1"))));
            resources.ApplyResources(this.cmbSymbol, "cmbSymbol");
            this.cmbSymbol.Name = "cmbSymbol";
            this.cmbSymbol.TextChanged += new System.EventHandler(this.cmbSymbol_TextChanged);
            // 
            // cmbClient
            // 
            this.cmbClient.FormattingEnabled = true;
            this.warningProvider.SetIconAlignment(this.cmbClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.cmbClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient.IconAlignment1"))));
            resources.ApplyResources(this.cmbClient, "cmbClient");
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.Sorted = true;
            // 
            // lblRate
            // 
            resources.ApplyResources(this.lblRate, "lblRate");
            this.lblRate.BackColor = System.Drawing.Color.Transparent;
            this.lblRate.Name = "lblRate";
            // 
            // lblClient
            // 
            resources.ApplyResources(this.lblClient, "lblClient");
            this.lblClient.BackColor = System.Drawing.Color.Transparent;
            this.lblClient.Name = "lblClient";
            // 
            // txtRate
            // 
            this.warningProvider.SetIconAlignment(this.txtRate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtRate.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtRate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtRate.IconAlignment1"))));
            resources.ApplyResources(this.txtRate, "txtRate");
            this.txtRate.Name = "txtRate";
            this.txtRate.TextChanged += new System.EventHandler(this.txtRate_TextChanged);
            this.txtRate.Validating += new System.ComponentModel.CancelEventHandler(this.txtRate_Validating);
            // 
            // cmbBookDepth
            // 
            this.cmbBookDepth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBookDepth.FormattingEnabled = true;
            this.warningProvider.SetIconAlignment(this.cmbBookDepth, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbBookDepth.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.cmbBookDepth, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbBookDepth.IconAlignment1"))));
            resources.ApplyResources(this.cmbBookDepth, "cmbBookDepth");
            this.cmbBookDepth.Name = "cmbBookDepth";
            // 
            // lblBookDepth
            // 
            resources.ApplyResources(this.lblBookDepth, "lblBookDepth");
            this.lblBookDepth.BackColor = System.Drawing.Color.Transparent;
            this.lblBookDepth.Name = "lblBookDepth";
            // 
            // nudOrderQty
            // 
            this.warningProvider.SetIconAlignment(this.nudOrderQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudOrderQty.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudOrderQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudOrderQty.IconAlignment1"))));
            resources.ApplyResources(this.nudOrderQty, "nudOrderQty");
            this.nudOrderQty.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudOrderQty.Name = "nudOrderQty";
            this.nudOrderQty.ValueChanged += new System.EventHandler(this.nudOrderQty_ValueChanged);
            // 
            // lblDifference
            // 
            resources.ApplyResources(this.lblDifference, "lblDifference");
            this.lblDifference.BackColor = System.Drawing.Color.Transparent;
            this.lblDifference.Name = "lblDifference";
            // 
            // nudDifference
            // 
            this.nudDifference.DecimalPlaces = 2;
            this.warningProvider.SetIconAlignment(this.nudDifference, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudDifference.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudDifference, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudDifference.IconAlignment1"))));
            resources.ApplyResources(this.nudDifference, "nudDifference");
            this.nudDifference.Maximum = new decimal(new int[] {
            1215752192,
            23,
            0,
            0});
            this.nudDifference.Minimum = new decimal(new int[] {
            1215752192,
            23,
            0,
            -2147483648});
            this.nudDifference.Name = "nudDifference";
            this.nudDifference.Validating += new System.ComponentModel.CancelEventHandler(this.nudDifference_Validating);
            // 
            // lblPartialQty
            // 
            resources.ApplyResources(this.lblPartialQty, "lblPartialQty");
            this.lblPartialQty.BackColor = System.Drawing.Color.Transparent;
            this.lblPartialQty.Name = "lblPartialQty";
            // 
            // nudPartialQty
            // 
            this.warningProvider.SetIconAlignment(this.nudPartialQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudPartialQty.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudPartialQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudPartialQty.IconAlignment1"))));
            resources.ApplyResources(this.nudPartialQty, "nudPartialQty");
            this.nudPartialQty.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudPartialQty.Name = "nudPartialQty";
            // 
            // lblMaxJumpPercent
            // 
            resources.ApplyResources(this.lblMaxJumpPercent, "lblMaxJumpPercent");
            this.lblMaxJumpPercent.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxJumpPercent.Name = "lblMaxJumpPercent";
            // 
            // nudMaxJumpPercent
            // 
            this.nudMaxJumpPercent.DecimalPlaces = 4;
            this.warningProvider.SetIconAlignment(this.nudMaxJumpPercent, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMaxJumpPercent.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudMaxJumpPercent, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMaxJumpPercent.IconAlignment1"))));
            resources.ApplyResources(this.nudMaxJumpPercent, "nudMaxJumpPercent");
            this.nudMaxJumpPercent.Name = "nudMaxJumpPercent";
            // 
            // chkJumpCorrectQty
            // 
            resources.ApplyResources(this.chkJumpCorrectQty, "chkJumpCorrectQty");
            this.chkJumpCorrectQty.Checked = true;
            this.chkJumpCorrectQty.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider.SetIconAlignment(this.chkJumpCorrectQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkJumpCorrectQty.IconAlignment"))));
            this.chkJumpCorrectQty.Name = "chkJumpCorrectQty";
            this.chkJumpCorrectQty.UseVisualStyleBackColor = true;
            this.chkJumpCorrectQty.CheckedChanged += new System.EventHandler(this.chkJumpCorrectQty_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(128)))), ((int)(((byte)(209)))));
            this.label2.Name = "label2";
            // 
            // lblFormulaTitle
            // 
            resources.ApplyResources(this.lblFormulaTitle, "lblFormulaTitle");
            this.lblFormulaTitle.Name = "lblFormulaTitle";
            // 
            // flpFormula
            // 
            resources.ApplyResources(this.flpFormula, "flpFormula");
            this.flpFormula.Controls.Add(this.label10);
            this.flpFormula.Controls.Add(this.lblMktDiff);
            this.flpFormula.Controls.Add(this.label5);
            this.flpFormula.Controls.Add(this.flpBuy);
            this.flpFormula.Controls.Add(this.label4);
            this.flpFormula.Controls.Add(this.flpSell);
            this.flpFormula.Name = "flpFormula";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // lblMktDiff
            // 
            resources.ApplyResources(this.lblMktDiff, "lblMktDiff");
            this.lblMktDiff.Name = "lblMktDiff";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // flpBuy
            // 
            resources.ApplyResources(this.flpBuy, "flpBuy");
            this.flpBuy.Controls.Add(this.lblCurFut);
            this.flpBuy.Controls.Add(this.lblCurFutInfo);
            this.flpBuy.Name = "flpBuy";
            // 
            // lblCurFut
            // 
            resources.ApplyResources(this.lblCurFut, "lblCurFut");
            this.lblCurFut.Name = "lblCurFut";
            // 
            // lblCurFutInfo
            // 
            resources.ApplyResources(this.lblCurFutInfo, "lblCurFutInfo");
            this.lblCurFutInfo.ForeColor = System.Drawing.Color.Gray;
            this.lblCurFutInfo.Name = "lblCurFutInfo";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // flpSell
            // 
            resources.ApplyResources(this.flpSell, "flpSell");
            this.flpSell.Controls.Add(this.lblCurInd);
            this.flpSell.Controls.Add(this.lblCurIndInfo);
            this.flpSell.Name = "flpSell";
            // 
            // lblCurInd
            // 
            resources.ApplyResources(this.lblCurInd, "lblCurInd");
            this.lblCurInd.Name = "lblCurInd";
            // 
            // lblCurIndInfo
            // 
            resources.ApplyResources(this.lblCurIndInfo, "lblCurIndInfo");
            this.lblCurIndInfo.ForeColor = System.Drawing.Color.Gray;
            this.lblCurIndInfo.Name = "lblCurIndInfo";
            // 
            // lblExecCondition
            // 
            this.lblExecCondition.AutoEllipsis = true;
            resources.ApplyResources(this.lblExecCondition, "lblExecCondition");
            this.lblExecCondition.Name = "lblExecCondition";
            // 
            // lblEstDiff
            // 
            this.lblEstDiff.AutoEllipsis = true;
            this.lblEstDiff.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblEstDiff, "lblEstDiff");
            this.lblEstDiff.Name = "lblEstDiff";
            this.lblEstDiff.ToolTip = null;
            this.lblEstDiff.Value = null;
            this.lblEstDiff.ValueName = "Value";
            // 
            // chkCompensateSigma
            // 
            resources.ApplyResources(this.chkCompensateSigma, "chkCompensateSigma");
            this.chkCompensateSigma.Checked = true;
            this.chkCompensateSigma.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider.SetIconAlignment(this.chkCompensateSigma, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkCompensateSigma.IconAlignment"))));
            this.chkCompensateSigma.Name = "chkCompensateSigma";
            this.chkCompensateSigma.UseVisualStyleBackColor = true;
            // 
            // lblBvspTheoreticalQty
            // 
            this.lblBvspTheoreticalQty.AutoEllipsis = true;
            this.lblBvspTheoreticalQty.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblBvspTheoreticalQty, "lblBvspTheoreticalQty");
            this.lblBvspTheoreticalQty.Name = "lblBvspTheoreticalQty";
            // 
            // lblTheoreticalQtyBvsp
            // 
            resources.ApplyResources(this.lblTheoreticalQtyBvsp, "lblTheoreticalQtyBvsp");
            this.lblTheoreticalQtyBvsp.Name = "lblTheoreticalQtyBvsp";
            // 
            // btnCalendar
            // 
            this.btnCalendar.Image = global::LorraLin.Interface.Core.Properties.Resources.calendar;
            resources.ApplyResources(this.btnCalendar, "btnCalendar");
            this.btnCalendar.Name = "btnCalendar";
            this.btnCalendar.UseVisualStyleBackColor = true;
            this.btnCalendar.Click += new System.EventHandler(this.btnCalendar_Click);
            // 
            // chkInvert
            // 
            resources.ApplyResources(this.chkInvert, "chkInvert");
            this.errorProvider.SetIconAlignment(this.chkInvert, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkInvert.IconAlignment"))));
            this.chkInvert.Name = "chkInvert";
            this.chkInvert.UseVisualStyleBackColor = true;
            this.chkInvert.CheckedChanged += new System.EventHandler(this.chkInvert_CheckedChanged);
            // 
            // lblRateSource
            // 
            this.lblRateSource.AutoEllipsis = true;
            this.lblRateSource.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblRateSource, "lblRateSource");
            this.lblRateSource.Name = "lblRateSource";
            // 
            // lblExecutionOption
            // 
            resources.ApplyResources(this.lblExecutionOption, "lblExecutionOption");
            this.lblExecutionOption.BackColor = System.Drawing.Color.Transparent;
            this.lblExecutionOption.Name = "lblExecutionOption";
            // 
            // cmbExecutionOption
            // 
            this.cmbExecutionOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbExecutionOption.DropDownWidth = 330;
            this.cmbExecutionOption.FormattingEnabled = true;
            this.warningProvider.SetIconAlignment(this.cmbExecutionOption, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbExecutionOption.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.cmbExecutionOption, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbExecutionOption.IconAlignment1"))));
            resources.ApplyResources(this.cmbExecutionOption, "cmbExecutionOption");
            this.cmbExecutionOption.Name = "cmbExecutionOption";
            this.cmbExecutionOption.SelectedIndexChanged += new System.EventHandler(this.cmbExecutionOption_SelectedIndexChanged);
            this.cmbExecutionOption.Validating += new System.ComponentModel.CancelEventHandler(this.cmbExecutionOption_Validating);
            // 
            // lblIndexCompDate
            // 
            this.lblIndexCompDate.AutoEllipsis = true;
            resources.ApplyResources(this.lblIndexCompDate, "lblIndexCompDate");
            this.flplIndexCompDate.SetFlowBreak(this.lblIndexCompDate, true);
            this.lblIndexCompDate.Name = "lblIndexCompDate";
            // 
            // picIndexCompDate
            // 
            this.picIndexCompDate.Image = global::LorraLin.Interface.Core.Properties.Resources.task_error;
            resources.ApplyResources(this.picIndexCompDate, "picIndexCompDate");
            this.picIndexCompDate.Name = "picIndexCompDate";
            this.picIndexCompDate.TabStop = false;
            // 
            // lnkUseFromSiteOrRobot
            // 
            resources.ApplyResources(this.lnkUseFromSiteOrRobot, "lnkUseFromSiteOrRobot");
            this.lnkUseFromSiteOrRobot.Name = "lnkUseFromSiteOrRobot";
            this.lnkUseFromSiteOrRobot.TabStop = true;
            this.lnkUseFromSiteOrRobot.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkUseFromSiteOrRobot_LinkClicked);
            // 
            // lnkLoadFromSite
            // 
            resources.ApplyResources(this.lnkLoadFromSite, "lnkLoadFromSite");
            this.lnkLoadFromSite.Name = "lnkLoadFromSite";
            this.lnkLoadFromSite.TabStop = true;
            this.lnkLoadFromSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLoadFromSite_LinkClicked);
            // 
            // lblIndexLoadedFromSite
            // 
            this.lblIndexLoadedFromSite.AutoEllipsis = true;
            resources.ApplyResources(this.lblIndexLoadedFromSite, "lblIndexLoadedFromSite");
            this.lblIndexLoadedFromSite.Name = "lblIndexLoadedFromSite";
            // 
            // chkAggressiveProclaim
            // 
            this.chkAggressiveProclaim.AutoEllipsis = true;
            resources.ApplyResources(this.chkAggressiveProclaim, "chkAggressiveProclaim");
            this.errorProvider.SetIconAlignment(this.chkAggressiveProclaim, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkAggressiveProclaim.IconAlignment"))));
            this.chkAggressiveProclaim.Name = "chkAggressiveProclaim";
            this.chkAggressiveProclaim.UseVisualStyleBackColor = true;
            this.chkAggressiveProclaim.CheckedChanged += new System.EventHandler(this.chkInvert_CheckedChanged);
            // 
            // chkFollowProclaim
            // 
            this.chkFollowProclaim.AutoEllipsis = true;
            this.errorProvider.SetIconAlignment(this.chkFollowProclaim, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkFollowProclaim.IconAlignment"))));
            resources.ApplyResources(this.chkFollowProclaim, "chkFollowProclaim");
            this.chkFollowProclaim.Name = "chkFollowProclaim";
            this.chkFollowProclaim.UseVisualStyleBackColor = true;
            // 
            // flpCheckboxes
            // 
            resources.ApplyResources(this.flpCheckboxes, "flpCheckboxes");
            this.flpCheckboxes.BackColor = System.Drawing.Color.Transparent;
            this.flpCheckboxes.Controls.Add(this.chkProclaim);
            this.flpCheckboxes.Controls.Add(this.chkInvert);
            this.flpCheckboxes.Controls.Add(this.chkCompensateSigma);
            this.flpCheckboxes.Controls.Add(this.chkJumpCorrectQty);
            this.flpCheckboxes.Controls.Add(this.chkAggressiveProclaim);
            this.flpCheckboxes.Controls.Add(this.chkFollowProclaim);
            this.flpCheckboxes.Controls.Add(this.chkIgnoreCumQuantity);
            this.flpCheckboxes.Controls.Add(this.chkUsePriority);
            this.flpCheckboxes.Controls.Add(this.chkResetOrder);
            this.flpCheckboxes.Controls.Add(this.chkKeepAveragePrice);
            this.flpCheckboxes.Controls.Add(this.chkOnlyGoodForAuction);
            this.flpCheckboxes.Controls.Add(this.chkTwapEffect);
            this.flpCheckboxes.Controls.Add(this.chkUseFraction);
            this.flpCheckboxes.Controls.Add(this.chkSuspendSpreadClose);
            this.flpCheckboxes.Name = "flpCheckboxes";
            // 
            // chkProclaim
            // 
            resources.ApplyResources(this.chkProclaim, "chkProclaim");
            this.chkProclaim.Name = "chkProclaim";
            this.chkProclaim.UseVisualStyleBackColor = true;
            // 
            // chkIgnoreCumQuantity
            // 
            this.chkIgnoreCumQuantity.AutoEllipsis = true;
            resources.ApplyResources(this.chkIgnoreCumQuantity, "chkIgnoreCumQuantity");
            this.errorProvider.SetIconAlignment(this.chkIgnoreCumQuantity, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkIgnoreCumQuantity.IconAlignment"))));
            this.chkIgnoreCumQuantity.Name = "chkIgnoreCumQuantity";
            this.chkIgnoreCumQuantity.UseVisualStyleBackColor = true;
            this.chkIgnoreCumQuantity.CheckedChanged += new System.EventHandler(this.chkInvert_CheckedChanged);
            // 
            // chkUsePriority
            // 
            this.chkUsePriority.AutoEllipsis = true;
            resources.ApplyResources(this.chkUsePriority, "chkUsePriority");
            this.errorProvider.SetIconAlignment(this.chkUsePriority, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkUsePriority.IconAlignment"))));
            this.chkUsePriority.Name = "chkUsePriority";
            this.chkUsePriority.UseVisualStyleBackColor = true;
            this.chkUsePriority.CheckedChanged += new System.EventHandler(this.chkInvert_CheckedChanged);
            // 
            // chkResetOrder
            // 
            this.chkResetOrder.AutoEllipsis = true;
            resources.ApplyResources(this.chkResetOrder, "chkResetOrder");
            this.errorProvider.SetIconAlignment(this.chkResetOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkResetOrder.IconAlignment"))));
            this.chkResetOrder.Name = "chkResetOrder";
            this.chkResetOrder.UseVisualStyleBackColor = true;
            this.chkResetOrder.CheckedChanged += new System.EventHandler(this.chkInvert_CheckedChanged);
            // 
            // chkKeepAveragePrice
            // 
            this.chkKeepAveragePrice.AutoEllipsis = true;
            resources.ApplyResources(this.chkKeepAveragePrice, "chkKeepAveragePrice");
            this.chkKeepAveragePrice.Name = "chkKeepAveragePrice";
            this.chkKeepAveragePrice.UseVisualStyleBackColor = true;
            this.chkKeepAveragePrice.CheckedChanged += new System.EventHandler(this.chkInvert_CheckedChanged);
            // 
            // chkOnlyGoodForAuction
            // 
            this.chkOnlyGoodForAuction.AutoEllipsis = true;
            resources.ApplyResources(this.chkOnlyGoodForAuction, "chkOnlyGoodForAuction");
            this.chkOnlyGoodForAuction.Name = "chkOnlyGoodForAuction";
            this.chkOnlyGoodForAuction.UseVisualStyleBackColor = true;
            this.chkOnlyGoodForAuction.CheckedChanged += new System.EventHandler(this.chkInvert_CheckedChanged);
            // 
            // chkTwapEffect
            // 
            resources.ApplyResources(this.chkTwapEffect, "chkTwapEffect");
            this.chkTwapEffect.Name = "chkTwapEffect";
            this.chkTwapEffect.UseVisualStyleBackColor = true;
            // 
            // chkUseFraction
            // 
            resources.ApplyResources(this.chkUseFraction, "chkUseFraction");
            this.chkUseFraction.AutoEllipsis = true;
            this.chkUseFraction.BackColor = System.Drawing.Color.Transparent;
            this.errorProvider.SetIconAlignment(this.chkUseFraction, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkUseFraction.IconAlignment"))));
            this.warningProvider.SetIconAlignment(this.chkUseFraction, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkUseFraction.IconAlignment1"))));
            this.chkUseFraction.Name = "chkUseFraction";
            this.chkUseFraction.UseVisualStyleBackColor = false;
            // 
            // chkSuspendSpreadClose
            // 
            resources.ApplyResources(this.chkSuspendSpreadClose, "chkSuspendSpreadClose");
            this.chkSuspendSpreadClose.AutoEllipsis = true;
            this.errorProvider.SetIconAlignment(this.chkSuspendSpreadClose, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkSuspendSpreadClose.IconAlignment"))));
            this.chkSuspendSpreadClose.Name = "chkSuspendSpreadClose";
            this.chkSuspendSpreadClose.UseVisualStyleBackColor = true;
            // 
            // lblMaxLostPoints
            // 
            resources.ApplyResources(this.lblMaxLostPoints, "lblMaxLostPoints");
            this.lblMaxLostPoints.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxLostPoints.Name = "lblMaxLostPoints";
            // 
            // nudMaxLostPoints
            // 
            this.nudMaxLostPoints.DecimalPlaces = 2;
            this.warningProvider.SetIconAlignment(this.nudMaxLostPoints, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMaxLostPoints.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudMaxLostPoints, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMaxLostPoints.IconAlignment1"))));
            resources.ApplyResources(this.nudMaxLostPoints, "nudMaxLostPoints");
            this.nudMaxLostPoints.Maximum = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.nudMaxLostPoints.Name = "nudMaxLostPoints";
            // 
            // nudMaxJumpPercent2
            // 
            this.nudMaxJumpPercent2.DecimalPlaces = 4;
            this.warningProvider.SetIconAlignment(this.nudMaxJumpPercent2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMaxJumpPercent2.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudMaxJumpPercent2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMaxJumpPercent2.IconAlignment1"))));
            resources.ApplyResources(this.nudMaxJumpPercent2, "nudMaxJumpPercent2");
            this.nudMaxJumpPercent2.Name = "nudMaxJumpPercent2";
            // 
            // nudLastPricePercentLimit
            // 
            this.nudLastPricePercentLimit.DecimalPlaces = 4;
            this.warningProvider.SetIconAlignment(this.nudLastPricePercentLimit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudLastPricePercentLimit.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudLastPricePercentLimit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudLastPricePercentLimit.IconAlignment1"))));
            resources.ApplyResources(this.nudLastPricePercentLimit, "nudLastPricePercentLimit");
            this.nudLastPricePercentLimit.Name = "nudLastPricePercentLimit";
            // 
            // nudMaxLeftPercent
            // 
            this.nudMaxLeftPercent.DecimalPlaces = 4;
            this.warningProvider.SetIconAlignment(this.nudMaxLeftPercent, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMaxLeftPercent.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudMaxLeftPercent, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMaxLeftPercent.IconAlignment1"))));
            resources.ApplyResources(this.nudMaxLeftPercent, "nudMaxLeftPercent");
            this.nudMaxLeftPercent.Name = "nudMaxLeftPercent";
            // 
            // dtpSuspendTime
            // 
            this.dtpSuspendTime.CalendarTitleBackColor = System.Drawing.SystemColors.ControlText;
            this.dtpSuspendTime.CalendarTitleForeColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.dtpSuspendTime, "dtpSuspendTime");
            this.dtpSuspendTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.warningProvider.SetIconAlignment(this.dtpSuspendTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpSuspendTime.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.dtpSuspendTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpSuspendTime.IconAlignment1"))));
            this.dtpSuspendTime.Name = "dtpSuspendTime";
            this.dtpSuspendTime.ShowUpDown = true;
            this.dtpSuspendTime.ValueChanged += new System.EventHandler(this.dtpSuspendTime_ValueChanged);
            // 
            // cmbTimeSpan
            // 
            this.cmbTimeSpan.FormattingEnabled = true;
            this.warningProvider.SetIconAlignment(this.cmbTimeSpan, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbTimeSpan.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.cmbTimeSpan, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbTimeSpan.IconAlignment1"))));
            resources.ApplyResources(this.cmbTimeSpan, "cmbTimeSpan");
            this.cmbTimeSpan.Name = "cmbTimeSpan";
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.warningProvider.SetIconAlignment(this.dtpEndTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpEndTime.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.dtpEndTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpEndTime.IconAlignment1"))));
            resources.ApplyResources(this.dtpEndTime, "dtpEndTime");
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.warningProvider.SetIconAlignment(this.dtpStartTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpStartTime.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.dtpStartTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpStartTime.IconAlignment1"))));
            resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            // 
            // nudChangeInterval
            // 
            this.warningProvider.SetIconAlignment(this.nudChangeInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudChangeInterval.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudChangeInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudChangeInterval.IconAlignment1"))));
            resources.ApplyResources(this.nudChangeInterval, "nudChangeInterval");
            this.nudChangeInterval.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudChangeInterval.Name = "nudChangeInterval";
            this.nudChangeInterval.ValueChanged += new System.EventHandler(this.nudOrderQty_ValueChanged);
            // 
            // lblMaxJumpPercent2
            // 
            resources.ApplyResources(this.lblMaxJumpPercent2, "lblMaxJumpPercent2");
            this.lblMaxJumpPercent2.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxJumpPercent2.Name = "lblMaxJumpPercent2";
            // 
            // lblLastPricePercentLimit
            // 
            resources.ApplyResources(this.lblLastPricePercentLimit, "lblLastPricePercentLimit");
            this.lblLastPricePercentLimit.BackColor = System.Drawing.Color.Transparent;
            this.lblLastPricePercentLimit.Name = "lblLastPricePercentLimit";
            // 
            // lblMaxLeftPercent
            // 
            resources.ApplyResources(this.lblMaxLeftPercent, "lblMaxLeftPercent");
            this.lblMaxLeftPercent.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxLeftPercent.Name = "lblMaxLeftPercent";
            // 
            // tlpFormula
            // 
            resources.ApplyResources(this.tlpFormula, "tlpFormula");
            this.tlpFormula.BackColor = System.Drawing.Color.Transparent;
            this.tlpFormula.Controls.Add(this.flpFormulaTitle, 0, 1);
            this.tlpFormula.Controls.Add(this.flpFormula, 1, 1);
            this.tlpFormula.Controls.Add(this.pnlTheoricalQty, 2, 1);
            this.tlpFormula.Controls.Add(this.pnlFormulaTitle, 0, 0);
            this.tlpFormula.Name = "tlpFormula";
            // 
            // flpFormulaTitle
            // 
            resources.ApplyResources(this.flpFormulaTitle, "flpFormulaTitle");
            this.flpFormulaTitle.Controls.Add(this.lblExecCondition);
            this.flpFormulaTitle.Name = "flpFormulaTitle";
            // 
            // pnlTheoricalQty
            // 
            this.pnlTheoricalQty.Controls.Add(this.lblBvspTheoreticalQty);
            this.pnlTheoricalQty.Controls.Add(this.lblTheoreticalQtyBvsp);
            resources.ApplyResources(this.pnlTheoricalQty, "pnlTheoricalQty");
            this.pnlTheoricalQty.Name = "pnlTheoricalQty";
            // 
            // pnlFormulaTitle
            // 
            this.tlpFormula.SetColumnSpan(this.pnlFormulaTitle, 3);
            this.pnlFormulaTitle.Controls.Add(this.lblFormulaTitle);
            this.pnlFormulaTitle.Controls.Add(this.label2);
            resources.ApplyResources(this.pnlFormulaTitle, "pnlFormulaTitle");
            this.pnlFormulaTitle.Name = "pnlFormulaTitle";
            // 
            // pnlSymbol
            // 
            this.pnlSymbol.Controls.Add(this.cmbSymbol);
            this.pnlSymbol.Controls.Add(this.lblSymbol);
            this.pnlSymbol.Controls.Add(this.chkOperateSymbol0);
            resources.ApplyResources(this.pnlSymbol, "pnlSymbol");
            this.pnlSymbol.Name = "pnlSymbol";
            // 
            // chkOperateSymbol0
            // 
            resources.ApplyResources(this.chkOperateSymbol0, "chkOperateSymbol0");
            this.chkOperateSymbol0.Name = "chkOperateSymbol0";
            this.chkOperateSymbol0.UseVisualStyleBackColor = true;
            // 
            // pnlRate
            // 
            this.pnlRate.BackColor = System.Drawing.Color.Transparent;
            this.pnlRate.Controls.Add(this.txtRate);
            this.pnlRate.Controls.Add(this.lblRate);
            this.pnlRate.Controls.Add(this.lblRateSource);
            resources.ApplyResources(this.pnlRate, "pnlRate");
            this.pnlRate.Name = "pnlRate";
            // 
            // pnlClient
            // 
            this.pnlClient.Controls.Add(this.cmbClient);
            this.pnlClient.Controls.Add(this.lblClient);
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Name = "pnlClient";
            // 
            // pnlOrderQty
            // 
            this.pnlOrderQty.Controls.Add(this.lblOrderQty);
            this.pnlOrderQty.Controls.Add(this.nudOrderQty);
            resources.ApplyResources(this.pnlOrderQty, "pnlOrderQty");
            this.pnlOrderQty.Name = "pnlOrderQty";
            // 
            // pnlPartialQty
            // 
            this.pnlPartialQty.Controls.Add(this.lblPartialQty);
            this.pnlPartialQty.Controls.Add(this.nudPartialQty);
            resources.ApplyResources(this.pnlPartialQty, "pnlPartialQty");
            this.pnlPartialQty.Name = "pnlPartialQty";
            // 
            // pnlWorkDays
            // 
            this.pnlWorkDays.Controls.Add(this.lblWorkDays);
            this.pnlWorkDays.Controls.Add(this.nudWorkDays);
            this.pnlWorkDays.Controls.Add(this.chkAutoWorkDays);
            this.pnlWorkDays.Controls.Add(this.btnCalendar);
            resources.ApplyResources(this.pnlWorkDays, "pnlWorkDays");
            this.pnlWorkDays.Name = "pnlWorkDays";
            // 
            // pnlMaxReplacement
            // 
            this.pnlMaxReplacement.Controls.Add(this.lblMaxReplacement);
            this.pnlMaxReplacement.Controls.Add(this.txtMaxReplacement);
            resources.ApplyResources(this.pnlMaxReplacement, "pnlMaxReplacement");
            this.pnlMaxReplacement.Name = "pnlMaxReplacement";
            // 
            // pnlDifference
            // 
            this.pnlDifference.Controls.Add(this.nudDifference);
            this.pnlDifference.Controls.Add(this.lblDifference);
            this.pnlDifference.Controls.Add(this.lblEstDiff);
            resources.ApplyResources(this.pnlDifference, "pnlDifference");
            this.pnlDifference.Name = "pnlDifference";
            // 
            // pnlBookDepth
            // 
            this.pnlBookDepth.BackColor = System.Drawing.Color.Transparent;
            this.pnlBookDepth.Controls.Add(this.lblBookDepth);
            this.pnlBookDepth.Controls.Add(this.cmbBookDepth);
            resources.ApplyResources(this.pnlBookDepth, "pnlBookDepth");
            this.pnlBookDepth.Name = "pnlBookDepth";
            // 
            // pnlExecutionOption
            // 
            this.pnlExecutionOption.BackColor = System.Drawing.Color.Transparent;
            this.pnlExecutionOption.Controls.Add(this.lblExecutionOption);
            this.pnlExecutionOption.Controls.Add(this.cmbExecutionOption);
            resources.ApplyResources(this.pnlExecutionOption, "pnlExecutionOption");
            this.pnlExecutionOption.Name = "pnlExecutionOption";
            // 
            // pnlLastPricePercentLimit
            // 
            this.pnlLastPricePercentLimit.BackColor = System.Drawing.Color.Transparent;
            this.pnlLastPricePercentLimit.Controls.Add(this.lblLastPricePercentLimit);
            this.pnlLastPricePercentLimit.Controls.Add(this.nudLastPricePercentLimit);
            resources.ApplyResources(this.pnlLastPricePercentLimit, "pnlLastPricePercentLimit");
            this.pnlLastPricePercentLimit.Name = "pnlLastPricePercentLimit";
            // 
            // pnlMaxJumpPercent
            // 
            this.pnlMaxJumpPercent.BackColor = System.Drawing.Color.Transparent;
            this.pnlMaxJumpPercent.Controls.Add(this.lblMaxJumpPercent);
            this.pnlMaxJumpPercent.Controls.Add(this.nudMaxJumpPercent);
            resources.ApplyResources(this.pnlMaxJumpPercent, "pnlMaxJumpPercent");
            this.pnlMaxJumpPercent.Name = "pnlMaxJumpPercent";
            // 
            // pnlMaxJumpPercent2
            // 
            this.pnlMaxJumpPercent2.BackColor = System.Drawing.Color.Transparent;
            this.pnlMaxJumpPercent2.Controls.Add(this.lblMaxJumpPercent2);
            this.pnlMaxJumpPercent2.Controls.Add(this.nudMaxJumpPercent2);
            resources.ApplyResources(this.pnlMaxJumpPercent2, "pnlMaxJumpPercent2");
            this.pnlMaxJumpPercent2.Name = "pnlMaxJumpPercent2";
            // 
            // pnlMaxLostPoints
            // 
            this.pnlMaxLostPoints.BackColor = System.Drawing.Color.Transparent;
            this.pnlMaxLostPoints.Controls.Add(this.lblMaxLostPoints);
            this.pnlMaxLostPoints.Controls.Add(this.nudMaxLostPoints);
            resources.ApplyResources(this.pnlMaxLostPoints, "pnlMaxLostPoints");
            this.pnlMaxLostPoints.Name = "pnlMaxLostPoints";
            // 
            // pnlMaxLeftPercent
            // 
            this.pnlMaxLeftPercent.BackColor = System.Drawing.Color.Transparent;
            this.pnlMaxLeftPercent.Controls.Add(this.nudMaxLeftPercent);
            this.pnlMaxLeftPercent.Controls.Add(this.lblMaxLeftPercent);
            resources.ApplyResources(this.pnlMaxLeftPercent, "pnlMaxLeftPercent");
            this.pnlMaxLeftPercent.Name = "pnlMaxLeftPercent";
            // 
            // pnlSuspendTime
            // 
            this.pnlSuspendTime.Controls.Add(this.lblSuspendTime);
            this.pnlSuspendTime.Controls.Add(this.dtpSuspendTime);
            resources.ApplyResources(this.pnlSuspendTime, "pnlSuspendTime");
            this.pnlSuspendTime.Name = "pnlSuspendTime";
            // 
            // lblSuspendTime
            // 
            this.lblSuspendTime.AutoEllipsis = true;
            this.lblSuspendTime.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblSuspendTime, "lblSuspendTime");
            this.lblSuspendTime.Name = "lblSuspendTime";
            // 
            // pnlTimeSpan
            // 
            this.pnlTimeSpan.Controls.Add(this.lblTimeSpan);
            this.pnlTimeSpan.Controls.Add(this.cmbTimeSpan);
            resources.ApplyResources(this.pnlTimeSpan, "pnlTimeSpan");
            this.pnlTimeSpan.Name = "pnlTimeSpan";
            // 
            // lblTimeSpan
            // 
            this.lblTimeSpan.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblTimeSpan, "lblTimeSpan");
            this.lblTimeSpan.Name = "lblTimeSpan";
            // 
            // pnlEndTime
            // 
            this.pnlEndTime.Controls.Add(this.lblEndTime);
            this.pnlEndTime.Controls.Add(this.dtpEndTime);
            resources.ApplyResources(this.pnlEndTime, "pnlEndTime");
            this.pnlEndTime.Name = "pnlEndTime";
            // 
            // lblEndTime
            // 
            this.lblEndTime.AutoEllipsis = true;
            this.lblEndTime.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblEndTime, "lblEndTime");
            this.lblEndTime.Name = "lblEndTime";
            // 
            // pnlStartTime
            // 
            this.pnlStartTime.Controls.Add(this.dtpStartTime);
            this.pnlStartTime.Controls.Add(this.lblStartTime);
            this.pnlStartTime.Controls.Add(this.chkUseExecutionStartTime);
            resources.ApplyResources(this.pnlStartTime, "pnlStartTime");
            this.pnlStartTime.Name = "pnlStartTime";
            // 
            // lblStartTime
            // 
            this.lblStartTime.AutoEllipsis = true;
            this.lblStartTime.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblStartTime, "lblStartTime");
            this.lblStartTime.Name = "lblStartTime";
            // 
            // chkUseExecutionStartTime
            // 
            resources.ApplyResources(this.chkUseExecutionStartTime, "chkUseExecutionStartTime");
            this.chkUseExecutionStartTime.BackColor = System.Drawing.Color.Transparent;
            this.chkUseExecutionStartTime.Name = "chkUseExecutionStartTime";
            this.chkUseExecutionStartTime.UseVisualStyleBackColor = false;
            // 
            // pnlChangeInterval
            // 
            this.pnlChangeInterval.BackColor = System.Drawing.Color.Transparent;
            this.pnlChangeInterval.Controls.Add(this.lblChangeInterval);
            this.pnlChangeInterval.Controls.Add(this.nudChangeInterval);
            resources.ApplyResources(this.pnlChangeInterval, "pnlChangeInterval");
            this.pnlChangeInterval.Name = "pnlChangeInterval";
            // 
            // lblChangeInterval
            // 
            resources.ApplyResources(this.lblChangeInterval, "lblChangeInterval");
            this.lblChangeInterval.BackColor = System.Drawing.Color.Transparent;
            this.lblChangeInterval.Name = "lblChangeInterval";
            // 
            // flplIndexCompDate
            // 
            resources.ApplyResources(this.flplIndexCompDate, "flplIndexCompDate");
            this.flplIndexCompDate.BackColor = System.Drawing.Color.Transparent;
            this.flplIndexCompDate.Controls.Add(this.lblIndexCompDate);
            this.flplIndexCompDate.Name = "flplIndexCompDate";
            // 
            // lblApiResponseTime
            // 
            this.lblApiResponseTime.AutoEllipsis = true;
            resources.ApplyResources(this.lblApiResponseTime, "lblApiResponseTime");
            this.lblApiResponseTime.Name = "lblApiResponseTime";
            // 
            // lblUpdateSite
            // 
            resources.ApplyResources(this.lblUpdateSite, "lblUpdateSite");
            this.lblUpdateSite.Name = "lblUpdateSite";
            this.lblUpdateSite.TabStop = true;
            this.lblUpdateSite.Click += new System.EventHandler(this.lblUpdateSite_Click);
            // 
            // nudIntervalAdder
            // 
            this.warningProvider.SetIconAlignment(this.nudIntervalAdder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudIntervalAdder.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudIntervalAdder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudIntervalAdder.IconAlignment1"))));
            resources.ApplyResources(this.nudIntervalAdder, "nudIntervalAdder");
            this.nudIntervalAdder.Maximum = new decimal(new int[] {
            28800000,
            0,
            0,
            0});
            this.nudIntervalAdder.Minimum = new decimal(new int[] {
            28800000,
            0,
            0,
            -2147483648});
            this.nudIntervalAdder.Name = "nudIntervalAdder";
            // 
            // pnlIntervalAdder
            // 
            this.pnlIntervalAdder.BackColor = System.Drawing.Color.Transparent;
            this.pnlIntervalAdder.Controls.Add(this.nudIntervalAdder);
            this.pnlIntervalAdder.Controls.Add(this.lblIntervalAdder);
            resources.ApplyResources(this.pnlIntervalAdder, "pnlIntervalAdder");
            this.pnlIntervalAdder.Name = "pnlIntervalAdder";
            // 
            // lblIntervalAdder
            // 
            resources.ApplyResources(this.lblIntervalAdder, "lblIntervalAdder");
            this.lblIntervalAdder.BackColor = System.Drawing.Color.Transparent;
            this.lblIntervalAdder.Name = "lblIntervalAdder";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // lblCoef2
            // 
            resources.ApplyResources(this.lblCoef2, "lblCoef2");
            this.lblCoef2.AutoEllipsis = true;
            this.lblCoef2.BackColor = System.Drawing.Color.Transparent;
            this.errorProvider.SetIconAlignment(this.lblCoef2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblCoef2.IconAlignment"))));
            this.warningProvider.SetIconAlignment(this.lblCoef2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblCoef2.IconAlignment1"))));
            this.lblCoef2.Name = "lblCoef2";
            // 
            // txtCoef2
            // 
            resources.ApplyResources(this.txtCoef2, "txtCoef2");
            this.warningProvider.SetIconAlignment(this.txtCoef2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtCoef2.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtCoef2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtCoef2.IconAlignment1"))));
            this.txtCoef2.Name = "txtCoef2";
            // 
            // warningProvider
            // 
            this.warningProvider.ContainerControl = this;
            resources.ApplyResources(this.warningProvider, "warningProvider");
            // 
            // flpCoef2
            // 
            resources.ApplyResources(this.flpCoef2, "flpCoef2");
            this.flpCoef2.Controls.Add(this.lblCoef2);
            this.flpCoef2.Controls.Add(this.btnCoef2);
            this.flpCoef2.Controls.Add(this.txtCoef2);
            this.flpCoef2.Name = "flpCoef2";
            // 
            // btnCoef2
            // 
            resources.ApplyResources(this.btnCoef2, "btnCoef2");
            this.btnCoef2.FlatAppearance.BorderSize = 0;
            this.btnCoef2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.flpCoef2.SetFlowBreak(this.btnCoef2, true);
            this.btnCoef2.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnCoef2.Name = "btnCoef2";
            this.btnCoef2.TabStop = false;
            this.btnCoef2.UseVisualStyleBackColor = true;
            // 
            // pnlEndDate
            // 
            resources.ApplyResources(this.pnlEndDate, "pnlEndDate");
            this.pnlEndDate.Controls.Add(this.dtpEndDate);
            this.pnlEndDate.Controls.Add(this.chkEndDate);
            this.pnlEndDate.Name = "pnlEndDate";
            // 
            // dtpEndDate
            // 
            resources.ApplyResources(this.dtpEndDate, "dtpEndDate");
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEndDate.Name = "dtpEndDate";
            // 
            // chkEndDate
            // 
            resources.ApplyResources(this.chkEndDate, "chkEndDate");
            this.chkEndDate.AutoEllipsis = true;
            this.chkEndDate.Name = "chkEndDate";
            this.chkEndDate.UseVisualStyleBackColor = true;
            // 
            // flpHedgeRatio
            // 
            this.flpHedgeRatio.Controls.Add(this.lblHedgeRatio);
            this.flpHedgeRatio.Controls.Add(this.txtHedgeRatio);
            resources.ApplyResources(this.flpHedgeRatio, "flpHedgeRatio");
            this.flpHedgeRatio.Name = "flpHedgeRatio";
            // 
            // lblHedgeRatio
            // 
            resources.ApplyResources(this.lblHedgeRatio, "lblHedgeRatio");
            this.lblHedgeRatio.BackColor = System.Drawing.Color.Transparent;
            this.lblHedgeRatio.Name = "lblHedgeRatio";
            // 
            // txtHedgeRatio
            // 
            resources.ApplyResources(this.txtHedgeRatio, "txtHedgeRatio");
            this.txtHedgeRatio.Name = "txtHedgeRatio";
            // 
            // tlpIndexCompDate
            // 
            resources.ApplyResources(this.tlpIndexCompDate, "tlpIndexCompDate");
            this.tlpIndexCompDate.Controls.Add(this.flplIndexCompDate, 1, 0);
            this.tlpIndexCompDate.Controls.Add(this.picIndexCompDate, 0, 0);
            this.tlpIndexCompDate.Controls.Add(this.flowLayoutPanel1, 1, 2);
            this.tlpIndexCompDate.Controls.Add(this.lblIndexLoadedFromSite, 1, 1);
            this.tlpIndexCompDate.Name = "tlpIndexCompDate";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.lnkUseFromSiteOrRobot);
            this.flowLayoutPanel1.Controls.Add(this.lnkLoadFromSite);
            this.flowLayoutPanel1.Controls.Add(this.lblUpdateSite);
            this.flowLayoutPanel1.Controls.Add(this.lblApiResponseTime);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // FrmCashCarry
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tlpIndexCompDate);
            this.Controls.Add(this.flpHedgeRatio);
            this.Controls.Add(this.pnlEndDate);
            this.Controls.Add(this.flpCoef2);
            this.Controls.Add(this.flpCheckboxes);
            this.Controls.Add(this.pnlSuspendTime);
            this.Controls.Add(this.pnlTimeSpan);
            this.Controls.Add(this.pnlEndTime);
            this.Controls.Add(this.pnlStartTime);
            this.Controls.Add(this.pnlIntervalAdder);
            this.Controls.Add(this.pnlMaxLeftPercent);
            this.Controls.Add(this.pnlMaxLostPoints);
            this.Controls.Add(this.pnlMaxJumpPercent2);
            this.Controls.Add(this.pnlMaxJumpPercent);
            this.Controls.Add(this.pnlLastPricePercentLimit);
            this.Controls.Add(this.pnlExecutionOption);
            this.Controls.Add(this.pnlBookDepth);
            this.Controls.Add(this.pnlDifference);            this.Controls.Add(this.pnlMaxReplacement);
            this.Controls.Add(this.pnlWorkDays);
            this.Controls.Add(this.pnlClient);
            this.Controls.Add(this.pnlRate);
            this.Controls.Add(this.pnlPartialQty);
            this.Controls.Add(this.pnlSymbol);
            this.Controls.Add(this.pnlChangeInterval);
            this.Controls.Add(this.pnlOrderQty);
            this.Controls.Add(this.tlpFormula);
            this.Controls.Add(this.pnlIndexStocks);
            this.Name = "FrmCashCarry";
            this.Sides = new OrderSide[0];
            this.UserHiddenControlNames = ((System.Collections.Generic.List<string>)(resources.GetObject("$this.UserHiddenControlNames")));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmCashCarry_FormClosing);
            this.Load += new System.EventHandler(this.FrmCashCarry_Load);
            this.Shown += new System.EventHandler(this.FrmCashCarry_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.nudWorkDays)).EndInit();
            this.pnlIndexStocks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOrderQty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDifference)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxJumpPercent)).EndInit();
            this.flpFormula.ResumeLayout(false);
            this.flpFormula.PerformLayout();
            this.flpBuy.ResumeLayout(false);
            this.flpBuy.PerformLayout();
            this.flpSell.ResumeLayout(false);
            this.flpSell.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIndexCompDate)).EndInit();
            this.flpCheckboxes.ResumeLayout(false);
            this.flpCheckboxes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxLostPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxJumpPercent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLastPricePercentLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxLeftPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudChangeInterval)).EndInit();
            this.tlpFormula.ResumeLayout(false);
            this.tlpFormula.PerformLayout();
            this.flpFormulaTitle.ResumeLayout(false);
            this.pnlTheoricalQty.ResumeLayout(false);
            this.pnlFormulaTitle.ResumeLayout(false);
            this.pnlFormulaTitle.PerformLayout();
            this.pnlSymbol.ResumeLayout(false);
            this.pnlSymbol.PerformLayout();
            this.pnlRate.ResumeLayout(false);
            this.pnlRate.PerformLayout();
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            this.pnlOrderQty.ResumeLayout(false);
            this.pnlOrderQty.PerformLayout();
            this.pnlPartialQty.ResumeLayout(false);
            this.pnlPartialQty.PerformLayout();
            this.pnlWorkDays.ResumeLayout(false);
            this.pnlWorkDays.PerformLayout();
            this.pnlMaxReplacement.ResumeLayout(false);
            this.pnlMaxReplacement.PerformLayout();
            this.pnlDifference.ResumeLayout(false);
            this.pnlDifference.PerformLayout();
            this.pnlBookDepth.ResumeLayout(false);
            this.pnlBookDepth.PerformLayout();
            this.pnlExecutionOption.ResumeLayout(false);
            this.pnlExecutionOption.PerformLayout();
            this.pnlLastPricePercentLimit.ResumeLayout(false);
            this.pnlLastPricePercentLimit.PerformLayout();
            this.pnlMaxJumpPercent.ResumeLayout(false);
            this.pnlMaxJumpPercent.PerformLayout();
            this.pnlMaxJumpPercent2.ResumeLayout(false);
            this.pnlMaxJumpPercent2.PerformLayout();
            this.pnlMaxLostPoints.ResumeLayout(false);
            this.pnlMaxLostPoints.PerformLayout();
            this.pnlMaxLeftPercent.ResumeLayout(false);
            this.pnlMaxLeftPercent.PerformLayout();
            this.pnlSuspendTime.ResumeLayout(false);
            this.pnlTimeSpan.ResumeLayout(false);
            this.pnlEndTime.ResumeLayout(false);
            this.pnlStartTime.ResumeLayout(false);
            this.pnlStartTime.PerformLayout();
            this.pnlChangeInterval.ResumeLayout(false);
            this.pnlChangeInterval.PerformLayout();
            this.flplIndexCompDate.ResumeLayout(false);
            this.flplIndexCompDate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIntervalAdder)).EndInit();
            this.pnlIntervalAdder.ResumeLayout(false);
            this.pnlIntervalAdder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
            this.flpCoef2.ResumeLayout(false);
            this.flpCoef2.PerformLayout();
            this.pnlEndDate.ResumeLayout(false);
            this.flpHedgeRatio.ResumeLayout(false);
            this.flpHedgeRatio.PerformLayout();
            this.tlpIndexCompDate.ResumeLayout(false);
            this.tlpIndexCompDate.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
