namespace LorraLin.Interface.Core.Orders
{
    partial class FrmOrder
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmOrder));
            this.cmbSymbol = new LorraLin.Interface.Core.CmbSymbol2();
            this.cmbParentOrder = new System.Windows.Forms.ComboBox();
            this.nudCashQty = new System.Windows.Forms.NumericUpDown();
            this.nudOrderQty = new System.Windows.Forms.NumericUpDown();
            this.lblPriceInfo = new System.Windows.Forms.Label();
            this.lblParentOrderInfo = new System.Windows.Forms.Label();
            this.lblQtyInfo = new System.Windows.Forms.Label();
            this.lblCashQty = new System.Windows.Forms.Label();
            this.lblClient = new System.Windows.Forms.Label();
            this.lblQty = new System.Windows.Forms.Label();
            this.lblParentOrder = new System.Windows.Forms.Label();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.btnBuy = new System.Windows.Forms.Button();
            this.rbtBuy = new System.Windows.Forms.RadioButton();
            this.rbtSell = new System.Windows.Forms.RadioButton();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSell = new System.Windows.Forms.Button();
            this.btnReplace = new System.Windows.Forms.Button();
            this.btnTools = new System.Windows.Forms.Button();
            this.ctxTools = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiShowBook = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowBookOnNewDialogs = new System.Windows.Forms.ToolStripMenuItem();
            this.extraFieldsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiBiOrderFields = new System.Windows.Forms.ToolStripMenuItem();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.nudMaxShow = new System.Windows.Forms.NumericUpDown();
            this.cmbClient = new LorraLin.Interface.Core.CmbClientAccount();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.txtPrice = new System.Windows.Forms.TextBox();
            this.dtpExpireDate = new System.Windows.Forms.DateTimePicker();
            this.cmbTimeInForce = new System.Windows.Forms.ComboBox();
            this.lblTimeInForce = new System.Windows.Forms.Label();
            this.picFractionary = new System.Windows.Forms.PictureBox();
            this.lblMaxShow = new System.Windows.Forms.Label();
            this.btnApplyPriceLimit = new System.Windows.Forms.PictureBox();
            this.lblPrice = new System.Windows.Forms.Label();
            this.chkCreateGroup = new System.Windows.Forms.CheckBox();
            this.chkPrice = new System.Windows.Forms.CheckBox();
            this.pnlBiProperties = new System.Windows.Forms.Panel();
            this.chkOverrideChecks = new System.Windows.Forms.CheckBox();
            this.chkBiManualFill = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tlpParamsButtonsAndBook = new System.Windows.Forms.TableLayoutPanel();
            this.tlpParams = new System.Windows.Forms.TableLayoutPanel();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudCashQty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOrderQty)).BeginInit();
            this.ctxTools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxShow)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFractionary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnApplyPriceLimit)).BeginInit();
            this.pnlBiProperties.SuspendLayout();
            this.tlpParamsButtonsAndBook.SuspendLayout();
            this.tlpParams.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbSymbol
            // 
            this.cmbSymbol.AllowResizeDropDown = true;
            this.cmbSymbol.ControlSize = new System.Drawing.Size(1, 1);
            this.cmbSymbol.CustomFilterText = null;
            this.cmbSymbol.DropSize = new System.Drawing.Size(121, 106);
            resources.ApplyResources(this.cmbSymbol, "cmbSymbol");
            this.cmbSymbol.Name = "cmbSymbol";
            this.cmbSymbol.SelectionStart2 = 0;
            this.cmbSymbol.TextChanged += new System.EventHandler(this.cmbSymbol_TextChanged);
            this.cmbSymbol.Validating += new System.ComponentModel.CancelEventHandler(this.cmbSymbol_Validating);
            // 
            // cmbParentOrder
            // 
            this.cmbParentOrder.DropDownWidth = 400;
            this.cmbParentOrder.FormattingEnabled = true;
            this.warningProvider.SetIconAlignment(this.cmbParentOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbParentOrder.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.cmbParentOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbParentOrder.IconAlignment1"))));
            resources.ApplyResources(this.cmbParentOrder, "cmbParentOrder");
            this.cmbParentOrder.Name = "cmbParentOrder";
            this.cmbParentOrder.DropDown += new System.EventHandler(this.cmbParentOrder_DropDown);
            this.cmbParentOrder.SelectedIndexChanged += new System.EventHandler(this.cmbParentOrder_SelectedIndexChanged);
            // 
            // nudCashQty
            // 
            this.errorProvider.SetIconAlignment(this.nudCashQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudCashQty.IconAlignment"))));
            this.warningProvider.SetIconAlignment(this.nudCashQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudCashQty.IconAlignment1"))));
            this.nudCashQty.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            resources.ApplyResources(this.nudCashQty, "nudCashQty");
            this.nudCashQty.Maximum = new decimal(new int[] {
            2000000000,
            0,
            0,
            0});
            this.nudCashQty.Name = "nudCashQty";
            this.nudCashQty.ValueChanged += new System.EventHandler(this.nudVolume_ValueChanged);
            this.nudCashQty.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudVolume_KeyUp);
            // 
            // nudOrderQty
            // 
            this.errorProvider.SetIconAlignment(this.nudOrderQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudOrderQty.IconAlignment"))));
            this.warningProvider.SetIconAlignment(this.nudOrderQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudOrderQty.IconAlignment1"))));
            this.nudOrderQty.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            resources.ApplyResources(this.nudOrderQty, "nudOrderQty");
            this.nudOrderQty.Maximum = new decimal(new int[] {
            2000000000,
            0,
            0,
            0});
            this.nudOrderQty.Name = "nudOrderQty";
            this.nudOrderQty.ValueChanged += new System.EventHandler(this.nudOrderQty_ValueChanged);
            this.nudOrderQty.Validating += new System.ComponentModel.CancelEventHandler(this.nudOrderQty_Validating);
            // 
            // lblPriceInfo
            // 
            resources.ApplyResources(this.lblPriceInfo, "lblPriceInfo");
            this.lblPriceInfo.ForeColor = System.Drawing.Color.Gray;
            this.lblPriceInfo.Name = "lblPriceInfo";
            // 
            // lblParentOrderInfo
            // 
            this.lblParentOrderInfo.AutoEllipsis = true;
            this.lblParentOrderInfo.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblParentOrderInfo, "lblParentOrderInfo");
            this.lblParentOrderInfo.Name = "lblParentOrderInfo";
            this.lblParentOrderInfo.Click += new System.EventHandler(this.lblParentOrderInfo_Click);
            // 
            // lblQtyInfo
            // 
            this.lblQtyInfo.AutoEllipsis = true;
            this.lblQtyInfo.ForeColor = System.Drawing.Color.Gray;
            this.warningProvider.SetIconAlignment(this.lblQtyInfo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblQtyInfo.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.lblQtyInfo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblQtyInfo.IconAlignment1"))));
            resources.ApplyResources(this.lblQtyInfo, "lblQtyInfo");
            this.lblQtyInfo.Name = "lblQtyInfo";
            // 
            // lblCashQty
            // 
            resources.ApplyResources(this.lblCashQty, "lblCashQty");
            this.lblCashQty.Name = "lblCashQty";
            // 
            // lblClient
            // 
            resources.ApplyResources(this.lblClient, "lblClient");
            this.lblClient.Name = "lblClient";
            // 
            // lblQty
            // 
            resources.ApplyResources(this.lblQty, "lblQty");
            this.lblQty.Name = "lblQty";
            // 
            // lblParentOrder
            // 
            this.lblParentOrder.AutoEllipsis = true;
            resources.ApplyResources(this.lblParentOrder, "lblParentOrder");
            this.lblParentOrder.Name = "lblParentOrder";
            // 
            // lblSymbol
            // 
            resources.ApplyResources(this.lblSymbol, "lblSymbol");
            this.lblSymbol.Name = "lblSymbol";
            // 
            // btnBuy
            // 
            resources.ApplyResources(this.btnBuy, "btnBuy");
            this.btnBuy.Image = global::LorraLin.Interface.Core.Properties.Resources.button_add;
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.UseVisualStyleBackColor = true;
            this.btnBuy.Click += new System.EventHandler(this.btnBuy_Click);
            // 
            // rbtBuy
            // 
            this.rbtBuy.AutoEllipsis = true;
            resources.ApplyResources(this.rbtBuy, "rbtBuy");
            this.rbtBuy.Name = "rbtBuy";
            this.rbtBuy.TabStop = true;
            this.rbtBuy.UseVisualStyleBackColor = true;
            this.rbtBuy.CheckedChanged += new System.EventHandler(this.rbtBuy_CheckedChanged);
            // 
            // rbtSell
            // 
            resources.ApplyResources(this.rbtSell, "rbtSell");
            this.rbtSell.Name = "rbtSell";
            this.rbtSell.TabStop = true;
            this.rbtSell.UseVisualStyleBackColor = true;
            this.rbtSell.CheckedChanged += new System.EventHandler(this.rbtSell_CheckedChanged);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSell
            // 
            this.btnSell.Image = global::LorraLin.Interface.Core.Properties.Resources.button_subtract;
            resources.ApplyResources(this.btnSell, "btnSell");
            this.btnSell.Name = "btnSell";
            this.btnSell.UseVisualStyleBackColor = true;
            this.btnSell.Click += new System.EventHandler(this.btnSell_Click);
            // 
            // btnReplace
            // 
            this.btnReplace.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
            resources.ApplyResources(this.btnReplace, "btnReplace");
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.UseVisualStyleBackColor = true;
            this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
            // 
            // btnTools
            // 
            this.btnTools.Image = global::LorraLin.Interface.Core.Properties.Resources.tools_icon;
            resources.ApplyResources(this.btnTools, "btnTools");
            this.btnTools.Name = "btnTools";
            this.btnTools.UseVisualStyleBackColor = true;
            this.btnTools.Click += new System.EventHandler(this.btnTools_Click);
            // 
            // ctxTools
            // 
            this.ctxTools.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiShowBook,
            this.tsiShowBookOnNewDialogs,
            this.extraFieldsToolStripMenuItem});
            this.ctxTools.Name = "ctxTools";
            resources.ApplyResources(this.ctxTools, "ctxTools");
            // 
            // tsiShowBook
            // 
            this.tsiShowBook.CheckOnClick = true;
            this.tsiShowBook.Name = "tsiShowBook";
            resources.ApplyResources(this.tsiShowBook, "tsiShowBook");
            this.tsiShowBook.Click += new System.EventHandler(this.tsiShowBook_Click);
            // 
            // tsiShowBookOnNewDialogs
            // 
            this.tsiShowBookOnNewDialogs.CheckOnClick = true;
            this.tsiShowBookOnNewDialogs.Name = "tsiShowBookOnNewDialogs";
            resources.ApplyResources(this.tsiShowBookOnNewDialogs, "tsiShowBookOnNewDialogs");
            this.tsiShowBookOnNewDialogs.Click += new System.EventHandler(this.tsiShowBookOnNewDialogs_Click);
            // 
            // extraFieldsToolStripMenuItem
            // 
            this.extraFieldsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiBiOrderFields});
            this.extraFieldsToolStripMenuItem.Name = "extraFieldsToolStripMenuItem";
            resources.ApplyResources(this.extraFieldsToolStripMenuItem, "extraFieldsToolStripMenuItem");
            // 
            // tsiBiOrderFields
            // 
            this.tsiBiOrderFields.CheckOnClick = true;
            this.tsiBiOrderFields.Name = "tsiBiOrderFields";
            resources.ApplyResources(this.tsiBiOrderFields, "tsiBiOrderFields");
            this.tsiBiOrderFields.CheckedChanged += new System.EventHandler(this.tsiBiOrderFields_CheckedChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // nudMaxShow
            // 
            this.errorProvider.SetIconAlignment(this.nudMaxShow, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMaxShow.IconAlignment"))));
            this.warningProvider.SetIconAlignment(this.nudMaxShow, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudMaxShow.IconAlignment1"))));
            this.nudMaxShow.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            resources.ApplyResources(this.nudMaxShow, "nudMaxShow");
            this.nudMaxShow.Maximum = new decimal(new int[] {
            2000000000,
            0,
            0,
            0});
            this.nudMaxShow.Name = "nudMaxShow";
            this.nudMaxShow.ValueChanged += new System.EventHandler(this.nudOrderQty_ValueChanged);
            this.nudMaxShow.Validating += new System.ComponentModel.CancelEventHandler(this.nudOrderQty_Validating);
            // 
            // cmbClient
            // 
            this.cmbClient.AllowListUpdates = true;
            this.cmbClient.CreateVirtualClientForTypedAccount = true;
            this.cmbClient.DefaultSelectedIndex = -1;
            this.cmbClient.DropDownWidth = 290;
            this.cmbClient.DuplicateOnAllExchangesForSingleTypedAccount = true;
            this.cmbClient.Exchange = LorraLin.Fix.Exchange.Undefined;
            this.cmbClient.FirstItemIsAllItems = false;
            this.cmbClient.FormattingEnabled = true;
            this.cmbClient.HasBmf = true;
            this.cmbClient.HasBvsp = true;
            this.warningProvider.SetIconAlignment(this.cmbClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient.IconAlignment"))));
            this.errorProvider.SetIconAlignment(this.cmbClient, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbClient.IconAlignment1"))));
            this.cmbClient.IsAllClientsSelected = false;
            this.cmbClient.ListGroups = false;
            resources.ApplyResources(this.cmbClient, "cmbClient");
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.ShowBlankClient = false;
            this.cmbClient.TextChanged += new System.EventHandler(this.cmbClient_TextChanged);
            this.cmbClient.Validating += new System.ComponentModel.CancelEventHandler(this.cmbClient_Validating);
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Controls.Add(this.txtPrice);
            this.pnlMain.Controls.Add(this.cmbSymbol);
            this.pnlMain.Controls.Add(this.dtpExpireDate);
            this.pnlMain.Controls.Add(this.cmbTimeInForce);
            this.pnlMain.Controls.Add(this.lblTimeInForce);
            this.pnlMain.Controls.Add(this.lblCashQty);
            this.pnlMain.Controls.Add(this.nudMaxShow);
            this.pnlMain.Controls.Add(this.picFractionary);
            this.pnlMain.Controls.Add(this.lblMaxShow);
            this.pnlMain.Controls.Add(this.btnApplyPriceLimit);
            this.pnlMain.Controls.Add(this.nudCashQty);
            this.pnlMain.Controls.Add(this.lblSymbol);
            this.pnlMain.Controls.Add(this.lblQty);
            this.pnlMain.Controls.Add(this.nudOrderQty);
            this.pnlMain.Controls.Add(this.lblClient);
            this.pnlMain.Controls.Add(this.cmbClient);
            this.pnlMain.Controls.Add(this.lblPrice);
            this.pnlMain.Controls.Add(this.lblPriceInfo);
            this.pnlMain.Controls.Add(this.lblQtyInfo);
            this.pnlMain.Controls.Add(this.chkCreateGroup);
            this.pnlMain.Controls.Add(this.chkPrice);
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Name = "pnlMain";
            // 
            // txtPrice
            // 
            resources.ApplyResources(this.txtPrice, "txtPrice");
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.TextChanged += new System.EventHandler(this.txtPrice_TextChanged);
            this.txtPrice.Validating += new System.ComponentModel.CancelEventHandler(this.txtPrice_Validating);
            // 
            // dtpExpireDate
            // 
            this.dtpExpireDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtpExpireDate, "dtpExpireDate");
            this.dtpExpireDate.Name = "dtpExpireDate";
            // 
            // cmbTimeInForce
            // 
            this.cmbTimeInForce.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimeInForce.FormattingEnabled = true;
            resources.ApplyResources(this.cmbTimeInForce, "cmbTimeInForce");
            this.cmbTimeInForce.Name = "cmbTimeInForce";
            this.cmbTimeInForce.SelectedIndexChanged += new System.EventHandler(this.cmbTimeInForce_SelectedIndexChanged);
            // 
            // lblTimeInForce
            // 
            resources.ApplyResources(this.lblTimeInForce, "lblTimeInForce");
            this.lblTimeInForce.Name = "lblTimeInForce";
            // 
            // picFractionary
            // 
            this.picFractionary.Image = global::LorraLin.Interface.Core.Properties.Resources.fractionary_icon;
            resources.ApplyResources(this.picFractionary, "picFractionary");
            this.picFractionary.Name = "picFractionary";
            this.picFractionary.TabStop = false;
            // 
            // lblMaxShow
            // 
            resources.ApplyResources(this.lblMaxShow, "lblMaxShow");
            this.lblMaxShow.Name = "lblMaxShow";
            // 
            // btnApplyPriceLimit
            // 
            this.btnApplyPriceLimit.Image = global::LorraLin.Interface.Core.Properties.Resources.left_up_arrow;
            resources.ApplyResources(this.btnApplyPriceLimit, "btnApplyPriceLimit");
            this.btnApplyPriceLimit.Name = "btnApplyPriceLimit";
            this.btnApplyPriceLimit.TabStop = false;
            this.btnApplyPriceLimit.Click += new System.EventHandler(this.btnApplyPriceLimit_Click);
            // 
            // lblPrice
            // 
            resources.ApplyResources(this.lblPrice, "lblPrice");
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Click += new System.EventHandler(this.lblPrice_Click);
            // 
            // chkCreateGroup
            // 
            resources.ApplyResources(this.chkCreateGroup, "chkCreateGroup");
            this.chkCreateGroup.Name = "chkCreateGroup";
            this.chkCreateGroup.UseVisualStyleBackColor = true;
            // 
            // chkPrice
            // 
            resources.ApplyResources(this.chkPrice, "chkPrice");
            this.chkPrice.Checked = true;
            this.chkPrice.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPrice.Name = "chkPrice";
            this.chkPrice.UseVisualStyleBackColor = true;
            this.chkPrice.CheckedChanged += new System.EventHandler(this.chkPrice_CheckedChanged);
            // 
            // pnlBiProperties
            // 
            this.pnlBiProperties.BackColor = System.Drawing.Color.White;
            this.pnlBiProperties.Controls.Add(this.chkOverrideChecks);
            this.pnlBiProperties.Controls.Add(this.cmbParentOrder);
            this.pnlBiProperties.Controls.Add(this.chkBiManualFill);
            this.pnlBiProperties.Controls.Add(this.label1);
            this.pnlBiProperties.Controls.Add(this.lblParentOrder);
            this.pnlBiProperties.Controls.Add(this.lblParentOrderInfo);
            resources.ApplyResources(this.pnlBiProperties, "pnlBiProperties");
            this.pnlBiProperties.Name = "pnlBiProperties";
            // 
            // chkOverrideChecks
            // 
            resources.ApplyResources(this.chkOverrideChecks, "chkOverrideChecks");
            this.chkOverrideChecks.Name = "chkOverrideChecks";
            this.chkOverrideChecks.UseVisualStyleBackColor = true;
            // 
            // chkBiManualFill
            // 
            resources.ApplyResources(this.chkBiManualFill, "chkBiManualFill");
            this.chkBiManualFill.Name = "chkBiManualFill";
            this.chkBiManualFill.UseVisualStyleBackColor = true;
            this.chkBiManualFill.CheckedChanged += new System.EventHandler(this.chkBiManualOrder_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tlpParamsButtonsAndBook
            // 
            resources.ApplyResources(this.tlpParamsButtonsAndBook, "tlpParamsButtonsAndBook");
            this.tlpParamsButtonsAndBook.BackColor = System.Drawing.SystemColors.Control;
            this.tlpParamsButtonsAndBook.Controls.Add(this.tlpParams, 0, 0);
            this.tlpParamsButtonsAndBook.Controls.Add(this.tlpButtons, 0, 1);
            this.tlpParamsButtonsAndBook.Name = "tlpParamsButtonsAndBook";
            // 
            // tlpParams
            // 
            resources.ApplyResources(this.tlpParams, "tlpParams");
            this.tlpParams.Controls.Add(this.pnlBiProperties, 0, 1);
            this.tlpParams.Controls.Add(this.pnlMain, 0, 0);
            this.tlpParams.Name = "tlpParams";
            // 
            // tlpButtons
            // 
            resources.ApplyResources(this.tlpButtons, "tlpButtons");
            this.tlpButtons.BackColor = System.Drawing.SystemColors.Control;
            this.tlpButtons.Controls.Add(this.btnClose, 6, 0);
            this.tlpButtons.Controls.Add(this.btnTools, 5, 0);
            this.tlpButtons.Controls.Add(this.btnBuy, 0, 0);
            this.tlpButtons.Controls.Add(this.btnReplace, 4, 0);
            this.tlpButtons.Controls.Add(this.rbtSell, 2, 0);
            this.tlpButtons.Controls.Add(this.btnSell, 3, 0);
            this.tlpButtons.Controls.Add(this.rbtBuy, 1, 0);
            this.tlpButtons.Name = "tlpButtons";
            // 
            // warningProvider
            // 
            this.warningProvider.ContainerControl = this;
            resources.ApplyResources(this.warningProvider, "warningProvider");
            // 
            // FrmOrder
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.tlpParamsButtonsAndBook);
            this.KeyPreview = true;
            this.Name = "FrmOrder";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmOrder_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmOrder_FormClosed);
            this.Load += new System.EventHandler(this.FrmOrder_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmOrder_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmOrder_KeyUp);
            this.Resize += new System.EventHandler(this.FrmOrder_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.nudCashQty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOrderQty)).EndInit();
            this.ctxTools.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxShow)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFractionary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnApplyPriceLimit)).EndInit();
            this.pnlBiProperties.ResumeLayout(false);
            this.pnlBiProperties.PerformLayout();
            this.tlpParamsButtonsAndBook.ResumeLayout(false);
            this.tlpParamsButtonsAndBook.PerformLayout();
            this.tlpParams.ResumeLayout(false);
            this.tlpButtons.ResumeLayout(false);
            this.tlpButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblSymbol;
        private System.Windows.Forms.Label lblQty;
        private System.Windows.Forms.Button btnBuy;
        private System.Windows.Forms.Button btnSell;
        private System.Windows.Forms.RadioButton rbtBuy;
        private System.Windows.Forms.RadioButton rbtSell;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnReplace;
        private CmbClientAccount cmbClient;
        private System.Windows.Forms.Label lblClient;
        private System.Windows.Forms.NumericUpDown nudOrderQty;
        private System.Windows.Forms.ComboBox cmbParentOrder;
        private System.Windows.Forms.Label lblParentOrder;
        private System.Windows.Forms.NumericUpDown nudCashQty;
        private System.Windows.Forms.Label lblCashQty;
        private System.Windows.Forms.Button btnTools;
        private System.Windows.Forms.ContextMenuStrip ctxTools;
        private System.Windows.Forms.ToolStripMenuItem tsiShowBook;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lblQtyInfo;
        private System.Windows.Forms.ErrorProvider warningProvider;
        private System.Windows.Forms.Label lblPriceInfo;
        private System.Windows.Forms.Label lblParentOrderInfo;
        private System.Windows.Forms.ToolStripMenuItem tsiShowBookOnNewDialogs;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlBiProperties;
        private System.Windows.Forms.CheckBox chkBiManualFill;
        private System.Windows.Forms.TableLayoutPanel tlpParamsButtonsAndBook;
        private System.Windows.Forms.PictureBox btnApplyPriceLimit;
        private System.Windows.Forms.PictureBox picFractionary;
        private System.Windows.Forms.CheckBox chkCreateGroup;
        private System.Windows.Forms.CheckBox chkOverrideChecks;
        private System.Windows.Forms.Label lblMaxShow;
        private System.Windows.Forms.NumericUpDown nudMaxShow;
        private System.Windows.Forms.ToolStripMenuItem extraFieldsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsiBiOrderFields;
        private System.Windows.Forms.TableLayoutPanel tlpParams;
        private System.Windows.Forms.TableLayoutPanel tlpButtons;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbTimeInForce;
        private System.Windows.Forms.Label lblTimeInForce;
        private System.Windows.Forms.DateTimePicker dtpExpireDate;
        private CmbSymbol2 cmbSymbol;
        private System.Windows.Forms.TextBox txtPrice;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.CheckBox chkPrice;
    }
}
