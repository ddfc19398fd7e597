using LorraLin.Fix;

namespace LorraLin.Interface.Core {
    public partial class FrmImport {

        /// <summary>
        /// Metodo necessario para suporte ao Designer - nao modifique 
        /// o conteudo deste metodo com o editor de codigo.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmImport));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.flpCheckBoxes = new System.Windows.Forms.FlowLayoutPanel();
            this.chkSymbol0 = new System.Windows.Forms.CheckBox();
            this.chkSide0 = new System.Windows.Forms.CheckBox();
            this.chkOrderQty0 = new System.Windows.Forms.CheckBox();
            this.chkFinancialLim0 = new System.Windows.Forms.CheckBox();
            this.chkBookDepth0 = new System.Windows.Forms.CheckBox();
            this.chkJumpQty0 = new System.Windows.Forms.CheckBox();
            this.chkPartialQty = new System.Windows.Forms.CheckBox();
            this.chkMarketMCoefBuy = new System.Windows.Forms.CheckBox();
            this.chkMarketMCoefSell = new System.Windows.Forms.CheckBox();
            this.chkMinQty = new System.Windows.Forms.CheckBox();
            this.chkPriceLimit0 = new System.Windows.Forms.CheckBox();
            this.chkMinVolumeParticipation0 = new System.Windows.Forms.CheckBox();
            this.chkMaxVolumeParticipation0 = new System.Windows.Forms.CheckBox();
            this.chkMissLegQty0 = new System.Windows.Forms.CheckBox();
            this.chkCoefficient = new System.Windows.Forms.CheckBox();
            this.chkRevertTol = new LorraLin.Interface.Core.ChkBox();
            this.chkCoef2 = new System.Windows.Forms.CheckBox();
            this.chkPriceInitOrderLossInc = new System.Windows.Forms.CheckBox();
            this.chkOrderLossInc = new System.Windows.Forms.CheckBox();
            this.chkEntryTriggerPx = new LorraLin.Interface.Core.ChkBox();
            this.chkEntrySendPx = new LorraLin.Interface.Core.ChkBox();
            this.chkGainTriggerPx = new LorraLin.Interface.Core.ChkBox();
            this.chkGainSendPx = new LorraLin.Interface.Core.ChkBox();
            this.chkReductionTriggerPx = new LorraLin.Interface.Core.ChkBox();
            this.chkReductionSendPx = new System.Windows.Forms.CheckBox();
            this.chkReductionPerc = new LorraLin.Interface.Core.ChkBox();
            this.chkStopTriggerPx = new System.Windows.Forms.CheckBox();
            this.chkStopSendPx = new System.Windows.Forms.CheckBox();
            this.chkClientAccount = new System.Windows.Forms.CheckBox();
            this.chkClientAccount2 = new System.Windows.Forms.CheckBox();
            this.chkMaxShow0 = new System.Windows.Forms.CheckBox();
            this.chkBiOrderId0 = new System.Windows.Forms.CheckBox();
            this.chkSpreadStopTrigger = new System.Windows.Forms.CheckBox();
            this.chkSpreadStopSend = new System.Windows.Forms.CheckBox();
            this.chkUserText = new System.Windows.Forms.CheckBox();
            this.chkUserMemo = new System.Windows.Forms.CheckBox();
            this.chkLastPriceMaxPercentVar = new System.Windows.Forms.CheckBox();
            this.chkAskBidMaxPercentVar = new System.Windows.Forms.CheckBox();
            this.chkOnBehalfOfTrader = new System.Windows.Forms.CheckBox();
            this.chkMaxTimeSpan = new System.Windows.Forms.CheckBox();
            this.chkCrossMethod = new System.Windows.Forms.CheckBox();
            this.chkStartTime = new System.Windows.Forms.CheckBox();
            this.chkEndTime = new System.Windows.Forms.CheckBox();
            this.chkIssuer = new System.Windows.Forms.CheckBox();
            this.chkIssuer1 = new System.Windows.Forms.CheckBox();
            this.chkChangeInterval = new System.Windows.Forms.CheckBox();
            this.chkHedgeSymbol = new System.Windows.Forms.CheckBox();
            this.chkInvPriceLimit = new System.Windows.Forms.CheckBox();
            this.chkRobotID = new System.Windows.Forms.CheckBox();
            this.chkDivisionTol = new System.Windows.Forms.CheckBox();
            this.chkRate = new System.Windows.Forms.CheckBox();
            this.chkPartialMissLegQty = new System.Windows.Forms.CheckBox();
            this.chkSpreadCloseInterval = new System.Windows.Forms.CheckBox();
            this.chkMaxReplacement = new System.Windows.Forms.CheckBox();
            this.chkEndDate = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.cmbOrderType = new System.Windows.Forms.ComboBox();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.lblColumns = new System.Windows.Forms.Label();
            this.pnlStandardControl = new System.Windows.Forms.Panel();
            this.btnCopyColumn = new System.Windows.Forms.Button();
            this.btnExecuteQuickOrders = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnExecute = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnPaste = new System.Windows.Forms.Button();
            this.dtg = new System.Windows.Forms.DataGridView();
            this.colSymbol0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSymbol1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSide0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSide1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrderQty0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrderQty1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFinancialLim0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFinancialLim1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHedgeSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBookDepth0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBookDepth1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colJumpQty0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colJumpQty1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPriceLimit0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPriceLimit1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMaxSellPriceLimit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMinBuyPriceLimit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMinVolumeParticipation0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMinVolumeParticipation1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMaxVolumeParticipation0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMaxVolumeParticipation1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPartialQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMinQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMissLegQty0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMissLegQty1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCoefficient = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRevertTol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCoef2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colChangeInterval = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSpreadStopTrigger = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSpreadStopSend = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPriceInitOrderLossInc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrderLossInc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEntryTriggerPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEntrySendPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGainTriggerPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGainSendPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colReductionTriggerPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colReductionSendPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colReductionPerc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStopTriggerPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStopSendPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMaxShow0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastPriceMaxPercentVar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAskBidMaxPercentVar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCrossMethod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMaxTimeSpan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEndTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEndDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDivisionTol0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDivisionTol1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPartialMissLegQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSpreadCloseInterval = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMaxReplacement = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPartialQtys0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPartialQtys1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketMakerCoefBuy0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketMakerCoefBuy1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketMakerCoefSell0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketMakerCoefSell1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colClientAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colClientAccount2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOnBehalfOfTrader = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIssuer0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIssuer1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRobotID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBiOrderId0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBiOrderId1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUserText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUserMemo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tmSelectAll = new System.Windows.Forms.Timer(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlCheckBoxes = new System.Windows.Forms.Panel();
            this.lblRecentColumns = new System.Windows.Forms.Label();
            this.pnlPin = new System.Windows.Forms.Panel();
            this.btnRemovePattern = new System.Windows.Forms.Button();
            this.btnPinPattern = new System.Windows.Forms.Button();
            this.tlpOptions = new System.Windows.Forms.TableLayoutPanel();
            this.lblUserText = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblQtyRounding = new System.Windows.Forms.Label();
            this.cmbQtyRoundingType = new System.Windows.Forms.ComboBox();
            this.chkInvertSellPerc = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtPrice = new System.Windows.Forms.TextBox();
            this.cmbPriceType = new System.Windows.Forms.ComboBox();
            this.lblPrice = new System.Windows.Forms.Label();
            this.lblClientAccount = new System.Windows.Forms.Label();
            this.cmbClientAccount = new LorraLin.Interface.Core.CmbClientAccount();
            this.lblNumLegs = new System.Windows.Forms.Label();
            this.nudNumLegs = new System.Windows.Forms.NumericUpDown();
            this.lblQuantity = new System.Windows.Forms.Label();
            this.cmbUserText = new System.Windows.Forms.ComboBox();
            this.lblPriceDesc = new System.Windows.Forms.Label();
            this.lblPortfolioSource = new System.Windows.Forms.Label();
            this.cmbPortfolioSource = new System.Windows.Forms.ComboBox();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.svr = new LorraLin.Interface.Core.StrategyValueRequest();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.ctxGenerateStocks = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxGenerateIbovIndexStocks = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxGenerateIndexStocks = new System.Windows.Forms.ToolStripMenuItem();
            this.lblWarning = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.flpCheckBoxes.SuspendLayout();
            this.pnlStandardControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.pnlCheckBoxes.SuspendLayout();
            this.pnlPin.SuspendLayout();
            this.tlpOptions.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumLegs)).BeginInit();
            this.tlp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.ctxGenerateStocks.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpCheckBoxes
            // 
            resources.ApplyResources(this.flpCheckBoxes, "flpCheckBoxes");
            this.flpCheckBoxes.Controls.Add(this.chkSymbol0);
            this.flpCheckBoxes.Controls.Add(this.chkSide0);
            this.flpCheckBoxes.Controls.Add(this.chkOrderQty0);
            this.flpCheckBoxes.Controls.Add(this.chkFinancialLim0);
            this.flpCheckBoxes.Controls.Add(this.chkBookDepth0);
            this.flpCheckBoxes.Controls.Add(this.chkJumpQty0);
            this.flpCheckBoxes.Controls.Add(this.chkPartialQty);
            this.flpCheckBoxes.Controls.Add(this.chkMarketMCoefBuy);
            this.flpCheckBoxes.Controls.Add(this.chkMarketMCoefSell);
            this.flpCheckBoxes.Controls.Add(this.chkMinQty);
            this.flpCheckBoxes.Controls.Add(this.chkPriceLimit0);
            this.flpCheckBoxes.Controls.Add(this.chkMinVolumeParticipation0);
            this.flpCheckBoxes.Controls.Add(this.chkMaxVolumeParticipation0);
            this.flpCheckBoxes.Controls.Add(this.chkMissLegQty0);
            this.flpCheckBoxes.Controls.Add(this.chkCoefficient);
            this.flpCheckBoxes.Controls.Add(this.chkRevertTol);
            this.flpCheckBoxes.Controls.Add(this.chkCoef2);
            this.flpCheckBoxes.Controls.Add(this.chkPriceInitOrderLossInc);
            this.flpCheckBoxes.Controls.Add(this.chkOrderLossInc);
            this.flpCheckBoxes.Controls.Add(this.chkEntryTriggerPx);
            this.flpCheckBoxes.Controls.Add(this.chkEntrySendPx);
            this.flpCheckBoxes.Controls.Add(this.chkGainTriggerPx);
            this.flpCheckBoxes.Controls.Add(this.chkGainSendPx);
            this.flpCheckBoxes.Controls.Add(this.chkReductionTriggerPx);
            this.flpCheckBoxes.Controls.Add(this.chkReductionSendPx);
            this.flpCheckBoxes.Controls.Add(this.chkReductionPerc);
            this.flpCheckBoxes.Controls.Add(this.chkStopTriggerPx);
            this.flpCheckBoxes.Controls.Add(this.chkStopSendPx);
            this.flpCheckBoxes.Controls.Add(this.chkClientAccount);
            this.flpCheckBoxes.Controls.Add(this.chkClientAccount2);
            this.flpCheckBoxes.Controls.Add(this.chkMaxShow0);
            this.flpCheckBoxes.Controls.Add(this.chkBiOrderId0);
            this.flpCheckBoxes.Controls.Add(this.chkSpreadStopTrigger);
            this.flpCheckBoxes.Controls.Add(this.chkSpreadStopSend);
            this.flpCheckBoxes.Controls.Add(this.chkUserText);
            this.flpCheckBoxes.Controls.Add(this.chkUserMemo);
            this.flpCheckBoxes.Controls.Add(this.chkLastPriceMaxPercentVar);
            this.flpCheckBoxes.Controls.Add(this.chkAskBidMaxPercentVar);
            this.flpCheckBoxes.Controls.Add(this.chkOnBehalfOfTrader);
            this.flpCheckBoxes.Controls.Add(this.chkMaxTimeSpan);
            this.flpCheckBoxes.Controls.Add(this.chkCrossMethod);
            this.flpCheckBoxes.Controls.Add(this.chkStartTime);
            this.flpCheckBoxes.Controls.Add(this.chkEndTime);
            this.flpCheckBoxes.Controls.Add(this.chkEndDate);
            this.flpCheckBoxes.Controls.Add(this.chkIssuer);
            this.flpCheckBoxes.Controls.Add(this.chkIssuer1);
            this.flpCheckBoxes.Controls.Add(this.chkChangeInterval);
            this.flpCheckBoxes.Controls.Add(this.chkHedgeSymbol);
            this.flpCheckBoxes.Controls.Add(this.chkInvPriceLimit);
            this.flpCheckBoxes.Controls.Add(this.chkRobotID);
            this.flpCheckBoxes.Controls.Add(this.chkDivisionTol);
            this.flpCheckBoxes.Controls.Add(this.chkRate);
            this.flpCheckBoxes.Controls.Add(this.chkPartialMissLegQty);
            this.flpCheckBoxes.Controls.Add(this.chkSpreadCloseInterval);
            this.flpCheckBoxes.Controls.Add(this.chkMaxReplacement);
            this.errorProvider.SetIconAlignment(this.flpCheckBoxes, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpCheckBoxes.IconAlignment"))));
            this.flpCheckBoxes.Name = "flpCheckBoxes";
            // 
            // chkSymbol0
            // 
            resources.ApplyResources(this.chkSymbol0, "chkSymbol0");
            this.chkSymbol0.Checked = true;
            this.chkSymbol0.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider.SetIconAlignment(this.chkSymbol0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkSymbol0.IconAlignment"))));
            this.chkSymbol0.Name = "chkSymbol0";
            this.chkSymbol0.UseVisualStyleBackColor = true;
            this.chkSymbol0.CheckedChanged += new System.EventHandler(this.chkSymbol0_CheckedChanged);
            // 
            // chkSide0
            // 
            resources.ApplyResources(this.chkSide0, "chkSide0");
            this.chkSide0.Checked = true;
            this.chkSide0.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider.SetIconAlignment(this.chkSide0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkSide0.IconAlignment"))));
            this.chkSide0.Name = "chkSide0";
            this.chkSide0.UseVisualStyleBackColor = true;
            this.chkSide0.CheckedChanged += new System.EventHandler(this.chkSide_CheckedChanged);
            // 
            // chkOrderQty0
            // 
            resources.ApplyResources(this.chkOrderQty0, "chkOrderQty0");
            this.chkOrderQty0.Checked = true;
            this.chkOrderQty0.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider.SetIconAlignment(this.chkOrderQty0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkOrderQty0.IconAlignment"))));
            this.chkOrderQty0.Name = "chkOrderQty0";
            this.chkOrderQty0.UseVisualStyleBackColor = true;
            this.chkOrderQty0.CheckedChanged += new System.EventHandler(this.chkOrderQty_CheckedChanged);
            // 
            // chkFinancialLim0
            // 
            resources.ApplyResources(this.chkFinancialLim0, "chkFinancialLim0");
            this.errorProvider.SetIconAlignment(this.chkFinancialLim0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkFinancialLim0.IconAlignment"))));
            this.chkFinancialLim0.Name = "chkFinancialLim0";
            this.chkFinancialLim0.UseVisualStyleBackColor = true;
            this.chkFinancialLim0.CheckedChanged += new System.EventHandler(this.chkFinancialLim_CheckedChanged);
            // 
            // chkBookDepth0
            // 
            resources.ApplyResources(this.chkBookDepth0, "chkBookDepth0");
            this.errorProvider.SetIconAlignment(this.chkBookDepth0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkBookDepth0.IconAlignment"))));
            this.chkBookDepth0.Name = "chkBookDepth0";
            this.chkBookDepth0.UseVisualStyleBackColor = true;
            this.chkBookDepth0.CheckedChanged += new System.EventHandler(this.chkBookDepth_CheckedChanged);
            // 
            // chkJumpQty0
            // 
            resources.ApplyResources(this.chkJumpQty0, "chkJumpQty0");
            this.errorProvider.SetIconAlignment(this.chkJumpQty0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkJumpQty0.IconAlignment"))));
            this.chkJumpQty0.Name = "chkJumpQty0";
            this.chkJumpQty0.UseVisualStyleBackColor = true;
            this.chkJumpQty0.CheckedChanged += new System.EventHandler(this.chkJumpQty_CheckedChanged);
            // 
            // chkPartialQty
            // 
            resources.ApplyResources(this.chkPartialQty, "chkPartialQty");
            this.errorProvider.SetIconAlignment(this.chkPartialQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkPartialQty.IconAlignment"))));
            this.chkPartialQty.Name = "chkPartialQty";
            this.chkPartialQty.UseVisualStyleBackColor = true;
            this.chkPartialQty.CheckedChanged += new System.EventHandler(this.chkPartialQty_CheckedChanged);
            // 
            // chkMarketMCoefBuy
            // 
            resources.ApplyResources(this.chkMarketMCoefBuy, "chkMarketMCoefBuy");
            this.errorProvider.SetIconAlignment(this.chkMarketMCoefBuy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkMarketMCoefBuy.IconAlignment"))));
            this.chkMarketMCoefBuy.Name = "chkMarketMCoefBuy";
            this.chkMarketMCoefBuy.UseVisualStyleBackColor = true;
            this.chkMarketMCoefBuy.CheckedChanged += new System.EventHandler(this.chkMarketMCoefBuy_CheckedChanged);
            // 
            // chkMarketMCoefSell
            // 
            resources.ApplyResources(this.chkMarketMCoefSell, "chkMarketMCoefSell");
            this.errorProvider.SetIconAlignment(this.chkMarketMCoefSell, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkMarketMCoefSell.IconAlignment"))));
            this.chkMarketMCoefSell.Name = "chkMarketMCoefSell";
            this.chkMarketMCoefSell.UseVisualStyleBackColor = true;
            this.chkMarketMCoefSell.CheckedChanged += new System.EventHandler(this.chkMarketMCoefSell_CheckedChanged);
            // 
            // chkMinQty
            // 
            resources.ApplyResources(this.chkMinQty, "chkMinQty");
            this.errorProvider.SetIconAlignment(this.chkMinQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkMinQty.IconAlignment"))));
            this.chkMinQty.Name = "chkMinQty";
            this.chkMinQty.UseVisualStyleBackColor = true;
            this.chkMinQty.CheckedChanged += new System.EventHandler(this.chkMinQty_CheckedChanged);
            // 
            // chkPriceLimit0
            // 
            resources.ApplyResources(this.chkPriceLimit0, "chkPriceLimit0");
            this.errorProvider.SetIconAlignment(this.chkPriceLimit0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkPriceLimit0.IconAlignment"))));
            this.chkPriceLimit0.Name = "chkPriceLimit0";
            this.chkPriceLimit0.UseVisualStyleBackColor = true;
            this.chkPriceLimit0.CheckedChanged += new System.EventHandler(this.chkPriceLimit_CheckedChanged);
            // 
            // chkMinVolumeParticipation0
            // 
            resources.ApplyResources(this.chkMinVolumeParticipation0, "chkMinVolumeParticipation0");
            this.errorProvider.SetIconAlignment(this.chkMinVolumeParticipation0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkMinVolumeParticipation0.IconAlignment"))));
            this.chkMinVolumeParticipation0.Name = "chkMinVolumeParticipation0";
            this.chkMinVolumeParticipation0.UseVisualStyleBackColor = true;
            this.chkMinVolumeParticipation0.CheckedChanged += new System.EventHandler(this.chkMinVolumeParticipation_CheckedChanged);
            // 
            // chkMaxVolumeParticipation0
            // 
            resources.ApplyResources(this.chkMaxVolumeParticipation0, "chkMaxVolumeParticipation0");
            this.errorProvider.SetIconAlignment(this.chkMaxVolumeParticipation0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkMaxVolumeParticipation0.IconAlignment"))));
            this.chkMaxVolumeParticipation0.Name = "chkMaxVolumeParticipation0";
            this.chkMaxVolumeParticipation0.UseVisualStyleBackColor = true;
            this.chkMaxVolumeParticipation0.CheckedChanged += new System.EventHandler(this.chkMaxVolumeParticipation_CheckedChanged);
            // 
            // chkMissLegQty0
            // 
            resources.ApplyResources(this.chkMissLegQty0, "chkMissLegQty0");
            this.errorProvider.SetIconAlignment(this.chkMissLegQty0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkMissLegQty0.IconAlignment"))));
            this.chkMissLegQty0.Name = "chkMissLegQty0";
            this.chkMissLegQty0.UseVisualStyleBackColor = true;
            this.chkMissLegQty0.CheckedChanged += new System.EventHandler(this.chkMissLegQty_CheckedChanged);
            // 
            // chkCoefficient
            // 
            resources.ApplyResources(this.chkCoefficient, "chkCoefficient");
            this.errorProvider.SetIconAlignment(this.chkCoefficient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkCoefficient.IconAlignment"))));
            this.chkCoefficient.Name = "chkCoefficient";
            this.chkCoefficient.UseVisualStyleBackColor = true;
            this.chkCoefficient.CheckedChanged += new System.EventHandler(this.chkCoefficient_CheckedChanged);
            // 
            // chkRevertTol
            // 
            resources.ApplyResources(this.chkRevertTol, "chkRevertTol");
            this.chkRevertTol.ChangedByUser = false;
            this.errorProvider.SetIconAlignment(this.chkRevertTol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkRevertTol.IconAlignment"))));
            this.chkRevertTol.Name = "chkRevertTol";
            this.chkRevertTol.UseVisualStyleBackColor = true;
            this.chkRevertTol.CheckedChanged += new System.EventHandler(this.chkRevertTol_CheckedChanged);
            this.chkRevertTol.Click += new System.EventHandler(this.chkRevertTol_Click);
            // 
            // chkCoef2
            // 
            resources.ApplyResources(this.chkCoef2, "chkCoef2");
            this.errorProvider.SetIconAlignment(this.chkCoef2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkCoef2.IconAlignment"))));
            this.chkCoef2.Name = "chkCoef2";
            this.chkCoef2.UseVisualStyleBackColor = true;
            this.chkCoef2.CheckedChanged += new System.EventHandler(this.chkCoef2_CheckedChanged);
            // 
            // chkPriceInitOrderLossInc
            // 
            resources.ApplyResources(this.chkPriceInitOrderLossInc, "chkPriceInitOrderLossInc");
            this.errorProvider.SetIconAlignment(this.chkPriceInitOrderLossInc, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkPriceInitOrderLossInc.IconAlignment"))));
            this.chkPriceInitOrderLossInc.Name = "chkPriceInitOrderLossInc";
            this.chkPriceInitOrderLossInc.UseVisualStyleBackColor = true;
            this.chkPriceInitOrderLossInc.CheckedChanged += new System.EventHandler(this.chkPriceInitOrderLossInc_CheckedChanged);
            // 
            // chkOrderLossInc
            // 
            resources.ApplyResources(this.chkOrderLossInc, "chkOrderLossInc");
            this.errorProvider.SetIconAlignment(this.chkOrderLossInc, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkOrderLossInc.IconAlignment"))));
            this.chkOrderLossInc.Name = "chkOrderLossInc";
            this.chkOrderLossInc.UseVisualStyleBackColor = true;
            this.chkOrderLossInc.CheckedChanged += new System.EventHandler(this.chkOrderLossInc_CheckedChanged);
            // 
            // chkEntryTriggerPx
            // 
            resources.ApplyResources(this.chkEntryTriggerPx, "chkEntryTriggerPx");
            this.chkEntryTriggerPx.ChangedByUser = false;
            this.errorProvider.SetIconAlignment(this.chkEntryTriggerPx, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkEntryTriggerPx.IconAlignment"))));
            this.chkEntryTriggerPx.Name = "chkEntryTriggerPx";
            this.chkEntryTriggerPx.UseVisualStyleBackColor = true;
            this.chkEntryTriggerPx.CheckedChanged += new System.EventHandler(this.chkEntryTriggerPx_CheckedChanged);
            // 
            // chkEntrySendPx
            // 
            resources.ApplyResources(this.chkEntrySendPx, "chkEntrySendPx");
            this.chkEntrySendPx.ChangedByUser = false;
            this.errorProvider.SetIconAlignment(this.chkEntrySendPx, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkEntrySendPx.IconAlignment"))));
            this.chkEntrySendPx.Name = "chkEntrySendPx";
            this.chkEntrySendPx.UseVisualStyleBackColor = true;
            this.chkEntrySendPx.CheckedChanged += new System.EventHandler(this.chkEntrySendPx_CheckedChanged);
            // 
            // chkGainTriggerPx
            // 
            resources.ApplyResources(this.chkGainTriggerPx, "chkGainTriggerPx");
            this.chkGainTriggerPx.ChangedByUser = false;
            this.errorProvider.SetIconAlignment(this.chkGainTriggerPx, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkGainTriggerPx.IconAlignment"))));
            this.chkGainTriggerPx.Name = "chkGainTriggerPx";
            this.chkGainTriggerPx.UseVisualStyleBackColor = true;
            this.chkGainTriggerPx.CheckedChanged += new System.EventHandler(this.chkGainTriggerPx_CheckedChanged);
            // 
            // chkGainSendPx
            // 
            resources.ApplyResources(this.chkGainSendPx, "chkGainSendPx");
            this.chkGainSendPx.ChangedByUser = false;
            this.errorProvider.SetIconAlignment(this.chkGainSendPx, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkGainSendPx.IconAlignment"))));
            this.chkGainSendPx.Name = "chkGainSendPx";
            this.chkGainSendPx.UseVisualStyleBackColor = true;
            this.chkGainSendPx.CheckedChanged += new System.EventHandler(this.chkGainSendPx_CheckedChanged);
            // 
            // chkReductionTriggerPx
            // 
            resources.ApplyResources(this.chkReductionTriggerPx, "chkReductionTriggerPx");
            this.chkReductionTriggerPx.ChangedByUser = false;
            this.errorProvider.SetIconAlignment(this.chkReductionTriggerPx, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkReductionTriggerPx.IconAlignment"))));
            this.chkReductionTriggerPx.Name = "chkReductionTriggerPx";
            this.chkReductionTriggerPx.UseVisualStyleBackColor = true;
            this.chkReductionTriggerPx.CheckedChanged += new System.EventHandler(this.chkReductionTriggerPx_CheckedChanged);
            // 
            // chkReductionSendPx
            // 
            resources.ApplyResources(this.chkReductionSendPx, "chkReductionSendPx");
            this.errorProvider.SetIconAlignment(this.chkReductionSendPx, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkReductionSendPx.IconAlignment"))));
            this.chkReductionSendPx.Name = "chkReductionSendPx";
            this.chkReductionSendPx.UseVisualStyleBackColor = true;
            this.chkReductionSendPx.CheckedChanged += new System.EventHandler(this.chkReductionSendPx_CheckedChanged);
            // 
            // chkReductionPerc
            // 
            resources.ApplyResources(this.chkReductionPerc, "chkReductionPerc");
            this.chkReductionPerc.ChangedByUser = false;
            this.errorProvider.SetIconAlignment(this.chkReductionPerc, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkReductionPerc.IconAlignment"))));
            this.chkReductionPerc.Name = "chkReductionPerc";
            this.chkReductionPerc.UseVisualStyleBackColor = true;
            this.chkReductionPerc.CheckedChanged += new System.EventHandler(this.chkReductionPerc_CheckedChanged);
            // 
            // chkStopTriggerPx
            // 
            resources.ApplyResources(this.chkStopTriggerPx, "chkStopTriggerPx");
            this.errorProvider.SetIconAlignment(this.chkStopTriggerPx, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkStopTriggerPx.IconAlignment"))));
            this.chkStopTriggerPx.Name = "chkStopTriggerPx";
            this.chkStopTriggerPx.UseVisualStyleBackColor = true;
            this.chkStopTriggerPx.CheckedChanged += new System.EventHandler(this.chkStopTriggerPx_CheckedChanged);
            // 
            // chkStopSendPx
            // 
            resources.ApplyResources(this.chkStopSendPx, "chkStopSendPx");
            this.errorProvider.SetIconAlignment(this.chkStopSendPx, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkStopSendPx.IconAlignment"))));
            this.chkStopSendPx.Name = "chkStopSendPx";
            this.chkStopSendPx.UseVisualStyleBackColor = true;
            this.chkStopSendPx.CheckedChanged += new System.EventHandler(this.chkStopSendPx_CheckedChanged);
            // 
            // chkClientAccount
            // 
            resources.ApplyResources(this.chkClientAccount, "chkClientAccount");
            this.errorProvider.SetIconAlignment(this.chkClientAccount, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkClientAccount.IconAlignment"))));
            this.chkClientAccount.Name = "chkClientAccount";
            this.chkClientAccount.UseVisualStyleBackColor = true;
            this.chkClientAccount.CheckedChanged += new System.EventHandler(this.chkClientAccount_CheckedChanged);
            // 
            // chkClientAccount2
            // 
            resources.ApplyResources(this.chkClientAccount2, "chkClientAccount2");
            this.errorProvider.SetIconAlignment(this.chkClientAccount2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkClientAccount2.IconAlignment"))));
            this.chkClientAccount2.Name = "chkClientAccount2";
            this.chkClientAccount2.UseVisualStyleBackColor = true;
            this.chkClientAccount2.CheckedChanged += new System.EventHandler(this.chkClientAccount2_CheckedChanged);
            // 
            // chkMaxShow0
            // 
            resources.ApplyResources(this.chkMaxShow0, "chkMaxShow0");
            this.errorProvider.SetIconAlignment(this.chkMaxShow0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkMaxShow0.IconAlignment"))));
            this.chkMaxShow0.Name = "chkMaxShow0";
            this.chkMaxShow0.UseVisualStyleBackColor = true;
            this.chkMaxShow0.CheckedChanged += new System.EventHandler(this.chkMaxShow_CheckedChanged);
            // 
            // chkBiOrderId0
            // 
            resources.ApplyResources(this.chkBiOrderId0, "chkBiOrderId0");
            this.errorProvider.SetIconAlignment(this.chkBiOrderId0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkBiOrderId0.IconAlignment"))));
            this.chkBiOrderId0.Name = "chkBiOrderId0";
            this.chkBiOrderId0.UseVisualStyleBackColor = true;
            this.chkBiOrderId0.CheckedChanged += new System.EventHandler(this.chkBiOrderId_CheckedChanged);
            // 
            // chkSpreadStopTrigger
            // 
            resources.ApplyResources(this.chkSpreadStopTrigger, "chkSpreadStopTrigger");
            this.errorProvider.SetIconAlignment(this.chkSpreadStopTrigger, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkSpreadStopTrigger.IconAlignment"))));
            this.chkSpreadStopTrigger.Name = "chkSpreadStopTrigger";
            this.chkSpreadStopTrigger.UseVisualStyleBackColor = true;
            this.chkSpreadStopTrigger.CheckedChanged += new System.EventHandler(this.chkSpreadStopTrigger_CheckedChanged);
            // 
            // chkSpreadStopSend
            // 
            resources.ApplyResources(this.chkSpreadStopSend, "chkSpreadStopSend");
            this.errorProvider.SetIconAlignment(this.chkSpreadStopSend, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkSpreadStopSend.IconAlignment"))));
            this.chkSpreadStopSend.Name = "chkSpreadStopSend";
            this.chkSpreadStopSend.UseVisualStyleBackColor = true;
            this.chkSpreadStopSend.CheckedChanged += new System.EventHandler(this.chkSpreadStopSend_CheckedChanged);
            // 
            // chkUserText
            // 
            resources.ApplyResources(this.chkUserText, "chkUserText");
            this.errorProvider.SetIconAlignment(this.chkUserText, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkUserText.IconAlignment"))));
            this.chkUserText.Name = "chkUserText";
            this.chkUserText.UseVisualStyleBackColor = true;
            this.chkUserText.CheckedChanged += new System.EventHandler(this.chkUserText_CheckedChanged);
            // 
            // chkUserMemo
            // 
            resources.ApplyResources(this.chkUserMemo, "chkUserMemo");
            this.errorProvider.SetIconAlignment(this.chkUserMemo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkUserMemo.IconAlignment"))));
            this.chkUserMemo.Name = "chkUserMemo";
            this.chkUserMemo.UseVisualStyleBackColor = true;
            this.chkUserMemo.CheckedChanged += new System.EventHandler(this.chkUserMemo_CheckedChanged);
            // 
            // chkLastPriceMaxPercentVar
            // 
            resources.ApplyResources(this.chkLastPriceMaxPercentVar, "chkLastPriceMaxPercentVar");
            this.errorProvider.SetIconAlignment(this.chkLastPriceMaxPercentVar, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkLastPriceMaxPercentVar.IconAlignment"))));
            this.chkLastPriceMaxPercentVar.Name = "chkLastPriceMaxPercentVar";
            this.chkLastPriceMaxPercentVar.UseVisualStyleBackColor = true;
            this.chkLastPriceMaxPercentVar.CheckedChanged += new System.EventHandler(this.chkLastPriceMaxPercentVar_CheckedChanged);
            // 
            // chkAskBidMaxPercentVar
            // 
            resources.ApplyResources(this.chkAskBidMaxPercentVar, "chkAskBidMaxPercentVar");
            this.errorProvider.SetIconAlignment(this.chkAskBidMaxPercentVar, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkAskBidMaxPercentVar.IconAlignment"))));
            this.chkAskBidMaxPercentVar.Name = "chkAskBidMaxPercentVar";
            this.chkAskBidMaxPercentVar.UseVisualStyleBackColor = true;
            this.chkAskBidMaxPercentVar.CheckedChanged += new System.EventHandler(this.chkAskBidMaxPercentVar_CheckedChanged);
            // 
            // chkOnBehalfOfTrader
            // 
            resources.ApplyResources(this.chkOnBehalfOfTrader, "chkOnBehalfOfTrader");
            this.errorProvider.SetIconAlignment(this.chkOnBehalfOfTrader, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkOnBehalfOfTrader.IconAlignment"))));
            this.chkOnBehalfOfTrader.Name = "chkOnBehalfOfTrader";
            this.chkOnBehalfOfTrader.UseVisualStyleBackColor = true;
            this.chkOnBehalfOfTrader.CheckedChanged += new System.EventHandler(this.chkOnBehalfOfTrader_CheckedChanged);
            // 
            // chkMaxTimeSpan
            // 
            resources.ApplyResources(this.chkMaxTimeSpan, "chkMaxTimeSpan");
            this.errorProvider.SetIconAlignment(this.chkMaxTimeSpan, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkMaxTimeSpan.IconAlignment"))));
            this.chkMaxTimeSpan.Name = "chkMaxTimeSpan";
            this.chkMaxTimeSpan.UseVisualStyleBackColor = true;
            this.chkMaxTimeSpan.CheckedChanged += new System.EventHandler(this.chkMaxTimeSpan_CheckedChanged);
            // 
            // chkCrossMethod
            // 
            resources.ApplyResources(this.chkCrossMethod, "chkCrossMethod");
            this.chkCrossMethod.Name = "chkCrossMethod";
            this.chkCrossMethod.UseVisualStyleBackColor = true;
            this.chkCrossMethod.CheckedChanged += new System.EventHandler(this.chkCrossMethod_CheckedChanged);
            // 
            // chkStartTime
            // 
            resources.ApplyResources(this.chkStartTime, "chkStartTime");
            this.chkStartTime.Name = "chkStartTime";
            this.chkStartTime.UseVisualStyleBackColor = true;
            this.chkStartTime.CheckedChanged += new System.EventHandler(this.chkStartTime_CheckedChanged);
            // 
            // chkEndTime
            // 
            resources.ApplyResources(this.chkEndTime, "chkEndTime");
            this.chkEndTime.Name = "chkEndTime";
            this.chkEndTime.UseVisualStyleBackColor = true;
            this.chkEndTime.CheckedChanged += new System.EventHandler(this.chkEndTime_CheckedChanged);
            // 
            // chkIssuer
            // 
            resources.ApplyResources(this.chkIssuer, "chkIssuer");
            this.errorProvider.SetIconAlignment(this.chkIssuer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkIssuer.IconAlignment"))));
            this.chkIssuer.Name = "chkIssuer";
            this.chkIssuer.UseVisualStyleBackColor = true;
            this.chkIssuer.CheckedChanged += new System.EventHandler(this.chkIssuer0_CheckedChanged);
            // 
            // chkIssuer1
            // 
            resources.ApplyResources(this.chkIssuer1, "chkIssuer1");
            this.errorProvider.SetIconAlignment(this.chkIssuer1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkIssuer1.IconAlignment"))));
            this.chkIssuer1.Name = "chkIssuer1";
            this.chkIssuer1.UseVisualStyleBackColor = true;
            this.chkIssuer1.CheckedChanged += new System.EventHandler(this.chkIssuer1_CheckedChanged);
            // 
            // chkChangeInterval
            // 
            resources.ApplyResources(this.chkChangeInterval, "chkChangeInterval");
            this.errorProvider.SetIconAlignment(this.chkChangeInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkChangeInterval.IconAlignment"))));
            this.chkChangeInterval.Name = "chkChangeInterval";
            this.chkChangeInterval.UseVisualStyleBackColor = true;
            this.chkChangeInterval.CheckedChanged += new System.EventHandler(this.chkChangeInterval_CheckedChanged);
            // 
            // chkHedgeSymbol
            // 
            resources.ApplyResources(this.chkHedgeSymbol, "chkHedgeSymbol");
            this.errorProvider.SetIconAlignment(this.chkHedgeSymbol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkHedgeSymbol.IconAlignment"))));
            this.chkHedgeSymbol.Name = "chkHedgeSymbol";
            this.chkHedgeSymbol.UseVisualStyleBackColor = true;
            this.chkHedgeSymbol.CheckedChanged += new System.EventHandler(this.chkHedgeSymbol_CheckedChanged);
            // 
            // chkInvPriceLimit
            // 
            resources.ApplyResources(this.chkInvPriceLimit, "chkInvPriceLimit");
            this.errorProvider.SetIconAlignment(this.chkInvPriceLimit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkInvPriceLimit.IconAlignment"))));
            this.chkInvPriceLimit.Name = "chkInvPriceLimit";
            this.chkInvPriceLimit.UseVisualStyleBackColor = true;
            this.chkInvPriceLimit.CheckedChanged += new System.EventHandler(this.chkInvPxLimit_CheckedChanged);
            // 
            // chkRobotID
            // 
            resources.ApplyResources(this.chkRobotID, "chkRobotID");
            this.errorProvider.SetIconAlignment(this.chkRobotID, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkRobotID.IconAlignment"))));
            this.chkRobotID.Name = "chkRobotID";
            this.chkRobotID.UseVisualStyleBackColor = true;
            this.chkRobotID.CheckedChanged += new System.EventHandler(this.chkRobotID_CheckedChanged);
            // 
            // chkDivisionTol
            // 
            resources.ApplyResources(this.chkDivisionTol, "chkDivisionTol");
            this.errorProvider.SetIconAlignment(this.chkDivisionTol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkDivisionTol.IconAlignment"))));
            this.chkDivisionTol.Name = "chkDivisionTol";
            this.chkDivisionTol.UseVisualStyleBackColor = true;
            this.chkDivisionTol.CheckedChanged += new System.EventHandler(this.chkDivisionTol_CheckedChanged);
            // 
            // chkRate
            // 
            resources.ApplyResources(this.chkRate, "chkRate");
            this.errorProvider.SetIconAlignment(this.chkRate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkRate.IconAlignment"))));
            this.chkRate.Name = "chkRate";
            this.chkRate.UseVisualStyleBackColor = true;
            this.chkRate.CheckedChanged += new System.EventHandler(this.chkRate_CheckedChanged);
            // 
            // chkPartialMissLegQty
            // 
            resources.ApplyResources(this.chkPartialMissLegQty, "chkPartialMissLegQty");
            this.errorProvider.SetIconAlignment(this.chkPartialMissLegQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkPartialMissLegQty.IconAlignment"))));
            this.chkPartialMissLegQty.Name = "chkPartialMissLegQty";
            this.chkPartialMissLegQty.UseVisualStyleBackColor = true;
            this.chkPartialMissLegQty.CheckedChanged += new System.EventHandler(this.chkPartialMissLegQty_CheckedChanged);
            // 
            // chkSpreadCloseInterval
            // 
            resources.ApplyResources(this.chkSpreadCloseInterval, "chkSpreadCloseInterval");
            this.errorProvider.SetIconAlignment(this.chkSpreadCloseInterval, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkSpreadCloseInterval.IconAlignment"))));
            this.chkSpreadCloseInterval.Name = "chkSpreadCloseInterval";
            this.chkSpreadCloseInterval.UseVisualStyleBackColor = true;
            this.chkSpreadCloseInterval.CheckedChanged += new System.EventHandler(this.chkSpreadCloseInterval_CheckedChanged);
            // 
            // chkMaxReplacement
            // 
            resources.ApplyResources(this.chkMaxReplacement, "chkMaxReplacement");
            this.errorProvider.SetIconAlignment(this.chkMaxReplacement, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkMaxReplacement.IconAlignment"))));
            this.chkMaxReplacement.Name = "chkMaxReplacement";
            this.chkMaxReplacement.UseVisualStyleBackColor = true;
            this.chkMaxReplacement.CheckedChanged += new System.EventHandler(this.chkMaxReplacement_CheckedChanged);
            // 
            // chkEndDate
            // 
            resources.ApplyResources(this.chkEndDate, "chkEndDate");
            this.chkEndDate.Name = "chkEndDate";
            this.chkEndDate.UseVisualStyleBackColor = true;
            this.chkEndDate.CheckedChanged += new System.EventHandler(this.chkEndDate_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.errorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
            this.label2.Name = "label2";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.errorProvider.SetIconAlignment(this.label20, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label20.IconAlignment"))));
            this.label20.Name = "label20";
            // 
            // cmbOrderType
            // 
            resources.ApplyResources(this.cmbOrderType, "cmbOrderType");
            this.cmbOrderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOrderType.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbOrderType, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbOrderType.IconAlignment"))));
            this.cmbOrderType.Name = "cmbOrderType";
            this.cmbOrderType.DropDown += new System.EventHandler(this.cmbOrderType_DropDown);
            this.cmbOrderType.SelectedIndexChanged += new System.EventHandler(this.cmbOrderType_SelectedIndexChanged);
            // 
            // cmbLanguage
            // 
            resources.ApplyResources(this.cmbLanguage, "cmbLanguage");
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbLanguage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbLanguage.IconAlignment"))));
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
            // 
            // lblColumns
            // 
            resources.ApplyResources(this.lblColumns, "lblColumns");
            this.errorProvider.SetIconAlignment(this.lblColumns, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblColumns.IconAlignment"))));
            this.lblColumns.Name = "lblColumns";
            // 
            // pnlStandardControl
            // 
            resources.ApplyResources(this.pnlStandardControl, "pnlStandardControl");
            this.pnlStandardControl.Controls.Add(this.btnCopyColumn);
            this.pnlStandardControl.Controls.Add(this.btnExecuteQuickOrders);
            this.pnlStandardControl.Controls.Add(this.btnRemove);
            this.pnlStandardControl.Controls.Add(this.btnExecute);
            this.pnlStandardControl.Controls.Add(this.btnOpen);
            this.pnlStandardControl.Controls.Add(this.btnSelectAll);
            this.pnlStandardControl.Controls.Add(this.btnPaste);
            this.errorProvider.SetIconAlignment(this.pnlStandardControl, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlStandardControl.IconAlignment"))));
            this.pnlStandardControl.Name = "pnlStandardControl";
            // 
            // btnCopyColumn
            // 
            resources.ApplyResources(this.btnCopyColumn, "btnCopyColumn");
            this.errorProvider.SetIconAlignment(this.btnCopyColumn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnCopyColumn.IconAlignment"))));
            this.btnCopyColumn.Image = global::LorraLin.Interface.Core.Properties.Resources.copy;
            this.btnCopyColumn.Name = "btnCopyColumn";
            this.btnCopyColumn.UseVisualStyleBackColor = true;
            this.btnCopyColumn.Click += new System.EventHandler(this.btnCopyColumn_Click);
            // 
            // btnExecuteQuickOrders
            // 
            resources.ApplyResources(this.btnExecuteQuickOrders, "btnExecuteQuickOrders");
            this.errorProvider.SetIconAlignment(this.btnExecuteQuickOrders, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnExecuteQuickOrders.IconAlignment"))));
            this.btnExecuteQuickOrders.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnExecuteQuickOrders.Name = "btnExecuteQuickOrders";
            this.btnExecuteQuickOrders.UseVisualStyleBackColor = true;
            this.btnExecuteQuickOrders.Click += new System.EventHandler(this.btnExecuteQuickOrders_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.errorProvider.SetIconAlignment(this.btnRemove, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnRemove.IconAlignment"))));
            this.btnRemove.Image = global::LorraLin.Interface.Core.Properties.Resources.close;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnExecute
            // 
            resources.ApplyResources(this.btnExecute, "btnExecute");
            this.errorProvider.SetIconAlignment(this.btnExecute, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnExecute.IconAlignment"))));
            this.btnExecute.Image = global::LorraLin.Interface.Core.Properties.Resources.play_button;
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // btnOpen
            // 
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.errorProvider.SetIconAlignment(this.btnOpen, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnOpen.IconAlignment"))));
            this.btnOpen.Image = global::LorraLin.Interface.Core.Properties.Resources.open_small;
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.errorProvider.SetIconAlignment(this.btnSelectAll, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnSelectAll.IconAlignment"))));
            this.btnSelectAll.Image = global::LorraLin.Interface.Core.Properties.Resources.select_all;
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnPaste
            // 
            resources.ApplyResources(this.btnPaste, "btnPaste");
            this.errorProvider.SetIconAlignment(this.btnPaste, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnPaste.IconAlignment"))));
            this.btnPaste.Image = global::LorraLin.Interface.Core.Properties.Resources.button_paste;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // dtg
            // 
            this.dtg.AllowUserToAddRows = false;
            this.dtg.AllowUserToDeleteRows = false;
            this.dtg.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtg.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSymbol0,
            this.colSymbol1,
            this.colSide0,
            this.colSide1,
            this.colOrderQty0,
            this.colOrderQty1,
            this.colFinancialLim0,
            this.colFinancialLim1,
            this.colHedgeSymbol,
            this.colBookDepth0,
            this.colBookDepth1,
            this.colJumpQty0,
            this.colJumpQty1,
            this.colPriceLimit0,
            this.colPriceLimit1,
            this.colMaxSellPriceLimit,
            this.colMinBuyPriceLimit,
            this.colMinVolumeParticipation0,
            this.colMinVolumeParticipation1,
            this.colMaxVolumeParticipation0,
            this.colMaxVolumeParticipation1,
            this.colPartialQty,
            this.colMinQty,
            this.colMissLegQty0,
            this.colMissLegQty1,
            this.colCoefficient,
            this.colRevertTol,
            this.colCoef2,
            this.colChangeInterval,
            this.colSpreadStopTrigger,
            this.colSpreadStopSend,
            this.colPriceInitOrderLossInc,
            this.colOrderLossInc,
            this.colEntryTriggerPx,
            this.colEntrySendPx,
            this.colGainTriggerPx,
            this.colGainSendPx,
            this.colReductionTriggerPx,
            this.colReductionSendPx,
            this.colReductionPerc,
            this.colStopTriggerPx,
            this.colStopSendPx,
            this.colMaxShow0,
            this.colLastPriceMaxPercentVar,
            this.colAskBidMaxPercentVar,
            this.colCrossMethod,
            this.colMaxTimeSpan,
            this.colStartTime,
            this.colEndTime,
            this.colEndDate,
            this.colDivisionTol0,
            this.colDivisionTol1,
            this.colRate,
            this.colPartialMissLegQty,
            this.colSpreadCloseInterval,
            this.colMaxReplacement,
            this.colPartialQtys0,
            this.colPartialQtys1,
            this.colMarketMakerCoefBuy0,
            this.colMarketMakerCoefBuy1,
            this.colMarketMakerCoefSell0,
            this.colMarketMakerCoefSell1,
            this.colClientAccount,
            this.colClientAccount2,
            this.colOnBehalfOfTrader,
            this.colIssuer0,
            this.colIssuer1,
            this.colRobotID,
            this.colBiOrderId0,
            this.colBiOrderId1,
            this.colUserText,
            this.colUserMemo});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtg.DefaultCellStyle = dataGridViewCellStyle2;
            this.errorProvider.SetIconAlignment(this.dtg, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtg.IconAlignment"))));
            this.dtg.Name = "dtg";
            this.dtg.RowHeadersVisible = false;
            this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
            this.dtg.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dtg_CellParsing);
            this.dtg.ColumnStateChanged += new System.Windows.Forms.DataGridViewColumnStateChangedEventHandler(this.dtg_ColumnStateChanged);
            this.dtg.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dtg_DataBindingComplete);
            this.dtg.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtg_DataError);
            this.dtg.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dtg_EditingControlShowing);
            this.dtg.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dtg_RowsAdded);
            this.dtg.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtg_KeyDown);
            // 
            // colSymbol0
            // 
            this.colSymbol0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSymbol0.DataPropertyName = "Symbol0";
            resources.ApplyResources(this.colSymbol0, "colSymbol0");
            this.colSymbol0.Name = "colSymbol0";
            // 
            // colSymbol1
            // 
            this.colSymbol1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSymbol1.DataPropertyName = "Symbol1";
            resources.ApplyResources(this.colSymbol1, "colSymbol1");
            this.colSymbol1.Name = "colSymbol1";
            // 
            // colSide0
            // 
            this.colSide0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colSide0.DataPropertyName = "Side0";
            this.colSide0.FillWeight = 40F;
            resources.ApplyResources(this.colSide0, "colSide0");
            this.colSide0.Name = "colSide0";
            this.colSide0.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colSide1
            // 
            this.colSide1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colSide1.DataPropertyName = "Side1";
            this.colSide1.FillWeight = 40F;
            resources.ApplyResources(this.colSide1, "colSide1");
            this.colSide1.Name = "colSide1";
            // 
            // colOrderQty0
            // 
            this.colOrderQty0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colOrderQty0.DataPropertyName = "OrderQty0";
            dataGridViewCellStyle3.Format = "N0";
            this.colOrderQty0.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.colOrderQty0, "colOrderQty0");
            this.colOrderQty0.Name = "colOrderQty0";
            // 
            // colOrderQty1
            // 
            this.colOrderQty1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colOrderQty1.DataPropertyName = "OrderQty1";
            dataGridViewCellStyle4.Format = "N0";
            this.colOrderQty1.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.colOrderQty1, "colOrderQty1");
            this.colOrderQty1.Name = "colOrderQty1";
            // 
            // colFinancialLim0
            // 
            this.colFinancialLim0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colFinancialLim0.DataPropertyName = "FinancialLim0";
            resources.ApplyResources(this.colFinancialLim0, "colFinancialLim0");
            this.colFinancialLim0.Name = "colFinancialLim0";
            // 
            // colFinancialLim1
            // 
            this.colFinancialLim1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colFinancialLim1.DataPropertyName = "FinancialLim1";
            resources.ApplyResources(this.colFinancialLim1, "colFinancialLim1");
            this.colFinancialLim1.Name = "colFinancialLim1";
            // 
            // colHedgeSymbol
            // 
            this.colHedgeSymbol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colHedgeSymbol.DataPropertyName = "HedgeSymbol";
            resources.ApplyResources(this.colHedgeSymbol, "colHedgeSymbol");
            this.colHedgeSymbol.Name = "colHedgeSymbol";
            // 
            // colBookDepth0
            // 
            this.colBookDepth0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colBookDepth0.DataPropertyName = "BookDepth0";
            this.colBookDepth0.FillWeight = 40F;
            resources.ApplyResources(this.colBookDepth0, "colBookDepth0");
            this.colBookDepth0.Name = "colBookDepth0";
            // 
            // colBookDepth1
            // 
            this.colBookDepth1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colBookDepth1.DataPropertyName = "BookDepth1";
            this.colBookDepth1.FillWeight = 40F;
            resources.ApplyResources(this.colBookDepth1, "colBookDepth1");
            this.colBookDepth1.Name = "colBookDepth1";
            // 
            // colJumpQty0
            // 
            this.colJumpQty0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colJumpQty0.DataPropertyName = "JumpQty0";
            resources.ApplyResources(this.colJumpQty0, "colJumpQty0");
            this.colJumpQty0.Name = "colJumpQty0";
            // 
            // colJumpQty1
            // 
            this.colJumpQty1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colJumpQty1.DataPropertyName = "JumpQty1";
            resources.ApplyResources(this.colJumpQty1, "colJumpQty1");
            this.colJumpQty1.Name = "colJumpQty1";
            // 
            // colPriceLimit0
            // 
            this.colPriceLimit0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colPriceLimit0.DataPropertyName = "PriceLimit0";
            resources.ApplyResources(this.colPriceLimit0, "colPriceLimit0");
            this.colPriceLimit0.Name = "colPriceLimit0";
            // 
            // colPriceLimit1
            // 
            this.colPriceLimit1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colPriceLimit1.DataPropertyName = "PriceLimit1";
            resources.ApplyResources(this.colPriceLimit1, "colPriceLimit1");
            this.colPriceLimit1.Name = "colPriceLimit1";
            // 
            // colMaxSellPriceLimit
            // 
            this.colMaxSellPriceLimit.DataPropertyName = "InvPriceLimit0";
            resources.ApplyResources(this.colMaxSellPriceLimit, "colMaxSellPriceLimit");
            this.colMaxSellPriceLimit.Name = "colMaxSellPriceLimit";
            // 
            // colMinBuyPriceLimit
            // 
            this.colMinBuyPriceLimit.DataPropertyName = "InvPriceLimit1";
            resources.ApplyResources(this.colMinBuyPriceLimit, "colMinBuyPriceLimit");
            this.colMinBuyPriceLimit.Name = "colMinBuyPriceLimit";
            // 
            // colMinVolumeParticipation0
            // 
            this.colMinVolumeParticipation0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMinVolumeParticipation0.DataPropertyName = "MinVolumeParticipation0";
            resources.ApplyResources(this.colMinVolumeParticipation0, "colMinVolumeParticipation0");
            this.colMinVolumeParticipation0.Name = "colMinVolumeParticipation0";
            // 
            // colMinVolumeParticipation1
            // 
            this.colMinVolumeParticipation1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMinVolumeParticipation1.DataPropertyName = "MinVolumeParticipation1";
            resources.ApplyResources(this.colMinVolumeParticipation1, "colMinVolumeParticipation1");
            this.colMinVolumeParticipation1.Name = "colMinVolumeParticipation1";
            // 
            // colMaxVolumeParticipation0
            // 
            this.colMaxVolumeParticipation0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMaxVolumeParticipation0.DataPropertyName = "MaxVolumeParticipation0";
            resources.ApplyResources(this.colMaxVolumeParticipation0, "colMaxVolumeParticipation0");
            this.colMaxVolumeParticipation0.Name = "colMaxVolumeParticipation0";
            // 
            // colMaxVolumeParticipation1
            // 
            this.colMaxVolumeParticipation1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMaxVolumeParticipation1.DataPropertyName = "MaxVolumeParticipation1";
            resources.ApplyResources(this.colMaxVolumeParticipation1, "colMaxVolumeParticipation1");
            this.colMaxVolumeParticipation1.Name = "colMaxVolumeParticipation1";
            // 
            // colPartialQty
            // 
            this.colPartialQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colPartialQty.DataPropertyName = "PartialQty";
            resources.ApplyResources(this.colPartialQty, "colPartialQty");
            this.colPartialQty.Name = "colPartialQty";
            // 
            // colMinQty
            // 
            this.colMinQty.DataPropertyName = "MinQty";
            resources.ApplyResources(this.colMinQty, "colMinQty");
            this.colMinQty.Name = "colMinQty";
            // 
            // colMissLegQty0
            // 
            this.colMissLegQty0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMissLegQty0.DataPropertyName = "MissLegQty0";
            resources.ApplyResources(this.colMissLegQty0, "colMissLegQty0");
            this.colMissLegQty0.Name = "colMissLegQty0";
            // 
            // colMissLegQty1
            // 
            this.colMissLegQty1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMissLegQty1.DataPropertyName = "MissLegQty1";
            resources.ApplyResources(this.colMissLegQty1, "colMissLegQty1");
            this.colMissLegQty1.Name = "colMissLegQty1";
            // 
            // colCoefficient
            // 
            this.colCoefficient.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colCoefficient.DataPropertyName = "Coefficient";
            resources.ApplyResources(this.colCoefficient, "colCoefficient");
            this.colCoefficient.Name = "colCoefficient";
            // 
            // colRevertTol
            // 
            this.colRevertTol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colRevertTol.DataPropertyName = "RevertTol";
            resources.ApplyResources(this.colRevertTol, "colRevertTol");
            this.colRevertTol.Name = "colRevertTol";
            // 
            // colCoef2
            // 
            this.colCoef2.DataPropertyName = "Coef2";
            resources.ApplyResources(this.colCoef2, "colCoef2");
            this.colCoef2.Name = "colCoef2";
            // 
            // colChangeInterval
            // 
            this.colChangeInterval.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colChangeInterval.DataPropertyName = "ChangeInterval";
            resources.ApplyResources(this.colChangeInterval, "colChangeInterval");
            this.colChangeInterval.Name = "colChangeInterval";
            // 
            // colSpreadStopTrigger
            // 
            this.colSpreadStopTrigger.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSpreadStopTrigger.DataPropertyName = "SpreadStopTrigger";
            resources.ApplyResources(this.colSpreadStopTrigger, "colSpreadStopTrigger");
            this.colSpreadStopTrigger.Name = "colSpreadStopTrigger";
            // 
            // colSpreadStopSend
            // 
            this.colSpreadStopSend.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSpreadStopSend.DataPropertyName = "SpreadStopSend";
            resources.ApplyResources(this.colSpreadStopSend, "colSpreadStopSend");
            this.colSpreadStopSend.Name = "colSpreadStopSend";
            // 
            // colPriceInitOrderLossInc
            // 
            this.colPriceInitOrderLossInc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colPriceInitOrderLossInc.DataPropertyName = "PriceInitOrderLossInc";
            resources.ApplyResources(this.colPriceInitOrderLossInc, "colPriceInitOrderLossInc");
            this.colPriceInitOrderLossInc.Name = "colPriceInitOrderLossInc";
            // 
            // colOrderLossInc
            // 
            this.colOrderLossInc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colOrderLossInc.DataPropertyName = "OrderLossInc";
            resources.ApplyResources(this.colOrderLossInc, "colOrderLossInc");
            this.colOrderLossInc.Name = "colOrderLossInc";
            // 
            // colEntryTriggerPx
            // 
            this.colEntryTriggerPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colEntryTriggerPx.DataPropertyName = "EntryTriggerPx";
            resources.ApplyResources(this.colEntryTriggerPx, "colEntryTriggerPx");
            this.colEntryTriggerPx.Name = "colEntryTriggerPx";
            // 
            // colEntrySendPx
            // 
            this.colEntrySendPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colEntrySendPx.DataPropertyName = "EntrySendPx";
            resources.ApplyResources(this.colEntrySendPx, "colEntrySendPx");
            this.colEntrySendPx.Name = "colEntrySendPx";
            // 
            // colGainTriggerPx
            // 
            this.colGainTriggerPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colGainTriggerPx.DataPropertyName = "GainTriggerPx";
            resources.ApplyResources(this.colGainTriggerPx, "colGainTriggerPx");
            this.colGainTriggerPx.Name = "colGainTriggerPx";
            // 
            // colGainSendPx
            // 
            this.colGainSendPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colGainSendPx.DataPropertyName = "GainSendPx";
            resources.ApplyResources(this.colGainSendPx, "colGainSendPx");
            this.colGainSendPx.Name = "colGainSendPx";
            // 
            // colReductionTriggerPx
            // 
            this.colReductionTriggerPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colReductionTriggerPx.DataPropertyName = "ReductionTriggerPx";
            resources.ApplyResources(this.colReductionTriggerPx, "colReductionTriggerPx");
            this.colReductionTriggerPx.Name = "colReductionTriggerPx";
            // 
            // colReductionSendPx
            // 
            this.colReductionSendPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colReductionSendPx.DataPropertyName = "ReductionSendPx";
            resources.ApplyResources(this.colReductionSendPx, "colReductionSendPx");
            this.colReductionSendPx.Name = "colReductionSendPx";
            // 
            // colReductionPerc
            // 
            this.colReductionPerc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colReductionPerc.DataPropertyName = "ReductionPerc";
            resources.ApplyResources(this.colReductionPerc, "colReductionPerc");
            this.colReductionPerc.Name = "colReductionPerc";
            // 
            // colStopTriggerPx
            // 
            this.colStopTriggerPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colStopTriggerPx.DataPropertyName = "StopTriggerPx";
            resources.ApplyResources(this.colStopTriggerPx, "colStopTriggerPx");
            this.colStopTriggerPx.Name = "colStopTriggerPx";
            // 
            // colStopSendPx
            // 
            this.colStopSendPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colStopSendPx.DataPropertyName = "StopSendPx";
            resources.ApplyResources(this.colStopSendPx, "colStopSendPx");
            this.colStopSendPx.Name = "colStopSendPx";
            // 
            // colMaxShow0
            // 
            this.colMaxShow0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMaxShow0.DataPropertyName = "MaxShow0";
            dataGridViewCellStyle5.Format = "N0";
            this.colMaxShow0.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.colMaxShow0, "colMaxShow0");
            this.colMaxShow0.Name = "colMaxShow0";
            // 
            // colLastPriceMaxPercentVar
            // 
            this.colLastPriceMaxPercentVar.DataPropertyName = "LastPriceMaxPercentVar";
            resources.ApplyResources(this.colLastPriceMaxPercentVar, "colLastPriceMaxPercentVar");
            this.colLastPriceMaxPercentVar.Name = "colLastPriceMaxPercentVar";
            // 
            // colAskBidMaxPercentVar
            // 
            this.colAskBidMaxPercentVar.DataPropertyName = "AskBidMaxPercentVar";
            resources.ApplyResources(this.colAskBidMaxPercentVar, "colAskBidMaxPercentVar");
            this.colAskBidMaxPercentVar.Name = "colAskBidMaxPercentVar";
            // 
            // colCrossMethod
            // 
            this.colCrossMethod.DataPropertyName = "CrossMethod";
            resources.ApplyResources(this.colCrossMethod, "colCrossMethod");
            this.colCrossMethod.Name = "colCrossMethod";
            // 
            // colMaxTimeSpan
            // 
            this.colMaxTimeSpan.DataPropertyName = "MaxTimeSpan";
            resources.ApplyResources(this.colMaxTimeSpan, "colMaxTimeSpan");
            this.colMaxTimeSpan.Name = "colMaxTimeSpan";
            // 
            // colStartTime
            // 
            this.colStartTime.DataPropertyName = "StartTime";
            resources.ApplyResources(this.colStartTime, "colStartTime");
            this.colStartTime.Name = "colStartTime";
            // 
            // colEndTime
            // 
            this.colEndTime.DataPropertyName = "EndTime";
            resources.ApplyResources(this.colEndTime, "colEndTime");
            this.colEndTime.Name = "colEndTime";
            // 
            // colEndDate
            // 
            this.colEndDate.DataPropertyName = "EndDate";
            resources.ApplyResources(this.colEndDate, "colEndDate");
            this.colEndDate.Name = "colEndDate";
            // 
            // colDivisionTol0
            // 
            this.colDivisionTol0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colDivisionTol0.DataPropertyName = "DivisionTol0";
            resources.ApplyResources(this.colDivisionTol0, "colDivisionTol0");
            this.colDivisionTol0.Name = "colDivisionTol0";
            // 
            // colDivisionTol1
            // 
            this.colDivisionTol1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colDivisionTol1.DataPropertyName = "DivisionTol1";
            resources.ApplyResources(this.colDivisionTol1, "colDivisionTol1");
            this.colDivisionTol1.Name = "colDivisionTol1";
            // 
            // colRate
            // 
            this.colRate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colRate.DataPropertyName = "Rate";
            resources.ApplyResources(this.colRate, "colRate");
            this.colRate.Name = "colRate";
            // 
            // colPartialMissLegQty
            // 
            this.colPartialMissLegQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colPartialMissLegQty.DataPropertyName = "PartialMissLegQty";
            resources.ApplyResources(this.colPartialMissLegQty, "colPartialMissLegQty");
            this.colPartialMissLegQty.Name = "colPartialMissLegQty";
            // 
            // colSpreadCloseInterval
            // 
            this.colSpreadCloseInterval.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSpreadCloseInterval.DataPropertyName = "SpreadCloseInterval";
            resources.ApplyResources(this.colSpreadCloseInterval, "colSpreadCloseInterval");
            this.colSpreadCloseInterval.Name = "colSpreadCloseInterval";
            // 
            // colMaxReplacement
            // 
            this.colMaxReplacement.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMaxReplacement.DataPropertyName = "MaxReplacement";
            resources.ApplyResources(this.colMaxReplacement, "colMaxReplacement");
            this.colMaxReplacement.Name = "colMaxReplacement";
            // 
            // colPartialQtys0
            // 
            this.colPartialQtys0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colPartialQtys0.DataPropertyName = "PartialQtys0";
            resources.ApplyResources(this.colPartialQtys0, "colPartialQtys0");
            this.colPartialQtys0.Name = "colPartialQtys0";
            // 
            // colPartialQtys1
            // 
            this.colPartialQtys1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colPartialQtys1.DataPropertyName = "PartialQtys1";
            resources.ApplyResources(this.colPartialQtys1, "colPartialQtys1");
            this.colPartialQtys1.Name = "colPartialQtys1";
            // 
            // colMarketMakerCoefBuy0
            // 
            this.colMarketMakerCoefBuy0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMarketMakerCoefBuy0.DataPropertyName = "MarketMakerCoefBuy0";
            resources.ApplyResources(this.colMarketMakerCoefBuy0, "colMarketMakerCoefBuy0");
            this.colMarketMakerCoefBuy0.Name = "colMarketMakerCoefBuy0";
            // 
            // colMarketMakerCoefBuy1
            // 
            this.colMarketMakerCoefBuy1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMarketMakerCoefBuy1.DataPropertyName = "MarketMakerCoefBuy1";
            resources.ApplyResources(this.colMarketMakerCoefBuy1, "colMarketMakerCoefBuy1");
            this.colMarketMakerCoefBuy1.Name = "colMarketMakerCoefBuy1";
            // 
            // colMarketMakerCoefSell0
            // 
            this.colMarketMakerCoefSell0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMarketMakerCoefSell0.DataPropertyName = "MarketMakerCoefSell0";
            resources.ApplyResources(this.colMarketMakerCoefSell0, "colMarketMakerCoefSell0");
            this.colMarketMakerCoefSell0.Name = "colMarketMakerCoefSell0";
            // 
            // colMarketMakerCoefSell1
            // 
            this.colMarketMakerCoefSell1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMarketMakerCoefSell1.DataPropertyName = "MarketMakerCoefSell1";
            resources.ApplyResources(this.colMarketMakerCoefSell1, "colMarketMakerCoefSell1");
            this.colMarketMakerCoefSell1.Name = "colMarketMakerCoefSell1";
            // 
            // colClientAccount
            // 
            this.colClientAccount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colClientAccount.DataPropertyName = "ClientAccount";
            resources.ApplyResources(this.colClientAccount, "colClientAccount");
            this.colClientAccount.Name = "colClientAccount";
            // 
            // colClientAccount2
            // 
            this.colClientAccount2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colClientAccount2.DataPropertyName = "ClientAccount2";
            resources.ApplyResources(this.colClientAccount2, "colClientAccount2");
            this.colClientAccount2.Name = "colClientAccount2";
            // 
            // colOnBehalfOfTrader
            // 
            this.colOnBehalfOfTrader.DataPropertyName = "OnBehalfOfTrader";
            resources.ApplyResources(this.colOnBehalfOfTrader, "colOnBehalfOfTrader");
            this.colOnBehalfOfTrader.Name = "colOnBehalfOfTrader";
            // 
            // colIssuer0
            // 
            this.colIssuer0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colIssuer0.DataPropertyName = "Issuer";
            resources.ApplyResources(this.colIssuer0, "colIssuer0");
            this.colIssuer0.Name = "colIssuer0";
            // 
            // colIssuer1
            // 
            this.colIssuer1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colIssuer1.DataPropertyName = "Issuer1";
            resources.ApplyResources(this.colIssuer1, "colIssuer1");
            this.colIssuer1.Name = "colIssuer1";
            // 
            // colRobotID
            // 
            this.colRobotID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colRobotID.DataPropertyName = "RobotID";
            resources.ApplyResources(this.colRobotID, "colRobotID");
            this.colRobotID.Name = "colRobotID";
            // 
            // colBiOrderId0
            // 
            this.colBiOrderId0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colBiOrderId0.DataPropertyName = "BiOrderId0";
            resources.ApplyResources(this.colBiOrderId0, "colBiOrderId0");
            this.colBiOrderId0.Name = "colBiOrderId0";
            // 
            // colBiOrderId1
            // 
            this.colBiOrderId1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colBiOrderId1.DataPropertyName = "BiOrderId1";
            resources.ApplyResources(this.colBiOrderId1, "colBiOrderId1");
            this.colBiOrderId1.Name = "colBiOrderId1";
            // 
            // colUserText
            // 
            this.colUserText.DataPropertyName = "UserText";
            resources.ApplyResources(this.colUserText, "colUserText");
            this.colUserText.Name = "colUserText";
            // 
            // colUserMemo
            // 
            this.colUserMemo.DataPropertyName = "UserMemo";
            resources.ApplyResources(this.colUserMemo, "colUserMemo");
            this.colUserMemo.Name = "colUserMemo";
            // 
            // tmSelectAll
            // 
            this.tmSelectAll.Interval = 200;
            this.tmSelectAll.Tick += new System.EventHandler(this.tmSelectAll_Tick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.errorProvider.SetIconAlignment(this.btnCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnCancel.IconAlignment"))));
            this.btnCancel.Image = global::LorraLin.Interface.Core.Properties.Resources.close;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlCheckBoxes
            // 
            resources.ApplyResources(this.pnlCheckBoxes, "pnlCheckBoxes");
            this.pnlCheckBoxes.Controls.Add(this.lblColumns);
            this.pnlCheckBoxes.Controls.Add(this.flpCheckBoxes);
            this.pnlCheckBoxes.Controls.Add(this.lblRecentColumns);
            this.pnlCheckBoxes.Controls.Add(this.pnlPin);
            this.errorProvider.SetIconAlignment(this.pnlCheckBoxes, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlCheckBoxes.IconAlignment"))));
            this.pnlCheckBoxes.Name = "pnlCheckBoxes";
            // 
            // lblRecentColumns
            // 
            resources.ApplyResources(this.lblRecentColumns, "lblRecentColumns");
            this.errorProvider.SetIconAlignment(this.lblRecentColumns, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblRecentColumns.IconAlignment"))));
            this.lblRecentColumns.Image = global::LorraLin.Interface.Core.Properties.Resources.black_arrow_down;
            this.lblRecentColumns.Name = "lblRecentColumns";
            this.lblRecentColumns.Click += new System.EventHandler(this.lblRecentColumns_Click);
            // 
            // pnlPin
            // 
            this.pnlPin.Controls.Add(this.btnRemovePattern);
            this.pnlPin.Controls.Add(this.btnPinPattern);
            resources.ApplyResources(this.pnlPin, "pnlPin");
            this.pnlPin.Name = "pnlPin";
            // 
            // btnRemovePattern
            // 
            resources.ApplyResources(this.btnRemovePattern, "btnRemovePattern");
            this.btnRemovePattern.ForeColor = System.Drawing.Color.Transparent;
            this.btnRemovePattern.Image = global::LorraLin.Interface.Core.Properties.Resources.removeTrash;
            this.btnRemovePattern.Name = "btnRemovePattern";
            this.btnRemovePattern.UseVisualStyleBackColor = true;
            this.btnRemovePattern.Click += new System.EventHandler(this.btnRemovePattern_Click);
            // 
            // btnPinPattern
            // 
            resources.ApplyResources(this.btnPinPattern, "btnPinPattern");
            this.btnPinPattern.BackColor = System.Drawing.Color.Transparent;
            this.btnPinPattern.FlatAppearance.BorderSize = 0;
            this.btnPinPattern.ForeColor = System.Drawing.Color.Transparent;
            this.btnPinPattern.Image = global::LorraLin.Interface.Core.Properties.Resources.pin;
            this.btnPinPattern.Name = "btnPinPattern";
            this.btnPinPattern.UseVisualStyleBackColor = false;
            this.btnPinPattern.Click += new System.EventHandler(this.btnPinPattern_Click);
            // 
            // tlpOptions
            // 
            resources.ApplyResources(this.tlpOptions, "tlpOptions");
            this.tlpOptions.Controls.Add(this.lblUserText, 0, 7);
            this.tlpOptions.Controls.Add(this.flowLayoutPanel1, 1, 5);
            this.tlpOptions.Controls.Add(this.label20, 0, 1);
            this.tlpOptions.Controls.Add(this.cmbLanguage, 1, 1);
            this.tlpOptions.Controls.Add(this.cmbOrderType, 1, 0);
            this.tlpOptions.Controls.Add(this.label2, 0, 0);
            this.tlpOptions.Controls.Add(this.chkInvertSellPerc, 2, 0);
            this.tlpOptions.Controls.Add(this.panel1, 1, 4);
            this.tlpOptions.Controls.Add(this.lblPrice, 0, 4);
            this.tlpOptions.Controls.Add(this.lblClientAccount, 0, 3);
            this.tlpOptions.Controls.Add(this.cmbClientAccount, 1, 3);
            this.tlpOptions.Controls.Add(this.lblNumLegs, 0, 2);
            this.tlpOptions.Controls.Add(this.nudNumLegs, 1, 2);
            this.tlpOptions.Controls.Add(this.lblQuantity, 0, 5);
            this.tlpOptions.Controls.Add(this.cmbUserText, 1, 7);
            this.tlpOptions.Controls.Add(this.lblPriceDesc, 2, 4);
            this.tlpOptions.Controls.Add(this.lblPortfolioSource, 0, 6);
            this.tlpOptions.Controls.Add(this.cmbPortfolioSource, 1, 6);
            this.errorProvider.SetIconAlignment(this.tlpOptions, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tlpOptions.IconAlignment"))));
            this.tlpOptions.Name = "tlpOptions";
            // 
            // lblUserText
            // 
            resources.ApplyResources(this.lblUserText, "lblUserText");
            this.errorProvider.SetIconAlignment(this.lblUserText, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblUserText.IconAlignment"))));
            this.lblUserText.Name = "lblUserText";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lblQtyRounding);
            this.flowLayoutPanel1.Controls.Add(this.cmbQtyRoundingType);
            this.errorProvider.SetIconAlignment(this.flowLayoutPanel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flowLayoutPanel1.IconAlignment"))));
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // lblQtyRounding
            // 
            this.errorProvider.SetIconAlignment(this.lblQtyRounding, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblQtyRounding.IconAlignment"))));
            resources.ApplyResources(this.lblQtyRounding, "lblQtyRounding");
            this.lblQtyRounding.Name = "lblQtyRounding";
            // 
            // cmbQtyRoundingType
            // 
            resources.ApplyResources(this.cmbQtyRoundingType, "cmbQtyRoundingType");
            this.cmbQtyRoundingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbQtyRoundingType.DropDownWidth = 200;
            this.cmbQtyRoundingType.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbQtyRoundingType, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbQtyRoundingType.IconAlignment"))));
            this.cmbQtyRoundingType.Name = "cmbQtyRoundingType";
            this.cmbQtyRoundingType.SelectedIndexChanged += new System.EventHandler(this.cmbQtyRoundingType_SelectedIndexChanged);
            // 
            // chkInvertSellPerc
            // 
            this.chkInvertSellPerc.Checked = true;
            this.chkInvertSellPerc.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider.SetIconAlignment(this.chkInvertSellPerc, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkInvertSellPerc.IconAlignment"))));
            resources.ApplyResources(this.chkInvertSellPerc, "chkInvertSellPerc");
            this.chkInvertSellPerc.Name = "chkInvertSellPerc";
            this.chkInvertSellPerc.UseVisualStyleBackColor = true;
            this.chkInvertSellPerc.CheckedChanged += new System.EventHandler(this.chkInvertSellPerc_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtPrice);
            this.panel1.Controls.Add(this.cmbPriceType);
            this.errorProvider.SetIconAlignment(this.panel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel1.IconAlignment"))));
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // txtPrice
            // 
            this.errorProvider.SetIconAlignment(this.txtPrice, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtPrice.IconAlignment"))));
            resources.ApplyResources(this.txtPrice, "txtPrice");
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.TextChanged += new System.EventHandler(this.txtPrice_TextChanged);
            // 
            // cmbPriceType
            // 
            resources.ApplyResources(this.cmbPriceType, "cmbPriceType");
            this.cmbPriceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPriceType.DropDownWidth = 200;
            this.cmbPriceType.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbPriceType, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbPriceType.IconAlignment"))));
            this.cmbPriceType.Name = "cmbPriceType";
            this.cmbPriceType.SelectedIndexChanged += new System.EventHandler(this.cmbPriceType_SelectedIndexChanged);
            // 
            // lblPrice
            // 
            resources.ApplyResources(this.lblPrice, "lblPrice");
            this.errorProvider.SetIconAlignment(this.lblPrice, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblPrice.IconAlignment"))));
            this.lblPrice.Name = "lblPrice";
            // 
            // lblClientAccount
            // 
            resources.ApplyResources(this.lblClientAccount, "lblClientAccount");
            this.errorProvider.SetIconAlignment(this.lblClientAccount, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblClientAccount.IconAlignment"))));
            this.lblClientAccount.Name = "lblClientAccount";
            // 
            // cmbClientAccount
            // 
            this.cmbClientAccount.AllowListUpdates = true;
            resources.ApplyResources(this.cmbClientAccount, "cmbClientAccount");
            this.cmbClientAccount.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbClientAccount.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbClientAccount.CreateVirtualClientForTypedAccount = false;
            this.cmbClientAccount.DefaultSelectedIndex = -1;
            this.cmbClientAccount.DropDownWidth = 290;
            this.cmbClientAccount.DuplicateOnAllExchangesForSingleTypedAccount = false;
            this.cmbClientAccount.Exchange = Exchange.BRBM;
            this.cmbClientAccount.FirstItemIsAllItems = false;
            this.cmbClientAccount.FormattingEnabled = true;
            this.cmbClientAccount.HasBmf = true;
            this.cmbClientAccount.HasBvsp = true;
            this.errorProvider.SetIconAlignment(this.cmbClientAccount, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClientAccount.IconAlignment"))));
            this.cmbClientAccount.IsAllClientsSelected = false;
            this.cmbClientAccount.ListGroups = false;
            this.cmbClientAccount.Name = "cmbClientAccount";
            this.cmbClientAccount.ShowBlankClient = false;
            this.cmbClientAccount.TextChanged += new System.EventHandler(this.cmbClientAccount_TextChanged);
            // 
            // lblNumLegs
            // 
            resources.ApplyResources(this.lblNumLegs, "lblNumLegs");
            this.errorProvider.SetIconAlignment(this.lblNumLegs, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblNumLegs.IconAlignment"))));
            this.lblNumLegs.Name = "lblNumLegs";
            // 
            // nudNumLegs
            // 
            this.errorProvider.SetIconAlignment(this.nudNumLegs, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudNumLegs.IconAlignment"))));
            resources.ApplyResources(this.nudNumLegs, "nudNumLegs");
            this.nudNumLegs.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudNumLegs.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudNumLegs.Name = "nudNumLegs";
            this.nudNumLegs.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudNumLegs.ValueChanged += new System.EventHandler(this.nudNumLegs_ValueChanged);
            // 
            // lblQuantity
            // 
            resources.ApplyResources(this.lblQuantity, "lblQuantity");
            this.errorProvider.SetIconAlignment(this.lblQuantity, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblQuantity.IconAlignment"))));
            this.lblQuantity.Name = "lblQuantity";
            // 
            // cmbUserText
            // 
            resources.ApplyResources(this.cmbUserText, "cmbUserText");
            this.cmbUserText.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbUserText, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbUserText.IconAlignment"))));
            this.cmbUserText.Name = "cmbUserText";
            this.cmbUserText.SelectedIndexChanged += new System.EventHandler(this.cmbUserText_SelectedIndexChanged);
            // 
            // lblPriceDesc
            // 
            resources.ApplyResources(this.lblPriceDesc, "lblPriceDesc");
            this.errorProvider.SetIconAlignment(this.lblPriceDesc, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblPriceDesc.IconAlignment"))));
            this.lblPriceDesc.Name = "lblPriceDesc";
            // 
            // lblPortfolioSource
            // 
            resources.ApplyResources(this.lblPortfolioSource, "lblPortfolioSource");
            this.lblPortfolioSource.Name = "lblPortfolioSource";
            // 
            // cmbPortfolioSource
            // 
            resources.ApplyResources(this.cmbPortfolioSource, "cmbPortfolioSource");
            this.cmbPortfolioSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPortfolioSource.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbPortfolioSource, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbPortfolioSource.IconAlignment"))));
            this.cmbPortfolioSource.Name = "cmbPortfolioSource";
            this.cmbPortfolioSource.SelectedIndexChanged += new System.EventHandler(this.cmbPortfolioSource_SelectedIndexChanged);
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            this.tlp.BackColor = System.Drawing.Color.White;
            this.tlp.Controls.Add(this.svr, 0, 4);
            this.tlp.Controls.Add(this.pnlCheckBoxes, 0, 1);
            this.tlp.Controls.Add(this.tlpOptions, 0, 2);
            this.tlp.Controls.Add(this.pnlStandardControl, 0, 3);
            this.tlp.Controls.Add(this.dtg, 0, 0);
            this.errorProvider.SetIconAlignment(this.tlp, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tlp.IconAlignment"))));
            this.tlp.Name = "tlp";
            // 
            // svr
            // 
            this.svr.BackColor = System.Drawing.SystemColors.Info;
            resources.ApplyResources(this.svr, "svr");
            this.errorProvider.SetIconAlignment(this.svr, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("svr.IconAlignment"))));
            this.svr.Name = "svr";
            this.svr.RequestHighFreqyHeartbeats = false;
            this.svr.ShowOnlyOnError = false;
            this.svr.SingleLine = false;
            this.svr.SyncControl = null;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ctxGenerateStocks
            // 
            this.errorProvider.SetIconAlignment(this.ctxGenerateStocks, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxGenerateStocks.IconAlignment"))));
            this.ctxGenerateStocks.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ctxGenerateStocks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxGenerateIbovIndexStocks,
            this.ctxGenerateIndexStocks});
            this.ctxGenerateStocks.Name = "ctxGenerateStocks";
            resources.ApplyResources(this.ctxGenerateStocks, "ctxGenerateStocks");
            // 
            // ctxGenerateIbovIndexStocks
            // 
            this.ctxGenerateIbovIndexStocks.Name = "ctxGenerateIbovIndexStocks";
            resources.ApplyResources(this.ctxGenerateIbovIndexStocks, "ctxGenerateIbovIndexStocks");
            // 
            // ctxGenerateIndexStocks
            // 
            this.ctxGenerateIndexStocks.Name = "ctxGenerateIndexStocks";
            resources.ApplyResources(this.ctxGenerateIndexStocks, "ctxGenerateIndexStocks");
            // 
            // lblWarning
            // 
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.errorProvider.SetIconAlignment(this.lblWarning, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblWarning.IconAlignment"))));
            this.lblWarning.Name = "lblWarning";
            // 
            // FrmImport
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.tlp);
            this.Controls.Add(this.btnCancel);
            this.KeyPreview = true;
            this.Name = "FrmImport";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmImport_FormClosing);
            this.Load += new System.EventHandler(this.FrmImport_Load);
            this.Shown += new System.EventHandler(this.FrmImport_Shown);
            this.VisibleChanged += new System.EventHandler(this.FrmImport_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmImport_KeyDown);
            this.flpCheckBoxes.ResumeLayout(false);
            this.flpCheckBoxes.PerformLayout();
            this.pnlStandardControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.pnlCheckBoxes.ResumeLayout(false);
            this.pnlCheckBoxes.PerformLayout();
            this.pnlPin.ResumeLayout(false);
            this.tlpOptions.ResumeLayout(false);
            this.tlpOptions.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumLegs)).EndInit();
            this.tlp.ResumeLayout(false);
            this.tlp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ctxGenerateStocks.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
