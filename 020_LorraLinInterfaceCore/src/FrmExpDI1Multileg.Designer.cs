namespace LorraLin.Interface.Core
{
    partial class FrmExpDI1Multileg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmExpDI1Multileg));
            this.ucSymbolList = new LorraLin.Interface.Core.UcSymbolList();
            this.flpClient = new System.Windows.Forms.FlowLayoutPanel();
            this.lblClient = new System.Windows.Forms.Label();
            this.cmbClient = new LorraLin.Interface.Core.CmbClientAccount();
            this.flpCoef2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblCoef2 = new System.Windows.Forms.Label();
            this.txtCoef2 = new System.Windows.Forms.TextBox();
            this.flpCoef = new System.Windows.Forms.FlowLayoutPanel();
            this.lblCoef = new System.Windows.Forms.Label();
            this.txtCoef = new System.Windows.Forms.TextBox();
            this.flpEndTime = new System.Windows.Forms.FlowLayoutPanel();
            this.chkEndTime = new System.Windows.Forms.CheckBox();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.flpSuspendTime = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSuspendTime = new System.Windows.Forms.Label();
            this.dtpSuspendTime = new System.Windows.Forms.DateTimePicker();
            this.flpStartTime = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.chkUseExecutionStartTime = new System.Windows.Forms.CheckBox();
            this.flpExecOnlyOnPrice = new System.Windows.Forms.FlowLayoutPanel();
            this.chkExecOnlyOnPrice = new System.Windows.Forms.CheckBox();
            this.lblExecOnlyOnPrice = new System.Windows.Forms.Label();
            this.flpIgnoreTunnel = new System.Windows.Forms.FlowLayoutPanel();
            this.chkIgnoreTunnel = new System.Windows.Forms.CheckBox();
            this.lblIgnoreTunnel = new System.Windows.Forms.Label();
            this.pnlAboutStrategy = new System.Windows.Forms.Panel();
            this.lblAboutStrategy = new System.Windows.Forms.LinkLabel();
            this.picAboutStrategy = new System.Windows.Forms.PictureBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblSpreadCloseInterval = new System.Windows.Forms.Label();
            this.txtSpreadCloseInterval = new System.Windows.Forms.TextBox();
            this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.flpCloseInterval = new System.Windows.Forms.FlowLayoutPanel();
            this.flpClient.SuspendLayout();
            this.flpCoef2.SuspendLayout();
            this.flpCoef.SuspendLayout();
            this.flpEndTime.SuspendLayout();
            this.flpSuspendTime.SuspendLayout();
            this.flpStartTime.SuspendLayout();
            this.flpExecOnlyOnPrice.SuspendLayout();
            this.flpIgnoreTunnel.SuspendLayout();
            this.pnlAboutStrategy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
            this.flpCloseInterval.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucSymbolList
            // 
            this.ucSymbolList.AutomaticExtraLeg = true;
            this.ucSymbolList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ucSymbolList.BackColor = System.Drawing.Color.White;
            this.ucSymbolList.BookDepthDefault = 0;
            this.ucSymbolList.BookDepthEnabled = true;
            this.ucSymbolList.BookDepthVisible = false;
            this.ucSymbolList.FillSymbols = true;
            this.ucSymbolList.FinancialLimVisible = false;
            this.ucSymbolList.MissLegPartialVisible = false;
            this.ucSymbolList.HasBookDepth0 = true;
            this.ucSymbolList.JumpQtyDefault = 0;
            this.ucSymbolList.JumpQtyVisible = false;
            this.ucSymbolList.Location = new System.Drawing.Point(8, 6);
            this.ucSymbolList.ManualWorkDays = false;
            this.ucSymbolList.ManualWorkDays2 = false;
            this.ucSymbolList.Margin = new System.Windows.Forms.Padding(10, 6, 3, 3);
            this.ucSymbolList.MaxBookDepth = System.Int32.MaxValue;
            this.ucSymbolList.MaxHeight = System.Int32.MaxValue;
            this.ucSymbolList.MaxLegs = 1000;
            this.ucSymbolList.MinimumSize = new System.Drawing.Size(64, 64);
            this.ucSymbolList.MissLegQtysVisible = false;
            this.ucSymbolList.Name = "ucSymbolList";
            this.ucSymbolList.OrderSideTitle = "B/S";
            this.ucSymbolList.OrderSideVisible = false;
            this.ucSymbolList.PriceVisible = false;
            this.ucSymbolList.QtyMultVisible = false;
            this.ucSymbolList.QtyVisible = false;
            this.ucSymbolList.RatesVisible = false;
            this.ucSymbolList.RemoveLegVisible = true;
            this.ucSymbolList.ScrollDownOnNewLine = true;
            this.ucSymbolList.Size = new System.Drawing.Size(184, 64);
            this.ucSymbolList.TabIndex = 1;
            this.ucSymbolList.WorkDays2Visible = false;
            this.ucSymbolList.Resize += new System.EventHandler(this.ucSymbolList_Resize);
            // 
            // flpClient
            // 
            this.flpClient.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpClient.Controls.Add(this.lblClient);
            this.flpClient.Controls.Add(this.cmbClient);
            this.flpClient.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpClient.Location = new System.Drawing.Point(258, 6);
            this.flpClient.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.flpClient.Name = "flpClient";
            this.flpClient.Size = new System.Drawing.Size(170, 72);
            this.flpClient.TabIndex = 98;
            // 
            // lblClient
            // 
            this.lblClient.AutoEllipsis = true;
            this.lblClient.BackColor = System.Drawing.Color.Transparent;
            this.lblClient.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblClient.Location = new System.Drawing.Point(17, 10);
            this.lblClient.Margin = new System.Windows.Forms.Padding(17, 10, 3, 0);
            this.lblClient.Name = "lblClient";
            this.lblClient.Size = new System.Drawing.Size(133, 15);
            this.lblClient.TabIndex = 69;
            this.lblClient.Text = "# Cliente";
            // 
            // cmbClient
            // 
            this.cmbClient.AllowListUpdates = true;
            this.cmbClient.CreateVirtualClientForTypedAccount = false;
            this.cmbClient.DefaultSelectedIndex = -1;
            this.cmbClient.DropDownWidth = 290;
            this.cmbClient.DuplicateOnAllExchangesForSingleTypedAccount = false;
            this.cmbClient.Exchange = LorraLin.Fix.Exchange.Unknown;
            this.cmbClient.FirstItemIsAllItems = false;
            this.cmbClient.FormattingEnabled = true;
            this.cmbClient.HasBmf = true;
            this.cmbClient.HasBvsp = true;
            this.cmbClient.IsAllClientsSelected = false;
            this.cmbClient.ListGroups = false;
            this.cmbClient.Location = new System.Drawing.Point(20, 27);
            this.cmbClient.Margin = new System.Windows.Forms.Padding(20, 2, 3, 2);
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.ShowBlankClient = false;
            this.cmbClient.Size = new System.Drawing.Size(133, 21);
            this.cmbClient.TabIndex = 4;
            this.cmbClient.SelectedIndexChanged += new System.EventHandler(this.cmbClient_SelectedIndexChanged);
            // 
            // flpCoef2
            // 
            this.flpCoef2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpCoef2.Controls.Add(this.lblCoef2);
            this.flpCoef2.Controls.Add(this.txtCoef2);
            this.flpCoef2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpCoef2.Location = new System.Drawing.Point(258, 121);
            this.flpCoef2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 1);
            this.flpCoef2.Name = "flpCoef2";
            this.flpCoef2.Size = new System.Drawing.Size(170, 45);
            this.flpCoef2.TabIndex = 100;
            // 
            // lblCoef2
            // 
            this.lblCoef2.AutoEllipsis = true;
            this.lblCoef2.BackColor = System.Drawing.Color.Transparent;
            this.lblCoef2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCoef2.Location = new System.Drawing.Point(17, 3);
            this.lblCoef2.Margin = new System.Windows.Forms.Padding(17, 3, 3, 2);
            this.lblCoef2.Name = "lblCoef2";
            this.lblCoef2.Size = new System.Drawing.Size(146, 15);
            this.lblCoef2.TabIndex = 65;
            this.lblCoef2.Text = "# Difference tollerance";
            this.lblCoef2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // txtCoef2
            // 
            this.txtCoef2.Location = new System.Drawing.Point(20, 20);
            this.txtCoef2.Margin = new System.Windows.Forms.Padding(20, 0, 3, 2);
            this.txtCoef2.Name = "txtCoef2";
            this.txtCoef2.Size = new System.Drawing.Size(133, 20);
            this.txtCoef2.TabIndex = 1;
            this.txtCoef2.TextChanged += new System.EventHandler(this.txtCoef_TextChanged);
            this.txtCoef2.Validating += new System.ComponentModel.CancelEventHandler(this.txtCoef_Validating);
            // 
            // flpCoef
            // 
            this.flpCoef.Controls.Add(this.lblCoef);
            this.flpCoef.Controls.Add(this.txtCoef);
            this.flpCoef.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpCoef.Location = new System.Drawing.Point(258, 78);
            this.flpCoef.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.flpCoef.Name = "flpCoef";
            this.flpCoef.Size = new System.Drawing.Size(170, 43);
            this.flpCoef.TabIndex = 99;
            // 
            // lblCoef
            // 
            this.lblCoef.AutoEllipsis = true;
            this.lblCoef.BackColor = System.Drawing.Color.Transparent;
            this.lblCoef.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCoef.Location = new System.Drawing.Point(17, 3);
            this.lblCoef.Margin = new System.Windows.Forms.Padding(17, 3, 3, 2);
            this.lblCoef.Name = "lblCoef";
            this.lblCoef.Size = new System.Drawing.Size(146, 15);
            this.lblCoef.TabIndex = 65;
            this.lblCoef.Text = "# Coefficient";
            this.lblCoef.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // txtCoef
            // 
            this.txtCoef.Location = new System.Drawing.Point(20, 20);
            this.txtCoef.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
            this.txtCoef.Name = "txtCoef";
            this.txtCoef.Size = new System.Drawing.Size(133, 20);
            this.txtCoef.TabIndex = 1;
            this.txtCoef.TextChanged += new System.EventHandler(this.txtCoef_TextChanged);
            this.txtCoef.Validating += new System.ComponentModel.CancelEventHandler(this.txtCoef_Validating);
            // 
            // flpEndTime
            // 
            this.flpEndTime.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpEndTime.Controls.Add(this.chkEndTime);
            this.flpEndTime.Controls.Add(this.dtpEndTime);
            this.flpEndTime.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpEndTime.Location = new System.Drawing.Point(428, 121);
            this.flpEndTime.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
            this.flpEndTime.Name = "flpEndTime";
            this.flpEndTime.Size = new System.Drawing.Size(163, 45);
            this.flpEndTime.TabIndex = 103;
            // 
            // chkEndTime
            // 
            this.chkEndTime.AutoEllipsis = true;
            this.chkEndTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkEndTime.Location = new System.Drawing.Point(14, 3);
            this.chkEndTime.Margin = new System.Windows.Forms.Padding(14, 3, 3, 0);
            this.chkEndTime.Name = "chkEndTime";
            this.chkEndTime.Size = new System.Drawing.Size(132, 15);
            this.chkEndTime.TabIndex = 81;
            this.chkEndTime.Text = "# EndTime";
            this.chkEndTime.UseVisualStyleBackColor = true;
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpEndTime.Location = new System.Drawing.Point(14, 20);
            this.dtpEndTime.Margin = new System.Windows.Forms.Padding(14, 2, 3, 2);
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
            this.dtpEndTime.Size = new System.Drawing.Size(133, 20);
            this.dtpEndTime.TabIndex = 82;
            // 
            // flpSuspendTime
            // 
            this.flpSuspendTime.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpSuspendTime.Controls.Add(this.lblSuspendTime);
            this.flpSuspendTime.Controls.Add(this.dtpSuspendTime);
            this.flpSuspendTime.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpSuspendTime.Location = new System.Drawing.Point(428, 78);
            this.flpSuspendTime.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.flpSuspendTime.Name = "flpSuspendTime";
            this.flpSuspendTime.Size = new System.Drawing.Size(163, 45);
            this.flpSuspendTime.TabIndex = 102;
            // 
            // lblSuspendTime
            // 
            this.lblSuspendTime.BackColor = System.Drawing.Color.Transparent;
            this.lblSuspendTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSuspendTime.Location = new System.Drawing.Point(12, 3);
            this.lblSuspendTime.Margin = new System.Windows.Forms.Padding(12, 3, 3, 0);
            this.lblSuspendTime.Name = "lblSuspendTime";
            this.lblSuspendTime.Size = new System.Drawing.Size(133, 15);
            this.lblSuspendTime.TabIndex = 84;
            this.lblSuspendTime.Text = "# Suspend time";
            this.lblSuspendTime.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // dtpSuspendTime
            // 
            this.dtpSuspendTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpSuspendTime.Location = new System.Drawing.Point(14, 20);
            this.dtpSuspendTime.Margin = new System.Windows.Forms.Padding(14, 2, 3, 2);
            this.dtpSuspendTime.Name = "dtpSuspendTime";
            this.dtpSuspendTime.ShowUpDown = true;
            this.dtpSuspendTime.Size = new System.Drawing.Size(133, 20);
            this.dtpSuspendTime.TabIndex = 81;
            // 
            // flpStartTime
            // 
            this.flpStartTime.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpStartTime.Controls.Add(this.lblStartTime);
            this.flpStartTime.Controls.Add(this.dtpStartTime);
            this.flpStartTime.Controls.Add(this.chkUseExecutionStartTime);
            this.flpStartTime.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpStartTime.Location = new System.Drawing.Point(428, 6);
            this.flpStartTime.Margin = new System.Windows.Forms.Padding(3, 0, 4, 0);
            this.flpStartTime.Name = "flpStartTime";
            this.flpStartTime.Size = new System.Drawing.Size(163, 72);
            this.flpStartTime.TabIndex = 101;
            // 
            // lblStartTime
            // 
            this.lblStartTime.AutoEllipsis = true;
            this.lblStartTime.BackColor = System.Drawing.Color.Transparent;
            this.lblStartTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStartTime.Location = new System.Drawing.Point(12, 8);
            this.lblStartTime.Margin = new System.Windows.Forms.Padding(12, 8, 3, 2);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(150, 15);
            this.lblStartTime.TabIndex = 83;
            this.lblStartTime.Text = "# Hora inicial";
            this.lblStartTime.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStartTime.Location = new System.Drawing.Point(14, 27);
            this.dtpStartTime.Margin = new System.Windows.Forms.Padding(14, 2, 16, 0);
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.Size = new System.Drawing.Size(133, 20);
            this.dtpStartTime.TabIndex = 79;
            // 
            // chkUseExecutionStartTime
            // 
            this.chkUseExecutionStartTime.AutoSize = true;
            this.chkUseExecutionStartTime.BackColor = System.Drawing.Color.Transparent;
            this.chkUseExecutionStartTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseExecutionStartTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkUseExecutionStartTime.Location = new System.Drawing.Point(14, 48);
            this.chkUseExecutionStartTime.Margin = new System.Windows.Forms.Padding(14, 1, 3, 2);
            this.chkUseExecutionStartTime.Name = "chkUseExecutionStartTime";
            this.chkUseExecutionStartTime.Size = new System.Drawing.Size(106, 17);
            this.chkUseExecutionStartTime.TabIndex = 80;
            this.chkUseExecutionStartTime.Text = "# Usar hora atual";
            this.chkUseExecutionStartTime.UseVisualStyleBackColor = false;
            // 
            // flpExecOnlyOnPrice
            // 
            this.flpExecOnlyOnPrice.AutoSize = true;
            this.flpExecOnlyOnPrice.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpExecOnlyOnPrice.Controls.Add(this.chkExecOnlyOnPrice);
            this.flpExecOnlyOnPrice.Controls.Add(this.lblExecOnlyOnPrice);
            this.flpExecOnlyOnPrice.Location = new System.Drawing.Point(428, 166);
            this.flpExecOnlyOnPrice.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.flpExecOnlyOnPrice.Name = "flpExecOnlyOnPrice";
            this.flpExecOnlyOnPrice.Size = new System.Drawing.Size(162, 16);
            this.flpExecOnlyOnPrice.TabIndex = 128;
            // 
            // chkExecOnlyOnPrice
            // 
            this.chkExecOnlyOnPrice.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkExecOnlyOnPrice.Location = new System.Drawing.Point(14, 2);
            this.chkExecOnlyOnPrice.Margin = new System.Windows.Forms.Padding(14, 2, 0, 0);
            this.chkExecOnlyOnPrice.Name = "chkExecOnlyOnPrice";
            this.chkExecOnlyOnPrice.Size = new System.Drawing.Size(13, 14);
            this.chkExecOnlyOnPrice.TabIndex = 12;
            this.chkExecOnlyOnPrice.UseVisualStyleBackColor = true;
            // 
            // lblExecOnlyOnPrice
            // 
            this.lblExecOnlyOnPrice.AutoEllipsis = true;
            this.lblExecOnlyOnPrice.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblExecOnlyOnPrice.Location = new System.Drawing.Point(27, 2);
            this.lblExecOnlyOnPrice.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblExecOnlyOnPrice.MaximumSize = new System.Drawing.Size(150, 26);
            this.lblExecOnlyOnPrice.Name = "lblExecOnlyOnPrice";
            this.lblExecOnlyOnPrice.Size = new System.Drawing.Size(135, 13);
            this.lblExecOnlyOnPrice.TabIndex = 1;
            this.lblExecOnlyOnPrice.Text = "# Esperar se despernado";
            // 
            // flpIgnoreTunnel
            // 
            this.flpIgnoreTunnel.AutoSize = true;
            this.flpIgnoreTunnel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpIgnoreTunnel.Controls.Add(this.chkIgnoreTunnel);
            this.flpIgnoreTunnel.Controls.Add(this.lblIgnoreTunnel);
            this.flpIgnoreTunnel.Location = new System.Drawing.Point(428, 182);
            this.flpIgnoreTunnel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.flpIgnoreTunnel.Name = "flpIgnoreTunnel";
            this.flpIgnoreTunnel.Size = new System.Drawing.Size(143, 16);
            this.flpIgnoreTunnel.TabIndex = 131;
            // 
            // chkIgnoreTunnel
            // 
            this.chkIgnoreTunnel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkIgnoreTunnel.Location = new System.Drawing.Point(14, 2);
            this.chkIgnoreTunnel.Margin = new System.Windows.Forms.Padding(14, 2, 0, 0);
            this.chkIgnoreTunnel.Name = "chkIgnoreTunnel";
            this.chkIgnoreTunnel.Size = new System.Drawing.Size(13, 14);
            this.chkIgnoreTunnel.TabIndex = 15;
            this.chkIgnoreTunnel.UseVisualStyleBackColor = true;
            // 
            // lblIgnoreTunnel
            // 
            this.lblIgnoreTunnel.AutoEllipsis = true;
            this.lblIgnoreTunnel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIgnoreTunnel.Location = new System.Drawing.Point(27, 2);
            this.lblIgnoreTunnel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblIgnoreTunnel.MaximumSize = new System.Drawing.Size(150, 26);
            this.lblIgnoreTunnel.Name = "lblIgnoreTunnel";
            this.lblIgnoreTunnel.Size = new System.Drawing.Size(116, 14);
            this.lblIgnoreTunnel.TabIndex = 1;
            this.lblIgnoreTunnel.Text = "# IgnoreTunnel";
            // 
            // pnlAboutStrategy
            // 
            this.pnlAboutStrategy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlAboutStrategy.Controls.Add(this.lblAboutStrategy);
            this.pnlAboutStrategy.Controls.Add(this.picAboutStrategy);
            this.pnlAboutStrategy.Location = new System.Drawing.Point(428, 201);
            this.pnlAboutStrategy.Margin = new System.Windows.Forms.Padding(8, 1, 0, 3);
            this.pnlAboutStrategy.Name = "pnlAboutStrategy";
            this.pnlAboutStrategy.Size = new System.Drawing.Size(162, 48);
            this.pnlAboutStrategy.TabIndex = 132;
            // 
            // lblAboutStrategy
            // 
            this.lblAboutStrategy.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAboutStrategy.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lblAboutStrategy.LinkColor = System.Drawing.Color.Black;
            this.lblAboutStrategy.Location = new System.Drawing.Point(31, 0);
            this.lblAboutStrategy.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            this.lblAboutStrategy.Name = "lblAboutStrategy";
            this.lblAboutStrategy.Size = new System.Drawing.Size(118, 46);
            this.lblAboutStrategy.TabIndex = 81;
            this.lblAboutStrategy.TabStop = true;
            this.lblAboutStrategy.Text = "# Sobre \'Spread - Long Short\'";
            // 
            // picAboutStrategy
            // 
            this.picAboutStrategy.Image = global::LorraLin.Interface.Core.Properties.Resources.symbol_information;
            this.picAboutStrategy.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picAboutStrategy.Location = new System.Drawing.Point(13, 0);
            this.picAboutStrategy.Margin = new System.Windows.Forms.Padding(2, 3, 3, 3);
            this.picAboutStrategy.Name = "picAboutStrategy";
            this.picAboutStrategy.Size = new System.Drawing.Size(20, 21);
            this.picAboutStrategy.TabIndex = 74;
            this.picAboutStrategy.TabStop = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // lblSpreadCloseInterval
            // 
            this.lblSpreadCloseInterval.BackColor = System.Drawing.Color.Transparent;
            this.errorProvider.SetIconAlignment(this.lblSpreadCloseInterval, System.Windows.Forms.ErrorIconAlignment.TopLeft);
            this.warningProvider.SetIconAlignment(this.lblSpreadCloseInterval, System.Windows.Forms.ErrorIconAlignment.TopLeft);
            this.lblSpreadCloseInterval.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpreadCloseInterval.Location = new System.Drawing.Point(17, 3);
            this.lblSpreadCloseInterval.Margin = new System.Windows.Forms.Padding(17, 3, 3, 2);
            this.lblSpreadCloseInterval.Name = "lblSpreadCloseInterval";
            this.lblSpreadCloseInterval.Size = new System.Drawing.Size(146, 15);
            this.lblSpreadCloseInterval.TabIndex = 65;
            this.lblSpreadCloseInterval.Text = "Auto close leg after (s)";
            this.lblSpreadCloseInterval.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // txtSpreadCloseInterval
            // 
            this.warningProvider.SetIconAlignment(this.txtSpreadCloseInterval, System.Windows.Forms.ErrorIconAlignment.TopLeft);
            this.errorProvider.SetIconAlignment(this.txtSpreadCloseInterval, System.Windows.Forms.ErrorIconAlignment.TopLeft);
            this.txtSpreadCloseInterval.Location = new System.Drawing.Point(20, 20);
            this.txtSpreadCloseInterval.Margin = new System.Windows.Forms.Padding(20, 0, 3, 2);
            this.txtSpreadCloseInterval.Name = "txtSpreadCloseInterval";
            this.txtSpreadCloseInterval.Size = new System.Drawing.Size(133, 20);
            this.txtSpreadCloseInterval.TabIndex = 13;
            this.txtSpreadCloseInterval.Validating += new System.ComponentModel.CancelEventHandler(this.txtSpreadCloseInterval_Validating);
            // 
            // warningProvider
            // 
            this.warningProvider.ContainerControl = this;
            this.warningProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("warningProvider.Icon")));
            // 
            // flpCloseInterval
            // 
            this.flpCloseInterval.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpCloseInterval.Controls.Add(this.lblSpreadCloseInterval);
            this.flpCloseInterval.Controls.Add(this.txtSpreadCloseInterval);
            this.flpCloseInterval.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpCloseInterval.Location = new System.Drawing.Point(258, 166);
            this.flpCloseInterval.Margin = new System.Windows.Forms.Padding(3, 0, 3, 1);
            this.flpCloseInterval.Name = "flpCloseInterval";
            this.flpCloseInterval.Size = new System.Drawing.Size(170, 45);
            this.flpCloseInterval.TabIndex = 133;
            // 
            // FrmExpDI1Multileg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(600, 254);
            this.Controls.Add(this.flpCloseInterval);
            this.Controls.Add(this.pnlAboutStrategy);
            this.Controls.Add(this.flpIgnoreTunnel);
            this.Controls.Add(this.flpExecOnlyOnPrice);
            this.Controls.Add(this.flpEndTime);
            this.Controls.Add(this.flpCoef2);
            this.Controls.Add(this.flpSuspendTime);
            this.Controls.Add(this.flpStartTime);
            this.Controls.Add(this.flpCoef);
            this.Controls.Add(this.flpClient);
            this.Controls.Add(this.ucSymbolList);
            this.Name = "FrmExpDI1Multileg";
            this.Sides = new IxnoZa.Structures.OrderSide[0];
            this.Text = "FrmExpDI1Multileg";
            this.UserHiddenControlNames = ((System.Collections.Generic.List<string>)(resources.GetObject("$this.UserHiddenControlNames")));
            this.Load += new System.EventHandler(this.FrmExpDI1Multileg_Load);
            this.flpClient.ResumeLayout(false);
            this.flpCoef2.ResumeLayout(false);
            this.flpCoef2.PerformLayout();
            this.flpCoef.ResumeLayout(false);
            this.flpCoef.PerformLayout();
            this.flpEndTime.ResumeLayout(false);
            this.flpSuspendTime.ResumeLayout(false);
            this.flpStartTime.ResumeLayout(false);
            this.flpStartTime.PerformLayout();
            this.flpExecOnlyOnPrice.ResumeLayout(false);
            this.flpIgnoreTunnel.ResumeLayout(false);
            this.pnlAboutStrategy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
            this.flpCloseInterval.ResumeLayout(false);
            this.flpCloseInterval.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private UcSymbolList ucSymbolList;
        private System.Windows.Forms.FlowLayoutPanel flpClient;
        private System.Windows.Forms.Label lblClient;
        private CmbClientAccount cmbClient;
        private System.Windows.Forms.FlowLayoutPanel flpCoef2;
        private System.Windows.Forms.Label lblCoef2;
        private System.Windows.Forms.TextBox txtCoef2;
        private System.Windows.Forms.FlowLayoutPanel flpCoef;
        private System.Windows.Forms.Label lblCoef;
        private System.Windows.Forms.TextBox txtCoef;
        private System.Windows.Forms.FlowLayoutPanel flpEndTime;
        private System.Windows.Forms.CheckBox chkEndTime;
        private System.Windows.Forms.DateTimePicker dtpEndTime;
        private System.Windows.Forms.FlowLayoutPanel flpSuspendTime;
        private System.Windows.Forms.Label lblSuspendTime;
        private System.Windows.Forms.DateTimePicker dtpSuspendTime;
        private System.Windows.Forms.FlowLayoutPanel flpStartTime;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.CheckBox chkUseExecutionStartTime;
        private System.Windows.Forms.FlowLayoutPanel flpExecOnlyOnPrice;
        private System.Windows.Forms.CheckBox chkExecOnlyOnPrice;
        private System.Windows.Forms.Label lblExecOnlyOnPrice;
        private System.Windows.Forms.FlowLayoutPanel flpIgnoreTunnel;
        private System.Windows.Forms.CheckBox chkIgnoreTunnel;
        private System.Windows.Forms.Label lblIgnoreTunnel;
        private System.Windows.Forms.Panel pnlAboutStrategy;
        private System.Windows.Forms.LinkLabel lblAboutStrategy;
        private System.Windows.Forms.PictureBox picAboutStrategy;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ErrorProvider warningProvider;
        private System.Windows.Forms.FlowLayoutPanel flpCloseInterval;
        private System.Windows.Forms.Label lblSpreadCloseInterval;
        private System.Windows.Forms.TextBox txtSpreadCloseInterval;
    }
}
