namespace LorraLin.Interface.Core.Orders
{
    partial class FrmBiAutoExec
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
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(FrmBiAutoExec));
            this.spl = new System.Windows.Forms.SplitContainer();
            this.tlpCol0 = new System.Windows.Forms.TableLayoutPanel();
            this.flpEditName = new System.Windows.Forms.FlowLayoutPanel();
            this.lblEditName = new System.Windows.Forms.Label();
            this.txtEditName = new System.Windows.Forms.TextBox();
            this.chkAuto = new System.Windows.Forms.CheckBox();
            this.flpTimeParameters = new System.Windows.Forms.FlowLayoutPanel();
            this.lblTimeParameters = new System.Windows.Forms.Label();
            this.lblHline2 = new System.Windows.Forms.Label();
            this.tlpStatusMessage = new System.Windows.Forms.TableLayoutPanel();
            this.lblStatusIcon = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.lblStatusMessage = new System.Windows.Forms.Label();
            this.flpOpenAuction = new System.Windows.Forms.FlowLayoutPanel();
            this.chkBeforeOpenAuction = new System.Windows.Forms.CheckBox();
            this.flpPrice = new System.Windows.Forms.FlowLayoutPanel();
            this.lblPrice = new System.Windows.Forms.Label();
            this.chkHasPrice = new System.Windows.Forms.CheckBox();
            this.chkNoPrice = new System.Windows.Forms.CheckBox();
            this.chkPxBelowMarket = new System.Windows.Forms.CheckBox();
            this.chkPxAboveMarket = new System.Windows.Forms.CheckBox();
            this.flpFinancialLim = new System.Windows.Forms.FlowLayoutPanel();
            this.lblFinancialLim = new System.Windows.Forms.Label();
            this.txtMinCashQty = new System.Windows.Forms.TextBox();
            this.lblMinToMax = new System.Windows.Forms.Label();
            this.txtMaxCashQty = new System.Windows.Forms.TextBox();
            this.flpIntervalOrder = new System.Windows.Forms.FlowLayoutPanel();
            this.lblIntervalOrder = new System.Windows.Forms.Label();
            this.nudTimeToExec = new System.Windows.Forms.NumericUpDown();
            this.lblSeg = new System.Windows.Forms.Label();
            this.flpListRules = new System.Windows.Forms.FlowLayoutPanel();
            this.lstRules = new System.Windows.Forms.ListBox();
            this.flpButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.flpRequiredParameters = new System.Windows.Forms.FlowLayoutPanel();
            this.lblRequiredParameters = new System.Windows.Forms.Label();
            this.lblHLine = new System.Windows.Forms.Label();
            this.flpAfterSafeEnd = new System.Windows.Forms.FlowLayoutPanel();
            this.chkAfterSafeEndTime = new System.Windows.Forms.CheckBox();
            this.flpSafeTime = new System.Windows.Forms.FlowLayoutPanel();
            this.nudBeforeSafeEndTime = new System.Windows.Forms.NumericUpDown();
            this.lblBeforeMin = new System.Windows.Forms.Label();
            this.nudAfterSafeEndTime = new System.Windows.Forms.NumericUpDown();
            this.lblAfterMin = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStrategy = new System.Windows.Forms.Label();
            this.chkStrategyMatch = new System.Windows.Forms.CheckBox();
            this.chkWithoutTag = new System.Windows.Forms.CheckBox();
            this.flpSelectAnOrder = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSelectAnOrder = new System.Windows.Forms.Label();
            this.pnlApply = new System.Windows.Forms.Panel();
            this.btnApplyChanges = new System.Windows.Forms.Button();
            this.btnRobotOrders = new System.Windows.Forms.Button();
            this.tmAnimation = new System.Windows.Forms.Timer(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.spl)).BeginInit();
            this.spl.Panel1.SuspendLayout();
            this.spl.Panel2.SuspendLayout();
            this.spl.SuspendLayout();
            this.tlpCol0.SuspendLayout();
            this.flpEditName.SuspendLayout();
            this.flpTimeParameters.SuspendLayout();
            this.tlpStatusMessage.SuspendLayout();
            this.flpOpenAuction.SuspendLayout();
            this.flpPrice.SuspendLayout();
            this.flpFinancialLim.SuspendLayout();
            this.flpIntervalOrder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeToExec)).BeginInit();
            this.flpListRules.SuspendLayout();
            this.flpButtons.SuspendLayout();
            this.flpRequiredParameters.SuspendLayout();
            this.flpAfterSafeEnd.SuspendLayout();
            this.flpSafeTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBeforeSafeEndTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAfterSafeEndTime)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.flpSelectAnOrder.SuspendLayout();
            this.pnlApply.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // spl
            // 
            resources.ApplyResources(this.spl, "spl");
            this.errorProvider.SetError(this.spl, resources.GetString("spl.Error"));
            this.errorProvider.SetIconAlignment(this.spl, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("spl.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.spl, ((int)(resources.GetObject("spl.IconPadding"))));
            this.spl.Name = "spl";
            // 
            // spl.Panel1
            // 
            resources.ApplyResources(this.spl.Panel1, "spl.Panel1");
            this.spl.Panel1.BackColor = global::System.Drawing.Color.White;
            this.spl.Panel1.Controls.Add(this.tlpCol0);
            this.errorProvider.SetError(this.spl.Panel1, resources.GetString("spl.Panel1.Error"));
            this.errorProvider.SetIconAlignment(this.spl.Panel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("spl.Panel1.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.spl.Panel1, ((int)(resources.GetObject("spl.Panel1.IconPadding"))));
            this.toolTip.SetToolTip(this.spl.Panel1, resources.GetString("spl.Panel1.ToolTip"));
            // 
            // spl.Panel2
            // 
            resources.ApplyResources(this.spl.Panel2, "spl.Panel2");
            this.spl.Panel2.BackColor = global::System.Drawing.SystemColors.ControlDarkDark;
            this.spl.Panel2.Controls.Add(this.flpSelectAnOrder);
            this.spl.Panel2.Controls.Add(this.pnlApply);
            this.errorProvider.SetError(this.spl.Panel2, resources.GetString("spl.Panel2.Error"));
            this.errorProvider.SetIconAlignment(this.spl.Panel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("spl.Panel2.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.spl.Panel2, ((int)(resources.GetObject("spl.Panel2.IconPadding"))));
            this.toolTip.SetToolTip(this.spl.Panel2, resources.GetString("spl.Panel2.ToolTip"));
            this.toolTip.SetToolTip(this.spl, resources.GetString("spl.ToolTip"));
            // 
            // tlpCol0
            // 
            resources.ApplyResources(this.tlpCol0, "tlpCol0");
            this.tlpCol0.Controls.Add(this.flpEditName, 0, 1);
            this.tlpCol0.Controls.Add(this.flpTimeParameters, 0, 7);
            this.tlpCol0.Controls.Add(this.tlpStatusMessage, 0, 12);
            this.tlpCol0.Controls.Add(this.flpOpenAuction, 0, 8);
            this.tlpCol0.Controls.Add(this.flpPrice, 0, 5);
            this.tlpCol0.Controls.Add(this.flpFinancialLim, 0, 4);
            this.tlpCol0.Controls.Add(this.flpIntervalOrder, 0, 2);
            this.tlpCol0.Controls.Add(this.flpListRules, 0, 0);
            this.tlpCol0.Controls.Add(this.flpRequiredParameters, 0, 3);
            this.tlpCol0.Controls.Add(this.flpAfterSafeEnd, 0, 9);
            this.tlpCol0.Controls.Add(this.flowLayoutPanel1, 0, 6);
            this.errorProvider.SetError(this.tlpCol0, resources.GetString("tlpCol0.Error"));
            this.errorProvider.SetIconAlignment(this.tlpCol0, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tlpCol0.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.tlpCol0, ((int)(resources.GetObject("tlpCol0.IconPadding"))));
            this.tlpCol0.Name = "tlpCol0";
            this.toolTip.SetToolTip(this.tlpCol0, resources.GetString("tlpCol0.ToolTip"));
            // 
            // flpEditName
            // 
            resources.ApplyResources(this.flpEditName, "flpEditName");
            this.flpEditName.Controls.Add(this.lblEditName);
            this.flpEditName.Controls.Add(this.txtEditName);
            this.flpEditName.Controls.Add(this.chkAuto);
            this.errorProvider.SetError(this.flpEditName, resources.GetString("flpEditName.Error"));
            this.errorProvider.SetIconAlignment(this.flpEditName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpEditName.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpEditName, ((int)(resources.GetObject("flpEditName.IconPadding"))));
            this.flpEditName.Name = "flpEditName";
            this.toolTip.SetToolTip(this.flpEditName, resources.GetString("flpEditName.ToolTip"));
            // 
            // lblEditName
            // 
            resources.ApplyResources(this.lblEditName, "lblEditName");
            this.errorProvider.SetError(this.lblEditName, resources.GetString("lblEditName.Error"));
            this.errorProvider.SetIconAlignment(this.lblEditName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblEditName.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblEditName, ((int)(resources.GetObject("lblEditName.IconPadding"))));
            this.lblEditName.Name = "lblEditName";
            this.toolTip.SetToolTip(this.lblEditName, resources.GetString("lblEditName.ToolTip"));
            // 
            // txtEditName
            // 
            resources.ApplyResources(this.txtEditName, "txtEditName");
            this.errorProvider.SetError(this.txtEditName, resources.GetString("txtEditName.Error"));
            this.errorProvider.SetIconAlignment(this.txtEditName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtEditName.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.txtEditName, ((int)(resources.GetObject("txtEditName.IconPadding"))));
            this.txtEditName.Name = "txtEditName";
            this.toolTip.SetToolTip(this.txtEditName, resources.GetString("txtEditName.ToolTip"));
            this.txtEditName.TextChanged += new global::System.EventHandler(this.txtEditName_TextChanged);
            this.txtEditName.Leave += new global::System.EventHandler(this.txtEditName_Leave);
            // 
            // chkAuto
            // 
            resources.ApplyResources(this.chkAuto, "chkAuto");
            this.errorProvider.SetError(this.chkAuto, resources.GetString("chkAuto.Error"));
            this.errorProvider.SetIconAlignment(this.chkAuto, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkAuto.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkAuto, ((int)(resources.GetObject("chkAuto.IconPadding"))));
            this.chkAuto.Name = "chkAuto";
            this.toolTip.SetToolTip(this.chkAuto, resources.GetString("chkAuto.ToolTip"));
            this.chkAuto.UseVisualStyleBackColor = true;
            this.chkAuto.CheckedChanged += new global::System.EventHandler(this.chkAuto_CheckedChanged);
            // 
            // flpTimeParameters
            // 
            resources.ApplyResources(this.flpTimeParameters, "flpTimeParameters");
            this.flpTimeParameters.Controls.Add(this.lblTimeParameters);
            this.flpTimeParameters.Controls.Add(this.lblHline2);
            this.errorProvider.SetError(this.flpTimeParameters, resources.GetString("flpTimeParameters.Error"));
            this.errorProvider.SetIconAlignment(this.flpTimeParameters, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpTimeParameters.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpTimeParameters, ((int)(resources.GetObject("flpTimeParameters.IconPadding"))));
            this.flpTimeParameters.Name = "flpTimeParameters";
            this.toolTip.SetToolTip(this.flpTimeParameters, resources.GetString("flpTimeParameters.ToolTip"));
            // 
            // lblTimeParameters
            // 
            resources.ApplyResources(this.lblTimeParameters, "lblTimeParameters");
            this.errorProvider.SetError(this.lblTimeParameters, resources.GetString("lblTimeParameters.Error"));
            this.errorProvider.SetIconAlignment(this.lblTimeParameters, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblTimeParameters.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblTimeParameters, ((int)(resources.GetObject("lblTimeParameters.IconPadding"))));
            this.lblTimeParameters.Name = "lblTimeParameters";
            this.toolTip.SetToolTip(this.lblTimeParameters, resources.GetString("lblTimeParameters.ToolTip"));
            // 
            // lblHline2
            // 
            resources.ApplyResources(this.lblHline2, "lblHline2");
            this.lblHline2.BackColor = global::System.Drawing.Color.Silver;
            this.errorProvider.SetError(this.lblHline2, resources.GetString("lblHline2.Error"));
            this.errorProvider.SetIconAlignment(this.lblHline2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblHline2.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblHline2, ((int)(resources.GetObject("lblHline2.IconPadding"))));
            this.lblHline2.Name = "lblHline2";
            this.toolTip.SetToolTip(this.lblHline2, resources.GetString("lblHline2.ToolTip"));
            // 
            // tlpStatusMessage
            // 
            resources.ApplyResources(this.tlpStatusMessage, "tlpStatusMessage");
            this.tlpStatusMessage.BackColor = global::System.Drawing.SystemColors.Info;
            this.tlpStatusMessage.Controls.Add(this.lblStatusIcon, 0, 0);
            this.tlpStatusMessage.Controls.Add(this.lblStatusMessage, 1, 0);
            this.errorProvider.SetError(this.tlpStatusMessage, resources.GetString("tlpStatusMessage.Error"));
            this.errorProvider.SetIconAlignment(this.tlpStatusMessage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tlpStatusMessage.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.tlpStatusMessage, ((int)(resources.GetObject("tlpStatusMessage.IconPadding"))));
            this.tlpStatusMessage.Name = "tlpStatusMessage";
            this.toolTip.SetToolTip(this.tlpStatusMessage, resources.GetString("tlpStatusMessage.ToolTip"));
            // 
            // lblStatusIcon
            // 
            resources.ApplyResources(this.lblStatusIcon, "lblStatusIcon");
            this.lblStatusIcon.AutoEllipsis = true;
            this.lblStatusIcon.BackColor = global::System.Drawing.SystemColors.Info;
            this.errorProvider.SetError(this.lblStatusIcon, resources.GetString("lblStatusIcon.Error"));
            this.errorProvider.SetIconAlignment(this.lblStatusIcon, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblStatusIcon.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblStatusIcon, ((int)(resources.GetObject("lblStatusIcon.IconPadding"))));
            this.lblStatusIcon.ImageList = this.imageList;
            this.lblStatusIcon.Name = "lblStatusIcon";
            this.toolTip.SetToolTip(this.lblStatusIcon, resources.GetString("lblStatusIcon.ToolTip"));
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = global::System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "button_ok.png");
            this.imageList.Images.SetKeyName(1, "button_cancel.png");
            // 
            // lblStatusMessage
            // 
            resources.ApplyResources(this.lblStatusMessage, "lblStatusMessage");
            this.lblStatusMessage.AutoEllipsis = true;
            this.lblStatusMessage.BackColor = global::System.Drawing.SystemColors.Info;
            this.errorProvider.SetError(this.lblStatusMessage, resources.GetString("lblStatusMessage.Error"));
            this.errorProvider.SetIconAlignment(this.lblStatusMessage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblStatusMessage.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblStatusMessage, ((int)(resources.GetObject("lblStatusMessage.IconPadding"))));
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.toolTip.SetToolTip(this.lblStatusMessage, resources.GetString("lblStatusMessage.ToolTip"));
            // 
            // flpOpenAuction
            // 
            resources.ApplyResources(this.flpOpenAuction, "flpOpenAuction");
            this.flpOpenAuction.Controls.Add(this.chkBeforeOpenAuction);
            this.errorProvider.SetError(this.flpOpenAuction, resources.GetString("flpOpenAuction.Error"));
            this.errorProvider.SetIconAlignment(this.flpOpenAuction, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpOpenAuction.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpOpenAuction, ((int)(resources.GetObject("flpOpenAuction.IconPadding"))));
            this.flpOpenAuction.Name = "flpOpenAuction";
            this.toolTip.SetToolTip(this.flpOpenAuction, resources.GetString("flpOpenAuction.ToolTip"));
            // 
            // chkBeforeOpenAuction
            // 
            resources.ApplyResources(this.chkBeforeOpenAuction, "chkBeforeOpenAuction");
            this.errorProvider.SetError(this.chkBeforeOpenAuction, resources.GetString("chkBeforeOpenAuction.Error"));
            this.errorProvider.SetIconAlignment(this.chkBeforeOpenAuction, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkBeforeOpenAuction.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkBeforeOpenAuction, ((int)(resources.GetObject("chkBeforeOpenAuction.IconPadding"))));
            this.chkBeforeOpenAuction.Name = "chkBeforeOpenAuction";
            this.toolTip.SetToolTip(this.chkBeforeOpenAuction, resources.GetString("chkBeforeOpenAuction.ToolTip"));
            this.chkBeforeOpenAuction.UseVisualStyleBackColor = true;
            this.chkBeforeOpenAuction.CheckedChanged += new global::System.EventHandler(this.chkBeforeOpenAuction_CheckedChanged);
            this.chkBeforeOpenAuction.Click += new global::System.EventHandler(this.chkBeforeOpenAuction_Click);
            // 
            // flpPrice
            // 
            resources.ApplyResources(this.flpPrice, "flpPrice");
            this.flpPrice.Controls.Add(this.lblPrice);
            this.flpPrice.Controls.Add(this.chkHasPrice);
            this.flpPrice.Controls.Add(this.chkNoPrice);
            this.flpPrice.Controls.Add(this.chkPxBelowMarket);
            this.flpPrice.Controls.Add(this.chkPxAboveMarket);
            this.errorProvider.SetError(this.flpPrice, resources.GetString("flpPrice.Error"));
            this.errorProvider.SetIconAlignment(this.flpPrice, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpPrice.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpPrice, ((int)(resources.GetObject("flpPrice.IconPadding"))));
            this.flpPrice.Name = "flpPrice";
            this.toolTip.SetToolTip(this.flpPrice, resources.GetString("flpPrice.ToolTip"));
            // 
            // lblPrice
            // 
            resources.ApplyResources(this.lblPrice, "lblPrice");
            this.errorProvider.SetError(this.lblPrice, resources.GetString("lblPrice.Error"));
            this.errorProvider.SetIconAlignment(this.lblPrice, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblPrice.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblPrice, ((int)(resources.GetObject("lblPrice.IconPadding"))));
            this.lblPrice.Name = "lblPrice";
            this.toolTip.SetToolTip(this.lblPrice, resources.GetString("lblPrice.ToolTip"));
            // 
            // chkHasPrice
            // 
            resources.ApplyResources(this.chkHasPrice, "chkHasPrice");
            this.errorProvider.SetError(this.chkHasPrice, resources.GetString("chkHasPrice.Error"));
            this.errorProvider.SetIconAlignment(this.chkHasPrice, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkHasPrice.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkHasPrice, ((int)(resources.GetObject("chkHasPrice.IconPadding"))));
            this.chkHasPrice.Name = "chkHasPrice";
            this.toolTip.SetToolTip(this.chkHasPrice, resources.GetString("chkHasPrice.ToolTip"));
            this.chkHasPrice.UseVisualStyleBackColor = true;
            this.chkHasPrice.CheckedChanged += new global::System.EventHandler(this.chkHasPrice_CheckedChanged);
            this.chkHasPrice.Click += new global::System.EventHandler(this.chkHasPrice_Click);
            // 
            // chkNoPrice
            // 
            resources.ApplyResources(this.chkNoPrice, "chkNoPrice");
            this.errorProvider.SetError(this.chkNoPrice, resources.GetString("chkNoPrice.Error"));
            this.errorProvider.SetIconAlignment(this.chkNoPrice, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkNoPrice.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkNoPrice, ((int)(resources.GetObject("chkNoPrice.IconPadding"))));
            this.chkNoPrice.Name = "chkNoPrice";
            this.toolTip.SetToolTip(this.chkNoPrice, resources.GetString("chkNoPrice.ToolTip"));
            this.chkNoPrice.UseVisualStyleBackColor = true;
            this.chkNoPrice.CheckedChanged += new global::System.EventHandler(this.chkNoPrice_CheckedChanged);
            this.chkNoPrice.Click += new global::System.EventHandler(this.chkNoPrice_Click);
            // 
            // chkPxBelowMarket
            // 
            resources.ApplyResources(this.chkPxBelowMarket, "chkPxBelowMarket");
            this.errorProvider.SetError(this.chkPxBelowMarket, resources.GetString("chkPxBelowMarket.Error"));
            this.errorProvider.SetIconAlignment(this.chkPxBelowMarket, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkPxBelowMarket.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkPxBelowMarket, ((int)(resources.GetObject("chkPxBelowMarket.IconPadding"))));
            this.chkPxBelowMarket.Name = "chkPxBelowMarket";
            this.toolTip.SetToolTip(this.chkPxBelowMarket, resources.GetString("chkPxBelowMarket.ToolTip"));
            this.chkPxBelowMarket.UseVisualStyleBackColor = true;
            this.chkPxBelowMarket.CheckedChanged += new global::System.EventHandler(this.chkPxBelowMarket_CheckedChanged);
            this.chkPxBelowMarket.Click += new global::System.EventHandler(this.chkPxBelowMarket_Click);
            // 
            // chkPxAboveMarket
            // 
            resources.ApplyResources(this.chkPxAboveMarket, "chkPxAboveMarket");
            this.errorProvider.SetError(this.chkPxAboveMarket, resources.GetString("chkPxAboveMarket.Error"));
            this.errorProvider.SetIconAlignment(this.chkPxAboveMarket, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkPxAboveMarket.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkPxAboveMarket, ((int)(resources.GetObject("chkPxAboveMarket.IconPadding"))));
            this.chkPxAboveMarket.Name = "chkPxAboveMarket";
            this.toolTip.SetToolTip(this.chkPxAboveMarket, resources.GetString("chkPxAboveMarket.ToolTip"));
            this.chkPxAboveMarket.UseVisualStyleBackColor = true;
            this.chkPxAboveMarket.CheckedChanged += new global::System.EventHandler(this.chkPxAboveMarket_CheckedChanged);
            this.chkPxAboveMarket.Click += new global::System.EventHandler(this.chkPxAboveMarket_Click);
            // 
            // flpFinancialLim
            // 
            resources.ApplyResources(this.flpFinancialLim, "flpFinancialLim");
            this.flpFinancialLim.Controls.Add(this.lblFinancialLim);
            this.flpFinancialLim.Controls.Add(this.txtMinCashQty);
            this.flpFinancialLim.Controls.Add(this.lblMinToMax);
            this.flpFinancialLim.Controls.Add(this.txtMaxCashQty);
            this.errorProvider.SetError(this.flpFinancialLim, resources.GetString("flpFinancialLim.Error"));
            this.errorProvider.SetIconAlignment(this.flpFinancialLim, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpFinancialLim.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpFinancialLim, ((int)(resources.GetObject("flpFinancialLim.IconPadding"))));
            this.flpFinancialLim.Name = "flpFinancialLim";
            this.toolTip.SetToolTip(this.flpFinancialLim, resources.GetString("flpFinancialLim.ToolTip"));
            // 
            // lblFinancialLim
            // 
            resources.ApplyResources(this.lblFinancialLim, "lblFinancialLim");
            this.errorProvider.SetError(this.lblFinancialLim, resources.GetString("lblFinancialLim.Error"));
            this.errorProvider.SetIconAlignment(this.lblFinancialLim, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblFinancialLim.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblFinancialLim, ((int)(resources.GetObject("lblFinancialLim.IconPadding"))));
            this.lblFinancialLim.Name = "lblFinancialLim";
            this.toolTip.SetToolTip(this.lblFinancialLim, resources.GetString("lblFinancialLim.ToolTip"));
            // 
            // txtMinCashQty
            // 
            resources.ApplyResources(this.txtMinCashQty, "txtMinCashQty");
            this.errorProvider.SetError(this.txtMinCashQty, resources.GetString("txtMinCashQty.Error"));
            this.errorProvider.SetIconAlignment(this.txtMinCashQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtMinCashQty.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.txtMinCashQty, ((int)(resources.GetObject("txtMinCashQty.IconPadding"))));
            this.txtMinCashQty.Name = "txtMinCashQty";
            this.toolTip.SetToolTip(this.txtMinCashQty, resources.GetString("txtMinCashQty.ToolTip"));
            this.txtMinCashQty.TextChanged += new global::System.EventHandler(this.txtMinCashQty_TextChanged);
            // 
            // lblMinToMax
            // 
            resources.ApplyResources(this.lblMinToMax, "lblMinToMax");
            this.errorProvider.SetError(this.lblMinToMax, resources.GetString("lblMinToMax.Error"));
            this.errorProvider.SetIconAlignment(this.lblMinToMax, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblMinToMax.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblMinToMax, ((int)(resources.GetObject("lblMinToMax.IconPadding"))));
            this.lblMinToMax.Name = "lblMinToMax";
            this.toolTip.SetToolTip(this.lblMinToMax, resources.GetString("lblMinToMax.ToolTip"));
            // 
            // txtMaxCashQty
            // 
            resources.ApplyResources(this.txtMaxCashQty, "txtMaxCashQty");
            this.errorProvider.SetError(this.txtMaxCashQty, resources.GetString("txtMaxCashQty.Error"));
            this.errorProvider.SetIconAlignment(this.txtMaxCashQty, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtMaxCashQty.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.txtMaxCashQty, ((int)(resources.GetObject("txtMaxCashQty.IconPadding"))));
            this.txtMaxCashQty.Name = "txtMaxCashQty";
            this.toolTip.SetToolTip(this.txtMaxCashQty, resources.GetString("txtMaxCashQty.ToolTip"));
            this.txtMaxCashQty.TextChanged += new global::System.EventHandler(this.txtMaxCashQty_TextChanged);
            // 
            // flpIntervalOrder
            // 
            resources.ApplyResources(this.flpIntervalOrder, "flpIntervalOrder");
            this.flpIntervalOrder.Controls.Add(this.lblIntervalOrder);
            this.flpIntervalOrder.Controls.Add(this.nudTimeToExec);
            this.flpIntervalOrder.Controls.Add(this.lblSeg);
            this.errorProvider.SetError(this.flpIntervalOrder, resources.GetString("flpIntervalOrder.Error"));
            this.errorProvider.SetIconAlignment(this.flpIntervalOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpIntervalOrder.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpIntervalOrder, ((int)(resources.GetObject("flpIntervalOrder.IconPadding"))));
            this.flpIntervalOrder.Name = "flpIntervalOrder";
            this.toolTip.SetToolTip(this.flpIntervalOrder, resources.GetString("flpIntervalOrder.ToolTip"));
            // 
            // lblIntervalOrder
            // 
            resources.ApplyResources(this.lblIntervalOrder, "lblIntervalOrder");
            this.errorProvider.SetError(this.lblIntervalOrder, resources.GetString("lblIntervalOrder.Error"));
            this.errorProvider.SetIconAlignment(this.lblIntervalOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblIntervalOrder.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblIntervalOrder, ((int)(resources.GetObject("lblIntervalOrder.IconPadding"))));
            this.lblIntervalOrder.Name = "lblIntervalOrder";
            this.toolTip.SetToolTip(this.lblIntervalOrder, resources.GetString("lblIntervalOrder.ToolTip"));
            // 
            // nudTimeToExec
            // 
            resources.ApplyResources(this.nudTimeToExec, "nudTimeToExec");
            this.nudTimeToExec.DecimalPlaces = 1;
            this.errorProvider.SetError(this.nudTimeToExec, resources.GetString("nudTimeToExec.Error"));
            this.errorProvider.SetIconAlignment(this.nudTimeToExec, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudTimeToExec.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.nudTimeToExec, ((int)(resources.GetObject("nudTimeToExec.IconPadding"))));
            this.nudTimeToExec.Name = "nudTimeToExec";
            this.toolTip.SetToolTip(this.nudTimeToExec, resources.GetString("nudTimeToExec.ToolTip"));
            this.nudTimeToExec.ValueChanged += new global::System.EventHandler(this.nudTimeToExec_ValueChanged);
            // 
            // lblSeg
            // 
            resources.ApplyResources(this.lblSeg, "lblSeg");
            this.errorProvider.SetError(this.lblSeg, resources.GetString("lblSeg.Error"));
            this.errorProvider.SetIconAlignment(this.lblSeg, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSeg.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblSeg, ((int)(resources.GetObject("lblSeg.IconPadding"))));
            this.lblSeg.Name = "lblSeg";
            this.toolTip.SetToolTip(this.lblSeg, resources.GetString("lblSeg.ToolTip"));
            // 
            // flpListRules
            // 
            resources.ApplyResources(this.flpListRules, "flpListRules");
            this.flpListRules.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PageTab;
            this.flpListRules.Controls.Add(this.lstRules);
            this.flpListRules.Controls.Add(this.flpButtons);
            this.errorProvider.SetError(this.flpListRules, resources.GetString("flpListRules.Error"));
            this.errorProvider.SetIconAlignment(this.flpListRules, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpListRules.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpListRules, ((int)(resources.GetObject("flpListRules.IconPadding"))));
            this.flpListRules.Name = "flpListRules";
            this.toolTip.SetToolTip(this.flpListRules, resources.GetString("flpListRules.ToolTip"));
            // 
            // lstRules
            // 
            resources.ApplyResources(this.lstRules, "lstRules");
            this.errorProvider.SetError(this.lstRules, resources.GetString("lstRules.Error"));
            this.lstRules.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.lstRules, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lstRules.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lstRules, ((int)(resources.GetObject("lstRules.IconPadding"))));
            this.lstRules.Name = "lstRules";
            this.toolTip.SetToolTip(this.lstRules, resources.GetString("lstRules.ToolTip"));
            this.lstRules.SelectedIndexChanged += new global::System.EventHandler(this.lstRules_SelectedIndexChanged);
            // 
            // flpButtons
            // 
            resources.ApplyResources(this.flpButtons, "flpButtons");
            this.flpButtons.Controls.Add(this.btnUp);
            this.flpButtons.Controls.Add(this.btnDown);
            this.flpButtons.Controls.Add(this.btnCreate);
            this.flpButtons.Controls.Add(this.btnCopy);
            this.flpButtons.Controls.Add(this.btnRemove);
            this.errorProvider.SetError(this.flpButtons, resources.GetString("flpButtons.Error"));
            this.errorProvider.SetIconAlignment(this.flpButtons, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpButtons.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpButtons, ((int)(resources.GetObject("flpButtons.IconPadding"))));
            this.flpButtons.Name = "flpButtons";
            this.toolTip.SetToolTip(this.flpButtons, resources.GetString("flpButtons.ToolTip"));
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.errorProvider.SetError(this.btnUp, resources.GetString("btnUp.Error"));
            this.errorProvider.SetIconAlignment(this.btnUp, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnUp.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnUp, ((int)(resources.GetObject("btnUp.IconPadding"))));
            this.btnUp.Image = global::LorraLin.Interface.Core.Properties.Resources.black_arrow_up;
            this.btnUp.Name = "btnUp";
            this.toolTip.SetToolTip(this.btnUp, resources.GetString("btnUp.ToolTip"));
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new global::System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.errorProvider.SetError(this.btnDown, resources.GetString("btnDown.Error"));
            this.errorProvider.SetIconAlignment(this.btnDown, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnDown.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnDown, ((int)(resources.GetObject("btnDown.IconPadding"))));
            this.btnDown.Image = global::LorraLin.Interface.Core.Properties.Resources.black_arrow_down;
            this.btnDown.Name = "btnDown";
            this.toolTip.SetToolTip(this.btnDown, resources.GetString("btnDown.ToolTip"));
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new global::System.EventHandler(this.btnDown_Click);
            // 
            // btnCreate
            // 
            resources.ApplyResources(this.btnCreate, "btnCreate");
            this.errorProvider.SetError(this.btnCreate, resources.GetString("btnCreate.Error"));
            this.errorProvider.SetIconAlignment(this.btnCreate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnCreate.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnCreate, ((int)(resources.GetObject("btnCreate.IconPadding"))));
            this.btnCreate.Image = global::LorraLin.Interface.Core.Properties.Resources.new_icon;
            this.btnCreate.Name = "btnCreate";
            this.toolTip.SetToolTip(this.btnCreate, resources.GetString("btnCreate.ToolTip"));
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new global::System.EventHandler(this.btnCreate_Click);
            // 
            // btnCopy
            // 
            resources.ApplyResources(this.btnCopy, "btnCopy");
            this.errorProvider.SetError(this.btnCopy, resources.GetString("btnCopy.Error"));
            this.errorProvider.SetIconAlignment(this.btnCopy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnCopy.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnCopy, ((int)(resources.GetObject("btnCopy.IconPadding"))));
            this.btnCopy.Image = global::LorraLin.Interface.Core.Properties.Resources.copy;
            this.btnCopy.Name = "btnCopy";
            this.toolTip.SetToolTip(this.btnCopy, resources.GetString("btnCopy.ToolTip"));
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new global::System.EventHandler(this.btnCopy_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.errorProvider.SetError(this.btnRemove, resources.GetString("btnRemove.Error"));
            this.errorProvider.SetIconAlignment(this.btnRemove, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnRemove.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnRemove, ((int)(resources.GetObject("btnRemove.IconPadding"))));
            this.btnRemove.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
            this.btnRemove.Name = "btnRemove";
            this.toolTip.SetToolTip(this.btnRemove, resources.GetString("btnRemove.ToolTip"));
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new global::System.EventHandler(this.btnRemove_Click);
            // 
            // flpRequiredParameters
            // 
            resources.ApplyResources(this.flpRequiredParameters, "flpRequiredParameters");
            this.flpRequiredParameters.Controls.Add(this.lblRequiredParameters);
            this.flpRequiredParameters.Controls.Add(this.lblHLine);
            this.errorProvider.SetError(this.flpRequiredParameters, resources.GetString("flpRequiredParameters.Error"));
            this.errorProvider.SetIconAlignment(this.flpRequiredParameters, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpRequiredParameters.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpRequiredParameters, ((int)(resources.GetObject("flpRequiredParameters.IconPadding"))));
            this.flpRequiredParameters.Name = "flpRequiredParameters";
            this.toolTip.SetToolTip(this.flpRequiredParameters, resources.GetString("flpRequiredParameters.ToolTip"));
            // 
            // lblRequiredParameters
            // 
            resources.ApplyResources(this.lblRequiredParameters, "lblRequiredParameters");
            this.errorProvider.SetError(this.lblRequiredParameters, resources.GetString("lblRequiredParameters.Error"));
            this.errorProvider.SetIconAlignment(this.lblRequiredParameters, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblRequiredParameters.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblRequiredParameters, ((int)(resources.GetObject("lblRequiredParameters.IconPadding"))));
            this.lblRequiredParameters.Name = "lblRequiredParameters";
            this.toolTip.SetToolTip(this.lblRequiredParameters, resources.GetString("lblRequiredParameters.ToolTip"));
            // 
            // lblHLine
            // 
            resources.ApplyResources(this.lblHLine, "lblHLine");
            this.lblHLine.BackColor = global::System.Drawing.Color.Silver;
            this.errorProvider.SetError(this.lblHLine, resources.GetString("lblHLine.Error"));
            this.errorProvider.SetIconAlignment(this.lblHLine, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblHLine.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblHLine, ((int)(resources.GetObject("lblHLine.IconPadding"))));
            this.lblHLine.Name = "lblHLine";
            this.toolTip.SetToolTip(this.lblHLine, resources.GetString("lblHLine.ToolTip"));
            // 
            // flpAfterSafeEnd
            // 
            resources.ApplyResources(this.flpAfterSafeEnd, "flpAfterSafeEnd");
            this.flpAfterSafeEnd.Controls.Add(this.chkAfterSafeEndTime);
            this.flpAfterSafeEnd.Controls.Add(this.flpSafeTime);
            this.errorProvider.SetError(this.flpAfterSafeEnd, resources.GetString("flpAfterSafeEnd.Error"));
            this.errorProvider.SetIconAlignment(this.flpAfterSafeEnd, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpAfterSafeEnd.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpAfterSafeEnd, ((int)(resources.GetObject("flpAfterSafeEnd.IconPadding"))));
            this.flpAfterSafeEnd.Name = "flpAfterSafeEnd";
            this.toolTip.SetToolTip(this.flpAfterSafeEnd, resources.GetString("flpAfterSafeEnd.ToolTip"));
            // 
            // chkAfterSafeEndTime
            // 
            resources.ApplyResources(this.chkAfterSafeEndTime, "chkAfterSafeEndTime");
            this.errorProvider.SetError(this.chkAfterSafeEndTime, resources.GetString("chkAfterSafeEndTime.Error"));
            this.errorProvider.SetIconAlignment(this.chkAfterSafeEndTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkAfterSafeEndTime.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkAfterSafeEndTime, ((int)(resources.GetObject("chkAfterSafeEndTime.IconPadding"))));
            this.chkAfterSafeEndTime.Name = "chkAfterSafeEndTime";
            this.toolTip.SetToolTip(this.chkAfterSafeEndTime, resources.GetString("chkAfterSafeEndTime.ToolTip"));
            this.chkAfterSafeEndTime.UseVisualStyleBackColor = true;
            this.chkAfterSafeEndTime.Click += new global::System.EventHandler(this.chkAfterSafeEndTime_Click);
            // 
            // flpSafeTime
            // 
            resources.ApplyResources(this.flpSafeTime, "flpSafeTime");
            this.flpSafeTime.Controls.Add(this.nudBeforeSafeEndTime);
            this.flpSafeTime.Controls.Add(this.lblBeforeMin);
            this.flpSafeTime.Controls.Add(this.nudAfterSafeEndTime);
            this.flpSafeTime.Controls.Add(this.lblAfterMin);
            this.errorProvider.SetError(this.flpSafeTime, resources.GetString("flpSafeTime.Error"));
            this.errorProvider.SetIconAlignment(this.flpSafeTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpSafeTime.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpSafeTime, ((int)(resources.GetObject("flpSafeTime.IconPadding"))));
            this.flpSafeTime.Name = "flpSafeTime";
            this.toolTip.SetToolTip(this.flpSafeTime, resources.GetString("flpSafeTime.ToolTip"));
            // 
            // nudBeforeSafeEndTime
            // 
            resources.ApplyResources(this.nudBeforeSafeEndTime, "nudBeforeSafeEndTime");
            this.nudBeforeSafeEndTime.DecimalPlaces = 1;
            this.errorProvider.SetError(this.nudBeforeSafeEndTime, resources.GetString("nudBeforeSafeEndTime.Error"));
            this.errorProvider.SetIconAlignment(this.nudBeforeSafeEndTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudBeforeSafeEndTime.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.nudBeforeSafeEndTime, ((int)(resources.GetObject("nudBeforeSafeEndTime.IconPadding"))));
            this.nudBeforeSafeEndTime.Maximum = new decimal(new int[] {
            720,
            0,
            0,
            0});
            this.nudBeforeSafeEndTime.Name = "nudBeforeSafeEndTime";
            this.toolTip.SetToolTip(this.nudBeforeSafeEndTime, resources.GetString("nudBeforeSafeEndTime.ToolTip"));
            this.nudBeforeSafeEndTime.ValueChanged += new global::System.EventHandler(this.nudBeforeSafeEndTime_ValueChanged);
            // 
            // lblBeforeMin
            // 
            resources.ApplyResources(this.lblBeforeMin, "lblBeforeMin");
            this.errorProvider.SetError(this.lblBeforeMin, resources.GetString("lblBeforeMin.Error"));
            this.errorProvider.SetIconAlignment(this.lblBeforeMin, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBeforeMin.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblBeforeMin, ((int)(resources.GetObject("lblBeforeMin.IconPadding"))));
            this.lblBeforeMin.Name = "lblBeforeMin";
            this.toolTip.SetToolTip(this.lblBeforeMin, resources.GetString("lblBeforeMin.ToolTip"));
            // 
            // nudAfterSafeEndTime
            // 
            resources.ApplyResources(this.nudAfterSafeEndTime, "nudAfterSafeEndTime");
            this.nudAfterSafeEndTime.DecimalPlaces = 1;
            this.errorProvider.SetError(this.nudAfterSafeEndTime, resources.GetString("nudAfterSafeEndTime.Error"));
            this.errorProvider.SetIconAlignment(this.nudAfterSafeEndTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudAfterSafeEndTime.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.nudAfterSafeEndTime, ((int)(resources.GetObject("nudAfterSafeEndTime.IconPadding"))));
            this.nudAfterSafeEndTime.Maximum = new decimal(new int[] {
            720,
            0,
            0,
            0});
            this.nudAfterSafeEndTime.Name = "nudAfterSafeEndTime";
            this.toolTip.SetToolTip(this.nudAfterSafeEndTime, resources.GetString("nudAfterSafeEndTime.ToolTip"));
            this.nudAfterSafeEndTime.ValueChanged += new global::System.EventHandler(this.nudAfterSafeEndTime_ValueChanged);
            // 
            // lblAfterMin
            // 
            resources.ApplyResources(this.lblAfterMin, "lblAfterMin");
            this.errorProvider.SetError(this.lblAfterMin, resources.GetString("lblAfterMin.Error"));
            this.errorProvider.SetIconAlignment(this.lblAfterMin, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblAfterMin.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblAfterMin, ((int)(resources.GetObject("lblAfterMin.IconPadding"))));
            this.lblAfterMin.Name = "lblAfterMin";
            this.toolTip.SetToolTip(this.lblAfterMin, resources.GetString("lblAfterMin.ToolTip"));
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.lblStrategy);
            this.flowLayoutPanel1.Controls.Add(this.chkStrategyMatch);
            this.flowLayoutPanel1.Controls.Add(this.chkWithoutTag);
            this.errorProvider.SetError(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.Error"));
            this.errorProvider.SetIconAlignment(this.flowLayoutPanel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flowLayoutPanel1.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flowLayoutPanel1, ((int)(resources.GetObject("flowLayoutPanel1.IconPadding"))));
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.toolTip.SetToolTip(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.ToolTip"));
            // 
            // lblStrategy
            // 
            resources.ApplyResources(this.lblStrategy, "lblStrategy");
            this.errorProvider.SetError(this.lblStrategy, resources.GetString("lblStrategy.Error"));
            this.errorProvider.SetIconAlignment(this.lblStrategy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblStrategy.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblStrategy, ((int)(resources.GetObject("lblStrategy.IconPadding"))));
            this.lblStrategy.Name = "lblStrategy";
            this.toolTip.SetToolTip(this.lblStrategy, resources.GetString("lblStrategy.ToolTip"));
            // 
            // chkStrategyMatch
            // 
            resources.ApplyResources(this.chkStrategyMatch, "chkStrategyMatch");
            this.errorProvider.SetError(this.chkStrategyMatch, resources.GetString("chkStrategyMatch.Error"));
            this.errorProvider.SetIconAlignment(this.chkStrategyMatch, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkStrategyMatch.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkStrategyMatch, ((int)(resources.GetObject("chkStrategyMatch.IconPadding"))));
            this.chkStrategyMatch.Name = "chkStrategyMatch";
            this.toolTip.SetToolTip(this.chkStrategyMatch, resources.GetString("chkStrategyMatch.ToolTip"));
            this.chkStrategyMatch.UseVisualStyleBackColor = true;
            this.chkStrategyMatch.CheckedChanged += new global::System.EventHandler(this.chkStrategyMatch_CheckedChanged);
            this.chkStrategyMatch.Click += new global::System.EventHandler(this.chkStrategyMatch_Click);
            // 
            // chkWithoutTag
            // 
            resources.ApplyResources(this.chkWithoutTag, "chkWithoutTag");
            this.errorProvider.SetError(this.chkWithoutTag, resources.GetString("chkWithoutTag.Error"));
            this.errorProvider.SetIconAlignment(this.chkWithoutTag, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkWithoutTag.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkWithoutTag, ((int)(resources.GetObject("chkWithoutTag.IconPadding"))));
            this.chkWithoutTag.Name = "chkWithoutTag";
            this.toolTip.SetToolTip(this.chkWithoutTag, resources.GetString("chkWithoutTag.ToolTip"));
            this.chkWithoutTag.UseVisualStyleBackColor = true;
            this.chkWithoutTag.CheckedChanged += new global::System.EventHandler(this.chkWithoutTag_CheckedChanged);
            this.chkWithoutTag.Click += new global::System.EventHandler(this.chkWithoutTag_Click);
            // 
            // flpSelectAnOrder
            // 
            resources.ApplyResources(this.flpSelectAnOrder, "flpSelectAnOrder");
            this.flpSelectAnOrder.BackColor = global::System.Drawing.SystemColors.ControlLight;
            this.flpSelectAnOrder.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpSelectAnOrder.Controls.Add(this.lblSelectAnOrder);
            this.errorProvider.SetError(this.flpSelectAnOrder, resources.GetString("flpSelectAnOrder.Error"));
            this.errorProvider.SetIconAlignment(this.flpSelectAnOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpSelectAnOrder.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpSelectAnOrder, ((int)(resources.GetObject("flpSelectAnOrder.IconPadding"))));
            this.flpSelectAnOrder.Name = "flpSelectAnOrder";
            this.toolTip.SetToolTip(this.flpSelectAnOrder, resources.GetString("flpSelectAnOrder.ToolTip"));
            // 
            // lblSelectAnOrder
            // 
            resources.ApplyResources(this.lblSelectAnOrder, "lblSelectAnOrder");
            this.errorProvider.SetError(this.lblSelectAnOrder, resources.GetString("lblSelectAnOrder.Error"));
            this.lblSelectAnOrder.ForeColor = global::System.Drawing.SystemColors.WindowFrame;
            this.errorProvider.SetIconAlignment(this.lblSelectAnOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSelectAnOrder.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblSelectAnOrder, ((int)(resources.GetObject("lblSelectAnOrder.IconPadding"))));
            this.lblSelectAnOrder.Name = "lblSelectAnOrder";
            this.toolTip.SetToolTip(this.lblSelectAnOrder, resources.GetString("lblSelectAnOrder.ToolTip"));
            // 
            // pnlApply
            // 
            resources.ApplyResources(this.pnlApply, "pnlApply");
            this.pnlApply.BackColor = global::System.Drawing.SystemColors.ControlDarkDark;
            this.pnlApply.Controls.Add(this.btnApplyChanges);
            this.pnlApply.Controls.Add(this.btnRobotOrders);
            this.errorProvider.SetError(this.pnlApply, resources.GetString("pnlApply.Error"));
            this.errorProvider.SetIconAlignment(this.pnlApply, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlApply.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.pnlApply, ((int)(resources.GetObject("pnlApply.IconPadding"))));
            this.pnlApply.Name = "pnlApply";
            this.toolTip.SetToolTip(this.pnlApply, resources.GetString("pnlApply.ToolTip"));
            // 
            // btnApplyChanges
            // 
            resources.ApplyResources(this.btnApplyChanges, "btnApplyChanges");
            this.errorProvider.SetError(this.btnApplyChanges, resources.GetString("btnApplyChanges.Error"));
            this.errorProvider.SetIconAlignment(this.btnApplyChanges, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnApplyChanges.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnApplyChanges, ((int)(resources.GetObject("btnApplyChanges.IconPadding"))));
            this.btnApplyChanges.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
            this.btnApplyChanges.Name = "btnApplyChanges";
            this.toolTip.SetToolTip(this.btnApplyChanges, resources.GetString("btnApplyChanges.ToolTip"));
            this.btnApplyChanges.UseVisualStyleBackColor = true;
            this.btnApplyChanges.Click += new global::System.EventHandler(this.btnApplyChanges_Click);
            // 
            // btnRobotOrders
            // 
            resources.ApplyResources(this.btnRobotOrders, "btnRobotOrders");
            this.errorProvider.SetError(this.btnRobotOrders, resources.GetString("btnRobotOrders.Error"));
            this.errorProvider.SetIconAlignment(this.btnRobotOrders, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnRobotOrders.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnRobotOrders, ((int)(resources.GetObject("btnRobotOrders.IconPadding"))));
            this.btnRobotOrders.Image = global::LorraLin.Interface.Core.Properties.Resources.add_blue;
            this.btnRobotOrders.Name = "btnRobotOrders";
            this.toolTip.SetToolTip(this.btnRobotOrders, resources.GetString("btnRobotOrders.ToolTip"));
            this.btnRobotOrders.UseVisualStyleBackColor = true;
            this.btnRobotOrders.Click += new global::System.EventHandler(this.btnRobotOrders_Click);
            // 
            // tmAnimation
            // 
            this.tmAnimation.Interval = 200;
            this.tmAnimation.Tick += new global::System.EventHandler(this.tmAnimation_Tick);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // FrmBiAutoExec
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spl);
            this.Name = "FrmBiAutoExec";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.FrmBiAutoExec_FormClosing);
            this.Shown += new global::System.EventHandler(this.FrmBiAutoExec_Shown);
            this.spl.Panel1.ResumeLayout(false);
            this.spl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spl)).EndInit();
            this.spl.ResumeLayout(false);
            this.tlpCol0.ResumeLayout(false);
            this.tlpCol0.PerformLayout();
            this.flpEditName.ResumeLayout(false);
            this.flpEditName.PerformLayout();
            this.flpTimeParameters.ResumeLayout(false);
            this.flpTimeParameters.PerformLayout();
            this.tlpStatusMessage.ResumeLayout(false);
            this.flpOpenAuction.ResumeLayout(false);
            this.flpOpenAuction.PerformLayout();
            this.flpPrice.ResumeLayout(false);
            this.flpPrice.PerformLayout();
            this.flpFinancialLim.ResumeLayout(false);
            this.flpFinancialLim.PerformLayout();
            this.flpIntervalOrder.ResumeLayout(false);
            this.flpIntervalOrder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeToExec)).EndInit();
            this.flpListRules.ResumeLayout(false);
            this.flpButtons.ResumeLayout(false);
            this.flpRequiredParameters.ResumeLayout(false);
            this.flpRequiredParameters.PerformLayout();
            this.flpAfterSafeEnd.ResumeLayout(false);
            this.flpAfterSafeEnd.PerformLayout();
            this.flpSafeTime.ResumeLayout(false);
            this.flpSafeTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBeforeSafeEndTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAfterSafeEndTime)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flpSelectAnOrder.ResumeLayout(false);
            this.flpSelectAnOrder.PerformLayout();
            this.pnlApply.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer spl;
        private System.Windows.Forms.Label lblIntervalOrder;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.CheckBox chkNoPrice;
        private System.Windows.Forms.CheckBox chkHasPrice;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Label lblSeg;
        private System.Windows.Forms.NumericUpDown nudTimeToExec;
        private System.Windows.Forms.ListBox lstRules;
        private System.Windows.Forms.Button btnRobotOrders;
        private System.Windows.Forms.Label lblStatusMessage;
        private System.Windows.Forms.NumericUpDown nudBeforeSafeEndTime;
        private System.Windows.Forms.Label lblAfterMin;
        private System.Windows.Forms.NumericUpDown nudAfterSafeEndTime;
        private System.Windows.Forms.Label lblBeforeMin;
        private System.Windows.Forms.CheckBox chkAfterSafeEndTime;
        private System.Windows.Forms.TableLayoutPanel tlpCol0;
        private System.Windows.Forms.FlowLayoutPanel flpIntervalOrder;
        private System.Windows.Forms.FlowLayoutPanel flpListRules;
        private System.Windows.Forms.FlowLayoutPanel flpButtons;
        private System.Windows.Forms.FlowLayoutPanel flpFinancialLim;
        private System.Windows.Forms.Label lblFinancialLim;
        private System.Windows.Forms.TextBox txtMinCashQty;
        private System.Windows.Forms.Label lblMinToMax;
        private System.Windows.Forms.TextBox txtMaxCashQty;
        private System.Windows.Forms.FlowLayoutPanel flpRequiredParameters;
        private System.Windows.Forms.Label lblRequiredParameters;
        private System.Windows.Forms.Label lblHLine;
        private System.Windows.Forms.FlowLayoutPanel flpAfterSafeEnd;
        private System.Windows.Forms.FlowLayoutPanel flpSafeTime;
        private System.Windows.Forms.FlowLayoutPanel flpPrice;
        private System.Windows.Forms.Button btnApplyChanges;
        private System.Windows.Forms.Panel pnlApply;
        private System.Windows.Forms.FlowLayoutPanel flpSelectAnOrder;
        private System.Windows.Forms.Label lblSelectAnOrder;
        private System.Windows.Forms.CheckBox chkPxBelowMarket;
        private System.Windows.Forms.CheckBox chkPxAboveMarket;
        private System.Windows.Forms.TableLayoutPanel tlpStatusMessage;
        private System.Windows.Forms.Label lblStatusIcon;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Timer tmAnimation;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Label lblEditName;
        private System.Windows.Forms.TextBox txtEditName;
        private System.Windows.Forms.FlowLayoutPanel flpTimeParameters;
        private System.Windows.Forms.Label lblTimeParameters;
        private System.Windows.Forms.Label lblHline2;
        private System.Windows.Forms.FlowLayoutPanel flpOpenAuction;
        private System.Windows.Forms.CheckBox chkBeforeOpenAuction;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox chkAuto;
        private System.Windows.Forms.FlowLayoutPanel flpEditName;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblStrategy;
        private System.Windows.Forms.CheckBox chkStrategyMatch;
        private System.Windows.Forms.CheckBox chkWithoutTag;
    }
}
