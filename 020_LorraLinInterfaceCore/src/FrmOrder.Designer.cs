namespace LorraLin.Interface.Core
{
    partial class FrmOrder
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmOrder));
            this.rbtSell = new System.Windows.Forms.RadioButton();
            this.rbtBuy = new System.Windows.Forms.RadioButton();
            this.lblStrategy = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblRobotId = new System.Windows.Forms.Label();
            this.ctxTools = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmiShowQuickHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiAddQuickOrders = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiClientConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMultiEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiUpdateLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiClientPush = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiTicketManualResize = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiUpdateFormSize = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowBorderAndPanels = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowUserText = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowUserTextSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsiShowUserTextBlank = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSendUserTextToMemoByDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.tlpIssuerOrderId = new System.Windows.Forms.TableLayoutPanel();
            this.dtpPushExpireDateTime = new System.Windows.Forms.DateTimePicker();
            this.lblIssuer = new System.Windows.Forms.Label();
            this.cmbIssuer = new System.Windows.Forms.ComboBox();
            this.cmbIssuer2 = new System.Windows.Forms.ComboBox();
            this.lblIssuer2 = new System.Windows.Forms.Label();
            this.lblPushExpireDateTime = new System.Windows.Forms.Label();
            this.picRobotIdDrop = new System.Windows.Forms.PictureBox();
            this.txtExtraInfo = new System.Windows.Forms.TextBox();
            this.txtOrderInfo = new System.Windows.Forms.TextBox();
            this.tlpStrategyUserSide = new System.Windows.Forms.TableLayoutPanel();
            this.lnkSimulExec = new System.Windows.Forms.LinkLabel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnExecuteDropDown = new System.Windows.Forms.Button();
            this.lblTraderId = new System.Windows.Forms.Label();
            this.btnTools = new System.Windows.Forms.Button();
            this.btnExecute = new System.Windows.Forms.Button();
            this.lblStrategyOfUser = new System.Windows.Forms.Label();
            this.btnNextUpdate = new System.Windows.Forms.Button();
            this.lblUpdateNum = new System.Windows.Forms.Label();
            this.btnPrevUpdate = new System.Windows.Forms.Button();
            this.cmbTraderId = new System.Windows.Forms.ComboBox();
            this.picStrategyDrop = new System.Windows.Forms.PictureBox();
            this.pnlUserText = new System.Windows.Forms.Panel();
            this.lblUserTextTarget = new System.Windows.Forms.Label();
            this.txtUserText = new System.Windows.Forms.TextBox();
            this.picUserText = new System.Windows.Forms.PictureBox();
            this.pnlOrderStatus = new System.Windows.Forms.Panel();
            this.lblOrderStatus = new System.Windows.Forms.Label();
            this.picOrderStatus = new System.Windows.Forms.PictureBox();
            this.ctxExecute = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiExecuteResumed = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiExecuteSuspended = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiApprove = new System.Windows.Forms.ToolStripMenuItem();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.ucOnlineHelp = new LorraLin.Interface.Core.UcOnlineHelp();
            this.ucWarning = new LorraLin.Interface.Core.UcWarning();
            this.svr = new LorraLin.Interface.Core.StrategyValueRequest();
            this.ctxUserText = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiSendUserTextOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSendUserTextToMemo = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxRobotId = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiAutoAssignRobot = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRobotIdSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsiRobotIdDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRememberLastRobotId = new System.Windows.Forms.ToolStripMenuItem();
            this.tmTick = new System.Windows.Forms.Timer(this.components);
            this.tmDisableExecute = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tmStatusHighlight = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.ctxTools.SuspendLayout();
            this.tlpIssuerOrderId.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRobotIdDrop)).BeginInit();
            this.tlpStrategyUserSide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStrategyDrop)).BeginInit();
            this.pnlUserText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picUserText)).BeginInit();
            this.pnlOrderStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderStatus)).BeginInit();
            this.ctxExecute.SuspendLayout();
            this.tlp.SuspendLayout();
            this.ctxUserText.SuspendLayout();
            this.ctxRobotId.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbtSell
            // 
            resources.ApplyResources(this.rbtSell, "rbtSell");
            this.rbtSell.Name = "rbtSell";
            this.rbtSell.UseVisualStyleBackColor = true;
            this.rbtSell.CheckedChanged += new System.EventHandler(this.rbtSell_CheckedChanged);
            // 
            // rbtBuy
            // 
            resources.ApplyResources(this.rbtBuy, "rbtBuy");
            this.rbtBuy.Name = "rbtBuy";
            this.rbtBuy.UseVisualStyleBackColor = true;
            this.rbtBuy.CheckedChanged += new System.EventHandler(this.rbtBuy_CheckedChanged);
            // 
            // lblStrategy
            // 
            resources.ApplyResources(this.lblStrategy, "lblStrategy");
            this.lblStrategy.Name = "lblStrategy";
            this.lblStrategy.Click += new System.EventHandler(this.lblStrategy_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // lblRobotId
            // 
            this.lblRobotId.AutoEllipsis = true;
            resources.ApplyResources(this.lblRobotId, "lblRobotId");
            this.errorProvider.SetIconAlignment(this.lblRobotId, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblRobotId.IconAlignment"))));
            this.lblRobotId.Name = "lblRobotId";
            this.lblRobotId.Click += new System.EventHandler(this.robotIdDrop_Click);
            // 
            // ctxTools
            // 
            this.ctxTools.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiShowQuickHelp,
            this.tmiAddQuickOrders,
            this.tmiConfig,
            this.tmiClientConfig,
            this.tsiMultiEdit,
            this.tsiUpdateLicense,
            this.tsiClientPush,
            this.tsiTicketManualResize,
            this.tsiUpdateFormSize,
            this.tsiShowBorderAndPanels,
            this.tsiShowUserText});
            this.ctxTools.Name = "ctxTools";
            resources.ApplyResources(this.ctxTools, "ctxTools");
            // 
            // tmiShowQuickHelp
            // 
            this.tmiShowQuickHelp.CheckOnClick = true;
            this.tmiShowQuickHelp.Image = global::LorraLin.Interface.Core.Properties.Resources.question;
            this.tmiShowQuickHelp.Name = "tmiShowQuickHelp";
            resources.ApplyResources(this.tmiShowQuickHelp, "tmiShowQuickHelp");
            this.tmiShowQuickHelp.Click += new System.EventHandler(this.tmiShowQuickHelp_Click);
            // 
            // tmiAddQuickOrders
            // 
            this.tmiAddQuickOrders.Image = global::LorraLin.Interface.Core.Properties.Resources.add_to_favorites;
            this.tmiAddQuickOrders.Name = "tmiAddQuickOrders";
            resources.ApplyResources(this.tmiAddQuickOrders, "tmiAddQuickOrders");
            this.tmiAddQuickOrders.Click += new System.EventHandler(this.tmiAddQuickOrders_Click);
            // 
            // tmiConfig
            // 
            this.tmiConfig.Image = global::LorraLin.Interface.Core.Properties.Resources.config_16;
            this.tmiConfig.Name = "tmiConfig";
            resources.ApplyResources(this.tmiConfig, "tmiConfig");
            this.tmiConfig.Click += new System.EventHandler(this.tmiConfig_Click);
            // 
            // tmiClientConfig
            // 
            this.tmiClientConfig.Name = "tmiClientConfig";
            resources.ApplyResources(this.tmiClientConfig, "tmiClientConfig");
            // 
            // tsiMultiEdit
            // 
            this.tsiMultiEdit.Name = "tsiMultiEdit";
            resources.ApplyResources(this.tsiMultiEdit, "tsiMultiEdit");
            this.tsiMultiEdit.Click += new System.EventHandler(this.tsiMultiEdit_Click);
            // 
            // tsiUpdateLicense
            // 
            this.tsiUpdateLicense.Name = "tsiUpdateLicense";
            resources.ApplyResources(this.tsiUpdateLicense, "tsiUpdateLicense");
            this.tsiUpdateLicense.Click += new System.EventHandler(this.tsiUpdateLicense_Click);
            // 
            // tsiClientPush
            // 
            this.tsiClientPush.CheckOnClick = true;
            resources.ApplyResources(this.tsiClientPush, "tsiClientPush");
            this.tsiClientPush.Name = "tsiClientPush";
            // 
            // tsiTicketManualResize
            // 
            this.tsiTicketManualResize.CheckOnClick = true;
            this.tsiTicketManualResize.Name = "tsiTicketManualResize";
            resources.ApplyResources(this.tsiTicketManualResize, "tsiTicketManualResize");
            this.tsiTicketManualResize.Click += new System.EventHandler(this.tsiTicketManualResize_Click);
            // 
            // tsiUpdateFormSize
            // 
            this.tsiUpdateFormSize.Name = "tsiUpdateFormSize";
            resources.ApplyResources(this.tsiUpdateFormSize, "tsiUpdateFormSize");
            this.tsiUpdateFormSize.Click += new System.EventHandler(this.tsiUpdateFormSize_Click);
            // 
            // tsiShowBorderAndPanels
            // 
            this.tsiShowBorderAndPanels.CheckOnClick = true;
            this.tsiShowBorderAndPanels.Name = "tsiShowBorderAndPanels";
            resources.ApplyResources(this.tsiShowBorderAndPanels, "tsiShowBorderAndPanels");
            this.tsiShowBorderAndPanels.CheckedChanged += new System.EventHandler(this.tsiShowBorderAndPanels_CheckedChanged);
            // 
            // tsiShowUserText
            // 
            this.tsiShowUserText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiShowUserTextSeparator,
            this.tsiShowUserTextBlank,
            this.tsiSendUserTextToMemoByDefault});
            this.tsiShowUserText.Name = "tsiShowUserText";
            resources.ApplyResources(this.tsiShowUserText, "tsiShowUserText");
            this.tsiShowUserText.DropDownOpening += new System.EventHandler(this.tsiShowUserText_DropDownOpening);
            // 
            // tsiShowUserTextSeparator
            // 
            this.tsiShowUserTextSeparator.Name = "tsiShowUserTextSeparator";
            resources.ApplyResources(this.tsiShowUserTextSeparator, "tsiShowUserTextSeparator");
            // 
            // tsiShowUserTextBlank
            // 
            this.tsiShowUserTextBlank.CheckOnClick = true;
            this.tsiShowUserTextBlank.Name = "tsiShowUserTextBlank";
            resources.ApplyResources(this.tsiShowUserTextBlank, "tsiShowUserTextBlank");
            this.tsiShowUserTextBlank.Click += new System.EventHandler(this.tsiShowUserTextBlank_Click);
            // 
            // tsiSendUserTextToMemoByDefault
            // 
            this.tsiSendUserTextToMemoByDefault.Name = "tsiSendUserTextToMemoByDefault";
            resources.ApplyResources(this.tsiSendUserTextToMemoByDefault, "tsiSendUserTextToMemoByDefault");
            this.tsiSendUserTextToMemoByDefault.Click += new System.EventHandler(this.tsiSendUserTextToMemoByDefault_Click);
            // 
            // tlpIssuerOrderId
            // 
            resources.ApplyResources(this.tlpIssuerOrderId, "tlpIssuerOrderId");
            this.tlpIssuerOrderId.Controls.Add(this.dtpPushExpireDateTime, 7, 0);
            this.tlpIssuerOrderId.Controls.Add(this.lblRobotId, 0, 0);
            this.tlpIssuerOrderId.Controls.Add(this.lblIssuer, 2, 0);
            this.tlpIssuerOrderId.Controls.Add(this.cmbIssuer, 3, 0);
            this.tlpIssuerOrderId.Controls.Add(this.cmbIssuer2, 5, 0);
            this.tlpIssuerOrderId.Controls.Add(this.lblIssuer2, 4, 0);
            this.tlpIssuerOrderId.Controls.Add(this.lblPushExpireDateTime, 6, 0);
            this.tlpIssuerOrderId.Controls.Add(this.picRobotIdDrop, 1, 0);
            this.tlpIssuerOrderId.Controls.Add(this.txtExtraInfo, 8, 0);
            this.tlpIssuerOrderId.Controls.Add(this.txtOrderInfo, 9, 0);
            this.tlpIssuerOrderId.Name = "tlpIssuerOrderId";
            // 
            // dtpPushExpireDateTime
            // 
            resources.ApplyResources(this.dtpPushExpireDateTime, "dtpPushExpireDateTime");
            this.dtpPushExpireDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpPushExpireDateTime.Name = "dtpPushExpireDateTime";
            this.dtpPushExpireDateTime.ShowUpDown = true;
            this.dtpPushExpireDateTime.Validating += new System.ComponentModel.CancelEventHandler(this.dtpPushExpireDateTime_Validating);
            // 
            // lblIssuer
            // 
            this.lblIssuer.AutoEllipsis = true;
            resources.ApplyResources(this.lblIssuer, "lblIssuer");
            this.lblIssuer.Name = "lblIssuer";
            // 
            // cmbIssuer
            // 
            this.cmbIssuer.DropDownWidth = 500;
            this.cmbIssuer.FormattingEnabled = true;
            resources.ApplyResources(this.cmbIssuer, "cmbIssuer");
            this.cmbIssuer.Name = "cmbIssuer";
            this.cmbIssuer.DropDown += new System.EventHandler(this.cmbIssuer_DropDown);
            this.cmbIssuer.TextChanged += new System.EventHandler(this.cmbIssuer_TextChanged);
            // 
            // cmbIssuer2
            // 
            this.cmbIssuer2.DropDownWidth = 500;
            this.cmbIssuer2.FormattingEnabled = true;
            resources.ApplyResources(this.cmbIssuer2, "cmbIssuer2");
            this.cmbIssuer2.Name = "cmbIssuer2";
            this.cmbIssuer2.DropDown += new System.EventHandler(this.cmbIssuer_DropDown);
            this.cmbIssuer2.TextChanged += new System.EventHandler(this.cmbIssuer2_TextChanged);
            // 
            // lblIssuer2
            // 
            this.lblIssuer2.AutoEllipsis = true;
            resources.ApplyResources(this.lblIssuer2, "lblIssuer2");
            this.lblIssuer2.Name = "lblIssuer2";
            // 
            // lblPushExpireDateTime
            // 
            resources.ApplyResources(this.lblPushExpireDateTime, "lblPushExpireDateTime");
            this.lblPushExpireDateTime.Name = "lblPushExpireDateTime";
            // 
            // picRobotIdDrop
            // 
            this.picRobotIdDrop.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            resources.ApplyResources(this.picRobotIdDrop, "picRobotIdDrop");
            this.picRobotIdDrop.Name = "picRobotIdDrop";
            this.picRobotIdDrop.TabStop = false;
            this.picRobotIdDrop.Click += new System.EventHandler(this.robotIdDrop_Click);
            // 
            // txtExtraInfo
            // 
            resources.ApplyResources(this.txtExtraInfo, "txtExtraInfo");
            this.txtExtraInfo.BackColor = System.Drawing.SystemColors.Control;
            this.txtExtraInfo.Name = "txtExtraInfo";
            this.txtExtraInfo.ReadOnly = true;
            this.txtExtraInfo.TextChanged += new System.EventHandler(this.txtExtraInfo_TextChanged);
            // 
            // txtOrderInfo
            // 
            resources.ApplyResources(this.txtOrderInfo, "txtOrderInfo");
            this.txtOrderInfo.BackColor = System.Drawing.SystemColors.Control;
            this.txtOrderInfo.Name = "txtOrderInfo";
            this.txtOrderInfo.ReadOnly = true;
            // 
            // tlpStrategyUserSide
            // 
            resources.ApplyResources(this.tlpStrategyUserSide, "tlpStrategyUserSide");
            this.tlpStrategyUserSide.Controls.Add(this.rbtSell, 7, 0);
            this.tlpStrategyUserSide.Controls.Add(this.rbtBuy, 6, 0);
            this.tlpStrategyUserSide.Controls.Add(this.lnkSimulExec, 5, 0);
            this.tlpStrategyUserSide.Controls.Add(this.btnClose, 14, 0);
            this.tlpStrategyUserSide.Controls.Add(this.btnExecuteDropDown, 13, 0);
            this.tlpStrategyUserSide.Controls.Add(this.lblTraderId, 3, 0);
            this.tlpStrategyUserSide.Controls.Add(this.btnTools, 11, 0);
            this.tlpStrategyUserSide.Controls.Add(this.btnExecute, 12, 0);
            this.tlpStrategyUserSide.Controls.Add(this.lblStrategy, 0, 0);
            this.tlpStrategyUserSide.Controls.Add(this.lblStrategyOfUser, 2, 0);
            this.tlpStrategyUserSide.Controls.Add(this.btnNextUpdate, 10, 0);
            this.tlpStrategyUserSide.Controls.Add(this.lblUpdateNum, 9, 0);
            this.tlpStrategyUserSide.Controls.Add(this.btnPrevUpdate, 8, 0);
            this.tlpStrategyUserSide.Controls.Add(this.cmbTraderId, 4, 0);
            this.tlpStrategyUserSide.Controls.Add(this.picStrategyDrop, 1, 0);
            this.tlpStrategyUserSide.Name = "tlpStrategyUserSide";
            // 
            // lnkSimulExec
            // 
            this.lnkSimulExec.AutoEllipsis = true;
            resources.ApplyResources(this.lnkSimulExec, "lnkSimulExec");
            this.lnkSimulExec.Name = "lnkSimulExec";
            this.lnkSimulExec.TabStop = true;
            this.lnkSimulExec.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSimulExec_LinkClicked);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnExecuteDropDown
            // 
            resources.ApplyResources(this.btnExecuteDropDown, "btnExecuteDropDown");
            this.btnExecuteDropDown.FlatAppearance.BorderSize = 0;
            this.btnExecuteDropDown.Name = "btnExecuteDropDown";
            this.btnExecuteDropDown.UseVisualStyleBackColor = true;
            this.btnExecuteDropDown.Click += new System.EventHandler(this.btnExecuteDropDown_Click);
            // 
            // lblTraderId
            // 
            resources.ApplyResources(this.lblTraderId, "lblTraderId");
            this.lblTraderId.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTraderId.Name = "lblTraderId";
            // 
            // btnTools
            // 
            resources.ApplyResources(this.btnTools, "btnTools");
            this.btnTools.Image = global::LorraLin.Interface.Core.Properties.Resources.tools_icon;
            this.btnTools.Name = "btnTools";
            this.btnTools.UseVisualStyleBackColor = true;
            this.btnTools.Click += new System.EventHandler(this.btnTools_Click);
            // 
            // btnExecute
            // 
            this.btnExecute.AutoEllipsis = true;
            resources.ApplyResources(this.btnExecute, "btnExecute");
            this.btnExecute.FlatAppearance.BorderSize = 0;
            this.btnExecute.Image = global::LorraLin.Interface.Core.Properties.Resources.play_button;
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // lblStrategyOfUser
            // 
            resources.ApplyResources(this.lblStrategyOfUser, "lblStrategyOfUser");
            this.lblStrategyOfUser.ForeColor = System.Drawing.Color.Gray;
            this.lblStrategyOfUser.Name = "lblStrategyOfUser";
            // 
            // btnNextUpdate
            // 
            this.btnNextUpdate.Image = global::LorraLin.Interface.Core.Properties.Resources.arrow_right;
            resources.ApplyResources(this.btnNextUpdate, "btnNextUpdate");
            this.btnNextUpdate.Name = "btnNextUpdate";
            this.btnNextUpdate.UseVisualStyleBackColor = true;
            this.btnNextUpdate.Click += new System.EventHandler(this.btnNextUpdate_Click);
            // 
            // lblUpdateNum
            // 
            resources.ApplyResources(this.lblUpdateNum, "lblUpdateNum");
            this.lblUpdateNum.Name = "lblUpdateNum";
            this.lblUpdateNum.Click += new System.EventHandler(this.lblUpdateNum_Click);
            // 
            // btnPrevUpdate
            // 
            this.btnPrevUpdate.Image = global::LorraLin.Interface.Core.Properties.Resources.arrow_left;
            resources.ApplyResources(this.btnPrevUpdate, "btnPrevUpdate");
            this.btnPrevUpdate.Name = "btnPrevUpdate";
            this.btnPrevUpdate.UseVisualStyleBackColor = true;
            this.btnPrevUpdate.Click += new System.EventHandler(this.btnPrevUpdate_Click);
            // 
            // cmbTraderId
            // 
            this.cmbTraderId.FormattingEnabled = true;
            resources.ApplyResources(this.cmbTraderId, "cmbTraderId");
            this.cmbTraderId.Name = "cmbTraderId";
            this.cmbTraderId.Enter += new System.EventHandler(this.cmbTraderId_Enter);
            this.cmbTraderId.Validating += new System.ComponentModel.CancelEventHandler(this.cmbTraderId_Validating);
            // 
            // picStrategyDrop
            // 
            this.picStrategyDrop.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            resources.ApplyResources(this.picStrategyDrop, "picStrategyDrop");
            this.picStrategyDrop.Name = "picStrategyDrop";
            this.picStrategyDrop.TabStop = false;
            this.picStrategyDrop.Click += new System.EventHandler(this.lblStrategy_Click);
            // 
            // pnlUserText
            // 
            this.pnlUserText.BackColor = System.Drawing.Color.White;
            this.pnlUserText.Controls.Add(this.lblUserTextTarget);
            this.pnlUserText.Controls.Add(this.txtUserText);
            this.pnlUserText.Controls.Add(this.picUserText);
            resources.ApplyResources(this.pnlUserText, "pnlUserText");
            this.pnlUserText.Name = "pnlUserText";
            // 
            // lblUserTextTarget
            // 
            this.lblUserTextTarget.AutoEllipsis = true;
            this.lblUserTextTarget.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.lblUserTextTarget, "lblUserTextTarget");
            this.lblUserTextTarget.Name = "lblUserTextTarget";
            this.lblUserTextTarget.Click += new System.EventHandler(this.ShowUserTextCtxMenu);
            // 
            // txtUserText
            // 
            resources.ApplyResources(this.txtUserText, "txtUserText");
            this.txtUserText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUserText.Name = "txtUserText";
            // 
            // picUserText
            // 
            this.picUserText.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picUserText.Image = global::LorraLin.Interface.Core.Properties.Resources.footer_pencil;
            resources.ApplyResources(this.picUserText, "picUserText");
            this.picUserText.Name = "picUserText";
            this.picUserText.TabStop = false;
            this.picUserText.Click += new System.EventHandler(this.ShowUserTextCtxMenu);
            // 
            // pnlOrderStatus
            // 
            this.pnlOrderStatus.BackColor = System.Drawing.SystemColors.Info;
            this.pnlOrderStatus.Controls.Add(this.lblOrderStatus);
            this.pnlOrderStatus.Controls.Add(this.picOrderStatus);
            resources.ApplyResources(this.pnlOrderStatus, "pnlOrderStatus");
            this.pnlOrderStatus.Name = "pnlOrderStatus";
            // 
            // lblOrderStatus
            // 
            resources.ApplyResources(this.lblOrderStatus, "lblOrderStatus");
            this.lblOrderStatus.AutoEllipsis = true;
            this.lblOrderStatus.Name = "lblOrderStatus";
            // 
            // picOrderStatus
            // 
            this.picOrderStatus.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
            resources.ApplyResources(this.picOrderStatus, "picOrderStatus");
            this.picOrderStatus.Name = "picOrderStatus";
            this.picOrderStatus.TabStop = false;
            // 
            // ctxExecute
            // 
            this.ctxExecute.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxExecute.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiExecuteResumed,
            this.tsiExecuteSuspended,
            this.tsiApprove});
            this.ctxExecute.Name = "ctxExecute";
            resources.ApplyResources(this.ctxExecute, "ctxExecute");
            // 
            // tsiExecuteResumed
            // 
            this.tsiExecuteResumed.Image = global::LorraLin.Interface.Core.Properties.Resources.play_button;
            this.tsiExecuteResumed.Name = "tsiExecuteResumed";
            resources.ApplyResources(this.tsiExecuteResumed, "tsiExecuteResumed");
            this.tsiExecuteResumed.Click += new System.EventHandler(this.tsiExecuteResumed_Click);
            // 
            // tsiExecuteSuspended
            // 
            this.tsiExecuteSuspended.Image = global::LorraLin.Interface.Core.Properties.Resources.pause_button;
            this.tsiExecuteSuspended.Name = "tsiExecuteSuspended";
            resources.ApplyResources(this.tsiExecuteSuspended, "tsiExecuteSuspended");
            this.tsiExecuteSuspended.Click += new System.EventHandler(this.tsiExecuteSuspended_Click);
            // 
            // tsiApprove
            // 
            this.tsiApprove.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
            this.tsiApprove.Name = "tsiApprove";
            resources.ApplyResources(this.tsiApprove, "tsiApprove");
            this.tsiApprove.Click += new System.EventHandler(this.tsiApprove_btnExecute_Click);
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            // Its one column follows the strategy form's width (OnStrategyFormResize sets it).
            this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tlp.BackColor = System.Drawing.SystemColors.Control;
            this.tlp.Controls.Add(this.pnlOrderStatus, 0, 7);
            this.tlp.Controls.Add(this.tlpStrategyUserSide, 0, 1);
            this.tlp.Controls.Add(this.pnlUserText, 0, 6);
            this.tlp.Controls.Add(this.ucOnlineHelp, 0, 5);
            this.tlp.Controls.Add(this.ucWarning, 0, 4);
            this.tlp.Controls.Add(this.tlpIssuerOrderId, 0, 2);
            this.tlp.Controls.Add(this.svr, 0, 3);
            this.tlp.Name = "tlp";
            this.tlp.Resize += new System.EventHandler(this.tlp_Resize);
            // 
            // ucOnlineHelp
            // 
            this.ucOnlineHelp.BackColor = System.Drawing.SystemColors.Info;
            resources.ApplyResources(this.ucOnlineHelp, "ucOnlineHelp");
            this.ucOnlineHelp.MaxHeight = 200;
            this.ucOnlineHelp.Name = "ucOnlineHelp";
            this.ucOnlineHelp.Resize += new System.EventHandler(this.ucOnlineHelp_Resize);
            // 
            // ucWarning
            // 
            resources.ApplyResources(this.ucWarning, "ucWarning");
            this.ucWarning.BackColor = System.Drawing.SystemColors.Info;
            this.ucWarning.ForceInvisible = false;
            this.ucWarning.Name = "ucWarning";
            this.ucWarning.Resize += new System.EventHandler(this.ucWarning_Resize);
            // 
            // svr
            // 
            this.svr.BackColor = System.Drawing.SystemColors.Info;
            resources.ApplyResources(this.svr, "svr");
            this.svr.Name = "svr";
            this.svr.RequestHighFreqyHeartbeats = false;
            this.svr.ShowOnlyOnError = false;
            this.svr.SingleLine = false;
            this.svr.SyncControl = null;
            // 
            // ctxUserText
            // 
            this.ctxUserText.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxUserText.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiSendUserTextOnly,
            this.tsiSendUserTextToMemo});
            this.ctxUserText.Name = "ctxUserText";
            resources.ApplyResources(this.ctxUserText, "ctxUserText");
            // 
            // tsiSendUserTextOnly
            // 
            this.tsiSendUserTextOnly.Name = "tsiSendUserTextOnly";
            resources.ApplyResources(this.tsiSendUserTextOnly, "tsiSendUserTextOnly");
            this.tsiSendUserTextOnly.Click += new System.EventHandler(this.tsiSendUserTextOnly_Click);
            // 
            // tsiSendUserTextToMemo
            // 
            this.tsiSendUserTextToMemo.Name = "tsiSendUserTextToMemo";
            resources.ApplyResources(this.tsiSendUserTextToMemo, "tsiSendUserTextToMemo");
            this.tsiSendUserTextToMemo.Click += new System.EventHandler(this.tsiSendUserTextToMemo_Click);
            // 
            // ctxRobotId
            // 
            this.ctxRobotId.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxRobotId.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiAutoAssignRobot,
            this.tsiRobotIdSep,
            this.tsiRobotIdDefault,
            this.tsiRememberLastRobotId});
            this.ctxRobotId.Name = "ctxRobotId";
            resources.ApplyResources(this.ctxRobotId, "ctxRobotId");
            this.ctxRobotId.Opening += new System.ComponentModel.CancelEventHandler(this.ctxRobotId_Opening);
            // 
            // tsiAutoAssignRobot
            // 
            this.tsiAutoAssignRobot.Name = "tsiAutoAssignRobot";
            resources.ApplyResources(this.tsiAutoAssignRobot, "tsiAutoAssignRobot");
            this.tsiAutoAssignRobot.Click += new System.EventHandler(this.tsiAutoAssignRobot_Click);
            // 
            // tsiRobotIdSep
            // 
            this.tsiRobotIdSep.Name = "tsiRobotIdSep";
            resources.ApplyResources(this.tsiRobotIdSep, "tsiRobotIdSep");
            // 
            // tsiRobotIdDefault
            // 
            this.tsiRobotIdDefault.Name = "tsiRobotIdDefault";
            resources.ApplyResources(this.tsiRobotIdDefault, "tsiRobotIdDefault");
            this.tsiRobotIdDefault.Click += new System.EventHandler(this.tsiRobotIdDefault_Click);
            // 
            // tsiRememberLastRobotId
            // 
            resources.ApplyResources(this.tsiRememberLastRobotId, "tsiRememberLastRobotId");
            this.tsiRememberLastRobotId.Name = "tsiRememberLastRobotId";
            this.tsiRememberLastRobotId.Click += new System.EventHandler(this.tsiRememberLastRobotId_Click);
            // 
            // tmTick
            // 
            this.tmTick.Enabled = true;
            this.tmTick.Interval = 250;
            this.tmTick.Tick += new System.EventHandler(this.tmTick_Tick);
            // 
            // tmDisableExecute
            // 
            this.tmDisableExecute.Interval = 500;
            this.tmDisableExecute.Tick += new System.EventHandler(this.tmDisableExecute_Tick);
            // 
            // tmStatusHighlight
            // 
            this.tmStatusHighlight.Interval = 600;
            this.tmStatusHighlight.Tick += new System.EventHandler(this.tmStatusHighlight_Tick);
            // 
            // FrmOrder
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.tlp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FrmOrder";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmOrder_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmOrder_FormClosed);
            this.Load += new System.EventHandler(this.FrmOrder_Load);
            this.Shown += new System.EventHandler(this.FrmOrder_Shown);
            this.VisibleChanged += new System.EventHandler(this.FrmOrder_VisibleChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmOrder_Paint);
            this.Resize += new System.EventHandler(this.FrmOrder_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ctxTools.ResumeLayout(false);
            this.tlpIssuerOrderId.ResumeLayout(false);
            this.tlpIssuerOrderId.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRobotIdDrop)).EndInit();
            this.tlpStrategyUserSide.ResumeLayout(false);
            this.tlpStrategyUserSide.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStrategyDrop)).EndInit();
            this.pnlUserText.ResumeLayout(false);
            this.pnlUserText.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picUserText)).EndInit();
            this.pnlOrderStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picOrderStatus)).EndInit();
            this.ctxExecute.ResumeLayout(false);
            this.tlp.ResumeLayout(false);
            this.tlp.PerformLayout();
            this.ctxUserText.ResumeLayout(false);
            this.ctxRobotId.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
