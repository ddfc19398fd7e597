namespace LorraLin.Interface.Core
{
    partial class FrmLinearGradient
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLinearGradient));
            this.lblSymbol = new System.Windows.Forms.Label();
            this.cmbSymbol = new System.Windows.Forms.ComboBox();
            this.cmbSymbolType = new System.Windows.Forms.ComboBox();
            this.nudMaxExposure = new System.Windows.Forms.NumericUpDown();
            this.lblMaxExposure = new System.Windows.Forms.Label();
            this.lblPartialQty = new System.Windows.Forms.Label();
            this.nudPartialQty = new System.Windows.Forms.NumericUpDown();
            this.lblOrderLossIncMoney = new System.Windows.Forms.Label();
            this.nudOrderLossIncMoney = new System.Windows.Forms.NumericUpDown();
            this.cmbClient = new System.Windows.Forms.ComboBox();
            this.lblClient = new System.Windows.Forms.Label();
            this.nudOrderDiffOrPriceLimit2 = new System.Windows.Forms.NumericUpDown();
            this.pnlPriceInc = new System.Windows.Forms.Panel();
            this.lblPartialQtyInfo = new System.Windows.Forms.Label();
            this.chkKeepProclaim = new System.Windows.Forms.CheckBox();
            this.rbtPriceLimit2 = new System.Windows.Forms.RadioButton();
            this.rbtOrderDiff = new System.Windows.Forms.RadioButton();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.nudPriceStartGain = new System.Windows.Forms.NumericUpDown();
            this.nudPriceLimit = new System.Windows.Forms.NumericUpDown();
            this.nudPriceStopLoss = new System.Windows.Forms.NumericUpDown();
            this.nudDifferenceTol2 = new System.Windows.Forms.NumericUpDown();
            this.nudInterval = new System.Windows.Forms.NumericUpDown();
            this.lblPriceStartGain = new System.Windows.Forms.Label();
            this.lblPriceLimit = new System.Windows.Forms.Label();
            this.lblPriceStopLoss = new System.Windows.Forms.Label();
            this.pnlPrice = new System.Windows.Forms.Panel();
            this.chkKeepFirstPrice = new System.Windows.Forms.CheckBox();
            this.lblMaxLoss = new System.Windows.Forms.Label();
            this.pnlQty = new System.Windows.Forms.Panel();
            this.chkPreservationStop = new System.Windows.Forms.CheckBox();
            this.nudFinGain = new System.Windows.Forms.NumericUpDown();
            this.nudFinIncGain = new System.Windows.Forms.NumericUpDown();
            this.lblFinIncGain = new System.Windows.Forms.Label();
            this.lblFinGain = new System.Windows.Forms.Label();
            this.nudBvspFee = new System.Windows.Forms.NumericUpDown();
            this.chkBvspFee = new System.Windows.Forms.CheckBox();
            this.chkKeepAveragePrice = new System.Windows.Forms.CheckBox();
            this.pnlStartEndTime = new System.Windows.Forms.Panel();
            this.lblAboutStrategy = new System.Windows.Forms.LinkLabel();
            this.picAboutStrategy = new System.Windows.Forms.PictureBox();
            this.chkEndDate = new System.Windows.Forms.CheckBox();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.dtpSuspendTime = new System.Windows.Forms.DateTimePicker();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.chkStartTime = new System.Windows.Forms.CheckBox();
            this.chkSuspendTime = new System.Windows.Forms.CheckBox();
            this.chkEndTime = new System.Windows.Forms.CheckBox();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.chkFeedback = new System.Windows.Forms.CheckBox();
            this.lblPriceLevels = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.pnlAutoSetPriceLimit = new System.Windows.Forms.Panel();
            this.lblDifferenceTol2 = new System.Windows.Forms.Label();
            this.lblInterval = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxExposure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOrderLossIncMoney)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOrderDiffOrPriceLimit2)).BeginInit();
            this.pnlPriceInc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriceStartGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriceLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriceStopLoss)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDifferenceTol2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
            this.pnlPrice.SuspendLayout();
            this.pnlQty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinIncGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBvspFee)).BeginInit();
            this.pnlStartEndTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
            this.pnlAutoSetPriceLimit.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSymbol
            // 
            resources.ApplyResources(this.lblSymbol, "lblSymbol");
            this.lblSymbol.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbol.Name = "lblSymbol";
            // 
            // cmbSymbol
            // 
            resources.ApplyResources(this.cmbSymbol, "cmbSymbol");
            this.cmbSymbol.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbSymbol.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbSymbol.FormattingEnabled = true;
            this.warningProvider.SetIconAlignment(this.cmbSymbol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbSymbol.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.cmbSymbol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbSymbol.IconAlignment1"))));
            this.cmbSymbol.Name = "cmbSymbol";
            this.cmbSymbol.TextChanged += new System.EventHandler(this.cmbSymbol_TextChanged);
            // 
            // cmbSymbolType
            // 
            resources.ApplyResources(this.cmbSymbolType, "cmbSymbolType");
            this.cmbSymbolType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSymbolType.FormattingEnabled = true;
            this.cmbSymbolType.Name = "cmbSymbolType";
            // 
            // nudMaxExposure
            // 
            resources.ApplyResources(this.nudMaxExposure, "nudMaxExposure");
            this.errorProvider.SetIconAlignment(this.nudMaxExposure, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMaxExposure.IconAlignment"))));
            this.nudMaxExposure.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudMaxExposure.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMaxExposure.Name = "nudMaxExposure";
            this.nudMaxExposure.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMaxExposure.ValueChanged += new System.EventHandler(this.nudMaxExposure_ValueChanged);
            this.nudMaxExposure.Validating += new System.ComponentModel.CancelEventHandler(this.nudMaxExposure_Validating);
            // 
            // lblMaxExposure
            // 
            resources.ApplyResources(this.lblMaxExposure, "lblMaxExposure");
            this.lblMaxExposure.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxExposure.Name = "lblMaxExposure";
            // 
            // lblPartialQty
            // 
            resources.ApplyResources(this.lblPartialQty, "lblPartialQty");
            this.lblPartialQty.BackColor = System.Drawing.Color.Transparent;
            this.lblPartialQty.Name = "lblPartialQty";
            // 
            // nudPartialQty
            // 
            resources.ApplyResources(this.nudPartialQty, "nudPartialQty");
            this.warningProvider.SetIconAlignment(this.nudPartialQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudPartialQty.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.nudPartialQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudPartialQty.IconAlignment1"))));
            this.nudPartialQty.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudPartialQty.Name = "nudPartialQty";
            this.nudPartialQty.ValueChanged += new System.EventHandler(this.nudPartialQty_ValueChanged);
            this.nudPartialQty.Validating += new System.ComponentModel.CancelEventHandler(this.nudPartialQty_Validating);
            // 
            // lblOrderLossIncMoney
            // 
            resources.ApplyResources(this.lblOrderLossIncMoney, "lblOrderLossIncMoney");
            this.lblOrderLossIncMoney.BackColor = System.Drawing.Color.Transparent;
            this.lblOrderLossIncMoney.Name = "lblOrderLossIncMoney";
            // 
            // nudOrderLossIncMoney
            // 
            resources.ApplyResources(this.nudOrderLossIncMoney, "nudOrderLossIncMoney");
            this.errorProvider.SetIconAlignment(this.nudOrderLossIncMoney, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudOrderLossIncMoney.IconAlignment"))));
            this.nudOrderLossIncMoney.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudOrderLossIncMoney.Name = "nudOrderLossIncMoney";
            this.nudOrderLossIncMoney.ValueChanged += new System.EventHandler(this.UpdateMaxLoss);
            this.nudOrderLossIncMoney.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatePrices);
            // 
            // cmbClient
            // 
            resources.ApplyResources(this.cmbClient, "cmbClient");
            this.cmbClient.FormattingEnabled = true;
            this.warningProvider.SetIconAlignment(this.cmbClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.cmbClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient.IconAlignment1"))));
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.Sorted = true;
            // 
            // lblClient
            // 
            resources.ApplyResources(this.lblClient, "lblClient");
            this.lblClient.BackColor = System.Drawing.Color.Transparent;
            this.lblClient.Name = "lblClient";
            // 
            // nudOrderDiffOrPriceLimit2
            // 
            resources.ApplyResources(this.nudOrderDiffOrPriceLimit2, "nudOrderDiffOrPriceLimit2");
            this.nudOrderDiffOrPriceLimit2.DecimalPlaces = 2;
            this.errorProvider.SetIconAlignment(this.nudOrderDiffOrPriceLimit2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudOrderDiffOrPriceLimit2.IconAlignment"))));
            this.nudOrderDiffOrPriceLimit2.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudOrderDiffOrPriceLimit2.Name = "nudOrderDiffOrPriceLimit2";
            this.nudOrderDiffOrPriceLimit2.Validating += new System.ComponentModel.CancelEventHandler(this.nudOrderDiffOrPriceLimit2_Validating);
            // 
            // pnlPriceInc
            // 
            resources.ApplyResources(this.pnlPriceInc, "pnlPriceInc");
            this.pnlPriceInc.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlPriceInc.Controls.Add(this.lblPartialQtyInfo);
            this.pnlPriceInc.Controls.Add(this.chkKeepProclaim);
            this.pnlPriceInc.Controls.Add(this.nudPartialQty);
            this.pnlPriceInc.Controls.Add(this.lblPartialQty);
            this.pnlPriceInc.Controls.Add(this.nudOrderDiffOrPriceLimit2);
            this.pnlPriceInc.Controls.Add(this.lblMaxExposure);
            this.pnlPriceInc.Controls.Add(this.lblOrderLossIncMoney);
            this.pnlPriceInc.Controls.Add(this.nudMaxExposure);
            this.pnlPriceInc.Controls.Add(this.nudOrderLossIncMoney);
            this.pnlPriceInc.Controls.Add(this.rbtPriceLimit2);
            this.pnlPriceInc.Controls.Add(this.rbtOrderDiff);
            this.pnlPriceInc.Name = "pnlPriceInc";
            // 
            // lblPartialQtyInfo
            // 
            resources.ApplyResources(this.lblPartialQtyInfo, "lblPartialQtyInfo");
            this.lblPartialQtyInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblPartialQtyInfo.ForeColor = System.Drawing.Color.Gray;
            this.lblPartialQtyInfo.Name = "lblPartialQtyInfo";
            // 
            // chkKeepProclaim
            // 
            resources.ApplyResources(this.chkKeepProclaim, "chkKeepProclaim");
            this.chkKeepProclaim.Name = "chkKeepProclaim";
            this.chkKeepProclaim.UseVisualStyleBackColor = true;
            // 
            // rbtPriceLimit2
            // 
            resources.ApplyResources(this.rbtPriceLimit2, "rbtPriceLimit2");
            this.rbtPriceLimit2.ForeColor = System.Drawing.Color.DimGray;
            this.rbtPriceLimit2.Name = "rbtPriceLimit2";
            this.rbtPriceLimit2.UseVisualStyleBackColor = true;
            this.rbtPriceLimit2.CheckedChanged += new System.EventHandler(this.rbtPriceLimit2_CheckedChanged);
            // 
            // rbtOrderDiff
            // 
            resources.ApplyResources(this.rbtOrderDiff, "rbtOrderDiff");
            this.rbtOrderDiff.Checked = true;
            this.rbtOrderDiff.Name = "rbtOrderDiff";
            this.rbtOrderDiff.TabStop = true;
            this.rbtOrderDiff.UseVisualStyleBackColor = true;
            this.rbtOrderDiff.CheckedChanged += new System.EventHandler(this.rbtOrderDiff_CheckedChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // nudPriceStartGain
            // 
            resources.ApplyResources(this.nudPriceStartGain, "nudPriceStartGain");
            this.errorProvider.SetIconAlignment(this.nudPriceStartGain, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudPriceStartGain.IconAlignment"))));
            this.nudPriceStartGain.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudPriceStartGain.Name = "nudPriceStartGain";
            // 
            // nudPriceLimit
            // 
            resources.ApplyResources(this.nudPriceLimit, "nudPriceLimit");
            this.errorProvider.SetIconAlignment(this.nudPriceLimit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudPriceLimit.IconAlignment"))));
            this.nudPriceLimit.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudPriceLimit.Name = "nudPriceLimit";
            this.nudPriceLimit.ValueChanged += new System.EventHandler(this.UpdateMaxLoss);
            this.nudPriceLimit.Validating += new System.ComponentModel.CancelEventHandler(this.nudPriceLimit_Validating);
            // 
            // nudPriceStopLoss
            // 
            resources.ApplyResources(this.nudPriceStopLoss, "nudPriceStopLoss");
            this.errorProvider.SetIconAlignment(this.nudPriceStopLoss, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudPriceStopLoss.IconAlignment"))));
            this.nudPriceStopLoss.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudPriceStopLoss.Name = "nudPriceStopLoss";
            this.nudPriceStopLoss.ValueChanged += new System.EventHandler(this.UpdateMaxLoss);
            this.nudPriceStopLoss.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudPriceStopLoss_KeyUp);
            this.nudPriceStopLoss.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatePrices);
            // 
            // nudDifferenceTol2
            // 
            resources.ApplyResources(this.nudDifferenceTol2, "nudDifferenceTol2");
            this.nudDifferenceTol2.DecimalPlaces = 2;
            this.errorProvider.SetIconAlignment(this.nudDifferenceTol2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudDifferenceTol2.IconAlignment"))));
            this.nudDifferenceTol2.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudDifferenceTol2.Name = "nudDifferenceTol2";
            this.nudDifferenceTol2.Validating += new System.ComponentModel.CancelEventHandler(this.nudDifferenceTol_Validating);
            // 
            // nudInterval
            // 
            resources.ApplyResources(this.nudInterval, "nudInterval");
            this.errorProvider.SetIconAlignment(this.nudInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudInterval.IconAlignment"))));
            this.nudInterval.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudInterval.Name = "nudInterval";
            // 
            // lblPriceStartGain
            // 
            resources.ApplyResources(this.lblPriceStartGain, "lblPriceStartGain");
            this.lblPriceStartGain.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceStartGain.Name = "lblPriceStartGain";
            // 
            // lblPriceLimit
            // 
            resources.ApplyResources(this.lblPriceLimit, "lblPriceLimit");
            this.lblPriceLimit.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceLimit.Name = "lblPriceLimit";
            // 
            // lblPriceStopLoss
            // 
            resources.ApplyResources(this.lblPriceStopLoss, "lblPriceStopLoss");
            this.lblPriceStopLoss.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceStopLoss.Name = "lblPriceStopLoss";
            // 
            // pnlPrice
            // 
            resources.ApplyResources(this.pnlPrice, "pnlPrice");
            this.pnlPrice.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlPrice.Controls.Add(this.chkKeepFirstPrice);
            this.pnlPrice.Controls.Add(this.lblPriceLimit);
            this.pnlPrice.Controls.Add(this.nudPriceLimit);
            this.pnlPrice.Controls.Add(this.lblPriceStopLoss);
            this.pnlPrice.Controls.Add(this.nudPriceStopLoss);
            this.pnlPrice.Name = "pnlPrice";
            // 
            // chkKeepFirstPrice
            // 
            resources.ApplyResources(this.chkKeepFirstPrice, "chkKeepFirstPrice");
            this.chkKeepFirstPrice.Name = "chkKeepFirstPrice";
            this.chkKeepFirstPrice.UseVisualStyleBackColor = true;
            // 
            // lblMaxLoss
            // 
            resources.ApplyResources(this.lblMaxLoss, "lblMaxLoss");
            this.lblMaxLoss.AutoEllipsis = true;
            this.lblMaxLoss.Name = "lblMaxLoss";
            // 
            // pnlQty
            // 
            resources.ApplyResources(this.pnlQty, "pnlQty");
            this.pnlQty.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlQty.Controls.Add(this.chkPreservationStop);
            this.pnlQty.Controls.Add(this.nudFinGain);
            this.pnlQty.Controls.Add(this.nudFinIncGain);
            this.pnlQty.Controls.Add(this.lblPriceStartGain);
            this.pnlQty.Controls.Add(this.lblFinIncGain);
            this.pnlQty.Controls.Add(this.nudPriceStartGain);
            this.pnlQty.Controls.Add(this.lblFinGain);
            this.pnlQty.Controls.Add(this.nudBvspFee);
            this.pnlQty.Controls.Add(this.chkBvspFee);
            this.pnlQty.Controls.Add(this.chkKeepAveragePrice);
            this.pnlQty.Name = "pnlQty";
            // 
            // chkPreservationStop
            // 
            resources.ApplyResources(this.chkPreservationStop, "chkPreservationStop");
            this.chkPreservationStop.Name = "chkPreservationStop";
            this.chkPreservationStop.UseVisualStyleBackColor = true;
            // 
            // nudFinGain
            // 
            resources.ApplyResources(this.nudFinGain, "nudFinGain");
            this.nudFinGain.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudFinGain.Name = "nudFinGain";
            // 
            // nudFinIncGain
            // 
            resources.ApplyResources(this.nudFinIncGain, "nudFinIncGain");
            this.nudFinIncGain.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudFinIncGain.Name = "nudFinIncGain";
            // 
            // lblFinIncGain
            // 
            resources.ApplyResources(this.lblFinIncGain, "lblFinIncGain");
            this.lblFinIncGain.Name = "lblFinIncGain";
            // 
            // lblFinGain
            // 
            resources.ApplyResources(this.lblFinGain, "lblFinGain");
            this.lblFinGain.Name = "lblFinGain";
            // 
            // nudBvspFee
            // 
            resources.ApplyResources(this.nudBvspFee, "nudBvspFee");
            this.nudBvspFee.DecimalPlaces = 4;
            this.nudBvspFee.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudBvspFee.Name = "nudBvspFee";
            this.nudBvspFee.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudBvspFee.ValueChanged += new System.EventHandler(this.nudBvspFee_ValueChanged);
            // 
            // chkBvspFee
            // 
            resources.ApplyResources(this.chkBvspFee, "chkBvspFee");
            this.chkBvspFee.Name = "chkBvspFee";
            this.chkBvspFee.UseVisualStyleBackColor = true;
            this.chkBvspFee.CheckedChanged += new System.EventHandler(this.UpdateMaxLoss);
            // 
            // chkKeepAveragePrice
            // 
            resources.ApplyResources(this.chkKeepAveragePrice, "chkKeepAveragePrice");
            this.chkKeepAveragePrice.Name = "chkKeepAveragePrice";
            this.chkKeepAveragePrice.UseVisualStyleBackColor = true;
            // 
            // pnlStartEndTime
            // 
            resources.ApplyResources(this.pnlStartEndTime, "pnlStartEndTime");
            this.pnlStartEndTime.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlStartEndTime.Controls.Add(this.lblAboutStrategy);
            this.pnlStartEndTime.Controls.Add(this.picAboutStrategy);
            this.pnlStartEndTime.Controls.Add(this.chkEndDate);
            this.pnlStartEndTime.Controls.Add(this.dtpEndDate);
            this.pnlStartEndTime.Controls.Add(this.dtpSuspendTime);
            this.pnlStartEndTime.Controls.Add(this.dtpStartTime);
            this.pnlStartEndTime.Controls.Add(this.chkStartTime);
            this.pnlStartEndTime.Controls.Add(this.chkSuspendTime);
            this.pnlStartEndTime.Controls.Add(this.chkEndTime);
            this.pnlStartEndTime.Controls.Add(this.dtpEndTime);
            this.pnlStartEndTime.Controls.Add(this.lblMaxLoss);
            this.pnlStartEndTime.Name = "pnlStartEndTime";
            // 
            // lblAboutStrategy
            // 
            resources.ApplyResources(this.lblAboutStrategy, "lblAboutStrategy");
            this.lblAboutStrategy.ActiveLinkColor = System.Drawing.Color.DodgerBlue;
            this.lblAboutStrategy.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lblAboutStrategy.LinkColor = System.Drawing.Color.Black;
            this.lblAboutStrategy.Name = "lblAboutStrategy";
            this.lblAboutStrategy.TabStop = true;
            this.lblAboutStrategy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAboutStrategy_LinkClicked);
            // 
            // picAboutStrategy
            // 
            resources.ApplyResources(this.picAboutStrategy, "picAboutStrategy");
            this.picAboutStrategy.Image = global::LorraLin.Interface.Core.Properties.Resources.symbol_information;
            this.picAboutStrategy.Name = "picAboutStrategy";
            this.picAboutStrategy.TabStop = false;
            // 
            // chkEndDate
            // 
            resources.ApplyResources(this.chkEndDate, "chkEndDate");
            this.chkEndDate.AutoEllipsis = true;
            this.chkEndDate.Name = "chkEndDate";
            this.chkEndDate.UseVisualStyleBackColor = true;
            // 
            // dtpEndDate
            // 
            resources.ApplyResources(this.dtpEndDate, "dtpEndDate");
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEndDate.Name = "dtpEndDate";
            // 
            // dtpSuspendTime
            // 
            resources.ApplyResources(this.dtpSuspendTime, "dtpSuspendTime");
            this.dtpSuspendTime.CalendarTitleBackColor = System.Drawing.SystemColors.ControlText;
            this.dtpSuspendTime.CalendarTitleForeColor = System.Drawing.Color.Silver;
            this.dtpSuspendTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpSuspendTime.Name = "dtpSuspendTime";
            this.dtpSuspendTime.ShowUpDown = true;
            // 
            // dtpStartTime
            // 
            resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            // 
            // chkStartTime
            // 
            resources.ApplyResources(this.chkStartTime, "chkStartTime");
            this.chkStartTime.AutoEllipsis = true;
            this.chkStartTime.BackColor = System.Drawing.Color.Transparent;
            this.chkStartTime.Name = "chkStartTime";
            this.chkStartTime.UseVisualStyleBackColor = false;
            // 
            // chkSuspendTime
            // 
            resources.ApplyResources(this.chkSuspendTime, "chkSuspendTime");
            this.chkSuspendTime.AutoEllipsis = true;
            this.chkSuspendTime.BackColor = System.Drawing.Color.Transparent;
            this.chkSuspendTime.Name = "chkSuspendTime";
            this.chkSuspendTime.UseVisualStyleBackColor = false;
            // 
            // chkEndTime
            // 
            resources.ApplyResources(this.chkEndTime, "chkEndTime");
            this.chkEndTime.AutoEllipsis = true;
            this.chkEndTime.BackColor = System.Drawing.Color.Transparent;
            this.chkEndTime.Name = "chkEndTime";
            this.chkEndTime.UseVisualStyleBackColor = false;
            // 
            // dtpEndTime
            // 
            resources.ApplyResources(this.dtpEndTime, "dtpEndTime");
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
            // 
            // chkFeedback
            // 
            resources.ApplyResources(this.chkFeedback, "chkFeedback");
            this.chkFeedback.Name = "chkFeedback";
            this.chkFeedback.UseVisualStyleBackColor = true;
            this.chkFeedback.CheckedChanged += new System.EventHandler(this.chkFeedback_CheckedChanged);
            // 
            // lblPriceLevels
            // 
            resources.ApplyResources(this.lblPriceLevels, "lblPriceLevels");
            this.lblPriceLevels.AutoEllipsis = true;
            this.lblPriceLevels.Name = "lblPriceLevels";
            // 
            // warningProvider
            // 
            this.warningProvider.ContainerControl = this;
            resources.ApplyResources(this.warningProvider, "warningProvider");
            // 
            // pnlAutoSetPriceLimit
            // 
            resources.ApplyResources(this.pnlAutoSetPriceLimit, "pnlAutoSetPriceLimit");
            this.pnlAutoSetPriceLimit.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlAutoSetPriceLimit.Controls.Add(this.chkFeedback);
            this.pnlAutoSetPriceLimit.Controls.Add(this.lblDifferenceTol2);
            this.pnlAutoSetPriceLimit.Controls.Add(this.nudDifferenceTol2);
            this.pnlAutoSetPriceLimit.Controls.Add(this.lblInterval);
            this.pnlAutoSetPriceLimit.Controls.Add(this.nudInterval);
            this.pnlAutoSetPriceLimit.Name = "pnlAutoSetPriceLimit";
            // 
            // lblDifferenceTol2
            // 
            resources.ApplyResources(this.lblDifferenceTol2, "lblDifferenceTol2");
            this.lblDifferenceTol2.BackColor = System.Drawing.Color.Transparent;
            this.lblDifferenceTol2.Name = "lblDifferenceTol2";
            // 
            // lblInterval
            // 
            resources.ApplyResources(this.lblInterval, "lblInterval");
            this.lblInterval.BackColor = System.Drawing.Color.Transparent;
            this.lblInterval.Name = "lblInterval";
            // 
            // FrmLinearGradient
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlAutoSetPriceLimit);
            this.Controls.Add(this.lblPriceLevels);
            this.Controls.Add(this.pnlStartEndTime);
            this.Controls.Add(this.pnlPrice);
            this.Controls.Add(this.pnlPriceInc);
            this.Controls.Add(this.cmbClient);
            this.Controls.Add(this.lblClient);
            this.Controls.Add(this.lblSymbol);
            this.Controls.Add(this.cmbSymbol);
            this.Controls.Add(this.cmbSymbolType);
            this.Controls.Add(this.pnlQty);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmLinearGradient";
            this.Sides = new IxnoZa.Structures.OrderSide[0];
            this.UserHiddenControlNames = ((System.Collections.Generic.List<string>)(resources.GetObject("$this.UserHiddenControlNames")));
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxExposure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOrderLossIncMoney)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOrderDiffOrPriceLimit2)).EndInit();
            this.pnlPriceInc.ResumeLayout(false);
            this.pnlPriceInc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriceStartGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriceLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriceStopLoss)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDifferenceTol2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
            this.pnlPrice.ResumeLayout(false);
            this.pnlPrice.PerformLayout();
            this.pnlQty.ResumeLayout(false);
            this.pnlQty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinIncGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBvspFee)).EndInit();
            this.pnlStartEndTime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
            this.pnlAutoSetPriceLimit.ResumeLayout(false);
            this.pnlAutoSetPriceLimit.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        internal System.Windows.Forms.Label lblSymbol;
        internal System.Windows.Forms.ComboBox cmbSymbol;
        internal System.Windows.Forms.ComboBox cmbSymbolType;
        internal System.Windows.Forms.NumericUpDown nudMaxExposure;
        internal System.Windows.Forms.Label lblMaxExposure;
        private System.Windows.Forms.Label lblPartialQty;
        internal System.Windows.Forms.NumericUpDown nudPartialQty;
        private System.Windows.Forms.Label lblOrderLossIncMoney;
        internal System.Windows.Forms.NumericUpDown nudOrderLossIncMoney;
        internal System.Windows.Forms.ComboBox cmbClient;
        private System.Windows.Forms.Label lblClient;
        internal System.Windows.Forms.NumericUpDown nudOrderDiffOrPriceLimit2;
        internal System.Windows.Forms.Panel pnlPriceInc;
        internal System.Windows.Forms.ErrorProvider errorProvider;
        internal System.Windows.Forms.NumericUpDown nudPriceStopLoss;
        internal System.Windows.Forms.Label lblPriceStopLoss;
        internal System.Windows.Forms.NumericUpDown nudPriceLimit;
        internal System.Windows.Forms.Label lblPriceLimit;
        internal System.Windows.Forms.NumericUpDown nudPriceStartGain;
        internal System.Windows.Forms.Label lblPriceStartGain;
        private System.Windows.Forms.Panel pnlPrice;
        private System.Windows.Forms.Panel pnlQty;
        private System.Windows.Forms.Panel pnlStartEndTime;
        private System.Windows.Forms.Label lblFinGain;
        internal System.Windows.Forms.NumericUpDown nudFinGain;
        internal System.Windows.Forms.NumericUpDown nudBvspFee;
        private System.Windows.Forms.Label lblFinIncGain;
        internal System.Windows.Forms.NumericUpDown nudFinIncGain;
        internal System.Windows.Forms.CheckBox chkBvspFee;
        internal System.Windows.Forms.Label lblMaxLoss;
        internal System.Windows.Forms.ToolTip toolTip;
        internal System.Windows.Forms.Label lblPriceLevels;
        internal System.Windows.Forms.DateTimePicker dtpStartTime;
        internal System.Windows.Forms.CheckBox chkStartTime;
        internal System.Windows.Forms.CheckBox chkEndTime;
        internal System.Windows.Forms.DateTimePicker dtpEndTime;
        internal System.Windows.Forms.DateTimePicker dtpSuspendTime;
        internal System.Windows.Forms.CheckBox chkSuspendTime;
        internal System.Windows.Forms.CheckBox chkPreservationStop;
        internal System.Windows.Forms.RadioButton rbtOrderDiff;
        internal System.Windows.Forms.RadioButton rbtPriceLimit2;
        internal System.Windows.Forms.CheckBox chkKeepProclaim;
        internal System.Windows.Forms.CheckBox chkKeepAveragePrice;
        internal System.Windows.Forms.ErrorProvider warningProvider;
        private System.Windows.Forms.CheckBox chkEndDate;
        private System.Windows.Forms.DateTimePicker dtpEndDate;
        private System.Windows.Forms.PictureBox picAboutStrategy;
        private System.Windows.Forms.LinkLabel lblAboutStrategy;
        private System.Windows.Forms.Label lblPartialQtyInfo;
        private System.Windows.Forms.Panel pnlAutoSetPriceLimit;
        private System.Windows.Forms.Label lblDifferenceTol2;
        internal System.Windows.Forms.NumericUpDown nudDifferenceTol2;
        private System.Windows.Forms.Label lblInterval;
        internal System.Windows.Forms.NumericUpDown nudInterval;
        internal System.Windows.Forms.CheckBox chkFeedback;
        private System.Windows.Forms.CheckBox chkKeepFirstPrice;
    }
}
