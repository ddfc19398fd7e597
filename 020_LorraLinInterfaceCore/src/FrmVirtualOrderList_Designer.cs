namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        #region Código gerado pelo Windows Form Designer

        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponentPart2()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmVirtualOrderList));
            resources.ApplyResources(this.tsiGroupOrdersByExecPrices, "tsiGroupOrdersByExecPrices");
            this.tsiGroupOrdersByExecPrices.Name = "tsiGroupOrdersByExecPrices";
            this.tsiGroupOrdersByExecPrices.Click += new System.EventHandler(this.tsiGroupOrdersByExecPrices_Click);
            // 
            // tsiGroupOrdersByExec
            // 
            resources.ApplyResources(this.tsiGroupOrdersByExec, "tsiGroupOrdersByExec");
            this.tsiGroupOrdersByExec.Name = "tsiGroupOrdersByExec";
            this.tsiGroupOrdersByExec.Click += new System.EventHandler(this.tsiGroupOrdersByExec_Click);
            // 
            // tsiGroupOrdersByCoef
            // 
            resources.ApplyResources(this.tsiGroupOrdersByCoef, "tsiGroupOrdersByCoef");
            this.tsiGroupOrdersByCoef.Name = "tsiGroupOrdersByCoef";
            this.tsiGroupOrdersByCoef.Click += new System.EventHandler(this.tsiGroupOrdersByCoef_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // tsiOnlyExecutedItems
            // 
            this.tsiOnlyExecutedItems.CheckOnClick = true;
            this.tsiOnlyExecutedItems.Name = "tsiOnlyExecutedItems";
            resources.ApplyResources(this.tsiOnlyExecutedItems, "tsiOnlyExecutedItems");
            this.tsiOnlyExecutedItems.Click += new System.EventHandler(this.tsiOnlyExecutedItems_Click);
            // 
            // ctxShowRealOrderModes
            // 
            this.errorProvider.SetIconAlignment(this.ctxShowRealOrderModes, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxShowRealOrderModes.IconAlignment"))));
            this.ctxShowRealOrderModes.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxShowRealOrderModes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiShowRealOrdersForSelectedVirtualOrders,
            this.tsiShowRealOrdersForSelectedVirtualOrdersLegs,
            this.tsiShowAllRealOrders});
            this.ctxShowRealOrderModes.Name = "ctxShowOnlySelectedVirtualOrders";
            resources.ApplyResources(this.ctxShowRealOrderModes, "ctxShowRealOrderModes");
            // 
            // tsiShowRealOrdersForSelectedVirtualOrders
            // 
            resources.ApplyResources(this.tsiShowRealOrdersForSelectedVirtualOrders, "tsiShowRealOrdersForSelectedVirtualOrders");
            this.tsiShowRealOrdersForSelectedVirtualOrders.Name = "tsiShowRealOrdersForSelectedVirtualOrders";
            this.tsiShowRealOrdersForSelectedVirtualOrders.Click += new System.EventHandler(this.tsiShowRealOrdersForSelectedVirtualOrders_Click);
            // 
            // tsiShowRealOrdersForSelectedVirtualOrdersLegs
            // 
            resources.ApplyResources(this.tsiShowRealOrdersForSelectedVirtualOrdersLegs, "tsiShowRealOrdersForSelectedVirtualOrdersLegs");
            this.tsiShowRealOrdersForSelectedVirtualOrdersLegs.Name = "tsiShowRealOrdersForSelectedVirtualOrdersLegs";
            this.tsiShowRealOrdersForSelectedVirtualOrdersLegs.Click += new System.EventHandler(this.tsiShowRealOrdersForSelectedVirtualOrdersLegs_Click);
            // 
            // tsiShowAllRealOrders
            // 
            resources.ApplyResources(this.tsiShowAllRealOrders, "tsiShowAllRealOrders");
            this.tsiShowAllRealOrders.Name = "tsiShowAllRealOrders";
            this.tsiShowAllRealOrders.Click += new System.EventHandler(this.tsiShowAllRealOrders_Click);
            // 
            // ctxSentOrderOptions
            // 
            this.errorProvider.SetIconAlignment(this.ctxSentOrderOptions, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxSentOrderOptions.IconAlignment"))));
            this.ctxSentOrderOptions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxSentOrderOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiSentOrderPresetAllOrders,
            this.tsiSentOrderPresetOpenOrders,
            this.tsiSentOrderPresetMissingOrders});
            this.ctxSentOrderOptions.Name = "ctxSentOrderOptions";
            resources.ApplyResources(this.ctxSentOrderOptions, "ctxSentOrderOptions");
            // 
            // tsiSentOrderPresetAllOrders
            // 
            this.tsiSentOrderPresetAllOrders.CheckOnClick = true;
            this.tsiSentOrderPresetAllOrders.Name = "tsiSentOrderPresetAllOrders";
            resources.ApplyResources(this.tsiSentOrderPresetAllOrders, "tsiSentOrderPresetAllOrders");
            this.tsiSentOrderPresetAllOrders.Click += new System.EventHandler(this.tsiSentOrderPresetAllOrders_Click);
            // 
            // tsiSentOrderPresetOpenOrders
            // 
            this.tsiSentOrderPresetOpenOrders.CheckOnClick = true;
            this.tsiSentOrderPresetOpenOrders.Name = "tsiSentOrderPresetOpenOrders";
            resources.ApplyResources(this.tsiSentOrderPresetOpenOrders, "tsiSentOrderPresetOpenOrders");
            this.tsiSentOrderPresetOpenOrders.Click += new System.EventHandler(this.tsiSentOrderPresetOpenOrders_Click);
            // 
            // tsiSentOrderPresetMissingOrders
            // 
            this.tsiSentOrderPresetMissingOrders.CheckOnClick = true;
            this.tsiSentOrderPresetMissingOrders.Name = "tsiSentOrderPresetMissingOrders";
            resources.ApplyResources(this.tsiSentOrderPresetMissingOrders, "tsiSentOrderPresetMissingOrders");
            this.tsiSentOrderPresetMissingOrders.Click += new System.EventHandler(this.tsiSentOrderPresetMissingOrders_Click);
            // 
            // flpSentOrderOptions
            // 
            this.flpSentOrderOptions.Controls.Add(this.lblSentOrderFilterPreset);
            this.flpSentOrderOptions.Controls.Add(this.picSentOrderFilterPreset);
            this.errorProvider.SetIconAlignment(this.flpSentOrderOptions, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpSentOrderOptions.IconAlignment"))));
            resources.ApplyResources(this.flpSentOrderOptions, "flpSentOrderOptions");
            this.flpSentOrderOptions.Name = "flpSentOrderOptions";
            this.flpSentOrderOptions.Click += new System.EventHandler(this.SentOrderFilterPreset_Click);
            // 
            // lblSentOrderFilterPreset
            // 
            resources.ApplyResources(this.lblSentOrderFilterPreset, "lblSentOrderFilterPreset");
            this.lblSentOrderFilterPreset.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSentOrderFilterPreset.ForeColor = System.Drawing.Color.DarkGray;
            this.errorProvider.SetIconAlignment(this.lblSentOrderFilterPreset, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSentOrderFilterPreset.IconAlignment"))));
            this.lblSentOrderFilterPreset.Name = "lblSentOrderFilterPreset";
            this.lblSentOrderFilterPreset.Click += new System.EventHandler(this.SentOrderFilterPreset_Click);
            // 
            // picSentOrderFilterPreset
            // 
            resources.ApplyResources(this.picSentOrderFilterPreset, "picSentOrderFilterPreset");
            this.picSentOrderFilterPreset.Cursor = System.Windows.Forms.Cursors.Hand;
            this.errorProvider.SetIconAlignment(this.picSentOrderFilterPreset, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("picSentOrderFilterPreset.IconAlignment"))));
            this.picSentOrderFilterPreset.Name = "picSentOrderFilterPreset";
            this.picSentOrderFilterPreset.TabStop = false;
            this.picSentOrderFilterPreset.Click += new System.EventHandler(this.SentOrderFilterPreset_Click);
            // 
            // pnlFilterDesc
            // 
            this.pnlFilterDesc.Controls.Add(this.lblFilterDesc);
            this.errorProvider.SetIconAlignment(this.pnlFilterDesc, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlFilterDesc.IconAlignment"))));
            resources.ApplyResources(this.pnlFilterDesc, "pnlFilterDesc");
            this.pnlFilterDesc.Name = "pnlFilterDesc";
            // 
            // lblFilterDesc
            // 
            this.lblFilterDesc.AutoEllipsis = true;
            this.lblFilterDesc.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.lblFilterDesc, "lblFilterDesc");
            this.lblFilterDesc.ForeColor = System.Drawing.Color.DarkGray;
            this.errorProvider.SetIconAlignment(this.lblFilterDesc, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblFilterDesc.IconAlignment"))));
            this.lblFilterDesc.Name = "lblFilterDesc";
            this.lblFilterDesc.Click += new System.EventHandler(this.lblFilterDesc_Click);
            // 
            // flpRobotId
            // 
            this.errorProvider.SetIconAlignment(this.flpRobotId, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpRobotId.IconAlignment"))));
            resources.ApplyResources(this.flpRobotId, "flpRobotId");
            this.flpRobotId.Name = "flpRobotId";
            // 
            // flpEnteringFirmName
            // 
            resources.ApplyResources(this.flpEnteringFirmName, "flpEnteringFirmName");
            this.errorProvider.SetIconAlignment(this.flpEnteringFirmName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpEnteringFirmName.IconAlignment"))));
            this.flpEnteringFirmName.Name = "flpEnteringFirmName";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.errorProvider.SetIconAlignment(this.label13, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label13.IconAlignment"))));
            this.label13.Name = "label13";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.errorProvider.SetIconAlignment(this.label5, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label5.IconAlignment"))));
            this.label5.Name = "label5";
            // 
            // lblStrategyFilter
            // 
            resources.ApplyResources(this.lblStrategyFilter, "lblStrategyFilter");
            this.errorProvider.SetIconAlignment(this.lblStrategyFilter, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblStrategyFilter.IconAlignment"))));
            this.lblStrategyFilter.Name = "lblStrategyFilter";
            // 
            // pnlRoStatus
            // 
            resources.ApplyResources(this.pnlRoStatus, "pnlRoStatus");
            this.errorProvider.SetIconAlignment(this.pnlRoStatus, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlRoStatus.IconAlignment"))));
            this.pnlRoStatus.Name = "pnlRoStatus";
            // 
            // chkVoMissLegNo
            // 
            resources.ApplyResources(this.chkVoMissLegNo, "chkVoMissLegNo");
            this.chkVoMissLegNo.Checked = true;
            this.chkVoMissLegNo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider.SetIconAlignment(this.chkVoMissLegNo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkVoMissLegNo.IconAlignment"))));
            this.chkVoMissLegNo.Name = "chkVoMissLegNo";
            this.chkVoMissLegNo.UseVisualStyleBackColor = true;
            this.chkVoMissLegNo.CheckedChanged += new System.EventHandler(this.chkVoMissLeg_CheckedChanged);
            // 
            // chkSellList
            // 
            resources.ApplyResources(this.chkSellList, "chkSellList");
            this.chkSellList.Checked = true;
            this.chkSellList.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider.SetIconAlignment(this.chkSellList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkSellList.IconAlignment"))));
            this.chkSellList.Name = "chkSellList";
            this.chkSellList.UseVisualStyleBackColor = true;
            this.chkSellList.CheckedChanged += new System.EventHandler(this.chkSellList_CheckedChanged);
            // 
            // chkVoMissLegAll
            // 
            resources.ApplyResources(this.chkVoMissLegAll, "chkVoMissLegAll");
            this.chkVoMissLegAll.Checked = true;
            this.chkVoMissLegAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider.SetIconAlignment(this.chkVoMissLegAll, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkVoMissLegAll.IconAlignment"))));
            this.chkVoMissLegAll.Name = "chkVoMissLegAll";
            this.chkVoMissLegAll.UseVisualStyleBackColor = true;
            this.chkVoMissLegAll.CheckedChanged += new System.EventHandler(this.chkVoMissLegAll_CheckedChanged);
            // 
            // chkVoMissLegYes
            // 
            resources.ApplyResources(this.chkVoMissLegYes, "chkVoMissLegYes");
            this.chkVoMissLegYes.Checked = true;
            this.chkVoMissLegYes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider.SetIconAlignment(this.chkVoMissLegYes, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkVoMissLegYes.IconAlignment"))));
            this.chkVoMissLegYes.Name = "chkVoMissLegYes";
            this.chkVoMissLegYes.UseVisualStyleBackColor = true;
            this.chkVoMissLegYes.CheckedChanged += new System.EventHandler(this.chkVoMissLeg_CheckedChanged);
            // 
            // chkBuyList
            // 
            resources.ApplyResources(this.chkBuyList, "chkBuyList");
            this.chkBuyList.Checked = true;
            this.chkBuyList.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider.SetIconAlignment(this.chkBuyList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkBuyList.IconAlignment"))));
            this.chkBuyList.Name = "chkBuyList";
            this.chkBuyList.UseVisualStyleBackColor = true;
            this.chkBuyList.CheckedChanged += new System.EventHandler(this.chkBuyList_CheckedChanged);
            // 
            // lblRoStatusFilter
            // 
            this.errorProvider.SetIconAlignment(this.lblRoStatusFilter, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblRoStatusFilter.IconAlignment"))));
            resources.ApplyResources(this.lblRoStatusFilter, "lblRoStatusFilter");
            this.lblRoStatusFilter.Name = "lblRoStatusFilter";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.errorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
            this.label2.Name = "label2";
            // 
            // lblVoStatusFilter
            // 
            resources.ApplyResources(this.lblVoStatusFilter, "lblVoStatusFilter");
            this.errorProvider.SetIconAlignment(this.lblVoStatusFilter, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblVoStatusFilter.IconAlignment"))));
            this.lblVoStatusFilter.Name = "lblVoStatusFilter";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.errorProvider.SetIconAlignment(this.label14, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label14.IconAlignment"))));
            this.label14.Name = "label14";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.tlpFilter.SetColumnSpan(this.label6, 2);
            this.errorProvider.SetIconAlignment(this.label6, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label6.IconAlignment"))));
            this.label6.Name = "label6";
            // 
            // lblVoFilterTitle
            // 
            resources.ApplyResources(this.lblVoFilterTitle, "lblVoFilterTitle");
            this.tlpFilter.SetColumnSpan(this.lblVoFilterTitle, 2);
            this.errorProvider.SetIconAlignment(this.lblVoFilterTitle, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblVoFilterTitle.IconAlignment"))));
            this.lblVoFilterTitle.Name = "lblVoFilterTitle";
            this.lblVoFilterTitle.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblVoFilterTitle_MouseClick);
            this.lblVoFilterTitle.MouseEnter += new System.EventHandler(this.lblVoFilterTitle_MouseEnter);
            // 
            // pnlRo
            // 
            this.pnlRo.BackColor = System.Drawing.Color.White;
            this.pnlRo.Controls.Add(this.tlpSentOrdersButtons);
            this.pnlRo.Controls.Add(this.flpSentOrders);
            this.pnlRo.Controls.Add(this.dtgRo);
            this.errorProvider.SetIconAlignment(this.pnlRo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlRo.IconAlignment"))));
            resources.ApplyResources(this.pnlRo, "pnlRo");
            this.pnlRo.Name = "pnlRo";
            // 
            // tlpSentOrdersButtons
            // 
            resources.ApplyResources(this.tlpSentOrdersButtons, "tlpSentOrdersButtons");
            this.tlpSentOrdersButtons.Controls.Add(this.btnSelectVo);
            this.tlpSentOrdersButtons.Controls.Add(this.btnNewRealOrder);
            this.tlpSentOrdersButtons.Controls.Add(this.btnReplaceRealOrder);
            this.tlpSentOrdersButtons.Controls.Add(this.btnCancelRealOrder);
            this.tlpSentOrdersButtons.Controls.Add(this.btnRealOrderShowOptions);
            this.tlpSentOrdersButtons.Controls.Add(this.btnGroupOrdersBy);
            this.tlpSentOrdersButtons.Controls.Add(this.btnUpdateRealOrders);
            this.tlpSentOrdersButtons.Controls.Add(this.lblRoExecCoef);
            this.tlpSentOrdersButtons.Controls.Add(this.txtRoExecCoef);
            this.errorProvider.SetIconAlignment(this.tlpSentOrdersButtons, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tlpSentOrdersButtons.IconAlignment"))));
            this.tlpSentOrdersButtons.Name = "tlpSentOrdersButtons";
            // 
            // btnReplaceRealOrder
            // 
            resources.ApplyResources(this.btnReplaceRealOrder, "btnReplaceRealOrder");
            this.errorProvider.SetIconAlignment(this.btnReplaceRealOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnReplaceRealOrder.IconAlignment"))));
            this.btnReplaceRealOrder.Name = "btnReplaceRealOrder";
            this.btnReplaceRealOrder.UseVisualStyleBackColor = true;
            this.btnReplaceRealOrder.Click += new System.EventHandler(this.btnReplaceRealOrder_Click);
            // 
            // btnCancelRealOrder
            // 
            resources.ApplyResources(this.btnCancelRealOrder, "btnCancelRealOrder");
            this.errorProvider.SetIconAlignment(this.btnCancelRealOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnCancelRealOrder.IconAlignment"))));
            this.btnCancelRealOrder.Name = "btnCancelRealOrder";
            this.btnCancelRealOrder.UseVisualStyleBackColor = true;
            this.btnCancelRealOrder.Click += new System.EventHandler(this.btnCancelRealOrder_Click);
            // 
            // btnRealOrderShowOptions
            // 
            this.errorProvider.SetIconAlignment(this.btnRealOrderShowOptions, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnRealOrderShowOptions.IconAlignment"))));
            resources.ApplyResources(this.btnRealOrderShowOptions, "btnRealOrderShowOptions");
            this.btnRealOrderShowOptions.Name = "btnRealOrderShowOptions";
            this.btnRealOrderShowOptions.UseVisualStyleBackColor = true;
            this.btnRealOrderShowOptions.Click += new System.EventHandler(this.btnRealOrderShowOptions_Click);
            // 
            // btnGroupOrdersBy
            // 
            resources.ApplyResources(this.btnGroupOrdersBy, "btnGroupOrdersBy");
            this.errorProvider.SetIconAlignment(this.btnGroupOrdersBy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnGroupOrdersBy.IconAlignment"))));
            this.btnGroupOrdersBy.Name = "btnGroupOrdersBy";
            this.btnGroupOrdersBy.UseVisualStyleBackColor = true;
            this.btnGroupOrdersBy.Click += new System.EventHandler(this.btnGroupOrdersBy_Click);
            // 
            // btnUpdateRealOrders
            // 
            resources.ApplyResources(this.btnUpdateRealOrders, "btnUpdateRealOrders");
            this.errorProvider.SetIconAlignment(this.btnUpdateRealOrders, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnUpdateRealOrders.IconAlignment"))));
            this.btnUpdateRealOrders.Name = "btnUpdateRealOrders";
            this.btnUpdateRealOrders.UseVisualStyleBackColor = true;
            this.btnUpdateRealOrders.Click += new System.EventHandler(this.btnUpdateRealOrders_Click);
            // 
            // lblRoExecCoef
            // 
            this.lblRoExecCoef.AutoEllipsis = true;
            resources.ApplyResources(this.lblRoExecCoef, "lblRoExecCoef");
            this.errorProvider.SetIconAlignment(this.lblRoExecCoef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblRoExecCoef.IconAlignment"))));
            this.lblRoExecCoef.Name = "lblRoExecCoef";
            this.lblRoExecCoef.Click += new System.EventHandler(this.lblRoExecCoef_Click);
            // 
            // txtRoExecCoef
            // 
            this.txtRoExecCoef.BackColor = System.Drawing.Color.WhiteSmoke;
            this.errorProvider.SetIconAlignment(this.txtRoExecCoef, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtRoExecCoef.IconAlignment"))));
            resources.ApplyResources(this.txtRoExecCoef, "txtRoExecCoef");
            this.txtRoExecCoef.Name = "txtRoExecCoef";
            this.txtRoExecCoef.ReadOnly = true;
            // 
            // flpSentOrders
            // 
            resources.ApplyResources(this.flpSentOrders, "flpSentOrders");
            this.flpSentOrders.BackColor = System.Drawing.SystemColors.ControlLight;
            this.flpSentOrders.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpSentOrders.Controls.Add(this.label4);
            this.flpSentOrders.Name = "flpSentOrders";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.label4.Name = "label4";
            // 
            // dtgRo
            // 
            this.dtgRo.AllowUserToAddRows = false;
            this.dtgRo.AllowUserToDeleteRows = false;
            this.dtgRo.AllowUserToOrderColumns = true;
            this.dtgRo.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dtgRo.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dtgRo, "dtgRo");
            this.dtgRo.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ButtonFace;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtgRo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dtgRo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtgRo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRealOrderId,
            this.colVirtualOrderId,
            this.colExecId,
            this.colSenderTargetCompID,
            this.colParentExecId,
            this.colTransactTime,
            this.colSendTime,
            this.colSymbol,
            this.colBuySell,
            this.colManual,
            this.colClientAccount,
            this.colRoTraderId,
            this.colRoAcessorCode,
            this.colOrderId,
            this.colCrossId,
            this.colClOrdId,
            this.colOrigClOrdId,
            this.colExchange,
            this.colSecurityId,
            this.colPriceLimit,
            this.colPriceLimitNoReplace,
            this.colExecPrice,
            this.colSendQty,
            this.colSentQtyNoReplace,
            this.colExecQty,
            this.colRoOpenQty,
            this.colRemainingQty,
            this.colCoefficient,
            this.colMaxShow,
            this.colVolume,
            this.colRealStatus,
            this.colTimeInForce,
            this.colOrderReason,
            this.colRoUserText,
            this.colOmsSpan,
            this.colOmsSpanUnformatted,
            this.colOmsSpan2,
            this.colRoPrint,
            this.colRePrint});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(103)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtgRo.DefaultCellStyle = dataGridViewCellStyle3;
            this.dtgRo.EnableHeadersVisualStyles = false;
            this.errorProvider.SetIconAlignment(this.dtgRo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtgRo.IconAlignment"))));
            this.dtgRo.Name = "dtgRo";
            this.dtgRo.ReadOnly = true;
            this.dtgRo.RowHeadersVisible = false;
            this.dtgRo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgRo.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.dtgRo_CellContextMenuStripNeeded);
            this.dtgRo.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgRo_CellDoubleClick);
            this.dtgRo.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtgRo_CellFormatting);
            this.dtgRo.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dtgRo_CellToolTipTextNeeded);
            this.dtgRo.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtgRo_DataError);
            this.dtgRo.SelectionChanged += new System.EventHandler(this.dtgRo_SelectionChanged);
            // 
            // colRealOrderId
            // 
            this.colRealOrderId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colRealOrderId.DataPropertyName = "OrigRealOrderId";
            this.colRealOrderId.FillWeight = 80F;
            resources.ApplyResources(this.colRealOrderId, "colRealOrderId");
            this.colRealOrderId.Name = "colRealOrderId";
            this.colRealOrderId.ReadOnly = true;
            // 
            // colVirtualOrderId
            // 
            this.colVirtualOrderId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colVirtualOrderId.DataPropertyName = "virtualOrderId";
            this.colVirtualOrderId.FillWeight = 80F;
            resources.ApplyResources(this.colVirtualOrderId, "colVirtualOrderId");
            this.colVirtualOrderId.Name = "colVirtualOrderId";
            this.colVirtualOrderId.ReadOnly = true;
            // 
            // colExecId
            // 
            this.colExecId.DataPropertyName = "ExecId";
            resources.ApplyResources(this.colExecId, "colExecId");
            this.colExecId.Name = "colExecId";
            this.colExecId.ReadOnly = true;
            // 
            // colSenderTargetCompID
            // 
            this.colSenderTargetCompID.DataPropertyName = "SenderTargetCompID";
            resources.ApplyResources(this.colSenderTargetCompID, "colSenderTargetCompID");
            this.colSenderTargetCompID.Name = "colSenderTargetCompID";
            this.colSenderTargetCompID.ReadOnly = true;
            // 
            // colParentExecId
            // 
            this.colParentExecId.DataPropertyName = "ParentExecId";
            resources.ApplyResources(this.colParentExecId, "colParentExecId");
            this.colParentExecId.Name = "colParentExecId";
            this.colParentExecId.ReadOnly = true;
            // 
            // colTransactTime
            // 
            this.colTransactTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colTransactTime.DataPropertyName = "TransactTime";
            dataGridViewCellStyle4.Format = "T";
            dataGridViewCellStyle4.NullValue = null;
            this.colTransactTime.DefaultCellStyle = dataGridViewCellStyle4;
            this.colTransactTime.FillWeight = 80F;
            resources.ApplyResources(this.colTransactTime, "colTransactTime");
            this.colTransactTime.Name = "colTransactTime";
            this.colTransactTime.ReadOnly = true;
            // 
            // colSendTime
            // 
            this.colSendTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colSendTime.DataPropertyName = "SendTime";
            dataGridViewCellStyle5.Format = "T";
            this.colSendTime.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.colSendTime, "colSendTime");
            this.colSendTime.Name = "colSendTime";
            this.colSendTime.ReadOnly = true;
            // 
            // colSymbol
            // 
            this.colSymbol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colSymbol.DataPropertyName = "Symbol";
            resources.ApplyResources(this.colSymbol, "colSymbol");
            this.colSymbol.Name = "colSymbol";
            this.colSymbol.ReadOnly = true;
            // 
            // colBuySell
            // 
            this.colBuySell.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colBuySell.DataPropertyName = "orderSide";
            this.colBuySell.FillWeight = 30F;
            resources.ApplyResources(this.colBuySell, "colBuySell");
            this.colBuySell.Name = "colBuySell";
            this.colBuySell.ReadOnly = true;
            // 
            // colManual
            // 
            this.colManual.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colManual.DataPropertyName = "Manual";
            resources.ApplyResources(this.colManual, "colManual");
            this.colManual.Name = "colManual";
            this.colManual.ReadOnly = true;
            // 
            // colClientAccount
            // 
            this.colClientAccount.DataPropertyName = "ClientAccount";
            resources.ApplyResources(this.colClientAccount, "colClientAccount");
            this.colClientAccount.Name = "colClientAccount";
            this.colClientAccount.ReadOnly = true;
            // 
            // colRoTraderId
            // 
            this.colRoTraderId.DataPropertyName = "TraderID";
            resources.ApplyResources(this.colRoTraderId, "colRoTraderId");
            this.colRoTraderId.Name = "colRoTraderId";
            this.colRoTraderId.ReadOnly = true;
            // 
            // colRoAcessorCode
            // 
            this.colRoAcessorCode.DataPropertyName = "AcessorCode";
            resources.ApplyResources(this.colRoAcessorCode, "colRoAcessorCode");
            this.colRoAcessorCode.Name = "colRoAcessorCode";
            this.colRoAcessorCode.ReadOnly = true;
            // 
            // colOrderId
            // 
            this.colOrderId.DataPropertyName = "OrderId";
            resources.ApplyResources(this.colOrderId, "colOrderId");
            this.colOrderId.Name = "colOrderId";
            this.colOrderId.ReadOnly = true;
            // 
            // colCrossId
            // 
            this.colCrossId.DataPropertyName = "CrossId";
            resources.ApplyResources(this.colCrossId, "colCrossId");
            this.colCrossId.Name = "colCrossId";
            this.colCrossId.ReadOnly = true;
            // 
            // colClOrdId
            // 
            this.colClOrdId.DataPropertyName = "ClOrdId";
            resources.ApplyResources(this.colClOrdId, "colClOrdId");
            this.colClOrdId.Name = "colClOrdId";
            this.colClOrdId.ReadOnly = true;
            // 
            // colOrigClOrdId
            // 
            this.colOrigClOrdId.DataPropertyName = "OrigClOrdId";
            resources.ApplyResources(this.colOrigClOrdId, "colOrigClOrdId");
            this.colOrigClOrdId.Name = "colOrigClOrdId";
            this.colOrigClOrdId.ReadOnly = true;
            // 
            // colExchange
            // 
            this.colExchange.DataPropertyName = "Exchange";
            resources.ApplyResources(this.colExchange, "colExchange");
            this.colExchange.Name = "colExchange";
            this.colExchange.ReadOnly = true;
            // 
            // colSecurityId
            // 
            this.colSecurityId.DataPropertyName = "SecurityId";
            resources.ApplyResources(this.colSecurityId, "colSecurityId");
            this.colSecurityId.Name = "colSecurityId";
            this.colSecurityId.ReadOnly = true;
            // 
            // colPriceLimit
            // 
            this.colPriceLimit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colPriceLimit.DataPropertyName = "PriceLimit";
            this.colPriceLimit.FillWeight = 60F;
            resources.ApplyResources(this.colPriceLimit, "colPriceLimit");
            this.colPriceLimit.Name = "colPriceLimit";
            this.colPriceLimit.ReadOnly = true;
            // 
            // colPriceLimitNoReplace
            // 
            this.colPriceLimitNoReplace.DataPropertyName = "PriceLimit";
            resources.ApplyResources(this.colPriceLimitNoReplace, "colPriceLimitNoReplace");
            this.colPriceLimitNoReplace.Name = "colPriceLimitNoReplace";
            this.colPriceLimitNoReplace.ReadOnly = true;
            // 
            // colExecPrice
            // 
            this.colExecPrice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colExecPrice.DataPropertyName = "AvgPx";
            this.colExecPrice.FillWeight = 70F;
            resources.ApplyResources(this.colExecPrice, "colExecPrice");
            this.colExecPrice.Name = "colExecPrice";
            this.colExecPrice.ReadOnly = true;
            // 
            // colSendQty
            // 
            this.colSendQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colSendQty.DataPropertyName = "OrderQty";
            resources.ApplyResources(this.colSendQty, "colSendQty");
            this.colSendQty.Name = "colSendQty";
            this.colSendQty.ReadOnly = true;
            // 
            // colSentQtyNoReplace
            // 
            this.colSentQtyNoReplace.DataPropertyName = "OrderQty";
            resources.ApplyResources(this.colSentQtyNoReplace, "colSentQtyNoReplace");
            this.colSentQtyNoReplace.Name = "colSentQtyNoReplace";
            this.colSentQtyNoReplace.ReadOnly = true;
            // 
            // colExecQty
            // 
            this.colExecQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colExecQty.DataPropertyName = "cumQty";
            dataGridViewCellStyle6.Format = "N0";
            this.colExecQty.DefaultCellStyle = dataGridViewCellStyle6;
            this.colExecQty.FillWeight = 70F;
            resources.ApplyResources(this.colExecQty, "colExecQty");
            this.colExecQty.Name = "colExecQty";
            this.colExecQty.ReadOnly = true;
            // 
            // colRoOpenQty
            // 
            this.colRoOpenQty.DataPropertyName = "OpenQty";
            resources.ApplyResources(this.colRoOpenQty, "colRoOpenQty");
            this.colRoOpenQty.Name = "colRoOpenQty";
            this.colRoOpenQty.ReadOnly = true;
            // 
            // colRemainingQty
            // 
            this.colRemainingQty.DataPropertyName = "RemainingQty";
            resources.ApplyResources(this.colRemainingQty, "colRemainingQty");
            this.colRemainingQty.Name = "colRemainingQty";
            this.colRemainingQty.ReadOnly = true;
            // 
            // colCoefficient
            // 
            this.colCoefficient.DataPropertyName = "Coefficient";
            resources.ApplyResources(this.colCoefficient, "colCoefficient");
            this.colCoefficient.Name = "colCoefficient";
            this.colCoefficient.ReadOnly = true;
            // 
            // colMaxShow
            // 
            this.colMaxShow.DataPropertyName = "MaxShow";
            resources.ApplyResources(this.colMaxShow, "colMaxShow");
            this.colMaxShow.Name = "colMaxShow";
            this.colMaxShow.ReadOnly = true;
            // 
            // colVolume
            // 
            this.colVolume.DataPropertyName = "ExecCashQty";
            dataGridViewCellStyle7.Format = "N2";
            this.colVolume.DefaultCellStyle = dataGridViewCellStyle7;
            this.colVolume.FillWeight = 70F;
            resources.ApplyResources(this.colVolume, "colVolume");
            this.colVolume.Name = "colVolume";
            this.colVolume.ReadOnly = true;
            // 
            // colRealStatus
            // 
            this.colRealStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colRealStatus.DataPropertyName = "StatusString";
            resources.ApplyResources(this.colRealStatus, "colRealStatus");
            this.colRealStatus.Name = "colRealStatus";
            this.colRealStatus.ReadOnly = true;
            // 
            // colTimeInForce
            // 
            this.colTimeInForce.DataPropertyName = "TimeInForceString";
            resources.ApplyResources(this.colTimeInForce, "colTimeInForce");
            this.colTimeInForce.Name = "colTimeInForce";
            this.colTimeInForce.ReadOnly = true;
            // 
            // colOrderReason
            // 
            this.colOrderReason.DataPropertyName = "OrderReasonString";
            resources.ApplyResources(this.colOrderReason, "colOrderReason");
            this.colOrderReason.Name = "colOrderReason";
            this.colOrderReason.ReadOnly = true;
            // 
            // colRoUserText
            // 
            this.colRoUserText.DataPropertyName = "UserText";
            resources.ApplyResources(this.colRoUserText, "colRoUserText");
            this.colRoUserText.Name = "colRoUserText";
            this.colRoUserText.ReadOnly = true;
            // 
            // colOmsSpan
            // 
            this.colOmsSpan.DataPropertyName = "OmsSpan";
            resources.ApplyResources(this.colOmsSpan, "colOmsSpan");
            this.colOmsSpan.Name = "colOmsSpan";
            this.colOmsSpan.ReadOnly = true;
            // 
            // colOmsSpanUnformatted
            // 
            this.colOmsSpanUnformatted.DataPropertyName = "OmsSpanUnformatted";
            resources.ApplyResources(this.colOmsSpanUnformatted, "colOmsSpanUnformatted");
            this.colOmsSpanUnformatted.Name = "colOmsSpanUnformatted";
            this.colOmsSpanUnformatted.ReadOnly = true;
            // 
            // colOmsSpan2
            // 
            this.colOmsSpan2.DataPropertyName = "OmsSpan2";
            resources.ApplyResources(this.colOmsSpan2, "colOmsSpan2");
            this.colOmsSpan2.Name = "colOmsSpan2";
            this.colOmsSpan2.ReadOnly = true;
            // 
            // colRoPrint
            // 
            this.colRoPrint.DataPropertyName = "RoPrint";
            resources.ApplyResources(this.colRoPrint, "colRoPrint");
            this.colRoPrint.Name = "colRoPrint";
            this.colRoPrint.ReadOnly = true;
            // 
            // colRePrint
            // 
            this.colRePrint.DataPropertyName = "RePrint";
            resources.ApplyResources(this.colRePrint, "colRePrint");
            this.colRePrint.Name = "colRePrint";
            this.colRePrint.ReadOnly = true;
            // 
            // pnlVo
            // 
            this.pnlVo.BackColor = System.Drawing.Color.White;
            this.pnlVo.Controls.Add(this.tlpBottonButtons);
            this.pnlVo.Controls.Add(this.pnlFilterDesc);
            this.pnlVo.Controls.Add(this.btnRefreshVos);
            this.pnlVo.Controls.Add(this.lblVoStatus);
            this.pnlVo.Controls.Add(this.ucAutoFilter);
            this.pnlVo.Controls.Add(this.pnlUpdating);
            this.pnlVo.Controls.Add(this.dtgVo);
            this.errorProvider.SetIconAlignment(this.pnlVo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlVo.IconAlignment"))));
            resources.ApplyResources(this.pnlVo, "pnlVo");
            this.pnlVo.Name = "pnlVo";
            this.pnlVo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlVo_MouseDown);
            // 
            // tlpBottonButtons
            // 
            resources.ApplyResources(this.tlpBottonButtons, "tlpBottonButtons");
            this.tlpBottonButtons.Controls.Add(this.tlpSpeed, 5, 1);
            this.tlpBottonButtons.Controls.Add(this.pnlGroup, 3, 0);
            this.tlpBottonButtons.Controls.Add(this.tlpHide, 5, 0);
            this.tlpBottonButtons.Controls.Add(this.pnlBuyAndSell, 0, 0);
            this.tlpBottonButtons.Controls.Add(this.btnNoSideDropdown, 1, 0);
            this.tlpBottonButtons.Controls.Add(this.ucQuickOrderShortcut, 2, 0);
            this.tlpBottonButtons.Controls.Add(this.tlpSelectAndCancel, 4, 1);
            this.tlpBottonButtons.Controls.Add(this.tlpReplace, 4, 0);
            this.tlpBottonButtons.Name = "tlpBottonButtons";
            this.tlpBottonButtons.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tlpBottonButtons_MouseDown);
            // 
            // tlpSpeed
            // 
            resources.ApplyResources(this.tlpSpeed, "tlpSpeed");
            this.tlpSpeed.Controls.Add(this.btnMakeFaster, 1, 0);
            this.tlpSpeed.Controls.Add(this.btnMakeSlower, 0, 0);
            this.tlpSpeed.Name = "tlpSpeed";
            // 
            // btnMakeFaster
            // 
            resources.ApplyResources(this.btnMakeFaster, "btnMakeFaster");
            this.errorProvider.SetIconAlignment(this.btnMakeFaster, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnMakeFaster.IconAlignment"))));
            this.btnMakeFaster.Name = "btnMakeFaster";
            this.btnMakeFaster.UseVisualStyleBackColor = true;
            this.btnMakeFaster.Click += new System.EventHandler(this.btnMakeFaster_Click);
            // 
            // btnMakeSlower
            // 
            resources.ApplyResources(this.btnMakeSlower, "btnMakeSlower");
            this.errorProvider.SetIconAlignment(this.btnMakeSlower, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnMakeSlower.IconAlignment"))));
            this.btnMakeSlower.Name = "btnMakeSlower";
            this.btnMakeSlower.UseVisualStyleBackColor = true;
            this.btnMakeSlower.Click += new System.EventHandler(this.btnMakeSlower_Click);
            // 
            // pnlGroup
            // 
            resources.ApplyResources(this.pnlGroup, "pnlGroup");
            this.pnlGroup.Controls.Add(this.tlpGroupMembers);
            this.pnlGroup.Controls.Add(this.btnSelectGroup);
            this.pnlGroup.Name = "pnlGroup";
            this.tlpBottonButtons.SetRowSpan(this.pnlGroup, 2);
            this.pnlGroup.SizeChanged += new System.EventHandler(this.pnlGroup_SizeChanged);
            // 
            // tlpGroupMembers
            // 
            resources.ApplyResources(this.tlpGroupMembers, "tlpGroupMembers");
            this.tlpGroupMembers.Controls.Add(this.lblQtyGroupMember, 0, 0);
            this.tlpGroupMembers.Controls.Add(this.lblGroupName, 1, 0);
            this.tlpGroupMembers.Name = "tlpGroupMembers";
            // 
            // lblQtyGroupMember
            // 
            resources.ApplyResources(this.lblQtyGroupMember, "lblQtyGroupMember");
            this.lblQtyGroupMember.ForeColor = System.Drawing.Color.Gray;
            this.lblQtyGroupMember.Name = "lblQtyGroupMember";
            // 
            // lblGroupName
            // 
            this.lblGroupName.AutoEllipsis = true;
            resources.ApplyResources(this.lblGroupName, "lblGroupName");
            this.lblGroupName.ForeColor = System.Drawing.Color.DimGray;
            this.lblGroupName.Name = "lblGroupName";
            // 
            // btnSelectGroup
            // 
            resources.ApplyResources(this.btnSelectGroup, "btnSelectGroup");
            this.btnSelectGroup.Name = "btnSelectGroup";
            this.btnSelectGroup.UseVisualStyleBackColor = true;
            this.btnSelectGroup.TextChanged += new System.EventHandler(this.btnSelectGroup_TextChanged);
            this.btnSelectGroup.Click += new System.EventHandler(this.btnSelectGroup_Click);
            // 
            // tlpHide
            // 
            resources.ApplyResources(this.tlpHide, "tlpHide");
            this.tlpHide.Controls.Add(this.btnEraseExtension, 1, 0);
            this.tlpHide.Controls.Add(this.btnHide, 0, 0);
            this.tlpHide.Name = "tlpHide";
            // 
            // btnEraseExtension
            // 
            resources.ApplyResources(this.btnEraseExtension, "btnEraseExtension");
            this.errorProvider.SetIconAlignment(this.btnEraseExtension, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnEraseExtension.IconAlignment"))));
            this.btnEraseExtension.Name = "btnEraseExtension";
            this.btnEraseExtension.UseVisualStyleBackColor = true;
            this.btnEraseExtension.Click += new System.EventHandler(this.btnEraseExtension_Click);
            // 
            // btnHide
            // 
            resources.ApplyResources(this.btnHide, "btnHide");
            this.errorProvider.SetIconAlignment(this.btnHide, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnHide.IconAlignment"))));
            this.btnHide.Name = "btnHide";
            this.btnHide.UseVisualStyleBackColor = true;
            this.btnHide.TextChanged += new System.EventHandler(this.btnHide_TextChanged);
            this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // pnlBuyAndSell
            // 
            resources.ApplyResources(this.pnlBuyAndSell, "pnlBuyAndSell");
            this.pnlBuyAndSell.Controls.Add(this.lblRobotHistory);
            this.pnlBuyAndSell.Controls.Add(this.btnBuy);
            this.pnlBuyAndSell.Controls.Add(this.btnSell);
            this.pnlBuyAndSell.Name = "pnlBuyAndSell";
            this.tlpBottonButtons.SetRowSpan(this.pnlBuyAndSell, 2);
            // 
            // lblRobotHistory
            // 
            resources.ApplyResources(this.lblRobotHistory, "lblRobotHistory");
            this.lblRobotHistory.Name = "lblRobotHistory";
            // 
            // btnBuy
            // 
            resources.ApplyResources(this.btnBuy, "btnBuy");
            this.errorProvider.SetIconAlignment(this.btnBuy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnBuy.IconAlignment"))));
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.UseVisualStyleBackColor = true;
            this.btnBuy.VisibleChanged += new System.EventHandler(this.btnBuy_VisibleChanged);
            this.btnBuy.Click += new System.EventHandler(this.btnBuy_Click);
            this.btnBuy.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnBuy_MouseDown);
            // 
            // btnSell
            // 
            resources.ApplyResources(this.btnSell, "btnSell");
            this.errorProvider.SetIconAlignment(this.btnSell, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnSell.IconAlignment"))));
            this.btnSell.Name = "btnSell";
            this.btnSell.UseVisualStyleBackColor = true;
            this.btnSell.VisibleChanged += new System.EventHandler(this.btnSell_VisibleChanged);
            this.btnSell.Click += new System.EventHandler(this.btnSell_Click);
            this.btnSell.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSell_MouseDown);
            // 
            // btnNoSideDropdown
            // 
            resources.ApplyResources(this.btnNoSideDropdown, "btnNoSideDropdown");
            this.errorProvider.SetIconAlignment(this.btnNoSideDropdown, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnNoSideDropdown.IconAlignment"))));
            this.btnNoSideDropdown.Name = "btnNoSideDropdown";
            this.tlpBottonButtons.SetRowSpan(this.btnNoSideDropdown, 2);
            this.btnNoSideDropdown.UseVisualStyleBackColor = true;
            this.btnNoSideDropdown.Click += new System.EventHandler(this.btnNoSideDropdown_Click);
            this.btnNoSideDropdown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnNoSideDropdown_MouseDown);
            // 
            // ucQuickOrderShortcut
            // 
            resources.ApplyResources(this.ucQuickOrderShortcut, "ucQuickOrderShortcut");
            this.errorProvider.SetIconAlignment(this.ucQuickOrderShortcut, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ucQuickOrderShortcut.IconAlignment"))));
            this.ucQuickOrderShortcut.Name = "ucQuickOrderShortcut";
            this.tlpBottonButtons.SetRowSpan(this.ucQuickOrderShortcut, 2);
            // 
            // tlpSelectAndCancel
            // 
            resources.ApplyResources(this.tlpSelectAndCancel, "tlpSelectAndCancel");
            this.tlpSelectAndCancel.Controls.Add(this.btnCancelExtension, 2, 0);
            this.tlpSelectAndCancel.Controls.Add(this.btnSelectAll, 0, 0);
            this.tlpSelectAndCancel.Controls.Add(this.btnCancel, 1, 0);
            this.tlpSelectAndCancel.Name = "tlpSelectAndCancel";
            // 
            // btnCancelExtension
            // 
            resources.ApplyResources(this.btnCancelExtension, "btnCancelExtension");
            this.errorProvider.SetIconAlignment(this.btnCancelExtension, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnCancelExtension.IconAlignment"))));
            this.btnCancelExtension.Name = "btnCancelExtension";
            this.btnCancelExtension.UseVisualStyleBackColor = true;
            this.btnCancelExtension.Click += new System.EventHandler(this.btnCancelExtension_Click);
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.errorProvider.SetIconAlignment(this.btnSelectAll, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnSelectAll.IconAlignment"))));
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.TextChanged += new System.EventHandler(this.btnSelectAll_TextChanged);
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.errorProvider.SetIconAlignment(this.btnCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnCancel.IconAlignment"))));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.TextChanged += new System.EventHandler(this.btnCancel_TextChanged);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tlpReplace
            // 
            resources.ApplyResources(this.tlpReplace, "tlpReplace");
            this.tlpReplace.Controls.Add(this.btnReplaceVo, 0, 0);
            this.tlpReplace.Controls.Add(this.btnPauseResume, 1, 0);
            this.tlpReplace.Controls.Add(this.btnPauseResumeExtension, 2, 0);
            this.tlpReplace.Name = "tlpReplace";
            // 
            // btnReplaceVo
            // 
            resources.ApplyResources(this.btnReplaceVo, "btnReplaceVo");
            this.errorProvider.SetIconAlignment(this.btnReplaceVo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnReplaceVo.IconAlignment"))));
            this.btnReplaceVo.Name = "btnReplaceVo";
            this.btnReplaceVo.UseVisualStyleBackColor = true;
            this.btnReplaceVo.TextChanged += new System.EventHandler(this.btnReplaceVo_TextChanged);
            this.btnReplaceVo.Click += new System.EventHandler(this.btnReplaceVo_Click);
            // 
            // btnPauseResume
            // 
            resources.ApplyResources(this.btnPauseResume, "btnPauseResume");
            this.errorProvider.SetIconAlignment(this.btnPauseResume, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnPauseResume.IconAlignment"))));
            this.btnPauseResume.Name = "btnPauseResume";
            this.btnPauseResume.UseVisualStyleBackColor = true;
            this.btnPauseResume.TextChanged += new System.EventHandler(this.btnPauseResume_TextChanged);
            this.btnPauseResume.Click += new System.EventHandler(this.btnPauseResume_Click);
            // 
            // btnPauseResumeExtension
            // 
            resources.ApplyResources(this.btnPauseResumeExtension, "btnPauseResumeExtension");
            this.errorProvider.SetIconAlignment(this.btnPauseResumeExtension, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnPauseResumeExtension.IconAlignment"))));
            this.btnPauseResumeExtension.Name = "btnPauseResumeExtension";
            this.btnPauseResumeExtension.UseVisualStyleBackColor = true;
            this.btnPauseResumeExtension.Click += new System.EventHandler(this.btnPauseResumeExtension_Click);
            // 
            // btnRefreshVos
            // 
            resources.ApplyResources(this.btnRefreshVos, "btnRefreshVos");
            this.errorProvider.SetIconAlignment(this.btnRefreshVos, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnRefreshVos.IconAlignment"))));
            this.btnRefreshVos.Name = "btnRefreshVos";
            this.btnRefreshVos.UseVisualStyleBackColor = true;
            this.btnRefreshVos.Click += new System.EventHandler(this.btnRefreshVos_Click);
            // 
            // lblVoStatus
            // 
            resources.ApplyResources(this.lblVoStatus, "lblVoStatus");
            this.lblVoStatus.AutoEllipsis = true;
            this.lblVoStatus.BackColor = System.Drawing.SystemColors.Info;
            this.errorProvider.SetIconAlignment(this.lblVoStatus, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblVoStatus.IconAlignment"))));
            this.lblVoStatus.Name = "lblVoStatus";
            // 
            // ucAutoFilter
            // 
            this.ucAutoFilter.Active = true;
            resources.ApplyResources(this.ucAutoFilter, "ucAutoFilter");
            this.ucAutoFilter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.errorProvider.SetIconAlignment(this.ucAutoFilter, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ucAutoFilter.IconAlignment"))));
            this.ucAutoFilter.Name = "ucAutoFilter";
            this.ucAutoFilter.OkButtonVisible = false;
            this.ucAutoFilter.TextChangedDelay = 500;
            this.ucAutoFilter.WatchKeyPressAtParentForm = false;
            this.ucAutoFilter.VisibleChanged += new System.EventHandler(this.ucAutoFilter_VisibleChanged);
            // 
            // pnlUpdating
            // 
            resources.ApplyResources(this.pnlUpdating, "pnlUpdating");
            this.pnlUpdating.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.pnlUpdating.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlUpdating.Controls.Add(this.lblCloseUpdatingMsg);
            this.pnlUpdating.Controls.Add(this.lblNumReceivedMsgs);
            this.pnlUpdating.Controls.Add(this.label11);
            this.pnlUpdating.Controls.Add(this.label9);
            this.errorProvider.SetIconAlignment(this.pnlUpdating, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlUpdating.IconAlignment"))));
            this.pnlUpdating.Name = "pnlUpdating";
            // 
            // lblCloseUpdatingMsg
            // 
            resources.ApplyResources(this.lblCloseUpdatingMsg, "lblCloseUpdatingMsg");
            this.errorProvider.SetIconAlignment(this.lblCloseUpdatingMsg, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblCloseUpdatingMsg.IconAlignment"))));
            this.lblCloseUpdatingMsg.Name = "lblCloseUpdatingMsg";
            this.lblCloseUpdatingMsg.Click += new System.EventHandler(this.lblCloseUpdatingMsg_Click);
            // 
            // lblNumReceivedMsgs
            // 
            resources.ApplyResources(this.lblNumReceivedMsgs, "lblNumReceivedMsgs");
            this.errorProvider.SetIconAlignment(this.lblNumReceivedMsgs, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblNumReceivedMsgs.IconAlignment"))));
            this.lblNumReceivedMsgs.Name = "lblNumReceivedMsgs";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.errorProvider.SetIconAlignment(this.label11, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label11.IconAlignment"))));
            this.label11.Name = "label11";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.errorProvider.SetIconAlignment(this.label9, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label9.IconAlignment"))));
            this.label9.Name = "label9";
            // 
            // dtgVo
            // 
            this.dtgVo.AllowDrop = true;
            this.dtgVo.AllowUserToAddRows = false;
            this.dtgVo.AllowUserToDeleteRows = false;
            this.dtgVo.AllowUserToOrderColumns = true;
            this.dtgVo.AllowUserToResizeRows = false;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dtgVo.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.dtgVo, "dtgVo");
            this.dtgVo.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.ButtonFace;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtgVo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dtgVo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtgVo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCreateTime,
            this.colVoRobotId,
            this.colVirtualOrder,
            this.colVoOrderId,
            this.colPushId,
            this.colVoClOrdId,
            this.colVoOrigClOrdId,
            this.colAuthID,
            this.colVirtSymbol,
            this.colEnteringFirm,
            this.colEnteringFirmName,
            this.colVoSymbol0,
            this.colVoSymbol1,
            this.colOrderSide,
            this.colNumEffectiveLegs,
            this.colStatus,
            this.colStrategy,
            this.colStrategyParams,
            this.colClientName,
            this.colVoClientAccount,
            this.colTraderId,
            this.colTraderRole,
            this.colVoAcessorCode,
            this.colIssuer,
            this.colOrigTraderId,
            this.colOnBehalfOfTraderId,
            this.colUserText,
            this.colSpeed,
            this.colPriority,
            this.colQty,
            this.colVoQty0,
            this.colVoQty1,
            this.colLeavesQty,
            this.colVoExecQty,
            this.colVoExecQty0,
            this.colVoExecQty1,
            this.colVoOrderQty,
            this.colFinancialLim,
            this.colMarketQty,
            this.colMarketIgnoredQty,
            this.colLMarketAccumQty,
            this.colStartSniperPx,
            this.colStartSniperQty,
            this.colMarketParticipation,
            this.colVirtTotalValue,
            this.colVwapInterval,
            this.colVoPriceLimit,
            this.colInputPrice,
            this.colMarketDif,
            this.colExecCoef,
            this.colSelCoef,
            this.colMarketCoef,
            this.colUsedCoef,
            this.colStopSendCoef,
            this.colStopTriggerCoef,
            this.colAvgPrice,
            this.colMarketPrice,
            this.colDayPrice,
            this.colOpenQty,
            this.colOpenPrice,
            this.colShortQty,
            this.colShortPx,
            this.colCoefOnMissResolution,
            this.colCoefOnMissLegPxInc,
            this.colBestCounterOffer,
            this.colGain,
            this.colVoPercGain,
            this.colVoOmsSpan,
            this.colExecDelta,
            this.colMarketDelta,
            this.colExecVega,
            this.colMarketVega,
            this.colLastRealExecTime,
            this.colLastRealSendTime,
            this.colStartTime,
            this.colSuspendTime,
            this.colEndTime,
            this.colEndDate,
            this.colStartDate,
            this.colDate,
            this.colNrSent,
            this.colNrExecuted,
            this.colNrCanceled,
            this.colNrRejected,
            this.colNrReplaced,
            this.colNrOverrun,
            this.colSendingTime,
            this.colLatencyInfo,
            this.colVoPrint,
            this.colVePrint});
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(103)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtgVo.DefaultCellStyle = dataGridViewCellStyle10;
            this.dtgVo.EnableHeadersVisualStyles = false;
            this.errorProvider.SetIconAlignment(this.dtgVo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtgVo.IconAlignment"))));
            this.dtgVo.Name = "dtgVo";
            this.dtgVo.ReadOnly = true;
            this.dtgVo.RowHeadersVisible = false;
            this.dtgVo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgVo.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgVo_CellClick);
            this.dtgVo.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.dtgVo_CellContextMenuStripNeeded);
            this.dtgVo.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgVo_CellDoubleClick);
            this.dtgVo.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtgVo_CellFormatting);
            this.dtgVo.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dtgVo_CellPainting);
            this.dtgVo.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dtgVo_CellToolTipTextNeeded);
            this.dtgVo.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtgVo_DataError);
            this.dtgVo.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dtgVo_RowsRemoved);
            this.dtgVo.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dtgVo_Scroll);
            this.dtgVo.SelectionChanged += new System.EventHandler(this.dtgVo_SelectionChanged);
            this.dtgVo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtgVo_KeyDown);
            this.dtgVo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dtgVo_MouseUp);
            // 
            // colCreateTime
            // 
            this.colCreateTime.DataPropertyName = "CreateTime";
            resources.ApplyResources(this.colCreateTime, "colCreateTime");
            this.colCreateTime.Name = "colCreateTime";
            this.colCreateTime.ReadOnly = true;
            // 
            // colVoRobotId
            // 
            this.colVoRobotId.DataPropertyName = "RobotId";
            resources.ApplyResources(this.colVoRobotId, "colVoRobotId");
            this.colVoRobotId.Name = "colVoRobotId";
            this.colVoRobotId.ReadOnly = true;
            // 
            // colVirtualOrder
            // 
            this.colVirtualOrder.DataPropertyName = "VirtualOrderId";
            this.colVirtualOrder.FillWeight = 2F;
            resources.ApplyResources(this.colVirtualOrder, "colVirtualOrder");
            this.colVirtualOrder.Name = "colVirtualOrder";
            this.colVirtualOrder.ReadOnly = true;
            // 
            // colVoOrderId
            // 
            this.colVoOrderId.DataPropertyName = "OrderId";
            resources.ApplyResources(this.colVoOrderId, "colVoOrderId");
            this.colVoOrderId.Name = "colVoOrderId";
            this.colVoOrderId.ReadOnly = true;
            // 
            // colPushId
            // 
            this.colPushId.DataPropertyName = "PushID";
            resources.ApplyResources(this.colPushId, "colPushId");
            this.colPushId.Name = "colPushId";
            this.colPushId.ReadOnly = true;
            // 
            // colVoClOrdId
            // 
            this.colVoClOrdId.DataPropertyName = "ClOrdId";
            resources.ApplyResources(this.colVoClOrdId, "colVoClOrdId");
            this.colVoClOrdId.Name = "colVoClOrdId";
            this.colVoClOrdId.ReadOnly = true;
            // 
            // colVoOrigClOrdId
            // 
            this.colVoOrigClOrdId.DataPropertyName = "OrigClOrdId";
            resources.ApplyResources(this.colVoOrigClOrdId, "colVoOrigClOrdId");
            this.colVoOrigClOrdId.Name = "colVoOrigClOrdId";
            this.colVoOrigClOrdId.ReadOnly = true;
            // 
            // colAuthID
            // 
            this.colAuthID.DataPropertyName = "AuthID";
            resources.ApplyResources(this.colAuthID, "colAuthID");
            this.colAuthID.Name = "colAuthID";
            this.colAuthID.ReadOnly = true;
            // 
            // colVirtSymbol
            // 
            this.colVirtSymbol.DataPropertyName = "Symbol";
            this.colVirtSymbol.FillWeight = 3F;
            resources.ApplyResources(this.colVirtSymbol, "colVirtSymbol");
            this.colVirtSymbol.Name = "colVirtSymbol";
            this.colVirtSymbol.ReadOnly = true;
            // 
            // colEnteringFirm
            // 
            this.colEnteringFirm.DataPropertyName = "EnteringFirm";
            resources.ApplyResources(this.colEnteringFirm, "colEnteringFirm");
            this.colEnteringFirm.Name = "colEnteringFirm";
            this.colEnteringFirm.ReadOnly = true;
            // 
            // colEnteringFirmName
            // 
            this.colEnteringFirmName.DataPropertyName = "EnteringFirmName";
            resources.ApplyResources(this.colEnteringFirmName, "colEnteringFirmName");
            this.colEnteringFirmName.Name = "colEnteringFirmName";
            this.colEnteringFirmName.ReadOnly = true;
            // 
            // colVoSymbol0
            // 
            this.colVoSymbol0.DataPropertyName = "Symbol0";
            resources.ApplyResources(this.colVoSymbol0, "colVoSymbol0");
            this.colVoSymbol0.Name = "colVoSymbol0";
            this.colVoSymbol0.ReadOnly = true;
            // 
            // colVoSymbol1
            // 
            this.colVoSymbol1.DataPropertyName = "Symbol1";
            resources.ApplyResources(this.colVoSymbol1, "colVoSymbol1");
            this.colVoSymbol1.Name = "colVoSymbol1";
            this.colVoSymbol1.ReadOnly = true;
            // 
            // colOrderSide
            // 
            this.colOrderSide.DataPropertyName = "OrderSide";
            this.colOrderSide.FillWeight = 2F;
        }

        #endregion
    }
}
