namespace LorraLin.Interface.Core
{
    partial class FrmVWap
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmVWap));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.txtStartSniperQty = new System.Windows.Forms.TextBox();
            this.chkUseFraction = new System.Windows.Forms.CheckBox();
            this.txtPartQtdStartBOffer = new System.Windows.Forms.TextBox();
            this.lblAboutStrategy = new System.Windows.Forms.LinkLabel();
            this.cmbClient = new LorraLin.Interface.Core.CmbClientAccount();
            this.txtPriceStartSniper = new System.Windows.Forms.TextBox();
            this.txtJumpLimQtyTrades = new System.Windows.Forms.TextBox();
            this.txtPriceLimit2Iceberg = new System.Windows.Forms.TextBox();
            this.txtDifferenceTolIceberg = new System.Windows.Forms.TextBox();
            this.chkMiniSymbol = new System.Windows.Forms.CheckBox();
            this.txtAvgPriceLimit = new System.Windows.Forms.TextBox();
            this.txtQuoteID = new System.Windows.Forms.TextBox();
            this.txtQuoteDuration = new System.Windows.Forms.TextBox();
            this.txtMinVolumePartic = new System.Windows.Forms.TextBox();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.cmbHedgeSymbol = new LorraLin.Interface.Core.UcCmbSymbol();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.chkForceCompletion = new System.Windows.Forms.CheckBox();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.txtMaxVolumePartic = new System.Windows.Forms.TextBox();
            this.txtRate = new System.Windows.Forms.TextBox();
            this.txtOrderQty = new System.Windows.Forms.TextBox();
            this.lblMinVolumePartic = new System.Windows.Forms.Label();
            this.lblMaxVolumePartic = new System.Windows.Forms.Label();
            this.lblRate = new System.Windows.Forms.Label();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.lblPriceLimit = new System.Windows.Forms.Label();
            this.lblOrderQty = new System.Windows.Forms.Label();
            this.chkProclaim = new System.Windows.Forms.CheckBox();
            this.chkAddDirect = new System.Windows.Forms.CheckBox();
            this.cmbPriceLimitType = new System.Windows.Forms.ComboBox();
            this.cmbSymbolType = new System.Windows.Forms.ComboBox();
            this.chkAutoWorkDays = new System.Windows.Forms.CheckBox();
            this.nudWorkDays = new System.Windows.Forms.NumericUpDown();
            this.lblWorkDays = new System.Windows.Forms.Label();
            this.btnCalendar = new System.Windows.Forms.Button();
            this.txtMaxReplacement = new System.Windows.Forms.TextBox();
            this.lblMaxReplacement = new System.Windows.Forms.Label();
            this.txtChangeInterval = new System.Windows.Forms.TextBox();
            this.lblChangeInterval = new System.Windows.Forms.Label();
            this.lblJumpQty = new System.Windows.Forms.Label();
            this.lblPartialQty = new System.Windows.Forms.Label();
            this.txtFinancialLim = new System.Windows.Forms.TextBox();
            this.lblFinancialLim = new System.Windows.Forms.Label();
            this.lblOrderQtyEstim = new System.Windows.Forms.Label();
            this.lblFinancialLimEstim = new System.Windows.Forms.Label();
            this.chkMaxShow = new System.Windows.Forms.CheckBox();
            this.lblMaxShow = new System.Windows.Forms.Label();
            this.lblRateSource = new System.Windows.Forms.Label();
            this.nudJumpQty = new LorraLin.Interface.Core.Nud();
            this.picAboutStrategy = new System.Windows.Forms.PictureBox();
            this.nudPartialQty = new LorraLin.Interface.Core.Nud();
            this.lblPriceStartSniper = new System.Windows.Forms.Label();
            this.lblPxAlert = new System.Windows.Forms.Label();
            this.ucPriceRange = new LorraLin.Interface.Core.UiControls.UcPriceRange();
            this.lblConditionalParameters = new System.Windows.Forms.Label();
            this.pnlCondParams = new System.Windows.Forms.Panel();
            this.chkJumpLimPrices = new System.Windows.Forms.CheckBox();
            this.flpCheckBoxes = new System.Windows.Forms.FlowLayoutPanel();
            this.flpCheckBoxColumn1 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkMaintainPrice = new System.Windows.Forms.CheckBox();
            this.chkProclaimOnlyBestOffer = new System.Windows.Forms.CheckBox();
            this.chkAggressiveProclaim = new System.Windows.Forms.CheckBox();
            this.chkResetVolume = new System.Windows.Forms.CheckBox();
            this.flpJumpLimPrices = new System.Windows.Forms.FlowLayoutPanel();
            this.lblJumpLimPrices = new System.Windows.Forms.Label();
            this.flpAddSameBuySellPs = new System.Windows.Forms.FlowLayoutPanel();
            this.chkAddSameBuySellPs = new System.Windows.Forms.CheckBox();
            this.lblAddSameBuySellPs = new System.Windows.Forms.Label();
            this.flpCheckBoxColumn2 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkParticipateOwnVolume = new System.Windows.Forms.CheckBox();
            this.flpIgnoreTunnel = new System.Windows.Forms.FlowLayoutPanel();
            this.chkIgnoreTunnel = new System.Windows.Forms.CheckBox();
            this.lblIgnoreTunnel = new System.Windows.Forms.Label();
            this.chkShowSide = new System.Windows.Forms.CheckBox();
            this.chkShowQty = new System.Windows.Forms.CheckBox();
            this.chkShowPrice = new System.Windows.Forms.CheckBox();
            this.flpAboutStrategy = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmbSymbol = new LorraLin.Interface.Core.CmbSymbolWithType();
            this.btnSwap = new System.Windows.Forms.Button();
            this.pnlMiniSymbol = new System.Windows.Forms.Panel();
            this.lblMiniSymbol = new System.Windows.Forms.Label();
            this.lblOperate = new System.Windows.Forms.Label();
            this.btnMiniSymbol = new System.Windows.Forms.Button();
            this.tlpPriceLimit = new System.Windows.Forms.TableLayoutPanel();
            this.btnPriceLimit = new System.Windows.Forms.Button();
            this.chkPriceLimit = new System.Windows.Forms.CheckBox();
            this.lblDifferenceTolBestOffer = new System.Windows.Forms.Label();
            this.txtLastPriceMaxPercentVar = new System.Windows.Forms.TextBox();
            this.cmbClient2 = new System.Windows.Forms.ComboBox();
            this.lblClient2 = new System.Windows.Forms.Label();
            this.txtAskBidMaxPercentVar = new System.Windows.Forms.TextBox();
            this.nudDifferenceTolBestOffer = new LorraLin.Interface.Core.Nud();
            this.txtLastPriceMaxIncVar = new System.Windows.Forms.TextBox();
            this.flpLastPriceMaxPercentVar = new System.Windows.Forms.FlowLayoutPanel();
            this.lblLastPriceMaxPercentVar = new System.Windows.Forms.Label();
            this.btnLastPriceMaxPercentVar = new System.Windows.Forms.Button();
            this.flpLastPriceMaxIncVar = new System.Windows.Forms.FlowLayoutPanel();
            this.lblLastPriceMaxIncVar = new System.Windows.Forms.Label();
            this.btnLastPriceMaxIncVar = new System.Windows.Forms.Button();
            this.flpAskBidMaxPercentVar = new System.Windows.Forms.FlowLayoutPanel();
            this.lblAskBidMaxPercentVar = new System.Windows.Forms.Label();
            this.btnAskBidMaxPercentVar = new System.Windows.Forms.Button();
            this.lblClient = new System.Windows.Forms.Label();
            this.flpFirstTradeAsLimPrice = new System.Windows.Forms.FlowLayoutPanel();
            this.lblFirstTradeAsLimPrice = new System.Windows.Forms.Label();
            this.btnFirstTradeAsLimPrice = new System.Windows.Forms.Button();
            this.txtFirstTradeAsLimPrice = new System.Windows.Forms.TextBox();
            this.txtPriceLimit = new System.Windows.Forms.TextBox();
            this.lblIntervalInfo = new System.Windows.Forms.Label();
            this.lblHedgeEstim = new System.Windows.Forms.Label();
            this.lblOnlyGoodFor = new System.Windows.Forms.Label();
            this.txtHedgeRatio = new System.Windows.Forms.TextBox();
            this.lblHedgeRatio = new System.Windows.Forms.Label();
            this.lblHedgeSymbol = new System.Windows.Forms.Label();
            this.cmbOnlyGoodFor = new System.Windows.Forms.ComboBox();
            this.nudVwapInterval = new System.Windows.Forms.NumericUpDown();
            this.lblVwapInterval = new System.Windows.Forms.Label();
            this.txtMaxShow = new System.Windows.Forms.TextBox();
            this.flpOrderQtyOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.lblPartialQty2 = new System.Windows.Forms.Label();
            this.nudPartialQty2 = new LorraLin.Interface.Core.Nud();
            this.flpWorkDays = new System.Windows.Forms.FlowLayoutPanel();
            this.lblJumpLimQtyTrades = new System.Windows.Forms.Label();
            this.lblStartSniperQty = new System.Windows.Forms.Label();
            this.ctxPriceVar = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiFirstTradeAsLimPrice = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiLastPriceMaxPercentVar = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiLastPriceMaxIncVar = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAskBidMaxPercentVar = new System.Windows.Forms.ToolStripMenuItem();
            this.chkUseEndOfDay = new System.Windows.Forms.CheckBox();
            this.chkStartTime = new System.Windows.Forms.CheckBox();
            this.cmbMaxTimeSpan = new System.Windows.Forms.ComboBox();
            this.lblMaxTimeSpan = new System.Windows.Forms.Label();
            this.lblPartQtdStartBOffer = new System.Windows.Forms.Label();
            this.chkResetQtdStartSniper = new System.Windows.Forms.CheckBox();
            this.lblDifferenceTolIceberg = new System.Windows.Forms.Label();
            this.lblPriceLimit2Iceberg = new System.Windows.Forms.Label();
            this.tmTimeUpdate = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.ctxMiniSymbol = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.flpSymbol = new System.Windows.Forms.FlowLayoutPanel();
            this.flpOrderQty = new System.Windows.Forms.FlowLayoutPanel();
            this.flpPxLim = new System.Windows.Forms.FlowLayoutPanel();
            this.flpFirsTrAsLimPrice = new System.Windows.Forms.FlowLayoutPanel();
            this.flpDiffTolBestOffer = new System.Windows.Forms.FlowLayoutPanel();
            this.flpLastPrMaxPercVar = new System.Windows.Forms.FlowLayoutPanel();
            this.flpLastPrMaxIncVar = new System.Windows.Forms.FlowLayoutPanel();
            this.flpAskBidMaxPercVar = new System.Windows.Forms.FlowLayoutPanel();
            this.flpClient = new System.Windows.Forms.FlowLayoutPanel();
            this.flpClient2 = new System.Windows.Forms.FlowLayoutPanel();
            this.flpFinancialLim = new System.Windows.Forms.FlowLayoutPanel();
            this.flpPartialQty = new System.Windows.Forms.FlowLayoutPanel();
            this.flpPartialQty2 = new System.Windows.Forms.FlowLayoutPanel();
            this.flpMaxShow = new System.Windows.Forms.FlowLayoutPanel();
            this.flpVwapInterval = new System.Windows.Forms.FlowLayoutPanel();
            this.flpHedgeSymbol = new System.Windows.Forms.FlowLayoutPanel();
            this.flpHedgeRatio = new System.Windows.Forms.FlowLayoutPanel();
            this.flpOnlyGoodFor = new System.Windows.Forms.FlowLayoutPanel();
            this.flpMaxVolumePartic = new System.Windows.Forms.FlowLayoutPanel();
            this.flpMinVolumePartic = new System.Windows.Forms.FlowLayoutPanel();
            this.flpJumpLimQtyTrades = new System.Windows.Forms.FlowLayoutPanel();
            this.flpPriceLimit2Iceberg = new System.Windows.Forms.FlowLayoutPanel();
            this.flpDifferenceTolIceberg = new System.Windows.Forms.FlowLayoutPanel();
            this.flpPriceStartSniper = new System.Windows.Forms.FlowLayoutPanel();
            this.flpStartSniperQty = new System.Windows.Forms.FlowLayoutPanel();
            this.flpPartQtdStartBOffer = new System.Windows.Forms.FlowLayoutPanel();
            this.flpJumpQty = new System.Windows.Forms.FlowLayoutPanel();
            this.flpChangeInterval = new System.Windows.Forms.FlowLayoutPanel();
            this.flpMaxReplacement = new System.Windows.Forms.FlowLayoutPanel();
            this.flpStartTime = new System.Windows.Forms.FlowLayoutPanel();
            this.flpEndTime = new System.Windows.Forms.FlowLayoutPanel();
            this.flpEndDate = new System.Windows.Forms.FlowLayoutPanel();
            this.chkEndDate = new System.Windows.Forms.CheckBox();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.flpRate = new System.Windows.Forms.FlowLayoutPanel();
            this.flpMaxTimeSpan = new System.Windows.Forms.FlowLayoutPanel();
            this.flpAvgPriceLimit = new System.Windows.Forms.FlowLayoutPanel();
            this.lblAvgPriceLimit = new System.Windows.Forms.Label();
            this.flpQuoteID = new System.Windows.Forms.FlowLayoutPanel();
            this.lblQuoteID = new System.Windows.Forms.Label();
            this.flpQuoteDuration = new System.Windows.Forms.FlowLayoutPanel();
            this.lblQuoteDuration = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWorkDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudJumpQty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).BeginInit();
            this.pnlCondParams.SuspendLayout();
            this.flpCheckBoxes.SuspendLayout();
            this.flpCheckBoxColumn1.SuspendLayout();
            this.flpJumpLimPrices.SuspendLayout();
            this.flpAddSameBuySellPs.SuspendLayout();
            this.flpCheckBoxColumn2.SuspendLayout();
            this.flpIgnoreTunnel.SuspendLayout();
            this.flpAboutStrategy.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlMiniSymbol.SuspendLayout();
            this.tlpPriceLimit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDifferenceTolBestOffer)).BeginInit();
            this.flpLastPriceMaxPercentVar.SuspendLayout();
            this.flpLastPriceMaxIncVar.SuspendLayout();
            this.flpAskBidMaxPercentVar.SuspendLayout();
            this.flpFirstTradeAsLimPrice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVwapInterval)).BeginInit();
            this.flpOrderQtyOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty2)).BeginInit();
            this.flpWorkDays.SuspendLayout();
            this.ctxPriceVar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
            this.flpSymbol.SuspendLayout();
            this.flpOrderQty.SuspendLayout();
            this.flpPxLim.SuspendLayout();
            this.flpFirsTrAsLimPrice.SuspendLayout();
            this.flpDiffTolBestOffer.SuspendLayout();
            this.flpLastPrMaxPercVar.SuspendLayout();
            this.flpLastPrMaxIncVar.SuspendLayout();
            this.flpAskBidMaxPercVar.SuspendLayout();
            this.flpClient.SuspendLayout();
            this.flpClient2.SuspendLayout();
            this.flpFinancialLim.SuspendLayout();
            this.flpPartialQty.SuspendLayout();
            this.flpPartialQty2.SuspendLayout();
            this.flpMaxShow.SuspendLayout();
            this.flpVwapInterval.SuspendLayout();
            this.flpHedgeSymbol.SuspendLayout();
            this.flpHedgeRatio.SuspendLayout();
            this.flpOnlyGoodFor.SuspendLayout();
            this.flpMaxVolumePartic.SuspendLayout();
            this.flpMinVolumePartic.SuspendLayout();
            this.flpJumpLimQtyTrades.SuspendLayout();
            this.flpPriceLimit2Iceberg.SuspendLayout();
            this.flpDifferenceTolIceberg.SuspendLayout();
            this.flpPriceStartSniper.SuspendLayout();
            this.flpStartSniperQty.SuspendLayout();
            this.flpPartQtdStartBOffer.SuspendLayout();
            this.flpJumpQty.SuspendLayout();
            this.flpChangeInterval.SuspendLayout();
            this.flpMaxReplacement.SuspendLayout();
            this.flpStartTime.SuspendLayout();
            this.flpEndTime.SuspendLayout();
            this.flpEndDate.SuspendLayout();
            this.flpRate.SuspendLayout();
            this.flpMaxTimeSpan.SuspendLayout();
            this.flpAvgPriceLimit.SuspendLayout();
            this.flpQuoteID.SuspendLayout();
            this.flpQuoteDuration.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.txtStartSniperQty, "txtStartSniperQty");
            this.warningProvider.SetIconAlignment(this.txtStartSniperQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtStartSniperQty.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtStartSniperQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtStartSniperQty.IconAlignment1"))));
            this.txtStartSniperQty.Name = "txtStartSniperQty";
            this.txtStartSniperQty.TextChanged += new System.EventHandler(this.txtStartSniperQty_TextChanged);
            this.txtStartSniperQty.Validating += new System.ComponentModel.CancelEventHandler(this.txtQtyStartSniper_Validating);
            // 
            // chkUseFraction
            // 
            resources.ApplyResources(this.chkUseFraction, "chkUseFraction");
            this.chkUseFraction.AutoEllipsis = true;
            this.chkUseFraction.BackColor = System.Drawing.Color.Transparent;
            this.flpOrderQtyOptions.SetFlowBreak(this.chkUseFraction, true);
            this.warningProvider.SetIconAlignment(this.chkUseFraction, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkUseFraction.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.chkUseFraction, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkUseFraction.IconAlignment1"))));
            this.chkUseFraction.Name = "chkUseFraction";
            this.chkUseFraction.UseVisualStyleBackColor = false;
            this.chkUseFraction.CheckedChanged += new System.EventHandler(this.chkUseFraction_CheckedChanged);
            this.chkUseFraction.Click += new System.EventHandler(this.chkUseFraction_Click);
            // 
            // txtPartQtdStartBOffer
            // 
            resources.ApplyResources(this.txtPartQtdStartBOffer, "txtPartQtdStartBOffer");
            this.warningProvider.SetIconAlignment(this.txtPartQtdStartBOffer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtPartQtdStartBOffer.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtPartQtdStartBOffer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtPartQtdStartBOffer.IconAlignment1"))));
            this.txtPartQtdStartBOffer.Name = "txtPartQtdStartBOffer";
            this.txtPartQtdStartBOffer.TextChanged += new System.EventHandler(this.txtPartQtdStartBOffer_TextChanged);
            this.txtPartQtdStartBOffer.Validating += new System.ComponentModel.CancelEventHandler(this.txtQtyStartSniper_Validating);
            // 
            // lblAboutStrategy
            // 
            resources.ApplyResources(this.lblAboutStrategy, "lblAboutStrategy");
            this.lblAboutStrategy.ActiveLinkColor = System.Drawing.Color.Blue;
            this.lblAboutStrategy.BackColor = System.Drawing.Color.Transparent;
            this.flpAboutStrategy.SetFlowBreak(this.lblAboutStrategy, true);
            this.errorProvider.SetIconAlignment(this.lblAboutStrategy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblAboutStrategy.IconAlignment"))));
            this.warningProvider.SetIconAlignment(this.lblAboutStrategy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblAboutStrategy.IconAlignment1"))));
            this.lblAboutStrategy.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lblAboutStrategy.LinkColor = System.Drawing.Color.Black;
            this.lblAboutStrategy.Name = "lblAboutStrategy";
            this.lblAboutStrategy.TabStop = true;
            this.lblAboutStrategy.UseCompatibleTextRendering = true;
            this.lblAboutStrategy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAboutStrategy_LinkClicked);
            // 
            // cmbClient
            // 
            resources.ApplyResources(this.cmbClient, "cmbClient");
            this.cmbClient.AllowListUpdates = true;
            this.cmbClient.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbClient.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbClient.CreateVirtualClientForTypedAccount = false;
            this.cmbClient.DefaultSelectedIndex = -1;
            this.cmbClient.DropDownWidth = 290;
            this.cmbClient.DuplicateOnAllExchangesForSingleTypedAccount = false;
            this.cmbClient.Exchange = LorraLin.Fix.Exchange.None;
            this.cmbClient.FirstItemIsAllItems = false;
            this.cmbClient.FormattingEnabled = true;
            this.cmbClient.HasBmf = true;
            this.cmbClient.HasBvsp = true;
            this.errorProvider.SetIconAlignment(this.cmbClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient.IconAlignment"))));
            this.warningProvider.SetIconAlignment(this.cmbClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient.IconAlignment1"))));
            this.cmbClient.IsAllClientsSelected = false;
            this.cmbClient.ListGroups = false;
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.ShowBlankClient = false;
            // 
            // txtPriceStartSniper
            // 
            resources.ApplyResources(this.txtPriceStartSniper, "txtPriceStartSniper");
            this.warningProvider.SetIconAlignment(this.txtPriceStartSniper, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtPriceStartSniper.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtPriceStartSniper, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtPriceStartSniper.IconAlignment1"))));
            this.txtPriceStartSniper.Name = "txtPriceStartSniper";
            this.txtPriceStartSniper.TextChanged += new System.EventHandler(this.txtPriceStartSniper_TextChanged);
            this.txtPriceStartSniper.Validating += new System.ComponentModel.CancelEventHandler(this.txtPriceStartSniper_Validating);
            // 
            // txtJumpLimQtyTrades
            // 
            resources.ApplyResources(this.txtJumpLimQtyTrades, "txtJumpLimQtyTrades");
            this.warningProvider.SetIconAlignment(this.txtJumpLimQtyTrades, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtJumpLimQtyTrades.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtJumpLimQtyTrades, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtJumpLimQtyTrades.IconAlignment1"))));
            this.txtJumpLimQtyTrades.Name = "txtJumpLimQtyTrades";
            this.txtJumpLimQtyTrades.Validating += new System.ComponentModel.CancelEventHandler(this.txtJumpLimQtyTrades_Validating);
            // 
            // txtPriceLimit2Iceberg
            // 
            resources.ApplyResources(this.txtPriceLimit2Iceberg, "txtPriceLimit2Iceberg");
            this.warningProvider.SetIconAlignment(this.txtPriceLimit2Iceberg, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtPriceLimit2Iceberg.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtPriceLimit2Iceberg, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtPriceLimit2Iceberg.IconAlignment1"))));
            this.txtPriceLimit2Iceberg.Name = "txtPriceLimit2Iceberg";
            this.txtPriceLimit2Iceberg.Validating += new System.ComponentModel.CancelEventHandler(this.txtPriceLimit2Iceberg_Validating);
            // 
            // txtDifferenceTolIceberg
            // 
            resources.ApplyResources(this.txtDifferenceTolIceberg, "txtDifferenceTolIceberg");
            this.warningProvider.SetIconAlignment(this.txtDifferenceTolIceberg, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtDifferenceTolIceberg.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtDifferenceTolIceberg, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtDifferenceTolIceberg.IconAlignment1"))));
            this.txtDifferenceTolIceberg.Name = "txtDifferenceTolIceberg";
            this.txtDifferenceTolIceberg.TextChanged += new System.EventHandler(this.txtDifferenceTolIceberg_TextChanged);
            this.txtDifferenceTolIceberg.Validating += new System.ComponentModel.CancelEventHandler(this.txtDifferenceTolIceberg_Validating);
            // 
            // chkMiniSymbol
            // 
            resources.ApplyResources(this.chkMiniSymbol, "chkMiniSymbol");
            this.chkMiniSymbol.BackColor = System.Drawing.Color.Transparent;
            this.warningProvider.SetIconAlignment(this.chkMiniSymbol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkMiniSymbol.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.chkMiniSymbol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkMiniSymbol.IconAlignment1"))));
            this.chkMiniSymbol.Name = "chkMiniSymbol";
            this.chkMiniSymbol.UseVisualStyleBackColor = false;
            // 
            // txtAvgPriceLimit
            // 
            resources.ApplyResources(this.txtAvgPriceLimit, "txtAvgPriceLimit");
            this.warningProvider.SetIconAlignment(this.txtAvgPriceLimit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtAvgPriceLimit.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtAvgPriceLimit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtAvgPriceLimit.IconAlignment1"))));
            this.txtAvgPriceLimit.Name = "txtAvgPriceLimit";
            this.txtAvgPriceLimit.Validating += new System.ComponentModel.CancelEventHandler(this.txtAvgPriceLimit_Validating);
            // 
            // txtQuoteID
            // 
            resources.ApplyResources(this.txtQuoteID, "txtQuoteID");
            this.warningProvider.SetIconAlignment(this.txtQuoteID, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtQuoteID.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtQuoteID, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtQuoteID.IconAlignment1"))));
            this.txtQuoteID.Name = "txtQuoteID";
            // 
            // txtQuoteDuration
            // 
            resources.ApplyResources(this.txtQuoteDuration, "txtQuoteDuration");
            this.warningProvider.SetIconAlignment(this.txtQuoteDuration, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtQuoteDuration.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.txtQuoteDuration, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtQuoteDuration.IconAlignment1"))));
            this.txtQuoteDuration.Name = "txtQuoteDuration";
            // 
            // txtMinVolumePartic
            // 
            resources.ApplyResources(this.txtMinVolumePartic, "txtMinVolumePartic");
            this.txtMinVolumePartic.Name = "txtMinVolumePartic";
            this.txtMinVolumePartic.TextChanged += new System.EventHandler(this.txtMinVolumePartic_TextChanged);
            this.txtMinVolumePartic.Validating += new System.ComponentModel.CancelEventHandler(this.txtMinVolumePartic_Validating);
            // 
            // dtpStartTime
            // 
            resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.ValueChanged += new System.EventHandler(this.dtpStartTime_ValueChanged);
            // 
            // cmbHedgeSymbol
            // 
            resources.ApplyResources(this.cmbHedgeSymbol, "cmbHedgeSymbol");
            this.cmbHedgeSymbol.Name = "cmbHedgeSymbol";
            this.cmbHedgeSymbol.TextChabged += new System.EventHandler(this.cmbHedgeSymbol_TextChanged);
            this.cmbHedgeSymbol.TextChanged += new System.EventHandler(this.cmbHedgeSymbol_TextChanged);
            this.cmbHedgeSymbol.Validating += new System.ComponentModel.CancelEventHandler(this.cmbHedgeSymbol_Validating);
            // 
            // lblSymbol
            // 
            resources.ApplyResources(this.lblSymbol, "lblSymbol");
            this.lblSymbol.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbol.Name = "lblSymbol";
            // 
            // chkForceCompletion
            // 
            resources.ApplyResources(this.chkForceCompletion, "chkForceCompletion");
            this.chkForceCompletion.BackColor = System.Drawing.Color.Transparent;
            this.chkForceCompletion.Checked = true;
            this.chkForceCompletion.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkForceCompletion.Name = "chkForceCompletion";
            this.chkForceCompletion.UseVisualStyleBackColor = false;
            // 
            // dtpEndTime
            // 
            resources.ApplyResources(this.dtpEndTime, "dtpEndTime");
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
            this.dtpEndTime.ValueChanged += new System.EventHandler(this.dtpEndTime_ValueChanged);
            // 
            // txtMaxVolumePartic
            // 
            resources.ApplyResources(this.txtMaxVolumePartic, "txtMaxVolumePartic");
            this.txtMaxVolumePartic.Name = "txtMaxVolumePartic";
            this.txtMaxVolumePartic.TextChanged += new System.EventHandler(this.txtMaxVolumePartic_TextChanged);
            this.txtMaxVolumePartic.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaxVolumePartic_Validating);
            // 
            // txtRate
            // 
            resources.ApplyResources(this.txtRate, "txtRate");
            this.txtRate.Name = "txtRate";
            this.txtRate.Validating += new System.ComponentModel.CancelEventHandler(this.txtRate_Validating);
            // 
            // txtOrderQty
            // 
            resources.ApplyResources(this.txtOrderQty, "txtOrderQty");
            this.txtOrderQty.Name = "txtOrderQty";
            this.txtOrderQty.TextChanged += new System.EventHandler(this.txtOrderQty_TextChanged);
            this.txtOrderQty.Leave += new System.EventHandler(this.txtOrderQty_Leave);
            this.txtOrderQty.Validating += new System.ComponentModel.CancelEventHandler(this.txtOrderQty_Validating);
            // 
            // lblMinVolumePartic
            // 
            resources.ApplyResources(this.lblMinVolumePartic, "lblMinVolumePartic");
            this.lblMinVolumePartic.BackColor = System.Drawing.Color.Transparent;
            this.lblMinVolumePartic.Name = "lblMinVolumePartic";
            // 
            // lblMaxVolumePartic
            // 
            resources.ApplyResources(this.lblMaxVolumePartic, "lblMaxVolumePartic");
            this.lblMaxVolumePartic.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxVolumePartic.Name = "lblMaxVolumePartic";
            // 
            // lblRate
            // 
            resources.ApplyResources(this.lblRate, "lblRate");
            this.lblRate.BackColor = System.Drawing.Color.Transparent;
            this.lblRate.Name = "lblRate";
            // 
            // lblEndTime
            // 
            resources.ApplyResources(this.lblEndTime, "lblEndTime");
            this.lblEndTime.AutoEllipsis = true;
            this.lblEndTime.BackColor = System.Drawing.Color.Transparent;
            this.lblEndTime.Name = "lblEndTime";
            // 
            // lblPriceLimit
            // 
            resources.ApplyResources(this.lblPriceLimit, "lblPriceLimit");
            this.lblPriceLimit.AutoEllipsis = true;
            this.lblPriceLimit.BackColor = System.Drawing.Color.Transparent;
            this.lblPriceLimit.Name = "lblPriceLimit";
            this.lblPriceLimit.Click += new System.EventHandler(this.lblPriceLimit_Click);
            // 
            // lblOrderQty
            // 
            resources.ApplyResources(this.lblOrderQty, "lblOrderQty");
            this.lblOrderQty.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.lblOrderQty.Name = "lblOrderQty";
            // 
            // chkProclaim
            // 
            resources.ApplyResources(this.chkProclaim, "chkProclaim");
            this.chkProclaim.Name = "chkProclaim";
            this.chkProclaim.UseVisualStyleBackColor = true;
            this.chkProclaim.CheckedChanged += new System.EventHandler(this.chkProclaim_CheckedChanged);
            // 
            // chkAddDirect
            // 
            resources.ApplyResources(this.chkAddDirect, "chkAddDirect");
            this.chkAddDirect.Name = "chkAddDirect";
            this.chkAddDirect.UseVisualStyleBackColor = true;
            // 
            // cmbPriceLimitType
            // 
            resources.ApplyResources(this.cmbPriceLimitType, "cmbPriceLimitType");
            this.cmbPriceLimitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPriceLimitType.DropDownWidth = 230;
            this.cmbPriceLimitType.FormattingEnabled = true;
            this.cmbPriceLimitType.Name = "cmbPriceLimitType";
            this.cmbPriceLimitType.TabStop = false;
            this.cmbPriceLimitType.SelectedIndexChanged += new System.EventHandler(this.cmbPriceLimitType_SelectedIndexChanged);
            this.cmbPriceLimitType.Validating += new System.ComponentModel.CancelEventHandler(this.cmbPriceLimitType_Validating);
            // 
            // cmbSymbolType
            // 
            resources.ApplyResources(this.cmbSymbolType, "cmbSymbolType");
            this.cmbSymbolType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSymbolType.FormattingEnabled = true;
            this.cmbSymbolType.Name = "cmbSymbolType";
            this.cmbSymbolType.TabStop = false;
            this.cmbSymbolType.SelectedIndexChanged += new System.EventHandler(this.cmbSymbolType_SelectedIndexChanged);
            // 
            // chkAutoWorkDays
            // 
            resources.ApplyResources(this.chkAutoWorkDays, "chkAutoWorkDays");
            this.chkAutoWorkDays.Checked = true;
            this.chkAutoWorkDays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoWorkDays.Name = "chkAutoWorkDays";
            this.chkAutoWorkDays.TabStop = false;
            this.chkAutoWorkDays.UseVisualStyleBackColor = true;
            this.chkAutoWorkDays.CheckedChanged += new System.EventHandler(this.chkAutoWorkDays_CheckedChanged);
            // 
            // nudWorkDays
            // 
            resources.ApplyResources(this.nudWorkDays, "nudWorkDays");
            this.nudWorkDays.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudWorkDays.Name = "nudWorkDays";
            // 
            // lblWorkDays
            // 
            resources.ApplyResources(this.lblWorkDays, "lblWorkDays");
            this.flpWorkDays.SetFlowBreak(this.lblWorkDays, true);
            this.lblWorkDays.Name = "lblWorkDays";
            // 
            // btnCalendar
            // 
            resources.ApplyResources(this.btnCalendar, "btnCalendar");
            this.flpWorkDays.SetFlowBreak(this.btnCalendar, true);
            this.btnCalendar.Name = "btnCalendar";
            this.btnCalendar.TabStop = false;
            this.btnCalendar.UseVisualStyleBackColor = true;
            this.btnCalendar.Click += new System.EventHandler(this.btnCalendar_Click);
            // 
            // txtMaxReplacement
            // 
            resources.ApplyResources(this.txtMaxReplacement, "txtMaxReplacement");
            this.txtMaxReplacement.Name = "txtMaxReplacement";
            // 
            // lblMaxReplacement
            // 
            resources.ApplyResources(this.lblMaxReplacement, "lblMaxReplacement");
            this.lblMaxReplacement.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxReplacement.Name = "lblMaxReplacement";
            // 
            // txtChangeInterval
            // 
            resources.ApplyResources(this.txtChangeInterval, "txtChangeInterval");
            this.txtChangeInterval.Name = "txtChangeInterval";
            this.txtChangeInterval.TextChanged += new System.EventHandler(this.txtChangeInterval_TextChanged);
            this.txtChangeInterval.Validating += new System.ComponentModel.CancelEventHandler(this.txtChangeInterval_Validating);
            // 
            // lblChangeInterval
            // 
            resources.ApplyResources(this.lblChangeInterval, "lblChangeInterval");
            this.lblChangeInterval.AutoEllipsis = true;
            this.lblChangeInterval.BackColor = System.Drawing.Color.Transparent;
            this.lblChangeInterval.Name = "lblChangeInterval";
            // 
            // lblJumpQty
            // 
            resources.ApplyResources(this.lblJumpQty, "lblJumpQty");
            this.lblJumpQty.AutoEllipsis = true;
            this.lblJumpQty.BackColor = System.Drawing.Color.Transparent;
            this.lblJumpQty.Name = "lblJumpQty";
            // 
            // lblPartialQty
            // 
            resources.ApplyResources(this.lblPartialQty, "lblPartialQty");
            this.lblPartialQty.AutoEllipsis = true;
            this.lblPartialQty.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.lblPartialQty.Name = "lblPartialQty";
            // 
            // txtFinancialLim
            // 
            resources.ApplyResources(this.txtFinancialLim, "txtFinancialLim");
            this.txtFinancialLim.Name = "txtFinancialLim";
            this.txtFinancialLim.TextChanged += new System.EventHandler(this.txtFinancialLim_TextChanged);
            this.txtFinancialLim.Validating += new System.ComponentModel.CancelEventHandler(this.txtFinancialLim_Validating);
            // 
            // lblFinancialLim
            // 
            resources.ApplyResources(this.lblFinancialLim, "lblFinancialLim");
            this.lblFinancialLim.BackColor = System.Drawing.Color.Transparent;
            this.lblFinancialLim.Name = "lblFinancialLim";
            // 
            // lblOrderQtyEstim
            // 
            resources.ApplyResources(this.lblOrderQtyEstim, "lblOrderQtyEstim");
            this.lblOrderQtyEstim.AutoEllipsis = true;
            this.lblOrderQtyEstim.BackColor = System.Drawing.Color.Transparent;
            this.lblOrderQtyEstim.ForeColor = System.Drawing.Color.Gray;
            this.lblOrderQtyEstim.Name = "lblOrderQtyEstim";
            // 
            // lblFinancialLimEstim
            // 
            resources.ApplyResources(this.lblFinancialLimEstim, "lblFinancialLimEstim");
            this.lblFinancialLimEstim.AutoEllipsis = true;
            this.lblFinancialLimEstim.BackColor = System.Drawing.Color.Transparent;
            this.lblFinancialLimEstim.ForeColor = System.Drawing.Color.Gray;
            this.lblFinancialLimEstim.Name = "lblFinancialLimEstim";
            // 
            // chkMaxShow
            // 
            resources.ApplyResources(this.chkMaxShow, "chkMaxShow");
            this.chkMaxShow.Name = "chkMaxShow";
            this.chkMaxShow.TabStop = false;
            this.chkMaxShow.UseVisualStyleBackColor = true;
            this.chkMaxShow.CheckedChanged += new System.EventHandler(this.chkMaxShow_CheckedChanged);
            // 
            // lblMaxShow
            // 
            resources.ApplyResources(this.lblMaxShow, "lblMaxShow");
            this.lblMaxShow.AutoEllipsis = true;
            this.lblMaxShow.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxShow.Name = "lblMaxShow";
            // 
            // lblRateSource
            // 
            resources.ApplyResources(this.lblRateSource, "lblRateSource");
            this.lblRateSource.AutoEllipsis = true;
            this.lblRateSource.ForeColor = System.Drawing.Color.Gray;
            this.lblRateSource.Name = "lblRateSource";
            // 
            // nudJumpQty
            // 
            resources.ApplyResources(this.nudJumpQty, "nudJumpQty");
            this.nudJumpQty.ChangedByUser = false;
            this.nudJumpQty.ForeColor = System.Drawing.Color.SteelBlue;
            this.nudJumpQty.Name = "nudJumpQty";
            this.nudJumpQty.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // picAboutStrategy
            // 
            this.flpAboutStrategy.SetFlowBreak(this.picAboutStrategy, true);
            resources.ApplyResources(this.picAboutStrategy, "picAboutStrategy");
            this.picAboutStrategy.Name = "picAboutStrategy";
            this.picAboutStrategy.TabStop = false;
            // 
            // nudPartialQty
            // 
            resources.ApplyResources(this.nudPartialQty, "nudPartialQty");
            this.nudPartialQty.ChangedByUser = false;
            this.nudPartialQty.ForeColor = System.Drawing.Color.SteelBlue;
            this.nudPartialQty.Name = "nudPartialQty";
            this.nudPartialQty.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // lblPriceStartSniper
            // 
            resources.ApplyResources(this.lblPriceStartSniper, "lblPriceStartSniper");
            this.lblPriceStartSniper.AutoEllipsis = true;
            this.lblPriceStartSniper.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(245)))), ((int)(((byte)(203)))));
            this.lblPriceStartSniper.Name = "lblPriceStartSniper";
            // 
            // lblPxAlert
            // 
            resources.ApplyResources(this.lblPxAlert, "lblPxAlert");
            this.lblPxAlert.AutoEllipsis = true;
            this.lblPxAlert.BackColor = System.Drawing.Color.Transparent;
            this.lblPxAlert.ForeColor = System.Drawing.Color.Gray;
            this.lblPxAlert.Name = "lblPxAlert";
            // 
            // ucPriceRange
            // 
            this.ucPriceRange.AgressiveIsUp = true;
            resources.ApplyResources(this.ucPriceRange, "ucPriceRange");
            this.ucPriceRange.BackColor = System.Drawing.Color.White;
            this.ucPriceRange.Name = "ucPriceRange";
            this.ucPriceRange.RoundDir = LorraLin.Interface.Core.RoundingOptions.NoRounding;
            this.ucPriceRange.Symbol = null;
            // 
            // lblConditionalParameters
            // 
            resources.ApplyResources(this.lblConditionalParameters, "lblConditionalParameters");
            this.lblConditionalParameters.BackColor = System.Drawing.Color.Transparent;
            this.lblConditionalParameters.Name = "lblConditionalParameters";
            // 
            // pnlCondParams
            // 
            resources.ApplyResources(this.pnlCondParams, "pnlCondParams");
            this.pnlCondParams.Controls.Add(this.lblConditionalParameters);
            this.pnlCondParams.Controls.Add(this.ucPriceRange);
            this.pnlCondParams.Name = "pnlCondParams";
            // 
            // chkJumpLimPrices
            // 
            resources.ApplyResources(this.chkJumpLimPrices, "chkJumpLimPrices");
            this.chkJumpLimPrices.Name = "chkJumpLimPrices";
            this.chkJumpLimPrices.UseVisualStyleBackColor = true;
            // 
            // flpCheckBoxes
            // 
            resources.ApplyResources(this.flpCheckBoxes, "flpCheckBoxes");
            this.flpCheckBoxes.BackColor = System.Drawing.Color.Transparent;
            this.flpCheckBoxes.Controls.Add(this.flpCheckBoxColumn1);
            this.flpCheckBoxes.Controls.Add(this.flpCheckBoxColumn2);
            this.flpCheckBoxes.Name = "flpCheckBoxes";
            // 
            // flpCheckBoxColumn1
            // 
            resources.ApplyResources(this.flpCheckBoxColumn1, "flpCheckBoxColumn1");
            this.flpCheckBoxColumn1.Controls.Add(this.chkProclaim);
            this.flpCheckBoxColumn1.Controls.Add(this.chkMaintainPrice);
            this.flpCheckBoxColumn1.Controls.Add(this.chkProclaimOnlyBestOffer);
            this.flpCheckBoxColumn1.Controls.Add(this.chkAggressiveProclaim);
            this.flpCheckBoxColumn1.Controls.Add(this.chkResetVolume);
            this.flpCheckBoxColumn1.Controls.Add(this.chkAddDirect);
            this.flpCheckBoxColumn1.Controls.Add(this.flpJumpLimPrices);
            this.flpCheckBoxColumn1.Controls.Add(this.flpAddSameBuySellPs);
            this.flpCheckBoxColumn1.Name = "flpCheckBoxColumn1";
            // 
            // chkMaintainPrice
            // 
            resources.ApplyResources(this.chkMaintainPrice, "chkMaintainPrice");
            this.chkMaintainPrice.Name = "chkMaintainPrice";
            this.chkMaintainPrice.UseVisualStyleBackColor = true;
            // 
            // chkProclaimOnlyBestOffer
            // 
            resources.ApplyResources(this.chkProclaimOnlyBestOffer, "chkProclaimOnlyBestOffer");
            this.chkProclaimOnlyBestOffer.AutoEllipsis = true;
            this.chkProclaimOnlyBestOffer.Name = "chkProclaimOnlyBestOffer";
            this.chkProclaimOnlyBestOffer.UseVisualStyleBackColor = true;
            // 
            // chkAggressiveProclaim
            // 
            resources.ApplyResources(this.chkAggressiveProclaim, "chkAggressiveProclaim");
            this.chkAggressiveProclaim.AutoEllipsis = true;
            this.chkAggressiveProclaim.Name = "chkAggressiveProclaim";
            this.chkAggressiveProclaim.UseVisualStyleBackColor = true;
            this.chkAggressiveProclaim.CheckedChanged += new System.EventHandler(this.chkAggressiveProclaim_CheckedChanged);
            // 
            // chkResetVolume
            // 
            resources.ApplyResources(this.chkResetVolume, "chkResetVolume");
            this.chkResetVolume.AutoEllipsis = true;
            this.chkResetVolume.Name = "chkResetVolume";
            this.chkResetVolume.UseVisualStyleBackColor = true;
            // 
            // flpJumpLimPrices
            // 
            resources.ApplyResources(this.flpJumpLimPrices, "flpJumpLimPrices");
            this.flpJumpLimPrices.Controls.Add(this.chkJumpLimPrices);
            this.flpJumpLimPrices.Controls.Add(this.lblJumpLimPrices);
            this.flpJumpLimPrices.Name = "flpJumpLimPrices";
            // 
            // lblJumpLimPrices
            // 
            resources.ApplyResources(this.lblJumpLimPrices, "lblJumpLimPrices");
            this.lblJumpLimPrices.AutoEllipsis = true;
            this.lblJumpLimPrices.Name = "lblJumpLimPrices";
            this.lblJumpLimPrices.Click += new System.EventHandler(this.lblJumpLimPrices_Click);
            // 
            // flpAddSameBuySellPs
            // 
            resources.ApplyResources(this.flpAddSameBuySellPs, "flpAddSameBuySellPs");
            this.flpAddSameBuySellPs.Controls.Add(this.chkAddSameBuySellPs);
            this.flpAddSameBuySellPs.Controls.Add(this.lblAddSameBuySellPs);
            this.flpAddSameBuySellPs.Name = "flpAddSameBuySellPs";
            // 
            // chkAddSameBuySellPs
            // 
            resources.ApplyResources(this.chkAddSameBuySellPs, "chkAddSameBuySellPs");
            this.chkAddSameBuySellPs.Name = "chkAddSameBuySellPs";
            this.chkAddSameBuySellPs.UseVisualStyleBackColor = true;
            // 
            // lblAddSameBuySellPs
            // 
            resources.ApplyResources(this.lblAddSameBuySellPs, "lblAddSameBuySellPs");
            this.lblAddSameBuySellPs.AutoEllipsis = true;
            this.lblAddSameBuySellPs.Name = "lblAddSameBuySellPs";
            this.lblAddSameBuySellPs.Click += new System.EventHandler(this.lblAddSameBuySellPs_Click);
            // 
            // flpCheckBoxColumn2
            // 
            resources.ApplyResources(this.flpCheckBoxColumn2, "flpCheckBoxColumn2");
            this.flpCheckBoxColumn2.Controls.Add(this.chkForceCompletion);
            this.flpCheckBoxColumn2.Controls.Add(this.chkParticipateOwnVolume);
            this.flpCheckBoxColumn2.Controls.Add(this.flpIgnoreTunnel);
            this.flpCheckBoxColumn2.Controls.Add(this.chkShowSide);
            this.flpCheckBoxColumn2.Controls.Add(this.chkShowQty);
            this.flpCheckBoxColumn2.Controls.Add(this.chkShowPrice);
            this.flpCheckBoxColumn2.Controls.Add(this.flpAboutStrategy);
            this.flpCheckBoxColumn2.Name = "flpCheckBoxColumn2";
            // 
            // chkParticipateOwnVolume
            // 
            resources.ApplyResources(this.chkParticipateOwnVolume, "chkParticipateOwnVolume");
            this.chkParticipateOwnVolume.Name = "chkParticipateOwnVolume";
            this.chkParticipateOwnVolume.UseVisualStyleBackColor = true;
            // 
            // flpIgnoreTunnel
            // 
            resources.ApplyResources(this.flpIgnoreTunnel, "flpIgnoreTunnel");
            this.flpIgnoreTunnel.Controls.Add(this.chkIgnoreTunnel);
            this.flpIgnoreTunnel.Controls.Add(this.lblIgnoreTunnel);
            this.flpIgnoreTunnel.Name = "flpIgnoreTunnel";
            // 
            // chkIgnoreTunnel
            // 
            resources.ApplyResources(this.chkIgnoreTunnel, "chkIgnoreTunnel");
            this.chkIgnoreTunnel.Name = "chkIgnoreTunnel";
            this.chkIgnoreTunnel.UseVisualStyleBackColor = true;
            // 
            // lblIgnoreTunnel
            // 
            resources.ApplyResources(this.lblIgnoreTunnel, "lblIgnoreTunnel");
            this.lblIgnoreTunnel.AutoEllipsis = true;
            this.lblIgnoreTunnel.Name = "lblIgnoreTunnel";
            // 
            // chkShowSide
            // 
            resources.ApplyResources(this.chkShowSide, "chkShowSide");
            this.chkShowSide.Name = "chkShowSide";
            this.chkShowSide.UseVisualStyleBackColor = true;
            // 
            // chkShowQty
            // 
            resources.ApplyResources(this.chkShowQty, "chkShowQty");
            this.chkShowQty.Name = "chkShowQty";
            this.chkShowQty.UseVisualStyleBackColor = true;
            // 
            // chkShowPrice
            // 
            resources.ApplyResources(this.chkShowPrice, "chkShowPrice");
            this.chkShowPrice.Name = "chkShowPrice";
            this.chkShowPrice.UseVisualStyleBackColor = true;
            // 
            // flpAboutStrategy
            // 
            resources.ApplyResources(this.flpAboutStrategy, "flpAboutStrategy");
            this.flpAboutStrategy.Controls.Add(this.picAboutStrategy);
            this.flpAboutStrategy.Controls.Add(this.lblAboutStrategy);
            this.flpAboutStrategy.Name = "flpAboutStrategy";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmbSymbol);
            this.panel1.Controls.Add(this.btnSwap);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // cmbSymbol
            // 
            resources.ApplyResources(this.cmbSymbol, "cmbSymbol");
            this.cmbSymbol.AllowResizeDropDown = false;
            this.cmbSymbol.ControlSize = new System.Drawing.Size(150, 150);
            this.cmbSymbol.CustomFilterText = null;
            this.cmbSymbol.DropDownSizeMode = LorraLin.Interface.Core.CustomComboBox.SizeMode.UseDropDownSize;
            this.cmbSymbol.DropSize = new System.Drawing.Size(200, 160);
            this.cmbSymbol.Name = "cmbSymbol";
            this.cmbSymbol.SelectionStart2 = 0;
            this.cmbSymbol.DropDownClosed += new System.EventHandler(this.cmbSymbol_DropDownClosed);
            this.cmbSymbol.TextChanged += new System.EventHandler(this.cmbSymbol_TextChanged);
            this.cmbSymbol.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbSymbol_KeyDown);
            // 
            // btnSwap
            // 
            resources.ApplyResources(this.btnSwap, "btnSwap");
            this.btnSwap.FlatAppearance.BorderSize = 0;
            this.btnSwap.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnSwap.Image = global::LorraLin.Interface.Core.Properties.Resources.refresh;
            this.btnSwap.Name = "btnSwap";
            this.btnSwap.TabStop = false;
            this.toolTip.SetToolTip(this.btnSwap, resources.GetString("btnSwap.ToolTip"));
            this.btnSwap.UseVisualStyleBackColor = true;
            this.btnSwap.Click += new System.EventHandler(this.btnSwap_Click);
            // 
            // pnlMiniSymbol
            // 
            this.pnlMiniSymbol.Controls.Add(this.lblMiniSymbol);
            this.pnlMiniSymbol.Controls.Add(this.lblOperate);
            this.pnlMiniSymbol.Controls.Add(this.chkMiniSymbol);
            this.pnlMiniSymbol.Controls.Add(this.btnMiniSymbol);
            resources.ApplyResources(this.pnlMiniSymbol, "pnlMiniSymbol");
            this.pnlMiniSymbol.Name = "pnlMiniSymbol";
            // 
            // lblMiniSymbol
            // 
            resources.ApplyResources(this.lblMiniSymbol, "lblMiniSymbol");
            this.lblMiniSymbol.Name = "lblMiniSymbol";
            // 
            // lblOperate
            // 
            resources.ApplyResources(this.lblOperate, "lblOperate");
            this.lblOperate.Name = "lblOperate";
            // 
            // btnMiniSymbol
            // 
            resources.ApplyResources(this.btnMiniSymbol, "btnMiniSymbol");
            this.btnMiniSymbol.FlatAppearance.BorderSize = 0;
            this.btnMiniSymbol.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnMiniSymbol.Name = "btnMiniSymbol";
            this.btnMiniSymbol.TabStop = false;
            this.btnMiniSymbol.UseVisualStyleBackColor = true;
            this.btnMiniSymbol.Click += new System.EventHandler(this.btnMiniSymbol_Click);
            // 
            // tlpPriceLimit
            // 
            resources.ApplyResources(this.tlpPriceLimit, "tlpPriceLimit");
            this.tlpPriceLimit.Controls.Add(this.lblPriceLimit, 1, 0);
            this.tlpPriceLimit.Controls.Add(this.btnPriceLimit, 3, 0);
            this.tlpPriceLimit.Controls.Add(this.lblPxAlert, 2, 0);
            this.tlpPriceLimit.Controls.Add(this.chkPriceLimit, 0, 0);
            this.tlpPriceLimit.Name = "tlpPriceLimit";
            // 
            // btnPriceLimit
            // 
            this.btnPriceLimit.FlatAppearance.BorderSize = 0;
            this.btnPriceLimit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.btnPriceLimit, "btnPriceLimit");
            this.btnPriceLimit.Name = "btnPriceLimit";
            this.btnPriceLimit.TabStop = false;
            this.btnPriceLimit.UseVisualStyleBackColor = true;
            this.btnPriceLimit.Click += new System.EventHandler(this.btnPriceLimit_Click);
            // 
            // chkPriceLimit
            // 
            resources.ApplyResources(this.chkPriceLimit, "chkPriceLimit");
            this.chkPriceLimit.Checked = true;
            this.chkPriceLimit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPriceLimit.Name = "chkPriceLimit";
            this.chkPriceLimit.UseVisualStyleBackColor = true;
            this.chkPriceLimit.CheckedChanged += new System.EventHandler(this.chkPriceLimit_CheckedChanged);
            // 
            // lblDifferenceTolBestOffer
            // 
            resources.ApplyResources(this.lblDifferenceTolBestOffer, "lblDifferenceTolBestOffer");
            this.lblDifferenceTolBestOffer.AutoEllipsis = true;
            this.lblDifferenceTolBestOffer.BackColor = System.Drawing.Color.Transparent;
            this.lblDifferenceTolBestOffer.Name = "lblDifferenceTolBestOffer";
            // 
            // txtLastPriceMaxPercentVar
            // 
            resources.ApplyResources(this.txtLastPriceMaxPercentVar, "txtLastPriceMaxPercentVar");
            this.txtLastPriceMaxPercentVar.Name = "txtLastPriceMaxPercentVar";
            this.txtLastPriceMaxPercentVar.Validating += new System.ComponentModel.CancelEventHandler(this.txtLastPriceMaxPercentVar_Validating);
            // 
            // cmbClient2
            // 
            resources.ApplyResources(this.cmbClient2, "cmbClient2");
            this.cmbClient2.FormattingEnabled = true;
            this.cmbClient2.Name = "cmbClient2";
            // 
            // lblClient2
            // 
            resources.ApplyResources(this.lblClient2, "lblClient2");
            this.lblClient2.BackColor = System.Drawing.Color.Transparent;
            this.lblClient2.Name = "lblClient2";
            // 
            // txtAskBidMaxPercentVar
            // 
            resources.ApplyResources(this.txtAskBidMaxPercentVar, "txtAskBidMaxPercentVar");
            this.txtAskBidMaxPercentVar.Name = "txtAskBidMaxPercentVar";
            // 
            // nudDifferenceTolBestOffer
            // 
            resources.ApplyResources(this.nudDifferenceTolBestOffer, "nudDifferenceTolBestOffer");
            this.nudDifferenceTolBestOffer.ChangedByUser = true;
            this.nudDifferenceTolBestOffer.DecimalPlaces = 2;
            this.nudDifferenceTolBestOffer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.nudDifferenceTolBestOffer.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudDifferenceTolBestOffer.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudDifferenceTolBestOffer.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.nudDifferenceTolBestOffer.Name = "nudDifferenceTolBestOffer";
            this.nudDifferenceTolBestOffer.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            // 
            // txtLastPriceMaxIncVar
            // 
            resources.ApplyResources(this.txtLastPriceMaxIncVar, "txtLastPriceMaxIncVar");
            this.txtLastPriceMaxIncVar.Name = "txtLastPriceMaxIncVar";
            this.txtLastPriceMaxIncVar.Validating += new System.ComponentModel.CancelEventHandler(this.txtLastPriceMaxIncVar_Validating);
            // 
            // flpLastPriceMaxPercentVar
            // 
            resources.ApplyResources(this.flpLastPriceMaxPercentVar, "flpLastPriceMaxPercentVar");
            this.flpLastPriceMaxPercentVar.Controls.Add(this.lblLastPriceMaxPercentVar);
            this.flpLastPriceMaxPercentVar.Controls.Add(this.btnLastPriceMaxPercentVar);
            this.flpLastPriceMaxPercentVar.Name = "flpLastPriceMaxPercentVar";
            // 
            // lblLastPriceMaxPercentVar
            // 
            resources.ApplyResources(this.lblLastPriceMaxPercentVar, "lblLastPriceMaxPercentVar");
            this.lblLastPriceMaxPercentVar.BackColor = System.Drawing.Color.Transparent;
            this.lblLastPriceMaxPercentVar.Name = "lblLastPriceMaxPercentVar";
            // 
            // btnLastPriceMaxPercentVar
            // 
            resources.ApplyResources(this.btnLastPriceMaxPercentVar, "btnLastPriceMaxPercentVar");
            this.btnLastPriceMaxPercentVar.FlatAppearance.BorderSize = 0;
            this.btnLastPriceMaxPercentVar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnLastPriceMaxPercentVar.Name = "btnLastPriceMaxPercentVar";
            this.btnLastPriceMaxPercentVar.TabStop = false;
            this.btnLastPriceMaxPercentVar.UseVisualStyleBackColor = true;
            this.btnLastPriceMaxPercentVar.Click += new System.EventHandler(this.btnLastPriceMaxPercentVar_Click);
            // 
            // flpLastPriceMaxIncVar
            // 
            this.flpLastPriceMaxIncVar.Controls.Add(this.lblLastPriceMaxIncVar);
            this.flpLastPriceMaxIncVar.Controls.Add(this.btnLastPriceMaxIncVar);
            resources.ApplyResources(this.flpLastPriceMaxIncVar, "flpLastPriceMaxIncVar");
            this.flpLastPriceMaxIncVar.Name = "flpLastPriceMaxIncVar";
            // 
            // lblLastPriceMaxIncVar
            // 
            resources.ApplyResources(this.lblLastPriceMaxIncVar, "lblLastPriceMaxIncVar");
            this.lblLastPriceMaxIncVar.BackColor = System.Drawing.Color.Transparent;
            this.lblLastPriceMaxIncVar.Name = "lblLastPriceMaxIncVar";
            // 
            // btnLastPriceMaxIncVar
            // 
            this.btnLastPriceMaxIncVar.FlatAppearance.BorderSize = 0;
            this.btnLastPriceMaxIncVar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.btnLastPriceMaxIncVar, "btnLastPriceMaxIncVar");
            this.btnLastPriceMaxIncVar.Name = "btnLastPriceMaxIncVar";
            this.btnLastPriceMaxIncVar.TabStop = false;
            this.btnLastPriceMaxIncVar.UseVisualStyleBackColor = true;
            this.btnLastPriceMaxIncVar.Click += new System.EventHandler(this.btnLastPriceMaxIncVar_Click);
            // 
            // flpAskBidMaxPercentVar
            // 
            this.flpAskBidMaxPercentVar.Controls.Add(this.lblAskBidMaxPercentVar);
            this.flpAskBidMaxPercentVar.Controls.Add(this.btnAskBidMaxPercentVar);
            resources.ApplyResources(this.flpAskBidMaxPercentVar, "flpAskBidMaxPercentVar");
            this.flpAskBidMaxPercentVar.Name = "flpAskBidMaxPercentVar";
            // 
            // lblAskBidMaxPercentVar
            // 
            resources.ApplyResources(this.lblAskBidMaxPercentVar, "lblAskBidMaxPercentVar");
            this.lblAskBidMaxPercentVar.BackColor = System.Drawing.Color.Transparent;
            this.lblAskBidMaxPercentVar.Name = "lblAskBidMaxPercentVar";
            // 
            // btnAskBidMaxPercentVar
            // 
            this.btnAskBidMaxPercentVar.FlatAppearance.BorderSize = 0;
            this.btnAskBidMaxPercentVar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.btnAskBidMaxPercentVar, "btnAskBidMaxPercentVar");
            this.btnAskBidMaxPercentVar.Name = "btnAskBidMaxPercentVar";
            this.btnAskBidMaxPercentVar.TabStop = false;
            this.btnAskBidMaxPercentVar.UseVisualStyleBackColor = true;
            this.btnAskBidMaxPercentVar.Click += new System.EventHandler(this.btnAskBidMaxPercentVar_Click);
            // 
            // lblClient
            // 
            resources.ApplyResources(this.lblClient, "lblClient");
            this.lblClient.BackColor = System.Drawing.Color.Transparent;
            this.lblClient.Name = "lblClient";
            // 
            // flpFirstTradeAsLimPrice
            // 
            this.flpFirstTradeAsLimPrice.Controls.Add(this.lblFirstTradeAsLimPrice);
            this.flpFirstTradeAsLimPrice.Controls.Add(this.btnFirstTradeAsLimPrice);
            resources.ApplyResources(this.flpFirstTradeAsLimPrice, "flpFirstTradeAsLimPrice");
            this.flpFirstTradeAsLimPrice.Name = "flpFirstTradeAsLimPrice";
            // 
            // lblFirstTradeAsLimPrice
            // 
            resources.ApplyResources(this.lblFirstTradeAsLimPrice, "lblFirstTradeAsLimPrice");
            this.lblFirstTradeAsLimPrice.BackColor = System.Drawing.Color.Transparent;
            this.lblFirstTradeAsLimPrice.Name = "lblFirstTradeAsLimPrice";
            // 
            // btnFirstTradeAsLimPrice
            // 
            resources.ApplyResources(this.btnFirstTradeAsLimPrice, "btnFirstTradeAsLimPrice");
            this.btnFirstTradeAsLimPrice.FlatAppearance.BorderSize = 0;
            this.btnFirstTradeAsLimPrice.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnFirstTradeAsLimPrice.Name = "btnFirstTradeAsLimPrice";
            this.btnFirstTradeAsLimPrice.TabStop = false;
            this.btnFirstTradeAsLimPrice.UseVisualStyleBackColor = true;
            this.btnFirstTradeAsLimPrice.Click += new System.EventHandler(this.btnFirstTradeAsLimPrice_Click);
            // 
            // txtFirstTradeAsLimPrice
            // 
            resources.ApplyResources(this.txtFirstTradeAsLimPrice, "txtFirstTradeAsLimPrice");
            this.txtFirstTradeAsLimPrice.Name = "txtFirstTradeAsLimPrice";
            this.txtFirstTradeAsLimPrice.Validating += new System.ComponentModel.CancelEventHandler(this.txtFirstTradeAsLimPrice_Validating);
            // 
            // txtPriceLimit
            // 
            resources.ApplyResources(this.txtPriceLimit, "txtPriceLimit");
            this.txtPriceLimit.Name = "txtPriceLimit";
            this.txtPriceLimit.TextChanged += new System.EventHandler(this.txtPriceLimit_TextChanged);
            this.txtPriceLimit.Validating += new System.ComponentModel.CancelEventHandler(this.txtPriceLimit_Validating);
            // 
            // lblIntervalInfo
            // 
            this.lblIntervalInfo.AutoEllipsis = true;
            this.lblIntervalInfo.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblIntervalInfo, "lblIntervalInfo");
            this.lblIntervalInfo.Name = "lblIntervalInfo";
            // 
            // lblHedgeEstim
            // 
            resources.ApplyResources(this.lblHedgeEstim, "lblHedgeEstim");
            this.lblHedgeEstim.AutoEllipsis = true;
            this.lblHedgeEstim.BackColor = System.Drawing.Color.Transparent;
            this.lblHedgeEstim.ForeColor = System.Drawing.Color.Gray;
            this.lblHedgeEstim.Name = "lblHedgeEstim";
            // 
            // lblOnlyGoodFor
            // 
            resources.ApplyResources(this.lblOnlyGoodFor, "lblOnlyGoodFor");
            this.lblOnlyGoodFor.BackColor = System.Drawing.Color.Transparent;
            this.lblOnlyGoodFor.Name = "lblOnlyGoodFor";
            // 
            // txtHedgeRatio
            // 
            resources.ApplyResources(this.txtHedgeRatio, "txtHedgeRatio");
            this.txtHedgeRatio.Name = "txtHedgeRatio";
            this.txtHedgeRatio.TextChanged += new System.EventHandler(this.txtHedgeRatio_TextChanged);
            this.txtHedgeRatio.Validating += new System.ComponentModel.CancelEventHandler(this.txtHedgeRatio_Validating);
            // 
            // lblHedgeRatio
            // 
            resources.ApplyResources(this.lblHedgeRatio, "lblHedgeRatio");
            this.lblHedgeRatio.BackColor = System.Drawing.Color.Transparent;
            this.lblHedgeRatio.Name = "lblHedgeRatio";
            // 
            // lblHedgeSymbol
            // 
            resources.ApplyResources(this.lblHedgeSymbol, "lblHedgeSymbol");
            this.lblHedgeSymbol.BackColor = System.Drawing.Color.Transparent;
            this.lblHedgeSymbol.Name = "lblHedgeSymbol";
            // 
            // cmbOnlyGoodFor
            // 
            resources.ApplyResources(this.cmbOnlyGoodFor, "cmbOnlyGoodFor");
            this.cmbOnlyGoodFor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOnlyGoodFor.FormattingEnabled = true;
            this.cmbOnlyGoodFor.Name = "cmbOnlyGoodFor";
            // 
            // nudVwapInterval
            // 
            resources.ApplyResources(this.nudVwapInterval, "nudVwapInterval");
            this.nudVwapInterval.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudVwapInterval.Name = "nudVwapInterval";
            this.nudVwapInterval.Validating += new System.ComponentModel.CancelEventHandler(this.nudVwapInterval_Validating);
            // 
            // lblVwapInterval
            // 
            resources.ApplyResources(this.lblVwapInterval, "lblVwapInterval");
            this.lblVwapInterval.Name = "lblVwapInterval";
            // 
            // txtMaxShow
            // 
            resources.ApplyResources(this.txtMaxShow, "txtMaxShow");
            this.txtMaxShow.Name = "txtMaxShow";
            // 
            // flpOrderQtyOptions
            // 
            resources.ApplyResources(this.flpOrderQtyOptions, "flpOrderQtyOptions");
            this.flpOrderQtyOptions.BackColor = System.Drawing.Color.Transparent;
            this.flpOrderQtyOptions.Controls.Add(this.chkUseFraction);
            this.flpOrderQtyOptions.Controls.Add(this.lblOrderQtyEstim);
            this.flpOrderQtyOptions.Name = "flpOrderQtyOptions";
            // 
            // lblPartialQty2
            // 
            resources.ApplyResources(this.lblPartialQty2, "lblPartialQty2");
            this.lblPartialQty2.AutoEllipsis = true;
            this.lblPartialQty2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.lblPartialQty2.Name = "lblPartialQty2";
            // 
            // nudPartialQty2
            // 
            resources.ApplyResources(this.nudPartialQty2, "nudPartialQty2");
            this.nudPartialQty2.ChangedByUser = false;
            this.nudPartialQty2.ForeColor = System.Drawing.Color.SteelBlue;
            this.nudPartialQty2.Name = "nudPartialQty2";
            this.nudPartialQty2.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // flpWorkDays
            // 
            resources.ApplyResources(this.flpWorkDays, "flpWorkDays");
            this.flpWorkDays.Controls.Add(this.lblWorkDays);
            this.flpWorkDays.Controls.Add(this.nudWorkDays);
            this.flpWorkDays.Controls.Add(this.btnCalendar);
            this.flpWorkDays.Controls.Add(this.chkAutoWorkDays);
            this.flpWorkDays.Name = "flpWorkDays";
            // 
            // lblJumpLimQtyTrades
            // 
            resources.ApplyResources(this.lblJumpLimQtyTrades, "lblJumpLimQtyTrades");
            this.lblJumpLimQtyTrades.BackColor = System.Drawing.Color.Transparent;
            this.lblJumpLimQtyTrades.Name = "lblJumpLimQtyTrades";
            // 
            // lblStartSniperQty
            // 
            resources.ApplyResources(this.lblStartSniperQty, "lblStartSniperQty");
            this.lblStartSniperQty.AutoEllipsis = true;
            this.lblStartSniperQty.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(245)))), ((int)(((byte)(203)))));
            this.lblStartSniperQty.Name = "lblStartSniperQty";
            // 
            // ctxPriceVar
            // 
            this.ctxPriceVar.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxPriceVar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiFirstTradeAsLimPrice,
            this.tsiLastPriceMaxPercentVar,
            this.tsiLastPriceMaxIncVar,
            this.tsiAskBidMaxPercentVar});
            this.ctxPriceVar.Name = "ctxPriceVar";
            resources.ApplyResources(this.ctxPriceVar, "ctxPriceVar");
            // 
            // tsiFirstTradeAsLimPrice
            // 
            this.tsiFirstTradeAsLimPrice.CheckOnClick = true;
            this.tsiFirstTradeAsLimPrice.Name = "tsiFirstTradeAsLimPrice";
            resources.ApplyResources(this.tsiFirstTradeAsLimPrice, "tsiFirstTradeAsLimPrice");
            this.tsiFirstTradeAsLimPrice.Click += new System.EventHandler(this.tsiFirstTradeAsLimPrice_Click);
            // 
            // tsiLastPriceMaxPercentVar
            // 
            this.tsiLastPriceMaxPercentVar.CheckOnClick = true;
            this.tsiLastPriceMaxPercentVar.Name = "tsiLastPriceMaxPercentVar";
            resources.ApplyResources(this.tsiLastPriceMaxPercentVar, "tsiLastPriceMaxPercentVar");
            this.tsiLastPriceMaxPercentVar.Click += new System.EventHandler(this.tsiLastPriceMaxPercentVar_Click);
            // 
            // tsiLastPriceMaxIncVar
            // 
            this.tsiLastPriceMaxIncVar.CheckOnClick = true;
            this.tsiLastPriceMaxIncVar.Name = "tsiLastPriceMaxIncVar";
            resources.ApplyResources(this.tsiLastPriceMaxIncVar, "tsiLastPriceMaxIncVar");
            this.tsiLastPriceMaxIncVar.Click += new System.EventHandler(this.tsiLastPriceMaxIncVar_Click);
            // 
            // tsiAskBidMaxPercentVar
            // 
            this.tsiAskBidMaxPercentVar.CheckOnClick = true;
            this.tsiAskBidMaxPercentVar.Name = "tsiAskBidMaxPercentVar";
            resources.ApplyResources(this.tsiAskBidMaxPercentVar, "tsiAskBidMaxPercentVar");
            this.tsiAskBidMaxPercentVar.Click += new System.EventHandler(this.tsiAskBidMaxPercentVar_Click);
            // 
            // chkUseEndOfDay
            // 
            resources.ApplyResources(this.chkUseEndOfDay, "chkUseEndOfDay");
            this.chkUseEndOfDay.BackColor = System.Drawing.Color.Transparent;
            this.chkUseEndOfDay.Name = "chkUseEndOfDay";
            this.chkUseEndOfDay.UseVisualStyleBackColor = false;
            // 
            // chkStartTime
            // 
            resources.ApplyResources(this.chkStartTime, "chkStartTime");
            this.chkStartTime.AutoEllipsis = true;
            this.chkStartTime.BackColor = System.Drawing.Color.Transparent;
            this.chkStartTime.Name = "chkStartTime";
            this.chkStartTime.UseVisualStyleBackColor = false;
            // 
            // cmbMaxTimeSpan
            // 
            resources.ApplyResources(this.cmbMaxTimeSpan, "cmbMaxTimeSpan");
            this.cmbMaxTimeSpan.FormattingEnabled = true;
            this.cmbMaxTimeSpan.Name = "cmbMaxTimeSpan";
            // 
            // lblMaxTimeSpan
            // 
            resources.ApplyResources(this.lblMaxTimeSpan, "lblMaxTimeSpan");
            this.lblMaxTimeSpan.AutoEllipsis = true;
            this.lblMaxTimeSpan.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxTimeSpan.Name = "lblMaxTimeSpan";
            // 
            // lblPartQtdStartBOffer
            // 
            resources.ApplyResources(this.lblPartQtdStartBOffer, "lblPartQtdStartBOffer");
            this.lblPartQtdStartBOffer.AutoEllipsis = true;
            this.lblPartQtdStartBOffer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(245)))), ((int)(((byte)(203)))));
            this.lblPartQtdStartBOffer.Name = "lblPartQtdStartBOffer";
            // 
            // chkResetQtdStartSniper
            // 
            resources.ApplyResources(this.chkResetQtdStartSniper, "chkResetQtdStartSniper");
            this.chkResetQtdStartSniper.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(245)))), ((int)(((byte)(203)))));
            this.chkResetQtdStartSniper.Name = "chkResetQtdStartSniper";
            this.chkResetQtdStartSniper.UseVisualStyleBackColor = false;
            // 
            // lblDifferenceTolIceberg
            // 
            resources.ApplyResources(this.lblDifferenceTolIceberg, "lblDifferenceTolIceberg");
            this.lblDifferenceTolIceberg.AutoEllipsis = true;
            this.lblDifferenceTolIceberg.BackColor = System.Drawing.Color.Transparent;
            this.lblDifferenceTolIceberg.Name = "lblDifferenceTolIceberg";
            // 
            // lblPriceLimit2Iceberg
            // 
            resources.ApplyResources(this.lblPriceLimit2Iceberg, "lblPriceLimit2Iceberg");
            this.lblPriceLimit2Iceberg.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(241)))));
            this.lblPriceLimit2Iceberg.Name = "lblPriceLimit2Iceberg";
            // 
            // warningProvider
            // 
            this.warningProvider.ContainerControl = this;
            resources.ApplyResources(this.warningProvider, "warningProvider");
            // 
            // ctxMiniSymbol
            // 
            this.ctxMiniSymbol.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxMiniSymbol.Name = "ctxMiniSymbol";
            resources.ApplyResources(this.ctxMiniSymbol, "ctxMiniSymbol");
            // 
            // flpSymbol
            // 
            resources.ApplyResources(this.flpSymbol, "flpSymbol");
            this.flpSymbol.Controls.Add(this.lblSymbol);
            this.flpSymbol.Controls.Add(this.panel1);
            this.flpSymbol.Controls.Add(this.cmbSymbolType);
            this.flpSymbol.Controls.Add(this.pnlMiniSymbol);
            this.flpSymbol.Name = "flpSymbol";
            // 
            // flpOrderQty
            // 
            resources.ApplyResources(this.flpOrderQty, "flpOrderQty");
            this.flpOrderQty.Controls.Add(this.lblOrderQty);
            this.flpOrderQty.Controls.Add(this.txtOrderQty);
            this.flpOrderQty.Controls.Add(this.flpOrderQtyOptions);
            this.flpOrderQty.Name = "flpOrderQty";
            // 
            // flpPxLim
            // 
            resources.ApplyResources(this.flpPxLim, "flpPxLim");
            this.flpPxLim.Controls.Add(this.tlpPriceLimit);
            this.flpPxLim.Controls.Add(this.txtPriceLimit);
            this.flpPxLim.Controls.Add(this.cmbPriceLimitType);
            this.flpPxLim.Name = "flpPxLim";
            // 
            // flpFirsTrAsLimPrice
            // 
            resources.ApplyResources(this.flpFirsTrAsLimPrice, "flpFirsTrAsLimPrice");
            this.flpFirsTrAsLimPrice.Controls.Add(this.flpFirstTradeAsLimPrice);
            this.flpFirsTrAsLimPrice.Controls.Add(this.txtFirstTradeAsLimPrice);
            this.flpFirsTrAsLimPrice.Name = "flpFirsTrAsLimPrice";
            // 
            // flpDiffTolBestOffer
            // 
            resources.ApplyResources(this.flpDiffTolBestOffer, "flpDiffTolBestOffer");
            this.flpDiffTolBestOffer.Controls.Add(this.lblDifferenceTolBestOffer);
            this.flpDiffTolBestOffer.Controls.Add(this.nudDifferenceTolBestOffer);
            this.flpDiffTolBestOffer.Name = "flpDiffTolBestOffer";
            // 
            // flpLastPrMaxPercVar
            // 
            resources.ApplyResources(this.flpLastPrMaxPercVar, "flpLastPrMaxPercVar");
            this.flpLastPrMaxPercVar.Controls.Add(this.flpLastPriceMaxPercentVar);
            this.flpLastPrMaxPercVar.Controls.Add(this.txtLastPriceMaxPercentVar);
            this.flpLastPrMaxPercVar.Name = "flpLastPrMaxPercVar";
            // 
            // flpLastPrMaxIncVar
            // 
            resources.ApplyResources(this.flpLastPrMaxIncVar, "flpLastPrMaxIncVar");
            this.flpLastPrMaxIncVar.Controls.Add(this.flpLastPriceMaxIncVar);
            this.flpLastPrMaxIncVar.Controls.Add(this.txtLastPriceMaxIncVar);
            this.flpLastPrMaxIncVar.Name = "flpLastPrMaxIncVar";
            // 
            // flpAskBidMaxPercVar
            // 
            resources.ApplyResources(this.flpAskBidMaxPercVar, "flpAskBidMaxPercVar");
            this.flpAskBidMaxPercVar.Controls.Add(this.flpAskBidMaxPercentVar);
            this.flpAskBidMaxPercVar.Controls.Add(this.txtAskBidMaxPercentVar);
            this.flpAskBidMaxPercVar.Name = "flpAskBidMaxPercVar";
            // 
            // flpClient
            // 
            resources.ApplyResources(this.flpClient, "flpClient");
            this.flpClient.Controls.Add(this.lblClient);
            this.flpClient.Controls.Add(this.cmbClient);
            this.flpClient.Name = "flpClient";
            // 
            // flpClient2
            // 
            resources.ApplyResources(this.flpClient2, "flpClient2");
            this.flpClient2.Controls.Add(this.lblClient2);
            this.flpClient2.Controls.Add(this.cmbClient2);
            this.flpClient2.Name = "flpClient2";
            // 
            // flpFinancialLim
            // 
            resources.ApplyResources(this.flpFinancialLim, "flpFinancialLim");
            this.flpFinancialLim.Controls.Add(this.lblFinancialLim);
            this.flpFinancialLim.Controls.Add(this.txtFinancialLim);
            this.flpFinancialLim.Controls.Add(this.lblFinancialLimEstim);
            this.flpFinancialLim.Name = "flpFinancialLim";
            // 
            // flpPartialQty
            // 
            resources.ApplyResources(this.flpPartialQty, "flpPartialQty");
            this.flpPartialQty.Controls.Add(this.lblPartialQty);
            this.flpPartialQty.Controls.Add(this.nudPartialQty);
            this.flpPartialQty.Name = "flpPartialQty";
            // 
            // flpPartialQty2
            // 
            resources.ApplyResources(this.flpPartialQty2, "flpPartialQty2");
            this.flpPartialQty2.Controls.Add(this.lblPartialQty2);
            this.flpPartialQty2.Controls.Add(this.nudPartialQty2);
            this.flpPartialQty2.Name = "flpPartialQty2";
            // 
            // flpMaxShow
            // 
            resources.ApplyResources(this.flpMaxShow, "flpMaxShow");
            this.flpMaxShow.Controls.Add(this.lblMaxShow);
            this.flpMaxShow.Controls.Add(this.txtMaxShow);
            this.flpMaxShow.Controls.Add(this.chkMaxShow);
            this.flpMaxShow.Name = "flpMaxShow";
            // 
            // flpVwapInterval
            // 
            resources.ApplyResources(this.flpVwapInterval, "flpVwapInterval");
            this.flpVwapInterval.Controls.Add(this.lblVwapInterval);
            this.flpVwapInterval.Controls.Add(this.nudVwapInterval);
            this.flpVwapInterval.Name = "flpVwapInterval";
            // 
            // flpHedgeSymbol
            // 
            resources.ApplyResources(this.flpHedgeSymbol, "flpHedgeSymbol");
            this.flpHedgeSymbol.Controls.Add(this.lblHedgeSymbol);
            this.flpHedgeSymbol.Controls.Add(this.cmbHedgeSymbol);
            this.flpHedgeSymbol.Name = "flpHedgeSymbol";
            // 
            // flpHedgeRatio
            // 
            resources.ApplyResources(this.flpHedgeRatio, "flpHedgeRatio");
            this.flpHedgeRatio.Controls.Add(this.lblHedgeRatio);
            this.flpHedgeRatio.Controls.Add(this.txtHedgeRatio);
            this.flpHedgeRatio.Controls.Add(this.lblHedgeEstim);
            this.flpHedgeRatio.Name = "flpHedgeRatio";
            // 
            // flpOnlyGoodFor
            // 
            resources.ApplyResources(this.flpOnlyGoodFor, "flpOnlyGoodFor");
            this.flpOnlyGoodFor.Controls.Add(this.lblOnlyGoodFor);
            this.flpOnlyGoodFor.Controls.Add(this.cmbOnlyGoodFor);
            this.flpOnlyGoodFor.Name = "flpOnlyGoodFor";
            // 
            // flpMaxVolumePartic
            // 
            resources.ApplyResources(this.flpMaxVolumePartic, "flpMaxVolumePartic");
            this.flpMaxVolumePartic.Controls.Add(this.lblMaxVolumePartic);
            this.flpMaxVolumePartic.Controls.Add(this.txtMaxVolumePartic);
            this.flpMaxVolumePartic.Name = "flpMaxVolumePartic";
            // 
            // flpMinVolumePartic
            // 
            resources.ApplyResources(this.flpMinVolumePartic, "flpMinVolumePartic");
            this.flpMinVolumePartic.Controls.Add(this.lblMinVolumePartic);
            this.flpMinVolumePartic.Controls.Add(this.txtMinVolumePartic);
            this.flpMinVolumePartic.Name = "flpMinVolumePartic";
            // 
            // flpJumpLimQtyTrades
            // 
            resources.ApplyResources(this.flpJumpLimQtyTrades, "flpJumpLimQtyTrades");
            this.flpJumpLimQtyTrades.Controls.Add(this.lblJumpLimQtyTrades);
            this.flpJumpLimQtyTrades.Controls.Add(this.txtJumpLimQtyTrades);
            this.flpJumpLimQtyTrades.Name = "flpJumpLimQtyTrades";
            // 
            // flpPriceLimit2Iceberg
            // 
            resources.ApplyResources(this.flpPriceLimit2Iceberg, "flpPriceLimit2Iceberg");
            this.flpPriceLimit2Iceberg.Controls.Add(this.lblPriceLimit2Iceberg);
            this.flpPriceLimit2Iceberg.Controls.Add(this.txtPriceLimit2Iceberg);
            this.flpPriceLimit2Iceberg.Name = "flpPriceLimit2Iceberg";
            // 
            // flpDifferenceTolIceberg
            // 
            resources.ApplyResources(this.flpDifferenceTolIceberg, "flpDifferenceTolIceberg");
            this.flpDifferenceTolIceberg.Controls.Add(this.lblDifferenceTolIceberg);
            this.flpDifferenceTolIceberg.Controls.Add(this.txtDifferenceTolIceberg);
            this.flpDifferenceTolIceberg.Name = "flpDifferenceTolIceberg";
            // 
            // flpPriceStartSniper
            // 
            resources.ApplyResources(this.flpPriceStartSniper, "flpPriceStartSniper");
            this.flpPriceStartSniper.Controls.Add(this.lblPriceStartSniper);
            this.flpPriceStartSniper.Controls.Add(this.txtPriceStartSniper);
            this.flpPriceStartSniper.Name = "flpPriceStartSniper";
            // 
            // flpStartSniperQty
            // 
            resources.ApplyResources(this.flpStartSniperQty, "flpStartSniperQty");
            this.flpStartSniperQty.Controls.Add(this.lblStartSniperQty);
            this.flpStartSniperQty.Controls.Add(this.txtStartSniperQty);
            this.flpStartSniperQty.Name = "flpStartSniperQty";
            // 
            // flpPartQtdStartBOffer
            // 
            resources.ApplyResources(this.flpPartQtdStartBOffer, "flpPartQtdStartBOffer");
            this.flpPartQtdStartBOffer.Controls.Add(this.lblPartQtdStartBOffer);
            this.flpPartQtdStartBOffer.Controls.Add(this.txtPartQtdStartBOffer);
            this.flpPartQtdStartBOffer.Controls.Add(this.chkResetQtdStartSniper);
            this.flpPartQtdStartBOffer.Name = "flpPartQtdStartBOffer";
            // 
            // flpJumpQty
            // 
            resources.ApplyResources(this.flpJumpQty, "flpJumpQty");
            this.flpJumpQty.Controls.Add(this.lblJumpQty);
            this.flpJumpQty.Controls.Add(this.nudJumpQty);
            this.flpJumpQty.Name = "flpJumpQty";
            // 
            // flpChangeInterval
            // 
            resources.ApplyResources(this.flpChangeInterval, "flpChangeInterval");
            this.flpChangeInterval.Controls.Add(this.lblChangeInterval);
            this.flpChangeInterval.Controls.Add(this.txtChangeInterval);
            this.flpChangeInterval.Name = "flpChangeInterval";
            // 
            // flpMaxReplacement
            // 
            resources.ApplyResources(this.flpMaxReplacement, "flpMaxReplacement");
            this.flpMaxReplacement.Controls.Add(this.lblMaxReplacement);
            this.flpMaxReplacement.Controls.Add(this.txtMaxReplacement);
            this.flpMaxReplacement.Name = "flpMaxReplacement";
            // 
            // flpStartTime
            // 
            resources.ApplyResources(this.flpStartTime, "flpStartTime");
            this.flpStartTime.Controls.Add(this.chkStartTime);
            this.flpStartTime.Controls.Add(this.dtpStartTime);
            this.flpStartTime.Name = "flpStartTime";
            // 
            // flpEndTime
            // 
            resources.ApplyResources(this.flpEndTime, "flpEndTime");
            this.flpEndTime.Controls.Add(this.lblEndTime);
            this.flpEndTime.Controls.Add(this.dtpEndTime);
            this.flpEndTime.Controls.Add(this.chkUseEndOfDay);
            this.flpEndTime.Name = "flpEndTime";
            // 
            // flpEndDate
            // 
            resources.ApplyResources(this.flpEndDate, "flpEndDate");
            this.flpEndDate.Controls.Add(this.chkEndDate);
            this.flpEndDate.Controls.Add(this.dtpEndDate);
            this.flpEndDate.Name = "flpEndDate";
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
            // flpRate
            // 
            resources.ApplyResources(this.flpRate, "flpRate");
            this.flpRate.Controls.Add(this.lblRate);
            this.flpRate.Controls.Add(this.txtRate);
            this.flpRate.Controls.Add(this.lblRateSource);
            this.flpRate.Name = "flpRate";
            // 
            // flpMaxTimeSpan
            // 
            resources.ApplyResources(this.flpMaxTimeSpan, "flpMaxTimeSpan");
            this.flpMaxTimeSpan.Controls.Add(this.lblMaxTimeSpan);
            this.flpMaxTimeSpan.Controls.Add(this.cmbMaxTimeSpan);
            this.flpMaxTimeSpan.Name = "flpMaxTimeSpan";
            // 
            // flpAvgPriceLimit
            // 
            resources.ApplyResources(this.flpAvgPriceLimit, "flpAvgPriceLimit");
            this.flpAvgPriceLimit.Controls.Add(this.lblAvgPriceLimit);
            this.flpAvgPriceLimit.Controls.Add(this.txtAvgPriceLimit);
            this.flpAvgPriceLimit.Name = "flpAvgPriceLimit";
            // 
            // lblAvgPriceLimit
            // 
            resources.ApplyResources(this.lblAvgPriceLimit, "lblAvgPriceLimit");
            this.lblAvgPriceLimit.BackColor = System.Drawing.Color.Transparent;
            this.lblAvgPriceLimit.Name = "lblAvgPriceLimit";
            // 
            // flpQuoteID
            // 
            resources.ApplyResources(this.flpQuoteID, "flpQuoteID");
            this.flpQuoteID.Controls.Add(this.lblQuoteID);
            this.flpQuoteID.Controls.Add(this.txtQuoteID);
            this.flpQuoteID.Name = "flpQuoteID";
            // 
            // lblQuoteID
            // 
            resources.ApplyResources(this.lblQuoteID, "lblQuoteID");
            this.lblQuoteID.BackColor = System.Drawing.Color.Transparent;
            this.lblQuoteID.Name = "lblQuoteID";
            // 
            // flpQuoteDuration
            // 
            resources.ApplyResources(this.flpQuoteDuration, "flpQuoteDuration");
            this.flpQuoteDuration.Controls.Add(this.lblQuoteDuration);
            this.flpQuoteDuration.Controls.Add(this.txtQuoteDuration);
            this.flpQuoteDuration.Name = "flpQuoteDuration";
            // 
            // lblQuoteDuration
            // 
            resources.ApplyResources(this.lblQuoteDuration, "lblQuoteDuration");
            this.lblQuoteDuration.BackColor = System.Drawing.Color.Transparent;
            this.lblQuoteDuration.Name = "lblQuoteDuration";
            // 
            // FrmVWap
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flpQuoteDuration);
            this.Controls.Add(this.flpQuoteID);
            this.Controls.Add(this.flpAvgPriceLimit);
            this.Controls.Add(this.flpCheckBoxes);
            this.Controls.Add(this.flpMaxTimeSpan);
            this.Controls.Add(this.flpWorkDays);
            this.Controls.Add(this.flpRate);
            this.Controls.Add(this.flpEndDate);
            this.Controls.Add(this.flpEndTime);
            this.Controls.Add(this.flpStartTime);
            this.Controls.Add(this.flpMaxReplacement);
            this.Controls.Add(this.flpChangeInterval);
            this.Controls.Add(this.flpJumpQty);
            this.Controls.Add(this.flpPartQtdStartBOffer);
            this.Controls.Add(this.flpStartSniperQty);
            this.Controls.Add(this.flpPriceStartSniper);
            this.Controls.Add(this.flpDifferenceTolIceberg);
            this.Controls.Add(this.flpPriceLimit2Iceberg);
            this.Controls.Add(this.flpJumpLimQtyTrades);
            this.Controls.Add(this.flpMinVolumePartic);
            this.Controls.Add(this.flpMaxVolumePartic);
            this.Controls.Add(this.flpOnlyGoodFor);
            this.Controls.Add(this.flpHedgeRatio);
            this.Controls.Add(this.flpHedgeSymbol);
            this.Controls.Add(this.flpVwapInterval);
            this.Controls.Add(this.flpMaxShow);
            this.Controls.Add(this.flpPartialQty2);
            this.Controls.Add(this.flpPartialQty);
            this.Controls.Add(this.flpFinancialLim);
            this.Controls.Add(this.flpClient2);
            this.Controls.Add(this.flpClient);
            this.Controls.Add(this.flpAskBidMaxPercVar);
            this.Controls.Add(this.flpLastPrMaxIncVar);
            this.Controls.Add(this.flpLastPrMaxPercVar);
            this.Controls.Add(this.flpDiffTolBestOffer);
            this.Controls.Add(this.flpFirsTrAsLimPrice);
            this.Controls.Add(this.flpPxLim);
            this.Controls.Add(this.flpSymbol);
            this.Controls.Add(this.flpOrderQty);
            this.Controls.Add(this.pnlCondParams);
            this.Controls.Add(this.lblIntervalInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "FrmVWap";
            this.Sides = new IxnoZa.Structures.OrderSide[0];
            this.UserHiddenControlNames = ((System.Collections.Generic.List<string>)(resources.GetObject("$this.UserHiddenControlNames")));
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmVWap_FormClosed);
            this.Load += new System.EventHandler(this.FrmVWap_Load);
            this.Shown += new System.EventHandler(this.FrmVWap_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWorkDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudJumpQty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).EndInit();
            this.pnlCondParams.ResumeLayout(false);
            this.pnlCondParams.PerformLayout();
            this.flpCheckBoxes.ResumeLayout(false);
            this.flpCheckBoxes.PerformLayout();
            this.flpCheckBoxColumn1.ResumeLayout(false);
            this.flpCheckBoxColumn1.PerformLayout();
            this.flpJumpLimPrices.ResumeLayout(false);
            this.flpAddSameBuySellPs.ResumeLayout(false);
            this.flpCheckBoxColumn2.ResumeLayout(false);
            this.flpCheckBoxColumn2.PerformLayout();
            this.flpIgnoreTunnel.ResumeLayout(false);
            this.flpAboutStrategy.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlMiniSymbol.ResumeLayout(false);
            this.tlpPriceLimit.ResumeLayout(false);
            this.tlpPriceLimit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDifferenceTolBestOffer)).EndInit();
            this.flpLastPriceMaxPercentVar.ResumeLayout(false);
            this.flpLastPriceMaxPercentVar.PerformLayout();
            this.flpLastPriceMaxIncVar.ResumeLayout(false);
            this.flpLastPriceMaxIncVar.PerformLayout();
            this.flpAskBidMaxPercentVar.ResumeLayout(false);
            this.flpAskBidMaxPercentVar.PerformLayout();
            this.flpFirstTradeAsLimPrice.ResumeLayout(false);
            this.flpFirstTradeAsLimPrice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVwapInterval)).EndInit();
            this.flpOrderQtyOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty2)).EndInit();
            this.flpWorkDays.ResumeLayout(false);
            this.flpWorkDays.PerformLayout();
            this.ctxPriceVar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
            this.flpSymbol.ResumeLayout(false);
            this.flpSymbol.PerformLayout();
            this.flpOrderQty.ResumeLayout(false);
            this.flpOrderQty.PerformLayout();
            this.flpPxLim.ResumeLayout(false);
            this.flpPxLim.PerformLayout();
            this.flpFirsTrAsLimPrice.ResumeLayout(false);
            this.flpFirsTrAsLimPrice.PerformLayout();
            this.flpDiffTolBestOffer.ResumeLayout(false);
            this.flpDiffTolBestOffer.PerformLayout();
            this.flpLastPrMaxPercVar.ResumeLayout(false);
            this.flpLastPrMaxPercVar.PerformLayout();
            this.flpLastPrMaxIncVar.ResumeLayout(false);
            this.flpLastPrMaxIncVar.PerformLayout();
            this.flpAskBidMaxPercVar.ResumeLayout(false);
            this.flpAskBidMaxPercVar.PerformLayout();
            this.flpClient.ResumeLayout(false);
            this.flpClient.PerformLayout();
            this.flpClient2.ResumeLayout(false);
            this.flpClient2.PerformLayout();
            this.flpFinancialLim.ResumeLayout(false);
            this.flpFinancialLim.PerformLayout();
            this.flpPartialQty.ResumeLayout(false);
            this.flpPartialQty2.ResumeLayout(false);
            this.flpMaxShow.ResumeLayout(false);
            this.flpMaxShow.PerformLayout();
            this.flpVwapInterval.ResumeLayout(false);
            this.flpVwapInterval.PerformLayout();
            this.flpHedgeSymbol.ResumeLayout(false);
            this.flpHedgeSymbol.PerformLayout();
            this.flpHedgeRatio.ResumeLayout(false);
            this.flpHedgeRatio.PerformLayout();
            this.flpOnlyGoodFor.ResumeLayout(false);
            this.flpOnlyGoodFor.PerformLayout();
            this.flpMaxVolumePartic.ResumeLayout(false);
            this.flpMaxVolumePartic.PerformLayout();
            this.flpMinVolumePartic.ResumeLayout(false);
            this.flpMinVolumePartic.PerformLayout();
            this.flpJumpLimQtyTrades.ResumeLayout(false);
            this.flpJumpLimQtyTrades.PerformLayout();
            this.flpPriceLimit2Iceberg.ResumeLayout(false);
            this.flpPriceLimit2Iceberg.PerformLayout();
            this.flpDifferenceTolIceberg.ResumeLayout(false);
            this.flpDifferenceTolIceberg.PerformLayout();
            this.flpPriceStartSniper.ResumeLayout(false);
            this.flpPriceStartSniper.PerformLayout();
            this.flpStartSniperQty.ResumeLayout(false);
            this.flpStartSniperQty.PerformLayout();
            this.flpPartQtdStartBOffer.ResumeLayout(false);
            this.flpPartQtdStartBOffer.PerformLayout();
            this.flpJumpQty.ResumeLayout(false);
            this.flpChangeInterval.ResumeLayout(false);
            this.flpChangeInterval.PerformLayout();
            this.flpMaxReplacement.ResumeLayout(false);
            this.flpMaxReplacement.PerformLayout();
            this.flpStartTime.ResumeLayout(false);
            this.flpEndTime.ResumeLayout(false);
            this.flpEndTime.PerformLayout();
            this.flpEndDate.ResumeLayout(false);
            this.flpRate.ResumeLayout(false);
            this.flpRate.PerformLayout();
            this.flpMaxTimeSpan.ResumeLayout(false);
            this.flpAvgPriceLimit.ResumeLayout(false);
            this.flpAvgPriceLimit.PerformLayout();
            this.flpQuoteID.ResumeLayout(false);
            this.flpQuoteID.PerformLayout();
            this.flpQuoteDuration.ResumeLayout(false);
            this.flpQuoteDuration.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
