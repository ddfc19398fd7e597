using System;
using System.Windows.Forms;
using LorraLin.Common;

namespace LorraLin.Interface.Core
{
    partial class FrmSpreadMultiLeg
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSpreadMultiLeg));
            this.ctxEditLegs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiBookDepthLess1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxChangeTo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiChangeBookDepthToLess1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeBookDepthTo0 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeBookDepthTo1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeBookDepthTo2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeBookDepthTo3 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeBookDepthTo4 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeToBuy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeToSell = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.inverterCompraVendaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSellLegs = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiBookDepth0 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiBookDepth1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiBookDepth2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiBookDepth3 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiBookDepth4 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiBuyLegs = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAllLegs = new System.Windows.Forms.ToolStripMenuItem();
            this.formulaToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblFormula = new System.Windows.Forms.Label();
            this.pnlAboutStrategy = new System.Windows.Forms.Panel();
            this.lblAboutStrategy = new System.Windows.Forms.LinkLabel();
            this.picAboutStrategy = new System.Windows.Forms.PictureBox();
            this.multilegFormula = new LorraLin.Interface.Core.UiControls.MultilegFormula();
            this.ucSymbolList = new UcSymbolList();
            this.flpSymbolOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSymbolOptionsTitle = new System.Windows.Forms.Label();
            this.lblDurationQty = new System.Windows.Forms.Label();
            this.lblForwardQty = new System.Windows.Forms.Label();
            this.lblFlyDerivateQty = new System.Windows.Forms.Label();
            this.flpMethod = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMethod = new System.Windows.Forms.Label();
            this.cmbMethod = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkRevertTol = new System.Windows.Forms.CheckBox();
            this.lblRevertTol = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkStopTol = new System.Windows.Forms.CheckBox();
            this.lblStopTol = new System.Windows.Forms.Label();
            this.flpCoef = new System.Windows.Forms.FlowLayoutPanel();
            this.lblCoef = new System.Windows.Forms.Label();
            this.txtCoef = new System.Windows.Forms.TextBox();
            this.lblEstCoef = new LblSelCoef();
            this.lblEstCoefByLast = new LblSelCoef();
            this.flpCoef2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblCoef2 = new System.Windows.Forms.Label();
            this.txtCoef2 = new System.Windows.Forms.TextBox();
            this.flpRevertTol = new System.Windows.Forms.FlowLayoutPanel();
            this.lblRevertTolTitle = new System.Windows.Forms.Label();
            this.txtRevertTol = new System.Windows.Forms.TextBox();
            this.lblRevertInfo = new System.Windows.Forms.Label();
            this.flpStopCoefTrigger = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStopCoefTrigger = new System.Windows.Forms.Label();
            this.txtStopCoefTrigger = new System.Windows.Forms.TextBox();
            this.flpStopCoefSend = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStopCoefSend = new System.Windows.Forms.Label();
            this.txtStopCoefSend = new System.Windows.Forms.TextBox();
            this.flpFirstTrade = new System.Windows.Forms.FlowLayoutPanel();
            this.lblFirstTradeAsLimPrice = new System.Windows.Forms.Label();
            this.txtFirstTradeAsLimPrice = new System.Windows.Forms.TextBox();
            this.flpChangeInterval = new System.Windows.Forms.FlowLayoutPanel();
            this.lblChangeInterval = new System.Windows.Forms.Label();
            this.txtChangeInterval = new System.Windows.Forms.TextBox();
            this.flpMaxExposure = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMaxExposure = new System.Windows.Forms.Label();
            this.txtMaxExposure = new System.Windows.Forms.TextBox();
            this.flpMaxReplacement = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMaxReplacement = new System.Windows.Forms.Label();
            this.txtMaxReplacement = new System.Windows.Forms.TextBox();
            this.flpPartialQty = new System.Windows.Forms.FlowLayoutPanel();
            this.lblPartialQty = new System.Windows.Forms.Label();
            this.nudPartialQty = new System.Windows.Forms.NumericUpDown();
            this.flpMinQty = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMinQty = new System.Windows.Forms.Label();
            this.nudMinQty = new System.Windows.Forms.NumericUpDown();
            this.flpCloseInterval = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSpreadCloseInterval = new System.Windows.Forms.Label();
            this.txtSpreadCloseInterval = new System.Windows.Forms.TextBox();
            this.flpUpdateUndSymbols = new System.Windows.Forms.FlowLayoutPanel();
            this.btnUpdateUndSymbols = new System.Windows.Forms.Button();
            this.flpStartTime = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.chkUseExecutionStartTime = new System.Windows.Forms.CheckBox();
            this.flpSuspendTime = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSuspendTime = new System.Windows.Forms.Label();
            this.dtpSuspendTime = new System.Windows.Forms.DateTimePicker();
            this.flpEndTime = new System.Windows.Forms.FlowLayoutPanel();
            this.chkEndTime = new System.Windows.Forms.CheckBox();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.flpEndDate = new System.Windows.Forms.FlowLayoutPanel();
            this.chkEndDate = new System.Windows.Forms.CheckBox();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.flpClient = new System.Windows.Forms.FlowLayoutPanel();
            this.lblClient = new System.Windows.Forms.Label();
            this.cmbClient = new CmbClientAccount();
            this.flpClient2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblClient2 = new System.Windows.Forms.Label();
            this.cmbClient2 = new CmbClientAccount();
            this.flpBroker = new System.Windows.Forms.FlowLayoutPanel();
            this.chkCalculateBvspBrokerage = new System.Windows.Forms.CheckBox();
            this.pnlBvspFee = new System.Windows.Forms.Panel();
            this.lblBvspFee = new System.Windows.Forms.Label();
            this.txtBvspFee = new System.Windows.Forms.TextBox();
            this.txtBvspBrokerageDeduction = new System.Windows.Forms.TextBox();
            this.lblBvspBrokerageDeduction = new System.Windows.Forms.Label();
            this.flpChkBoxes = new System.Windows.Forms.FlowLayoutPanel();
            this.flpProclaim = new System.Windows.Forms.FlowLayoutPanel();
            this.chkProclaim = new System.Windows.Forms.CheckBox();
            this.lblProclaim = new System.Windows.Forms.Label();
            this.flpUseLargerLotMargin = new System.Windows.Forms.FlowLayoutPanel();
            this.chkUseLargerLotMargin = new System.Windows.Forms.CheckBox();
            this.lblUseLargerLotMargin = new System.Windows.Forms.Label();
            this.flpParticipateOwnVolume = new System.Windows.Forms.FlowLayoutPanel();
            this.chkParticipateOwnVolume = new System.Windows.Forms.CheckBox();
            this.lblParticipateOwnVolume = new System.Windows.Forms.Label();
            this.flpJumpLimPrices = new System.Windows.Forms.FlowLayoutPanel();
            this.chkJumpLimPrices = new System.Windows.Forms.CheckBox();
            this.lblJumpLimPrices = new System.Windows.Forms.Label();
            this.flpAggressiveProclaim = new System.Windows.Forms.FlowLayoutPanel();
            this.chkAggressiveProclaim = new System.Windows.Forms.CheckBox();
            this.lblAggressiveProclaim = new System.Windows.Forms.Label();
            this.flpCompensateCoef = new System.Windows.Forms.FlowLayoutPanel();
            this.chkCompensateCoef = new System.Windows.Forms.CheckBox();
            this.lblCompensateCoef = new System.Windows.Forms.Label();
            this.flpExecOnlyOnPrice = new System.Windows.Forms.FlowLayoutPanel();
            this.chkExecOnlyOnPrice = new System.Windows.Forms.CheckBox();
            this.lblExecOnlyOnPrice = new System.Windows.Forms.Label();
            this.flpInvert = new System.Windows.Forms.FlowLayoutPanel();
            this.chkInvert = new System.Windows.Forms.CheckBox();
            this.lblInvert = new System.Windows.Forms.Label();
            this.flpProclaimExtraOrder = new System.Windows.Forms.FlowLayoutPanel();
            this.chkProclaimExtraOrder = new System.Windows.Forms.CheckBox();
            this.lblProclaimExtraOrder = new System.Windows.Forms.Label();
            this.flpIgnoreTunnel = new System.Windows.Forms.FlowLayoutPanel();
            this.chkIgnoreTunnel = new System.Windows.Forms.CheckBox();
            this.lblIgnoreTunnel = new System.Windows.Forms.Label();
            this.flpAddDirects = new System.Windows.Forms.FlowLayoutPanel();
            this.chkAddDirects = new System.Windows.Forms.CheckBox();
            this.lblAddDirects = new System.Windows.Forms.Label();
            this.flpAddSameBuySellPs = new System.Windows.Forms.FlowLayoutPanel();
            this.chkAddSameBuySellPs = new System.Windows.Forms.CheckBox();
            this.lblAddSameBuySellPs = new System.Windows.Forms.Label();
            this.flpForceCompletion = new System.Windows.Forms.FlowLayoutPanel();
            this.chkForceCompletion = new System.Windows.Forms.CheckBox();
            this.lblForceCompletion = new System.Windows.Forms.Label();
            this.flpKeepExtraOrder = new System.Windows.Forms.FlowLayoutPanel();
            this.chkKeepExtraOrder = new System.Windows.Forms.CheckBox();
            this.lblKeepExtraOrder = new System.Windows.Forms.Label();
            this.flpOnlyTopOffer = new System.Windows.Forms.FlowLayoutPanel();
            this.chkOnlyTopOffer = new System.Windows.Forms.CheckBox();
            this.lblOnlyTopOffer = new System.Windows.Forms.Label();
            this.flpFollowProclaim = new System.Windows.Forms.FlowLayoutPanel();
            this.chkFollowProclaim = new System.Windows.Forms.CheckBox();
            this.lblFollowProclaim = new System.Windows.Forms.Label();
            this.flpSuspendSpreadClose = new System.Windows.Forms.FlowLayoutPanel();
            this.chkSuspendSpreadClose = new System.Windows.Forms.CheckBox();
            this.lblSuspendSpreadClose = new System.Windows.Forms.Label();
            this.chkNotCancelProclaimOffer = new System.Windows.Forms.CheckBox();
            this.flpButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnPaste = new System.Windows.Forms.Button();
            this.btnEditLegs = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblMaxTimeSpan = new System.Windows.Forms.Label();
            this.lblSpreadStopInterval = new System.Windows.Forms.Label();
            this.txtSpreadStopInterval = new System.Windows.Forms.TextBox();
            this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.pnlFormula = new System.Windows.Forms.Panel();
            this.flpMaxTimeSpan = new System.Windows.Forms.FlowLayoutPanel();
            this.cmbMaxTimeSpan = new System.Windows.Forms.ComboBox();
            this.flpSpreadStopInterval = new System.Windows.Forms.FlowLayoutPanel();
            this.ctxEditLegs.SuspendLayout();
            this.ctxChangeTo.SuspendLayout();
            this.pnlAboutStrategy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).BeginInit();
            this.flpSymbolOptions.SuspendLayout();
            this.flpMethod.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flpCoef.SuspendLayout();
            this.flpCoef2.SuspendLayout();
            this.flpRevertTol.SuspendLayout();
            this.flpStopCoefTrigger.SuspendLayout();
            this.flpStopCoefSend.SuspendLayout();
            this.flpFirstTrade.SuspendLayout();
            this.flpChangeInterval.SuspendLayout();
            this.flpMaxExposure.SuspendLayout();
            this.flpMaxReplacement.SuspendLayout();
            this.flpPartialQty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).BeginInit();
            this.flpMinQty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinQty)).BeginInit();
            this.flpCloseInterval.SuspendLayout();
            this.flpUpdateUndSymbols.SuspendLayout();
            this.flpStartTime.SuspendLayout();
            this.flpSuspendTime.SuspendLayout();
            this.flpEndTime.SuspendLayout();
            this.flpEndDate.SuspendLayout();
            this.flpClient.SuspendLayout();
            this.flpClient2.SuspendLayout();
            this.flpBroker.SuspendLayout();
            this.pnlBvspFee.SuspendLayout();
            this.flpChkBoxes.SuspendLayout();
            this.flpProclaim.SuspendLayout();
            this.flpUseLargerLotMargin.SuspendLayout();
            this.flpParticipateOwnVolume.SuspendLayout();
            this.flpJumpLimPrices.SuspendLayout();
            this.flpAggressiveProclaim.SuspendLayout();
            this.flpCompensateCoef.SuspendLayout();
            this.flpExecOnlyOnPrice.SuspendLayout();
            this.flpInvert.SuspendLayout();
            this.flpProclaimExtraOrder.SuspendLayout();
            this.flpIgnoreTunnel.SuspendLayout();
            this.flpAddDirects.SuspendLayout();
            this.flpAddSameBuySellPs.SuspendLayout();
            this.flpForceCompletion.SuspendLayout();
            this.flpKeepExtraOrder.SuspendLayout();
            this.flpOnlyTopOffer.SuspendLayout();
            this.flpFollowProclaim.SuspendLayout();
            this.flpSuspendSpreadClose.SuspendLayout();
            this.flpButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
            this.pnlFormula.SuspendLayout();
            this.flpMaxTimeSpan.SuspendLayout();
            this.flpSpreadStopInterval.SuspendLayout();
            this.SuspendLayout();
            // 
            // warningProvider.IconAlignment ctxEditLegs
            // 
            this.warningProvider.SetIconAlignment(this.ctxEditLegs, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxEditLegs.IconAlignment"))));
            // 
            // errorProvider.IconAlignment ctxEditLegs
            // 
            this.errorProvider.SetIconAlignment(this.ctxEditLegs, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxEditLegs.IconAlignment1"))));
            this.ctxEditLegs.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxEditLegs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiBookDepthLess1,
            this.tsiBookDepth0,
            this.tsiBookDepth1,
            this.tsiBookDepth2,
            this.tsiBookDepth3,
            this.tsiBookDepth4,
            this.tsiBuyLegs,
            this.tsiSellLegs,
            this.tsiAllLegs});
            this.ctxEditLegs.Name = "contextMenuStrip1";
            resources.ApplyResources(this.ctxEditLegs, "ctxEditLegs");
            // 
            // tsiBookDepthLess1
            // 
            this.tsiBookDepthLess1.DropDown = this.ctxChangeTo;
            this.tsiBookDepthLess1.Name = "tsiBookDepthLess1";
            resources.ApplyResources(this.tsiBookDepthLess1, "tsiBookDepthLess1");
            this.tsiBookDepthLess1.DropDownOpening += new System.EventHandler(this.tsiBookDepthLess1_DropDownOpening);
            // 
            // warningProvider.IconAlignment ctxChangeTo
            // 
            this.warningProvider.SetIconAlignment(this.ctxChangeTo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxChangeTo.IconAlignment"))));
            // 
            // errorProvider.IconAlignment ctxChangeTo
            // 
            this.errorProvider.SetIconAlignment(this.ctxChangeTo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxChangeTo.IconAlignment1"))));
            this.ctxChangeTo.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxChangeTo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiChangeBookDepthToLess1,
            this.tsiChangeBookDepthTo0,
            this.tsiChangeBookDepthTo1,
            this.tsiChangeBookDepthTo2,
            this.tsiChangeBookDepthTo3,
            this.tsiChangeBookDepthTo4,
            this.tsiChangeToBuy,
            this.tsiChangeToSell,
            this.toolStripMenuItem1,
            this.inverterCompraVendaToolStripMenuItem});
            this.ctxChangeTo.Name = "ctxChangeTo";
            this.ctxChangeTo.OwnerItem = this.tsiAllLegs;
            resources.ApplyResources(this.ctxChangeTo, "ctxChangeTo");
            // 
            // tsiChangeBookDepthToLess1
            // 
            this.tsiChangeBookDepthToLess1.Name = "tsiChangeBookDepthToLess1";
            resources.ApplyResources(this.tsiChangeBookDepthToLess1, "tsiChangeBookDepthToLess1");
            this.tsiChangeBookDepthToLess1.Click += new System.EventHandler(this.tsiChangeBookDepthToLess1_Click);
            // 
            // tsiChangeBookDepthTo0
            // 
            this.tsiChangeBookDepthTo0.Name = "tsiChangeBookDepthTo0";
            resources.ApplyResources(this.tsiChangeBookDepthTo0, "tsiChangeBookDepthTo0");
            this.tsiChangeBookDepthTo0.Click += new System.EventHandler(this.tsiChangeBookDepthTo0_Click);
            // 
            // tsiChangeBookDepthTo1
            // 
            this.tsiChangeBookDepthTo1.Name = "tsiChangeBookDepthTo1";
            resources.ApplyResources(this.tsiChangeBookDepthTo1, "tsiChangeBookDepthTo1");
            this.tsiChangeBookDepthTo1.Click += new System.EventHandler(this.tsiChangeBookDepthTo1_Click);
            // 
            // tsiChangeBookDepthTo2
            // 
            this.tsiChangeBookDepthTo2.Name = "tsiChangeBookDepthTo2";
            resources.ApplyResources(this.tsiChangeBookDepthTo2, "tsiChangeBookDepthTo2");
            this.tsiChangeBookDepthTo2.Click += new System.EventHandler(this.tsiChangeBookDepthTo2_Click);
            // 
            // tsiChangeBookDepthTo3
            // 
            this.tsiChangeBookDepthTo3.Name = "tsiChangeBookDepthTo3";
            resources.ApplyResources(this.tsiChangeBookDepthTo3, "tsiChangeBookDepthTo3");
            this.tsiChangeBookDepthTo3.Click += new System.EventHandler(this.tsiChangeBookDepthTo3_Click);
            // 
            // tsiChangeBookDepthTo4
            // 
            this.tsiChangeBookDepthTo4.Name = "tsiChangeBookDepthTo4";
            resources.ApplyResources(this.tsiChangeBookDepthTo4, "tsiChangeBookDepthTo4");
            this.tsiChangeBookDepthTo4.Click += new System.EventHandler(this.tsiChangeBookDepthTo4_Click);
            // 
            // tsiChangeToBuy
            // 
            this.tsiChangeToBuy.Name = "tsiChangeToBuy";
            resources.ApplyResources(this.tsiChangeToBuy, "tsiChangeToBuy");
            this.tsiChangeToBuy.Click += new System.EventHandler(this.tsiChangeToBuy_Click);
            // 
            // tsiChangeToSell
            // 
            this.tsiChangeToSell.Name = "tsiChangeToSell";
            resources.ApplyResources(this.tsiChangeToSell, "tsiChangeToSell");
            this.tsiChangeToSell.Click += new System.EventHandler(this.tsiChangeToSell_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // inverterCompraVendaToolStripMenuItem
            // 
            this.inverterCompraVendaToolStripMenuItem.Name = "inverterCompraVendaToolStripMenuItem";
            resources.ApplyResources(this.inverterCompraVendaToolStripMenuItem, "inverterCompraVendaToolStripMenuItem");
            this.inverterCompraVendaToolStripMenuItem.Click += new System.EventHandler(this.inverterCompraVendaToolStripMenuItem_Click);
            // 
            // tsiSellLegs
            // 
            this.tsiSellLegs.DropDown = this.ctxChangeTo;
            this.tsiSellLegs.Name = "tsiSellLegs";
            resources.ApplyResources(this.tsiSellLegs, "tsiSellLegs");
            this.tsiSellLegs.DropDownOpening += new System.EventHandler(this.tsiSellLegs_DropDownOpening);
            // 
            // tsiBookDepth0
            // 
            this.tsiBookDepth0.DropDown = this.ctxChangeTo;
            this.tsiBookDepth0.Name = "tsiBookDepth0";
            resources.ApplyResources(this.tsiBookDepth0, "tsiBookDepth0");
            this.tsiBookDepth0.DropDownOpening += new System.EventHandler(this.tsiBookDepth0_DropDownOpening);
            // 
            // tsiBookDepth1
            // 
            this.tsiBookDepth1.DropDown = this.ctxChangeTo;
            this.tsiBookDepth1.Name = "tsiBookDepth1";
            resources.ApplyResources(this.tsiBookDepth1, "tsiBookDepth1");
            this.tsiBookDepth1.DropDownOpening += new System.EventHandler(this.tsiBookDepth1_DropDownOpening);
            // 
            // tsiBookDepth2
            // 
            this.tsiBookDepth2.DropDown = this.ctxChangeTo;
            this.tsiBookDepth2.Name = "tsiBookDepth2";
            resources.ApplyResources(this.tsiBookDepth2, "tsiBookDepth2");
            this.tsiBookDepth2.DropDownOpening += new System.EventHandler(this.tsiBookDepth2_DropDownOpening);
            // 
            // tsiBookDepth3
            // 
            this.tsiBookDepth3.DropDown = this.ctxChangeTo;
            this.tsiBookDepth3.Name = "tsiBookDepth3";
            resources.ApplyResources(this.tsiBookDepth3, "tsiBookDepth3");
            this.tsiBookDepth3.DropDownOpening += new System.EventHandler(this.tsiBookDepth3_DropDownOpening);
            // 
            // tsiBookDepth4
            // 
            this.tsiBookDepth4.DropDown = this.ctxChangeTo;
            this.tsiBookDepth4.Name = "tsiBookDepth4";
            resources.ApplyResources(this.tsiBookDepth4, "tsiBookDepth4");
            this.tsiBookDepth4.DropDownOpening += new System.EventHandler(this.tsiBookDepth4_DropDownOpening);
            // 
            // tsiBuyLegs
            // 
            this.tsiBuyLegs.DropDown = this.ctxChangeTo;
            this.tsiBuyLegs.Name = "tsiBuyLegs";
            resources.ApplyResources(this.tsiBuyLegs, "tsiBuyLegs");
            this.tsiBuyLegs.DropDownOpening += new System.EventHandler(this.tsiBuyLegs_DropDownOpening);
            // 
            // tsiAllLegs
            // 
            this.tsiAllLegs.DropDown = this.ctxChangeTo;
            this.tsiAllLegs.Name = "tsiAllLegs";
            resources.ApplyResources(this.tsiAllLegs, "tsiAllLegs");
            this.tsiAllLegs.DropDownOpening += new System.EventHandler(this.tsiAllLegs_DropDownOpening);
            // 
            // formulaToolTip
            // 
            this.formulaToolTip.AutoPopDelay = 600000;
            this.formulaToolTip.InitialDelay = 500;
            this.formulaToolTip.ReshowDelay = 100;
            this.formulaToolTip.ShowAlways = true;
            this.formulaToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.formulaToolTip.ToolTipTitle = "Fórmula:";
            // 
            // lblFormula
            // 
            this.lblFormula.AutoEllipsis = true;
            this.lblFormula.BackColor = System.Drawing.Color.Transparent;
            this.lblFormula.ForeColor = System.Drawing.Color.DimGray;
            // 
            // errorProvider.IconAlignment lblFormula
            // 
            this.errorProvider.SetIconAlignment(this.lblFormula, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblFormula.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblFormula
            // 
            this.warningProvider.SetIconAlignment(this.lblFormula, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblFormula.IconAlignment1"))));
            resources.ApplyResources(this.lblFormula, "lblFormula");
            this.lblFormula.Name = "lblFormula";
            this.lblFormula.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblEstDiff_MouseMove);
            // 
            // pnlAboutStrategy
            // 
            resources.ApplyResources(this.pnlAboutStrategy, "pnlAboutStrategy");
            this.pnlAboutStrategy.Controls.Add(this.lblAboutStrategy);
            this.pnlAboutStrategy.Controls.Add(this.picAboutStrategy);
            this.pnlAboutStrategy.Name = "pnlAboutStrategy";
            // 
            // lblAboutStrategy
            // 
            resources.ApplyResources(this.lblAboutStrategy, "lblAboutStrategy");
            this.lblAboutStrategy.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lblAboutStrategy.LinkColor = System.Drawing.Color.Black;
            this.lblAboutStrategy.Name = "lblAboutStrategy";
            this.lblAboutStrategy.TabStop = true;
            this.lblAboutStrategy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAboutStrategy_LinkClicked);
            // 
            // picAboutStrategy
            // 
            this.picAboutStrategy.Image = global::LorraLin.Interface.Core.Properties.Resources.symbol_information;
            resources.ApplyResources(this.picAboutStrategy, "picAboutStrategy");
            this.picAboutStrategy.Name = "picAboutStrategy";
            this.picAboutStrategy.TabStop = false;
            // 
            // multilegFormula
            // 
            resources.ApplyResources(this.multilegFormula, "multilegFormula");
            this.multilegFormula.BackColor = System.Drawing.Color.Transparent;
            this.multilegFormula.Context = null;
            // 
            // errorProvider.IconAlignment multilegFormula
            // 
            this.errorProvider.SetIconAlignment(this.multilegFormula, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("multilegFormula.IconAlignment"))));
            // 
            // warningProvider.IconAlignment multilegFormula
            // 
            this.warningProvider.SetIconAlignment(this.multilegFormula, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("multilegFormula.IconAlignment1"))));
            this.multilegFormula.MultipliersEnabled = true;
            this.multilegFormula.Name = "multilegFormula";
            this.multilegFormula.Validator = null;
            this.multilegFormula.Resize += new System.EventHandler(this.multilegFormula_Resize);
            // 
            // ucSymbolList
            // 
            this.ucSymbolList.AutomaticExtraLeg = true;
            this.ucSymbolList.BackColor = System.Drawing.Color.White;
            this.ucSymbolList.BookDepthDefault = 0;
            this.ucSymbolList.BookDepthEnabled = true;
            this.ucSymbolList.BtnRemovedPressed = false;
            this.ucSymbolList.FillSymbols = true;
            this.ucSymbolList.HasBookDepth0 = true;
            // 
            // warningProvider.IconAlignment ucSymbolList
            // 
            this.warningProvider.SetIconAlignment(this.ucSymbolList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ucSymbolList.IconAlignment"))));
            // 
            // errorProvider.IconAlignment ucSymbolList
            // 
            this.errorProvider.SetIconAlignment(this.ucSymbolList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ucSymbolList.IconAlignment1"))));
            this.ucSymbolList.JumpQtyDefault = 0;
            resources.ApplyResources(this.ucSymbolList, "ucSymbolList");
            this.ucSymbolList.ManualWorkDays = false;
            this.ucSymbolList.ManualWorkDays2 = false;
            this.ucSymbolList.MaxBookDepth = int.MaxValue;
            this.ucSymbolList.MaxHeight = int.MaxValue;
            this.ucSymbolList.MaxLegs = 6;
            this.ucSymbolList.Name = "ucSymbolList";
            this.ucSymbolList.OrderSideTitle = "B/S";
            this.ucSymbolList.RemoveLegVisible = true;
            this.ucSymbolList.ScrollDownOnNewLine = true;
            this.ucSymbolList.SymbolControlTextChanged += new System.EventHandler<System.EventArgs>(this.ucSymbolList_SymbolTextChanged);
            this.ucSymbolList.QtyControlLeave += new System.EventHandler<System.EventArgs>(this.ucSymbolList_QtyControlLeave);
            this.ucSymbolList.NumLegsChanged += new LorraLin.Common.Utils.Deleg<object>(this.ucSymbolList_NumLegsChanged);
            this.ucSymbolList.MaxParticipationChanged += new System.EventHandler<System.EventArgs>(this.MaxParticipationValueChanged);
            this.ucSymbolList.MinParticipationChanged += new System.EventHandler<System.EventArgs>(this.MinParticipationValueChanged);
            this.ucSymbolList.Resize += new System.EventHandler(this.ucSymbolList_Resize);
            // 
            // flpSymbolOptions
            // 
            resources.ApplyResources(this.flpSymbolOptions, "flpSymbolOptions");
            this.flpSymbolOptions.Controls.Add(this.lblSymbolOptionsTitle);
            this.flpSymbolOptions.Controls.Add(this.lblDurationQty);
            this.flpSymbolOptions.Controls.Add(this.lblForwardQty);
            this.flpSymbolOptions.Controls.Add(this.lblFlyDerivateQty);
            this.flpSymbolOptions.Name = "flpSymbolOptions";
            // 
            // lblSymbolOptionsTitle
            // 
            resources.ApplyResources(this.lblSymbolOptionsTitle, "lblSymbolOptionsTitle");
            this.lblSymbolOptionsTitle.Name = "lblSymbolOptionsTitle";
            // 
            // lblDurationQty
            // 
            resources.ApplyResources(this.lblDurationQty, "lblDurationQty");
            this.lblDurationQty.Name = "lblDurationQty";
            this.lblDurationQty.Click += new System.EventHandler(this.lblDurationQty_Click);
            // 
            // lblForwardQty
            // 
            resources.ApplyResources(this.lblForwardQty, "lblForwardQty");
            this.lblForwardQty.Name = "lblForwardQty";
            this.lblForwardQty.Click += new System.EventHandler(this.lblForwardQty_Click);
            // 
            // lblFlyDerivateQty
            // 
            resources.ApplyResources(this.lblFlyDerivateQty, "lblFlyDerivateQty");
            this.lblFlyDerivateQty.Name = "lblFlyDerivateQty";
            this.lblFlyDerivateQty.Click += new System.EventHandler(this.lblFlyDerivateQty_Click);
            // 
            // flpMethod
            // 
            resources.ApplyResources(this.flpMethod, "flpMethod");
            this.flpMethod.Controls.Add(this.lblMethod);
            this.flpMethod.Controls.Add(this.cmbMethod);
            this.flpMethod.Controls.Add(this.flowLayoutPanel1);
            this.flpMethod.Controls.Add(this.flowLayoutPanel2);
            this.flpMethod.Name = "flpMethod";
            // 
            // lblMethod
            // 
            resources.ApplyResources(this.lblMethod, "lblMethod");
            this.lblMethod.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblMethod
            // 
            this.errorProvider.SetIconAlignment(this.lblMethod, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblMethod.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblMethod
            // 
            this.warningProvider.SetIconAlignment(this.lblMethod, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblMethod.IconAlignment1"))));
            this.lblMethod.Name = "lblMethod";
            // 
            // cmbMethod
            // 
            this.cmbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMethod.FormattingEnabled = true;
            // 
            // warningProvider.IconAlignment cmbMethod
            // 
            this.warningProvider.SetIconAlignment(this.cmbMethod, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbMethod.IconAlignment"))));
            // 
            // errorProvider.IconAlignment cmbMethod
            // 
            this.errorProvider.SetIconAlignment(this.cmbMethod, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbMethod.IconAlignment1"))));
            resources.ApplyResources(this.cmbMethod, "cmbMethod");
            this.cmbMethod.Name = "cmbMethod";
            this.cmbMethod.SelectedIndexChanged += new System.EventHandler(this.cmbMethod_SelectedIndexChanged);
            this.cmbMethod.Validating += new System.ComponentModel.CancelEventHandler(this.cmbMethod_Validating);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.chkRevertTol);
            this.flowLayoutPanel1.Controls.Add(this.lblRevertTol);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // chkRevertTol
            // 
            this.chkRevertTol.AutoCheck = false;
            resources.ApplyResources(this.chkRevertTol, "chkRevertTol");
            this.chkRevertTol.Name = "chkRevertTol";
            this.chkRevertTol.UseVisualStyleBackColor = true;
            this.chkRevertTol.CheckedChanged += new System.EventHandler(this.chkRevertTol_CheckedChanged);
            this.chkRevertTol.Click += new System.EventHandler(this.chkRevertTol_Click);
            // 
            // lblRevertTol
            // 
            resources.ApplyResources(this.lblRevertTol, "lblRevertTol");
            this.lblRevertTol.Name = "lblRevertTol";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.chkStopTol);
            this.flowLayoutPanel2.Controls.Add(this.lblStopTol);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // chkStopTol
            // 
            this.chkStopTol.AutoEllipsis = true;
            resources.ApplyResources(this.chkStopTol, "chkStopTol");
            this.chkStopTol.Name = "chkStopTol";
            this.chkStopTol.UseVisualStyleBackColor = true;
            this.chkStopTol.CheckedChanged += new System.EventHandler(this.chkStopTol_CheckedChanged);
            // 
            // lblStopTol
            // 
            resources.ApplyResources(this.lblStopTol, "lblStopTol");
            this.lblStopTol.Name = "lblStopTol";
            // 
            // flpCoef
            // 
            this.flpCoef.Controls.Add(this.lblCoef);
            this.flpCoef.Controls.Add(this.txtCoef);
            this.flpCoef.Controls.Add(this.lblEstCoef);
            this.flpCoef.Controls.Add(this.lblEstCoefByLast);
            resources.ApplyResources(this.flpCoef, "flpCoef");
            this.flpCoef.Name = "flpCoef";
            // 
            // lblCoef
            // 
            this.lblCoef.AutoEllipsis = true;
            this.lblCoef.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblCoef
            // 
            this.errorProvider.SetIconAlignment(this.lblCoef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblCoef.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblCoef
            // 
            this.warningProvider.SetIconAlignment(this.lblCoef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblCoef.IconAlignment1"))));
            resources.ApplyResources(this.lblCoef, "lblCoef");
            this.lblCoef.Name = "lblCoef";
            // 
            // warningProvider.IconAlignment txtCoef
            // 
            this.warningProvider.SetIconAlignment(this.txtCoef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtCoef.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtCoef
            // 
            this.errorProvider.SetIconAlignment(this.txtCoef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtCoef.IconAlignment1"))));
            resources.ApplyResources(this.txtCoef, "txtCoef");
            this.txtCoef.Name = "txtCoef";
            this.txtCoef.TextChanged += new System.EventHandler(this.txtCoef_TextChanged);
            this.txtCoef.Validating += new System.ComponentModel.CancelEventHandler(this.txtCoef_Validating);
            // 
            // lblEstCoef
            // 
            this.lblEstCoef.AutoEllipsis = true;
            resources.ApplyResources(this.lblEstCoef, "lblEstCoef");
            this.lblEstCoef.ForeColor = System.Drawing.Color.DimGray;
            // 
            // warningProvider.IconAlignment lblEstCoef
            // 
            this.warningProvider.SetIconAlignment(this.lblEstCoef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblEstCoef.IconAlignment"))));
            // 
            // errorProvider.IconAlignment lblEstCoef
            // 
            this.errorProvider.SetIconAlignment(this.lblEstCoef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblEstCoef.IconAlignment1"))));
            this.lblEstCoef.Name = "lblEstCoef";
            this.lblEstCoef.ToolTip = null;
            this.lblEstCoef.Value = null;
            this.lblEstCoef.ValueName = "Value";
            this.lblEstCoef.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblEstDiff_MouseMove);
            // 
            // lblEstCoefByLast
            // 
            this.lblEstCoefByLast.AutoEllipsis = true;
            resources.ApplyResources(this.lblEstCoefByLast, "lblEstCoefByLast");
            this.lblEstCoefByLast.ForeColor = System.Drawing.Color.DarkGray;
            // 
            // warningProvider.IconAlignment lblEstCoefByLast
            // 
            this.warningProvider.SetIconAlignment(this.lblEstCoefByLast, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblEstCoefByLast.IconAlignment"))));
            // 
            // errorProvider.IconAlignment lblEstCoefByLast
            // 
            this.errorProvider.SetIconAlignment(this.lblEstCoefByLast, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblEstCoefByLast.IconAlignment1"))));
            this.lblEstCoefByLast.Name = "lblEstCoefByLast";
            this.lblEstCoefByLast.ToolTip = null;
            this.lblEstCoefByLast.Value = null;
            this.lblEstCoefByLast.ValueName = "Value";
            this.lblEstCoefByLast.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblEstDiff_MouseMove);
            // 
            // flpCoef2
            // 
            resources.ApplyResources(this.flpCoef2, "flpCoef2");
            this.flpCoef2.Controls.Add(this.lblCoef2);
            this.flpCoef2.Controls.Add(this.txtCoef2);
            this.flpCoef2.Name = "flpCoef2";
            // 
            // lblCoef2
            // 
            this.lblCoef2.AutoEllipsis = true;
            this.lblCoef2.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblCoef2
            // 
            this.errorProvider.SetIconAlignment(this.lblCoef2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblCoef2.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblCoef2
            // 
            this.warningProvider.SetIconAlignment(this.lblCoef2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblCoef2.IconAlignment1"))));
            resources.ApplyResources(this.lblCoef2, "lblCoef2");
            this.lblCoef2.Name = "lblCoef2";
            // 
            // warningProvider.IconAlignment txtCoef2
            // 
            this.warningProvider.SetIconAlignment(this.txtCoef2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtCoef2.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtCoef2
            // 
            this.errorProvider.SetIconAlignment(this.txtCoef2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtCoef2.IconAlignment1"))));
            resources.ApplyResources(this.txtCoef2, "txtCoef2");
            this.txtCoef2.Name = "txtCoef2";
            this.txtCoef2.TextChanged += new System.EventHandler(this.txtCoef_TextChanged);
            this.txtCoef2.Validating += new System.ComponentModel.CancelEventHandler(this.txtCoef_Validating);
            // 
            // flpRevertTol
            // 
            resources.ApplyResources(this.flpRevertTol, "flpRevertTol");
            this.flpRevertTol.Controls.Add(this.lblRevertTolTitle);
            this.flpRevertTol.Controls.Add(this.txtRevertTol);
            this.flpRevertTol.Controls.Add(this.lblRevertInfo);
            this.flpRevertTol.Name = "flpRevertTol";
            // 
            // lblRevertTolTitle
            // 
            this.lblRevertTolTitle.AutoEllipsis = true;
            resources.ApplyResources(this.lblRevertTolTitle, "lblRevertTolTitle");
            this.lblRevertTolTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblRevertTolTitle.Name = "lblRevertTolTitle";
            // 
            // warningProvider.IconAlignment txtRevertTol
            // 
            this.warningProvider.SetIconAlignment(this.txtRevertTol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtRevertTol.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtRevertTol
            // 
            this.errorProvider.SetIconAlignment(this.txtRevertTol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtRevertTol.IconAlignment1"))));
            resources.ApplyResources(this.txtRevertTol, "txtRevertTol");
            this.txtRevertTol.Name = "txtRevertTol";
            this.txtRevertTol.TextChanged += new System.EventHandler(this.txtRevertTol_TextChanged);
            this.txtRevertTol.Validating += new System.ComponentModel.CancelEventHandler(this.txtRevertTol_Validating);
            // 
            // lblRevertInfo
            // 
            this.lblRevertInfo.AutoEllipsis = true;
            this.lblRevertInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblRevertInfo.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblRevertInfo, "lblRevertInfo");
            this.lblRevertInfo.Name = "lblRevertInfo";
            // 
            // flpStopCoefTrigger
            // 
            resources.ApplyResources(this.flpStopCoefTrigger, "flpStopCoefTrigger");
            this.flpStopCoefTrigger.Controls.Add(this.lblStopCoefTrigger);
            this.flpStopCoefTrigger.Controls.Add(this.txtStopCoefTrigger);
            this.flpStopCoefTrigger.Name = "flpStopCoefTrigger";
            // 
            // lblStopCoefTrigger
            // 
            resources.ApplyResources(this.lblStopCoefTrigger, "lblStopCoefTrigger");
            this.lblStopCoefTrigger.BackColor = System.Drawing.Color.Transparent;
            this.lblStopCoefTrigger.Name = "lblStopCoefTrigger";
            // 
            // warningProvider.IconAlignment txtStopCoefTrigger
            // 
            this.warningProvider.SetIconAlignment(this.txtStopCoefTrigger, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtStopCoefTrigger.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtStopCoefTrigger
            // 
            this.errorProvider.SetIconAlignment(this.txtStopCoefTrigger, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtStopCoefTrigger.IconAlignment1"))));
            resources.ApplyResources(this.txtStopCoefTrigger, "txtStopCoefTrigger");
            this.txtStopCoefTrigger.Name = "txtStopCoefTrigger";
            this.txtStopCoefTrigger.TextChanged += new System.EventHandler(this.txtStopCoefTrigger_TextChanged);
            this.txtStopCoefTrigger.Validating += new System.ComponentModel.CancelEventHandler(this.txtStopCoefTrigger_Validating);
            // 
            // flpStopCoefSend
            // 
            resources.ApplyResources(this.flpStopCoefSend, "flpStopCoefSend");
            this.flpStopCoefSend.Controls.Add(this.lblStopCoefSend);
            this.flpStopCoefSend.Controls.Add(this.txtStopCoefSend);
            this.flpStopCoefSend.Name = "flpStopCoefSend";
            // 
            // lblStopCoefSend
            // 
            resources.ApplyResources(this.lblStopCoefSend, "lblStopCoefSend");
            this.lblStopCoefSend.BackColor = System.Drawing.Color.Transparent;
            this.lblStopCoefSend.Name = "lblStopCoefSend";
            // 
            // warningProvider.IconAlignment txtStopCoefSend
            // 
            this.warningProvider.SetIconAlignment(this.txtStopCoefSend, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtStopCoefSend.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtStopCoefSend
            // 
            this.errorProvider.SetIconAlignment(this.txtStopCoefSend, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtStopCoefSend.IconAlignment1"))));
            resources.ApplyResources(this.txtStopCoefSend, "txtStopCoefSend");
            this.txtStopCoefSend.Name = "txtStopCoefSend";
            this.txtStopCoefSend.Validating += new System.ComponentModel.CancelEventHandler(this.txtStopCoefSend_Validating);
            // 
            // flpFirstTrade
            // 
            resources.ApplyResources(this.flpFirstTrade, "flpFirstTrade");
            this.flpFirstTrade.Controls.Add(this.lblFirstTradeAsLimPrice);
            this.flpFirstTrade.Controls.Add(this.txtFirstTradeAsLimPrice);
            this.flpFirstTrade.Name = "flpFirstTrade";
            // 
            // lblFirstTradeAsLimPrice
            // 
            this.lblFirstTradeAsLimPrice.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblFirstTradeAsLimPrice
            // 
            this.errorProvider.SetIconAlignment(this.lblFirstTradeAsLimPrice, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblFirstTradeAsLimPrice.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblFirstTradeAsLimPrice
            // 
            this.warningProvider.SetIconAlignment(this.lblFirstTradeAsLimPrice, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblFirstTradeAsLimPrice.IconAlignment1"))));
            resources.ApplyResources(this.lblFirstTradeAsLimPrice, "lblFirstTradeAsLimPrice");
            this.lblFirstTradeAsLimPrice.Name = "lblFirstTradeAsLimPrice";
            // 
            // errorProvider.IconAlignment txtFirstTradeAsLimPrice
            // 
            this.errorProvider.SetIconAlignment(this.txtFirstTradeAsLimPrice, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtFirstTradeAsLimPrice.IconAlignment"))));
            resources.ApplyResources(this.txtFirstTradeAsLimPrice, "txtFirstTradeAsLimPrice");
            this.txtFirstTradeAsLimPrice.Name = "txtFirstTradeAsLimPrice";
            this.txtFirstTradeAsLimPrice.TextChanged += new System.EventHandler(this.txtFirstTradeAsLimPrice_TextChanged);
            this.txtFirstTradeAsLimPrice.Validating += new System.ComponentModel.CancelEventHandler(this.txtFirstTradeAsLimPrice_Validating);
            // 
            // flpChangeInterval
            // 
            resources.ApplyResources(this.flpChangeInterval, "flpChangeInterval");
            this.flpChangeInterval.Controls.Add(this.lblChangeInterval);
            this.flpChangeInterval.Controls.Add(this.txtChangeInterval);
            this.flpChangeInterval.Name = "flpChangeInterval";
            // 
            // lblChangeInterval
            // 
            this.lblChangeInterval.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblChangeInterval
            // 
            this.errorProvider.SetIconAlignment(this.lblChangeInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblChangeInterval.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblChangeInterval
            // 
            this.warningProvider.SetIconAlignment(this.lblChangeInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblChangeInterval.IconAlignment1"))));
            resources.ApplyResources(this.lblChangeInterval, "lblChangeInterval");
            this.lblChangeInterval.Name = "lblChangeInterval";
            // 
            // warningProvider.IconAlignment txtChangeInterval
            // 
            this.warningProvider.SetIconAlignment(this.txtChangeInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtChangeInterval.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtChangeInterval
            // 
            this.errorProvider.SetIconAlignment(this.txtChangeInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtChangeInterval.IconAlignment1"))));
            resources.ApplyResources(this.txtChangeInterval, "txtChangeInterval");
            this.txtChangeInterval.Name = "txtChangeInterval";
            this.txtChangeInterval.TextChanged += new System.EventHandler(this.txtChangeInterval_TextChanged);
            // 
            // flpMaxExposure
            // 
            resources.ApplyResources(this.flpMaxExposure, "flpMaxExposure");
            this.flpMaxExposure.Controls.Add(this.lblMaxExposure);
            this.flpMaxExposure.Controls.Add(this.txtMaxExposure);
            this.flpMaxExposure.Name = "flpMaxExposure";
            // 
            // lblMaxExposure
            // 
            this.lblMaxExposure.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblMaxExposure
            // 
            this.errorProvider.SetIconAlignment(this.lblMaxExposure, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblMaxExposure.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblMaxExposure
            // 
            this.warningProvider.SetIconAlignment(this.lblMaxExposure, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblMaxExposure.IconAlignment1"))));
            resources.ApplyResources(this.lblMaxExposure, "lblMaxExposure");
            this.lblMaxExposure.Name = "lblMaxExposure";
            // 
            // warningProvider.IconAlignment txtMaxExposure
            // 
            this.warningProvider.SetIconAlignment(this.txtMaxExposure, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtMaxExposure.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtMaxExposure
            // 
            this.errorProvider.SetIconAlignment(this.txtMaxExposure, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtMaxExposure.IconAlignment1"))));
            resources.ApplyResources(this.txtMaxExposure, "txtMaxExposure");
            this.txtMaxExposure.Name = "txtMaxExposure";
            this.txtMaxExposure.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaxExposure_Validating);
            // 
            // flpMaxReplacement
            // 
            resources.ApplyResources(this.flpMaxReplacement, "flpMaxReplacement");
            this.flpMaxReplacement.Controls.Add(this.lblMaxReplacement);
            this.flpMaxReplacement.Controls.Add(this.txtMaxReplacement);
            this.flpMaxReplacement.Name = "flpMaxReplacement";
            // 
            // lblMaxReplacement
            // 
            resources.ApplyResources(this.lblMaxReplacement, "lblMaxReplacement");
            // 
            // errorProvider.IconAlignment lblMaxReplacement
            // 
            this.errorProvider.SetIconAlignment(this.lblMaxReplacement, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblMaxReplacement.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblMaxReplacement
            // 
            this.warningProvider.SetIconAlignment(this.lblMaxReplacement, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblMaxReplacement.IconAlignment1"))));
            this.lblMaxReplacement.Name = "lblMaxReplacement";
            // 
            // txtMaxReplacement
            // 
            resources.ApplyResources(this.txtMaxReplacement, "txtMaxReplacement");
            // 
            // warningProvider.IconAlignment txtMaxReplacement
            // 
            this.warningProvider.SetIconAlignment(this.txtMaxReplacement, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtMaxReplacement.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtMaxReplacement
            // 
            this.errorProvider.SetIconAlignment(this.txtMaxReplacement, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtMaxReplacement.IconAlignment1"))));
            this.txtMaxReplacement.Name = "txtMaxReplacement";
            // 
            // flpPartialQty
            // 
            resources.ApplyResources(this.flpPartialQty, "flpPartialQty");
            this.flpPartialQty.Controls.Add(this.lblPartialQty);
            this.flpPartialQty.Controls.Add(this.nudPartialQty);
            this.flpPartialQty.Name = "flpPartialQty";
            // 
            // lblPartialQty
            // 
            this.lblPartialQty.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblPartialQty
            // 
            this.errorProvider.SetIconAlignment(this.lblPartialQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblPartialQty.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblPartialQty
            // 
            this.warningProvider.SetIconAlignment(this.lblPartialQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblPartialQty.IconAlignment1"))));
            resources.ApplyResources(this.lblPartialQty, "lblPartialQty");
            this.lblPartialQty.Name = "lblPartialQty";
            // 
            // warningProvider.IconAlignment nudPartialQty
            // 
            this.warningProvider.SetIconAlignment(this.nudPartialQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudPartialQty.IconAlignment"))));
            // 
            // errorProvider.IconAlignment nudPartialQty
            // 
            this.errorProvider.SetIconAlignment(this.nudPartialQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudPartialQty.IconAlignment1"))));
            resources.ApplyResources(this.nudPartialQty, "nudPartialQty");
            this.nudPartialQty.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudPartialQty.Name = "nudPartialQty";
            this.nudPartialQty.ValueChanged += new System.EventHandler(this.nudPartialQty_ValueChanged);
            // 
            // flpMinQty
            // 
            resources.ApplyResources(this.flpMinQty, "flpMinQty");
            this.flpMinQty.Controls.Add(this.lblMinQty);
            this.flpMinQty.Controls.Add(this.nudMinQty);
            this.flpMinQty.Name = "flpMinQty";
            // 
            // lblMinQty
            // 
            this.lblMinQty.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblMinQty
            // 
            this.errorProvider.SetIconAlignment(this.lblMinQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblMinQty.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblMinQty
            // 
            this.warningProvider.SetIconAlignment(this.lblMinQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblMinQty.IconAlignment1"))));
            resources.ApplyResources(this.lblMinQty, "lblMinQty");
            this.lblMinQty.Name = "lblMinQty";
            // 
            // warningProvider.IconAlignment nudMinQty
            // 
            this.warningProvider.SetIconAlignment(this.nudMinQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMinQty.IconAlignment"))));
            // 
            // errorProvider.IconAlignment nudMinQty
            // 
            this.errorProvider.SetIconAlignment(this.nudMinQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMinQty.IconAlignment1"))));
            resources.ApplyResources(this.nudMinQty, "nudMinQty");
            this.nudMinQty.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudMinQty.Name = "nudMinQty";
            this.nudMinQty.ValueChanged += new System.EventHandler(this.nudPartialQty_ValueChanged);
            // 
            // flpCloseInterval
            // 
            resources.ApplyResources(this.flpCloseInterval, "flpCloseInterval");
            this.flpCloseInterval.Controls.Add(this.lblSpreadCloseInterval);
            this.flpCloseInterval.Controls.Add(this.txtSpreadCloseInterval);
            this.flpCloseInterval.Name = "flpCloseInterval";
            // 
            // lblSpreadCloseInterval
            // 
            this.lblSpreadCloseInterval.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblSpreadCloseInterval
            // 
            this.errorProvider.SetIconAlignment(this.lblSpreadCloseInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSpreadCloseInterval.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblSpreadCloseInterval
            // 
            this.warningProvider.SetIconAlignment(this.lblSpreadCloseInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSpreadCloseInterval.IconAlignment1"))));
            resources.ApplyResources(this.lblSpreadCloseInterval, "lblSpreadCloseInterval");
            this.lblSpreadCloseInterval.Name = "lblSpreadCloseInterval";
            // 
            // warningProvider.IconAlignment txtSpreadCloseInterval
            // 
            this.warningProvider.SetIconAlignment(this.txtSpreadCloseInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSpreadCloseInterval.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtSpreadCloseInterval
            // 
            this.errorProvider.SetIconAlignment(this.txtSpreadCloseInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSpreadCloseInterval.IconAlignment1"))));
            resources.ApplyResources(this.txtSpreadCloseInterval, "txtSpreadCloseInterval");
            this.txtSpreadCloseInterval.Name = "txtSpreadCloseInterval";
            this.txtSpreadCloseInterval.Validating += new System.ComponentModel.CancelEventHandler(this.txtSpreadCloseInterval_Validating);
            // 
            // flpUpdateUndSymbols
            // 
            resources.ApplyResources(this.flpUpdateUndSymbols, "flpUpdateUndSymbols");
            this.flpUpdateUndSymbols.Controls.Add(this.btnUpdateUndSymbols);
            this.flpUpdateUndSymbols.Name = "flpUpdateUndSymbols";
            // 
            // btnUpdateUndSymbols
            // 
            resources.ApplyResources(this.btnUpdateUndSymbols, "btnUpdateUndSymbols");
            this.btnUpdateUndSymbols.Image = global::LorraLin.Interface.Core.Properties.Resources.add_blue;
            this.btnUpdateUndSymbols.Name = "btnUpdateUndSymbols";
            this.btnUpdateUndSymbols.UseVisualStyleBackColor = true;
            this.btnUpdateUndSymbols.Click += new System.EventHandler(this.btnUpdateUndSymbols_Click);
            // 
            // flpStartTime
            // 
            resources.ApplyResources(this.flpStartTime, "flpStartTime");
            this.flpStartTime.Controls.Add(this.lblStartTime);
            this.flpStartTime.Controls.Add(this.dtpStartTime);
            this.flpStartTime.Controls.Add(this.chkUseExecutionStartTime);
            this.flpStartTime.Name = "flpStartTime";
            // 
            // lblStartTime
            // 
            this.lblStartTime.AutoEllipsis = true;
            this.lblStartTime.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblStartTime
            // 
            this.errorProvider.SetIconAlignment(this.lblStartTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblStartTime.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblStartTime
            // 
            this.warningProvider.SetIconAlignment(this.lblStartTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblStartTime.IconAlignment1"))));
            resources.ApplyResources(this.lblStartTime, "lblStartTime");
            this.lblStartTime.Name = "lblStartTime";
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            // 
            // errorProvider.IconAlignment dtpStartTime
            // 
            this.errorProvider.SetIconAlignment(this.dtpStartTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpStartTime.IconAlignment"))));
            // 
            // warningProvider.IconAlignment dtpStartTime
            // 
            this.warningProvider.SetIconAlignment(this.dtpStartTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpStartTime.IconAlignment1"))));
            resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            // 
            // chkUseExecutionStartTime
            // 
            resources.ApplyResources(this.chkUseExecutionStartTime, "chkUseExecutionStartTime");
            this.chkUseExecutionStartTime.BackColor = System.Drawing.Color.Transparent;
            // 
            // warningProvider.IconAlignment chkUseExecutionStartTime
            // 
            this.warningProvider.SetIconAlignment(this.chkUseExecutionStartTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkUseExecutionStartTime.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkUseExecutionStartTime
            // 
            this.errorProvider.SetIconAlignment(this.chkUseExecutionStartTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkUseExecutionStartTime.IconAlignment1"))));
            this.chkUseExecutionStartTime.Name = "chkUseExecutionStartTime";
            this.chkUseExecutionStartTime.UseVisualStyleBackColor = false;
            // 
            // flpSuspendTime
            // 
            resources.ApplyResources(this.flpSuspendTime, "flpSuspendTime");
            this.flpSuspendTime.Controls.Add(this.lblSuspendTime);
            this.flpSuspendTime.Controls.Add(this.dtpSuspendTime);
            this.flpSuspendTime.Name = "flpSuspendTime";
            // 
            // lblSuspendTime
            // 
            this.lblSuspendTime.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblSuspendTime
            // 
            this.errorProvider.SetIconAlignment(this.lblSuspendTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSuspendTime.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblSuspendTime
            // 
            this.warningProvider.SetIconAlignment(this.lblSuspendTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSuspendTime.IconAlignment1"))));
            resources.ApplyResources(this.lblSuspendTime, "lblSuspendTime");
            this.lblSuspendTime.Name = "lblSuspendTime";
            // 
            // dtpSuspendTime
            // 
            this.dtpSuspendTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            // 
            // errorProvider.IconAlignment dtpSuspendTime
            // 
            this.errorProvider.SetIconAlignment(this.dtpSuspendTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpSuspendTime.IconAlignment"))));
            // 
            // warningProvider.IconAlignment dtpSuspendTime
            // 
            this.warningProvider.SetIconAlignment(this.dtpSuspendTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpSuspendTime.IconAlignment1"))));
            resources.ApplyResources(this.dtpSuspendTime, "dtpSuspendTime");
            this.dtpSuspendTime.Name = "dtpSuspendTime";
            this.dtpSuspendTime.ShowUpDown = true;
            this.dtpSuspendTime.ValueChanged += new System.EventHandler(this.dtpSuspendTime_ValueChanged);
            // 
            // flpEndTime
            // 
            resources.ApplyResources(this.flpEndTime, "flpEndTime");
            this.flpEndTime.Controls.Add(this.chkEndTime);
            this.flpEndTime.Controls.Add(this.dtpEndTime);
            this.flpEndTime.Name = "flpEndTime";
            // 
            // chkEndTime
            // 
            this.chkEndTime.AutoEllipsis = true;
            resources.ApplyResources(this.chkEndTime, "chkEndTime");
            this.chkEndTime.Name = "chkEndTime";
            this.chkEndTime.UseVisualStyleBackColor = true;
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            // 
            // errorProvider.IconAlignment dtpEndTime
            // 
            this.errorProvider.SetIconAlignment(this.dtpEndTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpEndTime.IconAlignment"))));
            // 
            // warningProvider.IconAlignment dtpEndTime
            // 
            this.warningProvider.SetIconAlignment(this.dtpEndTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpEndTime.IconAlignment1"))));
            resources.ApplyResources(this.dtpEndTime, "dtpEndTime");
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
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
            this.chkEndDate.AutoEllipsis = true;
            resources.ApplyResources(this.chkEndDate, "chkEndDate");
            this.chkEndDate.Name = "chkEndDate";
            this.chkEndDate.UseVisualStyleBackColor = true;
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            // 
            // errorProvider.IconAlignment dtpEndDate
            // 
            this.errorProvider.SetIconAlignment(this.dtpEndDate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpEndDate.IconAlignment"))));
            // 
            // warningProvider.IconAlignment dtpEndDate
            // 
            this.warningProvider.SetIconAlignment(this.dtpEndDate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtpEndDate.IconAlignment1"))));
            resources.ApplyResources(this.dtpEndDate, "dtpEndDate");
            this.dtpEndDate.Name = "dtpEndDate";
            // 
            // flpClient
            // 
            resources.ApplyResources(this.flpClient, "flpClient");
            this.flpClient.Controls.Add(this.lblClient);
            this.flpClient.Controls.Add(this.cmbClient);
            this.flpClient.Name = "flpClient";
            // 
            // lblClient
            // 
            this.lblClient.AutoEllipsis = true;
            this.lblClient.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblClient
            // 
            this.errorProvider.SetIconAlignment(this.lblClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblClient.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblClient
            // 
            this.warningProvider.SetIconAlignment(this.lblClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblClient.IconAlignment1"))));
            resources.ApplyResources(this.lblClient, "lblClient");
            this.lblClient.Name = "lblClient";
            // 
            // cmbClient
            // 
            this.cmbClient.AllowListUpdates = true;
            this.cmbClient.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbClient.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbClient.CreateVirtualClientForTypedAccount = false;
            this.cmbClient.DefaultSelectedIndex = -1;
            this.cmbClient.DropDownWidth = MIN_HEIGHT;
            this.cmbClient.DuplicateOnAllExchangesForSingleTypedAccount = false;
            this.cmbClient.Exchange = LorraLin.Fix.Exchange.Bmf;
            this.cmbClient.FirstItemIsAllItems = false;
            this.cmbClient.FormattingEnabled = true;
            this.cmbClient.HasBmf = true;
            this.cmbClient.HasBvsp = true;
            // 
            // errorProvider.IconAlignment cmbClient
            // 
            this.errorProvider.SetIconAlignment(this.cmbClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient.IconAlignment"))));
            // 
            // warningProvider.IconAlignment cmbClient
            // 
            this.warningProvider.SetIconAlignment(this.cmbClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient.IconAlignment1"))));
            this.cmbClient.IsAllClientsSelected = false;
            this.cmbClient.ListGroups = false;
            resources.ApplyResources(this.cmbClient, "cmbClient");
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.ShowBlankClient = false;
            this.cmbClient.SelectedIndexChanged += new System.EventHandler(this.cmbClient_SelectedIndexChanged);
            // 
            // flpClient2
            // 
            resources.ApplyResources(this.flpClient2, "flpClient2");
            this.flpClient2.Controls.Add(this.lblClient2);
            this.flpClient2.Controls.Add(this.cmbClient2);
            this.flpClient2.Name = "flpClient2";
            // 
            // lblClient2
            // 
            this.lblClient2.AutoEllipsis = true;
            this.lblClient2.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblClient2
            // 
            this.errorProvider.SetIconAlignment(this.lblClient2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblClient2.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblClient2
            // 
            this.warningProvider.SetIconAlignment(this.lblClient2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblClient2.IconAlignment1"))));
            resources.ApplyResources(this.lblClient2, "lblClient2");
            this.lblClient2.Name = "lblClient2";
            // 
            // cmbClient2
            // 
            this.cmbClient2.AllowListUpdates = true;
            this.cmbClient2.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbClient2.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbClient2.CreateVirtualClientForTypedAccount = false;
            this.cmbClient2.DefaultSelectedIndex = -1;
            this.cmbClient2.DropDownWidth = MIN_HEIGHT;
            this.cmbClient2.DuplicateOnAllExchangesForSingleTypedAccount = false;
            this.cmbClient2.Exchange = LorraLin.Fix.Exchange.Bmf;
            this.cmbClient2.FirstItemIsAllItems = false;
            this.cmbClient2.FormattingEnabled = true;
            this.cmbClient2.HasBmf = true;
            this.cmbClient2.HasBvsp = true;
            // 
            // errorProvider.IconAlignment cmbClient2
            // 
            this.errorProvider.SetIconAlignment(this.cmbClient2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient2.IconAlignment"))));
            // 
            // warningProvider.IconAlignment cmbClient2
            // 
            this.warningProvider.SetIconAlignment(this.cmbClient2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient2.IconAlignment1"))));
            this.cmbClient2.IsAllClientsSelected = false;
            this.cmbClient2.ListGroups = false;
            resources.ApplyResources(this.cmbClient2, "cmbClient2");
            this.cmbClient2.Name = "cmbClient2";
            this.cmbClient2.ShowBlankClient = false;
            // 
            // flpBroker
            // 
            resources.ApplyResources(this.flpBroker, "flpBroker");
            this.flpBroker.Controls.Add(this.chkCalculateBvspBrokerage);
            this.flpBroker.Controls.Add(this.pnlBvspFee);
            this.flpBroker.Name = "flpBroker";
            // 
            // chkCalculateBvspBrokerage
            // 
            this.chkCalculateBvspBrokerage.AutoEllipsis = true;
            resources.ApplyResources(this.chkCalculateBvspBrokerage, "chkCalculateBvspBrokerage");
            // 
            // warningProvider.IconAlignment chkCalculateBvspBrokerage
            // 
            this.warningProvider.SetIconAlignment(this.chkCalculateBvspBrokerage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkCalculateBvspBrokerage.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkCalculateBvspBrokerage
            // 
            this.errorProvider.SetIconAlignment(this.chkCalculateBvspBrokerage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkCalculateBvspBrokerage.IconAlignment1"))));
            this.chkCalculateBvspBrokerage.Name = "chkCalculateBvspBrokerage";
            this.chkCalculateBvspBrokerage.UseVisualStyleBackColor = true;
            this.chkCalculateBvspBrokerage.CheckedChanged += new System.EventHandler(this.chkCalculateBrokerage_CheckedChanged);
            // 
            // pnlBvspFee
            // 
            this.pnlBvspFee.Controls.Add(this.lblBvspFee);
            this.pnlBvspFee.Controls.Add(this.txtBvspFee);
            this.pnlBvspFee.Controls.Add(this.txtBvspBrokerageDeduction);
            this.pnlBvspFee.Controls.Add(this.lblBvspBrokerageDeduction);
            // 
            // errorProvider.IconAlignment pnlBvspFee
            // 
            this.errorProvider.SetIconAlignment(this.pnlBvspFee, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlBvspFee.IconAlignment"))));
            // 
            // warningProvider.IconAlignment pnlBvspFee
            // 
            this.warningProvider.SetIconAlignment(this.pnlBvspFee, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlBvspFee.IconAlignment1"))));
            resources.ApplyResources(this.pnlBvspFee, "pnlBvspFee");
            this.pnlBvspFee.Name = "pnlBvspFee";
            // 
            // lblBvspFee
            // 
            resources.ApplyResources(this.lblBvspFee, "lblBvspFee");
            // 
            // errorProvider.IconAlignment lblBvspFee
            // 
            this.errorProvider.SetIconAlignment(this.lblBvspFee, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBvspFee.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblBvspFee
            // 
            this.warningProvider.SetIconAlignment(this.lblBvspFee, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBvspFee.IconAlignment1"))));
            this.lblBvspFee.Name = "lblBvspFee";
            // 
            // warningProvider.IconAlignment txtBvspFee
            // 
            this.warningProvider.SetIconAlignment(this.txtBvspFee, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtBvspFee.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtBvspFee
            // 
            this.errorProvider.SetIconAlignment(this.txtBvspFee, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtBvspFee.IconAlignment1"))));
            resources.ApplyResources(this.txtBvspFee, "txtBvspFee");
            this.txtBvspFee.Name = "txtBvspFee";
            this.txtBvspFee.TextChanged += new System.EventHandler(this.txtBvspFee_TextChanged);
            // 
            // warningProvider.IconAlignment txtBvspBrokerageDeduction
            // 
            this.warningProvider.SetIconAlignment(this.txtBvspBrokerageDeduction, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtBvspBrokerageDeduction.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtBvspBrokerageDeduction
            // 
            this.errorProvider.SetIconAlignment(this.txtBvspBrokerageDeduction, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtBvspBrokerageDeduction.IconAlignment1"))));
            resources.ApplyResources(this.txtBvspBrokerageDeduction, "txtBvspBrokerageDeduction");
            this.txtBvspBrokerageDeduction.Name = "txtBvspBrokerageDeduction";
            this.txtBvspBrokerageDeduction.TextChanged += new System.EventHandler(this.txtBvspBrokerageDeduction_TextChanged);
            // 
            // lblBvspBrokerageDeduction
            // 
            resources.ApplyResources(this.lblBvspBrokerageDeduction, "lblBvspBrokerageDeduction");
            // 
            // errorProvider.IconAlignment lblBvspBrokerageDeduction
            // 
            this.errorProvider.SetIconAlignment(this.lblBvspBrokerageDeduction, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBvspBrokerageDeduction.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblBvspBrokerageDeduction
            // 
            this.warningProvider.SetIconAlignment(this.lblBvspBrokerageDeduction, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBvspBrokerageDeduction.IconAlignment1"))));
            this.lblBvspBrokerageDeduction.Name = "lblBvspBrokerageDeduction";
            // 
            // flpChkBoxes
            // 
            resources.ApplyResources(this.flpChkBoxes, "flpChkBoxes");
            this.flpChkBoxes.Controls.Add(this.flpProclaim);
            this.flpChkBoxes.Controls.Add(this.flpUseLargerLotMargin);
            this.flpChkBoxes.Controls.Add(this.flpParticipateOwnVolume);
            this.flpChkBoxes.Controls.Add(this.flpJumpLimPrices);
            this.flpChkBoxes.Controls.Add(this.flpAggressiveProclaim);
            this.flpChkBoxes.Controls.Add(this.flpCompensateCoef);
            this.flpChkBoxes.Controls.Add(this.flpExecOnlyOnPrice);
            this.flpChkBoxes.Controls.Add(this.flpInvert);
            this.flpChkBoxes.Controls.Add(this.flpProclaimExtraOrder);
            this.flpChkBoxes.Controls.Add(this.flpIgnoreTunnel);
            this.flpChkBoxes.Controls.Add(this.flpAddDirects);
            this.flpChkBoxes.Controls.Add(this.flpAddSameBuySellPs);
            this.flpChkBoxes.Controls.Add(this.flpForceCompletion);
            this.flpChkBoxes.Controls.Add(this.flpKeepExtraOrder);
            this.flpChkBoxes.Controls.Add(this.flpOnlyTopOffer);
            this.flpChkBoxes.Controls.Add(this.flpFollowProclaim);
            this.flpChkBoxes.Controls.Add(this.flpSuspendSpreadClose);
            this.flpChkBoxes.Controls.Add(this.chkNotCancelProclaimOffer);
            this.flpChkBoxes.Name = "flpChkBoxes";
            // 
            // flpProclaim
            // 
            resources.ApplyResources(this.flpProclaim, "flpProclaim");
            this.flpProclaim.Controls.Add(this.chkProclaim);
            this.flpProclaim.Controls.Add(this.lblProclaim);
            this.flpProclaim.Name = "flpProclaim";
            // 
            // warningProvider.IconAlignment chkProclaim
            // 
            this.warningProvider.SetIconAlignment(this.chkProclaim, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkProclaim.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkProclaim
            // 
            this.errorProvider.SetIconAlignment(this.chkProclaim, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkProclaim.IconAlignment1"))));
            resources.ApplyResources(this.chkProclaim, "chkProclaim");
            this.chkProclaim.Name = "chkProclaim";
            this.chkProclaim.UseVisualStyleBackColor = true;
            this.chkProclaim.CheckedChanged += new System.EventHandler(this.chkProclaim_CheckedChanged);
            // 
            // lblProclaim
            // 
            resources.ApplyResources(this.lblProclaim, "lblProclaim");
            this.lblProclaim.Name = "lblProclaim";
            // 
            // flpUseLargerLotMargin
            // 
            resources.ApplyResources(this.flpUseLargerLotMargin, "flpUseLargerLotMargin");
            this.flpUseLargerLotMargin.Controls.Add(this.chkUseLargerLotMargin);
            this.flpUseLargerLotMargin.Controls.Add(this.lblUseLargerLotMargin);
            this.flpChkBoxes.SetFlowBreak(this.flpUseLargerLotMargin, true);
            this.flpUseLargerLotMargin.Name = "flpUseLargerLotMargin";
            // 
            // chkUseLargerLotMargin
            // 
            resources.ApplyResources(this.chkUseLargerLotMargin, "chkUseLargerLotMargin");
            // 
            // warningProvider.IconAlignment chkUseLargerLotMargin
            // 
            this.warningProvider.SetIconAlignment(this.chkUseLargerLotMargin, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkUseLargerLotMargin.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkUseLargerLotMargin
            // 
            this.errorProvider.SetIconAlignment(this.chkUseLargerLotMargin, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkUseLargerLotMargin.IconAlignment1"))));
            this.chkUseLargerLotMargin.Name = "chkUseLargerLotMargin";
            this.chkUseLargerLotMargin.UseVisualStyleBackColor = true;
            this.chkUseLargerLotMargin.CheckedChanged += new System.EventHandler(this.chkUseLargerLotMargin_CheckedChanged);
            this.flpUseLargerLotMargin.SetFlowBreak(this.lblUseLargerLotMargin, true);
            resources.ApplyResources(this.lblUseLargerLotMargin, "lblUseLargerLotMargin");
            this.lblUseLargerLotMargin.Name = "lblUseLargerLotMargin";
            // 
            // flpParticipateOwnVolume
            // 
            resources.ApplyResources(this.flpParticipateOwnVolume, "flpParticipateOwnVolume");
            this.flpParticipateOwnVolume.Controls.Add(this.chkParticipateOwnVolume);
            this.flpParticipateOwnVolume.Controls.Add(this.lblParticipateOwnVolume);
            this.flpChkBoxes.SetFlowBreak(this.flpParticipateOwnVolume, true);
            this.flpParticipateOwnVolume.Name = "flpParticipateOwnVolume";
            // 
            // chkParticipateOwnVolume
            // 
            resources.ApplyResources(this.chkParticipateOwnVolume, "chkParticipateOwnVolume");
            this.chkParticipateOwnVolume.Name = "chkParticipateOwnVolume";
            this.chkParticipateOwnVolume.UseVisualStyleBackColor = true;
            // 
            // lblParticipateOwnVolume
            // 
            resources.ApplyResources(this.lblParticipateOwnVolume, "lblParticipateOwnVolume");
            this.lblParticipateOwnVolume.Name = "lblParticipateOwnVolume";
            // 
            // flpJumpLimPrices
            // 
            resources.ApplyResources(this.flpJumpLimPrices, "flpJumpLimPrices");
            this.flpJumpLimPrices.Controls.Add(this.chkJumpLimPrices);
            this.flpJumpLimPrices.Controls.Add(this.lblJumpLimPrices);
            this.flpJumpLimPrices.Name = "flpJumpLimPrices";
            // 
            // chkJumpLimPrices
            // 
            resources.ApplyResources(this.chkJumpLimPrices, "chkJumpLimPrices");
            this.chkJumpLimPrices.Name = "chkJumpLimPrices";
            this.chkJumpLimPrices.UseVisualStyleBackColor = true;
            // 
            // lblJumpLimPrices
            // 
            this.lblJumpLimPrices.AutoEllipsis = true;
            resources.ApplyResources(this.lblJumpLimPrices, "lblJumpLimPrices");
            this.lblJumpLimPrices.Name = "lblJumpLimPrices";
            // 
            // flpAggressiveProclaim
            // 
            resources.ApplyResources(this.flpAggressiveProclaim, "flpAggressiveProclaim");
            this.flpAggressiveProclaim.Controls.Add(this.chkAggressiveProclaim);
            this.flpAggressiveProclaim.Controls.Add(this.lblAggressiveProclaim);
            this.flpAggressiveProclaim.Name = "flpAggressiveProclaim";
            // 
            // chkAggressiveProclaim
            // 
            resources.ApplyResources(this.chkAggressiveProclaim, "chkAggressiveProclaim");
            this.chkAggressiveProclaim.Name = "chkAggressiveProclaim";
            this.chkAggressiveProclaim.UseVisualStyleBackColor = true;
            // 
            // lblAggressiveProclaim
            // 
            this.lblAggressiveProclaim.AutoEllipsis = true;
            resources.ApplyResources(this.lblAggressiveProclaim, "lblAggressiveProclaim");
            this.lblAggressiveProclaim.Name = "lblAggressiveProclaim";
            // 
            // flpCompensateCoef
            // 
            resources.ApplyResources(this.flpCompensateCoef, "flpCompensateCoef");
            this.flpCompensateCoef.Controls.Add(this.chkCompensateCoef);
            this.flpCompensateCoef.Controls.Add(this.lblCompensateCoef);
            this.flpCompensateCoef.Name = "flpCompensateCoef";
            // 
            // chkCompensateCoef
            // 
            this.chkCompensateCoef.Checked = true;
            this.chkCompensateCoef.CheckState = System.Windows.Forms.CheckState.Checked;
            // 
            // warningProvider.IconAlignment chkCompensateCoef
            // 
            this.warningProvider.SetIconAlignment(this.chkCompensateCoef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkCompensateCoef.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkCompensateCoef
            // 
            this.errorProvider.SetIconAlignment(this.chkCompensateCoef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkCompensateCoef.IconAlignment1"))));
            resources.ApplyResources(this.chkCompensateCoef, "chkCompensateCoef");
            this.chkCompensateCoef.Name = "chkCompensateCoef";
            this.chkCompensateCoef.UseVisualStyleBackColor = true;
            // 
            // lblCompensateCoef
            // 
            this.lblCompensateCoef.AutoEllipsis = true;
            resources.ApplyResources(this.lblCompensateCoef, "lblCompensateCoef");
            this.lblCompensateCoef.Name = "lblCompensateCoef";
            // 
            // flpExecOnlyOnPrice
            // 
            resources.ApplyResources(this.flpExecOnlyOnPrice, "flpExecOnlyOnPrice");
            this.flpExecOnlyOnPrice.Controls.Add(this.chkExecOnlyOnPrice);
            this.flpExecOnlyOnPrice.Controls.Add(this.lblExecOnlyOnPrice);
            this.flpExecOnlyOnPrice.Name = "flpExecOnlyOnPrice";
            // 
            // warningProvider.IconAlignment chkExecOnlyOnPrice
            // 
            this.warningProvider.SetIconAlignment(this.chkExecOnlyOnPrice, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkExecOnlyOnPrice.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkExecOnlyOnPrice
            // 
            this.errorProvider.SetIconAlignment(this.chkExecOnlyOnPrice, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkExecOnlyOnPrice.IconAlignment1"))));
            resources.ApplyResources(this.chkExecOnlyOnPrice, "chkExecOnlyOnPrice");
            this.chkExecOnlyOnPrice.Name = "chkExecOnlyOnPrice";
            this.chkExecOnlyOnPrice.UseVisualStyleBackColor = true;
            // 
            // lblExecOnlyOnPrice
            // 
            this.lblExecOnlyOnPrice.AutoEllipsis = true;
            resources.ApplyResources(this.lblExecOnlyOnPrice, "lblExecOnlyOnPrice");
            this.lblExecOnlyOnPrice.Name = "lblExecOnlyOnPrice";
            // 
            // flpInvert
            // 
            resources.ApplyResources(this.flpInvert, "flpInvert");
            this.flpInvert.Controls.Add(this.chkInvert);
            this.flpInvert.Controls.Add(this.lblInvert);
            this.flpInvert.Name = "flpInvert";
            // 
            // warningProvider.IconAlignment chkInvert
            // 
            this.warningProvider.SetIconAlignment(this.chkInvert, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkInvert.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkInvert
            // 
            this.errorProvider.SetIconAlignment(this.chkInvert, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkInvert.IconAlignment1"))));
            resources.ApplyResources(this.chkInvert, "chkInvert");
            this.chkInvert.Name = "chkInvert";
            this.chkInvert.UseVisualStyleBackColor = true;
            this.chkInvert.CheckedChanged += new System.EventHandler(this.chkInvert_CheckedChanged);
            // 
            // lblInvert
            // 
            this.lblInvert.AutoEllipsis = true;
            resources.ApplyResources(this.lblInvert, "lblInvert");
            this.lblInvert.Name = "lblInvert";
            // 
            // flpProclaimExtraOrder
            // 
            resources.ApplyResources(this.flpProclaimExtraOrder, "flpProclaimExtraOrder");
            this.flpProclaimExtraOrder.Controls.Add(this.chkProclaimExtraOrder);
            this.flpProclaimExtraOrder.Controls.Add(this.lblProclaimExtraOrder);
            this.flpProclaimExtraOrder.Name = "flpProclaimExtraOrder";
            // 
            // warningProvider.IconAlignment chkProclaimExtraOrder
            // 
            this.warningProvider.SetIconAlignment(this.chkProclaimExtraOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkProclaimExtraOrder.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkProclaimExtraOrder
            // 
            this.errorProvider.SetIconAlignment(this.chkProclaimExtraOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkProclaimExtraOrder.IconAlignment1"))));
            resources.ApplyResources(this.chkProclaimExtraOrder, "chkProclaimExtraOrder");
            this.chkProclaimExtraOrder.Name = "chkProclaimExtraOrder";
            this.chkProclaimExtraOrder.UseVisualStyleBackColor = true;
            this.chkProclaimExtraOrder.CheckedChanged += new System.EventHandler(this.chkProclaimExtraOrder_CheckedChanged);
            // 
            // lblProclaimExtraOrder
            // 
            this.lblProclaimExtraOrder.AutoEllipsis = true;
            resources.ApplyResources(this.lblProclaimExtraOrder, "lblProclaimExtraOrder");
            this.lblProclaimExtraOrder.Name = "lblProclaimExtraOrder";
            // 
            // flpIgnoreTunnel
            // 
            resources.ApplyResources(this.flpIgnoreTunnel, "flpIgnoreTunnel");
            this.flpIgnoreTunnel.Controls.Add(this.chkIgnoreTunnel);
            this.flpIgnoreTunnel.Controls.Add(this.lblIgnoreTunnel);
            this.flpIgnoreTunnel.Name = "flpIgnoreTunnel";
            // 
            // warningProvider.IconAlignment chkIgnoreTunnel
            // 
            this.warningProvider.SetIconAlignment(this.chkIgnoreTunnel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkIgnoreTunnel.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkIgnoreTunnel
            // 
            this.errorProvider.SetIconAlignment(this.chkIgnoreTunnel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkIgnoreTunnel.IconAlignment1"))));
            resources.ApplyResources(this.chkIgnoreTunnel, "chkIgnoreTunnel");
            this.chkIgnoreTunnel.Name = "chkIgnoreTunnel";
            this.chkIgnoreTunnel.UseVisualStyleBackColor = true;
            // 
            // lblIgnoreTunnel
            // 
            this.lblIgnoreTunnel.AutoEllipsis = true;
            resources.ApplyResources(this.lblIgnoreTunnel, "lblIgnoreTunnel");
            this.lblIgnoreTunnel.Name = "lblIgnoreTunnel";
            // 
            // flpAddDirects
            // 
            resources.ApplyResources(this.flpAddDirects, "flpAddDirects");
            this.flpAddDirects.Controls.Add(this.chkAddDirects);
            this.flpAddDirects.Controls.Add(this.lblAddDirects);
            this.flpAddDirects.Name = "flpAddDirects";
            // 
            // warningProvider.IconAlignment chkAddDirects
            // 
            this.warningProvider.SetIconAlignment(this.chkAddDirects, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkAddDirects.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkAddDirects
            // 
            this.errorProvider.SetIconAlignment(this.chkAddDirects, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkAddDirects.IconAlignment1"))));
            resources.ApplyResources(this.chkAddDirects, "chkAddDirects");
            this.chkAddDirects.Name = "chkAddDirects";
            this.chkAddDirects.UseVisualStyleBackColor = true;
            // 
            // lblAddDirects
            // 
            this.lblAddDirects.AutoEllipsis = true;
            resources.ApplyResources(this.lblAddDirects, "lblAddDirects");
            this.lblAddDirects.Name = "lblAddDirects";
            // 
            // flpAddSameBuySellPs
            // 
            resources.ApplyResources(this.flpAddSameBuySellPs, "flpAddSameBuySellPs");
            this.flpAddSameBuySellPs.Controls.Add(this.chkAddSameBuySellPs);
            this.flpAddSameBuySellPs.Controls.Add(this.lblAddSameBuySellPs);
            this.flpAddSameBuySellPs.Name = "flpAddSameBuySellPs";
            // 
            // warningProvider.IconAlignment chkAddSameBuySellPs
            // 
            this.warningProvider.SetIconAlignment(this.chkAddSameBuySellPs, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkAddSameBuySellPs.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkAddSameBuySellPs
            // 
            this.errorProvider.SetIconAlignment(this.chkAddSameBuySellPs, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkAddSameBuySellPs.IconAlignment1"))));
            resources.ApplyResources(this.chkAddSameBuySellPs, "chkAddSameBuySellPs");
            this.chkAddSameBuySellPs.Name = "chkAddSameBuySellPs";
            this.chkAddSameBuySellPs.UseVisualStyleBackColor = true;
            // 
            // lblAddSameBuySellPs
            // 
            this.lblAddSameBuySellPs.AutoEllipsis = true;
            resources.ApplyResources(this.lblAddSameBuySellPs, "lblAddSameBuySellPs");
            this.lblAddSameBuySellPs.Name = "lblAddSameBuySellPs";
            // 
            // flpForceCompletion
            // 
            this.flpForceCompletion.Controls.Add(this.chkForceCompletion);
            this.flpForceCompletion.Controls.Add(this.lblForceCompletion);
            resources.ApplyResources(this.flpForceCompletion, "flpForceCompletion");
            this.flpForceCompletion.Name = "flpForceCompletion";
            // 
            // warningProvider.IconAlignment chkForceCompletion
            // 
            this.warningProvider.SetIconAlignment(this.chkForceCompletion, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkForceCompletion.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkForceCompletion
            // 
            this.errorProvider.SetIconAlignment(this.chkForceCompletion, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkForceCompletion.IconAlignment1"))));
            resources.ApplyResources(this.chkForceCompletion, "chkForceCompletion");
            this.chkForceCompletion.Name = "chkForceCompletion";
            this.chkForceCompletion.UseVisualStyleBackColor = true;
            // 
            // lblForceCompletion
            // 
            this.lblForceCompletion.AutoEllipsis = true;
            resources.ApplyResources(this.lblForceCompletion, "lblForceCompletion");
            this.lblForceCompletion.Name = "lblForceCompletion";
            // 
            // flpKeepExtraOrder
            // 
            resources.ApplyResources(this.flpKeepExtraOrder, "flpKeepExtraOrder");
            this.flpKeepExtraOrder.Controls.Add(this.chkKeepExtraOrder);
            this.flpKeepExtraOrder.Controls.Add(this.lblKeepExtraOrder);
            this.flpKeepExtraOrder.Name = "flpKeepExtraOrder";
            // 
            // warningProvider.IconAlignment chkKeepExtraOrder
            // 
            this.warningProvider.SetIconAlignment(this.chkKeepExtraOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkKeepExtraOrder.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkKeepExtraOrder
            // 
            this.errorProvider.SetIconAlignment(this.chkKeepExtraOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkKeepExtraOrder.IconAlignment1"))));
            resources.ApplyResources(this.chkKeepExtraOrder, "chkKeepExtraOrder");
            this.chkKeepExtraOrder.Name = "chkKeepExtraOrder";
            this.chkKeepExtraOrder.UseVisualStyleBackColor = true;
            // 
            // lblKeepExtraOrder
            // 
            this.lblKeepExtraOrder.AutoEllipsis = true;
            resources.ApplyResources(this.lblKeepExtraOrder, "lblKeepExtraOrder");
            this.lblKeepExtraOrder.Name = "lblKeepExtraOrder";
            // 
            // flpOnlyTopOffer
            // 
            resources.ApplyResources(this.flpOnlyTopOffer, "flpOnlyTopOffer");
            this.flpOnlyTopOffer.Controls.Add(this.chkOnlyTopOffer);
            this.flpOnlyTopOffer.Controls.Add(this.lblOnlyTopOffer);
            this.flpOnlyTopOffer.Name = "flpOnlyTopOffer";
            // 
            // warningProvider.IconAlignment chkOnlyTopOffer
            // 
            this.warningProvider.SetIconAlignment(this.chkOnlyTopOffer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkOnlyTopOffer.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkOnlyTopOffer
            // 
            this.errorProvider.SetIconAlignment(this.chkOnlyTopOffer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkOnlyTopOffer.IconAlignment1"))));
            resources.ApplyResources(this.chkOnlyTopOffer, "chkOnlyTopOffer");
            this.chkOnlyTopOffer.Name = "chkOnlyTopOffer";
            this.chkOnlyTopOffer.UseVisualStyleBackColor = true;
            // 
            // lblOnlyTopOffer
            // 
            this.lblOnlyTopOffer.AutoEllipsis = true;
            resources.ApplyResources(this.lblOnlyTopOffer, "lblOnlyTopOffer");
            this.lblOnlyTopOffer.Name = "lblOnlyTopOffer";
            // 
            // flpFollowProclaim
            // 
            this.flpFollowProclaim.Controls.Add(this.chkFollowProclaim);
            this.flpFollowProclaim.Controls.Add(this.lblFollowProclaim);
            resources.ApplyResources(this.flpFollowProclaim, "flpFollowProclaim");
            this.flpFollowProclaim.Name = "flpFollowProclaim";
            // 
            // warningProvider.IconAlignment chkFollowProclaim
            // 
            this.warningProvider.SetIconAlignment(this.chkFollowProclaim, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkFollowProclaim.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkFollowProclaim
            // 
            this.errorProvider.SetIconAlignment(this.chkFollowProclaim, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkFollowProclaim.IconAlignment1"))));
            resources.ApplyResources(this.chkFollowProclaim, "chkFollowProclaim");
            this.chkFollowProclaim.Name = "chkFollowProclaim";
            this.chkFollowProclaim.UseVisualStyleBackColor = true;
            this.chkFollowProclaim.CheckedChanged += new System.EventHandler(this.chkFollowProclaim_CheckedChanged);
            // 
            // lblFollowProclaim
            // 
            this.lblFollowProclaim.AutoEllipsis = true;
            resources.ApplyResources(this.lblFollowProclaim, "lblFollowProclaim");
            this.lblFollowProclaim.Name = "lblFollowProclaim";
            // 
            // flpSuspendSpreadClose
            // 
            resources.ApplyResources(this.flpSuspendSpreadClose, "flpSuspendSpreadClose");
            this.flpSuspendSpreadClose.Controls.Add(this.chkSuspendSpreadClose);
            this.flpSuspendSpreadClose.Controls.Add(this.lblSuspendSpreadClose);
            this.flpChkBoxes.SetFlowBreak(this.flpSuspendSpreadClose, true);
            this.flpSuspendSpreadClose.Name = "flpSuspendSpreadClose";
            // 
            // chkSuspendSpreadClose
            // 
            resources.ApplyResources(this.chkSuspendSpreadClose, "chkSuspendSpreadClose");
            // 
            // warningProvider.IconAlignment chkSuspendSpreadClose
            // 
            this.warningProvider.SetIconAlignment(this.chkSuspendSpreadClose, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkSuspendSpreadClose.IconAlignment"))));
            // 
            // errorProvider.IconAlignment chkSuspendSpreadClose
            // 
            this.errorProvider.SetIconAlignment(this.chkSuspendSpreadClose, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkSuspendSpreadClose.IconAlignment1"))));
            this.chkSuspendSpreadClose.Name = "chkSuspendSpreadClose";
            this.chkSuspendSpreadClose.UseVisualStyleBackColor = true;
            this.flpSuspendSpreadClose.SetFlowBreak(this.lblSuspendSpreadClose, true);
            resources.ApplyResources(this.lblSuspendSpreadClose, "lblSuspendSpreadClose");
            this.lblSuspendSpreadClose.Name = "lblSuspendSpreadClose";
            // 
            // chkNotCancelProclaimOffer
            // 
            resources.ApplyResources(this.chkNotCancelProclaimOffer, "chkNotCancelProclaimOffer");
            this.chkNotCancelProclaimOffer.Name = "chkNotCancelProclaimOffer";
            this.chkNotCancelProclaimOffer.UseVisualStyleBackColor = true;
            // 
            // flpButtons
            // 
            resources.ApplyResources(this.flpButtons, "flpButtons");
            this.flpButtons.Controls.Add(this.btnPaste);
            this.flpButtons.Controls.Add(this.btnEditLegs);
            this.flpButtons.Name = "flpButtons";
            // 
            // errorProvider.IconAlignment btnPaste
            // 
            this.errorProvider.SetIconAlignment(this.btnPaste, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnPaste.IconAlignment"))));
            // 
            // warningProvider.IconAlignment btnPaste
            // 
            this.warningProvider.SetIconAlignment(this.btnPaste, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnPaste.IconAlignment1"))));
            this.btnPaste.Image = global::LorraLin.Interface.Core.Properties.Resources.button_paste;
            resources.ApplyResources(this.btnPaste, "btnPaste");
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // btnEditLegs
            // 
            resources.ApplyResources(this.btnEditLegs, "btnEditLegs");
            // 
            // errorProvider.IconAlignment btnEditLegs
            // 
            this.errorProvider.SetIconAlignment(this.btnEditLegs, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnEditLegs.IconAlignment"))));
            // 
            // warningProvider.IconAlignment btnEditLegs
            // 
            this.warningProvider.SetIconAlignment(this.btnEditLegs, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnEditLegs.IconAlignment1"))));
            this.btnEditLegs.Image = global::LorraLin.Interface.Core.Properties.Resources.edit_legs;
            this.btnEditLegs.Name = "btnEditLegs";
            this.btnEditLegs.UseVisualStyleBackColor = true;
            this.btnEditLegs.Click += new System.EventHandler(this.btnEditLegs_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // lblMaxTimeSpan
            // 
            resources.ApplyResources(this.lblMaxTimeSpan, "lblMaxTimeSpan");
            this.lblMaxTimeSpan.AutoEllipsis = true;
            this.lblMaxTimeSpan.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblMaxTimeSpan
            // 
            this.errorProvider.SetIconAlignment(this.lblMaxTimeSpan, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblMaxTimeSpan.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblMaxTimeSpan
            // 
            this.warningProvider.SetIconAlignment(this.lblMaxTimeSpan, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblMaxTimeSpan.IconAlignment1"))));
            this.lblMaxTimeSpan.Name = "lblMaxTimeSpan";
            // 
            // lblSpreadStopInterval
            // 
            resources.ApplyResources(this.lblSpreadStopInterval, "lblSpreadStopInterval");
            this.lblSpreadStopInterval.BackColor = System.Drawing.Color.Transparent;
            // 
            // errorProvider.IconAlignment lblSpreadStopInterval
            // 
            this.errorProvider.SetIconAlignment(this.lblSpreadStopInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSpreadStopInterval.IconAlignment"))));
            // 
            // warningProvider.IconAlignment lblSpreadStopInterval
            // 
            this.warningProvider.SetIconAlignment(this.lblSpreadStopInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSpreadStopInterval.IconAlignment1"))));
            this.lblSpreadStopInterval.Name = "lblSpreadStopInterval";
            // 
            // txtSpreadStopInterval
            // 
            resources.ApplyResources(this.txtSpreadStopInterval, "txtSpreadStopInterval");
            // 
            // warningProvider.IconAlignment txtSpreadStopInterval
            // 
            this.warningProvider.SetIconAlignment(this.txtSpreadStopInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSpreadStopInterval.IconAlignment"))));
            // 
            // errorProvider.IconAlignment txtSpreadStopInterval
            // 
            this.errorProvider.SetIconAlignment(this.txtSpreadStopInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSpreadStopInterval.IconAlignment1"))));
            this.txtSpreadStopInterval.Name = "txtSpreadStopInterval";
            this.txtSpreadStopInterval.Validating += new System.ComponentModel.CancelEventHandler(this.txtSpreadStopInterval_Validating);
            // 
            // warningProvider
            // 
            this.warningProvider.ContainerControl = this;
            resources.ApplyResources(this.warningProvider, "warningProvider");
            // 
            // pnlFormula
            // 
            resources.ApplyResources(this.pnlFormula, "pnlFormula");
            this.pnlFormula.Controls.Add(this.multilegFormula);
            this.pnlFormula.Name = "pnlFormula";
            // 
            // flpMaxTimeSpan
            // 
            resources.ApplyResources(this.flpMaxTimeSpan, "flpMaxTimeSpan");
            this.flpMaxTimeSpan.Controls.Add(this.lblMaxTimeSpan);
            this.flpMaxTimeSpan.Controls.Add(this.cmbMaxTimeSpan);
            this.flpMaxTimeSpan.Name = "flpMaxTimeSpan";
            // 
            // cmbMaxTimeSpan
            // 
            resources.ApplyResources(this.cmbMaxTimeSpan, "cmbMaxTimeSpan");
            this.cmbMaxTimeSpan.FormattingEnabled = true;
            this.cmbMaxTimeSpan.Name = "cmbMaxTimeSpan";
            // 
            // flpSpreadStopInterval
            // 
            resources.ApplyResources(this.flpSpreadStopInterval, "flpSpreadStopInterval");
            this.flpSpreadStopInterval.Controls.Add(this.lblSpreadStopInterval);
            this.flpSpreadStopInterval.Controls.Add(this.txtSpreadStopInterval);
            this.flpSpreadStopInterval.Name = "flpSpreadStopInterval";
            // 
            // FrmSpreadMultiLeg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flpSpreadStopInterval);
            this.Controls.Add(this.flpMaxTimeSpan);
            this.Controls.Add(this.pnlFormula);
            this.Controls.Add(this.lblFormula);
            this.Controls.Add(this.ucSymbolList);
            this.Controls.Add(this.flpSymbolOptions);
            this.Controls.Add(this.flpFirstTrade);
            this.Controls.Add(this.pnlAboutStrategy);
            this.Controls.Add(this.flpButtons);
            this.Controls.Add(this.flpUpdateUndSymbols);
            this.Controls.Add(this.flpCloseInterval);
            this.Controls.Add(this.flpMinQty);
            this.Controls.Add(this.flpPartialQty);
            this.Controls.Add(this.flpMaxReplacement);
            this.Controls.Add(this.flpChkBoxes);
            this.Controls.Add(this.flpMaxExposure);
            this.Controls.Add(this.flpChangeInterval);
            this.Controls.Add(this.flpBroker);
            this.Controls.Add(this.flpClient2);
            this.Controls.Add(this.flpStopCoefSend);
            this.Controls.Add(this.flpStopCoefTrigger);
            this.Controls.Add(this.flpClient);
            this.Controls.Add(this.flpEndTime);
            this.Controls.Add(this.flpEndDate);
            this.Controls.Add(this.flpSuspendTime);
            this.Controls.Add(this.flpStartTime);
            this.Controls.Add(this.flpRevertTol);
            this.Controls.Add(this.flpCoef2);
            this.Controls.Add(this.flpCoef);
            this.Controls.Add(this.flpMethod);
            this.Name = "FrmSpreadMultiLeg";
            this.Sides = new IxnoZa.Structures.OrderSide[0];
            this.UserHiddenControlNames = ((System.Collections.Generic.List<string>)(resources.GetObject("$this.UserHiddenControlNames")));
            this.Load += new System.EventHandler(this.FrmSpreadMultiLeg_Load);
            this.Shown += new System.EventHandler(this.FrmSpreadMultiLeg_Shown);
            this.ctxEditLegs.ResumeLayout(false);
            this.ctxChangeTo.ResumeLayout(false);
            this.pnlAboutStrategy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).EndInit();
            this.flpSymbolOptions.ResumeLayout(false);
            this.flpSymbolOptions.PerformLayout();
            this.flpMethod.ResumeLayout(false);
            this.flpMethod.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flpCoef.ResumeLayout(false);
            this.flpCoef.PerformLayout();
            this.flpCoef2.ResumeLayout(false);
            this.flpCoef2.PerformLayout();
            this.flpRevertTol.ResumeLayout(false);
            this.flpRevertTol.PerformLayout();
            this.flpStopCoefTrigger.ResumeLayout(false);
            this.flpStopCoefTrigger.PerformLayout();
            this.flpStopCoefSend.ResumeLayout(false);
            this.flpStopCoefSend.PerformLayout();
            this.flpFirstTrade.ResumeLayout(false);
            this.flpFirstTrade.PerformLayout();
            this.flpChangeInterval.ResumeLayout(false);
            this.flpChangeInterval.PerformLayout();
            this.flpMaxExposure.ResumeLayout(false);
            this.flpMaxExposure.PerformLayout();
            this.flpMaxReplacement.ResumeLayout(false);
            this.flpMaxReplacement.PerformLayout();
            this.flpPartialQty.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).EndInit();
            this.flpMinQty.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudMinQty)).EndInit();
            this.flpCloseInterval.ResumeLayout(false);
            this.flpCloseInterval.PerformLayout();
            this.flpUpdateUndSymbols.ResumeLayout(false);
            this.flpStartTime.ResumeLayout(false);
            this.flpStartTime.PerformLayout();
            this.flpSuspendTime.ResumeLayout(false);
            this.flpEndTime.ResumeLayout(false);
            this.flpEndDate.ResumeLayout(false);
            this.flpClient.ResumeLayout(false);
            this.flpClient2.ResumeLayout(false);
            this.flpBroker.ResumeLayout(false);
            this.pnlBvspFee.ResumeLayout(false);
            this.pnlBvspFee.PerformLayout();
            this.flpChkBoxes.ResumeLayout(false);
            this.flpChkBoxes.PerformLayout();
            this.flpProclaim.ResumeLayout(false);
            this.flpProclaim.PerformLayout();
            this.flpUseLargerLotMargin.ResumeLayout(false);
            this.flpParticipateOwnVolume.ResumeLayout(false);
            this.flpJumpLimPrices.ResumeLayout(false);
            this.flpJumpLimPrices.PerformLayout();
            this.flpAggressiveProclaim.ResumeLayout(false);
            this.flpAggressiveProclaim.PerformLayout();
            this.flpCompensateCoef.ResumeLayout(false);
            this.flpExecOnlyOnPrice.ResumeLayout(false);
            this.flpInvert.ResumeLayout(false);
            this.flpInvert.PerformLayout();
            this.flpProclaimExtraOrder.ResumeLayout(false);
            this.flpIgnoreTunnel.ResumeLayout(false);
            this.flpAddDirects.ResumeLayout(false);
            this.flpAddSameBuySellPs.ResumeLayout(false);
            this.flpForceCompletion.ResumeLayout(false);
            this.flpForceCompletion.PerformLayout();
            this.flpKeepExtraOrder.ResumeLayout(false);
            this.flpOnlyTopOffer.ResumeLayout(false);
            this.flpFollowProclaim.ResumeLayout(false);
            this.flpFollowProclaim.PerformLayout();
            this.flpSuspendSpreadClose.ResumeLayout(false);
            this.flpButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
            this.pnlFormula.ResumeLayout(false);
            this.pnlFormula.PerformLayout();
            this.flpMaxTimeSpan.ResumeLayout(false);
            this.flpSpreadStopInterval.ResumeLayout(false);
            this.flpSpreadStopInterval.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
